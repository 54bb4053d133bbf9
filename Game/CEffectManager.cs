/*
 * Sequences a group of effect controllers that share one pool of CEffect objects; both arrays come
 * from outside through EntryEffCtrls. Run arms the sequence, and Ctrl launches controllers one
 * after another using per-slot wait frames. Step lets every used controller drive the pool, then
 * steps each effect once.
 */
using UnityEngine;

public class CEffectManager
{
	private const int CEM_EFFCTL_MAX = 8;

	private CEffect[] m_eff;

	private int m_eff_num;

	private CEffectCtrl[] m_effc;

	private int m_effc_num;

	private bool m_used;

	private int m_run_no;

	private bool m_run_flag;

	private int m_run_cnt;

	private int m_next_run_no;

	private string m_img_name;

	private int[] m_waitfrm = new int[8];

	private string[] m_eff_name = new string[8];

	private string name;

	public CEffectManager()
	{
		// The arrays are cleared first so that Initialize's controller loop sees a count of zero.
		this.EntryEffCtrls(null, 0, null, 0);
		this.Initialize();
		this.name = string.Empty;
	}

	public void Initialize()
	{
		this.m_used = false;
		this.m_run_no = -1;
		this.m_run_flag = false;
		this.m_run_cnt = 0;
		this.m_next_run_no = 0;
		for (int i = 0; i < 8; i++)
		{
			this.m_waitfrm[i] = 0;
			Conversion.strcpy(out this.m_eff_name[i], string.Empty);
		}
		for (int i = 0; i < this.m_effc_num; i++)
		{
			this.m_effc[i].Initialize();
		}
		Conversion.strcpy(out this.m_img_name, string.Empty);
	}

	public void EntryEffCtrls(CEffect[] eff = null, int eff_num = 0, CEffectCtrl[] effc = null, int effc_num = 0)
	{
		this.m_eff = eff;
		this.m_eff_num = eff_num;
		this.m_effc = effc;
		this.m_effc_num = effc_num;
	}

	public void SetEffectNums(int eff_num, int effc_num)
	{
		this.m_eff_num = eff_num;
		this.m_effc_num = effc_num;
	}

	public void SetName(string n)
	{
		this.name = n;
	}

	public string GetName()
	{
		return this.name;
	}

	public void Run()
	{
		if (this.m_effc == null || this.m_eff == null)
		{
			return;
		}
		this.m_run_flag = true;
		this.m_run_cnt = 0;
		this.m_next_run_no = 0;
	}

	public void Ctrl()
	{
		if (!this.m_run_flag || this.m_effc == null)
		{
			return;
		}
		// Initialize sets m_run_no to -1, which selects the staggered launch; any other value runs
		// only that controller, once.
		if (this.m_run_no == -1)
		{
			// The cap keeps the counter from overflowing while it waits.
			if (this.m_run_cnt < 2147483647)
			{
				this.m_run_cnt++;
			}
			// Controller k starts once the counter exceeds m_waitfrm[k]. With waits 0 and 3, slot
			// 0 starts on the first Ctrl call and slot 1 four calls later.
			if (this.m_next_run_no < this.m_effc_num && this.m_waitfrm[this.m_next_run_no] < this.m_run_cnt)
			{
				if (this.m_effc[this.m_next_run_no].GetUsed())
				{
					this.m_effc[this.m_next_run_no].Run();
				}
				this.m_next_run_no++;
				this.m_run_cnt = 0;
			}
		}
		else if (this.m_next_run_no == 0)
		{
			if (this.m_effc[this.m_run_no].GetUsed())
			{
				this.m_effc[this.m_run_no].Run();
			}
			this.m_next_run_no = 1;
		}
	}

	public void Step(int step = 1)
	{
		if (this.m_effc == null || this.m_eff == null)
		{
			return;
		}
		// Controllers run before effects, and each one is given the whole pool.
		for (int i = 0; i < this.m_effc_num; i++)
		{
			if (this.m_effc[i].GetUsed())
			{
				this.m_effc[i].Ctrl(this.m_eff, this.m_eff_num);
			}
		}
		for (int i = 0; i < this.m_eff_num; i++)
		{
			this.m_eff[i].Step(1);
		}
	}

	/// <summary>
	/// Returns 0 after storing effc in the first slot whose current controller is unused, and 1
	/// when there is no array or no free slot. Slots must already hold controllers, since each is
	/// asked GetUsed.
	/// </summary>
	public int EnterEffectCtrl(CEffectCtrl effc, string name)
	{
		if (this.m_effc == null)
		{
			return 1;
		}
		for (int i = 0; i < this.m_effc_num; i++)
		{
			if (!this.m_effc[i].GetUsed())
			{
				this.m_effc[i] = effc;
				Conversion.strcpy(out this.m_eff_name[i], name);
				this.m_effc[i].SetUsed(true);
				return 0;
			}
		}
		return 1;
	}

	public void SetWaitFrame(int no, int num)
	{
		this.m_waitfrm[no] = num;
	}

	public void SetImgName(string name)
	{
		Conversion.strcpy(out this.m_img_name, name);
	}
}
