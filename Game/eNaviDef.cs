/*
 * Defines the data used by the navigation markers: a position category, the real object kind, a
 * display status, and three structs. sNaviInfo holds one marker record, and the other two structs
 * each embed it alongside search or window fields.
 */
using UnityEngine;

public enum eNaviType
{
    NV_POS_NPC = 0,
    NV_POS_CAMP,
    NV_POS_SCEOBJ,
    NV_POS_MAPJUMP,
    NV_POS_OTHER,
    /// <summary>
    /// Explicitly set to 10, so values 5 to 9 have no name here and NV_POS_MAX ends up as 11 rather
    /// than a count of the entries above.
    /// </summary>
    NV_POS_ENEMY = 10,
    NV_POS_MAX,
}

public enum eNaviObj
{
    NV_OBJ_NULL,

    NV_OBJ_NPC,
    NV_OBJ_CAMP,

    NV_OBJ_POS,
    NV_OBJ_BOOT,

    NV_OBJ_ENEMY,
    NV_OBJ_CHEST
}

public enum eNaviStatus
{
    INTERVAL,
    PRESENT,
    SEEK
}

/// <summary>
/// Default values are type NV_POS_NPC (0), kind DOOR (0) and obj_type NV_OBJ_NULL.
/// </summary>
public struct sNaviInfo
{
    public eNaviType type;
    public eNaviKind kind;              // ナビのチェッカー使用,オープン演出用
    public eNaviObj obj_type;           // 実際のオブジェクズタイプ
    public Vector3 pos;
    public int npc_id;
    public int counter;
    public CSceneEventData edata;       // テレポートスポットのみ
    public CMapParts mparts;            // 宝箱、敵両方はこれ
    public int near_stat;               // 擬態モンスターかどうかでアイコン変化
    public bool outside;                // campのオブジェクトが外にいるか
    public string obj_name;
};

public struct sNaviSrchInfo
{
    public sNaviInfo info;
    public float dis;
    public int index;                   // NavigationPlate上のインデックス
    public int partyTalkIndex;          // 仲間会話から上がってきた場合のインデックス
};

public struct sNaviWinInfo
{
    public sNaviInfo info;
    public eNaviStatus status;
    public int camnear;
    public int partyTalkIndex;          // 仲間会話から上がってきた場合のインデックス
}
