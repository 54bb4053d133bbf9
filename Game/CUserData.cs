/*
 * Holds the party-wide state: the player name, money and bank money, which of the four units (ids
 * 0 to 3) are in the party and in what order, each unit's status record, the item data, battle
 * tactics, the ship location, skill points, got-item flags and per-item sale counts. Most per-unit
 * calls go through GetUnitParamCharaID, which returns null for ids outside 0 to 3, so those
 * methods return 0, -1 or null for bad ids. Membership is a bitmask and order is a four-entry
 * list, and GetPartyOrder and its siblings walk that list skipping units whose bit is clear.
 * GetCharaParam rebuilds effective stats on each call from base stats, learned skill bonuses and
 * equipment. GetHp and GetMp use the rebuilt maximum to pull the stored current value down. Item
 * holder id 4 addresses the store returned by GetItemAdrHukuro, next to the four personal
 * inventories.
 */
using UnityEngine;

[System.Serializable]
public class CUserData : CppClass
{
	/// <summary>
	/// Whom the equipped weapon's attack reaches (BtlActionRange, the weapon data's range value):
	/// one foe, a group with the whip, one with the boomerang, a group or all with the iron ball.
	/// </summary>
	public enum SOUBI_SUBEKI_TAISYOU
	{
		NONE,
		TO_NUM1,
		TO_NUM3,
		BUTAI_NUM1,
		TO_TEKKYUU_GROUP,
		TO_TEKKYUU_TRID,
	}

	public class LEVELUP_INFO
	{
		/// <summary>
		/// Set by LevelUp from the growth table's MAX row.
		/// </summary>
		public int bp;
		/// <summary>
		/// hpmp[0] receives the HP-max rise and hpmp[1] the MP-max rise, each measured after the
		/// 999 cap and floored at zero.
		/// </summary>
		public int[] hpmp = new int[2];
		/// <summary>
		/// param[k] receives the rise of stored status value k, for k from 0 to 4.
		/// </summary>
		public int[] param = new int[5];
	}

	public enum PTLINE
	{
		/// <summary>
		/// Only unit 0 joins.
		/// </summary>
		PTLINE_INIT,
		/// <summary>
		/// Units 0, 1, 2 and 3 all join.
		/// </summary>
		PTLINE_DFLT
	}

	public enum SKPRM
	{
		SKPRM_UP_ATK,
		SKPRM_UP_DEF,
		SKPRM_UP_SPD,
		SKPRM_UP_MP,
		SKPRM_UP_VOLMAX
	}

	public enum eGETPARTYLINEMODE
	{
		/// <summary>
		/// Lists every member in order, unit 0 included.
		/// </summary>
		GETPARTYLINE_NORMAL,
		/// <summary>
		/// Lists members in order with unit 0 left out.
		/// </summary>
		GETPARTYLINE_SUBPLAYER
	}

	/// <summary> GetPartyOrderUnitID に渡すキャラのユニットID: the player is unit 0, the sub party
	/// member unit 3 (ShortcutLoura checks HP/MP of those slots). </summary>
	public static class PARTY_TYPE
	{
		public const int PARTY = 0;
		public const int SUB1 = 3;
	}

	public const PLAYER_AI_TYPE DEFAULT_PLAYER_AI_TYPE = PLAYER_AI_TYPE.BALANCE;

	public const EQUIP_ITEM EQUIP_ITEM_SWORD = EQUIP_ITEM.EQUIP_ITEM_WEAPON;

	public const int PLAYER_NAME_LEN = 16;

	public const int USER_SKILL_EXTGET_SUDE = -2;

	private string m_playerName;

	private int m_money;

	/// <summary>
	/// Bit n set means unit n is in the party. JoinPartyChara and LeavePartyChara touch only bits 0
	/// to 3, but the PartyBit setter stores any value.
	/// </summary>
	private ushort m_partyBit;

	/// <summary>
	/// Front-to-back order of unit ids, including units not currently in the party; membership is
	/// filtered on read. CheckPartyLine keeps it a permutation of 0 to 3.
	/// </summary>
	private short[] m_partyOrder = new short[4];

	/// <summary>
	/// Up to eight NPC ids packed at the front; a value below 1 marks an empty slot.
	/// </summary>
	private int[] m_partyNpc = new int[8];

	/// <summary>
	/// One status record per unit id 0 to 3, created in Initialize.
	/// </summary>
	private DQ_PERSON_STATUS_PARAM[] m_paramData;

	private CPartyItemData m_partyItemData;

	/// <summary>
	/// One tactics value per unit; Initialize sets 3 for each.
	/// </summary>
	private sbyte[] m_battleTactics = new sbyte[4];

	private int m_bankMoney;

	/// <summary>
	/// Ship x and z; ShipPosition maps them to a Vector3 with y 0.
	/// </summary>
	private float[] m_shipPosition = new float[2];

	private string m_shipBlock;

	/// <summary>
	/// SetRemainSkillPoint clamps to 0..500, but the array returned by RemainSkillPoint can be
	/// written without that clamp.
	/// </summary>
	private int[] m_remainSkillPoint = new int[4];

	private CPersistItem m_persistItem = new CPersistItem();

	/// <summary>
	/// 16 words of 32 bits give 512 flags, one per item number; CheckBitGotItem and SetBitGotItem
	/// use numbers 1 to 511.
	/// </summary>
	private uint[] m_getItemBit = new uint[16];

	/// <summary>
	/// Sale count per item number, saturating at 255; AddSellItemCount and GetSellItemCount use
	/// only indexes 1 to 388.
	/// </summary>
	private byte[] m_sellItemCount = new byte[512];

	/// <summary>
	/// Maps a learned skill's para_type to an index in GetCharaParamSkill's vol array: types 1 to 4
	/// become 0 to 3, and every other type gives -1 and is treated as a flag.
	/// </summary>
	private static readonly int[] conv_tbl_for_GetCharaParamSkill = new int[13]
	{
		-1, 0, 1, 2, 3, -1, -1, -1, -1, -1,
		-1, -1, -1
	};

	/// <summary>
	/// Flag bit for flag-type para_type values: 5 gives 1 and each following type doubles, up to 12
	/// giving 128; type 0 contributes no bit.
	/// </summary>
	private static readonly int[] conv_tbl_bit_for_GetCharaParamSkill = new int[13]
	{
		0, 0, 0, 0, 0, 1, 2, 4, 8, 16,
		32, 64, 128
	};

	private LEARN_SKILL_INFO[] _GetCharaParamSkill_sts_skill;

	private LEARN_SKILL_INFO[] _GetCharaParamSkill_skl;

	/// <summary>
	/// Static scratch buffers shared by all instances, cleared and refilled on every
	/// GetCharaParamSkill call.
	/// </summary>
	private static LEARN_SKILL_INFO[] s_GetCharaParamSkill_sts_skill = new LEARN_SKILL_INFO[128];

	private static LEARN_SKILL_INFO[] s_GetCharaParamSkill_skl = new LEARN_SKILL_INFO[128];

	public string PlayerName
	{
		get
		{
			return m_playerName;
		}
		set
		{
			// Null is stored as is; a longer name is cut to its first 16 characters.
			if (value == null || value.Length <= 16)
			{
				m_playerName = value;
				return;
			}
			m_playerName = value.Substring(0, 16);
		}
	}

	public int Money
	{
		get
		{
			return m_money;
		}
		set
		{
			int money = value;
			// Clamped to 0..99,999,999; setting 100,000,000 stores 99,999,999 and setting -5
			// stores 0.
			if (money < 0)
			{
				money = 0;
			}
			if (99999999 < money)
			{
				money = 99999999;
			}
			m_money = money;
		}
	}

	public ushort PartyBit
	{
		get
		{
			return m_partyBit;
		}
		set
		{
			m_partyBit = value;
		}
	}

	/// <summary>
	/// Returns the live array, so writes through it skip CheckPartyLine.
	/// </summary>
	public short[] PartyOrder
	{
		get
		{
			return m_partyOrder;
		}
	}

	public int[] PartyNpc
	{
		get
		{
			return m_partyNpc;
		}
	}

	public DQ_PERSON_STATUS_PARAM[] ParamData
	{
		get
		{
			return m_paramData;
		}
	}

	public CPartyItemData PartyItemData
	{
		get
		{
			return m_partyItemData;
		}
	}

	public sbyte[] BattleTactics
	{
		get
		{
			return m_battleTactics;
		}
	}

	public int BankMoney
	{
		get
		{
			return m_bankMoney;
		}
		set
		{
			// Same 0..99,999,999 clamp as Money.
			int bankMoney = value;
			if (bankMoney < 0)
			{
				bankMoney = 0;
			}
			if (99999999 < bankMoney)
			{
				bankMoney = 99999999;
			}
			m_bankMoney = bankMoney;
		}
	}

