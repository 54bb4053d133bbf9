/*
 * Runs the battle top menu window: one action button per party member, plus run and surprise
 * buttons, a help label, a sliding character-tab panel and two delayed in/out animation players.
 * PostCreate must run first; it caches widgets from the prefab tag by fixed list indices and hides
 * the slots past the current party size. UpdateDisp then dims and disables buttons from
 * BattleGUIMain.CanAction. The MoveWindowDelay overloads share lastDir0 so they can tell when a
 * call repeats the previous direction.
 */
using System;
using UnityEngine;

public class BattleTopMenu_V2_Window : GUIDelayWindow
{
	private enum BlowChildIndex
	{
		ActionLabel = 0,
		SymbolSprite = 0,
		BtnInvoke = 0
	}

	private enum ListIndex
	{
		ChildPanelMove = 0,
		ChildBlowBtn1 = 1,
		ChildBlowBtn2 = 2,
		ChildBlowBtn3 = 3,
		ChildBlowBtn4 = 4,
		BlowBtnAreaItemPanel = 0,
		TopInDelayPlay = 0,
		TopOutDelayPlay = 1,
		DelayPlayNum = 2,
		btn_061InTween = 0,
		RunBtnTween = 1,
		ExLabelTween = 2,
		btn_061OutTween = 3,
		SurpriseBtnTween = 4,
		Text_RunAway = 0,
		Text_Btn061 = 1,
		Text_Desc = 2,
		Text_Surprise = 3,
		Pos_CharacterTab = 0,
		Pos_DescLabel01 = 1,
		Pos_DescLabel02 = 2,
		Pos_DescLabel03 = 3,
		Pos_DescLabel04 = 4,
		Invoke_Btn061 = 0,
		Invoke_RunAway = 1,
		Invoke_Surprise = 2
	}

	private enum PanelChild
	{
		MoveTween = 0,
		PosStatus = 0,
		PosCharTab = 1
	}

	private static readonly string[] invokeMethodList = new string[4]
	{
		"PressChangeActionP1",
		"PressChangeActionP2",
		"PressChangeActionP3",
		"PressChangeActionP4"
	};

	/// <summary>
	/// Indexed by unit ID, not by menu order; GetCharacterSymbolSpriteName converts order to unit
	/// ID first, so unit IDs must lie in 0..3.
	/// </summary>
	private static readonly string[] symbolName = new string[4]
	{
		"_charaSymbol_Eight",
		"_charaSymbol_Yangus",
		"_charaSymbol_Jessica",
		"_charaSymbol_Kukulu"
	};

	private PrefabChildTag panelChild;

	private PrefabChildTag[] characterChild = new PrefabChildTag[4];

	private UILabel[] actionText = new UILabel[4];

	private UISprite[] symbolSprite = new UISprite[4];

	private TweenDelayPlay[] delayPlayer = new TweenDelayPlay[2];

	private UITweener panelMoveTween;

	/// <summary>
	/// One color changer per action slot; SetDispByCanAction darkens and reverts the entry whose
	/// index matches the slot order.
	/// </summary>
	private ClassList<ColorChanger> colorChangerForCantAction = new ClassList<ColorChanger>(4, true);

	private BoxCollider[] actionButtonCollider = new BoxCollider[4];

	public GameObject charcterTabLink;

	private GameObject m_runButton;

	private ColorChanger m_colorChangerRunButton = new ColorChanger();

	private BoxCollider m_colliderRunButton;

	private GameObject m_surpriseButton;

	private ColorChanger m_colorChangerSurpriseButton = new ColorChanger();

	private BoxCollider m_colliderSurpriseButton;

	/// <summary>
	/// Direction of the last MoveWindowDelay call, with true meaning forward; starting at true
	/// makes a first forward call count as a repeat.
	/// </summary>
	private bool lastDir0 = true;

