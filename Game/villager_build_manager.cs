/*
 * Defines per-NPC villager state: the load progress values, a party NPC ID record, and
 * CVillage_load_stateinfo, the cell that CVillagerManager hands out and looks up. A cell whose
 * vls_unique_id is below 0 is free, and Initialize returns it to that state while resetting its
 * load, script and head-turn data. Attribute, draw and script flag bytes are set or cleared with
 * OR and AND-NOT masks. SetupScriptPack fetches a script file from a pack and passes it to
 * SetupScript, which copies the bytes, sets up the CVillEvent and starts it through RunScript.
 */
using System;
using UnityEngine;

//
//村人管理構造体
//

public enum VILLAGER_LOAD_ST {
    VILLAGER_LOAD_ST_NONE = 0,   // 初期状態
    VILLAGER_LOAD_ST_LOAD = 1,   // モデル読み込み済
    VILLAGER_LOAD_ST_BUILD = 2,  // ビルド済
    VILLAGER_LOAD_ST_ERROR = 0xff // ロード中にエラーが発生した(NPCを消去)
}

public class VILLAGE_PARTYNPC_INFO : CppClass {
    public short unique_id; // ユニークID
    public short game_unique_id; // ゲームユニークID
    public short model_id; // モデルID

    //
    //構築
    //
    public VILLAGE_PARTYNPC_INFO(int u, int g, int m)
    {
        unique_id = (short)u;
        game_unique_id = (short)g;
        model_id = (short)m;
    }
}

public class CVillage_load_stateinfo : CppClass
{
    public UnityEngine.Vector3 shaft_ofs;	// 支柱表示位置(座標 or 方向ベクトル 0,0,0だと無効)
    public int shaft_cnt;	// 支柱表示カウンタ(-1で非表示)
    public float shaft_dist;
    public CTalkMasIdManager.VILLTALK_STAT VillTalkStat;	// トークステータス
    public int talk_enable;			// トーク可能(特定のステータスがトーク可)
    public UnityEngine.Vector3 colpos;	// 衝突半径 or 押し出し幅
    public UnityEngine.Vector3 colsiz;	// AABBサイズ
    public int colj_enable;		// jump有効
    public int colj_flagenable;	// jumpフラグ有効
    public float autotalk_r;		// 自動トーク球(0で無効)
    public float circle_h;		// 円形影のハイトバイアス(0で普通の影)
    /// <summary>
    /// Each cell owns its CVillEvent; Initialize resets it in place instead of replacing it.
    /// </summary>
    public CVillEvent script = new CVillEvent();		// スクリプトインスタンス

    public int vls_chara_id;		// キャラクタＩＤ(-1では動作無効)
    /// <summary>
    /// A negative value marks the cell free for CVillagerManager.EntryVillager.
    /// </summary>
    public int vls_unique_id;	// ＮＰＣのユニークナンバー(シーン毎)
    public short mes_se;	// ネコのセリフ gSystem.acbの要素番号
    public short spt_progno; // 実行するスクリプトプログラム指定番号
    public string extmot_fname; //毛玉モードで使用するモーションファイル名(NULLは特殊モードなし)

    public CTurnHead turn_head = new CTurnHead();
    public bool rot_head;	// 主人公を向く

    public byte draw_bit; // 描画ビット
    public short game_unique_id; // イベント終了時に再抽選を行うかを判別するのに使用
    public short model_no;	// カスタムモデルコンストラクト後の指定番号
    public sbyte chara_type;	// キャラクタの種類
    public byte npc_attrib;	// NPCのアトリビュート
    public byte script_attr; // スクリプトアトリビュート
    public sbyte map_id;		// NPCの現在のマップID
    public sbyte dist_now;		// モデルデータの距離
    public sbyte dist_next;	// 次に読み込まれる距離
    public int counter;	// 処理カウンター
    public VILLAGER_LOAD_ST load_state;	// ロード状態
    public bool build_state;	// ビルド状態
    public FileBytePtr load_adr;	// 基本モデルデータのロードアドレス
    public FileBytePtr load_adr_ext;	// 基本モデルデータの追加ロードアドレス

