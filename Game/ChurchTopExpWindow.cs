/*
 * Fills up to four party labels with each member's experience status, and colors each label by
 * whether that member's HP is above zero. SetTextMessage hides the label when a party id is
 * outside 0–3. It shows message 65012 at level 98 or above, 65011 when the next level's experience
 * is already reached, and otherwise 65010 with the amount still needed.
 */
using Debug = cpp.Debug;
using UnityEngine;

public class ChurchTopExpWindow : ChurchDelayWindow
{
	const int ENOUGH_STRONG_LV	= 98;
	const int CHAR_ID_MIN		= 0;
	const int CHAR_ID_MAX		= 3;

	const int PARTY_NUM			= 4;

	private enum eExpTextLabel
	{
		Label1,
		Label2,
		Label3,
		Label4,
		Num,
	}
	
	public ChurchTopExpWindow()
	{
	}
	
	//■■■テキストメッセージ■■■
	public void SetTextMessage()
	{
		// 管理メニュー：経験値
		for( int i=0; i<PARTY_NUM; i++ ){
			int charaId	=dq_main.SaveData.UserData.GetPartyOrder( i );

			if( charaId < CHAR_ID_MIN || charaId > CHAR_ID_MAX ){
				SetTextActivity( false , i );
				continue;
			}

			// If param is null, lv and haveExp stay 0, so the check uses the experience needed for
			// level 1.
			int	lv	=0;
			int	haveExp	=0;

			DQ_PERSON_STATUS_PARAM param	=dq_main.SaveData.UserData.GetUnitParamCharaID( charaId );

			if( param != null ) {
				lv		=param.GetLevel();
				haveExp	=(int)param.GetExp();
				Debug.AssertMsg( haveExp >= 0 , "sign bit err!" );
			}

			if( lv >= ENOUGH_STRONG_LV ) {
				SetText( 65012 , i );
				continue;
			}
			// For example, with 500 experience and 800 needed for lv+1, diffExp is 300, and that
			// value goes into tag slot 0.
			int needExp		=player_grow.GetNextExp( charaId , lv+1 );
			int diffExp		=needExp-haveExp;
		
			if( diffExp <= 0 ) {
				SetText( 65011 , i );
				continue;
			}
			SetText( 65010 , i );
			SetTagValue( windowPrefabTag.textList[i] , 0 , diffExp , true );
		}
	}

	public void SetFontColor()
	{
		if( !IsCreateWindow ){
			return;
		}

		Debug.AssertMsg( windowPrefabTag != null , "no prefab tag!" );

		// The count is capped at four so that the loop never indexes past the four labels.
		int viewNum	=user_param.CheckNowPartyExistNum();
		if( viewNum > PARTY_NUM ){
			viewNum	=PARTY_NUM;
		}
		for( int i=0; i<viewNum; i++ ){
			int charaId	=dq_main.SaveData.UserData.GetPartyOrder( i );
			DQ_PERSON_STATUS_PARAM param	=dq_main.SaveData.UserData.GetUnitParamCharaID( charaId );

			int hp	=0;

			if( param != null ) {
				hp	=param.GetHp();
			}

			Color color	=( hp > 0 ) ? ( NGUIGlobalSetting.COLOR_DEFAULT ) : ( NGUIGlobalSetting.COLOR_DEAD );
			windowPrefabTag.textList[i].color	=color;
		}
	}

	//■■■ラベル表示・非表示■■■
	private void SetTextActivity( bool activity , int labelId )
	{
		if( IsCreateWindow ){
			// Label names count from 1, so slot 0 targets win_12_1 under the Church_Top2(Clone)
			// child.
			labelId++;
			GameObject win	=gameObject.transform.FindChild( "Church_Top2(Clone)" ).gameObject;
			string labelname;
			labelname = "win_12_" + labelId.ToString();
			win	=win.transform.FindChild( labelname ).gameObject;
			win.SetActive( activity );
		}
	}
	private void SetText( int msgId , int labelId )
	{
		if( IsCreateWindow ){
			Debug.AssertMsg( windowPrefabTag != null , "no prefab tag!" );
			// Text is written only while the window is open, so calls made before Open leave the
			// labels unchanged.
			if( IsOpen ){
				string message	=MessageManager.GetCommonMsgBody( msgId, true );
				windowPrefabTag.textList[labelId].text			=message;
				windowPrefabTag.textList[labelId].messageId 	=msgId;
			}
		}
	}
}
