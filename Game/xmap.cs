/*
 * Loads map layout scripts into the current CMap. map_tag and cfg_tag bind tag names to handler
 * methods. Each handler takes an SPI_STACK positioned at its first argument plus the argument
 * count n, reads values through strinput, and returns 1 on success or 0 on failure. Handlers keep
 * their progress in static fields, so tags must come in order: PARTS opens a parts definition that
 * PIECE..PIECE_END and FUNC_DATA..FUNC_DATA_END fill until PARTS_END, while MAP_PARTS collects a
 * placement that MAP_PARTS_END commits. The class also holds the time-band boundaries, the build
 * offset added to placed positions, and CheckFuncEvent, which tests whether a position triggers an
 * event function point.
 */
using UnityEngine;
using sceVu0IVECTOR = mgVu0UBVECTOR;

using UnityEngine;


public static class xmap {

#region got from xmap.h

    /// <summary>
    /// Fixed capacities. In this class only MAX_TIME_LIGHT_NUM and MAP_OCCLUSION_NUM are read, as
    /// an argument-count limit and a string-length limit.
    /// </summary>
    public const int MAX_TIME_LIGHT_NUM = 12;
    public const int MAP_DRAWRECT_NUM = 24;
    public const int MAP_MDSLIST_NUM = 8;
    public const int MAP_OCCLUSION_NUM = 16;
    public const int MAP_PARTS_GROUP_NUM = 32;
    public const int ENABLE_LIGHT_NUM = 4;
    public const int ENABLE_PLIGHT_NUM = 4;

#endregion

    /// <summary>
    /// Map that the handlers write into. It must be assigned before a script is parsed, since
    /// PARTS, FUNC_DATA, MAP_PARTS_END and the cfg handlers dereference it without a null check.
    /// </summary>
    public static CMap mapMap;
    /// <summary>
    /// Parts node opened by PARTS and cleared by PARTS_END or MAP_PARTS. Parts-scoped handlers
    /// return 0 while it is null.
    /// </summary>
    public static CList<CMapParts> mapNowMapParts;
    /// <summary>
    /// Piece node created by PIECE and attached to the open parts by PIECE_END. It stays set after
    /// PIECE_END until the next PIECE replaces it.
    /// </summary>
    public static CList<CMapPiece> mapNowMapPiece;


    /// <summary>
    /// Placement state gathered between MAP_PARTS and MAP_PARTS_END and consumed by
    /// mapMAP_PARTS_END. MAP_PARTS resets all of these fields.
    /// </summary>
    private static string mapPlacePartsName;
    private static string mapMapPartsName;
    private static string mapMapPartsID;
    private static Vector3 mapPos;
    private static Vector3 mapRot;
    private static Vector3 mapScale;
    private static bool mapShow;
    private static CObjectDrawFlag mapDrawFlag = new CObjectDrawFlag();


    public static int mapCameraInfoIdx;
    public static int mapCameraRectIdx;

    /// <summary>
    /// Function point currently being filled. mapNowFp is the same object when it is a CFuncPoint
    /// and null otherwise. Handlers that need CFuncPoint members check mapNowFp, while the name,
    /// position and place handlers use mapNowFpBase.
    /// </summary>
    public static CFuncPointBase mapNowFpBase;
    public static CFuncPoint mapNowFp;
    /// <summary>
    /// True between PARTS and PARTS_END. It routes FUNC_DATA and FUNC_POINT_END to the open parts'
    /// manager instead of the map's, and stops FUNC_POS from adding the build offset.
    /// </summary>
    public static bool mapPtsFunc;
    public static bool mapAddMode;

    /// <summary>
    /// Set once cfgFUNC_DATA has reserved 64 entries in the map's function point manager, so later
    /// config FUNC_DATA tags take points from that reserve without reserving again.
    /// </summary>
    public static bool ReserveFuncFlag;
    public static int WaterIndex;

    /// <summary>
    /// Start values of each time band. Each transition starts CHANGE_TIME before the band it leads
    /// into, as the derived properties below compute.
    /// </summary>
    public static float CHANGE_TIME = 1F;
    public static float MORNING_TIME = 6F;
    public static float NOON_TIME = 9F;
    public static float EVENING_TIME = 17F;
    public static float NIGHT_TIME = 19F;

    /// <summary>
    /// Example: with MORNING_TIME 6 and CHANGE_TIME 1 the night-to-morning change starts at 5. The
    /// other three properties subtract CHANGE_TIME from their band start the same way, giving 8, 16
    /// and 18 with the defaults.
    /// </summary>
    public static float NIGHT_MORING_TIME {
        get { return xmap.MORNING_TIME - xmap.CHANGE_TIME; }
    }

    public static float MORING_NOON_TIME {
        get { return xmap.NOON_TIME - xmap.CHANGE_TIME; }

    }

    public static float NOON_EVENING_TIME {
        get { return xmap.EVENING_TIME - xmap.CHANGE_TIME; }
    }

    public static float EVENING_NIGHT_TIME {
        get { return xmap.NIGHT_TIME - xmap.CHANGE_TIME; }
    }

    /// <summary>
    /// Replaces all band boundaries at once, without checking their order or whether change is
    /// smaller than the gaps between them.
    /// </summary>
    public static void SetTimeBandTime(float mor, float non, float ev, float ngt, float change=1F) {
        xmap.MORNING_TIME = mor;
        xmap.NOON_TIME = non;
        xmap.EVENING_TIME = ev;
        xmap.NIGHT_TIME = ngt;
        xmap.CHANGE_TIME = change;
    }

    /// <summary>
    /// Reads back the five values SetTimeBandTime writes, in the same order.
    /// </summary>
    public static void GetTimeBandTime(out float mor, out float non, out float ev, out float ngt, out float change) {
        mor = xmap.MORNING_TIME;
        non = xmap.NOON_TIME;
        ev = xmap.EVENING_TIME;
        ngt = xmap.NIGHT_TIME;
        change = xmap.CHANGE_TIME;
    }


    /// <summary>
    /// Resets the build offset so positions from later scripts are used as written.
    /// </summary>
    public static void InitMapOffsetPosition() {
        map_build_offset_pos = Vector3.zero;
    }


