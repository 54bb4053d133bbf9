/*
 * Battle and field menu helpers: paged cursor movement, battle target selection, enemy-name list
 * text, item cursor checks, and the tactics and sound-configuration menus. UpdateCmdTargetInfo
 * rebuilds a ring of living monsters from a fixed node pool, and GetNowSelectTarget,
 * CheckAutoBtlRange, MakeMesEnemyList and MakeEnemyGroupList all read it, so each of them calls it
 * (or relies on a prior call) before use. The tactics and config menus are step machines driven by
 * static progress fields and are meant to be called once per frame. Sound settings are edited in
 * the cof_* working fields and only written back to the system save on confirm.
 */
using Debug = cpp.Debug;
public static class dq_menu_sub
{
	public const int LISTNUM = 8;

	/// <summary>
	/// One flag per battle scene slot, indexed by a character's scene_id minus 128;
	/// GetNowSelectTarget sets them and Init_DQBattle_TargetFlag clears them all.
	/// </summary>
	public static bool[] DQBattle_TargetFlag = new bool[16];

	/// <summary>
	/// Pool of 32 ring nodes that UpdateCmdTargetInfo links into a circular doubly linked list of
	/// living monsters; node 0 is always the ring's head.
	/// </summary>
	public static dq_menu_sub.BTL_SEL_INFO[] btl_sel_info = new dq_menu_sub.BTL_SEL_INFO[32];

	/// <summary>
	/// Number of groups filled into btl_sel_grp and btl_sel_num; only groups with at least one
	/// living member are counted, so every entry below this count is non-empty.
	/// </summary>
	public static int btl_grp_num = 0;

	/// <summary>
	/// Per-group arrays holding references to the same node objects as btl_sel_info, so writes
	/// through either view are seen by the other.
	/// </summary>
	public static dq_menu_sub.BTL_SEL_INFO[][] btl_sel_grp = new dq_menu_sub.BTL_SEL_INFO[4][];

	/// <summary>
	/// Living-member count for each filled group, parallel to btl_sel_grp.
	/// </summary>
	public static int[] btl_sel_num = new int[4];

	/// <summary>
	/// Currently chosen target (group, range, list_id) read by both MakeEnemyGroupList overloads.
	/// </summary>
	public static dq_menu_sub.SEL_MONSTER_INFO sel_monster_info;

	/// <summary>
	/// Step of menu_tactics_chng_key: 0 chooses a party member, 100 chooses a tactic, 200 forces a
	/// redraw of the party list.
	/// </summary>
	public static short tactics_chng_progress = 0;

	/// <summary>
	/// Step of menu_cofig_key: 0 is the top list, 100 and 200 are the two sub-windows chosen from
	/// it.
	/// </summary>
	public static int config_progress = 0;

	/// <summary>
	/// Member chosen in step 0 of the tactics menu; 4 stands for the whole party, as
	/// ChangeBtlTactics expects.
	/// </summary>
	private static int now_ctrl_tactics_id;

	public static string[] enemy_name = new string[4];

	public static string[] enemy_num = new string[4];

	public static int sound_cof_mode;

	public static int cof_bgm_vol;

	public static int cof_se_vol;

	public static int cof_stereo;

	public static int cof_voice;

	/// <summary>
	/// Tests flag 1 of the item through IsCheckItemBit; ITEMONLY looks at the item alone, while
	/// PLAYER also requires unit_id to be nonzero, so unit 0 never reports true.
	/// </summary>
	public static bool IsCheckItemCurse(dq_menu_sub.CHK_CURSE type, int unit_id, int item_no)
	{
		switch (type)
		{
		case dq_menu_sub.CHK_CURSE.ITEMONLY:
			if (itemdata.IsCheckItemBit(item_no, 1) != 0)
			{
				return true;
			}
			break;
		case dq_menu_sub.CHK_CURSE.PLAYER:
			if (itemdata.IsCheckItemBit(item_no, 1) != 0 && unit_id != 0)
			{
				return true;
			}
			break;
		}
		return false;
	}

	/// <summary>
	/// Pad-driven version of _menu_page_select: moves the cursor within a page of one_page rows and
	/// flips pages with wrap-around, keeping the cursor on a real entry. Returns bit 1 when the row
	/// changed and bit 2 when the page changed; both now_s and now_p are updated in place.
	/// </summary>
	public static int _menu_page_select_2(ref int now_s, ref int now_p, int one_page, int total)
	{
		// Index of the last page; for example total 13 and one_page 8 give 12 / 8 = 1, so pages 0
		// and 1. The clamp keeps an empty list on page 0.
		int lastPage = (total - 1) / one_page;
		if (lastPage < 0)
		{
			lastPage = 0;
		}
		int sel = now_s;
		int delta = 0;
		int rangeMin = 0;
		int rangeMax = one_page - 1;
		// On a short last page the key-loop check must stop at the last real row: with total 13,
		// one_page 8 and now_p 1, rangeMax becomes 13 - 8 - 1 = 4.
		int index = (now_p + 1) * one_page - 1;
		if (total <= index)
		{
			rangeMax = total - now_p * one_page - 1;
			UIDebug.Log(string.Format("{0},{1},{2}", total, index, rangeMax));
		}
		if (menuutil.CheckKeyDown(4096))
		{
			if (!menuutil.check_keyinput_loop_stop(4096, sel, -1, rangeMin, rangeMax))
			{
				delta--;
			}
		}
		if (menuutil.CheckKeyDown(16384))
		{
			if (!menuutil.check_keyinput_loop_stop(16384, sel, 1, rangeMin, rangeMax))
			{
				delta++;
			}
		}
		sel += delta;
		// Row movement wraps inside the page first; the check below then pulls it back onto a real
		// entry if the page is short.
		if (sel < 0)
		{
			sel = one_page - 1;
		}
		if (one_page - 1 < sel)
		{
			sel = 0;
		}
		index = now_p * one_page + sel;
		// Past the end of a short page: moving forward wraps to row 0, moving backward lands on
		// the last real row. With total 13 on page 1, going back from row 0 gives row 7 here, then
		// 13 - 8 - 1 = 4.
		if (total <= index)
		{
			if (0 < delta)
			{
				sel = 0;
			}
			else
			{
				sel = total - now_p * one_page - 1;
			}
		}
		int prevPage = now_p;
		rangeMin = 0;
		rangeMax = lastPage;
		if (menuutil.CheckKeyDown(32768))
		{
			now_p--;
		}
		if (menuutil.CheckKeyDown(8192))
		{
			now_p++;
		}
		// Page changes wrap both ways between 0 and lastPage; the row is not re-clamped after a
		// page change.
		if (now_p < 0)
		{
			now_p = lastPage;
		}
		else if (lastPage < now_p)
		{
			now_p = 0;
		}
		int result = 0;
		if (now_s != sel)
		{
			result |= 1;
		}
		if (prevPage != now_p)
		{
			result |= 2;
		}
		now_s = sel;
		return result;
	}

