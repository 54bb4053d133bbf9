/// <summary>
/// Static menu helpers that look up texture coordinates for weapon, item, skill, monster-family,
/// monster-face and parameter-label icons, refresh the ability list held in
/// dq_menu.magic_list_info, and set visibility, alpha and palette blink animation on parts owned by
/// menu_base.GetMenuPartsMan(). Most coordinate getters follow one pattern: they classify or
/// range-check the input, index a fixed table, write the pair through out or ref parameters and
/// report success. A status snapshot is shared between two calls: InitSaveStatusUpdateInfo fills
/// _chara_update_status and clears status_compare_flag, and CompStatusUpdateInfo then redraws only
/// once per snapshot.
/// </summary>
public static class menu_parts_utl
{
	public enum HEAL_EFFMODE
	{
		NORMAL,
		BTL
	}

	/// <summary>
	/// Links a monster id to a picture index; GetMonsterFaceTextureInfo splits pic_id into a sheet
	/// number (pic_id / 36) and a cell on that sheet (pic_id % 36). A negative mos_id marks the end
	/// of the table.
	/// </summary>
	public struct MONSTER_FACETEX_INFO
	{
		public short mos_id;

		public byte pic_id;

		public MONSTER_FACETEX_INFO(short mos_id, byte pic_id)
		{
			this.mos_id = mos_id;
			this.pic_id = pic_id;
		}
	}

	/// <summary>
	/// One character's snapshot as filled by InitSaveStatusUpdateInfo; hp and mp are narrowed to
	/// short when stored.
	/// </summary>
	public struct FIELD_STATUSUPDATA_INFO
	{
		public short id;

		public short hp;

		public short mp;

		public long status;
	}

	/// <summary>
	/// Size of one symbol icon cell: the origins below step by 22 in x and by 24 in y (rows at 184,
	/// 208 and 232).
	/// </summary>
	public const int DEF_SYMBOL_TEXW = 22;

	public const int DEF_SYMBOL_TEXH = 24;

	public const int G_MOSTEAM_FACENUM = 4;

	public static readonly string MONSTER_FACE_DATA = "menu/mticon.pac";

	public static readonly string MONSTER_FACE_FILE = "mticon.pac";

	/// <summary>
	/// Each SYBOL_*_TXY array holds the {x, y} top-left corner of one icon in the symbol texture.
	/// </summary>
	public static readonly short[] SYBOL_SWORD_TXY = new short[2] { 110, 184 };

	public static readonly short[] SYBOL_SPEAR_TXY = new short[2] { 132, 184 };

	public static readonly short[] SYBOL_BOOMERAN_TXY = new short[2] { 154, 184 };

	public static readonly short[] SYBOL_AXE_TXY = new short[2] { 176, 184 };

	public static readonly short[] SYBOL_KNOCK_TXY = new short[2] { 198, 184 };

	public static readonly short[] SYBOL_SICKLE_TXY = new short[2] { 0, 208 };

	public static readonly short[] SYBOL_SHROT_SWORD_TXY = new short[2] { 22, 208 };

	public static readonly short[] SYBOL_WHIP_TXY = new short[2] { 44, 208 };

	public static readonly short[] SYBOL_STICK_TXY = new short[2] { 66, 208 };

	public static readonly short[] SYBOL_ARROW_TXY = new short[2] { 88, 208 };

	public static readonly short[] SYBOL_FIGHT_TXY = new short[2] { 110, 208 };

