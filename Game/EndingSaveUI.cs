/*
 * Runs the ending's save screen as a status machine: Start enters Init, and each UpdateStatus call
 * handles the current status, then ends with ChangeNextStatus. Message windows open in an Init
 * status and are polled in the matching Updt status until an answer arrives. saveSlot, the chosen
 * log, is shared by the overwrite check, the write and the result check. Saying no to overwriting,
 * or a failed write, leads back to slot selection, so the screen ends only after a successful
 * write, through Close and Term.
 */
using UnityEngine;

/// <summary>
/// The ending's save screen: choose an adventure log (slot 1-3), confirm overwriting a used one,
/// write it with the save jingle, tell the result, then remove itself (EndingSave waits for Get() to turn null).
/// </summary>
public class EndingSaveUI : StateFlowBaseTemplate<EndingSaveUI, eEndingSaveUIStatus>
{
	// メッセージID
	const int MSG_SELECT_DATA		= 1420;	// どの冒険の書に記録するか（3択）
	const int MSG_CHECK_OVERWRITE	= 1421;	// 上書きしてよいか（はい／いいえ）
	const int MSG_WROTE				= 1422;	// 記録した
	const int MSG_MISS_WRITING		= 1423;	// 記録できなかった

	/// <summary>
	/// Stays Slot01 until the player picks a log, and keeps the last pick across retries.
	/// </summary>
	private eSaveCommonProcess saveSlot = eSaveCommonProcess.Slot01;

	void Awake()
	{
		InitInstance(this);
	}

	void Start()
	{
		currentStatus	= eEndingSaveUIStatus.Init;
		updateStatus	= true;
	}

	protected override void UpdateStatus()
	{
		switch( currentStatus )
		{
		case eEndingSaveUIStatus.Init:
			// 冒険の書のメッセージは教会のもの
			TalkMsgManager.Exit();
			// Exit comes first, so the place that was active before the ending is dropped before
			// the church messages load.
			TalkMsgManager.Init( TalkMsgManager.PlaceID.Church );
			SetNextStatus( eEndingSaveUIStatus.InitSelectData );
			break;

		case eEndingSaveUIStatus.InitSelectData:
			MessageWindowUtility.Open( MSG_SELECT_DATA, MessageWindow.Style.MessageWithSelect3, MessageWindow.Position.Upper );
			SetNextStatus( eEndingSaveUIStatus.UpdtSelectData );
			break;

		case eEndingSaveUIStatus.UpdtSelectData:
			{
				// 3択の左・中・右が冒険の書1・2・3
				var input = MessageWindowUtility.GetInputResult();
				// Any other result, including no answer yet, leaves the status unchanged, so the
				// window is polled again on the next call.
				if( input >= MessageWindowUtility.InputResult.LeftOfSelect3 && input <= MessageWindowUtility.InputResult.RightOfSelect3 )
				{
					// The choice's offset from the left one is added to Slot01: the middle choice
					// gives 1, so Slot01 + 1. This relies on both enums listing their three values
					// in order.
					saveSlot = eSaveCommonProcess.Slot01 + ( input - MessageWindowUtility.InputResult.LeftOfSelect3 );
					SetNextStatus( eEndingSaveUIStatus.TermSelectData );
				}
			}
			break;

		case eEndingSaveUIStatus.TermSelectData:
			// 使っている冒険の書なら上書きを確かめる
			SetNextStatus( SaveDataAccessor.ForNormal.exist( saveSlot ) ? eEndingSaveUIStatus.InitCheckOverWriting : eEndingSaveUIStatus.InitWriting );
			break;

		case eEndingSaveUIStatus.InitCheckOverWriting:
			MessageWindowUtility.Open( MSG_CHECK_OVERWRITE, MessageWindow.Style.MessageWithSelect2, MessageWindow.Position.Upper );
			SetNextStatus( eEndingSaveUIStatus.UpdtCheckOverWriting );
			break;

		case eEndingSaveUIStatus.UpdtCheckOverWriting:
			{
				var input = MessageWindowUtility.GetInputResult();
				if( input == MessageWindowUtility.InputResult.Yes )
				{
					SetNextStatus( eEndingSaveUIStatus.InitWriting );
				}
				else if( input == MessageWindowUtility.InputResult.No )
				{
					// No reopens the three-choice window instead of closing the screen.
					SetNextStatus( eEndingSaveUIStatus.InitSelectData );
				}
			}
			break;

		case eEndingSaveUIStatus.InitWriting:
			// The jingle starts before the save so that both run together in UpdtWriting.
			mcsave.MCSoundPlay( 0 );
			SaveCommonProcess.StartSave( saveSlot, eAutoSaveType.None, 0, true, true, 0 );
			SetNextStatus( eEndingSaveUIStatus.UpdtWriting );
			break;

		case eEndingSaveUIStatus.UpdtWriting:
			// 書き終えてセーブの曲も終わるまで
			mcsave.MCSoundStep();
			// Both conditions must hold: UpdateSave returns false and the jingle has ended.
			// MCSoundStep above advances the jingle on every call while this waits.
			if( !SaveCommonProcess.UpdateSave() && mcsave.MCSoundEndCheck() )
			{
				mcsave.MCSoundEnd();
				SaveCommonProcess.EndSave();
				SetNextStatus( eEndingSaveUIStatus.TermWriting );
			}
			break;

		case eEndingSaveUIStatus.TermWriting:
			// 書けたかはスロットに残ったかで見る
			SetNextStatus( SaveDataAccessor.ForNormal.exist( saveSlot ) ? eEndingSaveUIStatus.InitWrote : eEndingSaveUIStatus.InitMissWriting );
			break;

		case eEndingSaveUIStatus.InitMissWriting:
			MessageWindowUtility.Open( MSG_MISS_WRITING, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper );
			SetNextStatus( eEndingSaveUIStatus.UpdtMissWriting );
			break;

		case eEndingSaveUIStatus.UpdtMissWriting:
			if( MessageWindowUtility.GetInputResult() == MessageWindowUtility.InputResult.Window )
			{
				// Goes back to slot selection, where the player can try again or pick another log.
				SetNextStatus( eEndingSaveUIStatus.InitSelectData );
			}
			break;

		case eEndingSaveUIStatus.InitWrote:
			MessageWindowUtility.Open( MSG_WROTE, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper );
			SetNextStatus( eEndingSaveUIStatus.UpdtWrote );
			break;

		case eEndingSaveUIStatus.UpdtWrote:
			if( MessageWindowUtility.GetInputResult() == MessageWindowUtility.InputResult.Window )
			{
				SetNextStatus( eEndingSaveUIStatus.Close );
			}
			break;

		case eEndingSaveUIStatus.Close:
			MessageWindowUtility.Close( true );
			TalkMsgManager.Exit();
			// Swaps out the church messages loaded in Init for the shop's before the screen
			// removes itself.
			TalkMsgManager.Init( TalkMsgManager.PlaceID.Shop );
			SetNextStatus( eEndingSaveUIStatus.Term );
			break;

		case eEndingSaveUIStatus.Term:
			NGUITools.Destroy( gameObject );
			break;
		}

		// Runs after every case, including those that set no next status.
		ChangeNextStatus();
	}
}
