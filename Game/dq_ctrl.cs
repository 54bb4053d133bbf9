/*
 * Runs the player character's field control each frame: it turns stick input into a
 * camera-relative velocity, moves the character through collision with slip, fall and slope
 * handling, and then acts on whatever the navigation window has picked (talk, events, ladders,
 * pushing, lifting and throwing objects, ship landing). dqMainCtrl is the main coroutine; it ends
 * early and hands the frame to a special mode when one is active, and NormalCharaIF does the walk,
 * turn, motion and hand-object stages for it. dqMainCtrlCamera, MoveCameraAssist and dqMainCtrlSub
 * do the camera and hanging-bridge work after it. All state is static and shared between frames:
 * view mode, the chrsts_* hand-object stage, the auto-rotation target, collision-hit counters, the
 * navi_use codes in cNaviWin and up to 16 torch records attached to characters. dqMainControlInit
 * puts this state back to plain walking.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Everything is static, so one controlled character is handled at a time and every caller shares
/// the same fields.
/// </summary>
public static class dq_ctrl
{
    /// <summary>
    /// Resets control to plain walking. It clears the collision counters, view angles, fall, slip,
    /// ladder, push and hand-object state, auto rotation and the ship landing prompt, and clears
    /// DRAW_OFF on the control character so it is drawn again. Call it before control starts so
    /// that no mode carries over into the first dqMainCtrl frame.
    /// </summary>
    public static void dqMainControlInit(dqCScene scene)
    {
        colhit_count = 0;
        colhit_continue = 0;
        MainViewMode = MAINVIEW.MAINVIEW_WALK;
        OwnViewInfo.viewAngleH = 0f;
        OwnViewInfo.viewAngleV = 0f;
        move_chara = false;
        // Turns off the camera that follows a thrown object, so the camera goes back to following
        // the character.
        BrokenObjCameraOff();
        dq_ctrl_ext.InitFallControl();
        handobj_automode = false;
        dq_ctrl_ext.chara_slip_down = 0;
        mg_calc.mgZeroVector(out dq_ctrl_ext.chara_slip_vec);
        // Clears the same DRAW_OFF status that ResetViewMode clears when first-person view ends.
        scene.ResetStatus(SCNID.CHARA, scene.GetControlCharaID(), SCN_ST.DRAW_OFF);
        CharaAngleTarget = 0f;
        DqCharaAutoRotOFF();
        CharaCameraAngleSub = 0f;
        dq_ctrl_ext.EndLadder(scene);
        ResetCharaIF();
        dq_ctrl_ext.InitPushCtrl(null, Vector3.zero, null);
        ride_obj.RideObjAutoOffInit(scene, false);
        ship_ctrl2.ExitShipLandingYesNo_2(scene);
    }

    /// <summary>
    /// One frame of character control, written as a coroutine. Only the ship landing prompt yields
    /// frames; every other path ends with yield break, so the caller must keep calling MoveNext
    /// each frame. The order is: collision-counter upkeep, special-mode dispatch, input to
    /// velocity, per-view handling, the collision move, ground and fall handling, committing
    /// position and velocity, and last the navigation, event and ladder selection.
    /// </summary>
    public static IEnumerator dqMainCtrl(dqCScene scene, CPadControl pad)
    {
        // colhit_count adds up frames spent moving while collision blocked the move;
        // colhit_continue marks that the previous frame hit something. Without that mark the count
        // starts over, and the mark is cleared at once so this frame must set it again. With a
        // door in reach and more than 20 counted frames, walking into the door acts like pressing
        // the talk button.
        if (colhit_continue == 0)
        {
            colhit_count = 0;
        }
        colhit_continue = 0;
        // Unity objects overload the bool test, so a destroyed scene or pad also ends the frame
        // here.
        if (!scene || !pad)
        {
            yield break;
        }
        mgCDrawManager dman = mglib.mgGetDrawManager();
        CCharacter2 chara = scene.GetControlChara();
        CCameraControl camera = scene.GetActiveCamera();
        if (!chara || !camera)
        {
            yield break;
        }
        // Velocity from input alone, kept for the navigation update before view mode and collision
        // change chara_velo; on the party-talk path it stays zero.
        Vector3 input_chara_velo = Vector3.zero;
        if (main_ctrl_info.CheckCtrlCancel())
        {
            yield break;
        }
        // Each special mode takes the whole frame and the walk logic is skipped. They are checked
        // in this order, so ladder wins over push, push over throw, and throw over the ship
        // prompt.
        if (dq_ctrl_ext.CheckLadderMode())
        {
            dq_ctrl_ext.LadderControl(scene, pad);
            yield break;
        }
        if (dq_ctrl_ext.IsPushControl())
        {
            dq_ctrl_ext.PushCtrlLoop(scene, pad);
            yield break;
        }
        if (dq_ctrl_ext.IsThrowControl())
        {
            dq_ctrl_ext.ThrowCtrlLoop(scene, pad);
            yield break;
        }
        if (ship_ctrl2.IsShipLandingYesNo_2())
        {
            // The prompt's coroutine is stepped to the end, one frame per step, and its result is
            // then read from a static field. Any non-zero result closes the prompt. Every result,
            // including 0, ends this frame with no more work.
            IEnumerator ie3_LoopShipLandingYesNo_ret_2 = ship_ctrl2.LoopShipLandingYesNo_2(scene);
            while (ie3_LoopShipLandingYesNo_ret_2.MoveNext())
            {
                yield return null;
            }
            int LoopShipLandingYesNo_ret_2 = ship_ctrl2.LoopShipLandingYesNo_2_ret;
            if (LoopShipLandingYesNo_ret_2 != 0)
            {
                ship_ctrl2.ExitShipLandingYesNo_2(scene);
                if (LoopShipLandingYesNo_ret_2 == 1)
                {
                    yield break;
                }
                if (LoopShipLandingYesNo_ret_2 == 2)
                {
                    yield break;
                }
            }
            yield break;
        }
        if (ScriptFunc.IsPartyTalkMode())
        {
            // During party talk the character only stands, and only the talk navigation runs, with
            // zero input velocity; a non-zero status closes the navigation window.
            chara.SetMotion("立ち", MTN.PLAY);
            Vector3 xptfc_check_pos = chara.GetPosition();
            int xnavi_stat = cNaviWin.UpdatePartyTalk(scene, xptfc_check_pos, input_chara_velo, null, 0, 0);
            if (xnavi_stat != 0)
            {
                cNaviWin.CloseNaviWindow(true);
            }
            yield break;
        }
        // A false return from the automatic-dismount loop suspends control for this frame.
        if (!ride_obj.RideObjAutoOffLoop(scene))
        {
            yield break;
        }
        // Button 31 while riding starts the automatic dismount instead of moving.
        if (ride_obj.IsRideMode() && pad.Btn(31))
        {
            ride_obj.RideObjAutoOffInit(scene, true);
            yield break;
        }
        Vector3 chara_pos = chara.GetPosition();
        Vector3 chara_rot = chara.GetRotation();
        Vector3 chara_velo = chara.GetVelo();
        Vector3 old_chara_velo = chara_velo;
        // The draw manager's rate is cut to an integer before it scales movement and gravity.
        float FrameRate = ((int)dman.GetFrameRate60());
        float angle = camera.GetAngleY();
        float fx;
        float fy;
        // fx and fy are the two stick axes, rotated by the camera's Y angle further down.
        dq_ctrl_ext.GetCtrlInputVolume(out fx, out fy, mloop.DebugInfo.CameraDebug == 2 || scene.col_filter_dbgmode_flag);
        if (fx != 0f || fy != 0f)
        {
            // While input is held, move_time grows by the frame delta and is capped at 12 fixed
            // frames' worth, 0.4 s at 30 fps. InputVolumeRestriction reads move_time to widen the
            // allowed stick length over that span.
            InputVolumeRestriction(ref fx, ref fy);
            float SHIFT_MOVE_FRAME_F = 12f / App.FixedFrameRate;
            move_time += GameDeltaFrame.GetDeltaTime();
            if (move_time > SHIFT_MOVE_FRAME_F)
            {
                move_time = SHIFT_MOVE_FRAME_F;
            }
            camera.SetUserStop(false);
            camera.StepOffsetOfs(0.040000003f, 0.875f);
        }
        else
        {
            // Letting go of the stick restarts the ramp, so the next press again starts with a
            // short span of zero input.
            move_frame = 0;
            move_time = 0f;
        }
        // The thrown-object camera ends on any stick input, or once the object is more than 4
        // units below the character.
        if (IsBrokenObjCamera())
        {
            Vector3 wsk_pos;
            dq_main.DqTrowObjMan.GetActiveThrowObjPos(out wsk_pos);
            if (fx != 0f || fy != 0f || wsk_pos.y < chara_pos.y - 4f)
            {
                BrokenObjCameraOff();
            }
        }
        if (ScriptFunc.IsPartyTalkMode())
        {
            fy = (fx = 0f);
            no_input_time = 0;
        }
        // Holding a torch or riding keeps the idle counter at zero, so the idle motion that starts
        // after 180 still frames never begins.
        if (HaveTorch() || ride_obj.IsRideMode())
        {
            no_input_time = 0;
        }
        Vector2 pad_l = new Vector2(fx, fy);
        // Rotates the stick into world x/z by the camera yaw. At angle 0, fx maps to x and fy to
        // z. At angle π/2, fy = 1 gives px = 1 and py = 0. The result is then scaled by 5 ×
        // FrameRate × the motion-speed rate.
        float px = fx * Conversion.cosf(angle) + fy * Conversion.sinf(angle);
        float py = -fx * Conversion.sinf(angle) + fy * Conversion.cosf(angle);
        px *= (5f * FrameRate * GameDeltaFrame.MOTSPEED_ADJUSTRATE(1f));
        py *= (5f * FrameRate * GameDeltaFrame.MOTSPEED_ADJUSTRATE(1f));
        // In menu mode 1 the stick moves nothing.
        if (dq_main.IsMenuMode(1))
        {
            px = 0f;
            py = 0f;
        }
        // Horizontal velocity is replaced each frame, but gravity adds up on y. Its step uses the
        // square of the motion-speed rate because it is an acceleration applied per frame.
        chara_velo.x = px;
        chara_velo.y -= (0.6f * FrameRate * GameDeltaFrame.MOTSPEED_ADJUSTRATE(1f) * GameDeltaFrame.MOTSPEED_ADJUSTRATE(1f));
        chara_velo.z = py;
        input_chara_velo = chara_velo;
        int camera_debug = mloop.DebugInfo.CameraDebug;
        // Views other than walk lose horizontal input here; walk and X04 recompute velocity in
        // NormalCharaIF just below.
        if (MainViewMode != MAINVIEW.MAINVIEW_WALK)
        {
            chara_velo.x = 0f;
            chara_velo.z = 0f;
        }
        // NormalCharaIF sets this to stick length × turn rate while walking. A value under 0.6,
        // with the walk motion playing unchanged, picks slip motion id 0 further on.
        _slip_check_density = 0f;
        if (MainViewMode == MAINVIEW.MAINVIEW_WALK || MainViewMode == MAINVIEW.MAINVIEW_X04)
        {
            // NormalCharaIF reads velocity back from the character, so the px/py values set above
            // are overwritten in these two views.
            NormalCharaIF(scene, ref chara_velo, pad_l);
            if (IsHandObjAutoMode())
            {
                mg_calc.mgZeroVector(out chara_velo);
            }
            // slip_flag is still the value from the previous frame, set when the slip hit check
            // returned 2. It forces the stand motion so the character does not walk in place
            // against the slope.
            if (slip_flag)
            {
                chara.ExchgStep(0, 1f, 0);
                if (chrsts_mos == HAND_OBJMODE.HAND_OBJMODE_NONE)
                {
                    chara.SetMotion(GetStandMotion(scene), MTN.PLAY);
                }
                if (chrsts_mos == HAND_OBJMODE.HAND_OBJMODE_HAVING)
                {
                    chara.SetMotion("持ち上げ立ち", MTN.PLAY);
                }
            }
            // Auto rotation works only while standing still. Each frame the yaw is interpolated
            // toward CharaAngleTarget with a stepping motion. The match test uses the yaw read
            // before this frame's step, and a match within 0.01 turns auto rotation off.
            if (chara_velo.x == 0f && chara_velo.z == 0f && IsDqCharaAutoRot())
            {
                if (!dq_ctrl_ext.IsNowFall())
                {
                    Vector3 target_rot = chara.GetRotation();
                    target_rot[1] = mg_calc.mgAngleInterpolate(target_rot[1], CharaAngleTarget, 4f, 1);
                    CtrlRotnext_angle = target_rot[1];
                    if (mg_calc.mgAngleCmp(chara_rot[1], CharaAngleTarget, 0.01f) == 0)
                    {
                        DqCharaAutoRotOFF();
                    }
                    else
                    {
                        // While holding something, the stepping motion is set only in the HAVING
                        // stage, so lift and throw motions are not cut off.
                        if (!IsTaruHold())
                        {
                            chara.SetMotion(GetSteppingMotion(scene), MTN.PLAY);
                        }
                        else if (chrsts_mos == HAND_OBJMODE.HAND_OBJMODE_HAVING)
                        {
                            chara.SetMotion(GetSteppingMotion(scene), MTN.PLAY);
                        }
                        ride_obj.SetRideObjectMotion(scene, GetSteppingMotion(scene));
                    }
                    chara.SetRotation(target_rot);
                }
            }
            else
            {
                DqCharaAutoRotOFF();
            }
        }
        else if (MainViewMode == MAINVIEW.MAINVIEW_TOPO)
        {
            // topo_ctrl moves the character in topo view. Its slope offset is added to Y before
            // collision and taken off again after the move.
            topo_ctrl.TopoCtrl(scene, ref chara_velo, pad_l);
            chara_pos.y += topo_ctrl.GetTopoSlopeY();
        }
        // The move info left by the last check decides the falling state. It is then copied into
        // g_MoveInfo_his and cleared, so this frame's check starts empty while the history keeps
        // last frame's ground.
        MoveCheckInfo fpolyinfo = dq_main.GetCtrlMoveInfo();
        if (fpolyinfo.foot)
        {
            main_ctrl_info.fall_counter = 0;
            main_ctrl_info.now_falling = false;
        }
        else
        {
            main_ctrl_info.now_falling = true;
        }
        main_ctrl_info.g_MoveInfo_his.CopyFrom(fpolyinfo);
        fpolyinfo.Initialize();
        if (ScriptFunc.IsPartyTalkMode())
        {
            yield break;
        }
        mgCMemory work_mem = scene.GetWorkMemory();
        COL_SELECT colselect = COL_SELECT.CHARA;
        UNITY_COL_FLAG colflag = 0;
        bool on_tarapflag = false;
        // With bit 65536 set in the main draw info, the move runs with no collision at all.
        if (dq_main.GetMainDrawInfo().CheckBit(65536))
        {
            colselect = COL_SELECT.NONE;
        }
        else
        {
            // Collision covers map, scene characters, party-talk members, trees, the placed ship
            // and treasures.
            colflag |= UNITY_COL_FLAG.Map;
            CMap[] pMap_table = new CMap[28];
            int map_num = scene.GetActiveMap(pMap_table, 28);
            colflag |= UNITY_COL_FLAG.Map;
            colflag |= UNITY_COL_FLAG.SceneCharaAll;
            colflag |= UNITY_COL_FLAG.PartyTalk;
            colflag |= UNITY_COL_FLAG.Tree;
            colflag |= UNITY_COL_FLAG.PlaceShip;
            colflag |= UNITY_COL_FLAG.Treasure;
            // Last frame's ground decides on_tarapflag, which goes into every move check below.
            if (main_ctrl_info.g_MoveInfo_his.IsOnTarap())
            {
                on_tarapflag = true;
            }
            // Slip control runs only when not riding. Motion id 0 is chosen for a slow walk whose
            // motion is not changing; id 1 otherwise. Below 30 fixed fps it runs twice, matching
            // the two half-steps of the move check below.
            if (!ride_obj.IsRideMode())
            {
                int _mot_id = 1;
                string name = chara.GetNowMotionName();
                CMotionControl.MotionKeyInfo pinfo;
                chara.GetMotionManager().GetNowMotion(0, out pinfo);
                if (_slip_check_density < 0.6f && name != null && Conversion.strcmp(name, GetWalkMotion(scene)) == 0 && !pinfo.change_flag)
                {
                    _mot_id = 0;
                }
                int loop_cnt = 1;
                if (App.FixedFrameRate < 30f)
                {
                    loop_cnt = 2;
                }
                int loop_i = 0;
                while (loop_i < loop_cnt)
                {
                    dq_ctrl_ext.dqSlipCtrl(main_ctrl_info.g_MoveInfo_his.fpoly.attr.atari, main_ctrl_info.GetSlipInfo(), ref chara_velo, _mot_id);
                    loop_i++;
                }
            }
        }
        // Bridge slot 0 loses its swing each frame; the bridge branch below sets it again from
        // footsteps and speed.
        BRIDGEINFO p_Bridge = hanging_bridge.g_hb_bridgeInfo[0];
        p_Bridge.swing = false;
        p_Bridge.swing_amp = 0f;
        // Cleared before this frame's slip hit check sets it again.
        slip_flag = false;
        COLATR_CHARA_PASS movechek_pass_attr = COLATR_CHARA_PASS.CTRLCHR;
        bool hit_once = false;
        Vector3 new_pos = chara_pos;
        // Sets collision sizes for a normal move: width 10, width check height 4, and wall_slope =
        // cos 60° = 0.5, so floors whose normal y is below 0.5 count as walls. Topo view uses a
        // slimmer body and cos 70° ≈ 0.342; the high-speed flag uses cos 80° ≈ 0.174.
        if (!dq_ctrl_ext.IsBridgeExecuting())
        {
            fpolyinfo.width = 10f;
            fpolyinfo.wall_slope = Conversion.cosf(1.0471976f);
            fpolyinfo.width_chk_height = 4f;
            if (MainViewMode == MAINVIEW.MAINVIEW_TOPO)
            {
                fpolyinfo.width = 2f;
                fpolyinfo.check_width = 1f;
                fpolyinfo.half_tall = 5f;
                fpolyinfo.tall = 17f;
                fpolyinfo.wall_slope = Conversion.cosf(1.2217305f);
                fpolyinfo.ground_gap = 0.5f;
            }
            sceVu0FVECTOR old_velo = chara_velo;
            if (DebugDefs.PC_MOVE_HIGHSPEED)
            {
                fpolyinfo.wall_slope = Conversion.cosf(1.3962634f);
                fpolyinfo.width_chk_height = 9f;
            }
            // Riding runs two chained checks, each starting where the last ended. chara_velo
            // passes between them by ref, so the second check moves by what collision left of the
            // first. The sum of both becomes the frame's velocity: 2v if collision leaves v alone.
            // Below 30 fps there are four checks at 0.43 v, 1.72 v in total.
            if (ride_obj.IsRideMode())
            {
                int loop_cnt = 2;
                if (App.FixedFrameRate < 30f)
                {
                    loop_cnt *= 2;
                    chara_velo *= 0.43f;
                }
                Vector3 move_velo = new Vector3(0f, 0f, 0f);
                Vector3 work_chara_pos = chara_pos;
                int loop_i = 0;
                while (loop_i < loop_cnt)
                {
                    move.UnityMoveCheck(colselect, colflag, work_chara_pos, ref chara_velo, out new_pos, ref fpolyinfo, movechek_pass_attr, on_tarapflag, true);
                    work_chara_pos = new_pos;
                    move_velo += chara_velo;
                    loop_i++;
                }
                chara_velo = move_velo;
            }
            else
            {
                // Walking splits the step in two below 30 fps, and each half starts from the same
                // half velocity. Example: v = (4,0,2) gives two checks with (2,0,1); with no hits
                // they add back to (4,0,2). hit_once records whether any check hit.
                int loop_cnt = 1;
                Vector3 work_chara_velo = chara_velo;
                if (App.FixedFrameRate < 30f)
                {
                    loop_cnt *= 2;
                    work_chara_velo *= 0.5f;
                }
                Vector3 move_velo = new Vector3(0f, 0f, 0f);
                Vector3 work_chara_pos = chara_pos;
                int loop_i = 0;
                while (loop_i < loop_cnt)
                {
                    chara_velo = work_chara_velo;
                    if (move.UnityMoveCheck(colselect, colflag, work_chara_pos, ref chara_velo, out new_pos, ref fpolyinfo, movechek_pass_attr, on_tarapflag, true))
                    {
                        hit_once = true;
                    }
                    work_chara_pos = new_pos;
                    move_velo += chara_velo;
                    loop_i++;
                }
                chara_velo = move_velo;
            }
            if (MainViewMode == MAINVIEW.MAINVIEW_TOPO)
            {
                topo_ctrl.TopoMoveCheck(fpolyinfo);
                new_pos.y -= topo_ctrl.GetTopoSlopeY();
            }
            // A return of 2 means the character stands against a slip polygon: slip_flag is set
            // and horizontal motion stops.
            if (dq_move.UnityMoveCheckSlipHitPoly(colselect, colflag, ref new_pos, chara_pos, chara_velo, fpolyinfo.width, on_tarapflag) == 2)
            {
                slip_flag = true;
                chara_velo.x = 0f;
                chara_velo.z = 0f;
            }
            // When the character or the party NPC stands on a SHAKE_BRIDGE polygon, the bridge
            // logic starts.
            if ((fpolyinfo.foot && fpolyinfo.fpoly.attr.atari == COLATR_CHARA_ATARI.SHAKE_BRIDGE) || (npcload.npcMoveInfo.foot && npcload.npcMoveInfo.fpoly.attr.atari == COLATR_CHARA_ATARI.SHAKE_BRIDGE))
            {
                dq_ctrl_ext.DqCtrlBridgeSetUp(scene);
            }
        }
        else
        {
            // Same split move as walking, then bridge sway: on footsteps, a speed above 3 swings
            // with amplitude 0.5 and anything slower gives 0.2 without swing. Standing on a
            // non-bridge polygon while the bridge status is 0 ends bridge mode.
            int loop_cnt = 1;
            Vector3 work_chara_velo = chara_velo;
            if (App.FixedFrameRate < 30f)
            {
                loop_cnt *= 2;
                work_chara_velo *= 0.5f;
            }
            Vector3 move_velo = new Vector3(0f, 0f, 0f);
            Vector3 work_chara_pos = chara_pos;
            int loop_i = 0;
            while (loop_i < loop_cnt)
            {
                chara_velo = work_chara_velo;
                if (move.UnityMoveCheck(colselect, colflag, work_chara_pos, ref chara_velo, out new_pos, ref fpolyinfo, movechek_pass_attr, on_tarapflag, true))
                {
                    hit_once = true;
                }
                work_chara_pos = new_pos;
                move_velo += chara_velo;
                loop_i++;
            }
            chara_velo = move_velo;
            if (chara.CheckFootEffect() != -1)
            {
                if (3f < mg_calc.mgDistVector(chara_velo))
                {
                    p_Bridge.swing = true;
                    p_Bridge.swing_amp = 0.5f;
                }
                else
                {
                    p_Bridge.swing = false;
                    p_Bridge.swing_amp = 0.2f;
                }
            }
            if (fpolyinfo.foot && fpolyinfo.fpoly.attr.atari != COLATR_CHARA_ATARI.SHAKE_BRIDGE && dq_main.h_bridge.GetStatus() == 0)
            {
                dq_ctrl_ext.DqCtrlBridgeEnd();
            }
        }
        // Re-reads polygon attributes along the move from the old to the new position into
        // fpolyinfo.
        dq_move.Unity_dqGetCPolyAttr(colselect, colflag, ref fpolyinfo, chara_pos, new_pos, 34f);
        // On tarap ground, water is ignored.
        if (main_ctrl_info.g_MoveInfo_his.IsOnTarap() || fpolyinfo.IsOnTarap())
        {
            fpolyinfo.water = false;
        }
        if (fpolyinfo.foot)
        {
            // On the ground, downward velocity is cleared so gravity cannot build up while
            // standing.
            if (chara_velo.y <= 0f)
            {
                chara_velo.y = 0f;
            }
            if (CheckSlope(fpolyinfo.fpoly, chara_pos, ref new_pos, ref chara_velo))
            {
            }
            // Fall type 1 landing on a floor flatter than wall_slope ends in the fall-landing
            // motion with fall flag 2. On a steeper floor the character is nudged 0.4 along its
            // facing instead.
            if (dq_ctrl_ext.IsNowFallType() == 1)
            {
                Vector3 normal = fpolyinfo.fpoly.normal;
                if (fpolyinfo.wall_slope <= normal.y)
                {
                    dq_ctrl_ext.chara_fall_flg = 2;
                    chara.SetMotion("落ち", MTN.NO_LOOP | MTN.NO_INT);
                }
                else
                {
                    Vector3 offset_v = GetRotVector(chara_rot.y, 0.39999998f);
                    mg_calc.mgVu0AddVector(out new_pos, new_pos, offset_v);
                }
            }
            // Foot sound comes from the map polygon, or from topo_ctrl in topo control; the same
            // id drives the ride object's foot effect.
            var attr = dq_move.GetFootSoundID(scene.GetMainMap(), fpolyinfo.fpoly);
            if (dq_main.GetMainCtrlMode() == CM.CM_TOPO)
            {
                attr = topo_ctrl.GetTopoFootSeNo(chara);
            }
            chara.SetFootSeNo((int)attr);
            ride_obj.SetFootEffectRideObject(scene, (int)attr);
        }
        else if (dq_ctrl_ext.IsNowFallType() < 1)
        {
            // Airborne and not already falling: the fall check runs only in walk view and never in
            // hand-object auto mode or while riding.
            bool chk_fall = false;
            if (DqIsWalkMode())
            {
                chk_fall = true;
            }
            if (IsHandObjAutoMode())
            {
                chk_fall = false;
            }
            if (ride_obj.IsRideMode())
            {
                chk_fall = false;
            }
            if (chk_fall && dq_ctrl_ext.CheckFallCharacter(scene, chara, chara_pos, new_pos, chara_velo))
            {
                if (IsTaruHold())
                {
                    // Subtracting the velocity twice undoes this frame's move and steps back once
                    // more, away from the edge. Example: z 100 moving +3 to 103 ends at 97. Auto
                    // mode then takes over instead of a fall.
                    mg_calc.mgVu0SubVector(out new_pos, new_pos, chara_velo);
                    mg_calc.mgVu0SubVector(out new_pos, new_pos, chara_velo);
                    handobj_automode = true;
                }
                else
                {
                    dq_ctrl_ext.BootFallAction(scene, chara);
                }
            }
        }
        // Falling speed is capped at 10 units per frame, scaled by the motion-speed rate.
        chara_velo.y = Mathf.Max(chara_velo.y, -10f * GameDeltaFrame.MOTSPEED_ADJUSTRATE(1f));
        // Below y = -2000 the character is put back at y = 1400 with x and z kept.
        if (new_pos.y < -2000f)
        {
            new_pos.y = 1400f;
        }
        chara_pos = new_pos;
        chara.SetVelo(chara_velo);
        chara.SetPosition(chara_pos);
        // The step's length goes to the record's distance walked and to a brew in the pot.
        float walk_hosuu = calc_walk_hosuu(0f, chara_velo);
        dq_main.SaveData.BattleData.Step(walk_hosuu);
        dq_main.SaveData.RenkinData.StepRenkin(walk_hosuu);
        // Carried into the next frame so colhit_count keeps running while the player pushes into
        // something.
        if (hit_once)
        {
            colhit_continue = 1;
        }
        // Only grounded positions go to the move recorder.
        if (fpolyinfo.foot)
        {
            dq_main.MoveRecorder.SetStackPos(chara_pos);
        }
        main_ctrl_info.CheckEncTile(scene, chara_pos);
        // Camera distance control on SP_CAMERA polygons runs only when the scene's default fov is
        // unnamed, "normal" or "normal_h".
        int sp_camera_dbg = 1;
        string fov_name = dq_main.GetDefaultFovName(dq_main.GetActiveScene());
        if (fov_name != null && fov_name != "normal" && fov_name != "normal_h")
        {
            sp_camera_dbg = 0;
        }
        if (fpolyinfo.foot && sp_camera_dbg != 0)
        {
            bool sp = (fpolyinfo.fpoly.attr.pass & COLATR_CHARA_PASS.SP_CAMERA) != 0;
            camera.ActiveDistControl(sp);
        }
        dq_ctrl_ext.dqMoveEffect(scene, chara, fpolyinfo);
        bool snow_enable = true;
        COLATR_CHARA_PASS foot_Attr = main_ctrl_info.GetFootPoly().attr.pass;
        // Snow is off on a foot polygon with the RULA_HEAD pass bit, unless the pass value is
        // exactly this listed combination.
        if (foot_Attr != (COLATR_CHARA_PASS.CTRLCHRONLY | COLATR_CHARA_PASS.THROWOBJ | COLATR_CHARA_PASS.RULA_HEAD | COLATR_CHARA_PASS.FOOT_MIRROR | COLATR_CHARA_PASS.PUSHOBJ | COLATR_CHARA_PASS.NOT_RILEMITO | COLATR_CHARA_PASS.NOT_HORSE_SE | COLATR_CHARA_PASS.SP_CAMERA) && (foot_Attr & COLATR_CHARA_PASS.RULA_HEAD) != 0)
        {
            snow_enable = false;
        }
        dq_main.SnowEffect.SetAttrSwitch(snow_enable);
        // Auto mode ends once no thrown object is active, the system message is not in use and
        // nothing is held.
        if (IsHandObjAutoMode())
        {
            CMessage sysmes = scene.GetMessage(0);
            if (dq_main.DqTrowObjMan.Check() == 0 && !dq_mes.check_used_message(sysmes) && chrsts_mos == HAND_OBJMODE.HAND_OBJMODE_NONE)
            {
                handobj_automode = false;
            }
        }
        ride_obj.KillerPanterhCam(camera, chara_velo);
        Vector3 fc_check_pos = chara_pos;
        // Fills m_EventData with the event points in reach, nearest first, for the navigation
        // update below.
        GetFuncEvents(scene, fc_check_pos);
        CSceneEventData[] pEdata = m_EventData;
        int mode = 0;
        // The walk control runs: the navigation acts on what is in reach (a balloon over each; a tap on
        // one or the talk button picks).
        cNaviWin.navi_action = 1;
        if (cNaviWin.navi_action != 1)
        {
            cNaviWin.navi_talk = cNaviWin.Talk.None;
            yield break;
        }
        // navi_use codes as this file uses them: 1, 2 and 3 are lift picks from kinds TARU, TSUBO
        // and JYORO; +100 (101 to 103) once lifting is booted; +100 again (201 to 203) when a
        // throw is requested; 1001 asks for a push and 1002 marks a push that started; 2000 marks
        // a window closed under a system message. Here 101 and 102 go straight on to 201 and 202.
        if (cNaviWin.navi_use == 101 || cNaviWin.navi_use == 102)
        {
            cNaviWin.navi_use += 100;
            yield break;
        }
        // With an automatic event waiting, a held object is first sent to the throw stage and auto
        // mode is turned on. If auto mode is already on, control just waits.
        if (cNaviWin.auto_event != 0)
        {
            if (!handobj_automode)
            {
                if (100 < cNaviWin.navi_use && cNaviWin.navi_use < 200)
                {
                    cNaviWin.navi_use += 100;
                    if (cNaviWin.navi_use == 203)
                    {
                        UIDebug.Log("I throw JYORO_1");
                        FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.PadTouchOnHold);
                    }
                    handobj_automode = true;
                    Debug.Log("auto_event wait0");
                    yield break;
                }
            }
            else
            {
                yield break;
            }
        }
        // An open window is closed. Under an active system message, navi_use 2000 marks this one
        // update and is cleared right after it; otherwise the frame ends.
        if (cNaviWin.naviwinActStat > 0)
        {
            cNaviWin.CloseNaviWindow(false);
            if (dq_mes.IsSysMessageActive(scene))
            {
                if (cNaviWin.navi_use == 0)
                {
                    cNaviWin.navi_use = 2000;
                }
            }
            else
            {
                yield break;
            }
        }
        // chk_move is 1 while the on-screen pad is in use or the squared speed is above 0.1 (speed
        // about 0.316), and always 0 when the field GUI is turned off.
        int chk_move = (!DebugDefs.UI_FIELDNGUI_SCENE_OFF) ? ((FieldGUIManager.GUIPad.isOperating || chara_velo.sqrMagnitude > 0.1f) ? 1 : 0) : 0;
        int navi_stat = cNaviWin.Update(scene, fc_check_pos, input_chara_velo, pEdata, chk_move, cNaviWin.navi_use);
        if (cNaviWin.navi_use == 2000)
        {
            cNaviWin.navi_use = 0;
        }
        // The door-bump counter runs only while a door is in reach.
        if (cNaviWin.mDoorExist != 2)
        {
            colhit_count = 0;
            colhit_continue = 0;
        }
        // A talk request from the accompanied NPC sets mode 2. That matches none of the branches
        // below except the ship check, so only navi_talk carries the request.
        if (StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get() != null)
        {
            if (StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get().IsRequestTalkNPC())
            {
                mode = 2;
                cNaviWin.navi_talk = cNaviWin.Talk.AccompaniedNPC;
                StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get().ClearRequest();
            }
        }
        // Something was picked. For NPCs, statuses 1 and 2 mark the first move and reset the
        // village talk id. Talk (mode 1) then needs a first move and no movement this frame;
        // status 3 with talk plays the OK sound.
        if (navi_stat != 0)
        {
            sNaviInfo naviinfo;
            cNaviWin.GetNaviInfo(out naviinfo, cNaviWin.GetPressNum());
            mode = 1;
            if (naviinfo.kind == eNaviKind.NPC)
            {
                if (navi_stat == 1 || navi_stat == 2)
                {
                    cNaviWin.fst_move = 1;
                    cNaviWin.VillTalkId_jn = -1;
                }
                if (cNaviWin.fst_move > 0)
                {
                    if (chk_move == 0)
                    {
                        mode = 1;
                    }
                    else
                    {
                        mode = 0;
                    }
                }
                else
                {
                    mode = 0;
                }
                if (navi_stat == 3 && mode == 1)
                {
                    SystemSeCall.Play(SystemSeCall.SystemSeId.SY_OK);
                }
            }
            else if (naviinfo.kind == eNaviKind.TARU)
            {
                // A lift pick is taken only when nothing else is in use and throw control accepts
                // the part. navi_use 1, 2 or 3 then tells NormalCharaIF to boot the lift.
                mode = 0;
                if (cNaviWin.navi_use == 0)
                {
                    if (dq_ctrl_ext.InitThrowCtrl(scene, naviinfo.mparts))
                    {
                        cNaviWin.navi_use = 1;
                        cNaviWin.BalloonReset(false);
                    }
                }
            }
            else if (naviinfo.kind == eNaviKind.TSUBO)
            {
                mode = 0;
                if (cNaviWin.navi_use == 0)
                {
                    if (dq_ctrl_ext.InitThrowCtrl(scene, naviinfo.mparts))
                    {
                        cNaviWin.navi_use = 2;
                        cNaviWin.BalloonReset(false);
                    }
                }
            }
            else if (naviinfo.kind == eNaviKind.JYORO)
            {
                mode = 0;
                if (cNaviWin.navi_use == 0)
                {
                    if (dq_ctrl_ext.InitThrowCtrl(scene, naviinfo.mparts))
                    {
                        cNaviWin.navi_use = 3;
                        cNaviWin.BalloonReset(false);
                        UIDebug.Log("I wiil get JYORO");
                        // Kept for later; ResetTaruHold clears it when a held item is dropped.
                        naviInfo_buf = naviinfo;
                    }
                }
            }
            else if (naviinfo.kind == eNaviKind.PUSH)
            {
                // 1001 asks NormalCharaIF to start push control on the picked part.
                mode = 0;
                if (cNaviWin.navi_use == 0)
                {
                    cNaviWin.navi_use = 1001;
                    cNaviWin.BalloonReset(false);
                }
            }
            else if (naviinfo.kind == eNaviKind.JNAGE)
            {
                // JNAGE moves a held object (101 to 199) into the throw stage; 203 also brings
                // back the hidden pad GUI.
                mode = 0;
                if (100 < cNaviWin.navi_use && cNaviWin.navi_use < 200)
                {
                    cNaviWin.navi_use += 100;
                    cNaviWin.BalloonReset(false);
                    Debug.Log("eNaviKind.JNAGE:cNaviWin.navi_use=" + cNaviWin.navi_use);
                    if (cNaviWin.navi_use == 203)
                    {
                        UIDebug.Log("I throw JYORO_2");
                        FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.PadTouchOnHold);
                    }
                }
            }
            else if (naviinfo.kind == eNaviKind.TAKARA)
            {
                cNaviWin.BalloonReset(false);
            }
            else if (naviinfo.kind != eNaviKind.TOPOEXTRA)
            {
                cNaviWin.BalloonReset(true);
            }
            // With an action taken, the whole window closes and the pad touch GUI hides until a
            // later RestoreRequest (ResetTaruHold, or code 203); otherwise only the pressed entry
            // closes.
            if (cNaviWin.navi_use != 0)
            {
                cNaviWin.CloseNaviWindow(true);
                FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.PadTouchOnHold);
            }
            else
            {
                cNaviWin.CloseNaviWindow(cNaviWin.GetPressNum(), true);
            }
        }
        else if (cNaviWin.mDoorExist == 2 && colhit_count > 20)
        {
            // Walking into a door for more than 20 counted frames counts as a pick: mode 1 with
            // the OK sound.
            colhit_continue = 0;
            mode = 1;
            SystemSeCall.Play(SystemSeCall.SystemSeId.SY_OK);
        }
        if (mode == 1)
        {
            sNaviInfo naviinfo;
            cNaviWin.GetNaviInfo(out naviinfo, cNaviWin.GetPressNum());
            bool checkladder = false;
            if (naviinfo.obj_type == NAVI_TYPE.NT_EVENT && ((naviinfo.edata.param.type & EventTypeFlag.EV_LADDER_B) != 0 || (naviinfo.edata.param.type & EventTypeFlag.EV_LADDER_T) != 0))
            {
                if (ScriptFunc.IsPartyTalkMode() || IsTaruHold() || DqIsOwnViewMode())
                {
                    Debug.Log("はしごは今は使えない");
                    cNaviWin.CloseNaviWindow(false);
                    cNaviWin.auto_event = 0;
                    yield break;
                }
                checkladder = true;
            }
            if (ScriptFunc.IsPartyTalkMode())
            {
                Debug.Log("パーティ会話中は無理");
                yield break;
            }
            // Trying to act while holding switches on auto mode, and NormalCharaIF turns auto mode
            // with a held object into a throw.
            if (chrsts_hold || chrsts_mos != HAND_OBJMODE.HAND_OBJMODE_NONE)
            {
                if (!IsHandObjAutoMode())
                {
                    handobj_automode = true;
                }
                Debug.Log("たる持ち中は無理");
                yield break;
            }
            if (ride_obj.IsRideMode() && naviinfo.obj_type == NAVI_TYPE.NT_EVENT && 900 <= naviinfo.edata.param.no)
            {
                ride_obj.RideObjAutoOffInit(scene, true);
            }
            if (handobj_automode)
            {
                Debug.Log("自動モードが起動中は無理");
                yield break;
            }
            if (ride_obj.IsRideObjAutoOff())
            {
                Debug.Log("自動木ラパン卸は無理");
                yield break;
            }
            if (checkladder)
            {
                // EV_LADDER_B starts ladder mode 1 and EV_LADDER_T mode 2.
                if ((naviinfo.edata.param.type & EventTypeFlag.EV_LADDER_B) != 0)
                {
                    dq_ctrl_ext.InitLadder(1, scene, naviinfo.edata);
                }
                else if ((naviinfo.edata.param.type & EventTypeFlag.EV_LADDER_T) != 0)
                {
                    dq_ctrl_ext.InitLadder(2, scene, naviinfo.edata);
                }
                cNaviWin.CloseNaviWindow(false);
                cNaviWin.auto_event = 0;
            }
            else
            {
                int no = 0;
                // Non-event entries end here: an NPC gets a talk request if the character is
                // still, and anything else just closes the window.
                if (naviinfo.obj_type == NAVI_TYPE.NT_EVENT)
                {
                    no = naviinfo.edata.param.no;
                }
                else
                {
                    if (naviinfo.kind == eNaviKind.NPC)
                    {
                        if (chk_move == 0)
                        {
                            cNaviWin.navi_talk = cNaviWin.Talk.NPC;
                        }
                    }
                    else
                    {
                        cNaviWin.CloseNaviWindow(false);
                    }
                    yield break;
                }
                // Event 804 puts the torch out; 801 to 804 set character draw attribute 2.
                if (no == 804)
                {
                    SwitchTaimatsu(false, false);
                }
                switch (no)
                {
                    case 801:
                    case 802:
                    case 803:
                    case 804:
                        dq_mainchara.MainCharaDrawAttrSet(2, true);
                        break;
                }
                // Events not in ride_ok_event_no (700, 800, 805) force a dismount; the scan stops
                // at the -1 sentinel. Event 0 never dismounts. After a dismount starts, the event
                // number becomes 0, so the event does not boot this frame.
                bool ride_off = true;
                if (no == 0)
                {
                    ride_off = false;
                }
                int i = 0;
                while (ride_ok_event_no[i] > 0)
                {
                    if (no == ride_ok_event_no[i])
                    {
                        ride_off = false;
                        break;
                    }
                    i++;
                }
                if (ride_off && ride_obj.IsRideMode())
                {
                    ride_obj.RideObjAutoOffInit(scene, true);
                    no = 0;
                }
                // Boots the event as a type 1 task carrying the event data, then stops any auto
                // rotation so the character keeps its facing.
                if (no > 0)
                {
                    if (naviinfo.obj_type == NAVI_TYPE.NT_EVENT)
                    {
                        cNaviWin.CloseNaviWindow(true);
                        cNaviWin.auto_event = 0;
                        MAINCHECK_BOOTTASK mBtask = new MAINCHECK_BOOTTASK();
                        mBtask.type = 1;
                        mBtask.use_eventdata = true;
                        mBtask.main_val = naviinfo.edata.param.no;
                        mBtask.evdata = naviinfo.edata;
                        dq_main.EvBoot.SetBootTask(mBtask);
                        Debug.Log(string.Concat(new object[]
                        {
                            "event no=",
                            naviinfo.edata.param.no,
                            " :",
                            naviinfo.edata.GetFuncName(),
                            " :",
                            naviinfo.edata.param.funceventstr
                        }));
                        DqCharaAutoRotOFF();
                    }
                    else if (naviinfo.kind == eNaviKind.NPC)
                    {
                        if (chk_move == 0)
                        {
                            cNaviWin.navi_talk = cNaviWin.Talk.NPC;
                        }
                    }
                    else
                    {
                        cNaviWin.CloseNaviWindow(false);
                    }
                }
            }
        }
        else if (cNaviWin.auto_event > 0)
        {
            // Automatic event: riding dismounts first and waits for it to end. A held object goes
            // to the throw stage. Ladders start ladder mode; any other event boots now and clears
            // auto_event.
            if (ride_obj.IsRideMode())
            {
                if (!ride_obj.IsRideObjAutoOff())
                {
                    ride_obj.RideObjAutoOffInit(scene, true);
                }
                yield break;
            }
            if (100 < cNaviWin.navi_use && cNaviWin.navi_use < 200)
            {
                cNaviWin.navi_use += 100;
                if (cNaviWin.navi_use == 203)
                {
                    UIDebug.Log("I throw JYORO_3");
                    FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.PadTouchOnHold);
                }
                if (!handobj_automode)
                {
                    handobj_automode = true;
                }
                Debug.Log("auto_event wait1");
                yield break;
            }
            bool checkladder = false;
            if ((cNaviWin.mAutoEventData.param.type & EventTypeFlag.EV_LADDER_B) != 0 || (cNaviWin.mAutoEventData.param.type & EventTypeFlag.EV_LADDER_T) != 0)
            {
                if (ScriptFunc.IsPartyTalkMode() || IsTaruHold() || DqIsOwnViewMode())
                {
                    Debug.Log("はしごは今は使えない");
                    cNaviWin.CloseNaviWindow(false);
                    cNaviWin.auto_event = 0;
                    yield break;
                }
                checkladder = true;
            }
            if (checkladder)
            {
                if ((cNaviWin.mAutoEventData.param.type & EventTypeFlag.EV_LADDER_B) != 0)
                {
                    dq_ctrl_ext.InitLadder(1, scene, cNaviWin.mAutoEventData);
                }
                else if ((cNaviWin.mAutoEventData.param.type & EventTypeFlag.EV_LADDER_T) != 0)
                {
                    dq_ctrl_ext.InitLadder(2, scene, cNaviWin.mAutoEventData);
                }
                cNaviWin.CloseNaviWindow(false);
                cNaviWin.auto_event = 0;
                yield break;
            }
            else
            {
                cNaviWin.auto_event = 0;
                MAINCHECK_BOOTTASK mBtask = new MAINCHECK_BOOTTASK();
                mBtask.type = 1;
                mBtask.use_eventdata = true;
                mBtask.main_val = cNaviWin.mAutoEventData.param.no;
                mBtask.evdata = cNaviWin.mAutoEventData;
                dq_main.EvBoot.SetBootTask(mBtask);
                Debug.Log(string.Concat(new object[]
                {
                    "event no=",
                    cNaviWin.mAutoEventData.param.no,
                    " :",
                    cNaviWin.mAutoEventData.GetFuncName(),
                    " :",
                    cNaviWin.mAutoEventData.param.funceventstr
                }));
                DqCharaAutoRotOFF();
            }
        }
        else
        {
            // Nothing picked: a ship event in reach opens the landing prompt, which dqMainCtrl
            // then runs from the top of the next frame. While holding, auto mode is turned on and
            // the prompt waits.
            CFuncPoint Naviinfo_ship_map_fc = null;
            string ship_map_name;
            int ship_ev = field_sub.CheckShipEvent_2(scene, ref Naviinfo_ship_map_fc, out ship_map_name);
            if (ship_ev != 0)
            {
                if (IsTaruHold())
                {
                    handobj_automode = true;
                }
                if (handobj_automode)
                {
                    yield break;
                }
                ship_ctrl2.InitShipLandingYesNo_2(scene, Naviinfo_ship_map_fc, ship_map_name);
                yield break;
            }
        }
        // Adds this frame's delta frames to the blocked-move count while moving into collision;
        // standing still ends the run.
        if (chk_move == 1)
        {
            if (colhit_continue == 1)
            {
                int past_frame = GameDeltaFrame.GetDeltaFrame();
                colhit_count += past_frame;
            }
        }
        else
        {
            colhit_continue = 0;
        }
        yield break;

    }

    /// <summary>
    /// Per-frame camera control. Party talk gets its own camera. Nothing is done during ladders, in
    /// auto mode, or while the fall camera is in use. Walk view can switch to first person on
    /// request, and eye view steps or exits. Walk and menu loops then update CharaCameraAngleSub
    /// and run camera assist.
    /// </summary>
    public static void dqMainCtrlCamera(dqCScene scene, CPadControl pad)
    {
        if (!scene || !pad)
        {
            return;
        }
        int cameraDebug = mloop.DebugInfo.CameraDebug;
        CCameraControl active_Camera = scene.GetActiveCamera();
        CCharacter2 controlChara = scene.GetControlChara();
        if (!active_Camera || !controlChara)
        {
            return;
        }
        if (cameraDebug == 0 && ScriptFunc.IsPartyTalkMode())
        {
            partytalk.GetPartyTalkCameraPos(scene);
            return;
        }
        if (dq_ctrl_ext.CheckLadderMode())
        {
            return;
        }
        if (IsHandObjAutoMode())
        {
            return;
        }
        if (dq_ctrl_ext.IsNowFall() && dq_ctrl_ext.IsUsedFallCamera())
        {
            dq_ctrl_ext.CharaFallCamera(scene, active_Camera);
            return;
        }
        LM dq_gameloop = dq_main.MainLoopMode;
        if (MainViewMode == MAINVIEW.MAINVIEW_WALK)
        {
            if (!dq_main.IsMenuMode(0))
            {
                // unityControlEye is a one-shot request taken and cleared here. IsEnableOwnView
                // returns true in the states where the switch to first person is refused.
                bool unity_eye = false;
                if (camctrl.unityControlEye)
                {
                    unity_eye = true;
                }
                camctrl.unityControlEye = false;
                if (unity_eye && IsEnableOwnView())
                {
                    unity_eye = false;
                }
                if (unity_eye)
                {
                    MainViewMode = MAINVIEW.MAINVIEW_EYE;
                    // Enters first-person view: camera speed, eye camera setup, hidden field GUI,
                    // the flick tab and the upper camera control mode.
                    active_Camera.SetSpeed(6f, 2f);
                    InitEyeCamera(scene, active_Camera, controlChara);
                    FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.FirstPersonView);
                    FieldGUIManager.Get().ForceSetFlickTab();
                    FieldGUIManager.Get().ChangeUpperCameraControl(FieldCameraControl.ViewMode.FirstPersonView);
                    cNaviWin.CloseNaviWindow(false);
                }
            }
        }
        else if (MainViewMode == MAINVIEW.MAINVIEW_EYE)
        {
            // InitEyeCamera sets EyeViewRecoverWait to 15. Until it counts down to 0, an exit
            // request is taken from the queue but ignored.
            bool recover = true;
            if (EyeViewRecoverWait > 0)
            {
                recover = false;
                EyeViewRecoverWait -= 1;
            }
            bool end_view = false;
            if (camctrl.unityControlEye)
            {
                end_view = true;
            }
            camctrl.unityControlEye = false;
            if (recover && end_view)
            {
                ExitEyeCamera(scene, active_Camera, controlChara);
                FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.FirstPersonView);
                FieldGUIManager.Get().ForceCloseFlickTab();
                FieldGUIManager.Get().ChangeUpperCameraControl(FieldCameraControl.ViewMode.ThirdPersonView);
                return;
            }
            // A fully transparent character is reset to active in eye view.
            if (controlChara && controlChara.GetCharaAlpha() <= 0f)
            {
                scene.ResetActive(SCNID.CHARA, scene.GetControlCharaID());
            }
            EyeCamera(scene, active_Camera, controlChara, false);
            return;
        }
        // Below here only views other than walk and eye arrive, plus walk frames where no switch
        // happened.
        Vector3 chara_velo = controlChara.GetVelo();
        float shift = pad.Analog(6);
        CCharacter2 ctrl_chara = scene.GetControlChara();
        Vector3 chara_Rot = ctrl_chara.GetRotation();
        if (!IsDqCharaAutoRot())
        {
            // The character's yaw relative to the camera, wrapped; it is held still while auto
            // rotation runs.
            CharaCameraAngleSub = mg_calc.mgAngleLimit(chara_Rot.y - active_Camera.GetAngleY());
        }
        if (dq_gameloop == LM.LM_WALK || dq_main.IsMenuMode(0))
        {
            // Normal camera assist is off in eye, town and field-debug views and whenever a menu
            // forbids or specially handles camera rotation. Topo view uses its own assist.
            bool com_assist = true;
            if (MainViewMode == MAINVIEW.MAINVIEW_EYE || MainViewMode == MAINVIEW.MAINVIEW_TOWN || MainViewMode == MAINVIEW.MAINVIEW_FIELD_DBG)
            {
                com_assist = false;
            }
            if (dq_main.IsMenuMode(0) && dq_menu.IsMenuCameraRotProhibit())
            {
                com_assist = false;
            }
            if (dq_menu.IsMenuCameraRotSp() && dq_main.IsMenuMode(0))
            {
                com_assist = false;
                MoveCameraAssistColCheckNone(scene);
            }
            if (MainViewMode == MAINVIEW.MAINVIEW_TOPO)
            {
                if (EyeViewRecoverWait > 0)
                {
                    EyeViewRecoverWait -= 1;
                }
                topo_ctrl.MoveCameraAssistTopo(scene, pad);
                com_assist = false;
            }
            if (com_assist)
            {
                MoveCameraAssist(scene, pad);
            }
        }
    }

    /// <summary>
    /// Moves the camera from pad input with collision against map, trees and the placed ship. A
    /// non-negative result from MoveCamera boots a type 1 task with that value.
    /// </summary>
    public static void MoveCameraAssistColCheck(dqCScene scene, CPadControl pad)
    {
        if (!scene)
        {
            return;
        }
        CCameraControl camera = scene.GetActiveCamera();
        CCharacter2 controlChara = scene.GetControlChara();
        if (!camera || !controlChara)
        {
            return;
        }
        UNITY_COL_FLAG colflag = UNITY_COL_FLAG.Map | UNITY_COL_FLAG.Tree | UNITY_COL_FLAG.PlaceShip;
        Vector3 rot = controlChara.GetRotation();
        int kyorimap_type = camera.MoveCamera(pad, rot, COL_SELECT.CAMERA, colflag);
        if (kyorimap_type >= 0)
        {
            dq_main.EvBoot.SetBootTask(1, kyorimap_type);
        }
    }

    /// <summary>
    /// Updates the hanging bridge and keeps two characters on it. Slot 0 holds the control
    /// character and slot 1 the first party NPC. Their position and velocity go in, OnChara moves
    /// them with the bridge, and the results are written back. Swing is cleared for slot 0 in menu
    /// mode while it is on the bridge.
    /// </summary>
    public static void dqMainCtrlSub(dqCScene scene, CPadControl pad)
    {
        if (!scene || !pad)
        {
            return;
        }
        LM loop_mode = dq_main.MainLoopMode;
        if (loop_mode == LM.LM_WALK || dq_main.IsMenuMode(0))
        {
            if (dq_ctrl_ext.IsBridgeExecuting())
            {
                dq_main.h_bridge.Update();
                CCharacter2 controlChara = scene.GetControlChara();
                CCharacter2 character = scene.GetCharacter(npcload.GetSceneCharacterNo(scene.GetPartyNPCID(0)));
                if (controlChara)
                {
                    Vector3 position = controlChara.GetPosition();
                    Vector3 velo = controlChara.GetVelo();
                    hanging_bridge.g_hb_bridgeInfo[0].pos = position;
                    hanging_bridge.g_hb_bridgeInfo[0].velo = velo;
                    if (character)
                    {
                        position = character.GetPosition();
                        velo = character.GetVelo();
                        hanging_bridge.g_hb_bridgeInfo[1].pos = position;
                        hanging_bridge.g_hb_bridgeInfo[1].velo = velo;
                    }
                    dq_main.h_bridge.OnChara(hanging_bridge.g_hb_bridgeInfo, 2, scene);
                    controlChara.SetPosition(hanging_bridge.g_hb_bridgeInfo[0].pos);
                    controlChara.SetVelo(hanging_bridge.g_hb_bridgeInfo[0].velo);
                    controlChara = scene.GetCharacter(npcload.GetSceneCharacterNo(scene.GetPartyNPCID(0)));
                    if (character)
                    {
                        character.SetPosition(hanging_bridge.g_hb_bridgeInfo[1].pos);
                        character.SetVelo(hanging_bridge.g_hb_bridgeInfo[1].velo);
                    }
                    if (hanging_bridge.g_hb_bridgeInfo[0].swing && dq_main.IsMenuMode(0) && hanging_bridge.g_hb_bridgeInfo[0].on)
                    {
                        hanging_bridge.g_hb_bridgeInfo[0].swing = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Camera follow for the walk, X04 and topo views; ship control uses its own camera. Walk view
    /// also runs the collision-checked camera move, and a shake runs for every view.
    /// </summary>
    public static void MoveCameraAssist(dqCScene scene, CPadControl pad)
    {
        if (!scene)
        {
            return;
        }
        CCharacter2 controlChara = scene.GetControlChara();
        CCameraControl camera = scene.GetActiveCamera();
        if (!controlChara || !camera)
        {
            return;
        }
        if (ship_ctrl2.IsShipCtrl_2())
        {
            ship_ctrl2.ShipCameraCtrl(scene, pad);
            return;
        }
        Vector3 position = controlChara.GetPosition();
        switch (MainViewMode)
        {
            case MAINVIEW.MAINVIEW_WALK:
                if (IsBrokenObjCamera())
                {
                    // Aim point a third of the way from the character to the thrown object,
                    // reached a quarter of the way per call from the current reference. Example:
                    // character x 0, object x 30, reference x 0 gives aim x 10 and offset x 2.5.
                    Vector3 cam_ref = camera.GetRef();
                    Vector3 obj_pos;
                    dq_main.DqTrowObjMan.GetActiveThrowObjPos(out obj_pos);
                    obj_pos.x = (obj_pos.x - position.x) / 3f + position.x;
                    obj_pos.z = (obj_pos.z - position.z) / 3f + position.z;
                    Vector3 offset;
                    offset.x = (obj_pos.x - cam_ref.x) / 4f + cam_ref.x - position.x;
                    offset.z = (obj_pos.z - cam_ref.z) / 4f + cam_ref.z - position.z;
                    offset.y = 0f;
                    camera.SetSpeed(4f, 1f);
                    camera.SetOffsetOfs(offset);
                }
                else if (hanging_bridge.g_hb_bridgeInfo[0].on)
                {
                    camera.SetSpeed(6f, 4f);
                }
                else
                {
                    camera.SetSpeed(4f, 1f);
                }
                camera.SetFollow(position, 30f);
                break;
            case MAINVIEW.MAINVIEW_X04:
                ScriptFunc.RscenarioX04CameraCtrl(scene);
                break;
            case MAINVIEW.MAINVIEW_TOPO:
                camera.SetFollow(position, 10f);
                break;
        }
        MAINVIEW mainViewMode = MainViewMode;
        if (mainViewMode == MAINVIEW.MAINVIEW_WALK)
        {
            MoveCameraAssistColCheck(scene, pad);
        }
        ShakeCamera(scene, camera);
    }

    public static void DqCtrlMapjumpReset()
    {
        move_chara = false;
        horse_sound_dist = 0f;
        horse_sound_cnt = 20;
    }

    /// <summary>
    /// True during any action that replaces normal walking: holding, ladder, push, ship prompt,
    /// fall or automatic dismount.
    /// </summary>
    public static bool IsNowSpAction()
    {
        bool result = false;
        if (IsTaruHold() || dq_ctrl_ext.CheckLadderMode() || dq_ctrl_ext.IsPushControl() || ship_ctrl2.IsShipLandingYesNo_2() || dq_ctrl_ext.IsNowFall() || ride_obj.IsRideObjAutoOff())
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Starts first-person view. The camera position is saved for ResetViewMode, and the eye starts
    /// at the camera's next position. The yaw toward the follow point comes from atan2(x, z), so
    /// yaw 0 looks along +z. The eye-to-follow distance is what EyeCamera later eases down to 0.1.
    /// </summary>
    public static void InitEyeCamera(CScene scene, CCamera camera, CCharacter2 chara)
    {
        Vector3 rotation = chara.GetRotation();
        InitEyeViewFlag = true;
        EyeViewRecoverWait = 15;
        OwnViewInfo.viewAngleH = rotation.y;
        OwnViewInfo.viewAngleV = 0f;
        OwnViewInfo.ViewMode_Pos = camera.GetPos();
        OwnViewInfo.EyeCamRef_Offset = Vector3.zero;
        OwnViewInfo.EyeCamPos = camera.GetNextPos();
        Vector3 follow = camera.GetFollow();
        Vector3 dir = follow;
        dir -= (Vector3)OwnViewInfo.EyeCamPos;
        mg_calc.mgVu0Normalize(out dir, dir);
        OwnViewInfo.viewAngleH = Conversion.atan2f(dir.x, dir.z);
        OwnViewInfo.EyeDistance = mg_calc.mgDistVector(OwnViewInfo.EyeCamPos, follow);
        OwnViewInfo.EyeDistance_Hokan = OwnViewInfo.EyeDistance;
        chara.SetMotion(GetStandMotion(scene), MTN.PLAY);
        scene.SetSceneDrawAttr(1, true);
    }

    /// <summary>
    /// Steps first-person view from the pad rotation input, which is read and then cleared. The
    /// reference point eases out to 10 units ahead, the eye distance eases in toward 0.1, and the
    /// eye height eases toward the target. The character's yaw is set to the view yaw.
    /// </summary>
    public static void EyeCamera(dqCScene scene, CCamera camera, CCharacter2 chara, bool _in = false)
    {
        float roth = camctrl.unityControl.roth;
        // The two negations cancel, so rot_v is the raw vertical input.
        float rotv = -camctrl.unityControl.rotv;
        camctrl.unityControl.Clear();
        float rot_h;
        float rot_v;
        if (_in)
        {
            // With _in set, horizontal input is ignored.
            rot_h = 0f;
            rot_v = -rotv;
        }
        else
        {
            rot_h = roth;
            rot_v = -rotv;
        }
        // Each unit of input turns by 0.04 rad. Vertical turning adds only while the angle is
        // below 0.65 or above -1, so it can pass those bounds by one step.
        float rot_speed = 0.04f;
        if (rot_h > 0f)
        {
            OwnViewInfo.viewAngleH += rot_h * rot_speed;
            if (OwnViewInfo.viewAngleH < -3.1415927f)
            {
                OwnViewInfo.viewAngleH -= 6.2831855f;
            }
        }
        if (rot_h < -0f)
        {
            OwnViewInfo.viewAngleH += rot_h * rot_speed;
            if (OwnViewInfo.viewAngleH > 3.1415927f)
            {
                OwnViewInfo.viewAngleH += 6.2831855f;
            }
        }
        if (rot_v > 0f && OwnViewInfo.viewAngleV < 0.65f)
        {
            OwnViewInfo.viewAngleV += rot_v * rot_speed;
        }
        if (rot_v < -0f && OwnViewInfo.viewAngleV > -1f)
        {
            OwnViewInfo.viewAngleV += rot_v * rot_speed;
        }
        // Each call closes 1/TSPEED_ADJUSTRATE_F(6) of the remaining gap. If that returns 6, the
        // offset goes from 0 to about 1.67 after one call and reaches 10 × (1 − (5/6)^n) after n
        // calls.
        OwnViewInfo.EyeCamRef_Offset.z = OwnViewInfo.EyeCamRef_Offset.z + (10f - OwnViewInfo.EyeCamRef_Offset.z) / GameDeltaFrame.TSPEED_ADJUSTRATE_F(6f);
        OwnViewInfo.EyeDistance_Hokan = OwnViewInfo.EyeDistance_Hokan + (0.1f - OwnViewInfo.EyeDistance_Hokan) / GameDeltaFrame.TSPEED_ADJUSTRATE_F(6f);
        if (OwnViewInfo.EyeDistance_Hokan < 0.1f)
        {
            OwnViewInfo.EyeDistance_Hokan = 0.1f;
        }
        Vector3 position = chara.GetPosition();
        float eye_height = 34f;
        // Eye height is 34 by default, or 1.8 × the character height when that is above 1; a
        // height of 20 gives 36. Riding adds 5.
        if (chara.GetHeight() > 1f)
        {
            eye_height = chara.GetHeight() * 0.9f * 2f;
        }
        if (ride_obj.IsRideMode())
        {
            eye_height += 5f;
        }
        position.y += eye_height;
        Vector3 ref_pos;
        mg_calc.mgZeroVector(out ref_pos);
        ref_pos.z = OwnViewInfo.EyeCamRef_Offset.z;
        Vector3 eye_pos;
        mg_calc.mgZeroVector(out eye_pos);
        eye_pos.z = OwnViewInfo.EyeDistance_Hokan;
        Matrix4x4 matrix;
        Vector3 to_angle;
        to_angle.x = OwnViewInfo.viewAngleV;
        to_angle.y = OwnViewInfo.viewAngleH;
        to_angle.z = 0f;
        mg_calc.mgRotMatrixXYZ(out matrix, to_angle);
        ref_pos = matrix.MultiplyVector(ref_pos);
        // The eye sits behind the head, at yaw + π, while the reference point lies ahead at the
        // view yaw.
        to_angle.y = mg_calc.mgAngleLimit(OwnViewInfo.viewAngleH + 3.1415927f);
        mg_calc.mgRotMatrixXYZ(out matrix, to_angle);
        eye_pos = matrix.MultiplyVector(eye_pos);
        mg_calc.mgVu0AddVector(out ref_pos, ref_pos, position);
        mg_calc.mgVu0AddVector(out eye_pos, eye_pos, position);
        OwnViewInfo.EyeCamPos.y = OwnViewInfo.EyeCamPos.y + (eye_pos.y - OwnViewInfo.EyeCamPos.y) / GameDeltaFrame.TSPEED_ADJUSTRATE_F(6f);
        eye_pos.y = OwnViewInfo.EyeCamPos.y;
        camera.SetPos(eye_pos);
        camera.SetRef(ref_pos);
        camera.Step(-1f);
        Vector3 rotation = chara.GetRotation();
        rotation.y = OwnViewInfo.viewAngleH;
        chara.SetRotation(rotation);
    }

    /// <summary>
    /// Leaves first-person view: walk view, character active again, draw attribute 1 off, facing
    /// set to the view yaw, and the rotation target synced so NormalCharaIF does not turn it back.
    /// The camera is pulled back by its horizontal look offset: position (0,40,0) looking at
    /// (0,40,10) moves to (0,40,-10).
    /// </summary>
    public static void ExitEyeCamera(dqCScene scene, CCamera camera, CCharacter2 chara)
    {
        MainViewMode = MAINVIEW.MAINVIEW_WALK;
        scene.SetActive(SCNID.CHARA, scene.GetControlCharaID());
        scene.SetSceneDrawAttr(1, false);
        Vector3 rotation = chara.GetRotation();
        rotation.y = OwnViewInfo.viewAngleH;
        chara.SetRotation(rotation);
        InitCtrlRotAngle(scene);
        main_ctrl_info.SetOwnViewCnt(10);
        Vector3 offset;
        Vector3 ref_pos = camera.GetRef();
        Vector3 pos = camera.GetPos();
        mg_calc.mgVu0SubVector(out offset, ref_pos, pos);
        offset.y = 0f;
        mg_calc.mgVu0SubVector(out pos, pos, offset);
        camera.SetPos(pos);
        camera.GetParam().height_offset = 0f;
    }

    public static bool DqIsWalkMode()
    {
        return MainViewMode == MAINVIEW.MAINVIEW_WALK;
    }

    public static bool DqIsViewMode()
    {
        return MainViewMode == MAINVIEW.MAINVIEW_EYE;
    }

    public static bool DqIsOwnViewMode()
    {
        return DqIsViewMode() || main_ctrl_info.IsOwnView();
    }

    public static void DqSetViewMode(MAINVIEW _set)
    {
        MainViewMode = _set;
    }

    public static MAINVIEW DqGetViewMode()
    {
        return MainViewMode;
    }

    /// <summary>
    /// True for any hand-object stage whose value is above zero.
    /// </summary>
    public static bool IsTaruHold()
    {
        return (int)chrsts_mos > 0;
    }

    public static bool IsTaruThrowing()
    {
        return chrsts_mos == HAND_OBJMODE.HAND_OBJMODE_THROWING || chrsts_mos == HAND_OBJMODE.HAND_OBJMODE_LIFTING;
    }

    public static void BrokenObjCameraOff()
    {
        chrsts_throw_obj_cameramode = false;
    }

    public static bool IsBrokenObjCamera()
    {
        return chrsts_throw_obj_cameramode;
    }

    public static void PauseObjectAnimeManager(bool pause)
    {
        CMapObjAnimeManager mapObjAnimeManager = ScriptFunc.GetMapObjAnimeManager();
        if (mapObjAnimeManager)
        {
            mapObjAnimeManager.SetPause(pause);
        }
    }

    /// <summary>
    /// False while falling, lifting or throwing, during an automatic dismount, or while a thrown
    /// object is active.
    /// </summary>
    public static bool IsCheckEnableTimeStep()
    {
        bool result = true;
        if (dq_ctrl_ext.IsNowFall())
        {
            result = false;
        }
        if (chrsts_mos == HAND_OBJMODE.HAND_OBJMODE_LIFTING || chrsts_mos == HAND_OBJMODE.HAND_OBJMODE_THROWING)
        {
            result = false;
        }
        if (ride_obj.IsRideObjAutoOff())
        {
            result = false;
        }
        if (dq_main.DqTrowObjMan.Check() != 0)
        {
            result = false;
        }
        return result;
    }

    public static bool IsHandObjAutoMode()
    {
        return handobj_automode;
    }

    public static void DqCharaAutoRotOFF()
    {
        CharaAngleTargetFlag = false;
    }

    public static bool IsDqCharaAutoRot()
    {
        return CharaAngleTargetFlag;
    }

    /// <summary>
    /// Sets the torch state from the map. The torch is on only when bit 2 of the map's etc info is
    /// set and the map has the "p1_taimatu" part and the "taimatu" function point. When it is off,
    /// that part is hidden and the point turned off. The "t_fire" point is always turned off.
    /// </summary>
    public static void InitTorchCtrl(CScene scene)
    {
        torch_info.flag = true;
        torch_info.pts = null;
        torch_info.fc = null;
        torch_info.fc2 = null;
        torch_info.scene_id = -1;
        int scene_id = 0;
        torch_info.draw_flag = true;
        if (((byte)dq_mapinfo.GetMapEtcInfo(dq_mapjump.GetMainMapNo()) & 2) == 0)
        {
            torch_info.flag = false;
        }
        CMap main_map = scene.GetMainMap();
        if (main_map)
        {
            torch_info.pts = main_map.GetPlaceParts("p1_taimatu");
            torch_info.fc = main_map.FuncPointMngr.Search("taimatu");
            torch_info.fc2 = main_map.FuncPointMngr.Search("t_fire");
        }
        if (!torch_info.pts || !torch_info.fc)
        {
            torch_info.flag = false;
        }
        if (!torch_info.flag)
        {
            if (torch_info.pts)
            {
                torch_info.pts.Show(false);
            }
            if (torch_info.fc)
            {
                torch_info.fc.on_flg = false;
            }
            scene_id = 0;
        }
        if (torch_info.fc2)
        {
            torch_info.fc2.on_flg = false;
        }
    }

    /// <summary>
    /// True only with a torch and in walk view.
    /// </summary>
    public static bool DrawTorch(CScene scene)
    {
        if (!HaveTorch())
        {
            return false;
        }
        if (!DqIsWalkMode())
        {
            return false;
        }
        return true;
    }

    public static bool HaveTorch()
    {
        return torch_info.flag;
    }

    /// <summary>
    /// Shows or hides the first slot whose function point is the torch's, with its part, point,
    /// raster and fire; the other slots stay as they are. Nothing happens without a torch and its
    /// part.
    /// </summary>
    public static void SwitchTaimatsu(bool f, bool fade)
    {
        if (!torch_info.flag || !torch_info.pts)
        {
            return;
        }
        torch_info.draw_flag = f;
        for (int i = 0; i < TORCH_INFO_NUM; i++)
        {
            if (drawtorch_fire_info[i] != null && drawtorch_fire_info[i].fc == torch_info.fc)
            {
                if (f)
                {
                    drawtorch_fire_info[i].pts.Show(true);
                    drawtorch_fire_info[i].fc.Enable();
                    drawtorch_fire_info[i].mRraster.SetEnableFlag(true);
                    drawtorch_fire_info[i].fire.Enable();
                    break;
                }
                drawtorch_fire_info[i].pts.Show(false);
                drawtorch_fire_info[i].fc.Disable();
                drawtorch_fire_info[i].mRraster.SetEnableFlag(false);
                drawtorch_fire_info[i].fire.Disable();
                break;
            }
        }
    }

    /// <summary>
    /// Empties all 16 slots, detaching each torch from its character first.
    /// </summary>
    public static void InitDrawTorchFire()
    {
        torch_fire = null;
        torch_fire_num = 0;
        for (int i = 0; i < TORCH_INFO_NUM; i++)
        {
            CleanupTorch(drawtorch_fire_info[i]);
            drawtorch_fire_info[i] = null;
        }
    }

    /// <summary>
    /// Fills up to arg_option.num free slots; the k-th new slot takes scene_id[k] and is attached
    /// to that character's "w" frame. The count is checked after each fill, so a num of 0 or less
    /// still fills one slot if any is free. With level above 1 and a plight_id, only slots whose
    /// scene id equals it keep the function point.
    /// </summary>
    public static void AssignDrawTorchFire(dqCScene scene, TORCH_CTRL_INFO arg_option)
    {
        int now_num = 0;//今回要求された松明数
        CMap main_map = scene.GetMainMap();
        CMapParts pts = null;
        if (main_map)
        {
            pts = main_map.GetPlaceParts("p1_taimatu");
        }
        for (int i = 0; i < TORCH_INFO_NUM; i++)
        {
            if (drawtorch_fire_info[i])
            {
                continue;
            }
            drawtorch_fire_info[i] = mg_memory.mgNEW<DRAWTORCH_FIRE_INFO>(arg_option.stack);
            drawtorch_fire_info[i].level = (sbyte)arg_option.level;
            drawtorch_fire_info[i].scene_id = arg_option.scene_id[now_num];
            drawtorch_fire_info[i].fc = null;
            drawtorch_fire_info[i].build_pts = false;
            drawtorch_fire_info[i].mRraster.Initialize();
            drawtorch_fire_info[i].pts = pts;
            drawtorch_fire_info[i].fc = torch_info.fc;
            SetTorchOwner(scene, drawtorch_fire_info[i]);
            now_num++;
            if (arg_option.num <= now_num)
            {
                break;
            }
        }
        if (1 < arg_option.level && 0 <= arg_option.plight_id)
        {
            short set_scene = (short)arg_option.plight_id;
            for (int i = 0; i < TORCH_INFO_NUM; i++)
            {
                if (!drawtorch_fire_info[i])
                {
                    continue;
                }
                drawtorch_fire_info[i].fc = null;
                if (set_scene == drawtorch_fire_info[i].scene_id)
                {
                    drawtorch_fire_info[i].fc = torch_info.fc;
                }
            }
        }
    }

    /// <summary>
    /// A negative level removes every slot; otherwise only slots of that level.
    /// </summary>
    public static void DeleteDrawTorchFire(int level)
    {
        for (int i = 0; i < TORCH_INFO_NUM; i++)
        {
            if (!drawtorch_fire_info[i])
            {
                continue;
            }
            if (level < 0 || drawtorch_fire_info[i].level == level)
            {
                CleanupTorch(drawtorch_fire_info[i]);
                drawtorch_fire_info[i] = null;
            }
        }
    }

    /// <summary>
    /// Clears the function point from every slot, then moves the first level-1 slot to scene_id and
    /// attaches it there.
    /// </summary>
    public static void ChangeActiveTorch(dqCScene scene, int scene_id)
    {
        for (int i = 0; i < TORCH_INFO_NUM; i++)
        {
            if (!drawtorch_fire_info[i])
            {
                continue;
            }
            drawtorch_fire_info[i].fc = null;
        }
        for (int i = 0; i < TORCH_INFO_NUM; i++)
        {
            if (!drawtorch_fire_info[i])
            {
                continue;
            }
            if (drawtorch_fire_info[i].level == 1)
            {
                drawtorch_fire_info[i].scene_id = scene_id;
                drawtorch_fire_info[i].fc = torch_info.fc;
                SetTorchOwner(scene, drawtorch_fire_info[i]);
                break;
            }
        }
    }

    /// <summary>
    /// Owner lookup chain: scene id, then character, then its "w" frame, then that frame's
    /// Transform. A missing link stops the chain with nothing attached.
    /// </summary>
    private static void SetTorchOwner(dqCScene scene, DRAWTORCH_FIRE_INFO info)
    {
        CCharacter2 character = null;
        if (scene)
        {
            character = scene.GetCharacter(info.scene_id);
        }
        SetTorchOwner(character, info);
    }

    private static void SetTorchOwner(CCharacter2 character, DRAWTORCH_FIRE_INFO info)
    {
        mgCFrame frame = null;
        if (character)
        {
            mgCFrame topFrame = character.GetTopFrame();
            if (topFrame)
            {
                frame = topFrame.SearchFrame("w");
            }
        }
        SetTorchOwner(frame, info);
    }

    private static void SetTorchOwner(mgCFrame frame, DRAWTORCH_FIRE_INFO info)
    {
        if (frame)
        {
            SetTorchOwner(frame.unityNode, info);
        }
    }

    /// <summary>
    /// Adds or reuses a Compliance component on the torch part node and on the fire character,
    /// targeting the transform with zero offsets so both follow it and are shown with it.
    /// </summary>
    private static void SetTorchOwner(Transform target, DRAWTORCH_FIRE_INFO info)
    {
        if (!info || !info.pts || info.pts.unityNode == null)
        {
            return;
        }
        if (target != null)
        {
            Transform unityNode = info.pts.unityNode;
            Compliance compliance = Utility.GetComponentAddIfNotHave<Compliance>(unityNode.gameObject);
            if (compliance != null)
            {
                compliance.target = target;
                compliance.offset_position = Vector3.zero;
                compliance.offset_rotation = Quaternion.identity;
                compliance.affect_display = true;
            }
            Transform fire_node = info.fire.m_fire_chr.unityCharacter.transform;
            Compliance fire_compliance = Utility.GetComponentAddIfNotHave<Compliance>(fire_node.gameObject);
            if (fire_compliance != null)
            {
                fire_compliance.target = target;
                fire_compliance.offset_position = Vector3.zero;
                fire_compliance.offset_rotation = Quaternion.identity;
                fire_compliance.affect_display = true;
            }
        }
    }

    /// <summary>
    /// Only the part node's Compliance is removed, with all its renderers enabled first; the fire
    /// character's is left.
    /// </summary>
    private static void RemoveTorchOwner(DRAWTORCH_FIRE_INFO info)
    {
        if (!info || !info.pts || info.pts.unityNode == null)
        {
            return;
        }
        Transform unityNode = info.pts.unityNode;
        Compliance compliance = unityNode.GetComponent<Compliance>();
        if (compliance != null)
        {
            compliance.SetEnabledForAllRenderer(true);
            UnityEngine.Object.Destroy(compliance);
        }
    }

    private static void CleanupTorch(DRAWTORCH_FIRE_INFO info)
    {
        RemoveTorchOwner(info);
        if (!info || !info.pts)
        {
            return;
        }
        info.pts.Disable();
    }

    /// <summary>
    /// Per slot with a character and a frame: shows the part by the torch draw flag, which party
    /// talk forces off. It then copies the character's alpha to the part, and steps the fire with
    /// option 0.
    /// </summary>
    public static void StepTorchFire(dqCScene scene, int init_flag = 0)
    {
        float alpha = 1f;
        CCamera active_Camera = scene.GetActiveCamera();
        int option = 0;
        for (int i = 0; i < TORCH_INFO_NUM; i++)
        {
            if (!drawtorch_fire_info[i])
            {
                continue;
            }
            var fire_info = drawtorch_fire_info[i];
            CCharacter2 chara = scene.GetCharacter(fire_info.scene_id);
            if (!chara)
            {
                continue;
            }
            if (!chara.GetFrame())
            {
                continue;
            }
            alpha = chara.GetCharaAlpha();
            var drawTorch = HaveTorch();
            var drawFlag = torch_info.draw_flag;
            if (ScriptFunc.IsPartyTalkMode())
            {
                drawFlag = false;
            }
            fire_info.pts.Show(drawFlag);
            fire_info.pts.SetObjAlpha(alpha);
            fire_info.fire.SetOption(option);
            fire_info.fire.Step();
        }
    }

    /// <summary>
    /// Draws the fire only for active characters, with alpha = character alpha × fade alpha, or 1
    /// if the character is missing.
    /// </summary>
    public static void DrawTorchFire(dqCScene scene)
    {
        if (!scene)
        {
            return;
        }
        if (ScriptFunc.IsPartyTalkMode())
        {
            return;
        }
        CCamera active_camera = scene.GetActiveCamera();
        mgCMemory work_mem = scene.GetWorkMemory();
        for (int i = 0; i < TORCH_INFO_NUM; i++)
        {
            if (!drawtorch_fire_info[i])
            {
                continue;
            }
            if (!scene.IsActive(SCNID.CHARA, drawtorch_fire_info[i].scene_id))
            {
                continue;
            }
            float alpha = 1f;
            CCharacter2 chara = scene.GetCharacter(drawtorch_fire_info[i].scene_id);
            if (chara)
            {
                alpha = chara.GetCharaAlpha() * chara.GetFadeAlpha();
            }
            drawtorch_fire_info[i].fire.Draw(active_camera, work_mem, alpha);
        }
    }

    /// <summary>
    /// Draws the part only for slots with build_pts set whose character is active.
    /// </summary>
    public static void PreDrawTorchFire(dqCScene scene)
    {
        if (ScriptFunc.IsPartyTalkMode())
        {
            return;
        }
        for (int i = 0; i < TORCH_INFO_NUM; i++)
        {
            if (!drawtorch_fire_info[i])
            {
                continue;
            }
            if (!drawtorch_fire_info[i].build_pts)
            {
                continue;
            }
            if (!scene.IsActive(SCNID.CHARA, drawtorch_fire_info[i].scene_id))
            {
                continue;
            }
            drawtorch_fire_info[i].pts.Draw();
        }
    }

    /// <summary>
    /// Turning on copies info before assigning slots, so the caller's record is not kept. Turning
    /// off removes that level's slots, reloads torch state from the map, and moves the level-1
    /// torch to the control character.
    /// </summary>
    public static void SetTaimatsuCtrl(bool flag, CScene scene, TORCH_CTRL_INFO info)
    {
        if (flag)
        {
            torch_info.flag = true;
            TORCH_CTRL_INFO tci = new TORCH_CTRL_INFO();
            tci.CopyFrom(info);
            AssignDrawTorchFire((dqCScene)scene, tci);
            return;
        }
        DeleteDrawTorchFire(info.level);
        InitTorchCtrl(scene);
        ChangeActiveTorch((dqCScene)scene, scene.GetControlCharaID());
    }

    /// <summary>
    /// Priority is torch, then riding, then HAVING, then the plain stand motion; GetWalkMotion uses
    /// the same order.
    /// </summary>
    public static string GetStandMotion(CScene scene)
    {
        if (HaveTorch())
        {
            return "たいまつ立ち";
        }
        if (ride_obj.IsRideMode())
        {
            return "乗立ち";
        }
        if(chrsts_mos == HAND_OBJMODE.HAND_OBJMODE_HAVING)
        {
            return "持ち上げ立ち";
        }
        return "立ち";
    }

    public static string GetWalkMotion(CScene scene)
    {
        if (HaveTorch())
        {
            return "たいまつ歩き";
        }
        if (ride_obj.IsRideMode())
        {
            return "乗歩き";
        }
        if (chrsts_mos == HAND_OBJMODE.HAND_OBJMODE_HAVING)
        {
            return "持ち上げ歩き";
        }
        return "歩き";
    }

    /// <summary>
    /// Only index 0 exists; any other m throws IndexOutOfRangeException.
    /// </summary>
    public static string GetTexAnimeInfo(int m)
    {
        return new string[]
        {
            "デフォルト目パチ"
        }[m];
    }

    /// <summary>
    /// Syncs the turn target with the current yaw, so NormalCharaIF does not turn the character
    /// when input stops.
    /// </summary>
    public static void InitCtrlRotAngle(dqCScene scene)
    {
        if (!scene)
        {
            return;
        }
        CCharacter2 controlChara = scene.GetControlChara();
        if (!controlChara)
        {
            return;
        }
        CtrlRotnext_angle = controlChara.GetRotation().y;
    }

    /// <summary>
    /// Sets a wrapped target yaw; dqMainCtrl turns toward it only while the character stands still.
    /// </summary>
    public static void DqCharaAutoRot(float angle)
    {
        CharaAngleTarget = mg_calc.mgAngleLimit(angle);
        CharaAngleTargetFlag = true;
    }

    public static void InitKaonkeFlag()
    {
        event_kanoke_draw = false;
    }

    public static bool GetKanokeFlag()
    {
        return event_kanoke_draw;
    }

    public static void SetKanokeFlag(bool f)
    {
        event_kanoke_draw = f;
    }

    public static CTaru pGetActiveTaru()
    {
        return dq_main.g_taru_obj;
    }

    /// <summary>
    /// Rotates (0, 0, scale) about Y; at yrot 0 it is (0, 0, scale).
    /// </summary>
    public static Vector3 GetRotVector(float yrot, float scale)
    {
        Vector3 vec = new Vector3(0f, 0f, scale);
        Matrix4x4 mat;
        mg_calc.mgRotMatrixY(out mat, yrot);
        return mat * (Vector4)vec;
    }

    /// <summary>
    /// One collision move from any start point against map and placed ship only, with a fresh move
    /// info of the given width. dst_pos stays at src_pos when the scene is missing.
    /// </summary>
    public static void dqMoveCheck2(dqCScene scene, Vector3 src_pos, out Vector3 dst_pos, Vector3 vec, float cdist, float width, COLATR_CHARA_PASS pass_attr)
    {
        dst_pos = src_pos;
        if (!scene)
        {
            return;
        }
        MoveCheckInfo move_fpolyinfo = new MoveCheckInfo();
        move_fpolyinfo.width = width;
        UNITY_COL_FLAG colflag = UNITY_COL_FLAG.Map | UNITY_COL_FLAG.PlaceShip;
        move.UnityMoveCheck(COL_SELECT.CHARA, colflag, src_pos, ref vec, out dst_pos, ref move_fpolyinfo, pass_attr, false, false);
    }

    /// <summary>
    /// Priority is torch, then riding; a held object has no run motion of its own.
    /// </summary>
    public static string GetRunMotion()
    {
        if (HaveTorch())
        {
            return "たいまつ走り";
        }
        if (ride_obj.IsRideMode())
        {
            return "乗走り";
        }
        return "走り";
    }

    /// <summary>
    /// Clears the hand-object state. A barrel still in HOLD status is released and re-initialised,
    /// and naviInfo_buf cleared. navi_use ends at 0 in every case, and the pad touch GUI is brought
    /// back.
    /// </summary>
    public static void ResetTaruHold()
    {
        chrsts_hold = false;
        chrsts_mos = HAND_OBJMODE.HAND_OBJMODE_NONE;
        chrsts_hand_ptr = null;
        chrsts_hand_obj = false;
        if (200 < cNaviWin.navi_use && cNaviWin.navi_use < 300)
        {
            cNaviWin.navi_use = 0;
        }
        CTaru taru = pGetActiveTaru();
        CTaru.BRL sts = CTaru.BRL.BRL_NULL;
        if (taru)
        {
            sts = taru.GetStatus();
            if (sts == CTaru.BRL.BRL_HOLD)
            {
                taru.JoroOff();
                taru.Init();
                naviInfo_buf = default(sNaviInfo);
            }
        }
        cNaviWin.navi_use = 0;
        FieldGUIManager instance = FieldGUIManager.Get();
        if (instance != null)
        {
            instance.RestoreRequest(FieldGUIManager.HideRequestPatturn.PadTouchOnHold);
        }
    }

    public static void InitHandObjectSaveInfo()
    {
        HandObjectInfoSaveFlag = false;
    }

    /// <summary>
    /// Saves hand-object state and pauses the barrel, but only while chrsts_hold is set;
    /// RecoverHandObject undoes it.
    /// </summary>
    public static void SaveHandObjectInfo(dqCScene pScene)
    {
        if (!chrsts_hold)
        {
            return;
        }
        HandObjectInfoSaveFlag = true;
        CCharacter2 controlChara = pScene.GetControlChara();
        HandObjInfo.sts_mos = (sbyte)chrsts_mos;
        HandObjInfo.sts_hold = chrsts_hold;
        HandObjInfo.map_parts = chrsts_hand_ptr;
        HandObjInfo.mot_name = controlChara.GetNowMotionName();
        HandObjInfo.mot_rate = controlChara.GetNowMotionRate();
        CTaru taru = pGetActiveTaru();
        if (taru)
        {
            taru.Pause();
        }
    }

    /// <summary>
    /// Restores the saved hand state only for saved stage 3, restarting the throw motion at its
    /// saved rate; a different saved motion restarts the throw from 0. The barrel resumes in every
    /// case where a save was made.
    /// </summary>
    public static void RecoverHandObject(dqCScene pScene)
    {
        if (!HandObjectInfoSaveFlag)
        {
            return;
        }
        HandObjectInfoSaveFlag = false;
        CCharacter2 controlChara = pScene.GetControlChara();
        if (HandObjInfo.sts_mos == 3)
        {
            chrsts_mos = (HAND_OBJMODE)HandObjInfo.sts_mos;
            chrsts_hold = HandObjInfo.sts_hold;
            chrsts_hand_ptr = HandObjInfo.map_parts;
            if (Conversion.strcmp(HandObjInfo.mot_name, "投げ") != 0)
            {
                HandObjInfo.mot_name = "投げ";
                HandObjInfo.mot_rate = 0f;
            }
            controlChara.SetMotion(HandObjInfo.mot_name, MTN.NO_LOOP);
            controlChara.SetNowMotionRate(HandObjInfo.mot_rate);
        }
        CTaru taru = pGetActiveTaru();
        if (taru)
        {
            taru.Play();
        }
    }

    public static void ClearNoInputTime()
    {
        no_input_time = 0;
    }

    /// <summary>
    /// Priority is torch, then holding, then riding (which reuses the ride walk motion).
    /// </summary>
    private static string GetSteppingMotion(CScene scene)
    {
        if (HaveTorch())
        {
            return "たいまつ足踏み";
        }
        if (IsTaruHold())
        {
            return "持ち上げ足踏み";
        }
        if (ride_obj.IsRideMode())
        {
            return "乗歩き";
        }
        return "足踏み";
    }

    private static bool IsEnableHeadCtrl()
    {
        return !dq_ctrl_ext.CheckLadderMode();
    }

    /// <summary>
    /// True when first-person view must be refused: holding, ladder, fall, ship control or prompt,
    /// push, a loop other than walk, automatic dismount, or any queued boot task.
    /// </summary>
    private static bool IsEnableOwnView()
    {
        bool result = false;
        if (IsTaruHold() || dq_ctrl_ext.CheckLadderMode() || dq_ctrl_ext.IsNowFall() || ship_ctrl2.IsShipCtrl_2() || ship_ctrl2.IsShipLandingYesNo_2() || dq_ctrl_ext.IsPushControl() || dq_main.MainLoopMode != LM.LM_WALK || ride_obj.IsRideObjAutoOff())
        {
            result = true;
        }
        if (0 < dq_main.EvBoot.CountTask())
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Adds the velocity length to dist; called with 0 it gives this frame's distance moved.
    /// </summary>
    private static float calc_walk_hosuu(float dist, sceVu0FVECTOR velo)
    {
        float len = mg_calc.mgDistVector(velo);
        dist += len;
        return dist;
    }

    /// <summary>
    /// A floor is too steep when its unit normal's |y| is under cos 60° = 0.5; y = 0.4 triggers and
    /// y = 0.6 does not. Unless the polygon allows climbing, x and z are pushed by the unit
    /// velocity plus the normal, y stays at the old height and downward speed is set to 4.
    /// </summary>
    private static bool CheckSlope(CCPoly poly, Vector3 old_p, ref Vector3 new_p, ref Vector3 v)
    {
        if (!poly)
        {
            return false;
        }
        Vector3 normal;
        mg_calc.mgVu0Normalize(out normal, poly.normal);
        if (mg_calc.mgAbs(normal.y) < Conversion.cosf(1.0471976f))
        {
            if ((poly.attr.touch_attr & COLATR_CHARA_TOUCH_ATTR.CLIMB_SLOPE) != 0)
            {
                return false;
            }
            Vector3 push;
            mg_calc.mgVu0Normalize(out push, v);
            mg_calc.mgVu0AddVector(out push, push, normal);
            new_p.x = new_p.x + push.x;
            new_p.y = old_p.y;
            new_p.z = new_p.z + push.z;
            v.y = -4f;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Walk-control stage for walk and X04 view. It turns the stick into velocity, runs the fall
    /// and slip stages, turns the character and picks its motion, starts push control, boots
    /// lifting, and runs the lift and throw stages. velo always starts from the character's current
    /// velocity, so it stays unchanged while something is being lifted or thrown.
    /// </summary>
    private static void NormalCharaIF(dqCScene scene, ref Vector3 velo, Vector2 input_pad)
    {
        mgCDrawManager dman = mglib.mgGetDrawManager();
        CCharacter2 chara = scene.GetControlChara();
        CCameraControl camera = scene.GetActiveCamera();
        if (!chara || !camera)
        {
            return;
        }
        CPadControl pad = mloop.GetMainPadCtrl();
        float half_rate = ((int)dman.GetFrameRate60()) / 2f;
        Vector3 chara_pos = chara.GetPosition();
        velo = chara.GetVelo();
        Vector3 velo_his = velo;
        float angleY = camera.GetAngleY();
        float in_x = input_pad.x;
        float in_y = input_pad.y;
        // Dead zone and snap: a stick length under 0.1 gives 0; 0.1 to 0.8 is scaled to exactly
        // 0.5; 0.8 and up is kept. Example: (0.3, 0) becomes (0.5, 0).
        float in_len = Conversion.sqrtf(in_x * in_x + in_y * in_y);
        float in_scale = 1f;
        if (in_len < 0.8f)
        {
            if (in_len < 0.1f)
            {
                in_scale = 0f;
            }
            else
            {
                in_scale = 0.5f / in_len;
            }
        }
        in_x *= in_scale;
        in_y *= in_scale;
        InputVolumeRestriction(ref in_x, ref in_y);
        float move_x = in_x * Conversion.cosf(angleY) + in_y * Conversion.sinf(angleY);
        float move_z = -in_x * Conversion.sinf(angleY) + in_y * Conversion.cosf(angleY);
        // Walk speed is 3.8 × the map's move rate × half the frame rate × the motion-speed rate.
        float move_rate = 3.8f * dq_move.dqCtrlMapMoveRate(dq_mapjump.GetNowMapNo());
        move_x *= move_rate * half_rate * GameDeltaFrame.MOTSPEED_ADJUSTRATE(1f);
        move_z *= move_rate * half_rate * GameDeltaFrame.MOTSPEED_ADJUSTRATE(1f);
        if (DebugDefs.PC_MOVE_HIGHSPEED)
        {
            move_x *= 2f;
            move_z *= 2f;
        }
        int controlCharaID = scene.GetControlCharaID();
        float angle_diff = 0f;
        if (mloop.GamePad.GetPadDown() != 0)
        {
            no_input_time = 0;
        }
        bool throw_flag = false;
        if (IsHandObjAutoMode())
        {
            move_x = 0f;
            move_z = 0f;
            mg_calc.mgZeroVector(out velo_his);
        }
        string nowMotionName = chara.GetNowMotionName();
        // This loop runs at most once, because every path ends in break; it works as an if with
        // early exits. While chrsts_hold is set it is skipped entirely.
        while (!chrsts_hold)
        {
            velo.x = move_x;
            velo.z = move_z;
            velo.y -= 0.6f * half_rate * GameDeltaFrame.MOTSPEED_ADJUSTRATE(1f) * GameDeltaFrame.MOTSPEED_ADJUSTRATE(1f);
            // Fall type 1 stops horizontal motion. Type 2 stops too, and ends at motion end or,
            // with stick input, after 40% of the motion. Type 3 ends at motion end. Ending clears
            // the fall flag.
            if (dq_ctrl_ext.IsNowFall())
            {
                bool fall_end = false;
                if (dq_ctrl_ext.IsNowFallType() == 1 && !DebugDefs.PC_MOVE_HIGHSPEED)
                {
                    velo.x *= 0f;
                    velo.z *= 0f;
                }
                if (dq_ctrl_ext.IsNowFallType() == 2)
                {
                    velo.x = 0f;
                    velo.z = 0f;
                    float nowMotionRate = chara.GetNowMotionRate();
                    if (chara.CheckMotionEnd() || (nowMotionRate >= 0.4f && (input_pad.x != 0f || input_pad.y != 0f)))
                    {
                        fall_end = true;
                    }
                }
                if (dq_ctrl_ext.IsNowFallType() == 3 && chara.CheckMotionEnd())
                {
                    fall_end = true;
                }
                if (fall_end)
                {
                    dq_ctrl_ext.chara_fall_flg = 0;
                    break;
                }
                break;
            }
            else if (0 < dq_ctrl_ext.chara_slip_down)
            {
                // Slip stage 1 drives the character along the slip vector. Stage 2 stops all
                // motion and ends when the motion finishes.
                if (dq_ctrl_ext.chara_slip_down == 1 && !DebugDefs.PC_MOVE_HIGHSPEED)
                {
                    velo.x = dq_ctrl_ext.chara_slip_vec.x;
                    velo.z = dq_ctrl_ext.chara_slip_vec.z;
                }
                if (dq_ctrl_ext.chara_slip_down == 2)
                {
                    velo.x *= 0f;
                    velo.y = 0f;
                    velo.z *= 0f;
                    if (chara.CheckMotionEnd())
                    {
                        dq_ctrl_ext.chara_slip_down = 0;
                        break;
                    }
                }
                break;
            }
            // Turning slows the move: turn_rate = 1 − |yaw gap| / π, so a quarter turn (π/2)
            // halves speed and a half turn stops it. The character faces a yaw interpolated toward
            // atan2(move_x, move_z).
            Vector3 rotation = chara.GetRotation();
            angleY = Conversion.atan2f(move_x, move_z);
            float next_angle = mg_calc.mgAngleInterpolate(rotation.y, angleY, 0.3f, 0);
            angle_diff = mg_calc.mgAbs(mg_calc.mgAngleLimit(angleY - rotation.y));
            float turn_rate = 1f - angle_diff / 3.1415927f;
            if (turn_rate < 0f)
            {
                turn_rate = 0f;
            }
            velo.x *= turn_rate;
            velo.z *= turn_rate;
            // Carrying an object halves the speed.
            if (chrsts_hand_obj)
            {
                velo.x *= 0.5f;
                velo.z *= 0.5f;
            }
            if (move_x != 0f || move_z != 0f)
            {
                no_input_time = 0;
                cNaviWin.fst_move = 1;
                if (!ride_obj.IsRideMode())
                {
                    chara.SetChangeStep(0.2f);
                }
                chara.SetRotation(0f, next_angle, 0f);
                if (ride_obj.IsRideMode())
                {
                    CtrlRotnext_angle = next_angle;
                }
                else if (main_ctrl_info.GetSlipInfo().prev_slip != 0)
                {
                    CtrlRotnext_angle = next_angle;
                }
                else
                {
                    CtrlRotnext_angle = angleY;
                }
                // Riding runs once stick length × turn rate reaches 0.5 and walks below that.
                if (ride_obj.IsRideMode())
                {
                    float ride_volume = Conversion.sqrtf(in_x * in_x + in_y * in_y);
                    string motion_name;
                    if (ride_volume * turn_rate < 0.5f)
                    {
                        motion_name = GetWalkMotion(scene);
                    }
                    else
                    {
                        motion_name = GetRunMotion();
                    }
                    chara.SetMotion(motion_name, MTN.PLAY);
                    ride_obj.SetRideObjectMotion(scene, motion_name);
                    ride_obj.KillerPanterMoveVelo(velo);
                }
                else
                {
                    // Walks while stick length × turn rate is under 0.8, or always when carrying.
                    // Step rate = length / 0.8 + 0.1, so 0.5 gives 0.725, times half the frame
                    // rate.
                    float volume = Conversion.sqrtf(in_x * in_x + in_y * in_y);
                    _slip_check_density = volume * turn_rate;
                    if (volume * turn_rate < 0.8f || chrsts_hand_obj)
                    {
                        float step_rate = volume / 0.8f + 0.1f;
                        if (chrsts_mos == HAND_OBJMODE.HAND_OBJMODE_NONE)
                        {
                            chara.SetMotion(GetWalkMotion(scene), MTN.PLAY);
                            chara.SetStep(step_rate * half_rate);
                        }
                        if (chrsts_mos == HAND_OBJMODE.HAND_OBJMODE_HAVING)
                        {
                            chara.SetMotion("持ち上げ歩き", MTN.PLAY);
                            chara.SetStep(step_rate * half_rate);
                        }
                        if (main_ctrl_info.GetSlipInfo().prev_slip != 0)
                        {
                            chara.SetChangeStep(0.1f);
                        }
                    }
                    else
                    {
                        chara.SetMotion(GetRunMotion(), MTN.PLAY);
                    }
                }
            }
            else
            {
                // Without input, the stand motion plays and no_input_time counts up. At 180 frames
                // the idle motion starts, and a non-zero StepIdleMotion result restarts the count.
                if (chrsts_mos == HAND_OBJMODE.HAND_OBJMODE_NONE)
                {
                    if (ride_obj.IsRideMode())
                    {
                        chara.SetMotion(GetStandMotion(scene), MTN.PLAY);
                        ride_obj.SetRideObjectMotion(scene, GetStandMotion(scene));
                    }
                    else if (no_input_time < 180)
                    {
                        chara.SetMotion(GetStandMotion(scene), MTN.PLAY);
                        no_input_time++;
                        if (180 <= no_input_time)
                        {
                            partytalk.SetIdleMotion(chara, scene.GetControlCharaID());
                        }
                    }
                    else if (partytalk.StepIdleMotion(scene, scene.GetControlCharaID()) != 0)
                    {
                        no_input_time = 0;
                    }
                }
                else if (chrsts_mos == HAND_OBJMODE.HAND_OBJMODE_HAVING)
                {
                    chara.SetMotion("持ち上げ立ち", MTN.PLAY);
                }
                // Finishes turning toward CtrlRotnext_angle while the yaw is more than π/32 off,
                // with π/8 as the interpolation argument. Riding keeps its yaw but still plays the
                // walk motion.
                if (!ScriptFunc.IsPartyTalkMode())
                {
                    Vector3 now_rot = chara.GetRotation();
                    if (mg_calc.mgAngleCmp(now_rot.y, CtrlRotnext_angle, 0.09817477f) != 0)
                    {
                        float angle = mg_calc.mgAngleInterpolate(now_rot.y, CtrlRotnext_angle, 0.3926991f, 0);
                        if (ride_obj.IsRideMode())
                        {
                            angle = now_rot.y;
                        }
                        chara.SetRotation(0f, angle, 0f);
                        if (chrsts_mos == HAND_OBJMODE.HAND_OBJMODE_HAVING)
                        {
                            chara.SetMotion("持ち上げ立ち", MTN.PLAY);
                        }
                        else
                        {
                            chara.SetMotion(GetWalkMotion(scene), MTN.PLAY);
                        }
                        ride_obj.SetRideObjectMotion(scene, GetWalkMotion(scene));
                    }
                }
            }
            // Starts push control for code 1001. navi_use becomes 1002 when the push took and 0
            // when it did not.
            if (!ScriptFunc.IsPartyTalkMode() && !IsTaruHold() && !DqIsOwnViewMode() && cNaviWin.navi_use == 1001)
            {
                sNaviInfo naviinfo;
                cNaviWin.GetNaviInfo(out naviinfo, cNaviWin.GetPressNum());
                CMapParts mparts = naviinfo.mparts;
                if (mparts)
                {
                    bool push_ok = false;
                    push_ok = true;
                    if (mparts && push_ok)
                    {
                        dq_ctrl_ext.InitPushCtrl(scene, velo, mparts);
                    }
                    if (dq_ctrl_ext.IsPushControl())
                    {
                        cNaviWin.navi_use = 1002;
                    }
                    else
                    {
                        cNaviWin.navi_use = 0;
                    }
                }
            }
            break;
        }
        // A throw starts for a held object in the HAVING stage when navi_use is in 201 to 299 or
        // auto mode is on.
        if ((cNaviWin.navi_use > 200 && cNaviWin.navi_use < 300 || IsHandObjAutoMode()) && chrsts_hand_obj && chrsts_mos == HAND_OBJMODE.HAND_OBJMODE_HAVING)
        {
            throw_flag = true;
        }
        // A lift pick (1 to 99) with nothing held boots a task. If the part is blocked for an
        // event, that event number boots instead and the pick is dropped. Otherwise a type 2 task
        // runs hand_func_start and navi_use moves to 101 to 103.
        if (cNaviWin.navi_use > 0 && cNaviWin.navi_use < 100 && !DqIsOwnViewMode() && !chrsts_hold && chrsts_mos == HAND_OBJMODE.HAND_OBJMODE_NONE)
        {
            sNaviInfo naviinfo;
            cNaviWin.GetNaviInfo(out naviinfo, cNaviWin.GetPressNum());
            CMapParts mparts = naviinfo.mparts;
            if (mparts && !chrsts_hold)
            {
                chrsts_hand_ptr = mparts;
                MAINCHECK_BOOTTASK bt = new MAINCHECK_BOOTTASK();
                int prevent_quest = 0;
                prevent_quest = dq_ctrl_ext.IsProhibitThrowObjJyoro(mparts);
                if (0 < prevent_quest)
                {
                    bt.type = 1;
                    bt.main_val = prevent_quest;
                    cNaviWin.navi_use = 0;
                    FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.PadTouchOnHold);
                }
                else if (!dq_ctrl_ext.IsThrowControl())
                {
                    bt.type = 2;
                    bt.main_val = 1;
                    bt.func_exe = new MAINBOOT_FUNC(hand_func_start);
                    cNaviWin.navi_use += 100;
                    if (cNaviWin.navi_use == 103)
                    {
                        UIDebug.Log("I get JYORO");
                    }
                }
                dq_main.EvBoot.SetBootTask(bt);
            }
            chrsts_hand_throw_fast_input = false;
            chrsts_hand_throw_endwait = 0;
        }
        // Per-character timing for control ids 0 to 4, compared with the motion's frame wait;
        // other ids use entry 0.
        float hold_wait = hold_timing[0];
        float throw_wait = throw_timing[0];
        float lift_wait = wait_timing[0];
        float hokan_rate = 0.2f;
        if (controlCharaID >= 0 && controlCharaID < 5)
        {
            hold_wait = hold_timing[controlCharaID];
            throw_wait = throw_timing[controlCharaID];
            lift_wait = wait_timing[controlCharaID];
            hokan_rate = throw_to_hokan_rate_tbl[controlCharaID];
        }
        // Lifting: the object attaches once the lift motion reaches hold_wait, and button 30 is
        // remembered as an early throw request. A throw is allowed from lift_wait on. At motion
        // end the stage becomes HAVING. The special case on map "d04" (flag 27 unset, chapter 10
        // at 8 or more) blocks the early throw and boots event 1100 when the lift ends.
        if (chrsts_mos == HAND_OBJMODE.HAND_OBJMODE_LIFTING)
        {
            bool joro_event = false;
            if (dq_mapjump.GetNowMapNo() == dq_mapinfo.SearchMapNo("d04") && !dq_main.SaveData.GetBitFlag(27) && dq_taru.CheckHoldObj(chrsts_hand_ptr) == HoldObjType.Joro && 8 <= dq_main.SaveData.Scenario.GetChapter(10))
            {
                joro_event = true;
            }
            if (!chrsts_hand_obj)
            {
                string motion_name = chara.GetNowMotionName();
                if (motion_name != null && Conversion.strcmp(motion_name, "持ち上げ") == 0)
                {
                    if (chara.GetNowFrameWait() >= hold_wait)
                    {
                        chrsts_hand_obj = true;
                        CTaru taru = pGetActiveTaru();
                        if (taru)
                        {
                            taru.Hold(chrsts_hand_ptr, chara);
                        }
                        dq_sound.SystemSePlay(10);
                    }
                }
            }
            if (pad.Btn(30))
            {
                fast_input = true;
            }
            if (!joro_event && chrsts_hand_obj && (pad.Btn(30) || fast_input) && lift_wait <= chara.GetNowFrameWait())
            {
                throw_flag = true;
            }
            if (chrsts_mos == HAND_OBJMODE.HAND_OBJMODE_LIFTING && chara.CheckMotionEnd())
            {
                chara.SetMotion("持ち上げ立ち", MTN.PLAY);
                chrsts_mos = HAND_OBJMODE.HAND_OBJMODE_HAVING;
                chrsts_hold = false;
                if (joro_event)
                {
                    MAINCHECK_BOOTTASK bt = new MAINCHECK_BOOTTASK();
                    bt.type = 1;
                    bt.main_val = 1100;
                    dq_main.EvBoot.SetBootTask(bt);
                    fast_input = false;
                    return;
                }
            }
        }
        // A queued type 1 task for 600 cancels the throw.
        if(dq_main.EvBoot.CheckSameTask(1, 600))
        {
            throw_flag = false;
        }
        // Starts the throw motion and stops the character; on map "s14i01" NPC scripts pause until
        // the throw ends.
        if (throw_flag)
        {
            chara.SetChangeStep(hokan_rate);
            chara.SetMotion("投げ", MTN.NO_LOOP);
            velo.x = 0f;
            velo.z = 0f;
            chrsts_hold = true;
            chrsts_mos = HAND_OBJMODE.HAND_OBJMODE_THROWING;
            fast_input = false;
            CheckThrowEventScriptPause(scene, true);
        }
        if (chrsts_mos == HAND_OBJMODE.HAND_OBJMODE_THROWING)
        {
            // Releases when the throw motion reaches throw_wait, or earlier when the barrel
            // collides. The barrel gets its velocity for this character and is handed to the
            // thrown-object manager. The hand is emptied, and the camera starts following the
            // object.
            if (chrsts_hand_obj)
            {
                string motion_name = chara.GetNowMotionName();
                if (motion_name != null && Conversion.strcmp(motion_name, "投げ") == 0)
                {
                    bool throw_ready = false;
                    if (throw_wait <= chara.GetNowFrameWait())
                    {
                        throw_ready = true;
                    }
                    if (!throw_ready)
                    {
                        CTaru taru = pGetActiveTaru();
                        if (taru && taru.Collide())
                        {
                            throw_ready = true;
                        }
                    }
                    if (throw_ready)
                    {
                        mgCMemory work_mem = scene.GetWorkMemory();
                        chara.SetChangeStep(0.2f);
                        CTaru taru = pGetActiveTaru();
                        if (taru)
                        {
                            taru.HoldStep();
                            taru.SetVelocityByChara(controlCharaID);
                            taru.Throw(chara);
                        }
                        if (chrsts_hand_ptr)
                        {
                            chrsts_hand_ptr.SetObjAlpha(1f);
                        }
                        THROW_OBJARG thobj_arg = new THROW_OBJARG();
                        thobj_arg.chara = chara;
                        thobj_arg.taru = taru;
                        thobj_arg.parts = chrsts_hand_ptr;
                        thobj_arg.inhouse = false;
                        dq_main.DqTrowObjMan.Entry(thobj_arg);
                        chrsts_hand_ptr = null;
                        chrsts_hand_obj = false;
                        chrsts_hand_throw_fast_input = false;
                        chrsts_hand_throw_endwait = 0;
                        dq_sound.SystemSePlay(11);
                        chrsts_throw_obj_cameramode = true;
                    }
                }
            }
            else
            {
                // After release, any input sets the fast-input flag. At motion end the character
                // stands, the hold is reset, the torch comes back and NPC scripts resume.
                if (mloop.GamePad.GetPadOn() != 0 || mloop.GamePad.GetPadDown() != 0 || input_pad.x != 0f || input_pad.y != 0f)
                {
                    chrsts_hand_throw_fast_input = true;
                }
                if (chrsts_hand_throw_endwait == 0)
                {
                    if (chara.CheckMotionEnd())
                    {
                        chara.SetMotion(GetStandMotion(scene), MTN.NO_INT);
                        chrsts_hand_throw_endwait++;
                        SwitchTaimatsu(true, true);
                        ResetTaruHold();
                        CheckThrowEventScriptPause(scene, false);
                    }
                }
                else
                {
                    chrsts_hand_throw_endwait++;
                    if (3 < chrsts_hand_throw_endwait)
                    {
                        SwitchTaimatsu(true, true);
                        ResetTaruHold();
                        CheckThrowEventScriptPause(scene, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The event points in reach of pos on the active maps (CMap.GetEvents, action 1): those the talk
    /// button acts on fill m_EventData nearest first (the rest emptied); an automatic one in reach is
    /// raised by the check itself (cNaviWin.auto_event).
    /// </summary>
    private static void GetFuncEvents(dqCScene scene, Vector3 pos)
    {
        CMap[] maps = new CMap[xscene.SCN_MAP_NUM];
        int map_num = scene.GetActiveMap(maps, maps.Length);
        CFuncPoint[] fp = new CFuncPoint[m_EventData.Length];
        MapEventInfo[] info = new MapEventInfo[m_EventData.Length];
        int event_num = 0;
        // Every slot is emptied first, so no event from an earlier call stays in reach.
        for (int i = 0; i < m_EventData.Length; i++)
        {
            m_EventData[i].SetFuncPoint(null);
        }
        for (int i = 0; i < map_num && event_num < m_EventData.Length; i++)
        {
            // Each map may add only as many events as free slots remain.
            int n = maps[i].GetEvents(pos, 1, fp, info, m_EventData.Length - event_num);
            for (int j = 0; j < n; j++, event_num++)
            {
                m_EventData[event_num].SetFuncPoint(fp[j]);
                m_EventData[event_num].param = (CFuncEventData)(object)fp[j].event_data.ShallowCopy();
                m_EventData[event_num].info = info[j];
                // Distance from pos to the translation column of the event's matrix.
                m_EventData[event_num].m_distance = mg_calc.mgDistVector((Vector3)info[j].mat.GetColumn(3), pos);
            }
        }
        // Only the filled front of the table is sorted.
        System.Array.Sort(m_EventData, 0, event_num);
    }

    /// <summary>
    /// Orders by ascending distance, in the shape of a Comparison delegate.
    /// </summary>
    public static int cmpEventFuncSortData(CSceneEventData ha, CSceneEventData hb)
    {
        if (ha.m_distance > hb.m_distance)
        {
            return 1;
        }
        if (ha.m_distance < hb.m_distance)
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// Returns 1 for the listed event numbers and 0 for all others.
    /// </summary>
    private static int CheckCancelDistEvent(int ev_no)
    {
        if (200 == ev_no || 250 == ev_no || 251 == ev_no || 252 == ev_no || 700 == ev_no || 800 == ev_no || 801 == ev_no || 802 == ev_no || 803 == ev_no || 804 == ev_no || 805 == ev_no || 900 == ev_no)
        {
            return 1;
        }
        return 0;
    }

    public static void InitMoveameraAssistColCheckNone()
    {
        _menu_cam_prog = 0;
    }

    /// <summary>
    /// Three-stage menu camera, reset to stage 0 by InitMoveameraAssistColCheckNone. Stage 0 steps
    /// once with step cancel. Stage 1 waits for the right stick to move more than 0.1 from center,
    /// then sets the offset (reference minus character, 25 lower) and runs the script camera reset
    /// and min-distance bypass. Stage 2 steps and runs normal assist each call.
    /// </summary>
    private static void MoveCameraAssistColCheckNone(dqCScene scene)
    {
        CCameraControl camera = scene.GetActiveCamera();
        switch (_menu_cam_prog)
        {
            case 0:
                camera.Step(1f);
                camera.SetStepCancel(true);
                _menu_cam_prog += 1;
                return;
            case 1:
                {
                    if (mg_calc.mgAngleCmp(mloop.GamePad.GetRXf(), 0f, 0.1f) == 0 && mg_calc.mgAngleCmp(mloop.GamePad.GetRYf(), 0f, 0.1f) == 0)
                    {
                        break;
                    }
                    _menu_cam_prog = 2;
                    CCharacter2 controlChara = scene.GetControlChara();
                    Vector3 position = controlChara.GetPosition();
                    Vector3 offset_v = camera.GetRef();
                    mg_calc.mgVu0SubVector(out offset_v, offset_v, position);
                    offset_v.y -= 25f;
                    camera.SetOffsetOfs(offset_v);
                    ScriptStack stack = new ScriptStack(8);
                    stack.PushInt(0);
                    stack.SetPos(0);
                    int pos = 0;
                    ScriptFunc._RESET_CAMERA(stack, 1, ref pos, null);
                    stack.PushBool(true);
                    stack.SetPos(0);
                    pos = 0;
                    ScriptFunc._CAMERA_MINDIST_BYPASS(stack, 1, ref pos, null);
                    return;
                }
            case 2:
                {
                    camera.Step(1f);
                    camera.SetStepCancel(true);
                    CPadControl mainPadCtrl = mloop.GetMainPadCtrl();
                    MoveCameraAssist(scene, mainPadCtrl);
                    return;
                }
            default:
                return;
        }
    }

    /// <summary>
    /// Boot-task callback that starts lifting: lift motion, horizontal velocity cleared, LIFTING
    /// stage, hold set and the character turned to face the part. The torch is hidden. On map
    /// "c03i11", lifting "p_tsubo-2" turns on function point "topo500". It returns 0.
    /// </summary>
    private static int hand_func_start(MAINBOOT_FUNCARG arg)
    {
        MTN dm_mtnflag = MTN.NO_LOOP | MTN.NO_INT;
        dqCScene scene = arg.scene;
        CCharacter2 controlChara = scene.GetControlChara();
        controlChara.SetChangeStep(0.2f);
        controlChara.SetMotion("持ち上げ", dm_mtnflag);
        Vector3 velo = controlChara.GetVelo();
        velo.x = 0f;
        velo.z = 0f;
        chrsts_mos = HAND_OBJMODE.HAND_OBJMODE_LIFTING;
        fast_input = false;
        chrsts_hold = true;
        Vector3 position = controlChara.GetPosition();
        Vector3 rotation = controlChara.GetRotation();
        Vector3 target_pos = Vector3.zero;
        if (chrsts_hand_ptr)
        {
            target_pos = chrsts_hand_ptr.GetPosition();
        }
        Vector3 dir;
        mg_calc.mgVu0SubVector(out dir, target_pos, position);
        mg_calc.mgVu0Normalize(out dir, dir);
        rotation.y = Conversion.atan2f(dir.x, dir.z);
        controlChara.SetRotation(rotation);
        controlChara.SetVelo(velo);
        CtrlRotnext_angle = rotation.y;
        SwitchTaimatsu(false, true);
        int treasureContents = dq_evboot.GetTreasureContents(chrsts_hand_ptr);
        if (dq_mapinfo.SearchMapNo("c03i11") == dq_mapjump.GetNowMapNo() && chrsts_hand_ptr && chrsts_hand_ptr.GetName() != null && Conversion.strcmp(chrsts_hand_ptr.GetName(), "p_tsubo-2") == 0)
        {
            CFuncPoint func_point = scene.SearchFuncPoint("topo500", 6);
            if (func_point)
            {
                func_point.on_flg = true;
                func_point.Enable();
            }
        }
        return 0;
    }

    /// <summary>
    /// Boot-task callback: puts the character in its stand motion unless it is on a ladder or the
    /// field background is loading. It returns 0.
    /// </summary>
    public static int pause_npc_replace_event(MAINBOOT_FUNCARG arg)
    {
        dqCScene scene = arg.scene;
        if (!scene)
        {
            return 0;
        }
        if (!dq_ctrl_ext.CheckLadderMode())
        {
            CCharacter2 controlChara = scene.GetControlChara();
            if (controlChara && !dq_fieldmap.IsFieldLoadBG())
            {
                controlChara.SetMotion(GetStandMotion(scene), MTN.PLAY);
            }
        }
        return 0;
    }

    /// <summary>
    /// Back to walk view; the camera goes back to the position saved by InitEyeCamera only if eye
    /// view had been started, and DRAW_OFF is cleared.
    /// </summary>
    private static void ResetViewMode(dqCScene scene)
    {
        MainViewMode = MAINVIEW.MAINVIEW_WALK;
        CCamera active_Camera = scene.GetActiveCamera();
        if (InitEyeViewFlag)
        {
            active_Camera.SetPos(OwnViewInfo.ViewMode_Pos);
        }
        InitEyeViewFlag = false;
        if (active_Camera)
        {
            active_Camera.Step(-1f);
        }
        scene.ResetStatus(SCNID.CHARA, scene.GetControlCharaID(), SCN_ST.DRAW_OFF);
    }

    /// <summary>
    /// The first shake comes after 60 calls.
    /// </summary>
    private static void InitShakeCamera()
    {
        shake_frame_wait = 60;
        shake_move_impact_flag = false;
    }

    /// <summary>
    /// Works only in CAM_MODE.SHAKE. During a shake, the follow point jitters by (random − 0.5) ×
    /// the shake vector on each axis. x and z decay by 0.94 per call and y drops by 0.1, and the
    /// vector is halved once on its first call. At y = 0 the next wait is 150 plus 60 × a random
    /// value.
    /// </summary>
    private static void ShakeCamera(dqCScene scene, CCameraControl camera)
    {
        if (scene.GetCameraCtrlMode() != CAM_MODE.SHAKE)
        {
            return;
        }
        if (0f < shake_frame_vec.y)
        {
            Vector3 follow = camera.GetFollow();
            follow.x += shake_frame_vec.x * (mg_calc.mgRnd() - 0.5f);
            follow.y += shake_frame_vec.y * (mg_calc.mgRnd() - 0.5f);
            follow.z += shake_frame_vec.z * (mg_calc.mgRnd() - 0.5f);
            camera.SetFollow(follow, 0f);
            shake_frame_vec.x *= 0.94f;
            shake_frame_vec.z *= 0.94f;
            shake_frame_vec.y -= 0.1f;
            if (shake_frame_vec.y <= 0f)
            {
                shake_frame_vec.y = 0f;
            }
            if (shake_move_impact_flag)
            {
                mg_calc.mgVu0ScaleVector(out shake_frame_vec, shake_frame_vec, 0.5f);
                shake_move_impact_flag = false;
            }
            if (shake_frame_vec.y <= 0f)
            {
                shake_frame_wait = (short)(150f + 60f * mg_calc.mgRnd());
            }
            return;
        }
        shake_frame_wait -= 1;
        if (shake_frame_wait < 1)
        {
            shake_move_impact_flag = true;
            shake_frame_vec.x = 9f + 3f * mg_calc.mgRnd();
            shake_frame_vec.y = 6f + 2.4f * mg_calc.mgRnd();
            shake_frame_vec.z = 9f + 3f * mg_calc.mgRnd();
        }
    }

    /// <summary>
    /// Clears hand state, the early-throw input and the idle counter, without touching navi_use or
    /// the barrel the way ResetTaruHold does.
    /// </summary>
    private static void ResetCharaIF()
    {
        chrsts_hold = false;
        chrsts_mos = HAND_OBJMODE.HAND_OBJMODE_NONE;
        chrsts_hand_ptr = null;
        chrsts_hand_obj = false;
        fast_input = false;
        no_input_time = 0;
    }

    /// <summary>
    /// Pauses or resumes NPC scripts only on map "s14i01".
    /// </summary>
    private static void CheckThrowEventScriptPause(dqCScene scene, bool flag)
    {
        if (dq_mapjump.GetNowMapNo() == dq_mapinfo.SearchMapNo("s14i01"))
        {
            if (flag)
            {
                scene.PauseNPCScript();
                return;
            }
            scene.PlayNPCScript();
        }
    }

    /// <summary>
    /// Hit test between two points with w set to 1, using the control character's pass attribute.
    /// </summary>
    private static bool CheckConflictObject(COL_SELECT colselect, UNITY_COL_FLAG colflag, sceVu0FVECTOR v1, sceVu0FVECTOR v2)
    {
        v1.w = (v2.w = 1f);
        RaycastHit raycastHit;
        return move.UnityCheckHit(colselect, colflag, v1, v2, out raycastHit, false, COLATR_CHARA_PASS.CTRLCHR, false);
    }

    /// <summary>
    /// Ramps the allowed stick length from the time input has been held, in fixed frames: up to 2
    /// frames input is zeroed, up to 4 the cap is 0.6, it rises to 1.0 by frame 12, and after that
    /// there is no cap. Example at 30 fps: 0.2 s held gives a cap of 0.6 + 1.5 × 0.0667 = 0.7, so
    /// (1, 0) becomes (0.7, 0).
    /// </summary>
    private static void InputVolumeRestriction(ref float fx, ref float fy)
    {
        float talk_time = 2f / App.FixedFrameRate;
        float move_start = 4f / App.FixedFrameRate;
        float shift_end = 12f / App.FixedFrameRate;
        float shift_rate = 0.39999998f / (shift_end - move_start);
        if (move_time > shift_end)
        {
            return;
        }
        if (move_time <= talk_time)
        {
            fx = (fy = 0f);
            return;
        }
        float limit = 0.6f;
        if (move_time > move_start)
        {
            limit = 0.6f + shift_rate * (move_time - move_start);
        }
        float abs_x = Mathf.Abs(fx);
        float abs_y = Mathf.Abs(fy);
        float len = Mathf.Sqrt(abs_x * abs_x + abs_y * abs_y);
        if (len > limit)
        {
            fx = fx * limit / len;
            fy = fy * limit / len;
        }
    }

    /// <summary>
    /// The door-bump threshold of 20 frames, written as a literal in dqMainCtrl.
    /// </summary>
    private const int colhit_evcount = 20;

    public const int TORCH_LV_CTRL = 1;

    /// <summary>
    /// 256 slots for event points in reach; GetFuncEvents fills them nearest first.
    /// </summary>
    private static CSceneEventData[] m_EventData = mg_memory.NEW_TABLE<CSceneEventData>(null, 256);

    private const float DQ_SLOPE_LIMMIT = 60f;

    private const float DQ_MOTCHNG_SPEED = 0.8f;

    private static float player_position_spring = 1f;

    private const int NOINPUT_TIME_CHECK = 180;

    private const float DBG_HIGHT = 260000f;

    private const float DBG_HIGHT_2 = 920000f;

    /// <summary>
    /// Delta frames spent moving into collision; compared with 20 for the door bump.
    /// </summary>
    private static int colhit_count = 0;

    private static int colhit_continue = 0;

    private static short snd_cnt = 0;

    private static short snd_move_cnt = 0;

    private static int play_se_no = -1;

    private static bool slip_flag = false;

    private static int move_frame = 0;

    /// <summary>
    /// Seconds the stick has been held, capped at 12 fixed frames.
    /// </summary>
    private static float move_time = 0f;

    private static float max_x = 0f;

    private static float max_y = 0f;

    public static MAIN_CTRL_INFO main_ctrl_info = new MAIN_CTRL_INFO();

    /// <summary>
    /// Current view; many branches in dqMainCtrl and the camera code switch on it.
    /// </summary>
    public static MAINVIEW MainViewMode = MAINVIEW.MAINVIEW_WALK;

    private static bool move_chara = false;

    private static short horse_sound_cnt = 0;

    private static float horse_sound_dist = 0f;

    /// <summary>
    /// Event numbers that keep the character riding; the scan stops at -1.
    /// </summary>
    private static short[] ride_ok_event_no = new short[]
    {
		700,
		800,
		805,
		-1
	};

    /// <summary>
    /// Auto-rotation switch and its wrapped target yaw, set by DqCharaAutoRot.
    /// </summary>
    private static bool CharaAngleTargetFlag = false;

    private static float CharaAngleTarget = 0f;

    private static float CharaCameraAngleSub = 0f;

    /// <summary>
    /// Yaw NormalCharaIF keeps turning toward after input stops.
    /// </summary>
    private static float CtrlRotnext_angle = 0f;

    private static bool event_kanoke_draw = false;

    private static bool InitEyeViewFlag = false;

    /// <summary>
    /// Calls left before an exit request from first-person view is obeyed.
    /// </summary>
    public static sbyte EyeViewRecoverWait = 0;

    private static OWNVIEW_INFO OwnViewInfo;

    /// <summary>
    /// Still frames counted toward the idle motion at 180.
    /// </summary>
    private static int no_input_time = 0;

    /// <summary>
    /// Set from lift start until the lift ends, and again for the throw; it blocks walk control in
    /// NormalCharaIF.
    /// </summary>
    private static bool chrsts_hold = false;

    /// <summary>
    /// Hand-object stage: NONE, LIFTING, HAVING, THROWING.
    /// </summary>
    private static HAND_OBJMODE chrsts_mos = HAND_OBJMODE.HAND_OBJMODE_NONE;

    /// <summary>
    /// Part being lifted or carried; cleared at release.
    /// </summary>
    private static CMapParts chrsts_hand_ptr = null;

    /// <summary>
    /// True once the object is attached to the character.
    /// </summary>
    private static bool chrsts_hand_obj = false;

    /// <summary>
    /// When set, the character stops moving and holding gives way to a throw.
    /// </summary>
    private static bool handobj_automode = false;

    private static bool chrsts_throw_obj_cameramode = false;

    private static float _slip_check_density = 0f;

    private static bool fast_input = false;

    private static TORCH_INFO torch_info = new TORCH_INFO();	// a record held from the start (the C++ static struct)

    private static short torch_fire_num;

    private static CFireTorch torch_fire = null;

    private const int TORCH_INFO_NUM = 16;

    private static DRAWTORCH_FIRE_INFO[] drawtorch_fire_info = new DRAWTORCH_FIRE_INFO[TORCH_INFO_NUM];

    private static bool HandObjectInfoSaveFlag = false;

    private static HANDOBJ_INFO HandObjInfo;

    private static sbyte _menu_cam_prog = 0;

    public static sNaviInfo naviInfo_buf = default(sNaviInfo);

    /// <summary>
    /// hold_timing, throw_timing and wait_timing are frame-wait thresholds for attach, release and
    /// early throw, indexed by control character id 0 to 4.
    /// </summary>
    private static float[] hold_timing = new float[]
    {
		0.45f,
		0.315f,
		0.26f,
		0.292f,
		0.45f
	};

    private static float[] throw_timing = new float[]
    {
		0.306f,
		0.306f,
		0.383f,
		0.383f,
		0.497f
	};

    private static float[] wait_timing = new float[]
    {
		0.3f,
		0.76f,
		0.8f,
		0.8f,
		0.5f
	};

    /// <summary>
    /// Motion blend rate into the throw, per control character id.
    /// </summary>
    private static float[] throw_to_hokan_rate_tbl = new float[]
    {
		0.2f,
		0.4f,
		0.2f,
		0.2f,
		0.2f
	};

    private static bool chrsts_hand_throw_fast_input = false;

    private static sbyte chrsts_hand_throw_endwait = 0;

    private const float WALK_MAX_VOLUME = 0.6f;

    private const float RUN_MAX_VOLUME = 1f;

    private const float SHIFT_VOLUME_RATE = 0.049999997f;

    private const int LIMIT_TALK_FRAME = 2;

    private const int LIMIT_MOVE_FRAME = 4;

    private const int SHIFT_MOVE_FRAME = 12;

    private static sceVu0FVECTOR[] record_v = new sceVu0FVECTOR[2];

    private static int record_vec_num = 0;

    private static float town_camera_prevdistance;

    private static float town_camera_prevheight;

    private static sceVu0FVECTOR town_camera_prev_ref;

    /// <summary>
    /// Calls left until the next shake starts, and the current shake vector.
    /// </summary>
    private static short shake_frame_wait = 0;

    private static bool shake_move_impact_flag = false;

    private static Vector3 shake_frame_vec;
}
