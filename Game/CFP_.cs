/*
 * Defines map function points: a check context that carries a time value, a base point with a
 * name, a type and on/work flags tied to a Unity node, a concrete point holding one type-specific
 * payload plus group, flag and time-window fields, and a place point. Each class reports its id
 * from Iam, and Interface accepts its own id before deferring to the parent, so a CFuncPoint
 * matches both 10011 and 10010. CopyFrom copies the parent's fields first and then its own,
 * casting the source to the receiving type.
 */
using System;

using UnityEngine;

public class CFuncPointCheck : CppClass {

	public float time;
	public int anm_cnt;

	public CFuncPointCheck() {
		Initialize();
	}

	/// <summary>
	/// Resets only time, so anm_cnt keeps whatever value it already had.
	/// </summary>
	public void Initialize() {
		time = 0f;
	}

	public CFuncPointCheck ShallowCopy() {
		return (CFuncPointCheck)MemberwiseClone();
	}
};

public class CFuncPointBase : CObjectFrameBase {
	public string name;
	public FP_TYPE type;
	public bool on_flg;

	private bool work_flag_entity;
	/// <summary>
	/// For FIRE points the flag shows or hides the attached Unity node; for other types, or when no
	/// node is attached, only the backing field changes.
	/// </summary>
	public bool work_flag {
		get => work_flag_entity;
		set {
			work_flag_entity = value;
			// Since there is meaning only to FIRE type, we will check it first.
			if (unityNode && type == FP_TYPE.FIRE) {
				unityNode.gameObject.SetActive(work_flag_entity);
			}
		}
	}

	public virtual int Iam() {
		return 10010;
	}

	public virtual bool Interface(int cid) {
		if (cid == 10010) return true;
		return false;
	}

	public Vector3 GetFuncPos() {
		return GetPosition();
	}

	public Vector3 GetFuncScale() {
		return GetScale();
	}

	public Vector3 GetFuncRot() {
		return GetRotation();
	}

	public void SetFuncPos(Vector3 pos) {
		SetPosition(pos);
	}

	/// <summary>
	/// A point starts enabled with type NOT, which IsEmpty treats as empty; work_flag is not reset
	/// here.
	/// </summary>
	public virtual void Initialize() {
		InitObjFrameBase();
		name = null;
		type = FP_TYPE.NOT;
		on_flg = true;
	}

	public override void CopyFrom(System.Object _src) {
		base.CopyFrom(_src);
		CFuncPointBase src = (CFuncPointBase)_src;
		name = src.name;
		type = src.type;
		on_flg = src.on_flg;
		// Going through the property means a FIRE copy also updates its own node; this has to come
		// after type is copied so that the FIRE check sees the source's type.
		work_flag = src.work_flag;
	}
};

public class CFuncPoint : CFuncPointBase {
	public int grp_id;
	public int flg_no;
	public float st;
	public float et;
	/// <summary>
	/// One slot serves all nine typed accessors. A getter creates a payload of its own type only
	/// when the slot is empty; otherwise the `as` cast returns null if the slot holds a different
	/// type.
	/// </summary>
	private CFuncData data;

	public CFuncPoint() {
	}

	public CFuncEffectData effect_data {
		get {
			// Reading effect_data on an empty point stores a new effect payload, so a later read
			// of fire_data on the same point returns null.
			if (data == null) data = new CFuncEffectData();
			return data as CFuncEffectData;
		}
		set {
			data = value;
		}
	}

	public CFuncEventData event_data {
		get {
			if (data == null) data = new CFuncEventData();
			return data as CFuncEventData;
		}
		set {
			data = value;
		}
	}

	public CFuncFireData fire_data {
		get {
			if (data == null) data = new CFuncFireData();
			return data as CFuncFireData;
		}
		set {
			data = value;
		}
	}

	public CFuncLightData light_data {
		get {
			if (data == null) data = new CFuncLightData();
			return data as CFuncLightData;
		}
		set {
			data = value;
		}
	}

	public CFuncAnimeData anime_data {
		get {
			if (data == null) data = new CFuncAnimeData();
			return data as CFuncAnimeData;
		}
		set {
			data = value;
		}
	}

	public CFuncInventData invent_data {
		get {
			if (data == null) data = new CFuncInventData();
			return data as CFuncInventData;
		}
		set {
			data = value;
		}
	}

	public CFuncSoundData sound_data {
		get {
			if (data == null) data = new CFuncSoundData();
			return data as CFuncSoundData;
		}
		set {
			data = value;
		}
	}

	public CFuncPlaceData place_data {
		get {
			if (data == null) data = new CFuncPlaceData();
			return data as CFuncPlaceData;
		}
		set {
			data = value;
		}
	}

	public CFuncBlurData blur_data {
        get
        {
            if (data == null) data = new CFuncBlurData();
            return data as CFuncBlurData;
        }
        set
        {
            data = value;
        }
    }

	public override int Iam() {
		return 10011;
	}

	public override bool Interface(int cid) {
		if (cid == 10011) return true;
		return base.Interface(cid);
	}

	/// <summary>
	/// A disabled point never passes, and an enabled point with no check context always passes;
	/// otherwise chk.time must fall in the window [st, et), which CheckTime wraps across midnight.
	/// </summary>
	public bool Check(CFuncPointCheck chk = null) {
		if (on_flg == false) return false;

		if (!chk) return true;

		return mapfunc.CheckTime(chk.time, st, et);
	}

	public bool IsEmpty() {
		return (type == FP_TYPE.NOT);
	}

	public override void Initialize() {
		base.Initialize();
		grp_id = 0;
		flg_no = 0;
		st = et = 0f;
		data = null;
	}

	public override void CopyFrom(System.Object _src) {
		base.CopyFrom(_src);
		CFuncPoint src = (CFuncPoint)_src;
		grp_id = src.grp_id;
		flg_no = src.flg_no;
		st = src.st;
		et = src.et;
		// The copy gets its own payload object, but reference fields inside it, such as strings or
		// the sound param array, stay shared with the source.
		if (src.data != null) {
			data = src.data.ShallowCopy();
		} else {
			data = null;
		}
	}
};

public class CFpPlace : CFuncPointBase {
	public DQ_FP_PLACE_DATAID place;
	public int lod;

	public CFpPlace() {
	}

	public override int Iam() {
		return 10012;
	}

	public override bool Interface(int cid) {
		if (cid == 10012) return true;
		return base.Interface(cid);
	}

	/// <summary>
	/// A place point defaults to the tree place at lod 0.
	/// </summary>
	public override void Initialize() {
		base.Initialize();
		place = DQ_FP_PLACE_DATAID.DQMAP_FP_PLACE_TREE;
		lod = 0;
	}

	public override void CopyFrom(System.Object _src) {
		base.CopyFrom(_src);
		CFpPlace src = (CFpPlace)_src;
		place = src.place;
		lod = src.lod;
	}
};
