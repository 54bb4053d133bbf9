/*
 * Animates texture offsets on every material under this object from material properties _TexAnim0
 * to _TexAnim4. Start reads them once into scroll and sprite lists, and Update moves each listed
 * _LayerN texture offset by elapsed time.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectTextureAnime : MonoBehaviour
{
	struct Scroll
	{
		public Material mat;
		public string tex;
		public Vector2 speed;
	};

	struct Sprite
	{
		public Material mat;
		public string tex;
		public float speed;
		public float scaleU;
		public float scaleV;
		public int divU;
		public int divV;
	};
	
	
	private float timeCount;
	private List<Scroll> scrollSettings = new List<Scroll>();
	private List<Sprite> spriteSettings = new List<Sprite>();
	
	void Start()
	{
		// スプライトアニメーション及びスクロールアニメーションのパラメータを適応
		Renderer[] renderers = this.GetComponentsInChildren<Renderer>();

		foreach(Renderer renderer in renderers)
		{
			foreach(Material m in renderer.materials)
			{
				for(int iNo=0; iNo<5; iNo++)
				{
					string texAnimPropName = "_TexAnim" + iNo;
					if(!m.HasProperty(texAnimPropName))
					{
						continue;
					}
					
					Vector4 texAnim = m.GetVector(texAnimPropName);
					
					// x = 1 marks a sprite sheet, whose _TexAnimNa vector holds U and V scale and
					// column and row counts; x = 2 marks a scroll, with y and z as U and V speeds.
					if(texAnim.x == 1)
					{
						// スプライトアニメーションの場合
						Vector4 texAnimA = m.GetVector(texAnimPropName + "a");

						Sprite sprite;
						sprite.mat		= m;
						sprite.tex		= "_Layer" + iNo;
						sprite.speed	= texAnim.y;
						
						sprite.scaleU	= texAnimA.x;
						sprite.scaleV	= texAnimA.y;
						sprite.divU		= (int)texAnimA.z;
						sprite.divV		= (int)texAnimA.w;
						spriteSettings.Add( sprite );

						//ここでスケール指定をしる
						sprite.mat.SetTextureScale( sprite.tex, new UnityEngine.Vector2(sprite.scaleU, sprite.scaleV) );
					}
					else
						if(texAnim.x == 2)
					{
						// スクロールアニメーションの場合
						Scroll scroll;
						scroll.mat		= m;
						scroll.tex		= "_Layer" + iNo;
						scroll.speed.x	= texAnim.y;
						scroll.speed.y	= texAnim.z;

						scrollSettings.Add( scroll );
					}
				}
			}
		}
		
		// タイマーなどの初期設定
		timeCount = 0.0f;
	}
	
	void Update()
	{
		// タイマー加算
		timeCount += UnityEngine.Time.deltaTime;
		// Elapsed seconds are divided by 20, so speeds count frames or UV units per 20 seconds.
		float timer = timeCount / 20.0f;
		
		foreach(Scroll scroll in scrollSettings)
		{
			// アニメーション比率を求める
			UnityEngine.Vector2 animeRate = scroll.speed * timer;
			
			// UV位置を変更する
			scroll.mat.SetTextureOffset( scroll.tex, animeRate );
		}
		
		foreach(Sprite sprite in spriteSettings)
		{
			// Example: divU 4, divV 2 and frame 5 give column 1 and row 1. With scales 0.25 and
			// 0.5 the offset is (0.25, 1 - 0.5 * 2 = 0), so rows count down from the top of the
			// texture.
			int frame = ((int)( sprite.speed * timer )) % (sprite.divU * sprite.divV);
			
			int frameU = frame % sprite.divU;
			int frameV = frame / sprite.divU;
			
			UnityEngine.Vector2 rate; 

			rate.x = sprite.scaleU * frameU;
			rate.y = 1 - sprite.scaleV * (frameV + 1);
			
			// UV位置を変更する
			sprite.mat.SetTextureOffset( sprite.tex, rate );
		}
	}	
}
