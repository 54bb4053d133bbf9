/*
 * Collects what the battle code needs while turning one action's result blocks into VIS_COMMAND
 * objects and their targets. CREATE_VIS_INFO holds extra outcome details, such as taken or stolen
 * items, along with the running message id. ActionResultSum wraps it with the VIS_COMMAND pool,
 * the result reader act_rslt, a 128-slot list of created objects, and per-target summary counts
 * that InitActionInfo resets. Its Create methods take free entries from viscom and pass them to
 * btl_viscom for initialization, and its Remove methods give them back. The btl_viscom part uses
 * these to build the output for BAUMUREN_SUZU; it also picks a tension-driven action, logs a
 * result block and sets miss reactions.
 */
using System;

using UnityEngine;



/// <summary>
/// Plain holder for outcome details recorded beside the result blocks; ActionResultSum reaches it
/// through its info field and exposes msg_unique_id as a property over it.
/// </summary>
public class CREATE_VIS_INFO
{
    public int turn_count;							///<-ターン数
    public int msg_unique_id;							///<-伝達事項ID
    public int take_item_id;							///<-取られたアイテムのID
    public BTL_CHARA_INFO take_item_actor;					///<-取った味方のポインタ
    public BTL_CHARA_INFO take_item_target;					///<-瓶に詰められた敵のポインタ
    public int take_item_target_id;						///<-瓶に詰められた敵のID
    public bool take_item_in_hukuro;					///<-取ったアイテムが袋の場合か否か

    public int steal_item_id;						///<-盗まれたアイテムのID
    public BTL_CHARA_INFO steal_item_actor;				///<-盗んだ敵のポインタ
    public BTL_CHARA_INFO steal_item_target;				///<-盗まれた味方のポインタ
    public int steal_item_target_id;						///<-盗まれた味方のID
    public bool steal_item_in_hukuro;					///<-盗まれたアイテムが袋の場合か否か

    public int steal_gold;				///<-盗まれたゴールド（盗んだ数値を入れておく）
    public BTL_CHARA_INFO steal_gold_actor;				///<-盗んだ敵のポインタ
    public BTL_CHARA_INFO steal_gold_target;				///<-盗まれた味方のポインタ
    public int steal_gold_target_id;						///<-盗まれた味方のID

    public int break_item_id;							///<-壊されたアイテムのID
    public int call_team_id;							///<-呼び出した味方のID
    public bool call_team_result;						///<-味方連獲得成否
    public bool basirura_success;						///<-バシルーラ成功したか		

    public dq_dat_def.RESERVED_RESULT_E reserved_result;		///<-フィールド効果で起きた行動の結果


    public CREATE_VIS_INFO()
    {
        // Message ids start at 1. Each CreateVISObj call increments the id before it takes a slot,
        // so the first object created sees 2.
        msg_unique_id = 1;
        turn_count = 0;

        // -1 is the empty value used here for item ids, target ids and call_team_id, and null
        // leaves each character reference unset.
        take_item_id = -1;
        take_item_actor = null;
        take_item_target = null;
        take_item_target_id = -1;
        take_item_in_hukuro = false;

        steal_item_id = -1;
        steal_item_actor = null;
        steal_item_target = null;
        steal_item_target_id = -1;
        steal_item_in_hukuro = false;

        // steal_gold also starts at -1 rather than 0, so a theft of zero gold stays
        // distinguishable from no theft at all.
        steal_gold = -1;
        steal_gold_actor = null;
        steal_gold_target = null;
        break_item_id = -1;

        call_team_id = -1;
        call_team_result = false;

        basirura_success = false;
        // RESERVED_RESULT_UNKNOWN is the starting value until a reserved result is written.
        reserved_result = dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_UNKNOWN;
    }
}


///<summary>
///actionResult入手後、TARGETINFOを配置する際に必要な情報を蓄えておく構造体
///</summary>
public class ActionResultSum
{
    /// <summary>
    /// Field initializers run before this body, so the info, act_rslt and viscom objects they
    /// create are replaced here by the caller's objects. A null argument leaves that field null.
    /// </summary>
    public ActionResultSum(VIS_COMMAND viscom_,
                      brsCActionResult act_rslt_,
                      CREATE_VIS_INFO info_,
                      VIS_TECH_INFO p_tech_info_)
    {
        viscom = viscom_;
        act_rslt = act_rslt_;
        info = info_;
        p_tech_info = p_tech_info_;

        // Clears every slot of the 128-entry list and, together with VisObjListNum = 0 below,
        // makes AddVISObj start filling from index 0.
        for (int i = 0; i < 128; ++i)
        {
            pVisObjList[i] = null;
        }

        // ACTION_LIST_E.NULL, zero ids and null references mean no action is loaded yet;
        // InitActionInfo is what fills these fields.
        action_id = ACTION_LIST_E.NULL;
        p_act_data = null;
        p_ac_info = null;
        act_info_id = 0;
        first_act_info_id = 0;
        au_id = 0;
        p_act_chara_info = null;
        VisObjListNum = 0;
    }

    /// <summary>
    /// Because CREATE_VIS_INFO is a class, the copy and sum refer to the same info object. A
    /// msg_unique_id increment made through either instance is therefore seen by both.
    /// </summary>
    public ActionResultSum(ActionResultSum sum)
    {
        viscom         = sum.viscom;
        act_rslt       = sum.act_rslt;
        info           = sum.info;
        p_tech_info    = sum.p_tech_info;
        // The copy keeps the fresh 128-slot array from the field initializer and copies only the
        // entries into it. Entries added to one instance later do not appear in the other's array
        // or count.
        for ( int i = 0; i < 128; i++)
        {
            pVisObjList[i] = sum.pVisObjList[i];
        }
        // Only the action identity and actor fields are carried over. action_id_org, action_count,
        // action_count_max, sum_cnt, the pushed state and every tgt_, add_ and ctr_ summary keep
        // their default values in the copy.
        action_id      = sum.action_id;
        p_act_data     = sum.p_act_data;
        p_ac_info      = sum.p_ac_info;
        act_info_id    = sum.act_info_id;
        first_act_info_id    = sum.first_act_info_id;
        au_id          = sum.au_id;
        p_act_chara_info = sum.p_act_chara_info;
        VisObjListNum  = sum.VisObjListNum;
    }

    ///<summary>
    ///戦闘メッセージのユニークID
    ///</summary>
    public int msg_unique_id
    {
        // The value lives in info, not in this object, so every ActionResultSum that shares the
        // same CREATE_VIS_INFO reads and advances one counter.
        get { return info.msg_unique_id; }
        set { info.msg_unique_id = value; }
    }

