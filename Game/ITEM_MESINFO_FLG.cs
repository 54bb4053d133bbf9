/// <summary>
/// One replacement description, used when its progress and chapter condition holds.
/// </summary>
public class ITEM_MESINFO_FLG : CppClass
{
    public short progress;

    public short chapter;

    public string comment;
}
