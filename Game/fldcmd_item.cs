/// <summary>
/// Key and event handlers of the field item command (touch_normal_cmd_fctbl names them): the
/// holder list (k_fld_item_main), the item board (k_fld_itemsel), the item and bag command
/// choices, use, equip, remove, throw away, hand over and sorting. The touch windows send their
/// choice through FieldMenuCommand; the ALWAYS handlers take it from there.
/// </summary>
public static class fldcmd_item
{
	public const int ITEMBOARD_COLUMN = 4;
	public const int PICKUP_LIST_MAX = 396;
	public const int MES_ITEM_EXCHANGE = 1200;	// アイテムを交換する
	public const int MES_ITEM_HANDOVER = 1201;	// アイテムを渡す
	public const int MES_ITEM_FULL = 1202;		// 持ちきれない
	public const int MES_ITEM_TRUSH_ASK = 1203;	// 捨てますか
	public const int MES_ITEM_TRUSH = 1204;		// 捨てた
	public const int MES_ITEM_TRUSH_NG = 1205;	// 捨てられない

	public static PICKUP_ITEMINFO[] g_PickUpList = ItemUtility.DimCreate<PICKUP_ITEMINFO>(PICKUP_LIST_MAX);
	public static int g_PickUpListNum = 0;
	public static GUID_SUBI drive_world_map_info = GUID_SUBI.GUID_SUBI_NONE;
	public static bool demo_kimera_failer = false;

	public static PICKUP_ITEMINFO itemcmd_item = new PICKUP_ITEMINFO();
	public static int itemcmd_chara_id = 0;
	public static int itemcmd_target_id = 0;
	public static int transfer_dst_id = -1;
	public static int transfer_dst_pos = -1;
	public static int transfer_mesno = 0;
	public static int seiri_chara_id = 0;
	public static int hukuro_seiri_mode = 0;
	static sbyte _prog_EVM_ITEM = 0;
	static FIELD_TRUSH_PROGRESS_ID trush_prog;

	public static void SetDriveWorldMapInfo(GUID_SUBI info)
	{
		drive_world_map_info = info;
	}

	/// <summary>
	/// The message for handing item (held by src) to dst at dst_pos: an exchange (exchange = 1)
	/// when that slot of a member holds an item, a plain hand-over when dst is the bag or has a free
	/// slot, else "cannot carry" (exchange = -1).
	/// </summary>
	public static int get_item_exchange_mesno(int src, PICKUP_ITEMINFO item, int dst, int dst_pos, ref int exchange)
	{
		exchange = 0;
		CUserData user = dq_main.SaveData.UserData;
		if (dst != GameConst.HUKURO_ID && 0 < user.PartyItemData.GetItemListNo(dst, dst_pos))
		{
			exchange = 1;
			return MES_ITEM_EXCHANGE;
		}
		if (dst == GameConst.HUKURO_ID || src == dst || 0 <= user.PartyItemData.CheckItemSpace(dst))
		{
			return MES_ITEM_HANDOVER;
		}
		exchange = -1;
		return MES_ITEM_FULL;
	}

	/// <summary>The board index under the cursor of env (four items a row, scrolled by wpos.y).</summary>
	static int board_index(MKEY_CTRL_ENV env)
	{
		return env.GetCrdY() * ITEMBOARD_COLUMN + env.pos.x;
	}

	/// <summary>The touch window's pending OK choice, taken off the queue; null when none.</summary>
	static FieldMenuCommand.RecordMenuCommand take_ok_command()
	{
		FieldMenuCommand fmc = FieldMenuCommand.Get();
		if (fmc == null) return null;
		FieldMenuCommand.RecordMenuCommand r_cmd = null;
		fmc.GetCurrentCommand(ref r_cmd);
		if (r_cmd == null || r_cmd.button != pad_def.BTN_CMD_OK_2) return null;
		fmc.SendRemoveCommand(0);
		return r_cmd;
	}

	static int order_to_unit(int order)
	{
		int id = dq_main.SaveData.UserData.GetPartyOrder(order);
		return (id < 0 || GameConst.HUKURO_ID <= id) ? GameConst.HUKURO_ID : id;
	}

	static void return_itemsel()
	{
		dq_menu.GetMenuDriver().Drive((int)dq_menu.DQMENU_BANK_E.DQMENU_BANK_FLD_SCRIPT_CONFIG, false);
		dq_menu.GetMenuCtrlIF().SetActiveKey("k_fld_itemsel", true);
	}

