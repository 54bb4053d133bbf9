/// <summary>
/// Static context and tag handlers for the map-info script: LoadMapInfo sets MapInfo and the
/// counters, and the interpreter calls the handler named by each tag with argument count n.
/// LIGHT_GROUP selects a group, LIGHT_SET picks and resets one entry, the color, light and fog tags
/// write into that entry, and LIGHT_SET_END fills an unset env_col with ambient plus 0.3 of light
/// 0's color (ambient 0.2 and light 0.5 give 0.35) before clearing the entry. Name and light
/// handlers return 0 on missing or out-of-range arguments, and optional arguments depend on n. The
/// add-file tags put each name in the first empty slot.
/// </summary>
public static class mapinfo {
  public const int CAMERA_POS_NUM =    8;
  public const int CAMERA_COL_FRAME_NUM= 4;
  public const int CAMERA_OFF_GROUP_NUM= 4;
  public const int MAP_INFO_FILE_NUM= 16;
  public static CMapInfo MapInfo;
  public static int now_img_num;
  public static int now_pcp_num;
  public static CMapLightingInfo LightingInfo;
  public static int now_group_no;
  public static int now_var_index;

  public static SPI_TAG_PARAM[] mapinfo_tag = {new SPI_TAG_PARAM("IMG",new SPI_FUNC(mapIMG)),
    new SPI_TAG_PARAM("PCP",new SPI_FUNC(mapPCP)),
    new SPI_TAG_PARAM("ACTIVE_LIGHT_SET",new SPI_FUNC(mapACTIVE_LIGHT_SET)),
    new SPI_TAG_PARAM("LIGHT_GROUP",new SPI_FUNC(mapLIGHT_GROUP)),
    new SPI_TAG_PARAM("LIGHT_GROUP_END",new SPI_FUNC(mapLIGHT_GROUP_END)),
    new SPI_TAG_PARAM("LIGHT_SET",new SPI_FUNC(mapLIGHT_SET)), 
    new SPI_TAG_PARAM("BGCOLOR", new SPI_FUNC(mapBGCOLOR)), 
    new SPI_TAG_PARAM("BGCOLOR2",new SPI_FUNC(mapBGCOLOR2)), 
    new SPI_TAG_PARAM("AMBIENT",new SPI_FUNC(mapAMBIENT)), 
    new SPI_TAG_PARAM("ENV_COL",new SPI_FUNC(mapENV_COL)),
    new SPI_TAG_PARAM("LIGHT",new SPI_FUNC(mapLIGHT)), 
    new SPI_TAG_PARAM("FOG_ENABLE",new SPI_FUNC(mapFOG_ENABLE)), 
    new SPI_TAG_PARAM("FOG",new SPI_FUNC(mapFOG)), 
    new SPI_TAG_PARAM("LIGHT_SET_END",new SPI_FUNC(mapLIGHT_SET_END)), 
    new SPI_TAG_PARAM("CHARA_POS",new SPI_FUNC(mapCHARA_POS)), 
    new SPI_TAG_PARAM("TIME_FLAG",new SPI_FUNC(mapTIME_FLAG)), 
    new SPI_TAG_PARAM("TIME_LIGHT_NUM",new SPI_FUNC(mapTIME_LIGHT_NUM)),
    new SPI_TAG_PARAM("DEF_FOOT",new SPI_FUNC(mapDEF_FOOT)), 
    new SPI_TAG_PARAM("SKY_INFO",new SPI_FUNC(mapSKY_INFO)), 
    new SPI_TAG_PARAM("LENS_FLARE",new SPI_FUNC(mapLENS_FLARE)), 
    new SPI_TAG_PARAM("DOF_FLAG",new SPI_FUNC(mapDOF_FLAG)), 
    new SPI_TAG_PARAM("DOF_TIME",new SPI_FUNC(mapDOF_TIME)), 
    new SPI_TAG_PARAM("DOF_DIST",new SPI_FUNC(mapDOF_DIST)), 
    new SPI_TAG_PARAM("FOV_NAME",new SPI_FUNC(mapFOV_NAME)), 
    new SPI_TAG_PARAM("WIND_NAME",new SPI_FUNC(mapWIND_NAME)), 
    };
    
  public static SPI_TAG_PARAM[] add_mapinfo_tag = {
    new SPI_TAG_PARAM("IMG",new SPI_FUNC(amapIMG)), 
    new SPI_TAG_PARAM("PCP",new SPI_FUNC(amapPCP))
  };

