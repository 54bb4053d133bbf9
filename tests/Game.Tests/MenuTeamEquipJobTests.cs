using UnityEngine;
using Xunit;

/// <summary>
/// The tactics window's monster team and equip, from the walk by taps.
/// </summary>
[Collection(GameHostCollection.Name)]
public class MenuTeamEquipJobTests
{
    // A new game's team is empty: its edit, a tap on the first member panel (empty) takes nothing out and throws nothing;
    // the edit's end writes the still empty team.
    [Fact]
    public void EmptyTeamPanelTapIsHarmless()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        GameHost.OpenMenu();
        GameHost.Tap(new Vector2(820, 380));    // tactics
        GameHost.Step(30);
        GameHost.Tap(new Vector2(580, 175));    // monster team
        GameHost.Step(30);
        GameHost.Tap(new Vector2(780, 70));     // edit
        GameHost.Step(30);
        GameHost.Tap(new Vector2(180, 140));    // the first member panel, empty
        GameHost.Step(5);
        Assert.Equal(exceptions, GameHost.Exceptions);
        GameHost.Tap(new Vector2(780, 140));    // the edit's end
        GameHost.Step(30);
        Assert.Equal(0, dq_main.SaveData.MonsterTeam.GetPartyInfo(0, new int[3]));
        Assert.Equal(typeof(FieldTeamOrganize).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
