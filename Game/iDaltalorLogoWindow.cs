/*
 * Shows the opening logo sequences through TweenDelayPlay groups on the window prefab. Open starts
 * group 0; when its second logo finishes fading in, colliders are enabled, and when the whole
 * group ends, TweenFinishedCallback sets the finished flag and disables them again.
 * TweenPlayUnityLogo does the same with group 2. The skip button only records a press in
 * mPressBtn. PressBtn exposes that press, LogoSkip or UnityLogoSkip forces the fade-outs, and
 * PressBtnClear resets it. IsTweenEnd reports the finished flag.
 */
using UnityEngine;

public class iDaltalorLogoWindow : ShopDelayWindow
{
	/// <summary>
	/// Values repeat because the names index different lists: tweenList, tweenSpecialPlayList and
	/// setInvokeList.
	/// </summary>
	private enum eListIndex
	{
		TweenColor_BG			= 0,
		TweenDaltalorLogo1In		= 1,
		TweenDaltalorLogo2In		= 2,
		TweenDaltalorLogo1Out		= 3,
		TweenDaltalorLogo2Out		= 4,
		TweenMiniDQ8LogoIn		= 5,
		TweenMiniDQ8LogoOut		= 6,
		TweenUnityLogoIn		= 7,
		TweenUnityLogoOut		= 8,

		TweenSpecial_Element0		= 0,
		TweenSpecial_Element2		= 2,

		Invoke_Skip			= 0,		// UIButton より呼び出す
	}
	

	/// <summary>
	/// The first five index the delay list of group 0, and the last two index the delay list of
	/// group 2.
	/// </summary>
	private enum eTweenDelayListIndex
	{
		TweenColor_logo_1		= 0,
		TweenColor_logo_2		= 1,
		TweenColor_logo_1_FadeOut	= 2,
		TweenColor_logo_2_FadeOut	= 3,
		TweenColor_BG			= 4,
		TweenColor_Unity_Logo_FadeIn	= 0,
		TweenColor_Unity_Logo_FadeOut	= 1,
	}


	public enum ePressBtn
	{
		None,
		PressSkipBtn,
	}


	// ボタン押した時の挙動が色々違うので分ける
	private ePressBtn mPressBtn;

	private bool mIsTweenFinished;

	
//------------------------------------------------------------
// 関数
	public override void  Init()
	{
		// Binds the skip button to PressSkipBtn by method name, so renaming that method breaks the
		// binding.
		UIButtonInvoke.SetInvokeParameter( windowPrefabTag.setInvokeList[(int)eListIndex.Invoke_Skip], this, "PressSkipBtn", 0.0f );
	}
	

	protected override void  PostCreate()
	{
		base.PostCreate();

		// NGUITools.SetLayer applies the layer to the window and all of its children.
		NGUITools.SetLayer( gameObject, 19 );
	}


	public bool  Open()
	{
		mPressBtn = ePressBtn.None;

		TweenPlayLogo();

		return true;
	}


	public bool  Close()
	{
		mPressBtn = ePressBtn.None;

		// TweenのactiveをOFFにして非表示にする
		for( int i = (int)eListIndex.TweenColor_BG; i < (int)eListIndex.TweenUnityLogoOut; ++i )
		{
			// Entries with a null object are skipped; Close returns false whatever happens.
			GameObject	obj	= windowPrefabTag.tweenList[ i ].gameObject;

			if( obj != null )
			{
				obj.SetActive( false );
			}
		}
		
		return false;
	}


	// スキップボタン押下
	public void PressSkipBtn()
	{	
		UIDebug.Log( "PressSkipBtn()" );
		// Only records the press; nothing stops here until LogoSkip or UnityLogoSkip is called.
		mPressBtn = ePressBtn.PressSkipBtn;
	}


	// モードウィンドウを開いて欲しいボタン押下取得
	public ePressBtn PressBtn
	{
		get
		{
			return mPressBtn;
		}
	}


	public void  PressBtnClear()
	{
		mPressBtn = ePressBtn.None;
	}


