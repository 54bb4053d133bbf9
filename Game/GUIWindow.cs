/*
 * Builds one window instance and keeps its labels' text in step. A subclass first creates the
 * instance, either as an empty GameObject or from a prefab; both paths place it under a parent
 * through AttachInstance. PostWindowCreate then wires the buttons to invokeInf, registers every
 * label of the PrefabTag, its nested child tags and its list items in the shared
 * LabelMsgDictionary, and fills their text. The create step must come first because
 * PostWindowCreate reads windowPrefabTag. While IsCreateWindow is true, each Update steps and
 * draws the label messages before the subclass's UpdateInner. Either destroy method drops the
 * instance, its tag and all label messages together.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of every window: holds the prefab file name, builds the window instance under
/// linkParentPoint, keeps the PrefabTag of the instance and one CMessage per label of it.
/// </summary>
public class GUIWindow : MonoBehaviour
{
	// プレハブのファイル名。空ならプロパティから生成する
	public string windowPrefabFilename = string.Empty;

	// ウインドウを生成する親
	public GameObject linkParentPoint;

	// ボタンの呼び出し先
	public ButtonInvokeInf[] invokeInf = new ButtonInvokeInf[0];

	// true: the instance's local transform is reset under its parent; false keeps the prefab root's
	public bool IgnoreRootTrs = true;

	/// <summary>
	/// Set by either create method and set to null by both destroy methods.
	/// </summary>
	public GameObject windowInstance;

	public PrefabTag windowPrefabTag;

	protected NGUIResource.LoadType LoadType = NGUIResource.LoadType.Resource;

	/// <summary>
	/// PostWindowCreate sets this to true and TweenFinished clears it after destroying. The destroy
	/// methods leave it unchanged.
	/// </summary>
	public bool IsCreateWindow { get; set; }

	/// <summary>
	/// Holds one message per registered label. It is emptied on destroy and in OnDestroyInner.
	/// </summary>
	private LabelMsgDictionary labelMsgDic = new LabelMsgDictionary();

	public LabelMsgDictionary LabelMsgDic
	{
		get { return labelMsgDic; }
	}

	/// <summary>
	/// A window without a prefab file has nothing to load, so it counts as loaded.
	/// </summary>
	public bool IsLoaded
	{
		get
		{
			string filename = GetRealWindowPrefabFilename();
			if (string.IsNullOrEmpty(filename))
			{
				return true;
			}
			// Reports not loaded while NGUIResource has no instance.
			return NGUIResource.Instance != null && NGUIResource.Instance.IsLoaded(filename);
		}
	}

	#region MonoBehaviour
	protected virtual void Awake()
	{
	}

	protected virtual IEnumerator Start()
	{
		return null;
	}

	private void Update()
	{
		// Messages are stepped and drawn only once the window has been created; UpdateInner runs
		// every frame either way.
		if (IsCreateWindow)
		{
			labelMsgDic.StepMessage();
			labelMsgDic.DrawMessage();
		}
		UpdateInner();
	}

	private void LateUpdate()
	{
		LateUpdateInner();
	}

	private void OnDestroy()
	{
		OnDestroyInner();
	}

	protected virtual void UpdateInner()
	{
	}

	protected virtual void LateUpdateInner()
	{
	}

	protected virtual void OnDestroyInner()
	{
		// Overrides should call base so the label messages are released.
		labelMsgDic.Clear();
	}
	#endregion

	#region virtual
	public virtual void Init()
	{
	}

	public virtual void Dispose()
	{
	}

	protected virtual void PreCreate()
	{
	}

	protected virtual void PostCreate()
	{
	}

	/// <summary>
	/// Points the prefab's buttons at invokeInf, one entry per button in order.
	/// </summary>
	protected virtual void SetInvoke(PrefabTag tag)
	{
		// Pairs buttons and entries by index up to the shorter array. With 3 buttons and 2
		// entries, only buttons 0 and 1 are set. A null button, entry or target is skipped without
		// shifting the later pairs.
		int count = Mathf.Min(tag.setInvokeList.Length, invokeInf.Length);
		for (int i = 0; i < count; i++)
		{
			if (tag.setInvokeList[i] != null && invokeInf[i] != null && invokeInf[i].target != null)
			{
				UIButtonInvoke.SetInvokeParameter(tag.setInvokeList[i], invokeInf[i].target, invokeInf[i].invoke, invokeInf[i].delaySecond);
			}
		}
	}

	// ボタンの並び buttons に invokeInf を先頭から割り当てる
	protected void SetInvoke(UIButtonInvoke[] buttons)
	{
		int count = Mathf.Min(buttons.Length, invokeInf.Length);
		for (int i = 0; i < count; i++)
		{
			SetInvokeButton(buttons[i], invokeInf[i]);
		}
	}

	// ボタン1つに呼び出し先を設定する
	protected void SetInvokeButton(UIButtonInvoke button, ButtonInvokeInf inf)
	{
		if (button != null && inf != null && inf.target != null)
		{
			UIButtonInvoke.SetInvokeParameter(button, inf.target, inf.invoke, inf.delaySecond);
		}
	}

	// ラベルの自動設定前に呼ばれる
	protected virtual void BeforeSetLabelTextAuto()
	{
	}

	public virtual void MoveWindow(bool sw)
	{
		// Only the first tween is played; a tag without tweens does nothing.
		if (windowPrefabTag != null && windowPrefabTag.tweenList.Length > 0)
		{
			windowPrefabTag.tweenList[0].Play(sw);
		}
	}

	public virtual void TweenFinished()
	{
		// Destroying clears the dictionary first, so the next Update no longer steps messages for
		// this instance.
		DestroyInstanceImmediate();
		IsCreateWindow = false;
	}
	#endregion

	#region create
	public string GetRealWindowPrefabFilename()
	{
		return windowPrefabFilename;
	}

	protected void CreateByWindowPrefabProperty()
	{
		// The empty object takes this component's GameObject name.
		windowInstance = new GameObject(name);
		AttachInstance(linkParentPoint);
		windowPrefabTag = windowInstance.AddComponent<PrefabTag>();
	}

	protected void CreateFormPrefab(GameObject parent, GameObject prefab)
	{
		// A PrefabTag is added when the prefab has none, so windowPrefabTag is non-null after
		// either create path.
		windowInstance = (GameObject)Object.Instantiate(prefab);
		AttachInstance(parent);
		windowPrefabTag = windowInstance.GetComponent<PrefabTag>();
		if (windowPrefabTag == null)
		{
			windowPrefabTag = windowInstance.AddComponent<PrefabTag>();
		}
	}

	private void AttachInstance(GameObject parent)
	{
		Transform trs = windowInstance.transform;
		// Assigning parent keeps the world pose and so rewrites the local values. The values saved
		// here are put back when IgnoreRootTrs is false, which keeps the prefab root's own offset
		// relative to the new parent.
		Vector3 pos = trs.localPosition;
		Quaternion rot = trs.localRotation;
		Vector3 scale = trs.localScale;
		if (parent != null)
		{
			trs.parent = parent.transform;
		}
		if (IgnoreRootTrs)
		{
			trs.localPosition = Vector3.zero;
			trs.localRotation = Quaternion.identity;
			trs.localScale = Vector3.one;
		}
		else
		{
			trs.localPosition = pos;
			trs.localRotation = rot;
			trs.localScale = scale;
		}
	}

	/// <summary>
	/// Registers the labels of the new instance, fills them from their message numbers, then
	/// calls PostCreate.
	/// </summary>
	protected void PostWindowCreate()
	{
		windowPrefabTag.SetCallParent(this);
		SetInvoke(windowPrefabTag);
		RegisterLabels(windowPrefabTag.textList);
		// Child tags are walked recursively; list item tags are read one level deep only.
		foreach (PrefabChildTag child in windowPrefabTag.prefabChildList)
		{
			RegisterChildLabels(child);
		}
		foreach (ListItemTag item in windowPrefabTag.listItemTagList)
		{
			if (item != null)
			{
				RegisterLabels(item.textList);
			}
		}
		// Set before BeforeSetLabelTextAuto and PostCreate run, so those hooks already see a
		// created window.
		IsCreateWindow = true;
		BeforeSetLabelTextAuto();
		labelMsgDic.SetTextAuto();
		PostCreate();
	}

	private void RegisterChildLabels(PrefabChildTag child)
	{
		if (child == null)
		{
			return;
		}
		RegisterLabels(child.textList);
		foreach (PrefabChildTag grandChild in child.prefabChildList)
		{
			RegisterChildLabels(grandChild);
		}
	}

	private void RegisterLabels(UILabel[] labels)
	{
		foreach (UILabel label in labels)
		{
			if (label != null)
			{
				labelMsgDic.AddLabel(label);
			}
		}
	}

	protected void DestroyInstanceDelay(float delay)
	{
		if (windowInstance != null)
		{
			Object.Destroy(windowInstance, delay);
		}
		// The fields are cleared at once even though the object stays in the scene until the delay
		// ends.
		windowInstance = null;
		windowPrefabTag = null;
		labelMsgDic.Clear();
	}

	protected void DestroyInstanceImmediate()
	{
		if (windowInstance != null)
		{
			Object.DestroyImmediate(windowInstance);
		}
		windowInstance = null;
		windowPrefabTag = null;
		labelMsgDic.Clear();
	}
	#endregion

	#region tween
	public void SetPrefabTagTweenWhinished(int index, GameObject target, string method)
	{
		// index must be within tweenList; a null tween at that index is ignored.
		SetTweenFinished(windowPrefabTag.tweenList[index], target, method);
	}

	public static void SetTweenFinished(UITweener tween, GameObject target, string method)
	{
		if (tween == null)
		{
			return;
		}
		tween.eventReceiver = target;
		tween.callWhenFinished = method;
	}

	/// <summary>
	/// Calls every entry of invokeInf, as the window's end notification.
	/// </summary>
	protected void SendEndInvoke()
	{
		foreach (ButtonInvokeInf inf in invokeInf)
		{
			// Unlike SetInvoke, an entry with no method name is skipped here.
			if (inf == null || inf.target == null || string.IsNullOrEmpty(inf.invoke))
			{
				continue;
			}
			// A delay of exactly 0 sends the call immediately. Any other value, for example 0.5,
			// schedules it that many seconds later through Invoke.
			if (inf.delaySecond == 0f)
			{
				inf.target.SendMessage(inf.invoke);
			}
			else
			{
				inf.target.Invoke(inf.invoke, inf.delaySecond);
			}
		}
	}
	#endregion

	#region label
	/// <summary>
	/// Every label setter calls this first, so the label is registered before its message is used.
	/// </summary>
	private CMessage LabelMessage(UILabel label)
	{
		return labelMsgDic.AddLabel(label);
	}

	public void SetLabelText(UILabel label, int msgNo)
	{
		LabelMessage(label);
		labelMsgDic.SetText(label, msgNo);
	}

	/// <summary>
	/// update redraws the label from its message number at once; otherwise the value shows at the
	/// next SetLabelText.
	/// </summary>
	public void SetTagValue(UILabel label, int no, int value, bool update = false)
	{
		LabelMessage(label).SetValue(no, value);
		if (update)
		{
			ReCreateText(label);
		}
	}

	public void SetTagString(UILabel label, int no, string str, bool update = false)
	{
		LabelMessage(label).SetStr(no, str);
		if (update)
		{
			ReCreateText(label);
		}
	}

	public void SetTagItem(UILabel label, int no, int itemNo, bool update)
	{
		LabelMessage(label).SetItemNo(no, itemNo);
		if (update)
		{
			ReCreateText(label);
		}
	}

	public void ReCreateText(UILabel label)
	{
		LabelMessage(label);
		// A negative messageId leaves the text untouched, but the label is still registered.
		if (label.messageId >= 0)
		{
			labelMsgDic.SetText(label, label.messageId);
		}
	}
	#endregion
}