    public UnityEngine.Vector3 m_pos;
    public float m_rot;
    public float width_ext;
    public float init_rot;
    public CCPoly		fpoly = new CCPoly();  // 足元ポリゴン

    public VILLAGER_DATA_STR model_info;
    public float[] init_pos = new float[3];


    public CVillage_load_stateinfo()
    {
        Initialize();
    }

    // キャラクタタイプ
    public int IsCharaType()
    {
        return chara_type;
    }
    // キャラクタアトリビュート
    public void SetCharaAttrib(int attrib, bool f)
    {
        if (f)
        {
            // Sets or clears only the given bits: with npc_attrib 3, clearing bit 1 leaves 2.
            npc_attrib |= (byte)attrib;
        }
        else
        {
            npc_attrib &= (byte)(~attrib);
        }
    }
    public int GetCharaAttrib()
    {
        return npc_attrib;
    }

    public VILLAGER_LOAD_ST GetLoadState() // ロードステートを得る
    {
        return load_state;
    }
    public VILLAGER_DATA_STR GetBaseModelInfo() // 基本モデル情報を得る
    {
        return model_info;
    }
    public int GetCharaID() // キャラクタＩＤを得る
    {
        return vls_chara_id;
    }
    public int GetUniqueID() // ユニークＩＤを得る
    {
        return vls_unique_id;
    }
    // ビットマスク操作関数
    public void SetDrawBit(int bit, bool flag)
    {
        if (flag)
        {
            draw_bit |= (byte)bit;
        }
        else
        {
            draw_bit &= (byte)(~bit);
        }
    }
    public Boolean CheckDrawBit(int bit)
    {
        return (bit & draw_bit) == 0 ? false : true;
    }
    // スクリプト実行アトリビュート
    public void SetScriptAttr(int attr, bool f)
    {
        if (f)
        {
            script_attr |= (byte)attr;
        }
        else
        {
            script_attr &= (byte)(~attr);
        }
    }

    public bool IsPauseScript() // スクリプトの実行を停止しているか
    {
        // Reads bit NPCSCRIPT_PAUSE (1) set through SetScriptAttr. This is separate from
        // CVillagerManager's manager-wide pause flag.
        return (script_attr & vill_manager.NPCSCRIPT_PAUSE) == 0 ? false : true;
    }

    //座標
    public UnityEngine.Vector3 GetBasePosition()
    {
        UnityEngine.Vector3 pos;
        pos.x = init_pos[0];
        pos.y = init_pos[1];
        pos.z = init_pos[2];

        return pos;
    }

    //衝突と振り向き
    public float GetColWidth()
    {
        // Falls back to 7.4 unless SetColWidth stored a positive width. Initialize and
        // InitObjectChara reset width_ext to 0, which restores the default.
        float r = 7.4f;

        if (width_ext > 0.0f)
        {
            r = width_ext;
        }
        return r;
    }
    public void SetColWidth(float w)
    {
        width_ext = w;
    }

    //振り向きに関して
    public void RotHeadInit()
    {
        turn_head.Initialize();
    }
    public void RotHeadEntry()
    {
        // Registers head turning for this cell's character ID, then switches auto mode on or off
        // from rot_head, which Initialize sets to true.
        turn_head.Entry(GetCharaID(), 0, 0.5f);
        if (!rot_head)
        {
            turn_head.SetAutoMode(CTurnHead.CTURN_TYPE.OFF);
        }
        else
        {
            turn_head.SetAutoMode(CTurnHead.CTURN_TYPE.AUTO);
        }
    }

