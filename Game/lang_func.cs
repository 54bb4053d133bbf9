/*
 * Builds and queries static localized word tables, and turns base file paths into
 * language-specific ones. LoadWordTable runs a base-word script through CScriptInterpreter twice:
 * the first pass counts entries and records where each category starts, and the second fills
 * WORD_INFO entries with singular and plural forms and article indices. It then chains every entry
 * into a 32-bucket hash keyed on its singular form. LoadWordArticle reads a tab-separated article
 * file the same way, counting and then filling four article tables that those per-word indices
 * point into. Id lookups return null until LoadWordTable has filled the table, and the
 * article-aware GetSystemWord joins an article from those tables with the noun.
 */
using UnityEngine;
using System;
using System.Text;

public static class lang_func
{
	/// <summary>
	/// Emulates a pointer as a shared array plus an offset. Indexing and Length are relative to
	/// pos, and the arithmetic operators return a new PTR over the same array, so the operand keeps
	/// its position. Example: over a 5-element array, p+2 has Length 3 and its [0] is data[2].
	/// </summary>
	public class PTR<T>
	{
		T[]		data;
		int		pos;
		
		public  PTR()
		{
			data = null;
			pos = 0;
		}
		
		public PTR(T val)
		{
			Set( val );
		}
		public PTR(T[] val)
		{
			Set( val );
		}
		public PTR(PTR<T> val)
		{
			Set( val );
		}
		
		
		public void Set(T val)
		{
			data = new T[]{val};
			pos = 0;
		}
		public void Set(T[] val)
		{
			data = val;
			pos = 0;
		}
		public void Set(PTR<T> val)
		{
			// Shares the array reference and copies only the offset, so writes through either PTR
			// are seen by both.
			data	= val.data;
			pos		= val.pos;
		}
		public static PTR<T> operator ++( PTR<T> ptr )
		{
			// Copies first so ptr++ rebinds the variable to a new object, and other references to
			// the old PTR keep the old position.
			PTR<T> pp = new PTR<T>( ptr );
			pp.pos += 1;
			return pp;
		}
		public static PTR<T> operator --( PTR<T> ptr )
		{
			PTR<T> pp = new PTR<T>( ptr );
			pp.pos -= 1;
			return pp;
		}
		
		public static PTR<T> operator +( PTR<T> ptr, int addVal  )
		{
			PTR<T> pp = new PTR<T>( ptr );
			pp.pos += addVal;
			return pp;
		}
		public static PTR<T> operator -( PTR<T> ptr, int subVal )
		{
			PTR<T> pp = new PTR<T>( ptr );
			pp.pos -= subVal;
			return pp;
		}
		
		/// <summary>
		/// Copies the argument, not this, so the result's position is independent of both.
		/// </summary>
		public PTR<T> ByVal( PTR<T> ptr )
		{
			return new PTR<T>( ptr );
		}
		
		
		public int	Length
		{
			get
			{
				// Counts the elements from the current offset to the end of the array.
				return data.Length - pos;
			}
		}
		
		public T	this[ int idx ]
		{
			get
			{
				// idx is relative to pos, so a negative idx reaches elements before the current
				// offset.
				return data[ pos + idx ];
			}
			set
			{
				data[ pos + idx ] = value;
			}
		}
	}
	
	private const int			WORD_HASH_NUM		= 32;
	private const int			_WordArticleOffsetNum	= 4;

	/// <summary>
	/// Filled by baseSystemWordScript in script order. Category start offsets index into it, and
	/// each entry is also reachable through WordHashTable.
	/// </summary>
	private static WORD_INFO[]		pWordTable;				// テキストから読み込んだ対訳リスト
	/// <summary>
	/// Number of valid entries in pWordTable. GetSystemWordInfo treats any id at or above it as
	/// absent.
	/// </summary>
	private	static ushort			WordTableNum;
	/// <summary>
	/// Bucket chain node. AddWordHash appends at the tail, so among equal keys the entry added
	/// first is found first.
	/// </summary>
	private class WORD_HASH
	{
		public WORD_INFO			pWord;
		public WORD_HASH			next;
	}
	private static WORD_HASH[]	WordHashTable = new WORD_HASH[WORD_HASH_NUM];
	
	/// <summary>
	/// Four rows indexed by eARTICLETYPE_ID: singular definite, singular indefinite, plural
	/// definite, plural indefinite. WORD_INFO's bit fields select the column.
	/// </summary>
	public static WORD_ARTICLE[][]	pWordArticleTable = new WORD_ARTICLE[_WordArticleOffsetNum][];				// テキストから読み込んだ冠詞状態別の冠詞データ配列
	/// <summary>
	/// Per-row line counts from the counting pass of convert_lang_article, used to size each row
	/// before the filling pass.
	/// </summary>
	public static	byte[]			pWordArticleTableNum = new byte[_WordArticleOffsetNum];
	
	private static eDQ_LANG_CODE			LanguageCode		= eDQ_LANG_CODE.LANG_USA;
	
	/// <summary>
	/// Stays -1 for a category tag the script never contained.
	/// </summary>
	private static short []		_WordTableOffset			= new short[(int)eWRD_OFFSET.WRD_OFFSET_NUM];		// アイテムテーブル コード毎の開始オフセット( _baseword.txt上の出現順になっている )
	private static short [] 	_WordTableOffsetNum			= new short[(int)eWRD_OFFSET.WRD_OFFSET_NUM];		// アイテムテーブル コード毎のオフセット数

