using Xunit;

public class BattleTests
{
    // The battle's dice (bcalcRand) is a seeded generator: the same seed gives the same rolls,
    // which is what lets a simulated action (the AI's trial runs) repeat a real one.
    [Fact]
    public void SameSeedGivesTheSameRolls()
    {
        bcalcRand a = new bcalcRand(1234);
        bcalcRand b = new bcalcRand(1234);
        for (int i = 0; i < 8; i++)
        {
            Assert.Equal(a.fGet(), b.fGet());
        }
    }

    // A roll of 0..n-1 never reaches n, a range roll stays inside its bounds, and a count of
    // zero or less always rolls 0.
    [Fact]
    public void RollsStayInsideTheirRange()
    {
        bcalcRand rnd = new bcalcRand(99);
        for (int i = 0; i < 200; i++)
        {
            int v = rnd.iGet(6);
            Assert.InRange(v, 0, 5);
            float f = rnd.Range(-2f, 3f);
            Assert.InRange(f, -2f, 3f);
        }
        Assert.Equal(0, rnd.iGet(0));
    }

    // The average dice used for AI trials always answers the middle and never a critical hit.
    [Fact]
    public void AverageDiceTakesTheMiddle()
    {
        bcalcRandAvg avg = new bcalcRandAvg(7);

        Assert.Equal(5f, avg.Range(0f, 10f), 3);
        Assert.False(avg.KaishinProb(1f));
        Assert.True(avg.Prob(0f));
    }

    // The battle's turn count stops at 10000 however long the fight goes on.
    [Fact]
    public void TurnCountStopsAtTenThousand()
    {
        CDQCmdBattleDataMan man = new CDQCmdBattleDataMan();
        for (int i = 0; i < 10005; i++)
        {
            man.CountTurn();
        }

        Assert.Equal(10000, man.GetNowTurn());
    }

    // Calling a monster team marks the team as called for the rest of the battle; reserving a
    // call and cancelling it clears the reservation, the called team stays.
    [Fact]
    public void CallingATeamIsRemembered()
    {
        CDQCmdBattleDataMan man = new CDQCmdBattleDataMan();
        man.Initialize();
        man.NowCallingTeam(1);
        Assert.True(man.now_monsteam_reserve);

        man.CallTeam(1);
        man.CancelCallTeam();

        Assert.True(man.CheckCalledTeam(1));
        Assert.False(man.CheckCalledTeam(0));
        Assert.Equal(1, man.IsNowTeamCallingID());
        Assert.Equal(-1, man.NowCallTeam());
        Assert.False(man.now_monsteam_reserve);
    }

    // Made-up battle data in the AI's tables: every action is plain (no flags), tension rates stay
    // 1, the monster table is empty.
    class MadeUpBattleData : CMonsterAI
    {
        public MadeUpBattleData()
        {
            m_pActionData = new ACTION_DATA[701];
            for (int i = 0; i < m_pActionData.Length; i++)
            {
                m_pActionData[i] = new ACTION_DATA();
                m_pActionData[i].effectType = ACTION_EFFECT_E.DAMAGE;
                m_pActionData[i].direction = TARGET_DIR.ENEMY;
                m_pActionData[i].range = TARGET_RANGE.ONE;
            }
            m_pDamageData = new[] { new ACTION_DAMAGE(), new ACTION_DAMAGE { monster_min = 10, monster_max = 20, monster_limit = 9999, player_min = 20, player_max = 40, player_limit = 9999 } };
            m_cDamageData = m_pDamageData.Length;
            m_pActionTable = new[] { new ACTION_TABLE() };
            m_pMonsterParam = new CMonsterParam();
        }

        public ACTION_DATA Act(ACTION_LIST_E id) { return m_pActionData[(int)id]; }

        public void Line(BTL_CHARA_INFO unit, int priority) { _makeChara(unit, priority); }
    }