	/// <summary>
	/// Indexed by skill type 0 to 16; rows 0 and 5 hold {0, 0}, and GetSkillSymbolIconTexCoord
	/// still reports success for them. Row 6 is also the icon forced for skill ids 694 and 269.
	/// </summary>
	public static readonly short[,] skill_symbol_tbl = new short[17, 2]
	{
		{ 0, 0 },
		{
			SYBOL_SWORD_TXY[0],
			SYBOL_SWORD_TXY[1]
		},
		{
			SYBOL_SPEAR_TXY[0],
			SYBOL_SPEAR_TXY[1]
		},
		{
			SYBOL_BOOMERAN_TXY[0],
			SYBOL_BOOMERAN_TXY[1]
		},
		{
			SYBOL_FIGHT_TXY[0],
			SYBOL_FIGHT_TXY[1]
		},
		{ 0, 0 },
		{ 176, 208 },
		{
			SYBOL_AXE_TXY[0],
			SYBOL_AXE_TXY[1]
		},
		{
			SYBOL_KNOCK_TXY[0],
			SYBOL_KNOCK_TXY[1]
		},
		{
			SYBOL_SICKLE_TXY[0],
			SYBOL_SICKLE_TXY[1]
		},
		{ 198, 208 },
		{
			SYBOL_SHROT_SWORD_TXY[0],
			SYBOL_SHROT_SWORD_TXY[1]
		},
		{
			SYBOL_WHIP_TXY[0],
			SYBOL_WHIP_TXY[1]
		},
		{
			SYBOL_STICK_TXY[0],
			SYBOL_STICK_TXY[1]
		},
		{ 0, 232 },
		{
			SYBOL_ARROW_TXY[0],
			SYBOL_ARROW_TXY[1]
		},
		{ 22, 232 }
	};

	/// <summary>
	/// MonsterFaceDataInit resets all four slots to null.
	/// </summary>
	public static mgCTexture[] mfTexture = new mgCTexture[4];

	/// <summary>
	/// One entry per character id 0 to 3, written by InitSaveStatusUpdateInfo.
	/// </summary>
	public static FIELD_STATUSUPDATA_INFO[] _chara_update_status = new FIELD_STATUSUPDATA_INFO[4];

	/// <summary>
	/// Set once CompStatusUpdateInfo has redrawn and cleared again by InitSaveStatusUpdateInfo, so
	/// only one redraw happens per snapshot.
	/// </summary>
	public static bool status_compare_flag = false;

	/// <summary>
	/// Rebuilds the shared list that GetAbilityList, GetAblilityNum and GetAbilityListSort read, so
	/// it has to run before them. Mode 0 picks field actions with normal sorting, 1 picks battle
	/// spells and 2 picks battle skills; equipment is not checked, and any other mode leaves the
	/// list as it was.
	/// </summary>
	public static void UpdateAbilityList(int unit_id, int mode)
	{
		MAGIC_LIST_INFO magic_list_info = dq_menu.magic_list_info;
		if (mode == 0)
		{
			magic_list_info.PickUp(unit_id, ACTION_RADIUS.FIELD, ACTION_TYPE.NONE, equip_check: false);
			magic_list_info.SortList(ACTLIST_SORT.NML);
		}
		if (mode == 1)
		{
			magic_list_info.PickUp(unit_id, ACTION_RADIUS.BATTLE, ACTION_TYPE.SPELL, equip_check: false);
			magic_list_info.SortList(ACTLIST_SORT.BTLMAGIC_VIEWSTS);
		}
		if (mode == 2)
		{
			magic_list_info.PickUp(unit_id, ACTION_RADIUS.BATTLE, ACTION_TYPE.SKILL, equip_check: false);
			magic_list_info.SortList(ACTLIST_SORT.BTLTOKUGI_VIEWSTS);
		}
	}

	public static int GetAbilityList(int pos, int list_type)
	{
		return dq_menu.magic_list_info.GetNowSelActID(pos, list_type);
	}

	/// <summary>
	/// get_type 0 returns the picked count list_num; any other value returns sort_list_num.
	/// </summary>
	public static int GetAblilityNum(int get_type)
	{
		if (get_type == 0)
		{
			return dq_menu.magic_list_info.list_num;
		}
		return dq_menu.magic_list_info.sort_list_num;
	}

	public static short[] GetAbilityListSort()
	{
		// Returns the list's own array field rather than a copy.
		return dq_menu.magic_list_info.list_tbl_sort;
	}

