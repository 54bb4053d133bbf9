/*
 * Reads monster owner and team records from a binary file, then lets a localized text file
 * overwrite their names in a parallel language table. Callers find an owner by rank and battle
 * order, and GetDataLang then matches the language entry through the record's id. The second half
 * loads a small table of colours keyed by spell action id from the btl directory and searches it
 * linearly. Load must run before any lookup; MONSTER_OWNER_DATA.Null,
 * MONSTER_OWNER_LANGEXTEND.Null and BTL_SPELL_COLOR.Null stand for "not found".
 */
using Debug = cpp.Debug;



/// <summary>
/// Load reads four 16-bit fields, then three fixed-width strings, moving rawData past each one in
/// turn.
/// </summary>
public	struct	MONSTER_OWNER_DATA
{
	/// <summary>
	/// These are fixed field widths in the binary record; the strings are read at these lengths in
	/// this order.
	/// </summary>
	const	int	OWNER_NAME_LEN		= 10;
	const	int	TEAM_CAPS_LEN		= 26;
	const	int	TEAM_NAME_LEN		= 20;
	public	ushort	id;
	public	ushort	rank_id;
	public	ushort	battle_order;
	public	ushort	object_id;
	public	string	owner_name;
	public	string	team_caption;
	public	string	team_name;
	
	public static readonly MONSTER_OWNER_DATA Null = new MONSTER_OWNER_DATA();
	public void Load(ref BytePtr rawData) {
		id					= rawData.GetUInt16();
		rank_id				= rawData.GetUInt16();
		battle_order		= rawData.GetUInt16();
		object_id			= rawData.GetUInt16();
		owner_name			= rawData.GetString(OWNER_NAME_LEN, false);
		team_caption		= rawData.GetString(TEAM_CAPS_LEN, false);
		team_name			= rawData.GetString(TEAM_NAME_LEN, false);
	}

	/// <summary>
	/// The default Null value has all three strings null, so this returns true for it. A loaded
	/// record whose three strings are all empty also counts as null.
	/// </summary>
	public bool	isNull() {
		return	(		string.IsNullOrEmpty(owner_name )
					&&	string.IsNullOrEmpty(team_caption )
					&&	string.IsNullOrEmpty(team_name ) );
	}
};




//-- モンスターのオーナーとチーム情報データ --------------------//
public class MONSTER_OWNER_HEADER {
	public CVersionInfo VersionInfo;	/* バージョン */

	/* 実データへのアクセス */
	public int              cDataCount;	/* データ件数 */
	public MONSTER_OWNER_DATA[] data;

	public MONSTER_OWNER_HEADER() {}

	/// <summary>
	/// The layout is version info, an unsigned 32-bit count, then the padding, then count records
	/// read back to back with no offset table.
	/// </summary>
	public void Load( ref BytePtr rawData ) {
		VersionInfo = new CVersionInfo();
		VersionInfo.Load(ref rawData);
		cDataCount				= (int)rawData.GetUInt32();
		// Twelve bytes follow the count before the first record.
		rawData = rawData + 12;

		data = new MONSTER_OWNER_DATA[cDataCount];
		for(int iCnt = 0; iCnt < data.Length; iCnt++) {
			data[iCnt].Load( ref rawData );
		}
	}
}


	// 言語で変わるヤツ
public struct MONSTER_OWNER_LANGEXTEND
{
	public	ushort		id;
	public	string	owner_name;
	public	string	team_caption;
	public	string	team_name;
	
	public static readonly MONSTER_OWNER_LANGEXTEND Null = new MONSTER_OWNER_LANGEXTEND();

	public	bool	isNull() {
		return	(		string.IsNullOrEmpty(owner_name )
					&&	string.IsNullOrEmpty(team_caption )
					&&	string.IsNullOrEmpty(team_name ) );
	}
};



