/*
 * Two plain data classes for a thrown object, each holding CTaru and CMapParts references.
 */
using UnityEngine;

public class DQ_THROWOBJ_INFO {
	public CMapParts m_parts;

	public CTaru m_taru;

	public Vector3 m_pos_origin;

	public Vector3 m_rot_origin;

	public Vector3 m_pos_dir;

	public short counter;

	public sbyte last_id;

	/// <summary>
	/// Only the two references are reset; positions, counter and last_id keep their values.
	/// </summary>
	public void Clear() {
		m_parts = null;
		m_taru  = null;
	}
}

public class THROW_OBJARG {
	public CTaru taru;

	public CMapParts parts;

	public bool inhouse;

	public CCharacter chara;
}
