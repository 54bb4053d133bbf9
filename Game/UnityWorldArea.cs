/*
 * Implements iUnityMap for a world area as a MonoBehaviour under the map root. LoadStart requests
 * a resource bundle and a scene bundle, and LoadUpdate moves state to Loaded once both finish.
 * StartInstance opens the scene additively. DoneInstance moves the instanced scene's root children
 * under this object and unloads the scene. InitWorld wraps the object in a UnityWorldMapPiece,
 * which Draw and PostUpdate drive each frame. managerDelete releases both accessors and destroys
 * the object.
 */
using Debug = cpp.Debug;
using UnityEngine;

/// <summary>
/// ゲームオブジェクト全体を別シーンで作成し、シーンの破棄は行わないクラス.
/// マップのインスタンス生成シーンはワールドメインではマップ読み込み前に破棄され、
/// ワールドマップロード時１フレームだけ破棄したマップをインスタンシングシーン上にダブります。
/// </summary>
public class UnityWorldArea : MonoBehaviour, iUnityMap {
	
	//プロパティ
	public UnityMapType mapType { get; private set; }
	public FIELD_AREA worldID { get; private set; }
	public string mapName { get; private set; }
	public UnityMapLoadState state { get; private set; }

	AssetAccessor resourceAccessor;
	AssetAccessor accessor;

	//実体
	UnityWorldMapPiece piece;

	/// <summary>
	///	生成.
	/// </summary>
	public static UnityWorldArea CreateObject(FIELD_AREA world_id, Transform parent) {
		// This name serves as both the GameObject name and mapName; NotifyInstance matches it
		// against the source name and StartInstance loads it as a level. Example: an id of value 2
		// outside SHIP and BIRD gives "world02".
		string objname;
		switch (world_id) {
		case FIELD_AREA.SHIP:
			objname = "wm03";
			break;
		case FIELD_AREA.BIRD:
			objname = "wm04";
			break;
		default:
			objname = "world" + ((int)world_id).ToString("D2");
			break;
		}


		
		GameObject gameObj = new GameObject(objname);
		gameObj.transform.parent = parent;
		
		UnityWorldArea obj = gameObj.AddComponent<UnityWorldArea>();
		obj.worldID = world_id;
		obj.mapName = objname;
		return obj;
	}

	/// <summary>
	/// 構築が終わっている
	/// </summary>
	public bool IsBuilt {
		get {
			return this.state == UnityMapLoadState.Done;
		}
	}

	/// <summary>
	/// ビルド
	/// </summary>
	public void Init(int id) {
		//何もしない.
	}

	public void InitBlock(FLD_BLOCK_DATA fb) {
		//何もしない.
	}

	/// <summary>
	/// 今は何もしない.
	/// </summary>
	public void RegistPlaceTree() {
		//使われていない.
	}
	
	/// <summary>
	/// 木のLODオーバーライド
	/// </summary>
	public void SetTreeForceLOD(int index = -1) {
		//何もしない.
	}

	/// <summary>
	/// マップのロード開始
	/// </summary>
	public void LoadStart() {
		this.Reset();
		this.mapType = UnityMapType.World;
		string name = null;
		if (this.worldID == FIELD_AREA.L) {
			name = "world02";	//とりあえず、Sの地形を使う
		} else {
			name = this.mapName;
		}
		// The resource bundle path ends in "res.unity3d". The scene bundle always uses mapName, so
		// for L only the resources differ.
		string path = dq_fieldmap.GetFieldRootDir(MAPBG.MAPBG_NONE) + name + "res.unity3d";
		this.resourceAccessor = App.assetManager.LoadDataAsync(path);
		
		path = dq_fieldmap.GetFieldRootDir(MAPBG.MAPBG_NONE) + this.mapName + ".unity3d";
		this.accessor = App.assetManager.LoadSceneAsync(path);

		this.state = UnityMapLoadState.Loading;
	}
	
	/// <summary>
	/// 破棄
	/// </summary>
	private void Reset() {
		//ロード中
		AssetAccessor.Dispose(ref this.resourceAccessor);
		// Disposing both accessors clears any earlier load before a new one starts.
		AssetAccessor.Dispose(ref this.accessor);
		this.state = UnityMapLoadState.None;
	}

