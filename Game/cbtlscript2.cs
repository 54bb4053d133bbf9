/*
 * Battle camera script event that runs its script through the CEvent base each frame and then
 * applies camera behavior the script has set. That behavior means attaching the camera to a
 * character's transform, following a point on a character, and moving the position or look-at
 * point along tracked nodes, after which the motion camera sequence plays. Step publishes its
 * scrInfo in btl_script2.NowInfo only for the length of the call, and the per-step helpers read
 * the scene and camera from there, so they work only while Step is running. RunScript with a scene
 * first calls InitCameraMotion, which acts on queued one-shot requests (impact, base motions,
 * rotation resets, fade, message step, projection and position resets), clears them, and restores
 * display defaults before the script starts.
 */
using Debug = cpp.Debug;
using UnityEngine;

public class CBtlScript2 : CEvent {
    public enum BTL_CMR_FADE{
	    NONE = 0,
	    IN,
	    OUT,
    };
    /* 定数定義 */
    public const float DIST_FIXED_LEN = 0.0f; /*１００以下の", 距離は変えない"*/


    /// <summary>
    /// Cut counter; NextCut advances it, and Initialize, InitCameraMotion and Reset set it back to
    /// 0.
    /// </summary>
    private int cut_no;

    /// <summary>
    /// Scene character ID whose position and rotation become the camera's transform matrix on each
    /// step; a negative value turns this off.
    /// </summary>
    public int fix_chr;

    /// <summary>
    /// Scene character ID to follow; if it is not found, CameraFollowStep turns following off.
    /// </summary>
    public int flw_chr;
    /// <summary>
    /// Index passed to the character's GetObjectID to pick the frame that the camera follows.
    /// </summary>
    public int flw_frm;
    /// <summary>
    /// Follow settings read by CameraFollowStep: [0] is an angle added to the character's yaw, [1]
    /// is the height, and [2] is the distance.
    /// </summary>
    public Vector3 flw_ahd;
    /// <summary>
    /// Follow offset, rotated by the character's yaw before it is passed to the camera.
    /// </summary>
    public Vector3 flw_off;

    public int tgt_num;
    /// <summary>
    /// Holds up to 32 IDs; callers of SetTargetID must keep num at or below 32.
    /// </summary>
    public int[] tgt_id = new int[32];

    public int req_base_num;	/* モーション開始リクエスト数 */
    /// <summary>
    /// Queue filled by RequestBaseMotion and emptied by StartBaseMotion during the next
    /// InitCameraMotion; no more than 32 requests may be made between these calls.
    /// </summary>
    public int[] req_base_id = new int[32];

    public int req_reset_rot_num;	/* 回転リセットリクエスト数 */
    /// <summary>
    /// Queue filled by RequestBaseRotation and emptied by StartBaseRotation, with the same limit of
    /// 32.
    /// </summary>
    public int[] req_reset_rot_id = new int[32];

    public mgCFrame motcam_frm;
    public float motcam_fov;

	/// <summary>
	/// Wrappers around the Unity nodes that drive the camera position and look-at point in
	/// CameraMotionStep; a null transform turns them off, and the wrapper itself is tested as a
	/// bool.
	/// </summary>
	private DQ8Transform pos_frm = new DQ8Transform(null);
	private DQ8Transform ref_frm = new DQ8Transform(null);

    public float btl_dist_ext;

	//ボイスの出力遅延で残っていた不都合解消の為
	public bool mess_step_flg;
	/// <summary>
	/// One-shot settings read and then cleared by InitCameraMotion: monster placement is reset only
	/// when requested, while the position reset falls back to enabled with type 0.
	/// </summary>
	public bool put_monster_flg;
	public bool reset_pos_flg;
    public int reset_pos_typ;
    public int reset_pos_typ2;

    public bool reset_def_projection; /* 透視投影行列を初期値にリセット */
    /* クロスフェード系 */
    public BTL_CMR_FADE fade_type;
	/// <summary>
	/// RGB values stored after truncation to int.
	/// </summary>
	public int [] fade_color = new int[3];
	public int fade_frame;
	/* シンチョ対応 */
	public bool shincho;
    /* ロードリセット対応 */
    public bool loadreset_check;