    static BTL_CHARA_INFO Unit(GROUP_ID group, int hp, int power, int defence)
    {
        BTL_CHARA_INFO u = new BTL_CHARA_INFO();
        u.unit_id = group == GROUP_ID.HEROES ? 1000 : 1;
        u.group_id = group;
        u.group_list_id = 0;
        u.sts_param.hp[0] = u.sts_param.hp[1] = hp;
        u.sts_param.power[0] = u.sts_param.power[1] = power;
        u.sts_param.defence[0] = u.sts_param.defence[1] = defence;
        return u;
    }

    static int Damage(BTL_CHARA_INFO attacker, BTL_CHARA_INFO defender)
    {
        CCalcDamage calc = new CCalcDamage();
        calc.SetModeBit((int)MODE_BIT.ABSOLUTE_DMGRND_MODE);
        calc.setCharacter(attacker, defender);
        int kaishin = 0;
        return calc.getFinalDamage(ref kaishin);
    }

    // A plain attack does (power - defence/2)/2 with the dice pinned to the middle: 100 against
    // 60 gives (100 - 30)/2 = 35.
    [Fact]
    public void AttackDamageIsHalfPowerLessQuarterDefence()
    {
        MadeUpBattleData data = new MadeUpBattleData();
        dq_battle.monsterAI = data;
        BTL_CHARA_INFO hero = Unit(GROUP_ID.HEROES, 50, 100, 20);
        BTL_CHARA_INFO slime = Unit(GROUP_ID.MONSTERS1, 30, 10, 60);
        hero.ai_params.action_id = ACTION_LIST_E.ATTACK;
        hero.ai_params.p_action_data = data.Act(ACTION_LIST_E.ATTACK);

        Assert.Equal(35, Damage(hero, slime));

        // A guarding defender halves what guard-affected actions do (17.5 rounds up to 18).
        hero.ai_params.p_action_data.effect_flags = ACTION_EFFECT_FLAG.GUARD_OKAGE_EFFECT;
        slime.ai_params.action_id = ACTION_LIST_E.GUARD;
        Assert.Equal(18, Damage(hero, slime));
    }

    // A spell starts from the damage entry's range for the defender's side, not from power.
    [Fact]
    public void SpellDamageComesFromTheDefendersSideOfTheTable()
    {
        MadeUpBattleData data = new MadeUpBattleData();
        dq_battle.monsterAI = data;
        BTL_CHARA_INFO hero = Unit(GROUP_ID.HEROES, 50, 1, 20);
        BTL_CHARA_INFO slime = Unit(GROUP_ID.MONSTERS1, 30, 10, 500);
        hero.ai_params.action_id = ACTION_LIST_E.MERA;
        hero.ai_params.p_action_data = data.Act(ACTION_LIST_E.MERA);
        hero.ai_params.p_action_data.damageType = ACTION_DAMAGE_E.MERA;
        hero.ai_params.p_damage_data = data.getDamageDataPtr(ACTION_DAMAGE_E.MERA);

        Assert.Equal(15, Damage(hero, slime));
    }

    // A hero's resistance to the spell's sort (2 bits a sort in the shared table) picks the
    // effectiveness for the spell's type: level 2 at 50% halves the 20..40 player-side range.
    [Fact]
    public void HeroSpellResistanceScalesSpellDamage()
    {
        MadeUpBattleData data = new MadeUpBattleData();
        dq_battle.monsterAI = data;
        ACTION_TABLE table = data.getActionTablePtr(0);
        dq_calc_damage.setSpelldef(table.aSpellDefence[0], (int)SPELL_DEFENCE.MERA, 2);
        table.aSpellEffective[(int)MAGIC_TYPE.A_DIGITAL, 2] = 50f;
        BTL_CHARA_INFO hero = Unit(GROUP_ID.HEROES, 50, 1, 20);
        BTL_CHARA_INFO slime = Unit(GROUP_ID.MONSTERS1, 30, 10, 10);
        slime.ai_params.action_id = ACTION_LIST_E.MERA;
        slime.ai_params.p_action_data = data.Act(ACTION_LIST_E.MERA);
        slime.ai_params.p_action_data.damageType = ACTION_DAMAGE_E.MERA;
        slime.ai_params.p_action_data.magicSort = MAGIC_SORT.MERA;
        slime.ai_params.p_action_data.magicType = MAGIC_TYPE.A_DIGITAL;
        slime.ai_params.p_damage_data = data.getDamageDataPtr(ACTION_DAMAGE_E.MERA);

        Assert.Equal(2, hero.GetSpellDefence(SPELL_DEFENCE.MERA));
        Assert.Equal(15, Damage(slime, hero));
    }

