/*
 * Loads effect-script base definitions and spawns effect instances from them, then steps and draws
 * those instances each frame. A base is built from a character or image file plus a script file,
 * either via ReadBaseEffSpt then BuildBaseEffSpt, via LoadBaseEffSpt, or from a pack via
 * BuildPack. Each built base goes into a 64-slot table. CreateEffSpt copies a base into a new
 * instance allocated from the work stack, which SetWorkBuffer must supply first. Instances are
 * appended to a doubly linked list walked by Step and Draw, and can also be registered in a 192 by
 * 8 table keyed by character id and entry slot. The most recently created instance is kept in
 * last_data_ptr, so the setters can address it with a negative tbl_no until the end of the next
 * Step.
 */
using System.Diagnostics;
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;

/* ----------------------------------------------- EFFECT MAN SCRIPT */
public class CEffectScriptMan : CppClass
{
	/// <summary>
	/// Step and Draw compare the int pause field against raw numbers equal to these members. 1
	/// stops only the script, 2 skips both stepping and drawing, 3 skips stepping, and 4 skips
	/// drawing.
	/// </summary>
	public enum PAUSE_TYPE
	{
		PAUSE_TYPE_NON = 0,
		PAUSE_TYPE_SCRIPT,
		PAUSE_TYPE_ALL,
		PAUSE_TYPE_STEP,
		PAUSE_TYPE_DRAW,
		PAUSE_TYPE_MAX
	};

	/// <summary>
	/// BuildBase stamps the current level on each base, and CreateEffSpt copies it to each
	/// instance. ClearBaseFromLevel, ClearEffectFromLevel and PauseFromLevel select by this value.
	/// </summary>
	public enum BUILD_LEVEL
	{
		BUILD_LEVEL_DEFAULT = 0,
		BUILD_LEVEL1,
		BUILD_LEVEL2,
		BUILD_LEVEL3,
		BUILD_LEVEL4,
		BUILD_LEVEL5,
		BUILD_LEVEL_MAX,
	};

	/// <summary>
	/// Capacity of base_es; BuildBase returns -1 once every slot is occupied.
	/// </summary>
	public const int ESM_BASE_MAX = 64;
	/// <summary>
	/// Number of table columns per character id in data_ptr, and also the bound used when checking
	/// indexes into an instance's value array.
	/// </summary>
	public const int ESM_DATA_PTR_NUM = 8;
	/// <summary>
	/// Program numbers handed to the script's Run. CreateEffSpt starts every instance at
	/// ESM_SCRIPT_PROG_PROC, and SetScriptProgNo can switch it to another.
	/// </summary>
	public const int ESM_SCRIPT_PROG_INIT = 100;
	public const int ESM_SCRIPT_PROG_PROC = 200;
	public const int ESM_SCRIPT_PROG_FINISH = 300;
	/// <summary>
	/// Sentinel meaning base_render_queue has not been captured yet.
	/// </summary>
	public const int RENDER_QUEUE_NONE = -1;

	/// <summary>
	/// Fallback stack that BuildBase uses when no stack is passed; only Initialize assigns it.
	/// </summary>
	private mgCStack std_stack; // 標準の mgCStack
	/// <summary>
	/// Stack for instance allocations. While it is null, CreateEffSpt returns null and
	/// DeleteEffSpt, AssignSprite and DeleteSprite do nothing.
	/// </summary>
	private mgCStack work_stack; // work の mgCStack
	private BytePtr read_buff;// 読みこみ用バッファ
	private BUILD_LEVEL now_build_level; // ビルドレベル
	/// <summary>
	/// A null slot is free. Slots are not compacted, so every lookup scans all 64.
	/// </summary>
	private BASE_EFF_SCRIPT[] base_es = new BASE_EFF_SCRIPT[ESM_BASE_MAX]; // ベースデータ
	/// <summary>
	/// Incremented by each successful BuildBase; CreateEffSpt refuses to create anything while it
	/// is zero.
	/// </summary>
	private int base_num; // base数
	/// <summary>
	/// Row is the character id (0 to 191) and column is the entry slot. Every instance stored here
	/// is also in the linked list, and its tbl_no records the column.
	/// </summary>
	private EFF_SCRIPT[,] data_ptr = new EFF_SCRIPT[192, ESM_DATA_PTR_NUM]; // ポインタ格納用
	private EFF_SCRIPT last_data_ptr; // テーブルエントリできなかった時、登録するポインタ
	/// <summary>
	/// Head and tail of the instance list, linked through next and bef.
	/// </summary>
	private EFF_SCRIPT root, last; // 動的に生成する ESM
	private int add_render_queue;
	
	/// <summary>
	/// Set by ChangeRenderQueue, or captured from the first renderer AddRenderQueue meets;
	/// AddRenderQueue offsets every renderer from it.
	/// </summary>
	private int base_render_queue = RENDER_QUEUE_NONE;

/* --------------------------------------------------------- constructor */
	public CEffectScriptMan()
	{
		// With defaults, std_stack and the shared scene stay null until Initialize is called again
		// with real arguments.
		Initialize();
	}

	/// <summary>
	/// Carries the results of ReadBaseEffSpt to BuildBaseEffSpt. ret is 1 when both files are read,
	/// 0 when the base is already built, and -1 on failure.
	/// </summary>
	public class ParamsOfLoadBaseEffSpt
	{
		public int index;
		public mgCStack stack;
		public int texb;
		public FileBytePtr buf1;
		public FileBytePtr buf2;
		public int fsize1;
		public int fsize2;
		public int ret;
	}

	/// <summary>
	/// Scans definitions in index order until GetEffSptBaseDefPtr returns null, and returns -1 if
	/// none matches. The name overloads pass that -1 straight on to the index overloads.
	/// </summary>
	int SearchBaseNo(string name)
	{
		eff_escript.EFF_SPT_BASE_DEF ptr;

		for (int i = 0; ; i++)
		{
			if ((ptr = eff_escript.GetEffSptBaseDefPtr(i)) == null)
				return -1; // ない
			if (Conversion.strcmp(ptr.name, name) == 0)
				return i; // 発見
		}
	}

	//----------------------------------------------------- Initialize
	public void Initialize(mgCStack stack = null, int texb = -1 /* unused */, int tb_num = -1 /* unused */, CScene scene = null)
	{
		// Only nulls the tables and list ends. Unlike AllClearEffSpt and ClearBaseFromLevel, it
		// makes no DeleteChara calls on what was there before.
		this.std_stack = stack;
		this.read_buff = BytePtr.Null;
		this.work_stack = null;
		this.now_build_level = BUILD_LEVEL.BUILD_LEVEL_DEFAULT;

		for (int no = 0; no < ESM_BASE_MAX; no++)
		{
			this.base_es[no] = null;
		}
		this.base_num = 0;

		for (int chara = 0; chara < 192; chara++)
		{
			for (int ent = 0; ent < ESM_DATA_PTR_NUM; ent++)
			{
				this.data_ptr[chara, ent] = null;
			}
		}
		this.last_data_ptr = null;

		this.root = this.last = null;
		// Draw dereferences this shared scene, so a scene must be given before the first Draw.
		eff_escript.now_scene = scene;
		// Registers the command functions that scripts call into; CreateEffSpt binds
		// eff_escript.scrFunction to each script.
		eff_escript.SetEffectScriptFunc();
	}

