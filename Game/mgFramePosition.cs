/*
 * Holds a screen-centred position; CopyFrom copies it from another instance.
 */
using UnityEngine;

// フレーム位置計算用カメラ投影変換データ構造
public class mgFramePosition : CppClass
{
	public Vector3 Pos;	//!< スクリーン中心=原点

	public void CopyFrom(mgFramePosition src)
	{
		Pos = src.Pos;
	}

}
