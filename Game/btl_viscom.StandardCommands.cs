/*
 * Converts a battle ActionResultSum into visualization command objects (VIS_COMMAND_OBJ) and their
 * per-target entries (BTL_ACTION_TARGETINFO); SetVisAction_All then fills each entry from one
 * brsCAction result. Each converter walks sum.act_rslt with the GetStart/Get/GetEnd cursor. It
 * creates objects through sum.CreateVISObj, passing effect and counter slot counts, and attaches
 * entries through CreateVISTarget or CreateVISSelfReaction. The specialised converters first let
 * CreateVisCommand_NoActionResult and CreateVisCommand_NGResult consume the whole sum, and return
 * if either does. The standard converter keeps normal, counter and reflect objects in one shared
 * ActionParam. It and the MEGAZARU converter end with a pass that builds okobore objects for
 * targets whose is_standby flag is set.
 */
using UnityEngine;
//バトル/結果構造体⇒可視化指示構造体変換ルーチン
public static partial class btl_viscom
{
    /// <summary>
    /// The first pass creates at most one normal, one counter and one reflect object, each on the
    /// first result that needs it, and routes every surviving result's entry into the object for
    /// its classification. The second pass adds okobore objects for standby targets.
    /// separate_selfreaction decides whether counter reactions get their own object or share the
    /// normal one.
    /// </summary>
    public static void CreateVisCommand_Standard(ActionResultSum sum, bool separate_selfreaction = false)
    {
        // ap holds the three objects, the current object and target, and the current action and
        // target types across iterations. It is passed to SetVisAction_All by ref, so that call
        // can change the state that later iterations read.
        ActionParam ap = new ActionParam();
        ap.Initialize();

        // The threaten check below runs for the first result that passes the standby filter, which
        // need not be the first result in the list.
        bool is_first_res = true;
        brsCAction act = null;
        // before_act remembers the last result whose entry was recorded. A reflect whose
        // counter-actor id is 0 or less uses that result's target as the new actor.
        brsCAction before_act = null;
        sum.act_rslt.GetStart();

        // The loop ends when Get returns a value that tests false. Results are visited in list
        // order, and each one that survives the filter is classified as normal, counter or
        // reflect.
        while ((act = sum.act_rslt.Get()))
        {
            //行動結果の対象が死亡済みの場合は何も表示しない
            //（ただし変身・逃走の結果は除く）
            if (!act.GetMetamorphoseResult() && !act.GetEscapeResult())
            {
                // Metamorphose and escape results bypass this filter, so they are converted even
                // when the target lookup fails or the target is standby.
                int target_info_id = act.GetTargetInfoID();
                BTL_CHARA_INFO m_chara_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(target_info_id);
                if (!m_chara_info)
                {
                    continue;
                }

                if (m_chara_info.is_standby)
                {
                    continue;
                }
            }

            if (is_first_res)
            {
                is_first_res = false;

                // A THREATEN.ATTACK reaction on the first result gets its own object with no
                // effect or counter slots, created before any normal object. pVisObj is cleared
                // afterwards so the routing below does not reuse it.
                if (act.GetOdokasuReaction() == THREATEN.ATTACK)
                {
                    ap.pVisObj = sum.CreateVISObj(act, 0, 0, true);
                    if (!ap.pVisObj)
                    {
                        // A failed creation asserts in debug builds, and break leaves only this
                        // first loop. GetEnd, the counter-object cleanup and the okobore pass
                        // still run afterwards.
                        Debug.Assert(false);
                        break;
                    }

                    ap.pVisObj.action_tagid = ACTION_LIST_E.THREATEN_ATTACK;
                    ap.pVisObj.threaten = THREATEN.ATTACK;
                    ap.pVisObj = null;
                }
            }

            // Classification starts from the result's own counter flag, which the two rules below
            // can then override.
            bool is_counter_act = act.GetCounterFlag();

            //特定アイテムでMP回復した場合は強制的にカウンターになる
            if (act.GetCauseItemNo() == 37 && act.GetMpHealResult())
            {
                // An MP heal caused by item number 37 is forced onto the counter path, whatever
                // its own flag says.
                is_counter_act = true;
            }

            ACTION_DATA act_data = sum.p_act_data;

            //連戦中に味方が味方側を範囲対象にした場合は
            //カウンター扱いにしない
            if (battle_cmd.DQCmdBattleMan.IsNowTeamCalled() &&				//連戦中
                sum.p_act_chara_info &&										//行動キャラが非NULL
                sum.p_act_chara_info.IsSide() == BTL_SIDE.BTL_SIDE_PLAYER &&//味方
                500 <= sum.au_id &&											//AUIDが味方
                sum.au_id < 600 &&
                act_data &&													//行動データが非NULL
                act_data.direction == TARGET_DIR.SIDE)						//対象サイドが味方
            {
                // All conditions above must hold: a team-called battle, a player-side actor, au_id
                // from 500 up to but not including 600, and an action aimed at its own side. When
                // they do, a GROUP or ALL range, with or without self, is never a counter. For
                // example, au_id 550 using an ALL-range side action keeps its results on the
                // normal object.
                if (act_data.range == TARGET_RANGE.GROUP ||							//範囲系
                    act_data.range == TARGET_RANGE.ALL ||
                    act_data.range == TARGET_RANGE.GROUP_OMIT_SELF ||
                    act_data.range == TARGET_RANGE.ALL_OMIT_SELF)
                {
                    is_counter_act = false;
                }
            }

            if (!is_counter_act)
            {
                // The normal object is created once, from the first normal result. Its slot count
                // therefore includes only that result's call, metamorphose and tame extras.
                if (!ap.pVisObj_Normal)
                {
                    // effect_num sizes the normal object's effect buffer. For example, tgt_num 3,
                    // tgt_recover_num 0, add_num 1 and ctr_num 2 give 3+0+1+2+1 = 7 before the
                    // per-result extras below.
                    int effect_num = sum.tgt_num + sum.tgt_recover_num + sum.add_num + sum.ctr_num + 1;

                    //ここで可視化オブジェクトのエフェクトを生成している
                    //効果の発動回数を予め把握して一時バッファに対して効果を発動した回数だけ効果を積む必要がある

                    //呼ぶとき特殊効果を出したい場合これの加算と
                    //使用時に指定する効果の時間基準地を調整する必要がある

                    if (act.GetCallFamilyResult())//仲間を呼ぶ
                    {
                        brsCCallFamily call_act = act.GetCallFamilyResult();
                        // Unit positions 0 and 1 are checked, and each present CALL_UNIT_INFO adds
                        // its result_num. One more slot is then added for the call staging, so
                        // result_num 2 and 1 give 2+1+1 = 4 extra.
                        for (int unit_pos = 0; unit_pos < 2; ++unit_pos)
                        {
                            CALL_UNIT_INFO unit_info = call_act.GetCallUnitInfo(unit_pos);
                            if (unit_info)
                            {
                                int remove_num = unit_info.result_num;
                                effect_num += remove_num;
                            }
                        }

                        effect_num += 1;//仲間を呼んだ演出
                    }

                    if (act.GetCallFriendResult())//友を呼ぶ
                    {
                        // This uses the same counting as the family call. A result that carries
                        // both call kinds adds both amounts.
                        brsCCallFriend call_act = act.GetCallFriendResult();
                        for (int unit_pos = 0; unit_pos < 2; ++unit_pos)
                        {
                            CALL_UNIT_INFO unit_info = call_act.GetCallUnitInfo(unit_pos);
                            if (unit_info)
                            {
                                int remove_num = unit_info.result_num;
                                effect_num += remove_num;
                            }
                        }

                        effect_num += 1;//友を呼んだ演出
                    }

                    if (act.GetMetamorphoseResult())
                    {
                        brsCMetamorphose meta_act = act.GetMetamorphoseResult();
                        // Metamorphosis adds one slot per joined character plus one more for the
                        // explosion staging. For example, 2 joined characters add 3.
                        int metamorphose_num = meta_act.GetJoinedCharaCount();
                        effect_num += metamorphose_num;		//変身演出分増加
                        effect_num += 1;//爆発演出分増加
                    }

                    if (act.GetTameResult())
                    {
                        // A tame result reserves a fixed four extra slots.
                        effect_num += 4;
                    }

                    // The same ctr_num + 1 value is used again for the separate counter object
                    // and, as its effect count, for the separate reflect object.
                    int counter_num = sum.ctr_num + 1;
                    ap.pVisObj_Normal = sum.CreateVISObj(act, effect_num, counter_num, true);
                    if (!ap.pVisObj_Normal)
                    {
                        Debug.Assert(false);
                        break;
                    }

                    // Only ATTACK or HAYABUSAGIRI with tgt_dmg_by_hayabusa_ken set get
                    // msg_special_id 10. Other cases keep whatever CreateVISObj set.
                    if (sum.action_id == ACTION_LIST_E.ATTACK ||
                        sum.action_id == ACTION_LIST_E.HAYABUSAGIRI)
                    {
                        if (sum.tgt_dmg_by_hayabusa_ken)					//速きの剣による攻撃
                        {
                            ap.pVisObj_Normal.msg_special_id = 10;
                        }
                    }
                }

                // Each normal result selects the normal object, which the entry creation below
                // uses.
                ap.pVisObj = ap.pVisObj_Normal;
                ap.CurrentActionType = ActionParam.AP_ACTION_TYPE.NORMAL;
            }
            else
            {
                // This method does not assign IsMahokantaReflect. Its value depends on ap, which
                // SetVisAction_All receives by ref on each earlier iteration.
                if (!ap.IsMahokantaReflect)
                {
                    // With separate_selfreaction, counters go on a standalone object with no
                    // effect slots whose action_tagid stays NULL until after the loop. Otherwise
                    // they go on the normal object.
                    if (separate_selfreaction)
                    {
                        if (!ap.pVisObj_Counter)
                        {
                            int counter_num = sum.ctr_num + 1;
                            ap.pVisObj_Counter = sum.CreateVISObj(act, 0, counter_num, true);
                            if (!ap.pVisObj_Counter)
                            {
                                Debug.Assert(false);
                                break;
                            }

                            ap.pVisObj_Counter.action_tagid = ACTION_LIST_E.NULL;
                        }
                    }
                    else
                    {
                        // This shares whatever pVisObj_Normal holds, which is null if no normal
                        // result has been seen yet.
                        ap.pVisObj_Counter = ap.pVisObj_Normal;
                    }

                    ap.pVisObj = ap.pVisObj_Counter;
                    ap.CurrentActionType = ActionParam.AP_ACTION_TYPE.COUNTER;
                }
                //マホカンタによる反射の場合
                else
                {
                    if (!ap.pVisObj_Reflect)
                    {
                        // The first reflect result makes sum treat the reflector as the actor:
                        // action_id becomes 3000 plus the original id, so 12 becomes 3012. The
                        // actor info, id, unit id and chara info are also replaced. These changes
                        // to sum stay in place for every later result and for the okobore pass.
                        sum.action_id = (ACTION_LIST_E)(3000 + (int)sum.action_id_org);

                        // A result with no counter-actor id borrows the target of the previous
                        // recorded result as the actor. With no previous result, the counter-actor
                        // getters are used anyway.
                        if (act.GetCntActorInfoID() <= 0 && before_act)
                        {
                            sum.p_ac_info = before_act.GetAfterInfo();
                            sum.act_info_id = before_act.GetTargetInfoID();
                            sum.au_id = before_act.GetTargetUnitID();
                            sum.p_act_chara_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(sum.act_info_id);
                        }
                        else
                        {
                            sum.p_ac_info = act.GetCntActorInfo();
                            sum.act_info_id = act.GetCntActorInfoID();
                            sum.au_id = act.GetCntActorUnitID();
                            sum.p_act_chara_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(sum.act_info_id);
                        }

                        int counter_num = sum.ctr_num + 1;

                        //対象サイドが味方の場合は通常の可視化オブジェクトを共用する
                        bool is_nmltpl = false;
                        if (sum.p_act_data && sum.p_act_data.direction == TARGET_DIR.SIDE)
                        {
                            is_nmltpl = true;
                        }

                        if (!is_nmltpl)										//NML,TPL以外の場合は反射用に別出しで表示を行う
                        {
                            // The separate reflect object gets counter_num effect slots, no
                            // counter slots and threaten NONE.
                            ap.pVisObj_Reflect = sum.CreateVISObj(act, counter_num, 0, true);
                            if (!ap.pVisObj_Reflect)
                            {
                                Debug.Assert(false);
                                break;
                            }

                            ap.pVisObj_Reflect.threaten = THREATEN.NONE;
                            ap.pVisObj_Reflect.is_blank_msg = true;		//反射による攻撃は名前を出さない
                        }
                        else
                        {
                            // Sharing puts reflect entries on the normal object, next to its
                            // ordinary targets.
                            ap.pVisObj_Reflect = ap.pVisObj_Normal;
                        }
                    }

                    ap.pVisObj = ap.pVisObj_Reflect;
                    ap.CurrentActionType = ActionParam.AP_ACTION_TYPE.REFLECT;
                }
            }

            sum.push();

            //カウンター結果でメタモルが発生していた場合は
            //可視化指示構造体に保存しないようにする。
            if (ap.CurrentActionType == ActionParam.AP_ACTION_TYPE.COUNTER && act.GetMetamorphoseResult())
            {
            }
            else
            {
                // The outgoing entry is kept in pVisTarget_prev before a new one replaces it, and
                // both travel to SetVisAction_All inside ap.
                ap.pVisTarget_prev = ap.pVisTarget;

                if (ap.CurrentActionType == ActionParam.AP_ACTION_TYPE.NORMAL)
                {
                    // Normal results add an ordinary entry to the selected normal object.
                    ap.pVisTarget = sum.CreateVISTarget(ap.pVisObj, act);
                    if (!ap.pVisTarget)
                    {
                        Debug.Assert(false);
                        break;
                    }

                    ap.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
                }
                else if (ap.CurrentActionType == ActionParam.AP_ACTION_TYPE.COUNTER)
                {
                    // Counter results become self-reactions on the counter object rather than
                    // ordinary entries.
                    ap.pVisTarget = sum.CreateVISSelfReaction(ap.pVisObj, act);
                    if (!ap.pVisTarget)
                    {
                        Debug.Assert(false);
                        break;
                    }

                    ap.CurrentTargetType = ActionParam.AP_TARGET_TYPE.COUNTER;
                }
                else
                {
                    // Reflect results add an ordinary entry to the reflect object, so the target
                    // type is NORMAL even though the action type is REFLECT.
                    ap.pVisTarget = sum.CreateVISTarget(ap.pVisObj_Reflect, act);
                    if (!ap.pVisTarget)
                    {
                        Debug.Assert(false);
                        break;
                    }

                    ap.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
                }

                // SetVisAction_All may change any part of ap. A null pVisObj afterwards ends the
                // first pass.
                SetVisAction_All(sum, ref ap, act);
                if (!ap.pVisObj)
                {
                    break;
                }

                //必要ないカウンター演出を削除
                if (ap.CurrentActionType == ActionParam.AP_ACTION_TYPE.COUNTER &&
                    ap.pVisTarget)
                {
                    // A counter self-reaction is dropped when it missed or its add_point is 0, and
                    // the later checks can keep it again. For example, a hit with add_point 0 and
                    // a DAMAGE default effect under another action is removed.
                    bool is_remove_ctr = false;

                    //命中していない場合
                    if (!ap.pVisTarget.msg_info.is_success)
                    {
                        is_remove_ctr = true;
                    }

                    //効果量が０の場合
                    if (ap.pVisTarget.add_point == 0)
                    {
                        is_remove_ctr = true;
                    }

                    // MAHOTORA and MAHOAGERU keep the counter whatever the miss and zero checks
                    // decided.
                    if (sum.action_id_org == ACTION_LIST_E.MAHOTORA)
                    {
                        is_remove_ctr = false;
                    }

                    if (sum.action_id_org == ACTION_LIST_E.MAHOAGERU)
                    {
                        is_remove_ctr = false;
                    }

                    //回復の効果量が０の場合は削除せず、メッセージの扱いを変える
                    if (ap.pVisTarget.msg_info.default_effect == ACTION_EFFECT_E.KAIFUKU &&
                        ap.pVisTarget.add_point == 0)
                    {
                        is_remove_ctr = false;
                        if (separate_selfreaction)
                        {
                            ap.pVisTarget.msg_info.show_blank_msg = true;	//ブランクメッセージにする
                        }
                        else
                        {
                            ap.pVisTarget.msg_info.hide_msg = true;			//表示はしない
                        }
                    }
                    //マホトーラ、マホアゲルの回復処理に関しては例外
                    if (sum.action_id_org != ACTION_LIST_E.MAHOTORA &&
                        sum.action_id_org != ACTION_LIST_E.MAHOAGERU &&
                        ap.pVisTarget.msg_info.default_effect == ACTION_EFFECT_E.MP_ADD &&
                        ap.pVisTarget.add_point == 0)
                    {
                        is_remove_ctr = false;
                        if (separate_selfreaction)
                        {
                            ap.pVisTarget.msg_info.show_blank_msg = true;	//ブランクメッセージにする
                        }
                        else
                        {
                            ap.pVisTarget.msg_info.hide_msg = true;			//表示はしない
                        }
                    }

                    if (is_remove_ctr)
                    {
                        // Removal detaches the self-reaction from pVisObj and clears
                        // ap.pVisTarget. The next recorded result then sees a null
                        // pVisTarget_prev.
                        sum.RemoveVISSelfReaction(ap.pVisObj);
                        ap.pVisTarget = null;
                    }
                }

                sum.pop();

                before_act = act;
            }
        }
        sum.act_rslt.GetEnd();

        // The NULL-tag check also applies when counters shared the normal object, because
        // pVisObj_Counter then points at it.
        if (ap.pVisObj_Counter)
        {
            //アクションタグＩＤが初期値の場合はここで設定する必要有り
            if (ap.pVisObj_Counter.action_tagid == ACTION_LIST_E.NULL)
            {
                if (ap.pVisObj_Counter.is_counter_damage_action)
                {
                    //ダメージ系カウンター
                    ap.pVisObj_Counter.action_tagid = ACTION_LIST_E.COUNTER_DAMAGE;
                }
                else
                {
                    //回復系カウンター
                    ap.pVisObj_Counter.action_tagid = ACTION_LIST_E.COUNTER_RECOVER;
                }
            }

            //対象もセルフリアクションも無い別出しのカウンターオブジェクトは削除
            if (ap.pVisObj_Normal != ap.pVisObj_Counter &&
                ap.pVisObj_Counter.target_idnum <= 0 &&
                ap.pVisObj_Counter.selfreaction_num <= 0)
            {
                // Only a standalone counter object left with no targets and no self-reactions is
                // removed, for example when every counter self-reaction was dropped above. A
                // shared normal object is never removed here.
                sum.RemoveVISObj(ap.pVisObj_Counter);
                ap.pVisObj_Counter = null;
            }
        }

        //・・・・・・・・・・・・・・・・・・・・・・・・・・・・・
        // 	追加効果ループ
        //・・・・・・・・・・・・・・・・・・・・・・・・・・・・・
        sum.act_rslt.GetStart();
        // This pass revisits every result but keeps only targets that are found and standby, the
        // reverse of the first pass's filter. Each qualifying result gets its own object with one
        // effect slot.
        while ((act = sum.act_rslt.Get()))
        {
            int target_info_id = act.GetTargetInfoID();
            BTL_CHARA_INFO m_chara_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(target_info_id);
            if (!m_chara_info)
            {
                continue;
            }

            //対象が死んでいない場合は除外
            if (!m_chara_info.is_standby)
            {
                continue;
            }

            // Any of these eight result kinds qualifies the result. Other kinds, such as call or
            // metamorphose results, create nothing in this pass.
            bool is_okobore_add = false;
            if (act.GetDamageResult())
            {
                is_okobore_add = true;
            }
            if (act.GetHealResult())
            {
                is_okobore_add = true;
            }
            if (act.GetMpDamageResult())
            {
                is_okobore_add = true;
            }
            if (act.GetMpHealResult())
            {
                is_okobore_add = true;
            }
            if (act.GetTameResult())
            {
                is_okobore_add = true;
            }
            if (act.GetStatusOnOffResult())
            {
                is_okobore_add = true;
            }
            if (act.GetDeathResult())
            {
                is_okobore_add = true;
            }
            if (act.GetRevivalResult())
            {
                is_okobore_add = true;
            }

            if (is_okobore_add)
            {
                VIS_COMMAND_OBJ pObj = sum.CreateVISObj(act, 1, 0, true);
                // A creation failure ends this pass without an assert, unlike the entry failure
                // below.
                if (!pObj)
                {
                    break;
                }

                pObj.is_okobore = true;
                pObj.hide_action_msg = true;	//おこぼれ行動ではメッセージを流さない

                BTL_ACTION_TARGETINFO pVisTarget = sum.CreateVISTarget(pObj, act);
                if (!pVisTarget)
                {
                    Debug.Assert(false);
                    break;
                }

                // A fresh ActionParam holds just this object and entry, so the first pass's ap
                // state does not carry over.
                ActionParam ap_info = new ActionParam(pObj, pVisTarget);
                ap_info.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;

                SetVisAction_All(sum, ref ap_info, act);

                //おこぼれで表示を行わなかった場合は演出オブジェクトを開放
                if (!pVisTarget.msg_info.is_success)
                {
                    // Only okobore results that SetVisAction_All marks successful keep their
                    // object. Otherwise the whole object is removed.
                    sum.RemoveVISObj(pObj);
                }
            }
        }
        sum.act_rslt.GetEnd();
    }

