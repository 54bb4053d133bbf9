/*
 * Loads encounter tables from a packed binary file and drives random battles with them. Walking
 * drains a distance budget until an encounter is due; the code also decides who strikes first and
 * builds the monster list for each battle. Load finds the file, then SetHeader parses the header
 * and ENCOUNT_DATA_PTR.Load reads the tile, special-party, table and area-code sections. set picks
 * the current tile by tile number and time slot, and TileInfo and the encounter logic read that
 * tile. initEncountStep seeds the budget, decEncountStep drains it, and isEncount reports when it
 * reaches zero. executeEncountProcess then fills the shared static m_MonsterList.
 */
using Debug = cpp.Debug;
using UnityEngine;
using System;
using System.Collections.Generic;

/*
	エンカウントモンスターリスト
*/
public class ENCOUNT_MONSTER_LIST : CppClass, IMemcpy<ENCOUNT_MONSTER_LIST>
{
	/// <summary>
	/// Number of valid entries in info, at most four.
	/// </summary>
	public int									groupCount;
	public ENCOUNT_MONSTER_LIST.Monster[]		info	= new ENCOUNT_MONSTER_LIST.Monster[4]; ///< モンスター情報
	public FIRST_ATTACK							first_atk;
	/// <summary>
	/// Compared with a roll from AIRandI(0, 100) in checkFirstAttack when first_atk is not NG.
	/// </summary>
	public int									first_atk_rate;
	public int tileNo;

	public ENCOUNT_MONSTER_LIST()
	{
		Init();
	}

	public void Memcpy( ENCOUNT_MONSTER_LIST src )
	{
		groupCount = src.groupCount;
		// info holds structs, so CopyTo copies their values into this object's own array.
		src.info.CopyTo( info, 0 );
		first_atk = src.first_atk;
		first_atk_rate = src.first_atk_rate;
	}

	/*
		初期化
	*/
	public void Init()
	{
		groupCount = 0;
		// NG turns off the forced first strike that checkFirstAttack checks first.
		first_atk = FIRST_ATTACK.NG;
		for( int i = 0; i < info.Length; i++ )
		{
			info[ i ].Init();
		}
	}

	/// <summary>
	/// A struct, so info[i].Init() changes the array element in place.
	/// </summary>
	public struct Monster
	{
		public int monsterID;	///< モンスター種族ID
		public int monsterCount;	///< 出現数
		
		/*
			初期化
		*/
		public void Init()
		{
			monsterID = 0;
			monsterCount = 0;
		}
	};
};

/*
	エンカウントデータ参照ポインタ群
*/
public class ENCOUNT_DATA_PTR
{
	public ENCOUNT_TILE[]				m_pTile;			///< タイルデータ
	public ENCOUNT_SPECIAL_PARTY_INFO[] m_pSpParty;			///< 特殊パーティデータ
	public ENCOUNT_TABLE_INFO			m_pTable;

	public ENCOUNT_AREACODE_INFO[]		m_pAreaCode;

	public ENCOUNT_DATA_PTR()
	{
	}


	/*
		エンカウントデータのロード
		@param	header	ヘッダー
		@param	rawData	データ
	*/
	public void Load( ENCOUNT_TILE_HEADER header, ref BytePtr rawData )
	{
		// Each section starts at the header's offset from the base of rawData. Each element's Load
		// advances pFiled, so the records are read back to back, and each table's size is the
		// header's count.
		BytePtr	pFiled = rawData + header.cTileOffset;

		m_pTile	= null;
		m_pTile = mg_memory.NEW_TABLE<ENCOUNT_TILE>( null, header.cTileData );

		for( int i = 0; i < header.cTileData; i++ )
		{
			m_pTile[ i ].Load( ref pFiled );
		}

		pFiled	= rawData + header.cSpOffset;
		
		m_pSpParty	= null;
		m_pSpParty = mg_memory.NEW_TABLE<ENCOUNT_SPECIAL_PARTY_INFO>( null, header.cSpData );

		for( int i = 0; i < header.cSpData; i++ )
		{
			m_pSpParty[ i ].Load( ref pFiled );
		}

		pFiled	= rawData +  header.cTableOffset;
		m_pTable = new ENCOUNT_TABLE_INFO();
		m_pTable.Load( ref pFiled );

		pFiled	= rawData + header.cTileNoOffset;
		m_pAreaCode	= null;
		m_pAreaCode = mg_memory.NEW_TABLE<ENCOUNT_AREACODE_INFO>( null, header.cTileNoData );
		
		for( int i = 0; i < header.cTileNoData; i++ )
		{
			m_pAreaCode[ i ].Load( ref pFiled );
		}
	}
};

public class CEncountMonsters
{
	public enum TIMESLOT
	{
		DAY,		// 昼
		NIGHT,		// 夜
	};

