/*
 * Load settings that add two effect-loading values to LoadChrInfo; Init resets the base first and
 * then zeroes both.
 */
using UnityEngine;

public class LoadChrSndInfo : LoadChrInfo {
	public	int				load_effect;		/* エフェクトのロード */
	public	int				auto_load_effect;	/* アニメーションファイルの読み込みと合わせる */

	public LoadChrSndInfo() {
	}
	public void Clear() {
		load_effect = 0;
		auto_load_effect = 0;
	}
	public void Init() {
		InitLoadChrInfo();
		Clear();
	}
}