    /// <summary>
    /// Offset added to each placed parts position in mapMAP_PARTS_END, and to function points given
    /// outside a parts definition in mapFUNC_POS. Positions inside a parts definition are not
    /// shifted.
    /// </summary>
    public  static Vector3 map_build_offset_pos = Vector3.zero;

    /// <summary>
    /// Shifts everything placed by scripts parsed afterwards. It stays in effect until changed
    /// again or until InitMapOffsetPosition runs.
    /// </summary>
    public  static void SetMapOffsetPosition(Vector3 pos) {
        map_build_offset_pos = pos;
    }


    /// <summary>
    /// Tag table for map layout scripts, pairing each tag name with the handler that reads its
    /// arguments.
    /// </summary>
    public static SPI_TAG_PARAM[] map_tag = {
		new SPI_TAG_PARAM("PARTS",              mapPARTS),
		new SPI_TAG_PARAM("FAR_CLIP",           mapFAR_CLIP),
		new SPI_TAG_PARAM("LIGHT_FLAG",         mapLIGHT_FLAG),
		new SPI_TAG_PARAM("MOVE_FLAG",          mapMOVE_FLAG),
		new SPI_TAG_PARAM("PIECE",              mapPIECE),
		new SPI_TAG_PARAM("PIECE_POS",          mapPIECE_POS),
		new SPI_TAG_PARAM("PIECE_NAME",         mapPIECE_NAME),
		new SPI_TAG_PARAM("PIECE_ROT",          mapPIECE_ROT),
		new SPI_TAG_PARAM("PIECE_SCALE",        mapPIECE_SCALE),
		new SPI_TAG_PARAM("PIECE_TIME",        mapPIECE_TIME),
		new SPI_TAG_PARAM("PIECE_END",          mapPIECE_END),
		new SPI_TAG_PARAM("PARTS_END",          mapPARTS_END),
		new SPI_TAG_PARAM("MAP_PARTS",          mapMAP_PARTS),
		new SPI_TAG_PARAM("MAP_FAR_CLIP",       mapMAP_FAR_CLIP),
		new SPI_TAG_PARAM("PARTS_NAME",         mapPARTS_NAME),
		new SPI_TAG_PARAM("PARTS_ID",           mapPARTS_ID),
		new SPI_TAG_PARAM("PARTS_POS",          mapPARTS_POS),
		new SPI_TAG_PARAM("PARTS_ROT",          mapPARTS_ROT),
		new SPI_TAG_PARAM("PARTS_SCALE",        mapPARTS_SCALE),
		new SPI_TAG_PARAM("MAP_PARTS_END",      mapMAP_PARTS_END),
		new SPI_TAG_PARAM("FUNC_DATA",          mapFUNC_DATA),
		new SPI_TAG_PARAM("FUNC_NAME",          mapFUNC_NAME),
		new SPI_TAG_PARAM("FUNC_FLAG",          mapFUNC_FLAG),
		new SPI_TAG_PARAM("FUNC_FIRE_DATA",     mapFUNC_FIRE_DATA),
		new SPI_TAG_PARAM("FUNC_EFFECT_NAME",   mapFUNC_EFFECT_NAME),
		new SPI_TAG_PARAM("FUNC_PLIGHT_DATA",   mapFUNC_PLIGHT_DATA),
		new SPI_TAG_PARAM("FUNC_ANIME_DATA",    mapFUNC_ANIME_DATA),
		new SPI_TAG_PARAM("FUNC_EVENT_DATA",    mapFUNC_EVENT_DATA),
		new SPI_TAG_PARAM("FUNC_KIND_TOUCH",	mapFUNC_KIND_TOUCH),
		new SPI_TAG_PARAM("FUNC_PLACE_DATA",    mapFUNC_PLACE_DATA),
		new SPI_TAG_PARAM("FUNC_POS",           mapFUNC_POS),
		new SPI_TAG_PARAM("FUNC_DATA_END",      mapFUNC_DATA_END),
		new SPI_TAG_PARAM("FUNC_POINT_END",     mapFUNC_POINT_END),
		new SPI_TAG_PARAM("FUNC_SOUND_DATA",    mapFUNC_SOUND_DATA),
	};

    /// <summary>
    /// Tag table for map config scripts. FUNC_NAME, FUNC_KIND_TOUCH and FUNC_POS reuse the map
    /// handlers, so they act on whichever point cfgFUNC_DATA made current.
    /// </summary>
    public static readonly SPI_TAG_PARAM[] cfg_tag = {
		new SPI_TAG_PARAM("DRAW_OFF_RECT",      cfgDRAW_OFF_RECT),
		new SPI_TAG_PARAM("OCCLUSION_PLANE",    cfgOCCLUSION_PLANE),
		new SPI_TAG_PARAM("FUNC_DATA",          cfgFUNC_DATA),
		new SPI_TAG_PARAM("FUNC_NAME",          mapFUNC_NAME),
		new SPI_TAG_PARAM("FUNC_EVENT_DATA",    cfgFUNC_EVENT_DATA),
		new SPI_TAG_PARAM("FUNC_KIND_TOUCH",    mapFUNC_KIND_TOUCH),
		new SPI_TAG_PARAM("FUNC_POS",           mapFUNC_POS),
		new SPI_TAG_PARAM("FUNC_DATA_END",      cfgFUNC_DATA_END),
	};


