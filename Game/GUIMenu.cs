/// <summary>
/// The field menu's instances as the type a flow passes back to the screen it returns to
/// (StateMenu.BackStateFlow), beside FieldGUIMenu.FloorControl.Type's floors.
/// </summary>
public static class GUIMenu
{
	public static class GUIMenuInstance
	{
		// The field's talk button (party talk returns to it); 1 is the plain return, 8 and 13
		// are FloorControl's floors.
		public const int FIELD_POLYGON_TALK = 2;
	}
}
