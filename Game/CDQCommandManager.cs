/*
 * Runs the command menus: it owns a fixed set of message windows, registers them in a 16-slot
 * table that the base window manager draws from, and lends them to the shop, inn, church, bank,
 * battle and ending-save code when a menu mode starts. ModeInit branches on the current menu mode
 * to wire up that mode; Draw then draws the windows for the active mode each frame. In battle,
 * BattleNextCommand and BattlePrevCommand walk the party order to choose whose command is entered,
 * and BattleFinishCommand builds the turn's action table. CmdWndActionBegin starts a six-step
 * window slide that Step counts down and Draw plays back.
 */
using static menu_mes;

/// <summary>
/// コマンドウィンドウ管理
/// </summary>
public class CDQCommandManager : CWindowManager
{
	/// <summary>
	/// マクロ
	/// </summary>
	public const int DQMES_MAINCMD_ACTIONCNT_MAX		= 6;
	/// <summary>
	/// Sets the length of AnalyzeMes, so only AnalyzeMes[0] exists; the constructor loop and the
	/// fixed index 0 used throughout depend on this value.
	/// </summary>
	public const int DQ_CMD_ANALYZEMES_NUM = 1;

	/// <summary>
	/// メニューで利用となるメッセージのポインタ群
	/// </summary>
	public CDQMes CommandMes = new CDQMes(new NullMessageControl());
	public CDQMes CommandMes1 = new CDQMes(new NullMessageControl());
	public CDQMes ParamMes = new CDQMes(new NullMessageControl());

	public CDQMes ListMes1 = new CDQMes(new NullMessageControl());
	public CDQMes ListMes2 = new CDQMes(new NullMessageControl());
	public CDQMes ListMes3 = new CDQMes(new NullMessageControl());
	public CDQMes ListMes4 = new CDQMes(new NullMessageControl());
	public CDQMes ListMes5 = new CDQMes(new NullMessageControl());
	public CDQMes ListMes6 = new CDQMes(new NullMessageControl());

	/// <summary>
	/// Every element starts null until the constructor fills it; AnalyzeMes[0] is the shop/talk
	/// window that SetUpInfo loads from its own cached buffer.
	/// </summary>
	public CDQMes[] AnalyzeMes = new CDQMes[DQ_CMD_ANALYZEMES_NUM];
	public CDQMes ListMesSub = new CDQMes(new NullMessageControl());
	public CDQMes ListMes7 = new CDQMes(new NullMessageControl());
	public CDQMes ListMes8 = new CDQMes(new NullMessageControl());
	public CDQMes EtcMes1 = new CDQMes(new NullMessageControl());

	/// <summary>
	/// メッセージ群のリスト
	/// </summary>
	public CDQMes[] mes_list_table = new CDQMes[16];

	/// <summary>
	/// 戦闘で使用するコマンド
	/// </summary>
	public DQ_BATTLE_ALLACT[] BtlCmdTable = new DQ_BATTLE_ALLACT[4];

	/// <summary>
	/// 変数
	/// </summary>
	private bool b_move_cmd_btl;
	/// <summary>
	/// Current battle command phase (main party choice or per-character choice); BattleNextCommand
	/// sets it to PERSON and BattleFinishCommand resets it to INVALID.
	/// </summary>
	public eDQ_BTLCMD_ BattleCommandPhase;
	public eDQ_BTLCMD_ BattleCommandPhase_Prev;
	/// <summary>
	/// Index into the party order (not a member id) of the character whose command is being
	/// entered; BattleNextCommand treats a negative value as "no character chosen yet".
	/// </summary>
	public int BattleCommandNowChara;

	public DQ_FLDCMD FieldCommandMode;

	/// <summary>
	/// メインコマンドの動く範囲
	/// </summary>
	public short dqmes_maincmd_actioncnt;

	/// <summary>
	/// メインコマンドの動く方向
	/// </summary>
	public short dqmes_maincmd_movedir;