    /// <summary>
    /// Returns true when pos lies within range of point fc, measured in fc's local space, and the
    /// requested action suits the event flags. ev_info is created only after the range test passes,
    /// and dist stays 0 unless true is returned.
    /// </summary>
    public static bool CheckFuncEvent(CFuncPoint fc, Vector3 pos, int action, out MapEventInfo ev_info, out float dist, float range = (1F)) {
        dist = 0F;
        ev_info = null;

        // Points that fail their own Check are ignored before any geometry is computed.
        if (fc.Check(null) == false) {
            return false;
        }

        Matrix4x4 mat;
        fc.GetLWMatrix(out mat);
        Vector3 scale = fc.GetScale();
        // A zero scale axis would leave the local-to-world matrix without an inverse, so such
        // points never trigger.
        if (scale.x == 0F || scale.y == 0F || scale.z == 0F) {
            return false;
        }

        // Moves pos into the point's local space, so range is measured against the point's own
        // transform rather than in world units. The squared length is compared with range squared,
        // which avoids a square root.
        Vector3 loc_pos = mat.inverse.MultiplyPoint3x4(pos);
        float sqr_dist = loc_pos.sqrMagnitude;
        if (sqr_dist > range * range) {
            return false;
        }

        ev_info = new MapEventInfo();
        // Only a positive mark is copied; otherwise the MapEventInfo default is kept.
        if (fc.event_data.draw_mark > 0) {
            ev_info.draw_mark = fc.event_data.draw_mark;
        }
        ev_info.action = action;
        // Action filter: 0 is the automatic check, 1 an action and 2 an item. Events with neither
        // EV_ACTION nor EV_ITEM pass for any action. Otherwise, action 0 rejects events flagged
        // for action or item, 1 needs EV_ACTION and 2 needs EV_ITEM.
        if (((fc.event_data.type & EventTypeFlag.EV_ACTION) == 0) &&
            ((fc.event_data.type & EventTypeFlag.EV_ITEM) == 0)) {
            ;
        }
        else if (action == 0)	// check automatic event
        {
            if ((fc.event_data.type & EventTypeFlag.EV_ACTION) != 0) {
                return false;
            }
            if ((fc.event_data.type & EventTypeFlag.EV_ITEM) != 0) {
                return false;
            }
        }
        else if (action == 1) {
            if ((fc.event_data.type & EventTypeFlag.EV_ACTION) == 0) {
                return false;
            }
        }
        else if (action == 2) {
            if ((fc.event_data.type & EventTypeFlag.EV_ITEM) == 0) {
                return false;
            }
        }
        // An action-1 query on an event without EV_ACTION is downgraded to 0, so such events fall
        // into the automatic branch below.
        if (action == 1) {
            ev_info.action = ((fc.event_data.type & EventTypeFlag.EV_ACTION) != 0) ? 1 : 0;
        }
        ev_info.mat = mat;
        ev_info.block_sqr_dist = sqr_dist;

        // Automatic events must lie within one local unit. Ladder events continue and return true.
        // Every other automatic event is handed to cNaviWin with auto_event set to 1, and false is
        // returned.
        if (ev_info.action == 0) {
            if (sqr_dist > (1F)) {
                return false;
            }
            if ((fc.event_data.type & EventTypeFlag.EV_LADDER_B) != 0 || (fc.event_data.type & EventTypeFlag.EV_LADDER_T) != 0) {
                ;
            }
            else {
                cNaviWin.SetmAutoEventData(fc, ev_info, pos);
                cNaviWin.auto_event = 1;
                return false;
            }
        }


        // World distance from the point's origin (the matrix translation column) to pos.
        dist = mg_calc.mgDistVector((Vector3)mat.GetColumn(3), pos);

        return true;
    }

    private static bool IsAddMode() {
        return mapAddMode;
    }

    /// <summary>
    /// Placeholder handler that consumes no arguments and always reports success.
    /// </summary>
    private static int mapDummy(SPI_STACK st, int n) {
        return 1;
    }

    /// <summary>
    /// PARTS name [type]: starts a parts definition of the given MAP_PTS_TYPE (FULL when omitted)
    /// and registers it with the map. It sets mapPtsFunc so that following FUNC_DATA tags attach to
    /// it.
    /// </summary>
    private static int mapPARTS(SPI_STACK st, int n) {
        string name = strinput.spiGetStackString(st++);
        MAP_PTS_TYPE type = MAP_PTS_TYPE.FULL;

        if (n >= 2) {
            type = (MAP_PTS_TYPE)strinput.spiGetStackInt(st++);
        }

        CMapParts data = new CMapParts();
        if (!(bool)data) {
            return (0);
        }

        data.SetName(name);
        data.SetPartsName(name);

        // AddParts returns the new list node. The parts data is stored only if the node tests
        // valid; otherwise the tag fails and mapPtsFunc is left unchanged.
        mapNowMapParts = mapMap.AddParts(type);
        if ((bool)mapNowMapParts) {
            mapNowMapParts.SetData(data);
        }

        else {
            return (0);
        }

        mapPtsFunc = true;

        return (1);
    }

    /// <summary>
    /// Reads the shared draw-flag argument list: far clip distance and alpha fade flag, then
    /// optional near clip distance, clip shape and fade speed, selected by the count n.
    /// </summary>
    private static void GetObjectDrawFlag(ref CObjectDrawFlag dflag, SPI_STACK st, int n) {
        dflag.FarClipDist = strinput.spiGetStackFloat(st++);
        dflag.AlphaFadeFlag = strinput.spiGetStackBool(st++);
        if (n >= 3) {
            dflag.NearClipDist = strinput.spiGetStackFloat(st++);
        }

        // Distance clipping is switched on when either distance is positive. It is never switched
        // off here, so a zero pair keeps whatever flag was already set.
        if (dflag.FarClipDist > 0F || dflag.NearClipDist > 0F) {
            dflag.DistClipFlag = true;
        }

        // Only the exact string "box" changes the clip type, to 1. Any other value leaves it as it
        // was.
        if (n >= 4) {
            string str = strinput.spiGetStackString(st++);
            if (str != null) {
                if (str == "box") {
                    dflag.DistClipType = 1;
                }
            }
        }

        if (n >= 5) {
            dflag.SetFadeSpeed((FADE_SP_TYPE)strinput.spiGetStackInt(st++));
        }

    }

    /// <summary>
    /// FAR_CLIP: applies the draw-flag arguments to the open parts' own draw flag.
    /// </summary>
    private static int mapFAR_CLIP(SPI_STACK st, int n) {
        if (!(bool)mapNowMapParts) {
            return (0);
        }

        CMapParts obj = mapNowMapParts.GetData();
        if (!(bool)obj) {
            return (0);
        }

        CObjectDrawFlag flag = obj.GetDrawFlag();

        GetObjectDrawFlag(ref flag, st, n);

        return (1);
    }

    /// <summary>
    /// LIGHT_FLAG: one bool, stored as light_off on the open parts.
    /// </summary>
    private static int mapLIGHT_FLAG(SPI_STACK st, int n) {
        if (!(bool)mapNowMapParts) {
            return (0);
        }

        CMapParts obj = mapNowMapParts.GetData();
        if (!(bool)obj) {
            return (0);
        }

        obj.light_off = strinput.spiGetStackBool(st++);

        return (1);
    }

