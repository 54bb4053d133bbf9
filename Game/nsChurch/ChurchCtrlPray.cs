///////////////////////////////////////////
// ChurchCtrlPray
///////////////////////////////////////////

namespace nsChurch {
/// <summary>
/// 祈る：冒険の書（スロット1～3）を選んで記録し、冒険を続けるか聞く。
/// </summary>
public class ChurchCtrlPray
{
	// 神官専用メッセージIDからのずらし
	const int MSG_OFS_SELECT	= 7;	// どの冒険の書に記録するか
	/// <summary>
	/// Both offsets are added to msgPriestID; the continue message opens with MessageWithSelect2,
	/// so its answer is read as yes or no.
	/// </summary>
	const int MSG_OFS_CONTINUE	= 8;	// 記録した。冒険を続けるか（はい／いいえ）

	// 祈りウィンドウの開閉に使うトゥイーン（ChurchUI が閉じるときと同じ番号）
	const int PRAY_WINDOW_MOVE	= 3;

	/// <summary>
	/// Select waits for a button, Save waits until the save and its music have both finished, and
	/// Continue waits for the yes/no answer; Update only moves forward through them.
	/// </summary>
	private enum eStep
	{
		Select,
		Save,
		Continue,
	}

	private ChurchUI			pChurchUI;
	private ChurchPrayWindow	pPrayWindow;
	private ChurchTitleWindow	pTitleWindow;
	private FieldBackCloseButtonWindow pBackCloseBtn;
	private int					priestType;
	private int					msgPriestID;
	private ColorChanger		colorChanger;
	private eStep				step;

	public ChurchCtrlPray(
		ChurchUI churchUI,
		ChurchPrayWindow prayWindow,
		ChurchTitleWindow titleWindow,
		FieldBackCloseButtonWindow backCloseBtn,
		int priestType,
		int msgPriestID,
		ColorChanger colorChanger
	)
	{
		pChurchUI		= churchUI;
		pPrayWindow		= prayWindow;
		pTitleWindow	= titleWindow;
		pBackCloseBtn	= backCloseBtn;
		this.priestType	= priestType;
		this.msgPriestID = msgPriestID;
		this.colorChanger = colorChanger;
	}

	public void Init()
	{
		// Resetting the step here makes every opening start at slot selection.
		step = eStep.Select;
		pPrayWindow.Open( PRAY_WINDOW_MOVE );
		pBackCloseBtn.MoveWindow( true );
		MessageWindowUtility.Open( msgPriestID + MSG_OFS_SELECT, MessageWindow.Style.Message, MessageWindow.Position.Upper );
	}

	public eChurchUIStatus Update()
	{
		// None keeps this controller in charge for another frame; any other value names the church
		// state to go to next.
		eChurchUIStatus rtnto = eChurchUIStatus.None;

		switch( step )
		{
		case eStep.Select:
			// 閉じるが戻るより先
			if( pChurchUI.PressCmnBtn == nsChurch.PressCmnBtn.Close )
			{
				rtnto = eChurchUIStatus.InitLeaveChurchMessage;
			}
			else if( pChurchUI.PressCmnBtn == nsChurch.PressCmnBtn.Back )
			{
				rtnto = eChurchUIStatus.InitTopMenu;
			}
			else if( pPrayWindow.PressBtn < nsChurch.PrayPressBtn.Num )
			{
				// Save1～Save3 はスロット1～3と同じ並び
				eSaveCommonProcess slot = (eSaveCommonProcess)(int)pPrayWindow.PressBtn;
				pPrayWindow.Close( PRAY_WINDOW_MOVE );
				pBackCloseBtn.MoveWindow( false );
				// Sound 0 starts the save music that the Save step steps each frame and waits on.
				mcsave.MCSoundPlay( 0 );
				SaveCommonProcess.StartSave( slot, eAutoSaveType.None, 0, true, true, 0 );
				step = eStep.Save;
			}
			break;

		case eStep.Save:
			// 書き終えてセーブの曲も終わるまで待つ
			mcsave.MCSoundStep();
			// The step waits until UpdateSave returns false and the music has ended, whichever
			// comes last; the music is ended before EndSave, and only then is the continue
			// question opened.
			if( !SaveCommonProcess.UpdateSave() && mcsave.MCSoundEndCheck() )
			{
				mcsave.MCSoundEnd();
				SaveCommonProcess.EndSave();
				MessageWindowUtility.Open( msgPriestID + MSG_OFS_CONTINUE, MessageWindow.Style.MessageWithSelect2, MessageWindow.Position.Upper );
				step = eStep.Continue;
			}
			break;

		case eStep.Continue:
			{
				var inputResult = MessageWindowUtility.GetInputResult();
				if( inputResult == MessageWindowUtility.InputResult.Yes )
				{
					rtnto = eChurchUIStatus.InitTopMenu;
				}
				else if( inputResult == MessageWindowUtility.InputResult.No )
				{
					// やめてタイトルへ
					rtnto = eChurchUIStatus.InitExitMessage;
				}
			}
			break;
		}

		return rtnto;
	}

	public void Term()
	{
		// Putting the step back to Select means the next Init starts from slot selection even if
		// this controller was left in Save or Continue.
		step = eStep.Select;
		// 選ぶ間の案内・続けるかの問いを片付ける（次の会話は新しく開く）
		MessageWindowUtility.Close( false );
	}
}
}
