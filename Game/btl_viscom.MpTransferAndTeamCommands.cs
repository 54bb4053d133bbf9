/*
 * Turns one ActionResultSum into VIS_COMMAND_OBJ objects and their BTL_ACTION_TARGETINFO entries
 * for MAHOTORA, MAHOAGERU and three team commands. Each method returns early when
 * CreateVisCommand_NoActionResult or CreateVisCommand_NGResult reports true. Otherwise it runs
 * several passes over sum.act_rslt, each opened by GetStart, read with Get and closed by GetEnd. A
 * pass keeps only some results, chosen by counter flag, spell reflection or the target character's
 * is_standby state. Most passes create one shared object on their first match and add a target for
 * each later match, while some create one object per result. Later passes change add_point,
 * reaction and message fields of targets saved by earlier passes, so the passes must keep their
 * order.
 */
using UnityEngine;

public static partial class btl_viscom {

  /** * MAHOTORA.
 */
  public static void
  CreateVisCommand_MAHOTORA(ActionResultSum sum){
    // Runs three passes. Pass one takes results that are neither countered nor reflected and have
    // an MP-damage or failed result, and puts them on one COUNTER-type object. Pass two takes
    // countered results with an MP-heal or failed result and puts them on one RECOVER_MP object.
    // Pass three takes reflected results and puts them on a delete_reserved object, then rewrites
    // the amounts shown by the first two passes.
    VIS_COMMAND_OBJ vis_obj, vis_obj_mr, vis_obj_anti = null;
    BTL_ACTION_TARGETINFO vis_tgt;
    brsCAction result;

    // Both guards return before GetStart, so no pass starts when there is nothing to show or the
    // result is an NG result.
    if(CreateVisCommand_NoActionResult(sum)){
      return;
    }

    if(CreateVisCommand_NGResult(sum)){
      return;
    }

    // カウンターターゲットを登録.
    sum.act_rslt.GetStart();


    vis_obj = null;
    vis_tgt = null;
    // Holds the last target registered in pass one. Passes two and three read it to cap or zero
    // amounts, and they skip that work while it stays null.
    BTL_ACTION_TARGETINFO vis_tgt_anti = null;

    bool anti_set_first = true;
    vis_obj_anti = null;

    // The loop runs at most total_num times and also ends early when Get returns null.
    for(int i = 0; i < sum.total_num; i++){
      result = sum.act_rslt.Get();
      if(result == null) break;

      // Pass one skips countered and reflected results, so only the caster's direct MP-damage or
      // failed results reach the object below.
      if(result.GetCounterFlag()) continue;
      if(result.GetSpellReflect())continue;

      bool set = false;

      if( result.GetMpDamageResult() != null )set = true;
      if( result.GetFailedResult() != null )set = true;

      // カウンターはダメージリアクションで登録する.
      if( set ){
        // Only the first qualifying result creates the object, using sum.ctr_num as its count
        // argument, and every later match adds a target to that same object. If creation fails,
        // the assert fires and the pass stops, leaving vis_obj_anti null.
        if( anti_set_first ){
          vis_obj_anti = sum.CreateVISObj( result, sum.ctr_num, 0, true );
          if( vis_obj_anti == null ) {
            Debug.Assert(false);
            break;
          }
          vis_obj_anti.threaten = THREATEN.NONE;
          vis_obj = vis_obj_anti;

          anti_set_first = false;
        }
        // ターゲットデータ生成.
        vis_tgt = sum.CreateVISTarget( vis_obj_anti, result );
        if( vis_tgt == null ) {
          Debug.Assert(false);
          break;
        }
        ActionParam p = new ActionParam(vis_obj_anti, vis_tgt);
        // The COUNTER target type goes into SetVisAction_All through p, while the other passes use
        // NORMAL.
        p.CurrentTargetType = ActionParam.AP_TARGET_TYPE.COUNTER;

        // アクションダメージレジストに登録.
        SetVisAction_All( sum, ref p, result );

        vis_tgt_anti = vis_tgt;

        if( vis_tgt != null ){
          // A target that got no points and did not react with MAHOKANTA has its reaction cleared.
          // If its message reports success, it also gets special message 1. For example, add_point
          // 0 with a damage reaction becomes NO_REACT.
          if(vis_tgt.reaction != BTL_DMG_REACT.MAHOKANTA && vis_tgt.add_point == 0){
            vis_tgt.reaction = BTL_DMG_REACT.NO_REACT;
            if(vis_tgt.msg_info.is_success == true){
              vis_tgt.msg_special_id = 1;       // 魔法は跳ね返された！.
            }
          }
        }
      }
    }

    sum.act_rslt.GetEnd();

    // カウンター回復ターゲットを登録.
    sum.act_rslt.GetStart();

    bool set_first = true;
    vis_obj = null;
    BTL_ACTION_TARGETINFO vis_tgt_magic = null;

    // Pass two uses its own first-match flag, so its object is separate from pass one's.
    bool mr_set_first = true;
    vis_obj_mr = null;

    for(int i = 0; i < sum.total_num; i++){
      result = sum.act_rslt.Get();
      if(result == null) break;

      // Pass two is the reverse of pass one: only countered, non-reflected results with an MP-heal
      // or failed result.
      if( !result.GetCounterFlag() ) continue; // カウンター回復のみ.
      if(result.GetSpellReflect())continue;

      bool set = false;

      if( result.GetMpHealResult() != null ) set = true; //まかびびりは回復する.
      if( result.GetFailedResult() != null ) set = true; // 回復でないカウンター(魔法じゃないとか).

      if( set ){
        // カウンター回復ダメージリアクション登録.
        if( mr_set_first ){
          // Created with sum.tgt_num, and action_tagid is then overwritten with RECOVER_MP,
          // whatever CreateVISObj assigned.
          vis_obj_mr = sum.CreateVISObj( result, sum.tgt_num, 0, true );
          if( vis_obj_mr == null ) {
            Debug.Assert( false );
            break;
          }
          vis_obj_mr.threaten = THREATEN.NONE;
          vis_obj_mr.action_tagid = ACTION_LIST_E.RECOVER_MP;
          vis_obj = vis_obj_mr;

          mr_set_first = false;
        }

        // ターゲットデータ生成.
        vis_tgt = sum.CreateVISTarget(vis_obj_mr, result);
        if( vis_tgt == null ) {
          Debug.Assert( false );
          break;
        }
        ActionParam p = new ActionParam(vis_obj_mr, vis_tgt);
        p.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;

        // アクションダメージレジストに登録.
        SetVisAction_All( sum, ref p, result );
        // The message is hidden after SetVisAction_All, so this setting overrides whatever that
        // call left in hide_msg.
        vis_tgt.msg_info.hide_msg = true;
        vis_tgt_magic = vis_tgt;

        if( vis_tgt != null ){
          if( vis_tgt_anti != null ){
            // Caps the recovered amount at the amount of the last pass-one target. For example,
            // pass one add_point 30 and heal add_point 50 gives 30, while a heal of 20 stays 20.
            if(vis_tgt.add_point > vis_tgt_anti.add_point){
              vis_tgt.add_point = vis_tgt_anti.add_point;
            }
          }
        }
      }
    }

    sum.act_rslt.GetEnd();

    // まほびび回復
    sum.act_rslt.GetStart();

    // Pass three looks only at reflected results, whether or not they carry the counter flag.
    set_first = true;
    vis_obj = null;

    for(int i = 0; i < sum.total_num; i++){
      result = sum.act_rslt.Get();
      if(result == null) break;

      if( !result.GetSpellReflect() ) continue; // まほびびのみ.

      bool set = false;
      if( result.GetMpHealResult() != null )  set = true;  //まかびびりは回復する.
      if( result.GetFailedResult() != null )  set = true;  // 回復でないカウンター(魔法じゃないとか).

      if( set ){
        // カウンター回復ダメージリアクション登録.
        if( set_first ){

          vis_obj = sum.CreateVISObj( result, sum.tgt_num, 0, true );
          if( vis_obj == null ) {
            Debug.Assert( false );
            break;
          }


          vis_obj.threaten = THREATEN.NONE;
          // Adds 3000 to the tag that CreateVISObj assigned from the result, rather than setting a
          // fixed tag.
          vis_obj.action_tagid += 3000;
          vis_obj.delete_reserved = true;
          set_first = false;
        }

        // ターゲットデータ生成.
        vis_tgt = sum.CreateVISTarget( vis_obj, result );

        if( vis_tgt == null ) {
          Debug.Assert( false );
          break;
        }
        // カウンター回復ダメージリアクション登録.
        ActionParam p = new ActionParam(vis_obj, vis_tgt);
        p.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;

        // アクションダメージレジストに登録.
        SetVisAction_All( sum, ref p, result );
        vis_tgt.msg_info.hide_msg = true;
        // Each reflected heal zeroes both the pass-one target's amount and its own, so no points
        // are shown for either.
        if(vis_tgt_anti != null){
          vis_tgt_anti.add_point = 0;
          vis_tgt.add_point = 0;
        }

        // Resets the last pass-two target to no reaction and special message 1, and shows its
        // message again after pass two hid it.
        if(vis_tgt_magic != null){
          vis_tgt_magic.add_point = 0;
          vis_tgt_magic.reaction = BTL_DMG_REACT.NO_REACT;
          vis_tgt_magic.msg_special_id = 1;  // 魔法は跳ね返された！.
          vis_tgt_magic.msg_info.hide_msg = false;
        }
      }
    }

    sum.act_rslt.GetEnd();
  }

