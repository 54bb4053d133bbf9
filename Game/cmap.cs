/*
 * Holds one game map: the part templates read from the map scripts, the parts placed from them,
 * the function points, the per-frame draw list and the time-of-day lighting. LoadCfgFile and
 * LoadMapFile set this map as xmap.mapMap and run script interpreters over the config and map
 * bytes. AddParts and PlaceParts fill per-type template and placement lists, and PlacePartsEnd
 * must run after the last placement to flatten them into the PtsList tables that the placed-part
 * lookups, event queries, sound and animation steps read. Each frame PreDraw culls and collects
 * parts into DrawPartsList, and Draw or DrawDirect renders that list, so PreDraw has to come
 * first. Lighting blends several lighting infos with weights derived from the current time, using
 * static scratch arrays shared by every instance.
 */
using System;
using UnityEngine;

/*
	マップ関係
*/

/**
 * マップ基底クラス
 */
public class CMap : CObjectFrame
{
	/*
	 * マップの表示するパーツ群の情報のリストのタイプ(TOP,FP,WATER,VIEWのみ使用)
	 */
	public enum PTS
	{
		/// <summary>
		/// Values index PtsList, which has LIST_NUM (8) entries; only ALL, VIEW, FP and WATER are
		/// filled by CreatePlaceListTable, and the other indices receive no parts.
		/// </summary>
		ALL = 0,	/*	全てのリスト	*/
		VIEW = 1,	/*	カメラ枠リストon	*/
		FP = 3,		/*	機能ポイント有りリスト	*/
		WATER = 4,	/*	水面パーツリスト	*/
		LIST_NUM = 8,	/*	リスト数	*/
	};

	/*
	 * 機能ポイントをチェックするフラグ
	 */
	public const int ACTION = 1;		/*	アクション	*/
	public const int USE_ITEM = 2;	/*	アイテム	*/

	/// <summary>
	/// May stay null; every use here checks it, so placement, drawing and tree registration then do
	/// nothing on the Unity side, and PlaceParts logs the case.
	/// </summary>
	public iUnityMap unityMap = null;

	public CMapInfo MapInfo = new CMapInfo();

	/*		描画パーツデータ		*/
	private int PartsGroupNum;
	private CPartsGroup[] PartsGroup;

	/// <summary>
	/// One template list per MAP_PTS_TYPE, each entry a linked-list head or null while that type
	/// has no templates; AddParts appends and GetPartsList searches.
	/// </summary>
	private CList<CMapParts>[] MapPartsList = new CList<CMapParts>[(int)MAP_PTS_TYPE.TYPE_NUM];

	/// <summary>
	/// Placed copies per MAP_PTS_TYPE, appended by PlaceParts and read by CreatePlaceListTable to
	/// build PtsList.
	/// </summary>
	private PLACE_LIST[] PlaceList;
	/// <summary>
	/// Flattened placement tables indexed by PTS; they hold data only after PlacePartsEnd, and each
	/// num may be smaller than its array.
	/// </summary>
	private PTS_LIST[] PtsList;

	/// <summary>
	/// True once PlacePartsEnd has merged at least one part box into BBox; while false, PreDraw
	/// skips the on-screen test.
	/// </summary>
	private bool bbox_flag;
	private mgVu0FBOX BBox;

	/// <summary>
	/// Count and entries collected by the last PreDraw; the array is sized to the VIEW count, which
	/// bounds how many parts PreDraw can add.
	/// </summary>
	private int draw_parts_num;
	private DRAW_PARTS[] DrawPartsList;
	/// <summary>
	/// Fixed pool of 24 rectangle slots; a slot whose flag is set is taken, and CreateDrawRect
	/// claims the first free one.
	/// </summary>
	private int draw_rect_num;
	private CDrawRectParts[] DrawRect;

	/// <summary>
	/// Set by ResetAlphaFade and cleared by the next PreDraw that gets past its early returns.
	/// </summary>
	private bool m_blResetAlphaFade;

	/*		機能ポイント			*/
	private float now_time;
	/// <summary>
	/// Map-level function points, separate from each part's own manager; event, sound and animation
	/// queries visit these before the parts' points.
	/// </summary>
	public CFuncPointMngr FuncPointMngr = new CFuncPointMngr();
	/// <summary>
	/// One CObjAnime per ANIME point, built by AssignFuncPoint; both stay 0 and null when the map
	/// has none.
	/// </summary>
	private int ObjAnimeNum;
	private CObjAnime[] ObjAnime;
	private float floor_level;

	/// <summary>
	/// Gates the part-level search in GetEvent and GetEvents; when false only map-level points are
	/// checked.
	/// </summary>
	public bool PartsEvent;

	/// <summary>
	/// The float counts EffectStep calls and the int is its truncated copy that CreateFuncCheck
	/// hands to function checks.
	/// </summary>
	public float anm_cntf;	//[mod]エフェクト用アニメカウント
	public int anm_cnt;	//[mod]エフェクト用アニメカウント
	public CFireRaster pFireRaster;

	public CMap()
	{
		// Initialize is virtual, so a subclass override runs from here, before the subclass
		// constructor body.
		Initialize();
	}

	public bool IsBuilt
	{
		get
		{
			// False whenever no unityMap is attached.
			return (unityMap != null) && unityMap.IsBuilt;
		}
	}

	/*
		マップに設置するパーツのリストの種類の正当性をチェックする
	 */
	private bool PtsTypeCheck(MAP_PTS_TYPE type)
	{
		// Rejects values outside 0 to TYPE_NUM-1, keeping the MapPartsList and PlaceList indexing
		// in range.
		if ((type < 0) || (type >= MAP_PTS_TYPE.TYPE_NUM))
		{
			return false;
		}
		return true;
	}

	/*
		マップに設置するパーツのリストを得る
	 */
	public CMapParts[] GetPlaceParts(CMap.PTS pts_kind, out int num)
	{
		// num is zeroed first so a rejected kind yields null with count 0; the count can be
		// smaller than the array, so callers iterate to num, not pts.Length.
		num = 0;
		if ((pts_kind < 0) || ((int)pts_kind > (int)CMap.PTS.LIST_NUM))
		{
			return null;
		}

		num = PtsList[(int)pts_kind].num;
		return PtsList[(int)pts_kind].pts;
	}

	/*
		名前からマップで読み込んだパーツへのリンクを得る
	 */
	private CList<CMapParts> GetPartsList(String name, out MAP_PTS_TYPE type)
	{
		// Scans every type's template list in type order and returns the first node whose name
		// matches ignoring case; type reports the list it came from and stays FULL when nothing
		// matches or the name is null or empty.
		type = MAP_PTS_TYPE.FULL;

		if (string.IsNullOrEmpty(name))
		{
			return null;
		}

		for (int i = 0; i < (int)MAP_PTS_TYPE.TYPE_NUM; i++)
		{
			for (CList<CMapParts> pcParts = MapPartsList[i];
				pcParts != null; pcParts = pcParts.GetNext())
			{
				CMapParts pc = pcParts.GetData();
				if (pc != null)
				{
					String str = pc.GetName();
					if (str != null && (string.Compare(name, str, true) == 0))
					{
						type = (MAP_PTS_TYPE)i;
						return pcParts;
					}
				}
			}
		}
		return null;
	}

