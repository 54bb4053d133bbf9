/// <summary>
/// Opens the RULA spell window through a step machine. StartShortcutLoura picks a party member who
/// can cast it, locks UI input and sets the step to Start. CheckLouraWindowStatus then advances at
/// most one step per call and returns 1 only once End is reached, 0 otherwise. The steps freeze the
/// other field windows, press the magic button once the top menu is ready, select the RULA entry in
/// the spell list, slide the panels once the RULA window exists, and finally release the freezes
/// and the input lock. If no member qualifies, the start returns without locking input or touching
/// the step.
/// </summary>
public class ShortcutLoura
{
	private enum FlowStatus
	{
		Start = 0,
		MagicInit,
		LouraInit,
		ShowStart,
		ShowEnd,
		End,
	}
	/// <summary>
	/// The enum default is Start, so a new instance reads as Start even before StartShortcutLoura
	/// sets it.
	/// </summary>
	private FlowStatus flowStatus;
	private int useCharacterIndex;	// ルーラに使用するキャラクターのインデックス

	//
	//	コンストラクタ
	//
	public ShortcutLoura()
	{
	}

	//
	//	ルーラ実行
	//
	public void StartShortcutLoura()
	{
		// Reset to -1 so that when neither check passes, the negative test below stops the flow.
		this.useCharacterIndex = -1;
		
		// The PARTY leader is tried first; the SUB1 slot is used only when the leader can't cast.
		if ( CanUseLouraPlayer() == true ) {
			useCharacterIndex = dq_main.SaveData.UserData.GetPartyOrderUnitID( CUserData.PARTY_TYPE.PARTY );
		} else if ( CanUseLouraKukule() == true ) {
			useCharacterIndex = dq_main.SaveData.UserData.GetPartyOrderUnitID( CUserData.PARTY_TYPE.SUB1 );
		}
		
		// なんらか使用できる仲間がいない場合は、ルーラを無視する
		if ( useCharacterIndex < 0 ) {
			// Returning here leaves input unlocked and flowStatus unchanged.
			return;
		}

		// 入力を止める
		UICamera.LockInput ( "ShortcutLoura" );	// ルーラウィンドウロック + ルーラについているコライダーの制御があるので注意

		// スタート状態
		flowStatus = FlowStatus.Start;
	}
	
		
	//
	//	ルーラがかかっているかの完了チェック
	//	専用の処理なので注意
	//
	public int CheckLouraWindowStatus()
	{
		// 0 while in progress; only the End step returns 1.
		int status = 0;

		switch ( flowStatus ) {
		case FlowStatus.Start:	// 現在のウィンドウを動かさないようにするQです
			// These freezes are undone later: the first three in ShowStart and FieldMagic's in
			// ShowEnd.
			StateFlowBaseTemplate<CommonOther, CommonOtherStatus>.Get().canMoveStart = false;
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().canMoveStart = false;
			StateFlowBaseTemplate<FieldTopMenu,FieldTopMenuStatus>.Get().canMoveStart = false;	// 魔法TOPボタンを押させないQです					
			StateFlowBaseTemplate<FieldMagic,FieldMagicStatus>.Get().canMoveStart = false;		// 現在の魔法ウィンドウを閉じる前にルーラウィンドウを作製させないQです
			// 魔法選択
			flowStatus = FlowStatus.MagicInit;
			break;

		
		case FlowStatus.MagicInit:		// 魔法画面への遷移を行います。
			// Until the top menu exists and is ready, the step stays MagicInit and the call
			// returns 0. SendMessage runs synchronously, so selectedTab is already set when
			// PressMagic is handled.
			if ( StateFlowBaseTemplate<FieldTopMenu, FieldTopMenuStatus>.Get().windowControl.IsCreateWindow == true &&
				 StateFlowBaseTemplate<FieldTopMenu, FieldTopMenuStatus>.Get().IsReady == true ) {
				StateFlowBaseTemplate<FieldMagic, FieldMagicStatus>.Get().selectedTab = this.useCharacterIndex;
				StateFlowBaseTemplate<FieldTopMenu, FieldTopMenuStatus>.Get().SendMessage("PressMagic");


				// デフォルトのキャラ切り替えボタンを動かないようにする
				StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetOutCloseOutBackClose();

				// ルーラ画面選択へ
				flowStatus = FlowStatus.LouraInit;
			}
			break;

		case FlowStatus.LouraInit:		// ルーラがある魔法リストのインデックスを求め、セットする
			if ( StateFlowBaseTemplate<FieldMagic, FieldMagicStatus>.Get().panelTop.IsCreateWindow == true &&
				 StateFlowBaseTemplate<FieldMagic, FieldMagicStatus>.Get().IsReady == true ) {
				// Selects the RULA entry's position in the field-usable magic list, then
				// double-taps that entry.
				StateFlowBaseTemplate<FieldMagic, FieldMagicStatus>.Get().panelTop.RestoreLastIndex( GetLouraIndexByMagicList ( this.useCharacterIndex ) );
				StateFlowBaseTemplate<FieldMagic, FieldMagicStatus>.Get().panelTop.SendMessage("TwiceTapItem");
				// 表示開始へ
				flowStatus = FlowStatus.ShowStart;
			}
			break;

		case FlowStatus.ShowStart:	// 表示開始(ウィンドウが完全にできるまで表示しないように)
			// Waits for the RULA window to finish creating before the other windows are released
			// and the panels move.
			if( StateFlowBaseTemplate<FieldMagic, FieldMagicStatus>.Get().magicRulaWindow.IsCreateWindow == true) {
				// 他のfsmのリセットを行う
				StateFlowBaseTemplate<CommonOther, CommonOtherStatus>.Get().canMoveStart = true;
				StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().canMoveStart = true;
				StateFlowBaseTemplate<FieldTopMenu, FieldTopMenuStatus>.Get().canMoveStart = true;	// 魔法TOPボタンを押させないQです
				// The top window (in by now) moves out as the spells button's press moves it, its buttons not left under the spell screen.
				StateFlowBaseTemplate<FieldTopMenu, FieldTopMenuStatus>.Get().windowControl.MoveWindow(false);

				// ルーラウィンドウを出現させます
				StateFlowBaseTemplate<FieldMagic, FieldMagicStatus>.Get().panelTop.MoveWindow( true );
				// 表示終了へ
				flowStatus = FlowStatus.ShowEnd;
			}
			break;

		case FlowStatus.ShowEnd:	// 表示終了処理
			// デフォルトのキャラ切り替えボタンを動かないようにする は表示をしてから消します
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetOutCloseInBackClose();

			StateFlowBaseTemplate<FieldMagic, FieldMagicStatus>.Get().canMoveStart = true;

			// 入力のロックを解除
			UICamera.UnlockInput ( "ShortcutLoura" );
			flowStatus = FlowStatus.End;
			break;

		case FlowStatus.End:	// 終了処理
			// Stays 1 on every later call until a successful StartShortcutLoura resets the step.
			status = 1;
			break;

		default:
			break;
		}
	
		return status;
	}
	
