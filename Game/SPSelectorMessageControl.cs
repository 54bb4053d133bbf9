/*
 * Base for selector controls that stand in for a CMessage's message control for a while. The
 * constructor keeps the control that was active before, Open records the owner and fills the
 * static Instance, and Close hands that earlier control back to the owner and empties Instance.
 * While Instance is set, MessageWindowControl.UpdateLastSelectButton reads the choice from it.
 */
using UnityEngine;

public abstract class SPSelectorMessageControl : IMessageControl {

  private static SPSelectorMessageControl _instance;
  
  public static SPSelectorMessageControl Instance {
    get {
      return _instance;
    }
    
    private set {
      _instance = value;
    }
  }
  
    private IMessageControl _beforeCtrl;
      
    protected SPSelectorMessageControl(IMessageControl beforeCtrl) {
    Debug.Assert(beforeCtrl != null);
      _beforeCtrl = beforeCtrl;
  }
  
  /// <summary>
  /// Asserts that no other selector is open, because Instance holds only one.
  /// </summary>
  public virtual void Open(string[] msgs, CMessage owner) {
      Debug.Assert(Instance == null);
      
      Owner = owner;
      
      Instance = this;
  }
  
  /// <summary>
  /// Returns -1 when a subclass does not override it, the same value as
  /// MessageWindowControl.INVALID_SELECT_BUTTON.
  /// </summary>
  public virtual int GetSelectIndex() {
    return -1;
    }
    
    public int NowPage { get; set; }

    public int DrawCount { get; set; }

    public CMessage Owner { get; set; }

    /// <summary>
    /// Open while an owner is recorded, which Close clears.
    /// </summary>
    public bool IsOpened() {
        return (Owner != null);
  }
  
  /// <summary>
  /// The owner is restored only once; calling again just clears Instance.
  /// </summary>
  public void Close() {
      if (Owner != null) {
          Owner.SetControl( _beforeCtrl );
          Owner = null;
      }
      Instance = null; // virtualにしない代わりに、これ呼ぶこと！！
  }

    public void Reset() { }

    public void SetDrawType(MessageControlDefs.DrawType type) { }

    public void SetPos(Vector3 pos) { }

    public void SetScale(Vector3 scale) { }

    public Vector3 GetSize() { return Vector3.zero; }

    public void SetLabelPosOfs(Vector2 ofs) { }

    public void SetDispFrame(bool disp) { }

    public bool IsDispFrame() { return true; }

    public float GetTextWidth(string text) { return 0.0f; }

    public bool AddPage(string msg) { return false; }

    public void GoNextPage() { }

    public int GetPageNum() { return 0; }

    public bool IsDrawFinished() { return true; }

    public string GetText() { return string.Empty; }

    public bool UseReplaceTag() { return true; }

    public bool UseBranchTag() { return false; }

    public bool HasNameTab() { return false; }


    public void SetCenteringLabel(bool sw2) { }

    public bool IsCenteringLabel() { return false; }
}
