/// <summary>
/// Holds the state of a monster-team arrangement screen: a mode and progress counter, fixed-size
/// flag, value and list tables, fourteen message windows, three team-member slots with matching
/// characters and state messages, and camera, light and torch references. Construction only
/// initializes the fade, which is created together with the object. Every other reference field
/// starts null until something outside this class assigns it.
/// </summary>
public class CMONSTEAM_ARRANGE
{
	public CMONSTEAM_ARRANGE()
	{
		// m_Fade must already exist before this runs, since Initialize is called on it directly.
		this.m_Fade.Initialize();
	}

	public void InitChara2()
	{
	}

	public int StepBtlArrange()
	{
		return 0;
	}

	public void _makelist_teamstatus(int team_id)
	{
	}

	public void _makelist_team_status_2(int team_id)
	{
	}

	public int CheckState(int mos_id)
	{
		return 0;
	}

	public void _team_select_init(CDQMes p_mes, CDQMes _ref)
	{
	}

	public int _team_select()
	{
		return 0;
	}

	public int StepBtlLoad()
	{
		return 0;
	}

	public void StepBtlLoadFinish(int off_mes_no = 21)
	{
	}

	public void DecideBtlLoad(int now_rank)
	{
	}

	public int _make_partyall_list()
	{
		return 0;
	}

	public int _select_partyall_list(CDQMes sel_mes, CDQMes sts_mes, int sts_type)
	{
		return 0;
	}

	public void _select_wakareru_make(CDQMes sts_mes, int page, CDQMes refMes)
	{
	}

	public void _makelist_chng_member(int team_id)
	{
	}

	public void _chng_teammate(int mode)
	{
	}

	public void _make_member_chnglist_mes()
	{
	}

	public void _make_teammate_status_inf(CDQMes p_mes, user_monsteam.MONSTER_TEAM_MEMBER_INFO pInf, int mestype, int team_id, int now_param)
	{
	}

	public void _makelist_enable_monster(int type)
	{
	}

	public void _makelist_enable_tech(int type)
	{
	}

	public void _makelist_team_caption(int type)
	{
	}

	public void StepBtlDebugJoinMos()
	{
	}

	public void StepBtlDebugJoinTch()
	{
	}

	public void StepBtlDebugJoinTeam()
	{
	}

	public int StepBtlDebugLoop()
	{
		// Always returns 1.
		return 1;
	}

	public void Team3DViewPre()
	{
	}

	private void _makelist_member()
	{
	}

	private void _prev_progress(int next)
	{
	}

	public int mode;

	public short progress;

	public char all_cancel;

	public int draw_mes;

	public int draw_chara;

	public int mess_base_no;

	public int big_flag;

	public int _rank_flag;

	public int sel_myteam;

	public int[] s_flag = new int[16];

	public int[] value = new int[16];

	public int[] value2 = new int[32];

	/// <summary>
	/// list_table and list_dead_table both have 32 entries, so an index that is valid for one is
	/// valid for the other.
	/// </summary>
	public int[] list_table = new int[32];

	public int[] list_dead_table = new int[32];

	public short list_table128_cnt;

	/// <summary>
	/// Holds up to 128 ids, and list_table128_cnt counts how many are in use.
	/// </summary>
	public short[] list_table128_i = new short[128];

	public int list_table128_page;

	public int key_min;

	public int key_max;

	public int btl_load_team_id;

	public mgCStack team_status_stack;

	/// <summary>
	/// The array starts with 14 null slots. MOST_MES.NUM in mos_team_arange is also 14, so each
	/// MOST_MES value up to DMY can index it.
	/// </summary>
	public CDQMes[] m_mes = new CDQMes[14];

	public user_monsteam.MONSTER_TEAM_MEMBER_INFO[] m_team_table = new user_monsteam.MONSTER_TEAM_MEMBER_INFO[3];

	public int m_team_table_num;

	public CDQMes m_team_name;

	/// <summary>
	/// m_team_table, m_chara and m_chara_statemes each have three entries.
	/// </summary>
	public CCharacter2[] m_chara = new CCharacter2[3];

	public CDQMes[] m_chara_statemes = new CDQMes[3];

	public CDQMes m_team_sel_mes;

	public char m_team_sel_max;

	/// <summary>
	/// Field initializers run before the constructor body, which is why the Initialize call in the
	/// constructor finds an object here.
	/// </summary>
	public CFadeInOut m_Fade = new CFadeInOut();

	public CCamera m_camera;

	public CMenuLight pLightMap;

	public CFireTorch pTorch;
}