	// ---- field main -------------------------------------------------------------------------

	public static int _KEY_FIELD_CMD_MAIN_INIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID, true);
		pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_ITEMBORAD_ACTIVEWAKU, false);
		return 1;
	}

	public static int _KEY_FIELD_CMD_MAIN_INIT_RESET(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		callarg.p_now.pos.x = 0;
		callarg.p_now.wpos.x = 0;
		return _KEY_FIELD_CMD_MAIN_INIT(callarg, pPman);
	}

	/// <summary>Opens the key normal_cmd.field_main_jump_table names for the main command sent.</summary>
	public static int _KEY_FIELD_CMD_MAIN_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		FieldMenuCommand.RecordMenuCommand r_cmd = null;
		FieldMenuCommand.Get().GetCurrentCommand(ref r_cmd);
		int x = (int)r_cmd.param.command.mainCmd;
		if (x < 0 || normal_cmd.field_main_jump_table.Length <= x) return 1;
		string key = normal_cmd.field_main_jump_table[x];
		if (string.IsNullOrEmpty(key)) return 1;
		callarg.pCtrlIF.SetActiveKey(key, true);
		return 1;
	}

	public static int _KEY_FIELD_CMD_MAIN_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		dq_menu.GetMenuDriver().Drive((int)dq_menu.DQMENU_BANK_E.DQMENU_BANK_FLD_ENDKEY, true);
		return 1;
	}

	/// <summary>L/R steps the row cursor (input_work below 0 goes back), wrapping in 0..grid s1.</summary>
	public static int _KEY_FIELD_CMD_MAIN_LRPUSH_DIFMODE(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		int lim = callarg.p_now.grid_wh.s1;
		int y = callarg.p_now.pos.y + ((callarg.input_work < 0) ? -1 : 1);
		if (y < 0) y = lim;
		if (lim < y) y = 0;
		callarg.p_now.pos.y = (short)y;
		return 1;
	}

	// ---- holder list (k_fld_item_main): members, then the bag ---------------------------------

	public static int _KEY_FIELD_CMD_ITEMMAINSEL_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		// One row per member present plus the bag as the last row.
		callarg.p_now.grid_wh.s1 = (short)user_param.CheckNowPartyExistNum();
		fieldcmd_util.UpdateDrawPartyFaceWindowAnime(true);
		fieldcmd_util.UpdateDrawPersonItem(normal_cmd.now_selected_charaid_itemmode());
		return 1;
	}

	public static int _KEY_FIELD_CMD_ITEMMAINSEL_KEYINIT_RESET(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		callarg.p_now.pos.y = 0;
		callarg.p_now.wpos.y = 0;
		return _KEY_FIELD_CMD_ITEMMAINSEL_KEYINIT(callarg, pPman);
	}

	public static int _KEY_FIELD_CMD_ITEMMAINSEL_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		callarg.pCtrlIF.CheckOverFlowStatus(callarg.p_now.grid_wh.s1);
		fieldcmd_util.UpdateDrawPersonItem(normal_cmd.now_selected_charaid_itemmode());
		return 1;
	}

	public static int _KEY_FIELD_CMD_ITEMMAINSEL_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		callarg.pCtrlIF.SetActiveKey("k_fld_itemsel", true);
		return 1;
	}

	public static int _KEY_FIELD_CMD_ITEMMAINSEL_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		fieldcmd_util.UpdateDrawPartyFaceWindowAnime(false);
		normal_cmd.ReturnFieldMainKey();
		return 1;
	}

	// ---- item board (k_fld_itemsel) ---------------------------------------------------------

	/// <summary>Fills g_PickUpList with the holder's items and limits the rows to the list.</summary>
	public static int _KEY_FIELD_CMD_ITEMSEL_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		itemcmd_chara_id = normal_cmd.now_selected_charaid_itemmode();
		g_PickUpListNum = dq_main.SaveData.UserData.GetPersonItemInfo(itemcmd_chara_id, ref g_PickUpList, PICKUP_LIST_MAX);
		pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_ITEMBORAD_ACTIVEWAKU, true);
		fieldcmd_util.UpdateDrawPersonItem(itemcmd_chara_id);
		fieldcmd_util.UpdateDrawFieldItemWindowAnime(true);
		fieldcmd_util.UpdateDrawSetNowSelectItemCommentInfo(0 < g_PickUpListNum);
		return 1;
	}

	public static int _KEY_FIELD_CMD_ITEMSEL_KEYINIT_RESET(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		callarg.p_now.pos.x = 0;
		callarg.p_now.pos.y = 0;
		callarg.p_now.wpos.y = 0;
		return _KEY_FIELD_CMD_ITEMSEL_KEYINIT(callarg, pPman);
	}

	public static int _KEY_FIELD_CMD_ITEMSEL_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		callarg.pCtrlIF.CheckOverFlowStatus(callarg.p_now.grid_wh.s1, callarg.p_now.grid_wh.s0);
		int idx = board_index(callarg.p_now);
		if (0 <= idx && idx < g_PickUpListNum)
			fieldcmd_util.UpdateDrawFieldNowSelectItemMessDataSyojiList(itemcmd_chara_id, g_PickUpList[idx].list_pos);
		return 1;
	}

	/// <summary>L/R moves to the next holder and rebuilds the board for it.</summary>
	public static int _KEY_FIELD_CMD_ITEMSEL_LRPUSH(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		MKEY_CTRL_ENV holder = callarg.pCtrlIF.GetEnvOrder("k_fld_item_main");
		int lim = user_param.CheckNowPartyExistNum();
		int y = holder.pos.y + ((callarg.input_work < 0) ? -1 : 1);
		if (y < 0) y = lim;
		if (lim < y) y = 0;
		holder.pos.y = (short)y;
		return _KEY_FIELD_CMD_ITEMSEL_KEYINIT_RESET(callarg, pPman);
	}

	/// <summary>
	/// Picks the item the touch window sent (its number, held by the member at the from order or
	/// the bag) and opens the member's or the bag's commands.
	/// </summary>
	public static int _KEY_FIELD_CMD_ITEMSEL_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		FieldMenuCommand.RecordMenuCommand r_cmd = null;
		FieldMenuCommand.Get().GetCurrentCommand(ref r_cmd);
		itemcmd_chara_id = order_to_unit(r_cmd.param.actionCmd.fromOrderIndex);
		g_PickUpListNum = dq_main.SaveData.UserData.GetPersonItemInfo(itemcmd_chara_id, ref g_PickUpList, PICKUP_LIST_MAX);
		int idx = 0;
		while (idx < g_PickUpListNum && g_PickUpList[idx].item_no != r_cmd.param.actionCmd.objectIndex) idx++;
		if (g_PickUpListNum <= idx || g_PickUpList[idx].item_no <= 0) return 1;
		g_PickUpList[idx].CopyTo(itemcmd_item);
		callarg.pCtrlIF.SetActiveKey(itemcmd_chara_id == GameConst.HUKURO_ID ? "k_fld_item_hukurocmd_select" : "k_fld_itemcmd", true);
		return 1;
	}

	/// <summary>The board was opened from the main commands: back goes there.</summary>
	public static int _KEY_FIELD_CMD_ITEMSEL_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		fieldcmd_util.UpdateDrawFieldItemWindowAnime(false);
		pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_ITEMBORAD_ACTIVEWAKU, false);
		normal_cmd.ReturnFieldMainKey();
		return 1;
	}

	// ---- command choice (member: k_fld_itemcmd, bag: k_fld_item_hukurocmd_select) ----------------

	public static int _KEY_FIELD_CMD_ITEMCMD_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		fieldcmd_util.UpdateDrawItemCommandFrame(true);
		return 1;
	}

	/// <summary>Routes the sub command the touch window sent to its key; a cancel returns.</summary>
	static int itemcmd_dispatch(MKEY_FUNC_ARG callarg, string sort_key)
	{
		FieldMenuCommand.RecordMenuCommand r_cmd = take_ok_command();
		if (r_cmd == null || r_cmd.param.type != FieldMenuCommand.MCType.Action) return 1;
		fieldcmd_util.UpdateDrawItemCommandFrame(false);
		switch (r_cmd.param.actionCmd.subCmd)
		{
			case FieldMenuCommand.Sub.Use:
				itemcmd_target_id = order_to_unit(r_cmd.param.actionCmd.toOrderIndex);
				callarg.pCtrlIF.SetActiveKey("k_fld_itemcmd_use", true);
				break;
			case FieldMenuCommand.Sub.Transfer:
				callarg.pCtrlIF.SetActiveKey("k_fld_itemcmd_transfer", true);
				break;
			case FieldMenuCommand.Sub.Equip:
				callarg.pCtrlIF.SetActiveKey("k_fld_itemcmd_equip", true);
				break;
			case FieldMenuCommand.Sub.Remove:
				callarg.pCtrlIF.SetActiveKey("k_fld_itemcmd_remove", true);
				break;
			case FieldMenuCommand.Sub.Sort:
				callarg.pCtrlIF.SetActiveKey(sort_key, true);
				break;
			case FieldMenuCommand.Sub.Through:
				callarg.pCtrlIF.SetActiveKey("k_fld_trush", true);
				break;
		}
		return 1;
	}

	public static int _KEY_FIELD_CMD_ITEMCMD_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return itemcmd_dispatch(callarg, "k_fld_item_douguseiri_charasel");
	}

	public static int _KEY_FIELD_CMD_HUKUROCMD_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		fieldcmd_util.UpdateDrawItemCommandFrame(true);
		return 1;
	}

	public static int _KEY_FIELD_CMD_HUKUROCMD_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return itemcmd_dispatch(callarg, "k_fld_item_hukuroseiri_select");
	}

	// ---- use: target, then the use itself ----------------------------------------------------

	public static int _KEY_FIELD_CMD_ITEMCMD_TARGETSEL_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		callarg.p_now.grid_wh.s1 = (short)(user_param.CheckNowPartyExistNum() - 1);
		fieldcmd_util.UpdateDrawPartyFaceWindowAnime(true);
		return 1;
	}

	public static int _KEY_FIELD_CMD_ITEMCMD_TARGETSEL_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		callarg.pCtrlIF.CheckOverFlowStatus(callarg.p_now.grid_wh.s1);
		fieldcmd_util.UpdateDrawPartyFaceActive(callarg.p_now.pos.y);
		return 1;
	}

	public static int _KEY_FIELD_CMD_ITEMCMD_TARGETSEL_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		itemcmd_target_id = order_to_unit(callarg.p_now.pos.y);
		fieldcmd_util.UpdateDrawPartyFaceActive(-1);
		callarg.pCtrlIF.SetActiveKey("k_fld_itemcmd_use", true);
		return 1;
	}

	public static int _KEY_FIELD_CMD_ITEMCMD_TARGETSEL_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		fieldcmd_util.UpdateDrawPartyFaceActive(-1);
		callarg.pCtrlIF.SetActiveKey("k_fld_itemsel", false);
		return 1;
	}

	/// <summary>
	/// Starts the field use of the item. For the chimera wings (277, 203) the warp is checked as the
	/// RULA spell path does: a result of 3 outside town test play is the failure demo.
	/// </summary>
	public static int _KEY_FIELD_CMD_ITEMUSE_DECIDE_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		dqCScene scene = dq_menu.GetCmdEnvInfo().GetScene();
		SetDriveWorldMapInfo(GUID_SUBI.GUID_SUBI_NONE);
		demo_kimera_failer = false;
		if (itemcmd_item.item_no == 277 || itemcmd_item.item_no == 203)
		{
			int rula_result;
			bool ok = dq_evboot.CheckRoolaBoot(scene, DQ_CMDENDACT.DQ_CMDENDACT_RULA, fldcmd_tactics._rula_jump_no, false, out rula_result);
			field_use_item.action_error_result = ok ? dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_SUCCESS
				: dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_FAILURE;
			demo_kimera_failer = !ok && rula_result == 3 && mloop_sub.GetGameShowMode() != eTESTPLAY_MODE.TESTPLAY_TOWN;
		}
		pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID, false);
		normal_cmd._msg_exists = false;
		if (field_use_item.StartFieldItemUse(scene, itemcmd_item.item_no) == 1)
		{
			// An event was reserved: it boots once the menu has closed.
			field_use_item.ReserveEventBoot();
			dq_menu.GetMenuDriver().Drive((int)dq_menu.DQMENU_BANK_E.DQMENU_BANK_FLD_ENDKEY, true);
		}
		else if (0 < itemdata.GetActionNormalID(itemcmd_item.item_no))
		{
			use_item_action();
		}
		return 1;
	}

	/// <summary>
	/// An item with a field action (a herb...): its holder's member (the party's first living one
	/// for the bag) uses it on the target as the field's action table plays it (the item is spent
	/// there); usecmd_item_info tells who used which.
	/// </summary>
	static void use_item_action()
	{
		USECMD_ITEM_INFO uii = normal_cmd.usecmd_item_info;
		uii.who = (itemcmd_chara_id == GameConst.HUKURO_ID) ? user_param.GetPartyLiveTop() : itemcmd_chara_id;
		uii.who_exe = itemcmd_chara_id;
		uii.list_no = itemcmd_item.list_pos;
		normal_cmd.make_battle_manager();
		BTL_CHARA_INFO ppci = dq_battle.btlChrMan.GetCharaInfoPtrScene(uii.who);
		BTL_CHARA_INFO target = dq_battle.btlChrMan.GetCharaInfoPtrScene(itemcmd_target_id);
		ACTION_LIST_E action_id = (ACTION_LIST_E)itemdata.GetActionNormalID(itemcmd_item.item_no);
		ACTION_DATA p_ad = dq_menu.getActionData(action_id);
		if (!p_ad || !ppci || !target)
		{
			return;
		}
		ppci.ai_params.action_id = action_id;
		ppci.sts_param.use_item_no = itemcmd_item.item_no;
		ppci.sts_param.use_item_who = (short)uii.who_exe;
		ppci.sts_param.use_item_pos = (short)uii.list_no;
		btl_chrinfo.set_action_default_info(ppci.ai_params, p_ad);
		ppci.ai_params.target_group_id = GROUP_ID.HEROES;
		ppci.ai_params.target_group_list_id = target.group_list_id;
		normal_cmd._msg_exists = normal_cmd.begin_playdata_make(1);
	}

	/// <summary>Waits for the use to finish, then follows EndFieldItemUse's result.</summary>
	public static int _KEY_FIELD_CMD_ITEMUSE_DECIDE_ALWAYS(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		if (!field_use_item.IsEnableFieldItemUse()) return 1;
		dqCScene scene = dq_menu.GetCmdEnvInfo().GetScene();
		if (field_use_item.CheckFieldItemAction(scene) == 0) return 1;
		if (normal_cmd._msg_exists)
		{
			// The use's messages, a key a page.
			dq_battle.BtlMess.KeyInput();
			if (!dq_battle.BtlMess.CheckAllEnd())
			{
				if (dq_battle.BtlMess.CheckEnd() != 0) dq_battle.BtlMess.StepNext(1);
				return 1;
			}
			dq_battle.BtlMess.RoundEnd(true);
			normal_cmd._msg_exists = false;
			fieldcmd_util.UpdateDrawPersonSts();
		}
		pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID, true);
		switch (field_use_item.EndFieldItemUse(scene))
		{
			case 1: dq_menu.GetMenuDriver().Drive((int)dq_menu.DQMENU_BANK_E.DQMENU_BANK_FLD_ENDKEY, true); break;
			case 2: dq_menu.GetMenuDriver().Drive((int)dq_menu.DQMENU_BANK_E.DQMENU_BANK_FLD_CHARA_CTRL_UPDATE, true); break;
			case 3: dq_menu.GetMenuDriver().Drive(_event_group.FIELD_CMD_SKILL_SEED, true); break;
			case 4: dq_menu.GetMenuDriver().Drive(_event_group.FIELD_CMD_WORLD_MAP, true); break;
			case 10:
				field_use_item.InitMoriMemo(field_use_item.now_item_use_no);
				dq_menu.GetMenuDriver().Drive(_event_group.FIELD_CMD_MORI_MEMO, true);
				break;
			default: callarg.pCtrlIF.SetActiveKey("k_fld_itemsel", true); break;
		}
		return 1;
	}

	// ---- equip / remove / throw away ---------------------------------------------------------

	public static int _KEY_FIELD_CMD_EQUIP_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		CUserData user = dq_main.SaveData.UserData;
		user.RemoveEquipType(itemcmd_chara_id, user_param.equip_type_convert2(itemcmd_item.item_no));
		user.EquipItem(itemcmd_chara_id, itemcmd_item.list_pos);
		fieldcmd_util.UpdateDrawPersonSts(itemcmd_chara_id);
		return 1;
	}

	public static int _KEY_FIELD_CMD_EQUIP_ALWAYS(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		callarg.pCtrlIF.SetActiveKey("k_fld_itemsel", true);
		return 1;
	}

	public static int _KEY_FIELD_CMD_REMOVE_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		dq_main.SaveData.UserData.RemoveEquip(itemcmd_chara_id, itemcmd_item.list_pos);
		fieldcmd_util.UpdateDrawPersonSts(itemcmd_chara_id);
		return 1;
	}

	public static int _KEY_FIELD_CMD_REMOVE_ALWAYS(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		callarg.pCtrlIF.SetActiveKey("k_fld_itemsel", true);
		return 1;
	}

	/// <summary>
	/// The item picked: one that cannot be thrown away (its ITEM_TRUSH_TYPE, itemdata.IsItemTrush) is refused, else
	/// the question comes, its yes/no in the message window.
	/// </summary>
	public static int _KEY_FIELD_CMD_TRUSH_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		MessageWindowUtility.SetGameItemNo(0, itemcmd_item.item_no);
		if ((ITEM_TRUSH_TYPE)itemdata.IsItemTrush(itemcmd_item.item_no) == ITEM_TRUSH_TYPE.ITEM_TRUSH_ENABLE)
		{
			MessageWindowUtility.Open(MES_ITEM_TRUSH_ASK, MessageWindow.Style.MessageWithSelect2);
			trush_prog = FIELD_TRUSH_PROGRESS_ID.TRUSH_PROG_YESNO_1;
		}
		else
		{
			MessageWindowUtility.Open(MES_ITEM_TRUSH_NG);
			trush_prog = FIELD_TRUSH_PROGRESS_ID.TRUSH_PROG_MESSAGE_MODEL_WAIT;
		}
		return 1;
	}

	/// <summary>
	/// Yes (the answer the message window's control keeps: the main loop runs after it has taken the tap) throws the
	/// item away (an equipped one is taken off first) and says so; no, or the message closed, returns to the board.
	/// </summary>
	public static int _KEY_FIELD_CMD_TRUSH_ALWAYS(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		switch (trush_prog)
		{
			case FIELD_TRUSH_PROGRESS_ID.TRUSH_PROG_YESNO_1:
				if (MessageWindowControl.LastSelectButton == MessageWindowControl.INVALID_SELECT_BUTTON) return 1;
				if (MessageWindowControl.LastSelectButton == 0)
				{
					CUserData user = dq_main.SaveData.UserData;
					if (itemcmd_item.equip != 0)
						user.RemoveEquip(itemcmd_chara_id, itemcmd_item.list_pos);
					user.DeleteItemOrder(itemcmd_chara_id, itemcmd_item.list_pos, itemcmd_item.num);
					MessageWindowUtility.Open(MES_ITEM_TRUSH);
					trush_prog = FIELD_TRUSH_PROGRESS_ID.TRUSH_PROG_MESSAGE_MODEL_WAIT;
					return 1;
				}
				break;
			case FIELD_TRUSH_PROGRESS_ID.TRUSH_PROG_MESSAGE_MODEL_WAIT:
				if (MessageWindowManager.IsOpened()) return 1;
				break;
		}
		callarg.pCtrlIF.SetActiveKey("k_fld_itemsel", true);
		return 1;
	}

	// ---- hand over: receiver, slot, then the move -------------------------------------------

	public static int _KEY_FIELD_CMD_ITEM_TRANSFER_CHARASEL_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		transfer_dst_id = -1;
		transfer_dst_pos = -1;
		callarg.p_now.grid_wh.s1 = (short)user_param.CheckNowPartyExistNum();
		fieldcmd_util.UpdateDrawPartyFaceWindowAnime(true);
		return 1;
	}

	public static int _KEY_FIELD_CMD_ITEM_TRANSFER_CHARASEL_KEYINIT_RESET(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		callarg.p_now.pos.y = 0;
		return _KEY_FIELD_CMD_ITEM_TRANSFER_CHARASEL_KEYINIT(callarg, pPman);
	}

	/// <summary>A full member needs a slot to exchange with; the bag or a free slot goes straight on.</summary>
	public static int _KEY_FIELD_CMD_ITEM_TRANSFER_CHARASEL_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		FieldMenuCommand.RecordMenuCommand r_cmd = take_ok_command();
		if (r_cmd == null) return 1;
		transfer_dst_id = order_to_unit(r_cmd.param.actionCmd.toOrderIndex);
		if (transfer_dst_id != GameConst.HUKURO_ID && dq_main.SaveData.UserData.PartyItemData.CheckItemSpace(transfer_dst_id) < 0)
			callarg.pCtrlIF.SetActiveKey("k_field_itemcmd_transfer_possel", true);
		else
			callarg.pCtrlIF.SetActiveKey("k_field_itemcmd_transfer_exe", true);
		return 1;
	}

	public static int _KEY_FIELD_CMD_ITEM_TRANSFER_POSSEL_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		g_PickUpListNum = dq_main.SaveData.UserData.GetPersonItemInfo(transfer_dst_id, ref g_PickUpList, PICKUP_LIST_MAX);
		fieldcmd_util.UpdateDrawPersonItem(transfer_dst_id);
		return 1;
	}

	public static int _KEY_FIELD_CMD_ITEM_TRANSFER_POSSEL_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		FieldMenuCommand.RecordMenuCommand r_cmd = take_ok_command();
		if (r_cmd == null) return 1;
		int idx = r_cmd.param.actionCmd.objectIndex;
		if (idx < 0 || g_PickUpListNum <= idx) return 1;
		transfer_dst_pos = g_PickUpList[idx].list_pos;
		callarg.pCtrlIF.SetActiveKey("k_field_itemcmd_transfer_exe", true);
		return 1;
	}

	/// <summary>Moves the item (an equipped one is taken off first), or swaps it on an exchange.</summary>
	public static int _KEY_FIELD_CMD_ITEM_TRANSFER_EXE_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		CUserData user = dq_main.SaveData.UserData;
		int exchange = 0;
		transfer_mesno = get_item_exchange_mesno(itemcmd_chara_id, itemcmd_item, transfer_dst_id, transfer_dst_pos, ref exchange);
		// The hand-over's message (or the exchange's, or that he cannot carry it) in the message window.
		MessageWindowUtility.SetGameItemNo(0, itemcmd_item.item_no);
		MessageWindowUtility.Open(transfer_mesno);
		if (exchange < 0) return 1;
		if (itemcmd_item.equip != 0)
			user.RemoveEquip(itemcmd_chara_id, itemcmd_item.list_pos);
		int num = (itemcmd_item.num < 1) ? 1 : itemcmd_item.num;
		if (exchange == 1)
		{
			int dst_item = user.PartyItemData.GetItemListNo(transfer_dst_id, transfer_dst_pos);
			if (0 < user.CheckEquipListNo(transfer_dst_id, transfer_dst_pos))
				user.RemoveEquip(transfer_dst_id, transfer_dst_pos);
			user.DeleteItemOrder(transfer_dst_id, transfer_dst_pos, 1);
			user.DeleteItemOrder(itemcmd_chara_id, itemcmd_item.list_pos, num);
			user.GetItem(transfer_dst_id, itemcmd_item.item_no, num);
			user.GetItem(itemcmd_chara_id, (short)dst_item, 1);
		}
		else
		{
			user.DeleteItemOrder(itemcmd_chara_id, itemcmd_item.list_pos, num);
			user.GetItem(transfer_dst_id, itemcmd_item.item_no, num);
		}
		fieldcmd_util.UpdateDrawPersonItem(itemcmd_chara_id);
		return 1;
	}

	/// <summary>The message closed (a tap), the board is back.</summary>
	public static int _KEY_FIELD_CMD_ITEM_TRANSFER_EXE_ALWAYS(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		if (MessageWindowManager.IsOpened()) return 1;
		fieldcmd_util.UpdateDrawPartyFaceWindowAnime(false);
		callarg.pCtrlIF.SetActiveKey("k_fld_itemsel", true);
		return 1;
	}

	// ---- sorting: a member's items, or the bag by category / name ----------------------------

	public static int _KEY_FIELD_CMD_DOUGU_SEIRI_CHARASEL_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		callarg.p_now.grid_wh.s1 = (short)(user_param.CheckNowPartyExistNum() - 1);
		return 1;
	}

	public static int _KEY_FIELD_CMD_DOUGU_SEIRI_CHARASEL_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		FieldMenuCommand.RecordMenuCommand r_cmd = take_ok_command();
		if (r_cmd == null) return 1;
		seiri_chara_id = order_to_unit(r_cmd.param.actionCmd.fromOrderIndex);
		callarg.pCtrlIF.SetActiveKey("k_fld_item_douguseiri_exe", true);
		return 1;
	}

	public static int _KEY_FIELD_CMD_DOUGU_SEIRI_EXE_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		dq_main.SaveData.UserData.SeiriCharaItem(seiri_chara_id);
		fieldcmd_util.UpdateDrawPersonItem(seiri_chara_id);
		return 1;
	}

	public static int _KEY_FIELD_CMD_DOUGU_SEIRI_EXE_ALWAYS(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		callarg.pCtrlIF.SetActiveKey("k_fld_itemsel", true);
		return 1;
	}

	public static int _KEY_FIELD_CMD_HUKURO_SEIRI_SEL_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		callarg.p_now.pos.y = 0;
		callarg.p_now.grid_wh.s1 = (short)HUKURO_SEIRI.HUKURO_SEIRI_NAME;
		return 1;
	}

	public static int _KEY_FIELD_CMD_HUKURO_SEIRI_SEL_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		if (take_ok_command() == null) return 1;
		hukuro_seiri_mode = callarg.p_now.pos.y;
		callarg.pCtrlIF.SetActiveKey("k_fld_item_hukuroseiri_exe", true);
		return 1;
	}

	public static int _KEY_FIELD_CMD_HUKURO_SEIRI_EXE_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		dq_main.SaveData.UserData.SeiriHukuro(hukuro_seiri_mode);
		fieldcmd_util.UpdateDrawPersonItem(GameConst.HUKURO_ID);
		return 1;
	}

	public static int _KEY_FIELD_CMD_HUKURO_SEIRI_EXE_ALWAYS(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		callarg.pCtrlIF.SetActiveKey("k_fld_itemsel", true);
		return 1;
	}

	// ---- events ------------------------------------------------------------------------------

	/// <summary>The echo flute (yamabiko no fue) runs the same sequence as normal_cmd's.</summary>
	public static int _EVM_FIELD_CMD_YAMABIKO_HUE(MEVENT_DRIVEN_ARG env, bool fast)
	{
		return normal_cmd._EVM_FIELD_CMD_ECHO_FLUTE(env, fast);
	}

	/// <summary>Opens the world map for the item (GUIMap reads drive_world_map_info) and waits for its close.</summary>
	public static int _EVM_FIELD_CMD_WORLD_MAP(MEVENT_DRIVEN_ARG env, bool fast)
	{
		if (fast)
		{
			GUIMap.gMapEntrance = GUIMapEntrance.Item;
			GUIMap.Create(GUIMapMode.World, GUIMapEntrance.Item, () => FieldGUIManager.GUIMenu.gameObject.SetActive(false), () => FieldGUIManager.GUIMenu.gameObject.SetActive(true));
			return 0;
		}
		if (UnityEngine.Object.FindObjectOfType<GUIMap>() != null) return 0;
		return_itemsel();
		return 0;
	}

	/// <summary>Refreshes the status the seed raised, then returns to the item board.</summary>
	public static int _EVM_FIELD_CMD_SKILL_SEED(MEVENT_DRIVEN_ARG env, bool fast)
	{
		if (fast) return 0;
		fieldcmd_util.UpdateDrawPersonSts();
		return_itemsel();
		return 1;
	}

	/// <summary>Runs the forest memo loop InitMoriMemo set up until it reports an end.</summary>
	public static int _EVM_FIELD_CMD_MORI_MEMO(MEVENT_DRIVEN_ARG env, bool fast)
	{
		if (fast) return 0;
		if (field_use_item.MoriMemoLoop() == 0)
		{
			field_use_item.MoriMemoDraw();
			return 0;
		}
		return_itemsel();
		return 0;
	}

	/// <summary>The "cannot use" hand animation: holds 30 frames, then back to the board.</summary>
	public static int _EVM_FIELD_CMD_TRANSFER_ITEMHAND_ANIME(MEVENT_DRIVEN_ARG env, bool fast)
	{
		if (fast)
		{
			_prog_EVM_ITEM = 0;
			return 0;
		}
		if (++_prog_EVM_ITEM < 30) return 0;
		return_itemsel();
		return 1;
	}
}