    static VARIANT_DATA Tok(AI_DATA_TYPE type, int id) { return new VARIANT_DATA(id, (VARIANT_DATA.TYPE)type); }

    static ACTION_CHAR_LIST Entry(BTL_CHARA_INFO info) { return new ACTION_CHAR_LIST { pCharInfo = info, alive = true }; }

    // An AI condition "target HP < 50" as a token list: 201 reads the HP of whoever the values are
    // read from, the target unless a sentence block changes it.
    [Fact]
    public void CalcStackEvaluatesAConditionOnTheTarget()
    {
        ACTION_CHAR_LIST actor = Entry(Unit(GROUP_ID.MONSTERS1, 80, 10, 10));
        ACTION_CHAR_LIST target = Entry(Unit(GROUP_ID.HEROES, 30, 10, 10));
        VARIANT_DATA[] hpBelow50 = {
            Tok(AI_DATA_TYPE.FUNCTION, 201), Tok(AI_DATA_TYPE.INT, 50), Tok(AI_DATA_TYPE.OPERATOR, (int)AI_DATA_OPERATOR.LESS) };

        CCalcStack calc = new CCalcStack();
        Assert.Equal(1, calc.Calc(hpBelow50, 3, null, actor, target, null).GetInt());

        target.pCharInfo.sts_param.hp[1] = 70;
        Assert.Equal(0, calc.Calc(hpBelow50, 3, null, actor, target, null).GetInt());
    }

    // An ACTOR block reads the actor's values and hands reading back to the target when it closes:
    // "actor HP - target HP" is 80 - 30.
    [Fact]
    public void CalcStackActorBlockReadsTheActor()
    {
        ACTION_CHAR_LIST actor = Entry(Unit(GROUP_ID.MONSTERS1, 80, 10, 10));
        ACTION_CHAR_LIST target = Entry(Unit(GROUP_ID.HEROES, 30, 10, 10));
        VARIANT_DATA[] tokens = {
            Tok(AI_DATA_TYPE.SENTENCE, (int)AI_DATA_SENTENCE.ACTOR), Tok(AI_DATA_TYPE.FUNCTION, 201), Tok(AI_DATA_TYPE.SENTENCE, (int)AI_DATA_SENTENCE.ACTOR),
            Tok(AI_DATA_TYPE.FUNCTION, 201), Tok(AI_DATA_TYPE.OPERATOR, (int)AI_DATA_OPERATOR.SUB) };

        Assert.Equal(50, new CCalcStack().Calc(tokens, tokens.Length, null, actor, target, null).GetInt());
    }

    // A PARTY block runs its body once per living hero of the AI's list and succeeds when as many
    // heroes as the threshold pushed before it pass: "at least one hero below 50 HP".
    [Fact]
    public void CalcStackPartyBlockCountsHeroesUpToTheThreshold()
    {
        ACTION_CHAR_LIST head = new ACTION_CHAR_LIST();
        ACTION_CHAR_LIST last = head;
        int[] hps = { 80, 30, 90 };
        foreach (int hp in hps)
        {
            last.nextQueue = Entry(Unit(GROUP_ID.HEROES, hp, 10, 10));
            last = last.nextQueue;
        }
        VARIANT_DATA[] anyHeroBelow50 = {
            Tok(AI_DATA_TYPE.INT, 1), Tok(AI_DATA_TYPE.SENTENCE, (int)AI_DATA_SENTENCE.PARTY),
            Tok(AI_DATA_TYPE.FUNCTION, 201), Tok(AI_DATA_TYPE.INT, 50), Tok(AI_DATA_TYPE.OPERATOR, (int)AI_DATA_OPERATOR.LESS),
            Tok(AI_DATA_TYPE.SENTENCE, (int)AI_DATA_SENTENCE.PARTY) };
        CCalcStack calc = new CCalcStack();

        Assert.Equal(1, calc.Calc(anyHeroBelow50, 6, head, head.nextQueue, head.nextQueue, null).GetInt());

        head.nextQueue.nextQueue.pCharInfo.sts_param.hp[1] = 70;
        Assert.Equal(0, calc.Calc(anyHeroBelow50, 6, head, head.nextQueue, head.nextQueue, null).GetInt());
    }

