/// <summary>Side names of BTL_CHARA_INFO.IsSide().</summary>
public static class BTL_SIDE
{
	public const GROUP_ABSID BTL_SIDE_PLAYER = GROUP_ABSID.PLAYER;
}
