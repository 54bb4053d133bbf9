using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map screens (town map, dungeon map, world minimap): which kind of map the current map
/// shows (or that the party has no map of it), the map's files, its town marks and dungeon
/// blocks and jump cursors, the world points from wld2dpos.bin (saved points, ship, black dog,
/// the dark lord's lair) and the map motion of the menu.
/// </summary>
public static class guidmap
{
	/// <summary>Title of a dungeon map.</summary>
	public class DNG_TITLE_INFO
	{
		public string DisplayName = string.Empty;
	}

	public const int MAPJUMP_CURSOR_LENGTH = 2;		// カーソル1個分の長さ（x, y）

	public static bool					isMiniMapOpen;
	public static GUIDMAP_INFO			pGuidMapInfo = new GUIDMAP_INFO();
	public static WORLDPOS_INFO_HEADER	p_world_position_info_header;
	public static float					DngCurRotOffset;
	public static Vector3				InteriorPos;
	public static DNG_TITLE_INFO		DngTitleInfo = new DNG_TITLE_INFO();

	private static DQMAP					map_mode = DQMAP.DQMAP_NONE;
	private static TOWNMAP_INFO				town_info = new TOWNMAP_INFO();
	private static List<TOWN_MARK_INFO>		town_marks = new List<TOWN_MARK_INFO>();
	private static List<TOWN_NAVI_MARKINFO>	town_navi_marks = new List<TOWN_NAVI_MARKINFO>();
	private static List<DNGMAP_BASEINFO>	dng_blocks = new List<DNGMAP_BASEINFO>();
	private static List<DNG_MAPJUMP_INFO>	dng_jumps = new List<DNG_MAPJUMP_INFO>();
	private static string					read_pack;
	private static int						map_no = -1;
	private static GUID_SUBI				sub_mode = GUID_SUBI.GUID_SUBI_NONE;
	private static bool						map_motion;
	private static Vector3					black_dog_old;
	private static Vector3					ship_old;
	private static bool						ship_known;
	private static WORLDPOS_INFO_CONV[]		save_points = new WORLDPOS_INFO_CONV[0];

	//==================================================================
	//	初期化
	//==================================================================

	public static void Init()
	{
		map_mode = DQMAP.DQMAP_NONE;
		map_no = -1;
		sub_mode = GUID_SUBI.GUID_SUBI_NONE;
		town_marks.Clear();
		town_navi_marks.Clear();
		dng_blocks.Clear();
		dng_jumps.Clear();
		DngCurRotOffset = 0f;
		map_motion = false;
	}

	/// <summary>The menu's map screen: the current map in the command environment's memory.</summary>
	public static void InitGuidMap(dqCScene scene, mgCStack stack, int texno)
	{
		Init();
		InitGuidMapEach(scene);
		// The map screen: towns and dungeons with their map, else the world map.
		bool local = (map_mode == DQMAP.DQMAP_TOWN || map_mode == DQMAP.DQMAP_DUNGEON);
		GUIMap.gMapEntrance = GUIMapEntrance.Field;	// its open releases the lock the field's direct map took (ButtonPanel)
		GUIMap.Create(local ? GUIMapMode.TownAndDungeon : GUIMapMode.World, GUIMapEntrance.Field, null, null);
	}

	/// <summary>
	/// Decides the kind of map for map_no (-1: the map the party is on): towns always have one;
	/// dungeons only once the party holds their map; the world field and the bird's view.
	/// </summary>
	public static void InitGuidMapEach(dqCScene scene, int map = -1, GUID_SUBI sub = GUID_SUBI.GUID_SUBI_NONE)
	{
		map_no = (0 <= map) ? map : dq_mapjump.GetNowMapNo();
		sub_mode = sub;
		pGuidMapInfo.DQNowMapName = dq_mapinfo.GetMapName(map_no);
		pGuidMapInfo.DQNowMapNameTop = dq_mapinfo.GetMapName(dq_mapjump.GetMainMapNo());
		switch (dq_mapinfo.GetMapSelType(map_no)) {
		case DQ_MT.FIELD:
		case DQ_MT.FIELD_SHIP:
			map_mode = DQMAP.DQMAP_FIELD;
			break;
		case DQ_MT.FIELD_TAKA:
			map_mode = DQMAP.DQMAP_FIELD_TAKA;
			break;
		case DQ_MT.TOWN:
		case DQ_MT.CASTLE:
			map_mode = DQMAP.DQMAP_TOWN;
			break;
		case DQ_MT.DUNGEON:
		case DQ_MT.TOWER:
		case DQ_MT.SINDEN:
			map_mode = CheckOpenNaviMap(map_no) ? DQMAP.DQMAP_DUNGEON : DQMAP.DQMAP_DUNGEON_NOMAP;
			break;
		default:
			map_mode = DQMAP.DQMAP_NOMAP;
			break;
		}
		town_info.Interior = (sbyte)(dq_mapinfo.InIntriorMap(map_no) ? 1 : 0);
	}

