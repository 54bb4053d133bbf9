/*
 * Serves as the synchronous backend. Load fetches a GameObject with Resources.Load immediately and
 * stores it under the path. IsLoaded only checks whether the path is present in the dictionary.
 * Unload drops the stored reference and the entry; RequestLoad asserts.
 */
using Debug = cpp.Debug;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Resources.Loadでロード
/// </summary>
public class NGUIResourceManagerForResource : NGUIResourceManagerBase {
	private Dictionary<string, Resource> resourceDic;
	
	public NGUIResourceManagerForResource()
	{
		resourceDic = new Dictionary<string, Resource> ();
	}

	#region public
	// 非同期のため使えない
	public override void RequestLoad(string path)
	{
		Debug.Assert(false);
	}
	
	//Atlasを外部から（ResidentAssetから）読み込む時に呼ばれる
	//なので、複数ロードは関係ないし、ResidentAssetから呼ばれる時にロード時間を気にしなくて良い時に使う
	public override void Load(string path)
	{
		// A repeat Load of the same path returns without reloading.
		if (resourceDic.ContainsKey (path)) { return; }
		
		Resource res = new Resource ();
		res.resourceFilename = path;
		resourceDic.Add(res.resourceFilename, res);
		
		res.body = Resources.Load ( path, typeof(GameObject) ) as GameObject;
		// When Resources.Load returns null, an error is logged but the entry stays, with a null
		// body.
		if (res.body == null) {
			Debug.LogError ( string.Format ( "Resources.Load Error: {0}", path ) );
		}
		NGUIResourceDebug.Log (string.Format ("UILoad: {0}", path));
	}
	
	public override void Unload(string path)
	{
		// 登録済みであれば破棄
		if (resourceDic.ContainsKey (path)) {
			Resource res = resourceDic[path];
			// Only this reference to the prefab is cleared here; the object itself is not
			// destroyed by this code.
			res.body = null;
			resourceDic.Remove(path);
			
			NGUIResourceDebug.Log(string.Format("UIUnload: {0}", path));
			
			return;
		}

		Debug.AssertMsg(false, "Unload Error: {0}", path);
	}
	
	public override bool IsLoaded(string path)
	{
		return resourceDic.ContainsKey (path);
	}

	public override GameObject GetPrefabResource(string path)
	{
		return GetGUIPrefab(path).body;
	}
	#endregion

	#region private
	private Resource GetGUIPrefab(string filename)
	{
		Resource ret;
		if (resourceDic.ContainsKey (filename)) {
			ret = resourceDic[filename];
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
		public GameObject body;
	}
	#endregion
}
