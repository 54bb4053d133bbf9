/*
 * A title bar window whose label and show/hide tweens come from the prefab tag's lists. PostCreate
 * caches the label once the window exists, and the Set methods write to that cached label. The
 * Enable methods play a tween forward or back by its index. Hiding through
 * MoveWindowAndDisablePanel plays the field-command tween and routes its finish to
 * TweenMoveBackFinished.
 */
using UnityEngine;

public class CommonTitleScreen : GUIDelayWindow , IUICommonSpecification01
{
	public UILabel titleLabel = null;
	public CommonTitleScreen()
	{
	}
	/// <summary>
	/// These values index two separate lists: TitleLabel indexes textList, while the tween entries
	/// index tweenList, where FieldCommandTween resolves to 1.
	/// </summary>
	private enum ListIndex
	{
		// UILabel
		TitleLabel = 0,
		NewBattleTween = 0,
		FieldCommandTween,
	}
	
	protected override void PostCreate()
	{
		// This must run before any Set...Text call, because those methods write through
		// titleLabel.
		titleLabel = windowPrefabTag.textList[(int)ListIndex.TitleLabel];
	}
	
	public override void MoveWindow(bool sw)
	{
		Debug.LogError("Do not use this method.");
	}

	// 遷移用タイトルの画面の移動(画面が消えた後に親パネルを消す)
	public override void MoveWindowAndDisablePanel(bool sw)
	{
		// The finish target is registered before the tween plays, so the end of the move reaches
		// TweenMoveBackFinished in the base class.
		SetPrefabTagTweenWhinished((int)ListIndex.FieldCommandTween, gameObject, "TweenMoveBackFinished");
		EnableFieldCommandLabel(sw);
	}
	
	public void SetScreenTitleText(string mes)
	{
		titleLabel.text = mes;
	}
	
	public void EnableBattleCommandLabel(bool sw)
	{
		UIDebug.Log("EnableBattleCommandLabel():"+sw);

		windowPrefabTag.tweenList[(int)ListIndex.NewBattleTween].Play(sw);
	}
	public void EnableFieldCommandLabel(bool sw)
	{
		windowPrefabTag.tweenList[(int)ListIndex.FieldCommandTween].Play(sw);
	}
	public void EnableCommonTitleBar(bool sw)
	{
		windowPrefabTag.tweenList[(int)ListIndex.FieldCommandTween].Play(sw);
	}
	public void SetCommonTitleBarText(string str)
	{
		titleLabel.text = str;
	}
	public void SetCommonTitleBarText(int msgId)
	{
		// This overload does nothing while the label is unassigned, for example before PostCreate.
		// The string overloads have no such check.
		if(titleLabel != null)
			LabelMsgDic.SetText(titleLabel, msgId);
	}
}
