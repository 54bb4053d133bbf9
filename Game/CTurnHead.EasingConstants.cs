/// <summary>Piece of CTurnHead: the names event scripts use to set how fast a turn eases in.</summary>
public partial class CTurnHead
{
	/// <summary>Slots of hokan_rot: head left-right, head up-down, shoulders left-right, shoulders up-down.</summary>
	public static class CTURN_ROTID
	{
		public const int ROT_X = 1;
		public const int ROT_Z = 2;
	}

	// The easing a turn starts with (every slot is set to it when the turn is made).
	public const float CTURN_POINT_DEFAULT_HOKAN_ROT_X = 8.0f;
	public const float CTURN_POINT_DEFAULT_HOKAN_ROT_Z = 8.0f;
}