    //スクリプト関連
    public bool SetupScript(mgCStack stack, BytePtr stb, int fsize)
    {
        BytePtr buf1;
        BytePtr buf2;

        // Without a script buffer or a stack, the script is reset and nothing runs.
        if (!stb || !stack)
        {
            script.Initialize();
            script.Initialize();
            return false;
        }

        buf1 = stb;
        buf2 = stack.GetAddress();
        // The copy goes into a new array of fsize bytes, so it starts at position 0 as the assert
        // below expects.
        buf2 = new BytePtr(new byte[fsize]);
        Conversion.memcpy(buf2, buf1, fsize);
        // When the stack allocates from a heap, fsize bytes are taken from it and the stack is
        // realigned before the script setup uses it.
        if (stack.heap_size != 0)
        {
            //もしヒープからのアロケートならばスタックポイントを後退させる
            mg_memory.MALLOC(stack, fsize);
            //スタックを８バイトアライメントする(スクリプトオフセットを０ベースにするため
            stack.Align64();
        }

        Debug.Assert(buf2.pos == 0);

        ScriptFunc.VillEventSetupScript(script, buf2.bytes, stack);
        RunScript();
        return true;
    }

    public bool SetupScriptPack(mgCStack stack, FileBytePtr pack_file, int script_id)
    {
        int file_size;
        BytePtr buf;

        // Script files are named by ID: ID 12 looks up v12.stb in the pack.
        string file_name = "v" + script_id + ".stb";
        buf = (BytePtr)@file.GetPackFile(pack_file, file_name, out file_size);
        // A missing file logs a warning and returns false without touching the script.
        if (!buf)
        {
            Debug.LogWarning("script file not found :" + file_name);
            return false;
        }

        bool setup = SetupScript(stack, buf, file_size);
        return setup;
    }

    public void RunScript()
    {
        // Copies this cell's IDs and program number into the script before it starts.
        script.unique_id = vls_unique_id;
        script.chara_id = vls_chara_id;
        script.prog_no = spt_progno;

        // A negative spt_progno, such as the Initialize default of -1, runs program 1.
        if (spt_progno >= 0)
        {
            script.RunScript(spt_progno);
        }
        else
        {
            script.RunScript(1);
        }
    }

    // ロード後のＮＰＣ情報
    public void InitObjectChara(int next_status)
    {
        // Resets only the loading state for a fresh model load and keeps the IDs, script and
        // position; next_status becomes the current distance step.
        counter = vill_manager.VILLAGER_LOAD_WAITCHECK;
        dist_now = (sbyte)next_status;
        load_adr = (FileBytePtr)BytePtr.Null;
        load_state = VILLAGER_LOAD_ST.VILLAGER_LOAD_ST_NONE;
        build_state = false;
        width_ext = 0.0f;
    }


    //
    // カスタムモデルをカスタムビルドする前に初期化に使用
    // スクリプトワーク領域だけはスタックに依存している為初期化
    // 
    public void Initialize()
    {
        // 支柱表示位置(座標 or 方向ベクトル 0,0,0だと無効)
        shaft_ofs = Vector3.zero;

        // 支柱表示カウンタ(-1で非表示)
        shaft_cnt = -1;
        shaft_dist = 0.0f;

        // スクリプトを初期化
        script.Initialize();

        // 振り向きの設定
        RotHeadInit();

        vls_chara_id = -1;
        vls_unique_id = -1;
        game_unique_id = -1;

        dist_now = dist_next = 2;
        chara_type = 0;
        npc_attrib = 0;
        map_id = -1;
        script_attr = 0;

        counter = vill_manager.VILLAGER_LOAD_WAITCHECK;
        load_state = VILLAGER_LOAD_ST.VILLAGER_LOAD_ST_NONE;
        build_state = false;
        load_adr = (FileBytePtr)BytePtr.Null;
        model_info = null;

        init_pos[0] = 0.0f;
        init_pos[1] = 0.0f;
        init_pos[2] = 0.0f;
        init_rot = 0.0f;

        // Set to -1 so that RunScript falls back to program 1.
        spt_progno = -1;
        rot_head = true;

        mes_se = 0;
        extmot_fname = string.Empty;
        width_ext = 0.0f;

        VillTalkStat = null;
        talk_enable = 0;
    }
}
