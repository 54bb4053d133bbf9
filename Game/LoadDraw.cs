using UnityEngine;

public enum LoadDraw
{
	/// <summary>
	/// Loading screen states run in order from INIT to FINISH.
	/// </summary>
	INIT = 0, 			// 画面回りの初期化.
	INIT_WAIT,			// ロード完了待ち.
	FADE_IN,			// 表示始め.
	WAIT, 				// 表示中.
	FADE_OUT,			// 表示終わり.
	FINISH				// 終了.
}
