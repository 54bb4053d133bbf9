/// <summary>
/// モンスターチーム編成 (field menu, misc command): normal_cmd._EVM_FIELD_CMD_MONSTEAM_HENSEI calls
/// Init_2 once the menu's memory is handed back, then Key_2 each frame until it is nonzero.
/// </summary>
public static class mos_team
{
	// 0: idle, 1: started by Init_2
	static int progress = 0;

	/// <summary>
	/// The arrangement works in the command stack given here (kept as mos_team_arange's
	/// mons_arrange_stack for the team screens).
	/// </summary>
	public static void MonsTeamArrangeInit_2(mgCStack stack)
	{
		mos_team_arange.mons_arrange_stack = stack;
		progress = 1;
	}

	/// <summary>
	/// 0 while the arrangement runs; 1 to go back to the misc menu (2 would leave the whole menu).
	/// The touch port edits teams in the field menu's own team windows, so this console screen has
	/// no pages of its own: a started arrangement ends on its next step, gives its stack back and
	/// returns to the misc menu.
	/// </summary>
	public static int MonsTeamArrangeKey_2()
	{
		switch (progress)
		{
		case 1:
			progress = 0;
			mos_team_arange.mons_arrange_stack = null;
			return 1;
		}
		return 0;
	}
}
