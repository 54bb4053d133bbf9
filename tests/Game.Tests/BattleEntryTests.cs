using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BattleEntryTests
{
    // Made-up action tables: every action a plain hit on one enemy.
    class MadeUpActions : CMonsterAI
    {
        public MadeUpActions(CMonsterParam monsters)
        {
            m_pActionData = new ACTION_DATA[701];
            for (int i = 0; i < m_pActionData.Length; i++)
            {
                m_pActionData[i] = new ACTION_DATA();
                m_pActionData[i].effectType = ACTION_EFFECT_E.DAMAGE;
                m_pActionData[i].direction = TARGET_DIR.ENEMY;
                m_pActionData[i].range = TARGET_RANGE.ONE;
            }
            m_cActionData = m_pActionData.Length;
            m_pDamageData = new[] { new ACTION_DAMAGE() };
            m_cDamageData = 1;
            m_pActionTable = new[] { new ACTION_TABLE() };
            m_pMonsterParam = monsters;
            System.Array ids = System.Enum.GetValues(typeof(ACTION_STATUS_E));
            m_pActionStatusData = new ACTION_STATUS[ids.Length];
            for (int i = 0; i < ids.Length; i++) m_pActionStatusData[i] = new ACTION_STATUS { action_status_id = (ACTION_STATUS_E)ids.GetValue(i) };
            m_cActionStatusData = ids.Length;
        }
    }

    static void SetField(object obj, string name, object value)
    {
        obj.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(obj, value);
    }

    // One made-up monster (unit 101, monster id 1) that only attacks: its parameters, and its
    // stats as the monster team table's enemy row (12 HP, the power given, defence 4, agility 5).
    static void MadeUpMonster(short power)
    {
        BTL_MONSTER_PARAM slime = new BTL_MONSTER_PARAM { unique_id = 101, monsterId = 1, level = 1, exp = 5, gold = 3, absolutelyOmiyage = 1 };
        for (int i = 0; i < BTL_MONSTER_PARAM.ACTION_NUM; i++) slime.aAction[i] = (ushort)ACTION_LIST_E.ATTACK;
        SetField(dq_battle_data.btlMonsterParam, "m_pMonsterParamHeader", new BTL_MONSTER_PARAM_HEADER { monster_num = 1 });
        SetField(dq_battle_data.btlMonsterParam, "m_pMonsterParam", new[] { slime });
        SetField(dq_battle_data.btlMonsterParam, "m_pMonsterActionTable", new[] { new BATTLE_TABLE() });

        MemoryStream ms = new MemoryStream();
        BinaryWriter w = new BinaryWriter(ms);
        w.Write((short)101); w.Write((byte)0); w.Write((byte)0);
        for (int i = 0; i < 5; i++) w.Write((short)0);                 // turn .. rate_of_escape
        w.Write((short)0);                                              // padding
        short[] enemy = { 0, 12, 0, 0, 0, power, 0, 4, 0, 5, 0, 0 };        // a*10, b pairs; level c, d
        for (int row = 0; row < 2; row++) foreach (short v in enemy) w.Write(v);
        BytePtr p = new BytePtr(ms.ToArray());
        MONSTER_TEAM_INFO_EX ex = new MONSTER_TEAM_INFO_EX();
        ex.Load(ref p);
        SetField(dq_battle_data.btlMonsterTeamInfoEx, "m_buf", new MONSTER_TEAM_INFO_EX_HEADER { num = 1, dat = new[] { ex } });
        dq_battle.monsterAI = new MadeUpActions(dq_battle_data.btlMonsterParam);
        dq_battle.BtlMess.AllocWork(null);                  // as the battle data load does
        btl_playdata.AssignLvUpInfo(null);
    }

    // The main mode booted with a new game's party (the hero at 150 of 200 HP, the power given)
    // and a scout encounter with two made-up monsters set through btl_cmn; the loop is stepped
    // into the battle (walking sees the flag, then the pre-battle sets the battle up).
    static IEnumerator StartScoutBattle(int heroPower, short monsterPower)
    {
        IEnumerator it = CoreTests.BootMainMode(boot => boot.AddComponent<AfterBattle>());   // the battle UI's result window
        it.MoveNext();
        savedata.SaveDataCtrl(dq_main.SaveData, SVCTRL_PRESET.BEGIN);
        DQ_PERSON_STATUS_PARAM hero = dq_main.SaveData.UserData.GetUnitParamCharaID(0);
        hero.SetHpMax(200);
        hero.SetHp(150, 0);
        hero.SetCharaParam((int)CHARA_PARAM.POWER, heroPower);
        hero.SetCharaParam((int)CHARA_PARAM.MAMORI, 10);
        hero.SetCharaParam((int)CHARA_PARAM.SPEED, 10);
        MadeUpMonster(monsterPower);

        ENCOUNT_MONSTER_LIST list = new ENCOUNT_MONSTER_LIST();
        list.groupCount = 1;
        list.info[0].monsterID = 1;
        list.info[0].monsterCount = 2;
        Assert.True(btl_cmn.ScoutEncount(list));
        it.MoveNext();
        it.MoveNext();
        return it;
    }

    static void RunToTheEnd(IEnumerator it)
    {
        for (int i = 0; i < 50 && dq_main.IsBattleMode(true); i++) it.MoveNext();
        Assert.False(btl_cmn.IsRunBattle());
        Assert.True(dq_main.IsWalkLoop());
    }

    static void LeaveNothingBehind()
    {
        dq_battle.BtlResult.Initialize();
        dq_battle_data.btlMonsterParam = new CMonsterParam();
        dq_battle_data.btlMonsterTeamInfoEx = new CMonsterTeamInfoEx();
    }

    // A scout battle through dq_main's battle mode: the party (entering the attack command, the
    // player AI's data not being loaded) wins it round by round, its HP goes back to the save
    // data, the victory step pays both monsters' gold, and dq_main is walking again with the
    // battle flag cleared.
    [Fact]
    public void ScoutBattleRunsToTheWinAndBackToWalking()
    {
        IEnumerator it = StartScoutBattle(40, 8);
        CUserData user = dq_main.SaveData.UserData;
        int money = user.Money;
        Assert.True(dq_main.IsBattleMode());
        Assert.Equal(2, dq_battle.btlChrMan.GetAliveMonsters().Count);

        RunToTheEnd(it);

        Assert.Equal(BTL_ROUND_RESULT.WIN, dq_battle.BtlResult.GetResultCode());
        Assert.Equal(dq_battle.btlChrMan.GetCharaInfoPtrScene(0).GetHp(), user.GetHp(0));
        Assert.True(user.GetHp(0) < 150);                  // the monsters hit back
        Assert.Equal(money + 2 * 3, user.Money);
        LeaveNothingBehind();
    }

    // A party that cannot hurt the monsters is wiped out: the defeat step brings it back to life
    // and takes half its money (the odd coin kept), and the field resumes.
    [Fact]
    public void WipedOutPartyIsHealedAndLosesHalfItsMoney()
    {
        IEnumerator it = StartScoutBattle(0, 250);
        CUserData user = dq_main.SaveData.UserData;
        user.Money = 101;

        RunToTheEnd(it);

        Assert.Equal(BTL_ROUND_RESULT.LOSE, dq_battle.BtlResult.GetResultCode());
        Assert.True(user.GetHp(0) > 0);
        Assert.Equal(51, user.Money);
        LeaveNothingBehind();
    }
}
