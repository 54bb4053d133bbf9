using System;
using System.Collections.Generic;
using System.Linq;

//--------------------------------------------------------------------
// メニュー　魔法確認フィールド
//--------------------------------------------------------------------
[System.SerializableAttribute]
public enum FieldMagicStatus
{
	/// <summary>
	/// Order matters: every state sits between None and Exit, and the magic-use sequence runs Load,
	/// Pre, main, then Back and Disable, so new states belong inside that run.
	/// </summary>
	None = 0,	//None.

	Idling,		//何もしない.
	Init,		//初期化.
	Begin,		//イベント開始.

	WaitCommand,	//コマンド選択.

	WaitSyncFlow,	//開口一番フロー待ち.

	/// <summary>
	/// UseMagic through DisableRula form one sequence: loading the motion must come before playing
	/// it, and DisableRula frees what LoadMagicRula loaded.
	/// </summary>
	UseMagic,				//使用する.
	UseMagicTargetSelect,	//魔法のターゲット選択.
	LoadMagicRula,			//動作前の動きの読みこみ.
	PreMagicRula,			//動作前の動き.
	MagicRula,				//動作.
	/// <summary>
	/// SyncDeside settles who keeps this magic selected before SyncDesideMessage reports the
	/// result.
	/// </summary>
	SyncDeside,				//この魔法を選択しているメンバーを確定するかどうか.
	SyncDesideMessage,		//上記結果をメッセージで.
	BackMagicRula,			//魔法を確認して動作を逆に動かす
	DisableRula,			//動きを解体する(メモリ開放)

	DispMessage,			//残りのメッセージを表示する

	/// <summary>
	/// End, Finish and Exit close every field-menu machine in the same order, so keep them last.
	/// </summary>
	End,		//イベント終了.
	Finish,		//ワールドに戻る.
	Exit,		//イベント抜け.
}

//--------------------------------------------------------------------
// メニュー　戦闘思い出・確認（詳細）フィールド
//--------------------------------------------------------------------
[System.SerializableAttribute]
public enum FieldRecordOfBattleStatus
{
	/// <summary>
	/// Keeps the same leading and trailing states as the other field-menu enums.
	/// </summary>
	None = 0,		//None.

	Idling,		//何もしない.
	Init,		//初期化.
	Begin,		//イベント開始.

	WaitCommand,	//コマンド選択.

	End,		//イベント終了.
	Finish,		//ワールドに戻る.
	Exit,		//イベント抜け.
}

//--------------------------------------------------------------------
// メニュー　タイトルに戻るフィールド
//--------------------------------------------------------------------
[System.SerializableAttribute]
public enum FieldReturnTitleStatus
{
	None = 0,	//None.
	
	Idling,		//何もしない.
	Init,		//初期化.
	Begin,		//イベント開始.
	
	WaitCommand,		//コマンド選択.

	/// <summary>
	/// The continue prompt is entered through its Init state first, so the prompt is set up once
	/// before input is awaited.
	/// </summary>
	InitWaitContinueCommand,	//コンティニューコマンド入力待ち初期化.
	WaitContinueCommand,		//コンティニューコマンド入力待ち.

	ReturnFieldMenu,	//フィールドメニューに戻る.
	InitReturnTitle,	//タイトルに戻る初期化.
	ReturnTitle,		//タイトルに戻る.

	End,		//イベント終了.
	Finish,		//ワールドに戻る.
	Exit,		//イベント抜け.
}

/// <summary>
/// Single loads by hand, while AllLoad, AllCreate and AllStart run in that order under All.
/// </summary>
[System.SerializableAttribute]
public enum FieldStrengthStatus
{
	None = 0,		//None.
	
	Idling,			//何もしない.
	Init,			//初期化.
	Begin,			//イベント開始.
	
	Single,			//手動ロード.
	
	AllLoad,		//自動ロード.
	AllCreate,		//全体アニメ生成.
	AllStart,		//全体アニメ演奏.
	All,			//自動ロードアニメ制御 まとめ.
	
	End,		//イベント終了.
	Finish,		//ワールドに戻る.
	Exit,		//イベント抜け.
}

//--------------------------------------------------------------------
// データ保存
//--------------------------------------------------------------------
[System.SerializableAttribute]
public enum FieldSuspendStatus
{
	None = 0,	//None.

	Idling,		//何もしない.
	Init,		//初期化.
	Begin,		//イベント開始.

	WaitCommand,	//コマンド選択.

	/// <summary>
	/// Each Init state sets up the step its paired state then waits on, so entering the wait state
	/// directly skips that setup.
	/// </summary>
	InitCheckSuspendSave,	// 共通 = データ保存リトライ前準備初期化.
	CheckSuspendSave,		// 共通 = データ保存リトライ前準備.

	InitSuspendSave,		//データ保存+コンティニューへ進む直前の初期化.
	WaitSuspendSave,		//データ保存+コンティニューへ進む直前の待ち.
	TermSuspendSave,		//データ保存後から、コンティニュー前の処理の開始.

