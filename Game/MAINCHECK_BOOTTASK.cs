/*
 * Holds one boot-check task record: a type, three short values, optional scene event data, two
 * flags, an integer and two delegates. Initialize resets every field, CopyFrom copies each field
 * from another record, and EventEqual compares each field, handing the event data to
 * CSceneEventData's own methods.
 */
using UnityEngine;

public class MAINCHECK_BOOTTASK : CppClass {
	public sbyte type;
	public short[] val = new short[3];
	public bool use_eventdata;
	public CSceneEventData evdata = new CSceneEventData();
	public bool not_del;
	public int main_val;
	public MAINBOOT_FUNC func_exe;
	public MAINBOOT_ENDCHECKFUNC func_endchck;

	public MAINCHECK_BOOTTASK() {
		this.Initialize();
	}

	public void Initialize() {
		this.type = 0;
		this.use_eventdata = false;
		this.not_del = false;
		this.main_val = 0;
		this.func_exe = null;
		this.func_endchck = null;
		this.val[0] = this.val[1] = this.val[2] = 0;
		this.evdata.Initialize();
	}

	public bool EventEqual(MAINCHECK_BOOTTASK v) {
		// Delegates compare with == by target and method list, so records match only when both
		// hold the same bound methods or both hold null.
		return this.type == v.type && this.use_eventdata == v.use_eventdata && 
			this.not_del == v.not_del && this.main_val == v.main_val && 
			this.func_exe == v.func_exe && this.func_endchck == v.func_endchck && 
			this.val[0] == v.val[0] && this.val[1] == v.val[1] && this.val[2] == v.val[2] &&
			this.evdata.EventEqual(v.evdata);
	}

	public void CopyFrom(MAINCHECK_BOOTTASK src) {
		this.type = src.type;
		this.use_eventdata = src.use_eventdata;
		this.not_del = src.not_del;
		this.main_val = src.main_val;
		this.func_exe = src.func_exe;
		this.func_endchck = src.func_endchck;
		// Copies element by element into this record's own array, so val never shares storage with
		// src.
		for (int i = 0; i < 3; i++) {
			this.val[i] = src.val[i];
		}
		this.evdata.CopyFrom(src.evdata);
	}
}
