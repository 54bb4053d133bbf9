using System.Collections.Generic;
using StandIns;
using UnityEngine;
using Xunit;

// The save jingle (README's start, in a process of its own).
[Collection(GameHostCollection.Name)]
public class SoundJingleJobTests
{
    // The ending's save screen, opened by its point as the ending event's _GOTO_MENU opens it, writing adventure log 1
    // (the left of its three-way choice; yes to overwrite): the screen's init closes the map's BGM (the ending's music is over), the
    // jingle's ME plays while no BGM does and ends with the save; no BGM comes back. The jingle waits on the real
    // clock, as the library's sounds play in real time. Banks added after the BGM's have higher ids (the ME's).
    [Fact]
    public void EndingSaveJinglePlaysItsMeWhileTheBgmIsStoppedUntilTheSaveEnds()
    {
        GameHost.Field();
        int bgm = Assert.Single(SdSoundLibrary.PlayingBanks());
        EventsJobTests.TapTheBalloonAt(35f, -65f);               // its point on e01 (program 1350)
        bool meWithoutBgm = false;
        var clock = System.Diagnostics.Stopwatch.StartNew();
        for (int i = 0; clock.Elapsed.TotalSeconds < 15 && (i < 10 || !dq_main.IsWalkLoop()); i++)
        {
            GameHost.Step();
            System.Threading.Thread.Sleep(5);
            List<int> playing = SdSoundLibrary.PlayingBanks();
            meWithoutBgm |= !playing.Contains(bgm) && playing.Exists(b => b > bgm);
            if (i % 10 != 9 || !MessageWindowManager.IsOpened()) continue;
            MessageWindow.Style style = MessageWindowManager.Instance.WindowControl.WindowStyle;
            int button = style == MessageWindow.Style.MessageWithSelect3 ? 3 : style == MessageWindow.Style.MessageWithSelect2 ? 1 : 0;
            GameHost.Tap(MessageWindowManager.Instance.WindowControl.windowPrefabTag.setInvokeList[button].gameObject);
        }
        GameHost.Step(30);
        Assert.True(meWithoutBgm);
        Assert.DoesNotContain(SdSoundLibrary.PlayingBanks(), b => b >= bgm);
        SaveDataAccessor.ForNormal.delete(eSaveCommonProcess.Slot01);    // the other tests' title finds no log of this one
    }

    // The church's prayer (the priest's program 1300, _GOTO_MENU(10, 1), booted as his balloon's tap boots it), adventure
    // log 3: the save jingle pauses the town's BGM and plays its ME; once the save and the ME are over the BGM plays on
    // (taps: pray, log 3, the message window between).
    [Fact]
    public void ChurchPrayerJinglePausesTheBgmPlaysItsMeThenTheBgmPlaysOn()
    {
        GameHost.Field();
        int bgm = Assert.Single(SdSoundLibrary.PlayingBanks());
        SaveDataAccessor.ForNormal.delete(eSaveCommonProcess.Slot03);
        dq_main.EvBoot.SetBootTask(1, 1300);
        bool meWithoutBgm = false;
        var clock = System.Diagnostics.Stopwatch.StartNew();
        for (int i = 0; clock.Elapsed.TotalSeconds < 15 && !(meWithoutBgm && SdSoundLibrary.PlayingBanks().Contains(bgm)); i++)
        {
            GameHost.Step();
            System.Threading.Thread.Sleep(2);
            List<int> playing = SdSoundLibrary.PlayingBanks();
            meWithoutBgm |= !playing.Contains(bgm) && playing.Exists(b => b > bgm);
            if (i % 10 != 9 || SaveDataAccessor.ForNormal.exist(eSaveCommonProcess.Slot03)) continue;
            GameObject tap = Up("Church/Pray/ChurchPray(Clone)/Save3") ?? Up("Church/TopMenu/ChurchTopMenu(Clone)/Pray");
            if (tap != null) GameHost.Tap(tap);
            else if (MessageWindowManager.IsOpened()) GameHost.Tap(GameHost.MessageWindowTapPoint());
        }
        Assert.True(meWithoutBgm);
        Assert.Contains(bgm, SdSoundLibrary.PlayingBanks());
        SaveDataAccessor.ForNormal.delete(eSaveCommonProcess.Slot03);
    }

    // A button of the church's screens that is up and takes taps (else null).
    private static GameObject Up(string path)
    {
        Transform t = SubMenuPrefabs.Instance.shopRoot.transform.Find(path);
        return t != null && t.gameObject.activeInHierarchy && t.position.y > -500f && t.GetComponent<BoxCollider>().enabled ? t.gameObject : null;
    }
}
