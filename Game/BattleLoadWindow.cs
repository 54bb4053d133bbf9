/*
 * Fills and animates a battle status panel showing up to three player-side characters, plus a
 * start button. PostCreate wires the start button to BattleTopMenu_V2 by method name, caches each
 * character button's HP and MP sliders, and disables the buttons' colliders. UpdateWindow asks the
 * battle character manager for up to three player characters, fills each slot's bad status window
 * and button, and plays out tweens for slots left empty. MoveAll plays the in tweens for the start
 * button, character tab and bad status tab together. Every lookup uses fixed indexes into the
 * prefab tag's lists, so the enums must match the order set up in the UI.
 */
using UnityEngine;

public class BattleLoadWindow : GUIDelayWindow
{
	/// <summary>
	/// caution:UIに登録したアタッチスクリプトと順番が違うと動かない
	/// </summary>
	private enum ListIndex
	{
		/// <summary>
		/// Each value indexes a separate list by kind (text, tween, invoke or child), so members
		/// sharing 0 point at different objects.
		/// </summary>
		Text_BtnBattleStart = 0,				//!< 「すべて倒すまで戦う」の文字
		Tween_In_BtnBattleStart = 0,			//!< 「すべて倒すまで戦う」のイン用Tween
		Invoke_BtnBattleStart = 0,				//!< 「すべて倒すまで戦う」の呼び出し処理

		Child_BadStatusTab = 0,					//!< バッド表示の親
		Child_MonsterTab   = 1,					//!< モンスター表示の親
	}

	/// <summary>
	/// caution:UIに登録したアタッチスクリプトと順番が違うと動かない
	/// </summary>
	private enum BadStatusChildIndex
	{
		/// <summary>
		/// As in ListIndex, each value indexes its own kind of list, so Text_Status, Sprite_Window
		/// and Tween_Out can all be 0.
		/// </summary>
		Text_Status = 0,                        //!< バッドステータスの名前

		Sprite_Window = 0,						//!< バッドステータスのウィンドウ部分
		Tween_Out = 0,							//!< アウト用tween		
	}

	/// <summary>
	/// caution:UIに登録したアタッチスクリプトと順番が違うと動かない
	/// </summary>
	private enum BadStatusTabChildIndex
	{
		Tween_In = 0,							//!< バッドステータスの子のイン tween
		Child_Status01 = 0,						//!< バッドステータスの子 キャラ1
		Child_Status02 = 1,						//!< バッドステータスの子 キャラ2
		Child_Status03 = 2,						//!< バッドステータスの子 キャラ3
	}

	/// <summary>
	/// caution:UIに登録したアタッチスクリプトと順番が違うと動かない
	/// </summary>
	private enum BtnCharaChildIndex
	{
		Text_Hp   = 0,							//!< HP文字
		Text_Mp   = 1,							//!< MP文字
		Text_Name = 2,							//!< 名前文字
		Text_H    = 3,							//!< HP一文字
		Text_M    = 4,							//!< MP一文字

		Sprite_BackGround = 0,					//!< キャラバックグラウンド
		Sprite_Face       = 1,					//!< キャラの顔

		Tween_Out		  = 0,					//!< キャラボタンのアウト用tween

		Invoke_BtnChara   = 0,					//!< キャラボタンの呼び出し

		GameObject_ProgressBarHP = 0,			//!< HPプログレスバー
		GameObject_ProgressBarMP = 1,			//!< MPプログレスバー
	}

	/// <summary>
	/// caution:UIに登録したアタッチスクリプトと順番が違うと動かない
	/// </summary>
	private enum MonsterTabChildIndex
	{
		Tween_In       = 0,						//!< モンスター達の子のイン tween

		Child_BtnChara01 = 0,					//!< キャラボタン1
		Child_BtnChara02 = 1,					//!< キャラボタン2
		Child_BtnChara03 = 2,					//!< キャラボタン3
	}

	/// <summary>
	/// caution:UIに登録したメッセージと順番が違うと動かない
	/// </summary>
	private enum CharaTabMessageID
	{
		Name	= 0,							//!< 名前
		Lebel	= 1,							//!< レベル
		Hp		= 2,							//!< HP
		Mp		= 3,							//!< MP
		State	= 4,							//!< 状態