    // The shipped action scripts (bin_ext/actinfo_2.txt), which the analysis runs: the attack's is its damage call.
    static void ShippedActionScripts()
    {
        btl_act.LoadActionEffectData(new BytePtr(new byte[65536]), null);
    }

    // The player AI's trial of a hero's attack with the average dice: the character manager holds
    // both units, the analysis works the damage out through the attack's script (its damage call:
    // (100 - 60/2)/2 = 35), and CCalcStack reads it back (502 the damage, 522 the target's HP after
    // it). The trial leaves the target's real HP alone.
    [Fact]
    public void AITrialAttackFeedsTheCalcStackResultGetters()
    {
        ShippedActionScripts();
        MadeUpBattleData data = new MadeUpBattleData();
        dq_battle.monsterAI = data;
        CBattleCharaMan man = new CBattleCharaMan();
        BTL_CHARA_INFO hero = man.GetCharaInfoPtr()[0];
        hero.Copy(Unit(GROUP_ID.HEROES, 50, 100, 20));
        hero.scene_id = 0;
        BTL_CHARA_INFO slime = man.GetCharaInfoPtr()[CBattleCharaMan.MONSTER_SCENE_TOP];
        slime.Copy(Unit(GROUP_ID.MONSTERS1, 100, 10, 60));
        slime.scene_id = CBattleCharaMan.MONSTER_SCENE_TOP;
        hero.ai_params.action_id = ACTION_LIST_E.ATTACK;
        hero.ai_params.p_action_data = data.Act(ACTION_LIST_E.ATTACK);
        hero.ai_params.direction = TARGET_DIR.ENEMY;
        hero.ai_params.range = TARGET_RANGE.ONE;
        hero.ai_params.target_group_id = GROUP_ID.MONSTERS1;
        hero.ai_params.target_group_list_id = 0;

        CBtlActionAnalyze ana = new CBtlActionAnalyze();
        ana.SetBattleCharaMan(man);
        ana.SetActionParamMan(data);
        ana.SetRand(new bcalcRandAvg(0));
        ana.StartAI();
        BTL_ORDER_INFO order = new BTL_ORDER_INFO();
        ana.GetOrderAI(order, hero);
        brsCActionResult result = new brsCActionResult();
        ana.ActionAnalyze(result, order, new ActionEtcResult());
        ana.EndAI();
        result.GetStart();
        brsCAction hit = result.Get();

        VARIANT_DATA[] damage = { Tok(AI_DATA_TYPE.FUNCTION, 502) };
        VARIANT_DATA[] hpAfter = { Tok(AI_DATA_TYPE.FUNCTION, 522) };
        CCalcStack calc = new CCalcStack();
        Assert.Equal(35, calc.Calc(damage, 1, null, Entry(hero), Entry(slime), hit).GetInt());
        Assert.Equal(65, calc.Calc(hpAfter, 1, null, Entry(hero), Entry(slime), hit).GetInt());
        Assert.Equal(100, slime.GetHp());
    }

