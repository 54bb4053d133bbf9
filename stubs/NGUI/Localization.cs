// Small working replacement for the NGUI library: Localization, the language tables (text assets of "key = value" lines); choosing currentLanguage loads that table.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	private static Localization mInstance;

	/// <summary>The localization object: the one last woken in the scene, else any found, else a new one.</summary>
	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = (Localization)Object.FindObjectOfType(typeof(Localization));
				if (mInstance == null)
				{
					GameObject go = new GameObject("_Localization");
					mInstance = go.AddComponent<Localization>();
				}
			}
			return mInstance;
		}
	}

	/// <summary>The language tables, each named after its language.</summary>
	public TextAsset[] languages = new TextAsset[0];

	private string mLanguage;
	private Dictionary<string, string> mTable = new Dictionary<string, string>();

	private void Awake()
	{
		mInstance = this;
	}

	private void OnDestroy()
	{
		if (mInstance == this) mInstance = null;
	}

	/// <summary>The name of the loaded table; setting a name of one of languages loads it (an unknown name leaves the table as it was).</summary>
	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			if (mLanguage == value) return;
			if (languages == null) return;
			for (int i = 0; i < languages.Length; i++)
			{
				TextAsset asset = languages[i];
				if (asset != null && asset.name == value)
				{
					Load(asset);
					return;
				}
			}
		}
	}

	/// <summary>The text for key in the current language, or the key itself when the table has none.</summary>
	public string Get(string key)
	{
		string val;
		if (key != null && mTable.TryGetValue(key, out val)) return val;
		return key;
	}

	private void Load(TextAsset asset)
	{
		Dictionary<string, string> table = new Dictionary<string, string>();
		string[] lines = (asset.text ?? string.Empty).Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			string line = lines[i].TrimEnd('\r');
			if (line.Length == 0 || line.StartsWith("//")) continue;
			int eq = line.IndexOf('=');
			if (eq <= 0) continue;
			string key = line.Substring(0, eq).Trim();
			string val = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			table[key] = val;
		}
		mTable = table;
		mLanguage = asset.name;
	}
}
