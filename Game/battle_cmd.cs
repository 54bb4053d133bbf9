/*
 * Runs the player's side of the battle command menu. DQCommandBattleTurnInit resets per-turn state
 * and decides whether command input is skipped. DQCommandBattleKey is then polled and dispatches
 * on dq_menu.DqCommand.BattleCommandPhase to the phase handlers. When the top menu decides,
 * CommitCommand copies each party member's GUI choice into that member's ai_params, and the battle
 * reads those fields. The handlers share static state: pSelectChr, the cursor and page fields, the
 * phase counters and the party text buffer. So a handler assumes pSelectChr was set earlier in the
 * same flow.
 */
using Debug = cpp.Debug;
using UnityEngine;

public static class battle_cmd
{
	/// <summary>
	/// Same value as the literal selector 0 that BattleActMagicOrSkill passes to
	/// GetBatteMagicPosData to restore the remembered spell page. 1 is the spell cursor, 2 and 3
	/// are the skill page and cursor.
	/// </summary>
	private const int BATTLE_MAGIC_PAGE = 0;

	private const int BATTLE_MAGIC_POS = 1;

	private const int BATTLE_SKILL_PAGE = 2;

	private const int BATTLE_SKILL_POS = 3;

	/// <summary>
	/// Base of the message numbers for spell descriptions; make_battle_magic_comment adds the
	/// action ID to the same value, written as a literal.
	/// </summary>
	private const int DQMES_MAGIC_INFO = 21000;

	/// <summary>
	/// Entries per page of the spell or skill list; every index below is computed as page * 6 +
	/// cursor.
	/// </summary>
	private const int BTL_MAGIC_LIST_NUM = 6;

	public const string FILEPATH_battle_cmd_data = "menu/btl_cmd.pac";

	public static CDQCmdBattleDataMan DQCmdBattleMan;

	/// <summary>
	/// MP cost of the highlighted spell or skill, taken from ACTION_DATA.usedMP. It is reset to 0
	/// when no action data exists, and clamped at 0 before the comment window is built.
	/// </summary>
	public static short NowSelectEnableMagicPoint;

	/// <summary>
	/// Monster group the enemy cursor was on last frame; BtlCmdMonsterSelect compares against it to
	/// decide whether the enemy list must be rebuilt.
	/// </summary>
	private static int btl_cursor_pos_enemy;

	private static int btl_cursor_pos_magic;

	/// <summary>
	/// One formatted HP or MP line per party slot, filled by CheckBtlActionRange when a single ally
	/// must be picked; four entries match the four party slots scanned throughout this class.
	/// </summary>
	public static string[] partybuf;

	/// <summary>
	/// Battle character the current command is being built for. Several handlers read it without a
	/// null check, so it must be set by an earlier step (GetNowCmdBtlCharaInfo, the commit loop, or
	/// the team/escape/threaten paths).
	/// </summary>
	private static BTL_CHARA_INFO pSelectChr;

	/// <summary>
	/// State of the item sub-menu machine in BtlCmdItemSelect; 100 is set by UseCheese after a
	/// refusal message.
	/// </summary>
	private static sbyte item_phase;

	/// <summary>
	/// Scratch list of usable items, filled by PickUpBtlItem with up to 13 entries.
	/// </summary>
	private static PICKUP_ITEMINFO[] pickup_item;

	private static sbyte MagicPhase;

	private static sbyte PartyPhase;

	private static int MagicListPage;

	/// <summary>
	/// Party order of the member who last received the threaten action, or -1 when none has.
	/// BtlCmdMain_Threaten starts its rotation after that member.
	/// </summary>
	private static int threaten_id;

	private static int load_wep_item;

	/// <summary>
	/// Puts every shared field back to its start value when the class is first used; threaten_id
	/// starts at -1 so the first threaten goes to party index 0.
	/// </summary>
	static battle_cmd()
	{
		battle_cmd.DQCmdBattleMan = new CDQCmdBattleDataMan();
		battle_cmd.NowSelectEnableMagicPoint = 0;
		battle_cmd.btl_cursor_pos_enemy = 0;
		battle_cmd.btl_cursor_pos_magic = 0;
		battle_cmd.partybuf = new string[4];
		battle_cmd.pSelectChr = null;
		battle_cmd.item_phase = 0;
		battle_cmd.pickup_item = mg_memory.NEW_TABLE<PICKUP_ITEMINFO>(null, 13);
		battle_cmd.MagicPhase = 0;
		battle_cmd.PartyPhase = 0;
		battle_cmd.threaten_id = -1;
		battle_cmd.load_wep_item = 0;
	}

	/// <summary>
	/// Maps a PLAYER_AI_TYPE value to a tactics byte by indexing a six-entry table with the enum's
	/// integer value, e.g. 1 gives 4 and 3 gives 1. Values outside 0 to 5 throw
	/// IndexOutOfRangeException.
	/// </summary>
	public static byte _convert_tactics_from_id(PLAYER_AI_TYPE _id)
	{
		byte[] table = new byte[]
		{
			0,
			4,
			2,
			1,
			3,
			5
		};
		return table[(int)_id];
	}

	/// <summary>
	/// Must run at the start of each command turn, before DQCommandBattleKey is polled. With flag
	/// true the turn counter advances; with flag false the remembered spell and skill cursor data
	/// is reinitialised instead.
	/// </summary>
	public static void DQCommandBattleTurnInit(bool flag = true)
	{
		UIDebug.Log("turn init");
		dq_menu.DqCommand.BattleCommandPhase = eDQ_BTLCMD_.DQ_BTLCMD_MAIN;
		dq_menu.DqCommand.BattleCommandPhase_Prev = eDQ_BTLCMD_.DQ_BTLCMD_INVALID;
		dq_menu.DqCommand.BattleCommandNowChara = 0;
		battle_cmd.DQCmdBattleMan.now_monsteam_called = false;
		battle_cmd.DQCmdBattleMan.now_monsteam_reserve = false;
		bool skipCommand = false;
		CUserData userData = dq_main.SaveData.UserData;
		// Clears the chosen action of each of the four party slots that holds a present member, so
		// no command from the last turn survives.
		for (int i = 0; i < 4; i++)
		{
			int partyOrder = userData.GetPartyOrder(i);
			if (userData.CheckCharaNowParty(partyOrder))
			{
				BTL_CHARA_INFO charaInfoPtrScene = dq_battle.btlChrMan.GetCharaInfoPtrScene(partyOrder);
				if (!(charaInfoPtrScene == null))
				{
					charaInfoPtrScene.ai_params.action_id = ACTION_LIST_E.NULL;
					charaInfoPtrScene.CanAction(true, false);
				}
			}
		}
		int monsterTeamNum = 0;
		// Scene ids 160 to 162 are checked; each one present has its action cleared and is counted
		// in monsterTeamNum.
		for (int j = 0; j < 3; j++)
		{
			BTL_CHARA_INFO charaInfoPtrScene2 = dq_battle.btlChrMan.GetCharaInfoPtrScene(160 + j);
			if (!(charaInfoPtrScene2 == null))
			{
				charaInfoPtrScene2.ai_params.action_id = ACTION_LIST_E.NULL;
				monsterTeamNum++;
			}
		}
		// Skip decision, traced: a monster first strike sets skip, any counted team member clears
		// it again, and a called team on its first turn sets it again. E.g. first strike with two
		// team members gives skip only if MonsterTeamFirstTurn is true.
		FIRST_ATTACK firstAttack = dq_battle.monsterAI.result1stAtk();
		if (firstAttack == FIRST_ATTACK.MONSTER)
		{
			skipCommand = true;
		}
		if (0 < monsterTeamNum)
		{
			battle_cmd.DQCmdBattleMan.now_monsteam_called = true;
			skipCommand = false;
		}
		else
		{
			battle_cmd.DQCmdBattleMan.CancelNowTeamCallingID();
		}
		if (battle_cmd.DQCmdBattleMan.IsNowTeamCalled() && btl_monsterteam.MonsterTeamFirstTurn())
		{
			skipCommand = true;
		}
		// Skipping jumps straight to FINISH, so the next DQCommandBattleKey returns 2 without
		// showing the menu.
		if (skipCommand)
		{
			dq_menu.DqCommand.BattleCommandPhase = eDQ_BTLCMD_.DQ_BTLCMD_FINISH;
		}
		dq_menu.DqCommand.BattleCommandInit_Sub(eDQ_BTLCMD_.DQ_BTLCMD_MAIN);
		if (flag)
		{
			battle_cmd.DQCmdBattleMan.CountTurn();
		}
		else
		{
			battle_cmd.DQCmdBattleMan.InitBattleMagicPodData();
		}
		btl_playdata.InitDQActionTable();
	}

