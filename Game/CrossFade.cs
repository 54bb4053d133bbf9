/*
 * Keeps a copy of an earlier captured frame at half screen size and, as one effect in the
 * manager's chain, mixes the live image toward it through the cross-fade shader. Capture pulls the
 * manager's latest capture into the private texture. Enable allocates or frees that texture's GPU
 * storage. RenderImage reads rate on every call, so lowering rate to zero while enabled shows only
 * the stored frame.
 */
using UnityEngine;

public class CrossFade : ImageEffectObject
{
	private RenderTexture captureImage = null;
	private Material material = null;

	public float rate { get; set; }

	public CrossFade()
	{
		// デフォルトは無効
		this.enable = false;
		this.rate = 0f;

		this.material = new Material( Shader.Find("Custom/image_effect_cross_fade"));
		// Half the screen width and height with no depth buffer; GPU storage is only allocated
		// later, by Enable(true) or Capture.
		this.captureImage = new RenderTexture( (int)ConstDef.GetScreenWidth() / 2, (int)ConstDef.GetScreenHeight() / 2, 0);
	}

	/// <summary>
	/// 有効/無効の設定
	/// </summary>
	/// <param name="b"></param>
	public override void Enable(bool b)
	{
		this.enable = b;

		if(this.captureImage != null) {
			// 有効時
			if(this.enable) {
				if( !this.captureImage.IsCreated()) {
					this.captureImage.Create();
				}
			}
			// 無効
			else {
				if( this.captureImage.IsCreated()) {
					this.captureImage.DiscardContents();
					// Disabling frees the stored frame, so Capture has to run again after
					// re-enabling before its contents are meaningful.
					this.captureImage.Release();
				}
			}
		}
	}

	public override void Release()
	{
		if(this.material != null) {
			Object.DestroyImmediate(this.material);
			this.material = null;
		}

		if(this.captureImage != null) {
			if( this.captureImage.IsCreated()) {
				this.captureImage.DiscardContents();
				this.captureImage.Release();
			}
			this.captureImage = null;
		}
	}

	public void Capture()
	{
		// Both managers must exist; otherwise nothing is copied and the previous contents stay as
		// they were.
		bool b = (App.cameraManager != null);
		b = b && (ImageEffectManager.GetInstance() != null);
		if(b) {
			if( !this.captureImage.IsCreated()) {
				this.captureImage.Create();
			}
			// コピーしてきて持っておく
			ImageEffectManager.GetInstance().CopyCaptureImage(ref this.captureImage);
		}
	}

	public override void RenderImage(RenderTexture source, RenderTexture destination)
	{
		// After Release nulls the material, this falls through to a plain copy even if the effect
		// is still enabled.
		if(this.enable && this.material != null && this.captureImage != null) {
			// 透明度が残っていたら合成する
			if(this.rate > 0) {
				// rate goes to the shader unchanged as _Intensity.
				this.material.SetFloat("_Intensity", this.rate);
				this.material.SetTexture("_Capture", this.captureImage);
				Graphics.Blit(source, destination, this.material);
			}
			// ソースにはいらないので前のシーンでキャプチャしてきたテクスチャをそのまま描画しておく
			else {
				Graphics.Blit(this.captureImage, destination);
			}
		}
		else {
			Graphics.Blit(source, destination);
		}
	}
}