	public void SetWmPosition(Vector3 pos)
	{
		// Adds pos to every function point of FP_TYPE 6 in each placed part of every type; the
		// shift is additive, so two calls move the points by 2*pos.
		for (int i = 0; i < PlaceList.Length; ++i)
		{
			for (CList<CMapParts> plist = PlaceList[i].GetTop(); plist != null; plist = plist.GetNext())
			{
				CMapParts parts = plist.GetData();
				CFuncPointMngr mngr = parts.FuncPointMngr;
				if (mngr != null)
				{
					int wm = 6;
					mngr.GetStart((FP_TYPE)wm);
					CFuncPoint wmfp;
					while ((wmfp = mngr.Get()) != null)
					{
						// 場所を設置位置分移動させる
						if (wmfp != null)
						{
							Vector3 v = wmfp.GetPosition();
							v += pos;
							wmfp.SetPosition(v);
						}
					}
				}
			}
		}
	}

	public CMapInfo GetMapInfo()
	{
		return MapInfo;
	}

	/*
		マップにパーツを設置削除する関数( map.script 用 )
	 */

	/*
		マップ用パーツを追加する
	 */
	public CList<CMapParts> AddParts(MAP_PTS_TYPE pts_type)
	{
		// Appends an empty node to the template list of pts_type, or makes it the head, and
		// returns it for the caller to fill with SetData; an invalid type returns null.
		if (!PtsTypeCheck(pts_type))
		{
			return null;
		}

		CList<CMapParts> pc = new CList<CMapParts>();
		if (pc == null)
		{
			return null;
		}
		pc.SetData(null);

		if (MapPartsList[(int)pts_type] != null)
		{
			MapPartsList[(int)pts_type].AddLast(pc);
		}
		else
		{
			MapPartsList[(int)pts_type] = pc;
		}
		return pc;
	}

	/*
		マップで読み込んだパーツへのリンクを得る
	 */
	public CMapParts GetParts(String name)
	{
		MAP_PTS_TYPE type;
		// Returns the template itself, not a placed copy; matching ignores case.
		return GetParts(name, out type);
	}
	private CMapParts GetParts(String name, out MAP_PTS_TYPE type)
	{
		CList<CMapParts> cParts = GetPartsList(name, out type);
		if (cParts != null)
		{
			return (cParts.GetData());
		}
		return null;
	}

	/*
		パーツ数の管理
	 */
	private PLACE_LIST GetPlaceList(MAP_PTS_TYPE type)
	{
		// Returns null for an invalid type so AddPlaceListPasrt can report failure.
		if (!PtsTypeCheck(type))
		{
			return null;
		}
		return PlaceList[(int)type];
	}
	private CList<CMapParts> AddPlaceListPasrt(MAP_PTS_TYPE type)
	{
		PLACE_LIST place_list = GetPlaceList(type);
		if (place_list == null)
		{
			return null;
		}
		return (place_list.AddList());
	}
	private void CreatePlaceListTable()
	{
		int i;
		CList<CMapParts>[] plist = new CList<CMapParts>[(int)MAP_PTS_TYPE.TYPE_NUM];
		int[] list_num = new int[(int)MAP_PTS_TYPE.TYPE_NUM];

		// First pass: count each type list; ALL gets the sum over all types.
		PtsList[0].num = 0;
		for (i = 0; i < (int)MAP_PTS_TYPE.TYPE_NUM; i++)
		{
			plist[i] = PlaceList[i].GetTop();
			if (plist[i] != null)
			{
				list_num[i] = plist[i].GetNum();
			}
			else
			{
				list_num[i] = 0;
			}
			PtsList[0].num += list_num[i];
		}

		int[] c_num = new int[(int)PTS.LIST_NUM];
		// Planned sizes: VIEW covers type lists 0 to 2, FP list 0 and WATER list 3; these are
		// upper bounds, since nodes with null data are counted but never copied.
		PtsList[(int)PTS.VIEW].num = list_num[0] + list_num[1] + list_num[2];
		PtsList[(int)PTS.FP].num = list_num[0];
		PtsList[(int)PTS.WATER].num = list_num[3];

		// One table per PTS kind, the unnamed ones with size 0; a failed allocation sets num to 0
		// so the copy guards skip that kind.
		for (i = 0; i < (int)CMap.PTS.LIST_NUM; i++)
		{
			PTS_LIST pl = PtsList[i];
			pl.pts = mg_memory.NEW_TABLE<CMapParts>(null, pl.num);
			if (pl.pts == null)
			{
				pl.num = 0;
			}
			c_num[i] = 0;
		}

		CList<CMapParts> pcParts;
		CMapParts parts;

		// Second pass: copy each part into ALL and the kinds its list belongs to; the num >
		// counter guards keep every write inside the tables.
		pcParts = plist[0];
		while (pcParts != null)
		{
			parts = pcParts.GetData();
			if (parts != null)
			{
				if (PtsList[(int)PTS.ALL].num > c_num[(int)PTS.ALL])
				{
					PtsList[(int)PTS.ALL].pts[c_num[(int)PTS.ALL]++] = parts;
				}
				if (PtsList[(int)PTS.VIEW].num > c_num[(int)PTS.VIEW])
				{
					PtsList[(int)PTS.VIEW].pts[c_num[(int)PTS.VIEW]++] = parts;
				}
				if (PtsList[(int)PTS.FP].num > c_num[(int)PTS.FP])
				{
					PtsList[(int)PTS.FP].pts[c_num[(int)PTS.FP]++] = parts;
				}
			}
			pcParts = pcParts.GetNext();
		}
		pcParts = plist[1];
		while (pcParts != null)
		{
			parts = pcParts.GetData();
			if (parts != null)
			{
				if (PtsList[(int)PTS.ALL].num > c_num[(int)PTS.ALL])
				{
					PtsList[(int)PTS.ALL].pts[c_num[(int)PTS.ALL]++] = parts;
				}
				if (PtsList[(int)PTS.VIEW].num > c_num[(int)PTS.VIEW])
				{
					PtsList[(int)PTS.VIEW].pts[c_num[(int)PTS.VIEW]++] = parts;
				}
			}
			pcParts = pcParts.GetNext();
		}
		// The list at FULL_WATER feeds ALL and VIEW, the list at FULL_FP feeds ALL and WATER, and
		// list 4 feeds only ALL.
		pcParts = plist[(int)MAP_PTS_TYPE.FULL_WATER];
		while (pcParts != null)
		{
			parts = pcParts.GetData();
			if (parts != null)
			{
				if (PtsList[(int)PTS.ALL].num > c_num[(int)PTS.ALL])
				{
					PtsList[(int)PTS.ALL].pts[c_num[(int)PTS.ALL]++] = parts;
				}
				if (PtsList[(int)PTS.VIEW].num > c_num[(int)PTS.VIEW])
				{
					PtsList[(int)PTS.VIEW].pts[c_num[(int)PTS.VIEW]++] = parts;
				}
			}
			pcParts = pcParts.GetNext();
		}
		pcParts = plist[(int)MAP_PTS_TYPE.FULL_FP];
		while (pcParts != null)
		{
			parts = pcParts.GetData();
			if (parts != null)
			{
				if (PtsList[(int)PTS.ALL].num > c_num[(int)PTS.ALL])
				{
					PtsList[(int)PTS.ALL].pts[c_num[(int)PTS.ALL]++] = parts;
				}
				if (PtsList[(int)PTS.WATER].num > c_num[(int)PTS.WATER])
				{
					PtsList[(int)PTS.WATER].pts[c_num[(int)PTS.WATER]++] = parts;
				}
			}
			pcParts = pcParts.GetNext();
		}
		pcParts = plist[4];
		while (pcParts != null)
		{
			parts = pcParts.GetData();
			if (parts != null)
			{
				if (PtsList[(int)PTS.ALL].num > c_num[(int)PTS.ALL])
				{
					PtsList[(int)PTS.ALL].pts[c_num[(int)PTS.ALL]++] = parts;
				}
			}
			pcParts = pcParts.GetNext();
		}
		// VIEW, WATER and FP are trimmed to the parts actually copied; ALL keeps its planned size
		// and can end in null slots, which is why loops over ALL skip null parts.
		PtsList[(int)PTS.VIEW].num = c_num[(int)PTS.VIEW];
		PtsList[(int)PTS.WATER].num = c_num[(int)PTS.WATER];
		PtsList[(int)PTS.FP].num = c_num[(int)PTS.FP];

		// Sized to the trimmed VIEW count, the most PreDraw can ever collect.
		DrawPartsList = mg_memory.NEW_sTABLE<DRAW_PARTS>(null, PtsList[(int)PTS.VIEW].num);
	}