	public static void SetLanguageCode( eDQ_LANG_CODE lang )
	{
		LanguageCode = lang;

		int i;

		// Looks for lang among the odd (language-code) entries of convert_table, falling back to
		// LANG_USA when it is not listed.
		for ( i=0; i<convert_table.Length; i+=2 )
		{
			if ( convert_table[i+1] == (int)LanguageCode )
			{
				break;
			}
		}
		if ( i == convert_table.Length )
		{
			LanguageCode = eDQ_LANG_CODE.LANG_USA;
		}
		LanguageCode = eDQ_LANG_CODE.LANG_NIPPON; // 言語変換を無効化、全て日本語文章出力へ変更

		// 言語設定を変えたので、listは作り直し
		TouchGUILocalization.ChangeLanguage( LanguageCode );
	}
	
	public static eDQ_LANG_CODE GetLanguageCode()
	{
		return LanguageCode;
	}

	public static eDQ_LANG_CODE GetPS2SettingLanguage()
	{
		// Maps the device language through the even entries of convert_table. An unmapped language
		// yields LANG_USA.
		SystemLanguage deviceLang = Application.systemLanguage;
		eDQ_LANG_CODE setCode = eDQ_LANG_CODE.LANG_USA;
		
		for ( int i=0; i<convert_table.Length; i+=2 )
		{
			if ( (int)deviceLang == convert_table[i] )
			{
				setCode = (eDQ_LANG_CODE)convert_table[i+1];
				break;
			}
		}

		// Refines a LANG_KAN result with the platform's Chinese setting: 0 gives LANG_HAN, 1 keeps
		// LANG_KAN, and any other value is logged and left unchanged.
		if (setCode == eDQ_LANG_CODE.LANG_KAN)
		{
			int setLanguageCode = LanguageSettingAPI.GetChineseLanguageSetting();

			switch (setLanguageCode)
			{
				case 0:
					setCode = eDQ_LANG_CODE.LANG_HAN;
					break;
				case 1:
					setCode = eDQ_LANG_CODE.LANG_KAN;
					break;
				default:
					Debug.LogWarning("Unknown Language Setting:"+setLanguageCode+":"+setCode);
					break;
			}
		}

		return setCode;
	}

	/// <summary>
	/// Runs twice over the same text. Mode 0 counts the data lines under each "[[" header and then
	/// allocates each row. Mode 1 stores each line's first tab field into the slot with the same
	/// index. Example: "[[", "a", "b", "[[", "c" gives counts 2 and 1, then row 0 holds "a","b" and
	/// row 1 holds "c".
	/// </summary>
	public static	void	convert_lang_article( string buff, int file_size, int analyze_mode, mgCStack stack )
	{
		int		wp = 0;			/* pointer */
		int		end_data;
		int		w;
		string[]		line = null;
		int		article_type_num;
		int 	word_num;

		end_data = file_size;
		
		// Starts at -1 so the first "[[" header selects row 0. A data line before any header would
		// index row -1, so the file must open with a header.
		article_type_num = -1;
		word_num = 0;
		
		while (wp < end_data)
		{
			wp = GetLineTab( out line, buff, wp, end_data );

			if ( line[0].IndexOf( "[[" ) == 0 )
			{
				article_type_num++;
				word_num = 0;
			}
			else
			{
				if ( analyze_mode == 1 )
				{
					pWordArticleTable[article_type_num][word_num].m_article = line[0];
				}
				else if ( analyze_mode == 0 )
				{
					pWordArticleTableNum[article_type_num]++;
				}

				word_num++;
			}
		}
		
		if ( analyze_mode == 0 )
		{
			for ( w = 0; w < _WordArticleOffsetNum; w++ )
			{
				// Allocation happens only after counting, which is why mode 0 must run before mode
				// 1.
				pWordArticleTable[w] = mg_memory.NEW_sTABLE<WORD_ARTICLE>(null, pWordArticleTableNum[w]);
			}
		}
	}
	
