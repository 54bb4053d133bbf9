/// <summary>
/// Reads and copies the sound options held in the system save data. Each volume getter returns the
/// stored volume only when its switch equals 1, and 0 otherwise. UpdateSystemOption pushes the
/// current settings to the sound port and the main scene, and does nothing when no sound options
/// exist.
/// </summary>
public static class user_conf
{
	public static int GetConfigSoundVol()
	{
		SvSoundOption soundOption = dq_main.SystemSaveData.SoundOption;
		int result = 0;
		if (soundOption.BgmSw == 1)
		{
			result = soundOption.BgmVol;
		}
		return result;
	}
	public static int GetConfigSeVol()
	{
		SvSoundOption soundOption = dq_main.SystemSaveData.SoundOption;
		int result = 0;
		if (soundOption.SeSw == 1)
		{
			result = soundOption.SeVol;
		}
		return result;
	}
	public static void CopySoundOption(SvSoundOption dst, SvSoundOption src)
	{
		dst.BgmSw = src.BgmSw;
		dst.BgmVol = src.BgmVol;
		dst.SeSw = src.SeSw;
		dst.SeVol = src.SeVol;
	}
	public static void UpdateSystemOption()
	{
		SvSoundOption soundOption = dq_main.SystemSaveData.SoundOption;
		if (null == soundOption)
		{
			return;
		}
		dq_sound.SoundPortVolUpdate();
		mloop.GetMainScene().SoundDefVolUpdate();
	}
}