  /** * MAHOAGERU.
 */
  public static void
  CreateVisCommand_MAHOAGERU(ActionResultSum sum){
    // Runs three passes. Pass one puts countered MP-damage or failed results on one object created
    // with a fixed count of 2. Pass two adds uncountered heal or failed results as NORMAL targets
    // of that same object and adjusts the pass-one target against them. Pass three handles
    // reflected results on a new delete_reserved object.
    VIS_COMMAND_OBJ vis_obj, vis_obj_anti ,vis_obj_mr;
    BTL_ACTION_TARGETINFO vis_tgt;
    BTL_ACTION_TARGETINFO vis_tgt_anti = null, vis_tgt_magic = null;
    brsCAction result;

    if(CreateVisCommand_NoActionResult(sum)){
      return;
    }

    if(CreateVisCommand_NGResult(sum)){
      return;
    }

    // カウンターターゲットを登録.
    sum.act_rslt.GetStart();

    vis_obj = null;
    vis_tgt = null;

    bool anti_set_first = true;
    vis_obj_anti = null;

    for(int i = 0; i < sum.total_num; i++){
      result = sum.act_rslt.Get();
      if(result == null) break;

      // Unlike MAHOTORA's first pass, this one keeps only countered results.
      if(!result.GetCounterFlag()) continue;  // カウンターのみ.
      if(result.GetSpellReflect())continue;

      bool set = false;

      if( result.GetMpDamageResult() != null )set = true;
      if( result.GetFailedResult() != null )set = true;

      // カウンターはダメージリアクションで登録する.
      if( set ){
        if( anti_set_first ){
          // Uses a literal count of 2 instead of ctr_num or tgt_num.
          vis_obj_anti = sum.CreateVISObj( result, 2, 0, true );
          if( vis_obj_anti == null ) {
            Debug.Assert(false);
            break;
          }
          vis_obj_anti.threaten = THREATEN.NONE;
          vis_obj = vis_obj_anti;

          anti_set_first = false;
        }

        // ターゲットデータ生成.
        vis_tgt = sum.CreateVISTarget( vis_obj_anti, result );
        if( vis_tgt == null ) {
          Debug.Assert(false);
          break;
        }
        ActionParam p = new ActionParam(vis_obj_anti, vis_tgt);
        p.CurrentTargetType = ActionParam.AP_TARGET_TYPE.COUNTER;

        // アクションダメージレジストに登録.
        SetVisAction_All( sum, ref p, result );
        // Hides each counter target's message after registration. Pass two may later change this
        // target's reaction and amounts.
        vis_tgt.msg_info.hide_msg = true;

        vis_tgt_anti = vis_tgt;
      }
    }

    sum.act_rslt.GetEnd();

    // カウンター回復ターゲットを登録.
    sum.act_rslt.GetStart();

    bool set_first = true;

    vis_obj = null;

    // Pass two creates no object of its own. On the first match it sets vis_obj to vis_obj_anti,
    // and pass three treats that as the sign that pass two matched.
    for(int i = 0; i < sum.total_num; i++){
      result = sum.act_rslt.Get();
      if(result == null) break;
      if( result.GetCounterFlag() ) continue; // カウンター回復のみ.
      if(result.GetSpellReflect())continue;

      bool set = false;

      if( result.GetMpHealResult() != null ) set = true; //まかびびりは回復する.
      if( result.GetFailedResult() != null ) set = true; // 回復でないカウンター(魔法じゃないとか).

      if( set ){


        if(set_first) {
          vis_obj = vis_obj_anti;
          set_first = false;
        }

        // ターゲットデータ生成.
        vis_tgt = sum.CreateVISTarget(vis_obj_anti, result);
        if( vis_tgt == null ) {
          Debug.Assert( false );
          break;
        }
        ActionParam p = new ActionParam(vis_obj_anti, vis_tgt);
        p.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;

        // アクションダメージレジストに登録.
        SetVisAction_All( sum, ref p, result );
        vis_tgt_magic = vis_tgt;

        if(vis_tgt_anti != null) {
          // When both targets share a scene id, both lose their amount and reaction, and the heal
          // target gets special message 1.
          if(vis_tgt_anti.target_scene_id == vis_tgt_magic.target_scene_id) {
            vis_tgt_anti.add_point = 0;
            vis_tgt_anti.reaction = BTL_DMG_REACT.NO_REACT;
            vis_tgt_magic.add_point = 0;
            vis_tgt_magic.reaction = BTL_DMG_REACT.NO_REACT;
            vis_tgt_magic.msg_special_id = 1;       // 魔法は跳ね返された！.
          } else if(vis_tgt_magic.reaction != BTL_DMG_REACT.MAHOKANTA){
            vis_tgt_anti.result_point = vis_tgt_anti.result_point - vis_tgt_anti.add_point + vis_tgt_magic.add_point;
            vis_tgt_anti.add_point = vis_tgt_magic.add_point;

            // With a zero heal amount, the counter target shows MP_DAMAGE and the heal target
            // shows no reaction with special message 1.
            if(vis_tgt_magic.add_point == 0){
              vis_tgt_anti.reaction = BTL_DMG_REACT.MP_DAMAGE;
              vis_tgt_magic.reaction = BTL_DMG_REACT.NO_REACT;
              vis_tgt_magic.msg_special_id = 1;       // 魔法は跳ね返された！.
            }
          }
        }
      }
    }

    sum.act_rslt.GetEnd();

    // カウンター回復ダメージリアクション登録.
    sum.act_rslt.GetStart();

    set_first = true;

    vis_obj_mr = null;

    for(int i = 0; i < sum.total_num; i++){
      result = sum.act_rslt.Get();
      if(result == null) break;

      if( !result.GetSpellReflect() ) continue; // まほびびのみ.

      bool set = false;

      if( result.GetMpHealResult() != null )  set = true;  //まかびびりは回復する.
      if( result.GetFailedResult() != null )  set = true;  // 回復でないカウンター(魔法じゃないとか).

      if( set ){
        // カウンター回復ダメージリアクション登録.
        if( set_first ){

          // The object is built from the first reflected result with tgt_num as its count, and its
          // tag is then shifted by 3000.
          vis_obj_mr = sum.CreateVISObj(result, sum.tgt_num, 0, true);
          if( vis_obj_mr == null ) {
            Debug.Assert( false );
            break;
          }

          vis_obj_mr.threaten = THREATEN.NONE;
          vis_obj_mr.action_tagid += 3000;
          // Links this object's message to the pass-two object through its unique_id, but only
          // when pass two matched something.
          if( vis_obj != null ){
            vis_obj_mr.msg_info_act.special_msg_unique_id = vis_obj.unique_id;
          }
          vis_obj_mr.delete_reserved = true;
          set_first = false;

        }

        // ターゲットデータ生成.
        vis_tgt = sum.CreateVISTarget( vis_obj_mr, result );
        if( vis_tgt == null ) {
          Debug.Assert( false );
          break;
        }
        ActionParam p = new ActionParam(vis_obj_mr, vis_tgt);
        p.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;

        // アクションダメージレジストに登録.
        SetVisAction_All( sum, ref p, result );

        // Removes the counter target's shown amount from its total. For example, result_point 90
        // with add_point 20 becomes 70 and 0. Later reflected results change nothing more because
        // add_point is already 0.
        if(vis_tgt_anti != null){
          vis_tgt_anti.result_point -= vis_tgt_anti.add_point;
          vis_tgt_anti.add_point = 0;
        }

        // Runs only when pass two matched. It zeroes both heal amounts and marks this reflected
        // target with no reaction and special message 1.
        if(vis_obj != null){
          vis_tgt_magic.add_point = 0;
          vis_tgt.add_point = 0;
          vis_tgt.reaction = BTL_DMG_REACT.NO_REACT;
          vis_tgt.msg_special_id = 1;  // 魔法は跳ね返された！.
        }
      }
    }

    sum.act_rslt.GetEnd();
  }

