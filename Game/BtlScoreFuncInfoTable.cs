
/// <summary>
/// Ten script-callable handlers each write one Unity log line naming themselves and return true,
/// and a table type pairs every handler with a fixed integer id from 0 to 9. Each GetConvTable call
/// creates a new handler instance and a new array, wrapping each method in a SCRIPT_EXTFUNC
/// delegate beside its id. No handler reads the stack, argument count, retry value or object it
/// receives.
/// </summary>
public class btlscore_func_info_Code{

	public btlscore_func_info_Code(){
	}
	/// <summary>
	/// Gives every handler's log line the same prefix, e.g. "***** Ext function _BSGET_MAPINFO".
	/// </summary>
	protected void DebugCallLog(string str)
	{
		UnityEngine.Debug.Log("***** Ext function " + str);
	}
	
	/// <summary>
	/// Like each handler below, it leaves retry unchanged and reports success.
	/// </summary>
	public bool _BSGET_PROGRESSFLG(ScriptStack stack,int argc,ref int retry,object obj)
	{
		DebugCallLog("_BSGET_PROGRESSFLG");
		return true;
	}
	
	public bool _BSGET_PERSONAL(ScriptStack stack,int argc,ref int retry,object obj)
	{
		DebugCallLog("_BSGET_PERSONAL");
		return true;
	}
	
	public bool _BSGET_BTLSCORE(ScriptStack stack,int argc,ref int retry,object obj)
	{
		DebugCallLog("_BSGET_BTLSCORE");
		return true;
	}
	
	public bool _BSGET_MAPINFO(ScriptStack stack,int argc,ref int retry,object obj)
	{
		DebugCallLog("_BSGET_MAPINFO");
		return true;
	}
	
	public bool _BSACS_MESID(ScriptStack stack,int argc,ref int retry,object obj)
	{
		DebugCallLog("_BSACS_MESID");
		return true;
	}
	
	public bool _BSACS_SVFLG(ScriptStack stack,int argc,ref int retry,object obj)
	{
		DebugCallLog("_BSACS_SVFLG");
		return true;
	}
	
	public bool _BSACS_ETC(ScriptStack stack,int argc,ref int retry,object obj)
	{
		DebugCallLog("_BSACS_ETC");
		return true;
	}
	
	public bool _BSGET_PROGRESSFLG_CHAP(ScriptStack stack,int argc,ref int retry,object obj)
	{
		DebugCallLog("_BSGET_PROGRESSFLG_CHAP");
		return true;
	}
	
	public bool _BSACS_MES_ETC(ScriptStack stack,int argc,ref int retry,object obj)
	{
		DebugCallLog("_BSACS_MES_ETC");
		return true;
	}
	
	public bool _BSGET_SCENARIO_FLG(ScriptStack stack,int argc,ref int retry,object obj)
	{
		DebugCallLog("_BSGET_SCENARIO_FLG");
		return true;
	}
}


/// <summary>
/// The constants below are the ids that GetConvTable pairs with the handlers.
/// </summary>
public class btlscore_func_info_Table : ScriptFunctionTable
{
	/// <summary>
	/// Ids run 0 to 9 without gaps, in the same order as the array entries, so a new handler needs
	/// a constant, a method and an entry.
	/// </summary>
	public const int BSGET_PROGRESSFLG = 0;
	public const int BSGET_PERSONAL = 1;
	public const int BSGET_BTLSCORE = 2;
	public const int BSGET_MAPINFO = 3;
	public const int BSACS_MESID = 4;
	public const int BSACS_SVFLG = 5;
	public const int BSACS_ETC = 6;
	public const int BSGET_PROGRESSFLG_CHAP = 7;
	public const int BSACS_MES_ETC = 8;
	public const int BSGET_SCENARIO_FLG = 9;
	
	public btlscore_func_info_Table(){
	}
	public override int GetConvTableMax()
	{
		return 0;
	}
	public override FUNCCONVTABLE[] GetConvTable()
	{
		// All ten delegates bind to this one instance.
		btlscore_func_info_Code class_info = new btlscore_func_info_Code();
		FUNCCONVTABLE[] cnv_table = new FUNCCONVTABLE[]
		{
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._BSGET_PROGRESSFLG), BSGET_PROGRESSFLG),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._BSGET_PERSONAL), BSGET_PERSONAL),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._BSGET_BTLSCORE), BSGET_BTLSCORE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._BSGET_MAPINFO), BSGET_MAPINFO),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._BSACS_MESID), BSACS_MESID),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._BSACS_SVFLG), BSACS_SVFLG),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._BSACS_ETC), BSACS_ETC),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._BSGET_PROGRESSFLG_CHAP), BSGET_PROGRESSFLG_CHAP),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._BSACS_MES_ETC), BSACS_MES_ETC),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._BSGET_SCENARIO_FLG), BSGET_SCENARIO_FLG),
		};
		return cnv_table;
	}
}