	/// <summary>
	/// The index of each name is its eWRD_OFFSET category. The trailing null ends the scan in
	/// _baseword_Category.
	/// </summary>
	private readonly	static string[] category_str	=
	{
		"Items",				// 00:Items  
		"Monsters",				// 01:Monsters 
		"Actions",				// 02:Actions
		"Misc.",				// 03:Misc.
		"Monsters(P)",			// 04:Monsters(P)
		"Monsters(Sp)",			// 05:Monsters(Sp)
		"Infamous Monsters",	// 06:Infamous Monsters
		"Actions_Ex",			// 07:Actions_Ex
		null,
	};
	/// <summary>
	/// 0 on the counting pass and 1 on the filling pass. It is shared by the script callbacks,
	/// which take no context argument.
	/// </summary>
	private static int		spiAnalyzeMode;
	private static int		spiTotalKeywordNum;
	private static int		spiAnalyzeID;
	/// <summary>
	/// Handler for the "WJ" tag. It records the current keyword count as the start of the named
	/// category, so that category's entries begin at that table index. Example: after 3 item
	/// keywords, "Monsters" gets offset 3. An unknown name leaves spiAnalyzeID on the previous
	/// category. A missing string returns 0.
	/// </summary>
	private static int _baseword_Category(SPI_STACK st, int n)
	{
		string scs;
		int i;

		scs = strinput.spiGetStackString(st+0);
		if (scs == null)
		{
			return 0;
		}
		
		for ( i = 0; category_str[i] != null; i++ )
		{
			if(category_str[i].Equals(scs))
			{
				_WordTableOffset[i] = (short)spiTotalKeywordNum;
				spiAnalyzeID = i;
				break;
			}
		}

		return 1;
	}
	/// <summary>
	/// Handler for the "W" tag, which fills the next table slot on pass 1. Both passes advance
	/// spiTotalKeywordNum, so pass 0 yields the table size.
	/// </summary>
	private static int _baseword_Keyword(SPI_STACK st, int n)
	{
		if (spiAnalyzeMode == 1)
		{
			WORD_INFO pInfo = pWordTable[spiTotalKeywordNum];
			for(var i=0; i<pInfo.m_word.Length; i++)
			{
				// Reuses an identical string already stored, either in this entry's earlier slot
				// or in any earlier entry, so equal words share one string instance.
				bool isOverlap = false;
				string word = strinput.spiGetStackString(st+( i ));
				for(var j=0; j<i; j++)
				{
					if(word.Equals(pInfo.m_word[j]))
					{
						pInfo.m_word[i]	= pInfo.m_word[j];
						isOverlap = true;
						break;
					}
				}
				
				if(!isOverlap)
				{
					for(int num=0,idx=0; idx<spiTotalKeywordNum; idx++)
					{
						for(var j=0; j<pInfo.m_word.Length; j++)
						{
							if(word.Equals( pWordTable[num].m_word[j] ))
							{
								isOverlap = true;
								pInfo.m_word[i]	= pWordTable[num].m_word[j];
								break;
							}
						}
						
						if(isOverlap) break;
						num++;
					}
				}
				
				if(!isOverlap )
				{
					pInfo.m_word[i] = word;
				}
			}

			// Stack positions 2 to 6 hold the article column indices and the gender/phoneme byte.
			// They are cast to byte, so values above 255 wrap.
			pInfo.bit1_def     = (byte)strinput.spiGetStackInt(st+((int)LNG_TXT_ARG.ARTICLE_1));
			pInfo.bit1_defn    = (byte)strinput.spiGetStackInt(st+((int)LNG_TXT_ARG.ARTICLE_2));
			pInfo.bit2_def     = (byte)strinput.spiGetStackInt(st+((int)LNG_TXT_ARG.ARTICLE_3));
			pInfo.bit2_defn    = (byte)strinput.spiGetStackInt(st+((int)LNG_TXT_ARG.ARTICLE_4));
			pInfo.bit_param1   = (byte)strinput.spiGetStackInt(st+((int)LNG_TXT_ARG.ARTICLE_SEXID));

			// Counts entries per category on pass 1 only, because pass 0 is reset before pass 1.
			_WordTableOffsetNum[spiAnalyzeID]++;
		}
		spiTotalKeywordNum++;

		return 1;
	}

	static readonly	SPI_TAG_PARAM[] spi_tag_baseSystemWordScript =
	{
		new SPI_TAG_PARAM( "WJ", new SPI_FUNC(_baseword_Category) ),
		new SPI_TAG_PARAM( "W", new SPI_FUNC(_baseword_Keyword) ),
	};

	private enum LNG_TXT_ARG
	{
		BEGIN			= 0,
		MODE			= 0,
		SINGLE			= 0,		// 単数形
		PLURAL			= 1,		// 複数形
		ARTICLE_1		= 2,
		ARTICLE_2		= 3,
		ARTICLE_3		= 4,
		ARTICLE_4		= 5,
		ARTICLE_SEXID	= 6,
		MAX				= 7,
	};

	private enum eARTICLETYPE_ID
	{
		ARTICLETYPE_SINGULAR_DEF	= 0,	// 単数 定冠詞
		ARTICLETYPE_SINGULAR_INDEF	= 1,	// 単数 不定冠詞
		ARTICLETYPE_PLURAL_DEF		= 2,	// 複数 定冠詞
		ARTICLETYPE_PLURAL_INDEF	= 3,	// 複数 不定冠詞
		ARTICLETYPE_MAX				= 4,
	};
	
	private enum eWRD_OFFSET
	{
		WRD_OFFSET_NONE= -1,
		WRD_OFFSET_ITEM= 0,			// アイテム
		WRD_OFFSET_MONS,			// モンスター
		WRD_OFFSET_ACTION,			// たたかう
		WRD_OFFSET_MISCS,			// その他
		WRD_OFFSET_MONS_PARTYMONS,	// 仲間にしたいモンスター
		WRD_OFFSET_MONS_SP,			// 戦闘用モンスター
		WRD_OFFSET_MONS_TRUENAME,	// 真の名
		WRD_OFFSET_ACTION_EX,		// たたかうに依存する行動以外の行動
		WRD_OFFSET_NUM,
		WRD_OFS_MISC_PLAYER	= 0,
		WRD_OFS_MISC_MONSTERS= 4,
	};

