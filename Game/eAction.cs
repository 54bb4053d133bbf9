/// <summary>
/// What CCharacter.ExchgStep does with a motion step: play it (Action) or only set the pose
/// (Setup).
/// </summary>
public enum eAction
{
	Setup = 0,
	Action = 1,
}
