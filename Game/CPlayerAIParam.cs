/*
 * Keeps per-battle AI bookkeeping for four character slots, ids 0 to 3. Each slot has three
 * counters and a list of the actions the AI chose. Every method ignores an id outside that range,
 * and the getters then return 0 or NONE instead. InitBattle empties the lists and zeroes all
 * counters. Apart from that, only ResetEffectiveSukaraCount clears anything, and only for one
 * slot's Sukara counter.
 */
using System.Collections.Generic;

public class CPlayerAIParam
{
	private const int AI_COMMAND_HISTORY_NUM = 0x10;
	/// <summary>
	/// One action list per character slot, indexed by chara_id; AddAICommandHistory appends, so the
	/// newest action is always last.
	/// </summary>
	private List<ACTION_LIST_E>[] AICommandHistory = mg_memory.NEW_TABLE<List<ACTION_LIST_E>>(null, 4);
	/// <summary>
	/// Per-slot counters, four entries each to match ids 0 to 3.
	/// </summary>
	private int[] EffectiveBikiruCount = new int[4];
	private int[] EffectiveRukaniCount = new int[4];
	private int[] EffectiveSukaraCount = new int[4];

	public CPlayerAIParam()
	{
	}

	public void AddEffectiveBikiruCount(int chara_id)
	{
		// Ids outside 0 to 3 are dropped silently so the array index never goes out of range.
		if (chara_id < 0 || chara_id > 0x3)
		{
			return;
		}
		this.EffectiveBikiruCount[chara_id]++;
	}

	public void AddEffectiveRukaniCount(int chara_id)
	{
		if (chara_id < 0 || chara_id > 0x3)
		{
			return;
		}
		this.EffectiveRukaniCount[chara_id]++;
	}

	public void AddEffectiveSukaraCount(int chara_id)
	{
		if (chara_id < 0 || chara_id > 0x3)
		{
			return;
		}
		this.EffectiveSukaraCount[chara_id]++;
	}

	public int GetEffectiveBikiruCount(int chara_id)
	{
		return (chara_id >= 0 && chara_id <= 0x3) ? this.EffectiveBikiruCount[chara_id] : 0;
	}

	public int GetEffectiveRukaniCount(int chara_id)
	{
		return (chara_id >= 0 && chara_id <= 0x3) ? this.EffectiveRukaniCount[chara_id] : 0;
	}

	public int GetEffectiveSukaraCount(int chara_id)
	{
		return (chara_id >= 0 && chara_id <= 0x3) ? this.EffectiveSukaraCount[chara_id] : 0;
	}

	/// <summary>
	/// Only the Sukara counter has a per-slot reset; the other two counters are cleared by
	/// InitBattle alone.
	/// </summary>
	public void ResetEffectiveSukaraCount(int chara_id)
	{
		if (chara_id < 0 || chara_id > 0x3)
		{
			return;
		}
		this.EffectiveSukaraCount[chara_id] = 0;
	}

	public void AddAICommandHistory(int chara_id, ACTION_LIST_E action_id)
	{
		if (chara_id < 0 || chara_id > 0x3)
		{
			return;
		}
		this.AICommandHistory[chara_id].Add(action_id);
	}

	/// <summary>
	/// Counts back from the newest entry, so no 0 is the latest action. With three entries, no 0
	/// reads index 2, no 1 reads index 1, and no 3 or more returns NULL. A bad chara_id returns
	/// NONE instead, so callers can tell the two cases apart.
	/// </summary>
	public ACTION_LIST_E GetAICommandHistory(int chara_id, int no)
	{
		if (chara_id < 0 || chara_id > 0x3)
		{
			return ACTION_LIST_E.NONE;
		}
		if (this.AICommandHistory[chara_id].Count <= no)
		{
			return ACTION_LIST_E.NULL;
		}
		int num = this.AICommandHistory[chara_id].Count - 1 - no;
		return this.AICommandHistory[chara_id][num];
	}

	public void InitBattle()
	{
		for (int i = 0; i < this.AICommandHistory.Length; i++)
		{
			this.AICommandHistory[i].Clear();
			// TrimExcess after Clear releases each list's spare capacity as well as its contents.
			this.AICommandHistory[i].TrimExcess();
		}
		for (int j = 0; j < this.EffectiveBikiruCount.Length; j++)
		{
			this.EffectiveBikiruCount[j] = 0;
		}
		for (int k = 0; k < this.EffectiveRukaniCount.Length; k++)
		{
			this.EffectiveRukaniCount[k] = 0;
		}
		for (int l = 0; l < this.EffectiveSukaraCount.Length; l++)
		{
			this.EffectiveSukaraCount[l] = 0;
		}
	}

	public void InitTurn(ACTION_CHAR_LIST action_char_list)
	{
	}
}
