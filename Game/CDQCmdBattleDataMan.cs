/// <summary>
/// Keeps the per-battle state: a turn counter capped at 10000, which team is being called and which
/// was called, a flag per team (0 and 1) marking that it has been called, and a 4x4 grid of
/// integers read and written by character index. NowCallingTeam and CancelCallTeam set or clear the
/// pending call together with now_monsteam_reserve. Initialize resets both call ids to -1, clears
/// both team flags and zeroes the grid, but leaves the turn counter and now_monsteam_called
/// unchanged.
/// </summary>
public class CDQCmdBattleDataMan : CppClass
{
	private int m_battle_trun_num;

	private int btl_team_now_call;

	public bool now_monsteam_reserve;

	public bool now_monsteam_called;

	private int now_monsteam_called_id;

	private int[,] btl_magic_pos_data = new int[4, 4];

	private bool[] btl_team_call = new bool[2];

	public int CountTurn()
	{
		this.m_battle_trun_num++;
		// Clamp after incrementing, so at 10000 the next call computes 10001 and stores 10000
		// again.
		if (10000 < this.m_battle_trun_num)
		{
			this.m_battle_trun_num = 10000;
		}
		return this.m_battle_trun_num;
	}

	public int GetNowTurn()
	{
		return this.m_battle_trun_num;
	}

	public void CallTeam(int id)
	{
		// Only ids 0 and 1 set a flag, but any id is still recorded as the called id.
		if (id == 0 || id == 1)
		{
			this.btl_team_call[id] = true;
		}
		this.now_monsteam_called_id = id;
	}

	public bool CheckCalledTeam(int id)
	{
		// An id outside 0..1 throws IndexOutOfRangeException.
		return this.btl_team_call[id];
	}

	public int NowCallTeam()
	{
		return this.btl_team_now_call;
	}

	public void CancelCallTeam()
	{
		this.btl_team_now_call = -1;
		this.now_monsteam_reserve = false;
	}

	public void NowCallingTeam(int id)
	{
		this.btl_team_now_call = id;
		this.now_monsteam_reserve = true;
	}

	public bool IsNowTeamCalled()
	{
		return this.now_monsteam_called;
	}

	public int IsNowTeamCallingID()
	{
		return this.now_monsteam_called_id;
	}

	public void CancelNowTeamCallingID()
	{
		this.now_monsteam_called_id = -1;
	}

	public void InitBattleMagicPodData()
	{
		for (int i = 0; i < 4; i++)
		{
			this.btl_magic_pos_data[i, 0] = 0;
			this.btl_magic_pos_data[i, 1] = 0;
			this.btl_magic_pos_data[i, 2] = 0;
			this.btl_magic_pos_data[i, 3] = 0;
		}
	}

	public void SetBatteMagicPosData(int char_id, int id, int val)
	{
		// Both char_id and id must be 0..3.
		this.btl_magic_pos_data[char_id, id] = val;
	}

	public int GetBatteMagicPosData(int char_id, int id)
	{
		return this.btl_magic_pos_data[char_id, id];
	}

	public void Initialize()
	{
		this.btl_team_now_call = -1;
		this.now_monsteam_called_id = -1;
		this.btl_team_call[0] = false;
		this.btl_team_call[1] = false;
		this.InitBattleMagicPodData();
	}

	public CDQCmdBattleDataMan()
	{
	}
}
