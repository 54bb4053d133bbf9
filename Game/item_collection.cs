/*
 * Drives two menu screens, an item collection list and a recipe list, and keeps their layout
 * constants and shared state in static fields. Each frame, KeyLoopRecipe moves RecipeCmd.progress
 * through 0 (choose a list), 100 (paged two-column list) and 10 (scrolling recipe rows with timed
 * waits), and DrawLoopRecipe renders whichever state is current. InitLoopRecipe must run first,
 * because both loops read the message windows, cursor and counters it sets on RecipeCmd. The item
 * collection drawing reads item_c_mode, and get_collectred_list fills its item lists.
 * LoadMenuBGTex records the background texture number that DeleteMenuBGTex later frees.
 */
using System;
using System.Text;
using System.Collections.ObjectModel;

public static class item_collection
{
	public const int ALPHA_MAX = 128;
	public const int MBG_BIGLINE_H = 24;
	public const int MBG_SMLLINE_H = 14; // 2x7

	public const int NOTACTIVE_RGB = 64;
	public const int ITEMC_MENUBGTEXNO = 202;
	public const int ITEMC_ITEMTEXNO = 203;
	public const int I_BW = 450; // 開いているバックの横幅
	public const int I_BH = 114; // 開いているバックの高さ
	public const int P_BW = 430; // リストの行中身
	public const int I_DH = 132; // 次のリストの中身までの距離
	public const int RECIPE_Y_0 = 35; // 最初のレシピのバックのY座標
	public const int RECIPE_Y_1 = 167; // ２番目のレシピのバックのY座標
	public const int RECIPE_Y_2 = 299; // ３番目のレシピのバックのY座標
	
	public const int I_BH_ICOLE = I_BH + 8;
	/// <summary>
	/// Row pitch of the item collection list, 132 + 9 = 141, used to step entries in
	/// _draw_item_collection_string and in TOPY_CALC_ICOLE.
	/// </summary>
	public const int I_DH_ICOLE = I_DH + 9;
	
	public const int RECIPE_STRING_ID = 6000; // 錬金レシピのリストの文字列№開始部分
	/// <summary>
	/// CLIP_Y1 and CLIP_Y2 give the vertical scissor band, 24 to 428, passed to SetScissorArea;
	/// CLIP_Y2 also ends the row loops once a row starts below it.
	/// </summary>
	public const int CLIP_Y1 = 24;
	public const int CLIP_Y2 = 428;

	/// <summary>
	/// Each DrawKindSymbol call gets a fresh copy of these four values, so the callee never
	/// receives this shared array.
	/// </summary>
	public static readonly int[] DQMES_FONT_SYSTEMTEX = new[] { 26, 21, 15, 128 };
	public static readonly int RECIPE_WAIT_SELECT_FADE_TIME = menu_draw_info.DEFANIMECNT_INT(10);
	/// <summary>
	/// The move time equals the fade time, so in the SELECT_FADE draw case the alpha fade and the
	/// slide rate share one denominator and finish on the same frame.
	/// </summary>
	public static readonly int RECIPE_WAIT_SELECT_MOVE_TIME = RECIPE_WAIT_SELECT_FADE_TIME;
	public static readonly int RECIPE_WAIT_SELECT_FINISH_TIME = menu_draw_info.DEFANIMECNT_INT(5);
	public static readonly int RECIPE_WAIT_BACK_FADE_TIME = menu_draw_info.DEFANIMECNT_INT(10);
    public const int ITEMCOLLECTINO_ICON_DX = 44;
	/// <summary>
	/// Shared state read by DrawItemCollectionStringList for the sort, list type, selection, list
	/// contents and cursor.
	/// </summary>
	public static CITEM_COLLECTION item_c_mode = new CITEM_COLLECTION();

	
	public enum ITEM_DRAW_E
	{
		ITEM_DRAW_TOP,
		ITEM_DRAW_INDEX,
		ITEM_DRAW_ICON_TAG_LIST
	};
	
	public enum I_CLCT
	{
		ALL,
		WEAPON,
		ARMOR,
		SHIELD,
		HELM,
		ACCESSORY,
		ITEM,
		IMPORTANT,
		
		NUM
	};
	
	public enum MENUBG
	{
		SENREKI, MONSTER, ITEMLIST, RENKIN_RECIPE, TEAM_TECH,
	}
	
	/// <summary>
	/// Top Y of the list when row _o is the first shown: 22 - _o*141 - 15, so _o = 2 gives 7 - 282
	/// = -275.
	/// </summary>
	public static int TOPY_CALC_ICOLE(int _o)
	{
		return (22-_o*I_DH_ICOLE-15);
	}

	/// <summary>
	/// Top Y of the recipe list when row _o is at the top; KeyLoopRecipe passes p_listsel - 1, so
	/// with selection 0 this is 35 + 132 = 167, which is RECIPE_Y_1 and puts the selected row in
	/// the second slot.
	/// </summary>
	public static int TOPY_CALC(int _o)
	{
		return RECIPE_Y_0-_o* I_DH;
	}
	
	
	/// <summary>
	/// Set by LoadMenuBGTex; _menubg_texno is also the block that DeleteMenuBGTex frees.
	/// </summary>
	public static short _menubg_texno;
	public static item_collection.MENUBG _menubg_mode;

	/// <summary>
	/// Scroll offsets of the background tile pattern; once either reaches zero or more, it is
	/// pulled back by 256 or 128.
	/// </summary>
	static float pattern_x, pattern_y;
		
	
    
    public enum _RECIPE_TYPE
    {
        ALL,
        NOT,
        WEAPON,
        DRESS,
        SHIELD,
        HELM,
        ACCES,
        ITEM,
        NUM,
    };

    public enum eITEMBOARD_MODE
    {
        ITEMBOARD_NORMAL,
        ITEMBOARD_WIDE,
    };
    
	/// <summary>
	/// Returns the recipe screen to state 0, where KeyLoopRecipe waits for a choice in m_mes to
	/// pick which list to build.
	/// </summary>
	public static void GotoTopRecipe()
	{
		RecipeCmd.p_listsel = 0;
        RecipeCmd.progress = 0;
	}
	
    
	public static void DrawKindSymbol(int _item_no,int _x,int _y,int[] rgba,bool _shadow)
	{
        int tx, ty;
        // Fetches the symbol icon's texture coordinates for the item into tx and ty.
        menu_parts_utl.GetItemSymbolIconTexCoord(_item_no, out tx, out ty);
	}
	
