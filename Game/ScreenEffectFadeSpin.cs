/*
 * Mixes the current frame with the manager's capture of the previous frame, rotated by a set angle
 * and shrunk vertically. alpha controls the mix, and without a capture the image is copied
 * unchanged.
 */
using UnityEngine;

public class ScreenEffectFadeSpin : ImageEffectObject
{
	private Material blend_material;
	private Matrix4x4 matrix;

	public float alpha { get; set; }

	public float sub { get; set; }

	public ScreenEffectFadeSpin()
	{
		this.alpha = 0f;
		this.sub = 0f;

		this.blend_material = new Material( Shader.Find("Custom/image_effect_fade_spin"));
	}

	public override void Release()
	{
		GameObject.Destroy( this.blend_material);
		this.blend_material = null;
	}

	public void SetAngle(float angle)
	{
		// Rotation about Z only, in degrees, with no translation or scaling.
		this.matrix = Matrix4x4.TRS( Vector3.zero, Quaternion.Euler( 0, 0, angle), Vector3.one); 
	}

	public override void RenderImage( RenderTexture source, RenderTexture destination)
	{
		// プレが無ければ無処理
		if(ImageEffectManager.GetInstance().enableCaptureImage) {
			RenderTexture prev = ImageEffectManager.GetInstance().GetCaptureImage();

			// 画像が長方形なのでスケールは引数分
			float scale = (source.height - this.sub * 2f) / source.height;

			// シェーダに設定を転送
			this.blend_material.SetFloat("_Alpha", this.alpha);
			this.blend_material.SetFloat("_Scale", scale);
			this.blend_material.SetMatrix("_Matrix", this.matrix);
			this.blend_material.SetTexture("_Prev", prev);

			// エフェクト適用
			Graphics.Blit(source, destination, this.blend_material);
		}
		else {
			// 特に処理は無し
			Graphics.Blit(source, destination);
		}
	}
}