	/* インパクト発動 */
	public VIS_COMMAND_OBJ req_impact;

    /// <summary>
    /// Reused on every Step: it is first cleared with Init, then filled with the scene, this event
    /// and the active camera.
    /// </summary>
    btl_script2.CBtlScriptInfo scrInfo = new btl_script2.CBtlScriptInfo();

    public CBtlScript2() {
        Initialize();
        this.req_base_num = 0;
        this.req_reset_rot_num = 0;
        this.fade_type = BTL_CMR_FADE.NONE;
        this.mess_step_flg = false;
        this.put_monster_flg = false;
        this.reset_pos_flg = true;
        this.reset_pos_typ = 0;
        this.reset_pos_typ2 = 0;
        this.shincho = false;
        this.loadreset_check = false;
        this.reset_def_projection = false;
    }

    /// <summary>
    /// The fade is applied and cleared by the next InitCameraMotion; for example, a color value of
    /// 127.9 is stored as 127.
    /// </summary>
    public void SetFade(BTL_CMR_FADE typ, int frm, float r = 0, float g = 0, float b = 0)
    {
        this.fade_type = typ;
        this.fade_frame = frm;
        this.fade_color[0] = (int) r;
        this.fade_color[1] = (int) g;
        this.fade_color[2] = (int) b;
    }

	public void ReqImpact(VIS_COMMAND_OBJ vis)
	{
		req_impact = vis;
	}

	/// <summary>
	/// Applies the stored impact to each target and, if there is a self reaction, to the first
	/// entry only; the request is cleared in every case.
	/// </summary>
	public void ReqImpactRun(dqCScene scene)
	{
		if(req_impact != null)
		{
			VIS_COMMAND_OBJ vis = req_impact;
			for(int i = 0; i < vis.target_idnum; i ++)
			{
				btl_playseqfunc.Impact(scene, vis.act_scene_id, vis.target_info[i], false);
			}
			if(vis.selfreaction_num > 0)
			{
				btl_playseqfunc.Impact(scene, vis.act_scene_id, vis.selfreaction_info[0], true); //自身リアクションを設定
			}
		}
		req_impact = null;
	}

    /// <summary>
    /// Resets the camera links and the cut number only; request queues, the fade and the one-shot
    /// flags keep their values.
    /// </summary>
    public override void Initialize() {
        base.Initialize();
        this.flw_chr = -1;
        this.fix_chr = -1;
        this.pos_frm.transform = null;
        this.ref_frm.transform = null;
        this.cut_no = 0;
        this.motcam_frm = null;
        this.motcam_fov = 0.0f;
		this.req_impact = null;
    }

    public override void FinishScript() {
        Initialize();
        mScript.DeleteProgram();
    }

    /// <summary>
    /// The order matters: NowInfo must be set before base.Step and the helpers, and cleared
    /// afterward. The active camera is cast to CFollowCamera, so it must be one. The method always
    /// returns 0.
    /// </summary>
    public int Step(dqCScene scene) {

        this.scrInfo.Init();

        this.scrInfo.code = 0;
        this.scrInfo.scene = scene;
        this.scrInfo.mEvent = this;
        this.scrInfo.camera = (CFollowCamera)this.scrInfo.scene.GetActiveCamera();

        /* グローバルにセット */
        btl_script2.NowInfo = this.scrInfo;

        /* 実行の実行 */
        base.Step();

        /* 個別の処理・・・ */

        /* 固定処理 */
        CameraFixStep();

        /* フォロー処理 */
        CameraFollowStep();

        /*  移動カメラ */
        CameraMotionStep();

        /* モーションカメラシーケンス */
        btl_script2.btlCameraSeq.Play();

        /* グローバルから削除 */
        btl_script2.NowInfo = null;
        return 0;
    }

