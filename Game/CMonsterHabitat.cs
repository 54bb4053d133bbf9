/*
 * Reads "Habitat_2.bin" into three tables, each at an offset the header gives from the start of
 * the buffer. One table maps monsters to area codes, one maps area codes to area numbers, and one
 * maps event tiles to area codes. The queries join these tables and use the global monster
 * parameter lookup to compare monsters by book_id. Together they list the areas a monster lives
 * in, list the monsters of an area, and turn a tile id into an area number. List results go into
 * caller arrays, sorted and without duplicates, with -1 in unused slots. Load must succeed before
 * any query, because the queries read the header counts directly.
 */
using Debug = cpp.Debug;



public	struct	MONSTER_HABITAT_DATA
{
	public	ushort            area_code;	/* エリアクラス */
	public	ushort            unit_id;		/* ユニーク ID を使用 */
	/// <summary>
	/// Set only by Load, so a default value such as Null reports isNull() as true.
	/// </summary>
	bool	loaded;
	
	public static readonly MONSTER_HABITAT_DATA Null = new MONSTER_HABITAT_DATA();
	public void Load(ref BytePtr rawData) {
		area_code			= rawData.GetUInt16();
		unit_id				= rawData.GetUInt16();
		loaded				= true;
	}
	
	public bool	isNull()	{ return !loaded; }
};


// Habitatのareaデータ
public struct  MONSTER_HABITAT_AREA_DATA
{
	public byte		area_code;		/* エリアコード (タイル番号コード 1 桁: 0.xx) */
	public byte 		area_no;		/* エリア番号 (生息場所名) */
	bool	loaded;
	
	public static readonly MONSTER_HABITAT_AREA_DATA Null = new MONSTER_HABITAT_AREA_DATA();
	public void Load(ref BytePtr rawData) {
		area_code			= rawData.GetByte();
		area_no				= rawData.GetByte();
		loaded				= true;
	}
	
	public bool isNull()	{ return !loaded; }
};


// MAPイベントデータのid――areaコードの繋ぎ
public struct  MONSTER_EVENT_TILE_DATA
{
	public ushort	event_tile_id;		/* 100*mapevent番号101(最後は下1桁は0)　九龍のイベントタイル番号 (タイル番号コードの先頭 5 桁) */
	public ushort 	area_code;				/* エリアコード (タイル番号コードの先頭 1 桁 ) */
	bool	loaded;
	
	public static readonly MONSTER_EVENT_TILE_DATA Null = new MONSTER_EVENT_TILE_DATA();
	public void Load(ref BytePtr rawData) {
		event_tile_id		= rawData.GetUInt16();
		area_code			= rawData.GetUInt16();
		loaded				= true;
	}
	
	public bool isNull()	{ return !loaded; }
};




//-- モンスター生息域データ ------------------------------------//
public class MONSTER_HABITAT_HEADER : CppClass {
	public CVersionInfo VersionInfo;	/* バージョン */

	/* 実データへのアクセス */
	public int              cDataCount;		/* データ件数 */
	public int              cDataOffset;		/* データオフセット => MONSTER_HABITAT_DATA へのポインタ */
	public int              cAreaDataCount;		/* 件数 */
	public int              cAreaDataOffset;	/* オフセット => MONSTER_HABITAT_AREA_DATA */
	public int              cEventTileDataCount;	/* 件数 */
	public int              cEventTileDataOffset;	/* オフセット => MONSTER_EVENT_TILE_DATA */

	public MONSTER_HABITAT_HEADER() {}
	public void Load( ref BytePtr rawData ) {
				VersionInfo = new CVersionInfo();
				VersionInfo.Load(ref rawData);
				// After the version block come six 32-bit counts and offsets; then 8 more bytes
				// are skipped.
				cDataCount				= (int)rawData.GetUInt32();	/* データ件数 */
				cDataOffset				= (int)rawData.GetUInt32();	/* データオフセット => MONSTER_HABITAT_DATA へのポインタ */
				cAreaDataCount			= (int)rawData.GetUInt32();	/* 件数 */
				cAreaDataOffset			= (int)rawData.GetUInt32();	/* オフセット => MONSTER_HABITAT_AREA_DATA */
				cEventTileDataCount		= (int)rawData.GetUInt32();	/* 件数 */
				cEventTileDataOffset	= (int)rawData.GetUInt32();	/* オフセット => MONSTER_EVENT_TILE_DATA */
				rawData = rawData + 8;
	}
}



