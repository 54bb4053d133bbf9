/*
 * Drives the monsters placed on field maps through one shared static manager. LoadPlaceMonsterInfo
 * reads a map's placement data into a per-placement table and enables the manager;
 * LoadingPlaceMonster and StepPlaceMonster then load and move the characters each frame.
 * CheckPlaceMonsterBattle and EndPlaceMonsterBattle hand control to combat and take it back.
 * Movement is a small state machine: field_mons_action_step calls the handler in fld_mos_movefunc
 * indexed by fld_action_id, each handler advances fld_action_prog, and a positive return or a
 * distance-based override selects the next handler with progress reset to 0. Several entry points
 * return early while the manager is not enabled.
 */
using UnityEngine;

public static class place_mons
{
    /// <summary>
    /// マップ登録したモンスターのために必要なメモリサイズ
    /// </summary>
    public const int PLACE_MONS_MEM_BASE = 1024 + 640;
    /// <summary>
    /// 配置モンスター本体用のメモリサイズ
    /// </summary>
    public const int PLACE_MONS_MEM_CHARA = (2048);
    /// <summary>
    /// マップに配置するキャラクター数
    /// </summary>
    public const int FIELD_CHARA_NUM = 1;

	/// <summary>
	/// 大元
	/// </summary>
	private static CFieldCharaManager FieldCharaMan = new CFieldCharaManager();

    /// <summary>
    /// Save-data monster team; LoadPlaceMonsterInfo uses its stock check to flag placements whose
    /// first enemy is already held.
    /// </summary>
    static CMonsterTeamData get_monsteam()
    {
        return dq_main.SaveData.MonsterTeam;
    }

    /// <summary>
    /// 環境依存配置モンスターの初期化
    /// </summary>
    public static void InitPlaceMonster()
    {
        // This path makes no Enable call. InitA nulls p_src_place and m_Cchara, so IsLoaded is
        // false for every slot afterwards.
        FieldCharaMan.Initialize();
        // At boot (and a soft reset) no monster stands: a slot the last map's monster held is free again.
        for (int i = 0; i < FIELD_CHARA_NUM; ++i)
        {
            FieldCharaMan.field_chara_table[i].InitA();
        }
        place_mons_data.InitFieldPlaceMonster();
	}

    /// <summary>
    /// 環境依存配置モンスター情報の読み込み
    /// </summary>
    public static void LoadPlaceMonsterInfo(BytePtr read_buff, mgCStack[] stack, int tex_bk, int scene_id)
    {
        // Order matters: Setting passes the stacks, texture bank and scene id to the manager
        // before LoadFieldPlaceData is handed FieldCharaMan.base_stack. The placement count is
        // read only after the data has loaded.
        FieldCharaMan.Initialize();
        FieldCharaMan.Setting(stack, tex_bk, scene_id);

        place_mons_data.InitFieldPlaceMonster();
        place_mons_data.LoadFieldPlaceData((FileBytePtr)read_buff, FieldCharaMan.base_stack);

        FieldCharaMan.place_monsdata_num = place_mons_data.GetFieldPlacedMonsterNum();
        // One PLACEMONS_DATA per placement; entry i is filled from the placement at the same
        // index.
        FieldCharaMan.place_monsdata = mg_memory.NEW_TABLE<PLACEMONS_DATA>(null, FieldCharaMan.place_monsdata_num);
        for (int i=0; i<FieldCharaMan.place_monsdata_num; ++i)
        {
            PLACEMONS_DATA data = FieldCharaMan.place_monsdata[i];
            FIELD_PLACE_CHARAINFO p_info = place_mons_data.GetFieldPlaceChrArrayData(i);
            data.mos_id = p_info.mons_id;
            data.ptr_place_charainfo = p_info;
            data.place_id = 0;
            // A placement with several candidate positions starts at a random one. With pos_num 3
            // and rand() returning 17, place_id is 17 % 3 = 2; with pos_num 0 or 1 it stays 0.
            if (data.ptr_place_charainfo && 1 < data.ptr_place_charainfo.pos_num)
            {
                data.place_id = (sbyte)(Conversion.rand() % data.ptr_place_charainfo.pos_num);
            }
            data.loaded = 0;
            // loaded becomes 1 only when the team stock already holds the id in enemy_info[0]; the
            // other enemy entries are not checked here.
            if (get_monsteam().CheckStock(data.ptr_place_charainfo.enemy_info[0].id))
            {
                data.loaded = 1;
            }
            FieldCharaMan.place_monsdata[i] = data;
        }
        // Enable is the last step, so code that checks IsEnable sees the table only after every
        // entry is filled.
        FieldCharaMan.Enable();
    }


    /// <summary>
    /// 配置モンスターキャラをクリアする
    /// </summary>
    public static void ClearPlaceBuildMonster(dqCScene scene)
    {
        // Does nothing unless the manager is enabled; otherwise each of the FIELD_CHARA_NUM slots
        // is passed to DeleteFieldChara, whether it is loaded or not.
        if (!FieldCharaMan.IsEnable())
        {
            return;
        }
        for (int i = 0; i < FIELD_CHARA_NUM; ++i)
        {
            FIELD_CHARA c_src = FieldCharaMan.field_chara_table[i];
            Debug.Log("loot 1: " + c_src.mos_scene_id);
            Debug.Log("loot 1: " + i + "/" + FIELD_CHARA_NUM);
            FieldCharaMan.DeleteFieldChara(scene, c_src);
        }
    }

    /// <summary>
    /// 配置モンスターのロード中かを返す
    /// </summary>
    public static bool IsLoadPlaceMonster()
    {
        // Any nonzero value from IsFieldCharaLoading reports true.
        return FieldCharaMan.IsFieldCharaLoading() != 0 ? true : false;
    }



