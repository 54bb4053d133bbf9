/*
 * Moves a party NPC after a target character. Step records the target's path into a ring buffer of
 * NPC_TRACE_INFO entries. It then steers the NPC toward the target at a speed that grows with
 * distance past NPC_TASK_RANGE, resolves collision and gravity, turns the NPC and picks a motion.
 * SetNPC and SetTraceStack must run before Step; without both characters, Step returns at once.
 * ResetTrace clears the buffer indices and the init flag, so the next Step only places the NPC and
 * returns, after which FinishInit lets later calls steer. Collision results are shared through
 * npcload.npcMoveInfo, and foot effects drive hanging_bridge entry 1.
 */
using UnityEngine;

public class NPC_TRACE_INFO : CppClass {	// NPCパーティ追跡情報
    public UnityEngine.Vector3	pos;
    public short status;
}

public class CNPCPartyTask : CppClass {
    public const float NPC_TASK_RANGE = 36.0f;    // プレイヤーの後ろの距離(40センチを１メートルと同じスケールで)
    public const float NPC_TASK_HEIGHT = 5.0f;    // 足の長さ/この長さで足場クリアの計算を行う
    /// <summary>
    /// When the placed point is farther than this from the NPC, Step uses the target's position
    /// instead.
    /// </summary>
    public const float NPC_TASK_ERR_RANGE    = 100.0f;  // 座標がずれたと想定する距離
    public const float NPC_TASK_WALK_SP  = 3.5f;    // デフォルト移動スピード

    protected CCharacter2 npc;    // 追従NPC
    protected CCharacter2 target;		// 追従対象
    protected short	status;  // パーティ追跡の状態
    /// <summary>
    /// Ring buffer of recorded target positions, with capacity info_num.
    /// </summary>
    protected NPC_TRACE_INFO[] trace_info;  // 座標スタック プレイヤーが移動した位置
    protected short info_num;	// スタック数
    protected short cnt_now;   // 現在のスタック数
    /// <summary>
    /// Index of the newest entry; it wraps back to 0 at info_num.
    /// </summary>
    protected short cnt_last;  // 最後に書き込んだ番地
    protected short last_trace_id; // 前にとった追跡キャラクタ
    /// <summary>
    /// 0 until the first Step after a reset has placed the NPC, then set to 1 by FinishInit.
    /// </summary>
    protected sbyte init_set; // 初期状態へのセット
    public NPC_TRACE_DEBUG_INFO debug_info;

    public CNPCPartyTask() {
        Initialize();
    }

    //
    // データのセット
    //
    public void SetNPC(CCharacter2 chr, CCharacter2 trg) {
        npc = chr;
        target = trg;
    }

