/*
 * Declares held-object data: a per-object state struct, an enum of hand modes and an enum of
 * holdable object types.
 */
using UnityEngine;

public struct HANDOBJ_INFO
{
	public sbyte sts_mos;
	public bool sts_hold;
	public string mot_name;
	public float mot_rate;
	public CMapParts map_parts;
};

public enum HAND_OBJMODE
{
	HAND_OBJMODE_NONE = 0,
	HAND_OBJMODE_LIFTING,
	HAND_OBJMODE_HAVING,
	HAND_OBJMODE_THROWING
};

public enum HoldObjType
{
	Taru = 0,
	Kibako,
	Tsubo,
	Joro
};