    public static void CancelLoadPlaceMonster()
    {
        FieldCharaMan.CancelFieldChara();
    }


    /// <summary>
    /// 配置モンスターの動き
    /// </summary>
    public static void StepPlaceMonster(dqCScene scene)
    {
        // A scene that tests false skips the whole movement step for that frame.
        if(!scene)
        {
            return;
        }
        FieldCharaMan.StepMove(scene);
    }


    /// <summary>
    /// フィールドに登場しているモンスターの動きを一時停止する
    /// </summary>
    /// <param name="flag"></param>
    public static void SeqPlaceMonsterOrder(bool flag)
    {
        // true resumes with Replay and false pauses with Pause, so the flag reads as "monsters may
        // move".
        if (flag)
        {
            FieldCharaMan.Replay();
        }
        else
        {
            FieldCharaMan.Pause();
        }
    }


    /// <summary>
    /// 配置モンスターのキャラのロードを行う
    /// </summary>
    public static void LoadingPlaceMonster(dqCScene scene, int map_no)
    {
        FieldCharaMan.StepLoad(scene, map_no);
    }

    /// <summary>
    /// 戦闘突入できるモンスターがいるか判定
    /// </summary>
    public static bool CheckPlaceMonsterBattle(dqCScene scene, out ENCOUNT_MONSTER_LIST mons_list)
    {
        // mons_list stays null whenever the manager is not enabled; otherwise CheckRunBattle
        // decides both the result and the list.
        mons_list = null;
        if (!FieldCharaMan.IsEnable())
        {
            return false;
        }
        bool result = FieldCharaMan.CheckRunBattle(scene, ref mons_list);
        return result;
    }


    /// <summary>
    /// 配置モンスターのインスタンスを返す
    /// </summary>
    public static CCharacter2 GetPlaceMonsterChara(int unique_id)
    {
        if (!FieldCharaMan.IsEnable())
        {
            return null;
        }
        for (int i = 0; i < FIELD_CHARA_NUM; ++i)
        {
            // Only slots that have both a placement and a character are searched. Each placement
            // is matched on its first three enemy_info ids, and the first matching slot wins.
            if (!FieldCharaMan.field_chara_table[i].IsLoaded())
            {
                continue;
            }
            FIELD_PLACE_CHARAINFO p_info = FieldCharaMan.field_chara_table[i].p_src_place;
            for (int j = 0; j < 3; ++j)
            {
                if (p_info.enemy_info[j].id == unique_id)
                {
                    return FieldCharaMan.field_chara_table[i].m_Cchara;
                }
            }
        }
        return null;
    }


	/// <summary>
	/// モンスターとの戦闘が終了した
	/// </summary>
	public static int EndPlaceMonsterBattle(dqCScene scene, int btl_result)
	{
		// Returns 0 when the manager is off or boot_event_info is unset. Otherwise it returns 1 if
		// the battle ended in escape and 0 for any other result, after removing the monster that
		// started the battle.
		if(!FieldCharaMan.IsEnable()){ return 0; }
		if( ! FieldCharaMan.boot_event_info){ return 0; }

		int result = 0;
		if(btl_result == (int)EvBtlData.BTL_ESCAPE)
		{
			result = 1;
		}
        Debug.Log("loot 2");
		// The encounter's field character is removed whatever the outcome. The boot references and
		// the ordered encounter are then cleared, so a later call with no new encounter stops at
		// the boot_event_info check.
		FieldCharaMan.DeleteFieldChara(scene, FieldCharaMan.boot_fieldChara);
		
		FieldCharaMan.boot_event_info = null;
		FieldCharaMan.boot_fieldChara = null;
		dq_battle.SetOrderEncount(-1, null);

		return result;
	}

    /// <summary>
    /// 特定のモンスターが違う場所に変化する
    /// </summary>
    public static void ChangeFieldMonsterPlace()
    {
        if (!FieldCharaMan.IsEnable())
        {
            return;
        }
        // Each placement with two or more candidate positions moves to a different index;
        // placements with pos_num 0 or 1 keep theirs.
        for (int i=0; i<FieldCharaMan.place_monsdata_num; ++i)
        {
            PLACEMONS_DATA p_monsdata = FieldCharaMan.place_monsdata[i];
            if (p_monsdata.ptr_place_charainfo == null)
            {
                continue;
            }
            FIELD_PLACE_CHARAINFO p_chara = p_monsdata.ptr_place_charainfo;
            // 0 / 1 でおきかわる
            if (p_chara.pos_num == 2)
            {
                // With two positions the index toggles, so 0 becomes 1 and 1 becomes 0.
                p_monsdata.place_id = (sbyte)(1 - p_monsdata.place_id);
            }
            else if(2<p_chara.pos_num)
            {
                // 入れ替わらないとおもしろくないので、1 or 2 変化
                p_monsdata.place_id += (sbyte)(1.0f + mg_calc.mgRnd() * 2.0f);
                // The step is 1 when the random value is below 0.5 and 2 from 0.5 to 1. With
                // pos_num of at least 3, one subtraction brings the sum back into range: with
                // pos_num 4, place_id 3 plus a step of 2 gives 5, which wraps to 1.
                if (p_chara.pos_num <= p_monsdata.place_id)
                {
                    p_monsdata.place_id -= (sbyte)(p_chara.pos_num);
                }
            }
        }
    }