    ///<summary>
    ///アクション情報の初期化
    ///</summary>
    public void InitActionInfo(
    ACTION_LIST_E action_id,
    int action_count,
    int action_count_max,
    brsCTargetInfo p_ac_info,
    int act_info_id,
    int au_id
)
    {
        // action_id and action_id_org take the same code here. push and pop later save and restore
        // action_id but never touch action_id_org, so it keeps the code this call set.
        this.action_id = action_id;
        this.action_id_org = action_id;
        this.action_count = action_count;
        this.action_count_max = action_count_max;
        // The action data is looked up from the code, so callers pass only the id. p_act_data then
        // keeps that data until the next InitActionInfo or pop.
        this.p_act_data = btl_act.bactGetActionData(this.action_id);
        this.p_ac_info = p_ac_info;
        this.act_info_id = act_info_id;
        // first_act_info_id records the actor this call started with, while act_info_id can later
        // be replaced by pop.
        this.first_act_info_id = act_info_id;
        this.au_id = au_id;
        // The actor's BTL_CHARA_INFO is resolved once here from the scene by act_info_id, so later
        // code can use p_act_chara_info without another lookup.
        this.p_act_chara_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(this.act_info_id);
        // Every summary from here down is zeroed, nulled or set false, so counts from the previous
        // action do not carry over. pVisObjList and VisObjListNum are not reset, so objects
        // recorded for earlier actions stay in the list.
        this.tgt_grp_num = 0;
        this.tgt_grp_actnum = 0;
        this.team_tech_num = 0;
        this.act_cnt_max = 0;
        this.total_num = 0;
        this.tgt_num = 0;
        this.tgt_dmg_num = 0;
        this.tgt_dmg_v_num = 0;
        this.tgt_ndmg_num = 0;
        this.tgt_ndmg_v_num = 0;
        this.tgt_recover_num = 0;
        this.tgt_self_num = 0;
        this.tgt_top = null;
        this.tgt_dmg_top = null;
        this.tgt_dmg_v_top = null;
        this.tgt_ndmg_top = null;
        this.tgt_ndmg_v_top = null;
        this.tgt_top_uid = 0;
        this.tgt_dmg_top_uid = 0;
        this.tgt_dmg_v_top_uid = 0;
        this.tgt_ndmg_top_uid = 0;
        this.tgt_ndmg_v_top_uid = 0;
        this.tgt_top_sid = 0;
        this.tgt_dmg_top_sid = 0;
        this.tgt_dmg_v_top_sid = 0;
        this.tgt_ndmg_top_sid = 0;
        this.tgt_ndmg_v_top_sid = 0;
        this.tgt_is_same_unit = false;
        this.tgt_dmg_is_same_unit = false;
        this.tgt_dmg_v_is_same_unit = false;
        this.tgt_ndmg_is_same_unit = false;
        this.tgt_ndmg_v_is_same_unit = false;
        this.tgt_is_alone = false;
        this.tgt_dmg_is_alone = false;
        this.tgt_dmg_v_is_alone = false;
        this.tgt_ndmg_is_alone = false;
        this.tgt_ndmg_v_is_alone = false;
        this.tgt_dmg_by_hayabusa_ken = false;
        // The add_ group, for consecutive-attack targets, gets the same reset as the tgt_ group:
        // counts, top entries, UIDs, SIDs and the same-unit and alone flags.
        this.add_num = 0;
        this.add_dmg_num = 0;
        this.add_dmg_v_num = 0;
        this.add_ndmg_num = 0;
        this.add_ndmg_v_num = 0;
        this.add_top = null;
        this.add_dmg_top = null;
        this.add_dmg_v_top = null;
        this.add_ndmg_top = null;
        this.add_ndmg_v_top = null;
        this.add_top_uid = 0;
        this.add_dmg_top_uid = 0;
        this.add_dmg_v_top_uid = 0;
        this.add_ndmg_top_uid = 0;
        this.add_ndmg_v_top_uid = 0;
        this.add_top_sid = 0;
        this.add_dmg_top_sid = 0;
        this.add_dmg_v_top_sid = 0;
        this.add_ndmg_top_sid = 0;
        this.add_ndmg_v_top_sid = 0;
        this.add_is_same_unit = false;
        this.add_dmg_is_same_unit = false;
        this.add_dmg_v_is_same_unit = false;
        this.add_ndmg_is_same_unit = false;
        this.add_ndmg_v_is_same_unit = false;
        this.add_is_alone = false;
        this.add_dmg_is_alone = false;
        this.add_dmg_v_is_alone = false;
        this.add_ndmg_is_alone = false;
        this.add_ndmg_v_is_alone = false;
        // The ctr_ group for counter targets is reset the same way. In addition,
        // ctr_dmg_cause_item_no, ctr_metamorphose and ctr_dmg_v_by_yaiba_yoroi are cleared.
        this.ctr_num = 0;
        this.ctr_dmg_num = 0;
        this.ctr_dmg_v_num = 0;
        this.ctr_ndmg_num = 0;
        this.ctr_ndmg_v_num = 0;
        this.ctr_top = null;
        this.ctr_dmg_top = null;
        this.ctr_dmg_v_top = null;
        this.ctr_ndmg_top = null;
        this.ctr_ndmg_v_top = null;
        this.ctr_dmg_cause_item_no = 0;
        this.ctr_top_uid = 0;
        this.ctr_dmg_top_uid = 0;
        this.ctr_dmg_v_top_uid = 0;
        this.ctr_ndmg_top_uid = 0;
        this.ctr_ndmg_v_top_uid = 0;
        this.ctr_top_sid = 0;
        this.ctr_dmg_top_sid = 0;
        this.ctr_dmg_v_top_sid = 0;
        this.ctr_ndmg_top_sid = 0;
        this.ctr_ndmg_v_top_sid = 0;
        this.ctr_metamorphose = 0;
        this.ctr_is_same_unit = false;
        this.ctr_dmg_is_same_unit = false;
        this.ctr_dmg_v_is_same_unit = false;
        this.ctr_ndmg_is_same_unit = false;
        this.ctr_ndmg_v_is_same_unit = false;
        this.ctr_is_alone = false;
        this.ctr_dmg_is_alone = false;
        this.ctr_dmg_v_is_alone = false;
        this.ctr_ndmg_is_alone = false;
        this.ctr_ndmg_v_is_alone = false;
        this.ctr_dmg_v_by_yaiba_yoroi = false;
    }

    ///<summary>
    ///VISCOMMANDを追加する
    ///</summary>
    public void AddVISObj(VIS_COMMAND_OBJ pVisObj)
    {
        // A null object is ignored, so the result of a failed create can be passed straight in.
        if (pVisObj == null) return;
        // The list holds at most 128 entries; once full, further objects are dropped instead of
        // overrunning the array.
        if (VisObjListNum >= 128)
        {
            // UnityEngine's Debug.Assert only reports the failure. Execution reaches the return,
            // and the object is simply not recorded.
            Debug.Assert(false);
            return;
        }
        // Stores at the current count and then increments it. For example, with VisObjListNum 3
        // the object goes into slot 3 and the count becomes 4.
        pVisObjList[VisObjListNum++] = pVisObj;
    }

