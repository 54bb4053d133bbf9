/*
 * Holds the field scene's own state on top of CScene and drives it through per-frame step calls.
 * Stack slots are taken by name from a main stack, and character slots are loaded, stepped and
 * drawn. Villagers are sorted by distance to the control character, and near ones are built in the
 * background. LoadMap is a coroutine that fills map slot 0. An hour clock is kept. The BGM stream
 * has a frame-based fade and a delayed start, and per-port group volumes fade through CSndCtrl.
 * SetMainStackBuff must come before any sized stack request, InitStreamBGM before CreateStreamBGM,
 * and StepSnd and PlayBGMWaitStep must run each frame for fades and delayed starts to advance.
 */
using UnityEngine;

/// <summary>
/// The game's scene (mloop's main scene): CScene plus what the field needs on top: map number and
/// time of day, BGM/SE/environment sound state, villagers and party NPCs, fades, weather, character
/// blur and colour filter, stacks handed out by name.
/// </summary>
public class dqCScene : CScene
{
	/// <summary>Time band for the outside chants; the default (daytime) is 0.</summary>
	public enum NOW_SCN
	{
		NOW_SCN_EVENING = 0,
		NOW_SCN_NIGHT,
		NOW_SCN_MIDNIGHT,
	}

	/// <summary>
	/// DrawCharaDQ turns SHADOW into shadow level 2 so the shadow is drawn; NRL passes the caller's
	/// shadow value through unchanged.
	/// </summary>
	public enum DQSCN_CHRDRAW
	{
		DQSCN_CHRDRAW_NRL = 0,
		DQSCN_CHRDRAW_SHADOW,
	}

	/// <summary>What a character draw hook receives.</summary>
	public class SCENE_DRAWFUNC_ARG
	{
		public int			chara_id;
		public CCharacter2	chara;
		public mgLightInfo	light_info;
	}

	/// <summary>A saved BGM state (number, volume, position) to put back later.</summary>
	public class BGM_STATUS
	{
		/// <summary>
		/// A value of -1 means no BGM: SetActiveBgmStatus hands it to SetBgmNo, after which PlayBGM
		/// returns without starting anything.
		/// </summary>
		public int		bgm_no = -1;
		/// <summary>
		/// Holds fade_volf_bgm, the 0..1 fade factor, not the master or user volume.
		/// </summary>
		public float	volume = 1.0f;
		/// <summary>
		/// Seconds counted by StepStreamBGM while playing and not paused.
		/// </summary>
		public float	play_time;
		public bool		play;
		public int		env_no = -1;
	}

	/// <summary>
	/// Volume control of the sound groups (SND_CTRL ids such as -257, -258): each fades linearly to
	/// its target over the given seconds.
	/// </summary>
	public class CSndCtrl
	{
		/// <summary>
		/// At most eight distinct group ids are tracked; a ninth new id gets no slot, and its Fade
		/// and Reset calls return without effect.
		/// </summary>
		public const int CTRL_NUM = 8;
		/// <summary>
		/// 0 marks a free slot, and Step skips any slot whose id is 0.
		/// </summary>
		private int[]	id = new int[CTRL_NUM];
		private float[]	vol = new float[CTRL_NUM];
		private float[]	target = new float[CTRL_NUM];
		/// <summary>
		/// Rate in volume units per second; it is always positive, and MoveTowards supplies the
		/// direction.
		/// </summary>
		private float[]	speed = new float[CTRL_NUM];
		/// <summary>
		/// Seconds still to wait before the fade starts moving.
		/// </summary>
		private float[]	delay = new float[CTRL_NUM];

		public CSndCtrl()
		{
			// Every slot starts free at full volume, so a fresh slot and GetVolume of an unknown
			// id both read 1.
			for (int i = 0; i < CTRL_NUM; i++) { id[i] = 0; vol[i] = 1.0f; target[i] = 1.0f; }
		}

		/// <summary>
		/// Returns the slot already holding ctrl_id. Otherwise it claims the first free slot and
		/// resets it to full volume. It returns -1 when all eight are taken. The whole array is
		/// searched before claiming, so an id sitting after a free slot is still found.
		/// </summary>
		private int Slot(int ctrl_id)
		{
			int free = -1;
			for (int i = 0; i < CTRL_NUM; i++) {
				if (id[i] == ctrl_id) { return i; }
				if (free < 0 && id[i] == 0) { free = i; }
			}
			if (free >= 0) { id[free] = ctrl_id; vol[free] = 1.0f; target[free] = 1.0f; }
			return free;
		}

		/// <summary>From vol_from to vol_to in time seconds, after wait seconds.</summary>
		public void Fade(int ctrl_id, float time, float wait, float vol_from, float vol_to)
		{
			// Example: Fade(id, 2, 0.5, 1, 0) sets speed 0.5 per second; Step holds the volume at
			// 1 for 0.5 s, then reaches 0 two seconds later.
			int i = Slot(ctrl_id);
			if (i < 0) { return; }
			vol[i] = vol_from;
			target[i] = vol_to;
			delay[i] = wait;
			// A zero or negative time gives speed 0 and jumps the volume straight to vol_to, so
			// Step has nothing left to move.
			speed[i] = (time <= 0f) ? 0f : Mathf.Abs(vol_to - vol_from) / time;
			if (time <= 0f) { vol[i] = vol_to; }
		}

		public void Reset(int ctrl_id)
		{
			int i = Slot(ctrl_id);
			if (i < 0) { return; }
			// An id that is new here still claims a slot, so a Reset uses up one of the eight
			// slots.
			vol[i] = target[i] = 1.0f;
			speed[i] = delay[i] = 0f;
		}

		/// <summary>
		/// Does not claim a slot; an untracked id reads as full volume 1.
		/// </summary>
		public float GetVolume(int ctrl_id)
		{
			for (int i = 0; i < CTRL_NUM; i++) {
				if (id[i] == ctrl_id) { return vol[i]; }
			}
			return 1.0f;
		}

		/// <summary>rate frames of 1/30 second.</summary>
		public void Step(float rate)
		{
			// rate counts 30-per-second frames: rate 1 advances 1/30 s, and rate 2 advances two
			// frames' worth.
			float dt = rate / 30.0f;
			for (int i = 0; i < CTRL_NUM; i++) {
				if (id[i] == 0) { continue; }
				// While the delay runs the volume stays at vol_from. On the frame the delay drops
				// to zero or below, no fading happens, and the leftover time is not carried over.
				if (delay[i] > 0f) { delay[i] -= dt; continue; }
				// MoveTowards clamps at target, so the volume never overshoots, whatever the step
				// size.
				vol[i] = Mathf.MoveTowards(vol[i], target[i], speed[i] * dt);
			}
		}
	}

	//------------------------------------------------------------------
	public int						MainScnStackID = -1;
	public SND_ID					HorseSndID = snd_def.SND_ERROR;
	public bool						col_filter_dbgmode_flag;
	public CVillagerManager			VillagerMan = new CVillagerManager();

	/// <summary>
	/// Per-port volume groups: SetEventCtrlSndFade addresses port p as group -p-1, giving each
	/// SND_PORT its own non-zero id.
	/// </summary>
	private CSndCtrl				snd_ctrl = new CSndCtrl();
	private CSceneInfo				scene_info = new CSceneInfo();
	private CSceneEventData			event_data = new CSceneEventData();
	private CChrBlurInfo			chara_blur = new CChrBlurInfo();
	private ColorFilterInfo			color_filter = new ColorFilterInfo();
	private bool					color_filter_on;
	/// <summary>
	/// The buffer and size are set by InitStreamBGM and used by CreateStreamBGM when it builds a
	/// new stream.
	/// </summary>
	private CStrmObj				bgm_stream = new CStrmObj();
	private BytePtr					bgm_stream_buff;
	private int						bgm_stream_size;
	private BGM_INFO				bgm_info = new BGM_INFO();

	// マップ・時間
	private float	time = 12.0f;
	/// <summary>
	/// Checked in UpDateMapInfo together with dq_main.IsDisableTimeStep; either one stops the
	/// clock.
	/// </summary>
	private bool	time_step = true;
	private bool	encount_flag = true;
	private bool	exit_flag;
	private int		rula_flag;
	private CAM_MODE	camera_ctrl_mode = CAM_MODE.NORMAL;

