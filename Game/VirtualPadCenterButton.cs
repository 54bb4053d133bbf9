/*
 * Center button of the virtual pad. On Awake it takes the first three sprites of its
 * PrefabChildTag as the normal, base and light layers, gets its BoxCollider and turns both off.
 * Start then applies the LightOut look and marks creation done. SetCenterButtonAnime swaps which
 * layers are active, and only when the state differs from the last one. Visibility helpers switch
 * the sprites and collider together, and the press and click handlers play the ButtonInvokeInf set
 * for each event.
 */
using UnityEngine;

public class VirtualPadCenterButton : MonoBehaviour
{
	private enum ListIndex
	{
		NormalSpr	= 0,
		BaseSpr		= 1,
		LightSpr	= 2,
		SprNum		= 3,
		LightTween	= 0,
	}

	// 中央ボタンのアニメの状態
	public enum AnimeState
	{
		None,
		LightOut,	// 消している状態
		Light,		// 中央のボタンだけ光っている状態
		Flashing,	// 光っているところが点滅している状態
	}
	
	/// <summary>
	/// False from Awake until Start has applied the LightOut look.
	/// </summary>
	public bool IsCreateWindow{ get; protected set; }	// ウィンドウ初期生成中フラグ
	
	public ButtonInvokeInf pressTrueInf;		// 押している際ボタンのサウンド設定
	public ButtonInvokeInf pressFalseInf;		// 押し終わった際ボタンのサウンド設定
	public ButtonInvokeInf clickInf;			// クリック時のサウンド設定

	private PrefabChildTag prefabChildTag;

	private GameObject[] centerObj;
	private BoxCollider btnCollider;
	private UISprite[] renderers;

	private AnimeState lastState;

	// ウィンドウが消える時に呼び出される
	private void OnDestroy ()
	{
	}

	//
	//	初期化
	//
	private void Awake()
	{
		this.IsCreateWindow = false;
		
		// GameObject get
		this.prefabChildTag = this.gameObject.GetComponent<PrefabChildTag>();	
		if(prefabChildTag != null) {
			centerObj = new GameObject[(int)ListIndex.SprNum];
			for(int i=0; i<centerObj.Length; i++){
				centerObj[i] = prefabChildTag.spriteList[i].gameObject;
			}
		}

		// Holds the same three sprites, so Visible and VisibleAtSelector act on exactly the
		// normal, base and light layers.
		renderers = new UISprite[(int)ListIndex.SprNum];
		for(int i=0; i<(int)ListIndex.SprNum; i++){
		    renderers[i] = prefabChildTag.spriteList[i];
		}
		
		this.btnCollider = GetComponent<BoxCollider> ();
		// Sprites and collider start off; Visible(true) turns both back on.
		this.Visible(false);

		// None matches no real state, so the first SetCenterButtonAnime call with Light, Flashing
		// or LightOut switches the objects.
		this.lastState = AnimeState.None;
	}

	//
	//	開始時の準備
	//
	private void Start()
	{
		SetCenterButtonAnime(AnimeState.LightOut);
	
		this.IsCreateWindow = true;
	}

	//
	//	ボタンの光るアニメーションの状態
	//
	public void SetCenterButtonAnime( AnimeState state )
	{
		// Light and LightOut give the same result, with only the normal layer active; Flashing
		// shows base and light instead. Passing None changes no object but still records None.
		if( lastState != state ){	// 前の状態と異なる場合は、オブジェクトを切り替えます
			switch ( state ) {
				case AnimeState.Light:
						this.centerObj[(int)ListIndex.NormalSpr].SetActive(true);
						this.centerObj[(int)ListIndex.BaseSpr].SetActive(false);
						this.centerObj[(int)ListIndex.LightSpr].SetActive(false);
					break;
				case AnimeState.Flashing:
						this.centerObj[(int)ListIndex.NormalSpr].SetActive(false);
						this.centerObj[(int)ListIndex.BaseSpr].SetActive(true);
						this.centerObj[(int)ListIndex.LightSpr].SetActive(true);
					break;
				case AnimeState.LightOut:
						this.centerObj[(int)ListIndex.NormalSpr].SetActive(true);
						this.centerObj[(int)ListIndex.BaseSpr].SetActive(false);
						this.centerObj[(int)ListIndex.LightSpr].SetActive(false);
					break;
			}
			lastState = state;	// 状態更新
		}
	}

	// バーチャルパッじょ実機モード、擬似モードから来る時のアニメ問題を魔法書にいるときは通常に戻す対策用アニメーション初期化処理。
	public void InitCenterAnim()
	{
		if( centerObj != null ){
			for(int i=0; i<centerObj.Length; i++){
				if(centerObj[i] != null ){
					// SetNormalSprite is called once for each non-null layer entry; the layers'
					// active states are not touched.
					var parent = GetComponent<UIImageButton>();
					if( parent != null ){
						parent.SetNormalSprite();
					}
				}
			}
		}
		return;
	}
	
	//=========================================//
	public void Visible(bool visible)
	{
	    foreach (UISprite spr in renderers)
	    {
	        spr.enabled = visible;
	    }
		this.btnCollider.enabled = visible;
	}
	
	
	 	public void VisibleAtSelector(bool visible)
	{
	    foreach (UISprite spr in renderers)
	    {
	        Color color = spr.color;
	        // Dims to half alpha rather than hiding, while the collider is still switched with
	        // visible.
	        color.a = visible ? 1.0f : 0.5f;
	        spr.color = color;
	    }
	    this.btnCollider.enabled = visible;
	}
	
	//=========================================//
	// 押したとき
	private void OnPress(bool isPressed)
	{
		if(isPressed) {
			UIButtonInvoke.PlayButtonInvokeInf(pressTrueInf);
		} else {
			UIButtonInvoke.PlayButtonInvokeInf(pressFalseInf);
		}
	}
	
	// クリック
	private void OnClick()
	{
		UIButtonInvoke.PlayButtonInvokeInf(clickInf);
	}

	//
	//	当たり判定の位置を変更
	//	center は当たり判定の位置
	//	size は幅、高さ
	//
	public void SetCollider ( Vector3 center, Vector3 size )
	{
		// Changes the box fetched in Awake in place.
		btnCollider.center = center;
		btnCollider.size = size;
	}
	
	//
	//	コライダーを返す
	//
	public BoxCollider GetCollider ()
	{
		return btnCollider;
	}
}
