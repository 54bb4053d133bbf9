/*
 * Base map panel whose hooks do nothing by default: OnUpdate reports None and IsThereCloseButton
 * reports true, so a subclass changes only what it overrides. Unity's OnDestroy is routed into the
 * overridable OnDestroyInner.
 */
using UnityEngine;

public class GUIMapDetailBase : MonoBehaviour
{
    //------------------------------------------
	//	Variable
	//------------------------------------------

    public const int FADE_FRAME_COUNT = 8;

	//------------------------------------------
	//	Function
	//------------------------------------------

    #region MonoBehaviour Function

    void OnDestroy()
    {
        OnDestroyInner();
    }

    protected virtual void OnDestroyInner()
    {
    }

    #endregion // MonoBehaviour Function

    public virtual void OnInit(GUIMapWindow mapTopWindow, FieldCloseButtonWindow closeBtn)
    {

    }

    public virtual GUIMapUpdateRetCmd OnUpdate()
    {
        return GUIMapUpdateRetCmd.None;
    }

    public virtual void OnClose()
    {

    }

    public virtual void OnSwitchIconVisible()
    {

    }

    public virtual void OnPlusMinus()
    {

    }

    public virtual bool IsThereCloseButton()
    {
        return true;
    }
}
