namespace nsRecordOfBattle
{
	/// <summary>
	/// Scenario bit flags that light the record's completion stars.
	/// </summary>
	public enum StarBit
	{
		// The monster book's star: the flag mons_dic sets once every monster has been defeated.
		STAR_2nd = mons_dic.FLAG_GOSPELRING,
	}
}
