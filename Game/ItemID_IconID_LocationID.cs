/// <summary>
/// Three ID enums, for items, item icons and locations. Each starts with None at zero and has End
/// after its last entry.
/// </summary>
public enum ItemID
{
	None = 0,
	RyujinouSword,
	MetalWing,
	GringumWhip,
	MagicalMace,
	MetalKingShield,
	DragonShield,
	SaintShield,
	Herb,
	HerbAntidote,
	End,
}

public enum ItemIconID
{
	None = 0,
	Item_01,	// りゅうじんぎせきのつるぎ
	Item_02,	// 武器３
	Item_03,	// けんじのたて
	Item_04,	// やくそう
	Item_05,	// たからばこ
	Item_06,	// 武器２
	Item_07,	// 武器１
	Item_08,	// きえさりそう
	End,
}

public enum LocationID
{
	None = 0,
	RizasVillage,
	T_jiro,
	Sea,
	PorutRink,
	End,
}
