/*
 * Reads a version block, a record count, 12 skipped bytes and a 32-byte version string. Then it
 * reads that many MONC_DIC_LISTINFO records one after another from the same cursor.
 */
using System;

public class MONC_DIC_LISTINFO_HEADER
{
	public void Load(ref BytePtr p)
	{
		this.VersionInfo = new CVersionInfo();
		this.VersionInfo.Load(ref p);
		this.num = p.GetInt32();
		p += 12;
		this.Version = p.GetString(32, false);
		this.data = new MONC_DIC_LISTINFO[this.num];
		for (int i = 0; i < this.num; i++)
		{
			this.data[i] = new MONC_DIC_LISTINFO();
			this.data[i].Load(ref p);
		}
	}

	public CVersionInfo VersionInfo;

	public int num;

	public string Version;

	public MONC_DIC_LISTINFO[] data;
}
