/// <summary>
/// The spell tables of the four members (magiclist3.bin): a 32-byte header, then one table per
/// member in member order, like the other player_grow files.
/// </summary>
public class USER_ACTTBL_MAGIC_INFO_HEADER
{
	public USER_ACTTBL_MAGIC_INFO_TABLE[] data = new USER_ACTTBL_MAGIC_INFO_TABLE[4];

	public USER_ACTTBL_MAGIC_INFO_HEADER()
	{
		for (int i = 0; i < data.Length; ++i) {
			data[i] = new USER_ACTTBL_MAGIC_INFO_TABLE();
		}
	}

	public void Load(ref BytePtr p)
	{
		p += 32;	// dummy
		for (int i = 0; i < data.Length; ++i) {
			data[i].Load(ref p);
		}
	}
}
