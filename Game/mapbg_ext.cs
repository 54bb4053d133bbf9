/*
 * Keeps field map image bookkeeping and file-loading helpers, and answers questions about placed
 * NPCs. InitIMGStackBase sizes a static table of per-map image records and a range of texture
 * blocks. InitIMGStack then takes a heap from a stack and resets every record, so it must follow
 * the base call. GetFieldIMGBlockTexNo reads those records to find a free run of texture blocks in
 * the range, and DeleteBlockHeapImage releases the whole range. place_animal reads field_sub's NPC
 * info and returns a neutral value whenever the field table is missing or IsFieldLoadBG is false.
 */
using UnityEngine;


public static class mapbg_ext {
	const int FLD_BLOCKIMG_NUM			= 12;
	const int FLD_BLOCKIMG_HEAPSIZE		= 0x1400*0x10;	// 81920
	const int FLD_BLOCKIMG_TEXNUM		= 32;
	const int FLD_BLOCKIMG_TEXBLOCKNUM	= 16;	// テクスチャ領域１ブロック(テクスチャブロック)に入るテクスチャ数
	
	public class FLD_MAPIMG_USEINFO_STR : CppClass {
		public const int NAME_LEN	= 32;
		
		public string name;
		public BytePtr info_adr;
		object[] tex_adr = new object[FLD_BLOCKIMG_TEXNUM];
		int[] tex_size = new int[FLD_BLOCKIMG_TEXNUM];
		public sbyte[] map_id = new sbyte[26];
		/// <summary>
		/// texbNum[0] is the first texture block a record uses and texbNum[1] is the count;
		/// GetFieldIMGBlockTexNo only counts records that have a non-empty name.
		/// </summary>
		public short[] texbNum = new short[2];	// for unity
		public mgCStack stack = new mgCStack();

		public FLD_MAPIMG_USEINFO_STR() {
			Init();
		}

		public void Init() {
			int i;
			info_adr 	= BytePtr.Null;
			stack.SetBuffer(null, 0);

			// Every map_id slot is reset to -1.
			Conversion.memset<sbyte>(map_id, -1);
			name		= string.Empty;
			texbNum[0] = texbNum[1] = 0;	// for unity
			for (i=0;i<FLD_BLOCKIMG_TEXNUM;++i) {
				tex_adr[i] 		= null;
				tex_size[i] 	= 0;
			}
		}
	}

	static FLD_MAPIMG_USEINFO_STR[] FldMapUseImgInfo;
	static short FldMapUseInfoNum = 0;
	static short IMGMapUseTexTop;
	static short IMGMapUseTexNum;
	static BytePtr IMGMapAdr;
	static int IMGMapSize;
	static mgCStack IMGMapStackAll = new mgCStack();


	/// <summary>
	/// The stack argument only chooses between setting up the table and clearing it; when it is
	/// null, the texture block range keeps its previous values.
	/// </summary>
	public static void InitIMGStackBase( mgCStack stack, int manage_num,int texb, int tnum ) {
		if ( stack != null ) {
			FldMapUseImgInfo = mg_memory.NEW_TABLE<FLD_MAPIMG_USEINFO_STR>(null, manage_num);
			FldMapUseInfoNum = (short)manage_num;
			IMGMapUseTexTop = (short)texb;
			IMGMapUseTexNum = (short)tnum;
		} else {
			FldMapUseImgInfo = null;
			FldMapUseInfoNum = 0;
		}
	}


	public static void DeleteBlockHeapImage() {
		mgCTextureManager blocks = mglib.mgGetTextureManager();
		for ( int i = 0; i < IMGMapUseTexNum; i++ ) {
			blocks.DeleteBlock((IMGMapUseTexTop+i));
		}
	}

	public static void InitIMGStack(mgCStack stack, int alloc_size){
		IMGMapAdr = BytePtr.Null;
		IMGMapSize = 0;
		
		// With no stack, the shared heap is given a null address and a size of 0.
		if ( (bool)stack ) {
			IMGMapAdr = stack.Alloc(alloc_size);
			IMGMapSize = alloc_size;
		}
		IMGMapStackAll.SetHeapMem(IMGMapAdr, IMGMapSize);
		
		// Needs InitIMGStackBase first whenever the record count is non-zero.
		for (int i = 0;i < FldMapUseInfoNum; ++i) {
			FLD_MAPIMG_USEINFO_STR info = FldMapUseImgInfo[i];
			info.Init();
		}
	}

