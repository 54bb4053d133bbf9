/// <summary>Piece of btl_savedata: the names of the int battle flags the battle record reads.</summary>
public static partial class btl_savedata
{
	/// <summary>
	/// Slots of CSaveBattleData.flag_chk_val_i kept at the record checkpoint (CDQCommandManager
	/// writes 5 money ... 14 kills): the play time, encounters, distance walked and monsters beaten.
	/// </summary>
	public enum BtlFlag
	{
		PLAY_TIME = 10,
		ENCOUNT_COUNTER = 12,
		WALK_DISTANCE = 13,
		KILL_COUNTER = 14,
	}
}
