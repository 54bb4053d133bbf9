namespace dqe_sound
{
	/// <summary>
	/// Start-up of the game's streaming: the stream library and whether the game streams its BGM.
	/// </summary>
	public static class game_stream
	{
		public const int STREAM_PRIORITY = 30;

		private static bool game_stream_flag;

		public static void InitLibStream()
		{
			snd_strm.InitStream(STREAM_PRIORITY);
		}

		public static void SetGameStreamFlag(bool flag)
		{
			game_stream_flag = flag;
		}
	}
}
