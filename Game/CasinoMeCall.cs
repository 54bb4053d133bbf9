/*
 * Plays a casino fanfare as a streaming ME in place of the scene BGM. Play fades out and pauses
 * the BGM, starts the stream and sets mePlayed. Each Update then calls Stop until Stop finds the
 * stream finished, closes it and resumes the BGM with a fade-in, which clears the flag.
 */
using System.Runtime.CompilerServices;

public class CasinoMeCall
{
	public CasinoMeCall() { }

	private static bool mePlayed;

	public static void Init()
	{
		CasinoMeCall.mePlayed = false;
	}

	public static void Play(CasinoMeCall.CasinoFanfareId fanfareId)
	{
		if (fanfareId == CasinoMeCall.CasinoFanfareId.DUMMY)
		{
			return;
		}
		// A request that arrives while an ME is reported as playing is dropped.
		if (!dq_sound.IsNowPlayingStreamingMe(0))
		{
			dqCScene scene = dq_menu.GetCmdEnvInfo().GetScene();
			snd_strm.VolFadeOut(scene, 0.6f);
			scene.PauseBGM();
			dq_sound.OpenStreamingMe((int)fanfareId, false);
			dq_sound.WaitMe(0.8f);
			dq_sound.PlayStreamingMe(true);
			CasinoMeCall.mePlayed = true;
		}
	}

	public static void Update()
	{
		if (CasinoMeCall.mePlayed && CasinoMeCall.Stop())
		{
			CasinoMeCall.mePlayed = false;
		}
	}

	public static bool Stop()
	{
		if (!dq_sound.IsNowPlayingStreamingMe(-1))
		{
			dqCScene scene = dq_menu.GetCmdEnvInfo().GetScene();
			dq_sound.CloseStreamingMe();
			scene.WaitBGM(0.5f);
			snd_strm.VolFadeIn(scene, 0.5f);
			scene.CueingBGM();
			scene.PlayBGM(0, -1);
			file.ClearReadBG();
			return true;
		}
		return false;
	}

	public enum CasinoFanfareId
	{
		CASINO_FANFARE_SML = 58,
		CASINO_FANFARE_MID,
		CASINO_FANFARE_BIG = 60,
		DUMMY = -1
	}
}