	/// <summary>
	/// The single instance; the constructor asserts that none exists yet.
	/// </summary>
	protected static CEncountMonsters	m_pCEncountMonsters;
	protected ENCOUNT_TILE_HEADER		m_pHeader;
	/// <summary>
	/// One data set; every accessor uses index 0.
	/// </summary>
	protected ENCOUNT_DATA_PTR[]		m_pDataPtr;
	protected int						m_pActivePtrNo;
	/// <summary>
	/// Tile index chosen by the last set call. TileInfo, GetEncLevel, checkFirstAttack and
	/// executeEncountProcess read it.
	/// </summary>
	protected int						m_iTile;				///< 判定してるタイル
	protected TIMESLOT					m_timeSlot;
	/// <summary>
	/// Remaining encounter budget. decEncountStep subtracts from it, and a value of 0 or less means
	/// an encounter is due.
	/// </summary>
	protected float						m_nextEncountDistance;
	/// <summary>
	/// The budget as it was last seeded. It is copied to m_lastEncountDistance once the budget runs
	/// out.
	/// </summary>
	protected float						m_nextEncountDistanceSave;
	protected float						m_lastEncountDistance;
	/// <summary>
	/// Global encounter rate in percent, where 100 means x1.0. addEncountKeisu clamps it to
	/// 0..1000.
	/// </summary>
	protected int						m_allEncountRate_i;
	/// <summary>
	/// Static and overwritten by each executeEncountProcess, so getMonsterList always hands out
	/// this same object.
	/// </summary>
	protected static ENCOUNT_MONSTER_LIST	m_MonsterList = new ENCOUNT_MONSTER_LIST();
	
	public CEncountMonsters()
	{
		Debug.Assert( m_pCEncountMonsters == null );
		m_pCEncountMonsters = this;
		
		Initialize( );		// 初期化
	}

	/*
		デストラクタ
	*/
	~CEncountMonsters( )
	{
		m_pCEncountMonsters = null;
	}
	

	/*
		初期化
	*/
	public void Initialize( )
	{
		m_pHeader			= new ENCOUNT_TILE_HEADER();
		m_pActivePtrNo		= 0;

		// The tables start out null, so initEncountStep falls back to 50 and decEncountStep and
		// isEncount return false until data is loaded.
		m_pDataPtr			= mg_memory.NEW_TABLE<ENCOUNT_DATA_PTR>( null, 1 );

		for( int i = 0; i < m_pDataPtr.Length; i++ )
		{
			m_pDataPtr[ i ].m_pTile			= null;
			m_pDataPtr[ i ].m_pSpParty		= null;
			m_pDataPtr[ i ].m_pTable		= null;
			m_pDataPtr[ i ].m_pAreaCode		= null;
		}

		m_iTile				= 0;
		m_timeSlot			= TIMESLOT.DAY;
		m_nextEncountDistance = 0.0f;
		m_nextEncountDistanceSave = 0.0f;
		m_lastEncountDistance = 0.0f;
		m_allEncountRate_i  = 100;
	}

	// m_pCEncountMonsters を返す
	public static	CEncountMonsters getClassPtr()
	{
		return m_pCEncountMonsters;
	}

	public void set( int iTile, TIMESLOT timeSlot )
	{
		// SearchTileInfo writes the found index into m_iTile, or 0 when no tile matches.
		SearchTileInfo( iTile, timeSlot, ref m_iTile );
		m_timeSlot = timeSlot;
	}

	public void set( int iTileUniqueNo, float time )
	{
		// For example, a time of 4.5 maps to NIGHT and 12.0 to DAY.
		TIMESLOT timeSlot = EncountTimeBand( time );
		set( iTileUniqueNo, timeSlot );
	}

	public void SetHeader( BytePtr pHeader )
	{
		// A null pointer returns at once, so Load's first call with BytePtr.Null changes nothing.
		if( pHeader.isNull || ( m_pHeader == null ) || ( m_pDataPtr[ 0 ] == null ) )
		{
			return;
		}

		// The header is read through a copy so that pHeader still points at the start, since the
		// section offsets are measured from there.
		BytePtr head = pHeader;
		m_pHeader.Load( ref head );

		m_pDataPtr[ 0 ].Load( m_pHeader, ref pHeader );

	}

	public ENCOUNT_TILE_HEADER GetHeader()
	{
		return m_pHeader;
	}

	public void Load( FileBytePtr read_buff )
	{
		SetHeader( BytePtr.Null );

		int ptr_size;
		string filename = "TileData_10.bin";
		// If the file is not in the pack, the previously loaded data stays in place.
		FileBytePtr ptr = @file.GetPackFile( read_buff, filename, out ptr_size );
		if (!ptr.isNull)
		{
			// A file of 30720 bytes or more raises the assertion message.
			if( ( 30720 ) <= ptr_size )
			{
				Debug.AssertMsg( false, "\n\n\n\nMONSTER_ENCOUNT.bin SIZEOVER!!!!\n\n\n\n" );
			}

			BytePtr new_ptr = ( BytePtr )ptr;
			SetHeader( new_ptr );
		}
	}

