// 操作設定(mdp)情報ファイルの情報も
public class CVersionInfo 
{
	public string m_Version;						// バージョン情報
	public string m_CreatedDateTime;				// 作成時刻
	
	public CVersionInfo() {
	}


	// 情報のロード
	public void Load(ref BytePtr p) {
		// Fields are read in file order with fixed widths: 8 bytes for the version, then 20 for
		// the creation time.
		m_Version	     = p.GetString(8, false);
		m_CreatedDateTime = p.GetString(20, false);
		// 8 + 20 + 4 = 32, so the record fills exactly one 32-byte block.
		p += 4;			// 32バイトアライメントに合わせる
	}

	public string GetVersion()
	{
		return m_Version;
	}
	public string GetCreateTime()
	{
		return m_CreatedDateTime;
	}


	//=========================================================================
	// 初期化処理
	//=========================================================================
	public void Initialize() {
		m_Version		  = string.Empty;
		m_CreatedDateTime = string.Empty;
	}
}