	private float	chara_blur_ratio = 1.0f;

	// BGM
	private int		bgm_no = -1;
	/// <summary>
	/// Percent scale 0..100; SetMasterVolBGM converts fractions up to 1 into percent.
	/// </summary>
	private int		master_vol_bgm = 100;
	private int		vol_bgm = 100;
	/// <summary>
	/// Current fade factor. StepSnd moves it toward fade_volf_target by fade_volf_speed on each
	/// call. PlayBGM and RePlayBGM start the stream at this factor.
	/// </summary>
	private float	fade_volf_bgm = 1.0f;
	private float	fade_volf_target = 1.0f;
	/// <summary>
	/// Volume change per StepSnd call, not per second; FadeSetBGM derives it assuming 30 calls a
	/// second.
	/// </summary>
	private float	fade_volf_speed;
	private bool	bgm_play;
	private bool	bgm_pause;
	private bool	bgm_load_enable = true;
	private bool	bgm_play_enable = true;
	private bool	btl_bgm_load_cancel;
	private bool	sound_load_enable = true;
	/// <summary>
	/// -1 means no delayed start is pending; a positive value is counted down by PlayBGMWaitStep.
	/// </summary>
	private int		bgm_wait_frame = -1;
	private float	bgm_play_time;
	private bool	event_bgm_mode;
	private float	event_bgm_tempo = 1.0f;
	private int		preset_autochange_bgmvol_flag = -1;
	private int		preset_autochange_bgmvol_min = -1;
	private bool	auto_change_bgmvol;
	private float	auto_change_bgmvol_min;
	private bool	event_ctrl_snd_reset;
	/// <summary>
	/// Four battle BGM numbers, -1 for empty; ChangeActiveBtlBgm refuses empty entries.
	/// </summary>
	private int[]	btl_bgm = new int[4] { -1, -1, -1, -1 };
	private int		active_btl_bgm;
	private int		env_no = -1;
	private float	env_vol = 1.0f;
	private int		env_auto;
	private int		env_offset;
	private SND_ID	se_base_id = snd_def.SND_ERROR;
	private SND_ID	se_battle_id = snd_def.SND_ERROR;
	private SND_ID	se_env_id = snd_def.SND_ERROR;
	private SND_ID	se_me_id = snd_def.SND_ERROR;
	private SND_ID	se_foot_id = snd_def.SND_ERROR;
	/// <summary>
	/// LoadSeSrc fills only index 0; StopSeSrc stops every entry that is not SND_ERROR.
	/// </summary>
	private SND_ID[]	se_src_id = new SND_ID[4] { snd_def.SND_ERROR, snd_def.SND_ERROR, snd_def.SND_ERROR, snd_def.SND_ERROR };
	/// <summary>
	/// -1 means nothing loaded; the CheckLoadSe* methods compare a requested number against these.
	/// </summary>
	private int		se_base_no = -1, se_battle_no = -1, se_env_no = -1, se_src_no = -1;

	// 村人・パーティNPC
	private int[]	party_npc = new int[dq_scene.NPC_PARTY_NUM];
	/// <summary>
	/// Count of filled entries packed at the front of party_npc; every entry from this index on is
	/// -1.
	/// </summary>
	private int		party_npc_num;
	private bool	party_npc_step = true;
	private bool	npc_script_pause;
	/// <summary>
	/// Set by AssignVillager; ClearVillagerStack clears it and reports its used size.
	/// </summary>
	private mgCStack	villager_stack;

	// 天候・空
	private int		weather = -1;
	/// <summary>
	/// While set, StepWeather leaves the draw info's weather flag untouched.
	/// </summary>
	private bool	weather_pause;
	private SnowLevel	snow_level;
	private bool	sky_draw = true;
	private bool	sun_draw = true;
	private int		wind_chara = -1;

	/// <summary>
	/// Set by SetReadStack and handed out by GetReadBufferEasy; read_memory wraps the same memory.
	/// </summary>
	private BytePtr	read_buffer;
	private int		read_buffer_size;
	/// <summary>
	/// -1 means no sprite texture; GetSpriteTexb then reports a count of 0.
	/// </summary>
	private int		sprite_texb = -1;

	public dqCScene()
	{
		// A new int array is all zeros; without this call GetPartyNPCID would hand out 0 for
		// unused entries instead of -1.
		InitPartyNPCID();
	}

	//==================================================================
	//	初期化
	//==================================================================

	public void InitScene()
	{
		// Every character slot is deleted, then every map and camera slot is reset.
		for (int i = 0; i < chara.Length; i++) { DeleteChara(i); }
		for (int i = 0; i < map.Length; i++) { map[i].InitSceneData(); }
		for (int i = 0; i < camera.Length; i++) { camera[i].InitSceneData(); }
		// Every stack slot, the main one included, goes back to EMPTY with no name.
		// SetMainStackBuff must therefore run again before SetFixStack or a sized GetChildStackDQ
		// allocates from it.
		for (int i = 0; i < stack.Length; i++) {
			stack_state[i] = xscene.SCN_STACK_EMPTY;
			stack_name[i] = null;
		}
		control_chara_id = 0;
		ctrl_chara_mode = CTRL_CHARAMODE_NORMAL;
		active_camera_id = before_camera_id = CameraID.MAIN;
		// -1 on all three map numbers means no map has been entered.
		now_map_no = old_map_no = now_sub_map_no = -1;
		exit_flag = false;
		encount_flag = true;
		InitPartyNPCID();
		scene_info.Initialize();
		event_data.Initialize();
	}

	public void InitDrawSubFunc()
	{
		// Motion blur, character blur and the colour filter all go off, and the filter gets its
		// default parameters back.
		motion_blur = 0;
		chara_blur.Initialize();
		color_filter.DefaultParam();
		color_filter_on = false;
	}

	public void SetMainStackBuff(BytePtr buff, int size)
	{
		// The main stack is marked FIX and named "main". SetFixStack and sized GetChildStackDQ
		// calls allocate from it, so this must come first.
		stack[xscene.SCN_STACK_ID_MAIN].stSetBuffer(buff, size);
		stack_state[xscene.SCN_STACK_ID_MAIN] = xscene.SCN_STACK_FIX;
		stack_name[xscene.SCN_STACK_ID_MAIN] = "main";
	}

	/// <summary>
	/// Carves stack id (size bytes) out of the main stack; it stays until InitScene.
	/// </summary>
	public void SetFixStack(int id, int size)
	{
		// The byte size goes through byte_to_stack_size for stAlloc on the main stack, while
		// stSetBuffer receives the byte size itself. An id with no stack returns before anything
		// is allocated.
		mgCStack st = GetStack(id);
		if (!st) { return; }
		st.stSetBuffer(stack[xscene.SCN_STACK_ID_MAIN].stAlloc(mg_memory.byte_to_stack_size(size)), size);
		// A FIX slot is never handed out again by GetChildStackDQ, which only matches USED slots
		// by name and claims EMPTY ones.
		stack_state[id] = xscene.SCN_STACK_FIX;
	}

	public void SetReadStack(BytePtr buf, int size)
	{
		read_buffer = buf;
		read_buffer_size = size;
		// The same buffer backs read_memory, so clearing read_memory makes the whole read_buffer
		// reusable.
		read_memory.stSetBuffer(buf, size);
	}

	public void SetWorkMemory(mgCMemory mem)
	{
		work_memory = mem;
	}

	public mgCMemory GetWorkMemory()
	{
		return work_memory;
	}

	/// <summary>
	/// The free read buffer (cleared); no reads the buffer from its start.
	/// </summary>
	public BytePtr GetReadBufferEasy(int no = 0)
	{
		// The read stack is cleared before the buffer is returned, so earlier data placed in it
		// must no longer be needed by anyone.
		read_memory.stClear();
		return read_buffer;
	}

	public void LoadReadStack()
	{
		read_memory.stClear();
	}

	/// <summary>
	/// A stack by name: the one already named so, else the first empty slot. -1 when all are used.
	/// </summary>
	public int GetChildStack(string name)
	{
		return GetChildStackDQ(name, 0);
	}

