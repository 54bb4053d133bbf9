/*
 * Records each target's layer at Start, then moves a target and all its descendants onto one layer
 * and back to the recorded root layer, or parks targets at local (10000, 10000, 0) and restores
 * their saved positions. Start must run first, as it sizes both per-target arrays.
 */
using UnityEngine;

/// <summary>
/// キャプチャ撮影データ
/// </summary>
public class CaptureInfo : MonoBehaviour {
	// キャプチャを撮影するオブジェクト
	public GameObject[]	captureTarget = new GameObject[0];
	// キャプチャレイヤ番号
	int[] captureLayer;

	void Start () {
		// キャプチャレイヤ記録
		captureLayer = new int[ captureTarget.Length ];
		tempPos = new Vector3[ captureTarget.Length ];
		for (int i=0 ; i<captureTarget.Length ; i++) {
			captureLayer[i] = captureTarget[i].layer;
		}
	}
	
	// レイヤ番号取得
	public int GetCaptureLayer( int layerNo ){
		return captureLayer[ layerNo ];
	}
	// キャプチャレイヤ番号変更
	public void SetCaptureLayer( int layer ){
		for (int i=0 ; i<captureTarget.Length ; i++) {
			SetChangeLayer( captureTarget[i].transform, layer );
		}
	}
	// キャプチャレイヤ番号をもとに戻す
	public void ResetCaptureLayer(){
		for (int i=0 ; i<captureTarget.Length ; i++) {
			// Descendants get the root's recorded layer too, so children that started on other
			// layers do not regain their own.
			int layer = GetCaptureLayer( i );
			SetChangeLayer( captureTarget[i].transform, layer );
		}
	}
	
	// 指定したレイヤ番号に設定する
	void SetChangeLayer( Transform tf, int layer ){
		tf.gameObject.layer = layer;
		if( tf.childCount > 0 ){
			// 子オブジェクトがいる場合は再帰関数
			foreach( Transform tmpTf in tf ){
				SetChangeLayer( tmpTf, layer );
			}
		}
	}
	
	Vector3[]	tempPos;
	// 有効フラグ設定
	public void SetActiveTargets( bool fg ){
		for (int i=0 ; i<captureTarget.Length ; i++) {
			if( fg ){
				captureTarget[i].transform.localPosition = tempPos[i];
			}else{
				tempPos[i] = captureTarget[i].transform.localPosition;
				captureTarget[i].transform.localPosition = new Vector3( 10000, 10000, 0 );
			}
		}
	}
}
