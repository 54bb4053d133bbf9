/*
 * Battle formula helpers: script buffer holders for effects, weapons and armor, and the static
 * btl_calc with damage and probability math. Random parts go through the bcalcRand passed in, and
 * near-certain probabilities are settled without a roll. Damage is computed as a float, scaled by
 * the multiplier helpers, clamped by the limit helpers and rounded by bcalcDamageFtoI. Tame
 * (charge) rates come from the shared action table, and the magic-type helpers remap an element
 * one step along fixed chains.
 */
using System;

/// <summary>
/// Holds four compiled script buffers; Null clears them all to BytePtr.Null and also serves as the
/// constructor's initialisation.
/// </summary>
public class bactEffScriptCode
{
    public BytePtr judg_bin;    // EFF_JUDG_t
    public BytePtr success_bin;
    public BytePtr failed_bin;
    public BytePtr actor_eff_bin;
    public bactEffScriptCode()
    {
        Null();
    }
    public void Null()
    {
        judg_bin = BytePtr.Null;
        success_bin = BytePtr.Null;
        failed_bin = BytePtr.Null;
        actor_eff_bin = BytePtr.Null;
    }
}

/// <summary>
/// Same two-buffer shape as the armor holder; both start as BytePtr.Null.
/// </summary>
public class bactWeaponScriptCode
{
    public BytePtr modify_dmg_bin;      // WPOP_DMOD_t
    public BytePtr add_bin;
    public bactWeaponScriptCode()
    {
        Null();
    }
    public void Null()
    {
        modify_dmg_bin = BytePtr.Null;
        add_bin = BytePtr.Null;
    }
}

public class bactArmorScriptCode
{
    public BytePtr modify_dmg_bin;      // WPOP_DMOD_t
    public BytePtr add_bin;
    public bactArmorScriptCode()
    {
        Null();
    }
    public void Null()
    {
        modify_dmg_bin = BytePtr.Null;
        add_bin = BytePtr.Null;
    }
}

public static class btl_calc
{
#region //-- 計算関係 --//

    // 攻撃力定数
    public const float c_min_damage = 0;
    /// <summary>
    /// Upper clamp in bcalcLimitDamage0 and the default cap in bcalcLimitDamage.
    /// </summary>
    public const float c_max_damage = 9999;

    // 1サイコロの誤差
    public const float c_prb_error = 0.0001f;

    /// <summary>
    /// Chance passed to bcalcProbability by bcalcSHTensionCheck.
    /// </summary>
    public const float c_shtension_prob = 0.33f;


    /// <summary>
    /// Adds 0.5 then truncates, so 12.5 gives 13 and 12.4 gives 12.
    /// </summary>
    public static int bcalcDamageFtoI(float dmg) { return (int)(dmg + 0.5f); }

    public static float bcalcLimitProb(float prob)
    {
        // 確率限界値調整
        if (prob > 1.0f) return 1.0f;
        else if (prob < 0.0f) return 0.0f;
        else return prob;
    }

    /// <summary>
    /// Below 0.0001 gives false and above 0.9999 gives true without calling rnd; only values in
    /// between use a roll.
    /// </summary>
    public static bool bcalcProbability(bcalcRand rnd, float prob)
    {
        if (prob < c_prb_error) return false;
        else if (prob > 1.0f - c_prb_error) return true;

        return rnd.Prob(prob);
    }

    /// <summary>
    /// Same near-0 and near-1 shortcuts as bcalcProbability, but the roll goes through KaishinProb.
    /// </summary>
    public static bool bcalcKaishinProb(bcalcRand rnd, float prob)
    {
        if (prob < c_prb_error) return false;
        else if (prob > 1.0f - c_prb_error) return true;

        return rnd.KaishinProb(prob);
    }

    public static bool bcalcSHTensionCheck(bcalcRand rnd)
    {
        return bcalcProbability(rnd, c_shtension_prob);
    }

    public static float bcalcProbRange(bcalcRand rnd, float a, float b)
    {
        return rnd.Range(a, b);
    }

    /// <summary>
    /// Column count of aTamePower; bcalcActorTameRate clamps tame to 0..6.
    /// </summary>
    public const int max_tame_tblnum = 7;