    /// <summary>
    /// Runs before each scene-based script start and puts the battle display back into a base
    /// state.
    /// </summary>
    public void InitCameraMotion(dqCScene scene) {

        btl_script2.btl_cam_flg = 2;

        /* 初期化 */
        this.cut_no = 0;
        this.fix_chr = -1;
        this.flw_chr = -1;

        this.pos_frm.transform = null;
        this.ref_frm.transform = null;

        scene.GetActiveCamera().SetRoll(0.0f);

        scene.MotionBlur(0);

        this.btl_dist_ext = 0.0f;

        /* インパクトをセット */
        ReqImpactRun(scene);
		// Copies the target scene IDs of the current command into a local array of 32, so
		// target_idnum must not exceed 32.
		if (dq_battle.btlMainInfo.vis_com_obj != null) {

			VIS_COMMAND_OBJ com_obj = dq_battle.btlMainInfo.vis_com_obj;
			int[] target_scene_ids = new int[32];

			for (int i = 0; i < com_obj.target_idnum; i++) {
				target_scene_ids[i] = com_obj.target_info[i].target_scene_id;
			}
			SetTargetID(target_scene_ids, com_obj.target_idnum);
		}
		btl_script2.ResetCameraTransMatrix();

        /* 武器の表示を基本に戻す */
        for (int i = 0; i < 4; i++) {
            btl_pcinfo.btlPCInfo[i].SetWeaponDrawFlag2(true);
        }

        /* 仲間を表示 */
        btl_ext_func.SetActivePlayerAll(scene, true);

        /* 敵を表示 */
        dq_battle.btlChrMan.SetCharaDrawAll(scene, true);

        /* 敵の位置を再配置 */
        if (this.put_monster_flg) {
            btl_script2.ResetBtlPosition(scene);
        }
        this.put_monster_flg = false;

        /* 退避位置を再評価 */
        if (this.reset_pos_flg) {
            // reset_pos_typ 0 resets positions using ResetBasePosAtKAll and 1 uses
            // ResetBasePosCmdAll, while other values do nothing; any nonzero reset_pos_typ2 passes
            // true.
            bool flg = (this.reset_pos_typ2 == 0) ? false : true;
            switch (this.reset_pos_typ) {
                case 0:
                    dq_battle.btlChrMan.ResetBasePosAtKAll(scene, flg);
                    break;
                case 1:
                    dq_battle.btlChrMan.ResetBasePosCmdAll(scene, flg);
                    break;
                default:
                    break;
            }
        }
        // Restored to defaults so that each script must ask again for a different reset.
        this.reset_pos_flg = true;
        this.reset_pos_typ = 0;
        this.reset_pos_typ2 = 0;

        if(reset_def_projection){
		    CFollowCamera cam = (CFollowCamera)scene.GetActiveCamera();
		    cam.SetFov(btl_script2.GetBtlProjection());
		    mgCDrawManager mgdraw = mglib.mgGetDrawManager();
		    mgdraw.SetProjMatrixFov(cam.GetFovRad());
        }
        reset_def_projection = false;

        /* スクリプト中は消してしまった要素を表示 */
        dq_battle.btlMainInfo.draw_shadow_flag = true;
        dq_battle.btlMainInfo.draw_hiteff_flag = true;
        dq_battle.btlMainInfo.draw_outline_flag = true;

        /* モーションの開始 */
        StartBaseMotion(scene);
        StartBaseRotation(scene);

        if (dq_battle.btlMainInfo.clowd_parts != null) {
            dq_battle.btlMainInfo.clowd_parts.Show(false);
        }

        /* トラベラーの制御 */
        if (dq_battle.btlMainInfo.rethis != DQ_RETHIS_MODE.OFF) {
            dq_battle.btlMainInfo.rethis = DQ_RETHIS_MODE.ON;
            dq_battle.btlMainInfo.rethis_parts.DeleteReference();
            dq_battle.btlMainInfo.rethis_parts.SetPosition(0.0f, -5.0f, 100f);
            dq_battle.btlMainInfo.rethis_parts.SetRotation(0.0f, 3.14f, 0.0f);
            dq_battle.btlMainInfo.rethis_parts.SetScale(1.0f, 1.0f, 1.0f);

            dq_battle.btlMainInfo.rethis_piece.SetPosition(0.0f, -150.0f, 0.0f);
            dq_battle.btlMainInfo.rethis_piece.SetRotation(0.0f, 0.0f, 0.0f);
        }
//メドローア用処理
VIS_COMMAND_OBJ vis = dq_battle.btlMainInfo.vis_com_obj;
BTL_CHARA_INFO info = vis != null ? dq_battle.btlChrMan.GetCharaInfoPtrScene(vis.act_scene_id) : null;

if(vis != null && info != null){
    int id = vis.act_scene_id;
    bool mController = true;
    if( -1 < id && id < 4 ){
        switch( (EQUIPTYPE)dq_main.SaveData.UserData.CheckSwordType(id) ){
        case EQUIPTYPE.WTYPE_BUMERAN:
        case EQUIPTYPE.WTYPE_CHAIN:
        case EQUIPTYPE.WTYPE_WHIPE:
            mController = false;
            break;
        default:
        break;
        }
    }
    if( mController ){
    switch( vis.action_tagid ){
    case ACTION_LIST_E.CONFUSE_P:
    case ACTION_LIST_E.CONFUSE_M:
        dq_battle.btlChrMan.SetCharaDrawSide( scene, info.IsSide(), false );

        btl_ext_func.SetCharaDrawFlag(scene,id,true,false);
        RequestBaseRotation( id);
        for(int i=0;i<vis.target_idnum;i++){
            id = vis.target_info[i].target_scene_id;
            btl_ext_func.SetCharaDrawFlag(scene,id,true,false);
            RequestBaseRotation( id );
        }

    break;
    default:
    break;
    }
    }
}

        /* クロスフェード制御 */
        switch (this.fade_type) {
            case BTL_CMR_FADE.IN:
                scene.FadeIn(this.fade_frame, this.fade_color[0], this.fade_color[1], this.fade_color[2]);
                break;
            case BTL_CMR_FADE.OUT:
                scene.FadeOut(this.fade_frame, this.fade_color[0], this.fade_color[1], this.fade_color[2], true);
                break;
            default:
                break;
        }
        // The fade is one-shot and is cleared whether or not it was applied.
        this.fade_type = BTL_CMR_FADE.NONE;

        if (this.mess_step_flg) {
            dq_battle.BtlMess.StepNext(1);
        }
        this.mess_step_flg = false;
        scene.DrawSunReset();
        btl_ext_func.SetLightShamsheer( scene, true );

    }

