using System;
using UnityEngine;
using Xunit;
using static TitleTaps;

/// <summary>The field menu's clock, battery and gold (CommonOther; see TitleJobTests).</summary>
[Collection(GameHostCollection.Name)]
public class TitleHudJobTests
{
    // The device stand-in's battery at 0.5 (three bars of five) and the clock, shown when the menu opens: both slide in on the
    // screen (its top is 320) beside the gold.
    [Fact]
    public void TheMenuShowsTheBatteryLevelAndTheTime()
    {
        Environment.SetEnvironmentVariable("BATTERY_LEVEL", "0.5");
        try
        {
            GameHost.Field();
            int exceptions = GameHost.Exceptions;
            GameHost.OpenMenu();
            GameHost.Step(30);
            Assert.Equal(DateTime.Now.ToString("HH:mm"), Find("CurrentTime/Time").GetComponent<UILabel>().text);
            Assert.Equal(Vector3.one, Find("Battery/Bar3").transform.localScale);
            Assert.Equal(new Vector3(0, 1, 1), Find("Battery/Bar4").transform.localScale);
            float gold = Find("Money").transform.localPosition.y;
            Assert.True(gold < Screen.height / 2f);
            Assert.Equal(gold, Find("CurrentTime").transform.localPosition.y);
            Assert.Equal(gold, Find("Battery").transform.localPosition.y);
            Assert.Equal(exceptions, GameHost.Exceptions);
        }
        finally
        {
            Environment.SetEnvironmentVariable("BATTERY_LEVEL", null);
        }
    }
}