    // A real (not trial) hit takes the damage off the hero's HP and kills the last hero at 0; the
    // round's check then finds the party wiped out.
    [Fact]
    public void KillingTheLastHeroLosesTheBattle()
    {
        ShippedActionScripts();
        MadeUpBattleData data = new MadeUpBattleData();
        dq_battle.monsterAI = data;
        BTL_CHARA_INFO hero = dq_battle.btlChrMan.GetCharaInfoPtr()[0];
        hero.Copy(Unit(GROUP_ID.HEROES, 20, 10, 60));
        hero.scene_id = 0;
        BTL_CHARA_INFO slime = dq_battle.btlChrMan.GetCharaInfoPtr()[CBattleCharaMan.MONSTER_SCENE_TOP];
        slime.Copy(Unit(GROUP_ID.MONSTERS1, 30, 100, 20));
        slime.scene_id = CBattleCharaMan.MONSTER_SCENE_TOP;
        slime.ai_params.action_id = ACTION_LIST_E.ATTACK;
        slime.ai_params.p_action_data = data.Act(ACTION_LIST_E.ATTACK);
        slime.ai_params.direction = TARGET_DIR.ENEMY;
        slime.ai_params.range = TARGET_RANGE.ONE;
        slime.ai_params.target_group_id = GROUP_ID.HEROES;
        slime.ai_params.target_group_list_id = 0;
        Assert.Equal(BTL_ROUND_RESULT.NONE, btl_playdata._checkZenmetsu(data, dq_battle.btlChrMan, slime));

        CBtlActionAnalyze ana = new CBtlActionAnalyze();
        ana.SetActionParamMan(data);
        ana.SetRand(new bcalcRandAvg(0));
        BTL_ORDER_INFO order = new BTL_ORDER_INFO();
        ana.GetOrderAI(order, slime);
        ana.ActionAnalyze(new brsCActionResult(), order, new ActionEtcResult());

        Assert.Equal(0, hero.GetHp());
        Assert.False(hero.IsAlive());
        Assert.Equal(BTL_ROUND_RESULT.LOSE, btl_playdata._checkZenmetsu(data, dq_battle.btlChrMan, slime));
        hero.ClearUnitInfo();
        slime.ClearUnitInfo();
    }

    // The round's order comes from the AI one actor at a time: a unit with two actions this round
    // is handed out twice before the slower one, and the AI's cursor is on the actor.
    [Fact]
    public void RoundOrderTakesEveryActionOfEachUnitInTurn()
    {
        MadeUpBattleData data = new MadeUpBattleData();
        dq_battle.monsterAI = data;
        BTL_CHARA_INFO fast = Unit(GROUP_ID.MONSTERS1, 30, 10, 10);
        BTL_CHARA_INFO slow = Unit(GROUP_ID.HEROES, 30, 10, 10);
        fast.scene_id = CBattleCharaMan.MONSTER_SCENE_TOP;
        slow.scene_id = 0;
        fast.ai_params.p_monster_data = new BTL_MONSTER_PARAM();
        fast.ai_params.action_count_max = 2;
        slow.ai_params.action_count_max = 1;
        data.Line(fast, 10);
        data.Line(slow, 200);

        CBtlActionAnalyze ana = new CBtlActionAnalyze();
        ana.StartOrder(data);
        BTL_ORDER_INFO order = new BTL_ORDER_INFO();
        var got = new System.Collections.Generic.List<BTL_CHARA_INFO>();
        while (ana.GetOrder(order, false))
        {
            Assert.Same(order.GetCharaInfo(), data.getCurrentCharaInfo());
            got.Add(order.GetCharaInfo());
        }

        Assert.Equal(new[] { fast, fast, slow }, got);
    }

    // A made-up monster that rotates through its six slots as a group (ROT_G): slot 0 is empty,
    // so the pick is slot 1, a self-targeted action; the next pick moves on to slot 2.
    [Fact]
    public void MonsterAIPicksTheNextUsableSlotOfItsRotation()
    {
        MadeUpBattleData data = new MadeUpBattleData();
        dq_battle.monsterAI = data;
        data.Act(ACTION_LIST_E.HOIMI).direction = TARGET_DIR.ME;
        BTL_MONSTER_PARAM kind = new BTL_MONSTER_PARAM();
        kind.pattern = (int)PATTERN_AI.ROT_G;
        kind.intelligence = INTELLIGENCE.FOOL;
        kind.aAction = new ushort[] { 0xffff, (ushort)ACTION_LIST_E.HOIMI, (ushort)ACTION_LIST_E.GIRA, 0xffff, 0xffff, 0xffff };
        // The battle's character manager holds the monster: the AI's trial runs are undone with
        // Push/PopCharaInfo, which must keep the decision.
        BTL_CHARA_INFO monster = dq_battle.btlChrMan.GetCharaInfoPtr()[CBattleCharaMan.MONSTER_SCENE_TOP + 2];
        monster.Copy(Unit(GROUP_ID.MONSTERS1, 30, 10, 10));
        monster.scene_id = CBattleCharaMan.MONSTER_SCENE_TOP + 2;
        monster.group_list_id = 2;
        monster.ai_params.p_monster_data = kind;
        monster.ai_params.action_count_max = 1;

        data.reselectAction(monster);
        Assert.Equal(ACTION_LIST_E.HOIMI, monster.ai_params.action_id);
        Assert.Equal(1, monster.ai_params.action_no);
        Assert.Equal(GROUP_ID.MONSTERS1, monster.ai_params.target_group_id);
        Assert.Equal(2, monster.ai_params.target_group_list_id);

        data.reselectAction(monster);
        Assert.Equal(ACTION_LIST_E.GIRA, monster.ai_params.action_id);
        monster.ClearUnitInfo();
    }

