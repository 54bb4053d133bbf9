/// <summary>
/// Loads world area records and a background pack string table into static fields, then answers
/// lookups against them. LoadWorldBaseInfo must run first; until it succeeds both tables are null
/// and every lookup returns its empty or fallback result. GetWorldAreaDataInfo scans the array
/// exposed by GetWorldAreaDataInfoNum, and GetFieldSoundID and GetFieldScriptFileName build on that
/// scan. GetFieldPackFile reads the string table by numbered entries.
/// </summary>
public static class field_info
{
  public const string WORLD_INFO_FILEBIN = "worldinfo4.bin";
  public const int FIELD_PLACE_OBJ_NUM = 4;
  private static menu_mes.MES_STRING_VAR_TABLE p_field_bgpack_head;
  private static WORLD_AREA_INFO_HEADER p_world_info_header;

  public static void LoadWorldBaseInfo(FileBytePtr read_adr, mgCStack stack)
  {
    // Both tables are cleared first, so a missing buffer or a failed file load leaves the lookups
    // returning empty results rather than earlier data.
    field_info.p_world_info_header = null;
    field_info.p_field_bgpack_head = null;
    if (!(bool) read_adr)
      return;
    // Both files are read relative to this directory, and ChangeDir(null) afterwards restores the
    // default.
    file.ChangeDir("map/f01/");
    int num;
    if (file.LoadFile2("worldinfo4.bin", ref read_adr, out num))
      field_info.p_world_info_header = WORLD_AREA_INFO_HEADER.LoadCreate((BytePtr) read_adr, null);
    if (file.LoadFile2("fbgpack.bin", ref read_adr, out num))
      field_info.p_field_bgpack_head = menu_mes.MES_STRING_VAR_TABLE.LoadCreate((BytePtr) read_adr, null);
    file.ChangeDir(null);
  }

  public static WORLD_AREA_INFO[] GetWorldAreaDataInfoNum(out int world_area_num)
  {
    world_area_num = 0;
    if (field_info.p_world_info_header == null)
      return null;
    world_area_num = field_info.p_world_info_header.num;
    return field_info.p_world_info_header.data;
  }

  public static WORLD_AREA_INFO GetWorldAreaDataInfo(FIELD_AREA world_area_id)
  {
    int world_area_num;
    WORLD_AREA_INFO[] areaDataInfoNum = field_info.GetWorldAreaDataInfoNum(out world_area_num);
    if (areaDataInfoNum == null)
      return null;
    // Linear scan by area_id: the first matching record wins, and an unknown id yields null.
    for (int index = 0; index < world_area_num; ++index)
    {
      WORLD_AREA_INFO data = areaDataInfoNum[index];
      if (world_area_id == data.area_id)
        return data;
    }
    return null;
  }

  public static int GetFieldSoundID(FIELD_AREA world_id)
  {
    WORLD_AREA_INFO areaDataInfo = field_info.GetWorldAreaDataInfo(world_id);
    if (areaDataInfo != null)
      return areaDataInfo.sound_set_id;
    // Fallback sound set id, used when the area is not in the table or the table was never loaded.
    return 1600;
  }

  public static bool GetFieldPackFile(string block_name, out string in_path, out string src_name, out FIELD_AREA world_id)
  {
    in_path = null;
    src_name = null;
    world_id = FIELD_AREA.NONE;
    if (block_name == null || field_info.p_field_bgpack_head == null)
      return false;
    // Entries are grouped in tens: the block name is at 10+index*10, the source name at +1 and the
    // world id text at +2. For index 2 that is ids 30, 31 and 32.
    int index = 0;
    while (true)
    {
      string mesStringData1 = menu_mes.GetMesStringData(field_info.p_field_bgpack_head, 10 + index * 10);
      // The scan ends at the first index with no name entry, so entries must run contiguously from
      // id 10.
      if (mesStringData1 != null)
      {
        if (block_name == mesStringData1)
        {
          string mesStringData2 = menu_mes.GetMesStringData(field_info.p_field_bgpack_head, 10 + index * 10 + 1);
          src_name = mesStringData2;
          // in_path joins the field root directory, the rula/ folder and the source name.
          in_path = dq_fieldmap.GetFieldRootDir(MAPBG.MAPBG_FIELD) + "rula/" + mesStringData2;
          world_id = FIELD_AREA.NONE;
          string mesStringData3 = menu_mes.GetMesStringData(field_info.p_field_bgpack_head, 10 + index * 10 + 2);
          if (mesStringData2 != null)
            world_id = (FIELD_AREA) Conversion.atoi(mesStringData3, 0);
          return true;
        }
        ++index;
      }
      else
        break;
    }
    return false;
  }

  public static bool GetFieldScriptFileName(out string file_name, string area_name)
  {
    file_name = null;
    WORLD_AREA_INFO worldAreaDataInfo = null;
    FLDMEM_MAPTABLE memMapTable = field_sub.GetMemMapTable(dq_fieldmap.GetFieldCord(area_name), FIELD_AREA.NONE);
    if (memMapTable != null)
      worldAreaDataInfo = field_info.GetWorldAreaDataInfo(memMapTable.area_type);
    // When the area has no map table entry or no world record, the path is built from f01dbg.stb
    // instead, so the method always returns true.
    if (worldAreaDataInfo != null)
      dq_fieldmap.GetFieldDataPath(worldAreaDataInfo.script_name, out file_name, MAPBG.MAPBG_NONE);
    else
      dq_fieldmap.GetFieldDataPath("f01dbg.stb", out file_name, MAPBG.MAPBG_NONE);
    return true;
  }
}
