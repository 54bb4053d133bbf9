public struct IncDecDisplayValueParam {
	public int id;			   // 取得したいアイテムID.
	public int count;			   // アイテム個数.
	public int valuePerOne;	// アイテム１つあたりの値.
	/// <summary>
	/// totalValue equals valuePerOne times count; for example 3 items at 20 each give 60.
	/// </summary>
	public int totalValue;	   // アイテム1つあたりの値×アイテム個数.
}
