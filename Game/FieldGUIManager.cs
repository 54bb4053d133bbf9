using UnityEngine;

/// <summary>
/// Field screen UI root: holds the field's UI parts (menu, pad, message window, balloons,
/// controller), hides and restores them on request, and opens the sub screens (shop, inn,
/// church, bank, coin, battle-load reception, 3-choice select, ending save) from their prefabs.
/// </summary>
public class FieldGUIManager : MonoBehaviour
{
	// 隠す要求の種類。ビットで重ねる
	public enum HideRequestPatturn
	{
		HideAll = 0,
		Talk,
		TalkNPC,
		HideTopPanel,
		PadTouchOnHold,
		FirstPersonView,
		LadderMode,
	}

	// 表示を許可するもの
	public enum EnableShowFlag
	{
		SmallMessage = 0,
	}

	private static FieldGUIManager instance;

	public static FieldGUIMenu GUIMenu;
	public static VirtualPadDir8 GUIPad;
	public static VirtualPadWindow GUIVPad;
	public static MessageWindowControl GUIMsgWin;
	public static TalkBalloonControl GUIBalloon;
	public static AnyTouchInput GUIAnyTouch;
	public static FieldController Controller;

	public FieldGUIMenu guiMenu;
	public VirtualPadWindow _joyWindow;
	public MessageWindowControl msgWin;
	public TalkBalloonControl balloon;
	public AnyTouchInput anyTouch;
	public FieldController controller;

	// 戻り値 (名前登録など)
	public int ReturnCord;

	// 要求ごとの数
	private int[] hideRequestCount = new int[System.Enum.GetValues(typeof(HideRequestPatturn)).Length];

	private bool isInitControl = false;

	public static FieldGUIManager Get()
	{
		return instance;
	}

