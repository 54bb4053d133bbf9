/// <summary>
/// Stores the events of one parts-id/data-id pair as a singly linked chain whose head is
/// m_EventList, null when empty. Exec, Reset and Delete pass each call to every event and add up
/// the 1/0 results. GetStart, Get and GetEnd walk the chain through the single cursor
/// w_NowGetEvent, so only one walk can run at a time.
/// </summary>
public class CMotionEventList : CppClass
{
    protected int m_parts_id;
    protected int m_data_id;
    protected string m_name;
    protected string m_filename;
    protected CList<CMotionEvent> m_EventList;

    /* ワークへのポインタ */
    protected CList<CMotionEvent> w_NowGetEvent;

    public delegate int SORT_CMP(CMotionEvent a, CMotionEvent b);

    public CMotionEventList()
    {
        m_EventList = null;
        m_parts_id = -1;
        m_data_id = -1;
        m_name = string.Empty;
        m_filename = string.Empty;
        w_NowGetEvent = null;
    }

    /// <summary>
    /// Wraps the event in a new node. The node's data is then set to the caller's _event, so the
    /// chain holds that very object. The node goes at the end, or becomes the head if the chain is
    /// empty.
    /// </summary>
    public void AddEvent(mgCStack stack, CMotionEvent _event)
    {
        CList<CMotionEvent> memlist = new CList<CMotionEvent>();

        memlist.SetData(mg_memory.mg_new<CMotionEvent>(stack));
        if (!memlist)
        {
            return;
        }
        memlist.SetData(_event);

        if (m_EventList)
        {
            m_EventList.AddLast(memlist);
        }
        else
        {
            m_EventList = memlist;
        }
    }

    public int ExecMotionEvent(MOTION_KEY mkey, float now_key, float old_key, int off_event)
    {
        int ret_code = 0;

        for (CList<CMotionEvent> memlist = m_EventList; memlist; memlist = memlist.GetNext())
        {
            CMotionEvent mev = memlist.GetData();
            if (mev != null)
            {
                // The same off flag goes to every event, so the total counts the events that
                // returned 1.
                ret_code += mev.ExecMotionEvent(mkey, now_key, old_key, off_event);
            }
        }

        return ret_code;
    }

    public int ResetMotionEvent()
    {
        int ret_code = 0;

        for (CList<CMotionEvent> memlist = m_EventList; memlist; memlist = memlist.GetNext())
        {
            CMotionEvent mev = memlist.GetData();
            if (mev != null)
            {
                ret_code += mev.ResetMotionEvent();
            }
        }

        return ret_code;
    }

    public int ExecDeleteEvent()
    {
        int ret_code = 0;

        for (CList<CMotionEvent> memlist = m_EventList; memlist; memlist = memlist.GetNext())
        {
            CMotionEvent mev = memlist.GetData();
            if (mev != null)
            {
                ret_code += mev.ExecDeleteEvent();
            }
        }

        return ret_code;
    }

    public void SetName(string name)
    {
        m_name = name;
    }

    public void SetFileName(string n)
    {
        m_filename = n;
    }

    public void SetID(int parts_id, int data_id)
    {
        m_parts_id = parts_id;
        m_data_id = data_id;
    }

    public string GetName()
    {
        return m_name;
    }

    public string GetFileName()
    {
        return m_filename;
    }

    public int GetPartsID()
    {
        return m_parts_id;
    }

    public int GetDataID()
    {
        return m_data_id;
    }

