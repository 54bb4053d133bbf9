using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A button that stays on until another button of its radio group is pressed. Pressing it calls
/// the value-changed delegates; holding it calls the hold delegate.
/// </summary>
public class UIRadioButton : MonoBehaviour, IRadioButton
{
	public delegate void ValueChangedDelegate(UIRadioButton button);
	public delegate void OnPressTrueDelegate(UIRadioButton button);

	public int radioGroup = 0;

	// 触れるかどうか
	public bool controlIsEnabled = true;

	public string trueSprite;
	public string falseSprite;
	public string disabledSprite;

	// オンの間の点滅
	public TweenColor trueColor;
	public TweenColor targetTweenColor;

	// オフからオンになったときのSE
	public SystemSeCall.SystemSeId HoldSeTrueFromFalse = SystemSeCall.SystemSeId.SY_PS2_OK;

	public bool EnableHoldDelegate = false;

	// 項目として並んでいるパネル
	[System.NonSerialized]
	public UIAreaItemPanelRadioButton areaPanel;

	[SerializeField]
	private int data = 0;

	private bool value = false;

	private List<ValueChangedDelegate> valueChangedDelegates = new List<ValueChangedDelegate>();
	private OnPressTrueDelegate onPressTrueDelegate;
	private OnHoldDelegate onHoldDelegate;

	// 2回目のタップのSE
	private bool twiceTapEnable = true;
	private SystemSeCall.SystemSeId twiceTapSeOk = SystemSeCall.SystemSeId.SY_PS2_OK;
	private SystemSeCall.SystemSeId twiceTapSeNg = SystemSeCall.SystemSeId.SY_PS2_NG;

	public int Data
	{
		get { return data; }
		set { data = value; }
	}

	/// <summary>
	/// Turning a button on turns the other buttons of its group off.
	/// </summary>
	public bool Value
	{
		get { return value; }
		set
		{
			if (this.value == value)
			{
				return;
			}
			this.value = value;
			if (value)
			{
				RadioButtonGroup.Select(this);
			}
			UpdateLook();
			foreach (ValueChangedDelegate del in valueChangedDelegates.ToArray())
			{
				if (del != null)
				{
					del(this);
				}
			}
		}
	}

	private void OnEnable()
	{
		RadioButtonGroup.Add(this);
	}

	private void OnDisable()
	{
		RadioButtonGroup.Remove(this);
	}

	public void SetGroup(int group)
	{
		RadioButtonGroup.Remove(this);
		radioGroup = group;
		if (isActiveAndEnabled)
		{
			RadioButtonGroup.Add(this);
		}
	}

	// Replaces every value-changed delegate; null removes them.
	public void SetValueChangedDelegate(ValueChangedDelegate del)
	{
		valueChangedDelegates.Clear();
		if (del != null)
		{
			valueChangedDelegates.Add(del);
		}
	}

	public void AddValueChangedDelegate(ValueChangedDelegate del)
	{
		valueChangedDelegates.Add(del);
	}

	public void SetOnPressTrueDelegate(OnPressTrueDelegate del)
	{
		onPressTrueDelegate = del;
	}

	public void SetOnHoldDelegate(OnHoldDelegate del)
	{
		onHoldDelegate = del;
	}

	/// <summary>
	/// The second tap on the chosen item plays ok when it can be used, ng when not.
	/// </summary>
	public void SetSeTwiceTap(bool enable, SystemSeCall.SystemSeId okSe, SystemSeCall.SystemSeId ngSe)
	{
		twiceTapEnable = enable;
		twiceTapSeOk = okSe;
		twiceTapSeNg = ngSe;
	}

	public void PlayTwiceTapSe()
	{
		GUISound.PlaySystemSe(twiceTapEnable ? twiceTapSeOk : twiceTapSeNg);
	}

	// NGUI: 押された
	private void OnClick()
	{
		if (!controlIsEnabled)
		{
			return;
		}
		if (areaPanel != null)
		{
			areaPanel.TapItem(this);
			return;
		}
		if (!value)
		{
			GUISound.PlaySystemSe(HoldSeTrueFromFalse);
			Value = true;
			if (onPressTrueDelegate != null)
			{
				onPressTrueDelegate(this);
			}
		}
	}

	// NGUI: 長押し
	private void OnHold(bool isHold)
	{
		if (controlIsEnabled && EnableHoldDelegate && onHoldDelegate != null)
		{
			onHoldDelegate(isHold);
		}
	}

	public void SetColor(Color color)
	{
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
		{
			widget.color = color;
		}
	}

	private void UpdateLook()
	{
		if (targetTweenColor != null && trueColor != null)
		{
			targetTweenColor.enabled = value;
		}
		UISprite sprite = GetComponentInChildren<UISprite>();
		if (sprite != null)
		{
			string spriteName = !controlIsEnabled ? disabledSprite : (value ? trueSprite : falseSprite);
			if (!string.IsNullOrEmpty(spriteName))
			{
				sprite.spriteName = spriteName;
			}
		}
	}
}
