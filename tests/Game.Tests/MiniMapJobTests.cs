using UnityEngine;
using Xunit;

/// <summary>
/// The field's map button (ButtonPanel's Map, screen (920,610)) opens the minimap (MiniMap on the direct map's
/// child tag); its close (DirectMap/Close, screen (810,440)) closes it, and the hero walks on.
/// </summary>
[Collection(GameHostCollection.Name)]
public class MiniMapJobTests
{
    [Fact]
    public void MapButtonOpensAndClosesTheMiniMap()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        GameHost.Tap(new Vector2(920f, 610f));
        GameHost.Step(30);
        Assert.True(guidmap.isMiniMapOpen);
        Assert.False(UICamera.IsBlockInput());
        GameHost.Tap(new Vector2(810f, 440f));
        GameHost.Step(30);
        Assert.False(guidmap.isMiniMapOpen);
        Assert.Equal("MAIN (LM_WALK, CM_PAD)", Program.LoopMode());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
