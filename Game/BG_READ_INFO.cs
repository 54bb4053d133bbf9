/// <summary>One slot of the background file reader (file.bg_read_info): the file asked for, where it is read to and how far.</summary>
public class BG_READ_INFO
{
	public bool flag_;
	public bool read_flag;
	public bool end_flag;
	public int fd_ = -1;
	public string fname;
	public string load_fname;
	public FileBytePtr adr;
	public int size;
	public int read_size;

	/// <summary>A slot reference tests true when there is one, as the ported pointer checks expect.</summary>
	public static implicit operator bool(BG_READ_INFO info)
	{
		return info != null;
	}

	/// <summary>Frees the slot.</summary>
	public void Init()
	{
		flag_ = false;
		read_flag = false;
		end_flag = false;
		fd_ = -1;
		fname = null;
		load_fname = null;
		adr = default(FileBytePtr);
		size = 0;
		read_size = 0;
	}

	/// <summary>The file's data once it has been read.</summary>
	public FileBytePtr GetFileBytePtr()
	{
		return adr;
	}
}
