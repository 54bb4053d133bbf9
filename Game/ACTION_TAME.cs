// How an action is changed by the user's tension (ACTION_DATA.tameEffecive): OFF ignores it.
public enum ACTION_TAME
{
	NONE,
	OFF,
	LV1,
	LV2,
}
