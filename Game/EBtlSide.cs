/// <summary>Side names of BTL_CHARA_INFO.IsSide().</summary>
public static class EBtlSide
{
	public const GROUP_ABSID SIDE_PLAYER = GROUP_ABSID.PLAYER;
}