	public CVersionInfo GetVersionInfo( )
	{
		if( m_pHeader == null )
		{
			return null;
		}

		return m_pHeader.VersionInfo;
	}


	/// <summary>
	/// Event battles never get a first strike. Otherwise a forced first strike from the battle's
	/// encounter list is tried first. After that, the tile's first-attack magnify index picks
	/// player and monster factors, and each is tested against a roll. For example, with a player
	/// factor of 2, a roll of 1 or 2 from AIRandI(1, 32) gives PLAYER.
	/// </summary>
	public FIRST_ATTACK checkFirstAttack( bool stealthy )
	{
		if (dq_ctrl_ext.IsRunEventBattle())
		{
			return FIRST_ATTACK.NG;
		}

		ENCOUNT_MONSTER_LIST monsterList = dq_battle.get_encount_list();
		if( monsterList.first_atk != FIRST_ATTACK.NG )
		{
			//必定先制
			int work = dq_monster_ai.AIRandI( 0, 100 );
			if( work <= monsterList.first_atk_rate )
			{
				return monsterList.first_atk;
			}
		}
		int randomRate;
		int player_rate = 1;
		int monster_rate = 1;

		//通常先制
        int magnifyNo = 0;
        // Reads the tile chosen by set, so set must run before this.
        magnifyNo = this.TileInfo().iFirstAtkMagnify;
		player_rate = player_rate * m_pDataPtr[ 0 ].m_pTable.aFirstAtkMagnify[ magnifyNo ].player;
		monster_rate = monster_rate * m_pDataPtr[ 0 ].m_pTable.aFirstAtkMagnify[ magnifyNo ].monster;
		
		randomRate = dq_monster_ai.AIRandI( 1, 32 );
		if( randomRate <= player_rate )
		{
			return FIRST_ATTACK.PLAYER;
		}

		// When stealthy, the monster factor drops to 1 but the roll narrows to 1..4. A roll of 1
		// then gives MONSTER.
		if( stealthy )
		{
			monster_rate = 1;
			randomRate = dq_monster_ai.AIRandI( 1, 4 );
		}
		else
		{
			randomRate = dq_monster_ai.AIRandI( 1, 32 );
		}

		if( randomRate <= monster_rate )
		{
			return FIRST_ATTACK.MONSTER;
		}
		return FIRST_ATTACK.NG;
	}


	public void	initEncountStep( )
	{
		if( ( m_pDataPtr[ 0 ].m_pTile == null ) || ( m_pDataPtr[ 0 ].m_pTable == null ) )
		{
			m_nextEncountDistance = 50.0f;
		}
		else
		{
			// For example, if mgNRnd() returns 0, this gives 6*1000/120 = 50 steps, which are then
			// scaled by meterPerStep.
			float distance = ( mg_calc.mgNRnd() + 6 ) * 1000 / 120;

			if( distance < 5.0f )
			{
				distance = 5.0f;
			}

			m_nextEncountDistance = distance * m_pDataPtr[ 0 ].m_pTable.meterPerStep;
		}

		// Kept so decEncountStep can report the distance of the budget that ran out.
		m_nextEncountDistanceSave = m_nextEncountDistance;
	}

