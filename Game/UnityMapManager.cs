/*
 * Tracks each map through three lists and a single build slot. UnityMapCreate puts a new map in
 * loadList. LoadUpdate advances every loading map and moves at most one Loaded map per call into
 * buildingMap to start its instancing. NotifyInstance then moves that map into updateList once its
 * scene has been instanced. A map deleted while building waits in removeList and is destroyed only
 * when its instancing notification arrives. The world area map is held apart in unityWorldLoad and
 * unityWorld. PostUpdate runs the registered Updaters, the world area, the running maps and the
 * active switches in that order.
 */
using Debug = cpp.Debug;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// マネージャー
/// </summary>
public class UnityMapManager {

	/// <summary>
	/// アクティブを設定するためのクラス.
	/// Uinyエンジン内部の処理を軽減する為に用る.
	/// </summary>
	public class ActiveSwitcher {
		/// <summary>
		/// Target object; PostUpdate skips it once Unity reports it destroyed.
		/// </summary>
		public GameObject game_object;
		/// <summary>
		/// Requested state for this frame; PostUpdate applies it and then sets it back to false, so
		/// an owner must set it to true every frame to keep the object active.
		/// </summary>
		public bool active;
	}

	/// <summary>
	/// ルートTransform
	/// </summary>
	public Transform mapRoot { get; private set; }
	
	/// <summary>
	/// 現在、構築中のマップ
	/// </summary>
	iUnityMap buildingMap;
	
	/// <summary>
	/// マップロード状態
	/// </summary>
	List<iUnityMap> loadList = new List<iUnityMap>();
	
	/// <summary>
	/// 稼動中マップ
	/// </summary>
	List<iUnityMap> updateList = new List<iUnityMap>();
	
	/// <summary>
	/// 削除中のマップ.
	/// </summary>
	List<iUnityMap> removeList = new List<iUnityMap>();
	
	/// <summary>
	/// アクティブ切り替えリスト.
	/// </summary>
	LinkedList<ActiveSwitcher> activeSwitchList = new LinkedList<ActiveSwitcher>();

	/// <summary>
	/// Unityの機能をラップしたアップデート
	/// </summary>
	public class Updater {
		/// <summary>
		/// Called from PostUpdate, ahead of the world area and every running map.
		/// </summary>
		public virtual void Update() {}
		/// <summary>
		/// Called from OnLateUpdate.
		/// </summary>
		public virtual void LateUpdate() {}
	}

	/// <summary>
	/// マネージャー内のアップデートリスト
	/// </summary>
	LinkedList<Updater> updaterList = new LinkedList<Updater>();

	public UnityMapManager() {
	}

	/// <summary>
	/// 初期化処理
	/// <remarks>メモリーの確保だけで処理負荷は非常に低い作りのはずです.</remarks>
	/// </summary>
	public void Init() {
		// The lists are emptied without calling managerDelete, so any maps still held here are
		// simply dropped from tracking.
		this.loadList.Clear();
		this.updateList.Clear();
		this.removeList.Clear();
		// TrimExcess releases the spare capacity of each list's backing array.
		this.loadList.TrimExcess();
		this.updateList.TrimExcess();
		this.removeList.TrimExcess();
		this.buildingMap = null;
		this.unityWorldLoad = null;
		this.unityWorld = null;

		// A new "Map" root is created on every call and becomes the parent passed to maps and the
		// world area.
		GameObject parent = new GameObject("Map");
		this.mapRoot = parent.transform;
	}
	
	/// <summary>
	/// 終了処理
	/// </summary>
	public IEnumerator Exit() {
		// DeleteAll can park the building map in removeList; the single yield gives one frame for
		// its instancing notification before the root is destroyed, but the coroutine does not
		// wait for the list to empty.
		this.DeleteAll();
		if (this.removeList.Count > 0) {
			yield return null;
		}
		// Unity's bool conversion also treats an already destroyed Transform as false.
		if (this.mapRoot) {
			GameObject.Destroy(this.mapRoot.gameObject);
		}
		this.mapRoot = null;
	}
	
