/*
 * Creates one NGUI sprite under this object at Start. The atlas is set in the Inspector or loaded
 * from a resource path, and the sprite is built either by hand or with NGUITools, as chosen by
 * _means.
 */
using UnityEngine;

public class GenerateSpriteTest : MonoBehaviour
{
	public Means _means;
	public UIAtlas _atlas = null;
	private UISprite _sprite = null;
	private string _atlasPath = "NGUI/Texture/GUIMap/navi_c01 Atlas";
	private string _spriteName = "c01_navi0";

	public enum Means
	{
		SetAtlasByInspector,
		UseLoadAtlas_Manual,
		UseLoadAtlas_NGUITools,
	}
	
	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
		switch (_means)
		{
		case Means.SetAtlasByInspector:
			ManualGenerate();
			break;
		case Means.UseLoadAtlas_Manual:
			LoadAtlas(_atlasPath);
			ManualGenerate();
			break;
		case Means.UseLoadAtlas_NGUITools:
			LoadAtlas(_atlasPath);
			NGUIGenerate();
			break;
		}
	}

	private void ManualGenerate()
	{
		GameObject g = new GameObject();
		// 親オブジェクトの serializeDepth を取得する実装になってないと親で作るの危ない
		g.transform.parent = this.gameObject.transform;
		_sprite = g.AddComponent<UISprite>();
		_sprite.atlas = _atlas;
		_sprite.spriteName = _spriteName;
		// Resizes the sprite to its pixel size in the atlas.
		_sprite.MakePixelPerfect();
	}

	private void NGUIGenerate()
	{
		_sprite = NGUITools.AddSprite(this.gameObject, _atlas, _spriteName);
		_sprite.MakePixelPerfect();
	}

	private void LoadAtlas(string atlasPath)
	{
		NGUIResource resource = NGUIResource.Instance;
		resource.Load(atlasPath);
		GameObject prefab = resource.GetPrefabResource(atlasPath);
		// Replaces any atlas set in the Inspector with the one on the loaded prefab.
		_atlas = prefab.GetComponent<UIAtlas>();
	}
}
