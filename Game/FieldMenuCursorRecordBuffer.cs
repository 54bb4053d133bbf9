using System.Collections.Generic;

/// <summary>
/// Cursor positions the field menu's lists keep between openings, one record per slot id; a slot
/// is made on first use with the record type its list asks for.
/// </summary>
public class FieldMenuCursorRecordBuffer
{
	private static FieldMenuCursorRecordBuffer instance;

	protected Dictionary<(System.Type, int), CursorRecordData> records = new Dictionary<(System.Type, int), CursorRecordData>();

	public static FieldMenuCursorRecordBuffer Get()
	{
		if (instance == null)
		{
			instance = new FieldMenuCursorRecordBuffer();
		}
		return instance;
	}

	protected T GetRecord<T>(int id) where T : CursorRecordData, new()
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

	public RecordOfBattleItemListCursorRecordData GetRecordOfBattleItemListCursorRecordData(int id)
	{
		return GetRecord<RecordOfBattleItemListCursorRecordData>(id);
	}

	public RecordOfBattleMonsterListCursorRecordData GetRecordOfBattleMonsterListCursorRecordData(int id)
	{
		return GetRecord<RecordOfBattleMonsterListCursorRecordData>(id);
	}
}