    //重複カウンター系の処理は無しで可視化指示構造体へ変換を行う関数
    //行動対象が死んでいる場合は省く
    public static void CreateVisCommand_OnlyEffectiveAction(ActionResultSum sum)
    {
        // One object collects every live target. The NoAction and NG handlers may consume the sum
        // first. Then each result with a found, non-standby target gets an entry on a single
        // object sized by total_num and created on the first such result.
        VIS_COMMAND_OBJ pVisObj = null;
        BTL_ACTION_TARGETINFO pVisTarget = null;
        brsCAction act = null;

        if (CreateVisCommand_NoActionResult(sum))
        {
            return;
        }

        if (CreateVisCommand_NGResult(sum))
        {
            return;
        }

        sum.act_rslt.GetStart();
        bool is_first_res = true;
        // Iteration is bounded by total_num and also stops when Get returns a value that tests
        // false.
        for (int i = 0; i < sum.total_num; i++)
        {
            act = sum.act_rslt.Get();
            if (!act)
            {
                break;
            }

            int target_info_id = act.GetTargetInfoID();
            BTL_CHARA_INFO m_chara_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(target_info_id);
            if (!m_chara_info)
            {
                continue;
            }

            //対象が死んでいる場合は除外
            if (m_chara_info.is_standby)
            {
                continue;
            }

            if (is_first_res)
            {
                pVisObj = sum.CreateVISObj(act, sum.total_num, 0, true);
                if (!pVisObj)
                {
                    Debug.Assert(false);
                    break;
                }

                is_first_res = false;
            }

            pVisTarget = sum.CreateVISTarget(pVisObj, act);
            if (!pVisTarget)
            {
                Debug.Assert(false);
                break;
            }

            ActionParam ap_info = new ActionParam(pVisObj, pVisTarget);
            ap_info.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;

            SetVisAction_All(sum, ref ap_info, act);

            // The flag is set after SetVisAction_All has filled the entry.
            pVisTarget.msg_info.is_use_only_default_effect = true;

            //命中判定がＦＡＬＳＥかつ戦闘不能ではない場合は対象リストから削除
            if (!pVisTarget.msg_info.is_success &&
                pVisTarget.reaction != BTL_DMG_REACT.DEAD_ALREADY)
            {
                // An entry that failed and whose reaction is not DEAD_ALREADY is removed right
                // after being added. RemoveVISTarget is given only the object.
                sum.RemoveVISTarget(pVisObj);
            }
        }
        sum.act_rslt.GetEnd();

        //対象が一つも残らなかった場合
        if (pVisObj && pVisObj.target_idnum == 0)
        {
            pVisTarget = sum.CreateVISTarget(pVisObj, act);
            if (!pVisTarget)
            {
                Debug.Assert(false);
                return;
            }

            //リアクション無しの対象とする
            pVisTarget.reaction = BTL_DMG_REACT.NO_REACT;
        }
    }

