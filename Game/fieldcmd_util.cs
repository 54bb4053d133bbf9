/*
 * Static helpers for field menu drawing that get the shared menu parts manager from menu_base and
 * move, show, hide or fill menu parts named by eMPTS_UNIQUE_ID values. The popup helpers take one
 * base popup ID and reach its parts by fixed offsets: +1 for the window, +4 for the message and +5
 * for a part that follows the cursor row. UpdateDrawPopupWindowSetup sizes the window from the
 * message text through GetAdjustGraphicWindowWH, so the message should be made with
 * UpdateDrawPopupWindowMesMake before setup asks for automatic sizing. The party face and tactics
 * helpers compute part IDs from fixed bases plus an order or slot index.
 */
using System.Xml.Serialization;
using UnityEngine;

public static class fieldcmd_util
{
    public static void setpos_itemselect_position(int list_x, int list_y, int chara_id, bool next, int cursor_id, int waku_id, float speed = 0.6f)
    {
    }

    public static void UpdateDrawFieldReleaseLayer(int mode)
    {
    }

    public static void UpdateDrawFieldFontPrimString(CMenuPartsGroupManager pPman)
    {
    }

    public static void UpdateDrawFieldFontPrimString()
    {
    }

    /// <summary>
    /// Sizes a window to fit the message part mess_id: the width is the widest line plus a margin
    /// of 36 on each side, and the height is 24 per line with a non-zero width plus 68. Returns
    /// false, with both sizes 0, when pPman tests false.
    /// </summary>
    public static bool GetAdjustGraphicWindowWH(CMenuPartsGroupManager pPman, eMPTS_UNIQUE_ID win_id, eMPTS_UNIQUE_ID mess_id, out int win_w, out int win_h)
    {
        // Both out values are assigned before the early return, because C# requires every path to
        // set them.
        win_w = 0;
        win_h = 0;
        if (!pPman)
        {
            return false;
        }

        int per_x = 0;
        int num = 0;
        // Checks line indices 0 to 11. A line of width 0 is not counted, but a later non-empty
        // line still is, so gaps do not stop the count.
        for (int i = 0; i < 12; i++)
        {
            int messGyouW = pPman.GetMessGyouW(mess_id, i);
            if (per_x < messGyouW)
            {
                per_x = messGyouW;
            }
            if (0 < messGyouW)
            {
                num++;
            }
        }
        // Example: a widest line of 200 and 3 non-empty lines give 36 + 200 + 36 = 272 wide and 24
        // * 3 + 68 = 140 high.
        win_w = 36 + per_x + 36;
        win_h = 24 * num + 68;
        pPman.SetPos(mess_id, 0, -1);
        return true;
    }

