/*
 * Picks a battle action for one player-party character that the game controls automatically.
 * SetArgs stores the turn's action-order list and the user parameters, and it must run first,
 * because the other methods walk that list. CalcBestAct2 surveys the battlefield with
 * CalcSituationTurn and then runs ActFlow, which follows a flow graph loaded from the PlayerAI
 * data file. At each node of that graph it lists candidate actions, builds the possible targets,
 * simulates each pairing with the battle action analyzer and scores the result; the highest
 * scoring candidate is kept in best_act. CalcReserveAct is a lighter check that only decides
 * whether a badly hurt character should guard. The survey results and best_act are held in fields,
 * so a call for one character overwrites what the previous call left there.
 */
using System;
using Debug = cpp.Debug;
using static user_param;

///////////////////////////////////////////////////////////////////////////////
public class CPlayerAI2
{
	/// <summary>
	/// Sets the capacity of ai_char_info, of each per-action candidate table built in ActFlow and
	/// of the per-target done flags, so no more than 32 survey entries or targets per action can be
	/// held.
	/// </summary>
	public const int	AI_CHARA_NUM			= 32;			// パーティの上限として

    /*************************************************************************************************/
	/*
	 * 詳細パラメータ
	 */
	/*************************************************************************************************/
	protected user_param.DQ_AI_PARAM					p_ai_param;						// ユーザーパラメータ

	/*************************************************************************************************/
	/*
	 * 行動抽出来用
	 * リストの先頭はプレイヤーパーティのリーダーからの行動がそろう
	 */
	/*************************************************************************************************/
	protected ACTION_CHAR_LIST							m_action_char_list	=	null;		// 先行等を反映した行動を行うキャラの順番
	/// <summary>
	/// The actor's own node in the action-order list, found by SearchActionCharList. It is passed
	/// to every calc-stack evaluation as the acting character, and CalcScoreInternal_TOUCH reads
	/// the attacker's stats through it.
	/// </summary>
	protected ACTION_CHAR_LIST							m_act_char			=	null;		// 先頭を回す
	/// <summary>
	/// The winning candidate. It is re-initialised at the start of each call and then replaced by
	/// reference with an entry from a candidate table whenever a better one is found, so the caller
	/// gets back this shared object rather than a fresh copy.
	/// </summary>
	protected DQ_AI_THINK_PARAM							best_act			=	new DQ_AI_THINK_PARAM();

	/// <summary>
	/// Set in CalcBestAct2 before ActFlow runs. Target filtering, the actor_no lookup and the
	/// simulated action all depend on it.
	/// </summary>
	protected BTL_CHARA_INFO							pActCharInfo;						// 行動パターン生成キャラ
	/// <summary>
	/// Initialised in SetArgs and CalcBestAct2, but this class never fills it; candidates are
	/// collected in local tables inside ActFlow.
	/// </summary>
	protected DQ_AI_THINK_LIST							think_list							= new DQ_AI_THINK_LIST();

	/// <summary>
	/// Count of living player-side entries found by CalcSituationTurn. Because players and enemies
	/// are numbered together in list order, this is also the first slot index checked by the metal
	/// scan.
	/// </summary>
	protected int										party_num;							// パーティの数
	protected int										enemy_num;							// 敵の数
	/// <summary>
	/// party_num + enemy_num after the survey. This is the number of valid entries at the front of
	/// ai_char_info.
	/// </summary>
	protected int										ai_char_num;						// 可変引数
	/// <summary>
	/// The survey index of the acting character. It is set only when that character is found among
	/// the player-side entries, so otherwise it keeps whatever value it had before.
	/// </summary>
	protected int										actor_no;							// 行動者の番地
	/// <summary>
	/// Lowest positive HP in the player party. It starts at 65535 as a sentinel and stays there if
	/// no party member has HP above 0. ActFlow compares single-target heal targets against it.
	/// </summary>
	protected int										min_hp;								// ＨＰが最低の味方
	/// <summary>
	/// Ends up true only when every enemy slot checked by the survey has bit 0x02 set in its
	/// monster series. With no enemies the check loop does not run and the value stays true.
	/// </summary>
	protected bool										is_only_metal;						// 敵４体がメタル
    /// <summary>
    /// Filled by dq_player_ai.ListAction at each action node of the flow. It holds the candidate
    /// action ids and the item numbers that go with each one.
    /// </summary>
    protected user_param.DQ_AI_PARAM					m_nowflow_action_list				= new user_param.DQ_AI_PARAM();

	/// <summary>
	/// Runs the simulated action in GetActionResult. SetArgs connects it to the random source, the
	/// battle character manager and the monster AI.
	/// </summary>
	protected CBtlActionAnalyze							ActAna								= new CBtlActionAnalyze();		// 行動探索者
	/// <summary>
	/// Receives the simulated per-target results. ActFlow reads them between GetStart and GetEnd
	/// and empties them with ClearResult after each candidate.
	/// </summary>
	protected brsCActionResult							ActRslt								= new brsCActionResult();		// 行動解析結果
	protected ActionEtcResult							etc_rslt							= new ActionEtcResult();		// フレーム、アクションタイプ
	protected bcalcRandAvg								rndavg								= new bcalcRandAvg(0);
	protected BTL_ORDER_INFO							order_info							= new BTL_ORDER_INFO();

	/// <summary>
	/// One survey record per character, filled in by CalcSituationTurn. Slots are reused each turn
	/// and cleared with Init first.
	/// </summary>
	protected AI_CHAR_INFO[]							ai_char_info						= mg_memory.NEW_TABLE<AI_CHAR_INFO>(null,AI_CHARA_NUM);						// 可変引数でデータをもらう

	/*************************************************************************************************/
	/*
	 * 初期化
	 */
	/*************************************************************************************************/
	public void SetArgs(mgCStack stack,ACTION_CHAR_LIST action_char_list_head, user_param.DQ_AI_PARAM p_got_ai_param)
	{
		// Head of the turn's action-order list. The walks in this class start after this node,
		// except GetNotStatusNumInGroup, which includes it.
		m_action_char_list	=	action_char_list_head;
		p_ai_param			=	p_got_ai_param;
		// Clears the unused think list so nothing is left over from a previous battle setup.
		think_list.Init();

		// Reseeds the shared AI random stream from the general random generator. This stream
		// decides the flow node skips in ActFlow and the guard chance in CalcReserveAct.
		dq_player_ai.s_AIRnd.Init((uint)Conversion.rand());				// ＡＩ専用に乱数を初期化
		// The analyzer needs its random source, battle character manager and action parameter
		// source before GetActionResult can run a simulation.
		ActAna.SetRand(rndavg);
		ActAna.SetBattleCharaMan(dq_battle.btlChrMan);
		ActAna.SetActionParamMan(dq_battle.monsterAI);
	}

	/*************************************************************************************************/
	/*
	 * 神鳥の杖を使う予定か（行動未決定なら生存しているか）
	 */
	/*************************************************************************************************/
	private bool is_pray_godbird_sceptre( int unit_id )
	{
		// Looks up the first unit with the given id and reads the action already planned for it
		// this turn.
		BTL_CHARA_INFO info = dq_battle.btlChrMan.SearchFirstUnit( unit_id );
		ACTION_LIST_E action_id;
		action_id = info.ai_params.action_id;
		// An undecided action counts as agreeing, provided the unit still has HP above 0. A unit
		// that has already chosen something counts only if that choice is the sceptre action.
		if ( action_id == 0 ||
			action_id == ACTION_LIST_E.NONE		
		  )		
		{
			// A dead unit with no decided action makes the result false, which blocks the group
			// sceptre action in CalcBestAct2.
			return info.GetHp()>0;
		}

		return ( action_id == ACTION_LIST_E.SINCHOU_TSUE );
	}
	/*************************************************************************************************/
	/*
	 * 行動を決定する。
	 */
	/*************************************************************************************************/
	public	DQ_AI_THINK_PARAM	CalcBestAct2(BTL_CHARA_INFO pCharInfo)
	{
		BTL_AI_PARAM saved_param = new BTL_AI_PARAM();
		saved_param.Copy( pCharInfo.ai_params );
		
		best_act.Init();

		// If the PlayerAI data file is not loaded, the method asserts and returns the freshly
		// initialised best_act, which holds no chosen action.
		if(!playerai_data.PlayerAIFile.file)
		{
	    	Debug.AssertMsg(false,"AIのデータが正しく読み込まれていません！！！\n");
			return(best_act);
		}

		// The survey has to finish before ActFlow runs, because min_hp and the per-character
		// records feed the targeting and scoring. Right after it, normal_action_id is taken from
		// slot 0 of the user action list so the calc stack and the scoring code can recognise an
		// ordinary attack.
		CalcSituationTurn();		// ターン状況
        
        //  通常攻撃なので、PlayerAIに記されていない
        CCalcStack.normal_action_id = (ACTION_LIST_E)p_ai_param.action_id[0];

		
		// The actor is cached before the flow runs. m_act_char is then found by searching the
		// order list for it.
		pActCharInfo		= pCharInfo;											// 行動者をキャッシュ
		m_act_char			= dq_player_ai.SearchActionCharList(m_action_char_list,pActCharInfo); 	// 自分より早く行う者から
		
		think_list.Init();
		// In one specific event battle, if units 1000 to 1003 all agree by the
		// is_pray_godbird_sceptre test, every character returns the sceptre action at once with a
		// fixed score and item 373. If any of them does not agree, the flow runs with the LIFE
		// tactics whatever the character's own setting is. In every other battle the character's
		// own playerAIType selects the flow.
		if (dq_ctrl_ext.GetEventBattleMonsterGroupID() == EV_BTL.EV_BTL_BOSS_RAPUSON_01) {
			if (	is_pray_godbird_sceptre(1000) &&
					is_pray_godbird_sceptre(1001) &&
					is_pray_godbird_sceptre(1002) &&
					is_pray_godbird_sceptre(1003) )
				{
					best_act.action_id			=	ACTION_LIST_E.SINCHOU_TSUE;
					// The score is fixed at 10000 and no flow runs for this choice, so nothing
					// else is compared against it.
					best_act.score				=	10000;		// 無条件
					best_act.use_have_item_id	=	373;
					best_act.use_item_id		=	373;
					return(best_act);
				}
			else ActFlow( PLAYER_AI_TYPE.LIFE );
		}
		else ActFlow( pCharInfo.ai_params.playerAIType );
		
	    	// Puts back the actor's AI parameters that were saved on entry, undoing any changes
	    	// made during candidate simulation.
	    	pCharInfo.ai_params.Copy( saved_param );
		return(best_act);
	}

