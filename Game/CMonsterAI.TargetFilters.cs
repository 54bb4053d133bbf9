/*
 * Narrows a battle AI's candidate target list and then picks a target from what is left. Each node
 * in the list under m_head carries a mark flag. _2ndchk_Init stores the acting character and marks
 * every eligible node. The _erase filters then clear the marks that fail one test each, copying
 * the old flag into mark_prev so that _undoMarks can roll back the latest filter, and they rebuild
 * the per-group counts in m_cChar. The counting helpers read those counts for the side that
 * _getSide reports, and the _choose helpers write the result into the owner's ai_params.
 */
using UnityEngine;

public partial class CMonsterAI : CppClass
{
	// よびかけるの判定
	protected bool _2ndchk_yobi_doushu_C_forNK()
	{
		// Only the action id is read through this alias; the other locals copy the owner's unit
		// and group identity for the CanCallMonsters call below.
		BTL_AI_PARAM	pAi = (m_pOwn.ai_params); // ため
		ACTION_LIST_E	action_id = pAi.action_id;
		int		unit_id = m_pOwn.unit_id;
		GROUP_ID	group_id = m_pOwn.group_id;
		int		group_list_id = m_pOwn.group_list_id;
		// Stays true unless monster data is present and its intelligence is 0. The same value is
		// passed for both flag arguments of CanCallMonsters.
		bool b_need_magic = true;
		{ // データ参照
			if (m_pOwn.ai_params.p_monster_data != null
				&& m_pOwn.ai_params.p_monster_data.intelligence == 0)
			{
				b_need_magic = false;
			}
		} 
		// 引数なしのは味方召喚専用で、敵を召喚することはありえません
		{ // とりあえず相手召喚は１体
			// CountUnit fills this array, which is read below by indexing with the owner's
			// group_id, so it has one slot for each of the six group indices.
			int[] cMonster = new int[6];
			dq_battle.btlChrMan.CountUnit(unit_id, cMonster, true, false, true, -1, false);
			// Room left in the owner's group, capped at 8 and never negative. With 5 units already
			// present, the room is 3; with 9 present, it clamps to 0.
			int sisenCanSummon = 8 - cMonster[(int)group_id];
			if (sisenCanSummon < 0) sisenCanSummon = 0;

			// 召喚数
			int summonCount = m_pOwn.ai_params.p_action_data.general_parameter[0];
			// The action's first general parameter is the target head count, minus the units
			// already present. For example, a parameter of 4 with 2 present asks for 2. A
			// parameter of 10 with 5 present asks for 5, but the room of 3 then caps it at 3.
			int spellSummonCount = summonCount - cMonster[(int)group_id];
			if (spellSummonCount < 0) spellSummonCount = 0;

			if (spellSummonCount > sisenCanSummon)
			{
				spellSummonCount = sisenCanSummon;
			}

			if (spellSummonCount >= 1)
			{
				// One call entry for the owner's own unit id with the computed count. The check
				// passes only if CanCallMonsters reports at least one unit callable.
				CALL_UNIT_INFO[]	pInfo = new CALL_UNIT_INFO[1];
				pInfo[0] = new CALL_UNIT_INFO(m_pOwn.unit_id, GROUP_ID.NONE, spellSummonCount, false, false, 0, null);

				int _count = CanCallMonsters(action_id, unit_id, group_id, group_list_id, 1, pInfo, b_need_magic, b_need_magic);

				return _count > 0;
			}
		}

		// Reached when the capped count is 0, either because the group is full or because it
		// already holds the requested number.
		return false;
	}


	// めだぱにされる判定
	protected bool _2ndchk_medapanima_forN()
	{
		// Both variants reuse the medapani check for the matching direction.
		return _2ndchk_medapani_forM_forN();
	}
	protected bool _2ndchk_medapanima_forK()
	{
		return _2ndchk_medapani_forM_forK();
	}
	// まほあげる判定
	protected bool _2ndchk_mahoageru_forNK()
	{
		// 自分にのみ
		if (m_pOwn.GetMp() > 0)
		{
			// 味方側だけにしぼる
			_eraseDeadTargetSide();

			// mpMax holds the largest MP shortfall (max minus current) found so far, and
			// pMaxMpChar holds the node that owns it.
			int	mpMax = 0;
			ACTION_CHAR_LIST		pMaxMpChar = null;
			{ // 残りMP数が最も多い味方の選択
				ACTION_CHAR_LIST  p = (m_head);
				// The owner is unmarked, and so is anyone already at full MP. When a strictly
				// larger shortfall appears, its group is written as the target and the previous
				// best loses its mark. Nodes with a smaller shortfall than the current best keep
				// their mark. For example, shortfalls of 10, 30 and 20 in that order: 10 is
				// unmarked when 30 wins, 20 stays marked, and the target is the 30. On a tie, the
				// first node is kept.
				while (p.nextQueue != null)
				{
					p = p.nextQueue;
					if (p.priorityQueue == 0xffff)	break;
					if (p.mark == false)	continue;
					if (p.pCharInfo == m_pOwn) { p.mark = false; continue; }
					int	mpDif = p.pCharInfo.GetMpMax() - p.pCharInfo.GetMp();
					if (mpDif <= 0) { p.mark = false; continue; }
					if (mpMax < mpDif)
					{
						mpMax = mpDif;

						m_pOwn.ai_params.target_group_id = p.pCharInfo.group_id;
						m_pOwn.ai_params.target_group_list_id = p.pCharInfo.group_list_id;

						if (pMaxMpChar != null)
							pMaxMpChar.mark = false;
						pMaxMpChar = p;
					}
				}
			} 
			// True only when the owner has MP and some other marked character is below its MP
			// maximum. target_group_id has then been set.
			if (mpMax > 0)
			{
				return true;
			}
		}
		return false;
	}

