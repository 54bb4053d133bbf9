/*
 * Builds battle and field message text, then plays it back one entry at a time. The make_* and
 * MakeMsg* builders turn action results into formatted text, and each message line becomes a
 * MESLIST entry taken from a fixed pool and chained by next. StepNext, CheckEnd, Step and Draw
 * later walk that chain and show each entry in one of two CMessage windows. list_now has two jobs:
 * while building it is the tail that new entries are linked after, and once MakeEnd clears it,
 * StepNext restarts at slot 0 and uses it as the playback cursor. The constructor leaves windows
 * and pool unallocated, so AllocWork must come first, then RoundInit before each round's building.
 */
using Debug = cpp.Debug;
using System;
using System.Collections.Generic;


public class CBtlMessage : CppClass
{
	/// <summary>
	/// Fills the shared text info with defaults. GenerateInit then sets the window and pool arrays
	/// to null, so nothing can be built or shown until AllocWork allocates them.
	/// </summary>
	public CBtlMessage()
	{
		this.m_mesmake_info.Initialize();
		this.GenerateInit();
	}

	/// <summary>
	/// Returns a free entry that is already linked after the chain's tail, or null when the pool
	/// has no free entry. When list_now is null the chain always restarts at slot 0, which becomes
	/// list_top and is reset, so whatever slot 0 held is lost.
	/// </summary>
	protected CBtlMessage.MESLIST search_meslist()
	{
		if (this.list_now == null)
		{
			this.list_now = this.meslist[0];
			this.list_top = this.list_now;
			this.list_now.InitMesList();
			return this.list_now;
		}
		CBtlMessage.MESLIST meslist = this.search_space_meslist();
		if (meslist != null)
		{
			// The free slot becomes the new tail: the old tail points to it and list_now moves
			// onto it, so the next call appends after it.
			this.list_now.next = meslist;
			this.list_now = meslist;
			this.list_now.next = null;
			return meslist;
		}
		return null;
	}

	/// <summary>
	/// Scans every pool slot in index order for the first whose message is null or empty, and
	/// resets it with InitMesList before returning it. A slot only counts as taken once a caller
	/// stores non-empty text in it, so an entry given an empty string is found as free by the next
	/// scan.
	/// </summary>
	protected CBtlMessage.MESLIST search_space_meslist()
	{
		foreach (CBtlMessage.MESLIST meslist in this.meslist)
		{
			if ( string.IsNullOrEmpty(meslist.message))
			{
				meslist.InitMesList();
				return meslist;
			}
		}
		return null;
	}

	/// <summary>
	/// Stores mestype on the entry. When set_wait_cnt is true it also replaces wait_cnt with that
	/// type's default count from btl_mess; a type without a case gets 0. Callers that pass their
	/// own positive count set set_wait_cnt to false so that count survives.
	/// </summary>
	protected void set_mestype(CBtlMessage.MESLIST list, CBtlMessage.MESTYPE mestype, bool set_wait_cnt = true)
	{
		list.mestype = mestype;
		if (set_wait_cnt)
		{
			switch (mestype)
			{
			case CBtlMessage.MESTYPE.NORMAL:
				list.wait_cnt = btl_mess.BTLMES_WAITTIME_CNT_INIT_NORMAL;
				break;
			case CBtlMessage.MESTYPE.BEFORE_ACTION:
				list.wait_cnt = btl_mess.BTLMES_WAITTIME_CNT_INIT_BEFORE_ACTION;
				break;
			case CBtlMessage.MESTYPE.ACTION:
				list.wait_cnt = btl_mess.BTLMES_WAITTIME_CNT_INIT_ACTION;
				break;
			case CBtlMessage.MESTYPE.BEFORE_EFFECT:
				list.wait_cnt = btl_mess.BTLMES_WAITTIME_CNT_INIT_BEFORE_EFFECT;
				break;
			case CBtlMessage.MESTYPE.EFFECT:
				list.wait_cnt = btl_mess.BTLMES_WAITTIME_CNT_INIT_EFFECT;
				break;
			case CBtlMessage.MESTYPE.AFTER_EFFECT:
				list.wait_cnt = btl_mess.BTLMES_WAITTIME_CNT_INIT_AFTER_EFFECT;
				break;
			case CBtlMessage.MESTYPE.AFTER_ACTION:
				list.wait_cnt = btl_mess.BTLMES_WAITTIME_CNT_INIT_AFTER_ACTION;
				break;
			default:
				list.wait_cnt = 0;
				break;
			}
		}
	}

	/// <summary>
	/// Splices add_ in directly after list, with list's former successor now following add_. For a
	/// chain A-&gt;C and add_ B the result is A-&gt;B-&gt;C. A null list leaves both entries
	/// untouched.
	/// </summary>
	protected void add_meslist(ref CBtlMessage.MESLIST list, ref CBtlMessage.MESLIST add_)
	{
		if (list == null)
		{
			return;
		}
		CBtlMessage.MESLIST next = list.next;
		list.next = add_;
		add_.next = next;
	}

	/// <summary>
	/// Main way to queue one message line. Without concatenation_msg it claims a free slot through
	/// search_meslist, fills it and returns it. With concatenation_msg it appends a newline and str
	/// to that existing entry and returns null, without touching any visobj counters. It also
	/// returns null when the pool is full, so callers must null-check the result before changing
	/// it.
	/// </summary>
	protected CBtlMessage.MESLIST add_meslist(VIS_COMMAND_OBJ visobj, int unique_id, int sub_unique_id, int mes_no, BTLMES_WAIT wait_cord, string str, CBtlMessage.MESTYPE mestype = CBtlMessage.MESTYPE.NORMAL, int wait_cnt = 0, CBtlMessage.MESLIST concatenation_msg = null)
	{
		CBtlMessage.MESLIST meslist = null;
		if (concatenation_msg == null)
		{
			meslist = this.search_meslist();
		}
		else
		{
			concatenation_msg.message += "\n";
			concatenation_msg.message += str;
		}
		if (meslist == null)
		{
			return null;
		}
		meslist.unique_id = unique_id;
		meslist.sub_unique_id = sub_unique_id;
		meslist.mes_cls_no = 0;
		meslist.wait_cord = wait_cord;
		meslist.wait_cnt = 0;
		if (wait_cord == BTLMES_WAIT.CNT || wait_cord == BTLMES_WAIT.AUTO)
		{
			meslist.wait_cnt = btl_mess.BTLMES_WAITTIME_CNT_AUTO;
		}
		// copy_string returns the same string reference it is given.
		meslist.message = this.copy_string(str);
		// The count a new entry ends with is the caller's wait_cnt when positive; otherwise
		// set_mestype replaces any count set above with the MESTYPE default. Example: wait_cnt 0
		// with MESTYPE.ACTION gives BTLMES_WAITTIME_CNT_INIT_ACTION.
		bool set_wait_cnt = true;
		if (wait_cnt > 0)
		{
			meslist.wait_cnt = wait_cnt;
			set_wait_cnt = false;
		}
		this.set_mestype(meslist, mestype, set_wait_cnt);
		// Message counters on the command object: msg_cnt_t rises for every entry it owns. An
		// entry is charged to the target whose sub_unique_id matches (after a cast to short), else
		// to the visobj itself. Only positive sub ids are looked up, so sub id 0 always lands on
		// the visobj.
		if (visobj != null)
		{
			BTL_ACTION_TARGETINFO visTarget = null;
			if (sub_unique_id > 0)
			{
				foreach (BTL_ACTION_TARGETINFO candidate in visobj.target_info)
				{
					if (candidate.sub_unique_id == (short)sub_unique_id)
					{
						visTarget = candidate;
						break;
					}
				}
			}
			visobj.msg_cnt_t += 1;
			if (!visTarget)
			{
				visobj.msg_cnt += 1;
				if (mestype == CBtlMessage.MESTYPE.NORMAL)
				{
					visobj.msg_cnt_n += 1;
				}
				if (mestype == CBtlMessage.MESTYPE.BEFORE_ACTION)
				{
					visobj.msg_cnt_ba += 1;
				}
				if (mestype == CBtlMessage.MESTYPE.ACTION)
				{
					visobj.msg_cnt_a += 1;
				}
				if (mestype == CBtlMessage.MESTYPE.BEFORE_EFFECT)
				{
					visobj.msg_cnt_be += 1;
				}
				if (mestype == CBtlMessage.MESTYPE.EFFECT)
				{
					visobj.msg_cnt_e += 1;
				}
				if (mestype == CBtlMessage.MESTYPE.AFTER_EFFECT)
				{
					visobj.msg_cnt_ae += 1;
				}
				if (mestype == CBtlMessage.MESTYPE.AFTER_ACTION)
				{
					visobj.msg_cnt_aa += 1;
				}
			}
			else
			{
				// Target counters track only NORMAL, BEFORE_EFFECT, EFFECT and AFTER_EFFECT
				// entries by type, but every entry charged to the target still raises its msg_cnt.
				visTarget.msg_cnt += 1;
				if (mestype == CBtlMessage.MESTYPE.NORMAL)
				{
					visTarget.msg_cnt_n += 1;
				}
				if (mestype == CBtlMessage.MESTYPE.BEFORE_EFFECT)
				{
					visTarget.msg_cnt_be += 1;
				}
				if (mestype == CBtlMessage.MESTYPE.EFFECT)
				{
					visTarget.msg_cnt_e += 1;
				}
				if (mestype == CBtlMessage.MESTYPE.AFTER_EFFECT)
				{
					visTarget.msg_cnt_ae += 1;
				}
			}
		}
		return meslist;
	}

	/// <summary>
	/// Clears every pool slot to the unused state: null text, no link, no sound, unique ids -1 and
	/// CNT wait with a zero count. RoundInit calls it so each round builds its chain from an empty
	/// pool.
	/// </summary>
	protected void init_meslist()
	{
		for (int i = 0; i < CBtlMessage.MESLIST_NUM; i++)
		{
			CBtlMessage.MESLIST meslist = this.meslist[i];
			meslist.message = null;
			meslist.next = null;
			meslist.snd_id = CBtlMessage.BTLMES_SNDCTRL.NONE;
			meslist.mes_cls_no = 0;
			// A negative unique_id makes StepNext end playback and IsBusy report idle when such an
			// entry is reached.
			meslist.unique_id = -1;
			meslist.sub_unique_id = -1;
			meslist.wait_cord = BTLMES_WAIT.CNT;
			meslist.wait_cnt = 0;
		}
	}

	/// <summary>
	/// Returns a fresh empty string; each builder starts its buffer here and make_btl_message fills
	/// it by ref.
	/// </summary>
	protected string get_strwork()
	{
		return string.Empty;
	}

	protected string copy_string(string src)
	{
		return src;
	}

	/// <summary>
	/// m_flag is set by RoundInit and cleared by RoundEnd, Initialize and GenerateInit.
	/// </summary>
	public bool IsUsing()
	{
		return this.m_flag;
	}

	/// <summary>
	/// Parses the bytes once through MessageManager and gives the same string table to both
	/// windows.
	/// </summary>
	public void SetMessFile(byte[] file_buf)
	{
		CMsgString[] sbuff = MessageManager.SetBuff(file_buf);
		this.m_mes[0].SetBuff(sbuff);
		this.m_mes[1].SetBuff(sbuff);
	}

	/// <summary>
	/// Prepares both windows and the pool for a new round. It enables drawing, resets play state
	/// and step blocking, applies the shared font and window setup, then the layout for the current
	/// use mode, and finally empties the pool with init_meslist. It must run before any make_* call
	/// of the round, since building relies on list_now being null and on cleared pool slots.
	/// </summary>
	public void RoundInit()
	{
		this.m_flag = true;
		this.clip_flag = false;
		this.enemy_appear_msg = false;
		this.m_play_state = CBtlMessage.MESPLAY.NOT;
		this.mes_step_kinshi_flag = false;
		this.mes_step_list = null;
		// The default draw speed is 2 scaled by the player's message speed rate and the frame-rate
		// step rate; entering WINMODE in StepNext later raises the base to 3.
		this.m_default_mes_speed = 2f * mloop.getMessDrawSpeedRate() * mloop_sub.GetStepRateByFrameRate();
		for (int i = 0; i < CBtlMessage.BTLMESS_MES_NUM; i++)
		{
			CMessage cmessage = this.m_mes[i];
			cmessage.Init();
			cmessage.SetWindowMode(0);
			cmessage.SetFontMode(font.FONT_MODE.LARGE);
			cmessage.SetValueClearance(0);
			cmessage.SetDQWinCP(0.5f, message.DQWINCY_DEF);
			cmessage.FontW = 17;
			cmessage.FontH = 26;
			cmessage.Font.SetPropTblMode(1);
			cmessage.SetFontDrawSpeed(0f);

			// Japanese keeps the 17-wide font and sets digit draw mode 0; every other language
			// widens the font to 18.
			if (lang_func.GetLanguageCode() == eDQ_LANG_CODE.LANG_NIPPON)
			{
				cmessage.SetDigitDrawMode(0);
			}
			else
			{
				cmessage.FontW = 18;
			}

			cmessage.SetAbsWinXY(CBtlMessage.MSGWIN_DEFAULT_X, CBtlMessage.MSGWIN_DEFAULT_Y);
			cmessage.SetDrawSpeed(this.m_default_mes_speed);
		}
		this.m_mesmake_info.Initialize();
		// Dropping both chain pointers makes the next add_meslist restart the chain at slot 0.
		this.list_top = null;
		this.list_now = null;
		// The switch table is cleared before NORMAL use registers slot 0 in it, so when playback
		// reaches the first entry StepNext applies WINMODE_EXT_00.
		this.InitChangeWinMode();
		if (this.m_use_mode == BTLMES_MODE.NORMAL)
		{
			this.ChangeWindowMode(BTLMES_WIN.WINMODE_EXT_00, this.meslist[0]);
			this.m_mes[0].Font.SetPropTblMode(0);
			this.m_mes[1].Font.SetPropTblMode(0);
		}
		else
		{
			// Other use modes lay window 0 out with the talk line-feed width and a 24-high font.
			this.m_mes[0].SetAutoLinefeedW(message.AUTO_LINE_FEED_LEN_TALK);
			this.m_mes[0].FontH = 24;
			// The field's lines (the field menu's uses, spells, HP full) are shown in the field's message window.
			if (this.m_use_mode == BTLMES_MODE.FIELD)
			{
				this.m_mes[0].SetControl(MessageWindowManager.Instance.Controller);
			}
		}
		this.m_work_string = new List<string>();
		this.init_meslist();
		this.key_input = false;
	}

	/// <summary>
	/// Stops drawing and resets both windows. With force false it refuses while IsBusy reports the
	/// current entry still drawing or counting, and returns false so the caller can try again on a
	/// later frame.
	/// </summary>
	public bool RoundEnd(bool force = true)
	{
		if (this.IsBusy() && !force)
		{
			return false;
		}
		this.m_flag = false;
		for (int i = 0; i < CBtlMessage.BTLMESS_MES_NUM; i++)
		{
			CMessage cmessage = this.m_mes[i];
			cmessage.Init();
		}
		return true;
	}

	/// <summary>
	/// Closes the building phase. Clearing list_now with play state NOT lets the next StepNext
	/// start at slot 0; the window mode returns to NOWIN, or WINMODE in NORMAL use. Adding entries
	/// after this, while list_now is still null, restarts the chain and overwrites slot 0.
	/// </summary>
	public void MakeEnd()
	{
		this.list_now = null;
		this.m_play_state = CBtlMessage.MESPLAY.NOT;
		this.battle_wait = 0;
		this.m_now_window_mode = BTLMES_WIN.NOWIN;
		if (this.m_use_mode == BTLMES_MODE.NORMAL)
		{
			this.m_now_window_mode = BTLMES_WIN.WINMODE;
		}
	}

	/// <summary>
	/// Walks the chain from list_top and makes every entry wait for a key with no count. The walk
	/// stops at a null link or at an entry whose text is empty, and list_now is left null
	/// afterwards. Returns true when at least one entry was changed.
	/// </summary>
	public bool ResetOption()
	{
		bool result = false;
		this.list_now = this.list_top;
		while (this.list_now != null)
		{
			result = true;
			this.list_now.wait_cord = BTLMES_WAIT.KEY;
			this.list_now.wait_cnt = 0;
			CBtlMessage.MESLIST meslist = this.list_now.next;
			if (meslist != null && string.IsNullOrEmpty(meslist.message))
			{
				meslist = null;
			}
			this.list_now = meslist;
		}
		this.list_now = null;
		return result;
	}

	/// <summary>
	/// Also returns 0 when no entry is current.
	/// </summary>
	public int GetNowUniqueMessID()
	{
		if (this.list_now != null)
		{
			return this.list_now.unique_id;
		}
		return 0;
	}

	public CBtlMessage.MESLIST GetMesListNow()
	{
		return this.list_now;
	}

	public CBtlMessage.MESPLAY GetPlayState()
	{
		return this.m_play_state;
	}

	public int GetMesListValue()
	{
		if (this.list_now != null)
		{
			return this.list_now.value;
		}
		return 0;
	}

