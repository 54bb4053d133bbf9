/// <summary>
/// Eight patterns whose TABLE and ROT values are interleaved, so TABLE_3 equals 4 rather than 3.
/// </summary>
public enum PATTERN_AI
{
	TABLE_0,
	TABLE_1,
	TABLE_2,
	ROT_A,
	TABLE_3,
	ROT_B,
	ROT_C,
	ROT_G
}
