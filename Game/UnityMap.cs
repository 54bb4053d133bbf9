/*
 * Wraps one map scene loaded from an asset bundle and moves it through a state sequence. LoadMap
 * or LoadBlockMap starts the asset load, LoadUpdate polls it to Loaded, StartInstance adds the
 * scene additively, and CanDoneInstance reports when that has finished. DoneInstance then moves
 * the scene content under this object and marks it Done. Each frame, Draw raises a flag and pushes
 * the current light colour to tree and grass pieces. PostUpdate keeps the object active only if
 * Draw ran since the previous PostUpdate, and forwards updates to parts, trees and grass.
 */
using Debug = cpp.Debug;
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// UnityMap
/// </summary>
public class UnityMap : MonoBehaviour,iUnityMap
{


	/// mapの作成。
	/// transformは親を引数に指定できます
	public static UnityMap	CreateObject( string map_name, Transform parent )
	{
		GameObject	sObj = new GameObject( map_name );

		// A null parent leaves the new map object at the scene root.
		sObj.transform.parent = parent;
		
		UnityMap	map = sObj.AddComponent<UnityMap>();
		return map;
	}

	/// ロード完了判定
	public bool			IsBuilt { get{ return state == UnityMapLoadState.Done; } }
	public UnityMapType mapType { get; private set; }
	public int mapID { get; private set; }
	public string mapName { get; private set; }
	/// <summary>
	/// Assertions gate the order of calls on this state: StartInstance needs Loaded, DoneInstance
	/// needs StartInstance, and Init and InitBlock need Done.
	/// </summary>
	public UnityMapLoadState state { get; private set; }


	#region load

	/// load load load
	public void			LoadStart()
	{
	}

	public void LoadMap(SCN_LOADMAP_INFO2 loadinfo)
	{

		Reset();

		mapName = loadinfo.map_name;
		mapType = loadinfo.unityMapType;
		// Stays -1 until Init or InitBlock supplies the id after the map is built.
		mapID = -1;
		this.isLoadBG = false;

		string path;
		dq_mapinfo.GetMapPath(out path, mapName);
		mapPath = path;
		string		file_suf = string.Empty;
		// Adds an "x" suffix only when the active field world is RETHISIA_URA and the path
		// contains "b01f"; e.g. .../b01f loads .../b01fx.unity3d.
		if (dq_fieldmap.GetFieldActiveWorldID() == FIELD_AREA.RETHISIA_URA && mapPath.IndexOf("b01f") >= 0)
		{
			file_suf = "x";
		}
		// The returned accessor is polled by LoadUpdate and released by Reset or managerDelete.
		accessor = App.assetManager.LoadSceneAsync(mapPath + file_suf + ".unity3d", false);
		state = UnityMapLoadState.Loading;
	}

	public void LoadBlockMap(SCN_LOADMAP_INFO2 loadinfo, bool loadbg)
	{
		Reset();

		mapName = loadinfo.map_name;
		mapType = loadinfo.unityMapType;
		mapID = -1;
		this.isLoadBG = loadbg;

		MAP_FILE_INFO	finfo = loadinfo.file_info;
		mapPath = finfo.path+mapName;

		string		file_suf = string.Empty;
		// The first matching directory marker, checked in this order, picks the suffix; e.g.
		// .../wm3/abc loads .../wm3/abc_s.unity3d, and a path with no marker gets none.
		if( mapPath.IndexOf("/f01/") >= 0 )
		{
			file_suf = "_f";
		}
		else if( mapPath.IndexOf("/wm3/") >= 0 )
		{
			file_suf = "_s";
		}
		else if( mapPath.IndexOf("/wm4/") >= 0 )
		{
			file_suf = "_b";
		}

		accessor = App.assetManager.LoadSceneAsync( mapPath+file_suf+".unity3d", false );
		state = UnityMapLoadState.Loading;
	}

