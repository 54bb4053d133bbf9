/// <summary>
/// Type tag of a ScriptStackData value.
/// </summary>
public enum SCRIPT_DATA_TYPE
{
	TYPE_NONE = 0,
	TYPE_INT,
	TYPE_FLOAT,
	TYPE_STR,
	TYPE_PTR,
}