    /// <summary>
    /// MOVE_FLAG: four integers, each nonzero one setting a bit in the order 1, 2, 4, 8; for
    /// example, 1 0 1 0 gives 5. The flag is cleared first so bits from an earlier MOVE_FLAG do not
    /// remain.
    /// </summary>
    private static int mapMOVE_FLAG(SPI_STACK st, int n) {
        if (!(bool)mapNowMapParts) {
            return (0);
        }

        CMapParts obj = mapNowMapParts.GetData();
        if (!(bool)obj) {
            return (0);
        }

		obj.move_flag = 0;

		if (strinput.spiGetStackInt(st++)!=0) { obj.move_flag |= 1; }
        if (strinput.spiGetStackInt(st++)!=0) { obj.move_flag |= 2; }
        if (strinput.spiGetStackInt(st++)!=0) { obj.move_flag |= 4; }
        if (strinput.spiGetStackInt(st++)!=0) { obj.move_flag |= 8; }

        return (1);
    }

    /// <summary>
    /// PIECE name [enable]: starts a new piece in its own list node, which is attached to the parts
    /// only when PIECE_END runs. A null name fails before any node is made.
    /// </summary>
    private static int mapPIECE(SPI_STACK st, int n) {
        if (!(bool)mapNowMapParts) {
            return (0);
        }
        string name = strinput.spiGetStackString(st++);

        if (name == null) {
            return (0);
        }

        mapNowMapPiece = new CList<CMapPiece>();
        CMapPiece data = new CMapPiece();
        mapNowMapPiece.SetData(data);

        data.SetName(name);
        if (n>1) {
            data.SetEnable(strinput.spiGetStackBool(st++));
        }
        return (1);
    }

    /// <summary>
    /// A null name keeps the previous name and still reports success.
    /// </summary>
    private static int mapPIECE_NAME(SPI_STACK st, int n) {
        if (!(bool)mapNowMapPiece) {
            return (0);
        }

        CMapPiece data = mapNowMapPiece.GetData();
        string name = strinput.spiGetStackString(st++);

        if (name != null) {
            data.SetName(name);
        }

        return (1);
    }

    private static int mapPIECE_POS(SPI_STACK st, int n) {
        if (!(bool)mapNowMapPiece) {
            return (0);
        }
        CMapPiece data = mapNowMapPiece.GetData();
        if (!(bool)data) {
            return (0);
        }

        // Vectors occupy three stack slots, hence the advance by 3 after each vector read.
        sceVu0FVECTOR pos = (sceVu0FVECTOR)strinput.spiGetStackVector(st);
        st += 3;

        data.SetPosition(pos);

        return (1);
    }

    private static int mapPIECE_ROT(SPI_STACK st, int n) {
        if (!(bool)mapNowMapPiece) {
            return (0);
        }
        CMapPiece data = mapNowMapPiece.GetData();

        if (!(bool)data) {
            return (0);
        }

        sceVu0FVECTOR rot = (sceVu0FVECTOR)strinput.spiGetStackVector(st);
        st += 3;

        data.SetRotation(rot);

        return (1);
    }

    private static int mapPIECE_SCALE(SPI_STACK st, int n) {
        if (!(bool)mapNowMapPiece) {
            return (0);
        }
        CMapPiece data = mapNowMapPiece.GetData();
        if (!(bool)data) {
            return (0);
        }
        Vector3 scale = strinput.spiGetStackVector(st);
        st += 3;

        data.SetScale(scale);

        return (1);
    }

    /// <summary>
    /// PIECE_TIME start end: stores the two floats as the piece's time band.
    /// </summary>
    private static int mapPIECE_TIME(SPI_STACK st, int n) {
        if (!(bool)mapNowMapPiece) {
            return (0);
        }
        CMapPiece data = mapNowMapPiece.GetData();
        float st_ = strinput.spiGetStackFloat(st++);
        float ed_ = strinput.spiGetStackFloat(st++);

        data.SetTimeBand(st_, ed_);

        return (1);
    }

    /// <summary>
    /// Needs both an open parts and a current piece. The piece node is added to the parts' piece
    /// list.
    /// </summary>
    private static int mapPIECE_END(SPI_STACK st, int n) {
        if (!(bool)mapNowMapParts || !(bool)mapNowMapPiece) {
            return (0);
        }

        CMapParts parts = mapNowMapParts.GetData();
        if (!(bool)parts) {
            return (0);
        }

        parts.AddPiece(mapNowMapPiece);

        return (1);
    }

    /// <summary>
    /// PARTS_END: mapPtsFunc is cleared before the data check, so later function points go to the
    /// map even if this tag fails. The bounding box is built here, once all pieces have been added.
    /// </summary>
    private static int mapPARTS_END(SPI_STACK st, int n) {
        if (!(bool)mapNowMapParts) {
            return (0);
        }

        mapPtsFunc = false;

        CMapParts parts = mapNowMapParts.GetData();
        if (!(bool)parts) {
            return (0);
        }

        parts.CreateBoundBox();
        // Clearing the node makes parts-only tags fail until the next PARTS.
        mapNowMapParts = null;

        return (1);
    }

    /// <summary>
    /// MAP_PARTS name [show]: begins a placement and clears mapNowMapParts. It resets position,
    /// rotation, scale, draw flag, name and ID so values from the previous placement do not carry
    /// over.
    /// </summary>
    private static int mapMAP_PARTS(SPI_STACK st, int n) {
        string name = strinput.spiGetStackString(st++);
        mapNowMapParts = null;

        if (name == null) {
            return (0);
        }

        mapPlacePartsName = name;

        mapPos = Vector3.zero;
        mapRot = Vector3.zero;
        mapScale = Vector3.one;

        mapDrawFlag.InitDrawFlag();

        mapShow = true;
        if (n > 1) {
            mapShow = strinput.spiGetStackBool(st++);
        }

        // Empty strings mark the name and ID as not given. MAP_PARTS_END sets the ID only when it
        // is non-empty.
        mapMapPartsName = string.Empty;
        mapMapPartsID = string.Empty;

        return (1);
    }

