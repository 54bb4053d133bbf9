/*
 * Loads the roulette sound bank into the shared CasinoSeCall sound id, then plays, stops or fades
 * out effects by passing each enum value as the effect index; no member has value 5, and DUMMY
 * passes -1.
 */
using System.Runtime.CompilerServices;

public class RouletteSeCall : CasinoSeCall
{
	public RouletteSeCall() { }

	public static void Init()
	{
		CasinoSeCall.sndFileName = "EN_900";
		CasinoSeCall.SndLoad();
	}

	public static void Play(RouletteSeCall.RouletteSeId id)
	{
		snd_mngr.sndSePlay(CasinoSeCall.sndId, (int)id, 0);
	}

	public static void Stop(RouletteSeCall.RouletteSeId id)
	{
		snd_mngr.sndSeStop(CasinoSeCall.sndId, (int)id, 0);
	}

	public static void FadeOut(RouletteSeCall.RouletteSeId id, float time)
	{
		snd_mngr.SeFadeOutSeID(CasinoSeCall.sndId, (int)id, time);
	}

	public enum RouletteSeId
	{
		ROU_CURSOR,
		ROU_COIN_UP,
		ROU_START,
		ROU_ROLL,
		ROU_BALL_IN,
		ROU_ROLL_START = 6,
		ROU_BALL_BOUND,
		ROU_COIN_LOST,
		ROU_COUNT,
		ROU_COIN_DOWN,
		DUMMY = -1
	}
}