	public float[] ShipPos
	{
		get
		{
			return m_shipPosition;
		}
	}

	public Vector3 ShipPosition
	{
		get
		{
			// Y is not stored, so reads give y 0.
			return new Vector3(m_shipPosition[0], 0f, m_shipPosition[1]);
		}
		set
		{
			m_shipPosition[0] = value.x;
			m_shipPosition[1] = value.z;
		}
	}

	public string ShipBlock
	{
		get
		{
			return m_shipBlock;
		}
		set
		{
			m_shipBlock = value;
			// An empty string is stored as null. A non-null block resets x and z to 0, so setting
			// a block after ShipPosition discards that position.
			if (m_shipBlock == string.Empty)
			{
				m_shipBlock = null;
			}
			if (m_shipBlock != null)
			{
				m_shipPosition[0] = 0f;
				m_shipPosition[1] = 0f;
			}
		}
	}

	public int[] RemainSkillPoint
	{
		get
		{
			return m_remainSkillPoint;
		}
	}

	public CPersistItem PersistItem
	{
		get
		{
			return m_persistItem;
		}
	}

	public uint[] GetItemBit
	{
		get
		{
			return m_getItemBit;
		}
	}

	public byte[] SellItemCount
	{
		get
		{
			return m_sellItemCount;
		}
	}

	public static string main_hero_name = string.Empty;

	public CUserData()
	{
		Initialize();
	}

	public int GetRemainSkillPoint(int num)
	{
		// num indexes the four-entry array directly; a value outside 0..3 throws
		// IndexOutOfRangeException.
		return m_remainSkillPoint[num];
	}

	public void SetRemainSkillPoint(int num, int point)
	{
		// Clamped to 0..500; 620 stores 500 and -3 stores 0.
		int setPoint = point;
		if (setPoint < 0)
		{
			setPoint = 0;
		}
		if (setPoint > 500)
		{
			setPoint = 500;
		}
		m_remainSkillPoint[num] = setPoint;
	}

	/// <summary>
	/// Copies into an instance whose arrays were built by its own constructor. It writes through
	/// other's setters, so name, money and bank money are clamped there the same way.
	/// </summary>
	public void CopyTo(CUserData other)
	{
		other.PlayerName = PlayerName;
		other.Money = Money;
		other.PartyBit = PartyBit;
		PartyOrder.CopyTo(other.PartyOrder, 0);
		PartyNpc.CopyTo(other.PartyNpc, 0);
		// Copies record by record, so other needs at least as many records.
		for (int i = 0; i < ParamData.Length; i++)
		{
			ParamData[i].CopyTo(other.ParamData[i]);
		}
		PartyItemData.CopyTo(other.PartyItemData);
		BattleTactics.CopyTo(other.BattleTactics, 0);
		other.BankMoney = BankMoney;
		// ShipPos is copied before ShipBlock, and the ShipBlock setter zeroes the position for a
		// non-null block, so other ends at 0,0 whenever a block is set.
		ShipPos.CopyTo(other.ShipPos, 0);
		other.ShipBlock = ShipBlock;
		RemainSkillPoint.CopyTo(other.RemainSkillPoint, 0);
		PersistItem.CopyTo(other.PersistItem);
		GetItemBit.CopyTo(other.GetItemBit, 0);
		SellItemCount.CopyTo(other.SellItemCount, 0);
	}

	public DQ_PERSON_STATUS_PARAM GetUnitParamCharaID(int cid)
	{
		// Only ids 0 to 3 address records; the per-unit wrappers below rely on this null to reject
		// other ids.
		if (cid < 0 || 3 < cid)
		{
			return null;
		}
		return m_paramData[cid];
	}

	public DQ_PERSON_STATUS_PARAM GetUnitParamOrderID(int order)
	{
		if (order < 0 || 3 < order)
		{
			return null;
		}
		// The order slot is mapped to a unit id first; an unfilled slot yields -1, which makes the
		// lookup return null.
		int partyOrder = GetPartyOrder(order);
		return GetUnitParamCharaID(partyOrder);
	}

	public void InitJoinParyChara(PTLINE init_type = PTLINE.PTLINE_INIT)
	{
		// Clears every member bit before adding unit 0, so earlier membership is discarded.
		m_partyBit = 0;
		JoinPartyChara(0);
		if (init_type == PTLINE.PTLINE_DFLT)
		{
			JoinPartyChara(1);
			JoinPartyChara(2);
			JoinPartyChara(3);
		}
	}

	public void JoinPartyChara(int unit_id)
	{
		if (unit_id < 0 || 3 < unit_id)
		{
			return;
		}
		// Unit 2 joining a party whose mask is 0b0001 gives 0b0101.
		m_partyBit |= (ushort)(1 << unit_id);
	}

	public void LeavePartyChara(int unit_id)
	{
		if (unit_id < 0 || 3 < unit_id)
		{
			return;
		}
		m_partyBit = (ushort)(m_partyBit & ~(1 << unit_id));
	}

	public bool CheckCharaNowParty(int unit_id)
	{
		// No range check. C# masks shift counts to five bits, so -1 shifts by 31, a bit a ushort
		// never holds, and -1 reads as not in the party.
		return (m_partyBit & (1 << unit_id)) != 0;
	}

	public int CheckCharaNowPartyAll()
	{
		return m_partyBit;
	}

	/// <summary>
	/// line must hold at least four entries.
	/// </summary>
	public void GetNowPartyLine(int[] line, eGETPARTYLINEMODE mode = eGETPARTYLINEMODE.GETPARTYLINE_NORMAL)
	{
		int order = 0;
		if (mode == eGETPARTYLINEMODE.GETPARTYLINE_NORMAL)
		{
			for (order = 0; order < 4; order++)
			{
				line[order] = GetPartyOrder(order);
			}
		}
		else if (mode == eGETPARTYLINEMODE.GETPARTYLINE_SUBPLAYER)
		{
			// Members are packed to the front with unit 0 left out. The -1 results for unfilled
			// slots are not 0, so they are written too, and entries past count stay untouched.
			int count = 0;
			for (order = 0; order < 4; order++)
			{
				int partyOrder = GetPartyOrder(order);
				if (partyOrder != 0)
				{
					line[count++] = partyOrder;
				}
			}
		}
	}

	public int SetPartyLine(int[] line)
	{
		int order = 0;
		// Copies entries up to the first negative one, and later slots keep their old units. If
		// that mix holds a duplicate or an id outside 0..3, CheckPartyLine resets the whole order
		// to 0,1,2,3. The method returns 1 in every case.
		for (order = 0; order < 4 && 0 <= line[order]; order++)
		{
			m_partyOrder[order] = (short)line[order];
		}
		CheckPartyLine();
		return 1;
	}

	public int SetPartyLine_New(int[] line)
	{
		int order = 0;
		int[] oldOrder = new int[4];
		int[] newOrder = new int[4];
		int lineIdx = 0;
		for (order = 0; order < 4; order++)
		{
			oldOrder[order] = m_partyOrder[order];
		}
		// Only slots whose current unit is a member take the next value from line, and absent
		// units keep their slots. Order {0,3,1,2} with unit 3 absent and line {2,0,1} gives
		// {2,3,0,1}.
		for (order = 0; order < 4; order++)
		{
			if (!CheckCharaNowParty(oldOrder[order]))
			{
				newOrder[order] = oldOrder[order];
			}
			else
			{
				newOrder[order] = line[lineIdx++];
			}
		}
		// Same partial copy and validation as SetPartyLine.
		for (order = 0; order < 4 && 0 <= newOrder[order]; order++)
		{
			m_partyOrder[order] = (short)newOrder[order];
		}
		CheckPartyLine();
		return 1;
	}

	/// <summary>
	/// Raw order including non-members, unlike GetNowPartyLine.
	/// </summary>
	public void GetPartyLine(int[] line)
	{
		for (int i = 0; i < 4; i++)
		{
			line[i] = m_partyOrder[i];
		}
	}

	public int SetPartyLineTop(int chara_id)
	{
		// Swaps chara_id with the front unit, and if it is not in the order nothing changes.
		// {0,1,2,3} with chara_id 2 gives {2,1,0,3}.
		for (int i = 0; i < 4; i++)
		{
			if (m_partyOrder[i] == chara_id)
			{
				int topChara = m_partyOrder[0];
				m_partyOrder[0] = m_partyOrder[i];
				m_partyOrder[i] = (short)topChara;
				break;
			}
		}
		return 1;
	}

	public int GetPartyOrder(int order_no)
	{
		// An out-of-range order number comes back unchanged: 4 returns 4 and -1 returns -1.
		if (order_no < 0 || 3 < order_no)
		{
			return order_no;
		}
		// Counts only members while walking the order. With order {2,0,3,1} and units 0, 1 and 3
		// present, unit 2 is skipped. Order 0 is then unit 0, order 1 is unit 3, order 2 is unit
		// 1, and order 3 returns -1.
		int memberNo = 0;
		for (int i = 0; i < 4; i++)
		{
			if (CheckCharaNowParty(m_partyOrder[i]))
			{
				if (memberNo == order_no)
				{
					return m_partyOrder[i];
				}
				memberNo++;
			}
		}
		return -1;
	}

