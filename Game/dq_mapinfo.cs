/*
 * Loads map configuration scripts into static tables and answers per-map questions by map number.
 * dqLoadMapName runs a script interpreter over the language-specific map list: the "MN" handler
 * sizes the MAP_NAME table and each "M" handler fills the next record, so a map's number is its
 * position in that file. dqLoadMapInfo then loads camera and wind parameters and parses the battle
 * map config in two passes, counting first and filling second, resolving names through
 * SearchMapNo. For that reason, and because IsYamiWorld caches its lookups, map names must be
 * loaded before the other loaders and queries run. LoadMapUseEffectTable reads a per-map effect
 * list that BuildMapUseEffect and ClearMapUseEffect use to load and release effect scripts.
 */
using Debug = cpp.Debug;
using System;

/// <summary>
/// One record per map, filled by mlMAP_NAME; its index in the table is the map number used by every
/// query in dq_mapinfo.
/// </summary>
public class MAP_NAME : CppClass
{
	public string name;//map name
	public string title;//map title
	/// <summary>
	/// Empty strings from the script are stored as null, and the loader asserts the value does not
	/// start with an uppercase letter.
	/// </summary>
	public string ship_place_block;//船マップに移動したとき村と再会させる先のマップ書き換え先
	public string npc_talk;//NPC会いたい相手失踪などのとき使用
	public short sound;
	public sbyte type;
	public DQ_MT sel;//マップ選択タイプ
	/// <summary>
	/// Built from two script values: the first is ORed in at bit 0, the second is shifted left by
	/// one before being ORed in.
	/// </summary>
	public MAPINFO_BTL battle_bit;
	/// <summary>
	/// Combines three script flags: the horse flag gives LOAD_HORSE, the etc flag gives the bit
	/// with value 2, and the relemito flag gives RILEMITO.
	/// </summary>
	public MAPINFO_ETC bit_etc;
	public bool timefade;//時間フェードするかどうか？
	public REXE rula_check;//RULA室内に移動できるかどうか？
	public sbyte ext_mottype;//外部読み込むモーションデータタイプ -1でなしだから8bitじゃ足りない
	public sbyte rula_flag_no;//ゲームフラグルーラ番号

}

public class MapJumpMapInfo : CppClass
{
	public int MapID;
	public int texb;
	public int stack_no;
	public int eff_texb;
	public int sky_texb;
	public BytePtr read_buf;
}

public class COM_MAPJUMP_INFO : CppClass
{
	public int tree_block;
	public int grass_block;
	public int sky_block;
	/// <summary>
	/// MemberwiseClone copies the three int fields, so the copy can be changed without touching the
	/// source.
	/// </summary>
	public COM_MAPJUMP_INFO ShallowCopy()
	{
		return (COM_MAPJUMP_INFO)
				  this.MemberwiseClone();
	}
}

/// <summary>
/// All state is static and shared, filled by the loaders below and read by the query methods.
/// </summary>
public static class dq_mapinfo
{
	/// <summary>BGM number of the world field theme, the default field BGM.</summary>
	public const int BGM_NO_FIELD_05 = 5;
	//define
	public const int OPENING_MAP_NO = 8;//縦にスクロールするマップ

	/// <summary>
	/// SearchMapNo returns this number for any field-style name such as "a_05", so all field areas
	/// share one map number.
	/// </summary>
	public const int FIELD_MAP_NO = 27;
	/// <summary>
	/// Treated like the world map in GetBattleMapNo and exempt from the encounter check in
	/// IsEnableRenkin.
	/// </summary>
	public const int SEA_MAP_NO = 377;//桟橋に行くとタカへジャンプ

	public const int BIRD_MAP_NO = 407;//地図を持たないとダンジョンへ

	public const int X05_KAIROU_NO = 435;//特別な入れないダンジョン

	//休止中のマップ
	public const int DEF_MAP_KAKUTOUJYO = 247;
	public const int DEF_MAP_EJYEUSU_SEKIHI = 288;
	public const int DEF_MAP_NAZO_SEKIHI = 282;

	//地図を持たないとダンジョンへ入れない
	public const int DEF_MAP_BIRDAREA_1 = 409;
	public const int DEF_MAP_KAZENARIOKA = 408;
	public const int DEF_MAP_BIRDAREA_4 = 421;
	public const int DEF_MAP_BIRDAREA_5 = 439;
	public const int DEF_MAP_BIRDAREA_6 = 422;
	public const int DEF_MAP_BIRDAREA_7 = 423;

	/// <summary>
	/// Fallback battle maps chosen by GetBattleMapNo when no tile battle number is given, split by
	/// dungeon, tower and everything else.
	/// </summary>
	public const string BTL_DMYMAP_NAME = "b01z01";
	public const string BTL_DMYMAP_NAME_DNG = "b01z02";
	public const string BTL_DMYMAP_NAME_TOWER = "b01z03";

	public const int MAP_SEL_TYPE_NUM = 12;



	/*--- INTERNAL WORK ---*/

	static ushort MapNameNum;
	/// <summary>
	/// Indexed by map number; allocated by mlMAP_NAME_NUM with MapNameNum entries.
	/// </summary>
	static MAP_NAME[] map_name;


	static ushort BtlMapInfoNum;
	/// <summary>
	/// Null marks the counting pass of mlBTLMAP_INFO; after allocation it holds BtlMapInfoNum
	/// entries.
	/// </summary>
	static BTL_MAPINFO[] btl_mapinfo;

	//map_base_effect
	static short pMapEffectTableNum;
	static MAP_BASE_EFFECT[] pMapEffectTable;

	private enum MAP_EFFECTTYPE
	{
		MAP_EFFECT_SCRIPT,
		MAP_EFFECT_PROG_WEATHER,
	};



	/// <summary>
	/// now_no is the next MAP_NAME slot to fill and ends equal to the number of "M" entries read;
	/// enc_num_check is the same write index for battle map entries.
	/// </summary>
	static short now_no, enc_num_check;
	static short pmap_effscript_no;