	class TEXB_INFO_F : CppClass {
		public short texb;
		public short num;
	}

	/// <summary>
	/// Orders runs by length, shortest first, so the search below takes the smallest run that fits.
	/// </summary>
	static int cmpChkTexFree(TEXB_INFO_F ha, TEXB_INFO_F hb) {
		if ( ha.num > hb.num ) {
			return (1);
		}
		if ( ha.num < hb.num ) {
			return (-1);
		}
		return (0);
	}
	
	public static int GetFieldIMGBlockTexNo( int use_num ) {
		// used covers block indexes 0–127 and tinfo holds at most 64 runs, so the range and the
		// record blocks must stay inside these limits.
		sbyte[] used = new sbyte[128];			
		int used_num = 0;
		TEXB_INFO_F[] tinfo = mg_memory.NEW_TABLE<TEXB_INFO_F>(null, 64);

		for ( int k = 0; k < 64; k++ ) {
			tinfo[k].texb = -1;
		}

		for (int i = 0; i < FldMapUseInfoNum; ++i) {
			FLD_MAPIMG_USEINFO_STR info = FldMapUseImgInfo[i];
			if (string.IsNullOrEmpty(info.name) || info.name[0] == '\0') {
				continue;
			}
			int start = info.texbNum[0];
			for (int num = 0; num < info.texbNum[1]; ++num) {
				used[start + num] = 1;
			}
		}

		TEXB_INFO_F opt = null;
		// Builds runs of consecutive free blocks: a used block ends the current run, and a free
		// block either starts a new run or lengthens the current one.
		for ( int j = IMGMapUseTexTop; j < (IMGMapUseTexTop+IMGMapUseTexNum); j++ ) {
			if ( used[j] != 0 ) {
				opt = null;
			}else {
				if ( opt == null ) {
					opt = tinfo[used_num++];
					opt.texb = (short)j;
					opt.num = 0;
				}
				opt.num++;
			}
		}
		
		Conversion.qsort(tinfo, used_num, cmpChkTexFree );
		
		// Example: range 10–15 with block 12 used gives the runs (10,2) and (13,3); asking for 3
		// returns 13, and asking for 4 returns 0.
		for ( int j = 0; j < used_num; j++ ) {
			if ( use_num <= tinfo[j].num ) {
				return ( tinfo[j].texb );
			}
		}
		
		return ( 0 );
	}

	public static bool GetFieldBlockLoadMapInfo(ref SCN_LOADMAP_INFO2 info,string rootpath,string block_name) {
		if (block_name == null) {
			return false;
		}

		// Resets map_id to -1 and defaults place_parts_num to 10 when it is not positive; the
		// other fields come from the arguments.
		info.map_id					= -1;
		if (info.place_parts_num <= 0) {
			info.place_parts_num	= 10;
		}
		info.file_info.path			= rootpath;
		info.file_info.load_flag		= true;
		info.file_info.load_pak			= true;
		info.file_info.fname			= block_name;
		info.map_name			= block_name;
		
		return ( true );
	}


	public static bool LoadFileField(string path,FileBytePtr adr,out int size,bool loadbg ) {
		//----------------------------
		//		ファイル読み込み
		//----------------------------
		
		if ( loadbg == true ) {
			if (@file.LoadFileBG (path, ref adr, out size) == false) {
				return false;
			}
		} else {
			if (@file.LoadFile2 (path, ref adr, out size) == false) {
				return false;
			}
		}
		return ( true );
	}

	public static void get_easy_ctrlchara_position(
	dqCScene scene, out Vector3 gp )
	{
		if (scene == null) {
			gp = Vector3.zero;
			return;
		}

		CCharacter2 pp_chara = scene.GetControlChara();
		if (pp_chara != null ) {
			gp = pp_chara.GetPosition();
		}
		else {
			gp = Vector3.zero;
		}
	}