	//====================================================================
	// ロード系
	//====================================================================
	/// <summary>
	/// ロード中のアップデート.
	/// </summary>
	public void LoadUpdate() {
		
		//===VL===
		if (unityWorldLoad != null) {
			// The world area starts instancing as soon as it reports Loaded, regardless of
			// buildingMap. StartInstance moves its state off Loaded, so this fires only once.
			unityWorldLoad.LoadUpdate();
			if (unityWorldLoad.state == UnityMapLoadState.Loaded) {
				unityWorldLoad.StartInstance();
			}
		}
		
		//排他なし
		foreach (iUnityMap umap in this.loadList) {
			// Every queued map advances its loading on each call, even while another map is
			// building.
			umap.LoadUpdate();
		}

		//排他あり
		if (this.buildingMap == null) {
			// Only one map instances at a time. The first Loaded map in list order leaves loadList
			// for the build slot. Example: with [A Loading, B Loaded, C Loaded], B is built and C
			// waits until NotifyInstance or Delete clears buildingMap.
			for (int i = 0; i < this.loadList.Count; i++) {
				if (this.loadList[i].state == UnityMapLoadState.Loaded) {
					this.buildingMap = this.loadList[i];
					this.loadList.RemoveAt(i);
					this.buildingMap.StartInstance();
					break;
				}
			}
		}
	}

	/// <summary>
	/// アップデート
	/// </summary>
	public void PostUpdate() {
		
		//===VL===
		//マップのアップデートより先に処理する
		foreach (Updater updater in this.updaterList) {
			// Light color setters registered by map pieces use this pass to reset animated tints
			// to white.
			updater.Update();
		}

		//===VL===
		if (unityWorld) {
			// unityWorld is a MonoBehaviour, so this check also fails once its GameObject has been
			// destroyed.
			unityWorld.PostUpdate();
			// Horizon visibility is applied only while a world area is active, and this consumes
			// the request set by DrawHorizonModel.
			UpdateHorizonModel();
		}

		//マップアップデート
		foreach (iUnityMap umap in this.updateList) {
			umap.PostUpdate();
		}

		//アクティブ切り替え
		foreach (ActiveSwitcher item in this.activeSwitchList) {
			GameObject go = item.game_object;
			if (go) {
				go.SetActive(item.active);
			}
			item.active = false;
		}
	}
	
	/// <summary>
	/// マップのロード開始
	/// </summary>
	/// <returns> </returns>
	/// <param name="loadinfo">Loadinfo.</param>
	/// <param name="bg">If set to <c>true</c> bg.</param>
	public iUnityMap MapLoad(SCN_LOADMAP_INFO2 loadinfo, bool loadbg) {
		// Maps are keyed by path plus file name. A repeat request for a map that is loading,
		// building or running returns that instance instead of loading again.
		string mapname = loadinfo.file_info.path + loadinfo.file_info.fname;
		iUnityMap umap = this.UnityMapSearch(mapname);
		
		if (umap == null) {
			// New maps enter loadList as the concrete UnityMap, which starts its own loading.
			umap = this.UnityMapCreate(mapname);
			((UnityMap)umap).LoadMap(loadinfo);
		}
		return umap;
	}
	
