/*
 * Builds and runs each battle round's turn order as a doubly linked list of ACTION_CHAR_LIST
 * entries hung off the m_head sentinel, with m_pCurrent marking whose turn it is.
 * decideMonsterAction fills the list once per round from the character slots, orders it by a
 * numeric key (lower acts first), and pre-plans actions into each character's ai_params.
 * getActionCharacter is then called turn by turn: it moves m_pCurrent past entries that can't act
 * and loads the planned act_* slot indexed by action_count. It then runs a chain of override
 * deciders and returns the actor. insertActionCharacter, deleteActionCharacter and killMonster
 * edit the list in mid-round, and beginBattle/endBattle reset the shared counters and the entry
 * pool.
 */
using RV = Revision.RevisionVariable;

public partial class CMonsterAI : CppClass
{
	/// <summary>
	/// Reads indices 0 to 31 of the array, so it must hold at least 32 elements. The steps run in a
	/// fixed order: build entries with agility keys, shuffle and settle downed or standby entries,
	/// handle party-wide commands, pre-plan AI actions, then add action priority to each key and
	/// sort. Each later step relies on the list shape left by the one before it.
	/// </summary>
	public void decideMonsterAction(BTL_CHARA_INFO[] pCharInfo_List)
	{
		this._beginRound();
		bool hasRunaway = false;
		bool hasThreaten = false;
		bool hasTeamCall = false;
		bool hasTeamBack = false;
		// Set to true below only when some acting character carries one of the four party-wide
		// commands.
		this.m_ExecWholeAction = false;
		for (int i = 0; i < 32; i++)
		{
			BTL_CHARA_INFO charaInfo = pCharInfo_List[i];
			// A slot gets no list entry at all if it is null, has a negative unit_id, or is
			// flagged extinction or extinct_for_join.
			if (charaInfo != null)
			{
				if (charaInfo.unit_id >= 0)
				{
					if (!charaInfo.extinction)
					{
						if (!charaInfo.extinct_for_join)
						{
							if (charaInfo.GetHp() <= 0 || charaInfo.IsStandby())
							{
								if (charaInfo.GetHp() <= 0)
								{
									// Downed characters still get an entry, with the fixed key
									// 65000 and alive cleared, and their AI state is wiped so they
									// plan nothing. end_status is set to STANDBY with the
									// character itself as supplier.
									ACTION_CHAR_LIST deadEntry = this._makeChara(charaInfo, 65000);
									deadEntry.alive = false;
									deadEntry.killRequest = false;
									deadEntry.firstPriority = false;
									BTL_AI_PARAM ai_params = charaInfo.ai_params;
									ai_params.action_id = ACTION_LIST_E.NULL;
									ai_params.p_action_data = getActionDataPtr(ACTION_LIST_E.NULL);
									ai_params.action_count = 0;
									ai_params.action_count_max = 0;
									ai_params.action_deny_metamorphose = false;
									ai_params.end_status = BTL_END_STAT.STANDBY;
									ai_params.end_status_supplier = charaInfo;
									ai_params.threaten = THREATEN.NONE;
									ai_params.roundFlags = 0u;
									ai_params.p_monster_data = null;
									// Only characters outside group A get monster table data, so a
									// group A character's p_monster_data stays null.
									if (charaInfo.group_id != BTL_GROUP_ID.A)
									{
										ai_params.p_monster_data = getMonsterDataPtr(charaInfo.unit_id);
									}
								}
								else
								{
									if (charaInfo.IsStandby())
									{
										// Same as the downed branch, except that end_status and
										// threaten are left as they were and the while-round
										// action status is cleared.
										ACTION_CHAR_LIST standbyEntry = this._makeChara(charaInfo, 65000);
										standbyEntry.alive = false;
										standbyEntry.killRequest = false;
										standbyEntry.firstPriority = false;
										BTL_AI_PARAM standbyParams = charaInfo.ai_params;
										standbyParams.action_id = ACTION_LIST_E.NULL;
										standbyParams.p_action_data = getActionDataPtr(ACTION_LIST_E.NULL);
										standbyParams.action_count = 0;
										standbyParams.action_count_max = 0;
										standbyParams.action_deny_metamorphose = false;
										standbyParams.roundFlags = 0u;
										standbyParams.p_monster_data = null;
										standbyParams.while_round_action = false;
										standbyParams.while_round_action_status = 0;
										if (charaInfo.group_id != BTL_GROUP_ID.A)
										{
											standbyParams.p_monster_data = getMonsterDataPtr(charaInfo.unit_id);
										}
									}
								}
							}
							else
							{
								// For non-heroes and for AI-driven heroes, any leftover action is
								// dropped unless it is one of the four party-wide commands. A hero
								// without an AI type keeps the action already chosen for it.
								if ((charaInfo.GetUnitCategory() != UNIT_CATEGORY.HERO || charaInfo.ai_params.playerAIType != PLAYER_AI_TYPE.NULL) && charaInfo.ai_params.action_id != ACTION_LIST_E.RUNAWAY_P && charaInfo.ai_params.action_id != ACTION_LIST_E.THREATEN_P && charaInfo.ai_params.action_id != ACTION_LIST_E.TEAM_CALL && charaInfo.ai_params.action_id != ACTION_LIST_E.TEAM_BACK)
								{
									charaInfo.ai_params.action_id = ACTION_LIST_E.NULL;
									charaInfo.ai_params.p_action_data = getActionDataPtr(ACTION_LIST_E.NULL);
								}
								// Slot 0 of the act_* arrays mirrors the chosen action, because
								// later steps read the planned action back from slot 0.
								if (charaInfo.ai_params.action_id != ACTION_LIST_E.NULL)
								{
									charaInfo.ai_params.act_action_id[0] = charaInfo.ai_params.action_id;
									charaInfo.ai_params.act_action_no[0] = charaInfo.ai_params.action_no;
									charaInfo.ai_params.act_direction[0] = charaInfo.ai_params.direction;
									charaInfo.ai_params.act_range[0] = charaInfo.ai_params.range;
									charaInfo.ai_params.act_target_group_id[0] = charaInfo.ai_params.target_group_id;
									charaInfo.ai_params.act_target_group_list_id[0] = charaInfo.ai_params.target_group_list_id;
								}
								switch (charaInfo.ai_params.action_id)
								{
								case ACTION_LIST_E.RUNAWAY_P:
									hasRunaway = true;
									this.m_ExecWholeAction = true;
									break;
								case ACTION_LIST_E.THREATEN_P:
									hasThreaten = true;
									this.m_ExecWholeAction = true;
									break;
								case ACTION_LIST_E.TEAM_CALL:
									// A confused character's team call does not count as a
									// party-wide command.
									if ((charaInfo.GetState() & StatusTypeEnum.CONFUSE) == StatusTypeEnum.NONE)
									{
										hasTeamCall = true;
										this.m_ExecWholeAction = true;
									}
									break;
								case ACTION_LIST_E.TEAM_BACK:
									hasTeamBack = true;
									this.m_ExecWholeAction = true;
									break;
								}
								int agility = dq_monster_ai._g_getCurrentAgility(charaInfo);
								int agilityLimit = charaInfo.GetAgilityLimit();
								// Scales agility by a random 50 to 100 percent (rand() % 51 gives
								// 0..50, plus 50), then clamps it to 0..agilityLimit. Example:
								// agility 80 with a roll of 25 gives 80 * 75 / 100 = 60.
								agility = agility * (Conversion.rand() % 51 + 50) / 100;
								if (agility > agilityLimit)
								{
									agility = agilityLimit;
								}
								else if (agility < 0)
								{
									agility = 0;
								}
								// The key is agilityLimit minus the rolled agility, so faster
								// rolls get smaller keys and act earlier. With a limit of 255 and
								// a roll of 60, the key is 195.
								this._makeChara(charaInfo, agilityLimit - agility);
								// By default each character gets one action slot per round.
								// _checkTripleAction is consulted only when no action was kept
								// above.
								charaInfo.ai_params.action_count = 0;
								charaInfo.ai_params.action_count_max = 1;
								charaInfo.ai_params.action_deny_metamorphose = false;
								charaInfo.ai_params.end_status = BTL_END_STAT.NONE;
								charaInfo.ai_params.end_status_supplier = null;
								charaInfo.ai_params.threaten = THREATEN.NONE;
								charaInfo.ai_params.roundFlags = 0u;
								if (charaInfo.GetUnitCategory() != UNIT_CATEGORY.HERO)
								{
									charaInfo.ai_params.p_monster_data = getMonsterDataPtr(charaInfo.unit_id);
								}
								if (charaInfo.ai_params.action_id == ACTION_LIST_E.NULL)
								{
									this._checkTripleAction(charaInfo);
								}
							}
						}
					}
				}
			}
		}
		// swapped is set on the first swap and never cleared between passes. The early exit
		// therefore happens only when the very first pass makes no swap.
		bool swapped = false;
		// This pass does not sort by key. It swaps neighbours to move downed entries behind living
		// ones and standby entries behind active ones, and it swaps neighbours with equal keys on
		// a coin flip (rand() % 256 < 128) so ties come out in random order.
		for (int j = 1; j < 36; j++)
		{
			ACTION_CHAR_LIST prevEntry = null;
			ACTION_CHAR_LIST entry = this.m_head;
			while (entry.next != null)
			{
				entry = entry.next;
				BTL_CHARA_INFO pCharInfo = entry.pCharInfo;
				if (pCharInfo != null)
				{
					if (prevEntry != null)
					{
						// keepOrder blocks any swap, including the tie coin flip, that would move
						// a downed or standby entry ahead of an active one.
						bool keepOrder = false;
						int prevHp = prevEntry.pCharInfo.GetHp();
						int entryHp = entry.pCharInfo.GetHp();
						bool prevStandby = prevEntry.pCharInfo.IsStandby();
						bool entryStandby = entry.pCharInfo.IsStandby();
						if (prevHp > 0 && entryHp <= 0)
						{
							keepOrder = true;
						}
						if (prevHp > 0 && entryHp > 0 && !prevStandby && entryStandby)
						{
							keepOrder = true;
						}
						if (!keepOrder)
						{
							bool swap = false;
							if (prevHp <= 0 && entryHp > 0)
							{
								swap = true;
							}
							if (prevHp > 0 && entryHp > 0 && prevStandby && !entryStandby)
							{
								swap = true;
							}
							if (prevEntry.priority == entry.priority && Conversion.rand() % 256 < 128)
							{
								swap = true;
							}
							if (swap)
							{
								ACTION_CHAR_LIST before = prevEntry.prev;
								ACTION_CHAR_LIST after = entry.next;
								if (before != null)
								{
									before.next = entry;
								}
								entry.prev = before;
								entry.next = prevEntry;
								prevEntry.prev = entry;
								prevEntry.next = after;
								if (after != null)
								{
									after.prev = prevEntry;
								}
								swapped = true;
								// After a swap, prevEntry now sits later in the list, so the walk
								// resumes from it and it becomes the next prevEntry.
								entry = prevEntry;
							}
						}
					}
					prevEntry = entry;
				}
			}
			if (!swapped)
			{
				break;
			}
		}
		// Everything below that plans or reorders actions runs only in battle play mode.
		bool isPlayMode = btl_playdata.IsBattlePlayMode();
		if (isPlayMode)
		{
			// Only the first party-wide command found in this order is processed: runaway, then
			// threaten, team call, team back. Any of them sets m_firstAtk to NG, which also stops
			// first-attack handling in later rounds until beginBattle sets it again.
			if (hasRunaway)
			{
				this._checkPlayerRunaway();
				this.m_firstAtk = FIRST_ATTACK.NG;
			}
			else if (hasThreaten)
			{
				this._checkPlayerThreaten();
				this.m_firstAtk = FIRST_ATTACK.NG;
			}
			else if (hasTeamCall)
			{
				this._checkPlayerTeamcall();
				this.m_firstAtk = FIRST_ATTACK.NG;
			}
			else if (hasTeamBack)
			{
				this._checkPlayerTeamback();
				this.m_firstAtk = FIRST_ATTACK.NG;
			}
			else if (this.m_firstAtk != FIRST_ATTACK.NG)
			{
				this._firstAttack();
			}
			else
			{
				this._adjustConfusedPlayers();
			}
		}
		if (isPlayMode)
		{
			ACTION_CHAR_LIST entry = this.m_head;
			while (entry.next != null)
			{
				entry = entry.next;
				// Monster-side and NPC entries that are not running away or retreating get every
				// action slot from 1 to action_count_max planned up front.
				if (this._isAliveNPC(entry) || this._isAliveMonsterSide(entry))
				{
					if (entry.pCharInfo.ai_params.action_id != ACTION_LIST_E.RUNAWAY_P && entry.pCharInfo.ai_params.action_id != ACTION_LIST_E.TEAM_BACK)
					{
						BTL_AI_PARAM aiParams = entry.pCharInfo.ai_params;
						aiParams.p_action_data = null;
						aiParams.p_damage_data = null;
						aiParams.action_id = ACTION_LIST_E.NONE;
						if (aiParams.action_count < aiParams.action_count_max)
						{
							// Monsters with ALREADY intelligence are skipped here;
							// getActionCharacter plans them one slot at a time when their turn
							// comes.
							if (aiParams.p_monster_data.intelligence != INTELLIGENCE.ALREADY)
							{
								dq_battle.btlChrMan.PushCharaInfo();
								for (int k = 1; k <= entry.pCharInfo.ai_params.action_count_max; k++)
								{
									entry.pCharInfo.ai_params.action_count = k;
									this._execMonsterAI(entry.pCharInfo, k, false);
									if (k == 1)
									{
										// Once the first slot is planned, a confused character has
										// slot 0 replaced by KONRAN_WAKARANAI aimed at itself with
										// single range.
										if ((entry.pCharInfo.GetState() & StatusTypeEnum.CONFUSE) != StatusTypeEnum.NONE)
										{
											entry.pCharInfo.ai_params.act_action_id[0] = ACTION_LIST_E.KONRAN_WAKARANAI;
											entry.pCharInfo.ai_params.act_action_no[0] = -1;
											entry.pCharInfo.ai_params.act_direction[0] = TARGET_DIR.ME;
											entry.pCharInfo.ai_params.act_range[0] = TARGET_RANGE.ONE;
											entry.pCharInfo.ai_params.act_target_group_id[0] = entry.pCharInfo.group_id;
											entry.pCharInfo.ai_params.act_target_group_list_id[0] = entry.pCharInfo.group_list_id;
										}
									}
								}
								dq_battle.btlChrMan.PopCharaInfo();
								// Planning leaves action_count at the last slot. It is reset to 0
								// and the live fields are reloaded from slot 0, with the action
								// and damage data looked up again for that action.
								entry.pCharInfo.ai_params.action_count = 0;
								entry.pCharInfo.ai_params.action_id = entry.pCharInfo.ai_params.act_action_id[0];
								entry.pCharInfo.ai_params.action_deny_metamorphose = false;
								entry.pCharInfo.ai_params.action_no = entry.pCharInfo.ai_params.act_action_no[0];
								entry.pCharInfo.ai_params.direction = entry.pCharInfo.ai_params.act_direction[0];
								entry.pCharInfo.ai_params.range = entry.pCharInfo.ai_params.act_range[0];
								entry.pCharInfo.ai_params.target_group_id = entry.pCharInfo.ai_params.act_target_group_id[0];
								entry.pCharInfo.ai_params.target_group_list_id = entry.pCharInfo.ai_params.act_target_group_list_id[0];
								entry.pCharInfo.ai_params.p_action_data = getActionDataPtr(entry.pCharInfo.ai_params.action_id);
								BTL_AI_PARAM updatedParams = entry.pCharInfo.ai_params;
								updatedParams.p_damage_data = ((!(entry.pCharInfo.ai_params.p_action_data != null)) ? null : getDamageDataPtr(entry.pCharInfo.ai_params.p_action_data.damageType));
								this.adjustActionStatus(this.m_pCurrent.pCharInfo);
							}
						}
					}
				}
			}
		}
		// AI-driven players have their monster, action and damage pointers cleared and their
		// action reset to NONE before the reservation pass below.
		if (isPlayMode)
		{
			ACTION_CHAR_LIST entry = this.m_head;
			while (entry.next != null)
			{
				entry = entry.next;
				if (this._isAlivePlayer(entry))
				{
					BTL_AI_PARAM aiParams = entry.pCharInfo.ai_params;
					if (aiParams.playerAIType != PLAYER_AI_TYPE.NULL)
					{
						aiParams.p_monster_data = null;
						aiParams.p_action_data = null;
						aiParams.p_damage_data = null;
						aiParams.action_id = ACTION_LIST_E.NONE;
					}
				}
			}
		}
		if (isPlayMode)
		{
			ACTION_CHAR_LIST entry = this.m_head;
			while (entry.next != null)
			{
				entry = entry.next;
				if (this._isAlivePlayer(entry))
				{
					BTL_AI_PARAM aiParams = entry.pCharInfo.ai_params;
					// Only AI-driven players whose action id is below NULL get a reservation. A
					// non-NULL result is mirrored into slot 0.
					if (aiParams.action_id < ACTION_LIST_E.NULL && aiParams.playerAIType != PLAYER_AI_TYPE.NULL)
					{
						this._execPlayerAIReserve(entry.pCharInfo);
						if (entry.pCharInfo.ai_params.action_id != ACTION_LIST_E.NULL)
						{
							entry.pCharInfo.ai_params.act_action_id[0] = entry.pCharInfo.ai_params.action_id;
							entry.pCharInfo.ai_params.act_action_no[0] = entry.pCharInfo.ai_params.action_no;
							entry.pCharInfo.ai_params.act_direction[0] = entry.pCharInfo.ai_params.direction;
							entry.pCharInfo.ai_params.act_range[0] = entry.pCharInfo.ai_params.range;
							entry.pCharInfo.ai_params.act_target_group_id[0] = entry.pCharInfo.ai_params.target_group_id;
							entry.pCharInfo.ai_params.act_target_group_list_id[0] = entry.pCharInfo.ai_params.target_group_list_id;
						}
					}
				}
			}
		}
		// Adds the action's priority times 1000 to each active entry's key, so action priority
		// outweighs the agility roll. Example: priority 50 with an agility key of 195 gives 50195.
		// The sum is stored as ushort, so it wraps modulo 65536.
		if (isPlayMode)
		{
			ACTION_CHAR_LIST entry = this.m_head;
			while (entry.next != null)
			{
				entry = entry.next;
				BTL_CHARA_INFO charaInfo = entry.pCharInfo;
				if (charaInfo != null)
				{
					BTL_AI_PARAM aiParams = charaInfo.ai_params;
					aiParams.p_action_data = getActionDataPtr(aiParams.action_id);
					if (charaInfo.GetHp() > 0 && !charaInfo.IsStandby())
					{
						ushort actionPriority = 0;
						bool hasAction = false;
						if (aiParams.action_id > ACTION_LIST_E.NULL && aiParams.p_action_data != null && aiParams.action_count < aiParams.action_count_max)
						{
							actionPriority = aiParams.p_action_data.priority;
							hasAction = true;
						}
						// An entry with no usable action, or with an action whose priority is 0,
						// uses the default priority of 50.
						if (actionPriority <= 0)
						{
							actionPriority = 50;
						}
						entry.priority += (ushort)(actionPriority * 1000);
						if (hasAction)
						{
							// reserved_action is set only when the action's priority is above the
							// default of 50.
							charaInfo.ai_params.reserved_action = (actionPriority > 50);
							this.adjustActionStatus(charaInfo);
						}
					}
				}
			}
			bool reordered;
			// Bubble sort by ascending key over entries that are alive and not on standby,
			// repeated until a full pass makes no swap. Downed and standby entries are not
			// compared and keep the positions the first shuffle gave them.
			do
			{
				reordered = false;
				ACTION_CHAR_LIST prevEntry = null;
				entry = this.m_head;
				while (entry.next != null)
				{
					entry = entry.next;
					BTL_CHARA_INFO charaInfo = entry.pCharInfo;
					if (charaInfo != null)
					{
						if (charaInfo.GetHp() > 0 && !charaInfo.IsStandby())
						{
							if (prevEntry != null)
							{
								if (prevEntry.priority > entry.priority)
								{
									ACTION_CHAR_LIST before = prevEntry.prev;
									ACTION_CHAR_LIST after = entry.next;
									if (before != null)
									{
										before.next = entry;
									}
									entry.prev = before;
									entry.next = prevEntry;
									prevEntry.prev = entry;
									prevEntry.next = after;
									if (after != null)
									{
										after.prev = prevEntry;
									}
									reordered = true;
									entry = prevEntry;
								}
								prevEntry = entry;
							}
							else
							{
								prevEntry = entry;
							}
						}
					}
				}
			}
			while (reordered);
		}
	}

