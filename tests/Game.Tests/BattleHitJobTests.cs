using UnityEngine;
using Xunit;

/// <summary>
/// The battle's hit, from the encounter tile of e01 (README's Battle: a drag to the right of the pad's centre, then
/// fight and the message window, a tap a page): the party's battle places, the defence's cut of a hit, the hit's
/// effect and its damage pop-up.
/// </summary>
[Collection(GameHostCollection.Name)]
public class BattleHitJobTests
{
    /// <summary>A press held right of the pad's centre until the battle starts (README's drag).</summary>
    private static void WalkOntoTheTile()
    {
        for (int i = 0; i < 400 && dq_main.MainLoopMode == LM.LM_WALK; i++)
        {
            Input.FeedMouse(new Vector2(250f, 150f), 0, true);
            EngineLoop.Step();
        }
        GameHost.Step();
    }

    // The battle's start puts the monsters in their row and the party at its places on the battle map's angle (two
    // members: 20 either side of its middle, 100 before the monsters' origin), not where they stood on the field;
    // the walk after the battle goes on from the hero's field place.
    [Fact]
    public void ThePartyStandsAtItsBattlePlaces()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        dqCScene scene = dq_main.GetActiveScene();
        Vector3 field = scene.GetCharacter(user_param.GetPartyCharaID(0)).GetPosition();
        WalkOntoTheTile();
        Vector3 walked = scene.GetCharacter(user_param.GetPartyCharaID(0)).GetPosition();
        for (int i = 0; i < 600 && !GameHost.BattleTopMenuWaits(); i++) GameHost.FightOrPage();
        Assert.True(GameHost.BattleTopMenuWaits());
        Assert.Equal(new Vector3(-20f, 0f, -100f), scene.GetCharacter(user_param.GetPartyCharaID(0)).GetPosition());
        Assert.Equal(new Vector3(20f, 0f, -100f), scene.GetCharacter(user_param.GetPartyCharaID(1)).GetPosition());
        for (int i = 0; i < 1500 && !dq_main.IsWalkLoop(); i++) GameHost.FightOrPage();
        Assert.True(dq_main.IsWalkLoop());
        GameHost.Step(5);
        Assert.Equal(walked, scene.GetCharacter(user_param.GetPartyCharaID(0)).GetPosition());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
