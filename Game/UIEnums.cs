/// <summary>
/// Step values for the title, shop and selection screen state machines, plus IDs for buttons
/// pressed on the title, name input, selection, rank list and reception screens. Most screen flows
/// are split into Init, Update or Command, and Term steps. Load and Create come before the screens
/// appear, and Close, Destroy and Term come at the end.
/// </summary>
public enum eTitleUIStatus
{
	/// <summary>
	/// None is -1, so Init starts at 0 and each later step counts up in declaration order.
	/// </summary>
	None = -1,

	// エントリー
	Init,
	Load,
	Create,

	// セーブデータ確認
	CheckSaveData,
	InitMsgSaveData,
	UpdateMsgSaveData,
	TermMsgSaveData,

	// SQEXロゴ
	InitDaltalorLogo,
	UpdateDaltalorLogo,
	TermDaltalorLogo,

	// Unityロゴ
	InitUnityLogo,
	UpdateUnityLogo,
	TermUnityLogo,

	// Unity動画Stop待ち
	TermUnityLogo2,

	// たいとる動画
	InitMovie,
	UpdateMovie,
	TermMovie,

	// たいとる画面イン	
	InitTitle,
	WaitCacheTitle,
	UpdateTitle,
	TermTitle,

	// BGMが止まってフェードアウトするまで待つ
	WaitBGMEndFade,

	// 冒険はじめるする マルチリンガル
	InitTopMenu,
	UpdateTopMenu,
	TermTopMenu,

	// 続きからの取得中確認表示
	AutoSavedataEraseConfirm,

	// 冒険をはじめるのセーブのみ表示
	InitAdventureCreate,

	// 冒険はじめる
	InitAdventure,
	UpdateAdventure,
	TermAdventure,

	// 音量調整
	InitVolumeSettings,
	UpdateVolumeSettings,
	TermVolumeSettings,

	// 通信する
	InitCommunication,
	UpdateCommunication,
	TermCommunication,

	// ライセンス
	InitLicense,
	UpdateLicense,
	TermLicense,

	// DQPortal
	InitDQPortal,
	UpdateDQPortal,
	TermDQPortal,

	// ご注意ください
	InitAttention,
	UpdateAttention,
	TermAttention,

	// 閉じるボタンが押された
	InitFin,
	UpdateFin,
	TermFin,

	Close,

	Destroy,
	Term,
}

public enum eTitleUIReturnCord
{
	NEW,
	LOAD,
	QUIT
}

/// <summary>
/// None is 0 and means no button, so real buttons start at TaptoStart = 1.
/// </summary>
public enum eTitlePressBtn
{
	None = 0,

	TaptoStart,
	BeginInterrupt,
	AdventureContinue,
	BeginAutoSavedata,
	VolumeSettings,
	Communication,
	Lincense,
	DQPortal,
	Attention,
}

public enum eNameInputPressBtn
{
	None = 0,

	DesideBtn,
	BackBtn,

	SmallBtn,
	DakutenBtn,
	HandakutenBtn,
	HiraBtn,
	KataBtn,
	BigSmallBtn,
}

public enum eShopUIStatus
{
	None = -1,

	Init,
	Load,
	Create,

	InitBegin,

	InitTopMenu,
	CommandTopMenu,
	TermTopMenu,

	LoadBuy,
	CreateBuy,

	InitBuy,
	CommandBuy,
	TermBuy,

	LoadSell,
	CreateSell,

	InitSell,
	CommandSell,
	TermSell,

	MsgElse,

	InitFin,
	UpdateFin,
	TermFin,

	Close,
	Destroy,
	Term,


	/// <summary>
	/// The casino steps are declared after Term, so they take values 24 to 32, above Term at 23.
	/// </summary>
	InitCasinoBegin,
	UpdateCasinoBegin,
	UpdateCasinoBeginSecond,
	TermCasinoBegin,

	LoadCasinoExchange,
	CreateCasinoExchange,

	InitCasinoExchange,
	CommandCasinoExchange,
	TermCasinoExchange,
}

public enum eSelect3overUIStatus
{
	None = -1,
	Init = 0,
	Load,
	Create,

	InitSelect,
	UpdateSelect,
	TermSelect,

	InitConfirm,
	UpdateConfirm,
	TermConfirm,

	Close,

	Destroy,
	Term,
}


public enum eSelect3overPressBtn
{
	/// <summary>
	/// Unlike the other button enums, None is -1 here and DesideBtn is 0.
	/// </summary>
	None = -1,

	DesideBtn = 0,
}

public enum eRankListPressBtn
{
	None = 0,
	
	Fix,
}

public enum eReceptionMenuPressBtn
{
	None = 0,
	
	High,
	Low,
}
