/// <summary>
/// ステータスに対してフラグのビットをオンオフするのに使ってる値の型
/// </summary>
public struct SET_STATUS_FLAGS
{
    /// <summary>
    /// Bits in on are raised when this state turns on; in g_aStatusFlags each row's on is that
    /// row's own single bit, so row i holds 1 &lt;&lt; i.
    /// </summary>
    public long on;         // ステートの on時 にオンなフラグ
    public long off;        // ステートの on時 にオフなフラグ
    public long mask;       // ステートの on/off 時に on/off しないフラグ(0は off して欲しい
    public long condition;  // ステートの on/off を実行できる条件を満たしているかどうかを判定するフラグ
    /// <summary>
    /// Every parameter defaults to 0, so new SET_STATUS_FLAGS() has no bits in any field; the
    /// arguments fill on, off, mask and condition in that order.
    /// </summary>
    public SET_STATUS_FLAGS(long p0 = 0, long p1 = 0, long p2 = 0, long p3 = 0)
    {
        on = p0;
        off = p1;
        mask = p2;
        condition = p3;
    }
}

/// <summary>
/// Pairs a status enum value with the single bit it occupies in a status word, plus its display
/// text; action_status_name holds one per bit.
/// </summary>
public struct ACTION_STATUS_NAME
{
    public ACTION_STATUS_E status_id;
    public long status;
    public string name; 
    /// <summary>
    /// Can be null, as several action_status_name entries show no symbol.
    /// </summary>
    public string mark; // ウィンドウに出す記号
    public ACTION_STATUS_NAME(ACTION_STATUS_E asi = 0, long bts = 0, string nme = null, string mrk = null)
    {
        status_id = asi;
        status = bts;
        name = nme;
        mark = mrk;
    }
}

/// <summary>
/// Names one sub-state within a sub-status type; action_substatus_name fills it only with
/// SKIPTURN-type entries.
/// </summary>
public struct ACTION_SUBSTATUS_NAME
{
    public ACTION_SUBSTATUSTYPE_E substatustype_id;
    public ACTION_SUBSTATUS_E substatus_id;
    public string name;
    public ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E sst = 0, ACTION_SUBSTATUS_E sse = 0, string nme = null)
    {
        substatustype_id = sst;
        substatus_id = sse;
        name = nme;
    }
}

/// <summary>
/// BTL_MAIN.cpp に在った AI管理クラス
/// </summary>
public class ACTION_CHAR_LIST : CppClass
{
    public bool alive;
    public bool killRequest;         // 他キャラクターのAIにより、死亡要求が来ているかどうか。
    public bool firstPriority;        // 最速攻撃状態 ※call用
    public bool mark;                 // 今回のターンで、すでに優先度をつけたかどうか。
    public bool mark_prev;           // 前回のターンで、優先度をつけたかどうか　※Call用
    public ushort priority;                // 行動順位、現在実行中のAIでは、0が即時実行を意味する非常に高い優先度として扱われる。
    /// <summary>
    /// prev/next and prevQueue/nextQueue form two separate doubly linked orders over the same
    /// nodes, one sorted by priority and one by priorityQueue.
    /// </summary>
    public ACTION_CHAR_LIST prev;    // 優先度でソートされているリストのつなげ順の前のキャラクターへのポインタ
    public ACTION_CHAR_LIST next;    // 優先度でソートされているリストのつなげ順の後のキャラクターへのポインタ
    public ushort priorityQueue;           // 行動キュー優先順位、priorityの代理が利く可能性がある場合、この値で行列を作る
    public ACTION_CHAR_LIST prevQueue;      // 行動キューでソートされているリストの、つなげ順の前のキャラクターへのポインタ
    public ACTION_CHAR_LIST nextQueue;      // 行動キューでソートされているリストの、つなげ順の後のキャラクターへのポインタ
    public BTL_CHARA_INFO pCharInfo;        // ACTION_CHAR_LIST 構造体に対応するキャラクター情報へのポインタ
    public ACTION_CHAR_LIST()
    {
    }
    /// <summary>
    /// Resets each field to the value a freshly constructed instance already has. Only this node's
    /// own links are nulled; any neighbour whose prev/next or prevQueue/nextQueue points here keeps
    /// pointing here.
    /// </summary>
    public void ZeroClear()
    {
        alive = false;
        killRequest = false;
        firstPriority = false;
        mark = false;
        mark_prev = false;
        priority = 0;
        prev = null;
        next = null;
        priorityQueue = 0;
        prevQueue = null;
        nextQueue = null;
        pCharInfo = null;
    }
};

/// <summary>
/// unit 呼び出しの情報
/// </summary>
public class CALL_UNIT_INFO : CppClass
{
    public int unit_id;
    public GROUP_ID group_id;            // 戻り値の group_id
    public int num;                       // 戻り値の num
    public bool deny_to_call_to_free_group;  // 自身から呼び出したものではないグループへの呼び出しの禁止
    public bool deny_to_call_to_used_group;  // 既に使われているグループへの呼び出しの禁止
    public int result_num;                // 非-0：call_to_number_unit の戻り値に同じ
    public BTL_CHARA_INFO[] call_chara;      // 呼び出されたキャラクター情報の配列
    /// <summary>
    /// rst and ccl are optional and default to 0 and null, so call_chara stays null unless a caller
    /// supplies an array.
    /// </summary>
    public CALL_UNIT_INFO(int u_id, GROUP_ID g_id, int n, bool dfg, bool dug, int rst = 0, BTL_CHARA_INFO[] ccl = null)
    {
        unit_id = u_id;
        group_id = g_id;
        num = n;
        deny_to_call_to_free_group = dfg;
        deny_to_call_to_used_group = dug;
        result_num = rst;
        call_chara = ccl;
    }
};