    // An action script's call of an external function the table lacks gives 0 in place of its
    // argument: 5 + missing(3) is 5.
    [Fact]
    public void AMissingExternalFunctionGivesZeroInPlaceOfItsArgument()
    {
        bact.vmcode_t[] prog = new bact.vmcode_t[5];
        prog[0].code = bact.CODE._PUSH; prog[0].a = bact.TOKEN.CONST; prog[0].b_i = 5;
        prog[1].code = bact.CODE._PUSH; prog[1].a = bact.TOKEN.CONST; prog[1].b_i = 3;
        prog[2].code = bact.CODE._EXT_CALL; prog[2].a = (bact.TOKEN)1; prog[2].b_i = 9999;
        prog[3].code = bact.CODE._ADD;
        prog[4].code = bact.CODE._END;
        BytePtr bin = new BytePtr(new byte[256]);
        BytePtr w = bin;
        foreach (bact.vmcode_t c in prog) c.Store(ref w);

        bact.ExecuteCode exe = new bact.ExecuteCode();
        exe.SetExtCallInfoTable(new bact.EXT_CALL_INFO[0]);
        exe.load(bin, new bact.STACKDATA[64], 64);
        exe.run();

        Assert.Equal(5, exe.get_reti());
    }

    // A defeated monster the parameter table lacks is still recorded (with no exp or gold).
    [Fact]
    public void AMonsterWithoutParametersIsStillRecordedAsDefeated()
    {
        CMonsterParam shipped = dq_battle_data.btlMonsterParam;
        dq_battle.monsterAI = new MadeUpBattleData();
        dq_battle_data.btlMonsterParam = new CMonsterParam();
        try
        {
            CBtlResultList result = new CBtlResultList();
            result.Initialize();
            Assert.True(result.Add(Unit(GROUP_ID.MONSTERS1, 30, 10, 10), ACTION_LIST_E.ATTACK, null));
            Assert.Equal(1, result.GetDefeatedCount());
        }
        finally
        {
            dq_battle_data.btlMonsterParam = shipped;
        }
    }

    // The impact steps of a play sequence: the position keyword sets the slot's position mode, the
    // rotation keyword its rotation mode, and neither overwrites the other.
    [Fact]
    public void ImpactRotationStepKeepsThePositionMode()
    {
        CBtlPlaySeq shipped = btl_playseq.btlPlaySeq;
        btl_playseq.btlPlaySeq = new CBtlPlaySeq();
        try
        {
            ST_ARG arg = new ST_ARG();
            arg.iprm[0] = 1;
            arg.sprm[0] = "POS_TGT_CTR";
            btl_playseqfunc.BPS_IMPACT2_POS_FUNC(null, null, arg);
            arg.sprm[0] = "ROT_TGT_R";
            btl_playseqfunc.BPS_IMPACT2_ROT_FUNC(null, null, arg);

            Assert.Equal(2, btl_playseq.btlPlaySeq.impact_eff_pos[1]);
            Assert.Equal(1, btl_playseq.btlPlaySeq.impact_eff_rot[1]);
        }
        finally
        {
            btl_playseq.btlPlaySeq = shipped;
        }
    }
}
