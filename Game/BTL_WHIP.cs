/// <summary>Which of Jessica's whip models btl_pcinfo.ZesicaMutiCtrl2 shows (it sets none yet).</summary>
public enum BTL_WHIP
{
}
