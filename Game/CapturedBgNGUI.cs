/*
 * Captures a camera's output into a render texture and shows it as a full-screen NGUI texture
 * drawn by a separate render camera. Enable ends any capture in progress and sets the step machine
 * to Start. LateUpdate then advances one step per frame, while Update points the capture camera at
 * the texture during Capture, so that camera renders into it for one frame. After CameraStop the
 * component disables itself with the image on screen, until Disable resumes updates to restore the
 * capture camera, wait closeWaitCount extra frames and tear down. The capture camera's target
 * texture and enabled flag are saved when it is chosen and put back on restore.
 */
using Debug = cpp.Debug;
using UnityEngine;

public class CapturedBgNGUI : MonoBehaviour {
	//prefabのパス
	public static readonly string FilePath = "Common/CapturedBGNGUI";
	
	/// <summary>
	/// インスタンス化
	/// </summary>
	public static CapturedBgNGUI CreateInstance(GameObject root,string layerName = "CapturedBg"){

		GameObject obj = GUIUtility.CreatePrefabUI(root,FilePath,layerName,true);
		return obj.GetComponent<CapturedBgNGUI>();
	}

	/// <summary>
	/// インスタンス破棄
	/// </summary>
	public static void DestroyInstance(CapturedBgNGUI instance){
		NGUITools.Destroy(instance.gameObject);
	}


	//---------------------------------------------------------------------
	//公開データ
	//---------------------------------------------------------------------

	// プレファブ上にセットされている、背景表示用のオブジェクト
	public GameObject capturedTexObj;
	
	// プレファブ上にセットされている、背景撮影用のカメラ
	public Camera     cloneCamera;


	//---------------------------------------------------------------------
	//公開メソッド
	//---------------------------------------------------------------------

	/// <summary> 背景キャプチャを有効化 </summary>
	public void Enable( Camera captureCamera = null, bool useAlpha = false)
	{
		// Tears down whatever step is running, so Enable can be called again at any time; this
		// also restores the previous capture camera before the new one is recorded.
		ForcedTermination();

		this.enabled = true;

		captureEnabled = true;

		step = CaptureStep.Start;

		// Passing null captures from Camera.main.
		SetCaptureCamera(captureCamera);

		this.useAlpha = useAlpha;
	}

	/// <summary> 背景キャプチャを無効化(背景表示は残るので消したい時はDestroyして新しいインスタンスを作る事) </summary>
	public void Disable()
	{
		if( captureEnabled )
		{
			// Turns updates back on, since CameraStop may have disabled this component; the step
			// machine then runs on through Stop, Wait and End.
			this.enabled = true;
			captureEnabled = false;

			// alpha 値が有効な場合はアルファ値をもとに戻す
			if(useAlpha){
				// Guarded because the Alpha setter asserts useAlpha.
				Alpha = 1.0f;
			}

		}
	}

	/// <summary> 有効かどうか </summary>
	public bool IsEnabled()
	{
		return captureEnabled;
	}

	/// <summary> 塗りつぶしオブジェの位置取得 </summary>
	public Vector3 GetLocalPosition()
	{
		return capturedTexture.transform.localPosition;
	}

	/// <summary> 塗りつぶしオブジェの位置設定 </summary>
	public void SetLocalPosition( Vector3 pos ) {
		capturedTexture.transform.localPosition = new Vector3(pos.x, pos.y, pos.z);
	}

	/// <summary> アルファ値を変更 useAlpha を true にしておく必要あり </summary>
	public float Alpha
	{
		get { 
			return capturedTexture.alpha;
		}
		set {
			Debug.AssertMsg(useAlpha, "can't use alpha");
			capturedTexture.alpha = value;
		}
	}

	/// <summary> 色を変更 </summary>
	public Color Color
	{
		set {
			capturedTexture.color = value;
		}
	}

	/// <summary> 描画レイヤのビットマスクを得る </summary>
	public int LayerBit
	{
		// Mask with only this object's layer bit set, e.g. layer 5 gives 32.
		get{ return 1 << (gameObject.layer); }
	}

	public bool Visible
	{
		get { 
			Debug.Assert( renderCamera );
			return RenderCamera.enabled; 
		}
		set {
			Debug.Assert( renderCamera );
			RenderCamera.enabled = value;
		}
	}