	protected override void PostCreate()
	{
		int partyCount = GUIUtility.GetCurrentPartyPlayerNum();

		{
			int j = 0;
			while (j < 4)
			{
				// Entry 0 of prefabChildList is the sliding panel, read at the end of this method,
				// so the four action buttons sit at entries 1 to 4.
				PrefabChildTag prefabChildTag = this.windowPrefabTag.prefabChildList[1 + j];

				// The collider is cached for all four slots, hidden ones included.
				this.actionButtonCollider[j] = prefabChildTag.gameObject.GetComponent<BoxCollider>();

				if (j < partyCount)
				{
					this.characterChild[j] = prefabChildTag;
					this.actionText[j] = prefabChildTag.textList[0];
					this.symbolSprite[j] = prefabChildTag.spriteList[0];

					UIButtonInvoke uIButtonInvoke = prefabChildTag.setInvokeList[0];

                    UIButtonInvoke.SetInvokeParameter(uIButtonInvoke, StateFlowBaseTemplate<BattleTopMenu_V2, BattleTopMenu_V2Status>.Get(), invokeMethodList[j], 0f);

					this.symbolSprite[j].spriteName = GetCharacterSymbolSpriteName(j);
				}
				else
				{
					// Slots at or past the party size are deactivated, and their fields other than
					// the collider stay null.
					prefabChildTag.gameObject.SetActive(false);
				}

				j++;
			}
		}

		this.m_runButton = windowPrefabTag.setInvokeList[1].gameObject;
		this.m_surpriseButton = windowPrefabTag.setInvokeList[2].gameObject;
		this.m_colliderRunButton = this.m_runButton.GetComponent<BoxCollider>();
		this.m_colliderSurpriseButton = this.m_surpriseButton.GetComponent<BoxCollider>();

		UILabel helpLabel = this.windowPrefabTag.textList[2];
		// Picks positionList[partyCount]: with three members the label moves to positionList[3],
		// below the last visible button.
		helpLabel.transform.position = this.windowPrefabTag.positionList[1 + (partyCount - 1)].position;

		for (int k = 0; k < this.delayPlayer.Length; k++)
		{
			this.delayPlayer[k] = (TweenDelayPlay)this.windowPrefabTag.tweenSpecialPlayList[k];
		}

		// For every slot index from partyCount up to 3, the matching entry is disabled in both
		// delay players, matching the slots deactivated above.
		for (int l = partyCount; l < 4; l++)
		{
			TweenDelayPlay[] delayPlayers = this.delayPlayer;
			for (int m = 0; m < delayPlayers.Length; m++)
			{
				TweenDelayPlay tweenDelayPlay = delayPlayers[m];
				tweenDelayPlay.delayPlayTweenList[l].enable = false;
			}
		}

		this.panelChild = this.windowPrefabTag.prefabChildList[0];
		this.panelMoveTween = this.panelChild.tweenList[0];

		this.charcterTabLink = this.panelChild.positionList[1].gameObject;
	}

	public void UpdateDisp()
	{
		int partyCount = GUIUtility.GetCurrentPartyPlayerNum();
		bool isCanAction = false;

		// SetDispByCanAction runs for every member. Once one member is found able to act, the
		// check is skipped, so isCanAction ends true if at least one member can act.
		for (int i = 0; i < 4; i++)
		{
			if (i < partyCount)
			{
				this.SetDispByCanAction(i);

				if(isCanAction == false)
				{
					isCanAction = BattleGUIMain.CanAction(i);
				}
			}
		}

		// Run and surprise stay usable while any member can act, and are dimmed only when none
		// can.
		this.SetEnableRunButton(isCanAction);
		this.SetEnableSurpriseButton(isCanAction);
	}

	private void SetDispByCanAction(int order)
	{
		PrefabChildTag prefabChildTag = this.windowPrefabTag.prefabChildList[1 + order];
		GameObject buttonObject = prefabChildTag.gameObject;
		bool canAction = BattleGUIMain.CanAction(order);

		if (canAction)
		{
			this.colorChangerForCantAction[order].Revert();
		}
		else
		{
			// The symbol sprite is taken out of the widget list so it keeps its brightness while
			// the rest of the button darkens. It must be one of the button's child widgets for
			// IndexOf to find it.
			UIWidget[] widgets = buttonObject.GetComponentsInChildren<UIWidget>();
			UISprite symbol = prefabChildTag.spriteList[0];
			int index = Array.IndexOf<UIWidget>(widgets, symbol);

			widgets[index] = null;

			this.colorChangerForCantAction[order].ChangeBrightness(widgets, ColorChangerSettings.DEFAULT_DARKNESS_RATE);
		}

		// Turning off the collider stops taps on a member who cannot act.
		this.actionButtonCollider[order].enabled = canAction;
	}

	public static string GetCharacterSymbolSpriteName(int order)
	{
		int unitIDByOrder = GUIUtility.GetUnitIDByOrder(order);
		return symbolName[unitIDByOrder];
	}

	public void MoveCharacterTab(bool forward)
	{
		panelMoveTween.Play(forward);
	}

	public UILabel[] GetActionText()
	{
		return actionText;
	}

