/// <summary>
/// One article of the word-article table (lang_func reads them from text).
/// </summary>
public struct WORD_ARTICLE
{
	public string m_article;
}