	/// <summary>
	/// Releases any earlier asset handle and async operation so one map object can be loaded again;
	/// both load methods call it first.
	/// </summary>
	void Reset()
	{
		AssetAccessor.Dispose( ref accessor );
		buildAsync = null;
		state = UnityMapLoadState.None;
	}

	
	/// start load process
	/// begin instantiate
	public void			StartInstance()
	{
		Debug.Assert( this.state == UnityMapLoadState.Loaded );
	
		// isLoadBG, set true only through LoadBlockMap, selects an asynchronous load that
		// CanDoneInstance polls; otherwise the scene is added within this call and buildAsync
		// stays null.
		if( isLoadBG )
		{
			buildAsync = Application.LoadLevelAdditiveAsync( mapName );
		}
		else
		{
			Application.LoadLevelAdditive( mapName );
		}
		
		state = UnityMapLoadState.StartInstance;
	}
	
	
	/// decision mid-process
	public bool			CanDoneInstance()
	{
		if( this.buildAsync == null )
			return true;

		return buildAsync.isDone;
	}
	
	
	/// instantiate process
	public void			DoneInstance( MapSource source, bool destroy )
	{
		Debug.AssertMsg( this.state == UnityMapLoadState.StartInstance, "map done err. " + base.name + " " + state.ToString() );
		
		if( buildAsync != null )
		{
			Debug.AssertMsg( buildAsync.isDone, "non done. " + base.name );
		}
		
		
		this.state = UnityMapLoadState.Done;
		
		// With destroy set, the map is still marked Done but takes none of the source's children
		// and skips the scene unload below.
		if( destroy )
		{
			return;
		}
		
		// Runs from the last child down because reparenting removes the child from source, which
		// would shift indices in a forward loop.
		for( int i = source.transform.childCount-1; i >= 0; i-- )
		{
			source.GetComponent<Transform>().GetChild( i ).parent = base.transform;
		}


		// The scene asset is unloaded only after its objects have been moved under this map.
		AssetAccessor.UnloadScene(accessor);
	}

	/// block map initialization
	public void Init(int map_id)
	{
		Debug.Assert(this.IsBuilt);

		mapID = map_id;
	}

	public void InitBlock(FLD_BLOCK_DATA fb)
	{
		Debug.Assert(this.IsBuilt);

		mapID = fb.GetMapID();
		fieldBlock = fb;
	}

	/// 世界地図
	public void InitWorld(Vector3 pos)
	{
	}

	#endregion


	#region delete
	/// manager delete
	public void managerDelete()
	{
		// Must not run mid-instantiation. Each part, tree and grass piece gets OnDestroyObject
		// before its list is dropped; then the asset handle is released and the GameObject
		// destroyed.
		Debug.AssertMsg( this.state != UnityMapLoadState.StartInstance, "missing delete map." );
		
		if( partsList != null )
		{
			foreach( UnityMapParts parts in partsList )
			{
				if( parts != null )
				{
					parts.OnDestroyObject();
				}
			}
			
			
			partsList.Clear();
			partsList.TrimExcess();
			partsList = null;
		}
		
		if( treeList != null )
		{
			foreach( UnityMapTreePiece tree in treeList )
			{
				if( tree != null )
				{
					tree.OnDestroyObject();
				}
			}
			
			
			treeList.Clear();
			treeList.TrimExcess();
			treeList = null;
		}

		if (grassList != null)
		{
			foreach (var grass in grassList)
			{
				if (grass != null)
				{
					grass.OnDestroyObject();
				}
			}

			grassList.Clear();
			grassList.TrimExcess();
			grassList = null;
		}

		AssetAccessor.Dispose(ref accessor);
		Object.Destroy(gameObject);
		// Unity destroys the object at the end of the frame, so this component can still record
		// the Destroy state here.
		this.state = UnityMapLoadState.Destroy;
	}
	#endregion


	/// draw
	public void Draw(CMapParts[] mapparts, int num)
	{
		// 描画フラグたてて下で伝搬
		isDrawMap = true;
		
		
		
		// はじめてのパーツ時は生成が必要
		if( partsList == null )
		{
			// Parts are built only on the first Draw; after that, partsList is reused and
			// AddAndAttachParts is the way to extend it.
			CreateAndAttachParts(mapparts, num);
		}
		
		
		
		// The light colour is fetched once per Draw and applied to each tree and grass piece
		// before its Draw.
		mgCDrawManager dmn = mglib.mgGetDrawManager();
		var		light = dmn.GetLightInfo();
		var		light_data = light.GetUnityLightColor();
		
		if (treeList != null)
		{
			for (int i=0; i<treeList.Count; i++)
			{
				if (treeList[i] != null)
				{
					treeList[i].SetLightColor(light_data);
					treeList[i].Draw ();
				}
			}
		}
		if (grassList != null)
		{
			for (int i = 0; i < grassList.Count; i++)
			{
				if (grassList[i] != null)
				{
					grassList[i].SetLightColor(light_data);
					grassList[i].Draw();
				}
			}
		}
	}

