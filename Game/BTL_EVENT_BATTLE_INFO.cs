using UnityEngine;

/// <summary>
/// Where the monsters of an event battle stand (btl_eventinfo.bin, one record per event tile):
/// the tile, then for each unit placed its unit id, position and rotation.
/// </summary>
public class BTL_EVENT_BATTLE_INFO : CppClass
{
	public const int UNIT_MAX = 8;

	public EV_BTL tile_no;
	public int unit_num;
	public int[] unit_id = new int[UNIT_MAX];
	public Vector3[] position = new Vector3[UNIT_MAX];
	public Vector3[] rotation = new Vector3[UNIT_MAX];

	/// <summary>Reads tile and unit count (int32), then UNIT_MAX entries of unit id (int32), position and rotation (3 floats each).</summary>
	public void Load(ref BytePtr p)
	{
		tile_no = (EV_BTL)p.GetInt32();
		unit_num = p.GetInt32();
		for (int i = 0; i < UNIT_MAX; i++) {
			unit_id[i] = p.GetInt32();
			position[i] = p.GetVector3();
			rotation[i] = p.GetVector3();
		}
	}

	int Find(int unit)
	{
		for (int i = 0; i < unit_num && i < UNIT_MAX; i++) {
			if (unit_id[i] == unit) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>The position set for the unit; the origin when the event does not place it.</summary>
	public void GetUnitPosition(out Vector3 pos, int unit)
	{
		int i = Find(unit);
		pos = i >= 0 ? position[i] : Vector3.zero;
	}

	public void GetUnitRotation(out Vector3 rot, int unit)
	{
		int i = Find(unit);
		rot = i >= 0 ? rotation[i] : Vector3.zero;
	}
}
