using UnityEngine;

/// <summary>
/// 使用できなくするオブジェクト
/// </summary>
public class CaptureLayer : MonoBehaviour {
	// キャプチャした背景
	public MeshRenderer	bgRenderer;
	// 描画用カメラ
	public Camera	targetCamera;
	// 3Dキャプチャフラグ
	public bool		capture3DFlag;
	// 無効にするオブジェクト
	public GameObject[] diactiveObjects = new GameObject[0];

	/// <summary>
	/// Every method here is empty, so the fields are only configuration data.
	/// </summary>
	void Start () {
	}
	
	public void Enable(){
	}

	public void Disable(){
	}

	// Update is called once per frame
	void Update () {
	}
}
