/// <summary>
/// The spell table of one member: DATA_NUM spells in the order of its magic bits.
/// </summary>
public class USER_ACTTBL_MAGIC_INFO_TABLE
{
	public const int DATA_NUM = 24;

	public USER_ACTTBL_MAGIC_INFO[] data = new USER_ACTTBL_MAGIC_INFO[DATA_NUM];

	public USER_ACTTBL_MAGIC_INFO_TABLE()
	{
		for (int i = 0; i < data.Length; ++i) {
			data[i] = new USER_ACTTBL_MAGIC_INFO();
		}
	}

	public void Load(ref BytePtr p)
	{
		for (int i = 0; i < data.Length; ++i) {
			data[i].Load(ref p);
		}
	}
}
