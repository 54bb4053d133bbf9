/// <summary>
/// Holds one event tied to a motion key. SetRate and SetRate2 turn a 0–1 rate into key positions
/// through Rate2Key, so SetMotionKey (which calls Update) must run before the rates mean anything.
/// Each frame ExecMotionEvent compares the current and previous key. A one-shot event calls
/// ExecEvent when playback crosses m_Key. A continuation event (m_Rate2 &gt;= 0) calls
/// ExecLoopEvent while inside [m_Key, m_Key2] and ExecLoopOffEvent outside it. A forever event
/// calls ExecLoopEvent on every call. All handlers go to m_pEvent, which is set from outside.
/// </summary>
public class CMotionEvent : CppClass
{
    public MotionEvent m_pEvent;
    public string m_name;
    /* 開始キー */
    public float m_Key;
    /* 終了キー */
    public float m_Key2;
    public bool m_blForever;
    public MOTION_KEY m_pMotionKey;
    public int m_stop_flag;
    /* ワークのレート */
    public float m_Rate;

    public float m_Rate2;

    public CMotionEvent()
    {
        m_pEvent = null;
        m_name = string.Empty;
        m_Key = m_Key2 = 0.0f;
        m_pMotionKey = null;
        // A negative m_Rate2 marks the event as one-shot, since CntinuationEvent only tests its
        // sign.
        m_Rate = -1.0f;
        m_Rate2 = -1.0f;
        m_stop_flag = 0;
        m_blForever = false;
    }

    public void SetName(string name)
    {
        m_name = name;
    }

    public string GetName()
    {
        return m_name;
    }

    public void SetRate(float rate)
    {
        // Clamps into [0,1] before the key is derived, so 1.5 stores 1.0 and -0.3 stores 0.0.
        rate = mevent.LimitRate(rate);

        m_Key = Rate2Key(rate);
        m_Rate = rate;
    }

    public void SetRate2(float rate2)
    {
        // Only the top is clamped. A negative value is kept, so the event stays one-shot, and
        // Rate2Key extrapolates m_Key2 to before the start key.
        if (rate2 >= 1.0f)
        {
            rate2 = 1.0f;
        }

        m_Key2 = Rate2Key(rate2);
        m_Rate2 = rate2;
    }

    public float GetRate()
    {
        return m_Rate;
    }

    public float GetRate2()
    {
        return m_Rate2;
    }

    /// <summary>
    /// Returns 0 when there is no handler, no motion key, or a one-shot event that is off or did
    /// not move. Otherwise it returns 1, even for a one-shot event that did not hit m_Key this
    /// frame.
    /// </summary>
    public int ExecMotionEvent(MOTION_KEY mkey, float now_key, float old_key, int off_event)
    {
        if (m_pEvent == null)
        {
            return 0;
        }

        if (m_stop_flag != 0)
        {
            // Because it is set before the motion-key test, a stopped event stays off even when
            // mkey matches.
            off_event = 1;
        }

        // Forever events skip every key and range test, and also the off flag.
        if (m_blForever)
        {
            m_pEvent.ExecLoopEvent(this);
            return 1;
        }

        if (m_pMotionKey == null)
        {
            return 0;
        }

        // A different motion key turns the event off. Otherwise the off flag from the caller or
        // m_stop_flag is kept, reduced to 0 or 1.
        if (mkey != m_pMotionKey)
        {
            off_event = 1;
        }
        else
        {
            off_event = (off_event != 0) ? 1 : 0;
        }

        // Outside the motion's own key range the event counts as off.
        if (now_key < m_pMotionKey.start_key)
        {
            off_event = 1;
        }
        if (now_key > m_pMotionKey.end_key)
        {
            off_event = 1;
        }

        if ((!CntinuationEvent()) && (!m_blForever))
        {
            /* 通常の瞬間モード */

            if (off_event != 0)
            {
                return 0;
            }

            // No movement means no crossing, so nothing fires.
            if (now_key == old_key)
            {
                return 0;
            }

            int hit_f = 0;
            if (now_key > old_key)
            {
                // Forward play fires when m_Key lies in [old_key, now_key). With old 10, now 12:
                // m_Key 11 fires, and m_Key 12 waits for the next frame.
                if (m_Key < now_key && m_Key >= old_key)
                {
                    hit_f = 1;
                }
            }
            else
            {
                // Going backward is treated as a wrap past the end. With old 58, now 2: m_Key 1 or
                // 59 fires, and m_Key 30 does not.
                if (m_Key <= now_key)
                {
                    hit_f = 1;
                }
                else if (m_Key >= old_key)
                {
                    hit_f = 1;
                }
            }
            if (hit_f == 1)
            {
                m_pEvent.ExecEvent(this);
            }
        }
        else
        {
            /* 時間指定 */

            if (off_event == 0)
            {
                off_event = 1;
                // A normal window is inclusive at both ends. Otherwise the window wraps: with
                // m_Key 50 and m_Key2 10, now 55 or 5 is on and now 30 is off.
                if (m_Key < m_Key2)
                {
                    if (m_Key <= now_key && m_Key2 >= now_key)
                    {
                        off_event = 0;
                    }
                }
                else
                {
                    if (m_Key <= now_key)
                    {
                        off_event = 0;
                    }
                    if (m_Key2 >= now_key)
                    {
                        off_event = 0;
                    }
                }
            }
            // The off handler runs on every call while off, not only on the transition.
            if (off_event == 1)
            {
                m_pEvent.ExecLoopOffEvent(this);
            }
            else
            {
                m_pEvent.ExecLoopEvent(this);
            }
        }

        return 1;
    }