	public static bool LoadFileBGMap(MAP_FILE_INFO mfi0,mgCStack read_stack,bool loadbg) {

//------------------------
//		pack
//------------------------
		
		string path = mfi0.MakePath("pak");
		mfi0.load_pak = true;
		mfi0.pak_file = (FileBytePtr)(BytePtr.Null);	

		int size = 0;
		// A background load first breaks any current background read and then restarts reading.
		if(loadbg){
			@file.BreakReadBG();
			@file.StartReadBG();
		}
		
		bool ret = false;
		
		if ( loadbg == true ) {
			// The file is read at the stack's current address, and the stack is advanced past it
			// below.
			mfi0.pak_file = (FileBytePtr)read_stack.GetAddress();
			if (@file.LoadFileBG(path, ref mfi0.pak_file, out size)) {
				ret = true;
			}
		} else {
			mfi0.pak_file = (FileBytePtr)read_stack.GetAddress();
			if (@file.LoadFile2(path, ref mfi0.pak_file, out size)) {
				ret = true;
			}
		}
		// Alloc gets size/16 + 1, e.g. 7 for 100 bytes; this happens even when the load reported
		// failure, as long as size is positive.
		if ( size > 0 ) {
			read_stack.Alloc((size / 16) + 1);
		}
		
		if ( ret == false ) {
			mfi0.pak_file = (FileBytePtr)(BytePtr.Null);	
			mfi0.load_pak = false;
		}
		
		if ( mfi0.load_pak == false ) {
			return ( false );
		}
		// Only a successful load aligns the stack to 64.
		read_stack.Align64();
		return ( true );
	}

	public static string GetBGMapMemoryFileName(MAPBG type) {
		// Only MAPBG values from MAPBG_FIELD to MAPBG_BIRD index the table; its order must match the
		// enum.
		if(type < MAPBG.MAPBG_FIELD || MAPBG.MAPBG_BIRD < type){
			return null;
		}
		string[] bgMemoryFileTable = {//bgMapList.hと対応してる
			"memmap8.cfg",
			"memsea_0.cfg",//地下宮殿
			"memsea_0.cfg",//冥界
		};
		return bgMemoryFileTable[(int)type];
	}

	static void ErrorMapBG() {
		for (int i = 0; i < 180; ++i) {
		}
	}
	
};


// 動物[化]判定とレア度判定のため
public static class place_animal {
	
	// 動物判定のため
	struct ANIMAL_INFO {
		public sbyte 	type;
		public short 	model_no;
		public ANIMAL_INFO(int t, int m) {
			type = (sbyte)t;
			model_no = (short)m;
		}
	}
	/// <summary>
	/// Maps model numbers to the animal types listed above GetFieldNPCAnimalType; two models share
	/// type 4.
	/// </summary>
	static ANIMAL_INFO[] animal_no = new ANIMAL_INFO[] {
		new ANIMAL_INFO(	1, 	54 ),
		new ANIMAL_INFO(	2, 	97 ),
		new ANIMAL_INFO(	5, 	37 ),
		new ANIMAL_INFO(	3, 	239 ),
		new ANIMAL_INFO(	4, 	153 ),
		new ANIMAL_INFO(	4, 	111 ),
		new ANIMAL_INFO(	6, 	152 ),
	};

	public static float GetFieldNPCMoveSpeed(int unique_id) {
		if ( field_sub.fldmap_table == null ) {
			return 0.0f;
		}
		if ( dq_fieldmap.IsFieldLoadBG() == false ) {
			return 0.0f;
		}
		float ans = 1.0f;
		FIELD_NPC_BASEINFO p_info = field_sub.GetNpcFieldInfo(unique_id);
		if (p_info != null) {
			// move_speed is read as a percentage; without info, ans stays 1.0.
			ans = p_info.move_speed / 100.0f;
		}

		// Equals 3 + 2*ans: a move_speed of 50 gives 4, 100 gives 5, and no info gives 5.
		float gg = 4.0f + 2.0f * (ans-0.5f);
		
		return( gg );
	}