	public static void _draw_item_collection_string(int arg_topy, int num, int[] list, int active) //引数のactiveに-1を指定する。
	{
		CMessage mes = new CMessage();

		// One message object is configured once here and reused for every row's comment window
		// below.
		mes.Init();
		mes.SetWindowMode(0);
		mes.SetDQWinCP(-1,-1);
		mes.SetDrawSpeed(0);
		mes.SetFontMode(font.FONT_MODE.SMALL);
		mes.SetGyouSpace(-4);
		mes.SetDefColorId(CMessage.COLOR_ID.BROWN);
		mes.ShippoOn(false);
		mes.SetAutoLinefeedW(450u - 30);

		CDQMenuFont fnt = new CDQMenuFont();
		string[] name_buf = { null, null, null, null };
		string[] ex_name_buf = { null, null, null, null };
		// The four party slots get converted, CapSyori-processed names, kept in ex_name_buf for
		// the equip line.
		for (int i = 0; i < 4; i++)
		{
			lang_func.ConvertNameLang(dq_main.SaveData.UserData.GetName(i), ref name_buf[i]);
			message.CapSyori(ref name_buf[i]);
			ex_name_buf[i] = name_buf[i];

		}
		CUserData userdata = dq_main.SaveData.UserData;
		CScenario scenario = dq_main.SaveData.Scenario;
		// Slots 0 and 1 always count; slots 2 and 3 count once the scenario chapter for that slot
		// reaches 10 or 14, or while that character is in the party.
		bool[] is_able_command =
		{
			true, 
			true,
			(10 <= scenario.GetChapter(2) || userdata.CheckCharaNowParty(2)),
            (14 <= scenario.GetChapter(3) || userdata.CheckCharaNowParty(3))
		};


		int lx = 30;
		int ly = arg_topy;
		GetMenuBGTex(0);

		int x2 = lx + 64;
		int y2 = ly + 50;

		int x3=lx+20;
		int y3=y2+26;
		// Rows start at arg_topy and advance 141 each; a row is skipped while it is more than one
		// pitch above the top, and the loop ends once ly passes 428.
		for (int i = 0; i < num; i++, ly += item_collection.I_DH_ICOLE)
		{
			if (CLIP_Y2 < ly) break;
			if (ly < -(I_DH_ICOLE)) continue;
			int item_no = list[i];
			int type = itemdata.IsEquipWeaponItem(item_no);
		}
		
		ly = arg_topy;
		for (int i = 0; i < num; i++, ly += item_collection.I_DH_ICOLE)
		{
			if (CLIP_Y2 < ly) break;
			if (ly < -(I_DH_ICOLE)) continue;
			int item_no=list[i];
			int[] n={DQMES_FONT_SYSTEMTEX[0],DQMES_FONT_SYSTEMTEX[1],DQMES_FONT_SYSTEMTEX[2],DQMES_FONT_SYSTEMTEX[3]};
			
			y2 = ly + 50;
			DrawKindSymbol(item_no,x2-6,y2-1,n,false);
		}
		
		
		ly = arg_topy;
        // Text drawn through fnt is clipped to Y 24..428; this loop's row bounds, 448 and -132,
        // are wider than those of the loops above.
        fnt.SetScissorArea(0, 512, CLIP_Y1, CLIP_Y2);
		for (int i = 0; i < num; i++, ly += item_collection.I_DH_ICOLE)
		{
			if(448 < ly) break;
			if (ly < -132) continue;
			int item_no = list[i];
			string string_tmp = string.Empty;
			itemdata.GetItemNameString(item_no, ref string_tmp, 5);
			int type = itemdata.IsEquipWeaponItem(item_no);
			// A nonzero type marks equipment, and bits 0..3 select the party slots that can equip
			// it.
			if (type != 0)
			{
				// 値の部分取得
				string buf_value;
                StringBuilder sb = new StringBuilder();
				string buf_value_tmp = string.Empty;
				ITEM_EFFECT_VALUE eff = itemdata.GetItemEffectiveValue(item_no);
				// Each of the four effect values is listed when positive; value 0 is also listed
				// when eff.type is 5, even if it is zero or negative, each formatted with string
				// 710 + j and followed by a space.
				for (int j = 0; j < 4; j++)
				{
					if ((0 < eff.value[j]) || ((j == 0)&&(eff.type == 5)))
					{
						menu_mes.ConvIntToStr(eff.value[j], ref buf_value_tmp, false);
						sb.AppendFormat(dq_menu.GetEasyString(710+j), buf_value_tmp);
                        sb.Append(" ");
					}
				}
                buf_value = sb.ToString();
				fnt.SetStr(buf_value);
				// Right-aligns the value text so it ends at lx + P_BW = 460, 22 below the row top.
				fnt.SetPos(lx + P_BW-fnt.GetWidth(), ly+22);
				
                fnt.Draw();

				string buf_equip = string.Empty;
				string char_nm = buf_equip;
				char_nm += string.Format(char_nm, dq_menu.GetEasyString(700));
				// Counts how many of the four slot bits are set.
				int equip_cnt = 0;
	            for (int j = 0; j < 4; j++)
	            {
	                if ((type & (1 << j)) != 0)
	                {
	                    equip_cnt++;
	                }
	            }
	            
	            // When all four slots can equip and four members are in the party, the single
	            // string 702 replaces the per-name list.
	            if ((equip_cnt == 4)&&(user_param.CheckNowPartyExistNum() == 4))
	            	char_nm += dq_menu.GetEasyString(702);
	            else
	            {
					for (int j = 0; j < 4; j++)
					{
						if (((type & (1 << j)) != 0) && (is_able_command[j] == true) && (userdata.CheckCharaNowParty(j)))
						{
							char_nm += string.Format(char_nm, "{0}, ", ex_name_buf[j]);
						}
					}
				}
			}
			// Each row's item comment opens in its own message window at x 50, 76 below the row
			// top, and is built, stepped and drawn in the same frame.
			string buf_comment = string.Empty;
			itemdata.GetItemCommentString(item_no, ref buf_comment, 1);
			
			y3 = ly + 50 + 26;
			mes.SetAbsWinXY((short)x3, (short)y3);

			mes.MakeMesWin(buf_comment);
			mes.Step();

            mes.Draw();
		}

	}
	
