/*
 * Builds small NGUI icon objects for gold, coin, volume and network from prefabs loaded through
 * NGUIResource. Both arrays are indexed by the Type value, so each enum member's position must
 * match its entry in each array. Callers Load, poll IsLoadEnd until true, Create and Destroy
 * icons, then Unload.
 */
using UnityEngine;

public static class IconFontManager
{
	public enum Type{
		Gold,
		Coin,
		Volume,
		Network,
	}

	/// <summary>
	/// Gold and Coin use the same prefab path; only the sprite name set here tells them apart.
	/// </summary>
	private static readonly string[] SPRITE_NAME = {
		"_localize_Gcoin",
		"_localize_Scoin",
		"_sound",
		"_iconLoula",
	};

	private static readonly string[] RESOURCE_PATH = {
		"NGUI/Common/GUnit_single",
		"NGUI/Common/GUnit_single",
		"NGUI/Common/Sound_single",
		"NGUI/Common/Communication_single",
	};

	public static void Load()
	{
		foreach( string path in RESOURCE_PATH){
			NGUIResource.Instance.Load( path);
		}
	}

	public static bool IsLoadEnd()
	{
		foreach( string path in RESOURCE_PATH){
			if( !NGUIResource.Instance.IsLoaded(path)) { return false; }
		}

		return true;
	}

	public static void Unload()
	{
		foreach( string path in RESOURCE_PATH){
			NGUIResource.Instance.Unload( path);
		}
	}

	public static GameObject Create( Type type, GameObject root, Vector2 ofs, bool adjustOriginPos)
	{
		GameObject gobj = GUIUtility.CreatePrefabUI( root, RESOURCE_PATH[(int)type] );
		UISprite sprite = gobj.GetComponentInChildren<UISprite>();
		Debug.Assert( sprite != null);

		sprite.spriteName = GetSpriteName(type);

		if( adjustOriginPos){
			// Shifts by half the sprite's local scale, so a 40x20 scale moves the offset by
			// (20,10).
			ofs += new Vector2( sprite.transform.localScale.x / 2f, sprite.transform.localScale.y / 2f);
		}
		gobj.transform.localPosition = new Vector3( ofs.x, ofs.y);
		return gobj;
	}

	public static void Destroy( GameObject gobj)
	{
		GameObject.Destroy( gobj);
	}

	public static string GetSpriteName( Type type)
	{
		return SPRITE_NAME[(int)type];
	}
}