    /// <summary>
    /// Prepares a popup whose parts sit at offsets from popwin_id. It then hides the field page
    /// mark, positions the message part and clears its select cursor by passing -1.
    /// </summary>
    public static void UpdateDrawPopupWindowSetup(int popwin_id, string title, int win_w, int win_h, int line_w)
    {
        CMenuPartsGroupManager pPman = menu_base.GetMenuPartsMan();
        if (!pPman)
        {
            return;
        }

        // A negative width or height makes both sizes be recomputed from the message text at
        // popwin_id + 4, with the window at popwin_id + 1.
        if (win_w < 0 || win_h < 0)
        {
            GetAdjustGraphicWindowWH(pPman, (eMPTS_UNIQUE_ID)(popwin_id + 1), (eMPTS_UNIQUE_ID)(popwin_id + 4), out win_w, out win_h);
        }
        pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_FLD_PAGEMARK, false, -1);
        pPman.SetPos((eMPTS_UNIQUE_ID)(popwin_id + 4), 0, -1);
        CDQMes mess = pPman.GetAssignMessCls((eMPTS_UNIQUE_ID)(popwin_id + 4));
        if (mess)
        {
            mess.SetSelectCursor(-1);
        }
    }

    /// <summary>
    /// Writes a literal string into the popup's message part, popwin_id + 4. The other overload
    /// writes a message by its number instead.
    /// </summary>
    public static void UpdateDrawPopupWindowMesMake(eMPTS_UNIQUE_ID popwin_id, string buff)
    {
        CMenuPartsGroupManager pPman = menu_base.GetMenuPartsMan();
        if (!pPman)
        {
            return;
        }

        pPman.MakeMess((eMPTS_UNIQUE_ID)((int)popwin_id + 4), buff);
    }

    public static void UpdateDrawPopupWindowMesMake(int popwin_id, int mes_no)
    {
        CMenuPartsGroupManager pPman = menu_base.GetMenuPartsMan();
        if (!pPman)
        {
            return;
        }

        pPman.MakeMess((eMPTS_UNIQUE_ID)(popwin_id + 4), mes_no);
    }

    /// <summary>
    /// When direct is true the cursor is synced to row pos_y of the popup message at once. When it
    /// is false, the SyncPositionNextMes variant is used. Both use the same offsets of -33 and -2.
    /// </summary>
    public static void UpdateDrawPopupWindowCursor(int popwin_id, eMPTS_UNIQUE_ID cursor_id, int pos_y, bool direct)
    {
        CMenuPartsGroupManager pPman = menu_base.GetMenuPartsMan();
        if (!pPman)
        {
            return;
        }

        if (direct)
        {
            pPman.SyncPositionMes((eMPTS_UNIQUE_ID)(popwin_id + 4), pos_y, cursor_id, -33, -2);
        }
        else
        {
            pPman.SyncPositionNextMes((eMPTS_UNIQUE_ID)(popwin_id + 4), pos_y, cursor_id, -33, -2, 0f, 0);
        }
        // The part at popwin_id + 5 follows the cursor row with a 25 step from 13. Example: row 2
        // gives 13 + 25 * 2 = 63.
        pPman.SetPosY((eMPTS_UNIQUE_ID)(popwin_id + 5), 13 + 25 * pos_y);
        pPman.GetMessGyouW((eMPTS_UNIQUE_ID)(popwin_id + 4), pos_y);
    }

    public static void UpdateDrawItemCommandFrame(bool flag)
    {
    }

    public static void ActiveSpellTargetBlueMarker(int party_order)
    {
    }

    public static void UpdateDrawPersonSts(int chara_id)
    {
        GUIUtility.UpdateCharacterStatus();
    }

    public static void UpdateDrawPersonSts()
    {
        // Runs the per-character update for slots 0 to 3, then puts the party face effect back to
        // normal mode.
        for (int i = 0; i < 4; i++)
        {
            UpdateDrawPersonSts(i);
        }
        menu_parts_utl.UpdateDrawPartyFaceEffect(eFACE_EFFECT_MODE.FACE_EFFECT_MODE_NRL, 0);
    }

    public static void UpdateMotimonoBoardDisplay()
    {
    }

    public static void UpdateDrawPersonItem(int chara_id, int page = 0)
    {
    }

    public static void UpdateDrawEquipmentNoneItem()
    {
    }

    public static void setpos_itemselect_position(MKEY_FUNC_ARG callarg, int chara_id, int next, int cursor_id, int waku_id, float speed)
    {
    }

    public static void check_itemboard_limmit(MKEY_FUNC_ARG callarg, int chara_id)
    {
    }

    public static void UpdateDrawFieldItemWindowAnime(bool flag)
    {
    }

    public static void UpdateDrawFieldItemSubWindowAnime(bool flag)
    {
    }

    public static void UpdateDrawFieldItemSymbolIcon(int item_no, int draw_id)
    {
    }

    public static void UpdateDrawEquipParamChangeColor(eMPTS_UNIQUE_ID _name_id, int _index_id, int bef, int aft)
    {
    }

    public static void UpdateDrawFieldNowSelectItemMessDataSyojiList(int unit_id, int syoji_list_pos)
    {
    }

    public static void UpdateDrawFieldNowSelectItemMessData(int unit_id, int item_no)
    {
    }

    public static void UpdateDrawSetNowSelectItemInfo(bool flag)
    {
    }

    public static void UpdateDrawSetNowSelectItemCommentInfo(bool flag)
    {
    }

    public static void UpdateDrawSetActiveCharaFukidashi(int flag, int y)
    {
    }

    public static void UpdateDrawSetActiveCharaFukidashi_CharaID(bool flag, int chara_id)
    {
    }

    public static void UpdateDrawGold()
    {
    }

    public static void GetDrawPartyFacePos(out int x, out int y, eUPDATEDRAW_FACELIST_DISPLAY mode, int party_id)
    {
        x = 0;
        y = 0;
    }

    public static void UpdateDrawPartyFacePos(int mode)
    {
    }

    public static void UpdateDrawPartyOrderFace(eUPDATEDRAW_FACELISTMODE mode = eUPDATEDRAW_FACELISTMODE.FACELISTMODE_NORMAL)
    {
    }

    /// <summary>
    /// Highlights the party member at order tgt_order_id. All five face parts, 100030 to 100034,
    /// are shown first. With a non-negative order the select window is aligned to part 11000 +
    /// order, and the face part of that member's character ID is hidden. With a negative order the
    /// select window is hidden.
    /// </summary>
    public static void UpdateDrawPartyFaceActive(int tgt_order_id)
    {
        CMenuPartsGroupManager pPman = menu_base.GetMenuPartsMan();
        if (!pPman)
        {
            return;
        }

        // Shows all five faces first, so the face hidden by an earlier call comes back before a
        // new one is hidden.
        for (int i = 0; i < 5; i++)
        {
            pPman.SetVisibility((eMPTS_UNIQUE_ID)(100030 + i), true, true);
        }
        int chara_id = user_param.GetPartyCharaID(tgt_order_id, 0);
        if (0 <= tgt_order_id)
        {
            pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FLD_CHRSEL_WIN, true, -1);
            pPman.SyncPosition((eMPTS_UNIQUE_ID)(11000 + tgt_order_id), eMPTS_UNIQUE_ID.MUID_FLD_CHRSEL_WIN, 0, 0);
            // Order 4 uses a frame offset of (16, 12). Orders 0 to 3 use (12, 6).
            if (tgt_order_id == 4)
            {
                pPman.SetPos(eMPTS_UNIQUE_ID.MUID_FLD_CHRSEL_WAKU, 16, 12);
            }
            else
            {
                pPman.SetPos(eMPTS_UNIQUE_ID.MUID_FLD_CHRSEL_WAKU, 12, 6);
            }
            // The face part to hide is chosen by character ID, from GetPartyCharaID, not by party
            // order.
            pPman.SetVisibility((eMPTS_UNIQUE_ID)(100030 + chara_id), false, true);
        }
        else
        {
            pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FLD_CHRSEL_WIN, false, -1);
        }
    }

    public static void UpdateDrawPartyFaceActiveCharaID(int tgt_chara_id)
    {
    }

    /// <summary>
    /// Applies the blink animation helper to the character select window, with flag passed through.
    /// </summary>
    public static void UpdateDrawPartyFaceWindowAnime(bool flag)
    {
        CMenuPartsGroupManager pPman = menu_base.GetMenuPartsMan();
        menu_parts_utl.MenuPartsEasyAnimeBlink1(pPman, eMPTS_UNIQUE_ID.MUID_FLD_CHRSEL_WIN, flag);
    }

    public static void UpdateDrawPartyFaceSubWindowAnime(bool flag)
    {
    }

    public static void UpdateDrawPartyFaceSubWindowOnlyFlg(bool flag)
    {
    }

    public static void UpdateDrawPartyDispalyParts(int mode)
    {
    }

    public static void UpdateDrawCharaBlueScope(int chara_id, int flag)
    {
    }

    public static void UpdateDrawCharaBlueScope(int onoff)
    {
    }

    public static void UpdateDrawStsCharaPage(int page)
    {
    }

    /// <summary>
    /// For party slots 1 to 3, a slot with a non-zero CheckCharaNowParty result shows label part
    /// 100082 + i and aligns part 11121 + i to it with an offset of (70, 32). Otherwise the label
    /// is hidden.
    /// </summary>
    public static void UpdateDrawTacticsPersonString()
    {
        CMenuPartsGroupManager pPman = menu_base.GetMenuPartsMan();
        for (int i = 0; i < 3; i++)
        {
            if (user_param.CheckCharaNowParty(1 + i) != 0)
            {
                pPman.SetVisibilityEx((eMPTS_UNIQUE_ID)(100082 + i), true, -1);
                pPman.SyncPosition((eMPTS_UNIQUE_ID)(11121 + i), (eMPTS_UNIQUE_ID)(100082 + i), 70, 32);
            }
            else
            {
                pPman.SetVisibilityEx((eMPTS_UNIQUE_ID)(100082 + i), false, -1);
            }
        }
    }

    public static void UpdateDrawPersonalAtkDefValue(bool flag)
    {
    }

    public static void UpdateDrawTacticsScrnOffset()
    {
    }

    public static void UpdateDrawTacticsPageChange(int page)
    {
    }

    public static void UpdateDrawTacticsPageChangeOrder(int page)
    {
    }

    public static void UpdateDrawGuidMessage(bool flag, eGUIDEMES_MODE make_id, int sp_vol = 0)
    {
    }

    /// <summary>
    /// Gives the mini cursor pixel offset for option index _o as a start plus a fixed step.
    /// Example: _o = 1 gives -12 + 106 = 94.
    /// </summary>
    private static int MINICURSOR_OFS_CONFIG_TVWIDE(int _o)
    {
        return -12 + _o * 106;
    }

    private static int MINICURSOR_OFS_CONFIG_VOICE(int _o)
    {
        // Voice, SE and BGM share the same layout: 52 plus 24 per index, so index 2 gives 100.
        return 52 + _o * 24;
    }

    private static int MINICURSOR_OFS_CONFIG_SE(int _o)
    {
        return 52 + _o * 24;
    }

    private static int MINICURSOR_OFS_CONFIG_BGM(int _o)
    {
        return 52 + _o * 24;
    }

    private static int MINICURSOR_OFS_CONFIG_STEREO(int _o)
    {
        // Stereo options are 70 apart from 34, so index 1 gives 104.
        return 34 + _o * 70;
    }

    private static int MINICURSOR_OFS_CONFIG_CAMERA(int _o)
    {
        // Camera options are 80 apart from 38, so index 1 gives 118.
        return 38 + _o * 80;
    }
}