	/// <summary>
	/// Copies the target with no easing, so the list top jumps straight to its target position.
	/// </summary>
	public static void _drawlist_move(ref float next, out float now)
	{
		now = next;
		
	}
	
	
	/// <summary>
	/// Puts the message at Y 40 or Y 380, with the window rectangle's top 12 above the text;
	/// DrawLoopRecipe asks for the upper spot when scrn_offset is nonzero or the list is empty.
	/// </summary>
	public static void draw_syubetsu_mes(CDQMes mes,bool up_case)
	{
		if (up_case)
		{
            mes.SetAbsWinY(40);
            mes.DQWinRect.top = mes.AbsWinY - 12;
		}
		else
		{
            mes.SetAbsWinY(380);
            mes.DQWinRect.top = mes.AbsWinY - 12;
		}
		mes.DrawMes();
	}

	public static void DrawItemCollectionStringList()
	{
		CFont fnt = new CFont();
		// Header strings are 730 + sort and 620 + list type, each right-aligned to end at x 476.
		string temp_string = dq_menu.GetEasyString(730 + (int)(item_c_mode.m_sort));
		fnt.SetFontMode(font.FONT_MODE.SMALL);
		fnt.SetStr(temp_string);
		fnt.SetPos(480-fnt.GetWidth()-4, 30);
		fnt.Draw();
		
		temp_string = dq_menu.GetEasyString(620 + item_c_mode.list_type);
		fnt.SetStr(temp_string);
		fnt.SetPos(480-fnt.GetWidth()-4, 54);
		fnt.Draw();
		
		fnt.SetFontMode(font.FONT_MODE.SMALL);
		
 		const int item_list_line = 16;
		// Pages hold 16 entries: p_listsel 37 gives start 32 and end 48, and the end is clamped to
		// p_listnum.
		int max = ((item_c_mode.p_listsel)/item_list_line)*item_list_line;
		int max2 = max+item_list_line;
		if (item_c_mode.p_listnum < max2)
		{
			max2 = item_c_mode.p_listnum;
		}
		int _y = -40;
		int _y2 = -40;
		const int list_x1 = 50;
		const int list_x2 = 276;
		// Even indexes go in the column at x 50 and odd ones at x 276; starty grows by 30 after
		// each odd index, so entries pair into rows.
		int[] list_x={list_x1, list_x2};
		int starty=130;
		
		for (int i = max; i < max2; i++)
		{
			string string_temp = string.Empty;
			itemdata.GetItemNameString(item_c_mode.p_list[i], ref string_temp, 5);
			
			if (i == item_c_mode.p_listsel)
			{
				// Despite the names, _y holds the selected entry's column X and _y2 its row Y;
				// both stay -40 when the selection is not on this page.
				_y = list_x[i % 2];
				_y2 =  starty;
			}
			
			if ((i % 2) == 1)
			{
				starty += 30;
			}
		}
		
		string temp_string2;
		string[] _tmpwork = new string[2];
		// Current page is p_listsel/16 + 1 and the page count is (p_listnum - 1)/16 + 1, so 40
		// entries give 3 pages; the text is only used when the list is not empty.
		int[] _numberwork={(item_c_mode.p_listsel/item_list_line)+1,((item_c_mode.p_listnum-1)/item_list_line)+1};
		menu_mes.ConvIntToStr(_numberwork[0],_tmpwork[0],1,2, false);
		menu_mes.ConvIntToStr(_numberwork[1],_tmpwork[1],0,2, false);
		temp_string2 = string.Format("{0}/{1}",_tmpwork[0],_tmpwork[1]);
		if (0 < item_c_mode.p_listnum)
		{
			fnt.SetStr(temp_string2);
            
			if (1 < _numberwork[1])
			{
				item_collection.GetMenuBGTex(1);
			}
		}

		
		starty = 130;
		for (int i = max; i < max2; i++)
		{
			int[] n={DQMES_FONT_SYSTEMTEX[0],DQMES_FONT_SYSTEMTEX[1],DQMES_FONT_SYSTEMTEX[2],DQMES_FONT_SYSTEMTEX[3]};
			
			DrawKindSymbol(item_c_mode.p_list[i],list_x[i % 2]-2,starty,n,false);

			if ((i % 2) == 1)
			{
				starty += 30;
			}
		}
		
		starty = 130;
		for (int i = max; i < max2; i++)
		{
			if ((i % 2) == 1)
			{
				starty += 30;
			}
		}
		if (item_c_mode.m_cursor)
		{
			// The cursor sits 45 left of the selected column and 3 above its row.
			item_c_mode.m_cursor.SetPos(_y - 45, _y2-3);
			item_c_mode.m_cursor.Step();
			item_c_mode.m_cursor.Draw();
		}
	}
	
	/// <summary>
	/// Scans sort slots 0..388 and returns how many matching items are owned, writing them to list
	/// when it is not null; list_num gets the count of matching items whether owned or not, and
	/// both counts stop growing when list fills. type must lie within 0..7 to index the table.
	/// </summary>
	public static int get_collectred_list(int type, int[] list, ref int list_num, C_LISTMENU.MSORT sort)
	{
		CUserData userdata = dq_main.SaveData.UserData;
		int input_cnt = 0;
		int all_cnt = 0;

		// タイプ配列
		int[] my_type_tbl = { (int)I_CLCT.ALL, (int)I_CLCT.WEAPON, (int)I_CLCT.ARMOR, (int)I_CLCT.SHIELD, (int)I_CLCT.HELM, (int)I_CLCT.ACCESSORY, (int)I_CLCT.ITEM, (int)I_CLCT.IMPORTANT };
		int my_type = my_type_tbl[type];
		// リストにいれる
		for (int i = 0; i < 389; ++i)
		{
			int item_no = -1;
			// ID reads sort table 2 and READ reads table 0; any other sort value leaves item_no at
			// -1, so no item is listed.
			if (sort == C_LISTMENU.MSORT.ID) {
				item_no = itemdata.GetItemNoBySeitonID(i, 2);
			}
			if (sort == C_LISTMENU.MSORT.READ) {
				item_no = itemdata.GetItemNoBySeitonID(i, 0);
			}
			if (item_no < 1)
				continue;
			// 指定のタイプ
			if (type == 0)
			{
			}
			else
			{
				int item_type = itemdata.GetItemType(item_no);
				if (my_type != item_type)
					continue;
			}
			// Counted before the ownership check, so list_num includes items not yet obtained.
			all_cnt++;// 条件に合ったアイテムの数
			if (userdata.CheckBitGotItem(item_no) == 0)
				continue;
			if (list != null)
			{
				if (input_cnt >= list.Length)
				{
					break;
				}
				list[input_cnt] = item_no;
			}


			input_cnt++;

		}
		list_num = all_cnt;
		return input_cnt;

	}
	
	
	
