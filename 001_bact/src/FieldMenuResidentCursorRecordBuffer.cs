using System.Collections.Generic;

/// <summary>
/// Cursor records that live while the game screen is up (made at StartupOnGameMain, dropped at
/// ShutdownOnGameMain), one per slot id.
/// </summary>
public class FieldMenuResidentCursorRecordBuffer
{
	private static FieldMenuResidentCursorRecordBuffer instance;

	private Dictionary<(System.Type, int), CursorRecordData> records;

	public static FieldMenuResidentCursorRecordBuffer Get()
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

	private T GetRecord<T>(int id) where T : CursorRecordData, new()
	{
		CursorRecordData data;
		// Each record type keeps its own slots.
		if (!records.TryGetValue((typeof(T), id), out data))
		{
			data = new T();
			data.id = id;
			records[(typeof(T), id)] = data;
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
