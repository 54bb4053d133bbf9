/*
 * Speech balloon window that loads its prefab, waits until loading finishes, builds itself and is
 * then deactivated, keeping the instance's BoxCollider for hit control. Showing and hiding play
 * the prefab tag's tweens forward or backward. On the hide paths a counter is set to the number of
 * tweens that are given this object and a finish method name. Each TweenFinished or
 * TweenFinishedOther call lowers the matching counter, and reaching zero deactivates the whole
 * balloon. Other helpers push the collider and the sprite depths back by a camera-near number,
 * replay the click animation and toggle the normal balloon's scale tween.
 */
using Debug = cpp.Debug;
using UnityEngine;
using System.Collections;

/// <summary>
/// 主人公の吹き出し部分用
/// </summary>
public class TalkBalloonWindow : GUIDelayWindow
{
	private enum ListIndex
	{
		FadeSprite = 0,
	}

	private enum eListIndex
	{
		/// <summary>
		/// Evaluates to 2: the normal balloon's scale tween follows tween slots 0 and 1, which
		/// SetFadeDisplay plays.
		/// </summary>
		NormalTweenScale = ListIndex.FadeSprite + 2,
	}

	public BoxCollider balloonCollider;

	// 死活監視用
	int finishedCounter;
	/// <summary>
	/// Kept apart from finishedCounter so focus-talk hides and normal hides count their tweens
	/// separately.
	/// </summary>
	int otherFinishedCounter;

	//
	//	開始時の準備
	//
	protected override IEnumerator Start()
	{
		// 生成作成中もjレクトが出ないので、処理が走る前に、isSetShowを設定しすのは危険です。
		Load();

		while ( IsLoaded == false ) {
			yield return 0;
		}
		CreateStart();
	}
	
	/// <summary>
	/// Caches the instance's BoxCollider for EnableCollider and SetColliderPosZ, then deactivates
	/// this object so the balloon starts hidden.
	/// </summary>
	protected override void PostCreate(){

		// コライダーを取得
		this.balloonCollider = this.windowInstance.GetComponent<BoxCollider>();
		
		gameObject.SetActive(false);
	}

	// 当たり判定を消す
	public void EnableCollider( bool sw )
	{
		balloonCollider.enabled = sw;
	}

	// 吹き出しの表示をフェードで行う
	// sw true:出現  false:消失
	// isQuick 基本falseで動かしてください。trueにすると一瞬消えます。
	public void SetFadeDisplay( bool sw , bool isQuick = false)
	{
		int i;
		if (sw) {
			// The bound FadeSprite + 2 is 2, so only slots 0 and 1 play. Each is reset with
			// PlayImmediate(false) and then played forward, gradually or at once if isQuick. The
			// target is null, so showing never leads to deactivation.
			for( i = 0 ;i < (int)ListIndex.FadeSprite + 2;i++) {
				SetPrefabTagTweenWhinished (i, null, "TweenFinished");
				windowPrefabTag.tweenList[i].PlayImmediate (false);
				if (!isQuick){
					SetPrefabTagTweenWhinished (i, null, "TweenFinished");
					windowPrefabTag.tweenList[i].Play (true);
				}else{
					SetPrefabTagTweenWhinished (i, null, "TweenFinished");
					windowPrefabTag.tweenList[i].PlayImmediate (true);
				}
			}
		}else{
			// The counter ends at 2, one for each tween given this object as its target. Each
			// tween is put at its forward end and played backward, and the balloon deactivates
			// once both have reported.
			finishedCounter = 0;
			for( i = 0 ;i < (int)ListIndex.FadeSprite + 2;i++) {
				finishedCounter++;
				SetPrefabTagTweenWhinished (i, null, "TweenFinished");
					windowPrefabTag.tweenList[i].PlayImmediate (true);
				if (!isQuick){
					SetPrefabTagTweenWhinished (i, this.gameObject, "TweenFinished");
					windowPrefabTag.tweenList[i].Play (false);
				}else{
					SetPrefabTagTweenWhinished (i, this.gameObject, "TweenFinished");
					windowPrefabTag.tweenList[i].PlayImmediate (false);
				}
			}
		}
	}

