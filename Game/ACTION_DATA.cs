/// <summary>
/// One action of btl_action_def_*.bin (the record number is its ACTION_LIST_E): what kind it is,
/// whom it reaches, what it costs and which damage, effect and sub-effect entries it uses.
/// </summary>
public partial class ACTION_DATA : CppClass
{
	public const int GENERAL_PARAMETER_NUM = 4;

	public ACTION_TYPE actionType;
	public TARGET_DIR direction;
	public TARGET_RANGE range;
	// Kind of target choice (TARGET_SELECT, read through selectType).
	public int select_type;
	public int specialSelect;
	public ACTION_DAMAGE_E damageType;
	public ACTION_EFFECT_E effectType;
	public ACTION_SUBEFFECT_E subEffectType;
	public MAGIC_SORT magicSort;
	public MAGIC_TYPE magicType;
	public ACTION_TAME tameEffecive;
	public int tameBit;
	public DEFEAT_MESSAGE defeatMessage;
	public ushort priority;
	public int usedMP;
	// Bits: 4 usable in the field, 8 usable in battle (CBtlMessage, CActionData).
	public uint actionRadius;
	public uint effect_flags;
	public uint misc_flags;
	public short[] general_parameter = new short[GENERAL_PARAMETER_NUM];
	// Per INTELLIGENCE level, the second check (CMonsterAI's table of AIfunc) the action must pass.
	public byte[] secondChk = new byte[(int)INTELLIGENCE.ALREADY + 1];

	/// <summary>Reads one record: 16 one-byte kinds, then priority and MP (int16), a second check per intelligence (bytes), three uint32 bit sets and the parameters (int16).</summary>
	public void Load(ref BytePtr p)
	{
		actionType = (ACTION_TYPE)p.GetSByte();
		direction = (TARGET_DIR)p.GetByte();
		range = (TARGET_RANGE)p.GetByte();
		select_type = p.GetByte();
		specialSelect = p.GetByte();
		damageType = (ACTION_DAMAGE_E)p.GetByte();
		effectType = (ACTION_EFFECT_E)p.GetByte();
		subEffectType = (ACTION_SUBEFFECT_E)p.GetByte();
		magicSort = (MAGIC_SORT)p.GetByte();
		magicType = (MAGIC_TYPE)p.GetByte();
		tameEffecive = (ACTION_TAME)p.GetByte();
		tameBit = p.GetByte();
		defeatMessage = (DEFEAT_MESSAGE)p.GetByte();
		p.GetByte();
		p.GetByte();
		p.GetByte();
		priority = p.GetUInt16();
		usedMP = p.GetUInt16();
		p.GetByteArray(secondChk);
		actionRadius = p.GetUInt32();
		effect_flags = p.GetUInt32();
		misc_flags = p.GetUInt32();
		p.GetInt16Array(general_parameter);
	}
}