    /// <summary>
    /// Without a stack the copy shares this list's node chain. With a stack, fresh events are built
    /// class by class through AddEvent, each filled from its source.
    /// </summary>
    public void Copy(CMotionEventList melist, mgCStack stack = null)
    {
        melist.m_parts_id = m_parts_id;
        melist.m_data_id = m_data_id;

        // 何も設定されていなければ単純コピー
        if (stack == null)
        {
            melist.m_name = m_name;
            melist.m_filename = m_filename;
            melist.m_EventList = m_EventList;
        }
        else
        {
            melist.m_name = m_name;
            melist.m_filename = m_filename;
            melist.m_EventList = null;

            // スタックに空きメモリが確保されている場合は新規にコピー
            for (CList<CMotionEvent> mel = m_EventList; mel; mel = mel.GetNext())
            {
                CMotionEvent mv = mel.GetData();
                // Passing the event's own class id means the class check in AddEvent keeps mv as
                // the source.
                melist.AddEvent(stack, mv.GetClassID(), mv);
            }
        }

    }

    /* クラス毎に切り分けて作る */
    public CMotionEvent AddEvent(mgCStack stack, int class_id, CMotionEvent src_event = null)
    {
        CMotionEvent ret_ptr = null;

        if (src_event != null && src_event.GetClassID() != class_id)
        {
            src_event = null;
        }

        switch ((mevCID)class_id)
        {

            case mevCID.mevCID_SE:
                ret_ptr = mg_memory.mg_new<CMEventSE>(stack);
                if (src_event != null && ret_ptr != null)
                {
                    ((CMEventSE)src_event).Copy((CMEventSE)ret_ptr);
                }
                break;

            case mevCID.mevCID_FOOTSE:
                ret_ptr = mg_memory.mg_new<CMEventFootSE>(stack);
                if (src_event != null && ret_ptr != null)
                {
                    ((CMEventFootSE)src_event).Copy((CMEventFootSE)ret_ptr);
                }
                break;

            case mevCID.mevCID_TEXA:
                ret_ptr = mg_memory.mg_new<CMEventTexAnime>(stack);
                if (src_event != null && ret_ptr != null)
                {
                    ((CMEventTexAnime)src_event).Copy((CMEventTexAnime)ret_ptr);
                }
                break;

            case mevCID.mevCID_EFFECT:
                ret_ptr = mg_memory.mg_new<CMEventEffect>(stack);
                if (src_event != null && ret_ptr != null)
                {
                    ((CMEventEffect)src_event).Copy((CMEventEffect)ret_ptr);
                }
                break;
        }

        if (ret_ptr != null)
        {
            AddEvent(stack, ret_ptr);
        }

        return ret_ptr;
    }

    public void RemoveEvent(CMotionEvent _event)
    {
        CList<CMotionEvent> mel;

        // Matches by reference; only the first node holding _event is removed.
        for (mel = m_EventList; mel; mel = mel.GetNext())
        {
            if (mel.GetData() == _event)
            {
                break;
            }
        }

        if (mel != null)
        {
            // The value returned by Remove is kept as the new head, so removing the first node
            // moves the head.
            m_EventList = mel.Remove();
        }
    }

    public int OutputTxt()
    {
        return 0;
    }

    /* メンバ取得処理 */
    public void GetStart()
    {
        w_NowGetEvent = m_EventList;
    }

    public void GetEnd()
    {
        w_NowGetEvent = null;
    }

    /// <summary>
    /// Returns the current event and advances. Returns null once past the end, or when GetStart was
    /// not called first.
    /// </summary>
    public CMotionEvent Get()
    {
        if (w_NowGetEvent == null)
        {
            return null;
        }

        CMotionEvent ret_me = w_NowGetEvent.GetData();
        w_NowGetEvent = w_NowGetEvent.GetNext();

        return ret_me;
    }

    public int GetNum()
    {
        if (!m_EventList)
        {
            return 0;
        }

        return m_EventList.GetNum();
    }

    /// <summary>
    /// Zero-based: with three events, idx 2 gives the third, and a negative or too large idx gives
    /// null.
    /// </summary>
    public CMotionEvent GetFromIdx(int idx)
    {
        CList<CMotionEvent> mel = m_EventList;
        int i = 0;

        while (mel)
        {
            if (i == idx)
            {
                return mel.GetData();
            }

            mel = mel.GetNext();
            i++;
        }

        return null;
    }
};