		/// <summary>
		/// Max is the stride between characters' message IDs: slot n's IDs start at 60000 + n * 5.
		/// </summary>
		Max     = 5,							//!< 最大
	}

	// Slider 管理情報（0 origin）
	private UISlider[] m_aSliderHp = new UISlider[3];
	/// <summary>
	/// Both slider arrays hold three entries, indexed by party slot. PostCreate fills them and
	/// SetCharaButton writes their values.
	/// </summary>
	private UISlider[] m_aSliderMp = new UISlider[3];
	
	/// <summary>
	/// PostCreate
	/// </summary>
	protected override void PostCreate()
	{
		// イベント関連付け
		// バトル開始のボタン
		UIButtonInvoke btnInvoke = windowPrefabTag.setInvokeList[(int)ListIndex.Invoke_BtnBattleStart];
		// The button calls the method by its name on this target, so the string must match a
		// method on BattleTopMenu_V2.
		btnInvoke.scriptWithMethodToInvoke = BattleTopMenu_V2.Get();
		btnInvoke.methodToInvoke = "PressStartMonsterTeamBattle";	

		// タブのメッセージ系統初期化
		PrefabChildTag childTab = windowPrefabTag.prefabChildList[(int)ListIndex.Child_MonsterTab];

		// タブの中キャラボタンの初期化
		for (int i = 0; i < 3; ++i)
		{
			// Three slots are fixed, so the monster tab needs at least three button children in
			// order.
			PrefabChildTag child = childTab.prefabChildList[(int)MonsterTabChildIndex.Child_BtnChara01 + i];

			// スライダーコンポーネント
			m_aSliderHp[i] = child.otherGameObjectList[(int)BtnCharaChildIndex.GameObject_ProgressBarHP].GetComponent<UISlider>();
			m_aSliderMp[i] = child.otherGameObjectList[(int)BtnCharaChildIndex.GameObject_ProgressBarMP].GetComponent<UISlider>();

			// 顔ボタンのタップを無効化
			BoxCollider collider = child.GetComponent<BoxCollider>();
			// With the collider off, the face buttons take no taps.
			collider.enabled = false;
		}
	}

	/// <summary>
	/// ウィンドウ更新
	/// </summary>
	public void UpdateWindow()
	{
		// プレイヤーパーティのバトル無効フラグが立っていないキャラを多めにいれておく
		BTL_CHARA_INFO[] playerList = new BTL_CHARA_INFO[3];
		// Fills at most three entries and returns how many were found. Later slots stay empty.
		int playerListCount = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.PLAYER, playerList, 3, true, true, false, -1, false);

