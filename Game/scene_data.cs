/*
 * Data holders for the scene layer: a message scene wrapper, a per-event record, a character blur
 * setting, time-band boundaries and general scene flags. CSceneMessage attaches a CMessage to the
 * CSceneData status handling. CSceneEventData carries one map event's parameters, transform and
 * result values, and can be compared, sorted and copied. CMapChangeTime stores band boundaries
 * that reach xmap only when Update is called, and CSceneInfo owns one of these and resets it to
 * its default hours.
 */
using UnityEngine;
using System;

//////////////////////////////////////////////////////////////////////////

public class CSceneMessage : CSceneData {
	private CMessage Mes;	// メッセージを管理するクラス

	//-----------------------------------------------------------------------

	public CSceneMessage() {
		InitSceneData();
	}

	//-----------------------------------------------------------------------

	public CMessage GetMessage() { return Mes; }

	//-----------------------------------------------------------------------
	// 情報の設定.

	public scnRetCode AssignData(CMessage mes, string name) {
		// A missing message returns ERROR before anything is reset, so the existing state stays as
		// it was; otherwise data and status are reset before storing, and a null name is stored as
		// an empty string.
		if (!mes) { return (scnRetCode.ERROR); }

		InitSceneData();
		ResetAllStatus();

		Mes = mes;
		if (name == null) {
			Name = string.Empty;
		} else {
			Name = name;
		}
		
		SetStatus(SCN_ST.ASSIGN);

		return (scnRetCode.SUCCESS);
	}

	//-----------------------------------------------------------------------
	// シーンデータの初期化

	public override void InitSceneData() {
		// Clears the message before the base reset; the constructor uses this same path.
		Mes = null;
		base.InitSceneData();
	}
}


//////////////////////////////////////////////////////////////////////////
// scene_ctrl.h に含まれていた関数

public class CSceneEventData : CppClass, System.IComparable {
	public  CFuncEventData param = new CFuncEventData();	// スタックを除くデータ
	protected CFuncPoint pFindFc;			// mapevent.cの中の見つけたナンバー.
	public Vector3 pos;							// 座標
	public Vector3 rot;							// 方向
	public Vector3 scale;							// 拡大率.

	public MapEventInfo info = new MapEventInfo();

	public int talk_chara_id;			// 発言者、話しかけられた人. 	カード名.(OR カード情報)
	public int save_point;			// savePoint.
	public int rula_type;				// ルーラ
	public int rula_mapno;			// ルーラーマップ番号.
	public int battle_result;			//バトル結果..
	public float m_distance;		//マップデータ用 距離.
	public int talk_uniq_id;
	public bool balloon_off;

	//-----------------------------------------------------------------------

	public CSceneEventData() {
		Initialize();
	}

	//-----------------------------------------------------------------------
	// mapevent.cの中の見つけたナンバー.をセットする。

	public void SetFuncPoint(CFuncPoint pf) {
		pFindFc = pf;
	}

	//-----------------------------------------------------------------------
	public CFuncPoint GetFuncPoint() {
		return pFindFc;
	}

	//-----------------------------------------------------------------------
	// funname 取得（デバック用）

	public string GetFuncName() {
		if (!pFindFc) { return (null); }
		return pFindFc.name;
	}

	//-----------------------------------------------------------------------

	public bool EventEqual(CSceneEventData v) {
		// Compares every field except pFindFc and balloon_off, so two records that point at
		// different function entries can still be equal.
		return (
			param.EventEqual(v.param) &&
			pos == v.pos &&
			rot == v.rot &&
			scale == v.scale &&

			info.EventEqual(v.info) &&
			talk_uniq_id == v.talk_uniq_id &&

			talk_chara_id == v.talk_chara_id &&
			save_point == v.save_point &&
			rula_type == v.rula_type &&
			rula_mapno == v.rula_mapno &&
			battle_result == v.battle_result &&
			m_distance == v.m_distance
		);
	}

	//-----------------------------------------------------------------------

	public void Initialize() {
		pFindFc = null;
		param.Initialize();

		pos = Vector3.zero;
		rot = Vector3.zero;
		scale = Vector3.zero;

		info.Init();

		talk_chara_id = 0;
		save_point = 0;
		rula_type = 0;
		rula_mapno = 0;
		battle_result = 0;
		m_distance = 0;
		talk_uniq_id = 0;
		balloon_off = false;
	}

	//-----------------------------------------------------------------------
	// (IComparable)

	public int CompareTo(object obj) {
		// The sort order comes from dq_ctrl.cmpEventFuncSortData; an object of another type makes
		// the cast throw InvalidCastException.
		return dq_ctrl.cmpEventFuncSortData(this, (CSceneEventData)obj);
	}


