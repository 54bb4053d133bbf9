public enum eRELEASE_LAYERMODE_ {
	/// <summary>
	/// Only EQUAL compares against cst_layer directly; OVER and UNDER defer to the named checks.
	/// </summary>
	RELEASE_LAYER_EQUAL,		//! 開放判定は[cst_layer]と等しい物のみ
	RELEASE_LAYER_OVER,			//! [cst_layer]判定はisRelease_Over を
	RELEASE_LAYER_UNDER,		//! [cst_layer]判定はisRelease_Under を
}