	/*
		マップにパーツを設置する
	 */
	public CMapParts PlaceParts(String name, String parts_name, Vector3 pos, Vector3 rot, Vector3 scale)
	{
		MAP_PTS_TYPE type;
		// The template is found by parts_name ignoring case, and the placed node goes into the
		// list of the same type.
		CList<CMapParts> cParts = GetPartsList(parts_name, out type);
		if (!cParts)
		{
			return null;
		}
		CMapParts pc = cParts.GetData();
		if (pc == null)
		{
			return null;
		}
		CList<CMapParts> list = AddPlaceListPasrt(type);
		if (!list)
		{
			return null;
		}
		CMapParts parts;
		// The template node's ID records an earlier placement: the first copy passes false as the
		// second Copy argument and sets the ID to 1, every later copy passes true.
		if (cParts.GetID() == 0)
		{
			pc.Copy(out parts, false, false);
			cParts.SetID(1);
		}
		else
		{
			pc.Copy(out parts, true, false);
		}
		list.SetData(parts);
		parts.SetName(name);
		if (unityMap != null)
		{
			unityMap.AddAndAttachParts(parts);
		}
		else
		{
			DebugDefs.MapLog("unityMap is null");
		}
		// When the copy has a Unity node, its local transform overrides the pos, rot and scale
		// arguments, converted through Conversion.ToDQ8Pos and ToDQ8Rot.
		if (parts.unityNode)
		{
			pos = Conversion.ToDQ8Pos(parts.unityNode.localPosition);
			rot = Conversion.ToDQ8Rot(parts.unityNode.localEulerAngles);
			scale = parts.unityNode.localScale;
		}

		parts.SetPosition(pos);
		parts.SetRotation(rot);
		parts.SetScale(scale);
		parts.AssignFuncAnime();

		// The new part reaches the PtsList tables only when PlacePartsEnd runs.
		return parts;
	}

	/*
		マップへのパーツ設置処理の終了
		( 本質的ではない処理を後にやる )
	 */
	public void PlacePartsEnd()
	{
		// Rebuilds the tables, then grows BBox over the bound box of every non-empty part in ALL.
		CreatePlaceListTable();
		int num;
		CMapParts[] pts = GetPlaceParts(CMap.PTS.ALL, out num);

		for (int i = 0; i < num; i++)
		{
			CMapParts parts = pts[i];
			if (parts.IsEmpty())
			{
				continue;
			}

			mgVu0FBOX box;
			if (parts.GetBoundBox(out box))
			{
				// The first box found seeds BBox and later ones are merged through mgBoxMaxMin;
				// BBox is reset only by Initialize.
				if (!bbox_flag)
				{
					BBox = box;
					bbox_flag = true;
				}
				else
				{
					mg_calc.mgBoxMaxMin(ref BBox, box);
				}
			}
		}

		if (unityMap != null)
		{
			unityMap.RegistPlaceTree();
		}
	}

	/*
		マップに設置したパーツへのポインタ取得
	 */
	public CMapParts GetPlaceParts(String name)
	{
		// Matches the instance name given to PlaceParts, case-sensitively, unlike the template
		// lookup; the first match in ALL order wins.
		int num;
		CMapParts[] pts = GetPlaceParts(CMap.PTS.ALL, out num);
		for (int i = 0; i < num; i++)
		{
			CMapParts parts = pts[i];
			if (!parts)
			{
				continue;
			}
			if (name == parts.GetName())
			{
				return parts;
			}
		}
		return null;
	}

	/*
		マップに設置したパーツへのポインタ取得
	 */
	public CMapParts GetPlaceParts(int id)
	{
		int num;
		CMapParts[] pts = GetPlaceParts(CMap.PTS.ALL, out num);
		// id indexes the ALL table and ConvertParts gives the reverse mapping; a valid id can
		// still yield a null trailing slot.
		if ((id < 0) || (id >= num))
		{
			return null;
		}
		return pts[id];
	}

	/*
		マップに設置したパーツが jnt->pts_base でどの配列の要素かを取得する
	 */
	public int ConvertParts(CMapParts pts)
	{
		// Compares by reference, so an equal-looking copy is not found; returns -1 for null or
		// absent parts.
		if (!pts)
		{
			return -1;
		}
		int num;
		CMapParts[] map_pts = GetPlaceParts(CMap.PTS.ALL, out num);
		for (int i = 0; i < num; i++)
		{
			if (object.ReferenceEquals(map_pts[i], pts))
			{
				return i;
			}
		}
		return -1;
	}

	/*
			名前からパーツの探索
	 */
	public int GetPlaceParts(String parts_name, CMapParts[] list, int list_num, int startIndex = 0)
	{
		// Stores placed parts whose template name equals parts_name from startIndex on; list_num
		// is the absolute capacity, so with startIndex 2 and list_num 5 at most slots 2 to 4 are
		// filled and 3 is returned. The first match is stored before the capacity test, so
		// startIndex must be below list_num.
		int num;
		CMapParts[] pts = GetPlaceParts(CMap.PTS.ALL, out num);

		int c_num = startIndex;
		for (int i = 0; i < num; i++)
		{
			CMapParts parts = pts[i];
			if (!parts)
			{
				continue;
			}
			if (parts_name == parts.GetPartsName())
			{
				list[c_num++] = parts;
				if (c_num >= list_num)
				{
					break;
				}
			}
		}
		return (c_num - startIndex);
	}

	/*
			パーツの探索
	 */
	public int GetPlaceParts(mgVu0FBOX box, CMapParts[] list, int list_num)
	{
		// Parts without a bound box never qualify; stops once list_num entries are stored and
		// returns that count.
		int num;
		CMapParts[] pts = GetPlaceParts(CMap.PTS.ALL, out num);

		int c_num = 0;
		for (int i = 0; i < num; i++)
		{
			CMapParts parts = pts[i];
			if (!parts)
			{
				continue;
			}
			mgVu0FBOX box1;
			if (!parts.GetBoundBox(out box1))
			{
				continue;
			}
			if (!mg_calc.mgClipBox(box1.max, box1.min, box.max, box.min))
			{
				continue;
			}
			list[c_num++] = parts;
			if (c_num >= list_num)
			{
				break;
			}
		}
		return (c_num);
	}

	/*
		すべてのマップパーツポインタの取得
	 */
	public CMapParts[] GetPlacePartsTable(out int num)
	{
		// Same table and count as GetPlaceParts(PTS.ALL).
		num = PtsList[(int)PTS.ALL].num;
		return (PtsList[(int)PTS.ALL].pts);
	}

	/*
		ポーズ表示をモバイル向けに
	 */
	public void EnableMapPose()
	{
	}

	/*
		アルファフェードのリセット(イベントブロックで行なう)
	 */
	public void ResetAlphaFade()
	{
		// Only raises a flag; the next PreDraw resets the parts it collects.
		m_blResetAlphaFade = true;
	}

