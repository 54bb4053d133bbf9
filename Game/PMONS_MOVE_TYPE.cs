/// <summary>
/// How a placed field monster moves (stored as a number in the placement data).
/// </summary>
public enum PMONS_MOVE_TYPE : sbyte
{
	MOVE_STOP = 0,		// 動かない
	MOVE_RANDAM,		// うろうろ
	MOVE_CHACE,			// 追いかける
	MOVE_ESCAPE,		// 逃げる
}
