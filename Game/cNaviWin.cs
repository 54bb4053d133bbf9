using UnityEngine;

/// <summary>
/// The navigation plate of the field: what the control character can act on nearby (villagers,
/// event points), which of them the talk button picks, the talk state (navi_talk, navi_use
/// request codes), the automatic event a map point raised and the box-pushing guide.
/// </summary>
public static class cNaviWin
{
	/// <summary>Who is being talked to.</summary>
	public enum Talk
	{
		None = 0,
		NPC,
		PartyMember,
		AccompaniedNPC,
	}

	/// <summary>Result of UpdatePushing.</summary>
	public enum UPT
	{
		NONE = 0,
		MOVE,		// 押している
		END,		// 初期位置まで戻った
	}

	public const int	NAVI_MAX		= 8;
	public const float	TALK_RANGE		= 40.0f;	// 話しかけられる距離
	public const float	PUSH_END_RANGE	= 4.0f;

	public static int				navi_use;
	public static Talk				navi_talk = Talk.None;
	public static int				navi_action;
	public static int				naviwinActStat;
	public static int				mDoorExist;
	public static int				fst_move;
	public static int				auto_event;
	public static int				VillTalkId_jn = -1;
	public static CSceneEventData	mAutoEventData = new CSceneEventData();

	private static sNaviInfo[]	navi = new sNaviInfo[NAVI_MAX];
	private static int			navi_num;
	private static int			press_num = -1;
	private static bool			balloon = true;
	private static Vector3		push_start;
	private static bool			push_started;
	private static bool			push_away;

	/// <summary>
	/// Collects what is in reach of pos (villagers within TALK_RANGE, the event points given) and
	/// checks the talk button: 1 when it picked the nearest target, 0 otherwise. use is the
	/// current request code; while one runs (nonzero) nothing is picked.
	/// </summary>
	public static int Update(dqCScene scene, Vector3 pos, Vector3 velo, CSceneEventData[] edata, int chk_move, int use)
	{
		navi_num = 0;
		press_num = -1;
		if (!scene) {
			return 0;
		}
		float best = float.MaxValue;
		for (int i = 0; i < dq_scene.SCN_NPC_NUM && navi_num < NAVI_MAX; i++) {
			int id = dq_scene.SCN_NPC_TOP_ID + i;
			CCharacter2 c = scene.GetCharacter(id);
			if (!c || !scene.IsActive(SCNID.CHARA, id)) {
				continue;
			}
			float d = (c.GetPosition() - pos).magnitude;
			if (TALK_RANGE < d) {
				continue;
			}
			sNaviInfo inf = new sNaviInfo();
			inf.type = eNaviType.NV_POS_NPC;
			inf.kind = eNaviKind.NPC;
			inf.obj_type = eNaviObj.NV_OBJ_NPC;
			inf.pos = c.GetPosition();
			inf.npc_id = id;
			if (d < best) {
				best = d;
				press_num = navi_num;
			}
			navi[navi_num++] = inf;
		}
		if (edata != null) {
			for (int i = 0; i < edata.Length && navi_num < NAVI_MAX; i++) {
				if (edata[i] == null || !edata[i].GetFuncPoint()) {
					continue;
				}
				sNaviInfo inf = new sNaviInfo();
				inf.type = eNaviType.NV_POS_SCEOBJ;
				inf.kind = eNaviKind.DOOR;	// function points take the first kind
				inf.obj_type = NAVI_TYPE.NT_EVENT;
				inf.edata = edata[i];
				inf.pos = edata[i].info.mat.GetColumn(3);	// the point's place
				if (press_num < 0) {
					press_num = navi_num;
				}
				navi[navi_num++] = inf;
			}
		}
		// The pots and barrels the control character can lift (the nearest picked when no villager or event point is).
		CMapParts near = dq_ctrl_ext.SearchEnableThrowObj(scene, scene.GetControlChara());
		foreach (CMapParts mp in dq_ctrl_ext.MapPartsList) {
			if (NAVI_MAX <= navi_num) {
				break;
			}
			HoldObjType hold = dq_taru.CheckHoldObj(mp);
			sNaviInfo inf = new sNaviInfo();
			inf.type = eNaviType.NV_POS_SCEOBJ;
			inf.kind = hold == HoldObjType.Tsubo ? eNaviKind.TSUBO : hold == HoldObjType.Joro ? eNaviKind.JYORO : eNaviKind.TARU;
			inf.obj_type = eNaviObj.NV_OBJ_POS;
			inf.mparts = mp;
			inf.pos = mp.GetPosition();
			if (press_num < 0 && mp == near) {
				press_num = navi_num;
			}
			navi[navi_num++] = inf;
		}
		naviwinActStat = 0;
		ShowBalloons();
		bool tapped = balloon_pressed;
		balloon_pressed = false;
		if (use != 0 || press_num < 0) {
			return 0;
		}
		// A tap on a target's balloon picks it (3); else the talk button the nearest (1).
		if (tapped && FieldGUIManager.GUIBalloon.pressIndex < navi_num) {
			press_num = FieldGUIManager.GUIBalloon.pressIndex;
			return 3;
		}
		return mloop.GetMainPadCtrl().Btn((int)PAD_BIT.A_TRG) ? 1 : 0;
	}

