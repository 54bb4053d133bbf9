public enum GROUP_ABSID {
	PLAYER,
	PT = PLAYER,	// the AI's name for the party side
	MONSTER,
	NUM,
	/// <summary>
	/// UNKNOWN is -1 so that NUM still counts only PLAYER and MONSTER.
	/// </summary>
	UNKNOWN = -1,
}

public enum GROUP_ID
{
	HEROES = 0,			/// GROUP_ID ＝　HEROES 味方キャラの集まり
	NPC,				/// GROUP_ID ＝　NPC ノンプレイヤーキャラの集まり
	MONSTERS1,			/// GROUP_ID = MONSTERS はモンスターの生成などが簡単なように、このenumがついてる
	MONSTERS2,
	MONSTERS3,
	MONSTERS4,
	/// <summary>
	/// MONSTERS_MAX equals MONSTERS4, which is 5, and is the top index for monster group arrays,
	/// while NUM is 6.
	/// </summary>
	NUM,				///最大値無し
	MONSTERS_MAX = MONSTERS4,	//配列参照の為の最大値.
	MONSTERS_MAX_BASIC = MONSTERS3,
	PLAYER = HEROES,		// 同じ値の別名
	PC1 = HEROES,
	ENEMIES = MONSTERS1,	// >= ENEMIES はモンスター側
	ENEMY01 = MONSTERS1,
	ENEMY04 = MONSTERS4,
	MONSTER_A = MONSTERS1,	// the AI's names for the four monster groups
	MONSTER_B = MONSTERS2,
	MONSTER_C = MONSTERS3,
	MONSTER_D = MONSTERS4,
	/// <summary>
	/// NONE is -1 so it never collides with a valid index.
	/// </summary>
	NONE = -1,			///無しを表す時に使います。
}
