/// <summary>
/// The game's save steps shared by the screens and the event script: the script's auto-save
/// (StartSave, then UpdateSave each call until it reports done, then EndSave), whether the
/// map-jump auto-save and the suspend save are allowed, and the way back to the title.
/// </summary>
public static class SaveCommonProcess
{
	private enum SaveStep
	{
		None,
		Request,
		Done,
	}

	// マップ移動のオートセーブを止める / 一度だけ飛ばす
	public static bool DisableMapJumpAutoSave = false;
	public static bool SkipMapJumpAutoSave = false;

	private static bool suspendSaveEnabled = true;
	private static SaveStep step = SaveStep.None;
	private static eSaveCommonProcess saveSlot = eSaveCommonProcess.AutoSlot;

	public static void Initialize()
	{
		DisableMapJumpAutoSave = false;
		SkipMapJumpAutoSave = false;
		suspendSaveEnabled = true;
		step = SaveStep.None;
	}

	public static void EnableSuspendSave(bool enable)
	{
		suspendSaveEnabled = enable;
	}

	// 正しいスロット番号か
	public static bool IsIegalSlot(eSaveCommonProcess slot)
	{
		return 0 <= (int)slot && slot < eSaveCommonProcess.AllSlotNum;
	}

	/// <summary>
	/// Asks for a save of the game into slot; the save is written by the next UpdateSave.
	/// </summary>
	public static void StartSave(eSaveCommonProcess slot, eAutoSaveType type, int select, bool onlySave, bool quiet, int formOption)
	{
		UnityEngine.Debug.Assert(IsIegalSlot(slot));
		saveSlot = slot;
		step = SaveStep.Request;
	}

	/// <summary>
	/// True while the save is still going; false once it has been written (or nothing was asked).
	/// </summary>
	public static bool UpdateSave()
	{
		if (step == SaveStep.Request)
		{
			// The play time so far (the session's count starts again from it) and the map the game is on (Continue starts there) go into the save.
			dq_main.SaveData.PlayTimeSec += mloop.GetPlayTimeSec();
			mloop.InitPlayTime();
			dq_main.SaveData.SaveMapNo = dq_mapjump.GetMainMapNo();
			// The slot's clear-data backup, when it keeps one, is the same game state.
			if (!SaveDataAccessor.ForNormal.save(saveSlot, dq_main.SaveData, dq_main.SaveData))
			{
				UnityEngine.Debug.LogWarning("save failed: " + saveSlot);
			}
			step = SaveStep.Done;
			return true;
		}
		return false;
	}

	public static void EndSave()
	{
		step = SaveStep.None;
	}

	public static void ReturnTitleScene()
	{
		step = SaveStep.None;
		// The main loop ends as the script's _GOTO_TITLE ends it: the title mode loads its scene.
		dq_main.ExitDQMainLoop = true;
	}
}
