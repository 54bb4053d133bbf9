/// <summary>
/// Parses the world info buffer: a 32-bit record count, 12 skipped bytes, then that many
/// WORLD_AREA_INFO records read back to back.
/// </summary>
public class WORLD_AREA_INFO_HEADER : CppClass
{
  public int num;
  public WORLD_AREA_INFO[] data;

  public static WORLD_AREA_INFO_HEADER LoadCreate(BytePtr p, mgCStack stack)
  {
    WORLD_AREA_INFO_HEADER areaInfoHeader = new WORLD_AREA_INFO_HEADER();
    areaInfoHeader.num = p.GetInt32();
    p += 12;
    areaInfoHeader.data = mg_memory.NEW_TABLE<WORLD_AREA_INFO>(null, areaInfoHeader.num);
    for (int index = 0; index < areaInfoHeader.num; ++index)
      areaInfoHeader.data[index].Load(ref p);
    return areaInfoHeader;
  }
}
