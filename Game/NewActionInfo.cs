/*
 * Supports per-action battle calculation. ActCalcInfo holds the actor, target, extra info and
 * random source for one calculation, and its mode swaps roles: in counter mode the target acts
 * against the actor using a separate extra block, and in self mode the actor is also the target.
 * NEW_ACTION_INFO pairs a CActionData with an ActCalcInfo. ActionEtcResult gathers side results of
 * an action, such as used and gained items, gold and tension, in fixed-size slot arrays that
 * Initialize resets. btl_actana holds debug print helpers.
 */
using System;

public static class btl_actana
{
	public static void TEST_PRINTF(string str)
	{
		global::btl_rslt.brsPrintfCheck(str);
	}

	public static void PRINT_DAMAGE(float old_,float new_ ,string str_)
	{
		if(old_!=new_){
			// Prints only when the value changed, with the ratio new/old; for example old 10 and
			// new 15 print "str = 15 (1.5)", and an old value of 0 prints a ratio of 1.
			TEST_PRINTF(string.Format("{0} = {1} ({2})",str_,new_,(old_!=0)?((float)(new_)/(old_)):(1.0f)));
		}
	}
}


[Serializable]
public class CounterActionInfo
{
	public ACTION_LIST_E act_id;
	public bool reflect;
	public int dmg_pts;
	public int mpdmg_pts;
	public int mpheal_pts;
	public bool dmg_reflect;
	public CounterActionInfo()
	{
		act_id=ACTION_LIST_E.NONE;
		dmg_pts=0;
		mpdmg_pts=0;
		reflect=false;
		mpheal_pts=0;
		dmg_reflect=false;
	}
}

public class ActCalcInfo
{
	private MODE m_mode;
	public ActCalcInfo()
	{
		p_actor=null;
		p_target=null;
		p_extra=null;
		p_gen_rnd=null;
		m_mode=MODE.NORMAL;
	}
	private BTL_TARGET_INFO p_actor;
	private BTL_TARGET_INFO p_target;
	private BTL_EXTRA_INFO p_extra;
	private bcalcRand p_gen_rnd;
	/// <summary>
	/// Used instead of p_extra while in counter mode, and rebuilt by CreateCounterInfo each time
	/// counter mode is turned on.
	/// </summary>
	private BTL_EXTRA_INFO cnt_extra=new BTL_EXTRA_INFO();
	private CounterActionInfo cnt_info=new CounterActionInfo();

	private void SetActor(BTL_TARGET_INFO a){p_actor=a;}
	private void SetTarget(BTL_TARGET_INFO t){p_target=t;}
	private void SetExtra(BTL_EXTRA_INFO e){p_extra=e;}

	public BTL_TARGET_INFO GetActor(){
		// In self mode this still returns p_actor, so the actor and the target are the same unit.
		if(m_mode==MODE.COUNTER)return p_target;	// カウンター時は入れ替わる
		return p_actor;
	}

	public BTL_TARGET_INFO GetTarget(){ 
		if(m_mode==MODE.COUNTER || m_mode==MODE.SELF)return p_actor;	// カウンター時か自分対象時は入れ替わる
		return p_target;
	}

	public BTL_EXTRA_INFO GetExtra(){
		if(m_mode==MODE.COUNTER)return cnt_extra;
		return p_extra;
	}

	// カウンター時でもベースのExtraを返す
	public BTL_EXTRA_INFO GetBaseExtra(){
		return p_extra;
	}

	public CounterActionInfo GetCounterInfo(){ return cnt_info;}
	

	public bcalcRand GetGenRnd(){ return p_gen_rnd; }

	/// <summary>
	/// Turning counter mode off only goes back to NORMAL from COUNTER; SELF mode is left as it is.
	/// </summary>
	public void SetCounterMode(bool flag)
	{
		if(flag){
			m_mode=MODE.COUNTER;
			cnt_extra.CreateCounterInfo();
		}
		else{
			if(m_mode==MODE.COUNTER) m_mode=MODE.NORMAL;
		}
	}

	public void SelfMode()
	{
		m_mode=MODE.SELF;
	}
	public void NormalMode()
	{
		m_mode=MODE.NORMAL;
	}

	public void SetInfo( BTL_TARGET_INFO a, BTL_TARGET_INFO t, BTL_EXTRA_INFO e )
	{
		SetActor(a);
		SetTarget(t);
		SetExtra(e);
	}

	public void SetGenRnd(bcalcRand r){ p_gen_rnd=r; }

	public bool IsNull()
	{	
		// True when any one of the four references converts to false, so SetInfo and SetGenRnd
		// must both be called before the getters can be used.
		if(!(bool)p_actor || !(bool)p_target || !(bool)p_extra || !(bool)p_gen_rnd )
		{
			return true;
		}
		return false;
	}