	static	void	baseSystemWordScript( BytePtr _buff, int _size, mgCStack stack )
	{
		// Reset before each pass because both passes rewrite the category offsets and counts.
		WordTableNum = 0;
		for ( int i = 0; i < _WordTableOffset.Length; i++ )
		{
			_WordTableOffset[i]			= -1;
			_WordTableOffsetNum[i]		= 0;
		}
		InitWordHash( stack );

		//first parse.
		spiAnalyzeMode			= 0;
		spiTotalKeywordNum		= 0;
		spiAnalyzeID			= 0;

		CScriptInterpreter spi = new CScriptInterpreter();
		spi.SetTag(spi_tag_baseSystemWordScript);
		spi.SetScript( _buff, _size );
		spi.Run();
		
		// Sized from the pass-0 count so pass 1 can index entries directly by spiTotalKeywordNum.
		pWordTable	= mg_memory.NEW_TABLE<WORD_INFO>( null, spiTotalKeywordNum );
		for ( int i = 0; i < spiTotalKeywordNum; i++ )
		{
			pWordTable[i].m_word[0]	= null;
			pWordTable[i].m_word[1]	= null;
		}
		
		WordTableNum = 0;
		for ( int i = 0; i < _WordTableOffset.Length; i++ )
		{
			_WordTableOffset[i]			= -1;
			_WordTableOffsetNum[i]		= 0;
		}
		
		//second parse.
		spiAnalyzeMode			= 1;
		spiTotalKeywordNum		= 0;
		spiAnalyzeID			= 0;
		
		CScriptInterpreter spi2 = new CScriptInterpreter();
		spi2.SetTag(spi_tag_baseSystemWordScript);
		spi2.SetScript( _buff, _size );
		spi2.Run();
		
		// Set only after pass 2, so GetSystemWordInfo finds nothing while the script is still
		// running.
		WordTableNum = (ushort)spiTotalKeywordNum;
	}
	
	public static void LoadWordArticle( mgCStack stack, BytePtr file_adr, int file_size )
	{
		for ( int i = 0; i < _WordArticleOffsetNum ; i++ )
		{
			pWordArticleTable[i] = null;
			pWordArticleTableNum[i] = 0;
		}
		// Decodes the bytes as UTF-8 from file_adr.pos. The lengths passed on are character counts
		// of the decoded string, not file_size.
		string result = System.Text.Encoding.GetEncoding("utf-8").GetString(file_adr.bytes , file_adr.pos, file_size);
		convert_lang_article( result, result.Length, 0, stack );
		convert_lang_article( result, result.Length, 1, stack );
	}
	
	public static void LoadWordTable( mgCStack stack, BytePtr file_adr, int file_size )
	{
		// Returns without loading when either argument converts to false.
		if ( !(bool)stack  ||  !(bool)file_adr )
		{
			return;
		}

		baseSystemWordScript( file_adr, file_size, stack );
		
		// Hashes entries in table order, so for duplicate singular forms the hash lookup returns
		// the earliest entry.
		for ( int i = 0, p = 0; p < WordTableNum; i++, p++ )
		{
			AddWordHash( stack, pWordTable[i] );
		}
	}

	// ワードナンバーからテーブル参照
	private static WORD_INFO GetSystemWordInfo( int id )
	{
		if ( pWordTable == null )
		{
			return null;
		}

		// Rejects ids outside 0..WordTableNum-1. A category whose offset stayed -1 therefore maps
		// its id 0 to -1 and yields null.
		if ( id < 0  ||  WordTableNum <= id )
		{
			return null;
		}

		int i = id;
		return  pWordTable[i];
	}

	/*
	名詞、代名詞、形容詞、副詞で単語テーブルからキーワード取得(冠詞無し)
	
	return	: 見つからんかったら 0
	p1 : キーワード格納
	worp_id : word_code
	*/
	public static int GetSystemWord( out string buff, int word_id )
	{
		buff = null;

		WORD_INFO pInfo = GetSystemWordInfo( word_id );
		if ( pInfo == null )
		{
			return 0;
		}

		buff = pInfo.m_word[0];

		return 1;
	}

	/*
	名詞、代名詞、形容詞、副詞で単語テーブルからキーワード取得(冠詞付き)

	return	: 見つからんかったら 0
	p1		: 文字列格納場所
	worp_id	: word_code
	*/
	public static int GetSystemWord( out string buff, int word_id, int article, int num, eWORD_INFO_KAKU_GER kaku = eWORD_INFO_KAKU_GER.WIK_SYUKAKU )
	{
		buff = null;

		WORD_INFO pInfo = GetSystemWordInfo( word_id );
		if ( pInfo == null )
		{
			return 0;
		}

		// Re-resolves the entry through the hash by its singular form, so an earlier entry with
		// the same singular form is the one used.
		return GetSystemWord( out buff, pInfo.m_word[0], article, num, kaku );
	}

