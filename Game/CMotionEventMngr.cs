/// <summary>
/// Keeps a chain of event lists. LoadData runs a script through the me_mngr tag callbacks, which
/// create lists via Add and fill them with events. UpdateMotionEvent must then run to bind each
/// event's handler by class; until it does, events with a null m_pEvent do nothing. Per frame,
/// ExecMotionEvent forwards the playhead to the lists of one parts id.
/// </summary>
public class CMotionEventMngr
{
    protected CList<CMotionEventList> m_List;

    public CList<CMotionEventList> w_pget;

    public CMotionEventMngr()
    {
        InitMngr();
    }

    /// <summary>
    /// For parts 2 and data 5: lists of parts 3 are skipped, list (2,5) runs normally, and list
    /// (2,7) runs with the off flag. There one-shot events stay silent and continuation events get
    /// the off callback, while forever events still run their loop callback.
    /// </summary>
    public int ExecMotionEvent(int parts_id, int data_id, MOTION_KEY mkey, float now_key, float old_key)
    {
        CList<CMotionEventList> melist = m_List;

        int ret_code = 0;

        for (; melist; melist = melist.GetNext())
        {
            CMotionEventList l = melist.pGetData();

            if (l.GetPartsID() != parts_id)
            {
                continue;
            }

            int loff_flag = 0;

            if (l.GetDataID() != data_id)
            {
                loff_flag = 1;
            }

            ret_code += l.ExecMotionEvent(mkey, now_key, old_key, loff_flag);
        }

        return ret_code;
    }
    
	public int ResetMotionEvent()
    {
        CList<CMotionEventList> melist = m_List;

        int ret_code = 0;

        for (; melist; melist = melist.GetNext())
        {
            CMotionEventList l = melist.pGetData();

            ret_code += l.ResetMotionEvent();
        }
        return ret_code;
    }
	
	public int ExecDeleteEvent()
    {
        CList<CMotionEventList> melist = m_List;

        int ret_code = 0;

        for (; melist; melist = melist.GetNext())
        {
            CMotionEventList l = melist.pGetData();

            ret_code += l.ExecDeleteEvent();
        }
        return ret_code;	
    }

    /// <summary>
    /// Allocates a new list from the stack and appends it. The caller gets the list itself, not its
    /// node.
    /// </summary>
    public CMotionEventList Add(mgCStack stack)
    {
        CList<CMotionEventList> tmp_list = new CList<CMotionEventList>();
        tmp_list.SetData(mg_memory.mg_new<CMotionEventList>(stack));
        if (!tmp_list)
        {
            return null;
        }

        if (m_List)
        {
            m_List.AddLast(tmp_list);
        }
        else
        {
            m_List = tmp_list;
        }

        return tmp_list.pGetData();
    }

    /// <summary>
    /// Every list with this data id is removed, whatever its parts id.
    /// </summary>
    public void DeleteList(int data_id)
    {
        {
            CList<CMotionEventList> remem;
            for (CList<CMotionEventList> melist = m_List; melist; melist = remem)
            {
                // The next node is read before Remove unlinks the current one, so the walk can
                // continue.
                remem = melist.GetNext();

                CMotionEventList tmp = melist.pGetData();

                if (tmp.GetDataID() == data_id)
                {
                    m_List = melist.Remove();
                }
            }
        }
    }

