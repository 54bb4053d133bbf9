/// <summary>
/// Named objects (frames) a character registers by id: the centre and the foot point
/// (character.INDEXOBJ_ID_CENTER / FOOT); MAX is their count.
/// </summary>
public enum CharaObjectID
{
	CENTER = character.INDEXOBJ_ID_CENTER,
	FOOT = character.INDEXOBJ_ID_FOOT,
	MAX,
}
