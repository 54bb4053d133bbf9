/// <summary>
/// Image header structs; each 3 variant adds header_size to its base form, and IMG_pic_head3 adds
/// several more int, short and size fields.
/// </summary>
public struct IMG_head {
	public byte[] id; // [0x0C]
	public uint rot;
}

public struct IMG_head3
{
	public byte[] id;	// [0x0C]
	public uint header_size;
	public uint rot;
}

public struct IMG_pic_head {
	public string fileName;
	public uint tim2Adress;
}

public struct IMG_pic_head3 {
	public string fileName;
	public uint header_size;	//ヘッダーとデータのサイズ.
	public int tim2Adress;
	public int conv32;
	public int block;
	public short work_tex;
	//追加.
	public uint fileSize;
	public ulong gs_clamp;
}
