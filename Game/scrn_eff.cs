/// <summary>
/// Mode numbers 0 to 3 that CScrnEffect.Begin stores and Draw compares against.
/// </summary>
public static class scrn_eff
{
  internal const int SCRN_EFF_CTTMSB_IN       = 0;
  internal const int SCRN_EFF_CTTMSB_OUT      = 1;
  internal const int SCRN_EFF_CTTMSB_BLACKOUT = 2;
  internal const int SCRN_EFF_SCLBLAST_OUT    = 3;
}
