/*
 * Computes battle hit, evasion and damage results for an attacker and a defender. The static
 * helpers roll whether a spell-like action takes effect, whether an equipped item makes an attack
 * miss, and whether the defender steps out of a hit. They also read packed two-bit spell
 * resistances and interpolate line-graph tables. CCalcDamage keeps one running damage value per
 * attacker/defender pair: setCharacter, then optionally setCharaOrderNo and SetModeBit, then
 * getFinalDamage. getFinalDamage builds a base value and passes it through a fixed chain of
 * multiply, add and replace steps, each clamped to 0.._maxDamage.
 */
using System;
using System.Linq;
using UnityEngine;

//数値系は以下のルール
//基本的にfloat(いくつかdouble,int),安易なキャストは行わない
//float→int変換はすると誤差を生む

/// <summary>
/// ダメージ計算
/// </summary>
public static class dq_calc_damage
{
    /// <summary>
    /// Upper bound for every clamped damage value, and the default limit in adjustDamageLimit for
    /// non-spell actions.
    /// </summary>
    public const float _maxDamage = 9999;

    #region 関数

    /// <summary>
    /// 配列の要素数
    /// </summary>
    public static int NELEMS<T>(T[] array)
    {
        return (array.Length);
    }

    /// <summary>
    /// エフェクティブを満たしているか
    /// </summary>    
    public static bool g_isEffectiveSpell(BTL_CHARA_INFO pAttack, BTL_CHARA_INFO pDefence)
    {
        // Success chance on the same 0..100 scale that the final roll is compared against.
        float eff;
        MAGIC_SORT sort = pAttack.ai_params.p_action_data.magicSort;
        MAGIC_TYPE type = pAttack.ai_params.p_action_data.magicType;
        // Actions with no magic sort skip the resistance roll. ZAORAL is a coin flip,
        // AYA_MIZUSIBUKI fails only against unit_id 1000, and everything else succeeds.
        if (sort == MAGIC_SORT.NONE)
        {
            if (pAttack.ai_params.action_id == ACTION_LIST_E.ZAORAL)
            {
                if (dq_monster_ai.AIRandI(1, 0) == 0)
                {
                    return (true);
                }
                return (false);
            }
            else if (pAttack.ai_params.action_id == ACTION_LIST_E.AYA_MIZUSIBUKI)
            {
                if (pDefence.unit_id == 1000)
                {
                    return (false);
                }
            }
            return (true);
        }
        else
        {
            int defence = pDefence.GetSpellDefence((SPELL_DEFENCE)sort);

            //デジタル・フィールドの場合はタイプ変更
            if ((dq_monster_ai._g_getCurrentStatus(pDefence) & dq_sts.BTL_SICK_ETC_DIGITAL) != 0)
            {
                if (type == MAGIC_TYPE.B_DIGITAL)
                {
                    type = MAGIC_TYPE.A_DIGITAL;
                }
                else if (type == MAGIC_TYPE.A_DIGITAL)
                {
                    type = MAGIC_TYPE.C_DIGITAL;
                }
            }
            eff = btl_chrinfo.get_spell_effective(type, defence);

            // Only defender items whose bit for this sort is set and whose type is RATEMUL scale
            // the chance. The DMGSUB and DMGMUL types act on damage in calcItemEffectDefence
            // instead.
            for (EQUIP_ITEM eq = EQUIP_ITEM.EQUIP_ITEM_WEAPON; eq < EQUIP_ITEM.EQUIP_ITEM_NUM; eq++)
            {
                int itemNo = pDefence.GetEquipItemNo(eq);
                if (itemNo < 0) { continue; }
                //防御側のアイテムに召喚魔法減少を無効化するものがあるかどうか
                ITEM_DMGHOSEI_INFO itemInfo = new ITEM_DMGHOSEI_INFO();
                btlitemdata.getItemDamageHosei(itemNo, itemInfo);
                if ((itemInfo.bit & (1 << (byte)sort)) != 0 &&
                    itemInfo.type == defbtlitem_param.WEPITEM_HOSEITYPE_.WEPITEM_HOSEITYPE_RATEMUL)
                {
                    eff *= itemInfo.value_f;
                }
            }

            int tension = dq_monster_ai._g_getTameLevel(pAttack);
            GROUP_ABSID side = pAttack.IsSide();
            float tensionRateAtack = dq_calc_damage.get_TamePowerRate(side, tension);            
            eff *= tensionRateAtack;
            // The cap is applied before the defender-side reductions, so those reductions always
            // work on at most 100.
            if (eff > 100)
            {
                eff = 100;
            }

            // The variable is reused for the defender's tame level. At level 4 or above the chance
            // is halved, for example 80 becomes 40 before calcTameDefenceRate.
            tension = dq_monster_ai._g_getTameLevel(pDefence);
            if (tension >= 4)
            {
                eff *= 0.5f;
            }
            eff *= calcTameDefenceRate(pAttack, pDefence);

            float d100 = 1.0f / 32768.0f * (Conversion.rand() + 0.5f);	// 0 <= d100 < 1.0f			

            // Succeeds when the roll scaled to 0..100 does not exceed the chance. With eff 30, a
            // roll of 0.25 gives 25, which is not above 30, so the result is true.
            if ((d100 * 100f) > eff)
            {
                return (false);
            }
            return (true);
        }
    }


    /// <summary>
    /// Runs only for actions flagged ATTACK_MISS. Each equipped item gets its own roll against its
    /// miss rate, and the first roll at or below its rate returns true, so more items mean more
    /// chances to miss.
    /// </summary>
    public static bool g_isMissItem(BTL_CHARA_INFO pAttack)
    {
        if ((pAttack.ai_params.p_action_data.effect_flags & ACTION_EFFECT_FLAG.ATTACK_MISS) != 0)
        {
            for (EQUIP_ITEM eq = EQUIP_ITEM.EQUIP_ITEM_WEAPON; eq < EQUIP_ITEM.EQUIP_ITEM_NUM; eq++)
            {
                int itemNo = pAttack.GetEquipItemNo(eq);
                if (itemNo < 0) continue;
                float rate = btlitemdata.getItemMissRate(itemNo);
                if (dq_monster_ai.AIRandF(0.001f, 1f) <= rate)
                {
                    return (true);
                }
            }
        }
        return (false);
    }