	public static int GetSystemWord( out string buff, string base_keyword, int article, int num, eWORD_INFO_KAKU_GER kaku = eWORD_INFO_KAKU_GER.WIK_SYUKAKU )
	{
		buff = null;

		WORD_INFO pInfo = SearchHashWordInfo( base_keyword );
		if ( pInfo == null )
		{
			Debug.LogError( "WORD_INFO*  GetSystemWord is ERROR!!!! : "+base_keyword );
			return 0;
		}

		// 作業用バッファ
		String	cw_buf1 = string.Empty;
		String	cw_buf2 = string.Empty;

		// ワードにアクセスする添字を決める
		int		offpos;

		offpos = 0;
		// num above 1 selects the plural form in m_word[1], and 0 or 1 selects the singular.
		if ( 1 < num )
		{
			offpos = 1;				// 複数の場合は複数形を利用する
		}

		// 先頭の冠詞追加
		if ( article == 2 )
		{
			// Article 2 uses the noun alone. Article 1 passes defarticle 1 to GetArticleWord and
			// article 0 passes 0. The last argument to StrCopy_NounConv is 0 only for article 1.
			message.StrCopy_NounConv( pInfo.m_word[offpos], ref cw_buf2, -1, (int)kaku, 1 );
		}
		else if ( article == 1 )
		{
			message.StrCopy_ArtConv( GetArticleWord( pInfo, num, 1 ), ref cw_buf1, 0, (1 < num) ? 1 : 0, (int)kaku );
			message.StrCopy_NounConv( pInfo.m_word[offpos], ref cw_buf2, -1, (int)kaku, 0 );
		}
		else
		{
			message.StrCopy_ArtConv( GetArticleWord( pInfo, num, 0 ), ref cw_buf1, 1, (1 < num) ? 1 : 0, (int)kaku );
			message.StrCopy_NounConv( pInfo.m_word[offpos], ref cw_buf2, -1, (int)kaku, 1 );
		}

		// Any article value other than 0 or 1 falls into the noun-only result.
		if ( article == 0  ||  article == 1 )
		{
			buff = cw_buf1+cw_buf2;
		}
		else
		{
			buff = cw_buf2;
		}

		return 1;
	}

	/*
	アイテム名からテーブル参照
	単語テーブルからワード検索
	*/
	public static string GetSystemWordItem( int item_id )
	{
		WORD_INFO pInfo = GetSystemWordInfo( _WordTableOffset[(int)eWRD_OFFSET.WRD_OFFSET_ITEM] + item_id );
		if ( pInfo == null )
		{
			return null;
		}

		return pInfo.m_word[0];
	}

	public static int GetSystemWordItem( out string buff, int item_id )
	{
		buff = GetSystemWordItem (item_id);
		if ( buff == null )
		{
			return 0;
		}

		return 1;
	}

	/*
	単語テーブルからワード検索(冠詞付き)
		article
		=0	:	不定冠詞付き
		=1	:	定冠詞付き
		=2	:	冠詞なし
		
		num
		<2	:	単数
		>=2	:	複数
	*/
	public static int GetSystemWordItem( out string buff, int item_id, int article, int num, int kaku )
	{
		return GetSystemWord( out buff, _WordTableOffset[(int)eWRD_OFFSET.WRD_OFFSET_ITEM] + item_id, article, num, (eWORD_INFO_KAKU_GER)kaku );
	}

	public static int MakeItemWordString_SGL( out string buff, int item_no, int unit_id )
	{
		buff = null;

		string cw_buf1 = GetSystemWordItem( item_no );
		if ( cw_buf1 == null )
		{
			return 0;
		}

		// アイテム所有数を取得
		int item_num = dq_main.SaveData.UserData.CountNumItemNo( unit_id, item_no );

		// Ids below 4 or counts under two pass article 1, which is the value of SINGULAR_INDEF.
		// Otherwise article 0 is passed. Both use the singular number and WIK_SYUKAKU case.
		if ( unit_id < 4 || item_num < 2 )
		{
			GetSystemWordItem( out buff, item_no, (int)eARTICLETYPE_ID.ARTICLETYPE_SINGULAR_INDEF, (int)eNUMERUS.NUMERUS_SINGULAR, (int)eWORD_INFO_KAKU_GER.WIK_SYUKAKU );
		}
		else
		{
			GetSystemWordItem( out buff, item_no, (int)eARTICLETYPE_ID.ARTICLETYPE_SINGULAR_DEF, (int)eNUMERUS.NUMERUS_SINGULAR, (int)eWORD_INFO_KAKU_GER.WIK_SYUKAKU );
		}

		return 1;
	}

	public static string GetSystemWordMonsterName( int mons_id )
	{
		int offset = 0;
		WORD_INFO pInfo = null;

		// Each id range maps to its own category. Ids 100 to 499 add 1 after subtracting 100, so
		// id 105 reads entry 6 of the monster category and entry 0 is skipped. Ids outside all
		// ranges leave pInfo null and return null.
		if ( 100 <= mons_id  &&  mons_id < 500 )	// 通常のモンスター
		{
			offset = mons_id - 100  +  1;
			pInfo = GetSystemWordInfo	( _WordTableOffset[(int)eWRD_OFFSET.WRD_OFFSET_MONS] + offset );
		}
		else if ( 500 <= mons_id  &&  mons_id < 601 )	// モンスター
		{
			offset = mons_id - 500;
			pInfo = GetSystemWordInfo	( _WordTableOffset[(int)eWRD_OFFSET.WRD_OFFSET_MONS_PARTYMONS] + offset );
		}
		else if ( 801 <= mons_id  &&  mons_id < 1000 )	// 戦闘専用モンスター
		{
			offset = mons_id - 801;
			pInfo = GetSystemWordInfo	( _WordTableOffset[(int)eWRD_OFFSET.WRD_OFFSET_MONS_SP] + offset );
		}

		if ( pInfo == null )
		{
			return null;
		}

		return pInfo.m_word[0];
	}

	public static int GetSystemWordMonsterName( out string buff, int mons_id )
	{
		buff = GetSystemWordMonsterName( mons_id );
		if ( buff == null )
		{
			return 0;
		}

		return 1;
	}