	/// <summary>
	/// Only item type 1 yields coordinates: its equip type indexes the 15-row table below, so equip
	/// type 4 gives the axe icon (176, 184). Any other type returns false with (0, 0).
	/// </summary>
	public static bool GetWeaponSymbolIconTexCoord(int item_id, out int getx, out int gety)
	{
		getx = 0;
		gety = 0;
		if (itemdata.GetItemType(item_id) == 1)
		{
			int wepEquipType = itemdata.GetWepEquipType(item_id);
			// Rows 1 and 6 share the sword icon and rows 8, 9 and 13 share the arrow icon. The
			// equip type must lie between 0 and 14.
			short[,] tbl = new short[15, 2]
			{
				{
					SYBOL_FIGHT_TXY[0],
					SYBOL_FIGHT_TXY[1]
				},
				{
					SYBOL_SWORD_TXY[0],
					SYBOL_SWORD_TXY[1]
				},
				{
					SYBOL_SPEAR_TXY[0],
					SYBOL_SPEAR_TXY[1]
				},
				{
					SYBOL_BOOMERAN_TXY[0],
					SYBOL_BOOMERAN_TXY[1]
				},
				{
					SYBOL_AXE_TXY[0],
					SYBOL_AXE_TXY[1]
				},
				{ 132, 208 },
				{
					SYBOL_SWORD_TXY[0],
					SYBOL_SWORD_TXY[1]
				},
				{
					SYBOL_STICK_TXY[0],
					SYBOL_STICK_TXY[1]
				},
				{
					SYBOL_ARROW_TXY[0],
					SYBOL_ARROW_TXY[1]
				},
				{
					SYBOL_ARROW_TXY[0],
					SYBOL_ARROW_TXY[1]
				},
				{
					SYBOL_SHROT_SWORD_TXY[0],
					SYBOL_SHROT_SWORD_TXY[1]
				},
				{
					SYBOL_WHIP_TXY[0],
					SYBOL_WHIP_TXY[1]
				},
				{
					SYBOL_SICKLE_TXY[0],
					SYBOL_SICKLE_TXY[1]
				},
				{
					SYBOL_ARROW_TXY[0],
					SYBOL_ARROW_TXY[1]
				},
				{
					SYBOL_KNOCK_TXY[0],
					SYBOL_KNOCK_TXY[1]
				}
			};
			getx = tbl[wepEquipType, 0];
			gety = tbl[wepEquipType, 1];
			return true;
		}
		return false;
	}

	/// <summary>
	/// Type 0 returns false with (0, 0), type 1 defers to the weapon lookup, and every other type
	/// indexes an 8-row table, e.g. type 3 gives (66, 232); types above 7 fall outside that table.
	/// </summary>
	public static bool GetItemSymbolIconTexCoord(int item_id, out int getx, out int gety)
	{
		int item_type = itemdata.GetItemType(item_id);
		if (item_type == 0)
		{
			getx = 0;
			gety = 0;
			return false;
		}
		if (item_type != 1)
		{
			short[,] tbl = new short[8, 2]
			{
				{ 0, 0 },
				{ 0, 0 },
				{ 44, 232 },
				{ 66, 232 },
				{ 88, 232 },
				{ 110, 232 },
				{ 132, 232 },
				{ 154, 232 }
			};
			getx = tbl[item_type, 0];
			gety = tbl[item_type, 1];
			return true;
		}
		return GetWeaponSymbolIconTexCoord(item_id, out getx, out gety);
	}

	/// <summary>
	/// Accepts skill types 0 to 16, matching the 17 rows of skill_symbol_tbl. Because getx and gety
	/// are ref, a rejected type leaves the caller's values unchanged.
	/// </summary>
	public static bool GetSkillSymbolIconTexCoord(int skill_type, ref int getx, ref int gety)
	{
		if (skill_type < 0 || 17 <= skill_type)
		{
			return false;
		}
		getx = skill_symbol_tbl[skill_type, 0];
		gety = skill_symbol_tbl[skill_type, 1];
		return true;
	}