	/// <summary>
	/// Polled once per input frame. Returns 0 while input continues and while a message clip is
	/// running. It returns 2 in the FINISH phase and after a top-menu command is committed. It
	/// returns 1 when BattleNextCommand reports 1, and then the phase is put back to MAIN.
	/// </summary>
	public static int DQCommandBattleKey(int selectkey, int pushkey)
	{
		if (dq_mes.CheckMessageClipNow())
		{
			return 0;
		}
		CUserData userData = dq_main.SaveData.UserData;
		CMenuPartsGroupManager menuPartsMan = menu_base.GetMenuPartsMan();
		bool monsterListMesMake = false;
		int returnValue = 0;
		bool magicAnalyzeMesMake = false;
		bool magicListMesMake = false;
		CDQMes talkMes = menuPartsMan.GetAssignMessCls(eMPTS_UNIQUE_ID.MUID_FRM_BTL_TALKMES);
		bool nextPtrStep = false;
		// Target flags are reset on every call, before any phase handler can set them.
		dq_menu_sub.Init_DQBattle_TargetFlag();
		switch (dq_menu.DqCommand.BattleCommandPhase)
		{
		case eDQ_BTLCMD_.DQ_BTLCMD_FINISH:
			return 2;
		case eDQ_BTLCMD_.DQ_BTLCMD_MAIN:
			battle_cmd.BtlCmdMain(userData, menuPartsMan, ref monsterListMesMake, ref returnValue, ref nextPtrStep);
			break;
		case eDQ_BTLCMD_.DQ_BTLCMD_PERSON:
			battle_cmd.BtlCmdPerson(userData, menuPartsMan, ref monsterListMesMake, ref magicAnalyzeMesMake, ref magicListMesMake, talkMes, ref nextPtrStep);
			break;
		case eDQ_BTLCMD_.DQ_BTLCMD_MONSTERSELECT:
			battle_cmd.BtlCmdMonsterSelect(userData, menuPartsMan, ref monsterListMesMake, ref nextPtrStep);
			break;
		case eDQ_BTLCMD_.DQ_BTLCMD_ITEMSELECT:
			battle_cmd.BtlCmdItemSelect(selectkey, userData, menuPartsMan, ref monsterListMesMake, talkMes, ref nextPtrStep);
			break;
		case eDQ_BTLCMD_.DQ_BTLCMD_MAGICSELECT:
		case eDQ_BTLCMD_.DQ_BTLCMD_SKILLSELECT:
			battle_cmd.BtlCmdMagicOrSkillSelect(selectkey, userData, menuPartsMan, ref monsterListMesMake, ref magicAnalyzeMesMake, ref magicListMesMake, ref nextPtrStep, talkMes);
			break;
		case eDQ_BTLCMD_.DQ_BTLCMD_PARTY_SELECT:
			nextPtrStep = battle_cmd.BtlCmdPartySelect(pushkey, userData, menuPartsMan, nextPtrStep);
			break;
		case eDQ_BTLCMD_.DQ_BTLCMD_TEAMSELECT:
			battle_cmd.BtlCmdTeamSelect(ref nextPtrStep);
			break;
		}
		// Advancing to the next character clears the monster selection first. When
		// BattleNextCommand returns 0, pSelectChr is pointed at the new current character.
		if (nextPtrStep)
		{
			dq_menu_sub.sel_monster_info.Initi();
			int nextResult = dq_menu.DqCommand.BattleNextCommand();
			dq_menu_sub.sel_monster_info.range = TARGET_RANGE.NONE;
			returnValue = nextResult;
			if (nextResult == 0)
			{
				battle_cmd.pSelectChr = battle_cmd.GetNowCmdBtlCharaInfo();
				returnValue = 0;
			}
			else if (nextResult == 1)
			{
				returnValue = 1;
			}
		}
		// The list and comment rebuilds are deferred to here so one handler can raise several
		// flags and each window is rebuilt at most once per call.
		if (monsterListMesMake)
		{
			dq_menu_sub.MakeEnemyGroupList();
		}
		if (magicListMesMake)
		{
			// Index of the highlighted entry across pages, e.g. page 1, cursor 2 gives entry 8.
			int pageTop = battle_cmd.MagicListPage * 6;
			ACTION_DATA actionDataPtr = dq_battle.monsterAI.getActionDataPtr((ACTION_LIST_E)dq_menu.magic_list_info.GetNowSelActID(pageTop + battle_cmd.btl_cursor_pos_magic, 1));
			if (actionDataPtr != null)
			{
				battle_cmd.NowSelectEnableMagicPoint = (short)actionDataPtr.usedMP;
			}
		}
		if (magicAnalyzeMesMake)
		{
			// A negative cost is clamped to 0 before it reaches the comment window.
			if (battle_cmd.NowSelectEnableMagicPoint < 0)
			{
				battle_cmd.NowSelectEnableMagicPoint = 0;
			}
			battle_cmd.make_battle_magic_comment(battle_cmd.MagicListPage, battle_cmd.pSelectChr);
		}
		if (returnValue == 1)
		{
			dq_menu.DqCommand.BattleCommandPhase = eDQ_BTLCMD_.DQ_BTLCMD_MAIN;
		}
		return returnValue;
	}

	/// <summary>
	/// Handles the top menu. It starts the GUI command menu the first time, waits while the command
	/// cursor is moving, and acts only once the menu reports a decided command. It then branches on
	/// the decided BattleMenu entry.
	/// </summary>
	private static void BtlCmdMain(CUserData userData, CMenuPartsGroupManager pPman, ref bool MonsterListMesMakeFlag, ref int return_value, ref bool nextPtrStep)
	{
		if (!BattleGUIMain.Instance.IsCommandMenuStarted())
		{
			BattleGUIMain.Instance.CommandMenuStart();
		}
		if (dq_menu.DqCommand.IsNowCmdMove())
		{
			return;
		}
		if (StateFlowBaseTemplate<BattleTopMenu_V2, BattleTopMenu_V2Status>.Get().IsDecideCommand)
		{
			dq_menu.CmdEventInfo.btlcmd_select = true;
			// SelectAction must run first. The failure check below compares its result against the
			// number of present members: equal or greater means no member can act.
			battle_cmd.SelectAction(userData);
			bool action_failed = false;
			if (user_param.CheckNowPartyExistNum() <= dq_menu.DqCommand.BattleCommandNowChara)
			{
				action_failed = true;
			}
			BattleMenu decideMenu = StateFlowBaseTemplate<BattleTopMenu_V2, BattleTopMenu_V2Status>.Get().DecideMenu;
			if (decideMenu != BattleMenu.Battle)
			{
				if (decideMenu != BattleMenu.Escape)
				{
					if (decideMenu != BattleMenu.Threaten)
					{
						if (decideMenu != BattleMenu.TeamBack)
						{
							// Any BattleMenu value other than the four handled here reaches this
							// assert.
							Debug.Assert(false);
						}
						else
						{
							// The sound id set by BtlCmdMain_Teamback is written to this local and
							// not read afterwards.
							int seId = 0;
							battle_cmd.BtlCmdMain_Teamback(ref return_value, ref seId);
						}
					}
					else
					{
						battle_cmd.BtlCmdMain_Threaten(userData, ref return_value, action_failed);
					}
				}
				else
				{
					battle_cmd.BtlCmdMain_Escape(ref return_value, action_failed);
				}
			}
			else
			{
				// Fighting commits every member at once, so the current-character index is set to
				// -1 and the target selection is cleared before CommitCommand reads the GUI
				// choices.
				dq_menu.DqCommand.BattleCommandNowChara = -1;
				dq_menu_sub.sel_monster_info.range = TARGET_RANGE.NONE;
				dq_menu_sub.sel_monster_info.Initi();
				battle_cmd.CommitCommand();
				return_value = 2;
			}
		}
	}

