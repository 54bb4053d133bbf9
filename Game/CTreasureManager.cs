using System.Collections.Generic;

/// <summary>
/// The treasure list: one line per treasure,
/// "map admin_id save_flag key item_type item_no [item_type item_no ...]" (blank-, tab- or
/// comma-separated; "//" or '#' starts a comment).
/// </summary>
public class CTreasureManager
{
	protected List<CTreasure> mList = new List<CTreasure>();

	public void Load(mgCStack stack, BytePtr buff, int size)
	{
		mList.Clear();
		if (!buff || size <= 0)
		{
			return;
		}
		foreach (string[] f in Conversion.TableFields(Conversion.BufferText(buff, size), '#'))
		{
			if (f.Length < 6)
			{
				continue;
			}
			CTreasure t = new CTreasure();
			t.map_name = f[0];
			t.admin_id = f[1];
			t.save_flag = int.Parse(f[2]);
			t.key = int.Parse(f[3]);
			int n = (f.Length - 4) / 2;
			t.item_type = new int[n];
			t.item_no = new int[n];
			for (int i = 0; i < n; i++)
			{
				t.item_type[i] = int.Parse(f[4 + i * 2]);
				t.item_no[i] = int.Parse(f[5 + i * 2]);
			}
			t.status = CTreasure.STATUS.STATUS_NONE;
			mList.Add(t);
		}
	}

	public CTreasure GetTreasure(string admin_id)
	{
		foreach (CTreasure t in mList)
		{
			if (t.admin_id == admin_id)
			{
				return t;
			}
		}
		return null;
	}

	/// <summary>
	/// Puts the treasures of map into list from start on, at most max of them; returns how many.
	/// </summary>
	public int GetListFromMapname(string map, CTreasure[] list, int start, int max)
	{
		int n = 0;
		foreach (CTreasure t in mList)
		{
			if (n >= max || start + n >= list.Length)
			{
				break;
			}
			if (t.map_name == map)
			{
				list[start + n] = t;
				n++;
			}
		}
		return n;
	}

	/// <summary>
	/// Treasures of the map (its blocks share the first three letters) not yet taken.
	/// </summary>
	public int GetTreasureContentsNum(string map_name)
	{
		string head = (map_name.Length < 3) ? map_name : map_name.Substring(0, 3);
		int n = 0;
		foreach (CTreasure t in mList)
		{
			if (t.map_name.StartsWith(head) && (t.save_flag < 0 || !dq_main.SaveData.Scenario.GetTreasureFlag(t.save_flag)))
			{
				n++;
			}
		}
		return n;
	}

	public void ClearAllTreasureStatus()
	{
		foreach (CTreasure t in mList)
		{
			t.status = CTreasure.STATUS.STATUS_NONE;
		}
	}
}
