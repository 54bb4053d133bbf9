using System.Collections.Generic;

/// <summary>
/// Cursor records that live while the game screen is up (made at StartupOnGameMain, dropped at
/// ShutdownOnGameMain), one per slot id; the records are kept and looked up as the field menu's
/// own buffer does.
/// </summary>
public class FieldMenuResidentCursorRecordBuffer : FieldMenuCursorRecordBuffer
{
	private static FieldMenuResidentCursorRecordBuffer instance;

	public static new FieldMenuResidentCursorRecordBuffer Get()
	{
		return instance;
	}

	public void CreateBuffer()
	{
		records = new Dictionary<(System.Type, int), CursorRecordData>();
		instance = this;
	}

	public void DestroyBuffer()
	{
		if (records != null)
		{
			records.Clear();
		}
	}

	public void Dispose()
	{
		records = null;
		if (instance == this)
		{
			instance = null;
		}
	}
}