	/// <summary>
	/// Uses the same lookup as MapLoad, but a newly created map loads as a block map and receives
	/// loadbg.
	/// </summary>
	public iUnityMap MapBlock_Load(SCN_LOADMAP_INFO2 loadinfo, bool loadbg) {
		
		string mapname = loadinfo.file_info.path + loadinfo.file_info.fname;
		iUnityMap umap = this.UnityMapSearch(mapname);
		if (umap == null) {
			umap = this.UnityMapCreate(mapname);
			((UnityMap)umap).LoadBlockMap(loadinfo, loadbg);
		}
		
		return umap;
	}
	
	
	/// <summary>
	/// マップインスタンシング開始。
	/// </summary>
	/// <returns>Unityシーンへのインスタンス化が完了したか.</returns>
	/// <param name="scenename">シーン名.</param>
	public bool NotifyInstance(MapSource source) {
		
		//===VL===
		if (source.IsWorldArea()) {
			// World area sources are handled entirely by WorldAreaNotifyInstance and are always
			// reported as done.
			this.WorldAreaNotifyInstance(source);
			return true;
		}

		//マップがロード中か判定
		if (this.buildingMap != null && this.buildingMap.mapName == source.name) {

			//遅延描画判定
			if (!this.buildingMap.CanDoneInstance()) {
				// A false result means instancing is still deferred. buildingMap is left as it is,
				// so a later call with the same source can complete it.
				return false;
			}

			//描画リストに追加
			this.updateList.Add(this.buildingMap);
			
			//マップ生成処理実行
			this.buildingMap.DoneInstance(source, false);
			// Clearing the slot lets the next LoadUpdate pick the following Loaded map.
			this.buildingMap = null;

		} else {

			//ロード済みの削除対象をDestroy
			for (int i = this.removeList.Count - 1; i >= 0; i--) {
				
				// A map that was deleted while building is finished with destroy=true and then
				// deleted. The scan runs backwards so RemoveAt leaves the remaining indices valid.
				iUnityMap umap = this.removeList[i];
				if (umap.mapName == source.name) {

					//遅延描画判定
					if (!umap.CanDoneInstance()) {
						// Same deferral as for the building map; the map stays in removeList.
						return false;
					}

					//削除マップのインスタンス生成
					umap.DoneInstance(source, true);
					umap.managerDelete();
					this.removeList.RemoveAt(i);
					break;
				}
			}
		}
		
		// A source that matches no tracked map is still reported as done.
		return true;
	}
	

	/// <summary>
	/// マップの削除.
	/// インスタンスを作った後に呼ばれます。
	/// </summary>
	public void Delete(iUnityMap umap) {
		
		//===VL===
		if (umap == null) {
			return;
		}
		
		// The map in the build slot has already started instancing, so it is parked in removeList
		// until NotifyInstance sees its source.
		if (this.buildingMap == umap) {

			//ビルド中モデルのため削除リストに追加
			this.removeList.Add(umap);
			this.buildingMap = null;

		} else {

			//インスタンス生成済みのモデルのため即削除
			this.updateList.Remove(umap);
			this.loadList.Remove(umap);
			umap.managerDelete();
		}

	}

	/// <summary>
	/// 登録したマップをすべて削除
	/// </summary>
	public void DeleteAll() {
		// Maps in loadList and updateList are deleted at once; only the building map is deferred,
		// through removeList.
		foreach (iUnityMap umap in this.loadList) {
			umap.managerDelete();
		}
		this.loadList.Clear();
		this.loadList.TrimExcess();

		foreach (iUnityMap umap in this.updateList) {
			umap.managerDelete();
		}
		this.updateList.Clear();
		this.updateList.TrimExcess();

		if (this.buildingMap != null) {
			this.removeList.Add(this.buildingMap);
			this.buildingMap = null;
		}
		
		//===VL===
		this.WorldAreaDelete();
	}

	/// <summary>
	/// マップの生成
	/// </summary>
	/// <returns>生成したマップ</returns>
	private UnityMap UnityMapCreate(string mapname) {
		// The map is parented under mapRoot and queued so that LoadUpdate will advance it.
		UnityMap map = UnityMap.CreateObject(mapname, this.mapRoot);
		this.loadList.Add(map);
		return map;
	}

	/// <summary>
	/// Searches running maps first, then the build slot, then loading maps. removeList and the
	/// world area are not searched, so a name pending removal is loaded again as a new instance.
	/// </summary>
	private iUnityMap UnityMapSearch(string mapname) {
		
		//稼動マップ
		for (int i = 0; i < this.updateList.Count; i++) {
			if (this.updateList[i].mapName == mapname) {
				return this.updateList[i];
			}
		}
		
		//構築中
		if (buildingMap != null && buildingMap.mapName == mapname) {
			return buildingMap;
		}
		
		//ロード中
		for (int i = 0; i < this.loadList.Count; i++) {
			if (this.loadList[i].mapName == mapname) {
				return this.loadList[i];
			}
		}
		
		return null;
	}
	
	//====================================================================
	// マップごとの処理系
	//====================================================================
	
	//木のLODオーバーライド
	public void SetTreeForceLOD(int index = -1) {
		// Only running maps receive the LOD override; the default index is -1.
		foreach (iUnityMap umap in this.updateList) {
			umap.SetTreeForceLOD(index);
		}
	}
	

