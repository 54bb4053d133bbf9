/// <summary>
/// One monster of btl_monster_param_*.bin: its ids, level and rewards, the AI (intelligence,
/// pattern table, up to ACTION_NUM actions with their group flags), items it drops, resistances
/// and family (series bits).
/// </summary>
public class BTL_MONSTER_PARAM : CppClass
{
	public const int ACTION_NUM = 6;
	public const int ITEM_NUM = 2;
	public const int SPELL_DEFENCE_BYTES = ((int)SPELL_DEFENCE.NUM + 3) / 4;

	// Family bits of series (SERIES_FLAGS, plus the undead and ghost kinds the damage code tests).
	public const int SERIES_METAL = (int)SERIES_FLAGS.METAL;
	public const int SERIES_DRAGON = (int)SERIES_FLAGS.DRAGON;
	public const int SERIES_UNDEAD = (int)SERIES_FLAGS.ZOMBIE;
	public const int SERIES_GHOST = 1 << 8;

	public string name = string.Empty;
	public int unique_id;
	public int monsterId;
	public int book_id;
	public short level;
	public int exp;
	public int gold;
	public int series;
	public INTELLIGENCE intelligence;
	public int pattern;
	public byte concentratedAttack;
	public int tripleAction;
	public int frighten;
	public int recovery;
	public int mikawashi;
	public int aTensionDefence;
	public int absolutelyOmiyage;
	public ushort[] aAction = new ushort[ACTION_NUM];
	public byte[] aGroup = new byte[ACTION_NUM];
	public ushort[] aItem = new ushort[ITEM_NUM];
	public byte[] aItemProbability = new byte[ITEM_NUM];
	public byte[] aSpellDefence = new byte[SPELL_DEFENCE_BYTES];

	/// <summary>Reads one record: ids and rewards, eleven one-byte AI values, then the tables.</summary>
	public void Load(ref BytePtr p)
	{
		unique_id = p.GetInt16();
		monsterId = p.GetInt16();
		book_id = p.GetInt16();
		level = p.GetInt16();
		exp = p.GetInt32();
		gold = p.GetInt32();
		series = p.GetInt32();
		intelligence = (INTELLIGENCE)p.GetByte();
		pattern = p.GetByte();
		concentratedAttack = p.GetByte();
		tripleAction = p.GetByte();
		frighten = p.GetByte();
		recovery = p.GetByte();
		mikawashi = p.GetByte();
		aTensionDefence = p.GetByte();
		absolutelyOmiyage = p.GetByte();
		p.GetByte();
		p.GetByte();
		p.GetByte();
		p.GetUInt16Array(aAction);
		p.GetByteArray(aGroup);
		p.GetUInt16Array(aItem);
		p.GetByteArray(aItemProbability);
		p.GetByteArray(aSpellDefence);
	}
}