	/// <summary>
	/// Same row and page logic as _menu_page_select_2, but driven by key_ctrl bits instead of the
	/// pad: bit 1 decrements the row, bit 2 increments it, bit 4 decrements the page, bit 8
	/// increments it.
	/// </summary>
	public static int _menu_page_select(int key_ctrl, ref int now_s, ref int now_p, int one_page, int total)
	{
		int lastPage = (total - 1) / one_page;
		if (lastPage < 0)
		{
			lastPage = 0;
		}
		int sel = now_s;
		int delta = 0;
		if ((key_ctrl & 1) != 0)
		{
			delta--;
		}
		if ((key_ctrl & 2) != 0)
		{
			delta++;
		}
		sel += delta;
		if (sel < 0)
		{
			sel = one_page - 1;
		}
		if (one_page - 1 < sel)
		{
			sel = 0;
		}
		int index = now_p * one_page + sel;
		if (total <= index)
		{
			if (0 < delta)
			{
				sel = 0;
			}
			else
			{
				sel = total - now_p * one_page - 1;
			}
		}
		int prevPage = now_p;
		if ((key_ctrl & 4) != 0)
		{
			now_p--;
		}
		if ((key_ctrl & 8) != 0)
		{
			now_p++;
		}
		if (now_p < 0)
		{
			now_p = lastPage;
		}
		else if (lastPage < now_p)
		{
			now_p = 0;
		}
		int result = 0;
		if (now_s != sel)
		{
			result |= 1;
		}
		if (prevPage != now_p)
		{
			result |= 2;
		}
		now_s = sel;
		return result;
	}

	/// <summary>
	/// Unlinks all 32 pool nodes and forgets every group, so a rebuild starts from an empty ring.
	/// </summary>
	public static void InitCmdTargetInfo()
	{
		int index = 0;
		for (int i = 0; i < 32; i++)
		{
			dq_menu_sub.btl_sel_info[index].info = null;
			dq_menu_sub.btl_sel_info[index].prev = null;
			dq_menu_sub.btl_sel_info[index].next = null;
			index++;
		}
		dq_menu_sub.btl_grp_num = 0;
		for (int j = 0; j < 4; j++)
		{
			dq_menu_sub.btl_sel_grp[j] = null;
			dq_menu_sub.btl_sel_num[j] = 0;
		}
	}

	/// <summary>
	/// Rebuilds the target ring from the four monster groups (GROUP_ID 2 to 5). Dead members are
	/// dropped, the survivors are packed to the front, and each group's nodes are linked in order
	/// after the previous group's. Finally the tail is joined back to node 0, so walking next or
	/// prev never reaches null once anything is alive.
	/// </summary>
	public static void UpdateCmdTargetInfo()
	{
		dq_menu_sub.InitCmdTargetInfo();
		dq_menu_sub.BTL_SEL_INFO[] selInfo = dq_menu_sub.btl_sel_info;
		int selCount = 0;
		int total = 0;
		dq_menu_sub.BTL_SEL_INFO last = null;
		for (int i = 0; i < 4; i++)
		{
			// Dead entries (HP 0 or less) are nulled first; the loop below then pulls later
			// survivors forward so indexes 0 to alive-1 hold every living member in their original
			// order.
			BTL_CHARA_INFO[] charas = new BTL_CHARA_INFO[32];
			int chosen = dq_battle.btlChrMan.ChooseGroup((GROUP_ID)(2 + i), charas, 32, true, false, false, -1, false);
			if (1 <= chosen)
			{
				int alive = 0;
				for (int m = 0; m < chosen; m++)
				{
					if (charas[m].GetHp() <= 0)
					{
						charas[m] = null;
					}
					else
					{
						alive++;
					}
				}
				if (1 <= alive)
				{
					for (int k = 0; k < alive; k++)
					{
						int l = k + 1;
						while (charas[k] == null)
						{
							charas[k] = charas[l];
							if (charas[k] != null)
							{
								charas[l] = null;
							}
							l++;
						}
					}
					dq_menu_sub.btl_sel_grp[dq_menu_sub.btl_grp_num] = new dq_menu_sub.BTL_SEL_INFO[alive];
					// Copies node references before the nodes are filled; because BTL_SEL_INFO is
					// a class, the group array sees the info and links written by the following
					// loop.
					System.Array.Copy(selInfo, selCount, dq_menu_sub.btl_sel_grp[dq_menu_sub.btl_grp_num], 0, alive);
					for (int j = 0; j < alive; j++)
					{
						selInfo[selCount].info = charas[j];
						selInfo[selCount].prev = last;
						if (last != null)
						{
							last.next = selInfo[selCount];
						}
						last = selInfo[selCount];
						selCount++;
					}
					dq_menu_sub.btl_sel_num[dq_menu_sub.btl_grp_num] = alive;
					dq_menu_sub.btl_grp_num++;
					total += chosen;
				}
			}
		}
		// Closes the ring: head.prev points to the last node and last.next to the head. If no
		// monster is alive, every node stays unlinked.
		if (last != null)
		{
			dq_menu_sub.btl_sel_info[0].prev = last;
			last.next = dq_menu_sub.btl_sel_info[0];
		}
	}

