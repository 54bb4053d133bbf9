/*
 * The tests cover the platform layer: the expansion-file path and licence result, the campaign
 * server, the battery window, and saves written to and read back from slot files. The campaign and
 * battery code read environment variables (CAMPAIGN_FILE, BATTERY_LEVEL, BATTERY_STATE), so each
 * test sets them before the call that reads them and clears them in finally, which means later
 * tests start from the defaults. After each test, xUnit calls Dispose, which removes the system
 * save and slots 2 and 3.
 */
using System;
using System.IO;
using Xunit;

public class PlatformTests : IDisposable
{
    // The save slots and system save the tests write.
    public void Dispose()
    {
        File.Delete(StorageAccessor.getBinaryFilename());
        File.Delete(StorageAccessor.getBinaryFilenameFromSlot(eSaveCommonProcess.Slot02));
        File.Delete(StorageAccessor.getBinaryFilenameFromSlot(eSaveCommonProcess.Slot03));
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
            // There is no path until the file main.1.<folder name>.obb exists, and the finally
            // block removes that file again.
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
        // The licence check fails, reports that it has ended, and leaves a result code other than
        // RESULT_OK.
        Assert.False(GooglePlayDownloader.CheckLicense());
        Assert.True(GooglePlayDownloader.IsEnd());
        Assert.NotEqual(GooglePlayDownloader.RESULT_OK, GooglePlayDownloader.GetResultCode());
    }

    [Fact]
    public void CampaignCodeIsCheckedAgainstTheServerFile()
    {
        // This device's setting names a campaign file of the test's own (the shipped data's campaign.json stays).
        string file = Path.Combine(UnityEngine.Application.dataPath, "test-campaign.json");
        Directory.CreateDirectory(UnityEngine.Application.dataPath);
        Environment.SetEnvironmentVariable("CAMPAIGN_FILE", file);
        // One campaign is written, with an end date far in the future. Its code's item is a JSON
        // string inside the JSON, escaped twice: \\\" in C# becomes \" in the file, and that
        // becomes a plain quote in the value GetAuthCodeResult returns.
        File.WriteAllText(file, "{\"campaigns\":[{\"id\":\"AB12\",\"name\":\"Spring\",\"type\":0," +
            "\"start\":\"2000-01-01T00:00:00\",\"end\":\"2999-12-31T23:59:59\"," +
            "\"authCodes\":[{\"code\":\"AB12CDEF\",\"item\":\"{\\\"item\\\":2,\\\"num\\\":30}\"}]}]}");
        try
        {
            CCampaignWrapper wrapper = new CCampaignWrapper();
            wrapper.Init();
            Assert.True(wrapper.StartGetCampaignInfo());
            // The info comes back as a nullable struct, and .Value would throw if the read had
            // failed.
            CCampaignWrapper.CampaignInfo? info = wrapper.GetCampaignInfo();
            Assert.Equal("AB12", info.Value.info[0].campaignId);
            Assert.Equal(2999, info.Value.info[0].endDate.Year);

            Assert.True(wrapper.StartAuthCode("AB12", "AB12CDEF"));
            Assert.Equal("{\"item\":2,\"num\":30}", wrapper.GetAuthCodeResult());

            // Starting the check still returns true for a wrong code; the mismatch shows up only
            // as a null result and the AUTH_UNMATCH error.
            Assert.True(wrapper.StartAuthCode("AB12", "AB12XXXX"));
            Assert.Null(wrapper.GetAuthCodeResult());
            Assert.Equal(CCampaignWrapper.Campaign_Error.CAMPAIGN_ERROR_AUTH_UNMATCH, wrapper.GetError());
        }
        finally
        {
            File.Delete(file);
            Environment.SetEnvironmentVariable("CAMPAIGN_FILE", null);
        }
    }

    [Fact]
    public void CampaignServerUnreachableWithoutItsFile()
    {
        // The shipped data holds a campaign file: this device's setting names one that is not there.
        Environment.SetEnvironmentVariable("CAMPAIGN_FILE", "no-campaign.json");
        try
        {
            CCampaignWrapper wrapper = new CCampaignWrapper();
            wrapper.Init();
            // When the named file is missing, the read gives no info and the error
            // CAMPAIGN_ERROR_NETWORK.
            wrapper.StartGetCampaignInfo();
            Assert.Null(wrapper.GetCampaignInfo());
            Assert.Equal(CCampaignWrapper.Campaign_Error.CAMPAIGN_ERROR_NETWORK, wrapper.GetError());
        }
        finally
        {
            Environment.SetEnvironmentVariable("CAMPAIGN_FILE", null);
        }
    }

    // The battery window with its nine tweens, shown once at the given device reading.
    private static UITweener[] ShowBattery(string level, string state)
    {
        // The variables are read while Enable runs; finally clears them only after the tweens have
        // been built and returned.
        Environment.SetEnvironmentVariable("BATTERY_LEVEL", level);
        Environment.SetEnvironmentVariable("BATTERY_STATE", state);
        try
        {
            CommonBattery battery = new UnityEngine.GameObject("battery").AddComponent<CommonBattery>();
            UnityEngine.GameObject window = new UnityEngine.GameObject("window");
            battery.windowInstance = window;
            battery.windowPrefabTag = window.AddComponent<PrefabTag>();
            UITweener[] tweens = new UITweener[9];
            // Nine TweenScale components stand in the positions the battery window reads by index.
            for (int i = 0; i < tweens.Length; i++) tweens[i] = window.AddComponent<TweenScale>();
            battery.windowPrefabTag.tweenList = tweens;
            battery.Enable(true);
            return tweens;
        }
        finally
        {
            Environment.SetEnvironmentVariable("BATTERY_LEVEL", null);
            Environment.SetEnvironmentVariable("BATTERY_STATE", null);
        }
    }