    /// <summary>
    /// While loadreset_check is set, each call sets the read timing flag before starting. The
    /// method always returns 0.
    /// </summary>
    public int RunScript(dqCScene scene, int pno, bool coercion = true) {
	    /* オートリードならロードパスを切り替える */
	    if(loadreset_check)
		    dq_main.SetCheckReadTimingFlag(true);

        InitCameraMotion(scene);

        BattleDebug.Log(string.Format("CAMERA SCRIPT_NO = {0}\n", pno));

        /* スクリプトをデフォルト実行 */
		base.RunScript(pno,coercion);

        return 0;
    }

    /// <summary>
    /// Starts the script without InitCameraMotion, so any queued requests stay pending. The method
    /// always returns false.
    /// </summary>
    public override bool RunScript(int pno, bool coercion = true) {

        BattleDebug.Log(string.Format("CAMERA SCRIPT_NO = {0}\n", pno));

        /* スクリプトをデフォルト実行 */
        base.RunScript(pno, coercion);

        return false;
    }

    /* カット番号関係 */
    public void NextCut() {
        this.cut_no++;
    }

    public void SetCutNumber(int no) {
        this.cut_no = no;
    }

    public int GetCutNumber() {
        return this.cut_no;
    }

    /* ターゲットＩＤ */
    public void SetTargetID(int[] id_lst, int num) {
        for (int set1 = 0; set1 < num; set1++) {
            this.tgt_id[set1] = id_lst[set1];
        }
        this.tgt_num = num;
    }

