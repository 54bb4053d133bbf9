using UnityEngine;

/// <summary>
/// The runtime scene: numbered slots of characters, maps, cameras, skies and messages with their
/// status bits (xscene's CScene* slot classes), the memory stacks the scene hands out, the control
/// character and the active camera.
/// </summary>
public class CScene : CppClass
{
	public const int CHARA_ID_TORODE		= 4;							// トロデ
	public const int CHARA_ID_RIDEOBJECT	= dq_scene.SCN_CHARA_PANTHER;	// 乗り物（キラーパンサー）

	public const int CTRL_CHARAMODE_NORMAL	= 0;
	public const int CTRL_CHARAMODE_TOROD	= 1;

	protected CSceneCharacter[]	chara	= new CSceneCharacter[xscene.SCN_CHARA_NUM];
	protected CSceneMap[]		map		= new CSceneMap[xscene.SCN_MAP_NUM];
	protected CSceneCamera[]	camera	= new CSceneCamera[xscene.SCN_CAMERA_NUM];
	protected CSceneSky[]		sky		= new CSceneSky[xscene.SCN_SKY_NUM];
	protected CSceneMessage[]	message	= new CSceneMessage[dq_scene.SCN_MES_NUM];

	protected mgCStack[]		stack		= new mgCStack[xscene.SCN_STACK_NUM];
	protected string[]			stack_name	= new string[xscene.SCN_STACK_NUM];
	protected int[]				stack_state	= new int[xscene.SCN_STACK_NUM];	// SCN_STACK_EMPTY / USED / FIX
	protected mgCStack			read_memory = new mgCStack();
	protected mgCMemory			work_memory;

	protected mgLightInfo[]		chara_light	= new mgLightInfo[xscene.SCN_CHARA_NUM];
	protected int[]				chara_map_light = new int[xscene.SCN_CHARA_NUM];
	protected int[]				chara_layer	= new int[xscene.SCN_CHARA_NUM];

	protected int				control_chara_id;
	protected int				ctrl_chara_mode = CTRL_CHARAMODE_NORMAL;
	protected CameraID			active_camera_id = CameraID.MAIN;
	protected CameraID			before_camera_id = CameraID.MAIN;
	protected int				main_map_id;
	protected float				draw_shadow_y;
	protected int				scene_draw_attr;
	protected int				preset_bgm_no = -1;
	protected int				preset_sound_set = -1;
	// フェード: fade_alpha 0 (見える) .. 1 (塗りつぶし)
	private float	fade_alpha;
	private float	fade_target;
	private float	fade_speed;
	private Color	fade_color = Color.black;
	protected int	motion_blur;
	// クロスフェード・モーションブラー: the screen effects they add to the image effects
	protected CFadeInOut	scn_fade = new CFadeInOut();
	protected int	now_map_no = -1;
	protected int	old_map_no = -1;
	protected int	now_sub_map_no = -1;
	protected int	old_sub_map_no = -1;

	public CScene()
	{
		for (int i = 0; i < chara.Length; i++)		{ chara[i] = new CSceneCharacter(); chara_map_light[i] = -1; }
		for (int i = 0; i < map.Length; i++)		{ map[i] = new CSceneMap(); }
		for (int i = 0; i < camera.Length; i++)		{ camera[i] = new CSceneCamera(); }
		for (int i = 0; i < sky.Length; i++)		{ sky[i] = new CSceneSky(); }
		for (int i = 0; i < message.Length; i++)	{ message[i] = new CSceneMessage(); }
		for (int i = 0; i < stack.Length; i++)		{ stack[i] = new mgCStack(); }
		DefaultShadowY();
	}

	//==================================================================
	//	スロット
	//==================================================================

	/// <summary>
	/// The slot of kind id number no, or null when out of range.
	/// </summary>
	protected CSceneData GetData(SCNID id, int no)
	{
		switch (id) {
		case SCNID.CHARA:
			return (0 <= no && no < chara.Length) ? chara[no] : null;
		case SCNID.MAP:
			return (0 <= no && no < map.Length) ? map[no] : null;
		}
		return null;
	}

	public bool IsActive(SCNID id, int no)
	{
		CSceneData d = GetData(id, no);
		return d != null && d.IsActive();
	}

	public void SetActive(SCNID id, int no)
	{
		CSceneData d = GetData(id, no);
		if (d != null) { d.SetActive(); }
	}

	public void ResetActive(SCNID id, int no)
	{
		CSceneData d = GetData(id, no);
		if (d != null) { d.ResetActive(); }
	}

	public SCN_ST GetStatus(SCNID id, int no)
	{
		CSceneData d = GetData(id, no);
		return d != null ? d.GetStatus() : SCN_ST.NONE;
	}

	public void SetStatus(SCNID id, int no, SCN_ST st)
	{
		CSceneData d = GetData(id, no);
		if (d != null) { d.SetStatus(st); }
	}

	public void ResetStatus(SCNID id, int no, SCN_ST st)
	{
		CSceneData d = GetData(id, no);
		if (d != null) { d.ResetStatus(st); }
	}

