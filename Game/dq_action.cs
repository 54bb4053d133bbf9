/// <summary>
/// Parses the battle motion table and answers lookups into it. DQ_ACTION_HEADER.Load reads a fixed
/// header, then jumps to three tables whose offsets count from the header's start: raw offsets,
/// 16-byte names and BTL_MOTION_PARAM records. CBattleMotionParam.Load reads the file into a new
/// header and then calls Init, which turns each attack entry's motion name ids into strings from
/// the name table. DQ_ACTION_MOT_ATKINFO turns its flag bits into MTN play flags and its frame
/// marks into step lengths. GetBattleActionParam searches the loaded records by character id.
/// </summary>
public class DQ_ACTION_HEADER : CppClass {
    public DQ_ACTION_HEADER() {
    }

    public void Load(ref BytePtr rawData) {
	// This is the start of the header. Each table offset below is added to this position, so
	// offsets are relative to the header, not to the buffer.
	int num = rawData.pos;
	this.szFileType = rawData.GetString(16, false);
	this.ofst_tbl_num = rawData.GetInt32();
	this.ofst_tbl_offset = rawData.GetInt32();
	this.name_num = rawData.GetInt32();
	this.name_offset = rawData.GetInt32();
	this.data_num = rawData.GetInt32();
	this.data_offset = rawData.GetInt32();
	rawData.GetInt32Array(this.reserved);
	rawData.pos = num + this.ofst_tbl_offset;
	this.ofst_tbl = new int[this.ofst_tbl_num];
	for (int i = 0; i < this.ofst_tbl.Length; i++) {
	    this.ofst_tbl[i] = rawData.GetInt32();
	}
	rawData.pos = num + this.name_offset;
	this.name_tbl = new string[this.name_num];
	for (int j = 0; j < this.name_tbl.Length; j++) {
	    this.name_tbl[j] = rawData.GetString(16, false);
	}
	rawData.pos = num + this.data_offset;
	// Records are read back to back from data_offset. Each Load call continues from where the
	// previous one left rawData.
	this.data_tbl = mg_memory.NEW_TABLE<BTL_MOTION_PARAM>(null, this.data_num);
	for (int k = 0; k < this.data_tbl.Length; k++) {
	    this.data_tbl[k].Load(ref rawData);
	}
    }

    private const int FILE_TYPE_LEN = 16;

    private const int NAME_LEN = 16;

    public string szFileType;

    public int ofst_tbl_num;

    public int ofst_tbl_offset;

    public int name_num;

    public int name_offset;

    public int data_num;

    public int data_offset;

    public int[] ofst_tbl;

    public string[] name_tbl;

    public BTL_MOTION_PARAM[] data_tbl;

    public int[] reserved = new int[2];
};

public class DQ_ACTION_EFFECT : CppClass {
    public DQ_ACTION_EFFECT() {
    }

    public string name;

    public float frame;
};

public class DQ_ACTION_MOT_ATKINFO : CppClass {
    public DQ_ACTION_MOT_ATKINFO() {
    }

    /// <summary>
    /// The three name ids read here index the header's name table. CBattleMotionParam.Init later
    /// fills the matching atk, mov and bac name strings from them.
    /// </summary>
    public void Load(ref BytePtr rawData) {
	this.type = rawData.GetInt32();
	this.atk_mot_name_id = rawData.GetInt32();
	this.mov_mot_name_id = rawData.GetInt32();
	this.bac_mot_name_id = rawData.GetInt32();
	this.flg = rawData.GetInt32();
	this.dis = rawData.GetFloat();
	rawData.GetFloatArray(this.frame);
	this.hit_max = rawData.GetInt32();
	rawData.GetFloatArray(this.impact_frm);
    }

    /// <summary>
    /// Flag bits 1 and 2 are attack interrupt and loop, 4 and 8 the same for the move motion, 16
    /// and 32 for the back motion, and 64 is back turn. Each getter returns the masked bit, so a
    /// set flag yields the bit value, not 1.
    /// </summary>
    public int GetAtkIntFlg() {
	return this.flg & 1;
    }

    public int GetAtkLoopFlg() {
	return this.flg & 2;
    }

    public int GetMoveIntFlg() {
	return this.flg & 4;
    }

    public int GetMoveLoopFlg() {
	return this.flg & 8;
    }

    public int GetBackIntFlg() {
	return this.flg & 16;
    }

    public int GetBackLoopFlg() {
	return this.flg & 32;
    }

    public int GetBackTurnFlg() {
	return this.flg & 64;
    }

    /// <summary>
    /// Starts from PLAY and adds NO_INT or NO_LOOP for each bit that is clear. For flg = 2 the
    /// interrupt bit is clear and the loop bit is set, giving PLAY | NO_INT.
    /// </summary>
    public MTN GetAtkMotionFlag() {
	MTN mtn = MTN.PLAY;
	if (this.GetAtkIntFlg() == 0) {
	    mtn |= MTN.NO_INT;
	}
	if (this.GetAtkLoopFlg() == 0) {
	    mtn |= MTN.NO_LOOP;
	}
	return mtn;
    }