	// 読みこみ用バッファのセット
	public void SetReadBuffer(BytePtr buff)
	{
		this.read_buff = buff;
	}

	//---------------------------------------------------------- Re Build
	public void ChengeBuildLevel(BUILD_LEVEL level)
	{
		// Only bases built after this call pick up the new level; existing bases and instances
		// keep theirs.
		this.now_build_level = level;
	}

	/// <summary>
	/// Instances at the level are removed first, then each base at that level has its template
	/// character deleted and its slot freed for reuse by BuildBase.
	/// </summary>
	public void ClearBaseFromLevel(BUILD_LEVEL level)
	{
		// エフェクト削除
		this.ClearEffectFromLevel((int)level);
		// Base削除
		for (int no = 0; no < ESM_BASE_MAX; no++)
		{
			if (this.base_es[no] != null)
			{
				if (this.base_es[no].level == (int)level)
				{ // このレベルなら
					if (this.base_es[no].chara != null)
					{ // 使っている
						this.base_es[no].chara.DeleteChara();
					}
					this.base_es[no] = null;
				}
			}
		}
	}

	//---------------------------------------------------------- get / set
	public CCharacter2 GetBaseChara(int index)
	{
		// Returns the template character of a built BIN_TYPE1 base whose .chr file name matches
		// that of definition index. This lets definitions sharing a file share loaded data. The
		// scan stops with null if it hits a built base with no definition, or if index has none.
		for (int no = 0; no < ESM_BASE_MAX; no++)
		{
			if (this.base_es[no] != null)
			{
				// ベース情報の取得
				eff_escript.EFF_SPT_BASE_DEF dp;
				if ((dp = eff_escript.GetEffSptBaseDefPtr(this.base_es[no].base_index)) == null)
					return null;
				// 定義情報の取得
				eff_escript.EFF_SPT_BASE_DEF dp2;
				if ((dp2 = eff_escript.GetEffSptBaseDefPtr(index)) == null)
					return null;

				if (dp.type == (byte)chr.CHR_TYPE.BIN_TYPE1 && Conversion.strcmp(dp.file_name, dp2.file_name) == 0)
					return this.base_es[no].chara;
			}
		}

		return null;
	}

	public CCharacter2 GetBaseChara(string name)
	{
		// Resolves the name with SearchBaseNo and delegates.
		return this.GetBaseChara(this.SearchBaseNo(name));
	}

	// --------------------------------------------------- Read / Build
	public ParamsOfLoadBaseEffSpt ReadBaseEffSpt(string name, mgCStack stack = null, int texb = -1)
	{
		// Resolves the name with SearchBaseNo and delegates.
		return this.ReadBaseEffSpt(this.SearchBaseNo(name), stack, texb);
	}

	// リード
	public ParamsOfLoadBaseEffSpt ReadBaseEffSpt(int index, mgCStack stack = null, int texb = -1)
	{
		// Reads files but builds nothing. A missing first file is tolerated and leaves buf1 null,
		// so a BIN_TYPE1 base built from it gets no character. A missing script file is fatal.
		ParamsOfLoadBaseEffSpt ret = new ParamsOfLoadBaseEffSpt();

		ret.index = index;
		ret.stack = stack;
		ret.texb = texb;

		// A base with this index already in the table short-circuits with ret 0 before any file is
		// touched.
		for (int no = 0; no < ESM_BASE_MAX; no++)
		{
			if (this.base_es[no] != null && this.base_es[no].base_index == index)
			{
				ret.ret = 0; // 既に読んでいる
				return ret;
			}
		}

		ret.buf1 = (FileBytePtr)BytePtr.Null;
		ret.buf2 = new FileBytePtr((byte[])null);

		string fname1 = String.Empty;
		string fname2 = String.Empty;

		// GetNeedFilePath returns 0 only when the index has no definition.
		if (this.GetNeedFilePath(index, ref fname1, ref fname2) == 0)
		{
			ret.ret = -1; // file名の取得に失敗?
			return ret;
		}

		if (!file.LoadFile2(fname1, ref ret.buf1, out ret.fsize1))
		{
			ret.buf1 = (FileBytePtr)BytePtr.Null;
			ret.fsize1 = 0; // file が読めなかっただけ。続行。
		}

		if (!file.LoadFile2(fname2, ref ret.buf2, out ret.fsize2))
		{
			ret.ret = -1; // file が読めない
			return ret;
		}

		ret.ret = 1; // 読めた!!

		return ret;
	}

	public int BuildBaseEffSpt(ParamsOfLoadBaseEffSpt load_params)
	{
		// buf2 is cast back to a plain BytePtr because BuildBase takes the script buffer untyped.
		return this.BuildBase(load_params.index, load_params.buf1, load_params.fsize1, (BytePtr)load_params.buf2, load_params.fsize2, load_params.stack, load_params.texb);
	}

	// 読みこみとビルド
	public int LoadBaseEffSpt(int index, mgCStack stack = null, int texb = -1)
	{
		// Codes 0 and -1 from the read are returned unchanged; only a full read goes on to
		// BuildBase, whose own code is returned.
		ParamsOfLoadBaseEffSpt load_params = ReadBaseEffSpt(index, stack, texb);
		if (load_params.ret != 1)
			return load_params.ret;

		return BuildBaseEffSpt(load_params);
	}

	public int LoadBaseEffSpt(string name, mgCStack stack = null, int texb = -1)
	{
		return this.LoadBaseEffSpt(this.SearchBaseNo(name), stack, texb);
	}

	// ワークバッファのセット
	public void SetWorkBuffer(mgCStack stack)
	{
		// A null argument is ignored, so the work stack cannot be cleared through this method.
		if (stack == null)
			return;

		this.work_stack = stack;
	}

	public mgCStack GetWorkBuffer()
	{
		return this.work_stack;
	}

	// ベースビルドに必要なファイルのパスを取得する
	public int GetNeedFilePath(int index, ref string fname1, ref string fname2)
	{
		// The names are appended to the ref strings, so callers pass empty strings. For a
		// BIN_TYPE1 definition with file_name "abc" and spt_fname "xyz", the results are
		// "effect/abc.chr" and "ef_spt/xyz.stb". Other types leave fname1 unchanged but still
		// return 1.
		eff_escript.EFF_SPT_BASE_DEF dp = eff_escript.GetEffSptBaseDefPtr(index);
		if (dp == null)
			return 0;

		switch (dp.type)
		{
			case (byte)chr.CHR_TYPE.BIN_TYPE1:
				fname1 += Conversion.sprintf("effect/" + dp.file_name + ".chr");
				break;
			case (byte)chr.CHR_TYPE.IMG_TYPE:
				fname1 += Conversion.sprintf("ef_spt/" + dp.file_name + ".img");
				break;
		}

		fname2 += Conversion.sprintf("ef_spt/" + dp.spt_fname + ".stb");
		return 1;
	}

