/*
 * Drives the slot screen's up, down and start buttons and its coin sprite. Buttons are greyed and
 * have their colliders toggled either all together or according to the current bet, and SetSprite
 * picks the coin sprite name from the language code.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SlotUI : MonoBehaviour {

	private enum eListIndex
	{
		Child_SlotCoin = 0,
		/// <summary>
		/// Text_Label01 and Child_SlotCoin share the value 0, so Text_Bet is 9.
		/// </summary>
		Text_Label01 = 0,
		Text_Label02,
		Text_LabelPoint01,
		Text_LabelPoint02,
		Text_None,
		Text_Start,
		Text_Down,
		Text_Up,
		Text_None2,
		Text_Bet,		// ベット数
		Text_Label03
	}

	private enum eChildListIndex
	{
		Sprite_SlotCoin = 0,
	};

	// コンポーネント取得用タグ
	// Inspecterで指定
    public PrefabTag _prefabTag;

	// コンポーネント
	public GameObject _upBtn;
	public GameObject _downBtn;
	public GameObject _startBtn;

	// 文言対応
	LabelMsgDictionary _labelMsgDic = new LabelMsgDictionary();


	// Use this for initialization
	void Awake () {
	}

	void Start() {
		// 文言準備
		PrepareLabelMsg();
	}

	/// <summary>
	/// ラベルメッセージの準備をする
	/// </summary>
	void PrepareLabelMsg() {
	}

	


	/// <summary>
	/// ボタンを有効にする
	/// </summary>
	public void EnableButtons() {
		foreach(GameObject obj in EachButtons()) {
			SetEnableButton( obj, true );
		}
	}

	/// <summary>
	/// ボタンを無効にする
	/// </summary>
	public void DisableButtons() {
		foreach(GameObject obj in EachButtons()) {
			SetEnableButton( obj, false );
		}
	}

	/// <summary>
	/// 全てのボタンの コライダー を 有効or無効にする
	/// 卓演出時の誤タップ防止のため
	/// </summary>
	public void SetButtonsColliderEnabled(bool enable) {
		foreach(GameObject obj in EachButtons()) {
			SetEnableButtonCollider( obj, enable );
		}
	}

	/// <summary>
	/// bet の値で 各ボタンの 有効/無効、コライダー を切り替える
	/// </summary>
	public void SetButtonsEnabledFromBetValue( int bet ) {
		// A zero bet greys out and blocks start and down together, while up is decided separately
		// below.
		if( bet == 0 ) {
			SetEnableButton( _startBtn, false );
			SetEnableButtonCollider( _startBtn, false );
			SetEnableButton( _downBtn , false );
			SetEnableButtonCollider( _downBtn , false );
		} else {
			SetEnableButton( _startBtn, true );
			SetEnableButtonCollider( _startBtn, true );
			SetEnableButton( _downBtn , true );
			SetEnableButtonCollider( _downBtn , true );
		}
		
		// Up stays usable only while the coin count covers one bet_ratio and the bet is under five
		// units. With ratio 10 and 50 coins, a bet of 40 allows up, but a bet of 50 blocks it.
		if( SlotController.Instance.bet_ratio <= CasinoCommon.Coin
			&& bet < 5 * SlotController.Instance.bet_ratio) {
			SetEnableButton( _upBtn, true );
			SetEnableButtonCollider( _upBtn, true );
		} else {
			SetEnableButton( _upBtn, false );
			SetEnableButtonCollider( _upBtn, false );
		}
	}

	/// <summary>
	/// ボタンの表示の有効無効を切り替える
	/// </summary>
	void SetEnableButton(GameObject btn, bool enable) {
		// Only the sprite and label colours change here, so a greyed button still takes taps until
		// its collider is disabled.
		btn.transform.GetComponentInChildren<UISlicedSprite>().color = (enable)? Color.white : Color.gray;
		foreach(UILabel l in btn.GetComponentsInChildren<UILabel>()) {
			l.color = (enable)? Color.white : Color.gray;
		}
	}

	/// <summary>
	/// ボタンのコライダーの有効無効を切り替える
	/// </summary>
	void SetEnableButtonCollider(GameObject btn, bool enable) {
		btn.collider.enabled = enable;
	}

	/// <summary>
	/// 各ボタンを返すイテレート
	/// </summary>
	IEnumerable<GameObject> EachButtons() {
		// Yields up, down and start in this order, one pass per enumeration.
		yield return _upBtn;
		yield return _downBtn;
		yield return _startBtn;
	}

	// スロットコイン スプライト設定メソッド.
	public void SetSprite() {

		PrefabTag tag = GetComponentInChildren< PrefabTag >();
		if( tag == null ) {
			UIDebug.Log("SlotUI:NotFoundPrefabTag");
			return;
		}

		// Uses the first sprite of the first child entry of the PrefabTag found among the
		// children, not the _prefabTag field.
		UISprite sprite = tag.prefabChildList[ (int)eChildListIndex.Sprite_SlotCoin ].spriteList[ 0 ];

		// A language code not listed below leaves spriteName unchanged.
		switch( lang_func.GetLanguageCode() ) {

			// 国内
			case eDQ_LANG_CODE.LANG_START:
			case eDQ_LANG_CODE.LANG_NIPPON:
				sprite.spriteName = "_slot_COIN";
				break;
		
			// 海外
			case eDQ_LANG_CODE.LANG_USA:
				sprite.spriteName = "_slot_TOKENS";
				break;

			// ヨーロッパ系
			case eDQ_LANG_CODE.LANG_FRA:
				sprite.spriteName = "_slot_Jetons";
				break;
		}
	}
}
