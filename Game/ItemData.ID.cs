/// <summary>
/// Item numbers the field buttons look for in the party's belongings.
/// </summary>
public static class ItemData
{
	public static class ID
	{
		// Calls the killer panther (field_use_item, item 301).
		public const int KILLER_PANTHER_FONE = 301;
		// Calls the god bird's soul (field_use_item, item 359).
		public const int SHINCHOU_FONE = 359;
	}
}