	/*************************************************************************************************/
	/*
	 * 現在のパーティーの行動からのみ予測する、簡易行動パターン作成
	 */
	/*************************************************************************************************/
	public DQ_AI_THINK_PARAM CalcReserveAct(BTL_CHARA_INFO pCharInfo)
	{
   		// Saves the actor's AI parameters and puts them back at the end, so that this check leaves
   		// them as they were.
   		BTL_AI_PARAM saved_param = new BTL_AI_PARAM();
		saved_param.Copy( pCharInfo.ai_params );
		
		best_act.Init();
		// Only LIFE tactics can produce a guard here. For any other type, best_act is returned
		// with no action.
		PLAYER_AI_TYPE TMP_ai_type = pCharInfo.ai_params.playerAIType;

		if(TMP_ai_type == PLAYER_AI_TYPE.LIFE)
		{
			// The ratio is current HP over max HP as floats. For example, 40 / 100 gives 0.4,
			// which passes the below-half test.
			float	hp_rate		= (float)(dq_monster_ai._g_getCurrentHP(pCharInfo))/
									(float)(dq_monster_ai._g_getMaxHP(pCharInfo));

			if (hp_rate < 0.5)
			{
				// 残りＨＰ５０％以下で、回復が出来ない状態
				if(!dq_player_ai.CanUseHeal(pCharInfo, p_ai_param, true))
				{
					// 生き返らせも出来ない、または、誰も死んでいない場合
					if( !dq_player_ai.CanUseRevive(pCharInfo, p_ai_param, true) ||
						dq_player_ai.GetAlivePartyCharaNum() >= dq_player_ai.GetPartyCharaNum())
					{
						float guard_rate = 0;
						// Below 10% HP the guard chance is 0.1. For example, 8 / 100 gives 0.08,
						// so the rate becomes 0.1. Between 10% and 50% the rate stays 0, so the
						// draw has to be 0 or lower.
						if(hp_rate<0.1)		guard_rate=(float)0.1;
						if(dq_player_ai.s_AIRnd.fGet() <=  guard_rate)
						{
							// The GUARD_3 variant is preferred when the actor can use it.
							// Otherwise the plain GUARD is used.
							if(dq_player_ai.CanUseAction(pCharInfo, ACTION_LIST_E.GUARD_3, p_ai_param, true))
							{
								best_act.action_id				=	ACTION_LIST_E.GUARD_3;
		 					}
							else
							{
								best_act.action_id				=	ACTION_LIST_E.GUARD;
							}
							// A guard targets the actor's own group slot.
							best_act.target_group_id			=	pCharInfo.group_id;
							best_act.target_group_list_id		=	pCharInfo.group_list_id;
						}
					}
				}
			}
		}

		pCharInfo.ai_params.Copy( saved_param);

		return(best_act);
	}
////////////////////////////////////////////////////////////////////////////////
protected void GetActionResult(BTL_CHARA_INFO action_chara)
{
	// The analyzer calls must run in this nesting order: start the AI, open an order against the
	// monster AI, build the order for the character from its current ai_params, analyze it into
	// ActRslt and etc_rslt, then close the order and the AI. The character's ai_params must
	// therefore hold the candidate action and target before this is called.
	ActAna.StartAI();

	ActAna.StartOrder(dq_battle.monsterAI);

    ActAna.GetOrderAI(order_info, action_chara);

	ActAna.ActionAnalyze(ActRslt , order_info, etc_rslt );	// 外部アクション解析
	
	ActAna.EndOrder();
	
	ActAna.EndAI();
}
	/*************************************************************************************************/
	/*
	 * 全状況から得られる情報の取得
	 * 
	 * 調査
	 * １．パーティ出撃数
	 * ２．敵出撃数
	 * ３．番地からのキャラ状況参照
	 * ４．行動者のマーク
	 * ５．マイパーティの最低HP保有者
	 * ６．戦闘構造体と番地を同時に取得
	 * ７．同一陣営の数
	 * ８．行動者が行動出来るか
	 * ９．４体のメタル集団か
	 */
	/*************************************************************************************************/
	protected void CalcSituationTurn()
	{
		// ターンでのみ使う情報をクリア！
		dq_player_ai.PlayerAIParam.InitTurn(m_action_char_list);

		// Every survey slot is cleared, not just the ones used last turn, so stale pointers are
		// not left past ai_char_num.
		for(int i = 0 ; i < ai_char_info.Length ; i++)
		{
			ai_char_info[i].Init();
		}
		
		party_num		= 0;
		enemy_num		= 0;

		// The walk starts at the list head but moves forward before reading, so the head node
		// itself is never surveyed.
		ACTION_CHAR_LIST chara_list_node	= m_action_char_list;	// グループリーダの後を検索できるように

		// One counter for each group_id value. A group_id of 6 or above would fall outside this
		// table.
		int[] group_num 					= new int[6];			// 陣営ごとに存在している真数

		for( int i = 0; i < group_num.Length ; i++ )
		{
			group_num[i]=0;
		}

		// 65535 is the sentinel for "no living party member seen yet". Only HP above 0 can lower
		// it.
		min_hp						= 65535;

		while(chara_list_node != null)
		{
			chara_list_node	= chara_list_node.nextQueue;		// グループリーダからの行動のみ配列にいれておきたい

			if(chara_list_node == null)
				break;
			
			BTL_CHARA_INFO charainfo	= chara_list_node.pCharInfo;

			if(charainfo == null)
				break;

			if(charainfo.IsSide() == GROUP_ABSID.MONSTER)		// 相手が死んだ場合にはカウントしないように
			{
				// Monsters that are dead or have HP 0 or less are left out completely, so they get
				// no slot and are not counted.
				if(charainfo.IsAlive()==false || dq_monster_ai._g_getCurrentHP(charainfo) <= 0)
					continue;
				// This flag is set to true again after the loop before the real metal test, so
				// this assignment does not decide the final value.
				is_only_metal = true;
			}
			else if(charainfo.group_id == GROUP_ID.NPC)
			{
				// Characters in the NPC group are left out of the survey.
				continue;
			}
			
			// Players and enemies share one numbering in list order. For example, with the order
			// player, enemy, player, the enemy gets slot 1 and the second player gets slot 2.
			int chara_no		= party_num + enemy_num;

			if(charainfo.IsSide() == GROUP_ABSID.PLAYER)
			{
				int used_hp = dq_monster_ai._g_getCurrentHP(charainfo);
				// The test is <=, so a tie keeps the same minimum. A party member with 0 HP never
				// becomes min_hp.
				if(used_hp > 0 && used_hp <= min_hp)	min_hp	= used_hp;					// 最低値検索
				
				if(charainfo == pActCharInfo)			actor_no = chara_no;				// 行動者
                
				party_num++;
			}
			else
			{
				enemy_num++;
				
			}
			// Each slot keeps its list node, its character and its scene id, so later passes can
			// reach any of them by index.
			AI_CHAR_INFO 		p_charainfo = GetAICharInfo(chara_no);						// 変数に保存する
			p_charainfo.pCharList		=	chara_list_node;
			p_charainfo.pCharInfo		=	charainfo;
			p_charainfo.scene_id		=	charainfo.scene_id;
			group_num[(int)charainfo.group_id] ++ ;											// 同一陣営の数をカウント

		}
		// Slot count for the passes below. Slots from this index up to 31 are left as Init cleared
		// them.
		ai_char_num				=	party_num + enemy_num;								// 可変長引数の数を保存

		dq_player_ai.AI_PRINTF(String.Format("調査：味方の数{0}, 敵の数{1}\n", party_num , enemy_num));
		
		// This second pass needs the group counts from the first pass to be complete, which is why
		// it is a separate loop.
		for(int i = 0 ; i < ai_char_num ; i ++)											// 敵，味方の調査フェイズ
		{
			AI_CHAR_INFO 		p_charainfo		=	GetAICharInfo(i);					// 変数に保存する
			BTL_CHARA_INFO		p_BtlChara		=	p_charainfo.pCharInfo;

			p_charainfo.same_group_num			=	group_num[(int)p_BtlChara.group_id];					// 自分と同じ陣営の数は何名いるのか
			p_charainfo.can_action				=	p_BtlChara.CanAction(false,true);
		}

		//////////////////全体調査と、行動確率調査に反映
		// ４体がメタル集団となっているか
		is_only_metal	=	true;
		// Checks slots from party_num up to ai_char_num. The first slot whose monster parameters
		// are missing or lack series bit 0x02 clears the flag and stops the scan.
		for(int i = party_num ; i < ai_char_num ; i ++)									// 敵の調査フェイズ
		{
			AI_CHAR_INFO 		p_charainfo		=	GetAICharInfo(i);					// 変数に保存する
			BTL_CHARA_INFO		p_BtlChara		=	p_charainfo.pCharInfo;
			int					unit_id			=	p_BtlChara.unit_id;
			BTL_MONSTER_PARAM	pNeedParam		=	btl_act.bactGetMonsterParam(unit_id);
			bool				temp_is_metal	=	false;
			if(pNeedParam != null)
			{
				if((pNeedParam.series & 0x02)!=0)
				{
					temp_is_metal=true;
				}
			}
			if(temp_is_metal==false)
			{
				is_only_metal	=	false;
				break;
			}
		}

	}
	/*****************************************************************************/
	/*
	 * 所定のPlayerAIに設定されているCalcを用いて判断を行う
	 * 真偽に応じて、以下のパターンに進む
	 */
	/*****************************************************************************/
	protected bool Judge(int CalcID)
	{
		// Judge conditions are stored as calc programs in the loaded file, looked up by id.
		CPlayerAICalcList head = playerai_data.PlayerAIFile.file.GetCalcListHead();

		if(head == null)
		{
			// A missing calc list or calc id asserts and counts as false, so the flow takes the
			// node's false branch.
			Debug.Assert(false);
			return(false);
		}

		CPlayerAICalc calc = head.GetCalc(CalcID);
		
		if(calc == null)
		{
			Debug.Assert(false);
			return(false);
		}
		
		// The program runs with the order list, the actor as both the acting and the target node,
		// and no action result. Any nonzero float counts as true. For example, 0.5 gives true and
		// 0 gives false.
		CCalcStack stack = new CCalcStack();
		if(0 == stack.Calc(calc.data,calc.length,m_action_char_list,m_act_char,m_act_char,null).GetFloat())
			return(false);
		else
			return(true);
		
	}