	/// <summary>
	/// Tag tables map script tag names to the handler the interpreter calls for each matching line.
	/// </summary>
	static SPI_TAG_PARAM[] spi_tag_dqLoadMapName = new SPI_TAG_PARAM[] {
		new SPI_TAG_PARAM("MN", mlMAP_NAME_NUM),
		new SPI_TAG_PARAM("M", mlMAP_NAME),
	};

	static SPI_TAG_PARAM[] spi_tag_dqLoadMapInfo = new SPI_TAG_PARAM[] {
		new SPI_TAG_PARAM("EL", mlBTLMAP_INFO)
	};

	static SPI_TAG_PARAM[] spi_tag_LoadMapUseEffectTable = new SPI_TAG_PARAM[] {
		new SPI_TAG_PARAM("EFNUM", MEFF_NUM),
		new SPI_TAG_PARAM("EF", MEFF_ENTRY),
	};

	//マップ選択タイプごとの戦闘マップ名の頭文字
	static string[] map_h_str = {
		"n", "m", "c", "x", "t", "d", "s", "f", "s", "b", "f"
	};


	//WORLD MAP MODE
	public static sbyte WorldMapMode = 0;

	/// <summary>
	/// Resets the count first, so if the file fails to load every lookup returns null or -1 instead
	/// of reading stale records.
	/// </summary>
	public static void dqLoadMapName(BytePtr read_buf, mgCStack stack, int LangCode)
	{
		MapNameNum = 0;
		int size;
		// The buffer is aligned before the language-specific file is read into it.
		FileBytePtr buf = (FileBytePtr)mloop.AlignAddress(read_buf);
		if (!lang_func.LoadFile2_Lang("map/map10.cfg", ref buf, out size))
		{
			return;
		}
		CScriptInterpreter in_def = new CScriptInterpreter();
		in_def.SetTag(spi_tag_dqLoadMapName);
		in_def.SetScript((BytePtr)buf, size);
		// Running the script calls mlMAP_NAME_NUM for the "MN" line and mlMAP_NAME for each "M"
		// line, in file order.
		in_def.Run();
	}

	/// <summary>
	/// All files share one buffer; because LoadFile2 takes it by ref, the start is saved in
	/// copy_buff and restored before each load.
	/// </summary>
	public static void dqLoadMapInfo(FileBytePtr read_buff, mgCStack stack)
	{
		int size;
		BytePtr copy_buff = (BytePtr)read_buff;

		// Camera and wind files are read from "bin/", the battle map config from "map/", and the
		// directory is reset with null at the end.
		file.ChangeDir("bin/");
		if (@file.LoadFile2("mapinfo3.bin", ref read_buff, out size))
		{
			// A separate buffer of the file's size is allocated and passed to LoadCameraParamInfo
			// along with the loaded data.
			BytePtr info = new BytePtr(new byte[(size)]);
			prog_libparam.LoadCameraParamInfo(ref info, (BytePtr)read_buff, size);
		}
		read_buff = (FileBytePtr)copy_buff;
		//風
		if (@file.LoadFile2("mapwind.bin", ref read_buff, out size))
		{
			prog_libparam.LoadWindInfo((BytePtr)read_buff, size);
		}

		file.ChangeDir("map/");
		read_buff = (FileBytePtr)copy_buff;
		// Clearing the table and count makes the first interpreter run a counting pass in
		// mlBTLMAP_INFO.
		btl_mapinfo = null;
		BtlMapInfoNum = 0;
		if (@file.LoadFile2("btl_map0.cfg", ref read_buff, out size))
		{
			CScriptInterpreter in_def = new CScriptInterpreter();
			in_def.SetTag(spi_tag_dqLoadMapInfo);

			in_def.SetScript((BytePtr)read_buff, size);
			// First run only counts "EL" lines. With 40 lines, BtlMapInfoNum becomes 40, a
			// 40-entry table is allocated, and the second run writes indexes 0 to 39.
			in_def.Run();
			// Reset before the second pass so entries are written from index 0.
			enc_num_check = 0;
			btl_mapinfo = mg_memory.NEW_TABLE<BTL_MAPINFO>(null, BtlMapInfoNum);
			in_def.SetScript((BytePtr)read_buff, size);
			in_def.Run();
		}
		@file.ChangeDir(null);

		return;
	}
	/// <summary>
	/// Linear scan returning the first entry whose map_no matches; null when the table was never
	/// built or nothing matches.
	/// </summary>
	public static BTL_MAPINFO SearchBattleMapInfo(int map_no)
	{
		if (btl_mapinfo == null)
		{
			return null;
		}
		for (int i = 0; i < BtlMapInfoNum; i++)
		{
			BTL_MAPINFO p = btl_mapinfo[i];

			if (p.map_no == map_no)
			{
				return p;
			}
		}
		return null;
	}

	public static string GetMapName(int map_no)
	{
		MAP_NAME p = GetMapNameInfo(map_no);
		if ((p == null))
		{
			return (null);
		}
		return (p.name);
	}

	public static string GetMapTitle(int map_no)
	{
		MAP_NAME p = GetMapNameInfo(map_no);
		if ((p == null))
		{
			return (null);
		}
		return (p.title);
	}

	/// <summary>
	/// Uses the first three characters of the name as the folder: "m12i01" gives "map/m12/m12i01",
	/// while a name shorter than three characters is used whole, so "wm" gives "map/wm/wm".
	/// </summary>
	public static void GetMapPath(out string map_path, string map_name)
	{
		string headp;
		int len = map_name.Length;
		if (len >= 3)
		{

			headp = map_name.Substring(0, 3);

		}
		else
		{
			headp = map_name;
		}
		//MAPもフィールドもここを通る
		map_path = "map/" + headp + "/" + map_name;
		return;
	}