	/// <summary>
	/// Applies the self status of actions whose effect_flags have bit 0x20000000 set, and records
	/// it as a while-round action. GUARD_ATTACK is always treated as a guard effect with that bit
	/// set. Returns false for a null character, a confused status_flag, or an action with no data.
	/// Otherwise it returns while_round_action, which may still be true from an earlier call even
	/// when this action applies nothing.
	/// </summary>
	public bool adjustActionStatus(BTL_CHARA_INFO chara_info)
	{
		if (chara_info == null)
		{
			return false;
		}
		if ((chara_info.ai_params.status_flag & StatusTypeEnum.CONFUSE) != StatusTypeEnum.NONE)
		{
			return false;
		}
		ACTION_LIST_E action_id = chara_info.ai_params.action_id;
		ACTION_DATA actionData = getActionDataPtr(action_id);
		if (actionData == null)
		{
			return false;
		}
		uint effectFlags = actionData.effect_flags;
		ACTION_EFFECT_E effectType = actionData.effectType;
		if (action_id == ACTION_LIST_E.GUARD_ATTACK)
		{
			effectFlags |= 536870912u;
			effectType = ACTION_EFFECT_E.GUARD;
		}
		if ((effectFlags & 536870912u) != 0u)
		{
			ACTION_EFFECT actionEffect = getActionEffectDataPtr(effectType);
			if (actionEffect != null)
			{
				this.statTurnOn(chara_info, (int)actionEffect.action_status_id, action_id, chara_info, STATUS_EFFECT_TYPE.SELF);
				chara_info.ai_params.while_round_action = true;
				chara_info.ai_params.while_round_action_status = (int)actionEffect.action_status_id;
			}
		}
		return chara_info.ai_params.while_round_action;
	}

