/*
 * Record for each unit holding an int id, an int talk flag and a Vector3 position.
 */
using UnityEngine;
public struct PARTY_TALK_LIST
{
	public int unit_id;
	public int talk_flag;
	public Vector3 unit_pos;
}
