/*
 * Reads the sound, motion event and effect sections of a character info file. ScanInfoFile puts
 * the character and load settings in the static ScanInfo and hands AnalysisInfoConfig a table that
 * pairs each tag name with a handler below; ScanInfo is cleared afterwards. MOTION or AMIXER
 * selects the current motion, SE_START allocates a table of sound headers, each SE or SELP line
 * fills the next slot, and SE_END gives the list to the character. All handlers share ScanInfo, so
 * only one scan may run at a time.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using UnityEngine;

public static class charasnd {
	/* SE */
	public	const int SE_TYPE_FOOTL = 0;
	public	const int SE_TYPE_FOOTR = 1;
	public	const int SE_TYPE_SE = 2;
	public	const int SE_TYPE_EX_SE = 3;
	public	const int SE_TYPE_FOOT = 4;
	public	const int SE_TYPE_ANIME = 5;

	public class SCAN_INFO {
		public LoadChrSndInfo	LoadInfo = null;
		public CCharaSnd		nowChr = null;
		public int				nowMotionDataID;
		public int				nowMotionPartsID = 0;
		public int				SeNum = 0;
		public CHRINFO.SE_HEADER_LIST seList = new CHRINFO.SE_HEADER_LIST();
		public int				nowSeNum = 0;
		public void Cleanup() {
			LoadInfo = null;
			nowChr = null;
			nowMotionDataID = -1;
			nowMotionPartsID = 0;
			SeNum = 0;
			seList.InitSE_HEADER_LIST();
			nowSeNum = 0;
		}
	};
	static SCAN_INFO ScanInfo = new SCAN_INFO();

	static SPI_TAG_PARAM[]		tag = new SPI_TAG_PARAM[] {
												new SPI_TAG_PARAM("MOTION",		_MOTION),
												new SPI_TAG_PARAM("AMIXER",		_AMIXER),
												new SPI_TAG_PARAM("SE_START",	_SE_START),
												new SPI_TAG_PARAM("SE",			_SE),
												new SPI_TAG_PARAM("SELP",		_SELP),
												new SPI_TAG_PARAM("SE_END",		_SE_END),
				/* event */						new SPI_TAG_PARAM("MOTION_EVENT", _MOTION_EVENT),
/* effect */		new SPI_TAG_PARAM("EFFECT",	_EFFECT),
											};
	public static void ScanInfoFile(CCharaSnd chr, LoadChrSndInfo info) {
		ScanInfo.LoadInfo		= info;
		ScanInfo.nowChr			= chr;
		ScanInfo.nowMotionDataID = -1;
		ScanInfo.nowMotionPartsID = 0;
		ScanInfo.SeNum = 0;
		ScanInfo.seList.InitSE_HEADER_LIST();
		ScanInfo.nowSeNum = 0;

		character.AnalysisInfoConfig(info, tag);
		ScanInfo.Cleanup();
	}
	/// <summary>
	/// Takes a data id, a name and an optional parts id. With fewer than 3 arguments, the parts id
	/// from the previous MOTION line, or 0 after a reset, stays in force.
	/// </summary>
	static int _MOTION(SPI_STACK st, int n) {
		ScanInfo.nowMotionDataID	= strinput.spiGetStackInt(st++);
		string motion_name			= strinput.spiGetStackString(st++);
		if(n >= 3)
			ScanInfo.nowMotionPartsID= strinput.spiGetStackInt(st++);
		return 1;
	}
	static int _AMIXER(SPI_STACK st, int n) {
		return _MOTION(st, n);
	}
	static int _SE_START(SPI_STACK st, int n) {
		mgCStack	stack = ScanInfo.LoadInfo.motion_stack;
		CCharaSnd	chr = ScanInfo.nowChr;
		// Clearing first means a rejected block leaves num at 0, so every SE line after it fails
		// the check nowSeNum >= num (0 >= 0).
		ScanInfo.seList.InitSE_HEADER_LIST();
		if(!stack | !chr)
			return 0;
		if(n < 1)
			return 0;
		int num = strinput.spiGetStackInt(st++);
		if(num <= 0)
			return 0;
		if(ScanInfo.nowMotionDataID < 0)
			return 0;
		if(ScanInfo.nowMotionPartsID < 0)
			return 0;

		CMotionManager mm = chr.GetMotionManager();
		// The block is accepted only if the motion named by the current parts and data ids exists
		// on the character.
		CMotionData		md = mm.SearchMotionData(ScanInfo.nowMotionPartsID, ScanInfo.nowMotionDataID);
		if(!md)
			return 0;

		ScanInfo.seList.parts_id	= ScanInfo.nowMotionPartsID;
		ScanInfo.seList.data_id		= ScanInfo.nowMotionDataID;
		ScanInfo.seList.num			= num;
		ScanInfo.seList.se_header	= mg_memory.NEW_TABLE<CHRINFO.SE_HEADER>(null, num);
		if(ScanInfo.seList.se_header == null)
			return 0;
		ScanInfo.nowSeNum			= 0;
		return 1;
	}
	static int _SE(SPI_STACK st, int n) {
		CCharaSnd	chr = ScanInfo.nowChr;
		if(!chr)
			return 0;
		if(n < 4)
			return 0;

		mgCStack	stack = ScanInfo.LoadInfo.motion_stack;
		string	key = strinput.spiGetStackString(st++);
		int		type = strinput.spiGetStackInt(st++);
		int		eid = 0;
		string	str = null;
		// SE_TYPE_ANIME carries a string and gets id 1; all other types read an integer id.
		switch(type) {
			case SE_TYPE_ANIME:
				{
					str  = strinput.spiGetStackString(st++);
					eid = 1;
				}
				break;
			default:
				eid = strinput.spiGetStackInt(st++);
				break;
		}
		float	frame = strinput.spiGetStackFloat(st++);
		if(n >= 5) {
			string cmdflg = strinput.spiGetStackString(st++);
			if(type == SE_TYPE_ANIME) {
				// A trailing OFF, in any letter case, sets an anime entry's id to 0; other types
				// ignore this flag.
				if(cmdflg != null && Conversion.strcmpi(cmdflg, "OFF") == 0)
					eid = 0;
			}
		}
		// Lines beyond the count declared by SE_START are rejected.
		if(ScanInfo.nowSeNum >= ScanInfo.seList.num)
			return 0;

		CHRINFO.SE_HEADER header = ScanInfo.seList.se_header[ScanInfo.nowSeNum];
		CMotionManager	mm = chr.GetMotionManager();
		CMotionData		md = mm.SearchMotionData(ScanInfo.nowMotionPartsID, ScanInfo.nowMotionDataID);
		if(!md)
			return 0;
		int idx = md.GetMotionKeyIdx(key);
		if(idx < 0)
			return 0;

		float fr;
		// A value up to 1.0 goes through GetKeyFrame with the key, and a larger value is taken as
		// a frame: 0.5 becomes GetKeyFrame(idx, 0.5), while 12 stays 12. A result of 0 or below
		// rejects the line.
		if(frame <= 1.0f)
			fr = md.GetKeyFrame(idx, frame);
		else
			fr = frame;

		if(fr <= 0)
			return 0;
		header.frame	= fr;
		header.frame2	= 0.0f;
		header.se_type	= (short)(type);
		header.se_id	= (short)(eid);
		header.stop_time= 0;
		header.counter	= 0;
		header.str		= str;
		ScanInfo.nowSeNum++;
		return 1;
	}
	static int _SELP(SPI_STACK st, int n) {
		CCharaSnd	chr = ScanInfo.nowChr;
		if(!chr)
			return 0;
		// Needs a key, type, id, start, end and stop time. Both frames are converted as in _SE,
		// and stop_time is cut to short.
		if(n < 6)
			return 0;

		string	key			= strinput.spiGetStackString(st++);
		int		type		= strinput.spiGetStackInt(st++);
		int		eid			= strinput.spiGetStackInt(st++);
		float	frame_start	= strinput.spiGetStackFloat(st++);
		float	frame_end	= strinput.spiGetStackFloat(st++);
		int		stop_time	= strinput.spiGetStackInt(st++);
		if(ScanInfo.nowSeNum >= ScanInfo.seList.num)
			return 0;

		CHRINFO.SE_HEADER header = ScanInfo.seList.se_header[ScanInfo.nowSeNum];
		CMotionManager	mm = chr.GetMotionManager();
		CMotionData		md = mm.SearchMotionData(ScanInfo.nowMotionPartsID, ScanInfo.nowMotionDataID);

		if(!md)
			return 0;
		int idx = md.GetMotionKeyIdx(key);
		if(idx < 0)
			return 0;

		float fr_st;
		if(frame_start <= 1.0f)
			fr_st = md.GetKeyFrame(idx, frame_start);
		else
			fr_st = frame_start;

		float fr_ed;
		if(frame_end <= 1.0f)
			fr_ed = md.GetKeyFrame(idx, frame_end);
		else
			fr_ed = frame_end;
		if(fr_st <= 0 || fr_ed <= 0)
			return 0;
		
		header.frame	= fr_st;
		header.frame2	= fr_ed;
		header.se_type	= (short)(type);
		header.se_id	= (short)(eid);
		header.stop_time= (short)(stop_time);
		header.counter	= 0;
		header.str		= null;
		ScanInfo.nowSeNum++;
		return 1;
	}
	static int _SE_END(SPI_STACK st, int n) {
		CCharaSnd	chr	= ScanInfo.nowChr;
		mgCStack	stack = ScanInfo.LoadInfo.motion_stack;

		if(!(chr && stack))
			return 0;

		// A block with no accepted entry is dropped.
		if(ScanInfo.nowSeNum <= 0)
			return 0;

		// The list's num stays the count declared by SE_START, even if fewer lines were accepted.
		CHRINFO.SE_HEADER_LIST list = chr.NewSeList(stack, ScanInfo.nowMotionDataID, (DELETE_KEY)stack);

		if(list == null)
			return 0;

		Conversion.memcpy<CHRINFO.SE_HEADER_LIST>(list, ScanInfo.seList);
		return 1;
	}
