using System.Collections;
using UnityEngine;

/// <summary>
/// The world field: which world (FIELD_AREA) is loaded and whether the field background is up
/// (land, sea or sky view), the square blocks it is cut into (named "bXXZZ", number
/// z * FIELD_BLOCK_NUM + x), block loading (priority block, pause, cancel, extra blocks for
/// events), positions between field and world space, distance fade, the field's sound set and
/// the field NPC's voice.
/// </summary>
public static class dq_fieldmap
{
	public const float	FIELD_BLOCK_SIZE	= 2048.0f;	// 1ブロックの大きさ
	public const int	FIELD_BLOCK_NUM		= 32;		// 1列のブロック数
	public const float	FADE_NEAR			= 4096.0f;	// ここまでは不透明
	public const float	FADE_FAR			= 6144.0f;	// ここで消える
	public const string	FIELD_ROOT			= "field/";

	public static string	fieldmap_cachepack_name = string.Empty;

	private static FIELD_AREA	ActiveWorldID = FIELD_AREA.NONE;
	private static MAPBG		MapBGMode = MAPBG.MAPBG_NONE;
	private static bool			LoadBG;
	private static int			Loading;
	private static bool			LoadPause;
	private static bool			AutoOnOff = true;
	private static string		PrioBlock;
	private static Vector3		WorldOrigin = Vector3.zero;
	private static Vector3		LookPos = Vector3.zero;
	private static int			ActiveSoundSetID = -1;
	private static int			DrawCount;
	private static string		BlockName;		// the block loaded (its scene and map)
	private static iUnityMap	BlockMap;
	private static CMap			BlockMapData;	// its map (drawn while the field is up: its scene's colliders live)

	private static FIELD_ORDERBUILD_INFO	BuildExtInfo;
	private static bool						BuildExtLoading;

	private static int			NpcReplace;		// 0:なし 1:入れ替え中
	private static SND_ID		NpcSndID = SND_ID.NULL;
	private static bool			NpcSePlay;

	//==================================================================
	//	初期化・状態
	//==================================================================

	public static void InitFieldLoad(bool all)
	{
		Loading = 0;
		LoadPause = false;
		PrioBlock = null;
		BuildExtInfo = null;
		BuildExtLoading = false;
		if (all) {
			ActiveWorldID = FIELD_AREA.NONE;
			MapBGMode = MAPBG.MAPBG_NONE;
			LoadBG = false;
			WorldOrigin = Vector3.zero;
			ActiveSoundSetID = -1;
			if (BlockMap != null && UnityMain.instance != null) {
				UnityMain.instance.mapManager.Delete(BlockMap);
			}
			BlockMap = null;
			BlockMapData = null;
			BlockName = null;
		}
	}

	public static void InitCacheFileFieldFile()
	{
		fieldmap_cachepack_name = string.Empty;
	}

	public static bool IsFieldLoadBG()				{ return LoadBG; }
	public static MAPBG IsMapBGMode()				{ return MapBGMode; }
	public static int IsFieldMapLoading()			{ return Loading; }
	public static FIELD_AREA GetFieldActiveWorldID()	{ return ActiveWorldID; }
	public static void FieldMapAutoOnOffSwitch(bool on)	{ AutoOnOff = on; }
	public static void PauseLoadFieldBlock(bool pause)	{ LoadPause = pause; }
	public static void SetPrioBlock(string name)		{ PrioBlock = name; }

	/// <summary>The first named block of names is loaded first (empty names skipped).</summary>
	public static void SetPrioBlock(string[] names)
	{
		PrioBlock = null;
		if (names == null) {
			return;
		}
		foreach (string n in names) {
			if (!string.IsNullOrEmpty(n)) {
				PrioBlock = n;
				return;
			}
		}
	}

	/// <summary>Sound set of the field area (no argument form: the active one).</summary>
	public static int GetFieldActiveSoundSetID(int opt)
	{
		return ActiveSoundSetID;
	}