    /// <summary>
    /// MAP_FAR_CLIP: fills the pending placement's draw flag, which is copied to the parts only if
    /// a clip distance ends up positive.
    /// </summary>
    private static int mapMAP_FAR_CLIP(SPI_STACK st, int n) {

        GetObjectDrawFlag(ref mapDrawFlag, st, n);

        return (1);
    }

    private static int mapPARTS_NAME(SPI_STACK st, int n) {
        string name = strinput.spiGetStackString(st++);

        if (name == null) {
            return (0);
        }

        mapMapPartsName = name;

        return (1);
    }

    private static int mapPARTS_ID(SPI_STACK st, int n) {
        string name = strinput.spiGetStackString(st++);
        if (name == null) {
            return (0);
        }

        mapMapPartsID = name;

        return (1);
    }

    /// <summary>
    /// PARTS_POS, PARTS_ROT and PARTS_SCALE each store one vector for the pending placement. The
    /// build offset is added to the position later, not here.
    /// </summary>
    private static int mapPARTS_POS(SPI_STACK st, int n) {
        mapPos = strinput.spiGetStackVector(st);

        return (1);
    }

    private static int mapPARTS_ROT(SPI_STACK st, int n) {
        mapRot = strinput.spiGetStackVector(st);

        return (1);
    }

    private static int mapPARTS_SCALE(SPI_STACK st, int n) {
        mapScale = strinput.spiGetStackVector(st);

        return (1);
    }

    /// <summary>
    /// MAP_PARTS_END: places the pending parts at its position plus map_build_offset_pos. For
    /// example, PARTS_POS (10,0,5) with offset (100,0,0) places it at (110,0,5). Draw flag,
    /// visibility and ID are then applied to the returned parts.
    /// </summary>
    private static int mapMAP_PARTS_END(SPI_STACK st, int n) {
        Vector3 pos = mapPos + map_build_offset_pos;
        CMapParts parts = mapMap.PlaceParts(mapPlacePartsName, mapMapPartsName, pos, mapRot, mapScale);
        if (!(bool)parts) {
            return (0);
        }

        if (mapDrawFlag.FarClipDist > 0F || mapDrawFlag.NearClipDist > 0F) {
            parts.SetDrawFlag(mapDrawFlag);
        }
        parts.SetEnable(mapShow);

        if (mapMapPartsID.Length > 0) {
            parts.SetPartsID(mapMapPartsID);
        }

        return (1);
    }

    /// <summary>
    /// FUNC_DATA type on: clears the current point and maps the type string to FP_TYPE. It then
    /// adds a point of that type to the open parts' manager while mapPtsFunc is set, or to the
    /// map's manager otherwise. An unknown string fails and leaves no point current.
    /// </summary>
    private static int mapFUNC_DATA(SPI_STACK st, int n) {
        mapNowFp = null;
        mapNowFpBase = null;

        string type_str = strinput.spiGetStackString(st++);

        if (type_str == null) {
            return (0);
        }

        FP_TYPE type = FP_TYPE.NOT;
        if (type_str == "effect") {
            type = FP_TYPE.START;
        }

        else if (type_str == "fire") {
            type = FP_TYPE.FIRE;
        }
        else if (type_str == "flare") {
            type = FP_TYPE.FLARE;
        }
        else if (type_str == "plight") {
            type = FP_TYPE.LIGHT;
        }
        else if (type_str == "anime") {
            type = FP_TYPE.ANIME;
        }
        else if (type_str == "invent") {
            type = FP_TYPE.INVENT;
        }
        else if (type_str == "event") {
            type = FP_TYPE.EVENT;
            // Sets mapMap.PartsEvent whenever an event point is declared.
            mapMap.PartsEvent = true;
        }
        else if (type_str == "sound") {
            type = FP_TYPE.SOUND;
        }
        else if (type_str == "pos") {
            type = FP_TYPE.POS;
        }
        else if (type_str == "place") {
            type = FP_TYPE.EXTEND;
        }
        else if (type_str == "rndplace") {
            type = FP_TYPE.RND_PLACE;
        }
        else if (type_str == "blur") {
            type = FP_TYPE.BLUR;
        }
        else {
            return (0);
        }

        if (xmap.mapPtsFunc) {
            if (!(bool)mapNowMapParts) {
                return (0);
            }

            CMapParts parts = mapNowMapParts.GetData();

            if ((bool)parts) {
                mapNowFpBase = parts.FuncPointMngr.Add(type);
                // The as cast leaves mapNowFp null when the manager returns a point that is not a
                // CFuncPoint. Tags that need a CFuncPoint then fail for this point.
                mapNowFp = mapNowFpBase as CFuncPoint;
            }

            else {
                mapNowFp = null;
            }
        }

        else {
            mapNowFpBase = mapMap.FuncPointMngr.Add(type);
            mapNowFp = mapNowFpBase as CFuncPoint;
        }

        if (!(bool)mapNowFpBase) {
            return (0);
        }

        // The type is stored on the base again, and the second argument sets on_flg.
        mapNowFpBase.type = type;
        mapNowFpBase.on_flg = strinput.spiGetStackBool(st++);

        return (1);
    }

    private static int mapFUNC_NAME(SPI_STACK st, int n) {
        if (!(bool)mapNowFpBase) {
            return (0);
        }

        string name = strinput.spiGetStackString(st++);

        if (name == null) {
            return (0);
        }

        mapNowFpBase.name = name;

        return (1);
    }

    /// <summary>
    /// FUNC_FLAG flag group start end: when the point is not a CFuncPoint, the arguments are
    /// skipped and success is still returned.
    /// </summary>
    private static int mapFUNC_FLAG(SPI_STACK st, int n) {
        if (!(bool)mapNowFpBase) {
            return (0);
        }

        if (!(bool)mapNowFp) {
            return (1);
        }

        mapNowFp.flg_no = strinput.spiGetStackInt(st++);
        mapNowFp.grp_id = strinput.spiGetStackInt(st++);
        mapNowFp.st = strinput.spiGetStackFloat(st++);
        mapNowFp.et = strinput.spiGetStackFloat(st++);

        return (1);
    }