    //アクション結果がない場合の対応処理を行う
    //戻り値が真の場合はそのままこの結果をスルーする
    public static bool CreateVisCommand_NoActionResult(ActionResultSum sum)
    {
        // Only the first result is checked. If it carries a NoAction result, one object with no
        // slots and threaten NONE is filled with a null target, and true tells callers to stop.
        // The return is true even if creation fails, and any other first result returns false
        // without creating anything.
        bool is_ignore_res = false;
        VIS_COMMAND_OBJ pVisObj = null;
        BTL_ACTION_TARGETINFO pVisTarget = null;
        brsCAction act = null;

        sum.act_rslt.GetStart();

        act = sum.act_rslt.Get();
        if (act)
        {
            brsCNoAction pNoActionResult = act.GetNoActionResult();
            if (pNoActionResult)
            {
                is_ignore_res = true;

                pVisObj = sum.CreateVISObj(act, 0, 0, true);
                if (!pVisObj)
                {
                    Debug.Assert(false);
                    return is_ignore_res;
                }

                pVisObj.threaten = THREATEN.NONE;

                ActionParam ap_info = new ActionParam(pVisObj, null);
                ap_info.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;

                SetVisAction_All(sum, ref ap_info, act);
            }
        }
        sum.act_rslt.GetEnd();

        return is_ignore_res;
    }

