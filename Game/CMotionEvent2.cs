/// <summary>
/// Defines the four concrete event kinds: sound, footstep sound, texture animation and effect. Each
/// returns its own class id and type string, which the list's AddEvent and the manager's
/// UpdateMotionEvent switch on to build events and bind handlers. Each adds payload fields, filled
/// by the loader tags in me_mngr. Its Copy runs the base Copy first and then copies that payload.
/// </summary>
public class CMEventSE : CMotionEvent
{
    /// <summary>
    /// Port names must be shorter than this to be taken by CopyPortName.
    /// </summary>
    public const int PORT_LEN = 8;
    public int m_SeID;
    public int m_VoiceID;
    public string m_PortName;

    public CMEventSE()
    {
        m_SeID = 0;
        m_PortName = string.Empty;
        // m_VoiceID starts at -1 and is not carried over by Copy.
        m_VoiceID = -1;
    }

    public void CopyPortName(string name)
    {
        // A null name, or one of PORT_LEN or more characters, is ignored and the previous port
        // name is kept.
        if (name != null)
        {
            if (name.Length < PORT_LEN)
            {
                Conversion.strcpy(out m_PortName, name);
            }
        }
    }

    public override int GetClassID()
    {
        return ((int)mevCID.mevCID_SE);
    }

    public override string GetTypeStr()
    {
        return (mevent.mevET_STR_SE);
    }

    /// <summary>
    /// Only m_SeID and the port name are added on top of the base fields; the port name still has
    /// to pass the length check.
    /// </summary>
    public void Copy(CMEventSE mev, mgCStack stack = null)
    {
        base.Copy(mev, stack);
        mev.m_SeID = m_SeID;
        mev.CopyPortName(m_PortName);
    }
};

public class CMEventFootSE : CMotionEvent
{
    public int m_SeOffset;
    public int m_FootSeID;

    public CMEventFootSE()
    {
        m_SeOffset = 0;
        // -1 remains unless the FOOT_SE tag supplies a second argument.
        m_FootSeID = -1;
    }

    public override int GetClassID()
    {
        return ((int)mevCID.mevCID_FOOTSE);
    }

    public override string GetTypeStr()
    {
        return (mevent.mevET_STR_FOOT);
    }

    public void Copy(CMEventFootSE mev, mgCStack stack = null)
    {
        base.Copy(mev, stack);
        mev.m_SeOffset = m_SeOffset;
        mev.m_FootSeID = m_FootSeID;
    }
}

public class CMEventTexAnime : CMotionEvent
{
    public string m_TexAnimeName;

    public bool m_OnOffFlag;
    /* 処理を実行したのかを保持しておくフラグ */
    public bool m_ExecFlag;

    // 普通の作り
    public CMEventTexAnime()
    {
        m_TexAnimeName = null;
        // Both flags start true. Copy carries m_OnOffFlag and the name but not m_ExecFlag.
        m_OnOffFlag = true;
        m_ExecFlag = true;
    }

    public override int GetClassID()
    {
        return ((int)mevCID.mevCID_TEXA);
    }

    public override string GetTypeStr()
    {
        return (mevent.mevET_STR_TEXA);
    }

    public void Copy(CMEventTexAnime mev, mgCStack stack = null)
    {
        base.Copy(mev, stack);
        mev.m_OnOffFlag = m_OnOffFlag;
        if (!stack)
        {
            mev.m_TexAnimeName = m_TexAnimeName;
        }
        else
        {
            mev.m_TexAnimeName = m_TexAnimeName;
        }
    }
}

public class CMEventEffect : CMotionEvent
{
    // エフェクト名
    protected string m_EffName;
    // ボーンを非表示にするメッシュ名
    protected string m_FrameName;

    // エフェクトのハンドルはここ
    public Handle m_hEffect;

    // 旧エフェクトの機能(mml等で指定出来るようにしました)
    public bool m_blScaleOff;
    public bool m_blRotOff;

    public CMEventEffect()
    {
        m_EffName = null;
        m_FrameName = null;
        // Each event gets its own effect handle, created in the null state. Copy does not transfer
        // the handle or the two Off flags.
        m_hEffect = new Handle(Handle.HANDLE_TYPE.EFFECT);
        m_hEffect.Null();

        m_blScaleOff = m_blRotOff = false;
    }

    // エフェクト名
    public string GetEffectName()
    {
        return m_EffName;
    }

    public void SetEffectName(string name)
    {
        m_EffName = name;
    }

    // 非表示メッシュ名
    public string GetFrameName()
    {
        return m_FrameName;
    }

    public void SetFrameName(string name)
    {
        m_FrameName = name;
    }

    // あれこれ
    public override int GetClassID()
    {
        return ((int)mevCID.mevCID_EFFECT);
    }

    public override string GetTypeStr()
    {
        return (mevent.mevET_STR_EFF);
    }

    // copy
    public void Copy(CMEventEffect mev, mgCStack stack = null)
    {
        base.Copy(mev, stack);
        if (stack == null)
        {
            mev.m_EffName = m_EffName;
            mev.m_FrameName = m_FrameName;
        }
        else
        {
            mev.m_EffName = m_EffName;
            mev.m_FrameName = m_FrameName;
        }
    }
};