	public int GetNeedFilePath(string name, ref string fname1, ref string fname2)
	{
		return this.GetNeedFilePath(this.SearchBaseNo(name), ref fname1, ref fname2);
	}

	// ベースを作る
	public int BuildBase(int index, FileBytePtr file1, int fsize1, BytePtr file2, int fsize2, mgCStack stack = null, int texb = -1)
	{
		// Returns -1 when there is no stack, no definition, or no free slot. Returns 0 when the
		// index is already built or an uncached image does not fit. Returns 1 on success.
		mgCStack st;

		if (stack == null)
			st = this.std_stack;
		else
			st = stack;
		if (st == null)
		{
			Debug.Log("--- effect script (non build stack)!!! ---\n");
			return -1; // work がない!!
		}
		int count = 0;
		// The duplicate check runs before the definition lookup, so an index that is already built
		// returns 0 even without a valid stack slot.
		for (; count < ESM_BASE_MAX; count++)
		{
			if (this.base_es[count] != null)
			{
				if (this.base_es[count].base_index == index)
					return 0; // 既にビルドされている。
			}
		}

		// ベース情報の取得
		eff_escript.EFF_SPT_BASE_DEF dp = eff_escript.GetEffSptBaseDefPtr(index);
		if (dp == null)
		{
			Debug.Log("--- effect script (non define[" + index + "])!!! ---");
			return -1; // 定義がない
		}

		for (count = 0; count < ESM_BASE_MAX; count++)
		{
			if (this.base_es[count] == null)
				break;
		}
		if (count >= ESM_BASE_MAX)
		{
			Debug.Log("--- effect script (base max)!!! ---");
			return -1; // これ以上ビルドできない
		}

		// ビルドするバッファの準備
		mgCTextureManager tex_man = mglib.mgGetTextureManager();

		//　末尾にきっちり割り振る為の処理
		st.Align64();

		// The base record itself is allocated from the chosen stack, after the 64-byte alignment
		// above.
		this.base_es[count] = mg_memory.mgNEW<BASE_EFF_SCRIPT>(st);
		if (this.base_es[count] != null)
		{
			this.base_es[count].base_index = index; // index の保存

			switch (dp.type)
			{
				case (byte)chr.CHR_TYPE.BIN_TYPE1:
					this.base_es[count].chara = null; // とりあえず非所有
					if (file1 != BytePtr.Null)
					{ // file があるなら
						// The search runs in slot order and reaches this slot, whose chara is null
						// at this point. So only a lower slot sharing the same file yields a copy
						// source; otherwise the file is loaded below.
						CCharacter2 p2 = this.GetBaseChara(index);
						this.base_es[count].chara = mg_memory.mgNEW<CCharacter2>(st);
						this.base_es[count].chara.Initialize(true);
						if (p2 != null)
						{ // 同じ名前のファイルをロード中なら
							// The existing template is copied into the new character using memory
							// from the same stack.
							p2.Copy(this.base_es[count].chara, st);
						}
						else
						{
							// パック名は常に info.cfg
							btl_cmn.sLoadInfo.Init();
							btl_cmn.sLoadInfo.pack = file1;
							btl_cmn.sLoadInfo.info = "info.cfg";
							btl_cmn.sLoadInfo.model_stack = st;
							btl_cmn.sLoadInfo.motion_stack = st;
							btl_cmn.sLoadInfo.ol_flag = false;
							this.base_es[count].chara.InitChara(true);
							this.base_es[count].chara.LoadChrFile(btl_cmn.sLoadInfo);
							// The template gets this fixed position, rotation and scale;
							// CreateEffSpt applies the same values to every copy.
							this.base_es[count].chara.SetPosition(0.0f, (0.0f - 2000.0f), 0.0f);
							this.base_es[count].chara.SetRotation(0.0f, 0.0f, 0.0f);
							this.base_es[count].chara.SetScale(1.0f, 1.0f, 1.0f);
							this.base_es[count].chara.DrawStep(1.0f); // 強制描画
							// Bases whose definition asks for it switch the character to the
							// effect scene type.
							if (dp.changeRenderQueue == true)
								this.base_es[count].chara.SetScnType(SCN_TYPE.EFFECT);
						}
					}
					break;
				case (byte)chr.CHR_TYPE.IMG_TYPE:
					this.base_es[count].chara = null;
					// イメージを先に読んでおく
					mgCTexture tex = tex_man.GetTexture(dp.file_name, -1);
					if (tex != null)
					{
					}
					else
					{
						// When the texture is not cached, the code first checks that the stack can
						// hold the space and returns 0 without registering a base if it cannot.
						// The slot, already filled at this point, is emptied again.
						BytePtr header = st.AllocTest(fsize1 / 16 + 1);
						if (header != BytePtr.Null)
						{
							header = st.Alloc64(fsize1 / 16 + 1);
						}
						else
						{
							this.base_es[count] = null;
							return 0;
						}
					}
					break;
			}
		}

		// File の保存
		this.base_es[count].spt_file = new BytePtr(new byte[fsize2 + 4]);
		if (this.base_es[count].spt_file != BytePtr.Null)
		{ // File をまるまる保存する
			// spt_file ends up referring to the caller's file2 buffer, which CreateEffSpt passes
			// to SetEffectScript for every instance, so that buffer must outlive the base.
			this.base_es[count].spt_file = file2;
		}

		// Stamps the level used by the level-based clear and pause methods.
		this.base_es[count].level = (int)this.now_build_level;
		this.base_num++;

		return 1;
	}

	public int BuildBase(string name, BytePtr file1, int fsize1, BytePtr file2, int fsize2, mgCStack stack = null, int texb = -1)
	{
		return this.BuildBase(this.SearchBaseNo(name), (FileBytePtr)file1, fsize1, file2, fsize2, stack, texb);
	}

	// pack から Build
	public int BuildPack(int index, BytePtr pack, mgCStack stack = null, int texb = -1)
	{
		int fsize1, fsize2;
		BytePtr pp1, pp2;

		// Like GetNeedFilePath but without directory prefixes, because the names are looked up
		// inside the pack. Both buffers come from GetPackFile and go to BuildBase, whose code is
		// returned.
		eff_escript.EFF_SPT_BASE_DEF dp = eff_escript.GetEffSptBaseDefPtr(index);
		if (dp == null)
		{
			return -1; // 定義がない
		}

		string fname1 = string.Empty;
		string fname2 = string.Empty;

		switch (dp.type)
		{
			case (byte)chr.CHR_TYPE.BIN_TYPE1:
				fname1 += Conversion.sprintf(dp.file_name + ".chr");
				break;
			case (byte)chr.CHR_TYPE.IMG_TYPE:
				fname1 += Conversion.sprintf(dp.file_name + ".img");
				break;
		}

		fname2 += Conversion.sprintf(dp.spt_fname + ".stb");
		pp1 = (BytePtr)file.GetPackFile((FileBytePtr)pack, fname1, out fsize1);
		pp2 = (BytePtr)file.GetPackFile((FileBytePtr)pack, fname2, out fsize2);

		return this.BuildBase(index, (FileBytePtr)pp1, fsize1, pp2, fsize2, stack, texb);
	}