	public static int GetSystemWordMonsterName( out string buff, int mons_id, int article, int num, eWORD_INFO_KAKU_GER kaku )
	{
		// A null name from an unmapped id reaches SearchHashWordInfo, which returns null, so this
		// returns 0.
		string word = GetSystemWordMonsterName( mons_id );

		return GetSystemWord( out buff, word, article, num, kaku  );
	}

	public static string GetSystemHaikaiMonsName(int unit_id)
	{
		int offset = unit_id - 500;
		// Rejects negative offsets and offsets above the category's entry count.
		if (offset < 0 || _WordTableOffsetNum[(int)eWRD_OFFSET.WRD_OFFSET_MONS_TRUENAME] < offset)
		{
			return null;
		}
		WORD_INFO pInfo = GetSystemWordInfo(_WordTableOffset[(int)eWRD_OFFSET.WRD_OFFSET_MONS_TRUENAME] + offset);

		if (pInfo == null)
		{
			return null;
		}

		return pInfo.m_word[0];
	}

	public static bool GetSystemHaikaiMonsName(out string buff, int unit_id)
	{
		buff = GetSystemHaikaiMonsName(unit_id);
		return true;
	}

	public static string GetSystemWordPlayerName( int unit_id )
	{
		// Player names start at slot 0 of the misc category, indexed by unit_id. The generic
		// "monsters" word sits at misc slot 4.
		WORD_INFO pInfo = GetSystemWordInfo( _WordTableOffset[(int)eWRD_OFFSET.WRD_OFFSET_MISCS] + (int)eWRD_OFFSET.WRD_OFS_MISC_PLAYER + unit_id );
		if ( pInfo == null )
		{
			return null;
		}

		return pInfo.m_word[0];
	}

	public static string GetSystemWordMonsters()
	{
		WORD_INFO pInfo = GetSystemWordInfo( _WordTableOffset[(int)eWRD_OFFSET.WRD_OFFSET_MISCS] + (int)eWRD_OFFSET.WRD_OFS_MISC_MONSTERS );
		if ( pInfo == null )
		{
			return null;
		}

		return pInfo.m_word[0];
	}

	public static string GetSystemActionWord( ACTION_LIST_E action_id )
	{
		// たたかうの場合のワードを取得する
		// 配列につめているだけなので大した実装も入らない
		WORD_INFO pInfo = GetSystemWordInfo( _WordTableOffset[(int)eWRD_OFFSET.WRD_OFFSET_ACTION] + (int)action_id );
		if ( pInfo == null )
		{
			return null;
		}

		return pInfo.m_word[0];
	}

	public static string GetSystemActionExWord( ACTION_LIST_E action_id )
	{
		// たたかうに依存しない行動のワードを取得する
		// 配列につめているだけなので大した実装も入らない

		int offset = (int)action_id - 2000;

		WORD_INFO pInfo = GetSystemWordInfo( _WordTableOffset[(int)eWRD_OFFSET.WRD_OFFSET_ACTION_EX] + offset );
		if ( pInfo == null )
		{
			return null;
		}

		return pInfo.m_word[0];
	}

	public static string GetArticleWord( WORD_INFO wInfo, int single_or_plural, int defarticle )
	{
		if ( wInfo == null )
		{
			return null;
		}

		// Counts above 1 use plural rows 2 and 3. Otherwise singular rows 0 and 1 are used. A
		// non-zero defarticle picks the definite row. Example: singular with bit1_def 3 and
		// defarticle 1 gives pWordArticleTable[0][3].
		if (1 < single_or_plural)
		{
			return (defarticle != 0) ? pWordArticleTable[2][wInfo.bit2_def].m_article : pWordArticleTable[3][wInfo.bit2_defn].m_article;
		}

		return (defarticle != 0) ? pWordArticleTable[0][wInfo.bit1_def].m_article : pWordArticleTable[1][wInfo.bit1_defn].m_article;
	}

	public static int StrCopy_NounConv(ref string src_ptr, eGER_MINIMACRO_NOUE_P1 param1 = eGER_MINIMACRO_NOUE_P1.GMNP1_SGL, eGER_MINIMACRO_NOUE_P2 param2 = eGER_MINIMACRO_NOUE_P2.GMNP2_NOM, eGER_MINIMACRO_NOUE_P3 param3 = eGER_MINIMACRO_NOUE_P3.GMNP3_INDEF)
	{
		string dst_ptr = null;

		// Converts through message and then replaces src_ptr with the result, returning the length
		// that message reports.
		int len = message.StrCopy_NounConv(src_ptr, ref dst_ptr, (int)param1, (int)param2, (int)param3);
		src_ptr = dst_ptr;

		return len;
	}

	public static int ConvertNameLang( string src_ptr, ref string dst_ptr )
	{
		// dst_ptr must be non-null on entry, even though it is overwritten, or 0 is returned.
		if ( src_ptr == null  ||  dst_ptr == null )
		{
			return 0;
		}

		if ( GetLanguageCode() == eDQ_LANG_CODE.LANG_FRA )
		{
			return message.WriteStr_ConvQuEx( src_ptr, ref dst_ptr );
		}
		
		dst_ptr = src_ptr;
		return dst_ptr.Length;
	}


	/*
	ハッシュサーチ用データ作成
	*/
	private static void	InitWordHash( mgCStack stack )
	{
		for ( int i = 0; i < WORD_HASH_NUM; i++ )
		{
			WordHashTable[i] = null;
		}
	}

