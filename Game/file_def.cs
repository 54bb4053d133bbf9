/// <summary>
/// Device choices: general files load from DEV_SD_SEC and sound files from DEV_SD.
/// </summary>
public static class file_def
{
	public const DEV FILE_DEV = DEV.DEV_SD_SEC;			// ﾌｧｲﾙﾃﾞﾊﾞｲｽ指定
	public const string CURRENT_DIR = "";		// 外部から参照するカレントディレクトリパス
	public const DEV SOUND_FILE_DEV = DEV.DEV_SD;	// Sound load-dev
}
