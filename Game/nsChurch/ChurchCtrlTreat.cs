///////////////////////////////////////////
// ChurchCtrlTreat
///////////////////////////////////////////

namespace nsChurch {
/// <summary>
/// 治療（蘇生・毒直し・呪い解除）：仲間を選び、代金を払って治す。
/// </summary>
public class ChurchCtrlTreat
{
	/// <summary>
	/// The order is part of the message layout: each per-kind offset adds (int)kind, so Death,
	/// Poison and Curse pick 0, 1 and 2 past the base; for Poison the select message is msgPriestID
	/// + 10 + 1 = msgPriestID + 11.
	/// </summary>
	public enum eTreatKind
	{
		Death,
		Poison,
		Curse,
	}

	// 神官専用メッセージIDからのずらし。種類ごとに eTreatKind の並びで1つずつ進む
	const int MSG_OFS_SELECT	= 10;	// だれを治すか（+種類）
	const int MSG_OFS_PRICE		= 13;	// %0dゴールドかかるがよいか（はい／いいえ）（+種類）
	const int MSG_OFS_DONE		= 16;	// 治した（+種類）
	const int MSG_OFS_NO_NEED	= 19;	// 治す必要はない（+種類）
	/// <summary>
	/// No kind is added to this one, so all three treatments share one not-enough-money message.
	/// </summary>
	const int MSG_OFS_NO_MONEY	= 22;	// お金が足りない

	// 代金：蘇生はレベルごと、毒・呪いは決まった額
	const int REVIVE_GOLD_PER_LEVEL	= 10;
	const int POISON_GOLD			= 10;
	const int CURSE_GOLD			= 100;

	const long STATUS_DEAD			= 1L << (int)ACTION_STATUS_E.DEAD;
	/// <summary>
	/// Both poison levels are in one mask, so the check matches either and one cure clears both.
	/// </summary>
	const long STATUS_POISON		= ( 1L << (int)ACTION_STATUS_E.POISON ) | ( 1L << (int)ACTION_STATUS_E.POISON_HIGH );
	const long STATUS_CURSE			= 1L << (int)ACTION_STATUS_E.CURSE;

	/// <summary>
	/// Select waits for a member, Confirm for the yes/no on the price, and Message for a click on a
	/// notice before going back to Select.
	/// </summary>
	private enum eStep
	{
		Select,
		Confirm,
		Message,
	}

	private ChurchUI			pChurchUI;
	private ChurchTreatWindow	pTreatWindow;
	private ChurchTopExpWindow	pTopExpWindow;
	private ChurchTitleWindow	pTitleWindow;
	private ChurchMoneyWindow	pMoneyWindow;
	private FieldBackCloseButtonWindow pBackCloseBtn;
	private int					priestType;
	private int					msgPriestID;
	private ColorChanger		colorChanger;

	private eTreatKind			kind;
	private eStep				step;
	/// <summary>
	/// target and price are set together only when the price question opens, and StartSelect clears
	/// both.
	/// </summary>
	private DQ_PERSON_STATUS_PARAM target;
	private int					price;

	public ChurchCtrlTreat(
		ChurchUI churchUI,
		ChurchTreatWindow treatWindow,
		ChurchTopExpWindow topExpWindow,
		ChurchTitleWindow titleWindow,
		ChurchMoneyWindow moneyWindow,
		FieldBackCloseButtonWindow backCloseBtn,
		int priestType,
		int msgPriestID,
		ColorChanger colorChanger
	)
	{
		pChurchUI		= churchUI;
		pTreatWindow	= treatWindow;
		pTopExpWindow	= topExpWindow;
		pTitleWindow	= titleWindow;
		pMoneyWindow	= moneyWindow;
		pBackCloseBtn	= backCloseBtn;
		this.priestType	= priestType;
		this.msgPriestID = msgPriestID;
		this.colorChanger = colorChanger;
	}

	public void Init( eTreatKind treatKind )
	{
		kind = treatKind;
		// 戻るボタンの出し入れは ChurchUI が種類ごとに決める
		pTreatWindow.Open();
		pMoneyWindow.SetDispMoney();
		StartSelect();
	}

