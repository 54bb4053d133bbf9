public enum eAdventurePressBtn // 何かボタンが押されたかなどの情報
{
	/// <summary>
	/// -1 means no button was pressed, so arrays indexed by this enum must skip None.
	/// </summary>
	None = -1,
	Button01, // 利用しない、旅の記録・お絵カキア
	Button02, // 利用しない、追加登録・没ミッション
	Button03, // 利用しない、データの移動・中止
	/// <summary>
	/// SaveSlotNum is 3, the slot count, and also marks where the per-slot buttons end and the
	/// Create/Delete actions begin.
	/// </summary>
	SaveSlotNum, // 1 - 3
	Create, // 新規作成
	Delete, // データ削除
	/// <summary>
	/// AllBtnNum is 6. None is -1 and is not counted.
	/// </summary>
	AllBtnNum,
};
public enum eAutoSaveType // 自動セーブ関連
{
	None,
	MapJump,
	MapJumpFromShip, // 船に乗るタイミングのマップ移動
};
/// <summary>
///   Enumeration of result that "Blnr" UI is passed.
/// </summary>
public enum eBLNRUIReturnCord
{
	/// <summary>
	/// The values are fixed at 0 and 1 so the result can be stored or compared as an integer flag.
	/// </summary>
	INPUT_CANCEL = 0,
	INPUT_OK = 1,
};
/// <summary>
///   Enumeration of "Input" UI status.
/// </summary>
public enum eBLNRUIStatus
{
	/// <summary>
	/// The UI status enums in this file step through Init, Load, Create, then Init/Update/Term
	/// triples for each mode, then Close, Destroy, Term. A new mode needs all three entries, and
	/// the numbers of every later member change.
	/// </summary>
	None = -1,
	Init, // Initialize
	Load, // Loading.
	Create, // Create resource.
	InitInput, // Initialize Inputed name mode.
	UpdateInput, // Update Inputed name mode.
	TermInput, // Term Inputed name mode.
	InitProhibitWord, // Init prohibited word mode
	UpdateProhibitWord, // Update prohibited word mode
	TermProhibitWord, // Term prohibited word mode
	Close, // Closing.
	Destroy, // Destroy resource.
	Term, // Terminate.
};
/// <summary>
///   Enumeration of the UI status.
/// </summary>
public enum eBLRUIStatus
{
	/// <summary>
	/// Members have no fixed values, so putting a mode in the middle renumbers every later status.
	/// Any saved or compared integer values shift with it.
	/// </summary>
	None = -1,
	Init, // Initialize
	Load, // Loading.
	Create, // Create resource.
	InitBegin, // Initialize Work BeforeMessage mode.
	UpdateBegin, // Update work BeforeMessage mode.
	TermBegin, // Term Work BeforeMessage mode.
	InitRankFBeforeMes, // Initialize FightBeforeMessage mode.
	UpdateRankFBeforeMes, // Update FightBeforeMessage mode.
	TermRankFBeforeMes, // Term FightBeforeMessage mode.
	InitMenuSelect, // Initialize Menu Select mode.
	UpdateMenuSelect, // Update Menu Select mode.
	TermMenuSelect, // Term Menu Select mode.
	InitTeamSelect, // Initialize TeamSelect mode.
	UpdateTeamSelect, // Update TeamSelect mode.
	TermTeamSelect, // Term TeamSelect mode.
	InitRankSelect, // Initialize RankSelect mode.
	UpdateRankSelect, // Update rankselect mode.
	TermRankSelect, // Term RankSelect mode.
	InitPartyReadyMes, // Initialize partyreadymes mode.
	UpdatePartyReadyMes, // Update partyreadymes mode.
	TermPartyReadyMes, // Term partyreadymes mode.
	InitPartyFight, // Initialize partyfight mode.
	UpdatePartyFight, // Update partyfight mode.
	TermPartyFight, // Term partyfight mode.
	InitTeamCannotFight, // Initialize TeamCannotFight mode.
	UpdateTeamCannotFight, // Update TeamCannotFight mode.
	TermTeamCannotFight, // Term TeamCannotFight mode.
	InitPartyCannotFight, // Initialize partyCannotFight mode.
	UpdatePartyCannotFight, // Update partyCannotFight mode.
	TermPartyCannotFight, // Term partyCannotFight mode.
	InitFin, // Initialize fin mode.
	UpdateFin, // Update fin mode.
	TermFin, // Term fin mode.
	Close, // Closing.
	Destroy, // Destroy resource.
	Term, // Terminate.
};
public enum eBankColculatorPressBtn // 何かボタンが押されたかなどの情報
{
	None, // 何もされていない
	Clear, // クリアボタン
	Fix, // 確定ボタン
};
public enum eBankMode
{
	Deposit, // 入金
	Withdraw, // 出金
};
public enum eBankPressBtn // 何かボタンが押されたかなどの情報
{
	None,
	Deposit, // 入金
	Withdraw, // 出金
};
/// <summary>
///   UI状態を管理する列挙型.
/// </summary>
public enum eBankUIStatus
{
	/// <summary>
	/// None is -1 so that "no status" is outside the valid range from Init (0) upward.
	/// </summary>
	None = -1,
	Init, // Initialize
	Load, // Loading.
	Create, // Create resource.
	InitBegin, // Initialize Hajimeni mode.
	UpdateBegin, // Update Hajimeni mode.
	TermBegin, // Term Hajimeni mode.
	InitTopMenu, // Initialize top menu.
	UpdateTopMenu, // Update top menu.
	TermTopMenu, // Term top menu.
	InitCheckMoney, // InitCheckMoney
	UpdateCheckMoney, // UpdateCheckMoney
	TermCheckMoney, // TermCheckMoney
	InitDeposit, // InitDeposit
	UpdateDeposit, // UpdateDeposit
	TermDeposit, // TermDeposit
	InitWithdraw, // InitWithdraw
	UpdateWithdraw, // UpdateWithdraw
	TermWithdraw, // TermWithdraw
	InitFin, // Initialize Fin
	UpdateFin, // Update Fin
	TermFin, // Term Fin
	Close, // Closing.
	Destroy, // Destroy resource.
	Term, // Terminate.
};
namespace nsChurch {
/// <summary>
///   UI状態を管理する列挙型.
/// </summary>
public enum eChurchUIStatus
{
	/// <summary>
	/// Church mode steps are named Command instead of Update, but each mode still uses the Init,
	/// Command, Term sequence.
	/// </summary>
	None = -1, // 何もしない
	Init, // Initialize
	Load, // Loading.
	Create, // Create resource.
	InitPreMessage, // InitPreMessage
	CommandPreMessage, // CommandPreMessage
	TermPreMessage, // TermPreMessage
	InitTopMenu, // InitTopMenu
	CommandTopMenu, // CommandTopMenu
	TermTopMenu, // TermTopMenu
	InitPray, // InitPray
	CommandPray, // CommandPray
	TermPray, // TermPray
	InitTreatDeath, // InitTreatDeath
	CommandTreatDeath, // CommandTreatDeath
	TermTreatDeath, // TermTreatDeath
	InitTreatPoison, // InitTreatPoison
	CommandTreatPoison, // CommandTreatPoison
	TermTreatPoison, // TermTreatPoison
	InitTreatCurse, // InitTreatCurse
	CommandTreatCurse, // CommandTreatCurse
	TermTreatCurse, // TermTreatCurse
	InitRetLoadMessage, // InitRetLoadMessage
	CommandRetLoadMessage, // CommandRetLoadMessage
	TermRetLoadMessage, // TermRetLoadMessage
	InitRetAnnihilationMessage, // InitRetAnnihilationMessage
	CommandRetAnnihilationMessage, // CommandRetAnnihilationMessage
	TermRetAnnihilationMessage, // TermRetAnnihilationMessage
	InitLeaveChurchMessage, // InitLeaveChurchMessage
	CommandLeaveChurchMessage, // CommandLeaveChurchMessage
	TermLeaveChurchMessage, // TermLeaveChurchMessage
	InitExitMessage, // InitExitMessage
	CommandExitMessage, // CommandExitMessage
	TermExitMessage, // TermExitMessage
	InitToTitle, // InitToTitle
	CommandToTitle, // CommandToTitle
	TermToTitle, // TermToTitle
	InitReturnTitleMessage, // InitReturnTitleMessage
	CommandReturnTitleMessage, // CommandReturnTitleMessage
	TermReturnTitleMessage, // TermReturnTitleMessage
	Close, // Closing.
	Destroy, // Destroy resource.
	Term, // Terminate.
};
}
public enum eCoinColculatorPressBtn // 何かボタンが押されたかなどの情報
{
	None, // 何もされていない
	Clear, // クリアボタン
	Fix, // 確定ボタン
};
/// <summary>
///   UI状態を管理する列挙型.
/// </summary>
public enum eCoinUIStatus
{
	None = -1, // 何もしない
	Init, // Initialize
	Load, // Loading.
	Create, // Create resource.
	InitBegin, // Initialize Hajimeni mode.
	UpdateBegin, // Update Hajimeni mode.
	TermBegin, // Term Hajimeni mode.
	InitBuy, // InitBuy
	UpdateBuy, // UpdateBuy
	TermBuy, // TermBuy
	/// <summary>
	/// MsgFull has no Init/Term pair, unlike the other coin shop modes.
	/// </summary>
	MsgFull, // メセッセージが満タンになっている
	Close, // Closing.
	Destroy, // Destroy resource.
	Term, // Terminate.
};
/// <summary>
///    定数値プリセットのタイプ
/// </summary>
public enum eDBG_PRESET_TYPE
{
	DBG_PRESET_MAP = 0, // A_マップ
	DBG_PRESET_NAVIMAP, // マップナビ
	DBG_PRESET_KAKUTOUJYO, // 闘技場
	DBG_PRESET_TOUBATHU, // 不思議の塔
	DBG_PRESET_RENKIN_HINT, // 錬金ヒント確認
	/// <summary>
	/// DBG_PRESET_NUM is 5, the number of presets.
	/// </summary>
	DBG_PRESET_NUM,
};
/// <summary>
///     デバッグビューアラート指定
/// </summary>
public enum eDBG_VIEW_AL
{
	MAPINFO, // テスト配置マップ情報描画
	TILE, // タイルマップ情報バッファ描画
	ENCWALK, // エンカウント歩数表示
	GAME_TASK, // ゲームタスク情報ダンプ
	DRAWMAX, // 描画プライオリティの最高基準値
	DRAW_MES_OFF, // 描画されるメッセージをすべて描画ＯＦＦする
	AUTO_EVENT_OFF, // オートイベントを切る
	FILEACCESS, // ファイルの使用状態ダンプ表示O
	ENCOUNT_CHECK, // エンカウントチェック
	COLCHECK_OFF, // 当たり判定オフ
	RULA_FORCEON, // 更新を止めているGUIシステムの強制起動
	COLDISPLAY_MY, // 自キャラ表裏バグ対策
	BTL_AVOID_TAMEOFF, // 逃げるに失敗しないように
	EV_SND_TEST, // イベントの音のテスト
	ENCOUNT_OFF, // エンカウントオフ
	BTLDBG_VIEW, // バトルデバッグビュー描画
	BTL_LIGHTONOFF, // バトルライトのＯＮＯＦＦ
	DIRECT_TENSION, // バトル演出の名称変更
	ENCOUNT_WIDTH_LIMIT, // おんないマップのエンカ幅制限フラグ
	DBGPRINT_FONT, // つくものゆれすと
	/// <summary>
	/// DBGFLG is fixed at 31 after entries 0 to 19, so NUM is 32. Indexes 20 to 30 have no name,
	/// and anything sized by NUM must allow for them.
	/// </summary>
	DBGFLG = 31, // 旧デバック機能テスト
	NUM,
};
public enum eDQ_BTLCMD_
{
	DQ_BTLCMD_START = 0, // 戦闘が始まった
	DQ_BTLCMD_FINISH, // 戦闘が終わった
	DQ_BTLCMD_MAIN, // メインコマンド表示
	DQ_BTLCMD_PERSON, // キャラを選ぶ画面
	DQ_BTLCMD_MONSTERSELECT, // どのモンスターにするか
	DQ_BTLCMD_MAGICSELECT, // 魔　　法
	DQ_BTLCMD_SKILLSELECT, // 特　　技
	DQ_BTLCMD_PARTY_SELECT, // パーティ選択
	DQ_BTLCMD_CHANGE_MES_SPEED, // メッセージ送りの速さ自動調整
	DQ_BTLCMD_CHNG_TACTICS_MENU, // 作戦メニュー
	DQ_BTLCMD_CHNG_TACTICS, // 作戦変更
	DQ_BTLCMD_CHNG_PARTY_CHNG, // 編 成
	DQ_BTLCMD_CONFIRM_TAME, // なかまにしますか
	DQ_BTLCMD_ITEMSELECT, // どうぐをつかう。
	DQ_BTLCMD_TEAMSELECT, // 相手を選んでください
	