	/// <summary>
	/// Works in two passes over slots 1 and up; slot 0 is never returned. First, a USED slot with
	/// the same name is returned as is, with no new allocation and size ignored. Otherwise the
	/// first EMPTY slot is claimed and named. Example: two calls with ("npc", 4096) return the same
	/// id, and only the first takes 4096 bytes from the main stack.
	/// </summary>
	public int GetChildStackDQ(string name, int size)
	{
		for (int i = 1; i < stack.Length; i++) {
			if (stack_state[i] == xscene.SCN_STACK_USED && stack_name[i] == name) {
				return i;
			}
		}
		for (int i = 1; i < stack.Length; i++) {
			if (stack_state[i] == xscene.SCN_STACK_EMPTY) {
				stack_state[i] = xscene.SCN_STACK_USED;
				stack_name[i] = name;
				stack[i].SetName(name);
				// With size 0 the slot is claimed and named but gets no buffer here.
				if (0 < size) {
					stack[i].stSetBuffer(stack[xscene.SCN_STACK_ID_MAIN].stAlloc(mg_memory.byte_to_stack_size(size)), size);
				}
				return i;
			}
		}
		// All slots from 1 on are used or fixed.
		return -1;
	}

	public void ReleaseChildStack(int id)
	{
		ReleaseStack(id);
	}

	//==================================================================
	//	キャラクタ
	//==================================================================

	/// <summary>
	/// Puts chr into slot no under name; the slot is assigned but not loaded or active yet.
	/// </summary>
	public scnRetCode AssignChara(int no, CCharacter2 chr, string name)
	{
		// A null name is turned into an empty string before assigning.
		return AssignCharaData(no, chr, name ?? string.Empty);
	}

	/// <summary>
	/// The same under the character's own name; parent (an mgCObject or null) is the object it
	/// hangs from.
	/// </summary>
	public scnRetCode AssignChara(int no, CCharacter2 chr, object parent = null)
	{
		// The slot takes the character's own name, with null becoming empty; a null chr passes a
		// null name on.
		return AssignCharaData(no, chr, chr ? (chr.Name ?? string.Empty) : null);
	}

	/// <summary>
	/// Builds a character from a pack (read_buf) and its info file cfg into slot no with memory
	/// from stack. Returns the slot, or -1.
	/// </summary>
	public int LoadChara(int no, FileBytePtr read_buf, string cfg, mgCStack stack, bool sub_load = false)
	{
		// Out-of-range slots and an empty read buffer are rejected before any character is
		// created.
		if (no < 0 || chara.Length <= no || !read_buf) {
			return -1;
		}
		CCharacter2 chr = new CCharacter2();
		LoadChrSndInfo info = new LoadChrSndInfo();
		info.pack = read_buf;
		info.info = cfg;
		// Model and motion data share the one stack passed in.
		info.model_stack = stack;
		info.motion_stack = stack;
		chr.LoadChrFile(info);
		// The cfg string is also the slot's name; if assigning fails, the loaded character is not
		// kept in any slot.
		if (AssignCharaData(no, chr, cfg) != scnRetCode.SUCCESS) {
			return -1;
		}
		// Only LOAD is set here; making the slot active is left to the caller, as BuildVillager
		// does with SetActive.
		chara[no].SetStatus(SCN_ST.LOAD);
		// Hooks the character to the scene's shared loop-SE manager.
		SetCharaConfig(chr);
		return no;
	}

	public void CopyCharaPosition(int dst, int src)
	{
		CCharacter2 d = GetCharacter(dst);
		CCharacter2 s = GetCharacter(src);
		// Nothing is copied unless both slots hold characters.
		if (d && s) {
			d.SetPosition(s.GetPosition());
			d.SetRotation(s.GetRotation());
		}
	}

	/// <summary>
	/// The control goes to character no (party member or Torode); it keeps the old one's place.
	/// </summary>
	public void ChangeChara(int no)
	{
		CCharacter2 old = GetControlChara();
		CCharacter2 now = GetCharacter(no);
		// When either character is missing, or both are the same, the placement is left alone, but
		// control still moves to no.
		if (old && now && old != now) {
			now.SetPosition(old.GetPosition());
			now.SetRotation(old.GetRotation());
		}
		SetControlCharaID(no);
	}

	public void SetCharaConfig(CCharacter2 chr)
	{
		if (chr) {
			chr.SetSeLoopMan(GetLoopSeMngr());
		}
	}

	/// <summary>
	/// One manager is shared by every character that SetCharaConfig or DefaultCharaSndDist hooks
	/// up.
	/// </summary>
	private CLoopSeMngr loop_se_mngr = new CLoopSeMngr();
	public CLoopSeMngr GetLoopSeMngr()
	{
		return loop_se_mngr;
	}

	public bool CheckDrawChara(int no)
	{
		// Tests only the DRAW_OFF bit; DrawChara additionally requires all DRAW_OK bits.
		return (GetStatus(SCNID.CHARA, no) & SCN_ST.DRAW_OFF) == 0;
	}

	public float GetCharaStepRate()
	{
		// A rate of 0 freezes every character step while time stepping is disabled globally.
		return dq_main.IsDisableTimeStep() ? 0f : 1.0f;
	}

	public void StepChara(int no)
	{
		CCharacter2 c = GetCharacter(no);
		// Only active slots step, so a character that is assigned or loaded but not active stays
		// still.
		if (c && IsActive(SCNID.CHARA, no)) {
			c.Step(GetCharaStepRate());
		}
	}

	/// <summary>
	/// Draws character no unless it is switched off; shadow 2 draws the shadow too, 1 only the body.
	/// </summary>
	public bool DrawChara(int no, int shadow, int alpha_check = 0)
	{
		CCharacter2 c = GetCharacter(no);
		SCN_ST st = GetStatus(SCNID.CHARA, no);
		// All DRAW_OK bits must be set and no DRAW_OFF bit.
		if (!c || (st & SCN_ST.DRAW_OK) != SCN_ST.DRAW_OK || (st & SCN_ST.DRAW_OFF) != 0) {
			return false;
		}
		// A nonzero alpha_check adds the xscene alpha test, which can also reject the draw.
		if (alpha_check != 0 && !xscene.CheckDrawAlphaScene(c, st, alpha_check)) {
			return false;
		}
		// The shadow is drawn only for shadow 2 or more with SHADOW_OFF clear; whatever shadow is,
		// the method returns true once the checks above pass.
		if (shadow >= 2 && (st & SCN_ST.SHADOW_OFF) == 0) {
			c.DrawShadow();
		}
		return true;
	}

	public bool DrawCharaDQ(int no, DQSCN_CHRDRAW mode, int shadow, int alpha_check)
	{
		return DrawChara(no, mode == DQSCN_CHRDRAW.DQSCN_CHRDRAW_SHADOW ? 2 : shadow, alpha_check);
	}

	public void SetWindChara(int no)
	{
		wind_chara = no;
	}

	public void DefaultCharaSndDist(int no)
	{
		CCharacter2 c = GetCharacter(no);
		if (c) { c.SetSeLoopMan(GetLoopSeMngr()); }
	}

	public void InitCharaLighting()
	{
		for (int i = 0; i < chara_light.Length; i++) {
			// Clears every character lighting slot with a null assignment.
			AssignCharaLighting(i, null, false);
		}
	}

	public void InitExShadowLight()
	{
		// Puts the shadow height back to its default.
		DefaultShadowY();
	}

	//==================================================================
	//	村人・パーティNPC
	//==================================================================

	public CVillagerManager GetVillagerMan()
	{
		return VillagerMan;
	}

	public void InitVillageInfo()
	{
		// Resets the villager manager and lifts the scene-wide script pause.
		VillagerMan.Initialize();
		npc_script_pause = false;
	}

	public void AssignVillager(mgCStack st)
	{
		// The build stack only: the villagers' table (made once, npcload.AssignVillagerStack) keeps the placed ones.
		villager_stack = st;
	}

