/*
 * Builds a name one character at a time for the name-entry window and then writes it to save data.
 * The text sits in mStrBuff, with an optional katakana reading in mStrKataBuff. Three lists run in
 * parallel with mStrBuff: button index, base character type and current character type. Every edit
 * reads or writes the lists at the buffer's last position, so the code relies on one list entry
 * per buffer character. DeciedeName stores the result as the player name or as a monster team
 * name.
 */
using System;
using System.Collections.Generic;
using System.Text;

// 名前登録用文字列ビルド
public class CSTR_NAMEREGIST_
{
	public enum eCharaType
	{
		NONE,
		DEFAULT_HIRA,
		DEFAULT_KATA,
		SMALL,
		DAKU,
		HANDAKU
	};

	/// <summary>
	/// Limit that IsInputMax and the asterisk padding compare the buffer length against; set from
	/// outside this class.
	/// </summary>
	public int mnMaxLength;
	private StringBuilder	mStrBuff		= new StringBuilder();
	private StringBuilder	mStrKataBuff	= new StringBuilder();
	private List<int>	mBtnIndexList	= new List<int>();

	/// <summary>
	/// Type given when the character was added; ChangeTypeStr reads it to restore the default form.
	/// </summary>
	private List<eCharaType> mCTypeListBase	= new List<eCharaType>();
	/// <summary>
	/// Current type, which ChangeTypeStr switches between the variant and the base type.
	/// </summary>
	private List<eCharaType> mCTypeList	= new List<eCharaType>();

	public CSTR_NAMEREGIST_()
	{
	}
 
	public void InitInName()
	{
	}
 
 
	public void DeciedeName( iNameInputWindow.eMode eMode )
	{
		switch( eMode )
		{
		case iNameInputWindow.eMode.Player:
			{
				dq_main.SaveData.UserData.PlayerName = mStrBuff.ToString();
			}
			break;
		case iNameInputWindow.eMode.MonsterTeam:
			{
				// The team slot passed to SetTeamName is read from initvol[1]; any other mode
				// stores nothing.
				dq_main.SaveData.MonsterTeam.SetTeamName( dq_menu.DQCmdArg.initvol[ 1 ], mStrBuff.ToString() );
			}
			break;
		}
	}


	public void  Clear()
	{
		mStrBuff.Remove( 0, mStrBuff.Length );
		mStrKataBuff.Remove( 0, mStrKataBuff.Length );
		mBtnIndexList.Clear();
		mCTypeListBase.Clear();
		mCTypeList.Clear();
		// TrimExcess after Clear also gives back the lists' spare capacity.
		mBtnIndexList.TrimExcess();
		mCTypeListBase.TrimExcess();
		mCTypeList.TrimExcess();
	}
 
	
	public bool  IsInputNone()
	{
		if( mStrBuff.Length == 0 )
		{
			return true;
		}
		return false;
	}
	

	public bool  IsInputMax()
	{
		if( mStrBuff.Length >= mnMaxLength )
		{
			return true;
		}
		return false;
	}
 
	
	public void  AddStr( string str, int btn_index, eCharaType type, string katakana_str = null )
	{
		// When full, the last character is dropped first, so a new entry overwrites it; with max
		// 4, "abcd" plus "e" gives "abce".
		if( IsInputMax() == true )
		{
			DeleteStr();
		}
		
		mStrBuff.Append( str );
		if( katakana_str != null )
		{
			mStrKataBuff.Append( katakana_str );
		}
		mBtnIndexList.Add( btn_index );
		mCTypeListBase.Add( type );
		mCTypeList.Add( type );
	}
	

	public void  DeleteStr()
	{
		int length = mStrBuff.Length;
		if( length > 0 )
		{
			int last	= length - 1;
			char[] chara	= new char[2];
			mStrBuff.CopyTo( last, chara, 0, 1 );
			mStrBuff.Remove( last, 1 );
			// The katakana buffer is trimmed only when its last index matches the main buffer's,
			// that is, when both have the same length.
			if( ( mStrKataBuff.Length - 1 ) == last )
			{
				mStrKataBuff.Remove( last, 1 );
			}
			mBtnIndexList.RemoveAt( last );
			mCTypeListBase.RemoveAt( last );
			mCTypeList.RemoveAt( last );
		}
	}
 

