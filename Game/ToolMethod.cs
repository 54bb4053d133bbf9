/*
 * Supplies the rules behind the field item menu, reading and changing the save's party data
 * through dq_main.SaveData.UserData. Methods take a party order index and turn it into a character
 * ID with GetPartyOrder before querying items, equip state or curses; where the bag is handled
 * differently, a bag index is checked first. Button layouts come from fixed tables whose rows are
 * picked by survival and equip state, and each style method returns how many of the three slots
 * are not None. The equip methods report success by comparing the returned EquipStatus.
 */
using UnityEngine;

public class ToolMethod
{
    /// <summary>
    /// Both constants equal the slot count of each table row, so the loops read exactly three
    /// entries.
    /// </summary>
    private const int ToolButtonSetMax = 3;
    private const int ButtonSetMax = 3;

    private EquipInfo exchageItemAction;
    private bool willEquip = false;

    public enum ButtonType
    {
        None,
        Use,
        Equip,
        UnEquip,
        Pass,
        Through,
        TRICK,      // 特技を使う（リストの選択履歴では Use と同じ扱い）
        Num
    }

    public enum ToolUseTarget
    {
        None = 0,
        ToPlayer = 1,

        //ここの数字を採番しなおす時は他の採番も見直すこと
        Special0 = 2,
        Special1 = 3,
        Special2 = 4,
        Special3 = 5
    }

    public enum ButtonPassType
    {
        Pass = 0,
        Exchange,
        Add,
    }

    public enum EquipInfo
    {
        None,
        NoEquipNoCurse,
        EquipNoCurse,
        EquipCurse,
    }

    private enum ToolButtonStatus
    {
        EquipableEquiped,
        EquipableNoEquip,
        Disequipable,
        Num
    }

    private enum EquipmentButtonStatus
    {
        Equiped,
        NoEquip,
        NoHave,
        Num
    }

    /// <summary>
    /// Indexed as [alive 0 / dead 1, ToolButtonStatus, slot], with None filling trailing slots. For
    /// example, a dead member holding an equippable item that is not equipped gets Equip, Pass,
    /// None, which counts as 2.
    /// </summary>
    private ButtonType[,,] fieldToolButtonStyle =
    {
        { //生存
            {  //装備できる、装備中
                ButtonType.Use, ButtonType.UnEquip, ButtonType.Pass
            },
            { //装備できる、未装備
                ButtonType.Use, ButtonType.Equip, ButtonType.Pass
            },
            { //装備できない
                ButtonType.Use, ButtonType.Pass, ButtonType.None
            }
        },
        { //戦闘不能
            {  //装備できる、装備中
                ButtonType.UnEquip, ButtonType.Pass, ButtonType.None
            },
            { //装備できる、未装備
                ButtonType.Equip, ButtonType.Pass, ButtonType.None
            },
            { //装備できない
                ButtonType.Pass, ButtonType.None, ButtonType.None
            }
        }
    };

    /// <summary>
    /// A bag index always gets these three buttons, giving a count of 3.
    /// </summary>
    private ButtonType[] fieldToolButtonStyleForBag =
        {
            ButtonType.Use, ButtonType.Pass, ButtonType.Through
        };

    /// <summary>
    /// Rows follow EquipmentButtonStatus. Every row offers Through in the middle slot, so the count
    /// is at least 1.
    /// </summary>
    private ButtonType[,] equipmentButtonStyle =
    {
        {  //装備されている
            ButtonType.UnEquip, ButtonType.Through, ButtonType.None
        },
        { //装備されていない、装備できる
            ButtonType.Equip, ButtonType.Through, ButtonType.None
        },
        { //装備していない、装備できない
            ButtonType.None, ButtonType.Through, ButtonType.None
        }
    };