	/// <summary>
	/// Queues the text announcing an action. It fills m_mesmake_info from info, resolves the action
	/// id that selects the text, picks a scene type from the actor's side and success count, then
	/// adds up to 20 announcement entries with AUTO wait, may attach a sound to the last one, and
	/// adds up to 20 trailing entries with CNT wait. A missing visobj or hide_action_msg adds
	/// nothing; is_blank_msg adds one blank entry instead.
	/// </summary>
	public void MakeActionMsg(ref CBtlMessage.BTL_MESMAKE_ARGINFO info)
	{
		if (info.visobj == null)
		{
			return;
		}

		if (info.visobj.hide_action_msg)
		{
			return;
		}

		info.summary_action_effect = 0;
		btl_mess.convert_mesmake_info(ref info, ref this.m_mesmake_info, true, false, false, false, false);
		if (info.visobj.is_blank_msg)
		{
			this.make_blank_msg(ref info);
			return;
		}
		ACTION_LIST_E action_id = info.visobj.action_tagid;
		ACTION_LIST_E org_action_id = info.visobj.action_tagid_org;
		// The message override replaces action_tagid only for text lookup; org_action_id still
		// drives the fallback lookups and the action data.
		if (info.visobj.msg_info_act.is_use_action_id_msg)
		{
			action_id = (ACTION_LIST_E)info.visobj.msg_info_act.action_id_msg;
		}
		// Ids of 3000 and above are folded back into the base range; for example 3012 becomes 12.
		if (3000 <= (int)action_id)
		{
			action_id = (ACTION_LIST_E)((int)action_id % 3000);
		}
		// Ids at or below NULL and NOTICE_STATUS have no announcement.
		if (action_id <= ACTION_LIST_E.NULL || action_id == ACTION_LIST_E.NOTICE_STATUS)
		{
			return;
		}
		ACTION_DATA actionDataPtr = dq_battle.monsterAI.getActionDataPtr(action_id);
		// When the lookup yields the very object stored for ACTION_LIST_E.NULL, the data of
		// org_action_id is used instead; its effect and subeffect feed the fallback text lookup.
		if (object.ReferenceEquals(actionDataPtr, dq_battle.monsterAI.getActionDataPtr(ACTION_LIST_E.NULL)))
		{
			actionDataPtr = dq_battle.monsterAI.getActionDataPtr(org_action_id);
		}
		ACTION_EFFECT_E effect_id = ACTION_EFFECT_E.NULL;
		ACTION_SUBEFFECT_E subeffect_id = ACTION_SUBEFFECT_E.NULL;
		if (actionDataPtr)
		{
			effect_id = actionDataPtr.effectType;
			subeffect_id = actionDataPtr.subEffectType;
		}
		CBtlMessage.MESLIST meslist = null;
		bool normal_mode = this.m_use_mode == BTLMES_MODE.NORMAL;
		ACTION_MESSAGE_SCENE_TYPE action_mes_sc_ty = ACTION_MESSAGE_SCENE_TYPE.ACT;
		// Scene type is ACT when there is no actor, otherwise ACT_P or ACT_M by the actor's side,
		// switched to the NG variant when success_cnt is zero or less.
		if (info.action_chara)
		{
			if (info.action_chara.IsSide() == GROUP_ABSID.PLAYER)
			{
				action_mes_sc_ty = ACTION_MESSAGE_SCENE_TYPE.ACT_P;
				if (info.visobj.success_cnt <= 0)
				{
					action_mes_sc_ty = ACTION_MESSAGE_SCENE_TYPE.ACT_NG_P;
				}
			}
			else
			{
				action_mes_sc_ty = ACTION_MESSAGE_SCENE_TYPE.ACT_M;
				if (info.visobj.success_cnt <= 0)
				{
					action_mes_sc_ty = ACTION_MESSAGE_SCENE_TYPE.ACT_NG_M;
				}
			}
		}
		// Index i selects successive lines of the same text entry. Ids above 2000 first try their
		// own text with null effects; when that is empty, or the id is 2000 or below, the original
		// id with the action's effect and subeffect is tried. The first empty result ends the
		// loop, so 20 is the upper bound.
		for (int i = 0; i < 20; i++)
		{
			string text = string.Empty;
			if (2000 < (int)action_id)
			{
				text = btl_msg_act.ActionMessageMan.GetMessage(action_id, ACTION_EFFECT_E.NULL, ACTION_SUBEFFECT_E.NULL, action_mes_sc_ty, info.visobj.msg_special_id, normal_mode, i);
			}
			if (string.IsNullOrEmpty(text))
			{
				text = btl_msg_act.ActionMessageMan.GetMessage(org_action_id, effect_id, subeffect_id, action_mes_sc_ty, info.visobj.msg_special_id, normal_mode, i);
			}
			if (string.IsNullOrEmpty(text))
			{
				break;
			}
			string messtr = this.get_strwork();
			btl_mess.make_btl_message(text, ref messtr, ref this.m_mesmake_info, null);
			// meslist keeps the last added entry so a sound can be attached to it below.
			meslist = this.add_meslist(info.visobj, info.unique_id, 0, 0, BTLMES_WAIT.AUTO, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
		}
		// In NORMAL use the last announcement entry carries a sound: WHITLE for that action, SPELL
		// for any action whose data has actionType ATTACK.
		if (this.m_use_mode == BTLMES_MODE.NORMAL)
		{
			if (action_id == ACTION_LIST_E.WHITLE)
			{
				if (meslist != null)
				{
					meslist.snd_id = CBtlMessage.BTLMES_SNDCTRL.WHITLE;
				}
			}
			else
			{
				bool is_attack = false;
				ACTION_DATA action_data = dq_battle.monsterAI.getActionDataPtr(action_id);
				if (action_data != null && action_data.actionType == ACTION_TYPE.ATTACK)
				{
					is_attack = true;
				}
				if (is_attack && meslist != null)
				{
					meslist.snd_id = CBtlMessage.BTLMES_SNDCTRL.SPELL;
				}
			}
		}
		// Trailing text uses the same lookup order but with special id 1 in place of the visobj's
		// msg_special_id, and these entries wait by CNT.
		for (int j = 0; j < 20; j++)
		{
			string trail_text = string.Empty;
			if (2000 < (int)action_id)
			{
				trail_text = btl_msg_act.ActionMessageMan.GetMessage(action_id, ACTION_EFFECT_E.NULL, ACTION_SUBEFFECT_E.NULL, action_mes_sc_ty, 1, normal_mode, j);
			}
			if (string.IsNullOrEmpty(trail_text))
			{
				trail_text = btl_msg_act.ActionMessageMan.GetMessage(org_action_id, effect_id, subeffect_id, action_mes_sc_ty, 1, normal_mode, j);
			}
			if (string.IsNullOrEmpty(trail_text))
			{
				break;
			}
			string trail_messtr = this.get_strwork();
			btl_mess.make_btl_message(trail_text, ref trail_messtr, ref this.m_mesmake_info, null);
			this.add_meslist(info.visobj, info.unique_id, 0, 0, BTLMES_WAIT.CNT, trail_messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
		}
	}

	/// <summary>
	/// Adds action text only when the visobj carries a message-id override, passing the work to
	/// MakeActionMsg. Otherwise a blank-message visobj gets one blank entry and every other visobj
	/// gets nothing.
	/// </summary>
	public void MakeSpecialActionMsg(ref CBtlMessage.BTL_MESMAKE_ARGINFO info)
	{
		if (info.visobj == null)
		{
			return;
		}
		if (info.visobj.hide_action_msg)
		{
			return;
		}
		if (info.visobj.msg_info_act.is_use_action_id_msg)
		{
			this.MakeActionMsg(ref info);
		}
		else if (info.visobj.is_blank_msg)
		{
			this.make_blank_msg(ref info);
			return;
		}
	}

	/// <summary>
	/// Queues the encounter text and returns 1. It reads the monster groups, builds either a team
	/// line, one line per group for up to 3 groups, or one fixed text for more, then adds a
	/// first-strike line when a side struck first. It resets window placement, calls MakeEnd so
	/// playback starts from slot 0, and sets enemy_appear_msg, which makes StepNext leave window 0
	/// where it is.
	/// </summary>
	public int MakeMsgAppear(FIRST_ATTACK appear_type = FIRST_ATTACK.NG, bool boss_btl = false)
	{
		eDQ_LANG_CODE languageCode = lang_func.GetLanguageCode();
		string messtr = this.get_strwork();
		int[] group_unit_id = new int[4];
		int[] group_chara_num = new int[4];
		int group_num = 0;
		bool mixed_unit = false;
		// monster_num counts the whole monster side across all groups, not one group.
		int monster_num = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, null, 32, true, false, false, -1, false);
		// Scans monster groups 2..5 until the first empty one. For each group it records the first
		// unit id and the head count. mixed_unit is set when any group's unit differs from group 0's
		// unit.
		for (int i = 0; i < 4; i++)
		{
			group_unit_id[i] = -1;
			group_chara_num[i] = 0;
			BTL_CHARA_INFO[] group_charas = new BTL_CHARA_INFO[32];
			int chara_num = dq_battle.btlChrMan.ChooseGroup((GROUP_ID)(2 + i), group_charas, 32, true, false, false, -1, false);
			if (chara_num <= 0)
			{
				break;
			}
			group_unit_id[i] = group_charas[0].first_unit_id;
			group_chara_num[i] = chara_num;
			group_num++;
			if (group_unit_id[i] != group_unit_id[0])
			{
				mixed_unit = true;
			}
		}
		// In a battle-load fight against the player's own party the text names the team instead of
		// monster groups; the caption gets a "; " suffix for every language code except
		// LANG_START, LANG_FRA, LANG_ITA and LANG_NIPPON.
		if (dq_battle_cond.btlConditionMan.BattleLoadInMyParty())
		{
			CBtlMessage.BTL_MESMAKE_INFO team_info = new CBtlMessage.BTL_MESMAKE_INFO();
			team_info.Initialize();
			string btlCaption = dq_battle_cond.btlConditionMan.GetBattleLoadTeamCaption();
			string battleLoadTeamName = dq_battle_cond.btlConditionMan.GetBattleLoadTeamName();
			if (btlCaption != null)
			{
				team_info.team_caption = btlCaption;
				switch (languageCode)
				{
				case eDQ_LANG_CODE.LANG_START:
				case eDQ_LANG_CODE.LANG_FRA:
				case eDQ_LANG_CODE.LANG_ITA:
				case eDQ_LANG_CODE.LANG_NIPPON:
					break;
				default:
					team_info.team_caption += "; ";
					break;
				}
			}
			if (battleLoadTeamName != null)
			{
				team_info.team_name = battleLoadTeamName;
			}
			btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(BTLMES_ID.APPEAR_MONSTERTEAM), ref messtr, ref team_info, null);
		}
		else if (group_num <= 3)
		{
			// With 3 groups or fewer, one formatted line per group is concatenated into messtr;
			// with no group found the loop adds nothing. Boss battles use the boss wording unless
			// CheckBossEnemySudden accepts group 0's unit.
			string text = btl_msg_act.GetBtlExtMessageText(BTLMES_ID.APPEAR_MONSTER);
			bool boss_wording = false;
			if (boss_btl)
			{
				boss_wording = true;
				if (btl_mess.CheckBossEnemySudden(group_unit_id[0]))
				{
					boss_wording = false;
				}
			}
			if (boss_wording)
			{
				text = btl_msg_act.GetBtlExtMessageText(BTLMES_ID.APPEAR_MONSTER_BOSS);
			}
			for (int j = 0; j < group_num; j++)
			{
				CBtlMessage.BTL_MESMAKE_INFO name_info = new CBtlMessage.BTL_MESMAKE_INFO();
				name_info.Initialize();
				string group_str = string.Empty;
				string name;
				btl_mess.GetBtlCharaName(group_unit_id[j], out name, GROUP_ABSID.MONSTER);
				name_info.target_name.m_num = group_chara_num[j];
				// Name form by count and language: a group of two or more uses mode 2 in the USA,
				// EUROPE and SPN codes and mode 0 elsewhere, passing the unit id; a single
				// MONSTER_EX unit in EUROPE uses mode 1; other single units use mode 0. Names
				// without word info skip GetSystemWord.
				if (lang_func.SearchHashWordInfo(name) != null)
				{
					if (1 < group_chara_num[j])
					{
						if (languageCode == eDQ_LANG_CODE.LANG_USA || languageCode == eDQ_LANG_CODE.LANG_EUROPE || languageCode == eDQ_LANG_CODE.LANG_SPN)
						{
							lang_func.GetSystemWord(out name_info.target_name.m_name, name, 2, group_unit_id[j], eWORD_INFO_KAKU_GER.WIK_SYUKAKU);
						}
						else
						{
							lang_func.GetSystemWord(out name_info.target_name.m_name, name, 0, group_unit_id[j], eWORD_INFO_KAKU_GER.WIK_SYUKAKU);
						}
					}
					else if (languageCode == eDQ_LANG_CODE.LANG_EUROPE && btl_chrinfo.get_unit_category(group_unit_id[j]) == UNIT_CATEGORY.MONSTER_EX)
					{
						lang_func.GetSystemWord(out name_info.target_name.m_name, name, 1, 1, eWORD_INFO_KAKU_GER.WIK_SYUKAKU);
					}
					else
					{
						lang_func.GetSystemWord(out name_info.target_name.m_name, name, 0, 1, eWORD_INFO_KAKU_GER.WIK_SYUKAKU);
					}
				}
				btl_mess.make_btl_message(text, ref group_str, ref name_info, null);
				messtr += group_str;
			}
		}
		else
		{
			// Four or more groups get one fixed text with no names.
			messtr = btl_msg_act.GetBtlExtMessageText(BTLMES_ID.APPEAR_MONSTER_4G);
		}
		// The encounter entry waits BTLMES_WAITTIME_CNT_APPEAR, assigned after add_meslist so it
		// replaces the type default.
		CBtlMessage.MESLIST meslist = this.add_meslist(null, 0, 0, 0, BTLMES_WAIT.CNT, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
		if (meslist != null)
		{
			meslist.wait_cnt = btl_mess.BTLMES_WAITTIME_CNT_APPEAR;
		}
		messtr = this.get_strwork();
		// Only a first strike by the player or the monsters adds a second entry; FIRST_ATTACK.NG
		// and other values add nothing.
		switch (appear_type)
		{
		case FIRST_ATTACK.PLAYER:
		case FIRST_ATTACK.MONSTER:
		{
			CBtlMessage.BTL_MESMAKE_INFO first_atk_info = new CBtlMessage.BTL_MESMAKE_INFO();
			first_atk_info.Initialize();
			// Mixed groups are named with the word from get_mamononomure and counted as 2 so the
			// plural wording is chosen; otherwise group 0's name is used with the whole monster
			// count.
			if (mixed_unit)
			{
				first_atk_info.actor_name.m_name = btl_mess.get_mamononomure();
				first_atk_info.actor_name.m_num = 2;
				first_atk_info.mixed_unit = true;
				first_atk_info.action_chara_num = 2;
				first_atk_info.actor_name.SetWordInfo();
			}
			else
			{
				btl_mess.GetBtlCharaName(group_unit_id[0], out first_atk_info.actor_name.m_name, GROUP_ABSID.MONSTER);
				first_atk_info.actor_name.m_num = monster_num;
				first_atk_info.actor_name.SetWordInfo();
				if (lang_func.SearchHashWordInfo(first_atk_info.actor_name.m_name) != null)
				{
					lang_func.GetSystemWord(out first_atk_info.actor_name.m_name, first_atk_info.actor_name.m_name, 1, monster_num, eWORD_INFO_KAKU_GER.WIK_SYUKAKU);
				}
				first_atk_info.action_chara_num = monster_num;
			}
			string first_atk_text = string.Empty;
			// rand() % 2 chooses between two texts: id 100 plus variant for a player strike and
			// 110 plus variant for a monster strike.
			int variant = Conversion.rand() % 2;
			if (appear_type == FIRST_ATTACK.PLAYER)
			{
				first_atk_text = btl_msg_act.GetBtlExtMessageText((BTLMES_ID)(100 + variant));
			}
			if (appear_type == FIRST_ATTACK.MONSTER)
			{
				first_atk_text = btl_msg_act.GetBtlExtMessageText((BTLMES_ID)(110 + variant));
			}
			btl_mess.make_btl_message(first_atk_text, ref messtr, ref first_atk_info, null);
			// The first-strike entry waits BTLMES_WAITTIME_CNT_FIRST_ATTACK.
			meslist = this.add_meslist(null, 0, 0, 0, BTLMES_WAIT.CNT, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
			if (meslist)
			{
				meslist.wait_cnt = btl_mess.BTLMES_WAITTIME_CNT_FIRST_ATTACK;
			}
			break;
		}
		}
		// Only window 0 is bound to the shared message window controller and has its page cursor
		// turned off; window 1 just has its placement reset.
		for (int k = 0; k < 1; k++)
		{
			this.m_mes[k].SetControl(MessageWindowManager.Instance.Controller);
			this.m_mes[k].ResetAbsWinXY();
			this.m_mes[k].Preset(0);
			this.m_mes[k].DrawOkuri = false;
		}
		this.m_mes[1].ResetAbsWinXY();
		this.m_mes[1].Preset(0);
		this.MakeEnd();
		this.enemy_appear_msg = true;
		return 1;
	}

	/// <summary>
	/// Event version of the encounter text. Only the listed event battles add an entry, naming the
	/// single monster returned from MONSTERS1, and only when exactly one is returned. The window
	/// reset, MakeEnd and enemy_appear_msg follow for every event id, so playback is prepared even
	/// when nothing was added.
	/// </summary>
	public int MakeMsgSpecialAppear(EV_BTL event_battle_id)
	{
		if (event_battle_id == EV_BTL.EV_BTL_URABOSS_RYUJINO_2B || event_battle_id == EV_BTL.EV_BTL_URABOSS_RYUJINO_3B || event_battle_id == EV_BTL.EV_BTL_URABOSS_RYUJINO_4B || event_battle_id == EV_BTL.EV_BTL_URABOSS_RYUJINO_5B || event_battle_id == EV_BTL.EV_BTL_URABOSS_RYUJINO_6B || event_battle_id == EV_BTL.EV_BTL_URABOSS_RYUJINO_7B || event_battle_id == EV_BTL.EV_BTL_URABOSS_RYUJINO_8H)
		{
			BTL_CHARA_INFO[] group_charas = new BTL_CHARA_INFO[1];
			int chara_num = dq_battle.btlChrMan.ChooseGroup(GROUP_ID.MONSTERS1, group_charas, 1, true, true, false, -1, true);
			if (chara_num == 1)
			{
				CBtlMessage.BTL_MESMAKE_INFO appear_info = new CBtlMessage.BTL_MESMAKE_INFO();
				appear_info.Initialize();
				string name;
				btl_mess.GetBtlCharaName(group_charas[0].unit_id, out name, GROUP_ABSID.MONSTER);
				// The count is fixed at 1, so the singular name form is used whenever word info
				// exists; without word info the raw name is used.
				appear_info.target_name.m_num = 1;
				if (lang_func.SearchHashWordInfo(name) != null)
				{
					if (1 < appear_info.target_name.m_num)
					{
						eDQ_LANG_CODE languageCode = lang_func.GetLanguageCode();
						if (languageCode == eDQ_LANG_CODE.LANG_USA || languageCode == eDQ_LANG_CODE.LANG_EUROPE || languageCode == eDQ_LANG_CODE.LANG_SPN)
						{
							lang_func.GetSystemWord(out appear_info.target_name.m_name, name, 2, appear_info.target_name.m_num, eWORD_INFO_KAKU_GER.WIK_SYUKAKU);
						}
						else
						{
							lang_func.GetSystemWord(out appear_info.target_name.m_name, name, 0, appear_info.target_name.m_num, eWORD_INFO_KAKU_GER.WIK_SYUKAKU);
						}
					}
					else
					{
						lang_func.GetSystemWord(out appear_info.target_name.m_name, name, 0, 1, eWORD_INFO_KAKU_GER.WIK_SYUKAKU);
					}
				}
				else
				{
					appear_info.target_name.m_name = name;
				}
				string messtr = this.get_strwork();
				btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(BTLMES_ID.SPECIAL_APPEAR_MONSTER), ref messtr, ref appear_info, null);
				CBtlMessage.MESLIST meslist = this.add_meslist(null, 0, 0, 0, BTLMES_WAIT.CNT, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
				if (meslist != null)
				{
					meslist.wait_cnt = btl_mess.BTLMES_WAITTIME_CNT_APPEAR;
				}
			}
		}
		for (int i = 0; i < 1; i++)
		{
			this.m_mes[i].ResetAbsWinXY();
			this.m_mes[i].Preset(0);
			this.m_mes[i].DrawOkuri = false;
		}
		this.MakeEnd();
		this.enemy_appear_msg = true;
		return 1;
	}

	/// <summary>
	/// Adds one BEFORE_ACTION entry with the CONFUSE wait when the actor acts while confused; other
	/// actors add nothing. info.action_chara must be set, since its ai_params is read without a
	/// check.
	/// </summary>
	public void make_beginaction_state(ref CBtlMessage.BTL_MESMAKE_ARGINFO info)
	{
		string messtr = this.get_strwork();
		if (info.action_chara.ai_params.is_confused_action)
		{
			info.summary_action_effect = 0;
			btl_mess.convert_mesmake_info(ref info, ref this.m_mesmake_info, true, false, false, false, false);
			btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(BTLMES_ID.SP_ALREADY_KONRAN_ACTION), ref messtr, ref this.m_mesmake_info, null);
			this.add_meslist(info.visobj, info.unique_id, 0, 0, BTLMES_WAIT.CNT, messtr, CBtlMessage.MESTYPE.BEFORE_ACTION, btl_mess.BTLMES_WAITTIME_CNT_CONFUSE, null);
		}
	}

	/// <summary>
	/// For each visible, non-blank target that another character covered for (migawari_from set),
	/// adds one BEFORE_EFFECT entry built from both characters' names with the MIGAWARI wait.
	/// info.visobj must be set.
	/// </summary>
	public void make_befor_effect_msg(ref CBtlMessage.BTL_MESMAKE_ARGINFO info)
	{
		string messtr = this.get_strwork();
		int target_idnum = info.visobj.target_idnum;
		for (int i = 0; i < target_idnum; i++)
		{
			BTL_ACTION_TARGETINFO vis_target = info.visobj.target_info[i];
			if (!vis_target.msg_info.hide_msg && !vis_target.msg_info.show_blank_msg)
			{
				BTL_CHARA_INFO p_chara_info = vis_target.p_chara_info;
				BTL_CHARA_INFO migawari_from = vis_target.migawari_from;
				if (migawari_from != null)
				{
					info.summary_action_effect = 0;
					btl_mess.convert_mesmake_info_for_migawari(ref info, ref this.m_mesmake_info, p_chara_info, migawari_from);
					btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(BTLMES_ID.SP_MIGAWARI), ref messtr, ref this.m_mesmake_info, null);
					this.add_meslist(info.visobj, info.unique_id, 0, 0, BTLMES_WAIT.CNT, messtr, CBtlMessage.MESTYPE.BEFORE_EFFECT, btl_mess.BTLMES_WAITTIME_CNT_MIGAWARI, null);
				}
			}
		}
	}