    /// <summary>
    /// 見切りが成功したかどうかを判定する
    /// </summary>
    public static bool g_isSuccessStepOut(BTL_CHARA_INFO pAttack, BTL_CHARA_INFO pDefence, BATTLE_TABLE pBattleTable)
    {
        // Stepping out needs both an action that allows it and a defender that can currently act.
        if ((pAttack.ai_params.p_action_data.effect_flags & ACTION_EFFECT_FLAG.TERGET_STEP_OUT_TARGET) == 0)
        {
            return (false);
        }
        if (pDefence.CanAction(true, true) == false)
        {
            return (false);
        }

        //どうぐ
        if (pDefence.group_id == GROUP_ID.PLAYER)
        {
            for (EQUIP_ITEM eq = EQUIP_ITEM.EQUIP_ITEM_WEAPON; eq < EQUIP_ITEM.EQUIP_ITEM_NUM; eq++)
            {
                int itemNo = pDefence.GetEquipItemNo(eq);
                if (itemNo < 0) continue;
                float rate = btlitemdata.getItemMikawashiRate(itemNo);
                if (dq_monster_ai.AIRandF(0.001f, 1f) <= rate)
                {
                    return (true);
                }
            }
        }

        if (pDefence.group_id == GROUP_ID.PLAYER)
        {
            // Agility is mapped through the battle table's line graph to a hit value on a 0..256
            // scale. A hit of 64, for example, succeeds for rolls up to 64, about a quarter of the
            // range.
            float hit = g_getLineGraph(pBattleTable.aStepOutLineGraph, NELEMS(pBattleTable.aStepOutLineGraph), dq_monster_ai._g_getCurrentAgility(pDefence));
            if (dq_monster_ai.AIRandF(0.001f, 256) <= hit)
            {
                return (true);
            }
            return (false);
        }

        // モンスターパーティに入っている場合
        var mikawashi = pDefence.ai_params.p_monster_data.mikawashi;

        // Monsters index the step-out table with their mikawashi value. A table value of 0 or
        // below means they never step out.
        int rtRate = pBattleTable.aStepOutRate[mikawashi];
        if (rtRate <= 0)
        {
            return (false);
        }

        // Success only when AIRandI over rtRate-1..0 comes out as 0.
        if (dq_monster_ai.AIRandI(rtRate - 1, 0) == 0)
        {
            return (true);
        }
        else
        {
            return (false);
        }
    }

    /// <summary>
    /// 闘気減算率の取得
    /// </summary>
    public static float calcTameDefenceRate(BTL_CHARA_INFO pAttack, BTL_CHARA_INFO pDefence)
    {
        // Returns the neutral rate 1.0 unless the defender has monster data, the attacker's tame
        // level is 0 and the attacker is on the player side.
        if ((pAttack == null) || (pDefence == null))
        {
            return (1.0f);
        }

        float rate = 1.0f;
        if (pDefence.ai_params.p_monster_data != null)
        {
            if (dq_monster_ai._g_getTameLevel(pAttack) == 0)
            {
                if (pAttack.IsSide() == GROUP_ABSID.PLAYER)
                {
                    float[] tensionDefenceRate = {  1.0f,
												    0.7f,
												    0.4f,
												    0.1f
    											};

                    // aTensionDefence must be 0..3 to index the four-entry table. For example, 2
                    // gives 0.4, cutting the damage or chance to 40%.
                    rate = tensionDefenceRate[pDefence.ai_params.p_monster_data.aTensionDefence];
                }
            }
        }
        return (rate);
    }

    /// <summary>
    /// 闘気の威力増減比計算
    /// </summary>
    public static float get_TamePowerRate(GROUP_ABSID side, int tameNum)
    {
        return (btl_chrinfo.get_tame_power_rate(side, tameNum));
    }

    /// <summary>
    /// 複数同時攻撃の減算率
    /// </summary>
    public static float get_MutiBActionDamageRate(int target_no)
    {
        // Indexed by target order. The first target (0) takes full damage, the third (2) takes
        // 0.7, and order 5 or later falls to the 0.2 branch.
        float[] tblRate = {	1.0f, 
						    0.8f, 
						    0.7f, 
						    0.5f, 
						    0.3f, 
						    0.2f 
						    };
        if (target_no < 5)
        {
            return tblRate[target_no];
        }
        else
        {
            return 0.2f;
        }
    }

    /// <summary>
    /// 属性呪文への耐性を得る
    /// </summary>
    public static int get_SpellDefence(BTL_CHARA_INFO pInfo, SPELL_DEFENCE index)
    {
        if (pInfo == null)
        {
            return (0);
        }
        // An out-of-range index asserts in debug builds and then falls back to P100 so the lookup
        // stays inside the packed table.
        if ((index >= SPELL_DEFENCE.NUM) || (index < 0))
        {
            Debug.Assert(false);
            index = SPELL_DEFENCE.P100;
        }
        // unit_id below 1000 reads the monster's own packed table. Larger ids use row unit_id -
        // 1000 of the first action table's spell defence rows. Both paths decode a 0..3 value.
        if (pInfo.unit_id < 1000)
        {
            BTL_MONSTER_PARAM pMonsterData = (dq_battle.monsterAI.getMonsterDataPtr(pInfo.unit_id));
            if (pMonsterData != null)
            {
                return getSpelldef(pMonsterData.aSpellDefence, (int)index);
            }
            return (0);
        }
        else
        {
            Byte[] table = ((dq_battle.monsterAI.getActionTablePtr()[0]).aSpellDefence[pInfo.unit_id - 1000]);
            return getSpelldef(table, (int)index);
        }
    }

