/*
 * Defines villager load settings with their defaults, the high or low model kind, and a per-model
 * data record built from literal values.
 */
using UnityEngine;

public class VILLAGER_LOADINFO : CppClass {
    public int map_no; // マップの番号(-1で同じマップ)
    public string map_name; // マップの名前(NULLで同じマップ)
    public int check_dist_count; // 距離チェックのフレーム数周期
    public int load_file_num;
    public int near_num; // 最も近いデータを近いとする個数

    public int high_model_size;  // 一回に読み込む最大サイズ

    public int near_disp_num; // 近いとして表示するキャラクタの一度に処理する最大数，消去しているとき

    public mgCStack basestack = new mgCStack();
    public mgCStack loadstack = new mgCStack();

    public VILLAGER_LOADINFO()
    {
	    Initialize();
    }

    //
    //初期化
    //
    public void Initialize() {
    	map_no = -1;
    	map_name = null;
    	check_dist_count = vill_manager.VILLAGER_LOADCHECK_FRMCNT;
    	load_file_num = 3;
    	near_num = 8;
    	near_disp_num = -1;
    	high_model_size = vill_manager.VILLAGER_POLYHIGH_SIZE;

		basestack.SetBuffer(null, 0);
		loadstack.SetBuffer(null, 0);
    }

    public VILLAGER_LOADINFO ShallowCopy()
    {
	    // MemberwiseClone copies fields only, so the copy shares basestack and loadstack with this
	    // object, and buffer changes on one show in both.
	    return (VILLAGER_LOADINFO)this.MemberwiseClone();
    }
}


// VILLAGER_DATA_STR の型
public enum VILLGER_MODEL {
    VILLAGER_MODEL_HIGH, // 高ポリ
    VILLAGER_MODEL_LOW   // 低ポリ
}

//
//基本モデルの構造
//
public class VILLAGER_DATA_STR : CppClass
{
    public VILLGER_MODEL	type; // データの型（高ポリ orLOD）
    public string path;	// データパス
    public int mes_se; // ネコのセリフとき gSystem.acb の要素番号
    public short build_size; // ビルドの入るメモリの量
    public short copy_size; // モデルをコピーするときのメモリの量

    //
    //構築
    //
    public VILLAGER_DATA_STR(VILLGER_MODEL t, string p, int se, int bs, int cs)
    {
        type = t;
        path = p;
        mes_se = se;
        // The sizes are narrowed to short without a check, so a value above 32767 wraps: 40000
        // becomes -25536.
        build_size = (short)bs;
        copy_size = (short)cs;
    }
}