//---- event
	static int _MOTION_EVENT(SPI_STACK st, int n) {
		CCharaSnd	chr	= ScanInfo.nowChr;
		mgCStack	stack = ScanInfo.LoadInfo.motion_stack;

		if(!(chr && stack))
			return 0;

		FileBytePtr pack = ScanInfo.LoadInfo.pack;
		// Each argument is a file name in the pack. Names that are not found are skipped, and
		// SetupMotionEvent runs once after all of them.
		for(int i = 0 ; i < n ; ++i) {
			string name = strinput.spiGetStackString(st + i);
			string name2 = name;

			/* load event text file */
			int size = 0;
			string popname = null;
			FileBytePtr ptr = file.GetPackFile(pack, name, out size);
			if(!ptr)
				continue;

			if(popname != null)	name2 = popname;

			CMotionEventMngr.LOAD_INFO load_info = new CMotionEventMngr.LOAD_INFO();
			load_info.parts_id	= ScanInfo.nowMotionPartsID;
			load_info.data_id	= ScanInfo.nowMotionDataID;
			load_info.stack		= stack;
			load_info.text_file_name = name2;
			load_info.text_data = ptr;
			load_info.text_size = size;
			load_info.mtnman	= chr.GetMotionManager();

			// With no character name, the base name of the Unity file path is used; a name of hero
			// gives the prefix ts_hero_.
			string chr_name = string.IsNullOrEmpty(chr.Name) ? file.GetBaseName(chr.unityCharacter.filepath) : chr.Name;
			string efp_asset_prefix = GetDisguisedEfpAssetPrefix(chr_name);
			chr.m_MEvent.LoadData(load_info, efp_asset_prefix);
		}

		chr.SetupMotionEvent();
		return 1;
	}
	static int _EFFECT(SPI_STACK st, int n) {
		CCharaSnd	chr	= ScanInfo.nowChr;
		mgCStack	stack = ScanInfo.LoadInfo.motion_stack;

		if(!(chr && stack))
			return 0;

		FileBytePtr pack = ScanInfo.LoadInfo.pack;
		for(int i = 0 ; i < n ; ++i) {
			int size = 0;
			string name = strinput.spiGetStackString(st + i);
			FileBytePtr ptr = file.GetPackFile(pack, name, out size);
			// fx/slash.efp gives slash, so the character hero gets the asset name ts_hero_slash.
			string efp_name = System.IO.Path.GetFileNameWithoutExtension(name);
				
			CCharaSnd.LOAD_EFFECT_INFO load_info = new CCharaSnd.LOAD_EFFECT_INFO();
			if(!string.IsNullOrEmpty(chr.Name)) {
				load_info.efp_info.name = GetDisguisedEfpAssetName(chr.Name, efp_name);
			} else {
				string chr_filepath = file.GetBaseName(chr.unityCharacter.filepath);
				load_info.efp_info.name = GetDisguisedEfpAssetName(chr_filepath, efp_name);
			}
				
			load_info.stack = ScanInfo.LoadInfo.motion_stack;
			load_info.data_id = ScanInfo.nowMotionDataID;

			chr.LoadEffect(ptr, load_info);
		}
		return 1;
	}
	static string GetDisguisedEfpAssetPrefix(string chr_name) { return "ts_" + chr_name + "_"; }
	static string GetDisguisedEfpAssetName(string chr_name, string efp_name) { return GetDisguisedEfpAssetPrefix(chr_name) + efp_name; }
}
