using UnityEngine;

/// <summary>
/// The inn: tells the charge (the inn list's gold for inn dq_shop.shop_menu_info.id) and asks to stay;
/// staying takes the gold and restores every living member's HP and MP (DQ_CMD_INN_2: free, the
/// scene already faded out, then faded back in). The screen removes itself
/// when done (dq_shop.DQCommandINNKey waits for Get() to turn null).
/// </summary>
public class iInnUI : StateFlowBaseTemplate<iInnUI, eInnUIStatus>
{
	// メッセージID（宿屋の会話ブロック）
	const int MSG_ASK_STAY	= MessageOffset.SHOPTALK_INN + 0;	// %0dゴールドだが泊まるか（はい／いいえ）
	const int MSG_NO_MONEY	= MessageOffset.SHOPTALK_INN + 1;	// お金が足りない
	const int MSG_MORNING	= MessageOffset.SHOPTALK_INN + 2;	// おはようございます
	const int MSG_FIN		= MessageOffset.SHOPTALK_INN + 3;	// またどうぞ

	private int mPrice;
	private int mMsgNo;

	void Awake()
	{
		InitInstance(this);
	}

	void Start()
	{
		currentStatus	= eInnUIStatus.Init;
		updateStatus	= true;
		TalkMsgManager.Init( TalkMsgManager.PlaceID.Shop );
	}

	protected override void UpdateStatus()
	{
		switch( currentStatus )
		{
		case eInnUIStatus.Init:
			FieldGUIManager.Get().HideRequest( FieldGUIManager.HideRequestPatturn.HideAll );
			// DQ_CMD_INN_2 (modes from 52) has already faded the scene out: a free night, no asking
			if( dq_shop.shop_menu_info.now_mode >= 52 )
			{
				mPrice = 0;
				SetNextStatus( eInnUIStatus.InitStay );
				break;
			}
			mPrice = dq_shop.GetInnData( dq_shop.shop_menu_info.id ).GetGold();
			SetNextStatus( eInnUIStatus.InitTopMenu );
			break;

		case eInnUIStatus.InitTopMenu:
			MessageWindowUtility.SetTagValue( 0, mPrice );
			MessageWindowUtility.Open( MSG_ASK_STAY, MessageWindow.Style.MessageWithSelect2, MessageWindow.Position.Upper );
			SetNextStatus( eInnUIStatus.UpdateTopMenu );
			break;

		case eInnUIStatus.UpdateTopMenu:
			{
				var input = MessageWindowUtility.GetInputResult();
				if( input == MessageWindowUtility.InputResult.Yes )
				{
					SetNextStatus( eInnUIStatus.InitCheckMoney );
				}
				else if( input == MessageWindowUtility.InputResult.No )
				{
					SetNextStatus( eInnUIStatus.InitFin );
				}
			}
			break;

		case eInnUIStatus.InitCheckMoney:
			if( dq_main.SaveData.UserData.Money < mPrice )
			{
				mMsgNo = MSG_NO_MONEY;
				SetNextStatus( eInnUIStatus.UpdateCheckMoney );
			}
			else
			{
				SetNextStatus( eInnUIStatus.InitStay );
			}
			break;

		case eInnUIStatus.UpdateCheckMoney:
			if( MessageWindowUtility.MessageBox( mMsgNo, false, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true ) )
			{
				SetNextStatus( eInnUIStatus.Close );
			}
			break;

		case eInnUIStatus.InitStay:
			dq_main.SaveData.UserData.Money -= mPrice;
			RestParty();
			SetNextStatus( eInnUIStatus.InitFadeIn );
			break;

		case eInnUIStatus.InitFadeIn:
			// 暗くしていなければすぐに着く
			mloop.GetMainScene().FadeIn( 10 );
			SetNextStatus( eInnUIStatus.UpdateFadeIn );
			break;

		case eInnUIStatus.UpdateFadeIn:
			if( mloop.GetMainScene().FadeStep() )
			{
				mMsgNo = MSG_MORNING;
				SetNextStatus( eInnUIStatus.UpdateStay );
			}
			break;

		case eInnUIStatus.UpdateStay:
			if( MessageWindowUtility.MessageBox( mMsgNo, false, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true ) )
			{
				SetNextStatus( eInnUIStatus.Close );
			}
			break;

		case eInnUIStatus.InitFin:
			mMsgNo = MSG_FIN;
			SetNextStatus( eInnUIStatus.UpdateFin );
			break;

		case eInnUIStatus.UpdateFin:
			if( MessageWindowUtility.MessageBox( mMsgNo, false, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true ) )
			{
				SetNextStatus( eInnUIStatus.Close );
			}
			break;

		case eInnUIStatus.Close:
			MessageWindowUtility.Close( true );
			TalkMsgManager.Exit();
			FieldGUIManager.Get().RestoreRequest( FieldGUIManager.HideRequestPatturn.HideAll );
			SetNextStatus( eInnUIStatus.Term );
			break;

		case eInnUIStatus.Term:
			NGUITools.Destroy( gameObject );
			break;
		}

		ChangeNextStatus();
	}

	/// <summary>
	/// Living members get full HP and MP; the dead stay dead.
	/// </summary>
	void RestParty()
	{
		CUserData userData = dq_main.SaveData.UserData;
		int num = user_param.CheckNowPartyExistNum();
		for( int i = 0; i < num; i++ )
		{
			DQ_PERSON_STATUS_PARAM param = userData.GetUnitParamCharaID( userData.GetPartyOrder( i ) );
			if( param == null || param.GetHp() <= 0 ){ continue; }
			param.SetHp( param.GetHpMax(), 0 );
			param.SetMp( param.GetMpMax(), 0 );
		}
	}
}
