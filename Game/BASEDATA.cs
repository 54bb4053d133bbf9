/// <summary>
/// Which set of base tables dq_main.LoadBaseDataFile2 loads.
/// </summary>
public enum BASEDATA
{
	TITLE = 0,
	MAIN,
}
