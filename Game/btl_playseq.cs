/*
 * Pool sizes and object id bases for battle play sequences, and the shared CBtlPlaySeq instance
 * that other code uses to reach the running sequences.
 */
using UnityEngine;
public static class btl_playseq
{
	public const int BTL_PLAY_SEQ_NUM = 32;
	public const int BTL_PLAY_SEQ_TMP_MOTION_INFO_NUM = 4;
	public const int BTL_TMP_OBJ_EFF_TOP_ID = 166;
	/// <summary>
	/// Number of records in CBtlPlaySeq's temporary object pool.
	/// </summary>
	public const int BTL_TMP_OBJ_NUM = 24;
	public const int BTL_TMP_OBJ_EFF_NUM = 14;
	public const int BTL_CAMERA_OBJECT_ID = 182;
	public const int BTL_TMP_OBJ_EFF_TEXB_TOP_NO = 242;
	public static CBtlPlaySeq btlPlaySeq;
}
public class BTL_TMP_OBJ_INFO : CppClass
{
	public int scene_id;
	public string path;
	public BTL_TMP_OBJ_TYPE type;
	public short tex_no;
	public BPS_LOAD_STAT loading;
	public bool used;
	public CCharacter2 chr;
	public int motinfo_id;
	public FileBytePtr adr;
	public int size;
}
