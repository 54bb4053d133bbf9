// Kind of defeat message an action gives (ACTION_DATA.defeatMessage).
public enum DEFEAT_MESSAGE
{
	UNKNOWN,
	DEAD,
}