	public int GetPartyOrderUnitID(int unit_id)
	{
		// Inverse of GetPartyOrder: returns how many members stand before unit_id, or -1 when it
		// is not a member. In the example above, unit 3 gives 1.
		int memberNo = 0;
		for (int i = 0; i < 4; i++)
		{
			if (CheckCharaNowParty(m_partyOrder[i]))
			{
				if (m_partyOrder[i] == unit_id)
				{
					return memberNo;
				}
				memberNo++;
			}
		}
		return -1;
	}

	public int GetPartyOrderSubPlayer(int order_no)
	{
		// Like GetPartyOrder but unit 0 is skipped, so order 0 is the first member other than unit
		// 0. There is no range shortcut, and an unmatched order number gives -1.
		int memberNo = 0;
		for (int i = 0; i < 4; i++)
		{
			if (m_partyOrder[i] != 0 && CheckCharaNowParty(m_partyOrder[i]))
			{
				if (memberNo == order_no)
				{
					return m_partyOrder[i];
				}
				memberNo++;
			}
		}
		return -1;
	}

	public void CheckPartyLine()
	{
		// Stops at the first bad entry; any duplicate or id outside 0..3 resets the order. A new
		// instance starts with all zeros, which this turns into 0,1,2,3 during Initialize.
		bool invalid = false;
		for (int i = 0; i < 4; i++)
		{
			if (m_partyOrder[i] < 0 || 3 < m_partyOrder[i])
			{
				invalid = true;
			}
			for (int j = i + 1; j < 4; j++)
			{
				if (m_partyOrder[j] == m_partyOrder[i])
				{
					invalid = true;
				}
			}
			if (invalid)
			{
				break;
			}
		}
		if (invalid)
		{
			m_partyOrder[0] = 0;
			m_partyOrder[1] = 1;
			m_partyOrder[2] = 2;
			m_partyOrder[3] = 3;
		}
	}