    ///<summary>
    ///VISCOMMANDを初期化し、配置した領域を記録する
    ///</summary>
    public void InitializeVISObj(VIS_COMMAND_OBJ pVisObj, brsCAction result, bool add_list = true)
    {
        // If either argument is null this is a no-op: nothing is initialized and nothing is
        // recorded.
        if (pVisObj == null) return;
        if (result == null) return;
        // This sum is passed along so btl_viscom.InitializeVISObj can read the current action info
        // and counts. Initialization comes before the list entry is added.
        btl_viscom.InitializeVISObj(pVisObj, this, result);
        // With add_list false the object is initialized but left out of pVisObjList, so
        // VisObjListNum does not count it.
        if (add_list) AddVISObj(pVisObj);
    }

    ///<summary>
    ///空いている領域を探してVISCOMMANDオブジェクト作成、初期化する
    ///</summary>
    public VIS_COMMAND_OBJ CreateVISObj(brsCAction result, int target_num, int self_num, bool add_list = true)
    {
        if (result == null) return null;
        // The message id advances before the slot search, so it moves on even when no slot is
        // found. For example, msg_unique_id 5 becomes 6 whether or not an object is returned.
        msg_unique_id++;                                            //ユニークIDの更新
        // target_num and self_num go to the pool search unchanged. BAUMUREN_SUZU, for example,
        // passes tgt_num + 1 and 0 for escapes, or 1 and 0 for its fallback.
        VIS_COMMAND_OBJ pVisObj = viscom.SearchSpaceVISCOMMAND(target_num, self_num);
        if (pVisObj == null)
        {
            Debug.Assert(false);
            return null;
        }
        // result is known non-null here, so InitializeVISObj initializes the object and records it
        // when add_list is true.
        InitializeVISObj(pVisObj, result, add_list);
        return pVisObj;
    }

    ///<summary>
    ///VISCOMMANDの作成をキャンセル（リストから除外）する
    ///</summary>
    public void RemoveVISObj(VIS_COMMAND_OBJ pVisObj)
    {
        // Null is ignored, matching the other Remove methods.
        if (pVisObj == null) return;
        viscom.DelVISCOMMAND(pVisObj);
        // The count drops by one whatever slot pVisObj was stored in, and the array entry itself
        // is left as is. The next AddVISObj then writes over the last counted slot.
        VisObjListNum--;
    }

    ///<summary>
    ///TARGETINFOを初期化する
    ///</summary>
    public void InitializeVISTarget(BTL_ACTION_TARGETINFO pVisTarget, brsCAction result)
    {
        // Both arguments must be non-null; otherwise the target is left as the pool handed it out.
        if (pVisTarget == null) return;
        if (result == null) return;
        // This sum is passed along so the target's setup can draw on the current action info and
        // summary counts.
        btl_viscom.InitializeVISTarget(pVisTarget, this, result);
    }

    ///<summary>
    ///ターゲットを作り、初期化する
    ///</summary>
    public BTL_ACTION_TARGETINFO CreateVISTarget(VIS_COMMAND_OBJ pVisObj, brsCAction result)
    {
        if (pVisObj == null) return null;
        if (result == null) return null;
        // The target character comes from the result block's target info id, not from the object.
        // This lets each result block add a target of its own to a shared object, as BAUMUREN_SUZU
        // does for every escaping target.
        int target_info_id = result.GetTargetInfoID();
        BTL_CHARA_INFO p_tgtinfo = dq_battle.btlChrMan.GetCharaInfoPtrScene(target_info_id);
        // A result whose target character is not found in the scene yields null before any target
        // entry is taken.
        if (p_tgtinfo == null) return null;
        // The pool hands out the next target entry of pVisObj for that character; a null from the
        // pool is passed straight back to the caller.
        BTL_ACTION_TARGETINFO pVisTarget = viscom.GetVISCOMMANDNextTarget(pVisObj, p_tgtinfo);
        if (pVisTarget == null) return null;
        // The entry is initialized with the same result block that located its character.
        InitializeVISTarget(pVisTarget, result);
        return pVisTarget;
    }

    ///<summary>
    ///ターゲットの作成をキャンセルする
    ///</summary>
    public void RemoveVISTarget(VIS_COMMAND_OBJ pVisObj)
    {
        // Only the target is cancelled; pVisObj stays in pVisObjList and VisObjListNum is
        // unchanged.
        if (pVisObj == null) return;
        viscom.DelVISCOMMANDCurrTarget(pVisObj);
    }

    ///<summary>
    ///持続効果ターゲットを追加する
    ///</summary>
    public BTL_ACTION_TARGETINFO CreateVISSelfReaction( VIS_COMMAND_OBJ pVisObj, brsCAction result )
    {
        if( pVisObj == null ) return null;
        if( result == null ) return null;
        int target_info_id = result.GetActorInfoID();
        // Unlike CreateVISTarget, no scene lookup is made. The entry comes from pVisObj's
        // self-reaction entries, and null is returned only for a null argument or a null from the
        // pool.
        BTL_ACTION_TARGETINFO pVisTarget = viscom.GetVISCOMMANDNextSelfReaction( pVisObj );
        if( pVisTarget == null ) return null;
        // The self-reaction entry is set up through the same InitializeVISTarget path as a normal
        // target.
        InitializeVISTarget( pVisTarget, result );
        return pVisTarget;
    }

    ///<summary>
    ///持続効果ターゲットの作成をキャンセルする
    ///</summary>
    public void RemoveVISSelfReaction( VIS_COMMAND_OBJ pVisObj )
    {
        if( pVisObj == null ) return;
        // Like RemoveVISTarget, this leaves the object, the list and the count untouched.
        viscom.DelVISCOMMANDCurrSelfReaction( pVisObj );
    }

    ///<summary>
    ///現在解析中のアクション情報をpush
    ///</summary>
    public void push()
    {
        // Saves a single level only: a second push before pop overwrites the saved values. Only
        // these eight fields are kept, so pop restores neither action_id_org nor any summary
        // count.
        this.push_action_id = this.action_id;
        this.push_action_count = this.action_count;
        this.push_action_count_max = this.action_count_max;
        this.p_push_act_data = this.p_act_data;
        this.p_push_ac_info = this.p_ac_info;
        this.push_act_info_id = this.act_info_id;
        this.push_au_id = this.au_id;
        this.p_push_act_chara_info = this.p_act_chara_info;
    }

