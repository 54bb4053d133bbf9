/*
 * Holds the shared state of the command menus and runs their lifecycle around menu_info.mode.
 * DQCommandLoad builds the per-session objects and reads the menu pack; DQCommandInit is a
 * coroutine that sets the mode, prepares the camera, battle and buffer state, and then waits for
 * the command manager's ModeInit. On each call DQCommandKey sends input to the handler that
 * dqkeytbl holds for the current mode, DQCommandDraw renders the active pieces, and DQCommandExit
 * restores the camera, textures and flags. The class also swaps the controlled character to the
 * party's top live member, and it saves and restores scene lighting around the RenkinKama screen.
 */
using UnityEngine;

public static partial class dq_menu
{
	/// <summary>
	/// Lighting snapshot. dq_menu_render_info holds the lights pushed while RenkinKama draws, and
	/// dq_menu_old_info holds the scene lights to be restored afterwards.
	/// </summary>
	private class DQ_MENURENDER_INFO
	{
		public mgLightInfo lightinfo = new mgLightInfo();
	}

	private delegate void DQCMDDRAW();

	/// <summary>
	/// Per-mode input handler. DQCommandKey casts the returned int to DQ_CMDLOOP; the shown
	/// handlers return 0 to keep running and a nonzero value when they finish.
	/// </summary>
	private delegate int DQCMDKEY(int skey, int pkey);

	/// <summary>
	/// DQCMD_PAD_ values are single bits in a wide pad mask. The DQCMD_CTRL_ values below pack
	/// directions and shoulder buttons into the low eight bits, so the two sets are separate
	/// encodings and must not be mixed.
	/// </summary>
	public const int DQCMD_PAD_UP = 4096;

	public const int DQCMD_PAD_DOWN = 16384;

	public const int DQCMD_PAD_LEFT = 32768;

	public const int DQCMD_PAD_RIGHT = 8192;

	public const int DQCMD_PAD_L1 = 4;

	public const int DQCMD_PAD_R1 = 8;

	public const int DQCMD_PAD_L2 = 1;

	public const int DQCMD_PAD_R2 = 2;

	public const int DQCMD_PAD_L3 = 512;

	public const int DQCMD_PAD_R3 = 1024;

	public const int DQCMD_TRG_OK = 564;

	public const int DQCMD_TRG_OK2 = 48;

	public const int DQCMD_TRG_CANCEL = 321;

	public const int DQCMD_TRG_CANCEL_ALL = 128;

	/// <summary>
	/// 449 is DQCMD_TRG_CANCEL (321) with the DQCMD_TRG_CANCEL_ALL bit (128) added.
	/// </summary>
	public const int DQCMD_TRG_CANCELSHOP = 449;

	public const int DQCMD_TRG_START = 2048;

	public const int DQCMD_CTRL_UP = 1;

	public const int DQCMD_CTRL_DOWN = 2;

	public const int DQCMD_CTRL_LEFT = 4;

	public const int DQCMD_CTRL_RIGHT = 8;

	public const int DQCMD_CTRL_L1 = 16;

	public const int DQCMD_CTRL_R1 = 32;

	public const int DQCMD_CTRL_L2 = 64;

	public const int DQCMD_CTRL_R2 = 128;

	public const int DQCMD_BTN_OK = 1;

	public const int DQCMD_BTN_CANCEL = 2;

	public const int DQCMD_BTN_CANCEL_ALL = 4;

	public const int MENU_SELCHNG_SELECT = 1;

	public const int MENU_SELCHNG_PAGE = 2;

	public const int PMENU_STR_ID_ITEMTYPE = 50;

	public const int PMENU_STR_ID_ITEMTYPE_SING = 60;

	public const int PMENU_STR_ID_ITEMEFFCT = 70;

	public const int PMENU_STR_ID_ITEMEFFCT2 = 80;

	public const int PMENU_STR_ID_EQUIP_ENABLE = 100;

	/// <summary>
	/// Same offset as the 10000 that GetFieldCommandString adds to its id.
	/// </summary>
	public const int PMENU_STR_ID_ABC = 10000;

	public static CMD_EVENT_INFO CmdEventInfo;

	public static DQ_CMDARG DQCmdArg;

	/// <summary>
	/// mode selects the dqkeytbl handler and the draw and step branches. cam_ctrl_flag carries the
	/// camera's rotation-cancel flags from DQCommandInit to DQCommandExit.
	/// </summary>
	public static MENU_FUNC_INFO menu_info;

	private static DQ_MENURENDER_INFO dq_menu_old_info;

	private static DQ_MENURENDER_INFO dq_menu_render_info;

	/// <summary>
	/// LoadMenuBasicData fills this and the two fields below with private copies, so they stay
	/// valid after the pack's read buffer is reused.
	/// </summary>
	public static menu_mes.MES_TEXT_INFO cmd_message_data;

	public static menu_mes.MES_TEXT_INFO mc_talk_message_data;

	public static menu_mes.MES_TEXT_INFO cmd_shoptalk_message_data;

	private static DQCMDENV_INFO cmdenv_info;

	/// <summary>
	/// StaticInit sets this to null. It must be created, by DQCommandLoad or by
	/// LoadMenuBasicData(true), before anything calls SetUpInfo, Step or Draw on it.
	/// </summary>
	public static CDQCommandManager DqCommand;

	public static CWindowManager menuwin_man;

	public static dqCScene.BGM_STATUS save_bgm_state;

