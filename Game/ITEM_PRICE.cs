/// <summary>
/// Selects the buy price (zero) or the sell price.
/// </summary>
public enum ITEM_PRICE {
	ITEM_PRICE_BUY,
	ITEM_PRICE_SELL,
};