    #region 行動フィールド生物
    /// <summary>
    /// Per-call context for one movement step: the scene, the field character being moved, its
    /// speeds, the controlled character's position used for steering and distance checks, and the
    /// collision settings and ground state that the handlers fill in.
    /// </summary>
    public class FLD_MOS_MOVE_INFO : CppClass
    {
        public MoveCheckInfo moveInfo = new MoveCheckInfo();
        public dqCScene m_scene;
        public FIELD_CHARA m_fldchara;
        public float _mv_spd;
        public float _top_spd;
        public CCharacter2 m_ctrl_chara;
        public Vector3 m_ctrl_pos;
        public COL_SELECT col_select;
        public UNITY_COL_FLAG col_flag;
    }
    /// <summary>
    /// A handler returns 0 to stay in its action, or a positive action id to switch to;
    /// field_mons_action_step applies that id with progress 0.
    /// </summary>
    public delegate int FLDMOS_FUNC_EXE(FLD_MOS_MOVE_INFO arg);
    /// <summary>
    /// Indexed by fld_action_id: 0 none, 1 stand, 2 random wander, 3 chase, 4 escape, 5 return.
    /// Handler returns and the step's overrides are indices into this table.
    /// </summary>
    public static FLDMOS_FUNC_EXE[] fld_mos_movefunc = {
                   _field_mons_none,
                   _field_mons_stand,
                   _field_mons_move_randam,
                   _field_mons_chase,
                   _field_mons_escape,
                   _field_mons_return };
    static int _field_mons_none(FLD_MOS_MOVE_INFO arg)
    {
        // Keeps the idle motion playing and never requests a change, so a monster in action 0
        // leaves it only when field_mons_action_step overrides the result.
        arg.m_fldchara.m_Cchara.SetMotion("立ち", MTN.PLAY);
        return 0;
    }


    /// <summary>
    /// プレイヤーの停止と移動を繰り返す
    /// </summary>
    /// <param name="arg"></param>
    static int _field_mons_stand(FLD_MOS_MOVE_INFO arg)
    {
        // Progress 2 slows the character down, and progress 10 waits, faces the player once found,
        // and finally hands off to wandering or restarts the cycle.
        CCharacter2 m_chara = arg.m_fldchara.m_Cchara;
        Vector3 vec = m_chara.GetVelo();
        Vector3 rot;
        Vector3 nrot = m_chara.GetRotation();
        Vector3 pos = m_chara.GetPosition();
        rot = nrot;
        switch (arg.m_fldchara.fld_action_prog)
        {
            case 0:
                vec = new Vector3(0, 0, 0);
                m_chara.SetVelo(vec);
                if (0.0f < mg_calc.mgDistVectorXZ(vec))
                {
                    m_chara.SetMotion("歩き", MTN.PLAY);
                    arg.m_fldchara.fld_action_prog = 2;
                }
                else
                {
                    m_chara.SetMotion("立ち", MTN.PLAY);
                    arg.m_fldchara.fld_action_prog = 10;
                    arg.m_fldchara.wait_frame = 180;
                }
                break;
            case 2:
                m_chara.SetMotion("歩き", MTN.PLAY);
                // Velocity halves each frame: an XZ speed of 2.0 becomes 1.0, then 0.5, then 0.25,
                // which is below 0.3 and ends the slowdown with a 300-frame wait.
                mg_calc.mgVu0ScaleVector(out vec, vec, 0.5f);
                if (mg_calc.mgDistVectorXZ(vec) < 0.3f)
                {
                    mg_calc.mgZeroVector(out vec);
                    arg.m_fldchara.fld_action_prog = 10;
                    arg.m_fldchara.wait_frame = 300;
                }
                // The downward component is fixed at -1.2 every frame, independent of the halved
                // horizontal speed.
                vec.y = -1.2f;
                m_chara.SetVelo(vec);
                break;
            case 10:
                // While FIND is set the monster turns toward m_ctrl_pos. atan2f(x, z) gives a
                // heading measured from +Z, and within 0.1 rad the heading snaps to the target, so
                // rot and nrot can become equal and the turning stops.
                if ((arg.m_fldchara.think_bit & FIELD_CHARA.THINK_BIT_PLAYER_FIND) != 0)
                {
                    Vector3 diff;
                    mg_calc.mgVu0SubVector(out diff, arg.m_ctrl_pos, pos);
                    mg_calc.mgVu0Normalize(out diff, diff);
                    float to_r = Conversion.atan2f(diff[0], diff[2]);
                    rot[1] = mg_calc.mgAngleInterpolate(nrot[1], to_r, 10, 1);
                    if (mg_calc.mgAbs(rot[1] - to_r) < 0.1f)
                    {
                        rot[1] = to_r;
                    }
                    m_chara.SetRotation(rot);
                }
                // Walk plays only on frames where the heading changed, so a monster turning in
                // place animates and one that has settled stands.
                if (rot[1] != nrot[1])
                {
                    m_chara.SetMotion("歩き", MTN.PLAY);
                }
                else
                {
                    m_chara.SetMotion("立ち", MTN.PLAY);
                }
                // When the wait reaches 0 it is refilled with 360. The random, chase and escape
                // move types then switch to random wandering (return 2) and reach actions 3 or 4
                // only through the step's distance check; other types restart at progress 0.
                if (0 < arg.m_fldchara.wait_frame)
                {
                    --arg.m_fldchara.wait_frame;
                }
                else
                {
                    arg.m_fldchara.wait_frame = 360;
                    if (arg.m_fldchara.p_src_place.move_type == (sbyte)PMONS_MOVE_TYPE.MOVE_RANDAM)
                    {
                        return 2;
                    }
                    else if (arg.m_fldchara.p_src_place.move_type == (sbyte)PMONS_MOVE_TYPE.MOVE_CHACE)
                    {
                        return 2;
                    }
                    else if (arg.m_fldchara.p_src_place.move_type == (sbyte)PMONS_MOVE_TYPE.MOVE_ESCAPE)
                    {
                        return 2;
                    }
                    arg.m_fldchara.fld_action_prog = 0;
                }
                break;
        }
        return 0;
    }