	/// <summary>
	/// This is declared last but is -1, so it is not the highest value; code that takes the last
	/// member as the count or upper bound would be wrong.
	/// </summary>
	DQ_BTLCMD_INVALID = -1, // 今の戦闘では入力は無効
};
/// <summary>
///  言語コード
/// </summary>
public enum eDQ_LANG_CODE
{
	/// <summary>
	/// LANG_START and LANG_JPN are both 0. A loop from LANG_START to LANG_NUM visits every code,
	/// but the shared values mean it makes 10 passes, not one per name.
	/// </summary>
	LANG_START = 0,
	LANG_JPN = 0, // 日本
	LANG_USA, // アメリカ
	LANG_EUROPE, // ヨーロッパ
	/// <summary>
	/// LANG_GER reuses value 2, so it equals LANG_EUROPE; casting 2 back to this enum can yield
	/// either name, and a switch cannot have cases for both.
	/// </summary>
	LANG_GER = 2, // ドイツ
	/// <summary>
	/// Numbering continues from LANG_GER, so FRA is 3, ITA 4, SPN 5, NIPPON 6, KAN 7, HAN 8 and KOR
	/// 9.
	/// </summary>
	LANG_FRA, // フランス
	LANG_ITA, // イタリア
	LANG_SPN, // スペイン
	LANG_NIPPON,
	LANG_KAN, // 中国語繁体
	LANG_HAN, // 中国語簡体
	LANG_KOR, // 韓国語
	//--------------------------
	
