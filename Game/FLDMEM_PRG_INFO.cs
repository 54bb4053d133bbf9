/// <summary>
/// One progress entry of a field block (PRG): the progress value checked and the pack it loads.
/// </summary>
public class FLDMEM_PRG_INFO : CppClass
{
	public short sv_chk_vol;
	public string packname;
}
