using UnityEngine;

/// <summary>
/// Skill point setting panel of the skill window: one skill kind (tab) of the target member at a
/// time, whose points are raised or lowered out of the member's unspent points. Changes go into the
/// record's after values; OnCancel puts the before values back.
/// </summary>
public class StrategySkillDivideUpSettingWindow : GUIDelayWindow
{
	/// <summary>Labels and buttons index different lists, so their values overlap.</summary>
	private enum ListIndex
	{
		LabelKindName = 0,
		LabelKindPoint,
		LabelSkillPoint,

		ButtonPlus = 0,
		ButtonMinus,
		ButtonTabBack,
		ButtonTabNext,
	}

	/// <summary>A skill kind is full at 100 points (SkillDivideUpCommon.CommitSkillRecord).</summary>
	private const int SKILL_KIND_POINT_MAX = 100;

	private SkillRecord _skillRecord;

	public int TargetPlayerIndex { get; set; }

	public int SelectTabIndex { get; private set; }

	protected override void PostCreate()
	{
		base.PostCreate();
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)ListIndex.ButtonPlus], this, "PressPlusButton");
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)ListIndex.ButtonMinus], this, "PressMinusButton");
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)ListIndex.ButtonTabBack], this, "PressTabBackButton");
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)ListIndex.ButtonTabNext], this, "PressTabNextButton");
	}

	public override void Dispose()
	{
		base.Dispose();
		_skillRecord = null;
	}

	public void SetSkillRecord(SkillRecord record)
	{
		_skillRecord = record;
		UpdateLabels();
	}

	/// <summary>Out-of-range tabs are clamped to the record's kinds.</summary>
	public void SetSelectTabIndex(int index)
	{
		int kindNum = (_skillRecord != null) ? _skillRecord.records.Length : SkillRecord.SKILL_KIND_NUM;
		SelectTabIndex = Mathf.Clamp(index, 0, kindNum - 1);
		UpdateLabels();
	}

	/// <summary>Drops the changes made since the panel was opened.</summary>
	public void OnCancel()
	{
		if (_skillRecord == null)
		{
			return;
		}
		_skillRecord.afterSkillPoint = _skillRecord.beforeSkillPoint;
		foreach (SkillKindRecord record in _skillRecord.records)
		{
			record.afterPoint = record.beforePoint;
		}
		UpdateLabels();
	}

	private void PressPlusButton()
	{
		ChangePoint(1);
	}

	private void PressMinusButton()
	{
		ChangePoint(-1);
	}

	private void PressTabBackButton()
	{
		SetSelectTabIndex(SelectTabIndex - 1);
	}

	private void PressTabNextButton()
	{
		SetSelectTabIndex(SelectTabIndex + 1);
	}

	/// <summary>
	/// Raising needs unspent points and a kind that is not full; lowering stops at the points the
	/// kind had before this change.
	/// </summary>
	private bool ChangePoint(int diff)
	{
		if (_skillRecord == null)
		{
			return false;
		}
		SkillKindRecord record = _skillRecord.records[SelectTabIndex];
		int point = record.afterPoint + diff;
		int remain = _skillRecord.afterSkillPoint - diff;
		if (diff > 0 && (record.isMax || remain < 0 || point > SKILL_KIND_POINT_MAX))
		{
			return false;
		}
		if (diff < 0 && point < record.beforePoint)
		{
			return false;
		}
		record.afterPoint = point;
		_skillRecord.afterSkillPoint = remain;
		UpdateLabels();
		return true;
	}

	private void UpdateLabels()
	{
		if (_skillRecord == null || windowPrefabTag == null)
		{
			return;
		}
		SkillKindRecord record = _skillRecord.records[SelectTabIndex];
		SetTagString(windowPrefabTag.textList[(int)ListIndex.LabelKindName], 0, record.name, true);
		SetTagValue(windowPrefabTag.textList[(int)ListIndex.LabelKindPoint], 0, record.afterPoint, true);
		SetTagValue(windowPrefabTag.textList[(int)ListIndex.LabelSkillPoint], 0, _skillRecord.afterSkillPoint, true);
	}
}
