/*
 * Holds the monster battle AI's action data tables and its per-battle bookkeeping. The constructor
 * fills the afnSecondChk delegate table and then calls Clear, which drops every loaded table and
 * starts a fresh battle and round. Load reads a binary file whose header gives a count and an
 * offset for each table. It then fills the seven arrays in turn, each from its own offset measured
 * from the header start. The getters read those arrays: action and damage entries by index with a
 * fallback entry, and effect and status entries by a linear search on id that returns null when
 * nothing matches.
 */
using UnityEngine;

public partial class CMonsterAI : CppClass
{
	/// <summary>
	/// Side indices 0 and 1, which fit the first dimension of the [2, 4] target arrays declared
	/// below.
	/// </summary>
	private const int _playerSide = 0;
	private const int _monsterSide = 1;

	public CMonsterAI()
	{
        // Each delegate's slot in afnSecondChk is set only by its position in this initializer.
        // _2ndchk_nocheck fills several slots, so inserting or removing any entry shifts every
        // later slot by one.
        AIfunc[] aFnArray = {
            _2ndchk_nocheck,
            _2ndchk_life_mikata_1_tanin_yuusen,
            _2ndchk_mahokantakei_1,
            _2ndchk_mahokantakei_group,
            _2ndchk_mahokantakei_zentai,
            _2ndchk_megante_forN,
            _2ndchk_megante_forK,
            _2ndchk_rariho_forN,
            _2ndchk_rariho_forK,
            _2ndchk_manusa_forNK,
            _2ndchk_mahoton_forN,
            _2ndchk_mahoton_forK,
            _2ndchk_medapani_forP_forN,
            _2ndchk_medapani_forP_forK,
            _2ndchk_medapani_forM_forN,
            _2ndchk_medapani_forM_forK,
            _2ndchk_mahotora_forN,
            _2ndchk_mahotora_forK,
            _2ndchk_mahokanta_forN,
            _2ndchk_mahokanta_forK,
            _2ndchk_rukani_forN,
            _2ndchk_rukani_forK,
            _2ndchk_rukanan_forN,
            _2ndchk_rukanan_forK,
            _2ndchk_sukara_forN,
            _2ndchk_sukara_forK,
            _2ndchk_jisukara_forNK,
            _2ndchk_tasukara_forN,
            _2ndchk_tasukara_forK,
            _2ndchk_sukuruto_forNK,
            _2ndchk_piorimu_forNK,
            _2ndchk_bomios_forN,
            _2ndchk_bomios_forK,
            _2ndchk_fubaha_forNK,
            _2ndchk_bikilt_forN,
            _2ndchk_bikilt_forK,
            _2ndchk_mosyasu_forN,
            _2ndchk_mosyasu_forK,
            _2ndchk_hoimi_forNK,
            _2ndchk_jihoimi_forNK,
            _2ndchk_tahoimi_forNK,
            _2ndchk_behomara_forNK,
            _2ndchk_zaoriku_forNK,
            _2ndchk_megazaru_forNK,
            _2ndchk_kiari_forNK,
            _2ndchk_kiariku_forNK,
            _2ndchk_parupunte_forN,
            _2ndchk_parupunte_forK,
            _2ndchk_attack_forK,
            _2ndchk_meisou_forNK,
            _2ndchk_magicbarrier_forN,
            _2ndchk_magicbarrier_forK,
            _2ndchk_hustledance_forNK,
            _2ndchk_odorifuuji_forNK,
            _2ndchk_dokunoiki_forNK,
            _2ndchk_yaketsukuiki_forNK,
            _2ndchk_sunakemuri_forNK,
            _2ndchk_itetsukuhadou_forNK,
            _2ndchk_nocheck,
            _2ndchk_nocheck,
            _2ndchk_slime_gattai_forK,
            _2ndchk_syoubakuhatu_forNK,

            _2ndchk_nigeru_forNK,
            _2ndchk_yobi_doushu_A_forNK,
            _2ndchk_yobi_ishu_A_forNK,
            _2ndchk_yobi_oogoe_A_forNK,
            _2ndchk_100sleep_forNK,
            _2ndchk_mpfull_forNK,
            _2ndchk_tame_A_forNK,
            
            _2ndchk_konran_forP,
            _2ndchk_konran_forM,

            _2ndchk_migawari_forN,
            _2ndchk_migawari_forK,

            _2ndchk_shukufuku_forNK,
            _2ndchk_iceshield_forNK,
            _2ndchk_fireshield_forNK,
            _2ndchk_miwaku_eye_forNK,
            _2ndchk_call_team_forNK,
            _2ndchk_extinct_team_forNK,

            _2ndchk_hiniku_warai_forNK,
            _2ndchk_miburui_forNK,
            _2ndchk_hitsuji_uta_forNK,
            _2ndchk_bukimi_hikari_forNK,
            _2ndchk_tensi_utagoe_forNK,
            _2ndchk_tp_sage_pose_forNK,
            _2ndchk_tp_sage_dance_forNK,

            _2ndchk_moeru_story_forNK,
            _2ndchk_kubiwa_forNK,
            _2ndchk_noroi_forNK,
            _2ndchk_ibara_sibari_forNK,
            _2ndchk_sp_param_henka_forNK,
            _2ndchk_zenmetsu_kyoku_forNK,

            _2ndchk_yobi_doushu_B_forNK,
            _2ndchk_yobi_ishu_B_forNK,
            _2ndchk_yobi_ishu_C_forNK,
            _2ndchk_yobi_ishu_D_forNK,
            _2ndchk_yobi_ishu_E_forNK,

            _2ndchk_param_henka_B_forNK,
            _2ndchk_param_henka_C_forNK,
            _2ndchk_param_henka_D_forNK,
            _2ndchk_tame_B_forNK,

            _2ndchk_zaoriku_forB,

            _2ndchk_parupunte_no_side,
            _2ndchk_parupunte_both_side,
            _2ndchk_parupunte_my_side,
            _2ndchk_parupunte_enemy_side,

            _2ndchk_nakama,

            _2ndchk_ta_yakusou_forNK,
            _2ndchk_yobi_doushu_C_forNK,
            _2ndchk_medapanima_forN,
            _2ndchk_medapanima_forK,

            _2ndchk_mahoageru_forNK,
            _2ndchk_pesukatore_forNK,
            _2ndchk_cold_smile_forNK,
            _2ndchk_dodesugaten_forNK,
            _2ndchk_devine_spell_forNK,
            _2ndchk_4tai_gattai_forNK,
            _2ndchk_not_select
        };
        afnSecondChk = aFnArray;
        // Clear runs after the table is assigned, so a new instance starts with null data tables
        // and zero counts until Load runs.
        Clear();
	}