	public int BuildPack(string name, BytePtr pack, mgCStack stack = null, int texb = -1)
	{
		return this.BuildPack(this.SearchBaseNo(name), pack, stack, texb);
	}

	// -------------------------------------------------- Create / Delete
	// エフェクトを生成する
	public EFF_SCRIPT CreateEffSpt(int index, int chr_no, bool tbl_ent, int ef_bit = 0)
	{
		// Returns null when there are no bases, the index is not built, there is no work stack,
		// the table is requested for an out-of-range character, or that character's eight columns
		// are full.
		BASE_EFF_SCRIPT bp = null;

		if (this.base_num <= 0)
			return null; // ない

		for (int no = 0; no < ESM_BASE_MAX; no++)
		{
			if (this.base_es[no] == null)
				continue;
			if (this.base_es[no].base_index == index)
			{
				bp = this.base_es[no];
				break;
			}
		}
		if (bp == null)
		{
			this.last_data_ptr = null;
			return null;
		}

		if (this.work_stack == null)
		{
			this.last_data_ptr = null;
			return null; // work_stack がない
		}

		int ent = -1;

		if (tbl_ent == true)
		{
			// With tbl_ent set, chr_no must be 0 to 191. Otherwise ent stays -1 and becomes the
			// instance's tbl_no.
			if (chr_no <= -1 || chr_no >= 192)
			{
				return null; // character id が範囲を超えている
			}
			// Takes the first empty column. For example, with columns 0 and 1 used, ent is 2.
			for (ent = 0; ent < ESM_DATA_PTR_NUM; ent++)
			{
				if (this.data_ptr[chr_no, ent] == null)
					break;
			}
			if (ent == ESM_DATA_PTR_NUM)
			{
				this.last_data_ptr = null;
				return null; // エントリがない。
			}
		}

		// This 16K buffer becomes sp.adr, which DeleteEffSpt frees and uses to recognise
		// last_data_ptr.
		BytePtr work = new BytePtr(new byte[16 * 1024]);// 16K
		if (work == BytePtr.Null)
		{
			this.last_data_ptr = null;
			return null; // バッファがない
		}

		// エフェクト生成開始
		EFF_SCRIPT sp = mg_memory.mgNEW<EFF_SCRIPT>(this.work_stack);
		sp.adr = work;
		sp.level = bp.level;
		sp.effect_bit = (ushort)ef_bit;

		sp.sprite = null;
		sp.sprite_num = 0;
		sp.chara_adr = BytePtr.Null;
		Conversion.strcpy(out sp.tex_name, String.Empty);

		// Each instance gets its own copy of the base's template character, allocated from the
		// work stack and reset to the template transform with its motion restarted.
		if (bp.chara != null)
		{
			// 生成
			sp.chara = mg_memory.mgNEW<CCharacter2>(this.work_stack);
			sp.chara.Initialize(true);
			bp.chara.Copy(sp.chara, this.work_stack);
			sp.chara.SetPosition(0.0f, (0.0f - 2000.0f), 0.0f);
			sp.chara.SetRotation(0.0f, 0.0f, 0.0f);
			sp.chara.SetScale(1.0f, 1.0f, 1.0f);
			sp.chara.ResetMotion();
			sp.chara.DrawStep(1.0f); // 強制描画
		}
		else
		{
			sp.chara = null;
		}

		// コマンドを付ける
		sp.script.SetExtFunc(eff_escript.scrFunction);
		// The script is loaded from the base's shared script file using the work stack.
		eff_escript.SetEffectScript(sp.script, bp.spt_file, this.work_stack);

		// 初期プログラム設定
		sp.prog_no = ESM_SCRIPT_PROG_PROC;

		// 識別IDをセット
		sp.user_id = chr_no;
		sp.tbl_no = ent;

		// パーティクルで使う変数を初期化
		sp.vect1 = Vector3.zero;
		sp.vect2 = Vector3.zero;
		sp.target_id = -1;
		sp.origin = Vector3.zero;
		sp.auto_ori_flg = false;

		for (int i = 0; i < ESM_DATA_PTR_NUM; i++)
		{
			sp.value[i].vi = 0;
		}
		for (int i = 0; i < 4; i++)
		{
			sp.c_chr[i] = null;
		}
		sp.c_chr_adr = BytePtr.Null;
		sp.light_flag = false;
		sp.pause = 0;

		// link
		sp.next = sp.bef = null;
		// link stack
		this.work_stack.stAlign64();
		this.work_stack.EndStackMode();

		// リンクリストを作ってなかったら作成
		if (tbl_ent)
			data_ptr[chr_no, ent] = sp;
		if (this.root == null)
		{
			this.last = this.root = sp;
			this.root.next = this.last.next = null;
			this.root.bef = this.last.bef = null;
		}
		else
		{
			EFF_SCRIPT pp;
			// Appends at the tail by walking from root to the node without a next, then updates
			// last.
			for (pp = this.root; pp != null; pp = pp.next)
			{
				if (pp.next == null)
				{
					pp.next = sp;
					sp.bef = pp;
					this.last = sp;
					break;
				}
			}
		}

		// Later setters called with a negative tbl_no act on this instance until Step ends.
		this.last_data_ptr = sp;

		return sp;
	}

	public void ChangeRenderQueue(GameObject obj, int queueVal)
	{
		// Depth-first: children first, then this object's MeshRenderers. In Unity, .material gives
		// each renderer its own material instance. The value is also stored as base_render_queue.
		foreach (Transform childTrans in obj.transform)
		{
			ChangeRenderQueue(childTrans.gameObject, queueVal);
		}
		
		MeshRenderer[] mr = obj.GetComponents<MeshRenderer>();
		foreach (MeshRenderer m in mr)
		{
			m.material.renderQueue = queueVal;
		}
		
		this.base_render_queue = queueVal;
	}
	
	/// <summary>
	/// Every renderer gets base plus addVal, not its own queue plus addVal. With a base of 3000 and
	/// addVal 5, all renderers get 3005, and calling again with 5 still gives 3005. With no base
	/// set, the first renderer reached, which is the deepest child, supplies it.
	/// </summary>
	public void AddRenderQueue(GameObject obj, int addVal)
	{
		foreach (Transform childTrans in obj.transform)
		{
			AddRenderQueue(childTrans.gameObject, addVal);
		}

		MeshRenderer[] mr = obj.GetComponents<MeshRenderer>();
		foreach (MeshRenderer m in mr)
		{
			if (this.base_render_queue == RENDER_QUEUE_NONE)
				this.base_render_queue = m.material.renderQueue;
			m.material.renderQueue = this.base_render_queue + addVal;
		}
	}