	public static DQMAP GetDQMapMode
	{
		get { return map_mode; }
	}

	public static TOWNMAP_INFO GetTownMapInfo
	{
		get { return town_info; }
	}

	/// <summary>1 for the kinds that show no map.</summary>
	public static int check_nomap(DQMAP mode)
	{
		return (mode == DQMAP.DQMAP_NOMAP || mode == DQMAP.DQMAP_DUNGEON_NOMAP || mode == DQMAP.DQMAP_NONE) ? 1 : 0;
	}

	/// <summary>The field map shows map_no once the party has been there.</summary>
	public static bool CheckOpenFieldMap(int no)
	{
		return 0 <= no && dq_main.SaveData.GetVisitMap(no);
	}

	/// <summary>A dungeon map shows once its map (navi map flag) is held.</summary>
	public static bool CheckOpenNaviMap(int no)
	{
		return 0 <= no && dq_main.SaveData.GetNaviMapFlag(no);
	}

	/// <summary>A town whose map changes after the dragon god event (its map number differs).</summary>
	public static bool IsTownRyujinChange(int new_map_no)
	{
		return map_mode == DQMAP.DQMAP_TOWN && new_map_no != map_no;
	}

	//==================================================================
	//	ファイル
	//==================================================================

	/// <summary>Texture and pack of the current map's screen ("map/NAME", "map/NAME.pak").</summary>
	public static void GetLoadFileName(ref string texture_name, ref string pack_name, ref GUIDMAP_INFO info)
	{
		string name = info.DQNowMapName ?? dq_mapinfo.GetMapName(map_no) ?? string.Empty;
		texture_name = "map/" + name;
		pack_name = "map/" + name + ".pak";
	}

	public static void InitGuidMapReadBg(string pack_name)
	{
		read_pack = pack_name;
	}

	/// <summary>
	/// Reads the town marks of the map pack (lines "id x y name" of NAME.txt in it); false when
	/// the pack or its list is missing.
	/// </summary>
	public static bool ReadTownInfo(string pack_name)
	{
		town_marks.Clear();
		town_navi_marks.Clear();
		string[] lines = ReadPackLines(pack_name, "town.txt");
		if (lines == null) {
			return false;
		}
		foreach (string line in lines) {
			string[] f = line.Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
			int id, x, y;
			if (f.Length < 4 || !int.TryParse(f[0], out id) || !int.TryParse(f[1], out x) || !int.TryParse(f[2], out y)) {
				continue;
			}
			TOWN_MARK_INFO mark = new TOWN_MARK_INFO();
			mark.id = id;
			mark.xy[0] = x;
			mark.xy[1] = y;
			mark.name = f[3];
			town_marks.Add(mark);
			town_navi_marks.Add(new TOWN_NAVI_MARKINFO(f[3], new short[] { (short)id }));
		}
		return true;
	}