    /// <summary>
    /// Returns without doing anything if there is no scene, fix_chr is negative or the character is
    /// missing; the scale is fixed at one.
    /// </summary>
    public void CameraFixStep() {
        dqCScene scene = (dqCScene)btl_script2.NowInfo.scene;
        if (scene == null) {
            return;
        }
        if (this.fix_chr < 0) {
            return;
        }
        Vector3 pos;
        Vector3 angle;
        Vector3 scale = Vector3.one;
        CCharacter2 chr = null;
        if ((chr = scene.GetCharacter(this.fix_chr)) == null) {
            return;
        }
        pos = chr.GetPosition();
        angle = chr.GetRotation();
        btl_script2.NowInfo.camera.SetTransMatrix(pos, angle, scale);
    }

    /// <summary>
    /// Runs on every step and reapplies all follow parameters from the followed character each
    /// time; if the camera, scene, character or frame is missing, following is turned off, except
    /// when there is no camera at all.
    /// </summary>
    public void CameraFollowStep() {
        CFollowCamera camera = null;
        dqCScene scene = null;
        CCharacter2 chr = null;
        mgCFrame frm = null;

        if ((camera = btl_script2.NowInfo.camera) == null) {
            return;
        }

        if ((scene = (dqCScene)btl_script2.NowInfo.scene) == null) {
            camera.FollowOff();
            return;
        }

        if ((chr = scene.GetCharacter(this.flw_chr)) == null) {
            camera.FollowOff();
            return;
        }

        if ((frm = chr.GetFrame(chr.GetObjectID(this.flw_frm))) == null) {
            camera.FollowOff();
            return;
        }

        Vector3 frm_pos;
        mg_calc.mgZeroVector(out frm_pos);
        Vector3 chr_ang;
        mg_calc.mgZeroVector(out chr_ang);
        // Passing the zero vector gives the world position of the frame's origin.
        frm.GetWorldPosition(out frm_pos, frm_pos);
        chr_ang = chr.GetRotation();

        Vector3 foffset;
        Matrix4x4 mat;
        // Rotating the offset about Y by the character's yaw makes it turn with the character; for
        // example, at yaw 0, flw_off is used unchanged.
        mg_calc.mgRotMatrixY(out mat, chr_ang.y);
        mg_calc.mgApplyMatrixW0(out foffset, mat, this.flw_off);

        camera.SetFollow(frm_pos, 0f);
        camera.SetFollowOffset(foffset);
        camera.SetAngle(
            mg_calc.mgAngleLimit(this.flw_ahd[0] + chr_ang[1])
        );
        camera.SetHeight(this.flw_ahd[1]);
        camera.SetDistance(this.flw_ahd[2]);
        camera.FollowOn();
    }

    /// <summary>
    /// Runs after CameraFollowStep, so positions from tracked nodes are passed to SetPos/SetRef
    /// after the follow settings; they are converted with Conversion.ToDQ8Pos first.
    /// </summary>
    public void CameraMotionStep() {
        CCamera camera = btl_script2.NowInfo.camera;

		if (this.pos_frm) {
            Vector3 mpos = Conversion.ToDQ8Pos(this.pos_frm.transform.position);
            camera.SetPos(mpos);
        }

		if (this.ref_frm) {
            Vector3 mpos = Conversion.ToDQ8Pos(this.ref_frm.transform.position);
            camera.SetRef(mpos);
        }
    }

    /// <summary>
    /// Tracks the Unity node of the frame; null stops tracking the position.
    /// </summary>
    public void SetPosFrame(mgCFrame frm) {
		if (frm != null) {
			pos_frm.transform = frm.unityNode;
		} else {
			pos_frm.transform = null;
		}
    }

	public void SetPosNode(Transform t)
	{
		pos_frm.transform = t;
	}

    public void SetRefFrame(mgCFrame frm) {
		if (frm != null) {
			ref_frm.transform = frm.unityNode;
		} else {
			ref_frm.transform = null;
		}
    }

	public void SetRefNode(Transform t)
	{
		ref_frm.transform = t;
	}

    public void SetMotCameraFrame(mgCFrame frm) {
        this.motcam_frm = frm;
    }

    /* 画角の保持 */
    public void SetMotCameraFov(float fov) {
        this.motcam_fov = fov;
    }

    public float GetRecoverFov() {
        Debug.AssertMsg(false, "未使用との予測が外れた！？");
        return(0);
    }

