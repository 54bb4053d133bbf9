/*
 * Drives the item list screen of the battle record UI as a state machine that the owner steps once
 * per frame. InitCommand opens the windows and sets InitCategorySelect; UpdateCommand then
 * dispatches on itemListStatus and returns None until the Close button is pressed or the Term
 * state yields termStatus. Each phase (category select, item view, sort dialog) runs as Init,
 * Update and Term steps. An Update step that leaves sets itemListStatus to its Term state and
 * stores the destination in nextStatus, and the Term step copies nextStatus over one frame later.
 * The window's PressBtn and the shared field button state are the inputs read by the steps.
 */
using Debug = cpp.Debug;
using UnityEngine;

public class CtrlRecordOfBattleItemList {

	private const int MSG_ID_ITEM_CATEGORY_HEAD = 841;
	private const int MSG_ID_ITEM_CATEGORY_STRIP = 2;

	private RecordOfBattleItemListWindow pItemListWindow;
    private FieldBackCloseButtonWindow pBackCloseBtn;
	public nsRecordOfBattle.eRecordOfBattleItemListStatus itemListStatus;
	public nsRecordOfBattle.eRecordOfBattleItemListStatus nextStatus;
	public nsRecordOfBattle.eRecordOfBattleUIStatus termStatus;

	/// <summary>
	/// Starts at 10, outside the 0 to 7 range accepted for category buttons, so it holds no real
	/// category until a button is pressed.
	/// </summary>
	int category_select;

	// コンストラクタ
	public CtrlRecordOfBattleItemList( 
            RecordOfBattleItemListWindow itemListWindow ,
            FieldBackCloseButtonWindow backCloseBtn) {
		this.pItemListWindow = itemListWindow;
        this.pBackCloseBtn = backCloseBtn;
		this.category_select = 10;
	}

	// 【外部用インターフェース関数】
	// 戦闘記録立ち絵表示
	public void InitCommand() {

		// 所持アイテムリストとアイテム取得率の初期化
		this.pItemListWindow.SetItemCollectionDispNum();

		// コンプリートスターの表示
		this.pItemListWindow.EnableDispCompletionStar();

		this.pItemListWindow.Open();
        this.pBackCloseBtn.MoveWindow(true);
		// The first UpdateCommand after this closes the item list and enters category selection.
		this.itemListStatus = nsRecordOfBattle.eRecordOfBattleItemListStatus.InitCategorySelect;

		// Only the Term steps read nextStatus, and only after an Update step has set it, so None
		// here is never applied.
		this.nextStatus = nsRecordOfBattle.eRecordOfBattleItemListStatus.None;
	}


	// 【外部用インターフェース関数】
	public void TermCommand() {
	}


	// 【外部用インターフェース関数】
	// ユーザ操作・表示の更新処理
	public nsRecordOfBattle.eRecordOfBattleUIStatus UpdateCommand()
	{
		nsRecordOfBattle.eRecordOfBattleUIStatus status = nsRecordOfBattle.eRecordOfBattleUIStatus.None;

        // Checked before the switch, so Close leaves from any state, even mid-sort, without
        // running that frame's step.
        if (FieldRecordOfBattle.Get().PressBtn == PressCommonButton.Close)
        {
            // 退場
            RecordOfBattleUI.SetRecordOfBattleUIExit(nsRecordOfBattle.RecordOfBattleUIExit.Field);
            status = nsRecordOfBattle.eRecordOfBattleUIStatus.Close;
            return status;
        }

		// States not listed here, such as None, change nothing and return None.
		switch (this.itemListStatus) {
			case nsRecordOfBattle.eRecordOfBattleItemListStatus.InitCategorySelect:
				InitCategorySelectFunc();
				break;
			case nsRecordOfBattle.eRecordOfBattleItemListStatus.UpdateCategorySelect:
				UpdateCategorySelectFunc();
				break;
			case nsRecordOfBattle.eRecordOfBattleItemListStatus.TermCategorySelect:
				TermCategorySelectFunc();
				break;
			case nsRecordOfBattle.eRecordOfBattleItemListStatus.InitItemVeiw:
				InitItemVeiwFunc();
				break;
			case nsRecordOfBattle.eRecordOfBattleItemListStatus.UpdateItemVeiw:
				UpdateItemVeiwFunc();
				break;
			case nsRecordOfBattle.eRecordOfBattleItemListStatus.TermItemVeiw:
				TermItemVeiwFunc();
				break;
			case nsRecordOfBattle.eRecordOfBattleItemListStatus.InitSort:
				InitSortFunc();
				break;
			case nsRecordOfBattle.eRecordOfBattleItemListStatus.UpdateSort:
				UpdateSortFunc();
				break;
			case nsRecordOfBattle.eRecordOfBattleItemListStatus.TermSort:
				TermSortFunc();
				break;
			case nsRecordOfBattle.eRecordOfBattleItemListStatus.Term:
				status = Term();
				break;
		}

		return status;
	}


