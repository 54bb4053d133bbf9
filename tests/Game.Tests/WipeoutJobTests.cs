using Xunit;

/// <summary>
/// After the party is wiped out: the lost battle's result where the field and its events read it.
/// </summary>
[Collection(GameHostCollection.Name)]
public class WipeoutJobTests
{
    // Four of monster 3 (unit 901) wipe a new game's party out; back on the walk, the battle's result
    // (what an event's _GET_BATTLE_RESULT pushes) is the loss.
    [Fact]
    public void ALostBattlesResultReachesTheField()
    {
        GameHost.Field();
        savedata.SaveDataCtrl(dq_main.SaveData, SVCTRL_PRESET.BEGIN);
        user_param.HealPartyAllParamAll(3);
        ENCOUNT_MONSTER_LIST list = new ENCOUNT_MONSTER_LIST();
        list.groupCount = 1;
        list.info[0].monsterID = 3;
        list.info[0].monsterCount = 4;
        Assert.True(btl_cmn.ScoutEncount(list));
        for (int i = 0; i < 10 && !dq_main.IsBattleMode(); i++) GameHost.Step();
        for (int i = 0; i < 3000 && !dq_main.IsWalkLoop(); i++)   // the rounds' plays step their hits
        {
            if (GameHost.BattleTopMenuWaits())
            {
                GameHost.Tap(BattleTopMenu_V2.Get().windowControl.windowPrefabTag.setInvokeList[0].gameObject);   // fight
            }
            else if (MessageWindowManager.IsOpened())
            {
                GameHost.Step(10);
                GameHost.Tap(GameHost.MessageWindowTapPoint());
            }
            else GameHost.Step();
        }
        Assert.True(dq_main.IsWalkLoop());
        Assert.Equal(BTL_ROUND_RESULT.LOSE, btl_ext_func.GetBattleResult());
    }
}
