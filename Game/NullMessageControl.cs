/*
 * Do-nothing IMessageControl: setters are ignored, and it reports an open window with all text
 * drawn, no pages and empty text.
 */
using UnityEngine;

public class NullMessageControl : IMessageControl {
    public int NowPage { get; set; }

    public int DrawCount { get; set; }

    public CMessage Owner { get; set; }

    public bool IsOpened() {
        return true;
    }

    public void Close() { }

    public void Reset() { }

    public void SetDrawType(MessageControlDefs.DrawType type) { }

    public void SetPos(Vector3 pos) { }

    public void SetScale(Vector3 scale) { }

    public Vector3 GetSize() { return Vector3.zero; }

    public void SetLabelPosOfs(Vector2 ofs) { }

    public void SetDispFrame(bool disp) { }

    public bool IsDispFrame() { return false; }

    public float GetTextWidth(string text) { return 0.0f; }

    public bool AddPage(string msg) { return false; }

    public void GoNextPage() { }

    public int GetPageNum() { return 0; }

    public bool IsDrawFinished() { return true; }

    public string GetText() { return string.Empty; }

    public bool UseReplaceTag() { return false; }

    public bool UseBranchTag() { return false; }

    public bool HasNameTab() { return false; }


    public void SetCenteringLabel(bool sw2) { }

    public bool IsCenteringLabel() { return false; }
}
