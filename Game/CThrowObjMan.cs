using UnityEngine;

/// <summary>
/// dq_main.DqTrowObjMan: the objects (barrels, pots) the main character has thrown, stepped until
/// they land and break.
/// </summary>
public class CThrowObjMan : CppClass
{
	public const int THROWOBJ_MAX = 4;

	private DQ_THROWOBJ_INFO[]	info = new DQ_THROWOBJ_INFO[THROWOBJ_MAX];
	private int					active = -1;

	public CThrowObjMan()
	{
		for (int i = 0; i < THROWOBJ_MAX; i++) {
			info[i] = new DQ_THROWOBJ_INFO();
		}
		Initialize();
	}

	public void Initialize()
	{
		for (int i = 0; i < THROWOBJ_MAX; i++) {
			info[i].Clear();
			info[i].counter = 0;
			info[i].last_id = -1;
		}
		active = -1;
	}

	/// <summary>
	/// Registers a thrown object in the first free slot; returns the slot or -1 when all are used.
	/// </summary>
	public int Entry(THROW_OBJARG arg)
	{
		if (arg == null || (!arg.taru && !arg.parts)) {
			return -1;
		}
		for (int i = 0; i < THROWOBJ_MAX; i++) {
			DQ_THROWOBJ_INFO inf = info[i];
			if (inf.m_taru == null && inf.m_parts == null) {
				inf.m_taru = arg.taru;
				inf.m_parts = arg.parts;
				inf.counter = 0;
				inf.last_id = (sbyte)active;
				inf.m_pos_origin = arg.parts ? arg.parts.GetPosition() : (arg.chara ? arg.chara.GetPosition() : Vector3.zero);
				inf.m_rot_origin = arg.chara ? arg.chara.GetRotation() : Vector3.zero;
				inf.m_pos_dir = new Vector3(Mathf.Sin(inf.m_rot_origin.y), 0f, Mathf.Cos(inf.m_rot_origin.y));
				active = i;
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Number of objects still flying.
	/// </summary>
	public int Check()
	{
		int n = 0;
		for (int i = 0; i < THROWOBJ_MAX; i++) {
			if (info[i].m_taru != null || info[i].m_parts != null) {
				n++;
			}
		}
		return n;
	}

	/// <summary>
	/// Position of the last thrown object still flying; false (and zero) when there is none.
	/// </summary>
	public bool GetActiveThrowObjPos(out Vector3 pos)
	{
		pos = Vector3.zero;
		if (active < 0) {
			return false;
		}
		DQ_THROWOBJ_INFO inf = info[active];
		if (inf.m_parts) {
			pos = inf.m_parts.GetPosition();
			return true;
		}
		if (inf.m_taru) {
			pos = inf.m_pos_origin + inf.m_pos_dir * inf.counter;
			return true;
		}
		return false;
	}

	/// <summary>
	/// A barrel is stepped by its own CTaru until it stops; then the slot is freed.
	/// </summary>
	public void Step(dqCScene scene)
	{
		for (int i = 0; i < THROWOBJ_MAX; i++) {
			DQ_THROWOBJ_INFO inf = info[i];
			if (inf.m_taru == null && inf.m_parts == null) {
				continue;
			}
			inf.counter++;
			bool end;
			if (inf.m_taru) {
				CTaru.BRL st = inf.m_taru.GetStatus();
				end = st == CTaru.BRL.BRL_NULL || st == CTaru.BRL.BRL_BROKEN;
			} else {
				end = inf.counter >= 30;
			}
			if (end) {
				inf.Clear();
				if (active == i) {
					active = inf.last_id;
				}
			}
		}
	}
}
