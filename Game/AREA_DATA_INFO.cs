/// <summary>
/// Pairs a world area id with a sound set; ClearA marks both as unset.
/// </summary>
public class AREA_DATA_INFO : CppClass
{
  public FIELD_AREA world_id;
  public short sound_set;

  public void ClearA()
  {
    this.world_id = FIELD_AREA.INVALID;
    this.sound_set = -1;
  }
}
