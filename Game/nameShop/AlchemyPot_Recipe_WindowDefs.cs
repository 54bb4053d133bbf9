namespace nameShop
{
//押下ボタンパターン定義
public enum ePressCmnBtn
{
	None,
	Back,
	Close,
}

//インクリメント/デクリメントの演出モード
public enum eIncDecMode
{
	Buy,
	Sell,
}
}

namespace nsAlchemyPot
{
//-------------------------------------------------------------------
//ウィンドウイベント列挙
//-------------------------------------------------------------------
//レシピ選択の押下ボタンパターン定義
public enum RecipePressBtn
{
	/// <summary>
	/// Num counts the real buttons (15) and comes before None, so None is 16, outside an array
	/// sized by Num.
	/// </summary>
	All,				// あいうえお順表示
	Unfinished,			// 未完成メモ表示
	Weapon,				// 武器表示
	Armor,				// 鎧表示
	Shield,				// 盾表示
	Helm,				// 兜表示
	Accessory,			// アクセサリー表示
	Item,				// 道具表示
	Alchemy,			// 錬成する
	ActivateRadioBtn,	// アクティブにした旨を通知
	Display,			// 表示切替
	Sort,				// ソート
	IncNum,				//	数をインクリメント
	DecNum,				//	数をデクリメント
	DecideNum,			//	数を決定
	Num,
	None,
}

//フリーアイテムの押下ボタンパターン定義
public enum FreePressBtn
{
	/// <summary>
	/// As in RecipePressBtn, Num (10) counts the buttons and None is 11.
	/// </summary>
	PutIn,				// 錬金釜へ入れる
	Remove,				// 錬金釜から出す
	ActivateRadioBtn,	// ダイアログを表示
	Alchemy,			// 錬成する
	Unfinished,			// 未完成メモ
	Material1,			// 素材1を押下
	Material2,			// 素材2を押下
	Material3,			// 素材3を押下
	Sort,				// ソート
	Candidate,			// 候補検索
	Num,
	None,
}

//候補選択の押下ボタンパターン定義
public enum CandidatePressBtn
{
	/// <summary>
	/// Here None (6) comes before Num (7), unlike the two enums above, so an array sized by Num
	/// includes a slot for None.
	/// </summary>
	Item1,				// 候補1
	Item2,				// 候補2
	Item3,				// 候補3
	Item4,				// 候補4
	Item5,				// 候補5
	Decide,				// 決定
	None,
	Num,
}

//錬金釜での項目ボタンパターン定義
internal enum TitleText
{
	SubTitle,
	Title,
}

// レシピ無しウィンドウ
internal enum DescriptionText
{
	/// <summary>
	/// The dummy members hold places, so Alchemy is 4 and Description2 is 7.
	/// </summary>
	Dummy1,
	Dummy2,
	Dummy3,
	Dummy4,
	Alchemy,		//"錬成する"
	What,			//"？？？"
	Description1,	//"今、知っている"
	Description2,	//"材料だけでは"
	Dummy5,
	Dummy6,
}

public enum DescriptionChild
{
	Escape,			//戻る
	FinishedItem,	//錬金結果アイテム名
	IncDecWindow,	//錬金数選択
}

internal enum DescriptionTween
{
	PanelDescription,	//Dummy Descriptionテキスト開閉
	Win04,				//枠開閉
	WinDisplay,			//ウィンドウ開閉
	Escape,				//Cmnボタン群位置移動
	Win04Localize,		//未使用
}

public enum DescriptionEscapeChild
{
	Dummy1,
}

// アイテム無しウィンドウ
public enum FreeItemListChild
{
	/// <summary>
	/// Tabset equals WhatLabel (0), so both names index the same child, and EmptyLabel is 1.
	/// </summary>
	WhatLabel,			//"？？？"
	EmptyLabel,			//"いいえ"
	Tabset = WhatLabel,	//"？？？"
}

// フリー錬金ウィンドウの子要素
public enum FreeFirstChild
{
	Telop,
	Formula,
	ItemList,
	Description,
	UseButton,
	Characteres,
}

// フリー錬金のアイテムタブ
public enum FreeWindowSelectTab
{
	/// <summary>
	/// Invalid is -1, so the tabs start at 0. default(FreeWindowSelectTab) is Item, not Invalid.
	/// </summary>
	Invalid = -1,
	Item,
	Weapon,
	Armor,
	Accessory,
	Important,
}

// 錬金釜
internal enum FreeFormulaInvokeList
{
	/// <summary>
	/// List01 is declared after List02 and List03, so its value is 4, not 0.
	/// </summary>
	BtnRenkin,
	IconRenkin,
	List02,
	List03,
	List01,
	BtnRenkinCandidate,
}
public enum FreeFormulaChild
{
	AlchemyBtn,
	List03,
	EqualSet,
	AlchemyCandidateBtn,
}

internal enum FreeFormulaTextList
{
	/// <summary>
	/// The sprite dummies take 0–2, so Material1–3 are 3–5.
	/// </summary>
	Pluss1,		//Sprite Dummy
	Pluss2,		//Sprite Dummy
	Equal,		//Sprite Dummy
	Material1,	//"りゅうのうろこ"
	Material2,	//"ゴールド"
	Material3,	//"りゅうのひげ"
	Finish,		//"結果"
	Title,		//"錬金釜"
	LabelAlchemy,//"錬成する"
	Incomplete,	//"未"
}

public enum FreeFormulaTweenList
{
	/// <summary>
	/// The material boxes form three sets of three (Normal 5–7, Cyan 8–10, Light 11–13). Set k
	/// (0–2) and material m (1–3) give 5 + 3k + m − 1, so Cyan material 2 is 5 + 3 + 1 = 9.
	/// </summary>
	Dummy1,					//Dmmy
	Dummy2,					//Dmmy
	Dummy3,					//Dmmy
	EqualSet,				//=	加算器
	List03,					//ボタン囲い枠
	NormalBgMaterial1,		//なし	素材1	Box1
	NormalBgMaterial2,		//なし	素材2	Box2
	NormalBgMaterial3,		//なし	素材3	Box3
	CyanBgMaterial1,		//あり	素材1	Box1
	CyanBgMaterial2,		//あり	素材2	Box2
	CyanBgMaterial3,		//あり	素材3	Box3
	LightBgMaterial1,		//提案	素材1	Box1
	LightBgMaterial2,		//提案	素材2	Box2
	LightBgMaterial3,		//提案	素材3	Box3
	tab,					//素材個数に応じた変更
}

internal enum FreeSpecialTween
{
	/// <summary>
	/// IndexMaterialList and DescriptionWidndowOpen share 0, and 1 is not used.
	/// </summary>
	IndexMaterialList = 0,
	DescriptionWidndowOpen = 0,
	Position_List1List2 = 2,	// 左側移動、右側表示
}

internal enum eListIndex
{
	InvokeRenkinBtn = 10,
}

//-------------------------------------------------------------------
//レシピ選択ウィンドウ
//-------------------------------------------------------------------
//初回起動　説明文
public enum RecipeFirstChild
{
	RecipeNoteTop,
	CharListItem,
}

//レシピ有ウィンドウ
public enum CharListItemChild
{
	Escape,			//戻る
	Description,	//材料一覧
	FinishedItem,	//錬金結果アイテム名
	AlchemyBtn,		//錬金ボタン
}

//レシピリストの出力演出
internal enum RecipeSpecialTween
{
	/// <summary>
	/// The pairs share values: 0 for the recipe list index and its open tween, and 2 for the
	/// number-select index and its open tween.
	/// </summary>
	IndexRecipeList = 0,
	RecipeListOpen = 0,
	NoRecipeMsgOpen = 1,
	IndexNumSelect = 2,
	NumSelectOpen = 2,
}

//-------------------------------------------------------------------
//レシピ錬金ウィンドウ
//-------------------------------------------------------------------
//錬金数選択 IncDecWindow
public enum IncDecWindowChild
{
	LabelSet,
	ArrowFoward,
	ArrowBack,
}

internal enum IncDecText
{
	/// <summary>
	/// Per-material rows use fixed offsets: Material n is n, HaveNum n is n + 3, UseNum n is n + 7,
	/// and OperatorX n is n + 12. For example, UseNum2 is 9.
	/// </summary>
	HaveLabel,		//"手持ち"
	Material1,		//"素材である物品名１"
	Material2,		//"素材である物品名２"
	Material3,		//"素材である物品名３"
	HaveNum1,		//"有している数１"
	HaveNum2,		//"有している数２"
	HaveNum3,		//"有している数３"
	AlchemyNum,		//"錬成する数"
	UseNum1,		//"使用される数１"
	UseNum2,		//"使用される数２"
	UseNum3,		//"使用される数３"
	UseNumLabel,	//"つかう"
	UnitLabel,		//"コ"
	OperatorX1Label,	//"×"
	OperatorX2Label,	//"×"
	OperatorX3Label,	//"×"
}

//錬金結果アイテム名 & ボタン
internal enum FinishedItemText
{
	Finish,				// "結果"
	Material1,			// 素材アイテム名1
	Material2,			// 素材アイテム名2
	Material3,			// 素材アイテム名3
	Pluss1,				// "＋"
	Pluss2,				// "＋"
}
}