	//===============================================================================================
	// ワールドエリア系
	//   ワールドエリアは特殊マップ.常時ロード、エリアを移動しても絶対に破棄されない.
	//===============================================================================================
	
	/// <summary>
	/// 破棄されない特殊マップ
	/// </summary>
	UnityWorldArea unityWorld = null;	//描画、更新中
	/// <summary>
	/// Each slot holds at most one world area; WorldAreaLoad asserts that both are empty.
	/// </summary>
	UnityWorldArea unityWorldLoad = null;	//ロード、インスタンス生成中

	/// <summary>
	/// ワールドエリアマップのロード開始
	/// </summary>
	/// <returns>作成されたワールドエリアマップのインタフェース.</returns>
	/// <param name="worldarea_id">ワールドエリアID</param>
	public iUnityMap WorldAreaLoad(FIELD_AREA worldarea_id) {
		
		// Only one world area may exist, so WorldAreaDelete must run before another load.
		Debug.Assert(this.unityWorld == null);
		Debug.Assert(this.unityWorldLoad == null);
		
		UnityWorldArea wm = UnityWorldArea.CreateObject(worldarea_id, this.mapRoot);
		// Loading begins at once. LoadUpdate then advances it and starts its instancing when it
		// reaches Loaded.
		wm.LoadStart();
		this.unityWorldLoad = wm;

		return wm;
	}

	/// <summary>
	/// フィールドオブジェクトの生成.
	/// </summary>
	/// <param name="fixobj">フィールドオブジェクトの情報リスト.</param>
	/// <param name="fixobj_num">フィールドオブジェクトの個数</param>
	public void WorldAreaBuildFixObj(field_sub.FLD_FIXOBJ_INFO[] fixobj, int fixobj_num) {
	}