	/// <summary>
	/// Skill ids 694 and 269 skip the per-unit lookup and take row 6 (176, 208); all other ids are
	/// turned into a skill type for the unit and pass through the range-checked overload.
	/// </summary>
	public static bool GetSkillSymbolIconTexCoord(int unit_id, int skill_id, ref int getx, ref int gety)
	{
		if (skill_id == 694 || skill_id == 269)
		{
			getx = skill_symbol_tbl[6, 0];
			gety = skill_symbol_tbl[6, 1];
			return true;
		}
		int skillTypeForActionID = player_grow.GetSkillTypeForActionID(unit_id, skill_id);
		return GetSkillSymbolIconTexCoord(skillTypeForActionID, ref getx, ref gety);
	}

	/// <summary>
	/// A negative type returns 0 and leaves x and y unchanged; types 0 to 13 index the table and
	/// return 1, e.g. type 4 gives (22, 136). The table's rows are not in left-to-right order: rows
	/// 7 to 9 fill the gaps between rows 0 to 3.
	/// </summary>
	public static int GetMonsterFamilyIconTexCoord(int mons_type, ref int x, ref int y)
	{
		if (mons_type < 0)
		{
			return 0;
		}
		short[,] tbl = new short[14, 2]
		{
			{ 0, 112 },
			{ 44, 112 },
			{ 88, 112 },
			{ 132, 112 },
			{ 22, 136 },
			{ 66, 136 },
			{ 110, 136 },
			{ 22, 112 },
			{ 66, 112 },
			{ 110, 112 },
			{ 0, 136 },
			{ 44, 136 },
			{ 88, 136 },
			{ 132, 136 }
		};
		x = tbl[mons_type, 0];
		y = tbl[mons_type, 1];
		return 1;
	}

