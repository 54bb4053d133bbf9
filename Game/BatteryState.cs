/// <summary>
/// バッテリ状態: the state code the battery plugin reports with the level (BatteryInfo.state).
/// State 0 is what BatteryAPI holds before any reading.
/// </summary>
public enum BatteryState
{
	UNKNOWN,
	CHARGING,
}