	/*****************************************************************************/
	/*
	 * メインフローチャート
	 * 行動として該当する可能性があるものを列挙し、最もスコアの高いものを選ぶ
	 */
	/*****************************************************************************/	
	protected void ActFlow( PLAYER_AI_TYPE Tactics )
	{

		// If the flow table is missing, nothing is chosen and best_act keeps the initial state set
		// in CalcBestAct2.
		CPlayerAIFlow[] fhead = playerai_data.PlayerAIFile.file.GetFlowTop();

		if(fhead == null)
			return;
		
		CPlayerAIFlow flow = playerai_data.PlayerAIFile.file.GetFlow(Tactics);		// 行動フローを取得
		// top is an index into fhead. Each move to another node sets top and then reloads flow
		// from fhead[top], so the two always stay in step.
		int top = playerai_data.PlayerAIFile.file.GetFlowOffset(Tactics);			// 現在のフロー番地（はじめは行動の先頭）
		
		// Candidates are compared against an empty best_act, so the first one that passes the
		// allow_score test takes its place.
		best_act.Init();

		// A single calc stack is shared by every score evaluation in this call.
		CCalcStack calc_stack = new CCalcStack();
		
		// A node with progress 0 or below ends the walk. Otherwise the loop ends only through the
		// break statements below.
		while(flow.progress > 0)													// 最後までは回したい
		{
			bool is_flow = true;
			
			// A node with no judge id counts as true.
			if(flow.calc_judge > 0)
			{
				is_flow = Judge(flow.calc_judge);
				if(is_flow)	dq_player_ai.AI_PRINTF(String.Format("Flow:{0:D3} JudgeID:{1:D3} true\n" , flow.ID , flow.calc_judge ));
				else		dq_player_ai.AI_PRINTF(String.Format("Flow:{0:D3} JudgeID:{1:D3} false\n" , flow.ID , flow.calc_judge ));
			}
			else
			{
				dq_player_ai.AI_PRINTF(String.Format("Flow ID:{0:D3}\n" , flow.ID )); 
			}
			// フローチャート内の判定式を実行した結果を調査する。
			
			float RandRate	= flow.rnd_rate/10000f;
			float GotRand	= dq_player_ai.s_AIRnd.fGet();
			if(GotRand > RandRate)
			{
				dq_player_ai.AI_PRINTF(String.Format("Flow ID:{0:D3} Random Skipped\n" , flow.ID )); 
				if(is_flow)
				{
					// A next index of 0 means "go to the next node in the table", that is top + 1.
					top		= (flow.next_true>0 ? flow.next_true : top+1);
				}
				else
				{
					top		= (flow.next_false>0 ? flow.next_false : top+1);
				}
				flow	= fhead[top];
				continue;
			}


			/// 
			if(is_flow)	//命令部分をやってみる
			{
				// Progress 1 and 2 are action nodes; they differ only in the check at the bottom
				// of the loop. Progress 1 ends the flow as soon as best_act holds an action, while
				// progress 2 lets later nodes compete as well.
				if(flow.progress==1 || flow.progress==2)
				{
					CPlayerAIAction action = playerai_data.PlayerAIFile.file.GetPlayerAIAction(flow.action);
					
					if(action == null)
					{
						// A missing action definition asserts and ends the whole flow walk, not
						// just this node.
						Debug.Assert(false);
						break;
					}
					

					// Fills m_nowflow_action_list with the action ids and item numbers this node
					// allows for the actor under the current tactics.
					dq_player_ai.ListAction(pActCharInfo, m_nowflow_action_list, p_ai_param, action, Tactics);

					for(int action_num = 0 ; action_num < m_nowflow_action_list.action_num ; action_num ++)
					{
						ACTION_LIST_E	action_id	=	(ACTION_LIST_E)( m_nowflow_action_list.action_id[action_num] );
						ACTION_DATA		action_ptr	=	dq_battle.monsterAI.getActionDataPtr(action_id);

						if(action_ptr == null)
						{
							Debug.Assert(false);
							continue;
						}

						int use_mp							=	pActCharInfo.GetUseMp(action_ptr.usedMP);
						// The MP cost of the candidate is published as a static value for the calc
						// programs to read during scoring.
						CCalcStack.ai_used_mp				=	use_mp;
						
						// A fresh table of 32 candidates for each action. An entry that wins is
						// kept by reference in best_act, so the tables cannot be shared between
						// actions.
						DQ_AI_THINK_PARAM[]	temp_think_list	=	mg_memory.NEW_TABLE<DQ_AI_THINK_PARAM>(null,AI_CHARA_NUM);
						int targetnum						=	0;
						
                        // ターゲットは？
						ACTION_CHAR_LIST p_curr_partymem	=	m_action_char_list;
						
						bool targetenemies					=	false;		// 敵に向ける
						bool targetfriends					=	false;		// 味方に向ける
						bool targetboth						=	false;		// 敵味方の両方に向ける
						bool targetself                     =   false;		// キャラ本人
						bool targetgroup                    =   false;		// グループ単位に向ける
						bool targetall                      =   false;		// 全体:全体に向ける
						bool omitself                       =   false;		// キャラ進行順：行動者本人は除外する
						bool omitback						=	false;		// 特殊対象：一体に絞り込む

						if(action_ptr.direction				==	TARGET_DIR.ENEMY)
							{	targetenemies				=	true;
								// A single-target enemy action with bit 0x4000 set in its effect
								// flags uses the priority-based final selection further down,
								// instead of the plain score comparison.
								if(action_ptr.range			==	TARGET_RANGE.ONE && (action_ptr.effect_flags & 0x4000u) != 0)
								{
									omitback	=true;
								}
							}
						else if(action_ptr.direction		==	TARGET_DIR.SIDE)
							{	targetfriends				=	true;}
						else if(action_ptr.direction		==	TARGET_DIR.ME)
							{	targetself					=	true;}
						else if(action_ptr.direction		==	TARGET_DIR.BOTH)
							{	targetboth					=	true;}

						// A single-target range sets no flag. Group and all ranges, including
						// their omit-self forms, set targetgroup or targetall.
						if(action_ptr.range					==	TARGET_RANGE.ONE)
							{}
						else if(action_ptr.range			==	TARGET_RANGE.GROUP || action_ptr.range == TARGET_RANGE.GROUP_OMIT_SELF)
							{	targetgroup					=	true;}
						else if(action_ptr.range			==	TARGET_RANGE.ALL || action_ptr.range == TARGET_RANGE.ALL_OMIT_SELF)
							{	targetall					=	true;}

						if(action_ptr.range					==	TARGET_RANGE.GROUP_OMIT_SELF || action_ptr.range == TARGET_RANGE.ALL_OMIT_SELF)
							{	omitself					=	true;}
									
						// Each step first records the group of the node it is leaving and then
						// moves forward. With group range, a member in the same group as the
						// previous node is skipped, so only the first member of each run of one
						// group becomes a candidate, once per group.
						while(p_curr_partymem.nextQueue != null)
						{
							GROUP_ID group_num = GROUP_ID.NONE;
							if( p_curr_partymem.pCharInfo != null )
							{
								group_num		= p_curr_partymem.pCharInfo.group_id; 
							}
							
							p_curr_partymem		= p_curr_partymem.nextQueue;				// グループリーダからの行動のみ配列にいれておきたい
	
							// The walk ends at the node whose priorityQueue is UInt16.MaxValue, or
							// at a node with no character.
							if(p_curr_partymem.priorityQueue == UInt16.MaxValue)		// ＢＴＬCHARACTERの終端はこいつ！
								break;
							
							if(p_curr_partymem.pCharInfo == null)
								break;
								
							if(targetgroup == true && p_curr_partymem.pCharInfo.group_id == group_num)
								continue;
								
							if(omitself == true && p_curr_partymem.pCharInfo.scene_id == pActCharInfo.scene_id)
								continue;
								
							bool addthink						=	false;
							
							// Enemy candidates must be monsters with HP above 0. Friend candidates
							// are any player-side character. Both accepts everyone; self accepts
							// only the actor.
							if(targetenemies == true && p_curr_partymem.pCharInfo.IsSide() == GROUP_ABSID.MONSTER)	
							{
								addthink = true;
								if(dq_monster_ai._g_getCurrentHP(p_curr_partymem.pCharInfo) <= 0)
									addthink = false;
							}

							if(targetfriends == true && p_curr_partymem.pCharInfo.IsSide() == GROUP_ABSID.PLAYER)	
								addthink = true;
							
							if(targetboth == true)
								addthink = true;
							
							if(targetself == true && p_curr_partymem.pCharInfo.scene_id == pActCharInfo.scene_id)	
								addthink = true;
							
							if(addthink == true)
							{
								// Each candidate records the action, the target's ids, the
								// target's list node and the item numbers for this action slot,
								// taken from the same index in the listed actions.
								DQ_AI_THINK_PARAM think	= temp_think_list[targetnum];
								{
									think.Init();	// ★このルーチン内のtemp_thinkは恒久テンポラリです
									think.action_id					= action_id;								// アクション
									think.scene_id					= p_curr_partymem.pCharInfo.scene_id;		// 番地
									think.target_group_id			= p_curr_partymem.pCharInfo.group_id;		// 味方となる組織番号
									think.target_group_list_id		= p_curr_partymem.pCharInfo.group_list_id;	// ターゲットとなる人物番号
									think.pTarCharInfo				= p_curr_partymem;							// ターゲットとなるキャラクター構造体
									think.use_item_id				= m_nowflow_action_list.use_item_no[action_num];
									think.use_have_item_id			= m_nowflow_action_list.use_have_item_no[action_num];

								}
								targetnum ++;
							}
							// All-range and self actions stop at the first candidate, because one
							// simulation already covers every target or there is only one.
							if((targetall == true || targetself == true) && targetnum > 0)	break;
						}
						// ターゲット 
						if(targetnum <= 0)
						{
							continue;
						}

	      				// The actor's parameters are saved once per action and put back after each
	      				// candidate, so every candidate starts from the same state.
	      				BTL_AI_PARAM saved_param = new BTL_AI_PARAM();
						saved_param.Copy( pActCharInfo.ai_params );

						// 合致するアクションがあるか調べる
						for(int temp_num = 0 ; temp_num < targetnum ; temp_num++)			// 誰にアタックするの？で回す
						{
							DQ_AI_THINK_PARAM think				= temp_think_list[temp_num];		// アクションと合致したキャラクターから
							
                            // The actor is loaded with the candidate action, its direction and
                            // range and the target's group slot, so that SecondCheck and the
                            // analyzer see this exact pairing.
                            pActCharInfo.ai_params.action_id			=	action_id;
                            pActCharInfo.ai_params.p_action_data		=	action_ptr;

							pActCharInfo.ai_params.direction				=	action_ptr.direction;
							pActCharInfo.ai_params.range					=	action_ptr.range;
							{
								pActCharInfo.ai_params.target_group_id			=	think.target_group_id;
								pActCharInfo.ai_params.target_group_list_id		=	think.target_group_list_id;
							}
							// Any group or all-range heal counts as healing a dying character. A
							// single-target heal counts only when the target's HP equals min_hp.
							// For example, with party HP 30, 12 and 50, only the member at 12
							// counts.
							if(action_ptr.effectType == ACTION_EFFECT_E.KAIFUKU || action_ptr.effectType == ACTION_EFFECT_E.ZENKAIFUKU)
							{
								if(action_ptr.range == TARGET_RANGE.ONE)
								{
									// 単体回復はＨＰが最低の味方だけを瀕死回復とみなす
									if 	(	dq_monster_ai._g_getCurrentHP(think.pTarCharInfo.pCharInfo) == min_hp)
									{
										think.heal_dying_chara = true;
									}
								}
								else
								{
									think.heal_dying_chara = true;
								}
							}

							BTL_AI_PARAM tmp_cAI_param = pActCharInfo.ai_params;
							tmp_cAI_param.action_id         = action_id;
							tmp_cAI_param.p_action_data     = action_ptr; 
							
							tmp_cAI_param.direction			= action_ptr.direction;
							tmp_cAI_param.range				= action_ptr.range;
							bool second_check				= true;
							// The parameters are copied before SecondCheck and copied back
							// afterwards, so that whatever the check writes into them is undone
							// before the simulation.
							BTL_AI_PARAM tmp_param = new BTL_AI_PARAM();
							tmp_param.Copy(tmp_cAI_param);

							second_check = dq_battle.monsterAI.SecondCheck(pActCharInfo, INTELLIGENCE.GOD);
							
							tmp_cAI_param.Copy(tmp_param);

							bool third_check	=	false;

							// For a single target, the third check is the mark on the target's own
							// node. For wider ranges, the list is scanned for any marked node that
							// fits the group and omit-self rules.
							if(action_ptr.range == TARGET_RANGE.ONE)
							{
								third_check		|=	think.pTarCharInfo.mark; //三次チェックを行うか、しないかの真偽
							}
							else
							{
								ACTION_CHAR_LIST p_curr_partymem_inc;			// ターゲットマーキングを遡って取るため

								p_curr_partymem_inc		=	m_action_char_list;
								while(p_curr_partymem_inc.nextQueue != null)
								{
									if(p_curr_partymem_inc.priorityQueue == UInt16.MaxValue)		// ＢＴＬCHARACTERの終端はこいつ！
										break;
	
									p_curr_partymem_inc			= p_curr_partymem_inc.nextQueue;				// グループリーダからの行動のみ配列にいれておきたい
									
									if(p_curr_partymem_inc.pCharInfo == null)
										break;

									if(p_curr_partymem_inc.mark == false)								// 現在のターゲットとならないキャラは除外
										continue;
									
									if(targetgroup == true && p_curr_partymem_inc.pCharInfo.group_id != think.target_group_id)
										continue;

									if(omitself == true && p_curr_partymem_inc.pCharInfo == pActCharInfo)
										continue;
										
									
									third_check		=	true;										// 対象となる味方が１名でも存在しているか
									break;
								}
							}
							
							if(second_check==false ||  third_check==false)//カウントしたくないやつを省く計算
							{
								if(DebugDefs.BATTLE_AI_LOG_OUT)
								{
									String actName = btl_mess.GetActionName(think.action_id);
									if(actName == null)	actName="undefined.";
									dq_player_ai.AI_PRINTF(String.Format("act:{0}[{1}] target:{2}-{3} 全{4}対{5}セカンドチェック失敗\n", think.action_id
										,actName
										,think.target_group_id,think.target_group_list_id,second_check
																			,think.pTarCharInfo.mark));
								}
								// A failed check is always recorded for the priority selection.
								// The candidate is dropped only when the action definition enables
								// second_check and the action is not the ordinary attack. In every
								// other case it is still scored.
								think.fail_second_check	= true;
								
								if(action.second_check!=0)
								{
									if( action_id != CCalcStack.normal_action_id )
										{
											dq_player_ai.AI_PRINTF("セカンドチェック失敗につき省略\n");
											continue;
										}

								}
							}

							// Tracks which target group offsets have already been scored for this
							// candidate. For damage actions a repeated offset is counted only
							// once.
							bool[] done = new bool[AI_CHARA_NUM];
							for( int k = 0 ; k < done.Length ; k++)
								done[k]=false;

							// ---------- ここまでアクションが合致

							GetActionResult(pActCharInfo);
							
							// A missing score calc asserts and leaves the candidate loop for this
							// action. Candidates already scored still go through selection.
							CPlayerAICalc calc = playerai_data.PlayerAIFile.file.GetCalc(flow.calc_score);
							if(calc==null)
							{
								Debug.Assert(false);
	                    		dq_player_ai.AI_PRINTF("CPlayerAIFileHeader.GetCalc() Error!\n");
								break;
							}
							//
							// ActAna.ActionAnalyze : ダメージその他の加工後のみを
							// 得る
							ActRslt.GetStart();
							brsCAction info;

							bool isFirst	= true;
							while((info = ActRslt.Get()) != null){
								int index = info.GetTargetGroupOffset();
								dq_player_ai.AI_PRINTF(String.Format("{0}"+"   ",index));
								if(action_ptr.effectType == ACTION_EFFECT_E.DAMAGE && done[index])
								{// 重複カウント
						    		dq_player_ai.AI_PRINTF("重複");

									continue;
								}
								done[index]=true;
								// **********************************スコアの計算を行うため引数をばらす
								float _score = CalcScoreInternal_TOUCH(calc_stack , calc , think ,  info);

								// Scores from all result entries are added together. A -1 returned
								// by CalcScoreInternal_TOUCH for a wrong weapon type therefore
								// lowers the total instead of removing the candidate.
								if(_score!=0)think.score += _score;

								// Only the first result entry that has damage data sets think.dmg,
								// which the priority selection later uses.
								if(isFirst){
									brsCDamage infoDmg = info.GetDamageResult();
									if(infoDmg != null){
										int dmg = infoDmg.GetResultValue();
										
						    		dq_player_ai.AI_PRINTF( String.Format( "GET_DMG: {0:D3}\n" , dmg) );
										// A damage of 1 or less is adjusted. The ordinary attack
										// is set to 1, and METAL_GIRI against a target whose
										// monster series has bit 0x02 is set to 2. Other actions
										// keep the value they got.
										if( dmg <= 1 )
										{
											bool metal = false;
											BTL_CHARA_INFO p_target = dq_battle.btlChrMan.GetCharaInfoPtrScene(info.GetTargetInfoID());
											if(p_target!=null)
											{
												int target_unit		= info.GetTargetUnitID();
												BTL_MONSTER_PARAM pBmp = btl_act.bactGetMonsterParam( target_unit );
												if( pBmp != null		&&
												( pBmp.series & 0x02  ) != 0 )
												{
													metal = true;
												}
											}
                                        if (action_id == CCalcStack.normal_action_id)
                                        {
												dmg = 1;
                                        }
											else if( action_id == ACTION_LIST_E.METAL_GIRI && metal )
											{
												dmg = 2;
											}
										}
										think.dmg = dmg;
									}
									isFirst = false;
								}
							}
							ActRslt.GetEnd();

							// The actor's parameters are restored and the results cleared before
							// the next candidate is simulated, so the simulations do not affect
							// each other.
							pActCharInfo.ai_params.Copy(saved_param);

							ActAna.ClearResult(ActRslt);
							
							if(DebugDefs.BATTLE_AI_LOG_OUT)
							{
								String actName = btl_mess.GetActionName(think.action_id);
								if(actName == null)	actName="undefined.";
								dq_player_ai.AI_PRINTF(String.Format("act:{0}[{1}] target:{2}-{3} score:{4:F2}\n", think.action_id,
																			actName,think.target_group_id,think.target_group_list_id,think.score));
							}
						}

						// 特殊対象：見逃されるのか確率の高い場合には、該当キャラへ集中攻撃へと移行する。
						if(omitback == true)
						{
							// temp starts at candidate 0, and a later candidate replaces it only
							// with a strictly higher priority, so on a tie the earlier candidate
							// stays.
							int temp					=	0;

							// 段階３！
							for(int temp_num = 0 ; temp_num < targetnum ; temp_num++)		// 誰にアタックするの？で回す
							{
								DQ_AI_THINK_PARAM think				= temp_think_list[temp_num];		// アクションと合致したキャラクターから

								BTL_CHARA_INFO tcharainfo			= think.pTarCharInfo.pCharInfo;

								// The weights are ordered bits, so each condition outranks all the
								// ones below it put together. Passing the second check outweighs
								// the two state tests, which outweigh the kill bit, which
								// outweighs the HP-gap term (at most 0xFFFF, below 0x020000).
								if( 				  think.fail_second_check==false)	// α）再度ＨＩＴ判定をパスできるか調査した結果
									think.select_priority+= 0x100000;

								if(!tcharainfo.CheckState(0x8))
									think.select_priority+= 0x080000;						// β）踏みとどまっているキャラは無視する

								if(!tcharainfo.CheckState(0x40000))
									think.select_priority+= 0x040000;						// γ）凍っているか否か

								dq_player_ai.AI_PRINTF(String.Format("{0} HP:{1:D3} dmg:{2:D3}\n ", 	temp_num,
																						tcharainfo.GetHp()				,
																						think.dmg		));

								bool killer = false;

								// Example: a target with 30 HP and 40 damage, passing every test,
								// gets 0x1E0000 + 40. A target with 100 HP and 40 damage gets
								// 0x1C0000 + 0xFFFF - 60. The first one ranks higher.
								if(tcharainfo.GetHp() <= think.dmg)	
								{
									think.select_priority+= 0x020000;						// あと少しでとどめをさせる可能性がある
									killer = true;
								}

								dq_player_ai.AI_PRINTF(String.Format("no:{0}  priority:{1:X}\n" , 	temp_num,think.select_priority		));

								if(killer == true)	think.select_priority+= think.dmg;		// 高いダメージを与えられるなら優先する
								else			think.select_priority+= (0xFFFF - (tcharainfo.GetHp() - think.dmg));			// ダメージ量が下回る場合には早く確実により大きなダメージを

								// Candidate 0 is the starting choice, so its priority is computed
								// but it is not compared with itself.
								if(temp_num == 0)	continue;
								if(think.select_priority > temp_think_list[temp].select_priority)
								{
									temp		=	temp_num;									// 暫定的に配列を仕舞っておく
									dq_player_ai.AI_PRINTF(String.Format("更新：target = {0}\n" , 	temp	));				
								}
							}
							
							// The priority winner still has to beat best_act by the
							// think-parameter comparison and must exceed the node's allow_score
							// before it is taken.
							if(temp_think_list[temp] > best_act && temp_think_list[temp].score>flow.allow_score)
							{
								best_act	=	temp_think_list[temp];
		                    	dq_player_ai.AI_PRINTF(String.Format("特殊対象：{0} score={1:F4} " , temp , best_act.score));
							}
		                    dq_player_ai.AI_PRINTF("特殊対象終わり\n");
						}
						else
						{	
	// 段階３！

							// ポイントが高ければ遷移する
							for(int temp_num = 0 ; temp_num < targetnum ; temp_num++)		// 誰にアタックするの？で回す
							{
								DQ_AI_THINK_PARAM think				= temp_think_list[temp_num];		// アクションと合致したキャラクターから
								dq_player_ai.AI_PRINTF(String.Format( "旧{0:F}, 新{1:F}   ",best_act.score,  think.score));
	                    		// Every candidate is tried in turn. A later candidate can replace
	                    		// an earlier one from the same action if it compares higher and
	                    		// its score is above the node's allow_score.
	                    		if(think > best_act && think.score>flow.allow_score)
								{
									best_act	=	think;
		                    		dq_player_ai.AI_PRINTF(String.Format( "スコア更新：普通：score={0:F4} \n" , best_act.score));
								}
		                    	dq_player_ai.AI_PRINTF("普通終わり\n");
							}
						}
					}
				}
				else if(flow.progress==3)	// 終点Clear
				{
					// An end node stops the walk only if best_act's score is above its
					// allow_score. Otherwise the walk continues along next_true.
					if(best_act.score > flow.allow_score)
					{
						break;	// 最初のルートで該当したものを使用する
					}
				}
			}
			else
			{
				// 条件判断を行った結果前提条件を満たしていない
				if(flow.next_false > 0)
					top		= flow.next_false;
				else
					top		= top + 1;
				flow	= fhead[top];
				continue;
			}
			
			/// 次へと進む
			if(flow.progress == 1 && (int)best_act.action_id>0)
			{
				break;
				
			}
			
			// The true branch is next_true, or the next node in the table when that is 0.
			if(flow.next_true > 0)
				top		= flow.next_true;
			else
				top		= top + 1;
			flow	= fhead[top];
		}	
	}
	
