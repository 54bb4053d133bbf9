/*
 * Handlers for battle play-sequence commands, each taking the scene, the controlling sequence and
 * its parsed arguments and returning a status code. Most read their arguments in order from the
 * sequence's BIC code, moving the cursor with NextArg after each GetArg, and look up temporary
 * objects by name through btl_playseq.btlPlaySeq. Load commands register a temporary object and
 * start loading at once, and later commands find it by name to activate, move, scale or animate
 * it. The wait handlers return 2 while a matching sequence or load is still pending and 0
 * otherwise, and the other handlers return 1 on their early exits.
 */
using UnityEngine;

public static partial class btl_playseqfunc
{
  /// <summary>
  /// Registers a temporary object for background loading under a new child sequence and starts its
  /// load at once. The child's seq_id comes from the BIC code, and its path from the first string
  /// argument. iprm[0] holds the first integer argument minus one, so an argument of 3 stores 2, or
  /// 0 when there are no integer arguments. The switch then chooses scene_id and type. Effect-like
  /// loads take the next free ID, BTL_TMP_OBJ_EFF_TOP_ID plus scn_id_num, which is
  /// post-incremented. Conditional loads for critical hits, healing and curse break delete the
  /// object, end the child and return 0 when their condition fails.
  /// </summary>
  public static int BPS_LOAD_TMP_OBJ_FUNC(
    dqCScene scene,
    BTL_PLAY_SEQ ctrl_seq,
    ST_ARG st_arg)
  {
    BIC_CODE ppBIC;
    if (!GetBicCode(ctrl_seq, out ppBIC))
      return 1;
    BTL_PLAY_SEQ seq = btl_playseq.btlPlaySeq.GetSeq();
    if (seq == null)
      return 1;
    ctrl_seq.Succee(seq);
    seq.seq_id = (BTL_PLAY_SEQ_ID) ppBIC.code;
    BTL_TMP_OBJ_INFO objInf;
    seq.tmpobj_info = objInf = btl_playseq.btlPlaySeq.GetTmpObjInfo();
    // The object is marked as waiting and in use before the switch, so every early exit below must
    // end the child sequence and release or reset this object.
    objInf.loading = BPS_LOAD_STAT.WAIT;
    objInf.motinfo_id = -1;
    objInf.path = st_arg.sprm[0];
    objInf.used = true;
    if (st_arg.inum > 0)
    {
      ppBIC.NextArg();
      seq.iprm[0] = (short) st_arg.iprm[0];
      seq.iprm[0]--;
    }
    else
      seq.iprm[0] = 0;
    switch (seq.seq_id)
    {
      case BTL_PLAY_SEQ_ID.BPS_LOAD_EFFECT:
      case BTL_PLAY_SEQ_ID.BPS_LOAD_BLUR:
        objInf.scene_id = btl_playseq.BTL_TMP_OBJ_EFF_TOP_ID + btl_playseq.btlPlaySeq.scn_id_num++;
        objInf.type = BTL_TMP_OBJ_TYPE.CHARA;
        break;
      case BTL_PLAY_SEQ_ID.BPS_LOAD_EFFECT_MONSTER:
        // A monster-effect load goes ahead only for acting scenes of 128 and up. Smaller scenes
        // reset the object and return before scn_id_num is touched, so no effect ID is used up.
        if (ctrl_seq.act_scene_id < 128)
        {
          seq.End();
          btl_playseq.btlPlaySeq.InitTmpObj(objInf);
          return 1;
        }
        objInf.scene_id = btl_playseq.BTL_TMP_OBJ_EFF_TOP_ID + btl_playseq.btlPlaySeq.scn_id_num++;
        objInf.type = BTL_TMP_OBJ_TYPE.CHARA;
        break;
      case BTL_PLAY_SEQ_ID.BPS_LOAD_EXT_MOT:
        // With two or more string arguments, the second names the target scene through GetSceneID.
        // A missing name or a negative result falls back to the acting scene.
        objInf.scene_id = st_arg.snum <= 1 ? -1 : GetSceneID(st_arg.sprm[1], ctrl_seq);
        if (objInf.scene_id < 0)
          objInf.scene_id = ctrl_seq.act_scene_id;
        objInf.type = BTL_TMP_OBJ_TYPE.MOT;
        break;
      case BTL_PLAY_SEQ_ID.BPS_LOAD_WEAPON_EXT_MOT:
        // Acting scene 1 maps to 183 and scene 2 maps to 184. Any other actor ends the child
        // sequence and returns 1.
        switch (ctrl_seq.act_scene_id)
        {
          case 1:
            objInf.scene_id = 183;
            break;
          case 2:
            objInf.scene_id = 184;
            break;
          default:
            seq.End();
            return 1;
        }
        objInf.type = BTL_TMP_OBJ_TYPE.MOT;
        break;
      case BTL_PLAY_SEQ_ID.BPS_LOAD_CAMERA_OBJECT:
        objInf.scene_id = btl_playseq.BTL_CAMERA_OBJECT_ID;
        objInf.type = BTL_TMP_OBJ_TYPE.CAM;
        break;
      case BTL_PLAY_SEQ_ID.BPS_LOAD_MOT_CAM:
        objInf.scene_id = btl_playseq.BTL_CAMERA_OBJECT_ID;
        objInf.type = BTL_TMP_OBJ_TYPE.CAM;
        break;
      case BTL_PLAY_SEQ_ID.BPS_LOAD_CRITICAL_EFF:
        VIS_COMMAND_OBJ visComObj1 = ctrl_seq.vis_com_obj;
        bool hasKaishinTarget = false;
        // The critical effect loads only when at least one of the first target_idnum targets has
        // kaishin_flag set. The loop stops at the first such target.
        for (int index = 0; index < visComObj1.target_idnum; ++index)
        {
          if (visComObj1.target_info[index].kaishin_flag)
          {
            hasKaishinTarget = true;
            break;
          }
        }
        if (!hasKaishinTarget)
        {
          btl_playseq.btlPlaySeq.DeleteTmpObj(scene, objInf);
          seq.End();
          return 0;
        }
        objInf.scene_id = btl_playseq.BTL_TMP_OBJ_EFF_TOP_ID + btl_playseq.btlPlaySeq.scn_id_num++;
        objInf.type = BTL_TMP_OBJ_TYPE.CHARA;
        break;
      case BTL_PLAY_SEQ_ID.BPS_LOAD_CAMERA_SCRIPT:
        objInf.scene_id = -1;
        objInf.type = BTL_TMP_OBJ_TYPE.CAM;
        break;
      case BTL_PLAY_SEQ_ID.BPS_LOAD_EXT_SE:
        objInf.scene_id = -1;
        objInf.type = BTL_TMP_OBJ_TYPE.SE;
        break;
      case BTL_PLAY_SEQ_ID.BPS_LOAD_SKIN:
        objInf.scene_id = -1;
        objInf.type = BTL_TMP_OBJ_TYPE.SKIN;
        break;
      case BTL_PLAY_SEQ_ID.BPS_LOAD_MOT_INFO:
        objInf.scene_id = -1;
        objInf.type = BTL_TMP_OBJ_TYPE.MOTINFO;
        break;
      case BTL_PLAY_SEQ_ID.BPS_LOAD_HEAL_EFF:
        VIS_COMMAND_OBJ visComObj2 = ctrl_seq.vis_com_obj;
        // The heal effect loads only when some target shows a HEAL or MP_HEAL reaction.
        if (!btl_ext_func.CheckTargetReaction(visComObj2, BTL_DMG_REACT.HEAL) && !btl_ext_func.CheckTargetReaction(visComObj2, BTL_DMG_REACT.MP_HEAL))
        {
          btl_playseq.btlPlaySeq.DeleteTmpObj(scene, objInf);
          seq.End();
          return 0;
        }
        objInf.scene_id = btl_playseq.BTL_TMP_OBJ_EFF_TOP_ID + btl_playseq.btlPlaySeq.scn_id_num++;
        objInf.type = BTL_TMP_OBJ_TYPE.CHARA;
        break;
      case BTL_PLAY_SEQ_ID.BPS_LOAD_CURSE_BREAK:
        BTL_CHARA_INFO scene0Info = dq_battle.btlChrMan.GetCharaInfoPtrScene(0);
        // The curse-break effect needs a live character at scene 0. A null lookup counts the same
        // as a dead one.
        if (scene0Info == null || !scene0Info.IsAlive())
        {
          btl_playseq.btlPlaySeq.DeleteTmpObj(scene, objInf);
          seq.End();
          return 0;
        }
        objInf.scene_id = btl_playseq.BTL_TMP_OBJ_EFF_TOP_ID + btl_playseq.btlPlaySeq.scn_id_num++;
        objInf.type = BTL_TMP_OBJ_TYPE.CHARA;
        break;
      // Other IDs keep whatever scene_id and type GetTmpObjInfo supplied.
      default:
        break;
    }
    // eff_num is counted only for loads that reach this point, and the skipped cases return
    // earlier.
    ++btl_playseq.btlPlaySeq.eff_num;
    BPS_LOAD_TMP_OBJ_RUN(scene, seq);
    PlaySeqFuncLog(string.Format("BPS_LOAD_TMP_OBJ_FUNC() : オブジェクト裏読み登録\n\tscene_id = {0}, obj = \"{1}\", step = {2}  \n", ctrl_seq.act_scene_id, objInf.path, seq.step), false);
    return 0;
  }

