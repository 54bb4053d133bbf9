/*
 * Holds num, map number, map name, position and rotation for a save.
 */
using UnityEngine;

public class SAVE_INFO : CppClass
{
	public int num;

	public int mapNo;

	public string mapName;

	public Vector3 pos;

	public float rot;
}
