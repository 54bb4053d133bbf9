/*
 * Keeps one CMessage per UILabel. Each message is driven by a UILabelMessageControl that writes
 * into that label, with replace tags off and the common message table as its buffer. Text is set
 * by message number or by literal string, and each label keeps its number in messageId so that
 * SetTextAuto can apply it again later. StepMessage and DrawMessage advance and draw every entry
 * on each update.
 */
using Debug = cpp.Debug;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LabelMsgDictionary {

	private Dictionary<UILabel, CMessage> _dictionary;
	public LabelMsgDictionary() {
		_dictionary = new Dictionary<UILabel, CMessage>();
	}
	/// <summary>
	/// A label that is already present gets its existing message back, so a second call does not
	/// create a second control.
	/// </summary>
	public CMessage AddLabel(UILabel label) {
		if (Contain(label)) {
			return _dictionary[label];
		}
		UILabelMessageControl messageControl = new UILabelMessageControl();
		messageControl.TargetLabel = label;
		messageControl.SetUseReplaceTag(false);
		var message = new CMessage(messageControl);
		message.SetBuff(MessageManager.GetCommonMsg());
		_dictionary.Add(label, message);
		return message;
	}
	public void Remove(UILabel label) {
		_dictionary.Remove(label);
	}
	public void Clear() {
		_dictionary.Clear();
	}
	public bool Contain(UILabel label) {
		return _dictionary.ContainsKey(label);
	}
	//取得_
	public CMessage GetMessage(UILabel label) {
		Debug.AssertMsg(Contain(label), "label not found: {0}", label.name);
		return _dictionary[label];
	}
	//メッセージ番号を指定して文字をセットする_
	public void SetText(UILabel label, int msgNo) {
		Debug.AssertMsg(Contain(label), "label not found: {0}", label.name);
		// Stored before the text is built so that SetTextAuto can rebuild this label from the same
		// number.
		label.messageId = msgNo;
		try {
			_dictionary[label].MakeMesWin(msgNo);
		}catch(ScriptAssertException e) {
			Debug.LogWarning(e.Message);
		}
	}
	//文字列を指定して文字をセットする_
	public void SetText(UILabel label, string str) {
		Debug.AssertMsg(Contain(label), "label not found: {0}", label.name);
		// -1 marks literal text, which SetTextAuto skips.
		label.messageId = -1;
		try {
			_dictionary[label].MakeMesWin(str);
		}catch(ScriptAssertException e) {
			Debug.LogWarning(e.Message);
		}
	}
	//メッセージ番号が設定されているものはその番号から自動でセットする_
	public void SetTextAuto() {
		foreach(UILabel label in _dictionary.Keys) {
			SetTextAuto(label);
		}
	}
	public void SetTextAuto(UILabel label) {
		Debug.AssertMsg(Contain(label), "label not found: {0}", label.name);
		// While this debug flag is set, auto-setting does nothing for any label.
		if (DebugDefs.UI_UNUSED_AUTOSET_BY_MSGNO) {
			//使用頻度ほとんどないので、安全のため停止中_
			return;
		}
		if (label.messageId < 0) {
			return;
		}
		SetText(label, label.messageId);
	}

	public IEnumerable<UILabel> EnumLabels() {
		foreach(var label in _dictionary.Keys) {
			yield return label;
		}
	}
	
	//設定系_
	public void SetUseReplaceTag(UILabel label, bool on) {
		Debug.AssertMsg(Contain(label), "label not found: {0}", label.name);
		// The cast holds because AddLabel is the only path that adds entries, and it always wraps
		// a UILabelMessageControl.
		UILabelMessageControl message = (UILabelMessageControl)_dictionary[label].Control;
		message.SetUseReplaceTag(on);
	}

	//更新_
	public void	StepMessage() {
		foreach(CMessage m in _dictionary.Values) {
			m.Step();
		}
	}
	public void DrawMessage() {
		foreach(CMessage m in _dictionary.Values) {
			m.Draw();
		}
	}
}