	LANG_NUM, // 言語コードの数
};
/// <summary>
///   ストリームタイミングモード
/// </summary>
public enum eDQ_STRM_TIMING_MODE
{
	DQ_STRM_TIMING_MODE_DEF,
	DQ_STRM_TIMING_MODE_READ, // フィールド、メニューのイメージバンクロードタイミング
	DQ_STRM_TIMING_KILLERPAN, // キラーパンの設定をロードするため
	DQ_STRM_TIMING_KILLERPAN_MOVIE, // ビデオ再生用
	DQ_STRM_TIMING_BTLINOUT, // バトルイン＆アウトをストリーム制御へ
	DQ_STRM_TIMING_MAPJUMP, // マップジャンプ
};
/// <summary>
///   UI状態を管理する列挙型.
/// </summary>
public enum eDownloadUIStatus
{
	None = -1,
	Init, // Initialize
	Load, // Loading.
	Create, // Create resource.
	/// <summary>
	/// The data check has two update steps, the level check and then the check itself, placed
	/// between InitDataCheck and TermDataCheck.
	/// </summary>
	InitDataCheck, // Initialize Check.
	UpdateDataCheckLVL, // Update Check Level.
	UpdateDataCheck, // Update Check.
	TermDataCheck, // Term Check.
	DownloadStartConfirm, // Start Download.
	SpaceCheck, // Space Check.
	Downloading, // Downloading.
	ResultMsg, // Result Message.
	RetryConfirm, // Retry Download.
	Close, // Closing.
	Destroy, // Destroy resource.
	Term, // Terminate.
};
/// <summary>
///   UI状態を管理する列挙型.
/// </summary>
public enum eEndingSaveUIStatus
{
	// データ書き込み処理
	Init = 0, // Initialize
	Load, // Loading.
	WaitLoad, // Wait Loading.
	Create, // Create resource.
	WaitCreate, // Wait Create.
	InitSelectData, // Initialize Select Data.
	UpdtSelectData, // Update Select Data.
	TermSelectData, // Term Select Data.
	InitCheckOverWriting, // Check Overwriting.
	UpdtCheckOverWriting, // Overwriting Data.
	TermCheckOverWriting, // Term Data.
	InitMeWait, // Start Saving.
	UpdtMeWait, // Saving.
	TermMeWait, // End Saving.
	InitWriting, // Search ACTIVE save file.
	UpdtWriting, // Search ACTIVE save file(Loop).
	TermWriting, // End Search ACTIVE save file.
	InitMissWriting, // Search UNACTIVE save file.
	UpdtMissWriting, // Search UNACTIVE save file(Loop).
	TermMissWriting, // End Search UNACTIVE save file.
	InitWrote, // WriteComplete.
	UpdtWrote, // WriteComplete.
	TermWrote, // WriteComplete.
	Close, // Closing.
	WaitClose, // Wait Closinging
	Destroy, // Destroy resource.
	WaitDestroy, // Wait Destroy resource.
	Term, // Terminate.
	/// <summary>
	/// None comes after Term, so range checks such as status &lt;= Term leave it out.
	/// </summary>
	None,
};
/// <summary>
///   顔エフェクトモード
/// </summary>
public enum eFACE_EFFECT_MODE
{
	FACE_EFFECT_MODE_NRL,
	FACE_EFFECT_MODE_BTL,
};
/// <summary>
/// This enum has no access modifier, so it is internal to the assembly.
/// </summary>
enum eFIELD_COMMAND_MODE
{
	FIELD_CMDMODE_NONE,
	FIELD_CMDMODE_ITEM,
	FIELD_CMDMODE_SPELL,
	FIELD_CMDMODE_STATUS,
	FIELD_CMDMODE_MISC,
};
public enum eFIELD_STS_PAGE_ID
{
	FIELD_STS_PAGE_ID_PARAM = 0, // パラメータページ
	FIELD_STS_PAGE_ID_NORMAL, // 特技・装備ページ
	FIELD_STS_PAGE_ID_SPELL, // 呪文ページ
	FIELD_STS_PAGE_ID_TOKUGI, // 特技ページ
	FIELD_STS_PAGE_ID_SKILL, // スキルページ
	/// <summary>
	/// FIELD_STS_PAGE_ID_MAX is 5, the page count, since the pages run from 0.
	/// </summary>
	FIELD_STS_PAGE_ID_MAX,
};
public enum eFRAMERATE
{
	/// <summary>
	/// Each rate is a separate bit (1, 2, 4), so rates can be combined with | and tested with
	/// &amp;. There is no zero member.
	/// </summary>
	FRMRATE_60 = 1, // フレームレートが６０
	FRMRATE_30 = 0x00000002, // フレームレートが３０
	FRMRATE_15 = 0x00000004, // フレームレートが１５
};
public enum eGER_MINIMACRO_NOUE_P1
{
	/// <summary>
	/// GMNP1_BOTH is -1 so that SGL and PRL stay at 0 and 1.
	/// </summary>
	GMNP1_BOTH = -1,
	GMNP1_SGL, // 単数のみ
	GMNP1_PRL, // 複数のみ
};
public enum eGER_MINIMACRO_NOUE_P2
{
	GMNP2_NOM = 0, // 主格
	GMNP2_GEN, // 所属格
	GMNP2_DAT, // 与格
	GMNP2_ACC, // 対格
};
public enum eGER_MINIMACRO_NOUE_P3
{
	GMNP3_DEF = 0, // 定冠詞
	GMNP3_INDEF, // 不定冠詞
};
public enum eGUIDEMES_MODE
{
	GUIDEMES_M_DOUGU_SEIRI = 0, // アイテム持ち物整理文章を入れている
	GUIDEMES_M_ITEMHANDS_CHARA = 1, // 装備メニューの彼が持っていますを仲間を選んでくださいの文に変える
	GUIDEMES_M_ITEMHANDS_SELPOS = 2, // 装備メニューの彼が持ていますをこのみバショを選んでくださいの文に変える
	GUIDEMES_M_MAINCMD_EXIT = 3, // メインコマンドメッセージをきょくせんタイトルに戻る処理
};
//--------------------------------------
// イメージエフェクトタイプ定義