public	class	CMonsterHabitat : CppClass
{
	protected MONSTER_HABITAT_HEADER	m_pHeader;
	protected MONSTER_HABITAT_DATA[]	m_pData;
	protected MONSTER_HABITAT_AREA_DATA[]	m_pAreaData;
	protected MONSTER_EVENT_TILE_DATA[]	m_pEventTileData;

	public CMonsterHabitat() { Initialize(); }
	~CMonsterHabitat() {}

	public void Initialize() {
		m_pHeader = null;
		m_pData = null;
		m_pAreaData = null;
		m_pEventTileData = null;
	}

	//	取得
	public MONSTER_HABITAT_HEADER		GetHeader()	{ return m_pHeader; }

	/*
	 * 初期化
	 */
	public void	Load(FileBytePtr read_buff, mgCStack stack){
		int	loadSize;

		if(file.LoadFile2("Habitat_2.bin" , ref read_buff, out loadSize)){
			Debug.AssertMsg((4096 > loadSize) , "\n\n\n\nMONSTER_HABITAT.bin SIZEOVER!!!!\n\n\n\n" );

			BytePtr rawData = (BytePtr)read_buff;
			// The header offsets are relative to this start position. Each table is therefore read
			// from readTop plus its offset, not from where the previous read stopped.
			int readTop = rawData.pos;

			m_pHeader = new MONSTER_HABITAT_HEADER();
			m_pHeader.Load(ref rawData);

			rawData.pos = readTop + m_pHeader.cDataOffset;
			m_pData = new MONSTER_HABITAT_DATA[m_pHeader.cDataCount];
			for(int iCnt = 0; iCnt < m_pHeader.cDataCount; iCnt++) {
				m_pData[iCnt].Load(ref rawData);
			}

			rawData.pos = readTop + m_pHeader.cAreaDataOffset;
			m_pAreaData = new MONSTER_HABITAT_AREA_DATA[m_pHeader.cAreaDataCount];
			for(int iCnt = 0; iCnt < m_pHeader.cAreaDataCount; iCnt++) {
				m_pAreaData[iCnt].Load(ref rawData);
			}

			rawData.pos = readTop + m_pHeader.cEventTileDataOffset;
			m_pEventTileData = new MONSTER_EVENT_TILE_DATA[m_pHeader.cEventTileDataCount];
			for(int iCnt = 0; iCnt < m_pHeader.cEventTileDataCount; iCnt++) {
				m_pEventTileData[iCnt].Load(ref rawData);
			}
		}
	}
	
	public	CVersionInfo	GetVersionInfo()
	{
		CVersionInfo	ver;
		if(m_pHeader != null){
			ver = m_pHeader.VersionInfo;
		}else{
			ver = null;
		}
		return ver;
	}

	public MONSTER_HABITAT_DATA[] GetData() { return m_pData; }

	/// <summary>
	/// Clears the first list_num_max slots to -1. For every habitat record whose monster shares the
	/// requested monster's book_id, it adds the area_no of each area record with the same
	/// area_code. Variants of one book entry therefore count together. Returns the number of areas
	/// stored, or 0 if the monster is unknown.
	/// </summary>
	public int GetHabitatByMonster(int unit_id, ref short[] p_area_list, int list_num_max)
	{
		for (int i=0; i<list_num_max; ++i)
			p_area_list[i] = -1;
		
		BTL_MONSTER_PARAM unit_param = dq_battle_data.btlMonsterParam.GetMonsterParam(unit_id);
		if (! unit_param)
			return 0;

		int book_id = unit_param.book_id;
		int idx = 0;
		for (int i=0; i<m_pHeader.cDataCount; ++i) {
			if (idx >= list_num_max)
				break;
			MONSTER_HABITAT_DATA d = m_pData[i];
			int mon_uid = d.unit_id;
			
			BTL_MONSTER_PARAM mon_param = dq_battle_data.btlMonsterParam.GetMonsterParam(mon_uid);
			if(!(mon_param)) continue;

			int mon_book_id = mon_param.book_id;
			if (mon_book_id == book_id) {
				for (int j=0; j<m_pHeader.cAreaDataCount; ++j) {
					MONSTER_HABITAT_AREA_DATA ad = m_pAreaData[j];
					if (ad.area_code == d.area_code) {
						int area_no = ad.area_no;

						// Insertion into the sorted filled prefix. An equal value is skipped;
						// otherwise the first larger value marks the slot and the tail shifts
						// right by one. Example: list [3, 7] with area_no 5 gives ins_idx 1 and
						// becomes [3, 5, 7].
						bool is_dup = false;
						int ins_idx = idx;
						for (int k=0; k<idx; ++k) {
							if (p_area_list[k] == area_no) {
								is_dup = true;
								break;
							} else if (p_area_list[k] > area_no) {
								ins_idx = k;
								for (int m=idx-1; m>=ins_idx; --m)
									p_area_list[m+1] = p_area_list[m];
								break;
							}
						}
						if (! is_dup) {
							p_area_list[ins_idx] = (short)area_no;
							++idx;
							// This break leaves only the area loop; the outer loop then stops on
							// its own idx check.
							if (idx >= list_num_max)
								break;	// 溢れた。。。
						}
					}
				}
			}
		}
		return idx;
	}

