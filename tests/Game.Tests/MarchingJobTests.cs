using UnityEngine;
using Xunit;

/// <summary>
/// The marching order (tactics window, second button): the member panels tapped in the new order
/// reach the save's party order and the menu ends (its screens quit); the field then takes taps again.
/// </summary>
[Collection(GameHostCollection.Name)]
public class MarchingJobTests
{
    [Fact]
    public void TappingTheMembersInANewOrderSwapsThePartyInTheSave()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions, assertions = GameHost.Assertions;
        CUserData user = dq_main.SaveData.UserData;
        int first = user.GetPartyOrder(0), second = user.GetPartyOrder(1);
        Assert.True(first >= 0 && second >= 0 && first != second, first + "," + second);
        GameHost.OpenMenu();
        GameHost.Tap(new Vector2(820, 380));    // tactics
        GameHost.Step(30);
        GameHost.Tap(new Vector2(580, 505));    // marching order
        GameHost.Step(30);
        Assert.Equal(typeof(StrategyRearrangement).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        GameHost.Tap(new Vector2(280, 390));    // the second member's panel: first in the order
        GameHost.Step(30);
        GameHost.Tap(new Vector2(280, 500));    // the first member's panel, now alone at the top: second
        GameHost.Step(60);
        Assert.True(dq_main.IsWalkLoop());     // the order decided, the menu ends
        Assert.Equal(second, user.GetPartyOrder(0));
        Assert.Equal(first, user.GetPartyOrder(1));
        GameHost.OpenMenu();                    // the field takes taps again: the command button opens the menu
        Assert.Equal(typeof(FieldTopMenu).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        Assert.Equal(assertions, GameHost.Assertions);  // its screens' windows made anew, not over the last menu's
        Assert.False(dq_main.IsWalkLoop());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The pad size: the settings screen's size is applied to the pad (small: drawn and read at three quarters), the
    // menu's screens quit with the menu (the next opens make them anew), and the size kept in a suspend save is applied when the field starts again from the title's resume.
    [Fact]
    public void KeptPadSizeIsAppliedWhenTheFieldStarts()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions, assertions = GameHost.Assertions;
        SetPadSize(new Vector2(260, 400));      // small
        GameHost.OpenMenu();
        GameHost.Tap(FieldTopMenu.Get().windowControl.windowPrefabTag.setInvokeList[5].gameObject);   // suspend save
        TitleTaps.AnswerYes();
        GameHost.Step(60);
        SetPadSize(new Vector2(260, 460));      // large, not saved
        Assert.Equal(assertions, GameHost.Assertions);
        Assert.Equal(100f, FieldGUIManager.GUIPad.radius);
        TitleTaps.BackToTitle();
        GameHost.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
        GameHost.Step(8);
        GameHost.Tap(Program.TitleResume);
        for (int i = 0; i < 400 && !(Program.LoopMode() == TitleJobTests.Walking && mloop.loopInterrupt); i++) GameHost.Step();
        GameHost.Step(10);
        Assert.Equal(75f, FieldGUIManager.GUIPad.radius);
        Assert.Equal(0.75f, FieldGUIManager.GUIPad.transform.localScale.x);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    static void SetPadSize(Vector2 size)
    {
        GameHost.OpenMenu();
        GameHost.Tap(new Vector2(820, 380));    // tactics
        GameHost.Step(30);
        GameHost.Tap(new Vector2(580, 65));     // settings
        GameHost.Step(30);
        GameHost.Tap(size);
        GameHost.Step(5);
        GameHost.Tap(new Vector2(680, 220));    // decide
        GameHost.Step(60);
    }
}
