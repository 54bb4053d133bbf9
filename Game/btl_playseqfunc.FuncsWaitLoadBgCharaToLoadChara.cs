/*
 * Holds the step handlers that battle play sequences call during attack and summon presentations.
 * Each takes the scene, the sequence that is running and its script arguments, and returns a
 * status code: 2 while something is still pending, so the same step runs again on a later call; 1
 * when an argument or data lookup is missing; 0 when the step is finished. Handlers that need
 * several calls keep their progress in the sequence's step field. The handlers share state through
 * btlPlaySeq flags, the btlMainInfo read buffer stack_read and field_angle. Loading follows a
 * fixed order: a background read into stack_read is started, the read is polled until it is done,
 * and only then is a monster built from that buffer.
 */
using static buildMonster;
using static btl_motinfo;
using static btl_playseq;
using static btl_putmons;
using static btl_script2;
using static dq_battle;
using static dq_battle_data;
using static dq_btleffect;
using static snd_def;
using UnityEngine;
using SD = dq_battle.btlScene_Define;

public static partial class btl_playseqfunc
{
#pragma warning disable 0219

    /// <summary>
    /// Returns 2 while the background read is still running, then builds the monster whose unit id
    /// is iprm[0] from the data already read into stack_read; it relies on an earlier step having
    /// filled that buffer.
    /// </summary>
    public static int BPS_WAIT_LOADBG_CHARA_FUNC(
        dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        //モンスターのロードがまだ終っていなければ終了まで待つ。
        if (file.ReadBGSync())
        {
            // file.ReadBGSync returns true while the read is still in progress, so this return
            // makes the sequence call the step again on a later call.
            return (2);
        }

        //キャラクターを構築
        btlBuildMonster.Build(scene, st_arg.iprm[0],
            btlMainInfo.stack_read, false, false);

        return (0);
    }

    /// <summary>
    /// Resolves the target scene id from the script name in sprm[0] through GetSceneID and swaps
    /// that character to the unit id in iprm[0] with ChangeChara.
    /// </summary>
    public static int BPS_CHANGE_CHARA_FUNC(
        dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        int scene_id;
        int unit_id;

        //Target取得
        scene_id = GetSceneID(st_arg.sprm[0], ctrl_seq);
        unit_id = st_arg.iprm[0];

        //切り替え
        ChangeChara(scene, scene_id, unit_id);

        return(0);
    }

    public static int BPS_CROSS_FADE_FUNC(dqCScene scene,
                    BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        // The screen is captured before the fade starts, so CrossFade has an image to blend from;
        // the fade length is iprm[0] scaled by TIMESPEED_ADJUSTRATE.
        scene.CaptureCFadeScreen();
        scene.CrossFade(GameDeltaFrame.TIMESPEED_ADJUSTRATE(st_arg.iprm[0]), 1.0f);
        return(0);
    }

    /// <summary>
    /// Sets up a combine by placing each target at a fixed spot 100 units ahead along the field's Z
    /// axis, shifted sideways by a per-unit table value and rotated by the field angle. Each target
    /// is turned to face according to its side. Targets other than the actor lose their motion
    /// info, and the status effects of every placed target are cleared.
    /// </summary>
    public static int BPS_COMBINE_START_FUNC(dqCScene scene,
                    BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        VIS_COMMAND_OBJ    cmd_obj     = ctrl_seq.vis_com_obj;
        int                target_scene_id;
        CCharacter2        target_chara = null;
        BTL_CHARA_INFO    target_info;
        float            angle;

        // Sideways X offsets, chosen per target by its unit id modulo 4 and applied negated.
        float[] rot_angle = new float[]
        {
            -19.1018f , 17.1042f, -42.8111f , 42.5044f
        };

        for ( int idx = 0; idx < cmd_obj.target_idnum; ++idx )
        {
            target_scene_id    = cmd_obj.target_info[idx].target_scene_id;
            target_chara    = scene.GetCharacter(target_scene_id);
            if ( target_chara == null )
                continue;

            target_info        = btlChrMan.GetCharaInfoPtrScene(target_scene_id);
            if ( target_info == null )    continue;

            Vector3    v_clc;
            // Example: unit_id 2 selects index (2+1)%4 = 3, so the unrotated position is
            // (-42.5044, 0, 100).
            v_clc = new Vector3( (-rot_angle[(target_info.unit_id + 1) % 4]), 0.0f, 100.0f );

            Matrix4x4        mtx;
            // The offset is rotated about Y by the field angle, so the layout follows the field's
            // orientation rather than world axes.
            mg_calc.mgRotMatrixY(out mtx, btlMainInfo.field_angle );
            mg_calc.mgApplyMatrixW0(out v_clc, mtx, v_clc);

            target_chara.SetPosition( v_clc );

            // Side 0 faces along the field angle; the other side is turned half a turn (π), and
            // mgAngleLimit wraps the sum back into the angle range.
            if ( target_info.IsSide() == 0 )
                angle    =btlMainInfo.field_angle;
            else
                angle    = mg_calc.mgAngleLimit(btlMainInfo.field_angle + rps.M_PI);

            target_chara.SetRotation( 0.0f, angle, 0.0f );

            // Only the acting character keeps its motion info; the motion info of every other
            // target is deleted here.
            if ( target_scene_id != ctrl_seq.act_scene_id )
            {
                btlMotInfoMan.Delete( target_info.unit_id );
            }

            // The status-effect manager may be absent, so clearing the status effect is skipped
            // then.
            if (dq_battle.StatusInfoEffectMan != null)
            {
                dq_battle.StatusInfoEffectMan.SetStatusEffectScene(
                    target_scene_id,
                    0L,
                    ACTION_SUBSTATUS_E.NULL
                    );
            }
        }
        return(0);
    }