	/// <summary>
	/// Picks a battle map number from the current map and the tile's battle number. Cases are tried
	/// in order: map "s11", then the world map or SEA_MAP_NO, then "s38i02", then a name built from
	/// the map's select type; a tile below 1 finally overrides all of them with a dummy map.
	/// </summary>
	public static int GetBattleMapNo(int map_no, int tile)
	{
		int ret = 0;
		int bridge_flag = tile;
		bool fieldtaka_flag = false;
		bool seamap_flag = false;
		if ((SearchMapNo("s11") == map_no))
		{
			fieldtaka_flag = true;
		}
		if ((map_no == SearchMapNo("wm") || map_no == SEA_MAP_NO))
		{
			seamap_flag = true;
		}
		// Tile numbers below 1 are clamped to 1 only for building the name; the dummy override
		// below still uses the original value.
		if ((bridge_flag < 1))
		{
			bridge_flag = 1;
		}
		// Two-digit, zero-padded: 7 becomes "07", 12 stays "12".
		string str_num = bridge_flag.ToString("D2");
		if (fieldtaka_flag)
		{
			// Tries "s11b01" first and falls back to "b01s11" when that name is not in the table.
			ret = SearchMapNo("s11b01");
			if (ret < 0)
			{
				ret = SearchMapNo("b01s11");
			}
		}
		else if (seamap_flag)
		{
			ret = SearchMapNo("b01f05");
		}
		else if (SearchMapNo("s38i02") == map_no)
		{//宿屋の内部マップ
			ret = SearchMapNo("b01s01");
		}
		else
		{
			// The select type indexes map_h_str for the letter. For type 1 and tile 3 the name is
			// "b01" + "m" + "03" = "b01m03"; a name not found asserts.
			string bf_name = "b01" + map_h_str[((byte)GetMapSelType(map_no))] + str_num;
			ret = SearchMapNo(bf_name);
			Debug.AssertMsg(ret >= 0, "encount map [" + bf_name + "] not found. map_no=" + map_no + " tile=" + tile);
		}
		// Applied after every branch above, so a tile below 1 always ends on one of the three
		// dummy battle maps.
		if ((tile < 1))
		{
			ret = SearchMapNo(BTL_DMYMAP_NAME);
			DQ_MT sel_type = GetMapSelType(map_no);
			if ((sel_type == DQ_MT.DUNGEON))
			{
				ret = SearchMapNo(BTL_DMYMAP_NAME_DNG);
			}
			if ((sel_type == DQ_MT.TOWER))
			{
				ret = SearchMapNo(BTL_DMYMAP_NAME_TOWER);
			}
		}
		return (ret);
	}

	/// <summary>
	/// With no polygon the default dummy battle map is returned; otherwise the polygon's btlmap
	/// attribute is used as the tile number.
	/// </summary>
	public static int GetBattleMapNo(int map_no, CCPoly poly)
	{
		if (poly == null)
		{
			return SearchMapNo(BTL_DMYMAP_NAME);
		}

		return (GetBattleMapNo(map_no, poly.attr.btlmap));
	}

	/// <summary>
	/// Returns the map number for a name, or -1 when the name is null or not found.
	/// </summary>
	public static int SearchMapNo(string name)
	{
		if ((name == null))
		{
			return (-1);
		}
		// Field-style names have a letter a to v, an underscore and a digit 0 to 2. Characters 2
		// and 3 are parsed: "a_05" gives 5, within 0 to 27, so FIELD_MAP_NO is returned; "c_29"
		// gives 29 and returns -1.
		if ((name[1] == '_' && ('a' <= name[0] && name[0] <= 'v') && ('0' <= name[2] && name[2] <= '2')))
		{
			int no = int.Parse(name.Substring(2, 2));
			if ((0 <= no && no <= FIELD_MAP_NO))
			{
				return (FIELD_MAP_NO);
			}
			return (-1);
		}
		// Otherwise an exact match against loaded names; the first matching index wins.
		for (int i = 0; i < MapNameNum; i++)
		{
			MAP_NAME p = map_name[i];

			if ((p.name != null) && (p.name == name))
			{
				return (i);
			}
		}
		return (-1);
	}

	/// <summary>
	/// Unknown map numbers report DQ_MT.NEW.
	/// </summary>
	public static DQ_MT GetMapSelType(int map_no)
	{
		MAP_NAME p = GetMapNameInfo(map_no);
		if ((p == null))
		{
			return DQ_MT.NEW;
		}
		return p.sel;
	}

	/// <summary>
	/// Looser than SearchMapNo: only the underscore and the first letter are checked, so "b_x" also
	/// returns 1.
	/// </summary>
	public static int CheckFieldMapName(string map_name)
	{
		if ((map_name == null))
		{
			return (0);
		}
		if ((map_name[1] == '_' && ('a' <= map_name[0] && map_name[0] <= 'v')))
		{
			return (1);
		}
		return (0);
	}

	/// <summary>
	/// Returns the map's sound index, or -1 for an unknown map number.
	/// </summary>
	public static int GetMapSndDataID(int map_no)
	{
		MAP_NAME p = GetMapNameInfo(map_no);
		if ((p == null))
		{
			return -1;
		}
		int snd_data_index = p.sound;
		return (snd_data_index);
	}

	public static bool IsCheckField(int map_no)
	{
		if ((GetMapSelType(map_no) == DQ_MT.FIELD))
		{
			return true;
		}
		return false;
	}

	public static bool IsCheckWorldField(int map_no)
	{
		if ((GetMapSelType(map_no) == DQ_MT.FIELD))
		{
			return true;
		}
		return false;
	}

	public static bool IsCheckTown(int map_no)
	{
		if ((GetMapSelType(map_no) == DQ_MT.TOWN))
		{
			return true;
		}
		return false;
	}

	public static bool IsCheckCathle(int map_no)
	{
		if ((GetMapSelType(map_no) == DQ_MT.CASTLE))
		{
			return true;
		}
		return false;
	}