	// 消える前提になっているという制限付きです。アクティブの切り替えもあります。
	public void SetFadeDisplayActive( bool sw )
	{
		int i;

		if (sw) {
			// FadeTweenをオフにしておきます
			for( i = (int)ListIndex.FadeSprite + 3 ; i < windowPrefabTag.tweenList.Length;i++) {
				SetPrefabTagTweenWhinished (i, null, "TweenFinished");
				windowPrefabTag.tweenList[i].enabled = false;
			}
			for( i = 0 ;i < (int)ListIndex.FadeSprite + 3;i++) {
				SetPrefabTagTweenWhinished (i, null, "TweenFinished");
				windowPrefabTag.tweenList[i].enabled = true;
			}
		}else{
			for( i = 0 ;i < (int)ListIndex.FadeSprite + 3;i++) {
				SetPrefabTagTweenWhinished (i, null, "TweenFinished");
				windowPrefabTag.tweenList[i].enabled = false;
			}
			finishedCounter = 0;
			// Hiding disables slots 0 to 2 and plays slots 3 and up forward, counting each one;
			// e.g. 6 tweens set the counter to 3. With no slot past 2, the counter stays 0 and no
			// callback arrives to deactivate.
			for( i = (int)ListIndex.FadeSprite + 3; i < windowPrefabTag.tweenList.Length;i++) {
				finishedCounter++;
				SetPrefabTagTweenWhinished (i, null, "TweenFinished");
				windowPrefabTag.tweenList[i].PlayImmediate (false);
				SetPrefabTagTweenWhinished (i, this.gameObject, "TweenFinished");
				windowPrefabTag.tweenList[i].Play (true);
			}
		}
	}

	/// <summary>
	/// 終了コールバック名を上書きするメソッド
	/// </summary>
	public override void TweenFinished()
	{
		finishedCounter--;
		// Uses <= 0, so an extra callback after zero still deactivates. Example: a counter of 2
		// reaches 0 on the second finish.
		if (finishedCounter <= 0){
			GUIUtility.SetActiveRecursively(gameObject, false);
		}
	}
	

	/// <summary>
	/// フォーカストーク専用処理
	/// 吹き出しの表示をフェードと移動で行う 共用オブジェクトは消さない
	/// </summary>
	/// <param name="sw">true:出現  false:消失</param>
	public void SetFadeDisplayOtherActive( bool sw )
	{
		int i;
		
		if (sw) {
			// パネルのアニメを止める
			for( i = 1 ; i < windowPrefabTag.tweenList.Length;i++) {
				SetPrefabTagTweenWhinished (i, null, "TweenFinished");
				windowPrefabTag.tweenList[i].enabled = false;
			}
			// アイコンのアニメを開始
			for( i = 0 ; i < 1; i++) {
				SetPrefabTagTweenWhinished (i, null, "TweenFinished");
				windowPrefabTag.tweenList[i].enabled = true;
			}
		}else{
			// アイコンのアニメを止める
			for( i = 0 ; i < 1; i++) {
				SetPrefabTagTweenWhinished (i, null, "TweenFinished");
				windowPrefabTag.tweenList[i].enabled = false;
			}
			// パネルのアニメを開始
			otherFinishedCounter = 0;
			// Hiding stops the icon and plays every panel tween forward. otherFinishedCounter
			// becomes tweenList.Length - 1, and the tweens report to TweenFinishedOther.
			for( i = 1; i < windowPrefabTag.tweenList.Length;i++) {
			
				otherFinishedCounter++;
				SetPrefabTagTweenWhinished (i, null, "TweenFinished");
				windowPrefabTag.tweenList[i].PlayImmediate (false);
				SetPrefabTagTweenWhinished (i, this.gameObject, "TweenFinishedOther");
				windowPrefabTag.tweenList[i].Play (true);
			}
		}
	}
	