	public void DeleteEffSpt(EFF_SCRIPT ptr)
	{
		// With no work stack, the instance is left linked and nothing is freed.
		if (ptr == null || this.work_stack == null)
			return;

		// リンクリストから解除
		if (ptr.bef != null)
		{
			ptr.bef.next = ptr.next;
		}
		else
		{ // 先頭だった場合
			this.root = ptr.next;
			if (this.root != null)
				this.root.bef = null;
		}
		if (ptr.next != null)
		{
			ptr.next.bef = ptr.bef;
		}
		else
		{ // 末尾だった場合
			this.last = ptr.bef;
			if (this.last != null)
				this.last.next = null;
		}

		// last_data_ptr = delptr なら last_data_ptr = null
		if (this.last_data_ptr != null)
		{
			// last_data_ptr is matched through the adr buffer rather than by reference.
			if (ptr.adr == this.last_data_ptr.adr)
				this.last_data_ptr = null;
		}

		if (ptr.tbl_no >= 0)
		{
			// The table slot is found by searching for this node in column ptr.tbl_no, so a
			// changed user_id does not change which slot this deletes.
			for (int chara = 0; chara < 192; chara++)
			{
				if (this.data_ptr[chara, ptr.tbl_no] != ptr)
					continue;
				// The attached characters in c_chr are deleted before the table slot is emptied.
				foreach (var c in this.data_ptr[chara, ptr.tbl_no].c_chr)
				{
					if (c != null) { c.DeleteChara(); }
				}
				if (this.data_ptr[chara, ptr.tbl_no].chara != null)
					this.data_ptr[chara, ptr.tbl_no].chara.DeleteChara();
				this.data_ptr[chara, ptr.tbl_no] = null;
			}
		}
		// Sprites and any separate character buffers go back to the work stack, and the instance
		// buffer adr is freed last.
		this.DeleteSprite(ptr.sprite);
		if (ptr.c_chr_adr != BytePtr.Null)
		{
			this.work_stack.Free(ptr.c_chr_adr);
		}
		if (ptr.chara_adr != BytePtr.Null)
		{
			this.work_stack.Free(ptr.chara_adr);
		}
		if (ptr.chara != null)
		{
			ptr.chara.DeleteChara();
			ptr.chara = null;
		}
		this.work_stack.Free(ptr.adr);
	}

	public void AllClearEffSpt()
	{
		// Walks backward from the tail, deleting each node's successor so the node being stepped
		// from stays linked, then deletes the head.
		if (this.last == null)
			return;
		EFF_SCRIPT lp = this.last;
		// 一つ目以外を消していく
		while (lp.bef != null)
		{
			lp = lp.bef;
			this.DeleteEffSpt(lp.next);
		}
		// 一つ目を消す
		this.DeleteEffSpt(lp);

		this.root = this.last = null;

		// テーブルエントリ解除
		for (int chara = 0; chara < 192; chara++)
		{
			for (int ent = 0; ent < ESM_DATA_PTR_NUM; ent++)
			{
				if (data_ptr[chara, ent] != null)
				{
					if (data_ptr[chara, ent].chara != null)
						data_ptr[chara, ent].chara.DeleteChara();
					foreach (var c in data_ptr[chara, ent].c_chr)
					{
						if (c != null) { c.DeleteChara(); }
					}
				}
				data_ptr[chara, ent] = null;
			}
		}
		last_data_ptr = null;
	}

	//	スプライトを確保
	public ES_SPRITE[] AssignSprite(int num)
	{
		// Returns an array of num sprites from NEW_TABLE, or null when there is no work stack; the
		// work stack is then realigned and taken out of stack mode.
		if (this.work_stack == null)
			return null;

		ES_SPRITE[] sp;

		int size = mg_memory.algn16_size(128 * num) + 2 + 1;
		BytePtr work = new BytePtr(new byte[16 * 1024]);// 16K
		if (work == BytePtr.Null)
		{
			Debug.Log("------- es work max!! (assign sprite[" + size + "]) ---------");
			return null; // これ以上場所がない
		}
		sp = mg_memory.NEW_TABLE<ES_SPRITE>(null, num);

		// link stack
		this.work_stack.stAlign64();
		this.work_stack.EndStackMode();

		return sp;
	}

	public void DeleteSprite(ES_SPRITE[] del)
	{
		// A null array or missing work stack is ignored.
		if (this.work_stack == null || del == null)
			return;
		this.work_stack.Free(del);
	}

	// キャラを確保
	public int AssignCharacter(EFF_SCRIPT script, int num)
	{
		// Returns 0 without using its arguments.
		return 0;
	}

	// ------------------------------------------------------ caluclate
	// エフェクトスクリプトの計算
	public void Step(float step)
	{
		EFF_SCRIPT ptr = this.root;

		// The static EffScriptMan and now_script are set so that script command functions can
		// reach this manager and the instance being run.
		eff_escript.EffScriptMan = this;
		while (ptr != null)
		{
			eff_escript.now_script = ptr;

			// キャラクタだけ 実行
			if (eff_escript.now_script.pause == 2 || eff_escript.now_script.pause == 3)
			{
				ptr = ptr.next;
				continue;
			}

			// Pause 1 skips only the script block; the character and sprites below still advance.
			if (eff_escript.now_script.pause != 1)
			{ // charspt pause
				if (ptr.prog_no != -1)
				{
					// The program runs only if the script defines it. If it does not, nothing runs
					// and prog_no stays set for the next frame.
					if (ptr.script.IsExistFunc(ptr.prog_no))
					{
						// A Run result of 0 deletes the instance at once, before its character or
						// sprites step. The cursor moves to next before the delete because
						// deletion rewrites the links.
						if (ptr.script.Run(ptr.prog_no) == 0)
						{
							// next が存在するか
							if (ptr.next == null)
							{
								this.DeleteEffSpt(ptr);
								ptr = null;
							}
							else
							{
								ptr = ptr.next;
								this.DeleteEffSpt(ptr.bef);
							}
							continue;
						}
						// After a nonzero Run, prog_no becomes -1, so the program starts once and
						// later frames call Resume.
						ptr.prog_no = -1;
					}
				}
				else
					ptr.script.Resume();
			}

			// キャラクターの計算
			if (ptr.chara != null)
				ptr.chara.Step(step);
			// スプライトの計算
			if (ptr.sprite != null)
			{
				// Explicit Euler steps: position takes velocity, then velocity takes acceleration.
				// With pos 0, vp 2 and ap 1, pos becomes 2 and vp 3, then pos becomes 5 on the
				// next frame.
				for (int no = 0; no < ptr.sprite_num; no++)
				{
					// pos_z
					ES_SPRITE sp = ptr.sprite[no];

					// 属性情報更新
					mg_calc.mgVu0AddVector(out sp.pos, sp.pos, sp.vp);
					mg_calc.mgVu0AddVector(out sp.vp, sp.vp, sp.ap);

					sp.rotz += sp.vr;
					sp.rotz = mg_calc.mgAngleLimit(sp.rotz);
					sp.vr += sp.ar;

					// Angular velocity is capped only from above, at 360 degrees expressed in
					// radians.
					if (sp.vr > 360.0f * (Single)eff_escript.DEG2RAD)
						sp.vr = 360.0f * (Single)eff_escript.DEG2RAD;

					mg_calc.mgVu0AddVector(out sp.color, sp.color, sp.vc);
					mg_calc.mgVu0AddVector(out sp.vc, sp.vc, sp.ac);

					// color 変換
					if (sp.cconv_spd > 0)
					{
						// Each channel moves 1/cconv_spd of the remaining distance to its target.
						// From 0 toward 100 with a speed of 4, it goes to 25, then 43.75.
						for (int i = 0; i < 4; i++)
						{
							sp.color[i] += (sp.cconv[i] - sp.color[i]) / sp.cconv_spd;
						}
					}

					// scale 変更
					sp.scale[0] += sp.vs[0];
					sp.scale[1] += sp.vs[1];
					sp.vs[0] += sp.as_[0];
					sp.vs[1] += sp.as_[1];

					//scale 変換
					if (sp.sconv_spd > 0)
					{
						// Same proportional convergence as colour, applied toward sconv.
						for (int i = 0; i < 2; i++)
						{
							sp.scale[i] += (sp.sconv[i] - sp.scale[i]) / sp.sconv_spd;
						}
					}
				}
			}

			// 終了したら
			if (ptr.script.IsEnd())
			{
				// next が存在するか
				if (ptr.next == null)
				{
					this.DeleteEffSpt(ptr);
					ptr = null;
				}
				else
				{
					ptr = ptr.next;
					this.DeleteEffSpt(ptr.bef);
				}
				continue;
			}

			ptr = ptr.next;
		}

		// last_data_ptr is cleared here, so negative-tbl_no setters only work between a
		// CreateEffSpt and the end of the next Step.
		eff_escript.now_script = null;
		// テーブルエントリに登録できなかったポインタ
		this.last_data_ptr = null;
	}