    ///<summary>
    ///現在解析中のアクション情報をpop
    ///</summary>
    public void pop()
    {
        // Restores exactly what the last push saved. Calling pop without an earlier push loads the
        // default values of the private push fields.
        this.action_id = this.push_action_id;
        this.action_count = this.push_action_count;
        this.action_count_max = this.push_action_count_max;
        this.p_act_data = this.p_push_act_data;
        this.p_ac_info = this.p_push_ac_info;
        this.act_info_id = this.push_act_info_id;
        this.au_id = this.push_au_id;
        this.p_act_chara_info = this.p_push_act_chara_info;
    }


    ///<summary>
    ///結果ブロック取得のためのskip情報を配置する構造体
    ///</summary>
    public CREATE_VIS_INFO info = new CREATE_VIS_INFO();

    /// <summary>
    /// Set only by the first constructor or copied by the second; nothing else in this class
    /// changes it.
    /// </summary>
    public VIS_TECH_INFO p_tech_info;                                       ///<-ビスコマに渡すためのデータがあるポインタ

    /// <summary>
    /// Reads result blocks in order. BAUMUREN_SUZU brackets its reads with GetStart and GetEnd and
    /// calls Get until it returns null or total_num blocks have been read.
    /// </summary>
    public brsCActionResult act_rslt = new brsCActionResult();              ///<-結果ブロックアクセス用クラス
    /// <summary>
    /// Number of used entries in pVisObjList. AddVISObj raises it, RemoveVISObj lowers it, and
    /// PrintResultInfoForDebug prints it in its header.
    /// </summary>
    public int VisObjListNum;
    /// <summary>
    /// Fixed at 128 entries, which matches the loop bounds in both constructors and the limit
    /// checked in AddVISObj.
    /// </summary>
    public VIS_COMMAND_OBJ[] pVisObjList = new VIS_COMMAND_OBJ[128];
    /// <summary>
    /// The pool that every Create and Remove method in this class draws from or returns to.
    /// </summary>
    public VIS_COMMAND viscom = new VIS_COMMAND();

    public bool sum_cnt;

    public ACTION_LIST_E action_id;                                         ///<-アクションコード
    public ACTION_LIST_E action_id_org;                                     ///<-アクションコードの退避
    /// <summary>
    /// Set by InitActionInfo and saved by push, but neither constructor assigns them.
    /// </summary>
    public int action_count;                                                ///<-アクションの回数
    public int action_count_max;                                            ///<-アクションの回数
    public ACTION_DATA p_act_data;                                          ///<-アクションデータ

    public brsCTargetInfo p_ac_info;                                        ///<-アクション対象情報
    public int act_info_id;                                                 ///<-行動者
    public int first_act_info_id;                                           ///<-最初に行動する味方のID
    public int au_id;                                                       ///<-受動的なアクションを行っているユニットのID
    public BTL_CHARA_INFO p_act_chara_info;                                 ///<-BTL_ALTERで使うかもしれないので

    /// <summary>
    /// These summary counts are bytes, so each tops out at 255. InitActionInfo zeroes all of them
    /// for every new action.
    /// </summary>
    public byte tgt_grp_num;                                                                                    ///<-アクション実行者の全ターゲット数
    public byte tgt_grp_actnum;                                                                                 ///<-(テクニック行動時)連続行動の次のアクションのターゲット数
    public byte team_tech_num;                                                                                  ///<-仲間連携が有効だった数（ビスコマ作成時はじめは仲間連携１人目で作成されているので、２人目からの情報を記録する）
    public byte act_cnt_max;                                                                                    ///<-連続行動など複数回行動の総回数
    public byte total_num;                                                                                      ///<-全ターゲット数
    public byte tgt_num;                                                                                        ///<-攻撃系+補助系のターゲットの数
    public byte tgt_dmg_num;                                                                                    ///<-攻撃系行動によって、何らかのダメージを受けているターゲットの数
    public byte tgt_dmg_v_num;                                                                                  ///<-攻撃系行動によって、ＨＰダメージを受けているターゲットの数
    public byte tgt_ndmg_num;                                                                                   ///<-攻撃系行動によって、何のダメージも受けていないターゲットの数
    public byte tgt_ndmg_v_num;                                                                                 ///<-攻撃系行動によって、ＨＰダメージを受けていないターゲットの数
    public byte tgt_recover_num;                                                                                ///<-回復系のターゲットの数
    public byte tgt_self_num;                                                                                   ///<-行動者自身によるターゲットの数

    /// <summary>
    /// The _top references, like the UID and SID fields below, are only cleared in this class, by
    /// InitActionInfo; they are filled elsewhere.
    /// </summary>
    public brsCTargetInfo tgt_top;                                                                              ///<-攻撃系+補助系のターゲットの数のトップ
    public brsCTargetInfo tgt_dmg_top;                                                                          ///<-攻撃系行動によって、何らかのダメージを受けているターゲットの数のトップ
    public brsCTargetInfo tgt_dmg_v_top;                                                                        ///<-攻撃系行動によって、ＨＰダメージを受けているターゲットの数のトップ
    public brsCTargetInfo tgt_ndmg_top;                                                                         ///<-攻撃系行動によって、何のダメージも受けていないターゲットの数のトップ
    public brsCTargetInfo tgt_ndmg_v_top;                                                                       ///<-攻撃系行動によって、ＨＰダメージを受けていないターゲットの数のトップ

    public ushort tgt_top_uid;                                                                                  ///<-攻撃系+補助系のターゲットの数のトップのＵＩＤ
    public ushort tgt_dmg_top_uid;                                                                              ///<-攻撃系行動によって、何らかのダメージを受けているターゲットの数のトップのＵＩＤ
    public ushort tgt_dmg_v_top_uid;                                                                            ///<-攻撃系行動によって、ＨＰダメージを受けているターゲットの数のトップのＵＩＤ
    public ushort tgt_ndmg_top_uid;                                                                             ///<-攻撃系行動によって、何のダメージも受けていないターゲットの数のトップのＵＩＤ
    public ushort tgt_ndmg_v_top_uid;                                                                           ///<-攻撃系行動によって、ＨＰダメージを受けていないターゲットの数のトップのＵＩＤ

    public ushort tgt_top_sid;                                                                                  ///<-攻撃系+補助系のターゲットの数のトップのＳＩＤ
    public ushort tgt_dmg_top_sid;                                                                              ///<-攻撃系行動によって、何らかのダメージを受けているターゲットの数のトップのＳＩＤ
    public ushort tgt_dmg_v_top_sid;                                                                            ///<-攻撃系行動によって、ＨＰダメージを受けているターゲットの数のトップのＳＩＤ
    public ushort tgt_ndmg_top_sid;                                                                             ///<-攻撃系行動によって、何のダメージも受けていないターゲットの数のトップのＳＩＤ
    public ushort tgt_ndmg_v_top_sid;                                                                           ///<-攻撃系行動によって、ＨＰダメージを受けていないターゲットの数のトップのＳＩＤ