	public static void SetFieldActiveSoundSetID(int id)
	{
		ActiveSoundSetID = id;
	}

	/// <summary>The sound set of the map an area pack is named after.</summary>
	public static int GetFieldAreaSoundID(string pack_name)
	{
		if (string.IsNullOrEmpty(pack_name)) {
			return -1;
		}
		int map_no = dq_mapinfo.SearchMapNo(System.IO.Path.GetFileNameWithoutExtension(pack_name));
		return (map_no < 0) ? -1 : dq_mapinfo.GetMapSndDataID(map_no);
	}

	//==================================================================
	//	パス
	//==================================================================

	/// <summary>Folder of the field data for a view ("field/", "field/sea/", "field/bird/").</summary>
	public static string GetFieldRootDir(MAPBG bg)
	{
		switch (bg) {
		case MAPBG.MAPBG_SEA:	return FIELD_ROOT + "sea/";
		case MAPBG.MAPBG_BIRD:	return FIELD_ROOT + "bird/";
		}
		return FIELD_ROOT;
	}

	public static string GetFieldDataPath(string name, out string path, MAPBG bg)
	{
		path = GetFieldRootDir(bg) + name;
		return path;
	}

	//==================================================================
	//	ブロック
	//==================================================================

	public static string MakeBlockName(int cord)
	{
		return "b" + (cord % FIELD_BLOCK_NUM).ToString("D2") + (cord / FIELD_BLOCK_NUM).ToString("D2");
	}

	/// <summary>The number of block "bXXZZ", or -1 when the name is not a block.</summary>
	public static int GetFieldCord(string name)
	{
		if (name == null || name.Length < 5 || name[0] != 'b') {
			return -1;
		}
		int x, z;
		if (!int.TryParse(name.Substring(1, 2), out x) || !int.TryParse(name.Substring(3, 2), out z)) {
			return -1;
		}
		if (x < 0 || FIELD_BLOCK_NUM <= x || z < 0 || FIELD_BLOCK_NUM <= z) {
			return -1;
		}
		return z * FIELD_BLOCK_NUM + x;
	}

	/// <summary>The block under a field position; false off the field.</summary>
	public static bool GetFieldMapBlockCord(Vector3 pos, out int cord)
	{
		int x = Mathf.FloorToInt(pos.x / FIELD_BLOCK_SIZE);
		int z = Mathf.FloorToInt(pos.z / FIELD_BLOCK_SIZE);
		if (x < 0 || FIELD_BLOCK_NUM <= x || z < 0 || FIELD_BLOCK_NUM <= z) {
			cord = -1;
			return false;
		}
		cord = z * FIELD_BLOCK_NUM + x;
		return true;
	}

	/// <summary>The centre of block cord in field space.</summary>
	public static bool GetFieldMapBlockPositionCord(int cord, out Vector3 pos)
	{
		if (cord < 0 || FIELD_BLOCK_NUM * FIELD_BLOCK_NUM <= cord) {
			pos = Vector3.zero;
			return false;
		}
		pos = new Vector3(((cord % FIELD_BLOCK_NUM) + 0.5f) * FIELD_BLOCK_SIZE, 0f, ((cord / FIELD_BLOCK_NUM) + 0.5f) * FIELD_BLOCK_SIZE);
		return true;
	}

	public static bool GetFieldMapBlockPosition(string name, out Vector3 pos, MAPBG bg)
	{
		return GetFieldMapBlockPositionCord(GetFieldCord(name), out pos);
	}

	/// <summary>The name of the block at pos; returns its number (-1 off the field).</summary>
	public static int GetFieldMapBlockName(Vector3 pos, out string name)
	{
		int cord;
		if (!GetFieldMapBlockCord(pos, out cord)) {
			name = string.Empty;
			return -1;
		}
		name = MakeBlockName(cord);
		return cord;
	}

