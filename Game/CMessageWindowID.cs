/// <summary>
/// Message window layouts MakeMesWin builds.
/// </summary>
public enum CMessageWindowID
{
	field_talk = 0,	// フィールドの会話ウィンドウ
}