	/// <summary>
	/// Builds villager unique_id from its loaded file into its NPC slot (opt 1: shown at once).
	/// </summary>
	public bool BuildVillager(int unique_id, FileBytePtr adr, mgCStack st, int opt, int chara_type)
	{
		// VillagerMan maps the unique id to a scene slot; a negative slot means this villager has
		// none, and nothing is built.
		int id = VillagerMan.GetSceneCharaID(unique_id);
		if (id < 0) {
			return false;
		}
		// The build uses the shared config name from mloop, not a per-villager one.
		if (LoadChara(id, adr, mloop._chara_build_cfgname, st) < 0) {
			return false;
		}
		// chara_type 0 makes the slot an NPC; any other value makes it a plain character.
		SetType(SCNID.CHARA, id, chara_type == 0 ? SCN_TYPE.NPC : SCN_TYPE.CHARA);
		// Activating the slot lets StepVillager step it.
		SetActive(SCNID.CHARA, id);
		npcload.BuildNPCSub(this, VillagerMan.GetVillagerInfoUniqueID(unique_id), st, opt);	// placed, his talk and model record
		return true;
	}

	public void DeleteVillager(int unique_id)
	{
		int id = VillagerMan.GetSceneCharaID(unique_id);
		if (id >= 0) {
			DeleteChara(id);
		}
	}

	/// <summary>
	/// Deletes the slot directly by scene id, with no VillagerMan lookup.
	/// </summary>
	public void DeleteObjectNPC(int chara_id, int opt)
	{
		DeleteChara(chara_id);
	}

	public bool IsPlacedVillager(int chara_id)
	{
		// Example: with SCN_NPC_TOP_ID t and SCN_NPC_NUM n, only ids t..t+n-1 qualify, and only
		// while their ASSIGN bit is set.
		return dq_scene.SCN_NPC_TOP_ID <= chara_id && chara_id < dq_scene.SCN_NPC_TOP_ID + dq_scene.SCN_NPC_NUM
			&& (GetStatus(SCNID.CHARA, chara_id) & SCN_ST.ASSIGN) != 0;
	}

	public bool IsPlacedVillagerUniqueID(int unique_id)
	{
		int id = VillagerMan.GetSceneCharaID(unique_id);
		return id >= 0 && IsPlacedVillager(id);
	}

	/// <summary>
	/// The villagers by their distance to the control character (one not built yet counts at his
	/// place): npcload's distance table and order (their NPC slots, nearest first, -1 after the
	/// last); the config's near count nearest are near (dist_next 0), the others far (1).
	/// </summary>
	public void CheckVillagerDistanceOrder(int[] order, int num)
	{
		CCharacter2 me = GetControlChara();
		// Without a control character, distances are measured from the world origin.
		Vector3 p = me ? me.GetPosition() : Vector3.zero;
		int n = 0;
		for (int i = 0; i < VillagerMan.GetVillagerNum() && n < num; i++) {
			CVillage_load_stateinfo vill = VillagerMan.GetVillagerInfo(i);
			// Villagers with no scene slot are skipped, so they never appear in order.
			if (!vill || vill.GetCharaID() < 0) {
				continue;
			}
			CCharacter2 c = GetCharacter(vill.GetCharaID());
			npcload.l_distsort_tbl[n].chara_id = vill.GetCharaID();
			// Entries go into npcload's shared table, and n never exceeds num, so the table must
			// hold at least num entries.
			npcload.l_distsort_tbl[n++].dist = ((c ? c.GetPosition() : vill.m_pos) - p).magnitude;
		}
		// Only the first n entries are sorted, using the table entry type's own comparison.
		System.Array.Sort(npcload.l_distsort_tbl, 0, n);
		for (int i = 0; i < num; i++) {
			// Example: with near_num 3 and five villagers found, order receives five slot ids and
			// then -1s; the first three get dist_next 0 and the other two get 1.
			order[i] = i < n ? npcload.l_distsort_tbl[i].chara_id : -1;
			if (i < n) {
				VillagerMan.GetVillagerInfoCharaID(order[i]).dist_next = (sbyte)(i < npcload.VillageConfig.near_num ? 0 : 1);
			}
		}
	}

	/// <summary>
	/// Frees the villager stack blocks from block_num on; returns the size freed.
	/// </summary>
	public int ClearVillagerStack(int block_num, out int released_num)
	{
		// A missing villager stack returns 0 with released_num 0.
		released_num = 0;
		if (!villager_stack) {
			return 0;
		}
		// The size returned is the amount used, measured before stClear; released_num is set to
		// block_num.
		int used = villager_stack.stGetUsed();
		villager_stack.stClear();
		released_num = block_num;
		return used;
	}

	/// <summary>
	/// The background load: the villagers' distances are checked; once the background reads are
	/// done (npcload.PauseVillageLoad starts them, releasing the models read before), a near plain
	/// villager (type 0) without a built model is read and built into a free near-model slot.
	/// </summary>
	public void LoadBGVillager()
	{
		VillagerMan.InitSubNpcInfo();
		// Refreshing the order first makes dist_next current before the build test below reads it.
		CheckVillagerDistanceOrder(new int[dq_scene.SCN_NPC_NUM], dq_scene.SCN_NPC_NUM);
		// While a background read is flagged and file.ReadBGSync reports true, the method returns
		// and tries again on a later call; otherwise the flag is cleared and building proceeds.
		if (npcload.NpcLoadInfo.nowload && @file.ReadBGSync()) {
			return;
		}
		npcload.NpcLoadInfo.nowload = false;
		for (int i = 0; i < VillagerMan.GetVillagerNum(); i++) {
			CVillage_load_stateinfo vill = VillagerMan.GetVillagerInfo(i);
			// Only plain (type 0) near villagers that have model info and a scene slot, and whose
			// unique id has no model registered in vill_manager, are built; all others are
			// skipped.
			if (!vill || vill.IsCharaType() != 0 || !vill.model_info || vill.GetCharaID() < 0 || vill.dist_next != 0
				|| vill_manager.SearchVillageModelInfo(vill.vls_unique_id) != null) {
				continue;
			}
			vill.dist_now = vill.dist_next;
			// Build space is looked up by the distance class; when none is free, this villager
			// waits for a later call.
			VILLAGE_MEM_DATA mem = npcload.SearchVillagerBuildStackSpaceDist(vill.dist_now);
			// Each villager gets a fresh 32768-byte buffer for its model file; if the load fails,
			// the villager is skipped.
			FileBytePtr buffer = new BytePtr(new byte[32768]);
			if (!mem || !file.LoadFile2(vill.model_info.path, ref buffer)) {
				continue;
			}
			// The character object is allocated from the build space's own stack.
			CCharacter2 chara = mg_memory.NEW<CCharacter2>(mem.stack);
			AssignChara(vill.GetCharaID(), chara, null);
			SetStatus(SCNID.CHARA, vill.GetCharaID(), SCN_ST.ASSIGN);
			chara.Initialize(true);
			// BuildVillager loads the file into the same slot with opt 1 and type 0, then places
			// the villager through npcload.
			BuildVillager(vill.vls_unique_id, buffer, mem.stack, 1, 0);
			// Records which slot now owns this build space.
			mem.chara_id = (short)vill.GetCharaID();
		}
	}

	public void StepVillager()
	{
		// Steps every slot in the NPC range; StepChara skips empty or inactive slots.
		for (int i = 0; i < dq_scene.SCN_NPC_NUM; i++) {
			StepChara(dq_scene.SCN_NPC_TOP_ID + i);
		}
	}

	public void StepVillagerScript()
	{
		// The scene pause skips all scripts, and a single villager can also be paused on its own.
		if (!npc_script_pause) {
			// Each villager's own script (npcload.StepVillagerScript calls this one).
			for (int i = 0; i < VillagerMan.GetVillagerNum(); i++) {
				CVillage_load_stateinfo vill = VillagerMan.GetVillagerInfo(i);
				if (vill && !vill.IsPauseScript()) {
					vill.script.Step();
				}
			}
		}
	}

	public void PauseNPCScript()
	{
		// Sets both the scene flag and the manager's pause, so StepVillagerScript and the manager
		// agree.
		npc_script_pause = true;
		VillagerMan.PauseScript();
	}

	public void PlayNPCScript()
	{
		npc_script_pause = false;
		VillagerMan.PlayScript();
	}

	public void InitPartyNPCID()
	{
		for (int i = 0; i < party_npc.Length; i++) { party_npc[i] = -1; }
		party_npc_num = 0;
	}