	/// <summary>
	/// Parsed once from the shop talk data in SetUpInfo and reused on later calls, so that data is
	/// parsed only on the first call.
	/// </summary>
	private CMsgString[] analyzeMes0Str;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CDQCommandManager()
	{ 
		// Fills the AnalyzeMes slots before Initialize runs, because Initialize reads
		// AnalyzeMes[0] into slot 8 of the message table.
		for (int i=0; i<CDQCommandManager.DQ_CMD_ANALYZEMES_NUM; i++)
		{
			AnalyzeMes[i] = new CDQMes(new NullMessageControl());
		}
		// These placeholder objects are replaced at once: Initialize nulls every slot and refills
		// slots 0–13 from the named fields.
		for (int i = 0; i < mes_list_table.Length; i++)
		{
			mes_list_table[i] = new CDQMes(new NullMessageControl());
		}
		Initialize();
	}
	/// <summary>
	/// メニューパラメータから必要なテーブルを作成
	/// </summary>
	/// <param name="info">メッセージテキスト情報</param>
	public void SetUpInfo(MES_TEXT_INFO info)
	{
		// Clears the base manager's clip state before the windows are pointed at the new text
		// buffer.
		InitClipInfo();

		byte[] msgBuff = info.buff.PeekBytePtr(info.size).bytes;
		// Every window in the table shares this one common message buffer.
		MessageManager.SetCommonMsgBuff(msgBuff);

		// The loop stops at the first slot that tests false. After Initialize, slots 14 and 15 are
		// null, so at most slots 0–13 are reset; it stops at slot 9 when the money window is null.
		for (int i = 0; mes_list_table[i]; i++)
		{
			mes_list_table[i].InitDQMes();
			mes_list_table[i].SetBuff(MessageManager.GetCommonMsg());
		}

		// The shop talk text is parsed only once; later calls reuse analyzeMes0Str.
		if (analyzeMes0Str == null)
		{
			msgBuff = dq_menu.cmd_shoptalk_message_data.buff.PeekBytePtr(dq_menu.cmd_shoptalk_message_data.size).bytes;
			analyzeMes0Str = MessageManager.SetBuff(msgBuff);
		}
		AnalyzeMes[0].SetBuff(analyzeMes0Str);
		AnalyzeMes[0].Preset(0);
		TalkMsgManager.SetMsgBuff();
	}
	/// <summary>
	/// コマンドを終了させる
	/// </summary>
	public void CommandFadeOut(){
		// Steps the base window state back by 16; the second argument is ignored by this class's
		// WinPrevState.
		WinPrevState(16,0);
	}
	/// <summary>
	/// コマンドが終了しているかのチェック
	/// </summary>
	public bool CommandFadeCheck()
	{
		// The command windows count as closed once draw level 1 reaches zero, which is what
		// CommandFadeOut drives toward.
		return DrawLevel[1] == 0;
	}
	/// <summary>
	/// 戦闘中にキャンセルキー押したときのキャンセルメッセージを表示
	/// </summary>
	public void CancelCommandFadeOut(){
	}
	public void CancelCommandFadeOutOFF(){
	}
	/// <summary>
	/// タスクから呼び出される場合のステップ
	/// </summary>
	public void Step()
	{
		// One call is one frame of the window slide: the counter set to 6 by CmdWndActionBegin
		// falls to 0 after six calls and then stays there.
		if (0 < dqmes_maincmd_actioncnt)
		{
			dqmes_maincmd_actioncnt--;
		}
	}
	/// <summary>
	/// コマンドメニュー描画
	/// </summary>
	public void Draw()
	{
		// Both shop modes return here, before the battle slide and the window drawing below, so
		// nothing from this class is drawn in them.
		if (dq_menu.menu_info.mode == DQ_CMD.DQ_CMD_SHOP)
		{
			return;
		}
		if (dq_menu.menu_info.mode == DQ_CMD.DQ_CMD_SHOP2)
		{
			return;
		}

		// Nothing is drawn while a used item has switched every menu off.
		if (field_use_item.CheckUseFieldItemBit(field_use_item.MENU_ITEMUSE_ALLOFF))
		{
			return;
		}

		CDQMes mes = null;
		// The battle slide runs only while CmdWndActionBegin has set b_move_cmd_btl.
		if (dq_menu.menu_info.mode == DQ_CMD.DQ_CMD_BATTLE)
		{
			CMenuPartsGroupManager pman = menu_base.GetMenuPartsMan();
			if (b_move_cmd_btl)
			{
				if (0 < dqmes_maincmd_actioncnt)
				{
					// Offset and fade are linear in the remaining count, with integer division for
					// the offset: count 6 gives diffx 84 and alpha 1.0, count 3 gives 42 and 0.5,
					// and count 1 gives 14 and about 0.17.
					float diffx = ((dqmes_maincmd_actioncnt * 84) / CDQCommandManager.DQMES_MAINCMD_ACTIONCNT_MAX);
					float alpha = dqmes_maincmd_actioncnt / (float)(CDQCommandManager.DQMES_MAINCMD_ACTIONCNT_MAX);
					// Direction 0 slides the animation window right from x = -75 (count 6) toward
					// x = 9; it stops at -5 on the last drawn step.
					if (dqmes_maincmd_movedir == 0)
					{
						pman.SetPos(eMPTS_UNIQUE_ID.MUID_FRM_BTL_ANIM_WINDOW, 9 - diffx, 299);
					}
					else if (dqmes_maincmd_movedir == 1)
					{
						// Direction 1 slides the animation window up from y = 383 toward 299.
						// Meanwhile the character command window moves left from x = 9 (count 6)
						// to -61 (count 1) and fades out with alpha.
						pman.SetPos(eMPTS_UNIQUE_ID.MUID_FRM_BTL_ANIM_WINDOW, 9, (299 + diffx));
						pman.SetPos(eMPTS_UNIQUE_ID.MUID_FRM_BTL_CHR_CMD_WINDOW, (9 - (84 - diffx)), 299);
						pman.SetAlpha(eMPTS_UNIQUE_ID.MUID_FRM_BTL_CHR_CMD_WINDOW, alpha);
					}
				}
				else
				{
					// When the count reaches zero, the slide ends: the animation parts are hidden
					// and the character command window is restored at (9, 299) at full opacity,
					// with the cursor that CmdWndActionBegin hid shown again.
					b_move_cmd_btl = false;
					pman.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_ANIM_WINDOW, false, true);
					pman.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_LIST_ANIM, false, true);
					pman.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_CHR_CMD_WINDOW, true, true);
					pman.SetPos(eMPTS_UNIQUE_ID.MUID_FRM_BTL_CHR_CMD_WINDOW, 9, 299);
					pman.SetAlpha(eMPTS_UNIQUE_ID.MUID_FRM_BTL_CHR_CMD_WINDOW, 1f);
					
					int fw = 0,x;
					// With fw fixed at 0, x is always 105; the same calculation appears in the
					// battle setup methods.
					x = 105 - (fw / 2);
					pman.SetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_CHR_CMD1, 0, x, 25);
					pman.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_CHR_CMD1, true, false);

					pman.SetVisibility(eMPTS_UNIQUE_ID.MUID_BTL_CURSOR0, true, true);
				}
			}
		}

		switch (dq_menu.menu_info.mode)
		{
		// Only the party-talk-disabled mode draws windows from this class. Each window is drawn
		// only if the window manager reports it as drawable.
		case DQ_CMD.DQ_CMD_PARTYTALK_DISABLE:
			if (dq_menu.menuwin_man.CheckDrawMes(dq_mes.GetMoneyMes()))
			{
				dq_mes.MoneyDraw();
			}
		
			if (dq_menu.menuwin_man.CheckDrawMes(CommandMes))
			{
				mes = CommandMes;
				mes.DrawMes();
			}
			if (dq_menu.menuwin_man.CheckDrawMes(ParamMes))
			{
				ParamMes.DrawMes();
			}
			// Stays -1 when ListMes1 is not drawn this frame; it feeds the level-14 redraw below.
			int hitoashi_win_cur_cnt = -1;
			if (dq_menu.menuwin_man.CheckDrawMes(ListMes1))
			{
				ListMes1.DrawMes();
				hitoashi_win_cur_cnt = ListMes1.NowCursorTime;
			}
			if (dq_menu.menuwin_man.CheckDrawMes(ListMes2))
			{
				ListMes2.DrawMes();
			}
			// EtcMes1 is drawn only together with ListMes4, and before it, both in yellow.
			if (dq_menu.menuwin_man.CheckDrawMes(ListMes4))
			{
				if (dq_menu.menuwin_man.CheckDrawMes(EtcMes1))
				{
					EtcMes1.DrawDQMes(CMessage.COLOR_ID.YELLOW);
				}
				ListMes4.DrawDQMes(CMessage.COLOR_ID.YELLOW);
			}
			if (dq_menu.menuwin_man.CheckDrawMes(ListMes3))
			{
				ListMes3.DrawMes();
			}
			if (dq_menu.menuwin_man.CheckDrawMes(ListMes5))
			{
				ListMes5.DrawMes();
			}
			if (dq_menu.menuwin_man.CheckDrawMes(ListMes6))
			{
				ListMes6.DrawMes();
			}
			// At draw level 14, ListMes1 is drawn again with its cursor timer one step back,
			// wrapping below 0 to 15. For example, a timer of 0 gives 15, and an undrawn ListMes1
			// (-1) gives -2, which also becomes 15.
			if (this.CheckDrawMesLevel(14))
			{
				ListMes1.NowCursorTime = (short)(hitoashi_win_cur_cnt - 1);
				if (ListMes1.NowCursorTime < 0)
				{
				  ListMes1.NowCursorTime = 15;
				}
				ListMes1.DrawMes();
			}
			if (dq_menu.menuwin_man.CheckDrawMes(ListMesSub))
			{
				ListMesSub.DrawMes();
			}
			if (dq_menu.menuwin_man.CheckDrawMes(ListMes7))
			{
				ListMes7.DrawMes();
			}
			if (dq_menu.menuwin_man.CheckDrawMes(ListMes8))
			{
				ListMes8.DrawMes();
			}
			if (dq_menu.menuwin_man.CheckDrawMes(AnalyzeMes[0]))
			{
				AnalyzeMes[0].DrawMes();
			}
			break;
		}

		switch (dq_menu.menu_info.mode)
		{
		// Draws the alchemy pot screen after the windows; it is not covered by the early returns
		// for the shop modes.
		case DQ_CMD.DQ_CMD_RENKIN_GAMA:
			dq_menu.RenkinKamaDraw();
			break;
		}
	}
	/// <summary>
	/// フェードアウト関連
	/// </summary>
	/// <param name="prev_num">戻るスレッド</param>
	public void WinPrevState(int prev_num = 1, int cursor_clip_after = 0)
	{
		// Passes only prev_num to the base manager, so cursor_clip_after has no effect here.
		base.WinPrevState(prev_num);
	}

	/// <summary>
	/// メニュー変更時に毎回呼ばれます。
	/// </summary>
	/// <param name="code">処理種別</param>
	/// <param name="bit"></param>
	public void ResetMesInfo(int code, int bit)
	{
		// bit selects table slots (bit i for slot i) and code selects the actions: 1 resets
		// message parameters and 2 clears the selection cursor to -1. For example, code 3 with bit
		// 0x5 does both to slots 0 and 2 (CommandMes and ListMes1). Like SetUpInfo, the loop ends
		// at the first null slot.
		for (int i = 0; mes_list_table[i]; i++)
		{
			if ((bit & (1 << i)) != 0)
			{
				if ((code & 1) != 0)
				{
					mes_list_table[i].ResetMesParam();
				}
				if ((code & 2) != 0)
				{
					mes_list_table[i].SetSelectCursor(-1);
				}
			}
		}
	}

	/// <summary>
	/// Being an iterator, this body runs only as the returned enumerator is advanced. Only the
	/// casino branch yields, one frame at a time, until its GUI scene has loaded. The branches
	/// below test dq_menu.menu_info.mode rather than the mode parameter.
	/// </summary>
	public System.Collections.IEnumerator ModeInit(DQ_CMD mode)
	{
		// Cancels any running window slide so that a new menu never starts mid-animation.
		dqmes_maincmd_actioncnt = 0;
		dqmes_maincmd_movedir = 0;
		DQCMDENV_INFO pCmdEnv = dq_menu.GetCmdEnvInfo();
		dqCScene pScene = pCmdEnv.GetScene();
		dq_menu.CmdEventInfo.Init();

		for (int i = 0; i < 16; i++)
		{
			// Unlike SetUpInfo, this loop checks all 16 slots and skips the null ones rather than
			// stopping at them.
			if (mes_list_table[i])
			{
				mes_list_table[i].SetAutoLinefeedW(0);
			}
		}
		if (dq_mes.GetMoneyMes() != null)
		{
			dq_mes.GetMoneyMes().SetDefColorId(CMessage.COLOR_ID.WHITE);
		}

		CMenuPartsCtrlIF pMenuIF = dq_menu.GetMenuCtrlIF();
		CMenuEventDriven pMenuDrive = dq_menu.GetMenuDriver();
		CMenuPartsGroupManager pPman = menu_base.GetMenuPartsMan();

		// Parts above the base layer are released before the new mode adds its own.
		if (pPman)
		{
			pPman.ReleaseGroupLayer(eMPARTS_LAYER.MPTS_LAYER_BASE, eRELEASE_LAYERMODE_.RELEASE_LAYER_OVER);
		}

		switch (dq_menu.menu_info.mode)
		{
		case DQ_CMD.DQ_CMD_OFF:
			break;

		case DQ_CMD.DQ_CMD_FIELD:
			pCmdEnv.StkClear();
			pMenuIF.SetBaseKeyTbl(touch_normal_cmd_fctbl._mkey_field_main, pPman);
			pMenuDrive.EntryEvent(touch_normal_cmd_fctbl._menu_field_event);
			// The field and SENREKI_BOOT branches use the same key table and event list, and
			// differ only in the value passed to Drive (3 here, 4 there).
			pMenuDrive.Drive(3, true);
			dq_menu.DQCmdArg.partytalk = false;

			dq_menu.MenuDefaultMotion();
			break;
		case DQ_CMD.DQ_CMD_BATTLE:
			// The battle windows bind message objects to part ids here. BattleCommandInit_Sub
			// later fetches them back by the same ids, so this branch must run before the main
			// battle command phase starts.
			pPman.Enable();
			pPman.ReleaseGroupLayer(eMPARTS_LAYER.MPTS_LAYER_BASE, eRELEASE_LAYERMODE_.RELEASE_LAYER_OVER);
			pPman.SetIndexEntry(menu_parts_tbl._menu_parts_btl_status, eMPARTS_LAYER.MPTS_LAYER_EXT, false, false);
			pPman.SetIndexEntry(menu_parts_tbl._menu_parts_btl_control, eMPARTS_LAYER.MPTS_LAYER_EXT, false, false);
			pPman.UpdateFrameRelation();

			pPman.AssignMessCls(eMPTS_UNIQUE_ID.MUID_FRM_BTL_TALKMES, dq_menu.DqCommand.AnalyzeMes[0]);
			//戦闘中の選択
			pPman.AssignMessCls2(eMPTS_UNIQUE_ID.MUID_FRM_BTL_COMMENT2, dq_menu.DqCommand.ListMes1);
			//戦闘中の選択
			pPman.AssignMessCls2(eMPTS_UNIQUE_ID.MUID_FRM_BTL_COMMENT3, dq_menu.DqCommand.ListMes2);

			pPman.AssignMessCls(eMPTS_UNIQUE_ID.MUID_FRM_BTL_TAIKEN_MESS, dq_menu.DqCommand.ListMes3);

			dq_menuwin.BtlFontPrimInit();
			dq_menuwin.BtlCursorPrimInit();
			// Clears the slide flag so that Draw plays no leftover window animation on the first
			// battle turn.
			b_move_cmd_btl = false;

			dq_menuwin.SetChrStatusWindow();
			battle_cmd.DQCommandBattleTurnInit(false);
			break;

		case DQ_CMD.DQ_CMD_AREA_MAP:
		case DQ_CMD.DQ_CMD_WORLD_MAP:
		case DQ_CMD.DQ_CMD_WORLD_MAP_EVENT:
			// The default menu motion is skipped when IsBird_2 is true; the guide map is set up in
			// every map mode either way.
			if (worldview_2.IsBird_2()) {
			}
			else {
				dq_menu.MenuDefaultMotion();
			}
			guidmap.InitGuidMap(pScene, pCmdEnv.getStack(), pCmdEnv.ext_cmd_texno);
			break;

		case DQ_CMD.DQ_CMD_SHOP:
		case DQ_CMD.DQ_CMD_SHOP2:
			dq_menu.menuwin_man.InitClipInfo();
			dq_menu.MenuDefaultMotion();
			// initvol[0] carries the shop id; the shop module reaches these windows through
			// shop_menu_info and never creates its own.
			dq_shop.shop_menu_info.id = (short)dq_menu.DQCmdArg.initvol[0];
			dq_shop.shop_menu_info.pMiseMes = AnalyzeMes[0];
			dq_shop.shop_menu_info.pCmdMes = CommandMes;
			dq_shop.shop_menu_info.pYesNoMes = ListMes4;
			dq_shop.shop_menu_info.pSyojiMes = ListMes2;
			dq_shop.shop_menu_info.pListSubMes = EtcMes1;
			dq_shop.shop_menu_info.pListMes = ListMes1;
			dq_shop.shop_menu_info.pHukuroMes = ListMes3;
			dq_shop.shop_menu_info.pMes[0] = ListMes5;
			dq_shop.shop_menu_info.pMes[1] = ListMes7;
			dq_shop.shop_menu_info.pMes[2] = ListMes8;
			shop_cmd.DQShopInit2();
			break;
		
		case DQ_CMD.DQ_CMD_INN:
		case DQ_CMD.DQ_CMD_INN_1:
			{
				dq_menu.menuwin_man.Initialize();
				dq_menu.menuwin_man.InitClipInfo();
				dq_menu.MenuDefaultMotion();
				dq_shop.shop_menu_info.id = (short)dq_menu.DQCmdArg.initvol[0];
				// initvol[1] is read and clamped to at least 0; initvol[2] names the NPC whose
				// character is attached at the end of ModeInit.
				int se_id_inn = dq_menu.DQCmdArg.initvol[1];
				if (se_id_inn < 0)
				{
					se_id_inn = 0;
				}
				dq_main.LastTalkNPCID = (short)dq_menu.DQCmdArg.initvol[2];
				dq_shop.shop_menu_info.now_mode = 0;
				dq_shop.shop_menu_info.next_mode = 0;
				// DQ_CMD_INN starts with next mode 1 and DQ_CMD_INN_1 with 0; the number of people
				// is taken from the scene's current time band.
				if( dq_menu.menu_info.mode == DQ_CMD.DQ_CMD_INN) {
					dq_shop.shop_menu_info.next_mode = 1;
				}
				dq_mes.MoneyDrawSet(true);
				dq_shop.shop_menu_info.people = (short)(pScene.GetNowTimeBand());
			}
			break;

		case DQ_CMD.DQ_CMD_INN_2:
			{
				// The trailing null marks the end of the window list passed to AssignClipDQMes.
				CDQMes[] _inn_mestbl = { ListMes1, AnalyzeMes[0], dq_mes.GetMoneyMes(), null };
				dq_menu.menuwin_man.Initialize();
				
				dq_menu.MenuDefaultMotion();
				// This inn variant starts directly in shop mode 52, fades the scene out, and
				// advances the window state by 6 itself.
				dq_shop.shop_menu_info.now_mode = 52;
				pScene.FadeOut(1, 0.0f, 0.0f, 0.0f, true);
				dq_shop.shop_menu_info.pCmdMes     = ListMes1;
				dq_shop.shop_menu_info.pMiseMes    = AnalyzeMes[0];
				dq_shop.shop_menu_info.pMiseMes.SetAnalyzeMode();

				dq_main.LastTalkNPCID = (short)dq_menu.DQCmdArg.initvol[2];
				int se_id_inn = dq_menu.DQCmdArg.initvol[1];
				if (se_id_inn < 0) {
					se_id_inn = 0;
				}
				
				dq_menu.menuwin_man.AssignClipDQMes(_inn_mestbl);
				dq_menu.menuwin_man.WinNextState(6, 0);
			}
			break;

		case DQ_CMD.DQ_CMD_BPCTRL:
			dq_menu.menuwin_man.InitClipInfo();
			skill_ctrl.DQMenuPPCtrlInit(dq_menu.DQCmdArg.initvol[0], dq_menu.DQCmdArg.initvol[1]);
			break;

		case DQ_CMD.DQ_CMD_CHURCH:
			dq_menu.menuwin_man.InitClipInfo();
			dq_menu.MenuDefaultMotion();
			dq_church.CHURCH_MENU_ARG carg = new dq_church.CHURCH_MENU_ARG();
			carg.mes[0] = CommandMes;
			carg.mes[1] = ListMes1;
			carg.mes[2] = ListMes2;
			carg.mes[3] = AnalyzeMes[0];
			carg.mes[4] = ListMes3;
			carg.mes[5] = ListMes4;
			carg.mes[6] = null;
			dq_church.ChurchMenuInit(carg);
			break;

		case DQ_CMD.CASINO_SLOT:
		case DQ_CMD.CASINO_ROULETTE:
		case DQ_CMD.CASINO_BINGO:
			{
				// Switches the main loop to casino mode and shows a loading screen while the
				// chosen game's GUI scene loads. The mode picks both the casino game type and the
				// GUI scene.
				dq_main.MainLoopMode = LM.LM_DQ_CASINO;
				dq_main.BeginLoadingThread(300);
				casino.CSL csl = casino.CSL.NONE;
				App.GUIScene gui = App.GUIScene.None;
				CasinoGameInfo csinfo;
				switch (dq_menu.menu_info.mode)
				{
				case DQ_CMD.CASINO_SLOT: csl = casino.CSL.SLOT; gui = App.GUIScene.Slot; break;
				case DQ_CMD.CASINO_ROULETTE: csl = casino.CSL.ROULETTE; gui = App.GUIScene.Roulette; break;
				case DQ_CMD.CASINO_BINGO: csl = casino.CSL.BINGO; gui = App.GUIScene.Bingo; break;
				}
				menuutil.DqSetMenuKeyCtrlEnv(1);
				// initvol[0] and initvol[1] carry the slot type and the bingo type into the casino
				// setup.
				csinfo.m_slot_type = dq_menu.DQCmdArg.initvol[0];
				csinfo.m_bingo_type = dq_menu.DQCmdArg.initvol[1];
				casino.InitCasinoGame(csl, csinfo);
				App.LoadGUIScene(gui);
				while (!App.isLoadedGUI) yield return null;
				mloop.GetMainScene().FadeIn(10);
				dq_main.EndLoadingThread();
			}
			break;

		case DQ_CMD.DQ_CMD_BANK:
			dq_menu.menuwin_man.InitClipInfo();
			dq_menu.MenuDefaultMotion();
			dq_shop.shop_menu_info.id = (short)dq_menu.DQCmdArg.initvol[0];
			dq_shop.shop_menu_info.now_mode = 0;
			dq_shop.shop_menu_info.next_mode = 0;
			dq_shop.shop_menu_info.pMiseMes = AnalyzeMes[0];
			dq_shop.shop_menu_info.pCmdMes = CommandMes;
			dq_shop.shop_menu_info.pYesNoMes = ListMes4;
			dq_shop.DQBankInit();
			break;

		case DQ_CMD.DQ_CMD_CASINO_SHOP:
			dq_menu.menuwin_man.InitClipInfo();
			dq_shop.shop_menu_info.id = (short)dq_menu.DQCmdArg.initvol[0];
			dq_shop.shop_menu_info.pMiseMes = AnalyzeMes[0];
			dq_shop.shop_menu_info.pCmdMes = CommandMes;
			dq_shop.shop_menu_info.pYesNoMes = ListMes4;
			dq_shop.shop_menu_info.pListMes = ListMes1;
			dq_shop.shop_menu_info.pListSubMes = EtcMes1;
			dq_shop.shop_menu_info.pSyojiMes = ListMes2;
			dq_shop.shop_menu_info.pHukuroMes = ListMes3;
			dq_shop.shop_menu_info.pMes[0] = ListMes5;
			dq_shop.shop_menu_info.pMes[1] = ListMes7;
			dq_shop.shop_menu_info.pMes[2] = ListMes8;
			shop_cmd.DQShopInit2();
			break;

		case DQ_CMD.DQ_CMD_CASINO_COIN:
		case DQ_CMD.DQ_CMD_FUSION_ITEMSHOP:
			dq_menu.menuwin_man.InitClipInfo();
			dq_shop.shop_menu_info.id = (short)dq_menu.DQCmdArg.initvol[0];
			dq_shop.shop_menu_info.now_mode = 0;
			dq_shop.shop_menu_info.pMiseMes = AnalyzeMes[0];
			dq_shop.shop_menu_info.pCmdMes = CommandMes;
			dq_shop.shop_menu_info.pYesNoMes = ListMes4;
			dq_shop.shop_menu_info.pListMes = ListMes1;
			dq_shop.shop_menu_info.pListSubMes = EtcMes1;
			dq_shop.shop_menu_info.pSyojiMes = ListMes2;
			dq_shop.shop_menu_info.pHukuroMes = ListMes3;
			dq_shop.shop_menu_info.pMes[0] = ListMes5;
			dq_shop.shop_menu_info.pMes[1] = ListMes7;
			// The coin and fusion item shop modes share the window wiring above and differ only in
			// which sell setup they call.
			if (dq_menu.menu_info.mode == DQ_CMD.DQ_CMD_CASINO_COIN)
			{
				dq_shop.CasinoCoinSellInit();
			}
			if (dq_menu.menu_info.mode == DQ_CMD.DQ_CMD_FUSION_ITEMSHOP)
			{
				dq_shop.InitFusionItemSellSystem();
			}
			break;

		case DQ_CMD.DQ_CMD_MEDAL_QUEEN:
			dq_menu.menuwin_man.InitClipInfo();
			dq_shop.shop_menu_info.pMiseMes = AnalyzeMes[0];
			dq_shop.InitMedalExchangeQueen();
			break;

		case DQ_CMD.DQ_CMD_DEBUGMENU:
			{
				dq_menu.menuwin_man.InitClipInfo();
				CDQMes dbg_cmdmes = CommandMes;
				// The debug menu forces the command window open at (50, 40) with its cursor on the
				// first entry and its size fitted to the cursor, then advances the window state by
				// 1.
				dbg_cmdmes.MakeMesWinForce(30010);
				menu_mes.SetMesAbs(dbg_cmdmes, 50, 40);
				dbg_cmdmes.SetSelectCursor(0);
				dbg_cmdmes.AdjustWinRect(DQMES_ADJUST.CURSOR);
				WinNextState(1, 0);
			}
			break;

		case DQ_CMD.DQ_CMD_MONS_JOIN:
			break;

		case DQ_CMD.DQ_CMD_NAMEREGI:
			{
				dq_menu.menuwin_man.InitClipInfo();
				string p_nameregi = null;
				// These are the limits used when initvol[0] is 0 (team name: 18 characters, 32
				// bytes). initvol[0] of 1 switches to the user's name with 8 and 16. Any other
				// value keeps 18/32 with a null name.
				int nameregi_len = 18;
				int nameregi_maxbyte = 32;
				if (dq_menu.DQCmdArg.initvol[0] == 0)
				{
					p_nameregi = dq_main.SaveData.MonsterTeam.GetTeamNamePtr(dq_menu.DQCmdArg.initvol[1]);
					nameregi_len = 18;
					nameregi_maxbyte = 32;
				}
				if (dq_menu.DQCmdArg.initvol[0] == 1)
				{
					p_nameregi = dq_main.SaveData.UserData.GetNamePtr(0);
					nameregi_len = 8;
					nameregi_maxbyte = 16;
				}
				nameregi.DqNameRegistInit(pCmdEnv.getStack(), ref p_nameregi, nameregi_len, nameregi_maxbyte);
			}
			break;
		case DQ_CMD.DQ_CMD_RENKIN_GAMA:
			dq_menu.RenkinGamaInit(pCmdEnv.getStack(), pCmdEnv.ext_cmd_texno, 7, dq_menu.DQCmdArg.initvol[0]);
			break;

		case DQ_CMD.DQ_CMD_KAKUTOUJYO:
			dq_menu.menuwin_man.InitClipInfo();
			mos_team_arange.MonsTeamRankInit(pCmdEnv.getStack());
			break;

		case DQ_CMD.DQ_CMD_ENDING_SAVE:
			{
				// Sets the map-jump destination to the map found by name, with no sub map.
				dq_mapjump.SetMainMapNo(dq_mapinfo.SearchMapNo("c03i02"));
				dq_mapjump.SetSubMapNo( -1);
				
				DQ_FUNCINIT_ARG mc_arg = new DQ_FUNCINIT_ARG();
				mc_arg.mes[0] = CommandMes;
				mc_arg.mes[1] = ListMes1;
				mc_arg.mes[2] = AnalyzeMes[0];
				mc_arg.mes[3] = ListMes2;
				mc_arg.mes[4] = null;
				// The talk window (mes[2]) reads from the ending talk message data, not from the
				// common buffer.
				mc_arg.mes[2].SetBuff(dq_menu.mc_talk_message_data.buff.bytes);
				CDqSaveData pSv = dq_main.SaveData;
				CDqSaveData pPreSv = dq_main.PrvSaveData;
				// Bit flag 66 is set at the end of this block, so the statistics below are
				// recorded only the first time this mode runs on a save.
				if (!pSv.GetBitFlag(66)){
					CUserData pUser = pSv.UserData;
					CSaveBattleData pSbd = pSv.BattleData;
					pUser.SetBitGotItem(373, 1);

					BTL_SCORE_TENSION tInfo = new BTL_SCORE_TENSION();
					float tensionR = pSbd.GetTensionInfo(tInfo);
					// These are 22 statistics in a fixed order; their positions map directly to
					// short flags 60–81 below. Index 16 is a placeholder that the item loop
					// replaces.
					int []value_table = new int[]{
						pUser.GetLevel(0,1),
						pUser.GetLevel(1,1),
						pUser.GetLevel(2,1),
						pUser.GetLevel(3,1),
						pUser.GetHp(0,GETUSER_PARAM.GETUSER_PARAM_MAX),
						pSbd.GetEscapeNum(),
						pSbd.GetAllDeadNum(),
						(int)pSbd.GetFieldWalkDistance(CSaveBattleData.FIELD_WALK_DISTANCE_TYPE.TOAL),
						pSbd.AddOdokasitaNum(0),
						(int)tInfo.child,
						(int)tensionR,
						pSbd.GetKillNum(),
						(int)(mloop.GetPlayTimeSec()+pSv.PlayTimeSec),
						pSv.GetShortFlag(41),
						tInfo.btlend_tame,
						pUser.IsHaveItem(291),
						0,
						pSv.GetShortFlag(29),
						pSv.GetShortFlag(30),
						pSv.GetSmallMedal(),
						pSv.GetShortFlag(32),
						pSv.GetShortFlag(31)
					};
					value_table[16] = 0;
					// Counts owned items among ids 1–388 that exist and have a positive sort id in
					// category 2; the total becomes statistic 16.
					for(int i = 1;i < 389;i++){
						if(itemdata.IsExistItem(i) == 0){
							continue;
						}
						if(itemdata.GetItemSeitonID(i,2) <= 0){
							continue;
						}
						if(0 < pUser.IsHaveItem(i)){
							value_table[16]++;
						}
					}
					// Each value is clamped to 0–65535 before being stored as a short. Values
					// above 32767 keep their 16-bit pattern; for example, 65535 is stored as -1.
					for(int i = 0;i < 22;i++){
						if(value_table[i] < 0){
							value_table[i] = 0;
						}
						if(65535 <= value_table[i]){
							value_table[i] = 65535;
						}
						pSv.SetShortFlag( 60 +i,
							(short)value_table[i]);
					}
					
					// Stores the death counts of members 0–3 into short flags 83–86.
					for(int i = 0;i < 4;i++){
						pSv.SetShortFlag( 83 + i,
							(short)pSbd.GetDeadCount(i));
					}
					btl_savedata.SetBtlFlag(0,5,pUser.Money);
					btl_savedata.SetBtlFlag(0,6,pUser.BankMoney);
					btl_savedata.SetBtlFlag(0,7,(int)pSbd.GetBtlScoreNum(CSaveBattleData.BTL_SCORE.GOLD));
					btl_savedata.SetBtlFlag(0,8,(int)pUser.AddExp(0,0));
					btl_savedata.SetBtlFlag(0,9,pSv.CasinoData.Coin);
					// The play time stored here adds the previous save's play time, while
					// value_table index 12 uses the current save's.
					btl_savedata.SetBtlFlag(0,10,(int)(mloop.GetPlayTimeSec()+pPreSv.PlayTimeSec));
					btl_savedata.SetBtlFlag(0,11,pSbd.m_battle_escape_none_dead_num);
					btl_savedata.SetBtlFlag(0,12,pSbd.GetEncountNum());
					btl_savedata.SetBtlFlag(0,13,(int)(pSbd.GetFieldWalkDistance(CSaveBattleData.FIELD_WALK_DISTANCE_TYPE.PLAYER)));
					btl_savedata.SetBtlFlag(0,14,pSbd.GetKillNum());
					
					btl_savedata.SetDummyBtlFlag(4,4,(int)pSbd.GetBattleMoney());
					btl_savedata.SetDummyBtlFlag(4,5,(int)tInfo.child);
					btl_savedata.SetDummyBtlFlag(4,0,pSbd.GetEscapeNum());
					btl_savedata.SetDummyBtlFlag(4,1,pSbd.GetAllDeadNum());
					btl_savedata.SetDummyBtlFlag(4,2,pSbd.odokasu_nige_num);
					btl_savedata.SetDummyBtlFlag(4,3,pSbd.GetViectoryNum());
					btl_savedata.SetDummyBtlFlag(4,6,tInfo.btlend_tame);
					DMG_PERFORMANCE dmginfo = pSbd.GetDmgPerformance();
					btl_savedata.SetDummyBtlFlag(4,7,dmginfo.max);
					btl_savedata.SetDummyBtlFlag(4,8,dmginfo.id);
					btl_savedata.SetDummyBtlFlag(4,9,pPreSv.GetShortFlag(39));
					
					pSv.SetBitFlag( 66, true);
				}

				pScene.CloseStreamBGM(eSTRM_SYNC_MODE.STRM_SYNC_IDLE, false);
				// Once the table has been assigned, AssignClipDQMes reads mc_arg.mes until its
				// null entry.
				AnalyzeMes[0].SetAutoLinefeedW();
				dq_menu.menuwin_man.Initialize();
				dq_menu.menuwin_man.AssignClipDQMes(mc_arg.mes);
			}
			break;

		case DQ_CMD.DQ_CMD_SKILLSHOP:
			dq_shop.shop_menu_info.pMiseMes = AnalyzeMes[0];
			dq_shop.shop_menu_info.pCmdMes = CommandMes;
			dq_shop.shop_menu_info.pListMes = ListMes1;
			dq_shop.shop_menu_info.pListSubMes = EtcMes1;
			dq_shop.shop_menu_info.pYesNoMes = ListMes4;
			// The skill shop presets the talk window to entry 0 before its own setup runs.
			dq_shop.shop_menu_info.pMiseMes.Preset(0);
			skill_ctrl.SkillShipInit();
			break;

		case DQ_CMD.DQ_CMD_SENREKI_BOOT:
			//戻る
			pMenuIF.SetBaseKeyTbl(touch_normal_cmd_fctbl._mkey_field_main, pPman);
			dq_menu.GetMenuDriver().EntryEvent(touch_normal_cmd_fctbl._menu_field_event);
			dq_menu.GetMenuDriver().Drive(4, true);
			break;
		case DQ_CMD.DQ_CMD_PARTYTALK_DISABLE:
			dq_menu.DisablePartyTalkInit();
			break;
		}

		// Mode setup is done. Scene messages are switched off for modes that talk to an NPC, and
		// the menu is bound to the character with LastTalkNPCID, which only the inn branches set
		// in this method.
		switch (dq_menu.menu_info.mode)
		{
		case DQ_CMD.DQ_CMD_SHOP:
		case DQ_CMD.DQ_CMD_SHOP2:
		case DQ_CMD.DQ_CMD_INN:
		case DQ_CMD.DQ_CMD_CHURCH:
		case DQ_CMD.DQ_CMD_INN_1:
		case DQ_CMD.DQ_CMD_INN_2:
		case DQ_CMD.DQ_CMD_BANK:
		case DQ_CMD.DQ_CMD_CASINO_COIN:
		case DQ_CMD.DQ_CMD_CASINO_SHOP:
		case DQ_CMD.DQ_CMD_MEDAL_QUEEN:
		case DQ_CMD.DQ_CMD_FUSION_ITEMSHOP:
		case DQ_CMD.DQ_CMD_KAKUTOUJYO:
		case DQ_CMD.DQ_CMD_SKILLSHOP:
			
			menu_mes.scene_message_off(pScene);
			menu_mes.AssignMenuCtrlMesChara(pScene.GetCharacter(dq_main.LastTalkNPCID));
			break;
		}
		yield break;
	}
	/// <summary>
	/// 作戦コマンドの開始処理
	/// </summary>
	public void BattleCommandInit_Sub(eDQ_BTLCMD_ mode)
	{
		CMenuPartsGroupManager pman = menu_base.GetMenuPartsMan();

		switch (mode)
		{
		// Rebuilds the four party-wide choices on every entry into the main phase. Slot 1 becomes
		// the team-back command whenever a team is currently called.
		case eDQ_BTLCMD_.DQ_BTLCMD_MAIN:
			InitClipInfo();
			BtlCmdTable[0] = DQ_BATTLE_ALLACT.DQ_BATTLE_ALLACT_ATTACK;
			BtlCmdTable[1] = DQ_BATTLE_ALLACT.DQ_BATTLE_ALLACT_ESCAPE;
			BtlCmdTable[2] = DQ_BATTLE_ALLACT.DQ_BATTLE_ALLACT_THREATEN;
			BtlCmdTable[3] = DQ_BATTLE_ALLACT.DQ_BATTLE_ALLACT_TACTICS;

			pman.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_STATUS_CONTROL, true, true);
			// The windows part is first hidden and then shown, with the second flag differing
			// between the two calls.
			pman.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_WINDOWS, false, true);
			pman.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_WINDOWS, true, false);
			//パーティ全員行動をさせるか選択
			pman.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_START_CMD_WINDOW, true, true);
			pman.SyncPositionFont(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_START_CMD1, 0, eMPTS_UNIQUE_ID.MUID_BTL_CURSOR0, -35, -3);

			//キャラクター
			CDQMes talkmes = pman.GetAssignMessCls(eMPTS_UNIQUE_ID.MUID_FRM_BTL_TALKMES);
			talkmes.SetWindowMode(0);
			talkmes.DQWinCP[0] = -1;
			talkmes.DQWinCP[1] = -1;
			talkmes.SetAutoLinefeedW();

			CDQMes comment2 = pman.GetAssignMessCls2(eMPTS_UNIQUE_ID.MUID_FRM_BTL_COMMENT2);
			comment2.SetWindowMode(0);
			comment2.DQWinCP[0] = -1;
			comment2.DQWinCP[1] = -1;
			// Both comment windows use a fixed font width of 20.
			comment2.FontW = 20;

			CDQMes comment3 = pman.GetAssignMessCls2(eMPTS_UNIQUE_ID.MUID_FRM_BTL_COMMENT3);
			comment3.SetWindowMode(0);
			comment3.DQWinCP[0] = -1;
			comment3.DQWinCP[1] = -1;
			comment3.FontW = 20;

			CDQMes taikenmes = pman.GetAssignMessCls(eMPTS_UNIQUE_ID.MUID_FRM_BTL_TAIKEN_MESS);
			taikenmes.SetWindowMode(0);
			taikenmes.DQWinCP[0] = -1;
			taikenmes.DQWinCP[1] = -1;
			taikenmes.SetAutoLinefeedW();

			if (battle_cmd.DQCmdBattleMan.IsNowTeamCalled())
			{
				BtlCmdTable[1] = DQ_BATTLE_ALLACT.DQ_BATTLE_ALLACT_TEAMBACK;
				if (dq_battle_cond.btlConditionMan.BattleLoadInMyTeam())
				{
				}
			}
			break;

		// The per-character phase resets the clip info, places the command font, and aligns the
		// second font with cursor 0. It then rebuilds the target info and the enemy list for the
		// current character.
		case eDQ_BTLCMD_.DQ_BTLCMD_PERSON:
			InitClipInfo();
			int fw = 0, x;	//1文字幅
			x = 105 - (fw / 2);
			pman.SetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_CHR_CMD1, 0, x, 25);
			pman.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_CHR_CMD1, true, false);
			pman.SyncPositionFont(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_CHR_CMD2, 0, eMPTS_UNIQUE_ID.MUID_BTL_CURSOR0, -35, -3);
			
			dq_menu_sub.UpdateCmdTargetInfo();
			dq_menu_sub.MakeMesEnemyList();
			break;
		}
	}

	/// <summary>
	/// ひとつ前の行動に戻る
	/// </summary>
	public void BattlePrevCommand()
	{
		CMenuPartsGroupManager pman = menu_base.GetMenuPartsMan();

		// Steps back first, so the scan starts one index before the current character.
		BattleCommandNowChara--;
		int i;
		int AFK = -1;
		CUserData pUser = dq_main.SaveData.UserData;
		// Walks backward through the party order to the nearest member that exists, has at least 1
		// HP, has tactics MAKASERU and can act. For example, from index 2 with the member at index
		// 1 dead, the scan stops at index 0.
		for (i = BattleCommandNowChara; i >= 0; i--)
		{
			int memberid = pUser.GetPartyOrder(i);
			BTL_CHARA_INFO pInfo = dq_battle.btlChrMan.GetCharaInfoPtrScene(memberid);
			if (!pInfo) continue;
			if (pInfo.GetHp() < 1) continue;
			if (pUser.GetTactics(memberid) != (int)PLAYER_AI_TYPE.MAKASERU) continue;
			if (!pInfo.CanAction(true)) continue;

			// Going back to member 0 cancels any team call already chosen.
			if (memberid == 0)
			{
				battle_cmd.DQCmdBattleMan.CancelCallTeam();
			}

			BattleCommandNowChara = i;
			AFK = BattleCommandNowChara;
			break;
		}


		// When no earlier member qualifies, the flow returns to the party-wide main choice,
		// starting from index 0.
		if (AFK < 0)
		{
			BattleCommandNowChara = 0;
			BattleCommandPhase = eDQ_BTLCMD_.DQ_BTLCMD_MAIN;
			BattleCommandInit_Sub(eDQ_BTLCMD_.DQ_BTLCMD_MAIN);
		}
		else
		{
			// Mode 1 slides the command window in from below before the previous character's
			// commands are shown again.
			CmdWndActionBegin(1);
			BattleCommandInit_Sub(eDQ_BTLCMD_.DQ_BTLCMD_PERSON);
			int fw = 0, x;	//1文字幅
			x = 105 - (fw / 2);
			pman.SetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_CHR_CMD1, 0, x, 25);
			pman.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_CHR_CMD1, true, false);
		}
	}
	/// <summary>
	/// 1ユニットにコマンドを設定し、次のユニットの作戦選択に移る
	/// </summary>
	public int BattleNextCommand()
	{
		bool f = false;
		// Saves the phase being left before this method switches to the per-character phase.
		BattleCommandPhase_Prev = BattleCommandPhase;
		BattleCommandPhase = eDQ_BTLCMD_.DQ_BTLCMD_PERSON;
		// f records whether a character was already selected. Starting from -1 moves to index 0
		// without the slide-out animation, while any later step plays it.
		if (0 <= BattleCommandNowChara)
		{
                f = true;
		}

		BattleCommandNowChara++;
		int i;
		int AFK = -1;
		CUserData pUser = dq_main.SaveData.UserData;
		// Scans forward through the members currently in the party. Members whose tactics are not
		// MAKASERU get that tactic copied into their battle AI and are skipped, so only MAKASERU
		// members wait for input.
		for (i = BattleCommandNowChara; i < user_param.CheckNowPartyExistNum(); i++)
		{
			int memberid = pUser.GetPartyOrder(i);//memberid = ｲﾝﾃﾞｯｸｽ
			BTL_CHARA_INFO pInfo = dq_battle.btlChrMan.GetCharaInfoPtrScene(memberid);
			if (!pInfo) continue;
			if (!pUser.CheckCharaNowParty(memberid)) continue;
			if (pInfo.GetHp() <= 0) continue;
			if (pUser.GetTactics(memberid) != (int)PLAYER_AI_TYPE.MAKASERU)
			{
				// 自動戦闘の場合
				pInfo.ai_params.playerAIType = (PLAYER_AI_TYPE)pUser.GetTactics(memberid);
				continue;
			}
			if (!pInfo.CanAction(true))
			{
				UIDebug.Log(string.Format("not input  {0}\n", memberid));
				continue;
			}

			BattleCommandNowChara = i;
			AFK = BattleCommandNowChara;
			break;
		}
		

		// Returns 1 once no members are left to input, after flagging that command selection is
		// complete; otherwise it returns 0 with the next character's commands set up.
		if (AFK < 0)
		{
			dq_menu.CmdEventInfo.btlcmd_select = true;
			return 1;
		}

		if (f)
		{
			// Mode 0 slides the previous character's window out before the next character's
			// commands are shown.
			CmdWndActionBegin(0);
		}
		//キャラ名とｺﾏﾝﾄﾞ表示
		BattleCommandInit_Sub(eDQ_BTLCMD_.DQ_BTLCMD_PERSON);

		return 0;
	}
	/// <summary>
	/// 作戦の決定が完了したから、立ち回りをコールすべき
	/// </summary>
	public DQ_CMDLOOP BattleFinishCommand()
	{
		dq_menu_sub.Init_DQBattle_TargetFlag();
		
		// The event battle with group EV_BTL_PORUKU ends the turn here, before any team call or
		// action table is built.
		if (dq_ctrl_ext.IsRunEventBattle())
		{
			EV_BTL event_monster_group = dq_ctrl_ext.GetEventBattleMonsterGroupID();
			if (event_monster_group == EV_BTL.EV_BTL_PORUKU)
			{
				return DQ_CMDLOOP.DQ_CMDLOOP_TURN_END_EVENT;
			}
		}
		int i;
		
		// Each of the four scene characters that chose TEAM_CALL triggers a call of the currently
		// selected team.
		for (i = 0; i < 4; i++)
		{
			BTL_CHARA_INFO pInfo = dq_battle.btlChrMan.GetCharaInfoPtrScene(i);

			if (pInfo && (pInfo.ai_params.action_id == ACTION_LIST_E.TEAM_CALL))
			{

				battle_cmd.DQCmdBattleMan.CallTeam(battle_cmd.DQCmdBattleMan.NowCallTeam());
			}

		}

		btl_playdata.InitDQActionTable();

		// During a battle load, the action mode is changed after the table is reset and before it
		// is built.
		if (dq_battle_cond.btlConditionMan.IsInBattleLoad())
		{
			btl_playdata.ChangeDQActionMode(4, 25);
		}

		dq_dat_def.RESERVED_RESULT_E ce = dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_UNKNOWN;

		btl_playdata.MakeDQActionTable(ce);

		// Both phases become INVALID, so the next turn starts with no phase history.
		BattleCommandPhase_Prev = eDQ_BTLCMD_.DQ_BTLCMD_INVALID;
		BattleCommandPhase = eDQ_BTLCMD_.DQ_BTLCMD_INVALID;

		return DQ_CMDLOOP.DQ_CMDLOOP_TURN_END;

	}

	/// <summary>
	/// ラストコマンド用の移動チェック
	/// </summary>
	public bool IsNowCmdMove()
	{
		// True for as long as the window slide started by CmdWndActionBegin still has steps left.
		return (0 < dqmes_maincmd_actioncnt);
	}

	//戦闘時のコマンドウィンドウの開閉
	//mode==0 : 隠れる
	//mode==1 : 出現
	public void CmdWndActionBegin(int mode)
	{
		CMenuPartsGroupManager pman = menu_base.GetMenuPartsMan();
		int x;
		// The animation window and its fonts are reset to the resting layout first: a title at
		// (105, 25) and a two-column grid at x 30/113 and y 55/80/105.
		pman.SetPos(eMPTS_UNIQUE_ID.MUID_FRM_BTL_ANIM_WINDOW, 9, 299);
		pman.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_ANIM_WINDOW, true, true);
		pman.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_LIST_ANIM, true, true);

		int fw = 0;
		x = 105 - (fw / 2);
		pman.SetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_ANIM1, 0, x, 25);
		pman.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_ANIM1, true, false);

		pman.SetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_ANIM2, 0, 30, 55);
		pman.SetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_ANIM3, 0, 113, 55);
		pman.SetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_ANIM4, 0, 30, 80);
		pman.SetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_ANIM5, 0, 113, 80);
		pman.SetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_ANIM6, 0, 30, 105);
		pman.SetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_ANIM7, 0, 113, 105);
		// Starts the slide at 6 steps; Step counts it down and Draw turns each remaining count
		// into a position and alpha.
		dqmes_maincmd_actioncnt = CDQCommandManager.DQMES_MAINCMD_ACTIONCNT_MAX;


		//見えない状態にしている
		if (mode == 0)
		{
			// Mode 0 starts the animation window one window width to the left (x = -75) and hides
			// the character command window during the slide.
			dqmes_maincmd_movedir = 0;
			//ウィンドウサイズ分外によせる
			pman.SetPos(eMPTS_UNIQUE_ID.MUID_FRM_BTL_ANIM_WINDOW, -75, 299);
			pman.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_CHR_CMD_WINDOW, false, true);
		}
		//移動先に見えるようにしている
		if (mode == 1)
		{
			// Mode 1 starts the animation window 84 pixels below its rest position (y = 383).
			// Other modes keep (9, 299) but still start the count.
			dqmes_maincmd_movedir = 1;
			//ウィンドウサイズ分したによせる
			pman.SetPos(eMPTS_UNIQUE_ID.MUID_FRM_BTL_ANIM_WINDOW, 9, 383);
		}
		b_move_cmd_btl = true;

		// The cursor stays hidden until Draw finishes the slide and shows it again.
		pman.SetVisibility(eMPTS_UNIQUE_ID.MUID_BTL_CURSOR0, false, true);
	}
	/// <summary>
	/// シザー機能を解除する．
	/// </summary>
	public void ScissorOff()
	{
	}
	/// <summary>
	/// 引数からウィンドウマネージャの設定
	/// </summary>
	public override void Initialize()
	{
		// The base state is reset first; the constructor also relies on this method to build the
		// message table.
		base.Initialize();
		dqmes_maincmd_actioncnt = 0;
		dqmes_maincmd_movedir = 0;
		int i = 0;
		for (; i < 16; i++)
		{
			// Slots 14 and 15 stay null; the loops in SetUpInfo and ResetMesInfo use the first
			// null slot as their end.
			mes_list_table[i] = null;
		}
		mes_list_table[0] = CommandMes;
		mes_list_table[1] = ParamMes;
		mes_list_table[2] = ListMes1;
		mes_list_table[3] = ListMes2;
		mes_list_table[4] = ListMes3;
		mes_list_table[5] = ListMes4;
		mes_list_table[6] = ListMes5;
		mes_list_table[7] = ListMes6;
		mes_list_table[8] = AnalyzeMes[0];
		// Slot 9 holds the shared money window, which may be null; a null here also ends the loops
		// in SetUpInfo and ResetMesInfo at slot 9.
		mes_list_table[9] = dq_mes.GetMoneyMes();
		mes_list_table[10] = EtcMes1;
		mes_list_table[11] = ListMesSub;
		mes_list_table[12] = ListMes7;
		mes_list_table[13] = ListMes8;
		for (i = 0; i < 16; i++)
		{
			// The base manager's pMessage slots mirror the table, with null where the table has no
			// window.
			pMessage[i] = null;
			if (mes_list_table[i])
			{
				pMessage[i] = mes_list_table[i];
			}
		}
		assign_mode = 1;
		b_move_cmd_btl = false;
	}
}