    /// <summary>
    /// Each byte packs four two-bit values, with the lowest sort in each group in the top bits. For
    /// sort 5: byte 5&gt;&gt;2 = 1, shift (3-1)*2 = 4, so bits 4-5 of table[1] are returned.
    /// </summary>
    public static int getSpelldef(byte[] table, int sort)
    {
        int a = (sort >> 2);
        int b = ((3 - (sort & 3)) * 2);
        return ((table[a] >> b) & 3);
    }

    /// <summary>
    /// Clears the two bits for sort with the mask and ORs in value at the same shift. Value is
    /// expected in 0..3, because higher bits would land in the neighbouring field.
    /// </summary>
    public static void setSpelldef(byte[] table, int sort, int value)
    {
        int a = sort >> 2;
        int b = (3 - (sort & 3)) * 2;
        int c = getSpelldef(table, sort);
        c <<= b;
        int mask = ~(3 << (b & 31));
        int d = table[a] & mask;
        table[a] = (byte)(d | (value << b));
    }

    /// <summary>
    /// 折れ線グラフから値を補間して取得する
    /// </summary>
    public static float g_getLineGraph(BATTLE_TABLE.LINE_GRAPH[] pTable, int maxPoint, int param)
    {
        // Expects pTable sorted by ascending param. The loop stops at the first point whose param
        // is strictly greater than the input.
        float val = 0f;
        int i;

        for (i = 0; i < maxPoint; ++i)
        {
            if (param < pTable[i].param)
            {
                break;
            }
        }
        // Inputs below the first point take its rate, inputs at or past the last point take the
        // last rate, and anything else is interpolated. With points (10,20) and (30,60), param 20
        // gives t = 0.5 and val = 40, while param 30 gives 60.
        if (i == 0)
        {
            val = pTable[0].rate;
        }
        else if (i == maxPoint)
        {
            val = pTable[maxPoint - 1].rate;
        }
        else
        {
            float t = (float)(param - pTable[i - 1].param) / (float)(pTable[i].param - pTable[i - 1].param);
            val = t * (float)(pTable[i].rate - pTable[i - 1].rate) + (float)pTable[i - 1].rate;
        }
        return (val);
    }

    #endregion//関数
}

public class CCalcDamage
{
    #region 変数

    /// <summary>
    /// Running damage total. _add and _mult keep it within 0.._maxDamage, but some steps assign it
    /// directly.
    /// </summary>
    protected float m_damage;
    protected DAMAGE_SUBINFO[] m_damage_sub = new DAMAGE_SUBINFO[2];
    protected BTL_CHARA_INFO m_pAttack;
    protected BTL_CHARA_INFO m_pDefence;
    /// <summary>
    /// Number of enemies used by MOON_SALT's divisor. Reset to 1 by setCharacter.
    /// </summary>
    protected int m_enemy_all_num;
    /// <summary>
    /// Position of this defender among the targets. 0 means the first target, which alone can crit
    /// or get the BIKILTO doubling, and it indexes the multi-target reduction table.
    /// </summary>
    protected int m_target_order_no;
    /// <summary>
    /// MODE_BIT flags. ABSOLUTE_DMGRND_MODE fixes every _rnd roll at the midpoint, and
    /// OTONARI_NO_JIJII_ANIM blocks critical hits.
    /// </summary>
    protected int m_modebit;
    #endregion//変数


    protected CCalcDamage(CCalcDamage c)
    {
    }

    public CCalcDamage()    //void
    {
        m_damage = 0;
        m_pAttack = null;
        m_pDefence = null;
        // The defaults describe a single enemy with this defender as the first target.
        m_enemy_all_num = 1;
        m_target_order_no = 0;
        m_modebit = 0;
    }

    ~CCalcDamage()
    {
    }

    /// <summary>
    /// 算出された総ダメージ
    /// </summary>
    public int getDamage()
    {
        // Rounds half up to an int, so 12.5 becomes 13 and 12.4 becomes 12.
        return ((int)(m_damage+0.5f));
    }

    /// <summary>
    /// 攻撃側、防御側を設定
    /// </summary>
    public void setCharacter(BTL_CHARA_INFO pAttack, BTL_CHARA_INFO pDefence)
    {
        m_pAttack = pAttack;
        m_pDefence = pDefence;
        // Order info is reset here, so setCharaOrderNo must be called after setCharacter for it to
        // take effect.
        m_enemy_all_num = 1;
        m_target_order_no = 0;
        _damageZero();
    }

    /// <summary>
    /// 死亡キャラ対応番号を設定
    /// </summary>
    public void setCharaOrderNo(int total, int order_no)
    {
        m_enemy_all_num = total;
        m_target_order_no = order_no;
    }

