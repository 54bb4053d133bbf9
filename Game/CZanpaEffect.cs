/// <summary>
/// Keeps a pool of eight copies of one character loaded from "sh_zan.chr" and plays them as
/// short-lived instances around a base point. Initialize loads the prototype and copies it into
/// each slot; a cnt of zero or less marks a slot as free. Creat fills at most one free slot per
/// call, and only once delay has run out. Step drifts, widens and counts down the active slots, and
/// Draw places each active slot 20 units above bp plus its offset, fading it out over the last 10
/// units of its count. Exit, also run by the finalizer, deletes every loaded character.
/// </summary>
public class CZanpaEffect
{
	protected float delay = 0f;
	protected UnityEngine.Vector3[] pos = new UnityEngine.Vector3[8];
	protected float[] rot = new float[8];
	protected UnityEngine.Vector3[] scl = new UnityEngine.Vector3[8];
	protected float[] cnt = new float[8];
	protected CCharacter2 origin_chr = new CCharacter2();
	protected CCharacter2[] chr = new CCharacter2[8];
	public CZanpaEffect()
	{
	}
	~CZanpaEffect()
	{
		Exit();
	}
	public void Initialize(FileBytePtr read_buf, mgCStack stack)
	{
		int file_size;
		FileBytePtr file_pack = file.GetPackFile(read_buf, "sh_zan.chr", out file_size);
		if (null != file_pack)
		{
			btl_cmn.sLoadInfo.Init();
			btl_cmn.sLoadInfo.pack = file_pack;
			btl_cmn.sLoadInfo.info = mloop._chara_build_cfgname;
			btl_cmn.sLoadInfo.model_stack = stack;
			btl_cmn.sLoadInfo.motion_stack = stack;
			btl_cmn.sLoadInfo.ol_flag = false;
			this.origin_chr = new CCharacter2();
			this.origin_chr.Initialize(true);
			this.origin_chr.LoadChrFile(btl_cmn.sLoadInfo);
			this.delay = 0f;
			for (int i = 0; i < 8; i++)
			{
				this.chr[i] = new CCharacter2();
				this.chr[i].Initialize(true);
				this.origin_chr.Copy(this.chr[i], stack);
				this.cnt[i] = -1f;
			}
		}
	}
	public void Exit()
	{
		if (this.origin_chr != null)
		{
			this.origin_chr.DeleteChara();
			this.origin_chr = null;
		}
		for (int i = 0; i < 8; i++)
		{
			if (this.chr[i] != null)
			{
				this.chr[i].DeleteChara();
				this.chr[i] = null;
			}
		}
	}
	public void Creat(float r)
	{
		// At 30 fps this takes 1 off per call, so the 8 set on each spawn gives about eight calls
		// between spawns.
		this.delay -= 30f / global::App.FixedFrameRate;
		if (this.delay > 0f)
		{
			return;
		}
		for (int i = 0; i < 8; i++)
		{
			// Slots from Initialize start at -1, so every one is free until it is first spawned.
			if (this.cnt[i] <= 0f)
			{
				this.pos[i].x = mg_calc.mgRnd() * 10f - 5f;
				this.pos[i].y = 0f;
				this.pos[i].z = mg_calc.mgRnd() * 10f - 5f;
				this.rot[i] = r;
				this.scl[i].x = 2.5f + mg_calc.mgRnd() * 1f;
				this.scl[i].y = 1f;
				this.scl[i].z = 2.5f + mg_calc.mgRnd() * 1f;
				// Step takes 21/FixedFrameRate off per call, which is 0.7 at 30 fps, so a slot
				// lasts about 72 calls.
				this.cnt[i] = 50f;
				this.delay = 8f;
				// The break keeps it to one spawn per call, even when several slots are free.
				break;
			}
		}
	}
	public void Draw(UnityEngine.Vector3 bp)
	{
		UnityEngine.Vector3 p = default(UnityEngine.Vector3);
		for (int i = 0; i < 8; i++)
		{
			CCharacter2 cCharacter = this.chr[i];
			if (cCharacter.IsEnable())
			{
				if (this.cnt[i] <= 0f)
				{
					continue;
				}
				mg_calc.mgAddVector(out p, this.pos[i], bp);
				p.y += 20f;
				cCharacter.SetPosition(p);
				cCharacter.SetRotation(0f, this.rot[i], 0f);
				cCharacter.SetScale(this.scl[i]);
				float charaAlpha;
				// Full opacity down to a count of 10, then linear, so a count of 5 draws at alpha
				// 0.5.
				if (this.cnt[i] > 10f)
				{
					charaAlpha = 1f;
				}
				else
				{
					charaAlpha = this.cnt[i] / 10f;
				}
				cCharacter.SetCharaAlpha(charaAlpha);
				cCharacter.DrawStep(1f);
				cCharacter.DrawDirect();
			}
		}
	}
	public void Step(UnityEngine.Vector3 v)
	{
		// Every active slot drifts against v at a fifth of its length and widens by 0.07 on x and
		// z per call.
		UnityEngine.Vector3 a = v * 0.2f;
		for (int i = 0; i < 8; i++)
		{
			if (this.cnt[i] > 0f)
			{
				this.pos[i] -= a;
				this.scl[i].x += 0.07f;
				this.scl[i].z += 0.07f;
				this.cnt[i] -= 21f / global::App.FixedFrameRate;
			}
		}
	}
}
