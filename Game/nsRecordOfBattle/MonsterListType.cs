namespace nsRecordOfBattle
{
	/// <summary>
	/// Monster list kinds. The lineage list is built with LINEAGE as its page count: its 14
	/// lineages fill exactly one page of 14.
	/// </summary>
	public enum MonsterListType
	{
		LINEAGE = 1,
	}
}