	public void SetPartyNPCID(int npc_id)
	{
		// An id already in the list is ignored, and once the list is full new ids are dropped
		// silently.
		for (int i = 0; i < party_npc_num; i++) {
			if (party_npc[i] == npc_id) { return; }
		}
		if (party_npc_num < party_npc.Length) {
			party_npc[party_npc_num++] = npc_id;
		}
	}

	public void DeletePartyNPCID(int npc_id)
	{
		for (int i = 0; i < party_npc_num; i++) {
			if (party_npc[i] == npc_id) {
				// Later entries shift down one place so the list stays packed in the order ids
				// were added. Example: [5,7,9] deleting 7 gives [5,9,-1] with count 2.
				for (int j = i + 1; j < party_npc_num; j++) { party_npc[j - 1] = party_npc[j]; }
				party_npc[--party_npc_num] = -1;
				return;
			}
		}
	}

	public int GetPartyNPCID(int no)
	{
		// The bound is the array length, not the count, so indexes past the count return the -1
		// filler.
		return (0 <= no && no < party_npc.Length) ? party_npc[no] : -1;
	}

	public int GetPartyNPCNum()
	{
		return party_npc_num;
	}

	public void SetPartyNPCStepFlag(bool flag)
	{
		party_npc_step = flag;
	}

	//==================================================================
	//	マップ・時間・イベント
	//==================================================================

	public CMap GetMap(int no)
	{
		return (0 <= no && no < map.Length) ? map[no].GetMap() : null;
	}

	public string GetMainMapName()
	{
		// Null until LoadMap or another caller sets main_map_id to a valid slot.
		return (0 <= main_map_id && main_map_id < map.Length) ? map[main_map_id].GetName() : null;
	}

	public CMap GetLightingMap()
	{
		return GetMainMap();
	}

	/// <summary>
	/// Enters map map_no as the main map (slot 0): its bundle's scene ("map/<head>/<name>.unity3d":
	/// the objects and colliders) is instanced under the map root, then its pak ("<name>.pak": the
	/// map info, map and cfg files) places the parts and function points on it. Runs until the
	/// scene is built; a missing bundle or pak leaves that part empty.
	/// </summary>
	public System.Collections.IEnumerator LoadMap(int map_no)
	{
		string name = dq_mapinfo.GetMapName(map_no);
		// An unknown map number gives a null name, and the coroutine ends without touching slot 0.
		if (name == null) {
			yield break;
		}
		string path;
		dq_mapinfo.GetMapPath(out path, name);
		SCN_LOADMAP_INFO2 info = new SCN_LOADMAP_INFO2();
		// The path from GetMapPath ends with the name, so cutting off the name's length leaves the
		// folder. Example: "m/a/b" with name "b" gives "m/a/".
		info.file_info.path = path.Substring(0, path.Length - name.Length);
		info.file_info.fname = name;
		info.file_info.load_flag = true;
		info.file_info.load_pak = true;
		info.map_name = name;
		info.map_id = map_no;
		// Clears the read stack, so the map load reuses the whole read buffer.
		info.read_buf = GetReadBufferEasy();
		info.unityMap = App.unityMain.mapManager.MapLoad(info, false);
		// Yields one frame at a time until the Unity side reports the map built. The caller must
		// run the coroutine to its end before slot 0 holds the map.
		while (!info.unityMap.IsBuilt) {
			yield return null;
		}
		((UnityMap)info.unityMap).Init(map_no);

		CMap cmap = new CMap();
		cmap.Initialize();
		cmap.unityMap = info.unityMap;
		// LoadMapData fills file_info; the map file and cfg file are each used only when present.
		if (dq_scene.LoadMapData(ref info)) {
			MAP_FILE_INFO fi = info.file_info;
			dq_scene.ConvertMapFileInfo(ref fi);
			if (fi.map_file) {
				// Map info is laid out in stack 1.
				cmap.LoadMapInfo((BytePtr)fi.map_file, fi.map_size, GetStack(1));
				cmap.CreateMap();
			}
			if (fi.cfg_file) {
				cmap.LoadCfgFile((BytePtr)fi.cfg_file, fi.cfg_size);
			}
		}
		// These two calls run even when the pak part failed, so the map always finishes placement.
		cmap.PlacePartsEnd();
		cmap.AssignFuncPoint();
		// The map always goes into slot 0, and slot 0 becomes the main map.
		map[0].AssignData(cmap, name);
		map[0].SetStatus(SCN_ST.LOAD);
		map[0].SetActive();
		main_map_id = 0;
	}

	public float GetTime()				{ return time; }
	public void TimeStepEnable(bool f)	{ time_step = f; }

	/// <summary>Hours 0..24; wraps around.</summary>
	public void SetTime(float t)
	{
		// C#'s % keeps the sign of the left side, hence the correction. Example: -1 gives -1, then
		// 23; 25 gives 1.
		t %= 24.0f;
		if (t < 0f) { t += 24.0f; }
		time = t;
	}

	/// <summary>NOW_SCN of the current hour; 0 is daytime.</summary>
	public int GetNowTimeBand()
	{
		return (int)dq_scene.scene_timeband(time);
	}

	/// <summary>Seconds of play for one hour of the clock (a value chosen: a day lasts 24 minutes).</summary>
	public const float HOUR_SEC = 60.0f;

	/// <summary>
	/// From time (the current hour, as the draw passes it) the clock advances by its step, the
	/// frame's time over HOUR_SEC, when the map lets time run.
	/// </summary>
	public void UpDateMapInfo(float time)
	{
		if (time_step && !dq_main.IsDisableTimeStep()) {
			// Example: a frame of 1/30 s adds 1/1800 hour. The base is the time argument, not the
			// field, so the caller decides where the advance starts.
			SetTime(time + GameDeltaFrame.GetDeltaTime() / HOUR_SEC);
		}
		// The map-change timer updates even while the clock is stopped.
		scene_info.MapChngTime.Update();
	}

	public CSceneEventData GetEventData()	{ return event_data; }
	public bool GetEncountFlag()			{ return encount_flag; }
	public void SetEncountFlag(bool f)		{ encount_flag = f; }
	public bool GetExitFlag()				{ return exit_flag; }
	public void SetExitFlag(bool f)			{ exit_flag = f; }
	public int GetRulaFlag()				{ return rula_flag; }
	public void SetRulaFlag(int f)			{ rula_flag = f; }
	public CAM_MODE GetCameraCtrlMode()		{ return camera_ctrl_mode; }
	public void SetCameraCtrlMode(CAM_MODE m)	{ camera_ctrl_mode = m; }

	/// <summary>
	/// The function point named name of type on the active maps, or null.
	/// </summary>
	public CFuncPoint SearchFuncPoint(string name, int type)
	{
		CMap[] maps = new CMap[xscene.SCN_MAP_NUM];
		// Active maps are searched in the order GetActiveMap returns them, and the first match
		// wins.
		int n = GetActiveMap(maps, maps.Length);
		for (int i = 0; i < n; i++) {
			CMap m = maps[i];
			if (!m) { continue; }
			CFuncPoint fp = field_sub.search_function_samename(m.FuncPointMngr, (FP_TYPE)type, name);
			if (fp) { return fp; }
		}
		return null;
	}

	/// <summary>
	/// The map event at pos of type into ev; false when there is none.
	/// </summary>
	public bool GetMapEvent(Vector3 pos, int type, CSceneEventData ev)
	{
		CMap[] maps = new CMap[xscene.SCN_MAP_NUM];
		int n = GetActiveMap(maps, maps.Length);
		for (int i = 0; i < n; i++) {
			CMap m = maps[i];
			if (!m) { continue; }
			MapEventInfo info;
			CFuncPoint fp = m.GetEvent(pos, type, out info);
			if (fp) {
				// ev is written only on a hit; on false it keeps whatever it held.
				ev.SetFuncPoint(fp);
				ev.info = info;
				return true;
			}
		}
		return false;
	}

	public CMessage GetMessage(int no)
	{
		return (0 <= no && no < message.Length) ? message[no].GetMessage() : null;
	}

	/// <summary>
	/// Gives every message slot its window: a CDQMes over the system messages, shown through ctrl.
	/// </summary>
	public void AssignMessages(IMessageControl ctrl)
	{
		// Each slot gets a new CDQMes named mes0, mes1, and so on, all sharing the large-font
		// system message buffer.
		for (int i = 0; i < message.Length; i++) {
			CDQMes mes = new CDQMes(ctrl);
			mes.SetBuff(sysmes.GetSystemMesBuffer(font.FONT_MODE.LARGE));
			message[i].AssignData(mes, "mes" + i);
		}
	}

