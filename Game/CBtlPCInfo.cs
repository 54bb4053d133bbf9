/*
 * Drives a second battle weapon model for one party member, kept alongside the default weapon
 * already in the scene. SecureWeaponMemory gives the member a private stack, Initialize sets the
 * member and resets state, LoadBGWeapon queues the weapon and motion files, and BuildWeapon later
 * fetches them by name to build the appended model. Only members 1 and 2 with a matching sword
 * type get a weapon. The m_wpn_id pair and the selector m_typ are shared by the per-frame methods,
 * which step, draw, animate or hide whichever model m_typ picks.
 */
using Debug = cpp.Debug;
/// <summary>
/// Per-member state for the alternate battle weapon. m_wpn_id[0] is the default weapon scene id and
/// m_wpn_id[1] is the appended model.
/// </summary>
public class CBtlPCInfo {
	/// <summary>
	/// Party slot; it picks the weapon branch in LoadBGWeapon and BuildWeapon and offsets the ids
	/// removed in Exit.
	/// </summary>
	private int m_chr_id;

	private int m_coffin;

	/// <summary>
	/// Index into m_wpn_id, set by ChangeWeapon and reset to 0 by Initialize; drawing and motion
	/// calls act only when it is 1.
	/// </summary>
	private int m_typ;

	private bool m_draw_weapon;
 
	private bool m_del_skin;

	/// <summary>
	/// Private area that holds the appended model and its motion; BuildWeapon clears it on every
	/// build, so only one model lives here at a time.
	/// </summary>
	private mgCStack m_stack = new mgCStack();

	/// <summary>
	/// A value of -1 in either slot means that model is not built.
	/// </summary>
	private int[] m_wpn_id = new int[2];

	public mgCStack b_stack = new mgCStack();

	public CBtlPCInfo() {
	}

	public void SetCoffinState(int hp) {
		this.m_coffin = hp;
	}

	public int GetCoffinState() {
		return this.m_coffin;
	}

	public void SecureWeaponMemory(mgCStack stack) {
		// Takes 9216 bytes from the shared stack; InitBtlPCInfo sizes that stack for exactly two
		// such areas, one for each of members 1 and 2.
		this.m_stack.SetBuffer(stack.Alloc(9216), 9216);
		this.m_stack.Clear();
	}

	public void WeaponMemoryClear() {
		Debug.AssertMsg(false, "未使用との予測が外れた！？", new object[0]);
	}

	/// <summary>
	/// Queues background loads of the weapon and motion files onto read_stack. This must run before
	/// BuildWeapon, which looks both files up by name.
	/// </summary>
	public bool LoadBGWeapon(mgCStack read_stack) {
		// Holds the equip number first and is then reused for each loaded file's size.
		int num;
		string fileName = string.Empty;
		string motion_name = string.Empty;
		switch (this.m_chr_id) {
		case 1:
			// A mismatched sword type queues nothing, and BuildWeapon rejects the same state, so
			// the two methods stay in step.
			if (dq_main.SaveData.UserData.CheckSwordType(this.m_chr_id) != 5) {
				return false;
			}
			num = dq_main.SaveData.UserData.GetNowEquipNo(this.m_chr_id, 0);
			dq_mainchara.GetBtlWeaponFileName(out fileName, this.m_chr_id, num, 0, true);
			motion_name = "chara/c002_ext5_tama.chr";
			break;
		case 2:
			if (dq_main.SaveData.UserData.CheckSwordType(this.m_chr_id) != 11) {
				return false;
			}
			num = dq_main.SaveData.UserData.GetNowEquipNo(this.m_chr_id, 0);
			dq_mainchara.GetBtlWeaponFileName(out fileName, this.m_chr_id, num, 0, true);
			motion_name = "chara/c004_ext1_c4w001b2.chr";
			break;
		default:
			return false;
		}
		// Each file is loaded at the current top of read_stack, and the stack is then advanced
		// past it, so the motion file lands after the weapon file rather than over it.
		FileBytePtr buf = (FileBytePtr)read_stack.GetAddress();
		file.LoadFileBG(fileName, ref buf, out num);
		// Each load reserves num >> 4, plus one, then aligns to 64; the size appears to be in
		// 16-byte units, e.g. 320 gives 21.
		read_stack.Alloc((num >> 4) + 1);
		read_stack.Align64();
		FileBytePtr buf2 = (FileBytePtr)read_stack.GetAddress();
		file.LoadFileBG(motion_name, ref buf2, out num);
		read_stack.Alloc((num >> 4) + 1);
		read_stack.Align64();
		return true;
	}