	/// <summary>
	/// pFindFc ends up shared with src, param is replaced by a shallow copy of src.param, and info
	/// is copied into the existing object instead of being replaced.
	/// </summary>
	public void CopyFrom(CSceneEventData src) {
		pFindFc = src.pFindFc;
		param = (CFuncEventData)(object)src.param.ShallowCopy();

		pos = src.pos;
		rot = src.rot;
		scale = src.scale;

		info.Copy(src.info);

		talk_chara_id = src.talk_chara_id;
		save_point = src.save_point;
		rula_type = src.rula_type;
		rula_mapno = src.rula_mapno;
		battle_result = src.battle_result;
		m_distance = src.m_distance;

		talk_uniq_id = src.talk_uniq_id;
		balloon_off = src.balloon_off;
	}

	//-----------------------------------------------------------------------

	public Vector3 matPos {
		get {
			// Column 3 of a Unity Matrix4x4 holds the translation, so this is the position stored
			// in info.mat.
			return (Vector3)info.mat.GetColumn(3);
		}
	}

	//-----------------------------------------------------------------------

	public int GetTouchData(out string touch_str, out int touch_id) {
		// With no function point set, it returns -1 with an empty string and id 0; otherwise it
		// copies that point's event string and id and returns 0.
		touch_str = string.Empty;
		touch_id = 0;
		//	ここでのふり分けは行わない。
		if (!(bool)pFindFc) { return (-1); }

		string w_str = string.Empty;
		w_str = pFindFc.event_data.funceventstr;

		int w_no = 0;
		w_no = pFindFc.event_data.funceventstr_id;

		touch_str = w_str;
		touch_id = w_no;

		return 0;
	}

	public int GetFc_on_flg() {
		// Gives 1 only when a function point is set and its on_flg is true.
		if ((pFindFc!=null) && (pFindFc.on_flg))
			return (1);
		else
			return (0);
	}

}

//----------------------------------------------------------------------
//----------------------------------------------------------------------

public class CChrBlurInfo : CppClass {
	public bool m_flag;
	public bool texmap_off;
	public Color color;
	public int alpha_blend;

	/// <summary>
	/// Leaves every field at its default (false, 0, transparent black); Initialize supplies the
	/// starting values.
	/// </summary>
	public CChrBlurInfo() {
	}

	/// <summary>
	/// Each channel counts 128 as full intensity: r, g and b are divided by 128 and clamped to
	/// 0..2, and alpha is clamped to 0..1. For example, r = 64 gives 0.5, r = 300 gives 2 and a =
	/// 200 gives 1.
	/// </summary>
	public void SetColor(int r, int g, int b, int a) {
		color.r = Mathf.Clamp(r / 128f, 0, 2);
		color.g = Mathf.Clamp(g / 128f, 0, 2);
		color.b = Mathf.Clamp(b / 128f, 0, 2);
		color.a = Mathf.Clamp01(a / 128f);
	}

	public void SetColor(Color col) {
		color = col;
	}

	public void SetAlphaBlend(int blend = 1) {
		alpha_blend = blend;
	}

	/// <summary>
	/// Called with no argument, this sets texmap_off to false.
	/// </summary>
	public void TexMapOff(bool f = false) { texmap_off = f; }

	public void Enable()				{ m_flag = true; }
	public void Disable()				{ m_flag = false; }
	public bool IsEnable()				{ return (m_flag); }

	public void Initialize() {
		m_flag = false;
		alpha_blend = 1;
		texmap_off = false;
		color = new Color(1, 1, 1, 0.95f);
	}
}

//----------------------------------------------------------------------
//----------------------------------------------------------------------
//----------------------------------------------------------------------
//----------------------------------------------------------------------

public class CMapChangeTime : CppClass {
	public float morning;
	public float noon;
	public float evening;
	public float night;
	public float change;

	//-----------------------------------------------------------------------

	public CMapChangeTime() {
		Init();
	}

	//-----------------------------------------------------------------------

	public void Update() {
		// Pushes the stored boundaries to xmap, where sndGetTimeBand reads them back; Set on its
		// own only changes these fields.
		xmap.SetTimeBandTime(morning, noon, evening, night, change);
	}

	//-----------------------------------------------------------------------

	public void Set(float mor, float non, float ev, float ngt, float chg) {
		morning = mor;
		noon = non;
		evening = ev;
		night = ngt;
		change = chg;
	}

	//------------------------------------------------------------------------

	public void Init() {
		// Boundaries are in hours, the same unit that sndGetTimeBand compares its time against.
		morning = 6;						// AM6:00
		noon = 9;							// AM9:00 
		evening = 17;						// PM5:00
		night = 19;							// PM7:00
		change = 1.0f;						// 時刻変更の割合
	}
}

//----------------------------------------------------------------------
//----------------------------------------------------------------------
//----------------------------------------------------------------------
//----------------------------------------------------------------------

public class CSceneInfo : CppClass {
	public CMapChangeTime MapChngTime = new CMapChangeTime();		// マップ。

	public bool check_mirror;							// 鏡のチェック
	public bool glare_off;							// 目くらましチェック off 可能.

	//----------------------------------------------------------------------

	public CSceneInfo() {
		Initialize();
	}

	public void Initialize() {
		// Restores the default band hours on the owned object without pushing them to xmap.
		MapChngTime.Init();
		check_mirror = false;
	}
}
