/*
 * Loads the monster parameter file into a header, a parameter table and an action table, each
 * found at a header offset from the buffer start. Names are then filled in through the shared name
 * loader. Lookups scan the parameter table linearly by unique id, monster id or book_id. A miss
 * returns null, -1 or 0 depending on the method.
 */
using Debug = cpp.Debug;



public	class	CMonsterParam : CppClass {
	BTL_MONSTER_PARAM_HEADER	m_pMonsterParamHeader;
	BTL_MONSTER_PARAM[]			m_pMonsterParam;
	BATTLE_TABLE[]				m_pMonsterActionTable;

	public CMonsterParam() {
		Init();
	}

	public void Init() {
	}

	public void Load(BytePtr read_buff) {
		int loadSize;
		if(file.LoadFileLocal("btl_monster_param_10.bin" , ref read_buff, out loadSize) == true) {
			Debug.AssertMsg((98304 > loadSize) , "\n\n\n\nMONSTER_PARAM.bin SIZEOVER!!!!\n\n\n\n" );

			BytePtr buf = read_buff;
			// The header offsets are measured from this position.
			int bufTop = buf.pos;

			/* ヘッダ */
			m_pMonsterParamHeader = new BTL_MONSTER_PARAM_HEADER();
			m_pMonsterParamHeader.Load(ref buf);

			/* モンスターパラメータ */
			buf.pos = bufTop + m_pMonsterParamHeader.monster_param_offset;
			m_pMonsterParam = mg_memory.NEW_TABLE<BTL_MONSTER_PARAM>(null, m_pMonsterParamHeader.monster_num);
			for (int i=0; i<m_pMonsterParam.Length; ++i) {
				m_pMonsterParam[i].Load(ref buf);
			}

			/* アクションテーブル */
			buf.pos = bufTop + m_pMonsterParamHeader.table_offset;
			m_pMonsterActionTable = mg_memory.NEW_TABLE<BATTLE_TABLE>(null, m_pMonsterParamHeader.table_num);
			for (int i=0; i<m_pMonsterActionTable.Length; ++i) {
				m_pMonsterActionTable[i].Load(ref buf);
			}

			// Names are cleared first so that any entry the name loader leaves untouched can be
			// detected and labelled "(Deleted)".
			for(int iCnt = 0; iCnt < m_pMonsterParamHeader.monster_num; iCnt++) {
				m_pMonsterParam[iCnt].name = string.Empty;
			}

			// The name data is read from where buf stopped after the action table.
			dq_battle.LoadMonsterName((FileBytePtr)buf, true, false, null);
			for(int iCnt = 0; iCnt < m_pMonsterParamHeader.monster_num; iCnt++) {
				if(m_pMonsterParam[iCnt].name == string.Empty) {
					m_pMonsterParam[iCnt].name = "(Deleted)";
				}
			}
		}
	}

	public BTL_MONSTER_PARAM GetMonsterParam(int unique_id) {
		if(m_pMonsterParamHeader == null) {
			return null;
		}

		for (int i=0; i<m_pMonsterParamHeader.monster_num; i++) {
			if (unique_id == m_pMonsterParam[i].unique_id) {
				return m_pMonsterParam[i];
			}
		}
		// Only ids below 1000 are logged on a miss; larger ids fail silently.
		if( unique_id < 1000 ) {
			BattleDebug.Log("モンスターパラメータの取得に失敗しました。ID : "+unique_id+"\n");
		}
		return null;
	}
	
	public	BTL_MONSTER_PARAM GetMonsterParamByMonsterId(int monster_id)
	{
		if(m_pMonsterParamHeader == null) {
			return null;
		}

		for (int i=0; i<m_pMonsterParamHeader.monster_num; i++) {
			if (monster_id == m_pMonsterParam[i].monsterId) {
				return m_pMonsterParam[i];
			}
		}
		return null;
	}

	public BTL_MONSTER_PARAM	GetArrayData(int index) {
		if(index < 0 || index >= m_pMonsterParamHeader.monster_num) {
			return null;
		}
		
		return m_pMonsterParam[index];
	}

	public BATTLE_TABLE	GetMonsterActionTable() {
		// Only the first action table is returned.
		return m_pMonsterActionTable[0];
	}

	public	int	GetMonsterNum() { return m_pMonsterParamHeader.monster_num; }
	
	/// <summary>
	/// When several entries share a book_id, the one with the smallest unique_id wins. Returns null
	/// if none match.
	/// </summary>
	public BTL_MONSTER_PARAM GetMonsterParamForBook(int book_id)
	{
		BTL_MONSTER_PARAM ret = null;
		
		for (int i = 0; i < m_pMonsterParamHeader.monster_num; i++) {
			BTL_MONSTER_PARAM p = m_pMonsterParam[i];
			if (p.book_id == book_id) {
				if(! ret) {
					ret = p;
				} else {
					if(ret.unique_id > p.unique_id) ret = p;
				}
			}
		}
		return ret;
	}

	public int MonsterIDtoUnitID(int monster_id)
	{
		for (int i = 0; i < m_pMonsterParamHeader.monster_num; i++) {
			if (monster_id == m_pMonsterParam[i].monsterId) {
				return m_pMonsterParam[i].unique_id;
			}
		}
		return -1;
	}

	public int UnitIDtoBookID(int unit_id)
	{
		for (int i=0; i<m_pMonsterParamHeader.monster_num; i++) {
			if (unit_id == m_pMonsterParam[i].unique_id) {
				return m_pMonsterParam[i].book_id;
			}
		}
		// A miss returns 0 here, unlike the -1 of the other id conversions.
		return 0;
	}

	public int UnitIDtoMonsterID(int unit_id)
	{
		if(m_pMonsterParam == null) {
			return -1;
		}
		foreach(var monster_param in m_pMonsterParam) {
			if(monster_param.unique_id == unit_id) {
				return monster_param.monsterId;
			}
		}
		return -1;
	}

	public bool checkMonsterHasAction(int unit_id, int action_id)
	{
		// Looks the unit up through the global dq_battle_data.btlMonsterParam rather than this
		// instance. Only the first six action slots are checked.
		BTL_MONSTER_PARAM unit_param = dq_battle_data.btlMonsterParam.GetMonsterParam(unit_id);
		if (! unit_param)
			return false;
		for (int i=0; i<6; ++i) {
			if (unit_param.aAction[i] == action_id)
				return true;
		}
		return false;
	}

	public CVersionInfo	GetVersionInfo()
	{
		return	this.m_pMonsterParamHeader.VersionInfo;
	}
}
