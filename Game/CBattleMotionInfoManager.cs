/*
 * Keeps the battle motion-info tables: 30 per-unit slots keyed by id, four per-party-member
 * fallback tables and one default table, reached through the static btlMotInfoMan. Init must run
 * before any Set or BuildDefMotInfo, because loading fills objects that Init allocates instead of
 * creating new ones. BuildDefMotInfo fills the fallback and default tables, while SetFromBGInfo,
 * Set and Copy fill slots. SearchActID finds an action command by trying the unit's own table,
 * then a fallback table picked from the id, then the default.
 */
using Debug = cpp.Debug;
using System.Runtime.CompilerServices;
using UnityEngine;
public static class btl_motinfo
{
	public const string BTL_DEF_MOTINFO_PACK_FILEPATH = "bin/def_motinfo2_jp.pak";
	public const string BTL_DEF_MOTINFO_PACK_FILEPATH_US = "bin/def_motinfo2_us.pak";
	public static CBattleMotionInfoManager btlMotInfoMan;
	public static string GetDefMotInfoPackFilePath()
	{
		string[] array = new string[]
		{
			BTL_DEF_MOTINFO_PACK_FILEPATH,
			BTL_DEF_MOTINFO_PACK_FILEPATH_US
		};
		// Language code 0 picks the first path; any other code picks the second, and a negative
		// one does too because the cast to uint makes it large.
		if ((uint)lang_func.GetLanguageCode() >= 1u)
		{
			return array[1];
		}
		return array[0];
	}
}
public class CBattleMotionInfoManager
{
	private const int BTL_MOT_INFO_NUM = 30;
	private BTL_MOTION_INFO m_def_motinfo;
	/// <summary>
	/// A value below zero marks a free slot; Init and Delete store -1.
	/// </summary>
	private int[] m_unique_id = new int[30];
	private BTL_MOTION_INFO[] m_btl_motinfo = new BTL_MOTION_INFO[30];
	private BTL_MOTION_INFO[] m_pc_motinfo = new BTL_MOTION_INFO[4];
	/// <summary>
	/// Tries two keys: slot ids against the id mapped by CheckPCUnitID, then each table's own id
	/// against the raw id. If neither matches, it returns the default table when use_def is set and
	/// null otherwise, so callers compare with m_def_motinfo to tell a real hit from the fallback.
	/// </summary>
	public BTL_MOTION_INFO Search(int unique_id, bool use_def = true)
	{
		int pc_unit_id = btl_ext_func.CheckPCUnitID(unique_id);
		for (int i = 0; i < 30; i++)
		{
			if (this.m_unique_id[i] >= 0)
			{
				if (this.m_unique_id[i] == pc_unit_id)
				{
					return this.m_btl_motinfo[i];
				}
			}
		}
		foreach (BTL_MOTION_INFO info in this.m_btl_motinfo)
		{
			if (info != null)
			{
				if (info.id == unique_id)
				{
					return info;
				}
			}
		}
		if (use_def)
		{
			return this.m_def_motinfo;
		}
		return null;
	}
	public BIC_COMMAND SearchActID(int unique_id, ACTION_LIST_E action_id)
	{
		BTL_MOTION_INFO info = this.Search(unique_id, true);
		if (info == null)
		{
			return null;
		}
		// Plain attacks become unit-specific attacks. Ids outside 100..999 are mapped by the
		// CheckPCUnitID result: 13 turns ATTACK into ATTACK_BOOMERANG, and results with no case
		// become ATTACK. Ids in 100..999 take the normal-attack id from the battle action
		// parameters when those exist.
		if (action_id == ACTION_LIST_E.ATTACK || action_id == ACTION_LIST_E.ATTACK_2 || action_id == ACTION_LIST_E.CONFUSE_P || action_id == ACTION_LIST_E.CONFUSE_M)
		{
			if (unique_id < 100 || 1000 <= unique_id)
			{
				int pc_unit_id = btl_ext_func.CheckPCUnitID(unique_id);
				switch (pc_unit_id)
				{
				case 13:
					action_id = ACTION_LIST_E.ATTACK_BOOMERANG;
					break;
				case 24:
					action_id = ACTION_LIST_E.ATTACK_TEKKYUU_ALL;
					break;
				case 31:
					action_id = ACTION_LIST_E.ATTACK_WHIP_ALL;
					break;
				default:
					action_id = ACTION_LIST_E.ATTACK;
					break;
				}
			}
			else
			{
				BTL_MOTION_PARAM battleActionParam = dq_battle_data.btlActParam.GetBattleActionParam(unique_id);
				if (battleActionParam != null)
				{
					action_id = (ACTION_LIST_E)battleActionParam.GetNormalAttackID();
				}
			}
		}
		if (info != null)
		{
			BIC_COMMAND command = info.Search(action_id);
			if (command != null)
			{
				return command;
			}
		}
		info = null;
		// Picks a fallback party table from the id: 0, 1000 or 10..19 give entry 0, 1, 1001 or
		// 20..29 give entry 1, and so on up to entry 3. For example, 25/10 = 2 gives entry 1.
		// Other ids, such as 5, go straight to the default table.
		if (unique_id == 0 || unique_id == 1000 || unique_id / 10 == 1)
		{
			info = this.m_pc_motinfo[0];
		}
		else if (unique_id == 1 || unique_id == 1001 || unique_id / 10 == 2)
		{
			info = this.m_pc_motinfo[1];
		}
		else if (unique_id == 2 || unique_id == 1002 || unique_id / 10 == 3)
		{
			info = this.m_pc_motinfo[2];
		}
		else if (unique_id == 3 || unique_id == 1003 || unique_id / 10 == 4)
		{
			info = this.m_pc_motinfo[3];
		}
		if (info != null)
		{
			BIC_COMMAND pc_command = info.Search(action_id);
			if (pc_command != null)
			{
				return pc_command;
			}
		}
		info = this.m_def_motinfo;
		if (info != null)
		{
			BIC_COMMAND def_command = info.Search(action_id);
			if (def_command != null)
			{
				return def_command;
			}
		}
		return null;
	}
	/// <summary>
	/// If a non-default table is already found for the id, it is returned unchanged. Otherwise the
	/// bytes are parsed into the preallocated object of the first free slot, and the method returns
	/// null.
	/// </summary>
	public BTL_MOTION_INFO Set(int unique_id, BytePtr buff, int size)
	{
		BTL_MOTION_INFO info = this.Search(unique_id, true);
		if (info != null && info != this.m_def_motinfo)
		{
			return info;
		}
		int slot = 0;
		while (slot < 30 && this.m_unique_id[slot] >= 0)
		{
			slot++;
		}
		BytePtr rawData = buff;
		this.m_btl_motinfo[slot].Load(ref rawData);
		this.m_unique_id[slot] = unique_id;
		BattleDebug.Log(string.Format("CBattleMotionInfoManager: Set() : ID = {0}\n", unique_id));
		return null;
	}
	/// <summary>
	/// Works like the pack overload, but copies an existing table's fields into the free slot's
	/// object.
	/// </summary>
	public BTL_MOTION_INFO Set(int unique_id, BTL_MOTION_INFO buff)
	{
		BTL_MOTION_INFO info = this.Search(unique_id, true);
		if (info != null && info != this.m_def_motinfo)
		{
			return info;
		}
		int slot = 0;
		while (slot < 30 && this.m_unique_id[slot] >= 0)
		{
			slot++;
		}
		this.m_btl_motinfo[slot].Copy(buff);
		this.m_unique_id[slot] = unique_id;
		BattleDebug.Log("CBattleMotionInfoManager::Set() : ID " + unique_id + "\n");
		return null;
	}
	/// <summary>
	/// Stores the given object itself and keys the slot by info.id, with no check for an existing
	/// entry.
	/// </summary>
	public BTL_MOTION_INFO Set(BTL_MOTION_INFO info)
	{
		int slot = 0;
		while (slot < 30 && this.m_unique_id[slot] >= 0)
		{
			slot++;
		}
		this.m_btl_motinfo[slot] = info;
		this.m_unique_id[slot] = info.id;
		BattleDebug.Log(string.Format("CBattleMotionInfoManager: Set() : ID = {0}\n", info.id));
		return null;
	}
	/// <summary>
	/// Returns how many packs were found and passed to Set; a null addr gives 0.
	/// </summary>
	public int SetFromBGInfo(int unit_id, BytePtr addr)
	{
		if (addr.isNull)
		{
			return 0;
		}
		bool has_own_id = false;
		int count = 0;
		// The first pass only checks whether any of motinfo0..7.bin begins with unit_id. The
		// leading int32 of each pack is its id.
		for (int i = 0; i < 8; i++)
		{
			string packFileName = string.Format("motinfo{0}.bin", i);
			int pack_size;
			BytePtr pack = @file.GetPackFile(addr, packFileName, out pack_size);
			if (!pack.isNull)
			{
				int pack_id = pack.PeekInt32();
				if (unit_id == pack_id)
				{
					has_own_id = true;
				}
			}
		}
		int main_size;
		BytePtr main_pack = @file.GetPackFile(addr, "motinfo.bin", out main_size);
		if (!main_pack.isNull)
		{
			// If a numbered pack claims unit_id, the main pack is filed under its own leading id
			// so the numbered pack can take unit_id. For example, unit 1005 with motinfo2.bin
			// starting with 1005 puts motinfo2.bin under 1005. Set keeps the first registration,
			// so this order decides which table wins.
			if (!has_own_id)
			{
				this.Set(unit_id, main_pack, main_size);
			}
			else
			{
				int main_id = main_pack.PeekInt32();
				this.Set(main_id, main_pack, main_size);
			}
			count++;
		}
		for (int j = 0; j < 8; j++)
		{
			string packFileName = string.Format("motinfo{0}.bin", j);
			int pack_size;
			BytePtr pack = @file.GetPackFile(addr, packFileName, out pack_size);
			if (!pack.isNull)
			{
				int pack_id = pack.PeekInt32();
				// Registers through the static manager, not through this instance.
				btl_motinfo.btlMotInfoMan.Set(pack_id, pack, pack_size);
				count++;
			}
		}
		return count;
	}
	/// <summary>
	/// If src_unit_id has no table, Search returns the default table, and the default's contents
	/// are copied under unit_id.
	/// </summary>
	public void Copy(int unit_id, int src_unit_id)
	{
		BTL_MOTION_INFO info = this.Search(src_unit_id, true);
		if (info == null)
		{
			return;
		}
		this.Set(unit_id, info);
	}
	public void Init()
	{
		for (int i = 0; i < 30; i++)
		{
			this.m_unique_id[i] = -1;
			this.m_btl_motinfo[i] = new BTL_MOTION_INFO();
		}
		for (int j = 0; j < 4; j++)
		{
			this.m_pc_motinfo[j] = new BTL_MOTION_INFO();
		}
		this.m_def_motinfo = new BTL_MOTION_INFO();
	}
	/// <summary>
	/// Drops every table. Init must run again before Set or BuildDefMotInfo, since both write into
	/// existing slot objects.
	/// </summary>
	public void Delete()
	{
		for (int i = 0; i < 30; i++)
		{
			this.m_unique_id[i] = -1;
		}
		for (int j = 0; j < 30; j++)
		{
			this.m_btl_motinfo[j] = null;
		}
		for (int k = 0; k < 4; k++)
		{
			this.m_pc_motinfo[k] = null;
		}
		this.m_def_motinfo = null;
	}
	/// <summary>
	/// Ids below 4 go through CheckPCUnitID, the same key Search uses for slots. Each matching slot
	/// is freed and its table id set to -1 so Search's second loop skips it, but the object is kept
	/// for reuse.
	/// </summary>
	public void Delete(int unique_id)
	{
		int id = unique_id;
		if (unique_id < 4)
		{
			id = btl_ext_func.CheckPCUnitID(id);
		}
		for (int i = 0; i < 30; i++)
		{
			if (this.m_unique_id[i] >= 0)
			{
				if (this.m_unique_id[i] == id)
				{
					this.m_btl_motinfo[i].id = -1;
					this.m_unique_id[i] = -1;
				}
			}
		}
	}
	public void DebugOutput()
	{
	}
	/// <summary>
	/// Loads def_motinfo.bin into the default table and each MOTINFO_XX_BIN entry into the party
	/// table with the same index. That list must not be longer than four. Packs that are missing
	/// leave their tables as Init built them.
	/// </summary>
	public void BuildDefMotInfo()
	{
		string defMotInfoPackFilePath = btl_motinfo.GetDefMotInfoPackFilePath();
		BG_READ_INFO readBGFile = @file.GetReadBGFile(defMotInfoPackFilePath);
		Debug.AssertMsg(readBGFile != null, string.Format("CBattleMotionInfoManager.BuilDefMotInfo: wrong path is \"{0}\"", defMotInfoPackFilePath), new object[0]);
		int pSize;
		BytePtr pack;
		BytePtr def_pack = pack = @file.GetPackFile(readBGFile.adr, "def_motinfo.bin", out pSize);
		if (!def_pack.isNull)
		{
			BytePtr rawData = pack;
			this.m_def_motinfo.Load(ref rawData);
		}
		for (int i = 0; i < btl_file.MOTINFO_XX_BIN.Length; i++)
		{
			BytePtr pc_pack = pack = @file.GetPackFile(readBGFile.adr, btl_file.MOTINFO_XX_BIN[i], out pSize);
			if (!pc_pack.isNull)
			{
				BytePtr rawData2 = pack;
				this.m_pc_motinfo[i].Load(ref rawData2);
			}
		}
	}
}
