/*
 * Holds villager tuning constants and a fixed pool of VILLAGE_NPC_STACK (32) build slots, each
 * pairing a built CCharacter2 with its scene and unique IDs. InitVillageModelInfo must run before
 * any search, since it allocates the pool on first use and marks every slot free with -1 IDs and
 * no character. SearchVillageModelSpace finds a free slot for a new build. SearchVillageModelInfo
 * finds the slot of a unique ID, and DeleteVillageModelInfo deletes that slot's character and
 * frees the slot.
 */
using UnityEngine;

//
//村人モデルビルドリマップ情報
//
public class VILLAGE_BUILD_MODELINFO : CppClass {
	public CCharacter2 m_chara;	// ビルドしたキャラクタ
	public int scene_id;		// シーンＩＤ
	public int unique_id;		// ユニークＩＤ(-1で未使用)
}

//
//村人モデルの管理
//
public static class vill_manager {
    public const int VILLAGER_LOADCHECK_FRMCNT = 30; // データロードチェックの間隔
    //
	// 速度を上げる為に各セルのサイズを調整
	//
	public const int VILLAGER_POLYHIGH_SIZE = 34560;
    public const int VILLAGER_POLYLOW_SIZE = 21120;

	public const int VILLAGER_LOAD_WAITCHECK = 5; // 再ロードチェックの間隔

	public const int NPC_ATTRIB_PARTYENABLE		= 1;	// パーティー有効
	public const int NPC_ATTRIB_MAINC			= 2;	// 主人公化

	public const int DRAWNPC_MIRROR				= 1;	// ミラーで描画
	public const int NPCSCRIPT_PAUSE			= 1;	// スクリプトのポーズ

	// 村人NPCのＩＤとナンバーの取り扱いを行う

	public const int VILLAGE_TOP_ID = 64;	// ＮＰＣのＩＤは６４から
	public const int VILLAGE_NPC_NUM = 32;	// 村人管理ハンドラーのセルの数
	public const int VILLAGE_NPC_STACK = 32;	// 村人が使用するスタック数
	
	public const int VILGER_BIT_RESETFADE		= 0x01;	//カスタムパーツで使用しているフェードをリセット

	private const int VILLAGE_BUILD_MODELINFO_NUM   = (vill_manager.VILLAGE_NPC_STACK);
	private static VILLAGE_BUILD_MODELINFO[] village_build_modelinfo;	//モデルビルドリマップ情報

	//
	// モデルビルド情報配列の初期化
	//
	public static void InitVillageModelInfo()
	{
	    if(village_build_modelinfo == null){
	    	// Allocated only once; later calls reuse the same slots and clear them, dropping their
	    	// characters without calling DeleteChara.
	    	village_build_modelinfo = mg_memory.NEW_TABLE<VILLAGE_BUILD_MODELINFO>(null, VILLAGE_BUILD_MODELINFO_NUM);
		}
	    for( int i=0; i<VILLAGE_BUILD_MODELINFO_NUM; i++ ){
	    	VILLAGE_BUILD_MODELINFO vbmi = village_build_modelinfo[i];
	    	vbmi.m_chara = null;
	    	vbmi.scene_id = -1;
	    	vbmi.unique_id = -1;
	    }

	}

	//
	// モデル情報配列から一致するものを探す
	//
	public static VILLAGE_BUILD_MODELINFO SearchVillageModelInfo(int unique_id)
	{
	    for( int i=0; i<VILLAGE_BUILD_MODELINFO_NUM; i++ ){
	    	VILLAGE_BUILD_MODELINFO vbmi = village_build_modelinfo[i];
	    	// Passing -1 matches the first free slot, since free slots carry unique ID -1.
	    	if(vbmi.unique_id == unique_id){
	    		return vbmi;
	    	}
	    }
	    return null;
	}

	//
	// モデル情報配列から空いている部分を探す
	//
	public static VILLAGE_BUILD_MODELINFO SearchVillageModelSpace()
	{
	    for( int i=0; i<VILLAGE_BUILD_MODELINFO_NUM; i++ ){
	    	VILLAGE_BUILD_MODELINFO vbmi = village_build_modelinfo[i];
	    	if(vbmi.unique_id < 0){
	    		return vbmi;
	    	}
	    }
	    return null;
	}

	//
	// モデル情報配列から検索して見つかったらパーツをチャラにして、初期状態に戻す
	//
	public static void DeleteVillageModelInfo(int unique_id)
	{
	    VILLAGE_BUILD_MODELINFO vbmi = SearchVillageModelInfo(unique_id);
	    if(vbmi != null){
        	// A matched slot must hold a character, because DeleteChara is called on it before the
        	// slot is cleared.
        	vbmi.m_chara.DeleteChara();
        	vbmi.m_chara = null;
        	vbmi.scene_id = -1;
        	vbmi.unique_id = -1;
	    }
	}

}
