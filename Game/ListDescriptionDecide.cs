/*
 * Shows a circular item list with a description and decide buttons for the selected entry; every
 * UI object and behaviour it uses is handed in through the Set* methods. All setters must run
 * before Init. Init resets the circular manager, hooks its page-change callbacks, builds a
 * UIAreaItemPanelUtility over two page panels and fills them for player index 0. Active and
 * TwiceTap then react to a selection: they re-point the utility at the current panel, ask the
 * style delegate which decide buttons apply, and play the label and window tweens. Page changes go
 * to resetWhenChangePageDelegate, and defaultResetWhenChangePage is one handler for it.
 */
using UnityEngine;

public class ListDescriptionDecide : WindowFunctionalPartBase
{
	private const int MaxToolPageNum = 2;

	protected TweenPlayBase delayTween;

	protected UITweener descTween;

	protected UITweener decideTween;

	protected UITweener whatTween;

	protected UITweener howToActTween;

	protected GetLeftButtonInvokeDelegate getLeftButtonInvokeDelegate;

	protected GetButtonStyleDelegate getDecideButtonStyleDelegate;

	protected DecideButtonStyleDelegate decideButtonStyleDelegate;

	protected ResetWhenChangePageDelegate resetWhenChangePageDelegate;

	protected UILabel descriptionText;

	protected GameObject nextBackBlockRoot;

	protected ApplyListSetDelegate applyListSetDelegate;

	protected GetPageUIAreaItemPanelDelegate getPageUIAreaItemPanelDelegate;

	protected GetTargetObjectDescriptionTextDelegate getTargetObjectDescriptionTextDel;

	protected NGUICircularListManager circularManager;

	protected UIAreaItemPanelRadioButton[] pageAreaItemPanel;

	protected UIAreaItemPanelUtility listItemAreaItem;

	protected int targetPlayerIndex;

	public void SetTween(UITweener desctween, UITweener decidetween, UITweener whattween, UITweener howtoacttween)
	{
		descTween = desctween;
		decideTween = decidetween;
		whatTween = whattween;
		howToActTween = howtoacttween;
	}

	public void SetWindowDelayTween(TweenPlayBase dtween)
	{
		delayTween = dtween;
	}

	public void SetDecideButtonStyleDelegate(DecideButtonStyleDelegate bsdel)
	{
		decideButtonStyleDelegate = bsdel;
	}

	public void SetNGUICircularListManager(NGUICircularListManager manager)
	{
		circularManager = manager;
	}

	public void SetResetPageDelegate(ResetWhenChangePageDelegate rwcdel)
	{
		resetWhenChangePageDelegate = rwcdel;
	}

	public void SetDescriptionTextLabel(UILabel desc)
	{
		descriptionText = desc;
	}

	public void SetCircularListManagerNextBackBlockRoot(GameObject root)
	{
		nextBackBlockRoot = root;
	}

	public void SetListUtilityApplyDelegate(ApplyListSetDelegate alsdel)
	{
		applyListSetDelegate = alsdel;
	}

	public void SetGetPageUIAreaItemPanelDelegate(GetPageUIAreaItemPanelDelegate gpdel)
	{
		getPageUIAreaItemPanelDelegate = gpdel;
	}

	public void SetGetLeftButtonInvokeDelegate(GetLeftButtonInvokeDelegate glbdel)
	{
		getLeftButtonInvokeDelegate = glbdel;
	}

	public void SetGetButtonStyleDelegate(GetButtonStyleDelegate gbsdel)
	{
		getDecideButtonStyleDelegate = gbsdel;
	}

	public void SetGetTargetObjectDescriptionTextDelegate(GetTargetObjectDescriptionTextDelegate gtddel)
	{
		getTargetObjectDescriptionTextDel = gtddel;
	}

	public override void Init()
	{
		int tagetPlayerIdx = 0;
		InitList(tagetPlayerIdx);
	}

	/// <summary>
	/// Both window tweens are finished first. Going forward, only delayTween is played, so the
	/// description and decide windows come in through it. Going back, both are set at once with
	/// PlayImmediate(false) and no animation.
	/// </summary>
	public void MoveDealyWindow(bool forward)
	{
		GUIWindow.SetTweenFinished(descTween, null, string.Empty);
		GUIWindow.SetTweenFinished(decideTween, null, string.Empty);
		if (forward)
		{
			delayTween.PlayForward();
			return;
		}
		descTween.PlayImmediate(forward);
		decideTween.PlayImmediate(forward);
	}

	/// <summary>
	/// Same pattern as the other Move* methods: the tween's finish target is reset to none, then
	/// forward animates with Play and backward jumps with PlayImmediate.
	/// </summary>
	public void MoveDescriptionWindow(bool forward)
	{
		GUIWindow.SetTweenFinished(descTween, null, string.Empty);
		if (forward)
		{
			descTween.Play(forward);
		}
		else
		{
			descTween.PlayImmediate(forward);
		}
	}

	public void MoveDecideButtonWindow(bool forward)
	{
		GUIWindow.SetTweenFinished(decideTween, null, string.Empty);
		if (forward)
		{
			decideTween.Play(forward);
		}
		else
		{
			decideTween.PlayImmediate(forward);
		}
	}

	/// <summary>
	/// If its setter was never called, this and the other delegate wrappers throw
	/// NullReferenceException when the delegate is invoked.
	/// </summary>
	public DecideButtonStyle GetDecideButtonStyle(int playerindex, UIAreaItemPanelUtility panelutility)
	{
		return getDecideButtonStyleDelegate(playerindex, panelutility);
	}

	public UIButtonInvoke GetLeftButtonInvoke(DecideButtonStyle style)
	{
		return getLeftButtonInvokeDelegate(style);
	}

