/*
 * Serves as the asset-bundle backend. RequestLoad starts an asynchronous load of the path plus
 * ".unity3d" through App.assetManager and keeps the accessor under the path. IsLoaded reports the
 * accessor's isLoaded flag, and GetPrefabResource, which expects the load to be finished, caches
 * the main object as a GameObject. Unload disposes the accessor and removes the path; Load is not
 * supported here.
 */
using Debug = cpp.Debug;
using UnityEngine;
using System.Collections.Generic;

public class NGUIResourceManager : NGUIResourceManagerBase {
	private Dictionary<string, Resource> resourceDic;

	public NGUIResourceManager()
	{
		resourceDic = new Dictionary<string, Resource> ();
	}
	
	#region public 
	public override void RequestLoad(string path)
	{
		// A duplicate request is ignored; counting repeat loads is done by NGUIResource.
		if (resourceDic.ContainsKey(path)) { return; }
		
		Resource res = new Resource ();
		res.resourceFilename = path;
		// The entry is added before the load starts, so IsExist and IsLoaded see the path
		// immediately.
		resourceDic.Add(res.resourceFilename, res);
		
		resourceDic[path].asset = App.assetManager.LoadDataAsync(path + ".unity3d", false);
		Debug.AssertMsg(resourceDic[path].asset != null, string.Format("LoadError {0}", path));

		NGUIResourceDebug.Log (string.Format ("UILoad: {0}", path));
	}

	public override void Load(string path)
	{
		// This backend only loads asynchronously, so a synchronous Load just asserts.
		Debug.Assert (false);
	}

	public override void Unload(string path)
	{
		// 登録済みであれば破棄
		if (resourceDic.ContainsKey (path)) {
			if (DebugDefs.UI_LOAD_LOG_OUT) {
				UIDebug.StartTimeMeasure ();
			}
			AssetAccessor.Dispose(ref resourceDic[path].asset);
			resourceDic.Remove(path);
			if (DebugDefs.UI_LOAD_LOG_OUT) {
				UIDebug.EndTimeMeasure("UIUnload: " + path);
			}
			

			return;
		}

		// Reached only for a path that was never requested or has already been unloaded.
		Debug.AssertMsg (false, "Unload Error: {0}", path);
	}

	public override bool IsLoaded(string path)
	{
		bool ret = false;
		Resource res;
		if (resourceDic.ContainsKey (path)) {
			res = resourceDic[path];
			ret = res.asset.isLoaded;
		}
		return ret;
	}

	public override GameObject GetPrefabResource(string path)
	{
		// GetGUIPrefab returns null for a path that is not registered.
		Resource resource = GetGUIPrefab (path);
		Debug.AssertMsg(resource != null, string.Format("not loaded: {0}", path));
		return resource.body;
	}
	#endregion

	#region private
	private Resource GetGUIPrefab(string filename)
	{
		Resource ret;
		
		if (resourceDic.ContainsKey (filename)) {
			ret = resourceDic[filename];

			Debug.AssertMsg (ret.asset != null, "GetGUIPrefab error {0}", filename);
			Debug.AssertMsg (ret.asset.isLoaded, "GetGUIPrefab error {0}", filename);
			Debug.AssertMsg (ret.asset.getMainObject != null, "GetGUIPrefab error {0}", filename);

			// The cast result is stored in body on every call; the field comment explains why it
			// is kept.
			ret.body = ret.asset.getMainObject as GameObject;
			Debug.AssertMsg (ret.body != null, "GetGUIPrefab error {0}", filename);
			return ret;
		}
		return null;
	}

	//Res名で存在を調べる場合
	public bool IsExist(string filename)
	{
		bool ret = false;
		
		if (resourceDic.ContainsKey (filename)) {
			ret = true;
		}
		return ret;
	}
	#endregion

	#region private class
	private class Resource
	{
		public string resourceFilename;
		public AssetAccessor asset;
		public GameObject body; //GetGUIPrefabが呼ばれる度にasset.getMainObject as UnityEngine.GameObjectでキャストすると時間がかかる為保持する
	}
	#endregion
}
