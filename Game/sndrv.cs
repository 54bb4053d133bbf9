/// <summary>
/// The sound driver as snd_mngr sees it: set up once, then per physical port (0..15) the notes
/// sounding on it, its sequence and the pitch bend of its voices.
/// </summary>
public static class sndrv
{
	public const int PORT_NUM = 16;

	public class CreateParam
	{
		public int StackSize;
		public int Priority;
	}

	private static bool init;
	private static CreateParam param;
	private static bool[] midi_play = new bool[PORT_NUM];
	private static bool[] note_on = new bool[PORT_NUM];
	private static bool[] sound_on = new bool[PORT_NUM];
	private static System.Collections.Generic.Dictionary<int, int> pitch_bend = new System.Collections.Generic.Dictionary<int, int>();

	public static void InitSound()
	{
		init = true;
		param = null;
		System.Array.Clear(midi_play, 0, PORT_NUM);
		System.Array.Clear(note_on, 0, PORT_NUM);
		System.Array.Clear(sound_on, 0, PORT_NUM);
		pitch_bend.Clear();
	}

	public static void CreateSound(CreateParam p)
	{
		if (init)
		{
			param = p;
		}
	}

	public static void DeleteSound()
	{
		for (int i = 0; i < PORT_NUM; i++)
		{
			StopMidi(i);
			AllNoteOff(i);
			AllSoundOff(i);
		}
		param = null;
		init = false;
	}

	public static void StopMidi(int port)
	{
		if (0 <= port && port < PORT_NUM)
		{
			midi_play[port] = false;
		}
	}

	public static void AllNoteOff(int port)
	{
		if (0 <= port && port < PORT_NUM)
		{
			note_on[port] = false;
		}
	}

	public static void AllSoundOff(int port)
	{
		if (0 <= port && port < PORT_NUM)
		{
			sound_on[port] = false;
			note_on[port] = false;
		}
	}

	/// <summary>
	/// Bends voice id of port: pitch is kept per voice (port * 256 + id).
	/// </summary>
	public static void VoicePitchBend(int port, int id, int pb_range, int key, int pitch)
	{
		if (0 <= port && port < PORT_NUM)
		{
			pitch_bend[port * 256 + id] = pitch;
		}
	}
}
