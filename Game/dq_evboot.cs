using UnityEngine;

/// <summary>
/// Field actions that boot an event from the menu or a button: the warp spell and its item
/// (Rula), the escape spell (Rilemito), the whistle, the failed warp, found-item icons and what a
/// pot or barrel holds.
/// </summary>
public static class dq_evboot
{
	public const int RESULT_OK		= (int)REXE.RULA_OK;
	public const int RESULT_NG		= (int)REXE.RULA_NG;
	public const int RESULT_ROOF	= (int)REXE.RULA_ROOF;

	/// <summary>Frames the party reels after hitting the ceiling.</summary>
	public const int RULA_FAIL_FRAME = 30;

	private static int				RulaFailCount = -1;
	private static CFindItemControl	FindItem = new CFindItemControl();

	/// <summary>
	/// The warp works here: the map allows it and, for a chosen destination (jump_no &gt;= 0), that
	/// one is registered and open; with no destination any open one will do. exec hands the warp
	/// to the menu's end action. result tells why not (REXE).
	/// </summary>
	public static bool CheckRoolaBoot(dqCScene scene, DQ_CMDENDACT act, int jump_no, bool exec, out int result)
	{
		REXE r = dq_mapinfo.CheckRulaMap(dq_mapjump.GetNowMapNo());
		result = (int)r;
		if (r != REXE.RULA_OK) {
			return false;
		}
		if (!HasRulaDestination(jump_no)) {
			result = RESULT_NG;
			return false;
		}
		if (exec) {
			dq_menu.DQCmdArg.endact = act;
			dq_menu.DQCmdArg.endvol[0] = jump_no;
		}
		return true;
	}

	/// <summary>The shortcut button's warp: as CheckRoolaBoot, no area is chosen (sub_area_id -1).</summary>
	public static bool CheckShortcutRoolaBoot(dqCScene scene, DQ_CMDENDACT act, int jump_no, out int sub_area_id)
	{
		sub_area_id = -1;
		int result;
		return CheckRoolaBoot(scene, act, jump_no, false, out result);
	}

	private static bool HasRulaDestination(int jump_no)
	{
		CDqSaveData sv = dq_main.SaveData;
		if (0 <= jump_no) {
			return sv.CheckRulaEnable(dq_mapinfo.GetRulaMapBitFlagNo(jump_no));
		}
		for (int i = 0; i < 128; i++) {
			if (sv.CheckRulaEnable(i)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The escape spell works on maps marked for it; elsewhere result is 3 inside buildings
	/// (hits the ceiling) and 1 otherwise. exec hands it to the menu's end action.
	/// </summary>
	public static bool CheckRilemitBoot(dqCScene scene, int type, int map_no, bool exec, out int result)
	{
		if (!dq_mapinfo.CheckRelemitoMap(map_no)) {
			result = dq_mapinfo.InIntriorMap(map_no) ? RESULT_ROOF : RESULT_NG;
			return false;
		}
		result = RESULT_OK;
		if (exec) {
			dq_menu.DQCmdArg.endact = DQ_CMDENDACT.DQ_CMDENDACT_RILEMITO;
		}
		return true;
	}

	/// <summary>
	/// The whistle calls monsters where battles happen: 1 when it works here, 0 when not.
	/// </summary>
	public static int CheckWhitleBoot()
	{
		int map_no = dq_mapjump.GetMainMapNo();
		return (dq_mapinfo.IsBootBattle(map_no) && dq_mapinfo.IsBootNormalEncount(map_no)) ? 1 : 0;
	}

	/// <summary>
	/// A warp that hit the ceiling: true while the party still reels (callers wait), false once
	/// it is over (the next call starts a new one).
	/// </summary>
	public static bool RulaFailCommandEnd(dqCScene scene)
	{
		if (RulaFailCount < 0) {
			RulaFailCount = RULA_FAIL_FRAME;
		}
		if (0 < RulaFailCount--) {
			return true;
		}
		RulaFailCount = -1;
		return false;
	}

	//------------------------------------------------------------------
	// 発見アイテム

	public static void FindItemEntry(int item_no, Vector3 pos)
	{
		FindItem.SetScene(mloop.GetMainScene());
		FindItem.Entry(item_no, pos);
	}

	public static void FindItemStep(dqCScene scene)
	{
		if (FindItem.IsActive()) {
			FindItem.Step();
		}
	}

	public static void FindItemDraw(dqCScene scene)
	{
		if (FindItem.IsActive()) {
			FindItem.ApplyGameObject();
		}
	}

	/// <summary>
	/// What a pot or barrel holds: the first value of the event point of the main map named like
	/// the part (0 when there is none).
	/// </summary>
	public static int GetTreasureContents(CMapParts parts)
	{
		if (!parts || parts.GetName() == null) {
			return 0;
		}
		CMap map = mloop.GetMainScene().GetMainMap();
		if (!map) {
			return 0;
		}
		CFuncPoint fp = map.FuncPointMngr.Search(parts.GetName());
		if (!fp || fp.event_data == null) {
			return 0;
		}
		return fp.event_data.param1;
	}
}