	/// <summary>
	/// A new table is built on each call; it ends with a -1 sentinel. Some monster ids share a
	/// picture, e.g. 521, 522 and 523 all use 19.
	/// </summary>
	public static MONSTER_FACETEX_INFO[] GetMonsterFaceTextureTable()
	{
		MONSTER_FACETEX_INFO[] table = new MONSTER_FACETEX_INFO[]
		{
			new MONSTER_FACETEX_INFO(500, 0),
			new MONSTER_FACETEX_INFO(501, 0),
			new MONSTER_FACETEX_INFO(502, 0),
			new MONSTER_FACETEX_INFO(503, 1),
			new MONSTER_FACETEX_INFO(504, 2),
			new MONSTER_FACETEX_INFO(505, 3),
			new MONSTER_FACETEX_INFO(506, 4),
			new MONSTER_FACETEX_INFO(507, 5),
			new MONSTER_FACETEX_INFO(508, 6),
			new MONSTER_FACETEX_INFO(509, 7),
			new MONSTER_FACETEX_INFO(510, 8),
			new MONSTER_FACETEX_INFO(511, 9),
			new MONSTER_FACETEX_INFO(512, 10),
			new MONSTER_FACETEX_INFO(513, 11),
			new MONSTER_FACETEX_INFO(514, 12),
			new MONSTER_FACETEX_INFO(515, 13),
			new MONSTER_FACETEX_INFO(516, 14),
			new MONSTER_FACETEX_INFO(517, 15),
			new MONSTER_FACETEX_INFO(518, 16),
			new MONSTER_FACETEX_INFO(519, 17),
			new MONSTER_FACETEX_INFO(520, 18),
			new MONSTER_FACETEX_INFO(521, 19),
			new MONSTER_FACETEX_INFO(522, 19),
			new MONSTER_FACETEX_INFO(523, 19),
			new MONSTER_FACETEX_INFO(524, 20),
			new MONSTER_FACETEX_INFO(525, 21),
			new MONSTER_FACETEX_INFO(526, 22),
			new MONSTER_FACETEX_INFO(527, 23),
			new MONSTER_FACETEX_INFO(528, 24),
			new MONSTER_FACETEX_INFO(529, 25),
			new MONSTER_FACETEX_INFO(530, 26),
			new MONSTER_FACETEX_INFO(531, 27),
			new MONSTER_FACETEX_INFO(532, 28),
			new MONSTER_FACETEX_INFO(533, 29),
			new MONSTER_FACETEX_INFO(534, 30),
			new MONSTER_FACETEX_INFO(535, 31),
			new MONSTER_FACETEX_INFO(536, 32),
			new MONSTER_FACETEX_INFO(537, 33),
			new MONSTER_FACETEX_INFO(538, 34),
			new MONSTER_FACETEX_INFO(539, 35),
			new MONSTER_FACETEX_INFO(540, 36),
			new MONSTER_FACETEX_INFO(541, 37),
			new MONSTER_FACETEX_INFO(542, 38),
			new MONSTER_FACETEX_INFO(543, 38),
			new MONSTER_FACETEX_INFO(544, 38),
			new MONSTER_FACETEX_INFO(545, 39),
			new MONSTER_FACETEX_INFO(546, 40),
			new MONSTER_FACETEX_INFO(547, 41),
			new MONSTER_FACETEX_INFO(548, 42),
			new MONSTER_FACETEX_INFO(549, 42),
			new MONSTER_FACETEX_INFO(550, 43),
			new MONSTER_FACETEX_INFO(551, 43),
			new MONSTER_FACETEX_INFO(552, 44),
			new MONSTER_FACETEX_INFO(553, 45),
			new MONSTER_FACETEX_INFO(554, 46),
			new MONSTER_FACETEX_INFO(555, 47),
			new MONSTER_FACETEX_INFO(556, 48),
			new MONSTER_FACETEX_INFO(557, 49),
			new MONSTER_FACETEX_INFO(558, 50),
			new MONSTER_FACETEX_INFO(559, 51),
			new MONSTER_FACETEX_INFO(560, 52),
			new MONSTER_FACETEX_INFO(561, 53),
			new MONSTER_FACETEX_INFO(562, 54),
			new MONSTER_FACETEX_INFO(563, 55),
			new MONSTER_FACETEX_INFO(564, 56),
			new MONSTER_FACETEX_INFO(565, 57),
			new MONSTER_FACETEX_INFO(566, 58),
			new MONSTER_FACETEX_INFO(567, 59),
			new MONSTER_FACETEX_INFO(568, 60),
			new MONSTER_FACETEX_INFO(569, 61),
			new MONSTER_FACETEX_INFO(570, 62),
			new MONSTER_FACETEX_INFO(571, 63),
			new MONSTER_FACETEX_INFO(572, 64),
			new MONSTER_FACETEX_INFO(573, 65),
			new MONSTER_FACETEX_INFO(574, 66),
			new MONSTER_FACETEX_INFO(575, 67),
			new MONSTER_FACETEX_INFO(576, 68),
			new MONSTER_FACETEX_INFO(894, 69),
			new MONSTER_FACETEX_INFO(895, 70),
			new MONSTER_FACETEX_INFO(897, 71),
			new MONSTER_FACETEX_INFO(-1, 0)
		};
		return table;
	}

	/// <summary>
	/// Scans linearly until the sentinel; 128 is only an upper bound above the 81 entries. Each
	/// sheet is a 6x6 grid of 48-pixel cells, so pic_id 40 gives sheet 1 and cell 4, that is x =
	/// 192 and y = 0 with "mticon1". An id that is not found returns null and leaves x and y
	/// unchanged.
	/// </summary>
	public static string GetMonsterFaceTextureInfo(int mos_id, ref int x, ref int y)
	{
		MONSTER_FACETEX_INFO[] monsterFaceTextureTable = GetMonsterFaceTextureTable();
		for (int i = 0; i < 128; i++)
		{
			MONSTER_FACETEX_INFO info = monsterFaceTextureTable[i];
			if (info.mos_id < 0)
			{
				break;
			}
			if (info.mos_id == mos_id)
			{
				int tex_no = info.pic_id / 36;
				int pic_no = info.pic_id % 36;
				x = 48 * (pic_no % 6);
				y = 48 * (pic_no / 6);
				return new string[2] { "mticon0", "mticon1" }[tex_no];
			}
		}
		return null;
	}

