/// <summary>
/// Fills its fields by successive BytePtr reads in declaration order: uint eye_cache, byte version,
/// byte format_id, then ushort num_of_tm2; both constructors run the same Load.
/// </summary>
public class TM2_head : CppClass {
    public uint eye_cache;
    public byte version;
    public byte format_id;
    public ushort num_of_tm2;

    public TM2_head(byte[] data) {
        Load(new BytePtr(data));
    }
    public TM2_head(BytePtr data){
        Load(data);
    }

    public void Load(BytePtr data) {
        eye_cache = data.GetUInt32();
        version = data.GetByte();
        format_id = data.GetByte();
        num_of_tm2 = data.GetUInt16();
    }
}