	/// <summary>
	/// Re-resolves the character by scene id, removes any entry it already has, and takes the first
	/// free slot among the 32 in m_aCharList, returning silently if none is free. The new entry is
	/// spliced in right after m_pCurrent with the same key, so it acts next. m_pCurrent and
	/// m_pCurrent.next must both be non-null here.
	/// </summary>
	public void insertActionCharacter(BTL_CHARA_INFO new_chara_info, bool interrupt = true, bool select_action = true, bool select_action_force = false)
	{
		if (new_chara_info == null)
		{
			return;
		}
		new_chara_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(new_chara_info.scene_id);
		if (new_chara_info == null)
		{
			return;
		}
		this.deleteActionCharacter(new_chara_info, false);
		ACTION_CHAR_LIST freeEntry = null;
		for (int i = 0; i < 32; i++)
		{
			if (this.m_aCharList[i].pCharInfo == null)
			{
				freeEntry = this.m_aCharList[i];
				break;
			}
		}
		if (freeEntry == null)
		{
			return;
		}
		new_chara_info.ai_params.end_status = BTL_END_STAT.NONE;
		new_chara_info.ai_params.end_status_supplier = null;
		new_chara_info.ai_params.threaten = THREATEN.NONE;
		new_chara_info.ai_params.roundFlags = 0u;
		if (new_chara_info.group_id != BTL_GROUP_ID.A)
		{
			new_chara_info.ai_params.p_monster_data = getMonsterDataPtr(new_chara_info.unit_id);
		}
		ushort priority = this.m_pCurrent.priority;
		freeEntry.prev = this.m_pCurrent;
		freeEntry.next = this.m_pCurrent.next;
		this.m_pCurrent.next.prev = freeEntry;
		this.m_pCurrent.next = freeEntry;
		// The queue key puts group_id in the high byte and group_list_id in the low byte. Example:
		// group 2, list 3 gives 0x0203 = 515.
		ushort priorityQueue = (ushort)(((int)new_chara_info.group_id & 255) << 8 | (new_chara_info.group_list_id & 255));
		ACTION_CHAR_LIST queueEntry = this.m_head;
		// The walk stops at the first entry with a larger key or with the 65535 end marker, and
		// the new entry goes in before it, keeping the queue ordered by key.
		while (queueEntry.nextQueue != null)
		{
			queueEntry = queueEntry.nextQueue;
			if (queueEntry.priorityQueue == 65535)
			{
				break;
			}
			if (queueEntry.priorityQueue > priorityQueue)
			{
				break;
			}
		}
		freeEntry.prevQueue = queueEntry.prevQueue;
		freeEntry.nextQueue = queueEntry;
		queueEntry.prevQueue.nextQueue = freeEntry;
		queueEntry.prevQueue = freeEntry;
		freeEntry.alive = true;
		freeEntry.killRequest = false;
		freeEntry.firstPriority = false;
		freeEntry.priority = priority;
		freeEntry.priorityQueue = priorityQueue;
		freeEntry.pCharInfo = new_chara_info;
		new_chara_info.interrupt = interrupt;
		new_chara_info.ai_params.action_id = ACTION_LIST_E.NONE;
		new_chara_info.ai_params.action_count = 0;
		new_chara_info.ai_params.action_count_max = 0;
		new_chara_info.ai_params.action_deny_metamorphose = false;
		new_chara_info.ai_params.roundFlags = 512u;
		// When select_action is set, one slot is planned immediately with metamorphosis denied.
		// ALREADY-intelligence monsters are not planned here unless forced; they get one empty
		// slot for getActionCharacter to fill.
		if (select_action)
		{
			BTL_MONSTER_PARAM p_current_param = new_chara_info.sts_param.p_current_param;
			if (p_current_param != null)
			{
				if (select_action_force || p_current_param.intelligence != INTELLIGENCE.ALREADY)
				{
					new_chara_info.ai_params.action_id = ACTION_LIST_E.NONE;
					new_chara_info.ai_params.action_count = 0;
					new_chara_info.ai_params.action_count_max = 1;
					new_chara_info.ai_params.action_deny_metamorphose = true;
					new_chara_info.ai_params.roundFlags = 0u;
					dq_battle.btlChrMan.PushCharaInfo();
					this._execMonsterAI(new_chara_info, 1, true);
					dq_battle.btlChrMan.PopCharaInfo();
					this.adjustActionStatus(new_chara_info);
				}
			}
			if (p_current_param != null && p_current_param.intelligence == INTELLIGENCE.ALREADY && !select_action_force)
			{
				new_chara_info.ai_params.action_id = ACTION_LIST_E.NONE;
				new_chara_info.ai_params.action_count = 0;
				new_chara_info.ai_params.action_count_max = 1;
				new_chara_info.ai_params.action_deny_metamorphose = true;
				new_chara_info.ai_params.roundFlags = 0u;
			}
		}
	}

