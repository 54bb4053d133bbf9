/*
 * Holds scene-wide limits and helpers for character lighting and draw-pass selection, plus the
 * slot records a scene uses for characters, maps, cameras and skies. Each slot record derives from
 * CSceneData, which keeps a status bit set, a scene type and a name. AssignData on a slot checks
 * its input, clears the status, stores the object and name, and sets the ASSIGN bit. InitSceneData
 * empties a slot: each subclass drops its own reference and then calls the base. SCN_LOADMAP_INFO2
 * bundles the file buffers and map references used to load one map.
 */
using System;
using UnityEngine;



public static class xscene
{
	// Max value
	public const int		SCN_CHARA_NUM	= 192;
	public const int		SCN_MAP_NUM		= 28;
	public const int		SCN_CAMERA_NUM	= 8;
	public const int		SCN_STACK_NUM	= 14;
	public const int		SCN_STACK_ID_MAIN = 0;		// Player登録必須
	public const int		SCN_STACK_EMPTY	= 0;
	public const int		SCN_STACK_FIX	= -1;
	public const int		SCN_STACK_USED	= 1;
	public const int		SCN_SKY_NUM		= 3;		// 空を三つまで
	public const int		SCN_DRAWCHARA_AT_NEAROFF = 1;	// 1以下にすると接近したときに吸い込まれていくのが分かるようになる。
	
    //-------------------------------------------------------

	private static readonly float[]		min_vol = {64f,108f};

    /// <summary>
    /// Scales the four directional lights to 30%, then brightens ambient by 1.8 while keeping
    /// alpha. It lifts all three channels equally so the smallest reaches the min_vol floor, then
    /// caps each channel at 128. Example: ambient (20,40,60) becomes (36,72,108); with limit 0 the
    /// minimum 36 is below 64, so 28 is added to give (64,100,136), and blue is capped to 128.
    /// light needs at least four entries.
    /// </summary>
    public static void GetCharaLightingDq(ref DirLight[] light, ref UnityEngine.Color amb, int limit)
    {
		light[0].ColorScale(0.3f);
		light[1].ColorScale(0.3f);
		light[2].ColorScale(0.3f);
		light[3].ColorScale(0.3f);
		
		float	a = amb.a;
		amb *= 1.8f;
		amb.a = a;
		
		float	min = mg_calc.mg_min3(amb.r, amb.g, amb.b);
		int		l = limit;
		// Out-of-range limits fall back to index 0, so the min_vol lookup stays within its two
		// entries.
		if (l <0 || 1 < l) {
			l = 0;
		}
		if (min < min_vol[l]) {
			float	inc = min_vol[l] - min;
			amb.r += inc;
			amb.g += inc;
			amb.b += inc;
		}
		if (amb.r > 128) {
			amb.r = 128;
		}
		if (amb.g > 128) {
			amb.g = 128;
		}
		if (amb.b > 128) {
			amb.b = 128;
		}
	}

	
    /// <summary>
    /// Effective alpha is the character alpha multiplied by the fade alpha while fading.
    /// alpha_check 1 selects translucent characters and 2 selects opaque ones; any other value
    /// returns false. Example: alpha 1.0 and fade 0.5 give 0.5, which returns true for check 1 and
    /// false for check 2.
    /// </summary>
    public static bool CheckDrawAlphaScene(CCharacter2 chara, SCN_ST scn_state, int alpha_check)
    {
		// A missing character returns true for every alpha_check value.
		if (!chara) {
			return true;
		}
		
		float	c_alpha = chara.GetCharaAlpha();
		
		if (chara.GetFadeFlag()) {
			c_alpha *= chara.GetFadeAlpha();
		}
		
		// アルファ処理をしないので、半透明だったら描画先に回し。
		if (alpha_check == SCN_DRAWCHARA_AT_NEAROFF && c_alpha < 1.0f) {
			return true;
		}
		
		if (alpha_check == 2 && c_alpha >= 1.0f) {
			return true;
		}

		return false;
	}
	