	public void SetDecideButtonArrangement(DecideButtonStyle bstyle)
	{
		decideButtonStyleDelegate(bstyle);
	}

	public void MoveWhatLabel(bool forward)
	{
		GUIWindow.SetTweenFinished(whatTween, null, string.Empty);
		if (forward)
		{
			whatTween.Play(forward);
		}
		else
		{
			whatTween.PlayImmediate(forward);
		}
	}

	public void MoveHowToActLabel(bool forward)
	{
		GUIWindow.SetTweenFinished(howToActTween, null, string.Empty);
		if (forward)
		{
			howToActTween.Play(forward);
		}
		else
		{
			howToActTween.PlayImmediate(forward);
		}
	}

	/// <summary>
	/// The description utility and page panels must exist before SetListParam fills them through
	/// pageAreaItemPanel.
	/// </summary>
	private void InitList(int tagetPlayerIdx)
	{
		if (circularManager == null)
		{
			Debug.LogError("circularManager is null.");
		}
		circularManager.RestartInitialPanel();
		circularManager.SetDelegateWhenMoveBack(WhenChangePageResetDescription);
		circularManager.SetDelegateWhenMoveForward(WhenChangePageResetDescription);
		InitCircularListDescription();
		SetListParam(tagetPlayerIdx);
	}

	/// <summary>
	/// Turns the manager's four-argument page callback into the two-argument reset delegate,
	/// dropping the physical and logical page indexes.
	/// </summary>
	private void WhenChangePageResetDescription(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
		resetWhenChangePageDelegate(current, num);
	}

	/// <summary>
	/// Each page's panel is given to the utility in turn and the invokes are registered on it, so
	/// after the loop the utility points at page 1. Active and TwiceTap re-point it at the current
	/// panel before reading.
	/// </summary>
	private void InitCircularListDescription()
	{
		listItemAreaItem = new UIAreaItemPanelUtility();
		pageAreaItemPanel = new UIAreaItemPanelRadioButton[2];
		pageAreaItemPanel[0] = GetPageAreaItemPanel(0);
		pageAreaItemPanel[1] = GetPageAreaItemPanel(1);
		for (int i = 0; i < pageAreaItemPanel.Length; i++)
		{
			listItemAreaItem.SetUIAreaItemPanel(pageAreaItemPanel[i]);
			listItemAreaItem.SetActiveInvoke(activeObject, activeMethod);
			listItemAreaItem.SetTwiceTapInvoke(twiceTapObject, twiceTapMethod);
		}
		listItemAreaItem.SetDescriptionTextArea(descriptionText);
	}

	private UIAreaItemPanelRadioButton GetPageAreaItemPanel(int pageIndex)
	{
		return getPageUIAreaItemPanelDelegate(pageIndex);
	}

	public void EnableCircularListManagerNextBack(bool enable)
	{
		if (nextBackBlockRoot != null)
		{
			GUIUtility.SetActiveRecursively(nextBackBlockRoot, enable);
		}
	}

	/// <summary>
	/// The apply delegate gets zero as its first and last arguments, this player and both page
	/// panels, and returns the page total. With 0 or 1 page the next/back controls are hidden; a
	/// total of 3 shows them.
	/// </summary>
	private void SetListParam(int charIndex)
	{
		targetPlayerIndex = charIndex;
		ListApplyResult listApplyResult = applyListSetDelegate(0, charIndex, pageAreaItemPanel, 0);
		Debug.Log("Get Total Page:" + listApplyResult.totalPage);
		if (listApplyResult.totalPage <= 1)
		{
			EnableCircularListManagerNextBack(false);
		}
		else
		{
			EnableCircularListManagerNextBack(true);
		}
	}

	/// <summary>
	/// The order is: refresh the panel, choose and apply the button style, play the what label
	/// forward and the how-to-act label backward, set the description from the item's option value
	/// with option 0, then play the delay tween.
	/// </summary>
	public void Active()
	{
		Debug.Log("Active");
		listItemAreaItem.SetUIAreaItemPanel(pageAreaItemPanel[circularManager.currentPanelIndex]);
		DecideButtonStyle bstyle = GetDecideButtonStyle(targetPlayerIndex, listItemAreaItem);
		SetDecideButtonArrangement(bstyle);
		MoveWhatLabel(true);
		MoveHowToActLabel(false);
		int option = 0;
		listItemAreaItem.SetDescriptionString(GetTargetObjectDescriptionText(listItemAreaItem.GetListItemsOption(), option));
		MoveDealyWindow(true);
	}

	/// <summary>
	/// Nothing is invoked when the selection is invalid or the style maps to a null invoke.
	/// </summary>
	public void TwiceTap()
	{
		Debug.Log("TwiceTap");
		listItemAreaItem.SetUIAreaItemPanel(pageAreaItemPanel[circularManager.currentPanelIndex]);
		UIButtonInvoke uIButtonInvoke = null;
		if (listItemAreaItem.IsValidSelect())
		{
			DecideButtonStyle style = GetDecideButtonStyle(targetPlayerIndex, listItemAreaItem);
			uIButtonInvoke = GetLeftButtonInvoke(style);
		}
		if (uIButtonInvoke != null)
		{
			uIButtonInvoke.PlayInvoke();
		}
	}

	/// <summary>
	/// Both arguments are ignored. This is the reverse of Active for the how-to-act label and both
	/// windows.
	/// </summary>
	public void defaultResetWhenChangePage(int current, int num)
	{
		MoveWhatLabel(true);
		MoveHowToActLabel(true);
		MoveDescriptionWindow(false);
		MoveDecideButtonWindow(false);
	}

	private string GetTargetObjectDescriptionText(int objectID, int option)
	{
		return getTargetObjectDescriptionTextDel(objectID, option);
	}

	private void SetButtonInvoke()
	{
	}
}