	/// <summary>
	/// 終了コールバック名を上書きするメソッド
	/// </summary>
	public virtual void TweenFinishedOther()
	{
		otherFinishedCounter--;
		if (otherFinishedCounter <= 0){
			GUIUtility.SetActiveRecursively(gameObject, false);
		}
	}

	//
	//	UIEventListener.BoolDelegate._onPress で処理をいるとき用です。
	//	そろそろ共通処理化するべき...
	//
	public void SetColliderPosZ(int camera_near_no)
	{
		if(this.balloonCollider == null){
			return;
		}

		Vector3 centor = this.balloonCollider.center;
		// Only z changes: camera_near_no 3 gives 0.03, while x and y keep their values.
		centor.z = camera_near_no*0.01f;
		this.balloonCollider.center = centor;
	}
	
	//
	//	UISpriteの深度も調整します。もう少し何かあっても...?
	//	粘着力ゼロ
	//
	public void SetUISpriteDepth(int camera_near_no , TalkBalloonWindow base_window)
	{
		// 強制的にアクティブにしておく
		bool lastActive = gameObject.activeSelf;
		bool baseLastActive = base_window.gameObject.activeSelf;
		// Both objects are activated because GetComponentsInChildren without includeInactive skips
		// inactive objects; the saved states are restored afterward.
		gameObject.SetActive(true);
		base_window.gameObject.SetActive(true);

		UISprite[] myWindow = GetComponentsInChildren<UISprite>();
		UISprite[] baseWindow = base_window.GetComponentsInChildren<UISprite>();
		
		Debug.AssertMsg(myWindow.Length == baseWindow.Length, "Number of UISprite does not match! " + gameObject.name + ":" + base_window.gameObject.name + " {0}:{1}", myWindow.Length, baseWindow.Length);
		
		for( int i = 0 ;i < myWindow.Length;i++) {
			// Sprites are paired by position. Example: a base depth of 10 with camera_near_no 2
			// gives 10 - 6 = 4, three depth units per step.
			myWindow[i].depth = baseWindow[i].depth + camera_near_no * -3;
		}

		// 強制的にアクティブにした物を元に戻す。
		gameObject.SetActive(lastActive);
		base_window.gameObject.SetActive(baseLastActive);
	}

	//
	//	吹き出し自体のクリック等の表示アニメーションを再生
	//
	public void PlayClickAnimation()
	{
		UIButtonPlayAnimation helper = GetComponentInChildren<UIButtonPlayAnimation>();
		helper.StartPlay(true);
	}
	
	//
	//	ノーマルの吹き出しのTween（UI_Tween_In,UI_Tween_Out)有効無効切り替え
	//	enable:true 有効 false 無効
	public void SetEnableTweenScale ( bool enable )
	{
		// The as cast yields null when slot 2 holds another tween type, and then nothing changes.
		TweenScale tween = windowPrefabTag.tweenList[(int)eListIndex.NormalTweenScale] as TweenScale;
		if ( tween != null )
		{
			tween.enabled = enable;
			if ( enable == false )
			{
				// Disabling resets the prefab tag object's scale to the tween's from value, so the
				// balloon doesn't stay at a mid-tween scale.
				windowPrefabTag.gameObject.transform.localScale = tween.from;
			}
		}
	}
	
	//
	//ノーマルの吹き出しのTween（UI_Tween_In,UI_Tween_Out)有効無効チェック
	//
	public bool IsEnableTweenScale ()
	{
		bool ret = false;
		
		TweenScale tween = windowPrefabTag.tweenList[(int)eListIndex.NormalTweenScale] as TweenScale;
		if ( tween != null )
		{
			// Also false when slot 2 isn't a TweenScale.
			ret = tween.enabled;
		}
		
		return ret;
	}
}