	// 町の時などライトを制限する（光を単色にすると嫌％なので)
	public static bool	check_mainchara_light_limmit(int chara_id)
	{
		// Only ids 0 to 3 are considered, and only while the current map's type is town, castle or
		// sinden.
		if (0 <= chara_id && chara_id < 4) {
			switch (dq_mapinfo.GetMapSelType(dq_mapjump.GetNowMapNo())) {
				case DQ_MT.TOWN:
				case DQ_MT.CASTLE:
				case DQ_MT.SINDEN:
					return true;
			}
		}
		return false;
	}
}

public class MAP_FILE_INFO : CppClass
{
	public bool		load_flag;
	public bool		load_pak;
	public string	path;
	public string	fname;
	public string	def_sky;
	
	public FileBytePtr	map_file;
	public int			map_size;
	public FileBytePtr	cfg_file;
	public int			cfg_size;
	public FileBytePtr	spack;
	public FileBytePtr	pak_file;
	public int			pak_size;
	public int			sky_size;
	
	public MAP_FILE_INFO()
	{
	}
	
	public string MakePath(string ext)
	{
		// No separator is inserted, so path must already end with one: "maps/" + "m01" + "bin"
		// gives "maps/m01.bin".
		return (path + fname + '.' + ext);
	}
	
	/// <summary>
	/// Resets the flags, buffers and sizes but keeps path, fname and def_sky.
	/// </summary>
	public void Clear()
	{
		load_flag	= false;
		load_pak	= false;
		map_file	= (FileBytePtr)BytePtr.Null;
		cfg_file	= (FileBytePtr)BytePtr.Null;
		map_size = cfg_size
		 = 0;
		spack	= (FileBytePtr)BytePtr.Null;
		pak_file	= (FileBytePtr)BytePtr.Null;
		pak_size	= 0;
		sky_size	= 0;
	}
};

public class SCN_LOADMAP_INFO2
{
	public MAP_FILE_INFO	file_info = new MAP_FILE_INFO();
	public BytePtr			read_buf;
	public string			map_name;
	public UnityMapType		unityMapType;
	public int				place_parts_num;
	public bool				from_memory;
	public int				map_id;
	public iUnityMap		unityMap;
	public System.WeakReference	map_sky;

	public SCN_LOADMAP_INFO2 ()
	{
        Initialize();
    }

    /// <summary>
    /// Leaves map_name and map_sky untouched.
    /// </summary>
    public void Initialize()
    {
        file_info.Clear();
        read_buf = BytePtr.Null;
        place_parts_num = 0;
        from_memory = false;
        map_id = 0;
        unityMapType = UnityMapType.None;
        unityMap = null;
    }
}
public class CSceneData : CppClass
{
	protected SCN_ST	Status;
	protected SCN_TYPE	Type;
	protected string	Name;

	// =================================================================
	public CSceneData ()
	{
		InitSceneData();
	}
	
	// =================================================================
	public void SetStatus(SCN_ST st_type)
	{
		// Status is a bit set: SetStatus ORs bits in and ResetStatus clears them.
		Status |= st_type;
	}
	
	public void ResetStatus(SCN_ST st_type)
	{
		Status &= ~st_type;
	}
	
	public void ResetAllStatus()
	{
		ResetStatus(SCN_ST.MASK);
	}
	
	public SCN_ST GetStatus() 
	{ 
		return Status; 
	}
	// =================================================================
	public SCN_TYPE GetType() 
	{ 
		return Type; 
	}
	
	public virtual void SetType(SCN_TYPE type) 
	{ 
		Type = type; 
	}
	// =================================================================
	public string GetName() 
	{ 
		return Name; 
	}
	
	public void SetName(string name) 
	{ 
		Name = name; 
	}
	// =================================================================
	public bool IsActive() 
	{ 
		// Requires every bit of DRAW_OK to be set.
		return (Status & SCN_ST.DRAW_OK) == SCN_ST.DRAW_OK; 
	}
	
	public void SetActive()
	{
		SetStatus(SCN_ST.ACTIVE);
	}
	