	public void SetType(SCNID id, int no, SCN_TYPE type)
	{
		CSceneData d = GetData(id, no);
		if (d != null) { d.SetType(type); }
	}

	public SCN_TYPE GetType(SCNID id, int no)
	{
		CSceneData d = GetData(id, no);
		return d != null ? d.GetType() : SCN_TYPE.NONE;
	}

	public void SetLayer(SCNID id, int no, int layer)
	{
		if (id == SCNID.CHARA && 0 <= no && no < chara_layer.Length) {
			chara_layer[no] = layer;
		}
	}

	public int GetLayer(int no)
	{
		return (0 <= no && no < chara_layer.Length) ? chara_layer[no] : 0;
	}

	//==================================================================
	//	キャラクタ
	//==================================================================

	public CCharacter2 GetCharacter(int no)
	{
		if (no < 0 || chara.Length <= no) {
			return null;
		}
		return chara[no].GetChara();
	}

	/// <summary>
	/// Puts chr into slot no under name; the slot is assigned but not loaded or active yet.
	/// </summary>
	protected scnRetCode AssignCharaData(int no, CCharacter2 chr, string name)
	{
		if (no < 0 || chara.Length <= no) {
			return scnRetCode.ERROR;
		}
		return chara[no].AssignData(chr, name ?? string.Empty);
	}

	public void DeleteChara(int no)
	{
		if (no < 0 || chara.Length <= no) {
			return;
		}
		chara[no].InitSceneData();
		chara_light[no] = null;
		chara_map_light[no] = -1;
		chara_layer[no] = 0;
	}

	public int GetControlCharaID()
	{
		return control_chara_id;
	}

	public void SetControlCharaID(int no)
	{
		control_chara_id = no;
	}

	public CCharacter2 GetControlChara()
	{
		return GetCharacter(control_chara_id);
	}

	public int GetCtrlCharaMode()
	{
		return ctrl_chara_mode;
	}

	public void SetCtrlCharaMode(int mode)
	{
		ctrl_chara_mode = mode;
	}

	//==================================================================
	//	ライティング
	//==================================================================

	public void AssignCharaLighting(int no, mgLightInfo info, bool assign)
	{
		if (no < 0 || chara.Length <= no) {
			return;
		}
		chara_light[no] = assign ? info : null;
		if (assign && info != null) {
			chara[no].SetStatus(SCN_ST.CHR_LIGHT_ASSIGN);
		} else {
			chara[no].ResetStatus(SCN_ST.CHR_LIGHT_ASSIGN);
		}
	}

	public mgLightInfo GetCharaLighting(int no)
	{
		if (no < 0 || chara.Length <= no) {
			return null;
		}
		return chara_light[no];
	}

	/// <summary>
	/// Which light of the map (attribute light number) lights character no; -1 is the map's
	/// default. bInt true switches at once, otherwise the character blends to it.
	/// </summary>
	public void SetMapCharaLighting(int no, int light_no, bool bInt)
	{
		if (no < 0 || chara.Length <= no) {
			return;
		}
		chara_map_light[no] = light_no;
	}

	public int GetMapCharaLighting(int no)
	{
		return (0 <= no && no < chara.Length) ? chara_map_light[no] : -1;
	}

	/// <summary>
	/// Turns the current lights (light, amb) into character lights by the dimmed-ambient rule of
	/// xscene; limit picks the ambient floor.
	/// </summary>
	public void GetCharaLightingDq(ref DirLight[] light, ref Color amb, int limit)
	{
		xscene.GetCharaLightingDq(ref light, ref amb, limit);
	}

	//==================================================================
	//	マップ
	//==================================================================

	public CMap GetMainMap()
	{
		return (0 <= main_map_id && main_map_id < map.Length) ? map[main_map_id].GetMap() : null;
	}

	/// <summary>
	/// Writes the active maps into maps (at most max) and returns how many.
	/// </summary>
	public int GetActiveMap(CMap[] maps, int max)
	{
		int n = 0;
		for (int i = 0; i < map.Length && n < max && n < maps.Length; i++) {
			if (map[i].IsActive() && map[i].GetMap()) {
				maps[n++] = map[i].GetMap();
			}
		}
		return n;
	}

	//==================================================================
	//	カメラ
	//==================================================================

	public CCameraControl GetCamera(CameraID id)
	{
		int no = (int)id;
		if (no < 0 || camera.Length <= no) {
			return null;
		}
		return camera[no].GetCamera();
	}

	public CCameraControl GetActiveCamera()
	{
		return GetCamera(active_camera_id);
	}

	public CameraID GetActiveCameraID()
	{
		return active_camera_id;
	}

	public void SetActiveCamera(CameraID id)
	{
		active_camera_id = id;
	}

	public CCameraControl GetBeforeCamera()
	{
		return GetCamera(before_camera_id);
	}

	public CameraID GetBeforeCameraID()
	{
		return before_camera_id;
	}

	public void SetBeforeCamera(CameraID id)
	{
		before_camera_id = id;
	}

