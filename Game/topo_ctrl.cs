/*
 * Runs the MAINVIEW_TOPO control mode through static state shared by all methods, so it drives one
 * controlled character at a time. InitTopoCtrl sets the view mode, resets that state, tunes the
 * camera and character, and switches the GUI, and EndTopCtrl hands control back to MAINVIEW_WALK.
 * Each frame TopoCtrl passes to TopoCharaIF, which turns pad input into velocity, motion, facing
 * and pitch, using collision checks through move. TopoMoveCheck smooths a slope height from a
 * collision result, which TopoCharaIF adds to the position. MoveCameraAssistTopo frames the camera
 * from the foot attribute TopoCharaIF records. The camctrl.unityControlEye flag toggles a
 * first-person view in both directions.
 */
using UnityEngine;
public static class topo_ctrl
{
	public const float TOPO_WIDTH = 1.5f;
	public const float TOPO_CHECK_WIDTH = 1.5f;
	public const float TOPO_TALL = 8f;
	public const float TOPO_HALF_TALL = 4f;
	public const float TOPO_GRAVITY = 0.2f;
	private static float topoSpeed = 0f;
	private static float topoAcc;
	/// <summary>
	/// Smoothed vertical offset that TopoCharaIF adds to the character position, from 0 on flat
	/// ground up to 1.5 on steep ground.
	/// </summary>
	private static float topoSlopeY;
	private static float topoSlopeYold;
	private static int topoFlyCnt;
	private static bool bTopoSlope;
	private static int topo_cmr_cnt;
	private static sceVu0FVECTOR topo_cmr_user_pos;
	private static CameraParam topoCamParam = new CameraParam();
	/// <summary>
	/// Frames left in a roll: set to 8 when a roll starts and counted down once per moving frame.
	/// </summary>
	private static int topo_rolling;
	/// <summary>
	/// 1 while the first-person view is active; both TopoCharaIF and MoveCameraAssistTopo branch on
	/// it.
	/// </summary>
	private static int topo_subjective;
	/// <summary>
	/// Attribute of the last ground polygon under the feet; it slows movement on TOPO_BROOM and
	/// widens the camera on TOPO_STAIRS or TOPO_BROOM.
	/// </summary>
	private static COLATR_CHARA_ATARI topo_footattr;
	public static void InitTopoCtrl(dqCScene scene)
	{
		dq_ctrl.MainViewMode = MAINVIEW.MAINVIEW_TOPO;
		topo_ctrl.topoSpeed = 0f;
		topo_ctrl.topoAcc = 0f;
		topo_ctrl.topoSlopeY = (topo_ctrl.topoSlopeYold = 0f);
		topo_ctrl.topoSlopeY = 0f;
		topo_ctrl.topo_rolling = 0;
		topo_ctrl.topo_subjective = 0;
		topo_ctrl.topo_footattr = COLATR_CHARA_ATARI.NONE;
		topo_ctrl.topoFlyCnt = 0;
		CCameraControl cCameraControl = scene.GetActiveCamera();
		topo_ctrl.topo_cmr_user_pos = (sceVu0FVECTOR)cCameraControl.GetPos();
		cCameraControl.GetParam().min_dist = 40f;
		cCameraControl.GetParam().max_dist = 80f;
		cCameraControl.GetParam().grd_height = 10f;
		cCameraControl.GetParam().min_height = -25f;
		cCameraControl.GetParam().max_def_height = 20f;
		cCameraControl.GetParam().min_def_height = -15f;
		CCameraPadControlParam cCameraPadControlParam = new CCameraPadControlParam();
		cCameraPadControlParam.rotv_analog = 1f;
		cCameraControl.SetPadCtrlParam(cCameraPadControlParam);
		cCameraControl.SetDistance(50f);
		cCameraControl.SetHeight(20f);
		cCameraControl.SetSpeed(4f, -1f);
		cCameraControl.Step(-1f);
		topo_ctrl.topoCamParam.max_dist = 25f;
		topo_ctrl.topoCamParam.min_dist = 15f;
		topo_ctrl.topoCamParam.max_height = 50f;
		topo_ctrl.topoCamParam.min_height = -20f;
		topo_ctrl.topoCamParam.grd_height = 2.5f;
		cCameraControl.SetHeight(50f);
		topo_ctrl.bTopoSlope = false;
		topo_ctrl.topo_cmr_cnt = 0;
		CCharacter2 controlChara = scene.GetControlChara();
		controlChara.SetFadeFlag(true);
		controlChara.SetDistClipFlag(true);
		controlChara.SetNearDist(5f);
		// The footstep sound depends on the motion playing now, so it is Topo2 only if the
		// character is already running.
		controlChara.SetFootSeNo((int)topo_ctrl.GetTopoFootSeNo(controlChara));
		FieldGUIManager.Get().SetControlType(FieldControllerType.Topo);
	}
	public static void TopoCtrl(dqCScene scene, ref UnityEngine.Vector3 velo, sceVu0FVECTOR pad)
	{
		topo_ctrl.TopoCharaIF(scene, ref velo, pad);
	}
	public static void TopoMoveCheck(MoveCheckInfo info)
	{
		float slope = 0f;
		if (info.foot)
		{
			topo_ctrl.topoFlyCnt = 0;
			CCPoly fpoly = info.fpoly;
			// upDot is the cosine of the ground's tilt, clamped at 0.5 (60 degrees), so slope runs
			// from 0 to 1.5; a 45 degree floor gives about (1 - 0.707) * 3 = 0.88.
			float upDot = mg_calc.mgVu0InnerProduct(UnityEngine.Vector3.up, fpoly.normal);
			if (upDot < 0.5f)
			{
				upDot = 0.5f;
			}
			slope = (1f - upDot) * 3f;
		}
		else
		{
			// In the air the target slope is 0, so the offset decays back toward flat.
			topo_ctrl.topoFlyCnt++;
			slope = 0f;
		}
		// Each call closes half the gap to the target, so from 0 toward 1.5 it reads 0.75, then
		// 1.125.
		topo_ctrl.topoSlopeY += (slope - topo_ctrl.topoSlopeY) / 2f;
	}
	public static float GetTopoSlopeY()
	{
		return topo_ctrl.topoSlopeY;
	}
	public static void EndTopCtrl(dqCScene scene)
	{
		CCameraControl cCameraControl = scene.GetActiveCamera();
		cCameraControl.SetPadCtrlParam(null);
		dq_ctrl.MainViewMode = MAINVIEW.MAINVIEW_WALK;
		FieldGUIManager.Get().SetControlType(FieldControllerType.Default);
	}
	public static void TopoCharaIF(dqCScene scene, ref UnityEngine.Vector3 velo, sceVu0FVECTOR pad)
	{
		mgCDrawManager drawManager = mglib.mgGetDrawManager();
		CCharacter2 controlChara = scene.GetControlChara();
		if (null == controlChara)
		{
			return;
		}
		CCamera activeCamera = scene.GetActiveCamera();
		// Scales gravity by the draw rate: the pull each frame is 0.2 times this value.
		float frameScale = (float)drawManager.GetFrameRate60() / 2f;
		UnityEngine.Vector3 position = controlChara.GetPosition();
		UnityEngine.Vector3 rotation;
		UnityEngine.Vector3 startRotation = controlChara.GetRotation();
		velo = controlChara.GetVelo();
		// While in first person, the flag only signals leaving it; the character does not move on
		// that frame, and the flag is cleared in both cases.
		if (topo_ctrl.topo_subjective != 0)
		{
			if (camctrl.unityControlEye)
			{
				topo_ctrl.topo_subjective = 0;
				FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.FirstPersonView);
				FieldGUIManager.Get().ForceCloseFlickTab();
				FieldGUIManager.Get().ChangeUpperCameraControl(FieldCameraControl.ViewMode.ThirdPersonView);
			}
			camctrl.unityControlEye = false;
			return;
		}
		// Entering first person stops the character in its stand motion, with gravity as the only
		// velocity, and returns without moving.
		if (camctrl.unityControlEye)
		{
			controlChara.SetMotion(dq_ctrl.GetStandMotion(scene), MTN.PLAY);
			topo_ctrl.topo_subjective = 1;
			mg_calc.mgZeroVector(out velo);
			velo.y -= 0.2f * frameScale;
			controlChara.SetVelo(velo);
			dq_ctrl.InitEyeCamera(scene, activeCamera, controlChara);
			FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.FirstPersonView);
			FieldGUIManager.Get().ForceSetFlickTab();
			FieldGUIManager.Get().ChangeUpperCameraControl(FieldCameraControl.ViewMode.FirstPersonView);
			camctrl.unityControlEye = false;
			return;
		}
		position.y += topo_ctrl.topoSlopeY;
		float angle = activeCamera.GetAngleY();
		float padX = pad.x;
		float padY = pad.y;
		// Dead zone and two speed levels: below 0.1 there is no input; from 0.1 up to 0.8 the
		// stick is normalised to length 0.5, so (0.15, 0.2) of length 0.25 becomes (0.3, 0.4);
		// from 0.8 upward it is used as is.
		float padLen = Conversion.sqrtf(padX * padX + padY * padY);
		float padScale = 1f;
		if (padLen < 0.8f)
		{
			if (padLen < 0.1f)
			{
				padScale = 0f;
			}
			else
			{
				padScale = 0.5f / padLen;
			}
		}
		padX *= padScale;
		padY *= padScale;
		// Rotates the stick by the camera's yaw so that pushing up moves away from the camera in
		// world X/Z.
		float moveX = padX * Conversion.cosf(angle) + padY * Conversion.sinf(angle);
		float moveZ = -padX * Conversion.sinf(angle) + padY * Conversion.cosf(angle);
		moveX *= GameDeltaFrame.MOTSPEED_ADJUSTRATE(1f);
		moveZ *= GameDeltaFrame.MOTSPEED_ADJUSTRATE(1f);
		if (topo_ctrl.topo_footattr == COLATR_CHARA_ATARI.TOPO_BROOM)
		{
			moveX *= 0.6f;
			moveZ *= 0.6f;
		}
		float angleDiff = 0f;
		MoveCheckInfo moveCheckInfo = new MoveCheckInfo();
		int moving = 0;
		int checkSlope = 0;
		float pitch = startRotation.x;
		velo.x = moveX;
		velo.z = moveZ;
		velo.y -= 0.2f * frameScale;
		if (moveX != 0f || moveZ != 0f)
		{
			controlChara.SetChangeStep(0.2f);
			moving = 1;
			UnityEngine.Vector3 moveRotation = controlChara.GetRotation();
			moveCheckInfo.width = 1.5f;
			moveCheckInfo.check_width = 1.5f;
			moveCheckInfo.half_tall = 4f;
			moveCheckInfo.tall = 8f;
			UnityEngine.Vector3 checkedPos;
			// Collision may change velo; the later speed and damping steps work on the adjusted
			// value.
			move.UnityMoveCheck(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, position, ref velo, out checkedPos, ref moveCheckInfo, COLATR_CHARA_PASS.CTRLCHRONLY, false, true);
			checkSlope = 1;
			angle = Conversion.atan2f(moveX, moveZ);
			// Turns only 0.3 of the way toward the input direction each frame; a gap above 1
			// radian halves the 0.8 damping again, to 0.4, so sharp turns slow the character.
			float newAngle = mg_calc.mgAngleInterpolate(moveRotation.y, angle, 0.3f, 0);
			angleDiff = mg_calc.mgAbs(angle - newAngle);
			velo[0] *= 0.8f;
			velo[2] *= 0.8f;
			if (angleDiff > 1f)
			{
				velo[0] *= 0.5f;
				velo[2] *= 0.5f;
			}
			rotation = controlChara.GetRotation();
			controlChara.SetRotation(rotation.x, newAngle, 0f);
			// This speed is the length of the whole velo, gravity included, and picks run at 0.5
			// or more, otherwise walk; no motion is set during a roll.
			float speed = mg_calc.mgDistVector(velo);
			if (topo_ctrl.topo_rolling == 0)
			{
				if (speed >= 0.5f)
				{
					controlChara.SetMotion("走り", MTN.PLAY);
				}
				else
				{
					controlChara.SetMotion("歩き", MTN.PLAY);
				}
			}
		}
		else
		{
			// Letting go of the stick ends any roll in progress.
			topo_ctrl.topo_rolling = 0;
			if (topo_ctrl.topo_rolling == 0)
			{
				controlChara.SetMotion(dq_ctrl.GetStandMotion(scene), MTN.PLAY);
				moving = 0;
			}
			position = controlChara.GetPosition();
			UnityEngine.Vector3 standRotation = controlChara.GetRotation();
			moveCheckInfo.width = 1.5f;
			moveCheckInfo.check_width = 1.5f;
			moveCheckInfo.half_tall = 4f;
			moveCheckInfo.tall = 8f;
			// When standing still, only gravity remains in velo, so the check just settles the
			// character onto the ground.
			velo.z = (velo.x = 0f);
			UnityEngine.Vector3 checkedPos;
			move.UnityMoveCheck(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, position, ref velo, out checkedPos, ref moveCheckInfo, COLATR_CHARA_PASS.CTRLCHRONLY, false, true);
			if (moveCheckInfo.foot)
			{
				// Ground with a normal Y under 0.98 counts as a slope, and the pitch is measured
				// below; near-flat ground sets the target pitch to 0.
				if (mg_calc.mgAbs(moveCheckInfo.fpoly.normal[1]) < 0.98f)
				{
					moving = 0;
					checkSlope = 1;
				}
				else
				{
					pitch = 0f;
				}
			}
			// A body still tilted more than 0.2 radians uses "四足立ち" instead of the stand motion.
			if (topo_ctrl.topo_rolling == 0 && mg_calc.mgAbs(standRotation.x) > 0.2f)
			{
				controlChara.SetMotion("四足立ち", MTN.PLAY);
				moving = 0;
			}
		}
		// Pad buttons 16 or 32 start an 8-frame roll only while moving and not already rolling;
		// MTN.NO_INT is used for it.
		if (moving != 0 && topo_ctrl.topo_rolling == 0 && (input.GamePad.Down(16) || input.GamePad.Down(32)))
		{
			topo_ctrl.topo_rolling = 8;
			controlChara.SetMotion("でんぐり返し", MTN.NO_INT);
		}
		else if (topo_ctrl.topo_rolling > 0)
		{
			topo_ctrl.topo_rolling--;
		}
		if (moveCheckInfo.foot)
		{
			topo_ctrl.topo_footattr = moveCheckInfo.fpoly.attr.atari;
		}
		// Pitch comes from two vertical rays, from 5 above to 5 below, one at the feet and one 2
		// units ahead along the facing; a front hit 1 unit lower gives atan2(1, 2), about 26.6
		// degrees.
		if (checkSlope != 0)
		{
			UnityEngine.Vector3 facing = controlChara.GetRotation();
			UnityEngine.Vector3 forward = new UnityEngine.Vector3(0f, 0f, 2f);
			UnityEngine.Vector3 hereFrom = position;
			hereFrom.y += 5f;
			UnityEngine.Vector3 hereTo = position;
			hereTo.y -= 5f;
			UnityEngine.Matrix4x4 rotMatrix;
			mg_calc.mgRotMatrixY(out rotMatrix, facing.y);
			mg_calc.mgApplyMatrixW0(out forward, rotMatrix, forward);
			UnityEngine.Vector3 frontFrom = position + forward;
			frontFrom.y += 5f;
			UnityEngine.Vector3 frontTo = position + forward;
			frontTo.y -= 5f;
			RaycastHit hitHere = default(RaycastHit);
			bool hasHere = move.UnityCheckHit(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, hereFrom, hereTo, out hitHere, false, COLATR_CHARA_PASS.THROWOBJ, false);
			RaycastHit hitFront = default(RaycastHit);
			bool hasFront = move.UnityCheckHit(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, frontFrom, frontTo, out hitFront, false, COLATR_CHARA_PASS.THROWOBJ, false);
			if (hasHere && hasFront)
			{
				UnityEngine.Vector3 posHere = Conversion.ToDQ8Pos(hitHere.point);
				UnityEngine.Vector3 posFront = Conversion.ToDQ8Pos(hitFront.point);
				float forwardDist = mg_calc.mgDistVector(forward);
				float heightDiff = posHere.y - posFront.y;
				pitch = Conversion.atan2f(heightDiff, forwardDist);
			}
			else
			{
				pitch = 0f;
			}
			pitch = mg_calc.mgAngleLimit(pitch);
			// A missed ray or a slope steeper than 65 degrees gives a flat target instead.
			if (pitch > Conversion.DEG2RAD(65f) || pitch < -Conversion.DEG2RAD(65f))
			{
				pitch = 0f;
			}
		}
		UnityEngine.Vector3 finalRotation = controlChara.GetRotation();
		// Eases the current pitch toward the target with mgAngleInterpolate; yaw is kept, and roll
		// is always 0.
		controlChara.SetRotation(mg_calc.mgAngleInterpolate(finalRotation.x, pitch, 2f, 1), finalRotation.y, 0f);
	}
	public static void MoveCameraAssistTopo(dqCScene scene, CPadControl pad)
	{
		if (null == scene)
		{
			return;
		}
		CCharacter2 controlChara;
		if ((controlChara = scene.GetControlChara()) == null)
		{
			return;
		}
		CCameraControl activeCamera;
		if ((activeCamera = scene.GetActiveCamera()) == null)
		{
			return;
		}
		CameraParam cpm;
		if ((cpm = activeCamera.GetParam()) == null)
		{
			return;
		}
		activeCamera.sample_flag = false;
		// In first person the eye camera handles everything, so none of the framing below applies.
		activeCamera.SetPadCtrlParam_roth_analog(0.022f);
		if (topo_ctrl.topo_subjective != 0)
		{
			dq_ctrl.EyeCamera(scene, activeCamera, controlChara, false);
			return;
		}
		UnityEngine.Vector3 position;
		UnityEngine.Vector3 position2 = controlChara.GetPosition();
		UnityEngine.Vector3 rotation = controlChara.GetRotation();
		// Stairs and broom ground use a further and higher framing; other ground keeps the camera
		// close and near foot height.
		if (topo_ctrl.topo_footattr == COLATR_CHARA_ATARI.TOPO_STAIRS || topo_ctrl.topo_footattr == COLATR_CHARA_ATARI.TOPO_BROOM)
		{
			cpm.min_dist = 35f;
			cpm.max_dist = 45f;
			cpm.min_height = 25f;
			cpm.max_height = 35f;
			cpm.grd_height = 6f;
		}
		else
		{
			cpm.max_height = 0f;
			cpm.min_height = -6f;
			cpm.max_dist = 25f;
			cpm.min_dist = 18f;
			cpm.grd_height = 2f;
			cpm.mndst_h = (cpm.mxdst_h = 2.5f);
		}
		// While pad analog 7 is non-zero, stores the camera position as a height relative to a
		// point 2.5 above the character.
		if (pad.Analog(7) != 0f)
		{
			topo_ctrl.topo_cmr_user_pos = (sceVu0FVECTOR)activeCamera.GetPos();
			topo_ctrl.topo_cmr_user_pos.y -= position2.y + 2.5f;
		}
		position = activeCamera.GetPos();
		position.y -= position2.y + 2.5f;
		if (position.y < cpm.max_def_height && position.y > cpm.min_def_height)
		{
			cpm.max_def_height = 20f;
			cpm.min_def_height = -15f;
		}
		activeCamera.SetFollow(position2, 5f);
		UnityEngine.Vector4 cameraPos = (UnityEngine.Vector4)activeCamera.GetPos();
		UnityEngine.Vector3 target = position2;
		target.y += 2.5f;
		cameraPos.w = 2f;
		RaycastHit raycastHit;
		// Sphere cast of radius 2 from the camera to 2.5 above the character; on each blocked
		// frame height_offset rises by 1 until it reaches 10, and topo_cmr_cnt reloads to 30 when
		// it runs out.
		bool flag = move.UnityCheckHitSphere(COL_SELECT.CAMERA, UNITY_COL_FLAG.Map, (UnityEngine.Vector3)cameraPos, target, cameraPos.w, out raycastHit, COLATR_CHARA_PASS.CTRLCHRONLY);
		if (flag)
		{
			if (topo_ctrl.topo_cmr_cnt <= 0)
			{
				topo_ctrl.topo_cmr_cnt = 30;
			}
			if (cpm.height_offset < 10f)
			{
				cpm.height_offset += 1f;
			}
			topo_ctrl.topo_cmr_cnt--;
		}
		// Camera debug level 1 or higher moves the camera with COL_SELECT.NONE instead of
		// COL_SELECT.CAMERA.
		if (mloop.DebugInfo.CameraDebug >= 1)
		{
			activeCamera.MoveCamera(pad, rotation, COL_SELECT.NONE, UNITY_COL_FLAG.Map);
		}
		else
		{
			activeCamera.MoveCameraStep(pad, rotation, COL_SELECT.CAMERA, UNITY_COL_FLAG.Map);
		}
	}
	public static COLATR_CHARA_FOOT GetTopoFootSeNo(CCharacter2 chara)
	{
		COLATR_CHARA_FOOT result = COLATR_CHARA_FOOT.Topo1;
		string nowMotionName = chara.GetNowMotionName();
		if (nowMotionName != null && nowMotionName == "走り")
		{
			result = COLATR_CHARA_FOOT.Topo2;
		}
		return result;
	}
	public static bool IsTopoSubjective()
	{
		// True only while the first-person view is active.
		bool result = topo_ctrl.topo_subjective == 1;
		return result;
	}
}