    /// <summary>
    /// 移動系共通部分の計算
    /// </summary>
    static void _common_fieldmons_move(FLD_MOS_MOVE_INFO arg, Vector3 nvec, Vector3 nrot)
    {
        Vector3 pos = arg.m_fldchara.m_Cchara.GetPosition();
        Vector3 rot = arg.m_fldchara.m_Cchara.GetRotation();

        Vector3 diff;
        mg_calc.mgVu0SubVector(out diff, arg.m_fldchara.trg_pos, pos);
        float new_dir = Conversion.atan2f(diff[0], diff[2]);
        // 0.3秒で振り向く
        new_dir = mg_calc.mgAngleLimit(new_dir - rot[1]);
        new_dir /= 6;
        nrot[1] = mg_calc.mgAngleLimit(rot[1] + new_dir);
        nvec[0] = Conversion.sinf(nrot[1]) * arg._mv_spd;
        nvec[1] = -2.0f;
        nvec[2] = Conversion.cosf(nrot[1]) * arg._mv_spd;
    }
    static int mov_cnt_r = 0;
    static int esc_act_r = 0;
    static int _field_mons_move_randam(FLD_MOS_MOVE_INFO arg)
    {
        // Wanders along a random unit direction kept in trg_pos, which holds a direction rather
        // than a position from progress 50 on. Progress 50 rolls the direction and a 90-frame
        // budget; progress 200 steers and moves each frame, and when the budget runs out control
        // returns to 50.
        CCharacter2 m_chara = arg.m_fldchara.m_Cchara;
        Vector3 trg;
        Vector3 vec = Vector3.zero;
        Vector3 nvec = Vector3.zero;

        Vector3 base_pos;
        Vector3 n_pos;
        Vector3 pos;
        Vector3 nrot;
        float o_dir;

        // 初期拠点
        arg.m_fldchara.GetPlacedBasePos(out base_pos);
        // 予想位置
        n_pos = m_chara.GetPosition();
        // カレント
        nrot = m_chara.GetRotation();
        // 位置
        pos = n_pos;
        // 速度
        nvec = m_chara.GetVelo();
        // Any positive speed gets 0.5 added, so _mv_spd 2.0 moves 2.5 units per step along the
        // heading, while 0 stays 0.
        float spd = arg._mv_spd * 1.0f;
        if (arg._mv_spd > 0.0f)
        {
            spd += 0.5f;
        }
        switch (arg.m_fldchara.fld_action_prog)
        {
            case 0:
                // 目的地を再抽選
                arg.m_fldchara.trg_pos = n_pos;
                arg.m_fldchara.fld_action_prog = 50;
                break;
            case 50:
                // x and z start as rnd * 2 - 1 and may have their sign flipped; normalizing then
                // turns them into a unit XZ direction.
                arg.m_fldchara.trg_pos.x = (mg_calc.mgRnd() * 2.0f) - 1.0f;
                arg.m_fldchara.trg_pos.y = 0.0f;
                arg.m_fldchara.trg_pos.z = (mg_calc.mgRnd() * 2.0f) - 1.0f;
                if (mg_calc.mgRnd() < 0.5f)
                {
                    arg.m_fldchara.trg_pos.x *= -1;
                }
                if (mg_calc.mgRnd() < 0.5f)
                {
                    arg.m_fldchara.trg_pos.z *= -1;
                }
                arg.m_fldchara.trg_pos = arg.m_fldchara.trg_pos.normalized;

                arg.m_fldchara.fld_action_prog = 200;

                // 逃げ回る人を作ろう、左右で分ける
                if (mg_calc.mgRnd() > 0.5f)
                {
                    esc_act_r = 0;
                }
                else
                {
                    esc_act_r = 1;
                }
                mov_cnt_r = 90;
                break;
            case 200:
                // 方向を決める
                trg = arg.m_fldchara.trg_pos;
                // 方向計算
                o_dir = Conversion.atan2f(trg.x, trg.z);
                // The heading eases toward the target direction, and trg is then rebuilt as a unit
                // vector along the eased heading, so movement follows the current facing rather
                // than the target directly.
                nrot.y = mg_calc.mgAngleInterpolate(nrot.y, o_dir, 16.0f, 1);
                trg = dq_ctrl.GetRotVector(nrot.y, 1.0f);
                
                // 投影計算
                trg *= spd;
                // The vertical component accumulates: each frame takes 0.5 off the stored velocity
                // y, so a falling monster goes -0.5, -1.0, -1.5 until a grounded move resets it to
                // 0.
                trg.y = nvec.y - 0.5f;
                vec.y = trg.y;

                arg.col_select = COL_SELECT.CHARA;
                arg.col_flag = UNITY_COL_FLAG.Map | UNITY_COL_FLAG.Tree | UNITY_COL_FLAG.Treasure;
                // Both ends of the obstacle probe are raised to the same height, 40 above the
                // point 40 units ahead on the heading, so the ray runs level from above the
                // monster toward that point.
                Vector3 v0 = n_pos;
                Vector3 v1 = dq_ctrl.GetRotVector(nrot.y, 40.0f);
                mg_calc.mgAddVector(out v1, v1, n_pos);
                v1.y += 40.0f;
                v0.y = v1.y;
                RaycastHit info;
                // On a hit the monster does not move this frame. Its target direction turns 30
                // degrees to the chosen side, and the budget grows by 10, a net gain of 9 after
                // the decrement below, so a monster facing a wall keeps turning instead of ending
                // the leg.
                if (move.UnityCheckHit(arg.col_select, arg.col_flag, v0, v1, out info, false, COLATR_CHARA_PASS.CTRLCHRONLY, false))
                {
                    if (esc_act_r != 0)
                    {
                        o_dir = mg_calc.mgAngleLimit(nrot.y - (Mathf.PI / 6));
                    }
                    else
                    {
                        o_dir = mg_calc.mgAngleLimit(nrot.y + (Mathf.PI / 6));
                    }
                    arg.m_fldchara.trg_pos = dq_ctrl.GetRotVector(o_dir, 1.0f);
                    mov_cnt_r += 10;
                }
                else
                {
                    // With no obstacle the move goes through UnityMoveCheck, which writes the
                    // collided position into n_pos and updates moveInfo; a grounded monster then
                    // clears its vertical speed.
                    arg.moveInfo.ground_gap = 60.0f;
                    move.UnityMoveCheck(arg.col_select, arg.col_flag, n_pos, ref trg, out n_pos, ref arg.moveInfo, COLATR_CHARA_PASS.CTRLCHRONLY, false, false);
                    if (arg.moveInfo.foot)
                    {
                        vec.y = 0.0f;
                    }
                }
                --mov_cnt_r;
                if(mov_cnt_r <= 0)
                {
                    arg.m_fldchara.fld_action_prog = 50;
                }
                // Motion is chosen from the distance actually covered this frame: 1.9 or less
                // walks and more runs. A blocked frame covers 0, so it walks.
                float d = mg_calc.mgDistVector(pos, n_pos);
                if (d <= 1.9f)
                {
                    m_chara.SetMotion("歩き", MTN.PLAY);
                }
                else
                {
                    m_chara.SetMotion("走り", MTN.PLAY);
                }
                // Only the vertical velocity is stored; horizontal movement is applied directly
                // through the position.
                m_chara.SetPosition(n_pos);
                m_chara.SetRotation(nrot);
                m_chara.SetVelo(vec);
                break;
        }
        // This check runs for every progress value. At 600 or more from m_ctrl_pos the monster
        // gives up: FIND and ACTION are cleared, AVOID is set for 90 frames, and return 1 switches
        // it to standing.
        if (600.0f <= mg_calc.mgDistVector(n_pos, arg.m_ctrl_pos))
        {
            arg.m_fldchara.think_bit &= ~(FIELD_CHARA.THINK_BIT_PLAYER_FIND | FIELD_CHARA.THINK_BIT_PLAYER_ACTION);
            arg.m_fldchara.think_bit |= FIELD_CHARA.THINK_BIT_PLAYER_AVOID;
            arg.m_fldchara.avoid_frm = 90;
            return 1;
        }
        return 0;
    }
    static int mov_cnt_c = 0;
    static int esc_act_c = 0;
    static int _field_mons_chase(FLD_MOS_MOVE_INFO arg)
    {
        // Uses the same steering and collision scheme as the random handler, but progress 50 aims
        // the unit direction at m_ctrl_pos as it is at that moment, holds that direction for 30
        // frames, then aims again.
        CCharacter2 m_chara = arg.m_fldchara.m_Cchara;
        Vector3 trg;
        Vector3 vec = Vector3.zero;
        Vector3 nvec = Vector3.zero;

        Vector3 base_pos;
        Vector3 n_pos;
        Vector3 pos;
        Vector3 nrot;
        float o_dir = 0.0f;

        // 初期拠点
        arg.m_fldchara.GetPlacedBasePos(out base_pos);
        // 予想位置
        n_pos = m_chara.GetPosition();
        // カレント
        nrot = m_chara.GetRotation();
        // 位置
        pos = n_pos;
        // 速度
        nvec = m_chara.GetVelo();
        float spd = arg._mv_spd * 1.0f;
        if (arg._mv_spd > 0.0f)
        {
            spd += 0.5f;
        }
        switch (arg.m_fldchara.fld_action_prog)
        {
            case 0:
                // 目的地を再抽選
                arg.m_fldchara.trg_pos = n_pos;
                arg.m_fldchara.fld_action_prog = 50;
                break;
            case 50:
                // 目的地はプレイヤー
                arg.m_fldchara.trg_pos = arg.m_ctrl_pos - n_pos;
                arg.m_fldchara.trg_pos = arg.m_fldchara.trg_pos.normalized;

                // 突進行動は30フレ程度
                // がまんができなかった人を作ろう
                mov_cnt_c = 30;
                if (mg_calc.mgRnd() > 0.5f)
                {
                    esc_act_c = 0;
                }
                else
                {
                    esc_act_c = 1;
                }

                arg.m_fldchara.fld_action_prog = 200;
                break;
            case 200:
                // 方向を決める
                trg = arg.m_fldchara.trg_pos;
                // 方向計算
                o_dir = Conversion.atan2f(trg.x, trg.z);
                // Here the heading follows the target with factor 3.0; the random handler uses
                // 16.0.
                nrot.y = mg_calc.mgAngleInterpolate(nrot.y, o_dir, 3.0f, 1);
                trg = dq_ctrl.GetRotVector(nrot.y, 1.0f);

                // 投影計算
                trg *= spd;
                trg.y = nvec.y - 0.5f;
                vec.y = trg.y;

                arg.col_select = COL_SELECT.CHARA;
                arg.col_flag = UNITY_COL_FLAG.Map | UNITY_COL_FLAG.Tree | UNITY_COL_FLAG.Treasure;
                Vector3 v0 = n_pos;
                Vector3 v1 = dq_ctrl.GetRotVector(nrot.y, 40.0f);
                mg_calc.mgAddVector(out v1, v1, n_pos);
                v1.y += 40.0f;
                v0.y = v1.y;
                RaycastHit info;
                // Unlike the random handler, a hit also turns the heading at once, by
                // interpolation with factor 24, and leaves the 30-frame budget unchanged, so the
                // monster still aims at the player again on schedule while blocked.
                if (move.UnityCheckHit(arg.col_select, arg.col_flag, v0, v1, out info, false, COLATR_CHARA_PASS.CTRLCHRONLY, false))
                {
                    if (esc_act_c != 0)
                    {
                        o_dir = mg_calc.mgAngleLimit(nrot.y - (Mathf.PI / 6));
                    }
                    else
                    {
                        o_dir = mg_calc.mgAngleLimit(nrot.y + (Mathf.PI / 6));
                    }
                    arg.m_fldchara.trg_pos = dq_ctrl.GetRotVector(o_dir, 1.0f);
                    nrot.y = mg_calc.mgAngleInterpolate(nrot.y, o_dir, 24, 1);
                }
                else
                {
                    arg.moveInfo.ground_gap = 60.0f;
                    move.UnityMoveCheck(arg.col_select, arg.col_flag, n_pos, ref trg, out n_pos, ref arg.moveInfo, COLATR_CHARA_PASS.CTRLCHRONLY, false, false);
                    if (arg.moveInfo.foot)
                    {
                        vec.y = 0.0f;
                    }
                }
                --mov_cnt_c;
                if (mov_cnt_c <= 0)
                {
                    arg.m_fldchara.fld_action_prog = 50;
                }
                float d = mg_calc.mgDistVector(pos, n_pos);
                if (d <= 1.9f)
                {
                    m_chara.SetMotion("歩き", MTN.PLAY);
                }
                else
                {
                    m_chara.SetMotion("走り", MTN.PLAY);
                }
                m_chara.SetPosition(n_pos);
                m_chara.SetRotation(nrot);
                m_chara.SetVelo(vec);

                break;
        }
        if (600.0f <= mg_calc.mgDistVector(n_pos, arg.m_ctrl_pos))
        {
            arg.m_fldchara.think_bit &= ~(FIELD_CHARA.THINK_BIT_PLAYER_FIND | FIELD_CHARA.THINK_BIT_PLAYER_ACTION);
            arg.m_fldchara.think_bit |= FIELD_CHARA.THINK_BIT_PLAYER_AVOID;
            arg.m_fldchara.avoid_frm = 90;
            return 1;
        }
        return 0;
    }
    static int mov_cnt_e = 0;
    static int esc_act_e = 0;
    static int _field_mons_escape(FLD_MOS_MOVE_INFO arg)
    {
        // Runs directly away from m_ctrl_pos. Progress 100 sets the unit direction n_pos -
        // m_ctrl_pos and a 30-frame budget; progress 200 moves along it and goes back to 100 to
        // aim again when the budget runs out.
        CCharacter2 m_chara = arg.m_fldchara.m_Cchara;
        Vector3 trg;
        Vector3 vec = Vector3.zero;
        Vector3 nvec = Vector3.zero;

        Vector3 base_pos;
        Vector3 n_pos;
        Vector3 pos;
        Vector3 nrot;
        float o_dir;

        // 初期拠点
        arg.m_fldchara.GetPlacedBasePos(out base_pos);
        // 予想位置
        n_pos = m_chara.GetPosition();
        // カレント
        nrot = m_chara.GetRotation();
        // 位置
        pos = n_pos;
        // 速度
        nvec = m_chara.GetVelo();
        float spd = arg._mv_spd * 1.0f;
        if (arg._mv_spd > 0.0f)
        {
            spd += 0.5f;
        }
        switch (arg.m_fldchara.fld_action_prog)
        {
            case 0:
                // 目的地を再抽選
                arg.m_fldchara.trg_pos = n_pos;
                arg.m_fldchara.fld_action_prog = 100;
                esc_act_e = 0;
                break;
            case 100:
                arg.m_fldchara.trg_pos = n_pos - arg.m_ctrl_pos;
                arg.m_fldchara.trg_pos = arg.m_fldchara.trg_pos.normalized;

                mov_cnt_e = 30;
                if (mg_calc.mgRnd() > 0.5f)
                {
                    esc_act_e = 0;
                }
                else
                {
                    esc_act_e = 1;
                }
                arg.m_fldchara.fld_action_prog = 200;
                break;
            case 200:
                // 方向を決める
                trg = arg.m_fldchara.trg_pos;
                // 方向計算
                o_dir = Conversion.atan2f(trg.x, trg.z);
                nrot.y = mg_calc.mgAngleInterpolate(nrot.y, o_dir, 3.0f, 1);
                trg = dq_ctrl.GetRotVector(nrot.y, 1.0f);

                // 投影計算
                trg *= spd;
                trg.y = nvec.y - 0.5f;
                vec.y = trg.y;

                arg.col_select = COL_SELECT.CHARA;
                arg.col_flag = UNITY_COL_FLAG.Map | UNITY_COL_FLAG.Tree | UNITY_COL_FLAG.Treasure;
                Vector3 v0 = n_pos;
                Vector3 v1 = dq_ctrl.GetRotVector(nrot.y, 40.0f);
                mg_calc.mgAddVector(out v1, v1, n_pos);
                v1.y += 40.0f;
                v0.y = v1.y;
                RaycastHit info;
                // A hit turns both the target direction and the heading 30 degrees aside and
                // extends the budget by 10, so a cornered monster keeps turning away from the
                // obstacle before it aims away from the player again.
                if (move.UnityCheckHit(arg.col_select, arg.col_flag, v0, v1, out info, false, COLATR_CHARA_PASS.CTRLCHRONLY, false))
                {
                    if (esc_act_e != 0)
                    {
                        o_dir = mg_calc.mgAngleLimit(nrot.y - (Mathf.PI / 6));
                    }
                    else
                    {
                        o_dir = mg_calc.mgAngleLimit(nrot.y + (Mathf.PI / 6));
                    }
                    arg.m_fldchara.trg_pos = dq_ctrl.GetRotVector(o_dir, 1.0f);
                    nrot.y = mg_calc.mgAngleInterpolate(nrot.y, o_dir, 16, 1);
                    mov_cnt_e += 10;
                }
                else
                {
                    arg.moveInfo.ground_gap = 60.0f;
                    move.UnityMoveCheck(arg.col_select, arg.col_flag, n_pos, ref trg, out n_pos, ref arg.moveInfo, COLATR_CHARA_PASS.CTRLCHRONLY, false, false);
                    if (arg.moveInfo.foot)
                    {
                        vec.y = 0.0f;
                    }
                }
                --mov_cnt_e;
                if (mov_cnt_e <= 0)
                {
                    arg.m_fldchara.fld_action_prog = 100;
                }
                float d = mg_calc.mgDistVector(pos, n_pos);
                if (d <= 1.9f)
                {
                    m_chara.SetMotion("歩き", MTN.PLAY);
                }
                else
                {
                    m_chara.SetMotion("走り", MTN.PLAY);
                }
                m_chara.SetPosition(n_pos);
                m_chara.SetRotation(nrot);
                m_chara.SetVelo(vec);
                break;
        }
        if (600.0f <= mg_calc.mgDistVector(n_pos, arg.m_ctrl_pos))
        {
            arg.m_fldchara.think_bit &= ~(FIELD_CHARA.THINK_BIT_PLAYER_FIND | FIELD_CHARA.THINK_BIT_PLAYER_ACTION);
            arg.m_fldchara.think_bit |= FIELD_CHARA.THINK_BIT_PLAYER_AVOID;
            arg.m_fldchara.avoid_frm = 90;
            return 1;
        }
        return 0;
    }

