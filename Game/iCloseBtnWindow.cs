/*
 * Shows a close button that also answers the device back button. Open enables the collider and, on
 * success, pushes this window onto UICamera's interface stack. PressCloseBtn records Close in
 * dataBtn, disables the collider and locks input under the class's full name. A successful Close
 * pops the interface and releases that same lock.
 */
using UnityEngine;

// 閉じるボタンウインドウ
public class iCloseBtnWindow : ShopCmnBtnWindow, IControlPhysicalButton, IPhysicalBackButton
{
    public iCloseBtnWindow()
    {
    }

    // 開く
    public override bool Open( int move_no = 0 )
    {
        bool sts = base.Open( move_no );
        EnableObjectCollider(this.gameObject, true);
        if ( sts == true )
        {
            InitPhysicalButtonManager();
        }
        return sts;
    }
    // 閉じる
    public override bool Close( int move_no = 0 )
    {
        bool sts = base.Close( move_no );
        EnableObjectCollider(this.gameObject, false);
        if ( sts == true )
        {
            TermPhysicalButtonManager();
            UICamera.UnlockInput( this.GetType().FullName );
        }
        return sts;
    }

    // 閉じるボタン押した
    public void PressCloseBtn()
    {
        this.dataBtn = nameShop.ePressCmnBtn.Close;
        EnableObjectCollider(this.gameObject, false);
        UICamera.LockInput( this.GetType().FullName );
    }

    #region IControlPhysicalButton

    public void OnClickPhysicalBackButton()
    {
        UIDebug.Log("Press Physical BackButton.");
        // The back button takes the same path as a tap on the close button.
        this.PressCloseBtn();
    }

    public bool CanOpenQuitDialog() { return false; }
    
    private void InitPhysicalButtonManager()
    {
        UICamera.PushInterface( this );
    }

    private void TermPhysicalButtonManager()
    {
        UICamera.PopInterface( this );
    }

    #endregion IControlPhysicalButton

}
