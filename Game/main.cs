/*
 * A Unity component that registers itself as the static instance when it awakes and clears that
 * instance when destroyed. It also holds inspector-set debug values for starting the game on a
 * chosen map. TestSettings takes the current init argument from mloop and looks up a start
 * position when dbgStartMap is a field map. It then passes that position, together with the
 * chapter and map-counter values, to DebugSetting.GameSettings.
 */
using System.Collections;
using UnityEngine;

public class main : MonoBehaviour
{
    public const int	MainThreadPriority			= 40;	/* メインスレッドの優先度 */

    //======================================================================
    //      デバッグ変数
    //======================================================================
    public string dbgStartMap;
    public string dbgOldMap;
    public int dbgProgress;
    public int dbgChapterCh;
    public int dbgChapterCnt;
    public int dbgMapCounterID;
    public int dbgMapCounterCnt;
    public int dbgAutoSaveTime;

    /* モデル管理のプレハブ */

    public GameObject	shadowPrefab;
    public GameObject	ringPrefab;
    public GameObject	sepiaPrefab;

    //======================================================================
    //      外部から安易にアクセスしてしまわぬよう、get のみです
    //======================================================================
    public static main instance { get; private set; }

    private void Awake()
    {
        instance = this;
    }

    private IEnumerator Start()
    {
        yield break;
    }

    private void OnDestroy()
    {
        // Cleared unconditionally, even if a component that awoke later has since replaced
        // instance.
        instance = null;
    }

    /* デバッグ設定を実際に反映 */
    public void TestSettings()
    {
        var arg = mloop.GetNowInitArg();

        /* 初期位置の強制反映 */

        var warp = false;
        var pos = new Vector3();
        // Only a name that CheckFieldMapName accepts gets a looked-up block position and warp =
        // true. Otherwise pos stays (0, 0, 0) and warp stays false.
        if (dq_mapinfo.CheckFieldMapName(dbgStartMap)!=0)
        {
            dq_fieldmap.GetFieldMapBlockPosition(dbgStartMap, out pos, MAPBG.MAPBG_FIELD);
            warp = true;
        }

        DebugSetting.GameSettings(
            ref arg,						            /* 起動時設定 */
			dbgStartMap,					    /* マップ名 */
            dbgOldMap,    			    /* 前マップ名（出る扉の判定調整がされるので重要） */
			pos.x,				/* X座標(マップから取得する) */
			1000.0f,				            /* Y座標（なんでも良い）*/
			pos.z,				/* Z座標 */
			0.0f,					            /* カメラの向き（画面の向き） */
			warp,						            /* テスト起動かどうか */
			dbgProgress,				/* 進行状況S */
			dbgChapterCh,					/* チャプター章の変化 */
			dbgChapterCnt,				/* チャプター進行カウント */
			dbgMapCounterID,				/* マップ経過時間 */
			dbgMapCounterCnt				/* マップ経過時間カウント */
        );
    }
}
