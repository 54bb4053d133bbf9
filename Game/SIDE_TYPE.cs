/// <summary>Side names of BTL_CHARA_INFO.IsSide().</summary>
public static class SIDE_TYPE
{
	public const GROUP_ABSID PLAYER = GROUP_ABSID.PLAYER;
}