    /// <summary>
    /// Example: attack 100, defense 40 gives (100-20)*0.5 = 40, above 100/16 = 6.25, so 40 plus up
    /// to ±2.5 plus up to ±1, about 36.5 to 43.5. Attack 20, defense 36 gives 1, at most 1.25, so a
    /// roll between 0 and 1.25.
    /// </summary>
    public static float bcalcBaseDamage(bcalcRand rnd, int attack, int defense)
    {
        float a = attack;
        float b = defense;

        float dmg = (a - b * 0.5f) * 0.5f;        // 基本的な攻撃力
        if (dmg <= 0)
        {
            dmg = rnd.Range(0, 1);
        }
        else if (dmg <= a / 16f)
        {
            dmg = rnd.Range(0, a / 16f);
        }
        else
        {
            dmg = dmg + rnd.Range(-dmg / 16f, dmg / 16f) + rnd.Range(-1f, 1f);
        }
        // The ±1 jitter in the last branch can take a small result below zero, so it is clamped
        // here.
        if (dmg < 0)
        {
            dmg = 0;
        }

        return dmg;
    }

    /// <summary>
    /// A player-side target rolls in the player range, a negative wisdom rolls in the monster
    /// range, and otherwise wisdom is interpolated linearly. Example: wisdom 50..150 mapped to
    /// 10..30 with wisdom 100 gives 10 + 20/100*50 = 20, then ±alpha.
    /// </summary>
    public static float bcalcSpellDamage(bcalcRand rnd, ACTION_DAMAGE dmg, bool t_is_playerside, int atk_wise_pts)
    {
        float min, max;
        float dam = 0;

        if (t_is_playerside)
        {   // ヒトの場合(ヒトVSモンスター/モンスターVSヒト)
            min = dmg.player_min;
            max = dmg.player_max;

            dam = rnd.Range(min, max);
        }
        else if (atk_wise_pts < 0)
        {   // 特殊な攻撃
            min = dmg.monster_min;
            max = dmg.monster_max;
            
            dam = rnd.Range(min, max);
        }
        else
        {
            float wmin = dmg.wisdom_min;
            float wmax = dmg.wisdom_max;
            min = dmg.monster_min;
            max = dmg.monster_max;
            float alpha = dmg.monster_alpha;

            float wise_pts = atk_wise_pts;

            // When wmin equals wmax these two tests catch every value, so the division below never
            // divides by zero.
            if (wise_pts <= wmin) { dam = min; }
            else if (wise_pts >= wmax) { dam = max; }
            else
            {
                dam = min + (max - min) / (wmax - wmin) * (wise_pts - wmin);
            }

            dam += rnd.Range(-alpha, alpha);       // 最終的なダメージ確定
        }

        // 特技のダメージ設定
        return dam;
    }

    /// <summary>
    /// Clamps to 0..9999.
    /// </summary>
    public static float bcalcLimitDamage0(float dmg)
    {
        // 最低のダメージは０
        if (dmg < 0) return 0;

        // 最大ダメージは設定値から
        else if (dmg > c_max_damage) return c_max_damage;

        return dmg;
    }

    /// <summary>
    /// When act_dmg converts to true, its per-side limit replaces 9999; a limit of 0 or less
    /// applies no action cap. The result still passes through bcalcLimitDamage0, so limit 500 turns
    /// 800 into 500, while limit 20000 lets 12000 through only to be cut to 9999.
    /// </summary>
    public static float bcalcLimitDamage(float dmg, ACTION_DAMAGE act_dmg, bool t_is_playerside)
    {
        float dmgMax = c_max_damage;

        if (act_dmg)
        {
            // 特技の攻撃力リミットがあったら、そこまでにする
            if (t_is_playerside)
            {
                dmgMax = act_dmg.player_limit;
            }
            else
            {
                dmgMax = act_dmg.monster_limit;
            }
        }
        if ((dmgMax > 0) && (dmg > dmgMax))
        {
            dmg = dmgMax;
        }

        return bcalcLimitDamage0(dmg);
    }

    public static float bcalcGetManusaMissProb()
    {
        return 0.625f;
    }

    public static float bcalcBaikirutoMulDamage()
    {
        return 2.0f;
    }

    public static float bcalcHankirutoMulDamage()
    {
		return 0.5f;
    }