	/// <summary>
	/// Unlinks the first entry that holds this exact object from both the turn list and the queue
	/// list, then frees the slot by nulling pCharInfo; the entry's own links are left as they were.
	/// With cancel_action, the counts are zeroed even when no entry is found.
	/// </summary>
	public void deleteActionCharacter(BTL_CHARA_INFO chara_info, bool cancel_action = true)
	{
		if (chara_info == null)
		{
			return;
		}
		if (cancel_action)
		{
			chara_info.ai_params.action_count = 0;
			chara_info.ai_params.action_count_max = 0;
		}
		ACTION_CHAR_LIST entry = this.m_head;
		while (entry.next != null)
		{
			entry = entry.next;
			if (object.ReferenceEquals(entry.pCharInfo, chara_info))
			{
				ACTION_CHAR_LIST before = entry.prev;
				ACTION_CHAR_LIST after = entry.next;
				ACTION_CHAR_LIST prevQueue = entry.prevQueue;
				ACTION_CHAR_LIST nextQueue = entry.nextQueue;
				if (before != null)
				{
					before.next = after;
				}
				if (after != null)
				{
					after.prev = before;
				}
				if (prevQueue != null)
				{
					prevQueue.nextQueue = nextQueue;
				}
				if (nextQueue != null)
				{
					nextQueue.prevQueue = prevQueue;
				}
				entry.pCharInfo = null;
				break;
			}
		}
	}