	// ぺすかとーれ判定
	protected bool _2ndchk_pesukatore_forNK()
	{
		// The second check runs only when the first one passes.
		if (_2ndchk_mahokantakei_group())
		{
			return _2ndchk_odorifuuji_forNK();
		}
		return false;
	}

	// こーるどすまいる判定
	protected bool _2ndchk_cold_smile_forNK()
	{
		{ // 生きてる人だけ
			// The filters run in order: keep the living on the target side, drop anyone with the
			// given status bits, then pick a random group. The count check comes first because
			// _chooseRandomGroup divides by the number of groups.
			_eraseDeadTargetSide();
		} 
		{ // 指定の状態にかかっている人は除外する
			_eraseStatusOn(4096L);
		} 
		{ // 残った人からランダムに１人
			if (_getTargetCharCount(CHAR_E.MARK) > 0)
			{
				_chooseRandomGroup();
				return true;
			}
		} 
		return false;
	}

	// どでさスペル判定
	protected bool _2ndchk_dodesugaten_forNK()
	{
		// At a tame level of 2 or less the action targets the owner. Higher levels fail the check.
		if (dq_monster_ai._g_getTameLevel(m_pOwn) <= 2) // 通常３，賢者４，秘伝５
		{
			// とりあえず自分
			_2ndchk_jibun_1();
			return true;
		}
		return false;
	}

	// でぃばいんすペル判定
	protected bool _2ndchk_devine_spell_forNK()
	{
		if (_2ndchk_mahokantakei_1())
		{
			// Drops marked characters that have any of these status bits, then picks a random
			// group from whoever is left.
			_eraseStatusOn(68719476736L);

			{ // 残った人からランダムに１人
				if (_getTargetCharCount(CHAR_E.MARK) > 0)
				{
					_chooseRandomGroup();
					return true;
				}
			} 
			return false;
		}
		return false;
	}

