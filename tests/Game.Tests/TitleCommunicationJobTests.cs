using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;
using static TitleTaps;

/// <summary>The title's communication screen: campaign codes and the cloud backup (see TitleJobTests).</summary>
[Collection(GameHostCollection.Name)]
public class TitleCommunicationJobTests
{
    [Fact]
    public void CommunicationListsTheCampaignsAndTheCloudBackupSavesAndRestores()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        BackToTitle();
        GameHost.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
        GameHost.Step(8);
        GameHost.Tap(Program.TitleCommunication);
        GameHost.Step(40);
        Assert.Equal("65300", Message());      // the top menu

        GameHost.Tap(Find("Common/Top/TopMenu/Get"));
        GameHost.Step(40);
        string codes = Find("CodeDisplay/Text").GetComponent<UILabel>().text;
        Assert.Contains("Spring campaign", codes);
        Assert.Contains("SPRGABCDEFGHJKLM", codes);
        Assert.Contains("Summer campaign", codes);
        Assert.Contains("SUMRNPQRSTUVWXYZ", codes);
        GameHost.Tap(Find("BackButton"));
        GameHost.Step(30);

        Cloud("Save");
        Assert.Equal("65313", Message());      // saved
        Assert.NotEmpty(System.IO.Directory.GetFiles(System.IO.Path.Combine(Application.dataPath, "Cloud")));
        GameHost.Tap(Find("Common/OK/OK"));
        GameHost.Step(30);
        Cloud("Load");
        Assert.Equal("65317", Message());      // restored
        GameHost.Tap(Find("Common/OK/OK"));
        GameHost.Step(30);

        GameHost.Tap(Find("BackButton"));       // back to the title's top menu, then a new adventure
        GameHost.Step(30);
        GameHost.Tap(Program.TitleAdventure);
        GameHost.Step(8);
        GameHost.Tap(Program.TitleNewGame);
        for (int i = 0; i < 400 && dq_main.GetMainCtrlMode() != CM.CM_EVENT; i++) GameHost.Step();
        GameHost.PlayEvent();                   // the opening event
        Assert.Equal(TitleJobTests.Walking, Program.LoopMode());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The spring code taken for log 1 in an earlier start (the host in a process of its own, on the same device:
    // savedata.bin keeps the code), then the summer code for log 1 now is granted.
    [Fact]
    public void AnotherCodeForTheLogThatTookOneInAnEarlierStartIsGranted()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        EndingSaveIntoLog1();
        EarlierStart("SPRGABCDEFGHJKLM");
        TitleCampaignJobTests.OpenTheCodeInput();
        TitleCampaignJobTests.Type("SUMRNPQRSTUVWXYZ");
        TitleCampaignJobTests.DecideForLog1();
        Assert.Equal("65326", Message());       // granted
        Assert.True(dq_main.SaveData.Load(eSaveCommonProcess.Slot01, null));
        Assert.Equal(1, dq_main.SaveData.UserData.PartyItemData.CountNumItemNo(GameConst.HUKURO_ID, 3));
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // README's code input for log 1 (the title's tap, communication, code input, the letters, done, decide, yes) in a
    // start of the host's own (as StartTests runs it: the game's statics anew), with the expansion file it looks for.
    private static void EarlierStart(string code)
    {
        string dir = GooglePlayDownloader.GetExpansionFilePath(), obb = dir + "/main.1." + Path.GetFileName(dir) + ".obb";
        File.WriteAllBytes(obb, new byte[] { 1 });
        var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet") { RedirectStandardOutput = true };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
        string taps = "600 --touch 200:480,320 --touch 210:480,200 --touch 250:480,440 --touch 360:860,570 --touch 430:480,120 --touch 470:330,170";
        for (int i = 0; i < code.Length; i++)
            taps += string.Format(" --touch {0}:{1},{2}", 280 + 4 * i, 150 + 110 * ((code[i] - 'A') % 7), 420 - 70 * ((code[i] - 'A') / 7));
        foreach (string arg in taps.Split(' ')) start.ArgumentList.Add(arg);
        using (Process host = Process.Start(start))
        {
            host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            Assert.Equal(0, host.ExitCode);
        }
        File.Delete(obb);
    }

    // The cloud menu's save or load, confirmed, until the result shows.
    private static void Cloud(string button)
    {
        GameHost.Tap(Find("Common/Top/TopMenu/Cloud"));
        GameHost.Step(30);
        GameHost.Tap(Find("Common/Top/CloudMenu/" + button));
        GameHost.Step(30);
        GameHost.Tap(Find("Common/YesNo/Yes"));
        GameHost.Step(60);
    }

    private static string Message()
    {
        return Find("Communication/Common/Message").GetComponent<UILabel>().text;
    }
}