	/// <summary>
	/// Returns null if either side has nobody alive or if the list runs out before a character that
	/// can act is found. m_pCurrent moves forward only while _isAliveChar() reports false, so it is
	/// left on the returned character.
	/// </summary>
	public BTL_CHARA_INFO getActionCharacter(bool for_team_tech = false)
	{
		bool isPlayMode = btl_playdata.IsBattlePlayMode();
		if (isPlayMode)
		{
			if (this.getMonsterCount() <= 0)
			{
				return null;
			}
			if (this.getPlayerCount() <= 0)
			{
				return null;
			}
		}
		while (!this._isAliveChar())
		{
			this.m_pCurrent = this.m_pCurrent.next;
			if (this.m_pCurrent == null)
			{
				return null;
			}
		}
		BTL_AI_PARAM ai_params = this.m_pCurrent.pCharInfo.ai_params;
		if (isPlayMode)
		{
			this._killList();
		}
		if (isPlayMode)
		{
			// For a team technique, action_count_max is capped at the current count so no further
			// slots run, and the current action is returned without the override chain.
			if (for_team_tech)
			{
				ai_params.action_count_max = ai_params.action_count;
				ai_params.p_action_data = getActionDataPtr(ai_params.action_id);
				return this.m_pCurrent.pCharInfo;
			}
			if (ai_params.action_id > ACTION_LIST_E.NULL)
			{
				ACTION_DATA actionData = getActionDataPtr(ai_params.action_id);
				if (actionData != null)
				{
					// NAKAMAWARI-type actions likewise use up the remaining slots and skip the
					// override chain.
					if (actionData.actionType == ACTION_TYPE.NAKAMAWARI)
					{
						ai_params.action_count_max = ai_params.action_count;
						return this.m_pCurrent.pCharInfo;
					}
				}
			}
			// Party-wide commands consume all remaining slots at once.
			if (ai_params.action_id == ACTION_LIST_E.RUNAWAY_P || ai_params.action_id == ACTION_LIST_E.THREATEN_P || ai_params.action_id == ACTION_LIST_E.TEAM_CALL || ai_params.action_id == ACTION_LIST_E.TEAM_BACK)
			{
				ai_params.action_count = ai_params.action_count_max;
			}
		}
		if (isPlayMode)
		{
			this.checkStatusRecovery_forTurnStart();
			// A character with a pending end status loses its action for this turn and its count
			// advances. Remaining slots are cancelled unless that status_flag bit is set.
			if (ai_params.end_status != BTL_END_STAT.NONE)
			{
				ai_params.action_id = ACTION_LIST_E.NULL;
				ai_params.action_count++;
				if ((ai_params.status_flag & (StatusTypeEnum)524288L) == StatusTypeEnum.NONE)
				{
					ai_params.action_count_max = ai_params.action_count;
				}
				return this.m_pCurrent.pCharInfo;
			}
		}
		if (isPlayMode)
		{
			if (this._isAliveNPC(this.m_pCurrent) || this._isAliveMonsterSide(this.m_pCurrent))
			{
				// ALREADY-intelligence monsters plan the next slot (action_count + 1) only now.
				// The one-shot metamorphosis denial is consumed afterwards.
				if (ai_params.p_monster_data.intelligence == INTELLIGENCE.ALREADY)
				{
					if (ai_params.action_count < ai_params.action_count_max)
					{
						dq_battle.btlChrMan.PushCharaInfo();
						this._execMonsterAI(this.m_pCurrent.pCharInfo, ai_params.action_count + 1, ai_params.action_deny_metamorphose);
						dq_battle.btlChrMan.PopCharaInfo();
						this.adjustActionStatus(this.m_pCurrent.pCharInfo);
						ai_params.action_deny_metamorphose = false;
					}
				}
			}
		}
		if (isPlayMode)
		{
			if (this._isAliveNPC(this.m_pCurrent) || this._isAliveMonsterSide(this.m_pCurrent))
			{
				// Loads the planned slot at the current index into the live fields. Example: count
				// 1 with max 3 loads act_*[1]; count 3 loads nothing.
				if (ai_params.action_count >= 0 && ai_params.action_count < ai_params.action_count_max)
				{
					ai_params.action_id = ai_params.act_action_id[ai_params.action_count];
					ai_params.action_no = ai_params.act_action_no[ai_params.action_count];
					ai_params.direction = ai_params.act_direction[ai_params.action_count];
					ai_params.range = ai_params.act_range[ai_params.action_count];
					ai_params.target_group_id = ai_params.act_target_group_id[ai_params.action_count];
					ai_params.target_group_list_id = ai_params.act_target_group_list_id[ai_params.action_count];
				}
			}
		}
		if (isPlayMode)
		{
			bool isPlayer = this._isAlivePlayer(this.m_pCurrent);
			if (isPlayer)
			{
				if (ai_params.playerAIType != PLAYER_AI_TYPE.NULL)
				{
					// AI-driven players with no fixed action choose one now, and the result is
					// mirrored into slot 0. Any real action is added to the command history under
					// unit_id - 1000.
					if (ai_params.action_id < ACTION_LIST_E.NULL)
					{
						this._execPlayerAI(this.m_pCurrent.pCharInfo);
						if (this.m_pCurrent.pCharInfo.ai_params.action_id != ACTION_LIST_E.NULL)
						{
							this.m_pCurrent.pCharInfo.ai_params.act_action_id[0] = this.m_pCurrent.pCharInfo.ai_params.action_id;
							this.m_pCurrent.pCharInfo.ai_params.act_action_no[0] = this.m_pCurrent.pCharInfo.ai_params.action_no;
							this.m_pCurrent.pCharInfo.ai_params.act_direction[0] = this.m_pCurrent.pCharInfo.ai_params.direction;
							this.m_pCurrent.pCharInfo.ai_params.act_range[0] = this.m_pCurrent.pCharInfo.ai_params.range;
							this.m_pCurrent.pCharInfo.ai_params.act_target_group_id[0] = this.m_pCurrent.pCharInfo.ai_params.target_group_id;
							this.m_pCurrent.pCharInfo.ai_params.act_target_group_list_id[0] = this.m_pCurrent.pCharInfo.ai_params.target_group_list_id;
						}
					}
					this.adjustActionStatus(this.m_pCurrent.pCharInfo);
				}
				if (isPlayer && ai_params.action_id > ACTION_LIST_E.NULL)
				{
					dq_player_ai.PlayerAIParam.AddAICommandHistory((this.m_pCurrent.pCharInfo.unit_id - 1000), this.m_pCurrent.pCharInfo.ai_params.action_id);
				}
			}
		}
		ai_params.p_action_data = getActionDataPtr(ai_params.action_id);
		if (isPlayMode)
		{
			// Override chain: the first decider that returns true wins, and _decideSpecialAction
			// runs when none do. Reordering these calls changes which condition takes precedence.
			bool decided = this._decideAlreadyAction(this.m_pCurrent.pCharInfo);
			if (!decided)
			{
				decided = this._decideSeireinouta(this.m_pCurrent.pCharInfo);
			}
			if (!decided)
			{
				decided = this._decideThreatenAction(this.m_pCurrent.pCharInfo);
			}
			if (!decided)
			{
				decided = this._decideConfusedAction(this.m_pCurrent.pCharInfo);
			}
			if (!decided)
			{
				decided = this._decideMitoreruAction(this.m_pCurrent.pCharInfo);
			}
			if (!decided)
			{
				decided = this._decideNoroiAction(this.m_pCurrent.pCharInfo);
			}
			if (!decided)
			{
				decided = this._decideConcentratedAction(this.m_pCurrent.pCharInfo);
			}
			if (!decided)
			{
				this._decideSpecialAction(this.m_pCurrent.pCharInfo);
				decided = true;
			}
		}
		if (isPlayMode)
		{
			// Unless the action is MIGAWARI or its misc_flags has bit 8 set, the target is
			// replaced by the character _getNearestChar returns, when that is non-null.
			// p_action_data must be non-null here and on the damage lookup below.
			bool fixTarget = true;
			if (ai_params.action_id == ACTION_LIST_E.MIGAWARI)
			{
				fixTarget = false;
			}
			if (fixTarget && (ai_params.p_action_data.misc_flags & 8u) == 0u)
			{
				BTL_CHARA_INFO nearest = this._getNearestChar(ai_params.target_group_id, ai_params.target_group_list_id, false);
				if (nearest != null)
				{
					ai_params.target_group_id = nearest.group_id;
					ai_params.target_group_list_id = nearest.group_list_id;
				}
			}
		}
		// The count advances after the slot is loaded, so the next call for this character reads
		// the following slot.
		ai_params.action_count++;
		ai_params.p_damage_data = getDamageDataPtr(ai_params.p_action_data.damageType);
		// MIMIKKU_STONE is carried out as YAKUSOU aimed at the acting character alone.
		if (ai_params.action_id == ACTION_LIST_E.MIMIKKU_STONE)
		{
			ai_params.action_id = ACTION_LIST_E.YAKUSOU;
			ai_params.direction = TARGET_DIR.ME;
			ai_params.range = TARGET_RANGE.ONE;
			ai_params.target_group_id = this.m_pCurrent.pCharInfo.group_id;
			ai_params.target_group_list_id = this.m_pCurrent.pCharInfo.group_list_id;
		}
		return this.m_pCurrent.pCharInfo;
	}

