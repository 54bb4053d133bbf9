/*
 * Keeps villager NPC state cells in two tables and addresses them as one sequence. The main table
 * holds vill_manager.VILLAGE_NPC_NUM cells and comes from AssignMemory; the optional sub table is
 * sized by AssignSubNpcInfo. Positions below VILLAGE_NPC_NUM hit the main table and later
 * positions hit the sub table. EntryVillager hands out the first cell whose unique ID is negative
 * and bumps the shared counter that bounds the positional lookups and scans. The other accessors
 * find a cell by unique ID or character ID with a linear scan, and return -1, 0, null or false
 * when nothing matches. Initialize resets cells in place, while InitAll drops the main table, so
 * AssignMemory must run again before lookups succeed.
 */
using System;
using UnityEngine;

public class CVillagerManager: CppClass {
	private int npc_offset;  // 村人情報のオフセット
	/// <summary>
	/// Counts cells handed out by EntryVillager from either table. GetVillagerTotal returns it, so
	/// it bounds positional ids across both tables.
	/// </summary>
	private int m_villager_info_num;  // 読み込んだ村人数
	private CVillage_load_stateinfo[] m_villager_info; // 読み込んだ村人情報を納めた配列
	/// <summary>
	/// Capacity of the sub table as set by AssignSubNpcInfo, not a count of used cells.
	/// EntryVillager scans this many sub cells.
	/// </summary>
	private int m_villager_info_num_sub;  // 読み込んだ村人数
	private CVillage_load_stateinfo[] m_villager_info_sub; // 読み込んだ村人情報を納めた配列
	private bool m_pause_script;  // 全員のスクリプトのポーズ


	public CVillagerManager() {
	}


	//
	// ＮＰＣ情報を得る(月花対応)
	//
	public CVillage_load_stateinfo GetVillagerInfo(int id) {
		// Valid ids run from 0 to GetVillagerTotal()-1 across both tables. A negative or larger
		// id, or an unallocated main table, gives null.
		if(m_villager_info == null || id < 0 || GetVillagerTotal() <= id) {
			return null;
		}
		
		if(id < vill_manager.VILLAGE_NPC_NUM) {
			return m_villager_info[id];
		}
		
		// With VILLAGE_NPC_NUM at 32, id 33 maps to sub cell 1.
		return m_villager_info_sub[id - vill_manager.VILLAGE_NPC_NUM];
	}


	//
	// ＮＰＣ情報を得る(キャラＩＤ指定)
	//
	public CVillage_load_stateinfo GetVillagerInfoCharaID(int charaid) {
		if(m_villager_info == null) {
			return null;
		}
		
		// Walks the first GetVillagerTotal() positions across both tables in order and returns the
		// first match, so a duplicated character ID yields the earlier cell.
		for(int i = 0; i < GetVillagerTotal(); i++) {
			if(i < vill_manager.VILLAGE_NPC_NUM) {
				if(m_villager_info[i].vls_chara_id == charaid) {
					return m_villager_info[i];
				}
			} else {
				if(m_villager_info_sub[i - vill_manager.VILLAGE_NPC_NUM].vls_chara_id == charaid) {
					return m_villager_info_sub[i - vill_manager.VILLAGE_NPC_NUM];
				}
			}
		}
		return null;
	}


	//
	// ＮＰＣ情報を得る(ユニークＩＤ指定)
	//
	public CVillage_load_stateinfo GetVillagerInfoUniqueID(int unique_id) {
		if(m_villager_info == null) {
			return null;
		}
		
		for(int i = 0; i < GetVillagerTotal(); i++) {
			if(i < vill_manager.VILLAGE_NPC_NUM) {
				if(m_villager_info[i].vls_unique_id == unique_id) {
					return m_villager_info[i];
				}
			} else {
				if(m_villager_info_sub[i - vill_manager.VILLAGE_NPC_NUM].vls_unique_id == unique_id) {
					return m_villager_info_sub[i - vill_manager.VILLAGE_NPC_NUM];
				}
			}
		}
		return null;
	}


