/*
 * Mixes the current frame with the manager's previous capture, tinted by blend_color and scaled by
 * sub. It passes the image through when no capture exists yet.
 */
using UnityEngine;

public class ScreenEffectStreatch : ImageEffectObject
{
	public float sub;
	public Color blend_color;

	private Material blend_material;

	public float alpha { get; set; }

	public ScreenEffectStreatch()
	{
		this.alpha = 0f;
		this.sub = 0f;
		// White by default, so the default tint does not change colour.
		this.blend_color = Color.white;

		this.blend_material = new Material( Shader.Find("Custom/image_effect_fade_streatch"));
	}

	public override void Release()
	{
		GameObject.Destroy( this.blend_material);
		this.blend_material = null;
	}

	public override void RenderImage( RenderTexture source, RenderTexture destination)
	{
		// プレが無ければ無処理
		if(ImageEffectManager.GetInstance().enableCaptureImage) {
			RenderTexture prev = ImageEffectManager.GetInstance().GetCaptureImage();
			
			// 画像が長方形なのでスケールは引数分
			float scale = (source.height - this.sub * 2f) / source.height;

			// シェーダに設定を転送
			this.blend_color.a = this.alpha;
			this.blend_material.SetColor("_BlendColor", this.blend_color);
			this.blend_material.SetFloat("_Alpha", this.alpha);
			this.blend_material.SetFloat("_Scale", scale);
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