	public BTL_CHARA_INFO getCurrentCharaInfo()
	{
		return (this.m_pCurrent == null) ? null : this.m_pCurrent.pCharInfo;
	}

	public void resetActionRotateCounter(BTL_CHARA_INFO chara_info)
	{
		if (chara_info == null)
		{
			return;
		}
		// A negative index from GetCharListIndex is ignored.
		int charListIndex = this.GetCharListIndex(chara_info);
		if (charListIndex >= 0)
		{
			this.m_aActionCounter[charListIndex] = 0;
		}
	}

	/// <summary>
	/// Monsters with ALREADY intelligence only get the deny flag set, since their slot is planned
	/// at turn time. Others re-plan slots from the current count through action_count_max
	/// inclusive, then have the count restored. The live fields are then reloaded from slot count -
	/// 1, or slot 0 when the count is 0. Example: count 2 with max 3 re-plans slots 2 and 3 and
	/// loads act_*[1], the slot getActionCharacter last returned.
	/// </summary>
	public void reselectAction(BTL_CHARA_INFO chara_info, bool deny_metamorphose = false)
	{
		if (chara_info == null)
		{
			return;
		}
		if (chara_info.ai_params.p_monster_data == null)
		{
			return;
		}
		if (chara_info.ai_params.p_monster_data.intelligence == INTELLIGENCE.ALREADY)
		{
			chara_info.ai_params.action_deny_metamorphose = true;
			return;
		}
		int action_count = chara_info.ai_params.action_count;
		dq_battle.btlChrMan.PushCharaInfo();
		for (int i = action_count; i <= chara_info.ai_params.action_count_max; i++)
		{
			chara_info.ai_params.action_count = i;
			this._execMonsterAI(chara_info, i, deny_metamorphose);
		}
		dq_battle.btlChrMan.PopCharaInfo();
		int slot = (action_count <= 0) ? 0 : (action_count - 1);
		chara_info.ai_params.action_count = action_count;
		chara_info.ai_params.action_deny_metamorphose = true;
		chara_info.ai_params.action_id = chara_info.ai_params.act_action_id[slot];
		chara_info.ai_params.action_no = chara_info.ai_params.act_action_no[slot];
		chara_info.ai_params.direction = chara_info.ai_params.act_direction[slot];
		chara_info.ai_params.range = chara_info.ai_params.act_range[slot];
		chara_info.ai_params.target_group_id = chara_info.ai_params.act_target_group_id[slot];
		chara_info.ai_params.target_group_list_id = chara_info.ai_params.act_target_group_list_id[slot];
		chara_info.ai_params.p_action_data = getActionDataPtr(chara_info.ai_params.action_id);
		BTL_AI_PARAM ai_params = chara_info.ai_params;
		ai_params.p_damage_data = ((!chara_info.ai_params.p_action_data) ? null : getDamageDataPtr(chara_info.ai_params.p_action_data.damageType));
		this.adjustActionStatus(chara_info);
	}