	public static int GetFieldNPCGetBitNo(int unique_id) {
	
	// レアフラグ通し番号 = unique_id - 3600 + 500
	
		if ( field_sub.fldmap_table == null ) {
			return -1;
		}
		if ( dq_fieldmap.IsFieldLoadBG() == false ) {
			return -1;
		}
		FIELD_NPC_BASEINFO p_info = field_sub.GetNpcFieldInfo(unique_id);
		if (p_info != null && p_info.place_type != PLACE_TYPE.NULL) {
			// Example: a p_info.unique_id of 3605 gives 505.
			return p_info.unique_id - 3600 + 500;
		}
		return -1;
	}
	public static int GetFieldNPCGetItem(int unique_id) {
		if( field_sub.fldmap_table == null ) {
			return 0;
		}
		if( dq_fieldmap.IsFieldLoadBG() == false ) {
			return 0;
		}
		FIELD_NPC_BASEINFO p_info = field_sub.GetNpcFieldInfo(unique_id);
		if (p_info != null && p_info.place_type != PLACE_TYPE.NULL) {
			return p_info.item_no;
		}
		return 0;
	}
	//	設置NPC動物型判定 0：なし 1：ドラゴン  2：スライム  3：オバケ  4：ドルマジスター  5：しぜんの精  6：魔族
	public static int GetFieldNPCAnimalType(int unique_id) {
		if( field_sub.fldmap_table == null ) {
			return 0;
		}
		if( dq_fieldmap.IsFieldLoadBG() == false ) {
			return 0;
		}
		FIELD_NPC_BASEINFO p_info = field_sub.GetNpcFieldInfo(unique_id);
		if (p_info != null && p_info.place_type != PLACE_TYPE.NULL) {
			int i = 0;
			// The first matching model wins, and an unmatched model gives 0.
			for (i = 0; i < animal_no.Length; i++) {
				if (animal_no[i].model_no == p_info.model_type) {
					return animal_no[i].type;
				}
			}
			return 0;
		}
		return 0;
	}
	
	//判定モデルの幅
	public static float GetFieldNPCWidth(int unique_id)
	{
		if ( field_sub.fldmap_table == null ) {
			return 0.0f;
		}
		if ( dq_fieldmap.IsFieldLoadBG() == false ) {
			return (0.0f);
		}
		
		float[] moveSpeed_Table = new float[]{
			0.0f,	//	GetFieldNPCAnimalType()から 0：なし
			12.0f,	//					  ====	  1：ドラゴン
			20.0f,	//					  ====	  2：スライム
			10.0f,	//					  ====	  3：オバケ
			 7.4f,	//					  ====	  4：ドルマジスター
			 7.4f,	//					  ====	  5：しぜんの精
			20.0f,	//					  ====	  6：魔族
		};
		
		// The index is always 0–6, because animal_no holds only types 1–6 and every other path
		// returns 0.
		int model_type= GetFieldNPCAnimalType( unique_id );
		return moveSpeed_Table[model_type];
	}

	//地形NPC施設移動タイプ
/*
◇地上
	タイプ:内容
	0: static (決まった場所でじっとしている)
	1:block_random	(ブロック内をランダムに動き回る)
◇施設
	2:on_room (部屋移動タイプ) 動きに制限及び長居など
	3:on_room2  （部屋移動タイプ２）
	4:in_room (施設移動タイプ)
	5:in_room2 (施設移動タイプ２)

 */
	public static int GetPlacedNPCMoveType(int unique_id) {
		if( field_sub.fldmap_table == null ) {
			return 0;
		}
		if( dq_fieldmap.IsFieldLoadBG() == false ) {
			return 0;
		}
		// 地形NPCの時は、FIELD_NPC_BASEINFO に 地型情報どころかplace_type も入ってない・・・
		FIELD_NPC_BASEINFO p_info = field_sub.GetNpcFieldInfo(unique_id);
		// Unlike the other lookups, this one does not check place_type.
		if (p_info != null) {
			return p_info.move_type;
		}
		return 0;
	}
};
