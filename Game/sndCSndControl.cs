/// <summary>
/// A scene's sound control: UpdateVol puts every port's volume back through snd_mngr, so a
/// changed default port volume takes effect.
/// </summary>
public class sndCSndControl : CppClass
{
	public void UpdateVol()
	{
		for (int i = 0; i < (int)SND_PORT.MAX; i++)
		{
			snd_mngr.sndSetPortVol((SND_PORT)i, snd_mngr.sndGetPortVol((SND_PORT)i));
		}
	}
}
