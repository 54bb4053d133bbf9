/*
 * Class ID and material animation type enums. Old class names alias engine IDs 0 to 3; engine
 * classes run from 0 to 9 and the camera is at 10. Game classes start above MGCID_USER_CLASS.
 */
using UnityEngine;

// クラスＩＤ.
// 各クラスは、出来るだけ自分がつながるかもしれないクラスを判定して、定義する.
// 定義してないと、アサートが出る.
public enum MG_CLASS_ID {
	// 非推奨のクラス.
	// これらのクラスは廃止されます.
	MGCID_FRAME = 0,
	MGCID_mgCFrame = MGCID_FRAME,
	MGCID_VISUAL,
	MGCID_mgCVisual = MGCID_VISUAL,
	MGCID_MODEL_VISUAL_DATA,
	MGCID_mgCModelVisualData = MGCID_MODEL_VISUAL_DATA,
	MGCID_MODEL_VISUAL,
	MGCID_mgCModelVisual = MGCID_MODEL_VISUAL,
	MGCID_MATERIAL,
	MGCID_MDS2_MATERIAL,
	MGCID_mgC3DSprite,
	MGCID_mgVisualShapeBase,
	MGCID_mgVisualShape,
	MGCID_mg3DSpriteShape,
	MGCID_USER_CLASS = 10000,
	MGCID_CAMERA = 10,
	// ゲーム側のクラス（CCollision, CColFrame）.
	MD_CHR_CCOL = MGCID_USER_CLASS + 1,
	/// <summary>
	/// Takes 10002, following MD_CHR_CCOL at 10001.
	/// </summary>
	MD_CHR_CFRAME_COL,
};

// マテリアルアニメーションのタイプ.
public enum MG_TA_TYPE { 
	/// <summary>
	/// NOT is -1, so the real types start at zero and MG_TA_TYPE__NUM is 3.
	/// </summary>
	MG_TA_TYPE_NOT = -1,
	MG_TA_TYPE_ANIME = 0,
	MG_TA_TYPE_SCROLL,
	MG_TA_TYPE_SCROLL_ROUND,
	MG_TA_TYPE__NUM, 
};
