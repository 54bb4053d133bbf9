/// <summary>
/// Steps of pushing/pulling (and throwing) an object, kept as an int in PushCtrlInfo.mode.
/// </summary>
public enum PUSHOBJ_MODE
{
	PUSHOBJ_MODE_NONE = 0,
	PUSHOBJ_MODE_MOVE_STARTPOS,		// 初期位置への移動
	PUSHOBJ_MODE_STANBY_PRE,		// 押し引きキー受付をONにする
	PUSHOBJ_MODE_STANBY,			// 押し引きキー受付中
	PUSHOBJ_MODE_PUSH,				// 押しモーション中
	PUSHOBJ_MODE_PUSH_DMY,			// 押しで移動中
	PUSHOBJ_MODE_PULL,				// 引きモーション中
	PUSHOBJ_MODE_PULL_DMY,			// 引きで移動中
	PUSHOBJ_MODE_END,				// 終了
}
