/*
 * Public data holder for map-related strings, positions, event values and a message object, plus a
 * static width selector that depends only on its flag.
 */
using UnityEngine;

public class GUIDMAP_INFO : CppClass
{
	/// <summary>
	/// Returns 384 when _o is true and 512 when false; no other value is possible.
	/// </summary>
	public static int CONV_NAVI_WIDE(bool _o)
	{
		if (!_o)
		{
			return 512;
		}
		return 384;
	}

	public int KidoStep()
	{
		return 0;
	}

	public string DQNowMapNameTop;

	public string DQNowMapName;

	public Vector3 guid_chr_pos;

	public sceVu0FVECTOR guid_chr_rot;

	public Vector3 black_dog_p;

	public string TitleInfoCFG;

	public int EventProg;

	public SND_ID EventSPID;

	public BytePtr EventSpAdr;

	public CDQMes EventMes;

	public int EventSeTime;
}
