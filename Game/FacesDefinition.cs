/// <summary>
/// A header record of three uint fields and an id record of two uint fields.
/// </summary>
public struct FACES_HEADER
{
	public uint top;
	public uint header_size;
	public uint facesid_num;
}

public struct FACES_ID
{
	public uint prim;
	public uint num;
}