	/// <summary>
	/// Indexed by (int)menu_info.mode, so the entry order must follow DQ_CMD. Several modes share a
	/// handler. A mode whose entry is null must never be current when DQCommandKey runs, because
	/// Invoke on null throws.
	/// </summary>
	private static readonly DQCMDKEY[] dqkeytbl = new DQCMDKEY[35]
	{
		new DQCMDKEY(normal_cmd.DQCommandFieldKey),
		new DQCMDKEY(battle_cmd.DQCommandBattleKey),
		new DQCMDKEY(guidmap.GuidMapKey),
		new DQCMDKEY(guidmap.GuidMapKey),
		new DQCMDKEY(shop_cmd.DQShopKey2),
		new DQCMDKEY(shop_cmd.DQShopKey2),
		null,
		null,
		new DQCMDKEY(RenkinKamaStep),
		new DQCMDKEY(dq_shop.DQCommandINNKey),
		new DQCMDKEY(dq_church.ChurchMenuKey),
		new DQCMDKEY(skill_ctrl.DQMenuPPCtrlKey),
		new DQCMDKEY(dq_shop.DQCommandINNKey),
		new DQCMDKEY(dq_shop.DQCommandINNKey),
		new DQCMDKEY(casino.CasinoGameKey),
		new DQCMDKEY(casino.CasinoGameKey),
		new DQCMDKEY(casino.CasinoGameKey),
		null,
		null,
		new DQCMDKEY(dq_shop.DQBankKey),
		new DQCMDKEY(dq_shop.CasinoCoinSellKey),
		new DQCMDKEY(shop_cmd.CasinoCoinExchngKey2),
		new DQCMDKEY(dq_shop.KeyMedalExchangeQueen),
		new DQCMDKEY(guidmap.GuidMapKey),
		new DQCMDKEY(dbgloop.dq_debugmenu_key),
		new DQCMDKEY(dq_shop.KeyFusionItemSellSystem),
		new DQCMDKEY(mos_team_arange.MonsTeamJoinKey),
		null,
		new DQCMDKEY(nameregi.DqNameRegistKey),
		new DQCMDKEY(mos_team_arange.MonsTeamRankKey),
		new DQCMDKEY(EndingSave.EndingSaveKey),
		new DQCMDKEY(skill_ctrl.SkillShopKey),
		new DQCMDKEY(normal_cmd.DQCommandFieldKey),
		new DQCMDKEY(DisablePartyTalkLoop),
		null
	};

	/// <summary>
	/// StaticInit installs a touch implementation here; DQCommandKey updates it on every call.
	/// </summary>
	private static CMenuPartsCtrlIF MenuCtrlIF;

	private static CMenuEventDriven MenuDriver;

	/// <summary>
	/// Message table parsed from cmd_graph.txt. It stays null if the pack lacks that entry, and the
	/// Get*String lookups read it.
	/// </summary>
	private static object p_field_command_txtdata;

	public static MAGIC_LIST_INFO magic_list_info;

	/// <summary>
	/// Handle returned by PushLightInfo; it must be handed back to PopLightInfo to undo the push.
	/// </summary>
	private static mgLightInfo menu_back_light;

	/// <summary>
	/// The call argument given to RenkinGamaInit. 0 makes RenkinKamaStep switch back to
	/// DQ_CMD_FIELD when it finishes.
	/// </summary>
	private static sbyte _ret_renkin_value;

	/// <summary>
	/// RenkinGamaInit points this at whatever space is left in the caller's stack.
	/// </summary>
	private static mgCStack renkin_stack;

	/// <summary>
	/// Filled by Load_change_control_chara; StaticInit sets it to a null pointer.
	/// </summary>
	public static FileBytePtr change_control_charaPtr;

	/// <summary>
	/// Returns every static to its starting value. The two render infos stay null until
	/// DQCommandLoad creates them.
	/// </summary>
	public static void StaticInit()
	{
		CmdEventInfo = default(CMD_EVENT_INFO);
		DQCmdArg = new DQ_CMDARG();
		menu_info = default(MENU_FUNC_INFO);
		dq_menu_old_info = null;
		dq_menu_render_info = null;
		cmd_message_data = new menu_mes.MES_TEXT_INFO();
		mc_talk_message_data = new menu_mes.MES_TEXT_INFO();
		cmd_shoptalk_message_data = new menu_mes.MES_TEXT_INFO();
		cmdenv_info = new DQCMDENV_INFO();
		DqCommand = null;
		menuwin_man = new CWindowManager();
		save_bgm_state = new dqCScene.BGM_STATUS();
		MenuCtrlIF = new TouchCMenuPartsCtrlIF();
		MenuDriver = new CMenuEventDriven();
		p_field_command_txtdata = null;
		magic_list_info = null;
		menu_back_light = null;
		_ret_renkin_value = 0;
		renkin_stack = new mgCStack();
		change_control_charaPtr = (FileBytePtr)BytePtr.Null;
	}

	public static CMenuPartsCtrlIF GetMenuCtrlIF()
	{
		return MenuCtrlIF;
	}

	public static CMenuEventDriven GetMenuDriver()
	{
		return MenuDriver;
	}

	public static DQ_CMDARG GetCmdArgInfo()
	{
		return DQCmdArg;
	}

	public static DQCMDENV_INFO GetCmdEnvInfo()
	{
		return cmdenv_info;
	}