	/// <summary>
	/// Releases the loaded tables and zeroes their counts. After this, the id-search getters find
	/// nothing and return null. getActionDataPtr and getDamageDataPtr index their arrays directly,
	/// so they need Load to have run first.
	/// </summary>
	public void Clear()
	{
		m_pActionData = null;
		m_pActionTable = null;
		m_pDamageData = null;
		m_pActionEffectData = null;
		m_pActionSubEffectData = null;
		m_pActionStatusData = null;
		m_pActionSubStatusData = null;
		m_cActionData = 0;
		m_cActionEffectData = 0;
		m_cActionSubEffectData = 0;
		m_cActionStatusData = 0;
		m_cActionSubStatusData = 0;
		// Battle state is restarted with FIRST_ATTACK.NG and 0, then the round state is reset, so
		// Clear leaves a fresh battle as well as empty tables.
		beginBattle(FIRST_ATTACK.NG, 0);
		_beginRound();
	}

	/// <summary>
	/// m_pMonsterParam is stored even if the file fails to load. In that case none of the tables or
	/// counts are touched and they keep whatever values they had before.
	/// </summary>
	public void Load(BytePtr read_buff, CMonsterParam pMonster)
	{
		m_pMonsterParam = pMonster;
		int ret;
		if (@file.LoadFileLocal("btl_action_def_18.bin", ref read_buff, out ret))
		{
			var ptr = read_buff;
			// Every table offset in the header is relative to this saved start position, so the
			// sections can sit anywhere in the file in any order. For example, with save 100 and
			// damage_offset 40, damage entries are read from position 140.
			var save = ptr.pos;
			var adh = new ACTION_DATA_HEADER();
			adh.Load(ref ptr);
			// The header's table count is not kept in a field; m_pActionTable.Length serves as
			// that count instead.
			m_cActionData = adh.action_num;
			m_cDamageData = adh.damage_num;
			m_cActionEffectData = adh.effect_num;
			m_cActionSubEffectData = adh.subeffect_num;
			m_cActionStatusData = adh.status_num;
			m_cActionSubStatusData = adh.substatus_num;
			ptr.pos = save + adh.action_offset;
			// Each table is sized from the header count and filled by per-entry Load calls, each
			// of which advances ptr past its record. Reading therefore depends on each record's
			// Load consuming exactly one record's bytes.
			m_pActionData = mg_memory.NEW_TABLE<ACTION_DATA>(null, adh.action_num);
			for (int index = 0; index < m_pActionData.Length; index++)
			{
				m_pActionData[index].Load(ref ptr);
			}
			// The reader jumps to each table's own offset rather than continuing from where the
			// previous loop stopped, so any gap between sections is skipped.
			ptr.pos = save + adh.table_offset;
			m_pActionTable = mg_memory.NEW_TABLE<ACTION_TABLE>(null, adh.table_num);
			for (int index = 0; index < m_pActionTable.Length; index++)
			{
				m_pActionTable[index].Load(ref ptr);
			}
			ptr.pos = save + adh.damage_offset;
			m_pDamageData = mg_memory.NEW_TABLE<ACTION_DAMAGE>(null, adh.damage_num);
			for (int index = 0; index < m_pDamageData.Length; index++)
			{
				m_pDamageData[index].Load(ref ptr);
			}
			ptr.pos = save + adh.effect_offset;
			m_pActionEffectData = mg_memory.NEW_TABLE<ACTION_EFFECT>(null, adh.effect_num);
			for (int index = 0; index < m_pActionEffectData.Length; index++)
			{
				m_pActionEffectData[index].Load(ref ptr);
			}
			ptr.pos = save + adh.subeffect_offset;
			m_pActionSubEffectData = mg_memory.NEW_TABLE<ACTION_SUBEFFECT>(null, adh.subeffect_num);
			for (int index = 0; index < m_pActionSubEffectData.Length; index++)
			{
				m_pActionSubEffectData[index].Load(ref ptr);
			}
			ptr.pos = save + adh.status_offset;
			m_pActionStatusData = mg_memory.NEW_TABLE<ACTION_STATUS>(null, adh.status_num);
			for (int index = 0; index < m_pActionStatusData.Length; index++)
			{
				m_pActionStatusData[index].Load(ref ptr);
			}
			ptr.pos = save + adh.substatus_offset;
			m_pActionSubStatusData = mg_memory.NEW_TABLE<ACTION_SUBSTATUS>(null, adh.substatus_num);
			for (int index = 0; index < m_pActionSubStatusData.Length; index++)
			{
				m_pActionSubStatusData[index].Load(ref ptr);
			}


		}

	}