	// 氷と雪の魔人　対策
	protected bool _2ndchk_4tai_gattai_forNK()
	{
		// 0 が本体、1が雪、サムシング、ダークネス

		int	unit_id_0 = m_pOwn.ai_params.p_action_data.general_parameter[0];
		// The four general parameters are monster ids. Each one is converted to a unit id before
		// it is counted.
		int	unit_id_1 = m_pOwn.ai_params.p_action_data.general_parameter[1];
		int	unit_id_2 = m_pOwn.ai_params.p_action_data.general_parameter[2];
		int	unit_id_3 = m_pOwn.ai_params.p_action_data.general_parameter[3];

		int	unit_id_0_safe = dq_battle_data.btlMonsterParam.MonsterIDtoUnitID(unit_id_0);
		int	unit_id_1_safe = dq_battle_data.btlMonsterParam.MonsterIDtoUnitID(unit_id_1);
		int	unit_id_2_safe = dq_battle_data.btlMonsterParam.MonsterIDtoUnitID(unit_id_2);
		int	unit_id_3_safe = dq_battle_data.btlMonsterParam.MonsterIDtoUnitID(unit_id_3);

		// The check passes only when each of the unit ids from parameters 1 to 3 has at least one
		// unit on the field.
		int	c1 = dq_battle.btlChrMan.CountUnit(unit_id_1_safe, null, false, false, false, -1, false);
		int	c2 = dq_battle.btlChrMan.CountUnit(unit_id_2_safe, null, false, false, false, -1, false);
		int	c3 = dq_battle.btlChrMan.CountUnit(unit_id_3_safe, null, false, false, false, -1, false);

		if (c1 >= 1
			&& c2 >= 1
			&& c3 >= 1)
		{
			int[]	pInfo = new int[12];
			pInfo[0] = unit_id_0_safe;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Always rejects the action.
	/// </summary>
	protected bool _2ndchk_not_select()
	{
		return false;
	}

	// ユーティリティ

	protected void _2ndchk_Init(BTL_CHARA_INFO pCharInfo)
	{
		// The owner must be set before marking, because _markAllChar reads the owner's action data
		// to decide whether standby characters stay eligible.
		m_pOwn = pCharInfo;
		_markAllChar();
	}

	/// <summary>
	/// Returns 0 for the heroes side (counter indices 0 and 1) and 1 for the monster side (indices
	/// 2 to 5). The owner's own side is flipped when it aims at enemies. For example, a monster
	/// with direction ENEMY gives 1 ^ 1 = 0, the heroes.
	/// </summary>
	protected int _getSide()	// MARK を現在のどっちがわにのこしたかを返します
	{
		int	own_side;
		if (m_pOwn.group_id == GROUP_ID.HEROES
			|| m_pOwn.group_id == GROUP_ID.NPC)
		{
			own_side = 0;
		}
		else
		{
			own_side = 1;
		}
		if (m_pOwn.ai_params.direction == TARGET_DIR.ENEMY)
		{
			own_side ^= 1;
		}
		return own_side;
	}

	protected void _markAllChar()
	{
		// All three counter arrays are reset here. The filters later rebuild only m_cChar, so
		// m_cCharExist and m_cCharAlive keep the values from this pass.
		for (int i = 0; i < 6; i++)
		{
			m_cChar[i] = 0;
			m_cCharExist[i] = 0;
			m_cCharAlive[i] = 0;
		}
		ACTION_CHAR_LIST pListTop = m_head;
		// m_head is a sentinel with no character of its own. The walk ends at a null link or at a
		// node whose priorityQueue is 0xffff.
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			if (pListTop.killRequest || pListTop.firstPriority)
			{ // かなしみがとーとつに死期をむかえるとあと始末できぬので排除する
				// mark_prev is cleared as well, so that _undoMarks can never bring these nodes
				// back.
				pListTop.mark = pListTop.mark_prev = false;
			}
			else if (pListTop.pCharInfo != null && pListTop.pCharInfo.extinction)
			{ // 全滅または逃げたキャラは排除する
				pListTop.mark = pListTop.mark_prev = false;
			}
			else
			{
				// Bit 1 of the action's specialSelect lets standby characters stay in the
				// candidate set.
				bool bFixStandby = false;
				if (m_pOwn != null
					&& m_pOwn.ai_params.p_action_data != null)
				{ // ** 味方喚びかけ
					ACTION_DATA	e = m_pOwn.ai_params.p_action_data;
					if ((e.specialSelect & 1) != 0)
					{
						bFixStandby = true;
					}
				}
				if (pListTop.pCharInfo != null
					&& pListTop.pCharInfo.is_standby
					&& bFixStandby == false)
				{ // 待機中のキャラも除外する
					pListTop.mark = pListTop.mark_prev = false;
				}
				else if (pListTop.pCharInfo != null && pListTop.pCharInfo.extinction)
				{ // 逃げたキャラは排除する
					pListTop.mark = pListTop.mark_prev = false;
				}
				else
				{
					pListTop.mark = pListTop.mark_prev = true;
					
					// The high byte of priorityQueue is the group index 0 to 5, so 0x0203 counts
					// toward group 2. A node counts as alive if either alive test accepts it.
					m_cChar[pListTop.priorityQueue >> 8]++;
					m_cCharExist[pListTop.priorityQueue >> 8]++;
					if (_isAlivePlayerSide(pListTop) || _isAliveMonsterSide(pListTop))
					{
						m_cCharAlive[pListTop.priorityQueue >> 8]++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Keeps the marked, non-extinct characters that are alive on the side _getSide reports.
	/// m_cChar is recounted from the survivors.
	/// </summary>
	protected void _eraseDeadTargetSide()
	{
		{ // キャラのカウンタクリア
			for (int i = 0; i < 6; i++)
			{
				m_cChar[i] = 0;
			}
		}
		int	own_side = _getSide();

		// MARK からゾンビ以外が攻撃対象の属を排除する
		ACTION_CHAR_LIST pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			// mark_prev is copied before any test, even for nodes that are already unmarked, so
			// _undoMarks restores this exact state.
			pListTop.mark_prev = pListTop.mark;

			if (pListTop.mark == false)
				continue;

			if (pListTop.pCharInfo != null && pListTop.pCharInfo.extinction)
			{ // 全滅または逃げたキャラは排除する
				pListTop.mark = false;
				continue;
			}

			if (own_side == 0)
			{
				if (!_isAlivePlayerSide(pListTop))
				{
					pListTop.mark = false;
					continue;
				}
			}
			else
			{
				if (!_isAliveMonsterSide(pListTop))
				{
					pListTop.mark = false;
					continue;
				}
			}

			m_cChar[pListTop.priorityQueue >> 8]++;
		}
	}

	/// <summary>
	/// The mirror of _eraseDeadTargetSide: it keeps only characters that are dead on the reported
	/// side.
	/// </summary>
	protected void _eraseAliveTargetSide()
	{
		{ // キャラのカウンタクリア
			for (int i = 0; i < 6; i++)
			{
				m_cChar[i] = 0;
			}
		}
		int	own_side = _getSide();

		// MARK から生きているキャラが攻撃対象の属を排除する
		ACTION_CHAR_LIST pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			pListTop.mark_prev = pListTop.mark;

			if (pListTop.mark == false)
				continue;

			if (pListTop.pCharInfo != null && pListTop.pCharInfo.extinction)
			{ // 全滅または逃げたキャラは排除する
				pListTop.mark = false;

				continue;
			}

			if (own_side == 0)
			{
				if (!_isDeadPlayerSide(pListTop))
				{
					pListTop.mark = false;
					continue;
				}
			}
			else
			{
				if (!_isDeadMonsterSide(pListTop))
				{
					pListTop.mark = false;
					continue;
				}
			}

			m_cChar[pListTop.priorityQueue >> 8]++;
		}
	}

	/// <summary>
	/// Keeps everyone on the reported side who passes either the alive test or the dead test for
	/// that side, and drops everyone else.
	/// </summary>
	protected void _eraseTargetSide()
	{
		{ // キャラのカウンタクリア
			for (int i = 0; i < 6; i++)
			{
				m_cChar[i] = 0;
			}
		}
		int	own_side = _getSide();

		// MARK から攻撃対象の属を排除する
		ACTION_CHAR_LIST pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			pListTop.mark_prev = pListTop.mark;

			if (pListTop.mark == false)
				continue;

			if (pListTop.pCharInfo != null && pListTop.pCharInfo.extinction)
			{ // 全滅または逃げたキャラは排除する
				pListTop.mark = false;
				continue;
			}

			if (own_side == 0)
			{
				if (!_isAlivePlayerSide(pListTop) && !_isDeadPlayerSide(pListTop))
				{
					pListTop.mark = false;
					continue;
				}
			}
			else
			{
				if (!_isAliveMonsterSide(pListTop) && !_isDeadMonsterSide(pListTop))
				{
					pListTop.mark = false;
					continue;
				}
			}
			m_cChar[pListTop.priorityQueue >> 8]++;
		}
	}

	/// <summary>
	/// Drops every node in group index iGroup. For example, iGroup 2 removes the nodes whose
	/// priorityQueue is 0x02xx.
	/// </summary>
	protected void _eraseGroup(int iGroup)	// 0:heroes, 1:monster1... 5:monster5
	{
		{ // キャラのカウンタクリア
			for (int i = 0; i < 6; i++)
			{
				m_cChar[i] = 0;
			}
		}

		// MARK から攻撃対象の属を排除する
		ACTION_CHAR_LIST pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			pListTop.mark_prev = pListTop.mark;

			if (pListTop.mark == false)
				continue;

			if (pListTop.pCharInfo != null && pListTop.pCharInfo.extinction)
			{ // 全滅または逃げたキャラは排除する
				pListTop.mark = false;
				continue;
			}

			if (pListTop.priorityQueue >> 8 == iGroup)
			{
				pListTop.mark = false;
				continue;
			}
			m_cChar[pListTop.priorityQueue >> 8]++;
		}
	}

	/// <summary>
	/// Compares character references, so only the owner's own node is dropped. Unlike the other
	/// filters, this one has no extinction test.
	/// </summary>
	protected void _eraseMyself()	// 自分は除去
	{
		{ // キャラのカウンタクリア
			for (int i = 0; i < 6; i++)
			{
				m_cChar[i] = 0;
			}
		}

		// MARK から攻撃対象の属を排除する
		ACTION_CHAR_LIST pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			pListTop.mark_prev = pListTop.mark;

			if (pListTop.mark == false)
				continue;

			if (pListTop.pCharInfo == m_pOwn)
			{
				pListTop.mark = false;
				continue;
			}

			m_cChar[pListTop.priorityQueue >> 8]++;
		}
	}

	/// <summary>
	/// A node is dropped when any bit of the mask is set in its current status. The one exception
	/// is a mask of exactly 2048 on the owner's own node, which stays marked.
	/// </summary>
	protected void _eraseStatusOn(long status)	// 残るのは指定の状態でない人
	{
		{ // キャラのカウンタクリア
			for (int i = 0; i < 6; i++)
			{
				m_cChar[i] = 0;
			}
		}

		// MARK から特定の状態の人を消す
		ACTION_CHAR_LIST pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			pListTop.mark_prev = pListTop.mark;

			if (pListTop.mark == false)
				continue;

			if (pListTop.pCharInfo != null && pListTop.pCharInfo.extinction)
			{ // 全滅または逃げたキャラは排除する
				pListTop.mark = false;
				continue;
			}

			if ((dq_monster_ai._g_getCurrentStatus(pListTop.pCharInfo) & status) != 0)
			{
				if (status == 2048L && pListTop.pCharInfo == m_pOwn)
				{ /* 防いでくれ…　*/
				}
				else
				{
					pListTop.mark = false;
					continue;
				}
			}
			m_cChar[pListTop.priorityQueue >> 8]++;
		}
	}