	void SetActive(bool active)
	{
		GameObject	gObj = gameObject;
		// Toggles only when the state differs, so the per-frame call from PostUpdate does not
		// re-set an unchanged state.
		if(gObj.activeSelf != active)
		{
			gObj.SetActive(active);
		}
	}

	public bool IsActive()
	{
		GameObject	gObj = this.gameObject;
		return gObj.activeSelf;
	}
	
	#region parts

	// required all rebuild
	void	CreateAndAttachParts( CMapParts[] mapparts, int num )
	{
		// Replaces any existing list; num entries of mapparts are read, so num must not exceed its
		// length.
		partsList = new List<UnityMapParts>();
		
		for (int i=0; i<num; i++)
		{
			AddAndAttachParts(mapparts[i]);
		}
	}


	public void AddAndAttachParts(CMapParts mapparts)
	{
		if (partsList == null)
		{
			partsList = new List<UnityMapParts>();
		}

		CMapParts mp = mapparts;
		// Each part is matched to a direct child of this map by name; an unmatched part is logged
		// and gets no tree or grass pieces.
		Transform trns = transform.FindChild(mp.GetName());
		if (trns)
		{
			UnityMapParts obj = new UnityMapParts();
			partsList.Add(obj);
			obj.Init(trns, mp);

			AddPlacePiece(mapparts.FuncPointMngr, trns);
		}
		else
		{
			DebugDefs.MapLog("Parts : \"" + mp.GetName() + "\" : " + (bool)trns + "\n");
		}
	
	}

	void	AddPlacePiece(CFuncPointMngr funcman, Transform parentTrans)
	{
		// The loop leaves only through break, when Get2 returns null, so GetEnd2 closes every
		// iteration opened here.
		funcman.GetStart2(FP_TYPE.EXTEND, 10012);
		while (true)
		{
			// The hard cast requires every entry returned for this query to be a CFpPlace.
			var place = (CFpPlace)funcman.Get2();
			if (place == null) break;

			var ctype = dq_mapeffect.CheckPlaceType(place.place);
			if( ctype == CHECK_PLACE_TYPE.CHK_PLACE_T_TREE )
			{
				var trans = parentTrans.FindChild(place.name);
				// A place whose named child is missing under this part is skipped without ending
				// the scan.
				if (trans == null) continue;

				// Trees go through the duplicate check in AddTreeList; grass below is added once
				// per matching place with no such check.
				AddTreeList(trans);
			}
			else if( ctype == CHECK_PLACE_TYPE.CHK_PLACE_T_GRASS )
			{
				Transform trans = parentTrans.FindChild(place.name);
				if (trans == null) continue;

				// 生成
				if (grassList == null)
				{
					grassList = new List<UnityMapGrassPiece>();
				}

				// 追加
				UnityMapGrassPiece obj = new UnityMapGrassPiece();
				grassList.Add(obj);
				obj.Init(trans);
			}
		}
		funcman.GetEnd2();
	}

	void AddTreeList(Transform trans)
	{
		// 生成
		if (treeList == null)
		{
			treeList = new List<UnityMapTreePiece>();
		}

		int tLength = treeList.Count;
		for (int i=0; i<tLength; i++)
		{
			if (treeList[i] == null) continue;

			// A tree counts as registered when both its node name and its parent's name match;
			// e.g. two nodes named tree_a under equally named parents are treated as one.
			if (treeList[i].node.name == trans.name &&
				treeList[i].node.parent.name == trans.parent.name)
			{
				return;
			}
		}

		// 追加
		var obj = new UnityMapTreePiece();
		treeList.Add(obj);
		obj.Init(trans);
	}

