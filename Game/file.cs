/*
 * Resolves relative data names against a common data path plus a current directory, and reads
 * whole files by blocking on Unity WWW requests. LoadFile2 first looks in a file cache that is
 * bump-allocated inside a caller-supplied buffer, then may start an asset bundle load, then reads
 * the file itself. Background loads go through a ring of BG_READ_INFO slots, but loadFileAsync
 * completes each read before returning, so slots are marked finished at once. Pack files are
 * walked header by header through FILE_PACK_HEADER. The static return_filepath is set by each read
 * and consumed straight after by the FileBytePtr wrappers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class file
{
	/// <summary>
	/// One entry from a pack's header walk: the entry name, its size, and a pointer to its data
	/// inside the pack, carrying a path built by ReplaceFilename.
	/// </summary>
	private class pakinfo
	{
		public string name;
		public int size;
		public FileBytePtr addr;

		public pakinfo (string n, int s, FileBytePtr a)
		{
			this.name = n;
			this.size = s;
			this.addr = a;
		}
	}

	/// <summary>
	/// A slot in the fixed FileCache table. GetNewFileCache and SearchFileCache treat a slot whose
	/// file_adr has a null byteptr as free.
	/// </summary>
	private class FILE_CACHE : CppClass
	{
		public FileBytePtr file_adr;
		public int file_size;
		public string fname;
	}

	private const string TopDir = "";

	// public:
	public static void LoadLogOut (string funcName, string packName, string fileName)
	{
	}
	//パス処理
	public static void SetCurrentDir (string dir = null)
	{
		// Null and empty both reset the directory to empty. GetDevFullPath and GetDevAssetPath
		// concatenate CurrentDir directly before the name, so a non-empty value needs its own
		// trailing separator.
		if (!string.IsNullOrEmpty (dir)) {
			CurrentDir = dir;
		} else {
			CurrentDir = string.Empty;			
		}
	}

	public static void ChangeDir (string dir)
	{
		// A null dir resets the directory. Any other dir must be non-empty, because dir[0] is read
		// without a length check. A single leading '/' is dropped, so "/chara/" becomes "chara/".
		if (dir == null) {
			CurrentDir = "";
		} else {
			int dir_n = 0;
			if (dir[0] == '/') {
				dir_n = 1;
			}
			CurrentDir = "" + dir.Substring(dir_n);
		}

	}

	public static void GetDevFullPath (string name, out string full_path) // \\を使うとセットで戻されるはずだが、戻されない
	{
		// Empty names, names containing ':' and names starting with '/' are returned unchanged.
		// Any other name is prefixed with the common data path and CurrentDir; with CurrentDir
		// "chara/", "a.bin" becomes GetDevStr() + "chara/a.bin".
		if (string.IsNullOrEmpty (name) || name.IndexOf (':') >= 0 || name [0] == '/') {
			full_path = name;
		} else {
			full_path = GetDevStr () + CurrentDir + name;
		}
	}

	//アセットバンドル用のデータパス名作成。バックデータはバージョン名を拡張子名に入れる為、本当の拡張子名をつくる関数
	public static string GetDevAssetPath (string name)
	{
		string ext = System.IO.Path.GetExtension(name);
		// Every extension except ".mwv" is replaced: "bg/stage01.v12" becomes
		// "bg/stage01.unity3d", because ChangeExtension supplies the dot. The result is rooted at
		// the stand-alone asset path, not the common path.
		if(ext!=".mwv") name = System.IO.Path.ChangeExtension(name,"unity3d");
		return GetDevStrAsset() + CurrentDir + name;
	}

	//	ファイル読み込み
	private static bool LoadFile2(string fname, ref BytePtr data, out int size)
	{
		size = 0;
		
		// On a cache hit the cached bytes are copied into data, and a buffer of file_size is
		// allocated first when data is null. A non-null data must have room for file_size bytes.
		// return_filepath is taken from the cached pointer so the caller can label the result.
		FILE_CACHE fc = SearchFileCache (fname);
		if (fc != null) {
			if(data.isNull) data = new BytePtr(new byte[fc.file_size]);
			Conversion.memcpy(data,(BytePtr)fc.file_adr, fc.file_size);
			size = fc.file_size;
			return_filepath = fc.file_adr.filepath;
			return true;
		}

		return	LoadFileLocal (fname, ref data, out size);

	}

	public static bool LoadFile2(string fname, ref FileBytePtr data)
	{
		int size;
		return LoadFile2 (fname, ref data, out size);
	}

	public static bool LoadFile2(string fname, ref FileBytePtr data, out int size)
	{
		// The private overload works on BytePtr. SetPtr then attaches return_filepath, which the
		// read just set, and the size; it does this even on failure, with size 0.
		BytePtr p = data;
		bool b = LoadFile2 (fname, ref p, out size);
		data.SetPtr (p, return_filepath, size);
		if(b)	LoadLogOut ("LoadFile2", null, fname);

		return b;
	}
	
	public static bool LoadFileLocal(string fname, ref BytePtr data, out int size)
	{
		string full_name;
		GetDevFullPath (fname, out full_name);

		// When an asset bundle setting exists for the resolved path, a bundle load is started with
		// preload true. The raw file is still read afterwards, and loadFileSync overwrites the
		// size set here.
		bool is_ab = AssetBundleSettingAnalyzer.IsExistSettingFile (full_name);		
		if (is_ab) {
			size = 0;
			loadAssetBundleAsync (full_name, true);
		}

		return loadFileSync (fname, ref data, out size);
	}

	static bool loadFileSync(string fname, ref BytePtr data, out int size)
	{
		// -1 marks the size as not yet known; the first successful response replaces it with
		// bytes.Length.
		int file_size = -1;
		bool is_ok = false;

		size = 0;
		
		string full_name;
		GetDevFullPath (fname, out full_name);
		return_filepath = full_name;

		WWW myWww = new WWW(PathManager.GetPrefixPath()+full_name);

		if(myWww != null)
		{
			// Busy-waits on the calling thread until the request finishes.
			while (!myWww.isDone) {
			}

			// An empty response or missing bytes returns false and leaves data untouched.
			if(myWww.size > 0 && myWww.bytes != null )
			{
				if(file_size < 0)
				{
					file_size = myWww.bytes.Length;
				}
				// A null data gets a new buffer. Otherwise the bytes go into data.bytes at
				// data.pos, and BlockCopy throws unless file_size bytes fit from there.
				if(data.isNull) data = new BytePtr(new byte[file_size]);
				System.Buffer.BlockCopy(myWww.bytes, 0, data.bytes, data.pos, file_size);
				size = file_size;
				is_ok = true;
			}
			// The request is disposed whether or not the copy happened.
			myWww.Dispose();
			myWww = null;
		}

		return is_ok;
	}

	public static int GetFileSize(string fname, out int read_size)
	{
		read_size = 0;
		WWW myWww = null;
		
		string full_name;
		GetDevFullPath (fname, out full_name);
		return_filepath = full_name;
		
		// Learning the size costs a full download of the file. The return value and read_size are
		// the same number.
		myWww = new WWW(PathManager.GetPrefixPath()+full_name);
		if(myWww != null)
		{
			while (!myWww.isDone) {
			}
			read_size = myWww.size;
			myWww.Dispose();
			myWww = null;
		}

		return	read_size;
	}



	static int OpenFile (string fname)
	{
		string full_name;
		GetDevFullPath (fname, out full_name);
		return_filepath = full_name;
		// LoadFileCache and LoadFileCacheBG treat a negative descriptor as failure to open.
		return	mgfs.Open (full_name, 0);
	}

	static int GetFileSize (int fd, out int read_size)
	{
		return	mgfs.GetSize (fd, out read_size);
	}

	static int ReadFile (int fd, ref BytePtr data, int size)
	{
		return	mgfs.Read (fd, ref data, size);
	}

	static int CloseFile (int fd)
	{
		return	mgfs.Close (fd);
	}

	//	readbg
	const int READ_BG_STACK_SIZE = 8192;
	public const int DATA_HEADER_SIZE = 102400;
	/// <summary>
	/// Number of slots in bg_read_info; every slot loop and id check is bounded by it.
	/// </summary>
	const int BG_READ_NUM = 96;
	
	static byte[] read_bg_stack = new byte[READ_BG_STACK_SIZE];
	const int FILE_CACHE_NAME = 32;
	/// <summary>
	/// The cache can hold at most this many files at once, however much buffer space remains.
	/// </summary>
	const int FILE_CACHE_NUM = 48;

	public static bool CreateReadBGThread(int priority)
	{
		// Only sets flags, and no thread is started here. A second call returns false until the
		// flags are reset.
		if(CreateReadBGFlag)	return false;
		read_bg_break_flag = false;
		CreateReadBGFlag = true;

		ReadBGLoopFlag = true;
		ReadBGLoopEnd = false;
		return true;
	}

	public static void DeleteReadBGThread()
	{
		if(!CreateReadBGFlag)	return;

		// Clearing ReadBGLoopFlag ends ReadBGMain's outer loop, and the break flag ends its inner
		// loop. CreateReadBGFlag stays true, so a later CreateReadBGThread still returns false.
		ReadBGLoopFlag = false;
		BreakReadBGMain();
	}

	public static void InitReadBG()
	{
		int i;
		// Every slot is cleared and bg_last_id returns to 0, so the next free-slot search starts
		// at slot 0.
		for(i = 0; i < BG_READ_NUM; i++){
			BG_READ_INFO b = bg_read_info[i];
			//ローカル変数
			b.Init();
		}
		
		old_vsync = -1;
		start_vsync = 0;
		bg_last_id = 0;
	}

	public static bool LoadFileBG(string fn, ref FileBytePtr address)
	{
		int size;
		return LoadFileBG (fn, ref address, out size);
	}
	
	public static bool LoadFileBG(string fn, ref FileBytePtr address, out int size)
	{
		// Both this and PreLoadFileBG pass preload true; PreLoadFileBG differs only in not
		// returning the size.
		bool res = LoadFileLocalBG (fn, ref address, out size, true);
		if (res) LoadLogOut ("LoadFileBG", null, fn);

		return res;
	}

	public static bool PreLoadFileBG(string fname, ref FileBytePtr address)
	{
		int size;
		bool res = LoadFileLocalBG (fname, ref address, out size, true);
		if (res) LoadLogOut ("LoadFileBG", null, fname);			

		return res;
	}
	
	public static FileBytePtr LoadFileBottomBG(string fname, ref FileBytePtr bottom)
	{
		int size;
		return LoadFileBottomBG (fname, ref bottom, out size);
	}
	
	public static FileBytePtr LoadFileBottomBG(string fname, ref FileBytePtr bottom, out int size)
	{
		FileBytePtr p = LoadFileBottomLocalBG (fname, ref bottom, out size);
		if (!p.isNull)	LoadLogOut ("LoadFileBottomBG", null, fname);

		return p;
	}

	static bool LoadFileLocalBG(string fn, ref FileBytePtr address, out int size, bool preload)
	{
		string full_name;
		GetDevFullPath (fn, out full_name);

		// For bundle-backed files the second part of the split path, fn_list[1], is looked up in
		// the character SOUND table, and a listed sound pack is loaded too. The split must produce
		// at least two parts. The file itself is then read by loadFileAsync in either case.
		bool is_ab = AssetBundleSettingAnalyzer.IsExistSettingFile (full_name);		
		if (is_ab) {
			size = 0;
			loadAssetBundleAsync(full_name, preload);
			//ロードパック（プリロードの場合はロードパックでなく、復帰用の情報を持っている）
			SND_ID sound_id = snd_def.SND_ERROR;
			string execute_bgm_file_name = null;
			string pack_name = null;
			string[] del = PathManager.GetRelativePathSeparator();
			string[] fn_list = full_name.Split(del, StringSplitOptions.None);
			pack_name = App.charaAttr.GetTable( fn_list[1], CharacterAttribute.TYPE.SOUND );
			if( !string.IsNullOrEmpty(pack_name) ){
				sound_id = snd_mngr.sndLoadSound(pack_name);
			}
		}

		return loadFileAsync (fn, ref address, out size);
	}

	static FileBytePtr LoadFileBottomLocalBG(string fname, ref FileBytePtr bottom_adr)
	{
		int size;
		return LoadFileBottomLocalBG (fname, ref bottom_adr, out size);
	}

	static FileBytePtr LoadFileBottomLocalBG(string fname, ref FileBytePtr bottom_adr, out int n)
	{
		n = 0;

		int read_size;
		int size = GetFileSize(fname, out read_size);
		// A size of 0 from GetFileSize means the file could not be read, so no address below
		// bottom is computed.
		if(size == 0)	return	(FileBytePtr)BytePtr.Null;

		// Places the load directly below bottom_adr so that the file ends at bottom_adr: for
		// read_size 10240 that is 10240 bytes below it.
		FileBytePtr adr = (FileBytePtr)(bottom_adr.byteptr - read_size);
		// adr is non-null, so loadFileAsync copies into that region instead of allocating.
		if(LoadFileLocalBG (fname, ref adr, out n, true) == false)	return	(FileBytePtr)BytePtr.Null;

		return	adr;
	}

	static bool loadAssetBundleAsync(string fullpath, bool preload)
	{
		// Returns the analyzer's result, but every caller shown ignores it.
		return App.assetAnalyzer.LoadAsync (fullpath, preload);
	}

	static bool loadFileAsync(string fn, ref FileBytePtr address, out int size)
	{
		int file_size = -1;
		size = 0;
		// An empty name fails before any slot is taken.
		if(string.IsNullOrEmpty(fn))	return false;


		string full_name = string.Empty;
		int i;
		
		BG_READ_INFO b = new BG_READ_INFO();
		
		//r	空きバッファ検索
		for(i = 0; i < BG_READ_NUM; i++)
		{
			// The search starts at bg_last_id and wraps: with bg_last_id 95, i = 1 checks slot 0.
			b = bg_read_info[(bg_last_id + i) % BG_READ_NUM];
			if(!b.flag_)	break;
		}
		// All 96 slots are occupied; address is left untouched.
		if(i == BG_READ_NUM)
		{
			Debug.LogError("loadbg over " + fn);
			return	false;
		}
		// The slot gets the name and resolved path before the request. If the request fails, flag_
		// stays false and the slot still counts as free.
		b.load_fname = fn;
		GetDevFullPath (fn, out b.fname);
		address.filepath = b.fname;
		
		bool is_ok = false;
		return_filepath = b.fname;

		WWW myWww = new WWW(PathManager.GetPrefixPath()+b.fname);
		if(myWww != null)
		{
			while (!myWww.isDone) {
			}
			if(myWww.size > 0 )
			{
				// The next search starts one past the chosen slot: bg_last_id 10 and i 3 pick slot
				// 13, and bg_last_id becomes 14.
				bg_last_id = (bg_last_id + i+ 1) % BG_READ_NUM;
				b.read_flag = false;
				b.end_flag = false;
				b.adr = address;
				
				if(file_size < 0)
				{
					file_size = myWww.size;
				}

				// When the caller passed a null address, the data lands only in this slot's new
				// buffer. The caller's address is not pointed at it, so the bytes are reached
				// through GetReadBGFile.
				if(b.adr.isNull) b.adr = (FileBytePtr)new BytePtr(new byte[file_size]);
				b.size = file_size;
				b.read_size = file_size;
				size = file_size;
				address.filesize = file_size;

				// flag_, read_flag and end_flag are all true and fd_ is -1 when this returns.
				// ReadBGMain and BreakReadBG therefore have nothing to read or close for such a
				// slot, and ReadBGSync counts it as finished.
				b.flag_ = true;

				System.Buffer.BlockCopy(myWww.bytes, 0, b.adr.bytes, b.adr.pos, file_size);
			
			
				b.fd_ = -1;
				
				b.read_flag = true;
				b.end_flag = true;
				is_ok = true;
			}
			myWww.Dispose();
			myWww = null;
		}

		return	is_ok;
	}

	public static BG_READ_INFO GetReadBGFile(string fname)
	{
		int i;
		for(i = 0; i < BG_READ_NUM; i++)
		{
			BG_READ_INFO b = bg_read_info[i];
			if(!b.flag_) continue;
			// Matching is case-insensitive against load_fname, the name as passed in, not the
			// resolved path. The first occupied match wins.
			if(string.Compare(fname, b.load_fname,true) == 0) {return	b;}
		}
		
		return	null;
	}

	public static BG_READ_INFO GetReadBGFile(int id)
	{
		// Returns null both for an out-of-range id and for a free slot.
		if(id < 0 || id >= BG_READ_NUM)	return null;
		BG_READ_INFO b = bg_read_info[id];
		if(b.flag_) return b;
		return	null;
	}

	public static void ResetReadBGFile(int id)
	{
		if(id < 0 || id >= BG_READ_NUM)	return;
		BG_READ_INFO b = bg_read_info[id];
		b.Init();	
	}

	public static void ResetReadBGFile(string fname)
	{
		int i;
		for(i = 0; i < BG_READ_NUM; i++)
		{
			BG_READ_INFO b = bg_read_info[i];
			if(!b.flag_) continue;
			// Only the first occupied slot with a matching name is cleared.
			if(string.Compare(fname, b.load_fname,true) == 0) 
			{
				b.Init();	
				break;
			}
		}
	}

	public static void StartReadBG()
	{
		// StartReadBG and ClearReadBG both only reinitialise the slots.
		InitReadBG();
	}

	public static void ClearReadBG()
	{
		InitReadBG();
	}

	public static void ReadBG()
	{
		// Clearing the break flag lets ReadBGMain's inner loop scan again.
		read_bg_break_flag = false;
	}

	public static bool ReadBGSync()
	{
		ReadBG();

		// True means something is still loading: the asset manager, the bundle analyzer, or an
		// occupied slot that is not finished. False means all three are idle.
		if (App.assetManager.isLoading) {
			return true;
		}

		if( App.assetAnalyzer.IsLoadBusy() ){
			return true;
		}

		int i;
		for(i = 0; i < BG_READ_NUM; i++)
		{
			BG_READ_INFO b = bg_read_info[i];
			if(!b.flag_) continue;
			if(!b.read_flag || b.end_flag == false) {
				return	true;
			}
		}
		
		return	false;
	}

	public static void BreakReadBG()
	{
		BreakReadBGMain();

		int i;
		for(i = 0; i < BG_READ_NUM; i++) {
			BG_READ_INFO b = bg_read_info[i];
			if(!b.flag_)	continue;
			// Only unfinished slots own an open descriptor. All slots are then cleared by
			// InitReadBG.
			if(!b.end_flag)
			{
				CloseFile(b.fd_);
				b.fd_ = -1;
			}
		}
		InitReadBG();
	}
	
	public	static	void	InitFileCache(BytePtr cache_adr, int type, int cache_size = -1)
	{
		CacheAddress = BytePtr.Null;
		int i;
		// Entries are cleared before the type is checked, so an unknown type leaves the cache
		// disabled. SearchFileCache, LoadFileCache and LoadFileCacheBG then return early because
		// CacheAddress is null.
		for(i = 0; i < FILE_CACHE_NUM; i++) FileCache[i].file_adr = (FileBytePtr)BytePtr.Null;
		if(type != FILE_CACHE_BOTTOM && type != FILE_CACHE_TOP) return;
		
		CacheAddress = cache_adr;
		NowCacheAddress = CacheAddress;
		// A bottom cache grows downward, starting 64 bytes below the given address.
		if(type == FILE_CACHE_BOTTOM) NowCacheAddress -= 64;
		
		// A negative size means no end bound. Otherwise a bottom cache ends cache_size below the
		// start, for example start S and size 0x10000 give end S - 0x10000, and a top cache ends
		// the same distance above it.
		if(cache_size < 0)
		{
			CacheAddressEnd = BytePtr.Null;
		}
		else
		{
			if(type == FILE_CACHE_BOTTOM) CacheAddressEnd = CacheAddress - cache_size;
			else						CacheAddressEnd = CacheAddress + cache_size;
		}

		FileCacheType = type;
	}
	
	public	static	void	InitFileCache(BytePtr cache_start_adr, BytePtr cache_end_adr)
	{
		int cache_offset_up_down;
		int cache_size;
		// The direction follows from the order of the two addresses: a start above the end makes a
		// bottom cache of size start - end.
		if(cache_start_adr > cache_end_adr)
		{
			cache_offset_up_down = FILE_CACHE_BOTTOM;
			cache_size = cache_start_adr - cache_end_adr;
		}
		else
		{
			cache_offset_up_down = FILE_CACHE_TOP;
			cache_size = cache_end_adr - cache_start_adr;
		}
		InitFileCache(cache_start_adr, cache_offset_up_down, cache_size);
	}
	
	public	static	bool	EntryFileCache(string fname, FileBytePtr adr, int size)
	{
		// Takes the first free slot and fails when all 48 are used. Duplicate names are not
		// checked here; both cache loaders call SearchFileCache first.
		FILE_CACHE fc = GetNewFileCache();
		if(fc == null)	return false;
		fc.file_adr = adr;
		fc.file_size = size;
		fc.fname = fname;
		return true;
	}
	
	public	static	void	DeleteFileCache()
	{
		// Type 0 clears all entries and returns before setting CacheAddress, so the cache is
		// disabled.
		InitFileCache(BytePtr.Null, 0, -1);
	}
	
	public	static	bool	LoadFileCache(string fname)
	{
		if(string.IsNullOrEmpty(fname))	return false;
		if(CacheAddress.isNull) return false;
		FILE_CACHE fc = SearchFileCache(fname);
		// A file that is already cached succeeds without reading again.
		if(fc != null)	return true;
		
		int fd = OpenFile(fname);
		if(fd < 0)	return false;
		int size;
		int read_size = GetFileSize(fd, out size);
		
		// The reservation is rounded up to 2048 bytes: 5000 becomes 6144.
		size = align_size(size, 2048);
		
		BytePtr cache_adr = NowCacheAddress;
		BytePtr left_right_adr = NowCacheAddress;
		// A bottom cache moves the edge down first and places the file at the new edge; a top
		// cache places it at the old edge and then moves up. A null CacheAddressEnd tests false,
		// so an unbounded cache never overflows.
		if(FileCacheType == FILE_CACHE_BOTTOM)
		{
			NowCacheAddress -= size;
			cache_adr = NowCacheAddress;
			if(CacheAddressEnd && NowCacheAddress <= CacheAddressEnd)	cache_adr = BytePtr.Null;
		}
		if(FileCacheType == FILE_CACHE_TOP)
		{
			NowCacheAddress += size;
			if(CacheAddressEnd && NowCacheAddress >= CacheAddressEnd)	cache_adr = BytePtr.Null;
		}
		// On overflow NowCacheAddress is restored, so the rejected file takes no space.
		if(!cache_adr)
		{
			NowCacheAddress = left_right_adr;
			Debug.LogError("file cache size over " + fname + " " + read_size);
			CloseFile(fd);
			return false;
		}
		
		// size now holds the count ReadFile reports. The entry records read_size, and the
		// FileBytePtr carries the resolved path.
		size = ReadFile(fd, ref cache_adr, read_size);
		CloseFile(fd);
		if(size <= 0)	return false;
		string full_name;
		GetDevFullPath (fname, out full_name);
		FileBytePtr adr = new FileBytePtr(cache_adr, full_name, size);
		
		return EntryFileCache(fname, adr, read_size);
	}
	
	public	static	bool	LoadFileCacheBG(string fname)
	{
		if(string.IsNullOrEmpty(fname))	return false;
		if(CacheAddress.isNull) return false;
		FILE_CACHE fc = SearchFileCache(fname);
		if(fc != null)	return true;
		
		int fd = OpenFile(fname);
		if(fd < 0)	return false;
		int size;
		int read_size = GetFileSize(fd, out size);
		
		// Unlike LoadFileCache, this reserves the unaligned size. The descriptor is used only to
		// learn the size and is closed before the load.
		BytePtr cache_adr = NowCacheAddress;
		BytePtr left_right_adr = NowCacheAddress;
		if(FileCacheType == FILE_CACHE_BOTTOM)
		{
			NowCacheAddress -= size;
			cache_adr = NowCacheAddress;
			if(CacheAddressEnd && NowCacheAddress <= CacheAddressEnd)	cache_adr = BytePtr.Null;
		}
		if(FileCacheType == FILE_CACHE_TOP)
		{
			NowCacheAddress += size;
			if(CacheAddressEnd && NowCacheAddress >= CacheAddressEnd)	cache_adr = BytePtr.Null;
		}
		CloseFile(fd);
		if(!cache_adr)
		{
			NowCacheAddress = left_right_adr;
			Debug.LogWarning("file cache size over " + fname + " " + read_size);
			return false;
		}
		
		FileBytePtr adr = (FileBytePtr)cache_adr;
		// adr already points into the reserved region, so the background load copies the file
		// there.
		if(LoadFileBG(fname, ref adr) == false)		return false;
		
		return EntryFileCache(fname, adr, read_size);
	}
	
	public	static FileBytePtr SearchFileCache(string fname, out int size)
	{
		size = 0;
		FILE_CACHE fc = SearchFileCache(fname);
		// Returns a null pointer and size 0 when the name is absent or the cache is disabled.
		if(fc == null)	return (FileBytePtr)BytePtr.Null;
		size = fc.file_size;
		return	fc.file_adr;
	}
	
	public	static	bool	WriteFile(string fname, BytePtr data, int n)
	{
		int size = 0;
		string p;
		// GetFullPath always yields an empty string, so p only appears in the error message. The
		// stream opens fname as given.
		GetFullPath(fname, out p);

		string path = p;
		try
		{
			// FileMode.Create creates the file or truncates an existing one. n bytes are written
			// starting at data.pos, and any exception is logged and returns false.
			System.IO.FileStream fs = new System.IO.FileStream(fname,System.IO.FileMode.Create,System.IO.FileAccess.Write);
			fs.Write(data.bytes,data.pos,n);
			fs.Close();
		}
		catch
		{
			Debug.LogError("WriteFile error! [" + p + "]");
			return	false;
		}
		
		return	true;
	}

	public	static FileBytePtr GetPackFile(string fname)
	{
		int size;
		return GetPackFile (fname, out size);
	}
	
	public	static FileBytePtr GetPackFile(string fname, out int size)
	{
		// Looks in packfile_buff. While that buffer is null, GetPackFileHeader returns null, so
		// the result is a null pointer with size 0.
		return GetPackFile(packfile_buff, fname, out size);
	}
	
	static FileBytePtr GetPackFile(BytePtr pack_file, string fname)
	{
		int size;
		return GetPackFile (pack_file, fname, out size);
	}
	
	static FileBytePtr GetPackFile(BytePtr pack_file, string fname, out int size)
	{
		size = 0;
		
		// GetPackFileHeader advances pack_file by reference to the matching header, so fp.adr is
		// an offset from that entry's own header: a header at 0x40 with adr 0x20 puts the data at
		// 0x60.
		FILE_PACK_HEADER fp = GetPackFileHeader(ref pack_file, fname);
		if(fp == null)	return	(FileBytePtr)BytePtr.Null;
		
		size = fp.size;
		// A zero-size entry still returns its pointer, with a warning.
		if(fp.size ==0)
		{
			Debug.LogWarning("GetPackFile: size=0 : fname=" + fname);
		}

		return	(FileBytePtr)(pack_file + fp.adr);
	}

	public	static FileBytePtr GetPackFile(FileBytePtr pack_file, string fname)
	{
		int size;
		return GetPackFile (pack_file, fname, out size);
	}
	
	public	static FileBytePtr GetPackFile(FileBytePtr pack_file, string fname, out int size)
	{
		return	GetPackFile (pack_file, fname, out size, true);
	}
	
	public	static FileBytePtr GetPackFile(FileBytePtr pack_file, string fname, out int size, bool logout)
	{
		FileBytePtr res = GetPackFile ((BytePtr)pack_file, fname, out size);
		// The pointer is rebuilt even when null, with the path set to the pack's directory plus
		// the entry name.
		res.SetPtr (res.byteptr, ReplaceFilename(pack_file.filepath, fname), size);
		
		if(!res.isNull && logout)	LoadLogOut ("GetPackFile", pack_file.filepath, fname);
		
		return	res;
	}
	
	static	int	GetPackFileInfo (FileBytePtr pack, out pakinfo[] info)
	{
		FILE_PACK_HEADER fp = FILE_PACK_HEADER.LoadCreate((BytePtr)pack);
		List<pakinfo> list = new List<pakinfo>();

		// Each header's next_adr moves to the following header, and data addresses are taken
		// relative to the current header, as in GetPackFileHeader.
		while(fp.EnableData()) {
			FileBytePtr addr = new FileBytePtr(pack.byteptr + fp.adr, ReplaceFilename(pack.filepath, fp.fname), fp.size);
				
			list.Add(new pakinfo(fp.fname, fp.size, addr));
			pack.byteptr.pos += fp.next_adr;
			fp.Load((BytePtr)pack);
		}
		info = list.ToArray();
		return info.Length;
	}
	
	public	static	int	GetPackFileExt(FileBytePtr pack_file, string ext, FileBytePtr[] adr, int elem_max, int[] size = null, string[] fname = null, int startIndex = 0)
	{
		
		int index = startIndex;
		
		pakinfo[] info;
		int file_num = GetPackFileInfo (pack_file, out info);
		
		for (int i = 0; i < file_num; i++)
		{
			pakinfo pi = info[i];
			string ext_part;
			// The extension is everything after the first dot, so "a.tex.bin" yields "tex.bin". It
			// is compared case-insensitively with ext, which is given without a dot.
			int ext_pos = pi.name.IndexOf ('.');
			if (ext_pos >= 0) {
				ext_part = pi.name.Substring (ext_pos + 1);
			} else {
				ext_part = string.Empty;
			}
			if(Conversion.stricmp(ext, ext_part)==0) {
				adr[index] = pi.addr;
				if (fname != null) {
					fname [index] = pi.name;
				}
				if(size != null)	size[index] = pi.size;
				index++;
				// elem_max bounds the array index, not the count: startIndex 2 and elem_max 5
				// allow at most 3 matches. adr must be that long, and size and fname are filled
				// only when given.
				if(index >= elem_max)	break;
			}
		}
		
		return index - startIndex;
	}
	
	public	static	int	GetPackFileNum(BytePtr pack_file)
	{
		FILE_PACK_HEADER fp = FILE_PACK_HEADER.LoadCreate (pack_file);
		
		int file_num = 0;

		while(fp.EnableData())
		{
			file_num++;
			// Walks a local copy of the pointer, so the caller's pointer is unchanged.
			pack_file = pack_file + fp.next_adr;
			fp.Load(pack_file);
		}
		
		return	file_num;
	}
	
#region Path Util
	
	public	static	void	DivPathName(string fname, out string path, out string name)
	{
		// path always ends in '/'; a bare name such as "a.bin" gives path "/".
		path = Path.GetDirectoryName (fname) + '/';
		name = Path.GetFileName (fname);
	}
	
	public	static	void	DivPathNameExt(string fname, out string path, out string name, out string ext)
	{
		DivPathName (fname, out path, out name);
		ext = GetExt (fname);
	}
	
	public	static	string	GetExt(string path)
	{
		string ext = Path.GetExtension (path);
		// The leading dot is dropped: "x.png" gives "png", and a name without an extension gives
		// "".
		if (ext.Length > 0) ext = ext.Substring(1);
		return ext;
	}
	
	public	static	string	GetBaseName(string path)
	{
		string base_name = Path.GetFileName (path);
		// ChangeExtension with an empty extension leaves a trailing dot, which Remove strips:
		// "dir/a.png" becomes "a." and then "a".
		string ext = Path.ChangeExtension (base_name, string.Empty);
		string ret = ext.Remove (ext.Length - 1);
		return	ret;
	}
#endregion Path Util

#region BG Thread

	static	int			old_vsync;
	static	int			start_vsync;
	/// <summary>
	/// Stops ReadBGMain's inner scan loop. ReadBG clears it, and ReadBGMain clears it after its
	/// inner loop exits.
	/// </summary>
	static bool read_bg_break_flag = false;	//break block flag
	static bool load_bg_cancel2 = false;		//キャンセル

	static bool CreateReadBGFlag = false;
	/// <summary>
	/// ReadBGLoopFlag keeps ReadBGMain's outer loop running; ReadBGLoopEnd is set once that loop
	/// has exited.
	/// </summary>
	static bool ReadBGLoopFlag;
	static bool ReadBGLoopEnd;

	static void BreakReadBGMain()
	{
		read_bg_break_flag = true;
	}

	static void ReadBGMain(object sema)
	{
		while (ReadBGLoopFlag) {
			while (read_bg_break_flag == false) {
				int i, rc;

				BG_READ_INFO b = bg_read_info [0];
				// Scans from bg_last_id for the first occupied slot that has not finished.
				for (i = 0; i < BG_READ_NUM; i++) {
					b = bg_read_info [(bg_last_id + i) % BG_READ_NUM];
					if (!b.flag_)
						continue;
					if (b.read_flag && b.end_flag == false) {
						break;
					}
					if (b.read_flag == false && b.end_flag == false) {
						break;	//fd
					}
				}
				
				// Nothing is pending, so the inner loop exits and the outer loop runs again.
				if (i == BG_READ_NUM){
					break;
				}

				if (!b.read_flag) {
					BytePtr p = (BytePtr)b.adr;
					// The file path is saved and restored around the round trip through BytePtr.
					string fp = b.adr.filepath;
					rc = ReadFile (b.fd_, ref p, b.read_size);
					b.adr = (FileBytePtr)p;
					b.adr.filepath = fp;
					CloseFile (b.fd_);
					b.fd_ = -1;
					
					// A short read shrinks the recorded size: read_size 4096 with rc 1000 leaves
					// size 1000.
					if(rc < b.read_size)	b.size = rc;
					b.read_flag = true;
					b.end_flag = true;
				}
			}

			// The break request is consumed after the inner loop exits, so one BreakReadBGMain
			// stops one pass of it.
			if (read_bg_break_flag) {
				read_bg_break_flag = false;
			}
		}
		
		ReadBGLoopEnd = true;
	}
#endregion BG Thread

	/// <summary>
	/// Set by every read to the path just read. The FileBytePtr wrappers read it straight after the
	/// call, so it only ever holds the most recent file.
	/// </summary>
	private	static	string						return_filepath = string.Empty;
	private	static	string						CurrentDir = string.Empty;
	private	static	FileBytePtr				packfile_buff = (FileBytePtr)BytePtr.Null;

	private static void ConvStr(ref string str)
	{
		str = str.ToLower ();
	}
	
	private static void GetFullPath(string name, out string full_path)
	{
		// Always yields an empty string.
		full_path = string.Empty;
	}

	static int align_size(int size, int align)
	{
		// Rounds up to the next multiple: 5000 with align 2048 leaves remainder 904, adds 1144 and
		// gives 6144. Exact multiples are unchanged.
		if(size % align != 0)	size += align - size % align;
		return	size;
	}

	//file cache
	public	const	int		FILE_CACHE_BOTTOM	=	1;
	public	const	int		FILE_CACHE_TOP		=	2;
	
	static FILE_CACHE[]	FileCache = mg_memory.NEW_TABLE<FILE_CACHE>(null,FILE_CACHE_NUM);
	static	BytePtr		CacheAddress = BytePtr.Null;
	static	BytePtr		CacheAddressEnd = BytePtr.Null;
	/// <summary>
	/// The next free edge of the cache region. It moves down for a bottom cache and up for a top
	/// cache.
	/// </summary>
	static	BytePtr		NowCacheAddress;
	static	int			FileCacheType = 0;

	static	BG_READ_INFO[]	bg_read_info = mg_memory.NEW_TABLE<BG_READ_INFO>(null, BG_READ_NUM);
	/// <summary>
	/// Where loadFileAsync starts its next free-slot search.
	/// </summary>
	static	int			bg_last_id;
	
	static	FILE_CACHE	GetNewFileCache()
	{
		// Returns the table element itself, so writes through the returned reference fill that
		// slot.
		for (int i = 0; i < FILE_CACHE_NUM; i++) {
			//ローカル変数に入れて使ったらダメ
			if (FileCache[i].file_adr.byteptr.isNull) {
				return	FileCache[i];
			}
		}
		return null;
	}
	
	static	FILE_CACHE	SearchFileCache(string fname)
	{
		// A disabled cache finds nothing even if entries remain.
		if (CacheAddress.isNull) {
			return null;
		}
		int i;
		// Names match with case-sensitive ==, unlike pack lookups, which ignore case.
		for(i = 0; i < FILE_CACHE_NUM; i++) {
			FILE_CACHE fc = FileCache[i];
			if(fc.file_adr.byteptr.isNull) continue;
			//ローカル変数
			if(fc.fname == fname) return	fc;
		}
		return null;
	}
	
	static FILE_PACK_HEADER GetPackFileHeader(ref BytePtr pack_file, string fname)
	{
		if(pack_file.isNull)	return	null;
		
		if(string.IsNullOrEmpty(fname))	return null;
		// Only the part after the last '/' is matched: "chara/a.bin" looks for "a.bin".
		int n = fname.LastIndexOf('/');
		if(n >= 0)	fname = fname.Substring(n+1);
		
		FILE_PACK_HEADER fp = FILE_PACK_HEADER.LoadCreate (pack_file);
		while(fp.EnableData())
		{
			if(string.Compare(fp.fname, fname, true) == 0)	return fp;

			pack_file.pos += fp.next_adr;
			fp.Load(pack_file);
		}
		return null;
	}
	
	static int GetLine(out string line, CharPtr txt, int end)
	{
		string text = (string)txt;
		
		int ret;
		int adr = 2;
		
		ret=text.IndexOf("\r\n", txt.pos);
		
		if(ret > 0) {
			adr=1;
			
			ret=text.IndexOf('\r', txt.pos);
			
			if(ret < 0) {
				adr = 1;
				
				ret=text.IndexOf('\n', txt.pos);
				
				if(ret < 0) {
					adr = 0;
					ret=end;
				}
				
			}
			
		}
		
		line = text.Substring(txt.pos, ret - txt.pos);
		
		return ret + adr;
	}
#region Path Util
	
	static void conv_path(ref string path)
	{
		//\\	->	/
		path = path.Replace ('\\', '/');
	}

	//	とりあえずソニー開発支援機器以外でも使う時の為にカレントドライブを取得できるように
	static string GetDevStr()
	{
		// The root that GetDevFullPath prefixes and that FullpathToDatapath strips.
		return	PathManager.GetDataCommonPath();
	}

	static string GetDevStrAsset()
	{
		// The root for asset bundle paths built by GetDevAssetPath.
		return	PathManager.GetDataStandAlonePath();
	}

	/// <summary>
	/// コルーチン用フルパスをデータパスに変換
	/// </summary>
	/// <returns>The to datapath.</returns>
	/// <param name="fullpath">Fullpath.</param>
	public static string FullpathToDatapath(string fullpath)
	{
		string common_path = GetDevStr ();
		// Everything after the first occurrence of the common path is returned: with common path
		// P, P + "chara/a.bin" gives "chara/a.bin". Null is returned when the common path is
		// absent.
		int index = fullpath.IndexOf (common_path);
		if(index >= 0) {
			index += common_path.Length;
			return	fullpath.Substring (index, fullpath.Length - index);
		}
		return	null;
	}
#endregion Path Util
	public	static	string	ReplaceFilename(string path, string fname)
	{
		// A pack without a file path gives its entries a null path.
		if (string.IsNullOrEmpty (path)) {
			return	null;
		}
		// Keeps the directory and swaps the name: "pack/b.pak" with "a.bin" gives "pack/a.bin".
		return Path.GetDirectoryName (path) + '/' + fname;
	}
	
	/// <summary>
	/// File.ReadAllBytesはマルチビルドでコンパイルされない為コルーチンで実装
	/// </summary>
	public static byte[] ReadAllBytes(string path) {
		byte[] bin = null;
		
		WWW myWww = new WWW(PathManager.GetPrefixPath()+path);
		if(myWww != null)
		{
			while (!myWww.isDone) {
				//当部分に処理を挿入すれば処理待ち時間を有効利用できる。
			}
			// Returns null for an empty or failed response; otherwise the bytes are copied into a
			// new array of exactly that size.
			if(myWww.size > 0  && myWww.bytes != null)
			{
				bin = new byte[myWww.size];
				if(bin != null)
				{
					System.Buffer.BlockCopy(myWww.bytes, 0, bin, 0, myWww.size);	//高速コピー
				}
			}
			myWww.Dispose();
			myWww = null;
		}

		return bin;
	} 
	
	/// <summary>
	/// File.ReadAllTextはマルチビルドでコンパイルされない為コルーチンで実装
	/// </summary>
	public static string ReadAllText(string path) {
		
		string text = null;
		
		// using disposes the request even on the early paths. null is returned when the response
		// is empty or has no text.
		using(WWW www=new WWW(PathManager.GetPrefixPath()+path))
		{
			while (!www.isDone) {
				//当部分に処理を挿入すれば処理待ち時間を有効利用できる。
			}
			if(www.size > 0  && www.text != null)
			{
				text = www.text;
			}
		}

		return text;
	} 
	
}
