/// <summary>
/// Runs battle play sequences from a pool of BTL_PLAY_SEQ_NUM slots, where seq_id BPS_NONE means
/// the slot is free, and tracks the temporary scene objects and motion tables they load in
/// BTL_TMP_OBJ_NUM records. Start prepares a turn. Run is called repeatedly: it dispatches each
/// active slot to the handler table indexed by its seq_id and steps queued battle messages.
/// SetExitTurn and IsExitTurn close the turn. Handlers get slots with GetSeq and records with
/// GetTmpObjInfo, and they share the public flags that InitFlagAll resets.
/// </summary>
public class CBtlPlaySeq
{
	private BTL_PLAY_SEQ[] seq_obj_list;
	private bool turn_exit;
	public BTL_TMP_OBJ_INFO[] tmpobj;
	public mgCStack read_stack;
	public mgCStack copy_stack;
	private int current_seq_number;
	public int eff_num;
	public int tex_num;
	public int scn_id_num;
	public bool skip_flag;
	public string skipstart_mot;
	public float skipstart_step;
	public string skipend_mot;
	public float skipend_step;
	public BytePtr adr;
	public int size;
	public string filepath;
	public int mes_cnt;
	public int mes_stack;
	public int tmp_mot_info_num;
	public int[] tmp_mot_info_id;
	public SND_ID snd_id;
	public bool impact_rot_flg;
	public bool damage_popup_flg;
	public bool end_flg;
	public bool camera_flg;
	public bool shortcut_flg;
	public int target_index;
	public bool target_index_impact_flg;
	public int target_index_impact_add;
	public int eff_index;
	public bool dead_through;
	public int se_id_offset;
	public bool recover_sword;
	public bool zaolic_flag;
	public bool combo_flag;
	public bool mot2_skip_flg;
	public bool cant_combo_flg;
	public bool hit_se_flg;
	public bool mahokanta_off_flag;
	public bool mess_skip_flag;
	public bool impact_quake_flg;
	public int impact_quake_amp;
	public int impact_quake_frm;
	public string[,] impact_eff;
	public string[] impact_mot;
	public int[] impact_eff_delay;
	public int[] impact_eff_pos;
	public int[] impact_eff_rot;
	public bool load_motinfo_flg;
	public bool steal_mode;
	public UnityEngine.Vector3[] steal_tgt_pos;
	public UnityEngine.Vector3[] steal_tgt_rot;
	public bool[] gflg;

	public CBtlPlaySeq()
	{
		this.tmpobj = mg_memory.NEW_TABLE<BTL_TMP_OBJ_INFO>(null, btl_playseq.BTL_TMP_OBJ_NUM);
		this.read_stack = new mgCStack();
		this.copy_stack = new mgCStack();
		this.seq_obj_list = mg_memory.NEW_TABLE<BTL_PLAY_SEQ>(null, btl_playseq.BTL_PLAY_SEQ_NUM);
		this.tmp_mot_info_id = new int[btl_playseq.BTL_PLAY_SEQ_TMP_MOTION_INFO_NUM];
		this.impact_eff = new string[5, 2];
		this.impact_mot = new string[5];
		this.impact_eff_delay = new int[5];
		this.impact_eff_pos = new int[5];
		this.impact_eff_rot = new int[5];
		this.steal_tgt_pos = new UnityEngine.Vector3[2];
		this.steal_tgt_rot = new UnityEngine.Vector3[2];
		this.gflg = new bool[8];
		this.Init();
	}

	/// <summary>
	/// Returns true for any active slot whose number differs from the argument. Free slots are
	/// ignored, and the default 0 excludes the slot numbered 0.
	/// </summary>
	public bool anyOtherSequenceIsWorking(int number = 0)
	{
		int i = 0;
		while (i < btl_playseq.BTL_PLAY_SEQ_NUM)
		{
			BTL_PLAY_SEQ seq = this.seq_obj_list[i];
			if (seq.number != number && seq.seq_id != BTL_PLAY_SEQ_ID.BPS_NONE)
			{
				return true;
			}
			i++;
		}
		return false;
	}