	public void AssignCamera(CameraID id, CCameraControl cam, string name)
	{
		int no = (int)id;
		// An id out of range is ignored; a valid one is marked loaded and active at once.
		if (0 <= no && no < camera.Length) {
			camera[no].AssignData(cam, name);
			camera[no].SetStatus(SCN_ST.LOAD | SCN_ST.ACTIVE);
		}
	}

	/// <summary>The active camera becomes id; the old one is kept as the camera before.</summary>
	public void ChangeActiveCamera(CameraID id)
	{
		// Selecting the already active camera leaves before_camera_id naming the last different
		// camera.
		if (id != active_camera_id) {
			before_camera_id = active_camera_id;
		}
		active_camera_id = id;
	}

	public int GetSpriteTexb(out int tex_num)
	{
		// tex_num is 1 when a sprite texture is set, else 0.
		tex_num = (sprite_texb < 0) ? 0 : 1;
		return sprite_texb;
	}

	//==================================================================
	//	フェード
	//==================================================================

	public void CaptureCFadeScreen()
	{
		scn_fade.CaptureScreen();
	}

	/// <summary>From the captured screen to the picture in frame frames.</summary>
	public void CrossFade(int frame, float speed)
	{
		scn_fade.CrossFade(frame, speed);
	}

	public void CrossFadeIn(int delay, int frame, float speed)
	{
		scn_fade.CrossFadeIn(CFadeInOut.CROSS_ALPHA, frame, speed);
	}

	public void CrossFadeOut(int delay, int frame, float speed)
	{
		scn_fade.CrossFadeOut(CFadeInOut.CROSS_ALPHA, frame, speed);
	}

	public void InitCharaBlurInit(int texb)
	{
		chara_blur.Initialize();
	}

	public CChrBlurInfo GetCharaBlurInfo()		{ return chara_blur; }
	public void SetCharaBlurInfo(bool on)		{ if (on) { chara_blur.Enable(); } else { chara_blur.Disable(); } }
	public void ResetCharaBlur()				{ chara_blur.Disable(); }
	public void ResetCharaBlurAll()				{ chara_blur.Initialize(); }
	public void SetCharaBlurRatio(float ratio)	{ chara_blur_ratio = ratio; }

	public void SetCharaBlur(int chara_id, bool on, float ratio, bool all)
	{
		// Switches the one scene-wide blur and sets the shared ratio.
		if (on) { chara_blur.Enable(); } else { chara_blur.Disable(); }
		chara_blur_ratio = ratio;
	}

	public void InitColorFilterInfo()
	{
		color_filter.DefaultParam();
		color_filter_on = false;
	}

	public void SetColorFilterInfo(bool on, ColorFilterInfo info)
	{
		color_filter_on = on;
		// A null info changes only the on/off state and keeps the current parameters.
		if (info != null) { color_filter.CopyFrom(info); }
	}

	public void GetColorFilterInfo(ColorFilterInfo info)
	{
		// Copies into the caller's object, which must not be null.
		info.CopyFrom(color_filter);
	}

	//==================================================================
	//	空・天候・エフェクト
	//==================================================================

	public void StepSky(float step, int no)
	{
		for (int i = 0; i < sky.Length; i++) {
			// A negative no steps every sky; otherwise only sky no, and only if that slot holds a
			// sky.
			if ((no < 0 || no == i) && sky[i].GetSky()) {
				sky[i].GetSky().StepSky(step);
			}
		}
	}

	public void DrawSky(int mode, int no, CCameraControl cam, float alpha)
	{
		if (!sky_draw) { return; }
	}

	public void DrawSkyCancel()		{ sky_draw = false; }
	public void DrawSkyReset()		{ sky_draw = true; }
	public void DrawSunCancel()		{ sun_draw = false; }
	public void DrawSunReset()		{ sun_draw = true; }

	public void BeginWeahter(int w)		{ weather = w; weather_pause = false; }
	/// <summary>
	/// Ends only the weather that is running; a different w leaves it.
	/// </summary>
	public void EndWeather(int w)		{ if (weather == w) { weather = -1; } }
	public void PauseWeather(bool f)	{ weather_pause = f; }
	public void SetSnowLevel(SnowLevel lv)	{ snow_level = lv; }

	public void StepWeather()
	{
		if (weather < 0 || weather_pause) { return; }
		// Weather w is written as w+1; with no weather or while paused, the flag is left as it
		// was.
		dq_main.GetMainDrawInfo().m_weather_flag = weather + 1;
	}

	public void DrawWeather()
	{
	}

	public void EffectStep()
	{
		mloop.GetEffectManager().EffectStep();
	}

	//==================================================================
	//	BGM
	//==================================================================

	public void InitBGM()
	{
		// Resets the number, play state, fade, pending start, event mode and preset; the stream
		// itself is not told to stop here.
		bgm_no = -1;
		bgm_play = bgm_pause = false;
		fade_volf_bgm = fade_volf_target = 1.0f;
		bgm_wait_frame = -1;
		event_bgm_mode = false;
		preset_bgm_no = -1;
	}

	/// <summary>The BGM stream over the buffer InitStreamBGM gave.</summary>
	public void CreateStreamBGM()
	{
		// Replaces the stream with a new one on the buffer from InitStreamBGM, so InitStreamBGM
		// must run first.
		bgm_stream = new CStrmObj();
		bgm_stream.AllocStrmBuff(bgm_stream_buff, bgm_stream_size);
		bgm_stream.Create(2);
	}

	public void InitStreamBGM(BytePtr adr, int num)
	{
		bgm_stream_buff = adr;
		bgm_stream_size = num;
		bgm_play = false;
	}

	public CStrmObj GetActiveBGMStream()	{ return bgm_stream; }
	public CStrmObj GetSceneStreamInfo(int no)	{ return no == 0 ? bgm_stream : null; }
	public BGM_INFO GetActiveBgmInfo()		{ return bgm_info; }
	public int GetBgmNo()					{ return bgm_no; }
	/// <summary>
	/// Keeps bgm_info's current number in step with bgm_no.
	/// </summary>
	public void SetBgmNo(int no)			{ bgm_no = no; bgm_info.NowBgmNo = no; }
	public int GetDefBgmNo(int data_id)		{ return dq_sound.GetSoundSetBgmNo(data_id); }
	public bool GetBgmLoadFlag()			{ return bgm_load_enable; }
	public int GetMasterVolBGM()			{ return master_vol_bgm; }
	/// <summary>
	/// Values up to 1 are fractions and become percent; larger values are taken as percent already.
	/// Example: 0.8 gives 80, 60 stays 60.
	/// </summary>
	public void SetMasterVolBGM(float vol)	{ master_vol_bgm = (int)(vol <= 1.0f ? vol * 100 : vol); }
	public int GetVolBGM()					{ return vol_bgm; }
	public void SetVolBGM(int vol)			{ vol_bgm = vol; }
	public float GetFadeVolfBGM()			{ return fade_volf_bgm; }
	public void BgmLoadCancel()				{ bgm_load_enable = false; }
	public void BgmLoadEnable()				{ bgm_load_enable = true; }
	public void BgmPlayCancel()				{ bgm_play_enable = false; }
	public void BgmPlayEnable()				{ bgm_play_enable = true; }
	public void BtlBgmLoadCancel()			{ btl_bgm_load_cancel = true; }
	public void CancelBtlBgmLoadCancel()	{ btl_bgm_load_cancel = false; }
	public void SoundLoadCancel()			{ sound_load_enable = false; }
	public void SoundLoadEnable()			{ sound_load_enable = true; }
	public int GetPresetSoundBgmNo()		{ return preset_bgm_no; }
	public void CancelPresetSndID()			{ preset_bgm_no = -1; preset_sound_set = -1; }

