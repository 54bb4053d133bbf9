/// <summary>
/// Reads one monster-list record from a byte cursor. It takes four 16-bit fields and a 32-bit area
/// value, skips 20 bytes, then fills the 192-byte topic buffer.
/// </summary>
public class MONC_DIC_LISTINFO
{
	public void Load(ref BytePtr p)
	{
		this.unique_id = p.GetInt16();
		this.list_id = p.GetInt16();
		this.type = p.GetInt16();
		this.sort_id_aiueo = p.GetInt16();
		this.appear_area = p.GetInt32();
		p += 4;
		p += 16;
		p.GetByteArray(this.topic);
	}

	public short unique_id;

	public short list_id;

	public short type;

	public short sort_id_aiueo;

	public int appear_area;

	public byte[] topic = new byte[192];
}
