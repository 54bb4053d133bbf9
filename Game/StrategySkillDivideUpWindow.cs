using UnityEngine;

/// <summary>
/// Skill window after a battle: the target member's unspent skill points and the points of each
/// skill kind, with the setting panel (_settingWindow) that changes them and a decide button.
/// </summary>
public class StrategySkillDivideUpWindow : GUIDelayWindow
{
	/// <summary>Each group indexes its own list on the prefab tag, so values overlap.</summary>
	private enum ListIndex
	{
		LabelName = 0,
		LabelSkillPoint,
		LabelKind01,

		ButtonDecide = 0,

		ChildSkillList = 0,
		ChildDescription,

		AreaItemPanel = 0,

		PositionBattleUI = 0,
	}

	public StrategySkillDivideUpSettingWindow _settingWindow;

	private SkillRecord[] _skillRecords;

	private int _selectBtnIndex;

	public int TargetPlayerIndex { get; set; }

	/// <summary>The chosen skill kind row; setting it also moves the list's selection.</summary>
	public int SelectBtnIndex
	{
		get { return _selectBtnIndex; }
		set
		{
			_selectBtnIndex = value;
			UIAreaItemPanelRadioButton panel = GetAreaItemPanel();
			if (panel != null)
			{
				panel.SetSelectButton(value);
			}
		}
	}

	public override void Dispose()
	{
		base.Dispose();
		_skillRecords = null;
		_settingWindow = null;
	}

	public void SetSkillRecords(SkillRecord[] skillRecords)
	{
		_skillRecords = skillRecords;
	}

	/// <summary>Fills the list from the target member's record and follows the row chosen on it.</summary>
	public override void Init()
	{
		base.Init();
		UIAreaItemPanelRadioButton panel = GetAreaItemPanel();
		if (panel != null)
		{
			panel.SetOnceTapDelegate(index => _selectBtnIndex = index);
		}
		UpdateList();
	}

	/// <summary>The list is refilled when it comes in, as the setting panel may have changed the points.</summary>
	public override void MoveWindow(bool sw)
	{
		if (sw)
		{
			UpdateList();
		}
		base.MoveWindow(sw);
	}

	public void SetDecideBtnInvoke(MonoBehaviour target, string method)
	{
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)ListIndex.ButtonDecide], target, method);
	}

	/// <summary>In battle the window slides in to the battle layout's place instead of the menu's.</summary>
	public void SetMoveEndPositionForBattleUI()
	{
		TweenPosition move = windowPrefabTag.tweenList[ListIndexMoveTween] as TweenPosition;
		if (move != null)
		{
			move.to = windowPrefabTag.positionList[(int)ListIndex.PositionBattleUI].localPosition;
		}
	}

	public GameObject GetDescriptionWindowObj()
	{
		return windowPrefabTag.prefabChildList[(int)ListIndex.ChildDescription].gameObject;
	}

	public GameObject GetSkillListWindowObj()
	{
		return windowPrefabTag.prefabChildList[(int)ListIndex.ChildSkillList].gameObject;
	}

	/// <summary>No row shows as chosen.</summary>
	public void DisableRadioButton()
	{
		UIAreaItemPanelRadioButton panel = GetAreaItemPanel();
		if (panel != null)
		{
			panel.Reset();
		}
	}

	public void SetUIAreaItemSelectEnable(bool enable)
	{
		UIAreaItemPanelRadioButton panel = GetAreaItemPanel();
		if (panel != null)
		{
			panel.ListSelectEnable(enable);
		}
	}

	private UIAreaItemPanelRadioButton GetAreaItemPanel()
	{
		if (windowPrefabTag == null || windowPrefabTag.areaItemPanelList.Length <= (int)ListIndex.AreaItemPanel)
		{
			return null;
		}
		return windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaItemPanel];
	}

	/// <summary>One label per skill kind from LabelKind01 on: tag 0 the name, tag 1 the points.</summary>
	private void UpdateList()
	{
		if (_skillRecords == null || windowPrefabTag == null)
		{
			return;
		}
		SkillRecord record = _skillRecords[TargetPlayerIndex];
		SetTagString(windowPrefabTag.textList[(int)ListIndex.LabelName], 0, GUIUtility.GetNameByOrder(TargetPlayerIndex), true);
		SetTagValue(windowPrefabTag.textList[(int)ListIndex.LabelSkillPoint], 0, record.afterSkillPoint, true);
		for (int i = 0; i < record.records.Length && (int)ListIndex.LabelKind01 + i < windowPrefabTag.textList.Length; i++)
		{
			UILabel label = windowPrefabTag.textList[(int)ListIndex.LabelKind01 + i];
			SetTagString(label, 0, record.records[i].name, true);
			SetTagValue(label, 1, record.records[i].afterPoint, true);
		}
	}
}