	/// <summary>
	/// Undoes one step of the action count. When the count drops to 1 or below, or when the current
	/// entry holds no character, m_pCurrent steps back one entry.
	/// </summary>
	public void onceMoreAction()
	{
		if (this.m_pCurrent != null)
		{
			if (this.m_pCurrent.pCharInfo != null)
			{
				this.m_pCurrent.pCharInfo.ai_params.action_count--;
				if (this.m_pCurrent.pCharInfo.ai_params.action_count <= 1)
				{
					this.m_pCurrent = this.m_pCurrent.prev;
				}
			}
			else
			{
				this.m_pCurrent = this.m_pCurrent.prev;
			}
		}
	}

	/// <summary>
	/// Only marks the entry with killRequest; getActionCharacter calls _killList on its next turn
	/// lookup. Returns early when the walk ends on an empty entry.
	/// </summary>
	public void killMonster(BTL_CHARA_INFO pCharInfo)
	{
		ACTION_CHAR_LIST entry = this.m_head;
		while (entry.next != null)
		{
			entry = entry.next;
			if (object.ReferenceEquals(entry.pCharInfo, pCharInfo))
			{
				break;
			}
		}
		if (entry.pCharInfo == null)
		{
			return;
		}
		entry.killRequest = true;
	}

	public int getMonsterCount()
	{
		this._countAliveChar();
		// Alive counts for indices 2 to 5 make up the monster side and indices 0 to 1 the player
		// side; both are recounted on every call.
		return this.m_cCharAlive[2] + this.m_cCharAlive[3] + this.m_cCharAlive[4] + this.m_cCharAlive[5];
	}