	public static void MonsterFaceDataInit()
	{
		mfTexture[0] = null;
		mfTexture[1] = null;
		mfTexture[2] = null;
		mfTexture[3] = null;
	}

	/// <summary>
	/// Each row is {x, y, width, height}, e.g. type 2 gives (50, 218, 52, 18). Types outside 0 to 5
	/// return 0 and leave the outputs unchanged.
	/// </summary>
	public static int GetParamFontTexCrd(int _param_type, ref int getx, ref int gety, ref int getw, ref int geth)
	{
		int[,] tbl = new int[6, 4]
		{
			{ 0, 182, 40, 18 },
			{ 0, 200, 50, 18 },
			{ 50, 218, 52, 18 },
			{ 50, 236, 50, 18 },
			{ 102, 218, 56, 18 },
			{ 102, 236, 64, 18 }
		};
		if (_param_type < 0 || 5 < _param_type)
		{
			return 0;
		}
		getx = tbl[_param_type, 0];
		gety = tbl[_param_type, 1];
		getw = tbl[_param_type, 2];
		geth = tbl[_param_type, 3];
		return 1;
	}

	/// <summary>
	/// When flag is true, starts the sine alpha blink. When it is false, restores full alpha and
	/// resets the palette animation, so the part is not left partly faded.
	/// </summary>
	public static void MenuPartsEasyAnimeBlink1(CMenuPartsGroupManager pPman, eMPTS_UNIQUE_ID unique_id, bool flag)
	{
		if (!pPman)
		{
			return;
		}
		if (flag)
		{
			pPman.SetPalletAnime(unique_id, eMPARTS_PALANIME.PALANIME_BLINK_ALPSIN_0_100);
		}
		else
		{
			pPman.SetAlpha(unique_id, 1f);
			pPman.InitPalletAnime(unique_id);
		}
	}

	/// <summary>
	/// tbl must end with a negative value: the loop stops at the first negative entry, and without
	/// one it reads past the end of the array and throws.
	/// </summary>
	public static void MenuPartsVisibilityFlag(int[] tbl, bool flag)
	{
		CMenuPartsGroupManager menuPartsMan = menu_base.GetMenuPartsMan();
		if (!(bool)menuPartsMan)
		{
			return;
		}
		for (int i = 0; tbl[i] >= 0; i++)
		{
			menuPartsMan.SetVisibilityEx((eMPTS_UNIQUE_ID)tbl[i], flag, -1);
		}
	}

