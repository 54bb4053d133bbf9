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

    [Fact]
    public void CampaignCodeIsCheckedAgainstTheServerFile()
    {
        string file = Path.Combine(UnityEngine.Application.dataPath, "campaign.json");
        Directory.CreateDirectory(UnityEngine.Application.dataPath);
        File.WriteAllText(file, "{\"campaigns\":[{\"id\":\"AB12\",\"name\":\"Spring\",\"type\":0," +
            "\"start\":\"2000-01-01T00:00:00\",\"end\":\"2999-12-31T23:59:59\"," +
            "\"authCodes\":[{\"code\":\"AB12CDEF\",\"item\":\"{\\\"item\\\":2,\\\"num\\\":30}\"}]}]}");
        try
        {
            CCampaignWrapper wrapper = new CCampaignWrapper();
            wrapper.Init();
            Assert.True(wrapper.StartGetCampaignInfo());
            CCampaignWrapper.CampaignInfo? info = wrapper.GetCampaignInfo();
            Assert.Equal("AB12", info.Value.info[0].campaignId);
            Assert.Equal(2999, info.Value.info[0].endDate.Year);

            Assert.True(wrapper.StartAuthCode("AB12", "AB12CDEF"));
            Assert.Equal("{\"item\":2,\"num\":30}", wrapper.GetAuthCodeResult());

            Assert.True(wrapper.StartAuthCode("AB12", "AB12XXXX"));
            Assert.Null(wrapper.GetAuthCodeResult());
            Assert.Equal(CCampaignWrapper.Campaign_Error.CAMPAIGN_ERROR_AUTH_UNMATCH, wrapper.GetError());
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void CampaignServerUnreachableWithoutItsFile()
    {
        CCampaignWrapper wrapper = new CCampaignWrapper();
        wrapper.Init();
        wrapper.StartGetCampaignInfo();
        Assert.Null(wrapper.GetCampaignInfo());
        Assert.Equal(CCampaignWrapper.Campaign_Error.CAMPAIGN_ERROR_NETWORK, wrapper.GetError());
    }
}