    /// <summary>
    /// 最終ダメージ量算出
    /// </summary>
    public int getFinalDamage(ref int kaishin)
    {
        // Missing characters assert in debug builds and yield 0. Actions whose effect type is not
        // DAMAGE also deal 0 and skip all later steps.
        if (m_pAttack == null || m_pDefence == null)
        {
            Debug.Assert(false);
            return (0);
        }
        if (m_pAttack.ai_params.p_action_data.effectType != ACTION_EFFECT_E.DAMAGE)
        {
            return (0);
        }
        // Damage types above NORMAL take the spell base range; the rest use the physical formula
        // plus per-action adjustments.
        if (m_pAttack.ai_params.p_action_data.damageType > DAMAGE_TYPE.NORMAL)   //魔法属性
        {
            setSpellDamage();
        }
        else
        {
            setAttackDamage();
        }

        // Per-action bonuses applied to the base. The GRAND_CROSS and DEVIL_CRUSH cases read the
        // defender's monster data directly, so it must be set for those actions.
        switch (m_pAttack.ai_params.action_id)
        {
            case ACTION_LIST_E.DRAGON_GIRI:
                calcDragon();
                break;

            case ACTION_LIST_E.METAL_GIRI:
            case ACTION_LIST_E.HOLY_WATER:
                calcMetal();
                break;

            case ACTION_LIST_E.GRAND_CROSS:
                if ((m_pDefence.ai_params.p_monster_data.series & BTL_MONSTER_PARAM.SERIES_UNDEAD) != 0)
                {
                    _mult(1.30f);
                }
                break;
            case ACTION_LIST_E.DEVIL_CRUSH:
                if ((m_pDefence.ai_params.p_monster_data.series & BTL_MONSTER_PARAM.SERIES_GHOST) != 0)
                {
                    _mult(1.50f);
                }
                break;

            case ACTION_LIST_E.MESSAGE_1:
            case ACTION_LIST_E.MESSAGE_2:
            case ACTION_LIST_E.MESSAGE_3:
            case ACTION_LIST_E.MESSAGE_4:
            case ACTION_LIST_E.MESSAGE_5:
            case ACTION_LIST_E.MESSAGE_6:
            case ACTION_LIST_E.MESSAGE_7:
            case ACTION_LIST_E.MESSAGE_8:
            case ACTION_LIST_E.MESSAGE_9:
            case ACTION_LIST_E.MESSAGE_10:
            case ACTION_LIST_E.MESSAGE_11:
            case ACTION_LIST_E.MESSAGE_12:
            case ACTION_LIST_E.MESSAGE_13:
                _mult(1.25f);
                break;
            case ACTION_LIST_E.MESSAGE_14:
                _mult(0.50f);
                break;
            case ACTION_LIST_E.MESSAGE_15:
                _mult(0.50f);
                break;
            case ACTION_LIST_E.MESSAGE_16:
                _mult(0.75f);
                break;

            case ACTION_LIST_E.SIPPUDUKI:
                _mult(0.8f);
                break;
        }
        if(m_pAttack.ai_params.p_action_data.damageType > DAMAGE_TYPE.NORMAL)
        {
            calcWisdom();//魔力による上昇              //呪文
        }
        // The order of the steps below matters. Attack-side boosts come first so that calcKaishin
        // and calcMetalAttack see them and can override them. Defence-side reductions then also
        // shrink a critical hit. Fixed item damage replaces everything but is still cut by
        // calcTameDefence.
        calcItemEffectAttack();
        calcBikilt();//ビキルト系術士による上昇
        calcTameAttack();//ていこう力増加
        calcTameAttack2();//ていこう力増加2
        calcMetalAttack();//メタル系特攻

        // Receives 1 when the critical branch fired, otherwise 0.
        kaishin = calcKaishin();//かいしん攻撃

        calcItemEffectDefence();//装備品のダメージ軽減          //防具
        calcFubaha();//ふばから
        calcGuard();//守る

        calcSpellDefence();//呪文防御（バランステーブルから取得）     //耐性
        calcTargetPosition();//対象位置
        calcItemEffectFixDmg();//固定ダメージ攻撃の処理
        calcTameDefence(); //てこう耐久
        // Adding 0 runs the clamp again, because calcKaishin, calcMetalAttack and
        // adjustDamageLimit assign m_damage without going through _add or _mult.
        _add(0);
        return (getDamage());
    }

    #region 通常攻撃の計算

    /// <summary>
    /// 物理の通常攻撃の計算
    /// </summary>
    public void setAttackDamage()
    {
        // Computes the generic physical value first so that setAttackDamageExt can scale it or
        // replace it per action.
        setAttackNormalDamage();
        setAttackDamageExt();    //特殊系
    }

    /// <summary>
    /// 物理の通常攻撃の計算１
    /// </summary>
    public void setAttackNormalDamage()
    {
        _damageZero();
        float attack = dq_monster_ai._g_getCurrentPower(m_pAttack);
        // Defence is halved before the subtraction, and the difference is halved again.
        float def = dq_monster_ai._g_getCurrentDefence(m_pDefence) / 2f;
        float halfAtkSubDef = (attack - def) / 2f;
        float damage;
        // Example: attack 100, defence 60 gives (100 - 30) / 2 = 35. That exceeds 100/16 = 6.25,
        // so the result is 35 ± 2.19 ± 1. With attack 20 and defence 36, the value is 1, not above
        // 1.25, so the result is a roll in 0..1.25.
        if (halfAtkSubDef <= 0)
        {
            // 0～1
            damage = _rnd(0, 1);
        }
        else if (halfAtkSubDef <= attack / 16f)
        {
            // 0～Atk/16ランダム
            damage = _rnd(0, attack / 16f);
        }
        else
        {
            damage = halfAtkSubDef;
            damage += _rnd(-halfAtkSubDef / 16f, halfAtkSubDef / 16f);
            damage += _rnd(-1, 1);
        }
        _add(damage);
    }