	// ルーラ使用可能キャラクターのルーラインデックスを求めます
	private int GetLouraIndexByMagicList( int charIndex )
	{
		// 魔法リスト取得
		ACTION_LIST_E[] magicList = new ACTION_LIST_E[0];	// 魔法リスト。
		magicList = GUIUtility.GetUsableMagicList( charIndex, ACTION_RADIUS.FIELD);

		// ルーラのインデックス探し
		int louraIndex = 0;	// ルーラのインデックス
		// Counts entries before the first RULA, so {A, RULA, B} gives 1. With no RULA the result
		// is the list length, e.g. {A, B} gives 2.
		foreach( ACTION_LIST_E magic in magicList ){
			if( ACTION_LIST_E.RULA == magic ){
				break;
			}
			louraIndex++;
		}
		
		return louraIndex;
	}

	//
	//	ルーラを使えるキャラがいるか
	//
	public static bool CanUseLouraPlayer()
	{
		CUserData userData = dq_main.SaveData.UserData; //様はデータクラス
		int partyIndex;
		
		// プレイヤー
		partyIndex = userData.GetPartyOrderUnitID( CUserData.PARTY_TYPE.PARTY );
		if( partyIndex < 0 ){
			return false;
		}
		// Finds the skill that grants RULA for this unit, maps it to a system index, then reads
		// its learned level.
		SKILL_INDEX_ID skill = SkillUtility.GetSkillIndexForUseAbility( partyIndex,ACTION_LIST_E.RULA );
		int nSkillNo = SkillUtility.GetSkillSystemIndex( partyIndex, skill );
		int nSkillLevel = SkillUtility.GetGetSkillLevel( partyIndex, nSkillNo );

		// HP and MP are read for slot 0 while the skill level uses partyIndex. A dead HP value,
		// zero MP or a level below 1 means false.
		if( userData.GetHp( 0, GETUSER_PARAM.GETUSER_PARAM_NOW ) == NGUIGlobalSetting.HP_RATE_DEAD || 
		    userData.GetMp( 0, GETUSER_PARAM.GETUSER_PARAM_NOW ) == 0 || 
		    nSkillLevel < 1 ){
			return false;
		}

		return true;
	}

	//
	//	ルーラを使えるキャラがいるか
	//
	public static bool CanUseLouraKukule()
	{
		CUserData userData = dq_main.SaveData.UserData; //様はデータクラス

		// Slot 3 is checked directly: false if its HP equals the dead value, its MP is 0, or it
		// isn't in the party now.
		if( userData.GetHp( 3, GETUSER_PARAM.GETUSER_PARAM_NOW ) == NGUIGlobalSetting.HP_RATE_DEAD || 
		    userData.GetMp( 3, GETUSER_PARAM.GETUSER_PARAM_NOW ) == 0 ||
		    userData.CheckCharaNowParty( 3 ) == false ){
			return false;
		}
		
		return true;
	}
}