  public static int BPS_WAIT_LOAD_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    // Returns 2 while btlPlaySeq reports a load still waiting, otherwise 0.
    return btl_playseq.btlPlaySeq.IsLoadWait() ? 2 : 0;
  }

  /// <summary>
  /// Plays a motion on a loaded temporary object. The four arguments are read in order: object
  /// name, motion path, MTN flags, then a battle-pose base ID. The object is activated and its
  /// motion reset before the new motion is set. A nonzero base ID also moves and rotates it to that
  /// pose, while 0 leaves its transform unchanged.
  /// </summary>
  public static int BPS_MOTION_EFFECT_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    BIC_CODE ppBic;
    BIC_ARG ppRes;
    if (!GetBicCodeArg(ctrl_seq, out ppBic, out ppRes))
      return 1;
    BIC_ARG bicArg1 = ppBic.GetArg();
    string effName = bicArg1.dat.PeekStringAll();
    ppBic.NextArg();
    BIC_ARG bicArg2 = ppBic.GetArg();
    string path = bicArg2.dat.PeekStringAll();
    ppBic.NextArg();
    BIC_ARG bicArg3 = ppBic.GetArg();
    MTN mtnFlags = (MTN) bicArg3.dat.PeekInt32();
    ppBic.NextArg();
    BIC_ARG bicArg4 = ppBic.GetArg();
    int btlpose_base_id = bicArg4.dat.PeekInt32();
    ppBic.NextArg();
    int tmpObjId = btl_playseq.btlPlaySeq.SearchTmpObjID(effName);
    CCharacter2 character;
    if ((character = scene.GetCharacter(tmpObjId)) == null)
      return 1;
    scene.SetActive(SCNID.CHARA, tmpObjId);
    character.ResetMotion();
    character.SetMotion(path, mtnFlags);
    PlaySeqFuncLog(string.Format("\t{0}\n", effName), false);
    PlaySeqFuncLog(string.Format("BPS_MOTION_EFFECT_FUNC : SetMotion() {0}\n", path), false);
    if (btlpose_base_id != 0)
    {
      UnityEngine.Vector3 posePos;
      UnityEngine.Vector3 rotation;
      btl_ext_func.GetBtlPose(scene, out posePos, out rotation, btlpose_base_id);
      character.SetPosition(posePos);
      character.SetRotation(rotation);
    }
    return 0;
  }

  public static int BPS_SKIP_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    return 0;
  }

  /// <summary>
  /// Parents an effect object's frame to the acting character's frame. The second argument names a
  /// child frame of the actor to search for, and the literal text "null" means the actor's root
  /// frame. Each lookup that comes back null (command, target list, either character, either frame,
  /// or the named frame) returns 1 and attaches nothing.
  /// </summary>
  public static int BPS_EFF_REFERENCE_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    BIC_CODE ppBic;
    if (!GetBicCode(ctrl_seq, out ppBic))
      return 1;
    BIC_ARG bicArg1 = ppBic.GetArg();
    string effName = bicArg1.dat.PeekStringAll();
    ppBic.NextArg();
    BIC_ARG bicArg2 = ppBic.GetArg();
    string name = bicArg2.dat.PeekStringAll();
    ppBic.NextArg();
    VIS_COMMAND_OBJ visComObj = ctrl_seq.vis_com_obj;
    if (visComObj == null)
      return 1;
    int actSceneId = ctrl_seq.act_scene_id;
    CCharacter2 actChara = scene.GetCharacter(actSceneId);
    if (actChara == null)
      return 1;
    int tmpObjId = btl_playseq.btlPlaySeq.SearchTmpObjID(effName);
    CCharacter2 effChara = scene.GetCharacter(tmpObjId);
    if (effChara == null)
      return 1;
    mgCFrame actFrame = actChara.GetFrame();
    mgCFrame effFrame = effChara.GetFrame();
    if (actFrame == null || effFrame == null)
      return 1;
    if (!(name == "null"))
    {
      actFrame = actFrame.SearchFrame(name);
      if (actFrame == null)
        return 1;
    }
    effFrame.SetReference(actFrame, null);
    return 0;
  }

  /// <summary>
  /// Creates a BPS_MOTION_BLUR child sequence from three integer arguments. The first goes to
  /// iprm[0] and the third to iprm[2]. The second is a frame count passed through
  /// TIMESPEED_ADJUSTRATE, and the result is stored in iprm[1] and also used as the starting step.
  /// </summary>
  public static int BPS_MOTION_BLUR_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    BTL_PLAY_SEQ seq = btl_playseq.btlPlaySeq.GetSeq();
    if (seq == null)
      return 1;
    ctrl_seq.Succee(seq);
    seq.seq_id = BTL_PLAY_SEQ_ID.BPS_MOTION_BLUR;
    BIC_CODE ppBic;
    if (!GetBicCode(ctrl_seq, out ppBic))
      return 1;
    BIC_ARG bicArg1 = ppBic.GetArg();
    // Only the first argument is checked for null, and a null one returns 1 before any parameter
    // is stored.
    if (bicArg1.isNull())
      return 1;
    seq.iprm[0] = (short) bicArg1.dat.PeekInt32();
    ppBic.NextArg();
    BIC_ARG bicArg2 = ppBic.GetArg();
    int blurFrame = bicArg2.dat.PeekInt32();
    ppBic.NextArg();
    seq.iprm[2] = (short) ppBic.GetArg().dat.PeekInt32();
    ppBic.NextArg();
    seq.iprm[1] = (short) GameDeltaFrame.TIMESPEED_ADJUSTRATE(blurFrame);
    seq.step = seq.iprm[1];
    return 0;
  }

  /// <summary>
  /// Turns the actor toward the current target, chosen by btlPlaySeq.target_index, on the yaw axis
  /// only. The direction is the normalized target-minus-actor vector of their attack base
  /// positions, and the yaw is computed with atan2f of its x then z.
  /// </summary>
  public static int BPS_TO_FACE_FANC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    int actSceneId = ctrl_seq.act_scene_id;
    int tgtSceneId = ctrl_seq.vis_com_obj.target_info[btl_playseq.btlPlaySeq.target_index].target_scene_id;
    CCharacter2 character = scene.GetCharacter(actSceneId);
    CCharacter2 targetCharacter = scene.GetCharacter(tgtSceneId);
    BTL_CHARA_INFO actInfo = dq_battle.btlChrMan.GetCharaInfoPtrScene(actSceneId);
    BTL_CHARA_INFO tgtInfo = dq_battle.btlChrMan.GetCharaInfoPtrScene(tgtSceneId);
    UnityEngine.Vector3 actPos;
    actInfo.GetBasePosAtk(out actPos);
    UnityEngine.Vector3 tgtPos;
    tgtInfo.GetBasePosAtk(out tgtPos);
    UnityEngine.Vector3 dir;
    mg_calc.mgVu0SubVector(out dir, tgtPos, actPos);
    mg_calc.mgVu0Normalize(out dir, dir);
    int rotFrame;
    // With no arguments the turn lasts 5 frames. Otherwise the first integer argument sets the
    // length.
    if (st_arg.arg_num == 0)
    {
      rotFrame = 5;
    }
    else
    {
      rotFrame = st_arg.iprm[0];
    }
    UnityEngine.Vector3 angle = new UnityEngine.Vector3(0.0f, Conversion.atan2f(dir.x, dir.z), 0.0f);
    // A positive frame count rotates smoothly through the character's sequence, and zero or a
    // negative count snaps the rotation at once.
    if (rotFrame > 0)
      actInfo.seq.Rotation2(angle, rotFrame, 0, 0.5f);
    else
      character.SetRotation(angle);
    BTL_MOTION_PARAM battleActionParam = dq_battle_data.btlActParam.GetBattleActionParam(tgtInfo.unit_id);
    // Targets turn back toward the actor unless the target unit's action parameters exist and say
    // IsImpactRot is false. When no parameters are found, the targets still turn.
    if (battleActionParam != null && !battleActionParam.IsImpactRot())
      return 0;
    VIS_COMMAND_OBJ visComObj = ctrl_seq.vis_com_obj;
    for (int index = 0; index < visComObj.target_idnum; ++index)
    {
      BTL_CHARA_INFO charaInfoPtrScene = dq_battle.btlChrMan.GetCharaInfoPtrScene(visComObj.target_info[btl_playseq.btlPlaySeq.target_index].target_scene_id);
      if (charaInfoPtrScene != null)
      {
        UnityEngine.Vector3 targetPos;
        charaInfoPtrScene.GetBasePosAtk(out targetPos);
        UnityEngine.Vector3 dirToAct;
        // The reverse vector, actor minus target, is used so the target faces the actor.
        mg_calc.mgVu0SubVector(out dirToAct, actPos, targetPos);
        mg_calc.mgVu0Normalize(out dirToAct, dirToAct);
        UnityEngine.Vector3 angle2 = new UnityEngine.Vector3(0.0f, Conversion.atan2f(dirToAct.x, dirToAct.z), 0.0f);
        if (rotFrame > 0)
          charaInfoPtrScene.seq.Rotation2(angle2, rotFrame, 0, 0.5f);
        else
          targetCharacter.SetRotation(angle2);
      }
    }
    return 0;
  }

  public static int BPS_NEXT_CUT2_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    return 0;
  }

  public static int BPS_BASIC_SE_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    BIC_CODE ppBic;
    BIC_ARG ppRes;
    if (!GetBicCodeArg(ctrl_seq, out ppBic, out ppRes))
      return 1;
    // The sound-effect number comes from the result argument returned by GetBicCodeArg, not from a
    // GetArg read, and it plays on the battle's basic sound ID.
    int seNo = ppRes.dat.PeekInt32();
    snd_mngr.sndSePlay(dq_battle.btlMainInfo.BasicSndID, seNo, 0);
    return 0;
  }

  public static int BPS_DEAD_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    BPS_DEAD_START(ctrl_seq.act_scene_id);
    return 0;
  }

  /// <summary>
  /// Reads a unit ID and an action-list value and starts an extended control for the acting scene.
  /// </summary>
  public static int BPS_EXT_CTRL_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    BIC_CODE ppBic;
    if (!GetBicCode(ctrl_seq, out ppBic))
      return 1;
    BIC_ARG bicArg1 = ppBic.GetArg();
    int unitid = bicArg1.dat.PeekInt32();
    ppBic.NextArg();
    BIC_ARG bicArg2 = ppBic.GetArg();
    ACTION_LIST_E psActlst = (ACTION_LIST_E) bicArg2.dat.PeekInt32();
    ppBic.NextArg();
    BPS_EXT_CTRL_START(scene, ctrl_seq.vis_com_obj, unitid, psActlst, ctrl_seq.act_scene_id);
    return 0;
  }

  /// <summary>
  /// Resolves a scene from the first string argument and uses that character's unit ID together
  /// with the first integer argument as the action list. A negative scene ID or a missing character
  /// returns 1.
  /// </summary>
  public static int BPS_EXT_CTRL2_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    int sceneID = GetSceneID(st_arg.sprm[0], ctrl_seq);
    if (sceneID < 0)
      return 1;
    BTL_CHARA_INFO charaInfo = dq_battle.btlChrMan.GetCharaInfoPtrScene(sceneID);
    if (charaInfo == null)
      return 1;
    int unitId = charaInfo.unit_id;
    ACTION_LIST_E psActlst = (ACTION_LIST_E) st_arg.iprm[0];
    BPS_EXT_CTRL_START(scene, ctrl_seq.vis_com_obj, unitId, psActlst, sceneID);
    return 0;
  }

  public static int BPS_RESET_POSITION_ALL_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    BIC_CODE ppBic;
    if (!GetBicCode(ctrl_seq, out ppBic))
      return 1;
    // A BIC code with no argument list is rejected before the reset type is read.
    if (ppBic.arg == null)
      return 1;
    BIC_ARG bicArg = ppBic.GetArg();
    int resetType = bicArg.dat.PeekInt32();
    btl_ext_func.BtlResetPositionAll(scene, resetType);
    // Any BPS_ROTATION sequences are removed after the reset.
    btl_playseq.btlPlaySeq.DeleteSeq(BTL_PLAY_SEQ_ID.BPS_ROTATION);
    return 0;
  }

  public static int BPS_WAIT_IMPACT_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    // Returns 2 while any of the three impact sequence kinds is still present, otherwise 0.
    return btl_playseq.btlPlaySeq.SearchSeq(BTL_PLAY_SEQ_ID.BPS_IMPACT) > 0 || btl_playseq.btlPlaySeq.SearchSeq(BTL_PLAY_SEQ_ID.BPS_IMPACT2) > 0 || btl_playseq.btlPlaySeq.SearchSeq(BTL_PLAY_SEQ_ID.BPS_IMPACT3) > 0 ? 2 : 0;
  }

  public static int BPS_EFF_ACTIVE_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    BIC_CODE ppBic;
    BIC_ARG ppRes;
    if (!GetBicCodeArg(ctrl_seq, out ppBic, out ppRes))
      return 1;
    BIC_ARG bicArg1 = ppBic.GetArg();
    string effName = bicArg1.dat.PeekStringAll();
    ppBic.NextArg();
    BIC_ARG bicArg2 = ppBic.GetArg();
    int activeFlag = bicArg2.dat.PeekInt32();
    ppBic.NextArg();
    int tmpObjId = btl_playseq.btlPlaySeq.SearchTmpObjID(effName);
    // An active flag of 0 hides the named object, and any other value shows it.
    if (activeFlag == 0)
      scene.ResetActive(SCNID.CHARA, tmpObjId);
    else
      scene.SetActive(SCNID.CHARA, tmpObjId);
    return 0;
  }

  public static int BPS_MAP_LIGHT_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    BIC_CODE ppBic;
    BIC_ARG ppRes;
    if (!GetBicCodeArg(ctrl_seq, out ppBic, out ppRes))
      return 1;
    BIC_ARG bicArg = ppBic.GetArg();
    int animeID = bicArg.dat.PeekInt32();
    ppBic.NextArg();
    // The animation ID from the first argument is always applied to the DARK_0 light.
    dq_battle.BtlMapLight.LightAnimeSet(BTLMAP_LIGHT_ANIM.DARK_0, animeID);
    return 0;
  }

  /// <summary>
  /// Places the acting character at the battle pose named by the first argument. The pose is
  /// fetched before the character lookup, so a missing character returns 1 after that work is done.
  /// </summary>
  public static int __BPS_SET_POS_FUNC__(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    UnityEngine.Vector3 trans;
    UnityEngine.Vector3 rot;
    BIC_CODE ppBic;
    BIC_ARG ppRes;
    if (!GetBicCodeArg(ctrl_seq, out ppBic, out ppRes))
      return 1;
    BIC_ARG bicArg = ppBic.GetArg();
    int btlposBaseId = bicArg.dat.PeekInt32();
    ppBic.NextArg();
    btl_ext_func.GetBtlPose(scene, out trans, out rot, btlposBaseId);
    int actSceneId = ctrl_seq.act_scene_id;
    CCharacter2 character;
    if ((character = scene.GetCharacter(actSceneId)) == null)
      return 1;
    character.SetPosition(trans);
    character.SetRotation(rot);
    return 0;
  }

  public static int BPS_HIT_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    // The target is the one currently selected by btlPlaySeq.target_index, not every target of the
    // command.
    VIS_COMMAND_TARGET target = ctrl_seq.vis_com_obj.target_info[btl_playseq.btlPlaySeq.target_index];
    Hit(scene, ctrl_seq.act_scene_id, target);
    return 0;
  }

  public static int BPS_EACH_EFFECT_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    BIC_CODE ppBic;
    BIC_ARG ppRes;
    if (!GetBicCodeArg(ctrl_seq, out ppBic, out ppRes))
      return 1;
    // Each of the four arguments is optional. A null argument gives an empty string, or 0 for the
    // interval.
    ppRes = ppBic.GetArg();
    string effPath = !ppRes.isNull() ? ppRes.dat.PeekStringAll() : string.Empty;
    ppBic.NextArg();
    BIC_ARG bicArg1 = ppBic.GetArg();
    string path = !bicArg1.isNull() ? bicArg1.dat.PeekStringAll() : string.Empty;
    ppBic.NextArg();
    BIC_ARG bicArg2 = ppBic.GetArg();
    int interval = !bicArg2.isNull() ? bicArg2.dat.PeekInt32() : 0;
    ppBic.NextArg();
    BIC_ARG bicArg3 = ppBic.GetArg();
    string strInfo = !bicArg3.isNull() ? bicArg3.dat.PeekStringAll() : string.Empty;
    ppBic.NextArg();
    int posType = 0;
    // posType becomes 1 only when the fourth argument is exactly "CENTER", and stays 0 otherwise.
    if (!string.IsNullOrEmpty(strInfo) && strInfo == "CENTER")
      posType = 1;
    VIS_COMMAND_OBJ visComObj = ctrl_seq.vis_com_obj;
    // The scene IDs of the command's targets are copied in order into a fixed array of 16.
    int[] targetIds = new int[16];
    for (int index = 0; index < visComObj.target_idnum; ++index)
      targetIds[index] = visComObj.target_info[index].target_scene_id;
    BPS_EACH_EFFECT_START(scene, ctrl_seq.vis_com_obj, targetIds, visComObj.target_idnum, effPath, path, interval, posType);
    return 0;
  }

  /// <summary>
  /// Reads a motion count and then always four motion-name arguments, whatever the count. The names
  /// are passed to BPS_CHARA_MOTION_START with no delay.
  /// </summary>
  public static int BPS_CHARA_MOTION_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    string[] motName = new string[4];
    BIC_CODE ppBic;
    BIC_ARG ppRes;
    if (!GetBicCodeArg(ctrl_seq, out ppBic, out ppRes))
      return 1;
    BIC_ARG bicArg1 = ppBic.GetArg();
    int motNum = bicArg1.dat.PeekInt32();
    ppBic.NextArg();
    for (int index = 0; index < 4; ++index)
    {
      BIC_ARG bicArg2 = ppBic.GetArg();
      motName[index] = bicArg2.dat.PeekStringAll();
      ppBic.NextArg();
    }
    // A count of 0 returns 1 after all five arguments have been read.
    if (motNum == 0)
      return 1;
    BPS_CHARA_MOTION_START(scene, ctrl_seq.act_scene_id, motName, motNum, 0);
    return 0;
  }

  public static int BPS_CHARA_MOTION_WAIT_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    return btl_playseq.btlPlaySeq.SearchSeq(BTL_PLAY_SEQ_ID.BPS_CHARA_MOTION) > 0 ? 2 : 0;
  }

  public static int BPS_SPELL_MOTION_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    int actSceneId = ctrl_seq.act_scene_id;
    BTL_CHARA_INFO actInfo = dq_battle.btlChrMan.GetCharaInfoPtrScene(actSceneId);
    CCharacter2 character = scene.GetCharacter(actSceneId);
    if (actInfo == null)
      return 1;
    if (character == null)
      return 1;
    int unitId = actInfo.unit_id;
    // User unit IDs at or above BTL_USER_UNIT_ID are converted by offset. For example,
    // BTL_USER_UNIT_ID + 2 becomes CheckPCUnitID(2).
    if (unitId >= btl_chrinfo.BTL_USER_UNIT_ID)
      unitId = btl_ext_func.CheckPCUnitID(unitId - btl_chrinfo.BTL_USER_UNIT_ID);
    BTL_MOTION_PARAM battleActionParam = dq_battle_data.btlActParam.GetBattleActionParam(unitId);
    if (battleActionParam == null)
      return 1;
    BTL_PLAY_SEQ[] list = new BTL_PLAY_SEQ[btl_playseq.BTL_PLAY_SEQ_NUM];
    int seqNum = btl_playseq.btlPlaySeq.SearchSeq(BTL_PLAY_SEQ_ID.BPS_CHARA_MOTION, list, btl_playseq.BTL_PLAY_SEQ_NUM);
    // Ends this actor's running chara-motion sequences, matched by the scene ID in their iprm[0],
    // before the spell motion starts.
    for (int index = 0; index < seqNum; ++index)
    {
      if (list[index].iprm[0] == actSceneId)
        list[index].End();
    }
    btl_ext_func.BattleChangeMotion(scene, actSceneId, BTL_MOT_NAME.SPELL, MTN.NO_LOOP | MTN.NO_INT);
    // Party scenes play the spell motion with equipment hidden and the weapon-draw flag cleared.
    // Other scenes queue two motions: the unit's own spell motion followed by def_name[0].
    if (actSceneId < CBattleCharaMan.PARTY_SCENE_NUM)
    {
      btl_ext_func.BattleChangeMotion(scene, actSceneId, BTL_MOT_NAME.SPELL, MTN.NO_LOOP | MTN.NO_INT);
      dq_mainchara.EquipDrawOnOff(scene, actSceneId, EQUIP_DRAW.EQUIP_DRAW_OFF);
      btl_pcinfo.btlPCInfo[actSceneId].SetWeaponDrawFlag(false);
    }
    else
    {
      string[] motionNames = new string[2];
      motionNames[0] = btl_ext_func.GetBtlMotName(unitId, BTL_MOT_NAME.SPELL);
      motionNames[1] = def_name[0];
      BPS_CHARA_MOTION_START(scene, actSceneId, motionNames, 2, 0);
    }
    dq_btleffect.BattleSpellEffectSetFlag(scene, true, actSceneId);
    // When SetMonsterSpellEffect reports true, a second motion sequence is started on scene 181
    // after a delay.
    if (btl_ext_func.SetMonsterSpellEffect(scene, actSceneId, ctrl_seq.vis_com_obj.action_tagid))
    {
      MOTION_KEY keyData = btl_ext_func.GetMotionKey(character, "攻撃2");
      int delay = 0;
      if (keyData != null)
      {
        // The delay is the key's frame count times spell_timing. For example, keys 0 to 60 with
        // step 2 give 30 frames, and a timing of 0.5 gives a delay of 15. Without the key or the
        // action parameters, the delay stays 0.
        int motFrames = (int) ((keyData.end_key - keyData.start_key) / keyData.step);
        BTL_MOTION_PARAM unitActionParam = dq_battle_data.btlActParam.GetBattleActionParam(actInfo.unit_id);
        if (unitActionParam != null)
          delay = (int) (motFrames * unitActionParam.spell_timing);
      }
      string[] seqFileName = new string[2]{ def_name[60], null };
      BPS_CHARA_MOTION_START(scene, 181, seqFileName, 1, delay);
    }
    return 0;
  }

  public static int BPS_SPELL_CHECK_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    VIS_COMMAND_OBJ visComObj = ctrl_seq.vis_com_obj;
    // A spell that fails for lack of MP, is blocked (MAHOTON), or has no effect starts the fixed
    // extended control with unit 10000 and action 9000 and returns 3. Every other result returns
    // 0.
    switch (visComObj.action_result)
    {
      case BTL_CHECK_ACTSTS.NGMP:
      case BTL_CHECK_ACTSTS.MAHOTON:
      case BTL_CHECK_ACTSTS.NOT_SPELL_EFFECTIVE:
        BPS_EXT_CTRL_START(scene, ctrl_seq.vis_com_obj, 10000, (ACTION_LIST_E) 9000, ctrl_seq.vis_com_obj.act_scene_id);
        return 3;
      default:
        return 0;
    }
  }

  public static int BPS_BG_FADE_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    float fprm = 1f;
    BIC_CODE ppBic;
    BIC_ARG ppRes;
    if (!GetBicCodeArg(ctrl_seq, out ppBic, out ppRes))
      return 1;
    BIC_ARG bicArg1 = ppBic.GetArg();
    // The default of 1f is always replaced by the first argument before use.
    fprm = bicArg1.dat.PeekFloat();
    ppBic.NextArg();
    BIC_ARG bicArg2 = ppBic.GetArg();
    int nprm = bicArg2.dat.PeekInt32();
    ppBic.NextArg();
    BPS_BG_FADE_START(scene, fprm, nprm);
    return 0;
  }

  public static int BPS_PLAY_EXT_SE_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    string objName = string.Empty;
    int frame = 0;
    BIC_CODE ppBic;
    BIC_ARG ppRes;
    if (!GetBicCodeArg(ctrl_seq, out ppBic, out ppRes))
      return 1;
    // The BIC code only gates the call. The sound name and frame come from st_arg: one argument
    // gives frame 0, two take the first integer argument, and any other count leaves the name
    // empty.
    if (st_arg.arg_num == 1)
    {
      objName = st_arg.sprm[0];
      frame = 0;
    }
    if (st_arg.arg_num == 2)
    {
      objName = st_arg.sprm[0];
      frame = st_arg.iprm[0];
    }
    int tmpObjId = btl_playseq.btlPlaySeq.SearchTmpObjID(objName);
    // The temporary-object ID found by name is cast straight to the sound ID.
    snd_mngr.sndSePlay((SND_ID) tmpObjId, frame, 0);
    return 0;
  }

  public static int BTL_SP_STOP_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    string objName = string.Empty;
    int frame = 0;
    BIC_CODE ppBic;
    BIC_ARG ppRes;
    if (!GetBicCodeArg(ctrl_seq, out ppBic, out ppRes))
      return 1;
    // Takes its arguments the same way as BPS_PLAY_EXT_SE_FUNC but stops the sound instead of
    // playing it.
    if (st_arg.arg_num == 1)
    {
      objName = st_arg.sprm[0];
      frame = 0;
    }
    if (st_arg.arg_num == 2)
    {
      objName = st_arg.sprm[0];
      frame = st_arg.iprm[0];
    }
    int tmpObjId = btl_playseq.btlPlaySeq.SearchTmpObjID(objName);
    snd_mngr.sndSeStop((SND_ID) tmpObjId, frame, 0);
    return 0;
  }

  public static int BPS_EACH_EXT_SE_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    string objName = string.Empty;
    BIC_CODE ppBic;
    BIC_ARG ppRes;
    if (!GetBicCodeArg(ctrl_seq, out ppBic, out ppRes))
      return 1;
    BIC_ARG bicArg1 = ppBic.GetArg();
    objName = bicArg1.dat.PeekStringAll();
    ppBic.NextArg();
    BIC_ARG bicArg2 = ppBic.GetArg();
    int interval = bicArg2.dat.PeekInt32();
    ppBic.NextArg();
    // One sound per target is scheduled, spaced by the interval argument.
    int targetIdnum = ctrl_seq.vis_com_obj.target_idnum;
    BPS_EACH_EXT_SE_START(objName, targetIdnum, interval);
    return 0;
  }

  public static int BPS_SET_SCALE_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    UnityEngine.Vector3 scale;
    BIC_CODE ppBic;
    BIC_ARG ppRes;
    if (!GetBicCodeArg(ctrl_seq, out ppBic, out ppRes))
      return 1;
    BIC_ARG bicArg1 = ppBic.GetArg();
    string effName = bicArg1.dat.PeekStringAll();
    ppBic.NextArg();
    BIC_ARG bicArg2 = ppBic.GetArg();
    scale.x = bicArg2.dat.PeekFloat();
    ppBic.NextArg();
    BIC_ARG bicArg3 = ppBic.GetArg();
    scale.y = bicArg3.dat.PeekFloat();
    ppBic.NextArg();
    BIC_ARG bicArg4 = ppBic.GetArg();
    scale.z = bicArg4.dat.PeekFloat();
    ppBic.NextArg();
    // The effect named "shuchusen" has its scale cut to a tenth, so 10,10,10 becomes 1,1,1.
    if (effName == "shuchusen")
      scale *= 0.1f;
    int tmpObjId = btl_playseq.btlPlaySeq.SearchTmpObjID(effName);
    CCharacter2 character;
    if ((character = scene.GetCharacter(tmpObjId)) == null)
      return 1;
    character.SetScale(scale);
    return 0;
  }

  /// <summary>
  /// Reads an object name and three floats and moves the named temporary object to that position.
  /// An object with no character returns 1.
  /// </summary>
  public static int BPS_SET_POS_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
  {
    UnityEngine.Vector3 pos;
    BIC_CODE ppBic;
    BIC_ARG ppRes;
    if (!GetBicCodeArg(ctrl_seq, out ppBic, out ppRes))
      return 1;
    BIC_ARG bicArg1 = ppBic.GetArg();
    string effName = bicArg1.dat.PeekStringAll();
    ppBic.NextArg();
    BIC_ARG bicArg2 = ppBic.GetArg();
    pos.x = bicArg2.dat.PeekFloat();
    ppBic.NextArg();
    BIC_ARG bicArg3 = ppBic.GetArg();
    pos.y = bicArg3.dat.PeekFloat();
    ppBic.NextArg();
    BIC_ARG bicArg4 = ppBic.GetArg();
    pos.z = bicArg4.dat.PeekFloat();
    ppBic.NextArg();
    int tmpObjId = btl_playseq.btlPlaySeq.SearchTmpObjID(effName);
    CCharacter2 character;
    if ((character = scene.GetCharacter(tmpObjId)) == null)
      return 1;
    character.SetPosition(pos);
    return 0;
  }
}