	/// <summary>
	/// Queues the text for an actor that could not act. Text ids come from end_status by offset:
	/// 700 plus the status value for the main entry and 800 plus it for the follow entry, or 750
	/// and 850 when the visobj has a positive special id. Example: status value 5 gives 705 and
	/// 805, or 755 and 855. The follow entry is added only when its id has text.
	/// </summary>
	public void make_action_disable(ref CBtlMessage.BTL_MESMAKE_ARGINFO info, BTL_END_STAT end_status, BTL_CHARA_INFO end_status_supplier)
	{
		string messtr = this.get_strwork();
		info.summary_action_effect = 0;
		btl_mess.convert_mesmake_info(ref info, ref this.m_mesmake_info, true, false, false, false, false);
		// A supplied cause character replaces the target name in the shared info.
		if (end_status_supplier != null)
		{
			btl_mess.automake_chara_name(end_status_supplier.unit_id, end_status_supplier, ref this.m_mesmake_info.target_name, true);
		}
		string text = btl_msg_act.GetBtlExtMessageText((BTLMES_ID)(700 + (int)end_status));
		string follow_text = btl_msg_act.GetBtlExtMessageText((BTLMES_ID)(800 + (int)end_status));
		if (info.visobj.msg_special_id > 0)
		{
			text = btl_msg_act.GetBtlExtMessageText((BTLMES_ID)(750 + (int)end_status));
			follow_text = btl_msg_act.GetBtlExtMessageText((BTLMES_ID)(850 + (int)end_status));
		}
		int mes_no = 0;
		switch (end_status)
		{
		// ODOROKI with an actor uses a side-specific id, 725 for a player actor and 709 for
		// others, instead of the offset id.
		case BTL_END_STAT.ODOROKI:
			if (info.action_chara)
			{
				BTLMES_ID btlmessage_id;
				if (info.action_chara.IsSide() == GROUP_ABSID.PLAYER)
				{
					btlmessage_id = (BTLMES_ID)725;
				}
				else
				{
					btlmessage_id = (BTLMES_ID)709;
				}
				string odoroki_text = btl_msg_act.GetBtlExtMessageText(btlmessage_id);
				btl_mess.make_btl_message(odoroki_text, ref messtr, ref this.m_mesmake_info, null);
			}
			else
			{
				btl_mess.make_btl_message(text, ref messtr, ref this.m_mesmake_info, null);
			}
			break;
		// A failed escape names the party: with more than one character in HEROES the actor name
		// gets the plural suffix and a count of 2. A copy is changed so m_mesmake_info keeps the
		// singular name.
		case BTL_END_STAT.RUNAWAY_NG:
		{
			CBtlMessage.BTL_MESMAKE_INFO runaway_info = new CBtlMessage.BTL_MESMAKE_INFO();
			runaway_info.Initialize();
			runaway_info.Copy(this.m_mesmake_info);
			runaway_info.action_chara_num = 1;
			if (1 < dq_battle.btlChrMan.ChooseGroup(GROUP_ID.HEROES, null, 32, true, false, false, -1, false))
			{
				runaway_info.actor_name.m_name += btl_mess.get_plural_suffix();
				runaway_info.action_chara_num = 2;
			}
			btl_mess.make_btl_message(text, ref messtr, ref runaway_info, null);
			mes_no = 0;
			break;
		}
		case BTL_END_STAT.PARALYSIS:
		case BTL_END_STAT.SLEEP:
		case BTL_END_STAT.DEAD:
		case BTL_END_STAT.ODORI:
		case BTL_END_STAT.KOROBI:
		case BTL_END_STAT.SUKUMI:
		case BTL_END_STAT.UTTORI:
		case BTL_END_STAT.UTTORI2:
		case BTL_END_STAT.MITORE:
		case BTL_END_STAT.MIBURUI:
		case BTL_END_STAT.WARAI:
		case BTL_END_STAT.RYUUJIN:
		case BTL_END_STAT.NOROI:
		case BTL_END_STAT.KUBIWA:
		case BTL_END_STAT.IBARA:
		case BTL_END_STAT.TOMADOI:
		case BTL_END_STAT.PARALYSIS_RECOVER:
		case BTL_END_STAT.SLEEP_RECOVER:
		case BTL_END_STAT.CONFUSE_RECOVER:
		case BTL_END_STAT.NOREACTION:
		case BTL_END_STAT.ODOROKI2:
		case BTL_END_STAT.KOROBI2:
		case BTL_END_STAT.KOORITSUKI:
			btl_mess.make_btl_message(text, ref messtr, ref this.m_mesmake_info, null);
			break;
		// STANDBY yields an empty entry.
		case BTL_END_STAT.STANDBY:
			messtr = string.Empty;
			break;
		// Statuses without a case fill the text's placeholders directly from the actor and target
		// names; a failed substitution is only logged.
		default:
			if (!btl_mess.ReplaceSprintf(ref text, ref messtr, 3, new string[] {this.m_mesmake_info.actor_name.m_name, this.m_mesmake_info.target_name.m_name}))
			{
				BattleDebug.Log("battle message function [make_action_disable] Error?");
			}
			break;
		}
		this.add_meslist(info.visobj, info.unique_id, 0, mes_no, BTLMES_WAIT.AUTO, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
		if (!string.IsNullOrEmpty(follow_text))
		{
			this.add_meslist(info.visobj, info.unique_id, 0, 1, BTLMES_WAIT.AUTO, follow_text, CBtlMessage.MESTYPE.NORMAL, 0, null);
		}
	}

	/// <summary>
	/// Queues the text for an action that failed its pre-check, id 200 plus err. A team-call
	/// failure names the team found from the fourth target's result_point, NGMP and MAHOTON fill
	/// actor data from info, and other codes use the text unchanged. When the id has no text, an
	/// entry is still added with the empty work string.
	/// </summary>
	public void make_action_exeerr(ref CBtlMessage.BTL_MESMAKE_ARGINFO info, int err)
	{
		string messtr = this.get_strwork();
		string text = btl_msg_act.GetBtlExtMessageText((BTLMES_ID)(200 + err));
		if (!string.IsNullOrEmpty(text))
		{
			CBtlMessage.BTL_MESMAKE_INFO err_info = new CBtlMessage.BTL_MESMAKE_INFO();
			err_info.Initialize();
			switch ((BTL_CHECK_ACTSTS)err)
			{
			case BTL_CHECK_ACTSTS.NOT_CALLTEAM:
				err_info.team_name = dq_main.SaveData.MonsterTeam.GetTeamName(info.visobj.target_info[3].result_point);
				btl_mess.make_btl_message(text, ref messtr, ref err_info, null);
				break;
			case BTL_CHECK_ACTSTS.NGMP:
			case BTL_CHECK_ACTSTS.MAHOTON:
				btl_mess.convert_mesmake_info(ref info, ref err_info, true, false, false, false, false);
				btl_mess.make_btl_message(text, ref messtr, ref err_info, null);
				break;
			default:
				messtr = text;
				break;
			}
		}
		// mes_no is 1 unless the current tail entry already holds a newline or CheckMessageGyou
		// reports the new text as too long, in which case it is 0.
		int mes_no = 1;
		if (this.list_now)
		{
			if (0 <= this.list_now.message.IndexOf("\n"))
			{
				mes_no = 0;
			}
			if (this.CheckMessageGyou(messtr))
			{
				mes_no = 0;
			}
		}
		this.add_meslist(info.visobj, info.unique_id, 0, mes_no, BTLMES_WAIT.AUTO, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
	}

	/// <summary>
	/// Only err 3 adds an entry: text id 413 as a BEFORE_ACTION entry with the IKINARI_OSOU wait.
	/// Other err values add nothing.
	/// </summary>
	public void make_threaten_msg(ref CBtlMessage.BTL_MESMAKE_ARGINFO info, int err)
	{
		if (err == 3)
		{
			string messtr = this.get_strwork();
			info.summary_action_effect = 0;
			btl_mess.convert_mesmake_info(ref info, ref this.m_mesmake_info, true, false, false, false, false);
			btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText((BTLMES_ID)(410 + err)), ref messtr, ref this.m_mesmake_info, null);
			this.add_meslist(info.visobj, info.unique_id, 0, 0, BTLMES_WAIT.AUTO, messtr, CBtlMessage.MESTYPE.BEFORE_ACTION, btl_mess.BTLMES_WAITTIME_CNT_IKINARI_OSOU, null);
		}
	}

    /// <summary>
    /// Writes the per-target miss text for make_action_faction_damage. With is_dark_barrier the
    /// SP_RAPUSON_EVENT text is used, and an empty text returns before the caller's state is
    /// touched. Otherwise up to 20 entries come from the target's scene type, first from the
    /// action's own text for ids above 2000, then from the original id with DAMAGE effect. On
    /// completion current_msg becomes miss, already_miss_msg is set, and msg_changed rises when the
    /// previous kind differed.
    /// </summary>
    private void make_action_faction_damage_INTERNAL_MAKE_DAMAE_MISS_MESSAGE(
        ref BTL_MESMAKE_ARGINFO info,
        BTL_ACTION_TARGETINFO pVisTar,
        ACTION_LIST_E action_id, ACTION_LIST_E action_id_org, bool is_dark_barrier,
        bool is_field, ref current_msg_is current_msg, ref bool msg_changed, ref bool already_miss_msg
    )
    {
        // The target name is loaded before any text is built so every entry names this target.
        btl_mess.automake_chara_name(pVisTar.target_unit_id, pVisTar.p_chara_info, ref m_mesmake_info.target_name, true);

        if (is_dark_barrier)
        {
            string added_str_special = btl_msg_act.GetBtlExtMessageText(BTLMES_ID.SP_RAPUSON_EVENT);

            if (string.IsNullOrEmpty(added_str_special))
            {
                return;
            }

            string added_mes_special = get_strwork();
            btl_mess.make_btl_message(added_str_special, ref added_mes_special, ref m_mesmake_info, null);
            add_meslist(info.visobj, info.unique_id, pVisTar.sub_unique_id, 0, BTLMES_WAIT.CNT, added_mes_special
                , CBtlMessage.MESTYPE.NORMAL, btl_mess.BTLMES_WAITTIME_CNT_ATTACK_ALONE);
        }
        else
        {
            ACTION_MESSAGE_SCENE_TYPE messageSceneType = btl_mess.GetMessageSceneType(pVisTar);

            for (int j = 0; ; j++)
            {
                string added_str = null;

                if ((int)action_id > 2000)
                {
                    added_str = btl_msg_act.ActionMessageMan.GetMessage(action_id,
                        ACTION_EFFECT_E.NULL, ACTION_SUBEFFECT_E.NULL,
                        messageSceneType, pVisTar.msg_special_id, is_field, j);
                }
                if (string.IsNullOrEmpty(added_str))
                {
                    added_str = btl_msg_act.ActionMessageMan.GetMessage(action_id_org,
                        ACTION_EFFECT_E.DAMAGE, ACTION_SUBEFFECT_E.NULL,
                        messageSceneType, pVisTar.msg_special_id, is_field, j);
                }
                if (string.IsNullOrEmpty(added_str))
                {
                    break;
                }
                // The limit is checked after a text is found, so indices 0 to 19 can each add an
                // entry and index 20 ends the loop.
                if (j >= 20)
                {
                    break;
                }
                string messtr = get_strwork();
                btl_mess.make_btl_message(added_str, ref messtr, ref m_mesmake_info, null);
                add_meslist(info.visobj, info.unique_id, pVisTar.sub_unique_id, 0, BTLMES_WAIT.CNT, messtr
                    , CBtlMessage.MESTYPE.NORMAL, btl_mess.BTLMES_WAITTIME_CNT_ATTACK_ALONE);
            }
        }
        if (current_msg != current_msg_is.miss)
        {
            msg_changed = true;
        }
        current_msg = current_msg_is.miss;
        already_miss_msg = true;
    }

	/// <summary>
	/// Queues damage-related text for an action against its targets, or its self-reactions when
	/// info.for_selfreaction is set. A first pass counts outcomes; a second pass walks the targets
	/// in order and writes either summary entries, each once and at the first visible target, or
	/// per-target entries, as per_target_msg decides. Summary mode ends with a third pass adding
	/// each target's non-damage side effects. meslist keeps the last damage entry so a following
	/// death text can be joined onto it.
	/// </summary>
	public void make_action_faction_damage(ref CBtlMessage.BTL_MESMAKE_ARGINFO info)
	{
		// Nothing is written without a visobj, or when the chosen list is null or has no entries.
		if (info.visobj == null)
		{
			return;
		}
		if (!info.for_selfreaction && info.visobj.target_idnum <= 0)
		{
			return;
		}
		if (info.for_selfreaction && info.visobj.selfreaction_num <= 0)
		{
			return;
		}
		bool normal_mode = this.m_use_mode == BTLMES_MODE.NORMAL;
		int target_num = info.visobj.target_idnum;
		BTL_ACTION_TARGETINFO[] targets = info.visobj.target_info;
		// Self-reactions use their own count and array in place of the target list.
		if (info.for_selfreaction)
		{
			target_num = info.visobj.selfreaction_num;
			targets = info.visobj.selfreaction_info;
		}
		if (target_num <= 0)
		{
			return;
		}
		if (targets == null)
		{
			return;
		}
		ACTION_LIST_E action_id = info.visobj.action_tagid;
		ACTION_LIST_E action_id_org = info.visobj.action_tagid_org;
		// Same folding as in MakeActionMsg: 3012 becomes 12.
		if (3000 <= (int)action_id)
		{
			action_id = (ACTION_LIST_E)((int)action_id % 3000);
		}
		ACTION_DATA actionDataPtr = dq_battle.monsterAI.getActionDataPtr(action_id);
		if (object.ReferenceEquals(actionDataPtr, dq_battle.monsterAI.getActionDataPtr(ACTION_LIST_E.NULL)))
		{
			actionDataPtr = dq_battle.monsterAI.getActionDataPtr(action_id_org);
		}
		int unit_id = info.visobj.unit_id;
		bool per_target_msg = false;
		// per_target_msg asks for per-target messages. It is cleared when the action carries misc flag 16,
		// which requests a grouped summary, and for self-reactions.
		if (actionDataPtr != null && ((actionDataPtr.misc_flags & 16u) == 0u))
		{
			per_target_msg = true;
		}
		if (info.for_selfreaction)
		{
			per_target_msg = false;
		}
		int hit_num = 0;
		int dead_num = 0;
		int sokushi_num = 0;
		int miss_num = 0;
		int mikawashi_num = 0;
		int mahokanta_num = 0;
		int kaishin_num = 0;
		int not_mahokanta_num = 0;
		int other_effect_num = 0;
		BTL_ACTION_TARGETINFO first_hit = null;
		BTL_ACTION_TARGETINFO first_dead = null;
		BTL_ACTION_TARGETINFO first_miss = null;
		BTL_ACTION_TARGETINFO first_mikawashi = null;
		bool is_dark_barrier = false;
		// This first pass only counts targets by outcome. hit_num counts hits, dead_num deaths,
		// sokushi_num instant kills, miss_num no-damage or plain faints, mikawashi_num dodges,
		// mahokanta_num reflects and kaishin_num criticals. The first target of each kind is kept as
		// its representative.
		for (int i = 0; i < target_num; i++)
		{
			BTL_ACTION_TARGETINFO tally_tar = targets[i];
			if (tally_tar.msg_info.default_effect == ACTION_EFFECT_E.DAMAGE || tally_tar.msg_info.default_effect == ACTION_EFFECT_E.SOKUSHI)
			{
				if (tally_tar.reaction == BTL_DMG_REACT.DMG || tally_tar.reaction == BTL_DMG_REACT.DMG2)
				{
					hit_num++;
					if (first_hit == null)
					{
						first_hit = tally_tar;
					}
				}
				if (tally_tar.reaction == BTL_DMG_REACT.DEAD || tally_tar.reaction == BTL_DMG_REACT.DEAD2)
				{
					dead_num++;
					if (first_dead == null)
					{
						first_dead = tally_tar;
					}
					// A death counts toward hit_num unless it came from a SOKUSHI effect, so a
					// killing hit still gets summary damage text; sokushi_num lets the summary
					// death text be skipped when every death was instant.
					if (tally_tar.msg_info.default_effect == ACTION_EFFECT_E.SOKUSHI)
					{
						sokushi_num++;
					}
					else
					{
						hit_num++;
						if (first_hit == null)
						{
							first_hit = tally_tar;
						}
					}
				}
				if (tally_tar.reaction == BTL_DMG_REACT.NODMG || tally_tar.reaction == BTL_DMG_REACT.NODMG2 || tally_tar.reaction == BTL_DMG_REACT.NODMG_SHIELD || tally_tar.reaction == BTL_DMG_REACT.NODMG2_SHIELD || tally_tar.reaction == BTL_DMG_REACT.NODMG_SHIELD_NON || tally_tar.reaction == BTL_DMG_REACT.NODMG2_SHIELD_NON)
				{
					miss_num++;
					if (first_miss == null)
					{
						first_miss = tally_tar;
					}
				}
				if (tally_tar.reaction == BTL_DMG_REACT.FAINT || tally_tar.reaction == BTL_DMG_REACT.FAINT2)
				{
					if (tally_tar.msg_info.is_mikawashi)
					{
						mikawashi_num++;
						if (first_mikawashi == null)
						{
							first_mikawashi = tally_tar;
						}
					}
					else
					{
						miss_num++;
						if (first_miss == null)
						{
							first_miss = tally_tar;
						}
					}
				}
				// A MAHOKANTA reaction inside a damaging effect counts as a reflect and as nothing
				// else.
				if (tally_tar.reaction == BTL_DMG_REACT.MAHOKANTA)
				{
					mahokanta_num++;
				}
				else
				{
					not_mahokanta_num++;
				}
				if (tally_tar.kaishin_flag)
				{
					kaishin_num++;
				}
				// A target in a different scene from the acting command whose result_status has
				// the tested bit marks the action with is_dark_barrier; miss text then switches to
				// SP_RAPUSON_EVENT.
				if (info.visobj.act_scene_id != tally_tar.target_scene_id && (tally_tar.result_status & 274877906944L) != 0L)
				{
					is_dark_barrier = true;
				}
			}
			else
			{
				// Targets whose default effect is neither DAMAGE nor SOKUSHI are counted apart and
				// handled by the effect passes.
				other_effect_num++;
			}
		}
		// For TEAM_MIND_BREAK the representative hit becomes the first target that did not faint
		// and gained a positive add_point; without one, first_hit keeps the value from the tally.
		if (action_id == ACTION_LIST_E.TEAM_MIND_BREAK)
		{
			for (int j = 0; j < target_num; j++)
			{
				BTL_ACTION_TARGETINFO mind_break_tar = targets[j];
				if (mind_break_tar.reaction != BTL_DMG_REACT.FAINT && mind_break_tar.reaction != BTL_DMG_REACT.FAINT2)
				{
					if (0 < mind_break_tar.add_point)
					{
						first_hit = mind_break_tar;
						break;
					}
				}
			}
		}
		// current_msg remembers the kind of the last text written and decides whether a death text
		// may be appended to the damage entry before it. The *_done flags and already_miss_msg
		// keep each summary text to one per action.
		current_msg_is current_msg = current_msg_is.none;
		CBtlMessage.MESLIST meslist = null;
		bool damage_msg_done = false;
		bool dead_msg_done = false;
		bool already_miss_msg = false;
		bool mikawashi_msg_done = false;
		bool kaishin_msg_done = false;
		for (int k = 0; k < target_num; k++)
		{
			BTL_ACTION_TARGETINFO vis_tar = targets[k];
			if (!vis_tar.msg_info.hide_msg)
			{
				// Targets that were already dead before this action get nothing here;
				// blank-message targets get one blank entry and nothing else.
				if (vis_tar.reaction != BTL_DMG_REACT.DEAD_ALREADY)
				{
					if (vis_tar.msg_info.show_blank_msg)
					{
						this.make_blank_msg(ref info);
					}
					else
					{
						BTL_CHARA_INFO p_chara_info = vis_tar.p_chara_info;
						GROUP_ABSID side;
						if (p_chara_info != null)
						{
							side = p_chara_info.IsSide();
						}
						else
						{
							side = GROUP_ABSID.UNKNOWN;
						}
						GROUP_ABSID target_side = side;
						// Critical text is added once per action, before any damage text, and only
						// when the acting unit is of HERO category.
						if (0 < kaishin_num && !kaishin_msg_done && btl_chrinfo.get_unit_category(unit_id) == UNIT_CATEGORY.HERO)
						{
							bool has_newline = false;
							bool too_many_lines = false;
							if (this.list_now != null && !string.IsNullOrEmpty(this.list_now.message))
							{
								has_newline = (0 <= this.list_now.message.IndexOf("\n"));
								too_many_lines = this.CheckMessageGyou(this.list_now.message);
							}
							int mes_no_kaishin;
							if (has_newline || too_many_lines)
							{
								mes_no_kaishin = 0;
							}
							else
							{
								mes_no_kaishin = 1;
							}
							string btlExtMessageText = btl_msg_act.GetBtlExtMessageText(BTLMES_ID.KAISHIN);
							this.add_meslist(info.visobj, info.unique_id, 0, mes_no_kaishin, BTLMES_WAIT.CNT, btlExtMessageText, CBtlMessage.MESTYPE.BEFORE_EFFECT, btl_mess.BTLMES_WAITTIME_CNT_KAISHIN, null);
							kaishin_msg_done = true;
						}
						bool msg_changed = false;
						// Summary damage text is written once, at the first visible target, using
						// first_hit for the scene and special id and with summary_action_effect
						// set to 1 for convert_mesmake_info.
						if (!per_target_msg && 0 < hit_num && first_hit != null && !damage_msg_done && !info.visobj.hide_damage_msg)
						{
							int damage_effect = 1;
							info.summary_action_effect = 1;
							btl_mess.convert_mesmake_info(ref info, ref this.m_mesmake_info, true, true, false, false, true);
							ACTION_MESSAGE_SCENE_TYPE messageSceneType = btl_mess.GetMessageSceneType(first_hit);
							// The existing count decides below whether single-target wording may
							// replace a group text.
							int affected_num = 0;
							// affected_num counts targets with any non-zero value. A single such target
							// allows the single-target wording below.
							for (int l = 0; l < target_num; l++)
							{
								if (targets[l].add_point != 0)
								{
									affected_num++;
								}
							}
							for (int j = 0; j < 20; j++)
							{
								string text = null;
								if (2000 < (int)action_id)
								{
									text = btl_msg_act.ActionMessageMan.GetMessage(action_id, ACTION_EFFECT_E.NULL, ACTION_SUBEFFECT_E.NULL, messageSceneType, first_hit.msg_special_id, normal_mode, j);
								}
								if (string.IsNullOrEmpty(text))
								{
									text = btl_msg_act.ActionMessageMan.GetMessage(action_id_org, (ACTION_EFFECT_E)damage_effect, ACTION_SUBEFFECT_E.NULL, messageSceneType, first_hit.msg_special_id, normal_mode, j);
								}
								if (string.IsNullOrEmpty(text))
								{
									break;
								}
								if (j >= 20)
								{
									break;
								}
								// With a single target, a single affected target, or a header
								// equal to get_summary_caption, two group texts are swapped for
								// single-target texts: the ATTACK_BOOMERANG M_OK text becomes the
								// ATTACK one and the GIRA P_OK text becomes the MERA one. The swap
								// compares whole strings.
								if (target_num == 1 || affected_num == 1 || (!string.IsNullOrEmpty(this.m_mesmake_info.avg_header) && Conversion.strcmp(this.m_mesmake_info.avg_header, btl_mess.get_summary_caption()) == 0))
								{
									if (text == btl_msg_act.ActionMessageMan.GetMessage(ACTION_LIST_E.ATTACK_BOOMERANG, ACTION_MESSAGE_SCENE_TYPE.M_OK, 0, false, 0))
									{
										text = btl_msg_act.ActionMessageMan.GetMessage(ACTION_LIST_E.ATTACK, ACTION_MESSAGE_SCENE_TYPE.M_OK, 0, false, 0);
									}
									if (text == btl_msg_act.ActionMessageMan.GetMessage(ACTION_LIST_E.GIRA, ACTION_MESSAGE_SCENE_TYPE.P_OK, 0, false, 0))
									{
										text = btl_msg_act.ActionMessageMan.GetMessage(ACTION_LIST_E.MERA, ACTION_MESSAGE_SCENE_TYPE.P_OK, 0, false, 0);
									}
								}
								string messtr = this.get_strwork();
								btl_mess.make_btl_message(text, ref messtr, ref this.m_mesmake_info, null);
								int mesListWait;
								// Two or more hits use the WIDE wait, a single hit the ALONE wait.
								if (2 <= hit_num)
								{
									mesListWait = btl_mess.BTLMES_WAITTIME_CNT_ATTACK_WIDE;
								}
								else
								{
									mesListWait = btl_mess.BTLMES_WAITTIME_CNT_ATTACK_ALONE;
								}
								meslist = this.add_meslist(info.visobj, info.unique_id, first_hit.sub_unique_id, 0, BTLMES_WAIT.CNT, messtr, CBtlMessage.MESTYPE.NORMAL, mesListWait, null);
							}
							current_msg = current_msg_is.damage;
							damage_msg_done = true;
							msg_changed = true;
						}
						// Summary death text is written once, only when at least one death was not
						// instant, and only while the current target is not on the player side;
						// player deaths are written per target below in both modes.
						if (!per_target_msg && 0 < dead_num && dead_num > sokushi_num && first_dead != null && !dead_msg_done)
						{
							if (target_side != GROUP_ABSID.PLAYER)
							{
								info.summary_action_effect = 0;
								btl_mess.convert_mesmake_info(ref info, ref this.m_mesmake_info, true, false, true, false, false);
								ACTION_MESSAGE_SCENE_TYPE summary_dead_scene = ACTION_MESSAGE_SCENE_TYPE.DEAD_M;
								int summary_dead_ofs = 1;
								string summary_dead_text = null;
								if (2000 < (int)action_id)
								{
									summary_dead_text = btl_msg_act.ActionMessageMan.GetMessage(action_id, ACTION_EFFECT_E.NULL, ACTION_SUBEFFECT_E.NULL, summary_dead_scene, first_dead.msg_special_id, false, 0);
								}
								if (string.IsNullOrEmpty(summary_dead_text))
								{
									summary_dead_text = btl_msg_act.ActionMessageMan.GetMessage(action_id_org, ACTION_EFFECT_E.DAMAGE, ACTION_SUBEFFECT_E.NULL, summary_dead_scene, first_dead.msg_special_id, false, 0);
								}
								// Fallback order: the action's own text, then the original id with
								// the target's special id, then the original id with special id 0,
								// then fixed text 211 after make_dead_charaname.
								if (string.IsNullOrEmpty(summary_dead_text))
								{
									summary_dead_text = btl_msg_act.ActionMessageMan.GetMessage(action_id_org, ACTION_EFFECT_E.DAMAGE, ACTION_SUBEFFECT_E.NULL, summary_dead_scene, 0, false, 0);
								}
								string messtr = this.get_strwork();
								if (!string.IsNullOrEmpty(summary_dead_text))
								{
									btl_mess.make_btl_message(summary_dead_text, ref messtr, ref this.m_mesmake_info, null);
								}
								else
								{
									summary_dead_text = btl_msg_act.GetBtlExtMessageText((BTLMES_ID)(210 + summary_dead_ofs));
									string summary_dead_plain;
									btl_mess.make_dead_charaname(ref this.m_mesmake_info.target_name, out summary_dead_plain);
									btl_mess.make_btl_message(summary_dead_text, ref messtr, ref this.m_mesmake_info, null);
								}
								CBtlMessage.MESLIST summary_nextlist = null;
								int mes_no = 0;
								// The death text is appended as a second line to the previous
								// damage entry, through add_meslist's concatenation path, when the
								// last text was damage and neither that entry nor the death
								// template holds a newline. Otherwise it becomes its own entry and
								// the join state is reset.
								if (current_msg == current_msg_is.damage && meslist != null)
								{
									bool summary_prev_multiline = 0 <= meslist.message.IndexOf("\n");
									bool summary_dead_multiline = 0 <= summary_dead_text.IndexOf("\n");
									if (!summary_prev_multiline && !summary_dead_multiline)
									{
										if (!dead_msg_done)
										{
											summary_nextlist = meslist;
										}
										mes_no = 1;
									}
									else
									{
										meslist = null;
										mes_no = 0;
										current_msg = current_msg_is.none;
									}
								}
								else
								{
									meslist = null;
									mes_no = 0;
									current_msg = current_msg_is.none;
								}
								this.add_meslist(info.visobj, info.unique_id, first_dead.sub_unique_id, mes_no, BTLMES_WAIT.CNT, messtr, CBtlMessage.MESTYPE.NORMAL, btl_mess.BTLMES_WAITTIME_CNT_ATTACK_ALONE, summary_nextlist);
								dead_msg_done = true;
								msg_changed = true;
							}
						}
						// Per-target damage text is written for hits and deaths in per-target mode
						// unless hide_damage_msg is set, and for instant-kill targets in both
						// modes.
						if (vis_tar.reaction == BTL_DMG_REACT.DMG || vis_tar.reaction == BTL_DMG_REACT.DMG2 || vis_tar.reaction == BTL_DMG_REACT.DEAD || vis_tar.reaction == BTL_DMG_REACT.DEAD2)
						{
							if (per_target_msg && !info.visobj.hide_damage_msg || vis_tar.msg_info.default_effect == ACTION_EFFECT_E.SOKUSHI)
							{
								int effect_sel;
								if (vis_tar.msg_info.default_effect == ACTION_EFFECT_E.SOKUSHI)
								{
									effect_sel = 3;
								}
								else
								{
									effect_sel = 1;
								}
								int effect_table = effect_sel;
								// The header is cleared so a per-target entry carries no group
								// caption, and the target's own name and add_point are loaded.
								this.m_mesmake_info.avg_header = string.Empty;
								btl_mess.automake_chara_name(vis_tar.target_unit_id, vis_tar.p_chara_info, ref this.m_mesmake_info.target_name, true);
								this.m_mesmake_info.SetValue(0, vis_tar.add_point, 0);
								ACTION_MESSAGE_SCENE_TYPE damage_scene = btl_mess.GetMessageSceneType(vis_tar);
								// Same limit as the miss helper: a text found at index 20 ends the
								// loop.
								for (int j = 0; ; j++)
								{
									string damage_text = null;
									if (2000 < (int)action_id)
									{
										damage_text = btl_msg_act.ActionMessageMan.GetMessage(action_id, ACTION_EFFECT_E.NULL, ACTION_SUBEFFECT_E.NULL, damage_scene, vis_tar.msg_special_id, normal_mode, j);
									}
									if (string.IsNullOrEmpty(damage_text))
									{
										damage_text = btl_msg_act.ActionMessageMan.GetMessage(action_id_org, (ACTION_EFFECT_E)effect_table, ACTION_SUBEFFECT_E.NULL, damage_scene, vis_tar.msg_special_id, normal_mode, j);
									}
									if (string.IsNullOrEmpty(damage_text))
									{
										break;
									}
									if (j >= 20)
									{
										break;
									}
									string messtr = this.get_strwork();
									btl_mess.make_btl_message(damage_text, ref messtr, ref this.m_mesmake_info, null);
									int mesListWait;
									if (2 <= hit_num)
									{
										mesListWait = btl_mess.BTLMES_WAITTIME_CNT_ATTACK_WIDE;
									}
									else
									{
										mesListWait = btl_mess.BTLMES_WAITTIME_CNT_ATTACK_ALONE;
									}
									meslist = this.add_meslist(info.visobj, info.unique_id, vis_tar.sub_unique_id, 0, BTLMES_WAIT.CNT, messtr, CBtlMessage.MESTYPE.NORMAL, mesListWait, null);
								}
								// Only ordinary damage lets the next death text join onto it; a
								// SOKUSHI entry sets current_msg to sokushi, so the death text
								// after it stands alone.
								if (effect_table == 1)
								{
									current_msg = current_msg_is.damage;
									damage_msg_done = true;
								}
								if (effect_table == 3)
								{
									current_msg = current_msg_is.sokushi;
								}
								msg_changed = true;
							}
						}
						// Per-target death text is written in per-target mode for any side, and
						// for player-side targets in both modes, unless hide_dead_msg is set.
						// Player targets use DEAD_P with fixed fallback 210, others DEAD_M with
						// 211.
						if (vis_tar.reaction == BTL_DMG_REACT.DEAD || vis_tar.reaction == BTL_DMG_REACT.DEAD2)
						{
							if (per_target_msg || target_side == GROUP_ABSID.PLAYER)
							{
								if (!vis_tar.msg_info.hide_dead_msg)
								{
									btl_mess.automake_chara_name(vis_tar.target_unit_id, vis_tar.p_chara_info, ref this.m_mesmake_info.target_name, true);
									ACTION_MESSAGE_SCENE_TYPE dead_scene = ACTION_MESSAGE_SCENE_TYPE.DEAD;
									int dead_ofs = 0;
									if (target_side == GROUP_ABSID.PLAYER)
									{
										dead_scene = ACTION_MESSAGE_SCENE_TYPE.DEAD_P;
										dead_ofs = 0;
									}
									else
									{
										dead_scene = ACTION_MESSAGE_SCENE_TYPE.DEAD_M;
										dead_ofs = 1;
									}
									string messtr = this.get_strwork();
									string dead_text = null;
									if (2000 < (int)action_id)
									{
										dead_text = btl_msg_act.ActionMessageMan.GetMessage(action_id, ACTION_EFFECT_E.NULL, ACTION_SUBEFFECT_E.NULL, dead_scene, vis_tar.msg_special_id, false, 0);
									}
									if (string.IsNullOrEmpty(dead_text))
									{
										dead_text = btl_msg_act.ActionMessageMan.GetMessage(action_id_org, ACTION_EFFECT_E.DAMAGE, ACTION_SUBEFFECT_E.NULL, dead_scene, vis_tar.msg_special_id, false, 0);
									}
									if (string.IsNullOrEmpty(dead_text))
									{
										dead_text = btl_msg_act.ActionMessageMan.GetMessage(action_id_org, ACTION_EFFECT_E.DAMAGE, ACTION_SUBEFFECT_E.NULL, dead_scene, 0, false, 0);
									}
									if (!string.IsNullOrEmpty(dead_text))
									{
										btl_mess.make_btl_message(dead_text, ref messtr, ref this.m_mesmake_info, null);
									}
									else
									{
										dead_text = btl_msg_act.GetBtlExtMessageText((BTLMES_ID)(210 + dead_ofs));
										string dead_plain;
										btl_mess.make_dead_charaname(ref this.m_mesmake_info.target_name, out dead_plain);
										btl_mess.make_btl_message(dead_text, ref messtr, ref this.m_mesmake_info, null);
									}
									CBtlMessage.MESLIST nextlist = null;
									int mes_no = 0;
									if (current_msg == current_msg_is.damage && meslist != null)
									{
										bool prev_multiline = 0 <= meslist.message.IndexOf("\n");
										bool dead_multiline = 0 <= dead_text.IndexOf("\n");
										if (!prev_multiline && !dead_multiline)
										{
											if (!dead_msg_done)
											{
												nextlist = meslist;
											}
											mes_no = 1;
										}
										else
										{
											meslist = null;
											mes_no = 0;
											current_msg = current_msg_is.none;
										}
									}
									else
									{
										meslist = null;
										mes_no = 0;
										current_msg = current_msg_is.none;
									}
									this.add_meslist(info.visobj, info.unique_id, vis_tar.sub_unique_id, mes_no, BTLMES_WAIT.CNT, messtr, CBtlMessage.MESTYPE.NORMAL, btl_mess.BTLMES_WAITTIME_CNT_ATTACK_ALONE, nextlist);
									dead_msg_done = true;
									msg_changed = true;
								}
							}
						}
						// Summary miss text is written once, only when no target was hit or killed
						// and at least one missed, using first_miss for the scene and special id.
						if (!per_target_msg && hit_num == 0 && dead_num == 0 && miss_num > 0 && first_miss != null && !already_miss_msg)
						{
							info.summary_action_effect = 0;
							btl_mess.convert_mesmake_info(ref info, ref this.m_mesmake_info, true, false, false, false, false);
							if (is_dark_barrier)
							{
								string added_str_special = btl_msg_act.GetBtlExtMessageText(BTLMES_ID.SP_RAPUSON_EVENT);
								// An empty SP_RAPUSON_EVENT text stops the whole target loop, so
								// later targets get nothing from this pass.
								if (string.IsNullOrEmpty(added_str_special))
								{
									break;
								}
								string messtr = this.get_strwork();
								btl_mess.make_btl_message(added_str_special, ref messtr, ref this.m_mesmake_info, null);
								this.add_meslist(info.visobj, info.unique_id, first_miss.sub_unique_id, 0, BTLMES_WAIT.CNT, messtr, CBtlMessage.MESTYPE.NORMAL, btl_mess.BTLMES_WAITTIME_CNT_ATTACK_ALONE, null);
							}
							else
							{
								ACTION_MESSAGE_SCENE_TYPE messageSceneTypeMiss = btl_mess.GetMessageSceneType(first_miss);
								// NOROI_ATTACK misses use P_NG or M_NG by the missed target's side
								// instead of its computed scene; first_miss.p_chara_info must be
								// set here.
								if (action_id == ACTION_LIST_E.NOROI_ATTACK)
								{
									if (first_miss.p_chara_info.IsSide() == GROUP_ABSID.PLAYER)
									{
										messageSceneTypeMiss = ACTION_MESSAGE_SCENE_TYPE.P_NG;
									}
									else
									{
										messageSceneTypeMiss = ACTION_MESSAGE_SCENE_TYPE.M_NG;
									}
								}
								for (int j = 0; ; j++)
								{
									string textMiss = null;
									if (2000 < (int)action_id)
									{
										textMiss = btl_msg_act.ActionMessageMan.GetMessage(action_id, ACTION_EFFECT_E.NULL, ACTION_SUBEFFECT_E.NULL, messageSceneTypeMiss, first_miss.msg_special_id, normal_mode, j);
									}
									if (string.IsNullOrEmpty(textMiss))
									{
										textMiss = btl_msg_act.ActionMessageMan.GetMessage(action_id_org, ACTION_EFFECT_E.DAMAGE, ACTION_SUBEFFECT_E.NULL, messageSceneTypeMiss, first_miss.msg_special_id, normal_mode, j);
									}
									if (string.IsNullOrEmpty(textMiss))
									{
										break;
									}
									if (j >= 20)
									{
										break;
									}
									string messtr = this.get_strwork();
									btl_mess.make_btl_message(textMiss, ref messtr, ref this.m_mesmake_info, null);
									this.add_meslist(info.visobj, info.unique_id, first_miss.sub_unique_id, 0, BTLMES_WAIT.CNT, messtr, CBtlMessage.MESTYPE.NORMAL, btl_mess.BTLMES_WAITTIME_CNT_ATTACK_ALONE, null);
								}
							}
							if (current_msg != current_msg_is.miss)
							{
								msg_changed = true;
							}
							current_msg = current_msg_is.miss;
							already_miss_msg = true;
						}
						// Summary text 511 is written once, only when every damaging outcome was a
						// mikawashi faint.
						if (!per_target_msg && hit_num == 0 && dead_num == 0 && miss_num == 0 && mikawashi_num > 0 && first_mikawashi != null && !mikawashi_msg_done)
						{
							info.summary_action_effect = 0;
							btl_mess.convert_mesmake_info(ref info, ref this.m_mesmake_info, true, false, false, false, false);
							string mikawashi_text = btl_msg_act.GetBtlExtMessageText((BTLMES_ID)511);
							string mikawashi_messtr = this.get_strwork();
							btl_mess.make_btl_message(mikawashi_text, ref mikawashi_messtr, ref this.m_mesmake_info, null);
							this.add_meslist(info.visobj, info.unique_id, first_mikawashi.sub_unique_id, 0, BTLMES_WAIT.CNT, mikawashi_messtr, CBtlMessage.MESTYPE.NORMAL, btl_mess.BTLMES_WAITTIME_CNT_ATTACK_ALONE, null);
							if (current_msg != current_msg_is.mikawashi)
							{
								msg_changed = true;
							}
							current_msg = current_msg_is.mikawashi;
							mikawashi_msg_done = true;
						}
						// Per-target misses: a target with reaction NONE and no react_status, or
						// any NODMG variant, goes through the shared miss helper.
						if (vis_tar.reaction == BTL_DMG_REACT.NONE && vis_tar.react_status == 0L || (vis_tar.reaction == BTL_DMG_REACT.NODMG || vis_tar.reaction == BTL_DMG_REACT.NODMG2 || vis_tar.reaction == BTL_DMG_REACT.NODMG_SHIELD || vis_tar.reaction == BTL_DMG_REACT.NODMG2_SHIELD || vis_tar.reaction == BTL_DMG_REACT.NODMG_SHIELD_NON || vis_tar.reaction == BTL_DMG_REACT.NODMG2_SHIELD_NON))
						{
							if (per_target_msg)
							{
                                this.make_action_faction_damage_INTERNAL_MAKE_DAMAE_MISS_MESSAGE(ref info
                                    , vis_tar
                                    , action_id, action_id_org
                                    , is_dark_barrier, normal_mode
                                    , ref current_msg, ref msg_changed, ref already_miss_msg
                                );
							}
						}
						// Per-target faints: a fainted target without is_mikawashi first gets the
						// miss text; then every fainted target gets a 511 entry. An empty 511 text
						// stops the target loop.
						if (vis_tar.reaction == BTL_DMG_REACT.FAINT || vis_tar.reaction == BTL_DMG_REACT.FAINT2)
						{
							if (per_target_msg)
							{
								if (!vis_tar.msg_info.is_mikawashi)
								{
                                    this.make_action_faction_damage_INTERNAL_MAKE_DAMAE_MISS_MESSAGE(ref info
                                        , vis_tar
                                        , action_id, action_id_org
                                        , is_dark_barrier, normal_mode
                                        , ref current_msg, ref msg_changed, ref already_miss_msg
                                    );
									if (vis_tar.reaction != BTL_DMG_REACT.FAINT && vis_tar.reaction != BTL_DMG_REACT.FAINT2)
									{
										break;
									}
								}
								btl_mess.automake_chara_name(vis_tar.target_unit_id, vis_tar.p_chara_info, ref this.m_mesmake_info.target_name, true);
								// FAINT2 reloads the shared info from info before the 511 text is
								// built.
								if (vis_tar.reaction == BTL_DMG_REACT.FAINT2)
								{
									btl_mess.convert_mesmake_info(ref info, ref this.m_mesmake_info, true, false, false, false, false);
								}
								string faint_text = btl_msg_act.GetBtlExtMessageText((BTLMES_ID)511);
								if (string.IsNullOrEmpty(faint_text))
								{
									break;
								}
								string faint_messtr = this.get_strwork();
								btl_mess.make_btl_message(faint_text, ref faint_messtr, ref this.m_mesmake_info, null);
								this.add_meslist(info.visobj, info.unique_id, vis_tar.sub_unique_id, 0, BTLMES_WAIT.CNT, faint_messtr, CBtlMessage.MESTYPE.NORMAL, btl_mess.BTLMES_WAITTIME_CNT_ATTACK_ALONE, null);
								if (current_msg != current_msg_is.mikawashi)
								{
									msg_changed = true;
								}
								current_msg = current_msg_is.mikawashi;
								mikawashi_msg_done = true;
							}
						}
						// Reflected targets are written only in per-target mode; the text depends
						// on the target's side, waits with the MAHOKANTA count, and an empty text
						// stops the target loop.
						if (vis_tar.reaction == BTL_DMG_REACT.MAHOKANTA)
						{
							bool write_reflect = false;
							bool name_only = false;
							if (per_target_msg)
							{
								write_reflect = true;
								name_only = true;
							}
							if (write_reflect)
							{
								if (name_only)
								{
									btl_mess.automake_chara_name(vis_tar.target_unit_id, vis_tar.p_chara_info, ref this.m_mesmake_info.target_name.m_name, true);
								}
								else
								{
									info.summary_action_effect = 0;
									btl_mess.convert_mesmake_info(ref info, ref this.m_mesmake_info, true, false, false, false, false);
								}
								string added_str = null;
								if (target_side == GROUP_ABSID.PLAYER)
								{
									added_str = btl_msg_act.GetBtlExtMessageText(BTLMES_ID.SP_REFLECT_MAHOKANTA_P);
								}
								else
								{
									added_str = btl_msg_act.GetBtlExtMessageText(BTLMES_ID.SP_REFLECT_MAHOKANTA_M);
								}
								if (string.IsNullOrEmpty(added_str))
								{
									break;
								}
								string messtr = this.get_strwork();
								btl_mess.make_btl_message(added_str, ref messtr, ref this.m_mesmake_info, null);
								this.add_meslist(info.visobj, info.unique_id, vis_tar.sub_unique_id, 0, BTLMES_WAIT.CNT, messtr, CBtlMessage.MESTYPE.NORMAL, btl_mess.BTLMES_WAITTIME_CNT_MAHOKANTA, null);
								if (current_msg != current_msg_is.mahokanta)
								{
									msg_changed = true;
								}
								current_msg = current_msg_is.mahokanta;
							}
						}
						// Any other reaction in per-target mode writes the target's successful
						// non-damage default effect, entry after entry until the table has no
						// more, each with AUTO wait and no 20-entry limit.
						if (vis_tar.reaction != BTL_DMG_REACT.DMG && vis_tar.reaction != BTL_DMG_REACT.DMG2 && vis_tar.reaction != BTL_DMG_REACT.DEAD && vis_tar.reaction != BTL_DMG_REACT.DEAD2 && vis_tar.reaction != BTL_DMG_REACT.NODMG && vis_tar.reaction != BTL_DMG_REACT.NODMG2 && vis_tar.reaction != BTL_DMG_REACT.NODMG_SHIELD && vis_tar.reaction != BTL_DMG_REACT.NODMG2_SHIELD && vis_tar.reaction != BTL_DMG_REACT.NODMG_SHIELD_NON && vis_tar.reaction != BTL_DMG_REACT.NODMG2_SHIELD_NON && vis_tar.reaction != BTL_DMG_REACT.MAHOKANTA)
						{
							if (per_target_msg)
							{
								ACTION_EFFECT_E default_effect = vis_tar.msg_info.default_effect;
								ACTION_SUBEFFECT_E default_sub_effect = vis_tar.msg_info.default_sub_effect;
								if (0 <= (int)default_effect && default_effect != ACTION_EFFECT_E.DAMAGE && default_effect != ACTION_EFFECT_E.SOKUSHI && vis_tar.msg_info.is_success)
								{
									ACTION_MESSAGE_SCENE_TYPE effect_scene = btl_mess.GetMessageSceneType(vis_tar);
									CBtlMessage.BTL_MESMAKE_INFO effect_info = new CBtlMessage.BTL_MESMAKE_INFO();
									effect_info.Initialize();
									info.summary_action_effect = 0;
									btl_mess.convert_mesmake_info(ref info, ref effect_info, false, true, false, false, true);
									btl_mess.automake_chara_name(vis_tar.target_unit_id, vis_tar.p_chara_info, ref effect_info.target_name, true);
									effect_info.SetValue(0, vis_tar.add_point, 0);
									int mes_no = 0;
									for (;;)
									{
										string effect_text = btl_msg_act.ActionMessageMan.GetMessage(default_effect, default_sub_effect, effect_scene, vis_tar.msg_special_id, normal_mode, mes_no);
										if (string.IsNullOrEmpty(effect_text))
										{
											break;
										}
										string effect_messtr = this.get_strwork();
										btl_mess.make_btl_message(effect_text, ref effect_messtr, ref effect_info, null);
										this.add_meslist(info.visobj, info.unique_id, vis_tar.sub_unique_id, 0, BTLMES_WAIT.AUTO, effect_messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
										mes_no++;
									}
								}
							}
						}
					}
				}
			}
		}
		// Summary mode then adds side effects for every visible, successful target with a
		// non-damage, non-SOKUSHI default effect. Targets at 0 HP or less are skipped unless the
		// effect is STEAL, and p_chara_info must be set. These entries pass sub id 0, so their
		// counts go to the visobj.
		if (!per_target_msg)
		{
			for (int k = 0; k < target_num; k++)
			{
				BTL_ACTION_TARGETINFO effect_tar = targets[k];
				if (!effect_tar.msg_info.hide_msg)
				{
					if (!effect_tar.msg_info.show_blank_msg)
					{
						if (effect_tar.msg_info.is_success)
						{
							ACTION_EFFECT_E side_default_effect = effect_tar.msg_info.default_effect;
							ACTION_SUBEFFECT_E side_default_sub_effect = effect_tar.msg_info.default_sub_effect;
							if (0 <= (int)side_default_effect && side_default_effect != ACTION_EFFECT_E.DAMAGE)
							{
								if (side_default_effect != ACTION_EFFECT_E.SOKUSHI)
								{
									if (effect_tar.p_chara_info.GetHp() <= 0)
									{
										if (side_default_effect != ACTION_EFFECT_E.STEAL)
										{
											continue;
										}
									}
									ACTION_MESSAGE_SCENE_TYPE side_effect_scene = btl_mess.GetMessageSceneType(effect_tar);
									CBtlMessage.BTL_MESMAKE_INFO side_effect_info = new CBtlMessage.BTL_MESMAKE_INFO();
									side_effect_info.Initialize();
									info.summary_action_effect = 0;
									btl_mess.convert_mesmake_info(ref info, ref side_effect_info, false, true, false, false, true);
									btl_mess.automake_chara_name(effect_tar.target_unit_id, effect_tar.p_chara_info, ref side_effect_info.target_name, true);
									side_effect_info.SetValue(0, effect_tar.add_point, 0);
									int side_mes_no = 0;
									for (;;)
									{
										string side_effect_text = btl_msg_act.ActionMessageMan.GetMessage(side_default_effect, side_default_sub_effect, side_effect_scene, effect_tar.msg_special_id, normal_mode, side_mes_no);
										if (string.IsNullOrEmpty(side_effect_text))
										{
											break;
										}
										string side_effect_messtr = this.get_strwork();
										btl_mess.make_btl_message(side_effect_text, ref side_effect_messtr, ref side_effect_info, null);
										this.add_meslist(info.visobj, info.unique_id, 0, 0, BTLMES_WAIT.AUTO, side_effect_messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
										side_mes_no++;
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Queues text for actions handled outside the damage path. info.visobj must be set, and
	/// actionDataPtr must be non-null wherever its fields are read. Threaten and run-away actions
	/// add nothing and zero the target count; TEAM_CALL and ITETSUKU_HADOU add one entry each;
	/// other actions get a per-target reaction pass that ends with a shared no-change entry when
	/// every target of a multi-target action had no effect and nothing was written.
	/// </summary>
	public void make_action_faction_not_damage(ref CBtlMessage.BTL_MESMAKE_ARGINFO info)
	{
		if (!info.for_selfreaction && info.visobj.target_idnum <= 0)
		{
			return;
		}
		if (info.for_selfreaction && info.visobj.selfreaction_num <= 0)
		{
			return;
		}
		bool normal_mode = this.m_use_mode == BTLMES_MODE.NORMAL;
		int target_num = info.visobj.target_idnum;
		BTL_ACTION_TARGETINFO[] targets = info.visobj.target_info;
		if (info.for_selfreaction)
		{
			target_num = info.visobj.selfreaction_num;
			targets = info.visobj.selfreaction_info;
		}
		ACTION_LIST_E action_id = info.visobj.action_tagid;
		ACTION_LIST_E action_id_org = info.visobj.action_tagid_org;
		if (3000 <= (int)action_id)
		{
			action_id = (ACTION_LIST_E)((int)action_id % 3000);
		}
		ACTION_DATA actionDataPtr = dq_battle.monsterAI.getActionDataPtr(action_id);
		if (object.ReferenceEquals(actionDataPtr, dq_battle.monsterAI.getActionDataPtr(ACTION_LIST_E.NULL)))
		{
			actionDataPtr = dq_battle.monsterAI.getActionDataPtr(action_id_org);
		}
		ACTION_EFFECT_E effect_id = ACTION_EFFECT_E.NULL;
		ACTION_SUBEFFECT_E subeffect_id = ACTION_SUBEFFECT_E.NULL;
		if (actionDataPtr)
		{
			effect_id = actionDataPtr.effectType;
			subeffect_id = actionDataPtr.subEffectType;
		}
		// Zeroing target_idnum also empties the target list for any later message pass on this
		// visobj.
		if (action_id == ACTION_LIST_E.THREATEN_P)
		{
			info.visobj.target_idnum = 0;
			return;
		}
		if (action_id == ACTION_LIST_E.RUNAWAY_P || action_id == ACTION_LIST_E.RUNAWAY_P_FAILURE || action_id == ACTION_LIST_E.RUNAWAY_P_FAILURE_2)
		{
			info.visobj.target_idnum = 0;
			return;
		}
		if (action_id == ACTION_LIST_E.TEAM_CALL)
		{
			string text = btl_msg_act.ActionMessageMan.GetMessage(action_id, ACTION_MESSAGE_SCENE_TYPE.M_OK, 0, normal_mode, 0);
			if (!string.IsNullOrEmpty(text))
			{
				int unit_id;
				if (info.action_chara != null)
				{
					unit_id = info.action_chara.unit_id;
				}
				else
				{
					unit_id = 0;
				}
				int visobj_unit_id = unit_id;
				// The visobj's unit id, when present, takes precedence over the actor's for the
				// name.
				if (info.visobj != null)
				{
					visobj_unit_id = info.visobj.unit_id;
				}
				btl_mess.automake_chara_name(visobj_unit_id, info.action_chara, ref this.m_mesmake_info.target_name, true);
				string messtr = this.get_strwork();
				btl_mess.make_btl_message(text, ref messtr, ref this.m_mesmake_info, null);
				this.add_meslist(info.visobj, info.unique_id, 0, 0, BTLMES_WAIT.CNT, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
			}
		}
		else
		{
			int shown_num = 0;
			int no_effect_num = 0;
			// shown_num counts visible targets. no_effect_num counts those that ended with no effect,
			// a reflect, a curse guard or an outright failure.
			for (int i = 0; i < target_num; i++)
			{
				// The tally covers every visible target, including blank-message ones.
				BTL_ACTION_TARGETINFO tally_tar = targets[i];
				if (!tally_tar.msg_info.hide_msg)
				{
					shown_num++;
					if (tally_tar.reaction == BTL_DMG_REACT.NONE || tally_tar.reaction == BTL_DMG_REACT.MAHOKANTA || tally_tar.reaction == BTL_DMG_REACT.NOROI_GUARD || tally_tar.reaction == BTL_DMG_REACT.ABOUT_FAILURE)
					{
						no_effect_num++;
					}
				}
			}
			if (shown_num > 0)
			{
				int name_max = 2;
				CBtlMessage.CBTLMES_NAMEINFO[] target_names = new CBtlMessage.CBTLMES_NAMEINFO[name_max];
				// Collects the names of the first two visible, non-blank targets into
				// target_names, which make_btl_message receives for every reaction entry below.
				// After two names the loop runs on without effect.
				for (int j = 0, tar_idx = 0; tar_idx < target_num; tar_idx++)
				{
					if (j < name_max)
					{
						BTL_ACTION_TARGETINFO name_tar = targets[tar_idx];
						if (name_tar.msg_info.hide_msg)
						{
							continue;
						}
						if (name_tar.msg_info.show_blank_msg)
						{
							continue;
						}
						btl_mess.automake_chara_name(name_tar.target_unit_id, name_tar.p_chara_info, ref target_names[j], true);
						j++;
					}
				}
				// first_side comes from targets[0] even when that target is hidden.
				GROUP_ABSID first_side = GROUP_ABSID.UNKNOWN;
				if (0 < target_num)
				{
					BTL_ACTION_TARGETINFO first_tar = targets[0];
					if (first_tar.p_chara_info != null)
					{
						first_side = first_tar.p_chara_info.IsSide();
					}
				}
				// Scene for ITETSUKU_HADOU: OK variants when any target succeeded, NG variants
				// otherwise, each split into P, M or plain by first_side.
				if (action_id == ACTION_LIST_E.ITETSUKU_HADOU)
				{
					info.summary_action_effect = 0;
					btl_mess.convert_mesmake_info(ref info, ref this.m_mesmake_info, false, true, false, false, false);
					ACTION_MESSAGE_SCENE_TYPE messageSceneType;
					if (0 < info.visobj.success_cnt)
					{
						if (first_side == GROUP_ABSID.PLAYER)
						{
							messageSceneType = ACTION_MESSAGE_SCENE_TYPE.P_OK;
						}
						else if (first_side == GROUP_ABSID.MONSTER)
						{
							messageSceneType = ACTION_MESSAGE_SCENE_TYPE.M_OK;
						}
						else
						{
							messageSceneType = ACTION_MESSAGE_SCENE_TYPE.OK;
						}
					}
					else if (first_side == GROUP_ABSID.PLAYER)
					{
						messageSceneType = ACTION_MESSAGE_SCENE_TYPE.P_NG;
					}
					else if (first_side == GROUP_ABSID.MONSTER)
					{
						messageSceneType = ACTION_MESSAGE_SCENE_TYPE.M_NG;
					}
					else
					{
						messageSceneType = ACTION_MESSAGE_SCENE_TYPE.NG;
					}
					string hadou_text = null;
					if (2000 < (int)action_id)
					{
						hadou_text = btl_msg_act.ActionMessageMan.GetMessage(action_id, ACTION_EFFECT_E.NULL, ACTION_SUBEFFECT_E.NULL, messageSceneType, 0, normal_mode, 0);
					}
					if (string.IsNullOrEmpty(hadou_text))
					{
						hadou_text = btl_msg_act.ActionMessageMan.GetMessage(action_id_org, ACTION_EFFECT_E.NULL, ACTION_SUBEFFECT_E.NULL, messageSceneType, 0, normal_mode, 0);
					}
					if (!string.IsNullOrEmpty(hadou_text))
					{
						string messtr = this.get_strwork();
						btl_mess.make_btl_message(hadou_text, ref messtr, ref this.m_mesmake_info, null);
						this.add_meslist(info.visobj, info.unique_id, 0, 0, BTLMES_WAIT.CNT, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
					}
				}
				else
				{
					// For these recovery actions, when nothing succeeded and actionRadius has the
					// 4U bit outside battle play mode or the 8U bit inside it, one P_NG entry with
					// special id 1 replaces all per-target text and the method returns.
					if (action_id == ACTION_LIST_E.BEHOMARA || action_id == ACTION_LIST_E.BEHOMAZUN || action_id == ACTION_LIST_E.SEKAIJU_SHIZUKU || action_id == ACTION_LIST_E.MANGETSUSOU)
					{
						if (info.visobj.success_cnt <= 0)
						{
							bool single_ng_line = false;
							if ( !btl_playdata.IsBattlePlayMode() && (actionDataPtr.actionRadius & 4U) != 0U)
							{
								single_ng_line = true;
							}
							if (btl_playdata.IsBattlePlayMode() && (actionDataPtr.actionRadius & 8U) != 0U)
							{
								single_ng_line = true;
							}
							if (single_ng_line)
							{
								info.summary_action_effect = 0;
								btl_mess.convert_mesmake_info(ref info, ref this.m_mesmake_info, false, true, false, false, false);
								ACTION_MESSAGE_SCENE_TYPE messageType = ACTION_MESSAGE_SCENE_TYPE.P_NG;
								int mes_no = 1;
								string ng_text = btl_msg_act.ActionMessageMan.GetMessage(action_id_org, ACTION_EFFECT_E.NULL, ACTION_SUBEFFECT_E.NULL, messageType, mes_no, normal_mode, 0);
								if (!string.IsNullOrEmpty(ng_text))
								{
									string ng_messtr = this.get_strwork();
									btl_mess.make_btl_message(ng_text, ref ng_messtr, ref this.m_mesmake_info, null);
									this.add_meslist(info.visobj, info.unique_id, 0, 0, BTLMES_WAIT.CNT, ng_messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
								}
								return;
							}
						}
					}
					int written_num = 0;
					for (int k = 0; k < target_num; k++)
					{
						BTL_ACTION_TARGETINFO vis_tar = targets[k];
						if (!vis_tar.msg_info.hide_msg)
						{
							if (vis_tar.msg_info.show_blank_msg)
							{
								this.make_blank_msg(ref info);
							}
							else
							{
								// With misc flag 16 or for self-reactions, only the first target
								// that actually writes text gets an entry. personal_msg picks
								// per-target wording: it is set when flag 16 is clear or the
								// visobj asks for personal text, and cleared when it asks for
								// total text. A dead player-side target always gets its own
								// personal entry.
								bool gets_line = true;
								if ((actionDataPtr.misc_flags & 16u) != 0u && written_num > 0)
								{
									gets_line = false;
								}
								if (info.for_selfreaction && written_num > 0)
								{
									gets_line = false;
								}
								bool personal_msg = false;
								if ((actionDataPtr.misc_flags & 16u) == 0u)
								{
									personal_msg = true;
								}
								if (info.visobj.need_personal_msg)
								{
									personal_msg = true;
								}
								if (info.visobj.need_total_msg)
								{
									personal_msg = false;
								}
								if (vis_tar.reaction == BTL_DMG_REACT.DEAD || vis_tar.reaction == BTL_DMG_REACT.DEAD2)
								{
									if (vis_tar.p_chara_info.IsSide() == GROUP_ABSID.PLAYER)
									{
										personal_msg = true;
										gets_line = true;
									}
								}
								bool is_mahokanta = false;
								if (vis_tar.reaction == BTL_DMG_REACT.MAHOKANTA)
								{
									is_mahokanta = true;
								}
								if (gets_line || is_mahokanta)
								{
									// Summary wording fills actor and target data from info with
									// the target flag on; personal wording and reflects load the
									// single target's name.
									if (!personal_msg && !is_mahokanta)
									{
										info.summary_action_effect = 0;
										btl_mess.convert_mesmake_info(ref info, ref this.m_mesmake_info, true, true, false, false, false);
									}
									else
									{
										info.summary_action_effect = 0;
										btl_mess.convert_mesmake_info(ref info, ref this.m_mesmake_info, false, false, false, false, false);
										btl_mess.automake_chara_name(vis_tar.target_unit_id, vis_tar.p_chara_info, ref this.m_mesmake_info.target_name, true);
									}
									string react_text = null;
									int wait_cnt = 0;
									bool from_table = false;
									switch (vis_tar.reaction)
									{
									// Fixed reaction texts come first. DEAD_ALREADY writes 521
									// only when the action has a single target.
									case BTL_DMG_REACT.DEAD_ALREADY:
										if (target_num == 1)
										{
											react_text = btl_msg_act.GetBtlExtMessageText((BTLMES_ID)521);
											wait_cnt = 0;
										}
										break;
									case BTL_DMG_REACT.HUKKATSU_FAIL:
										react_text = btl_msg_act.GetBtlActionMessageText((BTLMES_ID)614);
										wait_cnt = 0;
										break;
									case BTL_DMG_REACT.ACCUMLATE:
									{
										int tame_level = vis_tar.tame_level;
										if (tame_level > 0)
										{
											// ACCUMLATE uses id 270 plus tame_level minus 1, so
											// level 2 gives 271; level 0 or below leaves the text
											// empty.
											react_text = btl_msg_act.GetBtlExtMessageText((BTLMES_ID)(270 + tame_level - 1));
											wait_cnt = 0;
										}
										break;
									}
									case BTL_DMG_REACT.TENSION_SAGE:
									{
										int tame_level = vis_tar.tame_level;
										if (tame_level > 0)
										{
											react_text = btl_msg_act.GetBtlExtMessageText(BTLMES_ID.TENSION_SAGE);
											wait_cnt = 0;
										}
										else
										{
											react_text = btl_msg_act.GetBtlExtMessageText(BTLMES_ID.TENSION_RESET);
											wait_cnt = 0;
										}
										break;
									}
									case BTL_DMG_REACT.MAHOKANTA:
										if (vis_tar.p_chara_info.IsSide() == GROUP_ABSID.PLAYER)
										{
											react_text = btl_msg_act.GetBtlExtMessageText(BTLMES_ID.SP_REFLECT_MAHOKANTA_P);
										}
										else
										{
											react_text = btl_msg_act.GetBtlExtMessageText(BTLMES_ID.SP_REFLECT_MAHOKANTA_M);
										}
										wait_cnt = btl_mess.BTLMES_WAITTIME_CNT_MAHOKANTA;
										break;
									default:
									{
										string reaction_str = btl_mess.get_reaction_str((short)vis_tar.reaction, ref info, vis_tar);
										if (!string.IsNullOrEmpty(reaction_str))
										{
											react_text = reaction_str;
											wait_cnt = 0;
										}
										break;
									}
									}
									// A dodge replaces any reaction text with 511, and a
									// dark-barrier target then replaces that with
									// SP_RAPUSON_EVENT.
									if (vis_tar.msg_info.is_mikawashi)
									{
										react_text = btl_msg_act.GetBtlExtMessageText((BTLMES_ID)511);
										wait_cnt = 0;
									}
									if (info.visobj.act_scene_id != vis_tar.target_scene_id && (vis_tar.result_status & 274877906944L) != 0L)
									{
										react_text = btl_msg_act.GetBtlExtMessageText(BTLMES_ID.SP_RAPUSON_EVENT);
									}
									ACTION_MESSAGE_SCENE_TYPE scene_type = ACTION_MESSAGE_SCENE_TYPE.UNKNOWN;
									// Table lookup when no fixed text applies. Effect and
									// subeffect start from the action data and are replaced by the
									// target's default effect when that is positive; the target
									// may redirect the action id, or drop it to use only its
									// default effect. A subeffect of 0 is passed as -1.
									if (string.IsNullOrEmpty(react_text))
									{
										scene_type = btl_mess.GetMessageSceneType(vis_tar);
										ACTION_LIST_E msg_action_id = action_id;
										int effect_no = (int)actionDataPtr.effectType;
										int subeffect_no = (int)actionDataPtr.subEffectType;
										if (0 < (int)vis_tar.msg_info.default_effect)
										{
											effect_no = (int)vis_tar.msg_info.default_effect;
											subeffect_no = (int)vis_tar.msg_info.default_sub_effect;
										}
										if (vis_tar.msg_info.is_use_action_id_target)
										{
											msg_action_id = vis_tar.msg_info.action_id_target;
										}
										if (vis_tar.msg_info.is_use_only_default_effect)
										{
											msg_action_id = ACTION_LIST_E.NULL;
											effect_no = (int)vis_tar.msg_info.default_effect;
											subeffect_no = (int)vis_tar.msg_info.default_sub_effect;
										}
										if (subeffect_no == 0)
										{
											subeffect_no = -1;
										}
										react_text = null;
										if (vis_tar.msg_info.is_use_only_default_effect)
										{
											react_text = btl_msg_act.ActionMessageMan.GetMessage(ACTION_LIST_E.NULL, (ACTION_EFFECT_E)effect_no, (ACTION_SUBEFFECT_E)subeffect_no, scene_type, vis_tar.msg_special_id, normal_mode, 0);
										}
										else
										{
											if (2000 < (int)msg_action_id)
											{
												react_text = btl_msg_act.ActionMessageMan.GetMessage(msg_action_id, ACTION_EFFECT_E.NULL, ACTION_SUBEFFECT_E.NULL, scene_type, vis_tar.msg_special_id, normal_mode, 0);
											}
											if (string.IsNullOrEmpty(react_text))
											{
												react_text = btl_msg_act.ActionMessageMan.GetMessage(action_id_org, (ACTION_EFFECT_E)effect_no, (ACTION_SUBEFFECT_E)subeffect_no, scene_type, vis_tar.msg_special_id, normal_mode, 0);
											}
										}
										from_table = true;
										wait_cnt = 0;
									}
									// When no text is found, the target adds nothing and is not
									// counted in written_num.
									if (string.IsNullOrEmpty(react_text))
									{
										continue;
									}
									int mes_no = 0;
									int point;
									// With misc flag 16 the value placeholder is 0 instead of the
									// target's add_point.
									if ((actionDataPtr.misc_flags & 16u) == 0u)
									{
										point = vis_tar.add_point;
									}
									else
									{
										point = 0;
									}
									this.m_mesmake_info.SetValue(mes_no, point, 0);
									CBtlMessage.MESLIST meslist = null;
									int line_no = 0;
									// The first pass writes react_text; later passes fetch line_no
									// 1, 2 and on from the action's text with the action data's
									// effect and subeffect, not the target overrides, until none
									// is found. Fixed texts and an UNKNOWN scene stop after one
									// entry, and hide_standard_msg writes none.
									for (;;)
									{
										if (vis_tar.msg_info.hide_standard_msg)
										{
											break;
										}
										if (line_no >= 1)
										{
											react_text = null;
											if (2000 < (int)action_id)
											{
												react_text = btl_msg_act.ActionMessageMan.GetMessage(action_id, ACTION_EFFECT_E.NULL, ACTION_SUBEFFECT_E.NULL, scene_type, vis_tar.msg_special_id, normal_mode, line_no);
											}
											if (string.IsNullOrEmpty(react_text))
											{
												react_text = btl_msg_act.ActionMessageMan.GetMessage(action_id_org, effect_id, subeffect_id, scene_type, vis_tar.msg_special_id, normal_mode, line_no);
											}
											if (string.IsNullOrEmpty(react_text))
											{
												break;
											}
										}
										string line_messtr = this.get_strwork();
										btl_mess.make_btl_message(react_text, ref line_messtr, ref this.m_mesmake_info, target_names);
										// Personal entries and lone targets wait
										// BTLMES_WAITTIME_CNT_ACTION_ALONE; others keep the wait
										// set above, where 0 falls back to the NORMAL default.
										if (personal_msg || vis_tar.is_alone)
										{
											wait_cnt = btl_mess.BTLMES_WAITTIME_CNT_ACTION_ALONE;
										}
										meslist = this.add_meslist(info.visobj, info.unique_id, vis_tar.sub_unique_id, 0, BTLMES_WAIT.CNT, line_messtr, CBtlMessage.MESTYPE.NORMAL, wait_cnt, null);
										// BEHOMARA and BEHOMAZUN entries outside battle play mode
										// scroll on their own, because KeyInput reports a key for
										// them while another entry follows.
										if (action_id == ACTION_LIST_E.BEHOMARA || action_id == ACTION_LIST_E.BEHOMAZUN)
										{
											if ( !btl_playdata.IsBattlePlayMode())
											{
												if (meslist != null)
												{
													meslist.auto_scroll = true;
												}
											}
										}
										// Only table-driven text (from_table) has follow-up lines.
										// Fixed reaction texts stop after one line.
										if (!from_table)
										{
											break;
										}
										if (scene_type == ACTION_MESSAGE_SCENE_TYPE.UNKNOWN)
										{
											break;
										}
										line_no++;
									}
									// In NORMAL use, action ids 0 to 700 whose effect is KAIFUKU
									// or ZENKAIFUKU mark the last entry of a HEAL reaction with
									// the HOIMI sound, which StepNext plays when that entry is
									// shown.
									if (this.m_use_mode == BTLMES_MODE.NORMAL && (int)action_id >= 0 && (int)action_id < 701 && (actionDataPtr.effectType == ACTION_EFFECT_E.KAIFUKU || actionDataPtr.effectType == ACTION_EFFECT_E.ZENKAIFUKU))
									{
										if (vis_tar.reaction == BTL_DMG_REACT.HEAL && meslist != null)
										{
											meslist.snd_id = CBtlMessage.BTLMES_SNDCTRL.HOIMI;
										}
									}
									if (!vis_tar.msg_info.hide_extended_msg)
									{
										// HIGH tension adds text 278 and SUPER adds 279, as an
										// AFTER_EFFECT entry. When the standard text was hidden,
										// two blank entries are queued first.
										if (vis_tar.tension_level == TENSION_LEVEL.HIGH || vis_tar.tension_level == TENSION_LEVEL.SUPER)
										{
											int tension_ofs = -1;
											if (vis_tar.tension_level == TENSION_LEVEL.HIGH)
											{
												tension_ofs = 0;
											}
											else if (vis_tar.tension_level == TENSION_LEVEL.SUPER)
											{
												tension_ofs = 1;
											}
											if (0 <= tension_ofs)
											{
												if (vis_tar.msg_info.hide_standard_msg)
												{
													if (vis_tar.tension_level == TENSION_LEVEL.SUPER || vis_tar.tension_level == TENSION_LEVEL.HIGH)
													{
														this.make_blank_msg(ref info);
														this.make_blank_msg(ref info);
													}
												}
												string messtr = this.get_strwork();
												btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText((BTLMES_ID)(278 + tension_ofs)), ref messtr, ref this.m_mesmake_info, null);
												meslist = this.add_meslist(info.visobj, info.unique_id, vis_tar.sub_unique_id, 0, BTLMES_WAIT.CNT, messtr, CBtlMessage.MESTYPE.AFTER_EFFECT, 0, null);
											}
										}
									}
									// Only targets that got this far count as written; the count
									// feeds the flag-16 rule above and the no-change check below.
									written_num++;
								}
							}
						}
					}
					// Example: three targets all with reaction NONE for which no text was found
					// give one SP_NOTCHANGE_VALUE_0 entry; a single target never does.
					if (target_num > 1 && no_effect_num == target_num && written_num == 0)
					{
						string notchange_str = btl_msg_act.GetBtlExtMessageText(BTLMES_ID.SP_NOTCHANGE_VALUE_0);
						string notchange_messtr = this.get_strwork();
						btl_mess.make_btl_message(notchange_str, ref notchange_messtr, ref this.m_mesmake_info, null);
						this.add_meslist(info.visobj, info.unique_id, 0, 0, BTLMES_WAIT.CNT, notchange_messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
					}
				}
			}
		}
	}

	/// <summary>
	/// Writes one entry per table row whose masked bits match, naming the actor. A missing actor or
	/// status_bit 0 adds nothing.
	/// </summary>
	public void make_action_status_recover(ref CBtlMessage.BTL_MESMAKE_ARGINFO info, int call, long status_bit)
	{
		if (info.action_chara == null)
		{
			return;
		}
		if (status_bit == 0L)
		{
			return;
		}
		string messtr = this.get_strwork();
		int unit_id = 0;
		if (info.action_chara != null)
		{
			unit_id = info.action_chara.unit_id;
		}
		if (info.visobj)
		{
			unit_id = info.visobj.unit_id;
		}
		CBtlMessage.BTL_MESMAKE_INFO recover_info = new CBtlMessage.BTL_MESMAKE_INFO();
		recover_info.Initialize();
		btl_mess.automake_chara_name(unit_id, info.action_chara, ref recover_info.actor_name, true);
		// Rows hold a mask, the value the masked bits must equal, and a text id. The row with mask
		// 2147483647 only ends the scan. Example: status_bit 8 fails the 24 row, since 8 & 24 is 8
		// rather than 24, and matches the 8 row, giving text 453. Several rows can match, each
		// adding an entry.
		CBtlMessage.STATUS_REV[] rev_table = new CBtlMessage.STATUS_REV[]
		{
			new CBtlMessage.STATUS_REV(4L, 4L, 452),
			new CBtlMessage.STATUS_REV(24L, 24L, 453),
			new CBtlMessage.STATUS_REV(8L, 8L, 453),
			new CBtlMessage.STATUS_REV(262160L, 262160L, 468),
			new CBtlMessage.STATUS_REV(262144L, 262144L, 468),
			new CBtlMessage.STATUS_REV(16L, 16L, 454),
			new CBtlMessage.STATUS_REV(32L, 32L, 455),
			new CBtlMessage.STATUS_REV(64L, 64L, 456),
			new CBtlMessage.STATUS_REV(128L, 128L, 457),
			new CBtlMessage.STATUS_REV(256L, 256L, 458),
			new CBtlMessage.STATUS_REV(512L, 512L, 459),
			new CBtlMessage.STATUS_REV(1024L, 1024L, 460),
			new CBtlMessage.STATUS_REV(2048L, 2048L, 461),
			new CBtlMessage.STATUS_REV(16384L, 16384L, 464),
			new CBtlMessage.STATUS_REV(32768L, 32768L, 465),
			new CBtlMessage.STATUS_REV(65536L, 65536L, 466),
			new CBtlMessage.STATUS_REV(131072L, 131072L, 467),
			new CBtlMessage.STATUS_REV(1048576L, 1048576L, 470),
			new CBtlMessage.STATUS_REV(2097152L, 2097152L, 471),
			new CBtlMessage.STATUS_REV(4194304L, 4194304L, 472),
			new CBtlMessage.STATUS_REV(8388608L, 8388608L, 473),
			new CBtlMessage.STATUS_REV(16777216L, 16777216L, 474),
			new CBtlMessage.STATUS_REV(67108864L, 67108864L, 476),
			new CBtlMessage.STATUS_REV(134217728L, 134217728L, 477),
			new CBtlMessage.STATUS_REV(268435456L, 268435456L, 478),
			new CBtlMessage.STATUS_REV(34359738368L, 34359738368L, 485),
			new CBtlMessage.STATUS_REV(68719476736L, 68719476736L, 486),
			new CBtlMessage.STATUS_REV(137438953472L, 137438953472L, 487),
			new CBtlMessage.STATUS_REV(2147483647L, 2147483647L, -1)
		};
		int rev_idx = 0;
		for (;;)
		{
			long mask_status = rev_table[rev_idx].mask_status;
			long off_status = rev_table[rev_idx].off_status;
			int message_id = rev_table[rev_idx].message_id;
			if (mask_status == 2147483647L)
			{
				break;
			}
			if ((status_bit & mask_status) == off_status)
			{
				string btlExtMessageText = btl_msg_act.GetBtlExtMessageText((BTLMES_ID)message_id);
				string line_messtr = this.get_strwork();
				btl_mess.make_btl_message(btlExtMessageText, ref line_messtr, ref recover_info, null);
				this.add_meslist(info.visobj, info.unique_id, 0, 0, BTLMES_WAIT.CNT, line_messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
			}
			rev_idx++;
		}
	}

	/// <summary>
	/// Adds two key-wait entries for an item taken from a target: the TREASURE text naming target,
	/// item and taking player, then text 251 when take_item_in_hukuro is true or 252 otherwise.
	/// Item ids 0 or below, or a missing actor or target, add nothing.
	/// </summary>
	public void make_drop_item_msg(ref CBtlMessage.BTL_MESMAKE_ARGINFO info, int take_item_id, BTL_CHARA_INFO take_item_actor, BTL_CHARA_INFO take_item_target, bool take_item_in_hukuro)
	{
		if (take_item_id <= 0)
		{
			return;
		}
		if (!take_item_actor)
		{
			return;
		}
		if (!take_item_target)
		{
			return;
		}
		string messtr = string.Empty;
		CBtlMessage.BTL_MESMAKE_INFO item_info = new CBtlMessage.BTL_MESMAKE_INFO();
		item_info.Initialize();
		btl_mess.automake_chara_name(take_item_target.unit_id, take_item_target, ref item_info.target_name, true);
		item_info.item_name.m_unit_id = take_item_id;
		itemdata.GetItemNameString(take_item_id, ref item_info.item_name.m_name, 0);
		item_info.item_name.SetWordInfo();
		btl_mess.GetBtlCharaName(take_item_actor.unit_id, out item_info.actor_name.m_name, GROUP_ABSID.PLAYER);
		messtr = this.get_strwork();
		btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(BTLMES_ID.TREASURE), ref messtr, ref item_info, null);
		this.add_meslist(info.visobj, info.unique_id, 0, 0, BTLMES_WAIT.KEY, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
		messtr = this.get_strwork();
		if (take_item_in_hukuro)
		{
			btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText((BTLMES_ID)251), ref messtr, ref item_info, null);
		}
		else
		{
			btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText((BTLMES_ID)252), ref messtr, ref item_info, null);
		}
		this.add_meslist(info.visobj, info.unique_id, 0, 0, BTLMES_WAIT.KEY, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
	}

	/// <summary>
	/// Only item id 228 adds an entry, an AFTER_ACTION BREAK_ITEM text; other ids add nothing.
	/// </summary>
	public void make_break_item_msg(ref CBtlMessage.BTL_MESMAKE_ARGINFO info, int break_item_id)
	{
		if (break_item_id <= 0)
		{
			return;
		}
		if (break_item_id == 228)
		{
			string messtr = btl_msg_act.GetBtlExtMessageText(BTLMES_ID.BREAK_ITEM);
			this.add_meslist(info.visobj, info.unique_id, 0, 0, BTLMES_WAIT.CNT, messtr, CBtlMessage.MESTYPE.AFTER_ACTION, 0, null);
		}
	}

	/// <summary>
	/// Mode 0 adds DMG_REACTION and mode 1 adds MANTAN_FAILURE; other modes add nothing.
	/// </summary>
	public void make_happen_nothing(ref CBtlMessage.BTL_MESMAKE_ARGINFO info, int mode)
	{
		string messtr = this.get_strwork();
		if (mode == 0)
		{
			messtr = btl_msg_act.GetBtlExtMessageText(BTLMES_ID.DMG_REACTION);
			this.add_meslist(info.visobj, info.unique_id, 0, 0, BTLMES_WAIT.CNT, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
		}
		if (mode == 1)
		{
			messtr = btl_msg_act.GetBtlExtMessageText(BTLMES_ID.MANTAN_FAILURE);
			this.add_meslist(info.visobj, info.unique_id, 0, 0, BTLMES_WAIT.CNT, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
		}
	}

	/// <summary>
	/// Announces a tension change on the visobj's first target. The TENSION_SAGE text with
	/// GetChngPoint's value is used when that target exists, is not a tame reset, has a positive
	/// tame level or a TENSION_SAGE default effect, and the text exists; the scene is P_ or M_ by
	/// the actor's side and OK or NG by is_success. Every other case falls through to the
	/// TENSION_RESET entry.
	/// </summary>
	public void make_tension_down(ref CBtlMessage.BTL_MESMAKE_ARGINFO info, int mode)
	{
		string messtr = this.get_strwork();
		int unit_id;
		if (info.action_chara)
		{
			unit_id = info.action_chara.unit_id;
		}
		else
		{
			unit_id = 0;
		}
		int visobj_unit_id = unit_id;
		if (info.visobj)
		{
			visobj_unit_id = info.visobj.unit_id;
			if (info.visobj.target_info != null)
			{
				BTL_ACTION_TARGETINFO first_target = info.visobj.target_info[0];
				if (first_target != null)
				{
					if (!first_target.msg_info.is_tame_reset)
					{
						if (0 < first_target.tame_level || first_target.msg_info.default_effect == ACTION_EFFECT_E.TENSION_SAGE)
						{
							ACTION_MESSAGE_SCENE_TYPE messageType;
							if (info.action_chara && info.action_chara.IsSide() == GROUP_ABSID.PLAYER)
							{
								if (first_target.msg_info.is_success)
								{
									messageType = ACTION_MESSAGE_SCENE_TYPE.P_OK;
								}
								else
								{
									messageType = ACTION_MESSAGE_SCENE_TYPE.P_NG;
								}
							}
							else if (first_target.msg_info.is_success)
							{
								messageType = ACTION_MESSAGE_SCENE_TYPE.M_OK;
							}
							else
							{
								messageType = ACTION_MESSAGE_SCENE_TYPE.M_NG;
							}
							string text = btl_msg_act.ActionMessageMan.GetMessage(ACTION_EFFECT_E.TENSION_SAGE, ACTION_SUBEFFECT_E.NULL, messageType, 0, false, 0);
							if (!string.IsNullOrEmpty(text))
							{
								CBtlMessage.BTL_MESMAKE_INFO sage_info = new CBtlMessage.BTL_MESMAKE_INFO();
								sage_info.Initialize();
								btl_mess.automake_chara_name(visobj_unit_id, info.action_chara, ref sage_info.target_name, true);
								sage_info.SetValue(0, first_target.GetChngPoint(), 0);
								btl_mess.make_btl_message(text, ref messtr, ref sage_info, null);
								this.add_meslist(info.visobj, info.unique_id, 0, 0, BTLMES_WAIT.AUTO, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
								return;
							}
						}
					}
				}
			}
		}
		string btlExtMessageText = btl_msg_act.GetBtlExtMessageText(BTLMES_ID.TENSION_RESET);
		CBtlMessage.BTL_MESMAKE_INFO reset_info = new CBtlMessage.BTL_MESMAKE_INFO();
		reset_info.Initialize();
		btl_mess.automake_chara_name(visobj_unit_id, info.action_chara, ref reset_info.target_name, true);
		btl_mess.make_btl_message(btlExtMessageText, ref messtr, ref reset_info, null);
		this.add_meslist(info.visobj, info.unique_id, 0, 0, BTLMES_WAIT.CNT, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
	}

	/// <summary>
	/// Adds one entry with pVisTarget's recovered HP, charged to that target; the header is cleared
	/// so no group caption appears.
	/// </summary>
	public void make_self_recover_hp(ref CBtlMessage.BTL_MESMAKE_ARGINFO info, BTL_ACTION_TARGETINFO pVisTarget)
	{
		CBtlMessage.BTL_MESMAKE_INFO recover_info = new CBtlMessage.BTL_MESMAKE_INFO();
		recover_info.Initialize();
		info.summary_action_effect = 0;
		btl_mess.convert_mesmake_info(ref info, ref recover_info, false, false, false, false, false);
		btl_mess.automake_chara_name(pVisTarget.target_unit_id, pVisTarget.p_chara_info, ref recover_info.target_name, true);
		recover_info.SetValue(0, pVisTarget.add_point, 0);
		recover_info.avg_header = string.Empty;
		string btlExtMessageText = btl_msg_act.GetBtlExtMessageText(BTLMES_ID.HP_RECOVER);
		string messtr = this.get_strwork();
		btl_mess.make_btl_message(btlExtMessageText, ref messtr, ref recover_info, null);
		this.add_meslist(info.visobj, info.unique_id, pVisTarget.sub_unique_id, 0, BTLMES_WAIT.CNT, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
	}

	/// <summary>
	/// Same as make_self_recover_hp, with the MP_RECOVER text.
	/// </summary>
	public void make_self_recover_mp(ref CBtlMessage.BTL_MESMAKE_ARGINFO info, BTL_ACTION_TARGETINFO pVisTarget)
	{
		CBtlMessage.BTL_MESMAKE_INFO recover_info = new CBtlMessage.BTL_MESMAKE_INFO();
		recover_info.Initialize();
		info.summary_action_effect = 0;
		btl_mess.convert_mesmake_info(ref info, ref recover_info, false, false, false, false, false);
		btl_mess.automake_chara_name(pVisTarget.target_unit_id, pVisTarget.p_chara_info, ref recover_info.target_name, true);
		recover_info.SetValue(0, pVisTarget.add_point, 0);
		recover_info.avg_header = string.Empty;
		string btlExtMessageText = btl_msg_act.GetBtlExtMessageText(BTLMES_ID.MP_RECOVER);
		string messtr = this.get_strwork();
		btl_mess.make_btl_message(btlExtMessageText, ref messtr, ref recover_info, null);
		this.add_meslist(info.visobj, info.unique_id, pVisTarget.sub_unique_id, 0, BTLMES_WAIT.CNT, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
	}

	/// <summary>
	/// Adds a fixed start entry, then text 30001 with the actor's name substituted, each waiting 50
	/// counts. Without an actor the name is taken for unit 0 with side UNKNOWN.
	/// </summary>
	public void make_kairyu_event(ref CBtlMessage.BTL_MESMAKE_ARGINFO info)
	{
		string messtr = this.get_strwork();
		string start_messtr = btl_msg_act.GetBtlExtMessageText(BTLMES_ID.SP_START);
		this.add_meslist(info.visobj, info.unique_id, 0, 0, BTLMES_WAIT.CNT, start_messtr, CBtlMessage.MESTYPE.NORMAL, 50, null);
		string name = string.Empty;
		int unit_id = 0;
		GROUP_ABSID side = GROUP_ABSID.UNKNOWN;
		if (info.action_chara)
		{
			unit_id = info.action_chara.unit_id;
			side = info.action_chara.IsSide();
		}
		btl_mess.GetBtlCharaName(unit_id, out name, side);
		string text = btl_msg_act.GetBtlExtMessageText((BTLMES_ID)30001);
		if (!btl_mess.ReplaceSprintf(ref text, ref messtr, 2, new string[] {name}))
		{
			BattleDebug.Log(string.Format("Method make_kairyu_event ERROR ? ( {0} )", text));
		}
		this.add_meslist(info.visobj, info.unique_id, 0, 0, BTLMES_WAIT.CNT, messtr, CBtlMessage.MESTYPE.NORMAL, 50, null);
	}

	/// <summary>
	/// One entry of text 30011 with the actor's name substituted; a failed substitution is only
	/// logged.
	/// </summary>
	public void make_rapuson_event_kenja_fail(ref CBtlMessage.BTL_MESMAKE_ARGINFO info)
	{
		string messtr = this.get_strwork();
		string name = string.Empty;
		int unit_id = 0;
		GROUP_ABSID side = GROUP_ABSID.UNKNOWN;
		if (info.action_chara)
		{
			unit_id = info.action_chara.unit_id;
			side = info.action_chara.IsSide();
		}
		btl_mess.GetBtlCharaName(unit_id, out name, side);
		string text = btl_msg_act.GetBtlExtMessageText((BTLMES_ID)30011);
		if (!btl_mess.ReplaceSprintf(ref text, ref messtr, 2, new string[] {name}))
		{
			BattleDebug.Log(string.Format("Method make_rapuson_event_kenja_fail ERROR? ({0})", text));
		}
		this.add_meslist(info.visobj, info.unique_id, 0, 0, BTLMES_WAIT.CNT, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
	}

	/// <summary>
	/// Two fixed entries, 30012 then 30013.
	/// </summary>
	public void make_rapuson_event_kenja_success(ref CBtlMessage.BTL_MESMAKE_ARGINFO info)
	{
		string messtr = this.get_strwork();
		messtr = btl_msg_act.GetBtlExtMessageText((BTLMES_ID)30012);
		this.add_meslist(info.visobj, info.unique_id, 0, 0, BTLMES_WAIT.CNT, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
		messtr = btl_msg_act.GetBtlExtMessageText((BTLMES_ID)30013);
		this.add_meslist(info.visobj, info.unique_id, 0, 0, BTLMES_WAIT.CNT, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
	}

	/// <summary>
	/// Queues an entry with no visible words: two spaces for LANG_START, LANG_FRA, LANG_ITA and
	/// LANG_NIPPON, "; " otherwise. Its count of 1 lets it end after one Step tick, so it works as
	/// a short pause.
	/// </summary>
	public void make_blank_msg(ref CBtlMessage.BTL_MESMAKE_ARGINFO info)
	{
		string visText = "  ";
		switch (lang_func.GetLanguageCode())
		{
		case eDQ_LANG_CODE.LANG_START:
		case eDQ_LANG_CODE.LANG_FRA:
		case eDQ_LANG_CODE.LANG_ITA:
		case eDQ_LANG_CODE.LANG_NIPPON:
			break;
		default:
			visText = "; ";
			break;
		}
		this.add_meslist(info.visobj, info.unique_id, 0, 0, BTLMES_WAIT.CNT, visText, CBtlMessage.MESTYPE.NORMAL, 1, null);
	}

	/// <summary>
	/// Adds the defeat entry with unique id 10000 and key wait, naming player unit 1000; text 231
	/// replaces LOOSE when fewer than 2 party members are found. Returns 0.
	/// </summary>
	public int MakeMsgLose()
	{
		string messtr = this.get_strwork();
		CBtlMessage.BTL_MESMAKE_INFO lose_info = new CBtlMessage.BTL_MESMAKE_INFO();
		lose_info.Initialize();
		btl_mess.GetBtlCharaName(1000, out lose_info.actor_name.m_name, GROUP_ABSID.PLAYER);
		BTLMES_ID lose_msg_id = BTLMES_ID.LOOSE;
		int party_num = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.PLAYER, null, 32, true, true, false, -1, false);
		if (party_num < 2)
		{
			lose_msg_id = (BTLMES_ID)231;
		}
		btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(lose_msg_id), ref messtr, ref lose_info, null);
		this.add_meslist(null, 10000, 0, 0, BTLMES_WAIT.KEY, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
		return 0;
	}

	/// <summary>
	/// Builds the victory results. The defeat entry goes into the list and registers WINMODE for
	/// when it is shown; experience, level-ups, learned actions, gold, drops and a joining monster
	/// go to AfterBattle instead. Experience, levels and taken items are also written into the save
	/// data here. Returns 0.
	/// </summary>
	public int MakeMsgVictory(CBtlResultList Result)
	{
		CBtlMessage.MESLIST meslist = null;
		string text = string.Empty;
		int msg_id = 10000;
		AfterBattle afterBattle = StateFlowBaseTemplate<AfterBattle, AfterBattleStatus>.Get();
		CHK_BTLROUND_INFO result = Result.GetResult();
		CUserData saveData_Dangerous = dq_main.SaveData.UserData;
		CBtlMessage.BTL_MESMAKE_INFO victory_info = new CBtlMessage.BTL_MESMAKE_INFO();
		victory_info.Initialize();
		bool eventBattleEnemyName = btl_mess.GetEventBattleEnemyName(ref victory_info.target_name);
		if (!eventBattleEnemyName)
		{
			// When defeat_p_unit_num2 exceeds defeat_p_unit_num the generic word from
			// get_mamononomure is used with that count; otherwise the defeated unit is named
			// through a blank chara placed in MONSTERS1.
			if (result.defeat_p_unit_num < result.defeat_p_unit_num2)
			{
				victory_info.target_name.m_name = btl_mess.get_mamononomure();
				victory_info.target_name.m_num = result.defeat_p_unit_num2;
				victory_info.target_name.SetWordInfo();
			}
			else
			{
				victory_info.target_name.m_num = result.defeat_p_unit_num;
				BTL_CHARA_INFO name_chara = new BTL_CHARA_INFO();
				name_chara.Initialize();
				name_chara.group_id = GROUP_ID.MONSTERS1;
				btl_mess.automake_chara_name(result.defeat_p_unit_id, name_chara, ref victory_info.target_name, false);
				victory_info.target_name.m_num = result.defeat_p_unit_num;
			}
		}
		text = this.get_strwork();
		// Text id is 310 plus defeat_type; type 2 gives 312.
		btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText((BTLMES_ID)(310 + (int)result.defeat_type)), ref text, ref victory_info, null);
		meslist = this.add_meslist(null, msg_id, 0, 0, BTLMES_WAIT.KEY, text, CBtlMessage.MESTYPE.NORMAL, 0, null);
		if (meslist != null)
		{
			this.ChangeWindowMode(BTLMES_WIN.WINMODE, meslist);
		}
		bool leveled_up = false;
		if (result.result_type == 0)
		{
			if (result.exp > 0)
			{
				CBtlMessage.BTL_MESMAKE_INFO exp_info = new CBtlMessage.BTL_MESMAKE_INFO();
				exp_info.Initialize();
				exp_info.SetValue(0, result.exp, 0);
				// The loop leaves the actor name at the last living hero; text 130 is used for two
				// or more living heroes, 131 otherwise.
				int alive_hero_num = 0;
				BTL_CHARA_INFO[] heroes = new BTL_CHARA_INFO[32];
				int hero_num = dq_battle.btlChrMan.ChooseGroup(GROUP_ID.HEROES, heroes, 32, true, true, true, -1, false);
				for (int i = 0; i < hero_num; i++)
				{
					if (0 < heroes[i].GetHp())
					{
						btl_mess.GetBtlCharaName(1000 + heroes[i].scene_id, out exp_info.actor_name.m_name, GROUP_ABSID.PLAYER);
						alive_hero_num++;
					}
				}
				BTLMES_ID btlmessage_id;
				if (1 < alive_hero_num)
				{
					btlmessage_id = (BTLMES_ID)130;
				}
				else
				{
					btlmessage_id = (BTLMES_ID)131;
				}
				btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(btlmessage_id), ref text, ref exp_info, null);
				afterBattle.AddMessageGetExp(text);
			}
            // Party order slots 0 to 3; members not in the party or with HP below 1 gain nothing.
            for (int j = 0; j < 4; j++)
            {
                int chara_id = saveData_Dangerous.GetPartyOrder(j);
                if (!saveData_Dangerous.CheckCharaNowParty(chara_id))
                {
                    continue;
                }
				if (saveData_Dangerous.GetHp(chara_id, GETUSER_PARAM.GETUSER_PARAM_NOW) < 1)
				{
					continue;
				}
				int exp_left = result.exp;
				DQ_PERSON_STATUS_PARAM unitParamCharaID = saveData_Dangerous.GetUnitParamCharaID(chara_id);
				// Spends exp_left level by level. Example: 100 exp at level 10 with a next
				// threshold of 500 and current exp 450: 50 is spent reaching level 11, 50 remain;
				// with the next threshold 700 the 50 is simply added. Once the next level would
				// pass 98 the rest is added without checks.
				while (0 < exp_left)
				{
					int next_level = unitParamCharaID.GetLevel() + 1;
					if (98 < next_level)
					{
						unitParamCharaID.AddExp(exp_left);
						break;
					}
					int nextExp = player_grow.GetNextExp(chara_id, next_level);
					int need_exp = nextExp - (int)unitParamCharaID.GetExp();
					if (exp_left < need_exp)
					{
						unitParamCharaID.AddExp(exp_left);
						break;
					}
					text = this.get_strwork();
					exp_left -= need_exp;
					unitParamCharaID.AddExp(need_exp);
					CBtlMessage.BTL_MESMAKE_INFO lvup_info = new CBtlMessage.BTL_MESMAKE_INFO();
					lvup_info.Initialize();
					btl_mess.GetBtlCharaName(1000 + chara_id, out lvup_info.actor_name.m_name, GROUP_ABSID.PLAYER);
					lvup_info.SetValue(0, next_level + 1, 0);
					leveled_up = true;
					CUserData.LEVELUP_INFO levelup_info = new CUserData.LEVELUP_INFO();
					// LevelUp writes the new level into the save data; AfterBattle gets its info
					// by party slot j, and newly available spells and skills are listed for that
					// slot.
					saveData_Dangerous.LevelUp(chara_id, levelup_info);
					// leveled_up was set just above, so the level-up is always recorded.
					if (leveled_up)
					{
						afterBattle.AddLvUp(j, levelup_info);
					}
					CBtlMessage.BTL_MESMAKE_INFO learn_info = new CBtlMessage.BTL_MESMAKE_INFO();
					learn_info.Initialize();
					btl_mess.GetBtlCharaName(1000 + chara_id, out learn_info.actor_name.m_name, GROUP_ABSID.PLAYER);
					int[] new_action_table = new int[128];
					int learn_num = user_param.CheckUserActMagicTable(chara_id, unitParamCharaID, new_action_table, ACTION_TYPE.SPELL);
					if (0 < learn_num)
					{
						afterBattle.SetLearnList(j, new_action_table, learn_num);
					}
					learn_num = user_param.CheckUserActMagicTable(chara_id, unitParamCharaID, new_action_table, ACTION_TYPE.SKILL);
					if (0 < learn_num)
					{
						afterBattle.SetLearnList(j, new_action_table, learn_num);
					}
					int[] powerup_table = new int[8];

					user_param.CheckPowerupUserAct(chara_id, next_level + 1, powerup_table, 8, 2);
                }
			}
			if (result.gold > 0)
			{
				text = this.get_strwork();
				CBtlMessage.BTL_MESMAKE_INFO gold_info = new CBtlMessage.BTL_MESMAKE_INFO();
				gold_info.Initialize();
				gold_info.SetValue(0, result.gold, 0);
				btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(BTLMES_ID.GETGOLD), ref text, ref gold_info, null);
				afterBattle.AddMessageForAll(text, false);
			}
			bool item_check = false;
			int currentBattleRound = dq_battle_cond.GetCurrentBattleRound();
			int currentTurnCnt = btl_playdata.GetCurrentTurnCnt();
			if (dq_battle.BtlResult.IsEnableDropItemCheck(currentBattleRound, currentTurnCnt))
			{
				item_check = true;
			}
			BattleDebug.Log(string.Format("ItemCheck [ {0:d}:{1:d} ] : {2:d}", currentBattleRound, currentTurnCnt, item_check));
			// Up to 4 drop slots; a slot counts only with a positive item id and unit id.
			// TakeItemImmediately picks the taker and sets in_hukuro, which selects text 251 or
			// 252.
			for (int k = 0; k < 4; k++)
			{
				int target_unit_id = result.unit_id[k];
				int item_id = result.item[k];
				if (item_id > 0 && target_unit_id > 0)
				{
					int taker_unit_id = -1;
					bool in_hukuro = false;
					btl_playdata.TakeItemImmediately(item_id, ref taker_unit_id, target_unit_id, ref in_hukuro, false);
					CBtlMessage.BTL_MESMAKE_INFO item_info = new CBtlMessage.BTL_MESMAKE_INFO();
					item_info.Initialize();
					BTL_CHARA_INFO owner_chara = new BTL_CHARA_INFO();
					owner_chara.Initialize();
					owner_chara.group_id = GROUP_ID.MONSTERS1;
					btl_mess.automake_chara_name(target_unit_id, owner_chara, ref item_info.target_name, false);
					item_info.item_name.m_unit_id = item_id;
					itemdata.GetItemNameString(item_id, ref item_info.item_name.m_name, 0);
					item_info.item_name.SetWordInfo();
					btl_mess.GetBtlCharaName(taker_unit_id, out item_info.actor_name.m_name, GROUP_ABSID.PLAYER);
					text = this.get_strwork();
					btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(BTLMES_ID.TREASURE), ref text, ref item_info, null);
					afterBattle.AddMessageForAll(text, false);
					text = this.get_strwork();
					if (in_hukuro)
					{
						btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText((BTLMES_ID)251), ref text, ref item_info, null);
					}
					else
					{
						btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText((BTLMES_ID)252), ref text, ref item_info, null);
					}
					afterBattle.AddMessageForAll(text, true);
				}
			}
			// A joining monster is offered when the defeated unit is of MONSTER_EX category and
			// the story progress is TEAM1, or FLG1 with CheckInitPlaceMonster returning 0; it is
			// withdrawn when CheckStock reports that monster already held.
			user_monsteam.MONS_STORY_PROG story_prog = user_monsteam.CheckMonsterTeamProgress();
			int monsId = 500;
			bool join_monster = false;
			for (int l = 0; l < 3; l++)
			{
				if (btl_chrinfo.get_unit_category(result.defeat_p_unit_id) == UNIT_CATEGORY.MONSTER_EX)
				{
					monsId = result.defeat_p_unit_id;
					if (story_prog == user_monsteam.MONS_STORY_PROG.TEAM1)
					{
						join_monster = true;
					}
					if (story_prog == user_monsteam.MONS_STORY_PROG.FLG1 && mos_team_arange.CheckInitPlaceMonster(monsId, 0) == 0)
					{
						join_monster = true;
					}
					break;
				}
			}
			if (join_monster && dq_main.SaveData.MonsterTeam.CheckStock(monsId))
			{
				join_monster = false;
			}
			if (join_monster)
			{
				afterBattle.SetJoinMonster(monsId);
			}
		}
		meslist = null;
		return 0;
	}

	public int MakeMsgEscape()
	{
		return 1;
	}

	/// <summary>
	/// Builds the battle-load defeat entry from the opponent owner data picked by rank and battle
	/// order, where order 1 reads index 0. Empty fields leave the caption and team name cleared,
	/// and team_owner keeps its earlier value when the owner name is empty. Returns 0.
	/// </summary>
	public int MakeMsgLose_BattleLoad()
	{
		string messtr = this.get_strwork();
		mos_team_arange.BL_RANK battleLoadRank = dq_battle_cond.btlConditionMan.GetBattleLoadRank();
		int battleLoadBattleOrder = dq_battle_cond.btlConditionMan.GetBattleLoadBattleOrder();
		int rank_index = (int)battleLoadRank;
		int index = battleLoadBattleOrder - 1;
		MONSTER_OWNER_LANGEXTEND dataLang = dq_battle_data.btlMonsterOwner.GetDataLang(rank_index, index);
		string owner_name = dataLang.owner_name;
		string team_caption = dataLang.team_caption;
		string team_name = dataLang.team_name;
		this.m_mesmake_info.team_caption = string.Empty;
		this.m_mesmake_info.team_name = string.Empty;
		if (!string.IsNullOrEmpty(team_caption))
		{
			this.m_mesmake_info.team_caption = team_caption;
		}
		if (!string.IsNullOrEmpty(team_name))
		{
			this.m_mesmake_info.team_name = team_name;
		}
		if (!string.IsNullOrEmpty(owner_name))
		{
			this.m_mesmake_info.team_owner = owner_name;
		}
		CBtlMessage.MESLIST meslist = null;
		btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText((BTLMES_ID)50011), ref messtr, ref this.m_mesmake_info, null);
		meslist = this.add_meslist(null, 10000, 0, 0, BTLMES_WAIT.KEY, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
		if (meslist != null)
		{
			this.ChangeWindowMode(BTLMES_WIN.WINMODE, meslist);
		}
		return 0;
	}

	/// <summary>
	/// Adds text 50015 unchanged, then text 50017 built with the team data; both are key-wait
	/// entries with id 10000 that register WINMODE.
	/// </summary>
	public int MakeMsgLose_BattleLoad_InMyParty()
	{
		string messtr = this.get_strwork();
		string btlCaption = dq_battle_cond.btlConditionMan.GetBattleLoadTeamCaption();
		string battleLoadTeamName = dq_battle_cond.btlConditionMan.GetBattleLoadTeamName();
		this.m_mesmake_info.team_caption = string.Empty;
		this.m_mesmake_info.team_name = string.Empty;
		if (!string.IsNullOrEmpty(btlCaption))
		{
			this.m_mesmake_info.team_caption = btlCaption;
		}
		if (!string.IsNullOrEmpty(battleLoadTeamName))
		{
			this.m_mesmake_info.team_name = battleLoadTeamName;
		}
		BTLMES_ID lose_msg_id = (BTLMES_ID)50015;
		messtr = btl_msg_act.GetBtlExtMessageText(lose_msg_id);
		CBtlMessage.MESLIST meslist = this.add_meslist(null, 10000, 0, 0, BTLMES_WAIT.KEY, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
		if (meslist != null)
		{
			this.ChangeWindowMode(BTLMES_WIN.WINMODE, meslist);
		}
		btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(lose_msg_id + 2), ref messtr, ref this.m_mesmake_info, null);
		meslist = this.add_meslist(null, 10000, 0, 0, BTLMES_WAIT.KEY, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
		if (meslist != null)
		{
			this.ChangeWindowMode(BTLMES_WIN.WINMODE, meslist);
		}
		return 0;
	}

	/// <summary>
	/// Outside the final fight one 50011 entry is queued. In the final fight 50012 goes into the
	/// list, while 50013 with the rank name substituted and 50014 built with the team data go to
	/// AfterBattle.
	/// </summary>
	public int MakeMsgVictory_BattleLoad()
	{
		AfterBattle afterBattle = StateFlowBaseTemplate<AfterBattle, AfterBattleStatus>.Get();
		string messtr = this.get_strwork();
		string btlCaption = dq_battle_cond.btlConditionMan.GetBattleLoadTeamCaption();
		string battleLoadTeamName = dq_battle_cond.btlConditionMan.GetBattleLoadTeamName();
		string battleLoadRankName = dq_battle_cond.btlConditionMan.GetBattleLoadRankName();
		this.m_mesmake_info.team_caption = string.Empty;
		this.m_mesmake_info.team_name = string.Empty;
		if (!string.IsNullOrEmpty(btlCaption))
		{
			this.m_mesmake_info.team_caption = btlCaption;
		}
		if (!string.IsNullOrEmpty(battleLoadTeamName))
		{
			this.m_mesmake_info.team_name = battleLoadTeamName;
		}
		btl_mess.automake_player_name(out this.m_mesmake_info.team_owner, true, false);
		if (!dq_battle_cond.btlConditionMan.BattleLoadIsFinalBattle())
		{
			btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText((BTLMES_ID)50011), ref messtr, ref this.m_mesmake_info, null);
			CBtlMessage.MESLIST meslist = this.add_meslist(null, 10000, 0, 0, BTLMES_WAIT.KEY, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
			if (meslist != null)
			{
				this.ChangeWindowMode(BTLMES_WIN.WINMODE, meslist);
			}
		}
		else
		{
			BTLMES_ID final_msg_id = (BTLMES_ID)50012;
			messtr = btl_msg_act.GetBtlExtMessageText(final_msg_id);
			CBtlMessage.MESLIST meslist = this.add_meslist(null, 10000, 0, 0, BTLMES_WAIT.KEY, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
			if (meslist != null)
			{
				this.ChangeWindowMode(BTLMES_WIN.WINMODE, meslist);
			}
			string added_str = btl_msg_act.GetBtlExtMessageText(final_msg_id + 1);
			if (!btl_mess.ReplaceSprintf(ref added_str, ref messtr, 2, new string[] {battleLoadRankName}))
			{
				BattleDebug.Log(string.Format("substitution of sprintf ERROR? ({0})", added_str));
			}
			afterBattle.AddMessageForAll(messtr, false);
			messtr = this.get_strwork();
			btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(final_msg_id + 2), ref messtr, ref this.m_mesmake_info, null);
			afterBattle.AddMessageForAll(messtr, false);
		}
		return 0;
	}

	public int MakeMsgVictory_BattleLoad_InMyParty()
	{
		string messtr = this.get_strwork();
		// The shared info is reset before the top living player's name is loaded, so no earlier
		// team data reaches these texts.
		this.m_mesmake_info.Initialize();
		btl_mess.automake_player_name(out this.m_mesmake_info.alive_player_top, true, false);
		BTLMES_ID victory_msg_id = (BTLMES_ID)50015;
		messtr = btl_msg_act.GetBtlExtMessageText(victory_msg_id);
		CBtlMessage.MESLIST meslist = this.add_meslist(null, 10000, 0, 0, BTLMES_WAIT.KEY, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
		if (meslist != null)
		{
			this.ChangeWindowMode(BTLMES_WIN.WINMODE, meslist);
		}
		btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(victory_msg_id + 1), ref messtr, ref this.m_mesmake_info, null);
		StateFlowBaseTemplate<AfterBattle, AfterBattleStatus>.Get().AddMessageForAll(messtr, false);
		return 0;
	}

	/// <summary>
	/// Queues the draw text and sends the two ids after it to AfterBattle.
	/// </summary>
	public int MakeMsgHikiwake_BattleLoad()
	{
		AfterBattle afterBattle = StateFlowBaseTemplate<AfterBattle, AfterBattleStatus>.Get();
		string messtr = this.get_strwork();
		BTLMES_ID hikiwake_msg_id = BTLMES_ID.BATTLELOARD_HIKIWAKE;
		messtr = btl_msg_act.GetBtlExtMessageText(hikiwake_msg_id);
		CBtlMessage.MESLIST meslist = this.add_meslist(null, 10000, 0, 0, BTLMES_WAIT.KEY, messtr, CBtlMessage.MESTYPE.NORMAL, 0, null);
		if (meslist != null)
		{
			this.ChangeWindowMode(BTLMES_WIN.WINMODE, meslist);
		}
		messtr = btl_msg_act.GetBtlExtMessageText(hikiwake_msg_id + 1);
		afterBattle.AddMessageForAll(messtr, false);
		messtr = btl_msg_act.GetBtlExtMessageText(hikiwake_msg_id + 2);
		afterBattle.AddMessageForAll(messtr, false);
		return 0;
	}

	/// <summary>
	/// Inserts one key-wait entry per powered-up action right after prev_list, keeping prev_list's
	/// old successor after the last one, and returns the last inserted entry. Returns null when
	/// prev_list, the save data or the name is missing, when powerup_num is 0, or when the pool has
	/// no free slot for the first entry; a full pool stops insertion early.
	/// </summary>
	public CBtlMessage.MESLIST MakeMsgPowerupSkill(int unit_id, int[] powerup_action_table, int powerup_num, CBtlMessage.MESLIST prev_list, int unique_id)
	{
		if (prev_list == null)
		{
			return null;
		}
		CUserData saveData_Dangerous = dq_main.SaveData.UserData;
		if (saveData_Dangerous == null)
		{
			return null;
		}
		string name = saveData_Dangerous.GetName(unit_id);
		if ( string.IsNullOrEmpty(name))
		{
			return null;
		}
		CBtlMessage.MESLIST next = prev_list.next;
		CBtlMessage.MESLIST result = null;
		for (int i = 0; i < powerup_num; i++)
		{
			string messtr = this.get_strwork();
			string text = btl_msg_act.GetBtlExtMessageText(BTLMES_ID.POWERUP);
			CBtlMessage.BTL_MESMAKE_INFO powerup_info = new CBtlMessage.BTL_MESMAKE_INFO();
			powerup_info.Initialize();

			btl_mess.GetBtlCharaName(1000 + unit_id, out powerup_info.actor_name.m_name, GROUP_ABSID.PLAYER);
			powerup_info.SetActionName((ACTION_LIST_E)powerup_action_table[i]);
			btl_mess.make_btl_message(text, ref messtr, ref powerup_info, null);
			
			CBtlMessage.MESLIST slot = search_space_meslist();
			if (slot == null)
			{
				break;
			}
			slot.unique_id = unique_id;
			slot.wait_cord = BTLMES_WAIT.KEY;
			slot.snd_id = CBtlMessage.BTLMES_SNDCTRL.NONE;
			slot.message = this.copy_string(messtr);
			prev_list.next = slot;
			slot.next = next;
			prev_list = slot;
			result = slot;
		}
		return result;
	}

	public void MakeMsgDirect(string str, int no, int add = 1)
	{
		// Appends str plus a newline straight into window no, without any list entry.
		this.m_mes[no].MakeMesWinAdd(str + "\n");
	}

	public int GetMesState(int no)
	{
		return this.m_mes[no].State();
	}

	/// <summary>
	/// Reports remaining genki uses: GENKI_REST with the count when some remain, GENKI_END
	/// otherwise. With for_list the text becomes a key-wait entry and MakeEnd closes building;
	/// otherwise AfterBattle receives it. Nothing happens unless is_acted_genki is set.
	/// </summary>
	public void MakeMsgGengki(CBtlResultList Result, bool for_list, CBtlMessage.MESLIST parent_list = null)
	{
		AfterBattle afterBattle = StateFlowBaseTemplate<AfterBattle, AfterBattleStatus>.Get();
		CHK_BTLROUND_INFO result = Result.GetResult();
		if (result.is_acted_genki)
		{
			string text = this.get_strwork();
			CBtlMessage.BTL_MESMAKE_INFO genki_info = new CBtlMessage.BTL_MESMAKE_INFO();
			genki_info.Initialize();
			if (result.genki_rest > 0)
			{
				genki_info.SetValue(0, result.genki_rest, 0);
				btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(BTLMES_ID.GENKI_REST), ref text, ref genki_info, null);
			}
			else
			{
				btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(BTLMES_ID.GENKI_END), ref text, ref genki_info, null);
			}
			if (for_list)
			{
				CBtlMessage.MESLIST meslist = this.add_meslist(null, 0, 0, 0, BTLMES_WAIT.KEY, text, CBtlMessage.MESTYPE.NORMAL, 0, null);
				if (meslist != null)
				{
					this.ChangeWindowMode(BTLMES_WIN.WINMODE, meslist);
				}
				this.MakeEnd();
			}
			else
			{
				afterBattle.AddMessageGenkiRest(text);
			}
		}
	}

	/// <summary>
	/// Appends a recipe entry (id 11000) after the last entry reached from list_top, and a hint
	/// entry (id 11001) after it when GetRecipeHintMessage supplies one, without moving list_now.
	/// With no list_top the entry is filled but linked to nothing. Returns 0 when the pool is full,
	/// else 1.
	/// </summary>
	public int AddRecipeMessage(int recipe_no)
	{
		string messtr = this.get_strwork();
		CBtlMessage.MESLIST meslist = this.search_space_meslist();
		if (meslist == null)
		{
			return 0;
		}
		for (CBtlMessage.MESLIST last = this.list_top; last != null; last = last.next)
		{
			if (last.next == null)
			{
				last.next = meslist;
				break;
			}
		}
		CBtlMessage.BTL_MESMAKE_INFO recipe_info = new CBtlMessage.BTL_MESMAKE_INFO();
		recipe_info.Initialize();
		btl_mess.automake_player_name(out recipe_info.alive_player_top, true, false);
		btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(BTLMES_ID.RECIPENOTE), ref messtr, ref recipe_info, null);
		meslist.unique_id = 11000;
		meslist.wait_cord = BTLMES_WAIT.KEY;
		meslist.snd_id = CBtlMessage.BTLMES_SNDCTRL.NONE;
		meslist.message = this.copy_string(messtr);
		if (btl_mess.GetRecipeHintMessage(ref messtr, recipe_no))
		{
			CBtlMessage.MESLIST hint_list = this.search_space_meslist();
			if (hint_list != null)
			{
				meslist.next = hint_list;
				hint_list.unique_id = 11001;
				hint_list.wait_cord = BTLMES_WAIT.KEY;
				hint_list.snd_id = CBtlMessage.BTLMES_SNDCTRL.NONE;
				hint_list.message = this.copy_string(messtr);
			}
		}
		return 1;
	}

	/// <summary>
	/// Lays str out in the scratch window and returns true when its GetGyouW(1) count exceeds 2.
	/// Each call replaces the scratch window's content.
	/// </summary>
	public bool CheckMessageGyou(string str)
	{
		this.tmpCMes.Init();
		this.tmpCMes.MakeMesWin(str);
		return 2 < this.tmpCMes.GetGyouW(1);
	}

	/// <summary>
	/// Busy means the current entry still needs time: window state 2, or state 3 while an AUTO or
	/// CNT count is above 0. Disabled output, no current entry or a negative unique id count as
	/// idle.
	/// </summary>
	public bool IsBusy()
	{
		if (!this.m_flag)
		{
			return false;
		}
		if (!this.list_now)
		{
			return false;
		}
		if (this.list_now.unique_id < 0)
		{
			return false;
		}
		int mes_cls_no = this.list_now.mes_cls_no;
		int mes_state = this.m_mes[mes_cls_no].State();
		bool is_busy = false;
		if (mes_state == 2)
		{
			is_busy = true;
		}
		else if (mes_state == 3)
		{
			if (this.list_now.wait_cord == BTLMES_WAIT.AUTO || this.list_now.wait_cord == BTLMES_WAIT.CNT)
			{
				if (this.list_now.wait_cnt > 0)
				{
					is_busy = true;
				}
			}
		}
		return is_busy;
	}

	/// <summary>
	/// Decides each frame whether the current entry may end. LOOP keeps it, OUTPUT lets the caller
	/// step on, and BPMENU, MOSJOIN and MOSJOIN_YESNO hand control onward as the wait code asks.
	/// </summary>
	public BTLMES_END CheckEnd()
	{
		if (!this.list_now)
		{
			return BTLMES_END.OUTPUT;
		}
		int mes_cls_no = this.list_now.mes_cls_no;
		// Level-up entries hold for a fixed count. StepNext sets snd_cnt to 0; the call that finds
		// it at 2 plays the level-up sound, each call raises it until 155, reaching 153 shows the
		// cursor and fades the BGM back in, and up to 154 the entry loops with keys discarded.
		if (this.list_now.snd_id == CBtlMessage.BTLMES_SNDCTRL.LVUP)
		{
			if (this.snd_cnt == 2)
			{
				
				dqCScene main_scene = mloop.GetMainScene();
				if (dqCScene.GetLvUpMe() != null)
				{
					snd_mngr.sndDeletePort(SND_PORT.SP);
					snd_mngr.sndInitPort(SND_PORT.SP);
					SND_ID id = snd_mngr.sndLoadSound(SND_PORT.SP, (FileBytePtr)dqCScene.GetLvUpMe());
					snd_mngr.sndSePlay(id, 0, 0);
				}
			}
			if (this.snd_cnt <= 154)
			{
				this.snd_cnt += 1;
			}
			if (this.snd_cnt == 153)
			{
				this.OkuriCursorSwitch(true, this.list_now.mes_no);
				dqCScene main_scene = mloop.GetMainScene();
				main_scene.SndCtrlFadeIn(-257, 0.25f, 0f, 1f, 0f);
				main_scene.RePlayBGM();
			}
			if (this.snd_cnt <= 154)
			{
				this.key_input = false;
				return BTLMES_END.LOOP;
			}
		}
		// While step blocking is on, the entry just before mes_step_list is held.
		if (this.list_now.next && this.mes_step_kinshi_flag && object.ReferenceEquals(this.list_now.next, this.mes_step_list))
		{
			return BTLMES_END.LOOP;
		}
		// A field line in the message window, drawn (or tapped through), goes at the key: the next opens the window anew.
		CMessage mes = this.m_mes[mes_cls_no];
		if (btl_playdata.IsFieldPlayMode() && this.IsKeyInput() && mes.Control is MessageWindowControl window && window.IsOpened() && window.WindowControl.IsDrawAllText())
		{
			mes.CloseMesWin();
			this.key_input = false;
			return BTLMES_END.OUTPUT;
		}
		if (this.m_mes[mes_cls_no].State() == 3)
		{
			// battle_wait from SetBattleWait needs one key press, which clears it.
			if (this.battle_wait != 0)
			{
				if (this.IsKeyInput())
				{
					this.key_input = false;
					this.battle_wait = 0;
					return BTLMES_END.OUTPUT;
				}
				return BTLMES_END.LOOP;
			}
			else
			{
				switch (this.list_now.wait_cord)
				{
				// AUTO and CNT end once Step has counted wait_cnt down to 0. KEY ends on a key
				// press, playing the page sound when another entry follows and the entry does not
				// scroll on its own.
				case BTLMES_WAIT.AUTO:
					if (this.list_now.wait_cnt < 1)
					{
						return BTLMES_END.OUTPUT;
					}
					break;
				case BTLMES_WAIT.CNT:
					if (this.list_now.wait_cnt < 1)
					{
						return BTLMES_END.OUTPUT;
					}
					break;
				case BTLMES_WAIT.KEY:
					if (this.IsKeyInput())
					{
						if (this.list_now.next && !this.list_now.auto_scroll)
						{
							dq_sound.SystemSePlay(btl_mess.BTLMES_SE_MESOKURI);
						}
						this.key_input = false;
						return BTLMES_END.OUTPUT;
					}
					break;
				case BTLMES_WAIT.WAIT:
					return BTLMES_END.LOOP;
				case BTLMES_WAIT.KEY_NEXTBPMENU:
					return BTLMES_END.BPMENU;
				case BTLMES_WAIT.KEY_NEXTMONS:
					return BTLMES_END.MOSJOIN;
				case BTLMES_WAIT.KEY_NEXTMONS_YESNO:
					return BTLMES_END.MOSJOIN_YESNO;
				default:
					return BTLMES_END.OUTPUT;
				}
			}
		}
		else if (this.m_mes[mes_cls_no].State() == 5)
		{
			// State 5 shows the page cursor and turns the page on a key press without ending the
			// entry.
			this.OkuriCursorSwitch(true, mes_cls_no);
			if (this.IsKeyInput())
			{
				this.key_input = false;
				if (this.list_now.next && !this.list_now.auto_scroll)
				{
					dq_sound.SystemSePlay(btl_mess.BTLMES_SE_MESOKURI);
				}
				this.m_mes[mes_cls_no].GoNextPage();
			}
		}
		else
		{
			// In any other state the key is dropped, so a press made while text draws is not used
			// later.
			this.key_input = false;
		}
		return BTLMES_END.LOOP;
	}

	/// <summary>
	/// Ends only the group of entries sharing unique_id. Returns true when the current entry
	/// belongs to another group or the chain has run out; when the current entry may end and the
	/// next has the same id, it steps there itself and returns false.
	/// </summary>
	public bool CheckEnd(int unique_id)
	{
		if (!this.list_now)
		{
			return true;
		}
		if (this.list_now.unique_id != unique_id)
		{
			return true;
		}
		if (this.CheckEnd() == BTLMES_END.LOOP)
		{
			return false;
		}
		if (!this.list_now.next)
		{
			return true;
		}
		CBtlMessage.MESLIST next = this.list_now.next;
		if (next.unique_id == unique_id)
		{
			this.StepNext(1);
			return false;
		}
		return true;
	}

	/// <summary>
	/// True when nothing is current, when the last entry may end, or when playback reached END.
	/// </summary>
	public bool CheckAllEnd()
	{
		if (!this.list_now)
		{
			return true;
		}
		if (!this.list_now.next && this.CheckEnd() != BTLMES_END.LOOP)
		{
			return true;
		}
		return this.m_play_state == CBtlMessage.MESPLAY.END;
	}

	public void StepMesKinshiOff()
	{
		this.mes_step_kinshi_flag = false;
	}

	public void KeyInput(bool input)
	{
		// Only true is stored; consumers such as CheckEnd and StepNext clear the flag.
		if (input)
		{
			this.key_input = input;
		}
	}

	public void KeyInput()
	{
		CPadControl mainPadCtrl = mloop.GetMainPadCtrl();
		// Reads button 16 of the main pad; with no pad a press is assumed.
		if (mainPadCtrl)
		{
			this.key_input = mainPadCtrl.Btn(16);
		}
		else
		{
			this.key_input = true;
		}
		// An auto-scrolling entry with a successor always reads as pressed, so it advances without
		// input.
		if (this.list_now && this.list_now.auto_scroll && this.list_now.next)
		{
			this.key_input = true;
		}
	}

	public bool IsKeyInput()
	{
		return this.key_input;
	}

	public bool IsLastMessage()
	{
		if (!this.list_now)
		{
			return false;
		}
		if (!this.list_now.next)
		{
			return true;
		}
		return false;
	}

	public void SetBattleWait()
	{
		this.battle_wait = 1;
	}

	public void SetBtlSndID(SND_ID id)
	{
		this.btl_sndid = id;
	}

	public void SetDrawFlag(bool f)
	{
		this.m_flag = f;
	}

	public void SetWinNoneActive(int f)
	{
	}

	public void InitChangeWinMode()
	{
		this.chng_mode_cnt = 0;
		for (int i = 0; i < 4; i++)
		{
			this.chng_mode_info[i].ptr = null;
			this.chng_mode_info[i].mode = BTLMES_WIN.NOWIN;
		}
	}

	/// <summary>
	/// Registers a window mode to apply when playback reaches list_ptr. Only 4 registrations fit
	/// until InitChangeWinMode runs; later ones are ignored.
	/// </summary>
	public void ChangeWindowMode(BTLMES_WIN set_mode, CBtlMessage.MESLIST list_ptr)
	{
		if (4 <= this.chng_mode_cnt)
		{
			return;
		}
		this.chng_mode_info[this.chng_mode_cnt].ptr = list_ptr;
		this.chng_mode_info[this.chng_mode_cnt].mode = set_mode;
		this.chng_mode_cnt++;
	}

	/// <summary>
	/// The window close flag is always the inverse of the page cursor.
	/// </summary>
	public void OkuriCursorSwitch(bool f, int mes_no)
	{
		this.m_mes[mes_no].SetWindowCloseFlg(!f);
		this.m_mes[mes_no].DrawOkuri = f;
	}

	public void OkuriCursorSwitch(bool f)
	{
		if (this.list_now)
		{
			this.OkuriCursorSwitch(f, this.list_now.mes_cls_no);
		}
	}

	/// <summary>
	/// Moves playback to the next entry and shows it. From a null list_now with state NOT it starts
	/// at slot 0; otherwise it follows next. Playback ends on a null link, a null message, a
	/// negative unique id, or a null list_now in any other state. On arrival it applies a
	/// registered window mode, writes the text into its window, sets the page cursor, starts any
	/// attached sound and clears the key.
	/// </summary>
	public void StepNext(int step = 1)
	{
		if (this.m_play_state == CBtlMessage.MESPLAY.END)
		{
			return;
		}
		bool first_msg = false;
		if (this.list_now)
		{
			if (this.list_now.unique_id < 0)
			{
				this.m_play_state = CBtlMessage.MESPLAY.END;
				return;
			}
			// When regulation has latched a group, a next entry with another unique_id is not
			// entered; state becomes STAY until ReserveRegulation, SetRegulation or
			// ResetRegulation resumes it.
			if (this.regulation && !this.reserve_regulation && this.list_now.next && this.regulation_unique_id != this.list_now.next.unique_id)
			{
				this.m_play_state = CBtlMessage.MESPLAY.STAY;
				return;
			}
			this.list_now = this.list_now.next;
			if (!this.list_now || this.list_now.message == null)
			{
				this.m_play_state = CBtlMessage.MESPLAY.END;
				return;
			}
			if (this.list_now.unique_id < 0)
			{
				this.m_play_state = CBtlMessage.MESPLAY.END;
				return;
			}
		}
		else
		{
			if (this.m_play_state == CBtlMessage.MESPLAY.NOT)
			{
				first_msg = true;
				this.list_now = this.meslist[0];
				this.m_play_state = CBtlMessage.MESPLAY.NOW;
			}
			else
			{
				this.m_play_state = CBtlMessage.MESPLAY.END;
				return;
			}
			if (!this.list_now)
			{
				this.m_play_state = CBtlMessage.MESPLAY.END;
				return;
			}
			if (this.list_now.unique_id < 0)
			{
				this.m_play_state = CBtlMessage.MESPLAY.END;
				return;
			}
		}
		string str = "***** StepNext() success.\n";
		str += string.Format("      next: unique_id={0}, sub_id={1}, mes_no={2}, type={3}\n", new object[]
		{
			this.list_now.unique_id,
			this.list_now.sub_unique_id,
			this.list_now.mes_no,
			this.list_now.mestype
		});
		str += string.Format("      message='{0}'\n", this.list_now.message);
		BattleDebug.Log(str);
		// A reserved regulation latches onto the group of the first entry entered after it.
		if (this.regulation && this.reserve_regulation && this.list_now)
		{
			this.reserve_regulation = false;
			this.regulation_unique_id = this.list_now.unique_id;
		}
		BTLMES_WIN win_mode = BTLMES_WIN.NONE;
		int chng_idx = -1;
		// An entry registered through ChangeWindowMode selects the setup applied below.
		for (int i = 0; i < 4; i++)
		{
			if (object.ReferenceEquals(this.list_now, this.chng_mode_info[i].ptr))
			{
				chng_idx = i;
				win_mode = BTLMES_WIN.WINMODE;
				break;
			}
		}
		if (0 <= chng_idx)
		{
			switch (this.chng_mode_info[chng_idx].mode)
			{
			case BTLMES_WIN.WINMODE:
				this.m_mes[0].ResetAbsWinXY();
				this.m_mes[0].FontW = 17;
				this.m_mes[0].FontH = 26;
				this.m_mes[0].SetDQWinCP(0.5f, message.DQWINCY_DEF);
				this.m_mes[0].SetWindowMode(1);
				this.m_mes[1].ResetAbsWinXY();
				this.m_mes[1].SetWindowMode(1);
				this.m_mes[0].SetAutoLinefeedW();
				this.m_mes[0].SetAutoLinefeedGyouMax(3);
				this.m_mes[0].Set_Kagikakko_NonVoiceSe_Flg(true);
				this.m_mes[0].Font.SetPropTblMode(0);
				this.m_mes[1].FontW = 17;
				this.m_mes[1].Set_Kagikakko_NonVoiceSe_Flg(true);
				this.m_mes[1].Font.SetPropTblMode(0);
				this.m_mes[1].SetAutoLinefeedGyouMax(3);
				if (dq_ctrl_ext.IsRunEventBattle())
				{
					EV_BTL_INFO_SET runEventBtlInfo = dq_ctrl_ext.GetRunEventBtlInfo();
					if (runEventBtlInfo.btl_type == EVBTL.EVBTL_BTLLOAD_ENEMY || runEventBtlInfo.btl_type == EVBTL.EVBTL_BTLLOAD_MYTEAM)
					{
						this.m_mes[0].Set_Kagikakko_NonVoiceSe_Flg(false);
						this.m_mes[1].Set_Kagikakko_NonVoiceSe_Flg(false);
					}
				}
				// WINMODE raises the base draw speed to 3, scaled as in RoundInit.
				this.m_default_mes_speed = 3f * mloop.getMessDrawSpeedRate() * mloop_sub.GetStepRateByFrameRate();
				this.m_mes[0].SetFontDrawSpeed(3f);
				this.m_mes[1].SetFontDrawSpeed(3f);
				win_mode = BTLMES_WIN.WINMODE;
				break;
			case BTLMES_WIN.WINMODE_EXT_00:
				this.m_mes[0].ResetAbsWinXY();
				this.m_mes[0].FontW = 17;
				this.m_mes[0].FontH = 26;
				this.m_mes[0].SetDQWinCP(0.5f, message.DQWINCY_DEF);
				this.m_mes[0].SetAutoLinefeedW();
				this.m_mes[0].SetAutoLinefeedGyouMax(3);
				this.m_mes[0].Set_Kagikakko_NonVoiceSe_Flg(true);
				this.m_mes[0].Font.SetPropTblMode(0);
				this.m_mes[1].ResetAbsWinXY();
				this.m_mes[1].FontW = 17;
				this.m_mes[1].Set_Kagikakko_NonVoiceSe_Flg(true);
				this.m_mes[1].Font.SetPropTblMode(0);
				this.m_mes[1].SetAutoLinefeedGyouMax(3);
				this.m_mes[0].SetWindowMode(10);
				this.m_mes[1].SetWindowMode(10);
				this.m_mes[0].SetControl(MessageWindowManager.Instance.Controller);
				this.m_mes[1].SetControl(MessageWindowManager.Instance.Controller);
				win_mode = BTLMES_WIN.WINMODE_EXT_00;
				break;
			}
		}
		// An entry for window 0 blanks window 1 with a single space.
		if (this.list_now.mes_cls_no == 0)
		{
			this.m_mes[1].MakeMesWin(" ");
		}
		CMessage cmessage = this.m_mes[this.list_now.mes_cls_no];
		cmessage.SetAutoLinefeedGyouMax(3);
		string text = string.Empty;
		// On a change of window mode the window is rewritten, not appended to; in field play,
		// WINMODE and WINMODE_EXT_00 the text ends with a newline. During the field menu's HpFull
		// command a page wait is set when more entries follow.
		if (0 <= (int)win_mode && this.m_now_window_mode != win_mode)
		{
			if (this.list_now.next == null)
			{
				cmessage.DrawOkuri = false;
			}
			else
			{
				this.OkuriCursorSwitch(true, this.list_now.mes_cls_no);
			}
			if ( btl_playdata.IsFieldPlayMode() || win_mode == BTLMES_WIN.WINMODE || win_mode == BTLMES_WIN.WINMODE_EXT_00)
			{
				text = text + this.list_now.message + "\n";
				cmessage.MakeMesWin(text);
				if (this.list_now.next != null && FieldGUIManager.Get() != null && FieldGUIManager.GUIMenu.GetMenuCommand() == FieldMenuCommand.Main.HpFull)
				{
					cmessage.SetPageWaitFlg(true);
				}
			}
			else
			{
				cmessage.MakeMesWin(this.list_now.message);
			}
			this.m_now_window_mode = win_mode;
		}
		else
		{
			// Without a mode change the cursor shows for a final key-wait entry with no window,
			// and for non-final entries in a window mode or waiting for a key. Field play and
			// window modes append each entry after the first to the window; other modes replace
			// the text.
			bool show_cursor = false;
			if (this.list_now.next == null)
			{
				cmessage.DrawOkuri = false;
				if (this.m_now_window_mode == BTLMES_WIN.NOWIN && this.list_now.wait_cord == BTLMES_WAIT.KEY)
				{
					show_cursor = true;
				}
			}
			else if (this.m_now_window_mode == BTLMES_WIN.WINMODE || this.m_now_window_mode == BTLMES_WIN.WINMODE_EXT_00 || (this.m_now_window_mode != BTLMES_WIN.WINMODE && this.list_now.wait_cord == BTLMES_WAIT.KEY))
			{
				show_cursor = true;
			}
			if (show_cursor)
			{
				this.OkuriCursorSwitch(true, this.list_now.mes_cls_no);
			}
			else
			{
				this.OkuriCursorSwitch(false, this.list_now.mes_cls_no);
			}
			if ( btl_playdata.IsFieldPlayMode() || this.m_now_window_mode == BTLMES_WIN.WINMODE || this.m_now_window_mode == BTLMES_WIN.WINMODE_EXT_00)
			{
				text = text + this.list_now.message + "\n";
				if (first_msg)
				{
					cmessage.MakeMesWin(text);
				}
				else
				{
					cmessage.MakeMesWinAdd(text);
				}
			}
			else
			{
				if (this.list_now.mes_cls_no == 0 && this.m_now_window_mode == BTLMES_WIN.NOWIN)
				{
					this.m_mes[0].SetDrawSpeed(this.m_default_mes_speed);
				}
				// After an encounter text window 0 keeps its position. Otherwise it is set to the
				// default position, and text too wide for window 0 is laid out again with up to 4
				// lines.
				if (this.enemy_appear_msg)
				{
					cmessage.MakeMesWin(this.list_now.message);
				}
				else
				{
					this.m_mes[0].SetAbsWinXY(CBtlMessage.MSGWIN_DEFAULT_X, CBtlMessage.MSGWIN_DEFAULT_Y);
					cmessage.MakeMesWin(this.list_now.message);
					if (this.list_now.mes_cls_no == 1)
					{
						if (10 <= this.m_mes[0].GetGyouW(1))
						{
							this.m_mes[0].SetAbsWinXY(CBtlMessage.MSGWIN_DEFAULT_X, CBtlMessage.MSGWIN_DEFAULT_Y);
						}
					}
					else
					{
						int messageDisplayGyouNum = btl_mess.GetMessageDisplayGyouNum(this.m_mes[0]);
						BattleDebug.Log(string.Format("mes0_gyou: {0} \n", messageDisplayGyouNum));
						if (btl_mess.MessageDrawWidthOver(this.m_mes[0], (int)message.AUTO_LINE_FEED_LEN_TALK))
						{
							this.m_mes[0].SetAutoLinefeedGyouMax(4);
							this.m_mes[0].MakeMesWin(this.list_now.message);
							messageDisplayGyouNum = btl_mess.GetMessageDisplayGyouNum(this.m_mes[0]);
							BattleDebug.Log(" Width Over  . " + messageDisplayGyouNum + "\n");
						}
						if (2 < messageDisplayGyouNum)
						{
							this.m_mes[0].SetAbsWinXY(CBtlMessage.MSGWIN_DEFAULT_X, CBtlMessage.MSGWIN_DEFAULT_Y);
						}
					}
				}
			}
			if (this.list_now.brother[0])
			{
				Debug.AssertMsg(false, "list_now.brother[0] = " + this.list_now.brother[0].message, new object[0]);
			}
		}
		// Auto-scrolling entries and the last entry never show a page cursor.
		if (this.list_now.auto_scroll)
		{
			cmessage.DrawOkuri = false;
			this.OkuriCursorSwitch(false, this.list_now.mes_cls_no);
		}
		if (this.list_now.next == null)
		{
			cmessage.DrawOkuri = false;
			this.OkuriCursorSwitch(false, this.list_now.mes_cls_no);
		}
		// The entry's sound starts as it is shown. LVUP pauses the BGM, opens the streaming ME and
		// sets the battle wait count to 154, matching the hold in CheckEnd.
		if (0 < (int)this.list_now.snd_id)
		{
			dqCScene dqCScene = mloop.GetMainScene();
			switch (this.list_now.snd_id)
			{
			case CBtlMessage.BTLMES_SNDCTRL.LVUP:
				this.snd_cnt = 0;
				dqCScene.PauseBGM();
				cmessage.DrawOkuri = false;
				dq_sound.OpenStreamingMe(51, false);
				dq_battle.SetBattleReadBGWaitCount(154);
				break;
			case CBtlMessage.BTLMES_SNDCTRL.BGMPLAY:
				dqCScene.SndCtrlFadeIn(-257, 0.5f, 0f, 1f, 0f);
				dqCScene.SetMasterVolBGM(1f);
				break;
			case CBtlMessage.BTLMES_SNDCTRL.OPEN_TREASURE_BOX:
				dq_sound.SystemSePlay(39);
				break;
			case CBtlMessage.BTLMES_SNDCTRL.HOIMI:
				if ((uint)this.btl_sndid != (uint)snd_def.SND_ERROR)
				{
					snd_mngr.sndSePlay(this.btl_sndid, 9, 0);
				}
				break;
			case CBtlMessage.BTLMES_SNDCTRL.WHITLE:
				if ((uint)this.btl_sndid != (uint)snd_def.SND_ERROR)
				{
					snd_mngr.sndSePlay(this.btl_sndid, 21, 0);
				}
				break;
			}
		}
		// Clearing the key keeps a press that led into this entry from ending it at once.
		this.key_input = false;

	}

	/// <summary>
	/// Arms regulation to latch onto the next entry entered, and resumes from STAY.
	/// </summary>
	public void ReserveRegulation()
	{
		this.regulation = true;
		this.reserve_regulation = true;
		this.regulation_unique_id = -1;
		if (this.m_play_state == CBtlMessage.MESPLAY.STAY)
		{
			this.m_play_state = CBtlMessage.MESPLAY.NOW;
		}
	}

	/// <summary>
	/// Searches from slot 0 for the first entry with cmd_unique_id. With set_prev_list, list_now is
	/// placed on the entry before it, or null when it is the first, so the next StepNext enters it
	/// and latches its group; otherwise the group is latched at once and list_now stays on the
	/// found entry. When no entry matches, list_now returns to where it was.
	/// </summary>
	public void SetRegulation(int cmd_unique_id, bool set_prev_list = true)
	{
		if (this.m_play_state == CBtlMessage.MESPLAY.STAY)
		{
			this.m_play_state = CBtlMessage.MESPLAY.NOW;
		}
		CBtlMessage.MESLIST saved_now = this.list_now;
		CBtlMessage.MESLIST prev = null;
		this.list_now = this.meslist[0];
		bool found = false;
		while (this.list_now != null)
		{
			if (this.list_now.unique_id == cmd_unique_id)
			{
				found = true;
				if (set_prev_list)
				{
					this.list_now = prev;
					this.ReserveRegulation();
				}
				else
				{
					this.regulation = true;
					this.reserve_regulation = false;
					this.regulation_unique_id = cmd_unique_id;
				}
				break;
			}
			prev = this.list_now;
			this.list_now = this.list_now.next;
		}
		if (!found)
		{
			this.list_now = saved_now;
		}
	}

	public void ResetRegulation()
	{
		this.regulation = false;
		this.reserve_regulation = false;
		this.regulation_unique_id = -1;
		if (this.m_play_state == CBtlMessage.MESPLAY.STAY)
		{
			this.m_play_state = CBtlMessage.MESPLAY.NOW;
		}
	}

	public void BeginClip()
	{
		this.clip_flag = true;
	}

	public void EndClip()
	{
		this.clip_flag = false;
	}

	public bool IsClip()
	{
		return this.clip_flag;
	}

	/// <summary>
	/// Advances both windows each frame and, while the current entry's window is in state 3, lowers
	/// an AUTO or CNT count by one per call. Example: a blank entry with count 1 reaches 0 after
	/// one call, and CheckEnd then returns OUTPUT.
	/// </summary>
	public void Step()
	{
		if (!this.m_flag)
		{
			return;
		}
		for (int i = 0; i < CBtlMessage.BTLMESS_MES_NUM; i++)
		{
			this.m_mes[i].Step();
		}
		if (this.list_now)
		{
			if (this.m_mes[this.list_now.mes_cls_no].State() == 3)
			{
				if (this.list_now.wait_cord == BTLMES_WAIT.AUTO || this.list_now.wait_cord == BTLMES_WAIT.CNT)
				{
					if (0 < this.list_now.wait_cnt)
					{
						CBtlMessage.MESLIST meslist = this.list_now;
						int wait_cnt = meslist.wait_cnt;
						meslist.wait_cnt = wait_cnt - 1;
					}
				}
			}
		}
		
	}
	
	/// <summary>
	/// When true, Draw shows only window 0.
	/// </summary>
	public bool ApplyEnforcePosition
	{
		get
		{
			return this.m_applyEnforcePosition;
		}
		set
		{
			this.m_applyEnforcePosition = value;
		}
	}

	public void Draw()
	{
		if (!this.m_flag)
		{
			return;
		}
		for (int i = 0; i < CBtlMessage.BTLMESS_MES_NUM; i++)
		{
			if (this.ApplyEnforcePosition && i != 0)
			{
				continue;
			}
			this.m_mes[i].Draw();
		}
	}

	public void DebugPrint()
	{
		CBtlMessage.MESLIST meslist = this.meslist[0];
		for (int i = 0; i < CBtlMessage.MESLIST_NUM; i++)
		{
			meslist = this.meslist[i];
			if (!string.IsNullOrEmpty(meslist.message))
			{
			}
		}
	}

	public void SetUseMode(BTLMES_MODE m)
	{
		this.m_use_mode = m;
	}

	/// <summary>
	/// Allocates both windows and the pool on first use and resets them on later calls, so it must
	/// run before Initialize, RoundInit or any make_* call.
	/// </summary>
	public void AllocWork(mgCStack stack)
	{
		if (this.m_mes == null)
		{
			this.m_mes = mg_memory.NEW_TABLE<CMessage>(null, CBtlMessage.BTLMESS_MES_NUM);
		}
		else
		{
			foreach (CMessage cmessage in this.m_mes)
			{
				cmessage.Init();
			}
		}
		if (this.meslist == null)
		{
			this.meslist = mg_memory.NEW_TABLE<CBtlMessage.MESLIST>(null, CBtlMessage.MESLIST_NUM);
		}
		else
		{
			foreach (CBtlMessage.MESLIST meslist in this.meslist)
			{
				meslist.InitMesList();
			}
		}
		this.m_work_string = null;
	}

	/// <summary>
	/// Drops the chain pointers and the registered window-mode pointers and resets windows and pool
	/// entries; the arrays stay allocated for reuse.
	/// </summary>
	public void ReleaseWork()
	{
		this.m_mesmake_info.Clear();
		this.list_now = null;
		this.list_top = null;
		foreach (CBtlMessage.MODE_CHNG_STR chng_info in this.chng_mode_info)
		{
			chng_info.ptr = null;
		}
		foreach (CMessage cmessage in this.m_mes)
		{
			cmessage.Init();
		}
		foreach (CBtlMessage.MESLIST meslist in this.meslist)
		{
			meslist.InitMesList();
		}
		this.m_work_string = null;
	}

	/// <summary>
	/// Needs m_mes from AllocWork. Disables drawing and returns to BTL use mode.
	/// </summary>
	public void Initialize(int mode = 0)
	{
		this.m_flag = false;
		this.m_use_mode = BTLMES_MODE.BTL;
		this.m_mes[0].InitAll();
		this.m_mes[1].InitAll();
		this.m_work_string = null;
	}

	/// <summary>
	/// Leaves windows and pool null; AllocWork must follow before the object is used.
	/// </summary>
	public void GenerateInit()
	{
		this.m_flag = false;
		this.m_use_mode = BTLMES_MODE.BTL;
		this.m_mes = null;
		this.meslist = null;
		this.m_work_string = null;
	}

	/// <summary>
	/// Arguments shared by the make_* methods: the acting character, its visible command object
	/// with the targets, and which target list to use.
	/// </summary>
	public struct BTL_MESMAKE_ARGINFO
	{
		public void Initialize()
		{
			this.action_chara = null;
			this.visobj = null;
			this.for_selfreaction = false;
			this.summary_action_effect = 0;
			this.unique_id = 0;
			for (int i = 0; i < this.team_id.Length; i++)
			{
				this.team_id[i] = 0;
			}
			for (int j = 0; j < this.ptr_vowel.Length; j++)
			{
				this.ptr_vowel[j] = string.Empty;
			}
		}

		public void Copy(ref CBtlMessage.BTL_MESMAKE_ARGINFO src)
		{
			this.action_chara = src.action_chara;
			this.visobj = src.visobj;
			this.for_selfreaction = src.for_selfreaction;
			this.summary_action_effect = src.summary_action_effect;
			this.unique_id = src.unique_id;
			for (int i = 0; i < this.team_id.Length; i++)
			{
				this.team_id[i] = src.team_id[i];
			}
		}

		public BTL_CHARA_INFO action_chara;

		public VIS_COMMAND_OBJ visobj;

		public bool for_selfreaction;

		/// <summary>
		/// Callers set this to 0 or 1 before convert_mesmake_info reads it.
		/// </summary>
		public int summary_action_effect;

		public int unique_id;

		public btl_mess.VAL_ARRAY_2<int> team_id;

		public btl_mess.VAL_ARRAY_2<string> ptr_vowel;
	}

	/// <summary>
	/// Name plus grammar data for one name placeholder. Init gives a count of 1 and unit id -1,
	/// while Clear gives a count of 0, unit id 0 and player side.
	/// </summary>
	public struct CBTLMES_NAMEINFO
	{
		public void Init()
		{
			this.m_name = string.Empty;
			this.m_sex_id = 0;
			this.sub_id = 0;
			this.m_num = 1;
			this.pWordInfo = null;
			this.m_avoid_article = 0;
			this.m_unit_id = -1;
		}

		public void Copy(ref CBtlMessage.CBTLMES_NAMEINFO src)
		{
			// string.Copy throws on a null source, so src.m_name must be set.
			this.m_name = string.Copy(src.m_name);
			this.m_sex_id = src.m_sex_id;
			this.sub_id = src.sub_id;
			this.m_num = src.m_num;
			this.m_avoid_article = src.m_avoid_article;
			this.m_side = src.m_side;
			this.m_unit_id = src.m_unit_id;
			this.pWordInfo = src.pWordInfo;
		}

		public void Clear()
		{
			this.m_name = string.Empty;
			this.m_sex_id = 0;
			this.sub_id = 0;
			this.m_num = 0;
			this.m_avoid_article = 0;
			this.m_side = GROUP_ABSID.PLAYER;
			this.m_unit_id = 0;
			this.pWordInfo = null;
		}

		/// <summary>
		/// Looks the name up in the word table; a hit updates m_sex_id, a miss leaves pWordInfo
		/// null and m_sex_id unchanged.
		/// </summary>
		public void SetWordInfo()
		{
			this.pWordInfo = lang_func.SearchHashWordInfo(this.m_name);
			if (this.pWordInfo != null)
			{
				this.m_sex_id = this.pWordInfo.bit_sexid;
			}
		}

		public string m_name;

		public byte m_sex_id;

		public sbyte sub_id;

		public int m_num;

		public sbyte m_avoid_article;

		public GROUP_ABSID m_side;

		public int m_unit_id;

		public WORD_INFO pWordInfo;

		public static CBtlMessage.CBTLMES_NAMEINFO empty = default(CBtlMessage.CBTLMES_NAMEINFO);
	}

	public struct CBTLMESS_EXTRACT_NAMEINFO
	{
		public void Init()
		{
			this.base_name = string.Empty;
			this.def_name = string.Empty;
			this.indef_name = string.Empty;
		}

		public string base_name;

		public string def_name;

		public string indef_name;
	}

	/// <summary>
	/// Text data that make_btl_message reads for placeholders. Initialize clears every name through
	/// Clear, so name counts start at 0, and sets the four value slots to 0 and empty text.
	/// </summary>
	public struct BTL_MESMAKE_INFO
	{
		public void Initialize()
		{
			this.actor_name = default(CBtlMessage.CBTLMES_NAMEINFO);
			this.target_name = default(CBtlMessage.CBTLMES_NAMEINFO);
			this.target_top = default(CBtlMessage.CBTLMES_NAMEINFO);
			this.item_name = default(CBtlMessage.CBTLMES_NAMEINFO);
			this.m_MakeArgInfo = default(CBtlMessage.BTL_MESMAKE_ARGINFO);
			this.action = string.Empty;
			this.actor_name.Clear();
			this.target_name.Clear();
			this.target_top.Clear();
			this.avg_header = string.Empty;
			this.team_caption = string.Empty;
			this.team_name = string.Empty;
			this.team_owner = string.Empty;
			this.nick_name = string.Empty;
			this.player_top = string.Empty;
			this.alive_player_top = string.Empty;
			this.alive_players = string.Empty;
			this.item_name.Clear();
			this.cause_item = string.Empty;
			this.steal_item = string.Empty;
			this.m_MakeArgInfo.Initialize();
			this.action_chara_num = 0;
			this.target_chara_num = 0;
			this.mixed_unit = false;
			this.party_chara_num = 0;
			this.m_avg_type = 0;
			this.m_item_no = 0;
			this.m_cause_item_no = 0;
			this.m_steal_item_no = 0;
			for (int i = 0; i < 4; i++)
			{
				this.num_values[i] = 0;
				this.str_values[i] = string.Empty;
			}
		}

		public void Copy(CBtlMessage.BTL_MESMAKE_INFO src)
		{
			this.action = src.action;
			this.actor_name.Copy(ref src.actor_name);
			this.target_name.Copy(ref src.target_name);
			this.target_top.Copy(ref src.target_top);
			this.avg_header = src.avg_header;
			this.team_caption = src.team_caption;
			this.team_name = src.team_name;
			this.team_owner = src.team_owner;
			this.nick_name = src.nick_name;
			this.player_top = src.player_top;
			this.alive_player_top = src.alive_player_top;
			this.alive_players = src.alive_players;
			this.item_name.Copy(ref src.item_name);
			this.cause_item = src.cause_item;
			this.steal_item = src.steal_item;
			this.m_MakeArgInfo.Copy(ref src.m_MakeArgInfo);
			this.action_chara_num = src.action_chara_num;
			this.target_chara_num = src.target_chara_num;
			this.mixed_unit = src.mixed_unit;
			this.party_chara_num = src.party_chara_num;
			this.m_avg_type = src.m_avg_type;
			this.m_item_no = src.m_item_no;
			this.m_cause_item_no = src.m_cause_item_no;
			this.m_steal_item_no = src.m_steal_item_no;
			for (int i = 0; i < 4; i++)
			{
				this.num_values[i] = src.num_values[i];
				this.str_values[i] = src.str_values[i];
			}
		}

		public void SetActionName(ACTION_LIST_E action_id)
		{
			string actionNameEx = action_name.GetActionNameEx(action_id);
			if (!string.IsNullOrEmpty(actionNameEx))
			{
				this.action = actionNameEx;
			}
		}

		public void Clear()
		{
			this.Initialize();
		}

		/// <summary>
		/// Stores val in slot idx along with its text form from convert_num_to_str using keta, and
		/// returns that text. Indices outside 0 to 3 store nothing and return an empty string.
		/// </summary>
		public string SetValue(int idx, int val, int keta = 0)
		{
			if (idx >= 0 && idx < 4)
			{
				this.num_values[idx] = val;
				string text;
				btl_mess.convert_num_to_str(out text, this.num_values[idx], keta);
				this.str_values[idx] = text;
				return this.str_values[idx];
			}
			return string.Empty;
		}

		public const int VALUES_NUM = 4;

		public string action;

		public CBtlMessage.CBTLMES_NAMEINFO actor_name;

		public CBtlMessage.CBTLMES_NAMEINFO target_name;

		public CBtlMessage.CBTLMES_NAMEINFO target_top;

		public string avg_header;

		public string team_caption;

		public string team_name;

		public string team_owner;

		public string nick_name;

		public string player_top;

		public string alive_player_top;

		public string alive_players;

		public CBtlMessage.CBTLMES_NAMEINFO item_name;

		public string cause_item;

		public string steal_item;

		public CBtlMessage.BTL_MESMAKE_ARGINFO m_MakeArgInfo;

		public int action_chara_num;

		public int target_chara_num;

		public bool mixed_unit;

		public int party_chara_num;

		public sbyte m_avg_type;

		public short m_item_no;

		public short m_cause_item_no;

		public short m_steal_item_no;

		public btl_mess.VAL_ARRAY_4<int> num_values;

		public btl_mess.VAL_ARRAY_4<string> str_values;

		public enum BTLMES_AVG
		{
			BTLMES_AVG_NONE,
			BTLMES_AVG_AVG,
			BTLMES_AVG_TOTAL
		}
	}

	/// <summary>
	/// One pool slot. unique_id groups the entries of one command and ends playback when negative;
	/// next chains slots; null or empty text marks the slot free.
	/// </summary>
	public class MESLIST : CppClass
	{
		public void InitMesList()
		{
			this.unique_id = 0;
			this.sub_unique_id = 0;
			this.mes_cls_no = 0;
			this.wait_cord = BTLMES_WAIT.AUTO;
			this.wait_cnt = 0;
			this.snd_id = CBtlMessage.BTLMES_SNDCTRL.NONE;
			this.value = 0;
			this.message = null;
			this.mestype = CBtlMessage.MESTYPE.NORMAL;
			this.auto_scroll = false;
			this.p_lvup = null;
			this.p_lvup_point = null;
			this.brother[0] = null;
			this.next = null;
			this.message_id_type = 0;
			this.message_id_no = 0;
		}

		public int unique_id;

		public int sub_unique_id;

		public sbyte mes_cls_no;

		public CBtlMessage.BTLMES_SNDCTRL snd_id;

		/// <summary>
		/// How CheckEnd lets the entry end; wait_cnt holds the ticks left for AUTO and CNT.
		/// </summary>
		public BTLMES_WAIT wait_cord;

		public int wait_cnt;

		public short value;

		public string message;

		public CBtlMessage.MESTYPE mestype;

		public bool auto_scroll;

		public sbyte message_id_type;

		public ushort message_id_no;

		public LVUP_INFO p_lvup;

		public LVUP_INFO p_lvup_point;

		public CBtlMessage.MESLIST[] brother = new CBtlMessage.MESLIST[1];

		public CBtlMessage.MESLIST next;

		public int mes_no;
	}

	/// <summary>
	/// Pairs a pool entry with the window mode StepNext applies on reaching it.
	/// </summary>
	protected class MODE_CHNG_STR
	{
		public CBtlMessage.MESLIST ptr;

		public BTLMES_WIN mode;
	}

	/// <summary>
	/// One status-recovery row: mask, required masked value and text id.
	/// </summary>
	private struct STATUS_REV
	{
		public STATUS_REV(long p0, long p1, int p2)
		{
			this.mask_status = p0;
			this.off_status = p1;
			this.message_id = p2;
		}

		public long mask_status;

		public long off_status;

		public int message_id;
	}

	public enum BTLMES_SNDCTRL
	{
		NONE,
		LVUP,
		BGMPLAY,
		BGMFADEOUT,
		BGMFADEIN,
		OPEN_TREASURE_BOX,
		SPELL,
		HOIMI,
		WHITLE
	}

	public enum MESPLAY
	{
		NOT,
		NOW,
		END,
		STAY
	}

	public enum MESTYPE
	{
		NORMAL,
		BEFORE_ACTION,
		ACTION,
		BEFORE_EFFECT,
		EFFECT,
		AFTER_EFFECT,
		AFTER_ACTION
	}

	/// <summary>
	/// Kind of the last text written in make_action_faction_damage.
	/// </summary>
	private enum current_msg_is
	{
		none,
		damage,
		sokushi,
		miss,
		mikawashi,
		mahokanta,
		kaishin
	}

	public const int MESLIST_BROTHER_NUM = 1;
    protected const int BTLMESS_MES_NUM = 2; // 使用するメッセージウィンドウの枚数
    protected const int MESMAKESTR_WORK_MAX = 1024;
    /// <summary>
    /// Size of the pool; once every slot holds text, add_meslist returns null and further entries
    /// are dropped.
    /// </summary>
    protected const int MESLIST_NUM = 196;

    protected CBtlMessage.BTL_MESMAKE_INFO m_mesmake_info = default(CBtlMessage.BTL_MESMAKE_INFO); // メッセージ作成時に使用する文字情報

	/// <summary>
	/// Gates Step, Draw and IsBusy.
	/// </summary>
	protected bool m_flag;

	protected bool clip_flag;

	/// <summary>
	/// Set by the encounter builders and cleared in RoundInit; while set, StepNext leaves window
	/// 0's position alone.
	/// </summary>
	protected bool enemy_appear_msg;

	protected BTLMES_MODE m_use_mode;

	protected float m_default_mes_speed;

	protected CMessage[] m_mes; // ウィンドウ系

	protected List<string> m_work_string;

	protected BytePtr m_make_str_work;

	/// <summary>
	/// Pending key press; set through KeyInput, cleared when consumed and on every StepNext.
	/// </summary>
	protected bool key_input;

	/// <summary>
	/// Nonzero makes CheckEnd wait for a key regardless of the entry's wait code.
	/// </summary>
	protected sbyte battle_wait;

	/// <summary>
	/// Frame counter for the level-up hold, reset by StepNext and raised by CheckEnd.
	/// </summary>
	protected short snd_cnt;

	protected SND_ID btl_sndid;

	/// <summary>
	/// When set, CheckEnd holds the entry before mes_step_list; StepMesKinshiOff clears it.
	/// </summary>
	protected bool mes_step_kinshi_flag;

	protected CBtlMessage.MESLIST mes_step_list;

	protected CBtlMessage.MESLIST[] meslist; // リストデータ

	/// <summary>
	/// Tail of the chain while building, current entry during playback.
	/// </summary>
	protected CBtlMessage.MESLIST list_now;

	/// <summary>
	/// First entry of the chain; set only when search_meslist starts at slot 0, and read by
	/// ResetOption and AddRecipeMessage.
	/// </summary>
	protected CBtlMessage.MESLIST list_top;

	/// <summary>
	/// Regulation holds playback inside one unique_id group, latched in regulation_unique_id;
	/// reserve_regulation defers the latch to the next entry entered.
	/// </summary>
	protected bool regulation;

	protected bool reserve_regulation;

	protected int regulation_unique_id;

	protected CBtlMessage.MESPLAY m_play_state;

	/** 戦闘メッセージウィンドウの表示モード. */
	protected BTLMES_WIN m_now_window_mode;

	protected int chng_mode_cnt;

	/// <summary>
	/// Up to 4 entries, filled in order by ChangeWindowMode and counted by chng_mode_cnt.
	/// </summary>
	protected CBtlMessage.MODE_CHNG_STR[] chng_mode_info = mg_memory.NEW_TABLE<CBtlMessage.MODE_CHNG_STR>(null, 4);

	private static readonly short MSGWIN_DEFAULT_X = 20;
	/// <summary>
	/// Vertical position from the LittleLower ratio scaled by 960.
	/// </summary>
	private static readonly short MSGWIN_DEFAULT_Y = (short)(MessageWindow.GetPosRatioFromPosition(MessageWindow.Position.LittleLower).y * 960f);

	private bool m_applyEnforcePosition;

	/// <summary>
	/// Scratch window used only by CheckMessageGyou to measure text.
	/// </summary>
	private CMessage tmpCMes = new CMessage();
}
