/*
 * Parses "btl_monster_team_ex_5.bin" into per-monster records holding flags, probabilities and two
 * sets of stat growth coefficients, and builds level-scaled base stats from them. Each record is a
 * fixed run of fields: 16 bytes, 2 of them skipped, then two 24-byte coefficient blocks. Fields
 * suffixed "_a", plus turn and rate_of_get, are stored as tenths and scaled by 0.1 when read.
 * Lookup by id scans the records linearly.
 */
using Debug = cpp.Debug;



public struct MONSTER_TEAM_INFO_RATIO
{
	/// <summary>
	/// Each pair gives stat = level offset * a / 10 + b, as used by GetStsParam.
	/// </summary>
	public short max_hp_a;		/* 最大HPの高さ依存率 */
	public short max_hp_b;		/* 最大HPの基礎値 */
	public short max_mp_a;		/* 最大MPの高さ依存率 */
	public short max_mp_b;		/* 最大MPの基礎値 */
	public short max_power_a;	/* 最大力の高さ依存率 */
	public short max_power_b;	/* 最大力の基礎値 */
	public short max_defence_a;	/* 最大身のまもりの高さ依存率 */
	public short max_defence_b;	/* 最大身のまもりの基礎値 */
	public short max_agility_a;	/* 最大素早さの高さ依存率 */
	public short max_agility_b;	/* 最大素早さの基礎値 */
	public short target_level_c;	/* Lvの基準値 */
	public short target_level_d;	/* Lvの最大値(ステータスは出るが・・・) */

	public void Load( ref BytePtr rawData )
	{
		max_hp_a = rawData.GetInt16();
		max_hp_b = rawData.GetInt16();
		max_mp_a = rawData.GetInt16();
		max_mp_b = rawData.GetInt16();
		max_power_a = rawData.GetInt16();
		max_power_b = rawData.GetInt16();
		max_defence_a = rawData.GetInt16();
		max_defence_b = rawData.GetInt16();
		max_agility_a = rawData.GetInt16();
		max_agility_b = rawData.GetInt16();
		target_level_c = rawData.GetInt16();
		target_level_d = rawData.GetInt16();
	}
}



public class MONSTER_TEAM_INFO_EX : CppClass
{
	short id;					/* ユニークID ( ALL 通し ) */
	byte  type;					/* モンスターの種別 */
	byte  flg;
	short turn;					/* ターン行動確率 */
	short special_item_id;		/* モンスターがもっている、特殊アイテム */
	short rate_of_get;			/* 捕獲できる確率 */
	short turn_of_get;			/* 捕獲できる確率が切り替わるターン */
	short rate_of_escape;		/* 逃げる確率 */
	MONSTER_TEAM_INFO_RATIO[] sts = new MONSTER_TEAM_INFO_RATIO[2];	/* 強さ計算式 */

	public MONSTER_TEAM_INFO_EX() {}

	public int GetID() {
		return id;
	}

	public int GetType() {
		return type;
	}

	/// <summary>
	/// Each flag getter returns the masked bit rather than 0 or 1. For example, IsAxe returns 16
	/// when set, so callers must test for nonzero.
	/// </summary>
	public int IsEyePatch() {
		return flg & 0x01;
	}

	public int IsAngel() {
		return flg & 0x02;
	}

	public int IsSword() {
		return flg & 0x04;
	}

	public int IsBow() {
		return flg & 0x08;
	}

	public int IsAxe() {
		return flg & 0x10;
	}

	public int IsSpear() {
		return flg & 0x20;
	}
	
	public int IsClub() {
		return flg & 0x40;
	}

	public float GetTurn() {
		// Stored in tenths: 125 gives 12.5.
		return turn * 0.1f;
	}

	public int GetSpecialItemID() {
		return special_item_id;
	}

	//	仲間にできる確率
	public float GetRateOfGetMonster() {
		return rate_of_get * 0.1f;
	}

	public float GetTurnOfGet() {
		return turn_of_get;
	}
		
	public float GetRateOfEscape() {
		return rate_of_escape;
	}


		/* ステータス情報 */
	public float GetMaxHP_calcA(int typ) {
		return sts[typ].max_hp_a*0.1f;
	}

	public float GetMaxHP_calcB(int typ) {
		return sts[typ].max_hp_b;
	}

	public float GetMaxMP_calcA(int typ) {
		return sts[typ].max_mp_a*0.1f;
	}

	public float GetMaxMP_calcB(int typ) {
		return sts[typ].max_mp_b;
	}

	public float GetMaxPower_calcA(int typ) {
		return sts[typ].max_power_a*0.1f;
	}

	public float GetMaxPower_calcB(int typ) {
		return sts[typ].max_power_b;
	}

	public float GetMaxDefence_calcA(int typ) {
		return sts[typ].max_defence_a*0.1f;
	}

	public float GetMaxDefence_calcB(int typ) {
		return sts[typ].max_defence_b;
	}

	public float GetMaxAgility_calcA(int typ) {
		return sts[typ].max_agility_a*0.1f;
	}

	public float GetMaxAgility_calcB(int typ) {
		return sts[typ].max_agility_b;
	}

	public float GetTargetLevel_calcC(int typ) {
		return sts[typ].target_level_c;
	}