	/// <summary>As above, with the blocks in a row and the block's column.</summary>
	public static int GetFieldMapBlockName(Vector3 pos, out string name, out int block_num, out int block_no, MAPBG bg)
	{
		int cord = GetFieldMapBlockName(pos, out name);
		block_num = FIELD_BLOCK_NUM;
		block_no = (cord < 0) ? -1 : cord % FIELD_BLOCK_NUM;
		return cord;
	}

	/// <summary>Field position to world position (the loaded world's origin added).</summary>
	public static void convert_pos_field2world(Vector3 pos, ref Vector3 world)
	{
		world = pos + WorldOrigin;
	}

	public static void convert_pos_world2field(ref Vector3 field, Vector3 pos)
	{
		field = pos - WorldOrigin;
	}

	/// <summary>Opacity of a field object at dist from the eye: 1 near, 0 from FADE_FAR on.</summary>
	public static float GetDistFadeRate(float dist)
	{
		if (dist <= FADE_NEAR) {
			return 1.0f;
		}
		if (FADE_FAR <= dist) {
			return 0f;
		}
		return 1.0f - (dist - FADE_NEAR) / (FADE_FAR - FADE_NEAR);
	}

	public static void FieldMapFadeStep(dqCScene scene, Vector3 look_pos)
	{
		LookPos = look_pos;
	}

	//==================================================================
	//	読み込み
	//==================================================================

	/// <summary>
	/// Makes world area the loaded field around block name (the ship's world the sea, the bird's the
	/// sky view); 0 when it is up.
	/// </summary>
	public static int LoadFieldBlockData(dqCScene scene, string name, FIELD_AREA area)
	{
		if (LoadPause) {
			return 1;
		}
		if (area != FIELD_AREA.INVALID) {
			ActiveWorldID = area;
		}
		PrioBlock = name;
		MapBGMode = (ActiveWorldID == FIELD_AREA.SHIP) ? MAPBG.MAPBG_SEA : (ActiveWorldID == FIELD_AREA.BIRD) ? MAPBG.MAPBG_BIRD : MAPBG.MAPBG_FIELD;
		LoadBG = true;
		Loading = 0;
		ActiveSoundSetID = GetFieldAreaSoundID(fieldmap_cachepack_name);
		return 0;
	}

	/// <summary>Remembers the pack of world area to read from and starts with block name.</summary>
	public static void LoadCacheFieldBlockData(dqCScene scene, string name, FIELD_AREA area)
	{
		fieldmap_cachepack_name = name;
		LoadFieldBlockData(scene, name, area);
	}

	public static void CancelLoadFieldBlock()
	{
		Loading = 0;
		PrioBlock = null;
	}

	/// <summary>
	/// Loads block name first and waits (a frame at a time) until loading ends: the block's scene
	/// (in the view's folder, GetFieldRootDir) and its pak's map, whose function points the ship's
	/// and the bird's points are listed from (field_sub.load_world_shipfunc_data).
	/// </summary>
	public static IEnumerator LoadFieldBlockFix(dqCScene scene, string name, bool wait_fade)
	{
		SetPrioBlock(name);
		if (MapBGMode == MAPBG.MAPBG_NONE) {
			MapBGMode = MAPBG.MAPBG_FIELD;
		}
		LoadBG = true;
		while (0 < Loading || LoadPause) {
			yield return null;
		}
		SCN_LOADMAP_INFO2 info = new SCN_LOADMAP_INFO2();
		if (string.IsNullOrEmpty(name) || name == BlockName || !mapbg_ext.GetFieldBlockLoadMapInfo(ref info, GetFieldRootDir(MapBGMode), name)) {
			yield break;
		}
		if (BlockMap != null) {
			UnityMain.instance.mapManager.Delete(BlockMap);
		}
		BlockName = name;
		BlockMap = UnityMain.instance.mapManager.MapBlock_Load(info, false);
		while (!BlockMap.IsBuilt) {
			yield return null;
		}
		CMap map = new CMap();
		map.Initialize();
		map.unityMap = BlockMap;
		if (mapbg_ext.LoadFileBGMap(info.file_info, scene.GetStack(1), false)) {
			MAP_FILE_INFO fi = info.file_info;
			dq_scene.ConvertMapFileInfo(ref fi);
			if (fi.map_file) {
				map.LoadMapInfo((BytePtr)fi.map_file, fi.map_size, scene.GetStack(1));
				map.CreateMap();
			}
		}
		map.PlacePartsEnd();
		map.AssignFuncPoint();
		BlockMapData = map;
		field_sub.load_world_shipfunc_data(map, (FileBytePtr)scene.GetReadBufferEasy(), scene.GetWorkMemory(), MapBGMode);
	}