	//======================================================================
	// NewMapManagerのプロパティ系
	//======================================================================
	/// <summary>
	/// シーンへのインスタンス化
	/// </summary>
	public void StartInstance() {

		// Precondition: both bundles have finished, as LoadUpdate reports through Loaded.
		Debug.Assert(this.state == UnityMapLoadState.Loaded);


		//あとは子オブジェクトをルートの子に追加するだけ。

		//先にインスタンスだけされたシーンを開く
		Application.LoadLevelAdditive(this.mapName);
		
		this.state = UnityMapLoadState.StartInstance;
	}
	
	/// <summary>
	/// インスタンス化処理が終わったか.
	/// </summary>
	public bool CanDoneInstance() {
		//遅延対象なし
		return true;
	}

	/// <summary>
	/// シーンのインスタンスの作成
	/// </summary>
	public void DoneInstance(MapSource source, bool destroy) {
		// The state becomes Done even when destroy is true. That lets managerDelete pass its
		// assertion right afterwards.
		Debug.AssertMsg(this.state == UnityMapLoadState.StartInstance, "area done err. " + this.state);

		this.state = UnityMapLoadState.Done;

		//削除の場合は何もしない。
		if (destroy) return;

		//ゲームオブジェクトを移動
		for(int i = source.transform.childCount - 1; i>= 0; i--) {
			// Iterates backwards because reparenting removes each child from source and shifts the
			// remaining indices.
			source.transform.GetChild(i).parent = this.transform;
		}
		
		//シーンの破棄
		AssetAccessor.UnloadScene(this.accessor);
	}

	/// <summary>
	/// 構築が終わっている前提
	/// </summary>
	public void InitWorld(Vector3 pos) {
		// The piece is created only once, and it builds its material list from every renderer now
		// under this object.
		Debug.Assert(this.IsBuilt);

		if (this.piece == null) {
			this.piece = new UnityWorldMapPiece();
			this.piece.Init(this.GetTransform());
		}
	}

	/// <summary>
	/// 削除
	/// </summary>
	public void managerDelete() {

		//ロード中、インスタンス化中は削除できない
		Debug.AssertMsg(this.state != UnityMapLoadState.StartInstance, "missing delete map.");

		if (this.piece != null) {
			this.piece.OnDestroyObject();
			this.piece = null;
		}

		AssetAccessor.Dispose(ref this.resourceAccessor);
		AssetAccessor.Dispose(ref this.accessor);
		UnityEngine.Object.Destroy(this.gameObject);
	}


	/// <summary>
	/// ロード中の処理
	/// </summary>
	public void LoadUpdate() {
		// Only Loading does any work; every other state waits for outside calls.
		switch (this.state) {
		case UnityMapLoadState.None:
			//なし
			break;
		
		case UnityMapLoadState.Loading:
			//各アクセサがロード終わっていたら、ステータスを切り替える
			if (this.resourceAccessor != null && !this.resourceAccessor.isLoaded) {
				break;
			}
			if (!this.accessor.isLoaded) {
				break;
			}	
			// UnityMapManager.LoadUpdate sees this state and calls StartInstance.
			this.state = UnityMapLoadState.Loaded;	
			break;
		
		case UnityMapLoadState.Loaded:
			//系は何も処理しない
			break;
		
		case UnityMapLoadState.StartInstance:
			//インスタンシング中は何もしない
			break;
		
		case UnityMapLoadState.Done:
			//マップをインスタンシング完了した状態、各オブジェクトクラスからの呼びだしなので何もしない
			break;
		}
	}

	/// <summary>
	/// 稼動中マップのアップデート
	/// </summary>
	public void PostUpdate() {
		// Sets the piece's renderer enabled state from the draw flag that Draw set this frame.
		Debug.Assert(this.state == UnityMapLoadState.Done);

		//===VL===
		if (this.piece != null) {
			this.piece.DrawUpdate();
		}
	}

	/// <summary>
	/// 描画.
	/// </summary>
	public void Draw(CMapParts[] mapparts, int num) {
		if (this.piece != null) {
			// Each call reads the current light info and passes it to the piece, which is then
			// marked for drawing at full alpha.
			mgCDrawManager draw_man = mglib.mgGetDrawManager();
			mgLightInfo light_info = draw_man.GetLightInfo();
			
			mgLightInfo.UnityLightColor color = light_info.GetUnityLightColor();
			
			this.piece.SetLightColor(color);
			
			this.piece.Draw();
		}
	}

	/// <summary>
	/// ギミックオブジェクトのアタッチ
	/// </summary>
	public void AddAndAttachParts(CMapParts mapparts) {
		//何もしない
	}

	//プロパティ
	public Transform GetTransform() {
		return this.transform;
	}


}