    public int ResetMotionEvent()
    {
        if (!m_pMotionKey)
        {
            return 0;
        }

        if (m_pEvent == null)
        {
            return 0;
        }

        // Sends the off callback unconditionally, so a looping handler can stop regardless of the
        // current key.
        m_pEvent.ExecLoopOffEvent(this);
        return 1;
    }

    public int ExecDeleteEvent(){
      	if (m_pEvent == null)
      	{
            return 0;
      	}

      	m_pEvent.ExecDeleteEvent(this);
      	return 1;
    }

    /* クラス毎に違う部分の処理 */
    public virtual int GetClassID()
    {
        return 0;
    }

    public virtual string GetTypeStr()
    {
        return string.Empty;
    }

    public void Update()
    {
        // Re-derives both keys from the stored rates after the motion key changes. A default
        // m_Rate of -1 is clamped here and becomes 0.
        SetRate(m_Rate);
        SetRate2(m_Rate2);
    }

    public bool CntinuationEvent()
    {
        return (m_Rate2 >= 0.0f);
    }

    public void SetCntinuationEvent()
    {
        if (!CntinuationEvent())
        {
            m_Rate2 = 1.0f;
        }
    }

    public void ResetCntinuationEvent()
    {
        if (CntinuationEvent())
        {
            m_Rate2 = -1.0f;
        }
    }

    public string GetMotionName()
    {
        if (!m_pMotionKey)
        {
            return null;
        }

        return m_pMotionKey.name;
    }

    /// <summary>
    /// Writes this event's fields into mev. m_stop_flag is not copied, and the handler object is
    /// shared, not duplicated.
    /// </summary>
    public void Copy(CMotionEvent mev, mgCStack stack = null)
    {
        mev.m_pEvent = m_pEvent;
        mev.m_Key = m_Key;
        mev.m_Key2 = m_Key2;
        mev.m_pMotionKey = m_pMotionKey;
        mev.m_Rate = m_Rate;
        mev.m_Rate2 = m_Rate2;
        mev.m_blForever = m_blForever;

        if (!stack)
        {
            mev.m_name = m_name;
        }
        else
        {
            mev.m_name = m_name;
        }
    }

    public void SetMotionKey(MOTION_KEY mk)
    {
        m_pMotionKey = mk;
        Update();
    }

    /// <summary>
    /// Linear map start_key + rate*(end_key-start_key). A result with a fractional part over 0.0001
    /// gets 0.001 added, e.g. start 0, end 10, rate 0.25 gives 2.5 then 2.501. Without a motion key
    /// it returns 0.
    /// </summary>
    protected float Rate2Key(float rate)
    {
        if (!m_pMotionKey)
        {
            return 0;
        }

        float over_key = rate * (m_pMotionKey.end_key - m_pMotionKey.start_key);
        float ret_key = m_pMotionKey.start_key + over_key;
        if (mg_calc.mgAbs(ret_key - (int)ret_key) > 0.0001f)
        {
          ret_key += 0.001f;
        }

        return ret_key;
    }
};