	/// <summary>
	/// Collects the skills unit chara_id has learned from two skill trees and folds them into vol
	/// and bit. Each vol entry keeps the largest para_val for its index rather than a sum, and bit
	/// gets the OR of all flag types. For an unknown unit it returns 0 without clearing vol or bit;
	/// otherwise it returns 1.
	/// </summary>
	public int GetCharaParamSkill(int chara_id, SKILL_INDEX_ID now_skill_id, int[] vol, ref int bit)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(chara_id);
		if (unitParamCharaID == null)
		{
			return 0;
		}
		for (int i = 0; i < s_GetCharaParamSkill_sts_skill.Length; i++)
		{
			s_GetCharaParamSkill_sts_skill[i] = null;
		}
		int level = GetLevel(chara_id);
		int skillNum = 0;
		for (int j = 0; j < s_GetCharaParamSkill_skl.Length; j++)
		{
			s_GetCharaParamSkill_skl[j] = null;
		}
		// First source is the tree for now_skill_id, whose skill value is read at the index
		// get_personal_same_skill gives.
		int weaponSkillNum = player_grow.GetLearningSkill(chara_id, now_skill_id, GetSkillParam(chara_id, player_grow.get_personal_same_skill(chara_id, now_skill_id)), level, s_GetCharaParamSkill_skl, 2);
		for (int k = 0; k < weaponSkillNum; k++)
		{
			s_GetCharaParamSkill_sts_skill[k] = s_GetCharaParamSkill_skl[k];
		}
		skillNum = weaponSkillNum;
		for (int l = 0; l < s_GetCharaParamSkill_skl.Length; l++)
		{
			s_GetCharaParamSkill_skl[l] = null;
		}
		// Second source is the unit's skill slot 4 tree with its own skill value; its results are
		// appended after the first.
		int slot4SkillNum = player_grow.GetLearningSkill(chara_id, player_grow.get_personal_skill_id(chara_id, 4), GetSkillParam(chara_id, 4), level, s_GetCharaParamSkill_skl, 2);
		for (int m = 0; m < slot4SkillNum; m++)
		{
			s_GetCharaParamSkill_sts_skill[skillNum + m] = s_GetCharaParamSkill_skl[m];
		}
		skillNum += slot4SkillNum;
		// vol may be null when only bit is wanted, as in CheckZesicaEnableSword.
		if (vol != null)
		{
			for (int n = 0; n < vol.Length; n++)
			{
				vol[n] = 0;
			}
		}
		bit = 0;
		for (int idx = 0; idx < skillNum; idx++)
		{
			LEARN_SKILL_INFO skillInfo = s_GetCharaParamSkill_sts_skill[idx];
			if (skillInfo == null)
			{
				continue;
			}
			// para_type 3 goes to vol[2]; para_type 7 has index -1 and ORs 4 into bit.
			int volIndex = conv_tbl_for_GetCharaParamSkill[skillInfo.para_type];
			if (volIndex < 0)
			{
				bit |= conv_tbl_bit_for_GetCharaParamSkill[skillInfo.para_type];
			}
			else if (vol != null)
			{
				int para_val = skillInfo.para_val;
				if (vol[volIndex] < para_val)
				{
					vol[volIndex] = para_val;
				}
			}
		}
		return 1;
	}

	/// <summary>
	/// Fills vol[0..6] with unit cid's stats, so vol needs at least seven entries. With equip_add 0
	/// these are the stored base values only. Otherwise skill bonuses, equipment and two item rules
	/// are applied. A positive check_item_no previews that item in its slot, and -2 previews
	/// bare-handed fighting. Each entry is then capped at 999, with no lower bound.
	/// </summary>
	public int GetCharaParam(int cid, int[] vol, int equip_add, int check_item_no = -1)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(cid);
		if (unitParamCharaID == null)
		{
			return 0;
		}
		for (int i = 0; i < 7; i++)
		{
			vol[i] = unitParamCharaID.GetCharaParam(i);
		}
		SKILL_INDEX_ID skillType = GetActiveWeaponSkillType(cid);
		// A previewed item of type 1 picks the skill tree, and unit 2 maps the sword tree to the
		// short-sword tree, as GetActiveWeaponSkillType does.
		if (0 < check_item_no)
		{
			if (itemdata.GetItemType(check_item_no) == 1)
			{
				skillType = itemdata.GetItemSkillType(check_item_no);
			}
			if (cid == 2 && skillType == SKILL_INDEX_ID.SKILL_ID_SWORD)
			{
				skillType = SKILL_INDEX_ID.SKILL_ID_SHORT_SWORD;
			}
		}
		if (check_item_no == -2)
		{
			skillType = SKILL_INDEX_ID.SKILL_ID_FIGHT;
		}
		int[] skillVol = new int[4];
		int bit = 0;
		GetCharaParamSkill(cid, skillType, skillVol, ref bit);
		// Only three skill indexes feed stats: vol[0] from index 0, vol[1] from index 2 and vol[6]
		// from index 3.
		if (equip_add != 0)
		{
			vol[0] += skillVol[0];
			vol[1] += skillVol[2];
			vol[6] += skillVol[3];
		}
		if (equip_add != 0)
		{
			int[] equipVol = new int[7];
			GetEquipParam(cid, equipVol, check_item_no);
			for (int j = 0; j < 7; j++)
			{
				vol[j] += equipVol[j];
			}
		}
		if (equip_add != 0)
		{
			int[] equipList = new int[5];
			PartyItemData.GetEquipItemNoList(cid, equipList);
			// Item 249, previewed or equipped in slot 4, halves vol[6]; item 219, previewed or
			// equipped in slot 3, zeroes vol[0]. Both run after all additions, so the halving also
			// covers skill and equipment bonuses.
			if (check_item_no == 249 || equipList[4] == 249)
			{
				vol[6] /= 2;
			}
			if (check_item_no == 219 || equipList[3] == 219)
			{
				vol[0] = 0;
			}
		}
		// Caps apply after every addition; a base of 950 plus 80 from equipment gives 999.
		if (vol[0] > 999)
		{
			vol[0] = 999;
		}
		if (vol[1] > 999)
		{
			vol[1] = 999;
		}
		if (vol[2] > 999)
		{
			vol[2] = 999;
		}
		if (vol[3] > 999)
		{
			vol[3] = 999;
		}
		if (vol[4] > 999)
		{
			vol[4] = 999;
		}
		if (vol[5] > 999)
		{
			vol[5] = 999;
		}
		if (vol[6] > 999)
		{
			vol[6] = 999;
		}
		return 1;
	}

	/// <summary>
	/// Sums the effects of the five equipment slots into vol, which is zeroed first even when cid
	/// is unknown. Item effect values 0 to 5 land in vol 0, 2, 1, 3, 5 and 6, so equipment adds
	/// nothing to vol[4].
	/// </summary>
	public int GetEquipParam(int cid, int[] vol, int check_item_no = -1)
	{
		for (int i = 0; i < 7; i++)
		{
			vol[i] = 0;
		}
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(cid);
		if (unitParamCharaID == null)
		{
			return 0;
		}
		// The slot check_item_no would occupy takes its effect from the previewed item instead of
		// the equipped one.
		int previewType = user_param.equip_type_convert2(check_item_no);
		int[] equipList = new int[5];
		PartyItemData.GetEquipItemNoList(cid, equipList);
		for (int i = 0; i < 5; i++)
		{
			ITEM_EFFECT_VALUE itemEffectiveValue = itemdata.GetItemEffectiveValue(equipList[i]);
			if (previewType == i)
			{
				itemEffectiveValue = itemdata.GetItemEffectiveValue(check_item_no);
			}
			vol[0] += itemEffectiveValue.value[0];
			vol[2] += itemEffectiveValue.value[1];
			vol[1] += itemEffectiveValue.value[2];
			vol[3] += itemEffectiveValue.value[3];
			vol[5] += itemEffectiveValue.value[4];
			vol[6] += itemEffectiveValue.value[5];
		}
		return 1;
	}

	/// <summary>
	/// Same remapped sum as GetEquipParam, but slot remove_type is left out.
	/// </summary>
	public int GetEquipParamRemoveType(int cid, int[] vol, int remove_type)
	{
		for (int i = 0; i < 7; i++)
		{
			vol[i] = 0;
		}
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(cid);
		if (unitParamCharaID == null)
		{
			return 0;
		}
		int[] equipList = new int[5];
		PartyItemData.GetEquipItemNoList(cid, equipList);
		for (int i = 0; i < 5; i++)
		{
			if (remove_type != i)
			{
				ITEM_EFFECT_VALUE itemEffectiveValue = itemdata.GetItemEffectiveValue(equipList[i]);
				vol[0] += itemEffectiveValue.value[0];
				vol[2] += itemEffectiveValue.value[1];
				vol[1] += itemEffectiveValue.value[2];
				vol[3] += itemEffectiveValue.value[3];
				vol[5] += itemEffectiveValue.value[4];
				vol[6] += itemEffectiveValue.value[5];
			}
		}
		return 1;
	}

	/// <summary>
	/// Runs the full GetCharaParam and keeps one entry, so para_type must be 0..6.
	/// </summary>
	public int GetCharaParamOne(int cid, int para_type, int equip_add, int check_item_no = -1)
	{
		int result = 0;
		int[] charaParam = new int[7];
		GetCharaParam(cid, charaParam, equip_add, check_item_no);
		result = charaParam[para_type];
		return result;
	}

	/// <summary>
	/// The effective maximum is stat 5 with equipment and skills. When the stored HP exceeds it, HP
	/// is cut down and written back, so even a read can change the record.
	/// </summary>
	public int GetHp(int cid, GETUSER_PARAM type = GETUSER_PARAM.GETUSER_PARAM_NOW)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(cid);
		if (unitParamCharaID == null)
		{
			return 0;
		}
		int charaParamOne = GetCharaParamOne(cid, 5, 1);
		if (charaParamOne < 0)
		{
			return 0;
		}
		// maxBonus is the equipment and skill bonus over the base maximum, e.g. base 120 with total 150
		// gives 30; SetHp receives it so the stored value can exceed the base max by that much.
		int maxBonus = charaParamOne - unitParamCharaID.GetHpMax();
		int hp = unitParamCharaID.GetHp();
		if (hp > charaParamOne)
		{
			hp = charaParamOne;
			unitParamCharaID.SetHp(hp, maxBonus);
		}
		if (type == GETUSER_PARAM.GETUSER_PARAM_MAX)
		{
			return charaParamOne;
		}
		return hp;
	}

	public int GetHpMax(int cid)
	{
		return GetHp(cid, GETUSER_PARAM.GETUSER_PARAM_MAX);
	}

	public int GetHpMaxOrg(int cid)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(cid);
		if (unitParamCharaID == null)
		{
			return 0;
		}
		return unitParamCharaID.GetHpMax();
	}

	/// <summary>
	/// How far the effective maximum exceeds the stored base maximum; AddHp passes this amount on.
	/// </summary>
	public int GetHpMaxDiff(int cid)
	{
		return GetHpMax(cid) - GetHpMaxOrg(cid);
	}

	/// <summary>
	/// Stored HP as is, without the cap against the effective maximum and without write-back.
	/// </summary>
	public int GetHpNowEasy(int cid)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(cid);
		if (unitParamCharaID == null)
		{
			return 0;
		}
		int hp = unitParamCharaID.GetHp();
		return hp;
	}

	/// <summary>
	/// Same steps as GetHp, using stat 6 and the MP fields.
	/// </summary>
	public int GetMp(int cid, GETUSER_PARAM type = GETUSER_PARAM.GETUSER_PARAM_NOW)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(cid);
		if (unitParamCharaID == null)
		{
			return 0;
		}
		int charaParamOne = GetCharaParamOne(cid, 6, 1);
		if (charaParamOne < 0)
		{
			return 0;
		}
		int maxBonus = charaParamOne - unitParamCharaID.GetMpMax();
		int mp = unitParamCharaID.GetMp();
		if (mp > charaParamOne)
		{
			mp = charaParamOne;
			unitParamCharaID.SetMp(mp, maxBonus);
		}
		if (type == GETUSER_PARAM.GETUSER_PARAM_MAX)
		{
			return charaParamOne;
		}
		return mp;
	}

	public int GetMpMax(int cid)
	{
		return GetMp(cid, GETUSER_PARAM.GETUSER_PARAM_MAX);
	}

	public int GetMpMaxOrg(int cid)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(cid);
		if (unitParamCharaID == null)
		{
			return 0;
		}
		return unitParamCharaID.GetMpMax();
	}

	public int GetMpMaxDiff(int cid)
	{
		return GetMpMax(cid) - GetMpMaxOrg(cid);
	}

	/// <summary>
	/// MP cost for unit cid; -1 for an unknown unit. use_mp 255 means all current MP, or 1000 when
	/// current MP is 0, and curr_mp below 0 reads the stored MP. type 0 returns the base cost.
	/// Otherwise skill flag 4 halves it, or failing that flag 2 makes it three quarters, and the
	/// result is rounded up.
	/// </summary>
	public int GetUseMp(int cid, int use_mp, int type, int curr_mp = -1)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(cid);
		if (unitParamCharaID == null)
		{
			return -1;
		}
		if (curr_mp < 0)
		{
			curr_mp = unitParamCharaID.GetMp();
		}
		if (use_mp == 255)
		{
			use_mp = curr_mp;
			if (use_mp == 0)
			{
				use_mp = 1000;
			}
			return use_mp;
		}
		if (type == 0)
		{
			return use_mp;
		}
		int bit = 0;
		int[] vol = new int[4];
		GetCharaParamSkill(cid, GetActiveWeaponSkillType(cid), vol, ref bit);
		float cost = use_mp;
		if ((bit & 4) != 0)
		{
			cost *= 0.5f;
		}
		else if ((bit & 2) != 0)
		{
			cost *= 0.75f;
		}
		// Rounds up: a cost of 7 with flag 4 gives 3.5, which truncates to 3 and then becomes 4.
		use_mp = (int)cost;
		if (use_mp < cost)
		{
			use_mp++;
		}
		return use_mp;
	}

	public int AddHp(int cid, int addVal)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(cid);
		if (unitParamCharaID == null)
		{
			return 0;
		}
		int hpMaxDiff = GetHpMaxDiff(cid);
		return unitParamCharaID.AddHp(addVal, hpMaxDiff);
	}

	public int AddMp(int cid, int addVal)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(cid);
		if (unitParamCharaID == null)
		{
			return 0;
		}
		int mpMaxDiff = GetMpMaxDiff(cid);
		return unitParamCharaID.AddMp(addVal, mpMaxDiff);
	}

	/// <summary>
	/// An unknown unit reports a rate of 1.
	/// </summary>
	public float CheckHpRate(int cid)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(cid);
		if (unitParamCharaID == null)
		{
			return 1f;
		}
		return unitParamCharaID.CheckHpRate();
	}

	public uint AddExp(int cid, int add)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(cid);
		if (unitParamCharaID == null)
		{
			return 0u;
		}
		return unitParamCharaID.AddExp(add);
	}

	private bool IsLive(int cid)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(cid);
		if (unitParamCharaID == null)
		{
			return false;
		}
		return unitParamCharaID.IsLive() == 1 && true;
	}

	public long SetStatusInfo(int cid, long st, int orflag)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(cid);
		if (unitParamCharaID == null)
		{
			return 0L;
		}
		// 33554432 is 1 << 25 and -33554433 is its complement, so for unit 0 that bit is always
		// cleared from st. EquipItem's call with that value therefore reaches unit 0's record as
		// 0.
		if (cid == 0)
		{
			st &= -33554433;
		}
		return unitParamCharaID.SetStatusInfo(st, orflag);
	}

	public long CheckStatusInfo(int cid, long st)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(cid);
		if (unitParamCharaID == null)
		{
			return 0L;
		}
		return unitParamCharaID.CheckStatusInfo(st);
	}

	/// <summary>
	/// get_type 1 returns the stored level plus one; any other value returns the stored level.
	/// </summary>
	public int GetLevel(int cid, int get_type = 0)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(cid);
		if (unitParamCharaID == null)
		{
			return 0;
		}
		int level = unitParamCharaID.GetLevel();
		if (get_type == 1)
		{
			level++;
		}
		return level;
	}

	/// <summary>
	/// Raises unit_id by one level, then adds to each stat the growth-table difference between
	/// nextLevel and nextLevel - 1, capped at 999. When inf is not null, it receives the real rise
	/// after the cap, floored at zero. HP max 990 with a table rise of 15 becomes 999 and reports
	/// 9. Initialize calls this once per unit with inf null.
	/// </summary>
	public int LevelUp(int unit_id, LEVELUP_INFO inf)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(unit_id);
		if (unitParamCharaID == null)
		{
			return 0;
		}
		unitParamCharaID.AddLevel();
		// nextLevel is the level after AddLevel plus one, so growth is the difference between the table
		// values at nextLevel and nextLevel - 1.
		int nextLevel = unitParamCharaID.GetLevel() + 1;
		int[] orgParam = new int[16];
		int[] growParam = new int[16];
		orgParam[0] = unitParamCharaID.GetHpMax();
		orgParam[1] = unitParamCharaID.GetMpMax();
		orgParam[2] = unitParamCharaID.GetCharaParam(0);
		orgParam[3] = unitParamCharaID.GetCharaParam(1);
		orgParam[4] = unitParamCharaID.GetCharaParam(2);
		orgParam[5] = unitParamCharaID.GetCharaParam(3);
		orgParam[6] = unitParamCharaID.GetCharaParam(4);
		for (int i = 0; i < 6; i++)
		{
			growParam[i] = player_grow.GetUserBaseParam(unit_id, nextLevel, (_BASE_USERPARAM)i) - player_grow.GetUserBaseParam(unit_id, nextLevel - 1, (_BASE_USERPARAM)i);
		}
		// Values before growth, so that the reported rise reflects the cap.
		int[] prevParam = new int[7];
		prevParam[0] = unitParamCharaID.GetHpMax();
		prevParam[1] = unitParamCharaID.GetMpMax();
		prevParam[2] = unitParamCharaID.GetCharaParam(0);
		prevParam[3] = unitParamCharaID.GetCharaParam(1);
		prevParam[4] = unitParamCharaID.GetCharaParam(2);
		prevParam[5] = unitParamCharaID.GetCharaParam(3);
		prevParam[6] = unitParamCharaID.GetCharaParam(4);
		unitParamCharaID.HP.max += growParam[0];
		unitParamCharaID.MP.max += growParam[1];
		unitParamCharaID.st_param[0] += (short)growParam[2];
		unitParamCharaID.st_param[1] += (short)growParam[3];
		unitParamCharaID.st_param[2] += (short)growParam[4];
		unitParamCharaID.st_param[3] += (short)growParam[5];
		unitParamCharaID.st_param[4] += (short)growParam[6];
		if (unitParamCharaID.st_param[0] > 999)
		{
			unitParamCharaID.st_param[0] = 999;
		}
		if (unitParamCharaID.st_param[1] > 999)
		{
			unitParamCharaID.st_param[1] = 999;
		}
		if (unitParamCharaID.st_param[2] > 999)
		{
			unitParamCharaID.st_param[2] = 999;
		}
		if (unitParamCharaID.st_param[3] > 999)
		{
			unitParamCharaID.st_param[3] = 999;
		}
		if (unitParamCharaID.st_param[4] > 999)
		{
			unitParamCharaID.st_param[4] = 999;
		}
		if (unitParamCharaID.HP.max > 999)
		{
			unitParamCharaID.HP.max = 999;
		}
		if (unitParamCharaID.MP.max > 999)
		{
			unitParamCharaID.MP.max = 999;
		}
		// Recomputed as the actual change, so a capped stat reports less than the table growth.
		growParam[0] = unitParamCharaID.HP.max - prevParam[0];
		growParam[1] = unitParamCharaID.MP.max - prevParam[1];
		growParam[2] = unitParamCharaID.st_param[0] - prevParam[2];
		growParam[3] = unitParamCharaID.st_param[1] - prevParam[3];
		growParam[4] = unitParamCharaID.st_param[2] - prevParam[4];
		growParam[5] = unitParamCharaID.st_param[3] - prevParam[5];
		growParam[6] = unitParamCharaID.st_param[4] - prevParam[6];
		for (int j = 0; j < 7; j++)
		{
			if (growParam[j] < 0)
			{
				growParam[j] = 0;
			}
		}
		if (inf != null)
		{
			inf.hpmp[0] = growParam[0];
			inf.hpmp[1] = growParam[1];
			for (int k = 0; k < 5; k++)
			{
				inf.param[k] = growParam[2 + k];
			}
			// inf.bp is read from the table at nextLevel - 1, the entry for the MAX row.
			inf.bp = player_grow.GetUserBaseParam(unit_id, nextLevel - 1, _BASE_USERPARAM.MAX);
		}
		return 1;
	}

	public void LearnSpell(int unit_id, int bit)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(unit_id);
		if (unitParamCharaID != null)
		{
			unitParamCharaID.SetMagicBit((uint)bit);
		}
	}

	public int IsLearningSpell(int unit_id, int bit)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(unit_id);
		if (unitParamCharaID == null)
		{
			return 0;
		}
		return unitParamCharaID.CheckMagicBitDirect((uint)bit);
	}

	public int GetSkillParam(int unit_id, int type)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(unit_id);
		if (unitParamCharaID == null)
		{
			return 0;
		}
		return unitParamCharaID.GetSkillParam(type);
	}

	public void SetSkillParam(int unit_id, int type, int vol)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(unit_id);
		if (unitParamCharaID != null)
		{
			unitParamCharaID.AddSkillParam(type, -1000);
			unitParamCharaID.AddSkillParam(type, vol);
		}
	}

	public int GetActiveWeaponSkillParam(int unit_id)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(unit_id);
		if (unitParamCharaID == null)
		{
			return 0;
		}
		// Always skill value type 1, whatever is equipped.
		int type = 1;
		return unitParamCharaID.GetSkillParam(type);
	}

	/// <summary>
	/// Reads slot 0 of the global dq_main.SaveData.UserData, not necessarily this instance. Unit 2
	/// maps sword items to the short-sword tree, and an empty weapon slot gives the bare-handed
	/// fighting tree.
	/// </summary>
	public SKILL_INDEX_ID GetActiveWeaponSkillType(int unit_id)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(unit_id);
		if (unitParamCharaID == null)
		{
			return SKILL_INDEX_ID.SKILL_ID_NONE;
		}
		int nowEquipNo = dq_main.SaveData.UserData.GetNowEquipNo(unit_id, 0);
		if (0 < nowEquipNo)
		{
			SKILL_INDEX_ID itemSkillType = itemdata.GetItemSkillType(nowEquipNo);
			if (unit_id == 2 && itemSkillType == SKILL_INDEX_ID.SKILL_ID_SWORD)
			{
				itemSkillType = SKILL_INDEX_ID.SKILL_ID_SHORT_SWORD;
			}
			return itemSkillType;
		}
		return SKILL_INDEX_ID.SKILL_ID_FIGHT;
	}

	/// <summary>
	/// Returns 1 only when unit 2 has flag 128 from its short-sword tree and item_no appears in
	/// CheckZesicaEnableSwordTbl, which is read up to its first entry not above 0.
	/// </summary>
	public int CheckZesicaEnableSword(int item_no)
	{
		int bit = 0;
		GetCharaParamSkill(2, SKILL_INDEX_ID.SKILL_ID_SHORT_SWORD, null, ref bit);
		if ((bit & 0x80) != 0)
		{
			for (int i = 0; user_param.CheckZesicaEnableSwordTbl[i] > 0; i++)
			{
				if (item_no == user_param.CheckZesicaEnableSwordTbl[i])
				{
					return 1;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// The GrowUp methods add to stat indexes through the record's AddCharaParam: 5 for HP max, 6
	/// for MP max, and 0, 1, 2, 3 and 4 for GrowUpPower, GrowUpSpeed, GrowUpMamori, GrowUpWisdom
	/// and GrowUpLuck. add_val is passed by ref and holds whatever AddCharaParam leaves there.
	/// </summary>
	public int GrowUpHpMax(int cid, ref int add_val, bool with_hp = false)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(cid);
		if (unitParamCharaID == null)
		{
			return 0;
		}
		return unitParamCharaID.AddCharaParam(5, ref add_val);
	}

	public int GrowUpMpMax(int cid, ref int add_val, bool with_mp = false)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(cid);
		if (unitParamCharaID == null)
		{
			return 0;
		}
		return unitParamCharaID.AddCharaParam(6, ref add_val);
	}

	public int GrowUpPower(int cid, ref int add_val)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(cid);
		if (unitParamCharaID == null)
		{
			return 0;
		}
		return unitParamCharaID.AddCharaParam(0, ref add_val);
	}

	public int GrowUpSpeed(int cid, ref int add_val)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(cid);
		if (unitParamCharaID == null)
		{
			return 0;
		}
		return unitParamCharaID.AddCharaParam(1, ref add_val);
	}

	public int GrowUpMamori(int cid, ref int add_val)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(cid);
		if (unitParamCharaID == null)
		{
			return 0;
		}
		return unitParamCharaID.AddCharaParam(2, ref add_val);
	}

	public int GrowUpWisdom(int cid, ref int add_val)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(cid);
		if (unitParamCharaID == null)
		{
			return 0;
		}
		return unitParamCharaID.AddCharaParam(3, ref add_val);
	}

	public int GrowUpLuck(int cid, ref int add_val)
	{
		DQ_PERSON_STATUS_PARAM unitParamCharaID = GetUnitParamCharaID(cid);
		if (unitParamCharaID == null)
		{
			return 0;
		}
		return unitParamCharaID.AddCharaParam(4, ref add_val);
	}

	/// <summary>
	/// Adds num of item_no. Holder 4 receives it in the store directly. A party member receives it
	/// personally, or the store does when CheckItemSpaceNum shows no free personal slot. Unknown
	/// items and non-members return 0. The got-item flag is set before the add.
	/// </summary>
	public int GetItem(int cid, short item_no, int num)
	{
		if (itemdata.IsExistItem(item_no) == 0)
		{
			return 0;
		}
		if (cid == 4)
		{
			SetBitGotItem(item_no);
			return PartyItemData.GetItemHukuro(item_no, num);
		}
		if (!CheckCharaNowParty(cid))
		{
			return 0;
		}
		SetBitGotItem(item_no);
		int dest = cid;
		// Falls back to the store when the unit has no free personal slot.
		if (CheckItemSpaceNum(dest, item_no) < 1)
		{
			dest = 4;
		}
		return PartyItemData.GetItem(dest, item_no, num);
	}

	/// <summary>
	/// Walks party members in id order and then the store, passing each DeleteItem return value on
	/// as the count for the next holder. Units not in the party are skipped, and the method returns
	/// 0 in every case.
	/// </summary>
	public int DeleteItem(int item_no, int num)
	{
		CPartyItemData partyItemData = PartyItemData;
		for (int i = 0; i < 5; i++)
		{
			if (i < 4 && !CheckCharaNowParty(i))
			{
				continue;
			}
			num = partyItemData.DeleteItem(i, item_no, (short)num);
		}
		return 0;
	}

	public int DeleteItem(int cid, int item_no, int num)
	{
		CPartyItemData partyItemData = PartyItemData;
		for (int i = 0; i < 5; i++)
		{
			if (i < 4 && !CheckCharaNowParty(i))
			{
				continue;
			}
			num = partyItemData.DeleteItem(i, item_no, (short)num);
		}
		return 0;
	}

	public int DeleteItemOrder(int cid, int list_no, int num, bool pack = true)
	{
		CPartyItemData partyItemData = PartyItemData;
		return partyItemData.DeleteItemOrder(cid, list_no, (short)num, pack);
	}

	/// <summary>
	/// Tries each holder in the same order with the full num, and stops at the first whose
	/// DeleteItem result differs from num. It returns that holder's id (0..3, or 4 for the store),
	/// or -1 when no call changed the count.
	/// </summary>
	public int DeleteItem(int item_no, int num, int Dummy, int Dummy2)
	{
		int result = -1;
		int remain = num;
		CPartyItemData partyItemData = PartyItemData;
		for (int i = 0; i < 5; i++)
		{
			if (i < 4 && !CheckCharaNowParty(i))
			{
				continue;
			}
			remain = partyItemData.DeleteItem(i, item_no, (short)num);
			if (remain != num)
			{
				result = i;
				break;
			}
		}
		return result;
	}

	public int CountNumItemNo(int cid, int item_no)
	{
		CPartyItemData partyItemData = PartyItemData;
		return partyItemData.CountNumItemNo(cid, item_no);
	}

	public int CountNumChara(int cid)
	{
		CPartyItemData partyItemData = PartyItemData;
		return partyItemData.CountNumChara(cid);
	}

	/// <summary>
	/// Personal inventories have 12 slots, so free space is 12 minus the items held; the store
	/// allows up to 999 of each item number.
	/// </summary>
	public int CheckItemSpaceNum(int cid, int item_no)
	{
		if (cid == 4)
		{
			return CountBagSpace(item_no);
		}
		return 12 - CountNumChara(cid);
	}

	/// <summary>
	/// Picks the first member in party order with free space, skipping units below 1 HP when
	/// avoid_dead is nonzero. It then falls back to the store (4), or returns -1. Unfilled order
	/// slots give -1 from GetPartyOrder and fail the membership check, and GetHp may cut a unit's
	/// HP to its current maximum.
	/// </summary>
	public int CheckItemBagSpace(int item_no, int avoid_dead)
	{
		int result = -1;
		for (int i = 0; i < 4; i++)
		{
			int partyOrder = GetPartyOrder(i);
			if (!CheckCharaNowParty(partyOrder))
			{
				continue;
			}
			if (avoid_dead != 0 && GetHp(partyOrder) < 1)
			{
				continue;
			}
			int space = CheckItemSpaceNum(partyOrder, item_no);
			if (0 < space)
			{
				result = partyOrder;
				break;
			}
		}
		if (result < 0)
		{
			int bagSpace = CheckItemSpaceNum(4, item_no);
			if (0 < bagSpace)
			{
				result = 4;
			}
		}
		return result;
	}

	/// <summary>
	/// Sums the four units, members or not, and the store, so the result is a count rather than 0
	/// or 1.
	/// </summary>
	public int IsHaveItem(int item_no)
	{
		int total = 0;
		for (int i = 0; i < 5; i++)
		{
			total += CountNumItemNo(i, item_no);
		}
		return total;
	}

	public int CountBagSpace(int item_no)
	{
		int bagCount = PartyItemData.CountNumItemNo(4, item_no);
		return 999 - bagCount;
	}

	/// <summary>
	/// Reads the item number at list_no before equipping, then runs CheckAfterEquip and
	/// ItemListReload. If that item has item bit 1, value 33554432 goes to SetStatusInfo with
	/// orflag 1. Non-members return -1.
	/// </summary>
	public int EquipItem(int cid, int list_no)
	{
		if (!CheckCharaNowParty(cid))
		{
			return -1;
		}
		CPartyItemData partyItemData = PartyItemData;
		int itemListNo = partyItemData.GetItemListNo(cid, list_no);
		int result = partyItemData.EquipItem(cid, list_no);
		partyItemData.CheckAfterEquip(cid);
		user_param.ItemListReload();
		if (itemdata.IsCheckItemBit(itemListNo, 1) != 0)
		{
			SetStatusInfo(cid, 33554432L, 1);
		}
		return result;
	}

	/// <summary>
	/// chk_after_equip 0 skips CheckAfterEquip and ItemListReload. Value 33554432 goes to
	/// SetStatusInfo with orflag 0 whenever user_param.NowCurseEquipAll returns 0.
	/// </summary>
	public int RemoveEquip(int cid, int list_no, int chk_after_equip = 1)
	{
		if (!CheckCharaNowParty(cid))
		{
			return -1;
		}
		CPartyItemData partyItemData = PartyItemData;
		partyItemData.RemoveEquip(cid, list_no);
		if (chk_after_equip != 0)
		{
			partyItemData.CheckAfterEquip(cid);
			user_param.ItemListReload();
		}
		if (user_param.NowCurseEquipAll(cid) == 0)
		{
			SetStatusInfo(cid, 33554432L, 0);
		}
		return 1;
	}

	/// <summary>
	/// Unlike RemoveEquip, this does not check party membership.
	/// </summary>
	public int RemoveEquipType(int cid, int eq_type)
	{
		CPartyItemData partyItemData = PartyItemData;
		if (partyItemData == null)
		{
			return 0;
		}
		int result = partyItemData.RemoveEquipType(cid, eq_type);
		partyItemData.CheckAfterEquip(cid);
		user_param.ItemListReload();
		if (user_param.NowCurseEquipAll(cid) == 0)
		{
			SetStatusInfo(cid, 33554432L, 0);
		}
		return result;
	}

	/// <summary>
	/// -1 when the unit has no item array, 0 when SearchNowEquip finds nothing in slot 0, and
	/// otherwise the weapon's equip type.
	/// </summary>
	public int CheckSwordType(int cid)
	{
		CPartyItemData partyItemData = PartyItemData;
		USER_PERSON_ITEM_DATA[] itemAdr = partyItemData.GetItemAdr(cid);
		if (itemAdr == null)
		{
			return -1;
		}
		int equipIdx = partyItemData.SearchNowEquip(cid, 0);
		if (equipIdx <= -1)
		{
			return 0;
		}
		return itemdata.GetWepEquipType(itemAdr[equipIdx].item_no);
	}

	public int BtlActionRange(int cid)
	{
		return btlitemdata.getItemBattleRange(GetNowEquipNo(cid, 0));
	}

	/// <summary>
	/// 1 when any of the five slots holds item_no; non-members give 0.
	/// </summary>
	public int CheckNowEquip(int cid, int item_no)
	{
		if (!CheckCharaNowParty(cid))
		{
			return 0;
		}
		CPartyItemData partyItemData = PartyItemData;
		USER_PERSON_ITEM_DATA[] itemAdr = partyItemData.GetItemAdr(cid);
		if (itemAdr == null)
		{
			return 0;
		}
		int[] equipList = new int[5];
		partyItemData.GetEquipItemNoList(cid, equipList);
		for (int i = 0; i < 5; i++)
		{
			if (equipList[i] == item_no)
			{
				return 1;
			}
		}
		return 0;
	}

	public int CheckNowEquipCount(int item_no)
	{
		int count = 0;
		for (int i = 0; i < 4; i++)
		{
			if (CheckNowEquip(i, item_no) != 0)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// equip_type indexes the five-entry slot list, with slot 0 the weapon slot the battle and
	/// skill code reads; 0 when the unit has no item array.
	/// </summary>
	public int GetNowEquipNo(int cid, int equip_type)
	{
		CPartyItemData partyItemData = PartyItemData;
		USER_PERSON_ITEM_DATA[] itemAdr = partyItemData.GetItemAdr(cid);
		if (itemAdr == null)
		{
			return 0;
		}
		int[] equipList = new int[5];
		partyItemData.GetEquipItemNoList(cid, equipList);
		return equipList[equip_type];
	}

	/// <summary>
	/// Lists items whose equip type matches equip_type (a negative value means any) from unit_id's
	/// 12 slots, or from the store for 4. list must already hold list_num objects, which are reset
	/// first. The return counts every match, so it can exceed list_num.
	/// </summary>
	public int GetNowEquipEnableList(int unit_id, int equip_type, ref PICKUP_ITEMINFO[] list, int list_num)
	{
		int hitNum = 0;
		CPartyItemData partyItemData = PartyItemData;
		for (int i = 0; i < list_num; i++)
		{
			list[i].Init();
		}
		if (unit_id == 4)
		{
			USER_ITEM_DATA[] itemAdrHukuro = partyItemData.GetItemAdrHukuro();
			// The bag has 396 slots. hitNum counts every match even beyond list_num, so callers can
			// detect a truncated list by a result above list_num.
			for (int j = 0; j < 396; j++)
			{
				USER_ITEM_DATA itemData = itemAdrHukuro[j];
				if (itemData.item_no < 1)
				{
					continue;
				}
				if (0 <= equip_type && user_param.equip_type_convert2(itemData.item_no) != equip_type)
				{
					continue;
				}
				if (hitNum < list_num)
				{
					list[hitNum].item_no = itemData.item_no;
					list[hitNum].list_pos = (short)j;
					list[hitNum].equip = (short)partyItemData.CheckEquipListNo(unit_id, j);
				}
				hitNum++;
			}
			return hitNum;
		}
		if (unit_id < 0 || 3 < unit_id)
		{
			return 0;
		}
		USER_PERSON_ITEM_DATA[] itemAdr = partyItemData.GetItemAdr(unit_id);
		if (itemAdr == null)
		{
			return 0;
		}
		for (int k = 0; k < 12; k++)
		{
			if (itemAdr[k].item_no >= 1 && (0 > equip_type || user_param.equip_type_convert2(itemAdr[k].item_no) == equip_type))
			{
				if (hitNum < list_num)
				{
					list[hitNum].item_no = itemAdr[k].item_no;
					list[hitNum].list_pos = (short)k;
					list[hitNum].equip = (short)partyItemData.CheckEquipListNo(unit_id, k);
				}
				hitNum++;
			}
		}
		return hitNum;
	}

	public int CheckEquipListNo(int cid, int list_no)
	{
		CPartyItemData partyItemData = PartyItemData;
		if (partyItemData == null)
		{
			return 0;
		}
		return partyItemData.CheckEquipListNo(cid, list_no);
	}

	/// <summary>
	/// Only units 0..3 are sorted; other ids and missing item data give 0.
	/// </summary>
	public int SeiriCharaItem(int cid)
	{
		if (cid < 0 || 3 < cid)
		{
			return 0;
		}
		CPartyItemData partyItemData = PartyItemData;
		if (partyItemData == null)
		{
			return 0;
		}
		return partyItemData.SeiriItemPerson(cid);
	}

	/// <summary>
	/// The flag is cast straight to HUKURO_SEIRI.
	/// </summary>
	public int SeiriHukuro(int hukuro_seiri_flag)
	{
		CPartyItemData partyItemData = PartyItemData;
		if (partyItemData == null)
		{
			return 0;
		}
		return partyItemData.SeiriHukuro((HUKURO_SEIRI)hukuro_seiri_flag);
	}

	/// <summary>
	/// Same listing as GetNowEquipEnableList without type filtering. Store entries carry their
	/// stack count and equip 0; personal entries carry count 1 and their equip state.
	/// </summary>
	public int GetPersonItemInfo(int unit_id, ref PICKUP_ITEMINFO[] _list, int list_num)
	{
		CPartyItemData partyItemData = PartyItemData;
		for (int i = 0; i < list_num; i++)
		{
			_list[i].Init();
		}
		int hitNum = 0;
		if (unit_id == 4)
		{
			USER_ITEM_DATA[] itemAdrHukuro = partyItemData.GetItemAdrHukuro();
			for (int i = 0; i < 396; i++)
			{
				USER_ITEM_DATA itemData = itemAdrHukuro[i];
				if (itemData.item_no >= 1)
				{
					if (hitNum < list_num)
					{
						_list[hitNum].item_no = itemData.item_no;
						_list[hitNum].list_pos = (short)i;
						_list[hitNum].equip = 0;
						_list[hitNum].num = itemData.num;
					}
					hitNum++;
				}
			}
			return hitNum;
		}
		if (unit_id < 0 || 3 < unit_id)
		{
			return 0;
		}
		USER_PERSON_ITEM_DATA[] itemAdr = partyItemData.GetItemAdr(unit_id);
		if (itemAdr == null)
		{
			return 0;
		}
		for (int i = 0; i < 12; i++)
		{
			if (itemAdr[i].item_no >= 1)
			{
				if (hitNum < list_num)
				{
					_list[hitNum].item_no = itemAdr[i].item_no;
					_list[hitNum].list_pos = (short)i;
					_list[hitNum].equip = (short)partyItemData.CheckEquipListNo(unit_id, i);
					_list[hitNum].num = 1;
				}
				hitNum++;
			}
		}
		return hitNum;
	}

	/// <summary>
	/// Finds the item at slot pos by listing up to 396 entries. arg_list is reset even when no
	/// entry matches and false is returned.
	/// </summary>
	public bool GetPersonItemInfoPos(int unit_id, int pos, PICKUP_ITEMINFO arg_list)
	{
		if (arg_list == null)
		{
			return false;
		}
		arg_list.Init();
		PICKUP_ITEMINFO[] itemList = ItemUtility.DimCreate<PICKUP_ITEMINFO>(396);
		int itemNum = GetPersonItemInfo(unit_id, ref itemList, 396);
		for (int i = 0; i < itemNum; i++)
		{
			if (itemList[i].list_pos == (short)pos)
			{
				itemList[i].CopyTo(arg_list);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Reads bit item_no of the 512-bit array; 0 and numbers above 511 report 0.
	/// </summary>
	public int CheckBitGotItem(int item_no)
	{
		if (item_no < 1 || 511 < item_no)
		{
			return 0;
		}
		return dq_main.SaveData.check_bitflag(m_getItemBit, item_no) ? 1 : 0;
	}

	/// <summary>
	/// A nonzero flag sets the bit and 0 clears it; numbers outside 1..511 do nothing.
	/// </summary>
	public void SetBitGotItem(int item_no, int flag = 1)
	{
		if (item_no >= 1 && item_no <= 511)
		{
			dq_main.SaveData.control_bitflag(m_getItemBit, item_no, flag != 0 && true);
		}
	}

	/// <summary>
	/// Saturates at 0 and 255, so 250 plus 10 stores 255. Items outside 1..388 return 0 and change
	/// nothing.
	/// </summary>
	public int AddSellItemCount(int item_no, int addVal)
	{
		if (item_no < 1 || 389 <= item_no)
		{
			return 0;
		}
		int count = m_sellItemCount[item_no] + addVal;
		if (count < 0)
		{
			count = 0;
		}
		if (255 < count)
		{
			count = 255;
		}
		m_sellItemCount[item_no] = (byte)count;
		return m_sellItemCount[item_no];
	}

	public int GetSellItemCount(int item_no)
	{
		if (item_no < 1 || 389 <= item_no)
		{
			return 0;
		}
		return m_sellItemCount[item_no];
	}

	/// <summary>
	/// tactics is cast to sbyte, so values outside -128..127 wrap.
	/// </summary>
	public void SetTactics(int unit_id, int tactics)
	{
		if (unit_id >= 0 && 3 >= unit_id)
		{
			m_battleTactics[unit_id] = (sbyte)tactics;
		}
	}

	public int GetTactics(int unit_id)
	{
		if (unit_id < 0 || 3 < unit_id)
		{
			return 0;
		}
		return m_battleTactics[unit_id];
	}

	/// <summary>
	/// Unit 0's name is PlayerName passed through ConvertNameLang into the static main_hero_name,
	/// which all instances share. Other units use the language system word or, when that is null,
	/// the name table entry at language code times 4 plus cid.
	/// </summary>
	public string GetName(int cid)
	{
		if (cid < 0 || 3 < cid)
		{
			return null;
		}
		if (cid == 0)
		{
			lang_func.ConvertNameLang(PlayerName, ref main_hero_name);
			return main_hero_name;
		}
		string systemWordPlayerName = lang_func.GetSystemWordPlayerName(cid);
		if (systemWordPlayerName == null)
		{
			return user_param.main_chara_name[(int)lang_func.GetLanguageCode() * 4 + cid];
		}
		return systemWordPlayerName;
	}

	/// <summary>
	/// Like GetName, but unit 0 gets PlayerName without conversion.
	/// </summary>
	public string GetNamePtr(int cid)
	{
		if (cid < 0 || 3 < cid)
		{
			return null;
		}
		if (cid == 0)
		{
			return PlayerName;
		}
		string systemWordPlayerName = lang_func.GetSystemWordPlayerName(cid);
		if (systemWordPlayerName == null)
		{
			return user_param.main_chara_name[(int)lang_func.GetLanguageCode() * 4 + cid];
		}
		return systemWordPlayerName;
	}

	public void InitPartyNPC()
	{
		for (int i = 0; i < 8; i++)
		{
			m_partyNpc[i] = 0;
		}
	}

	/// <summary>
	/// Fills the first slot below 1; when all eight are used the id is dropped, and duplicates are
	/// not checked.
	/// </summary>
	public void AddPartyNPC(int id)
	{
		for (int i = 0; i < 8; i++)
		{
			if (m_partyNpc[i] < 1)
			{
				m_partyNpc[i] = id;
				break;
			}
		}
	}

	/// <summary>
	/// Clears the first matching slot and shifts the later ones left: {5,7,9,0,...} minus 7 gives
	/// {5,9,0,...}.
	/// </summary>
	public void DeletePartyNPC(int id)
	{
		for (int i = 0; i < 8; i++)
		{
			if (m_partyNpc[i] != id)
			{
				continue;
			}
			m_partyNpc[i] = 0;
			for (int j = i; j < 7; j++)
			{
				m_partyNpc[j] = m_partyNpc[j + 1];
				m_partyNpc[j + 1] = 0;
			}
			break;
		}
	}

	/// <summary>
	/// Returns how many NPCs are stored even when that exceeds num; only the first num are written
	/// into tbl.
	/// </summary>
	public int GetPartyNPC(int[] tbl, int num)
	{
		int npcNum = 0;
		for (int i = 0; i < 8; i++)
		{
			if (0 < m_partyNpc[i])
			{
				if (tbl.Length != 0 && npcNum < num)
				{
					tbl[npcNum] = m_partyNpc[i];
				}
				npcNum++;
			}
		}
		return npcNum;
	}

	/// <summary>
	/// Resets to starting values. Records and item data are allocated only while PartyItemData is
	/// null, so later calls reset the existing objects in place. Each unit's record is initialized
	/// and then given one LevelUp, and all four units join twice.
	/// </summary>
	public void Initialize()
	{
		_GetCharaParamSkill_skl = null;
		_GetCharaParamSkill_sts_skill = null;
		if (PartyItemData == null)
		{
			m_paramData = new DQ_PERSON_STATUS_PARAM[4];
			for (int i = 0; i < 4; i++)
			{
				m_paramData[i] = new DQ_PERSON_STATUS_PARAM();
			}
			m_partyItemData = new CPartyItemData();
		}
		int num = 0;
		InitJoinParyChara();
		JoinPartyChara(1);
		JoinPartyChara(2);
		JoinPartyChara(3);
		PartyItemData.Initialize();
		InitPartyNPC();
		// A null block leaves the ship position untouched.
		ShipBlock = null;
		CheckPartyLine();
		DQ_PERSON_STATUS_PARAM statusParam = null;
		for (num = 0; num < 4; num++)
		{
			statusParam = GetUnitParamCharaID(num);
			if (statusParam != null)
			{
				statusParam.Initialize();
				LevelUp(num, null);
			}
		}
		// The default player name is the name table's first entry for the current language.
		PlayerName = user_param.main_chara_name[(int)lang_func.GetLanguageCode() * 4];
		InitJoinParyChara();
		JoinPartyChara(1);
		JoinPartyChara(2);
		JoinPartyChara(3);
		// Every unit starts with tactics value 3.
		int tactics = 3;
		for (num = 0; num < 4; num++)
		{
			SetTactics(num, tactics);
		}
		for (num = 0; num < 4; num++)
		{
			RemainSkillPoint[num] = 0;
		}
		PersistItem.Initialize();
		for (num = 0; num < 16; num++)
		{
			m_getItemBit[num] = 0u;
		}
		for (num = 0; num < m_sellItemCount.Length; num++)
		{
			m_sellItemCount[num] = 0;
		}
	}

	/// <summary>
	/// Same as GetNowEquipEnableList plus the itemdata.CheckEquipItemChara filter, so only items
	/// unit_id can equip are listed. It reads the item data of the global
	/// dq_main.SaveData.UserData, not this instance's.
	/// </summary>
	public int GetNowEquipableList(int unit_id, int equip_type, ref PICKUP_ITEMINFO[] list, int list_num)
	{
		int hitNum = 0;
		CUserData userData = dq_main.SaveData.UserData;
		CPartyItemData partyItemData = userData.PartyItemData;
		for (int i = 0; i < list_num; i++)
		{
			list[i].Init();
		}
		if (unit_id == 4)
		{
			USER_ITEM_DATA[] itemAdrHukuro = partyItemData.GetItemAdrHukuro();
			for (int j = 0; j < 396; j++)
			{
				USER_ITEM_DATA itemData = itemAdrHukuro[j];
				if (itemData.item_no >= 1 && (0 > equip_type || user_param.equip_type_convert2(itemData.item_no) == equip_type) && itemdata.CheckEquipItemChara(itemData.item_no, unit_id) != 0)
				{
					if (hitNum < list_num)
					{
						list[hitNum].item_no = itemData.item_no;
						list[hitNum].list_pos = (short)j;
						list[hitNum].equip = (short)partyItemData.CheckEquipListNo(unit_id, j);
					}
					hitNum++;
				}
			}
			return hitNum;
		}
		if (unit_id < 0 || 3 < unit_id)
		{
			return 0;
		}
		USER_PERSON_ITEM_DATA[] itemAdr = partyItemData.GetItemAdr(unit_id);
		if (itemAdr == null)
		{
			return 0;
		}
		for (int k = 0; k < 12; k++)
		{
			if (itemAdr[k].item_no >= 1 && (0 > equip_type || user_param.equip_type_convert2(itemAdr[k].item_no) == equip_type) && itemdata.CheckEquipItemChara(itemAdr[k].item_no, unit_id) != 0)
			{
				if (hitNum < list_num)
				{
					list[hitNum].item_no = itemAdr[k].item_no;
					list[hitNum].list_pos = (short)k;
					list[hitNum].equip = (short)partyItemData.CheckEquipListNo(unit_id, k);
				}
				hitNum++;
			}
		}
		return hitNum;
	}
}