  /** * TEAM_BEHOMARA.
 */
  public static void
  CreateVisCommand_TEAM_BEHOMARA(ActionResultSum sum){
    // Runs two passes. Pass one puts heal results for characters not on standby on one shared
    // object that takes the first result's action id. Pass two gives every standby character's
    // result its own single-count object flagged is_okobore. It drops that object again when the
    // target's message reports failure.
    VIS_COMMAND_OBJ vis_obj;
    BTL_ACTION_TARGETINFO vis_tgt;
    brsCAction result;

    if(CreateVisCommand_NoActionResult(sum)){
      return;
    }

    if(CreateVisCommand_NGResult(sum)){
      return;
    }


    sum.act_rslt.GetStart();
    bool set_first = true;
    vis_obj = null;
    for(int i = 0; i < sum.total_num; i++){
      result = sum.act_rslt.Get();
      if(result == null) break;

      // Finds the character from the result's target info id. A result with no matching character
      // is skipped, not treated as an error.
      int idx  = result.GetTargetInfoID();
      var info = dq_battle.btlChrMan.GetCharaInfoPtrScene(idx);
      if( info == null ) continue;

      if( info.is_standby ) continue;

      bool set = false;
      // Read for every result, but used only when the shared object is created.
      var  act = result.GetActionID();

      if( result.GetHealResult() != null ) set = true;
      if( set ){
        // アクションリジストに登録するとメッセージが出るので.
        if( set_first ){
          vis_obj = sum.CreateVISObj(result, sum.tgt_num, 0, true);
          if( vis_obj == null ) {
            Debug.Assert(false);
            break;
          }
          // Overwrites the tag with the first healed result's action id, and gives the object an
          // action count of exactly one.
          vis_obj.action_tagid = act;
          vis_obj.action_count = 1;
          vis_obj.action_count_max = 1;
          vis_obj.threaten = THREATEN.NONE;
          set_first = false;
        }

        // ターゲットデータ生成.
        vis_tgt = sum.CreateVISTarget(vis_obj, result);
        if( vis_tgt == null ) {
          Debug.Assert( false );
          break;
        }
        ActionParam p = new ActionParam(vis_obj, vis_tgt);
        p.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;

        // アクションダメージレジストに登録.
        SetVisAction_All( sum, ref p, result );
      }
    }

    sum.act_rslt.GetEnd();

    // おこる分.
    sum.act_rslt.GetStart();

    set_first = true;

    vis_obj = null;

    for(int i = 0; i < sum.total_num; i++){
      result = sum.act_rslt.Get();
      if(result == null) break;

      int idx  = result.GetTargetInfoID();
      var info = dq_battle.btlChrMan.GetCharaInfoPtrScene(idx);
      if( info == null ) continue;

      if( !info.is_standby ) continue;

      // This pass has no heal-result filter, so each standby character's result gets an object of
      // its own.
      vis_obj = sum.CreateVISObj(result, 1, 0, true);
      if( vis_obj == null ) {
        Debug.Assert(false);
        break;
      }

      vis_obj.action_count = 1;
      vis_obj.action_count_max = 1;
      vis_obj.threaten = THREATEN.NONE;

      vis_obj.is_okobore = true;

      vis_obj.hide_action_msg = true;

      vis_tgt = sum.CreateVISTarget(vis_obj, result);

      if( vis_tgt == null ) {
        Debug.Assert( false );
        break;
      }
      ActionParam p = new ActionParam(vis_obj, vis_tgt);
      p.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;

      SetVisAction_All( sum, ref p, result );

      // Removal happens after SetVisAction_All, because only that call fills in
      // msg_info.is_success.
      if( vis_tgt.msg_info.is_success == false ){
        sum.RemoveVISObj(vis_obj);
      }
    }

    sum.act_rslt.GetEnd();
  }

