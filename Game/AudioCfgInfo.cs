/// <summary>
/// One entry of an audio config table (BGM, ME, movie sound): its file name, volume and loop
/// flag, and the bank and sound ids the sound system gave it (-1: no sound made).
/// </summary>
public class AudioCfgInfo : CppClass
{
	public string name;
	public float vol;
	public sbyte loop;
	public int bankID;
	public int soundID = -1;
}
