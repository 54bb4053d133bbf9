/*
 * Stores monster model records and a sorted table of per-monster memory sizes. CMonsterID.Load
 * reads the monster id file into a MONSTER_DATA_FILE. It also reads the tab-separated mons_mem.txt
 * into a table that SecureMemory must allocate beforehand, then sorts the filled part by id. Size
 * lookups such as GetWidth scan the records linearly by unique id and return 0 when nothing
 * matches. GetUseMemorySize binary-searches the sorted table instead.
 */
using Debug = cpp.Debug;
using System;

/// <summary>
/// Holds one line of mons_mem.txt: the monster id, the used size and the copy size, with both sizes
/// named in kilobytes.
/// </summary>
public class MONSTER_MEM_SIZE : CppClass {
    public ushort id;
    public ushort size_kb;
    public ushort copy_kb;

    public MONSTER_MEM_SIZE() {
	this.Init();
    }

    public void Init() {
	this.copy_kb = this.size_kb = this.id = 0;
    }
};

/// <summary>
/// Sorts ascending by id. Anything that is not a MONSTER_MEM_SIZE compares equal to everything.
/// </summary>
public class MONSTER_MEM_SIZE_COMPARER : System.Collections.IComparer {
    public int Compare(object x, object y) {
	MONSTER_MEM_SIZE a = x as MONSTER_MEM_SIZE;
	MONSTER_MEM_SIZE b = y as MONSTER_MEM_SIZE;
	if ((a != null) && (b != null)) {
	    if (a.id < b.id) {
		return -1;
	    } else if (a.id > b.id) {
		return 1;
	    }
	}
	return 0;
    }
};

public class CMonsterID : CppClass {
    public CMonsterID() {
	this.m_MonsMemNum = 0;
	this.m_pMonsMemTbl = null;
    }

    public CVersionInfo GetVersionInfo() {
	return this.m_verinfo;
    }

    /// <summary>
    /// Returns null before Load or when no record has the id; otherwise the first match wins.
    /// </summary>
    public MONSTER_DATA GetData(int monster_unique_id) {
	MONSTER_DATA_FILE header = this.m_header;
	if (header == null) {
	    return null;
	}
	for (int i = 0; i < header.data.Length; i++) {
	    if (monster_unique_id == header.data[i].unique_id) {
		return header.data[i];
	    }
	}
	return null;
    }

    public MONSTER_DATA GetArrayData(int index) {
	// The index is checked against monster_num from the file header.
	if (index < 0 || this.GetDataNum() <= index) {
	    return null;
	}
	if (this.m_header == null) {
	    return null;
	}
	return this.m_header.data[index];
    }

    /// <summary>
    /// This is a lower-bound binary search on the id-sorted table: head ends on the first entry
    /// whose id is not below the target. With ids 3, 7, 9 and target 7, center 1 moves tail to 1,
    /// center 0 moves head to 1, and entry 1 matches. A miss or an empty table returns 0 and leaves
    /// copy_size at 0.
    /// </summary>
    public int GetUseMemorySize(int monster_unique_id, ref int copy_size) {
	copy_size = 0;
	if (this.m_pMonsMemTbl == null || this.m_MonsMemNum == 0) {
	    return 0;
	}
	int head = 0;
	int tail = this.m_MonsMemNum - 1;
	while (head < tail) {
	    int center = (head + tail) / 2;
	    if (this.m_pMonsMemTbl[center].id < monster_unique_id) {
		head = center + 1;
	    }
	    else {
		tail = center;
	    }
	}
	if (this.m_pMonsMemTbl[head].id != monster_unique_id) {
	    return 0;
	}
	copy_size = this.m_pMonsMemTbl[head].copy_kb;
	return this.m_pMonsMemTbl[head].size_kb;
    }

    /// <summary>
    /// Replaces any previous table and empties it, so Load must follow to refill it.
    /// </summary>
    public void SecureMemory(mgCStack stack) {
	this.m_pMonsMemTbl = mg_memory.NEW_TABLE<MONSTER_MEM_SIZE>(null, dq_battle_data.BTL_MONSTER_MEM_TABLE_NUM);
	this.m_MonsMemNum = 0;
    }

