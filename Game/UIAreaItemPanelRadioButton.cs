/*
 * Items reach this panel through areaPanel, which Awake sets, so their clicks arrive at TapItem.
 * Three fields carry the tap state: selectBtnIndex (the chosen item), isTouched (whether that
 * choice came from a tap or an outside setter) and alreadyTwiceTaped (whether it has been
 * decided). A tap on an item that is not the touched choice selects it and calls the active invoke
 * and delegate. A tap on the touched choice decides it once, until a new selection or a reset
 * clears the flag.
 */
using UnityEngine;

/// <summary>
/// A panel of list items (radio buttons). A tap on an item makes it the chosen one and calls the
/// active invoke; a second tap on the chosen item (or the first, when items decide on one tap)
/// calls the twice-tap invoke. listItemsIndex / listItemsOpt hold each item's data.
/// </summary>
public class UIAreaItemPanelRadioButton : MonoBehaviour
{
	public delegate void OnActiveDelegate(int index);

	public UIRadioButton[] listItems = new UIRadioButton[0];
	public int[] listItemsIndex = new int[0];
	public int[] listItemsOpt = new int[0];

	public DescriptionTag descriptionTag;

	public int selectBtnIndex = 0;

	// 最初にオンにするボタン
	public UIRadioButton activeFirstButton;
	// 有効になったときタッチ済みにするボタン
	public UIRadioButton onEnableSetTouchButton;

	public MonoBehaviour activeScriptWithMethodToInvoke;
	public string activeMethodToInvoke;
	public MonoBehaviour twiceTapScriptWithMethodToInvoke;
	public string twiceTapMethodToInvoke;

	public AreaItemTAPACTIVE tapDecideAction = AreaItemTAPACTIVE.TWICE;

	private OnActiveDelegate onceTapDelegate;
	private OnActiveDelegate twiceTapDelegate;

	// 選択中のボタンがもう一度タップされたら決定
	private bool isTouched = false;
	/// <summary>
	/// Stops a choice from being decided more than once. Only a new selection,
	/// ResetAlreadyTwiceTaped, ClearTouchInfo, ResetNowTouchButtonFromOutside or Reset clears it.
	/// </summary>
	private bool alreadyTwiceTaped = false;
	/// <summary>
	/// While false, which ListSelectEnable sets, TapItem ignores every tap.
	/// </summary>
	private bool selectEnable = true;

	public int selectButtonIndex
	{
		get { return selectBtnIndex; }
		set { selectBtnIndex = value; }
	}

	private void Awake()
	{
		foreach (UIRadioButton item in listItems)
		{
			if (item != null)
			{
				// With areaPanel set, the item's own OnClick hands the tap to TapItem and skips
				// its own handling.
				item.areaPanel = this;
			}
		}
	}

	/// <summary>
	/// Runs on every enable, so the chosen button counts as touched again and its next tap decides.
	/// </summary>
	private void OnEnable()
	{
		if (onEnableSetTouchButton != null)
		{
			int index = IndexOf(onEnableSetTouchButton);
			if (index >= 0)
			{
				SetNowTouchButtonFromOutside(index);
			}
		}
	}

