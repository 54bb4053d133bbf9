using UnityEngine;

/// <summary>
/// A treasure chest placed on the field: its control name, position, angle and field block.
/// </summary>
public class FIELD_TREASUREBOX
{
	public string	m_kanri_str;
	public Vector3	m_pos;
	public float	m_rot;
	public int		area_cord;		// dq_fieldmap.GetFieldMapBlockCord
}