public	class	CMonsterOwner : CppClass
{
	protected MONSTER_OWNER_HEADER		m_pHeader;
	/// <summary>
	/// Load sets this to the same array as m_pHeader.data, so both refer to one set of records.
	/// </summary>
	protected MONSTER_OWNER_DATA[]	m_pData;
	/// <summary>
	/// Entry i matches record i of m_pData; only the three strings here are replaced from the text
	/// file.
	/// </summary>
	protected MONSTER_OWNER_LANGEXTEND[]	m_pLangData;

	public CMonsterOwner() { Initialize(); }
	~CMonsterOwner() {}

	public void Initialize() {
		m_pHeader = null;
		m_pData = null;
		m_pLangData = null;
	}

	//	取得
	public MONSTER_OWNER_HEADER		GetHeader()	{ return m_pHeader; }


	/*
	 * 初期化
	 */
	public void	Load(FileBytePtr read_buff, mgCStack stack){
		int	loadSize;

		if(file.LoadFile2("mos_owner_1.bin" , ref read_buff, out loadSize)){
			Debug.AssertMsg((4096 > loadSize) , "\n\n\n\nMONSTER_OWNER.bin SIZEOVER!!!!\n\n\n\n" );

			BytePtr rawData = (BytePtr)read_buff;

			m_pHeader = new MONSTER_OWNER_HEADER();
			m_pHeader.Load(ref rawData);

			m_pData = m_pHeader.data;
			// The language table starts as a copy of the binary strings, so ids and fallback text
			// exist even if the text file does not load.
			m_pLangData = new MONSTER_OWNER_LANGEXTEND[m_pHeader.cDataCount];
			for(int iCnt = 0; iCnt < m_pHeader.cDataCount; iCnt++) {
				m_pLangData[iCnt].id          = m_pData[iCnt].id;
				m_pLangData[iCnt].owner_name  = m_pData[iCnt].owner_name;
				m_pLangData[iCnt].team_caption= m_pData[iCnt].team_caption;
				m_pLangData[iCnt].team_name   = m_pData[iCnt].team_name;
			}
		}

		// 言語置き換え
		LoadOwnerInfoText(read_buff, stack);
	}
	
	public	CVersionInfo	GetVersionInfo()
	{
		CVersionInfo	ver;
		if(m_pHeader != null){
			ver = m_pHeader.VersionInfo;
		}else{
			ver = null;
		}
		return ver;
	}

	public MONSTER_OWNER_DATA[] GetData() {
		return m_pData;
	}

	/// <summary>
	/// A linear search that returns the first record whose rank_id and battle_order both match.
	/// Callers test the result with isNull().
	/// </summary>
	public MONSTER_OWNER_DATA GetData(int rank_id, int battle_order) {
		foreach(var data in m_pData) {
			if(data.rank_id == rank_id && data.battle_order == battle_order) {
				return data;
			}
		}
		return MONSTER_OWNER_DATA.Null;
	}

	/// <summary>
	/// The record is matched to its language entry by id, not by array index, and the first entry
	/// with that id is returned. Either miss gives the Null value.
	/// </summary>
	public MONSTER_OWNER_LANGEXTEND GetDataLang(int rank_id, int battle_order) {
		MONSTER_OWNER_DATA data = GetData(rank_id, battle_order);

		if(data.isNull()) {
			return MONSTER_OWNER_LANGEXTEND.Null;
		}

		foreach(var langData in m_pLangData) {
			if(data.id == langData.id) {
				return langData;
			}
		}

		return MONSTER_OWNER_LANGEXTEND.Null;
	}