	//
	// ＮＰＣの新規追加と利用可能なセルの確保
	//
	public CVillage_load_stateinfo EntryVillager() {
		if(m_villager_info == null) {
			return null;
		}
		
		for(int i = 0; i < vill_manager.VILLAGE_NPC_NUM; i++) {
			if(m_villager_info[i].vls_unique_id < 0) {
				// The cell is only counted here, not marked. It stays free to later calls until
				// the caller gives it a non-negative unique ID.
				m_villager_info_num++;
				return m_villager_info[i];
			}
		}
		
		for(int i = 0; i < m_villager_info_num_sub; i++) {
			if(m_villager_info_sub[i].vls_unique_id < 0) {
				m_villager_info_num++;
				return m_villager_info_sub[i];
			}
		}
		
		return null;
	}


	//
	// 管理しているＮＰＣの数を得る
	//
	public int GetVillagerNum() {
		return m_villager_info_num;
	}


	//
	// 管理しているＮＰＣの数を得る
	//
	public int GetVillagerNumSub() {
		return m_villager_info_num_sub;
	}


	//
	// 管理しているＮＰＣの総数を得る
	//
	public int GetVillagerTotal() {
		// Equals GetVillagerNum. The sub capacity is not added, because entries from both tables
		// share one counter.
		return GetVillagerNum ();
	}


	//
	// 指定したタイプのキャラの数を得る
	//
	public int CountVillager(int type) {
		int n = 0;
		
		for(int i = 0; i < m_villager_info_num; i++) {
			CVillage_load_stateinfo info = GetVillagerInfo(i);
			if(info == null) {
				continue;
			}
			if(info.IsCharaType() == type) {
				n++;
			}
		}
		return n;
	}


	//
	// ユニークＩＤからシーンＩＤを得る
	//
	public int GetSceneCharaID(int unique_id) {
		CVillage_load_stateinfo info = GetVillagerInfoUniqueID(unique_id);
		if(info == null) {
			return -1;
		}
		return info.vls_chara_id;
	}


	//
	// NPC INFOのオフセットを設定
	//
	public void SetNPCOffset(int off) {
		this.npc_offset = off;
	}


	//
	// NPC INFOのオフセットを返す
	//
	public int GetNPCOffset() {
		return npc_offset;
	}


	//
	// NPC INFOのパーティ参加情報を返す
	//
	public Boolean CheckPartyNPC(int chara_id) {
		CVillage_load_stateinfo info = GetVillagerInfoCharaID(chara_id);
		// Tests bit NPC_ATTRIB_PARTYENABLE (1) of the attribute byte: an npc_attrib of 3 passes
		// and 2 does not.
		if(info != null && 0 != (info.GetCharaAttrib() & vill_manager.NPC_ATTRIB_PARTYENABLE)) {
			return true;
		}

		return false;
	}


	//
	// 指定ポイントとの距離
	//
	public float GetDistVillagerToPoint(int chara_id, Vector3 pos) {
		// 有効性チェック
		CVillage_load_stateinfo info = GetVillagerInfoCharaID(chara_id);
		// An unknown character ID gives distance 0, so callers cannot tell a missing NPC from one
		// standing at pos.
		if(info == null) {
			return 0.0f;
		}
		if(chara_id < 0) {
			return 0.0f;
		}

		return mg_calc.mgDistVector(info.m_pos, pos);
	}


	//
	// ＮＰＣの状態をセット
	//
	public void SetVillagerAction(int unique_id, int action)
	{
		CVillage_load_stateinfo info = GetVillagerInfoUniqueID(unique_id);
		if(info != null) {
			info.script.action = action;
		}
	}


	//
	// ＮＰＣの状態を取得
	//
	public int GetVillagerAction(int unique_id)
	{
		CVillage_load_stateinfo info = GetVillagerInfoUniqueID(unique_id);
		if(info != null) {
			return info.script.action;
		}

		return -1;
	}