	/// <summary>
	/// Sets an HP blink on part 5145 + chara_id * 2: at or below 8% of max HP it uses the dying
	/// blink, at or below 25% the pinch blink, and above that it stays steady; e.g. 20 of 100 HP
	/// (0.2) gives the pinch blink. When a monster team is called, HP comes from battle monster 160
	/// + mons and the four parts at the chara_id offsets are hidden afterwards; otherwise HP comes
	/// from save data. It always returns 0.
	/// </summary>
	public static int UpdateDrawPersonBtlSts(int chara_id, int mons = -1)
	{
		CMenuPartsGroupManager menuPartsMan = menu_base.GetMenuPartsMan();
		CUserData userData = dq_main.SaveData.UserData;
		if (!menuPartsMan || !userData)
		{
			return 0;
		}
		menuPartsMan.SetVisibility((eMPTS_UNIQUE_ID)(100035 + chara_id));
		menuPartsMan.SetVisibility((eMPTS_UNIQUE_ID)(100039 + chara_id));
		menuPartsMan.SetVisibility((eMPTS_UNIQUE_ID)(5121 + chara_id));
		menuPartsMan.SetVisibility((eMPTS_UNIQUE_ID)(5125 + chara_id));
		if (battle_cmd.DQCmdBattleMan.IsNowTeamCalled())
		{
			// mons indexes this three-slot array, so it has to be 0, 1 or 2 on this path.
			string[] mons_name = new string[3];
			BTL_CHARA_INFO charaInfoPtrScene = dq_battle.btlChrMan.GetCharaInfoPtrScene(160 + mons);
			if (charaInfoPtrScene == null)
			{
				return 0;
			}
			if (!charaInfoPtrScene.IsEnable() || charaInfoPtrScene.IsStandby())
			{
				return 0;
			}
			mons_name[mons] = string.Empty;
			int unit_id = charaInfoPtrScene.unit_id;
			// A positive metamorphose_unit_id takes precedence over the base unit id.
			if (charaInfoPtrScene.metamorphose_unit_id > 0)
			{
				unit_id = charaInfoPtrScene.metamorphose_unit_id;
			}
			if (unit_id == 894 || unit_id == 895 || unit_id == 897)
			{
				lang_func.GetSystemWordMonsterName(out mons_name[mons], unit_id);
			}
			else
			{
				mons_name[mons] = lang_func.GetSystemHaikaiMonsName(unit_id);
				lang_func.StrCopy_NounConv(ref mons_name[mons]);
			}
			int font_h = 0;
			// font_h is always 0 here, so y is always 54; -999 leaves font 0's x as it is.
			int y = 54 - font_h / 2;
			menuPartsMan.SetFontXY((eMPTS_UNIQUE_ID)(5105 + chara_id), 0, -999, y);
			float hpMax = charaInfoPtrScene.GetHpMax();
			float hp = charaInfoPtrScene.GetHp();
			// The reset comes before the threshold checks so that a part that was blinking becomes
			// steady again once HP rises above 25%.
			menuPartsMan.SetAlpha((eMPTS_UNIQUE_ID)(5145 + chara_id * 2), 1f);
			menuPartsMan.InitPalletAnime((eMPTS_UNIQUE_ID)(5145 + chara_id * 2));
			// If hpMax is 0, the float division gives infinity or NaN; both fail the threshold
			// checks, so no blink is set.
			float hp_rate = hp / hpMax;
			if (hp_rate <= 0.08f)
			{
				menuPartsMan.SetPalletAnime((eMPTS_UNIQUE_ID)(5145 + chara_id * 2), eMPARTS_PALANIME.PALANIME_BLINK_ALPSIN_HP_DYING);
			}
			else if (hp_rate <= 0.25f)
			{
				menuPartsMan.SetPalletAnime((eMPTS_UNIQUE_ID)(5145 + chara_id * 2), eMPARTS_PALANIME.PALANIME_BLINK_ALPSIN_HP_PINCHI);
			}
			menuPartsMan.SetVisibility((eMPTS_UNIQUE_ID)(100035 + chara_id), false);
			menuPartsMan.SetVisibility((eMPTS_UNIQUE_ID)(100039 + chara_id), false);
			menuPartsMan.SetVisibility((eMPTS_UNIQUE_ID)(5121 + chara_id), false);
			menuPartsMan.SetVisibility((eMPTS_UNIQUE_ID)(5125 + chara_id), false);
		}
		else
		{
			float hp_max = userData.GetHp(chara_id, GETUSER_PARAM.GETUSER_PARAM_MAX);
			float hp_now = userData.GetHp(chara_id, GETUSER_PARAM.GETUSER_PARAM_NOW);
			menuPartsMan.SetAlpha((eMPTS_UNIQUE_ID)(5145 + chara_id * 2), 1f);
			menuPartsMan.InitPalletAnime((eMPTS_UNIQUE_ID)(5145 + chara_id * 2));
			float hp_rate2 = hp_now / hp_max;
			if (hp_rate2 <= 0.08f)
			{
				menuPartsMan.SetPalletAnime((eMPTS_UNIQUE_ID)(5145 + chara_id * 2), eMPARTS_PALANIME.PALANIME_BLINK_ALPSIN_HP_DYING);
			}
			else if (hp_rate2 <= 0.25f)
			{
				menuPartsMan.SetPalletAnime((eMPTS_UNIQUE_ID)(5145 + chara_id * 2), eMPARTS_PALANIME.PALANIME_BLINK_ALPSIN_HP_PINCHI);
			}
			int font_h2 = 0;
			// As in the battle path, font_h2 is 0, so y2 is always 54.
			int y2 = 54 - font_h2 / 2;
			menuPartsMan.SetFontXY((eMPTS_UNIQUE_ID)(5105 + chara_id), 0, -999, y2);
		}
		return 0;
	}