	/// <summary>Whether BGM no loads now; a cancelled load keeps no as the scene's BGM (an event's _LOAD_BGM loads it).</summary>
	public bool PreLoadBGMFile(int no)
	{
		// Example: with loading cancelled, PreLoadBGMFile(5) records 5 as bgm_no and returns
		// false; with loading enabled it returns true and leaves bgm_no alone.
		if (!bgm_load_enable && 0 <= no) { SetBgmNo(no); }
		return bgm_load_enable && 0 <= no;
	}

	public bool CheckLoadBGMTrue(int no)
	{
		return bgm_no == no && 0 <= no;
	}

	public bool LoadBGMPackTrue(int no, BytePtr buf, bool play)
	{
		// Always opens looped, through OpenStreamBGM's checks.
		return OpenStreamBGM(no, true, play);
	}

	public bool IsFieldBGMExist(int map_no)
	{
		return 0 <= dq_mapinfo.GetMapSndDataID(map_no);
	}

	public void GetBgmFile(out string file_name, int no)
	{
		dq_sound.GetStreamBGMFile(out file_name, no);
	}

	/// <summary>
	/// Opens BGM no (looped with loop) and, with play, starts it at once. False when loading is cancelled.
	/// </summary>
	public bool OpenStreamBGM(int no, bool loop = true, bool play = true)
	{
		if (!bgm_load_enable || no < 0) {
			return false;
		}
		// The number is set and the play time zeroed before the file opens.
		SetBgmNo(no);
		bgm_play_time = 0f;
		string file_name;
		GetBgmFile(out file_name, no);
		bgm_stream.Open(file_name, loop);
		// PlayBGM still checks bgm_play_enable, so with playing cancelled the stream opens but
		// does not start.
		if (play) { PlayBGM(0, -1); }
		return true;
	}

	public void CloseStreamBGM(eSTRM_SYNC_MODE mode, bool stop)
	{
		// Stops first when asked, then closes, then waits on the stream in the given sync mode.
		if (stop) { StopStreamBGM(); }
		bgm_stream.Close();
		SyncStreamBGM(mode);
	}

	public void SyncStreamBGM(eSTRM_SYNC_MODE mode)
	{
		bgm_stream.SyncStream(mode);
	}

	public void StepStreamBGM()
	{
		if (bgm_play && !bgm_pause) {
			// Uses Unity's Time.deltaTime in real seconds, unlike the frame-based counts used for
			// the fade and the wait.
			bgm_play_time += Time.deltaTime;
		}
	}

	public void StopStreamBGM()
	{
		bgm_play = false;
		bgm_pause = false;
		bgm_stream.Stop();
	}

	/// <summary>
	/// Starts the current BGM (wait frames later when wait &gt; 0); -1 plays now.
	/// </summary>
	public void PlayBGM(int port, int wait = -1)
	{
		// Returns without effect while playing is cancelled or no BGM number is set.
		if (!bgm_play_enable || bgm_no < 0) {
			return;
		}
		if (0 < wait) {
			// A positive wait only arms the counter; PlayBGMWaitStep calls back here with -1 when
			// it runs out.
			bgm_wait_frame = wait;
			return;
		}
		bgm_play = true;
		bgm_pause = false;
		// The stream starts at the current fade factor.
		bgm_stream.Play(fade_volf_bgm, -1f);
	}

	public void PlayBGMVfWait(float vol, int group, int id, int wait)
	{
		// Setting the target equal to the volume stops any fade still in progress.
		fade_volf_bgm = fade_volf_target = vol;
		PlayBGM(group, wait);
	}

	public void PlayBGMWaitStep()
	{
		if (bgm_wait_frame < 0) { return; }
		// Example: wait 3 counts down to 2, 1 and 0, and the BGM starts on the third step.
		if (--bgm_wait_frame <= 0) {
			bgm_wait_frame = -1;
			PlayBGM(0, -1);
		}
	}

	public void CancelPlayBGMWait()		{ bgm_wait_frame = -1; }
	public void StopBGM(int no)			{ bgm_play = false; bgm_stream.Stop(); }
	/// <summary>
	/// Pause stops the stream and RePlayBGM plays it again; both act only while bgm_play is set.
	/// </summary>
	public void PauseBGM()				{ if (bgm_play) { bgm_pause = true; bgm_stream.Stop(); } }
	public void RePlayBGM()				{ if (bgm_play) { bgm_pause = false; bgm_stream.Play(fade_volf_bgm, -1f); } }
	public void CueingBGM()				{ bgm_play_time = 0f; }
	public float GetBGMPlayTime()		{ return bgm_play_time; }
	public float GetBGMElapsedPlaybackTime()	{ return bgm_play_time; }

	public void WaitBGM(float sec)
	{
		// Thirty frames per second: 0.5 s gives 15. The number played when the wait runs out is
		// whatever bgm_no holds then.
		bgm_wait_frame = (int)(sec * 30.0f);
	}

	public void SetBgmSndIDTrue(SND_ID group, int id)
	{
		bgm_play = true;
	}

	/// <summary>
	/// Frames are turned into seconds at 30 per second.
	/// </summary>
	public void FadeInBGM(int frame)		{ FadeSetBGM(1.0f, frame / 30.0f); }
	public void FadeOutBGM(int frame)		{ FadeSetBGM(0f, frame / 30.0f); }

	public void FadeRecoverBGM(bool normal, float sec)
	{
		FadeSetBGM(normal ? 1.0f : auto_change_bgmvol_min, sec);
	}

	/// <summary>Fades the BGM volume to vol (0..1) in sec seconds.</summary>
	public void FadeSetBGM(float vol, float sec)
	{
		fade_volf_target = vol;
		// The speed is per StepSnd call, assuming 30 calls a second. Example: from 1 to 0 over 2 s
		// gives 1/60 per call. A sec of 0 or less jumps to vol now.
		fade_volf_speed = (sec <= 0f) ? 1f : Mathf.Abs(vol - fade_volf_bgm) / (sec * 30.0f);
		if (sec <= 0f) { fade_volf_bgm = vol; }
	}

	public void GetActiveBgmStatus(BGM_STATUS st)
	{
		st.bgm_no = bgm_no;
		st.volume = fade_volf_bgm;
		st.play_time = bgm_play_time;
		st.play = bgm_play;
		st.env_no = env_no;
	}

	public void SetActiveBgmStatus(BGM_STATUS st)
	{
		// Restores number, volume, time, play state and environment sound; the fade target is set
		// equal so no fade resumes.
		SetBgmNo(st.bgm_no);
		fade_volf_bgm = fade_volf_target = st.volume;
		bgm_play_time = st.play_time;
		bgm_play = st.play;
		bgm_pause = false;
		env_no = st.env_no;
		RePlayBGM();	// a BGM paused meanwhile plays on
	}

	public void AssignBtlBgm(int idx, int bgm_id, BytePtr buf)
	{
		// An index out of range is ignored.
		if (0 <= idx && idx < btl_bgm.Length) { btl_bgm[idx] = bgm_id; }
	}

	public void ChangeActiveBtlBgm(int idx)
	{
		// Empty (-1) entries are refused, so the current BGM number stays.
		if (0 <= idx && idx < btl_bgm.Length && 0 <= btl_bgm[idx]) {
			active_btl_bgm = idx;
			SetBgmNo(btl_bgm[idx]);
		}
	}

	public void SetEventBgmMode(bool on, float tempo)
	{
		event_bgm_mode = on;
		event_bgm_tempo = tempo;
	}

	public void CancelEventBgmMode()		{ event_bgm_mode = false; event_bgm_tempo = 1.0f; }
	public bool IsEventBgmMode()			{ return event_bgm_mode; }
	/// <summary>
	/// Outside event mode this reports 1 regardless of the fade.
	/// </summary>
	public float IsEventBgmVol()			{ return event_bgm_mode ? fade_volf_bgm : 1.0f; }

	public void AutoChangeBGMVol(bool on)		{ auto_change_bgmvol = on; }
	public void AutoChangeBGMVol_Min(float vol)	{ auto_change_bgmvol_min = vol; }
	public int GetPresetAutoChangeBgmVolFlag()	{ return preset_autochange_bgmvol_flag; }
	public int GetPresetAutoChangeBgmVolumeMin()	{ return preset_autochange_bgmvol_min; }
	public void CancelAutoChangeBgmVolFlag()	{ preset_autochange_bgmvol_flag = -1; preset_autochange_bgmvol_min = -1; }