    /// <summary>
    /// Applies the same rule to bits 4 and 8.
    /// </summary>
    public MTN GetMoveMotionFlag() {
	MTN mtn = MTN.PLAY;
	if (this.GetMoveIntFlg() == 0) {
	    mtn |= MTN.NO_INT;
	}
	if (this.GetMoveLoopFlg() == 0) {
	    mtn |= MTN.NO_LOOP;
	}
	return mtn;
    }

    /// <summary>
    /// Applies the same rule to bits 16 and 32; bit 64 is not consulted here.
    /// </summary>
    public MTN GetBackMotionFlag() {
	MTN mtn = MTN.PLAY;
	if (this.GetBackIntFlg() == 0) {
	    mtn |= MTN.NO_INT;
	}
	if (this.GetBackLoopFlg() == 0) {
	    mtn |= MTN.NO_LOOP;
	}
	return mtn;
    }

    /// <summary>
    /// Indices 2 to 6 of frame match DQ_ACTION_FRM_MOVE_START, MOVE_END, BACK_START, BACK_END and
    /// END_WAIT. The start step is the move-start mark itself, and each later step is the gap to
    /// the previous mark. With frame[2] = 10 and frame[3] = 25, GetMoveStep returns 15.
    /// </summary>
    public float GetStartStep() {
	return this.frame[2];
    }

    public float GetMoveStep() {
	return this.frame[3] - this.frame[2];
    }

    public float GetAtkStep() {
	return this.frame[4] - this.frame[3];
    }

    public float GetBackStep() {
	return this.frame[5] - this.frame[4];
    }

    public float GetEndStep() {
	return this.frame[6] - this.frame[5];
    }

    public int type;

    public int atk_mot_name_id;

    public int mov_mot_name_id;

    public int bac_mot_name_id;

    public int flg;

    public float dis;

    public int hit_max;

    public string atk_mot_name;

    public string mov_mot_name;

    public string bac_mot_name;

    public float[] frame = new float[7];

    public float[] impact_frm = new float[8];
};

public class CBattleMotionParam : CppClass {
    public CBattleMotionParam() {
    }

    string GetDqActionName(int name_id) {
	DQ_ACTION_HEADER buf = this.m_buf;
	int name_num = buf.name_num;
	// An id outside the name table falls back to entry 0 instead of failing.
	if (name_id < 0 || name_id >= name_num) {
	    name_id = 0;
	}
	return buf.name_tbl[name_id];
    }

    string DQ_BTL_CONVERT_NAME(int name_id) {
	return this.GetDqActionName(name_id);
    }

    /// <summary>
    /// Must run after m_buf is loaded. It walks every motion record and each of that record's
    /// attack entries.
    /// </summary>
    public void Init() {
	BTL_MOTION_PARAM[] data_tbl = this.m_buf.data_tbl;
	for (int i = 0; i < data_tbl.Length; i++) {
	    DQ_ACTION_MOT_ATKINFO[] atk_info = data_tbl[i].atk_info;
	    for (int j = 0; j < atk_info.Length; j++) {
		DQ_ACTION_MOT_ATKINFO info = atk_info[j];
		info.atk_mot_name = this.DQ_BTL_CONVERT_NAME(info.atk_mot_name_id);
		info.mov_mot_name = this.DQ_BTL_CONVERT_NAME(info.mov_mot_name_id);
		info.bac_mot_name = this.DQ_BTL_CONVERT_NAME(info.bac_mot_name_id);
	    }
	}
    }

    public void Load(FileBytePtr read_buff) {
	int file_length;
	// If the file fails to load, m_buf keeps its old value and Init is not called.
	if (@file.LoadFile2("btl_motion_8.bin", ref read_buff, out file_length)) {
	    BytePtr ptr = read_buff;
	    this.m_buf = new DQ_ACTION_HEADER();
	    this.m_buf.Load(ref ptr);
	    this.Init();
	}
    }

    public BTL_MOTION_PARAM GetBattleActionParam(int unique_id) {
	// Before Load (no motion table read) every id reads as missing.
	if (unique_id < 0 || this.m_buf == null) {
	    return null;
	}
	// Ids 0 to 3, the range of the BTL_SCENE_ID constants, go through CheckPCUnitID before the
	// search. Larger ids are compared to chr_id as given.
	if (unique_id < 4) {
	    unique_id = btl_ext_func.CheckPCUnitID(unique_id);
	}
	BTL_MOTION_PARAM[] data_tbl = this.m_buf.data_tbl;
	// This is a linear search in which the first record with a matching chr_id wins. A miss logs
	// the id and returns null.
	for (int i = 0; i < data_tbl.Length; i++) {
	    BTL_MOTION_PARAM param = data_tbl[i];
	    if (unique_id == param.chr_id) {
		return param;
	    }
	}
	BattleDebug.Log("dq_battle_data : GetBattleActionParam() : 戦闘データの取得に失敗しました。 : UNIT_ID = " + string.Format("{0}\n", unique_id));
	return null;
    }

    private DQ_ACTION_HEADER m_buf;
};