	/// <summary>
	/// Reads the dungeon blocks of the map pack (lines "tex x0 z0 x1 z1 cx cz sx sz") and picks the
	/// texture of the block pos is in; false when the pack or its list is missing.
	/// </summary>
	public static bool ReadNaviInfo(string pack_name, Vector3 pos, ref string texture_name, ref string deleted_texture)
	{
		dng_blocks.Clear();
		dng_jumps.Clear();
		string[] lines = ReadPackLines(pack_name, "navi.txt");
		if (lines == null) {
			return false;
		}
		foreach (string line in lines) {
			string[] f = line.Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
			float[] v = new float[8];
			if (f.Length < 9) {
				continue;
			}
			bool ok = true;
			for (int i = 0; i < 8 && ok; i++) {
				ok = float.TryParse(f[i + 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v[i]);
			}
			if (!ok) {
				continue;
			}
			DNGMAP_BASEINFO b = new DNGMAP_BASEINFO();
			b.tex_name = f[0];
			b.in_xyz_flag = 1;
			b.in_xyz_min = new Vector3(v[0], -100000f, v[1]);
			b.in_xyz_max = new Vector3(v[2], 100000f, v[3]);
			b.center_offset[0] = v[4];
			b.center_offset[1] = v[5];
			b.scale[0] = v[6];
			b.scale[1] = v[7];
			dng_blocks.Add(b);
		}
		DNGMAP_BASEINFO now = GetNowActiveDngBaseInfo(pos);
		if (now) {
			deleted_texture = texture_name;
			texture_name = now.tex_name;
		}
		return true;
	}

	public static void ReadTitleInfo()
	{
		DngTitleInfo.DisplayName = dq_mapinfo.GetMapTitle(map_no) ?? string.Empty;
	}

	private static string[] ReadPackLines(string pack_name, string list_name)
	{
		FileBytePtr buf = (FileBytePtr)new BytePtr(new byte[1]);
		int size;
		if (string.IsNullOrEmpty(pack_name) || !file.LoadFile2(pack_name, ref buf, out size)) {
			return null;
		}
		int list_size;
		BytePtr p = (BytePtr)file.GetPackFile(buf, list_name, out list_size);
		if (!p || list_size <= 0) {
			return null;
		}
		byte[] bytes = new byte[list_size];
		p.GetByteArray(bytes);
		return System.Text.Encoding.UTF8.GetString(bytes).Split('\n');
	}

	//==================================================================
	//	町・ダンジョン
	//==================================================================

	public static int GetTownMarkNum
	{
		get { return town_marks.Count; }
	}

	public static TOWN_MARK_INFO GetTownMarkInfo(int i)
	{
		return (0 <= i && i < town_marks.Count) ? town_marks[i] : null;
	}

	public static TOWN_NAVI_MARKINFO GetTownNaviMarkInfo(int id)
	{
		for (int i = 0; i < town_marks.Count; i++) {
			if (town_marks[i].id == id) {
				return town_navi_marks[i];
			}
		}
		return null;
	}

	/// <summary>The dungeon block pos lies in, or null.</summary>
	public static DNGMAP_BASEINFO GetNowActiveDngBaseInfo(Vector3 pos)
	{
		foreach (DNGMAP_BASEINFO b in dng_blocks) {
			if (b.in_xyz_min.x <= pos.x && pos.x <= b.in_xyz_max.x &&
				b.in_xyz_min.z <= pos.z && pos.z <= b.in_xyz_max.z) {
				return b;
			}
		}
		return null;
	}

	/// <summary>
	/// Corrects the player pose for the block's map: the map's turn is added to the rotation.
	/// </summary>
	public static void SetActiveHosei(ref Vector3 pos, ref Vector3 rot)
	{
		DNGMAP_BASEINFO b = GetNowActiveDngBaseInfo(pos);
		if (!b) {
			return;
		}
		rot.y += DngCurRotOffset;
	}

	public static int DngMapjumpInfoNum
	{
		get { return dng_jumps.Count; }
	}

	public static DNG_MAPJUMP_INFO GetDngMapjumpInfo(int i)
	{
		return (0 <= i && i < dng_jumps.Count) ? dng_jumps[i] : null;
	}

	public static int GetLengthToDngMapjumpCursor(int num)
	{
		return num * MAPJUMP_CURSOR_LENGTH;
	}

	/// <summary>Coordinate xy (0: x, 1: y) of jump cursor id.</summary>
	public static short GetDngMapjumpCursor(int id, int xy)
	{
		foreach (DNG_MAPJUMP_INFO j in dng_jumps) {
			if (j.id == id) {
				return (short)j.pos[xy % MAPJUMP_CURSOR_LENGTH];
			}
		}
		return 0;
	}

	public static string GetDngMapjumpCurStr(int id)
	{
		foreach (DNG_MAPJUMP_INFO j in dng_jumps) {
			if (j.id == id) {
				return j.tex_name;
			}
		}
		return string.Empty;
	}

	//==================================================================
	//	ワールド
	//==================================================================

	/// <summary>The world point of map name (a map of the table), or null.</summary>
	public static WORLDPOS_INFO GetWORLDPOS_INFO(string name)
	{
		if (p_world_position_info_header == null || string.IsNullOrEmpty(name)) {
			return null;
		}
		int no = dq_mapinfo.SearchMapNo(name);
		foreach (WORLDPOS_INFO w in p_world_position_info_header.data) {
			if (w.map_no == no) {
				return w;
			}
		}
		return null;
	}

	/// <summary>The world points of the maps the party may warp to (registered and open).</summary>
	public static WORLDPOS_INFO_CONV[] GetSaveWorldPoint()
	{
		List<WORLDPOS_INFO_CONV> list = new List<WORLDPOS_INFO_CONV>();
		if (p_world_position_info_header != null) {
			foreach (WORLDPOS_INFO w in p_world_position_info_header.data) {
				int flag_no = dq_mapinfo.GetRulaMapBitFlagNo(w.map_no);
				if (flag_no < 0 || !dq_main.SaveData.CheckRulaEnable(flag_no)) {
					continue;
				}
				WORLDPOS_INFO_CONV c = new WORLDPOS_INFO_CONV();
				c.flag = (sbyte)w.flag;
				c.map_no = (short)w.map_no;
				c.pos[0] = w.pos[0];
				c.pos[1] = w.pos[1];
				c.pos2[0] = (int)w.pos[0];
				c.pos2[1] = (int)w.pos[1];
				list.Add(c);
			}
		}
		save_points = list.ToArray();
		return save_points;
	}

	public static int GetSaveWorldPointNum
	{
		get { return save_points.Length; }
	}

	/// <summary>Where the ship lies (world), when the party has one; icon_pos the same on the map.</summary>
	public static bool GetShipPos(ref Vector3 world_pos, ref Vector3 icon_pos)
	{
		if (string.IsNullOrEmpty(dq_main.SaveData.UserData.ShipBlock)) {
			return false;
		}
		world_pos = dq_main.SaveData.UserData.ShipPosition;
		icon_pos = world_pos;
		return true;
	}

	/// <summary>True once when the ship moved since the last look.</summary>
	public static bool IsShipPosChange()
	{
		Vector3 p = dq_main.SaveData.UserData.ShipPosition;
		bool changed = !ship_known || p != ship_old;
		ship_old = p;
		ship_known = true;
		return changed;
	}

	/// <summary>The black dog's place (world); 1 while it is on the map, 0 when not.</summary>
	public static int GetBlackDogPos(out Vector3 pos)
	{
		pos = pGuidMapInfo.black_dog_p;
		return (pos != Vector3.zero) ? 1 : 0;
	}

	/// <summary>True once when the black dog moved since the last look.</summary>
	public static bool IsBlackDogPosChange()
	{
		bool changed = pGuidMapInfo.black_dog_p != black_dog_old;
		black_dog_old = pGuidMapInfo.black_dog_p;
		return changed;
	}

	/// <summary>
	/// The black dog's place is set by the events that move it (pGuidMapInfo.black_dog_p); off
	/// the field it is not shown.
	/// </summary>
	public static void StepBlackDog()
	{
		if (map_mode != DQMAP.DQMAP_FIELD && map_mode != DQMAP.DQMAP_FIELD_TAKA) {
			black_dog_old = pGuidMapInfo.black_dog_p;
		}
	}

	/// <summary>The minimap marks the dark lord's lair.</summary>
	public static bool IsAnkokuTaijyu()
	{
		return sub_mode == GUID_SUBI.GUID_SUBI_ANKOKU_TAIJYU;
	}

	/// <summary>The minimap marks the heroes' route of light.</summary>
	public static bool IsHikariKouro()
	{
		return sub_mode == GUID_SUBI.GUID_SUBI_HIKARI_KOURO;
	}

	/// <summary>The lair's world point (that of the map the minimap was opened for); its map number or -1.</summary>
	public static int GetAnkokuTaijyuPos(ref Vector3 world_pos, ref Vector3 icon_pos)
	{
		WORLDPOS_INFO w = IsAnkokuTaijyu() ? GetWORLDPOS_INFO(dq_mapinfo.GetMapName(map_no)) : null;
		if (w == null) {
			return -1;
		}
		world_pos = new Vector3(w.pos[0], 0f, w.pos[1]);
		icon_pos = world_pos;
		return w.map_no;
	}

	/// <summary>
	/// Inside a building the map shows the building's place (InteriorPos): interior is 1 then.
	/// </summary>
	public static void SetSpecificPlayerPos(ref Vector3 pos, out int interior)
	{
		interior = town_info.Interior;
		if (interior != 0) {
			pos = InteriorPos;
		}
	}

	//==================================================================
	//	メニュー
	//==================================================================

	/// <summary>Key handler of the map command: the mode ends (menu loop end code 1) once the map screen has closed.</summary>
	public static int GuidMapKey(int skey, int pkey)
	{
		return (Object.FindObjectOfType<GUIMap>() == null) ? 1 : 0;
	}

	public static void GuidMapDraw()
	{
	}

	public static void guid_reset_cam()
	{
		DngCurRotOffset = 0f;
		map_motion = false;
	}

	public static void SetMapMotion()
	{
		map_motion = true;
	}

	public static void ResetMapMotion()
	{
		map_motion = false;
	}
}
