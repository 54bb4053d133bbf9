/*
 * Shows a full-screen background sprite through a dedicated menu background camera, as a singleton
 * reached through static members. Awake registers the instance. The Start coroutine waits for the
 * default and party-talk prefabs to load, then runs the first Prepare, which builds the sprite.
 * DispStart rebuilds the sprite, either from a prefab's atlas or from an atlas and rect handed
 * over earlier with SetAtlasInfo, and then shows the panel. DispEnd hides the panel, restores the
 * camera settings and drops the atlas. On every LateUpdate the background can follow another
 * transform's x and y.
 */
using UnityEngine;
using System.Collections;

public class BackGroundUI : GUIDelayWindow
{
	public const string DEFAULT_PREFAB_PATH				= "NGUI/Texture/BackGround/outside_screen";
	// パーティチャットだけは規定処理でないのでそのための定数
	public const string PARTYTALK_PREFAB_PATH			= "NGUI/Texture/BackGround/friend_screen";

	private UIAtlas _atlas;
	private UISprite _sprite;

	// 背景表示用カメラ
	private Camera _camera;

	// パネル
	public UIPanel _panel;

	private bool _prepareEnd;
	private Rect _outer;

	private static BackGroundUI _instance;
	private Transform backGroundUITransform;
	private Transform _backGroundUITransformSync;
	private bool _moveSyncFlg;



	/// <summary>
	/// この関数を呼ぶとスプライトの表示を開始する
	/// </summary>
	public static void	DispStart(bool isDefault = true, string prefabPath = DEFAULT_PREFAB_PATH)
	{			
		// Instance must already exist, and Prepare rebuilds the sprite before the panel is
		// activated. With isDefault false, SetAtlasInfo has to be called first, because DispEnd
		// clears the atlas.
		Instance.Prepare(isDefault, prefabPath);
		Instance._panel.gameObject.SetActive(true);
	}

	/// <summary>
	/// この関数を呼ぶとスプライトの表示を終了する
	/// </summary>
	public static void	DispEnd()
	{
		Instance._panel.gameObject.SetActive(false);
		Instance.SetDefaultCameraParamater();
		Instance._atlas = null;
	}

	public static BackGroundUI Instance
	{
		get { return BackGroundUI._instance; }
		private set { BackGroundUI._instance = value; }
	}

	public static Transform BackGroundUITransformSync
	{
		get { return Instance._backGroundUITransformSync; }
		set { Instance._backGroundUITransformSync = value; }
	}

	public static bool MoveSyncFlg
	{
		get { return Instance._moveSyncFlg; }
		set { Instance._moveSyncFlg = value; }
	}

	protected override void Awake()
	{
		base.Awake();

		Instance = this;
		UIDebug.Log("BackGroundUI.Awake()");
	}

	protected override IEnumerator Start()
	{
		UIDebug.Log("BackGroundUI.Start()");

		// デフォルト画像、パーティチャット画像を読み込み、終了するまで待つ.
		NGUIResource.Instance.Load(DEFAULT_PREFAB_PATH);
		NGUIResource.Instance.Load(PARTYTALK_PREFAB_PATH);
		// yield return 0 resumes on the next frame, so these loops poll once per frame; Prepare
		// runs only after both prefabs report loaded.
		while (!NGUIResource.Instance.IsLoaded(DEFAULT_PREFAB_PATH)) {
			yield return 0;
		}
		while (!NGUIResource.Instance.IsLoaded(PARTYTALK_PREFAB_PATH)) {
			yield return 0;
		}
		Prepare(true);
	}

	protected override void OnDestroyInner()
	{
		UIDebug.Log("BackGroundUI.OnDestroyInner()");

		Instance = null;
		base.OnDestroyInner();
	}

	protected override void	LateUpdateInner()
	{
		MoveSync();
	}

