using UnityEngine;

/// <summary>
/// One running piece of an action's show (CBtlPlaySeq keeps 32): its kind (seq_id), whose it is,
/// the play script it reads (bic_com / bic_code / code_step) and the working values its run
/// function keeps between frames.
/// </summary>
public class BTL_PLAY_SEQ : CppClass
{
	public const int IPRM_NUM = 20;
	public const int FPRM_NUM = 4;
	public const int STR_NUM = 32;

	public int number;
	public BTL_PLAY_SEQ_ID seq_id = BTL_PLAY_SEQ_ID.BPS_NONE;
	public int act_scene_id;
	public VIS_COMMAND_OBJ vis_com_obj = new VIS_COMMAND_OBJ();
	public BIC_COMMAND bic_com = new BIC_COMMAND();
	public BIC_CODE bic_code = new BIC_CODE();
	public int code_step;
	public BTL_MOTION_INFO mot_info;
	public BTL_TMP_OBJ_INFO tmpobj_info;

	public int cnt;
	public int step;
	public int wait_step;
	public float btl_dist;
	public bool first_mot;
	public bool end_base_mot;
	public bool turn_end;
	public short[] iprm = new short[IPRM_NUM];
	public float[] fprm = new float[FPRM_NUM];
	public string[] str = new string[STR_NUM];
	public Vector3[] vec = new Vector3[2];
	public int[] work = new int[4];

	// The object a scaling or fade sequence works on (obj_typ 0 chara, 1 parts, 2 piece).
	public int obj_typ;
	public CCharacter2 chara;
	public CMapParts parts;
	public CMapPiece piece;
	public mgCFrame pf;
	public mgCStack stack;
	public mgCStack read_stack;

	/// <summary>Empties the slot (BPS_NONE) with every value cleared.</summary>
	public void Init()
	{
		seq_id = BTL_PLAY_SEQ_ID.BPS_NONE;
		act_scene_id = -1;
		vis_com_obj = new VIS_COMMAND_OBJ();
		bic_com.Clear();
		bic_code.Copy(null);
		code_step = 0;
		mot_info = null;
		tmpobj_info = null;
		cnt = 0;
		step = 0;
		wait_step = 0;
		btl_dist = 0f;
		first_mot = true;
		end_base_mot = false;
		turn_end = false;
		System.Array.Clear(iprm, 0, iprm.Length);
		System.Array.Clear(fprm, 0, fprm.Length);
		for (int i = 0; i < str.Length; i++) {
			str[i] = string.Empty;
		}
		vec[0] = Vector3.zero;
		vec[1] = Vector3.zero;
		System.Array.Clear(work, 0, work.Length);
		obj_typ = -1;
		chara = null;
		parts = null;
		piece = null;
		pf = null;
		stack = null;
		read_stack = null;
	}

	/// <summary>The sequence is over; its slot is free again.</summary>
	public void End()
	{
		Init();
	}

	/// <summary>The command the script is at.</summary>
	public BIC_CODE GetBicCode()
	{
		return bic_code;
	}

	/// <summary>Starts the script over from its first command.</summary>
	public void Rewind()
	{
		bic_com.ResetCodeCnt();
		bic_code.Copy(bic_com.GetCode());
		code_step = 0;
	}

	/// <summary>Hands the script position, the shown command and the actor over to next (it goes on where this one is).</summary>
	public void Succee(BTL_PLAY_SEQ next)
	{
		next.bic_com.Copy(bic_com);
		next.bic_code.Copy(bic_code);
		next.code_step = code_step;
		next.vis_com_obj.Copy(vis_com_obj);
		next.act_scene_id = act_scene_id;
		next.mot_info = mot_info;
	}
}