    public static bool CreateVisCommand_NGResult(ActionResultSum sum)
    {
        // This has the same shape as CreateVisCommand_NoActionResult, keyed on an NG result in the
        // first entry. Callers run the NoAction check first, so that check handles a first result
        // that carries both.
        bool is_ignore_res = false;
        VIS_COMMAND_OBJ pVisObj = null;
        BTL_ACTION_TARGETINFO pVisTarget = null;
        brsCAction act = null;

        sum.act_rslt.GetStart();

        act = sum.act_rslt.Get();
        if (act)
        {
            brsCNG pNGResult = act.GetNGResult();
            if (pNGResult)
            {
                is_ignore_res = true;

                pVisObj = sum.CreateVISObj(act, 0, 0, true);
                if (!pVisObj)
                {
                    Debug.Assert(false);
                    return is_ignore_res;
                }

                pVisObj.threaten = THREATEN.NONE;

                ActionParam ap_info = new ActionParam(pVisObj, null);
                ap_info.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;

                SetVisAction_All(sum, ref ap_info, act);
            }
        }
        sum.act_rslt.GetEnd();

        return is_ignore_res;
    }

    //集まれー変換処理
    public static void CreateVisCommand_CALL_TEAM(ActionResultSum sum)
    {
        // One four-slot object is built from the first result, with four entries. The first three
        // have result_point 0, and the fourth carries sum.info.call_team_id in result_point.
        VIS_COMMAND_OBJ pVisObj = null;
        BTL_ACTION_TARGETINFO pVisTarget = null;
        brsCAction act = null;

        if (CreateVisCommand_NoActionResult(sum))
        {
            return;
        }

        if (CreateVisCommand_NGResult(sum))
        {
            return;
        }

        int chrono_teamid = sum.info.call_team_id;
        int nml_team_option = 0;

        sum.act_rslt.GetStart();
        act = sum.act_rslt.Get();
        //集合エフェクト
        if (!act)
        {
            return;
        }

        pVisObj = sum.CreateVISObj(act, 4, 0, true);
        if (!pVisObj)
        {
            Debug.Assert(false);
            return;
        }

        pVisObj.threaten = THREATEN.NONE;
        // If one of the first three entries fails, the loop breaks, but the fourth entry is still
        // attempted.
        for (int i = 0; i < 3; ++i)
        {
            pVisTarget = sum.CreateVISTarget(pVisObj, act);
            if (!pVisTarget)
            {
                Debug.Assert(false);
                break;
            }

            pVisTarget.result_point = 0;
        }

        pVisTarget = sum.CreateVISTarget(pVisObj, act);
        if (!pVisTarget)
        {
            Debug.Assert(false);
            return;
        }

        pVisTarget.result_point = chrono_teamid;

        sum.act_rslt.GetEnd();
    }

