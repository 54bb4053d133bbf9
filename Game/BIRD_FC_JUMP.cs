/// <summary>
/// Where a god-bird landing point leads (the sixth letter of its name: 'l' field, 'm' map).
/// </summary>
public enum BIRD_FC_JUMP
{
	BIRD_FC_JUMP_NONE = 0,
	BIRD_FC_JUMP_FIELD,
	BIRD_FC_JUMP_MAP,
}
