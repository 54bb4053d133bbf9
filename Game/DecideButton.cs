/// <summary>
/// A button style with a None value, plus callback shapes for index, target and style decisions.
/// </summary>
public enum DecideButtonStyle
{
	None,
	Button1,
	Button2,
	Button3,
}

public delegate void DecideCharacterSelector( int index );

public delegate void DecideTargetPartyCharacter();

public delegate void DecideButtonStyleDelegate( DecideButtonStyle style );
