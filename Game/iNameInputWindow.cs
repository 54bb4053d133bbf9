/*
 * Collects a name typed on the on-screen keyboard. Each key tap adds that key's label text to a
 * CSTR_NAMEREGIST_ buffer, capped at the length set in Init. The confirm button can be tapped only
 * while the buffer holds text. Button presses are only recorded in PressBtn for the caller to
 * poll; opening, closing or disabling the window clears them. Checking for prohibited words and
 * storing the name are separate calls, IsCheckProhibitWord and SetDesideName.
 */
using UnityEngine;

/// <summary>
/// 名前入力ウィンドウ。打った文字は CSTR_NAMEREGIST_ に溜め、禁止語を調べ、決定で保存データへ書く。
/// </summary>
public class iNameInputWindow : ShopDelayWindow
{
	public enum eMode
	{
		Player,
		MonsterTeam,
	}

	public enum eInputLangMode
	{
		JAPANESE,
		ALPHABET,
	}

	public enum eWordCheckType
	{
		KINSHI,		// 禁止語
	}

	private CSTR_NAMEREGIST_ mNameBuff = new CSTR_NAMEREGIST_();
	private eMode meMode;
	private eInputLangMode meLangMode;
	private eNameInputPressBtn mPressBtn;

	public eNameInputPressBtn PressBtn
	{
		get { return mPressBtn; }
	}

	public void Init( eMode mode )
	{
		meMode = mode;
		meLangMode = eInputLangMode.JAPANESE;
		mPressBtn = eNameInputPressBtn.None;
		mNameBuff.Clear();
		// 文字数の上限は名前登録コマンドが決めたもの（DqNameRegistInit）
		mNameBuff.mnMaxLength = ( nameregi.name_len > 0 ) ? nameregi.name_len : CUserData.PLAYER_NAME_LEN;
	}

	// キーボード（エリアパネル 0）のキーを押すとそのキーのかなを足す。同じキーを続けて押せるよう押下は残さない
	protected override void PostCreate()
	{
		base.PostCreate();
		UIAreaItemPanelRadioButton keys = GetAreaPanel( 0 );
		keys.SetOnceTapDelegate( index =>
		{
			InputStr( keys.listItems[ index ].GetComponentInChildren<UILabel>().text, index );
			keys.ClearTouchInfo();
		} );
	}

	public override bool Open( int move_no = 0 )
	{
		mPressBtn = eNameInputPressBtn.None;
		return base.Open( move_no );
	}

	public override bool Close( int move_no = 0 )
	{
		mPressBtn = eNameInputPressBtn.None;
		return base.Close( move_no );
	}

	public override void SetEnable( bool enb )
	{
		base.SetEnable( enb );
		// 入力を止めている間の押下は捨てる
		mPressBtn = eNameInputPressBtn.None;
	}

	/// <summary>
	/// 決定ボタンは1文字以上あるときだけ押せる。
	/// </summary>
	public void SetButtonState()
	{
		UIButtonInvoke[] invokes = windowPrefabTag.setInvokeList;
		if( invokes != null && invokes.Length > 0 && invokes[0] != null )
		{
			// Only the collider is toggled, so the confirm button stays visible but ignores taps
			// while the buffer is empty.
			EnableObjectCollider( invokes[0].gameObject, !mNameBuff.IsInputNone() );
		}
	}

	// キーボードの文字ボタンから呼ばれる
	public void InputStr( string str, int btn_index )
	{
		mNameBuff.AddStr( str, btn_index, meLangMode == eInputLangMode.JAPANESE ? CSTR_NAMEREGIST_.eCharaType.DEFAULT_HIRA : CSTR_NAMEREGIST_.eCharaType.NONE );
		SetButtonState();
	}

	public void PressDesideBtn()
	{
		// 空の名前は決定できない
		if( mNameBuff.IsInputNone() ){ return; }
		mPressBtn = eNameInputPressBtn.DesideBtn;
	}

	public void PressBackBtn()
	{
		mNameBuff.DeleteStr();
		// The press is recorded even when nothing was left to delete, and the confirm button is
		// rechecked so it turns off once the last character is gone.
		mPressBtn = eNameInputPressBtn.BackBtn;
		SetButtonState();
	}

	public void GetName( ref string str )
	{
		mNameBuff.GetStr( ref str );
	}

	/// <summary>
	/// 名前に禁止語が含まれていれば true。
	/// </summary>
	public bool IsCheckProhibitWord( eWordCheckType type )
	{
		string name = null;
		mNameBuff.GetStr( ref name );
		// An empty or null name is never reported as prohibited.
		if( string.IsNullOrEmpty( name ) ){ return false; }

		switch( type )
		{
		case eWordCheckType.KINSHI:
			// 禁止語は共通メッセージの MENU_NGWORD ブロック（MENU_ 各ブロックの手前まで）
			CMsgString[] table = MessageManager.GetCommonMsg();
			if( table == null ){ break; }
			foreach( CMsgString msg in table )
			{
				// Only entries numbered from MENU_NGWORD up to, but not including, MENU_COMMON are
				// used as words.
				if( msg.num < MessageOffset.MENU_NGWORD || msg.num >= MessageOffset.MENU_COMMON ){ continue; }
				// A stored word "ab" followed by a newline becomes "ab", so a name such as "xaby"
				// matches.
				string word = ( msg.str ?? string.Empty ).TrimEnd( '\n' );
				if( !string.IsNullOrEmpty( word ) && name.Contains( word ) ){ return true; }
			}
			break;
		}
		return false;
	}

	public void SetDesideName()
	{
		// Clearing the press after the store keeps the next poll from confirming a second time.
		mNameBuff.DeciedeName( meMode );
		mPressBtn = eNameInputPressBtn.None;
	}
}