	/// <summary>
	/// Drains the budget by the distance moved, scaled by the tile and land rates. Tile 0 returns
	/// false and leaves the budget unchanged. The tile is looked up for this tile number and time
	/// band without touching m_iTile.
	/// </summary>
	public bool decEncountStep( int tile_id, int land_id, float distance, TIMESLOT time_band, int enc_bit = 0, float ext_rate = 1.0f ) // TILENO/LAND-TYPE
	{
		if( tile_id == 0 )
		{
			return false;
		}

		int m_iTile_new = 0;
		SearchTileInfo( tile_id, time_band, ref m_iTile_new );

		int stepNo;
		float tileRate;
		float landRate;

		if( ( m_pDataPtr[ 0 ].m_pTile == null ) || ( m_pDataPtr[ 0 ].m_pTable == null ) )
		{
			return false;
		}
		stepNo		= m_pDataPtr[ 0 ].m_pTile[ m_iTile_new ].iStepMagnify;
		// Both table entries are fixed-point, with 256 meaning x1.0.
		tileRate	= m_pDataPtr[ 0 ].m_pTable.aStepMagnify[ stepNo ];
		tileRate	= tileRate / 256.0f;

		landRate	= m_pDataPtr[ 0 ].m_pTable.aStep[ land_id ];
		landRate	= landRate / 256.0f;

		// Bit 16 zeroes the land rate, so movement does not drain the budget.
		if( ( enc_bit & 16 ) != 0 )
		{
			landRate = 0.0f;
		}

		// With bit 1 or 8 set, the drain depends on the player's level minus the tile level. Below
		// tile level 51, 3 or more above the tile stops the drain, 3 or more below keeps it, and
		// anything between halves it. From 51 on, being 3 or more above quarters it instead.
		if ((enc_bit & 1) != 0 || (enc_bit & 8) != 0)
		{
			int enc_level = m_pDataPtr[ 0 ].m_pTile[ m_iTile_new ].level;
			int player_level = dq_main.SaveData.UserData.GetLevel(0, 1) - enc_level;
			
			if (enc_level < 51)
			{
				if( 3 <= player_level )
				{
					landRate = 0.0f;
				}
				else if( player_level <= -3 )
				{
					landRate = landRate * 1;
				}
				else
				{
					landRate = landRate * 0.5f;
				}
			}
			else
			{
				if( 3 <= player_level )
				{
					landRate = landRate * 0.25f;
				}
				else if( player_level <= -3 )
				{
					landRate = landRate * 1;
				}
				else
				{
					landRate = landRate * 0.5f;
				}
			}
		}

		if( distance < 0.0f )
		{
			distance = -distance;
		}
		// Worked example: a distance of 20 with tile rate 256 and land rate 128, ext_rate 1 and a
		// global rate of 100 gives 20/20 * 1.0 * 0.5 * 1 * 1.0 = 0.5 taken off the budget.
		distance *= 1/20.0f;

		distance *= tileRate;
		distance *= landRate;

		distance *= ext_rate;

		distance *= getEncountKeisuF();

		m_nextEncountDistance -= distance;

		// The budget is not reseeded here except through bit 2. Without that, isEncount keeps
		// returning true until initEncountStep runs.
		if( m_nextEncountDistance <= 0 )
		{
			m_lastEncountDistance = m_nextEncountDistanceSave;
			if( ( enc_bit & 2 ) != 0 )
			{
				// With bit 2 set, there is a 50% chance the budget is reseeded at once, so this
				// call usually reports no encounter.
				if( mg_calc.mgRnd() < 0.5f )
				{
					initEncountStep();
				}
			}
		}

		return isEncount();
	}

	public bool	isEncount()
	{
		if( ( m_pDataPtr[ 0 ].m_pTile == null ) || ( m_pDataPtr[ 0 ].m_pTable == null ) )
		{
			return false;
		}

		if( m_nextEncountDistance <= 0 )
		{
			return true;
		}

		return false;
	}

	public float getEncountKeisuF()
	{
		// For example, 150 gives 1.5.
		float keisu = m_allEncountRate_i / 100.0f;

		return keisu;
	}

	public float getEncountDistance()
	{
		return m_nextEncountDistance;
	}

	public float getLastEncountDistance()
	{
		return m_lastEncountDistance;
	}

	public int addEncountKeisu(int add)
	{
		// For example, 950 + 100 clamps to 1000, and 20 - 50 clamps to 0.
		int keisu = m_allEncountRate_i + add;
		if (keisu < 0)
		{
			keisu = 0;
		}
		if (1000 < keisu)
		{
			keisu = 1000;
		}
		m_allEncountRate_i = keisu;
		return m_allEncountRate_i;
	}

	public int GetEncTileStringDebug( string str )
	{

		return 0;
	}