	public void ResetActive()
	{
		ResetStatus(SCN_ST.ACTIVE);
	}
	// =================================================================
	// Warning Null値判定が必要だったら仮想関数でOverRide
	public bool IsEmpty()
	{
		// True only when no status bit at all is set.
		return Status == SCN_ST.NONE;
	}
	// =================================================================
	
	public virtual void InitSceneData()
	{
		Status = SCN_ST.NONE;
		Name   = string.Empty;
		Type   = SCN_TYPE.NONE;
	}
}

public class CSceneCharacter : CSceneData
{
	          CCharacter2			Chara;
	public    int					chara_no;
	
	public CSceneCharacter()
	{
		InitSceneData();
	}

	public CCharacter2 GetChara() { return Chara; }

	/// <summary>
	/// Also forwards the type to the held character so both agree.
	/// </summary>
	public override void SetType(SCN_TYPE type) 
	{ 
		base.SetType(type);
		if (Chara) {
			Chara.SetScnType(type);
		}
	}

	public scnRetCode AssignData(CCharacter2 chara, string name)
	{
		if (name == null || !(bool)chara) {
			return scnRetCode.ERROR;
		}

		// Only the status is cleared here, so Type and chara_no survive, and the kept Type is
		// passed to the character below.
		ResetAllStatus();

		Chara = chara;
		Name = name;

		// Charaにタイプを渡す。
		SetStatus(SCN_ST.ASSIGN);
		Chara.SetScnType(GetType());
		return scnRetCode.SUCCESS;
	}

	public override void InitSceneData()
	{
		Chara = null;
		chara_no = -1;
		base.InitSceneData();
	}
}

public class CSceneMap : CSceneData
{
	CMap Map;

	public CSceneMap()
	{
		InitSceneData();
	}
	
	public CMap GetMap() { return Map; }
	
	public scnRetCode AssignData(CMap map, string name)
	{
		if (name == null || !(bool)map) {
			return scnRetCode.ERROR;
		}
		
		// Unlike the character slot, this also resets Type to NONE before the new map is stored.
		InitSceneData();
		ResetAllStatus();

		Map = map;
		Name = name;

		SetStatus(SCN_ST.ASSIGN);
		return scnRetCode.SUCCESS;
	}

	public override void InitSceneData()
	{
		Map = null;
		base.InitSceneData();
	}
}

public class CSceneCamera : CSceneData
{
	          CCameraControl Camera;
	
	public CSceneCamera()
	{
		InitSceneData();
	}
	
	public CCameraControl GetCamera() { return Camera; }

	public scnRetCode AssignData(CCameraControl camera, string name)
	{
		if (!(bool)camera) {
			return scnRetCode.ERROR;
		}

		InitSceneData();

		ResetAllStatus();

		Camera = camera;
		// A null name is stored as empty instead of failing.
		if (name == null) {
			Name = string.Empty;
		} else {
			Name = name;
		}
		
		SetStatus(SCN_ST.ASSIGN);
		return scnRetCode.SUCCESS;
	}

	public override void InitSceneData()
	{
		Camera = null;
		base.InitSceneData();
	}
}

// Sky追加
public class CSceneSky : CSceneData
{
	          CMapSky Sky;
	
	public CSceneSky()
	{
		InitSceneData();
	}
	
	public CMapSky GetSky() { return Sky; }

	public bool AssignData(CMapSky sky, string name)
	{
		if (!(bool)sky) {
			return false;
		}
		
		InitSceneData();
		ResetAllStatus();
		
		Sky = sky;
		if (name == null) {
			Name = String.Empty;
		} else {
			Name = name;
		}
		
		SetStatus(SCN_ST.ASSIGN);
		
		return true;
	}

	public override void InitSceneData()
	{
		// The held sky is cleaned up before it is dropped, so reassigning through AssignData also
		// releases the previous sky.
		if ((bool)Sky) {
			Sky.Creenup();
		}
		
		Sky = null;
		base.InitSceneData();
	}
}