    /* 代理フレームを解除し、FOVを初期値に戻す */
    public void ResetCameraFrame(mgCCamera cam) {
        SetPosFrame(null);
        SetRefFrame(null);
        if (this.motcam_frm) {
		    cam.SetFov(btl_script2.GetBtlProjection());
		    mgCDrawManager mgdraw = mglib.mgGetDrawManager();
		    mgdraw.SetProjMatrixFov(cam.GetFovRad());
        }
        SetMotCameraFrame(null);
        SetMotCameraFov(0.0f);
    }

    /* モーションの開始リクエスト */
    public void RequestBaseMotion(int scene_id) {
        this.req_base_id[this.req_base_num] = scene_id;
        this.req_base_num++;
    }

    /* リクエストをスタート */
    public void StartBaseMotion(dqCScene scene) {
        BTL_CHARA_INFO chr_info = null;
        CCharacter2 chr = null;
        for (int set1 = 0; set1 < this.req_base_num; set1++) {
            if ((chr_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(this.req_base_id[set1])) == null) {
                continue;
            }
            if ((chr = scene.GetCharacter(this.req_base_id[set1])) == null) {
                continue;
            }
            Vector3 pos;
            /* 現在位置は退避位置を設定 */
            chr_info.GetBasePosAtk(out pos);
            chr.SetPosition(pos);

            btl_ext_func.SetBaseMotion(scene, this.req_base_id[set1], MTN.NO_INT);
            btl_ext_func.BattleCharaMotionStep(scene, this.req_base_id[set1], 1.0f);

            chr.TexAnimeOff("おどかす");
            chr.TexAnimeOff("口開け");
            chr.TexAnimeOff("目開け");
            chr.TexAnimeOff("目閉じ");
        }

        this.req_base_num = 0;
    }

    /* リセット回転リクエスト */
    public void RequestBaseRotation(int scene_id) {
        this.req_reset_rot_id[this.req_reset_rot_num] = scene_id;
        this.req_reset_rot_num++;
    }

    /// <summary>
    /// Friendly characters face field_angle and all others face the opposite way; for example, with
    /// field_angle 0, an enemy gets π after mgAngleLimit.
    /// </summary>
    public void StartBaseRotation(dqCScene scene) {
        BTL_CHARA_INFO chr_info = null;
        CCharacter2 chr = null;
        for (int set1 = 0; set1 < this.req_reset_rot_num; set1++) {
            if ((chr_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(this.req_reset_rot_id[set1])) == null) {
                continue;
            }
            if ((chr = scene.GetCharacter(this.req_reset_rot_id[set1])) == null) {
                continue;
            }
            Vector3 rot = Vector3.zero;
            if (chr_info.IsSide() == BTL_SIDE_IDX.BTL_SIDE_FRIEND) {
                rot.y = dq_battle.btlMainInfo.field_angle;
            } else {
                rot.y = mg_calc.mgAngleLimit(Mathf.PI + dq_battle.btlMainInfo.field_angle);
            }
            chr.SetRotation(rot);
        }

        this.req_reset_rot_num = 0;
    }

    /// <summary>
    /// Makes the next InitCameraMotion call BtlMess.StepNext(1) once.
    /// </summary>
    public void RequestMessStep() {
        this.mess_step_flg = true;
    }

    /// <summary>
    /// FinishScript already calls Initialize, so this repeats the same field resets after the
    /// program has been deleted.
    /// </summary>
    public void Reset() {
        FinishScript();
        this.flw_chr = -1;
        this.fix_chr = -1;
        this.pos_frm.transform = null;
        this.ref_frm.transform = null;
        this.cut_no = 0;
        this.motcam_frm = null;
        this.motcam_fov = 0.0f;
    }

    /// <summary>
    /// Stays set until it is changed, and affects every later RunScript with a scene.
    /// </summary>
    public void SetAutoReadCheck(bool f) {
	    this.loadreset_check = f;
    }

    /// <summary>
    /// One-shot: the next InitCameraMotion restores the battle projection and then clears the flag.
    /// </summary>
    public void SetDefaultProjection() {
	    this.reset_def_projection = true;
    }
}