	/// <summary>
	/// Spell defence is read straight from the character info for the given defence slot; nothing
	/// is stored here.
	/// </summary>
	public int getSpellDefence(BTL_CHARA_INFO pCharInfo, SPELL_DEFENCE index)
	{
		return pCharInfo.GetSpellDefence(index);
	}

	public BTL_MONSTER_PARAM getMonsterDataPtr(int idx = 0)
	{
		return m_pMonsterParam.GetMonsterParam(idx);
	}

	public int getMonsterDataCount()
	{
		return m_pMonsterParam.GetMonsterNum();
	}

	/// <summary>
	/// The bound is the fixed value 701, not m_cActionData. Any index below 0 or at 701 or above is
	/// replaced by the NULL entry, so idx 701 returns the same entry as ACTION_LIST_E.NULL.
	/// </summary>
	public ACTION_DATA getActionDataPtr(ACTION_LIST_E idx = default(ACTION_LIST_E))
	{
		if ((int)idx < 0 || (int)idx >= 701)
		{
			idx = ACTION_LIST_E.NULL;
		}
		return m_pActionData[(int)idx];
	}

	public int getActionDataCount()
	{
		return m_cActionData;
	}

	/// <summary>
	/// The range is checked against the loaded damage count. With 50 entries, idx 50 or -1 falls
	/// back to the NONE entry instead of indexing past the array.
	/// </summary>
	public ACTION_DAMAGE getDamageDataPtr(ACTION_DAMAGE_E idx = default(ACTION_DAMAGE_E))
	{
		if ((int)idx < 0 || (int)idx >= m_cDamageData)
		{
			idx = ACTION_DAMAGE_E.NONE;
		}
		return m_pDamageData[(int)idx];
	}

