/*
 * Works out shop buy and sell prices and sets up a shop's goods list and message offset from the
 * shared dq_shop.shop_menu_info state. ShopSettingModeInit looks up the goods list by the shop id
 * already stored there and saves the list and a talk-type-based message offset back into the same
 * record. GetItemShopBuyMoney then reads Bargain from that stored list, so the init has to run for
 * the current shop before buy prices are asked for. GetItemShopSellMoney reads nothing from the
 * shop record and depends only on itemdata, so it works whether or not the init has run.
 */
using UnityEngine;

/// <summary>
/// Because the class is static and declares no fields, all shop state that survives between these
/// calls lives in dq_shop.shop_menu_info.
/// </summary>
public static class shop_cmd_func
{
    public static void clear_buyitem_kosuu(int now_sel)
    {
    }
    public static void set_buyitem_kosuu(int now_sel, int set)
    {
    }
    public static int get_buyitem_kosuu(int now_sel)
    {
        return 0;
    }
    public static void init_torihiki_info()
    {
    }

    public static void set_torihiki_info(int unit_id)
    {
    }

    public static void shop_overlay_init(BG_READ_INFO bginfo)
    {
    }


    public static int _KEY_SHOP_CMD_INTRO_INIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static void shop_next_mode()
    {
    }

    public static int _KEY_SHOP_CMD_MAIN_LRPUSH(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_MAIN_LRPUSH_DIFMODE(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static void SetShopListActiveDrawFlg(int flg)
    {
    }

    public static int _KEY_SHOP_CMD_MAIN_INIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }
    public static int _KEY_SHOP_CMD_MAIN_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_MAIN_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }
    public static int _KEY_SHOP_CMD_MAIN_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static void ReturnShopMainSel()
    {
    }