	/// <summary>
	/// Sets BattleCommandNowChara to the number of present members that cannot act before the first
	/// one that can. E.g. slot 0 cannot act and slot 1 can, giving 1. Slots that are empty or have
	/// no scene info are passed over without counting.
	/// </summary>
	private static void SelectAction(CUserData userData)
	{
		dq_menu.DqCommand.BattleCommandNowChara = 0;
		for (int i = 0; i < 4; i++)
		{
			int partyOrder = userData.GetPartyOrder(i);
			if (userData.CheckCharaNowParty(partyOrder))
			{
				BTL_CHARA_INFO charaInfoPtrScene = dq_battle.btlChrMan.GetCharaInfoPtrScene(partyOrder);
				if (!(charaInfoPtrScene == null))
				{
					if (!charaInfoPtrScene.CanAction(true, false))
					{
						dq_menu.DqCommand.BattleCommandNowChara++;
					}
					else
					{
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Outside BATTLEROAD mode, every present monster-team slot (scene ids 160 to 162) gets
	/// TEAM_BACK aimed at HEROES and the command is committed with 2. In BATTLEROAD only se_id is
	/// set to 1, and return_value is left unchanged.
	/// </summary>
	private static void BtlCmdMain_Teamback(ref int return_value, ref int se_id)
	{
		if (dq_battle.btlMainInfo.btl_mode != DQ_BATTLE_MODE.BATTLEROAD)
		{
			for (int i = 0; i < 3; i++)
			{
				battle_cmd.pSelectChr = dq_battle.btlChrMan.GetCharaInfoPtrScene(160 + i);
				if (battle_cmd.pSelectChr != null)
				{
					battle_cmd.pSelectChr.ai_params.action_id = ACTION_LIST_E.TEAM_BACK;
					btl_chrinfo.set_action_default_info(battle_cmd.pSelectChr.ai_params, null);
					battle_cmd.pSelectChr.ai_params.target_group_id = GROUP_ID.HEROES;
				}
			}
			return_value = 2;
			dq_menu.CmdEventInfo.btlcmd_select = true;
		}
		else
		{
			se_id = 1;
		}
	}

	/// <summary>
	/// The escape action goes to the current command character when one exists and some member can
	/// act. The command is committed with 2 in every case.
	/// </summary>
	private static void BtlCmdMain_Escape(ref int return_value, bool action_failed)
	{
		ACTION_DATA action_data = new ACTION_DATA();
		battle_cmd.pSelectChr = battle_cmd.GetNowCmdBtlCharaInfo();
		// The ACTION_DATA created above is replaced by the table entry here; when this branch is
		// skipped it is not used.
		if (battle_cmd.pSelectChr != null && !action_failed)
		{
			action_data = dq_battle.monsterAI.getActionDataPtr(ACTION_LIST_E.RUNAWAY_P);
			battle_cmd.pSelectChr.ai_params.action_id = ACTION_LIST_E.RUNAWAY_P;
			btl_chrinfo.set_action_default_info(battle_cmd.pSelectChr.ai_params, action_data);
			battle_cmd.pSelectChr.ai_params.target_group_id = GROUP_ID.HEROES;
		}
		return_value = 2;
		dq_menu.CmdEventInfo.btlcmd_select = true;
	}

	/// <summary>
	/// Hands the threaten action to the next party member after the one who had it last, so
	/// repeated threatens rotate through the party.
	/// </summary>
	private static void BtlCmdMain_Threaten(CUserData userData, ref int return_value, bool action_failed)
	{
		ACTION_DATA action_data = null;
		int targetIndex = -1;
		// Finds the party index of threaten_id. The scan stops at the first empty slot (negative
		// order), so the initial -1 never matches and the search starts at index 0.
		for (int i = 0; i < 4; i++)
		{
			int partyOrder = userData.GetPartyOrder(i);
			if (partyOrder < 0)
			{
				break;
			}
			if (partyOrder == battle_cmd.threaten_id)
			{
				targetIndex = i;
				break;
			}
		}
		int partyNum = user_param.CheckNowPartyExistNum();
		// Advances one step past the previous holder and wraps around, e.g. with 3 members and
		// last holder at index 2: (2 + 1) % 3 = 0.
		if (0 <= targetIndex)
		{
			targetIndex++;
			targetIndex %= partyNum;
		}
		else
		{
			targetIndex = 0;
		}
		// Walks at most partyNum - 1 further members to find one who can act. It stops early on a
		// missing character, so the index that remains may point at one who cannot act.
		for (int j = 0; j < partyNum - 1; j++)
		{
			int partyOrder2 = userData.GetPartyOrder(targetIndex);
			BTL_CHARA_INFO charaInfoPtrScene = dq_battle.btlChrMan.GetCharaInfoPtrScene(partyOrder2);
			if (charaInfoPtrScene == null)
			{
				break;
			}
			if (charaInfoPtrScene.CanAction(true, false))
			{
				break;
			}
			targetIndex++;
			targetIndex %= partyNum;
		}
		int partyOrder3 = userData.GetPartyOrder(targetIndex);
		if (0 <= partyOrder3)
		{
			dq_battle.btlChrMan.GetCharaInfoPtrScene(partyOrder3);
		}
		// The chosen member's party order is remembered for the next rotation, and the command
		// cursor is moved onto that member.
		battle_cmd.threaten_id = partyOrder3;
		dq_menu.DqCommand.BattleCommandNowChara = targetIndex;
		battle_cmd.pSelectChr = battle_cmd.GetNowCmdBtlCharaInfo();
		if (battle_cmd.pSelectChr != null && !action_failed)
		{
			action_data = dq_battle.monsterAI.getActionDataPtr(ACTION_LIST_E.THREATEN_P);
			battle_cmd.pSelectChr.ai_params.action_id = ACTION_LIST_E.THREATEN_P;
			btl_chrinfo.set_action_default_info(battle_cmd.pSelectChr.ai_params, action_data);
			// Threaten targets the first monster group, entry 0.
			battle_cmd.pSelectChr.ai_params.target_group_id = GROUP_ID.MONSTERS1;
			battle_cmd.pSelectChr.ai_params.target_group_list_id = 0;
		}
		dq_menu.CmdEventInfo.btlcmd_select = true;
		return_value = 2;
	}

	private static void BtlCmdPerson(CUserData userData, CMenuPartsGroupManager pPman, ref bool MonsterListMesMakeFlag, ref bool MagicAnalyzeMesMake, ref bool MagicListMesMakeFlag, CDQMes pTalkMes, ref bool nextPtrStep)
	{
	}

	/// <summary>
	/// Prepares the item sub-menu for the party member at GUI position order. It resets the item
	/// and party phases and refills pickup_item for that unit.
	/// </summary>
	public static void BattleActItem(int order)
	{
		CMenuPartsGroupManager menuPartsMan = menu_base.GetMenuPartsMan();
		CDQMes assignMessCls = menuPartsMan.GetAssignMessCls(eMPTS_UNIQUE_ID.MUID_FRM_BTL_TALKMES);
		int unitIDByOrder = GUIUtility.GetUnitIDByOrder(order);
		battle_cmd.item_phase = 0;
		battle_cmd.PartyPhase = 0;
		battle_cmd.PickUpBtlItem(unitIDByOrder, battle_cmd.pickup_item, 13);
	}

	/// <summary>
	/// Opens the spell or skill list for pSelectChr. It builds and sorts the list, then restores
	/// the page and cursor remembered for this party member. An empty list shows a message and sets
	/// MagicPhase 1, which makes BtlCmdMagicOrSkillSelect return early.
	/// </summary>
	private static void BattleActMagicOrSkill(CUserData userData, ref bool MagicAnalyzeMesMake, ref bool MagicListMesMakeFlag, CDQMes pTalkMes, DQ_BATTLE_ACT select_command)
	{
		battle_cmd.btl_cursor_pos_magic = 0;
		battle_cmd.MagicListPage = 0;
		battle_cmd.PartyPhase = 0;
		dq_menu.magic_list_info.scene_id = battle_cmd.pSelectChr.scene_id;
		dq_menu.magic_list_info.action_type = ACTION_TYPE.NONE;
		if (select_command == DQ_BATTLE_ACT.DQ_BATTLE_ACT_MAGIC)
		{
			dq_menu.DqCommand.BattleCommandPhase_Prev = eDQ_BTLCMD_.DQ_BTLCMD_MAIN;
			dq_menu.DqCommand.BattleCommandPhase = eDQ_BTLCMD_.DQ_BTLCMD_MAGICSELECT;
			dq_menu.magic_list_info.PickUp(battle_cmd.pSelectChr.scene_id, ACTION_RADIUS.BATTLE, ACTION_TYPE.SPELL, false);
			dq_menu.magic_list_info.SortList(ACTLIST_SORT.BTLMAGIC, false);
			int partyOrder = userData.GetPartyOrder(dq_menu.DqCommand.BattleCommandNowChara);
			// Selectors 1 and 0 read the spell cursor and page; the skill branch below uses 3 and
			// 2.
			battle_cmd.btl_cursor_pos_magic = battle_cmd.DQCmdBattleMan.GetBatteMagicPosData(partyOrder, 1);
			battle_cmd.MagicListPage = battle_cmd.DQCmdBattleMan.GetBatteMagicPosData(partyOrder, 0);
		}
		if (select_command == DQ_BATTLE_ACT.DQ_BATTLE_ACT_SKILL)
		{
			dq_menu.DqCommand.BattleCommandPhase_Prev = eDQ_BTLCMD_.DQ_BTLCMD_SKILLSELECT;
			dq_menu.DqCommand.BattleCommandPhase = eDQ_BTLCMD_.DQ_BTLCMD_SKILLSELECT;
			dq_menu.magic_list_info.PickUp(battle_cmd.pSelectChr.scene_id, ACTION_RADIUS.BATTLE, ACTION_TYPE.SKILL, false);
			dq_menu.magic_list_info.SortList(ACTLIST_SORT.BTLTOKUGI, false);
			int partyOrder = userData.GetPartyOrder(dq_menu.DqCommand.BattleCommandNowChara);
			battle_cmd.btl_cursor_pos_magic = battle_cmd.DQCmdBattleMan.GetBatteMagicPosData(partyOrder, 3);
			battle_cmd.MagicListPage = battle_cmd.DQCmdBattleMan.GetBatteMagicPosData(partyOrder, 2);
		}
		// No entries: message 1016 for spells or 1017 for skills is shown with the character's
		// name filled in.
		if (dq_menu.magic_list_info.list_num <= 0)
		{
			int no = 0;
			if (select_command == DQ_BATTLE_ACT.DQ_BATTLE_ACT_MAGIC)
			{
				no = 1016;
			}
			if (select_command == DQ_BATTLE_ACT.DQ_BATTLE_ACT_SKILL)
			{
				no = 1017;
			}
			pTalkMes.ResetMesContents();
			pTalkMes.SetCharaNameScene(0, battle_cmd.pSelectChr.scene_id);
			battle_cmd.make_battle_analyze(true, no, 1, false);
			battle_cmd.MagicPhase = 1;
		}
		else
		{
			MagicListMesMakeFlag = true;
			MagicAnalyzeMesMake = true;
			battle_cmd.MagicPhase = 0;
		}
	}

	/// <summary>
	/// Reads the currently targeted monster into sel_monster_info. The enemy list is rebuilt only
	/// when the group or list_id differs from the previous frame; the group is then stored as the
	/// new cursor.
	/// </summary>
	private static void BtlCmdMonsterSelect(CUserData userData, CMenuPartsGroupManager pPman, ref bool MonsterListMesMakeFlag, ref bool nextPtrStep)
	{
		int list_id = dq_menu_sub.sel_monster_info.list_id;
		dq_menu_sub.sel_monster_info.num = dq_menu_sub.GetNowSelectTarget(dq_menu_sub.sel_monster_info.range, ref dq_menu_sub.sel_monster_info.group, ref dq_menu_sub.sel_monster_info.no, ref dq_menu_sub.sel_monster_info.list_id, ref dq_menu_sub.sel_monster_info.group_list_id, ref dq_menu_sub.sel_monster_info.tr_grp);
		if (dq_menu_sub.sel_monster_info.group != battle_cmd.btl_cursor_pos_enemy || list_id != dq_menu_sub.sel_monster_info.list_id)
		{
			MonsterListMesMakeFlag = true;
		}
		battle_cmd.btl_cursor_pos_enemy = dq_menu_sub.sel_monster_info.group;
	}

	/// <summary>
	/// Frame-driven state machine for item handling, keyed by item_phase. Paths: -10 returns to
	/// PERSON after the talk message reaches state 3 and a message advance is signalled. 11 waits
	/// for the curse sound, then 12 waits for the analysis message, then 10. 20 checks the loaded
	/// weapon, then 21 or 25, then 22, then 30, which returns to PERSON. 0, 10 and 100 are idle.
	/// </summary>
	private static void BtlCmdItemSelect(int selectkey, CUserData userData, CMenuPartsGroupManager pPman, ref bool MonsterListMesMakeFlag, CDQMes pTalkMes, ref bool nextPtrStep)
	{
		dqCScene scene = dq_menu.GetCmdEnvInfo().GetScene();
		userData.CheckSwordType(battle_cmd.pSelectChr.scene_id);
		bool select_flag = false;
		switch (battle_cmd.item_phase)
		{
		case -10:
			if (pTalkMes.State() != 3)
			{
				break;
			}
			if (menu_mes.GetMessageOkuri() != 0)
			{
				dq_menu.DqCommand.BattleCommandPhase = eDQ_BTLCMD_.DQ_BTLCMD_PERSON;
				break;
			}
			break;
		case 0:
			break;
		case 10:
			break;
		case 11:
			if (!dq_sound.CurseSePlayNow(scene))
			{
				dq_sound.CurseMeEnd(scene);
				battle_cmd.item_phase = 12;
				break;
			}
			break;
		case 12:
			if (dq_menu.CheckFieldAnaState(0, 2) == menu_mes.MES_CHKSTATE.END)
			{
				battle_cmd.item_phase = 10;
				break;
			}
			break;
		case 20:
			// Stays in phase 20 while LoadEndCheck returns true; once it returns false the weapon
			// in load_wep_item is tested.
			if (dq_mainchara.EquipListMan.LoadEndCheck())
			{
				break;
			}
			// When bit 1 is set on the weapon item, the curse sound plays and a curse message is
			// shown with the item name, and phase 21 waits for the sound. Message number 1048 is
			// changed to 1049 and routed through 25 instead. When the bit is clear, the code goes
			// straight to 30.
			if (itemdata.IsCheckItemBit(battle_cmd.load_wep_item, 1) != 0)
			{
				dq_sound.CurseMePlay(scene);
				int curseMesNo = menu_mes.GetCurseMesNo(battle_cmd.pSelectChr.scene_id);
				battle_cmd.item_phase = 21;
				pTalkMes.SetGameItemNo(0, battle_cmd.load_wep_item);
				if (curseMesNo == 1048)
				{
					battle_cmd.item_phase = 25;
					curseMesNo = 1049;
				}
				battle_cmd.make_battle_analyze_item(false, curseMesNo, 1, false);
				dq_menu_sub.cmdwin_ctrl(256u, 0u);
				break;
			}
			battle_cmd.item_phase = 30;
			break;
		case 21:
			if (!dq_sound.CurseSePlayNow(scene))
			{
				battle_cmd.item_phase = 22;
				dq_sound.CurseMeEnd(scene);
				break;
			}
			break;
		case 22:
			if (dq_menu.CheckFieldAnaState(0, 2) == menu_mes.MES_CHKSTATE.END)
			{
				battle_cmd.item_phase = 30;
				break;
			}
			break;
		case 25:
			// After the sound, message advance is switched on so phase 26 can wait for the player
			// to page through.
			if (!dq_sound.CurseSePlayNow(scene))
			{
				battle_cmd.item_phase = 26;
				dq_sound.CurseMeEnd(scene);
				menu_mes.MessageOkuriSwitch(pTalkMes, true);
				break;
			}
			break;
		case 26:
			if (dq_menu.CheckFieldAnaState(0, 65535) == menu_mes.MES_CHKSTATE.END)
			{
				// Shows the follow-up message 1050 and then joins the common wait in phase 22.
				battle_cmd.make_battle_analyze_item(true, 1050, 1, false);
				battle_cmd.item_phase = 22;
				break;
			}
			break;
		case 30:
			dq_menu.DqCommand.BattleCommandPhase = eDQ_BTLCMD_.DQ_BTLCMD_PERSON;
			break;
		case 100:
			break;
		}
		if (select_flag)
		{
			dq_mainchara.EquipListMan.LoadCheck(scene, battle_cmd.pSelectChr.scene_id, dq_menu.GetCmdEnvInfo().getStack(), true, true);
		}
	}

	/// <summary>
	/// Turns using item useItemNo into an action on pSelectChr's ai_params. The item bookkeeping
	/// fields (no, who, list position) are written on the unit found for GUI position order. Items
	/// of type 28 go through UseCheese. When IsPrayActionCondition holds, the action is replaced by
	/// SINCHOU_TSUE and the item fields are set to -1.
	/// </summary>
	private static void UseItem(int order, int useItemNo, int itemListIndex)
	{
		ACTION_LIST_E actionId = (ACTION_LIST_E)itemdata.GetActionBattleID(useItemNo);
		ACTION_DATA actionDataPtr = dq_battle.monsterAI.getActionDataPtr(actionId);
		BTL_AI_PARAM ai_params = battle_cmd.pSelectChr.ai_params;
		int unitIDByOrder = GUIUtility.GetUnitIDByOrder(order);
		BTL_CHARA_INFO charaInfoPtrScene = dq_battle.btlChrMan.GetCharaInfoPtrScene(unitIDByOrder);
		if (itemdata.GetItemType2(useItemNo) == 28)
		{
			battle_cmd.UseCheese(useItemNo, itemListIndex, actionId, actionDataPtr, ai_params, charaInfoPtrScene);
		}
		else if (battle_cmd.IsPrayActionCondition((short)useItemNo))
		{
			ai_params.action_id = ACTION_LIST_E.SINCHOU_TSUE;
			btl_chrinfo.set_action_default_info(ai_params, actionDataPtr);
			ai_params.action_count = 0;
			ai_params.action_count_max = 1;
			ai_params.action_deny_metamorphose = false;
			charaInfoPtrScene.sts_param.use_item_no = -1;
			charaInfoPtrScene.sts_param.use_item_who = -1;
			charaInfoPtrScene.sts_param.use_item_pos = -1;
		}
		else
		{
			ai_params.action_id = actionId;
			btl_chrinfo.set_action_default_info(ai_params, actionDataPtr);
			ai_params.action_count = 0;
			ai_params.action_count_max = 1;
			ai_params.action_deny_metamorphose = false;
			charaInfoPtrScene.sts_param.use_item_no = (short)useItemNo;
			charaInfoPtrScene.sts_param.use_item_who = battle_cmd.pSelectChr.scene_id;
			charaInfoPtrScene.sts_param.use_item_pos = (short)itemListIndex;
		}
	}

	/// <summary>
	/// Cheese items can be chosen only by the character with scene_id 0 and only while one more can
	/// be consumed. Otherwise message 1081 or 1080 is shown, the command window is adjusted and
	/// item_phase becomes 100 with no action set. On success one cheese is reserved before the
	/// action and item fields are written.
	/// </summary>
	private static void UseCheese(int useItemNo, int itemListIndex, ACTION_LIST_E action_id, ACTION_DATA pActData, BTL_AI_PARAM ai_param, BTL_CHARA_INFO btlCharaInfo)
	{
		if (battle_cmd.pSelectChr.scene_id != 0)
		{
			battle_cmd.make_battle_analyze_item(true, 1081, 1, false);
			dq_menu_sub.cmdwin_ctrl(256u, 0u);
			battle_cmd.item_phase = 100;
			return;
		}
		if (!dq_battle_cond.btlConditionMan.CanConsumeCheese(1))
		{
			battle_cmd.make_battle_analyze_item(true, 1080, 1, false);
			dq_menu_sub.cmdwin_ctrl(256u, 0u);
			battle_cmd.item_phase = 100;
			return;
		}
		dq_battle_cond.btlConditionMan.ReserveConsumeCheese((int)action_id, 1);
		ai_param.action_id = action_id;
		btl_chrinfo.set_action_default_info(ai_param, pActData);
		ai_param.action_count = 0;
		ai_param.action_count_max = 1;
		ai_param.action_deny_metamorphose = false;
		btlCharaInfo.sts_param.use_item_no = (short)useItemNo;
		btlCharaInfo.sts_param.use_item_who = battle_cmd.pSelectChr.scene_id;
		btlCharaInfo.sts_param.use_item_pos = (short)itemListIndex;
	}

	/// <summary>
	/// Runs only while MagicPhase is 0. It recomputes NowSelectEnableMagicPoint from the action at
	/// page * 6 + cursor, and leaves it at 0 when that entry has no action data.
	/// </summary>
	private static void BtlCmdMagicOrSkillSelect(int selectkey, CUserData userData, CMenuPartsGroupManager pPman, ref bool MonsterListMesMakeFlag, ref bool MagicAnalyzeMesMake, ref bool MagicListMesMakeFlag, ref bool nextPtrStep, CDQMes pTalkMes)
	{
		int phase = battle_cmd.MagicPhase;
		if (phase != 0)
		{
			return;
		}
		int pos = battle_cmd.btl_cursor_pos_magic;
		int newCursorPos = pos;
		int prevPage = battle_cmd.MagicListPage;
		if (pos != newCursorPos)
		{
			MagicAnalyzeMesMake = true;
		}
		if (prevPage != battle_cmd.MagicListPage)
		{
			MagicListMesMakeFlag = true;
			MagicAnalyzeMesMake = true;
		}
		battle_cmd.btl_cursor_pos_magic = newCursorPos;
		battle_cmd.NowSelectEnableMagicPoint = 0;
		pos = battle_cmd.MagicListPage * 6 + battle_cmd.btl_cursor_pos_magic;
		ACTION_DATA actionDataPtr = dq_battle.monsterAI.getActionDataPtr((ACTION_LIST_E)dq_menu.magic_list_info.GetNowSelActID(pos, 1));
		if (actionDataPtr != null)
		{
			battle_cmd.NowSelectEnableMagicPoint = (short)actionDataPtr.usedMP;
		}
	}

	/// <summary>
	/// Acts only in PartyPhase 1 and only when a key was pushed. Bit 0 of pushkey plays menu sound
	/// 0. An empty spell or skill list leaves the phase at SKILLSELECT, the last of the two writes;
	/// otherwise PartyPhase drops back to 0. nextPtrStep is returned unchanged.
	/// </summary>
	private static bool BtlCmdPartySelect(int pushkey, CUserData userData, CMenuPartsGroupManager pPman, bool nextPtrStep)
	{
		int phase = battle_cmd.PartyPhase;
		if (phase != 0 && phase == 1 && pushkey != 0)
		{
			if ((pushkey & 1) != 0)
			{
				menuutil.MenuSePlay(0);
			}
			if (dq_menu.magic_list_info.list_num == 0)
			{
				dq_menu.DqCommand.BattleCommandPhase = eDQ_BTLCMD_.DQ_BTLCMD_MAGICSELECT;
				dq_menu.DqCommand.BattleCommandPhase = eDQ_BTLCMD_.DQ_BTLCMD_SKILLSELECT;
			}
			else
			{
				battle_cmd.PartyPhase = 0;
			}
		}
		return nextPtrStep;
	}

	private static void BtlCmdTeamSelect(ref bool nextPtrStep)
	{
	}

	/// <summary>
	/// Writes each party member's decided GUI command into that member's ai_params. The previous
	/// phase is recorded and any cheese reservation is cleared first. When a monster team is
	/// enabled, no party command is written.
	/// </summary>
	private static void CommitCommand()
	{
		BattleMenuProcess process = BattleGUIMenu.Get().Process;
		dq_menu.DqCommand.BattleCommandPhase_Prev = dq_menu.DqCommand.BattleCommandPhase;
		dq_battle_cond.btlConditionMan.ReserveConsumeCheese(0, 0);
		if (!btl_monsterteam.IsMonsterTeamEnable())
		{
			int currentPartyPlayerNum = GUIUtility.GetCurrentPartyPlayerNum();
			for (int i = 0; i < currentPartyPlayerNum; i++)
			{
				// pSelectChr is moved to each member in turn because UseItem, reached through
				// CommitToolsCommand, reads it.
				BattlePlayerCommand decidePlayerMovesExt = process.GetDecidePlayerMovesExt(i);
				battle_cmd.pSelectChr = dq_battle.btlChrMan.GetCharaInfoPtrScene(dq_main.SaveData.UserData.GetPartyOrder(i));
				// Item number and position are cleared before dispatch, so only a Tools command
				// leaves them set; use_item_who is not cleared here.
				battle_cmd.pSelectChr.sts_param.use_item_no = -1;
				battle_cmd.pSelectChr.sts_param.use_item_pos = -1;
				if (BattleGUIMain.CanAction(i))
				{
					switch (decidePlayerMovesExt.command)
					{
					case BattleCommand.Attack:
						battle_cmd.CommitAttackCommand(i);
						break;
					case BattleCommand.Ability:
						battle_cmd.CommitAbilityCommand(i);
						break;
					case BattleCommand.Spell:
						battle_cmd.CommitSpellCommand(i);
						break;
					case BattleCommand.Tools:
						battle_cmd.CommitToolsCommand(i);
						break;
					case BattleCommand.Guard:
						battle_cmd.CommitGuardCommand(i);
						break;
					case BattleCommand.Store:
						battle_cmd.CommigStoreCommand(i);
						break;
					case BattleCommand.Strategy:
						battle_cmd.CommitStrategyCommand(i, decidePlayerMovesExt);
						break;
					default:
						Debug.AssertMsg(false, "invalid command: {0} {1}", new object[]
						{
							i,
							decidePlayerMovesExt.command.ToString()
						});
						break;
					}
				}
				else
				{
					// Members who cannot act get ACTION_LIST_E.NONE, whatever the GUI holds for
					// them.
					battle_cmd.CommitNoAction(i);
				}
			}
		}
	}

	/// <summary>
	/// Builds a normal attack for party position order toward the enemy side. Its range is copied
	/// from the action data, or NONE when the action ID has no data. The GUI target is normalised
	/// by the two Convert helpers.
	/// </summary>
	private static void CommitAttackCommand(int order)
	{
		BTL_CHARA_INFO charaInfoPtrScene = dq_battle.btlChrMan.GetCharaInfoPtrScene(dq_main.SaveData.UserData.GetPartyOrder(order));
		BTL_AI_PARAM ai_params = charaInfoPtrScene.ai_params;
		BattleMenuProcess process = BattleGUIMenu.Get().Process;
		BattlePlayerCommand decidePlayerMovesExt = process.GetDecidePlayerMovesExt(order);
		ai_params.direction = TARGET_DIR.ENEMY;
		ai_params.playerAIType = PLAYER_AI_TYPE.NULL;
		ai_params.action_count = 0;
		ai_params.action_count_max = 1;
		ai_params.action_deny_metamorphose = false;
		ai_params.action_id = BattleUtility.GetAttackActionID(order);
		ACTION_DATA actionDataPtr = dq_battle.monsterAI.getActionDataPtr(ai_params.action_id);
		if (actionDataPtr == null)
		{
			ai_params.range = TARGET_RANGE.NONE;
		}
		else
		{
			ai_params.range = actionDataPtr.range;
		}
		ai_params.target_group_id = battle_cmd.ConvertValidTargetGroupId(decidePlayerMovesExt.targetGroupId);
		ai_params.target_group_list_id = battle_cmd.ConvertValidTargetGroupListId(decidePlayerMovesExt.targetGroupListId);
	}

	private static void CommitAbilityCommand(int order)
	{
		BTL_CHARA_INFO charaInfoPtrScene = dq_battle.btlChrMan.GetCharaInfoPtrScene(dq_main.SaveData.UserData.GetPartyOrder(order));
		BTL_AI_PARAM ai_params = charaInfoPtrScene.ai_params;
		BattleMenuProcess process = BattleGUIMenu.Get().Process;
		BattlePlayerCommand decidePlayerMovesExt = process.GetDecidePlayerMovesExt(order);
		// The GUI subject field holds the action ID directly for abilities.
		ACTION_LIST_E actionId = (ACTION_LIST_E)decidePlayerMovesExt.subject;
		ACTION_DATA actionData = btl_act.bactGetActionData(actionId);
		btl_chrinfo.set_action_default_info(ai_params, actionData);
		// Action ID and targets are written after set_action_default_info, so these are the values
		// left in ai_params.
		ai_params.action_id = actionId;
		ai_params.target_group_id = battle_cmd.ConvertValidTargetGroupId(decidePlayerMovesExt.targetGroupId);
		ai_params.target_group_list_id = battle_cmd.ConvertValidTargetGroupListId(decidePlayerMovesExt.targetGroupListId);
		ai_params.action_count = 0;
		ai_params.action_count_max = 1;
		ai_params.action_deny_metamorphose = false;
	}

	private static void CommitSpellCommand(int order)
	{
		BTL_CHARA_INFO charaInfoPtrScene = dq_battle.btlChrMan.GetCharaInfoPtrScene(dq_main.SaveData.UserData.GetPartyOrder(order));
		BTL_AI_PARAM ai_params = charaInfoPtrScene.ai_params;
		BattleMenuProcess process = BattleGUIMenu.Get().Process;
		BattlePlayerCommand decidePlayerMovesExt = process.GetDecidePlayerMovesExt(order);
		// As with abilities, the subject is the spell's action ID.
		ACTION_LIST_E actionId = (ACTION_LIST_E)decidePlayerMovesExt.subject;
		ACTION_DATA actionData = btl_act.bactGetActionData(actionId);
		btl_chrinfo.set_action_default_info(ai_params, actionData);
		ai_params.action_id = actionId;
		ai_params.target_group_id = battle_cmd.ConvertValidTargetGroupId(decidePlayerMovesExt.targetGroupId);
		ai_params.target_group_list_id = battle_cmd.ConvertValidTargetGroupListId(decidePlayerMovesExt.targetGroupListId);
		ai_params.action_count = 0;
		ai_params.action_count_max = 1;
		ai_params.action_deny_metamorphose = false;
	}

	private static void CommitToolsCommand(int order)
	{
		BTL_CHARA_INFO charaInfoPtrScene = dq_battle.btlChrMan.GetCharaInfoPtrScene(dq_main.SaveData.UserData.GetPartyOrder(order));
		BTL_AI_PARAM ai_params = charaInfoPtrScene.ai_params;
		BattleMenuProcess process = BattleGUIMenu.Get().Process;
		BattlePlayerCommand decidePlayerMovesExt = process.GetDecidePlayerMovesExt(order);
		// For tools the subject is an item number, mapped to its battle action. UseItem then
		// writes the action fields again, with the GUI list index of the item.
		int subject = decidePlayerMovesExt.subject;
		ACTION_LIST_E actionId = (ACTION_LIST_E)itemdata.GetActionBattleID(subject);
		ACTION_DATA actionDataPtr = dq_battle.monsterAI.getActionDataPtr(actionId);
		btl_chrinfo.set_action_default_info(ai_params, actionDataPtr);
		ai_params.target_group_id = battle_cmd.ConvertValidTargetGroupId(decidePlayerMovesExt.targetGroupId);
		ai_params.target_group_list_id = battle_cmd.ConvertValidTargetGroupListId(decidePlayerMovesExt.targetGroupListId);
		int useItemListIndex = StateFlowBaseTemplate<BattleCommandMenu_V2, BattleCommandMenu_V2Status>.Get().listAndCharWindow.GetUseItemListIndex(order);
		battle_cmd.UseItem(order, subject, useItemListIndex);
	}

	/// <summary>
	/// Guard aims at the member's own side with range ONE. The group list id comes from the
	/// member's scene_id, and -1 becomes 0.
	/// </summary>
	private static void CommitGuardCommand(int order)
	{
		BTL_CHARA_INFO charaInfoPtrScene = dq_battle.btlChrMan.GetCharaInfoPtrScene(dq_main.SaveData.UserData.GetPartyOrder(order));
		BTL_AI_PARAM ai_params = charaInfoPtrScene.ai_params;
		ai_params.action_id = ACTION_LIST_E.GUARD;
		ai_params.direction = TARGET_DIR.ME;
		ai_params.range = TARGET_RANGE.ONE;
		ai_params.playerAIType = PLAYER_AI_TYPE.NULL;
		ai_params.target_group_id = GROUP_ID.HEROES;
		ai_params.target_group_list_id = battle_cmd.ConvertValidTargetGroupListId(charaInfoPtrScene.scene_id);
		ai_params.action_count = 0;
		ai_params.action_count_max = 1;
		ai_params.action_deny_metamorphose = false;
	}

	/// <summary>
	/// Same self-targeted setup as guard, with the ACCMULATE action.
	/// </summary>
	private static void CommigStoreCommand(int order)
	{
		BTL_CHARA_INFO charaInfoPtrScene = dq_battle.btlChrMan.GetCharaInfoPtrScene(dq_main.SaveData.UserData.GetPartyOrder(order));
		BTL_AI_PARAM ai_params = charaInfoPtrScene.ai_params;
		ai_params.action_id = ACTION_LIST_E.ACCMULATE;
		ai_params.direction = TARGET_DIR.ME;
		ai_params.range = TARGET_RANGE.ONE;
		ai_params.playerAIType = PLAYER_AI_TYPE.NULL;
		ai_params.target_group_id = GROUP_ID.HEROES;
		ai_params.target_group_list_id = battle_cmd.ConvertValidTargetGroupListId(charaInfoPtrScene.scene_id);
		ai_params.action_count = 0;
		ai_params.action_count_max = 1;
		ai_params.action_deny_metamorphose = false;
	}

	/// <summary>
	/// Only the tactics type is changed, both in ai_params and through ChangeBtlTactics; the action
	/// ID is not touched here.
	/// </summary>
	private static void CommitStrategyCommand(int order, BattlePlayerCommand moves)
	{
		BTL_CHARA_INFO charaInfoPtrScene = dq_battle.btlChrMan.GetCharaInfoPtrScene(dq_main.SaveData.UserData.GetPartyOrder(order));
		BTL_AI_PARAM ai_params = charaInfoPtrScene.ai_params;
		PLAYER_AI_TYPE playerAIType = BattleUtility.ConvertTacticsType((BattleTactics)moves.subject);
		ai_params.playerAIType = playerAIType;
		int partyCharaID = user_param.GetPartyCharaID(order, 0);
		dq_menu_sub.ChangeBtlTactics(partyCharaID, playerAIType);
	}

	/// <summary>
	/// Marks the member as taking no action this turn.
	/// </summary>
	private static void CommitNoAction(int order)
	{
		BTL_CHARA_INFO charaInfoPtrScene = dq_battle.btlChrMan.GetCharaInfoPtrScene(dq_main.SaveData.UserData.GetPartyOrder(order));
		BTL_AI_PARAM ai_params = charaInfoPtrScene.ai_params;
		ai_params.action_id = ACTION_LIST_E.NONE;
	}

	/// <summary>
	/// A target group of NONE becomes MONSTERS1; any other group is returned as given.
	/// </summary>
	private static GROUP_ID ConvertValidTargetGroupId(GROUP_ID srcId)
	{
		if (srcId == GROUP_ID.NONE)
		{
			return GROUP_ID.MONSTERS1;
		}
		return srcId;
	}

	/// <summary>
	/// -1 becomes 0; any other value passes through, e.g. 2 stays 2.
	/// </summary>
	private static int ConvertValidTargetGroupListId(short srcId)
	{
		if (srcId == -1)
		{
			return 0;
		}
		return srcId;
	}

	/// <summary>
	/// True only during the event battle whose monster group is EV_BTL_BOSS_RAPUSON_01 and only for
	/// item 373; UseItem then swaps in the SINCHOU_TSUE action.
	/// </summary>
	public static bool IsPrayActionCondition(short itemNo)
	{
		return battle_cmd.CheckRapusoneBattleKekkai() && itemNo == 373;
	}

	/// <summary>
	/// Maps BattleCommandNowChara, a party index, to a party order and then to the battle
	/// character.
	/// </summary>
	private static BTL_CHARA_INFO GetNowCmdBtlCharaInfo()
	{
		return dq_battle.btlChrMan.GetCharaInfoPtrScene(dq_main.SaveData.UserData.GetPartyOrder(dq_menu.DqCommand.BattleCommandNowChara));
	}

	/// <summary>
	/// Resolves the target of pSelectChr's chosen action. It returns true when the target is fixed
	/// without further input. It returns false when the phase was moved to PARTY_SELECT or
	/// MONSTERSELECT for the player to choose. Under SIDE, a range other than the ones listed
	/// leaves the phase unchanged and returns false.
	/// </summary>
	private static bool CheckBtlActionRange(BTL_CHARA_INFO pSelectChr)
	{
		CUserData userData = dq_main.SaveData.UserData;
		BTL_AI_PARAM ai_params = pSelectChr.ai_params;
		bool result = false;
		switch (pSelectChr.ai_params.direction)
		{
		case TARGET_DIR.NONE:
			result = true;
			battle_cmd.next_step_battle_item_use();
			break;
		case TARGET_DIR.ME:
			ai_params.target_group_id = GROUP_ID.HEROES;
			ai_params.target_group_list_id = pSelectChr.group_list_id;
			battle_cmd.next_step_battle_item_use();
			result = true;
			break;
		case TARGET_DIR.SIDE:
			switch (ai_params.range)
			{
			case TARGET_RANGE.ONE:
			{
				dq_menu.DqCommand.BattleCommandPhase_Prev = dq_menu.DqCommand.BattleCommandPhase;
				dq_menu.DqCommand.BattleCommandPhase = eDQ_BTLCMD_.DQ_BTLCMD_PARTY_SELECT;
				int showMp = 0;
				ACTION_DATA actionDataPtr = dq_battle.monsterAI.getActionDataPtr(pSelectChr.ai_params.action_id);
				// The party list shows MP instead of HP when the action's effect is MP_ADD or
				// MAHOAGERU.
				if (actionDataPtr != null && (actionDataPtr.effectType == ACTION_EFFECT_E.MP_ADD || actionDataPtr.effectType == ACTION_EFFECT_E.MAHOAGERU))
				{
					showMp = 1;
				}
				int partyNum = user_param.CheckNowPartyExistNum();
				for (int i = 0; i < partyNum; i++)
				{
					int partyOrder = userData.GetPartyOrder(i);
					DQ_PERSON_STATUS_PARAM unitParamOrderID = userData.GetUnitParamOrderID(i);
					if (unitParamOrderID != null)
					{
						if (showMp == 1)
						{
							battle_cmd.partybuf[i] = string.Format(dq_menu.GetBtlCmdString(31), userData.GetMp(partyOrder, GETUSER_PARAM.GETUSER_PARAM_NOW), userData.GetMp(partyOrder, GETUSER_PARAM.GETUSER_PARAM_MAX));
						}
						else
						{
							battle_cmd.partybuf[i] = string.Format(dq_menu.GetBtlCmdString(30), userData.GetHp(partyOrder, GETUSER_PARAM.GETUSER_PARAM_NOW), userData.GetHp(partyOrder, GETUSER_PARAM.GETUSER_PARAM_MAX));
						}
					}
				}
				break;
			}
			case TARGET_RANGE.ALL:
			case TARGET_RANGE.GROUP:
			case TARGET_RANGE.ALL_OMIT_SELF:
			case TARGET_RANGE.GROUP_OMIT_SELF:
				ai_params.target_group_id = GROUP_ID.HEROES;
				ai_params.target_group_list_id = 0;
				battle_cmd.next_step_battle_item_use();
				result = true;
				break;
			}
			break;
		case TARGET_DIR.ENEMY:
			// When CheckAutoBtlRange settles the target, no monster selection is needed; otherwise
			// the cursor starts on the first enemy target.
			if (dq_menu_sub.CheckAutoBtlRange(ai_params))
			{
				result = true;
				battle_cmd.next_step_battle_item_use();
			}
			else
			{
				dq_menu.DqCommand.BattleCommandPhase_Prev = dq_menu.DqCommand.BattleCommandPhase;
				dq_menu.DqCommand.BattleCommandPhase = eDQ_BTLCMD_.DQ_BTLCMD_MONSTERSELECT;
				battle_cmd.btl_cursor_pos_enemy = 0;
				dq_menu_sub.sel_monster_info.range = ai_params.range;
				dq_menu_sub.sel_monster_info.Initi();
				battle_cmd.next_step_battle_item_use2();
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Clears the whole array, not only elem_num entries, before GetNowEquipEnableList fills it. It
	/// returns that call's result.
	/// </summary>
	private static int PickUpBtlItem(int unit_id, PICKUP_ITEMINFO[] pickList, int elem_num)
	{
		for (int i = 0; i < pickList.Length; i++)
		{
			pickList[i] = PICKUP_ITEMINFO.Zero;
		}
		return dq_main.SaveData.UserData.GetNowEquipEnableList(unit_id, -1, ref pickList, elem_num);
	}

	private static bool CheckRapusoneBattleKekkai()
	{
		return dq_ctrl_ext.IsRunEventBattle() && dq_ctrl_ext.GetEventBattleMonsterGroupID() == EV_BTL.EV_BTL_BOSS_RAPUSON_01;
	}

	/// <summary>
	/// Returns 0 when the team can be called and 2 when it is not enabled. It returns 1 when it has
	/// already been called; that check runs last, so 1 wins over 2.
	/// </summary>
	private static int _chk_call_team_state(int team_id)
	{
		int result = 0;
		if (!dq_main.SaveData.MonsterTeam.EnableCallTeam(team_id))
		{
			result = 2;
		}
		if (battle_cmd.DQCmdBattleMan.CheckCalledTeam(team_id))
		{
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Fills the spell comment window with message 21000 + action ID at (30, 112), only when the
	/// entry's action ID is at least 1. A first line wider than 370 also fills a second window at x
	/// = 30 + width + 130, e.g. width 400 gives 560.
	/// </summary>
	private static void make_battle_magic_comment(int _page, BTL_CHARA_INFO _chrinfo)
	{
		CMenuPartsGroupManager menuPartsMan = menu_base.GetMenuPartsMan();
		CDQMes assignMessCls = menuPartsMan.GetAssignMessCls2(eMPTS_UNIQUE_ID.MUID_FRM_BTL_COMMENT2);
		CDQMes assignMessCls2 = menuPartsMan.GetAssignMessCls2(eMPTS_UNIQUE_ID.MUID_FRM_BTL_COMMENT3);
		int index = _page * 6 + battle_cmd.btl_cursor_pos_magic;
		if (1 <= dq_menu.magic_list_info.GetNowSelActID(index, 1))
		{
			assignMessCls.MakeMesWinForce(21000 + dq_menu.magic_list_info.GetNowSelActID(index, 1));
			menuPartsMan.SetMes2Abs(eMPTS_UNIQUE_ID.MUID_FRM_BTL_COMMENT2, 30, 112);
			_chrinfo.GetUseMp(battle_cmd.NowSelectEnableMagicPoint);
			_chrinfo.GetMp();
		}
		int messGyouW = menuPartsMan.GetMessGyouW2(eMPTS_UNIQUE_ID.MUID_FRM_BTL_COMMENT2, 0);
		if (messGyouW > 370 && 1 <= dq_menu.magic_list_info.GetNowSelActID(index, 1))
		{
			assignMessCls2.MakeMesWinForce(21000 + dq_menu.magic_list_info.GetNowSelActID(index, 1));
			menuPartsMan.SetMes2Abs(eMPTS_UNIQUE_ID.MUID_FRM_BTL_COMMENT3, 30 + messGyouW + 130, 112);
		}
	}

	/// <summary>
	/// All three analyze helpers forward number, type and add flag to display_analyzemes.
	/// </summary>
	private static void make_battle_analyze(bool _visible, int _mesno, int _type, bool _add = false)
	{
		dq_menu.display_analyzemes(_mesno, _type, _add);
	}

	private static void make_battle_analyze_magic(bool _visible, int _mesno, int _type, bool _add = false)
	{
		dq_menu.display_analyzemes(_mesno, _type, _add);
	}

	private static void make_battle_analyze_item(bool _visible, int _mesno, int _type, bool _add = false)
	{
		dq_menu.display_analyzemes(_mesno, _type, _add);
	}

	private static void next_step_battle_item_use()
	{
		dq_menu_sub.MakeEnemyGroupList();
	}

	/// <summary>
	/// Resets the enemy cursor and snaps the selection onto the current target before the enemy
	/// list is rebuilt, so the list opens with a valid target.
	/// </summary>
	private static void next_step_battle_item_use2()
	{
		battle_cmd.btl_cursor_pos_enemy = 0;
		dq_menu_sub.GetNowSelectTarget(dq_menu_sub.sel_monster_info.range, ref dq_menu_sub.sel_monster_info.group, ref dq_menu_sub.sel_monster_info.no, ref dq_menu_sub.sel_monster_info.list_id, ref dq_menu_sub.sel_monster_info.group_list_id, ref dq_menu_sub.sel_monster_info.tr_grp);
		dq_menu_sub.MakeEnemyGroupList();
	}

	private static void next_step_battle_monster_team_select()
	{
		dq_menu_sub.MakeEnemyGroupList();
	}

	/// <summary>
	/// With searchtype 0 and a selection in ListMes1, all 32 battle character slots are scanned. A
	/// match is a monster whose group_id equals the selected row + 2 and whose HP is above 0. With
	/// one or two matches the first is returned; with more, the middle one, e.g. 5 matches gives
	/// found[2]. Nothing selected, or any other searchtype, gives -1.
	/// </summary>
	public static int GetNowSelectEnemy(int searchtype = 0)
	{
		int result = -1;
		if (dq_menu.DqCommand.ListMes1.GetNowSelect() < 0)
		{
			result = -1;
		}
		else
		{
			int[] found = new int[128];
			int foundNum = 0;
			if (searchtype == 0)
			{
				BTL_CHARA_INFO[] charaInfoPtr = dq_battle.btlChrMan.GetCharaInfoPtr();
				int charaIndex = 0;
				for (int i = 0; i < 32; i++)
				{
					if (charaInfoPtr[charaIndex].IsSide() == GROUP_ABSID.MONSTER)
					{
						if (dq_menu.DqCommand.ListMes1.GetNowSelect() + 2 == (int)charaInfoPtr[charaIndex].group_id)
						{
							if (0 < charaInfoPtr[charaIndex].GetHp())
							{
								found[foundNum++] = i;
							}
						}
					}
					charaIndex++;
				}
				result = found[0];
				if (foundNum > 2)
				{
					result = found[foundNum / 2];
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Reports how the action sequence loop should proceed. LOOP_END is returned when the action
	/// table has no visual entry. LOOP_BATTLE_END is returned when the entry has a negative unit_id
	/// and end_action_tblno is above 0. Otherwise the loop continues.
	/// </summary>
	public static DQ_BTSTEP BattleActListSeqStep(out VIS_COMMAND_OBJ obj)
	{
		obj = btl_playdata.DQActionTable.GetVISInfo();
		if (obj == null)
		{
			return DQ_BTSTEP.DQ_BTSTEP_LOOP_END;
		}
		if (obj != null && obj.unit_id < 0 && 0 < btl_playdata.DQActionTable.end_action_tblno)
		{
			return DQ_BTSTEP.DQ_BTSTEP_LOOP_BATTLE_END;
		}
		return DQ_BTSTEP.DQ_BTSTEP_LOOP;
	}

	/// <summary>
	/// Hands the end of the command phase to dq_menu.DqCommand.BattleFinishCommand.
	/// </summary>
	public static void BtlFinishCommand()
	{
		dq_menu.DqCommand.BattleFinishCommand();
	}
}