	//==================================================================
	//	環境音・SE
	//==================================================================

	public void PlayEnvBGM(int no, float vol)	{ env_no = no; env_vol = vol; }
	/// <summary>
	/// -1 marks no environment sound.
	/// </summary>
	public void StopEnvBGM()					{ env_no = -1; }
	public void SetEnvBGMVol(float vol)			{ env_vol = vol; }
	public void AutoChangeEnvBGM(int f)			{ env_auto = f; }
	public void AutoChangeEnvOffset(int ofs)	{ env_offset = ofs; }

	public void InitSeBas()		{ se_base_id = snd_def.SND_ERROR; se_base_no = -1; }
	public void InitSeEnv()		{ se_env_id = snd_def.SND_ERROR; se_env_no = -1; }
	public void InitSeMe()		{ se_me_id = snd_def.SND_ERROR; }
	/// <summary>
	/// Clears all four source ids and the loaded number.
	/// </summary>
	public void InitSeSrc()		{ for (int i = 0; i < se_src_id.Length; i++) { se_src_id[i] = snd_def.SND_ERROR; } se_src_no = -1; }

	public bool CheckLoadSeBase(int no)		{ return se_base_no == no; }
	public bool CheckLoadSeBattle(int no)	{ return se_battle_no == no; }
	public bool CheckLoadSeEnv(int no)		{ return se_env_no == no; }
	public bool CheckLoadSeSrc(int no)		{ return se_src_no == no; }

	/// <summary>
	/// With sound loading cancelled nothing changes and false returns; otherwise the number is
	/// stored whatever id sndLoadSound returns.
	/// </summary>
	public bool LoadSeBase(int no, FileBytePtr buf)
	{
		if (!sound_load_enable) { return false; }
		se_base_no = no;
		se_base_id = snd_mngr.sndLoadSound(SND_PORT.SE, buf);
		return true;
	}

	public bool LoadSeBattle(int no, FileBytePtr buf)
	{
		if (!sound_load_enable) { return false; }
		se_battle_no = no;
		se_battle_id = snd_mngr.sndLoadSound(SND_PORT.SE, buf);
		return true;
	}

	public void LoadSeEnv(int no, FileBytePtr buf)
	{
		if (!sound_load_enable) { return; }
		se_env_no = no;
		se_env_id = snd_mngr.sndLoadSound(SND_PORT.SE, buf);
	}

	public bool LoadSeSrc(int no, FileBytePtr buf)
	{
		if (!sound_load_enable) { return false; }
		se_src_no = no;
		// Only index 0 receives the loaded id.
		se_src_id[0] = snd_mngr.sndLoadSound(SND_PORT.SE, buf);
		return true;
	}

	public void LoadSeMePack(BytePtr data, mgCStack buffer, SND_PORT port)
	{
		// Loads into the given port, with the data passed on as a FileBytePtr.
		se_me_id = snd_mngr.sndLoadSound(port, (FileBytePtr)data);
	}

	public void LoadSound(int no, FileBytePtr buf)
	{
		if (sound_load_enable) {
			// The returned id is not kept, so this sound cannot be looked up through this class.
			snd_mngr.sndLoadSound(SND_PORT.SE, buf);
		}
	}

	public void LoadCharaSoundEx(int no)
	{
	}

	public void LoadReverb()
	{
	}

	public SND_ID GetSeBaseID()			{ return se_base_id; }
	public SND_ID GetSeBattleID()			{ return se_battle_id; }
	public SND_ID GetSeEnvID()				{ return se_env_id; }
	public SND_ID GetSeMeID()				{ return se_me_id; }
	public SND_ID GetSeFootID()			{ return se_foot_id; }
	public SND_ID GetSeSrcID(int idx)		{ return (0 <= idx && idx < se_src_id.Length) ? se_src_id[idx] : snd_def.SND_ERROR; }

	public void StopSeSrc()
	{
		for (int i = 0; i < se_src_id.Length; i++) {
			// Empty entries are skipped, and each loaded source gets a stop call with -1.
			if (se_src_id[i] != snd_def.SND_ERROR) {
				snd_mngr.sndSeStop(se_src_id[i], -1);
			}
		}
	}

	public void SePlayFoot(int se_no, int opt, Vector3 pos)
	{
		// Plays only once a foot bank id has been set.
		if (se_foot_id != snd_def.SND_ERROR) {
			snd_mngr.sndSePlay(se_foot_id, se_no);
		}
	}

	/// <summary>
	/// D3 pads to three digits: 7 gives wav/SP_007.VAG.
	/// </summary>
	public void GetSeSpFile(out string file_name, int no)		{ file_name = string.Format("wav/SP_{0:D3}.VAG", no); }
	public void GetSeMeFile(out string file_name, int no)		{ file_name = string.Format("wav/ME_{0:D3}.VAG", no); }

	public bool GetDefEventSeFile(int no, out string file_name)
	{
		// A negative number yields a null name and false.
		if (no < 0) {
			file_name = null;
			return false;
		}
		// Example: 12 gives wav/EV_012.VAG.
		file_name = string.Format("wav/EV_{0:D3}.VAG", no);
		return true;
	}

	private static BytePtr lvup_me;
	public static BytePtr GetLvUpMe()		{ return lvup_me; }

	//==================================================================
	//	サウンドシステム
	//==================================================================

	public void InitSndMemory(mgCStack st)
	{
	}

	public void InitSnd(int mode)
	{
		// Resets the BGM state and the base, env, ME and source SE ids; the battle and foot ids
		// are left as they are.
		InitBGM();
		InitSeBas();
		InitSeEnv();
		InitSeMe();
		InitSeSrc();
	}

	public void InitSndExt()
	{
		InitEventCtrlSndVolf();
	}

	public CSndCtrl GetSndCtrl()		{ return snd_ctrl; }

	/// <summary>The BGM volume fade, the streams (BGM, ME) and the effects' messages, once a frame.</summary>
	public void StepSnd()
	{
		// Each call advances the BGM fade by one step of fade_volf_speed, so calling it more than
		// once a frame speeds the fade up.
		fade_volf_bgm = Mathf.MoveTowards(fade_volf_bgm, fade_volf_target, fade_volf_speed);
		mloop.GetStrmManager().Step();
		SeMessageProcess.SeMessageLoop();
		// The stationed SE bank is passed by ref, so the message loop can replace it.
		if (dq_sound.stationedSeBank) { StationedSeProcess.StationdSeMessageLoop(ref dq_sound.stationedSeBank); }
	}

	/// <summary>
	/// This signature takes vol_to before vol_from and passes them on to Fade in from-then-to
	/// order.
	/// </summary>
	public void SndCtrlFadeIn(int ctrl_id, float time, float wait, float vol_to, float vol_from)
	{
		snd_ctrl.Fade(ctrl_id, time, wait, vol_from, vol_to);
	}

	public void SndCtrlFadeOut(int ctrl_id, float time, float wait, float vol_from, float vol_to)
	{
		snd_ctrl.Fade(ctrl_id, time, wait, vol_from, vol_to);
	}

	public void SndCtrlFadeReset(int ctrl_id)
	{
		snd_ctrl.Reset(ctrl_id);
	}

	public void SetEventCtrlSndFade(SND_PORT port, float vol, float sec)
	{
		// Port p becomes group -p-1 (port 0 gives -1, port 2 gives -3), which is never the
		// free-slot id 0. The fade starts from the group's current volume and marks the event
		// sound for reset.
		snd_ctrl.Fade(-(int)port - 1, sec, 0f, snd_ctrl.GetVolume(-(int)port - 1), vol);
		event_ctrl_snd_reset = true;
	}

	public void ResetEventCtrlSnd(SND_PORT port)
	{
		snd_ctrl.Reset(-(int)port - 1);
	}

	public void InitEventCtrlSndVolf()			{ event_ctrl_snd_reset = false; }
	public bool IsEventCtrlSndReset()			{ return event_ctrl_snd_reset; }
	public void EventCtrlSndResetEnable()		{ event_ctrl_snd_reset = true; }
	public void EventCtrlSndResetCancel()		{ event_ctrl_snd_reset = false; }

	public void SoundDefVolUpdate()
	{
		// Restores the master BGM volume to 100 percent.
		SetMasterVolBGM(1.0f);
	}
}