	public int getDamageDataCount()
	{
		return m_cDamageData;
	}

	/// <summary>
	/// A linear scan over the loaded count returns the first entry whose id matches, or null if
	/// none does. Callers must handle null, and a duplicate id after the first is never reached.
	/// </summary>
	public ACTION_EFFECT getActionEffectDataPtr(ACTION_EFFECT_E action_effect_id = default(ACTION_EFFECT_E))
	{
		for (int index = 0; index < m_cActionEffectData; index++)
		{
			if (m_pActionEffectData[index].action_effect_id == action_effect_id)
			{
				return m_pActionEffectData[index];
			}
		}
		return null;
	}

	public int getActionEffectDataCount()
	{
		return m_cActionEffectData;
	}

	/// <summary>
	/// Same first-match linear search as the effect lookup, over the sub-effect table; an unknown
	/// id gives null.
	/// </summary>
	public ACTION_SUBEFFECT getActionSubEffectDataPtr(ACTION_SUBEFFECT_E action_subeffect_id = default(ACTION_SUBEFFECT_E))
	{
		for (int index = 0; index < m_cActionSubEffectData; index++)
		{
			if (m_pActionSubEffectData[index].action_subeffect_id == action_subeffect_id)
			{
				return m_pActionSubEffectData[index];
			}
		}
		return null;
	}

	public int getActionSubEffectDataCount()
	{
		return m_cActionSubEffectData;
	}

	/// <summary>
	/// First-match linear search of the status table by id; an unknown id gives null.
	/// </summary>
	public ACTION_STATUS getActionStatusDataPtr(ACTION_STATUS_E status_id = default(ACTION_STATUS_E))
	{
		for (int index = 0; index < m_cActionStatusData; index++)
		{
			if (m_pActionStatusData[index].action_status_id == status_id)
			{
				return m_pActionStatusData[index];
			}
		}
		return null;
	}

	public int getActionStatusDataCount()
	{
		return m_cActionStatusData;
	}

	/// <summary>
	/// First-match linear search of the sub-status table by id; an unknown id gives null.
	/// </summary>
	public ACTION_SUBSTATUS getActionSubStatusDataPtr(ACTION_SUBSTATUS_E substatus_id = default(ACTION_SUBSTATUS_E))
	{
		for (int index = 0; index < m_cActionSubStatusData; index++)
		{
			if (m_pActionSubStatusData[index].action_substatus_id == substatus_id)
			{
				return m_pActionSubStatusData[index];
			}
		}
		return null;
	}

	public int getActionSubStatusDataCount()
	{
		return m_cActionSubStatusData;
	}

	/// <summary>
	/// The battle table comes from the monster parameter object set in Load, so this call needs
	/// Load to have run first.
	/// </summary>
	public BATTLE_TABLE getBattleTablePtr()
	{
		return m_pMonsterParam.GetMonsterActionTable();
	}

	public ACTION_TABLE[] getActionTablePtr()
	{
		return m_pActionTable;
	}