	// 【内部インターフェース関数】
	public nsRecordOfBattle.eRecordOfBattleUIStatus Term()
	{
		// Returns the value stored when Back was pressed in category selection (InitTop), and
		// keeps returning it on every later frame spent in this state.
		return this.termStatus;
	}


	private void InitCategorySelectFunc()
	{
		// Hides the item list while categories are chosen; this runs for one frame, then selection
		// waits in the Update state.
		this.pItemListWindow.CloseItemList();
		
		this.itemListStatus = nsRecordOfBattle.eRecordOfBattleItemListStatus.UpdateCategorySelect;
	}


	private void UpdateCategorySelectFunc()
	{
        // Back leads through TermCategorySelect to Term, which returns InitTop. If a category
        // button is pressed in the same frame, the block below overwrites nextStatus with
        // InitItemVeiw, so the category wins.
        if (FieldRecordOfBattle.Get().PressBtn == PressCommonButton.Back)
		{
			this.termStatus = nsRecordOfBattle.eRecordOfBattleUIStatus.InitTop;
			this.itemListStatus = nsRecordOfBattle.eRecordOfBattleItemListStatus.TermCategorySelect;

			this.nextStatus = nsRecordOfBattle.eRecordOfBattleItemListStatus.Term;
		}

		//カテゴリ選択ボタン
		if (this.pItemListWindow.PressBtn != nsRecordOfBattle.ItemListPressBtnc.None)
		{
			bool category_select_state;
			// The button value is used directly as the category index; the assert only reports
			// values outside 0 to 7 and does not stop them being used.
			category_select_state = ((int)this.pItemListWindow.PressBtn) >= 0;
			category_select_state &= ((int)this.pItemListWindow.PressBtn) <= 7;

			Debug.AssertMsg(category_select_state, "no category of the recipe specified by the button!");
			this.category_select = (int)this.pItemListWindow.PressBtn;

			this.pItemListWindow.SelectedCategory = this.category_select;
			// Cleared here so the same press is not handled again on the next frame.
			this.pItemListWindow.PressBtn = nsRecordOfBattle.ItemListPressBtnc.None;
			this.pItemListWindow.SetListType( this.category_select );
			this.pItemListWindow.SetItemCollecttionList();

			// Each category has its own message ID, two apart: for category 3 this gives 61000 +
			// 841 + 3 * 2 = 61847.
			int msgId = 61000 + MSG_ID_ITEM_CATEGORY_HEAD + this.category_select * MSG_ID_ITEM_CATEGORY_STRIP;
			string NumberText;
			NumberText = MessageManager.GetCommonMsgBody(msgId, true);
			this.pItemListWindow.SetSubTitleWindow(NumberText, msgId);
			this.pItemListWindow.SetSelectCategory(NumberText, msgId, this.category_select);
			this.pItemListWindow.EnableDispCompletionStarSelect( this.category_select );

			this.itemListStatus = nsRecordOfBattle.eRecordOfBattleItemListStatus.TermCategorySelect;
			this.nextStatus = nsRecordOfBattle.eRecordOfBattleItemListStatus.InitItemVeiw;
		}
	}


	/// <summary>
	/// Applies the destination chosen by UpdateCategorySelectFunc one frame after it was chosen.
	/// </summary>
	private void TermCategorySelectFunc()
	{
		this.itemListStatus = this.nextStatus;
	}


	private void InitItemVeiwFunc()
	{
		this.pItemListWindow.OpenItemList();

		this.itemListStatus = nsRecordOfBattle.eRecordOfBattleItemListStatus.UpdateItemVeiw;
	}