	/// <summary>Makes room for the event's extra blocks; 0 when done.</summary>
	public static int ReallocFieldMamory(dqCScene scene, FIELD_ORDERBUILD_INFO info)
	{
		SetFieldBuildExtInfo(info);
		return BuildExtLoading ? 1 : 0;
	}

	public static int FinishReallocFieldMamory(dqCScene scene, string name)
	{
		ClearFieldBuildExtInfo();
		SetPrioBlock(name);
		return 0;
	}

	public static void SetFieldBuildExtInfo(FIELD_ORDERBUILD_INFO info)
	{
		BuildExtInfo = info;
		BuildExtLoading = false;
		if (info != null && info.order_world_id != FIELD_AREA.INVALID && info.order_world_id != FIELD_AREA.NONE) {
			ActiveWorldID = info.order_world_id;
		}
	}

	public static bool IsFieldBuildExtInfoLoading()
	{
		return BuildExtLoading;
	}

	public static void ClearFieldBuildExtInfo()
	{
		BuildExtInfo = null;
		BuildExtLoading = false;
	}

	/// <summary>The active map holding a placed part named parts_name, or null.</summary>
	public static CMap SearchAreaMapParts(dqCScene scene, string parts_name)
	{
		if (!scene) {
			return null;
		}
		CMap[] maps = new CMap[xscene.SCN_MAP_NUM];
		int n = scene.GetActiveMap(maps, maps.Length);
		for (int i = 0; i < n; i++) {
			if (maps[i] && maps[i].GetPlaceParts(parts_name)) {
				return maps[i];
			}
		}
		return null;
	}

	/// <summary>
	/// The encounter polygon under pos (probing down from above); true when it has an
	/// encounter table.
	/// </summary>
	public static bool GetFieldEncTile(dqCScene scene, Vector3 pos, ref CCPoly poly)
	{
		CCPoly p = new CCPoly();
		if (dq_move.CheckPositionY(scene, ref pos, p, 2600f, 400f) == 0) {
			return false;
		}
		if (p.attr.encountNo <= 0) {
			return false;
		}
		poly = p;
		return true;
	}

	//==================================================================
	//	描画
	//==================================================================

	public static void dqFieldMapDraw(dqCScene scene)
	{
		if (LoadBG && AutoOnOff) {
			DrawCount++;
			if (BlockMapData != null) {
				BlockMapData.Draw();
			}
		}
	}

	public static void dqHorizonDraw(dqCScene scene)
	{
	}

	//==================================================================
	//	フィールドNPC
	//==================================================================

	public static void ReplaceBeginFieldNPC(dqCScene scene)
	{
		NpcReplace = 1;
	}

	/// <summary>1 while the field NPCs are being replaced.</summary>
	public static int ReplaceingFieldNPC()
	{
		return NpcReplace;
	}

	public static void ReplaceEndFieldNPC()
	{
		NpcReplace = 0;
	}

	public static void StepFieldNPCSnd()
	{
		if (NpcSePlay && NpcSndID == SND_ID.NULL) {
			NpcSePlay = false;
		}
	}

	public static bool IsPlayFieldNPCSe()
	{
		return NpcSndID != SND_ID.NULL;
	}

	public static SND_ID GetFieldNPCSndID()
	{
		return NpcSndID;
	}

	public static void SetFieldNPCSndID(SND_ID id)
	{
		NpcSndID = id;
	}

	public static void PlayFieldNPCSe()
	{
		NpcSePlay = true;
	}
}