		// プレイヤーパーティの数だけ
		for (int i = 0; i < 3; ++i)
		{
			bool isBtnSet   = false;
			bool isStateSet = false;

			// Slots at or above the count skip both setters, so both flags stay false and both out
			// tweens play with true, moving the unused button and status window out. The status
			// result is passed on so the name label can be hidden.
			if (i < playerListCount)
			{
				// 状態の設定
				isStateSet = SetBadStatus(i, playerList[i]);

				// ボタンの設定
				isBtnSet = SetCharaButton(i, playerList[i], isStateSet);
			}
			
			// キャラ用ボタンのアウト準備
			MoveOutCharaButton(i, (isBtnSet == false)? true : false);
			
			// バッドステータスのアウト準備
			MoveOutBadStatus(i, (isStateSet == false)? true : false);
		}
	}

	/// <summary>
	/// キャラ用ボタンの設定
	/// </summary>
	/// <param name="partyOrder">パーティ内での順番</param>
	/// <param name="btlCharaInfo">バトルのキャラ情報</param>
	/// <param name="bBadStatus">状態ウィンドウのオンオフ</param>
	/// <returns>true：設定した</returns>
	private bool SetCharaButton(int partyOrder, BTL_CHARA_INFO btlCharaInfo, bool bBadStatus)
	{
		PrefabChildTag childTab = windowPrefabTag.prefabChildList[(int)ListIndex.Child_MonsterTab];
		PrefabChildTag child    = childTab.prefabChildList[(int)MonsterTabChildIndex.Child_BtnChara01 + partyOrder];
		// Example: partyOrder 2 gives 60000 + 2 * 5 = 60010. Its Name, Hp and Mp labels use 60010,
		// 60012 and 60013, and SetBadStatus uses 60014 for State.
		int messageBaseId = 60000 + partyOrder * (int)CharaTabMessageID.Max;

		// 顔
		UISprite faceSprite = child.spriteList[(int)BtnCharaChildIndex.Sprite_Face];
		faceSprite.spriteName = TeamInfomation.GetMonsterIconNameFromMonsterId(btlCharaInfo.unit_id);

		// 体力、MP割合
		float fHpRate = GUIUtility.CalcRate(btlCharaInfo.GetHp(), btlCharaInfo.GetHpMax());
		// The colour comes from the HP rate and is applied to the name, H, HP, M and MP labels, so
		// the MP text follows HP too.
		Color color = NGUIGlobalSetting.GetFontColorByHpRate(fHpRate);
	
		// 状態ウィンドウがオンだと名前を表示しない
		UILabel textName = child.textList[(int)BtnCharaChildIndex.Text_Name];
		// When the bad status window is shown, the name label is hidden under it.
		textName.enabled = !bBadStatus;
		textName.color = color;

		// 名前
		SetTagString(textName, 0, GUIUtility.GetTeamMonsterShortName( btlCharaInfo.unit_id ), false);
		SetLabelText(textName, messageBaseId + (int)CharaTabMessageID.Name);
		
		// 「H」
		child.textList[(int)BtnCharaChildIndex.Text_H].color = color;
		
		// HP文字
		UILabel textHp = child.textList[(int)BtnCharaChildIndex.Text_Hp];
		textHp.color = color;
		// The name fills tag slot 0, HP slot 1 and MP slot 2, each before its label text is set
		// from its message ID.
		SetTagValue(textHp, 1, btlCharaInfo.GetHp(), false);
		SetLabelText(textHp, messageBaseId + (int)CharaTabMessageID.Hp);

		// HPゲージ
		m_aSliderHp[partyOrder].sliderValue = GUIUtility.CalcRate(btlCharaInfo.GetHp(), btlCharaInfo.GetHpMax());

		// 「M」
		child.textList[(int)BtnCharaChildIndex.Text_M].color = color;

		// MP文字
		UILabel textMp = child.textList[(int)BtnCharaChildIndex.Text_Mp];
		textMp.color = color;
		SetTagValue(textMp, 2, btlCharaInfo.GetMp(), false);
		SetLabelText(textMp, messageBaseId + (int)CharaTabMessageID.Mp);

		// MPゲージ
		m_aSliderMp[partyOrder].sliderValue = GUIUtility.CalcRate(btlCharaInfo.GetMp(), btlCharaInfo.GetMpMax());
		
		// Returns true on every path shown, so a filled slot's button out tween plays with false.
		return true;
	}

	/// <summary>
	/// バッドステータスの設定
	/// </summary>
	/// <param name="partyOrder">パーティ内での順番</param>
	/// <param name="btlCharaInfo">バトルのキャラ情報</param>
	/// <returns>true：設定した</returns>
	private bool SetBadStatus(int partyOrder, BTL_CHARA_INFO btlCharaInfo)
	{ 
		PrefabChildTag childBadTab = windowPrefabTag.prefabChildList[(int)ListIndex.Child_BadStatusTab];
		PrefabChildTag child       = childBadTab.prefabChildList[(int)BadStatusTabChildIndex.Child_Status01 + partyOrder];
		bool bBadStatus            = false;
		string badStatusText       = string.Empty;
		string badStatusWindowName = string.Empty;

		// 詳細取得
		if (AbnormalStatusUtility.GetDisplayBattleInfo(btlCharaInfo, ref badStatusText, ref badStatusWindowName))
		{
			// Reached only when GetDisplayBattleInfo reports a status to show. Otherwise nothing
			// is touched and false is returned, so the slot's status window moves out.
			int messageBaseId = 60000 + partyOrder * (int)CharaTabMessageID.Max;

			// 状態文字
			UILabel textState = child.textList[(int)BadStatusChildIndex.Text_Status];
			UISprite spriteWindow = child.spriteList[(int)BadStatusChildIndex.Sprite_Window];

			SetTagString(textState, 1, badStatusText, false);
			SetLabelText(textState, messageBaseId + (int)CharaTabMessageID.State);
			
			// 状態ウィンドウ
			spriteWindow.spriteName = badStatusWindowName;

			// 状態ウィンドウの表示フラグをオンにしておいて次のイベントで使うかどうかを判断する
			bBadStatus = true;
		}

		return bBadStatus;
	}
	
	#region 公開関数
	/// <summary>
	/// [バトル開始]窓の移動
	/// </summary>
	/// <param name="sw">イン表示オンオフ</param>
	private void MoveInBattleStartButton(bool sw)
	{
		// Tween_In_BtnBattleStart is 0 in the window's tween list, not the invoke or text list.
		windowPrefabTag.tweenList[(int)ListIndex.Tween_In_BtnBattleStart].Play(sw);
	}

	/// <summary>
	/// キャラタブの窓の移動
	/// </summary>
	/// <param name="sw">イン表示オンオフ</param>
	private void MoveInCharaTab(bool sw)
	{
		PrefabChildTag childMonsterTab = windowPrefabTag.prefabChildList[(int)ListIndex.Child_MonsterTab];
		childMonsterTab.tweenList[(int)MonsterTabChildIndex.Tween_In].Play(sw);
	}

	/// <summary>
	/// キャラボタンウィンドウの移動
	/// </summary>
	/// <param name="index">該当Index</param>
	/// <param name="sw">アウト表示オンオフ</param>
	private void MoveOutCharaButton(int index, bool sw)
	{
		PrefabChildTag childMonsterTab = windowPrefabTag.prefabChildList[(int)ListIndex.Child_MonsterTab];
		PrefabChildTag child           = childMonsterTab.prefabChildList[(int)MonsterTabChildIndex.Child_BtnChara01 + index];
		child.tweenList[(int)BtnCharaChildIndex.Tween_Out].Play(sw);
	}

	/// <summary>
	/// キャラのバッドステータスウィンドウを動かす
	/// </summary>
	/// <param name="sw">イン表示オンオフ</param>
	private void MoveInBadStatus(bool sw)
	{
		PrefabChildTag childBadTab = windowPrefabTag.prefabChildList[(int)ListIndex.Child_BadStatusTab];
		childBadTab.tweenList[(int)BadStatusTabChildIndex.Tween_In].Play(sw);
	}

	/// <summary>
	/// バッドステータスウィンドウの移動
	/// </summary>
	/// <param name="index">該当Index</param>
	/// <param name="sw">アウト表示オンオフ</param>
	private void MoveOutBadStatus(int index, bool sw)
	{
		PrefabChildTag childBadTab = windowPrefabTag.prefabChildList[(int)ListIndex.Child_BadStatusTab];
		PrefabChildTag child       = childBadTab.prefabChildList[(int)BadStatusTabChildIndex.Child_Status01 + index];
		child.tweenList[(int)BadStatusChildIndex.Tween_Out].Play(sw);
	}

	/// <summary>
	/// すべてのウィンドウ移動
	/// </summary>
	/// <param name="sw"></param>
	public void MoveAll(bool sw)
	{
		// バトル開始の窓
		MoveInBattleStartButton(sw);

		// キャラタブの窓
		MoveInCharaTab(sw);

		// キャラのバッドステータスウィンドウ
		MoveInBadStatus(sw);
	}

	/// <summary>
	/// メモリリークが発生するものを削除する
	/// </summary>
	public override void Dispose()
	{
		// The slider arrays are dropped only when memory-leak measures are on; base Dispose runs
		// either way.
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			m_aSliderHp = null;
			m_aSliderMp = null;
		}

		base.Dispose();
	}

	#endregion
}
