/// <summary>Side names of BTL_CHARA_INFO.IsSide().</summary>
public static class BTL_SIDE_IDX
{
	public const GROUP_ABSID BTL_SIDE_FRIEND = GROUP_ABSID.PLAYER;
}
