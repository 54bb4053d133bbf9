/*
 * Field control helpers for the controlled character: ladder climbing, pushing and pulling map
 * parts, walking up to a liftable part, fall detection with its camera, slippery-floor velocity,
 * foot effects, poison-floor damage and event-battle bookkeeping. Each feature keeps its state in
 * static fields (LadderInfo, PushCtrlInfo, ThrowCtrlInfo, the chara_fall_* group, poison_dist,
 * ev_btl_info). So an Init or Check call has to fill that state before the matching per-frame
 * routine runs, and an End, Exit or final mode later clears it. The per-frame routines read the
 * stick through GetCtrlInputVolume or DbgGetScePad, move the character and parts through scene and
 * collision calls, and report progress through a mode field or a return code; PushCtrlLoop and
 * ThrowCtrlLoop return 0 while running and 1 when finished. The search helpers fill the shared
 * MapPartsList and pick the part that the push and lift flows then drive.
 */
using Debug = cpp.Debug;
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public static class dq_ctrl_ext
{
    // ハシゴ動作中
    public const int LADDER_UP = 1;
    /// <summary>
    /// LadderMode values stored by InitLadder: LADDER_UP starts at the bottom stand point and
    /// climbs, LADDER_DOWN starts at the top and descends. CheckLadderMode treats any positive
    /// value as active.
    /// </summary>
    public const int LADDER_DOWN = 2;

	/// <summary>
	/// Returned by SearchFuncReaction when a name contains "-rng"; every other name gives 0.
	/// </summary>
	public const int FUNCREACTION_RANGE = 1;


    #region The_definition

    //--- 足下エフェクト

    public const int FEF_NONE		= 0;
    /// <summary>
    /// Foot-effect kinds. GetFootEffectID maps a motion's foot id onto these values, and
    /// GetDqFootEffectName uses the value as an index into its name table, so the numbering must
    /// stay in step with that table.
    /// </summary>
    public const int FEF_SAND		= 1;    //--- 砂系
    public const int FEF_WATER		= 2;    //--- 水系
    public const int FEF_GLASS		= 3;    //--- ガラス
    public const int FEF_SNOW		= 4;    //--- 雪
    public const int FEF_GLASS_KARE = 5;	//--- ガラス枯れ
    public const int FEF_TOPO_SAND	= 6;	//--- 闇ポルトチャモロの歩いた後に残る砂
    public const int FEF_DOKU		= 7;	//--- ドクトリル
    public const int FEF_SAND_DARK	= 8;	//--- 暗い土煙.
    /// <summary>
    /// Exclusive upper bound checked by GetDqFootEffectName, equal to the nine entries of its name
    /// table.
    /// </summary>
    public const int FEF_MAX		= 9;
    #endregion

    #region 押し引きオブジェクト制御
    /// <summary>
    /// State shared by the push/pull flow. InitPushCtrl fills it, PushCtrlLoop advances it once per
    /// frame, and ExitPushCtrl or the END mode clears it again. IsPushControl and IsFreePush read
    /// it.
    /// </summary>
    public static PUSHCTRL_INFO PushCtrlInfo = new PUSHCTRL_INFO();							//!< 押し引きオブジェクト移動用情報
    /// <summary>
    /// The same record type, used for walking up to a liftable part: InitThrowCtrl fills it,
    /// ThrowCtrlLoop drives it, IsThrowControl checks its mode.
    /// </summary>
    public static PUSHCTRL_INFO ThrowCtrlInfo = new PUSHCTRL_INFO();							//!< 持ち上げオブジェクト移動用情報

    /// <summary>
    /// Pass attribute given to UnityMoveCheck and UnityCheckMoveCircle when PushCtrlLoop slides a
    /// freely movable part.
    /// </summary>
    const COLATR_CHARA_PASS PUSH_COL_PASS_ATTR = COLATR_CHARA_PASS.CTRLCHRONLY;		//!< 当たり判定する属性

    /// <summary>
    /// TARU_NAME, THUBO_NAME and JYORO_NAME are the part names that SearchEnableThrowObj collects;
    /// a placed part is found only when its name matches one of them exactly.
    /// </summary>
    public const string TARU_NAME   = "p_taru";    //!< 樽のMapPartsの名前
    public const string   THUBO_NAME   = "p_tsubo";    //!< 壷のMapPartsの名前
    public const string KIBAKO_NAME = "p_kibako";  //!< 木箱のMapPartsの名前
    public const string   JYORO_NAME   = "p_joro";     //!< ジョーロのMapPartsの名前

    // ハシゴ
    const float LADDER_UNIT = 8f;           //!< ハシゴの単位
    /// <summary>
    /// LdrNext moves by this amount at each rung step, so one "はしごのぼりＬ" or "はしご降りＬ" cycle covers 16
    /// units of height.
    /// </summary>
    const float LADDER_UP_HEIGHT = 16f;     //!< 1回に昇降する高さ
    /// <summary>
    /// Gap below the top point. Descending starts at LdrPos.y − 40, and climbing stops as soon as
    /// the character passes LdrTopPos.y − 40.
    /// </summary>
    const float LADDER_DOWN_HEIGHT = 40f;   //!< 上端からのつかまり位置
    /// <summary>
    /// Step passed to mgVectorInterpolate while the character walks to StdPos during LDR_TURN.
    /// </summary>
    const float LADDER_WALK = 1.1f;         //!< ハシゴ前まで歩く速度
    
    // 動作系
    const float	PUSH_MOVE_FRM = 20f;    //! @brief 何フレームで動かすか
    /// <summary>
    /// PUSH_MOVE_FRM (20) is used three ways: as the stroke length (move_len = direction × 20), as
    /// padding of the bounding box in InitPushCtrl, and as the stand distance of box parts. A
    /// stroke moves 1 unit per frame, so it lasts 20 frames, which is where 0.05 × walk_count
    /// reaches a motion weight of 1.0. During a stroke, walk_count must exceed
    /// PUSH_FASTINPUT_WAITFRM before a held stick is buffered into fast_in for the next stroke.
    /// </summary>
    const int PUSH_FASTINPUT_WAITFRM = 18;	//! @brief 高速押し判定で受け付けるフレーム数
    const float	PUSH_MOVE_LONG = 1f;	//!< 移動量
    /// <summary>
    /// Step passed to mgVectorInterpolate while the character walks to the push or lift stand
    /// point.
    /// </summary>
    const float	PUSH_WALK = 3f;    	//! @brief 歩く時の移動距離
    
    #endregion

    /// <summary>
    /// Entry count of push_objinfo. InitPushCtrl and SearchEnablePushObj use it as the loop bound,
    /// so it has to change together with that table.
    /// </summary>
    const int PUSHPARTS_OBJINFO_NUM = 4;

   	/// <summary>
   	/// Pairs a main map name with the SE number that plays while a part is being pushed on that
   	/// map.
   	/// </summary>
   	private struct NAME_SE_
	{
        public string   map_name;	// マップ名
		public short	se_no;	// SE番号
        public NAME_SE_(string n, short se)
        {
            map_name = n;
            se_no = se;
        }
	};
    /// <summary>
    /// InitPushCtrl scans this table in order and stops at the entry whose map_name is null, so
    /// that entry has to stay last. A map without an entry keeps SE number 0.
    /// </summary>
    private static NAME_SE_[] push_se_table = new NAME_SE_[] {
    new NAME_SE_( "d03"  , 109 ),
    new NAME_SE_( "t03"  , 134 ),
    new NAME_SE_( "t03i01"  , 134 ),
    new NAME_SE_( "x05"  , 134 ),
    new NAME_SE_(null     , 0 ),	// マップ名NULL.
    };
	// 刺客の剣のオブジェクト名
	const string push_obj_ngname0 = "p18_kenshi-0";
	// もう一つの刺客の剣のオブジェクト名
	const string push_obj_ngname1 = "p18_kenshi-2";
    /// <summary>
    /// Pushable parts as (name, div, init_rot). With div 4 the character can stand at four points
    /// around the part, spaced 90° apart starting from the part's yaw plus init_rot, and every
    /// stroke is snapped to a 10-unit grid and ray-checked. With div −1 the part is free: there is
    /// one stand point, on the character's side, and the part slides with circle collision.
    /// </summary>
    private static PUSHPARTS_OBJECTINFO[]	push_objinfo = {
        new PUSHPARTS_OBJECTINFO( "p18_kenshi", 4, 0 ),		// 刺客の剣の部分(十字)
        new PUSHPARTS_OBJECTINFO( "p18a_kenshi2", 4, 0 ),	// もう一つの刺客の剣の部分(逆十字)
        new PUSHPARTS_OBJECTINFO( "p01_t03zou", -1, Mathf.PI / 3 ),	// さんぞうの銅像
        new PUSHPARTS_OBJECTINFO( "p21_majin_move", -1, Mathf.PI / 3 ),	// グレイグの自由に動かせる箱
    };

    private static Vector3 brange = new Vector3();
    
    #region 落下
    /// 作業用
    const int FALL_CAM_CHNG_CNT = 12;
		
    /// <summary>
    /// Both ends of the old-to-next ray in CheckFallCharacter are raised by this amount, so the ray
    /// runs 4 units above the feet.
    /// </summary>
    const float FALL_VEC_H = 4.0f;				//!< 落下する時の水平方向の移動ベクトルを計算する時の上方向のベクトル
    const float FALL_ENABLE_HEIGHT = 2.5f;		//!< 通常移動と判定する最大高度

    const int	FALL_CEHCK_CNT = 12;			//!< 落下キャラの地面チェック入力があるまでの無視するフレーム数
    /// <summary>
    /// FALL_CAM_CHNG_CNT (12) is the fall count at which camera type 1 switches from the saved
    /// camera to the landing view. Falls at least FALL_CAPTURE_HEIGHT (70) high also get the screen
    /// capture and cross-fade one frame before that switch.
    /// </summary>
    const float FALL_CAPTURE_HEIGHT = 70.0f;	//!< 高いところから落ちた時に撮影処理。70いかない高さから落ちた場合ブレまくってカッコ悪い為。
    /// <summary>
    /// With camera type 1, the camera-to-landing visibility ray is cast only for falls at least
    /// this high; lower falls never set chara_fall_camera_rothokan.
    /// </summary>
    const float FALL_CAM_CHANGE_HEIGHT = 60.0f;	//!< 落ちるカメラをステージ背景を入れ込む奴にするか キャラの背中を大きく写す方にするか暗転撮影するか
    /// <summary>
    /// BootFallAction sets this to 1 and InitFallControl sets it back to 0; IsNowFall treats any
    /// positive value as falling.
    /// </summary>
    public static sbyte chara_fall_flg = 0;    //!< 1=落下中 2=舗装部落下中 3舗装部へ落下直前処理 0=通常移動中

    /// パラメータ
    static short chara_fall_cnt = 0;
    /// <summary>
    /// Drop measured by CheckFallCharacter from the next position down to the floor below; 0 means
    /// no fall was detected.
    /// </summary>
    static float chara_fall_height = 0;
    /// <summary>
    /// Landing point found by CheckFallCharacter's downward probe; BootFallAction aims its camera
    /// checks at it.
    /// </summary>
    static Vector3 chara_fall_pos = new Vector3();
    /// <summary>
    /// Character velocity at detection; its horizontal part, rescaled to 80, places the type 1
    /// landing camera.
    /// </summary>
    static Vector3 chara_fall_vec = new Vector3();
	/// <summary>
	/// Landing-view camera position that BootFallAction computes and collision-corrects, and that
	/// CharaFallCamera uses from count 12 on.
	/// </summary>
	static Vector3 chara_fall_campos = new Vector3();
	/// <summary>
	/// Camera position saved by BootFallAction and held during the first frames of a type 1 fall.
	/// </summary>
	static Vector3 chara_fall_campos_prev = new Vector3();
	/// <summary>
	/// Camera reference point saved together with chara_fall_campos_prev.
	/// </summary>
	static Vector3 chara_fall_camref_prev = new Vector3();
	/// <summary>
	/// Set to 1 when the ray from the camera to the landing point hits map geometry;
	/// IsUsedFallCamera reads it.
	/// </summary>
	static sbyte chara_fall_camera_rothokan = 0;
    /// <summary>
    /// Selects between the type 0 and type 1 branches of BootFallAction, CharaFallCamera and
    /// IsUsedFallCamera.
    /// </summary>
    static sbyte fall_camera_type = 0;     //!< 落下時のカメラの種類
    /// <summary>
    /// Capacity of m_MapPartsTbl, the scratch table filled by both part searches.
    /// </summary>
    const int PTS_NUM = 256;
	const int PUSHOBJ_PARTS_NUM = 256;
	
	/// 滑り関連
	/// 初期化タイミングが複数箇所あるのでメンバに引き上げ.
	public static Vector3	chara_slip_vec = new Vector3();					//!< 滑り時のベクトル
	/// <summary>
	/// Cleared by CheckFallCharacter and BootFallAction.
	/// </summary>
	public static int chara_slip_down = 0;    //!< 滑っている(滑降中)かどうか

    /// とりあえずメンバに引き上げ.
    static float	poison_dist = 0;				//!< HP減少用距離
    #endregion

    #region All_Variables
    /// <summary>
    /// Unit stroke direction chosen when a stroke starts in STANBY; it is reused on every frame of
    /// that stroke.
    /// </summary>
    static Vector3 add_dir = new Vector3(0,0,0);
	/// <summary>
	/// Buffered direction for the next push stroke: +1 forward, −1 back, 0 none. It is set once
	/// walk_count passes PUSH_FASTINPUT_WAITFRM and cleared when the next stroke starts or is
	/// blocked.
	/// </summary>
	static int fast_in = 0;
	/// <summary>
	/// Frame count within the current stroke; the motion weight is 0.05 × walk_count.
	/// </summary>
	static short walk_count = 0;
	
	/// <summary>
	/// Push or pull loop motion chosen at the start of a stroke.
	/// </summary>
	static string now_drive_mot;
	// 滑り時のモーション
	const int SLIP_MOT_WALK = 0;	//!< セットしているモーション歩き
	const int SLIP_MOT_RUN = 1;		//!< セットしているモーション駆け足
    /// <summary>
    /// Entry count of the SCcp2FTEff table in GetFootEffectID.
    /// </summary>
    const int DQ_FT_NUM = 30; // キャラモーションの足のエフェクトの数
    
    #endregion

    static float start_chara_y;
    #region MoveCaluc

    /// <summary>
    /// ctrl_infoから アナログコントローラーの入力ボリュームを取得.
    /// </summary>
    /// <param name="fx"></param>
    /// <param name="fy"></param>
    /// <param name="tenkey_off"></param>
    public static void GetCtrlInputVolume(out float fx, out float fy, bool tenkey_off)
    {
        // The stick is read from the emulated pad object when the field GUI scene is switched off,
        // and from the on-screen pad otherwise. If the pad object is missing, both volumes come
        // out 0.
        if (DebugDefs.UI_FIELDNGUI_SCENE_OFF)
        {
            Vector2 direction = Vector2.zero;
            if (VPS2DualShock2.Get() != null)
            {
                direction = VPS2DualShock2.Get().direction;
            }
            fx = direction.x;
            // Y is negated, so pushing the stick up gives a negative fy. The push and lift loops
            // rotate (fx, fy) by the camera yaw with this sign.
            fy = -direction.y;
        }
        else
        {
            Vector2 direction = FieldGUIManager.GUIPad.direction;
            fx = direction.x;
            fy = -direction.y;
        }
    }
    #endregion

	#region Bridge

    /// <summary>
    /// 吊り橋の初期化
    /// </summary>
    public static void DqCtrlBridgeInit()
    {
        // The flag is cleared first, so IsBridgeExecuting reports false even when no bridge object
        // exists.
        hanging_bridge.g_hb_bridgeFlag = false;

        if((bool)dq_main.h_bridge) dq_main.h_bridge.Reset();
        // Clears the on and swing flags of slots 0 and 1 of g_hb_bridgeInfo.
        for (int ii = 0; ii < 2; ii++)
        {
            hanging_bridge.g_hb_bridgeInfo[ii].on = false;
            hanging_bridge.g_hb_bridgeInfo[ii].swing = false;
        }
    }

    /// <summary>
    /// 吊り橋のセットアップ
    /// </summary>
    /// <param name="scene"></param>
    public static void DqCtrlBridgeSetUp(dqCScene scene)
    {
            // Looks up the map part named "hasi" in the given scene.
            CMap map = dq_fieldmap.SearchAreaMapParts(scene, "hasi");//"hasi"はマップに置かれているパーツの名前。

            // The flag is raised only when both the map part and the bridge object exist;
            // otherwise the bridge stays off.
            if ((bool)map&&(bool)dq_main.h_bridge)
            {
                dq_main.h_bridge.SetUp(map, "hasi",scene);//ハンディング・ブリッジへ、マップ情報を渡す。
                hanging_bridge.g_hb_bridgeFlag = true;
            }
    }

    /// <summary>
    /// 吊り橋の終了
    /// </summary>
    public static void DqCtrlBridgeEnd()
    {
        // Same as DqCtrlBridgeInit, except that the per-slot on and swing flags are left as they
        // are.
        hanging_bridge.g_hb_bridgeFlag = false;

        if((bool)dq_main.h_bridge)dq_main.h_bridge.Reset();
    }

    /// <summary>
    /// 吊り橋が動作中かどうか(対象：g_hb_bridgeFlag）
    /// </summary>
    /// <returns></returns>
    public static bool IsBridgeExecuting()
    {
        return (hanging_bridge.g_hb_bridgeFlag);
    }
    #endregion

    #region Ladder
    public static LADDER_INFO LadderInfo = new LADDER_INFO();	// the C++ held the record itself, not a pointer

    /// <summary>
    /// ハシゴ動作の開始
    /// </summary>
    /// <param name="mode">LADDER_UP / LADDER_DOWN</param>
    /// <param name="scene"></param>
    /// <param name="edata"></param>
    public static void InitLadder(int mode, CScene scene, CSceneEventData edata)
    {
        UIDebug.Log("ハシゴモード開始");
        FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.LadderMode);

        CCharacter2 chara = scene.GetControlChara();

        // The mode and event data are recorded first; LadderStep 0 makes LadderControl start from
        // its first state.
        LadderInfo.LadderMode = (sbyte)mode;
        LadderInfo.EventData = edata;
        LadderInfo.LadderStep = 0;
        // Column 3 of the placement matrix is its translation, which is the ladder's base point.
        LadderInfo.LdrPos = (Vector3)edata.info.mat.GetColumn(3);

        Vector3 bottom_ofs, top_ofs, walk_ofs, cam_ofs;
        // The four offsets start at zero so that only the components set below are non-zero.
        mg_calc.mgZeroVector(out top_ofs);
        mg_calc.mgZeroVector(out bottom_ofs);
        mg_calc.mgZeroVector(out walk_ofs);
        mg_calc.mgZeroVector(out cam_ofs);

        // SpMode 1 blocks descending in LadderControl. CtrlNum and EndMode restart at 0, and
        // LDR_BTM or LDR_TOP later sets EndMode.
        LadderInfo.SpMode = 0;
        LadderInfo.CtrlNum = 0;
        LadderInfo.EndMode = 0;

        // フラグが立つまで降りられないハシゴ
        if (dq_mapinfo.SearchMapNo("d07") == dq_mapjump.GetNowMapNo() && !dq_main.SaveData.Scenario.GetBitFlag(492))
        {
            // On map "d07", until scenario bit 492 is set, this ladder can only be climbed.
            LadderInfo.SpMode = 1;
        }

        // Local offsets in the ladder's space: the walk point and the top stand point are 10 back,
        // the bottom stand point is 10 forward, and the default camera is at (60, 0, 100).
        walk_ofs.z = -10.0f;
        bottom_ofs.z = 10.0f;
        top_ofs.z = -10.0f;
        cam_ofs.x = 60.0f;
        cam_ofs.z = 100.0f;

        // 拡縮を除いた配置行列
        Matrix4x4 mat = new Matrix4x4();
        Vector3 axis;
        // Each axis column is normalized, so the offsets keep their length even when the ladder is
        // placed with a scale.
        for (int ii = 0; ii < 3; ii++)
        {
            mg_calc.mgVu0Normalize(out axis, (Vector3)edata.info.mat.GetColumn(ii));
            mat.SetColumn(ii, axis);
        }
        mat.SetColumn(3, edata.info.mat.GetColumn(3));

        mg_calc.mgApplyMatrixW0(out walk_ofs, mat, walk_ofs);
        mg_calc.mgApplyMatrixW0(out top_ofs, mat, top_ofs);
        mg_calc.mgApplyMatrixW0(out bottom_ofs, mat, bottom_ofs);
        mg_calc.mgApplyMatrixW0(out cam_ofs, mat, cam_ofs);

        // Event parameters: param1 is the ladder height, param2 is the foot SE used on the rungs,
        // and param3 is the foot SE of the far end.
        float height = edata.param.param1;
        LadderInfo.LdrSound = edata.param.param2;
        // The character's current foot SE belongs to the end it stands at now, and the event's
        // param3 to the other end; the two branches below assign them that way.
        int foot_now = chara.GetFootSeNo();
        int foot_event = edata.param.param3;

        mg_calc.mgVu0AddVector(out LadderInfo.LdrTopPos, LadderInfo.LdrPos, top_ofs);
        mg_calc.mgVu0AddVector(out LadderInfo.LdrBottomPos, LadderInfo.LdrPos, bottom_ofs);
        mg_calc.mgVu0AddVector(out LadderInfo.LdrCamPos, LadderInfo.LdrPos, cam_ofs);

        // Example: with LdrPos.y 0, height 80 and LADDER_UP, StdPos is the bottom point at y 0 and
        // LdrTopPos.y becomes 80. Climbing then stops once the character passes y 40 (80 −
        // LADDER_DOWN_HEIGHT). With LADDER_DOWN it is the bottom point that moves, to y −80.
        if (mode == LADDER_UP)
        {
            // 下から登る
            LadderInfo.StdPos = LadderInfo.LdrBottomPos;
            LadderInfo.LdrTopPos[1] += height;
            LadderInfo.LdrBtmFoot = foot_now;
            LadderInfo.LdrTopFoot = foot_event;
        }
        else
        {
            // 上から降りる
            LadderInfo.StdPos = LadderInfo.LdrTopPos;
            LadderInfo.LdrBottomPos[1] -= height;
            LadderInfo.LdrBtmFoot = foot_event;
            LadderInfo.LdrTopFoot = foot_now;
        }

        mg_calc.mgVu0AddVector(out LadderInfo.LdrTopWalk, LadderInfo.LdrTopPos, walk_ofs);
        // Facing yaw taken from the placement matrix, turned by π and wrapped by mgAngleLimit.
        // LDR_TURN rotates the character toward it.
        LadderInfo.LdrRot = Conversion.atan2f(mat[2, 0], mat[2, 2]);
        LadderInfo.LdrRot = mg_calc.mgAngleLimit(-LadderInfo.LdrRot + Mathf.PI);
        LadderInfo.OldMtnRate = 0.0f;

        LadderInfo.Camera = scene.GetActiveCamera();
        // The default camera sits at the cam_ofs point raised to the top height. The branches
        // below replace it when they find something better.
        LadderInfo.LdrCamPos[1] = LadderInfo.LdrTopPos[1];

        // A non-empty param.str names a function point. The first of up to 28 active maps that
        // contains it supplies the camera position; if none does, the default stays.
        if (LadderInfo.EventData.param.str != string.Empty)
        {
            // 指定されたファンクションポイントをカメラ位置にする
            CMap[] maps = new CMap[28];
            int stack = scene.GetActiveMap(maps, 28);
            for (int ii = 0; ii < stack; ii++)
            {
                if (maps[ii] == null) { continue; }

                CFuncPoint point = maps[ii].FuncPointMngr.Search(LadderInfo.EventData.param.str);
                if (point)
                {
                    LadderInfo.LdrCamPos = point.GetPosition();
                    break;
                }
            }
        }
        else
        {
            // 遮られない方向を探してカメラを置く
            Vector3 eye = LadderInfo.LdrBottomPos;
            eye.y += height * 0.5f;

            // Five candidate offsets are tried in order. Each is rotated by the ladder
            // (MultiplyVector ignores translation) and tested with a ray from half the ladder
            // height. The first one whose ray is clear is used; if every ray hits, the default
            // from above stays.
            Vector3[] cam_dir = {
                new Vector3(60.0f, 0.0f, 100.0f),
                new Vector3(-30.0f, 0.0f, 80.0f),
                new Vector3(40.0f, 0.0f, 80.0f),
                new Vector3(-40.0f, 0.0f, 80.0f),
                new Vector3(30.0f, 0.0f, 60.0f),
            };

            for (int ii = 0; ii < cam_dir.Length; ii++)
            {
                Vector3 cam = mat.MultiplyVector(cam_dir[ii]);
                cam.y = eye.y;

                RaycastHit hit;
                if (move.UnityCheckHit(COL_SELECT.CAMERA, UNITY_COL_FLAG.Map, eye, cam, out hit, false, COLATR_CHARA_PASS.NONE, false))
                {
                    continue;
                }

                // On main map "t01i08", the first clear candidate is replaced by the fixed offset
                // (30, 0, 80), which is stored as the camera position as it is.
                if (dq_mapjump.GetMainMapNo() == dq_mapinfo.SearchMapNo("t01i08"))
                {
                    Vector3 fix_cam = mat.MultiplyVector(new Vector3(30.0f, 0.0f, 80.0f));
                    fix_cam.y = eye.y;
                    LadderInfo.LdrCamPos = fix_cam;
                    break;
                }

                // Normal case: camera = ladder base + rotated offset, lifted to the top height.
                mg_calc.mgVu0AddVector(out LadderInfo.LdrCamPos, LadderInfo.LdrPos, cam);
                LadderInfo.LdrCamPos.y = LadderInfo.LdrTopPos.y;
                break;
            }
        }

        ((dqCScene)scene).SetPartyNPCStepFlag(false);
    }

    /// <summary>
    /// ハシゴ動作の終了
    /// </summary>
    /// <param name="scene"></param>
    public static void EndLadder(dqCScene scene)
    {
        // Moving the camera needs a scene, but the ladder fields below are reset even without one.
        if (scene)
        {
            CCharacter2 chara = scene.GetControlChara();
            CCameraControl camera = scene.GetActiveCamera();
            Vector3 chr_pos = new Vector3();
            Vector3 chr_rot = new Vector3();

            // Without a character, the position and rotation used for the camera stay at zero.
            if (chara)
            {
                chara.GetEntryObjectPos(1, out chr_pos);
                chr_rot = chara.GetRotation();
            }

            // Turns party NPC stepping back on after InitLadder turned it off.
            scene.SetPartyNPCStepFlag(true);

            if (camera)
            {
                // キャラの背後にカメラを戻す
                Vector3 ref_pos = chr_pos;
                ref_pos.y += 30.0f;

                // The camera is placed 100 units behind the character's facing. It looks at a
                // point 30 above entry object 1 and sits 10 above that point.
                float back_rot = mg_calc.mgAngleLimit(chr_rot.y + Mathf.PI);
                Vector3 cam_pos = dq_ctrl.GetRotVector(back_rot, 100.0f);
                cam_pos += ref_pos;
                cam_pos.y = ref_pos.y + 10.0f;

                camera.SetFollow(ref_pos, 0.0f);
                camera.SetOldRef(ref_pos);
                camera.SetPos(cam_pos);
                camera.Step(-1.0f);
            }
        }

        // Mode 0 makes CheckLadderMode false. The input tracking used by CheckLadderFunctionPoint
        // also restarts from zero.
        LadderInfo.LadderMode = 0;
        LadderInfo.FixCameraFlag = 0;
        LadderInfo.LdrOldInputRot = 0.0f;
        LadderInfo.LdrInputTime = 0;

        // Resets the control rotation angle and undoes the GUI hide request that InitLadder made.
        dq_ctrl.InitCtrlRotAngle(scene);
        FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.LadderMode);
        UIDebug.Log("ハシゴモード終了");
    }

    /// <summary>
    /// ハシゴ動作中か
    /// </summary>
    /// <returns></returns>
    public static bool CheckLadderMode()
    {
        // Any positive LadderMode, set by InitLadder, counts as active.
        return (0 < LadderInfo.LadderMode);
    }

    /// <summary>
    /// ハシゴ動作の制御
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="pad"></param>
    public static void LadderControl(dqCScene scene, CPadControl pad)
    {
        // Runs one frame of the ladder state machine kept in LadderInfo.LadderStep. START and TURN
        // walk the character to StdPos; HOLD or GET_OFF play the mount motion; UPDOWN waits for
        // input; UP and DOWN move in 16-unit steps; TOP and BTM play the dismount. END and
        // TOP_WALK then call EndLadder on the following frame.
        int chara_id = scene.GetControlCharaID();
        CCharacter2 chara = scene.GetControlChara();
        // Without a controlled character, ladder mode ends at once.
        if (!chara)
        {
            EndLadder(scene);
            return;
        }

        Vector3 pos = chara.GetPosition();
        Vector3 rot = chara.GetRotation();

        // カメラはキャラを注視
        Vector3 ref_pos;
        // The camera looks at a point 25 above entry object 1 on every frame.
        chara.GetEntryObjectPos(1, out ref_pos);
        ref_pos[1] += 25.0f;
        LadderInfo.Camera.SetRef(ref_pos);

        CMotionManager mot_mngr = chara.GetMotionManager();
        CMotionControl.MotionKeyInfo key_info;
        mot_mngr.GetNowMotion(0, out key_info);

        // 上下入力
        float input = pad.Analog(4);
        // Negative input climbs and positive input descends. The debug pad's up bit forces −0.5
        // and its down bit +0.5, overriding the analog value.
        int dbg_pad = DbgGetScePad(0.5f);
        if ((dbg_pad & 0x00001000) != 0)
        {
            input = -0.5f;
        }
        else if ((dbg_pad & 0x00004000) != 0)
        {
            input = 0.5f;
        }

        // Per-frame climb speed, frame-rate adjusted.
        float speed = GameDeltaFrame.MOTSPEED_ADJUSTRATE(0.8f);

        switch ((LDR)LadderInfo.LadderStep)
        {
            case LDR.LDR_START:
            case LDR.LDR_TURN:
                // Camera placement and the stand motion happen only on the first frame, which then
                // moves on to LDR_TURN.
                if (LadderInfo.LadderStep == (sbyte)LDR.LDR_START)
                {
                    LadderInfo.LadderStep = (sbyte)LDR.LDR_TURN;
                    if (LadderInfo.FixCameraFlag == 0)
                    {
                        LadderInfo.Camera.SetPos(LadderInfo.LdrCamPos);
                    }
                    chara.SetMotion("立ち", MTN.PLAY);
                }

                // ハシゴの前まで歩いて向きを合わせる
                mg_calc.mgVectorInterpolate(out pos, pos, LadderInfo.StdPos, LADDER_WALK, 0);
                // Each frame the position moves toward StdPos by LADDER_WALK and the yaw eases
                // toward LdrRot.
                rot[1] = mg_calc.mgAngleInterpolate(rot[1], LadderInfo.LdrRot, 0.3f, 0);

                // Mounting needs both conditions, position within 0.1 and yaw within 0.01; until
                // then the walk motion plays.
                if (mg_calc.mgDistVector(pos, LadderInfo.StdPos) < 0.1f && mg_calc.mgAngleCmp(rot[1], LadderInfo.LdrRot, 0.01f) == 0)
                {
                    if (LadderInfo.LadderMode == LADDER_UP)
                    {
                        LadderInfo.LadderStep = (sbyte)LDR.LDR_HOLD;
                        chara.SetMotion("はしごのぼり始", MTN.NO_LOOP | MTN.NO_INT);
                        // Climbing starts from the ladder base.
                        pos = LadderInfo.LdrPos;
                    }
                    else
                    {
                        LadderInfo.LadderStep = (sbyte)LDR.LDR_GET_OFF;
                        pos = LadderInfo.LdrPos;
                        // Descending starts 40 below LdrPos, and the shadow is switched off right
                        // away.
                        pos.y -= LADDER_DOWN_HEIGHT;
                        chara.SetMotion("はしご降り始", MTN.NO_LOOP | MTN.NO_INT);
                        scene.SetStatus(SCNID.CHARA, chara_id, SCN_ST.SHADOW_OFF);
                    }
                }
                else
                {
                    chara.SetMotion("歩き", MTN.PLAY);
                }
                break;

            case LDR.LDR_HOLD:
                // The ladder foot SE is used while GetNowFrameWait is below 1.0. After the mount
                // motion ends, the foot SE is switched off with −1.
                if (1.0f > chara.GetNowFrameWait())
                {
                    chara.SetFootSeNo(LadderInfo.LdrSound);
                }
                if (!chara.CheckMotionEnd())
                {
                    break;
                }
                chara.SetFootSeNo(-1);
                LadderInfo.LadderStep = (sbyte)LDR.LDR_HOLD_END;
                break;

            case LDR.LDR_GET_OFF:
                chara.SetFootSeNo(LadderInfo.LdrSound);
                if (!chara.CheckMotionEnd())
                {
                    break;
                }
                LadderInfo.LadderStep = (sbyte)LDR.LDR_GET_OFF_END;
                break;

            case LDR.LDR_HOLD_END:
                scene.SetStatus(SCNID.CHARA, chara_id, SCN_ST.SHADOW_OFF);
                LadderInfo.LadderStep = (sbyte)LDR.LDR_UPDOWN;
                break;

            case LDR.LDR_GET_OFF_END:
                LadderInfo.LadderStep = (sbyte)LDR.LDR_UPDOWN;
                break;

            case LDR.LDR_UPDOWN:
                // Input beyond ±0.1 starts a rung step, and descending is ignored while SpMode is
                // set. LdrNext marks the end of this 16-unit step, and the first speed step is
                // applied here.
                if (input < -0.1f)
                {
                    // 登る
                    LadderInfo.LadderStep = (sbyte)LDR.LDR_UP;
                    chara.ResetMotion();
                    chara.SetMotion("はしごのぼりＬ", MTN.NO_LOOP | MTN.NO_INT);
                    LadderInfo.LdrNext = pos[1] + LADDER_UP_HEIGHT;
                    pos[1] += speed;
                }
                else if (input > 0.1f && LadderInfo.SpMode == 0)
                {
                    // 降りる
                    LadderInfo.LadderStep = (sbyte)LDR.LDR_DOWN;
                    // ResetMotion comes before SetMotion so that the rung motion restarts even
                    // though the same motion name may already be playing.
                    chara.ResetMotion();
                    chara.SetMotion("はしご降りＬ", MTN.NO_LOOP | MTN.NO_INT);
                    LadderInfo.LdrNext = pos[1] - LADDER_UP_HEIGHT;
                    pos[1] -= speed;
                }
                break;

            case LDR.LDR_UP:
                // Height changes only while the current motion's state is not MTN_ST_INT.
                if (key_info.motion_statue != MTN_ST.MTN_ST_INT)
                {
                    pos[1] += speed;

                    // 上端に着いた
                    if (LadderInfo.LdrTopPos[1] - LADDER_DOWN_HEIGHT < (int)pos[1])
                    {
                        // The comparison truncates pos.y to an int. Once the character passes top
                        // − 40 it is clamped there and the dismount starts.
                        LadderInfo.LadderStep = (sbyte)LDR.LDR_TOP;
                        pos[1] = LadderInfo.LdrTopPos[1] - LADDER_DOWN_HEIGHT;
                        chara.SetMotion("はしごのぼり終", MTN.NO_LOOP | MTN.NO_INT);
                        break;
                    }

                    // On reaching LdrNext the character snaps to it. A held input starts another
                    // step with a foot SE; otherwise the machine returns to UPDOWN to wait.
                    if (pos[1] >= LadderInfo.LdrNext)
                    {
                        pos[1] = LadderInfo.LdrNext;
                        if (input < -0.1f)
                        {
                            // 続けて登る
                            chara.ResetMotion();
                            chara.SetMotion("はしごのぼりＬ", MTN.NO_LOOP | MTN.NO_INT);
                            LadderInfo.LdrNext = pos[1] + LADDER_UP_HEIGHT;
                            pos[1] += speed;
                            scene.SePlayFoot(LadderInfo.LdrSound, 0, ref_pos);
                        }
                        else
                        {
                            LadderInfo.LadderStep = (sbyte)LDR.LDR_UPDOWN;
                        }
                    }

                    // 足音
                    if (LadderInfo.OldMtnRate <= 0.95f && chara.GetNowFrameWait() > 0.95f)
                    {
                        // A foot SE plays when GetNowFrameWait crosses 0.55 or 0.95 between the
                        // previous frame (OldMtnRate) and this one, so one rung cycle gives two
                        // steps. Example: 0.50 then 0.60 fires the 0.55 step.
                        scene.SePlayFoot(LadderInfo.LdrSound, 0, ref_pos);
                    }
                    if (LadderInfo.OldMtnRate <= 0.55f && chara.GetNowFrameWait() > 0.55f)
                    {
                        scene.SePlayFoot(LadderInfo.LdrSound, 0, ref_pos);
                    }
                }
                break;

            case LDR.LDR_DOWN:
                if (key_info.motion_statue != MTN_ST.MTN_ST_INT)
                {
                    pos[1] -= speed;

                    // 下端に着いた
                    if (LadderInfo.LdrBottomPos[1] >= pos[1])
                    {
                        LadderInfo.LadderStep = (sbyte)LDR.LDR_BTM;
                        pos[1] = LadderInfo.LdrBottomPos[1];
                        chara.SetMotion("はしご降り終", MTN.NO_LOOP | MTN.NO_INT);
                        break;
                    }

                    if (pos[1] <= LadderInfo.LdrNext)
                    {
                        pos[1] = LadderInfo.LdrNext;
                        if (input > 0.1f)
                        {
                            if (LadderInfo.SpMode != 0)
                            {
                                break;
                            }

                            // 続けて降りる
                            chara.ResetMotion();
                            chara.SetMotion("はしご降りＬ", MTN.NO_LOOP | MTN.NO_INT);
                            LadderInfo.LdrNext = pos[1] - LADDER_UP_HEIGHT;
                            pos[1] -= speed;
                            scene.SePlayFoot(LadderInfo.LdrSound, 0, ref_pos);
                        }
                        else
                        {
                            LadderInfo.LadderStep = (sbyte)LDR.LDR_UPDOWN;
                        }
                    }

                    // 足音
                    if (LadderInfo.OldMtnRate <= 0.94f && chara.GetNowFrameWait() > 0.94f)
                    {
                        // Same crossing test as when climbing, with 0.94 in place of 0.95.
                        scene.SePlayFoot(LadderInfo.LdrSound, 0, ref_pos);
                    }
                    if (LadderInfo.OldMtnRate <= 0.55f && chara.GetNowFrameWait() > 0.55f)
                    {
                        scene.SePlayFoot(LadderInfo.LdrSound, 0, ref_pos);
                    }
                }
                break;

            case LDR.LDR_BTM:
                // Past 0.4 of the dismount, the bottom end's foot SE takes over.
                if (chara.GetNowFrameWait() > 0.4f)
                {
                    chara.SetFootSeNo(LadderInfo.LdrBtmFoot);
                }
                if (!chara.CheckMotionEnd())
                {
                    break;
                }
                // Snaps the character to the exact bottom point and restores its matrix. The END
                // state then calls EndLadder on the next frame.
                pos = LadderInfo.LdrBottomPos;
                dq_mainchara.RecoverCharaMat(scene, scene.GetControlCharaID(), 0);
                chara.SetMotion("立ち", MTN.NO_INT);
                LadderInfo.EndMode = (sbyte)LDR.LDR_BTM;
                LadderInfo.LadderStep = (sbyte)LDR.LDR_END;
                break;

            case LDR.LDR_TOP:
                // The ladder foot SE is used until 0.7 of the dismount, then the top end's foot
                // SE.
                if (0.7f > chara.GetNowFrameWait())
                {
                    chara.SetFootSeNo(LadderInfo.LdrSound);
                }
                else
                {
                    chara.SetFootSeNo(LadderInfo.LdrTopFoot);
                }
                if (!chara.CheckMotionEnd())
                {
                    break;
                }
                // Same as LDR_BTM but at the top; TOP_WALK ends the ladder mode on the next frame.
                pos = LadderInfo.LdrTopPos;
                dq_mainchara.RecoverCharaMat(scene, scene.GetControlCharaID(), 0);
                chara.SetMotion("立ち", MTN.NO_INT);
                LadderInfo.EndMode = (sbyte)LDR.LDR_TOP;
                LadderInfo.LadderStep = (sbyte)LDR.LDR_TOP_WALK;
                break;

            case LDR.LDR_TOP_WALK:
                // Clears the SHADOW_OFF status set when mounting, then leaves ladder mode.
                scene.ResetStatus(SCNID.CHARA, chara_id, SCN_ST.SHADOW_OFF);
                EndLadder(scene);
                break;

            case LDR.LDR_END:
            default:
                scene.ResetStatus(SCNID.CHARA, chara_id, SCN_ST.SHADOW_OFF);
                EndLadder(scene);
                break;
        }

        // Position, rotation and motion rate are written even on the frame EndLadder ran.
        // OldMtnRate feeds the next frame's foot SE crossing tests.
        chara.SetPosition(pos);
        chara.SetRotation(rot);
        LadderInfo.OldMtnRate = chara.GetNowFrameWait();
    }

    /// <summary>
    /// ハシゴのファンクションポイントに入ったか判定
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="ev_data"></param>
    /// <param name="chara_pos"></param>
    /// <param name="chara_velo"></param>
    /// <returns></returns>
    public static bool CheckLadderFunctionPoint(dqCScene scene, ref CSceneEventData ev_data, Vector3 chara_pos, Vector3 chara_velo)
    {
        // Returns true once the character has headed onto a ladder function point for enough
        // consecutive frames. It also fills ev_data with the entry point, for InitLadder to use.
        if (!scene) { return false; }

        CSceneEventData check_data = new CSceneEventData();
        check_data.Initialize();

        // An ev_data whose type equals EV_LADDER_B or EV_LADDER_T is cleared before searching;
        // other event types are kept.
        if (ev_data != null)
        {
            if (ev_data.param.type == EventTypeFlag.EV_LADDER_B || ev_data.param.type == EventTypeFlag.EV_LADDER_T)
            {
                ev_data.Initialize();
            }
        }

        CMap[] maps = new CMap[28];
        int stack = scene.GetActiveMap(maps, 28);
        bool found = false;
        for (int ii = 0; ii < stack; ii++)
        {
            MapEventInfo info;
            // Asks each active map for the event point at the character position.
            CFuncPoint point = maps[ii].GetEvent(chara_pos, 1, out info);
            if (!point)
            {
                continue;
            }

            bool is_bottom = (point.event_data.type & EventTypeFlag.EV_LADDER_B) != 0;
            bool is_top = (point.event_data.type & EventTypeFlag.EV_LADDER_T) != 0;

            // 遠いかハシゴではない
            if (14.0f < mg_calc.mgDistVector(chara_pos, (Vector3)info.mat.GetColumn(3)) || (!is_bottom && !is_top))
            {
                // A point farther than 14 from the character, or one without a ladder flag, resets
                // the input tracking and is skipped.
                LadderInfo.LdrOldInputRot = 0.0f;
                LadderInfo.LdrInputTime = 0;
                continue;
            }

            found = true;
            check_data.info = info;

            // ハシゴの向きと入力方向
            Vector3 front;
            mg_calc.mgVu0Normalize(out front, (Vector3)check_data.info.mat.GetColumn(2));
            // Dot product of the velocity with the point's normalized forward axis (column 2). A
            // bottom point needs dot ≤ −0.8, meaning movement against forward; a top point needs
            // dot ≥ 0.8.
            float dot = mg_calc.mgVu0InnerProduct(chara_velo, front);

            if ((is_bottom && dot > -0.8f) || (is_top && dot < 0.8f))
            {
                // ハシゴに向かっていない
                LadderInfo.LdrInputTime = 0;
                LadderInfo.LdrOldInputRot = 0.0f;
            }
            else if (LadderInfo.LdrOldInputRot == 0.0f)
            {
                // The first heading frame only records the dot. Inside this branch |dot| ≥ 0.8, so
                // a stored 0 always means nothing has been recorded yet.
                LadderInfo.LdrOldInputRot = dot;
                LadderInfo.LdrInputTime = 0;
            }
            else if ((LadderInfo.LdrOldInputRot < 0.0f && dot < 0.0f) || (LadderInfo.LdrOldInputRot > 0.0f && dot > 0.0f))
            {
                // 同じ向きに入力し続けている
                LadderInfo.LdrInputTime++;

                // Each later frame with the same sign adds one. A bottom point enters after 5
                // counted frames (the 6th heading frame in a row), a top point after 1 (the 2nd).
                bool enter = false;
                if (is_bottom && 5 <= LadderInfo.LdrInputTime)
                {
                    enter = true;
                }
                if (is_top && 1 <= LadderInfo.LdrInputTime)
                {
                    enter = true;
                }

                if (enter)
                {
                    // When ev_data is given, it receives the point's matrix info, transform and
                    // event params, and the point is copied into LadderInfo.FuncPoint.
                    if (ev_data)
                    {
                        LadderInfo.FuncPoint.CopyFrom(point);
                        ev_data.CopyFrom(check_data);
                        ev_data.pos = point.GetPosition();
                        ev_data.rot = point.GetRotation();
                        ev_data.scale = point.GetScale();
                        ev_data.param = point.event_data;
                    }
                    return true;
                }
            }
            else
            {
                // A sign change restarts the tracking.
                LadderInfo.LdrInputTime = 0;
                LadderInfo.LdrOldInputRot = 0.0f;
            }
        }

        // When no ladder point is found in any map, the tracking is reset.
        if (!found)
        {
            LadderInfo.LdrOldInputRot = 0.0f;
            LadderInfo.LdrInputTime = 0;
        }

        return false;
    }

    #endregion

    #region Push
    /// <summary> イベント戦闘の情報 </summary>
	private class EV_BTL_INFO
	{
        /// <summary>
        /// Set by RunDqEventBattle and cleared by InitDqEventBattle.
        /// </summary>
        public bool			run_battle;		//!< 動作中
        /// <summary>
        /// One-shot flag: RunDqEventBattle raises it, and the first IsRunEventBattleBoot call
        /// consumes it.
        /// </summary>
        public bool			bootflag;		//!< 立ち上がりフラグ
        public EV_BTL_INFO_SET		btl_info = new EV_BTL_INFO_SET();		//!< 戦闘情報

        public EV_BTL_INFO() { }
    };

    /// <summary>
    /// 押し引き制御中か
    /// </summary>
    /// <returns></returns>
    public static bool IsPushControl()
    {
        // Any positive mode counts as active; InitPushCtrl sets MOVE_STARTPOS only when a part is
        // accepted.
        return (0 < PushCtrlInfo.mode);
    }

    /// <summary>
    /// 方向とベクトルの初期化
    /// </summary>
    /// <param name="objpos"></param>
    /// <param name="tpos"></param>
    /// <param name="range"></param>
    static void _push_param_decide(Vector3 objpos, Vector3 tpos, Vector3 range)
    {
        // Records tpos as the stand point, pos_dir as the unit vector from it to the object, and
        // rot_start as that vector's yaw, computed as atan2(x, z). Example: stand point (0, 0,
        // −20) and object at the origin give pos_dir (0, 0, 1) and rot_start 0.
        PushCtrlInfo.chr_start = tpos;

        Vector3 sabun;

        mg_calc.mgVu0SubVector(out sabun, objpos, PushCtrlInfo.chr_start);
        mg_calc.mgVu0Normalize(out sabun, sabun);	// 単位ベクトル
        PushCtrlInfo.pos_dir = sabun;				// 方向
		// Y軸回転を計算上から求める
		PushCtrlInfo.rot_start = Conversion.atan2f(sabun.x, sabun.z);
	}

    public static void InitPushCtrl(dqCScene scene, Vector3 nouse, CMapParts parts)
    {
        // クリア
        PushCtrlInfo.mode = (int)PUSHOBJ_MODE.PUSHOBJ_MODE_NONE;
        // Everything is cleared first, so a call with a null scene or part just resets the record;
        // ExitPushCtrl and the END mode call it that way.
        PushCtrlInfo.parts = null;
        PushCtrlInfo.chara = null;
        PushCtrlInfo.info  = null;
        PushCtrlInfo.snd_id = snd_def.SND_ERROR;
		
        if ( (!scene) || (!parts) ) { return; }

        string name = parts.GetPartsName();

        // 許容するオブジェクトの名前か？
        for ( int i = 0; i < PUSHPARTS_OBJINFO_NUM; ++i )
        {
            // Only names listed in push_objinfo qualify, and the match also supplies div and
            // init_rot. An unmatched part leaves info null and mode NONE, so IsPushControl stays
            // false.
            if (Conversion.strcmp(name, push_objinfo[i].name) == 0)
            {
                PushCtrlInfo.info = push_objinfo[i];
                break;
            }
        }

        // 違う
        if ( PushCtrlInfo.info == null ) { return; }

        PushCtrlInfo.chara = scene.GetControlChara();
        PushCtrlInfo.parts = parts;

        Vector3 pos_chr = PushCtrlInfo.chara.GetPosition();
        Vector3 pos_obj = PushCtrlInfo.parts.GetPosition();
        Vector3 rot_obj = PushCtrlInfo.parts.GetRotation();

        // キャラとオブジェクトを含むボックス
        mgVu0FBOX box	= new mgVu0FBOX();
		
        // Builds a box holding both the character and the object, padded by 20 on the sides and
        // below and by 40 above. Its half-extents later become pos_range.
        mg_calc.mgVectorMaxMin(out box.max, out box.min, pos_chr, pos_obj);

        // かなり余裕を持った範囲
        box.max.x += PUSH_MOVE_FRM;
        box.max.y += 40.0f;
        box.max.z += PUSH_MOVE_FRM;
        box.min.x -= PUSH_MOVE_FRM;
        box.min.y -= PUSH_MOVE_FRM;
        box.min.z -= PUSH_MOVE_FRM;

        Vector3 o	= pos_chr;
        Vector3 t	= pos_obj;
        // 先ず、移動を押す引くを判定する光線判定のベクトルを決める
        Vector3 dir;
        // The ray starts 25 units from the object toward the character and ends at the object's
        // centre, both raised by 10. A hit whose parent transform name differs from the part's
        // name refuses the push: info is reset and mode stays NONE.
        mg_calc.mgVu0SubVector(out dir, pos_chr, pos_obj);
        mg_calc.mgVu0ScaleVector(out dir, dir, 25.0f / mg_calc.mgDistVector(dir));
        mg_calc.mgVu0AddVector(out o, pos_obj, dir);

        o[1] += 10.0f;
        t[1] += 10.0f;

        // 他にあるか？
        RaycastHit hit;
        if (move.UnityCheckHit( COL_SELECT.CHARA, UNITY_COL_FLAG.Map, o, t, out hit, true, COLATR_CHARA_PASS.CTRLCHR, false))
        {
            if (hit.transform.parent.name != PushCtrlInfo.parts.GetName())
            {
                // 他のオブジェクト。
                PushCtrlInfo.info = null;
                return;
            }
        }

        // サイズを求める
        float chr_ht = 0.0f;
		// 操作位置修正..
		PushCtrlInfo.chr_rad = 13.0f;

        // chr_rad (13) is added to pos_range when the candidate stand points are laid out.
        mg_calc.mgVu0SubVector(out PushCtrlInfo.chr_to_obj_pos, pos_obj, pos_chr);

        // 自由に動かせる物
        if ( PushCtrlInfo.info.div < 0 )
        {
            // A free part has its stand point 21 away along the exact character-to-object
            // direction. A box has its stand point 20 away along whichever of ±z or ±x dominates,
            // with z winning ties.
            chr_ht = (PUSH_MOVE_FRM + 1);
            PushCtrlInfo.obj_rad = 9;
            // 方向を求める
            mg_calc.mgVu0Normalize(out PushCtrlInfo.chr_to_obj_dir, PushCtrlInfo.chr_to_obj_pos);
        }
        else
        {
            // 箱
            chr_ht = PUSH_MOVE_FRM;
            PushCtrlInfo.obj_rad = 10.0f;
            mg_calc.mgZeroVector(out PushCtrlInfo.chr_to_obj_dir);

            // Example: an offset of (5, 0, 30) has |z| ≥ |x|, so dir is (0, 0, 1) and
            // chr_to_obj_pos is (0, 0, 20). The character is then led to object − (0, 0, 20),
            // facing yaw 0.
            if (Math.Abs(PushCtrlInfo.chr_to_obj_pos[2]) >= Math.Abs(PushCtrlInfo.chr_to_obj_pos[0]))
            {
                // 左右が少ない＝＝前後関係
                PushCtrlInfo.chr_to_obj_dir[2] = (PushCtrlInfo.chr_to_obj_pos[2] >= 0.0f) ? +1.0f : -1.0f;
            }
            else if (Math.Abs(PushCtrlInfo.chr_to_obj_pos[0]) >= Math.Abs(PushCtrlInfo.chr_to_obj_pos[2]))
            {
                PushCtrlInfo.chr_to_obj_dir[0] = (PushCtrlInfo.chr_to_obj_pos[0] >= 0.0f) ? +1.0f : -1.0f;
            }
		}

        mg_calc.mgVu0ScaleVector(out PushCtrlInfo.chr_to_obj_pos, PushCtrlInfo.chr_to_obj_dir, chr_ht);

        mg_calc.mgZeroVector(out PushCtrlInfo.pos_nextpos);

        // This rotation value is replaced by a direction when _push_param_decide runs below.
        PushCtrlInfo.pos_dir = PushCtrlInfo.parts.GetRotation();
        // MOVE_STARTPOS makes IsPushControl true, and PushCtrlLoop starts walking the character to
        // the stand point.
        PushCtrlInfo.mode = (int)PUSHOBJ_MODE.PUSHOBJ_MODE_MOVE_STARTPOS;

        // 範囲
        mg_calc.mgVu0SubVector(out PushCtrlInfo.pos_range, box.max, box.min);
        // pos_range holds the box half-extents with Y zeroed. Each candidate stand point lies
        // chr_rad plus this range from the object.
        mg_calc.mgVu0ScaleVector(out PushCtrlInfo.pos_range, PushCtrlInfo.pos_range, 0.5f);
        PushCtrlInfo.pos_range.y = 0.0f;

        Vector3 p1, p2;
        float l, d;
        Vector3 range;

        p1.y = 0.0f;

        // 取りうる歩位置の算出
        int div = PUSHPARTS_OBJINFO_NUM;
		Vector3 pos = new Vector3();

        float rot2 = rot_obj.y;

        // マジックナンバ回避
        if (PushCtrlInfo.info != null)
        {
            div = PushCtrlInfo.info.div;
            rot2 += PushCtrlInfo.info.init_rot;
        }
        
        //引きよせられる位置を微調整するか？
        if (div == -1)
        {
            // 割り切れない物
            range = pos_chr - pos_obj;
            // Free part: there is a single candidate, on the line from the object toward the
            // character.
            rot2 = Conversion.atan2f(range.x, range.z);

            p1.x = Conversion.sinf(rot2) * (PushCtrlInfo.chr_rad + PushCtrlInfo.pos_range[0]);
            p1.z = Conversion.cosf(rot2) * (PushCtrlInfo.chr_rad + PushCtrlInfo.pos_range[2]);

            pos[0] = pos_obj[0] + p1[0];
            pos[1] = pos_obj[1];
            pos[2] = pos_obj[2] + p1[2];

            _push_param_decide(pos_obj, pos, p1);
        }
        else
        {
            // Box part: div candidates around the object, starting at its yaw plus init_rot and
            // stepping by 2π/div (90° for div 4). The one closest to the character wins, and its Y
            // is dropped onto the floor by GetCharaFootPositionY.
            float min = 999999.0f;
            // 割れる物
            for (int i = 0; i < div; ++i)
            {
                // 通常
                l = rot2;
                p1.x = Conversion.sinf(l) * (PushCtrlInfo.chr_rad + PushCtrlInfo.pos_range[0]);
                p1.z = Conversion.cosf(l) * (PushCtrlInfo.chr_rad + PushCtrlInfo.pos_range[2]);

                pos[0] = pos_obj[0] + p1[0];
                pos[1] = pos_obj[1];
                pos[2] = pos_obj[2] + p1[2];
                d = mg_calc.mgDistVector(pos_chr, pos);

                if (d < min)
                {
                    // 現状より近い
                    min = d;
                    _push_param_decide(pos_obj, pos, p1);
                    p2	= PushCtrlInfo.chr_start;
                    PushCtrlInfo.chr_start[1]	= dq_move.GetCharaFootPositionY (scene,p2, 40.0f, 3.3f);
                }

                rot2 = mg_calc.mgAngleLimit(rot2 + (Mathf.PI * 2.0f / div));
            }
        }
        
        // 終了地点
        mg_calc.mgVu0SubVector(out PushCtrlInfo.pos_relation, pos_obj, pos_chr);

        // pos_relation (object minus character at this moment) is set just above. The sign of its
        // dot product with the stick later decides push (0) or pull (1).
        PushCtrlInfo.chara.SetChangeStep(0.2f);
        PushCtrlInfo.chara.SetMotion("立ち", MTN.PLAY);
        PushCtrlInfo.snd_id = scene.GetSeBaseID();
        PushCtrlInfo.snd_se_no = 0;

        // SE番号の取得
        string name_map;
        name_map = scene.GetMainMapName();
        int se_no = 0;

        // Looks up the SE for the current main map, using the same scan that stops at the null
        // entry.
        while(push_se_table[se_no].map_name != null && push_se_table[se_no].map_name != string.Empty)
        {
            // マップ名が同じ？
            if (Conversion.strcmp(name_map, push_se_table[se_no].map_name) == 0)
            {
                PushCtrlInfo.snd_se_no = push_se_table[se_no].se_no;
				break;
            }
            ++se_no;
        }

        // 動かす番号を決めている
        CMap map = scene.GetMainMap();
        CSceneEventData edata = scene.GetEventData();

        // When both exist, stores the pushed part's id in the scene's event data.
        if ((edata) && (map))
        {
            edata.info.parts_id = map.ConvertParts(PushCtrlInfo.parts);
        }
    }

    /// <summary>
    /// 押し引き制御の終了
    /// </summary>
    public static void ExitPushCtrl()
    {
        // 念のためストップ
        if (PushCtrlInfo != null)
        {
            // Stops the push SE in case a stroke was still playing.
            snd_mngr.sndSeStop(PushCtrlInfo.snd_id, PushCtrlInfo.snd_se_no, 0);
        }
        // Resets PushCtrlInfo by passing no scene and no part.
        InitPushCtrl(null, Vector3.zero, null);

        // 特殊ナビワークはイヤなので
        if (cNaviWin.navi_use == (int)NI.MVBOX_LAST)
        {
            // navi_use always ends as NONE; a state other than MVBOX_LAST is logged first.
            cNaviWin.navi_use = (int)NI.NONE;
        }
        else
        {
            Debug.Log("wrong use cNaviWin.navi_use=" + cNaviWin.navi_use);
            cNaviWin.navi_use = (int)NI.NONE;
        }
    }

    /// <summary>
    /// 回転できるか
    /// </summary>
    /// <returns></returns>
    public static bool IsFreePush()
    {
        // True only for div −1, the freely movable parts.
        if (PushCtrlInfo != null && PushCtrlInfo.info != null && PushCtrlInfo.info.div != 0 &&
            PushCtrlInfo.info.div == -1)
        {
            // フリー
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// 押し引きでのオブジェクト移動制御
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="pad"></param>
    /// <returns></returns>
    public static int PushCtrlLoop(dqCScene scene, CPadControl pad)
    {
        // Runs one frame of the push/pull flow. It returns 1 when there is nothing to drive or the
        // flow has finished, and 0 otherwise. InitPushCtrl must have filled PushCtrlInfo first.
        CCamera cam = scene.GetActiveCamera();
        if (!cam)
        {
            return 1;
        }

        if (PushCtrlInfo.info == null || PushCtrlInfo.chara == null || PushCtrlInfo.parts == null )
        {
            return 1;
        }

        Vector3 caract_pos, object_pos;

        caract_pos = PushCtrlInfo.chara.GetPosition();
        Vector3 caract_rot = PushCtrlInfo.chara.GetRotation();

        object_pos = PushCtrlInfo.parts.GetPosition();

		int ret;
		// 初期位置までのナビゲータで終了するか
		ret = cNaviWin.UpdatePushing(scene, caract_pos, 0);
		// Navigation hook: once UpdatePushing reports END while the guide is at MVBOX_2, navi_use
		// becomes MVBOX_END_1. The STANBY branch below turns that into the end of the flow.
		if (ret == (int)cNaviWin.UPT.END && cNaviWin.navi_use == (int)NI.MVBOX_2)
		{
			cNaviWin.navi_use = (int)NI.MVBOX_END_1;
		}
		
		#region 移動モード計算
        // 入力方向、、、どこを押されているか
        Vector3 move_vec = new Vector3();
        float pad_x = 0.0f, pad_y = 0.0f;
        GetCtrlInputVolume( out pad_x, out pad_y, false);

        float rot = cam.GetAngleY();

        // The stick is rotated by the camera yaw into world XZ. Example: yaw 0 gives move_vec =
        // (pad_x, 0, pad_y).
        move_vec[0] = pad_x * Conversion.cosf(rot) + pad_y * (Conversion.sinf(rot));
        move_vec[2] = -pad_x * Conversion.sinf(rot) + pad_y * Conversion.cosf(rot);
        move_vec[1] = 0;

        float pad_volume = mg_calc.mgDistVector(move_vec);
		#endregion
        
        // Rows are push and pull; columns are the enter, loop and return motions.
        string [,] mot_name = {
                        { "押す入り", "押す", "押す戻り" } ,
                        { "引く入り", "引く", "引く戻り" } };

        switch( (PUSHOBJ_MODE)PushCtrlInfo.mode)
        {
            case PUSHOBJ_MODE.PUSHOBJ_MODE_NONE:
                // 終了
                ExitPushCtrl();
                return 1;

            case PUSHOBJ_MODE.PUSHOBJ_MODE_MOVE_STARTPOS:    // 初期位置への移動キー受付モードに変更
                //　歩きのモーションをセットして、移動開始地点までキャラを動かす
                PushCtrlInfo.chara.SetMotion("歩き", MTN.PLAY);

                // 指定位置まで歩く
                Vector3 start_pos;
				Vector3 rot_to;

				rot_to = Vector3.zero;

                // The stand point is object − chr_to_obj_pos, and the facing is the yaw of
                // chr_to_obj_dir.
                mg_calc.mgVu0SubVector(out start_pos, object_pos, PushCtrlInfo.chr_to_obj_pos);
                rot_to[1] = Conversion.atan2f(PushCtrlInfo.chr_to_obj_dir[0], PushCtrlInfo.chr_to_obj_dir[2]);

                mg_calc.mgVectorInterpolate(out caract_pos, caract_pos, start_pos, PUSH_WALK, 0);
                caract_rot[1] = mg_calc.mgAngleInterpolate( caract_rot[1], rot_to[1], 0.3f, 0);

                PushCtrlInfo.chara.SetRotation(caract_rot);

                // 距離もほとんど無いしな
                float l = mg_calc.mgDistVectorXZ( caract_pos, start_pos);
				bool cn1, cn2;
				cn1 = (l < 0.1f);
				cn2 = (mg_calc.mgAngleCmp(caract_rot[1], rot_to[1], 0.01f) == 0 );
                // Once alignment is done, the character snaps into place, the push-enter motion
                // plays, and the mode moves to STANBY_PRE. Any buffered input is dropped.
                if (cn1 && cn2)
                {	
                    // 位置合わせ完了
                    PushCtrlInfo.mode = (int)PUSHOBJ_MODE.PUSHOBJ_MODE_STANBY_PRE;
                    PushCtrlInfo.chara.SetRotation(rot_to);
                    PushCtrlInfo.chara.SetMotion(mot_name[0, 0], 
                        MTN.NO_LOOP | MTN.NO_INT );
                    PushCtrlInfo.chara.SetChangeStep(0.2f);
                    caract_pos = start_pos;
                    fast_in = 0;
                }
                break;

            case PUSHOBJ_MODE.PUSHOBJ_MODE_END: //!< 終了モード
                // END waits for the return motion, then switches to the stand motion, resets the
                // record and the control angle, and returns 1.
                if (PushCtrlInfo.chara.CheckMotionEnd())
                {
					// 見た目再現のため、立ちモーションにしておく
					PushCtrlInfo.chara.SetMotion(dq_ctrl.GetStandMotion (scene), MTN.NO_INT);
					InitPushCtrl(null, Vector3.zero,null);
					dq_ctrl.InitCtrlRotAngle(scene);

					//　これがエンドです
					if (cNaviWin.navi_use == (int)NI.MVBOX_LAST)
					{
						cNaviWin.navi_use = (int)NI.NONE;
					}
					
                    return 1;
                }
                break;

            case PUSHOBJ_MODE.PUSHOBJ_MODE_STANBY_PRE:  // 押し引きキー受付をONにする(いきなり動かしたらカッコ悪い)
            case PUSHOBJ_MODE.PUSHOBJ_MODE_STANBY:      // 押し引きキー受付中
            case PUSHOBJ_MODE.PUSHOBJ_MODE_PUSH:        // 押しモーション中
            case PUSHOBJ_MODE.PUSHOBJ_MODE_PUSH_DMY:    // 押しで移動中
            case PUSHOBJ_MODE.PUSHOBJ_MODE_PULL:        // 引きモーション中
            case PUSHOBJ_MODE.PUSHOBJ_MODE_PULL_DMY:    // 引きで移動中
                //-----------------------------------------------------------

                // プリ状態のモーションの制御
                if ( PushCtrlInfo.mode == (int)PUSHOBJ_MODE.PUSHOBJ_MODE_STANBY_PRE )
                {
                    // 準備用のモーションが終わるまで待つ
                    if ( !PushCtrlInfo.chara.CheckMotionEnd() )
                    {
                        break;
                    }

                    // STANBY_PRE becomes STANBY only after the enter motion ends. The navigation
                    // guide advances from MVBOX_1 to MVBOX_2 only at this point.
                    PushCtrlInfo.mode = (int)PUSHOBJ_MODE.PUSHOBJ_MODE_STANBY;

					// プレイヤーの動く状態まできたら
					if (cNaviWin.navi_use == (int)NI.MVBOX_1)
					{
						// 押した！
						cNaviWin.navi_use = (int)NI.MVBOX_2;
						UIDebug.Log("start push.");
						
						// タッチパッドの表示を隠す
						FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.PadTouchOnHold);
					}
					else
					{
						Debug.Log("wrong timing cNaviWin.navi_use=" + cNaviWin.navi_use);
					}
                }
                //---------------------------------------------------------

                Vector3 vec2;

                // 最終準備状態のモーション制御
                if ( PushCtrlInfo.mode == (int)PUSHOBJ_MODE.PUSHOBJ_MODE_STANBY )
                {
                    // An end request from the navigation plays the return motion matching the last
                    // stroke's push_type, sets MVBOX_LAST and restores the pad display.
                    if( cNaviWin.navi_use == (int)NI.MVBOX_END_1 )
					{
						// 終わり...
						PushCtrlInfo.mode = (int)PUSHOBJ_MODE.PUSHOBJ_MODE_END;
						PushCtrlInfo.chara.SetMotion( mot_name[PushCtrlInfo.push_type , 2] , MTN.NO_LOOP | MTN.NO_INT );
						
						// ナビゲーションが終わったら
						cNaviWin.navi_use = (int)NI.MVBOX_LAST;

						UIDebug.Log("end push.");

						// タッチパッドの表示を戻す
						FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.PadTouchOnHold);

						// ここまでで終わり。
						break;
					}
                    else if( ((0.6f >= pad_volume) && fast_in == 0) )
					{
						// ここまでで終わり。
						break;
					}

                    // Without a stick tilt above 0.6 or a buffered fast_in, STANBY just waits.
                    // Otherwise a new stroke starts here, with walk_count back at 0.
                    walk_count = 0;

                    // プッシュとプルの判定
                    PushCtrlInfo.push_type = ( mg_calc.mgVu0InnerProduct( PushCtrlInfo.pos_relation, move_vec ) <= 0 ) ? 1 : 0 ;
					
					// 押す引くの内積を求め、進む方向を決める
                    float idigit = mg_calc.mgVu0InnerProduct( PushCtrlInfo.pos_dir, move_vec );

                    // 高速入力時の処理.
                    if (fast_in != 0)
                    {
						idigit = (0 < fast_in) ? 1.0f : -1.0f;
                    }

                    // push_type is 1 (pull) when the stick points away from the object relative to
                    // the starting offset (dot ≤ 0), else 0. idigit then chooses the stroke
                    // direction and loop motion: ≥ 0 pushes along chr_to_obj_dir, < 0 pulls back.
                    // A buffered fast_in forces idigit to ±1.
                    mg_calc.mgVu0Normalize( out add_dir, PushCtrlInfo.chr_to_obj_dir );
					
                    if ( idigit >= 0 )
                    {
                        now_drive_mot = mot_name[ 0, 1 ];
                    }
                    else
                    {
                        mg_calc.mgVu0ScaleVector( out add_dir, add_dir, -1.0f );
                        now_drive_mot = mot_name[ 1, 1 ];
                    }

                    // 押し引きする長さ
                    Vector3 move_len;
                    // move_len is the full 20-unit stroke.
                    mg_calc.mgVu0ScaleVector( out move_len , add_dir , PUSH_MOVE_FRM );

                    // 距離を求め、移動方向のベクトルを求める
                    Vector3 vec;

                    // vec is one frame's share of the stroke (1 unit); it gives the head start
                    // below.
                    mg_calc.mgVu0ScaleVector( out vec , move_len , 1.0f / PUSH_MOVE_FRM );
                    mg_calc.mgVu0AddVector( out PushCtrlInfo.pos_nextpos , object_pos , move_len );

                    // 特定要素を丸めておく
                    if ( !IsFreePush() )
                    {
                        // 十字の剣以外.
                        if ( Math.Abs( PushCtrlInfo.chr_to_obj_dir[0] ) >= Math.Abs( PushCtrlInfo.chr_to_obj_dir[2] ) )
                        {
                            // Box parts: the target is rounded to the nearest multiple of 10 on
                            // the move axis, using floor((x + 5) / 10) × 10. For example, 23.7
                            // becomes 20 and 25 becomes 30.
                            PushCtrlInfo.pos_nextpos[0] = 10.0f * Mathf.Floor((PushCtrlInfo.pos_nextpos[0] + 5.0f) / 10.0f);
                        }
                        else
                        {
                            PushCtrlInfo.pos_nextpos[2] = 10.0f * Mathf.Floor((PushCtrlInfo.pos_nextpos[2] + 5.0f) / 10.0f);
                        }

                        // オブジェクト→移動方向→キャラクター
                        // オブジェクトの移動先にあるかを判定する

                        Vector3 m1, m2;
                        Vector3 d1, d2;
                        Vector3 bb;

                        // Two rays run along the stroke. One starts half obj_rad ahead of the
                        // object, raised 1; the other starts half chr_rad ahead of the character,
                        // raised 20.
                        mg_calc.mgVu0ScaleVector( out bb , add_dir , PushCtrlInfo.obj_rad * 0.5f );
                        mg_calc.mgAddVector( out m1 , object_pos , bb );
                        mg_calc.mgAddVector( out d1 , m1 , move_len );

                        mg_calc.mgVu0ScaleVector( out bb , add_dir , PushCtrlInfo.chr_rad * 0.5f );
                        mg_calc.mgAddVector( out m2 , caract_pos , bb );
                        mg_calc.mgAddVector( out d2 , m2 , move_len );

                        // 当たり判定は少しあげた場所からやる
                        m1[1]++;
                        d1[1]++;

                        m2[1] = m2[1] + PUSH_MOVE_FRM;
                        d2[1] = d2[1] + PUSH_MOVE_FRM;

                        // Hits on the pushed part itself are ignored, and any other hit blocks the
                        // stroke. The second ray is cast only when the first one is clear.
                        bool compars_line = true;

                        List<RaycastHit> hits = move.UnityCheckHits(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, m1, d1, false, COLATR_CHARA_PASS.CTRLCHR);
                        foreach(RaycastHit hit in hits)
                        {
                            if (hit.transform.parent.name == PushCtrlInfo.parts.GetName())
                            {
                                continue;
                            }

                            compars_line = false;
                            break;
                        }

                        if (compars_line)
                        {
                            hits = move.UnityCheckHits(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, m2, d2, false, COLATR_CHARA_PASS.CTRLCHR);
                            foreach(RaycastHit hit in hits)
                            {
                                if (hit.transform.parent.name == PushCtrlInfo.parts.GetName())
                                {
                                    continue;
                                }

                                compars_line = false;
                                break;
                            }
                        }

                        PushCtrlInfo.chara.SetMotion(now_drive_mot, MTN.NO_LOOP | MTN.NO_INT);
                        PushCtrlInfo.chara.SetNowFrameWeight(0);
						
                        int[] use_mode = { (int)PUSHOBJ_MODE.PUSHOBJ_MODE_PUSH, (int)PUSHOBJ_MODE.PUSHOBJ_MODE_PULL };
                        
						int[] use_mode2 = { (int)PUSHOBJ_MODE.PUSHOBJ_MODE_PUSH_DMY,(int)PUSHOBJ_MODE.PUSHOBJ_MODE_PULL_DMY};
						
						// 行けないな
						if (!compars_line)
						{
							// Blocked stroke: PUSH or PULL mode plays the motion without moving
							// anything, and the buffered input is dropped.
							fast_in = 0;
							PushCtrlInfo.mode = use_mode[PushCtrlInfo.push_type];
							vec = Vector3.zero;
							break;
						}
						
						// Clear stroke: a DMY mode moves the object. A buffered input gives both
						// object and character a one-frame head start.
						PushCtrlInfo.mode = use_mode2[PushCtrlInfo.push_type];
						
						// それ以外
						if (fast_in != 0)
						{
							// 先食い
							mg_calc.mgVu0AddVector(out object_pos, object_pos, vec);
							mg_calc.mgVu0AddVector(out caract_pos, caract_pos, vec);
						}

                        snd_mngr.sndSePlay(PushCtrlInfo.snd_id, PushCtrlInfo.snd_se_no, 0);
                        fast_in = 0;
                        break;
                    }
                    else
                    {
                        // 自由に動かせる物
                        walk_count--;
                        // Free part: walk_count becomes −1, so the increment below brings it to 0.
                        // The mode follows the sign of idigit, and there is no grid snap or ray
                        // check.
                        if ( idigit >= 0 )
                        {
                            PushCtrlInfo.mode = (int)PUSHOBJ_MODE.PUSHOBJ_MODE_PUSH_DMY;
                        }
                        else
						{
							PushCtrlInfo.mode = (int)PUSHOBJ_MODE.PUSHOBJ_MODE_PULL_DMY;
                        }
                        
                        PushCtrlInfo.chara.SetMotion(now_drive_mot, MTN.NO_LOOP | MTN.NO_INT);
                        PushCtrlInfo.chara.SetNowFrameWeight(0);
                        snd_mngr.sndSePlay(PushCtrlInfo.snd_id, PushCtrlInfo.snd_se_no, 0);
                        fast_in = 0;	// 変更キー終わり
                    }
                }
                
                // 押し引きキー受付中
                mg_calc.mgVu0ScaleVector( out vec2 , add_dir , 1.0f );

                // The counter drives the motion weight 0.05 × walk_count, which reaches 1.0 at 20,
                // the same frame a 1-unit-per-frame stroke covers PUSH_MOVE_FRM.
                walk_count++;

                // Example: with the stick held above 0.6, the 19th frame of a stroke buffers
                // fast_in as the sign of dot(pos_dir, move_vec), with a zero dot counting as −1.
                if (0.6f < pad_volume && PUSH_FASTINPUT_WAITFRM < walk_count)
				{
					// 傾きが６割以上で、無視するカウントを過ぎていれば先行入力
					float v;
                    v = mg_calc.mgVu0InnerProduct(PushCtrlInfo.pos_dir, move_vec);

					// 前？後ろ？
					if ( 0 < v)
					{
						fast_in = 1;
					}
					else
					{
						fast_in = -1;
					}
				}

                // 操作継続時間でモーション補完を行う
                float now_frame = ( 0.05f ) * walk_count;

                // キャラのモーションの現在の再生位置設定
                PushCtrlInfo.chara.SetNowFrameWeight(now_frame);

                if ((PushCtrlInfo.mode == (int)PUSHOBJ_MODE.PUSHOBJ_MODE_PUSH_DMY) || (PushCtrlInfo.mode == (int)PUSHOBJ_MODE.PUSHOBJ_MODE_PULL_DMY))
                {
                    // 十字の剣は回しちゃだめ
                    if (!IsFreePush())
                    {
                        // Box part: the object moves by one unit, and the character follows at
                        // object − chr_to_obj_pos on X and Z only.
                        mg_calc.mgVu0AddVector(out object_pos, object_pos, vec2);
                        caract_pos[0] = object_pos[0] - PushCtrlInfo.chr_to_obj_pos[0];
                        caract_pos[2] = object_pos[2] - PushCtrlInfo.chr_to_obj_pos[2];
                    }
                    else
                    {
						// Free part: the part is disabled and re-enabled, and the character is
						// placed behind it. The character's move is clipped by UnityMoveCheck, and
						// the clipped displacement then moves the object through
						// UnityCheckMoveCircle with radius obj_rad. Finally the character is
						// placed again behind the result.
						mgVu0FBOX box;
						dq_move.make_FBOX (out box, object_pos, (PUSH_MOVE_FRM * 4.0f));
						// 一度無効化して座標等を更新する
						PushCtrlInfo.parts.Disable();
						PushCtrlInfo.parts.Enable();
						
						caract_pos.x = object_pos.x - PushCtrlInfo.chr_to_obj_pos.x;
						caract_pos.z = object_pos.z - PushCtrlInfo.chr_to_obj_pos.z;

						Vector3 samp_lin;
						MoveCheckInfo inf = new MoveCheckInfo();
						inf.width = 10.0f;
						move.UnityMoveCheck(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, caract_pos, ref vec2, out samp_lin, ref inf, PUSH_COL_PASS_ATTR, false, true);

						mg_calc.mgSubVector(out vec2, samp_lin, caract_pos);
						sollarex.UnityCheckMoveCircle(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, PUSH_COL_PASS_ATTR, ref object_pos, object_pos, PushCtrlInfo.obj_rad, vec2, 2.0f, 0.96f, 0.0019999999f, PushCtrlInfo.parts.GetName());

						// 再配置
						caract_pos.x = object_pos.x - PushCtrlInfo.chr_to_obj_pos.x;
						caract_pos.z = object_pos.z - PushCtrlInfo.chr_to_obj_pos.z;
					}
                }

                // A stroke ends when a moving mode brings the object within 0.1 of pos_nextpos, or
                // when the motion ends. The blocked PUSH and PULL modes end only by the motion.
                if ( ( ( ( PushCtrlInfo.mode == (int)PUSHOBJ_MODE.PUSHOBJ_MODE_PUSH_DMY ) || ( PushCtrlInfo.mode == (int)PUSHOBJ_MODE.PUSHOBJ_MODE_PULL_DMY ) ) &&
                    mg_calc.mgDistVector( object_pos , PushCtrlInfo.pos_nextpos ) < 0.1f) ||
                    PushCtrlInfo.chara.CheckMotionEnd())
                {
                    if ( ( PushCtrlInfo.mode == (int)PUSHOBJ_MODE.PUSHOBJ_MODE_PUSH_DMY ) || ( PushCtrlInfo.mode == (int)PUSHOBJ_MODE.PUSHOBJ_MODE_PULL_DMY ) )
                    {

                        // 十字の剣は回しちゃだめ
                        if ( !IsFreePush() )
                        {
                            // 次の状態へ行く前に動かしちまおう
                            object_pos = PushCtrlInfo.pos_nextpos;

                            // A box part snaps to the exact target, so every stroke ends on the
                            // 10-unit grid.
                            caract_pos.x = object_pos.x - PushCtrlInfo.chr_to_obj_pos.x;
                            caract_pos.z = object_pos.z - PushCtrlInfo.chr_to_obj_pos.z;
                        }
                    }

                    // Back to STANBY with the SE stopped; a boot-task check is queued after every
                    // step.
                    PushCtrlInfo.mode = (int)PUSHOBJ_MODE.PUSHOBJ_MODE_STANBY;
                    snd_mngr.sndSeStop(PushCtrlInfo.snd_id, PushCtrlInfo.snd_se_no, 0);

                    // 一歩動いたら毎回チェック
                    dq_main.EvBoot.SetBootTask(AcceptFlag.FIRST_BATTLE_MAINCHECK, AcceptResult.ARE_FIRST_BATTLE_MAIN_CHECK);
                }
                break;
        }

        // Both positions are written every frame, including during the walk to the stand point.
        PushCtrlInfo.parts.SetPosition(object_pos);
        PushCtrlInfo.chara.SetPosition(caract_pos);

        // プレイヤーのキャラ高さに合わせて、押し引きキャラを設置するY値をひきあげる
        Vector3 pos_chr;

        // Y adjustment: the floor is probed below entry object 1 raised by 2, and the character's
        // height is clamped to at most 10 above the object.
        PushCtrlInfo.chara.GetEntryObjectPos(1, out pos_chr);

        pos_chr[1] += 2.0f;
        // 当たり判定が入るので更新する
        caract_pos[1] = dq_move.GetCharaFootPositionY (scene,pos_chr,20.0f,1.5f);
        if ( caract_pos[1] > object_pos[1]+10.0f )          // これはどっかにかき出されてしまった時に仕事する
        {
            caract_pos[1] = object_pos[1]+10.0f;
        }
        PushCtrlInfo.chara.SetPosition(caract_pos);
        return 0;
    }
    #endregion

    #region Fall
    

    #region InitTime
    /// <summary>
    /// 落下関連のイニシャライズ
    /// </summary>
    public static void InitFallControl()
    {

        // Only the flag, counter and height are reset; the camera and landing values keep their
        // last contents.
        chara_fall_flg = 0;

        chara_fall_cnt = 0;

        chara_fall_height = 0.0f;
    }
    #endregion

    /// <summary>
    /// 落下動作中？
    /// </summary>
    /// <returns></returns>
    public static bool IsNowFall()
    {
        // True while BootFallAction's flag is still positive.
        return (chara_fall_flg > 0);
    }
    
    /// <summary>
    /// 現在の落下タイプ
    /// </summary>
    /// <returns></returns>
    public static int IsNowFallType()
    {
        // Returns the raw chara_fall_flg value.
        return (chara_fall_flg);
    }
    #endregion

    #region CharaMov_Control
    /// <summary>
    /// 移動先で落下するか判定する。
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="chara"></param>
    /// <returns></returns>
    public static bool CheckFallCharacter(dqCScene scene, CCharacter2 chara, Vector3 old_pos, Vector3 next_pos, Vector3 next_velo)
    {
        // Returns true when moving to next_pos would drop the character at least 50 onto a floor.
        // It also stores chara_fall_height, chara_fall_pos and chara_fall_vec for BootFallAction,
        // but it does not start the fall itself.
        if (!scene) { return false; }
        if (!chara) { return false; }

        if (IsNowFall())
        {
            // 落下動作中は判定しない
            return false;
        }

        Vector3 velo = new Vector3();
        Vector3 pos;
        Vector3 p_start,p_end;

        pos = next_pos;
        velo = next_pos;
        Vector3 vec;
        vec.x = vec.z = 0.0f;
        vec.y = -80.0f;


        // 移動の間に何かある時
        // は判定しない
        p_start = old_pos;
        // A ray from old_pos to next_pos, 4 units up, that hits something means the move is
        // blocked and no fall happens.
        p_end = next_pos;
        p_start.y += FALL_VEC_H;
        p_end.y += FALL_VEC_H;
        RaycastHit hit;
        if (move.UnityCheckHit(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, p_start, p_end, out hit, false, COLATR_CHARA_PASS.NONE, false))
        {
            return false;
        }

        chara_fall_height = 0.0f;


        mgVu0FBOX fall_box;
        fall_box = new mgVu0FBOX();
        fall_box.max.x = velo.x + 4.0f;
        fall_box.min.x = velo.x - 4.0f;
        fall_box.max.z = velo.z + 4.0f;
        fall_box.min.z = velo.z - 4.0f;
        fall_box.max.y = pos.y - 0.1f;		
        fall_box.min.y = pos.y - 130.0f;		

        // とりあえず、近くに地面があるか
        Vector3 p0 = pos;
        // Ground within 4 units below next_pos means there is no fall.
        p0.y -= 4.0f;
        RaycastHit hit_temp;

        if (move.UnityCheckHit(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, pos, p0, out hit_temp, false, COLATR_CHARA_PASS.CTRLCHR, false))
        {
            //落下しない
            return false;
        }


        // The long probe reaches 1040 below next_pos (80 + 960); no hit within that range means no
        // fall.
        Vector3 p1 = pos;
        p1.y += vec.y;
        p1.y -= 960.0f;

        if (chara_fall_flg <= 0)
        {
            // 下で判定されていた
            if (move.UnityCheckHit(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, pos, p1, out hit, true, COLATR_CHARA_PASS.CTRLCHR, false))
            {
                CCPoly mpoly = new CCPoly();
                mpoly.Convert(hit);
                Vector3 p4 = Conversion.ToDQ8Pos(hit.point);
                
                // 足場の法線が垂直に近い
				if ( 0.5f <= mpoly.normal.y )
				{
					// Only floors with normal.y ≥ 0.5 (about 60° from horizontal or flatter)
					// count. Example: a next y of 100 over a floor at y 30 gives a drop of 70 ≥
					// 50, so the fall height is 70.
					chara_fall_height = 0.0f;

					// 落下予定地点と床の距離が一定以上なら落下する
					if ((pos.y - p4.y) >= 50.0f)
					{
						// 落下
						chara_fall_height = pos.y - p4.y;

						chara_fall_pos = p4;
						chara_fall_vec = chara.GetVelo();
					}
				}
            }
        }
        
        // The slip flag is cleared whenever the check gets this far, whether or not a fall was
        // found.
        chara_slip_down = 0;

        if (chara_fall_height > 0)
        {
            return true;
        }

        return false;
    }

    public static void BootFallAction (dqCScene scene,CCharacter2 chara)
    {
        // Must follow a true CheckFallCharacter, because it reads chara_fall_pos, chara_fall_vec
        // and chara_fall_height. It starts the fall with flag 1 and count 0.
        chara_slip_down = 0;
        chara_fall_flg = 1;
        chara_fall_cnt = 0;

		chara_fall_camera_rothokan = 0;

        if (chara != null)
            chara.SetMotion("落ちＬ", MTN.PLAY);
		
        // カメラを回すチェック
		if (fall_camera_type == 0)
		{
			// Type 0: a ray from the current camera to the landing point that hits geometry marks
			// the landing as hidden.
			CCameraControl camera = scene.GetActiveCamera();
			Vector3 pos_cam = camera.GetPos();
			RaycastHit hit;
			bool check = move.UnityCheckHit(COL_SELECT.CAMERA, UNITY_COL_FLAG.Map, pos_cam, chara_fall_pos, out hit, true, COLATR_CHARA_PASS.CTRLCHR, false);
			if (check)
			{
				// 落下先が見えない
				chara_fall_camera_rothokan = 1;
			}
		}

		// Type 1: the same visibility test, run only for falls of at least FALL_CAM_CHANGE_HEIGHT,
		// followed by precomputing the landing camera.
		if ( fall_camera_type == 1)
		{
			CCameraControl camera = scene.GetActiveCamera();
			Vector3 pos_cam = camera.GetPos();
			RaycastHit hit;
			bool check = false;
			if ( FALL_CAM_CHANGE_HEIGHT <= chara_fall_height)
			{
				check = move.UnityCheckHit(COL_SELECT.CAMERA, UNITY_COL_FLAG.Map, pos_cam, chara_fall_pos, out hit, true, COLATR_CHARA_PASS.CTRLCHR, false);
			}
			// 落下先が見えない
			if (check)
			{
				chara_fall_camera_rothokan = 1;
			}

			// 落ちる先を見てカメラの位置を求める
			chara_fall_vec.y = 0.0f;
			// 距離を固定する
			mg_calc.mgNormalizeVector(out chara_fall_vec, chara_fall_vec, 80.0f);
			// The landing camera sits 80 units from the landing point along the horizontal fall
			// velocity, 25 plus the camera height above it.
			mg_calc.mgVu0AddVector (out chara_fall_campos, chara_fall_vec, chara_fall_pos);
			CCameraControl camera2 = scene.GetActiveCamera();
			chara_fall_campos.y = chara_fall_pos.y + 25.0f;

			// カメラ高さを足しこむ
			chara_fall_campos.y += camera2.GetHeight();

			Vector3 ref_cam,pos_pre;
			//カメラの値を保管・・、落下完了後に戻す必要がある
			ref_cam = camera2.GetRef();
			// The current camera is saved here; CharaFallCamera holds it during the first fall
			// frames, and it is restored below.
			pos_pre = camera2.GetPos();

			// 先に記憶しておこう。
			chara_fall_campos_prev = pos_pre;
			chara_fall_camref_prev = ref_cam;
			
			//値をセットしておく。
			ref_cam = chara_fall_pos;
			ref_cam.y += 25.0f;
			camera2.SetPos(chara_fall_campos);
			camera2.SetRef (ref_cam);

			// 床にめり込まないように当たり判定をします
			Vector3 chr_rot;
			chr_rot = new Vector3();	// ゼロ初期化
			CCharacter2 chara2 = scene.GetControlChara();
			if (chara2)
			{
				chr_rot = chara2.GetRotation();
			}
			// 一時的に、操作なし
			camera2.ControlOff();

			// The camera is moved to the landing view, run for one step with collision and ground
			// checks, and its corrected position is kept. The saved reference and position are
			// then restored and control is switched back on.
			CCameraControl.Control manual_ctrl = new CCameraControl.Control();
			// 当たり判定をつけておく(カメラが地面にめり込まない為)
			camera2.MoveCamera(manual_ctrl,chr_rot,COL_SELECT.CAMERA,UNITY_COL_FLAG.Map);
			camera2.SetSpeed(1.0f, 1.0f);
			camera2.CheckCollision(COL_SELECT.CAMERA, UNITY_COL_FLAG.Map);
			camera2.CheckGround(COL_SELECT.CAMERA, UNITY_COL_FLAG.Map);
			camera2.Step(1.0f);
			// 補正された位置を記憶する
			chara_fall_campos = camera2.GetPos();

			// カメラを元の位置に戻しておく
			camera2.SetRef (chara_fall_camref_prev);
			camera2.SetPos(pos_pre);
			camera2.SetSpeed( 8.0f, 2.0f );
			camera2.ControlOn();
		}
	}

    /// <summary>
    /// 落下時のカメラの種類
    /// </summary>
    /// <returns></returns>
    public static int CheckFallCameraType()
    {
        return fall_camera_type;
    }

    /// <summary>
    /// 落下用カメラを使っているか
    /// </summary>
    /// <returns></returns>
    public static bool IsUsedFallCamera()
    {
        // Type 0 always uses the fall camera; type 1 uses it only when the landing point was
        // hidden.
        if (CheckFallCameraType() == 0 || (CheckFallCameraType() == 1 && chara_fall_camera_rothokan == 1))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 落下中のカメラ制御
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="camera"></param>
    public static void CharaFallCamera(dqCScene scene, CCameraControl camera)
    {
        if (!camera) { return; }
        if (!IsNowFall()) { return; }

        // The counter advances before the character check, so it counts every call made during a
        // fall.
        chara_fall_cnt++;

        CCharacter2 chara = scene.GetControlChara();
        if (!chara) { return; }

        Vector3 ref_pos = chara.GetPosition();
        ref_pos.y += 25.0f;
        camera.SetRef(ref_pos);
        Vector3 cam_pos = camera.GetPos();

        if (fall_camera_type == 0)
        {
            // 真上に近いならカメラを持ち上げる
            if (mg_calc.mgDistVectorXZ(cam_pos, ref_pos) < 20.0f)
            {
                // Type 0: when within 20 horizontally of the character, the camera rises toward 80
                // above the reference by one sixth of the gap each frame.
                cam_pos.y += (ref_pos.y + 80.0f - cam_pos.y) / 6.0f;
            }
            // The camera closes one sixth of the XZ gap each frame. Example: x 60 toward 0 gives
            // 50, then about 41.7.
            cam_pos.x += (ref_pos.x - cam_pos.x) / 6.0f;
            cam_pos.z += (ref_pos.z - cam_pos.z) / 6.0f;
            camera.SetPos(cam_pos);
            return;
        }

        if (fall_camera_type == 1)
        {
            // Type 1: counts 1 to 11 keep the saved camera. From count 12 the precomputed landing
            // camera is used, following the character with 30, and camera speed is set to 1 on the
            // switch frame.
            if (chara_fall_cnt < FALL_CAM_CHNG_CNT)
            {
                // 元のカメラのまま
                camera.SetPos(chara_fall_campos_prev);
                camera.SetRef(chara_fall_camref_prev);
                // A fall of at least 70 captures the screen and cross-fades (20, 0.8) on count 11,
                // one frame before the camera changes.
                if (FALL_CAPTURE_HEIGHT <= chara_fall_height && chara_fall_cnt == FALL_CAM_CHNG_CNT - 1)
                {
                    scene.CaptureCFadeScreen();
                    scene.CrossFade(20, 0.8f);
                }
            }
            else
            {
                // 落下先を見るカメラ
                CCharacter2 ctrl_chara = scene.GetControlChara();
                Vector3 follow = new Vector3();
                if (ctrl_chara)
                {
                    follow = ctrl_chara.GetPosition();
                }
                camera.SetFollow(follow, 30.0f);
                camera.SetPos(chara_fall_campos);
                if (chara_fall_cnt == FALL_CAM_CHNG_CNT)
                {
                    camera.SetSpeed(1.0f, 1.0f);
                }
            }
        }
    }

    #region Slip
    /** 滑降中か判定
    * @param scene
    * @param velo
    * @param next_pos
    * @return 1=滑ってる 0=普通.
    */
    public static int CheckCharaSlipDown(CScene scene, Vector3 velo, Vector3 next_pos)
    {
        return 0;
    }
    #endregion
    #endregion

    #region SearchOBJ
    /** 押しひきチェック
    *  引数で与えられたchara_posからオブジェクトの範囲を探して
    *  「押し引き可能なオブジェクト」を探す
    * @param scene
    * @param chara_pos
    * @return MapPartsPointer無かったらNULL
    */

    /// <summary>
    /// 押せるオブジェクトを探します
    /// </summary>
    public static List<CMapParts> MapPartsList = new List<CMapParts>();
    /// <summary> @作業用テーブル </summary>
    static CMapParts[]  m_MapPartsTbl = new CMapParts[ PTS_NUM ];
    static CMap[]		m_MapTbl      = new CMap[        28 ];
    public static CMapParts SearchEnablePushObj(dqCScene scene, CCharacter2 chara, Vector3 chara_pos, Vector3 chara_velo, float range = 1.5f)
    {
        // MapPartsList is shared with SearchEnableThrowObj, and each call empties it before any
        // early return.
        MapPartsList.Clear();
        MapPartsList.TrimExcess();

        if (!chara || !scene) { return null; }

        #pragma warning disable 219
        // 少し先から判定
        Vector3 check_pos;
        Vector3 velo = chara_velo;
        // 掴める範囲センサ
        velo.y = 0.0f;
        mg_calc.mgVu0AddVector(out check_pos, chara_pos, velo);

        CMapParts[]			mp_tbl = m_MapPartsTbl;
        CMap[]				map_tbl = m_MapTbl;
        #pragma warning restore 219

        // 一番近いパーツを求める
        CMapParts near = null;
        // Parts are gathered from up to 28 active maps and appended at index isuu, with the
        // remaining capacity in left; collection stops once the 256-entry table is full.
        int stack = scene.GetActiveMap(map_tbl, 28);
        int isuu = 0;
        int left = PTS_NUM;
        int ra;
        for (int i = 0; i < stack; ++i)
        {
            // 押し引きできるオブジェクトだけを探す
            for (int j = 0; j < PUSHPARTS_OBJINFO_NUM; ++j)
            {
                ra = map_tbl[i].GetPlaceParts(push_objinfo[j].name, mp_tbl, left, isuu);

                isuu += ra;
                left -= ra;

                if (left < 1)
                {
                    break;
                }
            }
            if (left < 1)
            {
                break;
            }
        }

        // NGリスト
        for (int i = 0; i < isuu; ++i)
        {
            //!< 刺客の剣。あらかじめ設置されてるオブジェクト
            if (mp_tbl[i].GetName() == push_obj_ngname0)
            {
                // The two listed sword objects are removed from the candidates by nulling their
                // entries.
                mp_tbl[i] = null;
            }
            //!< もう一つの刺客の剣
            else if (mp_tbl[i].GetName() == push_obj_ngname1)
            {
                mp_tbl[i] = null;
            }
        }

        Vector3 caract_pos;
        Vector3 enum_pos, sabun;
		
        caract_pos = chara.GetPosition();

        int wp = -1;
        for (int i = 0; i < isuu; ++i)
        {
            if (mp_tbl[i] == null) { continue; }

            // 無効
            if (!mp_tbl[i].IsEnable()) { continue; }

            // 位置を取得し、差を出し
            enum_pos = mp_tbl[i].GetPosition();

            // A part with something else between it and the character is skipped.
            if (GetObjSearchObstacle(caract_pos, enum_pos, mp_tbl[i].GetName()))
            {
                // 邪魔物がいるのでNG
                continue;
            }

            mg_calc.mgVu0SubVector(out sabun, caract_pos, enum_pos);

            // 範囲内か
            if (mg_calc.mgDistVector(caract_pos, enum_pos) < (range * 20.0f))
            {
                // The range is range × 20, so 30 by default, measured from the character's current
                // position. Every part within it is added to MapPartsList, and wp takes its index.
                wp = i;
            }
            else
            {
                continue;
            }

            MapPartsList.Add(mp_tbl[i]);
        }

        // Returns the last qualifying part in table order, because wp is overwritten on every
        // match; returns null when none qualified.
        if (0 <= wp)
        {
            near = mp_tbl[wp];
        }

        return near;
    }

    public static CMapParts SearchEnableThrowObj(dqCScene scene, CCharacter2 WalkChara, float range = 1.5f)
    {
        MapPartsList.Clear();
        MapPartsList.TrimExcess();

        if (!scene || !WalkChara) { return null; }


		Vector3 chara_pos;

		chara_pos = WalkChara.GetPosition();
		
        CMapParts[] mp_tbl = m_MapPartsTbl;
        CMap[] map_tbl = m_MapTbl;
        
        int stack = scene.GetActiveMap(map_tbl, 28 );
        int isuu = 0;
        
        // Only barrels, pots and watering cans are collected, under the names defined at the top
        // of the class.
        string[] obj_name = new string[]{   TARU_NAME,
                                            THUBO_NAME,
                                            JYORO_NAME };

        // 持ち上げられるオブジェクト全て
        for (int i = 0; i < stack; ++i)
        {
			for( int j = 0;j < obj_name.Length; ++j)
			{
				// Each call gets the whole table length as its capacity, starting at offset isuu.
				isuu += map_tbl[i].GetPlaceParts(obj_name[j], mp_tbl,mp_tbl.Length,isuu);
			}
        }
		
		Vector3 chr_p2 = chara_pos;
		chr_p2.y += 7.5f;

		// 比較の為2乗にしておく
        float range_2 = (range * range) * 20 * 20;
		CMapParts near = null;
        // Distances are compared squared. With range 1.5 the limit is (1.5 × 20)² = 900.
        float min = float.MaxValue;
        for (int i = 0; i < isuu; ++i)
        {
			// 無効
			if (!mp_tbl[i].IsEnable()) { continue; }

            // 位置を取得し、差を出し
			Vector3 enum_pos, sabun;
			
            enum_pos = mp_tbl[i].GetPosition();

            mg_calc.mgVu0SubVector(out sabun, chara_pos, enum_pos);

			// ２乗のまま長さを求める
			float len = Vector3.SqrMagnitude(sabun);

			// 大きいな
			if (range_2 <= len)
			{
				continue;
			}

            mg_calc.mgVu0Normalize(out sabun, sabun);

            if (GetObjSearchObstacle(chara_pos, enum_pos, mp_tbl[i].GetName()))
            {
                // 邪魔物がいるのでNG
                continue;
            }

			// Every in-range, unobstructed part joins MapPartsList, and the nearest one by squared
			// distance is returned.
			MapPartsList.Add(mp_tbl[i]);
			
			// 最近ではない。
			if (min <= len)
			{
				continue;
			}
			
			// 最短距離を更新する
			min = len;
            near = mp_tbl[i];
		}

        return near;
    }

    // ジョロは浴槽内だと持ち上げ禁止
    /** @return 0通常 0以外は持ち上げ禁止 */
    public static int IsProhibitThrowObjJyoro(CMapParts parts)
    {
        // A null part or a part that is not a watering can always gives 0.
        if (!parts) { return 0; }

        if (dq_taru.CheckHoldObj(parts) != HoldObjType.Joro)
        {
            return 0;
        }

        // A watering can on map "d04" gets a nonzero code only while GetChapter(10) is at most 8.
        // On any other map it always gets a nonzero code, and the two codes differ.
        if (dq_mapjump.GetNowMapNo() == dq_mapinfo.SearchMapNo("d04"))
        {
            if (dq_main.SaveData.Scenario.GetChapter(10) <= 8)
            {
                return 1200;
            }
        }
        else
        {
            return 2016;
        }

        return 0;
    }
    #endregion

    #region SlipCtrl
    /// <summary>
    /// 滑る床での移動制御
    /// </summary>
    /// <param name="now_attr"></param>
    /// <param name="pCtrlSlip"></param>
    /// <param name="chara_velo"></param>
    /// <param name="motion"></param>
    public static void dqSlipCtrl(COLATR_CHARA_ATARI now_attr, CCTRL_SLIP pCtrlSlip, ref Vector3 chara_velo, int motion)
    {
        // Off SLIP_GROUND the slip state is reset and the velocity is left untouched. The next
        // slip frame then starts over through the prev_slip == 0 branch.
        if (now_attr != COLATR_CHARA_ATARI.SLIP_GROUND)
        {
            pCtrlSlip.slip_vec = Vector3.zero;
            pCtrlSlip.old_vec = Vector3.zero;
            pCtrlSlip.prev_slip = 0;
            return;
        }

        float	vec_speed = mg_calc.mgDistVectorXZ( chara_velo );	// 速度を出して

        // 滑降開始判定もここで実施しちゃう
        if (pCtrlSlip.prev_slip == 0)
        {
            // First slip frame: the current velocity seeds slip_vec, and the acceleration rate
            // restarts at 0.
            pCtrlSlip.slip_vec = chara_velo;
            pCtrlSlip.slip_rate = 0.0f;
        }

        // 一つ前と比べた向きの変化
		Vector3 av,ve;
		
		mg_calc.mgVu0Normalize(out av, pCtrlSlip.old_vec);
		mg_calc.mgVu0Normalize(out ve, chara_velo);
		
        Vector3 velosub, use_vector;
        if (motion == SLIP_MOT_WALK)
        {
            // Walk motion: velosub becomes twice slip_vec, the rate decays, and slip_vec shrinks
            // by 0.8 each frame.
            use_vector  = pCtrlSlip.slip_vec;

            mg_calc.mgVu0AddVector(out velosub, use_vector,pCtrlSlip.slip_vec);
            // A dot product below 0.95 means the direction turned by more than about 18° since the
            // last frame.
            if (mg_calc.mgVu0InnerProduct(av, ve) < 0.95f)
            {
                // 角度が急激に変わった時は、減り方をキツクする
                pCtrlSlip.slip_rate /= 2.5f;
            }
            else
            {
                pCtrlSlip.slip_rate *= 0.9f;
            }

            mg_calc.mgVu0ScaleVector(out pCtrlSlip.slip_vec,pCtrlSlip.slip_vec,0.8f);

        }
        else
        {
            // Run motion: a push of length 3.6 × slip_rate along the current velocity.
            mg_calc.mgNormalizeVector(out use_vector, chara_velo, 3.6f);

            // 現在の速度を積算する
            mg_calc.mgVu0ScaleVector(out use_vector, use_vector,pCtrlSlip.slip_rate);

            // 動いている時だけ加速する
            if (vec_speed > 0.0f)
            {
                // Each moving frame adds 0.04 to the rate (after halving it on a sharp turn),
                // capped at 1. Starting from 0 on a straight run, that takes about 25 frames. A
                // stopped frame scales the rate by 0.55 instead.
                float pw = 1.0f;
                // 角度が急激に修正された時は加速の仕方をキツクする
				if (mg_calc.mgVu0InnerProduct(av, ve) < 0.95f)
				{
                    pw = pw * 0.5f;
				}

                pCtrlSlip.slip_rate *= pw;
                pCtrlSlip.slip_rate +=  0.04f;

                // 限度値を超えないようにする
                if (pCtrlSlip.slip_rate >= 1.0f) { pCtrlSlip.slip_rate = 1.0f; }
            }
            else
			{
				// 停止時は弱める
				pCtrlSlip.slip_rate *= 0.55f;
			}
			
        	// 今回移動したベクトルと計算で求めたベクトルを足して
			// 移動ベクトルを求める
			mg_calc.mgVu0AddVector(out velosub, use_vector, pCtrlSlip.slip_vec);
            
            // 最高速以上にはならない
            if (9.4f < mg_calc.mgDistVector(velosub))
            {
                // The combined run vector is capped at 9.4.
                mg_calc.mgNormalizeVector(out velosub, velosub, 9.4f);
            }
        }

		// 床の傾斜で補正する
		CCPoly fp = dq_ctrl.main_ctrl_info.g_MoveInfo_his.fpoly;

		Vector3 v = fp.normal;
		// A floor normal with |y| < 0.95 is a slope steeper than about 18°. The velocity then gets
		// a horizontal push of 10 × normal and Y −6.2, and slip_vec becomes 0.3 of that push with
		// Y −1. old_vec is not updated on this path.
		if ( (Mathf.Abs(v.y) < 0.95f))
		{
			mg_calc.mgVu0SubVector (out velosub, velosub, chara_velo);
			// 下向きに落とす
			chara_velo.y = -3.0f;

			Vector3 nrml;
            mg_calc.mgVu0ScaleVector(out nrml, v, 10.0f);

			chara_velo.x += nrml.x;
            chara_velo.y -= 3.2f;
			chara_velo.z += nrml.z;

			pCtrlSlip.slip_vec.x = nrml.x * 0.3f;
			pCtrlSlip.slip_vec.y = -1.0f;
			pCtrlSlip.slip_vec.z = nrml.z * 0.3f;
		}
		else
		{
			// 垂直方向は、なくす(地面に埋まらないようにする為)
            Vector3 nrml;
			// Flat floor: the normal with its Y flipped is added to velosub.
			mg_calc.mgVu0ScaleVector(out nrml, v, 1.0f);
			nrml[1] *= -1;
			mg_calc.mgVu0AddVector(out velosub, velosub,nrml);
			// 停止しかけたら前にだけ進む
			if (vec_speed <= 0.0f)
			{
				// When stopped, slip_vec decays by 0.94 each frame and becomes the slide velocity,
				// with Y −1.
				mg_calc.mgVu0ScaleVector(out pCtrlSlip.slip_vec, pCtrlSlip.slip_vec, 0.94f);
				velosub = pCtrlSlip.slip_vec;
				velosub.y -= 1.0f;
			}
			else
			{
				// 入力方向を少し混ぜる
                Vector3 pol;

                // While running, 5% of the input velocity is mixed into slip_vec; while walking,
                // none is.
                float pw = 0.05f;
                if (motion != SLIP_MOT_RUN)
				{
					pw = 0.0f;
				}

				mg_calc.mgVu0ScaleVector(out pol, chara_velo, pw);
				mg_calc.mgVu0AddVector(out pCtrlSlip.slip_vec, pCtrlSlip.slip_vec, pol);
				pCtrlSlip.slip_vec.y = -1.0f;
			}
			
        	// 最高速よりは速くならない
			if ( 9.4f < mg_calc.mgDistVectorXZ( velosub ) )
			{
				mg_calc.mgNormalizeVector( out velosub , velosub , 9.4f );
			}

            // Only the run motion replaces chara_velo with the slide result; the walk motion keeps
            // the input velocity.
            if (motion == SLIP_MOT_RUN)
			{
				chara_velo = velosub;
			}

		    pCtrlSlip.old_vec = chara_velo;
		}

        // 急速に加速できないようにする
        if (3.6f < mg_calc.mgDistVectorXZ(pCtrlSlip.slip_vec))
        {
            // slip_vec is capped at 3.6 in XZ every frame, whichever path was taken.
            mg_calc.mgNormalizeVector(out pCtrlSlip.slip_vec, pCtrlSlip.slip_vec, 3.6f);
        }

        pCtrlSlip.prev_slip = 1;
    }
    #endregion

    #region Mirror
    /// <summary>
    /// 近くのファンクションポイントを探す
    /// </summary>
    /// <param name="map"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public static CFuncPoint GetMirrorFuncPoint(CMap map, Vector3 pos)
    {
        // Points farther than 300 are ignored; the nearest remaining one is returned, or null when
        // none qualifies.
        float min = 9999999.0f;
        CFuncPoint near = null;
        CFuncPointMngr mngr = map.FuncPointMngr;

        for (int i = 0; i < 8; i++)
        {
            string name = string.Empty;
            CFuncPoint point = mngr.Search(name);
            if (point)
            {
                Vector3 point_pos = point.GetPosition();
                float dist = mg_calc.mgDistVector(point_pos, pos);
                if (300.0f < dist)
                {
                    continue;
                }

                if (dist < min)
                {
                    near = point;
                    min = dist;
                }
            }
        }

        return near;
    }
    #endregion

    #region Torod

    /// <summary>
    /// 形状変化装備品を装備している時にトロデキャラに切り替える.
    /// </summary>
    /// <param name="scene"></param>
    /// <returns></returns>
    public static bool TorodeCtrlBegin(dqCScene scene)
    {
		Debug.Assert(scene);
		
		// Returns false until the character asset bundle is loaded, so the caller has to keep
		// calling. The first call only requests the asynchronous load.
		string fn = "chara/c005pc.unity3d";
		AssetAccessor assetAccessor = App.assetManager.GetAssetAccessor(fn);
		if ( assetAccessor == null )
		{
			App.assetManager.LoadDataAsync(fn, false);
			return false;
		}
		// まだ読み込まれていない
		if ( !assetAccessor.isLoaded )
		{
			return false;
		}
		// スタック番号と、スタックを求める
		int s_num = scene.GetChildStack("tor");
		// Uses the scene's child stack named "tor" to hold the built character.
		mgCStack stack	= scene.GetStack( s_num );
		
		// ファイルロードのワーク
		FileBytePtr buf = (FileBytePtr)scene.GetReadBufferEasy();	// フリーのでかいバッファを貰ってくる
		
		// When the file loads, the character is built, the scene switches to TOROD mode and the
		// controlled master character is replaced. The method still returns true once the asset is
		// loaded, even if LoadFile2 fails.
		if( @file.LoadFile2("chara/c005pc.chr", ref buf) )
		{
			partytalk.TorodeCharaBuild (scene,stack, buf);
			scene.SetCtrlCharaMode(CScene.CTRL_CHARAMODE_TOROD);
			scene.ChangeChara(CScene.CHARA_ID_TORODE);	// マスタを差し替える
			
			// カメラ距離を初期を基準に再設定
			CCameraControl camera = scene.GetCamera (CameraID.MAIN);
			camera.RetDefParam();

            // グランド高さを上げる
            camera.GetParam().grd_height =  18.0f;
            // After the default camera parameters are restored, the ground height and minimum
            // default height are raised to 18 and the minimum height is set to 0.
            camera.GetParam().min_def_height = 18.0f;
            camera.GetParam().min_height = 0;
		}
        return true;
    }

    /// <summary>
    /// 形状変化装備品外した時はモードを戻す.
    /// </summary>
    /// <param name="scene"></param>
    public static void TorodeCtrlEnd(dqCScene scene)
    {
        if ( !scene) { return; }
        // Acts only in TOROD mode: control returns to the first living party member, the built
        // character is deleted, and the camera goes back to its defaults.
        if ( scene.GetCtrlCharaMode() == CScene.CTRL_CHARAMODE_TOROD)
        {
            // 通常に戻す
            scene.SetCtrlCharaMode(CScene.CTRL_CHARAMODE_NORMAL);
            scene.ChangeChara(user_param.GetPartyLiveTop());
            partytalk.TorodeCharaDelete(scene);		// キャラの破棄
			
			// カメラ距離を戻す
			CCameraControl camera = scene.GetCamera (CameraID.MAIN);
			camera.RetDefParam();
        }
    }


    /// <summary>
    /// トロデ操作中か
    /// </summary>
    /// <param name="scene"></param>
    /// <returns></returns>
    public static bool IsTorodeCtrl(dqCScene scene)
    {
        if ( !scene ) { return false; }
        return (scene.GetCtrlCharaMode() == CScene.CTRL_CHARAMODE_TOROD);
    }

    #endregion

    #region RideObject
    /// <summary>
    /// 騎乗物に乗っている場合の足エフェクトの足の位置を取得する
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="foot_id"></param>
    /// <param name="pos"></param>
    /// <param name="pos_num">足数</param>
    public static void GetRideObjectEffectPosition(dqCScene scene, int foot_id, Vector3[] pos, out int pos_num)
    {
        // The output count starts at 0. Outside ride mode, or without the ride character, nothing
        // else is written.
        pos_num = 0;
        if (!ride_obj.IsRideMode()) { return; }

        CCharacter2 ride_chara = scene.GetCharacter(CScene.CHARA_ID_RIDEOBJECT);
        if (!ride_chara) { return; }

        float frm = ride_chara.GetNowFrameWait();

        Vector3[] foot_pos = new Vector3[2];
        // 足の元座標フレーム取得
        mgCFrame f1 = ride_chara.GetFrame();
        // The foot positions come from the ride model's frames "eff259" and "eff281"; a missing
        // frame leaves a zero vector.
        mgCFrame f2 = f1;
        if (f1 != null) f1 = f1.SearchFrame("eff259");
        if (f2 != null) f2 = f2.SearchFrame("eff281");
        if (f1 != null) f1.GetWorldPosition0(out foot_pos[0]);
        if (f2 != null) f2.GetWorldPosition0(out foot_pos[1]);

        // 足が２つ（左右）あると想定して座標を求める

        mg_calc.mgVu0AddVector(out pos[0], foot_pos[0], foot_pos[1]);
        mg_calc.mgVu0ScaleVector(out pos[0], pos[0], 0.5f);
        pos[0] = foot_pos[0];
        pos[1] = foot_pos[1];
        if (pos_num != 0)
        {
            pos_num = 2;
        }

        // Before 0.4 of the ride motion, pos[0] is the first foot; otherwise it is the second.
        // pos[1] always holds the second foot.
        if (frm < 0.4f)
        {
            pos[0] = foot_pos[0];
            if (pos_num != 0)
            {
                pos_num = 1;
            }
        }
        else
        {
            pos[0] = foot_pos[1];
            if (pos_num != 0)
            {
                pos_num = 1;
            }
        }
    }
    #endregion

    #region Dq_Move_Effect
    /** @brief ファンクションリアクションの名前か判定
     */
    public static int SearchFuncReaction(string name)
    {
        // Null or empty names give 0.
        if (name == null) { return 0; }
        if (name == string.Empty) { return 0; }

        // "-rng" anywhere in the name counts; for example, "door-rng2" gives FUNCREACTION_RANGE.
        int p = name.IndexOf("-rng");
        if (p >= 0)
        {
            // レンジ版
            return FUNCREACTION_RANGE;
        }

        return 0;
    }

    /** @brief キャラモーションの足のエフェクトの対応
    */
    public static int GetFootEffectID(int id)
    {
        // Ids outside 0 to 29 give −1, which dqMoveEffect treats as no effect.
        if (id < 0 || id >= DQ_FT_NUM)
        {
            return -1;
        }

        // The index is the motion's foot id and the value is an FEF_ kind. For example, 1 gives
        // FEF_GLASS (3), 17 gives FEF_DOKU (7) and 25 gives FEF_SAND_DARK (8).
        sbyte[] SCcp2FTEff= { /// キャラのモーションのアニメキーと足エフェクトの対応
	    0, 3, 0, 0, 0, 0, 0, 1, 0, 0,
	    0, 2, 0, 1, 1, 0, 1, 7, 2, 0,
	    4, 0, 2, 0, 5, 8, 5, 0, 0, 6 
        };

        return SCcp2FTEff[id];
    }
    /** @brief 足下エフェクトの種類
    */
    public static string GetDqFootEffectName(int id)
    {
        if (id < 0 || id >= FEF_MAX)
        {
            return null;
        }

        // Indexed by FEF_ value. FEF_NONE maps to null, and four kinds share "足エフェクト".
        string[] name_table = {
	    null,				// FEF_NONE
	    "土煙",			// FEF_SAND
		"足水パシャ",		// FEF_WATER
		"足エフェクト",		// FEF_GLASS
		"足エフェクト",		// FEF_SNOW
		"足エフェクト",		// FEF_GLASS_KARE
		"土煙（小)",		// FEF_TOPO_SAND
		"足エフェクト",		// FEF_DOKU
		"土煙"				// FEF_SAND_DARK
	    };
        
        return name_table[id];
    }

    /** 移動時の足下エフェクト処理
     */
    public static void dqMoveEffect(dqCScene scene, CCharacter2 chara, MoveCheckInfo pMoveInfo)
    {
        if (scene == null || chara == null || pMoveInfo == null) { return; }
        // foot_id is the number of effects to spawn, 1 by default; in ride mode
        // GetRideObjectEffectPosition overwrites it through its out parameter.
        int foot_id = 1;
        int foot_num = -1;
        Vector3[] foot_pos = new Vector3[4];

        foot_pos[0] = chara.GetPosition();
        Vector3 chr_velo = chara.GetVelo();

        

        if(ride_obj.IsRideMode())
        {
            foot_num = ride_obj.CheckFootEffectRideObject (scene);
            GetRideObjectEffectPosition(scene, chara.GetFootSeNo(), foot_pos, out foot_id);
        }
        else
        {
            foot_num = chara.CheckFootEffect();
        }

        CEffectScriptMan eff_man = dq_main.GetDqFootEffect();

        
		#region 演出系エフェクト
		// 低速時は出さない
		float p_m = 0.0f;
		// p_m is 1 plus the XZ speed.
		p_m += 1.0f;
		
		p_m += mg_calc.mgDistVectorXZ(chr_velo);

		// 立っている座標が水中か
		if (pMoveInfo.water)
		{

            Vector3 eff_useinfo = Vector3.one;

			// 速度が一定以上か
			if (p_m > 30.0f)
			{
                // A ripple is created at the water surface only when p_m exceeds 30, that is at
                // speeds above 29.
                eff_man.CreateEffSpt("足波紋", 0, false, 0);
				
				eff_man.SetScriptVect1(pMoveInfo.water_pos,-1,-1);
				eff_man.SetScriptVect2(eff_useinfo,-1,-1);
				p_m = 0;
			}

			// 深く沈んでいる時は水面の位置にする
			if (pMoveInfo.water_pos[1] - foot_pos[0].y > 10.0f)
			{
				// A foot more than 10 below the water surface is raised to the surface.
				foot_pos[0].y = pMoveInfo.water_pos[1];
			}
		}
        #endregion

		// 足下エフェクトの種類
		int ftim = GetFootEffectID(foot_num);

		// Foot effects need a valid effect kind and a positive foot count.
		if (-1 < ftim && 0 < foot_id)
        {
			// エフェクトなし

			if (ftim == FEF_GLASS || ftim == FEF_GLASS_KARE) { return; }
            // The grass kinds (FEF_GLASS and FEF_GLASS_KARE) return before any foot effect is
            // created.
            string name = GetDqFootEffectName(ftim);
			// 足下のシャドウ属性を立てるのか
			int atr = 0;
            // Attribute bit 1 is set by the floor's shadow attribute or by the dark-sand kind.
            if (dq_move.GetShadwoAttr(pMoveInfo.fpoly) != 0)
			{
				atr |= 1;
			}

			// 暗い景色の影
			if (ftim == 8)
			{
				atr |= 1;
			}

            // 暗黒世界ではエフェクトを出さない
			bool use_effect = true;
			// No foot effect is created while the current map is in the dark world.
			if (dq_mapinfo.IsYamiWorld(dq_mapjump.GetNowMapNo()))
				use_effect = false;

			string motion_name	= chara.GetNowMotionName();
      		if ((DebugDefs.EFFECT_SCRIPT_DEBUG))
      		{
      		    Debug.Log("####motname . " + motion_name);
      		}
            // Foot effects appear only while the current motion is the run motion.
            if (use_effect &&
              motion_name != null &&
              motion_name != string.Empty &&
              Conversion.strcmp(motion_name, dq_ctrl.GetRunMotion()) == 0
              )
            {
				// 足下エフェクトの位置を求める

                if (pMoveInfo.water && ftim == FEF_WATER)
                {
                    foot_pos[0].y = pMoveInfo.water_pos[1];
                }
                // Sand kinds: when riding, foot_id becomes 0, so no sand effect is created;
                // otherwise the effect sits at entry object 1.
                if (ftim == FEF_SAND || ftim == FEF_SAND_DARK)
                {	// 砂煙
                    if (ride_obj.IsRideMode())
                    {	// 騎乗物に乗っている
                        foot_id = 0;
                    }
                    else
                    {
                        chara.GetEntryObjectPos(1, out foot_pos[0]);
                    }
                }

                if (name != String.Empty)
                {
                    // One effect per foot, each given its position and the effect kind as value 0.
                    for (int i = 0; i < foot_id; ++i)
                    {
                        eff_man.CreateEffSpt(name, 0, false, atr);
                        eff_man.SetScriptVect1(foot_pos[i], -1, -1);
                        eff_man.SetValueI(0, ftim, -1, -1);
                    }
                }

                // For FEF_TOPO_SAND, SetScriptVect2 scales the effect: 0 on ice, 0.4 on map
                // "c03t01", 0.2 elsewhere. It is set once, after the foot loop.
                if (ftim == FEF_TOPO_SAND)	// 砂
				{
					Vector3 p_info = new Vector3(1.0f, 1.0f, 1.0f);

					if (pMoveInfo.fpoly.attr.foot == COLATR_CHARA_FOOT.Ice)
					{
						mg_calc.mgZeroVector(out p_info);
					}
					else if (dq_mapinfo.SearchMapNo("c03t01") == dq_mapjump.GetNowMapNo())
					{
						mg_calc.mgVu0ScaleVector(out p_info, p_info, 0.4f);
					}
					else
					{
						mg_calc.mgVu0ScaleVector(out p_info, p_info, 0.2f);
					}
				    eff_man.SetScriptVect2 (p_info,-1,-1);
                }
            }
        }
    }
    #endregion

    #region THROW
    /** 壊れた後に残っている樽の位置を取得する */
    public static int GetThrowObj_RemainPos(out Vector3 outpos)
    {
        // Returns 1 and the barrel's position only when the active barrel is in the broken state;
        // otherwise it returns 0 and a zero vector.
        CTaru taru = dq_ctrl.pGetActiveTaru();
        if (taru && taru.GetStatus() == CTaru.BRL.BRL_BROKEN)
        {
            taru.GetPosition(out outpos);
            return 1;
        }
        outpos = Vector3.zero;
        return 0;
    }
    #endregion

    #region MapTrap
    /// <summary>
    /// マップのトラップ判定。
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="p_info"></param>
    /// <param name="add_dist"></param>
    public static DQMAP_TRAP StepDqMapTrap(dqCScene scene, MoveCheckInfo p_info, float add_dist)
    {
        if (!p_info) { return DQMAP_TRAP.DQMAP_TRAP_NONE; }

        // Distance walked on poison floors accumulates across calls. Other floors leave the total
        // unchanged rather than resetting it.
        if (p_info.fpoly.attr.atari == COLATR_CHARA_ATARI.POISON_TRAP)
        {
            float poison_rate = 1.0f;

            // 移動距離を稼ぐ
            poison_dist += add_dist * poison_rate;

            // 一定距離でダメージ
            if (120 < poison_dist)
            {
                // 初めから
                poison_dist = 0;
                // Crossing 120 returns the poison result and restarts the count. Example: steps of
                // 1.5 pass 120 on the 81st step (121.5).
                return DQMAP_TRAP.DQMAP_TRAP_POISON;
            }
        }

        return DQMAP_TRAP.DQMAP_TRAP_NONE;
    }
    #endregion

    #region Dq_Event_Battle
    static EV_BTL_INFO ev_btl_info = new EV_BTL_INFO();

    // 状態クリア
    public static void InitDqEventBattle()
    {
        // Clears both flags and marks the stored map number as −1.
        ev_btl_info.run_battle = false;
        ev_btl_info.bootflag = false;
        ev_btl_info.btl_info.map_no = -1;
    }
    /// <summary>
    /// イベント戦闘中？
    /// </summary>
    /// <returns></returns>
    public static bool IsRunEventBattle()
    {
        return ev_btl_info.run_battle;
    }

    /// <summary>
    ///  イベント戦闘の立ち上がり判定
    /// </summary>
    /// <returns></returns>
    public static bool IsRunEventBattleBoot()
    {
        // Read-and-clear: true only on the first call after RunDqEventBattle.
        bool c;
        c = ev_btl_info.bootflag;
        ev_btl_info.bootflag = false;
        return c;
    }

    /// <summary> イベント戦闘のマップ番号 </summary>
    /// <returns></returns>
    public static int GetRunEventBattleMap()
    {
        return ev_btl_info.btl_info.map_no;
    }

    /// <summary> イベント戦闘のモンスターグループ </summary>
    /// <returns></returns>
    public static EV_BTL GetEventBattleMonsterGroupID()
    {
        return ev_btl_info.btl_info.tile_no;
    }

    /// <summary> イベント戦闘の開始 </summary>
    public static void RunDqEventBattle(EV_BTL_INFO_SET info)
    {
        // Raises both flags, then copies the given info into the stored record with memcpy.
        ev_btl_info.run_battle = true; 
        ev_btl_info.bootflag = true;

        // インフォを記憶する
        Conversion.memcpy<EV_BTL_INFO_SET>(ev_btl_info.btl_info, info);
    }

    /// <summary> イベント戦闘の情報を取得 </summary>
    public static EV_BTL_INFO_SET GetRunEventBtlInfo()
    {
        return ev_btl_info.btl_info;
    }
	
	/// <summary>
	/// Returns the same stored record as GetRunEventBtlInfo.
	/// </summary>
	public static EV_BTL_INFO_SET GetRunEventBtlInfoPtr()
	{
		return ev_btl_info.btl_info;
	}

    #endregion

    #region DEBUG_FUNCION
    /// <summary>
    /// デバッグ用のスティック情報
    /// </summary>
    /// <param name="cmp"></param>
    /// <returns></returns>
    public static int DbgGetScePad(float cmp = 0.5f)
    {
        // Each stick direction sets both its left-pad bit and its right-pad bit; LadderControl
        // tests the left up and down bits.
        const uint SCE_PADLleft = 0x00008000; //	/*!< 左 */
        const uint SCE_PADLup = 0x00001000;   //		/*!< 上 */
        const uint SCE_PADLright = 0x00002000;    //	/*!< 右 */
        const uint SCE_PADLdown = 0x00004000;     //	/*!< 下 */

        const uint SCE_PADRleft = 0x00000080;	//	/*!< Ａボタン */
        const uint SCE_PADRup = 0x00000010;    //		/*!< Ｖボタン */
        const uint SCE_PADRright = 0x00000020; //		/*!< Ｂボタン */
        const uint SCE_PADRdown = 0x00000040;  //		/*!< Ｘボタン */

        int putcode = 0;
        // Reads the stick from the same source that GetCtrlInputVolume uses.
        if (DebugDefs.UI_FIELDNGUI_SCENE_OFF)
        {
            Vector2 direction = Vector2.zero;
            if (VPS2DualShock2.Get() != null)
            {
                direction = VPS2DualShock2.Get().direction;
            }
            // Thresholds are strict. Example: direction (0.7, −0.2) with cmp 0.5 sets only the
            // right bits, giving 0x2000 | 0x20 = 0x2020.
            if (direction.x > cmp)
            {
                putcode |= (int)SCE_PADRright;
                putcode |= (int)SCE_PADLright;
            }
            if (direction.x < -1 * cmp)
            {
                putcode |= (int)SCE_PADRleft;
                putcode |= (int)SCE_PADLleft;
            }
            if (direction.y > cmp)
            {
                putcode |= (int)SCE_PADRup;
                putcode |= (int)SCE_PADLup;
            }
            if (direction.y < -1 * cmp)
            {
                putcode |= (int)SCE_PADRdown;
                putcode |= (int)SCE_PADLdown;
            }

        }
        else
        {
            if (FieldGUIManager.GUIPad.direction.x > cmp)
            {
                putcode |= (int)SCE_PADRright;
                putcode |= (int)SCE_PADLright;
            }
            if (FieldGUIManager.GUIPad.direction.x < -1 * cmp)
            {
                putcode |= (int)SCE_PADRleft;
                putcode |= (int)SCE_PADLleft;
            }
            if (FieldGUIManager.GUIPad.direction.y > cmp)
            {
                putcode |= (int)SCE_PADRup;
                putcode |= (int)SCE_PADLup;
            }
            if (FieldGUIManager.GUIPad.direction.y < -1 * cmp)
            {
                putcode |= (int)SCE_PADRdown;
                putcode |= (int)SCE_PADLdown;
            }
        }
        return putcode;
    }

#endregion

#region DEBUG_THROW_FUNCTION
    /// <summary>
    /// 持ち上げ制御の初期化
    /// </summary>
    /// <param name="scene"></param>
    /// <returns></returns>
    public static bool InitThrowCtrl(dqCScene scene, CMapParts parts)
    {
        // クリア
        ThrowCtrlInfo.mode         = (int)PUSHOBJ_MODE.PUSHOBJ_MODE_NONE;
        // Cleared first, so a call with null arguments (as ThrowCtrlLoop makes) just resets the
        // record and returns false.
        ThrowCtrlInfo.parts        = null;
        ThrowCtrlInfo.chara        = null;
        ThrowCtrlInfo.info         = null;
        ThrowCtrlInfo.snd_id       = snd_def.SND_ERROR;

        if ( (!scene) || (!parts)) { return false; }

        ThrowCtrlInfo.chara = scene.GetControlChara ();
        ThrowCtrlInfo.parts = parts;

        Vector3 pos_chr = ThrowCtrlInfo.chara.GetPosition ();
        Vector3 pos_obj = ThrowCtrlInfo.parts.GetPosition ();

        /// 操作する位置を求める
        Vector3 newpos, newpos2;
        newpos = pos_chr;
        newpos2 = pos_obj;

        Vector3 dir;
        mg_calc.mgVu0SubVector(out dir, pos_chr, pos_obj);
        mg_calc.mgVu0ScaleVector(out dir, dir, 25 / mg_calc.mgDistVector(dir));
        mg_calc.mgVu0AddVector(out newpos, pos_obj, dir);
        newpos[1] += 10.0f;
        newpos2[1] += 10.0f;

        // 持ち上げ位置までの距離
        float ht = 19.5f;
        // The stand point is 19.5 from the object along the character-to-object direction.
        // Example: character at (0, 0, −40) and object at the origin give a stand point of (0, 0,
        // −19.5), facing yaw 0.
        ThrowCtrlInfo.chr_rad = 8.0f;      // 持ち上げ可能距離

        mg_calc.mgVu0SubVector(out ThrowCtrlInfo.chr_to_obj_pos, pos_obj, pos_chr);
        mg_calc.mgVu0Normalize(out ThrowCtrlInfo.chr_to_obj_dir, ThrowCtrlInfo.chr_to_obj_pos);
        mg_calc.mgVu0ScaleVector(out ThrowCtrlInfo.chr_to_obj_pos, ThrowCtrlInfo.chr_to_obj_dir, ht);
		
        // 今からキャラを移動するのでモードを移動にしちゃう
        ThrowCtrlInfo.mode = (int)PUSHOBJ_MODE.PUSHOBJ_MODE_MOVE_STARTPOS; // 開始地点まで移動する
        Debug.Log("chr_pos :" + pos_chr);
        Debug.Log("obj_pos :" + pos_obj);
        Debug.Log("chr_to_obj_pos :" + ThrowCtrlInfo.chr_to_obj_pos);
        Debug.Log("chr_to_obj_dir :" + ThrowCtrlInfo.chr_to_obj_dir);
        
        return true;
    }
    public static bool IsThrowControl()
    {
        return (0 < ThrowCtrlInfo.mode);
    }
    /// <summary>
    /// 持ち上げ制御
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="pad"></param>
    /// <returns></returns>
    public static int ThrowCtrlLoop(dqCScene scene, CPadControl pad)
    {
        // Returns 1 without a camera, character or part; otherwise it drives the walk to the lift
        // stand point.
        CCamera cam = scene.GetActiveCamera();
        if (!cam)
        {
            return 1;
        }

        if (ThrowCtrlInfo.chara == null || ThrowCtrlInfo.parts == null )
        {
            return 1;
        }

        Vector3 caract_pos = ThrowCtrlInfo.chara.GetPosition();
        Vector3 caract_rot = ThrowCtrlInfo.chara.GetRotation();
        Vector3 object_pos = ThrowCtrlInfo.parts.GetPosition();

        // キャラクター移動方向(3Dベクトル)
        Vector3 dir;
        float pad_x = 0.0f, pad_y = 0.0f;
        GetCtrlInputVolume(out pad_x, out pad_y, false);
        float rot = cam.GetAngleY();
        dir.x = pad_x * Conversion.cosf(rot) + pad_y * (Conversion.sinf(rot));
        dir.z = -pad_x * Conversion.sinf(rot) + pad_y * Conversion.cosf(rot);
        dir.y = 0;
        switch ((PUSHOBJ_MODE)ThrowCtrlInfo.mode)
        {
            case PUSHOBJ_MODE.PUSHOBJ_MODE_NONE:
                // 終了
                ExitPushCtrl();
                return 1;

            case PUSHOBJ_MODE.PUSHOBJ_MODE_MOVE_STARTPOS:    // 初期位置への移動キー受付モードに変更
                //　歩きのモーションをセットして、移動開始地点までキャラを動かす
                ThrowCtrlInfo.chara.SetMotion("歩き", MTN.PLAY);

                // 指定位置まで歩く
                Vector3 start_pos;
                Vector3 rot_to = Vector3.zero;

                mg_calc.mgVu0SubVector(out start_pos, object_pos, ThrowCtrlInfo.chr_to_obj_pos);
                rot_to[1] = Conversion.atan2f(ThrowCtrlInfo.chr_to_obj_dir[0], ThrowCtrlInfo.chr_to_obj_dir[2]);

                mg_calc.mgVectorInterpolate(out caract_pos, caract_pos, start_pos, PUSH_WALK, 0);
                caract_rot[1] = mg_calc.mgAngleInterpolate(caract_rot[1], rot_to[1], 0.3f, 0);

                ThrowCtrlInfo.chara.SetRotation(caract_rot);

                // 距離もほとんど無いしな
                float l = mg_calc.mgDistVectorXZ(caract_pos, start_pos);
                // Within 0.5 horizontally, the character snaps to the stand point. Once its facing
                // is also within 0.01, the record is reset and 1 is returned. Any mode other than
                // MOVE_STARTPOS skips straight to the height adjustment.
                if( l<=0.5f ) 
				{
					caract_pos = start_pos;
	                if (mg_calc.mgAngleCmp(caract_rot[1], rot_to[1], 0.01f) == 0 )
					{
						// 位置合わせ完了
						ThrowCtrlInfo.mode = (int)PUSHOBJ_MODE.PUSHOBJ_MODE_NONE;
						ThrowCtrlInfo.chara.SetRotation(rot_to);
						caract_pos = start_pos;
						fast_in = 0;
						InitThrowCtrl(null,null);
						dq_ctrl.InitCtrlRotAngle(scene);
						return 1;
					}
                }
                break;
		}
		
        ThrowCtrlInfo.chara.SetPosition(caract_pos);
        
        // プレイヤーのキャラ高さに合わせて、キャラを設置するY値をひきあげる
        Vector3 pos_chr;
        // Same height adjustment as PushCtrlLoop: the floor is probed below entry object 1 raised
        // by 2, and the result is clamped to at most 10 above the object.
        ThrowCtrlInfo.chara.GetEntryObjectPos(1, out pos_chr);

        pos_chr[1] += 2.0f;
        // 当たり判定が入るので更新する
        caract_pos[1] = dq_move.GetCharaFootPositionY (scene,pos_chr, 20.0f, 1.5f);
        if (caract_pos[1] > object_pos[1] + 10.0f)          // これはどっかにかき出されてしまった時に仕事する
        {
            caract_pos[1] = object_pos[1] + 10.0f;
        }
        ThrowCtrlInfo.chara.SetPosition(caract_pos);

        return 0;
    }


    // キャラと目的物の間に障害物があるか
    public static bool GetObjSearchObstacle(Vector3	chr_pos,Vector3	chk_pos,string chk_name,float pos_y_add = 10.0f)
    {
        // Both points are raised by pos_y_add. They are value copies, so the caller's vectors are
        // unchanged.
        chk_pos[1] += pos_y_add;
        chr_pos[1] += pos_y_add;

        Debug.DQ8DrawLine(chr_pos, chk_pos, Color.cyan);

		// キャラの位置から目的物の位置までチェックして
		// 障害物があったら AND 目的物じゃなかったら
        RaycastHit hit;

        // Returns true only when the ray hits something whose parent transform name differs from
        // chk_name. A clear ray, or a hit on the target itself, gives false.
        if( move.UnityCheckHit(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, chr_pos, chk_pos, out hit, true, COLATR_CHARA_PASS.CTRLCHR, false))
		{
            if (hit.transform.parent.name != chk_name)
			{		// 同一物以外はダメ

                return true;			// 何かにひかかる(途中に当たり判定有り)
			}
		}

		return false;
	}
	#endregion
}
