/*
 * Loads a text table of per-character values, one row per line keyed by the text before the first
 * colon, and returns single values by key and TYPE column. SettingTable makes a new dictionary and
 * fills it through LoadFileSync, and GetTable only finds rows after that has run.
 */
using System.Collections.Generic;
using UnityEngine;
public class CharacterAttribute
{
    /// <summary>
    /// Values are column indexes into a stored row; CHR_MAX and XLS_MAX share the value 2 with
    /// SHADOW_NODE, so GetTable reads the same column for all three.
    /// </summary>
    public enum TYPE
    {
        TOP_NODE = 0,
        SOUND = 1,
        CHR_MAX = 2,
        SHADOW_NODE = 2,
        SHADOW_SIZE = 3,
        MAX = 4,
        XLS_MAX = 2,
    }
	Dictionary<string,string[]> mTable; //キャラの各値を格納するテーブル

    public CharacterAttribute()
	{
	}
    /// <summary>
    /// A line with exactly one colon has an empty third field. Any exception, such as a repeated
    /// key (Dictionary.Add throws), aborts the whole load and returns false, keeping the rows
    /// already added.
    /// </summary>
    bool LoadFileSync(string filepath)
    {
        try
        {
            string text = System.IO.File.ReadAllText(PathManager.GetDataCommonPath() + filepath);
            string[] buf = new string[] { "\n" };
            string[] items = text.Split(buf, System.StringSplitOptions.None);

            buf = new string[] { ":" };
            string[] commaBuf = new string[] { "," };
            string[] element;
            string[] files;
            string[] attr;
            foreach (string t in items)
            {
                element = t.Split(buf, System.StringSplitOptions.None);
                // Lines with no colon, including empty ones, are skipped; anything after a third
                // field is ignored.
                if (element != null && element.Length >= 2)
                {
                    //1番目の要素を','で分割
                    files = element[1].Split(commaBuf, System.StringSplitOptions.None);
                    if (files.Length == 1)
                    {
                        //分割が1つだったら、2つに分割する
                        string str = files[0];
                        files = new string[2];
                        for (int i = 0; i < files.Length; i++)
                        {
                            files[i] = (i == 0 ? str : string.Empty);
                        }
                    }
                    //2番目の要素を','で分割
                    attr = (element.Length > 2 ? element[2] : string.Empty).Split(commaBuf, System.StringSplitOptions.None);
                    if (attr.Length == 1)
                    {
                        //分割が1つだったら、2つに分割する
                        string str = attr[0];
                        attr = new string[2];
                        for (int i = 0; i < attr.Length; i++)
                        {
                            attr[i] = (i == 0 ? str : string.Empty);
                        }
                    }
                    // A row is the comma-split second field followed by the comma-split third
                    // field, each padded to two entries: "hero:a.prefab:x,y" stores hero as
                    // ["a.prefab", "", "x", "y"]. Three values in the second field shift every
                    // later column right by one.
                    string[] table = new string[files.Length + attr.Length];
                    files.CopyTo(table, 0);
                    attr.CopyTo(table, 0 + files.Length);
                    mTable.Add(element[0], table);
                }
            }
        }
        catch (System.Exception)
        {
            return false;
        }
        return true;
	}

	public bool SettingTable(string filepath)
    {
        mTable = new Dictionary<string, string[]>();

		bool isSuccess = LoadFileSync(filepath);

		if(isSuccess == false)
		{
			return false;
		}

		return true;
	}
	public string GetTable(string key,TYPE type)
	{
		int t = (int)type;
		if(mTable == null)
		{
			return null;
		}
		string[] table;
		bool bKey = mTable.TryGetValue(key, out table);
		if(bKey == false)
		{
			return string.Empty;
		}
		if(table == null)
		{
			return null;
		}
		// With the row above, SHADOW_SIZE (3) gives "y" and MAX (4) gives null; an unknown key
		// gives an empty string instead, so null and empty mean different things to callers.
		if(t >= table.Length || t < 0)
		{
			return null;
		}
		return table[t];
	}

}
