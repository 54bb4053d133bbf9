using UnityEngine;
using Xunit;
using static TitleTaps;

/// <summary>The title's communication screen: campaign codes and the cloud backup (issue 17; see TitleJobTests).</summary>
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