	private static bool balloon_pressed;

	/// <summary>
	/// A balloon over each target in reach (balloon slot = target number; over the target's place as the
	/// scene's active camera sees it), the other slots hidden, all while the balloons are off (BalloonReset);
	/// a tap on one (its press delegate) picks its target at the next update.
	/// </summary>
	private static void ShowBalloons()
	{
		TalkBalloonControl bal = FieldGUIManager.GUIBalloon;
		if (bal == null) {
			return;
		}
		dqCScene scene = dq_main.GetActiveScene();
		CCameraControl cam = scene ? scene.GetActiveCamera() : null;
		for (int i = 0; i < NAVI_MAX; i++) {
			bool show = balloon && i < navi_num && cam != null;
			if (show && !bal.IsDisplay(i)) {
				bal.SetDisplayType(navi[i].kind == eNaviKind.NPC ? BalloonType.Talk : BalloonType.Other, i);
				bal.SetPressDelegate(PressBalloon, i);
				bal.EnableDisplay(true, i);
			} else if (!show && bal.IsDisplay(i)) {
				bal.EnableDisplay(false, i);
			}
			if (show) {
				// The place (30 over it) as the camera sees it from its position towards its reference, in
				// the engine camera's field of view, on the screen (origin at its middle).
				Vector3 eye = cam.GetPos();
				Vector3 dir = (cam.GetRef() - eye).normalized;
				Vector3 right = Vector3.Cross(Vector3.up, dir).normalized;
				Vector3 d = navi[i].pos + new Vector3(0f, 30f, 0f) - eye;
				float f = Screen.height / 2f / Mathf.Tan(App.cameraManager.GetActiveUnityCamera().fieldOfView * Mathf.Deg2Rad / 2f) / Mathf.Max(Vector3.Dot(d, dir), 1f);
				bal.SetPosition(new Vector3(Vector3.Dot(d, right) * f, Vector3.Dot(d, Vector3.Cross(dir, right)) * f, 0f), i);
			}
		}
	}

	private static void PressBalloon()
	{
		balloon_pressed = true;
	}

	/// <summary>During party talk only the talk button counts: 1 when it is pressed. The talk control runs (navi_action).</summary>
	public static int UpdatePartyTalk(dqCScene scene, Vector3 pos, Vector3 velo, CSceneEventData[] edata, int chk_move, int use)
	{
		navi_action = 1;
		navi_num = 0;
		press_num = -1;
		return mloop.GetMainPadCtrl().Btn((int)PAD_BIT.A_TRG) ? 1 : 0;
	}

	public static int GetPressNum()
	{
		return press_num;
	}

	public static void GetNaviInfo(out sNaviInfo info, int no)
	{
		info = (0 <= no && no < navi_num) ? navi[no] : new sNaviInfo();
	}

	/// <summary>Closes the plate; all also forgets the talk state. The picked target stays the picked one (the
	/// lift and the push read it on the frames after).</summary>
	public static void CloseNaviWindow(bool all)
	{
		CloseNaviWindow(press_num, all);
	}