    /// <summary>
    /// FUNC_FIRE_DATA r g b flare [raster] [plight] [se] [tex]: RGB plus the flare bool take four
    /// arguments, so optional fields start at n = 5.
    /// </summary>
    private static int mapFUNC_FIRE_DATA(SPI_STACK st, int n) {
        if (!(bool)mapNowFp) {
            return (0);
        }

        Color color = strinput.spiGetStackRGB(st);
        st += 3;
        // Black means the color was not given and is replaced by a default color. Otherwise
        // channels are scaled by 128, so an input of (1, 0.5, 0) becomes (128, 64, 0). Alpha is
        // always 128.
        if (color.r + color.g + color.b == 0F) {
            color.r = 128F;
            color.g = 90F;
            color.b = 38F;
        }
        else {
            color *= 128F;
        }

        color.a = 128F;
        mapNowFp.fire_data.color = color;
        // The script's bool turns the flare on, so it is stored inverted in flare_off.
        mapNowFp.fire_data.flare_off = !strinput.spiGetStackBool(st++);

        if (n >= 5) {
            mapNowFp.fire_data.raster_on = strinput.spiGetStackBool(st++);
        }

        if (n >= 6) {
            mapNowFp.fire_data.plight = strinput.spiGetStackInt(st++);
        }

        // -1 is the sound number when no seventh argument is given.
        mapNowFp.fire_data.se_no = -1;
        if (n >= 7) {
            mapNowFp.fire_data.se_no = strinput.spiGetStackInt(st++);
        }

        if (n >= 8) {
            mapNowFp.fire_data.texid = strinput.spiGetStackInt(st++);
        }

        return (1);
    }

    /// <summary>
    /// FUNC_PLIGHT_DATA r0 r g b type ...: five fixed arguments, then optional flags from n = 6.
    /// </summary>
    private static int mapFUNC_PLIGHT_DATA(SPI_STACK st, int n) {
        if (!(bool)mapNowFp) {
            return (0);
        }

        mapNowFp.light_data.r0 = strinput.spiGetStackFloat(st++);
        Color color = strinput.spiGetStackRGB(st);
        st += 3;
        mapNowFp.light_data.type = (FP_LTYPE)strinput.spiGetStackInt(st++);

        // DEC colors are given in 0-255 and normalised; others are halved. For example, DEC
        // (255,128,0) becomes about (1, 0.5, 0).
        if (mapNowFp.light_data.type == FP_LTYPE.DEC) {
            color *= (1F / 255F);
        }
        else {
            color *= 0.50F;
        }

        color.a = 0F;

        // rm grows with the square root of the brightest channel. r0 100 with a max channel of 1
        // gives 100 × 1 × 0.25 = 25; a max of 0.25 gives 12.5.
        float cmax = mg_calc.mg_max3(color.r, color.g, color.b);
        mapNowFp.light_data.rm = mapNowFp.light_data.r0 * Conversion.sqrt(cmax) * 0.25F;

        mapNowFp.light_data.color = color;

        if (n >= 6) {
            mapNowFp.light_data.chara = strinput.spiGetStackBool(st++);
        }

        if (n >= 7) {
            mapNowFp.light_data.fake = strinput.spiGetStackBool(st++);
        }

        if (n >= 8) {
            mapNowFp.light_data.other = strinput.spiGetStackBool(st++);
        }

        if (n >= 9) {
            mapNowFp.light_data.c_only = strinput.spiGetStackBool(st++);
        }

        if (n >= 10) {
            mapNowFp.light_data.anime = strinput.spiGetStackInt(st++);
        }

        if (n >= 11) {
            mapNowFp.light_data.anm_ratio = strinput.spiGetStackFloat(st++);
        }

        // The constant here equals 12, so anm_time is read only with twelve or more arguments.
        if(n >= MAX_TIME_LIGHT_NUM) {
            mapNowFp.light_data.anm_time = strinput.spiGetStackFloat(st++);
        }

        return (1);
    }

    /// <summary>
    /// FUNC_ANIME_DATA: three object names, type, change mode and three vectors fill fourteen
    /// slots. x_only is reset to false, then optional x_only, local and diff follow.
    /// </summary>
    private static int mapFUNC_ANIME_DATA(SPI_STACK st, int n) {
        if (!(bool)mapNowFp) {
            return (0);
        }

        CFuncAnimeData data = mapNowFp.anime_data;

        data.obj1 = strinput.spiGetStackString(st++);
        data.obj2 = strinput.spiGetStackString(st++);
        data.obj3 = strinput.spiGetStackString(st++);
        data.type = (FP_ATYPE)strinput.spiGetStackInt(st++);
        data.chng = (FP_AMOVE)strinput.spiGetStackInt(st++);
        data.st = strinput.spiGetStackVector(st);
        st += 3;
        data.ad = strinput.spiGetStackVector(st);
        st += 3;
        data.ed = strinput.spiGetStackVector(st);
        st += 3;
        data.x_only = false;

        if (n >= 15) {
            data.x_only = strinput.spiGetStackBool(st++);
        }

        if (n >= 16) {
            data.local = (sbyte)strinput.spiGetStackInt(st++);
        }

        if (n >= 17) {
            data.diff = (FP_ADIFF)strinput.spiGetStackInt(st++);
        }

        return (1);
    }

