/*
 * Drives the player's vessel on the sea map. It loads the vessel model, two wake characters and a
 * zanpa effect from one pack, and places the vessel when sea control starts. Each frame it turns
 * pad input into a velocity, runs collision-checked movement, adds bobbing, and wraps the vessel
 * around a looping sea. All state lives in static fields, mainly the SHIP_MODE record
 * ship_ctrlinfo, so the call order matters: ShipCtrlInit_2, ShipBaseDataBuild, ShipCtrlBegin_2,
 * then the per-frame ShipCtrl_2, ShipCameraCtrl and ShipViewDrawSea_2, and finally ShipCtrlEnd_2.
 * Landing on a coast goes through mapjump_cnt and mapjump_progress inside ShipCtrl_2. Boarding
 * from the field runs InitShipLandingYesNo_2 and then repeated LoopShipLandingYesNo_2 steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class ship_ctrl2
{
	public const string SHIP_CTRL_PACKPATH = "chara/ctrl_ship.pak";
	/// <summary>
	/// Half extents of the looping sea. ShipCtrl_2 uses the same values as literals: a position
	/// past +86400 or -86400 in x is shifted by 172800, so x = 86500 becomes -86300.
	/// </summary>
	public const float SHIP_LOOPDIST_X_BG = 86400f;
	public const float SHIP_LOOPDIST_Z_BG = 72000f;
	public const int ZANPA_MNUM = 8;

	/// <summary>
	/// Equals the sinking depth and bob amplitude that ShipBaseDataBuild writes into _ship_shizumi
	/// as a literal.
	/// </summary>
	private const float SHIP_FLOATED_YURE_Y = 6f;

	private const float SHIP_CTRL_SEA_POSITION_Y = 0f;

	private const float SHIP_CTRL_CHARA_SCALE = 3.5f;

	/// <summary>
	/// Holds all per-session control state. Because it is a struct held in a static field, every
	/// method changes its members in place through the field path and never through a local copy.
	/// </summary>
	private static ship_ctrl2.SHIP_MODE ship_ctrlinfo = default(ship_ctrl2.SHIP_MODE);

	private static CZanpaEffect ZanpaEff;

	private static float _ship_scale;

	private static float _ship_shizumi;

	private static Vector3 _ship_yure;

	/// <summary>
	/// Name of the function point chosen as the landing target. ShipCtrl_2 sets it and
	/// GetShipMapjumpMapNo_2 hands it out.
	/// </summary>
	private static string field_jumpship_block;

	/// <summary>
	/// Name of the function point the player boarded from. ShipCtrlBegin_2 uses it as a fallback
	/// placement and clears it afterwards.
	/// </summary>
	private static string fromfield_jumpship_block;

	/// <summary>
	/// World position of the landing target point, captured together with field_jumpship_block.
	/// </summary>
	private static Vector3 field_jumpship_funcpos;

	/// <summary>
	/// In the shown code this is only reset to zero in ShipCtrlInit_2 and returned by
	/// GetShipFuncPositionFromField.
	/// </summary>
	private static Vector3 sea_jumpship_funcpos;

	/// <summary>
	/// Function point handed to InitShipLandingYesNo_2 for the current boarding sequence.
	/// </summary>
	private static CFuncPoint g_ship_land_fc;

	/// <summary>
	/// True from InitShipLandingYesNo_2 until ExitShipLandingYesNo_2. While it is set,
	/// ShipCameraCtrl does nothing.
	/// </summary>
	private static bool ship_landing_yesno;

	/// <summary>
	/// Boarding step counter: 0 is idle, 20 turns toward the boarding spot, 21 walks to it, and 22
	/// waits there for the fade.
	/// </summary>
	private static int ship_landing_phase;

	/// <summary>
	/// Target point of a landing jump. While mapjump_progress is 2, ShipCtrl_2 steers the vessel
	/// toward it.
	/// </summary>
	private static CFuncPoint pJumpFp = null;

	/// <summary>
	/// Alpha of the running wake (slot 34). The calm wake always gets 1 minus this value.
	/// </summary>
	private static float hamon_run_ratio = 0f;

	/// <summary>
	/// Change per HamonFadeStep call. -2 marks a finished fade and stops stepping. The -1 set at
	/// init is not that marker, so the first step after init clamps the ratio to 0 and then stops.
	/// </summary>
	private static float hamon_fade_step = 0f;

	/// <summary>
	/// Result of the LoopShipLandingYesNo_2 coroutine, which cannot return a value itself: 0 while
	/// boarding is pending, 1 once the jump to the sea world has completed.
	/// </summary>
	public static int LoopShipLandingYesNo_2_ret = 0;

	/// <summary>
	/// Returns the landing target name, or false with a null output when no target is set.
	/// </summary>
	public static bool GetShipMapjumpMapNo_2(out string _in)
	{
		if (string.IsNullOrEmpty(ship_ctrl2.field_jumpship_block))
		{
			_in = null;
			return false;
		}
		_in = ship_ctrl2.field_jumpship_block;
		return true;
	}

	/// <summary>
	/// Returns the boarding point name, or false with a null output when it is empty.
	/// </summary>
	public static bool GetFieldToShipFunc(out string _in)
	{
		_in = null;
		if (string.IsNullOrEmpty(ship_ctrl2.fromfield_jumpship_block))
		{
			return false;
		}
		_in = ship_ctrl2.fromfield_jumpship_block;
		return true;
	}

	private static Vector3 GetShipFuncPositionFromField()
	{
		return ship_ctrl2.sea_jumpship_funcpos;
	}

	public static Vector3 GetShipFuncPosition()
	{
		return ship_ctrl2.field_jumpship_funcpos;
	}

	private static void InitFadeHamonParam()
	{
		ship_ctrl2.hamon_run_ratio = 0f;
		ship_ctrl2.hamon_fade_step = -1f;
	}

	/// <summary>
	/// Starts a wake cross-fade from the running wake's current alpha. Mode 0 heads to 0 and any
	/// other mode heads to 1, over frm steps. For example, alpha 0.4 with mode 0 and frm 20 gives a
	/// step of -0.02.
	/// </summary>
	public static void FadeHamon(int mode, int frm)
	{
		if (!ship_ctrl2.ship_ctrlinfo.m_ship_eff_run || !ship_ctrl2.ship_ctrlinfo.m_ship_hamon)
		{
			return;
		}
		if (frm < 0)
		{
			return;
		}
		ship_ctrl2.hamon_run_ratio = ship_ctrl2.ship_ctrlinfo.m_ship_eff_run.GetCharaAlpha();
		if (mode == 0)
		{
			ship_ctrl2.hamon_fade_step = (0f - ship_ctrl2.hamon_run_ratio) / frm;
		}
		else
		{
			ship_ctrl2.hamon_fade_step = (1f - ship_ctrl2.hamon_run_ratio) / frm;
		}
	}

	/// <summary>
	/// Advances the fade by one step and clamps it to 0..1, so the last step lands exactly on the
	/// end value. Reaching either end stores the -2 marker. Both wake characters then get the
	/// complementary alphas and are stepped one frame.
	/// </summary>
	public static void HamonFadeStep()
	{
		if (!ship_ctrl2.ship_ctrlinfo.m_ship_eff_run || !ship_ctrl2.ship_ctrlinfo.m_ship_hamon)
		{
			return;
		}
		if (ship_ctrl2.hamon_fade_step == -2f)
		{
			return;
		}
		ship_ctrl2.hamon_run_ratio += ship_ctrl2.hamon_fade_step;
		if (ship_ctrl2.hamon_run_ratio < 0f)
		{
			ship_ctrl2.hamon_run_ratio = 0f;
			ship_ctrl2.hamon_fade_step = -2f;
		}
		if (ship_ctrl2.hamon_run_ratio > 1f)
		{
			ship_ctrl2.hamon_run_ratio = 1f;
			ship_ctrl2.hamon_fade_step = -2f;
		}
		float ratio = 1f - ship_ctrl2.hamon_run_ratio;
		ship_ctrl2.ship_ctrlinfo.m_ship_hamon.SetCharaAlpha(ratio);
		ship_ctrl2.ship_ctrlinfo.m_ship_eff_run.SetCharaAlpha(ship_ctrl2.hamon_run_ratio);
		ship_ctrl2.ship_ctrlinfo.m_ship_hamon.Step(1f);
		ship_ctrl2.ship_ctrlinfo.m_ship_eff_run.Step(1f);
	}

	/// <summary>
	/// Resets the control flag, the camera link, the jump names and the fade state. The loaded
	/// characters are released in ShipCtrlEnd_2, not here.
	/// </summary>
	public static void ShipCtrlInit_2()
	{
		ship_ctrl2.ship_ctrlinfo.flag = false;
		ship_ctrl2.ship_ctrlinfo.m_camera = null;
		ship_ctrl2.field_jumpship_block = string.Empty;
		ship_ctrl2.fromfield_jumpship_block = string.Empty;
		ship_ctrl2.sea_jumpship_funcpos = Vector3.zero;
		ship_ctrl2.ZanpaEff = null;
		ship_ctrl2.InitFadeHamonParam();
	}

	public static void SetShipPositionFP(string func_name)
	{
		if (func_name != null)
		{
			ship_ctrl2.fromfield_jumpship_block = func_name;
		}
	}

	public static bool IsShipCtrl_2()
	{
		return ship_ctrl2.ship_ctrlinfo.flag;
	}

	/// <summary>
	/// True only when a field background is loaded and it is the sea background.
	/// </summary>
	public static bool IsCheckBGShip()
	{
		return dq_fieldmap.IsFieldLoadBG() && dq_fieldmap.IsMapBGMode() == MAPBG.MAPBG_SEA;
	}

	/// <summary>
	/// Applies the "ship_new" camera table entry. Its field of view goes to both the camera and the
	/// projection matrix, and its distance limits go to the camera parameters, while the height
	/// limits are fixed at 0..240 with a default of 300. A fresh pad control parameter set has its
	/// analog vertical rotation speed scaled by 2.2.
	/// </summary>
	public static void SetShipCtrlCamParam_2(dqCScene scene)
	{
		if (!ship_ctrl2.ship_ctrlinfo.m_camera)
		{
			return;
		}
		if (!scene)
		{
			return;
		}
		mgCDrawManager drawManager = mglib.mgGetDrawManager();
		MAP_DEF_CAMERA_INFO camParam = prog_libparam.GetMapCamInfo("ship_new");
		ship_ctrl2.ship_ctrlinfo.m_camera.SetFov(camParam.fov);
		drawManager.SetProjMatrixFov(ship_ctrl2.ship_ctrlinfo.m_camera.GetFovRad());
		CameraParam pp = ship_ctrl2.ship_ctrlinfo.m_camera.GetParam();
		pp.min_dist = camParam.cam_min_dist;
		pp.max_dist = camParam.cam_max_dist;
		pp.min_height = 0f;
		pp.mndst_h = pp.min_height;
		pp.min_def_height = 0f;
		pp.max_height = 240f;
		pp.mxdst_h = pp.mndst_h;
		pp.max_def_height = 300f;
		CCameraPadControlParam c_param = new CCameraPadControlParam();
		c_param.rotv_analog *= 2.2f;
		ship_ctrl2.ship_ctrlinfo.m_camera.SetPadCtrlParam(c_param);
	}

	/// <summary>
	/// Returns 1 when the polygon's atari attribute is LIGHT_ROAD and 0 otherwise, so ShipCtrl_2
	/// can compare it with now_light_road.
	/// </summary>
	private static int IsShipLightRoad(CCPoly poly)
	{
		return (poly.attr.atari != COLATR_CHARA_ATARI.LIGHT_ROAD) ? 0 : 1;
	}

	/// <summary>
	/// Coroutine that resets the vessel state, loads the pack and yields once per frame while the
	/// background read runs. It then builds three scene characters: slot 32 is the vessel and
	/// becomes the control character, slot 33 is m_ship_hamon, and slot 34 is m_ship_eff_run. A
	/// pack entry that is missing leaves its field null. The zanpa effect is created only when the
	/// pack itself loads.
	/// </summary>
	public static IEnumerator ShipBaseDataBuild(dqCScene scene, mgCStack stack)
	{
		mgCTextureManager texman = mglib.mgGetTextureManager();
		FileBytePtr read_buf = scene.GetReadBufferEasy();
		ship_ctrl2._ship_scale = 3.5f;
		ship_ctrl2._ship_shizumi = 6f;
		ship_ctrl2._ship_yure = new Vector3(0f, 0f, 0f);
		ship_ctrl2.ship_ctrlinfo.m_ship_chara = null;
		ship_ctrl2.ship_ctrlinfo.m_ship_hamon = null;
		ship_ctrl2.ship_ctrlinfo.m_ship_eff_run = null;
		ship_ctrl2.ship_ctrlinfo.m_ship_eff_zanpa = null;
		ship_ctrl2.ship_ctrlinfo.p_zanpa = default(ship_ctrl2.SHIP_ZANPA);
		ship_ctrl2.ship_ctrlinfo.p_line_zanpa = null;
		ship_ctrl2.ship_ctrlinfo.not_inputtime = 0;
		if (file.LoadFile2("chara/ctrl_ship.pak", ref read_buf))
		{
			while (file.ReadBGSync())
			{
				yield return null;
			}
			FileBytePtr pkdata = file.GetPackFile(read_buf, "sh003.chr");
			if (pkdata)
			{
				// The "ship" texture name setting brackets only the vessel load and is cleared
				// with null right after it.
				texman.TextureNameCat("ship");
				scene.LoadChara(32, pkdata, mloop._chara_build_cfgname, stack, false);
				ship_ctrl2.ship_ctrlinfo.m_ship_chara = scene.GetCharacter(32);
				texman.TextureNameCat(null);
				scene.SetControlCharaID(32);
				scene.SetActive(SCNID.CHARA, 32);
				ship_ctrl2.ship_ctrlinfo.m_ship_chara.SetPosition(0f, 0f, 0f);
				ship_ctrl2.ship_ctrlinfo.m_ship_chara.SetScale(ship_ctrl2._ship_scale, ship_ctrl2._ship_scale, ship_ctrl2._ship_scale);
				ship_ctrl2.ship_ctrlinfo.m_ship_chara.SetMotion("歩き", MTN.PLAY);
			}
			pkdata = file.GetPackFile(read_buf, "sh_wave.chr");
			if (pkdata)
			{
				scene.LoadChara(33, pkdata, mloop._chara_build_cfgname, stack, false);
				ship_ctrl2.ship_ctrlinfo.m_ship_hamon = scene.GetCharacter(33);
				ship_ctrl2.ship_ctrlinfo.m_ship_hamon.SetScale(ship_ctrl2._ship_scale, ship_ctrl2._ship_scale, ship_ctrl2._ship_scale);
				ship_ctrl2.ship_ctrlinfo.m_ship_hamon.SetMotion("in", MTN.STOP);
				scene.SetActive(SCNID.CHARA, 33);
			}
			int pksize;
			pkdata = file.GetPackFile(read_buf, "sh2_wave.chr", out pksize);
			if (pkdata)
			{
				scene.LoadChara(34, pkdata, mloop._chara_build_cfgname, stack, false);
				ship_ctrl2.ship_ctrlinfo.m_ship_eff_run = scene.GetCharacter(34);
				scene.SetActive(SCNID.CHARA, 34);
				ship_ctrl2.ship_ctrlinfo.m_ship_eff_run.SetScale(ship_ctrl2._ship_scale, ship_ctrl2._ship_scale, ship_ctrl2._ship_scale);
				ship_ctrl2.ship_ctrlinfo.m_ship_eff_run.SetMotion("in", MTN.STOP);
			}
			ship_ctrl2.ZanpaEff = mg_memory.NEW<CZanpaEffect>(stack);
			ship_ctrl2.ZanpaEff.Initialize(read_buf, stack);
		}
	}

	/// <summary>
	/// Coroutine that starts sea control. It places the vessel, can push it off nearby coast walls,
	/// aims the camera behind it, sets the light-road and kairyu function points, and loads the
	/// field block under the vessel. mapjump state is reset only after that load, and the GUI is
	/// switched to vessel controls last.
	/// </summary>
	public static IEnumerator ShipCtrlBegin_2(dqCScene scene, ShipResumeArg resumeArg)
	{
		ship_ctrl2.ship_ctrlinfo.flag = false;
		ship_ctrl2.ship_ctrlinfo.m_camera = null;
		Debug.Assert(ship_ctrl2.ship_ctrlinfo.m_ship_chara);
		ship_ctrl2.ship_ctrlinfo.m_camera = scene.GetCamera(CameraID.MAIN);
		ship_ctrl2.ship_ctrlinfo.m_camera.FixParam();
		int old_map_no = scene.GetOldMapNo();
		string old_map_name = dq_mapinfo.GetMapName(old_map_no);
		Vector3 ship_rot = Vector3.zero;
		bool col_check_off = false;
		// Placement order without resume data: the "ship_land_" point of the previous map (map
		// number 27 and the d07i01 case are handled apart), then the boarding point name, then the
		// saved ShipPosition converted from field to world coordinates.
		if (resumeArg == null)
		{
			string func_name = string.Empty;
			CFuncPoint pFp = null;
			if (!string.IsNullOrEmpty(old_map_name) && old_map_no != 27)
			{
				func_name = "ship_land_" + old_map_name;
				// Arriving from d07i01 uses the ev7_aft point instead and skips the wall push-out.
				if (dq_mapinfo.SearchMapNo("d07i01") == old_map_no)
				{
					func_name = "ev7_aft";
					col_check_off = true;
				}
				pFp = field_sub.search_ship_function(func_name);
			}
			if (!pFp)
			{
				ship_ctrl2.GetFieldToShipFunc(out func_name);
				pFp = field_sub.search_ship_function(func_name);
			}
			if (pFp)
			{
				Vector3 rpos = pFp.GetPosition();
				ship_rot = pFp.GetRotation();
				ship_ctrl2.ship_ctrlinfo.m_ship_chara.SetPosition(rpos);
				ship_ctrl2.ship_ctrlinfo.m_ship_chara.SetRotation(ship_rot);
			}
			else
			{
				Vector3 wpos = Vector3.zero;
				Vector3 pos = dq_main.SaveData.UserData.ShipPosition;
				dq_fieldmap.convert_pos_field2world(pos, ref wpos);
				ship_ctrl2.ship_ctrlinfo.m_ship_chara.SetPosition(wpos);
			}
			// The ev1401_aft point also skips the push-out.
			if (func_name == "ev1401_aft")
			{
				col_check_off = true;
			}
		}
		else
		{
			// Resume data gives an exact position and yaw and always skips the push-out.
			ship_rot = new Vector3(0f, resumeArg.rotationY, 0f);
			ship_ctrl2.ship_ctrlinfo.m_ship_chara.SetPosition(resumeArg.position);
			ship_ctrl2.ship_ctrlinfo.m_ship_chara.SetRotation(ship_rot);
			col_check_off = true;
		}
		// Push-out: every loaded map among slots 0..27 is activated first, so the collision probe
		// sees it.
		if (!col_check_off)
		{
			Vector3 chara_pos = ship_ctrl2.ship_ctrlinfo.m_ship_chara.GetPosition();
			int icnt = 0;
			while (icnt < 28)
			{
				if ((scene.GetStatus(SCNID.MAP, icnt) & SCN_ST.LOAD) != 0)
				{
					scene.SetActive(SCNID.MAP, icnt);
				}
				icnt++;
			}
			Vector3 last_cn = Vector3.zero;
			float near_dist = 3.40282347E+38f;
			CCPoly p_near_side_poly = null;
			List<RaycastHit> collist = ship_ctrl2.UnityCheckIslandCollision(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, chara_pos, 800f, COLATR_CHARA_PASS.NONE);
			// Yaw is stored in radians, and 57.29578 converts it to the degrees that
			// Quaternion.Euler expects.
			Quaternion rotate = Quaternion.Euler(0f, ship_rot.y * 57.29578f, 0f);
			Vector3 ship_dir = new Vector3(0f, 0f, 1f);
			ship_dir = rotate * ship_dir;
			for (int i = 0; i < collist.Count; i++)
			{
				CCPoly cply = new CCPoly();
				cply.Convert(collist[i]);
				// Only steep polygons count: an absolute normal y below 0.8 means the face tilts
				// less than about 53 degrees from vertical.
				if (0.8f > mg_calc.mgAbs(cply.Normal.y))
				{
					// Keeps faces whose normal points along the vessel's heading (a dot product of
					// zero or more).
					if (Vector3.Dot(cply.Normal, ship_dir) >= 0f)
					{
						Vector3 cn = (cply.Vert0 + cply.Vert1 + cply.Vert2) * 0.333333343f;
						// Squared distances from the triangle centroid keep the same nearest-first
						// order without a square root.
						float d = Vector3.SqrMagnitude(chara_pos - cn);
						if (d < near_dist)
						{
							p_near_side_poly = cply;
							near_dist = d;
							last_cn = cn;
						}
					}
				}
			}
			if (p_near_side_poly)
			{
				// Moves the vessel 800 units out along the nearest wall's normal, the same
				// distance as the probe radius.
				chara_pos = last_cn + p_near_side_poly.Normal * 800f;
				ship_ctrl2.ship_ctrlinfo.m_ship_chara.SetPosition(chara_pos);
			}
		}
		ship_ctrl2.fromfield_jumpship_block = string.Empty;
		ship_ctrl2.SetShipCtrlCamParam_2(scene);
		{
			Vector3 sh_pos = ship_ctrl2.ship_ctrlinfo.m_ship_chara.GetPosition();
			ship_ctrl2.ship_ctrlinfo.m_camera.SetRef(sh_pos);
		}
		// Adding pi puts the camera behind the vessel. MoveNextPos and Step(-1) then snap it there
		// instead of easing.
		float cam_r = mg_calc.mgAngleLimit(ship_rot.y + 3.14159274f);
		ship_ctrl2.ship_ctrlinfo.m_camera.SetRotate(cam_r);
		ship_ctrl2.ship_ctrlinfo.m_camera.SetSpeed(1f, 1f);
		ship_ctrl2.ship_ctrlinfo.m_camera.MoveNextPos();
		ship_ctrl2.ship_ctrlinfo.m_camera.Step(-1f);
		// Deactivates character slots 0..19 so that only the vessel-related slots stay active.
		int chara_no = 0;
		while (chara_no < 20)
		{
			scene.ResetActive(SCNID.CHARA, chara_no);
			chara_no++;
		}
		// The flag is set before LightRoadFunc, which returns early while sea control is off.
		ship_ctrl2.ship_ctrlinfo.flag = true;
		CPartyTalkMesManager ptalk = ScriptFunc.GetPartyTalkMesMan();
		if (ptalk)
		{
			ptalk.MapInit();
			ptalk.SetActiveFileName("ptwm");
		}
		ship_ctrl2.KairyuBattleFlag(scene, true);
		// Turns the light road on only when save bit 43 is set and the previous map is m07e01, and
		// starts koro_wait_frm at 10, which ShipCtrl_2 counts down.
		if (dq_main.SaveData.GetBitFlag(43) && old_map_no == dq_mapinfo.SearchMapNo("m07e01"))
		{
			ship_ctrl2.LightRoadFunc(scene, true);
			ship_ctrl2.ship_ctrlinfo.koro_wait_frm = 10;
		}
		else
		{
			ship_ctrl2.LightRoadFunc(scene, false);
			ship_ctrl2.ship_ctrlinfo.koro_wait_frm = 0;
		}
		ship_ctrl2.LightRoadBirthFuncCheck(scene);
		Vector3 pos2 = ship_ctrl2.ship_ctrlinfo.m_ship_chara.GetPosition();
		string now_block;
		int chisou2;
		int tile_index;
		dq_fieldmap.GetFieldMapBlockName(pos2, out now_block, out chisou2, out tile_index, MAPBG.MAPBG_SEA);
		// Runs the block load to completion, yielding once per frame.
		IEnumerator it3 = dq_fieldmap.LoadFieldBlockFix(scene, now_block, false);
		while (it3.MoveNext())
		{
			yield return null;
		}
		ship_ctrl2.ship_ctrlinfo.mapjump_cnt = 0;
		ship_ctrl2.ship_ctrlinfo.mapjump_progress = 0;
		ship_ctrl2.ship_ctrlinfo.mapjump_no = 0;
		ship_ctrl2.ship_ctrlinfo.mapjump_yesno = 0;
		ship_ctrl2.ship_ctrlinfo.mapjump_auto = 0;
		FieldGUIManager.Get().SetControlType(FieldControllerType.Ship);
		FieldGUIManager.Get()._joyWindow.Pad.ResetAutoButton();
	}

	/// <summary>
	/// Probes for walls around p0 with eight horizontal segments through the point in Unity
	/// coordinates: x both ways, z both ways, and both directions of each diagonal. Each segment is
	/// 0.1 times the radius long; radius 800 gives half_len 40 and diag_ofs of about 28.3, so the
	/// diagonals are about 80 long too. Hits from all segments are merged, so the same polygon can
	/// appear more than once.
	/// </summary>
	private static List<RaycastHit> UnityCheckIslandCollision(COL_SELECT colselect, UNITY_COL_FLAG colflag, Vector3 p0, float radius, COLATR_CHARA_PASS pass = COLATR_CHARA_PASS.NONE)
	{
		Vector3[] sp_start = new Vector3[8];
		Vector3[] sp_end = new Vector3[8];
		float half_len = 0.05f * radius;
		float diag_ofs = half_len / 1.414f;
		sp_start[0] = Conversion.DQ8ToUnityPos(p0);
		sp_end[0] = sp_start[0];
		for (int i = 1; i < 8; i++)
		{
			sp_start[i] = sp_start[0];
			sp_end[i] = sp_end[0];
		}
		sp_start[0].x -= half_len;
		sp_end[0].x += half_len;
		sp_start[1].x += half_len;
		sp_end[1].x -= half_len;
		sp_start[2].z -= half_len;
		sp_end[2].z += half_len;
		sp_start[3].z += half_len;
		sp_end[3].z -= half_len;
		sp_start[4].x -= diag_ofs;
		sp_end[4].x += diag_ofs;
		sp_start[4].z -= diag_ofs;
		sp_end[4].z += diag_ofs;
		sp_start[5].x += diag_ofs;
		sp_end[5].x -= diag_ofs;
		sp_start[5].z += diag_ofs;
		sp_end[5].z -= diag_ofs;
		sp_start[6].x -= diag_ofs;
		sp_end[6].x += diag_ofs;
		sp_start[6].z += diag_ofs;
		sp_end[6].z -= diag_ofs;
		sp_start[7].x += diag_ofs;
		sp_end[7].x -= diag_ofs;
		sp_start[7].z -= diag_ofs;
		sp_end[7].z += diag_ofs;
		List<RaycastHit> result = new List<RaycastHit>();
		int layerMask = move.UnityGetLayerMask(colselect);
		for (int j = 0; j < 8; j++)
		{
			Vector3 ray_dir = sp_end[j] - sp_start[j];
			float ray_len = ray_dir.magnitude;
			ray_dir.Normalize();
			RaycastHit[] hits = Utility.RaycastAllPoly(sp_start[j], ray_dir, ray_len, layerMask, false);
			for (int k = 0; k < hits.Length; k++)
			{
				// A hit is kept when its pass attribute shares no bit with the requested pass
				// mask.
				CollisionAttrData ad = CollisionAttr.FindData(hits[k]);
				if ((ad.pass & pass) == 0)
				{
					result.Add(hits[k]);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Does nothing unless sea control is active. It deletes character slots 32..34, returns both
	/// the main and the event camera to the default parameters with default pad control, exits the
	/// zanpa effect and restores the default GUI controls.
	/// </summary>
	public static void ShipCtrlEnd_2(dqCScene scene)
	{
		if (!ship_ctrl2.ship_ctrlinfo.flag)
		{
			return;
		}
		ship_ctrl2.ship_ctrlinfo.flag = false;
		for (int i = 0; i < 3; i++)
		{
			scene.DeleteChara(32 + i);
		}
		ship_ctrl2.ship_ctrlinfo.m_ship_chara = null;
		if ((bool)ship_ctrl2.ship_ctrlinfo.m_camera)
		{
			ship_ctrl2.ship_ctrlinfo.m_camera.RetDefParam();
			ship_ctrl2.ship_ctrlinfo.m_camera.GetParam().CopyFrom(dq_main.default_cam_param);
			ship_ctrl2.ship_ctrlinfo.m_camera.FixParam();
			ship_ctrl2.ship_ctrlinfo.m_camera.SetPadCtrlParam(null);
		}
		CCameraControl camEvent = scene.GetCamera(CameraID.EVENT);
		if ((bool)camEvent)
		{
			camEvent.GetParam().CopyFrom(dq_main.default_cam_param);
			camEvent.SetPadCtrlParam(null);
		}
		ship_ctrl2.ship_ctrlinfo.m_camera = null;
		ship_ctrl2.ship_ctrlinfo.m_ship_hamon = null;
		ship_ctrl2.ship_ctrlinfo.m_ship_eff_run = null;
		ship_ctrl2.ZanpaEff.Exit();
		ship_ctrl2.ZanpaEff = null;
		FieldGUIManager.Get().SetControlType(FieldControllerType.Default);
		FieldGUIManager.Get()._joyWindow.Pad.ResetAutoButton();
	}

	/// <summary>
	/// Runs one frame of vessel control. It returns 0 to keep going. It returns 1 when control is
	/// inactive, scene, pad or the control character is missing, or a finished jump targets map
	/// number 27, and 2 when a jump to another map is ready. mapjump_progress picks the branch: 2
	/// steers toward pJumpFp during the fade, 1 starts the fade, and 0 is normal steering.
	/// </summary>
	public static int ShipCtrl_2(dqCScene scene, CPadControl pad)
	{
		if (!ship_ctrl2.ship_ctrlinfo.flag)
		{
			return 1;
		}
		if (!scene || !pad)
		{
			return 1;
		}
		float now_speed = 0f;
		// Top speed is 24 and the per-frame push is 0.75, both scaled by the frame-rate
		// adjustment.
		float max_speed = 24f * GameDeltaFrame.MOTSPEED_ADJUSTRATE(1f);
		float shigeki_max_speed = 0.75f * GameDeltaFrame.MOTSPEED_ADJUSTRATE(1f);
		// Three bob phases advance by pi/3, 3pi/4 and pi/2 per second when called FixedFrameRate
		// times a second, giving periods of 6, about 2.67 and 4 seconds.
		ship_ctrl2._ship_yure.x = mg_calc.mgAngleLimit(ship_ctrl2._ship_yure.x + 1.04719758f / App.FixedFrameRate);
		ship_ctrl2._ship_yure.y = mg_calc.mgAngleLimit(ship_ctrl2._ship_yure.y + 2.35619454f / App.FixedFrameRate);
		ship_ctrl2._ship_yure.z = mg_calc.mgAngleLimit(ship_ctrl2._ship_yure.z + 1.57079637f / App.FixedFrameRate);
		CCharacter2 chara = scene.GetControlChara();
		if (!chara)
		{
			return 1;
		}
		bool ctrl_lock = false;
		// Input is locked during party talk and in every main loop mode other than walking. The
		// lock zeroes stick input and cancels the landing assist further down.
		if (ScriptFunc.IsPartyTalkMode() || dq_main.MainLoopMode == LM.LM_MENU || dq_main.MainLoopMode == LM.LM_MENU_EVENT || dq_main.MainLoopMode == LM.LM_MENU_OPENWAIT || dq_main.MainLoopMode == LM.LM_DQ_PRE_BATTLE)
		{
			ctrl_lock = true;
		}
		if (dq_main.MainLoopMode != LM.LM_WALK || dq_main.MainLoopMode == LM.LM_MENU_OPENWAIT)
		{
			ctrl_lock = true;
		}
		Vector3 out_pos = Vector3.zero;
		Vector3 now_accel = Vector3.zero;
		Vector3 new_rot = Vector3.zero;
		Vector3 move_vector;
		float now_xz_dist;
		CFuncPoint pSEAFp = null;
		Vector3 now_pos = chara.GetPosition();
		Vector3 now_rot = chara.GetRotation();
		Vector3 now_accel2 = chara.GetVelo();
		mg_calc.mgZeroVector(out move_vector);
		move_vector.z = 1f;
		Matrix4x4 mmtx;
		mg_calc.mgRotMatrixY(out mmtx, now_rot.y);
		mg_calc.mgApplyMatrixW0(out move_vector, mmtx, move_vector);
		// Bob offset in -6..6. The vessel's height is -shizumi + yure, so it ranges from -12 to 0,
		// and the camera offset moves the opposite way.
		float yure = ship_ctrl2._ship_shizumi * Conversion.sinf(ship_ctrl2._ship_yure.y);
		Vector3 yosei_ofs;
		mg_calc.mgZeroVector(out yosei_ofs);
		yosei_ofs.y = 200f - yure;
		yosei_ofs.y += 10f;
		ship_ctrl2.ship_ctrlinfo.m_camera.SetOffsetOfs(yosei_ofs);
		mgCFrame base_frame = ship_ctrl2.ship_ctrlinfo.m_ship_chara.GetFrame();
		mgCFrame obj_frame = null;
		if (base_frame)
		{
			obj_frame = base_frame.SearchFrame("P1");
		}
		// Spins the frame named "P1". now_speed is still 0 here, so it becomes |velocity| * 0.001
		// / 6, which adds to the base 0.0349 rad scaled by 30 / FixedFrameRate.
		if (obj_frame)
		{
			float accel_ang = mg_calc.mgDistVector(now_accel2) * 0.001f;
			now_speed += (accel_ang - now_speed) / 6f;
			if (obj_frame)
			{
				Vector3 tr = obj_frame.GetRotation();
				tr.y = mg_calc.mgAngleLimit(tr.y + (0.034906585f + now_speed) * 30f / App.FixedFrameRate);
				obj_frame.SetRotation(tr);
			}
		}
		float spm = mg_calc.mgDistVector(now_accel2);
		float[] ef_par = new float[]
		{
			0f,
			spm / max_speed
		};
		// The running wake alpha is speed / max_speed clamped to 0..1, and the calm wake gets the
		// rest. Speed 12 with a maximum of 24 gives 0.5 each.
		if (ef_par[1] > 1f)
		{
			ef_par[1] = 1f;
		}
		if (ef_par[1] < 0f)
		{
			ef_par[1] = 0f;
		}
		ef_par[0] = 1f - ef_par[1];
		ship_ctrl2.ship_ctrlinfo.m_ship_hamon.SetCharaAlpha(ef_par[0]);
		ship_ctrl2.ship_ctrlinfo.m_ship_eff_run.SetCharaAlpha(ef_par[1]);
		// A new zanpa is spawned only while speed is above 4, but existing zanpa are stepped every
		// frame.
		if (ship_ctrl2.ZanpaEff != null)
		{
			Vector3 eff_velo = chara.GetVelo();
			if (mg_calc.mgDistVector(eff_velo) > 4f)
			{
				ship_ctrl2.ZanpaEff.Creat(now_rot.y);
			}
			ship_ctrl2.ZanpaEff.Step(eff_velo);
		}
		// Jump fade: the vessel moves 4 units per call toward the target, with collision, and
		// snaps onto it once within 20.
		if (ship_ctrl2.ship_ctrlinfo.mapjump_progress == 2)
		{
			if (ship_ctrl2.pJumpFp)
			{
				Vector3 vec;
				Vector3 dest = ship_ctrl2.pJumpFp.GetFuncPos();
				mg_calc.mgVu0SubVector(out vec, dest, now_pos);
				vec.y = 0f;
				mg_calc.mgNormalizeVector(out vec, vec, 4f);
				dq_ctrl.dqMoveCheck2(scene, now_pos, out out_pos, vec, 200f, 160f, COLATR_CHARA_PASS.CTRLCHR);
				float dist = mg_calc.mgDistVector(out_pos, dest);
				if (dist <= 20f)
				{
					out_pos = dest;
					dist = 0f;
				}
				out_pos.y = 0f - ship_ctrl2._ship_shizumi + yure;
				chara.SetPosition(out_pos);
				mg_calc.mgVu0SubVector(out now_accel, out_pos, now_pos);
				Vector3 tmp_nml = now_accel.normalized;
				// Heading eases toward the direction of the step just taken, but it is not applied
				// once the vessel has snapped onto the target.
				now_rot.y = mg_calc.mgAngleInterpolate(now_rot[1], Conversion.atan2f(tmp_nml.x, tmp_nml.z), 12f, 1);
				if (dist != 0f)
				{
					chara.SetRotation(now_rot);
				}
				ship_ctrl2.UpdateShipEffect(scene, chara, 4f, now_rot);
			}
			// Waits until the fade has ended and no background read is pending.
			if (scene.FadeCheck() && !file.ReadBGSync())
			{
				ship_ctrl2.ship_ctrlinfo.m_camera.SetRotCameraCancel(CCameraControl.RotFlag.NONE);
				if (ship_ctrl2.ship_ctrlinfo.mapjump_no == 27)
				{
					if ((bool)ship_ctrl2.pJumpFp)
					{
						// Landing at ship_land0702 or ship_land0701 retargets the jump to
						// ship_landx03 before returning 1.
						if (Conversion.strcmp(ship_ctrl2.pJumpFp.name, "ship_land0702") == 0 || Conversion.strcmp(ship_ctrl2.pJumpFp.name, "ship_land0701") == 0)
						{
							CFuncPoint fp_tmp = field_sub.search_ship_function("ship_landx03");
							if ((bool)fp_tmp)
							{
								ship_ctrl2.pJumpFp = fp_tmp;
								ship_ctrl2.field_jumpship_block = ship_ctrl2.pJumpFp.name;
								ship_ctrl2.field_jumpship_funcpos = ship_ctrl2.pJumpFp.GetWorldPosition0();
							}
						}
					}
					return 1;
				}
				return 2;
			}
			else
			{
				return 0;
			}
		}
		else
		{
			// Holds the vessel at sea height, clears vectors and unlocks camera rotation. Normally
			// it fades out over 30 frames and moves to progress 2. With the AUTO_EVENT_OFF debug
			// flag it cancels the jump and sets cmd_cancel_cnt to 1, so IsShipMenuCancel_2
			// swallows one menu request.
			if (ship_ctrl2.ship_ctrlinfo.mapjump_progress == 1)
			{
				now_pos.y = 0f - ship_ctrl2._ship_shizumi + yure;
				chara.SetPosition(now_pos);
				int auto_event = 1;
				dq_mainchara.ResetVector(scene);
				ship_ctrl2.ship_ctrlinfo.m_camera.SetRotCameraCancel(CCameraControl.RotFlag.NONE);
				if (mloop.DebugInfo.CheckAlwaysFlag(eDBG_VIEW_AL.AUTO_EVENT_OFF))
				{
					auto_event = 2;
				}
				if (auto_event == 1)
				{
					scene.FadeOut(30, 0f, 0f, 0f, true);
					ship_ctrl2.ship_ctrlinfo.mapjump_progress = 2;
				}
				if (auto_event == 2)
				{
					ship_ctrl2.ship_ctrlinfo.mapjump_progress = 0;
					ship_ctrl2.ship_ctrlinfo.mapjump_yesno = 0;
					ship_ctrl2.ship_ctrlinfo.mapjump_cnt = 0;
					ship_ctrl2.ship_ctrlinfo.mapjump_no = 0;
					ship_ctrl2.ship_ctrlinfo.mapjump_auto = 0;
					ship_ctrl2.ship_ctrlinfo.cmd_cancel_cnt = 1;
				}
				return 0;
			}
			// Stick input is rotated by the camera yaw. At yaw 0 it is used as is; at pi/2, vec2.x
			// is ana_z and vec2.z is -ana_x.
			float cur_ang = ship_ctrl2.ship_ctrlinfo.m_camera.GetAngleY();
			float ana_x = 0f;
			float ana_z = 0f;
			dq_ctrl_ext.GetCtrlInputVolume(out ana_x, out ana_z, false);
			ana_x *= GameDeltaFrame.MOTSPEED_ADJUSTRATE(1f);
			ana_z *= GameDeltaFrame.MOTSPEED_ADJUSTRATE(1f);
			if (ctrl_lock)
			{
				ana_x = 0f;
				ana_z = 0f;
			}
			bool debug_doubled_limit = false;
			Vector3 vec2;
			Vector3 new_cam;
			Vector3 new_ref;
			CFuncPoint pfc = null;
			if (ship_ctrl2.ship_ctrlinfo.mapjump_progress == 0)
			{
				vec2 = Vector3.zero;
				now_accel = now_accel2;
				new_rot = now_rot;
				// Roll and pitch are 0.0209 rad (1.2 degrees) times the sine of their bob phases.
				new_rot.x = mg_calc.mgAngleLimit(0.0209439527f * Conversion.sinf(ship_ctrl2._ship_yure.x));
				new_rot.z = mg_calc.mgAngleLimit(0.0209439527f * Conversion.sinf(ship_ctrl2._ship_yure.z));
				now_xz_dist = mg_calc.mgDistVectorXZ(now_accel2);
				vec2.x = ana_x * Conversion.cosf(cur_ang) + ana_z * Conversion.sinf(cur_ang);
				vec2.z = -ana_x * Conversion.sinf(cur_ang) + ana_z * Conversion.cosf(cur_ang);
				mg_calc.mgDistVector(vec2);
				// With no input there are 5 grace calls, then the speed decays by 0.95 per call
				// and is zeroed below 2. From 24 that takes 49 calls.
				if (ana_x == 0f && ana_z == 0f)
				{
					if (ship_ctrl2.ship_ctrlinfo.not_inputtime < 5)
					{
						ship_ctrl2.ship_ctrlinfo.not_inputtime += 1;
					}
					else
					{
						mg_calc.mgVu0ScaleVector(out now_accel2, now_accel2, 0.95f);
						if (mg_calc.mgDistVectorXZ(now_accel2) < 2f)
						{
							mg_calc.mgZeroVector(out now_accel2);
						}
						now_accel = now_accel2;
						ship_ctrl2.ship_ctrlinfo.m_ship_chara.SetChangeStep(0.05f);
						ship_ctrl2.ship_ctrlinfo.m_ship_chara.SetMotion("立ち", MTN.PLAY);
					}
				}
				else
				{
					if (DebugDefs.PC_MOVE_HIGHSPEED)
					{
						max_speed *= 2f;
						shigeki_max_speed *= 2f;
					}
					ship_ctrl2.ship_ctrlinfo.m_ship_chara.SetChangeStep(0.2f);
					ship_ctrl2.ship_ctrlinfo.m_ship_chara.SetMotion("歩き", MTN.PLAY);
					// Input becomes a push of length shigeki_max_speed, and the heading eases
					// toward the input direction.
					mg_calc.mgNormalizeVector(out vec2, vec2, shigeki_max_speed);
					Vector3 nrm_vec;
					mg_calc.mgVu0Normalize(out nrm_vec, vec2);
					float target_ang = mg_calc.mgAngleLimit(Conversion.atan2f(nrm_vec.x, nrm_vec.z));
					new_rot.y = mg_calc.mgAngleInterpolate(now_rot.y, target_ang, 13.5f, 1);
					// Within 30 degrees of the target heading the vessel accelerates. With
					// autorun, the new speed along the heading is the current XZ speed plus the
					// push; otherwise the push is added to the velocity. A sharper turn coasts
					// along the new heading at 99 % speed, with a floor of 20.
					if (mg_calc.mgAbs(target_ang - new_rot[1]) <= 0.5235988f)
					{
						if (FieldGUIManager.GUIPad.isAutorun)
						{
							mg_calc.mgZeroVector(out now_accel);
							now_accel.z = now_xz_dist + vec2.magnitude;
							Matrix4x4 mrot;
							mg_calc.mgRotMatrixXYZ(out mrot, new_rot);
							mg_calc.mgApplyMatrixW0(out now_accel, mrot, now_accel);
						}
						else
						{
							mg_calc.mgVu0AddVector(out now_accel, now_accel, vec2);
						}
					}
					else
					{
						mg_calc.mgZeroVector(out now_accel);
						now_accel.z = now_xz_dist * 0.99f;
						if (now_accel.z < 20f)
						{
							now_accel.z = 20f;
						}
						Matrix4x4 mrot2;
						mg_calc.mgRotMatrixXYZ(out mrot2, new_rot);
						mg_calc.mgApplyMatrixW0(out now_accel, mrot2, now_accel);
					}
					// Caps the speed at max_speed, keeping the direction.
					float len = mg_calc.mgDistVector(now_accel);
					if (max_speed < len)
					{
						mg_calc.mgNormalizeVector(out now_accel, now_accel, max_speed);
					}
				}
				COL_SELECT col_select = COL_SELECT.CHARA;
				UNITY_COL_FLAG col_flag = UNITY_COL_FLAG.Map;
				MoveCheckInfo move_info = dq_main.GetCtrlMoveInfo();
				move_info.Initialize();
				move_info.width = 160f;
				// The collision check runs at height 0, and the saved height is restored
				// afterwards.
				float mantissa = now_pos[1];
				now_pos[1] = 0f;
				move.UnityMoveCheck(col_select, col_flag, now_pos, ref now_accel, out out_pos, ref move_info, COLATR_CHARA_PASS.CTRLCHRONLY, false, true);
				now_pos.y = mantissa;
				out_pos.y = mantissa;
				if (0 < ship_ctrl2.ship_ctrlinfo.koro_wait_frm)
				{
					ship_ctrl2.ship_ctrlinfo.koro_wait_frm--;
				}
				if (!ScriptFunc.IsPartyTalkMode())
				{
					// The light road is turned off, with a 20-frame cross-fade from a captured
					// screen, only when the vessel leaves a LIGHT_ROAD polygon. Entering one is
					// only recorded.
					int ship_road = ship_ctrl2.IsShipLightRoad(move_info.fpoly);
					ship_ctrl2.LightRoadBirthFuncCheck(scene);
					if (ship_road != ship_ctrl2.ship_ctrlinfo.now_light_road)
					{
						if (ship_road == 0)
						{
							ship_ctrl2.LightRoadFunc(scene, false);
							scene.CaptureCFadeScreen();
							scene.CrossFade(20, 1f);
						}
						ship_ctrl2.ship_ctrlinfo.now_light_road = (sbyte)ship_road;
					}
				}
				// Wall probe from height 20. It checks the input direction first; if nothing is
				// hit, it checks the heading and marks the hit as an assist, which is the only way
				// button 31 can start a landing.
				bool assist = false;
				Vector3 dir = now_accel;
				dir = vec2;
				Vector3 start_wall = now_pos;
				start_wall.y = 20f;
				mg_calc.mgNormalizeVector(out dir, dir, 200f);
				CCPoly pwall = null;
				pwall = dq_move.UnityMoveCheckGetSideHitPoly(col_select, col_flag, start_wall, dir, move_info.width, false);
				if (!pwall)
				{
					dir = dq_ctrl.GetRotVector(new_rot.y, 160f);
					pwall = dq_move.UnityMoveCheckGetSideHitPoly(col_select, col_flag, start_wall, dir, move_info.width, false);
					assist = true;
				}
				if (ctrl_lock)
				{
					assist = false;
					ship_ctrl2.ship_ctrlinfo.mapjump_cnt = 0;
				}
				// Records the vessel's field-space position into save data every frame.
				dq_ctrl.main_ctrl_info.CheckEncTile(scene, now_pos);
				Vector3 ship_pos = Vector3.zero;
				dq_fieldmap.convert_pos_world2field(ref ship_pos, now_pos);
				dq_main.SaveData.UserData.ShipPosition = ship_pos;
				if (pwall)
				{
					// A wall that allows landing enables the landing button only when a ship
					// function point lies within 2800. Pressing button 31 in assist mode sets
					// mapjump_cnt to 30 and takes the target map number from the wall's foot
					// attribute.
					if (pwall.attr.atari == COLATR_CHARA_ATARI.ENABLE_SHIPLAND)
					{
						float AREA_SIZE = 2800f;
						field_sub.search_ship_function(now_pos, out pfc, AREA_SIZE, SEA_FC.SEA_FC_SHIP);
						if (pfc)
						{
							FieldGUIManager.Get().SetEnableLandingButton(true);
						}
						else
						{
							FieldGUIManager.Get().SetEnableLandingButton(false);
						}
						if (assist)
						{
							if (mloop.GetMainPadCtrl().Btn(31))
							{
								ship_ctrl2.ship_ctrlinfo.mapjump_cnt = 30;
							}
							if (pwall)
							{
								ship_ctrl2.ship_ctrlinfo.mapjump_no = (short)pwall.attr.foot;
							}
						}
					}
					else
					{
						ship_ctrl2.ship_ctrlinfo.mapjump_cnt = 0;
						FieldGUIManager.Get().SetEnableLandingButton(false);
					}
				}
				else
				{
					ship_ctrl2.ship_ctrlinfo.mapjump_cnt = 0;
					FieldGUIManager.Get().SetEnableLandingButton(false);
				}
				// Coming within 380 of ship_land_d07i01 forces a landing there, whatever the
				// input.
				pSEAFp = field_sub.search_ship_function("ship_land_d07i01");
				if (pSEAFp)
				{
					Vector3 seaFpPos = pSEAFp.GetPosition();
					float seaFpDist = mg_calc.mgDistVector(now_pos, seaFpPos);
					if (seaFpDist < 380f)
					{
						ship_ctrl2.ship_ctrlinfo.mapjump_cnt = 30;
						ship_ctrl2.ship_ctrlinfo.mapjump_progress = 0;
					}
					else
					{
						pSEAFp = null;
					}
				}
				new_cam = ship_ctrl2.ship_ctrlinfo.m_camera.GetNowPos();
				new_ref = ship_ctrl2.ship_ctrlinfo.m_camera.GetNowRef();
				now_accel.y = 0f;
				// Sea wrap. The camera position and reference shift by the same amount, so the
				// view moves together with the vessel.
				float bynd_x = 86400f;
				float bynd_z = 72000f;
				if (out_pos.x > bynd_x)
				{
					out_pos.x -= bynd_x * 2f;
					new_cam.x -= bynd_x * 2f;
					new_ref.x -= bynd_x * 2f;
					debug_doubled_limit = true;
				}
				if (out_pos.x < -bynd_x)
				{
					out_pos.x += bynd_x * 2f;
					new_cam.x += bynd_x * 2f;
					new_ref.x += bynd_x * 2f;
					debug_doubled_limit = true;
				}
				if (out_pos.z > bynd_z)
				{
					out_pos.z -= bynd_z * 2f;
					new_cam.z -= bynd_z * 2f;
					new_ref.z -= bynd_z * 2f;
					debug_doubled_limit = true;
				}
				if (out_pos.z < -bynd_z)
				{
					out_pos.z += bynd_z * 2f;
					new_cam.z += bynd_z * 2f;
					new_ref.z += bynd_z * 2f;
					debug_doubled_limit = true;
				}
				if (debug_doubled_limit)
				{
					ship_ctrl2.ship_ctrlinfo.m_camera.SetPos(new_cam);
					ship_ctrl2.ship_ctrlinfo.m_camera.SetRef(new_ref);
				}
			}
			// Height is rebuilt from the bob every frame, so vertical velocity never builds up.
			out_pos.y = 0f - ship_ctrl2._ship_shizumi + yure;
			chara.SetPosition(out_pos);
			chara.SetRotation(new_rot);
			chara.SetVelo(now_accel);
			ship_ctrl2.UpdateShipEffect(scene, chara, 4f, new_rot);
			ship_ctrl2.ship_ctrlinfo.m_camera.SetSpeed(5f, 2f);
			ship_ctrl2.ship_ctrlinfo.cam_step_cancel = 0;
			dq_mes.OpenSystemMessInfo(scene);
			// A count of 20 or more starts landing. The forced d07i01 point takes priority over
			// the point found near the wall.
			if (ship_ctrl2.ship_ctrlinfo.mapjump_progress == 0 && 20 <= ship_ctrl2.ship_ctrlinfo.mapjump_cnt)
			{
				ship_ctrl2.pJumpFp = null;
				ship_ctrl2.field_jumpship_block = string.Empty;
				if (pSEAFp)
				{
					pfc = pSEAFp;
				}
				if (pfc)
				{
					bool next_ts83 = true;
					ship_ctrl2.pJumpFp = pfc;
					ship_ctrl2.field_jumpship_block = ship_ctrl2.pJumpFp.name;
					// The character at index 9 decides the target map. For "ship_land_m07e01",
					// index 9 is '_', so the map is looked up from "m07e01". For "ship_land0702",
					// index 9 is '0', so mapjump_no becomes 27.
					if (ship_ctrl2.field_jumpship_block[9] == '_')
					{
						next_ts83 = false;
					}
					ship_ctrl2.field_jumpship_funcpos = pfc.GetWorldPosition0();
					// The forced landing fades at once (progress 2); a normal landing goes through
					// progress 1 on the next call.
					if (pSEAFp)
					{
						scene.FadeOut(30, 0f, 0f, 0f, true);
						ship_ctrl2.ship_ctrlinfo.mapjump_progress = 2;
					}
					else
					{
						ship_ctrl2.ship_ctrlinfo.mapjump_progress = 1;
						ship_ctrl2.ship_ctrlinfo.mapjump_yesno = 0;
					}
					ship_ctrl2.ship_ctrlinfo.m_camera.SetRotCameraCancel(CCameraControl.RotFlag.NOT_ROT_BTN | CCameraControl.RotFlag.NOT_ROT_ALG);
					if (next_ts83)
					{
						ship_ctrl2.ship_ctrlinfo.mapjump_no = 27;
					}
					else
					{
						ship_ctrl2.ship_ctrlinfo.mapjump_no = (short)dq_mapinfo.SearchMapNo(ship_ctrl2.field_jumpship_block.Substring(10));
					}
					ship_ctrl2.ship_ctrlinfo.cmd_cancel_cnt = 0;
					FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.HideAll);
					return 0;
				}
				// No target was found, so the count restarts.
				ship_ctrl2.ship_ctrlinfo.mapjump_cnt = 0;
			}
			// Event lookup at the new position: query mode 1 while button 0 is held, mode 0
			// otherwise. A pending navi auto event is booted once and then cleared.
			if (ship_ctrl2.ship_ctrlinfo.mapjump_progress == 0)
			{
				CSceneEventData sceneEvent = new CSceneEventData();
				bool find_ev = false;
				if (mloop.GetMainPadCtrl().Btn(0))
				{
					find_ev = scene.GetMapEvent(out_pos, 1, sceneEvent);
				}
				else
				{
					find_ev = scene.GetMapEvent(out_pos, 0, sceneEvent);
				}
				if (find_ev)
				{
					MAINCHECK_BOOTTASK bt2 = new MAINCHECK_BOOTTASK();
					bt2.type = 1;
					bt2.use_eventdata = true;
					bt2.main_val = sceneEvent.param.no;
					bt2.evdata = sceneEvent;
					dq_main.EvBoot.SetBootTask(bt2);
				}
				if (cNaviWin.auto_event != 0)
				{
					MAINCHECK_BOOTTASK bt3 = new MAINCHECK_BOOTTASK();
					bt3.type = 1;
					bt3.use_eventdata = true;
					bt3.main_val = cNaviWin.mAutoEventData.param.no;
					bt3.evdata = cNaviWin.mAutoEventData;
					dq_main.EvBoot.SetBootTask(bt3);
					cNaviWin.auto_event = 0;
					Debug.Log("Run Auto Event: " + cNaviWin.mAutoEventData.param.no);
				}
			}
			// During party talk the vessel idles, and the navi window closes when the talk reports
			// that it has finished.
			if (ScriptFunc.IsPartyTalkMode())
			{
				chara.SetMotion("立ち", MTN.PLAY);
				Vector3 fa_ofs = Vector3.zero;
				sceVu0FVECTOR fpos = (sceVu0FVECTOR)chara.GetPosition();
				int partychat_exit_flg = cNaviWin.UpdatePartyTalk(scene, (Vector3)fpos, fa_ofs, null, 0, 0);
				if (partychat_exit_flg != 0)
				{
					cNaviWin.CloseNaviWindow(true);
				}
			}
			return 0;
		}
	}

	/// <summary>
	/// Makes the active camera follow a point 25 above the vessel, then runs the camera assist
	/// collision check. cam_step_cancel skips one call and is cleared as it is used.
	/// </summary>
	public static void ShipCameraCtrl(dqCScene scene, CPadControl pad)
	{
		if (ship_ctrl2.IsShipLandingYesNo_2())
		{
			return;
		}
		if (!scene || !pad)
		{
			return;
		}
		if (ship_ctrl2.ship_ctrlinfo.cam_step_cancel != 0)
		{
			ship_ctrl2.ship_ctrlinfo.cam_step_cancel = 0;
			return;
		}
		CCharacter2 chara = scene.GetControlChara();
		CCameraControl cam = scene.GetActiveCamera();
		if (!chara || !cam)
		{
			return;
		}
		Vector3 ref_pos = chara.GetPosition();
		ref_pos.y += 25f;
		cam.SetFollow(ref_pos, 0f);
		dq_ctrl.MoveCameraAssistColCheck(scene, pad);
	}

	/// <summary>
	/// Places the two wake characters (slots 33 and 34) at the vessel's XZ position, at the fixed
	/// height y, with yaw only.
	/// </summary>
	private static void UpdateShipEffect(dqCScene scene, CCharacter2 chara, float y, Vector3 rot)
	{
		if (!scene || !chara)
		{
			return;
		}
		Vector3 pos;
		Vector3 pos2 = chara.GetPosition();
		pos.x = pos2.x;
		pos.y = y;
		pos.z = pos2.z;
		rot.x = 0f;
		rot.z = 0f;
		for (int i = 0; i < 2; i++)
		{
			CCharacter eff = scene.GetCharacter(33 + i);
			if ((bool)eff)
			{
				eff.SetRotation(rot);
				eff.SetPosition(pos);
			}
		}
	}

	/// <summary>
	/// Draws the zanpa effect at the vessel's position while sea control is active.
	/// </summary>
	public static void ShipViewDrawSea_2(CScene scene)
	{
		if (!ship_ctrl2.ship_ctrlinfo.flag)
		{
			return;
		}
		CCharacter2 chara = scene.GetControlChara();
		if (!chara)
		{
			return;
		}
		if (ship_ctrl2.ZanpaEff != null)
		{
			Vector3 chara_pos = chara.GetPosition();
			ship_ctrl2.ZanpaEff.Draw(chara_pos);
		}
	}

	/// <summary>
	/// Enables ship_land_m07e01 only when save bit 43 is set and ship_land_m07e02 is not currently
	/// on.
	/// </summary>
	public static void LightRoadBirthFuncCheck(dqCScene scene)
	{
		bool light_on = false;
		if (dq_main.SaveData.GetBitFlag(43))
		{
			light_on = true;
		}
		CFuncPoint fc = scene.SearchFuncPoint("ship_land_m07e02", 6);
		if (fc != null && fc.on_flg)
		{
			light_on = false;
		}
		CFuncPoint pFp = scene.SearchFuncPoint("ship_land_m07e01", 6);
		if (pFp)
		{
			if (light_on)
			{
				pFp.Enable();
				pFp.on_flg = true;
			}
			else
			{
				pFp.Disable();
				pFp.on_flg = false;
			}
		}
	}

	/// <summary>
	/// Only acts while sea control is active. It sets map flag 5 and the on state of
	/// ship_land_m07e02 to match flag, then refreshes map parts for 28.
	/// </summary>
	private static void LightRoadFunc(dqCScene scene, bool flag)
	{
		if (!scene)
		{
			return;
		}
		if (!ship_ctrl2.IsShipCtrl_2())
		{
			return;
		}
		CFuncPoint pFp = scene.SearchFuncPoint("ship_land_m07e02", 6);
		if (flag)
		{
			dq_main.SaveData.SetMapFlagOnOff(5, true);
			if (pFp)
			{
				pFp.on_flg = true;
				pFp.Enable();
			}
		}
		else
		{
			dq_main.SaveData.SetMapFlagOnOff(5, false);
			if (pFp)
			{
				pFp.on_flg = false;
				pFp.Disable();
			}
		}
		field_sub.CheckMapPartsFlgCtrl(scene, 28, 0);
	}

	/// <summary>
	/// ev_kairyu is turned on only when on is requested, the scenario progress is at least 7,
	/// chapter 11 is below 2, and CheckKairyuEncount is true. Otherwise it is turned off.
	/// </summary>
	public static void KairyuBattleFlag(dqCScene scene, bool flag)
	{
		CFuncPoint fc = scene.SearchFuncPoint("ev_kairyu", 6);
		if ((bool)fc)
		{
			bool kairyu = false;
			int progress = dq_main.SaveData.Scenario.GetProgress();
			if (7 <= progress && dq_main.SaveData.Scenario.GetChapter(11) < 2)
			{
				kairyu = true;
			}
			if (!dq_encounter.CheckKairyuEncount())
			{
				kairyu = false;
			}
			if (!kairyu)
			{
				flag = false;
			}
			if (!flag)
			{
				fc.on_flg = false;
			}
			else
			{
				fc.on_flg = true;
			}
		}
	}

	public static bool IsShipLandingYesNo_2()
	{
		return ship_ctrl2.ship_landing_yesno;
	}

	/// <summary>
	/// Blocks menu commands during a jump fade or a yes/no message. Each call also uses up one
	/// cmd_cancel_cnt count.
	/// </summary>
	public static bool IsShipMenuCancel_2()
	{
		if (ship_ctrl2.ship_ctrlinfo.flag)
		{
			if (ship_ctrl2.ship_ctrlinfo.mapjump_progress == 2)
			{
				return true;
			}
			if (dq_mes.CheckBootYesNoMessage())
			{
				return true;
			}
			if (0 < ship_ctrl2.ship_ctrlinfo.cmd_cancel_cnt)
			{
				ship_ctrl2.ship_ctrlinfo.cmd_cancel_cnt--;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Starts boarding: stores the point, copies its name for ShipCtrlBegin_2 to use as a fallback,
	/// starts a 22-frame fade-out, sets phase 20 and hides the GUI.
	/// </summary>
	public static void InitShipLandingYesNo_2(dqCScene scene, CFuncPoint fc, string map_name)
	{
		ship_ctrl2.g_ship_land_fc = fc;
		ship_ctrl2.fromfield_jumpship_block = string.Empty;
		if (fc)
		{
			Conversion.strcpy(out ship_ctrl2.fromfield_jumpship_block, fc.name);
		}
		ship_ctrl2.ship_landing_yesno = true;
		scene.FadeOut(22, 0f, 0f, 0f, true);
		ship_ctrl2.ship_landing_phase = 20;
		FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.HideAll);
	}

	/// <summary>
	/// Performs one boarding step per call and yields only while the map jump loads.
	/// LoopShipLandingYesNo_2_ret reports completion.
	/// </summary>
	public static IEnumerator LoopShipLandingYesNo_2(dqCScene scene)
	{
		ship_ctrl2.LoopShipLandingYesNo_2_ret = 0;
		if (ship_ctrl2.ship_landing_phase == 0)
		{
			yield break;
		}
		if (20 <= ship_ctrl2.ship_landing_phase && ship_ctrl2.ship_landing_phase < 30)
		{
			CCharacter2 chara = scene.GetControlChara();
			Vector3 cpos = chara.GetPosition();
			Vector3 crot = chara.GetRotation();
			Vector3 fcpos;
			// Target is the boarding spot, 40 below its reported height.
			field_sub.GetTarapPos(out fcpos);
			fcpos.y -= 40f;
			Vector3 vec;
			mg_calc.mgVu0SubVector(out vec, fcpos, cpos);
			mg_calc.mgNormalizeVector(out vec, vec, 2f);
			// Phase 20 turns the character toward the spot. Once within 0.1309 rad (7.5 degrees)
			// it snaps its facing, plays the move sound and moves to phase 21.
			if (ship_ctrl2.ship_landing_phase == 20)
			{
				chara.SetMotion(dq_ctrl.GetRunMotion(), MTN.PLAY);
				ride_obj.SetRideObjectMotion(scene, dq_ctrl.GetRunMotion());
				float next_r = Conversion.atan2f(vec.x, vec.z);
				crot.y = mg_calc.mgAngleInterpolate(crot.y, next_r, 0.1308997f, 0);
				if (mg_calc.mgAbs(next_r - crot.y) < 0.1308997f)
				{
					crot.y = next_r;
					ship_ctrl2.ship_landing_phase = 21;
					SystemSeCall.Play(SystemSeCall.SystemSeId.SY_MOVE);
				}
			}
			else if (ship_ctrl2.ship_landing_phase == 21)
			{
				// Phase 21 walks 4 units per call along the facing, with 4 downward, until within
				// 2 of the spot (phase 22).
				vec = dq_ctrl.GetRotVector(crot.y, 4f);
				vec.y -= 4f;
				Vector3 npos;
				dq_ctrl.dqMoveCheck2(scene, cpos, out npos, vec, 60f, chara.GetWidth() * 2f, COLATR_CHARA_PASS.CTRLCHR);
				chara.SetPosition(npos);
				if (mg_calc.mgDistVector(npos, fcpos) < 2f)
				{
					cpos = fcpos;
					ship_ctrl2.ship_landing_phase = 22;
				}
			}
			chara.SetRotation(crot);
			// Once the fade and reads finish, the jump to the sea world runs whatever phase has
			// been reached.
			if (scene.FadeCheck() && !file.ReadBGSync())
			{
				FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.HideAll);
				dq_main.BeginLoadingThread(600);
				// Outside map number 27, the saved ship position is reset to the current map's
				// rula place block when one exists.
				if (dq_mapjump.GetNowMapNo() != 27)
				{
					string ship_place = dq_mapinfo.GetRulaShipPlaceBlock(dq_mapjump.GetNowMapNo());
					if (!string.IsNullOrEmpty(ship_place))
					{
						Vector3 shiplpos;
						dq_fieldmap.GetFieldMapBlockPosition(ship_place, out shiplpos, MAPBG.MAPBG_FIELD);
						dq_main.SaveData.UserData.ShipPosition = shiplpos;
					}
				}
				dq_ctrl.ResetTaruHold();
				mloop.SoundStepThreadEnable(true);
				IEnumerator it = dq_main_mapjump.MapJumpToShipWorld_2(scene, true, null);
				while (it.MoveNext())
				{
					yield return null;
				}
				mloop.SoundStepThreadEnable(false);
				dq_main.SetMainCtrlMode(CM.CM_SHIP);
				scene.FadeIn(30);
				dq_main.EndLoadingThread();
				ship_ctrl2.LoopShipLandingYesNo_2_ret = 1;
				yield break;
			}
			// Camera eases toward a point 140 behind the character and 90 high, looking at a point
			// 25 above it.
			CCamera cam = scene.GetActiveCamera();
			if ((bool)cam)
			{
				cpos = chara.GetPosition();
				Vector3 cam_ref;
				cam_ref.x = cpos.x;
				cam_ref.y = cpos.y + 25f;
				cam_ref.z = cpos.z;
				Vector3 cam_pos = cam.GetPos();
				Vector3 cam_pos_new = dq_ctrl.GetRotVector(mg_calc.mgAngleLimit(crot.y + 3.14159274f), 140f);
				cam_pos_new.y = 90f;
				mg_calc.mgVu0AddVector(out cam_pos_new, cam_ref, cam_pos_new);
				Vector3 cam_pos_new2;
				mg_calc.mgVectorInterpolate(out cam_pos_new2, cam_pos, cam_pos_new, 20f, 1);
				cam.SetPos(cam_pos_new2);
				cam.SetRef(cam_ref);
				cam.Step(1f);
			}
		}
		yield break;
	}

	/// <summary>
	/// Ends the boarding state. ShipCameraCtrl resumes, and LoopShipLandingYesNo_2 exits at once.
	/// </summary>
	public static void ExitShipLandingYesNo_2(dqCScene scene)
	{
		ship_ctrl2.ship_landing_yesno = false;
		ship_ctrl2.ship_landing_phase = 0;
	}

	/// <summary>
	/// Per-session vessel state. The three character fields point at scene slots 32..34.
	/// </summary>
	private struct SHIP_MODE
	{
		public const int SHIP_ZANPA_NUM = 64;

		public const int SHIP_LINE_ZANPA_NUM = 64;

		public bool flag;

		public CCharacter2 m_ship_chara;

		public CCharacter m_ship_hamon;

		public CCharacter m_ship_eff_run;

		public CCharacter m_ship_eff_zanpa;

		public CCameraControl m_camera;

		public Vector3 accel;

		public short not_movetime;

		public short not_inputtime;

		/// <summary>
		/// Landing trigger count: 20 or more starts a jump, and input, the forced point or walls
		/// set it to 30 or reset it to 0.
		/// </summary>
		public short mapjump_cnt;

		/// <summary>
		/// 0 is steering, 1 starts the fade, and 2 is fading toward pJumpFp.
		/// </summary>
		public short mapjump_progress;

		public short mapjump_yesno;

		/// <summary>
		/// Target map number, where 27 is used for names without '_' at index 9.
		/// </summary>
		public short mapjump_no;

		public short mapjump_auto;

		/// <summary>
		/// When nonzero, ShipCameraCtrl skips one call.
		/// </summary>
		public sbyte cam_step_cancel;

		/// <summary>
		/// Last seen IsShipLightRoad result, used to detect leaving the light road.
		/// </summary>
		public sbyte now_light_road;

		/// <summary>
		/// Number of menu requests IsShipMenuCancel_2 still swallows.
		/// </summary>
		public short cmd_cancel_cnt;

		public Vector3 save_pos;

		public ship_ctrl2.SHIP_ZANPA p_zanpa;

		public ship_ctrl2.SHIP_LINE_ZANPA p_line_zanpa;

		/// <summary>
		/// Countdown set to 10 when the light road starts on; ShipCtrl_2 lowers it by one per
		/// steering frame.
		/// </summary>
		public int koro_wait_frm;
	}

	/// <summary>
	/// Transform and alpha of a single zanpa; ShipBaseDataBuild resets it to default.
	/// </summary>
	private struct SHIP_ZANPA
	{
		public Vector3 pos;

		public Vector3 scale;

		public Vector3 rot;

		public float alpha;
	}

	/// <summary>
	/// Line-style zanpa entry: a texture reference, an alpha and four corner positions.
	/// </summary>
	private class SHIP_LINE_ZANPA
	{
		public int tex_no_adr;

		public float alpha;

		public Vector3[] pos = new Vector3[4];
	}
}
