/// <summary>
/// The sounds a scene loads (a line of the sound file table): BGM, base, field, environment
/// (with its sequence and volume), object and event banks. -1: none.
/// </summary>
public class SND_FILE : CppClass
{
	public short id;
	public short bgm;
	public short bs;
	public short fg;
	public short env;
	public short env_sq;
	public short env_vol;
	public short[] ob = new short[dq_sound.SND_FILE_OBNUM];
	public short[] event_ = new short[2];
}