	/*
		エンカウント判定
	*/
	public void executeEncountProcess()
	{
		//----------------------
		// おおまかな条件
		//----------------------
		Debug.Assert( CEncountGroup.first() == null );

		//----------------------
		// ランダムグループの判定
		//----------------------
		CEncountGroup.release();
		CEncountGroupMulti groupA = new CEncountGroupMulti( TileInfo().aMulti[ 0 ] );
		CEncountGroupMulti groupB = new CEncountGroupMulti( TileInfo().aMulti[ 1 ] );
		CEncountGroupMulti groupC = new CEncountGroupMulti( TileInfo().aMulti[ 2 ] );
		CEncountGroupMulti groupD = new CEncountGroupMulti( TileInfo().aMulti[ 3 ] );
		CEncountGroupMulti groupE = new CEncountGroupMulti( TileInfo().aMulti[ 4 ] );
		CEncountGroupSingle groupF = new CEncountGroupSingle( TileInfo().aSingle[ 0 ] );
		CEncountGroupSingle groupG = new CEncountGroupSingle( TileInfo().aSingle[ 1 ] );
		CEncountGroupSingle groupH = new CEncountGroupSingle( TileInfo().aSingle[ 2 ] );
		CEncountGroupSingle groupI = new CEncountGroupSingle( TileInfo().aSingle[ 3 ] );
		CEncountGroupSingle groupJ = new CEncountGroupSingle( TileInfo().aSingle[ 4 ] );
		CEncountGroupSpecial groupK = new CEncountGroupSpecial( TileInfo().aSpecial[ 0 ], groupF, groupG, groupH, groupI );
	
		groupA._create( true );
		groupB._create( true );
		groupC._create( true );
		groupD._create( true );
		groupE._create( true );
		groupF._create( true );
		groupG._create( true );
		groupH._create( true );
		groupI._create( true );
		groupJ._create( true );
		groupK._create( true );

		// 2G 3G 判定
		int iTwoGroupRate	= TileInfo().twoGroupRate;
		int iThreeGroupRate = TileInfo().threeGroupRate;
		if( iTwoGroupRate + iThreeGroupRate == 0 )
		{
			iTwoGroupRate	= 1;
			iThreeGroupRate = 1;
		}
		int randomAll = Conversion.rand() % ( iTwoGroupRate + iThreeGroupRate );
		int randomRate;
		
		if( randomAll < iTwoGroupRate )
		{
			randomRate = 2;
		}
		else
		{
			randomRate = 3;
		}
		int nMonsterGroupLimit = randomRate;

		if ( DebugDefs.BATTLE_ENCOUNT_LOG_OUT )
		{
			ENCOUNT_TILE encount_tile = TileInfo();
			string debugStr = string.Empty;
			debugStr += string.Format( "TileInfo:[{0}]\n", encount_tile.unique_id );
			debugStr += string.Format( "レベル:{0} 先制:{1}\n", encount_tile.level, encount_tile.iFirstAtkMagnify );
			debugStr += string.Format( "2G:3G = {0}:{1} 最大：{2}匹\n", encount_tile.twoGroupRate, encount_tile.threeGroupRate, encount_tile.cMaxMonster );
			string[] timeString = { "昼", "夜" };
			string timeStr = string.Empty;
			for( int idx = 0; idx < timeString.Length; ++idx )
			{
				if( ( encount_tile.time_band & ( 1 << idx ) ) != 0 ) 
				{
					timeStr += timeString[ idx ];
				}
			}
			debugStr += string.Format( "時間帯　：{0}\n", timeStr );
			debugStr += "複数グループ(A-E)\n";
			for( int idx=0; idx<5; ++idx )
			{
				string monsterName;
				if( btl_mess.GetBtlCharaName( encount_tile.aMulti[ idx ].iMonster, out monsterName, GROUP_ABSID.MONSTER ) == true )
				{
					debugStr += string.Format( "{0}: 最大{1}匹 : {2}\n", monsterName, encount_tile.aMulti[ idx ].cMaxMonster, encount_tile.aMulti[ idx ].appearRate );
				}
				else
				{
					debugStr += "None  : 最大[0]  : 0\n";
				}
			}
			debugStr += "単独グループ(F-J)\n";
			for( int idx=0; idx<5; ++idx )
			{
				string monsterName;
				btl_mess.GetBtlCharaName( encount_tile.aSingle[ idx ].iMonster, out monsterName, GROUP_ABSID.MONSTER );
				debugStr += string.Format( "{0}: 匹数系[{1}][{2}-{3}]  : {4}\n", monsterName, encount_tile.aSingle[idx].iRange, _getMinMonstersCount( encount_tile.aSingle[ idx ].iRange ), _getMaxMonstersCount( encount_tile.aSingle[ idx ].iRange ), encount_tile.aSingle[ idx ].appearRate);
			}
			debugStr += "特殊パーティ(K)\n";
			for( int idx=0; idx<1; ++idx )
			{
				debugStr += string.Format( "ID[{0}]: {1}  : {2}\n", idx, encount_tile.aSpecial[ idx ].iParty, encount_tile.aSpecial[ idx ].appearRate );
			}
			debugStr += string.Format( "決定グループ数：{0}\n", nMonsterGroupLimit );
			BattleDebug.Log( debugStr + "\n" );
		}

		int nGroupA, nGroupB;
		
		nGroupA	= 0;
		nGroupB = 0;

		int nMode = CEncountGroup.RETRIEVE_MULTI | CEncountGroup.RETRIEVE_SINGLE | CEncountGroup.RETRIEVE_SPECIAL;

		CEncountGroup group;
		for( group = CEncountGroup.first(), nGroupA = 0; group != null; group = group.next() )
		{
			nGroupA += group.getAppearRate(nMode);
		}

		// With no active group, the result falls back to one entry of monster ID 1 with count 1.
		if( nGroupA == 0 )
		{
			m_MonsterList.groupCount = 1;
			m_MonsterList.info[ 0 ].monsterID	= 1;
			m_MonsterList.info[ 0 ].monsterCount = 1;

			CEncountGroup.release();
			return;
		}

		// 抽出
		nGroupB = Conversion.rand() % nGroupA;
		nGroupB ++;

		int cMonsterInGroup = 0;

		group = CEncountGroup.first();
		while( group != null )
		{
			if( group.getAppearRate(nMode) >= nGroupB )
			{
				cMonsterInGroup = group.appear();

				// After a multi pick, later draws are limited to multi groups, so a single or
				// special group can only win the first draw. The same multi group may be drawn
				// again and then listed twice.
				if( cMonsterInGroup == 1 )
				{
					if (DebugDefs.BATTLE_ENCOUNT_LOG_OUT)
					{
						BattleDebug.Log("BATTLE_ENCOUNT_CHECK: 複数Ｇが選択されました\n");
					}

					if( ( --nMonsterGroupLimit ) != 0 )
					{
						nMode = CEncountGroup.RETRIEVE_MULTI;

						for( group = CEncountGroup.first(), nGroupA = 0; group != null; group = group.next() )
						{
							nGroupA += group.getAppearRate(nMode);
						}

						nGroupB = Conversion.rand() % nGroupA;
						nGroupB ++;

						group = CEncountGroup.first();
					}
					else
						group = null;
				}
				else
					break;
			}
			else
			{
				nGroupB -= group.getAppearRate(nMode);
				group = group.next();
				if (DebugDefs.BATTLE_ENCOUNT_LOG_OUT)
				{
					BattleDebug.Log(string.Format("BATTLE_ENCOUNT_CHECK: 選択できず {0}\n", nGroupB));
				}
			}
		}

		// リスト化
		m_MonsterList.groupCount = 0;
		for( group = CEncountGroup.first(); group != null; group = group.next() )
		{
			for( int idx=0; idx<group.getGroupCount(); ++idx )
			{
				m_MonsterList.info[ m_MonsterList.groupCount ].monsterID	= group.getMonsterID();
				m_MonsterList.info[ m_MonsterList.groupCount ].monsterCount = group.getMonsterCount();
				m_MonsterList.groupCount ++;

				Debug.Assert( m_MonsterList.groupCount <= 4 );
			}
		}

		// Unless a special party was drawn, the entries are shuffled. A random number k in
		// 0..groupCount-1 is chosen, and k swaps of two distinct random positions follow.
		if( cMonsterInGroup != 4 )
		{
			if( m_MonsterList.groupCount >= 2 )
			{
				int groupIndex = Conversion.rand() % m_MonsterList.groupCount; 
				int rand = groupIndex;

				while( rand > 0 )
				{
					int numA = Conversion.rand() % m_MonsterList.groupCount;
					int numB = Conversion.rand() % m_MonsterList.groupCount;
					if( numA != numB )
					{
						int wkID		= m_MonsterList.info[ numA ].monsterID;
						int wkCount		= m_MonsterList.info[ numA ].monsterCount;

						m_MonsterList.info[ numA ].monsterID	= m_MonsterList.info[ numB ].monsterID;
						m_MonsterList.info[ numA ].monsterCount = m_MonsterList.info[ numB ].monsterCount;

						m_MonsterList.info[ numB ].monsterID	= wkID;
						m_MonsterList.info[ numB ].monsterCount = wkCount;
						--rand;
					}
				}
			}
		}

		int cMonsterMax = TileInfo().cMaxMonster;

		int			cMonsterTotal = 0;
		int monsterCount;

		if ( DebugDefs.BATTLE_ENCOUNT_LOG_OUT )
		{
			dq_encounter._dbg_encount_info = string.Empty;
			dq_encounter._dbg_encount_info += "最大数 " + cMonsterMax + "\n";
		}
		
		// Raising the cap to groupCount leaves room for every entry to keep at least one monster,
		// so the trim loop below can finish.
		if ( cMonsterMax < m_MonsterList.groupCount )
		{
			cMonsterMax = m_MonsterList.groupCount;
		}

		for( monsterCount = 0; monsterCount < m_MonsterList.groupCount; ++monsterCount )
		{
			cMonsterTotal += m_MonsterList.info[ monsterCount ].monsterCount;
		}

		// Round-robin trim of entries with 2 or more. For example, counts 3,2,1 with a max of 4
		// have an excess of 2: index 0 goes to 2 and index 1 to 1, giving 2,1,1.
		if( ( cMonsterInGroup != 4 ) && ( cMonsterTotal > cMonsterMax ) )
		{
			int cWork = cMonsterTotal - cMonsterMax;
			
			int monsterIndex = 0; 
			while( cWork > 0 )
			{
				if( m_MonsterList.info[ monsterIndex ].monsterCount >= 2 )
				{
					m_MonsterList.info[ monsterIndex ].monsterCount --;
					cWork --;
				}

				monsterIndex ++;
				if (monsterIndex >= m_MonsterList.groupCount)
				{
					monsterIndex = 0;
				}
			}
		}
		if( cMonsterInGroup != 4 )
		{
			AdjustEncountMonstersInRange( m_MonsterList );
		}
		//モンスターを強制する分岐
		//エンカウントデーブルに強制したいモンスタの移動処理
		if( BattleDebug.OrderBattleSelFlag == true )
		{
			BattleDebug.OrderBattleSelFlag = false;
			
			if( BattleDebug.MonsterNo[ 0 ] >= 100 )
			{
				BattleDebug.SettingBattleMonster( m_MonsterList );
				if( DebugDefs.BATTLE_ORDER_ADJUST_ENABLE == true )
				{
					AdjustEncountMonstersInRange( m_MonsterList );
				}
			}
		}
		if ( DebugDefs.BATTLE_ENCOUNT_LOG_OUT )
		{
			for( monsterCount = 0; monsterCount < m_MonsterList.groupCount; monsterCount ++ )
			{
				string name;
				btl_mess.GetBtlCharaName( m_MonsterList.info[monsterCount].monsterID, out name, GROUP_ABSID.MONSTER );
				dq_encounter._dbg_encount_info += name + ": " + m_MonsterList.info[ monsterCount ].monsterCount + "匹\n";
			}
			BattleDebug.Log( string.Format( "BATTLE_ENCOUNT_CHECK:\n{0}\n", dq_encounter._dbg_encount_info ) );
		}

		
		// Clearing the list lets the next call's opening assertion pass.
		CEncountGroup.release();
	}

