using StandIns;
using UnityEngine;
using Xunit;

// A menu key's system sound (README's start, in a process of its own).
[Collection(GameHostCollection.Name)]
public class SoundKeyJobTests
{
    private static GameObject Obj(string path)
    {
        return GameHost.Shown(SubMenuPrefabs.Instance.shopRoot.transform.Find(path));
    }

    // The bank's deposit pad (opened as a town's event opens the bank): a tap on a digit key plays the key's system
    // sound (its UIButtonSound, SY_OK while a digit can go in).
    [Fact]
    public void BankPadKeyPlaysItsSystemSound()
    {
        GameHost.Field();
        dq_main.SaveData.UserData.Money = 100;
        dq_menu.DQCmdArg.callmode = DQ_CMD.DQ_CMD_BANK;
        dq_main.OpenMenu(DQ_CMD.DQ_CMD_BANK, LM.LM_MENU_EVENT);
        const string pad = "Bank/Colculator/BankColculator(Clone)/";
        for (int i = 0; i < 600 && Obj(pad + "Key3") == null; i++)
        {
            if (i % 10 != 9) GameHost.Step();
            else if (Obj("Bank/TopMenu/BankTopMenu(Clone)/Deposit") != null) GameHost.Tap(Obj("Bank/TopMenu/BankTopMenu(Clone)/Deposit"));
            else if (MessageWindowManager.IsOpened()) GameHost.Tap(GameHost.MessageWindowTapPoint());
        }
        GameHost.Step(20);
        int playing = SdSoundLibrary.PlayingBanks().Count;
        GameHost.Tap(Obj(pad + "Key3"));
        Assert.Equal(playing + 1, SdSoundLibrary.PlayingBanks().Count);
    }
}