    /// <summary>
    /// 物理の通常攻撃の計算２
    /// </summary>
    public int setAttackDamageExt()
    {
        switch (m_pAttack.ai_params.action_id)
        {
            // Level-based fixed damage that discards the physical value. Level 20 gives 70 before
            // the ±15% roll, and the value is capped at 180 from level 57 up.
            case ACTION_LIST_E.KAMAITACHI:
                _damageZero();
                float dmg = dq_monster_ai._g_getLevel(m_pAttack) * 3 + 10;
                if (180 <= dmg)
                {
                    dmg = 180;
                }
                _add(dmg);
                _mult(0.85f, 1.15f);
                break;

            case ACTION_LIST_E.SHINKUHA:
                _damageZero();
                // Level 20 gives 70 here too, with a cap of 150 from level 60 up.
                dmg = dq_monster_ai._g_getLevel(m_pAttack) * 2 + 30;
                if (150 <= dmg)
                {
                    dmg = 150;
                }
                _add(dmg);
                _mult(0.90f, 1.10f);
                break;
            case ACTION_LIST_E.KYUSYO_DUKI:
                _mult(0.50f);
                break;
            case ACTION_LIST_E.HAYABUSAGIRI:
                _mult(0.75f);
                break;
            case ACTION_LIST_E.BAKURETSUKEN:
                _mult(1.0f / 3f);
                break;
            case ACTION_LIST_E.MOON_SALT:
                // Triples the damage and divides it by enemy count + 1. Against 2 enemies the net
                // factor is 1.0, and against 1 it is 1.5.
                _mult(3);
                _mult(1.0f / (m_enemy_all_num + 1));
                break;
            case ACTION_LIST_E.SEKEN_DUKI:
                _mult(2.0f);
                break;
            case ACTION_LIST_E.OSSAN_YOBI:
                _damageZero();
                dmg = 25 + dq_monster_ai._g_getLevel(m_pAttack) * 2;
                _add(dmg);
                _mult(0.90f, 1.10f);
                break;

            case ACTION_LIST_E.MIRACLE_SWORD:
                //ダメージ量固定
                break;

            case ACTION_LIST_E.MIRACLE_MOON:
                //物理計算を通す
                setAttackNormalDamage();
                break;
            case ACTION_LIST_E.HIP_ATTACK:
                _mult(1.3f);
                break;

            case ACTION_LIST_E.REPPU_JYUSHINZAN:
                _mult(1.5f);
                break;

            case ACTION_LIST_E.DRUM_CRUSH:
                _mult(1.1f);
                break;
            case ACTION_LIST_E.SAMIDARE_DUKI:
            case ACTION_LIST_E.SAMIDARE_UCHI:
                _mult(0.5f);
                break;
        }
        // Always returns 0, and getFinalDamage ignores the result.
        return (0);
    }

    /// <summary>
    /// 呪文攻撃の計算
    /// </summary>    
    public void setSpellDamage()
    {
        _damageZero();
        float from, to;
        // Picks the action's player or monster damage range by the defender's side, then rolls
        // uniformly inside it.
        if (m_pDefence.IsSide() == GROUP_ABSID.PLAYER)
        {
            //プレイヤー側への魔法攻撃
            from = m_pAttack.ai_params.p_damage_data.player_min;
            to = m_pAttack.ai_params.p_damage_data.player_max;
        }
        else
        {
            //モンスター側への魔法攻撃
            from = m_pAttack.ai_params.p_damage_data.monster_min;
            to = m_pAttack.ai_params.p_damage_data.monster_max;
        }
        _add(from, to);
    }

    #endregion//通常攻撃の計算

    #region 技スキル系

    /// <summary>
    /// てくに  /きほん
    /// </summary>
    public void calcSkill()
    {
        // Adds half of the attacker's skill points when they are positive. For example, 30 points
        // add 15.
        float point = m_pAttack.GetSkillPoint();
        if (point <= 0)
        {
            return;
        }

        point *= 0.5f;

        _add(point);
    }

    /// <summary>
    /// りゅうもんてく
    /// </summary>
    public void calcDragon()
    {
        // Both methods read the defender's monster data without a null check, so they are only
        // valid against defenders that have it.
        if ((m_pDefence.ai_params.p_monster_data.series & BTL_MONSTER_PARAM.SERIES_DRAGON) != 0)
        {
            _mult(1.5f);
        }
    }

    /// <summary>
    /// メタルてく
    /// </summary>
    public void calcMetal()
    {
        if ((m_pDefence.ai_params.p_monster_data.series & BTL_MONSTER_PARAM.SERIES_METAL) != 0)
        {
            _mult(1.5f);
            // The extra +1 after the 1.5x scaling keeps a small value above 0.
            _add(1f);
        }
    }

    #endregion//技スキル系


    /// <summary>
    /// パラメータ用スキル系
    /// </summary>
    public void calcWisdom()
    {
        // Only player attackers using actions flagged KASIKOSA replace the spell base with a
        // wisdom-scaled value.
        if ((m_pAttack.ai_params.p_action_data.effect_flags & ACTION_EFFECT_FLAG.KASIKOSA_EFFECT) == 0)
        {
            return;
        }
        if (m_pAttack.group_id != GROUP_ID.PLAYER)
        {
            return;
        }

        _damageZero();
        float from, to;

        float wis = dq_monster_ai._g_getCurrentWisdom(m_pAttack);

        from = m_pAttack.ai_params.p_damage_data.wisdom_min;
        to = m_pAttack.ai_params.p_damage_data.wisdom_max;

        float damage;
        float from2 = m_pAttack.ai_params.p_damage_data.monster_min;
        float to2 = m_pAttack.ai_params.p_damage_data.monster_max;

        float ext = m_pAttack.ai_params.p_damage_data.monster_alpha;

        // Wisdom is mapped linearly from wisdom_min..wisdom_max onto monster_min..monster_max and
        // clamped at both ends. For wisdom 100..200 and damage 50..90, wisdom 150 gives 70, and
        // monster_alpha then adds ± jitter.
        if (wis <= from)
        {
            damage = from2;
        }
        else if (wis >= to)
        {
            damage = to2;
        }
        else
        {
            damage = from2 + (to2 - from2) / (to - from) * (wis - from);
        }

        _add(damage);
        _add(-ext, ext);
    }

    /// <summary>
    /// ビキルト系
    /// 作戦受付で「たおせ！同一ターゲット有り」の時は２倍、それ以外は引き継ぐ
    /// </summary>
    public void calcBikilt()
    {
        if ((m_pAttack.ai_params.p_action_data.effect_flags & ACTION_EFFECT_FLAG.BIKULUTO_EFFECT) == 0)
        {
            return;
        }
        // Only the first target of a multi-target action gets the doubling.
        if (m_target_order_no != 0)
        {
            return;
        }
        if ((dq_monster_ai._g_getCurrentStatus(m_pAttack) & dq_sts.BTL_SICK_BIKILTO) != 0)
        {
            _mult(2.0f);
        }
    }