	/// <summary>
	/// Values outside 0..3 pass through unchanged. Otherwise the method finds the slot in the
	/// current party line: with line {2,0,1,3}, sceneno 1 gives 2. It returns -1 if the member is
	/// not in the line.
	/// </summary>
	public static int ConvertPartyNoSceneToLocal(int sceneno)
	{
		if (sceneno < 0 || 4 <= sceneno)
		{
			return sceneno;
		}
		int[] partyLine = new int[4];
		dq_main.SaveData.UserData.GetNowPartyLine(partyLine, CUserData.eGETPARTYLINEMODE.GETPARTYLINE_NORMAL);
		for (int i = 0; i < 4; i++)
		{
			if (partyLine[i] == sceneno)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Uses the same guards as change_control_chara. The result is true only if a scene exists,
	/// neither ship nor Torode control is active, and the controlled character differs from the
	/// party's top live member.
	/// </summary>
	public static bool IsNeedLoad_change_control_chara(dqCScene scene)
	{
		bool result = false;
		if (!(bool)scene)
		{
			return result;
		}
		if (ship_ctrl2.IsShipCtrl_2())
		{
			return result;
		}
		if (dq_ctrl_ext.IsTorodeCtrl(scene))
		{
			return result;
		}
		int partyLiveTop = user_param.GetPartyLiveTop();
		int controlCharaID = scene.GetControlCharaID();
		if (controlCharaID != partyLiveTop)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Starts loading the pack for the top live member and keeps the returned buffer in
	/// change_control_charaPtr.
	/// </summary>
	public static void Load_change_control_chara(dqCScene scene)
	{
		int partyLiveTop = user_param.GetPartyLiveTop();
		int controlCharaID = scene.GetControlCharaID();
		change_control_charaPtr = dq_mainchara.LoadControlCharaPack2(scene, partyLiveTop, controlCharaID, true);
	}

	public static bool IsLoading_change_control_chara()
	{
		return @file.ReadBGSync();
	}

	/// <summary>
	/// Does nothing unless there is a scene and a buffer, ship and Torode control are off, and the
	/// controlled ID differs from the top live member.
	/// </summary>
	public static void change_control_chara(dqCScene scene, FileBytePtr ext_read_buff)
	{
		if (!(bool)scene)
		{
			return;
		}
		if (!(bool)ext_read_buff)
		{
			return;
		}
		if (ship_ctrl2.IsShipCtrl_2())
		{
			return;
		}
		if (dq_ctrl_ext.IsTorodeCtrl(scene))
		{
			return;
		}
		int partyLiveTop = user_param.GetPartyLiveTop();
		int controlCharaID = scene.GetControlCharaID();
		if (controlCharaID == partyLiveTop)
		{
			return;
		}
		// Ride mode is turned off before the model swap and back on afterwards, so the ride object
		// is not attached while the character is rebuilt.
		bool wasRideMode = ride_obj.IsRideMode();
		if (wasRideMode)
		{
			ride_obj.SetRideMode(scene, false);
		}
		CCharacter2 character = scene.GetCharacter(controlCharaID);
		// The old character's extra motions are removed before the new pack is built.
		dq_mainchara.DeleteControlCharaExtMot(character);
		dq_mainchara.BuildControlCharaPack(scene, ext_read_buff, partyLiveTop);
		scene.ChangeChara(partyLiveTop);
		dq_mainchara.DeAttachCharaParts(scene, partyLiveTop);
		dq_mainchara.SetReferenceCharaParts(scene, partyLiveTop);
		CCharacter2 controlChara = scene.GetControlChara();
		if ((bool)controlChara)
		{
			// Puts the new character into the standing motion and steps it once, so it shows a
			// valid pose right away.
			MenuDefaultMotion();
			controlChara.Step(1f);
		}
		if (wasRideMode)
		{
			ride_obj.SetRideMode(scene, true);
		}
		// The torch and the main character's DA position are tied to the character ID, so they are
		// reset for the new one.
		dq_ctrl.ChangeActiveTorch(scene, partyLiveTop);
		dq_ctrl.StepTorchFire(scene, 1);
		dq_mainchara.ResetMainCharaDAPosition(scene, partyLiveTop);
	}

	/// <summary>
	/// Same swap as change_control_chara, but without the ship and Torode checks, so it also runs
	/// under those controls.
	/// </summary>
	public static void change_control_chara_build(dqCScene scene, FileBytePtr ext_read_buff)
	{
		if (!(bool)scene)
		{
			return;
		}
		if (!(bool)ext_read_buff)
		{
			return;
		}
		int partyLiveTop = user_param.GetPartyLiveTop();
		int controlCharaID = scene.GetControlCharaID();
		if (controlCharaID == partyLiveTop)
		{
			return;
		}
		bool wasRideMode = ride_obj.IsRideMode();
		if (wasRideMode)
		{
			ride_obj.SetRideMode(scene, false);
		}
		CCharacter2 character = scene.GetCharacter(controlCharaID);
		dq_mainchara.DeleteControlCharaExtMot(character);
		dq_mainchara.BuildControlCharaPack(scene, ext_read_buff, partyLiveTop);
		scene.ChangeChara(partyLiveTop);
		dq_mainchara.DeAttachCharaParts(scene, partyLiveTop);
		dq_mainchara.SetReferenceCharaParts(scene, partyLiveTop);
		CCharacter2 controlChara = scene.GetControlChara();
		if ((bool)controlChara)
		{
			MenuDefaultMotion();
			controlChara.Step(1f);
		}
		if (wasRideMode)
		{
			ride_obj.SetRideMode(scene, true);
		}
		dq_ctrl.ChangeActiveTorch(scene, partyLiveTop);
		dq_ctrl.StepTorchFire(scene, 1);
		dq_mainchara.ResetMainCharaDAPosition(scene, partyLiveTop);
	}

	public static bool IsMenuCameraRotProhibit()
	{
		// True for name entry, the field menu, both shops, the casino shop and the area map.
		if (menu_info.mode == DQ_CMD.DQ_CMD_NAMEREGI || menu_info.mode == DQ_CMD.DQ_CMD_FIELD || menu_info.mode == DQ_CMD.DQ_CMD_SHOP || menu_info.mode == DQ_CMD.DQ_CMD_SHOP2 || menu_info.mode == DQ_CMD.DQ_CMD_CASINO_SHOP || menu_info.mode == DQ_CMD.DQ_CMD_AREA_MAP)
		{
			return true;
		}
		return false;
	}

	public static bool IsMenuCameraRotSp()
	{
		// DQCommandInit uses this to set up the camera assist collision for these shop-like modes.
		if (menu_info.mode == DQ_CMD.DQ_CMD_CASINO_SHOP || menu_info.mode == DQ_CMD.DQ_CMD_CASINO_COIN || menu_info.mode == DQ_CMD.DQ_CMD_MEDAL_QUEEN || menu_info.mode == DQ_CMD.DQ_CMD_BANK || menu_info.mode == DQ_CMD.DQ_CMD_INN || menu_info.mode == DQ_CMD.DQ_CMD_INN_1 || menu_info.mode == DQ_CMD.DQ_CMD_INN_2 || menu_info.mode == DQ_CMD.DQ_CMD_CHURCH || menu_info.mode == DQ_CMD.DQ_CMD_SHOP || menu_info.mode == DQ_CMD.DQ_CMD_SHOP2 || menu_info.mode == DQ_CMD.DQ_CMD_FUSION_ITEMSHOP || menu_info.mode == DQ_CMD.DQ_CMD_KAKUTOUJYO || menu_info.mode == DQ_CMD.DQ_CMD_SKILLSHOP)
		{
			return true;
		}
		return false;
	}

	public static bool IsMenuCompasDraw()
	{
		if (menu_info.mode == DQ_CMD.DQ_CMD_AREA_MAP || menu_info.mode == DQ_CMD.DQ_CMD_WORLD_MAP)
		{
			return true;
		}
		return false;
	}

	public static bool IsCheckPartyTalkEnable()
	{
		// Party talk needs at least two members present and the party-talk flag set.
		if (user_param.CheckNowPartyExistNum() < 2)
		{
			return false;
		}
		if (partytalk.GetPartyTalkEnable() == 0)
		{
			return false;
		}
		return true;
	}

	public static mgCTexture GetMenuUsedTexture()
	{
		return null;
	}

	/// <summary>
	/// Skipped in bird view. The ride object gets the stand motion and a step even when there is no
	/// controlled character.
	/// </summary>
	public static void MenuDefaultMotion()
	{
		if (worldview_2.IsBird_2())
		{
			return;
		}
		dqCScene scene = GetCmdEnvInfo().GetScene();
		if (!(bool)scene)
		{
			return;
		}
		CCharacter2 controlChara = scene.GetControlChara();
		if ((bool)controlChara)
		{
			controlChara.SetMotion(dq_ctrl.GetStandMotion(scene), MTN.PLAY);
		}
		ride_obj.SetRideObjectMotion(scene, dq_ctrl.GetStandMotion(scene));
		ride_obj.StepRideObject(scene);
	}

	/// <summary>
	/// All three load checks run, and any one that is busy blocks opening the menu.
	/// </summary>
	public static bool IsEnableCmdOpen()
	{
		bool result = true;
		if (dq_fieldmap.IsFieldMapLoading() != 0)
		{
			result = false;
		}
		if (npcload.CheckVillagerLoad())
		{
			result = false;
		}
		if (place_mons.IsLoadPlaceMonster())
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// With callDirect, a new command manager and a private 409600-byte buffer are created.
	/// Otherwise the scene's shared read buffer is reused, so everything kept from the pack must be
	/// copied out. Texture blocks follow from texture_block: 8 gives sys 8, load 9 and ext 10.
	/// </summary>
	public static void LoadMenuBasicData(bool callDirect, int texture_block = 0, int msgblock = 0)
	{
		if (callDirect)
		{
			DqCommand = new CDQCommandManager();
		}
		DQCMDENV_INFO cmdEnvInfo = GetCmdEnvInfo();
		cmdEnvInfo.m_scene = mloop.GetMainScene();
		cmdEnvInfo.texb_sys_no = (short)texture_block;
		cmdEnvInfo.texb_load_no = (short)(texture_block + 1);
		cmdEnvInfo.ext_cmd_texno = (short)(texture_block + 2);
		FileBytePtr cmdPack = default(FileBytePtr);
		cmdPack = ((!callDirect) ? ((FileBytePtr)cmdEnvInfo.GetScene().GetReadBufferEasy()) : new FileBytePtr(new byte[409600]));
		int size;
		if (lang_func.LoadFile2_Lang("menu/cmd4.pac", ref cmdPack, out size))
		{
			// packFile points into cmdPack, so each message file is copied into its own array
			// before the buffer can be overwritten.
			BytePtr packFile = (BytePtr)@file.GetPackFile(cmdPack, "allmenu9.mes", out cmd_message_data.size);
			if ((bool)packFile)
			{
				cmd_message_data.buff = new BytePtr(new byte[cmd_message_data.size]);
				Conversion.memcpy(cmd_message_data.buff, packFile, cmd_message_data.size);
			}
			packFile = (BytePtr)@file.GetPackFile(cmdPack, "mc_talk.mes", out mc_talk_message_data.size);
			if ((bool)packFile)
			{
				mc_talk_message_data.buff = new BytePtr(new byte[mc_talk_message_data.size]);
				Conversion.memcpy(mc_talk_message_data.buff, packFile, mc_talk_message_data.size);
			}
			packFile = (BytePtr)@file.GetPackFile(cmdPack, "shopmes1.mes", out cmd_shoptalk_message_data.size);
			if ((bool)packFile)
			{
				cmd_shoptalk_message_data.buff = new BytePtr(new byte[cmd_shoptalk_message_data.size]);
				Conversion.memcpy(cmd_shoptalk_message_data.buff, packFile, cmd_shoptalk_message_data.size);
			}
			// The copy is sliced from its current pos into a plain byte array, and that array
			// builds the world position header used by guidmap.
			packFile = (BytePtr)@file.GetPackFile(cmdPack, "wld2dpos.bin", out size);
			if ((bool)packFile)
			{
				BytePtr worldPosBuff = new BytePtr(new byte[size]);
				Conversion.memcpy(worldPosBuff, packFile, size);
				byte[] worldPosBytes = new byte[worldPosBuff.bytes.Length - worldPosBuff.pos];
				worldPosBuff.GetByteArray(worldPosBytes);
				guidmap.p_world_position_info_header = new WORLDPOS_INFO_HEADER(worldPosBytes);
			}
			BytePtr graphText = (BytePtr)@file.GetPackFile(cmdPack, "cmd_graph.txt", out size);
			if ((bool)graphText)
			{
				p_field_command_txtdata = menu_mes.LoadIDMessageText(null, graphText, size, true);
			}
			else
			{
				p_field_command_txtdata = null;
			}
		}
		// Runs even when the pack failed to load; the message data then keeps whatever it held
		// before.
		DqCommand.SetUpInfo(cmd_message_data);
	}

	public static void DQCommandLoad(mgCStack stack, int texture_block, int tex_num, int msgblock)
	{
		// The mode is set to off before any per-mode state is built.
		menu_info.mode = DQ_CMD.DQ_CMD_OFF;
		dq_mes.CreateMoneyMes(stack);
		// Both render infos must exist before InitDQ_MENURENDER_INFO, which dereferences
		// dq_menu_old_info.
		dq_menu_render_info = new DQ_MENURENDER_INFO();
		dq_menu_old_info = new DQ_MENURENDER_INFO();
		dq_menu_render_info.lightinfo.InitLightInfo();
		InitDQ_MENURENDER_INFO();
		DqCommand = new CDQCommandManager();
		normal_cmd._rula_map_no = new int[512];
		magic_list_info = new MAGIC_LIST_INFO();
		dq_shop.user_sell_data = new dq_shop.SHOP_USER_ITEM_DATA[396];
		for (int i = 0; i < dq_shop.user_sell_data.Length; i++)
		{
			dq_shop.user_sell_data[i] = new dq_shop.SHOP_USER_ITEM_DATA();
		}
		CMenuPartsGroupManager menuPartsMan = menu_base.GetMenuPartsMan();
		menuPartsMan.Initialize();
		menuPartsMan.SetUserStack(stack);
		CMenuPartsCtrlIF menuCtrlIF = GetMenuCtrlIF();
		menuCtrlIF.Initialize();
		menuCtrlIF.SetUserStack(stack, 128);
		CMenuEventDriven menuDriver = GetMenuDriver();
		menuDriver.Initialize();
		menuDriver.EntryEvent(touch_normal_cmd_fctbl._menu_field_event);
		mgCTextureManager texMan = mglib.mgGetTextureManager();
		if (texMan != null)
		{
			// Deletes blocks texture_block through texture_block+tex_num, capped at 12 blocks:
			// tex_num 3 deletes four blocks, tex_num 20 deletes twelve.
			for (int j = 0; j < 12 && j <= tex_num; j++)
			{
				texMan.DeleteBlock(texture_block + j);
			}
		}
		menuwin_man.Initialize();
		DQCmdArg.partytalk = false;
		DQCmdArg.endact = DQ_CMDENDACT.DQ_CMDENDACT_NONE;
		for (int k = 0; k < 8; k++)
		{
			DQCmdArg.initvol[k] = 0;
			DQCmdArg.endvol[k] = 0;
		}
		menu_mes.InitMenuCtrlMesChara();
		// Aligns the stack before LoadFontTexture allocates from it.
		stack.Align64();
		LoadMenuBasicData(false, texture_block, msgblock);
		MessageManager.LoadActionDescMsg();
		mloop.LoadFontTexture(stack, (FileBytePtr)GetCmdEnvInfo().GetScene().GetReadBufferEasy(), texture_block);	// the menu font (DQ_TEXTURE2D.MENU) and the message work texture
	}

	/// <summary>
	/// Coroutine. The mode is stored first because IsMenuCameraRotSp and the camera switch read
	/// menu_info.mode. It yields once per ModeInit step until that finishes.
	/// </summary>
	public static System.Collections.IEnumerator DQCommandInit(DQ_CMD dq_cmd_mode)
	{
		menu_info.mode = dq_cmd_mode;
		dq_mainchara.EquipListMan.LoadInit();
		menuutil.InitLoopInputKey();
		user_param.EquipSort_InitStruct();
		menuutil.DqSetMenuKeyCtrlEnv(0);
		dqCScene pScene = GetCmdEnvInfo().GetScene();
		if ((bool)pScene)
		{
			pScene.MotionBlur(0);
		}
		mos_team_arange.MonsTeamInitArg();
		dq_ctrl.PauseObjectAnimeManager(true);
		field_use_item.InitFieldItemUse();
		dq_mes.MoneyDrawSet(false);
		menu_mes.InitMenuCtrlMesChara();
		menuwin_man.Initialize();
		dq_renkin.gp_DQ_Renkin = null;
		CCameraControl camera = pScene.GetActiveCamera();
		if ((bool)camera)
		{
			// Saves the camera's rotation-cancel flags so DQCommandExit can put them back.
			menu_info.cam_ctrl_flag = camera.GetRotCameraCancel();
			if (IsMenuCameraRotSp())
			{
				dq_ctrl.InitMoveameraAssistColCheckNone();
			}
			// Shop, inn, church, casino and similar modes leave camera rotation alone; every other
			// mode disables rotation by button and back.
			switch (menu_info.mode)
			{
			case DQ_CMD.DQ_CMD_SHOP:
			case DQ_CMD.DQ_CMD_SHOP2:
			case DQ_CMD.DQ_CMD_INN:
			case DQ_CMD.DQ_CMD_CHURCH:
			case DQ_CMD.DQ_CMD_INN_1:
			case DQ_CMD.DQ_CMD_INN_2:
			case DQ_CMD.CASINO_SLOT:
			case DQ_CMD.CASINO_ROULETTE:
			case DQ_CMD.CASINO_BINGO:
			case DQ_CMD.DQ_CMD_BANK:
			case DQ_CMD.DQ_CMD_CASINO_COIN:
			case DQ_CMD.DQ_CMD_CASINO_SHOP:
			case DQ_CMD.DQ_CMD_MEDAL_QUEEN:
			case DQ_CMD.DQ_CMD_FUSION_ITEMSHOP:
			case DQ_CMD.DQ_CMD_KAKUTOUJYO:
			case DQ_CMD.DQ_CMD_SKILLSHOP:
				break;
			default:
				camera.SetRotCameraCancel(CCameraControl.RotFlag.NOT_ROT_BTN | CCameraControl.RotFlag.NOT_ROT_BACK);
				break;
			}
		}
		dq_menu_sub.Init_DQBattle_TargetFlag();
		skill_ctrl.DQMenuPPCtrlInit(-1, 0);
		if (dq_cmd_mode == DQ_CMD.DQ_CMD_BATTLE)
		{
			bool skip_to_countup = false;
			// The encounter count goes up only when the battle is not a battle load.
			if (dq_battle_cond.btlConditionMan.IsInBattleLoad())
			{
				skip_to_countup = true;
			}
			if (!skip_to_countup)
			{
				dq_main.SaveData.BattleData.AddEncountNum(1);
			}
			if (dq_battle.btlMainInfo.btl_mode == DQ_BATTLE_MODE.BATTLEROAD)
			{
				battle_cmd.DQCmdBattleMan.CallTeam(battle_cmd.DQCmdBattleMan.NowCallTeam());
			}
		}
		else
		{
			battle_cmd.DQCmdBattleMan.Initialize();
		}
		BytePtr read_buffer = default(BytePtr);
		mgCStack readMemory = pScene.GetReadMemory();
		bool red_mem = false;
		// The read buffer comes from the scene's read memory, except in the debug menu, opening
		// config and monster join modes, which get an empty pointer. The stack-mode start, end and
		// free only fetch the start address; the memory is not kept reserved.
		if ((bool)readMemory && dq_cmd_mode != DQ_CMD.DQ_CMD_DEBUGMENU && dq_cmd_mode != DQ_CMD.DQ_CMD_OPENING_CONFIG && dq_cmd_mode != DQ_CMD.DQ_CMD_MONS_JOIN)
		{
			red_mem = true;
		}
		if (red_mem)
		{
			read_buffer = readMemory.StartStackMode(2, 0, 64);
			readMemory.EndStackMode();
			readMemory.Free(read_buffer);
		}
		GetCmdEnvInfo().SetBuffer(read_buffer, 183808);
		// Battle messages are not set up in BPCTRL or MONS_JOIN mode, which matches DQCommandKey
		// skipping their step.
		if (menu_info.mode != DQ_CMD.DQ_CMD_BPCTRL && menu_info.mode != DQ_CMD.DQ_CMD_MONS_JOIN)
		{
			dq_battle.BtlMess.Initialize(0);
		}
		DqCommand.SetUpInfo(cmd_message_data);
		System.Collections.IEnumerator it = DqCommand.ModeInit(dq_cmd_mode);
		while (it.MoveNext())
		{
			yield return null;
		}
		DQCmdArg.endact = DQ_CMDENDACT.DQ_CMDENDACT_NONE;
	}

	/// <summary>
	/// Undoes DQCommandInit. It frees the load texture block (texb_load_no, one past
	/// texture_block), turns the mode off, clears the four p_value slots and restores the saved
	/// camera flags.
	/// </summary>
	public static void DQCommandExit()
	{
		CDQMes moneyMes = dq_mes.GetMoneyMes();
		if ((bool)moneyMes)
		{
			moneyMes.SetDefColorId(CMessage.COLOR_ID.WHITE);
		}
		mglib.mgGetTextureManager().DeleteBlock(GetCmdEnvInfo().texb_load_no);
		GetCmdEnvInfo().BackMem(16);
		CMenuPartsGroupManager menuPartsMan = menu_base.GetMenuPartsMan();
		menuPartsMan.Disable();
		menu_info.mode = DQ_CMD.DQ_CMD_OFF;
		dq_menu_sub.cmdwin_prev(1);
		dqCScene scene = GetCmdEnvInfo().GetScene();
		field_sub.StepFieldBlockInfo(scene, 1);
		dq_mes.MoneyDrawSet(false);
		dq_main.GetMainDrawInfo().SetBit(256, false);
		dq_ctrl.PauseObjectAnimeManager(false);
		for (int i = 0; i < 4; i++)
		{
			DQCmdArg.p_value[i] = null;
		}
		menuwin_man.Initialize();
		GetCmdEnvInfo().DeleteCmdData();
		ship_ctrl2.LightRoadBirthFuncCheck(scene);
		menuutil.DqSetMenuKeyCtrlEnv(1);
		CCameraControl activeCamera = scene.GetActiveCamera();
		if ((bool)activeCamera)
		{
			activeCamera.SetRotCameraCancel(menu_info.cam_ctrl_flag);
		}
		CUserData userData = dq_main.SaveData.UserData;
		userData.CheckPartyLine();
	}

	public static DQ_CMDLOOP DQCommandKey()
	{
		// When the command-off flag is set, it ends without stepping the handler or any manager.
		if (dq_main.GetCmdOffFlag())
		{
			return DQ_CMDLOOP.DQ_CMDLOOP_END;
		}
		int skey = 0;
		int pkey = 0;
		CMenuPartsCtrlIF menuCtrlIF = GetMenuCtrlIF();
		menuCtrlIF.Update();
		// While a clip is active, input is zeroed. Once the message clip is done, both the command
		// manager and the battle messages leave clip state together.
		if (DqCommand.IsClip())
		{
			skey = 0;
			pkey = 0;
			if (!dq_mes.CheckMessageClipNow())
			{
				DqCommand.EndClip();
				dq_battle.BtlMess.EndClip();
			}
		}
		int result = dqkeytbl[(int)menu_info.mode].Invoke(skey, pkey);
		DqCommand.Step();
		switch (menu_info.mode)
		{
		case DQ_CMD.DQ_CMD_BPCTRL:
		case DQ_CMD.DQ_CMD_MONS_JOIN:
			break;
		default:
			dq_battle.BtlMess.Step();
			break;
		}
		// The equipment list loads under the default asset group; the push and pop must stay
		// paired.
		App.assetManager.PushGroup(AssetManager.Group.Default);
		dq_mainchara.EquipListMan.LoadStep(GetCmdEnvInfo().GetScene());
		App.assetManager.PopGroup();
		return (DQ_CMDLOOP)result;
	}

	/// <summary>
	/// Draws the command manager, then the menu parts (draw before step), then puts the projection
	/// back to the active camera's FOV. RenkinKama and the map draw after that.
	/// </summary>
	public static void DQCommandDraw()
	{
		if ((int)menu_info.mode <= -1)
		{
			return;
		}
		mgCDrawManager drawMan = mglib.mgGetDrawManager();
		dqCScene scene = GetCmdEnvInfo().GetScene();
		DqCommand.Draw();
		CMenuPartsGroupManager menuPartsMan = menu_base.GetMenuPartsMan();
		if ((bool)menuPartsMan)
		{
			mgCCamera activeCamera = scene.GetActiveCamera();
			menuPartsMan.Draw();
			menuPartsMan.Step();
			drawMan.SetProjMatrixFov(activeCamera.GetFovRad());
		}
		RenkinKamaDraw();
		guidmap.GuidMapDraw();
		bool skillSeedActive = false;
		if (GetMenuDriver().IsCheckDriveEvent(menu_drive_id.eMENU_EV_ID.MENUEVID_SKILL_SEED))
		{
			skillSeedActive = true;
		}
		normal_cmd.MonsTeamArrangeDraw_E();
		field_use_item.MoriMemoDraw();
		// Battle messages are drawn outside battle mode and only while the skill seed event is not
		// driving.
		if (menu_info.mode != DQ_CMD.DQ_CMD_BATTLE && !skillSeedActive)
		{
			dq_battle.BtlMess.Draw();
		}
	}

	public static string GetEasyString(int mes_no)
	{
		return string.Empty;
	}

	public static string GetCommandString(int id)
	{
		return menu_mes.GetIDMessageText(p_field_command_txtdata, id);
	}

	/// <summary>
	/// Field command ids sit 10000 above the raw ids, so id 5 looks up 10005.
	/// </summary>
	public static string GetFieldCommandString(int id)
	{
		return menu_mes.GetIDMessageText(p_field_command_txtdata, 10000 + id);
	}

	public static string GetBtlCmdString(int id)
	{
		return GetCommandString(0 + id);
	}

	public static menu_mes.MES_CHKSTATE CheckFieldAnaState(int key_comp, int syssnd)
	{
		// A nonzero key_comp is passed as true.
		return menu_mes.CheckMessageState(DqCommand.AnalyzeMes[0], key_comp != 0, syssnd);
	}

	/// <summary>
	/// Type 1 moves the window 29 below the command window and spans to ListMes1. With cmdRect
	/// (10,20,100,200) and ListMes1 left 120, right 80, it calls Set(10,49,190,172). Other types
	/// keep the previous rect. The text starts 24 in from the left and 12 from the top.
	/// </summary>
	public static void display_analyzemes(int mes_no, int type, bool add = false)
	{
		CDQMes analyzeMes = DqCommand.AnalyzeMes[0];
		mgIRECT cmdRect = DqCommand.CommandMes.DQWinRect;
		if (type == 1)
		{
			analyzeMes.DQWinRect.Set(cmdRect.left, cmdRect.top + 29, DqCommand.ListMes1.DQWinRect.left - cmdRect.left + DqCommand.ListMes1.DQWinRect.right, cmdRect.bottom - 28);
		}
		if (type == 0)
		{
			analyzeMes.DQWinRect.Set(cmdRect.left, cmdRect.top, cmdRect.right + DqCommand.ListMes1.DQWinRect.right, cmdRect.bottom);
		}
		menu_mes.SetMesAbs(analyzeMes, analyzeMes.DQWinRect.left + 12 + 12, analyzeMes.DQWinRect.top + 12);
		if (add)
		{
			analyzeMes.MakeMesWinAdd(mes_no);
		}
		else
		{
			analyzeMes.MakeMesWinForce(mes_no);
		}
	}

	public static void InitDQ_MENURENDER_INFO()
	{
		dq_menu_old_info.lightinfo.InitLightInfo();
	}

	/// <summary>
	/// Ambient 100,100,100,128 and one directional light; the other three lights are zeroed.
	/// </summary>
	public static void Default_DQ_MENURENDER_INFO()
	{
		dq_menu_render_info.lightinfo.ambient[0] = 100f;
		dq_menu_render_info.lightinfo.ambient[1] = 100f;
		dq_menu_render_info.lightinfo.ambient[2] = 100f;
		dq_menu_render_info.lightinfo.ambient[3] = 128f;
		DirLight[] src = new DirLight[4]
		{
			new DirLight(new Vector3(0.5f, 0.5f, 0.2f), new Color(90f, 90f, 90f, 64f)),
			new DirLight(new Vector3(0f, 0f, 0f), new Color(0f, 0f, 0f, 0f)),
			new DirLight(new Vector3(0f, 0f, 0f), new Color(0f, 0f, 0f, 0f)),
			new DirLight(new Vector3(0f, 0f, 0f), new Color(0f, 0f, 0f, 0f))
		};
		Conversion.memcpy(dq_menu_render_info.lightinfo.dirlight, src);
	}

	/// <summary>
	/// Clears the saved info, then captures the current global ambient and lights so
	/// ResetRenderInfoMenu can restore them.
	/// </summary>
	public static void GetOldRenderInfoMenu()
	{
		InitDQ_MENURENDER_INFO();
		dq_menu_old_info.lightinfo.ambient = mglib.mgGetAmbient();
		mglib.mgGetLight(ref dq_menu_old_info.lightinfo.dirlight);
	}

	/// <summary>
	/// Restores the saved lights, switches back to the previous camera, then clears the saved
	/// snapshot.
	/// </summary>
	public static void ResetRenderInfoMenu()
	{
		dqCScene scene = GetCmdEnvInfo().GetScene();
		mglib.mgSetAmbient(dq_menu_old_info.lightinfo.ambient);
		mglib.mgSetLight(dq_menu_old_info.lightinfo.dirlight);
		scene.ChangeActiveCamera(scene.GetBeforeCameraID());
		InitDQ_MENURENDER_INFO();
	}

	/// <summary>
	/// Must be followed by ResetDQRenderInfo, which pops the light info saved in menu_back_light.
	/// </summary>
	public static void PresetDQRenderInfo()
	{
		mgCDrawManager drawMan = mglib.mgGetDrawManager();
		menu_back_light = drawMan.PushLightInfo(ref dq_menu_render_info.lightinfo, false);
	}

	public static void ResetDQRenderInfo()
	{
		mgCDrawManager drawMan = mglib.mgGetDrawManager();
		drawMan.PopLightInfo(menu_back_light);
	}

	public static void SetMenuViewEnv(CCamera cam)
	{
		mgCDrawManager drawMan = mglib.mgGetDrawManager();
		drawMan.SetProjMatrixFov(cam.GetFovRad());
	}

	/// <summary>
	/// After applying the defaults, the first light is dimmed to 64 and the rest are cleared. Draw
	/// bit 4 is set here and cleared when RenkinKamaStep finishes.
	/// </summary>
	public static void RenkinGamaInit(mgCStack stack, int tex_block, int num, int call)
	{
		renkin_stack.SetBuffer(stack.GetAddress(), stack.GetRemain());
		dq_renkin.gp_DQ_Renkin = new CRENKIN();
		dq_renkin.gp_DQ_Renkin.Init(renkin_stack, tex_block, num, menuwin_man, GetCmdEnvInfo().GetScene(), call);
		_ret_renkin_value = (sbyte)call;
		GetOldRenderInfoMenu();
		Default_DQ_MENURENDER_INFO();
		dq_menu_render_info.lightinfo.dirlight[0].color = new Color(64f, 64f, 64f, 64f);
		dq_menu_render_info.lightinfo.dirlight[1].color = Color.clear;
		dq_menu_render_info.lightinfo.dirlight[2].color = Color.clear;
		dq_menu_render_info.lightinfo.dirlight[3].color = Color.clear;
		dq_main.GetMainDrawInfo().SetBit(4, true);
	}

	public static int RenkinKamaStep(int skey, int pkey)
	{
		int stepResult = dq_renkin.gp_DQ_Renkin.Step(dq_main.GetSndTempStack(0));
		// Any negative step result ends the screen; a non-negative result returns 0 so it keeps
		// running.
		if (stepResult == -1 || stepResult < 0)
		{
			snd_mngr.sndStopVoice(1);
			snd_mngr.sndInitPort(SND_PORT.SP);
			dqCScene mainScene = mloop.GetMainScene();
			ResetRenderInfoMenu();
			CCamera activeCamera = mainScene.GetActiveCamera();
			mglib.mgGetDrawManager().SetProjMatrixFov(activeCamera.GetFovRad());
			dq_main.GetMainDrawInfo().SetBit(4, false);
			// When called with 0, it hands control back to the field menu and returns 1 without
			// fading in.
			if (_ret_renkin_value == 0)
			{
				menu_info.mode = DQ_CMD.DQ_CMD_FIELD;
				dq_renkin.gp_DQ_Renkin = null;
				return 1;
			}
			// m_allcancel is read before the object is released. An all-cancel exit returns 10, a
			// normal exit returns 1.
			bool m_allcancel = dq_renkin.gp_DQ_Renkin.m_allcancel;
			dq_renkin.gp_DQ_Renkin = null;
			mainScene.FadeIn(20);
			if (m_allcancel)
			{
				return 10;
			}
			return 1;
		}
		return 0;
	}

	public static void RenkinKamaDraw()
	{
		// Clearing gp_DQ_Renkin in RenkinKamaStep stops this draw; the push and pop of the light
		// info wrap it.
		if (!(bool)dq_renkin.gp_DQ_Renkin)
		{
			return;
		}
		PresetDQRenderInfo();
		dq_renkin.gp_DQ_Renkin.Draw();
		ResetDQRenderInfo();
	}

	/// <summary>
	/// Flag number is 30 + (type - 1), so a type value of 2 maps to flag 31. Without save data
	/// nothing is stored, and other types are ignored.
	/// </summary>
	public static void DqCommandCtrlEnable(DQCMD_TYPE type, bool enable)
	{
		switch (type)
		{
		case DQCMD_TYPE.RENKIN:
		case DQCMD_TYPE.SENREKI:
			if ((bool)dq_main.SaveData)
			{
				dq_main.SaveData.SetBitFlag(30 + ((int)type - 1), enable);
			}
			break;
		case DQCMD_TYPE.PARTYTALK:
			partytalk.SetPartyTalkEnable(enable ? 1 : 0);
			break;
		}
	}

	/// <summary>
	/// Reads the same flags as DqCommandCtrlEnable; returns false when there is no save data or the
	/// type is not handled.
	/// </summary>
	public static bool CheckDqCommandEnable(DQCMD_TYPE type)
	{
		switch (type)
		{
		case DQCMD_TYPE.RENKIN:
		case DQCMD_TYPE.SENREKI:
			if ((bool)dq_main.SaveData)
			{
				return dq_main.SaveData.GetBitFlag(30 + ((int)type - 1));
			}
			return false;
		case DQCMD_TYPE.PARTYTALK:
			return partytalk.GetPartyTalkEnable() != 0;
		default:
			return false;
		}
	}

	/// <summary>
	/// Shows script text 999001 in the analyze window and advances the window state;
	/// DisablePartyTalkLoop then runs as this mode's handler in dqkeytbl.
	/// </summary>
	public static void DisablePartyTalkInit()
	{
		DqCommand.AnalyzeMes[0].SetAutoLinefeedW();
		DqCommand.AnalyzeMes[0].MakeMesWin(ScriptFunc.GetScriptText(999001));
		DqCommand.WinNextState(256u, 0u, -1);
	}

	/// <summary>
	/// Returns 1 once the window level is back to 0. While the message is in state 3, button 16
	/// starts the fade-out that leads there.
	/// </summary>
	public static int DisablePartyTalkLoop(int skey, int pkey)
	{
		if (DqCommand.GetNowLv() == 0)
		{
			return 1;
		}
		if (DqCommand.AnalyzeMes[0].State() == 3)
		{
			CPadControl mainPadCtrl = mloop.GetMainPadCtrl();
			if (mainPadCtrl.Btn(16))
			{
				DqCommand.CommandFadeOut();
			}
		}
		return 0;
	}

	public static ACTION_DATA getActionData(ACTION_LIST_E action_id)
	{
		return dq_battle.monsterAI.getActionDataPtr(action_id);
	}
}