public enum eIMAGE_EFF_CAMERA_TYPE
{
	eTYPE_3D,
	eTYPE_UI,
};
//--------------------------------------
// イメージエフェクト定義

public enum eIMAGE_EFF_PRI
{
	/// <summary>
	/// The values rise with the listed order, starting from PRI_DEFAULT at 0. Reordering members
	/// changes their relative priority.
	/// </summary>
	PRI_DEFAULT = 0,
	PRI_CROSS_FADE,
	PRI_MOTION_BLUR,
	PRI_SCRNEFF_FADE_STREATCH,
	PRI_SCRNEFF_FADE_SPIN,
	PRI_SCRNEFF_FADE_WHITE,
	PRI_SCRNEFF_FADE_BLUE,
};
/// <summary>
///   モード.
/// </summary>
public enum eInnMode
{
	Stay, // 宿泊する
	Rest, // 休む
};
public enum eInnPressBtn // 何かボタンが押されたかなどの情報
{
	None, // なにもされていない
	Stay, // 宿泊する
	Rest, // 休む
};
/// <summary>
///   UI状態を管理する列挙型.
/// </summary>
public enum eInnUIStatus
{
	None = -1,
	Init, // Initialize
	Load, // Loading.
	Create, // Create resource.
	InitBegin, // Initialize Hajimeni mode.
	UpdateBegin, // Update Hajimeni mode.
	TermBegin, // Term Hajimeni mode.
	InitTopMenu, // Initialize top menu.
	UpdateTopMenu, // Update top menu.
	TermTopMenu, // Term top menu.
	InitCheckMoney, // InitCheckMoney
	UpdateCheckMoney, // UpdateCheckMoney
	TermCheckMoney, // TermCheckMoney
	InitStay, // InitStay
	UpdateStay, // UpdateStay
	TermStay, // TermStay
	InitRest, // InitRest
	UpdateRest, // UpdateRest
	TermRest, // TermRest
	InitMePlay, // InitMePlay
	UpdateMePlay, // UpdateMePlay
	TermMePlay, // TermMePlay
	InitFadeIn, // InitFadeIn
	UpdateFadeIn, // UpdateFadeIn
	TermFadeIn, // TermFadeIn
	InitFin, // Initialize Fin
	UpdateFin, // Update Fin
	TermFin, // Term Fin
	Close, // Closing.
	Destroy, // Destroy resource.
	Term, // Terminate.
};
/// <summary>
///    カラー配列指定
/// </summary>
public enum eMENU_COLOR_ID
{
	MENU_COLID_BGN = 0,
	/// <summary>
	/// MENU_COLID_BGN and MENU_COLID_RED are both 0, so RGBA run 0 to 3 and MENU_COLID_MAX is 4,
	/// the channel count.
	/// </summary>
	MENU_COLID_RED = 0,
	MENU_COLID_GRE,
	MENU_COLID_BLU,
	MENU_COLID_ALP,
	MENU_COLID_MAX,
};
/// <summary>
/// This enum has no access modifier, so it is internal to the assembly.
/// </summary>
enum eMENU_COLOR_LIMIT
{
	/// <summary>
	/// 0 to 255 is the range of one 8-bit colour channel.
	/// </summary>
	MN_COLOR_MIN = 0x00000000,
	MN_COLOR_MAX = 0x000000FF,
};
/// <summary>
///   タイプ定義.
/// </summary>
public enum eMENU_CURSOR_TYPE
{
	CURSOR_TYPE_NORMAL, // ノーマルタイプ
	CURSOR_TYPE_INACTIVE, // 無効タイプ
	CURSOR_TYPE_NORMAL_STP, // ノーマルストップセットタイプ
};
public enum eMPARTS_LAYER
{
	MPTS_LAYER_NONE = 0,
	MPTS_LAYER_BASE,
	MPTS_LAYER_EXT,
	/// <summary>
	/// Every alias below has the value of MPTS_LAYER_EXT (2), so the field command, battle command,
	/// field status, shop, MT and renkin parts all share one layer and cannot be told apart by
	/// value.
	/// </summary>
	MPTS_LAYER_FLDCMD = MPTS_LAYER_EXT,
	MPTS_LAYER_BTLCMD = MPTS_LAYER_EXT,
	MPTS_LAYER_FLDSTS = MPTS_LAYER_EXT,
	MPTS_LAYER_SHOP = MPTS_LAYER_EXT,
	MPTS_LAYER_MT = MPTS_LAYER_EXT,
	MPRS_LAYER_RENKIN = MPTS_LAYER_EXT,
};
public enum eMPARTS_PALANIME
{
	PALANIME_NONE = 0,
	