	//==================================================================
	//	スタック
	//==================================================================

	public mgCStack GetStack(int id)
	{
		if (id < 0 || stack.Length <= id) {
			return null;
		}
		return stack[id];
	}

	public void ClearStack(int id)
	{
		mgCStack st = GetStack(id);
		if (st) {
			st.stClear();
		}
	}

	/// <summary>
	/// Frees a stack handed out by GetChildStack; fixed stacks are only cleared.
	/// </summary>
	public void ReleaseStack(int id)
	{
		mgCStack st = GetStack(id);
		if (!st) {
			return;
		}
		st.stClear();
		if (stack_state[id] != xscene.SCN_STACK_FIX) {
			stack_state[id] = xscene.SCN_STACK_EMPTY;
			stack_name[id] = null;
		}
	}

	public mgCStack GetReadMemory()
	{
		return read_memory;
	}

	//==================================================================
	//	描画
	//==================================================================

	public void DefaultShadowY()
	{
		draw_shadow_y = 0.05f;
	}

	public float GetDrawShadowY()
	{
		return draw_shadow_y;
	}

	public void SetDrawShadowY(float y)
	{
		draw_shadow_y = y;
	}

	/// <summary>
	/// Draw attribute bits of the whole scene (bit no on/off).
	/// </summary>
	public void SetSceneDrawAttr(int bit, bool on)
	{
		if (on) {
			scene_draw_attr |= bit;
		} else {
			scene_draw_attr &= ~bit;
		}
	}

	public bool CheckSceneDrawAttr(int bit)
	{
		return (scene_draw_attr & bit) != 0;
	}

	//==================================================================
	//	サウンド予約
	//==================================================================

	public void PresetSoundBgmNoID(int id)
	{
		preset_bgm_no = id;
	}

	public void PresetSoundSetID(int id)
	{
		preset_sound_set = id;
	}

	//==================================================================
	//	フェード・マップ番号（イベントから呼ばれる分）
	//==================================================================

	public void FadeInit()
	{
		fade_alpha = fade_target = 0f;
		fade_speed = 0f;
		fade_color = Color.black;
	}

	/// <summary>From the fade colour to the picture in frame frames.</summary>
	public void FadeIn(int frame, float r = 0f, float g = 0f, float b = 0f)
	{
		fade_target = 0f;
		fade_speed = (frame <= 0) ? 1f : 1f / frame;
		if (frame <= 0) { fade_alpha = 0f; }
	}

	/// <summary>From the picture to colour (r,g,b) in frame frames; reset starts from clear.</summary>
	public void FadeOut(int frame, float r = 0f, float g = 0f, float b = 0f, bool reset = false)
	{
		fade_color = new Color(r, g, b, 1f);
		if (reset) { fade_alpha = 0f; }
		fade_target = 1f;
		fade_speed = (frame <= 0) ? 1f : 1f / frame;
		if (frame <= 0) { fade_alpha = 1f; }
	}

	/// <summary>Advances the fade (and a cross-fade) one frame; true when it has arrived.</summary>
	public bool FadeStep()
	{
		scn_fade.FadeStep();
		scn_fade.Draw();
		fade_alpha = Mathf.MoveTowards(fade_alpha, fade_target, fade_speed);
		return fade_alpha == fade_target;
	}

	/// <summary>
	/// True when the fade has arrived where it was going.
	/// </summary>
	public bool FadeCheck()
	{
		return fade_alpha == fade_target;
	}

	/// <summary>
	/// Nonzero when the fade has ended: mode 1 only a fade-out (screen covered), other modes a fade
	/// in either direction.
	/// </summary>
	public int FadeCheck(int mode)
	{
		if (fade_alpha != fade_target) {
			return 0;
		}
		if (mode == 1 && fade_alpha < 1f) {
			return 0;
		}
		return 1;
	}

	public float GetFadeAlpha()	{ return fade_alpha; }

	public void FadeDraw()
	{
		FadeStep();
	}

	public void MotionBlur(int value)
	{
		motion_blur = value;
		scn_fade.MotionBlur(value);
	}

	public void CopyChara(int dst, int src, mgCStack stack)
	{
		CCharacter2 s = GetCharacter(src);
		if (!s) { return; }
		AssignCharaData(dst, s, chara[src].GetName());
		chara[dst].SetStatus(chara[src].GetStatus() & SCN_ST.LOAD);
	}

	public int GetNowMapNo()			{ return now_map_no; }
	public int GetOldMapNo()			{ return old_map_no; }
	public int GetNowSubMapNo()			{ return now_sub_map_no; }
	public int GetOldSubMapNo()			{ return old_sub_map_no; }

	public void SetNowSubMapNo(int no)
	{
		if (no != now_sub_map_no) {
			old_sub_map_no = now_sub_map_no;
		}
		now_sub_map_no = no;
	}

	public void SetNowMapNo(int no)
	{
		if (no != now_map_no) {
			old_map_no = now_map_no;
		}
		now_map_no = no;
	}

}
