/// <summary>
/// Holds per-character AI info and scored candidate actions, keeping up to ten candidates ordered
/// by descending score. DQ_AI_THINK_PARAM records one candidate with its target, item ids and
/// score. Its comparison operators look only at score, and DQ_AI_THINK_LIST.InsertThinkList uses
/// them to find each candidate's slot. AI_CHAR_INFO is a plain record that Init resets to empty
/// values.
/// </summary>
public class AI_CHAR_INFO
{
	public ACTION_CHAR_LIST pCharList;

	public BTL_CHARA_INFO pCharInfo;

	public int scene_id;

	public int same_group_num;

	public bool can_action;

	public AI_CHAR_INFO()
	{
	}

	public void Init()
	{
		this.pCharList = null;
		this.pCharInfo = null;
		this.scene_id = 0;
		this.same_group_num = 0;
		this.can_action = false;
	}
}

public class DQ_AI_THINK_PARAM
{
	public ACTION_LIST_E action_id;

	public GROUP_ID target_group_id;

	public int target_group_list_id;

	public int scene_id;

	public ACTION_CHAR_LIST pTarCharInfo;

	public int select_priority;

	public int dmg;

	public int use_item_id;

	public int use_have_item_id;

	/// <summary>
	/// This is the only field the comparison operators read, and higher scores sort toward index 0
	/// in DQ_AI_THINK_LIST.
	/// </summary>
	public float score;

	public bool fail_second_check;

	public bool heal_dying_chara;

	public DQ_AI_THINK_PARAM()
	{
		this.Init();
	}

	public void Init()
	{
		this.action_id = ACTION_LIST_E.NONE;
		this.target_group_id = GROUP_ID.HEROES;
		this.target_group_list_id = 0;
		this.scene_id = -1;
		this.pTarCharInfo = null;
		this.select_priority = 0;
		this.dmg = 0;
		this.use_item_id = 0;
		this.use_have_item_id = 0;
		this.score = 0f;
		this.fail_second_check = false;
		this.heal_dying_chara = false;
	}

	/// <summary>
	/// Because only score is compared, two candidates with equal scores make both &lt;= and &gt;=
	/// true.
	/// </summary>
	public static bool operator >(DQ_AI_THINK_PARAM t1, DQ_AI_THINK_PARAM t2)
	{
		return t1.score > t2.score;
	}

	public static bool operator >=(DQ_AI_THINK_PARAM t1, DQ_AI_THINK_PARAM t2)
	{
		return t1.score >= t2.score;
	}

	public static bool operator <(DQ_AI_THINK_PARAM t1, DQ_AI_THINK_PARAM t2)
	{
		return t1.score < t2.score;
	}

	public static bool operator <=(DQ_AI_THINK_PARAM t1, DQ_AI_THINK_PARAM t2)
	{
		return t1.score <= t2.score;
	}
}

public class DQ_AI_THINK_LIST
{
	public const int THINK_RESULT_MAX = 0xA;

	public int think_list_num;

	/// <summary>
	/// Only the first think_list_num entries are live; later slots may hold stale references.
	/// </summary>
	public DQ_AI_THINK_PARAM[] list = new DQ_AI_THINK_PARAM[10];

	public DQ_AI_THINK_LIST()
	{
	}

	public void Init()
	{
		// Only the count is reset; old references stay in the array until later inserts overwrite
		// them.
		this.think_list_num = 0;
	}

	/// <summary>
	/// Scans from the tail and places the new entry just after the last entry scoring at least as
	/// high, so equal scores keep earlier arrivals first. Example: scores 9, 5, 2 plus a new 5 give
	/// 9, 5, 5, 2. A slot of index 10 would be past the end, so the candidate is dropped. If no
	/// entry scores as high, it goes to index 0.
	/// </summary>
	public void InsertThinkList(DQ_AI_THINK_PARAM pThink)
	{
		for (int i = this.think_list_num - 1; i >= 0; i--)
		{
			if (pThink <= this.list[i])
			{
				if (i == 9)
				{
					return;
				}
				this.InsertThinkList(pThink, i + 1);
				return;
			}
		}
		this.InsertThinkList(pThink, 0);
	}

	public void InsertThinkList(DQ_AI_THINK_PARAM pThink, int order)
	{
		// When the list is full, dropping the count to 9 lets the shift overwrite the lowest
		// entry, so the list stays at ten.
		if (this.think_list_num >= 0xA)
		{
			this.think_list_num = 9;
		}
		UnityEngine.Debug.Assert(order >= 0 && order <= this.think_list_num);
		// Moves entries from order onward one slot right, starting from the end so none is
		// overwritten before it is copied.
		for (int i = this.think_list_num; i > order; i--)
		{
			this.list[i] = this.list[i - 1];
		}
		this.think_list_num++;
		this.list[order] = pThink;
	}
}