	/// <summary>
	/// During a called monster team, shows one status-error part for each enabled, non-standby
	/// monster 160 to 162, packed from MUID_CHR0_STSERR upward: if monster 160 is on standby,
	/// monster 161 uses the first id. Otherwise each of the four party members uses its own offset
	/// j, so gaps can remain. Parts are only shown here, never hidden.
	/// </summary>
	public static void UpdateDrawPartyFaceEffect(eFACE_EFFECT_MODE mode, int normal_set = 0)
	{
		CMenuPartsGroupManager menuPartsMan = menu_base.GetMenuPartsMan();
		CUserData userData = dq_main.SaveData.UserData;
		if (!menuPartsMan || !userData)
		{
			return;
		}
		eMPTS_UNIQUE_ID stserr_id = eMPTS_UNIQUE_ID.MUID_CHR0_STSERR;
		bool team_called = false;
		if (dq_main.IsBattleMode() && battle_cmd.DQCmdBattleMan.IsNowTeamCalled())
		{
			team_called = true;
		}
		if (team_called)
		{
			int count = 0;
			for (int i = 0; i < 3; i++)
			{
				BTL_CHARA_INFO charaInfoPtrScene = dq_battle.btlChrMan.GetCharaInfoPtrScene(160 + i);
				if (charaInfoPtrScene != null && charaInfoPtrScene.IsEnable() && !charaInfoPtrScene.IsStandby())
				{
					eMPTS_UNIQUE_ID unique_id = (eMPTS_UNIQUE_ID)((int)stserr_id + count);
					menuPartsMan.SetVisibilityEx(unique_id, true);
					count++;
				}
			}
			return;
		}
		for (int j = 0; j < 4; j++)
		{
			if (userData.CheckCharaNowParty(j))
			{
				eMPTS_UNIQUE_ID unique_id2 = (eMPTS_UNIQUE_ID)((int)stserr_id + j);
				menuPartsMan.SetVisibilityEx(unique_id2, true);
			}
		}
	}

	/// <summary>
	/// Records current HP, MP and status for characters 0 to 3 from save data and clears the flag,
	/// so that the next CompStatusUpdateInfo redraws.
	/// </summary>
	public static void InitSaveStatusUpdateInfo()
	{
		status_compare_flag = false;
		for (int i = 0; i < 4; i++)
		{
			_chara_update_status[i].id = (short)i;
			_chara_update_status[i].hp = (short)dq_main.SaveData.UserData.GetHp(i, GETUSER_PARAM.GETUSER_PARAM_NOW);
			_chara_update_status[i].mp = (short)dq_main.SaveData.UserData.GetMp(i, GETUSER_PARAM.GETUSER_PARAM_NOW);
			_chara_update_status[i].status = dq_main.SaveData.UserData.GetUnitParamCharaID(i).GetStatusInfo();
		}
	}

	/// <summary>
	/// Mode 1 refreshes the battle face effects and any other mode redraws the field status. Only
	/// the first call after InitSaveStatusUpdateInfo has any effect.
	/// </summary>
	public static void CompStatusUpdateInfo(int mode = 0)
	{
		if (!status_compare_flag)
		{
			status_compare_flag = true;
			if (mode == 1)
			{
				UpdateDrawPartyFaceEffect(eFACE_EFFECT_MODE.FACE_EFFECT_MODE_BTL);
			}
			else
			{
				fieldcmd_util.UpdateDrawPersonSts();
			}
		}
	}
}
