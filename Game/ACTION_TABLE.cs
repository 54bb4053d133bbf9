/// <summary>
/// Shared battle tables: the party's spell resistances (per hero, four 2-bit levels a byte, by
/// SPELL_DEFENCE), how well each magic type works at each resistance level, and how much each
/// tension level multiplies an attack for each side.
/// </summary>
public class ACTION_TABLE : CppClass
{
	public const int HERO_NUM = 4;
	public const int MAGIC_TYPE_NUM = 16;
	public const int DEFENCE_LEVEL_NUM = 4;
	public const int TAME_LEVEL_NUM = 5;

	public byte[][] aSpellDefence = new byte[HERO_NUM][];
	public float[,] aSpellEffective = new float[MAGIC_TYPE_NUM, DEFENCE_LEVEL_NUM];
	public float[,] aTamePower = new float[(int)GROUP_ABSID.NUM, TAME_LEVEL_NUM];

	public ACTION_TABLE()
	{
		for (int i = 0; i < HERO_NUM; i++) {
			aSpellDefence[i] = new byte[((int)SPELL_DEFENCE.NUM + 3) / 4];
		}
	}

	public void Load(ref BytePtr p)
	{
		for (int i = 0; i < HERO_NUM; i++) {
			p.GetByteArray(aSpellDefence[i]);
		}
		for (int t = 0; t < MAGIC_TYPE_NUM; t++) {
			for (int d = 0; d < DEFENCE_LEVEL_NUM; d++) {
				aSpellEffective[t, d] = p.GetFloat();
			}
		}
		for (int s = 0; s < (int)GROUP_ABSID.NUM; s++) {
			for (int l = 0; l < TAME_LEVEL_NUM; l++) {
				aTamePower[s, l] = p.GetFloat();
			}
		}
	}
}