    /// <summary>
    /// Returns -1 when the stack or text is missing, the text size is 0, there is no motion
    /// manager, or no motion data exists for the parts/data pair. Otherwise it returns 0 whatever
    /// the script does.
    /// </summary>
    public int LoadData(LOAD_INFO load_info, string prefix = "")
    {
        if (!load_info.stack || !load_info.text_data || load_info.text_size == 0)
        {
            return -1;
        }
        if (!load_info.mtnman)
        {
            return -1;
        }

        CScriptInterpreter emmscp = new CScriptInterpreter();

        LOAD_PARAM lparam = new LOAD_PARAM();
        lparam.m_linfo = load_info;

        int parts_id = lparam.m_linfo.parts_id;
        int data_id = lparam.m_linfo.data_id;

        lparam.m_Stack = load_info.stack;
        lparam.m_Mngr = this;
        lparam.m_prefix = prefix;
        lparam.m_motion = load_info.mtnman.SearchMotionData(parts_id, data_id);
        if (!lparam.m_motion)
        {
            return -1;
        }

        // The tag table and lparam go to the interpreter, so every callback receives the same
        // LOAD_PARAM.
        emmscp.SetTag(me_mngr.tag, lparam);
        emmscp.SetScript(load_info.text_data, load_info.text_size);
        emmscp.Run();

        return 0;
    }

    public void UpdateMotionEvent(LOAD_INFO load_info)
    {
        GetStart();
        CMotionEventList melist;
        // Two cursors are nested: the manager's w_pget and each list's own. Each is cleared by its
        // GetEnd.
        while (melist = Get())
        {
            CMotionEvent mev;
            melist.GetStart();
            while (mev = melist.Get())
            {
                switch ((mevCID)mev.GetClassID())
                {
                    case mevCID.mevCID_SE:
                        mev.m_pEvent = load_info.SeEvent;
                        break;
                    case mevCID.mevCID_FOOTSE:
                        mev.m_pEvent = load_info.FootSeEvent;
                        break;
                    case mevCID.mevCID_TEXA:
                        mev.m_pEvent = load_info.TexAnimeEvent;
                        break;
                    case mevCID.mevCID_EFFECT:
                        mev.m_pEvent = load_info.EffectEvent;
                        break;
                    /* いずれでもないなら消しておく */
                    default:
                        mev.m_pEvent = null;
                        break;
                }
            }

            melist.GetEnd();
        }
        GetEnd();
    }

    /// <summary>
    /// InitMngr has an empty body. Without a stack, mem shares this chain. With a stack, deep
    /// copies are appended after any lists mem already holds.
    /// </summary>
    public void Copy(CMotionEventMngr mem, mgCStack stack = null)
    {
        mem.InitMngr();

        if (!stack)
        {
            mem.m_List = m_List;
        }
        else
        {
            for (CList<CMotionEventList> melist = m_List; melist; melist = melist.GetNext())
            {
                CMotionEventList src_list = melist.pGetData();
                CMotionEventList dst_list = mem.Add(stack);

                if (dst_list && src_list)
                {
                    src_list.Copy(dst_list, stack);
                }
            }
        }

    }
    public void InitMngr()
    {
    }

    public void GetStart()
    {
        w_pget = m_List;
    }

    public void GetEnd()
    {
        w_pget = null;
    }

    public CMotionEventList Get()
    {
        if (!w_pget)
        {
            return null;
        }

        CMotionEventList ret_me = w_pget.pGetData();
        w_pget = w_pget.GetNext();

        return ret_me;
    }

    public int GetListNum()
    {
        if (!m_List)
        {
            return 0;
        }

        return m_List.GetNum();
    }

    public CMotionEventList GetFromIdx(int idx)
    {
        int cnt = 0;
        CList<CMotionEventList> melist = m_List;
        while (melist)
        {
            if (cnt == idx)
            {
                return melist.pGetData();
            }

            melist = melist.GetNext();
            cnt++;
        }

        return null;
    }

    /// <summary>
    /// Inputs for LoadData, plus the four handler objects that UpdateMotionEvent assigns to events
    /// by class.
    /// </summary>
    public class LOAD_INFO{
        public int parts_id;
        public int data_id;
        public mgCStack stack;
        public CMotionManager mtnman;

        public string text_file_name;

        public BytePtr text_data;

        public int text_size;

        public MotionEvent SeEvent;
        public MotionEvent FootSeEvent;
        public MotionEvent TexAnimeEvent;
        public MotionEvent EffectEvent;

        public int del_debug_info;
    };

};