	public void MoveWindowDelay(bool sw)
	{
		if (this.delayPlayer[0] != null)
		{
			bool repeated;

			// repeated is true when sw equals lastDir0, that is, when the player is asked to go
			// the same way again. ResetTweenFinish is called before replaying in that case.
			if (sw)
			{
				if (this.lastDir0)
					repeated = true;
				else
					repeated = false;
			}
			else if (!this.lastDir0)
				repeated = true;
			else
				repeated = false;

			if (repeated)
				this.delayPlayer[0].ResetTweenFinish();

			if (sw)
				this.delayPlayer[0].PlayForward();
			else
				this.delayPlayer[0].PlayReverse();

			this.lastDir0 = sw;
		}
	}

	/// <summary>
	/// Same direction check as the other overload, but a repeat calls ResetTweenPlay. Only the
	/// reverse play passes obj and finished to the player, with DelayIndex.Max.
	/// </summary>
	public void MoveWindowDelay(bool sw, GameObject obj, string finished)
	{
		if (this.delayPlayer[0] != null)
		{
			bool repeated;

			if (sw)
			{
				if (this.lastDir0)
					repeated = true;
				else
					repeated = false;
			}
			else if (!this.lastDir0)
				repeated = true;
			else
				repeated = false;

			if (repeated)
				this.delayPlayer[0].ResetTweenPlay();

			if (sw)
			{
				this.delayPlayer[0].PlayForward();
			}
			else
			{
				this.delayPlayer[0].PlayReverse(TweenDelayPlay.DelayIndex.Max, obj, finished);
			}

			this.lastDir0 = sw;
		}
	}

	public void MoveOutWindowDelay(GameObject obj, string finished)
	{
		if (this.delayPlayer[1] != null)
		{
			// Uses the second delay player, resets it every time, and leaves lastDir0 unchanged.
			this.delayPlayer[1].ResetTweenPlay();
			this.delayPlayer[1].PlayForward(TweenDelayPlay.DelayIndex.Max, obj, finished, true);
		}
	}

	public void MoveRunWindow(bool sw)
	{
		this.windowPrefabTag.tweenList[1].Play(sw);
	}

	public void MoveSurpriseWindow(bool sw)
	{
		this.windowPrefabTag.tweenList[4].Play(sw);
	}

	public void DispHelpMessage(bool show)
	{
		this.windowPrefabTag.tweenList[2].Play(show);
	}

	public void ChangeLabelRunButton(bool bEscape = true)
	{
		// Message ID is 62000 plus the offset: 62060 when bEscape is true, 62064 otherwise.
		UILabel runLabel = this.windowPrefabTag.textList[0];
		int msgOffset;
		if (bEscape)
		{
			msgOffset = 60;
		}
		else
		{
			msgOffset = 64;
		}
		this.SetLabelText(runLabel, 62000 + msgOffset);
	}

	private void SetEnableRunButton(bool bEnable)
	{
		if (bEnable)
		{
			this.m_colorChangerRunButton.Revert();
		}
		else
		{
			// Every child widget is darkened here, unlike the action buttons, which keep their
			// symbol sprite's brightness.
			UIWidget[] widgets = this.m_runButton.GetComponentsInChildren<UIWidget>();
			this.m_colorChangerRunButton.ChangeBrightness(widgets, ColorChangerSettings.DEFAULT_DARKNESS_RATE);
		}
		this.m_colliderRunButton.enabled = bEnable;
	}

	private void SetEnableSurpriseButton(bool bEnable)
	{
		if (bEnable)
		{
			this.m_colorChangerSurpriseButton.Revert();
		}
		else
		{
			UIWidget[] widgets = this.m_surpriseButton.GetComponentsInChildren<UIWidget>();
			this.m_colorChangerSurpriseButton.ChangeBrightness(widgets, ColorChangerSettings.DEFAULT_DARKNESS_RATE);
		}
		this.m_colliderSurpriseButton.enabled = bEnable;
	}

	public override void Dispose()
	{
		// References are dropped only when memory-leak measuring is enabled; base.Dispose runs in
		// every case.
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			this.characterChild = null;
			this.actionText = null;
			this.symbolSprite = null;
			this.delayPlayer = null;

			this.panelChild = null;
			this.panelMoveTween = null;

			this.actionButtonCollider = null;
			this.charcterTabLink = null;

			this.m_runButton = null;
			this.m_colorChangerRunButton = null;
			this.m_colliderRunButton = null;
			this.m_surpriseButton = null;
			this.m_colorChangerSurpriseButton = null;
			this.m_colliderSurpriseButton = null;

			if (this.colorChangerForCantAction != null)
			{
				this.colorChangerForCantAction.Clear();
				this.colorChangerForCantAction = null;
			}
		}

		base.Dispose();
	}
}
