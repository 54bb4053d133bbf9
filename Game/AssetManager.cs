using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads the game's asset bundles (from the game's data folder under the streaming assets) and keeps the accessors of
/// those asked to be kept, by path, under the group that was current when they were loaded.
/// </summary>
public class AssetManager
{
	public enum Group
	{
		Default = 0,
		Villager,
	}

	private Dictionary<string, AssetAccessor> accessors = new Dictionary<string, AssetAccessor>();
	private Stack<Group> groupStack = new Stack<Group>();
	private Dictionary<string, Group> pathGroup = new Dictionary<string, Group>();

	// 読み込み中のものがあるか
	public bool isLoading
	{
		get
		{
			foreach (AssetAccessor accessor in accessors.Values)
			{
				if (!accessor.isLoaded && !accessor.isFailed)
				{
					return true;
				}
			}
			return false;
		}
	}

	public Group CurrentGroup
	{
		get { return groupStack.Count > 0 ? groupStack.Peek() : Group.Default; }
	}

	public void PushGroup(Group group)
	{
		groupStack.Push(group);
	}

	public void PopGroup()
	{
		if (groupStack.Count > 0)
		{
			groupStack.Pop();
		}
	}

	public AssetAccessor LoadDataAsync(string path, bool keep = true)
	{
		return Load(path, false, keep);
	}

	public AssetAccessor LoadSceneAsync(string path, bool keep = true)
	{
		return Load(path, true, keep);
	}

	/// <summary>
	/// The kept accessor of path, or null when it was not loaded (or not kept).
	/// </summary>
	public AssetAccessor GetAssetAccessor(string path)
	{
		AssetAccessor accessor;
		return accessors.TryGetValue(path, out accessor) ? accessor : null;
	}

	private AssetAccessor Load(string path, bool isScene, bool keep)
	{
		AssetAccessor accessor;
		if (accessors.TryGetValue(path, out accessor) && accessor.isLoaded)
		{
			return accessor;
		}
		// Under the game's data folder, where the files are (PathManager.GetDataStandAlonePath).
		string file = Path.IsPathRooted(path) ? path : Path.Combine(Application.streamingAssetsPath, "Data", path);
		accessor = new AssetAccessor(file, isScene);
		if (keep)
		{
			accessors[path] = accessor;
			pathGroup[path] = CurrentGroup;
		}
		return accessor;
	}

	// 解放された (読み込み済みでなくなった) ものを忘れる
	public void Update()
	{
		List<string> released = new List<string>();
		foreach (KeyValuePair<string, AssetAccessor> pair in accessors)
		{
			if (!pair.Value.isLoaded)
			{
				released.Add(pair.Key);
			}
		}
		foreach (string path in released)
		{
			accessors.Remove(path);
			pathGroup.Remove(path);
		}
	}
}