    /// <summary>
    /// FUNC_EVENT_DATA kind mark p0 p1 p2 p3 [str] [action] [item] [fade]: the kind string is read
    /// first but applied after the numbers. An unknown or null kind gives EV_TYPE_NOT, replacing
    /// any earlier type bits.
    /// </summary>
    private static int mapFUNC_EVENT_DATA(SPI_STACK st, int n) {
        if (!(bool)mapNowFp) {
            return (0);
        }

        string type_str = strinput.spiGetStackString(st++);

        EventTypeFlag type = EventTypeFlag.EV_TYPE_NOT;
        CFuncEventData data = mapNowFp.event_data;

        data.draw_mark = (DRAW_MARK)strinput.spiGetStackInt(st++);
        data.param0 = strinput.spiGetStackInt(st++);
        data.param1 = strinput.spiGetStackInt(st++);
        data.param2 = strinput.spiGetStackInt(st++);
        data.param3 = strinput.spiGetStackInt(st++);

        if (type_str != null) {
            if (type_str == "door") {
                type = EventTypeFlag.FP_EV_DOOR;
            }
            else if (type_str == "ed_door") {
                type = EventTypeFlag.FP_EV_EDIT_DOOR;
            }
            else if (type_str == "lddr_b") {
                type = EventTypeFlag.EV_LADDER_B;
            }
            else if (type_str == "lddr_t") {
                type = EventTypeFlag.EV_LADDER_T;
            }
            else if (type_str == "close_door") {
                type = EventTypeFlag.FP_EV_CLOSE_DOOR;
            }
            else if (type_str == "t_box") {
                type = EventTypeFlag.FP_EV_T_BOX;
                // t_box always gets DRAW_MARK.RED, overriding the mark argument.
                data.draw_mark = DRAW_MARK.RED;
            }
        }

        data.type = type;

        if (n >= 7) {
            string _str = strinput.spiGetStackString(st++);
            if (_str != null) {
                // The string is asserted to be shorter than MAP_OCCLUSION_NUM (16) characters.
                Debug.Assert((_str.Length < MAP_OCCLUSION_NUM));
                data.str = _str;
            }
        }

        // Optional bools add EV_ACTION and EV_ITEM on top of the kind. The tenth argument both
        // sets and clears EV_FADE_OUT.
        if (n >= 8) {
            bool _flg = strinput.spiGetStackBool(st++);
            if (_flg) {
                data.type |= EventTypeFlag.EV_ACTION;
			}
		}

        if (n >= 9) {
            bool _flg = strinput.spiGetStackBool(st++);
            if (_flg) {
                data.type |= EventTypeFlag.EV_ITEM;
			}
		}

        if (n >= 10) {
            bool _flg = strinput.spiGetStackBool(st++);
            if (_flg) {
                data.type |= EventTypeFlag.EV_FADE_OUT;
            }
			else {
				data.type &= ~EventTypeFlag.EV_FADE_OUT;
			}
		}

        DebugDefs.MapLog("### SET EVENT [" + mapNowFp.name + "]");
        return (1);
    }

    /// <summary>
    /// FUNC_KIND_TOUCH str id: stores both values into the event data whatever the point's type.
    /// </summary>
    private static int mapFUNC_KIND_TOUCH(SPI_STACK st, int n) {
        if (!(bool)mapNowFp) {
            return (0);
        }

        string str = strinput.spiGetStackString(st++);
        int id = strinput.spiGetStackInt(st++);

        CFuncEventData data = mapNowFp.event_data;

        data.funceventstr = str;
        data.funceventstr_id = id;

        return (1);
    }

    /// <summary>
    /// FUNC_PLACE_DATA place lod: valid only when the current base point is a CFpPlace. It reads
    /// mapNowFpBase, so it works even when mapNowFp is null.
    /// </summary>
    private static int mapFUNC_PLACE_DATA(SPI_STACK st, int n) {
        CFpPlace extend = mapNowFpBase as CFpPlace;
        if (!(bool)extend) {
            return (0);
        }

        extend.place = (DQ_FP_PLACE_DATAID)strinput.spiGetStackInt(st++);
        extend.lod = strinput.spiGetStackInt(st++);

        return (1);

    }

    /// <summary>
    /// FUNC_SOUND_DATA se near far vol type v0 v1: five scalars, then two vectors of three slots
    /// each.
    /// </summary>
    private static int mapFUNC_SOUND_DATA(SPI_STACK st, int n) {
        if (!(bool)mapNowFp) {
            return (0);
        }

        CFuncSoundData data = mapNowFp.sound_data;

        data.se_no = strinput.spiGetStackInt(st++);
        data.near_dist = strinput.spiGetStackFloat(st++);
        data.far_dist = strinput.spiGetStackFloat(st++);
        data.vol = strinput.spiGetStackInt(st++);
        data.type = strinput.spiGetStackInt(st++);
        data.param[0] = (sceVu0FVECTOR)strinput.spiGetStackVector(st);
        st += 3;
        data.param[1] = (sceVu0FVECTOR)strinput.spiGetStackVector(st);
        st += 3;
        // Both vectors get w = 1 after reading, since the stack supplies only xyz.
        data.param[0].w = data.param[1].w = 1F;

        return (1);
    }

    /// <summary>
    /// Sets the effect name and resets its id to 0.
    /// </summary>
    private static int mapFUNC_EFFECT_NAME(SPI_STACK st, int n) {
        if (!(bool)mapNowFp) {
            return (0);
        }

        string name = strinput.spiGetStackString(st++);
        if (name == null) {
            return (0);
        }

        mapNowFp.effect_data.name = name;
        mapNowFp.effect_data.id = 0;
        return (1);
    }

    /// <summary>
    /// FUNC_POS pos rot scale: nine floats. Outside a parts definition the build offset is added to
    /// pos. Each rotation axis goes through mgAngleLimit before it is stored.
    /// </summary>
    private static int mapFUNC_POS(SPI_STACK st, int n) {
        float size;
        int[] flag;
        Vector3 dvec;
        Matrix4x4 mat;

        if (!(bool)mapNowFpBase) {
            return (0);
        }

        Vector3 pos = strinput.spiGetStackVector(st);
        st += 3;
        Vector3 rot = strinput.spiGetStackVector(st);
        st += 3;
        Vector3 scale = strinput.spiGetStackVector(st);
        st += 3;

        if (!xmap.mapPtsFunc) {
            pos += map_build_offset_pos;
        }

        mapNowFpBase.SetPosition(pos);
        rot.x = mg_calc.mgAngleLimit(rot.x);
        rot.y = mg_calc.mgAngleLimit(rot.y);
        rot.z = mg_calc.mgAngleLimit(rot.z);
        mapNowFpBase.SetRotation(rot);
        mapNowFpBase.SetScale(scale);

        // Event points then override the stored scale and position. Ladders with every axis at
        // most 1.1 get 25, EV_T_BOX gets 20, and other events whose axes truncate to 1 after
        // adding 0.1 get 15. For example, scale (0.95, 1, 1.02) truncates to (1,1,1) and becomes
        // 15, while (2,1,1) is kept.
        if ((bool)mapNowFp && mapNowFp.type == FP_TYPE.EVENT) {
            CFuncEventData edata = mapNowFp.event_data;

            if ((edata.type & EventTypeFlag.EV_LADDER_T) != 0 || (edata.type & EventTypeFlag.EV_LADDER_B) != 0) {
                if (scale.x <= (1.1f) && scale.y <= (1.1f) && scale.z <= (1.1f)) {
                    size = (25f);
                    scale.z = scale.y = scale.x = size;
                }
            }
            else if ((edata.type & EventTypeFlag.EV_T_BOX) != 0) {
                size = (20f);
                scale.z = scale.y = scale.x = size;
            }
            else {
                flag = new int[3];
                flag[0] = (int)(scale.x + (0.1f));
                flag[1] = (int)(scale.y + (0.1f));
                flag[2] = (int)(scale.z + (0.1f));
                if (flag[0] == 1 && flag[1] == 1 && flag[2] == 1) {
                    size = (15f);
                    scale.z = scale.y = scale.x = size;
                }
            }

            mapNowFp.SetScale(scale);

            // Door events move the point by (-2, 0, -12), rotated about Y by rot.y. Other events
            // keep dvec at zero, so SetPosition just writes pos again.
            dvec = Vector3.zero;
            if ((edata.type & EventTypeFlag.EV_DOOR) != 0) {
                dvec.x = -2;
                dvec.z = -12;
            }

            mg_calc.mgRotMatrixY(out mat, rot.y);
            mg_calc.mgApplyMatrixW0(out dvec, mat, dvec);
            mapNowFp.SetPosition(pos + dvec);
        }

        return (1);
    }

