/*
 * Maps small integer descriptors onto files on disk using a fixed table of 16 slots. Open takes
 * the lowest unused slot and checks that the file exists. Each Read reopens the file, seeks to the
 * slot's saved offset and advances it by the bytes read, so repeated Reads continue where the last
 * one stopped. Close clears the slot. InitFileSystem must run first, since the slots are null
 * until then.
 */
using Debug = cpp.Debug;
using System;
using System.IO;



public static class mgfs
{
	public enum SEEK
	{
		SET = 0,
	};


	private class MG_FS : CppClass
	{
		public bool used;
		public FileInfo fileinfo;   /* ファイルハンドル */

		public int pointer;

		public MG_FS()
		{
			InitData();
		}
		/// <summary>
		/// MG_FS初期化
		/// </summary>
		public void InitData()
		{
			used = false;
			fileinfo = null;
			pointer = 0;
		}
	};

	public const int MGFS_MAX_SECTOR_SIZE = 2048;

	private const int MAX_OPEN_FILE_NUM = 16;   // 同時にオープンするファイルの最大数
	private const int MAX_FNAME_LEN = 96;

	/// <summary>
	/// 初期化フラグ
	/// </summary>
	private static bool InitFileFlag = false;          // 初期化フラグ

	private static MG_FS[] mg_fs= new MG_FS[MAX_OPEN_FILE_NUM];

	/// <summary>
	/// 下位層と独自に作成されているファイル構造を共有
	/// </summary>
	/// <param name="fname"></param>
	/// <param name="status"></param>
	/// <returns></returns>
	public static int Open(string fname, int status = 0)
	{
		// Backslashes become forward slashes, for example "a\b.bin" → "a/b.bin".
		fname = fname.Replace('\\', '/');
		int fd;       // ファイルディスクリプタ
		int err;

		fd = ssGetNewHandle();
		if (fd < 0)
		{
			return -1;
		}

		MG_FS fs = GetHandle(fd);

		err = subOpen(fs, fname, status);

		if (err < 0)
		{
			// A failed open frees the slot again, so it can be reused.
			ssReleaseHandle(fd);
			return -1;
		}
		return fd;
	}

	/// <summary>
	/// あんまり使わない上に、下位層が使うようなので・・
	/// </summary>
	/// <param name="fd"></param>
	/// <param name="read_size"></param>
	/// <returns></returns>
	public static int GetSize(int fd, out int read_size)
	{
		return subGetSize(fd, out read_size);
	}

	/// <summary>
	/// あんまり使わない上に、下位層が使うようなので・・
	/// </summary>
	/// <param name="fd"></param>
	/// <param name="adr"></param>
	/// <param name="size"></param>
	/// <returns></returns>
	public static int Read(int fd, ref BytePtr adr, int size)
	{
		MG_FS fs = GetHandle(fd);
		if (fs == null)
		{
			return (-1);
		}

		int ret = subRead(fd, ref adr, size);

		return ret;
	}

	public static int Close(int fd)
	{
		int ret = subClose(fd);

		// The slot is released even when subClose fails; an invalid fd makes the release do
		// nothing.
		ssReleaseHandle(fd);

		return ret;
	}

	/// <summary>
	/// ファイルシステム初期化
	/// </summary>
	/// <returns></returns>
	public static bool InitFileSystem()
	{
		// ハンドル取得配列の初期化
		if (InitFileFlag)
		{
			// A repeat call returns false and keeps the existing slots and any open files.
			return false;
		}

		for (int i = 0; i < mg_fs.Length; i++)
		{
			mg_fs[i] = new MG_FS();
		}
		
		InitFileFlag = true;

		return true;
	}

	/// <summary>
	/// ファイルシステム終了
	/// </summary>
	/// <returns></returns>
	public static bool ExitFileSystem()
	{
		// Only the flag is cleared. A later InitFileSystem replaces every slot, discarding any
		// open state.
		InitFileFlag = false;
		return true;
	}

	/// <summary>
	/// ファイルハンドル取得
	/// </summary>
	/// <param name="fd"></param>
	/// <returns></returns>
	private static MG_FS GetHandle(int fd)
	{
		if ((fd < 0) || (fd >= MAX_OPEN_FILE_NUM))
		{
			return null;
		}

		if (!mg_fs[fd].used)
		{
			return null;
		}
		return mg_fs[fd];
	}

	/// <summary>
	/// 返却値は次に使用するファイルハンドラ
	/// </summary>
	/// <returns></returns>
	private static int ssGetNewHandle()
	{
		// Returns the lowest free slot after resetting it, or −1 when all 16 are in use.
		for (int i = 0; i < MAX_OPEN_FILE_NUM; i++)
		{
			if (!mg_fs[i].used)
			{
				mg_fs[i].InitData();
				mg_fs[i].used = true;
				return i;
			}
		}
		return (-1);
	}

	/// <summary>
	/// ハンドル解放
	/// </summary>
	/// <param name="hdl">解放するハンドル</param>
	private static void ssReleaseHandle(int hdl)
	{
		MG_FS fs = GetHandle(hdl);
		if (fs != null)
		{
			fs.InitData();
		}
	}


	private static int subOpen(MG_FS fs, string fname, int status)
	{
		fs.pointer = 0;

		try
		{
			// Only existence is checked here; the file is actually opened inside subRead.
			fs.fileinfo = new FileInfo(fname);
			if (!fs.fileinfo.Exists)
			{
				return -1;
			}
		}
		catch (Exception e)
		{
			Debug.LogWarning("subOpen() error!\n" + fname + "\n" + e.ToString());
			return -1;
		}

		fs.used = true;
		return 0;
	}

	private static int subClose(int fd)
	{
		MG_FS fs = GetHandle(fd);
		if (fs == null)
		{
			return (-1);
		}

		int rc;
		rc = 0;

		MG_FS fs2 = GetHandle(fd);
		if (fs2 != null)
		{
			fs2.fileinfo = null;
		}
		
		return (rc);
	}

	private static int subGetSize(int fd, out int read_size)
	{
		read_size = 0;

		MG_FS fs = GetHandle(fd);
		if (fs == null)
		{
			return (-1);
		}

		//ファイルサイズの取得
		read_size = (int)fs.fileinfo.Length;

		// Returns the size itself, or −1 for an invalid descriptor.
		return read_size;
	}

	private static int subRead(int fd, ref BytePtr data, int size)
	{
		MG_FS fs = GetHandle(fd);
		if (fs == null)
		{
			return (-1);
		}
		int ret = 0;

		try{
			if (data.isNull)
			{
				// A null buffer is replaced with a new array of the requested size, and the caller
				// gets it back through ref.
				data = new BytePtr(new byte[size]);
			}

			Debug.AssertMsg(data.CanAlloc(size), "cant alloc({0:D}) !", size);
			using (FileStream reader = fs.fileinfo.OpenRead())
			{
				if (fs.pointer > 0)
				{
					reader.Seek(fs.pointer, SeekOrigin.Begin);
				}
				// Near the end of the file this can return fewer bytes than requested. For
				// example, with a 3000-byte file and size 2048, reads return 2048 and then 952.
				ret = reader.Read(data.bytes, data.pos, size);
			}
		
			fs.pointer += ret;
		}
		catch (Exception e)
		{
			// On an exception the offset is not advanced, so the next Read retries from the same
			// position.
			ret = -1;
			Debug.LogError("subRead() error!\n" + fs.fileinfo.Name + "\n" + e.ToString());
		}

		return ret;
	}

}
