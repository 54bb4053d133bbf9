/*
 * Loads, places and builds the villager NPCs of a scene, and picks the NPC the controlled
 * character can talk to. State flows through static fields: NpcLoadInfo holds the run and pause
 * flags and the stack ids, VillageScene is the scene being served, villager_build_stack holds 32
 * memory slots, and l_distsort_tbl holds the distance order. A typical order is
 * AssignVillagerStack and Init to allocate the tables, then InitVillagerSceneData, then
 * PresetVillagerSceneData for party NPCs. LoadVillagerSceneData then runs a placement script whose
 * PROGRESS and DISPOSITION tags enter villagers, and SwitchVillageLoadFunc(true) builds them and
 * starts background loading. StepVillagerLoad runs each frame while loading is on, and
 * PauseVillageLoad stops or restarts the background reads.
 */
using Debug = cpp.Debug;
using System.Collections.Generic;
using UnityEngine;

public static class npcload
{
	public const int NPCLOAD_OPT_FIELD = 1;

	public const int VILLAGER_LOADCHECK_FRMCNT = 30;

	public const int VILLAGER_POLYHIGH_SIZE = 320;

	public const int VILLAGER_POLYLOW_SIZE = 320;

	public const int DISTSORT_NUM = 128;

	private const int m_PolyMax = 196;

	private const int m_NpcMax = 64;

	/// <summary>
	/// Shared load state. exeflag is set while villager loading is switched on and pauseflag while
	/// it is paused. nowload is set once a background read is queued. exe_option bit 1 means a
	/// field background load took priority, so villager background reads are skipped.
	/// </summary>
	public static NPCLOAD_FUNCINFO NpcLoadInfo = new NPCLOAD_FUNCINFO();

	/// <summary>
	/// Filled by CheckNPCTalkID2 with every NPC slot in talk range. Entry k lines up with entry k
	/// of NpcCounterList, and both lists are emptied at the start of each call.
	/// </summary>
	public static System.Collections.Generic.List<int> NpcSearchList = new System.Collections.Generic.List<int>();

	public static System.Collections.Generic.List<int> NpcCounterList = new System.Collections.Generic.List<int>();

	/// <summary>
	/// Replaced by SetVillageConfigData. near_num caps how many high-model build slots
	/// SwitchVillageLoadFunc sets up, and RelocateNPCStack lowers it.
	/// </summary>
	public static VILLAGER_LOADINFO VillageConfig = new VILLAGER_LOADINFO();

	public static MoveCheckInfo npcMoveInfo = new MoveCheckInfo();

	/// <summary>
	/// 32 build-memory slots, allocated by AssignVillagerStack. A stack_type of -1 ends every
	/// search, so only the leading run of typed slots is ever used. chara_id names the villager
	/// whose model sits in the slot, or -1 when the slot is free.
	/// </summary>
	public static VILLAGE_MEM_DATA[] villager_build_stack;

	/// <summary>
	/// 128 distance entries, allocated by AssignVillagerStack and reset by Local_Village_Data.
	/// Entry j is read next to position j of the order array from CheckVillagerDistanceOrder.
	/// </summary>
	public static VILG_SORT_STR[] l_distsort_tbl;

	/// <summary>
	/// Scene served by every method below; the forwarding wrappers use it without a null check, so
	/// InitVillagerSceneData or PresetVillagerSceneData must set it first.
	/// </summary>
	private static dqCScene VillageScene;

	/// <summary>
	/// Lookup table for party NPCs, searched by unique_id. An entry whose model_id is below 4 is
	/// built on one of the first four character slots instead of a villager slot (see
	/// PresetVillagerSceneData).
	/// </summary>
	private static VILLAGE_PARTYNPC_INFO[] villager_npc_info = new VILLAGE_PARTYNPC_INFO[]
	{
		new VILLAGE_PARTYNPC_INFO(50, 50, 10),
		new VILLAGE_PARTYNPC_INFO(3, 3, 3),
		new VILLAGE_PARTYNPC_INFO(51, 51, 46),
		new VILLAGE_PARTYNPC_INFO(52, 52, 4),
		new VILLAGE_PARTYNPC_INFO(53, 53, 83),
		new VILLAGE_PARTYNPC_INFO(54, 54, 84),
		new VILLAGE_PARTYNPC_INFO(55, 55, 117),
		new VILLAGE_PARTYNPC_INFO(56, 56, 128),
		new VILLAGE_PARTYNPC_INFO(57, 57, 219)
	};

	/// <summary>
	/// Set only while LoadVillagerSceneData runs its script interpreter; the tag handlers return 0
	/// when it is null.
	/// </summary>
	private static VILL_DISP_INFO gpVillDispInfo = null;

	/// <summary>
	/// Binds the script tags PROGRESS and DISPOSITION to their handlers for the interpreter run in
	/// LoadVillagerSceneData.
	/// </summary>
	private static SPI_TAG_PARAM[] vill_disp_tag = new SPI_TAG_PARAM[]
	{
		new SPI_TAG_PARAM("PROGRESS", new SPI_FUNC(npcload._PROGRESS)),
		new SPI_TAG_PARAM("DISPOSITION", new SPI_FUNC(npcload._DISPOSITION))
	};

	/// <summary>
	/// Null-terminated label lists for debug display.
	/// </summary>
	private static string[] debug_vil_model_state = new string[]
	{
		"NOT LOAD",
		"LOADBG",
		"LOADEND",
		null
	};

	private static string[] debug_vil_model_dist = new string[]
	{
		"NEAR",
		"FAR",
		"FARLONG",
		null
	};

	/// <summary>
	/// Scratch tables from Init, with 196 polygon entries and 64 talk candidates, used by
	/// CheckNPCTalkID2.
	/// </summary>
	private static CCPoly[] m_Poly;

	private static TALK_ENABLE_NPC[] m_EnableNpc;