	private int IndexOf(UIRadioButton item)
	{
		for (int i = 0; i < listItems.Length; i++)
		{
			if (listItems[i] == item)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Called by an item when it is tapped.
	/// </summary>
	public void TapItem(UIRadioButton item)
	{
		int index = IndexOf(item);
		if (index < 0 || !selectEnable || !item.controlIsEnabled)
		{
			return;
		}
		// Example with TWICE: item 2 is touched and item 2 is tapped, so twice is true and the
		// item is decided. A tap on item 1 gives twice false and only selects it. With ONCE, a
		// single call selects the item and calls the active invoke first, then decides it.
		bool twice = (isTouched && index == selectBtnIndex) || tapDecideAction == AreaItemTAPACTIVE.ONCE;
		if (!(isTouched && index == selectBtnIndex))
		{
			selectBtnIndex = index;
			isTouched = true;
			// A new selection may be decided again.
			alreadyTwiceTaped = false;
			item.Value = true;
			CallActive(index);
		}
		if (twice && !alreadyTwiceTaped)
		{
			alreadyTwiceTaped = true;
			item.PlayTwiceTapSe();
			if (twiceTapScriptWithMethodToInvoke != null && !string.IsNullOrEmpty(twiceTapMethodToInvoke))
			{
				twiceTapScriptWithMethodToInvoke.SendMessage(twiceTapMethodToInvoke, SendMessageOptions.DontRequireReceiver);
			}
			if (twiceTapDelegate != null)
			{
				twiceTapDelegate(index);
			}
		}
	}

	private void CallActive(int index)
	{
		if (activeScriptWithMethodToInvoke != null && !string.IsNullOrEmpty(activeMethodToInvoke))
		{
			activeScriptWithMethodToInvoke.SendMessage(activeMethodToInvoke, SendMessageOptions.DontRequireReceiver);
		}
		if (onceTapDelegate != null)
		{
			onceTapDelegate(index);
		}
	}

	public void SetOnceTapDelegate(OnActiveDelegate dlg)
	{
		onceTapDelegate = dlg;
	}

	public void SetTwiceTapDelegate(OnActiveDelegate dlg)
	{
		twiceTapDelegate = dlg;
	}

	/// <summary>
	/// The index is stored even when it is out of range; nowTouchButton checks the range. isTouched
	/// is not set, so the next tap on this item only selects it.
	/// </summary>
	public void SetFirstActiveRadioButton(int index)
	{
		selectBtnIndex = index;
		if (0 <= index && index < listItems.Length)
		{
			activeFirstButton = listItems[index];
			listItems[index].Value = true;
		}
	}

	public void SettingActiveFirstButton()
	{
		if (activeFirstButton != null)
		{
			int index = IndexOf(activeFirstButton);
			if (index >= 0)
			{
				// A button that is not in listItems leaves selectBtnIndex unchanged, but it is
				// still turned on.
				selectBtnIndex = index;
			}
			activeFirstButton.Value = true;
		}
	}

	// 今タッチされているボタン（なければ null）
	public UIRadioButton nowTouchButton
	{
		// Null before any tap or outside touch, and when the stored index is out of range.
		get { return (isTouched && selectBtnIndex >= 0 && selectBtnIndex < listItems.Length) ? listItems[selectBtnIndex] : null; }
	}

	// 全ボタンを選ばれていない見た目にする（値は変えない）
	public void SetAllFalseColor()
	{
		foreach (UIRadioButton item in listItems)
		{
			if (item == null)
			{
				continue;
			}
			if (item.targetTweenColor != null)
			{
				item.targetTweenColor.enabled = false;
			}
			UISprite sprite = item.GetComponentInChildren<UISprite>();
			if (sprite != null && !string.IsNullOrEmpty(item.falseSprite))
			{
				sprite.spriteName = item.falseSprite;
			}
		}
	}

	// 外から選択中のボタンを決める。次のタップで決定になる
	public void SetNowTouchButtonFromOutside(int index)
	{
		if (index < 0 || index >= listItems.Length)
		{
			return;
		}
		selectBtnIndex = index;
		isTouched = true;
		listItems[index].Value = true;
	}

	public void ResetNowTouchButtonFromOutside(bool clearValue)
	{
		isTouched = false;
		alreadyTwiceTaped = false;
		// With clearValue false the buttons keep their values and look; only the tap state is
		// cleared.
		if (clearValue)
		{
			foreach (UIRadioButton item in listItems)
			{
				if (item != null)
				{
					item.Value = false;
				}
			}
		}
	}

	public void SetSelectButton(int index)
	{
		SetSelectButton(index, false, tapDecideAction);
	}

	public void SetSelectButton(int index, bool touched, AreaItemTAPACTIVE action)
	{
		tapDecideAction = action;
		if (touched)
		{
			// Touched means the next tap on this item decides it; otherwise the item is only
			// switched on.
			SetNowTouchButtonFromOutside(index);
		}
		else
		{
			SetFirstActiveRadioButton(index);
		}
	}

	public void SetTouchButtonOnEnable(UIRadioButton item)
	{
		onEnableSetTouchButton = item;
	}

	public void ItemActivate(UIRadioButton item, bool callInvoke)
	{
		int index = IndexOf(item);
		if (index < 0)
		{
			return;
		}
		// isTouched is left as it was, so whether the next tap decides depends on earlier touches.
		selectBtnIndex = index;
		item.Value = true;
		if (callInvoke)
		{
			CallActive(index);
		}
	}

	public void ClearTouchInfo()
	{
		isTouched = false;
		alreadyTwiceTaped = false;
	}

	public void Reset()
	{
		ClearTouchInfo();
		foreach (UIRadioButton item in listItems)
		{
			if (item != null)
			{
				item.Value = false;
			}
		}
	}

	public void ResetAlreadyTwiceTaped()
	{
		alreadyTwiceTaped = false;
	}

	public void ListItemEnable(int index, bool enable)
	{
		if (0 <= index && index < listItems.Length && listItems[index] != null)
		{
			listItems[index].gameObject.SetActive(enable);
		}
	}

	// The list's base (template) item is hidden; the listed items stay (the pad size screen
	// restores its cursor on them straight after).
	public void DisableListbaseItem()
	{
	}

	// true hides every item (before a page is filled)
	public void DisableListbaseItem(bool disable)
	{
		// This deactivates or activates the items' GameObjects, and does not change
		// controlIsEnabled.
		for (int i = 0; i < listItems.Length; i++)
		{
			ListItemEnable(i, !disable);
		}
	}

	// 1つの項目を触れなくする
	public void DisableListbaseItem(int index, bool disable)
	{
		if (0 <= index && index < listItems.Length && listItems[index] != null)
		{
			// TapItem and the item's OnClick both check controlIsEnabled; its sprite is not
			// refreshed here.
			listItems[index].controlIsEnabled = !disable;
		}
	}

	public void EnableListItems(bool enable)
	{
		foreach (UIRadioButton item in listItems)
		{
			if (item != null)
			{
				item.controlIsEnabled = enable;
			}
		}
	}

	public void ListSelectEnable(bool enable)
	{
		selectEnable = enable;
	}

	public bool IsEnableMoveDescriptionWindow()
	{
		return descriptionTag != null && descriptionTag.tweenList.Length > 0;
	}

	public void MoveDescriptionWindow(bool show)
	{
		if (IsEnableMoveDescriptionWindow())
		{
			// Only the first tween of the tag is played; show picks its direction.
			descriptionTag.tweenList[0].Play(show);
		}
	}

	// パネルを動かして、指定位置にボタンを合わせる
	public void MatchHormingObject(Vector2 pos)
	{
		Vector3 local = transform.localPosition;
		// x is replaced and y is shifted. Example: local (5, 100, 0) and pos (30, 40) give (-30,
		// 60, 0).
		transform.localPosition = new Vector3(-pos.x, local.y - pos.y, local.z);
	}
}
