/*
 * Owns the off-screen render target that cameras draw into, an ordered chain of image effects, and
 * a half-size capture of the last processed frame. Create builds one hidden GameObject carrying
 * this component. Each frame LateUpdate decides whether the chain runs. After a camera renders,
 * RenderImage passes the target through every enabled effect, writes the result back, and then
 * refreshes the capture. Effects that read GetCaptureImage during the chain therefore see the
 * previous frame's output.
 */
using UnityEngine;
using System.Collections.Generic;

public class ImageEffectManager : MonoBehaviour
{
	static ImageEffectManager instance;
	bool isEnable;

	private RenderTexture captureImage = null;
	public bool enableCaptureImage { get; private set; }

	private List<ImageEffectObject> effectList;

	static GameObject gameObj = null;
	/// <summary>
	/// Creates the single instance only once; later calls do nothing until OnDestroy clears
	/// gameObj.
	/// </summary>
	public static void Create(Transform parent)
	{
		if(gameObj == null) {
			gameObj = new GameObject("ImageEffectManager");
			instance = gameObj.AddComponent<ImageEffectManager>();

			gameObj.transform.parent = parent;
		}
	}

	/// <summary>
	/// 開放処理
	/// </summary>
	/// <returns></returns>
	public static void Destroy()
	{
		if( gameObj != null) {
			// Statics are reset in OnDestroy, not here.
			GameObject.Destroy( gameObj);
		}
	}

	public static ImageEffectManager GetInstance()
	{
		return instance;
	}

	/// <summary>
	/// 描画対象
	/// </summary>
	public RenderTexture renderTarget { get; private set; }

	/// <summary>
	/// テクスチャの横幅の逆数
	/// </summary>
	/// <value></value>
	public float renderTargetInvWidth { get; private set; }

	void Awake()
	{
		this.isEnable = false;

		// テクスチャサイズ
		int tex_w = (int)ConstDef.GetFixedScreenWidth(), tex_h = (int)ConstDef.GetFixedScreenHeight();
		// 16ビット以下で色が飛ぶようになった（2014/7/22）
		int tex_depth = ConstDef.GetScreenDepthBits();
		// モバイルのtexture2Dの制限にあうように
		tex_w = tex_w + 31 & ~31;
		// Rounds each size up to a multiple of 32, since + binds tighter than &; for example 1136
		// becomes 1152 and 640 stays 640.
		tex_h = tex_h + 31 & ~31;

		this.renderTarget = new RenderTexture( tex_w, tex_h, tex_depth);
		// ImageEffectDraw uses this value to inset its quad by one texel.
		this.renderTargetInvWidth = 1f / this.renderTarget.width;

		this.captureImage = new RenderTexture(tex_w / 2, tex_h / 2, 0);
		this.enableCaptureImage = false;

		this.effectList = new List<ImageEffectObject>(4);
	}

	void OnDestroy()
	{
		if(this.captureImage != null) {
			if( this.captureImage.IsCreated()) {
				this.captureImage.DiscardContents();
				this.captureImage.Release();
			}
			this.captureImage = null;
		}

		if(this.renderTarget != null) {
			if( this.renderTarget.IsCreated()) {
				this.renderTarget.DiscardContents();
				this.renderTarget.Release();
			}
			this.renderTarget = null;
		}

		foreach(var data in this.effectList) {
			// Unlike Release, teardown calls each effect's own Release so it frees its materials
			// and textures.
			data.Release();
		}
		this.effectList.Clear();
		this.effectList.TrimExcess();

		gameObj = null;
		instance = null;
	}

	// この処理前にキャプチャをすること
	public void CopyCaptureImage(ref RenderTexture dst)
	{
		// Blit changes the active render texture, so it is saved and restored around the copy.
		var tmp = RenderTexture.active;
		Graphics.Blit( this.captureImage, dst);
		RenderTexture.active = tmp;
	}

	public RenderTexture GetCaptureImage()
	{
		return this.captureImage;
	}

	/// <summary>
	/// Keeps the list in ascending priority order. The new effect goes in front of the first entry
	/// with a greater priority, so effects with equal priority run in the order they were added. If
	/// the same object is met before that point, the list is not changed. Insert is followed at
	/// once by break, so the enumeration is never resumed after the change.
	/// </summary>
	public void AddEffect(ImageEffectObject add, eIMAGE_EFF_PRI priority)
	{
		add.priority = priority;

		int ipos = 0;
		foreach(var data in this.effectList) {
			if(data == add) {
				break;
			}
			if(data.priority > priority) {
				this.effectList.Insert( ipos, add);
				break;
			}
			++ipos;
		}
		// ipos reaches Count only when no insertion point or match was found, which includes an
		// empty list.
		if(ipos >= this.effectList.Count) {
			this.effectList.Add(add);
		}
	}

	public void RemoveEffect(ImageEffectObject eff)
	{
		this.effectList.Remove(eff);
	}

	/// <summary>
	/// 解放処理
	/// </summary>
	/// <returns></returns>
	public void Release()
	{
		foreach(var data in this.effectList) {
			data.Enable( false);
		}
		this.effectList.Clear();
		this.effectList.TrimExcess();
	}

	void Start()
	{
		// 永続的ならエフェクト描画を開始
		if(DebugDefs.RENDER_IMAGE_ON_EVER) {
			this.isEnable = true;
		}
		else {
			this.isEnable = false;
		}
	}

	// カメラのレンダリング後にコールしよう
	void LateUpdate()
	{
		bool enable = false;
		foreach(var data in this.effectList) {
			// The chain is active if at least one effect is enabled.
			if(data.enable) {
				enable = true;
				break;
			}
		}

		// 有効無効ステートが変わったら
		if(this.isEnable != enable) {
			// 永続的ならエフェクト描画を開始
			if(DebugDefs.RENDER_IMAGE_ON_EVER) {
				this.isEnable = true;
			}
			else {
				this.isEnable = enable;
			}

			// 有効が無くなったら前ピクチャも無効に
			if( !this.isEnable) {
				this.enableCaptureImage = false;
			}
		}
	}
	
	public void RenderImage()
	{
		var tmp = RenderTexture.active;

		if(this.isEnable) {
			// The effect chain works at half resolution in two pooled textures that are handed
			// back at the end.
			int w = this.renderTarget.width / 2;
			int h = this.renderTarget.height/ 2;
			var tmp1 = RenderTexture.GetTemporary( w, h);
			var tmp2 = RenderTexture.GetTemporary( w, h);

			Graphics.Blit( this.renderTarget, tmp1);
			// Ping-pong: after each enabled effect the buffers swap, so a always holds the latest
			// output. With two effects, tmp1 feeds tmp2, then tmp2 feeds tmp1, and a ends as tmp1.
			RenderTexture a = tmp1, b = tmp2;
			foreach(var data in this.effectList) {
				if(data.enable) {
					data.RenderImage( a, b);
					var ptmp = a;
					a = b;
					b = ptmp;
				}
			}
			if(a != this.renderTarget) {
				Graphics.Blit( a, this.renderTarget);
			}

			RenderTexture.ReleaseTemporary(tmp1);
			RenderTexture.ReleaseTemporary(tmp2);
		}

		// The capture is refreshed even when effects are off, so the next frame always has a
		// previous image to read.
		Graphics.Blit( this.renderTarget, this.captureImage);
		this.enableCaptureImage = true;

		RenderTexture.active = tmp;
	}
}
