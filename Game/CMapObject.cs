/*
 * CMapObject forwards its init and copy calls to the motion-object base, and CMapPiece is one
 * drawable block of a map part. A piece stores a name, a time-band type and a start and end time
 * that its owner reads to decide visibility. Drawing goes to an attached UnityMapPiece, and
 * motions are played through the Animation component found on its Unity node. UnityAttachPiece
 * must run before Draw can count anything; until then IsBuilt is false and Draw returns 0.
 */
using UnityEngine;
using System;

public class CMapObject : CMotionObject {
	public CMapObject() {}
	public void Copy(CMapObject obj, mgCStack stack=null) {
		base.Copy(obj, stack);
	}
	public void InitMapObject() {
		InitMotionObject();
	}
	/// <summary>
	/// Routes generic initialisation through InitMapObject, so a base-class init call also resets
	/// the motion-object state.
	/// </summary>
	public override void InitObject() {
		InitMapObject();
	}
	public bool IsDraw() {
		return base.PreDraw();
	}
};

// ブロックをマチレベル構造のデータで管理するクラス
public class CMapPiece : CObjectFrame {
	//------------------------------------------変数
	protected String name;          // ブロック名
	protected MDS_TBIT type;        // タイムバンド表示タイプ
	protected float	st;             // タイムコントロール開始時間
	protected float et;             // タイムコントロール終了時間

	//------------------------------------------プロトタイプ宣言
	public CMapPiece() {
		InitMapPiece();
	}
	public void SetName(String n) {
		name = n;
	}
	public String GetName() {
		return name;
	}
	public MDS_TBIT GetTBIT() {
		return type;
	}
	//!	@brief 有効区間を設定する.
	//!	@param [in] s 有効区間開始時間
	//!	@param [in] e 有効区間終了時間
	public void SetTimeBand(float s, float e) {
		st = s;
		et = e;
	}
	//! @brief 有効区間開始時間を取得する.
	public float GetSTime() {
		return st;
	}
	//! @brief 有効区間終了時間を取得する.
	public float GetETime() {
		return et;
	}
	/// <summary>
	/// True once UnityAttachPiece has stored a Unity piece; InitMapPiece and Copy clear it again.
	/// </summary>
	public bool IsBuilt {
		get {
			return unityMapPiece != null;
		}
	}
	public bool GetBoundBox(out mgVu0FBOX box) {
		box = new mgVu0FBOX();
		return true;
	}

	public CMapObject GetModel() {
		// とりあえず空で返却
		return null;
	}

	// モーションをセットする
	public void SetMotion(String motion_name, MTN type = 0) {
		if(!unityNode) return;
		var anim = unityNode.GetComponent<UnityEngine.Animation>();
		if(!anim) {
			anim = unityNode.GetComponentInChildren<UnityEngine.Animation>();
			if(!anim) {
				DebugDefs.MapLog(unityNode.name+" is no animation.");
				return;
			}
		}
		var state = anim[motion_name];
		if(!state) {
			DebugDefs.MapLog(unityNode.name+" motion not found. ["+motion_name+"]");
			return;
		}
		// MTN bits combine. NO_LOOP holds the last frame instead of looping, STOP freezes playback
		// at speed 0, and NO_INT plays at once instead of cross-fading. For example, NO_LOOP|STOP
		// gives ClampForever at speed 0, reached by cross-fade. Speed is reset to 1 first so an
		// earlier STOP does not carry over.
		state.wrapMode = ((type & MTN.NO_LOOP) != 0) ? WrapMode.ClampForever : WrapMode.Loop;
		state.speed = 1;
		if((type & MTN.STOP) != 0) state.speed = 0;;
		if((type & MTN.NO_INT) != 0) {
			// StopAll halts every other clip so the switch is immediate; the else branch blends
			// from whatever is playing.
			if(anim.Play(state.name, PlayMode.StopAll)) {
				DebugDefs.MapLog(unityNode.name+" motion play. ["+state.name+"] type("+type+")");
			} else {
				DebugDefs.MapLog(unityNode.name+" motion play failure. ["+state.name+"] type("+type+")");
			}
		} else {
			anim.CrossFade(state.name);
			DebugDefs.MapLog(unityNode.name+" motion cross. ["+state.name+"] type("+type+")");
		}
	}

	//	モデルを描画する
	int DrawSub(bool direct) {
		if(!IsEnable()) return 0;
		int cnt = 0;
		if(PreDraw()) {
			float alpha = GetObjAlpha();
			if(GetFadeFlag()) alpha*=GetFadeAlpha();

			if(unityMapPiece!=null) {
				unityMapPiece.Draw(this, alpha);
				cnt = 1;
			}
		}
		return cnt;
	}
	public override int Draw() {
		return DrawSub(false);
	}
	public override int DrawDirect() {
		return DrawSub(true);
	}

	public int DrawShadowMap() {
		return 0;
	}
	/// <summary>
	/// Copies from this piece into pc after resetting pc. The copy gets no Unity piece, so IsBuilt
	/// is false until it is attached, and it gets its own DrawFlag so the two never share flag
	/// state.
	/// </summary>
	public void Copy(CMapPiece pc) {
		pc.InitMapPiece();
		base.CopyObjectFrame(pc);
		pc.name = name;
		pc.type = type;
		pc.st = st;
		pc.et = et;
		pc.unityMapPiece = null; // Copiesは新しいアタッチメントを作らねばならない.
		pc.DrawFlag = new CObjectDrawFlag();
		pc.DrawFlag.CopyFrom(DrawFlag);
	}
	public void InitMapPiece() {
		base.InitFrame();
		type = 0;
		name = null;
		st = et = 0;

		unityMapPiece = null;
	}

	public override void InitFrame() {
		InitMapPiece();
	}

	// jn に1対1に対応するUnity用オブジェクト.
	public UnityMapPiece unityMapPiece {get; private set;}
	/// <summary>
	/// piece must be non-null; its node also becomes this frame's Unity node, which SetMotion looks
	/// up.
	/// </summary>
	public void UnityAttachPiece(UnityMapPiece piece) {
		unityMapPiece = piece;
		UnityAttachNode(piece.node);
	}
};