	/// <summary>
	/// Sums the width of every monster, then, while dq_encounter rejects that width for the area,
	/// removes one monster from the first entry that has two or more. For example, counts 3,2
	/// become 2,2, then 1,2, then 1,1. It stops once nothing can shrink, and returns true if any
	/// count changed.
	/// </summary>
	public bool AdjustEncountMonstersInRange( ENCOUNT_MONSTER_LIST monster_list )
	{
		bool ret = false;
		float allWidth = 0.0f;
		for( int i=0; i<monster_list.groupCount; ++i )
		{
			int monsterId = monster_list.info[i].monsterID;
			int count = monster_list.info[i].monsterCount;
			float oneGroupWidth = dq_battle_data.btlMonsterID.GetWidth( monsterId );
			allWidth += oneGroupWidth * count;
		}
		
		int areaCode = getAreaCode();
		
		while( !dq_encounter.IsInRangeOfMonstersWidth1( allWidth, areaCode )  )
		{
			int groupMax = monster_list.groupCount;
			bool isChange = false;
			for( int i=0; i<groupMax; ++i )
			{
				if( monster_list.info[i].monsterCount >=2 )
				{
					int monsterId = monster_list.info[i].monsterID;
					int oneGroupWidth = dq_battle_data.btlMonsterID.GetWidth( monsterId );
					monster_list.info[i].monsterCount--;
					allWidth -= oneGroupWidth;
					isChange = true;
					ret = true;
					break;
				}
			}
			
			if( !isChange )
			{
				break;
			}
		}
		return ret;
	}
	//----------------------------------
	//! エンカウントモンスターリストの取得
	//----------------------------------
	public ENCOUNT_MONSTER_LIST getMonsterList()
	{
		return m_MonsterList;
	}