	// パレットアニメ指定
	PALANIME_BLINK_ALP_ALWAYS, // アルファ４０点滅をＯＮメンバーイコール数で常時アニメ
	PALANIME_BLINK_COLWHITE_ALP_50PER_ALWAYS, // カラーホワイト、アルファ５０％点滅をＯＮメンバーイコール数で常時アニメ
	PALANIME_BLINK_COLWHITE_RGB_50PER_ALWAYS, // カラーホワイトＲＧＢ固定、アルファ５０％点滅をＯＮメンバーイコール数で常時アニメ
	PALANIME_BLINK_ALP50_ALWAYS, // アルファ50点滅をＯＮメンバーイコール数で常時アニメ
	PALANIME_BLINK_ALPSIN_0_100, // アルファサイン変化０ー１００をＯＮメンバーイコール数で常時アニメ
	PALANIME_BLINK_RGB_BLINK_1TIME, // カラーＲＧＢ点滅せいご１回のみアニメ
	PALANIME_BLINK_ALPSIN_0_50, // アルファサイン変化０ー５０をＯＮメンバーイコール数で常時アニメ
	PALANIME_HEAL_FADE_ONCE, // 回復演出アニメ
	PALANIME_BLINK_ALPSIN_HP_DYING, // アルファサイン変化ダイジョウブ以下
	PALANIME_BLINK_ALPSIN_HP_PINCHI, // アルファサイン変化キンキュウジタイ以下
	PALANIME_HEAL_RECOVERY_STS, // 回復演出参考アニメ（アニメのみでステータスさせないように）
};
public enum eMPRIMTYPE_
{
	NONE = 0,
	NORMAL, // 普通のユニット
	QUARTER, // １／４サイズのプリム（リソースも　１／４になっている）
	QUARTER_2, // 縦が１／４サイズのプリム（リソースも　１／４になっている）
	WINDOW, // 広げると画像が崩れるWindow
	VALUE, // 変動サイズのプリム（マスクウインドウの中などで動かせる。ループバーなどで使用）
	FONT, // ＧＵＩシステムで作成したフォント
	FONT2, // 座標指定でGUIシステムで作成したフォント(非表示文字指定あり)
	MESS, // ＧＵＩシステムで作成したメッセージ
	MESS2, // 座標指定でGUIシステムで作成したメッセージ(非表示文字指定あり)
	PRIMITIVE, // プリミティブ
	ITEM, // 本来ハードウェアアイテムアニメーションを制御するクラス
	STREATCH, // Windowをぬるぬる大きくするためのクラス
	SCRLBAR, // スクロールバークラス
	PARTSBAR, // パラメータ対応バークラス
	COLNORMAL, // カラーノーマルプレーンを使って普通に表示するウインドウ
	BGSCROLL, // ＢＧスクロール
	/// <summary>
	/// MOSFACE keeps its place so that the values of the members after it do not shift.
	/// </summary>
	MOSFACE, // Headに置き換えられたようなので、互換性のため残してます
	CURSOR_1, // カーソルタイプ１
	CHARA, // キャラデータ
	CAMERA, // カメラ
	LIGHT, // ライト
	WINDOW_FREE, // 背景の動く専用のWinodw
	STATUS_ERROR, // 無効パーツ専用モード
	ONLY, // MT以外で１つしか無いもの用の入れ物
	FUNC_POS, // 専用関数ポインタテーブルアクセス
	/// <summary>
	/// MAX is the number of primitive types including NONE, so arrays indexed by this enum need MAX
	/// entries.
	/// </summary>
	MAX,
};
//--------------------------------
//--- config ---
public enum eMPTS_CONFIG_STRING_ID
{
	MPTS_COFSTRID_TITLE = 0, // 設定画面タイトル
	MPTS_COFSTRID_TVMODE = 1, // ＴＶモード
	MPTS_COFSTRID_SCRN_POS = 2, // スクリーンサイズの設定
};
//---- END -----
//-------------------------
// パラメータウインドウ