	/// <summary>
	/// Sums the UTF-16 code units and reduces the sum mod 32, for example "ab" gives (97+98)%32 =
	/// 3. Anagrams and many other words share a bucket, so the chain walk compares whole strings.
	/// </summary>
	private static uint get_hash_id( string name_id )
	{
		int i;
		uint ret = 0;
		for ( i = 0; i < name_id.Length; i++ )
		{
			ret += name_id[i];
		}
		ret %= WORD_HASH_NUM;
		
		return ret;
	}

	/*
	ハッシュサーチ用データ作成
	*/
	private static void AddWordHash( mgCStack stack, WORD_INFO pInfo )
	{
		if ( pInfo == null  ||  stack == null )
		{
			return;
		}

		WORD_HASH pAdd = mg_memory.mgNEW<WORD_HASH>( stack );
		if ( pAdd == null )
		{
			Debug.LogError( "pAdd Error" );
			return;
		}
		pAdd.next = null;
		pAdd.pWord = pInfo;

		// Keys only on the singular form, so lookups by plural form find nothing.
		uint id = get_hash_id( pInfo.m_word[0] );

		WORD_HASH pw = WordHashTable[id];
		if ( pw == null )
		{
			WordHashTable[id] = pAdd;
		}
		else
		{
			while ( pw != null )
			{
				if ( pw.next == null )
				{
					pw.next = pAdd;
					break;
				}
				pw = pw.next;
			}
		}
	}

	public static WORD_INFO SearchHashWordInfo( string search_word )
	{
		if ( search_word != null )
		{
			WORD_INFO	find = SearchHashWordInfo_Internal( search_word );
			if ( find != null )
			{
				return find;
			}

			//一致した単語が無い場合は先頭大文字小文字反転の単語を検索を行う
			string	key_word_inv = string.Copy( search_word );
			message.InvCapSyori( ref key_word_inv );

			// A second miss returns null.
			return SearchHashWordInfo_Internal( key_word_inv  );
		}

		return null;
	}

	private static WORD_INFO SearchHashWordInfo_Internal( string sw )
	{
		uint id = get_hash_id( sw );
		WORD_HASH pw = WordHashTable[id];

		while ( pw != null )
		{
			// Scans the whole chain because unrelated words share buckets.
			if ( Conversion.strcmp( pw.pWord.m_word[0], sw ) == 0 )
			{
				return pw.pWord;
			}

			pw = pw.next;
		}

		return null;
	}
	
	/*
	言語別ファイルのパス作成
	拡張子の直前に _(国コード) を挿入する。
	*/
	private static void		ConvertLanguageFilePath( string src, out string dst, eDQ_LANG_CODE lang_code )
	{
		dst = null;
		if ( src == null )
		{
			Debug.LogError( "null err" );
			return;
		}

		// Codes at or below 0 leave the path unchanged. Otherwise the numeric code is inserted
		// before the last dot, for example "msg.bin" with code 3 becomes "msg_3.bin". Without a
		// dot the path is kept.
		if ( 0 < (int)lang_code )
		{
			int ext_pos = src.LastIndexOf( '.' );
			if ( 0 <= ext_pos )
			{
				dst = src.Insert( ext_pos, "_" + (int)lang_code );
			}
			else
			{
				dst = src;
			}
		}
		else
		{
			dst = src;
		}
	}
	
	public static void ConvertLanguageFilePath( ref string path, eDQ_LANG_CODE lang_code )
	{
		if ( path == null )
		{
			return;
		}

		string dst;
		ConvertLanguageFilePath( path, out dst, lang_code );
		path = dst;
	}
	
	public static void ConvertLanguageFilePath( string src, out string dst )
	{
		ConvertLanguageFilePath( src, out dst, GetLanguageCode() );
	}
	
	public static void ConvertLanguageFilePath( ref string path )
	{
		if ( path == null )
		{
			return;
		}
		
		string dst;
		ConvertLanguageFilePath( path, out dst );
		path = dst;
	}

	public static bool	LoadFile2_Lang( string fname, ref FileBytePtr data )
	{
		int n;
		return LoadFile2_Lang( fname, ref data, out n );
	}

	public static bool	LoadFile2_Lang( string fname, ref FileBytePtr data, out int n )
	{
		eDQ_LANG_CODE		lang_code	= GetLanguageCode();

		string makefname = fname;
		ConvertLanguageFilePath( ref makefname, lang_code );

		bool right = file.LoadFile2( makefname, ref data, out n );

		if ( right == false )
		{
			Debug.LogWarning( "言語ファイルのロード失敗：" + makefname + "(" + data.filepath + ")" );

			// Codes 2 and above retry with the LANG_USA path. makefname then names the retried
			// file, which is what is logged on success.
			if ( 2 <= (int)lang_code )
			{
			//	英語へと変更し再度検索、無かったら本当に無い
				makefname = fname;
				ConvertLanguageFilePath( ref makefname, eDQ_LANG_CODE.LANG_USA );

				right = file.LoadFile2( makefname, ref data, out n );

				Debug.LogWarning( "言語ファイルのロード失敗=>代えファイルのロードを試行：" + makefname );
			}
		}

		if ( right )
		{
			file.LoadLogOut( "LoadFile2_Lang", null , makefname);
		}

		return right;
	}