	/// <summary>Closes the plate but keeps target keep_no as the picked one (GetNaviInfo 0).</summary>
	public static void CloseNaviWindow(int keep_no, bool all)
	{
		bool keep = (0 <= keep_no && keep_no < navi_num);
		sNaviInfo kept = keep ? navi[keep_no] : new sNaviInfo();
		navi_num = 0;
		press_num = -1;
		naviwinActStat = 0;
		ShowBalloons();
		if (all) {
			navi_talk = Talk.None;
			navi_action = 0;
		}
		if (keep) {
			navi[0] = kept;
			navi_num = 1;
			press_num = 0;
		}
	}

	/// <summary>
	/// The villager the talk picked (navi_talk NPC) is talked to: his talk program (spt_progno) of the
	/// map's event program is booted, and he is the last one talked to.
	/// </summary>
	public static void TalkVillager(dqCScene scene)
	{
		sNaviInfo inf;
		GetNaviInfo(out inf, press_num);
		navi_talk = Talk.None;
		CVillage_load_stateinfo vill = scene.VillagerMan.GetVillagerInfoCharaID(inf.npc_id);
		if (vill) {
			dq_main.LastTalkNPCID = (short)inf.npc_id;
			dq_main.EvBoot.SetBootTask(1, vill.spt_progno);
		}
	}

	/// <summary>
	/// The accompanying NPC (the scene's first party NPC) the talk button picked (navi_talk AccompaniedNPC) is talked to
	/// as a villager: his talk program is booted, and he is the last one talked to.
	/// </summary>
	public static void TalkAccompaniedNPC(dqCScene scene)
	{
		navi_talk = Talk.None;
		CVillage_load_stateinfo vill = scene.VillagerMan.GetVillagerInfoUniqueID(scene.GetPartyNPCID(0));
		if (vill) {
			dq_main.LastTalkNPCID = (short)vill.vls_chara_id;
			dq_main.EvBoot.SetBootTask(1, vill.spt_progno);
		}
	}

	/// <summary>
	/// The party member the chat's touch picked (navi_talk PartyMember, the decide command's index) says his line: the
	/// party chat's message code for him (CPartyTalkMesManager: the member, the story's progress, the time band and his
	/// talk count) from the chat's messages (the scene's message 7), counted, in the message window (a tap pages it away).
	/// </summary>
	public static void TalkPartyMember(dqCScene scene)
	{
		navi_talk = Talk.None;
		int dead_event;
		int id = ScriptFunc.PartyTalkSelectCharacter(scene, out dead_event);
		CPartyTalkMesManager man = ScriptFunc.GetPartyTalkMesMan();
		int code = (id < 0) ? -1 : man.GetMessageCode(id, dq_main.SaveData.Scenario.GetProgress(), scene.GetNowTimeBand(), man.GetTalkCount(id));
		CMessage mes = scene.GetMessage(7);
		if (code >= 0 && mes.CheckMesNo(code)) {
			MessageWindowUtility.Open(CMsgString.GetStr(mes.GetBuff(), code));
			man.SetTalkCount(id, man.GetTalkCount(id) + 1);
		}
	}

	/// <summary>Hides (false) or shows the speech balloons over the targets.</summary>
	public static void BalloonReset(bool show)
	{
		balloon = show;
	}

	/// <summary>An automatic event of a map point (entered by walking onto it).</summary>
	public static void SetmAutoEventData(CFuncPoint fc, MapEventInfo ev_info, Vector3 pos)
	{
		mAutoEventData.Initialize();
		mAutoEventData.SetFuncPoint(fc);
		if (fc) {
			mAutoEventData.param = fc.event_data;
		}
		if (ev_info != null) {
			mAutoEventData.info = ev_info;
		}
	}

	/// <summary>
	/// The box-pushing guide: the first call marks where pushing started; MOVE while the
	/// character is on the way, END once it is back after having left.
	/// </summary>
	public static int UpdatePushing(dqCScene scene, Vector3 pos, int mode)
	{
		if (!push_started) {
			push_start = pos;
			push_started = true;
			push_away = false;
			return (int)UPT.MOVE;
		}
		bool near = (pos - push_start).magnitude <= PUSH_END_RANGE;
		if (!near) {
			push_away = true;
		} else if (push_away) {
			push_started = false;
			return (int)UPT.END;
		}
		return (int)UPT.MOVE;
	}
}