	/*
		settingInterfaceで指定された描画コマンドを描画する
		[アルファ付き]
	 */
	private int DrawSub(int direct)
	{
		mgCDrawManager draw_man = mglib.mgGetDrawManager();

		// Unity drawing gets the whole ALL table, while the loop below draws only what the last
		// PreDraw collected; after a failed PreDraw its count is 0 and the loop draws nothing.
		if (unityMap != null)
		{
			int num;
			var pts = GetPlaceParts(CMap.PTS.ALL, out num);
			unityMap.Draw(pts, num);
		}

		// One check snapshot shared by every part drawn in this call.
		CFuncPointCheck f_check = CreateFuncCheck();
		mgLightInfo light = null;

		Int32 total_num = 0;

		for (int i = 0; i < draw_parts_num; i++)
		{
			DRAW_PARTS draw_pts = DrawPartsList[i];
			CMapParts pts = draw_pts.pts;

			pts.FuncCheck = f_check;

			// The decision reads the map-level status, so it is the same for every part, yet the
			// static local_light is pushed and popped around each part separately.
			if ((FuncPointMngr.GetFuncStatus() & FUNC_ST.P_LIGHT) != 0)
			{
				light = draw_man.PushLightInfo(ref local_light, true);
			}
			else
			{
				light = null;
			}

			int draw_num = 0;

			if (direct != 0)
			{
				draw_num = pts.DrawDirect();
			}
			else
			{
				draw_num = pts.Draw();
			}

			total_num += draw_num;
			if (light != null)
			{
				draw_man.PopLightInfo(light);
			}
		}
		return total_num;
	}

	/// <summary>
	/// Draw and DrawDirect share DrawSub; the argument only selects each part's Draw or DrawDirect.
	/// </summary>
	public override int Draw()
	{
		return DrawSub(0);
	}

	public override int DrawDirect()
	{
		return DrawSub(1);
	}

	public bool GetBBox(out mgVu0FBOX box)
	{
		// box is meaningful only when the result is true; otherwise it holds the zeroed BBox from
		// Initialize.
		box = BBox;
		return bbox_flag;
	}

	public bool PreDraw(Vector3 pos)
	{
		// Reset before any early return, so a failed PreDraw makes the following Draw draw
		// nothing.
		draw_parts_num = 0;

		if (bbox_flag)
		{
			// When the whole map box is off screen, the function point updates below are skipped
			// too.
			if (!mglib.mgInsideScreen(BBox))
			{
				return false;
			}
		}

		CFuncPointCheck f_check = CreateFuncCheck();


		// Map-level points are updated even while DrawPartsList is null, for example before
		// PlacePartsEnd.
		FuncPointMngr.UpdateFlag(FP_TYPE.FIRE, f_check);
		FuncPointMngr.UpdateFlag(FP_TYPE.BLUR, f_check);
		FuncPointMngr.UpdateFlag(FP_TYPE.FLARE, f_check);
		FuncPointMngr.Step(FP_TYPE.LIGHT, f_check);
		FuncPointMngr.UpdateFlag(FP_TYPE.START, f_check);

		if (DrawPartsList == null)
		{
			return false;
		}

		// Every VIEW part starts as drawable; group rules below can turn parts off for this frame.
		CMapParts[] pts = PtsList[(int)PTS.VIEW].pts;
		int num = PtsList[(int)PTS.VIEW].num;

		/*
		 *	キャッシュの設定
		 */
		for (int i = 0; i < num; i++)
		{
			CMapParts parts = pts[i];
			if (!parts)
			{
				continue;
			}
			parts.rect_draw = true;
		}

		/*	カメラ外で描画確定しているものを再び描画するように設定する	*/
		for (int i = 0, num_group = PartsGroupNum; i < num_group; i++)
		{
			CPartsGroup group = PartsGroup[i];
			if (group.IsEmpty())
			{
				continue;
			}
			// Groups with draw_off_camera set or a nonzero draw_off hide all their parts;
			// draw_off_camera is cleared after use, so it lasts one frame, while draw_off is left
			// as it is.
			if (group.draw_off_camera || (group.draw_off != 0))
			{
				for (CList<PartsGroupData> p_data = group.Data; p_data != null; p_data = p_data.GetNext())
				{
					PartsGroupData data = p_data.pGetData();
					if (data.parts)
					{
						data.parts.rect_draw = false;
					}
				}
				group.draw_off_camera = false;
			}
		}

		/*
		 * パーツの描画領域カリング
		 */
		for (int i = 0; i < num; i++)
		{
			// Enabled, drawable parts are appended in VIEW order; each gets DrawStep and its
			// function points stepped with the shared check.
			CMapParts parts = pts[i];
			if (!parts)
			{
				continue;
			}

			if (!parts.IsEnable())
			{
				continue;
			}

			bool sw_draw = false;
			if (!parts.rect_draw)
			{
				sw_draw = false;
			}
			else
			{
				sw_draw = true;
			}

			if (sw_draw)
			{
				DrawPartsList[draw_parts_num].pts = parts;
				draw_parts_num++;
				parts.DrawStep();
				parts.StepFuncPoint(ref f_check);
			}
		}
		if (m_blResetAlphaFade)
		{
			// Runs after collection, so only parts drawn this frame, and their pieces, get the
			// alpha fade reset, and DrawStep runs a second time for them afterwards.
			for (int i = 0; i < draw_parts_num; ++i)
			{
				CMapParts parts = DrawPartsList[i].pts;
				if (parts == null)
				{
					continue;
				}
				parts.ResetAlphaFade();
				for (CList<CMapPiece> piece_list = parts.GetPieceList(); piece_list != null; piece_list = piece_list.GetNext())
				{
					CMapPiece piece = piece_list.GetData();
					piece.ResetAlphaFade();
				}
				parts.DrawStep();	// パーツの有効判定処理
			}
			m_blResetAlphaFade = false;
		}

		return true;
	}

	/*
		カメラが取りうる場所の無いポイントへの対策として
		カメラの移動先を競合する点があった時にそれを知らせてくれる機能
	 */
	public virtual CFuncPoint GetEvent(Vector3 pos, int action, out MapEventInfo info)
	{
		// Picks the nearest point whose CheckFuncEvent succeeds, first among map-level EVENT
		// points, then, if PartsEvent, among those of enabled, non-empty FP parts with EVENT
		// status; the strict < keeps the earlier point on a tie.
		CFuncPoint event_point = null;
		MapEventInfo work_evinfo = new MapEventInfo();
		MapEventInfo tmp_evinfo = new MapEventInfo();

		MapEventInfo ev_info = work_evinfo;
		if (ev_info)
		{
			ev_info.Init();
		}

		FuncPointMngr.GetStart(FP_TYPE.EVENT);
		CFuncPoint fp;
		DRAW_MARK draw_mark = DRAW_MARK.NONE;
		float length;
		float ev_length = 0;
		while ((fp = FuncPointMngr.Get()) != null)
		{
			// Map-level points give a draw mark only from failed checks, part points from every
			// check; the last non-NONE mark seen ends up in info.
			if (!xmap.CheckFuncEvent(fp, pos, action, out ev_info, out length))
			{
				if ((ev_info) && (ev_info.draw_mark != DRAW_MARK.NONE))
				{
					draw_mark = ev_info.draw_mark;
				}
				continue;
			}

			// tr_box_id is stored before the copy into tmp_evinfo, which always holds the info of
			// the current best point.
			ev_info.tr_box_id = fp.event_data.param0;
			if ((event_point == null) || (length < ev_length))
			{
				event_point = fp;
				ev_length = length;
				tmp_evinfo.Copy(ev_info);
			}
		}

		if (PartsEvent)
		{
			int num;
			CMapParts[] pts = GetPlaceParts(CMap.PTS.FP, out num);

			for (int i = 0; i < num; i++)
			{
				CMapParts parts = pts[i];
				if (!parts)
				{
					continue;
				}

				CFuncPointMngr mngr = parts.FuncPointMngr;

				if ((mngr.GetFuncStatus() & FUNC_ST.EVENT) == 0)
				{
					continue;
				}
				if (parts.IsEmpty())
				{
					continue;
				}
				if (!parts.IsEnable())
				{
					continue;
				}

				mngr.GetStart(FP_TYPE.EVENT);
				while ((fp = mngr.Get()) != null)
				{
					// The point refers to its part only while it is being checked.
					fp.SetReference(parts);

					bool ret = xmap.CheckFuncEvent(fp, pos, action, out ev_info, out length);

					fp.DeleteReference();

					if (ev_info)
					{
						// parts_id is the index in the FP table, not in the ALL table that
						// ConvertParts uses.
						ev_info.parts_id = i;
						if (ev_info.draw_mark != DRAW_MARK.NONE)
						{
							draw_mark = ev_info.draw_mark;
						}
					}

					if (!ret)
					{
						continue;
					}

					ev_info.tr_box_id = fp.event_data.param0;

					if ((event_point == null) || (length < ev_length))
					{
						event_point = fp;
						ev_length = length;
						tmp_evinfo.Copy(ev_info);
					}
				}
			}
		}
		// info is always the fresh tmp_evinfo, so callers get an object even when no point is
		// returned; then only its draw mark is set.
		info = tmp_evinfo;
		if (info != null)
		{
			info.draw_mark = draw_mark;
		}
		return event_point;
	}