    //戻れー演出変換処理
    public static void CreateVisCommand_TEAM_BACK(ActionResultSum sum)
    {
        // Only a single object with no slots and threaten NONE is created from the first result,
        // and no entries are attached.
        VIS_COMMAND_OBJ pVisObj = null;
        BTL_ACTION_TARGETINFO pVisTarget = null;
        brsCAction act = null;

        if (CreateVisCommand_NoActionResult(sum))
        {
            return;
        }

        if (CreateVisCommand_NGResult(sum))
        {
            return;
        }

        sum.act_rslt.GetStart();
        act = sum.act_rslt.Get();
        if (!act)
        {
            return;
        }

        pVisObj = sum.CreateVISObj(act, 0, 0, true);
        if (!pVisObj)
        {
            Debug.Assert(false);
            return;
        }

        pVisObj.threaten = THREATEN.NONE;

        sum.act_rslt.GetEnd();
    }

    //ばしるーら変換処理
    public static void CreateVisCommand_BASIRURA(ActionResultSum sum)
    {
        // One object sized by tgt_num gets an entry for each of the first tgt_num results, with no
        // standby filter. Every entry gets the same outcome from sum.info.basirura_success, and on
        // success success_cnt is incremented once per entry, three times for tgt_num 3.
        VIS_COMMAND_OBJ pVisObj = null;
        BTL_ACTION_TARGETINFO pVisTarget = null;
        brsCAction act = null;

        if (CreateVisCommand_NoActionResult(sum))
        {
            return;
        }

        if (CreateVisCommand_NGResult(sum))
        {
            return;
        }

        sum.act_rslt.GetStart();
        bool is_first_res = true;
        for (int i = 0; i < sum.tgt_num; i++)
        {
            act = sum.act_rslt.Get();
            if (!act)
            {
                break;
            }

            if (is_first_res)
            {
                pVisObj = sum.CreateVISObj(act, sum.tgt_num, 0, true);
                if (!pVisObj)
                {
                    Debug.Assert(false);
                    break;
                }

                is_first_res = false;
            }

            pVisTarget = sum.CreateVISTarget(pVisObj, act);
            if (!pVisTarget)
            {
                Debug.Assert(false);
                break;
            }

            if (sum.info.basirura_success)
            {
                pVisTarget.reaction = BTL_DMG_REACT.BASIRURA_SUCCESS;
                pVisTarget.msg_info.is_success = true;
                pVisObj.success_cnt++;
            }
            else
            {
                pVisTarget.reaction = BTL_DMG_REACT.BASIRURA_FAILURE;
                pVisTarget.msg_info.is_success = false;
            }
        }
        sum.act_rslt.GetEnd();
    }