	private void Prepare(bool isDefault, string prefabPath = DEFAULT_PREFAB_PATH)
	{
		// The camera and this object's transform are captured on the first call only; later calls
		// just rebuild the sprite.
		if (!_prepareEnd) {
			// NGUIのシーンに配置されているカメラを使用する
			_camera = App.cameraManager.menuBgCamera;
			backGroundUITransform = gameObject.transform;
			_backGroundUITransformSync = null;

			_prepareEnd = true;
		}

		if (isDefault) {
			GenerateDefaultSprite(prefabPath);
		} else {
			GenerateSpecifiedSprite();
		}
	}

	public static bool IsPrepareEnd()
	{
		if (Instance == null) {
			return false;
		}
		return Instance._prepareEnd;
	}

	public static void MoveSync()
	{
		if (!IsPrepareEnd())
			return;

		// Copies x and y from the followed transform but keeps this object's own z. For example,
		// followed at (10, -20, 5) with own z 3 gives (10, -20, 3). Nothing happens until Prepare
		// has run, the flag is on and a transform is set.
		if (Instance._moveSyncFlg && Instance._backGroundUITransformSync != null) {
			Vector3 newLocalPos = Instance._backGroundUITransformSync.localPosition;
			newLocalPos.z = Instance.backGroundUITransform.localPosition.z;
			Instance.backGroundUITransform.localPosition = newLocalPos;
		}
	}

	public static void ResetLocalPosition()
	{
		if (IsPrepareEnd()) {
			Instance.backGroundUITransform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// Stores the atlas and a copy of the rect (Rect is a struct) for the next
	/// GenerateSpecifiedSprite; GenerateDefaultSprite later overwrites both.
	/// </summary>
	public void SetAtlasInfo(UIAtlas atlas, ref Rect outer)
	{
		_atlas = atlas;
		_outer = outer;
	}

	public void GenerateDefaultSprite(string prefabPath)
	{
		GameObject prefab = NGUIResource.Instance.GetPrefabResource(prefabPath);
		_atlas = prefab.GetComponent<UIAtlas>();
		Debug.Assert(_atlas != null);

		const float SCREEN_WIDTH  = 640.0f;
		const float SCREEN_HEIGHT = 1136.0f;

		_outer = new Rect(0.0f, 0.0f, SCREEN_WIDTH, SCREEN_HEIGHT);
		GenerateSprite(_atlas, ref _outer, null);
	}

	public void GenerateSpecifiedSprite()
	{
		Debug.Assert(_atlas != null);
		GenerateSprite(_atlas, ref _outer, null);
	}

	public void GenerateSprite(UIAtlas atlas, ref Rect outer, string spriteName)
	{
		const float SCREEN_WIDTH  = 640.0f;
		const float SCREEN_HEIGHT = 1136.0f;

		// Only one sprite exists at a time: the previous sprite's GameObject is destroyed before a
		// new one is added.
		if (_sprite != null) {
			NGUITools.Destroy(_sprite.gameObject);
			_sprite = null;
		}

		// UISpriteを作成
		_sprite = NGUITools.AddSprite ( gameObject, atlas, spriteName );
		_sprite.sprite.outer = outer;
		_sprite.MakePixelPerfect ();

		// 調査：AddWidgetで生成するとその時に作っているローカルスケールを適用してくれない
		//		 おっきすると四角くなっちゃう
        var scale  = _sprite.transform.localScale;
        // Set after MakePixelPerfect so that the fixed 640 x 1136 scale replaces whatever size it
        // chose; z is kept.
        scale.x = SCREEN_WIDTH;
        scale.y = SCREEN_HEIGHT;
        _sprite.transform.localScale = scale;

		SetDefaultCameraParamater();
	}

	private void SetDefaultCameraParamater()
	{
		// Clears depth only and renders only layer 19, so the background draws without wiping the
		// colour other cameras already drew.
		_camera.clearFlags	= CameraClearFlags.Depth;
		_camera.cullingMask	= 1 << 19;
	}

	public void SetSolidColor(Color color)
	{
		// A culling mask of 0 renders no objects, so the camera shows only the solid colour until
		// DispEnd or the next sprite build restores the default settings.
		_camera.clearFlags		= CameraClearFlags.SolidColor;
		_camera.backgroundColor = color;
		_camera.cullingMask		= 0;
	}
}
