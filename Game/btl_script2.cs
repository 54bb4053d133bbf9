/*
 * Connects the battle script interpreters to the battle camera, scene and characters.
 * SecureMemoryBtlScript2 allocates two byte buffers, LoadBtlScriptFile2 fills them from the camera
 * script file and the pack, and SetupBtlScript2 builds the btlCamera2 and btlScript2 interpreters
 * over those bytes with one shared ScriptFunction, whose ScriptTable maps numeric codes to the
 * _-prefixed handlers. Each handler pops its arguments from the ScriptStack in the order the
 * script pushed them and reads battle state from dq_battle and from NowInfo's scene and camera. It
 * then either drives btlCameraSeq and the camera, or pushes results back onto the stack.
 * SetupBtlScript2 nulls the sequencers, so InitBtlSeq has to follow it before any handler touches
 * btlCameraSeq, and ExitBtlObjSeq has to run before ExitBtlScript2 clears the arrays it walks.
 */
using Debug = cpp.Debug;
using UnityEngine;

public static class btl_script2 {
	/// <summary>
	/// Stack depth and call depth that every SetupScript call below passes, for the camera
	/// interpreter and the general interpreter alike.
	/// </summary>
	public const int	DES_STACK_NUM = 96;
	public const int	DES_CALL_NUM = 24;
	public const int	BTL_SCRIPT_EXT_FUNC_NUM = 1500;
	public const int	BTL_CMR_SEQ_TBL_NUM = 64;
	/// <summary>
	/// InitBtlSeq gives each of the BTL_OBJ_SEQ_NUM object sequencers the same shared table of this
	/// many SEN_OBJ_SEQ entries.
	/// </summary>
	public const int	BTL_OBJ_SEQ_TBL_NUM = 16;
	public const int	BTL_OBJ_SEQ_NUM = 64;
	public const string BTL_CAMERA_SCRIPT_FILENAME = "btl_cam_ver2h.stb";
	/// <summary>
	/// Name looked up inside the pack buffer handed to LoadBtlScriptFile2; the camera script is
	/// instead loaded from its own path.
	/// </summary>
	public const string BTL_SCRIPT_FILENAME = "btl_spt_ver2d.stb";
	/// <summary>
	/// These sizes are only checked by the asserts that run after each file is copied into its
	/// buffer.
	/// </summary>
	public const int	BTL_CAMERA_SCRIPT_BUFFSIZE = 80*1024;
	public const int	BTL_SCRIPT_BUFFSIZE = 15*1024;
	
	/// <summary>
	/// Bytes of the camera script; SecureMemoryBtlScript2 allocates them, LoadBtlScriptFile2 fills
	/// them, and SetupBtlScript2 and ResetCameraScript run btlCamera2 over them.
	/// </summary>
	public static BytePtr btlCameraBuf2;
	public static CBtlScript2	btlCamera2;
	public static BytePtr	btlScriptBuf2;
	/// <summary>
	/// Declared as CEvent but SetupBtlScript2 stores a CBtlScript2 here, bound to btlScriptBuf2 and
	/// the same extension functions as the camera.
	/// </summary>
	public static CEvent btlScript2;
	
	public static SEN_CMR_SEQ[]		btl_cmr_seq_tbl;
	/// <summary>
	/// Camera sequencer that nearly all _CMRS_ handlers feed; it stays null until InitBtlSeq
	/// creates it.
	/// </summary>
	public static CSceneCmrSeq		btlCameraSeq;

	public static SEN_OBJ_SEQ[]		btl_obj_seq_tbl;
	/// <summary>
	/// Pool of BTL_OBJ_SEQ_NUM sequencers; a slot whose mEohNo is negative is free, and
	/// GetBtlObjSeq and BtlObjSeqStep both rely on that.
	/// </summary>
	public static CSceneObjSeq[]	btlObjectSeq;

	/// <summary>
	/// Event-handle owner shared by the camera sequencer and every object sequencer; calling Init
	/// on it releases the handles it holds.
	/// </summary>
	public static ScriptEventObjectHandleMother btlEohMober;
	
	public static int				btl_cam_flg = 2;
	public static float btlDefaultProjection;

	/// <summary>
	/// Context the handlers act through: most of them dereference NowInfo.camera or NowInfo.scene
	/// with no null check, so it must be filled before either interpreter runs.
	/// </summary>
	public static CBtlScriptInfo	NowInfo;

	public static ScriptFunction btlspt_ext_func2;

	/// <summary>
	/// Code-to-handler table built once by ScriptTable.GetConvTable and then reused by every
	/// ScriptTable instance, because the field is static.
	/// </summary>
	private static FUNCCONVTABLE[]	mConv;

	/// <summary>
	/// Groups the scene, the script event and the follow camera that the handlers reach through
	/// NowInfo; the constructor and Init both put every field back to zero or null.
	/// </summary>
	public class CBtlScriptInfo {
		public int		code;		//　スクリプト識別値(デバッグ用識別値)
		public CScene	scene;		//　CSceneへのポインタ
		public CBtlScript2	mEvent;		//　シーンイベントへのポインタ
		public CFollowCamera		camera;		//　CFollowCameraへのポインタ
		
		public CBtlScriptInfo()
		{
			code = 0;
			scene = null;
			mEvent = null;
			camera = null;
		}
		
		/// <summary>
		/// Lets an existing instance be reused for a new script by clearing it to the same state
		/// the constructor gives.
		/// </summary>
		public void Init()
		{			
			code = 0;
			scene = null;
			mEvent = null;
			camera = null;
		}
	}

	private static void ScriptLog(string str)
	{
		// Only logs when the debug flag is on; each handler passes its own method name, found
		// through reflection, as its first line.
		if( DebugDefs.BATTLE_SCRIPT_LOG_OUT ) {
			BattleDebug.Log(string.Format("btl_script2: {0}\n", str));
		}
	}

	/// <summary>
	/// Folds the camera's base transform into its position and reference point, then replaces that
	/// transform with the unit matrix. The pos and ref are moved through the old matrix, so they
	/// carry what the matrix did and the transform can start clean. It also drops the fix and
	/// follow targets by setting them to -1. With no main scene or no active camera it returns and
	/// changes nothing.
	/// </summary>
	public static void ResetCameraTransMatrix()
	{
		dqCScene	scene;
		
		if( (scene = mloop.GetMainScene()) == null ) {return;}
		
		// An explicit cast: if the active camera is not a CFollowCamera this throws rather than
		// yielding null.
		CFollowCamera cam = (CFollowCamera)scene.GetActiveCamera();
		
		if( cam == null ) {return;}
		
		btlCamera2.fix_chr = -1;
		btlCamera2.flw_chr = -1;
		
		Matrix4x4	m;
		
		Vector3	pos = cam.GetPos();
		Vector3	refs = cam.GetRef();

		// Both points go through the old matrix before SetTransMatrix overwrites it; reversing
		// these steps would transform them by the unit matrix and lose the offset.
		cam.GetTransMatrix(out m);
		mg_calc.mgApplyMatrixW1(out pos, m, pos);
		mg_calc.mgApplyMatrixW1(out refs, m, refs);
		
		mg_calc.mgUnitMatrix(out m);
		cam.SetPos(pos);
		cam.SetRef(refs);
		cam.SetTransMatrix(m);
	}
	
	//スクリプトのデコード用関数
	public static bool GetStackBool(ScriptStack stack)
	{
		// Thin forwarders to ScriptFunc. Handlers call them with sp++ so each read consumes one
		// slot, which means argument order in a handler must match push order in the script.
		return ScriptFunc.GetStackBool(stack);
	}
	
	public static int GetStackInt(ScriptStack stack)
	{
		return ScriptFunc.GetStackInt(stack);
	}
	
	public static float GetStackFloat(ScriptStack stack)
	{
		return ScriptFunc.GetStackFloat(stack);
	}

	public static void GetStackVector(out Vector3 v, ScriptStack stack)
	{
		ScriptFunc.GetStackVector(out v, stack);
	}
	
	public static string GetStackString(ScriptStack stack)
	{
		return ScriptFunc.GetStackString(stack);
	}

	public static void SetStack(ScriptStack stack, bool b)
	{
		ScriptFunc.SetStack(stack, b);
	}
	
	public static void SetStack(ScriptStack stack, int i)
	{
		ScriptFunc.SetStack(stack, i);
	}
	
	public static void SetStack(ScriptStack stack, float f)
	{
		ScriptFunc.SetStack(stack, f);
	}
	
	/// <summary>
	/// Empty body: a string result is dropped, and the slot it would have filled keeps its old
	/// value.
	/// </summary>
	public static void SetStack(ScriptStack stack, string str)
	{
		//	テスト用ダミー関数なので無し
	}

	//　CMRS		/　カメラシーケンスが終了したか
	public static bool _CMRS_CHECK(ScriptStack sp, int argc, ref int retry, object obj)
	{
		// Each handler gets sp at its first argument and argc as the argument count; none of them
		// touches retry or obj. Here the pushed value is !CheckEnd(), so the script reads true
		// while the camera sequence is still running and false once it has ended.
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		SetStack(sp++, !btlCameraSeq.CheckEnd() );
		return true;
	}

	public static bool _CMRS_INIT(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		// Clears the camera sequencer's queued work; takes no arguments.
		btlCameraSeq.Clear();
		return true;
	}

	public static bool _CMRS_PRDELAY(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		int	f;
		// A frame count; like every frame argument in these handlers it goes through
		// GameDeltaFrame.TIMESPEED_ADJUSTRATE before it reaches the sequencer.
		f = GetStackInt(sp++);
		
		btlCameraSeq.PRDelay( GameDeltaFrame.TIMESPEED_ADJUSTRATE(f));
		return true;
	}

	//	カメラ座標
	public static bool _CMRS_SET_POS(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		Vector3 pos;
		// Three floats in x, y, z order. The position is written straight to NowInfo.camera,
		// bypassing btlCameraSeq, unlike the _CMRS_MOVE family.
		pos.x = GetStackFloat(sp++);
		pos.y = GetStackFloat(sp++);
		pos.z = GetStackFloat(sp++);
		
		NowInfo.camera.SetPos(pos);
		return true;
	}

	//	カメラ　参照点
	public static bool _CMRS_SET_REF(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);

		Vector3 refs;
		// Same layout as _CMRS_SET_POS, but sets the look-at point, and logs the value when script
		// logging is on.
		refs.x = GetStackFloat(sp++);
		refs.y = GetStackFloat(sp++);
		refs.z = GetStackFloat(sp++);
		
		NowInfo.camera.SetRef(refs);
		
		ScriptLog(string.Format("\tREF = ( {0}, {1}, {2} )", refs[0], refs[1], refs[2]));
		