	/// <summary>
	/// ワールドエリアのマップのインスタンシング完了
	/// </summary>
	public void WorldAreaNotifyInstance(MapSource source) {
		
		//ロード中リストで判定
		if (this.unityWorldLoad != null && this.unityWorldLoad.mapName == source.name) {
			// The area moves from the load slot to the active slot before DoneInstance reparents
			// the scene objects into it.
			this.unityWorld = this.unityWorldLoad;
			this.unityWorldLoad = null;
			this.unityWorld.DoneInstance(source, false);
			
		} else {
			//削除対象のマップをDestroy
			for (int i = this.removeList.Count - 1; i >= 0; i--) {
				// A world area deleted mid-instancing was parked here by WorldAreaDelete. It is
				// finished with destroy=true, which sets it to Done so managerDelete's assertion
				// holds.
				iUnityMap umap = this.removeList[i];
				if (umap.mapName == source.name) {
					//シーン破棄
					umap.DoneInstance(source, true);
					umap.managerDelete();
					this.removeList.RemoveAt(i);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// ワールドエリアのマップを破棄
	/// </summary>
	public void WorldAreaDelete() {
		
		// Unity's bool checks also treat destroyed components as absent.
		if (this.unityWorld) {
			this.unityWorld.managerDelete();
			this.unityWorld = null;
		}
		if (this.unityWorldLoad) {
			// An area that has already opened its scene cannot be deleted yet, because
			// managerDelete asserts against StartInstance, so it waits in removeList. In any other
			// state it is deleted immediately.
			if (this.unityWorldLoad.state == UnityMapLoadState.StartInstance) {
				this.removeList.Add(this.unityWorldLoad);
				this.unityWorldLoad = null;
				
			} else {
				this.unityWorldLoad.managerDelete();
				this.unityWorldLoad = null;
			}
		}
		
		//===VL===
		this.DeleteHorizonModel();
	}

	/// <summary>
	/// アクティブを切り替えるクラスの登録
	/// </summary>
	public void AddActiveSwitcher(ActiveSwitcher switcher) {
		// A null switcher is ignored. Adding the same switcher twice creates two entries, and
		// RemoveActiveSwitcher removes only the first.
		if (switcher == null) {
			return;
		}
		this.activeSwitchList.AddLast(switcher);
	}

	/// <summary>
	/// アクティブを切り替えるクラスの削除
	/// </summary>
	public void RemoveActiveSwitcher(ActiveSwitcher switcher) {
		if (switcher == null) {
			return;
		}
		this.activeSwitchList.Remove(switcher);		
	}

	/// <summary>
	/// 一つでもアクティブなマップがあるか.
	/// </summary>
	public bool IsActive() {

		// Returns true at the first running map whose IsActive is true, and false when updateList
		// is empty.
		foreach (iUnityMap umap in this.updateList) {
			UnityMap map = umap as UnityMap;
			if (map.IsActive()) {
				return true;
			}
		}
		return false;
	}



	/// <summary>
	/// アップデーターを追加する
	/// </summary>
	public void AddUpdater(Updater updater) {
		if (updater == null) {
			// A null updater trips an assertion and is then ignored.
			Debug.AssertMsg(false, "updater is null");
			return;
		}
		this.updaterList.AddLast(updater);
	}

	/// <summary>
	/// アップデーターを削除する
	/// </summary>
	public void RemoveUpdater(Updater updater) {
		if (updater == null) {
			Debug.AssertMsg(false, "updater is null");
			return;
		}
		this.updaterList.Remove(updater);
	}

	/// <summary>
	/// x端末:オブジェクトをステージに配置して使用するため drawではなくLateUpadate
	/// ここに持ってきました。
	/// </summary>
	public void OnLateUpdate() {
		
		// Each registered Updater's LateUpdate runs in registration order.
		foreach (Updater updater in this.updaterList) {
			updater.LateUpdate();
		}
	}

	//===================================================================
	// エリア地平線のモデル
	//===================================================================
	/// <summary>
	/// 地平線用のモデル
	/// </summary>
	GameObject horizonGameObject;

	/// <summary>
	/// ロード用のアセットアクセサ
	/// </summary>
	AssetAccessor horizonAssetAccessor ;
	
	/// <summary>
	/// 地平線が表示中か.
	/// </summary>
	bool bHorizonDraw = false;

	/// <summary>
	/// Loads the horizon model only while none exists. It polls the async asset once per frame,
	/// instantiates the asset's main object and parents it to mapRoot.
	/// </summary>
	public IEnumerator LoadHorizonModel() {
		if (this.horizonGameObject == null) {
			this.horizonAssetAccessor = 
				App.assetManager.LoadDataAsync("map/wm3/sky_sea0.unity3d");
	
			while (!this.horizonAssetAccessor.isLoaded) { yield return 0; }
	
			this.horizonGameObject = GameObject.Instantiate(this.horizonAssetAccessor.getMainObject)as GameObject;
	
			if(App.unityMain.mapManager.mapRoot != null)
			this.horizonGameObject.transform.parent =this.mapRoot;
		}
	}

	public void DeleteHorizonModel() {
		// Destroys the instance and releases the accessor, so a later LoadHorizonModel loads it
		// again.
		if (this.horizonGameObject == null) {
			return;
		}
		GameObject.Destroy(this.horizonGameObject);
		this.horizonGameObject = null;
		AssetAccessor.Dispose(ref this.horizonAssetAccessor);
		this.horizonAssetAccessor = null;
	}

	/// <summary>
	/// Positions the model and requests that it be shown for this frame only; UpdateHorizonModel
	/// consumes the request.
	/// </summary>
	public void DrawHorizonModel(dqCScene scene, Vector3 pos) {
		if (this.horizonGameObject == null) {
			return;
		}
		this.horizonGameObject.transform.localPosition = pos;
		this.bHorizonDraw = true;
	}

	/// <summary>
	/// Shows the model only when DrawHorizonModel was called since the last update, and calls
	/// SetActive only when the state changes. Example: a Draw on frame 1 and none on frame 2 leaves
	/// it active on frame 1 and inactive on frame 2.
	/// </summary>
	public void UpdateHorizonModel() {
		if (this.horizonGameObject == null) {
			return;
		}
		bool isActive = this.horizonGameObject.activeSelf;
		if (isActive != this.bHorizonDraw) {
			this.horizonGameObject.SetActive(this.bHorizonDraw);
		}
		this.bHorizonDraw = false;
	}
}
