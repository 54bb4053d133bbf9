/*
 * Holds the system save data shared across games: a user ID string, an empty flag, sound options
 * and a table of received present codes, each class marked as an XML root. CPresentCode fills
 * parallel code and ID arrays in slot order and returns the slot index. CUsedPresentCode marks
 * slots as used by index. CSystemSaveData resets its parts on construction, copies them into
 * another instance, and passes itself to SaveDataAccessor to save or load.
 */
using System;
using System.Xml.Serialization;

/////////////////////////////////////////////////////////
// 保存データで使用する情報
/////////////////////////////////////////////////////////
/// <summary>
/// プレゼントコード情報
/// </summary>
[Serializable][XmlRootAttribute("CPresentCode")]
public class CPresentCode : CppClass
{
	// 本作では100では少ないことが判明しているので調整
	private string[]	m_code			= new string[500];		// データはコード番号順に[0]からセットされていく
	/// <summary>
	/// Slot i here pairs with m_code[i]. Initialize indexes both arrays by Code.Length, so they
	/// must stay the same length.
	/// </summary>
	private string[]	m_id			= new string[500];		// ユーザーID

	public CPresentCode()
	{
	}
		
	public string[] Code
	{
		get { return m_code; }
	}

	public string[] Id
	{
		get { return m_id; }
	}
	
	/// <summary>
	/// コード設定
	/// 保存されているデータにコードを登録していく
	/// プレゼント番号を返却する
	/// エラーは、-1を返却する
	/// </summary>
	public int Set( string code, string id )
	{
		// Scans from slot 0 and stops at the first null, so codes stay packed at the front. For
		// example, with A and B stored, Set(B) returns 1 and keeps B's first ID. It returns -1
		// only when all 500 slots hold other codes.
		for( int i = 0; i < m_code.Length; i ++ )
		{
			// 既に登録のプレゼントデータか
			if( m_code[i] == code )
			{
				return i;
			}
			// 未登録データのため、登録する
			if( m_code[i] == null )
			{
				m_code[i] = code;
				m_id[i] = id;
				return i;
			}
		}
		return -1;
	}
	
	public void CopyTo( CPresentCode other ) 
	{
		// Array.CopyTo writes into other's existing arrays from index 0, so those arrays must be
		// at least as long as these.
		Code.CopyTo( other.Code, 0 );
		Id.CopyTo( other.Id, 0 );
	}
	
	public void Initialize()
	{
		for( int i = 0; i < Code.Length; i ++ )
		{
			Code[i] = null;
			Id[i] = null;
		}
	}
	
}

/// <summary>
/// プレゼントコード使用情報
/// </summary>
[Serializable][XmlRootAttribute("CUsedPresentCode")]
public class CUsedPresentCode : CppClass
{
	// 本作では100では少ないことが判明しているので調整(とりあえず500)
	private char[]	m_code			= new char[500];		// 使用済みなら1、未使用なら0の情報
	
	public CUsedPresentCode()
	{
	}
	
	public char[] Code
	{
		get { return m_code; }
	}
	
	/// <summary>
	/// 使用済み情報
	/// 使用することが可能な状態なら、trueを返却する
	/// 既に使用済みなら、falseを返却する
	/// </summary>
	public bool Set( int num )
	{
		// num must lie in 0..499. It returns true only the first time a slot is marked.
		if( Code[num] == 0 )
		{
			Code[num] = (char)1;
			return true;
		}
		return false;
	}
	
	public void CopyTo( CUsedPresentCode other ) 
	{
		Code.CopyTo( other.Code, 0 );
	}
	
	
	public void Initialize()
	{
		for( int i = 0; i < Code.Length; i ++ )
		{
			Code[i] = (char)0;
		}
	}
}


/// <summary>
/// 各ゲーム共通のシステム用データ
/// </summary>
[Serializable][XmlRootAttribute("CSystemSaveData")]
public class CSystemSaveData : CppClass
{
	private ulong m_userID;					// ユーザーID
	private string m_strUserID;				// ユーザーID(文字列形式)
	private bool m_empty;					// (ヒストリー機能の仕様のため、追加。一度も判定されていなければ、判定で使われた時、falseとなる)
	SvSoundOption		m_soundOption		= new SvSoundOption();			// ボリューム情報
	CPresentCode		m_presentCode		= new CPresentCode();			// 配布コードが文字列の形ではないため、CPresentCode、CUsedPresentCode　を扱う
	
	public CSystemSaveData()
	{
		// Clears everything here, so a new instance starts with an empty user ID and no present
		// codes before any Load.
		Initialize();
	}
	
	/// <summary>
	/// ユーザーID
	/// </summary>
	public string UserID
	{
		get { return m_strUserID; }
		set { m_strUserID = value; }
	}
	
	/// <summary>
	/// プレゼントコード
	/// 配布コードの有無
	/// </summary>
	public CPresentCode PresentCode
	{
		get { return m_presentCode; }
	}
	
	/// <summary>
	/// ヌルチェック
	/// </summary>
	public bool Empty
	{
		get { return m_empty; }
		set { m_empty = value; }
	}
	
	public void Initialize()
	{
		UserID = string.Empty;
		Empty = false;
		SoundOption.Initialize();
		PresentCode.Initialize();
	}
	
	public SvSoundOption SoundOption
	{
		get { return m_soundOption; }
	}
	
	public void CopyTo( CSystemSaveData other )
	{
		// The sound option and present code are copied into other's own objects, not shared with
		// it.
		other.UserID = UserID;
		other.Empty = Empty;
		SoundOption.CopyTo( other.SoundOption );
		PresentCode.CopyTo( other.PresentCode );
	}
	
	/// <summary>
	/// データの保存
	/// </summary>
	public bool Save()
	{
		return SaveDataAccessor.ForSystem.save( this );
	}
	
	/// <summary>
	/// データの読み込み
	/// </summary>
	public bool Load()
	{
		return SaveDataAccessor.ForSystem.load( this );
	}
}