    public bool tgt_is_same_unit;                                                                               ///<-ターゲットが複数同じユニットならtrue
    public bool tgt_dmg_is_same_unit;                                                                           ///<-ダメージを受けているターゲットが複数同じユニットならtrue
    public bool tgt_dmg_v_is_same_unit;                                                                         ///<-ＨＰダメージを受けているターゲットが複数同じユニットならtrue
    public bool tgt_ndmg_is_same_unit;                                                                          ///<-ダメージを受けていないターゲットが複数同じユニットならtrue
    public bool tgt_ndmg_v_is_same_unit;                                                                        ///<-ＨＰダメージを受けていないターゲットが複数同じユニットならtrue

    public bool tgt_is_alone;                                                                                   ///<-ターゲットが一人だけならtrue
    public bool tgt_dmg_is_alone;                                                                               ///<-ダメージを受けているターゲットが一人だけならtrue
    public bool tgt_dmg_v_is_alone;                                                                             ///<-ＨＰダメージを受けているターゲットが一人だけならtrue
    public bool tgt_ndmg_is_alone;                                                                              ///<-ダメージを受けていないターゲットが一人だけならtrue
    public bool tgt_ndmg_v_is_alone;                                                                            ///<-ＨＰダメージを受けていないターゲットが一人だけならtrue

    public bool tgt_dmg_by_hayabusa_ken;                                                                        ///<-のけぞったターゲットの中に、素早い剣によるダメージだった。（だったらヒューンヒューンが鳴る）

    /// <summary>
    /// Mirrors the tgt_ layout for consecutive-attack targets. For each damage split it keeps a
    /// count, a top entry, the top's UID and SID, and the same-unit and alone flags.
    /// </summary>
    public byte add_num;                                                                                        ///<-連続攻撃タイプの総数
    public byte add_dmg_num;                                                                                    ///<-連続攻撃タイプによるターゲットの中で、何らかのダメージを受けているターゲットの数
    public byte add_dmg_v_num;                                                                                  ///<-連続攻撃タイプによるターゲットの中で、ＨＰにダメージを受けているターゲットの数
    public byte add_ndmg_num;                                                                                   ///<-連続攻撃タイプによるターゲットの中で、何らかのダメージを受けていないターゲットの数
    public byte add_ndmg_v_num;                                                                                 ///<-連続攻撃タイプによるターゲットの中で、ＨＰにダメージが受けていないターゲットの数
    public brsCTargetInfo add_top;                                                                              ///<-連続攻撃タイプの先頭ターゲット
    public brsCTargetInfo add_dmg_top;                                                                          ///<-連続攻撃タイプによるターゲットの中で、何らかのダメージを受けているターゲットのトップ
    public brsCTargetInfo add_dmg_v_top;                                                                        ///<-連続攻撃タイプによるターゲットの中で、ＨＰにダメージを受けているターゲットのトップ
    public brsCTargetInfo add_ndmg_top;                                                                         ///<-連続攻撃タイプによるターゲットの中で、何らかのダメージを受けていないターゲットのトップ
    public brsCTargetInfo add_ndmg_v_top;                                                                       ///<-連続攻撃タイプによるターゲットの中で、ＨＰにダメージを受けていないターゲットのトップ

    public ushort add_top_uid;                                                                                  ///<-連続攻撃タイプの先頭ターゲットのＵＩＤ
    public ushort add_dmg_top_uid;                                                                              ///<-連続攻撃タイプによるターゲットの中で、何らかのダメージを受けているターゲットのトップのＵＩＤ
    public ushort add_dmg_v_top_uid;                                                                            ///<-連続攻撃タイプによるターゲットの中で、ＨＰにダメージを受けているターゲットのトップのＵＩＤ
    public ushort add_ndmg_top_uid;                                                                             ///<-連続攻撃タイプによるターゲットの中で、何らかのダメージを受けていないターゲットのトップのＵＩＤ
    public ushort add_ndmg_v_top_uid;                                                                           ///<-連続攻撃タイプによるターゲットの中で、ＨＰにダメージを受けていないターゲットのトップのＵＩＤ

    public ushort add_top_sid;                                                                                  ///<-連続攻撃タイプの先頭ターゲットのＳＩＤ
    public ushort add_dmg_top_sid;                                                                              ///<-連続攻撃タイプによるターゲットの中で、何らかのダメージを受けているターゲットのトップのＳＩＤ
    public ushort add_dmg_v_top_sid;                                                                            ///<-連続攻撃タイプによるターゲットの中で、ＨＰにダメージを受けているターゲットのトップのＳＩＤ
    public ushort add_ndmg_top_sid;                                                                             ///<-連続攻撃タイプによるターゲットの中で、何らかのダメージを受けていないターゲットのトップのＳＩＤ
    public ushort add_ndmg_v_top_sid;                                                                           ///<-連続攻撃タイプによるターゲットの中で、ＨＰにダメージを受けていないターゲットのトップのＳＩＤ

    public bool add_is_same_unit;                                                                               ///<-連続攻撃タイプのターゲットが複数同じユニットならtrue
    public bool add_dmg_is_same_unit;                                                                           ///<-連続攻撃タイプによるターゲットが複数同じユニットならtrue
    public bool add_dmg_v_is_same_unit;                                                                         ///<-連続攻撃タイプによるターゲットの中で、ＨＰダメージを受けているターゲットが複数同じユニットならtrue
    public bool add_ndmg_is_same_unit;                                                                          ///<-連続攻撃タイプによるターゲットの中で、何のダメージも受けていないターゲットが複数同じユニットならtrue
    public bool add_ndmg_v_is_same_unit;                                                                        ///<-連続攻撃タイプによるターゲットの中で、ＨＰダメージを受けていないターゲットが複数同じユニットならtrue

    public bool add_is_alone;                                                                                   ///<-連続攻撃タイプのターゲットが一人だけならtrue
    public bool add_dmg_is_alone;                                                                               ///<-連続攻撃タイプによるターゲットが一人だけならtrue
    public bool add_dmg_v_is_alone;                                                                             ///<-連続攻撃タイプによるターゲットの中で、ＨＰダメージを受けているターゲットが一人だけならtrue
    public bool add_ndmg_is_alone;                                                                              ///<-連続攻撃タイプによるターゲットの中で、何のダメージも受けていないターゲットが一人だけならtrue
    public bool add_ndmg_v_is_alone;                                                                            ///<-連続攻撃タイプによるターゲットの中で、ＨＰダメージを受けていないターゲットが一人だけならtrue