    //リンリンレベル５変換処理
    public static void CreateVisCommand_CHANGE_RINRIN_LV5(ActionResultSum sum)
    {
        // The first result creates the object, with tgt_num effect slots and one counter slot,
        // plus an entry filled by SetVisAction_All. Each later result must carry a metamorphose
        // result, whose GetNewUnitID goes on a new entry without SetVisAction_All. A later result
        // without one asserts and stops the loop.
        VIS_COMMAND_OBJ pVisObj = null;
        BTL_ACTION_TARGETINFO pVisTarget = null;
        brsCAction act = null;

        if (CreateVisCommand_NoActionResult(sum))
        {
            return;
        }

        if (CreateVisCommand_NGResult(sum))
        {
            return;
        }

        sum.act_rslt.GetStart();
        bool is_first_res = true;
        for (int i = 0; i < sum.tgt_num; i++)
        {
            act = sum.act_rslt.Get();
            if (!act)
            {
                break;
            }

            if (is_first_res)
            {
                pVisObj = sum.CreateVISObj(act, sum.tgt_num, 1, true);
                if (!pVisObj)
                {
                    Debug.Assert(false);
                    break;
                }

                is_first_res = false;

                pVisTarget = sum.CreateVISTarget(pVisObj, act);
                if (!pVisTarget)
                {
                    Debug.Assert(false);
                    break;
                }

                ActionParam ap_info = new ActionParam(pVisObj, pVisTarget);
                ap_info.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;

                SetVisAction_All(sum, ref ap_info, act);
            }
            else
            {
                brsCMetamorphose pMetmorphose = act.GetMetamorphoseResult();
                if (!pMetmorphose)
                {
                    Debug.Assert(false);
                    break;
                }

                pVisTarget = sum.CreateVISTarget(pVisObj, act);
                if (!pVisTarget)
                {
                    Debug.Assert(false);
                    break;
                }

                pVisTarget.metamorphose_unit_id = pMetmorphose.GetNewUnitID();
            }
        }
        sum.act_rslt.GetEnd();
    }