    /// <summary>
    /// ダメージリミット
    /// </summary>
    public void adjustDamageLimit()
    {
        // Spells use the per-action limit for the defender's side, while other actions keep the
        // global cap. The limit can only lower the value.
        float lim = dq_calc_damage._maxDamage;
        if (((int)m_pAttack.ai_params.p_action_data.damageType > (int)DAMAGE_TYPE.NORMAL) && m_pDefence != null)
        {
            if (m_pDefence.IsSide() == GROUP_ABSID.PLAYER)
            {
                lim = m_pAttack.ai_params.p_damage_data.player_limit;
            }
            else
            {
                lim = m_pAttack.ai_params.p_damage_data.monster_limit;
            }
        }
        if (m_damage > lim)
        {
            m_damage = lim;
        }
    }

    /// <summary>
    /// てこう力増加
    /// </summary>
    public void calcTameAttack()
    {
        // _getTamePower never returns below 1.0, so this step can only raise the damage before the
        // limit is applied.
        float rate = _getTamePower(m_pAttack);
        _mult(rate);
        adjustDamageLimit();
    }

    /// <summary>
    /// ていこう力増加2
    /// </summary>
    public void calcTameAttack2()
    {
        if ((m_pAttack.ai_params.p_action_data.tameBit & MONSTER_TAME_BIT.DAMAGE_INC) == 0)
        {
            return;
        }
        if (m_pDefence == null)
        {
            return;
        }
        if ((m_pDefence.ai_params.p_monster_data != null) &&
            (m_pDefence.ai_params.p_monster_data.series & BTL_MONSTER_PARAM.SERIES_METAL) != 0)
        {
            //メタル系に効かない
            return;
        }
        // Tame level 0 adds nothing, and metal defenders are excluded by the check above.
        int tame = dq_monster_ai._g_getTameLevel(m_pAttack);
        if (tame == 0)
        {
            //０には無効
            return;
        }
        // Adds a flat bonus that grows with level and tame level. Level 25 with tame 2 adds (1 +
        // 5) * 2 = 12.
        float tkikarateram = (1 + m_pAttack.sts_param.level / 5) * tame;
        _add(tkikarateram);
        adjustDamageLimit();
    }

    /// <summary>
    /// メタル系特攻
    /// （対象がメタル系ならこれで決まり、、ダメージ計算に　はいらない）
    /// </summary>
    public void calcMetalAttack()
    {
        if (m_pDefence == null)
        {
            return;
        }
        // Metal defenders override all earlier steps. Spells do 0, and other attacks do a roll in
        // 0..1, which getDamage rounds to 0 or 1.
        if (m_pDefence.ai_params.p_monster_data != null)
        {
            if ((m_pDefence.ai_params.p_monster_data.series & BTL_MONSTER_PARAM.SERIES_METAL) == 0)
            {
                return;
            }
        }
        else
        {
            return;
        }
        if ((int)m_pAttack.ai_params.p_action_data.damageType > (int)DAMAGE_TYPE.NORMAL)
        {
            m_damage = 0;
        }
        else
        {
            m_damage = _rnd(0f, 1f);
        }
    }

    /// <summary>
    /// かいしん攻撃
    /// </summary>
    public int calcKaishin()
    {
        // Critical hits are blocked by this mode bit, by actions without the KAISIN flag, by the
        // BIKILTO status, and by whips or boomerangs at extended range. They are also blocked for
        // any target after the first and for non-player attackers.
        if ((GetModeBit() & (int)MODE_BIT.OTONARI_NO_JIJII_ANIM) != 0)
        {
            return (0);
        }
        if ((m_pAttack.ai_params.p_action_data.effect_flags & ACTION_EFFECT_FLAG.KAISIN_EFFECT) == 0)
        {
            return (0);
        }
        if ((dq_monster_ai._g_getCurrentStatus(m_pAttack) & dq_sts.BTL_SICK_BIKILTO) != 0)
        {
            return (0);
        }
        if ((m_pAttack.ai_params.action_id == ACTION_LIST_E.ATTACK_WHIP) || (m_pAttack.ai_params.action_id == ACTION_LIST_E.ATTACK_BOOMERANG))
        {
            if (m_pAttack.IsExtendedRangeOfAttack(false))
            {
                return (0);
            }
        }
        if (m_target_order_no != 0)
        {
            return (0);
        }
        if (m_pAttack.group_id != GROUP_ID.PLAYER)
        {
            return (0);
        }

        bool isSuccess = false;
        // Base chance 1/64. Each equipped item with a rate-up above 1 multiplies it, so two 2x
        // items give 4/64.
        float rate = 1.0f / 64.0f;

        for (EQUIP_ITEM eq = EQUIP_ITEM.EQUIP_ITEM_WEAPON; eq < EQUIP_ITEM.EQUIP_ITEM_NUM; eq++)
        {
            int itemNo = m_pAttack.GetEquipItemNo(eq);
            if (itemNo < 0) continue;

            float kaishinRateUp = btlitemdata.getItemKaishinRateUp(itemNo);
            if (kaishinRateUp > 1)
            {
                rate *= kaishinRateUp;
            }
        }

        if (dq_monster_ai.AIRandF(1.0f, 0) <= rate)
        {
            isSuccess = true;
        }

        if (isSuccess)
        {
            // A critical deals the attacker's power ±5%, but at least 1.2x the current damage.
            // Power 80 with current 50 gives about 80, while current 100 gives 120. The clamp is
            // not applied here.
            float dmg = dq_monster_ai._g_getCurrentPower(m_pAttack) * _rnd(0.95f, 1.05f);
            float temp = m_damage * 1.2f;
            m_damage = dmg < temp ? temp : dmg;
            return (1);
        }
        return (0);
    }

