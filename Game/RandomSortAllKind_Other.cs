/// <summary>
/// Sort choices of the alchemy pot's bag-sort question, passed to ItemUtility.HUKURO_SEIRI_EXE as
/// HUKURO_SEIRI keys: the left choice sorts by kind, the centre one by name.
/// </summary>
public static class RandomSortAllKind_Other
{
	public enum ID_4I
	{
		ID_ALL = HUKURO_SEIRI.HUKURO_SEIRI_CATEGORY,
		ID_MATERIAL = HUKURO_SEIRI.HUKURO_SEIRI_NAME,
	}
}