    /// <summary>
    /// Ends a combine: puts the acting monster at the field centre and deletes every other target
    /// monster.
    /// </summary>
    public static int BPS_COMBINE_END_FUNC(dqCScene scene,
                    BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        VIS_COMMAND_OBJ    cmd_obj     = ctrl_seq.vis_com_obj;
        int                act_scene_id     = ctrl_seq.act_scene_id;
        CCharacter2        target_char = scene.GetCharacter(act_scene_id);
        Vector3        pos;
        Vector3        angle;
        int                target_scene_id;

        BTL_CHARA_INFO    cinfo = btlChrMan.GetCharaInfoPtrScene(act_scene_id);

        // The combined monster is placed 100 units along Z before rotation, then turned by the
        // field angle to stand at the field centre.
        pos        = new Vector3(0.0f, 0.0f, 100.0f);

        Matrix4x4        mtx;
        mg_calc.mgRotMatrixY(out mtx, btlMainInfo.field_angle );
        mg_calc.mgApplyMatrixW1(out pos, mtx, pos);

        mg_calc.mgZeroVector(out angle);

        if ( cinfo.IsSide() == 0 )
            angle[1]    = btlMainInfo.field_angle;
        else
            angle[1]    = mg_calc.mgAngleLimit(btlMainInfo.field_angle + rps.M_PI);

        target_char.SetPosition(pos);
        target_char.SetRotation(angle);
        target_char.SetExSoundID( btlMainInfo.BasicSndID );

        // Stores the new position and facing as the base pose, so later resets of the character
        // return it here rather than to its pre-combine spot.
        cinfo.pos_info.base_pos = pos;
        cinfo.pos_info.baserot = angle.y;

        for (int idx = 0; idx < cmd_obj.target_idnum; ++idx)
        {
            target_scene_id = cmd_obj.target_info[idx].target_scene_id;
            // The acting monster survives the combine, so it is skipped and every other target is
            // deleted.
            if ( target_scene_id == act_scene_id )
                continue;
            btl_ext_func.BattleDeleteMonster(scene, target_scene_id);
        }

        // Runs after all target monsters are deleted, followed by a sync of all character
        // sequences and a reset to idle motions for the remaining characters.
        btlBuildMonster.DeleteOriginAll();

        btlChrMan.CharaSyncObjSeqAll( scene );
        btl_ext_func.SetInfoBattleIdlingMotion( scene );

        return(0);
    }

    /// <summary>
    /// Copies the target scene ids into a 32-entry list and hands them, with their count, to
    /// BPS_SLIME_COMBINE_START; the count must stay within that capacity.
    /// </summary>
    public static int BPS_SLIME_COMBINE_FUNC(dqCScene scene,
                    BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        VIS_COMMAND_OBJ        cmd_obj     = ctrl_seq.vis_com_obj;
        int[]    target_scene_id_list = new int[32];

        for ( int idx = 0; idx < cmd_obj.target_idnum; ++idx )
        {
            target_scene_id_list[idx]
               = cmd_obj.target_info[idx].target_scene_id;
        }

        BPS_SLIME_COMBINE_START(scene,
            target_scene_id_list, cmd_obj.target_idnum);
        return(0);
    }

    /// <summary>
    /// Returns 2 while any BPS_SLIME_COMBINE sequence is still registered, so the script waits
    /// until that combine animation finishes.
    /// </summary>
    public static int BPS_SLIME_COMBINE_WAIT_FUNC(dqCScene scene,
                        BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        if ( btlPlaySeq.SearchSeq(BTL_PLAY_SEQ_ID.BPS_SLIME_COMBINE)
                    != 0 )
            return(2);
        else
            return(0);
    }

    /// <summary>
    /// Finishes a slime combine by dropping the acting monster to ground level and saving that as
    /// its base pose. It then removes every other target from the scene and from the monster
    /// placement list, and places the remaining monsters again.
    /// </summary>
    public static int BTL_SLIME_COMBINE_END_FUNC(dqCScene scene,
                        BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        VIS_COMMAND_OBJ    cmd_obj     = ctrl_seq.vis_com_obj;
        int                act_scene_id     = ctrl_seq.act_scene_id;
        CCharacter2        target_char = scene.GetCharacter(act_scene_id);
        BTL_CHARA_INFO    cinfo = btlChrMan.GetCharaInfoPtrScene(act_scene_id);

        int                target_scene_id;

        //射影する
        Vector3        vPosition = target_char.GetPosition();
        Vector3        vRotation = target_char.GetRotation();
        // Projects the actor onto the ground by zeroing Y while keeping X, Z and its current
        // rotation.
        vPosition.y = 0.0f;
        target_char.SetPosition(vPosition);

        cinfo.pos_info.base_pos = vPosition;
        cinfo.pos_info.baserot = vRotation.y;

        for ( int idx = 0; idx < cmd_obj.target_idnum; ++idx )
        {
            target_scene_id = cmd_obj.target_info[idx].target_scene_id;
            if ( target_scene_id == act_scene_id )
                continue;
            btl_ext_func.BattleDeleteMonster(scene, target_scene_id);
            // The target is also removed from btlPutMons, so the PutMonsters call below does not
            // reserve a place for a monster that no longer exists.
            btlPutMons.Delete(target_scene_id);
        }

        btlChrMan.CharaSyncObjSeqAll( scene );
        btl_ext_func.SetInfoBattleIdlingMotion( scene );

        btlPutMons.PutMonsters(scene);

        // Called after PutMonsters, so each character's base position is reset from the new
        // placement.
        btlChrMan.ResetBasePosAtKAll(scene, true);

        return(0);
    }