    /// <summary>
    /// Row 0 is player side, row 1 monster side; rates under 1 are raised to 1, so charging never
    /// weakens an action.
    /// </summary>
    public static float bcalcActorTameRate(int tame, bool is_playerside)
    {
        var tbl = btl_act.bactGetActionTable();
        if (tame < 0) tame = 0;
        if (tame >= max_tame_tblnum) tame = max_tame_tblnum - 1;
        float[,] aTamePower = tbl.aTamePower;
        int sideNo;
        if (is_playerside)
        {
            sideNo = 0;
        }
        else
        {
            sideNo = 1;
        }
        float rate = aTamePower[sideNo, tame];
        if (rate < 1.0f) rate = 1.0f;

        return rate;
    }

    public static float bcalcActorTameAdd(int tame, int level)
    {
        // level/5 is integer division: level 12, tame 4 gives (1+2)*4 = 12.
        return (1 + level / 5) * tame;
    }

    public static float bcalcGetMetalDamage(bcalcRand rnd)
    {
        return rnd.Range(0, 1);
    }

    public static float bcalcGetKaishinProb()
    {
        return 0.015625f;       // 1/64
    }

    public static float bcalcGetKaishinDamage(bcalcRand rnd, int atk_pts)
    {
        return atk_pts * rnd.Range(0.95f, 1.05f);
    }

    public static float bcalcKaishinMulDamage()
    {
        return (float)(1.2);
    }

    public static float bcalcHubahaMulDamage()
    {
        return (float)(0.5);
    }

    public static float bcalcFBarrierMulDamage()
    {
        return (float)(0.5);
    }

    public static float bcalcIBarrierMulDamage()
    {
        return (float)(0.5);
    }

    public static float bcalcGetTukon1Damage(bcalcRand rnd, int atk_pts)
    {
        return atk_pts * rnd.Range(0.85f, 0.95f);
    }

    public static float bcalcTukon2MulDamage()
    {
        return (float)2.5;
    }

    /// <summary>
    /// Returns the damage factor 1/mul. Guard actions scale by the tame rate, which is at least 1,
    /// so GUARD with rate 1.5 gives 1/3; any other action id leaves mul at 1, giving 1.
    /// </summary>
    public static float bcalcGuardMulDamage(ACTION_LIST_E t_act_id, int t_tame, bool t_is_playerside)
    {
        float rate = bcalcActorTameRate(t_tame, t_is_playerside);
        float mul = 1;

        switch (t_act_id)
        {
        case ACTION_LIST_E.GUARD_ATTACK:        // 祈り/みかわし Lv.1
            mul = 2;
            break;
        case ACTION_LIST_E.GUARD:				// 身を守る
            mul = 2 * rate;
            break;
        case ACTION_LIST_E.GUARD_2:				// 身構える
            mul = 5 * rate;
            break;
        case ACTION_LIST_E.GUARD_3:				// とっておき
            mul = 10 * rate;
            break;
        }

        return 1 / mul;
    }

    /// <summary>
    /// Index is clamped to 0..5, so target 7 gets 0.2.
    /// </summary>
    public static float bcalcMutiBActionDamageRate(int target_no)
    {
        float[] tbl = {
            (float)1.0,
            (float)0.8,
            (float)0.7,
            (float)0.5,
            (float)0.3,
            (float)0.2,
        };

        if (target_no < 0) target_no = 0;
        if (target_no > 5) target_no = 5;
        
        return tbl[target_no];
    }

    public static float baclTargetTameMulDamage(int tame)
    {
        if (tame >= 4) return (float)(0.7);

        return 1.0f;
    }

    public static float baclTargetTameMulProb(int tame)
    {
        if (tame >= 4) return (float)(0.5);

        return 1.0f;
    }

    /// <summary>
    /// A charging attacker ignores the target's tame defense; otherwise it is clamped to 0..3 and
    /// picks a factor, e.g. 2 gives 0.4.
    /// </summary>
    public static float baclMonsterTameMulDamage(int a_tame, int t_tamedef)
    {
        if (a_tame > 0)
        {
            return 1.0f;
        }
        float[] tbl = { 1.0f, 0.7f, 0.4f, 0.1f };
        if (t_tamedef < 0) t_tamedef = 0;
        if (t_tamedef > 3) t_tamedef = 3;

        return tbl[t_tamedef];
    }

    public static void bcalcGetZaoraruProbHpRate(out float prob, out float hp_rate)
    {
        prob = 0.6f;
        hp_rate = 0.5f;
    }