	public static void DestroyTest()
	{
		// Both references become null, so RecipeCmd must be reassigned before any recipe routine
		// runs again.
		RecipeCmd = null;
		RecipeStack = null;
	}
	
	/// <summary>
	/// Shared state for every recipe routine: progress, selection, list, messages, cursor and wait
	/// counters.
	/// </summary>
	public static CRecipeCmd RecipeCmd = new CRecipeCmd();
	public static mgCStack RecipeStack;
	
	public enum RECIPE_DRAW_E
	{
		RECIPE_DRAW_TOP,
		RECIPE_DRAW_INDEX,
		RECIPE_DRAW_ICON_TAG_LIST
	};

	/// <summary>
	/// m_wait_type drives KeyLoopRecipe; m_wait_draw_type is the copy that DrawLoopRecipe reads to
	/// choose alpha and slide.
	/// </summary>
	public enum RECIPE_WAIT_TYPE
	{
		RECIPE_WAIT_NONE,
		RECIPE_WAIT_SELECT_FADE,
		RECIPE_WAIT_SELECT_MOVE,
		RECIPE_WAIT_SELECT_MOVEFINISH,
		RECIPE_WAIT_BACK_FADE,
	};


	public static CRenkinData _get_svrenkin()
	{
		return dq_main.SaveData.RenkinData;
	}

	/// <summary>
	/// Must run before KeyLoopRecipe and DrawLoopRecipe; it inherits the stack into RecipeStack,
	/// resets RecipeCmd, sorts by ID, takes the shared list and analyze message windows, closes the
	/// alert, places the cursor at (16, 210) and clears the waits.
	/// </summary>
	public static void InitLoopRecipe(mgCStack stack, int item_tex, int bootmode)
	{
		menuutil.MenuInheriteStack(stack, RecipeStack);

		RecipeCmd.Initialize();
		RecipeCmd.boot_mode = bootmode;
		RecipeCmd.item_texno = item_tex;
		RecipeCmd.m_sort = C_LISTMENU.MSORT.ID;
		RecipeCmd.m_type_mes = dq_menu.DqCommand.ListMes7;
		RecipeCmd.m_type_mes.SetWindowKind(message.WINDOW_KIND.BROWN);
		RecipeCmd.m_alert_mes = dq_menu.DqCommand.AnalyzeMes[0];
		RecipeCmd.m_alert_mes.CloseMesWin();
		RecipeCmd.alert = false;
		
		RecipeCmd.m_cursor = RecipeCmd.m_cursor_true;
		RecipeCmd.m_cursor.Initialize();
		RecipeCmd.m_cursor.SetTexture(null);
		RecipeCmd.m_cursor.SetDrawFlag(true);
		RecipeCmd.m_cursor.SetPos(16, 210);

		RecipeCmd.m_waitcnt = 0;
		RecipeCmd.m_wait_type = item_collection.RECIPE_WAIT_TYPE.RECIPE_WAIT_NONE;
		RecipeCmd.m_wait_draw_type = item_collection.RECIPE_WAIT_TYPE.RECIPE_WAIT_NONE;
	}
	
	public static void ExitLoopRecipe()
	{
	}

	//----------------
	public static void SetBackFadeRecipe()
	{
		// Starts the back fade: KeyLoopRecipe counts m_waitcnt down in state 10 and then returns
		// to NONE, while DrawLoopRecipe fades the other rows in and slides the selected row back.
		RecipeCmd.m_wait_draw_type = RecipeCmd.m_wait_type = item_collection.RECIPE_WAIT_TYPE.RECIPE_WAIT_BACK_FADE;
		RecipeCmd.m_waitcnt = RECIPE_WAIT_BACK_FADE_TIME;
	}
	



