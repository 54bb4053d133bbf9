/*
 * Blends the current frame with the manager's capture of the previous processed frame, giving a
 * trailing blur. The strength comes from alpha, with zoom around a chosen center. The public
 * properties are read on each RenderImage call. Before any capture exists, the image passes
 * through unchanged.
 */
using UnityEngine;

public class MotionBlur : ImageEffectObject
{
	private Material blend_material;
	private Vector2 offset;

	public float center_x { get; set; }
	public float center_y { get; set; }
	public float offset_x { get; set; }
	public float offset_y { get; set; }
	public float alpha { get; set; }
	public float scale { get; set; }

	public MotionBlur()
	{
		this.center_x = this.center_y = 0f;
		this.offset_x = this.offset_y = 0f;
		this.alpha = 0f;
		this.scale = 0f;

		this.blend_material = new Material( Shader.Find("Custom/image_effect_motion_blur"));
		this.offset = new Vector2();
	}

	public override void Release()
	{
		GameObject.Destroy( this.blend_material);
		this.blend_material = null;
	}

	public void Reset()
	{
	}

	public override void RenderImage( RenderTexture source, RenderTexture destination)
	{
		// プレが無ければ無処理
		if(ImageEffectManager.GetInstance().enableCaptureImage) {
			RenderTexture prev = ImageEffectManager.GetInstance().GetCaptureImage();

			// 拡大中心オフセットを転送
			float reciprocalScale = 0f;
			// The shader receives 1/scale; a scale of zero or below sends 0 instead of dividing by
			// zero.
			if(this.scale > 0) {
				reciprocalScale = 1f / this.scale;
			}

			// Converts the pixel center into a 0..1 fraction of the working buffer. For example, a
			// 1152-wide target gives 576-wide buffers, so center_x 288 with offset_x 0 yields 0.5.
			this.offset.x = (this.center_x + this.offset_x) / source.width;
			this.offset.y = (this.center_y + this.offset_y) / source.height;

			// シェーダに設定を転送
			this.blend_material.SetFloat("_Alpha", this.alpha);
			this.blend_material.SetFloat("_Scale", reciprocalScale);
			this.blend_material.SetTexture("_Prev", prev);
			this.blend_material.SetTextureOffset("_Offset", this.offset);

			// エフェクト適用
			Graphics.Blit(source, destination, this.blend_material);
		}
		else {
			// 特に処理は無し
			Graphics.Blit(source, destination);
		}
	}
}
