/*
 * Adapts a UILabel to IMessageControl so that CMessage can write text straight into the label. The
 * whole text appears at once on a single page at most, and the frame, position, scale and
 * centering calls do nothing. Only the replace-tag and branch-tag switches carry state, and both
 * are on by default.
 */
using UnityEngine;

public class UILabelMessageControl : IMessageControl {

	public UILabelMessageControl() {
	}

	public UILabel TargetLabel {
		get;
		set;
	}

	public void	SetMessage(string msg) {
		Debug.Assert(TargetLabel != null);
		// One trailing newline is dropped, so "Yes\n" shows as "Yes". The length check keeps an
		// empty string from being indexed.
		if ((msg.Length >= 1) && (msg[msg.Length-1] == '\n')) {
			msg = msg.Substring(0, msg.Length-1);//改行で終わっていたらカットする_
		}
		TargetLabel.text = msg;
		// Counting every character as drawn matches IsDrawFinished always returning true.
		DrawCount = TargetLabel.text.Length;//最大の文字数に_
	}

	private bool _useReplaceTag = true;
	public void SetUseReplaceTag(bool use) {
		_useReplaceTag = use;
	}

	private bool _useBranchTag = true;
	public bool SetUseBranchTag(bool use) {
		// Returns the value just stored.
		return _useBranchTag = use;
	}
	
	//必須実装_
	public int NowPage {
		get;
		set;
	}
	public int DrawCount {
		get;
		set;
	}
	public CMessage Owner {
		get;
		set;
	}
	public bool IsOpened() {
		return true;
	}
	public void Close() {
	}
	public void Reset() {
	}
	public void SetDrawType(MessageControlDefs.DrawType type) {
	}
	public void SetPos(Vector3 pos) {
	}
	public void SetScale(Vector3 scale) {
	}
	public Vector3 GetSize() {
		return Vector3.zero;
	}
	public void SetLabelPosOfs(Vector2 ofs) {
	}
	public void SetDispFrame(bool disp) {
		
	}
	public bool IsDispFrame() {
		return false;
	}
	//拡張_
	public float GetTextWidth(string text) {
		return TextUtility.GetTextWidth(TargetLabel, text);
	}
	public bool AddPage(string msg) {
		return false;
	}
	public void GoNextPage() {
	}
	public int GetPageNum() {
		// Zero pages for empty text, otherwise one, since AddPage never adds a page.
		return string.IsNullOrEmpty(GetText()) ? 0 : 1;
	}
	public bool IsDrawFinished() {
		return true;
	}
	public string GetText() {
		return TargetLabel.text;
	}
	public bool UseReplaceTag() {
		return _useReplaceTag;
	}
	public bool UseBranchTag() {
		return _useBranchTag;
	}
	public bool HasNameTab() {
		return false;
	}
	#region センタリング
	public void SetCenteringLabel(bool sw2) { }
	public bool IsCenteringLabel() { return false; }
	#endregion
}
