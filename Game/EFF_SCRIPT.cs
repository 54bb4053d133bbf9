using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// A running effect script (a node of CEffectScriptMan's list): its script VM and program, its
/// character and sprites, the values scripts pass through SET_VALUE / GET_VALUE and its links.
/// </summary>
public class EFF_SCRIPT
{
	/// <summary>
	/// A script value read as an int (vi) or a float (vf); both share the same four bytes.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct VALUE
	{
		[FieldOffset(0)] public int vi;
		[FieldOffset(0)] public float vf;
	}

	public BytePtr adr;					// 作業バッファ
	public int level;					// ビルドレベル
	public ushort effect_bit;
	public RunScript script = new RunScript();
	public int prog_no;
	public int user_id;					// キャラクターID
	public int tbl_no;					// テーブルエントリ (-1: なし)
	public int pause;

	public CCharacter2 chara;
	public BytePtr chara_adr;
	public CCharacter2[] c_chr = new CCharacter2[4];
	public BytePtr c_chr_adr;

	public ES_SPRITE[] sprite;
	public int sprite_num;
	public string tex_name;

	public Vector3 vect1;
	public Vector3 vect2;
	public int target_id;
	public Vector3 origin;
	public bool auto_ori_flg;
	public string auto_ori_name = string.Empty;
	public bool light_flag;

	public VALUE[] value = new VALUE[CEffectScriptMan.ESM_DATA_PTR_NUM];

	public EFF_SCRIPT next;
	public EFF_SCRIPT bef;
}
