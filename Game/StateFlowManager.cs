/// <summary>
/// Ids of the screens' flows; a screen's id also keys its cursor record in
/// FieldMenuCursorRecordBuffer (the record-of-battle lists share id 44).
/// </summary>
public static class StateFlowManager
{
	public enum StateMode
	{
		RECORD_OF_BATTLE = 44,
	}
}