	/// <summary>
	/// StartTmpObjInfo must come first: it deletes the previous turn's temporary objects and
	/// rebinds the load stacks before the motion tables are dropped and anything new is loaded.
	/// </summary>
	public void Start(dqCScene scene, VIS_COMMAND_OBJ vis_com_obj)
	{
		this.StartTmpObjInfo(scene);
		this.DeleteTmpMotInfoAll();
		this.skip_flag = false;
		this.turn_exit = false;
		snd_mngr.sndInitPort(SND_PORT.SP);
		dq_main.GetSndTempStack(1).Clear();
		this.snd_id = snd_def.SND_ERROR;
		this.StartMessage();
		btl_playseqfunc.InitImpactCnt();
		this.InitFlagAll();
		btl_script2.ResetCameraScript(BytePtr.Null);
		this.InitStealDrawInfo();
		btl_script2.btlScript2.RunScript(100);
	}

	/// <summary>
	/// current_seq_number is set before each dispatch so GetSeq can log the calling slot. If a
	/// handler allocates a slot with a higher index and sets its seq_id, that slot runs later in
	/// the same pass; a lower index waits for the next call.
	/// </summary>
	public void Run(dqCScene scene)
	{
		int i = 0;
		while (i < btl_playseq.BTL_PLAY_SEQ_NUM)
		{
			this.current_seq_number = i;
			BTL_PLAY_SEQ seq = this.seq_obj_list[i];
			if (seq.seq_id != BTL_PLAY_SEQ_ID.BPS_NONE)
			{
				if (DebugDefs.BATTLE_PLAYSEQ_LOG_OUT)
				{
					BattleDebug.Log(string.Format("PLAY SEQUENCE LOG <RUN> {0}:{3}: seq_id = {1}:{2}\n", new object[]
					{
						seq.number,
						seq.seq_id,
						(int)seq.seq_id,
						seq.code_step
					}));
				}
				btl_playseqfunc.btl_play_seq_run[(int)seq.seq_id](scene, seq);
			}
			i++;
		}
		// Steps at most one queued message per Run call, and only while the message window is not
		// busy.
		this.MessageLoop();
	}

	/// <summary>
	/// Returns the first free slot with its number set to its index. seq_id stays BPS_NONE, so the
	/// slot remains free until the caller sets it, and two calls in a row return the same slot.
	/// When every slot is active, it logs the pool size and returns null.
	/// </summary>
	public BTL_PLAY_SEQ GetSeq()
	{
		for (int i = 0; i < btl_playseq.BTL_PLAY_SEQ_NUM; i++)
		{
			BTL_PLAY_SEQ seq = this.seq_obj_list[i];
			if (seq.seq_id == BTL_PLAY_SEQ_ID.BPS_NONE)
			{
				seq.number = i;
				if (DebugDefs.BATTLE_PLAYSEQ_LOG_OUT)
				{
					BTL_PLAY_SEQ current = this.seq_obj_list[this.current_seq_number];
					BattleDebug.Log(string.Concat(new object[]
					{
						"GetSeq() -> ",
						seq.number,
						" from ",
						current.number,
						":",
						current.code_step,
						" ",
						current.seq_id,
						":",
						(int)current.seq_id
					}));
				}
				return seq;
			}
		}
		BattleDebug.Log(string.Format("ERROR : CBtlPlaySeq::GetSeq() : シーケンスオブジェクトが不足しています。（最大 : {0}）\n", btl_playseq.BTL_PLAY_SEQ_NUM));
		return null;
	}

	/// <summary>
	/// The turn counts as over only after SetExitTurn has run and no BPS_DEAD sequence is still
	/// active.
	/// </summary>
	public bool IsExitTurn()
	{
		return this.turn_exit && this.SearchSeq(BTL_PLAY_SEQ_ID.BPS_DEAD) <= 0;
	}