    public static int _KEY_SHOP_CMD_QUIT_INIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_QUIT_TALKAFTER(CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static void setcursor_shop_buylist(int sely, int direct)
    {
    }

    public static int getBuyListPos()
    {
        return 0;
    }

    public static int getBuyItemNo()
    {
        return 0;
    }

    public static int getBuyItemNum()
    {
        return 0;
    }

    public static int getBuyItemMoney()
    {
        return 0;
    }


    public static int getBuyItemMoney_Total()
    {
        return 0;
    }


    public static int _KEY_SHOP_CMD_BUYLIST_SEL_INIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_BUYLIST_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_BUYLIST_SEL_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_BUYLIST_SEL_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_BUY_COMFIRM_INIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_BUY_COMFIRM_ALWAYS(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_MOVE_FUNCTION_TRANSFER_INIT_RESET(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_MOVE_FUNCTION_TRANSFER_INIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_MOVE_FUNCTION_TRANSFER_ALWAYS(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static void ShopDrawPopupWindowCursor(int pos_y, int direct)
    {
    }


    public static void ShopDrawPopupWindowMake(string _buff)
    {
    }


    public static void set_shop_buy_transfersel(int y, int direct)
    {
    }

    public static void UpdateShopTransferItemInfo(int chara_id, int item_no)
    {
    }

    public static void UpdateShopTransferItemInfo(int chara_id)
    {
    }

    public static void _KEY_SHOP_CMD_BYT_TRANSFER_ENDFUNC()
    {
    }


    public static int GetWhoIsHaveSel(int sel)
    {
        return 0;
    }
    public static void ShopWhoIsHaveSelect()
    {
    }


    public static void SetShopTransferID(int id)
    {
    }

    public static int GetShopTransferID()
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_BUY_TRANSFER_INIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_BUY_TRANSFER_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_BUY_TRANSFER_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }


    public static int _KEY_SHOP_CMD_BUY_TRANSFER_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }


    public static int ShopUpdateBuyTransferItemBoard(int chara_id)
    {
        return 0;
    }


    public static int _KEY_SHOP_CMD_BUY_ITEMSEIRI_INIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_BUY_ITEMSEIRI_ALWAYS(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }


    public static int _KEY_SHOP_CMD_BUY_AFTER_EQUIPCHECK_INIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_BUY_AFTER_EQUIPCHECK_ALWAYS(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }


    public static int _KEY_SHOP_CMD_MAN_CURSE_CHECK_INIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_MAN_CURSE_CHECK_ALWAYS(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }


    public static int _KEY_SHOP_CMD_CURSE_ME_PLAY_ENDWAIT_INIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_CURSE_ME_PLAY_ENDWAIT_ALWAYS(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }


    public static int _KEY_SHOP_CMD_BUY_MAN_STATUSCEHCK_INIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_BUY_GETALLITEM_CHECK_INIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_BUY_BUYMONEY_CHECK_INIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }


    public static void setcursor_shop_sellchara(int y, int direct)
    {
    }

    public static int getSellCharacter()
    {
        return 0;
    }


    public static int _KEY_SHOP_CMD_SELL_MAIN_INIT_RESET(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_SELL_MAIN_INIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_SELL_MAIN_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_SELL_MAIN_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_SELL_MAIN_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static void ReturnShopSellMain()
    {
    }

    public static int _KEY_SHOP_CMD_SELL_RETURNMAIN(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int getCursorSelItemPosition(int to_page = 0)
    {
        return 0;
    }

    public static void setcursor_itemselect(int selx, int sely, int direct)
    {
    }

    public static void setcursor_itemselect(MKEY_FUNC_ARG callarg, int direct)
    {
    }

    public static void UpdateShowNowSelectItemInfoView(int sel)
    {
    }


    public static int _KEY_SHOP_CMD_SELL_ITEM_SELECT_INIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_SELL_ITEM_LRPUSH(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_SELL_ITEM_SELECT_KEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_SELL_ITEM_SELECT_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_SELL_ITEM_SELECT_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }


    public static int _KEY_SHOP_CMD_SELL_ITEM_SELKOSU_INIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_SELL_ITEM_SELKOSU_LRPUSH(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }


    public static int _KEY_SHOP_CMD_SELL_ITEM_SELKOSU_KEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_SELL_ITEM_SELKOSU_FINISH(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_SELL_ITEM_SELKOSU_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }


    public static int _KEY_SHOP_CMD_SELL_ITEM_SELKOSU_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }


    public static int _KEY_SHOP_CMD_SELL_ITEM_SELSEQ_INIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_SHOP_CMD_SELL_ITEM_SELSEQ_ALWAYS(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }


    public static int check_shop_syojikin(int yosou)
    {
        return 0;
    }

    public static int check_shop_sellenable_player(int unit_id)
    {
        return 0;
    }

    public static int check_shop_sellenable_item(int flag)
    {
        return 0;
    }

    public static int _TALKMES_RETKEY_SELLPROG(CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static void CheckShopNextSeqAnotherSellShopping()
    {
    }

    /// <summary>
    /// Loads the goods list for the current shop id and derives the message offset from its talk
    /// type, e.g. talk type 2 gives 5100 + 200 = 5300. The goods list must be non-null, or the
    /// second line throws.
    /// </summary>
    public static void ShopSettingModeInit()
    {
        // The prize exchange (DQ_CMD_CASINO_SHOP) reads the casino list (CtrlBuy) and has fixed messages.
        if (!ShopUtility.IsShopMode())
        {
            // Leaving early means pShop_list and mes_offset keep whatever the last shop-mode init
            // stored there. Code that reads them afterwards sees that earlier shop's data, or null
            // if no shop-mode init has run yet.
            return;
        }
        // The lookup uses shop_menu_info.id, so the id has to be set before this call. The list
        // found here is stored on the shared record, where GetItemShopBuyMoney later reads its
        // Bargain. The offset written next grows in steps of 100 per talk type, so TalkType 0
        // gives 5100 and TalkType 3 gives 5400.
        dq_shop.shop_menu_info.pShop_list = dq_shop.GetShopDataList(dq_shop.shop_menu_info.id);
        // The cast to ushort wraps values above 65535.
        dq_shop.shop_menu_info.mes_offset = (ushort)(5100 + 100 * dq_shop.shop_menu_info.pShop_list.TalkType);
    }

    public static void ShopSettingMode(int mode)
    {
    }

    public static void ShopUpdateBuyItemList(SHOPLIST_UPDATEINFO info, int topline, int sel)
    {
    }

    public static void ShopUpdateBuyItemList()
    {
    }

    public static void ShopUpdateFolderCursor(int flag, int mode)
    {
    }

    public static void ShopUpdateBuyItemInfoView(int item_no)
    {
    }

    public static void ShopUpdateBuyItemInfoViewList()
    {
    }

    public static void ShopUpdateBuyListActiveWinAnime(int flag)
    {
    }

    public static void ShopUpdateBuyTransferWindowFlg(int flag)
    {
    }

    public static void ShopUpdateBuyTransferWindowAnime(int flag)
    {
    }

    /// <summary>
    /// Buy price is the item's base price scaled by the shop's Bargain percentage, using integer
    /// division that truncates: base 150 at Bargain 75 gives 150 * 75 / 100 = 112.
    /// </summary>
    public static int GetItemShopBuyMoney(int item_no)
    {
        // Requires ShopSettingModeInit to have loaded the goods list first.
        Debug.Assert(dq_shop.shop_menu_info.pShop_list != null);
        // Passes 0 for both trailing arguments, whereas the sell path passes 1 and the count. The
        // buy price is therefore taken from the mode-0 price with no count applied, and
        // multiplying by a quantity is left to the caller.
        int base_money = itemdata.GetItemMoney(item_no, 0, 0);
        // The multiply happens before the divide to keep precision, so a very large base price
        // times Bargain can overflow int.
        int money = base_money * dq_shop.shop_menu_info.pShop_list.Bargain / 100;
        // A Bargain of 100 returns the base price unchanged, below 100 lowers it and above 100
        // raises it. Under C#'s default unchecked arithmetic an overflow wraps around instead of
        // throwing. For example, base 30,000,000 at Bargain 100 gives a product of 3,000,000,000,
        // which is above int.MaxValue (2,147,483,647), so the result comes out negative.
        // UnityEngine's Debug.Assert only logs and is left out of builds without assertions. In
        // those builds a null list is not caught here and fails at the multiply with a
        // NullReferenceException.
        return money;
    }

    /// <summary>
    /// Sell price is the item's mode-1 price for the given count, with no shop discount applied.
    /// </summary>
    public static int GetItemShopSellMoney(int item_no, int sell_num)
    {
        // sell_num goes straight to itemdata, so any scaling by count happens inside GetItemMoney
        // and not in this method.
        int base_money = itemdata.GetItemMoney(item_no, 1, sell_num);
        // Bargain is never read on this path, so sell prices do not depend on ShopSettingModeInit
        // having loaded a goods list. The same item can therefore buy and sell at amounts set by
        // different rules: the buy side uses the mode-0 price times Bargain, and the sell side
        // uses the mode-1 price for the count.
        int money = base_money;
        return money;
    }

    public static int check_total_sellmoney()
    {
        return 0;
    }

    public static void now_torihiki_info(int nowSel, dq_shop.NOW_TORIHIKI_INFO info)
    {
    }

    public static int check_shop_uektori_player_state(int unit_id)
    {
        return 0;
    }

    public static int check_shop_all_getitem_onecharater(int unit_id)
    {
        return 0;
    }

    public static int _POS_ID(ref SPI_STACK st, int n)
    {
        return 0;
    }

    public static int _POS_ID_W(ref SPI_STACK st, int n)
    {
        return 0;
    }


    public static void SetShopModelPlace()
    {
    }

    public static void ShopCharaModelPlaceAnalyze(BytePtr cfg, int size, int shop_id)
    {
    }


    public static void ShopUpdateDrawPersonalAtkDefValue(int flag, int chara_id, int _pos)
    {
    }
}