	bool	LoadOwnerInfoText( FileBytePtr read_buff, mgCStack stack )
	{
		string	filename = "btlload_owner.txt" ;

		int	read_size;
		// The text elements are applied by position: element i overwrites record i, so their order
		// must match the binary record order. Every path returns false.
		if( lang_func.LoadFile2_Lang( filename , ref read_buff ,out read_size ) )
		{

			BytePtr	dataTop = (BytePtr)read_buff;
			// The whole loaded size is read back as one string for the @-index parser.
			string	readSource = dataTop.GetFileString( read_size );

			TextDataAnalyzer.AtMarkIndexFormat	indexFormat;
			indexFormat = new TextDataAnalyzer.AtMarkIndexFormat();
			bool	ret;
			ret = indexFormat.Exec( readSource );
			Debug.Assert( ret );

			// Each element must have at least three lines, in the order owner name, team caption,
			// team name.
			for( int i = 0; i < indexFormat.GetElementNum(); ++i )
			{
				TextDataAnalyzer.AtMarkIndexFormat.Element	element = indexFormat.GetElement( i );

				m_pLangData[i].owner_name		= element.lines[0];
				m_pLangData[i].team_caption		= element.lines[1];
				m_pLangData[i].team_name		= element.lines[2];
			}
		}
		return false;
	}
}



	//-- 呪文演出色付け指定 ------------------------------------//
public struct BTL_SPELL_COLOR
{
	public ACTION_LIST_E	act_id;
	public byte[]	col;
	
	public static readonly BTL_SPELL_COLOR Null = new BTL_SPELL_COLOR();
	public void Load(ref BytePtr rawData) {
		act_id			= (ACTION_LIST_E)rawData.GetInt32();
		col				= new byte[3];
		rawData.GetByteArray( col );
		// Each record is a 4-byte action id, three colour bytes and one padding byte, 8 bytes in
		// all.
		rawData			= rawData + 1;
	}
	
	/// <summary>
	/// Only records filled by Load have col set, so the Null value returned by Search reports
	/// isNull() as true.
	/// </summary>
	public bool isNull() { return (col == null); }
};


public struct BTL_SPELL_COLOR_INFO_HEADER
{
	public int	num;       /* ドキュメントを配列的に扱うときの件数 */
	public BTL_SPELL_COLOR[]	dat;

	/// <summary>
	/// A 32-bit record count is followed directly by the 8-byte records. For example, a count of 3
	/// takes 4 + 3 * 8 = 28 bytes.
	/// </summary>
	public void Load(ref BytePtr rawData) {
		num = rawData.GetInt32();
		dat = new BTL_SPELL_COLOR[num];
		for(int iCnt = 0; iCnt < dat.Length; iCnt++) {
			dat[iCnt].Load(ref rawData);
		}
	}
};


public class CMonsSpelColorInfo
{
	private BTL_SPELL_COLOR_INFO_HEADER	hdr = new BTL_SPELL_COLOR_INFO_HEADER();

	public CMonsSpelColorInfo() {
	}
	
	/// <summary>
	/// Returns the first entry whose act_id matches. If the file has not loaded, dat is still null
	/// and the Null value comes back.
	/// </summary>
	public BTL_SPELL_COLOR Search( ACTION_LIST_E act_id )
	{
		if(hdr.dat == null) {
			return BTL_SPELL_COLOR.Null;
		}
	
		foreach(var color in hdr.dat) {
			if(act_id == color.act_id) {
				return color;
			}
		}
		return BTL_SPELL_COLOR.Null;
	}

	/// <summary>
	/// The directory is switched to "btl/" only for this read and reset afterwards. If the file
	/// fails to load, hdr keeps its default value.
	/// </summary>
	public	void	Load(FileBytePtr read_buff)
	{
		file.ChangeDir( "btl/" );
		int	read_size;
		if( file.LoadFile2( "btl_splcolor.bin", ref read_buff, out read_size ) )
		{
			Debug.AssertMsg( 1024 > read_size, "\n\n\n\nbtl_splcolor.bin SIZEOVER!!!!\n\n\n\n" );

			BytePtr	dataTop = (BytePtr)read_buff;
			hdr.Load( ref dataTop );
		}
		file.ChangeDir( null );
	}
	
	/// <summary>
	/// Init leaves all state unchanged; the table is filled only by Load.
	/// </summary>
	public void Init(mgCStack stack)
	{
	}
}