	/// <summary>
	/// Does nothing unless end_flg is set on the shared btlPlaySeq instance. Otherwise it clears
	/// temporary objects, ends END and SKIP sequences at once, asks CTRL sequences to stop via
	/// turn_end, and marks the turn exit.
	/// </summary>
	public void SetExitTurn(dqCScene scene)
	{
		if (!btl_playseq.btlPlaySeq.end_flg)
		{
			return;
		}
		this.DeleteTmpObjAll(scene);
		btl_script2.ResetCameraScript(BytePtr.Null);
		for (int i = 0; i < btl_playseq.BTL_PLAY_SEQ_NUM; i++)
		{
			BTL_PLAY_SEQ seq = this.seq_obj_list[i];
			switch (seq.seq_id)
			{
			case BTL_PLAY_SEQ_ID.BPS_END:
			case BTL_PLAY_SEQ_ID.BPS_SKIP:
				seq.End();
				break;
			case BTL_PLAY_SEQ_ID.BPS_CTRL:
				seq.turn_end = true;
				break;
			}
		}
		this.turn_exit = true;
	}

	public void InitSeqAll()
	{
		for (int i = 0; i < btl_playseq.BTL_PLAY_SEQ_NUM; i++)
		{
			this.seq_obj_list[i].Init();
		}
	}

	/// <summary>
	/// Frees every slot, fills the temporary motion id list with -1, and resets records, counters
	/// and flags without touching the scene. Exit calls DeleteTmpObjAll first because resetting
	/// records alone would forget scene objects without deleting them.
	/// </summary>
	public void Init()
	{
		this.InitSeqAll();
		this.turn_exit = false;
		this.tmp_mot_info_num = 0;
		Conversion.memset<int>(this.tmp_mot_info_id, -1);
		this.InitTmpObjAll();
		this.mes_cnt = 0;
		this.mes_stack = 0;
		this.scn_id_num = 0;
		this.eff_num = 0;
		this.tex_num = 0;
		this.InitFlagAll();
		this.InitStealDrawInfo();
		btl_playseqfunc.ClearGlobalMembers();
	}

	public void Exit(dqCScene scene)
	{
		this.DeleteTmpObjAll(scene);
		this.Init();
	}

	/// <summary>
	/// Resets every slot whose act_scene_id matches, whatever its seq_id.
	/// </summary>
	public void DeleteSeqFromActID(int act_scene_id)
	{
		for (int i = 0; i < btl_playseq.BTL_PLAY_SEQ_NUM; i++)
		{
			BTL_PLAY_SEQ seq = this.seq_obj_list[i];
			if (seq.act_scene_id == act_scene_id)
			{
				seq.Init();
			}
		}
	}

	/// <summary>
	/// damage_popup_flg, end_flg, camera_flg, shortcut_flg and hit_se_flg default to true; the rest
	/// default to false, 0 or empty.
	/// </summary>
	public void InitFlagAll()
	{
		this.impact_rot_flg = false;
		this.damage_popup_flg = true;
		this.target_index = 0;
		this.end_flg = true;
		this.camera_flg = true;
		this.shortcut_flg = true;
		this.eff_index = 0;
		this.dead_through = false;
		this.se_id_offset = 0;
		this.recover_sword = false;
		this.zaolic_flag = false;
		this.mot2_skip_flg = false;
		for (int i = 0; i < 5; i++)
		{
			this.impact_eff[i, 0] = string.Empty;
			this.impact_eff[i, 1] = string.Empty;
			this.impact_mot[i] = string.Empty;
			this.impact_eff_delay[i] = 0;
			this.impact_eff_pos[i] = 0;
			this.impact_eff_rot[i] = 0;
		}
		for (int j = 0; j < 8; j++)
		{
			this.gflg[j] = false;
		}
		this.cant_combo_flg = false;
		this.hit_se_flg = true;
		this.mahokanta_off_flag = false;
		this.mess_skip_flag = false;
		this.impact_quake_flg = false;
		this.impact_quake_amp = 0;
		this.impact_quake_frm = 0;
		this.target_index_impact_flg = false;
		this.target_index_impact_add = 0;
		this.load_motinfo_flg = false;
	}

