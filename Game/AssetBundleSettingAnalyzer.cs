using System.Collections.Generic;
using System.IO;

/// <summary>
/// Decides which game files come from asset bundles: a file "x" is one when a setting file
/// "x.absetting" lies beside it. It loads such bundles and tells when loads are still running.
/// </summary>
public class AssetBundleSettingAnalyzer
{
	public const string SETTING_EXT = ".absetting";

	private Dictionary<string, AssetAccessor>	loaded = new Dictionary<string, AssetAccessor>();
	private List<AssetAccessor>					pending = new List<AssetAccessor>();

	public static bool IsExistSettingFile(string full_name)
	{
		return !string.IsNullOrEmpty(full_name) && File.Exists(full_name + SETTING_EXT);
	}

	/// <summary>
	/// Starts the bundle load of fullpath (once); preload keeps it for later use. False when there
	/// is no setting for it.
	/// </summary>
	public bool LoadAsync(string fullpath, bool preload)
	{
		if (!IsExistSettingFile(fullpath)) {
			return false;
		}
		if (loaded.ContainsKey(fullpath)) {
			return true;
		}
		AssetAccessor acc = new AssetAccessor(null, false);
		acc.path = fullpath;
		loaded[fullpath] = acc;
		pending.Add(acc);
		return true;
	}

	/// <summary>
	/// Reads the next waiting bundle; true while some are still waiting.
	/// </summary>
	public bool IsLoadBusy()
	{
		if (pending.Count > 0) {
			pending[0].Load();
			pending.RemoveAt(0);
		}
		return pending.Count > 0;
	}

	public AssetAccessor GetAccessor(string fullpath)
	{
		AssetAccessor acc;
		return loaded.TryGetValue(fullpath, out acc) ? acc : null;
	}
}