	/// <summary>
	/// Unlike the overload that returns the whole array, this one range-checks and returns null for
	/// a bad index instead of throwing.
	/// </summary>
	public ACTION_TABLE getActionTablePtr(int idx)
	{
		if (idx < 0 || idx >= m_pActionTable.Length)
		{
			return null;
		}
		return m_pActionTable[idx];
	}

	/// <summary>
	/// A static field, so its value is shared by every CMonsterAI instance and outlives Clear.
	/// </summary>
	private static int team_tech_count = 0;

	/// <summary>
	/// Every first value is a single bit, and each second value is that bit's position: 131072 = 1
	/// &lt;&lt; 17 pairs with 17, and 34359738368 = 1 &lt;&lt; 35 pairs with 35. Entries are not in
	/// bit order. Masks above bit 31 need the long literals.
	/// </summary>
	private static ai_prm_pair_for_checkStatusRecovery_forTurnEnd[] ai_prm_pair_tbl = {
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(64L, 6),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(128L, 7),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(512L, 9),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(1024L, 10),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(2048L, 11),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(131072L, 17),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(16384L, 14),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(34359738368L, 35),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(32768L, 15),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(65536L, 16),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(1048576L, 20),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(268435456L, 28),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(68719476736L, 36),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(8388608L, 23),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(16777216L, 24),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(67108864L, 26),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(134217728L, 27)
	};

	protected CMonsterAI.AIfunc[] afnSecondChk;
	protected CMonsterParam m_pMonsterParam;
	/// <summary>
	/// Sized 32, the same length as m_aActionCounter.
	/// </summary>
	protected ACTION_CHAR_LIST[] m_aCharList = mg_memory.NEW_TABLE<ACTION_CHAR_LIST>(null, 32);
	protected ACTION_CHAR_LIST m_head = new ACTION_CHAR_LIST();
	protected ACTION_CHAR_LIST m_tail = new ACTION_CHAR_LIST();
	protected ACTION_DATA[] m_pActionData;
	protected ACTION_TABLE[] m_pActionTable;
	protected ACTION_DAMAGE[] m_pDamageData;
	protected ACTION_EFFECT[] m_pActionEffectData;
	protected ACTION_SUBEFFECT[] m_pActionSubEffectData;
	protected ACTION_STATUS[] m_pActionStatusData;
	protected ACTION_SUBSTATUS[] m_pActionSubStatusData;
	protected bool m_ExecWholeAction;
	protected int m_cActionData;
	protected int m_cDamageData;
	protected int m_cActionEffectData;
	protected int m_cActionSubEffectData;
	protected int m_cActionStatusData;
	protected int m_cActionSubStatusData;
	protected FIRST_ATTACK m_firstAtk;
	protected int m_cRunaway;

	/// <summary>
	/// Counter arrays: 32 slots here, 6 for groups, plus a 6 by 6 bool matrix. The 6 matches the
	/// m_cChar, m_cCharExist and m_cCharAlive arrays.
	/// </summary>
	protected int[] m_aActionCounter = new int[32];
	protected int[] m_aGroupActionCounter = new int[6];
	protected bool[,] m_aGroup = new bool[6, 6];

	/// <summary>
	/// The first dimension has two rows, indexed by _playerSide (0) and _monsterSide (1), with four
	/// slots in each row.
	/// </summary>
	protected int[,] m_ca_target_scene_id = new int[2, 4];
	protected int[,] m_ca_target_identification = new int[2, 4];

	protected int[] m_cChar = new int[6];
	protected int[] m_cCharExist = new int[6];
	protected int[] m_cCharAlive = new int[6];

	protected int m_tileLevel;

	/// <summary>
	/// Starts as null and is not reset by Clear.
	/// </summary>
	protected ACTION_CHAR_LIST m_pCurrent = null;

	protected int m_cRound;
	protected BTL_CHARA_INFO m_pOwn;

	protected int m_cCallMonsters;
	protected int m_cAllowCallMonsters;
}
