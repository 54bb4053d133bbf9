/// <summary>
/// List entry holding an item count; Create builds one and runs Init, which zeroes item_num after
/// the base Init.
/// </summary>
public class AlchemyPotBagItemData : ListDataOne
{
	public int item_num;

	public override void Init()
	{
		base.Init();
		this.item_num = 0;
	}

	public override void DebugDump()
	{
	}

	public static AlchemyPotBagItemData Create()
	{
		AlchemyPotBagItemData alchemyPotBagItemData = new AlchemyPotBagItemData();
		alchemyPotBagItemData.Init();
		return alchemyPotBagItemData;
	}
}
