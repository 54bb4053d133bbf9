using UnityEngine;
using Xunit;

/// <summary>
/// The record of battle with the monster dictionary, the skill point allotment and the name entry, through the host's
/// scenes: the field menu's buttons, or a service opened as a town's _GOTO_MENU does, and taps where the layouts under
/// data/Resources/UI place the buttons.
/// </summary>
[Collection(GameHostCollection.Name)]
public class RecordsJobTests
{
    private static void OpenTacticsWindow()
    {
        GameHost.OpenMenu();
        GameHost.Tap(new Vector2(820, 380));
        GameHost.Step(30);
    }

    // The record's top page: its entries' labels (present journey), by their path in the page's layout.
    private static UILabel RecordEntry(int entry)
    {
        RecordOfBattleTopWindow top = RecordOfBattleUI.Get().topWindow;
        return top.windowPrefabTag.transform.Find("Clip/CircularListPageManager/CircularListPage01/Label_Set_Point01/Label" + entry).GetComponent<UILabel>();
    }

    // The monster dictionary's list: its first page's row.
    private static Transform DictionaryRow(int row)
    {
        return RecordOfBattleUI.Get().monsterListWindow.windowPrefabTag.transform.Find("Clip/List/Page0/Row" + row);
    }

    // The tactics window's record button (its fifth row) opens the record of battle, whose top page lists the record's
    // entries (play time 61703, ..., the best damage: none yet, 61722); its monster list button and the dictionary's all
    // monsters button list the dictionary's monsters (bin_ext/slay_monster_list_3.bin: 101 defeated once, its row taken;
    // 102 not yet, the line 60160); back returns to the dictionary's top, the record's, then the tactics window.
    [Fact]
    public void RecordOfBattleListsItsEntries()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        dq_main.SaveData.BattleData.GetMonsterData(101).kill_num = 1;     // monster 101 defeated once
        OpenTacticsWindow();
        GameHost.Tap(new Vector2(580, 340));
        GameHost.Step(40);
        Assert.Equal(typeof(FieldRecordOfBattle).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        Assert.Equal(61703, RecordEntry(0).messageId);
        Assert.Equal(61722, RecordEntry(8).messageId);
        Assert.NotEqual(string.Empty, RecordEntry(0).text);

        GameHost.Tap(new Vector2(480, 120));     // the monster dictionary, all monsters
        GameHost.Step(40);
        GameHost.Tap(new Vector2(300, 580));
        GameHost.Step(40);
        Assert.Equal(2, mons_dic.SudueMonsterList.mDispNum);
        Assert.Equal("_iconMonster", DictionaryRow(0).Find("Icon").GetComponent<UISprite>().spriteName);
        Assert.Equal("60160", DictionaryRow(1).Find("Name").GetComponent<UILabel>().text);
        Assert.False(DictionaryRow(2).Find("Icon").GetComponent<UISprite>().enabled);

        for (int i = 0; i < 3; i++)              // back to the dictionary's top, the record's, the tactics window
        {
            GameHost.Tap(new Vector2(900, 600));
            GameHost.Step(40);
        }
        Assert.Null(RecordOfBattleUI.Get());
        Assert.Equal(typeof(StrategyTopMenuWindow).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // Close in the record (under back) runs the record's own close first, then the menu's: the walk goes on.
    [Fact]
    public void CloseInTheRecordReturnsToTheWalk()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        OpenTacticsWindow();
        GameHost.Tap(new Vector2(580, 340));
        GameHost.Step(40);
        GameHost.Tap(new Vector2(900, 520));
        GameHost.Step(80);
        Assert.Null(RecordOfBattleUI.Get());
        Assert.True(dq_main.IsWalkLoop());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The tactics window's skill button (its sixth row) opens the hero's skill points: plus twice on his first skill
    // kind and decide put 2 of his 5 unspent points into it in the save; back returns to the tactics window.
    [Fact]
    public void SkillPointsAreAllotted()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CUserData user = dq_main.SaveData.UserData;
        SkillUtility.SetRemainSkillPointByOrder(0, 5);
        OpenTacticsWindow();
        GameHost.Tap(new Vector2(580, 285));
        GameHost.Step(30);
        Assert.Equal(typeof(StrategySkillDivideUp).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        GameHost.Tap(new Vector2(600, 400));
        GameHost.Step(5);
        GameHost.Tap(new Vector2(600, 400));
        GameHost.Step(5);
        Assert.Equal(0, user.GetSkillParam(0, 0));
        GameHost.Tap(new Vector2(780, 120));
        GameHost.Step(5);
        Assert.Equal(2, user.GetSkillParam(0, 0));
        Assert.Equal(3, user.GetRemainSkillPoint(0));
        GameHost.Tap(new Vector2(900, 600));
        GameHost.Step(30);
        Assert.Equal(typeof(StrategyTopMenuWindow).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The name command for team 0's name (mode 28, values 0 and 0): the kana keys か (6th) and な (21st) and decide; the
    // name reaches the save and the command hands back 1 (a name decided) in endvol[0].
    [Fact]
    public void KanaNameIsEnteredByTaps()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        GameHost.GotoMenu(DQ_CMD.DQ_CMD_NAMEREGI, 0, 0);
        GameHost.Step(40);
        GameHost.Tap(new Vector2(180, 510));
        GameHost.Step(5);
        GameHost.Tap(new Vector2(180, 360));
        GameHost.Step(5);
        GameHost.Tap(new Vector2(780, 120));
        for (int i = 0; i < 200 && dq_menu.menu_info.mode != DQ_CMD.DQ_CMD_OFF; i++) GameHost.Step();
        Assert.Equal("かな", dq_main.SaveData.MonsterTeam.GetTeamNamePtr(0));
        Assert.Equal(1, dq_menu.DQCmdArg.endvol[0]);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
