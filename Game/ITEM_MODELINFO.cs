/// <summary>
/// Maps an item number to its field model and up to two battle models.
/// </summary>
public class ITEM_MODELINFO : CppClass
{
    public short item_no;

    public string model;

    public string[] model_battle = new string[2];
}
