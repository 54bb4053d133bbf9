/*
 * Holds the ordered list of actions that make up a battle result and reads it through a cursor
 * kept inside the list manager. GetStart moves that cursor to the head, each Get returns the next
 * action, Back steps it back and GetEnd moves it to the tail. NewAction adds an action for the
 * caller to fill in, Reset empties the list, and GetNum reports its size. PrintResult walks the
 * same cursor to build one debug text block describing every action and each outcome attached to
 * it, then passes the whole text to the battle result printer. Because the cursor is shared,
 * PrintResult moves it for any other reader of this object.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// Present and absent objects are told apart throughout by explicit (bool) casts rather than by
/// comparing with null.
/// </summary>
public class brsCActionResult : CppClass 
{
    /// <summary>
    /// Owns all actions of this result and also carries the single read position that GetStart,
    /// Get, Back and GetEnd move, so every reader of this object shares one position.
    /// </summary>
    protected CListMan<brsCAction> m_ActionList = new CListMan<brsCAction>();

    /// <summary>
    /// Nothing to set up here, because the field initializer has already created the list.
    /// </summary>
    public brsCActionResult()
	{
    }
    //---------

	/**
	 * 行動リストが作られている事を前提にリストからポインタを取得する準備をする
	 */
	// リストの検索開始位置を返す＝＞先頭に移動
	public void GetStart()	{  m_ActionList.GetStart();  }

	/**
	 * 行動リストが作られている事を前提に
	 */
	public brsCAction Get()	{  int cnt = 0;  return m_ActionList.Get(out cnt);  }

	/**
	 * 行動リストが作られている事を前提にリストを戻す
	 */
	public void Back()	{  m_ActionList.Back();  }//戻す
	
	// リストの検索開始位置を返す＝＞後転に移動
	public void GetEnd()	{  m_ActionList.GetEnd();  }

	// リスト取得
	public int GetNum()    {  return( m_ActionList.GetNum() );  }

    // リスト初期化
    public void Reset() { m_ActionList.AllRemove();  }


    /// <summary>
    /// The returned action comes from m_ActionList itself, so once the caller fills it in it is
    /// among the entries that Get returns and PrintResult reports.
    /// </summary>
    public brsCAction NewAction()
    {
        return m_ActionList.NewList();
    }

    // リザルトの内容を出力する（デバッグ用）
    public void PrintResult()
    {
		// The report is built up in one string and reaches brsPrintf in a single call at the end.
		string st=string.Empty;
        st += string.Format("------------- PrintResult -------------\n");
        // Rewinds the shared cursor so the walk begins at the first action, wherever earlier reads
        // left it.
        this.GetStart();			// リスト初期化

        brsCAction pAction; 
        // cnt only numbers the actions in the report, starting at 0 for the first one.
        int cnt = 0;
        // The loop continues only while the bool conversion of the returned action is true, and
        // each pass reports one action.
        while( (bool)(pAction = this.Get()) )
        {
            st += string.Format("*** Action Time [{0}]***\n", cnt);
            cnt++;
            
            // All values are read up front. The three info objects hold the target before the
            // action, the target after it, and the actor, and later sections print before > after
            // pairs from them.
            int actorID = pAction.GetActorInfoID();
            int targetID = pAction.GetTargetInfoID();
            int cntactorID = pAction.GetCntActorInfoID();
            int actorUnitID = pAction.GetActorUnitID();
            int targetUnitID = pAction.GetTargetUnitID();
            ACTION_LIST_E actionID = pAction.GetActionID();
            int actioncall = pAction.GetActionCallCnt();
            int targetgnum = pAction.GetTargetGroupNum();
            int targetgoffset = pAction.GetTargetGroupOffset();
            int groupnum = pAction.GetGroupActNum();
            int groupcnt = pAction.GetGroupActCnt();
            brsCTargetInfo ptargetinfo = pAction.GetBeforeInfo();
            brsCTargetInfo pafterinfo = pAction.GetAfterInfo();
            brsCTargetInfo pactorinfo = pAction.GetActorInfo();
            int causeitemno = pAction.GetCauseItemNo();
            int techNum = pAction.GetTeamTechNum();
            int techCnt = pAction.GetTeamTechCnt();

            // ステータスは名前出力
            string actorName;
        	// Names for the actor, the target and the counter actor are looked up once, so every
        	// branch below can print them directly.
        	btl_rslt.get_chara_name(actorID, out actorName);
            string targetName;
        	btl_rslt.get_chara_name(targetID, out targetName);
            string cntactorName;
            btl_rslt.get_chara_name(cntactorID, out cntactorName);

            // When an item caused the action (item number above 0), its name is printed first. If
            // there is also no counter actor (negative ID), the item name replaces the counter
            // actor's name, so causeitemno 5 with cntactorID -1 shows the item's name before
            // 'Spell Reflect' or 'Additional effect'.
            if (causeitemno > 0)
            {
                string causeItemName;
		        btl_rslt.get_item_name(causeitemno, out causeItemName);
                st += string.Format("{0} Effective\n", causeItemName);
                if (cntactorID < 0)
                    cntactorName = causeItemName;
            }

            // A counter action is reported only as source . target. A normal action instead prints
            // the defense and agility of actor and target, plus the group position and group
            // action counters.
            if (pAction.GetCounterFlag() == true)
            {
                if (pAction.GetSpellReflect() == true)
                {
                    st += string.Format("{0} . {1} Spell Reflect\n", cntactorName, targetName);
                }
                else
                {
            	    st += string.Format("{0} . {1} Additional effect\n", cntactorName, targetName);
                }
            }
            else
            {
            	st += string.Format("{0}(d{1},a{2}) . {3}(d{4},a{5}) \n",
            		 actorName, pactorinfo.GetDefensePts(), pactorinfo.GetAgilityPts(),
                     targetName, ptargetinfo.GetDefensePts(), ptargetinfo.GetAgilityPts());
                // Offsets and counters are 0-based and printed 1-based against their totals, so
                // targetgoffset 0 with targetgnum 3 shows 'G pos(1/3)'.
                st += string.Format("  G pos({0}/{1}) G action({2}/{3})\n",(targetgoffset + 1), targetgnum, (groupcnt + 1), groupnum);
            }

            // Printed only when a team technique is involved. techCnt is 0-based, so the first of
            // 2 prints 1/2.
            if (techNum > 0)
            {
                st += string.Format(" Team Tech {0}/{1}\n", techCnt+1, techNum);
            }

            // The action is shown both as its enum value and as the display name from btl_mess,
            // followed by the call count.
            st += string.Format("  Action={0}:{1}, Action {2} Times\n",actionID, btl_mess.GetActionName(actionID), actioncall);

            // 対象不処理
            if (pAction.IsEffectiveAction() == false)
            {
                st += string.Format("    No Effective\n");
            }

            // Each result below is tested with its own bool cast. An action can carry several of
            // them, and each one present adds its own section in this fixed order.
            brsCDamage pDamage = pAction.GetDamageResult();
            brsCHeal pHeal = pAction.GetHealResult();
            brsCMpDamage pMpDamage = pAction.GetMpDamageResult();
            brsCMpHeal pMpHeal = pAction.GetMpHealResult();
            brsCTame pTame = pAction.GetTameResult();
            brsCStatusOnOff pStatusOnOff = pAction.GetStatusOnOffResult();
            brsCDeath pDeath = pAction.GetDeathResult();
            brsCRevival pRevival = pAction.GetRevivalResult();
            brsCCallFamily pCall = pAction.GetCallFamilyResult();
            brsCCallFriend pcallFriend = pAction.GetCallFriendResult();
            brsCMetamorphose pMeta = pAction.GetMetamorphoseResult();

            brsCFailed  pFailed = pAction.GetFailedResult();
            brsCNoAction pNoAction = pAction.GetNoActionResult();
            brsCNG pNG = pAction.GetNGResult();
            brsCEtc pEtc = pAction.GetEtcResult();


            // ダメージ
            if((bool)pDamage && (bool)pDamage && (bool)ptargetinfo && (bool)pafterinfo)
            {
                // This section runs only when the before and after info are both present, since
                // its HP line reads from both. A reserved damage and a critical hit each add their
                // own line before the amount.
                if (pDamage.IsReserveDmg())
                {
                    st += string.Format("    Damage Reserve\n");
                }
                if (pDamage.GetKaishinFlag())
                {
                    st += string.Format("    Critical Hit!!\n");
                }
                st += string.Format("    Damage {0} pt\n",pDamage.GetValue());
                st += string.Format("      HP = {0} > {1}\n",ptargetinfo.GetHP(), pafterinfo.GetHP());

				// A hit that ended sleep also reports the status value that was cleared.
				if( pDamage.IsRecoverSleep() )
				{	/*補足の睡眠解除情報*/
					st += string.Format("      status OFF {0}\n",pDamage.GetClrStatus() );
				}
            }
            // 回復
            if ((bool)pHeal)
            {
                // Heal prints the amount and then the HP change, read from the before and after
                // info.
                st += string.Format("    Heal {0} pt\n",pHeal.GetValue());
                st += string.Format("      HP = {0} > {1}\n",ptargetinfo.GetHP(),pafterinfo.GetHP());
            }

            // MPダメージ
            if ((bool)pMpDamage)
            {
                // The MP damage and MP heal sections mirror each other: the amount, then MP before
                // > after.
                st += string.Format("    MP damage {0} pt\n",pMpDamage.GetValue());
                st += string.Format("      MP = {0} > {1}\n",ptargetinfo.GetMP(), pafterinfo.GetMP());
            }

            // MP回復
            if ((bool)pMpHeal)
            {
                st += string.Format("    MP heal {0} pt\n",pMpHeal.GetValue());
                st += string.Format("      MP = {0} > {1}\n",ptargetinfo.GetMP(), pafterinfo.GetMP());
            }

            // ためる増加減算値
            if ((bool)pTame)
            {
                // The exact value -9999999 prints 'Psyche off' instead of an amount. Any other
                // value, including 0, is printed as the amount.
                if(pTame.GetValue() == -9999999)
                {
                    st += string.Format("    Psyche off\n");
                }else
                {
                    st += string.Format("    Psyche {0}\n",pTame.GetValue());
                }
                st += string.Format("      Times = {0} > {1}\n",ptargetinfo.GetTame(), pafterinfo.GetTame());
                // EnableTimes and Tension come from the tame result itself, not from the target
                // info.
                st += string.Format("      EnableTimes = {0} Tension = {1}\n",pTame.GetEffectiveTame(),pTame.GetTensionVolume());
            }

            // ステータス付与・解除
            if ((bool)pStatusOnOff)
            {
                // Prints the effect type and probability, then Success or Fail. The on flags, off
                // flags and resulting status are each shown as a number and as marks from the
                // monster AI helper.
                st += string.Format("    StatusChange {0}(prob={1}) \n" , pStatusOnOff.GetEffectType(), pStatusOnOff.GetProb());
                if (pStatusOnOff.Success())
                {
                    st += string.Format("Success\n");
                }
                else
                {
                    st += string.Format("Fail\n");
                }
                st += string.Format("     on ={0} {1}\n", pStatusOnOff.GetStatusOnFlag(), dq_battle.monsterAI.GetStatusMarkAll(pStatusOnOff.GetStatusOnFlag()));
                st += string.Format("     off={0} {1}\n", pStatusOnOff.GetStatusOffFlag(), dq_battle.monsterAI.GetStatusMarkAll(pStatusOnOff.GetStatusOffFlag()));
                st += string.Format("       Status {0} > {1} {2}\n",ptargetinfo.GetStatus(), pafterinfo.GetStatus(), dq_battle.monsterAI.GetStatusMarkAll(pafterinfo.GetStatus()));
                // ステータスアップダウンによる変化（防御、素早さ）
                int defChg = pStatusOnOff.GetChgDef();
                // Defense and speed lines appear only when their change is non-zero. bafterTame is
                // read from the before info and afterTame from the after info, so the Psyche line
                // appears only when the tame count differs between them.
                int agiChg = pStatusOnOff.GetChgAgi();
                int bafterTame = ptargetinfo.GetTame();
                int afterTame = pafterinfo.GetTame();
                if (defChg != 0)
                {
                    st += string.Format("       Defence {0}  {1}.{2}\n", defChg,ptargetinfo.GetDefensePts(),pafterinfo.GetDefensePts());
                }
                if (agiChg != 0)
                {
                    st += string.Format("       Speed   {0}  {1}.{2}\n", agiChg,ptargetinfo.GetAgilityPts(),pafterinfo.GetAgilityPts()); 
                }
                if (bafterTame != afterTame)
                {
                    st += string.Format("       Psyche = {0} > {1}\n", bafterTame, afterTame);                    
                }
            }

            // 一撃死させる
            if ((bool)pDeath)
            {
                // The zibaku flag only selects the label. The probability and then Success or Fail
                // are printed in both cases.
                if (pDeath.GetZibakuFlag())
                {
                    st += string.Format("    自爆 (prob={0}) \n" , pDeath.GetProb());
                }
                else
                {
                    st += string.Format("    Instant death (prob={0}) \n" , pDeath.GetProb());
                }
                if (pDeath.Success())
                {
                    st += string.Format("Success\n");
                }
                else
                {
                    st += string.Format("Fail\n");
                }
            }

            // 復活
            if ((bool)pRevival)
            {
                st += string.Format("    復活(prob={0}) \n", pRevival.GetProb());
                // Success is checked first, so only a failed revival on a living target prints
                // 'Not Dead'. Every other failure prints 'Fail', and the HP change follows in all
                // cases.
                if (pRevival.Success())
                {
                    st += string.Format("Success\n");
                }else if(pRevival.TargetIsAlive())
                {
                    st += string.Format("Not Dead\n");
                }
                else
                {
                    st += string.Format("Fail\n");
                }
                st += string.Format("      HP = {0} > {1}\n",ptargetinfo.GetHP(),pafterinfo.GetHP());
            }

            // Failed アクション失敗 
            if ((bool)pFailed)
            {
                st += string.Format("     Action Fail \n");
                // This switch has no default, so a cause not listed here adds no line after
                // 'Action Fail'.
                BTL_TARGET_STAT FailedCause = pFailed.GetFailedCause();
                switch (FailedCause)
                {
                    case BTL_TARGET_STAT.NOT_EXIST:
                        // 存在しない	
                        st += string.Format("Not Existed\n");
                        break;
                    case BTL_TARGET_STAT.DEAD:
                        // 死んでいる	
                        st += string.Format("Dead\n");
                        break;
                    case BTL_TARGET_STAT.ASTRON:
                        // アストロン状態
                        st += string.Format("Astron\n");                 
                        break;
                    case BTL_TARGET_STAT.MAHOKANTA:
                        // マホカンタにかかっている
                        st += string.Format("Mahokanta\n");                                     
                        break;
                    case BTL_TARGET_STAT.MIKAWASHI:
                        // 逃げられた
                        st += string.Format("Faint\n");                  
                        break;
                    case BTL_TARGET_STAT.MISS:
                        // 外れた（回避率）
                        st += string.Format("Attack Miss\n");                                     
                        break;
                    case BTL_TARGET_STAT.JUDGE:
                        // スクリプト判定処理で失敗
                        st += string.Format("スクリプト判定処理で失敗\n");                          
                        break;
                        
                }
            }

            // NoAction アクション無効 
            if ((bool)pNoAction)
            {
                st += string.Format("     Action Disable ");

                // An unlisted reason falls to default and prints the raw enum value, so every
                // no-action report ends its line.
                BTL_END_STAT emReason = pNoAction.GetNoActionCasue();
                switch (emReason)
                {
                    case BTL_END_STAT.RUNAWAY_NG:
                        st += string.Format("Flee Fail\n");  
                        break;
                    case BTL_END_STAT.RECOVERY:
                        st += string.Format("Status Recover\n");  
                        break;
                    case BTL_END_STAT.ASTRON:
                        st += string.Format("Astron\n");  
                        break;
                    case BTL_END_STAT.PARALYSIS:
                        st += string.Format("Palalysis\n");  
                        break;
                    case BTL_END_STAT.SLEEP:
                        st += string.Format("Sleep\n");  
                        break;
                    case BTL_END_STAT.DEAD:
                        st += string.Format("Dead\n");  
                        break;
                    default:
                        st += string.Format("Reason={0}\n",emReason);
                        break;
                }
            }

            // NG 開始不可 
            if ((bool)pNG)
            {
                st += string.Format("     Action NG \n");

                // As with the no-action reasons, an unlisted NG cause prints its raw enum value
                // through default.
                BTL_CHECK_ACTSTS emReason = pNG.GetNGCasue();
                switch (emReason)
                {
                    case BTL_CHECK_ACTSTS.NGMP:
                        st += string.Format("MP NG\n");  
                        break;
                    case BTL_CHECK_ACTSTS.MAHOTON:
                        st += string.Format("Fizzle\n");  
                        break;
                    case BTL_CHECK_ACTSTS.NOT_SPELL_EFFECTIVE:
                        st += string.Format("Invalidity\n");  
                        break;
                    case BTL_CHECK_ACTSTS.NOT_CALLTEAM:
                        st += string.Format("Call Team\n");  
                        break;
                    case BTL_CHECK_ACTSTS.ODORIHUJI:
                        st += string.Format("踊り封じ\n");  
                        break;
                    default:
                        st += string.Format("Reason={0}\n",emReason);
                        break;
                }
            }
	
            // パラメータアップ
            brsCParamUp pParam = pAction.GetParamUpResult();
            // Each stat line appears only for a non-zero change and shows the change, then the
            // before and after values. For example, str 3 with 10 before and 13 after prints
            // 'Streangth 3  10.13'.
            if ((bool)pParam)
            {
                int str = pParam.GetStr();
                int agi = pParam.GetAgi();
                int sta = pParam.GetSta();
                int wis = pParam.GetWis();
                int mhp = pParam.GetMhp();
                int mmp = pParam.GetMmp();
                if (str != 0)
                {
                    st += string.Format("     Streangth {0}  {1}.{2}\n", str,ptargetinfo.GetStrPts(),pafterinfo.GetStrPts());
                }
                if (agi != 0)
                {
                    st += string.Format("     Agility {0}  {1}.{2}\n", agi,ptargetinfo.GetAgilityPts(),pafterinfo.GetAgilityPts());
                }
                if (sta != 0)
                {
                    st += string.Format("     Resilience {0}  {1}.{2}\n", sta,ptargetinfo.GetStaPts(),pafterinfo.GetStaPts());
                }
                if (wis != 0)
                {
                    st += string.Format("     Wisdom {0}  {1}.{2}\n", wis,ptargetinfo.GetWisPts(),pafterinfo.GetWisPts());
                }
                if (mhp != 0)
                {
                    st += string.Format("     MaxHP {0}  {1}.{2}\n", mhp, ptargetinfo.GetMaxHP(), pafterinfo.GetMaxHP());
                }
                if (mmp != 0)
                {
                    st += string.Format("     MaxMP {0}  {1}.{2}\n", mmp, ptargetinfo.GetMaxMP(), pafterinfo.GetMaxMP());
                }
            }

            // 逃げる
            brsCEscape pEscape = pAction.GetEscapeResult();
            // An escape result adds a single line with no details.
            if ((bool)pEscape)
            {
                st += string.Format("     Flee\n");
            }
	
            // なにもしない
            if ((bool)pEtc)
            {
                // An etc result adds two fixed lines with no values from the action.
                st += string.Format("     Not Action\n");
                st += string.Format("     Message・Effect Display Only\n");

            }

            // ぬすむ
            brsCSteal pSteal = pAction.GetStealResult();
            if ((bool)pSteal)
            {
                int nItemNo = pSteal.GetStealItemNo();
                int nGold = pSteal.GetStealGold();
                // On success, item and gold each print only when above 0, so a success can show
                // the item, the gold, both or neither. The probability line follows whether or not
                // the steal succeeded.
                if (pSteal.Success())
                {
                     if (nItemNo > 0)
                    {
                        string itemName = string.Empty;
                        // The item name is filled by reference into a string that starts empty.
                        itemdata.GetItemNameString(nItemNo, ref itemName);
                        st += string.Format("     {0}:{1} steel\n", nItemNo, itemName);
                    }
                    if (nGold > 0)
                    {
                        st += string.Format("     {0}Gsteel\n", nGold);
                    }
                }
                else
                {
                    st += string.Format("     steel failed\n");
                }
                st += string.Format("      xprob {0}\n",pSteal.GetProb());

            }

            // へんしん
            if ((bool)pMeta)
            {
                // Only the new unit ID is printed, not a name.
                st += string.Format("     Transform > {0}\n", pMeta.GetNewUnitID());
            }
        } 

        // Leaves the shared cursor at the tail, so code reading the list after PrintResult must
        // call GetStart first.
        this.GetEnd();

        st += string.Format("------------------------------------\n");
        // The finished block goes out in this one call, after every action has been appended.
        btl_rslt.brsPrintf(st);
    }



}
