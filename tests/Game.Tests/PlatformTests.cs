using System;
using System.IO;
using Xunit;

public class PlatformTests
{
    [Fact]
    public void BatteryApiReadsTheDevicesLevel()
    {
        Environment.SetEnvironmentVariable("BATTERY_LEVEL", "0.35");
        Environment.SetEnvironmentVariable("BATTERY_STATE", "1");
        try
        {
            BatteryAPI.InitBatteryAPI();
            BatteryInfo info = BatteryAPI.GetBatteryInfo();
            Assert.Equal(0.35f, info.level);
            Assert.Equal((int)BatteryState.CHARGING, info.state);
        }
        finally
        {
            Environment.SetEnvironmentVariable("BATTERY_LEVEL", null);
            Environment.SetEnvironmentVariable("BATTERY_STATE", null);
        }
    }

    [Fact]
    public void MainObbPathOnlyForAPresentFile()
    {
        string dir = GooglePlayDownloader.GetExpansionFilePath();
        Assert.NotNull(dir);
        Directory.CreateDirectory(dir);
        // The stand-in's package is the folder's name and its version code 1.
        string file = dir + "/main.1." + Path.GetFileName(dir) + ".obb";
        try
        {
            Assert.Null(GooglePlayDownloader.GetMainOBBPath(dir));
            File.WriteAllBytes(file, new byte[] { 1 });
            Assert.Equal(file, GooglePlayDownloader.GetMainOBBPath(dir));
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void CheckLicenseIsRefused()
    {
        Assert.False(GooglePlayDownloader.CheckLicense());
        Assert.True(GooglePlayDownloader.IsEnd());
        Assert.NotEqual(GooglePlayDownloader.RESULT_OK, GooglePlayDownloader.GetResultCode());
    }
}