	public bool BuildWeapon(dqCScene scene) {
		if (scene == null) {
			return false;
		}
		CCharacter2 owner = scene.GetCharacter(this.m_chr_id);
		// The previous appended model is removed before the id is cleared, so a rebuild never
		// leaves a stale one behind.
		scene.DeleteChara(this.m_wpn_id[1]);
		if (owner == null) {
			return false;
		}
		// Runs only after the old appended model is deleted, because clearing releases the memory
		// that model used.
		this.m_stack.Clear();
		string fileName = string.Empty;
		string motion_name = string.Empty;
		string frm_name = string.Empty;
		// Both ids drop to -1 here, so an early return below, such as a sword type mismatch,
		// leaves no model referenced.
		int[] wpn_id = this.m_wpn_id;
		int num2;
		this.m_wpn_id[1] = (num2 = -1);
		wpn_id[0] = num2;
		int equip_no;
		switch (this.m_chr_id) {
		case 1:
			if (dq_main.SaveData.UserData.CheckSwordType(this.m_chr_id) != 5) {
				return false;
			}
			equip_no = dq_main.SaveData.UserData.GetNowEquipNo(this.m_chr_id, 0);
			dq_mainchara.GetBtlWeaponFileName(out fileName, this.m_chr_id, equip_no, 0, true);
			// Slot 0 is an existing scene character that is only looked up, never loaded; slot 1
			// is loaded from the file and matches the btl_pcinfo append scene-id constant for this
			// member.
			this.m_wpn_id[0] = 11;
			this.m_wpn_id[1] = 183;
			frm_name = "mu";
			motion_name = "chara/c002_ext5_tama.chr";
			break;
		case 2:
			if (dq_main.SaveData.UserData.CheckSwordType(this.m_chr_id) != 11) {
				return false;
			}
			equip_no = dq_main.SaveData.UserData.GetNowEquipNo(this.m_chr_id, 0);
			dq_mainchara.GetBtlWeaponFileName(out fileName, this.m_chr_id, equip_no, 0, true);
			this.m_wpn_id[0] = 14;
			this.m_wpn_id[1] = 184;
			frm_name = "ze";
			motion_name = "chara/c004_ext1_c4w001b2.chr";
			break;
		default:
			return false;
		}
		BG_READ_INFO readBGFile;
		// Returns false when the background load for this name is not available, for example when
		// LoadBGWeapon was not called first.
		if ((readBGFile = file.GetReadBGFile(fileName)) == null) {
			return false;
		}
		scene.LoadChara(this.m_wpn_id[1], readBGFile.GetFileBytePtr(), mloop._chara_build_cfgname, this.m_stack, false);
		scene.SetType(SCNID.CHARA, this.m_wpn_id[1], SCN_TYPE.CHARA);
		CCharacter2 wpn_chr = scene.GetCharacter(this.m_wpn_id[0]);
		CCharacter2 ext_chr = scene.GetCharacter(this.m_wpn_id[1]);
		if (wpn_chr == null || ext_chr == null) {
			int[] wpn_id2 = this.m_wpn_id;
			int num3;
			this.m_wpn_id[1] = (num3 = -1);
			wpn_id2[0] = num3;
			return false;
		}
		// The weapon models inherit the owner's active state.
		bool is_active = scene.IsActive(SCNID.CHARA, this.m_chr_id);
		// Binds the appended model to the owner's named frame; SetReferance returns false on every
		// path, so its result is ignored.
		btl_pcinfo.SetReferance(owner, frm_name, ext_chr, null);
		if (is_active) {
			scene.SetActive(SCNID.CHARA, this.m_wpn_id[0]);
			scene.SetActive(SCNID.CHARA, this.m_wpn_id[1]);
		}
		// Starts in appended mode, which hides the default weapon.
		this.ChangeWeapon(1);
		// If the motion file is missing, the model stays built and attached, but the method
		// returns false.
		if ((readBGFile = file.GetReadBGFile(motion_name)) == null) {
			return false;
		}
		dq_battle.BuildExtMotion(scene, this.m_stack, this.m_wpn_id[1], readBGFile.GetFileBytePtr(), false, false);
		return true;
	}

