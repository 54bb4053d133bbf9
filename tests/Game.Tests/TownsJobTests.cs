using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The town services, each opened from the walk as a town's event script does (_GOTO_MENU: the mode
/// and its values into dq_menu.DQCmdArg, then the menu for it, as dq_main.StepEvent opens it), and
/// driven by taps on their screens and the message window until the walk goes on.
/// </summary>
public class TownsJobTests
{
    private static void GotoMenu(DQ_CMD mode, params int[] values)
    {
        dq_menu.DQCmdArg.callmode = mode;
        for (int i = 0; i < values.Length; i++) dq_menu.DQCmdArg.initvol[i] = values[i];
        dq_main.OpenMenu(dq_menu.DQCmdArg.callmode, LM.LM_MENU_EVENT);
    }

    // An object of the UI by its path under the screens' root or the message window (null until it is up).
    private static GameObject Ui(string path)
    {
        foreach (GameObject root in new[] { SubMenuPrefabs.Instance.innRoot, MessageWindowManager.Instance._window.windowInstance })
        {
            Transform found = root != null ? root.transform.Find(path) : null;
            if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
        }
        return null;
    }

    // Steps until the object is up, then taps it.
    private static void TapWhenUp(string path)
    {
        for (int i = 0; i < 120 && Ui(path) == null; i++) GameHost.Step();
        Assert.True(Ui(path) != null, path + " is not up");
        GameHost.Step(5);
        GameHost.Tap(Ui(path));
    }

    private static bool Closed()
    {
        return dq_main.MainLoopMode == LM.LM_WALK && dq_menu.menu_info.mode == DQ_CMD.DQ_CMD_OFF;
    }

    // Taps the message window on until the service has closed and the field goes on.
    private static void ClickToTheWalk()
    {
        for (int i = 0; i < 400 && !Closed(); i++)
        {
            if (i % 10 == 9 && Ui("Collider") != null) GameHost.Tap(Ui("Collider"));
            else GameHost.Step();
        }
        Assert.True(Closed());
    }

    private const string Yes = "Buttons2/Left";

    // Inn 3 is listed at 40 G (innlist1.bin): with 30 G the night is refused, with 50 G it is taken
    // at 40 G.
    [Fact]
    public void InnChargesItsListedPrice()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CUserData user = dq_main.SaveData.UserData;
        user.Money = 30;
        GotoMenu(DQ_CMD.DQ_CMD_INN, 3);
        TapWhenUp(Yes);
        ClickToTheWalk();
        Assert.Equal(30, user.Money);

        user.Money = 50;
        GotoMenu(DQ_CMD.DQ_CMD_INN, 3);
        TapWhenUp(Yes);
        ClickToTheWalk();
        Assert.Equal(10, user.Money);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