		return true;
	}

	//	カメラディレイ
	public static bool _CMRS_AHDDELAY(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		int f;
		// Delay count for the angle/height/distance track of the sequencer, converted by
		// TIMESPEED_ADJUSTRATE.
		f = GetStackInt(sp++);
		btlCameraSeq.AHDDelay( GameDeltaFrame.TIMESPEED_ADJUSTRATE(f) );
		return true;
	}

	//　カメラの向き
	public static bool _CMRS_SET_ANGLE(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		float v;
		// One float consumed; the sequencer stores the angle, and the height and distance handlers
		// below follow the same single-argument pattern.
		v = GetStackFloat(sp++);
		
		btlCameraSeq.SetAngle(v);
		return true;
	}

	//　カメラの高さ
	public static bool _CMRS_SET_HEIGHT(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		float v;
		v = GetStackFloat(sp++);
		
		btlCameraSeq.SetHeight(v);
		return true;
	}

	//　カメラの距離
	public static bool _CMRS_SET_DIST(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		float v;
		v = GetStackFloat(sp++);
		
		btlCameraSeq.SetDist(v);
		return true;
	}

	//　カメラAHD
	public static bool _CMRS_SET_AHD(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);

		float	ang,height,dist;
		// Arguments come in angle, height, distance order and go to SetAHD together in one call.
		ang = GetStackFloat(sp++);
		height = GetStackFloat(sp++);
		dist = GetStackFloat(sp++);
		
		btlCameraSeq.SetAHD(ang, height, dist);
		
		ScriptLog(string.Format("\tAHD = A:{0}, H:{1}, D:{2}", ang, height, dist));
		
		return true;
	}

	//　カメラ移動
	public static bool _CMRS_MOVE(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		Vector3 pos, refs;
		int f;
		
		mg_calc.mgZeroVector(out refs);
		// Here sp is advanced by hand with Add(3) after each vector rather than with sp++, so the
		// layout is pos xyz, ref xyz, then the frame count, seven slots in all.
		GetStackVector(out pos, sp);
		sp.Add(3);
		GetStackVector(out refs, sp);
		sp.Add(3);
		f = GetStackInt(sp++);
		
		// Converted once here and logged after conversion, so the logged F value is the count the
		// sequencer actually gets.
		f = GameDeltaFrame.TIMESPEED_ADJUSTRATE(f);

		ScriptLog(string.Format("\tMOVE = P:( {0}, {1}, {2} ) R:( {3}, {4}, {5} ) F:{6}",
		                        pos[0], pos[1], pos[2], refs[0], refs[1], refs[2], f));

		btlCameraSeq.Move(pos, refs, f);
		
		return true;
	}

	//　カメラ移動
	public static bool _CMRS_MOVE2(ScriptStack sp, int argc, ref int retry, object obj) {
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		Vector3 pos, refs;
		int f;
		int i;
		float o;
		
		// Nine slots: pos xyz, ref xyz, frame count, an int passed on as i, and a float passed on
		// as o. Both f and o are time-scaled, o through the float variant TSPEED_ADJUSTRATE_F.
		GetStackVector(out pos, sp);
		sp.Add(3);
		GetStackVector(out refs, sp);
		sp.Add(3);
		f = GetStackInt(sp++);
		i = GetStackInt(sp++);
		o = GetStackFloat(sp++);
		
		f = GameDeltaFrame.TIMESPEED_ADJUSTRATE(f);
		o = GameDeltaFrame.TSPEED_ADJUSTRATE_F(o);
		
		btlCameraSeq.Move2(pos, refs, f, i, o);
		
		return true;
	}

	//　参照点移動
	public static bool _CMRS_MOVE_REF(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);

		Vector3 refs;
		int f;
		
		// Four slots: ref xyz via GetStackVector and a manual Add(3), then the frame count.
		GetStackVector(out refs, sp);
		sp.Add(3);
		f = GetStackInt(sp++);
		
		f = GameDeltaFrame.TIMESPEED_ADJUSTRATE(f);
		
		btlCameraSeq.MoveRef(refs, f);
		
		ScriptLog(string.Format("\tREF = ( {0}, {1}, {2} ) : FRM = {3}", refs[0], refs[1], refs[2], f));
		
		return true;
	}

	//　カメラ座標移動
	public static bool _CMRS_MOVE_POS(ScriptStack sp, int argc, ref int retry, object obj)
	{ 
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);

		Vector3 pos;
		int f;
		// Position read one float at a time, then the frame count; only the position track moves.
		pos.x = GetStackFloat(sp++);
		pos.y = GetStackFloat(sp++);
		pos.z = GetStackFloat(sp++);
		f = GetStackInt(sp++);
		
		f = GameDeltaFrame.TIMESPEED_ADJUSTRATE(f);
		
		btlCameraSeq.MovePos(pos, f);
		return true;
	}

	//　参照点移動
	public static bool _CMRS_MOVE_REF2(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		Vector3 refs;
		int f;
		int i;
		float o;
		// Six slots: ref xyz, frame count, int i, float o; the frame count and o are scaled as in
		// _CMRS_MOVE2.
		refs.x = GetStackFloat(sp++);
		refs.y = GetStackFloat(sp++);
		refs.z = GetStackFloat(sp++);
		f = GetStackInt(sp++);
		i = GetStackInt(sp++);
		o = GetStackFloat(sp++);
		
		f = GameDeltaFrame.TIMESPEED_ADJUSTRATE(f);
		o = GameDeltaFrame.TSPEED_ADJUSTRATE_F(o);
		
		btlCameraSeq.MoveRef2(refs, f, i, o);
		return true;
	}

	//　カメラ座標移動
	public static bool _CMRS_MOVE_POS2(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		Vector3 pos;
		int f;
		int i;
		float o;
		// Same six-slot layout as _CMRS_MOVE_REF2, applied to the camera position through
		// MovePos2.
		pos.x = GetStackFloat(sp++);
		pos.y = GetStackFloat(sp++);
		pos.z = GetStackFloat(sp++);
		f = GetStackInt(sp++);
		i = GetStackInt(sp++);
		o = GetStackFloat(sp++);
		
		f = GameDeltaFrame.TIMESPEED_ADJUSTRATE(f);
		o = GameDeltaFrame.TSPEED_ADJUSTRATE_F(o);
		
		btlCameraSeq.MovePos2(pos, f, i, o);
		return true;
	}

	//　カメラの向き／高さ／距離
	public static bool _CMRS_MOVE_AHD(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);	
		
		float	ang,height,dist;
		int f = 0;

		// Four slots: angle, height, distance, frame count; only the frame count is time-scaled.
		ang    = GetStackFloat(sp++);
		height = GetStackFloat(sp++);
		dist   = GetStackFloat(sp++);
		f      = GetStackInt(sp++);
		
		f = GameDeltaFrame.TIMESPEED_ADJUSTRATE(f);
		btlCameraSeq.MoveAHD(ang, height, dist, f);
		
		ScriptLog(string.Format("\tAHD = A:{0}, H:{1}, D:{2} : FRM = {3}", ang, height, dist, f));
		
		return true;
	}

	//　カメラの向き／高さ／距離
	public static bool _CMRS_MOVE_AHD2(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		float	ang,height,dist,onset;
		int f,inter;

		// Six slots; inter is passed on unscaled, while f and onset are converted by the two
		// GameDeltaFrame helpers.
		ang    = GetStackFloat(sp++);
		height = GetStackFloat(sp++);
		dist   = GetStackFloat(sp++);
		f      = GetStackInt(sp++);
		inter  = GetStackInt(sp++);
		onset  = GetStackFloat(sp++);
		
		f = GameDeltaFrame.TIMESPEED_ADJUSTRATE(f);
		onset = GameDeltaFrame.TSPEED_ADJUSTRATE_F(onset);
		
		btlCameraSeq.MoveAHD2(ang, height, dist, f, inter, onset);
		return true;
	}

	//　カメラのロール角設定
	public static bool _SET_ROLL(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		float ang;
		
		// Needs exactly one argument, otherwise it returns false and leaves the camera alone; the
		// angle is read from sp without advancing, since nothing follows it.
		if( argc != 1 ) {return false;}
		
		ang = GetStackFloat(sp);
		mg_calc.mgAngleLimit(ang);
		NowInfo.scene.GetActiveCamera().SetRoll(ang);
		
		return true;
	}

	//　カメラ揺れ
	public static bool _CMRS_QUAKE(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		Vector3 pos;
		// Quake offset as xyz, then a duration in frames that is time-scaled before it is handed
		// on.
		pos.x = GetStackFloat(sp++);
		pos.y = GetStackFloat(sp++);
		pos.z = GetStackFloat(sp++);
		int flame = GetStackInt(sp++);
		btlCameraSeq.Quake(pos, GameDeltaFrame.TIMESPEED_ADJUSTRATE(flame));
		
		return true;
	}

	//　カメラ揺れ_拡張型
	public static bool _CMRS_QUAKE2(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		Vector3 pos;
		// Same four-slot layout as _CMRS_QUAKE, but routed to the sequencer's Quake2.
		pos.x = GetStackFloat(sp++);
		pos.y = GetStackFloat(sp++);
		pos.z = GetStackFloat(sp++);
		int flame = GetStackInt(sp++);
		btlCameraSeq.Quake2(pos, GameDeltaFrame.TIMESPEED_ADJUSTRATE(flame));
		return true;
	}

	//　カメラ揺れの開始までの経過時間
	public static bool _CMRS_QUAKE_DELAY(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		int f;
		// Delay before a quake starts, in frames, time-scaled like the other frame counts.
		f = GetStackInt(sp++);
		btlCameraSeq.QuakeDelay(GameDeltaFrame.TIMESPEED_ADJUSTRATE(f));
		return true;
	}

	//　カメラのプロジェクション設定
	public static bool _SET_PROJECTION(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		CCameraControl cam;
		float f;
		
		// This test uses the camera object in a boolean context; with no active camera the handler
		// returns false and reads nothing from the stack.
		if( !(cam= NowInfo.scene.GetActiveCamera()) ) {return false;}
		
		f = GetStackFloat(sp++);
		// The script gives a horizontal field of view in degrees, and the camera stores it as a
		// vertical one.
		cam.SetFov( mg_draw.mgHFovToVFovDeg(f) );
		
		{
			// The draw manager's projection is rebuilt from the camera's FOV in radians, so the
			// new value applies to drawing and not just to the camera field.
			mgCDrawManager dm = mglib.mgGetDrawManager();
			
			dm.SetProjMatrixFov(cam.GetFovRad());
		}
		
		return true;
	}

	//　カメラのプロジェクション取得
	public static bool _GET_PROJECTION(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		CCameraControl cam;
		float f;
		
		if( !(cam= NowInfo.scene.GetActiveCamera()) ) {return false;}
		
		// The reverse of _SET_PROJECTION: the stored vertical FOV is turned back into horizontal
		// degrees before it is pushed.
		f = cam.GetFov();
		f = mg_draw.mgVFovToHFovDeg(f);
		
		SetStack(sp++, f);
		
		return true;
	}

	//　モーションブラー設定
	public static bool _SET_MOTION_BLUR(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		int value;
		// One int passed straight to the scene; the cast requires NowInfo.scene to be a dqCScene.
		value = GetStackInt(sp++);
		((dqCScene)NowInfo.scene).MotionBlur(value);
		
		return true;
	}

	//　フェード設定
	public static bool _SET_CROSSFADE(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		((dqCScene)NowInfo.scene).CaptureCFadeScreen();

		// With three arguments (mode, rate, frame), mode 0 fades in and any other value fades out.
		// Any other argc reads only the rate and uses plain CrossFade.
		if( argc == 3 )
		{
			int usemode;
			int rate;
			int frame;
			
			usemode = GetStackInt(sp++);
			rate = GetStackInt(sp++);
			frame = GetStackInt(sp++);
			if( usemode == 0 ) {
				((dqCScene)NowInfo.scene).CrossFadeIn( rate, frame, 1.0f);
			} else {
				((dqCScene)NowInfo.scene).CrossFadeOut(rate, frame, 1.0f);
			}
		} else {
			
			int rate;
			
			rate = GetStackInt(sp++);
			((dqCScene)NowInfo.scene).CrossFade(rate, 1.0f);
		}
		
		return true;
	}

	//　乱数取得
	public static bool _GET_RAND(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		// The type of the argument slot picks the result type. For example, with rand() returning
		// 16383 and p = 10, the float path gives 163830 / 32767 ≈ 4.9998, while the int path
		// truncates that to 4. The result is pushed into the slot after the argument.
		if( sp.GetStackType() == SCRIPT_DATA_TYPE.TYPE_FLOAT ) {
			float p;
			float m;
			p = GetStackFloat(sp++);
			m= Conversion.rand() * p / 32767.0f;
			SetStack(sp++, m);
		} else {
			int p;
			int m;
			p = GetStackInt(sp++);
			m = (int)(((float)Conversion.rand() * p / 32767.0f));
			SetStack(sp++, m);
		}
		
		return true;
	}

	//　不安振動
	public static bool _CMRS_ANXIETY(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		// Defaults used unless argc is 5: pow of one on each axis, the fixed amp constant, and a
		// time of zero.
		Vector3		pow = Vector3.one;
		float 		amp = 0.012271847f;
		int			time = 0;		//効果時間
		
		// argc 1 reads only the duration, and argc 5 reads pow xyz, amp and the duration. Any
		// other count reads nothing and runs with time 0.
		switch( argc )
		{
			case 1:
				time = GetStackInt(sp++);
				break;
			
			case 5:
				pow.x= GetStackFloat(sp++);
				pow.y= GetStackFloat(sp++);
				pow.z= GetStackFloat(sp++);
				amp= GetStackFloat(sp++);
				time= GetStackInt(sp++);
				break;
		}
		
		time= GameDeltaFrame.TIMESPEED_ADJUSTRATE(time);
		
		btlCameraSeq.Anxiety(amp, pow, time);
		
		return true;
	}

	//　SEPlay用拡張関数
	public static bool _SND_SE_PLAY(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		SND_ID iID;
		int iPitch,iVol,iPan;
		int bufferNo = 0;
		
		// The sound ID always comes first; SND_ID.NULL is swapped for the battle's BasicSndID so
		// scripts can ask for the default sound.
		iID = (SND_ID)GetStackInt(sp++);
		if( iID == SND_ID.NULL ) {iID = dq_battle.btlMainInfo.BasicSndID;}
		// argc 2 gives pan only, with buffer 0; argc 3 adds a buffer number; argc 4 gives pan,
		// pitch and volume without a buffer; argc 5 gives all of them. Any other count plays
		// nothing after the ID has been read.
		switch( argc )
		{
			case 2:
				iPan = GetStackInt(sp++);
				snd_mngr.sndSePlay(iID, iPan, bufferNo);
				break;
			case 3:
				iPan   = GetStackInt(sp++);
				bufferNo = GetStackInt(sp++);
				snd_mngr.sndSePlay(iID, iPan, bufferNo);
				break;
			case 4:
				iPan   = GetStackInt(sp++);
				iPitch = GetStackInt(sp++);
				iVol   = GetStackInt(sp++);
				snd_mngr.sndSePlayV(iID, iPan, iPitch, iVol);
				break;
			case 5:
				iPan   = GetStackInt(sp++);
				iPitch = GetStackInt(sp++);
				iVol   = GetStackInt(sp++);
				bufferNo = GetStackInt(sp++);
				snd_mngr.sndSePlayVP(iID, iPan, iPitch, iVol, bufferNo);
				break;
		}
		
		return true;
	}

	//　トランジションナンバーの取得
	public static bool _GET_CUT_NUMBER(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		// Pushes the camera interpreter's current cut number; takes no arguments.
		SetStack(sp++, btlCamera2.GetCutNumber());
		return true;
	}

	//　行列を用いたカメラ設定
	public static bool _CMRS_SET_MATRIX(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);

		// Collects a position and rotation (the yaw sits in ang[1]) for the chosen mode, then
		// turns them into the camera's transform at unit scale; pos and ang stay zero for any mode
		// that does not set them.
		int			t;
		Vector3		pos = Vector3.zero;
		Vector3		ang = Vector3.zero;
		Vector3		scl = Vector3.one;
		
		VIS_COMMAND_OBJ			com_obj = dq_battle.btlMainInfo.vis_com_obj;
		BTL_CHARA_INFO			chr_ptr_self = null;
		BTL_ACTION_TARGETINFO	tgt_info;
		
		//	キャラクターのPOS・ANG・SCL設定　使用済み
		int		chr_id;
		float		width = 0;
		float		height = 0;
		CCharacter2	chr = null;
		CCharacter2 chr2 = null;
		Vector3		my_pos = Vector3.zero;
		Vector3		target_pos = Vector3.zero;
		Vector3		dist_vec;

		mgCFrame	frame = null;
		
		int[]	id_list = new int[32];
		int		id_num;
		
		VIS_TECH_INFO		tech_work;

		int[]	id_list2 = new int[8];
		int		id_num2;
		
		//　ベースカメラ初期化
		ResetCameraTransMatrix();
		//　カメラ固定対象の解除
		btlCamera2.fix_chr = -1;
		
		t = GetStackInt(sp++);
		//	ポインタチェック
		if( NowInfo.scene == null ) {return false;}
		
		switch( t )
		{
			// Mode 0 returns true straight away and keeps the transform just reset.
			case 0:
				BattleDebug.Log("Skip Camera Script Function ID NONE");
				return true;
				
			case 1:
			case 2:
				{	//　画面の左端が１、右端が２のカメラ
					// Modes 1 and 2 take their pose from GetBtlPose, which is passed the mode
					// number itself.
					btl_ext_func.GetBtlPose((dqCScene)NowInfo.scene, out pos, out ang, t);
				}
				break;
				
			case 4:
				{	//　戦場の中央方向を向く
					ang[1] = dq_battle.btlMainInfo.field_angle;
				}
				break;
				
			case 8:
				{	//　指定したキャラクターへ後ろから
					if( com_obj == null ) {break;}

					id_num = 0;
					// id_list holds the actor plus every tech actor, at most 32 ids. The loop
					// below reuses t as its index, which is harmless because the switch has
					// already been chosen.
					id_list[id_num++] = com_obj.act_scene_id;
					//　技情報からもキャラをピックアップ
					if( (tech_work=com_obj.pVisTechInfo) != null )
					{
						for( t = 0 ; t < tech_work.act_num ; t++ )
						{
							id_list[id_num++] = tech_work.act_scene_id[t];
						}
					}
					btl_ext_func.GetTargetCenter(id_list, id_num, ref pos, ref width, ref height, 0, true);
					
					// Side comes from the first id, the actor. The player side faces field_angle,
					// and any other side gets mg.PI added to field_angle, wrapped by mgAngleLimit.
					if( (chr_ptr_self = dq_battle.btlChrMan.GetCharaInfoPtrScene(id_list[0])) == null ) {break;}
					
					if( chr_ptr_self.IsSide() == GROUP_ABSID.PLAYER ) {
						ang[1] = dq_battle.btlMainInfo.field_angle;
					} else {
						ang[1] = mg_calc.mgAngleLimit(mg.PI + dq_battle.btlMainInfo.field_angle);
					}
				}
				break;
			
			case 9:
				{	//　指定したキャラクターへ後ろから
					//　効果対象を取得
					btl_ext_func.GetTargetCenter(btlCamera2.tgt_id, btlCamera2.tgt_num, ref pos, ref width, ref height, 0, true);

					if( (chr_ptr_self = dq_battle.btlChrMan.GetCharaInfoPtrScene(btlCamera2.tgt_id[0])) == null ) {break;}
					
					if( chr_ptr_self.IsSide() == GROUP_ABSID.PLAYER ) {
						ang[1] = dq_battle.btlMainInfo.field_angle;
					} else {
						ang[1] = mg_calc.mgAngleLimit(mg.PI + dq_battle.btlMainInfo.field_angle);
					}
				}
				break;
				
			case 12:
				{	//　指定したキャラクターへカメラを合わせる
					if( com_obj == null ) {break;}
					chr_id = com_obj.act_scene_id;
					
					// A live scene character gives both its position and its full rotation.
					// Otherwise the battle info's attack base position is used with the side yaw;
					// if both lookups fail, pos and ang stay zero.
					if( (chr = NowInfo.scene.GetCharacter(chr_id)) != null ) {
						pos = chr.GetPosition();
						ang = chr.GetRotation();
					} else if( (chr_ptr_self = dq_battle.btlChrMan.GetCharaInfoPtrScene(chr_id)) != null ) {
						//　既にシーン消去されてたらここへ
						chr_ptr_self.GetBasePosAtk(out pos);
						if( chr_ptr_self.IsSide() == GROUP_ABSID.PLAYER ) {
							ang[1] = dq_battle.btlMainInfo.field_angle;
						} else {
							ang[1] = mg_calc.mgAngleLimit(mg.PI + dq_battle.btlMainInfo.field_angle);
						}
					}
				}
				break;
				
			case 13:
				{	//　攻撃目標にカメラを合わせる
					if( com_obj == null ) {break;}
					
					// Like mode 12 but for the first entry of target_info.
					chr_id = com_obj.target_info[0].target_scene_id;
					if( (chr = NowInfo.scene.GetCharacter(chr_id)) != null ) {
						pos = chr.GetPosition();
						ang = chr.GetRotation();
					} else if( (chr_ptr_self = dq_battle.btlChrMan.GetCharaInfoPtrScene(chr_id)) != null ) {
						//　既にシーン消去されてたらここへ
						chr_ptr_self.GetBasePosAtk(out pos);
						if( chr_ptr_self.IsSide() == GROUP_ABSID.PLAYER ) {
							ang[1] = dq_battle.btlMainInfo.field_angle;
						} else {
							ang[1] = mg_calc.mgAngleLimit(mg.PI + dq_battle.btlMainInfo.field_angle);
						}
					}
				}
				break;
				
			case 10:
				{	//　攻撃者が効果対象を向くカメラ
					if( com_obj == null ) {break;}
					// Both the scene character and its battle info must exist, or the mode leaves
					// pos and ang at zero.
					chr = NowInfo.scene.GetCharacter(com_obj.act_scene_id);
					chr_ptr_self = dq_battle.btlChrMan.GetCharaInfoPtrScene(com_obj.act_scene_id);
					
					if( chr == null ) {break;}
					if( chr_ptr_self == null ) {break;}
					
					chr_ptr_self.GetBasePosAtk(out my_pos);
					btl_ext_func.GetTargetCenter(
						btlCamera2.tgt_id, btlCamera2.tgt_num,
						ref target_pos, ref width, ref height, 0, true);
					// The camera stands at the attacker's base position, and the yaw comes from
					// the normalised direction to the target centre, with x passed first to
					// atan2f.
					mg_calc.mgVu0SubVector(out dist_vec, target_pos, my_pos);
					mg_calc.mgVu0Normalize(out dist_vec, dist_vec);
					pos = my_pos;
					ang[1] = Conversion.atan2f(dist_vec.x, dist_vec.z);
				}
				break;
				
			case 11:
				{	//　効果対象が攻撃者を向くカメラ (逆位置カメラ)
					if( com_obj == null ) {break;}
					
					//　対象情報
					id_num2 = 0;
					// id_list2 has room for 8 ids, the actor plus up to 7 tech actors.
					id_list2[id_num2++] = com_obj.act_scene_id;
					//　技情報からもキャラをピックアップ
					if( (tech_work=com_obj.pVisTechInfo) != null )
					{
						for( int i = 0 ; i < tech_work.act_num ; i++ )
						{
							id_list2[id_num2++] = tech_work.act_scene_id[i];
						}
					}
					
					btl_ext_func.GetTargetCenter(id_list2, id_num2, ref my_pos, ref width, ref height, 0, true);
					btl_ext_func.GetTargetCenter(
						btlCamera2.tgt_id, btlCamera2.tgt_num,
						ref target_pos, ref width, ref height, 0, true);
					mg_calc.mgVu0SubVector(out dist_vec, target_pos, my_pos);
					mg_calc.mgVu0Normalize(out dist_vec, dist_vec);
					// The mirror of mode 10: the camera sits at the target centre, and mg.PI is
					// added to the yaw toward it before wrapping.
					pos = target_pos;
					ang[1] = mg_calc.mgAngleLimit(mg.PI + Conversion.atan2f(dist_vec.x, dist_vec.z));
				}
				break;
				
			case 18:
				{	//　指定したキャラクターへカメラを合わせる
					if( com_obj == null ) {break;}
					chr_id = com_obj.act_scene_id;
					
					// Unlike mode 12 there is no fallback here: a missing character or a missing
					// frame for object 0 makes the whole handler return false.
					if( (chr = NowInfo.scene.GetCharacter(chr_id)) == null ) {return false;}
					if( (frame = chr.GetFrame(chr.GetObjectID(0))) == null ) {return false;}
					
					frame.GetWorldPosition0(out pos);
					ang = chr.GetRotation();
				}
				break;
				
			case 15:
				{
					btl_ext_func.GetTargetCenter(btlCamera2.tgt_id, btlCamera2.tgt_num, ref pos, ref width, ref height, 0, true);
					
					// Same as mode 9 except that it always logs the first target id and the target
					// count.
					BattleDebug.Log(string.Format("{0}, {1}\n", btlCamera2.tgt_id[0], btlCamera2.tgt_num));
					
					if( (chr_ptr_self = dq_battle.btlChrMan.GetCharaInfoPtrScene(btlCamera2.tgt_id[0])) == null ) {break;}
					
					if( chr_ptr_self.IsSide() == GROUP_ABSID.PLAYER ) {
						ang[1] = dq_battle.btlMainInfo.field_angle;
					} else {
						ang[1] = mg_calc.mgAngleLimit(mg.PI + dq_battle.btlMainInfo.field_angle);
					}
				}
				break;
			
			// Mode 3, and any unlisted mode, applies a transform with zero position, zero rotation
			// and unit scale.
			case 3:		//　基準カメラ
				break;
				
			case 5:		//　シーンキャラクタへの追従カメラ
				{
					BTL_CHARA_INFO[]	chr_ptr = dq_battle.btlChrMan.GetCharaInfoPtr();
					int		scene_id;
					int		unit_id;
					CCharacter2	frw_chr;
					int		i;
					
					// Mode 5 consumes a second argument, a unit id. The loop takes the first of
					// the 32 battle slots that is enabled, alive, not escaped and has that unit
					// id, and returns false when none matches.
					unit_id = GetStackInt(sp++);
					
					for( i = 0 ; i < 32 ; i++ )
					{
						if( chr_ptr[i].IsEnable() == false ) {continue;}
						if( chr_ptr[i].IsAlive() == false ) {continue;}
						if( chr_ptr[i].IsEscape() == true ) {continue;}
						if( chr_ptr[i].unit_id == unit_id ) {break;}
					}
					if( i == 32 ) {return false;}
					
					scene_id = chr_ptr[i].scene_id;
					
					if( (frw_chr = NowInfo.scene.GetCharacter(scene_id)) == null ) {
						return false;
					}
					
					//　ポーズ設定
					pos = frw_chr.GetPosition();
					ang = frw_chr.GetRotation();
				}
				break;
		}
		
		//　違う形態に置き換える前に先にセット
		NowInfo.camera.SetTransMatrix(pos, ang, scl);
		//　座標を再取得
		pos = NowInfo.camera.GetPos();
		Vector3 refs = NowInfo.camera.GetRef();
		
		Matrix4x4	m;
		
		//　カメラ行列の逆行列をもと変換に適用する
		NowInfo.camera.GetTransMatrix(out m);
		// The camera's current pos and ref are multiplied by the inverse of the new transform and
		// stored back, expressing them in the frame that pos and ang define.
		m = Matrix4x4.Inverse(m);
		mg_calc.mgApplyMatrixW1(out pos, m, pos);
		mg_calc.mgApplyMatrixW1(out refs, m, refs);

		NowInfo.camera.SetPos(pos);
		NowInfo.camera.SetRef(refs);
		
		return true;
	}

	//　カメラ固定取得
	public static bool _CMRS_SET_FIX(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		// Needs exactly one argument; any other count returns false before anything is reset.
		if( argc!=1 ) {return false;}
		
		int		fixNo;
		fixNo = GetStackInt(sp++);
		
		// Only 8 and 12 fix the camera on the command's actor. Any other value clears fix_chr and
		// returns true without stepping or converting the camera.
		switch( fixNo )
		{
			case 8://VIS_COMMAND_FIXSELF:
			case 12://VIS_COMMAND_FIXSELF2:
				{
					//　ベースカメラ初期化
					ResetCameraTransMatrix();
					
					// By this point the base camera is already reset, so a missing command returns
					// false with the reset in place.
					if( dq_battle.btlMainInfo.vis_com_obj == null ) {return false;}
					
					btlCamera2.fix_chr = dq_battle.btlMainInfo.vis_com_obj.act_scene_id;
				}
				break;
			
			default:
				btlCamera2.fix_chr = -1;
				return true;
		}
		
		// The fix step moves the camera first, and the inverse of its transform is then applied to
		// pos and ref, as at the end of _CMRS_SET_MATRIX.
		btlCamera2.CameraFixStep();
		
		Vector3	pos;
		Vector3	refs;
		Matrix4x4	m;
		
		pos = NowInfo.camera.GetPos();
		refs = NowInfo.camera.GetRef();

		NowInfo.camera.GetTransMatrix(out m);
		m = Matrix4x4.Inverse(m);
		mg_calc.mgApplyMatrixW1(out pos, m, pos);
		mg_calc.mgApplyMatrixW1(out refs, m, refs);

		NowInfo.camera.SetPos(pos);
		NowInfo.camera.SetRef(refs);
		
		ScriptLog(string.Format("\tPOS = ( {0}, {1}, {2} )", pos[0], pos[1], pos[2]));
		ScriptLog(string.Format("\tREF = ( {0}, {1}, {2} )", refs[0], refs[1], refs[2]));
		
		return true;
	}

	//　カメラ追従　AHD設定
	public static bool _CMRS_SET_FOLLOW_AHD(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		// Needs exactly three floats, which fill flw_ahd x, y, z in that order.
		if( argc!=3 ) {return false;}
		
		btlCamera2.flw_ahd.x = GetStackFloat(sp++);
		btlCamera2.flw_ahd.y = GetStackFloat(sp++);
		btlCamera2.flw_ahd.z = GetStackFloat(sp++);
		
		return true;
	}

	//　カメラ追従　参照点設定
	public static bool _CMRS_SET_FOLLOW_REF(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		// Needs exactly three floats, stored as the follow offset flw_off.
		if( argc!=3 ) {return false;}
		
		btlCamera2.flw_off.x = GetStackFloat(sp++);
		btlCamera2.flw_off.y = GetStackFloat(sp++);
		btlCamera2.flw_off.z = GetStackFloat(sp++);
		
		return false;
	}

	//　カメラ追従	対象設定
	public static bool _CMRS_SET_FOLLOW(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		// Needs exactly one argument; the reset below also clears flw_chr to -1 before a new
		// target is chosen.
		if( argc!=1 ) {return false;}
		
		//　ベースカメラ初期化
		ResetCameraTransMatrix();
		
		int fixNo;
		fixNo = GetStackInt(sp++);

		// 8 and 12 follow the actor with flw_frm 1; 18 follows the actor with flw_frm 0; 9 and 13
		// follow the first target with flw_frm 1; 19 follows the first target with flw_frm 0.
		switch( fixNo )
		{
			case 8:		//VIS_COMMAND_FIXSELF:
			case 12:	//VIS_COMMAND_FIXSELF2:
			{
					// With no command, flw_chr stays at the -1 set by the reset, yet the camera is
					// still stepped below.
					if( dq_battle.btlMainInfo.vis_com_obj == null ) {break;}
					btlCamera2.flw_chr= dq_battle.btlMainInfo.vis_com_obj.act_scene_id;
					//　座標取得方法ボーンかフレーム
					btlCamera2.flw_frm= 1;
				}
  				break;
  
  			case 18:
				{
					if( dq_battle.btlMainInfo.vis_com_obj == null ) {break;}
					btlCamera2.flw_chr = dq_battle.btlMainInfo.vis_com_obj.act_scene_id;
					btlCamera2.flw_frm = 0;
				}
				break;
			case 9:
			case 13:
				btlCamera2.flw_chr= btlCamera2.tgt_id[0];
				btlCamera2.flw_frm= 1;
				break;
			case 19:
				btlCamera2.flw_chr= btlCamera2.tgt_id[0];
				btlCamera2.flw_frm= 0;
				break;

			// An unknown value turns following off on the camera and returns false.
			default:
				btlCamera2.flw_chr = -1;
				NowInfo.camera.FollowOff();
				return false;
		}
		
		{
			CFollowCamera cam = NowInfo.camera;
			
			// One Step with -1.0f runs right after the target is chosen, before the handler
			// returns.
			cam.Step(-1.0f);
		}
		
		return true;
	}

	//　対象の幅高さを取得
	public static bool _GET_WH(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		float	width = 0.0f;
		float	height = 0.0f;
		// Mode argument; width and height are pushed afterwards in that order, and both stay 0 for
		// a mode not listed or a failed lookup.
		int		usemode = GetStackInt(sp++);
		
		VIS_COMMAND_OBJ			com_obj = dq_battle.btlMainInfo.vis_com_obj;
		BTL_CHARA_INFO			chr_ptr = null;
		BTL_ACTION_TARGETINFO	target;
		
		Vector3	pos = Vector3.zero;
		CCharacter2			chr;
		
		int[]	id_list = new int[32];
		int		id_num;
		
		VIS_TECH_INFO		tech_work;
		
		switch( usemode )
		{
			// Modes 1 and 2 give the extent of the player side and the monster side.
			case 1:
				width  = dq_battle.btlChrMan.GetSideWidth(GROUP_ABSID.PLAYER);
				height = dq_battle.btlChrMan.GetSideHeight(GROUP_ABSID.PLAYER);
				break;
				
			case 2:
				width  = dq_battle.btlChrMan.GetSideWidth(GROUP_ABSID.MONSTER);
				height = dq_battle.btlChrMan.GetSideHeight(GROUP_ABSID.MONSTER);
				break;
				
			case 16:	//　指定したキャラクター
				if( com_obj == null ) {break;}
				if( (chr_ptr = dq_battle.btlChrMan.GetCharaInfoPtrScene(com_obj.act_scene_id)) == null ) {break;}
				
				// Modes 16 and 17 use the whole side that the actor or the first target belongs
				// to.
				width  = dq_battle.btlChrMan.GetSideWidth(chr_ptr.IsSide());
				height = dq_battle.btlChrMan.GetSideHeight(chr_ptr.IsSide());
				break;
				
			case 17:	//　効果の対象
				if( com_obj == null ) {break;}
				if( (chr_ptr = dq_battle.btlChrMan.GetCharaInfoPtrScene(com_obj.target_info[0].target_scene_id)) == null ) {break;}
				
				width  = dq_battle.btlChrMan.GetSideWidth(chr_ptr.IsSide());
				height = dq_battle.btlChrMan.GetSideHeight(chr_ptr.IsSide());
				break;
				
			case 8:	//　指定したキャラクター
				if( com_obj == null ) {break;}
				
				id_num = 0;
				id_list[id_num++] = com_obj.act_scene_id;
				//　技情報からもキャラをピックアップ
				if( (tech_work=com_obj.pVisTechInfo) != null )
				{
					// usemode is reused as the loop index once the switch has dispatched; the ids
					// are the actor plus the tech actors, as in _CMRS_SET_MATRIX mode 8.
					for( usemode = 0 ; usemode < tech_work.act_num ; usemode++ )
					{
						id_list[id_num++] = tech_work.act_scene_id[usemode];
					}
				}
				
				btl_ext_func.GetTargetCenter(id_list, id_num, ref pos, ref width, ref height, 0, true);
				break;
			
			case 9:	//　効果の対象
				// Extent of the effect targets held by btlCamera2, ignoring the centre that
				// GetTargetCenter also returns.
				btl_ext_func.GetTargetCenter(
					btlCamera2.tgt_id, btlCamera2.tgt_num,
					ref pos, ref width, ref height, 0, true);
				break;
				
			case 12:	//　指定したキャラクター
				if( com_obj == null ) {break;}
				// Modes 12 and 13 measure a single character, the actor or the first target,
				// instead of a side.
				width  = btl_ext_func.GetBtlChrWidth((dqCScene)NowInfo.scene, com_obj.act_scene_id);
				height = btl_ext_func.GetBtlChrHeight((dqCScene)NowInfo.scene, com_obj.act_scene_id);
				break;
				
			case 13:	//　効果の対象
				if( com_obj == null ) {break;}
				width  = btl_ext_func.GetBtlChrWidth((dqCScene)NowInfo.scene, com_obj.target_info[0].target_scene_id);
				height = btl_ext_func.GetBtlChrHeight((dqCScene)NowInfo.scene, com_obj.target_info[0].target_scene_id);
				break;
				
			case 3:
                SetStack(sp++, btl_monsterteam.GetMonsterTeamWidth());
                SetStack(sp++, btl_monsterteam.GetMonsterTeamHeight());
				break;
		}
		
		SetStack(sp++, width);
		SetStack(sp++, height);
		
		return true;
	}

	// 	キャラクターとの距離
	public static bool _GET_DISTANCE(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
				
		VIS_COMMAND_OBJ			com_obj = dq_battle.btlMainInfo.vis_com_obj;
		
		// Returns false, pushing nothing, when there is no command or no scene.
		if( com_obj == null || NowInfo.scene == null ) {return false;}
		
		int		mode = GetStackInt(sp++);
		CCharacter2	my_chr, target_chr;
		Vector3		v1=Vector3.zero;
		Vector3 	v2=Vector3.zero;
		
		switch( mode )
		{
			// Modes 10 and 11 give the distance between the actor's and the first target's frame
			// positions. A missing frame leaves that end at the origin, and any other mode or a
			// missing character pushes no value at all.
			case 10:
			case 11:
				if( 
					(my_chr =NowInfo.scene.GetCharacter(com_obj.act_scene_id)) == null ||
					(target_chr =NowInfo.scene.GetCharacter(com_obj.target_info[0].target_scene_id)) == null
				) {break;}

				{
					mgCFrame frame;
					float		dist;
					
					if( (frame = my_chr.GetFrame()) != null ) {
						frame.GetWorldPosition0(out v1);
					}
					if( (frame = target_chr.GetFrame()) != null ) {
						frame.GetWorldPosition0(out v2);
					}
					dist = mg_calc.mgDistVector(v1, v2);
					SetStack(sp++, dist);
				}
				break;
		}
		return true;
	}

	//　戦場毎のキャラクターの距離
	public static bool _GET_BTL_DISTANCE(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);

		VIS_COMMAND_OBJ	com_obj = dq_battle.btlMainInfo.vis_com_obj;
		int			c_id, t_id;
		
		if( com_obj == null ) {return false;}
		c_id = com_obj.act_scene_id;
		t_id = com_obj.target_info[0].target_scene_id;
		
		float		dist;
		
		// A single result written at sp without advancing, since there are no arguments before it.
		dist = btl_ext_func.GetBtlDistance((dqCScene)NowInfo.scene, c_id, t_id);
		
		SetStack(sp, dist);
		
		return true;
	}
	
	//　左右全体の距離を取得
	public static bool _GET_BTL_DISTANCE_EXT(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		float dist;
		// Reads btl_dist_ext from the camera interpreter and logs it through BattleDebug whether
		// or not script logging is on.
		dist = btlCamera2.btl_dist_ext;
		BattleDebug.Log(string.Format("info : btl_dist_ext = {0:F}\n", btlCamera2.btl_dist_ext));
		
		SetStack(sp, dist);
		
		return true;
	}

	//　指定したキャラクターの陣営を取得
	public static bool _GET_SIDE(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		VIS_COMMAND_OBJ	com_obj = dq_battle.btlMainInfo.vis_com_obj;

		if( com_obj == null || NowInfo.scene == null ) {return false;}
		
		int				mode;
		int				cid=-1;
		BTL_CHARA_INFO	chr_ptr=null;
		// PLAYER is the default, so an unknown mode or a missing character reads as the player
		// side.
		GROUP_ABSID		side=GROUP_ABSID.PLAYER;
		
		mode = GetStackInt(sp++);
		
		switch( mode )
		{
			// 8 and 16 mean the actor, 9 and 17 the first target; the side enum is pushed as an
			// int.
			case 8:		//	アクションの攻撃者
			case 16:	//　指定したキャラクター
				cid = com_obj.act_scene_id;
				if( (chr_ptr = dq_battle.btlChrMan.GetCharaInfoPtrScene(cid)) == null ) {break;}
				side = chr_ptr.IsSide();
				break;
			
			case 9:		//　効果対象に対して
			case 17:	//　効果の対象
				cid = com_obj.target_info[0].target_scene_id;
				if( (chr_ptr = dq_battle.btlChrMan.GetCharaInfoPtrScene(cid)) == null ) {break;}
				side = chr_ptr.IsSide();
				break;
		}
		
		SetStack(sp, (int)side);
		
		return true;
	}

	//　戦場のスキップ状態取得
	public static bool _GET_SKIP_MODE(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);

		// One bool result written at sp with no arguments.
		SetStack(sp, dq_battle.IsBattleSkipMode() );
		return true;
	}

	//　アクション情報取得
	public static bool _GET_ACTION_ID(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);

		VIS_COMMAND_OBJ com_obj = dq_battle.btlMainInfo.vis_com_obj;
		BTL_CHARA_INFO chr_ptr = null;
		int				unit_id;
		ACTION_LIST_E	tag;

		// With no command nothing is pushed and the handler returns false, unlike the -1 triple
		// pushed when only the actor info is missing.
		if( com_obj == null ) {return false;}

		chr_ptr = dq_battle.btlChrMan.GetCharaInfoPtrScene(com_obj.act_scene_id);
		int actionCharaSceneId = com_obj.act_scene_id;
		unit_id = (chr_ptr != null) ? btl_ext_func.CheckPCUnitID(chr_ptr.unit_id) : -1;
		tag = com_obj.action_tagid;
		
		if( chr_ptr != null && (
			tag == ACTION_LIST_E.ATTACK || tag == ACTION_LIST_E.ATTACK_2 ||
			tag == ACTION_LIST_E.CONFUSE_P || tag== ACTION_LIST_E.CONFUSE_M ) )
		{
			BTL_MOTION_PARAM		prm;

			prm = dq_battle_data.btlActParam.GetBattleActionParam(unit_id);
			if( prm != null ) {
				tag = (ACTION_LIST_E)prm.GetNormalAttackID();
			}
		}
		
		
		if( chr_ptr != null )
		{
			unit_id = btl_ext_func.CheckPCUnitID(chr_ptr.unit_id);
			// Pushes three values in order: actor scene id, the unit id after CheckPCUnitID, and
			// com_obj.action_tagid as an int.
			SetStack(sp++, com_obj.act_scene_id);
			SetStack(sp++, unit_id);
			SetStack(sp++, (int)com_obj.action_tagid);
		}
		else
		{//メモ打ち切り時のエラー検出対応
			SetStack(sp++, -1);
			SetStack(sp++, -1);
			SetStack(sp++, -1);
		}
		return true;
	}

	//　アクション実行結果取得
	public static bool _GET_ACTION_RESULT(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);

		VIS_COMMAND_OBJ com_obj = dq_battle.btlMainInfo.vis_com_obj;
				
		// Pushes the command's action_result as an int, or -1 when there is no command.
		if( com_obj != null )
		SetStack(sp++, (int)com_obj.action_result);
		else
		{//メモ打ち切り時のエラー検出対応
		SetStack(sp++, -1);
		}

		return true;
	}

	//　はやてのぶれいぶるなら１を返す
	public static bool _GET_WIDE_MODE(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);

		// Pushes the constant 0 regardless of state.
		SetStack(sp++, 0);
		return true;
	}

	//　指定したキャラクターの前面幅を取得
	public static bool _GET_CHARA_FRONT(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		dqCScene	scene = mloop.GetMainScene();
		int		mode;
		float		length = 0.0f;
		
		mode = GetStackInt(sp++);

		// Mode 13 measures the first target only when there is at least one. Mode 9 takes the
		// largest length over all targets. Other modes push 0.
		switch( mode )
		{
			case 13:	//　効果対象
				if( btlCamera2.tgt_num > 0 ) {
					length = btl_ext_func.GetBtlChrLength(scene, btlCamera2.tgt_id[0]);
				}
				break;
				
			case 9:
				{
					float l;
					for( int i = 0 ; i < btlCamera2.tgt_num ; i++ )
					{
						l = btl_ext_func.GetBtlChrLength(scene, btlCamera2.tgt_id[i]);
						if( length < l ) {length = l;}
					}
				}
				break;
		}
		
		SetStack(sp++, length);
		
		return true;
	}

	//　指定したキャラクターの飛翔値を取得
	public static bool _GET_CHARA_FLY_HEIGHT(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		dqCScene	scene = mloop.GetMainScene();
		int		mode;
		// The start value of 100 lets the loops keep a running minimum without a first-element
		// special case. For example, players flying at 30 and 0 give 0, and with no players chosen
		// the result stays 100.
		float	length = 100.0f;	//	ifを省いたから。実際多くてここまでいかないだろうし
		float	l;

		mode = GetStackInt(sp++);
		BTL_CHARA_INFO[] chr_info = new BTL_CHARA_INFO[32];
		switch( mode )
		{
			case 1:	//　味方
				int n = dq_battle.btlChrMan.ChooseSide( GROUP_ABSID.PLAYER, chr_info, 32, true, true, false, -1, true);
				for( int i = 0 ; i < n ; i++ )	{
					l = btl_ext_func.GetBtlChrFly(chr_info[i].scene_id);
					if( length > l ) {length = l;}
				}
				break;
			
			case 8:		//	攻撃者
			case 12:	//　指定したキャラクター
				// For 8 and 12 the actor's value replaces 100 outright, with no minimum, so it can
				// be above 100; with no command 100 is pushed.
				if( dq_battle.btlMainInfo.vis_com_obj != null ) {
					length = btl_ext_func.GetBtlChrFly(dq_battle.btlMainInfo.vis_com_obj.act_scene_id);
				}
				break;
				
			case 9:		//　効果対象に対して
				// Each pass reads tgt_id[0], so the result is the smaller of 100 and the first
				// target's value, or 100 when there are no targets.
				for( int i = 0 ; i < btlCamera2.tgt_num ; i++ )	//　一体目だけで
				{
					l = btl_ext_func.GetBtlChrFly(btlCamera2.tgt_id[0]);
					if( length > l ) {length = l;}
				}
				break;
				
			case 13:	//　効果の対象
				// The first target's value is pushed as it is; 100 when there are no targets.
				if( btlCamera2.tgt_num > 0 ) {
					length = btl_ext_func.GetBtlChrFly(btlCamera2.tgt_id[0]);
				}
				break;
				
			case 2:	//　敵
				n = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, chr_info, 32, true, true, false, -1, true);
				for( int i = 0 ; i < n ; i++ )	{
					l = btl_ext_func.GetBtlChrFly(chr_info[i].scene_id);
					if( length > l ) {length = l;}
				}
				break;
				
			// Any mode not listed pushes 0 rather than 100.
			default:
				length = 0.0f;
				break;
		}
		
		SetStack(sp++, length);
		
		return true;
	}

	//　効果の対象の中心座標（攻撃時のベース地点）を取得
	public static bool _GET_CENTER_POS(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		VIS_COMMAND_OBJ com_obj;
		dqCScene	scene;
		CCharacter2	chr;
		int			mode;
		int			chr_id = 0;
		mgCFrame	frame;
		Vector3		pos;
		
		if( (com_obj=dq_battle.btlMainInfo.vis_com_obj) == null ) {return false;}
		
		mode = GetStackInt(sp++);
		
		// 18 selects the actor and 19 the first target; any other mode leaves chr_id at 0, so
		// scene character 0 is looked up.
		switch( mode )
		{
			case 18:	//　指定したキャラクター
				chr_id = com_obj.act_scene_id;
				break;
				
			case 19:	//　効果の対象
				chr_id = com_obj.target_info[0].target_scene_id;
				break;
		}
		
		if( (scene = (dqCScene)NowInfo.scene) == null ) {return false;}
		if( (chr = scene.GetCharacter(chr_id)) == null ) {return false;}
		// The position comes from the frame of object 0; a missing scene, character or frame
		// returns false and pushes nothing.
		if( (frame = chr.GetFrame( chr.GetObjectID(0) )) == null ) {return false;}
		
		frame.GetWorldPosition0(out pos);
		
		// Three floats pushed in x, y, z order.
		SetStack(sp++, pos[0]);
		SetStack(sp++, pos[1]);
		SetStack(sp++, pos[2]);
		
		return true;
	}

	//　効果対象のシーンＩＤ取得
	public static bool _GET_TARGET_SCENE_ID(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		int scene_id;
		int unit_id;
		
		// With no command the scene id defaults to 0 and the unit id to -1.
		if( dq_battle.btlMainInfo.vis_com_obj == null ) {
			scene_id = 0;
			unit_id = -1;
		} else {
			scene_id = dq_battle.btlMainInfo.vis_com_obj.target_info[0].target_scene_id;
			unit_id = dq_battle.btlMainInfo.vis_com_obj.target_info[0].target_unit_id;
		}
		
		SetStack(sp++, scene_id);
		// The unit id is pushed only when argc is 2 or more, so one-argument calls get a single
		// result.
		if( argc >= 2 ) {
			SetStack(sp++, unit_id);
		}
		
		return true;
	}

	//　効果対象のリアクション取得
	public static bool _GET_TARGET_REACTION(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		VIS_COMMAND_OBJ vis_command;
		
		// Order of preference: -1 with no command, then the first target's reaction, then the
		// first self reaction, and 0 when the command has neither.
		if( (vis_command = dq_battle.btlMainInfo.vis_com_obj) == null ) {
			SetStack(sp++, -1);
		} else if( vis_command.target_idnum > 0 ) {
			SetStack(sp++, (int)vis_command.target_info[0].reaction );
		} else if( vis_command.selfreaction_num > 0 ) {
			SetStack(sp++, (int)vis_command.selfreaction_info[0].reaction );
		} else {
			SetStack(sp++, 0);
		}
		
		return true;
	}

	//　ラウンド数取得　（戦闘ＨＵＤ用）
	public static bool _GET_ROUND(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		// Pushes the current round counter from the battle info.
		SetStack(sp++, dq_battle.btlMainInfo.round);
		return true;
	}

	//　ブラックマゼッカモードかどうか
	public static bool _GET_MAZESICA(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		// Pushes the 0 or 1 computed by GetMazesica.
		SetStack(sp++, GetMazesica());
		return true;
	}

	// オケアノン攻撃チェック
	public static bool _CHECK_OCEANON_ATTACK(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		VIS_COMMAND_OBJ		com_obj = dq_battle.btlMainInfo.vis_com_obj;
		int		scene_id, unit_id;

		// Pushes 0 when there is no command, or when the first target's scene id equals the party
		// order entry for slot 0; otherwise 1.
		if( com_obj == null ) {
			SetStack(sp++, 0);
			return true;
		}
		
		scene_id = com_obj.target_info[0].target_scene_id;
		if( dq_main.SaveData.UserData.GetPartyOrder(0) == scene_id ) {
			SetStack(sp++, 0);
		} else {
			SetStack(sp++, 1);
		}
		return true;
	}

	//　顔アップ時の表示クリップ
	public static bool _SET_CLIP_DIST(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		int		chr_mode;
		BTL_CHARA_INFO[]	chr_ptr = new BTL_CHARA_INFO[32];
		VIS_COMMAND_OBJ	com_obj;
		int		scene_id;
		float	clip;
		int		clip_frame = 0;
		int		i;
		GROUP_ABSID side;
		
		chr_ptr[0] = null;
		
		// Arguments: mode, clip distance, and a frame count only when argc is exactly 3. All three
		// are read before the command check, which returns true having changed nothing.
		chr_mode = GetStackInt(sp++);
		clip = GetStackFloat(sp++);
		if( argc == 3 ) {
			clip_frame = GetStackInt(sp++);
		}
		if( (com_obj=dq_battle.btlMainInfo.vis_com_obj) == null ) {return true;}

		switch( chr_mode )
		{
			// Mode 12 touches only the actor. clip_dec is clip divided by the frame count, so clip
			// 200 over 20 frames gives 10; with no frame count, or 0, it is 1.0.
			case 12:	//　化の対象
				scene_id = com_obj.act_scene_id;
				chr_ptr[0] = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
				if( chr_ptr[0] != null ) {
					chr_ptr[0].clip_dist = clip;
					if( clip_frame > 0 ) {
						chr_ptr[0].clip_dec = clip / clip_frame;
					} else {
						chr_ptr[0].clip_dec = 1.0f;
					}
				}
				break;
				
			case 16:	//　指定したキャラクター
				scene_id = com_obj.act_scene_id;
				chr_ptr[0] = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
				side = chr_ptr[0].IsSide();
				// ChooseSide refills the same array, so chr_ptr[0] is overwritten and every chosen
				// member of the actor's side gets the clip values.
				int n = dq_battle.btlChrMan.ChooseSide( side, chr_ptr, 32, true, true, false, -1, true);
				for( i = 0 ; i < n ; i++ )
				{
					chr_ptr[i].clip_dist = clip;
					if( clip_frame > 0 ) {
						chr_ptr[i].clip_dec = clip / clip_frame;
					} else {
						chr_ptr[i].clip_dec = 1.0f;
					}
				}
				break;
				
			case 34:	//　効果の対象
				if( com_obj == null)
				{
					break;
				}
				// Mode 34 does nothing when the command has no targets.
				if( com_obj.target_idnum <= 0 ) {break;}
				scene_id = com_obj.target_info[0].target_scene_id;

				chr_ptr[0] = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
				
				side = chr_ptr[0].IsSide();

				// The side is flipped, so the clip applies to the side opposing the first target
				// rather than the target's own side.
				if( side == GROUP_ABSID.PLAYER )	{
					side = GROUP_ABSID.MONSTER;
				} else {
					side = GROUP_ABSID.PLAYER;
				}

				n = dq_battle.btlChrMan.ChooseSide( side, chr_ptr, 32, true, true, false, -1, true);
				for( i = 0 ; i < n ; i++ )
				{
					chr_ptr[i].clip_dist = clip;
					if( clip_frame > 0 ) {
						chr_ptr[i].clip_dec = clip / clip_frame;
					} else {
						chr_ptr[i].clip_dec = 1.0f;
					}
				}
				break;
		}

		return true;
	}

	//　敵か味方のシーンキャラの描画フラグをトビ
	public static bool _SET_DRAW_FLAG(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		dqCScene		scene = (dqCScene)NowInfo.scene;
		int		mode;
		bool	flag;
		VIS_COMMAND_OBJ	com_obj = dq_battle.btlMainInfo.vis_com_obj;
		int		chr_id = -1;
		BTL_CHARA_INFO chr = null;
		GROUP_ABSID	side;
		
		// Arguments are mode then flag; 33 selects the actor and 34 the first target, and any
		// other mode returns without change.
		mode = GetStackInt(sp++);
		flag = GetStackBool(sp++);
		
		if( com_obj != null ) {
			switch( mode )
			{
				case 33:	//　攻撃者
					chr_id = com_obj.act_scene_id;
					break;
					
				case 34:	//　効果の対象
					chr_id = com_obj.target_info[0].target_scene_id;
					break;
					
				default:
					return true;
			}
			
			chr = dq_battle.btlChrMan.GetCharaInfoPtrScene(chr_id);
			if( chr != null ) {
				// The flag is applied to the side opposite the chosen character, through
				// SetCharaDrawSide on the whole side.
				if( chr.IsSide() == GROUP_ABSID.PLAYER )	{
					side = GROUP_ABSID.MONSTER;
				} else {
					side = GROUP_ABSID.PLAYER;
				}
				dq_battle.btlChrMan.SetCharaDrawSide( scene, side, flag);
			}
		}
		
		return true;
	}

	//　キャラクターの装備中の武器種別
	public static bool _GET_WEAPON_ID(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		int partyNo;
		int	weapon;
		
		partyNo = GetStackInt(sp++);
		
		// Only party slots 0 to 3 are accepted, and equip slot 0 is the one read; anything else
		// pushes -1.
		if( -1 < partyNo && partyNo < 4 ) {
			weapon = dq_main.SaveData.UserData.GetNowEquipNo(partyNo, 0);
			SetStack(sp++, weapon);
		} else {
			SetStack(sp++, -1);
		}
		
		return true;
	}

	//　キャラクターの装備中の武器種別
	public static bool _GET_SHIELD_ID(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		int partyNo;
		int shield;
		
		partyNo = GetStackInt(sp++);
		
		if( -1 < partyNo && partyNo < 4 ) {
			// Same range rule as _GET_WEAPON_ID but reads equip slot 2.
			shield = dq_main.SaveData.UserData.GetNowEquipNo(partyNo, 2);
			SetStack(sp++, shield);
		} else {
			SetStack(sp++, -1);
		}
		
		return true;
	}

	//　アクション対象がアクションの行動者と同一かどうか
	public static bool _CHECK_SELF_ACTION(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		VIS_COMMAND_OBJ com_obj = dq_battle.btlMainInfo.vis_com_obj;
		bool flg = false;
		
		if( com_obj != null ) {
			int id;
			int i;
			id = com_obj.act_scene_id;
			
			// The loop stops at the first target that is not the actor, so flg is true only when
			// every target is the actor. It is also true when target_idnum is 0, because the loop
			// then ends with i equal to 0.
			for( i = 0 ; i < com_obj.target_idnum ; i++ ) {
				if( id != com_obj.target_info[i].target_scene_id ) {break;}
			}
			if( i == com_obj.target_idnum ) {
				flg = true;
			}
		}
		
		SetStack(sp++, flg);
		
		return true;
	}

	//　全キャラの座標を基準座標に戻す
	public static bool _RESET_CHARA_POSITION_ALL(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		int usemode;
		dqCScene scene = (dqCScene)NowInfo.scene;
		
		usemode = GetStackInt(sp++);
		
		// Mode 0 resets every character to its attack base position and mode 1 to its command base
		// position; other values do nothing.
		switch( usemode )
		{
			case 0:
				dq_battle.btlChrMan.ResetBasePosAtKAll(scene, false);
				break;
			 	
			case 1:
				dq_battle.btlChrMan.ResetBasePosCmdAll(scene, false);
				break;
		}
		
		return true;
	}


	//　アクションの開始命令要求
	public static bool _BTL_ACTION_PLAY(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		int 	enemy_act_id, unit_id, scene_id;
		
		// Reads three ints in order; the third is cast to ACTION_LIST_E and handed to
		// BPS_CTRL_START along with the unit id and the first value.
		enemy_act_id = GetStackInt(sp++);
		unit_id = GetStackInt(sp++);
		scene_id = GetStackInt(sp++);
		
		btl_playseqfunc.BPS_CTRL_START(unit_id, enemy_act_id, (ACTION_LIST_E)scene_id);
		
		return true;
	}

	//　ラプソーン戦台詞命令
	public static bool _RAPSOON_COMMAND(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		// Each camera node is attached only when the battle info has it, so either one can be
		// missing.
		if( dq_battle.btlMainInfo.rap_cam_pos != null ) {
			btlCamera2.SetPosNode(dq_battle.btlMainInfo.rap_cam_pos.transform);
		}
		if( dq_battle.btlMainInfo.rap_cam_ref != null ) {
			btlCamera2.SetRefNode(dq_battle.btlMainInfo.rap_cam_ref.transform);
		}
		
		//　リシュラウドースが出現するモードになっているなら
		switch( dq_battle.btlMainInfo.rethis ) {
			case DQ_RETHIS_MODE.NONE:
				break;
				
			default:
				//　リシュラウドース画面へ移行
				dq_battle.btlMainInfo.rethis = DQ_RETHIS_MODE.REF;
				{
					// Parts and piece are posed only when both the piece and the camera node for
					// it exist; the inner null checks guard each part on its own.
					if( dq_battle.btlMainInfo.rethis_piece != null && dq_battle.btlMainInfo.rap_cam_rethis != null )
					{
						if( dq_battle.btlMainInfo.rethis_parts != null ) {
							dq_battle.btlMainInfo.rethis_parts.SetReference(dq_battle.btlMainInfo.rap_cam_rethis.transform);
							dq_battle.btlMainInfo.rethis_parts.SetPosition(0.0f, 0.0f, 0.0f);
							dq_battle.btlMainInfo.rethis_parts.SetRotation(0.0f, 0.0f, 0.0f);
							dq_battle.btlMainInfo.rethis_parts.SetScale(0.3f, 0.3f, 0.3f);
						}
						
						if( dq_battle.btlMainInfo.rethis_piece != null ) {
							dq_battle.btlMainInfo.rethis_piece.SetPosition(0.0f, 0.0f, 0.0f);
							dq_battle.btlMainInfo.rethis_piece.SetRotation(0.0f, 0.0f, 0.0f);
							dq_battle.btlMainInfo.rethis_piece.SetScale(1.0f, 1.0f, 1.0f);
						}
						if( dq_battle.btlMainInfo.rap_cam_piece != null ) {
							dq_battle.btlMainInfo.rap_cam_piece.SetMotion("コマンド入力", MTN.NO_INT);
						}
					}
					// Scene character 128 is placed at a fixed offset and restarted on the named
					// motion, and the camera takes it as the base for its motion.
					CCharacter2 chr = ((dqCScene)NowInfo.scene).GetCharacter(128);
					if( chr != null ) {
						chr.SetPosition(0.0f, 0.0f, -300.0f);
						chr.ResetMotion();
						chr.SetMotion("コマンド入力", MTN.NO_INT);
						
						//　基点モーション設定
						btlCamera2.RequestBaseMotion(128);
					}
					//　戦場のプレイヤーキャラクターの顔の描画を消去
					dq_battle.btlChrMan.SetCharaDrawSide( (dqCScene)NowInfo.scene, GROUP_ABSID.PLAYER, true);
					//　ステータス表示の効果を削除
					for( int i = 0 ; i < 4 ; i++ ) {
						// Status effects are cleared for indices 0 to 3, and only when the status
						// effect manager exists.
						if(dq_battle.StatusInfoEffectMan!=null)
						dq_battle.StatusInfoEffectMan.SetStatusEffectScene(i,0,ACTION_SUBSTATUS_E.NULL);
					}
				}
				break;
		}
		
		return true;
	}

	//　リシュラウドース戦台詞命令
	public static bool _GET_RETHIS(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		//　リシュラウドースの出現フラグ取得
		if( dq_battle.btlMainInfo.rethis != DQ_RETHIS_MODE.NONE ) {
			SetStack(sp++, 1);
		} else {
			SetStack(sp++, 0);
		}
		
		return true;
	}

	//　パーティキャラクターレベルの取得
	public static bool _GET_CHARA_LEVEL(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		int partyNo;
		int	weapon;
	
		partyNo = GetStackInt(sp++);
		
		// Party slots 0 to 3 only; reads GetLevel with a second argument of 0 and pushes -1 for
		// anything out of range.
		if( -1 < partyNo && partyNo < 4 ) {
			weapon = dq_main.SaveData.UserData.GetLevel(partyNo, 0);
			SetStack(sp++, weapon);
		} else {
			SetStack(sp++, -1);
		}
		
		return true;
	}


	//　てすと
	public static bool _TEST(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ScriptLog(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		// Puts the active camera at a fixed position and reference point with no arguments, and
		// logs a fixed line.
		CCameraControl cc = NowInfo.scene.GetActiveCamera();
		cc.SetPos(0.0f, 10.0f, 464.9f);
		cc.SetRef(0.0f, 10.0f, 0.0f);
		
		BattleDebug.Log(string.Format("TEST\n"));
		
		return true;
	}

	
	/// <summary>
	/// Clears the sequencer references, so InitBtlSeq must come after this. It then creates the
	/// camera and general interpreters and binds both to one ScriptFunction built over a fresh
	/// ScriptTable. The two buffers must already be allocated and loaded, since their bytes are
	/// passed to SetupScript here.
	/// </summary>
	public static void SetupBtlScript2( )
	{
		btlCameraSeq = null;
		btl_obj_seq_tbl = null;
		btlObjectSeq = null;
		btlEohMober = null;
		
		//　カメラ作成
		btlCamera2 = new CBtlScript2();
		if( btlCamera2 == null ) {return;}
		btlCamera2.Initialize();
		
		
		//　スクリプト作成
		btlScript2 = new CBtlScript2();
		if( btlScript2 == null ) {return;}
		btlScript2.Initialize();
		
		btlspt_ext_func2 = new ScriptFunction(new ScriptTable() );
		
		btlCamera2.SetupScript(	btlCameraBuf2.bytes, DES_STACK_NUM, DES_CALL_NUM, btlspt_ext_func2);
		btlScript2.SetupScript(	btlScriptBuf2.bytes, DES_STACK_NUM, DES_CALL_NUM, btlspt_ext_func2);
		
	}

	/// <summary>
	/// Drops every reference this class holds, including NowInfo and both interpreters.
	/// ExitBtlObjSeq dereferences btlObjectSeq and btlEohMober, so it has to run before this call.
	/// </summary>
	public static void ExitBtlScript2( )
	{
		btlCameraSeq = null;
		btl_obj_seq_tbl = null;
		btlObjectSeq = null;
		btlEohMober = null;
		
		//　戦闘に使ったスクリプト関連のインスタンス消去
		btlspt_ext_func2 = null;
		btl_cmr_seq_tbl = null;
		
		NowInfo = null;
		btlCamera2 = null;
		btlScript2 = null;
	}
	
	/// <summary>
	/// Copies the camera script, loaded from its own path, and the general script, found by name in
	/// read_buff, byte for byte into the two preallocated buffers. A null camera buffer skips both
	/// files, and a null script buffer skips only the second.
	/// </summary>
	public static void LoadBtlScriptFile2(FileBytePtr read_buff )
	{
		FileBytePtr camera = (FileBytePtr)BytePtr.Null;
		FileBytePtr script;
		
		//　どちらかナルなら帰る
		if( btlCameraBuf2.isNull ) {return;}
		
		int		fileSize = 0;
		if( @file.LoadFile2("bin/btl_cam_ver2h.stb", ref camera) ) {
			fileSize = camera.bytes.Length;
			// The whole file is copied before the size assert runs, so the buffer has to be at
			// least as large as the file.
			Conversion.memcpy(btlCameraBuf2, camera, fileSize);
			Debug.AssertMsg(fileSize<BTL_CAMERA_SCRIPT_BUFFSIZE,"btl_cam_ver2h.stb size over!!! " + fileSize + "byte. \n");
		}

		//　どちらかナルなら帰る
		if( btlScriptBuf2.isNull ) {return;}
		
		// GetPackFile reports the size through fileSize, which then sets how many bytes are
		// copied.
		if( (bool)(script = @file.GetPackFile( read_buff, BTL_SCRIPT_FILENAME, out fileSize)) )
		{
			Conversion.memcpy(btlScriptBuf2, script, fileSize);
		Debug.AssertMsg(fileSize<BTL_SCRIPT_BUFFSIZE,"btl_spt_ver2d.stb size over!!! " + fileSize + "byte. \n");
		}
	}

	public static void SecureMemoryBtlScript2(mgCStack stack )
	{
		// Both buffers come from the caller's stack allocator, so this has to run before
		// LoadBtlScriptFile2 and SetupBtlScript2.
		btlCameraBuf2	= btl_cmn.Alloc64(5121, stack);
		btlScriptBuf2	= btl_cmn.Alloc64(961, stack);
	}
	
	/// <summary>
	/// Restarts the camera interpreter on buff, or on the default camera buffer when buff is null,
	/// keeping the shared extension functions.
	/// </summary>
	public static void ResetCameraScript( BytePtr buff)
	{
		btlCamera2.Reset();
		if ( buff.isNull ) {
			btlCamera2.SetupScript(	btlCameraBuf2.bytes, DES_STACK_NUM, DES_CALL_NUM, btlspt_ext_func2);
		} else {
			btlCamera2.SetupScript(	buff.bytes, DES_STACK_NUM, DES_CALL_NUM, btlspt_ext_func2);
		}
	}
	
	/// <summary>
	/// Same as the overload above with no buffer: resets btlCamera2 and binds it again to
	/// btlCameraBuf2.
	/// </summary>
	public static void ResetCameraScript( )
	{
		btlCamera2.Reset();
		btlCamera2.SetupScript(	btlCameraBuf2.bytes, DES_STACK_NUM, DES_CALL_NUM, btlspt_ext_func2);
	
	}
	
	//　戦闘系シーケンサの初期化	
	public static void InitBtlSeq(mgCStack stack)
	{
		//　イベント監視機能の初期化
		btlEohMober = new ScriptEventObjectHandleMother();
		// The handle owner is initialised before any sequencer receives it, because the camera
		// sequencer and all object sequencers share it.
		btlEohMober.Init();

		// The camera sequencer runs over its own table of BTL_CMR_SEQ_TBL_NUM entries, taken from
		// the caller's stack.
		btl_cmr_seq_tbl = mg_memory.NEW_TABLE<SEN_CMR_SEQ>(stack, BTL_CMR_SEQ_TBL_NUM);
		btlCameraSeq = new CSceneCmrSeq();
		btlCameraSeq.Initialize(btl_cmr_seq_tbl, BTL_CMR_SEQ_TBL_NUM);
		btlCameraSeq.mEohMother = btlEohMober;
		
		//　シーンオブジェクト
		btl_obj_seq_tbl = mg_memory.NEW_TABLE<SEN_OBJ_SEQ>(stack, BTL_OBJ_SEQ_TBL_NUM);
		// Every object sequencer gets the same entry table and the shared handle owner, and mEohNo
		// -1 marks it free for GetBtlObjSeq.
		btlObjectSeq = mg_memory.NEW_TABLE<CSceneObjSeq>(stack, BTL_OBJ_SEQ_NUM);
		for( int i = 0 ; i < BTL_OBJ_SEQ_NUM ; i++ )
		{
			btlObjectSeq[i].Initialize(btl_obj_seq_tbl, BTL_OBJ_SEQ_TBL_NUM);
			btlObjectSeq[i].mEohMother = btlEohMober;
			btlObjectSeq[i].mEohNo = -1;
		}
	}

	//　空きのあるリソースを探す
	public static bool GetBtlObjSeq(ref CSceneObjSeq seq, ref int no)
	{
		// Returns the first free slot through seq and no. The caller has to give it a non-negative
		// mEohNo to claim it, or the next call returns the same slot. When all 64 are taken it
		// logs, leaves seq and no untouched, and returns false.
		for( int i = 0 ; i < BTL_OBJ_SEQ_NUM ; i++ )
		{
			if( btlObjectSeq[i].mEohNo >= 0 ) {continue;}
			
			seq = btlObjectSeq[i];
			no = i;
			return true;
		}
		
		BattleDebug.Log("ERROR : GetBtlObjSeq() : 戦闘用オブジェクトシーケンサに空きがありません。\n");
		return false;
	}
	
	//　使用済みか確認しつつ該当するリソースを探す
	public static CSceneObjSeq SearchBtlObjSeq(int scene_id)
	{
		// Always asserts and returns null, whatever scene_id is.
		Debug.AssertMsg(false, "未使用との予測が外れた！？");
		return null;
	}
	
	//　シーンオブジェクトシーケンサのメイン処理
	public static void BtlObjSeqStep()
	{
		// Plays only claimed sequencers, those with a non-negative mEohNo, once per call.
		for( int i = 0 ; i < BTL_OBJ_SEQ_NUM ; i++ )
		{
			if( btlObjectSeq[i].mEohNo < 0 ) {continue;}
			
			//　リソース再生
			btlObjectSeq[i].Play();
		}
	}
	
	//　戦闘系シーケンサの解放	
	public static void ExitBtlObjSeq( )
	{
		// Clears each sequencer and detaches it from the handle owner before dropping it, then
		// initialises the owner to release its handles and nulls both references.
		for( int i = 0 ; i < BTL_OBJ_SEQ_NUM; i++ )
		{
			btlObjectSeq[i].Clear();
			btlObjectSeq[i].mEohMother = null;
			btlObjectSeq[i] = null;
		}
		
		btlEohMober.Init();		//　戦闘用のイベントハンドラ解放
		btlObjectSeq = null;
		btlEohMober = null;
	}
	
	public static void InitEohMother()
	{
		// Releases all battle event handles without touching the sequencers; btlEohMober must not
		// be null when this is called.
		btlEohMober.Init();		//　戦闘用のイベントハンドラ解放
	}
	
	//　戦闘系ループのデフォルトプロジェクションを設定
	public static void SetBtlProjection(float v)
	{
		// Stores the value for GetBtlProjection and logs it to two decimals.
		btlDefaultProjection = v;
		BattleDebug.Log(string.Format("戦闘ループのデフォルトプロジェクション: {0:F2}\n", btlDefaultProjection));
	}
	
	//　戦闘系ループのデフォルトプロジェクションを取得
	public static float GetBtlProjection()
	{
		return btlDefaultProjection;
	}

//　マゼ鬼モードかどうか
	public static int GetMazesica()
	{
		// Returns 1 only when exactly one alive monster is among those ChooseSide returns and its
		// unit_id is 419 or 420. For example, two alive monsters, one of them 419, give num 2 and
		// a result of 0.
		BTL_CHARA_INFO[] chr = new BTL_CHARA_INFO [32];
		int i, num=0;
		bool tor_flg=false;
		
		int n = dq_battle.btlChrMan.ChooseSide( GROUP_ABSID.MONSTER, chr, 32, true, true, false, -1, true);
		
		for( i = 0 ; i < n; i++ )
		{
			if( chr[i] == null ) {continue;}
			if( chr[i].IsAlive() == false ) {continue;}
			
			if( chr[i].unit_id == 419 ) {tor_flg=true;}
			if( chr[i].unit_id == 420 ) {tor_flg=true;}
			
			num++;
		}
		
		if( num == 1 && tor_flg == true ) {
			return 1;
		}
		
		return 0;
	}

	//　基準座標を戦場のマジカルモードなどを適用した状態にし直す
	public static void ResetBtlPosition( dqCScene scene )
	{
		// Places the monsters again, then reapplies the group pose from the battle info's field
		// and world transforms, which are passed by reference.
		btl_putmons.btlPutMons.PutMonsters(scene);
		
		//　情報を再度適用
		dq_battle.btlChrMan.UpdateGroupPoseInfo(ref dq_battle.btlMainInfo.field_trans, ref dq_battle.btlMainInfo.world_trans);
	}

	//　戦闘スクリプト拡張関数テーブル
	public class ScriptTable : ScriptFunctionTable {
		/// <summary>
		/// Table size that GetConvTableMax reports; every code registered below is under 1500.
		/// </summary>
		private const int BTL_SCRIPT_EXT_FUNC_NUM = 1500;
		
		public ScriptTable()
		{
		}
		
		public override int GetConvTableMax()
		{
			return BTL_SCRIPT_EXT_FUNC_NUM;
		}
		
		public override FUNCCONVTABLE[] GetConvTable()
		{
			// A new ScriptExtFunctionCode is made on each call, but it only matters on the first
			// call, when two of the entries bind to its methods.
			ScriptExtFunctionCode ext = new ScriptExtFunctionCode();
			
			// The table is built on first use and cached in the static mConv, so later calls and
			// other ScriptTable instances get the same array.
			if( mConv == null )
			{
				// Each entry pairs a handler with the numeric code the script uses to call it;
				// entries need not be in code order.
				mConv = new FUNCCONVTABLE[] {
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CMRS_CHECK), 400),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CMRS_INIT), 401),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(ext._CMRS_PR_DELAY), 402),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CMRS_SET_POS), 403),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CMRS_SET_REF), 404),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CMRS_MOVE), 405),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CMRS_MOVE_REF), 406),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(ext._CMRS_AHD_DELAY), 411),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CMRS_SET_ANGLE), 412),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CMRS_SET_HEIGHT), 413),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CMRS_SET_DIST), 414),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CMRS_SET_AHD), 415),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CMRS_MOVE_AHD), 416),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CMRS_MOVE2), 431),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CMRS_MOVE_AHD2), 432),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CMRS_MOVE_POS), 435),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CMRS_MOVE_REF2), 437),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CMRS_MOVE_POS2), 438),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SET_ROLL), 1415),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SET_CROSSFADE), 46),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_RAND), 1013),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CMRS_QUAKE), 430),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CMRS_QUAKE2), 436),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SET_MOTION_BLUR), 85),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CMRS_ANXIETY), 439),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SND_SE_PLAY), 602),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_WIDE_MODE), 1006),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_CHARA_LEVEL), 1122),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CMRS_SET_MATRIX), 1000),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CMRS_SET_FIX), 1001),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CMRS_SET_FOLLOW_AHD), 1003),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CMRS_SET_FOLLOW_REF), 1004),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CMRS_SET_FOLLOW), 1002),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_CUT_NUMBER), 1106),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_WH), 1107),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_DISTANCE), 1108),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_BTL_DISTANCE), 1109),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_BTL_DISTANCE_EXT), 1118),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_SIDE), 1110),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_SKIP_MODE), 1111),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_ACTION_ID), 1112),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_ACTION_RESULT), 1113),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_CHARA_FRONT), 1114),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_CHARA_FLY_HEIGHT), 1115),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_CENTER_POS), 1116),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_TARGET_SCENE_ID), 1202),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_TARGET_REACTION), 1117),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_ROUND), 1119),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_MAZESICA), 1208),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CHECK_OCEANON_ATTACK), 1210),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SET_CLIP_DIST), 1120),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SET_DRAW_FLAG), 1121),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_WEAPON_ID), 1204),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_SHIELD_ID), 1205),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CHECK_SELF_ACTION), 1206),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_RESET_CHARA_POSITION_ALL), 1207),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_BTL_ACTION_PLAY), 1201),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_RAPSOON_COMMAND), 1300),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_RETHIS), 1209),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SET_PROJECTION), 78),
					new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_TEST), 999)
				};
			}
			// The cached table is returned on every call, including the first.
			return mConv;
		}
	}
}