	/// <summary>
	/// Returns a record to the unused state; -1 marks no scene object, texture or motion table.
	/// </summary>
	public void InitTmpObj(BTL_TMP_OBJ_INFO inf)
	{
		inf.scene_id = -1;
		inf.path = null;
		inf.type = BTL_TMP_OBJ_TYPE.NONE;
		inf.motinfo_id = -1;
		inf.loading = BPS_LOAD_STAT.NONE;
		inf.used = false;
		inf.adr = (FileBytePtr)BytePtr.Null;
		inf.size = 0;
		inf.tex_no = -1;
		inf.chr = null;
	}

	public void InitTmpObjAll()
	{
		for (int i = 0; i < btl_playseq.BTL_TMP_OBJ_NUM; i++)
		{
			this.InitTmpObj(this.tmpobj[i]);
		}
	}

	/// <summary>
	/// After all three stacks are cleared, both load stacks are bound to the same 65536-byte region
	/// at the top of the battle read stack, so they share that memory.
	/// </summary>
	public void StartTmpObjInfo(dqCScene scene)
	{
		this.DeleteTmpObjAll(scene);
		this.InitTmpObjAll();
		this.eff_num = 0;
		this.tex_num = 0;
		this.scn_id_num = 0;
		dq_battle.btlMainInfo.stack_read.Clear();
		this.read_stack.Clear();
		this.copy_stack.Clear();
		this.read_stack.SetBuffer(dq_battle.btlMainInfo.stack_read.GetTopAddress(), 65536);
		this.copy_stack.SetBuffer(dq_battle.btlMainInfo.stack_read.GetTopAddress(), 65536);
	}

	/// <summary>
	/// Returns the first record whose used is false but does not mark it, so the caller must set
	/// used before asking again. Returns null when every record is taken.
	/// </summary>
	public BTL_TMP_OBJ_INFO GetTmpObjInfo()
	{
		for (int i = 0; i < btl_playseq.BTL_TMP_OBJ_NUM; i++)
		{
			if (!this.tmpobj[i].used)
			{
				return this.tmpobj[i];
			}
		}
		return null;
	}

	/// <summary>
	/// A MOT record removes the extra battle motion from its character and restores the base
	/// motion, unless the camera holds a base request for that scene id. CHARA and CAM records free
	/// their texture block and delete the scene object, and CAM also resets the active camera
	/// frame. Then the record's motion table is removed and the record reset.
	/// </summary>
	public void DeleteTmpObj(dqCScene scene, BTL_TMP_OBJ_INFO inf)
	{
		if (inf == null)
		{
			return;
		}
		mgCTextureManager textureManager = mglib.mgGetTextureManager();
		switch (inf.type)
		{
		case BTL_TMP_OBJ_TYPE.MOT:
		{
			CCharacter2 character = scene.GetCharacter(inf.scene_id);
			if (character == null)
			{
				break;
			}
			dq_mainchara.DeleteExtCharaData(character, DEF_DQ_MOTID.DQ_MOTID_BTL_SP);
			int i;
			for (i = 0; i < btl_script2.btlCamera2.req_base_num; i++)
			{
				if (btl_script2.btlCamera2.req_base_id[i] == inf.scene_id)
				{
					break;
				}
			}
			if (i == btl_script2.btlCamera2.req_base_num)
			{
				btl_ext_func.SetBaseMotion(scene, inf.scene_id, MTN.NO_INT);
			}
			break;
		}
		case BTL_TMP_OBJ_TYPE.CHARA:
			textureManager.DeleteBlock(inf.tex_no);
			scene.IsActive(SCNID.CHARA, inf.scene_id);
			scene.DeleteChara(inf.scene_id);
			break;
		case BTL_TMP_OBJ_TYPE.CAM:
			textureManager.DeleteBlock(inf.tex_no);
			scene.DeleteChara(inf.scene_id);
			btl_script2.btlCamera2.ResetCameraFrame(scene.GetActiveCamera());
			break;
		}
		btl_motinfo.btlMotInfoMan.Delete(inf.motinfo_id);
		this.InitTmpObj(inf);
	}

