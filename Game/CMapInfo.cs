/*
 * Holds one map's settings: image and PCP file names, the map script bytes, lighting groups, and
 * sky, depth-of-field and wind values. LoadMapInfo points the static mapinfo context at this
 * object and runs the map script through CScriptInterpreter, whose tag handlers fill the fields.
 * AddMapInfo does the same for a second script that only adds file names. Lighting lives in two
 * groups of 16 entries, and SetActiveLightGroup points light_info at one of them.
 */
using UnityEngine;

public class CMapInfo : CppClass {
	public const int LIGHT_GROUP_NUM = 2;
  public const int DOF_LEVEL = 2;
  public string[] img_name = new string[16];
  public string[] pcp_name = new string[16];
  public int img_num;
  public int pcp_num;
  public BytePtr map_file;
  public int map_file_size;
  public BytePtr add_file;
  public int add_file_size;
  public int active_light;
  public int light_info_num;
  public CMapLightingInfo[] light_info;
  public CMapLightGroup[] light_group;
  public UnityEngine.Vector3 chara_pos;
  public bool time_enable;
  public bool time_smooth;
  public int light_time_num;
  public int def_foot_id;
  public bool sky_flag;
  public float sky_height;
  public float north;
  public bool lens_flare;
  public string sky_type;
  public bool dof_flag;
  public bool dof_time_flag;
  public bool[] dof_time = new bool[4];
  public float[] dof_dist = new float[2];
  public string fov_name;
  public string wind_name;
  public float wind_amp;
  public sceVu0FVECTOR wind_dir;
  public CMapInfo(){
    
    Initialize() ;
  }
    /// <summary>
    /// Set by SetActiveLightGroup and ReferenceLighting; light_info holds this group's table.
    /// </summary>
    public int active_light_group { get; private set; }

	public string GetImgName(int id)
  {
    if ((id < 0) || (id >= img_num))
      {
        return null;
      }
  return img_name[id];
  }
  public string GetPCPName(int id)
  {
    if ((id < 0) || (id >= pcp_num))
      {
        return null;
      }
  return pcp_name[id];
  }
  public BytePtr GetMapFile(out int size)
  {
    size = map_file_size;
  return map_file;
  }
  public BytePtr GetAddMapFile(out int size)
  {
    size = add_file_size;
  return add_file;
  }
  public CMapLightingInfo GetLightingInfo(int id)
  {
    if ((id < 0) || (id >= light_info_num))
      {
        return null;
      }
  return light_info[id];
  }
  public int GetActiveLightNo()
  {
  return active_light;
  }
  public void SetActiveLightNo(int no)
  {
    if ((no < 0) || (no >= light_info_num))
      {
        return ;
      }
    active_light = no;
  }
  /// <summary>
  /// light_info shares the group's table, so light_info_num becomes 16 for a group built by
  /// CreateLightingInfoGroup.
  /// </summary>
  public void SetActiveLightGroup(int grp)
  {
    CMapLightGroup mlt = this.GetLightingInfoGroup(grp);
    light_info = mlt.info;
    light_info_num = mlt.info.Length;
    active_light_group = grp;
  }

  public CMapLightGroup GetLightingInfoGroup(int grp)
  {
    Debug.Assert(0 <= grp && grp < LIGHT_GROUP_NUM);
  return light_group[grp];
  }
  /// <summary>
  /// Reuses the group object already in light_group and gives it a fresh 16-entry table, discarding
  /// earlier entries; group is not range-checked here.
  /// </summary>
  public CMapLightGroup CreateLightingInfoGroup(int group, string name)
  {
    CMapLightGroup mlt = light_group[group];
    mlt.name = name;
    mlt.info = mg_memory.NEW_TABLE<CMapLightingInfo>(null, 16);
  return mlt;
  }
  /// <summary>
  /// Shares from's arrays and group objects rather than copying them, so later edits made through
  /// either map reach both.
  /// </summary>
  public void ReferenceLighting(CMapInfo from)
  {
    light_time_num = from.light_time_num;
    light_info_num = from.light_info_num;
    light_info = from.light_info;
    time_smooth = from.time_smooth;
    for (int i = 0; i < LIGHT_GROUP_NUM; i++)
      {
        light_group[i] = from.light_group[i];
      }
    active_light = from.active_light;
    active_light_group = from.active_light_group;
  }
  public void LoadMapInfo(FileBytePtr map, int size)
  {
    mapinfo.MapInfo = this;
    mapinfo.now_pcp_num = 0;
    mapinfo.now_img_num = 0;
    mapinfo.LightingInfo = null;
    mapinfo.now_group_no = -1;
    CScriptInterpreter si = new CScriptInterpreter();
    si.SetTag(mapinfo.mapinfo_tag);

    si.SetScript(map.byteptr, size);
    // Both counts start at the 16-slot capacity so the handlers can fill up to 16 names; after
    // Run, pcp_num becomes the parsed count, while img_num stays 16 and unfilled image slots read
    // null.
    img_num = mapinfo.MAP_INFO_FILE_NUM ;
    
    for (int i = 0; i < img_num; i++)
    {
      img_name[i] = null;
    }
    
    
    
    pcp_num = mapinfo.MAP_INFO_FILE_NUM ;
    
    for (int i = 0; i < img_num; i++)
    {
      pcp_name[i] = null;
    }
    
    map_file = map.byteptr; 
    map_file_size = size;
    mapinfo.now_group_no = 0;
    // Group 0 exists before Run, so LIGHT_SET tags that come before any LIGHT_GROUP land in it.
    this.CreateLightingInfoGroup(0, "DEFAULT");
    si.Run();
    pcp_num = mapinfo.now_pcp_num;
    this.SetActiveLightGroup(0);
  }
  public void AddMapInfo(BytePtr map, int size)
  {
    mapinfo.MapInfo = this;
    CScriptInterpreter si = new CScriptInterpreter();
    si.SetTag(mapinfo.add_mapinfo_tag);
    si.SetScript(map, size);
    add_file = map;
    add_file_size = size;
    si.SetScript(map, size);
    si.Run();
   }
  /// <summary>
  /// light_group is allocated only on the first call; later calls keep it and reset the time, flare
  /// and depth-of-field defaults.
  /// </summary>
  public void Initialize()
  {
    if (light_group == null)
      {
        light_group = mg_memory.NEW_TABLE<CMapLightGroup>(null, LIGHT_GROUP_NUM);
      }
    light_time_num = 4;
    lens_flare = true;
    dof_flag = true;
    dof_time_flag = true;
  dof_time[0] = false;
  dof_time[1] = true;
  dof_time[2] = false;
  dof_time[3] = true;
    for (int i = 0; i < 2; i++)
      {
        dof_dist[i] = 0.0f;
      }
  }
}