	public int getPlayerCount()
	{
		this._countAliveChar();
		return this.m_cCharAlive[0] + this.m_cCharAlive[1];
	}

	/// <summary>
	/// Resets per-battle counters for all 32 entries and 6 groups, stores the first-attack mode and
	/// tile level, and starts the round counter at -1, which getRoundCount returns as is.
	/// </summary>
	public void beginBattle(FIRST_ATTACK firstAtk = FIRST_ATTACK.NG, int tileLevel = 0)
	{
		this.m_cRound = -1;
		for (int i = 0; i < 32; i++)
		{
			this.m_aActionCounter[i] = 0;
		}
		for (int j = 0; j < 6; j++)
		{
			this.m_aGroupActionCounter[j] = 0;
			this.m_cChar[j] = 0;
			this.m_cCharExist[j] = 0;
			this.m_cCharAlive[j] = 0;
		}
		this.m_firstAtk = firstAtk;
		this.m_cRunaway = 0;
		this.m_tileLevel = tileLevel;
		dq_player_ai.PlayerAIParam.InitBattle();
	}

	/// <summary>
	/// Zero-clears every pooled entry, covering the whole m_aCharList array whatever its length.
	/// </summary>
	public void endBattle()
	{
		for (int i = 0; i < this.m_aCharList.Length; i++)
		{
			this.m_aCharList[i].ZeroClear();
		}
	}

	public int getRoundCount()
	{
		return this.m_cRound;
	}
}
