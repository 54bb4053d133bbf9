/*
 * Applies the built-in sepia shader to the whole image whenever the manager calls it. Whether it
 * runs is decided only by the enabled flag, which the manager checks.
 */
using UnityEngine;

public class SepiaTone : ImageEffectObject
{
	private Material material;

	public SepiaTone()
	{
		// デフォルトは無効
		this.enable = false;

		// マテリアルデータ
		this.material = new Material( Shader.Find("Hidden/Sepiatone Effect"));
	}

	/// <summary>
	/// 有効/無効の設定
	/// </summary>
	/// <param name="b"></param>
	/// <returns></returns>
	public override void Enable(bool b)
	{
		this.enable = b;
	}

	/// <summary>
	/// 解放処理
	/// </summary>
	/// <returns></returns>
	public override void Release()
	{
		GameObject.Destroy( this.material);
		this.material = null;
	}

	public override void RenderImage(RenderTexture source, RenderTexture destination)
	{
		// The material is applied unconditionally here; the enable check happens in the manager's
		// chain.
		Graphics.Blit(source, destination, material);
	}
}