  /** * TEAM_ZAORIMA.
 */
  public static void
  CreateVisCommand_TEAM_ZAORIMA(ActionResultSum sum){
      // Runs three passes after creating a register-only object. Pass one puts heal results for
      // characters not on standby on one shared object tagged ZAORIMA_KAIFUKU. Pass two gives each
      // standby character with a revival result its own ZAORIMA_FUKKATSU object. Pass three gives
      // each standby character with a heal result its own ZAORIMA_KAIFUKU object. Heal targets are
      // always forced to a HEAL reaction and success.
      VIS_COMMAND_OBJ vis_obj, vis_obj_sub;
      BTL_ACTION_TARGETINFO vis_tgt;
      brsCAction result;

      if(CreateVisCommand_NoActionResult(sum)){
        return;
      }

      if(CreateVisCommand_NGResult(sum)){
        return;
      }


      sum.act_rslt.GetStart();

      // リジストだけ.稼動対象ではない.
      result = sum.act_rslt.Get();
      // The first result is read before the loop and used here with a count of 0. The shared
      // object below is created separately.
      vis_obj_sub = sum.CreateVISObj(result, 0, 0, true);
      if( vis_obj_sub == null ) {
        Debug.Assert(false);
        return;
      }

      bool set_first = true;
      vis_obj = null;

      // Bounded by tgt_num rather than total_num, so this pass visits at most tgt_num results.
      for(int i = 0; i < sum.tgt_num; i++){
        // Skips Get on the first iteration because the result read before the loop has not been
        // processed yet.
        if( i > 0 ) result = sum.act_rslt.Get();
        if(result == null) break;

        int idx  = result.GetTargetInfoID();

        var info = dq_battle.btlChrMan.GetCharaInfoPtrScene(idx);

        if( info == null ) continue;
        if( info.is_standby ) continue;

        bool set = false;

        var  act = result.GetActionID();

        if( result.GetHealResult() != null ){
          act = ACTION_LIST_E.ZAORIMA_KAIFUKU;
          set = true;
        }

        if( set ){
          // アクションリジストに登録するとメッセージが出るので.
          if( set_first ){
            vis_obj = sum.CreateVISObj(result, sum.tgt_num, 0, true);
            if( vis_obj == null ) {
              Debug.Assert(false);
              break;
            }
            vis_obj.action_tagid = act;
            vis_obj.action_count = 1;
            vis_obj.action_count_max = 1;
            vis_obj.threaten = THREATEN.NONE;
            // メッセージは全員分を集約するので.
            vis_obj.hide_action_msg = true;

            set_first = false;
          }

          // ターゲットデータ生成.
          vis_tgt = sum.CreateVISTarget(vis_obj, result);
          if( vis_tgt == null ) {
            Debug.Assert( false );
            break;
          }
          ActionParam p = new ActionParam(vis_obj, vis_tgt);
          p.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;

          // アクションダメージレジストに登録.
          SetVisAction_All( sum, ref p, result );

          // After SetVisAction_All, every included target is forced to HEAL and success, whatever
          // that call set.
          vis_tgt.reaction = BTL_DMG_REACT.HEAL;
          vis_tgt.msg_info.is_success = true;
        }
      }

      sum.act_rslt.GetEnd();

      // ザオりま復活.
      sum.act_rslt.GetStart();

      vis_obj = null;

      // Every iteration reads the next result, starting from the first one after GetStart.
      for(int i = 0; i < sum.total_num; i++){
        result = sum.act_rslt.Get();
        if(result == null) break;

        int idx  = result.GetTargetInfoID();

        var info = dq_battle.btlChrMan.GetCharaInfoPtrScene(idx);

        if( info == null ) continue;
        if( !info.is_standby ) continue;

        bool set = false;

        var  act = result.GetActionID();

        if( result.GetRevivalResult() != null ){
          act = ACTION_LIST_E.ZAORIMA_FUKKATSU;
          set = true;
        }

        if( set ){
          // One object per revived standby character, with a count of 1, so each revival gets its
          // own entry.
          vis_obj = sum.CreateVISObj(result, 1, 0, true);
          if( vis_obj == null ) {
            Debug.Assert(false);
            break;
          }
          vis_obj.action_tagid = act;
          vis_obj.action_count = 1;
          vis_obj.action_count_max = 1;
          vis_obj.threaten = THREATEN.NONE;

          vis_obj.is_okobore = true;

          vis_obj.hide_action_msg = true;

          vis_tgt = sum.CreateVISTarget(vis_obj, result);

          if( vis_tgt == null ) {
            Debug.Assert( false );
            break;
          }
          ActionParam p = new ActionParam(vis_obj, vis_tgt);
          p.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;

          SetVisAction_All( sum, ref p, result );

          // A failed revival removes its object again after SetVisAction_All has run.
          if( vis_tgt.msg_info.is_success == false ){
            sum.RemoveVISObj(vis_obj);
          }
        }

      }

      sum.act_rslt.GetEnd();

      // おこる分.
      sum.act_rslt.GetStart();

      vis_obj = null;

      for(int i = 0; i < sum.total_num; i++){
        result = sum.act_rslt.Get();
        if(result == null) break;

        int idx  = result.GetTargetInfoID();

        var info = dq_battle.btlChrMan.GetCharaInfoPtrScene(idx);

        if( info == null ) continue;
        if( !info.is_standby ) continue;

        bool set = false;

        var  act = result.GetActionID();

        if( result.GetHealResult() != null ){
          act = ACTION_LIST_E.ZAORIMA_KAIFUKU;
          set = true;
        }

        if( set ){
          // Built like the revival objects but for heal results. These objects are never removed,
          // because success is forced true below.
          vis_obj = sum.CreateVISObj(result, 1, 0, true);
          if( vis_obj == null ) {
            Debug.Assert(false);
            break;
          }

          vis_obj.action_tagid = act;
          vis_obj.action_count = 1;
          vis_obj.action_count_max = 1;
          vis_obj.threaten = THREATEN.NONE;

          vis_obj.is_okobore = true;

          vis_obj.hide_action_msg = true;

          vis_tgt = sum.CreateVISTarget(vis_obj, result);

          if( vis_tgt == null ) {
            Debug.Assert( false );
            break;
          }
          ActionParam p = new ActionParam(vis_obj, vis_tgt);
          p.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;

          SetVisAction_All( sum, ref p, result );

          // Forces HEAL and success in the same way as the shared pass-one object.
          vis_tgt.reaction = BTL_DMG_REACT.HEAL;
          vis_tgt.msg_info.is_success = true;
        }
      }
      sum.act_rslt.GetEnd();
  }