	// 木パーツを後から再検出、登録
	public void RegistPlaceTree()
	{
		var trans = GetComponent<Transform>();
		RegistPlaceTree(trans);
	}
	/// <summary>
	/// Depth-first walk over trans and everything below it.
	/// </summary>
	void RegistPlaceTree(Transform trans)
	{
		if (trans == null) return;

		// 木の登録
		if (trans.name == "tree_0-a" && trans.parent != null)
		{
			// 生成
			if (treeList == null)
			{
				treeList = new List<UnityMapTreePiece>();
			}

			// Registers the parent of each "tree_0-a" node, not the node itself; AddTreeList drops
			// repeats, so running this again adds only new trees.
			AddTreeList(trans.parent);
		}

		// 再帰
		int childs = trans.childCount;
		for (int i=0; i<childs; i++)
		{
			RegistPlaceTree(trans.GetChild(i));
		}
	}

	// 描画用
	// treeのLODを合わせます - index -1は制御を有効化
	public void SetTreeForceLOD(int index = -1)
	{
		if (treeList == null) return;

		for( int i=0; i<treeList.Count; i++ )
		{
			if( treeList[i] == null ) continue;

			// 登録パーツからLODGroupを検出
			var	lod = treeList[i].node.GetComponent<LODGroup>();
			if (lod == null)	continue;

			// LODGroup.ForceLOD with a negative index returns to automatic LOD selection, so the
			// default -1 undoes an earlier forced level.
			lod.ForceLOD(index);
		}
	}
	#endregion


	/// update load state.
	/// moves to Loaded once the asset has finished loading.
	public void LoadUpdate()
	{
		switch( state )
		{
		case UnityMapLoadState.None:
			break;
		case UnityMapLoadState.Loading:
			
			// Only Loading advances here. Loaded and StartInstance wait for StartInstance and
			// DoneInstance to be called, and None and Done do nothing.
			if( accessor.isLoaded )
			{
				state = UnityMapLoadState.Loaded;
			}
			else
			{
				return;
			}
			break;
		case UnityMapLoadState.Loaded:
			
			return;
		case UnityMapLoadState.StartInstance:
			
			return;
		case UnityMapLoadState.Done:
			
			break;
		}
	}



	#region postupdate
	public void			PostUpdate()
	{
		// The map stays visible only on frames where Draw ran since the last PostUpdate; otherwise
		// it is deactivated and its pieces get no update.
		SetActive(isDrawMap);
		
		// 描画フラグの伝搬先update
		if( isDrawMap )
		{
			// parts
			if( partsList != null )
			{
				for(int i = 0; i < partsList.Count; i++)
				{
					if(partsList[i] == null)
						continue;
					partsList[i].PostUpdate();
				}
			}
			
			// tree
			if( treeList != null )
			{
				for(int i = 0; i < treeList.Count; i++)
				{
					if(treeList[i] == null)
						continue;
					treeList[i].DrawUpdate();
				}
			}

			// grass
			if (grassList != null)
			{
				for(int i = 0; i < grassList.Count; i++)
				{
					if(grassList[i] == null)
						continue;
					grassList[i].DrawUpdate();
				}
			}

			// Cleared so the next frame needs a fresh Draw call to stay active.
			isDrawMap = false;
		}
	}
	#endregion

	
	/// obtain self transform
	public Transform GetTransform()
	{
		return this.transform;
	}



	/// <summary>
	/// Handle for the requested bundle, replaced on each load and released by Reset and
	/// managerDelete.
	/// </summary>
	private AssetAccessor accessor = null;

	private bool isLoadBG = false;
	/// <summary>
	/// Non-null only between an asynchronous StartInstance and the next Reset.
	/// </summary>
	private AsyncOperation buildAsync = null;
	// フィールドブロックにしか使用してないっぽい
	private FLD_BLOCK_DATA fieldBlock = null;

	/// <summary>
	/// Per-frame draw request raised by Draw and consumed by PostUpdate.
	/// </summary>
	private bool isDrawMap = false;
	/// overall map destination
	private string mapPath = null;
	
	/// parts list
	private List<UnityMapParts>	partsList = null;

	/// tree list
	private List<UnityMapTreePiece> treeList = null;

	/// grass list
	private List<UnityMapGrassPiece> grassList = null;
}