  static int mapIMG(SPI_STACK st, int n)
  {
    if ((now_img_num >= MapInfo.img_num) || (n < 1))
      {
        return 0;
      }
    string name = strinput.spiGetStackString(st++);
    if (name == null)
      {
        return 0;
      }
    MapInfo.img_name[now_img_num++] = name;
    return 1;
  }
  static int mapPCP(SPI_STACK st, int n)
  {
    if ((now_pcp_num >= MapInfo.pcp_num) || (n < 1))
      {
        return 0;
      }
    string name = strinput.spiGetStackString(st++);
    if (name == null)
      {
        return 0;
      }
    MapInfo.pcp_name[now_pcp_num++] = name;
    return 1;
  }
  static int mapACTIVE_LIGHT_SET(SPI_STACK st, int n)
  {
    MapInfo.active_light = strinput.spiGetStackInt(st++);
    return 1;
  }
  static int mapLIGHT_GROUP(SPI_STACK st, int n)
  {
    int group = strinput.spiGetStackInt(st++);
    string name = strinput.spiGetStackString(st++);
    MapInfo.CreateLightingInfoGroup(group, name);
    now_group_no = group;
    return 1;
  }
  static int  mapLIGHT_GROUP_END(SPI_STACK st, int n)
  {
  return 1;
  }
  static int mapLIGHT_SET(SPI_STACK st, int n)
  {
    int id = strinput.spiGetStackInt(st++);
    CMapLightGroup group = MapInfo.GetLightingInfoGroup(now_group_no);
    LightingInfo = group.GetLightingInfo(id);
    LightingInfo.Initialize();
    return 1;
  }
  static int mapBGCOLOR(SPI_STACK st, int n)
  {
    LightingInfo.bg_color.r = strinput.spiGetStackFloat(st++);
    LightingInfo.bg_color.g = strinput.spiGetStackFloat(st++);
    LightingInfo.bg_color.b = strinput.spiGetStackFloat(st++);
    LightingInfo.bg_color.a = 128f;
    return 1;
  }
  static int mapBGCOLOR2(SPI_STACK st, int n)
  {
    LightingInfo.bg_color2.r = strinput.spiGetStackFloat(st++);
    LightingInfo.bg_color2.g = strinput.spiGetStackFloat(st++);
    LightingInfo.bg_color2.b = strinput.spiGetStackFloat(st++);
    LightingInfo.bg_color2.a = 128f;
    if ((LightingInfo.bg_color2.r == 0f) && (LightingInfo.bg_color2.g == 0f) && (LightingInfo.bg_color2.b == 0f))
      {
        LightingInfo.bg_color2 = LightingInfo.bg_color;
      }
    return 1;
  }
  static int mapAMBIENT(SPI_STACK st, int n)
  {
    LightingInfo.ambient.r = strinput.spiGetStackFloat(st++);
    LightingInfo.ambient.g = strinput.spiGetStackFloat(st++);
    LightingInfo.ambient.b = strinput.spiGetStackFloat(st++);
    LightingInfo.ambient.a = 128f;
    return 1;
  }
  static int mapENV_COL(SPI_STACK st, int n)
  {
    LightingInfo.env_col.r = strinput.spiGetStackFloat(st++);
    LightingInfo.env_col.g = strinput.spiGetStackFloat(st++);
    LightingInfo.env_col.b = strinput.spiGetStackFloat(st++);
    LightingInfo.env_col.a = 128f;
    return 1;
  }
  static int mapLIGHT(SPI_STACK st, int n)
  {
    if (n < 4)
      {
        return 0;
      }
    int no = strinput.spiGetStackInt(st++);
    if ((no < 0) || (no > 3))
      {
        return 0;
      }
    UnityEngine.Vector3 dir = strinput.spiGetStackVector(st);
    st += 3;
    dir.Normalize();
    LightingInfo.dirlight[no].dir = dir;
    if (n >= 7)
      {
        UnityEngine.Color color = strinput.spiGetStackRGB(st);
        st += 3;
        LightingInfo.dirlight[no].color = color;
      }
    return 1;
  }
  static int mapFOG_ENABLE(SPI_STACK st, int n)
  {
    LightingInfo.fog_flag = strinput.spiGetStackInt(st++) != 0;
    return 1;
  }
  static int mapFOG(SPI_STACK st, int n)
  {
    UnityEngine.Color32 fog_color = new UnityEngine.Color32(255, 255, 255, 255);
    LightingInfo.fog_param.fog_min = 0f;
    LightingInfo.fog_param.fog_max = 255f;
    LightingInfo.fog_param.fog_near = strinput.spiGetStackFloat(st++);
    LightingInfo.fog_param.fog_far = strinput.spiGetStackFloat(st++);
    if (n > 2)
      {
        fog_color.r = (byte)strinput.spiGetStackInt(st++);
        fog_color.g = (byte)strinput.spiGetStackInt(st++);
        fog_color.b = (byte)strinput.spiGetStackInt(st++);
      }
    if (n > 5)
      {
        LightingInfo.fog_param.fog_min = strinput.spiGetStackFloat(st++);
        LightingInfo.fog_param.fog_max = strinput.spiGetStackFloat(st++);
      }
    LightingInfo.fog_param.fogcolor = fog_color;
    return 1;
  }
  static int mapLIGHT_SET_END(SPI_STACK st, int n)
  {
    if (LightingInfo.env_col.r < 0f)
      {
        UnityEngine.Color light_part = LightingInfo.dirlight[0].color * 0.3f;
        LightingInfo.env_col = LightingInfo.ambient + light_part;
        LightingInfo.env_col.a = 128f;
      }
    LightingInfo = null;
    return 1;
  }
  static int mapCHARA_POS(SPI_STACK st, int n)
  {
    MapInfo.chara_pos = strinput.spiGetStackVector(st);
    st += 3;
    return 1;
  }
  static int mapTIME_FLAG(SPI_STACK st, int n)
  {
    MapInfo.time_enable = strinput.spiGetStackBool(st++);
    MapInfo.time_smooth = strinput.spiGetStackBool(st++);
    return 1;
  }
  static int mapTIME_LIGHT_NUM(SPI_STACK st, int n)
  {
    MapInfo.light_time_num = strinput.spiGetStackInt(st++);
    return 1;
  }
  static int mapDEF_FOOT(SPI_STACK st, int n)
  {
    MapInfo.def_foot_id = strinput.spiGetStackInt(st++);
    return 1;
  }
  static int mapSKY_INFO(SPI_STACK st, int n)
  {
    MapInfo.sky_flag = strinput.spiGetStackBool(st++);
    MapInfo.sky_height = strinput.spiGetStackFloat(st++);
    if (n >= 3)
      {
        MapInfo.north = mg_calc.mgAngleLimit(3.1415927f * strinput.spiGetStackFloat(st++) / 180f);
      }
    if (n >= 4)
      {
        MapInfo.sky_type = strinput.spiGetStackString(st++);
      }
    return 1;
  }
  static int mapLENS_FLARE(SPI_STACK st, int n)
  {
    MapInfo.lens_flare = strinput.spiGetStackBool(st++);
    return 1;
  }
  static int mapDOF_FLAG(SPI_STACK st, int n)
  {
    MapInfo.dof_flag = strinput.spiGetStackBool(st++);
    MapInfo.dof_time_flag = strinput.spiGetStackBool(st++);
    return 1;
  }
  static int mapDOF_TIME(SPI_STACK st, int n)
  {
    int count = 4;
    if (count > n)
      {
        count = n;
      }
    for (int i = 0; i < count; i++)
      {
        MapInfo.dof_time[i] = strinput.spiGetStackBool(st++);
      }
    return 1;
  }
  static int mapDOF_DIST(SPI_STACK st, int n)
  {
    int count = n;
    if (count > 2)
      {
        count = 2;
      }
    for (int i = 0; i < count; i++)
      {
        MapInfo.dof_dist[i] = strinput.spiGetStackFloat(st++);
      }
    return 1;
  }
  static int mapFOV_NAME(SPI_STACK st, int n)
  {
    string name = strinput.spiGetStackString(st++);
    if (name == null)
      {
        return 0;
      }
    MapInfo.fov_name = name;
    return 1;
  }
  static int mapWIND_NAME(SPI_STACK st, int n)
  {
    string name = strinput.spiGetStackString(st++);
    if (name == null)
      {
        return 0;
      }
    MapInfo.wind_name = name;
    return 1;
  }
  static int amapIMG(SPI_STACK st, int n)
  {
    string name = strinput.spiGetStackString(st++);
    if (name == null)
      {
        return 0;
      }
    int slot = -1;
    for (int i = 0; i < MAP_INFO_FILE_NUM; i++)
      {
        if (MapInfo.img_name[i] == null)
          {
            slot = i;
            break;
          }
      }
    if (slot < 0)
      {
        return 0;
      }
    MapInfo.img_name[slot] = name;
    return 1;
  }
  static int amapPCP(SPI_STACK st, int n)
  {
    string name = strinput.spiGetStackString(st++);
    if (name == null)
      {
        return 0;
      }
    int slot = -1;
    for (int i = 0; i < MAP_INFO_FILE_NUM; i++)
      {
        if (MapInfo.pcp_name[i] == null)
          {
            slot = i;
            break;
          }
      }
    if (slot < 0)
      {
        return 0;
      }
    MapInfo.pcp_name[slot] = name;
    return 1;
  }
}