	/// <summary>
	/// Visits every record, used or not; records of type NONE skip the scene teardown.
	/// </summary>
	public void DeleteTmpObjAll(dqCScene scene)
	{
		for (int i = 0; i < btl_playseq.BTL_TMP_OBJ_NUM; i++)
		{
			this.DeleteTmpObj(scene, this.tmpobj[i]);
		}
		this.InitTmpObjAll();
	}

	/// <summary>
	/// Does the same scene teardown as DeleteTmpObj, but always restores the base motion, deletes
	/// no motion tables and leaves the records unchanged, so they keep their used flag and type.
	/// </summary>
	public void ClearTmpObjStack(dqCScene scene)
	{
		mgCTextureManager textureManager = mglib.mgGetTextureManager();
		for (int i = 0; i < btl_playseq.BTL_TMP_OBJ_NUM; i++)
		{
			BTL_TMP_OBJ_INFO info = this.tmpobj[i];
			switch (info.type)
			{
			case BTL_TMP_OBJ_TYPE.MOT:
			{
				CCharacter2 character = scene.GetCharacter(info.scene_id);
				if (character != null)
				{
					dq_mainchara.DeleteExtCharaData(character, DEF_DQ_MOTID.DQ_MOTID_BTL_SP);
					btl_ext_func.SetBaseMotion(scene, info.scene_id, MTN.NO_INT);
				}
				break;
			}
			case BTL_TMP_OBJ_TYPE.CHARA:
				textureManager.DeleteBlock(info.tex_no);
				scene.IsActive(SCNID.CHARA, info.scene_id);
				scene.DeleteChara(info.scene_id);
				break;
			case BTL_TMP_OBJ_TYPE.CAM:
				textureManager.DeleteBlock(info.tex_no);
				scene.DeleteChara(info.scene_id);
				btl_script2.btlCamera2.ResetCameraFrame(scene.GetActiveCamera());
				break;
			}
		}
	}

	public int SearchTmpObjID(string path)
	{
		BTL_TMP_OBJ_INFO info = this.SearchTmpObj(path);
		if (info == null)
		{
			return -1;
		}
		return info.scene_id;
	}

