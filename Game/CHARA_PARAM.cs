/// <summary>
/// Numbers of a character's parameters for DQ_PERSON_STATUS_PARAM.AddCharaParam: the five
/// st_param entries 0..4 (MAX is their count), then HP and MP maximums, handled apart.
/// </summary>
public enum CHARA_PARAM
{
	POWER = 0,		// ちから
	SPEED,			// すばやさ
	MAMORI,			// みのまもり
	WISDOM,			// かしこさ
	LUCK,			// うんのよさ
	MAX,			// st_param の数
	HP = MAX,		// 最大HP
	MP,				// 最大MP
}