    /// <summary>
    /// Same layout again for counter targets, plus ctr_dmg_cause_item_no, ctr_metamorphose and
    /// ctr_dmg_v_by_yaiba_yoroi.
    /// </summary>
    public byte ctr_num;                                                                                        ///<-反撃系ターゲットの総数
    public byte ctr_dmg_num;                                                                                    ///<-反撃系ターゲットの中で、何らかのダメージを受けているターゲットの数
    public byte ctr_dmg_v_num;                                                                                  ///<-反撃系ターゲットの中で、ＨＰにダメージを受けているターゲットの数
    public byte ctr_ndmg_num;                                                                                   ///<-反撃系ターゲットの中で、何らかのダメージを受けていないターゲットの数
    public byte ctr_ndmg_v_num;                                                                                 ///<-反撃系ターゲットの中で、ＨＰダメージを受けていないターゲットの数
    public brsCTargetInfo ctr_top;                                                                              ///<-反撃系ターゲットの先頭ターゲット
    public brsCTargetInfo ctr_dmg_top;                                                                          ///<-反撃系ターゲットの中で、何らかのダメージを受けているターゲットのトップ
    public brsCTargetInfo ctr_dmg_v_top;                                                                        ///<-反撃系ターゲットの中で、ＨＰにダメージを受けているターゲットのトップ
    public brsCTargetInfo ctr_ndmg_top;                                                                         ///<-反撃系ターゲットの中で、何らかのダメージを受けていないターゲットのトップ
    public brsCTargetInfo ctr_ndmg_v_top;                                                                       ///<-反撃系ターゲットの中で、ＨＰにダメージを受けていないターゲットのトップ
    public ushort ctr_dmg_cause_item_no;                                                                        ///<-反撃系ターゲットの中で、ダメージを与えたアイテム番号
    public ushort ctr_top_uid;                                                                                  ///<-反撃系ターゲットの先頭ターゲットのＵＩＤ
    public ushort ctr_dmg_top_uid;                                                                              ///<-反撃系ターゲットの中で、何らかのダメージを受けているターゲットのトップのＵＩＤ
    public ushort ctr_dmg_v_top_uid;                                                                            ///<-反撃系ターゲットの中で、ＨＰにダメージを受けているターゲットのトップのＵＩＤ
    public ushort ctr_ndmg_top_uid;                                                                             ///<-反撃系ターゲットの中で、何らかのダメージを受けていないターゲットのトップのＵＩＤ
    public ushort ctr_ndmg_v_top_uid;                                                                           ///<-反撃系ターゲットの中で、ＨＰにダメージを受けていないターゲットのトップのＵＩＤ

    public ushort ctr_top_sid;                                                                                  ///<-反撃系ターゲットの先頭ターゲットのＳＩＤ
    public ushort ctr_dmg_top_sid;                                                                              ///<-反撃系ターゲットの中で、何らかのダメージを受けているターゲットのトップのＳＩＤ
    public ushort ctr_dmg_v_top_sid;                                                                            ///<-反撃系ターゲットの中で、ＨＰにダメージを受けているターゲットのトップのＳＩＤ
    public ushort ctr_ndmg_top_sid;                                                                             ///<-反撃系ターゲットの中で、何らかのダメージを受けていないターゲットのトップのＳＩＤ
    public ushort ctr_ndmg_v_top_sid;                                                                           ///<-反撃系ターゲットの中で、ＨＰにダメージを受けていないターゲットのトップのＳＩＤ


    public ushort ctr_metamorphose;                                                                             ///<-反撃系ターゲットの中で、変身した

    public bool ctr_is_same_unit;                                                                               ///<-反撃系ターゲットが複数同じユニットならtrue
    public bool ctr_dmg_is_same_unit;                                                                           ///<-反撃系ターゲットの中で、HPダメージを受けているターゲットが複数同じユニットならtrue
    public bool ctr_dmg_v_is_same_unit;                                                                         ///<-反撃系ターゲットの中で、ＨＰにダメージを受けているターゲットが複数同じユニットならtrue
    public bool ctr_ndmg_is_same_unit;                                                                          ///<-反撃系ターゲットの中で、何のダメージも受けていないターゲットが複数同じユニットならtrue
    public bool ctr_ndmg_v_is_same_unit;                                                                        ///<-反撃系ターゲットの中で、ＨＰダメージを受けていないターゲットが複数同じユニットならtrue

    public bool ctr_is_alone;                                                                                   ///<-反撃系ターゲットが一人だけならtrue
    public bool ctr_dmg_is_alone;                                                                               ///<-反撃系ターゲットの中で、HPダメージを受けているターゲットが一人だけならtrue
    public bool ctr_dmg_v_is_alone;                                                                             ///<-反撃系ターゲットの中で、ＨＰにダメージを受けているターゲットが一人だけならtrue
    public bool ctr_ndmg_is_alone;                                                                              ///<-反撃系ターゲットの中で、何のダメージも受けていないターゲットが一人だけならtrue
    public bool ctr_ndmg_v_is_alone;                                                                            ///<-反撃系ターゲットの中で、ＨＰダメージを受けていないターゲットが一人だけならtrue

    public bool ctr_dmg_v_by_yaiba_yoroi;                                                                       ///<-刃の鎧による反撃ダメージ

    /// <summary>
    /// Storage for the single-level push and pop; being private, only those two methods read or
    /// write it.
    /// </summary>
    private ACTION_LIST_E push_action_id;
    private int push_action_count;
    private int push_action_count_max;
    private ACTION_DATA p_push_act_data;
    private brsCTargetInfo p_push_ac_info;
    private int push_act_info_id;
    private int push_au_id;
    private BTL_CHARA_INFO p_push_act_chara_info;
}

