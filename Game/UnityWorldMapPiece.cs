using UnityEngine;

/// <summary>
/// ワールドマップのデータ元を保持.
/// </summary>
public class UnityWorldMapPiece : UnityMapPieceBase {
	/// <summary>
	/// ピースの初期化.
	/// </summary>
	public void Init(Transform t) {
		this.InitObject(t);
	}

	/// <summary>
	/// ワールドマップの描画.
	/// </summary>
	public void Draw() {
		//描画状態の確保
		if (!this.hasMaterialList) {
			// Rebuilt here because the list is dropped when no manager existed at initialisation.
			this.CreateMaterialList();
		}
		
		//rendererの描画状態はMapManagerから制御します。
		this.draw = true;
		// Drawing forces full opacity, which returns the piece to default shaders on the next
		// SetLightColor.
		this.globalColor.a = 1.0f;
	}
}