	/// <summary> 背景テクスチャ取得 </summary>
	public Texture CapturedBg
	{
		get { return capturedBg; }
	}

	/// <summary> 表示用カメラの指定 </summary>
	public Camera RenderCamera
	{
		set
		{
			// Null falls back to this prefab's own camera; EndCapture relies on this to return to
			// it.
			if( value == null )
			{
				// 指定されなかったら、自前のカメラを使う
				renderCamera = myCamera;
			}
			else
			{
				renderCamera = value;
			}
		}

		get { return renderCamera; }
	}

	/// <summary> 即時終了を若干遅くする(closeWaitCount) </summary>
	public void CloseWait( int num )
	{
		// Number of extra frames spent in Wait2 before End; Reset zeroes it, so it must be set
		// after Enable.
		closeWaitCount = num;
	}

	//---------------------------------------------------------------------
	//Monobehaviourメソッド
	//---------------------------------------------------------------------
	void Awake()
	{
		//事前にPrefabへセットされていることが前提
		Debug.Assert(capturedTexObj != null);
		Debug.Assert(cloneCamera    != null);

		//参照を得る
		myCamera      = capturedTexObj.GetComponent<Camera>();
		Debug.Assert(myCamera != null);
		// Orthographic size is half the visible height, so the camera shows exactly the fixed
		// screen height in world units.
		myCamera.orthographicSize = ConstDef.GetFixedScreenHeight() / 2;

		capturedTexture = capturedTexObj.GetComponent<UITexture>();
		Debug.Assert(capturedTexture != null);

		// Kept as a template: each capture builds a fresh material from it, because EndCapture
		// sets the texture's material to null.
		capturedTexMat    = new Material(capturedTexture.material);

		renderCamera = myCamera;

		Reset();
	}

	// Update is called once per frame
	void Update() {
		if(!captureEnabled) {
			return;
		}

		// Re-applying the current camera keeps it, or falls back to Camera.main if it has become
		// null.
		SetCaptureCamera(captureCamera);

		switch(step) {
		case CaptureStep.Capture:	//Update
			// The camera renders into capturedBg at the end of this frame; the next frame's
			// LateUpdate, at CameraStop, clears the target before it renders again.
			captureCamera.enabled = true;
			captureCamera.targetTexture = capturedBg;
			// renderCameraの方が優先度が高い場合は、画面をクローンする
			if(captureCamera == renderCamera) {
				// When the same camera must also draw to the screen, a copy of it renders to the
				// screen while the original fills the texture.
				cloneCamera.CopyFrom(captureCamera);
				cloneCamera.targetTexture = null;
				cloneCamera.enabled  = true;
			}
			
			break;
		}
	}

