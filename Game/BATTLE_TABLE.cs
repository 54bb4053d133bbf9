/// <summary>
/// The monster AI's tables (btl_monster_param_*.bin): chance of each action slot per pattern,
/// whom to target, how monsters answer a threat, how states wear off, HP recovery, the chance to
/// dodge by agility, and item drop rates.
/// </summary>
public class BATTLE_TABLE : CppClass
{
	public const int PATTERN_NUM = 8;
	public const int ACTION_SLOT_NUM = 6;
	public const int TARGET_COUNT_NUM = 8;
	public const int TARGET_POS_NUM = 5;
	public const int THREAT_NUM = 8;
	public const int RECOVER_PATTERN_NUM = 3;
	public const int RECOVER_TURN_NUM = 4;
	public const int RECOVERY_HP_NUM = 8;
	public const int STEP_OUT_POINT_NUM = 8;
	public const int STEP_OUT_RATE_NUM = 8;
	public const int ITEM_RATE_NUM = 16;

	/// <summary>A point of a line graph: at param the value is rate.</summary>
	public class LINE_GRAPH : CppClass
	{
		public int param;
		public int rate;
	}

	/// <summary>Chance (in eighths) that a state wears off, for the party and for monsters.</summary>
	public class RECOVER_STAT_RATE : CppClass
	{
		public byte player;
		public byte monster;
	}

	/// <summary>Rates (in hundredths) of each answer to a threat.</summary>
	public class THREAT_RESULT : CppClass
	{
		public int runaway;
		public int surprised;
		public int attack;
		public int no_reaction;
	}

	/// <summary>Below level (the party's lead over the monster) result[0] is used, else result[1].</summary>
	public class THREAT_RATE : CppClass
	{
		public int level;
		public THREAT_RESULT[] result = { new THREAT_RESULT(), new THREAT_RESULT() };
	}

	public class RECOVERY_HP : CppClass
	{
		public int min;
		public int max;
	}

	public byte[,] aActionPatternRate = new byte[PATTERN_NUM, ACTION_SLOT_NUM];
	public int[,] aTargetPlayerRate = new int[TARGET_COUNT_NUM, TARGET_POS_NUM];
	public THREAT_RATE[] aThreatRate = new THREAT_RATE[THREAT_NUM];
	public RECOVER_STAT_RATE[,] aRecoverStatRate = new RECOVER_STAT_RATE[RECOVER_PATTERN_NUM, RECOVER_TURN_NUM];
	public RECOVERY_HP[] aRecoveryHP = new RECOVERY_HP[RECOVERY_HP_NUM];
	public LINE_GRAPH[] aStepOutLineGraph = new LINE_GRAPH[STEP_OUT_POINT_NUM];
	public int[] aStepOutRate = new int[STEP_OUT_RATE_NUM];
	public int[] aItemRate = new int[ITEM_RATE_NUM];

	public BATTLE_TABLE()
	{
		for (int i = 0; i < THREAT_NUM; i++) {
			aThreatRate[i] = new THREAT_RATE();
		}
		for (int i = 0; i < RECOVER_PATTERN_NUM; i++) {
			for (int j = 0; j < RECOVER_TURN_NUM; j++) {
				aRecoverStatRate[i, j] = new RECOVER_STAT_RATE();
			}
		}
		for (int i = 0; i < RECOVERY_HP_NUM; i++) {
			aRecoveryHP[i] = new RECOVERY_HP();
		}
		for (int i = 0; i < STEP_OUT_POINT_NUM; i++) {
			aStepOutLineGraph[i] = new LINE_GRAPH();
		}
	}

	/// <summary>Reads the tables in the order of the fields (bytes for the pattern and state rates, int16 for the rest).</summary>
	public void Load(ref BytePtr p)
	{
		for (int i = 0; i < PATTERN_NUM; i++) {
			for (int j = 0; j < ACTION_SLOT_NUM; j++) {
				aActionPatternRate[i, j] = p.GetByte();
			}
		}
		for (int i = 0; i < TARGET_COUNT_NUM; i++) {
			for (int j = 0; j < TARGET_POS_NUM; j++) {
				aTargetPlayerRate[i, j] = p.GetInt16();
			}
		}
		foreach (THREAT_RATE t in aThreatRate) {
			t.level = p.GetInt16();
			foreach (THREAT_RESULT r in t.result) {
				r.runaway = p.GetInt16();
				r.surprised = p.GetInt16();
				r.attack = p.GetInt16();
				r.no_reaction = p.GetInt16();
			}
		}
		for (int i = 0; i < RECOVER_PATTERN_NUM; i++) {
			for (int j = 0; j < RECOVER_TURN_NUM; j++) {
				aRecoverStatRate[i, j].player = p.GetByte();
				aRecoverStatRate[i, j].monster = p.GetByte();
			}
		}
		foreach (RECOVERY_HP r in aRecoveryHP) {
			r.min = p.GetInt16();
			r.max = p.GetInt16();
		}
		foreach (LINE_GRAPH g in aStepOutLineGraph) {
			g.param = p.GetInt16();
			g.rate = p.GetInt16();
		}
		for (int i = 0; i < STEP_OUT_RATE_NUM; i++) {
			aStepOutRate[i] = p.GetInt16();
		}
		for (int i = 0; i < ITEM_RATE_NUM; i++) {
			aItemRate[i] = p.GetInt16();
		}
	}
}
