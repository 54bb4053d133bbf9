/// <summary>
/// Which battle motion set (c00X_btN) a party member uses with a weapon type.
/// </summary>
public class CHARA_WEP_COMBIINFO : CppClass
{
	public EQUIPTYPE	wep_type;
	public int			ext_mottid;

	public CHARA_WEP_COMBIINFO(EQUIPTYPE wep_type, int ext_mottid)
	{
		this.wep_type = wep_type;
		this.ext_mottid = ext_mottid;
	}
}