	/// <summary>
	/// Finds every area record with this area_no, then every habitat record with the same
	/// area_code. The monsters' book_ids are gathered sorted and without duplicates, in the same
	/// way as GetHabitatByMonster.
	/// </summary>
	public int GetHabitatByArea(int area_no, ref short[] p_monster_list, int list_num_max)
	{
		int idx = 0;
		for (int i=0; i<list_num_max; ++i)
			p_monster_list[i] = -1;
		
		for (int i=0; i<m_pHeader.cAreaDataCount; ++i) {
			if (idx >= list_num_max)
				break;
			MONSTER_HABITAT_AREA_DATA ad = m_pAreaData[i];
			if (ad.area_no == area_no) {
				int area_code = ad.area_code;
				for (int j=0; j<m_pHeader.cDataCount; ++j) {
					MONSTER_HABITAT_DATA d = m_pData[j];
					int dat_ac = d.area_code;
					if (dat_ac == area_code) {
						int mon_uid = d.unit_id;
						
						BTL_MONSTER_PARAM mon_param = dq_battle_data.btlMonsterParam.GetMonsterParam(mon_uid);
						if(!(mon_param)) continue;

						int book_id = mon_param.book_id;
						bool is_dup = false;
						int ins_idx = idx;
						for (int k=0; k<idx; ++k) {
							if (p_monster_list[k] == book_id) {
								is_dup = true;
								break;
							} else if (p_monster_list[k] > book_id) {
								ins_idx = k;
								for (int m=idx-1; m>=ins_idx; --m)
									p_monster_list[m+1] = p_monster_list[m];
								break;
							}
						}
						if (! is_dup) {
							p_monster_list[ins_idx] = (short)book_id;
							++idx;
							if (idx >= list_num_max)
								break;	// 溢れた。。。
						}
					}
				}
			}
		}
		// book_idからユニークIDへ変換する
		for (int i=0; i<idx; ++i) {
			int uid = -1;
			int book_id = p_monster_list[i];
			BTL_MONSTER_PARAM mon_param =
				dq_battle_data.btlMonsterParam.GetMonsterParamForBook(book_id);
			if(mon_param)
				uid = mon_param.unique_id;
			p_monster_list[i] = (short)uid;
		}
		return idx;
	}

	public int GetAreaNo(int tile_id)
	{
		// The default area code is the tile id with its last two digits dropped, e.g. 12345 gives
		// 123. An event-tile record with exactly this id overrides it.
		int area_code = tile_id / 100;
		for (int i=0; i<m_pHeader.cEventTileDataCount; ++i) {
			MONSTER_EVENT_TILE_DATA d = m_pEventTileData[i];
			if (d.event_tile_id == tile_id) {
				area_code = d.area_code;
				break;
			}
		}
		for (int i=0; i<m_pHeader.cAreaDataCount; ++i) {
			MONSTER_HABITAT_AREA_DATA d = m_pAreaData[i];
			if (d.area_code == area_code)
				return d.area_no;
		}
		// Returned when no area record has the resolved code.
		return -1;
	}
}