    /// <summary>
    /// ふばから軽減
    /// ダメージを半減する
    /// </summary>
    public void calcFubaha()
    {
        if ((m_pAttack.ai_params.p_action_data.effect_flags & ACTION_EFFECT_FLAG.FUBAHA_EFFECT) == 0)
        {
            return;
        }
        // The halving applies only when the action is flagged FUBAHA and the defender has the
        // FUBAXA status.
        if ((dq_monster_ai._g_getCurrentStatus(m_pDefence) & dq_sts.BTL_SICK_FUBAXA) != 0)
        {
            _mult(0.5f);
        }
    }

    /// <summary>
    /// 守る軽減
    /// ダメージを防ぐ
    /// </summary>
    public void calcGuard()
    {
        if ((m_pAttack.ai_params.p_action_data.effect_flags & ACTION_EFFECT_FLAG.GUARD_OKAGE_EFFECT) == 0)
        {
            return;
        }
        // The defender's tame power, at least 1.0, deepens the reduction. GUARD with rate 1.5
        // divides by 3, and GUARD_3 with rate 1.0 divides by 10.
        float rate = _getTamePower(m_pDefence);
        if (m_pDefence.ai_params.action_id == ACTION_LIST_E.GUARD)
        {
            _mult(1.0f / (2 * rate));
        }
        if (m_pDefence.ai_params.action_id == ACTION_LIST_E.GUARD_2)
        {
            _mult(1.0f / (5 * rate));
        }
        if (m_pDefence.ai_params.action_id == ACTION_LIST_E.GUARD_3)
        {
            _mult(1.0f / (10 * rate));
        }
    }

    /// <summary>
    /// 呪文防御（バランステーブルから取得）
    /// </summary>
    public void calcSpellDefence()
    {
        float rate;
        //自身の呪文タイプ確認        
        MAGIC_SORT sort = m_pAttack.ai_params.p_action_data.magicSort;
        MAGIC_TYPE type = m_pAttack.ai_params.p_action_data.magicType;
        // Actions without a magic sort keep their damage unchanged here.
        if (sort == 0)
        {
            return;
        }
        int defence = m_pDefence.GetSpellDefence((SPELL_DEFENCE)sort);   //呪文防御率の取得

        //デジタル・フィールドの場合はタイプ変更
        if ((dq_monster_ai._g_getCurrentStatus(m_pDefence) & dq_sts.BTL_SICK_ETC_DIGITAL) != 0)
        {
            if (type == MAGIC_TYPE.E_ANALOG)
            {
                type = MAGIC_TYPE.D_ANALOG;
            }
            else if(type == MAGIC_TYPE.D_ANALOG)
            {
                type = MAGIC_TYPE.G_ANALOG;
            }
        }
        // The table value is on a 0..100 scale, so 50 halves the damage and 100 leaves it
        // unchanged.
        rate = btl_chrinfo.get_spell_effective(type, defence);       //呪文タイプと呪文防御率の相性から呪文耐性割合の取得

        rate *= 0.01f;
        _mult(rate);
    }

    /// <summary>
    /// 闘気軽減
    /// </summary>
    public void calcTameDefence()
    {
        int ts = dq_monster_ai._g_getTameLevel(m_pDefence);   //守る側の闘気
        // A defender at tame level 4 or above takes 70% of the damage before the shared resistance
        // rate from calcTameDefenceRate is applied.
        if (ts >= 4)
        {
            _mult(0.7f);
        }
        _mult(dq_calc_damage.calcTameDefenceRate(m_pAttack, m_pDefence));
    }

    /// <summary>
    /// 対象位置による軽減
    /// </summary>
    public void calcTargetPosition()
    {
        bool bMidasi = false;
        bool bAura = false;
        // Only actions flagged MULTIPLE_B_ACTION that are used at extended range are scaled by
        // target order. For example, the second target (order 1) takes 0.8.
        if ((m_pAttack.ai_params.p_action_data.effect_flags & ACTION_EFFECT_FLAG.MULTIPLE_B_ACTION) != 0)
        {
            if (m_pAttack.IsExtendedRangeOfAttack(false))
            {
                bMidasi = true;
            }
        }
        if ((bMidasi) || (bAura))
        {
            _mult(dq_calc_damage.get_MutiBActionDamageRate(m_target_order_no));
        }
    }