	public static bool IsCheckDungeon(int map_no)
	{
		if ((GetMapSelType(map_no) == DQ_MT.DUNGEON))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// True for map number 35 or for the map named "s11"; no select type is consulted.
	/// </summary>
	public static bool IsCheckSea(int map_no)
	{
		if ((map_no == 35))
		{
			return true;
		}
		string str=GetMapName(map_no);
		if ((str != null) && (str == "s11"))
		{
			return true;
		}
		return false;
	}
	public static bool IsCheckSinden(int map_no)
	{
		if ((GetMapSelType(map_no) == DQ_MT.SINDEN))
		{
			return true;
		}
		return false;
	}

	public static bool IsCheckTower(int map_no)
	{
		if ((GetMapSelType(map_no) == DQ_MT.TOWER))
		{
			return true;
		}
		return false;
	}
	public static bool IsCheckFieldShip(int map_no)
	{
		if ((GetMapSelType(map_no) == DQ_MT.FIELD_SHIP))
		{
			return true;
		}
		return false;
	}

	public static bool IsCheckFieldTaka(int map_no)
	{
		if ((GetMapSelType(map_no) == DQ_MT.FIELD_TAKA))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// True when either the BIRD or the TAKA battle bit is set in the map's battle bits.
	/// </summary>
	public static bool IsBootBattle(int map_no)
	{
		bool flg = false;

		//fld_tak1以外ならtrue
		if ((GetMapBattleInfo(map_no) & (MAPINFO_BTL.BTLBIT_BIRD | MAPINFO_BTL.BTLBIT_TAKA)) != 0)
		{
			flg = true;
		}

		return flg;
	}

	public static bool IsBattleMap(int map_no)
	{
		if ((GetMapSelType(map_no) == DQ_MT.BATTLE_FIELD))
		{
			return true;
		}
		return false;
	}

	static short[] bird_map_tableno = {
		DEF_MAP_EJYEUSU_SEKIHI,	//休止中
		DEF_MAP_NAZO_SEKIHI,	//休止中
		DEF_MAP_BIRDAREA_1,		//海底神殿
		DEF_MAP_KAZENARIOKA,	//海底神殿
		DEF_MAP_BIRDAREA_4,		//あな底で拾った地図の部屋
		DEF_MAP_BIRDAREA_5,		//カジノ城
		DEF_MAP_BIRDAREA_6,		//ウルトラメダルがある部屋
		DEF_MAP_BIRDAREA_7		//王冠を入れるダンジョン

	};

	/// <summary>
	/// Returns the table entry at index, or -1 when index is past the end or past the first
	/// negative entry; index 0 gives DEF_MAP_EJYEUSU_SEKIHI.
	/// </summary>
	public static int GetBirdAreaMapNo(int index)
	{
		for (int i = 0; i < bird_map_tableno.Length && bird_map_tableno[i] >= 0; i++)
		{
			if ((i == index))
			{
				return (bird_map_tableno[i]);
			}
		}
		return (-1);
	}

	public static bool IsBirdArea(int map_no)
	{
		for (int i = 0; i < bird_map_tableno.Length; i++)
		{
			if ((map_no == bird_map_tableno[i]))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Dungeons and towers never count as interior, whatever their names contain.
	/// </summary>
	public static bool InIntriorMap(int map_no)
	{
		if (IsCheckDungeon(map_no) || IsCheckTower(map_no))
		{
			return false;
		}
		return InIntriorMapName(map_no);
	}

	public static bool InIntriorMapName(int map_no)
	{
		MAP_NAME p = GetMapNameInfo(map_no);
		if ((p == null))
		{
			return false;
		}
		if ((p.name == null))
		{
			return false;
		}
		// Any 'i' in the name marks an interior map: "s38i02" is interior, "m12" is not.
		if ((p.name.IndexOf('i') >= 0))
		{
			return true;
		}
		return false;
	}

	// 闇の世界か判定する
	static string[] yami_list = {
	   "m12",			// 闇の世界
	   "m12i01",			// 策謀の前線基地
	   "m12i02",			// 高性能新兵器研究所
	   "m12i03",			// 堕落の底の底
	   "m12i04",			// 滅亡の淵
	   "m12i05",			// 闇の主の城
	   "t04",				// 闇の灯台
	   "t04i01",			// 苛めが始まる部屋
	   "t04i02",			// 闇の力を吸い取る装置の周辺
	   "t04i03",			// 煽られちゃう部屋のトビラ前
	   "t04i04",			// 煽られちゃう部屋
	   "t04i05",			// 飛ぶ仕掛け
	   null
	};

	/// <summary>
	/// Resolved from yami_list on the first call and kept; if that call happens before map names
	/// load, the cached -1 values stay.
	/// </summary>
	static int[] yami_list_map_no = null;
	public static bool IsYamiWorld(int map_no)
	{
		if ((yami_list_map_no == null))
		{
			// One fewer slot than yami_list because its last element is the null terminator.
			yami_list_map_no = new int[yami_list.Length - 1];
			for (int i = 0; yami_list[i] != null; i++)
			{
				yami_list_map_no[i] = SearchMapNo(yami_list[i]);
			}
		}
		bool ret = false;
		for (int i = 0; i < yami_list_map_no.Length; i++)
		{
			if ((map_no == yami_list_map_no[i]))
			{
				ret = true;
				break;
			}
		}
		// The shared field map also counts when its background is loaded and the active field
		// world is RETHISIA_URA.
		if ((map_no == FIELD_MAP_NO) && dq_fieldmap.IsFieldLoadBG())
		{
			if ((dq_fieldmap.GetFieldActiveWorldID() == FIELD_AREA.RETHISIA_URA))
			{
				ret = true;
			}
		}

		return ret;
	}

	// ルーラとは関係ない
	public static bool IsEnableRenkin(int map_no)
	{
		string map_name;
		string[] enable_renkin_text = {
		  "d04",						// ライフコッドの地下大聖堂
		  "d04i01",					// ライフコッドの地下大聖堂
		  "x03",						// 忘れられたほこら
	   };

		map_name = GetMapName(map_no);
		if ((map_name == null))
		{
			return (false);
		}
		//町のマップ
		if ((map_name[0] == 'm'))
		{
			return (true);
		}
		if (IsBirdArea(map_no))
		{
			return (true);
		}
		for (int i = 0; i < enable_renkin_text.Length; i++)
		{
			if ((enable_renkin_text[i] != map_name))
			{
				continue;
			}
			return (true);
		}
		if ((Conversion.strncmp(map_name, "c01", 3) == 0))
		{
			return (true);
		}
		if ((map_name[0] == 'd') || (map_name[0] == 't'))
		{
			return (false);
		}
		// Maps other than the field and sea maps that have normal encounters are excluded.
		if ((map_no != FIELD_MAP_NO) && (map_no != SEA_MAP_NO) && IsBootNormalEncount(map_no))
		{
			return (false);
		}
		string[] ng_id = {
		  "r01", "c02i12",
		  "s03"/*モグリの宿屋*/, "s04", "s04i01"/*盗賊のアジト*/,
		};
		for (int i = 0; i < ng_id.Length; i++)
		{
			if ((ng_id[i] != map_name))
			{
				continue;
			}
			return (false);
		}
		//くら
		if ((map_name[0] == 'x' && map_name[2] == '3'))
		{
			return (false);
		}
		//はかば
		if ((map_name[0] == 'x' && map_name[2] == '5'))
		{
			return (false);
		}
		return (true);
	}

	/// <summary>
	/// Unknown maps report no battle bits.
	/// </summary>
	public static MAPINFO_BTL GetMapBattleInfo(int map_no)
	{
		MAP_NAME p = GetMapNameInfo(map_no);
		if ((p == null))
		{
			return 0;
		}
		return p.battle_bit;
	}

	public static bool IsBootNormalEncount(int map_no)
	{
		if ((GetMapBattleInfo(map_no) & MAPINFO_BTL.BTLBIT_NORMAL) != 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the stored encounter id, which is the script value minus one with 0 read as 1, so
	/// unknown maps and script values 0 or 1 all give 0.
	/// </summary>
	public static int GetBtlGenzanHosei(int map_no)
	{
		BTL_MAPINFO p = SearchBattleMapInfo(map_no);
		if ((p == null))
		{
			return 0;
		}
		return p.enc_dec_id;
	}

	public static MAPINFO_ETC GetMapEtcInfo(int map_no)
	{
		MAP_NAME p = GetMapNameInfo(map_no);
		if ((p == null))
		{
			return 0;
		}
		return (p.bit_etc);
	}

	public static bool GetMapTimeStep(int map_no)
	{
		MAP_NAME p = GetMapNameInfo(map_no);
		if ((p == null))
		{
			return false;
		}
		return p.timefade;
	}

	/// <summary>
	/// Starts from the map's timefade flag, then forces true for town, sub, castle and sinden maps
	/// and false for field maps; other types keep timefade.
	/// </summary>
	public static bool GetMapBGMFadeFlag(int map_no)
	{
		MAP_NAME p = GetMapNameInfo(map_no);
		if ((p == null))
		{
			return false;
		}
		bool b = p.timefade;
		switch (GetMapSelType(map_no))
		{
			case DQ_MT.TOWN:
			case DQ_MT.SUB:
			case DQ_MT.CASTLE:
			case DQ_MT.SINDEN:
				b = true;
				break;
			case DQ_MT.FIELD:
				b = false;
				break;
		}
		return b;
	}


	/// <summary>
	/// Returns 0.4 for town, sub, castle and sinden maps, 1.0 for field maps, and 0 for other types
	/// and unknown maps.
	/// </summary>
	public static float GetMapBGMFadeMin(int map_no)
	{
		MAP_NAME p = GetMapNameInfo(map_no);
		if ((p == null))
		{
			return 0;
		}
		float flag_minvol = 0;
		switch (GetMapSelType(map_no))
		{
			case DQ_MT.TOWN:
			case DQ_MT.SUB:
			case DQ_MT.CASTLE:
			case DQ_MT.SINDEN:
				flag_minvol = 0.4f;
				break;
			case DQ_MT.FIELD:
				flag_minvol = 1.0f;
				break;
			default:
				flag_minvol = 0.0f;
				break;
		}
		return flag_minvol;
	}

	//use time bank change.

	public static void SetChangeTimeBand(int map_no)
	{
		// Only the second argument differs: 8 for field maps and 9 for all others.
		if (IsCheckWorldField(map_no))
		{
			xmap.SetTimeBandTime(6f,8f,17f,19f,1f);
		}
		else
		{
			xmap.SetTimeBandTime(6f,9f,17f,19f,1f);
		}
	}

	/// <summary>
	/// Returns the same answer as InIntriorMap.
	/// </summary>
	public static bool IsInteriorMapTorchSeOff(int map_no)
	{
		bool ret=InIntriorMap(map_no);

		return (ret);
	}

	public static bool IsHorseLoad(int map_no)
	{
		bool flg = false;
		if ((GetMapEtcInfo(map_no) & MAPINFO_ETC.LOAD_HORSE) != 0)
		{
			flg = true;
		}
		return flg;
	}

	/// <summary>
	/// Clears tbl, so tbl must not be null. Type 0 lists Rula destinations for the current world;
	/// other types list loaded maps and pad the rest of tbl with -1.
	/// </summary>
	public static int GetRulaMapNo(int get_type, int[] tbl, int num)
	{
		int ret = 0;

		System.Array.Clear(tbl, 0, tbl.Length);

		if (get_type == 0)
		{
			bool yami_flag = false;
			int mapno = dq_mapjump.GetNowMapNo();
			// Inside the dark world only "m12" is offered; otherwise the main rula_list is used.
			if (IsYamiWorld(mapno))
			{
				yami_flag = true;
			}
			string[] yami_rula_list = {
			  "m12",			// 闇の世界
			   null
			};
			string[] rula_list = {
			  "m01", "m02", "m03", "s01i01", "x02", "m06", "d05i01", "s02i02", "c02", "s38i01", "m04",
			  "d03", "s13i01", "c01", "c04i01", "x01", "x04", "s25i01", "m05", "s24", "s09", "c03", "d04",
			  "x03i05", "s29i01", "m08", "t03", "s14", "m09", "d10i01", "d07i01", "m07", "m10", "m11",
			  null,
			};
			string[] r_list = rula_list;
			if (yami_flag == true)
			{
				r_list = yami_rula_list;
			}
			// Both lists end with null; each name is resolved, skipped if unknown or not enabled
			// in save data, and written to the next tbl slot.
			for (int i = 0; r_list[i] != null; i++)
			{
				int map = SearchMapNo(r_list[i]);
				MAP_NAME p = GetMapNameInfo(map);
				if ((p == null))
				{
					continue;
				}

				if (dq_main.SaveData.CheckRulaEnable(p.rula_flag_no) == false)
				{
					//未収録のマップは除外
					continue;
				}
				tbl[ret++] = map;
			}
			return ret;
		}
		// Battle field and FIELD_TAKA maps and maps with empty names are skipped.
		for (int i = 0; i < MapNameNum; i++)
		{
			MAP_NAME p = map_name[i];

			//戦闘マップは除外
			if (p.sel == DQ_MT.BATTLE_FIELD)
			{
				continue;
			}
			//高揚は除外
			if (p.sel == DQ_MT.FIELD_TAKA)
			{
				continue;
			}

			if (get_type == 0)
			{
				//ルーラ用
				if (0 <= p.rula_flag_no)
				{
					//旅の扉で行けないマップは除外
					if (dq_main.SaveData.CheckRulaEnable(p.rula_flag_no) == false)
					{
						//未収録のマップは除外
						continue;
					}
				}
				else
				{
					//未収録のマップは除外
					continue;
				}
				//旅の扉のフィールド
				if (p.sel == DQ_MT.FIELD)
				{
					continue;
				}
			}
			if (p.name == null)
			{
				continue;
			}
			if ((p.name.Length < 1))
			{
				continue;
			}
			// Only the first num indexes are written, but ret counts every match: with num 10 and
			// 12 matches, 10 are stored and 12 is returned.
			if ((tbl != null) && (ret < num))
			{
				tbl[ret] = i;
			}
			ret++;
		}
		// With num 10 and 4 matches, tbl[4] to tbl[9] become -1.
		for (int i = ret; i < num; i++)
		{
			tbl[i] = -1;
		}
		return (ret);
	}

	/// <summary>
	/// Unknown maps report RULA_ROOF.
	/// </summary>
	public static REXE CheckRulaMap(int map_no)
	{
		MAP_NAME p = GetMapNameInfo(map_no);
		if ((p == null))
		{
			return REXE.RULA_ROOF;
		}
		return p.rula_check;
	}

	public static bool CheckRelemitoMap(int map_no)
	{
		MAP_NAME p = GetMapNameInfo(map_no);
		if ((p == null))
		{
			return false;
		}
		if ((p.bit_etc & MAPINFO_ETC.RILEMITO) != 0)
		{
			return true;
		}
		return false;
	}

	public static int GetRulaMapBitFlagNo(int map_no)
	{
		MAP_NAME p = GetMapNameInfo(map_no);
		if ((p == null))
		{
			return -1;
		}
		return p.rula_flag_no;
	}

	/// <summary>
	/// Scans the now_no records read at load for the first RULA_ROOF map with this flag number; -1
	/// when none match.
	/// </summary>
	public static int GetRulaMapNoSvFlag(int flag_no)
	{
		for (int i = 0; i < now_no; i++)
		{
			MAP_NAME p = GetMapNameInfo(i);
			if ((p == null))
			{
				continue;
			}
			//室内は対応外
			if ((p.rula_check != REXE.RULA_ROOF))
			{
				continue;
			}
			if ((p.rula_flag_no == flag_no))
			{
				return i;
			}
		}
		return -1;
	}

	public static string GetRulaShipPlaceBlock(int map_no)
	{
		MAP_NAME p = GetMapNameInfo(map_no);
		if ((p == null))
		{
			return null;
		}
		return (p.ship_place_block);
	}

	/// <summary>
	/// True only when the map exists and its Rula flag is enabled in save data.
	/// </summary>
	public static bool IsGoRulaMapEnable(int map_no)
	{
		MAP_NAME p = GetMapNameInfo(map_no);
		if ((p == null))
		{
			return false;
		}

		//旅の扉で行けないマップは除外
		if (dq_main.SaveData.CheckRulaEnable(p.rula_flag_no) == false)
		{
			return false;
		}

		return true;
	}

	public static int GetMapExtMotType(int map_no)
	{
		MAP_NAME p = GetMapNameInfo(map_no);
		if ((p == null))
		{
			return -1;
		}
		return p.ext_mottype;
	}
	/// <summary>
	/// When the target map has an NPC talk path, it is written to path[0] and path[1] and 1 is
	/// returned, so path needs at least two slots; otherwise nothing is written and 0 is returned.
	/// </summary>
	public static int GetMapNPCTalkFile(int map_no, string[] path, int old_map_no)
	{
		MAP_NAME p = GetMapNameInfo(map_no);
		if ((p == null))
		{
			return 0;
		}
		MAP_NAME old_map_info = GetMapNameInfo(old_map_no);
		string old_path = null;
		if (old_map_info)
		{
			old_path = old_map_info.npc_talk;
		}

		if ((p.npc_talk != null))
		{
			if ((old_path != p.npc_talk))
			{
				path[0] = p.npc_talk;
				path[1] = p.npc_talk;
				return 1;
			}
			else
			{
				path[0] = p.npc_talk;
				path[1] = p.npc_talk;
				return 1;
			}
		}
		return 0;
	}

	/// <summary>
	/// Handler for "MN": the first stack value is the record count. It allocates the table and
	/// resets now_no, so it must run before any "M" line.
	/// </summary>
	static int mlMAP_NAME_NUM(SPI_STACK st, int n)
	{
		int num = strinput.spiGetStackInt(st++);
		MapNameNum = (ushort)num;
		map_name = mg_memory.NEW_TABLE<MAP_NAME>(null, num);
		now_no = 0;
		return (1);
	}

	/// <summary>
	/// Handler for "M": fills the next record in file order. The first six slots are name, an
	/// ignored slot, title, type, sound and select type.
	/// </summary>
	static int mlMAP_NAME(SPI_STACK st, int n)
	{
		MAP_NAME p = map_name[now_no++];

		p.name = strinput.spiGetStackString(st++);
		st++;
		p.title = null;
		// Titles are read only for names not starting with 'b', so battle maps such as "b01m03"
		// keep a null title.
		if ((p.name.Length > 0 && p.name[0] != 'b'))
		{
			p.title = strinput.spiGetStackString(st);
			if (string.IsNullOrEmpty(p.title))
			{
				p.title = null;
			}
		}
		// Advances past the title slot whether or not it was read.
		st++;
		p.type = (sbyte)strinput.spiGetStackInt(st++);
		p.sound = (short)strinput.spiGetStackInt(st++);
		p.sel = (DQ_MT)(byte)strinput.spiGetStackInt(st++);
		// 17 is the six slots above plus the eleven below; shorter lines keep only the basic
		// fields and return 0.
		if ((n < 17))
		{
			return (0);
		}

		MAPINFO_BTL battle_bit = 0;
		battle_bit |= (MAPINFO_BTL)(byte)strinput.spiGetStackInt(st++);
		// Values 1 and 1 combine to 1 | (1 << 1) = 3.
		battle_bit |= (MAPINFO_BTL)(byte)(strinput.spiGetStackInt(st++) << 1);
		p.battle_bit = battle_bit;

		int horse_flag = strinput.spiGetStackInt(st++);
		p.timefade = (strinput.spiGetStackInt(st++) != 0);
		p.rula_check = (REXE)(sbyte)strinput.spiGetStackInt(st++);
		p.rula_flag_no = (sbyte)strinput.spiGetStackInt(st++);
		int etc_flag = strinput.spiGetStackInt(st++);
		p.ext_mottype = (sbyte)strinput.spiGetStackInt(st++);

		p.ship_place_block = strinput.spiGetStackString(st++);
		if (string.IsNullOrEmpty(p.ship_place_block))
		{
			p.ship_place_block = null;
		}
		Debug.AssertMsg(string.IsNullOrEmpty(p.ship_place_block) || !('A' <= p.ship_place_block[0] && p.ship_place_block[0] <= 'Z'), "UpperChar error! " + p.ship_place_block);

		p.npc_talk = strinput.spiGetStackString(st++);
		if (string.IsNullOrEmpty(p.npc_talk))
		{
			p.npc_talk = null;
		}
		int relemito_flag = strinput.spiGetStackInt(st++);

		// Assembled only after all three flags are read, since they sit in different stack slots.
		p.bit_etc = (horse_flag != 0) ? MAPINFO_ETC.LOAD_HORSE : 0;
		if ((etc_flag != 0))
		{
			p.bit_etc |= (MAPINFO_ETC)2;
		}
		if ((relemito_flag != 0))
		{
			p.bit_etc |= MAPINFO_ETC.RILEMITO;
		}

		InitLoopArg arg = mloop.GetNowInitArg();
		// Unless McLoad is set or FuncBit has bit 2, each loaded map's Rula flag is set to enabled
		// in save data.
		if (!arg.McLoad && (arg.FuncBit & 2) == 0)
		{
			dq_main.SaveData.SetRulaFlag(p.rula_flag_no, true);
		}
		return (1);
	}

	/// <summary>
	/// Handler for "EL" lines, called once per pass of dqLoadMapInfo: counts while the table is
	/// null, then fills entries at enc_num_check.
	/// </summary>
	static int mlBTLMAP_INFO(SPI_STACK st, int n)
	{
		//一回目は数えるだけ
		if ((btl_mapinfo == null))
		{
			BtlMapInfoNum++;
			return (0);
		}
		BTL_MAPINFO p = btl_mapinfo[enc_num_check];

		string mapname = strinput.spiGetStackString(st++);
		int enc_dec = strinput.spiGetStackInt(st++);
		float anten = strinput.spiGetStackFloat(st++);
		int sun = strinput.spiGetStackInt(st++);
		// 0 is treated as 1, so both store id 0; a script value of 3 stores 2.
		if ((enc_dec == 0))
		{
			enc_dec = 1;
		}
		// Names are resolved through SearchMapNo, so map names must be loaded first; an unknown
		// name stores -1.
		p.map_no = (short)SearchMapNo(mapname);
		p.enc_dec_id = (sbyte)(enc_dec - 1);
		p.m_anten = anten;
		p.sun_exist = (sbyte)sun;
		enc_num_check++;
		return (1);
	}

	/// <summary>
	/// Bounds check against MapNameNum; before dqLoadMapName succeeds the count is 0 and every
	/// lookup returns null.
	/// </summary>
	public static MAP_NAME GetMapNameInfo(int map_no)
	{
		if ((map_no < 0 || map_no >= MapNameNum))
		{
			return null;
		}
		return map_name[map_no];
	}

	/// <summary>
	/// With the table null, BuildMapUseEffect and ClearMapUseEffect return at once until the table
	/// is loaded again.
	/// </summary>
	public static void InitMapUseEffect()
	{
		pMapEffectTable = null;
		pMapEffectTableNum = 0;
		pmap_effscript_no = 0;
	}

	//読み込んだマップに応じたリソース名を追加
	//
	//機能的には二段階ある
	//マップに対応したエフェクトリソース名を実スクリプト、天候効果に追加する
	//実スクリプトのエフェクトはフィールドではBuildMapBaseEff()、
	//フィールドではfieldmap.ECreが、それぞれ調べています
	public static void LoadMapUseEffectTable(FileBytePtr read_buff)
	{
		// The path includes "map/", so no directory change is needed; the entry index is reset
		// before the script runs.
		int size;

		if (@file.LoadFile2("map/meff.lst", ref read_buff, out size))
		{
			pmap_effscript_no = 0;
			CScriptInterpreter in_def = new CScriptInterpreter();
			in_def.SetTag(spi_tag_LoadMapUseEffectTable);
			in_def.SetScript((BytePtr)read_buff, size);
			in_def.Run();
		}
		return;
	}

	/// <summary>
	/// A case-insensitive check of the first nine characters against "[weather]"; everything else
	/// is a script entry.
	/// </summary>
	static int check_effect_entrytype(string effect_name)
	{
		if ((Conversion.strncmpi(effect_name, "[weather]", 9) == 0))
		{
			return ((int)MAP_EFFECTTYPE.MAP_EFFECT_PROG_WEATHER);
		}
		return ((int)MAP_EFFECTTYPE.MAP_EFFECT_SCRIPT);
	}

	/// <summary>
	/// Handler for "EFNUM": sets the entry count and allocates the table that "EF" lines fill in
	/// order.
	/// </summary>
	static int MEFF_NUM(SPI_STACK st, int n)
	{
		pMapEffectTableNum = (short)strinput.spiGetStackInt(st++);
		pMapEffectTable = mg_memory.NEW_TABLE<MAP_BASE_EFFECT>(null, pMapEffectTableNum);
		return (1);
	}
	/// <summary>
	/// Handler for "EF": the first value is the map name and the other n - 1 are effect names, so n
	/// = 4 stores three names; null names leave their slot null.
	/// </summary>
	static int MEFF_ENTRY(SPI_STACK st, int n)
	{
		MAP_BASE_EFFECT pt = pMapEffectTable[pmap_effscript_no];

		string mapname = strinput.spiGetStackString(st++);
		pt.map_name = mapname;
		pt.effect_num = (n - 1);
		pt.effect_name = new string[pt.effect_num];

		for (int i = 0; i < pt.effect_num; i++)
		{
			string effect_name = strinput.spiGetStackString(st++);
			if ((effect_name != null))
			{
				pt.effect_name[i] = effect_name;
			}
		}
		pmap_effscript_no++;
		return (1);
	}


	//マップに対応したエフェクトをビルドする
	//sub_idが0以上ならフィールド番号で探す
	public static void BuildMapUseEffect(string map_name, int map_no, int sub_id = -1)
	{
		// Nothing to build when no effect table has been loaded.
		if ((pMapEffectTable == null))
		{
			return;
		}

		CEffectScriptMan man = dq_main.GetDqFootEffect();
		for (int i = 0; i < pMapEffectTableNum; i++)
		{
			MAP_BASE_EFFECT tbl = pMapEffectTable[i];
            bool b_work = false;
            // With sub_id 0 or more, entries are matched by "field_" plus the number, such as
            // "field_3"; otherwise by exact map name.
            if (0 <= sub_id)
            {
                string bufName = "field_" + sub_id;
                if (bufName == tbl.map_name)
                {
                    b_work = true;
                }
            }
            else if ((tbl.map_name == map_name))
            {
                b_work = true;
            }
            if(b_work == true)
			{
				//フィールドでは、地形でテクスチャを使うため、
				//テクスチャブロック番号をずらさないと参照できなくなる
				mgCTextureManager pTextureManager = mglib.mgGetTextureManager();
				MAP_BASE_EFFECT pt = tbl;

				// Loading at build level 1 lets ClearMapUseEffect remove these effects together by
				// level.
				man.ChengeBuildLevel(CEffectScriptMan.BUILD_LEVEL.BUILD_LEVEL1);		//ビルドレベルを１にする
				for (int eff_no = 0; eff_no < pt.effect_num; eff_no++)
				{
					int type = check_effect_entrytype(pt.effect_name[eff_no]);
					switch (type)
					{
						case ((int)MAP_EFFECTTYPE.MAP_EFFECT_SCRIPT):
							// The texture name suffix is "ef" plus the table index, such as "ef5",
							// and is reset with null after the script loads.
							string BlockName = "ef" + i;
							//spt_ef
							pTextureManager.TextureNameCat(BlockName);
							man.LoadBaseEffSpt(pt.effect_name[eff_no]);
							pTextureManager.TextureNameCat(null);
							break;
						case ((int)MAP_EFFECTTYPE.MAP_EFFECT_PROG_WEATHER):
							// Weather entries are not loaded here.
							break;
					}
				}
				// Only the first matching entry is built.
				break;
			}
		}
		return;
	}

	/// <summary>
	/// Clears base effects at build level 1 and deletes texture block 212; it does nothing when no
	/// effect table is loaded.
	/// </summary>
	public static void ClearMapUseEffect()
	{
		if ((pMapEffectTable == null))
		{
			return;
		}

		mgCTextureManager pTextureManager = mglib.mgGetTextureManager();
		CEffectScriptMan scriptMan = dq_main.GetDqFootEffect();
		if (scriptMan)
		{
			scriptMan.ClearBaseFromLevel(CEffectScriptMan.BUILD_LEVEL.BUILD_LEVEL1);
		}
		pTextureManager.DeleteBlock(212);
		return;
	}


}