	public static bool	LoadFileBG_Lang( string fn, FileBytePtr address, out int n )
	{
		eDQ_LANG_CODE		lang_code	= GetLanguageCode();

		string makefname = fn;
		ConvertLanguageFilePath( ref makefname, lang_code );

		bool right = file.LoadFileBG(makefname, ref address, out n );

		if ( right == false )
		{
			if ( 2 <= (int)lang_code )
			{
			//	英語へと変更し再度検索、無かったら本当に無い
				makefname = fn;
				ConvertLanguageFilePath( ref makefname, eDQ_LANG_CODE.LANG_USA );

				right = file.LoadFileBG( makefname, ref address, out n );
			}
		}

		if ( right )
		{
			file.LoadLogOut( "LoadFileBG_Lang", null , makefname);
		}

		return right;
	}

	public static BG_READ_INFO GetReadBGFile_Lang( string fname )
	{
		string makefname;
		ConvertLanguageFilePath( fname, out makefname );

		return file.GetReadBGFile( makefname );
	}
	
	public static BytePtr GetPackFile_Lang( BytePtr pack_file, string fname,out int size )
	{
		string makefname = fname;
		ConvertLanguageFilePath( ref makefname );

		return (BytePtr)file.GetPackFile( (FileBytePtr)pack_file, makefname, out size );
	}

	/*
	1行分をタブ区切りで取得し、次の行の先頭位置を返す
	*/
	private static int GetLineTab( out string[] line, string str, int txt, int end_data )
	{
		// One slot per line_tshel terminator, filled with IndexOf results.
		int[] pos = new int[3];
		int kaigyou;
		int kaigyou_len;
		
		string[] line_tshel = new string[]
		{
			"\r\n",
			"\r",
			"\n",
		};
		
		int i;
		
		
		line = null;
		
		if ( str == null )
		{
			return txt;
		}
		if ( str.Length == 0 )
		{
			return txt;
		}
		// On any invalid range the start index is returned unchanged and line stays null.
		if ( end_data < txt )
		{
			return txt;
		}
		if ( str.Length < end_data )
		{
			return txt;
		}
		if ( txt < 0  ||  end_data < 0 )
		{
			return txt;
		}
		kaigyou = end_data;
		kaigyou_len = 0;
		
		
		for ( i  = 0; i < line_tshel.Length; i++ )
		{
			// 改行コードは複数文字列対応
			pos[i] = str.IndexOf( line_tshel[i], txt, end_data - txt  );
		}
		
		// The earliest terminator wins. On a tie the strict comparison keeps "\r\n" over "\r",
		// because "\r\n" is checked first. Example: "a\tb\r\nc" from 0 gives line ["a","b"] and
		// returns 5. A last line with no terminator ends at end_data.
		for ( i = 0; i < line_tshel.Length; i++ )
		{
			if ( 0 <= pos[i]  &&  pos[i] < kaigyou )
			{
				kaigyou = pos[i];
				kaigyou_len = line_tshel[i].Length;
			}
		}

		line = str.Substring( txt, kaigyou - txt ).Split( new char[]{'\t'} );

		return kaigyou + kaigyou_len;
	}
	
	/// <summary>
	/// Pairs of Unity SystemLanguage and eDQ_LANG_CODE values stored as bytes. Lookups scan forward
	/// in steps of 2 and stop at the first match.
	/// </summary>
	private static readonly byte[]		convert_table	= new byte[]
	{
		(int)SystemLanguage.Japanese,			(int)eDQ_LANG_CODE.LANG_NIPPON,
		(int)SystemLanguage.French,				(int)eDQ_LANG_CODE.LANG_FRA,
		(int)SystemLanguage.Chinese,			(int)eDQ_LANG_CODE.LANG_HAN,
		(int)SystemLanguage.Chinese,			(int)eDQ_LANG_CODE.LANG_KAN,
		(int)SystemLanguage.Korean,				(int)eDQ_LANG_CODE.LANG_KOR,
	};

	// 語尾が母音の名詞
	public static bool	IsVowel( char c )
	{
		return false;
	}

	// 語尾イン型の母音の名詞
	public static bool	IsVowelIn( char c )
	{
		return false;
	}

	// 語尾イード型の母音の名詞
	public static bool	IsVowelId( char c )
	{
		return false;
	}
}

[System.Serializable]
public class WORD_INFO
{
	/// <summary>
	/// Slot 0 holds the singular form and slot 1 the plural, matching LNG_TXT_ARG.SINGLE and
	/// PLURAL.
	/// </summary>
	public	string[]	m_word		= new string[2];

	/// <summary>
	/// The four bit fields are column indices into pWordArticleTable rows 0 to 3, in the order that
	/// GetArticleWord reads them.
	/// </summary>
	public byte	bit1_def;
	public byte	bit1_defn;
	public byte	bit2_def;
	public byte	bit2_defn;
	public byte	bit_param1;
	public byte	pad0;
	public byte	pad1;
	public byte	pad2;

	/// <summary>
	/// Both properties read the same bit_param1 byte, one as a gender id and the other as a phoneme
	/// id.
	/// </summary>
	public byte	bit_sexid			{ get{ return bit_param1; } }
	public eWORD_INFO_PHONEME_ID	bit_tail_phoneme_id	{ get{ return (eWORD_INFO_PHONEME_ID)bit_param1; } }
}
