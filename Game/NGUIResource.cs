/*
 * Acts as a singleton front end that reference-counts UI prefab loads by path. It forwards each
 * load to _managerForResource for synchronous Resources loads, or to _manager for asset-bundle
 * requests. _infoDic remembers the load type for each path, so Unload, IsLoaded and
 * GetPrefabResource reach the same manager that did the loading. Only the first load of a path
 * starts real work; later loads just raise the count, and the asset is released when Unload brings
 * the count to zero.
 */
using Debug = cpp.Debug;
using UnityEngine;
using System.Collections.Generic;

public class NGUIResource : MonoBehaviour {
	private const string ROOT_DIR = "NGUI/";

	/***********************
	* public定義
	***********************/
	public static NGUIResource Instance{ get; private set; }

	/***********************
	* private定義
	***********************/
	public NGUIResourceManager _manager;
	public NGUIResourceManagerForResource _managerForResource;
	private Dictionary<string, Info> _infoDic = new Dictionary<string,Info>();
	
	/***********************
	* public関数
	***********************/
	public static string ReplacePath(string path)
	{
		// The comparison is ordinal. For example, "Title/Menu" becomes "NGUI/Title/Menu", while
		// "NGUI/Title" is returned unchanged.
		if (!path.StartsWith(ROOT_DIR, System.StringComparison.Ordinal)) {
			return ROOT_DIR + path;
		}
		return path;
	}
	
	void Awake()
	{
		// Only the first instance to wake may set Instance; a second one asserts before replacing
		// it.
		Debug.Assert(Instance == null);
		
		Instance = this;
	}
	
	public void Load(string path)
	{
		// With no load type given, the type comes from NGUIResidentResource.LoadType.
		Load(NGUIResidentResource.LoadType, path);
	}
	
	public void Load(LoadType loadType, string path)
	{
		switch(loadType) {
		case LoadType.Resource:
			LoadByResource(path);
			break;
		case LoadType.AssetBundle:
			LoadAsync(path);
			break;
		default:
			Debug.AssertMsg(false, "invalid loadType: {0}", loadType);
			break;
		}
	}
	
	void LoadByResource(string path)
	{
		// 登録済みであれば終わる
		if (_infoDic.ContainsKey(path)) {
			// A repeat load only raises the count, even if a different load type is requested; the
			// type recorded by the first load stays.
			_infoDic[path].refCount++;
			return;
		}
		
		AddLoadInfo(path, LoadType.Resource);
		_managerForResource.Load(path);
	}

	void LoadAsync(string path)
	{
		// 登録済みであれば終わる
		if (_infoDic.ContainsKey(path)) {
			_infoDic[path].refCount++;
			return;
		}

		AddLoadInfo(path, LoadType.AssetBundle);
		_manager.RequestLoad(path);
	}

	
	public void Unload(string path)
	{
		if (!_infoDic.ContainsKey(path)) {
			return;
		}
		
		// Entries start at a count of 1. For example, two Loads give 2; the first Unload leaves 1,
		// and the second reaches 0, releases the asset through its manager and removes the entry.
		if (_infoDic[path].refCount >= 1) {
			_infoDic[path].refCount--;
			if (_infoDic[path].refCount <= 0) {
				GetManager(_infoDic[path].loadType).Unload(path);
				_infoDic.Remove(path);
			}
		}
	}
	
	public void UnloadAll()
	{
		// Every entry is released regardless of its count.
		foreach(KeyValuePair<string, NGUIResource.Info> item in _infoDic) {
			string path = item.Key;
			Info info = item.Value;
			GetManager(info.loadType).Unload(path);
		}
		_infoDic.Clear();
	}

	public bool IsExistFile(string path)
	{
		return _infoDic.ContainsKey(path);
	}

	public bool IsLoaded(string path)
	{
		if (_infoDic.ContainsKey(path)) {
			// IsExistFile is true as soon as a load is requested, whereas this asks the manager,
			// which for asset bundles may still be loading.
			return GetManager(_infoDic[path].loadType).IsLoaded(path);
		}
		return false;
	}
	
	public GameObject GetPrefabResource(string path)
	{
		if (_infoDic.ContainsKey(path)) {
			return GetManager(_infoDic[path].loadType).GetPrefabResource(path);
		}
		return null;
	}
	
	/***********************
	* private関数
	***********************/
	void AddLoadInfo(string path, LoadType loadType)
	{
		Info info = new Info();
		info.refCount = 1;
		info.loadType = loadType;
		_infoDic.Add(path, info);
	}
	
	NGUIResourceManagerBase GetManager(LoadType loadType)
	{
		switch(loadType) {
		case LoadType.Resource:
			return _managerForResource;
		case LoadType.AssetBundle:
			return _manager;
		}
		// An unrecognised load type asserts and returns null.
		Debug.Assert(false);
		return null;
	}
	
	
	/***********************
	* enum定義
	***********************/
	public enum LoadType
	{
		Resource = 0,
		AssetBundle = 1,
	}
	
	/***********************
	* class定義
	***********************/
	/// <summary>
	/// オンオフのロード管理クラス
	/// </summary>
	private class Info
	{
		public LoadType loadType;
		public int refCount;
	}
}