	private void Awake()
	{
		instance = this;
		GUIMenu = guiMenu;
		GUIVPad = _joyWindow;
		GUIMsgWin = msgWin;
		GUIBalloon = balloon;
		GUIAnyTouch = anyTouch;
		Controller = controller;
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
			GUIMenu = null;
			GUIPad = null;
			GUIVPad = null;
			GUIMsgWin = null;
			GUIBalloon = null;
			GUIAnyTouch = null;
			Controller = null;
		}
	}

	public bool IsInitControl
	{
		get { return isInitControl; }
	}

	/// <summary>
	/// The field controls can be used once the controller exists.
	/// </summary>
	public bool IsControl
	{
		get { return isInitControl && Controller != null; }
	}

	/// <summary>
	/// Done once the pad window has made its pad and the controller its panels; until then FieldNGUI
	/// calls this every frame.
	/// </summary>
	public void InitControl()
	{
		if (_joyWindow != null)
		{
			if (_joyWindow.Pad == null)
			{
				return;
			}
			GUIPad = _joyWindow.Pad;
			SetVirtualPadSize((VirtualPadWindow.VirtualPadSize)dq_main.SaveData.UiOption.PadSize);   // the kept size, from the field's start
		}
		// The command button opens the field command menu; once the controller has made its panels
		// (they start blank and locked), the field's default panel and the camera's drag areas are shown and can be touched.
		if (Controller != null)
		{
			if (!Controller.IsLoaded)
			{
				return;
			}
			// The camera control's start adds the drag areas' input and hides them: shown once it has run.
			if (Controller.CameraControl.upperCameraPanel.GetComponent<UIInputButton>() == null)
			{
				return;
			}
			Controller.ButtonPanel.PressMenuDelegate = dq_main.PressFieldMenu;
			Controller.ButtonPanel.PressLandingDelegate = () => UnityMain.LandingTrigger = true;	// the ship's and the bird's landing, for this frame
			Controller.ButtonPanel.PressMirrorDelegate = MirrorControl;	// the mirror button: the controls to the other side
			Controller.ButtonPanel.PressEyeDelegate = () => camctrl.unityControlEye = true;	// the eye: the camera's control enters or leaves the first-person view
			Controller.ButtonPanel.PressOnePersonDelegate = () => camctrl.unityControlEye = true;	// the long press on the one-person view point: the same
			SetControlType(FieldControllerType.Default);
			Controller.ButtonPanel.PressDirectMapDelegate = () => dq_main.OpenMenu(DQ_CMD.DQ_CMD_AREA_MAP, LM.LM_MENU);	// the minimap's panel: the map screen
			Controller.ButtonPanel.PressLoulaDelegate = PressLoula;	// the flick tab's Loula icon
			Controller.GetComponentInChildren<FlickTab>().Init();	// the flick tab's icons and its tab button (SendFlickTabMove)
			ForceSetFlickTab();		// shown while an icon can sit on it
			Controller.SetInputLock(false);
			Controller.CameraControl.ShowUpper(true);
			Controller.CameraControl.ShowLower(true);
			// The accompanying NPC's talk button comes with the controls (shown while an NPC goes with the party:
			// the scene's party NPCs preset it again, as the controls are made anew after a casino game).
			if (StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get() != null)
			{
				StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get().StartMenu();
				npcload.PresetNPCTalkButton(mloop.GetMainScene());
			}
		}
		isInitControl = true;
	}

	#region hide
	public bool IsHide(HideRequestPatturn patturn)
	{
		return hideRequestCount[(int)patturn] > 0;
	}

	public void HideRequest(HideRequestPatturn patturn)
	{
		hideRequestCount[(int)patturn]++;
		ApplyHide();
	}

	/// <summary>
	/// A restore without a matching hide is ignored.
	/// </summary>
	public void RestoreRequest(HideRequestPatturn patturn)
	{
		if (hideRequestCount[(int)patturn] > 0)
		{
			hideRequestCount[(int)patturn]--;
		}
		ApplyHide();
	}

	private bool IsHideAny()
	{
		foreach (int count in hideRequestCount)
		{
			if (count > 0)
			{
				return true;
			}
		}
		return false;
	}

	// The controller and the pad stay hidden while any request is held; the first-person view's request, held alone, hides the
	// pad and leaves the controller up: its eye leaves the view, its upper drag area turns it, its panel holds the flick tab the view forces.
	private void ApplyHide()
	{
		bool show = !IsHideAny();
		bool firstPerson = IsHide(HideRequestPatturn.FirstPersonView) && System.Array.FindAll(hideRequestCount, count => count > 0).Length == 1;
		if (Controller != null)
		{
			Controller.gameObject.SetActive(show || firstPerson);
		}
		if (_joyWindow != null)
		{
			_joyWindow.gameObject.SetActive(show && !IsHide(HideRequestPatturn.PadTouchOnHold));
		}
	}

	/// <summary>
	/// The small message shows only while the field is not hidden for talk or all.
	/// </summary>
	public bool IsShowEnabled(EnableShowFlag flag)
	{
		switch (flag)
		{
		case EnableShowFlag.SmallMessage:
			return !IsHide(HideRequestPatturn.HideAll) && !IsHide(HideRequestPatturn.Talk);
		}
		return true;
	}

	// イベントからの復帰: 全ての要求を取り消す
	public void EVM_FIELD_RESTORE_UI()
	{
		for (int i = 0; i < hideRequestCount.Length; i++)
		{
			hideRequestCount[i] = 0;
		}
		ApplyHide();
		if (IsControl) ForceSetFlickTab();		// the icons the event made usable (a RULA destination opened); the controls' start does it too
	}

	// The board returns to the field (its menu ended): the touch menu, still open, closes as its close button closes it,
	// once the frame's flows have run (the screen that ended the board goes on with its windows in this frame).
	// Returns 1 once the field UI is shown again.
	public int EVM_FIELD_RETURN_MAIN_WAIT()
	{
		if (GUIMenu != null && TouchGameUtility.fieldMenuOpened) GUIMenu.Invoke("EventCloseDelegate", 0f);
		return IsHideAny() ? 0 : 1;
	}

	// As EVM_FIELD_RETURN_MAIN_WAIT, the field UI staying hidden. Returns 1 once no sub screen is running.
	public int EVM_FIELD_RETURN_MAIN_NOUI_WAIT()
	{
		if (GUIMenu != null && TouchGameUtility.fieldMenuOpened) GUIMenu.Invoke("EventCloseDelegate", 0f);
		return (GUIMenu == null || !GUIMenu.gameObject.activeSelf) ? 1 : 0;
	}
	#endregion

	#region controller
	public void SetControlType(FieldControllerType type)
	{
		if (Controller != null)
		{
			Controller.Type = type;
			Controller.SetInputLock(false);	// the change locks the panels for the switch; the field goes on under the new type's (the topo's eye, a ride's end)
		}
	}

	/// <summary>
	/// The mirror button: the field's controls change sides (the button panel, the accompanying NPC's talk button and the
	/// pad, whose centre each press reads from its place); a second press brings them back.
	/// </summary>
	public void MirrorControl()
	{
		Controller.ButtonPanel.Mirror();
		if (StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get() != null)
		{
			StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get().Mirror();
		}
		TouchGUICommon.TransformMirror(GUIPad.transform);
	}

	public void SetEnableLandingButton(bool enable)
	{
		if (Controller != null)
		{
			Controller.ButtonPanel.SetEnableLandingButton(enable);
		}
	}

	public void SetEnableShinchoShadowButton(bool enable)
	{
		if (Controller != null)
		{
			Controller.ButtonPanel.SetEnableShinchoShadowButton(enable);
		}
	}

	public void ChangeUpperCameraControl(FieldCameraControl.ViewMode mode)
	{
		if (Controller != null)
		{
			Controller.CameraControl.UpdateUpperCameraArea(mode);
		}
	}

	public void ForceSetFlickTab()
	{
		if (Controller != null)
		{
			Controller.ButtonPanel.SetDispFlickTab(true);
		}
	}

	public void ForceCloseFlickTab()
	{
		if (Controller != null)
		{
			Controller.ButtonPanel.SetDispFlickTab(false);
		}
	}

	// フリックタブに乗るアイコンの数
	public int GetIconOnFlickTabNum()
	{
		FlickTab flickTab = Controller != null ? Controller.GetComponentInChildren<FlickTab>() : null;
		return flickTab != null ? flickTab.GetDispIconNum() : 0;
	}

	// The flick tab's button (FlickTab.Init hands it this method by name).
	public void SendFlickTabMove()
	{
		FlickTab flickTab = Controller != null ? Controller.GetComponentInChildren<FlickTab>() : null;
		if (flickTab != null)
		{
			flickTab.SendFlickTabMove();
		}
	}

	// The Loula icon: the touch menu's spell screen on the caster with RULA chosen, driven a step a frame
	// (ShortcutLoura.CheckLouraWindowStatus, until it returns 1).
	private ShortcutLoura shortcutLoura;

	private void PressLoula()
	{
		dq_main.PressFieldMenu();
		shortcutLoura = new ShortcutLoura();
		shortcutLoura.StartShortcutLoura();
	}

	private void Update()
	{
		if (shortcutLoura != null && shortcutLoura.CheckLouraWindowStatus() == 1)
		{
			shortcutLoura = null;
		}
	}

	public void UpdateFlickTabWidth(int num)
	{
		FlickTab flickTab = Controller != null ? Controller.GetComponentInChildren<FlickTab>() : null;
		if (flickTab != null)
		{
			flickTab.UpdateFlickTabStatus(num);
		}
	}

	/// <summary>
	/// The pad size chosen in the settings screen: kept in the save's UI options (which the settings
	/// screen's cursor starts from) and given to the pad's window.
	/// </summary>
	public void SetVirtualPadSize(VirtualPadWindow.VirtualPadSize size)
	{
		dq_main.SaveData.UiOption.PadSize = (int)size;
		if (_joyWindow != null)
		{
			_joyWindow.PadSize = size;
		}
	}
	#endregion

	#region open sub screen
	public void OpenShop()
	{
		GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.shopRoot, SubMenuPrefabs.Instance.shopPrefabPath);
	}

	public void OpenInn()
	{
		GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.innRoot, SubMenuPrefabs.Instance.innPrefabPath);
	}

	public void OpenChurch()
	{
		GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.churchRoot, SubMenuPrefabs.Instance.churchPrefabPath);
	}

	public void OpenBank()
	{
		GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.bankRoot, SubMenuPrefabs.Instance.bankPrefabPath);
	}

	public void OpenCoin()
	{
		GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.coinRoot, SubMenuPrefabs.Instance.coinPrefabPath);
	}

	public void OpenBattleLoadReception()
	{
		GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.battleLoadReceptionRoot, SubMenuPrefabs.Instance.battleLoadReceptionPrefabPath);
	}

	public void OpenEndingSave()
	{
		GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.endingSaveRoot, SubMenuPrefabs.Instance.endingSavePrefabPath);
	}

	public void OpenStaffRoll()
	{
		GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.staffRollRoot, SubMenuPrefabs.Instance.staffRollPrefabPath);
	}

	/// <summary>
	/// The mode and choices are handed to the screen before its first update.
	/// </summary>
	public void OpenSelect3over(iSelect3overWindow.eSelectMode mode, string[] msgs)
	{
		GameObject obj = GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.select3overRoot, SubMenuPrefabs.Instance.select3overPrefabPath);
		iSelect3overUI ui = obj.GetComponent<iSelect3overUI>();
		ui.SetSelectMode(mode);
		ui.SetSelectText(msgs);
	}
	#endregion
}
