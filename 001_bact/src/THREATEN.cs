// How monsters answer a threat ("odokasu"): NONE no threat; they may attack, run, be surprised or not react.
public enum THREATEN
{
	NONE,
	ATTACK,
	RUNAWAY,
	SURPRISED,
	NOREACTION,
}