	/*************************************************************************************************/
	/*
	 * 番地毎に必要な調査値を返却する
	 */
	/*************************************************************************************************/
	protected	AI_CHAR_INFO GetAICharInfo(int id){	return ai_char_info[id];		}

	/// <summary>
	/// Scores one simulated result. It first runs the score calc for this target, then, for the
	/// action ids listed below, replaces that value with an action-specific estimate. A required
	/// weapon type that is missing gives -1. When the needed damage or character data is missing,
	/// the case falls through to the plain calc value.
	/// </summary>
	private float CalcScoreInternal_TOUCH(CCalcStack cstk, CPlayerAICalc calc , DQ_AI_THINK_PARAM nowa , brsCAction rslt)
	{
		// dmg is the score calc's output for this target and result, and every formula below
		// starts from it. The exception is SOUTENMAZAN, which uses the damage result value
		// instead.
		float dmg = (float)cstk.Calc(calc.data,calc.length,m_action_char_list,m_act_char,nowa.pTarCharInfo,rslt);

		brsCDamage dmgInfo = rslt.GetDamageResult();
		// unit_a is the actor and unit_t is the candidate target, which is null when the candidate
		// has no list node.
		BTL_CHARA_INFO unit_a = m_act_char.pCharInfo, unit_t=(nowa.pTarCharInfo!=null?nowa.pTarCharInfo.pCharInfo:null);
		{
			// 呪文耐性等を参照する時は、使用者ではなく、対抗者の側のステータスを見ましょう
			EQUIPTYPE twh	= (EQUIPTYPE)dq_main.SaveData.UserData.CheckSwordType(unit_a.scene_id);
			
		switch(nowa.action_id)
		{
		case ACTION_LIST_E.MIRACLE_SWORD:			// 奇跡の剣
			if(twh!=EQUIPTYPE.WTYPE_SWORD && twh!=EQUIPTYPE.WTYPE_RAYPIA)
			{	dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [ミラクルソード]: 武器違い {0} = {1}\n" , twh, -1));
				return -1; }
			if(dmgInfo!=null && unit_a!=null)
			{
				int atkHitPoint		= unit_a.GetHp();
				int atkHitPointMax	= unit_a.GetHpMax();
				float atkHitPointRate	= (float)atkHitPoint / (float)atkHitPointMax;
				
				ACTION_DATA ptr		=dq_battle.monsterAI.getActionDataPtr(nowa.action_id);
				float usedMP		=(ptr!=null ? unit_a.GetUseMp( ptr.usedMP ) : 0);
					
				// HP factor: 0.8 at 80% HP or above, 1.0 from 60% to below 80%, and 1.2 below 60%.
				float hpFactor		= (atkHitPointRate>=0.8f ? 0.8f
										: (atkHitPointRate>=0.6f ? 1.0f : 1.2f));
				float limitedDmg	= dmg;
				float halfLimitValue=limitedDmg/2;
				// The drain estimate is half the damage, limited to the HP the actor is missing.
				// For example, HP 60/100 with dmg 80 gives min(40, 40) = 40, factor 1.0 and MP 0,
				// so the score is 80 + 40 = 120.
				float normDmg		= (halfLimitValue >= (atkHitPointMax-atkHitPoint) ?
										(atkHitPointMax-atkHitPoint): halfLimitValue);
				float calcScore		= dmg + (normDmg * hpFactor - usedMP*2);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [ミラクルソード]: {0} = {1} + (({2} * {3}) - ({4} * 2))\n" , calcScore, dmg,normDmg,hpFactor,usedMP));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.KABUTOWARI:				// かぶとわり
			if(twh != EQUIPTYPE.WTYPE_TOMAHOKE)
			{	dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [かぶとわり]: 武器違い {0} = {1}\n" , twh, -1));
				return -1;}
			if(dmgInfo!=null && unit_t!=null)
			{
				float calcscore		= dmg;
				int spellLevel		= unit_t.GetSpellDefence(SPELL_DEFENCE.RUKANI);
				// Resistance level 0 gives 1.0, level 1 gives 0.85, level 2 gives 0.5 and higher
				// levels give 0. For example, dmg 100 at level 1 gives 100 × (1 + 0.25 × 0.85) =
				// 121.25.
				float magicUKF		= (spellLevel<=0?1.00f:(spellLevel<=1?0.85f:(spellLevel<=2?0.50f:0)));
				float calcScore		= calcscore * (1 + 0.25f * magicUKF);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [かぶとわり]: {0} = {1} * ( 1.0 + ( 0.25 * {2} ))\n" , calcScore, calcscore, magicUKF));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.SOUTENMAZAN:				// 蒼天魔斬
			if(twh != EQUIPTYPE.WTYPE_TOMAHOKE)
			{	dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [蒼天魔斬]: 武器違い {0} = {1}\n" , twh, -1));
				return -1;}
			if(dmgInfo!=null && unit_t!=null)
			{
				float calcscore		= dmgInfo.GetResultValue();
				int tension			= (int)unit_t.GetTensionLevel();
				// The count is the number of monsters in the whole order list that lack every
				// state in the mask. Because it is multiplied in, a count of 0 leaves only the
				// base damage.
				int validpcnt		= GetNotStatusNumInGroup(0xC001A);
				int spellLevel		= unit_t.GetSpellDefence(SPELL_DEFENCE.PARALYSIS);
				float PROchance	= (spellLevel<=2 ? 0.125f : 0);
				// Example: base 100, chance 0.125, tension 2 and 3 valid monsters give 100 × (1 +
				// 0.5 × 0.125 × 2 × 3) = 137.5. With tension 0 the bonus vanishes.
				float calcScore	= calcscore * (1 + 0.5f * PROchance * tension * validpcnt);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [蒼天魔斬]: {0} = {1} * ( 1.0 + ( 0.5 * {2} * {3} * {4} ))\n" ,  calcScore		,calcscore	,PROchance	,tension,	validpcnt	));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.HEARTBREAK:				// ハートブレイク
			if(twh != EQUIPTYPE.WTYPE_KNOCK)
			{	dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [ハートブレイク]: 武器違い {0} = {1}\n" , twh, -1));
				return -1;}
			if(dmgInfo!=null && unit_t!=null)
			{
				float calcscore		= dmg;
				int tension			= (int)unit_t.GetTensionLevel();
				int validpcnt		= GetNotStatusNumInGroup(0xC001A);
				int spellLevel		= unit_t.GetSpellDefence(SPELL_DEFENCE.SKIPTURN);
				float PROchance	= (spellLevel<=2 ? 0.125f : 0);
				float calcScore	= calcscore * (1 + 0.5f* PROchance * tension * validpcnt);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [ハートブレイク]: {0} = {1} * ( 1.0 + ( 0.5 * {2} * {3} * {4} ))\n" ,
																												calcScore		,calcscore	,PROchance,	tension,	validpcnt	));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.MIND_BREAK:				// マインドブレイク
			if(twh != EQUIPTYPE.WTYPE_KNOCK)
			{	dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [マインドブレイク]: 武器違い {0} = {1}\n" , twh, -1));
				return -1;}
			if(dmgInfo!=null && unit_t!=null)
			{
				float calcscore		= dmg;
				int tension			= (int)unit_t.GetTensionLevel();
				int validpcnt		= GetNotStatusNumInGroup(0xC001A);
				int spellLevel		= unit_t.GetSpellDefence(SPELL_DEFENCE.SKIPTURN);
				float PROchance	= (spellLevel<=2 ? 0.25f : 0 );
				float calcScore	= calcscore * (1 + 0.5f * PROchance * tension * validpcnt);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [マインドブレイク]: {0} = {1} * ( 1.0 + ( 0.5 * {2} * {3} * {4} ))\n" , 
																												calcScore		,calcscore	,PROchance,	tension,	validpcnt	));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.GOLD_HAMMER:				// ゴールドハンマー
			if(twh != EQUIPTYPE.WTYPE_KNOCK)
			{	dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [ゴールドハンマー]: 武器違い {0} = {1}\n" , twh, -1));
				return -1;}
			if(dmgInfo!=null)
			{
				float calcscore		= dmg;
				// Fixed multipliers: 1.05 here and 1.1 for GOLD_RUSH, with no dependence on the
				// target.
				float calcScore		= calcscore * (1 + 0.1f * 0.5f);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [ゴールドハンマー]: {0} = {1} * ( 1.0 + ( 0.1 * 0.5 ))\n" , calcScore,calcscore));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.GOLD_RUSH:				// ゴールドラッシュ
			if(twh != EQUIPTYPE.WTYPE_KNOCK)
			{	dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [ゴールドラッシュ]: 武器違い {0} = {1}\n" , twh, -1));
				return -1;}
			if(dmgInfo!=null)
			{
				float calcscore		= dmg;
				float calcScore		= calcscore * (1+0.2f * 0.5f);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [ゴールドラッシュ]: {0} = {1} * ( 1.0 + ( 0.2 * 0.5 ))\n" , calcScore,calcscore));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.NUSUTTO_GARI:			// ぬすっと刈り
			if(twh != EQUIPTYPE.WTYPE_SICKLE)
			{	dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [ぬすっと刈り]: 武器違い {0} = {1}\n" , twh, -1));
				return -1;}
			if(dmgInfo!=null)
			{
				float calcscore		= dmg;
				float calcScore		= calcscore * (1 + 0.2f/4);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [ぬすっと刈り]: {0} = {1} * ( 1.0 + ( 0.2 / 4 ))\n" , calcScore,calcscore));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.OO_DOROBOU_KAMA:			// 大どろぼうのかま
			if(twh != EQUIPTYPE.WTYPE_SICKLE)
			{	dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [大どろぼうのかま]: 武器違い {0} = {1}\n" , twh, -1));
				return -1;}
			if(dmgInfo!=null)
			{
				float calcscore		= dmg;
				float calcScore		= calcscore * (1 + 0.2f / 2);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [大どろぼうのかま]: {0} = {1} * ( 1.0 + ( 0.2 / 2 ))\n" , calcScore,calcscore));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.SHINIGAMI_KAMA:			// 死神のかま / じごくのかま
		case ACTION_LIST_E.JIGOKU_KAMA:
			if(twh != EQUIPTYPE.WTYPE_SICKLE)
			{	dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [死神のかま]: 武器違い {0} = {1}\n" , twh, -1));
				return -1;}
			if(dmgInfo!=null && unit_t!=null)
			{
				float calcscore		= dmg;
				int spellLevel		= unit_t.GetSpellDefence(SPELL_DEFENCE.ZAKI);
				int validpcnt		= GetNotStatusNumInGroup(0x2);
				// Chance by resistance level is 0.5, 0.2, 0.1 and then 0. It is multiplied by 0.6
				// and by the number of monsters that lack state 0x2.
				float krCHANCE	= (spellLevel<=0 ? 0.5f : (spellLevel<=1 ? 0.2f : (spellLevel<=2 ? 0.1f : 0)));
				float calcScore	= calcscore * (1 + 0.6f * krCHANCE* validpcnt);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [死神のかま]: {0} = {1} * ( 1.0 + ( 0.6 * {2} * {3} ))\n" , calcScore,calcscore		,krCHANCE	,	validpcnt));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.POISON_DAGGER:			// ポイズンダガー
			if(twh != EQUIPTYPE.WTYPE_SWORD  && twh != EQUIPTYPE.WTYPE_SHOWTSW)
			{	dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [ポイズンダガー]: 武器違い {0} = {1}\n" , twh, -1));
				return -1;}
			if(dmgInfo!=null && unit_t!=null)
			{
				float calcscore		= dmg;
				int spellLevel		= unit_t.GetSpellDefence(SPELL_DEFENCE.POISON);
				float hdkCHANCE	= (spellLevel<=0 ? 0.5f : (spellLevel<=1 ? 0.2f : (spellLevel<=2 ? 0.1f : 0)));
				float calcScore	= calcscore * (1 + 0.3f * hdkCHANCE);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [ポイズンダガー]: {0} = {1} * ( 1.0 + ( 0.3 * {2} ))\n" , calcScore,calcscore,hdkCHANCE));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.POISON_SWORD:			// ポイズンソード
			if(twh != EQUIPTYPE.WTYPE_SWORD  && twh != EQUIPTYPE.WTYPE_SHOWTSW)
			{	dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [ポイズンソード]: 武器違い {0} = {1}\n" , twh, -1));
				return -1;}
			if(dmgInfo!=null && unit_t!=null)
			{
				float calcscore		= dmg;
				int spellLevel		= unit_t.GetSpellDefence(SPELL_DEFENCE.POISON);
				float hdkCHANCE	= (spellLevel<=0 ? 1.0f : (spellLevel<=1 ? 0.85f : (spellLevel<=2 ? 0.5f : 0)));
				float calcScore	= calcscore * (1 + 0.3f * hdkCHANCE);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [ポイズンソード]: {0} = {1} * ( 1.0 + ( 0.3 * {2} ))\n" , calcScore,calcscore,hdkCHANCE));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.ASASHIN_ATTACK:			// アサシンアタック
			if(twh != EQUIPTYPE.WTYPE_SWORD  && twh != EQUIPTYPE.WTYPE_SHOWTSW)
			{	dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [アサシンアタック]: 武器違い {0} = {1}\n" , twh, -1));
				return -1;}
			if(dmgInfo!=null && unit_t!=null)
			{
				float calcscore		= dmg;
				int spellLevel		= unit_t.GetSpellDefence(SPELL_DEFENCE.ZAKI);
				float krCHANCE	= (spellLevel<=2 ? 0.125f : 0);
				float calcScore	= calcscore * (1 + 0.5f * krCHANCE);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [アサシンアタック]: {0} = {1} * ( 1.0 + ( 0.5 * {2} ))\n" , calcScore,calcscore,krCHANCE));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.LIHGTNING_DEATH:			// ライトニングデス
			if(twh != EQUIPTYPE.WTYPE_SWORD  && twh != EQUIPTYPE.WTYPE_SHOWTSW)
			{	dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [ライトニングデス]: 武器違い {0} = {1}\n" , twh, -1));
				return -1;}
			if(dmgInfo!=null && unit_t!=null)
			{
				float calcscore		= dmg;
				int spellLevel		= unit_t.GetSpellDefence(SPELL_DEFENCE.ZAKI);
				float krCHANCE	= (spellLevel<=2 ? 0.25f : 0);
				float calcScore	= calcscore * (1 + 0.5f * krCHANCE);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [ライトニングデス]: {0} = {1} * ( 1.0 + ( 0.5 * {2} ))\n" , calcScore,calcscore,krCHANCE));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.SIBIRE_UCHI:				// しびれ打ち
			if(twh != EQUIPTYPE.WTYPE_WHIPE)
			{	dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [しびれ打ち]: 武器違い {0} = {1}\n" , twh, -1));
				return -1;}
			if(dmgInfo!=null && unit_t!=null)
			{
				float calcscore		= dmg;
				int tension			= (int)unit_t.GetTensionLevel();
				int validpcnt		= GetNotStatusNumInGroup(0xC001A);
				int spellLevel		= unit_t.GetSpellDefence(SPELL_DEFENCE.PARALYSIS);
				float PROchance	= (spellLevel<=2 ? 0.125f : 0);
				float calcScore	= calcscore * (1 + 0.5f * PROchance * tension * validpcnt);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [しびれ打ち]: {0} = {1} * ( 1.0 + ( 0.5 * {2} * {3} * {4} ))\n" ,  calcScore		,calcscore	,PROchance	,tension,	validpcnt	));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.AI_MUCHI:				// 愛のムチ
			if(twh != EQUIPTYPE.WTYPE_WHIPE)
			{	dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [愛のムチ]: 武器違い {0} = {1}\n" , twh, -1));
				return -1;}
			if(dmgInfo!=null && unit_t!=null)
			{
				float calcscore		= dmg;
				int tension			= (int)unit_t.GetTensionLevel();
				int validpcnt		= GetNotStatusNumInGroup(0xC001A);
				int spellLevel		= unit_t.GetSpellDefence(SPELL_DEFENCE.PARALYSIS);
				float PROchance	= (spellLevel<=2 ? 0.25f : 0);
				float calcScore	= calcscore * (1 + 0.5f * PROchance * tension * validpcnt);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [愛のムチ]: {0} = {1} * ( 1.0 + ( 0.5 * {2} * {3} * {4} ))\n" ,  calcScore		,calcscore	,PROchance	,tension,	validpcnt	));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.LADY_WHIP:				// レディウィップ
			if(twh != EQUIPTYPE.WTYPE_WHIPE)
			{	dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [レディウィップ]: 武器違い {0} = {1}\n" , twh, -1));
				return -1;}
			if(dmgInfo!=null && unit_a!=null)
			{
				int atkHitPoint		= unit_a.GetHp();
				int atkHitPointMax	= unit_a.GetHpMax();
				float atkHitPointRate	= (float)atkHitPoint / (float)atkHitPointMax;
				
				ACTION_DATA ptr		=dq_battle.monsterAI.getActionDataPtr(nowa.action_id);
				float usedMP		=(ptr!=null ? unit_a.GetUseMp( ptr.usedMP ) : 0);
					
				float hpFactor		= (atkHitPointRate>=0.8f ? 0.8f
										: (atkHitPointRate>=0.6f ? 1.0f : 1.2f));
				// Same shape as the sword case but the drain is one eighth of the damage, limited
				// to the missing HP. For example, dmg 80 with 30 HP missing gives 10.
				float normDmg		= dmg / 8;
				float limitValue	= atkHitPointMax-atkHitPoint;
				float limitedDmg	= (normDmg >= limitValue ? limitValue : normDmg);
				float calcScore		= dmg + (limitedDmg * hpFactor - usedMP*2);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [レディウィップ]: {0} = {1} + (({2} * {3}) - ({4} * 2))\n" , calcScore, dmg,limitedDmg,hpFactor,usedMP));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.QUEEN_WHIP:				// クィーンウィップ
			if(twh != EQUIPTYPE.WTYPE_WHIPE)
			{	dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [クィーンウィップ]: 武器違い {0} = {1}\n" , twh, -1));
				return -1;}
			if(dmgInfo!=null && unit_a!=null)
			{
				int atkHitPoint		= unit_a.GetHp();
				int atkHitPointMax	= unit_a.GetHpMax();
				float atkHitPointRate	= (float)atkHitPoint / (float)atkHitPointMax;
				
				ACTION_DATA ptr		= dq_battle.monsterAI.getActionDataPtr(nowa.action_id);
				float usedMP		= (ptr!=null ? unit_a.GetUseMp( ptr.usedMP ) : 0);
					
				float hpFactor		= (atkHitPointRate>=0.8f ? 0.8f
										: (atkHitPointRate>=0.6f ? 1.0f : 1.2f));
				// The drain is one quarter of the damage. Example: dmg 80 with 12 HP missing gives
				// min(20, 12) = 12.
				float normDmg		= dmg / 4;
				float limitValue	= atkHitPointMax-atkHitPoint;
				float limitedDmg	= (normDmg >= limitValue ? limitValue : normDmg);
				float calcScore		= dmg + (limitedDmg * hpFactor - usedMP*2);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [クィーンウィップ]: {0} = {1} + (({2} * {3}) - ({4} * 2))\n" , calcScore, dmg,limitedDmg,hpFactor,usedMP));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.NAGE_KISS:				// 投げキッス
			if(dmgInfo!=null && unit_t!=null)
			{
				float calcscore		= dmg;
				int tension			= (int)unit_t.GetTensionLevel();
				int validpcnt		= GetNotStatusNumInGroup(0xC001A);
				int spellLevel		= unit_t.GetSpellDefence(SPELL_DEFENCE.SKIPTURN);
				float PROchance	= (spellLevel<=2 ? 0.125f : 0);
				float calcScore	= calcscore * (1 + 0.5f* PROchance * tension * validpcnt);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [投げキッス]: {0} = {1} * ( 1.0 + ( 0.5 * {2} * {3} * {4} ))\n" , calcScore,calcscore, PROchance ,tension, validpcnt		));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.SEXY_BEAM:				// セクシービーム
			if(dmgInfo!=null && unit_t!=null)
			{
				float calcscore		= dmg;
				int spellLevel		= unit_t.GetSpellDefence(SPELL_DEFENCE.MEDAPANI);
				int tension			= (int)unit_t.GetTensionLevel();
				float madCHANCE	= (spellLevel<=0 ? 1.0f : (spellLevel<=1 ? 0.85f : (spellLevel<=2 ? 0.5f : 0)));
				float calcScore	= calcscore * (1 + 0.4f * madCHANCE * tension);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [セクシービーム]: {0} = {1} * ( 1.0 + ( 0.4 * {2} * {3} ))\n" , calcScore,calcscore	,madCHANCE	,tension	));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.RARIHO_ARROW:			// ラリホーアロー	
			if(twh != EQUIPTYPE.WTYPE_BOWGAN && twh != EQUIPTYPE.WTYPE_BOW_BIG && twh != EQUIPTYPE.WTYPE_BOW_SMALL)
			{	dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [ラリホーアロー]: 武器違い {0} = {1}\n" , twh, -1));
				return -1;}
			if(dmgInfo!=null && unit_t!=null)
			{
				float calcscore		= dmg;
				int spellLevel		= unit_t.GetSpellDefence(SPELL_DEFENCE.RARIHO);
				int tension			= (int)unit_t.GetTensionLevel();
				int validpcnt		= GetNotStatusNumInGroup(0xC001A);
				float slpCHANCE	= (spellLevel<=0 ? 1.0f : (spellLevel<=1 ? 0.85f : (spellLevel<=2 ? 0.5f : 0)));
				float calcScore	= calcscore * (1+ 0.5f * slpCHANCE * tension * validpcnt);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [ラリホーアロー]: {0} = {1} * ( 1.0 + ( 0.5 * {2} * {3} * {4} ))\n" ,calcScore,calcscore	,slpCHANCE	,tension	,validpcnt ));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.FAIRY_ARROW:				// 妖精の矢
			if(twh != EQUIPTYPE.WTYPE_BOWGAN && twh != EQUIPTYPE.WTYPE_BOW_BIG && twh != EQUIPTYPE.WTYPE_BOW_SMALL)
			{	dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [妖精の矢]: 武器違い {0} = {1}\n" , twh, -1));
				return -1;}
			if(dmgInfo!=null && unit_a!=null)
			{
				float calcscore		= dmg;
				int curMp			= unit_a.GetMp();
				int maxMp			= unit_a.GetMpMax();
				// The MP gain is one sixteenth of the damage, limited to the missing MP, and
				// counts double. For example, dmg 160 with 4 MP missing gives 160 + 4 × 2 = 168.
				float limitedDmg0	= calcscore / 16;
				float SpareDmg		= maxMp - curMp ;
				float limitedDmg	= (limitedDmg0 < SpareDmg ? limitedDmg0 : SpareDmg);
				float calcScore		= calcscore + limitedDmg * 2;
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [妖精の矢]: {0} = {1} + ( {2} * 2 )\n" , calcScore,calcscore,limitedDmg));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.SERIREI_YA:				// 精霊の矢
			if(twh != EQUIPTYPE.WTYPE_BOWGAN && twh != EQUIPTYPE.WTYPE_BOW_BIG && twh != EQUIPTYPE.WTYPE_BOW_SMALL)
			{	dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [精霊の矢]: 武器違い {0} = {1}\n" , twh, -1));
				return -1;}
			if(dmgInfo!=null && unit_a!=null)
			{
				float calcscore		= dmg;
				int curMp			= unit_a.GetMp();
				int maxMp			= unit_a.GetMpMax();
				// Same as the fairy arrow case but with one eighth of the damage.
				float limitedDmg0	= calcscore / 8;
				float limitedDmg	= (limitedDmg0 < maxMp-curMp)?limitedDmg0 : (maxMp - curMp);
				float calcScore		= calcscore + limitedDmg * 2;
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [精霊の矢]: {0} = {1} + ( {2} * 2 )\n" , calcScore,calcscore,limitedDmg));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.NEEDLE_SHOT:				// ニードルショット
			if(twh != EQUIPTYPE.WTYPE_BOWGAN && twh != EQUIPTYPE.WTYPE_BOW_BIG && twh != EQUIPTYPE.WTYPE_BOW_SMALL)
			{	dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [ニードルショット]: 武器違い {0} = {1}\n" , twh, -1));
				return -1;}
			if(dmgInfo!=null && unit_t!=null)
			{
				float calcscore		= dmg;
				int spellLevel		= unit_t.GetSpellDefence(SPELL_DEFENCE.ZAKI);
				float krCHANCE	= (spellLevel<=2 ? 0.0625f : 0);
				float calcScore	= calcscore * (1 + 0.5f * krCHANCE);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [ニードルショット]: {0} = {1} * ( 1.0 + ( 0.5 * {2} ))\n" , calcScore,calcscore,krCHANCE));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.NEEDLE_RUSH:				// ニードルラッシュ
			if(twh != EQUIPTYPE.WTYPE_BOWGAN && twh != EQUIPTYPE.WTYPE_BOW_BIG && twh != EQUIPTYPE.WTYPE_BOW_SMALL)
			{	dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [ニードルラッシュ]: 武器違い {0} = {1}\n" , twh, -1));
				return -1;}
			if(dmgInfo!=null && unit_t!=null)
			{
				float calcscore		= dmg;
				int spellLevel		= unit_t.GetSpellDefence(SPELL_DEFENCE.ZAKI);
				float krCHANCE	= (spellLevel<=2 ? 0.0625f : 0);
				// Same chance as the single shot, multiplied by a further 3.5.
				float calcScore	= calcscore * (1 + 0.5f * krCHANCE * 3.5f);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [ニードルラッシュ]: {0} = {1} * ( 1.0 + ( 0.5 * {2} * 3.5 ))\n" , calcScore,calcscore,krCHANCE));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.MIRACLE_MOON:			// ミラクルムーン
			if(dmgInfo!=null && unit_a!=null)
			{
				int atkHitPoint		= unit_a.GetHp();
				int atkHitPointMax	= unit_a.GetHpMax();
				float atkHitPointRate	= (float)atkHitPoint / (float)atkHitPointMax;
				
				ACTION_DATA ptr		=dq_battle.monsterAI.getActionDataPtr(nowa.action_id);
				float usedMP		=(ptr!=null ? unit_a.GetUseMp( ptr.usedMP ) : 0);
					
				float hpFactor		= (atkHitPointRate>=0.8f ? 0.8f
										: (atkHitPointRate>=0.6f ? 1.0f : 1.2f));
				float normDmg		= dmg / 4;
				float limitValue	= atkHitPointMax-atkHitPoint;
				float limitedDmg	= (normDmg >= limitValue ? limitValue : normDmg);
				float calcScore		= dmg + (limitedDmg * hpFactor - usedMP*2);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [ミラクルムーン]: {0} = {1} + (({2} * {3}) - ({4} * 2))\n" , calcScore, dmg,limitedDmg,hpFactor,usedMP));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.ANGEL_EYE:				// 天使の眼差し
			if(dmgInfo!=null && unit_t!=null)
			{
				float calcscore		= dmg;
				int spellLevel		= unit_t.GetSpellDefence(SPELL_DEFENCE.PARALYSIS);
				int tension			= (int)unit_t.GetTensionLevel();
				int validpcnt		= GetNotStatusNumInGroup(0xC001A);
				float PROchance	= (spellLevel<=2 ? 0.125f : 0);
				float calcScore	= calcscore * (1 + 0.5f * PROchance * tension * validpcnt);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [天使の眼差し]: {0} = {1} * ( 1.0 + ( 0.5 * {2} * {3} * {4} ))\n" ,  calcScore		,calcscore	,PROchance	,tension,	validpcnt	));
				return calcScore;
			}
			break;
		case ACTION_LIST_E.MIWAKU_NO_MANAZASHI:		// 魅惑の眼差し
			if(dmgInfo!=null && unit_t!=null)
			{
				float calcscore		= dmg;
				int spellLevel		= unit_t.GetSpellDefence(SPELL_DEFENCE.PARALYSIS);
				int tension			= (int)unit_t.GetTensionLevel();
				int validpcnt		= GetNotStatusNumInGroup(0xC001A);
				float PROchance	= (spellLevel<=2 ? 0.25f : 0);
				float calcScore	= calcscore * (1 + 0.5f * PROchance * tension * validpcnt);
				dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [天使の眼差し]: {0} = {1} * ( 1.0 + ( 0.5 * {2} * {3} * {4} ))\n" , calcScore		,calcscore	,PROchance	,tension,	validpcnt	));
				return calcScore;
			}
			break;
		default:
			// The ordinary attack is scored by the equipped weapon's item number. Unlisted weapons
			// and every other action keep the plain calc value.
			if( CCalcStack.normal_action_id == nowa.action_id )		// 通常攻撃は装備武器ごとに計算
			{
				int wpid	= m_act_char.pCharInfo.GetEquipItemNo(EQUIP_ITEM.EQUIP_ITEM_WEAPON);
				switch(wpid)
				{
				case 14:		// きせきのつるぎ
				case 15:
				case 47:
					if(dmgInfo!=null && unit_a!=null)
					{
						int atkHitPoint		= unit_a.GetHp();
						int atkHitPointMax	= unit_a.GetHpMax();
						float atkHitPointRate	= (float)atkHitPoint / (float)atkHitPointMax;
						float hpFactor		= (atkHitPointRate>=0.8f ? 0.8f
												: (atkHitPointRate>=0.6f ? 1.0f : 1.2f));
						// Like MIRACLE_MOON but with no MP cost term.
						float normDmg		= dmg / 4;
						float limitValue	= atkHitPointMax-atkHitPoint;
						float limitedDmg	= (normDmg >= limitValue ? limitValue : normDmg);
						float calcScore		= dmg + (limitedDmg * hpFactor);
						dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [きせきのつるぎ]: {0} = {1} + ( {2} * {3} )\n" , calcScore,dmg,limitedDmg,hpFactor));
						return calcScore;
					}
					break;
				case 19:		// もろはのつるぎ改
					if(dmgInfo!=null)
					{
						float calcscore		= dmg;
						float calcScore		= calcscore*1.25f;
						dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [もろはのつるぎ改]: {0} = {1} * 1.25\n" , calcScore,calcscore));
						return calcScore;
					}
					break;
				case 6:			// まどろみの剣
					if(dmgInfo!=null && unit_t!=null)
					{
						float calcscore		= dmg;
						int spellLevel		= unit_t.GetSpellDefence(SPELL_DEFENCE.RARIHO);
						int tension			= (int)unit_t.GetTensionLevel();
						int validpcnt		= GetNotStatusNumInGroup(0xC001A);
						float PROchance		= (spellLevel<=0 ? 1.0f : (spellLevel<=1 ? 0.85f : (spellLevel<=2 ? 0.5f : 0)));
						// Tension is divided by 6 before it is multiplied in. For example, tension
						// 3 halves the sleep term.
						float calcScore		= calcscore * (1 + 0.5f * PROchance * (float)tension / 6 * validpcnt);
						dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [まどろみの剣]: {0} = {1} * ( 1.0 + ( 0.5 * {2} * {3} / 6 * {4} ))\n" , calcScore	,calcscore,	PROchance	,tension,	validpcnt	));
						return calcScore;
					}
					break;
				case 27:		// 堕天使のレイピア
					if(dmgInfo!=null && unit_t!=null)
					{
						float calcscore		= dmg;
						int spellLevel		= unit_t.GetSpellDefence(SPELL_DEFENCE.MEDAPANI);
						int tension			= (int)unit_t.GetTensionLevel();
						int validpcnt		= GetNotStatusNumInGroup(0xC001A);
						float madCHANCE		= (spellLevel<=0 ? 1.0f : (spellLevel<=1 ? 0.85f : (spellLevel<=2 ? 0.5f : 0)));
						float calcScore		= calcscore * (1 + 0.4f * madCHANCE * (float)tension / 4 * validpcnt);
						dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [堕天使のレイピア]: {0} = {1} * ( 1.0 + ( 0.4 * {2} * {3} / 4 * {4} ))\n" , calcScore	,calcscore	,madCHANCE	,tension	,validpcnt ));
						return calcScore;
					}
					break;
				case 103:		// エロスの弓
					if(dmgInfo!=null && unit_t!=null)
					{
						float calcscore		= dmg;
						int spellLevel		= unit_t.GetSpellDefence(SPELL_DEFENCE.MEDAPANI);
						int tension			= (int)unit_t.GetTensionLevel();
						int validpcnt		= GetNotStatusNumInGroup(0xC001A);
						float madCHANCE		= (spellLevel<=0 ? 1.0f : (spellLevel<=1 ? 0.85f : (spellLevel<=2 ? 0.5f : 0)));
						float calcScore		= calcscore * (1 + 0.4f * madCHANCE * (float)tension / 8 * validpcnt);
						dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [エロスの弓]: {0} = {1} * ( 1.0 + ( 0.4 * {2} * {3} / 8 * {4} ))\n" , calcScore	,calcscore	,madCHANCE	,tension	,validpcnt ));
						return calcScore;
					}
					break;
				case 46:		// デーモンスピア
					if(dmgInfo!=null && unit_t != null)
					{
						float calcscore		= dmg;
						int spellLevel		= unit_t.GetSpellDefence(SPELL_DEFENCE.ZAKI);
						float krCHANCE	= (spellLevel<=2 ? 0.125f : 0);
						float calcScore	= calcscore * (1 + 0.6f * krCHANCE / 8);
						dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [デーモンスピア]: {0} = {1} * ( 1.0 + ( 0.6 * {2} / 8 ))\n" , calcScore,calcscore, krCHANCE ));
						return calcScore;
					}
					break;
				case 32:		// どくがのナイフ
					if(dmgInfo!=null && unit_t!=null)
					{
						float calcscore		= dmg;
						int tension			= (int)unit_t.GetTensionLevel();
						int validpcnt		= GetNotStatusNumInGroup(0xC001A);
						int spellLevel		= unit_t.GetSpellDefence(SPELL_DEFENCE.POISON);
						float psCHANCE		= (spellLevel<=2 ? 0.125f : 0);
						float calcScore		= calcscore * (1 + 0.4f * psCHANCE * (float)tension / 8 * validpcnt);
						dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [どくがのナイフ]: {0} = {1} * ( 1.0 + ( 0.4 * {2} * {3} / 8 * {4} ))\n" , calcScore,calcscore	,psCHANCE	,tension	,validpcnt ));
						return calcScore;
					}
					break;
				case 37:		// こあくまのナイフ
				case 96:
					if (dmgInfo!=null && unit_a!=null && unit_t!=null)
					{
						float calcscore		= dmg;
						int spellLevel		= unit_t.GetSpellDefence(SPELL_DEFENCE.MAHOTORA);
						int tension			= unit_a.GetMp();
						int upperBoundValue		= unit_a.GetMpMax();
						// The MP gain is limited to the smaller of 8 and the missing MP, then
						// scaled by 2 × chance / 4. For example, 5 MP missing at resistance 0
						// gives dmg + 2.5.
						float limitedValue	= (upperBoundValue-tension<8 ? upperBoundValue-tension : 8);
						float madCHANCE		= (spellLevel<=0 ? 1.0f : (spellLevel<=1 ? 0.85f : (spellLevel<=2 ? 0.5f : 0)));
						float calcScore		= calcscore + (float)limitedValue * 2 * madCHANCE / 4;
						dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [こあくまのナイフ]: {0} = {1} + ( {2} * 2 * {3} / 4 )\n" , calcScore,calcscore,limitedValue,madCHANCE ));
						return calcScore;
					}
					break;
				case 85:		// 斬魔刀
					if(dmgInfo!=null && unit_t!=null)
					{
						float calcscore		= dmg;
						int validpcnt		= GetNotStatusNumInGroup(0x8000);
						int spellLevel		= unit_t.GetSpellDefence(SPELL_DEFENCE.MAHOTON);
						float mtktCHANCE	= (spellLevel<=2 ? 0.125f : 0);
						float calcScore	= calcscore * (1 + 0.2f * mtktCHANCE / 8 * validpcnt);
						dq_player_ai.AI_PRINTF( String.Format("TOUCH スコア計算 [斬魔刀]: {0} = {1} * ( 1.0 + ( 0.2 * {2} / 8 * {3} ))\n" ,calcScore, calcscore,mtktCHANCE, validpcnt));
						return calcScore;
					}
					break;
				}
			}
			break;
		}
		}
		// Reached when no case returned: unlisted actions, missing damage or target data, or an
		// ordinary attack with an unlisted weapon.
		return dmg;
	}
	
	// **********************************指定状態でない敵の数
	private int GetNotStatusNumInGroup(long nst){
		// Starts at the list head itself and goes to the end of the list, with no end marker check
		// and no check that a monster is alive. Every monster entry that does not have any of the
		// masked states is counted.
		ACTION_CHAR_LIST listpointer = m_action_char_list;
		int maxnum = 0;
		while(listpointer!=null){
			BTL_CHARA_INFO cinfo = listpointer.pCharInfo;
			if(cinfo!=null && cinfo.IsSide()==GROUP_ABSID.MONSTER && 
				!cinfo.CheckState(nst)) maxnum ++ ;
			listpointer = listpointer.nextQueue;
		}
		return maxnum;
	}
}
