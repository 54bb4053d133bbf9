using System.Collections.Generic;

/// <summary>
/// Cursor records that live while the game screen is up (made at StartupOnGameMain, dropped at
/// ShutdownOnGameMain), one per slot id.
/// </summary>
public class FieldMenuResidentCursorRecordBuffer
{
	private static FieldMenuResidentCursorRecordBuffer instance;

	private Dictionary<int, CursorRecordData> records;

	public static FieldMenuResidentCursorRecordBuffer Get()
	{
		return instance;
	}

	public void CreateBuffer()
	{
		records = new Dictionary<int, CursorRecordData>();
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

	private T GetRecord<T>(int id) where T : CursorRecordData, new()
	{
		CursorRecordData data;
		if (!records.TryGetValue(id, out data) || !(data is T))
		{
			data = new T();
			data.id = id;
			records[id] = data;
		}
		return (T)data;
	}

	public CursorRecordData GetCursorRecordData(int id)
	{
		return GetRecord<CursorRecordData>(id);
	}

	public ToolPartyBagTabedCursorRecordData GetToolPartyBagTabedCursorRecordData(int id)
	{
		return GetRecord<ToolPartyBagTabedCursorRecordData>(id);
	}
}