	enum MODE
	{
		NORMAL,		// 通常
		COUNTER,	// カウンター処理中
		SELF		// 自分を対象に実行中
	}
}

public class NEW_ACTION_INFO:CppClass
{
	protected ActCalcInfo calc_info;
	protected CActionData act_dat;
	public int call;
	public brsACTION_TYPE act_type;

	public NEW_ACTION_INFO()
	{
		calc_info=null;
		call=0;
		act_type=brsACTION_TYPE.brsACT_NOT;
		act_dat=null;
	}

	public void SetInfo(CActionData a , ActCalcInfo c )
	{
		calc_info=c;
		act_dat=a;
	}

	public CActionData ActionData()	{return act_dat;}
	public ActCalcInfo CalcInfo(){  return calc_info;}
}


public class ActionEtcResult
{
	public const int USE_ITEM_MAX=32;
	public const int GET_ITEM_MAX=16;

	public struct USE_ITEM
	{
		public int id;
		public int who;	// 誰が使用したか
		public int pos;

		public void Clear()
		{
			id=-1;
			who=0;
			pos=0;
		}
	}

	public struct GET_ITEM
	{
		public int id;
		public int target_unit_id;
		public void Clear()
		{
			id=-1;
			target_unit_id=-1;
		}
	}

	public float m_AddTensionChild;
	public int m_AddTensionMother;
	public int m_HittedTameLevel;
	public bool m_SuperHighTension;
	/// <summary>
	/// The array sizes match USE_ITEM_MAX and GET_ITEM_MAX; m_UseItemNum and m_GetItemNum count the
	/// filled slots from index 0.
	/// </summary>
	public USE_ITEM[] m_UseItem=new USE_ITEM[32];
	public int m_EffectiveAction;
	public bool m_ActionFlag;
	public BTL_CHECK_ACTSTS m_ActorStatus;
	public BTL_END_STAT m_ActorEndState;
	public THREATEN m_OdokasuReaction;
	public int m_UseItemNum;
	public GET_ITEM[] m_GetItem=new GET_ITEM[16];
	public int m_GetItemNum;
	public int m_GetGold;
	public bool m_CallTeamSuccess;
	public dq_dat_def.RESERVED_RESULT_E m_reserved_result;
	public int m_TeamTechNum;
	public int m_TeamTechCnt;

	public ActionEtcResult()
	{
		Initialize();
	}

	public  void UseItem(int id,int who,int pos)
	{
		// Once 32 items are recorded, further uses are logged and dropped.
		if(this.m_UseItemNum>=USE_ITEM_MAX)
		{
			BattleDebug.Log("これ以上消費アイテムを登録できません");
			return;
		}
		m_UseItem[m_UseItemNum].id=id;
		m_UseItem[m_UseItemNum].who=who;
		m_UseItem[m_UseItemNum].pos=pos;
		this.m_UseItemNum++;
	}

	public void GetItem(int item_no, int t_uid )
	{
		if(this.m_GetItemNum>=GET_ITEM_MAX)
		{
			BattleDebug.Log("これ以上入手アイテムを登録できません");
			return;
		}
		// The capacity check comes first, so a full list logs a message even for an item number of
		// 0 or below, which is otherwise ignored without a log.
		if(item_no<=0) return;
		m_GetItem[m_GetItemNum].id=item_no;
		m_GetItem[m_GetItemNum].target_unit_id=t_uid;
		this.m_GetItemNum++;
	}

	public void GetGold(int gold)
	{
		// Gold is added up across calls until Initialize sets it back to 0.
		this.m_GetGold+=gold;
	}

	public void Initialize()
	{
		m_AddTensionChild=0f;
		m_AddTensionMother=0;
		m_HittedTameLevel=0;
		m_SuperHighTension=false;
		m_EffectiveAction=0;
		m_UseItemNum=0;
		m_ActionFlag=false;
		m_OdokasuReaction=THREATEN.NONE;
		m_CallTeamSuccess=false;
		m_GetItemNum=0;
		m_GetGold=0;
		m_reserved_result=dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_UNKNOWN;
		m_TeamTechNum=0;
		m_TeamTechCnt=0;
		m_ActorStatus=BTL_CHECK_ACTSTS.OK;
		m_ActorEndState=BTL_END_STAT.NONE;
		int i;
		// Every slot is cleared, not only the used ones, so unused entries read id -1 after a
		// reset.
		for(i=0;i<m_GetItem.Length;i++)
		{
			m_GetItem[i].Clear();
		}
		for(i=0;i<m_UseItem.Length;i++)
		{
			m_UseItem[i].Clear();
		}
	}
}
