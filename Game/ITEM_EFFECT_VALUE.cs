/// <summary>
/// Holds an item's six effect values, the largest of the first four, and a type code.
/// </summary>
public class ITEM_EFFECT_VALUE
{
    public int type;

    public int max_type;

    public int max_vol;

    public int[] value = new int[6];
}