public static partial class btl_viscom
{
    /// <summary>
    /// Builds the VIS_COMMAND output for BAUMUREN_SUZU. After the no-action and NG checks, it walks
    /// up to total_num result blocks and puts every escaping target into one shared object, created
    /// at the first escape. If no target escaped, it reads again from the start and builds a
    /// one-target object for the first block, whose target shows NO_REACT.
    /// </summary>
    public static void CreateVisCommand_BAUMUREN_SUZU(ActionResultSum sum)
    {
        VIS_COMMAND_OBJ pVisObj = null;
        BTL_ACTION_TARGETINFO pVisTarget = null;

        // A true result from either check ends this method before any result block is read.
        if (CreateVisCommand_NoActionResult(sum)) return;		//<-行動不能結果ブロック解析
        if (CreateVisCommand_NGResult(sum)) return;				//<-NG結果ブロック解析

        // Reading starts from the first result block; each loop pass below takes one block with
        // Get.
        sum.act_rslt.GetStart();
        // firstPath ensures a single object is created for all escaping targets. successCnt counts
        // escapes and decides whether the fallback below runs.
        bool firstPath = true;
        int successCnt = 0;
        // 全ターゲット数を回す
        for (int i=0; i<sum.total_num; ++i)
        {
            // 結果ブロックの取得&チェック
            brsCAction result = sum.act_rslt.Get();
			// If there are fewer blocks than total_num, the loop ends early instead of failing.
			if (result == null) break;

			// 逃走チェック
			bool is_escape = false;

			// Only blocks carrying an escape result become targets; all other blocks are read and
			// passed over.
			if (result.GetEscapeResult() != null)
			{
				// 逃走
				is_escape = true;
			}
			// 逃走していたら
			if (is_escape)
			{
				// 最初の一回だけビスオブジェ作成
				if (firstPath)
				{
					// Created at the first escape with tgt_num + 1 target entries, so every later
					// escaping target is added to this same object.
					pVisObj = sum.CreateVISObj(result, sum.tgt_num + 1, 0);
					if (pVisObj == null)
					{
						Debug.Assert(false);
						return;
					}
					firstPath = false;
				}

				// ターゲット作成＆設定
				pVisTarget = sum.CreateVISTarget(pVisObj, result);
				if (pVisTarget == null)
				{
					Debug.Assert(false);
					return;
				}
				// Built fresh for each target, with only the object and target set and every kind
				// UNKNOWN, then marked NORMAL. It is passed by ref, so changes made by
				// SetVisAction_All reach this local struct.
				ActionParam param = new ActionParam(pVisObj, pVisTarget);
				param.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
				SetVisAction_All(sum, ref param, result);

				// These are assigned after SetVisAction_All, so the target ends with reaction
				// ESCAPE and a success mark whatever that call left.
				pVisTarget.reaction = BTL_DMG_REACT.ESCAPE;
                pVisTarget.msg_info.is_success = true;
                // The two counters move together: success_cnt counts escapes on this object, and
                // successCnt decides whether the fallback runs.
                pVisObj.success_cnt++;
                successCnt++;
			}
        }

		// Closes the first read pass before the fallback opens a new one with GetStart.
		sum.act_rslt.GetEnd();

		// 対象がいなかったら
		if (successCnt == 0)
		{
			// キャラチェック
			sum.act_rslt.GetStart();

			// The fallback rereads only the first result block. With no blocks at all the method
			// returns without creating an object.
			brsCAction result = sum.act_rslt.Get();

			if (result == null) return;

			// すでにビスオブジェ作ってたら削除
			if (pVisObj != null) sum.RemoveVISObj(pVisObj);

			// ビスオブジェ作成
			pVisObj = sum.CreateVISObj(result, 1, 0);
			// This one-target object is created with the default add_list, so it is recorded in
			// pVisObjList like the escape object would have been.
			if (pVisObj == null)
			{
				Debug.Assert(false);
				return ;
			}

			// ターゲット作成＆設定
			pVisTarget = sum.CreateVISTarget(pVisObj, result);
			if (pVisTarget == null)
			{
				Debug.Assert(false);
				return;
			}
			// The fallback target shows no reaction, and nothing is counted as a success.
			pVisTarget.reaction = BTL_DMG_REACT.NO_REACT;

			sum.act_rslt.GetEnd();
		}
	}



    ///<summary>
    ///テンションによる行動に変更
    ///
    ///@brief	テンションによるコマンドの変更
    ///@param	chara_info	キャラ情報構造体
    ///@param	tame_level		最新テンションレベル値
    ///@param	tame_level_before	前回テンションレベル値
    ///</summary>
    public static int GetActionIDForTensionUp( BTL_CHARA_INFO chara_info, int tame_level, int tame_level_before )
    {
        // A null character gives 0 instead of any code from the switch.
        if( chara_info == null ) return 0;
        // GUTS_DASH is the default for heroes, so ZEN and any tension level the switch does not
        // list keep it.
        int changed_action_id = (int)ACTION_LIST_E.GUTS_DASH;
        // Only HERO units consult the tension level; every other category gets IKARI regardless of
        // tame_level.
        if ( chara_info.GetUnitCategory() == UNIT_CATEGORY.HERO )
        {
            // Both the new and the previous level are passed in, so the level returned can depend
            // on the pair rather than on tame_level alone.
            TENSION_LEVEL tension_level = chara_info.GetTensionLevel( tame_level, tame_level_before );
            switch( tension_level )
            {
            case TENSION_LEVEL.LV1:
                changed_action_id = (int)ACTION_LIST_E.GUTS_DASH;
                break;
            case TENSION_LEVEL.LV2:
                changed_action_id = (int)ACTION_LIST_E.GUTS_DASH;
                break;
            case TENSION_LEVEL.HIGH:	//＋らん
                changed_action_id = (int)ACTION_LIST_E.GUTS_DASH;
                break;
            case TENSION_LEVEL.SUPER:	//＋らんらん
                // SUPER is one of two levels that change the action: a hero reaching SUPER gets
                // DRAGON_DASH.
                changed_action_id = (int)ACTION_LIST_E.DRAGON_DASH;
                break;
            case TENSION_LEVEL.OVER_HIGH:	//☆
                changed_action_id = (int)ACTION_LIST_E.GUTS_DASH;
                break;
            case TENSION_LEVEL.OVER_SUPER:	//☆☆
                // The other is OVER_SUPER, which gives GIRU_ERACE.
                changed_action_id = (int)ACTION_LIST_E.GIRU_ERACE;
                break;
            // ZEN leaves changed_action_id at the GUTS_DASH default.
            case TENSION_LEVEL.ZEN:		//あほはき				
                break;
            }
        }
        else
        {
            changed_action_id = (int)ACTION_LIST_E.IKARI;
        }

        // Returned as int. For example, a hero at LV2 gets (int)GUTS_DASH, and a non-hero at any
        // level gets (int)IKARI.
        return changed_action_id;
    }