	/// <summary>
	/// Decides whether an AI action's target can be resolved without the menu. An all-range action
	/// targets MONSTERS1; a group action does so only when exactly one group is alive; a
	/// single-target action only when that one group has exactly one member. In each of these cases
	/// it fills ai_param and returns true. It also returns true when the lone node has no info,
	/// leaving ai_param unchanged.
	/// </summary>
	public static bool CheckAutoBtlRange(BTL_AI_PARAM ai_param)
	{
		dq_menu_sub.UpdateCmdTargetInfo();
		if (ai_param.range == TARGET_RANGE.ALL || ai_param.range == TARGET_RANGE.ALL_OMIT_SELF)
		{
			ai_param.target_group_id = GROUP_ID.MONSTERS1;
			ai_param.target_group_list_id = 0;
			ai_param.action_count = 0;
			ai_param.action_count_max = 1;
			ai_param.action_deny_metamorphose = false;
			return true;
		}
		if ((ai_param.range == TARGET_RANGE.GROUP || ai_param.range == TARGET_RANGE.GROUP_OMIT_SELF) && dq_menu_sub.btl_grp_num == 1)
		{
			if (dq_menu_sub.btl_sel_grp[0][0].info != null)
			{
				ai_param.target_group_id = dq_menu_sub.btl_sel_grp[0][0].info.group_id;
				ai_param.target_group_list_id = 0;
				ai_param.action_count = 0;
				ai_param.action_count_max = 1;
				ai_param.action_deny_metamorphose = false;
			}
			return true;
		}
		if (ai_param.range == TARGET_RANGE.ONE && dq_menu_sub.btl_grp_num == 1 && dq_menu_sub.btl_sel_num[0] == 1)
		{
			if (dq_menu_sub.btl_sel_grp[0][0].info != null)
			{
				ai_param.target_group_id = dq_menu_sub.btl_sel_grp[0][0].info.group_id;
				ai_param.target_group_list_id = dq_menu_sub.btl_sel_grp[0][0].info.group_list_id;
				ai_param.action_count = 0;
				ai_param.action_count_max = 1;
				ai_param.action_deny_metamorphose = false;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Fills enemy_name and enemy_num from the current groups and places their text parts. Group k
	/// uses text part 2k for the name at (30, 30 + 25k) and part 2k+1 for the count at x 250. For
	/// example, group 2 is drawn at y 80.
	/// </summary>
	public static void MakeMesEnemyList()
	{
		CMenuPartsGroupManager menuPartsMan = menu_base.GetMenuPartsMan();
		menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_ENEMY_CONTROL, false, true);
		menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_ENEMY_CONTROL, true, false);
		for (int i = 0; i < dq_menu_sub.enemy_num.Length; i++)
		{
			dq_menu_sub.enemy_num[i] = string.Empty;
		}
		for (int j = 0; j < dq_menu_sub.enemy_name.Length; j++)
		{
			dq_menu_sub.enemy_name[j] = string.Empty;
		}
		for (int k = 0; k < 4; k++)
		{
			// Groups without an array are skipped, so their name stays empty.
			WORD_INFO wordInfo;
			if (dq_menu_sub.btl_sel_grp[k] != null)
			{
				string word = string.Empty;
				btl_mess.GetBtlCharaName(dq_menu_sub.btl_sel_grp[k][0].info.unit_id, out word, dq_menu_sub.btl_sel_grp[k][0].info.IsSide());
				wordInfo = lang_func.SearchHashWordInfo(word);
				dq_mes.ConvertStringDQ(wordInfo.m_word[0], out dq_menu_sub.enemy_name[k]);
				lang_func.StrCopy_NounConv(ref dq_menu_sub.enemy_name[k], eGER_MINIMACRO_NOUE_P1.GMNP1_SGL, eGER_MINIMACRO_NOUE_P2.GMNP2_NOM, eGER_MINIMACRO_NOUE_P3.GMNP3_INDEF);
				menuPartsMan.SetFontXY(eMPTS_UNIQUE_ID.MUID_TXT_BTL_FONT_ENEMY_NAME_0 + k * 2, 0, 30, 30 + k * 25);
				menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_TXT_BTL_FONT_ENEMY_NAME_0 + k * 2, true, false);
				// With several members the singular name is replaced by the plural form plus a
				// control code. The count is right-aligned in two characters, so 3 becomes "x 3".
				if (1 < dq_menu_sub.btl_sel_num[k])
				{
					dq_mes.ConvertStringDQ(wordInfo.m_word[1], out dq_menu_sub.enemy_name[k]);
					lang_func.StrCopy_NounConv(ref dq_menu_sub.enemy_name[k], eGER_MINIMACRO_NOUE_P1.GMNP1_PRL, eGER_MINIMACRO_NOUE_P2.GMNP2_NOM, eGER_MINIMACRO_NOUE_P3.GMNP3_INDEF);
					font.StrCatControlCode(ref dq_menu_sub.enemy_name[k], font.CONTROL.GAIJI38);
					dq_menu_sub.enemy_num[k] = string.Format("x{0,2}", dq_menu_sub.btl_sel_num[k]);
					menuPartsMan.SetFontXY(eMPTS_UNIQUE_ID.MUID_TXT_BTL_FONT_ENEMY_NAME_0 + k * 2 + 1, 0, 250, 30 + k * 25);
					menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_TXT_BTL_FONT_ENEMY_NAME_0 + k * 2 + 1, true, false);
				}
				else
				{
					menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_TXT_BTL_FONT_ENEMY_NAME_0 + k * 2 + 1, false, false);
				}
			}
		}
	}

	/// <summary>
	/// Resolves the menu's current target from grp (a position among non-empty groups) and sel (a
	/// position inside that group), applies one pad move, and writes the new grp, sel,
	/// group_list_id, list_id and arg_true_grp back. It also marks DQBattle_TargetFlag for every
	/// character the resolved target covers. It always returns 0.
	/// </summary>
	public static int GetNowSelectTarget(TARGET_RANGE range, ref int grp, ref int sel, ref int list_id, ref int group_list_id, ref int arg_true_grp)
	{
		dq_menu_sub.UpdateCmdTargetInfo();
		dq_menu_sub.BTL_SEL_INFO cur = dq_menu_sub.btl_sel_info[0];
		dq_menu_sub.BTL_SEL_INFO selected = null;
		GROUP_ID curGroup = GROUP_ID.NONE;
		int index = 0;
		int grpCount = 0;
		GROUP_ID targetGroup = GROUP_ID.MONSTERS1;
		for (int i = 0; i < dq_menu_sub.btl_grp_num; i++)
		{
			if (0 < dq_menu_sub.btl_sel_num[i])
			{
				if (grpCount == grp)
				{
					targetGroup = dq_menu_sub.btl_sel_grp[i][0].info.group_id;
					break;
				}
				grpCount++;
			}
		}
		// Walks the ring counting position within each group; if the walk wraps back to the head
		// without a match, the head becomes the selection.
		while (cur != null)
		{
			if (curGroup != cur.info.group_id)
			{
				index = 0;
				curGroup = cur.info.group_id;
			}
			if (cur.info.group_id == targetGroup && index == sel)
			{
				selected = cur;
				break;
			}
			index++;
			cur = cur.next;
			if (dq_menu_sub.btl_sel_info[0] == cur)
			{
				selected = cur;
				break;
			}
		}
		CGamePad pad = mloop.GetMainGamePad();
		int moveGroup = 0;
		int moveList = 0;
		if (range == TARGET_RANGE.ONE)
		{
			if (pad.Down(4096))
			{
				moveGroup--;
			}
			else if (pad.Down(16384))
			{
				moveGroup++;
			}
			else if (pad.Down(32768))
			{
				moveList--;
			}
			else if (pad.Down(8192))
			{
				moveList++;
			}
		}
		if (range == TARGET_RANGE.GROUP || range == TARGET_RANGE.GROUP_OMIT_SELF)
		{
			// The group range reacts to either key of each pair: 36864 is 32768 plus 4096, and
			// 24576 is 16384 plus 8192.
			if (pad.Down(36864))
			{
				moveGroup--;
			}
			else if (pad.Down(24576))
			{
				moveGroup++;
			}
		}
		if (selected != null)
		{
			dq_menu_sub.BTL_SEL_INFO target = selected;
			// Steps one node per pass; the move counters are never reduced, so the walk continues
			// until a break. A group move stops at the first node of another group and snaps to
			// that group's first member. A list move stops at the first node whose group_list_id
			// or group differs, and any move stops if it comes full circle.
			while (moveGroup != 0 || moveList != 0)
			{
				if (0 < moveGroup || 0 < moveList)
				{
					target = target.next;
				}
				else
				{
					target = target.prev;
				}
				if (selected == target)
				{
					break;
				}
				if (moveGroup != 0 && target.info.group_id != selected.info.group_id)
				{
					for (int j = 0; j < 4; j++)
					{
						if (dq_menu_sub.btl_sel_grp[j][0] != null && dq_menu_sub.btl_sel_grp[j][0].info.group_id == target.info.group_id)
						{
							target = dq_menu_sub.btl_sel_grp[j][0];
							break;
						}
					}
					break;
				}
				if (moveList != 0)
				{
					if (target.info.group_list_id != selected.info.group_list_id)
					{
						break;
					}
					if (target.info.group_id != selected.info.group_id)
					{
						break;
					}
				}
			}
			if (moveGroup != 0 || moveList != 0)
			{
				grp = 0;
				// Turns the target's group back into a position among non-empty groups;
				// arg_true_grp is its group id minus 2, matching the 2 + i used when the ring was
				// built.
				for (int k = 0; k < dq_menu_sub.btl_grp_num; k++)
				{
					if (0 < dq_menu_sub.btl_sel_num[k])
					{
						if (target.info.group_id == dq_menu_sub.btl_sel_grp[k][0].info.group_id)
						{
							arg_true_grp = (int)(target.info.group_id - 2);
							break;
						}
						grp++;
					}
				}
			}
			if (target != null && target.info != null)
			{
				arg_true_grp = (int)(target.info.group_id - 2);
			}
			// Recounts the target's position inside its group so sel stays valid for the next
			// call.
			cur = dq_menu_sub.btl_sel_info[0];
			curGroup = GROUP_ID.NONE;
			while (cur != null)
			{
				if (curGroup != cur.info.group_id)
				{
					index = 0;
					curGroup = cur.info.group_id;
				}
				if (cur == target)
				{
					sel = index;
					group_list_id = target.info.group_list_id;
					break;
				}
				index++;
				cur = cur.next;
				if (dq_menu_sub.btl_sel_info[0] == cur)
				{
					break;
				}
			}
			list_id = target.info.monster_sub_id;
			if (range == TARGET_RANGE.ONE)
			{
				// Only scene ids of 128 or more have a flag; for a group range every ring member
				// in the target's group is flagged.
				int flagIndex = target.info.scene_id - 128;
				if (0 <= flagIndex)
				{
					dq_menu_sub.DQBattle_TargetFlag[flagIndex] = true;
				}
			}
			if (range == TARGET_RANGE.GROUP || range == TARGET_RANGE.GROUP_OMIT_SELF)
			{
				dq_menu_sub.BTL_SEL_INFO node = dq_menu_sub.btl_sel_info[0];
				while (node != null)
				{
					if (node.info.group_id == target.info.group_id)
					{
						int groupFlagIndex = node.info.scene_id - 128;
						if (0 <= groupFlagIndex)
						{
							dq_menu_sub.DQBattle_TargetFlag[groupFlagIndex] = true;
						}
					}
					node = node.next;
					if (dq_menu_sub.btl_sel_info[0] == node)
					{
						break;
					}
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Rewrites the selected group's name and count after a target change, unless the range is ALL.
	/// It first rebuilds the ring and the full list, so btl_sel_grp[group] must exist for the
	/// chosen group.
	/// </summary>
	public static void MakeEnemyGroupList()
	{
		CMenuPartsGroupManager menuPartsMan = menu_base.GetMenuPartsMan();
		if (dq_menu_sub.sel_monster_info.range != TARGET_RANGE.ALL)
		{
			int group = dq_menu_sub.sel_monster_info.group;
			dq_menu_sub.UpdateCmdTargetInfo();
			dq_menu_sub.MakeMesEnemyList();
			string word = string.Empty;
			btl_mess.GetBtlCharaName(dq_menu_sub.btl_sel_grp[group][0].info.unit_id, out word, dq_menu_sub.btl_sel_grp[group][0].info.IsSide());
			WORD_INFO wordInfo = lang_func.SearchHashWordInfo(word);
			switch (dq_menu_sub.sel_monster_info.range)
			{
			case TARGET_RANGE.ONE:
				if (0 < dq_menu_sub.sel_monster_info.list_id)
				{
					dq_menu_sub.enemy_name[group] = string.Empty;
					string baseName = string.Empty;
					dq_mes.ConvertStringDQ(wordInfo.m_word[0], out baseName);
					// A single target with a positive list_id gets a suffix from text 9999 +
					// list_id; for example, list_id 1 reads text 10000.
					dq_menu_sub.enemy_name[group] = string.Format("{0} {1}", baseName, dq_menu.GetEasyString(9999 + dq_menu_sub.sel_monster_info.list_id));
					lang_func.StrCopy_NounConv(ref dq_menu_sub.enemy_name[group], eGER_MINIMACRO_NOUE_P1.GMNP1_SGL, eGER_MINIMACRO_NOUE_P2.GMNP2_NOM, eGER_MINIMACRO_NOUE_P3.GMNP3_INDEF);
					if (1 < dq_menu_sub.btl_sel_num[group])
					{
						dq_menu_sub.enemy_num[group] = string.Format("x{0,2}", dq_menu_sub.btl_sel_num[group]);
						menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_TXT_BTL_FONT_ENEMY_NAME_0 + group * 2 + 1, true, false);
					}
					else
					{
						menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_TXT_BTL_FONT_ENEMY_NAME_0 + group * 2 + 1, false, false);
					}
				}
				break;
			case TARGET_RANGE.GROUP:
			case TARGET_RANGE.GROUP_OMIT_SELF:
				if (1 < dq_menu_sub.btl_sel_num[group])
				{
					dq_mes.ConvertStringDQ(wordInfo.m_word[1], out dq_menu_sub.enemy_name[group]);
					lang_func.StrCopy_NounConv(ref dq_menu_sub.enemy_name[group], eGER_MINIMACRO_NOUE_P1.GMNP1_PRL, eGER_MINIMACRO_NOUE_P2.GMNP2_NOM, eGER_MINIMACRO_NOUE_P3.GMNP3_INDEF);
					dq_menu_sub.enemy_num[group] = string.Format("x{0,2}", dq_menu_sub.btl_sel_num[group]);
					menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_TXT_BTL_FONT_ENEMY_NAME_0 + group * 2 + 1, true, false);
				}
				else
				{
					dq_mes.ConvertStringDQ(wordInfo.m_word[0], out dq_menu_sub.enemy_name[group]);
					lang_func.StrCopy_NounConv(ref dq_menu_sub.enemy_name[group], eGER_MINIMACRO_NOUE_P1.GMNP1_SGL, eGER_MINIMACRO_NOUE_P2.GMNP2_NOM, eGER_MINIMACRO_NOUE_P3.GMNP3_INDEF);
					menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_TXT_BTL_FONT_ENEMY_NAME_0 + group * 2 + 1, false, false);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Builds the enemy list window: every odd line is blanked, then the selected group's suffix
	/// line is set. The window is made from a message number chosen by the current group count. It
	/// returns early when the message object tests false.
	/// </summary>
	public static void MakeEnemyGroupList(CDQMes MonsterListMes)
	{
		if (!MonsterListMes)
		{
			return;
		}
		MonsterListMes.ResetRightDelta();
		for (int i = 0; i < 4; i++)
		{
			MonsterListMes.SetStr(i * 2 + 1, " ");
		}
		if (dq_menu_sub.sel_monster_info.range != TARGET_RANGE.ALL)
		{
			int group = dq_menu_sub.sel_monster_info.group;
			switch (dq_menu_sub.sel_monster_info.range)
			{
			case TARGET_RANGE.ONE:
				if (0 < dq_menu_sub.sel_monster_info.list_id)
				{
					MonsterListMes.SetStr(group * 2 + 1, dq_menu.GetEasyString(9999 + dq_menu_sub.sel_monster_info.list_id));
				}
				break;
			case TARGET_RANGE.GROUP:
			case TARGET_RANGE.GROUP_OMIT_SELF:
				MonsterListMes.SetStr(group * 2 + 1, " ");
				break;
			}
		}
		MonsterListMes.MakeMesWinForce(menu_mes.MMSG_ENEMYLIST_NO(dq_menu_sub.btl_grp_num));
	}

	public static void Init_DQBattle_TargetFlag()
	{
		Conversion.memset<bool>(dq_menu_sub.DQBattle_TargetFlag, false);
	}

	/// <summary>
	/// Places the item-list cursor for a character below 4. Mode 0 puts it on the first of 12 slots
	/// that holds an item and is not equipped, or leaves it at 0 when none qualifies. Mode 1 puts
	/// it on the index equal to the number of filled slots, capped at 11 to stay inside the 12
	/// rows.
	/// </summary>
	public static void check_syojihin_cursor_init(CDQMes now_ctrl_mes, int unit_id, int mode)
	{
		CPartyItemData partyItemData = dq_main.SaveData.UserData.PartyItemData;
		now_ctrl_mes.SetSelectCursor(0);
		if (unit_id < 4)
		{
			if (mode == 0)
			{
				for (int i = 0; i < 12; i++)
				{
					if (partyItemData.CheckEquipListNo(unit_id, i) == 0)
					{
						if (0 < partyItemData.GetItemListNo(unit_id, i))
						{
							now_ctrl_mes.SetSelectCursor(i);
							break;
						}
					}
				}
			}
			if (mode == 1)
			{
				int count = 0;
				for (int j = 0; j < 12; j++)
				{
					if (0 < partyItemData.GetItemListNo(unit_id, j))
					{
						count++;
					}
				}
				if (12 <= count)
				{
					count = 11;
				}
				now_ctrl_mes.SetSelectCursor(count);
			}
		}
	}

	/// <summary>
	/// Pulls the cursor back after an item leaves the list. For unit 4 the list is paged by 12:
	/// lastIndex equals total - 1, so total 13 gives 12. When the cursor falls off the top of a
	/// page it moves to row 11 of the previous page; if no page is left, it ends at -1 on page 0.
	/// Other units use an unpaged list and step back one when the cursor reaches total.
	/// </summary>
	public static void check_syojihin_cursor_2(CDQMes p_mes, int unit_id, int total, ref int page)
	{
		int nowSelect = p_mes.GetNowSelect();
		if (unit_id == 4)
		{
			int lastIndex = (total - 1) / 12 * 12 + (total - 1) % 12;
			int index = page * 12 + nowSelect;
			if (lastIndex < index)
			{
				p_mes.SetSelectCursor(nowSelect - 1);
				if (p_mes.GetNowSelect() < 0)
				{
					page--;
					p_mes.SetSelectCursor(11);
					if (page < 0)
					{
						p_mes.SetSelectCursor(-1);
						page = 0;
					}
				}
			}
		}
		else if (total <= nowSelect)
		{
			p_mes.SetSelectCursor(nowSelect - 1);
		}
	}

	public static void cmdwin_ctrl(uint open, uint active)
	{
		dq_menu.DqCommand.WinNextState(open, active, -1);
	}

	public static void cmdwin_ctrl_2(uint open, uint active)
	{
		dq_menu.menuwin_man.WinNextState(open, active, -1);
	}

	public static void cmdwin_prev(int prev = 1)
	{
		dq_menu.DqCommand.WinPrevState(prev, 1);
	}

	public static void cmdwin_prev_2(int prev = 1)
	{
		dq_menu.menuwin_man.WinPrevState(prev);
	}

	public static void cmdwin_prev_instant(int lv)
	{
		dq_menu.menuwin_man.WinPrevInstant(lv);
	}

	public static void cmdwin_prev_instantP(int lv)
	{
		dq_menu.menuwin_man.WinPrevInstantP(lv);
	}

	/// <summary>
	/// True only when the slot's item passes the PLAYER curse test and the slot is equipped;
	/// chara_id 0 therefore never reports true.
	/// </summary>
	public static bool check_curse_equip(int chara_id, int list_pos)
	{
		int itemListNo = dq_main.SaveData.UserData.PartyItemData.GetItemListNo(chara_id, list_pos);
		return dq_menu_sub.IsCheckItemCurse(dq_menu_sub.CHK_CURSE.PLAYER, chara_id, itemListNo) && dq_main.SaveData.UserData.PartyItemData.CheckEquipListNo(chara_id, list_pos) != 0;
	}

	/// <summary>
	/// Wraps a_page into 0 to lastPage and sets page_max to the number of entries on that page. On
	/// the last page it pulls sel onto the final entry. With total 13 and pg_lim 8, page 1 has 5
	/// entries, so sel 6 becomes 4. It always returns 0.
	/// </summary>
	public static int check_move_hukuro_select(int total, int pg_lim, out int page_max, ref int a_page, ref int sel)
	{
		int lastPage = (total - 1) / pg_lim;
		if (lastPage < 0)
		{
			lastPage = 0;
		}
		if (a_page < 0)
		{
			a_page = lastPage;
		}
		if (lastPage < a_page)
		{
			a_page = 0;
		}
		page_max = total - pg_lim * a_page;
		if (pg_lim <= page_max)
		{
			page_max = pg_lim;
		}
		if (lastPage == a_page && page_max <= sel)
		{
			sel = page_max - 1;
		}
		return 0;
	}

	/// <summary>
	/// Linear search of the first num entries; returns the first matching index, or -1 when there
	/// is none.
	/// </summary>
	public static int search_list_sameid(int target, int[] list, int num)
	{
		for (int i = 0; i < num; i++)
		{
			if (target == list[i])
			{
				return i;
			}
		}
		return -1;
	}

	public static void ChangeBtlTactics(int id, PLAYER_AI_TYPE tactics_id)
	{
		CUserData userData = dq_main.SaveData.UserData;
		// Id 4 applies the tactic to members 1 to 3 who are currently in the party; member 0 is
		// never changed by this path.
		if (id == 4)
		{
			for (int i = 1; i < 4; i++)
			{
				if (userData.CheckCharaNowParty(i))
				{
					userData.SetTactics(i, (int)tactics_id);
				}
			}
		}
		else
		{
			userData.SetTactics(id, (int)tactics_id);
		}
	}

	/// <summary>
	/// Per-frame step of the tactics menu: choose a member (or the last "all" row), then a tactic,
	/// then redraw the party list. Passing true forces the redraw step on this call. It returns 1
	/// only when the member list is backed out of with pad mask 321, and 0 otherwise.
	/// </summary>
	public static int menu_tactics_chng_key(bool arg_v)
	{
		if (arg_v)
		{
			dq_menu_sub.tactics_chng_progress = 200;
		}
		int partyNum = user_param.CheckNowPartyExistNum();
		CUserData userData = dq_main.SaveData.UserData;
		bool refresh = false;
		int[] partyIds = new int[4];
		int filled = 0;
		// Collects the nonzero party order entries into partyIds; row r of the member list (from
		// 1) maps to partyIds[r - 1].
		for (int p = 0; p < partyNum; p++)
		{
			int order = userData.GetPartyOrder(p);
			if (order != 0)
			{
				partyIds[filled] = order;
				filled++;
			}
		}
		PLAYER_AI_TYPE[] tacticsList = new PLAYER_AI_TYPE[]
		{
			PLAYER_AI_TYPE.GANGAN,
			PLAYER_AI_TYPE.BALANCE,
			PLAYER_AI_TYPE.LIFE,
			PLAYER_AI_TYPE.NOSPELL,
			PLAYER_AI_TYPE.TENSION,
			PLAYER_AI_TYPE.NULL
		};
		switch (dq_menu_sub.tactics_chng_progress)
		{
		case 0:
		{
			CDQMes listMes = dq_menu.DqCommand.ListMes4;
			// Rows run from 1 to partyNum; the last row stands for the whole party.
			if (listMes.AddSelectCursor(1, partyNum - 1 + 1))
			{
				break;
			}
			if (input.GamePad.Down(321))
			{
				dq_menu_sub.cmdwin_prev(1);
				return 1;
			}
			if (menuutil.MenuPadDown(564, 0))
			{
				dq_menu_sub.tactics_chng_progress = 100;
				if (listMes.GetNowSelect() - 1 == partyNum - 1)
				{
					dq_menu_sub.now_ctrl_tactics_id = 4;
				}
				else
				{
					dq_menu_sub.now_ctrl_tactics_id = partyIds[listMes.GetNowSelect() - 1];
				}
				CDQMes tacticsMes = dq_menu.DqCommand.ListMes3;
				tacticsMes.PresetMesType(CDQMes._DQMES_WINTYPE._DQMES_WINTYPE_TITLE);
				tacticsMes.MakeMesWinForce(360);
				tacticsMes.AdjustWinRect(dq_menu.DqCommand.ListMes4, 33554500);
				int cursor = 1;
				// Opens the tactic list with its cursor on the member's current tactic, as row 1 +
				// its index in tacticsList, or on row 1 if it is not found.
				for (int i = 0; i < 6; i++)
				{
					if ((int)tacticsList[i] == userData.GetTactics(dq_menu_sub.now_ctrl_tactics_id))
					{
						cursor = 1 + i;
						break;
					}
				}
				tacticsMes.SetSelectCursor(cursor);
				dq_menu_sub.cmdwin_ctrl(16u, 32u);
			}
			break;
		}
		case 100:
			if (!dq_menu.DqCommand.ListMes3.AddSelectCursor(1, 6))
			{
				if (input.GamePad.Down(321))
				{
					dq_menu_sub.tactics_chng_progress = 0;
					dq_menu_sub.cmdwin_prev(1);
				}
				else if (menuutil.MenuPadDown(564, 0))
				{
					// Rows 1 to 6 map to tacticsList[row - 1], so row 6 selects
					// PLAYER_AI_TYPE.NULL.
					PLAYER_AI_TYPE tactics_id = tacticsList[dq_menu.DqCommand.ListMes3.GetNowSelect() - 1];
					dq_menu_sub.ChangeBtlTactics(dq_menu_sub.now_ctrl_tactics_id, tactics_id);
					dq_menu_sub.tactics_chng_progress = 0;
					dq_menu_sub.cmdwin_prev(1);
					refresh = true;
				}
			}
			break;
		case 200:
			refresh = true;
			dq_menu_sub.tactics_chng_progress = 0;
			break;
		}
		// Rebuilds the party window: names sit in the left column and tactic text in a column 5
		// font widths to the right. Rows start one font height plus 8 below the top. The tactic
		// text is message 400 plus the stored tactic value, which must lie between 0 and 5 to
		// index tacticsMesNo.
		if (refresh)
		{
			CDQMes partyMes = dq_menu.DqCommand.ListMes4;
			int[] tacticsMesNo = new int[]
			{
				0,
				1,
				2,
				3,
				4,
				5
			};
			int count = 0;
			partyMes.ResetMesParam();
			partyMes.SetDqWindowStyle(menu_mes.DQ_WINTYPE.WINTYPE_36);
			int absWinX = partyMes.AbsWinX;
			int tacticsX = partyMes.AbsWinX + partyMes.FontW * 5;
			partyMes.SetMovePos(0, absWinX, partyMes.AbsWinY);
			int posY = partyMes.AbsWinY + partyMes.FontH + 8;
			for (int j = 0; j < partyNum; j++)
			{
				int partyOrder = userData.GetPartyOrder(j);
				if (partyOrder != 0)
				{
					partyMes.SetCharaNameScene(count, partyOrder);
					partyMes.SetItemNo(partyNum - 1 + count, 400 + tacticsMesNo[userData.GetTactics(partyOrder)]);
					partyMes.SetMovePos(1 + count, absWinX, posY);
					partyMes.SetMovePos(2 + count + (partyNum - 1), tacticsX, posY);
					posY += partyMes.FontH;
					count++;
				}
			}
			// One more row follows the members (the "all" row), and the window's message is 350 +
			// members - 1; for example, three members give 352.
			partyMes.SetMovePos(1 + count, absWinX, posY);
			partyMes.MakeMesWinForce(350 + (count - 1));
		}
		return 0;
	}

	/// <summary>
	/// Builds the three-row sound window for BGM, SE and voice. Each row lists the six level labels
	/// (texts 11000 to 11005), the current level prefixed by the GAIJI28 mark and the others by a
	/// space, under title text 30. The window is placed next to ref_mes when given, otherwise at
	/// the cursor.
	/// </summary>
	public static void make_sound_config_mes(CDQMes mes, int bgm, int se, int voice, int stereo, CDQMes ref_mes, int ref_mode)
	{
		string[] lines = new string[3];
		lines[0] = string.Empty;
		lines[1] = string.Empty;
		lines[2] = string.Empty;
		int[] values = new int[]
		{
			bgm,
			se,
			voice
		};
		string cursorMark = string.Empty;
		font.StrCatControlCode(ref cursorMark, font.CONTROL.GAIJI28);
		for (int i = 0; i < 3; i++)
		{
			string line = lines[i];
			line += string.Format("  ", new object[0]);
			for (int j = 0; j < 6; j++)
			{
				string easyString = dq_menu.GetEasyString(11000 + j);
				if (values[i] == j)
				{
					line += string.Format("{0}{1}", cursorMark, easyString);
				}
				else
				{
					line += string.Format(" {0}", easyString);
				}
			}
			lines[i] = line;
		}
		string title = string.Format("{0}\n{1}\n{2}\n{3}", dq_menu.GetEasyString(30), lines[0], lines[1], lines[2]);
		mes.PresetMesType(CDQMes._DQMES_WINTYPE._DQMES_WINTYPE_TITLE);
		mes.MakeMesWin(title);
		if (ref_mes)
		{
			mes.AdjustWinRect(ref_mes, ref_mode);
		}
		else
		{
			mes.AdjustWinRect(menu_mes.DQMES_ADJUST.CURSOR);
		}
	}

	/// <summary>
	/// Mode 0 with saved options loads the stored BGM and SE levels; otherwise both start at 4.
	/// Voice is always reset to 5, while cof_stereo keeps its current value.
	/// </summary>
	public static void init_sound_config(int mode, CDQMes p_mes, CDQMes ref_mes)
	{
		dq_menu_sub.sound_cof_mode = mode;
		SvSoundOption soundOption = dq_main.SystemSaveData.SoundOption;
		if (soundOption && mode == 0)
		{
			dq_menu_sub.cof_bgm_vol = soundOption.BgmVol;
			dq_menu_sub.cof_se_vol = soundOption.SeVol;
			dq_menu_sub.cof_voice = 5;
		}
		else
		{
			dq_menu_sub.cof_bgm_vol = 4;
			dq_menu_sub.cof_se_vol = 4;
			dq_menu_sub.cof_voice = 5;
		}
		dq_menu_sub.make_sound_config_mes(p_mes, dq_menu_sub.cof_bgm_vol, dq_menu_sub.cof_se_vol, dq_menu_sub.cof_voice, dq_menu_sub.cof_stereo, ref_mes, 33554498);
	}

	/// <summary>
	/// Maps row index 0 to 3 onto the working fields (BGM, SE, voice, stereo); any other index hits
	/// the assert, and GetCof then returns 0.
	/// </summary>
	private static void SetCof(int index, int value)
	{
		switch (index)
		{
		case 0:
			dq_menu_sub.cof_bgm_vol = value;
			break;
		case 1:
			dq_menu_sub.cof_se_vol = value;
			break;
		case 2:
			dq_menu_sub.cof_voice = value;
			break;
		case 3:
			dq_menu_sub.cof_stereo = value;
			break;
		default:
			Debug.Assert(false);
			break;
		}
	}

	private static int GetCof(int index)
	{
		switch (index)
		{
		case 0:
			return dq_menu_sub.cof_bgm_vol;
		case 1:
			return dq_menu_sub.cof_se_vol;
		case 2:
			return dq_menu_sub.cof_voice;
		case 3:
			return dq_menu_sub.cof_stereo;
		default:
			Debug.Assert(false);
			break;
		}
		return 0;
	}

	/// <summary>
	/// Per-frame sound-config input. The cursor row picks a setting, and the pad changes it by one
	/// within 0 to 5, or 0 to 1 for stereo. On cancel it returns 2; on confirm it returns 1 after
	/// copying only the BGM and SE levels to the system save; otherwise it returns 0.
	/// </summary>
	public static int sound_config_key(CDQMes p_mes, CDQMes ref_mes, int cancel)
	{
		p_mes.AddSelectCursor(1, 4);
		int index = p_mes.GetNowSelect() - 1;
		int[] maxValues = new int[]
		{
			5,
			5,
			5,
			1
		};
		int value = dq_menu_sub.GetCof(index);
		if (input.GamePad.Down(32768))
		{
			value--;
		}
		if (input.GamePad.Down(8192))
		{
			value++;
		}
		if (value < 0)
		{
			value = 0;
		}
		if (maxValues[index] < value)
		{
			value = maxValues[index];
		}
		// Any change is applied to the sound ports and output mode right away and the window is
		// redrawn; a sample sound plays when the SE row changed.
		if (dq_menu_sub.GetCof(index) != value)
		{
			dq_menu_sub.SetCof(index, value);
			dq_sound.SoundPortVolUpdate(DQSND_MCRPORT.BGM, dq_menu_sub.cof_bgm_vol);
			dq_sound.SoundPortVolUpdate(DQSND_MCRPORT.SE, dq_menu_sub.cof_se_vol);
			dq_sound.SoundPortVoiceVolUpdate();
			snd_mngr.sndSetOutputMode(dq_menu_sub.cof_stereo == 0);
			mloop.GetMainScene().SoundDefVolUpdate();
			dq_menu_sub.make_sound_config_mes(p_mes, dq_menu_sub.cof_bgm_vol, dq_menu_sub.cof_se_vol, dq_menu_sub.cof_voice, dq_menu_sub.cof_stereo, ref_mes, 33554498);
			if (index == 1)
			{
				menuutil.MenuSePlay(0);
			}
		}
		if (input.GamePad.Down(cancel))
		{
			user_conf.UpdateSystemOption();
			return 2;
		}
		if (menuutil.MenuPadDown(564, 0))
		{
			SvSoundOption soundOption = dq_main.SystemSaveData.SoundOption;
			soundOption.BgmVol = dq_menu_sub.cof_bgm_vol;
			soundOption.SeVol = dq_menu_sub.cof_se_vol;
			user_conf.UpdateSystemOption();
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Per-frame step of the config menu; call it with true to reset to the top list. Row 0 leads
	/// to step 100 and row 1 to step 200 (100 + row * 100). It returns 1 only when backing out of
	/// the top list with pad mask 321.
	/// </summary>
	public static int menu_cofig_key(bool init)
	{
		if (init)
		{
			dq_menu_sub.config_progress = 0;
			return 0;
		}
		CDQMes listMes = null;
		switch (dq_menu_sub.config_progress)
		{
		case 0:
			listMes = dq_menu.DqCommand.ListMes4;
			if (listMes.AddSelectCursor(0, 1))
			{
				break;
			}
			if (input.GamePad.Down(321))
			{
				dq_menu_sub.cmdwin_prev(1);
				return 1;
			}
			if (menuutil.MenuPadDown(564, 0))
			{
				int nowSelect = listMes.GetNowSelect();
				dq_menu_sub.config_progress = 100 + nowSelect * 100;
				CDQMes subMes = dq_menu.DqCommand.ListMes3;
				dq_menu_sub.cmdwin_ctrl(16u, 32u);
				SvSoundOption soundOption = dq_main.SystemSaveData.SoundOption;
				if (soundOption)
				{
					if (nowSelect == 1)
					{
						subMes.SetSelectCursor(1);
						dq_menu_sub.init_sound_config(0, subMes, listMes);
					}
					else
					{
						// For row 0 the sub-window uses message 100 + 16 = 116 and opens with its
						// cursor at 0, since the cursors array is all zeros.
						int[] mesOffsets = new int[]
						{
							16,
							0
						};
						subMes.PresetMesType(CDQMes._DQMES_WINTYPE._DQMES_WINTYPE_NONE);
						subMes.MakeMesWinForce(100 + mesOffsets[nowSelect]);
						int adjustType = 33570884;
						subMes.AdjustWinRect(listMes, adjustType);
						int[] cursors = new int[16];
						int cursor = cursors[nowSelect];
						subMes.SetSelectCursor(cursor);
					}
				}
			}
			break;
		case 100:
			if (!dq_menu.DqCommand.ListMes3.AddSelectCursor(0, 1))
			{
				if (input.GamePad.Down(321))
				{
					dq_menu_sub.config_progress = 0;
					dq_menu_sub.cmdwin_prev(1);
				}
				else if (menuutil.MenuPadDown(564, 0))
				{
					SvSoundOption option = dq_main.SystemSaveData.SoundOption;
					if (option)
					{
						user_conf.UpdateSystemOption();
						dq_menu_sub.config_progress = 0;
						dq_menu_sub.cmdwin_prev(1);
					}
				}
			}
			break;
		case 200:
		{
			// Confirm and cancel both close the sound window and return to the top list.
			int result = dq_menu_sub.sound_config_key(dq_menu.DqCommand.ListMes3, dq_menu.DqCommand.ListMes4, 321);
			if (result == 1)
			{
				dq_menu_sub.config_progress = 0;
				dq_menu_sub.cmdwin_prev(1);
			}
			if (result == 2)
			{
				dq_menu_sub.config_progress = 0;
				dq_menu_sub.cmdwin_prev(1);
			}
			break;
		}
		}
		return 0;
	}

	/// <summary>
	/// Picks the status message number for an item slot from the mode and whether the slot is
	/// equipped: mode 0 gives 126 or 119, mode 1 gives 125 or 119's counterpart 106. Unit 4
	/// overrides both with 118.
	/// </summary>
	public static int check_equip_statusMesNo(int unit_id, int position, int mode, ref dq_menu_sub.DQ_FLDCMD_ITEMCOMMAND[] cmd_list)
	{
		int result = -1;
		CUserData userData = dq_main.SaveData.UserData;
		int cmdIndex = -1;
		dq_menu_sub.DQ_FLDCMD_ITEMCOMMAND[][] cmdTable = new dq_menu_sub.DQ_FLDCMD_ITEMCOMMAND[][]
		{
			new dq_menu_sub.DQ_FLDCMD_ITEMCOMMAND[]
			{
				dq_menu_sub.DQ_FLDCMD_ITEMCOMMAND.ITEMCMD_NONE,
				dq_menu_sub.DQ_FLDCMD_ITEMCOMMAND.ITEMCMD_USE,
				dq_menu_sub.DQ_FLDCMD_ITEMCOMMAND.ITEMCMD_TRANSFER,
				dq_menu_sub.DQ_FLDCMD_ITEMCOMMAND.ITEMCMD_EQUIP,
				dq_menu_sub.DQ_FLDCMD_ITEMCOMMAND.ITEMCMD_REMOVE,
				dq_menu_sub.DQ_FLDCMD_ITEMCOMMAND.ITEMCMD_DISCARD
			}
		};
		if (mode == 0)
		{
			if (0 < userData.PartyItemData.CheckEquipListNo(unit_id, position))
			{
				result = 126;
				cmdIndex = 0;
			}
			else
			{
				result = 119;
				cmdIndex = 1;
			}
		}
		if (mode == 1)
		{
			if (0 < userData.PartyItemData.CheckEquipListNo(unit_id, position))
			{
				result = 125;
				cmdIndex = 3;
			}
			else
			{
				result = 106;
				cmdIndex = 2;
			}
		}
		if (unit_id == 4)
		{
			result = 118;
			cmdIndex = 5;
		}
		// The copy always uses the table's single row of six commands followed by an ITEMCMD_NONE
		// terminator, so cmd_list needs at least 7 entries. cmdIndex only decides whether the copy
		// runs.
		if (cmd_list != null && 0 <= cmdIndex)
		{
			int count = 0;
			dq_menu_sub.DQ_FLDCMD_ITEMCOMMAND[] cmds = cmdTable[0];
			for (int i = 0; i < cmds.Length; i++)
			{
				cmd_list[count] = cmds[i];
				count++;
			}
			cmd_list[count] = dq_menu_sub.DQ_FLDCMD_ITEMCOMMAND.ITEMCMD_NONE;
		}
		return result;
	}

	public enum DQ_FLDCMD_ITEMCOMMAND
	{
		ITEMCMD_NONE = -1,
		ITEMCMD_USE,
		ITEMCMD_TRANSFER,
		ITEMCMD_EQUIP,
		ITEMCMD_REMOVE,
		ITEMCMD_DISCARD,
		ITEMCMD_NOTHING,
		ITEMCMD_MAX
	}

	public enum MAGICLIST
	{
		DIRECT,
		SORT
	}

	public enum CHK_CURSE
	{
		ITEMONLY,
		PLAYER
	}

	/// <summary>
	/// One ring node: info is the living character, and prev/next link to neighbours across all
	/// groups, with the tail wrapping to node 0.
	/// </summary>
	public class BTL_SEL_INFO
	{
		public BTL_CHARA_INFO info;

		public dq_menu_sub.BTL_SEL_INFO prev;

		public dq_menu_sub.BTL_SEL_INFO next;
	}

	public struct SEL_MONSTER_INFO
	{
		public int group;

		public int no;

		public TARGET_RANGE range;

		public int num;

		public int list_id;

		public int group_list_id;

		public int tr_grp;

		public BTL_CHARA_INFO btl_info;

		/// <summary>
		/// Resets only group, no, list_id and tr_grp; range, num, group_list_id and btl_info keep
		/// their values.
		/// </summary>
		public void Initi()
		{
			this.group = 0;
			this.no = 0;
			this.list_id = 0;
			this.tr_grp = 0;
		}
	}
}
