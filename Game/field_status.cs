/// <summary>
/// Drives the field status overlay through the shared menu parts manager from menu_base:
/// InitFieldDrawStatus disables the manager, and SetupFieldDrawStatus enables it. Setup also loads
/// the field and battle status part tables into the EXT layer, nests the battle status control
/// under the field status main frame, hides some parts and positions the frame. StepFieldDrawStatus
/// and DrawFieldDrawStatus then advance and render the manager. All three of these return early
/// when the manager converts to false.
/// </summary>
public static class field_status {
	public static void InitFieldDrawStatus() {
		CMenuPartsGroupManager menuPartsMan = menu_base.GetMenuPartsMan();
		menuPartsMan.Disable();
	}

	public static void SetupFieldDrawStatus() {
		CMenuPartsGroupManager menuPartsMan = menu_base.GetMenuPartsMan();
		if (!(bool)menuPartsMan)
        {
            return;
        }
        menuPartsMan.Enable();
		menuPartsMan.ReleaseGroupLayer(eMPARTS_LAYER.MPTS_LAYER_EXT, eRELEASE_LAYERMODE_.RELEASE_LAYER_OVER);
		menuPartsMan.SetIndexEntry(menu_parts_tbl._menu_parts_fieldsts_table, eMPARTS_LAYER.MPTS_LAYER_EXT, false, false);
		menuPartsMan.SetIndexEntry(menu_parts_tbl._menu_parts_btl_status, eMPARTS_LAYER.MPTS_LAYER_EXT, false, false);
		menuPartsMan.ChangeParent(eMPTS_UNIQUE_ID.MUID_FRM_BTL_STATUS_CONTROL, eMPTS_UNIQUE_ID.MUID_FLDSTS_MAINFRAME, false);
		menuPartsMan.UpdateFrameRelation();
		menuPartsMan.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FLDSTS_MAINFRAME, true, -1);
		int[] hideParts = new int[] {
			1000,
			1001,
			1002,
			1003,
			1004,
			100099,
			1031,
			-1
		};
		menu_parts_utl.MenuPartsVisibilityFlag(hideParts, false);
		// The value returned by SetChrStatusWindow, truncated to int, is subtracted from 482 for
		// the frame's x, so a larger value moves the frame left.
		int statusWidth = (int)dq_menuwin.SetChrStatusWindow();
		// For a screen height of 720 this gives 720 - 20 - 132 = 568.
		int frameY = mglib.mgGetDrawManager().GetScreenHeight() - 20 - 132;
		menuPartsMan.SetPos(eMPTS_UNIQUE_ID.MUID_FLDSTS_MAINFRAME, 482 - statusWidth, frameY);
	}

	public static void StepFieldDrawStatus() {
		CMenuPartsGroupManager menuPartsMan = menu_base.GetMenuPartsMan();
		if (!(bool)menuPartsMan)
        {
            return;
        }
        menuPartsMan.Step();
	}

	public static void DrawFieldDrawStatus() {
		CMenuPartsGroupManager menuPartsMan = menu_base.GetMenuPartsMan();
		if (!(bool)menuPartsMan)
        {
            return;
        }
        menuPartsMan.Draw();
	}
}
