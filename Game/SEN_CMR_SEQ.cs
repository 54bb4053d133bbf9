/*
 * Holds one camera command in a linked queue: a code, two positions, three float and int
 * parameters, a name and the next link.
 */
using UnityEngine;

public class SEN_CMR_SEQ {
	public CSceneCmrSeqFunc.SCMRSID code;	/* コード */
	public Vector3 pos;			/* 位置 */
	public Vector3 refer;		/* 座標 */
	public float param;			/* パラメータ */
	public int iparam;			/* 整数パラメータ */
	
	public float param2;		/* パラメータ */
	public int iparam2;		/* 整数パラメータ */
	
	public float param3;		/* パラメータ */
	public int iparam3;		/* 整数パラメータ */
	
	public string name;
	
	public SEN_CMR_SEQ next;		/* 次のコマンドへのポインタ */
	
	//初期化
	public SEN_CMR_SEQ () {
		Initial ();
	}
	
	/// <summary>
	/// Resets to SCMRSID_NON_FUNC with zero parameters and no link; the constructor calls it so new
	/// nodes start empty.
	/// </summary>
	public void Initial () {
		code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_NON_FUNC;
		pos = refer = Vector3.zero;
		param = param2 = param3 = 0.0f;
		iparam = iparam2 = iparam3 = 0;
		name = string.Empty;
		next = null;
	}
}