	// エフェクトスクリプトを描画する
	public void Draw()
	{
		// Two passes over the list: characters first, then sprite primitives, both skipping pause
		// 2 and 4.
		EFF_SCRIPT ptr = this.root;
		mgCDrawManager uif = mglib.mgGetDrawManager();

		mgCTexture tex = null;

		CMap map_ptr = eff_escript.now_scene.GetMainMap();
		CMapLightingInfo map_infos = new CMapLightingInfo();
		// Lighting info is read only when the scene has a main map.
		if (map_ptr != null)
		{
			map_ptr.GetLightInfo(ref map_infos);
		}

		while (ptr != null)
		{
			// キャラクタだけ表示するのか、スクリプトのステップがあるのか	
			if (ptr.pause == 2 || ptr.pause == 4)
			{
				ptr = ptr.next;
				continue;
			}

			if (ptr.chara != null)
			{
				Vector3 ori_pos;
				// オートオリジンのフラグが立っているか
				if (ptr.auto_ori_flg)
				{
					// ターゲットが有効でないとだめ
					if (ptr.target_id >= 0 && ptr.target_id < 192)
					{
						CCharacter2 c_p = eff_escript.now_scene.GetCharacter(ptr.target_id);

						if (c_p != null)
						{
							Vector3 t_pos = c_p.GetPosition();

							// オートオリジンの指定部分が設定されているか	
							if (Conversion.strcmp(ptr.auto_ori_name, String.Empty) != 0)
							{
								mgCFrame frame_ptr;
								if ((frame_ptr = c_p.GetFrame()) != null)
								{
									if ((frame_ptr = frame_ptr.SearchFrame(ptr.auto_ori_name)) != null)
									{
										Vector3 cur;
										frame_ptr.GetWorldPosition0_Old(out cur);
										t_pos = cur;
									}
								}
							}
							ori_pos = t_pos;
						}
						else
						{
							ori_pos = new Vector3(0, 0, 0);
						}
					}
					else
					{
						ori_pos = new Vector3(0, 0, 0);
					}
				}
				else
				{
					ori_pos = new Vector3(0, 0, 0);
				}

				// 基礎値を足す
				mg_calc.mgVu0AddVector(out ori_pos, ori_pos, ptr.origin);

				// パーフォーマンス計算
				Color pool = Color.clear;
				// The current light-off colour is saved in pool, replaced by the environment
				// colour for this draw, and restored after DrawDirect.
				if (ptr.light_flag == true)
				{
					mgLightInfo light_ptr = uif.GetLightInfo();
					pool = light_ptr.loff_col;

					DirLight[] lit_buff = new DirLight[4];
					mglib.mgGetLight(ref lit_buff);
					Color amb = mglib.mgGetAmbient();

					Color cc;
					cc = lit_buff[0].color + amb;
					cc.a = 128;
					for (int no = 0; no < 3; no++)
					{
						cc[no] = (cc[no] > 128.0f) ? 128 : cc[no];
					}
					Color scc;

					scc = light_ptr.GetEnvColor();
					cc = scc;
					// 0ビット目が立っていたらハーフカラー
					if ((ptr.effect_bit & 1) != 0)
					{
						cc.r *= 0.6f;
						cc.g *= 0.6f;
						cc.b *= 0.6f;
					}

					light_ptr.loff_col = cc;
				}
				ptr.chara.DrawStep(1.0f);
				ptr.chara.DrawDirect();
				if (ptr.light_flag == true)
				{
					mgLightInfo light_ptr = uif.GetLightInfo();
					light_ptr.loff_col = pool;
				}
			}

			ptr = ptr.next;
		}

		ptr = this.root;
		// スプライトを描画
		while (ptr != null)
		{
			// キャラクタだけ表示するのか、スクリプトのステップがあるのか	
			if (ptr.pause == 2 || ptr.pause == 4)
			{
				ptr = ptr.next;
				continue;
			}

			if (ptr.sprite != null)
			{
				// スプライトを描画
				mgCDrawPrim cdp;
				// Blend and z-mask state for all of an instance's sprites come from its first
				// sprite. The texture passed is tex, which stays null here.
				cdp = uif.BeginDrawPrim();
				cdp.DepthTestEnable(true);
				cdp.DepthTest((int)mgDef.DEPTH_TEST.DEPTH_TEST_LESS_EQUAL);
				cdp.TextureMapEnable(true);
				cdp.AlphaBlendEnable(true);
				cdp.AlphaBlend(ptr.sprite[0].alphab);
				cdp.AlphaTestEnable(false);
				cdp.Bilinear((int)mgDef.BILINEAR.BILINEAR_STD);
				cdp.ZMask(ptr.sprite[0].zmask);
				cdp.Coord((int)mgDef.COORD.COORD_WORLD);
				cdp.Begin((int)mgDef.PRIM_TYPE.PRIM_TRIANGLE_STRIP);
				cdp.Texture(tex);
				for (int no = 0; no < ptr.sprite_num; no++)
				{
					ES_SPRITE work;
					work = ptr.sprite[no];
					Color wcol;
					wcol = (Color)work.color;

					if (ptr.light_flag == true)
					{
						Single alp;
						alp = wcol.a;
						DirLight[] lit_buff = new DirLight[4];
						mglib.mgGetLight(ref lit_buff);
						Color amb = mglib.mgGetAmbient();
						wcol = lit_buff[0].color + amb;
						mgLightInfo light_ptr = uif.GetLightInfo();
						Color scc;
						scc = light_ptr.GetEnvColor();
						wcol = scc;
						wcol.a = alp;
					}

					// Each channel, alpha included, is clamped to 0 to 255.
					for (int no2 = 0; no2 < 4; no2++)
					{
						if (wcol[no2] < 0.0f) { wcol[no2] = 0.0f; }
						else if (wcol[no2] > 255.0f) { wcol[no2] = 255.0f; }
					}
				}
				cdp.End();
			}

			ptr = ptr.next;
		}
	}