	/// <summary>
	/// Unlike GetEvent, stores every matching point in visiting order, map-level first, up to
	/// tbl_num, without ranking by distance; range goes to CheckFuncEvent and the stored count is
	/// returned.
	/// </summary>
	public virtual int GetEvents(Vector3 pos, int action, CFuncPoint[] func_tbl, MapEventInfo[] ev_info_tbl, int tbl_num, float range = 1.0f)
	{
		CFuncPoint fp;
		float length;

		int r_num = 0;
		FuncPointMngr.GetStart(FP_TYPE.EVENT);
		MapEventInfo ev_info;
		while ((fp = FuncPointMngr.Get()) != null)
		{
			if (r_num >= tbl_num)
			{
				break;
			}
			if (!xmap.CheckFuncEvent(fp, pos, action, out ev_info, out length, range))
			{
				continue;
			}
			func_tbl[r_num] = fp;
			ev_info_tbl[r_num] = ev_info;
			r_num++;
		}
		FuncPointMngr.GetEnd();

		int num;
		CMapParts[] pts = GetPlaceParts(CMap.PTS.FP, out num);

		if (PartsEvent)
		{
			for (int i = 0; i < num; i++)
			{
				CMapParts parts = pts[i];
				if (!parts)
				{
					continue;
				}

				CFuncPointMngr mngr = parts.FuncPointMngr;

				if ((mngr.GetFuncStatus() & FUNC_ST.EVENT) == 0)
				{
					continue;
				}
				if (parts.IsEmpty())
				{
					continue;
				}
				if (!parts.IsEnable())
				{
					continue;
				}

				Matrix4x4 pmatrix;
				parts.GetLWMatrix(out pmatrix);
				Matrix4x4 _matrix;
				mg_calc.mgUnitMatrix(out _matrix);

				mngr.GetStart(FP_TYPE.EVENT);
				while ((fp = mngr.Get()) != null)
				{
					fp.SetReference(parts);

					bool ret = xmap.CheckFuncEvent(fp, pos, action, out ev_info, out length, range);

					fp.DeleteReference();

					// For part points the check runs before the capacity test, and a full table
					// only ends the current part's loop; later parts are still visited but add
					// nothing.
					if (r_num >= tbl_num)
					{
						break;
					}
					if (ret)
					{
						func_tbl[r_num] = fp;
						ev_info_tbl[r_num] = ev_info;
						// Set on the stored info object; it indexes the FP table.
						ev_info_tbl[r_num].parts_id = i;
						r_num++;
					}
				}

				mngr.GetEnd();
			}
		}
		return r_num;
	}

	/*
		MAP_FILE ( マップの情報が入っている )を読み込み
		用意した CMap* にロードしたデータを展開する
		[param]	MAP_FILE ... マップファイル へのポインタ
	 */
	public void LoadMapInfo(BytePtr map, int size, mgCStack stack)
	{
		// マップ情報ファイルを読み込む
		MapInfo.LoadMapInfo((FileBytePtr)map, size);
	}

	/*
		所にコンフィグレーションファイル( マップの実行時に必要な情報 )を読み込む
		[param]	cfg ... マップマッピング情報へのポインタ
	 */
	public void LoadCfgFile(BytePtr cfg, int size)
	{
		// These xmap fields are static, so setting this map as current and resetting
		// ReserveFuncFlag and WaterIndex before the config script runs replaces whatever an
		// earlier load left there.
		xmap.mapMap = this;			//	カレントマップ
		BytePtr cfg_script = cfg;

		xmap.ReserveFuncFlag = false;

		xmap.WaterIndex = 0;

		CScriptInterpreter pcMapcfg = new CScriptInterpreter();
		pcMapcfg.SetTag(xmap.cfg_tag);
		pcMapcfg.SetScript(cfg_script, size);
		pcMapcfg.Run();
	}

	/*
		マップを構築
	 */
	public void CreateMap()
	{
		// The additional map file goes first, in add mode, and only when present with a positive
		// size; the main file is then loaded with add false in every case.
		Int32 size;
		BytePtr map_file = MapInfo.GetAddMapFile(out size);
		if (map_file)
		{
			if (size > 0)
			{
				LoadMapFile(map_file, size, true);
			}
		}

		map_file = MapInfo.GetMapFile(out size);

		LoadMapFile(map_file, size, false);
	}

	/*
		機能ポイントの割り当て
	 */
	public void AssignFuncPoint()
	{
		// Reads the ALL table, so before PlacePartsEnd it finds no parts and no names for
		// change_parts.
		int num;
		CMapParts[] pts = GetPlaceParts(CMap.PTS.ALL, out num);
		for (int i = 0; i < num; i++)
		{
			CMapParts parts = pts[i];
			if (!parts)
			{
				continue;
			}
			parts.AttachFire();
		}

		if (unityMap != null)
		{
			FuncPointMngr.AttachTransform(unityMap.GetTransform());
		}

		ObjAnimeNum = FuncPointMngr.GetNum(FP_TYPE.ANIME);
		if (ObjAnimeNum > 0)
		{
			ObjAnime = mg_memory.NEW_TABLE<CObjAnime>(null, ObjAnimeNum);
		}
		else
		{
			return;
		}
		if (ObjAnime == null)
		{
			return;
		}

		int c_num = 0;
		FuncPointMngr.GetStart(FP_TYPE.ANIME);
		CFuncPoint fp;

		while ((fp = FuncPointMngr.Get()) != null)
		{
			// Slots fill in iteration order; obj1 is resolved by instance name and passed as
			// change_parts, null when unnamed or not found.
			CObjAnime objanime = ObjAnime[c_num++];
			objanime.Initialize();
			objanime.func = fp;

			String name = fp.anime_data.obj1;
			CMapParts change_parts = null;
			if (name != null)
			{
				change_parts = GetPlaceParts(name);
			}
			objanime.AssignFuncAnime(fp, change_parts);
		}
		FuncPointMngr.GetEnd();
	}