	void LateUpdate()
	{
		switch( step ) {
		case CaptureStep.Start:
			//必要な変数を取得
			int useWidth  = GetUseScreenWidth();
			int useHeight = GetUseScreenHeight();

			CreateRenderTexture();
		
			//テクスチャを描画用メッシュに設定
			capturedTexture.material      = new Material(capturedTexMat);
			capturedTexture.material.mainTexture = capturedBg;

			if(captureCamera == App.cameraManager.menuCamera) {
				// The menu camera's viewport in fixed-screen pixels, rounded, is compared with the
				// buffer; e.g. rect width 0.5 over a fixed width of 640 gives 320, and if smaller
				// in either axis the UVs are cropped to the camera rect so only the area it drew
				// is shown.
				if(((int)(captureCamera.rect.width  * ConstDef.GetFixedScreenWidth() +0.5f)) < useWidth ||
				   ((int)(captureCamera.rect.height * ConstDef.GetFixedScreenHeight()+0.5f)) < useHeight) {
					// menuカメラでレンダリングされて場合は uvRect を以下のように設定
					capturedTexture.uvRect = captureCamera.rect; 
				}
			}

			//キャプチャ背景の大きさを設定
			capturedTexture.transform.localScale = new Vector3(useWidth,useHeight, 1.0f);

			//ピクセルパーフェクトの設定
			capturedTexture.MakePixelPerfect();
			capturedTexture.enabled = true;

			//画面一杯に表示されるようにする
			Vector3 scale = capturedTexture.transform.localScale;
			// Stretches y by useHeight over the texture height, e.g. 960/480 = 2 when the texture
			// was built at half height, so the image fills the screen height.
			scale.y = scale.y*useHeight / capturedBg.height;
			capturedTexture.transform.localScale = scale;

			// A render camera with this name gets a fixed 640 by 960 scale instead, matching its
			// full-height texture.
			if(renderCamera.name == "m2 menu") {
				capturedTexture.transform.localScale = new Vector3(640,960, 1.0f);
			}

			//キャプチャ番にレンダリング用のトランスフォームを
			if(captureCamera != renderCamera) {
				// A separate render camera is set to view useHeight world units vertically,
				// matching the quad scaled in screen pixels.
				renderCamera.orthographicSize = useHeight/2f;
			}
			renderCamera.enabled = true;

			//パラメータのセット 
			if(useAlpha) {
				capturedTexture.material.shader = Shader.Find("Touch/GUI_captured_bg");
			}
			else {
				capturedTexture.material.shader = Shader.Find("Touch/GUI_opaque");
			}

			step = CaptureStep.Capture;
			break;
		case CaptureStep.Capture:
			// The one frame of rendering into the texture happens between this step and
			// CameraStop.
			step	= CaptureStep.CameraStop;
			break;
		case CaptureStep.CameraStop:
			//背景キャプチャ用を無効化
			if(captureCamera != renderCamera) {
				captureCamera.enabled		= false;
			}
			cloneCamera.enabled	= false;
			captureCamera.targetTexture = null;

			if(captureEnabled) {
				// Freezes the step machine here with the capture on screen; if Disable already
				// came, it keeps running toward Stop.
				this.enabled = false;	//自動更新を無効化
			}

			step = CaptureStep.Stop;
			break;
		// This step is only reached after Disable; CameraStop turns updates off unless Disable
		// already came, and Disable turns them back on.
		case CaptureStep.Stop:
			Debug.Assert(!captureEnabled);		//確実に停止されてから来る
			RestoreCaptureCamera();

			step = CaptureStep.Wait;
			break;
		case CaptureStep.Wait:
			// With no CloseWait this reaches End on the next frame; with CloseWait(3), Wait2
			// counts 2, 1, 0 over three frames.
			if(closeWaitCount > 0) {
				step = CaptureStep.Wait2;
			}
			else {
				step = CaptureStep.End;
			}
			break;
		case CaptureStep.Wait2:
			if(--closeWaitCount <= 0) {
				step = CaptureStep.End;
			}
			break;
		case CaptureStep.End:	//ここで本当に切断
			// EndCapture ends in Reset, which disables this component, so End does not repeat.
			EndCapture();
			break;
		}
	}

	void OnDestroy() 
	{
		// Also destroys the render texture object, which ReleaseRenderObject otherwise keeps for
		// reuse.
		DestroyRenderObject();
	}


	//---------------------------------------------------------------------
	//下請遅延作業
	//---------------------------------------------------------------------
	private enum CaptureStep {
		Start,				//開始処理
		Capture,			//撮影中
		CameraStop,			//撮影終了
		Stop,				//ゲーム通常稼働前
		Wait,				//終了

		Wait2,				//終了前の追加 Wait
		End,				//表示終了、アニメーション終了
	};

	void EndCapture()
	{
		//後始末
		if(capturedTexture.material != null) {
			capturedTexture.material.mainTexture = null;
			capturedTexture.material = null;
		}

		//オブジェクト解放（マテリアルが無くなってからでないとまずい）	
		ReleaseRenderObject();

		//自前のカメラを使用
		RenderCamera = null;

		Reset();
	}

	//リセット
	void Reset()
	{
		captureEnabled = false;

		// alpha 値が有効な場合はアルファ値をもとに戻す
		if(useAlpha){
			Alpha = 1.0f;
		}
		if( renderCamera != null ) renderCamera.enabled = false;
		if( cloneCamera  != null ) cloneCamera .enabled = false;
		if( capturedTexture  != null ) capturedTexture .enabled = false;
		this.enabled = false;						//これがないと終了 Update が呼ばれない。
		closeWaitCount = 0;
	}


	//撮影バッファのサイズを得る
	int GetUseScreenWidth()
	{
		return (int)ConstDef.GetScreenWidth();
	}

	// 撮影バッファの高さを得る
	int GetUseScreenHeight()
	{
		return (int)ConstDef.GetScreenHeight();
	}