	public int getTileNo()
	{
		return m_iTile;
	}

	//----------------------------------
	//! タイルID取得
	//!	@return		タイルID
	//----------------------------------
	public int getTileID()
	{
		ENCOUNT_TILE tileData = TileInfo();
		uint tileId = tileData.unique_id;
		return (int)tileId;
	}
	
	public int  getAreaCode()
	{
		int id = getTileID();
		// For example, a tile ID of 1234 gives area code 12.
		int areacode = id / 100;
		return areacode;
	}

	//----------------------------------
	// 指定されたモンスターリストの最大数を取得
	//----------------------------------
	public int _getMaxMonstersCount( int iRange )
	{
		return m_pDataPtr[ 0 ].m_pTable.aRange[ iRange ].max;
	}

	//----------------------------------
	// 指定されたモンスターリストの最小数を取得
	//----------------------------------
	public int _getMinMonstersCount( int iRange )
	{
		return m_pDataPtr[ 0 ].m_pTable.aRange[ iRange ].min;
	}

	//----------------------------------
	// 指定された特殊パーティのモンスターリストのモンスターIDを取得
	//----------------------------------
	public int _getSpPartyMonsterIndex( int iParty, int iGroup )
	{
		// Without a header, or with a party index outside 0..cSpData-1, the result is 101. That is
		// not 0xffff, so CEncountGroupSpecial.appear treats it as a monster.
		if( m_pHeader == null )
		{
			return 101;
		}
		if( iParty < 0 || m_pHeader.cSpData <= iParty )
		{
			return 101;
		}
		return m_pDataPtr[ 0 ].m_pSpParty[ iParty ].aGroup[ iGroup ].iMonster;
	}

	public int _getSpPartyRangeIndex( int iParty, int iGroup )
	{
		if( m_pHeader == null )
		{
			return 0;
		}
		if( iParty < 0 || m_pHeader.cSpData <= iParty )
		{
			return 0;
		}
		return m_pDataPtr[ 0 ].m_pSpParty[ iParty ].aGroup[ iGroup ].iRange;
	}

