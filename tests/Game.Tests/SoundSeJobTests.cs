using StandIns;
using UnityEngine;
using Xunit;

// The system sounds (SoundJobTests' start, in a process of its own).
[Collection(GameHostCollection.Name)]
public class SoundSeJobTests
{
    // The message window's button at path, when it is up (else null).
    private static GameObject WindowButton(string path)
    {
        Transform found = MessageWindowManager.Instance._window.windowInstance.transform.Find(path);
        return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
    }

    // A choice opening in the message window (the inn's question, the inn opened as a town's event opens it)
    // plays the selector's system sound (SY_OPEN_SELECT): a sound of the system bank starts beside the BGM.
    [Fact]
    public void ChoiceOpeningPlaysItsSystemSound()
    {
        SoundJobTests.Start("DebugStart", "MAIN (LM_WALK, CM_PAD)");
        for (int i = 0; i < 100 && SdSoundLibrary.PlayingBanks().Count == 0; i++) GameHost.Step();
        int bgm = Assert.Single(SdSoundLibrary.PlayingBanks());
        dq_menu.DQCmdArg.callmode = DQ_CMD.DQ_CMD_INN;
        dq_menu.DQCmdArg.initvol[0] = 3;
        dq_main.OpenMenu(DQ_CMD.DQ_CMD_INN, LM.LM_MENU_EVENT);
        for (int i = 0; i < 120 && WindowButton("Buttons2/Left") == null; i++) GameHost.Step();
        Assert.NotNull(WindowButton("Buttons2/Left"));
        Assert.Equal(2, SdSoundLibrary.PlayingBanks().Count);
    }
}
