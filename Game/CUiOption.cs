/*
 * Stores two serializable UI settings, control panel and virtual pad size, which can be reset to
 * defaults or copied into another instance.
 */
using System;

[Serializable]
public class CUiOption
{
    private int m_controlPanel;
    private int m_virtualPadSize;

    public CUiOption()
    {
        Initialize();
    }

    public int ControlPanel
    {
        get
        {
            return m_controlPanel;
        }
        set
        {
            m_controlPanel = value;
        }
    }

    public int PadSize
    {
        get
        {
            return m_virtualPadSize;
        }
        set
        {
            m_virtualPadSize = value;
        }
    }

    /// <summary>
    /// Defaults are control panel 1 and pad size 0; the constructor calls this.
    /// </summary>
    public void Initialize()
    {
        m_controlPanel = 1;
        m_virtualPadSize = 0;
    }

    /// <summary>
    /// Overwrites both values in other, which must not be null.
    /// </summary>
    public void CopyTo(CUiOption other)
    {
        other.ControlPanel = this.ControlPanel;
        other.PadSize = this.PadSize;
    }
}