  /** * TEAM_MASTERZONE.
 */
  public static void
  CreateVisCommand_TEAM_MASTERZONE(ActionResultSum sum){
    // Creates a register-only object from the first result, then runs seven passes. For characters
    // not on standby, three shared objects cover heals, DEFENCE_UP and DEFENCE_DOWN or failed
    // results. For standby characters, per-result objects cover revival, heal and DEFENCE_DOWN.
    // Per-result objects are removed when their target reports failure.
    VIS_COMMAND_OBJ vis_obj;
    BTL_ACTION_TARGETINFO vis_tgt;
    brsCAction result;

    if(CreateVisCommand_NoActionResult(sum)){
      return;
    }

    if(CreateVisCommand_NGResult(sum)){
      return;
    }

    sum.act_rslt.GetStart();

    // リジストだけ.稼動対象ではない.
    result = sum.act_rslt.Get();
    // The register-only object is created from the first result with a count of 0. Its reference
    // is dropped at the next line, so no pass uses it.
    vis_obj = sum.CreateVISObj(result, 0, 0, true);
    if( vis_obj == null ) {
      Debug.Assert(false);
      return;
    }

    // 回復.
    bool set_first = true;
    vis_obj = null;
    for(int i = 0; i < sum.total_num; i++){
      // As in TEAM_ZAORIMA, the first iteration reuses the result read before the loop.
      if( i > 0 ) result = sum.act_rslt.Get();
      if(result == null) break;

      int idx  = result.GetTargetInfoID();
      var info = dq_battle.btlChrMan.GetCharaInfoPtrScene(idx);
      // Here a missing character ends the whole heal pass, while the other passes skip that result
      // and continue.
      if( info == null ) break;

      if( info.is_standby ) continue;

      bool set = false;
      var  act = result.GetActionID();

      if( result.GetHealResult() != null ) set = true;

      if( set ){
        // アクションリジストに登録するとメッセージが出るので.
        if( set_first ){
          vis_obj = sum.CreateVISObj(result, sum.tgt_num, 0, true);
          if( vis_obj == null ) {
            Debug.Assert(false);
            break;
          }
          vis_obj.action_tagid = ACTION_LIST_E.MASTERZONE_KAIFUKU;//アクションメッセージ.
          vis_obj.action_count = 1;
          vis_obj.action_count_max = 1;
          vis_obj.threaten = THREATEN.NONE;
          // Special message 2 is set, and the action message uses sum.action_id_org narrowed to
          // short, not the tag set just above.
          vis_obj.msg_special_id	 = 2;
          vis_obj.msg_info_act.action_id_msg = (short)sum.action_id_org;
          vis_obj.msg_info_act.is_use_action_id_msg = true;
          set_first = false;
        }

        // ターゲットデータ生成.
        vis_tgt = sum.CreateVISTarget(vis_obj, result);
        if( vis_tgt == null ) {
          Debug.Assert( false );
          break;
        }
        ActionParam p = new ActionParam(vis_obj, vis_tgt);
        p.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;

        // アクションダメージレジストに登録.
        SetVisAction_All( sum, ref p, result );
        vis_tgt.msg_info.hide_msg = true;
      }
    }

    sum.act_rslt.GetEnd();

    // スクルト.
    sum.act_rslt.GetStart();

    set_first = true;

    vis_obj = null;

    for(int i = 0; i < sum.total_num; i++){
      result = sum.act_rslt.Get();
      if(result == null) break;
      int idx  = result.GetTargetInfoID();
      var info = dq_battle.btlChrMan.GetCharaInfoPtrScene(idx);

      if( info == null ) continue;
      if( info.is_standby ) continue;

      bool set = false;

      var act = result.GetActionID();

      if( result.GetStatusOnOffResult() != null ){
        if(result.GetStatusOnOffResult().GetEffectType() == ACTION_EFFECT_E.DEFENCE_UP){
          set = true;
        }
      }

      if( set ){
         // アクションリジストに登録するとメッセージが出るので.
        if( set_first ){
          // This shared object gets total_num as its count, while the heal and DEFENCE_DOWN
          // objects use tgt_num.
          vis_obj = sum.CreateVISObj(result, sum.total_num, 0, true);
          if( vis_obj == null ) {
            Debug.Assert( false );
            // Returns instead of breaking, so a creation failure here also skips every later pass.
            return;
          }
          vis_obj.action_tagid = ACTION_LIST_E.MASTERZONE_SUKURUTO;//アクションメッセージ.
          vis_obj.action_count = 1;
          vis_obj.action_count_max = 1;
          vis_obj.threaten = THREATEN.NONE;
          vis_obj.hide_action_msg = true;
          set_first = false;
        }

        // ターゲットデータ生成.
        vis_tgt = sum.CreateVISTarget(vis_obj, result);
        if( vis_tgt == null ) {
          Debug.Assert( false );
          break;
        }
        ActionParam p = new ActionParam(vis_obj, vis_tgt);
        p.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;

        // アクションダメージレジストに登録.
        SetVisAction_All( sum, ref p, result );
        vis_tgt.msg_info.hide_msg = true;
      }
    }

    sum.act_rslt.GetEnd();

    // ルカナン.
    sum.act_rslt.GetStart();

    set_first = true;

    vis_obj = null;

    for(int i = 0; i < sum.total_num; i++){
      result = sum.act_rslt.Get();
      if(result == null) break;
      int idx  = result.GetTargetInfoID();

      var info = dq_battle.btlChrMan.GetCharaInfoPtrScene(idx);
      if( info == null ) continue;
      if( info.is_standby ) continue;

      bool set = false;

      var  act = result.GetActionID();

      if( result.GetStatusOnOffResult() != null ){
        // DEFENCE_DOWN results are included, and so are failed results for characters not on
        // standby.
        if(result.GetStatusOnOffResult().GetEffectType() == ACTION_EFFECT_E.DEFENCE_DOWN){
          set = true;
        }
      }

      // 失敗.
      if( result.GetFailedResult() != null ) set = true;

      if( set ){

        // アクションリジストに登録するとメッセージが出るので.
        if( set_first ){
          vis_obj = sum.CreateVISObj(result, sum.tgt_num, 0, true);
          if( vis_obj == null ) {
            Debug.Assert( false );
            return;
          }
          vis_obj.action_tagid = ACTION_LIST_E.MASTERZONE_RUKANAN;//アクションメッセージ.
          vis_obj.action_count = 1;
          vis_obj.action_count_max = 1;
          vis_obj.threaten = THREATEN.NONE;
          vis_obj.hide_action_msg = true;
          set_first = false;
        }

        // 失敗.
        if( result.GetFailedResult() != null ){
          // Any failed result shows the shared object's action message again, even though it was
          // created hidden. This stays in effect for the rest of the pass.
          vis_obj.hide_action_msg = false;
        }

        // ターゲットデータ生成.
        vis_tgt = sum.CreateVISTarget(vis_obj, result);
        if( vis_tgt == null ) {
          Debug.Assert( false );
          break;
        }
        ActionParam p = new ActionParam(vis_obj, vis_tgt);
        p.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;

        // アクションダメージレジストに登録.
        SetVisAction_All( sum, ref p, result );
      }
    }

    sum.act_rslt.GetEnd();

    // リアクション.
    sum.act_rslt.GetStart();

    set_first = true;

    vis_obj = null;

    // Every iteration reads the next result, starting from the first one after GetStart.
    for(int i = 0; i < sum.total_num; i++){
      result = sum.act_rslt.Get();
      if(result == null) break;

      int idx  = result.GetTargetInfoID();
      var info = dq_battle.btlChrMan.GetCharaInfoPtrScene(idx);
      if( info == null ) continue;
      if( !info.is_standby ) continue;

      bool set = false;

      var  act = result.GetActionID();

      if( result.GetRevivalResult() != null ){
        act = ACTION_LIST_E.MASTERZONE_FUKKATSU;
        set = true;
      }

      if( set ){
        // Standby characters with a revival result each get a single-count object tagged
        // MASTERZONE_FUKKATSU. The object is removed when its target reports failure.
        vis_obj = sum.CreateVISObj(result, 1, 0, true);
        if( vis_obj == null ) {
          Debug.Assert(false);
          break;
        }
        vis_obj.action_tagid = act;
        vis_obj.action_count = 1;
        vis_obj.action_count_max = 1;
        vis_obj.threaten = THREATEN.NONE;

        vis_obj.is_okobore = true;

        vis_obj.hide_action_msg = true;

        vis_tgt = sum.CreateVISTarget(vis_obj, result);

        if( vis_tgt == null ) {
          Debug.Assert( false );
          break;
        }
        ActionParam p = new ActionParam(vis_obj, vis_tgt);
        p.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;

        SetVisAction_All( sum, ref p, result );

        vis_tgt.msg_info.hide_msg = true;

        if( vis_tgt.msg_info.is_success == false ){
          sum.RemoveVISObj(vis_obj);
        }
      }
    }

    sum.act_rslt.GetEnd();

    // おこる.
    sum.act_rslt.GetStart();

    vis_obj = null;

    // Every iteration reads the next result, starting from the first one after GetStart.
    for(int i = 0; i < sum.total_num; i++){
      result = sum.act_rslt.Get();
      if(result == null) break;

      int idx  = result.GetTargetInfoID();
      var info = dq_battle.btlChrMan.GetCharaInfoPtrScene(idx);
      if( info == null ) continue;
      if( !info.is_standby ) continue;

      bool set = false;

      var  act = result.GetActionID();

      if( result.GetHealResult() != null ){
        act = ACTION_LIST_E.MASTERZONE_KAIFUKU;
        set = true;
      }

      if( set ){
        // Standby characters with a heal result get their own objects tagged MASTERZONE_KAIFUKU,
        // removed on failure in the same way as revivals.
        vis_obj = sum.CreateVISObj(result, 1, 0, true);
        if( vis_obj == null ) {
          Debug.Assert(false);
          break;
        }

        vis_obj.action_tagid = act;
        vis_obj.action_count = 1;
        vis_obj.action_count_max = 1;
        vis_obj.threaten = THREATEN.NONE;

        vis_obj.is_okobore = true;

        vis_obj.hide_action_msg = true;

        vis_tgt = sum.CreateVISTarget(vis_obj, result);

        if( vis_tgt == null ) {
          Debug.Assert( false );
          break;
        }

        ActionParam p = new ActionParam(vis_obj, vis_tgt);
        p.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;

        SetVisAction_All( sum, ref p, result );
        vis_tgt.msg_info.hide_msg = true;

        if( vis_tgt.msg_info.is_success == false ){
          sum.RemoveVISObj(vis_obj);
        }
      }
    }

    sum.act_rslt.GetEnd();

    // ルカニ.
    sum.act_rslt.GetStart();

    // This pass has no first-match flag, so each standby DEFENCE_DOWN result creates its own
    // object. Unlike the other per-result passes, it passes tgt_num as the count instead of 1.
    for(int i = 0; i < sum.total_num; i++){
      result = sum.act_rslt.Get();
      if(result == null) break;
      int idx  = result.GetTargetInfoID();

      var info = dq_battle.btlChrMan.GetCharaInfoPtrScene(idx);
      if( info == null ) continue;
      if( !info.is_standby ) continue;

      bool set = false;

      var  act = result.GetActionID();

      if( result.GetStatusOnOffResult() != null ){
        if(result.GetStatusOnOffResult().GetEffectType() == ACTION_EFFECT_E.DEFENCE_DOWN){
          act = ACTION_LIST_E.MASTERZONE_RUKANAN;
          set = true;
        }
      }

      if( set ){

        // アクションリジストに登録するとメッセージが出るので.
        vis_obj = sum.CreateVISObj(result, sum.tgt_num, 0, true);
        if( vis_obj == null ) {
          Debug.Assert( false );
          // Returns like the other DEFENCE pass, so creation failure ends the method before GetEnd
          // is reached.
          return;
        }
        vis_obj.action_tagid = act;
        vis_obj.action_count = 1;
        vis_obj.action_count_max = 1;
        vis_obj.threaten = THREATEN.NONE;

        vis_obj.is_okobore = true;

        vis_obj.hide_action_msg = true;

        // ターゲットデータ生成.
        vis_tgt = sum.CreateVISTarget(vis_obj, result);
        if( vis_tgt == null ) {
          Debug.Assert( false );
          break;
        }
        ActionParam p = new ActionParam(vis_obj, vis_tgt);
        p.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;

        // アクションダメージレジストに登録.
        SetVisAction_All( sum, ref p, result );
        vis_tgt.msg_info.hide_msg = true;

        // Drops the object when its target reports failure, so only standby characters whose
        // DEFENCE_DOWN succeeded keep an entry.
        if( vis_tgt.msg_info.is_success == false ){
          sum.RemoveVISObj(vis_obj);
        }
      }

    }

    sum.act_rslt.GetEnd();
  }

}