	/* ------------------------------------------------------ script func */
	// キャラクターIDが指定したエフェクトを削除する
	public void ClearEffectFromChrid(int chrid)
	{
		// Matches on user_id, which SetScriptUserId can change. The next pointer is saved before
		// each delete.
		EFF_SCRIPT ptr = this.root;

		while (ptr != null)
		{
			if (ptr.user_id == chrid)
			{
				EFF_SCRIPT bkptr = ptr;
				ptr = ptr.next;
				this.DeleteEffSpt(bkptr);
			}
			else
			{
				ptr = ptr.next;
			}
		}
	}

	// レベルが指定したエフェクトを削除する
	public void ClearEffectFromLevel(int level)
	{
		// Same traversal as ClearEffectFromChrid, but matches on the stamped level.
		EFF_SCRIPT ptr = this.root;

		while (ptr != null)
		{
			if (ptr.level == level)
			{
				EFF_SCRIPT bkptr = ptr;
				ptr = ptr.next;
				this.DeleteEffSpt(bkptr);
			}
			else
			{
				ptr = ptr.next;
			}
		}
	}

	// エフェクトを作るスクリプトファンクション
	public int CreateEffSpt(string name, int chr_no = -1, bool tbl_ent = false, int ef_bit = 0)
	{
		// Returns tbl_no, so both a failure and a successful creation without a table entry return
		// -1.
		EFF_SCRIPT ptr = this.CreateEffSpt(this.SearchBaseNo(name), chr_no, tbl_ent, ef_bit);
		if (ptr == null)
			return -1;
		return ptr.tbl_no;
	}

	// エフェクトを削除するか
	public int DeleteEffSpt(int chr_id, int tbl_no)
	{
		// Returns 1 for any in-range pair, even an empty slot, since the null-argument overload
		// returns immediately.
		if (chr_id < 0 || chr_id >= 192 || tbl_no < 0 || tbl_no >= ESM_DATA_PTR_NUM)
		{
			return 0;
		}
		this.DeleteEffSpt(this.data_ptr[chr_id, tbl_no]);

		return 1;
	}

	// 処理を開始するよう設定する
	public int SetScriptProgNo(int prog_no, int chr_id, int tbl_no)
	{
		if (chr_id < 0 || chr_id >= 192 || tbl_no < 0 || tbl_no >= ESM_DATA_PTR_NUM)
		{
			return 0;
		}
		if (this.data_ptr[chr_id, tbl_no] == null)
			return 0;

		// Step runs the new program on the next frame if the script defines it, then falls back to
		// Resume.
		this.data_ptr[chr_id, tbl_no].prog_no = prog_no;

		return 1;
	}

	// 停止
	// type 動かす物 
	public int Pause(int pause, int chr_id, int tbl_no)
	{
		if (chr_id < 0 || chr_id >= 192 || tbl_no < 0 || tbl_no >= ESM_DATA_PTR_NUM)
		{
			return 0;
		}
		if (this.data_ptr[chr_id, tbl_no] == null)
			return 0;

		// Stores the raw value; see PAUSE_TYPE for how Step and Draw read it.
		this.data_ptr[chr_id, tbl_no].pause = pause;
		return 1;
	}

	// レベルを指定して停止
	public void PauseFromLevel(int level, int pause)
	{
		// Applies the value to every listed instance whose level matches.
		EFF_SCRIPT ptr = this.root;
		while (ptr != null)
		{
			if (ptr.level == level)
			{
				ptr.pause = pause;
			}
			ptr = ptr.next;
		}
	}

	// キャラクタを取得する
	public CCharacter2 GetCharacter(int chr_id = -1, int tbl_no = -1)
	{
		// A non-negative tbl_no reads the table; a negative one reads last_data_ptr, which is only
		// set between CreateEffSpt and the end of the next Step.
		if (tbl_no >= 0)
		{
			if (chr_id < 0 || chr_id >= 192 || tbl_no >= ESM_DATA_PTR_NUM)
			{
				return null;
			}
			if (this.data_ptr[chr_id, tbl_no] == null)
				return null;

			return this.data_ptr[chr_id, tbl_no].chara;
		}
		else
		{
			if (this.last_data_ptr != null)
				return this.last_data_ptr.chara;
		}

		return null;
	}

	// キャラクタをセットする
	public int SetCharacter(CCharacter2 chr, int chr_id = -1, int tbl_no = -1)
	{
		// Returns 0 without using its arguments.
		return 0;
	}

	// テクスチャ領域のセット
	public int SetTexb(int texb, int chr_id, int tbl_no)
	{
		// Only reports whether the addressed instance exists; nothing is stored.
		if (tbl_no >= 0)
		{
			if (chr_id < 0 || chr_id >= 192 || tbl_no >= ESM_DATA_PTR_NUM)
			{
				return 0;
			}
			if (this.data_ptr[chr_id, tbl_no] == null)
				return 0;

			return 1;
		}
		else
		{
			if (this.last_data_ptr != null)
				return 1;
		}

		return 0;
	}

	// ベクトルをセットする(vect)
	public int SetScriptVect1(Vector3 vect, int chr_id = -1, int tbl_no = -1)
	{
		// This and the following accessors share one rule. A non-negative tbl_no addresses the
		// table with chr_id checked against 0 to 191, and a negative one addresses last_data_ptr.
		// They return 1 on success and 0 otherwise, and getters leave the ref untouched on 0.
		if (tbl_no >= 0)
		{
			if (chr_id < 0 || chr_id >= 192 || tbl_no >= ESM_DATA_PTR_NUM)
			{
				return 0;
			}
			if (this.data_ptr[chr_id, tbl_no] == null)
				return 0;

			this.data_ptr[chr_id, tbl_no].vect1 = vect;
			return 1;
		}
		else
		{
			if (this.last_data_ptr != null)
			{
				this.last_data_ptr.vect1 = vect;
				return 1;
			}
		}

		return 0;
	}