	/// <summary>
	/// Called once per frame and returns -2 to stay, -1 or -3 to leave, or the selected p_list
	/// entry once a recipe pick finishes its fade and finish waits.
	/// </summary>
	public static int KeyLoopRecipe()
	{
		switch(RecipeCmd.progress)
		{
		case 0:
		{
			// A successful extra-cursor move consumes the frame's input, so the button checks
			// below run only when it does nothing.
			if (RecipeCmd.m_mes.AddSelectCursor(0, 7))	// 追加カーソル移動
			{
			}
			else if (input.GamePad.Down(40960))
			{
				RecipeCmd.m_sort = (RecipeCmd.m_sort == C_LISTMENU.MSORT.ID) ? C_LISTMENU.MSORT.READ : C_LISTMENU.MSORT.ID;
			}
			else if  (menuutil.MenuPadDown(564, 0))//
			{
				// Builds the recipe list for the current choice, resets the selection and moves to
				// the paged list state.
				RecipeCmd._get_recipe_list(RecipeCmd.m_mes.GetNowSelect());
				RecipeCmd.p_listsel = 0;
				RecipeCmd.progress = 100;
			}
			else if (input.GamePad.Down(321))
			{
				return -1;
			}
			else if (input.GamePad.Down(128))
			{
				return -3;
			}
			break;//
		}
		case 100:
		{
			// ListCtrl2 handles list movement first; confirm, back and exit are checked only when
			// it reports nothing.
			if (RecipeCmd.ListCtrl2())
			{
			}
			else if (input.GamePad.Down(564))
			{
				if (0 < RecipeCmd.p_listnum)
				{
					menuutil.MenuSePlay(0);//
					RecipeCmd.progress = 10;
					// Top line is one above the selection, so the chosen recipe appears in the
					// second row slot when state 10 opens.
					RecipeCmd.p_top_line = RecipeCmd.p_listsel-1;
					RecipeCmd.m_topy = item_collection.TOPY_CALC(RecipeCmd.p_top_line);
					RecipeCmd.m_type_mes.MakeMesWin(dq_menu.GetEasyString(item_collection.RECIPE_STRING_ID + 10 + RecipeCmd.list_type));
					RecipeCmd.m_type_mes.AdjustWinRect(menu_mes.DQMES_ADJUST.CENTER, 402, 40);
					RecipeCmd.m_type_mes.DQWinRect.bottom -= 2;
				}
			}
			else if (input.GamePad.Down(321))
			{
				RecipeCmd.progress = 0;
			}
			else if (input.GamePad.Down(128))
			{
				return -3;
			}
			break;//
		}
		case 10:
		{
			// The wait type is copied for drawing each frame, before the counter changes it.
			RecipeCmd.m_wait_draw_type = RecipeCmd.m_wait_type;
			if (0 < RecipeCmd.m_waitcnt)
			{
				RecipeCmd.m_waitcnt--;
			}
			else
			{
				// Example: after confirm sets SELECT_FADE with count F, F calls count down, the
				// next switches to MOVEFINISH with count G, G more count down, and the one after
				// returns the entry, F + G + 2 calls in all.
				switch(RecipeCmd.m_wait_type)
				{
				case item_collection.RECIPE_WAIT_TYPE.RECIPE_WAIT_SELECT_FADE:
					RecipeCmd.m_wait_draw_type = RecipeCmd.m_wait_type = item_collection.RECIPE_WAIT_TYPE.RECIPE_WAIT_SELECT_MOVEFINISH;
					RecipeCmd.m_waitcnt = RECIPE_WAIT_SELECT_FINISH_TIME;
					break;
				case item_collection.RECIPE_WAIT_TYPE.RECIPE_WAIT_SELECT_MOVEFINISH:
					RecipeCmd.m_wait_type = item_collection.RECIPE_WAIT_TYPE.RECIPE_WAIT_NONE;
					return RecipeCmd.p_list[RecipeCmd.p_listsel];
				case item_collection.RECIPE_WAIT_TYPE.RECIPE_WAIT_BACK_FADE:
					RecipeCmd.m_wait_draw_type = RecipeCmd.m_wait_type = item_collection.RECIPE_WAIT_TYPE.RECIPE_WAIT_NONE;
					break;
				case item_collection.RECIPE_WAIT_TYPE.RECIPE_WAIT_NONE:
				default:
					if (RecipeCmd.alert)
					{
						// While an alert is up, the call returns -2 until the message reaches
						// state 3; it closes on the frame GetMessageOkuri is nonzero.
						if (RecipeCmd.m_alert_mes.State() != 3)
							return -2;
	
						if (menu_mes.GetMessageOkuri() != 0)
						{
							RecipeCmd.m_alert_mes.CloseMesWin();
							RecipeCmd.alert = false;
						}
					}
					else
					{
					
						if (RecipeCmd.ListCtrl())
						{
						}
						else if (input.GamePad.Down(564))
						{
							if (0 < RecipeCmd.p_listnum)
							{
								menuutil.MenuSePlay(0);//
								// Confirming in a map where IsDisableRenkin holds shows string 751
								// as an alert instead of starting the selection fade.
								if (normal_cmd.IsDisableRenkin()) // 錬金リストは見れないマップ
								{
									RecipeCmd.m_alert_mes.SetAutoLinefeedW();
									RecipeCmd.m_alert_mes.MakeMesWin(dq_menu.GetEasyString(751));
									RecipeCmd.m_alert_mes.SetWindowCloseFlg(true);
									RecipeCmd.alert = true;
									return -2;
								}
								RecipeCmd.m_wait_draw_type = RecipeCmd.m_wait_type = item_collection.RECIPE_WAIT_TYPE. RECIPE_WAIT_SELECT_FADE;
								RecipeCmd.m_waitcnt = RECIPE_WAIT_SELECT_FADE_TIME;
								return -2;
							}
							else
								return -2;
						}
						else if (input.GamePad.Down(321))
						{
							RecipeCmd.progress = 100;
						}
						else if (input.GamePad.Down(128))
						{
							return -3;
						}
					}
					break;
				}
			}
			break;//
		}
		}

		return -2;
	}
	
	public static void _draw_recipe_item(int topy,int num, int[] list, int active, int alpha = 128 /* ALPHA_MAX */) // -1:通常カーソルなし指定
	{

		mgCDrawManager dm = mglib.mgGetDrawManager();
		int x2 = 50;
		// Rows start 48 below topy and step 132; alpha blending is only enabled when alpha differs
		// from 128.
		int y2 = topy+item_collection.RECIPE_Y_0 + 13;
		mgCDrawPrim prim = dm.BeginDrawPrim();
		if (alpha != ALPHA_MAX)
		{
			prim.AlphaBlendEnable(true);
			prim.AlphaBlend(1);
		}
		prim.Bilinear(1);

		for (int i = 0; i < num; i++, y2+=item_collection.RECIPE_Y_1-item_collection.RECIPE_Y_0)
		{
			if(448 < y2) break;
			if (y2 < -(I_DH)) continue;
			
			DQ_RECIPE_INFO tgt_rcp = new DQ_RECIPE_INFO();
			RENKIN_RECIPE_INFO info = new RENKIN_RECIPE_INFO();
			RecipeCmd._get_recipe_info(list[i], ref info, out tgt_rcp);
		}
		
	}