    static int _field_mons_return(FLD_MOS_MOVE_INFO arg)
    {
        // Heads back toward a random point near the placement's base position. The point is rolled
        // again after about 90 frames, and return 1 asks to switch to standing once the monster is
        // within 200 units of it.
        CCharacter2 m_chara = arg.m_fldchara.m_Cchara;
        Vector3 diff;
        float t_dir;

        Vector3 n_pos = m_chara.GetPosition();
        Vector3 n_rot = m_chara.GetRotation();
        Vector3 n_velo = m_chara.GetVelo();
        Vector3 pos = n_pos;
        Vector3 vec = n_velo;
        Vector3 rot = n_rot;
        Vector3 velo = Vector3.zero;
        switch (arg.m_fldchara.fld_action_prog)
        {
            case 0:
                Vector3 base_pos;
                Vector3 n_base;
                // 目的地を再抽選
                arg.m_fldchara.GetPlacedBasePos(out base_pos);
                n_base = base_pos;
                // Each horizontal offset is (1 - r) * 20 * 10: r = 0.25 gives 150 units on that
                // axis. The target also sits 10 above the base.
                n_base.x += ((1.0f - mg_calc.mgRnd()) * 20) * 10;
                n_base.y += 10.0f;
                n_base.z += ((1.0f - mg_calc.mgRnd()) * 20) * 10;
                arg.m_fldchara.trg_pos = n_base;
                arg.m_fldchara.think_info[0] = 0;
                arg.m_fldchara.fld_action_prog = 10;
                break;
            case 10:
                // 差分
                mg_calc.mgSubVector(out diff, arg.m_fldchara.trg_pos, n_pos);
                // 単位ベクトル
                mg_calc.mgVu0Normalize(out velo, diff);
                // 加速
                mg_calc.mgVu0ScaleVector(out velo, velo, arg._mv_spd);
                // 方向計算
                t_dir = Conversion.atan2f(velo.x, velo.z);
                rot.y = mg_calc.mgAngleInterpolate(n_rot.y, t_dir, 8.0f, 1);
                // actual velocity
                mg_calc.mgVu0AddVector(out vec, n_velo, velo);
                // The vertical component is forced to -1.2 before the cap, so it counts toward the
                // length compared with _top_spd.
                vec.y = -1.2f;
                float vec_size = mg_calc.mgDistVector(vec);
                if (arg._top_spd < vec_size)
                {
                    mg_calc.mgNormalizeVector(out vec, vec, arg._top_spd);
                }

                // 壁判定
                arg.col_select = COL_SELECT.CHARA;
                arg.col_flag = UNITY_COL_FLAG.Map | UNITY_COL_FLAG.Tree | UNITY_COL_FLAG.Treasure;
                move.UnityMoveCheck(arg.col_select, arg.col_flag, n_pos, ref vec, out pos, ref arg.moveInfo, COLATR_CHARA_PASS.CTRLCHRONLY, false, false);
                // Vertical speed is cleared only when the monster is grounded and not rising.
                if (arg.moveInfo.foot && vec.y <= 0.0f)
                {
                    vec.y = 0.0f;
                }
                // Walks below speed 2.0 and runs otherwise; the speed is the post-collision
                // velocity, including its vertical part.
                if (mg_calc.mgDistVector(vec) < 2.0f)
                {
                    m_chara.SetMotion("歩き", MTN.PLAY);
                }
                else
                {
                    m_chara.SetMotion("走り", MTN.PLAY);
                }
                // think_info[0] counts frames since the target was rolled. On the 91st frame
                // progress returns to 0, and the next step rolls a new target.
                ++arg.m_fldchara.think_info[0];
                if (90 < arg.m_fldchara.think_info[0])
                {
                    arg.m_fldchara.fld_action_prog = 0;
                }
                // The 200-unit test uses full 3D distance to a target raised 10 above the base.
                // Returning here leaves this frame's position, rotation and velocity unapplied
                // before the switch to standing.
                if (mg_calc.mgDistVector(pos, arg.m_fldchara.trg_pos) < 200)
                {
                    return 1;
                }
                break;
        }
        // Progress 0 reaches here with pos, rot and vec unchanged, so rolling a target leaves the
        // character where it was.
        m_chara.SetPosition(pos);
        m_chara.SetRotation(rot);
        m_chara.SetVelo(vec);
        return 0;
    }

