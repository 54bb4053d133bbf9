/// <summary>
/// Eight values; ROT_1_2 is 0, which is the default of any unset field.
/// </summary>
public enum TRIPLE_ACTION
{
	ROT_1_2,
	ROT_1_3,
	ROT_2_1,
	ROT_3_1,
	T1,
	T1_2,
	T2,
	T3,
}