    /// <summary>
    /// 装備品による効果（攻撃側）
    /// </summary>
    public void calcItemEffectAttack()
    {
        if ((m_pAttack.ai_params.p_action_data.effect_flags & ACTION_EFFECT_FLAG.BUKI_DMGRYOU) != 0)
        {
            for (EQUIP_ITEM eq = EQUIP_ITEM.EQUIP_ITEM_WEAPON; eq < EQUIP_ITEM.EQUIP_ITEM_NUM; eq++)
            {
                int itemNo = m_pAttack.GetEquipItemNo(eq);
                // Item numbers of 0 and below are skipped in this loop. Several matching items
                // multiply in turn, for example two 0.75 items give 0.5625.
                if (itemNo <= 0) continue;
                defbtlitem_param.WEPITEM_DMGRYOU_ type = btlitemdata.getItemDamageRyou(itemNo);
                switch (type)
                {
                    case defbtlitem_param.WEPITEM_DMGRYOU_.WEPITEM_DMGRYOU_DRAGON:
                        if ((m_pDefence.ai_params.p_monster_data.series & BTL_MONSTER_PARAM.SERIES_DRAGON) != 0)
                        {
                            _mult(1.5f);
                        }
                        break;
                    case defbtlitem_param.WEPITEM_DMGRYOU_.WEPITEM_DMGRYOU_ZONBI:
                        if ((m_pDefence.ai_params.p_monster_data.series & BTL_MONSTER_PARAM.SERIES_UNDEAD) != 0)
                        {
                            _mult(1.5f);
                        }
                        break;
                    case defbtlitem_param.WEPITEM_DMGRYOU_.WEPITEM_DMGRYOU_RATE75:
                        _mult(0.75f);
                        break;
                    case defbtlitem_param.WEPITEM_DMGRYOU_.WEPITEM_DMGRYOU_METAL:
                        if ((m_pDefence.ai_params.p_monster_data.series & BTL_MONSTER_PARAM.SERIES_METAL) != 0)
                        {
                            // A metal-bane weapon against a metal defender replaces the damage
                            // with exactly 2, although calcMetalAttack later still overrides it.
                            _damageZero();
                            _add(2f);
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 装備品による効果(防御側)
    /// </summary>
    public void calcItemEffectDefence()
    {
        // Defensive items only act on actions with a magic sort, and only when their bit for that
        // sort is set.
        MAGIC_SORT sort = m_pAttack.ai_params.p_action_data.magicSort;
        if (sort == MAGIC_SORT.NONE)
        {
            return;
        }
        for (EQUIP_ITEM eq = EQUIP_ITEM.EQUIP_ITEM_WEAPON; eq < EQUIP_ITEM.EQUIP_ITEM_NUM; eq++)
        {
            int itemNo = m_pDefence.GetEquipItemNo(eq);
            if (itemNo < 0) continue;
            ITEM_DMGHOSEI_INFO itemInfo = new ITEM_DMGHOSEI_INFO();
            btlitemdata.getItemDamageHosei(itemNo, itemInfo);
            if ((itemInfo.bit & (1 << (byte)sort)) != 0)
            {
                switch (itemInfo.type)
                {
                    case defbtlitem_param.WEPITEM_HOSEITYPE_.WEPITEM_HOSEITYPE_DMGSUB:
                        // DMGSUB subtracts a flat integer amount, and the result is clamped at 0.
                        _add(-itemInfo.value_i);
                        break;
                    case defbtlitem_param.WEPITEM_HOSEITYPE_.WEPITEM_HOSEITYPE_DMGMUL:
                        _mult(itemInfo.value_f);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 特定ダメージを与える系の処理
    /// </summary>
    public void calcItemEffectFixDmg()
    {
        if ((m_pAttack.ai_params.p_action_data.effect_flags & ACTION_EFFECT_FLAG.BUKI_DMG_FIX) != 0)
        {
            for (EQUIP_ITEM eq = EQUIP_ITEM.EQUIP_ITEM_WEAPON; eq < EQUIP_ITEM.EQUIP_ITEM_NUM; eq++)
            {
                int itemNo = m_pAttack.GetEquipItemNo(eq);
                if (itemNo < 0) continue;
                // Each item with a fixed damage of at least 1 replaces the total, so the last
                // matching item in slot order wins.
                int fixDmg = btlitemdata.getItemDamageFix(itemNo);
                if (fixDmg < 1) continue;
                _damageZero();
                _add(fixDmg);
            }
        }
    }

    /// <summary>
    /// 通常攻撃だが特殊な判定
    /// </summary>
    public int calcPreCheckNormalDamage()
    {
        switch (m_pAttack.ai_params.action_id)
        {
            // Returns 1 when a special outcome fires before normal damage. KYUSYO_DUKI reuses the
            // spell-effectiveness roll.
            case ACTION_LIST_E.KYUSYO_DUKI:
                if (dq_calc_damage.g_isEffectiveSpell(m_pAttack, m_pDefence))
                {
                    return (1);
                }
                break;

            case ACTION_LIST_E.SOUTENMAZAN:
                // Needs a ZAKI defence of 3 and a roll in 0..0.8 below 0.1, which is about 1 in 8
                // for a uniform roll. Under ABSOLUTE_DMGRND_MODE the roll is always 0.4, so it
                // never fires.
                if ((m_pDefence.GetSpellDefence(SPELL_DEFENCE.ZAKI) == 3) && (_rnd(0.0f, 0.8f) < 0.1f))
                {
                    return (1);
                }
                break;
        }
        return (0);
    }

    /// <summary>
    /// ダメージ計算の際の挙動を変更するモード
    /// </summary>
    public void SetModeBit(int bit)
    {
        m_modebit = bit;
    }

    public int GetModeBit()
    {
        return (m_modebit);
    }



    protected void _damageZero()
    {
        m_damage = 0f;
    }

    protected float _rnd(float min, float max)
    {
        float r = (1.0f / 32767.0f) * Conversion.rand();  // 0 <= r <= 1
        // The absolute mode pins every roll to the midpoint, so _rnd(0.85, 1.15) returns 1.0 and
        // results become repeatable.
        if ((GetModeBit() & (int)MODE_BIT.ABSOLUTE_DMGRND_MODE) != 0)
        {
            r = 0.5f;
        }
        float vec = max - min;
        return (min + vec * r);
    }

    protected void _mult(float f)
    {
        m_damage *= f;
        // Every multiply and add clamps the total into 0.._maxDamage, so a negative factor or a
        // large subtraction gives 0.
        if (m_damage < 0f)
        {
            m_damage = 0f;
        }
        else if (m_damage > dq_calc_damage._maxDamage)
        {
            m_damage = dq_calc_damage._maxDamage;
        }
    }

    protected void _add(float f)
    {
        m_damage += f;
        if (m_damage < 0f)
        {
            m_damage = 0f;
        }
        else if (m_damage > dq_calc_damage._maxDamage)
        {
            m_damage = dq_calc_damage._maxDamage;
        }
    }

    protected void _mult(float min, float max)
    {
        _mult(_rnd(min, max));
    }

    protected void _add(float min, float max)
    {
        _add(_rnd(min, max));
    }

    protected float _getTamePower(BTL_CHARA_INFO pCharInfo)
    {
        int tension = dq_monster_ai._g_getTameLevel(pCharInfo);
        GROUP_ABSID board_num = pCharInfo.IsSide();
        float tensionRateGive = dq_calc_damage.get_TamePowerRate(board_num, tension);
        // Rates below 1.0 are raised to 1.0, so callers only ever use this value to increase
        // damage or deepen a guard reduction.
        if (tensionRateGive < 1.0f)
        {
            tensionRateGive = 1.0f;
        }
        return (tensionRateGive);
    }
}
