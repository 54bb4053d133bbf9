// Load state of a play-sequence temporary object.
public enum BPS_LOAD_STAT
{
	NONE,
	WAIT,
	NOWLOAD,
	END,
}
