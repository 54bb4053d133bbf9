/// <summary>
/// Indexes hit-score kinds from zero, covering HP and MP damage and healing, tension and counter.
/// </summary>
public enum HITSCORE
{
	DMG = 0,
	HEAL,
	TENSION,
	MPDMG,
	MPHEAL,
	COUNTER,
}