	private void UpdateItemVeiwFunc()
	{
		
		// カテゴリ選択ボタンが押されたら
        if (FieldRecordOfBattle.Get().PressBtn == PressCommonButton.Back)
		{
            // The Back press is consumed here. Otherwise category selection, reached two frames
            // later, would still read Back and leave to the top screen.
            FieldRecordOfBattle.Get().PressBtn = PressCommonButton.None;
			this.pItemListWindow.CloseItemDesctiption();

			this.itemListStatus = nsRecordOfBattle.eRecordOfBattleItemListStatus.TermItemVeiw;
			this.nextStatus = nsRecordOfBattle.eRecordOfBattleItemListStatus.InitCategorySelect;
		}

		// Checked after Back, so if both arrive in the same frame the sort dialog wins. PressBtn
		// is not cleared here; InitSortFunc clears it.
		if( this.pItemListWindow.PressBtn == nsRecordOfBattle.ItemListPressBtnc.Sort )
		{
			this.itemListStatus = nsRecordOfBattle.eRecordOfBattleItemListStatus.TermItemVeiw;
			this.nextStatus = nsRecordOfBattle.eRecordOfBattleItemListStatus.InitSort;
		}


		// The description label is refreshed on every frame in this state, including the frame
		// that leaves it.
		this.pItemListWindow.SetItemDescriptionLabel();

	}


	private void TermItemVeiwFunc()
	{
		this.itemListStatus = this.nextStatus;
	}

	private void InitSortFunc ()
	{
		// 選択ウィンドウの出力
		int[] msgID = new int[3]{ 60404, 60405, 60402 };
		// Shows a three-choice message with the three IDs as the button labels. UpdateSortFunc
		// reads the choices as left, center and right in that array order.
		MessageWindowUtility.Open(1271, MessageWindow.Style.MessageWithSelect3, MessageWindow.Position.Upper, false, true);
		MessageWindowUtility.SetButtonString(MessageWindow.Style.MessageWithSelect3, msgID);
		MessageWindowUtility.FadeBgWithRevert(false, null);

		// 戻るボタンは押せないようにする
        this.pBackCloseBtn.MoveWindow(false);

		// ボタンのタッチ状態を操作
		this.pItemListWindow.LightCursor( false, -1 );

		// アイテム一覧用のタッチ領域のタッチを禁止
		this.pItemListWindow.SetListFlickAreaEnable( false );

		// PressBtnの初期化
		this.pItemListWindow.PressBtn = nsRecordOfBattle.ItemListPressBtnc.None;

		// ステートを進める
		this.itemListStatus = nsRecordOfBattle.eRecordOfBattleItemListStatus.UpdateSort;
	}


	/// <summary>
	/// Polls the dialog each frame. Left sorts by ID and center by READ; each shows a
	/// click-to-close result message, rebuilds the list and stays in this state waiting for a later
	/// result. Right or a window result leaves the sort flow, and any other result just waits.
	/// </summary>
	private void UpdateSortFunc ()
	{
		// 選択ステータス取得
		MessageWindowUtility.InputResult result = MessageWindowUtility.GetInputResult();
		
		if( result == MessageWindowUtility.InputResult.LeftOfSelect3 ) {

			MessageWindowUtility.Open( 1275, MessageWindow.Style.MessageClick,	MessageWindow.Position.Upper, false, true );

			this.pItemListWindow.SetSortMode( C_LISTMENU.MSORT.ID );

			this.pItemListWindow.SortedItem();

            this.pItemListWindow.SetItemCollecttionList();

		} else if ( result == MessageWindowUtility.InputResult.CenterOfSelect3 ) {

			MessageWindowUtility.Open( 1276, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, false, true );

			this.pItemListWindow.SetSortMode( C_LISTMENU.MSORT.READ );

			this.pItemListWindow.SortedItem();

            this.pItemListWindow.SetItemCollecttionList();

		} else if (  result == MessageWindowUtility.InputResult.RightOfSelect3 || result == MessageWindowUtility.InputResult.Window  ) {

			// Right is folded into Window so that cancelling is handled the same as closing the
			// result message.
			result = MessageWindowUtility.InputResult.Window;

		} else
			return;

		// ソートを実行した場合は結果表示のクリックを待つ
		if( result != MessageWindowUtility.InputResult.Window ) {
			return;
		}
		// Goes through TermSort and back to InitItemVeiw, which reopens the item list.
		this.itemListStatus = nsRecordOfBattle.eRecordOfBattleItemListStatus.TermSort;
		this.nextStatus = nsRecordOfBattle.eRecordOfBattleItemListStatus.InitItemVeiw;
	}


	private void TermSortFunc()
	{
		// 戻るボタンは押せるようにする
        this.pBackCloseBtn.MoveWindow(true);
		
		// Undoes the background fade, back button lock and cursor change made in InitSortFunc
		// before returning to the list.
		MessageWindowUtility.FadeBgWithRevert( true, null );
		// ボタンのタッチ状態を操作
		pItemListWindow.LightCursor( true, -1 );
		
		pItemListWindow.SetListFlickAreaEnable( false );
		
		this.itemListStatus = this.nextStatus;
	}
}