	//==============================
	// デーブルから目的のポインタを取得
	//==============================

	//----------------------------------
	// 最後にチェックしたエンカウントテールを返す
	//----------------------------------
	public ENCOUNT_TILE TileInfo()
	{
		// Depends on m_iTile, set by set.
		return m_pDataPtr[ 0 ].m_pTile[ m_iTile ];
	}

	//----------------------------------
	// エンカウント判定情報を返す
	//----------------------------------
	public ENCOUNT_TABLE_INFO EncountTableInfo()
	{
		return m_pDataPtr[ 0 ].m_pTable;
	}

	//----------------------------------
	// 今捜しているタイルのLevelを返します
	//
	//----------------------------------
	public int GetEncLevel()
	{
		return m_pDataPtr[ 0 ].m_pTile[ m_iTile ].level;
	}

	//----------------------------------
	// 現在展開できていないほうのデータを操作に
	//----------------------------------
	public void SetActiveTileInfo( bool flg )
	{
		m_pActivePtrNo = ( flg == true ) ? 1 : 0;
	}

	//----------------------------------
	// エンカウント判定情報を
	//	トップポインタから返す
	//----------------------------------
	public ENCOUNT_TILE[] GetTopTileInfo()
	{
		return m_pDataPtr[ 0 ].m_pTile;
	}

	public ENCOUNT_TILE GetTileInfoIndex( int index )
	{
		if( m_pHeader == null )
		{
			return null;
		}

		ENCOUNT_TILE []pHeadp =  GetTopTileInfo();
		if( pHeadp == null )
		{
			return null;
		}
		// Returns null for no header, no tiles, or an index outside 0..cTileData-1.
		if( ( index < 0 ) || ( m_pHeader.cTileData <= index ) )
		{
			return null;
		}

		return pHeadp[ index ];
	}

	//----------------------------------
	// テール番号から命令のテールを拾う
	//----------------------------------
	public ENCOUNT_TILE SearchTileInfo( int tile_no, TIMESLOT time_slot, ref int index_id )
	{
		if( m_pHeader == null )
		{
			return null;
		}

		// The area-code table narrows the scan to that area's window (offset, num). If no code
		// matches, all cTileData tiles are scanned from 0. For example, tile 1205 looks in area
		// 12's window.
		int iAreaCode 		= ( tile_no ) / 100;
		int iPointerCount   = 0;
		int iTileCount	    = m_pHeader.cTileData;
		
		index_id = 0;
		
		for( int iSP = 0; iSP < m_pHeader.cTileNoData; iSP++ )
		{
			if( m_pDataPtr[ 0 ].m_pAreaCode[ iSP ].code == iAreaCode )
			{
				iPointerCount   = (int)m_pDataPtr[ 0 ].m_pAreaCode[ iSP ].offset;
				iTileCount	 = m_pDataPtr[ 0 ].m_pAreaCode[ iSP ].num;
				break;
			}
		}
		
		ENCOUNT_TILE []pHeadTile = GetTopTileInfo();
	
		for( int iSP = 0; iSP < iTileCount; iSP++ )
		{
			// A match needs the same unique_id and the time_band bit for the slot, where DAY is
			// bit 0 and NIGHT is bit 1.
			if( ( pHeadTile[ iPointerCount + iSP ].unique_id == tile_no ) &&
				( ( pHeadTile[ iPointerCount + iSP ].time_band & ( 1 << (int)time_slot ) ) != 0)
				)
			{
				index_id = iPointerCount + iSP;
				return pHeadTile[ iPointerCount + iSP ];
			}
		}

		{
			// With no match, index_id stays 0 and tile 0 is returned.
			return GetTileInfoIndex( 0 );
		}

	}

	public ENCOUNT_SPECIAL_PARTY_INFO GetSpecialPartyInfo( int index )
	{
		if( m_pDataPtr[ 0 ].m_pSpParty == null )
		{
			return null;
		}
		if( ( index < 0 ) || ( m_pHeader.cSpData <= index ) )
		{
			return null;
		}

		return m_pDataPtr[ 0 ].m_pSpParty[ index ];
	}

	public TIMESLOT EncountTimeBand( float time )
	{
		//日中5:00〜19:00
		TIMESLOT time_band = TIMESLOT.DAY;
		// DAY covers 5.0 up to but not including 19.0, so 19.0 is NIGHT.
		if( ( time < 5.0f ) || ( 19.0f <= time ) )
		{
			time_band = TIMESLOT.NIGHT;
		}
		return time_band;
	}

	public float NextEncountDistance
	{
		get
		{
			return m_nextEncountDistance;
		}
		// Writing a positive value makes isEncount return false until movement drains it again.
		set
		{
			m_nextEncountDistance = value;
		}
	}
};