    public void Load(FileBytePtr read_buff) {
	int file_length;
	if (@file.LoadFile2("btl_monster_id_6.bin", ref read_buff, out file_length)) {
	    // An oversized file only raises an assertion, and parsing goes on.
	    if (dq_battle_data.BTL_MONSTER_ID_BUFFSIZE <= file_length) {
		Debug.AssertMsg(false, "\n\n\n\nMONSTER_ID.bin SIZEOVER!!!! size:" + file_length + "byte\n\n\n\n");
	    }
	    BytePtr ptr = read_buff;
	    this.m_verinfo = new CVersionInfo();
	    this.m_verinfo.Load(ref ptr);
	    BattleDebug.Log("monster_model_info : ver " + this.m_verinfo.m_Version + " : date : " + this.m_verinfo.m_CreatedDateTime + "\n");
	    this.m_header = new MONSTER_DATA_FILE();
	    this.m_header.Load(ref ptr);
	}
	if (@file.LoadFile2("mons_mem.txt", ref read_buff, out file_length)) {
	    int mem_num = 0;
	    int max_num = dq_battle_data.BTL_MONSTER_MEM_TABLE_NUM;
	    if (this.m_pMonsMemTbl == null) {
		max_num = 0;
	    }
	    BytePtr text_ptr = read_buff;
	    // Carriage returns are dropped and empty lines removed, so CRLF and LF files parse the
	    // same way.
	    string text = text_ptr.GetFileString(file_length).Replace("\r", string.Empty);
	    string[] separator = new string[]
	    {
		"\n"
	    };
	    string[] array = text.Split(separator, StringSplitOptions.RemoveEmptyEntries);
	    string[] array2 = array;
	    for (int i = 0; i < array2.Length; i++) {
		string lines = array2[i];
		Debug.AssertMsg(mem_num < max_num, "MONSTER MEM TABLE OVER!!!!!: mem_num:" + mem_num + " max_num:" + max_num + "\n");
		// A line reading END stops parsing, and any later lines are ignored.
		if (Conversion.strcmp(lines, "END") == 0) {
		    break;
		}
		string[] separator2 = new string[]
		{
		    "\t"
		};
		// Each line needs at least three tab-separated numbers: id, size_kb and copy_kb, each
		// parsed as a ushort.
		string[] fields = lines.Split(separator2, StringSplitOptions.RemoveEmptyEntries);
		MONSTER_MEM_SIZE mem_size = this.m_pMonsMemTbl[mem_num];
		mem_size.id = ushort.Parse(fields[0]);
		mem_size.size_kb = ushort.Parse(fields[1]);
		mem_size.copy_kb = ushort.Parse(fields[2]);
		mem_num++;
	    }
	    this.m_MonsMemNum = mem_num;
	    // Sorting is required because GetUseMemorySize binary-searches by id; only the filled
	    // range 0..mem_num is sorted so unused slots stay at the end.
	    if (this.m_pMonsMemTbl == null) {
		this.m_MonsMemNum = 0;
	    } else {
		System.Array.Sort(this.m_pMonsMemTbl, 0, mem_num, new MONSTER_MEM_SIZE_COMPARER());
	    }
	}
    }

    public int GetDataNum() {
	if (this.m_header == null) {
	    return 0;
	}
	return this.m_header.monster_num;
    }

    public int GetWidth(int id) {
	MONSTER_DATA data = this.GetData(id);
	if (data != null) {
	    return data.width;
	}
	return 0;
    }

    public int GetHeight(int id) {
	MONSTER_DATA data = this.GetData(id);
	if (data != null) {
	    return data.height;
	}
	return 0;
    }

    public int GetLength(int id) {
	MONSTER_DATA data = this.GetData(id);
	if (data != null) {
	    return data.length;
	}
	return 0;
    }

    public int GetFly(int id) {
	MONSTER_DATA data = this.GetData(id);
	if (data != null) {
	    return data.fly_height;
	}
	return 0;
    }

    CVersionInfo m_verinfo;

    MONSTER_DATA_FILE m_header;

    int m_MonsMemNum;

    MONSTER_MEM_SIZE[] m_pMonsMemTbl;
};
