/*
 * Type-specific payloads that a function point keeps in its single data slot. Each derives from
 * CFuncData and implements ShallowCopy with MemberwiseClone, so CFuncPoint.CopyFrom can duplicate
 * a payload without knowing its type. The constructors do not call Initialize; only the sound
 * payload's constructor does work, allocating its param array.
 */
using UnityEngine;

public abstract class CFuncData : CppClass {
	public abstract CFuncData ShallowCopy();
};

public class CFuncEffectData : CFuncData {
	public string name;
	public int id;

	public CFuncEffectData() {
	}

	public void Initialize() {
		name = null;
		id = 0;
	}

	public override CFuncData ShallowCopy() {
		return (CFuncData)MemberwiseClone();
	}
};

public class CFuncFireData : CFuncData {
	public Color color;
	/// <summary>
	/// When set, the fire is drawn without its flare.
	/// </summary>
	public bool flare_off;	// no flare flag
	public bool raster_on;
	public int plight;		// pointlight
	public int se_no;
	public int texid;
	
	public CFuncFireData() {
	}

	public void Initialize() {
		color = Color.clear;
		flare_off = false;
		raster_on = false;
		plight = 0;
		se_no = 0;
		texid = 0;
	}

	public override CFuncData ShallowCopy() {
		return (CFuncData)MemberwiseClone();
	}
};

public class CFuncLightData : CFuncData {
	public Color color;
	public float r0;
	public float rm;
	public FP_LTYPE type;
	public bool chara;
	public bool fake;
	public bool other;
	public bool c_only;
	public int anime;
	public float anm_ratio;
	public float anm_time;
	public float fade_cnt;

	public CFuncLightData() {
	}

	public void Initialize() {
		color = Color.clear;
		r0 = 0;
		rm = 0;
		type = FP_LTYPE.PARA;
		chara = false;
		fake = false;
		other = false;
		c_only = false;
		anime = 0;
		anm_ratio = 0;
		anm_time = 0;
		fade_cnt = 0;
	}

	public override CFuncData ShallowCopy() {
		return (CFuncData)MemberwiseClone();
	}
};

public class CFuncEventData : CFuncData {
	public const int STR_NUM = 16;

	public EventTypeFlag type;
	public DRAW_MARK draw_mark;
	/// <summary>
	/// The no and param0 properties both read and write this one integer, so writing either one
	/// changes the other.
	/// </summary>
	private int union_data;
	public int param1;
	public int param2;
	public int param3;
	public string str;
	
	public string funceventstr;
	public int funceventstr_id;

	public CFuncEventData() {
	}

	public int no {
		get {
			return union_data;
		}
		set {
			union_data = value;
		}
	}

	public int param0 {
		get {
			return union_data;
		}
		set {
			union_data = value;
		}
	}

	public void Initialize() {
		type = EventTypeFlag.EV_TYPE_NOT;
		draw_mark = DRAW_MARK.NONE;
		union_data = 0;
		param1 = 0;
		param2 = 0;
		param3 = 0;
		str = null;
		funceventstr = null;
		funceventstr_id = 0;
	}

	/// <summary>
	/// Compares every stored field except funceventstr and funceventstr_id; str is compared by
	/// content, as C# string equality does.
	/// </summary>
	public bool EventEqual(CFuncEventData v) {
		return (type == v.type && draw_mark == v.draw_mark && union_data == v.union_data && param1 == v.param1 && param2 == v.param2 && param3 == v.param3 && str == v.str);
	}

	public override CFuncData ShallowCopy() {
		return (CFuncData)MemberwiseClone();
	}
};

public class CFuncAnimeData : CFuncData {
	public string obj1;
	public string obj2;
	public string obj3;
	public FP_ATYPE type;
	public FP_AMOVE chng;
	public bool x_only;
	public sbyte local;
	public FP_ADIFF diff;
	public Vector3 st;
	public Vector3 ad;
	public Vector3 ed;

	public CFuncAnimeData() {
	}

	public void Initialize() {
		obj1 = null;
		obj2 = null;
		obj3 = null;
		type = FP_ATYPE.NOT;
		chng = 0;
		x_only = false;
		local = 0;
		diff = FP_ADIFF.FLAT;
		st.x = 0;
		st.y = 0;
		st.z = 0;
		// Vector3 is a struct, so ad and ed become separate zero vectors rather than aliases of
		// st.
		ed = ad = st;
	}

	public override CFuncData ShallowCopy() {
		return (CFuncData)MemberwiseClone();
	}
};

public class CFuncInventData : CFuncData {
	public int invent;
	public int event_;
	public float dist;
	public float angle;

	public CFuncInventData() {
	}

	public void Initialize() {
		invent = 0;
		event_ = 0;
		dist = 0;
		angle = 0;
	}

	public override CFuncData ShallowCopy() {
		return (CFuncData)MemberwiseClone();
	}
};

public class CFuncSoundData : CFuncData {
	public int se_no;
	public float near_dist;
	public float far_dist;
	public float vol;
	public int type;
	public sceVu0FVECTOR[] param;

	public CFuncSoundData() {
		// The array is allocated here because Initialize writes into param[0] and expects the
		// array to exist.
		param = new sceVu0FVECTOR[2];
	}

	public void Initialize() {
		se_no = 0;
		near_dist = 0;
		far_dist = 0;
		vol = 0;
		type = 0;
		param[0][0] = 0;
		param[0][1] = 0;
		param[0][2] = 0;
		param[0][3] = 0;
		param[1] = param[0];
	}

	/// <summary>
	/// The clone shares the param array with its source, so writing an element through one copy is
	/// seen by the other.
	/// </summary>
	public override CFuncData ShallowCopy() {
		return (CFuncData)MemberwiseClone();
	}
};

public class CFuncPlaceData : CFuncData {
	public int place;
	public int lod;
	public int num;
	public sceVu0FVECTOR min;
	public sceVu0FVECTOR max;

	public CFuncPlaceData() {
	}

	public void Initialize() {
		place = 0;
		lod = 0;
		num = 0;
		min[0] = 0;
		min[1] = 0;
		min[2] = 0;
		min[3] = 0;
		max = min;
	}

	public override CFuncData ShallowCopy() {
		return (CFuncData)MemberwiseClone();
	}
};

public class CFuncBlurData : CFuncData {
    public CFuncBlurData()
    {
    }

    /// <summary>
    /// There are no fields, so the copy is just a new empty instance.
    /// </summary>
    public override CFuncData ShallowCopy()
    {
        return (CFuncData)MemberwiseClone();
    }
};