    /// <summary>
    /// Closes the current point, so later point tags fail until the next FUNC_DATA.
    /// </summary>
    private static int mapFUNC_DATA_END(SPI_STACK st, int n) {
        mapNowFp = null;
        mapNowFpBase = null;

        return (1);
    }

    /// <summary>
    /// FUNC_POINT_END: calls UpdateStatus on the manager that received the points, chosen by
    /// mapPtsFunc in the same way as in FUNC_DATA.
    /// </summary>
    private static int mapFUNC_POINT_END(SPI_STACK st, int n) {
        CFuncPointMngr mngr;

        if (mapPtsFunc) {
            if (!(bool)mapNowMapParts) {
                return (0);
            }

            CMapParts parts = mapNowMapParts.GetData();

            if (!(bool)parts) {
                return (0);
            }

            mngr = parts.FuncPointMngr;
        }

        else {
            mngr = mapMap.FuncPointMngr;
        }

        mngr.UpdateStatus();

        return (1);
    }

    /// <summary>
    /// DRAW_OFF_RECT: two boxes given as min and max vectors, twelve slots in all, passed to
    /// CreateDrawRect with false as the third argument.
    /// </summary>
    private static int cfgDRAW_OFF_RECT(SPI_STACK st, int n) {
        mgVu0FBOX apmBox;
        mgVu0FBOX cullBBox;

        apmBox.min = strinput.spiGetStackVector(st);
        st += 3;
        apmBox.max = strinput.spiGetStackVector(st);
        st += 3;

        cullBBox.min = strinput.spiGetStackVector(st);
        st += 3;
        cullBBox.max = strinput.spiGetStackVector(st);
        st += 3;

        mapMap.CreateDrawRect(apmBox, cullBBox, false);

        return (1);
    }

    /// <summary>
    /// Accepts the tag without reading its arguments.
    /// </summary>
    private static int cfgOCCLUSION_PLANE(SPI_STACK st, int n) {
        return (1);
    }

    /// <summary>
    /// Config FUNC_DATA type: reserves 64 map-level point slots on first use, then accepts only the
    /// event and pos types and takes a point from the reserve. Unlike map FUNC_DATA, it reads no on
    /// flag and ignores mapPtsFunc.
    /// </summary>
    private static int cfgFUNC_DATA(SPI_STACK st, int n) {

        if (!xmap.ReserveFuncFlag) {
            mapMap.FuncPointMngr.Reserve(64);
            xmap.ReserveFuncFlag = true;
        }

        FP_TYPE type = FP_TYPE.NOT;
        string type_str = strinput.spiGetStackString(st++);

        if (type_str == null) {
            return (0);
        }

        if (type_str == "event") {
            type = FP_TYPE.EVENT;
            mapMap.PartsEvent = true;
        }
        else if (type_str == "pos") {
            type = FP_TYPE.POS;
        }
        else {
            return (0);
        }


        mapNowFp = mapMap.FuncPointMngr.AddFromReserve(type);
        mapNowFpBase = mapNowFp;

        if (!(bool)mapNowFp) {
            return (0);
        }

        return (1);
    }

    /// <summary>
    /// FUNC_EVENT_DATA no [mode]: a mode string replaces the type and draw mark outright; check and
    /// item add the red mark, and invent adds the blue one. An unknown mode fails after no has been
    /// stored, and a null mode keeps the type but still clears the mark.
    /// </summary>
    private static int cfgFUNC_EVENT_DATA(SPI_STACK st, int n) {
        if (!(bool)mapNowFp) {
            return (0);
        }

        mapNowFp.event_data.no = strinput.spiGetStackInt(st++);

        if (n > 1) {

            string _str = strinput.spiGetStackString(st++);
            mapNowFp.event_data.draw_mark = 0;
            if (_str != null) {
                if (_str == "every") {
                    mapNowFp.event_data.type = EventTypeFlag.EV_EVERY;
                }
                else if (_str == "action") {
                    mapNowFp.event_data.type = EventTypeFlag.EV_ACTION;
                }
                else if (_str == "check") {
                    mapNowFp.event_data.type = EventTypeFlag.EV_ACTION;
                    mapNowFp.event_data.draw_mark = DRAW_MARK.RED;
                }
                else if (_str == "item") {
                    mapNowFp.event_data.type = EventTypeFlag.EV_ITEM;
                    mapNowFp.event_data.draw_mark = DRAW_MARK.RED;
                }
                else if (_str == "invent") {
                    mapNowFp.event_data.type = EventTypeFlag.EV_ACTION;
                    mapNowFp.event_data.draw_mark = DRAW_MARK.BLUE;
                }
                else {
                    return (0);
                }
            }
        }

        DebugDefs.MapLog("### cfg: event: " + mapNowFp.name);
        return (1);
    }

    /// <summary>
    /// Clears only mapNowFp. mapNowFpBase keeps pointing at the last config point until the next
    /// FUNC_DATA.
    /// </summary>
    private static int cfgFUNC_DATA_END(SPI_STACK st, int n) {
        mapNowFp = null;

        return (1);
    }

}