	/*
		[param] map_file には、マップのパラメータと CMap の説明を入れる
	 */
	public void LoadMapFile(BytePtr map_file, Int32 size, bool add = false)
	{
		// The xmap cursor globals are cleared before the map script runs so no state from an
		// earlier load carries over; add stays in xmap.mapAddMode while the script runs.
		xmap.mapMap = this;			// カレントマップ
		xmap.mapNowMapParts = null;
		xmap.mapNowMapPiece = null;

		// マップの作成
		BytePtr p_map_file = map_file;

		xmap.mapCameraInfoIdx = 0;			// カメラの枠の計数に利用[mini_map]
		xmap.mapCameraRectIdx = 0;			// カメラの枠の計数に利用[mini_map]
		xmap.mapNowFp = null;				// 現在の機能ポイント
		xmap.mapNowFpBase = null;			// 現在の機能ポイント
		xmap.mapPtsFunc = false;
		xmap.mapAddMode = add;
		CScriptInterpreter map_script = new CScriptInterpreter();
		map_script.SetTag(xmap.map_tag);
		map_script.SetScript(p_map_file, size);
		map_script.Run();

		// A nonzero offset left in xmap.map_build_offset_pos moves the whole map frame; a zero
		// vector leaves the position alone.
		Vector3 map_build_offset_pos = xmap.map_build_offset_pos;
		if (mg_calc.mgDistVector(map_build_offset_pos) > 0.0f)
		{
			SetPosition(map_build_offset_pos);
		}
	}

	/// <summary>
	/// Creates the draw rect.
	/// レクタンクルリストの生成
	/// </summary>
	/// <param name="rect">Rect.</param>
	/// <param name="parts_rect">Parts rect.</param>
	/// <param name="draw_flag">If set to <c>true</c> draw flag.</param>
	public void CreateDrawRect(mgVu0FBOX rect, mgVu0FBOX parts_rect, bool draw_flag = false)
	{
		// Claims the first free of the 24 slots, or does nothing if all are taken; rect is stored
		// as given, but membership uses parts_rect, and each placed part whose bound box passes
		// mgClipInBox against it is appended to the slot's list.
		CDrawRectParts drawr = null;
		//空いているレクタンクルリストを先頭から探す
		for (int i = 0; i < draw_rect_num; i++)
		{
			if (DrawRect[i].flag)
			{
				continue;
			}
			drawr = DrawRect[i];
			break;
		}
		if (drawr == null)
		{
			return;
		}

		drawr.flag = true;
		drawr.rect = rect;
		drawr.draw_flag = draw_flag;

		int num;
		CMapParts[] pts = GetPlaceParts(CMap.PTS.ALL, out num);

		for (int i = 0; i < num; i++)
		{
			CMapParts parts = pts[i];
			if (!parts)
			{
				continue;
			}
			mgVu0FBOX box;
			if (!parts.GetBoundBox(out box))
			{
				continue;
			}

			if (!mg_calc.mgClipInBox(box.max, box.min, parts_rect.max, parts_rect.min))
			{
				continue;
			}

			CList<CMapParts> cParts = new CList<CMapParts>();
			cParts.SetData(parts);
			if (drawr.list == null)
			{
				drawr.list = cParts;
			}
			else
			{
				drawr.list.AddLast(cParts);
			}
		}
	}

	/*
		マップの足タイプのIDを取得する
	 */
	public COLATR_CHARA_FOOT GetDefFootID()
	{
		return (COLATR_CHARA_FOOT)MapInfo.def_foot_id;
	}

	/*
		機能ポイント発動チェック用ファンクション( 移動予定 )
	 */
	public CFuncPointCheck CreateFuncCheck()
	{
		// A fresh snapshot: later EffectStep or SetNowTime calls do not alter a check already
		// created.
		return new CFuncPointCheck
		{
			time = GetNowTime(),
			anm_cnt = anm_cnt
		};
	}

	/*
		時間処理に係るもの
	 */
	public void SetTimeEnable(bool flag)
	{
		MapInfo.time_enable = flag;
	}

	public void SetTimeSmooth(bool flag)
	{
		MapInfo.time_smooth = flag;
	}

	public bool GetTimeEnable()
	{
		return (MapInfo.time_enable);
	}

	public void SetNowTime(float time)
	{
		now_time = time;
	}

	public float GetNowTime()
	{
		// With time disabled the map always reports 12.0, so bands, sun position and lighting all
		// see one fixed time.
		if (MapInfo.time_enable)
		{
			return (now_time);
		}
		return (12.0f);
	}

	public TIME GetNowTimeBand()
	{
		// Thresholds are tested in ascending order; times below MORNING_TIME and from NIGHT_TIME
		// on both count as NIGHT, so night covers both ends of the day.
		float time = GetNowTime();

		if (time < xmap.MORNING_TIME)
		{
			return TIME.NIGHT;
		}
		if (time < xmap.NOON_TIME)
		{
			return TIME.MORNING;
		}
		if (time < xmap.EVENING_TIME)
		{
			return TIME.NOON;
		}
		if (time < xmap.NIGHT_TIME)
		{
			return TIME.EVENING;
		}
		return TIME.NIGHT;
	}

	public int GetNowTimeLightBand()
	{
		// With 4 infos the named bands are used; otherwise the 24-unit day, starting at 9.0, is
		// split into num equal bands. With num 3 each spans 8: time 5.0 becomes 5-9+24 = 20, band
		// 20/8 = 2, and time 17.0 gives 8/8 = band 1.
		int num = MapInfo.light_time_num;
		if (num <= 1)
		{
			return (0);
		}
		if (num == 4)
		{
			return (int)GetNowTimeBand();
		}
		float time = GetNowTime();
		time -= 9.0f;
		if (time < 0.0f)
		{
			time += 24.0f;
		}
		float g_time = 24.0f / num;

		return (((int)((time) / g_time)) % num);
	}