	public float GetTargetLevel_calcD(int typ) {
		return sts[typ].target_level_d;
	}


	/// <summary>
	/// The level offset is target_level minus the base level c, clamped to the range 0 to d, and
	/// stats grow linearly from it. Example: target 30, c 10 and d 15 give an offset of 20, clamped
	/// to 15. With hp_a 25 and hp_b 100, hp = 15 * 2.5 + 100 = 137.5, truncated to 137. typ selects
	/// one of the two coefficient blocks, so it must be 0 or 1.
	/// </summary>
	public BTL_MONSTER_BASIC_STS	GetStsParam( int target_level, int typ ) {
		BTL_MONSTER_BASIC_STS stat = new BTL_MONSTER_BASIC_STS();

		float work =  target_level - GetTargetLevel_calcC(typ);
		if( work < 0 ) {
			work = 0;
		}
		if( work > GetTargetLevel_calcD(typ) ) {
			work = GetTargetLevel_calcD(typ);
		}

		// level keeps the requested target_level, not the clamped offset.
		stat.level		= (short)target_level;
		stat.hp			= (int)(work * GetMaxHP_calcA(typ) + GetMaxHP_calcB(typ));
		stat.mp			= (short)(work * GetMaxMP_calcA(typ) + GetMaxMP_calcB(typ));
		stat.agility	= (short)(work * GetMaxAgility_calcA(typ) + GetMaxAgility_calcB(typ));
		stat.power		= (int)(work * GetMaxPower_calcA(typ) + GetMaxPower_calcB(typ));
		stat.defence	= (int)(work * GetMaxDefence_calcA(typ) + GetMaxDefence_calcB(typ));

		return stat;
	}

	public void Load( ref BytePtr rawData ) {
		id						= rawData.GetInt16();
		type					= rawData.GetByte();
		flg						= rawData.GetByte();
		turn					= rawData.GetInt16();
		special_item_id			= rawData.GetInt16();
		rate_of_get				= rawData.GetInt16();
		turn_of_get				= rawData.GetInt16();
		rate_of_escape			= rawData.GetInt16();
		// Skips 2 bytes so the coefficient blocks start 16 bytes into the record.
		rawData = rawData + 2;

		for(int iCnt = 0; iCnt < sts.Length; iCnt++) {
			sts[iCnt].Load(ref rawData);
		}

		return;
	}
}



public class MONSTER_TEAM_INFO_EX_HEADER : CppClass {
	public CVersionInfo			VersionInfo;	/* バージョン */
	public short        		num;			/* 敵モンスターの総数 */
	public MONSTER_TEAM_INFO_EX[]	dat;			/* MONSTER_TEAM_INFO_EX を num でアクセス */

	public MONSTER_TEAM_INFO_EX_HEADER() { }

	public void Load( ref BytePtr rawData ) {
		VersionInfo = new CVersionInfo();
		VersionInfo.Load(ref rawData);
		num						= rawData.GetInt16();
		// Skips 2 bytes after the 16-bit count, before the records begin.
		rawData					= rawData + 2;

		dat						= mg_memory.NEW_TABLE<MONSTER_TEAM_INFO_EX>(null, num);
		for(int iCnt = 0; iCnt < dat.Length; iCnt++) {
			dat[iCnt].Load(ref rawData);
		}
	}
}



public class CMonsterTeamInfoEx : CppClass {
	MONSTER_TEAM_INFO_EX_HEADER m_buf;

	public CMonsterTeamInfoEx() {}

	public void Init() {
		m_buf = null;
	}

	public void Load(FileBytePtr read_buff) {
		// m_buf is created before the file load. A failed load therefore leaves an empty header
		// with num 0, and lookups then log the miss and return null.
		m_buf = new MONSTER_TEAM_INFO_EX_HEADER();

		int loadSize;
		if(file.LoadFile2("btl_monster_team_ex_5.bin" , ref read_buff, out loadSize)) {
			BytePtr rawData = (BytePtr)read_buff;

			m_buf.Load(ref rawData);

			// The size check runs only after parsing.
			Debug.AssertMsg((16384 > loadSize) , "\n\n\n\nMONSTER_INFO_EX.bin SIZEOVER!!!!\n\n\n\n");
		}
	}

	/// <summary>
	/// Returns the record whose id equals unique_id. Returns null if Load was never called or no
	/// record matches; only the no-match case is logged.
	/// </summary>
	public MONSTER_TEAM_INFO_EX GetBattleMonsterTeamInfoEx(int unique_id) {
		if(m_buf == null) {
			return null;
		}

		MONSTER_TEAM_INFO_EX_HEADER teamInfo = m_buf;

		for(int iCnt = 0; iCnt < teamInfo.num; iCnt++) {
			if(unique_id == teamInfo.dat[iCnt].GetID()) {
				return teamInfo.dat[iCnt];
			}
		}
		BattleDebug.Log("モンスターチーム追加情報の取得に失敗しました。ID : "+unique_id+"\n");
		return null;
	}

	public CVersionInfo	GetVersionInfo()
	{
		MONSTER_TEAM_INFO_EX_HEADER	ptr = m_buf;
		return	ptr.VersionInfo;
	}
}