	/// <summary>
	/// Draws each recipe's result name followed by " =" and up to three materials below it, using
	/// the same row stepping and bounds as _draw_recipe_item.
	/// </summary>
	public static void _draw_recipe_item_string(int topy, int num, int[] list, int active = 0, int alpha = 128 /* ALPHA_MAX */) // -1:通常カーソルなし指定
	{
		CDQMenuFont fnt = new CDQMenuFont();
		fnt.SetScissorArea(0, 512, CLIP_Y1, CLIP_Y2);
		int x2 = 30;
		int y2 = topy;
		const int wbase = 68 - 2;

		for (int i = 0; i < num; i++, y2 += item_collection.RECIPE_Y_1 - item_collection.RECIPE_Y_0)
		{
			if(448 < y2) break;
			if (y2 < -(I_DH)) continue;
			
			DQ_RECIPE_INFO tgt_rcp = new DQ_RECIPE_INFO();
			RENKIN_RECIPE_INFO info = new RENKIN_RECIPE_INFO();
			int item_no = RecipeCmd._get_recipe_info(list[i], ref info, out tgt_rcp);
			// A negative result from _get_recipe_info skips the row without drawing.
			if (item_no < 0)
			{
				/* Error */
				continue;
			}

			bool renkin_complete = dq_main.SaveData.RenkinData.IsCompleteRenkin(tgt_rcp.no);

			// 成功品名
			fnt.SetPos(x2 + 40, y2 + 24);
			string rnam = string.Empty;

			// The real name shows once the recipe is completed or hint level 0 is at least 2;
			// level 1 shows the hint text; otherwise the placeholder string shows.
			if (renkin_complete || (tgt_rcp && 2 <= tgt_rcp.hint_level[0])) {
				itemdata.GetItemNameString(item_no, ref rnam, 5);

			} else if (tgt_rcp && tgt_rcp.hint_level[0] == 1) {
				dq_renkin.GetRenkinHintString(tgt_rcp.hint_id[0], ref rnam);

			} else {
				rnam = MsgUtility.GetInvalidListItemString();
			}
			fnt.SetAlpha((byte)alpha);
			fnt.SetStr(rnam);
			fnt.Draw();
			int w = fnt.GetWidth();

			fnt.SetAlpha((byte)alpha);
			fnt.SetPos(x2 + 40 + w, y2 + 24);
			fnt.SetStr(" =");
			fnt.Draw();
			// Materials start at x2 + 20 + 66 = 116, 52 below the row top.
			int x1 = x2 + 20 + wbase;
			int y1 = y2 + 52;

				if (tgt_rcp)
				{
					ReadOnlyCollection<int> mat_ysa = Array.AsReadOnly(new []{ 0, 28, 0 });
					for (int j = 0; j < 3; j++)
					{
						// Materials are packed from the front, so the first one below 1 ends the
						// list.
						if (tgt_rcp.material[j] < 1)
						{
							break;	// もうない
						}

						if (0 != j)
						{
							fnt.SetPos(x1, y1);
							fnt.SetStr("+ ");
							fnt.Draw();
							x1 += fnt.GetWidth();
						}
						
						string mat = string.Empty;

						fnt.SetPos(x1, y1);

						int lv = tgt_rcp.hint_level[1 + j];
						// A material's own hint level sits at hint_level[1 + j]; levels 2 and
						// above, negative levels or a completed recipe show the real name.
						if (2 <= lv || lv < 0 || renkin_complete) {
							itemdata.GetItemNameString(tgt_rcp.material[j], ref mat, 4);

						} else if (lv == 1) {
							string hint_string = string.Empty;
							dq_renkin.GetRenkinHintString(tgt_rcp.hint_id[1 + j], ref hint_string);

							mat = hint_string;

						} else {
							if (MsgUtility.GetInvalidListItemString() != null)
								mat = MsgUtility.GetInvalidListItemString();
						}
						mat += " ";
						fnt.SetStr(mat);
						fnt.SetAlpha((byte)alpha);
						fnt.Draw();
						// Only the step after the second material adds 28, and x then resets to x2
						// + 84, so A, B and C draw as "A + B" on the first line and "+ C" on the
						// second.
						y1 += mat_ysa[j];
						x1 += fnt.GetWidth();

						if (j == 1)	// 1の次に折り返し
							x1 = x2 + 18 + wbase;

					}
				}

				

		}

	}

	/// <summary>
	/// Same paging, columns and cursor rules as DrawItemCollectionStringList, with the list type
	/// header taken from RECIPE_STRING_ID + 10.
	/// </summary>
	public static void DrawRecipeStringList()
	{
		CFont fnt = new CFont();
		string temp_string = dq_menu.GetEasyString(730 + (int)(RecipeCmd.m_sort));
		fnt.SetFontMode(font.FONT_MODE.SMALL);
		fnt.SetStr(temp_string);
		fnt.SetPos(480-fnt.GetWidth()-4, 30);
		fnt.Draw();
		
		temp_string = dq_menu.GetEasyString(RECIPE_STRING_ID + 10 + RecipeCmd.list_type);
		fnt.SetStr(temp_string);
		fnt.SetPos(480-fnt.GetWidth()-4, 54);
		fnt.Draw();
		
		fnt.SetFontMode(font.FONT_MODE.SMALL);
		
 		const int item_list_line = 16;
		int max = ((RecipeCmd.p_listsel)/item_list_line)*item_list_line;
		int max2 = max+item_list_line;
		if (RecipeCmd.p_listnum < max2)
		{
			max2 = RecipeCmd.p_listnum;
		}
		int _y = -40;
		int _y2 = -40;
		const int list_x1 = 50;
		const int list_x2 = 276;
		int[] list_x={list_x1, list_x2};
		int starty=130;
		
		for (int i = max; i < max2; i++)
		{
			RENKIN_RECIPE_INFO info = new RENKIN_RECIPE_INFO();
			DQ_RECIPE_INFO tgt_rcp = new DQ_RECIPE_INFO();
			int item_no = RecipeCmd._get_recipe_info(RecipeCmd.p_list[i], ref info, out tgt_rcp);

			if (info.complete_bit || (tgt_rcp && 2 <= tgt_rcp.hint_level[0])) {
				string string_temp = string.Empty;
				itemdata.GetItemNameString(item_no, ref string_temp, 5);

			} else if (tgt_rcp && tgt_rcp.hint_level[0] == 1) {
				string string_temp = string.Empty;
				dq_renkin.GetRenkinHintString(tgt_rcp.hint_id[0], ref string_temp);
			} else {
			}
			
			if (i == RecipeCmd.p_listsel)
			{
				_y = list_x[i % 2];
				_y2 =  starty;
			}
			
			if ((i % 2) == 1)
			{
				starty += 30;
			}
		}
		
		string temp_string2;
		string[] _tmpwork = new string[2];
		int[] _numberwork={(RecipeCmd.p_listsel/item_list_line)+1,((RecipeCmd.p_listnum-1)/item_list_line)+1};
		menu_mes.ConvIntToStr(_numberwork[0],_tmpwork[0],1,2, false);
		menu_mes.ConvIntToStr(_numberwork[1],_tmpwork[1],0,2, false);
		temp_string2 = string.Format("{0}/{1}",_tmpwork[0],_tmpwork[1]);
		if (0 < RecipeCmd.p_listnum)
		{
			fnt.SetStr(temp_string2);
            
			if (1 < _numberwork[1])
			{
			}
		}

		
		starty = 130;
		for (int i = max; i < max2; i++)
		{
			int[] n = { DQMES_FONT_SYSTEMTEX[0], DQMES_FONT_SYSTEMTEX[1], DQMES_FONT_SYSTEMTEX[2], DQMES_FONT_SYSTEMTEX[3] };
			
			RENKIN_RECIPE_INFO info = new RENKIN_RECIPE_INFO();
			DQ_RECIPE_INFO tgt_rcp = new DQ_RECIPE_INFO();
			int item_no = RecipeCmd._get_recipe_info(RecipeCmd.p_list[i], ref info, out tgt_rcp);
			
			// Only completed recipes, or those with hint level 0 of at least 2, get a kind symbol;
			// other entries get none.
			if (info.complete_bit || (tgt_rcp && 2 <= tgt_rcp.hint_level[0]))
			{
				DrawKindSymbol(item_no, list_x[i % 2] - 2, starty, n, false);
			}

			if ((i % 2) == 1)
			{
				starty += 30;
			}
		}
		
		starty = 130;
		for (int i = max; i < max2; i++)
		{
			if ((i % 2) == 1)
			{
				starty += 30;
			}
		}
		if (RecipeCmd.m_cursor)
		{
			RecipeCmd.m_cursor.SetPos(_y - 45, _y2-3);
			RecipeCmd.m_cursor.Step();
			RecipeCmd.m_cursor.Draw();
		}
	}


