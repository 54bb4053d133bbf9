/// <summary>
/// Holds an item's description text and its type, plus replacement texts that depend on scenario
/// progress.
/// </summary>
public class ITEM_MESINFO : CppClass
{
    public short item_no;

    public sbyte type;

    public sbyte flag_mesdata_num;

    public string comment;

    public ITEM_MESINFO_FLG[] flag_mesdata;
}