public enum eMPTS_FPRIM_FLDITEM_PARAMFONT
{
	MPTS_FPRIM_FLDITEM_PARAMFONT_ATK = 0, // ATK
	MPTS_FPRIM_FLDITEM_PARAMFONT_DEF, // DEF	
	MPTS_FPRIM_FLDITEM_PARAMFONT_STRENG, // STR
	MPTS_FPRIM_FLDITEM_PARAMFONT_AGI, // AGI
	MPTS_FPRIM_FLDITEM_PARAMFONT_STOUT, // VIT
	MPTS_FPRIM_FLDITEM_PARAMFONT_INT, // INT
	//-------------------
	MPTS_FPRIM_FLDITEM_PARAMFONT_NUM,
};
public enum eMPTS_FPRIM_FLD_ITEMANALYZE
{
	MPTS_FP_ITEMANALYZE_CATEGORY = 0, // カテゴリー
	MPTS_FP_ITEMANALYZE_VALUE = 1, // 分析
};
//-------------
// ＭＴ

public enum eMPTS_MOSTEAM_STSVIEW
{
	MPTS_MT_FRM = 0, // 土台
	MPTS_MT_FACE = 1, // 顔グラフィック
	
	MPTS_MT_FONTINFO = 2, // 呪文フォントデータ
	MPTS_MT_INDEXFONT = 3, // 呪文フォントデータ
	MPTS_MT_INDEXVALE = 4, // 呪文フォントデータ
	MPTS_MT_FAMILYICON = 5, // なかまアイコン
	MPTS_MT_STSERR = 6, // エラーが起きている場合の表示テキスト
	
	/// <summary>
	/// MPTS_MT__MAX is given as 7 by hand, one more than MPTS_MT_STSERR. Adding a part means
	/// updating it too.
	/// </summary>
	MPTS_MT__MAX = 7,
};
public enum eMPTS_POPWINDOW
{
	MPTS_POPWIN_FRM = 0, // 枠
	MPTS_POPWIN_BOARD, // 下地
	MPTS_POPWIN_LINE, // 線
	MPTS_POPWIN_FONT, // フォント
	MPTS_POPWIN_MESS, // メッセージ
	MPTS_POPWIN_UNDERLINE,
	/// <summary>
	/// MPTS_POPWIN_MAX is 6, one more than MPTS_POPWIN_UNDERLINE.
	/// </summary>
	MPTS_POPWIN_MAX,
};
