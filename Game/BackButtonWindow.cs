/*
 * Runs a delay-loaded back-button window. Start loads it and yields each frame until IsLoaded.
 * PostCreate binds the window's UIButtonInvoke to WhenClick and requests the window hidden.
 * MoveWindow and MoveWindowImmediate then show or hide it, with _isDisp mirroring the last state
 * applied. A click runs whatever delegate SetClickDelegate stored last.
 */
using UnityEngine;
using System.Collections;

public class BackButtonWindow : GUIDelayWindow
{

    //============================================================
    public delegate void ClickDelegate();

    //============================================================
    private bool _isDisp = false;
    /// <summary>
    /// Only one handler is held: SetClickDelegate replaces the previous one, and null makes clicks
    /// do nothing.
    /// </summary>
    private ClickDelegate _clickMethod = null;


    //////////////////////////////////////////////////////////////////////////
    override protected IEnumerator Start()
    {
        Load();

        while (!IsLoaded)
        {
            yield return 0;
        }
    }

    override protected void PostCreate ()
	{
		base.PostCreate ();
		UIButtonInvoke invoke = windowInstance.gameObject.GetComponent<UIButtonInvoke>();
		Debug.Assert(invoke != null);
		// The string must match the name of the private WhenClick method below, since the invoke
		// is bound by name.
		UIButtonInvoke.SetInvokeParameter(invoke,this,"WhenClick",0);
         MoveWindowImmediate(false);
    }

    /// <summary>
    /// 表示/非表示を切り替える
    /// </summary>
    override public void MoveWindow(bool sw)
    {
        // A request for the state already recorded returns without touching the base window, so
        // repeated show or hide calls do not start the move again.
        if (sw == _isDisp)
        {
            return;
        }
        base.MoveWindow(sw);
        _isDisp = sw;
    }

    /// <summary>
    /// 表示/非表示を切り替える
    /// </summary>
    override public void MoveWindowImmediate(bool sw)
    {
        if (sw == _isDisp)
        {
            return;
        }
        base.MoveWindowImmediate(sw);
        _isDisp = sw;
    }

    /// <summary>
    /// 表示中ならtrue
    /// </summary>
    public bool IsDisp()
    {
        return _isDisp;
    }

    public void SetClickDelegate(ClickDelegate method)
    {
        _clickMethod = method;
    }

    //////////////////////////////////////////////////////////////////////////
    private void WhenClick()
    {
        if(_clickMethod != null){
            _clickMethod();
        }
    }
}