    //----------------------------------------------------------------------------------
    /**
     *	@brief	アクション解析結果のデバッグ表示
     */
    //----------------------------------------------------------------------------------
    public static void PrintResultInfoForDebug(ActionResultSum sum, brsCAction result)
    {
        // With BATTLE_VISCOM_LOG_OUT off, the method does nothing. With it on, result and
        // result.GetActorInfo() must be non-null, since both are dereferenced before any check.
        if (DebugDefs.BATTLE_VISCOM_LOG_OUT)
        {
            int actor_info_id = result.GetActorInfoID();
            int target_info_id = result.GetTargetInfoID();
            int controll_info_id = result.GetCntActorInfoID();
            int au_id = result.GetActorUnitID();
            int tu_id = result.GetTargetUnitID();
            ACTION_LIST_E action_id = result.GetActionID();
            int action_count = result.GetActorInfo().GetActionCnt();
            int action_count_max = result.GetActorInfo().GetActionCntMax();
            int action_call_cnt = result.GetActionCallCnt();
            int tgt_gnum = result.GetTargetGroupNum();
            int tgt_gofs = result.GetTargetGroupOffset();
            int tgt_gactnum = result.GetGroupActNum();
            int tgt_gactcnt = result.GetGroupActCnt();
            brsCTargetInfo b_info = result.GetBeforeInfo();
            brsCTargetInfo a_info = result.GetAfterInfo();
            brsCTargetInfo ac_info = result.GetActorInfo();
            int ttech_num = result.GetTeamTechNum();
            int ttech_cnt = result.GetTeamTechCnt();
            THREATEN odokasu_reaction = result.GetOdokasuReaction();
            bool isCounter = result.GetCounterFlag();
            bool isEffectiveAction = result.IsEffectiveAction();

            BTL_CHARA_INFO p_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(actor_info_id);
            BTL_CHARA_INFO t_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(target_info_id);
            BTL_CHARA_INFO c_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(controll_info_id);

            String tmp = string.Empty;

            // The header shows the list count and message id, so a log entry can be matched to the
            // object being built at that moment.
            tmp += string.Format("===== VisObjListNum:[{0}] ({1}) =====\n", sum.VisObjListNum, sum.msg_unique_id);

            // Each result kind present gets its own tagged line, so a block carrying several
            // results lists every one.
            if (result.GetDamageResult() != null) tmp += "【ダメージ】\n";
            if (result.GetHealResult() != null) tmp += "【回復】\n";
            if (result.GetMpDamageResult() != null) tmp += "【MPダメージ】\n";
            if (result.GetMpHealResult() != null) tmp += "【MP回復】\n";
            if (result.GetStatusOnOffResult() != null) tmp += "【ステータス変化】\n";
            if (result.GetDeathResult() != null) tmp += "【即死／自爆】\n";
            if (result.GetFailedResult() != null) tmp += "【失敗】\n";
            if (result.GetTameResult() != null) tmp += "【テンション変化】\n";
            if (result.GetRevivalResult() != null) tmp += "【復活】\n";
            if (result.GetCallFamilyResult() != null) tmp += "【同種仲間呼び】\n";
            if (result.GetCallFriendResult() != null) tmp += "【異種仲間呼び】\n";
            if (result.GetMetamorphoseResult() != null) tmp += "【変身】\n";
            if (result.GetNoActionResult() != null) tmp += "【行動不能】\n";
            if (result.GetNGResult() != null) tmp += "【NG】\n";
            if (result.GetStealResult() != null) tmp += "【盗んだ】\n";
            if (result.GetParamUpResult() != null) tmp += "【パラメータ変化】\n";
            if (result.GetEtcResult() != null) tmp += "【その他】\n";
            tmp += string.Format("act_info_id={0}, tgt_info_id={1}, cnt_info_id={2}\n", actor_info_id, target_info_id, controll_info_id);
            tmp += string.Format("au_id={0}, tu_id={1}\n", au_id, tu_id);
            tmp += string.Format("action_id={0}, act_cnt={1}\n", action_id, action_call_cnt);
            tmp += string.Format("action_count={0}/{1}\n", action_count, action_count_max);
            tmp += string.Format("tgt_gnum={0}, tgt_gofs={1}\n", tgt_gnum, tgt_gofs);
            tmp += string.Format("tgt_gactnum={0}, tgt_gactcnt={1}\n", tgt_gactnum, tgt_gactcnt);
            tmp += string.Format("ttech_num={0}, ttech_cnt={1}\n", ttech_num, ttech_cnt);
            tmp += string.Format("isCounter={0}, isEffectiveAction={1}\n", isCounter, isEffectiveAction);
            // Status is printed as hex, followed by the SLEEP sub-status. The before, after and
            // actor infos are each printed only when present.
            if (b_info != null) tmp += string.Format("b_info.Status={0:X}H, {1}\n", b_info.GetStatus(), b_info.GetSubStatus((int)StatusCode.SLEEP));
            if (a_info != null) tmp += string.Format("a_info.Status={0:X}H, {1}\n", a_info.GetStatus(), a_info.GetSubStatus((int)StatusCode.SLEEP));
            if (ac_info != null) tmp += string.Format("ac_info.Status={0:X}H, {1}\n", ac_info.GetStatus(), ac_info.GetSubStatus((int)StatusCode.SLEEP));
            tmp += "==============================\n";
            // The whole report goes out as one log call, so its lines stay together.
            BattleDebug.Log(tmp);
        }
    }


    ///<summary>
    ///
    ///@brief	MISS時の避けモーション設定
    ///</summary>
    public static void SetMissAvoidMotion(BTL_ACTION_TARGETINFO pVisTarget, brsCAction result)
    {
        // pVisTarget must be non-null; result is used only for its action id.
        TARGET_MSG_INFO msg_info = pVisTarget.msg_info;
        // Successful hits and targets that could not act keep the reaction they already have.
        if (pVisTarget.msg_info.is_success) return;
        if (pVisTarget.msg_info.could_action == false) return;
        ACTION_LIST_E action_id = result.GetActionID();
        ACTION_DATA p_act_data = dq_battle.monsterAI.getActionDataPtr(action_id);
        // For the listed actions, a miss becomes FAINT2 when the target is in a wide-range action
        // and not alone, otherwise FAINT. Any other action keeps its reaction at this step.
        switch (action_id)
        {
            case ACTION_LIST_E.AMAI_IKI:
            case ACTION_LIST_E.DOKU_IKI:
            case ACTION_LIST_E.YAKETSUKU_IKI:
            case ACTION_LIST_E.YAKETSUKU_IKI_MOS:
            case ACTION_LIST_E.KUBIWA_NAGE:
            case ACTION_LIST_E.IBARA_SIBARI:
            case ACTION_LIST_E.ISHITUBUTE:
            case ACTION_LIST_E.SEKEN_DUKI:
            case ACTION_LIST_E.ASIBARAI:
                if (pVisTarget.is_wide_range && !pVisTarget.is_alone) pVisTarget.reaction = BTL_DMG_REACT.FAINT2;
                else pVisTarget.reaction = BTL_DMG_REACT.FAINT;
                break;
            default:
                break;
        }

        // This check runs after the switch, so a PATH_1 effect with a NOROI sub-effect ends with
        // NOROI_GUARD even when the switch set FAINT or FAINT2. A missing action data entry skips
        // the check.
        if (p_act_data != null && p_act_data.effectType == ACTION_EFFECT_E.PATH_1 && p_act_data.subEffectType == ACTION_SUBEFFECT_E.NOROI)
        {
            pVisTarget.reaction = BTL_DMG_REACT.NOROI_GUARD;
        }
    }
}