	/// <summary>
	/// Keeps a node when any bit of the mask is set. A mask with several bits therefore keeps
	/// anyone matching at least one of them.
	/// </summary>
	protected void _eraseStatusOff(long status)	// 残るのは指定の状態になっている人
	{
		{ // キャラのカウンタクリア
			for (int i = 0; i < 6; i++)
			{
				m_cChar[i] = 0;
			}
		}

		// MARK から特定の状態の人だけを残す
		ACTION_CHAR_LIST pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			pListTop.mark_prev = pListTop.mark;

			if (pListTop.mark == false)
				continue;

			if (pListTop.pCharInfo != null && pListTop.pCharInfo.extinction)
			{ // 全滅または逃げたキャラは排除する
				pListTop.mark = false;
				continue;
			}

			if ((dq_monster_ai._g_getCurrentStatus(pListTop.pCharInfo) & status) == 0)
			{
				pListTop.mark = false;
				continue;
			}
			m_cChar[pListTop.priorityQueue >> 8]++;
		}
	}

	protected void _eraseSubstatusOn(int status_id, ACTION_SUBSTATUS_E substatus_id)	// 残るのは指定の状態でない人
	{
		{ // キャラのカウンタクリア
			for (int i = 0; i < 6; i++)
			{
				m_cChar[i] = 0;
			}
		} 
		// Turns the status index into a one-bit mask; for example, status_id 5 gives 32.
		long	cond = ((long)1 << status_id);

		// MARK から特定の状態の人を消す
		ACTION_CHAR_LIST pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			pListTop.mark_prev = pListTop.mark;

			if (pListTop.mark == false)
				continue;

			if (pListTop.pCharInfo != null && pListTop.pCharInfo.extinction)
			{ // 全滅または逃げたキャラは排除する
				pListTop.mark = false;
				continue;
			}

			// A node is dropped only when the status bit is set and the substatus under that
			// status equals substatus_id. Having the status with a different substatus keeps it.
			if ((dq_monster_ai._g_getCurrentStatus(pListTop.pCharInfo) & cond) != 0
				&& dq_monster_ai._g_getCurrentSubstatus(pListTop.pCharInfo, status_id) == substatus_id)
			{
				pListTop.mark = false;
				continue;
			}
			m_cChar[pListTop.priorityQueue >> 8]++;
		}
	}

	protected void _eraseSubstatusOff(int status_id, ACTION_SUBSTATUS_E substatus_id)	// 残るのは指定の状態になっている人
	{
		{ // キャラのカウンタクリア
			for (int i = 0; i < 6; i++)
			{
				m_cChar[i] = 0;
			}
		}
		// Same mask as _eraseSubstatusOn.
		long	cond = ((long)1 << status_id);

		// MARK から特定の状態の人だけを残す
		ACTION_CHAR_LIST pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			pListTop.mark_prev = pListTop.mark;

			if (pListTop.mark == false)
				continue;

			if (pListTop.pCharInfo != null && pListTop.pCharInfo.extinction)
			{ // 全滅または逃げたキャラは排除する
				pListTop.mark = false;
				continue;
			}

			// A node survives only when both tests hold: the status bit is set and the substatus
			// matches.
			if ((dq_monster_ai._g_getCurrentStatus(pListTop.pCharInfo) & cond) == 0)
			{
				pListTop.mark = false;
				continue;
			}
			if (dq_monster_ai._g_getCurrentSubstatus(pListTop.pCharInfo, status_id) != substatus_id)
			{
				pListTop.mark = false;
				continue;
			}
			m_cChar[pListTop.priorityQueue >> 8]++;
		}
	}

	protected void _eraseEndStatusOn(BTL_END_STAT end_status)	// 残るのは指定の状態でない人
	{
		{ // キャラのカウンタクリア
			for (int i = 0; i < 6; i++)
			{
				m_cChar[i] = 0;
			}
		}

		// MARK から特定の状態の人を消す
		ACTION_CHAR_LIST pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			pListTop.mark_prev = pListTop.mark;

			if (pListTop.mark == false)
				continue;

			if (pListTop.pCharInfo != null && pListTop.pCharInfo.extinction)
			{ // 全滅または逃げたキャラは排除する
				pListTop.mark = false;
				continue;
			}

			// Reads ai_params through pCharInfo directly, so every marked node that is not extinct
			// needs a character here.
			if (pListTop.pCharInfo.ai_params.end_status == end_status)
			{
				pListTop.mark = false;
				continue;
			}
			m_cChar[pListTop.priorityQueue >> 8]++;
		}
	}

	protected void _eraseEndStatusOff(BTL_END_STAT end_status)	// 残るのは指定の状態になっている人
	{
		{ // キャラのカウンタクリア
			for (int i = 0; i < 6; i++)
			{
				m_cChar[i] = 0;
			}
		}

		// MARK から特定の状態の人だけを残す
		ACTION_CHAR_LIST pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			pListTop.mark_prev = pListTop.mark;

			if (pListTop.mark == false)
				continue;

			// Keeps only nodes whose end status equals the argument. This filter has no extinction
			// test, so extinct nodes with that end status stay marked.
			if (pListTop.pCharInfo.ai_params.end_status != end_status)
			{
				pListTop.mark = false;
				continue;
			}
			m_cChar[pListTop.priorityQueue >> 8]++;
		}
	}

	protected void _eraseDefenceNoUped()	// 残るのは防御力上げ状態で、まだ上げられる人
	{
		{ // キャラのカウンタクリア
			for (int i = 0; i < 6; i++)
			{
				m_cChar[i] = 0;
			}
		}

		// MARK から特定の状態の人を消す
		ACTION_CHAR_LIST pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			pListTop.mark_prev = pListTop.mark;

			if (pListTop.mark == false)
				continue;

			if (pListTop.pCharInfo != null && pListTop.pCharInfo.extinction)
			{ // 全滅または逃げたキャラは排除する
				pListTop.mark = false;
				continue;
			}

			// A node survives only with this status bit set and defence[0] below defence[1]. For
			// example, {2, 4} is kept and {4, 4} is dropped. A node without the bit is also
			// dropped.
			if ((dq_monster_ai._g_getCurrentStatus(pListTop.pCharInfo) & 8388608L) != 0)
			{
				if (pListTop.pCharInfo.sts_param.defence[0] < pListTop.pCharInfo.sts_param.defence[1])
				{
					// 防御力上げ可
				}
				else
				{
					pListTop.mark = false;
				}
			}
			else
			{
				pListTop.mark = false;
			}
			// Marks were cleared through if and else rather than continue, so the count checks the
			// flag again.
			if (pListTop.mark)
			{
				m_cChar[pListTop.priorityQueue >> 8]++;
			}
		}
	}

	protected void _eraseAgilityNoUped()	// 残るのは素早さ上げ状態で、まだ上げられる人
	{
		{ // キャラのカウンタクリア
			for (int i = 0; i < 6; i++)
			{
				m_cChar[i] = 0;
			}
		}

		// MARK から特定の状態の人を消す
		ACTION_CHAR_LIST pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			pListTop.mark_prev = pListTop.mark;

			if (pListTop.mark == false)
				continue;

			if (pListTop.pCharInfo != null && pListTop.pCharInfo.extinction)
			{ // 全滅または逃げたキャラは排除する
				pListTop.mark = false;
				continue;
			}

			// Same rule as the defence version, using the other status bit and the agility pair.
			// For example, {1, 3} is kept and {3, 3} is dropped.
			if ((dq_monster_ai._g_getCurrentStatus(pListTop.pCharInfo) & 16777216L) != 0)
			{
				if (pListTop.pCharInfo.sts_param.agility[0] < pListTop.pCharInfo.sts_param.agility[1])
				{
					// すばやさ上げ可
				}
				else
				{
					pListTop.mark = false;
				}
			}
			else
			{
				pListTop.mark = false;
			}
			if (pListTop.mark)
			{
				m_cChar[pListTop.priorityQueue >> 8]++;
			}
		}
	}

	protected void _eraseMPZero()	// 残るのはMPが０でない人
	{
		{ // キャラのカウンタクリア
			for (int i = 0; i < 6; i++)
			{
				m_cChar[i] = 0;
			}
		}

		// MARK から特定の状態の人を消す
		ACTION_CHAR_LIST pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			pListTop.mark_prev = pListTop.mark;

			if (pListTop.mark == false)
				continue;

			if (pListTop.pCharInfo != null && pListTop.pCharInfo.extinction)
			{ // 全滅または逃げたキャラは排除する
				pListTop.mark = false;
				continue;
			}

			// Zero or negative MP drops the node.
			if (dq_monster_ai._g_getCurrentMP(pListTop.pCharInfo) <= 0)
			{
				pListTop.mark = false;
				continue;
			}
			m_cChar[pListTop.priorityQueue >> 8]++;
		}
	}

	protected void _eraseDefenceZero()	// 残るのは防御役が０でない人
	{
		{ // キャラのカウンタクリア
			for (int i = 0; i < 6; i++)
			{
				m_cChar[i] = 0;
			}
		}

		// MARK から特定の状態の人を消す
		ACTION_CHAR_LIST pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			pListTop.mark_prev = pListTop.mark;

			if (pListTop.mark == false)
				continue;

			if (pListTop.pCharInfo != null && pListTop.pCharInfo.extinction)
			{ // 全滅または逃げたキャラは排除する
				pListTop.mark = false;
				continue;
			}

			// Zero or negative current defence drops the node.
			if (dq_monster_ai._g_getCurrentDefence(pListTop.pCharInfo) <= 0)
			{
				pListTop.mark = false;
				continue;
			}
			m_cChar[pListTop.priorityQueue >> 8]++;
		}
	}

	protected void _eraseRukaniMax()	// 残るのはルカニの効果が最大(３ターン持続)でない人
	{
		{ // キャラのカウンタクリア
			for (int i = 0; i < 6; i++)
			{
				m_cChar[i] = 0;
			}
		}

		// MARK から特定の状態の人を消す
		ACTION_CHAR_LIST pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			pListTop.mark_prev = pListTop.mark;

			if (pListTop.mark == false)
				continue;

			if (pListTop.pCharInfo != null && pListTop.pCharInfo.extinction)
			{ // 全滅または逃げたキャラは排除する
				pListTop.mark = false;
				continue;
			}

			// A RUKANI spell-defence value of 3 or more drops the node; values from 0 to 2 keep
			// it.
			if (getSpellDefence(pListTop.pCharInfo, SPELL_DEFENCE.RUKANI) >= 3)
			{
				pListTop.mark = false;
				continue;
			}
			m_cChar[pListTop.priorityQueue >> 8]++;
		}
	}

	protected void _eraseDefenceMax()	// 残るのは防御役が最大でない人
	{
		{ // キャラのカウンタクリア
			for (int i = 0; i < 6; i++)
			{
				m_cChar[i] = 0;
			}
		}

		// MARK から特定の状態の人を消す
		ACTION_CHAR_LIST pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			pListTop.mark_prev = pListTop.mark;

			if (pListTop.mark == false)
				continue;

			if (pListTop.pCharInfo != null && pListTop.pCharInfo.extinction)
			{ // 全滅または逃げたキャラは排除する
				pListTop.mark = false;
				continue;
			}

			// Compares against the character's own defence limit, so anyone already at or above
			// that limit is dropped.
			int	maxDefence = _getLimitDefence(pListTop.pCharInfo);
			if (dq_monster_ai._g_getCurrentDefence(pListTop.pCharInfo) >= maxDefence)
			{
				pListTop.mark = false;
				continue;
			}
			m_cChar[pListTop.priorityQueue >> 8]++;
		}
	}

	protected void _eraseAgilityMax()	// 残るのはすばやさが最大でない人
	{
		{ // キャラのカウンタクリア
			for (int i = 0; i < 6; i++)
			{
				m_cChar[i] = 0;
			}
		}

		// MARK から特定の状態の人を消す
		ACTION_CHAR_LIST pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			pListTop.mark_prev = pListTop.mark;

			if (pListTop.mark == false)
				continue;

			if (pListTop.pCharInfo != null && pListTop.pCharInfo.extinction)
			{ // 全滅または逃げたキャラは排除する
				pListTop.mark = false;
				continue;
			}

			// Same rule as _eraseDefenceMax, using the agility limit.
			int	maxAgility = _getLimitAgility(pListTop.pCharInfo);
			if (dq_monster_ai._g_getCurrentAgility(pListTop.pCharInfo) >= maxAgility)
			{
				pListTop.mark = false;
				continue;
			}
			m_cChar[pListTop.priorityQueue >> 8]++;
		}
	}

	protected void _eraseAgilityZero()	// 残るのはすばやさゼロでない人
	{
		{ // キャラのカウンタクリア
			for (int i = 0; i < 6; i++)
			{
				m_cChar[i] = 0;
			}
		}

		// MARK から特定の状態の人を消す
		ACTION_CHAR_LIST pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			pListTop.mark_prev = pListTop.mark;

			if (pListTop.mark == false)
				continue;

			if (pListTop.pCharInfo != null && pListTop.pCharInfo.extinction)
			{ // 全滅または逃げたキャラは排除する
				pListTop.mark = false;
				continue;
			}

			// Zero or negative current agility drops the node.
			if (dq_monster_ai._g_getCurrentAgility(pListTop.pCharInfo) <= 0)
			{
				pListTop.mark = false;
				continue;
			}
			m_cChar[pListTop.priorityQueue >> 8]++;
		}
	}

	/// <summary>
	/// Works in two passes. The first finds the smallest positive HP among marked nodes, starting
	/// from 65536. The second keeps only nodes with exactly that HP. For example, HPs of 30, 12, 12
	/// and 0 give a minimum of 12: both 12s stay, and the 0 and the 30 are dropped. Extinct nodes
	/// are unmarked in the first pass before mark_prev is saved, so _undoMarks will not restore
	/// them.
	/// </summary>
	protected void _eraseHPFine()	// 体力減少カウンタ用(残るのは体力が最も少ない人)
	{
		ACTION_CHAR_LIST pListTop = m_head;
		int	maxHP = 65536;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			if (pListTop.mark == false)
				continue;

			if (pListTop.pCharInfo != null && pListTop.pCharInfo.extinction)
			{ // 全滅または逃げたキャラは排除する
				pListTop.mark = false;
				continue;
			}

			int	damageHP = dq_monster_ai._g_getCurrentHP(pListTop.pCharInfo);
			// Zero HP is skipped when finding the minimum, so characters with no HP never survive
			// unless every HP value matches the starting value.
			if (damageHP > 0 && damageHP < maxHP)
			{
				maxHP = damageHP;
			}
		}

		{ // キャラのカウンタクリア
			for (int i = 0; i < 6; i++)
			{
				m_cChar[i] = 0;
			}
		}

		pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			pListTop.mark_prev = pListTop.mark;

			if (pListTop.mark == false)
				continue;

			if (dq_monster_ai._g_getCurrentHP(pListTop.pCharInfo) != maxHP)
			{
				pListTop.mark = false;
				continue;
			}
			m_cChar[pListTop.priorityQueue >> 8]++;
		}
	}

	protected void _eraseHP_GE_percent_of_max(int n, int m)	// 体力が体力上限のｎ／ｍ以上の人を排除する
	{
		{ // キャラのカウンタクリア
			for (int i = 0; i < 6; i++)
			{
				m_cChar[i] = 0;
			}
		}

		// MARK から特定の状態の人を消す
		ACTION_CHAR_LIST pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			pListTop.mark_prev = pListTop.mark;

			if (pListTop.mark == false)
				continue;

			if (pListTop.pCharInfo != null && pListTop.pCharInfo.extinction)
			{ // 全滅または逃げたキャラは排除する
				pListTop.mark = false;
				continue;
			}

			// Cross-multiplies so no division is needed: a node is dropped when HP × m ≥ maxHP ×
			// n. With n = 1 and m = 2, an HP of 50 out of 100 gives 100 ≥ 100 and is dropped,
			// while 49 gives 98 and is kept.
			if (dq_monster_ai._g_getCurrentHP(pListTop.pCharInfo) * m >= dq_monster_ai._g_getMaxHP(pListTop.pCharInfo) * n)
			{
				pListTop.mark = false;
				continue;
			}
			m_cChar[pListTop.priorityQueue >> 8]++;
		}
	}

	protected void _eraseHP_GE_Half()	// 体力が上限の半分以上の人を排除する
	{
		// Drops anyone at half of max HP or more, leaving those below half.
		_eraseHP_GE_percent_of_max(1, 2);
	}

	protected void _eraseDefenceHigh()	// 防御力が、呼び出し元の自分の攻撃力の倍以上の人を排除
	{
		{ // キャラのカウンタクリア
			for (int i = 0; i < 6; i++)
			{
				m_cChar[i] = 0;
			}
		}

		// The owner's current attack is read once, before the walk. Targets with at least twice
		// that defence are dropped; an attack of 40 drops anyone with defence 80 or more.
		int	power	= dq_monster_ai._g_getCurrentPower(m_pOwn);

		// MARK から特定の状態の人を消す
		ACTION_CHAR_LIST pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			pListTop.mark_prev = pListTop.mark;

			if (pListTop.mark == false)
				continue;

			if (pListTop.pCharInfo != null && pListTop.pCharInfo.extinction)
			{ // 全滅または逃げたキャラは排除する
				pListTop.mark = false;
				continue;
			}

			if (dq_monster_ai._g_getCurrentDefence(pListTop.pCharInfo) >= power * 2)
			{
				pListTop.mark = false;
				continue;
			}
			m_cChar[pListTop.priorityQueue >> 8]++;
		}
	}

	/// <summary>
	/// Restores the marks saved by the most recent filter, so only one step can be undone. Extinct
	/// nodes stay unmarked whatever mark_prev holds, and m_cChar is recounted from the restored
	/// marks.
	/// </summary>
	protected void _undoMarks()	// mark_prev に戻す
	{
		{ // キャラのカウンタクリア
			for (int i = 0; i < 6; i++)
			{
				m_cChar[i] = 0;
			}
		}

		ACTION_CHAR_LIST pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			if (pListTop.pCharInfo != null && pListTop.pCharInfo.extinction)
			{ // 全滅または逃げたキャラは排除する
				pListTop.mark = false;
				continue;
			}

			pListTop.mark = pListTop.mark_prev;
			if (pListTop.mark == false)
				continue;
			m_cChar[pListTop.priorityQueue >> 8]++;
		}
	}

	protected int _getTargetCharCount(CHAR_E type)	// マークされているキャラの数
	{
		int[] pCnt;
		// ALIVE and EXIST read the counts taken in _markAllChar. Any other type, MARK included,
		// reads m_cChar, which reflects the latest filter.
		if (type == CHAR_E.ALIVE)
		{
			pCnt = m_cCharAlive;
		}
		else if (type == CHAR_E.EXIST)
		{
			pCnt = m_cCharExist;
		}
		else
		{
			pCnt = m_cChar;
		}

		// Sums the two hero-side slots or the four monster-side slots, according to _getSide.
		if (_getSide() == 0)
		{
			return (pCnt[0] + pCnt[1]);
		}
		else
		{
			return (pCnt[2] + pCnt[3] + pCnt[4] + pCnt[5]);
		}
	}

	/// <summary>
	/// Counts how many groups on the reported side hold at least one character, using the same
	/// choice of array as _getTargetCharCount.
	/// </summary>
	protected int _getTargetGroupCount(CHAR_E type)
	{
		int	num = 0;
		int[]	pCnt;
		if (type == CHAR_E.ALIVE)
		{
			pCnt = m_cCharAlive;
		}
		else if (type == CHAR_E.EXIST)
		{
			pCnt = m_cCharExist;
		}
		else
		{
			pCnt = m_cChar;
		}
		if (_getSide() == 0)
		{
			if (pCnt[0] > 0)
			{
				num += 1;
			}
			if (pCnt[1] > 0)
			{
				num += 1;
			}
		}
		else
		{
			if (pCnt[2] > 0)
			{
				num += 1;
			}
			if (pCnt[3] > 0)
			{
				num += 1;
			}
			if (pCnt[4] > 0)
			{
				num += 1;
			}
			if (pCnt[5] > 0)
			{
				num += 1;
			}
		}
		return num;
	}

	/// <summary>
	/// Aims at a whole side: HEROES or MONSTERS1, with list id 0, chosen by _getSide.
	/// </summary>
	protected void _chooseSide()
	{
		BTL_AI_PARAM	pAi = m_pOwn.ai_params;
		if (_getSide() == 0)
		{
			pAi.target_group_id = GROUP_ID.HEROES;
			pAi.target_group_list_id = 0;
		}
		else
		{
			pAi.target_group_id = GROUP_ID.MONSTERS1;
			pAi.target_group_list_id = 0;
		}
	}

	/// <summary>
	/// Picks the num-th non-empty group on the reported side, from m_cChar. For example, on the
	/// monster side with m_cChar[2..5] = {0, 3, 0, 1} there are 2 groups. A draw of 2 scans index 3
	/// (num becomes 1) and index 5 (num becomes 0), leaving i = 6, so group index 5 is chosen.
	/// </summary>
	protected void _chooseRandomGroup()	// 属をランダムに選ぶ
	{
		BTL_AI_PARAM	pAi = m_pOwn.ai_params;
		int	i;
		if (_getSide() == 0)
		{
			i = 0;
		}
		else
		{
			i = 2;
		}

		int	num = _getTargetGroupCount(CHAR_E.MARK);
		Debug.Assert(num > 0);
		// With no marked group, num is 0 and the modulo throws DivideByZeroException. That is why
		// the checks above test the count before calling this.
		num = (Conversion.rand()) % num + 1;
		while (num > 0)
		{
			if (m_cChar[i++] > 0)
			{
				num--;
			}
			if (i >= 6)
				break;
		}
		// The counter index is cast straight to GROUP_ID. list id 0 is used for the whole group.
		pAi.target_group_id = (GROUP_ID)(i - 1);
		pAi.target_group_list_id = 0;
	}

	protected void _chooseRandomChar()
	{
		BTL_AI_PARAM	pAi = m_pOwn.ai_params;

		int	num = _getTargetCharCount(CHAR_E.MARK);
		Debug.Assert(num > 0);
		// Falls back to targeting the owner itself when nothing is marked.
		if (num == 0)
		{
			Debug.Assert(false);
			pAi.target_group_id = m_pOwn.group_id;
			pAi.target_group_list_id = m_pOwn.group_list_id;
		}
		else
		{
			// Picks the index of a marked node, counted in list order. With 3 marked and a draw of
			// 7, 7 % 3 = 1 selects the second marked node.
			num = (Conversion.rand()) % num;
			int	i = 0;
			ACTION_CHAR_LIST pListTop = m_head;
			while (pListTop.nextQueue != null)
			{
				pListTop = pListTop.nextQueue;
				if (pListTop.priorityQueue == 0xffff)
					break;
				if (pListTop.mark == false)
					continue;
				if (i++ == num)
				{
					break;
				}
			}
			if (pListTop.pCharInfo != null)
			{
				pAi.target_group_id = pListTop.pCharInfo.group_id;
				pAi.target_group_list_id = pListTop.pCharInfo.group_list_id;
			}
			else
			{
				Debug.Assert(false);
				pAi.target_group_id = m_pOwn.group_id;
				pAi.target_group_list_id = m_pOwn.group_list_id;
			}
		}
	}

	protected int _getLimitDefence(BTL_CHARA_INFO pCharInfo)
	{
		return (pCharInfo.GetDefenceLimit());
	}

	protected int _getLimitAgility(BTL_CHARA_INFO pCharInfo)
	{
		return (pCharInfo.GetAgilityLimit());
	}

	// 特定の人がマークされているか検査
	protected bool _isFoundChar(GROUP_ID group_id, int group_list_id)
	{
		// True when a marked node's character has both the given group id and list id.
		ACTION_CHAR_LIST pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;
			if (pListTop.mark == false)
				continue;

			if (pListTop.pCharInfo.group_id != group_id)
				continue;
			if (pListTop.pCharInfo.group_list_id != group_list_id)
				continue;

			return true;
		}

		return false;
	}

	protected void _calcDamage()
	{
		// Uses fixed point with 8 fractional bits: attack and defence are shifted left by 8 before
		// the arithmetic.
		int	myAttack = dq_monster_ai._g_getCurrentPower(m_pOwn) << 8;
		ACTION_CHAR_LIST pListTop = m_head;
		int	defense, damage, baseDamage;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			if (pListTop.mark == false)
				continue;

			defense = dq_monster_ai._g_getCurrentDefence(pListTop.pCharInfo) << 8;
			// The base value is (attack − defence / 2) / 2. A base of zero or less becomes 128,
			// which is 0.5. A base no larger than attack / 16 becomes attack / 32. Adding 128
			// before the final shift rounds half up. For example, attack 100 and defence 60 give a
			// base of 8960, then 9088 >> 8 = 35. Attack 20 and defence 100 go negative and give
			// 256 >> 8 = 1.
			baseDamage = (myAttack - (defense >> 1)) >> 1;
			if (baseDamage <= 0)
			{
				damage = 128;
			}
			else if (baseDamage <= (myAttack >> 4))
			{
				damage = (myAttack >> 5);
			}
			else
			{
				damage = baseDamage;
			}

			damage += 128;
			// The estimate is stored on each marked target, where _eraseHP_GT_Min reads it, so
			// _calcDamage must run first over the same marks.
			pListTop.pCharInfo.ai_params.damage_sp = damage >> 8;
		}
	}

	protected void _eraseHP_GT_Min()
	{
		ACTION_CHAR_LIST pListTop;

		pListTop = m_head;
		int	iMin = 65536;
		int	iHoge;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			if (pListTop.mark == false)
				continue;

			// HP left after the estimated hit. The node with the smallest value is the one closest
			// to falling.
			iHoge = dq_monster_ai._g_getCurrentHP(pListTop.pCharInfo) - pListTop.pCharInfo.ai_params.damage_sp;
			if (iHoge < iMin)
			{
				iMin = iHoge;
			}
		}

		{ // キャラのカウンタクリア
			for (int i = 0; i < 6; i++)
			{
				m_cChar[i] = 0;
			}
		}

		// MARK から特定の状態の人を消す
		pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			pListTop.mark_prev = pListTop.mark;

			if (pListTop.mark == false)
				continue;

			iHoge = dq_monster_ai._g_getCurrentHP(pListTop.pCharInfo) - pListTop.pCharInfo.ai_params.damage_sp;
			// Keeps every node tied at the minimum. For example, HP 50 with damage 35 leaves 15,
			// and HP 20 with damage 10 leaves 10, so only the second stays marked. This filter has
			// no extinction test.
			if (iHoge != iMin)
			{
				pListTop.mark = false;
				continue;
			}
			m_cChar[pListTop.priorityQueue >> 8]++;
		}
	}
}