	public void LogoSkip()
	{
		// 常時動作させるためパネルコールドは別途
		SetEnableCollider( false );

		// Turning off the fade-outs' delayed start keeps the delay player from starting them a
		// second time. They are then played at once, even mid fade-in.
		TweenDelayPlay	delayPlay = windowPrefabTag.tweenSpecialPlayList[(int)eListIndex.TweenSpecial_Element0] as TweenDelayPlay;

		// ロゴフェードイン中だとマズいのでストップ命令を自動でいれる
		delayPlay.delayPlayTweenList[(int)eTweenDelayListIndex.TweenColor_logo_1_FadeOut].enable = false;
		delayPlay.delayPlayTweenList[(int)eTweenDelayListIndex.TweenColor_logo_2_FadeOut].enable = false;

		delayPlay.delayPlayTweenList[(int)eTweenDelayListIndex.TweenColor_logo_1_FadeOut].tween.Play( true );
		delayPlay.delayPlayTweenList[(int)eTweenDelayListIndex.TweenColor_logo_2_FadeOut].tween.Play( true );
	}
	

	// UNITY ロゴスキップ
	public void UnityLogoSkip()
	{
		// 常時動作させるためパネルコールドは別途
		SetEnableCollider( false );

		// ユニティロゴのみフェードアウト
		TweenDelayPlay	delayPlay = windowPrefabTag.tweenSpecialPlayList[(int)eListIndex.TweenSpecial_Element2] as TweenDelayPlay;
		// Only the Unity logo fade-out is forced in group 2.
		delayPlay.delayPlayTweenList[(int)eTweenDelayListIndex.TweenColor_Unity_Logo_FadeOut].enable = false;
		delayPlay.delayPlayTweenList[(int)eTweenDelayListIndex.TweenColor_Unity_Logo_FadeOut].tween.Play( true );
	}
	

	// SQEXロゴ再生
	public void TweenPlayLogo()
	{
		TweenDelayPlay	delayPlay = windowPrefabTag.tweenSpecialPlayList[(int)eListIndex.TweenSpecial_Element0] as TweenDelayPlay;
		// TweenFinishedCallback is reached by message name on this gameObject when the group ends.
		delayPlay.PlayForward( TweenDelayPlay.DelayIndex.Max, gameObject, "TweenFinishedCallback", false );

		TweenColor	color = delayPlay.delayPlayTweenList[(int)eTweenDelayListIndex.TweenColor_logo_2].tween as TweenColor;
		
		// Enables colliders only once the second logo has finished fading in.
		color.eventReceiver = gameObject;
		color.callWhenFinished = "TweenFadeInCallBack";
	}


	public void TweenPlayUnityLogo()
	{
		TweenDelayPlay	delayPlay = windowPrefabTag.tweenSpecialPlayList[(int)eListIndex.TweenSpecial_Element2] as TweenDelayPlay;
		delayPlay.PlayForward(
			TweenDelayPlay.DelayIndex.Max,
			gameObject,
			"TweenFinishedCallback",
			false
		);

		TweenColor	color	= delayPlay.delayPlayTweenList[(int)eTweenDelayListIndex.TweenColor_Unity_Logo_FadeIn].tween as TweenColor;

		color.eventReceiver	= gameObject;
		color.callWhenFinished	= "TweenFadeInCallBack";

		// Reset here so that IsTweenEnd waits for the group 2 sequence.
		mIsTweenFinished	= false;
	}


	// 再生終了コールバック
	private void TweenFadeInCallBack()
	{
		SetEnableCollider( true );
	}
	
	
	private void TweenFinishedCallback()
	{
		// Colliders go off again once the sequence ends.
		mIsTweenFinished = true;
		
		SetEnableCollider( false );
	}
	

	public bool  IsTweenEnd()
	{
		return mIsTweenFinished;
	}
	 
 
	public void  SetEnableCollider( bool enable )
	{
		// Applies to the whole window prefab object.
		GUIUtility.SetEnableCollider( windowPrefabTag.gameObject, enable );
	}
}
