/// <summary>
/// Navigation display enums. In eNaviStatus, NONE at zero shifts BALLOON and NAVI up by one.
/// </summary>
public enum eNaviStatus
{
	NONE = 0,
	BALLOON,
	NAVI
};

public enum eNaviType
{
	BALLOON = 0,
	NAVI
};
