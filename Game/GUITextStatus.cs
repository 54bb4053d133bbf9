/// <summary>
/// Message numbers of the screens' fixed texts, passed to SetLabelText. The team-edit texts follow
/// the team block of the field-menu-2 messages (MessageOffset.MENU_FIELD_MENU2).
/// </summary>
public static class GUITextStatus
{
	public static class TextType
	{
		public const int CROSS_FIELD_TEAM_EDIT_SELECT   = MessageOffset.MENU_FIELD_MENU2 + 95;
		public const int CROSS_FIELD_TEAM_EDIT_SELECT_2 = MessageOffset.MENU_FIELD_MENU2 + 96;
		public const int CROSS_FIELD_TEAM_EDIT_CLOSE    = MessageOffset.MENU_FIELD_MENU2 + 97;
		public const int CROSS_FIELD_TEAM_EDIT_OPEN     = MessageOffset.MENU_FIELD_MENU2 + 98;
	}
}
