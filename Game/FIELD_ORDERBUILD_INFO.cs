/// <summary>
/// Records an ordered world id and up to 25 map block names. CopyFrom clones the name array, so
/// slot changes on either object do not reach the other.
/// </summary>
public class FIELD_ORDERBUILD_INFO : CppClass
{
  public const int FIELD_EXT_MAPNAME_NUM = 25;
  public FIELD_AREA order_world_id;
  public int numFixLoadMapBlock;
  public string[] name = new string[25];

  public FIELD_ORDERBUILD_INFO()
  {
    this.order_world_id = FIELD_AREA.NONE;
    this.numFixLoadMapBlock = -1;
  }

  public void CopyFrom(FIELD_ORDERBUILD_INFO src)
  {
    this.name = (string[]) src.name.Clone();
    this.order_world_id = src.order_world_id;
    this.numFixLoadMapBlock = src.numFixLoadMapBlock;
  }
}