    /// <summary>
    /// カメラ振動
    /// </summary>
    public static int BTL_CAMERA_QUAKE_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        // The single float in fprm[0] is used for all three axes; the duration iprm[0] is scaled
        // by TIMESPEED_ADJUSTRATE.
        Vector3 smooth = new Vector3(st_arg.fprm[0], st_arg.fprm[0], st_arg.fprm[0]);
        int      cnt   = st_arg.iprm[0];
        btlCameraSeq.Quake2(smooth, GameDeltaFrame.TIMESPEED_ADJUSTRATE(cnt));
        return(0);
    }

    /// <summary>
    /// 距離拡張
    /// </summary>
    public static int BTL_DISTANCE_EXT_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        //距離補正値を設定
        btlCamera2.btl_dist_ext = st_arg.fprm[0];

        return(0);
    }

    /// <summary>
    /// 仲間呼び出し２
    /// </summary>
    public static int BTL_CALL_FRIEND_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)

    {
        // Each target that has character info is changed to its target_unit_id and then registered
        // with btlPutMons; targets without info are skipped.
        VIS_COMMAND_OBJ                      cmd_obj        = ctrl_seq.vis_com_obj;
        BTL_ACTION_TARGETINFO[]    targetInfo    = cmd_obj.target_info;
        {
            int                    tgt_num    = cmd_obj.target_idnum;

            // メンバー化第２弾
            BTL_CHARA_INFO cinfo;
            int scene_id;
            int unit_id;

            for (int idx = 0; idx < tgt_num; ++idx)
            {
                scene_id = targetInfo[idx].target_scene_id;
                unit_id = targetInfo[idx].target_unit_id;

                cinfo = btlChrMan.GetCharaInfoPtrScene(scene_id);
                if (cinfo == null)
                    continue;

                ChangeChara(scene, scene_id, unit_id);
                btlPutMons.Add(scene, cinfo);
            }
        }
        return(0);
    }

    /// <summary>
	/// 行動終了の遷移を無効にする
	/// </summary>
    public static int BPS_SET_END_STAT_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        // A missing argument returns 1; a string other than exactly "ON" or "OFF" leaves end_flg
        // unchanged and returns 0.
        if ( st_arg.sprm[0] == null )
            return(1);

        if ( st_arg.sprm[0] == "ON" )
            btlPlaySeq.end_flg = true;
        else if ( st_arg.sprm[0] == "OFF" )
            btlPlaySeq.end_flg = false;
        return(0);
    }

    /// <summary>
    /// Advances the shared target_index and ends the play sequence once every target has been
    /// handled. With no arguments the index always advances. With exactly one string, an empty
    /// string or "ADD" gives 0 and any other name gives its scene id, and the index advances only
    /// when that value is not negative. With any other number of strings the index stays where it
    /// is.
    /// </summary>
    public static int BPS_TARGET_COUNT_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        int    tg_num = -1;

        if ( st_arg.arg_num < 1)
        {    btlPlaySeq.target_index += 1;
        }
        else
        {
            // 基本トータルに加算
            if ( st_arg.snum == 1 )
            {
                if ( st_arg.sprm[0].Length < 1 )
                {    tg_num = 0;
                }
                else if ( st_arg.sprm[0] == "ADD" )
                {    tg_num = 0;
                }
                else
                {    tg_num = GetSceneID(st_arg.sprm[0], ctrl_seq);
                }
            }

            if ( tg_num >= 0 )
            {
                btlPlaySeq.target_index += 1;
            }
        }

        VIS_COMMAND_OBJ    cmd_obj = ctrl_seq.vis_com_obj;
        // Example: with 3 targets and target_index at 2, one advance makes it 3, which is at least
        // target_idnum; end_flg is set, BPS_END_FUNC runs and 3 is returned instead of 0.
        if ( btlPlaySeq.target_index >= cmd_obj.target_idnum )
        {
			btlPlaySeq.end_flg = true;
            BPS_END_FUNC(scene, ctrl_seq, st_arg);
            return(3);
        }
        return(0);
    }
    /// <summary>
    /// ダメージ表示
    /// </summary>
    public static int BPS_SET_DAMAGE_STAT_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        // Same ON/OFF handling as the end flag: null returns 1, and other strings leave
        // damage_popup_flg unchanged.
        if ( st_arg.sprm[0] == null )
            return(1);

        if ( st_arg.sprm[0] == "ON" )
            btlPlaySeq.damage_popup_flg = true;
        else if ( st_arg.sprm[0] == "OFF" )
            btlPlaySeq.damage_popup_flg = false;
        return(0);
    }

    /// <summary>
    /// エフェクト発生
    /// </summary>
    public static int BPS_SP_ATK_START_EFF_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        // sprm[0] holds the effect name, sprm[1] the attach name and iprm[0] the effect index;
        // effType becomes 1 only when sprm[2] is exactly "CENTER".
        string        effect_name = st_arg.sprm[0];
        string        himo_name   = st_arg.sprm[1];
        int          index       = st_arg.iprm[0];
        int          effType  = 0;

        if (st_arg.sprm[2] != null && st_arg.sprm[2] == "CENTER")
        {
            effType = 1;
        }

        VIS_COMMAND_OBJ    cmd_obj     = ctrl_seq.vis_com_obj;
        VIS_TECH_INFO    vis_tech = cmd_obj.pVisTechInfo;
        // Without tech info there are no actors to start the effect on, so the step returns 1.
        if ( vis_tech == null )
            return(1);

        int                actor_num     = 0;
        int[]    sceneIDs = new int[16];

        // Entries equal to -1 are skipped and the rest are packed to the front; for example
        // act_scene_id {128, -1, 130} gives sceneIDs {128, 130} with actor_num 2. The list holds
        // at most 16 ids.
        for ( int lp = 0; lp < vis_tech.act_num; ++lp )
        {
            if ( vis_tech.act_scene_id[lp] != -1)
            {
                sceneIDs[actor_num] = vis_tech.act_scene_id[lp];
                actor_num++;
            }
        }
        BPS_EACH_EFFECT_START(scene,
            ctrl_seq.vis_com_obj,
            sceneIDs,
            actor_num,
            effect_name,
            himo_name,
            index,
            effType);
        return(0);
    }

    /// <summary>
    /// カメラ変更演出
    /// </summary>
    public static int BPS_CAMERA_STAT_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        // Same ON/OFF handling for camera_flg: null returns 1, other strings change nothing.
        if ( st_arg.sprm[0] == null )
            return(1);

        if ( st_arg.sprm[0] == "ON" )
            btlPlaySeq.camera_flg = true;
        else if ( st_arg.sprm[0] == "OFF" )
            btlPlaySeq.camera_flg = false;

        return(0);
    }

    /// <summary>
    /// ショートカット禁止
    /// 戦闘の演出シーケンスでボタン押下時に強制終了が有効な場合()
    /// にそれを無効にする。
    /// </summary>
    public static int BPS_SHORT_CUT_OFF_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        btlPlaySeq.shortcut_flg = false;    // ショートカット無効

        return(0);
    }

    /// <summary>
    /// 待機処理
    /// 詠唱モーションの再生終了まで待機
    /// BPS_WAIT_SPELL_MOT_FUNC
    /// </summary>
    public static int BPS_WAIT_SPELL_MOT_FUNC(dqCScene scene,
        BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        // Waits only while the actor is playing its spell motion and that motion has not ended; a
        // missing spell motion, a missing character, no current motion or a different motion all
        // return 0 at once.
        string name;
        name =
            btl_ext_func.GetBtlMotNameSceneID(
                ctrl_seq.act_scene_id,
                BTL_MOT_NAME.SPELL
                );

        if (string.IsNullOrEmpty(name))
            return(0);    // 詠唱モーションが無い為、処理スキップ

        CCharacter2    cchara;
        cchara    = scene.GetCharacter(ctrl_seq.act_scene_id);
        if ( cchara == null )
            return(0);    //キャラクタデータなし

        string mot_name;
        mot_name    = cchara.GetNowMotionName();
        if ( string.IsNullOrEmpty(mot_name) )
            return(0);

        if ( name != mot_name )
        {
            return(0);    // 詠唱モーションでない為、処理スキップ
        }

        if ( cchara.CheckMotionEnd() )
            return(0);

        // The spell motion is still playing, so 2 makes the sequence call this step again.
        return(2);
    }

    /// <summary>
    /// エフェクトインデックス関数
    /// btlPlaySeq.eff_index に値を渡す。
    /// </summary>
    public static int BPS_EFF_INDEX_FUNC(dqCScene scene,
                    BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        // Stores iprm[0] in the shared eff_index for later effect steps to read.
        btlPlaySeq.eff_index = st_arg.iprm[0];
        return(0);
    }

    public static int BPS_DRAW_OFF_FRAME_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        return 0;
    }

    /// <summary>
    /// Chooses between two combine procedures by btlMainInfo.btl_myteam; both run over several
    /// calls through seq.step and return 2 until finished.
    /// </summary>
    public static int
    BPS_MT_COMBINE_FUNC(
        dqCScene        scene,
        BTL_PLAY_SEQ    ctrl_seq,
        ST_ARG          st_arg)
    {
        int result;
        if (btlMainInfo.btl_myteam) {
            result = BPS_MT_COMBINE_FUNC_INTERNAL_MYTEAM(scene, ctrl_seq, st_arg);
        }
        else {
            result = BPS_MT_COMBINE_FUNC_INTERNAL_NORMAL(scene, ctrl_seq, st_arg);
        }
        return result;
    }
    /// <summary>
    /// Step 0 removes the characters in scene ids 160 to 165. Step 1 starts a background read of
    /// the CHR file of monster iprm[0] into stack_read. Step 2 waits for that read, then loads the
    /// file into the actor's scene slot and places the monster. Missing character info or monster
    /// data returns 1.
    /// </summary>
    private static int
    BPS_MT_COMBINE_FUNC_INTERNAL_NORMAL(
        dqCScene        scene,
        BTL_PLAY_SEQ    seq,
        ST_ARG          st_arg)
    {
        switch (seq.step) {
        case 0: {
            bool deleted_any = false;
            // A slot is removed only when both the scene character and its battle info exist.
            for (int i = 0; i < 6; ++i) {
                int scene_id = 160 + i;
                CCharacter2 ccharacter = scene.GetCharacter(scene_id);
                BTL_CHARA_INFO cinfo = btlChrMan.GetCharaInfoPtrScene(scene_id);
                if ((ccharacter == null) || (cinfo == null)) {
                    continue;
                }
                if (dq_battle.StatusInfoEffectMan != null) {
                    dq_battle.StatusInfoEffectMan.SetStatusEffectScene(scene_id, 0L, ACTION_SUBSTATUS_E.NULL);
                    dq_battle.StatusInfoEffectMan.DeleteEffectInfo(scene_id);
                }
                if (cinfo != null) {
                    cinfo.DeleteSeq(scene);
                }
                dq_btleffect.DeleteCharaFlushSeq(scene_id);
                scene.DeleteChara(scene_id);
                deleted_any = true;
            }

            // After a deletion pass the step stays at 0, so the next call checks again; the move
            // to step 1 happens only on a call that finds nothing left to delete.
            if (deleted_any) {
                btlChrMan.CharaSyncObjSeqAll(scene);
                btlMainInfo.stack_extmotall.Clear();
            }
            else {
                seq.step = 1;
            }
            break;
        }

        case 1: {
            int scene_id = seq.act_scene_id;
            int unit_id = st_arg.iprm[0];
            BTL_CHARA_INFO cinfo = btlChrMan.GetCharaInfoPtrScene(scene_id);
            MONSTER_DATA mons_dat = btlMonsterID.GetData(unit_id);
            if ((cinfo == null) || (mons_dat == null)) {
                return 1;
            }
            {
                // The read buffer is cleared before the read starts, and its start address is
                // passed as the destination for LoadFileBG.
                btlMainInfo.stack_read.Clear();
                file.StartReadBG();

                FileBytePtr buf_info = (FileBytePtr) btlMainInfo.stack_read.GetAddress();
                if (!file.LoadFileBG(btl_file.GetCharacterDirFixPath(mons_dat.szCHRFileName), ref buf_info)) {
                    return 1;
                }

                seq.step = 2;
            }
            break;
        }

        case 2: {
            // dqReadBGSync returns false once the read is done; until then the case breaks and the
            // method returns 2.
            if (!dq_main.dqReadBGSync()) {
                int scene_id = seq.act_scene_id;
                int unit_id = st_arg.iprm[0];
                MONSTER_DATA mons_dat = btlMonsterID.GetData(unit_id);
                if (mons_dat == null) {
                    return 1;
                }
                // The loaded file is looked up again by the same CHR path that step 1 passed to
                // LoadFileBG.
                BG_READ_INFO read_info = file.GetReadBGFile(btl_file.GetCharacterDirFixPath(mons_dat.szCHRFileName));
                if (read_info == null) {
                    return 1;
                }
                scene.LoadChara(scene_id, read_info.GetFileBytePtr(), mloop._chara_build_cfgname, btlMainInfo.stack_extmotall, false);
                scene.SetActive(SCNID.CHARA, scene_id);
                scene.SetStatus(SCNID.CHARA, scene_id, SCN_ST.LOAD | SCN_ST.ACTIVE | SCN_ST.ASSIGN);
                scene.SetType(SCNID.CHARA, scene_id, SCN_TYPE.MONSTER);
                SND_ID id = btl_ext_func.SndTranslate(SND_PORT.ENEMY, read_info.GetFileBytePtr(), false);
                CCharacter2 ccharacter = scene.GetCharacter(scene_id);
                BTL_CHARA_INFO cinfo = btlChrMan.GetCharaInfoPtrScene(scene_id);
                // Sound ids are set only when translation succeeded and the character exists.
                if ((id != snd_def.SND_ERROR) && (ccharacter != null)) {
                    ccharacter.SetSoundID(id);
                    ccharacter.SetExSoundID(btlMainInfo.BasicSndID);
                }
                int buf_info_size;
                // Motion info is read from the motinfo.bin entry inside the loaded pack and
                // registered only when that entry is found.
                FileBytePtr buf_info = file.GetPackFile(read_info.GetFileBytePtr(), "motinfo.bin", out buf_info_size);
                if (!buf_info.isNull) {
                    btlMotInfoMan.Set(unit_id, (BytePtr) buf_info, buf_info_size);
                }
                Vector3 src = new Vector3(0f, 0f, -100f);
                Vector3 angle = new Vector3(0f, btlMainInfo.field_angle, 0f);
                // When rethis mode is active, the character takes pfrm_on from rethis_frame[8] and
                // gets a Compliance2 component with no target that affects position, rotation and
                // scale.
                if ((btlMainInfo.rethis != DQ_RETHIS_MODE.NONE) && (cinfo != null)) {
                    cinfo.pfrm_on = btlMainInfo.rethis_frame[8];
                    if ((ccharacter != null) && (ccharacter.unityCharacter != null)) {
                        var comp2 = ccharacter.unityCharacter.gameObject.AddComponent<Compliance2>();
                        if (comp2 != null) {
                            comp2.target = null;
                            comp2.affectPosition = true;
                            comp2.affectRotation = true;
                            comp2.affectScale = true;
                            comp2.offsetPosition = Vector3.zero;
                            comp2.offsetRotation = Quaternion.identity;
                            comp2.thisDestroyIfCutReference = false;
                        }
                    }
                }
                Matrix4x4 mtx;
                mg_calc.mgRotMatrixY(out mtx, btlMainInfo.field_angle);
                // The start point (0, 0, -100) is rotated by the field angle; with a field angle
                // of 0 it stays at (0, 0, -100). The monster faces along the field angle itself.
                mg_calc.mgApplyMatrixW1(out src, mtx, src);
                if (cinfo != null) {
                    cinfo.pos_info.base_pos = src;
                    cinfo.pos_info.baserot = angle.y;
                }
                if (ccharacter != null) {
                    ccharacter.SetPosition(src);
                    ccharacter.SetRotation(angle);
                    ccharacter.SetMotion("立ち", MTN.NO_INT);
                }
                // The info's unit id and monster data are switched to the new monster, so later
                // lookups through cinfo see the loaded unit.
                if (cinfo != null) {
                    cinfo.unit_id = unit_id;
                    cinfo.mons_dat = btlMonsterID.GetData(unit_id);
                }

                btlChrMan.CharaSyncObjSeqAll(scene);
                return 0;
            }
            break;
        }
        }
        return 2;
    }
    /// <summary>
    /// Step 0 deletes every monster in scene ids 128 to 143 and repeats until none remain. Steps 1
    /// and 2 read the CHR file of iprm[0] into stack_read and start a build from it. Step 3
    /// advances the build on each call until IsDone. Step 4 turns the actor into the new unit and
    /// places and fades it in.
    /// </summary>
    private static int
    BPS_MT_COMBINE_FUNC_INTERNAL_MYTEAM(
        dqCScene        scene,
        BTL_PLAY_SEQ    seq,
        ST_ARG          st_arg)
    {
        switch (seq.step) {
        case 0: {
            bool deleted_any = false;
            for (int i = 0; i < 16; ++i) {
                int scene_id = 128 + i;
                if (scene.GetCharacter(scene_id) == null) {
                    continue;
                }
                btl_ext_func.BattleDeleteMonster(scene, scene_id);
                deleted_any = true;
            }

            // Origin data and character sequences are tidied only after an actual deletion; as in
            // the normal path, step 1 is reached only on a call that deletes nothing.
            if (deleted_any) {
                btlBuildMonster.DeleteOriginAll();

                btlChrMan.CharaSyncObjSeqAll(scene);
                btl_ext_func.SetInfoBattleIdlingMotion(scene);
            }
            else {
                seq.step = 1;
            }
            break;
        }

        case 1: {
            int scene_id = seq.act_scene_id;
            int unit_id = st_arg.iprm[0];
            BTL_CHARA_INFO cinfo = btlChrMan.GetCharaInfoPtrScene(scene_id);
            MONSTER_DATA mons_dat = btlMonsterID.GetData(unit_id);
            if ((cinfo == null) || (mons_dat == null)) {
                return 1;
            }
            {
                btlMainInfo.stack_read.Clear();
                file.StartReadBG();

                FileBytePtr buf_info = (FileBytePtr) btlMainInfo.stack_read.GetAddress();
                if (!file.LoadFileBG(btl_file.GetCharacterDirFixPath(mons_dat.szCHRFileName), ref buf_info)) {
                    return 1;
                }

                seq.step = 2;
            }
            break;
        }

        case 2: {
            if (!dq_main.dqReadBGSync()) {
                btlBuildMonster.Build(scene, st_arg.iprm[0],
                    btlMainInfo.stack_read, false, false);
                seq.step = 3;
            }
            break;
        }

        case 3: {
            // The build runs in increments, one btlBuildMonster.Step per call, until IsDone
            // reports completion.
            btlBuildMonster.Step(scene, btlMainInfo.stack_read);
            if (btlBuildMonster.IsDone()) {
                seq.step = 4;
            }
            break;
        }

        case 4: {
            int unit_id = st_arg.iprm[0];
            int scene_id = seq.act_scene_id;
            ChangeChara(scene, scene_id, unit_id);
            BTL_CHARA_INFO cinfo = btlChrMan.GetCharaInfoPtrScene(scene_id);
            btlChrMan.CharaSyncObjSeqAll(scene);
            btl_ext_func.SetInfoBattleIdlingMotion(scene);
            CCharacter2 ccharacter = scene.GetCharacter(scene_id);
            // The new monster stands 100 units along Z, rotated by the field angle, and faces the
            // opposite way (field angle plus π, wrapped).
            Vector3 pos = new Vector3(0f, 0f, 100f);
            Vector3 angles = new Vector3(
                0f,
                mg_calc.mgAngleLimit(btlMainInfo.field_angle + rps.M_PI),
                0f
                );
            Matrix4x4 mtx;
            mg_calc.mgRotMatrixY(out mtx, btlMainInfo.field_angle);
            mg_calc.mgApplyMatrixW0(out pos, mtx, pos);
            if (cinfo != null) {
                cinfo.pos_info.base_pos = pos;
                cinfo.pos_info.baserot = angles.y;
            }
            if (ccharacter != null) {
                ccharacter.SetPosition(pos);
                ccharacter.SetRotation(angles);
            }
            scene.SetActive(SCNID.CHARA, scene_id);
            scene.SetStatus(SCNID.CHARA, scene_id, SCN_ST.LOAD | SCN_ST.ACTIVE | SCN_ST.ASSIGN);
            scene.SetType(SCNID.CHARA, scene_id, SCN_TYPE.MONSTER);

            if (ccharacter != null) {
                ccharacter.SetMotion("立ち", MTN.NO_INT);
                ccharacter.SetFadeFlag(true);
                ccharacter.SetDistClipFlag(false);
                // Fade steps are the reciprocal of a 20-frame duration after motion-speed
                // adjustment; if the adjusted value were 20, each step would be 0.05.
                ccharacter.SetFadeInStep(1.0f / GameDeltaFrame.MOTSPEED_ADJUSTRATE(20.0f));
                ccharacter.SetFadeOutStep(1.0f / GameDeltaFrame.MOTSPEED_ADJUSTRATE(20.0f));
                ccharacter.ResetAlphaFade();
            }
            // Group pose info is recomputed from the field and world transforms after the new
            // monster has been placed.
            btlChrMan.UpdateGroupPoseInfo(
                ref btlMainInfo.field_trans,
                ref btlMainInfo.world_trans);


            cinfo.unit_id = unit_id;
            cinfo.mons_dat = btlMonsterID.GetData(unit_id);
            btlChrMan.CharaSyncObjSeqAll(scene);
            return 0;
        }
        }
        return 2;
    }
    /// <summary>
    /// Drops the temporary object stack and empties the shared read buffer, so the next background
    /// load starts with empty space.
    /// </summary>
    public static int BPS_READBUFF_CLEAR_FUNC(
        dqCScene scene,
        BTL_PLAY_SEQ    ctrl_seq,
        ST_ARG            st_arg)
    {
        btlPlaySeq.ClearTmpObjStack(scene);
        btlMainInfo.stack_read.Clear();
        return 0;
    }
    /// <summary>
    /// 仲間呼び出し2－ロード
    /// </summary>
    public static int BPS_LOAD_FRIEND2_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        // Starts a separate BPS_LOAD_FRIEND2 sequence instead of loading here. Its cnt is the
        // target count, and iprm holds each target_unit_id narrowed to short. It returns 1 when
        // there is no command object or no free sequence.
        VIS_COMMAND_OBJ                        cmd_obj        = ctrl_seq.vis_com_obj;
        if (cmd_obj == null)
        {
            return(1);
        }

        BTL_PLAY_SEQ                           seq;
        if ((seq = btlPlaySeq.GetSeq()) == null)    return(1);
        seq.Init();
        seq.seq_id = BTL_PLAY_SEQ_ID.BPS_LOAD_FRIEND2;
        seq.cnt        = cmd_obj.target_idnum;
        for (int idx = 0; idx < cmd_obj.target_idnum; ++idx)
        {
            seq.iprm[idx] = (short)cmd_obj.target_info[idx].target_unit_id;
        }
        seq.step    = 0;
        return(0);
    }

    /// <summary>
    /// 仲間呼び出し2－ロード待ち
    /// </summary>
    public static int BPS_WAIT_LOAD_FRIEND2_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        // Returns 2 while the BPS_LOAD_FRIEND2 sequence started by BPS_LOAD_FRIEND2_FUNC is still
        // registered.
        if (btlPlaySeq.SearchSeq(BTL_PLAY_SEQ_ID.BPS_LOAD_FRIEND2) > 0)    return(2);
        return(0);
    }

    /// <summary>
    /// 仲間呼び出し２
    /// </summary>
    public static int BTL_CALL_FRIEND2_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        // Works like BTL_CALL_FRIEND_FUNC, and also enters each changed character into the
        // status-effect manager when that manager exists.
        VIS_COMMAND_OBJ                      cmd_obj        = ctrl_seq.vis_com_obj;
        BTL_ACTION_TARGETINFO[]    targetInfo    = cmd_obj.target_info;
        {
            int                    tgt_num    = cmd_obj.target_idnum;

            BTL_CHARA_INFO cinfo;
            int scene_id;
            int unit_id;

            for (int idx = 0; idx < tgt_num; ++idx)
            {
                scene_id = targetInfo[idx].target_scene_id;
                unit_id = targetInfo[idx].target_unit_id;

                cinfo = btlChrMan.GetCharaInfoPtrScene(scene_id);
                if (cinfo == null)
                    continue;

                ChangeChara(scene, scene_id, unit_id);
                btlPutMons.Add(scene, cinfo);

                if (dq_battle.StatusInfoEffectMan != null)
                {
                    dq_battle.StatusInfoEffectMan.EnterEffectInfo(scene_id);
                }
            }
            // メンバー化第２弾、ここまで
        }
        return(0);
    }

    /// <summary>
    /// BTL_CHANGE_PARAM_FUNC
    /// </summary>
    public static int BTL_CHANGE_PARAM_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        // Sets the actor's unit id from each target whose metamorphose_unit_id is not negative, so
        // the last such target wins. Monster data is replaced only when the new id has data. It
        // returns 1 on both paths.
        BTL_CHARA_INFO    cinfo;
        int        scene_id = ctrl_seq.act_scene_id;

        if ((cinfo = btlChrMan.GetCharaInfoPtrScene(scene_id)) == null)
            return (1);

        for (int i = 0 ; i < ctrl_seq.vis_com_obj.target_idnum; i++)
        {
            if (ctrl_seq.vis_com_obj.target_info[i].metamorphose_unit_id < 0)    continue;

            cinfo.unit_id = ctrl_seq.vis_com_obj.target_info[i].metamorphose_unit_id;
            MONSTER_DATA mons_dat = btlMonsterID.GetData(cinfo.unit_id);
            if (mons_dat != null)    cinfo.mons_dat = mons_dat;
        }
        return (1);
    }

    public static int BTL_RETHIS_DAMAGE_FUNC(
        dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        // Active only in rethis mode: it starts a BPS_RETHIS_DAMAGE sequence with cnt 35 and step
        // 0, and returns 1 on every path.
        if (btlMainInfo.rethis == DQ_RETHIS_MODE.NONE)    return 1;
        BTL_PLAY_SEQ seq;
        if ((seq = btlPlaySeq.GetSeq()) == null)    return(1);
        seq.Init();
        seq.seq_id = BTL_PLAY_SEQ_ID.BPS_RETHIS_DAMAGE;
        seq.cnt = 35;
        seq.step = 0;
        return 1;
    }

    /// <summary>強制退場‐敵</summary>
    public static int BPS_FREE_MONSTER_FUNC(dqCScene scene,
                    BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {

        // Calls BattleDeleteMonster on each of scene ids 128 to 143 without checking first whether
        // a character is present.
        for (int idx = 0; idx < 16; ++idx )
        {
            int scene_id = 128 + idx;
            btl_ext_func.BattleDeleteMonster(scene, scene_id);
        }

        btlBuildMonster.DeleteOriginAll();

        btlChrMan.CharaSyncObjSeqAll(scene);
        btl_ext_func.SetInfoBattleIdlingMotion( scene );

        return(0);
    }
    /// <summary>
	/// 指定フレーム表示
	/// BPS_SHOW_FRAME_FUNC
    /// 指定フレームの表示・非表示を行う。
	/// </summary>
    /// <param name="st_arg.sprm[0] : シーンID">スクリプト上では"MONS_0"等"</param>
    /// <param name="st_arg.sprm[1] : フレーム名">フレーム名で指定</param>
    /// <param name="st_arg.sprm[2] : 表示・非表示">ON or OFF　で指定</param>
	/// <returns>成功時は0、失敗時は1を返します</returns>
    public static int BPS_SHOW_FRAME_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        int scene_id = GetSceneID(st_arg.sprm[0], ctrl_seq);
        CCharacter2    cchara;

        cchara = scene.GetCharacter(scene_id);
        if(cchara == null)    return 1;

        mgCFrame frame = cchara.GetFrame();
        if (frame == null)
        {
            return 1;
        }
        frame = frame.SearchFrame(st_arg.sprm[1]);
        if(frame == null)    return 1;
       
        // Only the exact string "ON" shows the frame; any other value, including null, sets
        // DRAW_IGNORE.
        int attr  = (st_arg.sprm[2] == "ON") ? FRAME_DRAW_ATTR.DRAW_ACTIVE : FRAME_DRAW_ATTR.DRAW_IGNORE;
        frame.SetDrawAttr(attr);

        return 0;
    }

    /// <summary>
	/// マップ物の表示・非表示設定
	/// BPS_SHOW_MAP_OBJ_FUNC
	///この関数を設置したイベントが識別IDを持っている必要はありません。
	/// 本イベント中に設置した物しか表示・非表示を行う事が出来なくなります。
	///</summary>
    public static int BPS_SHOW_MAP_OBJ_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        // The show flag and the map-object name are required; sprm[2] names an optional piece.
        if (st_arg.sprm[0] == null)     return(1); //　表示非表示が指定されていない
        if (st_arg.sprm[1] == null)     return (1); //　マップ物の識別名が指定されていない

        CMapParts parts;
        parts = btl_ext_func.SearchBtlMapParts(scene, st_arg.sprm[1]);    //　マップ物を検索
        if (parts == null)    return (1); //　マップ物がステージ上にない

        // Only "ON" shows. When no piece with the sprm[2] name is found, the whole map object is
        // shown or hidden instead.
        bool show = (st_arg.sprm[0] == "ON");
        CMapPiece piece = parts.SearchPiece(st_arg.sprm[2]);
        if (piece == null)
            parts.Show(show);
        else
            piece.Show(show);

        return(0);
    }

    public static int BPS_DEAD_THROUGH_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        // dead_through becomes true only for the exact string "ON"; any other value clears it.
        btlPlaySeq.dead_through = (st_arg.sprm[0] == "ON");
        return(0);
    }

    public static int BPS_RESET_MOTION_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        int scene_id = GetSceneID(st_arg.sprm[0], ctrl_seq);
        CCharacter2 cchara = scene.GetCharacter(scene_id);

        // A missing character is ignored, and the step still returns 0.
        if(cchara != null) cchara.ResetMotion();

        return(0);
    }

    /// <summary>
    /// Turns blur on only for "ON", with strength fprm[0]. With no integer argument or iprm[0]
    /// equal to 0 the blur is temporary and skipped while the character has a stored blur, so a
    /// stored blur is not overridden. A nonzero iprm[0] stores the state in chr_blur and passes
    /// true as the last argument. Without character info the blur is applied directly.
    /// </summary>
    public static int BPS_CHARA_BLUR_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        int scene_id;
        bool blur_on = false;

        if(st_arg.sprm[0] == null)    return 1;    // Target指定なし
        if(st_arg.sprm[1] == null)     return 1;    // 動作指定なし

        scene_id = GetSceneID(st_arg.sprm[0], ctrl_seq);
        BTL_CHARA_INFO cinfo = btlChrMan.GetCharaInfoPtrScene(scene_id);

        if (st_arg.sprm[1] == "ON") blur_on = true;
        float blur_power = st_arg.fprm[0];
        if (cinfo != null)
        {
            if (st_arg.inum == 0 || st_arg.iprm[0] == 0)
            {
                if (!cinfo.chr_blur)
                    scene.SetCharaBlur(scene_id, blur_on, blur_power, false);
            }
            else
            {
                cinfo.chr_blur = blur_on;
                scene.SetCharaBlur(scene_id, blur_on, blur_power, true);
            }
        }
        else
            scene.SetCharaBlur(scene_id, blur_on, blur_power, false);

        return(0);
    }

    /// <summary>
    /// キャラクターのロードと構築
    /// </summary>
    public static int BPS_LOAD_CHARA_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
    {
        // Logs how much of the read buffer is used on every call, including the waiting calls.
        PlaySeqFuncLog(
            string.Format("BPS_LOAD_CHARA_FUNC() : read_buff used / size = {0} / {1} [kb]\n",
                btlMainInfo.stack_read.GetUsed(),
                btlMainInfo.stack_read.GetSize()),
            false);

        switch (ctrl_seq.step)
        {
        // Step 0 starts the background read, empties the buffer and queues the load of unit
        // iprm[0] into it. Step 1 returns 2 until ReadBGSync reports false, then builds the
        // monster and returns 0.
        case 0:
            file.StartReadBG();
            btlMainInfo.stack_read.Clear();
            btlBuildMonster.LoadBG(st_arg.iprm[0], btlMainInfo.stack_read);
            ctrl_seq.step = 1;
            break;
        case 1:
            if (!file.ReadBGSync())
            {
                btlBuildMonster.Build(scene, st_arg.iprm[0],
                    btlMainInfo.stack_read, false, false);
                return(0);
            }
            break;
        }
        return(2);
    }
}
