using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The tactics window's monster team and equip, from the walk by taps.
/// </summary>
[Collection(GameHostCollection.Name)]
public class MenuTeamEquipJobTests
{
    // A new game's team is empty: its edit, a tap on the first member panel (empty) takes nothing out and throws nothing;
    // the edit's end writes the still empty team.
    [Fact]
    public void EmptyTeamPanelTapIsHarmless()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        GameHost.OpenMenu();
        GameHost.Tap(new Vector2(820, 380));    // tactics
        GameHost.Step(30);
        GameHost.Tap(new Vector2(580, 175));    // monster team
        GameHost.Step(30);
        GameHost.Tap(new Vector2(780, 70));     // edit
        GameHost.Step(30);
        GameHost.Tap(new Vector2(180, 140));    // the first member panel, empty
        GameHost.Step(5);
        Assert.Equal(exceptions, GameHost.Exceptions);
        GameHost.Tap(new Vector2(780, 140));    // the edit's end
        GameHost.Step(30);
        Assert.Equal(0, dq_main.SaveData.MonsterTeam.GetPartyInfo(0, new int[3]));
        Assert.Equal(typeof(FieldTeamOrganize).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // Shop 1 sells weapon 10 (10 G): bought for the hero, not equipped at the shop's question. The tactics window's equip
    // opens the item screen on the hero's tab with what he can equip: the weapon, which equip (680,220) equips.
    [Fact]
    public void TacticsEquipListsTheHerosWeaponAndEquipsIt()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CUserData user = dq_main.SaveData.UserData;
        GameHost.Hold(new Vector2(150f, 50f), 17);      // down, then left on the pad to the shop's point (README)
        GameHost.Hold(new Vector2(50f, 150f), 15);
        GameHost.Tap(new Vector2(490f, 321f));  // its balloon
        int answers = 0;
        const string shop = "Shop/", row = "Shop/Buy/ShopBuy(Clone)/List/Page/Row4";
        for (int i = 0; i < 900 && !(answers == 2 && dq_menu.menu_info.mode == DQ_CMD.DQ_CMD_OFF); i++)
        {
            string tap = Array.Find(new[] { "Shop/TopMenu/ShopTopMenu(Clone)/Buy", row, "Shop/CharaSelect/ShopCharaSelect(Clone)/Faces/Face0",
                "Shop/BackClose/ShopBackClose(Clone)/Close" }, path => Up(path) && (answers == 2) == path.EndsWith("Close"));
            GameObject yesNo = MessageWindowManager.IsOpened() ? GameHost.MessageButton(answers == 0 ? "Buttons2/Left" : "Buttons2/Right") : null;
            if (i % 10 != 9) { GameHost.Step(); System.Threading.Thread.Sleep(2); }
            else if (yesNo != null) { GameHost.Tap(yesNo); answers++; }     // buy it: yes; equip it now: no
            else if (tap != null && (i / 10 % 2 == 0 || !MessageWindowManager.IsOpened())) GameHost.Tap(SubMenuPrefabs.Instance.shopRoot.transform.Find(tap).gameObject);
            else if (MessageWindowManager.IsOpened()) GameHost.Tap(GameHost.MessageWindowTapPoint());
        }
        Assert.Equal(10, user.PartyItemData.GetItemAdr(0)[0].item_no);
        Assert.NotEqual(user_param.EquipStatus.EQUIP, user.CheckEquipListNo(0, 0));
        GameHost.Step(30);
        GameHost.OpenMenu();
        GameHost.Tap(new Vector2(820, 380));    // tactics
        GameHost.Step(30);
        GameHost.Tap(new Vector2(580, 450));    // equip
        GameHost.Step(30);
        UIAreaItemPanelRadioButton rows = FieldTool.Get().panelTop.windowPrefabTag.areaItemPanelList[0];
        Assert.Equal(10, rows.listItemsOpt[0]);
        Assert.Equal(0, rows.listItemsOpt[1]);
        GameHost.Tap(new Vector2(260, 460));    // the weapon
        GameHost.Step(10);
        GameHost.Tap(new Vector2(680, 220));    // equip
        GameHost.Step(30);
        Assert.Equal(user_param.EquipStatus.EQUIP, user.CheckEquipListNo(0, 0));
        Assert.Equal(ItemUtility.GetEquipIconName(), rows.listItems[0].GetComponent<ListItemTag>().spriteList[0].spriteName);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    private static bool Up(string path)
    {
        Transform o = SubMenuPrefabs.Instance.shopRoot.transform.Find(path);
        return o != null && o.gameObject.activeInHierarchy && o.position.y > -500f && o.GetComponent<BoxCollider>().enabled;
    }
}
