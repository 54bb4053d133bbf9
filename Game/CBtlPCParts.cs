/*
 * Wraps one extra battle character model whose memory comes from a private stack. Initialize gives
 * the stack its buffer and must run before Create. Create clears the stack, builds the character
 * from it through the shared load settings and resets its transform. The per-frame Step and Draw
 * calls and the motion, alpha and visibility setters forward to the character, and do nothing
 * until Create has succeeded. Delete frees the character's images and the character, then empties
 * the stack.
 */
using Debug = cpp.Debug;
using UnityEngine;

public class CBtlPCParts {
	protected int m_chr_id;

	protected CCharacter2 m_chara;

	protected float mStepRate;

	/// <summary>
	/// Holds the character object and its model and motion data; Create and Delete clear it, which
	/// releases everything allocated there at once.
	/// </summary>
	protected mgCStack m_stack = new mgCStack();

	public CBtlPCParts() {
	}

	public CCharacter2 GetCharacter() {
		return this.m_chara;
	}

	public void Create(FileBytePtr data, mgCTexture OutlineWork) {
		if (!data) {
			return;
		}
		this.m_stack.Clear();
		this.m_chara = mg_memory.mgNEW<CCharacter2>(this.m_stack);
		if (!this.m_chara) {
			return;
		}
		btl_cmn.sLoadInfo.Init();
		// btl_cmn.sLoadInfo is shared state: Init resets it, and each field LoadChrFile reads is
		// filled here, after the character object exists.
		btl_cmn.sLoadInfo.pack = data;
		btl_cmn.sLoadInfo.info = mloop._chara_build_cfgname;
		btl_cmn.sLoadInfo.model_stack = this.m_stack;
		btl_cmn.sLoadInfo.motion_stack = this.m_stack;
		btl_cmn.sLoadInfo.ol_flag = true;
		this.m_chara.Initialize(true);
		this.m_chara.LoadChrFile(btl_cmn.sLoadInfo);
		UnityEngine.Vector3 vector = UnityEngine.Vector3.zero;
		this.m_chara.SetPosition(vector);
		this.m_chara.SetRotation(vector);
		this.m_chara.SetScale(1f, 1f, 1f);
		// Step advances by this rate, which matches the frame rate, while Draw always uses a fixed
		// step of 1.
		this.mStepRate = mloop_sub.GetStepRateByFrameRate();
	}

	public void Delete() {
		if (this.m_chara) {
			this.m_chara.DeleteImage(0);
			this.m_chara.DeleteChara();
		}
		this.m_chara = null;
		this.m_stack.Clear();
	}

	public void SetReferenceBtl(int chara_id, CCharacter2 chara) {
		if (!chara) {
			return;
		}
		if (!this.m_chara) {
			return;
		}
		// Only chara_id 0 attaches this model to the battle character's "C4" frame; any other id
		// leaves it unattached.
		if (chara_id == 0) {
			mgCFrame mgCFrame;
			if (mgCFrame = chara.GetFrame().SearchFrame("C4")) {
				this.m_chara.SetRefFrame(mgCFrame, null);
			}
		}
	}

	public void SetMotionPCParts(string name, MTN type) {
		if (!this.m_chara) {
			return;
		}
		this.m_chara.SetMotion(name, type);
	}

	public void SetCharaAlphaPCParts(float alp) {
		if (!this.m_chara) {
			return;
		}
		this.m_chara.SetCharaAlpha(alp);
	}

	public void SetDistClipFlagPCParts(int flg) {
		Debug.AssertMsg(false, "未使用との予測が外れた！？", new object[0]);
	}

	public void SetDrawOff() {
		if (!this.m_chara) {
			return;
		}
		this.m_chara.SetDrawOffFlag(1u);
	}

	public void ResetDrawOff() {
		if (!this.m_chara) {
			return;
		}
		this.m_chara.ResetDrawOffFlag(1u);
	}

	public void Step() {
		if (this.m_chara) {
			this.m_chara.Step(this.mStepRate);
		}
	}

	public void Draw() {
		if (this.m_chara) {
			this.m_chara.DrawStep(1f);
			this.m_chara.DrawDirect();
		}
	}

	/// <summary>
	/// Must come before Create: it gives the stack its memory and drops any earlier character
	/// reference without deleting that character.
	/// </summary>
	public void Initialize(int chr_id, BytePtr buf, int size) {
		this.m_chr_id = chr_id;
		this.m_chara = null;
		this.m_stack.SetBuffer(buf, size);
	}
}