	// ベクトルを取得する
	public int GetScriptVect1(ref Vector3 vect, int chr_id = -1, int tbl_no = -1)
	{
		// Reads the value stored by SetScriptVect1.
		if (tbl_no >= 0)
		{
			if (chr_id < 0 || chr_id >= 192 || tbl_no >= ESM_DATA_PTR_NUM)
			{
				return 0;
			}
			if (this.data_ptr[chr_id, tbl_no] == null)
				return 0;

			vect = this.data_ptr[chr_id, tbl_no].vect1;
			return 1;
		}
		else
		{
			if (this.last_data_ptr != null)
			{
				vect = this.last_data_ptr.vect1;
				return 1;
			}
		}

		return 0;
	}

	// ベクトルをセットする(vect2)
	public int SetScriptVect2(Vector3 vect, int chr_id = -1, int tbl_no = -1)
	{
		// Same addressing as SetScriptVect1, writing vect2.
		if (tbl_no >= 0)
		{
			if (chr_id < 0 || chr_id >= 192 || tbl_no >= ESM_DATA_PTR_NUM)
			{
				return 0;
			}
			if (this.data_ptr[chr_id, tbl_no] == null)
				return 0;

			this.data_ptr[chr_id, tbl_no].vect2 = vect;
			return 1;
		}
		else
		{
			if (this.last_data_ptr != null)
			{
				this.last_data_ptr.vect2 = vect;
				return 1;
			}
		}

		return 0;
	}

	// ベクトルを取得する
	public int GetScriptVect2(ref Vector3 vect, int chr_id = -1, int tbl_no = -1)
	{
		if (tbl_no >= 0)
		{
			if (chr_id < 0 || chr_id >= 192 || tbl_no >= ESM_DATA_PTR_NUM)
			{
				return 0;
			}
			if (this.data_ptr[chr_id, tbl_no] == null)
				return 0;

			vect = this.data_ptr[chr_id, tbl_no].vect2;
			return 1;
		}
		else
		{
			if (this.last_data_ptr != null)
			{
				vect = this.last_data_ptr.vect2;
				return 1;
			}
		}

		return 0;
	}

	// ターゲットキャラクタのIDをセットする
	public int SetScriptTargetId(int tid, int chr_id = -1, int tbl_no = -1)
	{
		// The target id is used by Draw for auto origin only when it is between 0 and 191.
		if (tbl_no >= 0)
		{
			if (chr_id < 0 || chr_id >= 192 || tbl_no >= ESM_DATA_PTR_NUM)
			{
				return 0;
			}
			if (this.data_ptr[chr_id, tbl_no] == null)
				return 0;

			this.data_ptr[chr_id, tbl_no].target_id = tid;
			return 1;
		}
		else
		{
			if (this.last_data_ptr != null)
			{
				this.last_data_ptr.target_id = tid;
				return 1;
			}
		}

		return 0;
	}

	// ターゲットキャラクタのIDを取得する
	public int GetScriptTargetId(ref int tid, int chr_id = -1, int tbl_no = -1)
	{
		if (tbl_no >= 0)
		{
			if (chr_id < 0 || chr_id >= 192 || tbl_no >= ESM_DATA_PTR_NUM)
			{
				return 0;
			}
			if (this.data_ptr[chr_id, tbl_no] == null)
				return 0;

			tid = this.data_ptr[chr_id, tbl_no].target_id;
			return 1;
		}
		else
		{
			if (this.last_data_ptr != null)
			{
				tid = this.last_data_ptr.target_id;
				return 1;
			}
		}

		return 0;
	}

	// ユーザ識別用のIDをセットする
	public int SetScriptUserId(int uid, int chr_id = -1, int tbl_no = -1)
	{
		// Changes which ClearEffectFromChrid calls match this instance, but not the table row it
		// occupies.
		if (tbl_no >= 0)
		{
			if (chr_id < 0 || chr_id >= 192 || tbl_no >= ESM_DATA_PTR_NUM)
			{
				return 0;
			}
			if (this.data_ptr[chr_id, tbl_no] == null)
				return 0;

			this.data_ptr[chr_id, tbl_no].user_id = uid;
			return 1;
		}
		else
		{
			if (this.last_data_ptr != null)
			{
				this.last_data_ptr.user_id = uid;
				return 1;
			}
		}

		return 0;
	}

	// ユーザ識別用のIDを取得する
	public int GetScriptUserId(ref int uid, int chr_id = -1, int tbl_no = -1)
	{
		if (tbl_no >= 0)
		{
			if (chr_id < 0 || chr_id >= 192 || tbl_no >= ESM_DATA_PTR_NUM)
			{
				return 0;
			}
			if (this.data_ptr[chr_id, tbl_no] == null)
				return 0;

			uid = this.data_ptr[chr_id, tbl_no].user_id;
			return 1;
		}
		else
		{
			if (this.last_data_ptr != null)
			{
				uid = this.last_data_ptr.user_id;
				return 1;
			}
		}

		return 0;
	}

	// 整数値をセットする
	public int SetValueI(int no, int val, int chr_id = -1, int tbl_no = -1)
	{
		// The slot number must be 0 to 7 before any addressing is checked.
		if (no < 0 || no >= ESM_DATA_PTR_NUM)
		{
			return 0;
		}

		if (tbl_no >= 0)
		{
			if (chr_id < 0 || chr_id >= 192 || tbl_no >= ESM_DATA_PTR_NUM)
			{
				return 0;
			}
			if (this.data_ptr[chr_id, tbl_no] == null)
				return 0;

			this.data_ptr[chr_id, tbl_no].value[no].vi = val;
			return 1;
		}
		else
		{
			if (this.last_data_ptr != null)
			{
				this.last_data_ptr.value[no].vi = val;
				return 1;
			}
		}

		return 0;
	}

	// 浮動小数値をセットする
	public int SetValueF(int no, float val, int chr_id = -1, int tbl_no = -1)
	{
		// Same checks as SetValueI, writing the float member vf.
		if (no < 0 || no >= ESM_DATA_PTR_NUM)
		{
			return 0;
		}

		if (tbl_no >= 0)
		{
			if (chr_id < 0 || chr_id >= 192 || tbl_no >= ESM_DATA_PTR_NUM)
			{
				return 0;
			}
			if (this.data_ptr[chr_id, tbl_no] == null)
				return 0;

			this.data_ptr[chr_id, tbl_no].value[no].vf = val;
			return 1;
		}
		else
		{
			if (this.last_data_ptr != null)
			{
				this.last_data_ptr.value[no].vf = val;
				return 1;
			}
		}

		return 0;
	}

	//	原点をセットする
	public int SetOrigin(Vector3 ori, int chr_id = -1, int tbl_no = -1)
	{
		// Draw adds this origin to the auto-origin position, or to zero when auto origin does not
		// apply.
		if (tbl_no >= 0)
		{
			if (chr_id < 0 || chr_id >= 192 || tbl_no >= ESM_DATA_PTR_NUM)
			{
				return 0;
			}
			if (this.data_ptr[chr_id, tbl_no] == null)
				return 0;

			this.data_ptr[chr_id, tbl_no].origin = ori;
			return 1;
		}
		else
		{
			if (this.last_data_ptr != null)
			{
				this.last_data_ptr.origin = ori;
				return 1;
			}
		}

		return 0;
	}
}