    /// <summary>
    /// Only the upper end is snapped: 0.6 at rate 1.5 stays 0.9, while 0.8 at rate 1.5 (1.2)
    /// becomes 1.
    /// </summary>
    public static float bcalcProbMulTameRate(float prob, float tame_rate)
    {
        if (prob < c_prb_error) return 0;

        float ans = prob * tame_rate;

        if (ans > 1-c_prb_error) return 1.0f;

        return ans;
    }

    public static float baclGetRecoverSleepProb(bool is_player_side)
    {
        if (is_player_side)
        {
            return 0.8f;
        }
        else
        {
            return 0.25f;
        }
    }

    public static MAGIC_TYPE bcalcMagicBarrierEffect(MAGIC_TYPE type)
    {
        switch (type)
        {
        case MAGIC_TYPE.B_DIGITAL:		// B
            type = MAGIC_TYPE.A_DIGITAL;
            break;
        case MAGIC_TYPE.A_DIGITAL:		// A
            type = MAGIC_TYPE.C_DIGITAL;
            break;
        case MAGIC_TYPE.F_ANALOG:		// F
        case MAGIC_TYPE.I_ANALOG:		// I
            type = MAGIC_TYPE.E_ANALOG;
            break;
        case MAGIC_TYPE.E_ANALOG:		// E
            type = MAGIC_TYPE.D_ANALOG;
            break;
        case MAGIC_TYPE.D_ANALOG:		// D
            type = MAGIC_TYPE.G_ANALOG;
            break;
        case MAGIC_TYPE.P_DIGITAL:		// P
            type = MAGIC_TYPE.O_DIGITAL;
            break;
        case MAGIC_TYPE.O_DIGITAL:		// O
            type = MAGIC_TYPE.N_DIGITAL;
            break;
        case MAGIC_TYPE.N_DIGITAL:		// N
            type = MAGIC_TYPE.M_DIGITAL;
            break;
        case MAGIC_TYPE.M_DIGITAL:		// M
            type = MAGIC_TYPE.L_DIGITAL;
            break;
        case MAGIC_TYPE.L_DIGITAL:		// L
            type = MAGIC_TYPE.J_DIGITAL;
            break;
        // (J,C,G,H)はフィールド属性なのでバリアの影響は受けない
        }
        return type;
    }   

    /// <summary>
    /// Steps the other way: A, B and C become B, G to D to E to I, and J to L to M to N to O to P;
    /// unlisted types are returned unchanged.
    /// </summary>
    public static MAGIC_TYPE bcalcDivineSpellEffect(MAGIC_TYPE type)
    {
        switch (type)
        {
        case MAGIC_TYPE.A_DIGITAL:		// A
        case MAGIC_TYPE.B_DIGITAL:		// B
        case MAGIC_TYPE.C_DIGITAL:		// C
            type = MAGIC_TYPE.B_DIGITAL;
            break;
        case MAGIC_TYPE.G_ANALOG:		// G
            type = MAGIC_TYPE.D_ANALOG;
            break;
        case MAGIC_TYPE.D_ANALOG:		// D
            type = MAGIC_TYPE.E_ANALOG;
            break;
        case MAGIC_TYPE.E_ANALOG:		// E
            type = MAGIC_TYPE.I_ANALOG;
            break;

        case MAGIC_TYPE.J_DIGITAL:		// J
            type = MAGIC_TYPE.L_DIGITAL;
            break;
        case MAGIC_TYPE.L_DIGITAL:		// L
            type = MAGIC_TYPE.M_DIGITAL;
            break;
        case MAGIC_TYPE.M_DIGITAL:		// M
            type = MAGIC_TYPE.N_DIGITAL;
            break;
        case MAGIC_TYPE.N_DIGITAL:		// N
            type = MAGIC_TYPE.O_DIGITAL;
            break;
        case MAGIC_TYPE.O_DIGITAL:		// O
            type = MAGIC_TYPE.P_DIGITAL;
            break;
        // (F,H)はフィールド属性なのでバリアの影響は受けない
        }
        return type;
    }   

    /// <summary>
    /// Uses the same remapping as bcalcDivineSpellEffect.
    /// </summary>
    public static MAGIC_TYPE bcalcBukimiEffect(MAGIC_TYPE type)
    {
        return bcalcDivineSpellEffect(type);
    }

#endregion
}
