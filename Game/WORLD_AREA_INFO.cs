/// <summary>
/// Holds one world area record from the world info file. Load reads its fixed-width fields in
/// order, filling the four-entry tree and grass arrays that the constructor allocates.
/// </summary>
public class WORLD_AREA_INFO : CppClass
{
  public FIELD_AREA area_id;
  public string pack_name;
  public string script_name;
  public int sound_set_id;
  public int img_heap_size;
  public string stay_obj_file;
  public string stay_light_file;
  public short[] tree_id;
  public short[] grass_id;
  public string center_area;
  public string light_name;

  public WORLD_AREA_INFO()
  {
    this.tree_id = new short[4];
    this.grass_id = new short[4];
  }

  public void Load(ref BytePtr p)
  {
    this.area_id = (FIELD_AREA) p.GetInt16();
    this.pack_name = p.GetString(12, false);
    this.script_name = p.GetString(10, false);
    this.sound_set_id = p.GetInt32();
    this.img_heap_size = p.GetInt32();
    this.stay_obj_file = p.GetString(16, false);
    this.stay_light_file = p.GetString(16, false);
    p.GetInt16Array(this.tree_id);
    p.GetInt16Array(this.grass_id);
    this.center_area = p.GetString(8, false);
    this.light_name = p.GetString(16, false);
    // The trailing 32 bytes of each record are skipped so that p lands on the next record.
    p += 32;
  }
}