    //メガンテ変換処理
    public static void CreateVisCommand_MEGANTE(ActionResultSum sum, bool show_jibaku = true)
    {
        // The first pass puts live, non-reflected, non-counter results with damage, death or
        // failure on one damage object. When show_jibaku is set, a second pass adds a
        // self-reaction object for the first result whose death has the zibaku flag.
        VIS_COMMAND_OBJ pVisObj = null;
        BTL_ACTION_TARGETINFO pVisTarget = null;
        brsCAction act = null;

        if (CreateVisCommand_NoActionResult(sum))
        {
            return;
        }

        if (CreateVisCommand_NGResult(sum))
        {
            return;
        }

        sum.act_rslt.GetStart();
        bool is_first_res = true;
        for (int i = 0; i < sum.total_num; i++)
        {
            act = sum.act_rslt.Get();
            if (!act)
            {
                break;
            }

            int target_info_id = act.GetTargetInfoID();
            BTL_CHARA_INFO m_chara_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(target_info_id);
            if (!m_chara_info)
            {
                continue;
            }

            //対象が死んでいる場合は除外
            if (m_chara_info.is_standby)
            {
                continue;
            }

            bool is_meganteobj_create = false;
            // Spell-reflected and counter-flagged results are skipped before the result kinds are
            // looked at.
            if (act.GetSpellReflect())//マホカンタ
            {
                continue;
            }
            if (act.GetCounterFlag() == true)
            {
                continue;
            }
            if (act.GetDamageResult() || //ダメージを与えた
                act.GetDeathResult() ||  //逆に死んだ
                act.GetFailedResult())
            {
                is_meganteobj_create = true;
            }

            if (is_meganteobj_create)
            {
                if (is_first_res)
                {
                    pVisObj = sum.CreateVISObj(act, sum.tgt_num, 0, true);
                    if (!pVisObj)
                    {
                        Debug.Assert(false);
                        break;
                    }

                    pVisObj.is_damage_action = true;
                    is_first_res = false;
                }

                pVisTarget = sum.CreateVISTarget(pVisObj, act);
                if (!pVisTarget)
                {
                    Debug.Assert(false);
                    break;
                }

                ActionParam ap_info = new ActionParam(pVisObj, pVisTarget);
                ap_info.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;

                SetVisAction_All(sum, ref ap_info, act);

                if (act.GetFailedResult())
                {
                    // This is assigned after SetVisAction_All, so it replaces whatever effect that
                    // call chose for a failed result.
                    pVisTarget.msg_info.default_effect = ACTION_EFFECT_E.DAMAGE;
                }
            }
        }
        sum.act_rslt.GetEnd();

        if (show_jibaku)
        {
            sum.act_rslt.GetStart();

            //自爆死をした場合
            is_first_res = true;
            // The break means only the first zibaku death produces an object. Its entry is a
            // self-reaction with hide_dead_msg set, typed COUNTER for SetVisAction_All.
            for (int i = 0; i < sum.total_num; i++)
            {
                act = sum.act_rslt.Get();
                if (act)
                {
                    //最初に自爆が発生している結果に対して特殊演出を呼ぶ
                    bool is_meganteobj_create = false;
                    ACTION_LIST_E dead_act = act.GetActionID();
                    if (act.GetDeathResult() && act.GetDeathResult().GetZibakuFlag())
                    {
                        dead_act = ACTION_LIST_E.JIBAKU;
                        is_meganteobj_create = true;
                    }

                    if (is_meganteobj_create)
                    {
                        pVisObj = sum.CreateVISObj(act, 0, 1, true);
                        if (!pVisObj)
                        {
                            Debug.Assert(false);
                            return;
                        }

                        pVisObj.action_tagid = dead_act;
                        pVisObj.action_count = 1;
                        pVisObj.action_count_max = 1;
                        pVisObj.threaten = THREATEN.NONE;
                        pVisObj.hide_action_msg = true;//専用メッセージを出す
                        pVisTarget = sum.CreateVISSelfReaction(pVisObj, act);
                        if (!pVisTarget)
                        {
                            Debug.Assert(false);
                            return;
                        }

                        pVisTarget.msg_info.hide_dead_msg = true;
                        ActionParam ap_info = new ActionParam(pVisObj, pVisTarget);
                        ap_info.CurrentTargetType = ActionParam.AP_TARGET_TYPE.COUNTER;

                        SetVisAction_All(sum, ref ap_info, act);
                        break;
                    }
                }
            }
            sum.act_rslt.GetEnd();
        }
    }