	/// <summary>
	/// Returns without storing typ when the scene or the default model is missing. Any value other
	/// than 0 or 1 is stored but changes no draw flag.
	/// </summary>
	public void ChangeWeapon(int typ) {
		dqCScene mainScene = mloop.GetMainScene();
		if (mainScene == null) {
			return;
		}
		CCharacter2 character = mainScene.GetCharacter(this.m_wpn_id[0]);
		if (character == null) {
			return;
		}
		// typ 0 shows the default weapon model; typ 1 hides it.
		int num = this.m_typ = typ;
		switch (num) {
		case 0:
			character.ResetDrawOffFlag(1u);
			break;
		case 1:
			character.SetDrawOffFlag(1u);
			break;
		}
	}

	/// <summary>
	/// typ -1 means the current m_typ; any index outside 0..1 gives null.
	/// </summary>
	public CCharacter2 GetWeaponCharacter(int typ = -1) {
		dqCScene mainScene = mloop.GetMainScene();
		if (mainScene == null) {
			return null;
		}
		if (typ == -1) {
			if (this.m_typ < 0 || this.m_typ >= 2) {
				return null;
			}
			return mainScene.GetCharacter(this.m_wpn_id[this.m_typ]);
		} else {
			if (typ < 0 || typ >= 2) {
				return null;
			}
			return mainScene.GetCharacter(this.m_wpn_id[typ]);
		}
	}

	/// <summary>
	/// Draws the appended model immediately at the given alpha; the default model is not drawn
	/// here.
	/// </summary>
	public void DrawWeapon(float alpha = 1f) {
		if (this.m_typ != 1) {
			return;
		}
		dqCScene mainScene = mloop.GetMainScene();
		mgCDrawManager mgCDrawManager = mglib.mgGetDrawManager();
		if (mainScene == null) {
			return;
		}
		if (mgCDrawManager == null) {
			return;
		}
		CCharacter2 Chr = mainScene.GetCharacter(this.m_wpn_id[this.m_typ]);
		if (Chr == null) {
			return;
		}
		Chr.SetCharaAlpha(alpha);
		Chr.DrawStep(1f);
		Chr.DrawDirect();
	}

	/// <summary>
	/// Unlike DrawWeapon, this advances whichever model m_typ selects, so the default weapon also
	/// steps while m_typ is 0.
	/// </summary>
	public void StepWeapon(float step = 1f) {
		dqCScene mainScene = mloop.GetMainScene();
		mgCDrawManager mgCDrawManager = mglib.mgGetDrawManager();
		if (mainScene == null) {
			return;
		}
		if (mgCDrawManager == null) {
			return;
		}
		// m_typ is used as an index unchecked; it must be 0 or 1.
		CCharacter2 character = mainScene.GetCharacter(this.m_wpn_id[this.m_typ]);
		if (character == null) {
			return;
		}
		character.Step(step);
	}

