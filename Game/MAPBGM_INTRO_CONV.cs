/// <summary>
/// A BGM with an intro (intro_on) and the same BGM without it (intro_off).
/// </summary>
public class MAPBGM_INTRO_CONV
{
	public int intro_on;
	public int intro_off;

	public MAPBGM_INTRO_CONV(int intro_on, int intro_off)
	{
		this.intro_on = intro_on;
		this.intro_off = intro_off;
	}
}
