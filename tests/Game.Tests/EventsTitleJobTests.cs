using System;
using System.IO;
using UnityEngine;
using Xunit;
using static TitleTaps;

/// <summary>Events and title, from README's start by taps: e01's points 1350-1359 and the title's jobs.</summary>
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

    // The five-choice panel's point (65,0,-65; program 1351: message 1003, then _RYUJINO_PRIZE): each row tapped twice and
    // confirmed (yes) is the choice the script reads (_GET_MES_SELECT_IDX), with its list number (a new game's five:
    // the prizes 2-5 and 6).
    [Fact]
    public void TheFiveChoicePanelTakesEachOfItsChoices()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        for (int row = 0; row < 5; row++)
        {
            EventsJobTests.TapTheBalloonAt(65f, -65f);
            for (int i = 0; i < 60 && !MessageWindowManager.IsOpened(); i++) GameHost.Step();
            GameHost.Step(5);
            GameHost.Tap(GameHost.MessageWindowTapPoint());
            for (int i = 0; i < 60 && Find("Panel5/Item" + row) == null; i++) GameHost.Step();
            GameHost.Step(10);
            GameHost.Tap(Find("Panel5/Item" + row));
            GameHost.Step(5);
            GameHost.Tap(Find("Panel5/Item" + row));
            for (int i = 0; i < 60 && MessageWindowManager.Instance.WindowControl.WindowStyle != MessageWindow.Style.MessageWithSelect2; i++) GameHost.Step();
            GameHost.Step(10);
            GameHost.Tap(MessageWindowManager.Instance.WindowControl.windowPrefabTag.setInvokeList[1].gameObject);
            for (int i = 0; i < 60 && !dq_main.IsWalkLoop(); i++) GameHost.Step();
            Assert.Equal(row, MessageWindowControl.LastSelectButton);
            Assert.Equal(row + 2, iSelect3overUI.mnSelectRyujinListNo);
        }
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The new game's preset (_SAVE_DATA_CTRL BEGIN, e01's event 1000) puts the world map, item 343, in the bag: the item
    // table holds it.
    [Fact]
    public void ANewGamesBagHoldsTheMapItem()
    {
        GameHost.Field();
        Assert.Equal(1, dq_main.SaveData.UserData.PartyItemData.CountNumItemNo(GameConst.HUKURO_ID, 343));
        Assert.Equal("343", itemdata.GetItemListInfo(343).name);
    }

    // Removed storage (the device stand-in's EXTERNAL_STORAGE_STATE) holds no file, though the expansion file lies in its
    // folder: the startup screen asks to download it, and its yes finds no storage: the storage message (the download
    // screen's table, entry 7: the window shows its first page), whose OK quits.
    [Fact]
    public void RemovedStorageStopsTheStartWithItsMessage()
    {
        string dir = GooglePlayDownloader.GetExpansionFilePath();
        Directory.CreateDirectory(dir);
        string obb = dir + "/main.1." + Path.GetFileName(dir) + ".obb";
        File.WriteAllBytes(obb, new byte[] { 1 });
        Environment.SetEnvironmentVariable("EXTERNAL_STORAGE_STATE", "removed");
        try
        {
            Program.RegisterScenes();
            Application.LoadLevel("Startup");
            GameHost.Step(100);
            Assert.Equal("Startup", Application.loadedLevelName);
            GameHost.Tap(Find("CommonWindow/Button1"));         // yes, download
            GameHost.Step(30);
            Assert.StartsWith(DownloadUIData.msgJapanese[7].Split('\n')[0], Find("CommonWindow/Label0").GetComponent<UILabel>().text);
            GameHost.Tap(Find("CommonWindow/Button0"));         // OK
            for (int i = 0; i < 100 && !Application.QuitRequested; i++) GameHost.Step();
            Assert.True(Application.QuitRequested);
        }
        finally
        {
            Environment.SetEnvironmentVariable("EXTERNAL_STORAGE_STATE", null);
            File.Delete(obb);
        }
    }

    // The device set to another language (GAME_LANGUAGE fr): the language set at the start (lang_func.SetLanguageCode,
    // which makes every language the game's Japanese) starts its font, which replaces the UI's default font once the
    // resident resources are up, and the icon fonts.
    [Fact]
    public void AnotherLanguagesFontReplacesTheDefaultFont()
    {
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", "fr");
        try
        {
            GameHost.Field();
            UIFont font = Resources.Load<UIFont>("UI/Common/Font");
            Assert.NotNull(font.replacement);
            Assert.Equal("FontX32_JPN_Font", font.replacement.name);
            Assert.True(NGUIResource.Instance.IsLoaded("NGUI/Common/GUnit_single"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_LANGUAGE", null);
        }
    }

    // The ending movie's point (125,0,-65; program 1352: _LOAD_MOVIE "ENDING", the default 2-s movie): the staff roll
    // opens over it, shows its fade page, then scrolls its lines up over the playing movie, paced to its length, and
    // ends with it.
    [Fact]
    public void TheStaffRollScrollsOverTheMovieAndEndsWithIt()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        EventsJobTests.TapTheBalloonAt(125f, -65f);
        StaffRollUI roll = null;
        for (int i = 0; i < 30 && roll == null; i++)
        {
            GameHost.Step();
            roll = StateFlowBaseTemplate<StaffRollUI, StaffRollStatus>.Get();
        }
        Assert.NotNull(roll);
        for (int i = 0; i < 60 && roll._staffRollWindow.ScrollPageIndex < 1; i++) GameHost.Step();
        Transform scroll = roll._staffRollWindow.windowPrefabTag.tweenList[0].transform;
        Assert.Contains(scroll.GetComponentsInChildren<UILabel>(), label => label.text == "Title");
        float from = scroll.localPosition.y;
        GameHost.Step(20);
        Assert.True(scroll.localPosition.y > from + 100f);
        Assert.Equal(CM.CM_EVENT, dq_main.GetMainCtrlMode());      // the movie plays on
        for (int i = 0; i < 120 && !dq_main.IsWalkLoop(); i++) GameHost.Step();
        GameHost.Step();
        Assert.True(dq_main.IsWalkLoop());
        Assert.Null(StateFlowBaseTemplate<StaffRollUI, StaffRollStatus>.Get());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The party chat: e01's point (0,0,-70; program 1353) names the chat's files (event/ptt/e01), as a town's script
    // does; the menu's talk starts the chat with the members' touch areas: the companion's (his chat model's size in
    // chara/dq_ptalk2_6.pak, mapped from the GUI's base space onto the screen), tapped, shows his line (message 1 of the
    // chat's messages: member 1 at the story's progress 1), which a tap pages away.
    [Fact]
    public void InThePartyChatATapOnTheCompanionShowsHisLine()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        EventsJobTests.TapTheBalloonAt(0f, -70f);
        GameHost.PlayEvent();
        GameHost.Step(10);
        GameHost.OpenMenu();
        GameHost.Tap(new Vector2(820, 320));                    // talk
        GameHost.Step(60);
        Bounds touch = System.Array.Find(UnityEngine.Object.FindObjectsOfType<PartyMemberTouchInput>(), t => t.name == "Touch1").GetComponent<BoxCollider>().bounds;
        Assert.True(touch.size.x > 0f && touch.size.y > 0f);
        GameHost.Tap(new Vector2(Screen.width / 2f + touch.center.x, Screen.height / 2f + touch.center.y));
        for (int i = 0; i < 60 && !MessageWindowManager.IsOpened(); i++) GameHost.Step();
        GameHost.Step(5);
        Assert.Equal("1", MessageWindowManager.Instance.WindowControl.targetMessageArea.text);
        GameHost.Tap(GameHost.MessageWindowTapPoint());
        for (int i = 0; i < 60 && MessageWindowManager.IsOpened(); i++) GameHost.Step();
        Assert.False(MessageWindowManager.IsOpened());
        Assert.Equal(LM.LM_PARTYTALK, dq_main.MainLoopMode);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
