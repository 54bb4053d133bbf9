/*
 * Loads the bingo sound bank into the shared CasinoSeCall sound id, then plays or stops effects by
 * passing each enum value as the effect index; no member has value 5, and DUMMY passes -1.
 */
using System.Runtime.CompilerServices;

public class BingoSeCall : CasinoSeCall
{
	public BingoSeCall() { }

	public static void Init()
	{
		CasinoSeCall.sndFileName = "EN_901";
		CasinoSeCall.SndLoad();
	}

	public static void Play(BingoSeCall.BingoSeId id)
	{
		snd_mngr.sndSePlay(CasinoSeCall.sndId, (int)id, 0);
	}

	public static void Stop(BingoSeCall.BingoSeId id)
	{
		snd_mngr.sndSeStop(CasinoSeCall.sndId, (int)id, 0);
	}

	public enum BingoSeId
	{
		BINGO_HOIMI_DOWN = 1,
		BINGO_HOIMI_UP,
		BINGO_BALL_THROW,
		BINGO_BALL_IN,
		BINGO_START = 6,
		BINGO_NUMBER_DISP,
		BINGO_REACH,
		DUMMY = -1
	}
}
