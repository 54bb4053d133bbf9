/*
 * Loads the slot sound bank into the shared CasinoSeCall sound id, then plays or stops effects by
 * passing each enum value as the effect index; no member has value 3 or 4.
 */
using System.Runtime.CompilerServices;

public class SlotSeCall : CasinoSeCall
{
	public SlotSeCall() { }

	public static void Init()
	{
		CasinoSeCall.sndFileName = "EN_902";
		CasinoSeCall.SndLoad();
	}

	public static void Play(SlotSeCall.SlotSeId id)
	{
		snd_mngr.sndSePlay(CasinoSeCall.sndId, (int)id, 0);
	}

	public static void Stop(SlotSeCall.SlotSeId id)
	{
		snd_mngr.sndSeStop(CasinoSeCall.sndId, (int)id, 0);
	}

	public enum SlotSeId
	{
		SLOT_BET,
		SLOT_START,
		SLOT_ROLL,
		SLOT_COUNT_STOP = 5,
		DUMMY = -1
	}
}