    // Bars are tweens 1 to 5 (0 lit, 1 hidden), the charge mark is tween 7.
    private static float[] BarsAndMark(UITweener[] t)
    {
        return new[] { t[1].tweenFactor, t[2].tweenFactor, t[3].tweenFactor, t[4].tweenFactor, t[5].tweenFactor, t[7].tweenFactor };
    }

    [Fact]
    public void CommonBatteryShowsTheDevicesLevel()
    {
        // Level 0.5 lights three of the five bars.
        Assert.Equal(new float[] { 0f, 0f, 0f, 1f, 1f, 0f }, BarsAndMark(ShowBattery("0.5", "0")));
    }

    [Fact]
    public void CommonBatteryWhileChargingShowsOnlyTheMark()
    {
        // In state "1", all five bars and the mark read a factor of 1.
        Assert.Equal(new float[] { 1f, 1f, 1f, 1f, 1f, 1f }, BarsAndMark(ShowBattery("0.5", "1")));
    }

    [Fact]
    public void SaveSlotIsWrittenAndReadBack()
    {
        // A new game's save (the preset the opening script runs).
        CDqSaveData data = new CDqSaveData();
        // The BEGIN preset sets the opening map and the party, and the values set after it check
        // that the flag, stock, recipe and suspend data survive the file.
        savedata.SaveDataCtrl(data, SVCTRL_PRESET.BEGIN);
        data.SetBitFlag(100, true);
        data.MonsterTeam.AddStock(507);
        data.RenkinData.KnowRecipe(17, true);
        data.SuspendData.MapName = "e01";
        Assert.True(data.Save(eSaveCommonProcess.Slot02, null));

        CDqSaveData back = new CDqSaveData();
        // The cast selects the Load overload whose second parameter is a CDqSaveData.
        Assert.True(back.Load(eSaveCommonProcess.Slot02, (CDqSaveData)null));
        Assert.Equal(savedata.MAPNO_OPENING, back.SaveMapNo);
        Assert.True(back.UserData.CheckCharaNowParty(1));
        Assert.True(back.GetBitFlag(100));
        Assert.True(back.MonsterTeam.CheckStock(507));
        Assert.True(back.RenkinData.CheckKnowRecipe(17));
        Assert.Equal("e01", back.SuspendData.MapName);
    }

    [Fact]
    public void CampaignCodeLineGrantsItsItemsToASlot()
    {
        CDqSaveData slot = new CDqSaveData();
        slot.Initialize();
        // Slot 3 must exist on disk before the campaign code can add items to it.
        Assert.True(slot.Save(eSaveCommonProcess.Slot03, null));
        CampaignItem campaign = new CampaignItem();
        Assert.True(campaign.SaveGetCode("AB12CDEF", "{\"item\":2,\"num\":30}"));
        // The lookups below run against the data that LoadSaveData has just reloaded.
        campaign.LoadSaveData();
        string json = null;
        Assert.True(campaign.GetItemByUsedCode("AB12CDEF", ref json));
        // The code is stored but not yet used for slot 3.
        Assert.False(campaign.IsUsedCodeSave((int)eSaveCommonProcess.Slot03, "AB12CDEF"));

        // AddItemAndSave adds the code's items to slot 3's file and marks the code as used for
        // that slot.
        Assert.True(campaign.AddItemAndSave(json, eSaveCommonProcess.Slot03, "AB12CDEF"));

        campaign.LoadSaveData();
        Assert.True(campaign.IsUsedCodeSave((int)eSaveCommonProcess.Slot03, "AB12CDEF"));
        Assert.True(slot.Load(eSaveCommonProcess.Slot03, (CDqSaveData)null));
        // The 30 of item 2 from the code's JSON land in the bag.
        Assert.Equal(30, slot.UserData.CountNumItemNo(GameConst.HUKURO_ID, 2));
        Assert.Equal(1, slot.UserData.CheckBitGotItem(2));
    }

    // The save binder binds the game's own save types and refuses any other (a list of the framework's).
    [Fact]
    public void SaveBinderRefusesTypesOutsideTheGame()
    {
        StorageAccessor.VersionDeserializationBinder binder = new StorageAccessor.VersionDeserializationBinder();
        // The game's own type name binds to its type in the game's assembly.
        Assert.Equal(typeof(CDqSaveData), binder.BindToType(typeof(CDqSaveData).Assembly.FullName, "CDqSaveData"));
        Type list = typeof(System.Collections.Generic.List<int>);
        // List<int> comes from the framework's assembly, so binding it throws
        // SerializationException.
        Assert.Throws<System.Runtime.Serialization.SerializationException>(() => binder.BindToType(list.Assembly.FullName, list.FullName));
    }

    // A system save cut short (the app stopped while writing it) fails to load, and the system data saves again after.
    [Fact]
    public void SystemSaveCutShortDoesNotStopTheNextSave()
    {
        Assert.True(new CSystemSaveData().Save());
        byte[] saved = File.ReadAllBytes(StorageAccessor.getBinaryFilename());
        // The range keeps the first half of the bytes, so a file of 100 bytes is cut to 50.
        File.WriteAllBytes(StorageAccessor.getBinaryFilename(), saved[..(saved.Length / 2)]);
        CSystemSaveData data = new CSystemSaveData();
        Assert.False(data.Load());
        // The save still succeeds after the failed load.
        Assert.True(data.Save());
    }
}