	public static void DrawLoopRecipe()
	{
		bool draw_mes_str = false;
		CDQMenuFont mfnt = new CDQMenuFont();
		CDQMenuFont fnt = new CDQMenuFont();
		string[] sort_str = 
		{
			dq_menu.GetEasyString(730), dq_menu.GetEasyString(731)
		};
		string temp_string = sort_str[(int)RecipeCmd.m_sort];
		int w_max = 0;
		for(int i = 0; i < 2; i++)
		{
			int _w,_h;
			fnt.CalcDrawWH(sort_str[i], out _w, out _h);
			if(w_max < _w)
				w_max = _w;
		}
		// Half the width of the wider of the two sort labels.
		w_max >>=1;
		// A nonzero boot_mode adds the background and a title string, centred at Y 54 in state 0
		// and placed at (50, 30) in state 100; the title is drawn after the list.
		if (RecipeCmd.boot_mode != 0)
		{
			if (RecipeCmd.progress == 0 || RecipeCmd.progress == 100)
			{
				DrawMenuBGTex();
				if (RecipeCmd.progress == 0)
				{
					// 一応やっておこう
					int _x = w_max + 16+2;
					if (_x < 108-34)
						_x = 108-34;

				}
				
				draw_mes_str = true;
				
				mfnt.SetStr(dq_menu.GetEasyString(RECIPE_STRING_ID+30));
				int strw = mfnt.GetWidth();
				int strx = 256-(strw>>1);
				if (RecipeCmd.progress == 0)
					mfnt.SetPos(strx, 54);
				if (RecipeCmd.progress == 100)
					mfnt.SetPos(48+2, 30);
			}
			
			
			
		}
		if (RecipeCmd.progress == 0)
		{
			if (RecipeCmd.m_mes)
			{
				RecipeCmd.m_mes.DrawMes();
				fnt.SetStr(temp_string);
				int strw = fnt.GetWidth();
				int strx = 256-(strw>>1);
				fnt.SetPos(strx, 96);
				fnt.Draw();
			}
		}
		if (RecipeCmd.progress == 100)
		{
			DrawRecipeStringList();
		}
		
		
		if (draw_mes_str)
			mfnt.Draw();
		
		if (RecipeCmd.progress == 10)
		{
			// Recipe rows are pitched 132 from m_topy; the selected row moves by offset_y and the
			// others take active_alpha.
			float next_topy = item_collection.RECIPE_Y_0 - RecipeCmd.p_top_line* I_DH;
			int scrn_offset = RecipeCmd.GetScrnOffset();
			_drawlist_move(ref next_topy, out RecipeCmd.m_topy);
			int scrl_topy = (int)RecipeCmd.m_topy;
			int offset_y = 0;
				
			int active_alpha = ALPHA_MAX;
			switch (RecipeCmd.m_wait_draw_type)
			{
			case item_collection.RECIPE_WAIT_TYPE.RECIPE_WAIT_NONE:
				break;
			case item_collection.RECIPE_WAIT_TYPE.RECIPE_WAIT_SELECT_FADE:
				// During the select fade the other rows fade from 128 to 0 while rate rises from 0
				// to 1; with scrn_offset 0 the selected row ends 2*132 = 264 lower.
				active_alpha = (int)(128 * ((float)RecipeCmd.m_waitcnt / RECIPE_WAIT_SELECT_FADE_TIME));
				float rate = 1.0f;
				rate -= (float)RecipeCmd.m_waitcnt / RECIPE_WAIT_SELECT_MOVE_TIME;
				offset_y = (int)((2-scrn_offset) * I_DH*rate);
				break;
			case item_collection.RECIPE_WAIT_TYPE.RECIPE_WAIT_SELECT_MOVEFINISH:
				float rate2 = 1.0f;
				active_alpha = 0;
				offset_y = (int)((2-scrn_offset) * I_DH*rate2);
				break;
			case item_collection.RECIPE_WAIT_TYPE.RECIPE_WAIT_BACK_FADE:
				// The back fade runs the other way: other rows fade from 0 up to 128 as the
				// selected row's offset shrinks to zero.
				active_alpha = (int)(128 * (1 - ((float)RecipeCmd.m_waitcnt / RECIPE_WAIT_BACK_FADE_TIME)));
				float rate3 = (float)RecipeCmd.m_waitcnt / RECIPE_WAIT_BACK_FADE_TIME;
				offset_y = (int)((2-scrn_offset) * I_DH*rate3);
				break;
			}
			for (int i = 0; i < RecipeCmd.p_listnum; i++, scrl_topy += item_collection.I_DH)
			{
				if (scrl_topy < -(I_DH)) continue;
				if(448 < scrl_topy) break;
				
				int scrl_topy2 = scrl_topy;
				int alpha = ALPHA_MAX;
				bool _sel = false;
				if (RecipeCmd.p_listsel == i)
				{
					_sel = true;
					scrl_topy2 += offset_y;
				}
				else
				{
					alpha = active_alpha;
				}
				DrawRecipeOne(scrl_topy2, RecipeCmd.p_list[i], _sel, alpha);
			}
			
			// The scroll bar, type message and cursor show only with no wait running and no alert
			// up; the cursor Y works out to 66 + scrn_offset*132.
			if (!RecipeCmd.alert && RecipeCmd.m_wait_draw_type == (int)item_collection.RECIPE_WAIT_TYPE.RECIPE_WAIT_NONE)
			{
				DrawMenuBGScrlBar(478, 90, 270, RecipeCmd.p_top_line, RecipeCmd.p_listnum);
				draw_syubetsu_mes(RecipeCmd.m_type_mes, scrn_offset != 0 || RecipeCmd.p_listnum < 1);
				
				if (RecipeCmd.m_cursor)
				{
					RecipeCmd.m_cursor.SetPos(10, RECIPE_Y_0 + 75 + RecipeCmd.GetScrnOffset() * I_DH-ITEMCOLLECTINO_ICON_DX);
					RecipeCmd.m_cursor.Step();
					RecipeCmd.m_cursor.Draw();
				}
			}
			RecipeCmd.m_alert_mes.DrawMes();
		}
	}
	