	/// <summary>
	/// A rate of 0 or less keeps the existing change step; reset_motion clears the old motion
	/// before the new one is set.
	/// </summary>
	public void SetWeaponMotion(string name, MTN type, float rate, bool reset_motion = false) {
		if (this.m_typ != 1) {
			return;
		}
		dqCScene mainScene = mloop.GetMainScene();
		mgCDrawManager mgCDrawManager = mglib.mgGetDrawManager();
		if (mainScene == null) {
			return;
		}
		if (mgCDrawManager == null) {
			return;
		}
		CCharacter2 character = mainScene.GetCharacter(this.m_wpn_id[this.m_typ]);
		if (character == null) {
			return;
		}
		if (reset_motion) {
			character.ResetMotion();
		}
		character.SetMotion(name, type);
		if (rate > 0f) {
			character.SetChangeStep(rate);
		}
	}

	public void SetWeaponMotionRate(float rate) {
		if (this.m_typ != 1) {
			return;
		}
		dqCScene mainScene = mloop.GetMainScene();
		mgCDrawManager mgCDrawManager = mglib.mgGetDrawManager();
		if (mainScene == null) {
			return;
		}
		if (mgCDrawManager == null) {
			return;
		}
		CCharacter2 character = mainScene.GetCharacter(this.m_wpn_id[this.m_typ]);
		if (character == null) {
			return;
		}
		character.SetNowMotionRate(rate);
	}

	/// <summary>
	/// Does nothing unless both models exist, so it has no effect before a successful BuildWeapon.
	/// </summary>
	public void SetWeaponDrawFlag(bool flg) {
		dqCScene mainScene = mloop.GetMainScene();
		if (mainScene == null) {
			return;
		}
		CCharacter2[] array = new CCharacter2[2];
		array[0] = mainScene.GetCharacter(this.m_wpn_id[0]);
		array[1] = mainScene.GetCharacter(this.m_wpn_id[1]);
		if (array[0] == null || array[1] == null) {
			return;
		}
		bool flag = flg;
		if (flag) {
			// Only the weapon for the current type is shown again; hiding affects both.
			if (flag == flg) {
				array[this.m_typ].ResetDrawOffFlag(1u);
			}
		} else {
			array[0].SetDrawOffFlag(1u);
			array[1].SetDrawOffFlag(1u);
		}
	}

	public void ResetWeaponMotion() {
		dqCScene mainScene = mloop.GetMainScene();
		// Unlike the other methods, there is no null check on the scene here.
		CCharacter2 character = mainScene.GetCharacter(this.m_wpn_id[this.m_typ]);
		if (character == null) {
			return;
		}
		character.ResetMotion();
	}

	public void SetWeaponDrawFlag2(bool flg) {
		this.m_draw_weapon = flg;
	}

	public bool GetWeaponDrawFlag2() {
		return this.m_draw_weapon;
	}

	public bool GetDelSkinFlag() {
		return this.m_del_skin;
	}

	public void SetDelSkinFlag(bool flg) {
		this.m_del_skin = flg;
	}

	public void SetWeaponDistClipFlag(int flg) {
		Debug.AssertMsg(false, "未使用との予測が外れた！？", new object[0]);
	}

	/// <summary>
	/// Must run before LoadBGWeapon and BuildWeapon. It leaves m_stack alone, so the area set up by
	/// SecureWeaponMemory remains available.
	/// </summary>
	public void Initialize(int chr_id) {
		this.m_chr_id = chr_id;
		this.m_coffin = 0;
		int num;
		this.m_wpn_id[1] = (num = -1);
		this.m_wpn_id[0] = num;
		this.m_typ = 0;
		this.m_draw_weapon = true;
		this.m_del_skin = false;
	}

	/// <summary>
	/// Deletes the appended model, this member's texture block and this member's blade scene;
	/// m_wpn_id keeps its values.
	/// </summary>
	public void Exit() {
		dqCScene mainScene = mloop.GetMainScene();
		mgCTextureManager mgCTextureManager = mglib.mgGetTextureManager();
		mainScene.DeleteChara(this.m_wpn_id[1]);
		// Texture block and blade scene ids are offset by chr_id: 391 + chr_id and
		// BTL_BLADE_SCENE_ID_TOP + chr_id.
		mgCTextureManager.DeleteBlock(391 + this.m_chr_id);
		mainScene.DeleteChara(185 + this.m_chr_id);
	}
}
