/// <summary>
/// Header of a compiled event script (ScriptCmd.DataConv reads it from the file's first words).
/// </summary>
public class RS_PROG_HEADER
{
	public int mainfunc_off;
	public int prog_top;
	public int prog_table;
	public int prog_num;
	public int mes_adr;
	public int gvar_num;
}
