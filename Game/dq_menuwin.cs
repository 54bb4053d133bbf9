/*
 * Positions and toggles battle menu parts held by the shared menu parts manager from menu_base.
 * Two helpers derive window coordinates from the draw manager's current screen size. Two init
 * routines hide the battle font frames and cursors. SetChrStatusWindow lays out up to four
 * character status panels, taking them from the active scene characters during a team call and
 * from the saved party order otherwise. It then refreshes the party face effect and returns a
 * value computed from how many panels were filled.
 */
using UnityEngine;

public static class dq_menuwin
{
    /// <summary>
    /// Subtracts the 120 of the main window height and adds 16 back, so a 720-high screen gives 720
    /// - 120 + 16 = 616.
    /// </summary>
    public static int DQWIN_BATTLE_MAIN_Y(mgCDrawManager dman)
    {
        return dman.GetScreenHeight() - 120 + 16;
    }

    /// <summary>
    /// Returns 24 less than the screen width, so a width of 1280 gives 1256.
    /// </summary>
    public static int DQWIN_BATTLE_LIMMIT_X(mgCDrawManager dman)
    {
        return dman.GetScreenWidth() - 24;
    }

    /// <summary>
    /// Hides the battle font frames, the list animation, the page part and both extra comment
    /// frames, passing the same false, true pair to each of the twelve parts.
    /// </summary>
    public static void BtlFontPrimInit()
    {
        CMenuPartsGroupManager menuPartsMan = menu_base.GetMenuPartsMan();
        menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_START_CMD_CONTROL, false, true);
        menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_CHR_CMD_CONTROL, false, true);
        menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_ENEMY_CONTROL, false, true);
        menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_ITEM_CONTROL, false, true);
        menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_TACTICS_CONTROL, false, true);
        menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_TACTICS_CONTROL2, false, true);
        menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_TACTICS_CONTROL3, false, true);
        menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_PARTY_CONTROL, false, true);
        menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_LIST_ANIM, false, true);
        menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_BTL_PAGEOKURI, false, true);
        menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_COMMENT2, false, true);
        menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_COMMENT3, false, true);
    }

    /// <summary>
    /// Hides the five indexed battle cursors and the party cursor with the same arguments
    /// BtlFontPrimInit uses.
    /// </summary>
    public static void BtlCursorPrimInit()
    {
        CMenuPartsGroupManager menuPartsMan = menu_base.GetMenuPartsMan();
        menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_BTL_CURSOR0, false, true);
        menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_BTL_CURSOR1, false, true);
        menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_BTL_CURSOR2, false, true);
        menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_BTL_CURSOR3, false, true);
        menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_BTL_CURSOR4, false, true);
        menuPartsMan.SetVisibility(eMPTS_UNIQUE_ID.MUID_BTL_CURSOR_PARTY, false, true);
    }

    /// <summary>
    /// Panel parts are addressed by offset from a slot number: 5113 + slot is the part that gets
    /// re-parented, 5109 + n is its parent, and 5178, 5182, 5101 and 5186 are further per-slot
    /// parts, so slots 0 to 3 rely on consecutive enum values.
    /// </summary>
    public static uint SetChrStatusWindow()
    {
        CMenuPartsGroupManager menuPartsMan = menu_base.GetMenuPartsMan();
        CUserData userData = dq_main.SaveData.UserData;
        int num = 0;
        // During a team call, panels are packed from slot 0, and only enabled characters not on
        // standby take a slot, so num is both the next free slot and the number of panels shown.
        if (battle_cmd.DQCmdBattleMan.IsNowTeamCalled())
        {
            for (int i = 0; i < 3; i++)
            {
                // Scene characters are read only at 160, 161 and 162, so this branch fills at most
                // three panels and slot 3 always goes through the clearing loop below.
                BTL_CHARA_INFO charaInfoPtrScene = dq_battle.btlChrMan.GetCharaInfoPtrScene(160 + i);
                if (charaInfoPtrScene != null)
                {
                    if (charaInfoPtrScene.IsEnable())
                    {
                        if (!charaInfoPtrScene.IsStandby())
                        {
                            menuPartsMan.ChangeParent((eMPTS_UNIQUE_ID)(5113 + num), (eMPTS_UNIQUE_ID)(5109 + num), true);
                            menuPartsMan.SetVisibilityEx((eMPTS_UNIQUE_ID)(5109 + num), true, 1);
                            menuPartsMan.SetVisibilityEx((eMPTS_UNIQUE_ID)(5113 + num), true, 1);
                            menuPartsMan.SetVisibilityEx((eMPTS_UNIQUE_ID)(5178 + num), true, 1);
                            menuPartsMan.SetVisibilityEx((eMPTS_UNIQUE_ID)(5182 + num), true, 1);
                            menuPartsMan.SetVisibility((eMPTS_UNIQUE_ID)(5101 + num), false, false);
                            // Passes both the packed slot and the scene index, so slot num shows
                            // the status of scene character 160 + i.
                            menu_parts_utl.UpdateDrawPersonBtlSts(num, i);
                            num++;
                        }
                    }
                }
            }
            // Each slot left unused is moved under MUID_FRAME_DRAWOUT and hidden, so a panel
            // filled by an earlier call is cleared when fewer characters qualify now.
            for (int j = num; j < 4; j++)
            {
                menuPartsMan.ChangeParent((eMPTS_UNIQUE_ID)(5113 + j), eMPTS_UNIQUE_ID.MUID_FRAME_DRAWOUT, true);
                menuPartsMan.SetVisibilityEx((eMPTS_UNIQUE_ID)(5113 + j), false, 1);
            }
        }
        else
        {
            // Outside a team call, slot k follows party order position k and is not packed: a
            // negative unit ID leaves a gap at that slot, while num counts only the filled
            // positions.
            for (int k = 0; k < 4; k++)
            {
                int partyOrderUnitID = userData.GetPartyOrderUnitID(k);
                if (0 <= partyOrderUnitID)
                {
                    // The panel for position k goes under the frame chosen by the unit's own ID
                    // rather than by k, so the parent frame follows which unit holds that
                    // position.
                    menuPartsMan.ChangeParent((eMPTS_UNIQUE_ID)(5113 + k), (eMPTS_UNIQUE_ID)(5109 + partyOrderUnitID), true);
                    menuPartsMan.SetVisibilityEx((eMPTS_UNIQUE_ID)(5109 + partyOrderUnitID), true, 1);
                    menuPartsMan.SetVisibilityEx((eMPTS_UNIQUE_ID)(5113 + k), true, 1);
                    menuPartsMan.SetVisibilityEx((eMPTS_UNIQUE_ID)(5178 + k), true, 1);
                    menuPartsMan.SetVisibilityEx((eMPTS_UNIQUE_ID)(5182 + k), true, 1);
                    // The 5186 + k part is hidden only for positions 0 to 2.
                    if (k < 3)
                    {
                        menuPartsMan.SetVisibility((eMPTS_UNIQUE_ID)(5186 + k), false, false);
                    }
                    // Passes -1 as the second argument where the team-call path passes the scene
                    // index.
                    menu_parts_utl.UpdateDrawPersonBtlSts(k, -1);
                    num++;
                }
                else
                {
                    menuPartsMan.ChangeParent((eMPTS_UNIQUE_ID)(5113 + k), eMPTS_UNIQUE_ID.MUID_FRAME_DRAWOUT, true);
                    menuPartsMan.SetVisibilityEx((eMPTS_UNIQUE_ID)(5113 + k), false, 1);
                }
            }
        }
        menu_parts_utl.UpdateDrawPartyFaceEffect(eFACE_EFFECT_MODE.FACE_EFFECT_MODE_BTL, 0);
        // Each filled panel adds 118 and each empty one adds 7: three filled give 3 * 118 + 7 * 1
        // = 361, four give 472, and none gives 28.
        return (uint)(num * 118 + 7 * (4 - num));
    }

    public const int DQWIN_BATTLE_MAIN_X = 21;

    /// <summary>
    /// DQWIN_BATTLE_MAIN_Y writes this 120 as a literal, so changing the constant does not move
    /// that position.
    /// </summary>
    public const int DQWIN_BATTLE_MAIN_H = 120;

    public const int BATTLE_ANIM_START_POS = 84;
}