	//描画用テクスチャを作る
	private void CreateRenderTexture()
	{
		//未作成かアルファ設定が違えば、新たに作る
		if( capturedBg == null || this.renderTextureHasAlpha != useAlpha){
			// First use or a change of alpha mode rebuilds the texture; otherwise the existing one
			// is reused at its old size, even if the screen size has changed.
			ReleaseRenderObject();

			//作成に必要な設定値
			int useWidth  = GetUseScreenWidth();
			int useHeight = GetUseScreenHeight();
			int depthBits = ConstDef.GetScreenDepthBits();

			// メニュー画面以外の場合は高さを半分にする
			if( renderCamera.name != "m2 menu" ){
				// E.g. a 960-pixel-high screen gives a 480-row texture, which LateUpdate stretches
				// back to full height.
				useHeight /= 2;
			}
			
			if(useAlpha){
				//アルファが必要であれば
				capturedBg = new RenderTexture( useWidth, useHeight, depthBits,RenderTextureFormat.ARGB32);
			}
			else {
				capturedBg = new RenderTexture( useWidth, useHeight,   depthBits );
			}
			this.renderTextureHasAlpha = useAlpha;
		}

		if(capturedBg.IsCreated() == false){
			// Recreates the GPU surface of a texture that ReleaseRenderObject released but kept.
			capturedBg.Create();
		}
	}


	//レンダリング用オブジェクトを解放
	private void ReleaseRenderObject()
	{
		if(capturedBg != null) {
			if(capturedBg.IsCreated()) {
				capturedBg.DiscardContents();
				capturedBg.Release();
				Debug.Assert(!capturedBg.IsCreated());
			}
		}
	
		//Android 4.2 で解放、再稼働時にスクリーンが崩れる現象における暫定対策
		if( Utility.IsLowMemoryDevice() && capturedBg != null ) {
			// On low-memory devices the object is destroyed and nulled instead, forcing a full
			// rebuild next time.
			Object.Destroy(capturedBg);
			capturedBg = null;
		}
	}

	//キャプチャカメラを指定する
	private void SetCaptureCamera(Camera cam)
	{
		if(cam == null) {
			cam = Camera.main;
		}
		// Switching cameras first restores the old one, then records the new camera's target
		// texture and enabled flag for RestoreCaptureCamera.
		if(cam != captureCamera) {
			RestoreCaptureCamera();
			captureCamera = cam;
			restoreTarget = cam.targetTexture;		//戻すターゲットを設定
			restoreEnabled = cam.enabled;
		}

		Debug.Assert(captureCamera != null);
	}

	//キャプチャーカメラを戻す
	private void RestoreCaptureCamera()
	{
		// Clears the saved state afterwards, so a second call does nothing.
		if(captureCamera != null) {
			captureCamera.targetTexture = restoreTarget;
			captureCamera.enabled = restoreEnabled;
			captureCamera = null;
			restoreTarget = null;
			restoreEnabled = false;
		}
	}

	//即時終了する
	public void ForcedTermination()
	{
		RestoreCaptureCamera();//キャプチャーカメラを戻してレンダーカメラだけのモードにする

		EndCapture();		//アニメーションを停止する

	}
	//リソース解放関数
	public void DestroyRenderObject(){
		ForcedTermination ();
		if(capturedBg != null) {
			Object.Destroy(capturedBg);
			capturedBg = null;
		}
	}

	//---------------------------------------------------------------------
	//private 変数
	//---------------------------------------------------------------------

	//UIビューを操作するためのクラス
	private UITexture capturedTexture;

	//キャプチャ背景用 テクスチャ
	private RenderTexture capturedBg;

	//テクスチャ表示用マテリアル
	private Material capturedTexMat;

	// キャプチャーが有効になっているか
	bool	captureEnabled;		

	//背景キャプチャの状態
	private CaptureStep step;

	//撮影用カメラ
	private Camera captureCamera = null;		//撮影カメラ

	//表示用カメラ
	private Camera renderCamera = null;		//UI描画カメラ

	//このオブジェクト用カメラ描画カメラ
	// this.camera は何故か使えないので
	private Camera myCamera;

	//アルファを使うか
	private bool useAlpha;

	//描画用textureがアルファを使うか
	private bool renderTextureHasAlpha;

	//閉じる
	int closeWaitCount;

	//撮影復帰時にもとに戻すテクスチャターゲット
	RenderTexture  restoreTarget;
	bool           restoreEnabled;
}
