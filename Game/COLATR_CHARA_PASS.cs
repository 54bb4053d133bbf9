/// <summary>
/// Pass-through bits of a collision polygon. A check given a mask skips every polygon whose
/// pass bits share a bit with it; NONE skips nothing.
/// </summary>
[System.Flags]
public enum COLATR_CHARA_PASS
{
	NONE			= 0,
	CTRLCHR			= 1 << 0,	// 操作キャラ
	CTRLCHRONLY		= 1 << 1,	// 操作キャラのみ
	THROWOBJ		= 1 << 2,	// 落下物
	RULA_HEAD		= 1 << 3,
	FOOT_MIRROR		= 1 << 4,
	PUSHOBJ			= 1 << 5,	// 押しオブジェ
	NOT_RILEMITO	= 1 << 6,
	NOT_HORSE_SE	= 1 << 7,
	SP_CAMERA		= 1 << 8,
	PLAYER			= 1 << 9,	// プレイヤ
}