	//
	// キャラＩＤからユニークＩＤへの変換
	//
	public int ConvertCharaIDtoUniqueID(int chara_id)
	{
		CVillage_load_stateinfo info = GetVillagerInfoCharaID(chara_id);
		if(info != null) {
			return info.vls_unique_id;
		}
		return -1;
	}


	//
	// トーク回数を設定
	//
	public void SetVillagerTalkCnt(int unique_id, int cnt)
	{
		CVillage_load_stateinfo info = GetVillagerInfoUniqueID(unique_id);
		if(info != null) {
			info.script.talk_cnt = cnt;
		}
	}


	//
	// トーク回数を取得
	//
	public int GetVillagerTalkCnt(int unique_id)
	{
		CVillage_load_stateinfo info = GetVillagerInfoUniqueID(unique_id);
		if(info != null) {
			return info.script.talk_cnt;
		}

		// A missing NPC reads as zero talks, unlike the -1 that the action, program and sound
		// getters return.
		return 0;
	}


	//
	// ＮＰＣのスクリプトID取得
	//
	public int GetVillagerProgNo(int unique_id)
	{
		int script_id = -1;

		CVillage_load_stateinfo info = GetVillagerInfoUniqueID(unique_id);
		if(info != null) {
			script_id = info.spt_progno;
		}

		return script_id;
	}


	//
	// ＮＰＣのメッセージSE取得
	//
	public int GetVillagerMessageSe(int unique_id)
	{
		int message_se = -1;

		CVillage_load_stateinfo info = GetVillagerInfoUniqueID(unique_id);
		if(info != null) {
			message_se = info.mes_se;
		}

		return message_se;
	}


	//
	// 村人スクリプトの一時停止
	//
	public void PauseScript()
	{
		m_pause_script = true;
	}


	//
	// 村人スクリプトの再開
	//
	public void PlayScript()
	{
		m_pause_script = false;
	}


	//
	// 村人スクリプトを止めているか、現在のステータスを返す
	//
	public bool IsPauseScript()
	{
		return m_pause_script;
	}


	//
	// サブキャラは別に初期化
	//
	public void InitSubNpcInfo()
	{
		m_villager_info_sub = null;
		m_villager_info_num_sub = 0;
	}


	//
	// サブキャラは別にスタック
	//
	public void AssignSubNpcInfo(mgCStack stack, int num)
	{
		// Replaces any previous sub table with num fresh cells. The entry counter is left
		// unchanged.
		m_villager_info_sub = mg_memory.NEW_TABLE<CVillage_load_stateinfo>(null, num);
		m_villager_info_num_sub = num;
	}


	//
	// キャラクタ本体の足元ポリゴンを取りに行く
	//
	public CCPoly GetFootPolyNPC(int chara_id)
	{
		CVillage_load_stateinfo vlsi = GetVillagerInfoCharaID(chara_id);
		if(vlsi != null)
		{
			return vlsi.fpoly;
		}

		return null;
	}


	//
	// メモリ確保
	//
	public void AssignMemory(mgCStack stack)
	{
		// Creates VILLAGE_NPC_NUM (32) cells. Until this runs, every lookup and EntryVillager
		// return null.
		m_villager_info = mg_memory.NEW_TABLE<CVillage_load_stateinfo>(null, vill_manager.VILLAGE_NPC_NUM);
	}


	//
	// 村人管理のリセット
	//
	public void Initialize() {
		npc_offset = 0;

		m_villager_info_num = 0;
		if(m_villager_info != null) {
			for(int i = 0; i < vill_manager.VILLAGE_NPC_NUM; i++) {
				m_villager_info[i].Initialize();
			}
		}

		InitSubNpcInfo();
	}


	//
	// 村人管理の完全リセット
	//
	public void InitAll() {
		npc_offset = 0;
		
		m_villager_info_num = 0;
		// Unlike Initialize, this drops the main table itself, so AssignMemory is needed again.
		m_villager_info = null;
		
		InitSubNpcInfo();
	}
}