    //
    //---------------------------------------------------
    //パーティＮＰＣの目的地を設定
    //
    //      NPCの基本目的地はスタックにストックされた
    //      プレイヤーの移動経路。
    //      スタックには自分のポジションも含まれ単純に
    //      クローンするのではないため現在，どのくらい
    //      プレイヤーに遅れており，どこの座標を使用して
    //      慣性移動すればいいかを判別する方法をここで把握
    //
    //      SetTraceStack で事前にスタックを確保してください
    //
    //---------------------------------------------------
    //
    public void Step(COL_SELECT colselect, UNITY_COL_FLAG colflag, float sp_rate = 3.5f, float stack_dist = 10.0f)
    {
        //
        //プレイヤーの基本位置を事前にストック
        //
        if (!npc || !target)
        {
            return;
        }
        UnityEngine.Vector3 cpos = npc.GetPosition();
        UnityEngine.Vector3 nvel = npc.GetVelo();
        UnityEngine.Vector3 tpos = target.GetPosition();
        UnityEngine.Vector3 t_cpos = target.GetPosition();
        UnityEngine.Vector3 tvel = target.GetVelo();
        // Needs a trace_info table from SetTraceStack with at least one entry, since cnt_last
        // indexes it directly.
        NPC_TRACE_INFO info = trace_info[cnt_last];
        float dist;
        if (info)
        {
            if (cnt_now < 1)
            {
                info.pos = tpos;
                cnt_now = 1;
                cnt_last = 0;
            }
            else
            {
                dist = mg_calc.mgDistVector(info.pos, tpos);
                // A new point counts only after the target moves more than stack_dist from the
                // last one, for example 12 units against the default 10.
                if (dist > stack_dist)
                {
                    cnt_last++;
                    if (cnt_last >= info_num)
                    {
                        cnt_last = 0;
                    }

                    if (cnt_now < info_num)
                    {
                        cnt_now++;
                    }
                    info.pos = tpos;
                }
            }
        }
        UnityEngine.Vector3 c_pos = cpos;
        UnityEngine.Vector3 i_pos = tpos;
        bool enable = false;
        int info_id = cnt_last;
        int dist_cnt = cnt_now;
        // enable starts false, so the body runs only while init_set is 0 and returns on its first
        // pass. After FinishInit, Step goes straight to steering toward the target's current
        // position.
        for (; enable || init_set == 0;)
        {
            info = trace_info[info_id];
            i_pos = info.pos;
            enable = false;
            if (enable || init_set == 0)
            {
                dist_cnt--;
                if ((dist_cnt <= 0) || init_set == 0)
                {
                    // Picks the oldest entry. With 8 slots full and the newest at 3, p_info_id is
                    // 1 and the index is 4. With one entry at slot 0, the index is 8, which wraps
                    // to 0.
                    int p_info_id = info_num - cnt_now + 1;
                    int info_id_s = cnt_last + p_info_id;
                    if (info_id_s >= info_num)
                    {
                        info_id_s -= info_num;
                    }
                    info = trace_info[info_id_s];
                    UnityEngine.Vector3 ipos = info.pos;
                    dist = mg_calc.mgDistVector(ipos, cpos);   // npc の座標と比較を行う
                    // A recorded point more than NPC_TASK_ERR_RANGE (100) from the NPC counts as
                    // stale and is replaced by the target's position.
                    if (dist > NPC_TASK_ERR_RANGE)
                    {
                        ipos = tpos;
                    }
                    npc.SetPosition(ipos);
                    npc.Step(1.0f);
                    FinishInit();
                    //スタックが足らないので終了
                    return;
                }
                info_id--;
                if (info_id < 0)
                {
                    info_id += info_num;
                }
            }
            else
            {
                tpos = info.pos;
                break;
            }
        }

        //慣性移動量（スピードをきめる）
        float sp = sp_rate;
        if (sp < 0.0f)
        {
            sp = NPC_TASK_WALK_SP;
        }

        //慣性の方向を計算
        debug_info.p1 = cpos;
        debug_info.p2 = tpos;
        UnityEngine.Vector3 velo;
        mg_calc.mgVu0SubVector(out velo, tpos, cpos); // 目標のベクトルを計算
        //プレイヤーとのスピードを計算
        float length = mg_calc.mgDistVector(cpos, t_cpos);
        //外周からの距離 external 0.0 - more-小さく near-* more-下限
        float ex_perf = length - NPC_TASK_RANGE;
        // Speed is 0 within NPC_TASK_RANGE (36) and ramps linearly beyond it. At 57.6 units, (57.6
        // - 36) / 43.2 * 3.5 gives 1.75, and from 79.2 units on it is capped at sp.
        if (ex_perf <= 0.0f)
        {
            ex_perf = 0.0f;
        }
        ex_perf /= 43.2f;
        ex_perf *= sp;
        if (ex_perf > sp)
        {
            ex_perf = sp;
        }
        // The direction is normalised and scaled by that speed, and the NPC's stored vertical
        // velocity is added so a fall carries on.
        mg_calc.mgVu0Normalize(out velo, velo);
        mg_calc.mgVu0ScaleVector(out velo, velo, ex_perf);
        velo.y += nvel.y;
        //方向を決める チェック方法を追加
        UnityEngine.Vector3 check_nvel;
        mg_calc.mgVu0AddVector(out check_nvel, t_cpos, tvel);
        float chk_sp = (npc.GetWidth() + target.GetWidth()) * 2;
        float ch_length = mg_calc.mgDistVector(check_nvel, cpos);
        // When the NPC is within twice the two widths of the target's predicted next position, it
        // is nudged one unit in x and z away from the target.
        if (ch_length < chk_sp)
        {
            UnityEngine.Vector3 vec;
            mg_calc.mgVu0SubVector(out vec, cpos, t_cpos);
            // If the NPC sits almost on the target, the push direction comes from the target's yaw
            // turned by pi.
            if (mg_calc.mgDistVector(vec) < 0.1f)
            {
                UnityEngine.Vector3 target_rot = target.GetRotation();
                vec = dq_ctrl.GetRotVector(mg_calc.mgAngleLimit(target_rot.y + 3.1415927f), 4.0f);
            }
            mg_calc.mgVu0Normalize(out vec, vec);
            cpos.x += vec.x;
            cpos.z += vec.z;
        }

        //衝突判定
        bool flag;
        MoveCheckInfo info_m = new MoveCheckInfo();
        info_m.width = 8.0f;
        info_m.check_width = 4.0f; // (仲間NPC用)
        UnityEngine.Vector3 postmp;
        flag = move.UnityMoveCheck(colselect, colflag, cpos, ref velo, out postmp, ref info_m,  COLATR_CHARA_PASS.CTRLCHRONLY);

        // 足場の有効無効
        npc.SetPosition(postmp);
        npcload.npcMoveInfo = info_m;
        if (info_m.foot == true)
        {
            nvel.y = 0.0f;

            //足場にエフェクトが設定されているならば揺れをセットする
            if (npc.CheckFootEffect() != -1)
            {
                // Only horizontal speed counts here, since y was just zeroed. Above 3, bridge
                // entry 1 swings with amplitude 0.5; otherwise it stops.
                if (mg_calc.mgDistVector(nvel) > 3.0f)
                {
                    hanging_bridge.g_hb_bridgeInfo[1].swing = true;
                    hanging_bridge.g_hb_bridgeInfo[1].swing_amp = 0.5f;
                }
                else
                {
                    hanging_bridge.g_hb_bridgeInfo[1].swing = false;
                }
            }
        }
        else
        {
            // In the air each call adds -3 to the stored vertical velocity, limited to -10.
            nvel.y -= 3.0f;
            if (nvel.y < -10.0f)
            {
                nvel.y = -10.0f;
            }
        }
        npc.SetVelo(nvel);

        //回転保管
        UnityEngine.Vector3 rot;
        rot = npc.GetRotation();
        // Faces tpos from the possibly nudged position, with atan2f(x, z) giving the yaw around y,
        // eased by mgAngleInterpolate rather than set outright.
        velo = tpos - cpos;
        float t_rot = Conversion.atan2f(velo.x, velo.z);
        float old_rot = rot.y;
        rot.y = mg_calc.mgAngleInterpolate(rot.y, t_rot, 6.0f, 1);
        npc.SetRotation(rot);

        //モーション操作
        if (ex_perf <= 0.2f)
        { // 退避速度
            // Near a standstill the NPC walks at step 0.4 while the yaw still differs by more than
            // pi/32 (about 5.6 degrees), and stands otherwise. Speeds above 2 run, and the rest
            // walk.
            if (mg_calc.mgAbs(mg_calc.mgAngleLimit(t_rot - old_rot)) > (Mathf.PI / 32.0f))
            {
                npc.SetMotion("歩き", MTN.PLAY);
                npc.SetStep(0.4f);
            }
            else
            {
                npc.SetMotion("立ち", MTN.PLAY);
            }
        }
        else if (ex_perf > 2.0f)
        { // 停車速度
            npc.SetMotion("走り", MTN.PLAY);
        }
        else
        { // 巡航速度
            npc.SetMotion("歩き", MTN.PLAY);
        }
    }


    //
    // 追跡情報テーブルを確保する
    //
    public void SetTraceStack(mgCStack stack = null, int num = 0)
    {
        // Capacity is zeroed first, so a failed allocation leaves an empty buffer. A new table
        // also restarts the indices.
        info_num = 0;
        trace_info = mg_memory.NEW_TABLE<NPC_TRACE_INFO>(null, num);
        if (trace_info == null)
        {
            return;
        }
        info_num = (short)num;
        cnt_now = 0;
        cnt_last = 0;
    }

    /// <summary>
    /// Recorded positions stay in memory but count as unused. init_set 0 makes the next Step place
    /// the NPC and return.
    /// </summary>
    public void ResetTrace()
    {
        cnt_now = 0;
        cnt_last = 0;
        init_set = 0;
    }

    public void FinishInit()
    {
        init_set = 1;
    }

    /// <summary>
    /// Drops both characters and the buffer, so SetNPC and SetTraceStack are needed again before
    /// Step.
    /// </summary>
    public void Initialize()
    {
        npc = null;
        target = null;
        trace_info = null;
        info_num = 0;
        ResetTrace();
    }

}