	/// <summary>
	/// Wraps one recipe index into a one-element list and draws it; -1 marks the selected row and
	/// int.MaxValue the others, and negative indexes are ignored.
	/// </summary>
	public static void DrawRecipeOne(int arg_topy, int recipe_index, bool is_active = true, int alpha = 128 /* ALPHA_MAX */)
	{
		if (recipe_index < 0)
		{
			/* Error */
			return;
		}
		
		int num = 1;
		int[] tmp_index = { recipe_index };
		int active;
		if (is_active)
		{
			active = -1;
		}
		else
		{
			active = int.MaxValue;
		}

		int idx = arg_topy;
		_draw_recipe_item(idx, num, tmp_index, active, alpha);
		_draw_recipe_item_string(idx, num, tmp_index, active, alpha);

	}
	
	/// <summary>
	/// Loads the frame image from menu/, then the mode's own image (MENUBG 0 has none), registers
	/// both under the same texture number and resets the directory afterwards; if a load fails,
	/// that registration is skipped.
	/// </summary>
	public static void LoadMenuBGTex(FileBytePtr read_buff, mgCStack stack, int texbno, item_collection.MENUBG mode = 0)
	{
		// 特定条件下にて背景を変更し、メモリ上のロードを行う
		_menubg_texno = (short)texbno;
		_menubg_mode = mode;

		file.ChangeDir("menu/");
		int read_size;
		if (file.LoadFile2("menu_bgfrm3.img", ref read_buff, out read_size))
		{
			menuutil.TextureMemEntry(read_buff, read_size, stack, _menubg_texno);
		}
		string[] list_name = { null, "menubg_mons.img", "menubg_item.img", "menubg_renkin.img", "menubg_tech.img" };
		if (list_name[(int)mode] != null)
		{
			if (file.LoadFile2(list_name[(int)mode], ref read_buff, out read_size))
			{
			        menuutil.TextureMemEntry(read_buff, read_size, stack, _menubg_texno);
            }
		}
		file.ChangeDir(null);
	}
	
	public static void DeleteMenuBGTex()
	{
		mgCTextureManager tm = mglib.mgGetTextureManager();
		// Frees the block registered under the number LoadMenuBGTex recorded.
		tm.DeleteBlock(_menubg_texno);
	}

	public static mgCTexture GetMenuBGTex(int id)
	{
		mgCTexture texobj = null;
		return texobj;
	}
	
	/// <summary>
	/// Callers test the returned texture before drawing from it.
	/// </summary>
	public static void DrawMenuBGTex()
	{
		mgCTexture texobj = item_collection.GetMenuBGTex(0);
		if (texobj)
		{
			DrawMenuBGTilePattern();
		}
	}
	
	public static void DrawMenuBGTilePattern()
	{
		mgCDrawManager dm = mglib.mgGetDrawManager();
		mgCTexture texobj;
		if ((texobj = item_collection.GetMenuBGTex(1)))
		{
		}
		// The pattern advances by DEFANIMECNT_FLTSPD(1) per call on each axis, wrapping by the
		// 256x128 tile size.
		pattern_x += menu_draw_info.DEFANIMECNT_FLTSPD(1);
		if(0 <= pattern_x)
			pattern_x-= 256;
		
		pattern_y += menu_draw_info.DEFANIMECNT_FLTSPD(1);
		if(0 <= pattern_y)
			pattern_y-= 128;
		
		// Tiles run 256 wide and 128 tall, in at most 14 rows and 9 columns, ending at the screen
		// height and past x 512.
		for(int y = 0; y < MBG_SMLLINE_H; y++)
		{
			float _y = pattern_y + 128*y;
			if (dm.GetScreenHeight( ) <= _y)
				break;
			for(int x = 0; x < 9; x++)
			{
				float _x = pattern_x+256*x;
				
				if(512 < _x)
					break;
			}
		}
	}
	/// <summary>
	/// The track length is a = h - 4 and b = 6 is the end cap; with more than 3 entries each entry
	/// gets a/total and the thumb spans three entries, less 12.
	/// </summary>
	public static void DrawMenuBGScrlBar(int x, int y, int h, int top, int total)
	{
		mgCTexture texobj = GetMenuBGTex(1);
		if (!texobj)
		{
			return;
		}
		int liney = h-32,_y,_h;
		int a=32 + liney -4,b;
		float p1 = 0;
		float p2 = 0;
		float size = a;
		b = 6;
		int c = (int)(size-12);
		if(3 < total)
		{
			float work = a/(float)total;
			p2 = work;
			size = p2*3;
			c = (int)(size-12);
			
			// A non-positive thumb length is folded back into the track: the per-entry step
			// becomes (a + c)/total and the length becomes 0.
			if(c <= 0)
			{
				int _a = (a + c);
				p2 = _a/(float)total;
				c = 0;
			}
			// Example: h 270 gives a 266; total 20 gives a step of 13.3 and c 27, so top 5 puts
			// the thumb at 66.5, clamped within 0..227.
			p1 = top*p2;
			if(liney <= c)
				c = (int)(size-12);
			
			if(p1 < 0)
				p1 = 0;
			
			if(p1 > a-(c+b*2))
				p1 = a-(c+b*2);
		}
	}
}