	public eChurchUIStatus Update()
	{
		eChurchUIStatus rtnto = eChurchUIStatus.None;

		switch( step )
		{
		case eStep.Select:
			// Close is checked before Back, so if both read as pressed the church is left.
			if( pChurchUI.PressCmnBtn == nsChurch.PressCmnBtn.Close )
			{
				rtnto = eChurchUIStatus.InitLeaveChurchMessage;
			}
			else if( pChurchUI.PressCmnBtn == nsChurch.PressCmnBtn.Back )
			{
				rtnto = eChurchUIStatus.InitTopMenu;
			}
			else if( pTreatWindow.PressBtn < nsChurch.TreatPressBtn.Num )
			{
				int order = (int)pTreatWindow.PressBtn;
				// The press is cleared so the next frame in Select does not take the same member
				// again, since an out-of-range order leaves the step at Select.
				pTreatWindow.ClearPressBtn();
				SelectMember( order );
			}
			break;

		case eStep.Confirm:
			{
				var inputResult = MessageWindowUtility.GetInputResult();
				if( inputResult == MessageWindowUtility.InputResult.Yes )
				{
					// 払えるかは選んだときに見ている
					dq_main.SaveData.UserData.Money -= price;
					Treat( target );
					pMoneyWindow.SetDispMoney();
					pTopExpWindow.SetFontColor();
					OpenMessage( MSG_OFS_DONE + (int)kind, MessageWindow.Style.MessageClick );
				}
				else if( inputResult == MessageWindowUtility.InputResult.No )
				{
					StartSelect();
				}
			}
			break;

		case eStep.Message:
			if( MessageWindowUtility.GetInputResult() == MessageWindowUtility.InputResult.Window )
			{
				StartSelect();
			}
			break;
		}

		return rtnto;
	}

	public void Term()
	{
		target = null;
		MessageWindowUtility.Close( false );
	}

	void StartSelect()
	{
		target = null;
		price = 0;
		MessageWindowUtility.Open( msgPriestID + MSG_OFS_SELECT + (int)kind, MessageWindow.Style.Message, MessageWindow.Position.Upper );
		step = eStep.Select;
	}

	void OpenMessage( int msgOfs, MessageWindow.Style style )
	{
		MessageWindowUtility.Open( msgPriestID + msgOfs, style, MessageWindow.Position.Upper );
		// Only the yes/no style leads to Confirm; MessageClick notices go to Message and return to
		// selection on a click.
		step = ( style == MessageWindow.Style.MessageWithSelect2 ) ? eStep.Confirm : eStep.Message;
	}

	/// <summary>
	/// 並び順 order の仲間を選んだ：治す必要・代金・所持金を見て、問うか断る。
	/// </summary>
	void SelectMember( int order )
	{
		CUserData userData = dq_main.SaveData.UserData;
		// A slot past the members now in the party does nothing, and the step stays at Select.
		if( order >= user_param.CheckNowPartyExistNum() ){ return; }

		DQ_PERSON_STATUS_PARAM param = userData.GetUnitParamCharaID( userData.GetPartyOrder( order ) );
		if( param == null ){ return; }

		if( !NeedTreat( param ) )
		{
			OpenMessage( MSG_OFS_NO_NEED + (int)kind, MessageWindow.Style.MessageClick );
			return;
		}

		// Example: reviving a level 25 member costs 25 * 10 = 250 gold; with 200 gold held, the
		// not-enough-money notice opens instead of the price question.
		int cost = GetPrice( param );
		if( userData.Money < cost )
		{
			OpenMessage( MSG_OFS_NO_MONEY, MessageWindow.Style.MessageClick );
			return;
		}

		target = param;
		price = cost;
		// Tag 0 fills the price into the question's %0d.
		MessageWindowUtility.SetTagValue( 0, cost );
		OpenMessage( MSG_OFS_PRICE + (int)kind, MessageWindow.Style.MessageWithSelect2 );
	}

	bool NeedTreat( DQ_PERSON_STATUS_PARAM param )
	{
		switch( kind )
		{
		case eTreatKind.Death:	return param.GetHp() <= 0;
		// A dead member needs no poison cure here: with HP 0 this answers false and the no-need
		// notice opens.
		case eTreatKind.Poison:	return param.GetHp() > 0 && param.CheckStatusInfo( STATUS_POISON ) != 0;
		case eTreatKind.Curse:	return param.CheckStatusInfo( STATUS_CURSE ) != 0;
		}
		return false;
	}

	int GetPrice( DQ_PERSON_STATUS_PARAM param )
	{
		switch( kind )
		{
		case eTreatKind.Death:	return param.GetLevel() * REVIVE_GOLD_PER_LEVEL;
		case eTreatKind.Poison:	return POISON_GOLD;
		case eTreatKind.Curse:	return CURSE_GOLD;
		}
		return 0;
	}

	void Treat( DQ_PERSON_STATUS_PARAM param )
	{
		switch( kind )
		{
		case eTreatKind.Death:
			// 生き返って HP は満タン
			param.SetStatusInfo( STATUS_DEAD, 0 );
			param.SetHp( param.GetHpMax(), 0 );
			break;
		case eTreatKind.Poison:
			param.SetStatusInfo( STATUS_POISON, 0 );
			break;
		case eTreatKind.Curse:
			param.SetStatusInfo( STATUS_CURSE, 0 );
			break;
		}
	}
}
}
