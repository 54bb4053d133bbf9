using UnityEngine;
using Xunit;
using static TitleTaps;

/// <summary>Events and title (issue 32), from README's start by taps: e01's points 1350-1359 and the title's jobs.</summary>
[Collection(GameHostCollection.Name)]
public class EventsTitleJobTests
{
    // The ending save's point: log 1 written with the map the ending leaves (c03i02), from the point's tap.
    [Fact]
    public void TheEndingSavesPointWritesLog1()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        SaveDataAccessor.ForNormal.delete(eSaveCommonProcess.Slot01);
        EndingSaveIntoLog1();
        Assert.Equal(TitleJobTests.Walking, Program.LoopMode());
        Assert.True(dq_main.SaveData.Load(eSaveCommonProcess.Slot01, null));
        Assert.Equal(dq_mapinfo.SearchMapNo("c03i02"), dq_main.SaveData.SaveMapNo);
        Assert.Equal(exceptions, GameHost.Exceptions);
        SaveDataAccessor.ForNormal.delete(eSaveCommonProcess.Slot01);
    }
}
