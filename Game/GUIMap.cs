/*
 * Drives the map screen as a state machine. Start hides the field GUI and starts map motion. Init
 * hands the shared mode, window and close button to GUIMapCommon. Update turns each command
 * GUIMapCommon returns into input locks and field camera toggles, and Term restores the field and
 * destroys the object. Create instantiates the prefab and sets mode, entrance and fade callbacks
 * before Start runs, and TouchGameUtility.mapWindowOpened guards StartMap and EndMap so each runs
 * its work once per open and close.
 */
using UnityEngine;

public class GUIMap : StateFlowBaseTemplate<GUIMap, GUIMapStatus>, IControlPhysicalButton, IPhysicalBackButton
{
	public GUIMapCommon mapCommon;

	public GUIMapWindow windowControl;

	public FieldCloseButtonWindow closeBtn;

	/// <summary>
	/// Static, so SetMapMode on any instance sets the mode every GUIMap passes to OnInit.
	/// </summary>
	private static GUIMapMode mapMode;

	public GUIMapEntrance mapEntrance;

	public static GUIMapMode gMapMode;

	public static GUIMapEntrance gMapEntrance;

	private void Awake()
	{
		// Awake runs when the prefab is instantiated, before Create calls SetMapEntrance, so this
		// reset does not overwrite the entrance Create passes in.
		mapEntrance = GUIMapEntrance.None;
	}

	private void Start()
	{
		StartMap();
		currentStatus = GUIMapStatus.Init;
		updateStatus = true;
	}

	protected override void OnDestroyInner()
	{
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			mapCommon = null;
			windowControl = null;
			closeBtn = null;
		}
		base.OnDestroyInner();
	}

	protected override void UpdateStatus()
	{
		switch (currentStatus)
		{
		case GUIMapStatus.Init:
			// Paired with PopInterface in the Term case.
			UICamera.PushInterface(this);
			mapCommon.OnInit(mapMode, windowControl, closeBtn);
			SetNextStatus(GUIMapStatus.Update);
			break;
		case GUIMapStatus.Update:
		{
			GUIMapUpdateRetCmd cmd = mapCommon.OnUpdate();
			ProcessRetCmd(cmd);
			break;
		}
		case GUIMapStatus.Term:
			EndMap();
			NGUITools.Destroy(base.gameObject);
			UICamera.PopInterface(this);
			break;
		}
		ChangeNextStatus();
	}

	protected override void Quit()
	{
		mapCommon.CloseButton();
	}

	public override void CloseButton()
	{
		base.CloseButton();
	}

	public void OnClickPhysicalBackButton()
	{
		if (mapCommon.IsThereCloseButton())
		{
			CloseButton();
		}
	}

	public bool CanOpenQuitDialog()
	{
		return false;
	}

	public void DestroyMapTopWindow()
	{
		windowControl.DestroyImmediateWindow();
		closeBtn.DestroyImmediateWindow();
	}

	private void ProcessRetCmd(GUIMapUpdateRetCmd cmd)
	{
		switch (cmd)
		{
		case GUIMapUpdateRetCmd.OpenFadeOut:
			UICamera.LockInput(base.gameObject.name);
			// The static gMapEntrance decides which input group is unlocked again after this
			// object's input is locked. The Item path unlocks Tool only when the world map info is
			// GUID_SUBI_HIKARI_KOURO.
			if (gMapEntrance == GUIMapEntrance.Item)
			{
				if (fldcmd_item.drive_world_map_info == GUID_SUBI.GUID_SUBI_HIKARI_KOURO)
				{
					UICamera.UnlockInput("Tool");
				}
			}
			else if (gMapEntrance == GUIMapEntrance.Field)
			{
				UICamera.UnlockInput("ButtonPanel");
			}
			break;
		case GUIMapUpdateRetCmd.PostOpenFadeOut:
			UICamera.UnlockInput(base.gameObject.name);
			// The field is turned off only for map modes other than dungeon and town.
			if (guidmap.GetDQMapMode != DQMAP.DQMAP_DUNGEON && guidmap.GetDQMapMode != DQMAP.DQMAP_TOWN)
			{
				FieldOff();
			}
			break;
		case GUIMapUpdateRetCmd.CloseFadeOut:
			UICamera.LockInput(base.gameObject.name);
			break;
		case GUIMapUpdateRetCmd.PostCloseFadeOut:
			UICamera.UnlockInput(base.gameObject.name);
			FieldOn();
			guidmap.ResetMapMotion();
			break;
		case GUIMapUpdateRetCmd.End:
			SetNextStatus(GUIMapStatus.Term);
			break;
		}
	}

	public void FieldOff()
	{
		// Reads the instance mapEntrance, so non-field openings leave the main camera and draw bit
		// 4 untouched.
		if (mapEntrance == GUIMapEntrance.Field)
		{
			App.cameraManager.UnityCameraEnable(CameraID.MAIN, false);
			dq_main.GetMainDrawInfo().SetBit(4, true);
		}
	}

	public void FieldOn()
	{
		if (mapEntrance == GUIMapEntrance.Field)
		{
			App.cameraManager.UnityCameraEnable(CameraID.MAIN, true);
			dq_main.GetMainDrawInfo().SetBit(4, false);
		}
	}

	private void StartMap()
	{
		// The shared flag makes a second StartMap without an EndMap in between do nothing.
		if (!TouchGameUtility.mapWindowOpened)
		{
			TouchGameUtility.mapWindowOpened = true;
			if (mapEntrance == GUIMapEntrance.Field)
			{
				FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.HideAll);
			}
			guidmap.SetMapMotion();
			dq_ctrl.ClearNoInputTime();
		}
	}

	private void EndMap()
	{
		if (TouchGameUtility.mapWindowOpened)
		{
			TouchGameUtility.mapWindowOpened = false;
			if (mapEntrance == GUIMapEntrance.Field)
			{
				FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.HideAll);
			}
			else
			{
				// Non-field entrances reinitialize the map guide with the current main scene
				// instead of restoring the hidden field GUI.
				guidmap.InitGuidMapEach(mloop.GetMainScene());
			}
		}
	}

	public void SetMapMode(GUIMapMode mode)
	{
		mapMode = mode;
	}

	public void SetMapEntrance(GUIMapEntrance entrance)
	{
		mapEntrance = entrance;
	}

	public static void Create(GUIMapMode mode, GUIMapEntrance entrance, GUIMapWorld.FadeFuncion openFadeOutEndFunc, GUIMapWorld.FadeFuncion closeFadeOutEndFunc)
	{
		GameObject gameObject = GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.guiMapRoot, SubMenuPrefabs.Instance.guiMapPrefabPath);
		GUIMap component = gameObject.GetComponent<GUIMap>();
		component.SetMapMode(mode);
		component.SetMapEntrance(entrance);
		component.mapCommon.mapWorld.SetOpenFadeOutDelegate(openFadeOutEndFunc);
		component.mapCommon.mapWorld.SetCloseFadeOutDelegate(closeFadeOutEndFunc);
	}
}