	/// <summary>
	/// Linear search; returns the position of the first entry whose unique_id equals id, or -1 if
	/// none match.
	/// </summary>
	public static int GetPartyNPCVillagerInfoTBLIndex(int id)
	{
		int result = -1;
		for (int i = 0; i < npcload.villager_npc_info.Length; i++)
		{
			if (npcload.villager_npc_info[i].unique_id == id)
			{
				result = i;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Same search as GetPartyNPCVillagerInfoTBLIndex, but returns the entry itself, or null when
	/// no unique_id matches.
	/// </summary>
	public static VILLAGE_PARTYNPC_INFO GetPartyNPCVillagerInfo(int id)
	{
		foreach (VILLAGE_PARTYNPC_INFO info in npcload.villager_npc_info)
		{
			if (info.unique_id == id)
			{
				return info;
			}
		}
		return null;
	}

	/// <summary>
	/// Indexes the table by position rather than by unique_id, so id must lie in 0..8. An entry
	/// with a negative unique_id is reported as null.
	/// </summary>
	public static VILLAGE_PARTYNPC_INFO GetPartyNPCVillagerInfo_ID(int id)
	{
		VILLAGE_PARTYNPC_INFO info = npcload.villager_npc_info[id];
		if (0 <= info.unique_id)
		{
			return info;
		}
		return null;
	}

	/// <summary>
	/// Copies the party NPC list between save data and scene. dir 0 reads up to 2 ids from the save
	/// into the scene; dir 1 rebuilds the save list from scene slots 0 and 1. Ids of 0 or below are
	/// dropped both ways, so ids {7, 0} yield only 7. Any other dir does nothing.
	/// </summary>
	public static void ConvertNPCInfoSaveDataToScene(CDqSaveData sv, dqCScene scn, int dir)
	{
		if (sv == null || scn == null)
		{
			return;
		}
		CUserData userData = sv.UserData;
		if (dir == 0)
		{
			// The scene list is cleared first so that ids from an earlier load do not remain.
			scn.InitPartyNPCID();
			int[] ids = new int[2];
			int count = userData.GetPartyNPC(ids, 2);
			for (int i = 0; i < count; i++)
			{
				if (0 < ids[i])
				{
					scn.SetPartyNPCID(ids[i]);
				}
			}
		}
		if (dir == 1)
		{
			userData.InitPartyNPC();
			for (int i = 0; i < 2; i++)
			{
				int partyNPCID = scn.GetPartyNPCID(i);
				if (0 < partyNPCID)
				{
					userData.AddPartyNPC(partyNPCID);
				}
			}
		}
	}

	/// <summary>
	/// The model table has 316 entries: 0..315 index it, and anything else returns null.
	/// </summary>
	public static VILLAGER_DATA_STR GetVillageModelTableInfo(int tblno)
	{
		if (tblno < 0 || 316 <= tblno)
		{
			return null;
		}
		return VillData5.villager_model_table[tblno];
	}

	/// <summary>
	/// Marks all 128 sort entries empty (chara_id -1, dist 0). l_distsort_tbl must already exist
	/// (AssignVillagerStack).
	/// </summary>
	public static void Local_Village_Data()
	{
		for (int i = 0; i < 128; i++)
		{
			VILG_SORT_STR entry = npcload.l_distsort_tbl[i];
			entry.chara_id = -1;
			entry.dist = 0f;
		}
	}

	/// <summary>
	/// Comparison for sorting by ascending dist: 1 when ha is farther, -1 when nearer, 0 when
	/// equal.
	/// </summary>
	public static int cmpVillageData(VILG_SORT_STR ha, VILG_SORT_STR hb)
	{
		if (ha.dist > hb.dist)
		{
			return 1;
		}
		if (ha.dist < hb.dist)
		{
			return -1;
		}
		return 0;
	}

	/// <summary>
	/// Reports a mirror range for two specific maps, 600 on the first and 200 on the second. On any
	/// other map it returns false with a range of 0.
	/// </summary>
	public static bool IsEnableMirror(out float enable_dist)
	{
		if (dq_mapjump.GetNowMapNo() == dq_mapinfo.SearchMapNo("m09"))
		{
			enable_dist = 600f;
			return true;
		}
		if (dq_mapjump.GetNowMapNo() == dq_mapinfo.SearchMapNo("m05i08"))
		{
			enable_dist = 200f;
			return true;
		}
		enable_dist = 0f;
		return false;
	}

	/// <summary>
	/// Hands the scene its villager memory, then creates the 32 build slots and the 128 sort
	/// entries. This must run before InitVillagerBuildStack or Local_Village_Data, which index
	/// these tables.
	/// </summary>
	public static void AssignVillagerStack(dqCScene scene, mgCStack stack)
	{
		scene.VillagerMan.AssignMemory(stack);
		npcload.villager_build_stack = mg_memory.NEW_TABLE<VILLAGE_MEM_DATA>(null, 32);
		npcload.l_distsort_tbl = mg_memory.NEW_sTABLE<VILG_SORT_STR>(null, 128);
	}

	/// <summary>
	/// Frees every slot and gives it stack_type -1, so searches stop at slot 0 until
	/// SwitchVillageLoadFunc assigns types.
	/// </summary>
	public static void InitVillagerBuildStack()
	{
		for (int i = 0; i < 32; i++)
		{
			VILLAGE_MEM_DATA data = npcload.villager_build_stack[i];
			data.stack_type = -1;
			data.chara_id = -1;
			data.not_used = false;
			data.stack.SetBuffer(null, 0);
		}
	}

	/// <summary>
	/// Bounds-checked access; ids outside 0..31 return null.
	/// </summary>
	public static VILLAGE_MEM_DATA GetVillagerBuildStack(int id)
	{
		if (id < 0 || 32 <= id)
		{
			return null;
		}
		return npcload.villager_build_stack[id];
	}

	/// <summary>
	/// Walks slots until the first stack_type -1. It returns the first slot of the wanted type that
	/// is not flagged not_used, whose stack has nothing allocated (used &lt;= 0) and whose buffer
	/// is nonzero. Otherwise it returns null.
	/// </summary>
	public static VILLAGE_MEM_DATA SearchVillagerBuildStackSpace(int stack_type)
	{
		for (int i = 0; i < 32; i++)
		{
			VILLAGE_MEM_DATA data = npcload.villager_build_stack[i];
			if (data.stack_type == -1)
			{
				break;
			}
			if (data.stack_type == stack_type && !data.not_used && data.stack.GetUsed() <= 0 && 0 < data.stack.GetSize())
			{
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// Maps a distance state to a slot type: 0 selects type 1 and 1 selects type 0. Any other state
	/// asks for type -1, and since the search breaks at the first -1 slot before testing it, that
	/// request always gets null.
	/// </summary>
	public static VILLAGE_MEM_DATA SearchVillagerBuildStackSpaceDist(int dist_state)
	{
		int stack_type = -1;
		if (dist_state == 0)
		{
			stack_type = 1;
		}
		if (dist_state == 1)
		{
			stack_type = 0;
		}
		return npcload.SearchVillagerBuildStackSpace(stack_type);
	}

	/// <summary>
	/// Only the leading typed slots are searched, and only the first slot held by chara_id is
	/// released. Releasing resets its owner and clears its stack so SearchVillagerBuildStackSpace
	/// can hand it out again. No match leaves everything unchanged.
	/// </summary>
	public static void ClearVillagerVillageBuildStack(int chara_id)
	{
		VILLAGE_MEM_DATA found = null;
		for (int i = 0; i < 32; i++)
		{
			VILLAGE_MEM_DATA data = npcload.villager_build_stack[i];
			if (data.stack_type == -1)
			{
				break;
			}
			if (data.chara_id == chara_id)
			{
				found = data;
				break;
			}
		}
		if (found)
		{
			found.chara_id = -1;
			found.stack.Clear();
		}
	}

	/// <summary>
	/// Starts from the global directional lights and ambient colour and lets the scene override
	/// them with its character lighting. When a floor polygon is given, the polygon's light
	/// attribute changes them again. The result is applied to the character together with the
	/// attribute light number.
	/// </summary>
	public static void CheckNPCLight(dqCScene scene, CCharacter2 chara, CCPoly ply)
	{
		if (!scene || !chara)
		{
			return;
		}
		DirLight[] light_dir = new DirLight[4];
		mglib.mgGetLight(ref light_dir);
		Color color = mglib.mgGetAmbient();
		int attrLightNo = dq_move.GetAttrLightNo(ply);
		scene.GetCharaLightingDq(ref light_dir, ref color, 0);
		if (ply)
		{
			dq_move.CheckAttrLightChange(attrLightNo, ref light_dir, ref color);
		}
		chara.SetIntcLightCol(attrLightNo, light_dir, color, true);
	}

	/// <summary>
	/// Probes 10 units straight down from the character with an 8-wide (4 check width) map
	/// collision test, and stores a copy of the floor polygon found in vlsi.fpoly. The probe's
	/// output position is not written back to the character. Draw bit 1 is then cleared.
	/// </summary>
	public static void CheckNPCFoot(dqCScene scene, CCharacter2 chara, CVillage_load_stateinfo vlsi)
	{
		if (!scene || !chara || !vlsi)
		{
			return;
		}
		Vector3 position = chara.GetPosition();
		Vector3 vectorY = Vector3.zero;
		vectorY.y = -10f;
		COL_SELECT colselect = COL_SELECT.CHARA;
		UNITY_COL_FLAG colflag = UNITY_COL_FLAG.Map;
		MoveCheckInfo moveCheckInfo = new MoveCheckInfo();
		moveCheckInfo.width = 8f;
		moveCheckInfo.check_width = 4f;
		move.UnityMoveCheck(colselect, colflag, position, ref vectorY, out position, ref moveCheckInfo, COLATR_CHARA_PASS.CTRLCHR, false, false);
		vlsi.fpoly = moveCheckInfo.fpoly.ShallowCopy();
		vlsi.SetDrawBit(1, false);
	}

	/// <summary>
	/// Covers the first four character slots. Each one first has clipping and fading cleared and is
	/// made fully opaque. With npc_set 0 that is all. Otherwise every slot but the controlled
	/// character's that is a placed villager gets distance fading, and with npc_set 2 every such
	/// slot does: fade steps 0.1, near distance 25 plus height, far distance 4000.
	/// </summary>
	public static void MainCharaFadeDist(dqCScene scene, int npc_set)
	{
		for (int i = 0; i < 4; i++)
		{
			CCharacter2 character = scene.GetCharacter(i);
			if (!character)
			{
				continue;
			}
			character.SetDistClipFlag(false);
			character.SetCharaAlpha(1f);
			character.SetFadeFlag(false);
			if (npc_set != 0)
			{
				if (scene.GetControlCharaID() == i)
				{
					continue;
				}
				if (scene.IsPlacedVillager(i) || npc_set == 2)
				{
					scene.ResetStatus(SCNID.CHARA, i, SCN_ST.DIST_CLIP_OFF);
					character.SetFadeFlag(false);
					character.SetFadeInStep(0.1f);
					character.SetFadeOutStep(0.1f);
					character.SetDistClipFlag(true);
					character.SetNearDist(25f + character.GetHeight());
					character.SetFarDist(4000f);
				}
			}
		}
	}

	/// <summary>
	/// Gives the frames named C3 and C2 their own rotation when the model has them; frames that are
	/// absent are skipped.
	/// </summary>
	public static void BuildNPCCharaSub(CCharacter2 subchara, mgCStack stack)
	{
		if (!subchara || !stack)
		{
			return;
		}
		mgCFrame frame = subchara.GetFrame("C3");
		if (frame)
		{
			frame.CreateRotation();
		}
		frame = subchara.GetFrame("C2");
		if (frame)
		{
			frame.CreateRotation();
		}
	}

	/// <summary>
	/// Builds the scene character behind vlsi from the villager's stored position and rotation, and
	/// marks the villager as loaded and built. Type-0 characters get sound falloff between 20 and
	/// 300. Nothing happens if vlsi or its character slot is missing.
	/// </summary>
	public static void BuildNPCSub(dqCScene scene, CVillage_load_stateinfo vlsi, mgCStack stack, int bit)
	{
		if (!scene || !vlsi)
		{
			return;
		}
		CCharacter2 character = scene.GetCharacter(vlsi.GetCharaID());
		if (!character)
		{
			return;
		}
		vlsi.load_state = VILLAGER_LOAD_ST.VILLAGER_LOAD_ST_LOAD;
		vlsi.build_state = true;
		character.SetPosition(vlsi.m_pos[0], vlsi.m_pos[1], vlsi.m_pos[2]);
		character.SetRotation(0f, vlsi.m_rot, 0f);
		character.SetFootSeID(scene.GetSeFootID());
		character.SetFootSeNo(0);
		scene.SetCharaConfig(character);
		if (vlsi.IsCharaType() == 0)
		{
			character.SetSoundNearDist(20f);
			character.SetSoundFarDist(300f);
			character.SetSoundDistVolMinMax(0f, 0.8f);
		}
		scene.SetStatus(SCNID.CHARA, vlsi.GetCharaID(), SCN_ST.LOAD);
		character.SetFadeFlag(false);
		character.SetDistClipFlag(true);
		float height = character.GetHeight();
		// A zero height falls back to 30, giving a near clip distance of 25 + 30 = 55.
		if (height == 0f)
		{
			height = 30f;
		}
		character.SetNearDist(25f + height);
		character.SetFadeOutStep(0.09f);
		// Records which scene slot and unique id occupy the next free model-info entry, if one is
		// free.
		VILLAGE_BUILD_MODELINFO modelInfo = vill_manager.SearchVillageModelSpace();
		if (modelInfo)
		{
			modelInfo.scene_id = vlsi.GetCharaID();
			modelInfo.unique_id = vlsi.GetUniqueID();
			modelInfo.m_chara = character;
		}
		npcload.BuildNPCCharaSub(character, stack);
		// colj_enable 1 means collision is still to be created. It is set to 2 afterwards so later
		// builds do not create it again, and a zero box size falls back to a 20 × 20 × 20 box.
		if (vlsi.colj_enable == 1)
		{
			CCharacter baseChara = character;
			Vector3 colPos = vlsi.colpos;
			Vector3 colSize = new Vector3(20f, 20f, 20f);
			if (vlsi.colsiz == Vector3.zero)
			{
				Debug.Log("vlsi.colsiz==null and set 20");
			}
			else
			{
				colSize = vlsi.colsiz;
			}
			baseChara.unityCharacter.SetCollision(colPos, colSize);
			vlsi.colj_enable = 2;
		}
		// -1 and 1 are pending requests to disable or enable collision. They become 0 or 2 once
		// applied, so the request is carried out once.
		if (vlsi.colj_flagenable == -1)
		{
			CCharacter baseChara = character;
			baseChara.unityCharacter.EnableCollision(false);
			vlsi.colj_flagenable = 0;
		}
		else if (vlsi.colj_flagenable == 1)
		{
			CCharacter baseChara = character;
			baseChara.unityCharacter.EnableCollision(true);
			vlsi.colj_flagenable = 2;
		}
		// Values of 4 and up lose 4 before use and are stored back reduced, e.g. 6 becomes 2 for
		// this and every later build.
		if (4 <= vlsi.talk_enable)
		{
			vlsi.talk_enable -= 4;
			character.SetNpcTalkEnable(vlsi.talk_enable);
		}
		else
		{
			character.SetNpcTalkEnable(vlsi.talk_enable);
		}
		CMotionManager motionManager = character.GetMotionManager();
		// Starts motion 0 if the model has one and advances it one step so the first frame is
		// posed. Bit 1 of bit also restarts the alpha fade.
		string motionName = motionManager.GetMotionName(0, 0);
		if (motionName != null)
		{
			character.SetMotion(motionName, MTN.NO_INT);
		}
		character.StepMotion(1f);
		if ((bit & 1) != 0)
		{
			character.ResetAlphaFade();
		}
	}

	/// <summary>
	/// Resets all villager state for a scene, defaulting to the main scene. The build slots and
	/// sort table are reset too, so AssignVillagerStack must have run. The loader is left switched
	/// off with no stacks assigned.
	/// </summary>
	public static void InitVillagerSceneData(dqCScene scene = null)
	{
		if (!scene)
		{
			scene = mloop.GetMainScene();
		}
		npcload.VillageScene = scene;
		if (npcload.VillageScene)
		{
			npcload.VillageScene.InitVillageInfo();
		}
		dq_main.NpcTask[0].Initialize();
		npcload.NpcLoadInfo.exeflag = false;
		npcload.NpcLoadInfo.nowload = false;
		npcload.NpcLoadInfo.exe_option = 0;
		npcload.NpcLoadInfo.pauseflag = false;
		npcload.NpcLoadInfo.script_pause = false;
		npcload.NpcLoadInfo.fix_stack_id = -1;
		npcload.NpcLoadInfo.build_stack_id = -1;
		npcload.NpcLoadInfo.LoadStack.SetBuffer(null, 0);
		npcload.NpcLoadInfo.dist_check_cnt = 0;
		npcload.VillageConfig.Initialize();
		vill_manager.InitVillageModelInfo();
		npclist.InitializeNpcList();
		npcload.InitVillagerBuildStack();
		npcload.Local_Village_Data();
		cNaviWin.VillTalkId_jn = -1;
	}

	/// <summary>
	/// Enters the current party NPCs as villagers before the placement script runs. The scene's
	/// party list is first written back to the save data (dir 1), and the talk button is refreshed.
	/// Each party NPC i takes villager slot 64 + i with type 4 and attribute 1. An NPC whose
	/// model_id is below 4 instead takes character slot model_id with type 2 and attribute 2.
	/// </summary>
	public static void PresetVillagerSceneData(dqCScene scene)
	{
		npcload.VillageScene = scene;
		if (!scene)
		{
			return;
		}
		npcload.VillageScene.VillagerMan.SetNPCOffset(scene.GetPartyNPCNum());
		npcload.ConvertNPCInfoSaveDataToScene(dq_main.SaveData, scene, 1);
		npcload.PresetNPCTalkButton(scene);
		for (int i = 0; i < scene.GetPartyNPCNum(); i++)
		{
			CVillage_load_stateinfo vInfo = npcload.VillageScene.VillagerMan.EntryVillager();
			if (!vInfo)
			{
				continue;
			}
			int partyNPCID = scene.GetPartyNPCID(i);
			VILLAGE_PARTYNPC_INFO partyNPCVillagerInfo = npcload.GetPartyNPCVillagerInfo(partyNPCID);
			if (!partyNPCVillagerInfo)
			{
				Debug.LogError("PARTYNPC is ERROR !! " + partyNPCID);
			}
			vInfo.Initialize();
			vInfo.vls_chara_id = 64 + i;
			vInfo.vls_unique_id = partyNPCVillagerInfo.unique_id;
			vInfo.game_unique_id = partyNPCVillagerInfo.game_unique_id;
			vInfo.chara_type = 4;
			vInfo.SetCharaAttrib(1, true);
			if (partyNPCVillagerInfo.model_id < 4)
			{
				vInfo.SetCharaAttrib(2, true);
				vInfo.vls_chara_id = partyNPCVillagerInfo.model_id;
				vInfo.chara_type = 2;
			}
			vInfo.model_info = null;
			if (vInfo.model_info)
			{
				vInfo.mes_se = (short)vInfo.model_info.mes_se;
			}
		}
	}

	/// <summary>
	/// Shows the talk button for the first party NPC when there is at least one, and hides it
	/// otherwise. Nothing happens when the accompanied-NPC flow instance does not exist.
	/// </summary>
	public static void PresetNPCTalkButton(dqCScene scene)
	{
		if (StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get() == null)
		{
			return;
		}
		if (1 <= scene.GetPartyNPCNum())
		{
			int npcChara = scene.GetPartyNPCID(0);
			StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get().SetDisplayNPCTalkButton(true, npcChara);
		}
		else
		{
			StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get().SetDisplayNPCTalkButton(false, 0);
		}
	}

	/// <summary>
	/// The caller's load stack is 64-aligned through the ref parameter before its remaining buffer
	/// becomes NpcLoadInfo.LoadStack, which PauseVillageLoad later fills.
	/// </summary>
	public static void SetVillageConfigData(dqCScene scene, ref VILLAGER_LOADINFO dat)
	{
		npcload.VillageConfig = dat.ShallowCopy();
		dat.loadstack.Align64();
		npcload.NpcLoadInfo.LoadStack.SetBuffer(dat.loadstack.GetAddress(), dat.loadstack.GetSize());
	}

	/// <summary>
	/// Reads villager files into a 32 KB scratch buffer without building characters, and does
	/// nothing when flag is false. It stops when a field background load is running or the npcfix
	/// stack is missing. Types 0 and 1 are skipped. Others load their extra motion when they are
	/// type 2 or have attribute 2. They also load their model when they have one and a load
	/// address.
	/// </summary>
	public static void VillageLoadBg(bool flag, int load_option = 0)
	{
		if (flag)
		{
			if (!npcload.VillageScene)
			{
				return;
			}
			dqCScene scene = npcload.VillageScene;
			if (dq_fieldmap.IsFieldLoadBG())
			{
				return;
			}
			FileBytePtr buffer = new BytePtr(new byte[32768]);
			npcload.NpcLoadInfo.fix_stack_id = scene.GetChildStack("npcfix");
			mgCStack stack = scene.GetStack(npcload.NpcLoadInfo.fix_stack_id);
			if (!stack)
			{
				return;
			}
			stack.Clear();
			scene.AssignVillager(stack);
			for (int i = 0; i < 32; i++)
			{
				CVillage_load_stateinfo vInfo = scene.VillagerMan.GetVillagerInfo(i);
				if (!vInfo)
				{
					continue;
				}
				int charaType = vInfo.IsCharaType();
				if (charaType == 0)
				{
					continue;
				}
				if (charaType == 1)
				{
					continue;
				}
				if (2 == charaType || (vInfo.GetCharaAttrib() & 2) != 0)
				{
					if (!string.IsNullOrEmpty(vInfo.extmot_fname))
					{
						App.assetManager.PushGroup(AssetManager.Group.Villager);
						file.LoadFile2(vInfo.extmot_fname, ref buffer);
						App.assetManager.PopGroup();
					}
				}
				if (!vInfo.model_info)
				{
					continue;
				}
				if (vInfo.load_adr.isNull)
				{
					continue;
				}
				App.assetManager.PushGroup(AssetManager.Group.Villager);
				file.LoadFile2(vInfo.model_info.path, ref buffer);
				if (!string.IsNullOrEmpty(vInfo.extmot_fname))
				{
					file.LoadFile2(vInfo.extmot_fname, ref buffer);
				}
				App.assetManager.PopGroup();
			}
			// With option bit 1, up to the 5 nearest villagers are also read, in distance order.
			// The read stops at the first empty order entry or the first entry farther than 500,
			// and only villagers of type 0 or below with a model qualify.
			if ((load_option & 1) != 0)
			{
				int[] order = new int[32];
				scene.CheckVillagerDistanceOrder(order, 32);
				for (int j = 0; j < 5; j++)
				{
					if (order[j] < 0)
					{
						break;
					}
					if (npcload.l_distsort_tbl[j].dist > 500f)
					{
						break;
					}
					CVillage_load_stateinfo nearInfo = scene.VillagerMan.GetVillagerInfoCharaID(order[j]);
					if (!nearInfo)
					{
						continue;
					}
					if (0 < nearInfo.IsCharaType())
					{
						continue;
					}
					if (!nearInfo.model_info)
					{
						continue;
					}
					nearInfo.dist_now = nearInfo.dist_next;
					App.assetManager.PushGroup(AssetManager.Group.Villager);
					file.LoadFile2(nearInfo.model_info.path, ref buffer);
					App.assetManager.PopGroup();
				}
			}
		}
	}

	/// <summary>
	/// Switches villager loading on or off. Turning it on rebuilds every villager on the npcfix
	/// stack and sets up the high-model build slots. With option bit 1 it also builds the nearest
	/// villagers at once, then starts background loading. A scene with no villagers forces loading
	/// off.
	/// </summary>
	public static void SwitchVillageLoadFunc(bool flag, int load_option = 0)
	{
		if (!npcload.VillageScene)
		{
			return;
		}
		dqCScene scene = npcload.VillageScene;
		Debug.Log("SwitchVillageLoadFunc() flag=" + flag);
		if (scene.VillagerMan.GetVillagerNum() <= 0)
		{
			npcload.NpcLoadInfo.exeflag = false;
			return;
		}
		bool exeflag = npcload.NpcLoadInfo.exeflag;
		npcload.NpcLoadInfo.exeflag = flag;
		// Only the change from on to off resets the villager manager. In-flight background reads
		// are aborted as well, unless loading is paused.
		if (!npcload.NpcLoadInfo.exeflag && exeflag)
		{
			scene.VillagerMan.Initialize();
			if (!npcload.NpcLoadInfo.pauseflag)
			{
				@file.BreakReadBG();
				@file.InitReadBG();
			}
		}
		if (npcload.NpcLoadInfo.exeflag)
		{
			// While a field background load is running, the rebuild is deferred. exe_option bit 1
			// makes StepVillagerLoad and PauseVillageLoad skip villager background reads.
			if (dq_fieldmap.IsFieldLoadBG())
			{
				npcload.NpcLoadInfo.exe_option = 1;
				return;
			}
			// Slots 64..95 are cleared before any villager is reassigned to them.
			for (int i = 0; i < 32; i++)
			{
				scene.DeleteChara(64 + i);
			}
			VILLAGER_LOADINFO villageConfig = npcload.VillageConfig;
			villageConfig.high_model_size = 320;
			int high_model_size = villageConfig.high_model_size;
			mgCStack readMemory = scene.GetReadMemory();
			FileBytePtr buffer = new BytePtr(new byte[32768]);
			// Sizes appear counted in 16-byte blocks here: 2048 blocks × 16 equals the 32,768-byte
			// buffer, as 65536 × 16 below equals the 1 MB array.
			npcload.NpcLoadInfo.LoadStack.SetBuffer(buffer, 2048);
			readMemory.EndStackMode();
			readMemory.Free(buffer);
			npcload.NpcLoadInfo.fix_stack_id = scene.GetChildStack("npcfix");
			mgCStack stack = scene.GetStack(npcload.NpcLoadInfo.fix_stack_id);
			if (!stack)
			{
				return;
			}
			stack.Clear();
			scene.AssignVillager(stack);
			for (int j = 0; j < 32; j++)
			{
				CVillage_load_stateinfo vInfo = scene.VillagerMan.GetVillagerInfo(j);
				if (!vInfo)
				{
					continue;
				}
				int charaType = vInfo.IsCharaType();
				if (charaType == 0)
				{
					continue;
				}
				if (charaType == 1)
				{
					continue;
				}
				// Type-2 villagers and those with attribute 2 reuse an existing character slot.
				// They are only placed, activated and given their extra motion, not built.
				if (2 == charaType || (vInfo.GetCharaAttrib() & 2) != 0)
				{
					CCharacter2 character = scene.GetCharacter(vInfo.vls_chara_id);
					character.SetNpcTalkEnable(vInfo.talk_enable);
					character.SetPosition(vInfo.m_pos);
					character.SetRotation(0f, vInfo.m_rot, 0f);
					scene.SetActive(SCNID.CHARA, vInfo.vls_chara_id);
					if (!string.IsNullOrEmpty(vInfo.extmot_fname))
					{
						App.assetManager.PushGroup(AssetManager.Group.Villager);
						if (file.LoadFile2(vInfo.extmot_fname, ref buffer))
						{
							dq_mainchara.EasyLoadChrFile(character, buffer, stack, false);
						}
						App.assetManager.PopGroup();
					}
					npcload.CheckNPCFoot(scene, character, vInfo);
					npcload.CheckNPCLight(scene, character, vInfo.fpoly);
				}
				else
				{
					// Every other villager gets a new character on the npcfix stack. Its model is
					// read into the scratch buffer and built, then foot and light checks run only
					// if the build succeeds.
					CCharacter2 npcChara = mg_memory.NEW<CCharacter2>(stack);
					if (!npcChara)
					{
						continue;
					}
					npcChara.Initialize(true);
					npcChara.SetNpcTalkEnable(vInfo.talk_enable);
					scene.AssignChara(vInfo.vls_chara_id, npcChara, null);
					scene.SetStatus(SCNID.CHARA, vInfo.vls_chara_id, SCN_ST.ASSIGN);
					int charaNo = vInfo.vls_chara_id;
					CCharacter2 chara = npcChara;
					if (!chara)
					{
						continue;
					}
					if (!vInfo.model_info)
					{
						continue;
					}
					vInfo.load_adr = buffer;
					if (vInfo.load_adr.isNull)
					{
						continue;
					}
					App.assetManager.PushGroup(AssetManager.Group.Villager);
					if (file.LoadFile2(vInfo.model_info.path, ref vInfo.load_adr))
					{
						if (scene.BuildVillager(vInfo.vls_unique_id, vInfo.load_adr, stack, 0, charaType))
						{
							scene.SetActive(SCNID.CHARA, charaNo);
							if (!string.IsNullOrEmpty(vInfo.extmot_fname) && file.LoadFile2(vInfo.extmot_fname, ref vInfo.load_adr))
							{
								dq_mainchara.EasyLoadChrFile(chara, vInfo.load_adr, stack, false);
							}
							npcload.CheckNPCFoot(scene, chara, vInfo);
							npcload.CheckNPCLight(scene, chara, vInfo.fpoly);
						}
					}
					App.assetManager.PopGroup();
				}
			}
			npcload.NpcLoadInfo.build_stack_id = scene.GetChildStack("npcnml");
			mgCStack buildStack = scene.GetStack(npcload.NpcLoadInfo.build_stack_id);
			buildStack.Align64();
			BytePtr buildAddr = BytePtr.Null;
			mgCStack workStack = new mgCStack();
			if (buildStack)
			{
				// 4096 blocks are held back from the remaining space of the build stack. The rest
				// becomes a work area for the high-model slots.
				buildStack.SetBuffer(new BytePtr(new byte[1048576]), 65536);
				int remain = buildStack.GetRemain();
				remain -= 4096;
				if (0 < remain)
				{
					buildAddr = buildStack.GetAddress();
					workStack.SetBuffer(buildAddr, remain);
				}
			}
			mgCStack modelStack = new mgCStack();
			int villagerNum = scene.VillagerMan.CountVillager(0);
			villagerNum += scene.VillagerMan.CountVillager(1);
			int nearNum = VillageConfig.near_num;
			// The slot count is capped by the number of type-0 and type-1 villagers. For example,
			// near_num 6 with 4 such villagers gives 4.
			if (villagerNum < nearNum)
			{
				nearNum = villagerNum;
			}
			if (buildAddr && buildStack)
			{
				// Reserves 1 + nearNum × 320 blocks, shrinking nearNum one at a time until the
				// test allocation fits. For example, 4 → 1281; if that fails, 3 → 961, and so on,
				// down to a size of 0 when none fits.
				int allocSize = 1 + nearNum * high_model_size;
				BytePtr allocAddr = workStack.AllocTest(allocSize);
				while (allocAddr.isNull)
				{
					if (0 < nearNum)
					{
						nearNum--;
					}
					if (nearNum <= 0)
					{
						allocSize = 0;
						break;
					}
					allocSize = 1 + nearNum * high_model_size;
					allocAddr = workStack.AllocTest(allocSize);
				}
				modelStack.SetBuffer(allocAddr, allocSize);
				buildStack.Alloc(allocSize);
				// The first nearNum slots become type 1, each holding 320 blocks carved in turn
				// from the reserved area. All later slots get -1, which ends every slot search.
				for (int k = 0; k < 32; k++)
				{
					VILLAGE_MEM_DATA memData = npcload.GetVillagerBuildStack(k);
					memData.chara_id = -1;
					BytePtr address = modelStack.GetAddress();
					if (k < nearNum)
					{
						memData.stack_type = 1;
						memData.stack.SetBuffer(address, high_model_size);
						modelStack.Alloc(high_model_size);
					}
					else
					{
						memData.stack_type = -1;
					}
				}
			}
			int[] order = new int[32];
			scene.CheckVillagerDistanceOrder(order, 32);
			// With option bit 1, up to the 5 nearest villagers of type 0 or below, within 500, are
			// built at once in a build slot chosen by their distance state. The slot keeps the
			// villager's id even if BuildVillager fails. A missing slot or file is logged.
			if ((load_option & 1) != 0)
			{
				for (int l = 0; l < 5; l++)
				{
					if (order[l] < 0)
					{
						break;
					}
					CVillage_load_stateinfo nearInfo = scene.VillagerMan.GetVillagerInfoCharaID(order[l]);
					if (!nearInfo)
					{
						continue;
					}
					int charaId = order[l];
					if (0 < nearInfo.IsCharaType())
					{
						continue;
					}
					if (npcload.l_distsort_tbl[l].dist > 500f)
					{
						break;
					}
					if (!nearInfo.model_info)
					{
						continue;
					}
					nearInfo.dist_now = nearInfo.dist_next;
					VILLAGE_MEM_DATA memData = npcload.SearchVillagerBuildStackSpaceDist(nearInfo.dist_now);
					App.assetManager.PushGroup(AssetManager.Group.Villager);
					if (file.LoadFile2(nearInfo.model_info.path, ref buffer) && memData)
					{
						nearInfo.load_adr = buffer;
						CCharacter2 npcChara = mg_memory.NEW<CCharacter2>(memData.stack);
						scene.AssignChara(charaId, npcChara, null);
						scene.SetStatus(SCNID.CHARA, charaId, SCN_ST.ASSIGN);
						npcChara.Initialize(true);
						npcChara.SetNpcTalkEnable(nearInfo.talk_enable);
						if (scene.BuildVillager(nearInfo.vls_unique_id, buffer, memData.stack, 1, 0))
						{
							scene.SetActive(SCNID.CHARA, charaId);
							npcload.CheckNPCFoot(scene, npcChara, nearInfo);
							npcload.CheckNPCLight(scene, npcChara, nearInfo.fpoly);
						}
						memData.chara_id = (short)order[l];
					}
					else
					{
						Debug.LogError("build Stk Get ERROR !!!!![" + charaId + "]");
					}
					App.assetManager.PopGroup();
				}
			}
			// Resumes background loading, which queues reads for villagers still in the loaded
			// state.
			npcload.PauseVillageLoad(false);
			npcload.NpcLoadInfo.dist_check_cnt = 0;
		}
	}

	/// <summary>
	/// Removes the villager from the main scene and writes the remaining party list back to the
	/// save data.
	/// </summary>
	public static void DeleteVillager(int unique_id)
	{
		dqCScene mainScene = mloop.GetMainScene();
		if (mainScene)
		{
			mainScene.DeleteVillager(unique_id);
			npcload.ConvertNPCInfoSaveDataToScene(dq_main.SaveData, mainScene, 1);
		}
	}

	/// <summary>
	/// Returns the previous pause flag; when loading is off it returns false and changes nothing.
	/// Any background read still running is aborted first. Pausing only clears nowload. Resuming,
	/// when exe_option bit 1 is clear, queues a background read for each villager in the loaded
	/// state that has a model.
	/// </summary>
	public static bool PauseVillageLoad(bool flag)
	{
		if (!npcload.IsNowVillagerLoadFunc())
		{
			return false;
		}
		bool pauseflag = npcload.NpcLoadInfo.pauseflag;
		npcload.NpcLoadInfo.pauseflag = flag;
		if (@file.ReadBGSync())
		{
			@file.BreakReadBG();
			@file.InitReadBG();
		}
		int mode = 0;
		if (!flag)
		{
			mode = 2;
		}
		else
		{
			npcload.NpcLoadInfo.nowload = false;
		}
		if (1 <= mode)
		{
			mgCStack loadStack = npcload.NpcLoadInfo.LoadStack;
			loadStack.Clear();
			if ((npcload.NpcLoadInfo.exe_option & 1) == 0)
			{
				if (mode == 2)
				{
					@file.StartReadBG();
					for (int i = 0; i < npcload.VillageScene.VillagerMan.GetVillagerNum(); i++)
					{
						CVillage_load_stateinfo villagerInfo = npcload.VillageScene.VillagerMan.GetVillagerInfo(i);
						// Every villager first loses its load address, so only villagers queued
						// below get a new one.
						villagerInfo.load_adr = BytePtr.Null;
						if (villagerInfo.GetLoadState() == VILLAGER_LOAD_ST.VILLAGER_LOAD_ST_LOAD)
						{
							int vls_chara_id = villagerInfo.vls_chara_id;
							if (!villagerInfo.model_info)
							{
								continue;
							}
							// The villager's build slot and model info are released before its
							// model is read again into LoadStack at the stack's current address.
							npcload.ClearVillagerVillageBuildStack(vls_chara_id);
							vill_manager.DeleteVillageModelInfo(villagerInfo.vls_unique_id);
							villagerInfo.load_adr = loadStack.GetAddress();
							App.assetManager.PushGroup(AssetManager.Group.Villager);
							int fileSize;
							if (@file.LoadFileBG(villagerInfo.model_info.path, ref villagerInfo.load_adr, out fileSize))
							{
								// The file size is turned into 16-byte blocks plus one, e.g. 1000
								// bytes → 62 + 1 = 63 blocks. nowload is set only if that
								// reservation fits.
								BytePtr allocAddr = loadStack.AllocTest((fileSize >> 4) + 1);
								if (allocAddr)
								{
									loadStack.Alloc((fileSize >> 4) + 1);
									loadStack.Align64();
									npcload.NpcLoadInfo.nowload = true;
								}
							}
							App.assetManager.PopGroup();
						}
					}
				}
			}
		}
		return pauseflag;
	}

	public static bool IsNowVillagerLoadFunc()
	{
		return npcload.NpcLoadInfo.exeflag;
	}

	/// <summary>
	/// Returns the scene slot of the villager with this unique id, or -1 when none is entered.
	/// </summary>
	public static int GetSceneCharacterNo(int unique_id)
	{
		CVillage_load_stateinfo vInfo = npcload.VillageScene.VillagerMan.GetVillagerInfoUniqueID(unique_id);
		if (!vInfo)
		{
			return -1;
		}
		return vInfo.vls_chara_id;
	}

	public static void SetVillScriptPause(bool pause)
	{
		npcload.NpcLoadInfo.script_pause = pause;
	}

	public static bool GetVillScriptPause()
	{
		return npcload.NpcLoadInfo.script_pause;
	}

	/// <summary>
	/// Sort comparison for talk candidates. When the two absolute inner values differ by less than
	/// 0.3, the nearer left candidate sorts first. Otherwise the one with the larger absolute inner
	/// value sorts first. For example, a left inner of 0.2 against a right inner of 0.9 gives a
	/// difference of 0.7 and returns 1, putting right first.
	/// </summary>
	public static int cmpTALK_ENABLE_NPC(TALK_ENABLE_NPC ha, TALK_ENABLE_NPC hb)
	{
		TALK_ENABLE_NPC right = hb;
		TALK_ENABLE_NPC left = ha;
		float innerDiff = Conversion.fabs(right.inner) - Conversion.fabs(left.inner);
		float distDiff = right.dist - left.dist;
		if (Conversion.fabs(innerDiff) < 0.3f)
		{
			if (right.dist > left.dist)
			{
				return -1;
			}
			if (left.width + right.width <= distDiff)
			{
				return -1;
			}
			return 1;
		}
		else
		{
			if (0f < innerDiff)
			{
				return 1;
			}
			return -1;
		}
	}

	/// <summary>
	/// Convenience form with the default talk distance of 25; the counter result is discarded.
	/// </summary>
	public static int CheckNPCTalkID2(dqCScene scene, float chk_inner = 0f)
	{
		int counter;
		return npcload.CheckNPCTalkID2(scene, chk_inner, out counter, 25f);
	}

	/// <summary>
	/// Returns the scene slot of the talk target, or -1 if there is none. It scans party slots 0..3
	/// and villager slots 64..127 for NPCs within range, at about the same height and not blocked
	/// by a wall. It then picks the smallest gap. counter is 1 when the chosen NPC is reached
	/// across a talk counter.
	/// </summary>
	public static int CheckNPCTalkID2(dqCScene scene, float chk_inner, out int counter, float def_dist = 25f)
	{
		// The lists are emptied before any early return, so a -1 result always leaves them empty.
		counter = 0;
		npcload.NpcSearchList.Clear();
		npcload.NpcSearchList.TrimExcess();
		npcload.NpcCounterList.Clear();
		npcload.NpcCounterList.TrimExcess();
		if (!scene)
		{
			return -1;
		}
		CCharacter2 controlChara = scene.GetControlChara();
		mgCMemory workMemory = scene.GetWorkMemory();
		if (!controlChara || !workMemory)
		{
			return -1;
		}
		bool counterFlag = false;
		int talkId = -1;
		int polyMax = 196;
		CCPoly[] poly = npcload.m_Poly;
		int npcMax = 64;
		TALK_ENABLE_NPC[] enableNpc = npcload.m_EnableNpc;
		int entryNum = 0;
		Vector3 position = controlChara.GetPosition();
		Vector3 rotation = controlChara.GetRotation();
		Vector3 rotVector = dq_ctrl.GetRotVector(rotation.y, 1f);
		TALK_CHECK_INFO checkInfo = new TALK_CHECK_INFO();
		checkInfo.scene = scene;
		checkInfo.mc = controlChara;
		checkInfo.poly = poly;
		checkInfo.poly_max = polyMax;
		checkInfo.chk_inner = chk_inner;
		checkInfo.mc_pos = position;
		checkInfo.mc_rotv = rotVector;
		float mcWidth = checkInfo.mc.GetWidth();
		// A zero width falls back to 10, for both the controlled character and each NPC.
		if (mcWidth == 0f)
		{
			mcWidth = 10f;
		}
		float talkDist = def_dist;
		int nearCount = 0;
		// Counts active villagers within 40 on the XZ plane. More than 2 of them widens the talk
		// distance by a fifth, e.g. 25 → 30.
		for (int i = 0; i < 64; i++)
		{
			if (scene.IsActive(SCNID.CHARA, 64 + i) && scene.GetControlCharaID() != i)
			{
				CCharacter2 character = scene.GetCharacter(64 + i);
				if (character)
				{
					Vector3 position2 = character.GetPosition();
					if (mg_calc.mgDistVectorXZ(position, position2) < 40f)
					{
						nearCount++;
					}
				}
			}
		}
		if (2 < nearCount)
		{
			talkDist = def_dist * 6f / 5f;
		}
		// Candidates are gathered up to twice the default distance (50 for 25). Ride mode uses 80
		// for the search and 60 for talking.
		float searchDist = def_dist * 2f;
		if (ride_obj.IsRideMode())
		{
			searchDist = 80f;
			talkDist = 60f;
		}
		for (int j = 0; j < 128; j++)
		{
			counterFlag = false;
			int charaNo = j;
			bool notParty = 4 <= charaNo;
			// Lets through slots below 4 (true != false) and slots 64 and up (false != true).
			// Slots 4..63 compare true with true and are skipped.
			if (charaNo < 64 != notParty)
			{
				if (scene.IsActive(SCNID.CHARA, j) && scene.GetControlCharaID() != j)
				{
					if ((scene.GetStatus(SCNID.CHARA, j) & SCN_ST.AVOID_CHARACOL) == 0)
					{
						if (ride_obj.IsRideMode() && charaNo == 32)
						{
							continue;
						}
						CCharacter2 npc = scene.GetCharacter(charaNo);
						if (!npc)
						{
							continue;
						}
						int npcTalkEnable = npc.GetNpcTalkEnable();
						if (npcTalkEnable == 0)
						{
							continue;
						}
						Vector3 position3 = npc.GetPosition();
						// The vertical window is ±0.4 × talkDist, e.g. ±10 around the controlled
						// character's y for a distance of 25.
						float upperY = position.y + talkDist * 0.4f;
						float lowerY = position.y - talkDist * 0.4f;
						if (position3.y <= upperY)
						{
							if (position3.y >= lowerY)
							{
								float npcWidth = npc.GetWidth();
								if (npcWidth == 0f)
								{
									npcWidth = 10f;
								}
								float dist = mg_calc.mgDistVector(checkInfo.mc_pos, position3);
								// The gap is the centre distance minus both widths. For example,
								// 40 - 10 - 10 = 20, which lies inside a talk distance of 25.
								float gap = dist - mcWidth - npcWidth;
								// The remembered navigation talk id is dropped once that NPC's gap
								// exceeds the default distance.
								if (cNaviWin.VillTalkId_jn == charaNo && gap > def_dist)
								{
									cNaviWin.VillTalkId_jn = -1;
								}
								if (gap <= searchDist)
								{
									float limit = talkDist;
									// A gap of the talk distance or more is skipped. An
									// overlapping NPC (gap of 0 or less) is kept with gap 0.1,
									// unless the two stand at exactly the same point.
									if (!(gap > 0f && gap < limit))
									{
										if (gap <= 0f)
										{
											if (dist == 0f)
											{
												continue;
											}
											gap = 0.1f;
										}
										else
										{
											continue;
										}
									}
									int uniqueId = npcload.GetVillagerUniqueID(charaNo);
									bool isCounter = npcload.CheckTalkCounter(checkInfo, npc);
									if (isCounter)
									{
										counterFlag = true;
									}
									// A talk counter between the two overrides the wall check.
									// Otherwise a blocking wall sets the gap to -1, which fails
									// the range test below.
									if (!counterFlag && npcload.CheckTalkWall(checkInfo, npc, uniqueId))
									{
										gap = -1f;
									}
									if (gap > 0f && gap < limit)
									{
										TALK_ENABLE_NPC entry = enableNpc[entryNum++];
										entry.npc_id = charaNo;
										entry.counter = ((!counterFlag) ? 0 : 1);
										entry.inner = 0f;
										entry.dist = gap;
										entry.width = npcWidth;
										talkId = charaNo;
										// Gathering stops once 64 candidates are stored.
										if (npcMax <= entryNum)
										{
											break;
										}
									}
								}
							}
						}
					}
				}
			}
		}
		// All candidates go into the search lists in slot order. The result and counter come from
		// the one with the smallest gap, with the earlier slot kept on ties.
		if (0 < entryNum)
		{
			int nearest = -1;
			float minDist = 50000f;
			for (int k = 0; k < entryNum; k++)
			{
				npcload.NpcSearchList.Add(enableNpc[k].npc_id);
				npcload.NpcCounterList.Add(enableNpc[k].counter);
				if (enableNpc[k].dist < minDist)
				{
					minDist = enableNpc[k].dist;
					nearest = k;
				}
			}
			talkId = enableNpc[nearest].npc_id;
			counter = enableNpc[nearest].counter;
		}
		workMemory.Free(enableNpc);
		workMemory.Free(poly);
		return talkId;
	}

	/// <summary>
	/// inner is the dot product of the normalized direction to the NPC with the controlled
	/// character's facing vector (mc_rotv). The method returns true when that value is below
	/// chk_inner, so it is true for NPCs outside the allowed facing range. Missing input also
	/// returns true, with inner 0.
	/// </summary>
	public static bool CheckDirectionNPC(TALK_CHECK_INFO info, CCharacter2 npc, out float inner)
	{
		inner = 0f;
		if (!info || !npc)
		{
			return true;
		}
		Vector3 dir;
		Vector3 position = npc.GetPosition();
		Vector3 rotation = npc.GetRotation();
		mg_calc.mgVu0SubVector(out dir, position, info.mc_pos);
		mg_calc.mgVu0Normalize(out dir, dir);
		float dot = mg_calc.mgVu0InnerProduct(dir, info.mc_rotv);
		inner = dot;
		return dot < info.chk_inner;
	}

	/// <summary>
	/// Casts a map ray between the two characters, both raised by 5, and draws it as a debug line.
	/// The first hit carrying a counter attribute decides the result: NOT_TALKCOUNTER gives false
	/// and TALKCOUNTER gives true. No such hit gives false.
	/// </summary>
	public static bool CheckTalkCounter(TALK_CHECK_INFO info, CCharacter2 npc)
	{
		Vector3 mcPos = info.mc_pos;
		Vector3 npcPos = npc.GetPosition();
		mcPos.y += 5f;
		npcPos.y += 5f;
		Debug.DQ8DrawLine(mcPos, npcPos, Color.green);
		List<RaycastHit> list = move.UnityCheckHits(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, mcPos, npcPos, false, COLATR_CHARA_PASS.NONE);
		for (int i = 0; i < list.Count; i++)
		{
			CollisionAttrData collisionAttrData = CollisionAttr.FindData(list[i]);
			if (collisionAttrData.atari == COLATR_CHARA_ATARI.NOT_TALKCOUNTER)
			{
				return false;
			}
			if (collisionAttrData.atari == COLATR_CHARA_ATARI.TALKCOUNTER)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Casts a ray from the NPC to the controlled character, using entry object 0 of each. A
	/// character with no entry object has 30 added to the y of the returned position. Any hit
	/// marked NOT_TALK or NOT_TALKCOUNTER counts as a wall and returns true.
	/// </summary>
	public static bool CheckTalkWall(TALK_CHECK_INFO info, CCharacter2 npc, int unique_id)
	{
		if (!info || !npc)
		{
			return false;
		}
		Vector3 mcPos;
		bool mcHasPos = info.mc.GetEntryObjectPos(0, out mcPos);
		Vector3 npcPos;
		bool npcHasPos = npc.GetEntryObjectPos(0, out npcPos);
		if (!mcHasPos)
		{
			mcPos.y += 30f;
		}
		if (!npcHasPos)
		{
			npcPos.y += 30f;
		}
		List<RaycastHit> list = move.UnityCheckHits(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, npcPos, mcPos, false, COLATR_CHARA_PASS.CTRLCHR);
		for (int i = 0; i < list.Count; i++)
		{
			CollisionAttrData collisionAttrData = CollisionAttr.FindData(list[i]);
			if (collisionAttrData.atari == COLATR_CHARA_ATARI.NOT_TALK || collisionAttrData.atari == COLATR_CHARA_ATARI.NOT_TALKCOUNTER)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// With child set, removes the objects of type-0 villagers, clears their slot ids and releases
	/// the npcfix child stacks. Otherwise it releases the npcfix stack itself and resets all
	/// villager state for the scene.
	/// </summary>
	public static void ReleaseNPCFixStack(dqCScene scene, bool child = true)
	{
		if (!scene)
		{
			return;
		}
		if (child)
		{
			for (int i = 0; i < 32; i++)
			{
				CVillage_load_stateinfo villagerInfo = scene.VillagerMan.GetVillagerInfo(i);
				if (!villagerInfo)
				{
					continue;
				}
				if (villagerInfo.IsCharaType() != 0)
				{
					continue;
				}
				scene.DeleteObjectNPC(villagerInfo.vls_chara_id, 0);
				villagerInfo.vls_chara_id = -1;
			}
			scene.ReleaseChildStack(npcload.NpcLoadInfo.fix_stack_id);
		}
		else
		{
			scene.ReleaseStack(npcload.NpcLoadInfo.fix_stack_id);
			npcload.InitVillagerSceneData(scene);
		}
	}

	/// <summary>
	/// Frees villager build memory to make room for need_size bytes. 1000 bytes, for example, asks
	/// for 1000 &gt;&gt; 4 + 1 = 63 blocks. The build stack is cut back to its used size minus the
	/// released blocks, and near_num drops by the number of villagers released, never below 0. The
	/// return value is the released amount in bytes (blocks × 16).
	/// </summary>
	public static int RelocateNPCStack(int need_size)
	{
		int blockNum = (need_size >> 4) + 1;
		int releasedNum = 0;
		int releasedSize = npcload.VillageScene.ClearVillagerStack(blockNum, out releasedNum);
		npcload.VillageScene.ReleaseChildStack(npcload.NpcLoadInfo.build_stack_id);
		mgCStack stack = npcload.VillageScene.GetStack(npcload.NpcLoadInfo.build_stack_id);
		if (stack)
		{
			int used = stack.GetUsed();
			int size = used - releasedSize;
			stack.Clear();
			stack.Alloc64(size + 1);
		}
		npcload.VillageConfig.near_num -= releasedNum;
		if (npcload.VillageConfig.near_num < 1)
		{
			npcload.VillageConfig.near_num = 0;
		}
		return releasedSize * 16;
	}

	/// <summary>
	/// Per-frame step while loading is on. While paused, villagers still update but no background
	/// load runs. Background loading is also skipped while exe_option bit 1 is set.
	/// </summary>
	public static void StepVillagerLoad(int flag = 0)
	{
		if (!npcload.NpcLoadInfo.exeflag)
		{
			return;
		}
		if (!npcload.VillageScene)
		{
			return;
		}
		if (npcload.NpcLoadInfo.pauseflag)
		{
			npcload.VillageScene.StepVillager();
			return;
		}
		if ((npcload.NpcLoadInfo.exe_option & 1) == 0)
		{
			npcload.VillageScene.LoadBGVillager();
		}
		npcload.VillageScene.StepVillager();
	}

	/// <summary>
	/// Updates the villagers whenever a scene is set, whether loading is on or not.
	/// </summary>
	public static void StepVillagerCtrl()
	{
		if (npcload.VillageScene)
		{
			npcload.VillageScene.StepVillager();
		}
	}

	/// <summary>
	/// True only while loading is on and a background read has been queued since the last pause.
	/// </summary>
	public static bool CheckVillagerLoad()
	{
		return npcload.IsNowVillagerLoadFunc() && npcload.NpcLoadInfo.nowload;
	}

	/// <summary>
	/// Returns 2 when no scene is set. It returns 1 when a distance-sorted type-1 villager is not
	/// yet built, and 0 otherwise. Only the first GetVillagerNum entries of the sort table are
	/// checked, and empty entries are skipped.
	/// </summary>
	public static int CheckVillagerType1Stat()
	{
		if (npcload.VillageScene == null)
		{
			return 2;
		}
		for (int i = 0; i < npcload.VillageScene.VillagerMan.GetVillagerNum(); i++)
		{
			int chara_id = npcload.l_distsort_tbl[i].chara_id;
			if (chara_id < 0)
			{
				continue;
			}
			CVillage_load_stateinfo vInfo = npcload.VillageScene.VillagerMan.GetVillagerInfoCharaID(chara_id);
			if (vInfo)
			{
				if (vInfo.IsCharaType() == 1)
				{
					if (!vInfo.build_state)
					{
						return 1;
					}
				}
			}
		}
		return 0;
	}

	public static void LoadVillagerScript(CScene scene, int map_no, mgCStack stack)
	{
		mgCStack readMemory = scene.GetReadMemory();
		FileBytePtr buffer = readMemory.StartStackMode(2, 0, 64);
		readMemory.EndStackMode();
		readMemory.Free(buffer);
		// The pack is chosen by the first three characters of the map name. If it cannot be read,
		// no villager receives a script.
		string groupStr = dq_mapinfo.GetMapName(map_no).Substring(0, 3);
		string path = "event/villager/script/" + groupStr + ".pac";
		int file_size;
		if (file.LoadFile2(path, ref buffer, out file_size))
		{
			for (int i = 0; i < npcload.VillageScene.VillagerMan.GetVillagerNum(); i++)
			{
				CVillage_load_stateinfo villagerInfo = npcload.VillageScene.VillagerMan.GetVillagerInfo(i);
				if (villagerInfo)
				{
					// Each villager takes its own script out of the shared pack by unique id.
					villagerInfo.SetupScriptPack(stack, buffer, villagerInfo.vls_unique_id);
				}
			}
		}
	}

	/// <summary>
	/// Runs villager scripts only while loading is on and scripts are not paused.
	/// </summary>
	public static void StepVillagerScript(CScene scene)
	{
		if (!npcload.NpcLoadInfo.exeflag)
		{
			return;
		}
		if (npcload.NpcLoadInfo.script_pause)
		{
			return;
		}
		((dqCScene)scene).StepVillagerScript();
	}

	/// <summary>
	/// The forwarding methods below go to the villager manager of VillageScene and need it set.
	/// </summary>
	public static int GetVillagerUniqueID(int chara_id)
	{
		return npcload.VillageScene.VillagerMan.ConvertCharaIDtoUniqueID(chara_id);
	}

	public static void SetVillagerAction(int unique_id, int action)
	{
		npcload.VillageScene.VillagerMan.SetVillagerAction(unique_id, action);
	}

	public static void SetVillagerTalkCnt(int unique_id, int cnt)
	{
		npcload.VillageScene.VillagerMan.SetVillagerTalkCnt(unique_id, cnt);
	}

	public static int GetVillagerTalkCnt(int unique_id)
	{
		return npcload.VillageScene.VillagerMan.GetVillagerTalkCnt(unique_id);
	}

	public static int GetVillagerMessageSe(int unique_id)
	{
		return npcload.VillageScene.VillagerMan.GetVillagerMessageSe(unique_id);
	}

	public static int GetVillagerProgNo(int unique_id)
	{
		return npcload.VillageScene.VillagerMan.GetVillagerProgNo(unique_id);
	}

	/// <summary>
	/// True for unique ids of 3600 and above.
	/// </summary>
	public static bool IsPlacedAnimal(int unique_id)
	{
		return 3600 <= unique_id;
	}

	/// <summary>
	/// Runs a placement script: PROGRESS tags choose which blocks apply, and DISPOSITION tags in
	/// those blocks enter villagers. Nothing runs while scenario progress is 0 or less. skip_flag
	/// starts at 1, so no villager is placed before a PROGRESS tag matches. During a field
	/// background load, time_check_off lets blocks match on id alone.
	/// </summary>
	public static void LoadVillagerSceneData(BytePtr buff, int fsize, dqCScene scene, int map_no, int id, int time)
	{
		CScriptInterpreter interpreter = new CScriptInterpreter();
		VILL_DISP_INFO dispInfo = new VILL_DISP_INFO();
		CScenario scenario = dq_main.SaveData.Scenario;
		if (scenario.GetProgress() <= 0)
		{
			return;
		}
		dispInfo.id = id;
		dispInfo.time = time;
		dispInfo.skip_flag = 1;
		dispInfo.check_mode = 0;
		dispInfo.replace = false;
		dispInfo.time_check_off = false;
		if (dq_fieldmap.IsFieldLoadBG())
		{
			dispInfo.time_check_off = true;
		}
		npcload.gpVillDispInfo = dispInfo;
		interpreter.SetTag(npcload.vill_disp_tag);
		interpreter.SetScript(buff, fsize);
		interpreter.Run();
		npcload.gpVillDispInfo = null;
	}

	/// <summary>
	/// Reads three stack values (progress, id, time). In check mode 0, a block applies when both id
	/// and time match. It also applies when only the id matches and the time check is off, so with
	/// id 5 and time 2 the tag (p, 5, 3) applies only with the check off. Check mode 1 means a
	/// block has already placed villagers, so all later blocks are skipped.
	/// </summary>
	public static int _PROGRESS(SPI_STACK st, int n)
	{
		if (!npcload.gpVillDispInfo)
		{
			return 0;
		}
		int prog = strinput.spiGetStackInt(st++);
		int id = strinput.spiGetStackInt(st++);
		int time = strinput.spiGetStackInt(st++);
		switch (npcload.gpVillDispInfo.check_mode)
		{
		case 0:
			if (npcload.gpVillDispInfo.id == id && npcload.gpVillDispInfo.time == time)
			{
				Debug.Log("_PROGRESS()check_mode 0 :prog=" + prog + " :id=" + id + " :time=" + time);
				npcload.gpVillDispInfo.skip_flag = 0;
			}
			else
			{
				npcload.gpVillDispInfo.skip_flag = 1;
			}
			if (npcload.gpVillDispInfo.id == id && npcload.gpVillDispInfo.time_check_off)
			{
				Debug.Log("_PROGRESS()check_mode 1 :prog=" + prog + " :id=" + id + " :time=" + time);
				npcload.gpVillDispInfo.skip_flag = 0;
			}
			break;
		case 1:
			npcload.gpVillDispInfo.skip_flag = 1;
			break;
		}
		return 1;
	}

	/// <summary>
	/// Enters one villager when its block applies. The first seven arguments are unique id, model,
	/// type, x, y, z and y rotation. The optional program number, extra motion, head rotation,
	/// auto-talk radius and circle height are read only when n reaches 8, 9, 10, 11 and 12
	/// respectively. With 31 or more villagers entered it returns 0 and places nothing.
	/// </summary>
	public static int _DISPOSITION(SPI_STACK st, int n)
	{
		if (!npcload.gpVillDispInfo)
		{
			return 0;
		}
		if (npcload.gpVillDispInfo.skip_flag >= 1)
		{
			return 1;
		}
		if (npcload.VillageScene.VillagerMan.GetVillagerNum() >= 31)
		{
			return 0;
		}
		int uniqueId = strinput.spiGetStackInt(st++);
		int modelNo = strinput.spiGetStackInt(st++);
		int charaType = strinput.spiGetStackInt(st++);
		Vector3 pos = Vector3.zero;
		Vector3 rot;
		mg_calc.mgZeroVectorW(out rot);
		pos.x = strinput.spiGetStackFloat(st++);
		pos.y = strinput.spiGetStackFloat(st++);
		pos.z = strinput.spiGetStackFloat(st++);
		rot.y = strinput.spiGetStackFloat(st++);
		int spt_progno = -1;
		if (n >= 8)
		{
			spt_progno = strinput.spiGetStackInt(st++);
		}
		string extmot_fname = null;
		if (n >= 9)
		{
			extmot_fname = strinput.spiGetStackString(st++);
		}
		bool rot_head = true;
		if (n >= 10)
		{
			rot_head = (strinput.spiGetStackInt(st++) != 0);
		}
		float autotalk_r = -1f;
		if (n >= 11)
		{
			autotalk_r = strinput.spiGetStackFloat(st++);
		}
		float circle_h = 0f;
		if (n >= 12)
		{
			circle_h = strinput.spiGetStackFloat(st++);
		}
		// Program numbers 11 and 12 always turn head rotation off.
		if (spt_progno == 11 || spt_progno == 12)
		{
			rot_head = false;
		}
		// A party NPC entered before the load (PresetVillagerSceneData) is not placed again: the tag gives his entry its
		// talk program.
		CVillage_load_stateinfo party = npcload.VillageScene.VillagerMan.GetVillagerInfoUniqueID(uniqueId);
		if (party && (party.GetCharaAttrib() & vill_manager.NPC_ATTRIB_PARTYENABLE) != 0)
		{
			party.spt_progno = (short)spt_progno;
			return 1;
		}
		// While the time check is off, a villager already entered stops placement. check_mode
		// becomes 1, so later blocks are skipped.
		if (npcload.gpVillDispInfo.time_check_off)
		{
			CVillage_load_stateinfo existing = npcload.VillageScene.VillagerMan.GetVillagerInfoUniqueID(uniqueId);
			if (existing)
			{
				npcload.gpVillDispInfo.check_mode = 1;
				return 1;
			}
		}
		if (0 < uniqueId)
		{
			// Unique ids 1..3 are skipped while their save-data HP is 0 or less.
			if (uniqueId < 4 && dq_main.SaveData.UserData.GetHp(uniqueId, GETUSER_PARAM.GETUSER_PARAM_NOW) <= 0)
			{
				return 1;
			}
		}
		CVillage_load_stateinfo vInfo = npcload.VillageScene.VillagerMan.EntryVillager();
		vInfo.Initialize();
		vInfo.vls_unique_id = uniqueId;
		vInfo.chara_type = (sbyte)charaType;
		// Unique ids 1..3 become type 2 and use the character slot equal to their id.
		if (0 < vInfo.vls_unique_id && vInfo.vls_unique_id < 4)
		{
			vInfo.chara_type = 2;
			vInfo.vls_chara_id = vInfo.vls_unique_id;
		}
		else
		{
			// Others take the villager slot of their entry (64 + entry number), as the party NPCs do.
			vInfo.vls_chara_id = dq_scene.SCN_NPC_TOP_ID + npcload.VillageScene.VillagerMan.GetVillagerNum() - 1;
		}
		vInfo.model_no = (short)modelNo;
		vInfo.model_info = npcload.GetVillageModelTableInfo(modelNo);
		vInfo.init_pos[0] = pos.x;
		vInfo.init_pos[1] = pos.y;
		vInfo.init_pos[2] = pos.z;
		vInfo.init_rot = rot.y;
		vInfo.m_pos = pos;			// where he is built (his base until his script moves him)
		vInfo.m_rot = rot.y;
		vInfo.spt_progno = (short)spt_progno;
		vInfo.rot_head = rot_head;
		vInfo.autotalk_r = autotalk_r;
		vInfo.circle_h = circle_h;
		if (extmot_fname != null)
		{
			vInfo.extmot_fname = extmot_fname;
		}
		// A type-0 villager given an extra motion file becomes type 1.
		if (vInfo.chara_type == 0 && !string.IsNullOrEmpty(extmot_fname))
		{
			vInfo.chara_type = 1;
		}
		vInfo.mes_se = -1;
		VILLAGER_DATA_STR villageModelTableInfo = npcload.GetVillageModelTableInfo(modelNo);
		if (villageModelTableInfo)
		{
			vInfo.mes_se = (short)villageModelTableInfo.mes_se;
		}
		// These three models get script attribute 1.
		if (modelNo == 133 || modelNo == 193 || modelNo == 194)
		{
			vInfo.SetScriptAttr(1, true);
		}
		// With the time check on, the first villager placed sets check_mode 1, so only this
		// block's villagers are entered.
		if (!npcload.gpVillDispInfo.time_check_off)
		{
			npcload.gpVillDispInfo.check_mode = 1;
		}
		int val;
		// Talk state and talk enable come from the talk message manager for this villager, id and
		// time.
		vInfo.VillTalkStat = ScriptFunc.TalkMesIdMan.GetVillTalkStat(vInfo.vls_unique_id, npcload.gpVillDispInfo.id, npcload.gpVillDispInfo.time, npcload.gpVillDispInfo.time_check_off, out val);
		vInfo.talk_enable = val;
		return 1;
	}

	/// <summary>
	/// Allocates the scratch tables CheckNPCTalkID2 reads; it must run before the first talk
	/// search.
	/// </summary>
	public static void Init()
	{
		npcload.m_Poly = mg_memory.NEW_TABLE<CCPoly>(null, 196);
		npcload.m_EnableNpc = mg_memory.NEW_TABLE<TALK_ENABLE_NPC>(null, 64);
	}
}
