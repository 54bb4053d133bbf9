// How monsters answer a threat ("odokasu"): NONE no threat; they may run, be surprised, attack (3: the sudden
// attack's line, 410 + 3, CBtlMessage.make_threaten_msg) or not react.
public enum THREATEN
{
	NONE,
	RUNAWAY,
	SURPRISED,
	ATTACK,
	NOREACTION,
}
