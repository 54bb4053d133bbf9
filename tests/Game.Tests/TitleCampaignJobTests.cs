using UnityEngine;
using Xunit;
using static TitleTaps;

/// <summary>The title's communication screen takes a campaign code on its keyboard (see TitleJobTests).</summary>
[Collection(GameHostCollection.Name)]
public class TitleCampaignJobTests
{
    // The new game saved into adventure log 1 (which then has used no code); a code of no campaign of
    // data/campaign.json is refused and asked again; the spring campaign's code grants its three herbs (item 2) to log 1.
    [Fact]
    public void AWrongCodeIsRefusedTheRightOneGrantsItsItems()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        EndingSaveIntoLog1();
        OpenTheCodeInput();
        Type("SPRGABCDEFGHJKLZ");
        Assert.Equal("65328", Message());       // wrong: enter it again?
        GameHost.Tap(Find("Common/YesNo/Yes"));
        GameHost.Step(30);
        GameHost.Tap(Find("KeyBoard/Clear"));
        Type("SPRGABCDEFGHJKLM");
        Assert.EndsWith("x3", Find("SelectData/Items").GetComponent<UILabel>().text);
        DecideForLog1();
        Assert.Equal("65326", Message());       // granted
        Assert.True(dq_main.SaveData.Load(eSaveCommonProcess.Slot01, null));
        Assert.Equal(3, dq_main.SaveData.UserData.PartyItemData.CountNumItemNo(GameConst.HUKURO_ID, 2));
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // Back to the title, its tap, communication, the code input.
    internal static void OpenTheCodeInput()
    {
        BackToTitle();
        GameHost.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
        GameHost.Step(8);
        GameHost.Tap(Program.TitleCommunication);
        GameHost.Step(40);
        GameHost.Tap(Find("Common/Top/TopMenu/Input"));
        GameHost.Step(30);
    }

    // The slot choice's decide (log 1), yes; until the answer shows.
    internal static void DecideForLog1()
    {
        GameHost.Tap(Find("SelectData/Decide"));
        GameHost.Step(30);
        GameHost.Tap(Find("Common/YesNo/Yes"));
        GameHost.Step(60);
    }

    // The code's letters on the keyboard, then done; until the server's answer shows.
    internal static void Type(string code)
    {
        foreach (char c in code)
        {
            GameHost.Tap(Find("KeyBoard/Alphabet/" + c));
            GameHost.Step(2);
        }
        GameHost.Tap(Find("AlphabetInput/Done"));
        GameHost.Step(60);
    }

    private static string Message()
    {
        return Find("Communication/Common/Message").GetComponent<UILabel>().text;
    }
}