    /// <summary>
    /// 生物キャラステップ
    /// </summary>
    /// <param name="arg"></param>
    public static void field_mons_action_step(FLD_MOS_MOVE_INFO arg)
    {
        if(arg.m_fldchara.m_Cchara != null)
        {
            // The collision width is twice the character width with a floor of 10: width 3 gives
            // 10, and width 8 gives 16.
            arg.moveInfo.width = arg.m_fldchara.m_Cchara.GetWidth() * 2.0f;
            if (arg.moveInfo.width<10.0f)
            {
                arg.moveInfo.width = 10.0f;
            }
        }
        // 次の行動
        int result = fld_mos_movefunc[arg.m_fldchara.fld_action_id](arg);

        // The foot test runs after the handler has moved the character, and only when the
        // handler's collision did not already report ground. The resulting polygon selects the map
        // light applied to this monster's scene entry.
        Vector3 pos = arg.m_fldchara.m_Cchara.GetPosition();
        if (!arg.moveInfo.foot)
        {
            arg.moveInfo.foot = (0 != dq_move.GetCharaFootColPoly(arg.m_scene, pos, out arg.moveInfo.fpoly, COLATR_CHARA_PASS.CTRLCHR)) ? true : false;
        }
        if (arg.moveInfo.foot)
        {
            int lightno = dq_move.GetAttrLightNo(arg.moveInfo.fpoly);
            dq_draw.SetCharaMapColLight(arg.m_scene, arg.m_fldchara.mos_scene_id, lightno, true);
        }

        // Distance-based thinking can override the handler's result. It is suppressed while AVOID
        // counts down and while both FIND and ACTION are set.
        bool move_think = true;
        // 回避
        if ((arg.m_fldchara.think_bit & FIELD_CHARA.THINK_BIT_PLAYER_AVOID) != 0)
        {
            // AVOID blocks thinking for avoid_frm frames. A handler that gives up sets 90 and the
            // countdown starts in the same step, so its return of 1 is not overridden that frame.
            if (0 < arg.m_fldchara.avoid_frm)
            {
                --arg.m_fldchara.avoid_frm;
                move_think = false;
            }
            else
            {
                arg.m_fldchara.think_bit &= ~FIELD_CHARA.THINK_BIT_PLAYER_AVOID;
            }
        }
        // プレイヤーに近づかれた感じの行動
        if ((arg.m_fldchara.think_bit & FIELD_CHARA.THINK_BIT_PLAYER_FIND) != 0)
        {
            // FIND plus ACTION means a chase or escape is already under way. Distance thinking
            // stays off until a handler clears both bits at 600 units.
            if ((arg.m_fldchara.think_bit & FIELD_CHARA.THINK_BIT_PLAYER_ACTION) != 0)
            {
                move_think = false;
            }
        }
        if(move_think)
        {
            // to_dmin is the 3D distance to m_ctrl_pos. At 350, a chase type gets FIND, ACTION and
            // action 3, while an escape type only gets FIND; at 250 the escape type switches to
            // action 4. Stop and random types never react.
            float to_dmin = (mg_calc.mgDistVector(arg.m_ctrl_pos, pos));
            switch (arg.m_fldchara.p_src_place.move_type)
            {
                case (sbyte)PMONS_MOVE_TYPE.MOVE_STOP:
                    break;
                case (sbyte)PMONS_MOVE_TYPE.MOVE_RANDAM:
                    break;
                case (sbyte)PMONS_MOVE_TYPE.MOVE_CHACE:
                    if (to_dmin < 600.0f)
                    {
                        arg.m_fldchara.think_bit |= FIELD_CHARA.THINK_BIT_PLAYER_FIND;
                    }
                    if (to_dmin < 400.0f)
                    {
                        result = 3;
                        arg.m_fldchara.think_bit |= FIELD_CHARA.THINK_BIT_PLAYER_ACTION;
                    }
                    break;
                case (sbyte)PMONS_MOVE_TYPE.MOVE_ESCAPE:
                    if (to_dmin < 600.0f)
                    {
                        arg.m_fldchara.think_bit |= FIELD_CHARA.THINK_BIT_PLAYER_FIND;
                    }
                    if (to_dmin < 300.0f)
                    {
                        result = 4;
                        arg.m_fldchara.think_bit |= FIELD_CHARA.THINK_BIT_PLAYER_ACTION;
                    }
                    break;
            }
        }
        Vector3 n_pos = arg.m_fldchara.m_Cchara.GetPosition();
        Vector3 base_pos;
        arg.m_fldchara.GetPlacedBasePos(out base_pos);
        // Fading depends on the player's XZ distance from the placement's base, not from the
        // monster. Beyond 2200 the monster fades even if it has followed the player.
        float d = mg_calc.mgDistVectorXZ(arg.m_ctrl_pos, base_pos);
        // 消していたことにして
        if (2200 < d)
        {
            arg.m_fldchara.FadeOut();
        }
        // Any positive result, from the handler or from thinking, replaces the action and restarts
        // it at progress 0. A result equal to the current action also restarts it.
        if (0 < result)
        {
            arg.m_fldchara.fld_action_id = (short)result;
            arg.m_fldchara.fld_action_prog = 0;
        }
    }
    #endregion
}
