/*
 * Builds location strings for data and asset bundles. By default these are jar:file URLs into the
 * assets folder inside the application's data path. When DebugDefs.ASSET_ADDRESS is non-empty,
 * asset lookups use HTTP and that address instead.
 */
using System;
using UnityEngine;

public static class PathManager 
{
	public static string GetPrefixPath()
	{
		string basePath = string.Empty;
		basePath = "jar:file://";

		return basePath;
	}

	public static string GetAssetPrefixPath()
	{
		if( IsAssetHttpDownload()) {
			return "http://";
		}
		return GetPrefixPath();
	}

	public static string GetDataCommonPath()
	{
		// "!/" addresses an entry inside the archive at dataPath.
		string s = Application.dataPath+"!/assets/Data/";
		return s;
	}

	public static string GetDataStandAlonePath()
	{
		if( IsAssetHttpDownload()) {
			return DebugDefs.ASSET_ADDRESS + "/";
		}
		string s = Application.dataPath+"!/assets/Data/";
		return s;
	}

	public static string GetStreamingAssetsPath()
	{
		string s = Application.dataPath+"!/assets/";

		return s;
	}

	public static string GetDataPS2Path()
	{
		return GetDataCommonPath();
	}

	public static string[] GetRelativePathSeparator()
	{
		string[] path = new string[1]{"assets/Data/"};

		return path;
	}

	public static bool IsExist(string path)
	{
		bool bRet = false;
		// path is appended to the jar:file prefix alone, so it should begin with the archive
		// location, e.g. from GetDataCommonPath.
		string p = GetPrefixPath() + path;

		WWW www = new WWW(p);
		if(www != null) {
			while( !www.isDone);

			bRet = (www.error == null);
			www.Dispose();
		}
	
		return bRet;
	}

	public static bool IsExistAsset(string path)
	{
		if( IsAssetHttpDownload()) {
			return debugIsExistsAssetBundle(path);
		}
		return debugIsExistsAssetBundle(path);
	}

	/// <summary>
	/// No bundle is actually checked: the listed files always report false, and any other path
	/// reports true.
	/// </summary>
	static bool debugIsExistsAssetBundle(string path)
	{
		// 不安定化の原因になるので、保存しない特定ファイル
		if(path.IndexOf("blur") >= 0) {
			return false;
		}

		if(path.IndexOf("chara/dead.unity3d") >= 0) {
			return false;
		}
		if(path.IndexOf("chara/battle_ika_oti.unity3d") >= 0) {
			return false;
		}
		
		if(path.IndexOf("effect/renkin_bowan.unity3d") >= 0) {
			return false;
		}
		if(path.IndexOf("effect/renkin_kotokoto.unity3d") >= 0) {
			return false;
		}
		
		if(path.IndexOf("effect/maho_ageru_bl.unity3d") >= 0) {
			return false;
		}
		
		return true;
	}

	static bool IsAssetHttpDownload()
	{
		// An empty or null address means assets are read from the local archive.
		return ! string.IsNullOrEmpty( DebugDefs.ASSET_ADDRESS);
	}
}