	InitWaitContinueCommand,	//コンティニューコマンド入力待ち初期化.
	WaitContinueCommand,		//コンティニューコマンド入力待ち.

	ReturnFieldMenu,	//フィールドメニューに戻る.
	ExitFieldSuspend,	//[Exit]->[_ReturnFieldMenu]->[ExitFieldMenu].
	ExitFieldMenu,		//メニューを抜ける.

	InitSuspendFade,		//フィールドコンティニュー フェイド制御初期化制御.
	SuspendFade,			//フィールドコンティニュー フェイド制御.

	InitSuspendGameMsg,		//フィールドコンティニュー メッセージ制御初期化制御.
	SuspendGameMsg,			//フィールドコンティニュー メッセージ制御.

	InitReturnTitle,	//タイトルに戻る初期化.
	ReturnTitle,		//タイトルに戻る.

	/// <summary>
	/// Error retry and the no-retry wait keep separate paths, so a save that still fails after the
	/// retry ends at WaitContinueNoRetry.
	/// </summary>
	InitErrorSuspendSave,	// エラー = データ保存リトライ前準備初期化.
	ErrorSuspendSave,		// エラー = データ保存リトライ前準備.

	InitWaitContinueNoRetry,// リトライまで含めて失敗 = リトライしないでContinueで待つ初期化.
	WaitContinueNoRetry,	// リトライまで含めて失敗 = リトライしないでContinueで待つ.

	End,		//イベント終了.
	Finish,		//ワールドに戻る.
	Exit,		//イベント抜け.
}

//--------------------------------------------------------------------
// メニュー　道具袋フィールド
//--------------------------------------------------------------------
[System.SerializableAttribute]
public enum FieldToolStatus
{
	None = 0,	//None.
	
	Idling,		//何もしない.
	Init,		//初期化.
	Begin,		//イベント開始.

	// コマンド画面.
	SyncWaitCommand,	//開口一番フロー待ち.
	WaitCommand,		//コマンド選択.

	WaitSyncFlow,			//TOPに戻るでウィンドウが消えてから、フロー選択に戻るまでのフェードタイム.

	WaitUseCmd,				//使用する.
	UseCmdTargetSelect,		//使用するのターゲット選択(魔法はMagicで動作確認まで済み、ここでは影響データ制御).
	UseCmd,					//使用する.

	Equip,			//装備する.
	EquipEnd,		//装備する.

	Remove,			//装備を外す.
	RemoveEnd,		//装備を外す.
	
	Discard,		//各地に置き去りにします.
	DiscardEnd,		//各地に置き去りにします.

	/// <summary>
	/// Passing needs a load and a create step before Pass itself runs.
	/// </summary>
	PassLoad,		//渡すのためのロード
	PassCreate,		//渡すのための作成
	Pass,			//渡す.
	PassEnd,		//渡す.

	Dispose,		//処分処分.
	DisposeEnd,		//処分処分.
	
	Sort,			//並び替え.
	SortEnd,		//並び替え.

	/// <summary>
	/// SortEnd returns to message handling, and this state makes it finish while the message window
	/// is still opening.
	/// </summary>
	SyncMessageWindowOpenStarted,	//SortEndはメッセージの処理まで戻るのだが、ここでメッセージのウィンドウオープン中に終わるように制御.

	DispMessage,			//メッセージ表示のみ.
	DispMessageSelect2,		//メッセージ表示＆SelectWindow2.(はい・いいえ)
	DispMessageSelect3,		//メッセージ表示＆SelectWindow3.

	/// <summary>
	/// The magic motion states here only confirm what is already loaded and play no motion.
	/// </summary>
	LoadMagicRula,	//実際には使わない動き(取得済みの確認しかしない)
	PreMagicRula,	//実際には使わない動き(取得済みの確認しかしない)
	MagicRula,		//実際には使わない動き(取得済みの確認しかしない)
	MagicRulaCmdEnd,//実際には使わない動き(取得済みの確認しかしない)

	DriveEvent,		//外部イベントドライブ
	DriveEventEnd,

	// 終了.
	End,		//イベント終了.
	Finish,		//ワールドに戻る.
	Exit,		//イベント抜け.
}

//--------------------------------------------------------------------
// メニュー　トップメニューフィールド
//--------------------------------------------------------------------
[System.SerializableAttribute]
public enum FieldTopMenuStatus
{
	None = 0,		//None.
	
	Idling,			//何もしない.
	Init,			//初期化.
	Begin,			//イベント開始.
	
	WaitCommand,	//コマンド選択.

	WaitSyncFlow,			//開口一番フロー待ち.

	/// <summary>
	/// The invalid-message pair shows a refusal message, such as memories that cannot be viewed,
	/// before returning to command choice.
	/// </summary>
	InitInvalidMsg,			//罠(思い出を見れない等)のメッセージ初期化.
	WaitInvalidMsg,			//罠(思い出を見れない等)のメッセージ表示中.

	End,			//イベント終了.
	Finish,			//ワールドに戻る.
	Exit,			//イベント抜け.
}