	// 最後に取得したStrのボタン番号
	public int GetLastStrBtnIndex()
	{
		// Returns -1 when nothing has been entered.
		int btn_index = -1;
		
		int length = mStrBuff.Length;
		if( length > 0 )
		{
			int last	= length - 1;
			btn_index	= mBtnIndexList[ last ];
		}
		
		return btn_index;
	}


	// 最後に取得したStrの文字種別
	public eCharaType GetLastStrCharaTypeBase()
	{
		// Falls back to DEFAULT_HIRA when nothing has been entered.
		eCharaType type = eCharaType.DEFAULT_HIRA;
		
		int length = mStrBuff.Length;
		if( length > 0 )
		{
			int last	= length - 1;
			type	= mCTypeListBase[ last ];
		}
		
		return type;
	}
 
	
	// 特定時の文字入れ替え
	public void  ChangeTypeStr( string default_str, string change_str, eCharaType change_type, string default_kata_str = null, string katakana_str = null )
	{
		if( change_str == null )
		{
			return;
		}
		
		int length = mStrBuff.Length;
		if( length > 0 )
		{
			int last = length - 1;
			// Repeated calls toggle the last character. If it is not yet change_type, it is
			// swapped for change_str. Otherwise default_str and the base type are put back, so a
			// DAKU press turns the last character into its voiced form and a second press restores
			// it.
			if( mCTypeList[ last ] != change_type )
			{
mStrBuff.Remove( last, 1 );
				if( ( mStrKataBuff.Length - 1 ) == last && katakana_str != null )
				{
					mStrKataBuff.Remove( last, 1 );
				}
				mCTypeList.RemoveAt( last );

				mStrBuff.Append( change_str );
				if( katakana_str != null )
				{
					mStrKataBuff.Append( katakana_str );
				}
				mCTypeList.Add( change_type );
			}
			else
			{
mStrBuff.Remove( last, 1 );
				if( ( mStrKataBuff.Length - 1 ) == last && katakana_str != null )
				{
					mStrKataBuff.Remove( last, 1 );
				}
				mCTypeList.RemoveAt( last );

				mStrBuff.Append( default_str );
				if( default_kata_str != null )
				{
					mStrKataBuff.Append( default_kata_str );
				}
	
				mCTypeList.Add( mCTypeListBase[ last ] );
			}
		}
	}

	 
	// 現在の名前の文字列取得
	public void  GetStr( ref string str )
	{
		str = mStrBuff.ToString();
		return;
	}
	

	// 現在の名前のカタカナ文字列取得
	public void  GetKatakanaStr( ref string str )
	{
		str = mStrKataBuff.ToString();
		return;
	}
 
	
	// 現在の名前の文字列取得
	public void  GetStrAndAsterisk( ref string str, int byte_num )
	{
		StringBuilder	builder = new StringBuilder();
		
		string	strBuff	= mStrBuff.ToString();
		builder.Append( strBuff );
		
		int	inLength = mStrBuff.Length;
		string	asterisk = null;
		// 1 pads with an ASCII asterisk and 2 with a full-width one; any other value appends null,
		// which adds nothing.
		switch( byte_num )
		{
		case 1:
			asterisk = "*";
			break;
		case 2:
			asterisk = "＊";
			break;
		default:
			break;
		}
		// Pads up to mnMaxLength; with max 4, "ab" and byte_num 2 give "ab＊＊".
		for( ; inLength < mnMaxLength; inLength++ )
		{
			builder.Append( asterisk );
		}
		
		str = builder.ToString();
		
		return;
	}
	
	
	// モードに応じたInputNumを取得
	public int  GetInputNum( iNameInputWindow.eInputLangMode lang_mode )
	{
		// Language modes other than the two listed report 0.
		int num = 0;
		switch( lang_mode )
		{
		case iNameInputWindow.eInputLangMode.JAPANESE:
		case iNameInputWindow.eInputLangMode.ALPHABET:
			num = mStrBuff.Length;
			break;
		}

		return num;
	}
}