    //メガザル変換処理
    //戦闘不能の対象はおこぼれ演出に変更する
    public static void CreateVisCommand_MEGAZARU(ActionResultSum sum)
    {
        // There are three passes over the same results. First, live targets with heal, MAHOKANTA
        // failure or revival get one single-slot object each. Second, the first zibaku death gets
        // a self-reaction object. Third, standby targets with heal or revival get okobore objects,
        // which are removed when unsuccessful.
        VIS_COMMAND_OBJ pVisObj = null;
        BTL_ACTION_TARGETINFO pVisTarget = null;
        brsCAction act = null;

        if (CreateVisCommand_NoActionResult(sum))
        {
            return;
        }

        if (CreateVisCommand_NGResult(sum))
        {
            return;
        }

        sum.act_rslt.GetStart();

        act = sum.act_rslt.Get();
        // The first result is read once and serves both this object and index 0 of the loop below,
        // which calls Get only for i > 0. Apart from the MEGAZARU_DANCE placeholder, this object
        // receives no entries, because the loop replaces pVisObj for each qualifying result.
        pVisObj = sum.CreateVISObj(act, 1, 0, true);
        if (!pVisObj)
        {
            Debug.Assert(false);
            return;
        }

        //対象が無い場合の為に
        //行動者自身をリアクション無しの対象として作成
        if (sum.action_id == ACTION_LIST_E.MEGAZARU_DANCE && sum.tgt_ndmg_v_num <= 0)
        {
            // With MEGAZARU_DANCE and tgt_ndmg_v_num at or below 0, the object's own act_scene_id
            // and chara info become an unsuccessful NO_REACT entry on this first object.
            pVisTarget = sum.CreateVISTarget(pVisObj, act);
            if (!pVisTarget)
            {
                Debug.Assert(false);
                return;
            }

            pVisTarget.target_scene_id = pVisObj.act_scene_id;
            pVisTarget.p_chara_info = pVisObj.p_chara_info;
            pVisTarget.reaction = BTL_DMG_REACT.NO_REACT;
            pVisTarget.msg_info.is_success = false;
        }

        //先頭から探索を行う
        for (int i = 0; i < sum.total_num; i++)
        {
            if (i > 0)
            {
                act = sum.act_rslt.Get();
            }
            if (!act)
            {
                break;
            }

            int target_info_id = act.GetTargetInfoID();
            BTL_CHARA_INFO m_chara_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(target_info_id);
            if (!m_chara_info)
            {
                continue;
            }

            //対象が死んでいる場合は除外
            if (m_chara_info.is_standby)
            {
                continue;
            }

            if (act.GetSpellReflect())//マホカンタ
            {
                continue;
            }

            bool is_meganteobj_create = false;
            ACTION_LIST_E get_act = act.GetActionID();
            // The checks run in order and later ones win. A MAHOKANTA failure also maps to
            // MEGAZARU_KAIFUKU, and revival overrides both with MEGAZARU_FUKKATSU.
            if (act.GetHealResult())
            {
                get_act = ACTION_LIST_E.MEGAZARU_KAIFUKU;
                is_meganteobj_create = true;
            }
            if (act.GetFailedResult() && act.GetFailedResult().GetFailedCause() == BTL_TARGET_STAT.MAHOKANTA)
            {
                get_act = ACTION_LIST_E.MEGAZARU_KAIFUKU;
                is_meganteobj_create = true;
            }
            if (act.GetRevivalResult())
            {
                get_act = ACTION_LIST_E.MEGAZARU_FUKKATSU;
                is_meganteobj_create = true;
            }

            if (is_meganteobj_create)
            {
                pVisObj = sum.CreateVISObj(act, 1, 0, true);
                if (!pVisObj)
                {
                    Debug.Assert(false);
                    break;
                }

                pVisObj.action_tagid = get_act;
                pVisObj.action_count = 1;
                pVisObj.action_count_max = 1;
                pVisObj.threaten = THREATEN.NONE;
                pVisObj.hide_action_msg = true;//専用メッセージを出す
                pVisTarget = sum.CreateVISTarget(pVisObj, act);
                if (!pVisTarget)
                {
                    Debug.Assert(false);
                    break;
                }

                ActionParam ap_info = new ActionParam(pVisObj, pVisTarget);
                ap_info.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;

                SetVisAction_All(sum, ref ap_info, act);
            }
        }
        sum.act_rslt.GetEnd();

        //自爆死をした場合
        sum.act_rslt.GetStart();
        for (int i = 0; i < sum.total_num; i++)
        {
            act = sum.act_rslt.Get();
            if (act)
            {
                //最初に自爆が発生している結果に対して特殊演出を呼ぶ
                bool is_jibaku_create = false;
                ACTION_LIST_E dead_act = act.GetActionID();
                if (act.GetDeathResult() && act.GetDeathResult().GetZibakuFlag())
                {
                    dead_act = ACTION_LIST_E.JIBAKU;
                    is_jibaku_create = true;
                }

                if (is_jibaku_create)
                {
                    pVisObj = sum.CreateVISObj(act, 0, 1, true);
                    if (!pVisObj)
                    {
                        Debug.Assert(false);
                        return;
                    }

                    pVisObj.action_tagid = dead_act;
                    // Unlike the MEGANTE version, this object also records action_tagid_org from
                    // sum.action_id_org.
                    pVisObj.action_tagid_org = sum.action_id_org;
                    pVisObj.action_count = 1;
                    pVisObj.action_count_max = 1;
                    pVisObj.threaten = THREATEN.NONE;
                    pVisObj.hide_action_msg = true;//専用メッセージを出す
                    pVisTarget = sum.CreateVISSelfReaction(pVisObj, act);
                    if (!pVisTarget)
                    {
                        Debug.Assert(false);
                        return;
                    }

                    pVisTarget.msg_info.hide_dead_msg = true;
                    ActionParam ap_info = new ActionParam(pVisObj, pVisTarget);
                    ap_info.CurrentTargetType = ActionParam.AP_TARGET_TYPE.COUNTER;

                    SetVisAction_All(sum, ref ap_info, act);
                    break;
                }
            }
        }
        sum.act_rslt.GetEnd();

        //戦闘不能の対象に対するおこぼれ演出
        sum.act_rslt.GetStart();
        act = sum.act_rslt.Get();
        for (int i = 0; i < sum.total_num; i++)
        {
            // As in the first loop, index 0 uses the first result, read right after this
            // GetStart.
            if (i > 0)
            {
                act = sum.act_rslt.Get();
            }
            if (!act)
            {
                break;
            }

            int target_info_id = act.GetTargetInfoID();
            BTL_CHARA_INFO m_chara_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(target_info_id);
            if (!m_chara_info)
            {
                continue;
            }

            //対象が死んでいない場合は除外
            if (!m_chara_info.is_standby)
            {
                continue;
            }

            bool is_okobore_add = false;
            ACTION_LIST_E get_act = act.GetActionID();
            // Only heal and revival qualify for standby targets, and revival wins if both are
            // present. A MAHOKANTA failure is not considered in this pass.
            if (act.GetHealResult())
            {
                get_act = ACTION_LIST_E.MEGAZARU_KAIFUKU;
                is_okobore_add = true;
            }
            if (act.GetRevivalResult())
            {
                get_act = ACTION_LIST_E.MEGAZARU_FUKKATSU;
                is_okobore_add = true;
            }

            if (is_okobore_add)
            {
                pVisObj = sum.CreateVISObj(act, 1, 0, true);
                if (!pVisObj)
                {
                    Debug.Assert(false);
                    break;
                }

                pVisObj.action_tagid = get_act;
                pVisObj.action_count = 1;
                pVisObj.action_count_max = 1;
                pVisObj.threaten = THREATEN.NONE;
                pVisObj.is_okobore = true;
                pVisObj.hide_action_msg = true;
                pVisTarget = sum.CreateVISTarget(pVisObj, act);
                if (!pVisTarget)
                {
                    Debug.Assert(false);
                    break;
                }

                ActionParam ap_info = new ActionParam(pVisObj, pVisTarget);
                ap_info.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;

                SetVisAction_All(sum, ref ap_info, act);

                //表示を行わなかった場合は演出オブジェクトを開放
                if (!pVisTarget.msg_info.is_success)
                {
                    // An unsuccessful okobore entry removes its whole object, as in the standard
                    // converter's okobore pass.
                    sum.RemoveVISObj(pVisObj);
                }
            }
        }
        sum.act_rslt.GetEnd();
    }
}
