/*
 * Holds a field save point's map name, number, position and rotation.
 */
using UnityEngine;

public class FIELD_SAVE_INFO : CppClass
{
	public string mapName;

	public int mapNo;

	public Vector3 pos;

	public float rot;
}