	/// <summary>
	/// Writes the scene ids of used records whose path matches into scn_id, stops after max hits,
	/// and returns the count.
	/// </summary>
	public int SearchTmpObjID(string path, int[] scn_id, int max)
	{
		int count = 0;
		for (int i = 0; i < btl_playseq.BTL_TMP_OBJ_NUM; i++)
		{
			if (this.tmpobj[i].used)
			{
				if (this.tmpobj[i].path == path)
				{
					scn_id[count] = this.tmpobj[i].scene_id;
					count++;
					if (count == max)
					{
						break;
					}
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Matches by string value; on a miss it logs the path and returns null.
	/// </summary>
	public BTL_TMP_OBJ_INFO SearchTmpObj(string path)
	{
		for (int i = 0; i < btl_playseq.BTL_TMP_OBJ_NUM; i++)
		{
			if (this.tmpobj[i].used)
			{
				if (this.tmpobj[i].path == path)
				{
					return this.tmpobj[i];
				}
			}
		}
		BattleDebug.Log(string.Format("error : CBtlPlaySeq::SearchTmpObj() : BTL_TMP_OBJ_INFO \"{0}\" の取得に失敗\n", path));
		return null;
	}

	/// <summary>
	/// True only while a used record is in NOWLOAD. IsLoadWait below is true for any used record
	/// not yet END, including NONE.
	/// </summary>
	public bool IsLoading()
	{
		for (int i = 0; i < btl_playseq.BTL_TMP_OBJ_NUM; i++)
		{
			if (this.tmpobj[i].used)
			{
				if (this.tmpobj[i].loading == BPS_LOAD_STAT.NOWLOAD)
				{
					return true;
				}
			}
		}
		return false;
	}

	public bool IsLoadWait()
	{
		for (int i = 0; i < btl_playseq.BTL_TMP_OBJ_NUM; i++)
		{
			if (this.tmpobj[i].used)
			{
				if (this.tmpobj[i].loading != BPS_LOAD_STAT.END)
				{
					return true;
				}
			}
		}
		return false;
	}

	public bool IsEmpty()
	{
		for (int i = 0; i < btl_playseq.BTL_PLAY_SEQ_NUM; i++)
		{
			if (this.seq_obj_list[i].seq_id != BTL_PLAY_SEQ_ID.BPS_NONE)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Counts active slots with this seq_id; BPS_NONE itself is never counted.
	/// </summary>
	public int SearchSeq(BTL_PLAY_SEQ_ID seq_id)
	{
		int count = 0;
		for (int i = 0; i < btl_playseq.BTL_PLAY_SEQ_NUM; i++)
		{
			if (this.seq_obj_list[i].seq_id != BTL_PLAY_SEQ_ID.BPS_NONE)
			{
				if (this.seq_obj_list[i].seq_id == seq_id)
				{
					count++;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Also copies up to num of the matching slots into seq.
	/// </summary>
	public int SearchSeq(BTL_PLAY_SEQ_ID seq_id, BTL_PLAY_SEQ[] seq, int num)
	{
		int count = 0;
		for (int i = 0; i < btl_playseq.BTL_PLAY_SEQ_NUM; i++)
		{
			if (this.seq_obj_list[i].seq_id != BTL_PLAY_SEQ_ID.BPS_NONE)
			{
				if (this.seq_obj_list[i].seq_id == seq_id)
				{
					seq[count] = this.seq_obj_list[i];
					count++;
					if (count == num)
					{
						break;
					}
				}
			}
		}
		return count;
	}

	public void DeleteSeq(BTL_PLAY_SEQ_ID seq_id)
	{
		for (int i = 0; i < btl_playseq.BTL_PLAY_SEQ_NUM; i++)
		{
			BTL_PLAY_SEQ seq = this.seq_obj_list[i];
			if (seq.seq_id != BTL_PLAY_SEQ_ID.BPS_NONE)
			{
				if (seq.seq_id == seq_id)
				{
					seq.Init();
				}
			}
		}
	}

	public void StartMessage()
	{
		// Starts mes_cnt at 25 and empties the queue of pending message steps.
		this.mes_cnt = 25;
		this.mes_stack = 0;
	}

	public void MessageLoop()
	{
		if (this.mes_stack > 0 && !dq_battle.BtlMess.IsBusy())
		{
			this.mes_stack--;
			dq_battle.BtlMess.StepNext(1);
		}
	}

	/// <summary>
	/// Queues one message step for MessageLoop unless mess_skip_flag is set.
	/// </summary>
	public void MesNext()
	{
		if (this.mess_skip_flag)
		{
			return;
		}
		this.mes_stack++;
	}

	public void ResetMesStack()
	{
		this.mes_stack = 0;
	}

	/// <summary>
	/// Removes the motion tables for the first tmp_mot_info_num ids; neither the count nor the ids
	/// are reset here.
	/// </summary>
	public void DeleteTmpMotInfoAll()
	{
		for (int i = 0; i < this.tmp_mot_info_num; i++)
		{
			btl_motinfo.btlMotInfoMan.Delete(this.tmp_mot_info_id[i]);
		}
	}

	/// <summary>
	/// Clears steal mode and zeroes both target positions and rotations.
	/// </summary>
	public void InitStealDrawInfo()
	{
		this.steal_mode = false;
		for (int i = 0; i < 2; i++)
		{
			mg_calc.mgZeroVector(out this.steal_tgt_pos[i]);
			mg_calc.mgZeroVector(out this.steal_tgt_rot[i]);
		}
	}
}