	public Vector3 GetSunPoint()
	{
		// The fixed point is rotated about Z by time*2π/24, then about Y by MapInfo.north
		// converted from radians; at time 0 the Z turn is zero, at 12.0 it is π, taking y from
		// -2900 to +2900.
		Vector4 pos = new Vector4(0.0f, -2900.0f, 1700.0f, 1.0f);

		float ang = mg_calc.mgAngleLimit(mg_calc.PI2 * GetNowTime() / 24.0f);

		float north = MapInfo.north;

		Matrix4x4 mat_y = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0.0f, 0.0f, ang * Mathf.Rad2Deg), Vector3.one);
		Matrix4x4 mat_x = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0.0f, north * Mathf.Rad2Deg, 0.0f), Vector3.one);

		Matrix4x4 mat_w = mat_x * mat_y;
		return (Vector3)(mat_w * pos);
	}

	/*
		ライティング情報取得
	 */
	private static mgLightInfo local_light = new mgLightInfo();
	/// <summary>
	/// Static scratch buffers shared by every CMap instance; l and ratio hold 12 entries, so
	/// light_time_num must not exceed 12, and overlapping calls would overwrite each other.
	/// </summary>
	private static CMapLightingInfo[] l = new CMapLightingInfo[12];
	private static float[] ratio = new float[12];
	private static DirLight[] dlit = new DirLight[4];
	public void GetLightInfo(ref CMapLightingInfo li)
	{
		if (!li)
		{
			return;
		}

		// An active light number at or beyond light_time_num, or disabled time, selects that
		// single info unchanged; if that info does not exist, the time-based path below runs
		// instead.
		int num = MapInfo.light_time_num;

		if ((GetActiveLightNo() >= num) || !GetTimeEnable())
		{
			int no = GetActiveLightNo();
			CMapLightingInfo light = GetLightingInfo(no);
			if (light)
			{
				li.CopyFrom(light);
				return;
			}
		}

		// Any absent info returns early and leaves li untouched.
		for (int i = 0; i < num; i++)
		{
			l[i] = MapInfo.GetLightingInfo(i);
			if (!l[i])
			{
				return;
			}
		}

		// Without smoothing, li is a plain copy of the current band's info.
		int time = GetNowTimeLightBand();
		CMapLightingInfo light1 = l[time];
		li.CopyFrom(light1);

		if (!MapInfo.time_smooth)
		{
			return;
		}

		// Ambient, background, environment colors, fog and directional lights are summed with the
		// band weights; bands with weight 0 are skipped.
		int ratio_num = GetTimeLightingRatio(ratio);

		for (int j = 0; j < dlit.Length; j++)
		{
			dlit[j].Init();
		}


		int fog_num = 0;
		Color ambi_col = Color.clear;
		Color a_col = Color.clear;
		Vector4 fog_param = Vector4.zero;
		Color32 fog_color = new Color32();
		Color bg_col = Color.clear;
		Color bg_col2 = Color.clear;

		// 環境光

		for (int i = 0; i < ratio_num; i++)
		{
			if (ratio[i] <= 0.0f)
			{
				continue;
			}
			a_col += l[i].ambient * ratio[i];
			bg_col += l[i].bg_color * ratio[i];
			bg_col2 += l[i].bg_color2 * ratio[i];
			ambi_col += l[i].env_col * ratio[i];
			if (l[i].fog_flag)
			{
				fog_color += (Color)l[i].fog_param.fogcolor * ratio[i];

				Vector4 p = new Vector4(l[i].fog_param.fog_near, l[i].fog_param.fog_far, l[i].fog_param.fog_min, l[i].fog_param.fog_max);
				fog_param += p * ratio[i];

				fog_num++;
			}
			for (int j = 0; j < dlit.Length; j++)
			{
				dlit[j].dir += l[i].dirlight[j].dir * ratio[i];
				dlit[j].color += l[i].dirlight[j].color * ratio[i];
			}
		}

		// Snaps an alpha that the weighted sum left a float error away from 0x80 back to it, as
		// 0x80*0.3 + 0x80*0.7 can.
		if (Mathf.Abs(a_col.a - 0x80) < 0.01f)
		{
			a_col.a = 0x80;
		}

		li.ambient = a_col;
		li.env_col = ambi_col;
		li.bg_color = bg_col;
		li.bg_color2 = bg_col2;

		li.dirlight[0].color = dlit[0].color;
		for (int i = 0; i < dlit.Length; i++)
		{
			// A zero summed direction keeps the direction copied from the current band's info.
			if (dlit[i].dir.sqrMagnitude > 0.0f)
			{
				li.dirlight[i].dir = dlit[i].dir.normalized;
			}
			li.dirlight[i].color = dlit[i].color;
		}

		// Light 0 always follows the sun; a y below 0.2 is raised to 0.2 and renormalized, which
		// keeps it close to 0.2.
		Vector3 dir = GetSunPoint();
		dir.Normalize();
		if (dir.y < 0.2f)
		{
			dir.y = 0.2f;
			dir.Normalize();
		}
		li.dirlight[0].dir = dir;

		li.fog_param.fogcolor = fog_color;
		li.fog_param.fog_near = fog_param.x;
		li.fog_param.fog_far = fog_param.y;
		li.fog_param.fog_min = fog_param.z;
		li.fog_param.fog_max = fog_param.w;
		// True when any weighted info has fog.
		li.fog_flag = (fog_num > 0);
	}

	public void GetLightingRatio(float[] ratio)
	{
		// Four-band weights: the current band gets 1 - r and the next, wrapping modulo TIME.NUM,
		// gets r, which grows from 0 once time passes that band's transition start and reaches 1
		// after CHANGE_TIME; halfway through, both get 0.5.
		float time = GetNowTime();
		for (int i = 0; i < (int)TIME.NUM; i++)
		{
			ratio[i] = 0.0f;
		}

		float r = 0;
		TIME band = GetNowTimeBand();
		int next_band = (int)(band + 1) % (int)TIME.NUM;
		switch (band)
		{
			case TIME.MORNING:
				if (time > xmap.MORING_NOON_TIME)
				{
					r = (time - xmap.MORING_NOON_TIME) / xmap.CHANGE_TIME;
				}
				break;
			case TIME.NOON:
				if (time > xmap.NOON_EVENING_TIME)
				{
					r = (time - xmap.NOON_EVENING_TIME) / xmap.CHANGE_TIME;
				}
				break;
			case TIME.EVENING:
				if (time > xmap.EVENING_NIGHT_TIME)
				{
					r = (time - xmap.EVENING_NIGHT_TIME) / xmap.CHANGE_TIME;
				}
				break;
			// Night blends only in its part before MORNING_TIME; from NIGHT_TIME on r stays 0.
			case TIME.NIGHT:
				if ((time < xmap.MORNING_TIME) && (time > xmap.NIGHT_MORING_TIME))
				{
					r = (time - xmap.NIGHT_MORING_TIME) / xmap.CHANGE_TIME;
				}
				break;
		}

		ratio[(int)band] = (1.0f - r);
		ratio[next_band] = r;
	}

	public int GetTimeLightingRatio(float[] ratio)
	{
		// Here r weights the current band and falls from 1 toward 0 during the last CHANGE_TIME
		// before the band ends, the rest going to the next band; returns num.
		int num = MapInfo.light_time_num;
		if (num == 4)
		{
			GetLightingRatio(ratio);
			return (num);
		}
		float time = GetNowTime();

		for (int i = 0; i < num; i++)
		{
			ratio[i] = 0.0f;
		}

		// num 0 or 1 puts full weight on index 0.
		if (num <= 1)
		{
			ratio[0] = 1.0f;
			return (num);
		}

		float r = 1.0f;

		int band = GetNowTimeLightBand();
		int next_band = (band + 1) % num;
		// Band bounds on the day starting at 9.0: with num 3 and time 0.5 the band is 1, start 17,
		// end 25, and since time is below 1.0 the end wraps to 1, leaving 0.5 to go.
		float time_start = band * (24.0f / num) + 9.0f;
		if (time_start >= 24.0f)
		{
			time_start -= 24.0f;
		}
		float time_end = time_start + (24.0f / num);
		if ((time_end > 24.0f) && (time < 1.0f))
		{
			time_end -= 24.0f;
		}

		if ((time_end - time) < xmap.CHANGE_TIME)
		{
			r = (time_end - time) / xmap.CHANGE_TIME;
		}

		ratio[band] = r;
		ratio[next_band] = 1.0f - r;

		return (num);
	}

	/* ライティング比率取得(太陽判定用) */
	public void GetLightingSunRatio(float[] ratio)
	{
		// In the last 2 units before MORNING_TIME indices 2 and 3 are zeroed; between 3 and 2
		// units before, index 2 falls linearly from 1 to 0, so 2.5 before gives 0.5. While index 2
		// stays positive, 1 and 3 are zeroed.
		float time = GetNowTime();
		GetLightingRatio(ratio);

		if (time < xmap.MORNING_TIME)
		{
			if (time > xmap.MORNING_TIME - 2.0f)
			{
				ratio[2] = 0.0f;
				ratio[3] = 0.0f;
			}
			else if (time > (xmap.MORNING_TIME - 3.0f))
			{
				ratio[2] = 1.0f - (time - (xmap.MORNING_TIME - 3.0f));
			}
		}
		if (ratio[2] > 0.0f)
		{
			ratio[1] = ratio[3] = 0.0f;
		}
	}

	/* ライティング比率取得(フレア用) */
	public void GetLightingFlareRatio(float[] ratio)
	{
		// Same four-band weights with index 2 forced to 0.
		GetLightingRatio(ratio);
		ratio[2] = 0.0f;
	}

	public void SetActiveLightNo(int no)
	{
		MapInfo.SetActiveLightNo(no);
	}

	public int GetActiveLightNo()
	{
		return (MapInfo.GetActiveLightNo());
	}

	public CMapLightingInfo GetLightingInfo(int no)
	{
		return (MapInfo.GetLightingInfo(no));
	}

	////////////////////////////
	/// サウンド
	////////////////////////////

	public int GetSeSrcVolPan(int[] se_no, float[] vol, float[] pan, int max_num)
	{
		// Map-level sources are read with an identity matrix, then each enabled FP part with SOUND
		// status with its local-to-world matrix; total_num is passed as the offset so each call
		// appends after the previous ones.
		CFuncPointCheck f_check = CreateFuncCheck();

		int total_num = 0;
		Matrix4x4 pmtx = Matrix4x4.identity;
		int num = mapfunc.GetSeSrcVolPan(ref pmtx, FuncPointMngr, f_check, se_no, vol, pan, max_num, 0);
		total_num += num;
		int p_num;
		CMapParts[] pts = GetPlaceParts(CMap.PTS.FP, out p_num);
		for (int i = 0; i < p_num; i++)
		{
			CMapParts parts = pts[i];
			if (!parts)
			{
				continue;
			}
			if (!parts.IsEnable())
			{
				continue;
			}
			if ((parts.FuncPointMngr.GetFuncStatus() & FUNC_ST.SOUND) == 0)
			{
				continue;
			}

			parts.GetLWMatrix(out pmtx);
			// A non-positive max_num returns before any part is processed.
			if (max_num <= 0)
			{
				return (total_num);
			}
			num = mapfunc.GetSeSrcVolPan(ref pmtx, parts.FuncPointMngr, f_check, se_no, vol, pan, max_num, total_num);
			total_num += num;
		}
		return total_num;
	}

	/*
		エフェクト用アニメカウントを進める
	 */
	public void EffectStep()
	{
		// anm_cnt is the truncated count, for example 3 after three calls.
		anm_cntf++;
		anm_cnt = (int)anm_cntf;
	}

	public virtual void AnimeStep(CObjAnimeEnv env = null)
	{
		// Steps every FP part with one shared check, then each object animation whose point passes
		// that check; the FP table is trimmed to copied parts, so the assert expects no nulls.
		CFuncPointCheck f_check = CreateFuncCheck();

		int num;
		CMapParts[] pts = GetPlaceParts(CMap.PTS.FP, out num);

		for (int i = 0; i < num; i++)
		{
			CMapParts parts = pts[i];
			Debug.Assert(parts != null);
			parts.AnimeStep(f_check, env);
		}

		if (ObjAnimeNum <= 0)
		{
			return;
		}
		if (ObjAnime == null)
		{
			return;
		}

		for (int i = 0; i < ObjAnimeNum; i++)
		{
			CObjAnime objanime = ObjAnime[i];

			if (!objanime.func)
			{
				continue;
			}
			if (objanime.func.Check(f_check) == false)
			{
				continue;
			}
			objanime.Step(env);
		}
	}
	////////////////////////////

	public virtual void Step(float step = 1.0f)
	{
	}

	/*
		実行中クラスの確認
	 */
	public virtual string Iam()
	{
		// Virtual so a derived map can report another name; this class reports CMap.
		return ("CMap");
	}

	/*
		メンバの初期化
	 */
	public virtual void Initialize()
	{
		// Tables are allocated on the first call only; later calls reuse them and reset their
		// contents.
		if (PlaceList == null)
		{
			PlaceList = mg_memory.NEW_TABLE<PLACE_LIST>(null, (int)MAP_PTS_TYPE.TYPE_NUM);
			PartsGroup = mg_memory.NEW_TABLE<CPartsGroup>(null, 32);
			DrawRect = mg_memory.NEW_TABLE<CDrawRectParts>(null, 24);
			PtsList = mg_memory.NEW_TABLE<PTS_LIST>(null, (int)PTS.LIST_NUM);
		}

		// Calls the base InitFrame explicitly, because this class's InitFrame override calls
		// Initialize and would recurse.
		base.InitFrame();

		for (int i = 0; i < (int)MAP_PTS_TYPE.TYPE_NUM; i++)
		{
			MapPartsList[i] = null;
			PlaceList[i].Init();
		}

		for (int i = 0; i < (int)PTS.LIST_NUM; i++)
		{
			PtsList[i].Init();
		}

		draw_parts_num = 0;
		DrawPartsList = null;
		// Counts match the allocations above: 24 draw rects and 32 groups.
		draw_rect_num = 24;
		for (int i = 0; i < 24; i++)
		{
			DrawRect[i].Initialize();
		}

		PartsGroupNum = 32;
		for (int i = 0; i < 32; i++)
		{
			PartsGroup[i].Initialize();
		}

		PartsEvent = false;

		FuncPointMngr.Initialize();
		ObjAnimeNum = 0;
		ObjAnime = null;
		now_time = 0.0f;

		pFireRaster = null;

		anm_cntf = 0.0f;	//[mod]エフェクト用アニメカウント
		anm_cnt = 0;

		// BBox is zeroed and marked invalid until PlacePartsEnd merges a box.
		bbox_flag = false;
		mg_calc.mgZeroVectorW(out BBox.max);
		mg_calc.mgZeroVectorW(out BBox.min);

		m_blResetAlphaFade = false;
	}

	public override void InitFrame()
	{
		// Re-initializing the frame resets the whole map.
		Initialize();
	}

	/*
		マップに設置されたパーツを管理するクラス
	 */
	private class PLACE_LIST : CppClass
	{
		/// <summary>
		/// Head of the linked list of placed parts of one type, plus an optional table of TableNum
		/// entries.
		/// </summary>
		private CList<CMapParts> PlaceList;
		private int TableNum;
		private CMapParts[] Table;

		public PLACE_LIST()
		{
		}

		public CList<CMapParts> GetTop()
		{
			return (PlaceList);
		}

		public CList<CMapParts> AddList()
		{
			// Appends an empty node, or makes it the head, and returns it for the caller to fill.
			CList<CMapParts> pc = new CList<CMapParts>();
			if (pc == null)
			{
				return null;
			}

			if (PlaceList == null)
			{
				PlaceList = pc;
			}
			else
			{
				PlaceList.AddLast(pc);
			}
			return (pc);
		}

		public void CreateTable(int num, mgCStack stack)
		{
			// TableNum is set only when a table is returned, so a failed allocation keeps the old
			// count.
			Table = mg_memory.NEW_TABLE<CMapParts>(null, num);
			if (Table != null)
			{
				TableNum = num;
			}
		}

		public CMapParts[] GetTable(out int num)
		{
			num = TableNum;
			return (Table);
		}

		public void ResizeTable(int num)
		{
			// Only shrinks: the array is kept and just the count lowered; larger sizes or a null
			// table are ignored.
			if (num >= TableNum)
			{
				return;
			}
			if (Table == null)
			{
				return;
			}
			TableNum = num;
		}

		public void Init()
		{
			// Forgets the head and table, so the next AddList starts a new list.
			PlaceList = null;
			TableNum = 0;
			Table = null;
		}
	}

	/*
		マップの表示するパーツ群
	*/
	private class PTS_LIST : CppClass
	{
		/// <summary>
		/// May be less than pts.Length once CreatePlaceListTable trims it; readers stop at num.
		/// </summary>
		public int num;
		public CMapParts[] pts;

		public PTS_LIST()
		{
		}

		public void Init()
		{
			num = 0;
			pts = null;
		}
	}

	/// <summary>
	/// A value type, so DrawPartsList[i].pts = parts writes into the array element itself without a
	/// separate object per entry.
	/// </summary>
	private struct DRAW_PARTS
	{
		public CMapParts pts;
	};
}
