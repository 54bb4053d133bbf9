/*
 * Draws the manager's render target to the screen as a full-viewport quad with an ortho
 * projection, instead of using a blit. This runs in OnPreRender and is skipped whenever the camera
 * manager reports it cannot render.
 */
using UnityEngine;

public class ImageEffectDraw : MonoBehaviour
{
	/// <summary>
	/// Fixed-function shader that takes RGB from the texture and forces alpha to the constant 1,
	/// with blending, depth test and depth writes off.
	/// </summary>
	Material material;

	void Start()
	{
		// Graphics.blitを使わずにテクスチャを表示する
		material = new Material(
					"Shader \"Hidden/Draw Screen\" {" +
					"\tProperties { _MainTex (\"Base (RGB)\", 2D) = \"white\" {} }" +
					"\tSubShader {" +
					"\t\tZTest Always ZWrite Off Cull Off Fog { Mode Off } " +
					"\t\tBlend Off" +
					"\t\tPass {" +
					"\t\t\tLighting Off" +
					"\t\t\tSetTexture [_MainTex] {" +
					"\t\t\t\tconstantColor (0,0,0,1)" +
					"\t\t\t\tcombine texture, constant" +
					"\t\t\t}" +
					"\t\t}" +
					"\t}}");

		// The manager must already exist when Start runs; the texture reference is taken once
		// here.
		material.mainTexture = ImageEffectManager.GetInstance().renderTarget;
	}

	//カメラのpreRenderイベントが発生した後通知が来る
	void OnPreRender()
	{
		//レンダリングできないならば抜ける
		if( !App.cameraManager.CanRenderMainDraw()) {
			return;
		}

		GL.PushMatrix();
		GL.LoadOrtho();


		//レンダーターゲットにインプットテクスチャを指定する
		this.material.SetPass(0);

		// Texture coordinates come from the camera's viewport rect, so only that part of the
		// render target is shown.
		var rt = this.camera.rect;
		float xMin = rt.xMin;
		float xMax = rt.xMax;
		float yMin = rt.yMin;
		float yMax = rt.yMax;
		//１ドット内側に移動させないと端が黒く残る
		float invW = ImageEffectManager.GetInstance().renderTargetInvWidth;
		// Moves each horizontal edge one texel inward; for example, a 1152-wide target gives invW
		// ≈ 0.000868.
		xMin += invW * 1f;
		xMax -= invW * 1f;

		//矩形を表示
		GL.Begin(GL.QUADS);

		//上記のカメラのviewポート全体（カメラの画角内）
		GL.TexCoord2( xMin, yMin);
		GL.Vertex3(0,0,0);

		GL.TexCoord2( xMax, yMin);
		GL.Vertex3(1,0,0);

		GL.TexCoord2( xMax, yMax);
		GL.Vertex3(1,1,0);

		GL.TexCoord2( xMin, yMax);
		GL.Vertex3(0,1,0);
		GL.End();


		GL.PopMatrix();
	}
}