    /// <summary>
    /// True only when the equip list reports EQUIP for that slot.
    /// </summary>
    public bool IsEquipedTargetInsideIndexItem(int partyOrderIndex, int insideItemIndex)
    {
        bool ret = false;
        CUserData userData = dq_main.SaveData.UserData;
        int charID = userData.GetPartyOrder(partyOrderIndex);
        if (userData.CheckEquipListNo(charID, insideItemIndex) == user_param.EquipStatus.EQUIP)
        {
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// On both paths, buttons is replaced by a new three-slot array. The equippability test runs
    /// first, so an item the character cannot equip lands on the Disequipable row even if the equip
    /// list marks it. For example, a living member with an equipped item gets Use, UnEquip, Pass
    /// and a return of 3.
    /// </summary>
    public int GetToolButtonStyle(int playerOrderIndex, int insideItemIndex, ref ButtonType[] buttons)
    {
        int buttonCount = 0;

        if (GUIUtility.IsBagIndex(playerOrderIndex))
        {
            buttons = new ButtonType[ToolButtonSetMax];
            for (int i = 0; i < ToolButtonSetMax; ++i)
            {
                buttons[i] = fieldToolButtonStyleForBag[i];
                if (buttons[i] != ButtonType.None)
                {
                    ++buttonCount;
                }
            }
        }
        else
        {
            CUserData userData = dq_main.SaveData.UserData;
            int charID = userData.GetPartyOrder(playerOrderIndex);

            // The item is looked up by order index through GUIUtility, while the equip checks use
            // the character ID.
            short itemID = GUIUtility.GetPlayerCarryItem(playerOrderIndex, insideItemIndex);
            int toolButtonStatus = 0;
            if (itemdata.CheckEquipItemChara(itemID, charID) == itemdata.EQ_PARA.NOTEQUIP)
            {
                toolButtonStatus = (int)ToolButtonStatus.Disequipable;
            }
            else if (userData.CheckEquipListNo(charID, insideItemIndex) == user_param.EquipStatus.EQUIP)
            {
                toolButtonStatus = (int)ToolButtonStatus.EquipableEquiped;
            }
            else
            {
                toolButtonStatus = (int)ToolButtonStatus.EquipableNoEquip;
            }

            // A dead member selects the second plane of the table.
            int playerStatus = (GUIUtility.IsPlayerDead(charID) == true) ? 1 : 0;

            buttons = new ButtonType[ToolButtonSetMax];

            for (int i = 0; i < ToolButtonSetMax; ++i)
            {
                buttons[i] = fieldToolButtonStyle[playerStatus, toolButtonStatus, i];
                if (buttons[i] != ButtonType.None)
                {
                    ++buttonCount;
                }
            }
        }

        return buttonCount;
    }

    public bool IsPlayingCurseBGM()
    {
        bool ret = false;
        return ret;
    }

    public void PlayCurseBGM()
    {
    }

    public void StopCurseBGM()
    {
    }

    public void SetItemPassWindow(int passPlayerIndex, int passItemIndex)
    {
    }

    /// <summary>
    /// A bag index always yields Add. For a party member, the target slot decides: item ID 0 gives
    /// Pass, and any other ID gives Exchange.
    /// </summary>
    public ButtonPassType GetButtonPassType(int partyOrderIndex, int targetInsideItemIndex)
    {
        ButtonPassType buttonPassType = ButtonPassType.Pass;
        if (GUIUtility.IsBagIndex(partyOrderIndex) == true)
        {
            buttonPassType = ButtonPassType.Add;
        }
        else
        {
            CUserData userData = dq_main.SaveData.UserData;
            CPartyItemData partyItemData = userData.PartyItemData;
            int charID = userData.GetPartyOrder(partyOrderIndex);
            int targetItemId = partyItemData.GetItemListNo(charID, targetInsideItemIndex);

            if (targetItemId == 0)
            {
                buttonPassType = ButtonPassType.Pass;
            }
            else
            {
                buttonPassType = ButtonPassType.Exchange;
            }
        }
        return buttonPassType;
    }

    public void DisplayMessage()
    {
    }

    /// <summary>
    /// Any nonzero ID counts as able to be cursed; only an ID of 0 returns false.
    /// </summary>
    public bool CanTargetPlayerIndexBeCursed(int targetPlayerIndex)
    {
        int playerID = dq_main.SaveData.UserData.GetPartyOrder(targetPlayerIndex);
        return CanTargetPlayerIDBeCursed(playerID);
    }

    public bool CanTargetPlayerIDBeCursed(int unitID)
    {
        bool ret = false;
        if (unitID != 0)
        {
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Success requires RemoveEquip to report RELEASE; any other status returns false.
    /// </summary>
    public bool UnEquipPlayerCarryItem(int targetPlayerIndex, int targetInsideItemIndex)
    {
        bool ret = false;
        CUserData userData = dq_main.SaveData.UserData;
        int PlayerID = userData.GetPartyOrder(targetPlayerIndex);
        CPartyItemData partyItemData = userData.PartyItemData;
        if (partyItemData.RemoveEquip(PlayerID, targetInsideItemIndex) == user_param.EquipStatus.RELEASE)
        {
            ret = true;
        }
        return ret;
    }

    public bool EquipPlayerCarryItem(int targetPlayerIndex, int targetInsideItemIndex)
    {
        bool ret = false;
        CUserData userData = dq_main.SaveData.UserData;
        int PlayerID = userData.GetPartyOrder(targetPlayerIndex);
        CPartyItemData partyItemData = userData.PartyItemData;
        if (partyItemData.EquipItem(PlayerID, targetInsideItemIndex) == user_param.EquipStatus.EQUIP)
        {
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// First clears whatever the member wears in the target item's equip type, then equips the
    /// target. The result reflects only the equip step, not the removal.
    /// </summary>
    public bool UnEquipAndEquipPlayerCarryItem(int targetPlayerIndex, int targetInsideItemIndex)
    {
        bool ret = false;
        CUserData userData = dq_main.SaveData.UserData;
        int PlayerID = userData.GetPartyOrder(targetPlayerIndex);
        CPartyItemData partyItemData = userData.PartyItemData;
        int targetItemId = partyItemData.GetItemListNo(PlayerID, targetInsideItemIndex);
        int equipType = user_param.equip_type_convert2(targetItemId);
        partyItemData.RemoveEquipType(PlayerID, equipType);
        ret = EquipPlayerCarryItem(targetPlayerIndex, targetInsideItemIndex);
        return ret;
    }

    /// <summary>
    /// exchange is zeroed and then filled by get_item_exchange_mesno. The returned message number
    /// also comes from that call, so the initial 1200 is always overwritten.
    /// </summary>
    public int ExchangePlayerCarryItem(int srcPlayerIndex, int srcInsideItemIndex, int dstPlayerIndex, int dstInsideItemIndex, ref int exchange)
    {
        int msg_no = 1200; //アイテムを交換する
        exchange = 0;

        CUserData userData = dq_main.SaveData.UserData;
        int srcPlayerID = userData.GetPartyOrder(srcPlayerIndex);
        int dstPlayerID = userData.GetPartyOrder(dstPlayerIndex);

        // srcInsideItemIndex has to fall within 0 to 395 to index this buffer.
        PICKUP_ITEMINFO[] item_data = new PICKUP_ITEMINFO[396];
        for (int i = 0; i < 396; i++)
        {
            item_data[i] = new PICKUP_ITEMINFO();
        }

        // The buffer is filled with up to 396 entries for the source member, but only the entry at
        // the source slot index is passed on.
        userData.GetPersonItemInfo(srcPlayerID, ref item_data, 396);

        msg_no = fldcmd_item.get_item_exchange_mesno(srcPlayerID, item_data[srcInsideItemIndex], dstPlayerID, dstInsideItemIndex, ref exchange);

        string format = "Woo{0} Yahoo{1}";
        string output = string.Format(format, 200, "Japan");
        Debug.Log("output" + output);
        return msg_no;
    }

    public ToolUseTarget GetItemUseTargetInfo(int targetPlayerIndex, int targetItemId)
    {
        UIDebug.Log("Use Item is " + MsgUtility.GetNameStringForItem(targetItemId));

        //ミスターヒントを単体対象に変更
        if (targetPlayerIndex == 4
            && targetItemId == 228)
        {
            return ToolUseTarget.ToPlayer;
        }

        ToolUseTarget useTarget = ToolUseTarget.None;

        ACTION_LIST_E action_id_front = (ACTION_LIST_E)itemdata.GetActionNormalID(targetItemId);
        // Both values come from the item's normal action. Only direction 2 with range 1 gives
        // ToPlayer; every other pair returns None.
        int targetDirection = (byte)btl_act.bactGetActionData(action_id_front).direction;
        int targetRange = (byte)btl_act.bactGetActionData(action_id_front).range;
        if (targetDirection == 2 && targetRange == 1)
        {//単体、味方
            useTarget = ToolUseTarget.ToPlayer;
        }

        return useTarget;
    }

    /// <summary>
    /// Returns the item ID unchanged; the player index is not used.
    /// </summary>
    public int GetUseItemId(int targetPlayerIndex, int targetItemId)
    {
        int itemId = targetItemId;

        return itemId;
    }

    /// <summary>
    /// An item the member cannot equip is None even if it is cursed, and an unequipped item is
    /// NoEquipNoCurse whatever its curse flag. The curse check only matters for an equipped item.
    /// </summary>
    public EquipInfo GetItemEquipInfo(int targetPlayerIndex, int insideItemIndex)
    {
        EquipInfo equipInfo = EquipInfo.None;
        CUserData userData = dq_main.SaveData.UserData;
        CPartyItemData partyItemData = userData.PartyItemData;
        int charID = userData.GetPartyOrder(targetPlayerIndex);
        int targetItemId = partyItemData.GetItemListNo(charID, insideItemIndex);
        bool equipableItem = (itemdata.CheckEquipItemChara(targetItemId, charID) != itemdata.EQ_PARA.NOTEQUIP) ? true : false;
        bool equipedItem = (userData.CheckEquipListNo(charID, insideItemIndex) == user_param.EquipStatus.EQUIP) ? true : false;
        bool cursedItem = (dq_menu_sub.IsCheckItemCurse(dq_menu_sub.CHK_CURSE.PLAYER, charID, targetItemId));

        if (equipableItem == false)
        {
            equipInfo = EquipInfo.None;
        }
        else
        {
            if (equipedItem == true)
            {
                if (cursedItem == true)
                {
                    equipInfo = EquipInfo.EquipCurse;
                }
                else
                {
                    equipInfo = EquipInfo.EquipNoCurse;
                }
            }
            else
            {
                equipInfo = EquipInfo.NoEquipNoCurse;
            }
        }

        return equipInfo;
    }

    public bool IsCursedPlayerCarryItem(int targetPlayerIndex, int insideItemIndex)
    {
        bool ret = false;
        CUserData userData = dq_main.SaveData.UserData;
        CPartyItemData partyItemData = userData.PartyItemData;
        int charID = userData.GetPartyOrder(targetPlayerIndex);
        int targetItemId = partyItemData.GetItemListNo(charID, insideItemIndex);
        if (dq_menu_sub.IsCheckItemCurse(dq_menu_sub.CHK_CURSE.PLAYER, charID, targetItemId))
        {
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Returns exactly what GetItemEquipInfo returns.
    /// </summary>
    public EquipInfo GetItemUnEquipInfo(int targetPlayerIndex, int insideItemIndex)
    {
        return GetItemEquipInfo(targetPlayerIndex, insideItemIndex);
    }

    public void ExchangeItem(ButtonPassType type)
    {
    }

    public bool IsEquip()
    {
        return willEquip;
    }

    /// <summary>
    /// True when the member carries at least one unequipped item. For example, 5 carried with 3
    /// equipped gives 2, which is true; 3 carried with 3 equipped gives 0, which is false.
    /// Equip_Sort is initialised and filled for this member before EquipNum is read, so this order
    /// has to stay.
    /// </summary>
    public bool IsDisplayDisposeItemButton(int targetPlayerIndex)
    {
        bool ret = false;
        CUserData userData = dq_main.SaveData.UserData;
        CPartyItemData partyItemData = userData.PartyItemData;
        int charID = userData.GetPartyOrder(targetPlayerIndex);
        user_param.EquipSort_InitStruct();
        user_param.PrintNowEquipList(charID);
        int equipNum = user_param.Equip_Sort.EquipNum;
        int charItemNum = partyItemData.CountNumChara(charID);

        if ((charItemNum - equipNum) >= 1)
        {
            ret = true;
        }

        return ret;
    }

    /// <summary>
    /// Applies the same carried-minus-equipped test as IsDisplayDisposeItemButton.
    /// </summary>
    public bool IsDisplaySorItemButton(int targetPlayerIndex)
    {
        bool ret = false;
        CUserData userData = dq_main.SaveData.UserData;
        CPartyItemData partyItemData = userData.PartyItemData;
        int charID = userData.GetPartyOrder(targetPlayerIndex);
        user_param.EquipSort_InitStruct();
        user_param.PrintNowEquipList(charID);
        int equipNum = user_param.Equip_Sort.EquipNum;
        int charItemNum = partyItemData.CountNumChara(charID);

        if ((charItemNum - equipNum) >= 1)
        {
            ret = true;
        }

        return ret;
    }

    /// <summary>
    /// A bag index leaves buttons untouched and returns 0. A negative slot, or an item the member
    /// cannot equip, uses the NoHave row, giving None, Through, None and a count of 1.
    /// </summary>
    public int GetEquipmentButtonStyle(int playerOrderIndex, int insideItemIndex, ref ButtonType[] buttons)
    {
        int buttonCount = 0;

        if (GUIUtility.IsBagIndex(playerOrderIndex))
        {
        }
        else
        {
            CUserData userData = dq_main.SaveData.UserData;
            int charID = userData.GetPartyOrder(playerOrderIndex);
            int equipmentButtonStatus = 0;
            short itemID = 0;

            if (insideItemIndex < 0)
            {
                equipmentButtonStatus = (int)EquipmentButtonStatus.NoHave;
            }
            else
            {
                itemID = GUIUtility.GetPlayerCarryItem(playerOrderIndex, insideItemIndex);
                if (itemdata.CheckEquipItemChara(itemID, charID) == itemdata.EQ_PARA.NOTEQUIP)
                {
                    equipmentButtonStatus = (int)EquipmentButtonStatus.NoHave;
                }
                else if (userData.CheckEquipListNo(charID, insideItemIndex) == user_param.EquipStatus.EQUIP)
                {
                    equipmentButtonStatus = (int)EquipmentButtonStatus.Equiped;
                }
                else
                {
                    equipmentButtonStatus = (int)EquipmentButtonStatus.NoEquip;
                }
            }

            buttons = new ButtonType[ButtonSetMax];
            for (int i = 0; i < ButtonSetMax; ++i)
            {
                buttons[i] = equipmentButtonStyle[equipmentButtonStatus, i];
                if (buttons[i] != ButtonType.None)
                {
                    ++buttonCount;
                }
            }
        }

        return buttonCount;
    }
}
