/// <summary>Debug data a shown command and its targets may carry (made only in the debug mode of VIS_COMMAND).</summary>
public class BTLDBG_DATAINFO : CppClass
{
}
