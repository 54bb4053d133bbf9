/* -==========================================================================- */
/* - enum                                                                     - */
/* -==========================================================================- */
public enum eWORD_INFO_SEXID
{
	/// <summary>
	/// Members count from 0 and NONE comes last, so code that indexes by these values only covers
	/// the real forms below NONE.
	/// </summary>
	WORD_INFO_SEX_MAN,		/* 男性固有の言葉 */
	WORD_INFO_SEX_FEMALE,	/* 女性固有の言葉 */
	WORD_INFO_SEX_NONE,
};
public enum eWORD_INFO_ARTICLE
{
	WORD_INFO_ART_INDEF,	/* 不定冠詞 */
	WORD_INFO_ART_DEF,		/* 定冠詞 */
	WORD_INFO_ART_NONE,
};
public enum eWORD_INFO_PHONEME_ID
{
	WORD_INFO_PHONEME_VOWEL,		/* 母音 */
	WORD_INFO_PHONEME_CONSONANT,	/* 子音 */
	WORD_INFO_PHONEME_NONE,
};
public enum eWORD_INFO_STRING
{
	WORD_INFO_STR_SINGULAR,
	WORD_INFO_STR_PLURAL,
	/// <summary>
	/// MAX equals the count of real forms (2), which fits it for sizing arrays; INVALID comes after
	/// it.
	/// </summary>
	WORD_INFO_STR_MAX,
	WORD_INFO_STR_INVALID
};
public enum eWORD_INFO_KAKU_GER
{
	/// <summary>
	/// Order is nominative, genitive, dative, accusative, so anything indexed by this value must
	/// keep that order.
	/// </summary>
	WIK_SYUKAKU,	/*  主格  */ /* NOMINATIVE CASE    */
	WIK_ZOKUKAKU,	/*  属格  */ /* GENITIVE CASE      */
	WIK_YOKAKU,		/*  与格  */ /* DATIVE GERMAN      */
	WIK_TAIKAKU	/*  対格  */ /* ACCUSATIVE GERMAN  */
};
