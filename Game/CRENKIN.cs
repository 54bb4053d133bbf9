/*
 * Runs a screen where two or three held items are combined by recipe into a new item in a pot.
 * Init loads the pot models, steam effects, sound bank and a dedicated music stream onto one
 * stack, and restores any saved brew. Each frame, Step hands control to one of three phase
 * machines chosen by the saved brew state. It then runs a shared message queue, the icon flight
 * and camera easing, and tears everything down once a fade-out ends. Chosen ingredients are
 * tracked in m_SelItem and sel_num and leave the inventory only when a brew is committed. Draw
 * renders the pot scene, menu parts, message window and recipe book.
 */
using UnityEngine;

public class CRENKIN : CppClass
{
    public const int HINTSTR_NUM = 4;
    public const int HINTSTR_LEN = 64;
    /// <summary>
    /// Phase numbers stored in m_iPhase. made_step also uses 100 to 105 and 200, which have no name
    /// here. select_step returns 1 at once for 0, which is the field's value before Init sets 15.
    /// </summary>
    public enum DQ_RENKIN
    {
        INVALID = -1,
        FADEIN = 1,
        FADEOUT = 2,
        DOUGU = 3,
        CHECK_WAIT = 4,
        CHECK = 5,
        UPDATA = 6,
        KOTOKOTO = 7,
        KANSEI = 8,
        PLEASE = 9,
        CANTSEL = 10,
        NOITEM = 11,
        MIXING = 12,
        MIXED = 13,
        SELECT = 14,
        INIT = 15,
        START = 16,
        MODESELECT = 17,
        MODE_DOUGU = 18,
        MODE_RECIPE = 19,
        RECIPE = 20,
        CAMERAWAIT = 21,
        CHR_SELECT = 22,
        SUCCESS = 23,
        MISS = 24,
        IN_RECIPE = 25,
        NON_ENCOUNT_MAP = 26,
        KEY_WAIT = 27,
    };
    //! <summary>指定コマンド</summary>
    public enum RenkinFontType
    {
        kChrSelect = 0,
        kItemSelect = 1
    };
    /// <summary>
    /// Scene whose fades, motion blur and active camera this screen drives.
    /// </summary>
    private dqCScene m_pScene = null;
    /// <summary>
    /// Stack that Init allocates from: every model, file copy, the message window, the sound bank
    /// and the music stream buffer.
    /// </summary>
    private mgCStack m_pStack = null;
    /// <summary>
    /// First texture block and block count. Every block in this range is deleted in Init before
    /// loading, and again at teardown in Step.
    /// </summary>
    private int m_iTexBlk = 0;
    private int m_iTexBlkNum = 0;

    private CWindowManager m_pMenuMan = null;
    /// <summary>
    /// Pot model. Its motions mark each stage of the opening, brewing and result, and its "item"
    /// frame supplies m_frmIcon.
    /// </summary>
    private CCharacter2 m_pObjKama = null;
    /// <summary>
    /// Lid model, attached in Init to the "futa" frame of the pot model.
    /// </summary>
    private CCharacter2 m_pObjHuta = null;
    /// <summary>
    /// Four steam effects. KotokoStart marks exactly one for drawing, and Init uses the brew's
    /// progress to pick which one.
    /// </summary>
    private CCharacter2[] m_pObjKotoko = new CCharacter2[4];
    /// <summary>
    /// Puff effect. It is reset and replayed whenever the lid opens after a brew.
    /// </summary>
    private CCharacter2 m_pObjBowan = null;
    /// <summary>
    /// Background model, placed behind the pot and given a looping motion in Init.
    /// </summary>
    private CCharacter2 m_pObjHaikei = null;
    /// <summary>
    /// Main message window, allocated on m_pStack in Init. SetMesWindow rebuilds its text and
    /// rectangle for each message.
    /// </summary>
    private CDQMes m_MesWindow = null;
    private uint m_pSpAdr = 0;

    /// <summary>
    /// Item lists for the character holders, 12 slots each, indexed by the holder id that
    /// CharaLineList gives for a row. SetItemArray fills slots in save order, so a slot index is
    /// also the save position.
    /// </summary>
    private RENKIN_ITEM_LIST[,] CharaItemList = new RENKIN_ITEM_LIST[4, 12];
    /// <summary>
    /// Bag list of 396 entries, which is 33 pages of 12. SetItemArray fills it up to the bag count
    /// from the save.
    /// </summary>
    private RENKIN_ITEM_LIST[] HukuroItemList = new RENKIN_ITEM_LIST[396];
    /// <summary>
    /// Filled entries per holder, with index 4 for the bag. SetItemArray also uses it as the write
    /// position while filling.
    /// </summary>
    private int[] HaveItemNum = new int[5];
    /// <summary>
    /// Pages of 12 per holder, rounded up. add_select_cursor_renkin wraps page turns within this
    /// count.
    /// </summary>
    private int[] ItemPageNum = new int[5];
    private int m_iState;
    /// <summary>
    /// Current phase. Its meaning depends on which of select_step, making_step and made_step the
    /// saved brew state chooses.
    /// </summary>
    private int m_iPhase = 0;

    private float m_Fov_Save;
    /// <summary>
    /// The call argument of Init. A non-zero value opens the screen on the recipe book (phase 25).
    /// Several exits then return to that book instead of closing.
    /// </summary>
    private int m_call_value = 0;
    /// <summary>
    /// Maps a row to a holder id. Rows below the party count hold party character ids, and the row
    /// after them holds 4, the bag. Five entries cover a full party of four plus the bag.
    /// </summary>
    private int[] CharaLineList = new int[5];
    /// <summary>
    /// Set when the first-visit notice for a map without normal encounters was shown this opening.
    /// RetFirstNonEncountMap then queues the farewell on the way out.
    /// </summary>
    private bool m_first_non_encount = false;

    /// <summary>
    /// True on a fresh opening with nothing brewing. While set and with no call value, the lid
    /// stays shut at phase 27 until the player confirms.
    /// </summary>
    private bool m_bKeyWait;
    /// <summary>
    /// While true, phase 16 writes prompt 810 straight into the window. Phase 27 clears it because
    /// the same prompt is already showing there, and phase 200 sets it again after a finished brew
    /// is collected.
    /// </summary>
    private bool m_bKeyWait2;
    /// <summary>
    /// Whether step 0 of phase 100 plays the chime. Init clears it when the screen opens on a brew
    /// that is running or made.
    /// </summary>
    private bool m_PlaySEChin;

    /// <summary>
    /// Scene camera. Draw pushes m_pos and m_ref into it every call with a field of view of 40.
    /// </summary>
    private CCameraControl m_pCmr = null;
    /// <summary>
    /// Current camera position. CameraCtrl eases it toward m_posnxt while m_cmrFlg is set.
    /// </summary>
    private UnityEngine.Vector3 m_pos;
    private UnityEngine.Vector3 m_posnxt;
    /// <summary>
    /// Current look-at point, eased toward m_refnxt in the same way.
    /// </summary>
    private UnityEngine.Vector3 m_ref;
    private UnityEngine.Vector3 m_refnxt;
    //カマ用ポインタデータ
    private CRenkinData m_pRecipeData = null;

    private int m_iMyRecipeNum = 0;
    /// <summary>
    /// Rows in the holder column: the party count plus one for the bag.
    /// </summary>
    private int CharaLineNum = 0;
    private int m_ItemNum = 0;
    private int m_PageNum = 0;
    /// <summary>
    /// Page of the current holder's list, starting at 0. The selected entry is page × 12 +
    /// m_posItemSelect.
    /// </summary>
    private int m_ListPage = 0;
    /// <summary>
    /// Cursor within the visible page, 0 to 11, in a grid four wide and three high.
    /// </summary>
    private int m_posItemSelect = 0;
    /// <summary>
    /// Count of ingredients chosen so far, which is also the next free slot in m_SelItem. Two are
    /// needed to brew, and at most three can be picked (two in version 1).
    /// </summary>
    private int m_materialNum = 0;
    /// <summary>
    /// Yes/no cursor: 0 on the first option and 1 on the second. set_mes_yesno and mes_yesno_ctrl
    /// place the cursor 25 pixels lower per step.
    /// </summary>
    private int m_posYesNo = 0;
    /// <summary>
    /// Chosen ingredients by slot: [slot, 0] is the holder id and [slot, 1] the item id. An item id
    /// of 0 marks an empty slot, and the confirmation text, the recipe lookup and the delete loop
    /// in phase 6 all rely on that.
    /// </summary>
    private int[,] m_SelItem = new int[3, 2];
    private int[] m_MesChkPos = new int[2];

    /// <summary>
    /// Which steam effect Draw renders. KotokoStart sets exactly one and KotokoInit clears all
    /// four.
    /// </summary>
    private bool[] m_KotokoDrawFlg = new bool[4];
    /// <summary>
    /// Frame counter and sub-step for made_step. The counter rises at the top of every call and is
    /// reset whenever the step changes.
    /// </summary>
    private int m_Cnt = 0;
    private int m_Step = 0;
    /// <summary>
    /// Sound bank loaded from SP_300 onto the SP port. Index 0 plays with each lid opening and 2
    /// with the lid closing. Index 1 starts with the shaking or when a running brew is shown, and
    /// is stopped on leaving. Index 3 plays with the version 2 introduction.
    /// </summary>
    private SND_ID m_SndId;
    /// <summary>
    /// Set when a phase is entered, so that its one-time setup runs on the next call before any
    /// input is read.
    /// </summary>
    private bool m_initPhase = false;
    /// <summary>
    /// Short flag 7 from the save. It picks the pot model and limits version 1 to two ingredients
    /// with a shorter materials panel. At 3, a brew is completed on the spot instead of being
    /// started with BeginRenkin.
    /// </summary>
    private int m_Version;
    private int m_fCreatable;
    /// <summary>
    /// Selected row in the holder column, from 0 to CharaLineNum - 1.
    /// </summary>
    private int m_posChrSelect = 0;
    /// <summary>
    /// Where a cancelled yes/no returns (22 or 3), or how the screen closed. 25 keeps the recipe
    /// book drawing through the fade-out, and 27 makes Step return -2.
    /// </summary>
    private int m_oldMode;
    /// <summary>
    /// Failed attempts in a row this opening. It shortens the failure wait and switches to the
    /// short failure text. Finding a recipe in brewing step 2, or reaching phase 23, resets it.
    /// </summary>
    private int m_MissCnt = 0;
    /// <summary>
    /// Recipe picked from the book, or -1. A non-negative value draws that recipe in place of the
    /// message window, sends cancel back to the book, and makes some prompts wait for a key.
    /// </summary>
    private int m_SelRecipeId;
    /// <summary>
    /// Cleared while the yes/no confirmation is up, so the message window is drawn instead of the
    /// recipe panel. It is set again on cancel or when brewing starts.
    /// </summary>
    private bool m_bDrawRecipe;

    /// <summary>
    /// Pot frame named "item". Draw reads its position on every call.
    /// </summary>
    private mgCFrame m_frmIcon = null;
    private int m_IconAlpha = 0;
    /// <summary>
    /// Icon state read in Draw: 0 gives alpha 0, 1 gives full alpha 128, and 2 fades m_IconAlpha
    /// down.
    /// </summary>
    private int m_IconStat = 0;

    /// <summary>
    /// True while queued messages are shown. Step runs no phase machine until the queue empties.
    /// </summary>
    private bool m_mesMode = false;
    /// <summary>
    /// Number of queued messages; m_mesCnt is the one showing. m_mesId holds up to five ids, with
    /// -1 for none.
    /// </summary>
    private int m_mesNum = 0;
    private int m_mesCnt = 0;
    private int m_mesState = 0;
    private int[] m_mesId = new int[5];
    /// <summary>
    /// Per message: advance without waiting for a key. All five are cleared when the queue ends.
    /// </summary>
    private bool[] m_mesNext = new bool[5];

    /// <summary>
    /// True while an icon flies between the item list and a material slot. Step holds the phase
    /// machines until the part stops moving.
    /// </summary>
    private bool m_iconAnim = false;
    /// <summary>
    /// 1 for a flight from the list into a material slot, 2 for a flight back to the list.
    /// </summary>
    private int m_iconAnimType = 0;
    /// <summary>
    /// Target of the flight: the material slot for type 1, the list slot for type 2.
    /// </summary>
    private int m_iconAnimPos;
    /// <summary>
    /// Up to four part ids per queued message, with -1 meaning empty. Parts in m_winON are shown
    /// when that message has drawn, and parts in m_winOFF are hidden when it is dismissed.
    /// </summary>
    private int[,] m_winON = new int[5, 4];
    private int[,] m_winOFF = new int[5, 4];

    /// <summary>
    /// While set, Step eases m_pos and m_ref each frame. It clears the flag once both arrive.
    /// </summary>
    private bool m_cmrFlg = false;
    /// <summary>
    /// Per-frame step caps for position and look-at point. Each is set to the starting distance
    /// divided by 20 frames when a move begins.
    /// </summary>
    private float m_cmrSpd1 = 0.0f;
    private float m_cmrSpd2 = 0.0f;
    public int m_kotokoflg = 0;      /* 1~0.0f   0~1.0f */
    /// <summary>
    /// Current steam alpha from 0 to 1. KotokoStep applies it to all four effects.
    /// </summary>
    public float m_kotokoalpha = 0.0f;
    /// <summary>
    /// Frame counter for select_step's opening and brewing phases. It is static, so every instance
    /// shares it, and phase 15 resets it.
    /// </summary>
    private static int select_step_cnt = 0;
    /// <summary>
    /// Sub-step of the brewing animation in phase 7, from 0 to 5. Confirming the brew resets it to
    /// 0.
    /// </summary>
    private static int select_step_step = 0;
    /// <summary>
    /// Receives the item type string in make_renkin_item_select_data.
    /// </summary>
    private static string make_renkin_item_select_data_item_kind = null;
    /// <summary>
    /// Set when the recipe book is left with -3. It is public, so the caller can read it after
    /// closing.
    /// </summary>
    public bool m_allcancel = false;

    /// <summary>
    /// All setup happens in Init. Here the fields only take their declared defaults.
    /// </summary>
    public CRENKIN()
    {
    }

    /// <summary>
    /// Phase machine for choosing a holder and ingredients and confirming the brew. m_iPhase holds
    /// DQ_RENKIN values (15 INIT, 1 FADEIN, 16 START, 22 CHR_SELECT, 3 DOUGU, 5 CHECK, 7 KOTOKOTO,
    /// 23 SUCCESS, 24 MISS, 6 UPDATA, 21 CAMERAWAIT, 20/25 recipe book, 26 NON_ENCOUNT_MAP, 27
    /// KEY_WAIT, 2 FADEOUT). It returns -1 when the save data is missing or the fade-out has
    /// finished.
    /// </summary>
    private int select_step(mgCStack snd_st)
    {
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        CDqSaveData saveData = null;
        CUserData userData = null;
        CPartyItemData partyItemData = null;
        if (default(CppClass) == (saveData = dq_main.SaveData))
        {
            return -1;
        }
        if (default(CppClass) == (userData = saveData.UserData))
        {
            return -1;
        }
        // The item data is needed only in phase 6, where the chosen ingredients leave the
        // inventory.
        partyItemData = userData.PartyItemData;
        int result = 0;
        switch (m_iPhase)
        {
            // Phase 0 is the field's value before Init runs. Nothing changes and 1 is returned.
            case 0:

                return 1;
            // Restarts the opening counter that phase 1 counts with.
            case 15:
                select_step_cnt = 0;
                m_iPhase = 1;
                // A non-zero call value opens the screen straight on the recipe book with the pot
                // windows hidden.
                if (m_call_value != 0)
                {
                    m_iPhase = 25;
                    m_MesWindow.SetDrawFlag(false);
                    renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_WINDOWS, false, false);
                }
                break;
            case 27:
                // Input waits until the message window reports state 3. Every phase uses that
                // value to mean a fully drawn window.
                if (m_MesWindow.State() != 3)
                {
                    break;
                }
                // Confirm (580) returns to phase 1 with the counter still on the lid frame.
                // Because m_bKeyWait is now false, that frame opens the lid.
                if (input.GamePad.Down(580))
                {
                    m_bKeyWait = false;
                    m_iPhase = 1;
                }
                else if (input.GamePad.Down(321))
                {
                    // Cancel (321) fades out. m_oldMode 27 makes Step return -2 after teardown.
                    mloop.GetMainScene().FadeOut(30);
                    m_iPhase = 2;
                    m_oldMode = 27;
                }
                break;
            case 1:
                // Both first-visit checks fire on one exact frame count, so each can queue its
                // message only once per opening. Either one clears the key wait so phase 27 is
                // skipped.
                if (select_step_cnt == menu_draw_info.DEFANIMECNT_INT(18) && FirstNonEncountMap(saveData))
                {
                    m_bKeyWait = false;
                }
                if (select_step_cnt == menu_draw_info.DEFANIMECNT_INT(19) && FirstDaiRenkinGama(saveData))
                {
                    m_bKeyWait = false;
                }
                if (select_step_cnt == menu_draw_info.DEFANIMECNT_INT(20))
                {
                    // On the first opening without a call value the screen stops at phase 27.
                    // There confirm continues to the lid opening and cancel leaves the screen,
                    // recorded through m_oldMode = 27.
                    if (m_bKeyWait && m_call_value == 0)
                    {
                        // m_bKeyWait2 is cleared because prompt 810 is shown here, so phase 16
                        // will not write it a second time.
                        m_bKeyWait2 = false;
                        m_iPhase = 27;
                        SetMesWindow(810);
                        m_MesWindow.SetDrawFlag(true);
                    }
                    else
                    {
                        m_bKeyWait = false;
                        // The lid opens with sound 0, and the steam is set to fade out.
                        m_pObjKama.SetMotion("ふた開け", MTN.NO_LOOP | MTN.NO_INT);
                        snd_mngr.sndSePlay(m_SndId, 0);
                        KotokoStop();
                    }
                }
                // The opening lasts 50 frames before the window setup in phase 16.
                if (select_step_cnt >= menu_draw_info.DEFANIMECNT_INT(50))
                {
                    m_iPhase = 16;
                }
                // The counter is frozen while in phase 27, so after confirm the lid-opening frame
                // is reached again.
                if (m_iPhase != 27)
                {
                    select_step_cnt++;
                }
                break;
            case 2:
                // Step ignores this return value. Its own teardown checks phase 2 and the fade
                // state.
                if (mloop.GetMainScene().FadeCheck())
                {
                    return -1;
                }
                break;
            case 16:
                // m_initPhase makes phase 22 turn on the message window and refresh the start
                // label on its first call.
                m_initPhase = true;
                m_iPhase = 22;
                make_renkin_base_windows();
                // When a recipe was picked from the caller's book, prompt 810 goes through the
                // queue. The queue also holds the phase machine until the prompt is read.
                if (m_call_value != 0 && m_SelRecipeId >= 0)
                {
                    m_mesMode = true;
                    m_mesNum = 1;
                    m_mesCnt = 0;
                    m_mesId[0] = 810;
                }
                else if (m_bKeyWait2)
                {
                    SetMesWindow(810);
                }
                // The camera eases back to the overview, the same position and target Init uses
                // for an empty pot.
                m_posnxt = new Vector3(0f, 20f, 70f);
                m_refnxt = new Vector3(0f, 0f, 0f);
                // Each speed is the total distance divided by 20 frames. CameraCtrl still eases by
                // a fifth of the remaining distance, so this speed only caps each step.
                m_cmrSpd1 = mg_calc.mgDistVector(m_pos, m_posnxt) / menu_draw_info.DEFANIMECNT_FLT(20f);
                m_cmrSpd2 = mg_calc.mgDistVector(m_ref, m_refnxt) / menu_draw_info.DEFANIMECNT_FLT(20f);
                m_cmrFlg = true;
                select_step_cnt = 0;
                break;
            case 22:
                // First call after entering: the message window is shown and the start label is
                // refreshed for the current ingredient count.
                if (m_initPhase)
                {
                    m_initPhase = false;
                    m_MesWindow.SetDrawFlag(true);
                    check_renkin_start();
                }
                else
                {
                    // chara_select_ctrl returns 1 for a holder with items, 2 for an empty holder,
                    // -1 for cancel, and 0 otherwise.
                    result = chara_select_ctrl();
                    // Result 2 means the chosen holder has no items, so a message names the member
                    // (or the bag, for the last row) and the prompt is re-shown.
                    if (result == 2)
                    {
                        // Rows below the party count are members. Any other row is the bag.
                        if (m_posChrSelect < user_param.CheckNowPartyExistNum())
                        {
                            m_MesWindow.SetCharaNameScene(0, dq_main.SaveData.UserData.GetPartyOrder(m_posChrSelect));
                            m_mesId[0] = 853;
                        }
                        else
                        {
                            m_mesId[0] = 854;
                        }
                        m_mesId[1] = 810;
                        // Without a selected recipe, the closing prompt advances on its own. With
                        // one, it waits for a key.
                        if (m_SelRecipeId < 0)
                        {
                            m_mesNext[1] = true;
                        }
                        m_mesMode = true;
                        m_mesNum = 2;
                        m_mesCnt = 0;
                    }
                    else if (result == 1)
                    {
                        // A holder with items opens item selection in phase 3.
                        m_initPhase = true;
                        m_iPhase = 3;
                    }
                    else if (result == -1)
                    {
                        // Cancel unwinds one level at a time: it removes the last ingredient, then
                        // returns to the selected recipe, then shows the first-visit farewell,
                        // then fades out.
                        if (m_materialNum > 0)
                        {
                            release_material_item_one();
                        }
                        else if (m_SelRecipeId >= 0)
                        {
                            to_recipe();
                        }
                        else if (RetFirstNonEncountMap())
                        {
                            m_iPhase = 26;
                        }
                        else
                        {
                            mloop.GetMainScene().FadeOut(30);
                            m_iPhase = 2;
                        }
                    }
                    else if (m_materialNum >= 2 && input.GamePad.Down(128))
                    {
                        menuutil.MenuSePlay(0);
                        m_initPhase = true;
                        m_iPhase = 5;
                        m_oldMode = 22;
                        m_bDrawRecipe = false;
                    }
                    else
                    {
                        // Button 32 opens the recipe book, but only when no message is queued and
                        // the window has drawn.
                        if (input.GamePad.Down(32) && to_recipe_check())
                        {
                            to_recipe();
                            menuutil.MenuSePlay(0);
                        }
                    }
                }
                break;
            case 3:
                if (m_initPhase)
                {
                    // The first call after entering only clears m_initPhase. Input is read from
                    // the next call on.
                    m_initPhase = false;
                }
                else
                {
                    // item_select_ctrl moves the cursor and handles a pick. It returns -1 after a
                    // pick or on cancel.
                    result = item_select_ctrl();
                    if (m_materialNum >= 2 && input.GamePad.Down(128))
                    {
                        menuutil.MenuSePlay(0);
                        m_initPhase = true;
                        m_iPhase = 5;
                        m_oldMode = 3;
                        m_bDrawRecipe = false;
                        // end_item_select brings back the message window and key setting before
                        // the confirmation appears.
                        end_item_select();
                    }
                    else if (result == -1)
                    {
                        // Both a pick and a cancel return to holder selection and run its one-time
                        // setup.
                        m_iPhase = 22;
                        m_initPhase = true;
                    }
                }
                // Here the book can open on the entry call too. to_recipe switches to phase 20 and
                // hides the windows. end_item_select_etc then clears the item highlight and puts
                // the cursor back on the holder row, and start_item_select shows the comment board
                // again.
                if (input.GamePad.Down(32) && to_recipe_check())
                {
                    to_recipe();
                    end_item_select_etc();
                    start_item_select();
                    menuutil.MenuSePlay(0);
                }
                break;
            case 20:
            case 25:
                // KeyLoopRecipe returns -1 or -3 to leave, with -3 also setting m_allcancel. It
                // returns -2 while still browsing, and any other value is the chosen recipe id.
                int recipe = item_collection.KeyLoopRecipe();
                switch (recipe)
                {
                    case -1:
                    case -3:
                    {
                        // Phase 25 is the book opened by the caller, so leaving it closes the
                        // whole screen. Phase 20 was entered from selection, so leaving it goes
                        // back to character selection with the recipe shown.
                        if (m_iPhase == 25)
                        {
                            mloop.GetMainScene().FadeOut(30);
                            m_oldMode = 25;
                            m_iPhase = 2;
                            if (recipe == -3)
                            {
                                m_allcancel = true;
                            }
                        }
                        else
                        {
                            // recipe is negative here, so this clears any selected recipe.
                            m_SelRecipeId = recipe;
                            m_initPhase = true;
                            m_iPhase = 22;
                        }
                        // Every way out of the book shows the pot windows again, whether to_recipe
                        // or the call-value start hid them.
                        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_WINDOWS, true, false);
                        break;
                    }
                    case -2:
                    {
                        break;
                    }
                    default:
                    {
                        if (m_iPhase == 25)
                        {
                            // A recipe picked from the caller's book replays the opening from
                            // frame 0 with that recipe selected.
                            select_step_cnt = 0;
                            m_SelRecipeId = recipe;
                            m_initPhase = true;
                            m_iPhase = 1;
                        }
                        else
                        {
                            m_SelRecipeId = recipe;
                            m_initPhase = true;
                            m_iPhase = 22;
                        }
                        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_WINDOWS, true, false);
                        break;
                    }
                }
                break;
            case 5:
                {
                    if (m_initPhase)
                    {
                        // The setup queues one message that names the chosen items. It places the
                        // yes/no at (447, 258) with the cursor on the first option.
                        m_initPhase = false;
                        m_mesMode = true;
                        m_mesNum = 1;
                        m_mesCnt = 0;
                        // Slot 2's item id is 0 when only two ingredients were chosen, and that
                        // picks the two-item confirmation text.
                        if (m_SelItem[2, 1] == 0)
                        {
                            m_MesWindow.SetItemNo(0, itemdata.GetItemNameSystemNo(m_SelItem[0, 1]));
                            m_MesWindow.SetItemNo(1, itemdata.GetItemNameSystemNo(m_SelItem[1, 1]));
                            m_mesId[0] = 811;
                        }
                        else
                        {
                            m_MesWindow.SetItemNo(0, itemdata.GetItemNameSystemNo(m_SelItem[0, 1]));
                            m_MesWindow.SetItemNo(1, itemdata.GetItemNameSystemNo(m_SelItem[1, 1]));
                            m_MesWindow.SetItemNo(2, itemdata.GetItemNameSystemNo(m_SelItem[2, 1]));
                            m_mesId[0] = 812;
                        }
                        // Queues two part ids to become visible with the first message. The
                        // message step plays a sound when 7084 is shown.
                        m_winON[0, 0] = 7084;
                        m_winON[0, 1] = 7085;
                        m_mesNext[0] = true;
                        m_iPhase = 5;
                        m_posYesNo = 0;
                        set_mes_yesno(447, 258);
                        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_YES_NO, false, true);
                        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKINL_CURSOR, false, true);
                        break;
                    }
                    // Yes/no input waits until the confirmation text has fully drawn.
                    if (m_MesWindow.State() != 3)
                    {
                        break;
                    }
                    result = mes_yesno_ctrl();
                    if (result == 1)
                    {
                        // start_alchemy hides the windows, cursor and message. The camera then
                        // closes in on the pot, the same view Init restores for a brew in
                        // progress.
                        start_alchemy();
                        mg_calc.mgSET_VECTOR4(out m_posnxt, 0f, 16.6f, 50f, 1f);
                        mg_calc.mgSET_VECTOR4(out m_refnxt, 0f, 7.2f, 0f, 1f);
                        m_cmrSpd1 = mg_calc.mgDistVector(m_pos, m_posnxt) / menu_draw_info.DEFANIMECNT_FLT(20f);
                        m_cmrSpd2 = mg_calc.mgDistVector(m_ref, m_refnxt) / menu_draw_info.DEFANIMECNT_FLT(20f);
                        m_cmrFlg = true;
                        // Motion blur starts at 100, and brewing step 1 takes it down to zero.
                        m_pScene.MotionBlur(100);
                        // Both counters restart, so phase 7 begins at its step 0.
                        select_step_step = 0;
                        select_step_cnt = 0;
                        m_iPhase = 7;
                        m_bDrawRecipe = true;
                        // Clearing the recipe here keeps the recipe panel from drawing over the
                        // brewing effects.
                        m_SelRecipeId = -1;
                    }
                    else if (result == -1)
                    {
                        // Cancel shows prompt 810 again, through the queue when a recipe is
                        // selected.
                        if (m_SelRecipeId >= 0)
                        {
                            m_mesNum = 1;
                            m_mesCnt = 0;
                            m_mesId[0] = 810;
                            m_mesMode = true;
                        }
                        else
                        {
                            SetMesWindow(810);
                        }
                        // cancel_yesno_select reads m_oldMode, so it runs before the phase is
                        // restored from it.
                        cancel_yesno_select();
                        m_iPhase = m_oldMode;
                        m_bDrawRecipe = true;
                    }
                    break;
                }
            // Brewing animation: a wait, a motion-blur fade, lid close, then shaking until success
            // or failure.
            case 7:
                // The counter rises before each step's test, so a step that resets it to 0 sees 1
                // on its next call.
                select_step_cnt++;
                switch (select_step_step)
                {
                    case 0:
                      {
                        // Step 0 waits until the counter passes 20 frames.
                        if (select_step_cnt > menu_draw_info.DEFANIMECNT_INT(20))
                        {
                            select_step_step++;
                            select_step_cnt = 0;
                        }
                        break;
                      }
                    case 1:
                        {
                            // The blur falls linearly to zero over the five-frame step as the
                            // counter rises.
                            m_pScene.MotionBlur((menu_draw_info.DEFANIMECNT_INT(5) - select_step_cnt) * menu_draw_info.DEFANIMECNT_INT_DIV(20));
                            if (select_step_cnt >= menu_draw_info.DEFANIMECNT_INT(5))
                            {
                                 m_pObjKama.SetMotion("ふた閉じ", MTN.NO_LOOP | MTN.NO_INT);
                                 snd_mngr.sndSePlay(m_SndId, 2);
                                 m_pScene.MotionBlur(0);
                                 select_step_step++;
                                 select_step_cnt = 0;
                            }            
                            break;
                        }
                    case 2:
                        {
                            // Step 2 waits 20 frames after the lid closes. It then starts the
                            // pot's shaking motion, the slowest steam effect and sound 1.
                            if (select_step_cnt >= menu_draw_info.DEFANIMECNT_INT(20))
                            {
                                m_pObjKama.SetMotion("パニック", MTN.NO_INT);
                                KotokoStart(0);
                                snd_mngr.sndSePlay(m_SndId, 1);

                                select_step_step++;
                                select_step_cnt = 0;
                                // A valid recipe starts the counter at 18 frames, which shortens
                                // the next wait.
                                if (null != GetCreationItem())
                                {
                                    m_MissCnt = 0;
                                    select_step_cnt = menu_draw_info.DEFANIMECNT_INT(18);
                                }
                            }
                            break;
                        }
                    case 3:
                        {
                             // The failure wait shrinks by 30 frames per earlier miss, 90 then 60
                             // then 30, and the guard below keeps it at least 30. For example,
                             // m_MissCnt = 3 would give 0, but the step still waits 30 frames.
                             if (select_step_cnt >= (menu_draw_info.DEFANIMECNT_INT(90) - (m_MissCnt * menu_draw_info.DEFANIMECNT_INT(30))))
                             {
                                if (select_step_cnt < menu_draw_info.DEFANIMECNT_INT(30))
                                {
                                    break;
                                }
                                // The recipe is checked again when the wait ends. A match keeps
                                // the pot shaking and reaches success through step 5. No match
                                // opens the lid, replays the puff and reaches failure through step
                                // 4.
                                if (null != GetCreationItem())
                                {
                                    m_pObjKama.SetMotion("コトコト", MTN.NO_INT);
                                    KotokoStart(0);
                                    select_step_step = 5;
                                    select_step_cnt = 0;
                                }
                                else
                                {
                                    snd_mngr.sndSeStop(m_SndId, 0);
                                    snd_mngr.sndSePlay(m_SndId, 0);
                                    m_pObjKama.SetMotion("ふた開け", MTN.NO_LOOP | MTN.NO_INT);
                                    m_pObjBowan.ResetMotion();
                                    m_pObjBowan.SetMotion("ふた開け２", MTN.NO_LOOP | MTN.NO_INT);
                                    KotokoStop();
                                    select_step_step++;
                                    select_step_cnt = 0;
                                }
                            }
                            break;
                        }
                    case 4:
                        // After a failure, the open lid shows for 30 frames before phase 24.
                        if (select_step_cnt >= menu_draw_info.DEFANIMECNT_INT(30))
                        {
                            m_iPhase = 24;
                            select_step_step = 0;
                            select_step_cnt = 0;
                        }
                        break;
                    case 5:
                        // On success, the shaking lasts another 30 frames before phase 23.
                        if (select_step_cnt >= menu_draw_info.DEFANIMECNT_INT(30))
                        {
                            m_iPhase = 23;
                            select_step_step = 0;
                            select_step_cnt = 0;
                        }
                        break;
                }
                break;
            case 23:
                // Version 3 completes the brew at once without the success messages.
                if (m_Version != 3)
                {
                    m_mesMode = true;
                    m_mesNum = 2;
                    m_mesCnt = 0;
                    m_mesId[0] = 813;
                    m_mesId[1] = 814;
                    m_MissCnt = 0;
                    m_iPhase = 6;
                    break;
                }
                m_MissCnt = 0;
                m_iPhase = 6;
                break;
            // Failure: the first miss shows the long explanation and later ones a short line. The
            // ingredients are handed back, and m_MissCnt grows to shorten the next failure
            // animation.
            case 24:
                if (m_MissCnt == 0)
                {
                    m_mesNum = 3;
                    m_mesCnt = 0;
                    m_mesId[0] = 815;
                    m_mesId[1] = 816;
                    m_mesId[2] = 810;
                    // Without a selected recipe the last prompt auto-advances instead of waiting
                    // for a key.
                    if (m_SelRecipeId < 0)
                    {
                        m_mesNext[2] = true;
                    }
                }
                else
                {
                    m_mesNum = 2;
                    m_mesCnt = 0;
                    m_mesId[0] = 817;
                    m_mesId[1] = 810;
                    if (m_SelRecipeId < 0)
                    {
                        m_mesNext[1] = true;
                    }
                }
                m_mesMode = true;
                // The chosen ingredients are released and the windows rebuilt, while the camera
                // eases back to the overview.
                release_material_item_all();
                make_renkin_base_windows();
                m_posnxt = new Vector3(0f, 20f, 70f);
                m_refnxt = new Vector3(0f, 0f, 0f);
                m_cmrSpd1 = mg_calc.mgDistVector(m_pos, m_posnxt) / menu_draw_info.DEFANIMECNT_FLT(20f);
                m_cmrSpd2 = mg_calc.mgDistVector(m_ref, m_refnxt) / menu_draw_info.DEFANIMECNT_FLT(20f);
                m_cmrFlg = true;
                // m_MissCnt rises only after the choice of text above, so the first failure still
                // reads 0 there.
                m_MissCnt++;
                m_initPhase = true;
                m_iPhase = 22;
                break;
            case 6:
                // Unused slots are written as 0, so a two-ingredient brew is stored as {a, b, 0}.
                // Readers test slot 2 > 0 to tell two from three.
                RENKIN_MAKINF rmInf = new RENKIN_MAKINF();
                // Phase 6 is entered only from 23, and brewing step 5 reaches 23 only after
                // GetCreationItem has matched these ingredients.
                DQ_RECIPE_INFO creationItem = GetCreationItem();
                rmInf.item_no = creationItem.item;
                for (int i = 0; i < 3; i++)
                {
                    if (i >= m_materialNum)
                    {
                        rmInf.recipe_item_no[i] = 0;
                    }
                    else
                    {
                        rmInf.recipe_item_no[i] = m_SelItem[i, 1];
                    }
                }
                //カマ用データに情報を渡す
                m_pRecipeData.SetRenkinInfo(rmInf);
                // Ingredients are removed from inventory only at this point. Before this,
                // selection just counts them in sel_num, so cancelling needs no refund. The lists
                // are rebuilt after each removal because positions shift.
                for (int j = 0; j < m_materialNum; j++)
                {
                    if (m_SelItem[j, 1] == 0)
                    {
                        break;
                    }
                    // search_item gives the current list position, which equals the save position.
                    // DeleteItemOrder is then called on that holder and position with a count of
                    // 1.
                    int item_place = search_item(m_SelItem[j, 0], m_SelItem[j, 1]);
                    if (item_place != -1)
                    {
                        partyItemData.DeleteItemOrder(m_SelItem[j, 0], item_place, 1);
                        SetItemArray();
                    }
                }
                // Below version 3 the brew runs over a distance of walk × 20 and the screen
                // closes. Version 3 marks it made immediately and waits for the camera before
                // showing the result.
                if (m_Version < 3)
                {
                    //カマ用データに情報を渡す
                    m_pRecipeData.BeginRenkin(rmInf, creationItem.walk * 20f);
                    mloop.GetMainScene().FadeOut(30);
                    m_iPhase = 2;
                }
                else
                {
                    // Version 3 empties the slots at once and calls GotoTopRecipe. Phase 21 then
                    // waits for the camera before the result is shown.
                    m_SelItem[2, 0] = 0;
                    m_SelItem[1, 0] = 0;
                    m_SelItem[0, 0] = 0;
                    m_materialNum = 0;
                    m_iPhase = 21;
                    delete_material_item_all();
                    SetItemArray();
                    item_collection.GotoTopRecipe();
                }
                // Save flag 237 is set after any successful brew, in either branch.
                CScenario scenario = dq_main.SaveData.Scenario;
                scenario.SetBitFlag(237, true);
                break;
            case 21:
                // Once the camera stops, the brew is marked made, so made_step takes over at phase
                // 1 on the next frame. The made ingredients are redrawn from the saved record.
                if (!m_cmrFlg)
                {
                    m_pRecipeData.SetRenkinState(CRenkinData.RENKIN_MIX_ST.MAKED);
                    make_renkin_made_material_data();
                    m_iPhase = 1;
                }
                break;
        }
        return 0;
    }
    /// <summary>
    /// Phase machine while a brew is still in progress. The player may only cancel it (which
    /// returns the ingredients) or leave.
    /// </summary>
    private int making_step(mgCStack snd_st)
    {
        // If the save data is missing, the handler stops with -1 before any phase runs.
        if (default(CppClass) == dq_main.SaveData)
        {
            return -1;
        }
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        switch (m_iPhase)
        {
            // Entry: with a call value the screen opens on the recipe book. Otherwise sound 1
            // starts and phase 1 waits for the fade-in.
            case 15:
                if (m_call_value != 0)
                {
                    m_iPhase = 25;
                    m_MesWindow.SetDrawFlag(false);
                    renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_WINDOWS, false, false);
                }
                else
                {
                    snd_mngr.sndSePlay(m_SndId, 1);
                    m_iPhase = 1;
                }
                break;
            case 25:
                {
                    // In this state the book can only close or go to phase 1. A recipe picked here
                    // is not stored.
                    int recipe = item_collection.KeyLoopRecipe();
                    switch (recipe)
                    {
                        case -3:
                        case -1:
                        {
                            mloop.GetMainScene().FadeOut(30);
                            m_oldMode = 25;
                            m_iPhase = 2;
                            if (recipe == -3)
                            {
                                m_allcancel = true;
                            }
                            renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_WINDOWS, true, false);
                            break;
                        }
                        case -2:
                        {
                              break;
                        }
                        default:
                        {
                            snd_mngr.sndSePlay(m_SndId, 1);
                            m_iPhase = 1;
                            renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_WINDOWS, true, false);
                            break;
                        }
                    }
                    break;
                }
                case 1:
                    {
                        //フェードのチェック&イベントチェックを行って、更にウィンドウを要求する
                        if (mloop.GetMainScene().FadeCheck())
                        {
                            // The first-visit checks queue their messages and leave this phase
                            // unchanged, so the question is shown on a later frame after they are
                            // read.
                            if (FirstNonEncountMap(dq_main.SaveData))
                            {
                                break;
                            }
                            if (FirstDaiRenkinGama(dq_main.SaveData))
                            {
                                break;
                            }
                            // With m_mesNum 0 and m_mesNext[0] set, the queue shows message 820
                            // and ends as soon as it has drawn, leaving the yes/no to phase 5.
                            // Parts 7003, 7084 and 7085 appear at that moment.
                            m_mesMode = true;
                            m_mesCnt = 0;
                            m_mesNum = 0;
                            m_mesId[0] = 820;
                            m_winON[0, 0] = 7003;
                            m_winON[0, 1] = 7084;
                            m_winON[0, 2] = 7085;
                            m_mesNext[0] = true;
                            m_iPhase = 5;
                            // The cursor starts on the second option, so pressing confirm by
                            // accident does not cancel the brew.
                            m_posYesNo = 1;
                            set_mes_yesno(447, 258);
                            renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_YES_NO, false, true);
                            renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKINL_CURSOR, false, true);
                        }
                        break;
                    }
                case 5:
                    {
                        // Input waits until message 820 has fully drawn.
                        if (m_MesWindow.State() != 3)
                        {
                            break;
                        }
                        //対象YesNo選択
                        int yesno = mes_yesno_ctrl();
                        if (yesno == 1)
                        {
                            // Ingredients go back to inventory before the lists are rebuilt and
                            // the state reset to NONE. If the save data is missing, the step
                            // returns -1 before anything is changed.
                            if (!return_material_item())
                            {
                                return -1;
                            }
                            SetItemArray();
                            // The list for the current row and page is redrawn from the rebuilt
                            // data.
                            make_renkin_item_list_window(CharaLineList[m_posChrSelect], m_ListPage);
                            // making_cancel hides the materials window, yes/no and cursor. State
                            // NONE then hands the next frame to select_step at phase 1.
                            making_cancel();
                            snd_mngr.sndSeStop(m_SndId, 1);
                            m_MesWindow.SetDrawFlag(false);
                            m_pRecipeData.SetRenkinState(CRenkinData.RENKIN_MIX_ST.NONE);
                            m_iPhase = 1;
                        }
                        //キャンセル
                        else if (yesno == -1)
                        {
                            // Cancel leaves in one of three ways: the first-visit farewell if it
                            // is due, the caller's book with the brew still in progress and its
                            // sound stopped, or a fade-out.
                            if (RetFirstNonEncountMap())
                            {
                            m_iPhase = 26;
                            making_cancel();
                            }
                            else if (m_call_value != 0)
                            {
                                m_PlaySEChin = false;
                                m_bKeyWait = false;
                                snd_mngr.sndSeStop(m_SndId, 1);
                                m_iPhase = 25;
                                m_MesWindow.SetDrawFlag(false);
                                making_cancel();
                            }
                            else
                            {
                                mloop.GetMainScene().FadeOut(30);
                                m_iPhase = 2;
                            }
                        }
                        if (input.GamePad.Down(580))
                        {
                            menuutil.MenuSePlay(0);
                        }
                        break;
                    }
            }
            return 0;
    }
    /// <summary>
    /// Phase machine for a finished brew: the lid opens, the fanfare plays, the item is handed out
    /// and the recipe is recorded, then it returns to selection. m_Cnt counts frames and is reset
    /// on each step change.
    /// </summary>
    private int made_step(mgCStack snd_st)
        {
            CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
            if (default(CppClass) == dq_main.SaveData)
            {
                return -1;
            }
            CUserData userData;
            if (default(CppClass) == (userData = dq_main.SaveData.UserData))
            {
                return -1;
            }
            // All three checks must pass. Otherwise the handler returns -1 without touching any
            // phase.
            if (userData.PartyItemData == null)
            {
                return -1;
            }
            RENKIN_MAKINF makeInfo;
            // The saved brew record is read on every call. It holds the result item and the
            // ingredient ids for the recipe lookup.
            m_pRecipeData.GetRenkinInfo(out makeInfo);
            // m_Cnt rises before the switch, so a step that resets it sees 1 on its next call.
            m_Cnt++;
            int result = 0;
            switch (m_iPhase)
            {
                case 15:
                    {
                        // Entry works as in making_step: the recipe book with a call value, or
                        // else sound 1 and the fade wait in phase 1.
                        m_Cnt = (m_Step = 0);
                        if (m_call_value != 0)
                        {
                            m_iPhase = 25;
                            m_MesWindow.SetDrawFlag(false);
                            renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_WINDOWS, false, false);
                        }
                        else
                        {
                            snd_mngr.sndSePlay(m_SndId, 1);
                            m_iPhase = 1;
                        }
                        break;
                    }
                case 25:
                    {
                        int recipe = item_collection.KeyLoopRecipe();
                        switch (recipe)
                        {
                            case -1:
                            case -3:
                            {
                                mloop.GetMainScene().FadeOut(30);
                                m_oldMode = 25;
                                m_iPhase = 2;
                                if (recipe == -3)
                                {
                                    m_allcancel = true;
                                }
                                renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_WINDOWS, true, false);
                                break;
                            }
                            case -2:
                            {
                                break;
                            }
                            default:
                            {
                                snd_mngr.sndSePlay(m_SndId, 1);
                                m_iPhase = 1;
                                renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_WINDOWS, true, false);
                                break;
                            }
                        }
                        break;
                    }
                case 1:
                    {
                       //フェードのチェック
                        if (mloop.GetMainScene().FadeCheck())
                        {
                           if (FirstNonEncountMap(dq_main.SaveData) || FirstDaiRenkinGama(dq_main.SaveData))
                            {
                                break;
                            }
                            // Phase 100 starts at step 0, with the first party member's name and
                            // the result item's name set for the messages.
                            m_Cnt = (m_Step = 0);
                            m_iPhase = 100;
                            m_MesWindow.SetStr(0, userData.GetName(userData.GetPartyOrder(0)));
                            m_MesWindow.SetItemNo(0, itemdata.GetItemNameSystemNo(makeInfo.item_no));
                        }
                        break;
                    }
                case 100:
                    switch (m_Step)
                    {
                        case 0:
                        {
                            // m_PlaySEChin is false when the screen was opened on an already
                            // running or finished brew, so the chime is skipped once.
                            if (m_PlaySEChin)
                            {
                                dq_sound.SystemSePlay(30);
                            }
                            else
                            {
                                m_PlaySEChin = true;
                            }
                            DQ_RECIPE_INFO recipeInfo;
                            // Recipe lookup uses three ingredients when slot 2 is non-zero, else
                            // two.
                            if (makeInfo.recipe_item_no[2] > 0)
                            {
                                recipeInfo = dq_renkin.RenkinRecipeInfo.GetCreationItem(makeInfo.recipe_item_no, 3);
                            }
                            else
                            {
                                recipeInfo = dq_renkin.RenkinRecipeInfo.GetCreationItem(makeInfo.recipe_item_no, 2);
                            }
                            m_mesMode = true;
                            // 830 is chosen when IsMaked is false for the recipe and 831 when it
                            // is true. IsMaked is read before step 3 calls CompleteRenkin.
                            if (!m_pRecipeData.IsMaked(recipeInfo.no))
                            {
                                m_mesId[0] = 830;
                            }
                            else
                            {
                                m_mesId[0] = 831;
                            }
                            // Part 7003 is shown once this message has drawn and hidden when it is
                            // dismissed.
                            m_winON[0, 0] = 7003;
                            m_winOFF[0, 0] = 7003;
                            m_mesCnt = 0;
                            m_mesNum = 1;
                            m_Step++;
                            break;
                        }
                        case 1:
                        {
                            // A background file read is stopped first, so the fanfare stream can
                            // load.
                            if (file.ReadBGSync())
                            {
                                file.BreakReadBG();
                            }
                            dq_sound.OpenStreamingMe(56);
                            m_MesWindow.SetDrawFlag(false);
                            snd_mngr.sndSeStop(m_SndId, 1);
                            snd_mngr.sndSePlay(m_SndId, 0);
                            m_pObjKama.SetMotion("ふた開け(アイテム出)", MTN.NO_LOOP | MTN.NO_INT);
                            m_pObjBowan.ResetMotion();
                            m_pObjBowan.SetMotion("ふた開け２", MTN.NO_LOOP | MTN.NO_INT);
                            // m_IconStat 1 makes Draw use full alpha for the item icon.
                            m_IconStat = 1;
                            KotokoStop();
                            m_Step++;
                            m_Cnt = 0;
                            // The background music fades out over half a second while the fanfare
                            // loads.
                            snd_strm.VolFadeOut(mloop.GetStrmManager().GetStrmHdl(eSTRMHDL_ID.STRM_HDL_ID_5), 0.5f, 0f, 0f, -1);
                            mloop.GetStrmManager().SetReadTiming(eSTRMHDL_ID.STRM_HDL_ID_5, 0.1f);
                            break;
                        }
                        case 2:
                        {
                            // After 30 frames the counter is held at 30, so this check keeps
                            // passing while the fanfare waits on the conditions below.
                            if (m_Cnt >= menu_draw_info.DEFANIMECNT_INT(30))
                            {
                                m_Cnt = menu_draw_info.DEFANIMECNT_INT(30);
                                bool playMe = false;
                                if (dq_sound.IsOpenStreamingMe())
                                {
                                    playMe = true;
                                }
                                STRM_CHKINFO strmInfo = new STRM_CHKINFO();
                                mloop.GetStrmManager().GetStreamInfo(eSTRMHDL_ID.STRM_HDL_ID_5, ref strmInfo);
                                float freeRate = (float)strmInfo.m_strm_info.free_size / (float)strmInfo.m_strm_info.buff_size;
                                // The fanfare starts only once the music stream buffer is at most
                                // 15% free, so it does not cut in on a partly empty buffer. Until
                                // then the step repeats with the counter held at 30.
                                if (0.15f < freeRate)
                                {
                                    playMe = false;
                                }
                                if (playMe)
                                {
                                    // All SP sounds stop and stream 5 stops before the fanfare
                                    // plays. Message 832 then appears.
                                    snd_mngr.sndSeAllStop(SND_PORT.SP);
                                    mloop.GetStrmManager().SetReadTiming(eSTRMHDL_ID.STRM_HDL_ID_5, 0.5f);
                                    mloop.GetStrmManager().StopStrm(eSTRMHDL_ID.STRM_HDL_ID_5);
                                    dq_sound.PlayStreamingMe(true);
                                    SetMesWindow(832);
                                    m_MesWindow.SetDrawFlag(true);
                                    m_Cnt = 0;
                                    m_Step = 3;
                                }
                            }
                            break;
                        }
                        case 3:
                        {
                            // The fanfare gets 80 frames. Stream 5 then restarts with the volume 1
                            // and read timing 0.6 that Init gave it.
                            if (m_Cnt < menu_draw_info.DEFANIMECNT_INT(80))
                            {
                                break;
                            }
                            dq_sound.CloseStreamingMe();
                            snd_strm.VolFadeReset(mloop.GetStrmManager().GetStrmHdl(eSTRMHDL_ID.STRM_HDL_ID_5));
                            mloop.GetStrmManager().PlayStrm(eSTRMHDL_ID.STRM_HDL_ID_5, 1f, -1);
                            mloop.GetStrmManager().SetReadTiming(eSTRMHDL_ID.STRM_HDL_ID_5, 0.6f);
                            m_Cnt = (m_Step = 0);
                            DQ_RECIPE_INFO recipeInfo;
                            if (makeInfo.recipe_item_no[2] > 0)
                            {
                                recipeInfo = dq_renkin.RenkinRecipeInfo.GetCreationItem(makeInfo.recipe_item_no, 3);
                            }
                            else
                            {
                                recipeInfo = dq_renkin.RenkinRecipeInfo.GetCreationItem(makeInfo.recipe_item_no, 2);
                            }
                            // Both values are read before GetItemMixedItem and CompleteRenkin
                            // below, so they show the state from before this brew. A 0 from
                            // CheckBitGotItem is the new-item case.
                            int gotItem = userData.CheckBitGotItem(makeInfo.item_no);
                            bool maked = m_pRecipeData.IsMaked(recipeInfo.no);
                            bool bitFlag = false;
                            if ((bool)(default(CppClass) != dq_main.SaveData))
                            {
                                bitFlag = dq_main.SaveData.GetBitFlag(68);
                            }
                            // Message choice: save flag 68 unset plus a new item and an unmade
                            // recipe gives the long first-time text, then sets the flag. Flag set
                            // with a new item gives 105. An item already owned but an unmade
                            // recipe gives 102. Otherwise 103 is chosen.
                            if (!bitFlag && 0 == gotItem && !maked)
                            {
                                m_iPhase = 101;
                                if ((bool)(default(CppClass) != dq_main.SaveData))
                                {
                                    dq_main.SaveData.SetBitFlag(68, true);
                                }
                            }
                            else
                            {
                                if (bitFlag && 0 == gotItem && !maked)
                                {
                                    m_iPhase = 105;
                                }
                                else
                                {
                                    if (gotItem != 0 && !maked)
                                    {
                                        m_iPhase = 102;
                                    }
                                    else
                                    {
                                        m_iPhase = 103;
                                    }
                                }
                            }
                            // A negative result means the user data was null, and then the recipe
                            // is not recorded.
                            result = GetItemMixedItem(userData, makeInfo.item_no);
                            if (0 > result)
                            {
                                break;
                            }
                            // Name slot 1 names the member who received the item, for the result
                            // message.
                            m_MesWindow.SetCharaNameScene(1, result);
                            if (recipeInfo != null)
                            {
                                // The recipe is recorded as completed and as known.
                                m_pRecipeData.CompleteRenkin(recipeInfo.no, true);
                                m_pRecipeData.KnowRecipe(recipeInfo.no, true);
                            }
                            break;
                        }
                    }
                    break;
                case 101:
                    {
                        // Phases 101, 105, 102 and 103 each queue their text once, always ending
                        // with 833, and then go to 104.
                        m_mesMode = true;
                        m_mesId[0] = 834;
                        m_mesId[1] = 835;
                        m_mesId[2] = 836;
                        m_mesId[3] = 833;
                        m_mesCnt = 0;
                        m_mesNum = 4;
                        m_Step = 0;
                        m_Cnt = 0;
                        m_iPhase = 104;
                        break;
                    }
                case 105:
                    {
                        m_mesMode = true;
                        m_mesId[0] = 837;
                        m_mesId[1] = 833;
                        m_mesCnt = 0;
                        m_mesNum = 2;
                        m_Step = 0;
                        m_Cnt = 0;
                        m_iPhase = 104;
                        break;
                    }
                case 102:
                    {
                        m_mesMode = true;
                        m_mesId[0] = 838;
                        m_mesId[1] = 833;
                        m_mesCnt = 0;
                        m_mesNum = 2;
                        m_Step = 0;
                        m_Cnt = 0;
                        m_iPhase = 104;
                        break;
                    }
                case 103:
                    {
                        m_mesMode = true;
                        m_mesId[0] = 833;
                        m_mesCnt = 0;
                        m_mesNum = 1;
                        m_Step = 0;
                        m_Cnt = 0;
                        m_iPhase = 104;
                        break;
                    }
                // Phase 104 hides the icon, waits 10 frames, then moves to 200.
                case 104:
                    switch (m_Step)
                    {
                        case 0:
                        {
                            m_IconStat = 0;
                            m_Step++;
                            m_Cnt = 0;
                            break;
                        }
                        case 1:
                        {
                            if (m_Cnt < menu_draw_info.DEFANIMECNT_INT(10))
                            {
                                break;
                            }
                            m_Step = (m_Cnt = 0);
                            m_iPhase = 200;
                            break;
                        }
                    }
                    break;
                case 200:
                    {
                        STRM_CHKINFO strmInfo = new STRM_CHKINFO();
                        mloop.GetStrmManager().GetStreamInfo(eSTRMHDL_ID.STRM_HDL_ID_5, ref strmInfo);
                        float freeRate = (float)strmInfo.m_strm_info.free_size / (float)strmInfo.m_strm_info.buff_size;
                        // Return to selection waits until the stream buffer is at most 71% free
                        // and no background read is running.
                        if (0.71f < freeRate)
                        {
                            break;
                        }
                        if (file.ReadBGSync())
                        {
                            break;
                        }
                        snd_mngr.sndSeAllStop(SND_PORT.SP);
                        // The lists are rebuilt with the new item, the cursor and page are
                        // clamped, and the list is redrawn before the selection counts are
                        // cleared.
                        SetItemArray();
                        CheckMixedSelectCursorPos();
                        make_renkin_item_list_window(CharaLineList[m_posChrSelect], m_ListPage);
                        // Short flag 41 rises by one for each collected brew.
                        dq_main.SaveData.AddShortFlag(41, 1);
                        release_material_item();
                        // State NONE hands the next frame to select_step, and phase 16 rebuilds
                        // the windows there.
                        m_pRecipeData.SetRenkinState(CRenkinData.RENKIN_MIX_ST.NONE);
                        m_iPhase = 16;
                        // m_bKeyWait2 makes phase 16 show the selection prompt again.
                        m_bKeyWait2 = true;
                        break;
                    }
            }
            return 0;
        }
    //! 制作パーツレンダリング
    private void init_renkin_menu_prim()
    {

        // Initializes the parts manager on the screen's stack, releases the layers above the base
        // layer, and loads the parts table into the extension layer.
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        renkinMenuManager.Initialize();
        renkinMenuManager.SetUserStack(m_pStack);
        renkinMenuManager.Enable();
        renkinMenuManager.ReleaseGroupLayer(eMPARTS_LAYER.MPTS_LAYER_BASE, eRELEASE_LAYERMODE_.RELEASE_LAYER_OVER);
        renkinMenuManager.SetIndexEntry(menu_parts_tbl._menu_parts_renkin_table, eMPARTS_LAYER.MPTS_LAYER_EXT, false, true);

        int x = 0;
        // With a width of 0 the centring term drops out. The start label gets x 67 and the recipe
        // and return labels get x 85.
        x = 67 - x / 2;
        renkinMenuManager.SetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_FONT_START, 0, x, -999);
        x = 0;
        x = 85 - x / 2;
        int returnX = 0;
        returnX = 85 - returnX / 2;
        if (returnX < x)
        {
            x = returnX;
        }
        renkinMenuManager.SetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_FONT_RECIPE, 0, x, -999);
        renkinMenuManager.SetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_FONT_RETRUN, 0, x, -999);

        // The windows group is switched off with SetVisibilityEx and then on again with
        // SetVisibility. make_renkin_item_list_window and start_alchemy reset their groups the
        // same way.
        renkinMenuManager.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_WINDOWS, false, -1);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_WINDOWS, true, false);
        // The item comment part wraps at width 350. The yes/no part is initialized, given window
        // mode 1 and set to draw.
        renkinMenuManager.AssignMessCls(eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_COMMENT, dq_menu.DqCommand.ListMes5);        
        CDQMes commentMsg = renkinMenuManager.GetAssignMessCls(eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_COMMENT);
        if ((default(CppClass) != commentMsg))
        {
            commentMsg.SetAutoLinefeedW(350u);
        }
        renkinMenuManager.AssignMessCls(eMPTS_UNIQUE_ID.MUID_RENKIN_YES_NO, dq_menu.DqCommand.ListMes6);
        CDQMes yesNoMsg = renkinMenuManager.GetAssignMessCls(eMPTS_UNIQUE_ID.MUID_RENKIN_YES_NO);
        if ((default(CppClass) != yesNoMsg))
        {
            yesNoMsg.Init();
            yesNoMsg.SetWindowMode(1);
            yesNoMsg.SetDrawFlag(true);
        }
        // Item details and the item highlight start hidden.
        item_select_data_all_off();
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_HYLIGHT, false, false);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_HYLIGHT_WAKU, false, false);
    }
    // 選択中カーソル移動
    private bool add_select_cursor_renkin(int _maxw, int _maxh, RenkinFontType _type)
    {
        // Returns true when the holder row or grid slot changed, after moving the cursor and
        // playing sound 40. A page turn that leaves the slot index unchanged redraws the list but
        // returns false.
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        int temp_id;
        int mov_x = 0;
        int mov_z = 0;
        switch (_type)
        {
            case RenkinFontType.kChrSelect:
                {
                    // Holder mode uses only _maxh, the row count. _maxw is not read.
                    temp_id = m_posChrSelect;
                    if (menuutil.CheckKeyDown(4096))
                    {
                        // Up and down wrap from the first row to the last and back, except where
                        // check_keyinput_loop_stop holds the cursor at the end.
                        if (!menuutil.check_keyinput_loop_stop(4096, m_posChrSelect, -1, 0, _maxh - 1))
                        {
                            m_posChrSelect--;
                        }
                    }
                    else
                    {
                        if (menuutil.CheckKeyDown(16384))
                        {
                            if (!menuutil.check_keyinput_loop_stop(16384, m_posChrSelect, 1, 0, _maxh - 1))
                            {
                                m_posChrSelect++;
                            }
                        }
                    }
                    if (m_posChrSelect < 0)
                    {
                        m_posChrSelect = _maxh - 1;
                    }
                    if (_maxh - 1 < m_posChrSelect)
                    {
                        m_posChrSelect = 0;
                    }
                    if (m_posChrSelect == temp_id)
                    {
                        //移動していない、移動しない処理
                        return false;
                    }
                    // The cursor is placed next to the new row's label at offset (2 − label x,
                    // −3), and the row highlight follows it.
                    renkinMenuManager.GetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_CHR_FONT + m_posChrSelect, 0, ref mov_x, ref mov_z);
                    renkinMenuManager.SyncPositionFont(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_CHR_FONT + m_posChrSelect, 0, eMPTS_UNIQUE_ID.MUID_RENKINL_CURSOR, 2 - mov_x, -3);
                    sync_char_select_win_waku();
                    menuutil.MenuSePlay(40);
                    break;
                }
            case RenkinFontType.kItemSelect:
                {
                    // Item mode reads the grid from m_posItemSelect: column = index % width and
                    // row = index / width. Only one key is handled per call, tested in the order
                    // up, down, left, right, page back (4) and page forward (8).
                    int chr_id = CharaLineList[m_posChrSelect];
                    int max_page = ItemPageNum[chr_id];
                    int sel_width = m_posItemSelect % _maxw;
                    int sel_height = m_posItemSelect / _maxw;
                    temp_id = m_posItemSelect;
                    int temp_page = m_ListPage;
                    if (menuutil.CheckKeyDown(4096))
                    { 
                        if (!menuutil.check_keyinput_loop_stop(4096, sel_height, -1, 0, _maxh - 1))
                        {
                            sel_height--;
                        }
                    }
                    else
                    {
                        if (menuutil.CheckKeyDown(16384))
                        {
                            if (!menuutil.check_keyinput_loop_stop(16384, sel_height, 1, 0, _maxh - 1))
                            {
                                sel_height++;
                            }
                        }
                        else
                        {
                            if (menuutil.CheckKeyDown(32768))
                            {
                                if (!menuutil.check_keyinput_loop_stop(32768, sel_width, -1, 0, _maxw - 1))
                                {
                                    sel_width--;
                                }
                            }
                            else
                            {
                                if (menuutil.CheckKeyDown(8192))
                                {
                                    if (!menuutil.check_keyinput_loop_stop(8192, sel_width, 1, 0, _maxw - 1))
                                    {
                                        sel_width++;
                                    }
                                }
                                else
                                {
                                    if (menuutil.CheckKeyDown(4))
                                    {
                                        if (!menuutil.check_keyinput_loop_stop(4, m_ListPage, -1, 0, max_page - 1))
                                        {
                                            m_ListPage--;
                                        }
                                    }
                                    else
                                    {
                                        if (menuutil.CheckKeyDown(8))
                                        {
                                            if (!menuutil.check_keyinput_loop_stop(8, m_ListPage, 1, 0, max_page - 1))
                                            {
                                                m_ListPage++;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Rows and pages wrap around at either end.
                    if (sel_height < 0)
                    {
                        sel_height = _maxh - 1;
                    }
                    if (_maxh - 1 < sel_height)
                    {
                        sel_height = 0;
                    }
                    if (m_ListPage < 0)
                    {
                        m_ListPage = max_page - 1;
                    }
                    if (m_ListPage >= max_page)
                    {
                        m_ListPage = 0;
                    }
                    // Moving past the left or right edge turns the page when there is more than
                    // one page and keeps the column at the edge. With one page it wraps within the
                    // row.
                    if (sel_width < 0)
                    {
                        if (max_page > 1)
                        {
                            sel_width = 0;
                            m_ListPage--;
                            if (m_ListPage < 0)
                            {
                                m_ListPage = max_page - 1;
                            }
                        }
                        else
                        {
                            sel_width = _maxw - 1;
                        }
                    }
                    if (_maxw - 1 < sel_width)
                    {
                        if (max_page > 1)
                        {
                            sel_width = _maxw - 1;
                            m_ListPage++;
                            if (m_ListPage >= max_page)
                            {
                                m_ListPage = 0;
                            }
                        }
                        else
                        {
                            sel_width = 0;
                        }
                    }
                    //ページ移動かどうか
                    if (m_ListPage != temp_page)
                    {
                        // A page change redraws the list and the item details even when the slot
                        // index ends up the same.
                        make_renkin_item_list_window(chr_id, m_ListPage);
                        make_renkin_item_select_data();
                        menuutil.MenuSePlay(40);
                    }
                    // Cursor index = row × width + column. For example, row 2 column 1 of a 4-wide
                    // grid is 9.
                    m_posItemSelect = sel_height * _maxw + sel_width;
                    if (m_posItemSelect == temp_id)
                    {
                        //移動していない、移動しない処理
                        return false;
                    }
                    // The cursor, highlight and item details follow the new slot.
                    sync_cursor_item_icon();
                    sync_item_select_win_waku();
                    make_renkin_item_select_data();
                    menuutil.MenuSePlay(40);
                    break;

                }
        }
        return true;
    }

    private void sync_cursor_item_icon()
    {
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        // Places the cursor 36 pixels left of the icon in the current grid slot.
        renkinMenuManager.SyncPosition(eMPTS_UNIQUE_ID.MUID_RENKIN_BAG_ITEM_ICON + m_posItemSelect, eMPTS_UNIQUE_ID.MUID_RENKINL_CURSOR, -36, 0);
    }

    private void sync_char_select_win_waku()
    {
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        int mov_x = 0;
        int mov_z = 0;
        // The row highlight follows the row label at offset (19 − label x, −4), and its frame sits
        // 2 pixels above the highlight.
        renkinMenuManager.GetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_CHR_FONT + m_posChrSelect, 0, ref mov_x, ref mov_z);
        renkinMenuManager.SyncPositionFont(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_CHR_FONT + m_posChrSelect, 0, eMPTS_UNIQUE_ID.MUID_RENKIN_WHO_HYLIGHT, 19 - mov_x, -4);
        renkinMenuManager.SyncPosition(eMPTS_UNIQUE_ID.MUID_RENKIN_WHO_HYLIGHT, eMPTS_UNIQUE_ID.MUID_RENKIN_WHO_HYLIGHT_WAKU, 0, -2);
    }

    private void sync_item_select_win_waku()
    {
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        renkinMenuManager.SyncPosition(eMPTS_UNIQUE_ID.MUID_RENKIN_BAG_ITEM_ICON + m_posItemSelect, eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_HYLIGHT, -146, -6);
        renkinMenuManager.SyncPosition(eMPTS_UNIQUE_ID.MUID_RENKIN_BAG_ITEM_ICON + m_posItemSelect, eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_HYLIGHT_WAKU, -147, -6);
    }

    private void start_item_select_win_anim()
    {
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        // Shows the item highlight and its frame at the current slot and starts their blink.
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_HYLIGHT, true, false);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_HYLIGHT_WAKU, true, false);
        sync_item_select_win_waku();
        set_item_select_win_waku_anim(true);
    }

    private void end_item_select_win_anim()
    {
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        // Hides the item highlight and its frame and stops their blink.
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_HYLIGHT, false, false);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_HYLIGHT_WAKU, false, false);
        set_item_select_win_waku_anim(false);
    }

    private void set_char_select_win_waku_anim(bool _anim)
    {
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        // true makes the row highlight blink. false holds it at alpha 0.7, which chara_select_ctrl
        // does when item selection begins.
        if (_anim)
        {
            renkinMenuManager.SetPalletAnime(eMPTS_UNIQUE_ID.MUID_RENKIN_WHO_HYLIGHT, eMPARTS_PALANIME.PALANIME_BLINK_ALPSIN_0_50);
        }
        else
        {
            renkinMenuManager.SetAlpha(eMPTS_UNIQUE_ID.MUID_RENKIN_WHO_HYLIGHT, 0.7f);
            renkinMenuManager.InitPalletAnime(eMPTS_UNIQUE_ID.MUID_RENKIN_WHO_HYLIGHT);
        }
    }

    private void set_item_select_win_waku_anim(bool _anim)
    {
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        // The same switch for the item highlight and its frame. These use the 0 to 100 blink,
        // where the row highlight uses 0 to 50.
        if (_anim)
        {
            renkinMenuManager.SetPalletAnime(eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_HYLIGHT,eMPARTS_PALANIME.PALANIME_BLINK_ALPSIN_0_100);
            renkinMenuManager.SetPalletAnime(eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_HYLIGHT_WAKU, eMPARTS_PALANIME.PALANIME_BLINK_ALPSIN_0_100);
        }
        else
        {
            renkinMenuManager.SetAlpha(eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_HYLIGHT, 0.7f);
            renkinMenuManager.SetAlpha(eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_HYLIGHT_WAKU, 0.7f);
            renkinMenuManager.InitPalletAnime(eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_HYLIGHT);
            renkinMenuManager.InitPalletAnime(eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_HYLIGHT_WAKU);
        }
    }

    private void make_renkin_character_window()
    {
        // Shows one name row per party member plus the bag row after them, and hides the remaining
        // rows up to five. It then puts the cursor and the blinking highlight on the selected row.
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_NAME_LIST_WINDOW, true, true);
        int x = 0;
        int z = 84 - x / 2;
        renkinMenuManager.SetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_FONT_NAME_ITEM, 0, z, -999);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_FONT_NAME_ITEM, true, false);
        int i;
        for (i = 0; i < user_param.CheckNowPartyExistNum(); i++)
        {
            x = 0;
            z = 84 - x / 2;
            renkinMenuManager.SetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_CHR_FONT + i, 0, z, -999);
            renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_CHR_FONT + i, true, false);
        }
        x = 0;
        z = 84 - x / 2;
        // After the loop, i equals the party count, so this row is the bag.
        renkinMenuManager.SetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_CHR_FONT + i, 0, z, -999);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_CHR_FONT + i, true, false);
        i++;
        // Rows after the bag row, up to five in total, are hidden.
        for (int j = i; j < 5; j++)
        {
            renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_CHR_FONT + j, false, true);
        }
        int mov_x = 0;
        int mov_z = 0;
        renkinMenuManager.GetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_CHR_FONT + m_posChrSelect, 0, ref mov_x, ref mov_z);
        renkinMenuManager.SyncPositionFont(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_CHR_FONT + m_posChrSelect, 0, eMPTS_UNIQUE_ID.MUID_RENKINL_CURSOR, 2 - mov_x, -3);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKINL_CURSOR, true, false);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_WHO_HYLIGHT, true, false);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_WHO_HYLIGHT_WAKU, true, false);
        sync_char_select_win_waku();
        set_char_select_win_waku_anim(true);
    }

    private void make_renkin_item_list_window(int _chrid, int _page)
    {
        // Redraws the 12 icon slots for one holder and page. The icon group is reset first, so
        // slots with no item stay hidden.
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        renkinMenuManager.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_ITEM_ICON_CONTROL, false, -1);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_ITEM_ICON_CONTROL, true, false);
        bool isBag = false;
        RENKIN_ITEM_LIST[] itemList;
        // Holder ids 0 to 3 are characters and 4 is the bag. Bag icons also show a count.
        if (_chrid < 4)
        {
            // A character's row is copied out of the two-dimensional array into a one-dimensional
            // list of 12.
            itemList = new RENKIN_ITEM_LIST[CharaItemList.GetLength(1)];
            for (int i = 0; i < itemList.Length; i++)
            {
                itemList[i] = CharaItemList[_chrid, i];
            }
        }
        else
        {
            itemList = HukuroItemList;
            isBag = true;
        }
        // The page selects a window of 12 entries, so page 2 shows entries 24 to 35.
        int top = _page * 12;
        // Character lists hold 12 entries, so only page 0 is in range for them.
        for (int j = 0; j < 12; j++)
        {
            int restNum = -1;
            int license = 0;
            int selNum = 0;
            RENKIN_ITEM_LIST entry = itemList[top + j];
            if (entry.item_id > 0)
            {
                // Copies still free = copies held minus copies already chosen as ingredients. For
                // example, 3 held with 1 chosen leaves 2.
                restNum = entry.item_num - entry.sel_num;
                license = entry.use_license;
                selNum = entry.sel_num;
                renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_BAG_ITEM_ICON + j, true, false);
                if (isBag)
                {
                    renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_BAG_ITEM_FONT_NUM + j, true, false);
                }
                // An entry with nothing left or no licence gets the equipped mark when its licence
                // is -1. It is hidden entirely once every copy has been picked as an ingredient.
                if (restNum <= 0 || license <= 0)
                {
                    if (license == -1)
                    {
                        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_ITEM_ICON_TEBANASHI + j, true, false);
                    }
                    if (selNum > 0 && restNum == 0)
                    {
                        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_BAG_ITEM_ICON + j, false, false);
                        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_BAG_ITEM_FONT_NUM + j, false, false);
                    }
                }
                // Unlicensed and equipped entries, with a licence below 1, get the filter over
                // their icon.
                if (license < 1)
                {
                    renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_ITEM_ICON_FILTER_PARENT + j, true, false);
                }
            }
        }
        // The page number, and the page marker when there is more than one page, show only for the
        // bag. An empty bag still counts as one page.
        if (isBag)
        {
            int chrId = CharaLineList[m_posChrSelect];
            int pageNum = ItemPageNum[chrId];
            if (pageNum < 1)
            {
                pageNum = 1;
            }
            renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_BAG_PAGE_MUM, true, false);
            if (pageNum > 1)
            {
                renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_BAG_PAGE_MARKER, true, false);
            }
        }
        else
        {
            renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_BAG_PAGE_MUM, false, false);
            renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_BAG_PAGE_MARKER, false, false);
        }
    }

    private void make_renkin_item_select_data()
    {
        // Fills the detail panel for the entry under the cursor: large icon, name and type labels,
        // graph, symbol and comment. An empty slot hides the whole panel.
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;

        RENKIN_ITEM_LIST[] itemList;
        int chara_id = CharaLineList[m_posChrSelect];
        if (chara_id < 4)
        {
            itemList = new RENKIN_ITEM_LIST[CharaItemList.GetLength(1)];
            for (int i = 0; i < itemList.Length; i++)
            {
                itemList[i] = CharaItemList[chara_id, i];
            }
        }
        else
        {
            itemList = HukuroItemList;
        }
        // Selected entry = page × 12 + cursor. The cursor runs 0 to 11 in a 4 × 3 grid.
        int index = m_ListPage * 12 + m_posItemSelect;
        RENKIN_ITEM_LIST entry = itemList[index];
        if (entry.item_id > 0)
        {
            // The filter over the large icon shows when the entry has no licence.
            if (entry.use_license > 0)
            {
                renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_ITEM_ICON_FILTER0, false, false);
            }
            else
            {
                renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_ITEM_ICON_FILTER0, true, false);
            }
            int item_id = entry.item_id;
            renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_ITEM_ICON0, true, false);
            string name = string.Empty;
            itemdata.GetItemNameString(item_id, ref name, 0);
            int x = 0;
            int z = 134 - x / 2;
            renkinMenuManager.SetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_FONT_ITEM_NAME, 0, z, -999);
            renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_FONT_ITEM_NAME, true, false);

            // The type string goes into the static buffer, and its label is placed at x 111.
            itemdata.GetItemTypeString(item_id, ref make_renkin_item_select_data_item_kind, 1);
            x = 0;
            renkinMenuManager.SetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_FONT_ITEM_KIND, 0, 111, -999);
            renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_FONT_ITEM_KIND, true, false);

            itemdata.ITEMPARAM_DISPLAYDATA itemParamDisplayData = itemdata.GetItemParamDisplayData(4, item_id);
            int itemMixLv = 0;
            renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_VAL, false, false);
            if (itemMixLv >= 0)
            {
                renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_FONT_GRAPH, true, false);
                renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_VAL, true, false);
            }
            else
            {
                if (0x04 == itemParamDisplayData.code)
                {
                    ITEM_MESINFO itemMesInfo = itemdata.GetItemMesInfo(item_id);
                    bool showGraph = false;
                    switch (itemMesInfo.type)
                    {
                        case 6:
                        case 8:
                        case 7:
                        case 9:
                            {
                                showGraph = true;
                                break;
                            }
                        default:
                            {
                                showGraph = false;
                                break;
                            }
                    }
                    if (showGraph)
                    {
                        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_FONT_GRAPH, true, false);
                    }
                    else
                    {
                        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_FONT_GRAPH, false, false);
                    }
                }
                else
                {
                    if (3 == itemParamDisplayData.code)
                    {
                        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_FONT_GRAPH, true, false);
                    }
                    else
                    {
                        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_FONT_GRAPH, false, false);
                    }
                }
            }
            int texU;
            int texV;
            // The symbol part shows only when the item has symbol icon coordinates.
            if (menu_parts_utl.GetItemSymbolIconTexCoord(item_id, out texU, out texV))
            {
                renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_SYMBOL, true, false);
            }
            else
            {
                renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_SYMBOL, false, false);
            }
            string aText = string.Empty;
            // The comment text is built into the comment part, which wraps at 350 as set in
            // init_renkin_menu_prim.
            itemdata.GetItemCommentString(item_id, ref aText, 0);
            renkinMenuManager.MakeMess(eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_COMMENT, aText);
            renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_COMMENT, true, false);
        }
        else
        {
            item_select_data_all_off();
        }
    }

    private void make_renkin_material_window(bool _made = false)
    {
        // Shows the materials panel with all three slot icons hidden and the start label set for
        // the current count.
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        renkinMenuManager.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_MATERIAL_LIST_WINDOW, true, -1);
        // Version 1 uses the two-slot layout. The start label moves to y 187 and the underbar to
        // 177, and the second board and silhouette are hidden.
        if (m_Version == 1)
        {
            renkinMenuManager.SetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_FONT_START, 0, -999, 187);
            renkinMenuManager.SetPosY(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_MATERIAL_UNDERBAR, 177);
            renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_MATERIAL_ITEM_BOARD2, false, true);
            renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_MATERIAL_KAMA_SILHOUETTE2, false, true);
        }
        else
        {
            renkinMenuManager.SetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_FONT_START, 0, -999, 245);
            renkinMenuManager.SetPosY(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_MATERIAL_UNDERBAR, 235);
        }
        for (int i = 0; i < 3; i++)
        {
            renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_MATERIAL_ITEM_ICON + i, false, true);
        }
        check_renkin_start();
        // For a made brew (_made), the start label and underbar are hidden.
        if (!_made)
        {
            int x = 0;
            x = 67 - x / 2;
            renkinMenuManager.SetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_FONT_START, 0, x, -999);
        }
        else
        {
            renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_FONT_START, false, true);
            renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_MATERIAL_UNDERBAR, false, true);
        }
    }

    private void make_renkin_material_data(int _index, bool _on = true)
    {
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        // A negative index applies to every chosen slot; otherwise only _index changes. On shows
        // the slot's item icon and hides its empty marker, and off does the reverse. The start
        // label is refreshed afterwards.
        if (_index < 0)
        {
            if (_on)
            {
                for (int i = 0; i < m_materialNum; i++)
                {
                    renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_MATERIAL_ITEM_ICON + i, true, true);
                    renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_MATERIAL_SLOT1 + i, false, true);
                }
            }
            else
            {
                for (int j = 0; j < m_materialNum; j++)
                {
                    renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_MATERIAL_ITEM_ICON + j, false, true);
                    renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_MATERIAL_SLOT1 + j, true, true);
                }
            }
        }
        else
        {
            if (_on)
            {
                renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_MATERIAL_ITEM_ICON + _index, true, true);
                renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_MATERIAL_SLOT1 + _index, false, true);
            }
            else
            {
                renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_MATERIAL_ITEM_ICON + _index, false, true);
                renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_MATERIAL_SLOT1 + _index, true, true);
            }
        }
        check_renkin_start();
    }

    private void make_renkin_made_material_data()
    {
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        RENKIN_MAKINF info;
        // Rebuilds the ingredient slots from the saved brew. Item ids are copied into m_SelItem,
        // and m_materialNum counts the non-zero ones. Holder ids keep their values.
        m_pRecipeData.GetRenkinInfo(out info);
        m_materialNum = 0;
        make_renkin_material_window(true);
        for (int i = 0; i < 3; i++)
        {
            m_SelItem[i, 1] = info.recipe_item_no[i];
            make_renkin_material_data(i, true);
            if (info.recipe_item_no[i] > 0)
            {
                m_materialNum++;
            }
        }
        // The start label, underbar and materials window are hidden.
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_FONT_START, false, true);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_MATERIAL_UNDERBAR, false, true);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_MATERIAL_LIST_WINDOW, false, false);
    }

    private void check_renkin_start()
    {
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        // The start label shows only with two or more ingredients, the same minimum the confirm
        // button checks.
        if (m_materialNum >= 2)
        {
            renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_FONT_START, true, true);
        }
        else
        {
            renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_FONT_START, false, true);
        }
    }

    private void make_renkin_base_windows()
    {
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        // Builds the selection screen in this order: holder rows, materials panel, item list and
        // button windows, and the list for the selected row and page. It then clears the item
        // details and the item highlight.
        make_renkin_character_window();
        make_renkin_material_window(false);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_ITEM_LIST_WINDOW, true, true);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_MARU_BUTTON_WINDOW, true, true);
        make_renkin_item_list_window(CharaLineList[m_posChrSelect], m_ListPage);
        item_select_data_all_off();
        end_item_select_win_anim();
    }

    private void item_select_data_all_off()
    {
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_ITEM_ICON0, false, false);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_FONT_ITEM_NAME, false, false);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_FONT_ITEM_KIND, false, false);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_SYMBOL, false, false);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_FONT_GRAPH, false, false);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_VAL, false, false);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_COMMENT, false, false);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_ITEM_ICON_FILTER0, false, false);
    }

    private void start_item_select()
    {
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        // Item selection shows the comment board in place of the message window and sets menu key
        // control to 5. end_item_select sets it back to 0.
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_COMMENT_BOARD, true, false);
        m_MesWindow.SetDrawFlag(false);
        menuutil.DqSetMenuKeyCtrlEnv(5);
    }

    private void end_item_select()
    {
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_COMMENT_BOARD, false, false);
        m_MesWindow.SetDrawFlag(true);
        menuutil.DqSetMenuKeyCtrlEnv(0);
    }

    //! 一時で選択終了したときの後始末
    private void end_item_select_etc()
    {
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        // Leaves item selection: details off, message window back, cursor on the holder row, row
        // highlight blinking and item highlight hidden.
        item_select_data_all_off();
        end_item_select();
        int mov_x = 0;
        int mov_z = 0;
        renkinMenuManager.GetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_CHR_FONT + m_posChrSelect, 0, ref mov_x, ref mov_z);
        renkinMenuManager.SyncPositionFont(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_CHR_FONT + m_posChrSelect, 0, eMPTS_UNIQUE_ID.MUID_RENKINL_CURSOR, 2 - mov_x, -3);
        set_char_select_win_waku_anim(true);
        end_item_select_win_anim();
    }

    // 人選択モード
    private int chara_select_ctrl()
    {
        // Moving to another holder resets to the first page and slot, since page counts differ
        // between holders.
        if (add_select_cursor_renkin(-1, CharaLineNum, RenkinFontType.kChrSelect))
        {
            m_posItemSelect = 0;
            m_ListPage = 0;
            make_renkin_item_list_window(CharaLineList[m_posChrSelect], m_ListPage);
        }

        // Confirm reads the holder's item count from the save. A holder with items enters item
        // selection with cursor, details, highlights and comment board set up.
        if (input.GamePad.Down(580))
        {
            menuutil.MenuSePlay(0);
            int itemNum = dq_main.SaveData.UserData.CountNumChara(CharaLineList[m_posChrSelect]);
            if (itemNum > 0)
            {
                sync_cursor_item_icon();
                start_item_select();
                make_renkin_item_select_data();
                set_char_select_win_waku_anim(false);
                start_item_select_win_anim();
                return 1;
            }
            return 2;
        }
        else
        {
            if (input.GamePad.Down(321))
            {
                return -1;
            }
        }
        return 0;
    }

    // 合成素材アイテム選択モード
    private int item_select_ctrl()
    {
        int chr_id = CharaLineList[m_posChrSelect];
        int result = 0;
        // The cursor moves before the confirm check, so a pick uses the slot reached this frame.
        add_select_cursor_renkin(4, 3, RenkinFontType.kItemSelect);
        if (input.GamePad.Down(576))
        {
            RENKIN_ITEM_LIST[] itemList;
            if (chr_id < 4)
            {
                itemList = new RENKIN_ITEM_LIST[CharaItemList.GetLength(1)];
                for (int i = 0; i < itemList.Length; i++)
                {
                    itemList[i] = CharaItemList[chr_id, i];
                }
            }
            else
            {
                itemList = HukuroItemList;
            }
            // Selected entry = page × 12 + cursor. For example, page 1 with the cursor on 5 is
            // entry 17.
            int index = m_ListPage * 12 + m_posItemSelect;
            int restNum = itemList[index].item_num - itemList[index].sel_num;
            int maxMaterial = 3;
            if (m_Version == 1)
            {
                maxMaterial = 2;
            }
            // An ingredient needs a copy left, a free slot (two in version 1, else three) and a
            // licence of exactly 1. Selecting only raises sel_num. Inventory changes only when the
            // brew is committed.
            if (restNum > 0)
            {
                if (m_materialNum < maxMaterial && itemList[index].use_license == 1)
                {
                    m_SelItem[m_materialNum, 0] = chr_id;
                    m_SelItem[m_materialNum, 1] = itemList[index].item_id;
                    make_renkin_material_data(m_materialNum, true);
                    m_iconAnimType = 1;
                    // The icon flight reads m_materialNum as its target slot, so the count rises
                    // only after the flight starts.
                    start_item_icon_anim(itemList[index].item_id, -1);
                    m_materialNum++;
                    itemList[index].sel_num++;
                    make_renkin_item_list_window(chr_id, m_ListPage);
                    end_item_select_etc();
                    menuutil.MenuSePlay(0);
                    result = -1;
                }
                else
                {
                    // A full set of slots, or a licence other than 1, plays refusal sound 1
                    // instead.
                    menuutil.MenuSePlay(1);
                }
            }
            else
            {
                menuutil.MenuSePlay(1);
            }
        }
        if (input.GamePad.Down(321))
        {
            end_item_select_etc();
            return -1;
        }
        return result;
    }

    private void delete_material_item_all()
    {
        // Empties all three slots: holder -1, item 0, and the empty marker shown. The version 3
        // commit in phase 6 calls it.
        for (int i = 0; i < 3; i++)
        {
            m_SelItem[i, 0] = -1;
            m_SelItem[i, 1] = 0;
            make_renkin_material_data(i, false);
        }
        m_materialNum = 0;
    }

    // 一括解除
    private void release_material_item()
    {
        // Clears every selection count on all five holders, used after a finished brew.
        m_materialNum = 0;
        for (int i = 0; i < 3; i++)
        {
            m_SelItem[i, 1] = 0;
        }
        for (int j = 0; j < 5; j++)
        {
            RENKIN_ITEM_LIST[] itemList;
            int count = 12;
            if (j < 4)
            {
                itemList = new RENKIN_ITEM_LIST[CharaItemList.GetLength(1)];
                for (int k = 0; k < itemList.Length; k++)
                {
                    itemList[k] = CharaItemList[j, k];
                }
            }
            else
            {
                itemList = HukuroItemList;
                count = 396;
            }
            for (int l = 0; l < count; l++)
            {
                itemList[l].sel_num = 0;
            }
        }
    }

    // 未合成素材全解除
    private void release_material_item_all()
    {
        if (m_materialNum <= 0)
        {
            return;
        }
        // Slot ids are cleared here too, and each slot's first selected entry for that item has
        // its whole sel_num zeroed.
        for (int i = 0; i < m_materialNum; i++)
        {
            int item_id = m_SelItem[i, 1];
            int char_id = m_SelItem[i, 0];
            m_SelItem[i, 1] = 0;
            m_SelItem[i, 0] = 0;
            make_renkin_material_data(i, false);
            RENKIN_ITEM_LIST[] itemList;
            int count = 12;
            if (char_id < 4)
            {
                itemList = new RENKIN_ITEM_LIST[CharaItemList.GetLength(1)];
                for (int j = 0; j < itemList.Length; j++)
                {
                    itemList[j] = CharaItemList[char_id, j];
                }
            }
            else
            {
                itemList = HukuroItemList;
                count = 396;
            }
            for (int k = 0; k < count; k++)
            {
                if (itemList[k].item_id == item_id && itemList[k].sel_num > 0)
                {
                    itemList[k].sel_num = 0;
                    break;
                }
            }
        }
        m_materialNum = 0;
    }

    // 未合成素材一個解除
    private void release_material_item_one()
    {
        if (m_materialNum <= 0)
        {
            return;
        }
        // Ingredients are released last in, first out. The matching list entry loses one selection
        // and goes no lower than 0. If that entry is on the visible page, the icon flies back.
        m_materialNum--;
        int item_id = m_SelItem[m_materialNum, 1];
        int char_id = m_SelItem[m_materialNum, 0];
        m_SelItem[m_materialNum, 1] = 0;
        m_SelItem[m_materialNum, 0] = 0;
        make_renkin_material_data(m_materialNum, false);
        RENKIN_ITEM_LIST[] itemList;
        int count = 12;
        if (char_id < 4)
        {
            itemList = new RENKIN_ITEM_LIST[CharaItemList.GetLength(1)];
            for (int i = 0; i < itemList.Length; i++)
            {
                itemList[i] = CharaItemList[char_id, i];
            }
        }
        else
        {
            itemList = HukuroItemList;
            count = 396;
        }
        bool searching = true;
        int slot = 0;
        int index = 0;
        int pageTop = m_ListPage * 12;
        int pageEnd = pageTop + 12 - 1;
        for (int j = 0; j < count && searching; j++)
        {
            if (itemList[j].item_id == item_id && itemList[j].sel_num > 0)
            {
                // slot is the entry's position on its own page, j modulo 12.
                slot = j % 12;
                index = j;
                itemList[j].sel_num--;
                if (itemList[j].sel_num < 0)
                {
                    itemList[j].sel_num = 0;
                }
                if (CharaLineList[m_posChrSelect] == char_id && index >= pageTop && index <= pageEnd)
                {
                    m_iconAnimType = 2;
                    start_item_icon_anim(item_id, slot);
                }
                searching = false;
            }
        }
        make_renkin_item_list_window(CharaLineList[m_posChrSelect], m_ListPage);
        // make_renkin_item_list_window may have shown this slot again. With at most one copy free,
        // it is hidden until the flight lands and Step shows it.
        if (CharaLineList[m_posChrSelect] == char_id && index >= pageTop && index <= pageEnd)
        {
            CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
            if (itemList[index].item_num - itemList[index].sel_num <= 1)
            {
                renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_BAG_ITEM_ICON + slot, false, false);
                // On the bag row its count is hidden too.
                if (m_posChrSelect == CharaLineNum - 1)
                {
                    renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_BAG_ITEM_FONT_NUM + slot, false, false);
                }
            }
        }
    }

    private void set_mes_yesno(int _x, int _y)
    {
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        // Builds message 805 into the yes/no part and places it at (_x, _y). The cursor goes 36
        // pixels left and 25 pixels lower per m_posYesNo. Without an assigned message window
        // nothing happens.
        CDQMes asgnMsg = renkinMenuManager.GetAssignMessCls(eMPTS_UNIQUE_ID.MUID_RENKIN_YES_NO);
        if (default(CppClass) == asgnMsg)
        {
            return;
        }
        asgnMsg.MakeMesNo = 0;
        asgnMsg.MakeMesWin(805);
        m_MesChkPos[0] = _x;
        m_MesChkPos[1] = _y;
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_YES_NO, true, true);
        renkinMenuManager.SetPos(eMPTS_UNIQUE_ID.MUID_RENKIN_YES_NO, _x, _y);
        renkinMenuManager.SyncPosition(eMPTS_UNIQUE_ID.MUID_RENKIN_YES_NO, eMPTS_UNIQUE_ID.MUID_RENKINL_CURSOR, -36, m_posYesNo * 25);
    }

    /// <summary>
    /// Returns 1 for confirm on the first option, -1 for cancel or confirm on the second, and 0
    /// otherwise. Up and down both toggle between the two options, 25 pixels apart.
    /// </summary>
    private int mes_yesno_ctrl()
    {
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        if (input.GamePad.Down(4096) || input.GamePad.Down(16384))
        {
            if (m_posYesNo == 0)
            {
                m_posYesNo = 1;
            }
            else
            {
                m_posYesNo = 0;
            }
            renkinMenuManager.SyncPosition(eMPTS_UNIQUE_ID.MUID_RENKIN_YES_NO, eMPTS_UNIQUE_ID.MUID_RENKINL_CURSOR, -36, m_posYesNo * 25);
            menuutil.MenuSePlay(40);
        }
        // Confirm plays sound 0 on either option.
        if (input.GamePad.Down(580))
        {
            menuutil.MenuSePlay(0);
        }
        if (input.GamePad.Down(580) && m_posYesNo == 0)
        {
            return 1;
        }
        else
        {
            if (input.GamePad.Down(321) || (input.GamePad.Down(580) && m_posYesNo == 1))
            {
                return -1;
            }
        }
        return 0;
    }

    private void cancel_yesno_select()
    {
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        
        // A return to holder selection puts the cursor back on the row. A return to item selection
        // puts it on the slot and shows the comment board. The yes/no is hidden in both cases.
        if (m_oldMode == 22)
        {
            int mov_x = 0;
            int mov_z = 0;
            renkinMenuManager.GetFontXY(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_CHR_FONT + m_posChrSelect, 0, ref mov_x, ref mov_z);
            renkinMenuManager.SyncPositionFont(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_CHR_FONT + m_posChrSelect, 0, eMPTS_UNIQUE_ID.MUID_RENKINL_CURSOR, 2 - mov_x, -3);
        }
        if (m_oldMode == 3)
        {
            sync_cursor_item_icon();
            start_item_select();
        }
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_YES_NO, false, true);
    }

    private void start_alchemy()
    {
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        // Resets the windows group and hides the cursor and message window before the brewing
        // animation.
        renkinMenuManager.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_WINDOWS, false, -1);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_WINDOWS, true, false);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKINL_CURSOR, false, true);
        m_MesWindow.SetDrawFlag(false);
    }

    /// <summary>
    /// Looks up the list position of an ingredient to delete. Character lists match only licensed
    /// entries. Item id 0 always returns -1.
    /// </summary>
    private int search_item(int _char_id, int _item_id)
    {
        if (0 == _item_id)
        {
            return -1;
        }
        // Positions equal save positions because SetItemArray appends every save entry in order,
        // so the result can go straight to DeleteItemOrder.
        if (_char_id < 4)
        {
            for (int i = 0; i < 12; i++)
            {
                if (_item_id == CharaItemList[_char_id, i].item_id && CharaItemList[_char_id, i].use_license > 0)
                {
                    return i;
                }
            }
        }
        else
        {
            // Bag entries match on item id alone.
            for (int j = 0; j < 396; j++)
            {
                if (_item_id == this.HukuroItemList[j].item_id)
                {
                    return j;
                }
            }
        }
        return -1;
    }

    private void start_item_icon_anim(int _item_id, int _pos = -1)
    {
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        // Shows the flying icon and sets m_iconAnim, which holds the phase machines until the part
        // stops moving.
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_ICON_ANIM, true, true);
        m_iconAnim = true;
        if (m_iconAnimType == 1)
        {
            // Type 1 flies from the selected list slot to material slot m_materialNum. That slot's
            // icon stays hidden and its empty marker shown until landing.
            m_iconAnimPos = m_materialNum;
            renkinMenuManager.SyncPosition(eMPTS_UNIQUE_ID.MUID_RENKIN_BAG_ITEM_ICON + m_posItemSelect, eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_ICON_ANIM, 0, 0);
            renkinMenuManager.SyncPositionNext(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_MATERIAL_ITEM_ICON + m_materialNum, eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_ICON_ANIM, 0, 0, 0.5f, 0);
            renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_MATERIAL_ITEM_ICON + m_materialNum, false, false);
            renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_MATERIAL_SLOT1 + m_materialNum, true, false);
        }
        else
        {
            if (m_iconAnimType == 2)
            {
                // Type 2 flies from material slot m_materialNum, already lowered to the freed
                // slot, back to list slot _pos, which stays hidden until landing.
                m_iconAnimPos = _pos;
                renkinMenuManager.SyncPosition(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_MATERIAL_ITEM_ICON + m_materialNum, eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_ICON_ANIM, 0, 0);
                renkinMenuManager.SyncPositionNext(eMPTS_UNIQUE_ID.MUID_RENKIN_BAG_ITEM_ICON + _pos, eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_ICON_ANIM, 0, 0, 0.5f, 0);
                renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_BAG_ITEM_ICON + _pos, false, false);
                if (m_posChrSelect == CharaLineNum - 1)
                {
                    renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_BAG_ITEM_FONT_NUM + _pos, false, false);
                }
            }
        }
    }

    private void making_cancel()
    {
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        // Hides the materials window, yes/no and cursor when a running brew is cancelled or left.
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_MATERIAL_LIST_WINDOW, false, false);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_YES_NO, false, false);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKINL_CURSOR, false, false);
    }

    /// <summary>
    /// Loads all pot resources onto the given stack, starts the pot music on stream 5 and restores
    /// a brew already in progress. The phase starts at 15.
    /// </summary>
    public void Init(mgCStack stack, int tex_block, int num, CWindowManager menuman, dqCScene scene, int call)
    {
        m_pScene = scene;
        m_pStack = stack;
        m_iTexBlk = tex_block;
        m_iTexBlkNum = num;
        m_pMenuMan = menuman;
        // The window manager is reset before anything loads.
        m_pMenuMan.Initialize();
        int fileSize;
        // Files load into the last 32768 units of the stack, each unit 16 bytes.
        FileBytePtr fileBytePtr = (FileBytePtr)(m_pStack.GetTopAddress() + ((m_pStack.GetSize() - 32768) * 16));
        // Model and window references start null, so Draw skips any model whose file fails to
        // load.
        m_pObjKama = null;
        m_pObjHuta = null;
        m_pObjKotoko[0] = null;
        m_pObjKotoko[1] = null;
        m_pObjKotoko[2] = null;
        m_pObjKotoko[3] = null;
        m_pObjBowan = null;
        m_pObjHaikei = null;
        m_MesWindow = null;
        // Slots, pages, message queue and flags are reset for a fresh opening. The saved brew
        // state below may then change some of them.
        m_SelItem[0, 0] = 0;
        m_SelItem[1, 0] = 0;
        m_SelItem[2, 0] = 0;
        m_SelItem[0, 1] = 0;
        m_SelItem[1, 1] = 0;
        m_SelItem[2, 1] = 0;
        m_materialNum = 0;
        m_ListPage = 0;
        m_posYesNo = 0;
        m_MesChkPos[0] = 0;
        m_MesChkPos[1] = 0;
        m_Version = dq_main.SaveData.GetShortFlag(7);
        m_MissCnt = 0;
        m_SelRecipeId = -1;
        m_IconAlpha = 0;
        m_IconStat = 0;
        m_mesMode = false;
        m_mesNum = 0;
        m_mesCnt = 0;
        m_mesState = 0;
        m_cmrFlg = false;
        // Camera step caps start at one unit per frame. Each move recomputes them.
        m_cmrSpd1 = menu_draw_info.DEFANIMECNT_FLTSPD(1f);
        m_cmrSpd2 = menu_draw_info.DEFANIMECNT_FLTSPD(1f);
        m_first_non_encount = false;
        m_bDrawRecipe = true;
        m_bKeyWait = true;
        m_bKeyWait2 = true;
        m_PlaySEChin = true;
        m_oldMode = -1;
        m_iconAnim = false;
        m_iconAnimType = 0;
        m_iconAnimPos = -1;
        m_posChrSelect = 0;
        m_posItemSelect = 0;
        for (int i = 0; i < 5; i++)
        {
            m_mesNext[i] = false;
            m_mesId[i] = -1;
            for (int j = 0; j < 4; j++)
            {
                m_winON[i, j] = -1;
                m_winOFF[i, j] = -1;
            }
        }
        m_allcancel = false;
        CStrmObj activeBGMStream = scene.GetActiveBGMStream();
        int handle = activeBGMStream.GetHandle();
        // The scene music begins a one-second fade here and is stopped only after loading, at
        // VolFadeWait below.
        snd_strm.VolFadeOut(handle, 1f, 0f, 0f, -1);
        int partyNum = user_param.CheckNowPartyExistNum();
        // Row list: the character id of each present party member, then 4 for the bag. For a party
        // of three that is rows 0 to 3, with CharaLineNum 4.
        for (int k = 0; k < partyNum; k++)
        {
            CharaLineList[k] = user_param.GetPartyCharaID(k, 0);
        }
        CharaLineList[partyNum] = 4;
        CharaLineNum = partyNum + 1;
        // The item lists are built here, before the first list window is drawn below.
        SetItemArray();
        m_pRecipeData = dq_main.SaveData.RenkinData;
        mgCTextureManager textureManager = mglib.mgGetTextureManager();
        // Every texture block in the screen's range is cleared before new textures load.
        for (int l = 0; l < m_iTexBlkNum; l++)
        {
            textureManager.DeleteBlock(m_iTexBlk + l);
        }
        // Block base + 4 holds the recipe background and the recipe book textures.
        int block = m_iTexBlk + 4;
        int texblk = m_iTexBlk + 4;
        // The message window is allocated on the stack and takes its text from
        // cmd_shoptalk_message_data. It opens with message 803 at (310, 202) and stays hidden
        // until a phase shows it.
        m_MesWindow = mg_memory.NEW<CDQMes>(m_pStack);
        m_MesWindow.SetBuff(dq_menu.cmd_shoptalk_message_data.buff.bytes);
        m_MesWindow.Preset(0);
        m_MesWindow.SetDrawFlag(false);
        menu_mes.SetMesAbs(m_MesWindow, 310, 202);
        m_MesWindow.DQSetWinRect(298, 190, 200, 64);
        m_MesWindow.MakeMesWin(803);
        m_MesWindow.SetDrawSpeed(1.8f);
        textureManager.TextureNameCat(null);
        if (lang_func.LoadFile2_Lang("menu/renkin.img", ref fileBytePtr, out fileSize))
        {
            // Alloc64 counts 16-byte units, so fileSize >> 4 plus one covers any remainder. For
            // example, 100 bytes take 7 units.
            BytePtr rsrc = m_pStack.Alloc64((fileSize >> 4) + 1);
            Conversion.memcpy(rsrc, (BytePtr)fileBytePtr, fileSize);
        }
        init_renkin_menu_prim();
        // Models and motions both load onto the screen's stack.
        btl_cmn.sLoadInfo.Init();
        btl_cmn.sLoadInfo.info = mloop._chara_build_cfgname;
        btl_cmn.sLoadInfo.model_stack = m_pStack;
        btl_cmn.sLoadInfo.motion_stack = m_pStack;
        btl_cmn.sLoadInfo.ol_flag = true;
        // TextureNameCat is set to "_rk" for the model loads and to "_p" for the lid, and is reset
        // with null after each group.
        textureManager.TextureNameCat("_rk");
        string kamaFile = "menu/kama.chr";
        // Version 2 and 3 use their own pot models. Version 1 also limits brews to two ingredients
        // and a shorter materials panel.
        if (m_Version == 2)
        {
            kamaFile = "menu/kama2.chr";
        }
        if (m_Version == 3)
        {
            kamaFile = "menu/kama3.chr";
        }
        if (file.LoadFile2(kamaFile, ref fileBytePtr))
        {
            
            // The pack's first member loads into m_pObjKama, stopped on the lid-open motion. Its
            // "item" frame becomes m_frmIcon.
            BytePtr packFile = (BytePtr)file.GetPackFile(fileBytePtr, "renkin_gama0.chr", out fileSize);
            if ((default(BytePtr) != packFile))
            {
                btl_cmn.sLoadInfo.pack = (FileBytePtr)packFile;
                m_pObjKama = mg_memory.NEW<CCharacter2>(m_pStack);
                m_pObjKama.Initialize(true);
                m_pObjKama.LoadChrFile(btl_cmn.sLoadInfo);
                m_pObjKama.SetMotion("ふた開け", MTN.STOP | MTN.NO_INT);
                KotokoStop();
                m_frmIcon = m_pObjKama.GetFrame(m_pObjKama.SearchFrameID("item"));
            }
            // The second member loads into m_pObjHuta, which is attached to the "futa" frame of
            // m_pObjKama.
            packFile = (BytePtr)file.GetPackFile(fileBytePtr, "renkin_gama1.chr", out fileSize);
            if ((default(BytePtr) != packFile))
            {
                btl_cmn.sLoadInfo.pack = (FileBytePtr)packFile;
                textureManager.TextureNameCat("_p");
                m_pObjHuta = mg_memory.NEW<CCharacter2>(m_pStack);
                m_pObjHuta.Initialize(true);
                m_pObjHuta.LoadChrFile(btl_cmn.sLoadInfo);
                m_pObjHuta.SetRefFrame(m_pObjKama.GetFrame().SearchFrame("futa"), null);
                textureManager.TextureNameCat(null);
            }
        }
        textureManager.TextureNameCat("_rk");
        // The four steam effects, indexed as Init's progress quarters and KotokoStart use them.
        string[] kotokoFiles = {
            "effect/renkin_kotokoto.chr",
            "effect/renkin_kotokoto2.chr",
            "effect/renkin_gatagata.chr",
            "effect/renkin_gatagata2.chr"
        };
        
        for (int i = 0; i < 4; i++)
        {
            if (file.LoadFile2(kotokoFiles[i], ref fileBytePtr))
            {
                btl_cmn.sLoadInfo.pack = fileBytePtr;
                m_pObjKotoko[i] = mg_memory.NEW<CCharacter2>(m_pStack);
                m_pObjKotoko[i].Initialize(true);
                m_pObjKotoko[i].LoadChrFile(btl_cmn.sLoadInfo);
            }
            m_KotokoDrawFlg[i] = false;
        }
        m_pObjKotoko[0].SetMotion("コトコト", MTN.NO_INT);
        m_pObjKotoko[1].SetMotion("コトコト(速）", MTN.NO_INT);
        m_pObjKotoko[2].SetMotion("ガタガタ", MTN.NO_INT);
        m_pObjKotoko[3].SetMotion("ガタガタ(速）", MTN.NO_INT);
        // KotokoInit sets alpha 0 on all four effects and clears their draw flags.
        KotokoInit();
        if (file.LoadFile2("effect/renkin_bowan.chr", ref fileBytePtr))
        {
            btl_cmn.sLoadInfo.pack = fileBytePtr;
            m_pObjBowan = mg_memory.NEW<CCharacter2>(m_pStack);
            m_pObjBowan.Initialize(true);
            m_pObjBowan.LoadChrFile(btl_cmn.sLoadInfo);
            m_pObjBowan.SetMotion("ふた開け２", MTN.STOP | MTN.NO_INT);
        }
        if (file.LoadFile2("menu/renkin_haikei.chr", ref fileBytePtr))
        {
            btl_cmn.sLoadInfo.pack = fileBytePtr;
            m_pObjHaikei = mg_memory.NEW<CCharacter2>(m_pStack);
            m_pObjHaikei.Initialize(true);
            m_pObjHaikei.LoadChrFile(btl_cmn.sLoadInfo);
            // The background is turned 3.14 radians, about half a turn, around y and set behind
            // the pot.
            m_pObjHaikei.SetRotation(0f, 3.14f, 0f);
            m_pObjHaikei.SetPosition(0f, -6.6f, 19f);
            m_pObjHaikei.SetMotion("揺らぎ", MTN.NO_INT);
        }
        textureManager.TextureNameCat(null);
        // Recipe background textures load into block base + 4.
        item_collection.LoadMenuBGTex(fileBytePtr, m_pStack, block, item_collection.MENUBG.RENKIN_RECIPE);
        // The first party member's list, page 0, is drawn before any phase runs.
        make_renkin_item_list_window(dq_main.SaveData.UserData.GetPartyOrder(0), 0);
        // The SP port is reset and loaded with the sound bank. Align64 realigns the stack after
        // the load.
        if (file.LoadFile2("snd2/sp/SP_300.snd", ref fileBytePtr, out fileSize))
        {
            snd_mngr.sndInitPort(SND_PORT.SP);
            m_SndId = snd_mngr.sndLoadSound(SND_PORT.SP, fileBytePtr);
            m_pStack.Align64();
        }
        // The old music must finish its fade before it is stopped and stream 5 takes over.
        snd_strm.VolFadeWait(handle);
        scene.StopStreamBGM();
        snd_strm.VolFadeReset(handle);
        CStrmManager strmManager = mloop.GetStrmManager();
        // 6401 units of 16 bytes hold the 102400-byte stream buffer.
        BytePtr buf = m_pStack.Alloc64(6401);
        strmManager.AllocStrmBuff(eSTRMHDL_ID.STRM_HDL_ID_5, buf, 102400);
        // Stream 5 gets BGM file 18 at the configured music volume and starts at once with read
        // timing 0.6. made_step and teardown change that timing later.
        strmManager.CreateStrm(eSTRMHDL_ID.STRM_HDL_ID_5, 2);
        strmManager.SetStrmVolume(eSTRMHDL_ID.STRM_HDL_ID_5, dq_sound.GetSystemConfigVolume(DQSND_MCRPORT.BGM));
        string bgmFile = string.Empty;
        dq_sound.GetStreamBGMFile(out bgmFile, 18);
        strmManager.OpenStrm(eSTRMHDL_ID.STRM_HDL_ID_5, bgmFile, true);
        strmManager.PlayStrm(eSTRMHDL_ID.STRM_HDL_ID_5, 1f, -1);
        strmManager.SetReadTiming(eSTRMHDL_ID.STRM_HDL_ID_5, 0.6f);
        // The camera starts at (0, 20, 70) looking at the origin, and m_pos and m_ref are set to
        // match.
        m_pCmr = m_pScene.GetActiveCamera();
        m_pCmr.SetRef(0f, 0f, 0f);
        m_pCmr.SetPos(0f, 20f, 70f);
        m_pCmr.SetSpeed(1f, -1f);
        m_pCmr.Step(-1f);
        m_pos = new Vector3(0f, 20f, 70f);
        m_ref = new Vector3(0f, 0f, 0f);
        m_posnxt = new Vector3(0f, 20f, 70f);
        m_refnxt = new Vector3(0f, 0f, 0f);
        m_materialNum = 0;
        // The saved brew state sets the opening look. NONE gives an empty pot with the lid
        // stopped. MAKING gives the close camera and the shaking stage for its progress. MAKED
        // gives the close camera and the fastest stage.
        switch (m_pRecipeData.CheckRenkinState())
        {
            case CRenkinData.RENKIN_MIX_ST.NONE:
                m_bKeyWait = true;
                m_pObjKama.SetMotion("ふた開け", MTN.STOP);
                break;
            case CRenkinData.RENKIN_MIX_ST.MAKING:
                // For a brew already under way, the chime is skipped once and the key wait is
                // cleared.
                m_PlaySEChin = false;
                m_bKeyWait = false;
                m_pos = new Vector3(0f, 16.6f, 50f);
                m_ref = new Vector3(0f, 7.2f, 0f);
                m_posnxt = new Vector3(0f, 16.6f, 50f);
                m_refnxt = new Vector3(0f, 7.2f, 0f);
                make_renkin_made_material_data();
                DQ_RECIPE_INFO creationItem = GetCreationItem();
                {
                    // Brew progress = 1 − remaining / (walk × 20), and each quarter picks a faster
                    // shaking animation. For example, walk 10 with 150 remaining gives 0.25, which
                    // is the second stage.
                    float temp = (1.0f - (m_pRecipeData.GetRemainDist() / (creationItem.walk * 20)));
                    if (temp < 0.25f)
                    {
                        m_pObjKama.SetMotion("コトコト", MTN.NO_INT);
                        m_KotokoDrawFlg[0] = true;
                        KotokoStart(0);
                    }
                    else if ((temp >= 0.25f) && (temp < 0.5f))
                    {
                        m_pObjKama.SetMotion("コトコト(速）", MTN.NO_INT);
                        m_KotokoDrawFlg[1] = true;
                        KotokoStart(1);
                    }
                    else if ((temp >= 0.5f) && (temp < 0.75f))
                    {
                        m_pObjKama.SetMotion("ガタガタ", MTN.NO_INT);
                        m_KotokoDrawFlg[2] = true;
                        KotokoStart(2);
                    }
                    else if ((temp >= 0.75f) && (temp < 1.0f))
                    {
                        m_pObjKama.SetMotion("ガタガタ(速）", MTN.NO_INT);
                        m_KotokoDrawFlg[3] = true;
                        KotokoStart(3);
                    }
                }
                break;
            case CRenkinData.RENKIN_MIX_ST.MAKED:
                m_PlaySEChin = false;
                m_bKeyWait = false;
                m_pos = new Vector3(0f, 16.6f, 50f);
                m_ref = new Vector3(0f, 7.2f, 0f);
                m_posnxt = new Vector3(0f, 16.6f, 50f);
                m_refnxt = new Vector3(0f, 7.2f, 0f);
                make_renkin_made_material_data();
                m_pObjKama.SetMotion("ガタガタ(速）", MTN.NO_INT);
                KotokoStart(3);
                break;
        }
        m_pStack.Align64();
        m_posChrSelect = 0;
        // The recipe book is set up on block base + 4. Phase 15 is the entry phase of every step
        // handler, and the scene fades in over 30 frames.
        item_collection.InitLoopRecipe(null, texblk, 1);
        m_iPhase = 15;
        m_call_value = call;
        m_pScene.FadeIn(30);
    }

    /// <summary>
    /// Runs one frame of the screen and returns 0 while it stays open, -1 when it closes, and -2
    /// when it closes from the first key-wait prompt (phase 27). The phase machine only advances
    /// while no message sequence and no icon flight is running. So every phase that queues messages
    /// resumes only after the player has read them.
    /// </summary>
    public int Step(mgCStack snd_st)
    {
        dqCScene mainScene = mloop.GetMainScene();
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        if (!m_mesMode && !m_iconAnim)
        {
            // The saved brewing state picks the step handler: NONE is ingredient selection, MAKING
            // is a brew in progress, and MAKED is a finished brew waiting to be collected. A state
            // change made inside one handler takes effect on the next frame.
            switch (m_pRecipeData.CheckRenkinState())
            {
                case CRenkinData.RENKIN_MIX_ST.NONE:
                    select_step(snd_st);
                    break;
                case CRenkinData.RENKIN_MIX_ST.MAKING:
                    making_step(snd_st);
                    break;
                case CRenkinData.RENKIN_MIX_ST.MAKED:
                    made_step(snd_st);
                    break;
            }
        }
        // When the flying icon stops, type 1 shows the material icon and hides its empty marker,
        // and type 2 shows the list icon. The flight state is then cleared.
        if (m_iconAnim && !renkinMenuManager.CheckMoving(eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_ICON_ANIM))
        {
            if (m_iconAnimType == 1)
            {
                renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_MATERIAL_ITEM_ICON + m_iconAnimPos, true, false);
                renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_MATERIAL_SLOT1 + m_iconAnimPos, false, false);
            }
            if (m_iconAnimType == 2)
            {
                renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_BAG_ITEM_ICON + m_iconAnimPos, true, false);
                if (m_posChrSelect == CharaLineNum - 1)
                {
                    renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_BAG_ITEM_FONT_NUM + m_iconAnimPos, false, false);
                }
            }
            renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_ITEM_ICON_ANIM, false, true);
            m_iconAnim = false;
            m_iconAnimType = 0;
            m_iconAnimPos = -1;
        }
        if (m_mesMode)
        {
            switch (m_mesState)
            {
                case 0:
                    {
                        // The message queue holds at most 5 entries. The first uses a fresh
                        // window, later ones are appended, and every entry except the last keeps
                        // the window open with a page-turn mark.
                        if (m_mesCnt <= 4)
                        {
                            if (m_mesId[m_mesCnt] >= 0)
                            {
                                if (m_mesCnt == 0)
                                {
                                    if (m_mesNum > 1)
                                    {
                                        SetMesWindow(m_mesId[m_mesCnt], false, true);
                                    }
                                    else
                                    {
                                        SetMesWindow(m_mesId[m_mesCnt]);
                                    }
                                }
                                else if (m_mesCnt > 0)
                                {
                                    if (m_mesNum - 1 > m_mesCnt)
                                    {
                                        SetMesWindow(m_mesId[m_mesCnt], true, true);
                                    }
                                    else
                                    {
                                        SetMesWindow(m_mesId[m_mesCnt], true);
                                    }
                                }
                            }
                            // The window is turned on even when the id is -1, and the state moves
                            // on to wait for it.
                            m_MesWindow.SetDrawFlag(true);
                            m_mesState++;
                        }
                        break;
                    }
                case 1:
                    {
                        if (m_MesWindow.State() != 3)
                        {
                            break;
                        }
                        // Parts queued in m_winON appear when that message finishes drawing, and
                        // those in m_winOFF hide when it is dismissed. Both slots are cleared to
                        // -1 after use, so each applies once.
                        for (int i = 0; i < 4; i++)
                        {
                            if (m_winON[m_mesCnt, i] >= 0)
                            {
                                renkinMenuManager.SetVisibility((eMPTS_UNIQUE_ID)m_winON[m_mesCnt, i], true, false);
                            }
                            if (7084 == m_winON[m_mesCnt, i])
                            {
                                menuutil.MenuSePlay(3);
                            }
                            m_winON[m_mesCnt, i] = -1;
                        }
                        // message_step returns a negative value while the message is still waiting
                        // for input.
                        int mesRet = dq_renkin.message_step();
                        // A message marked in m_mesNext advances without waiting for input.
                        if (mesRet < 0 && m_mesNext[m_mesCnt])
                        {
                            mesRet = 1;
                        }
                        if (mesRet < 0)
                        {
                            break;
                        }
                        for (int j = 0; j < 4; j++)
                        {
                            if (m_winOFF[m_mesCnt, j] >= 0)
                            {
                                renkinMenuManager.SetVisibility((eMPTS_UNIQUE_ID)m_winOFF[m_mesCnt, j], false, false);
                            }
                            m_winOFF[m_mesCnt, j] = -1;
                        }
                        m_mesCnt++;
                        m_mesState = 0;
                        // After the last message, the queue clears its ids and auto-advance marks,
                        // and the phase machines run again from the next frame.
                        if (m_mesCnt >= m_mesNum)
                        {
                            m_mesMode = false;
                            m_mesCnt = 0;
                            for (int k = 0; k < 5; k++)
                            {
                                m_mesNext[k] = false;
                                m_mesId[k] = -1;
                            }
                        }
                        // Answer 2 to the result message, given while the lid opens after a
                        // finished brew, leaves at once. It goes through the first-visit farewell,
                        // the caller's recipe book, or a fade-out.
                        if ((2 == mesRet && CRenkinData.RENKIN_MIX_ST.MAKED == m_pRecipeData.CheckRenkinState()) && 100 == m_iPhase && 1 == m_Step)
                        {
                            if (RetFirstNonEncountMap())
                            {
                                m_iPhase = 26;
                            }
                            else
                            {
                                if (m_call_value != 0)
                                {
                                    m_PlaySEChin = false;
                                    m_bKeyWait = false;
                                    snd_mngr.sndSeStop(m_SndId, 1);
                                    m_iPhase = 25;
                                    m_MesWindow.SetDrawFlag(false);
                                    renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_WINDOWS, false, false);
                                }
                                else
                                {
                                    mloop.GetMainScene().FadeOut(30);
                                    m_iPhase = 2;
                                }
                            }
                        }
                        break;
                    }
                case 2:
                    {
                        break;
                    }
            }
        }
        if (m_cmrFlg)
        {
            // Each CameraCtrl returns 1 once its vector is within 0.1 and keeps returning 1 after
            // that, so the flag clears on the first frame both have arrived.
            int count = 0;
            count += CameraCtrl(ref m_pos, m_posnxt, m_cmrSpd1);
            count += CameraCtrl(ref m_ref, m_refnxt, m_cmrSpd2);
            if (2 == count)    // カメラ移動完了
            {
                m_cmrFlg = false;
            }
        }
        // Phase 26 waits for the farewell message to close before fading out.
        if (m_iPhase == 26 && !m_mesMode)
        {
            mloop.GetMainScene().FadeOut(30);
            m_iPhase = 2;
        }
        // Teardown runs only after the fade-out finishes. It frees the sound port, recipe textures
        // and texture blocks, and stops and deletes stream 5. It then fades the main scene's music
        // stream 0 back in.
        if (m_iPhase == 2 && mainScene.FadeCheck(2) != 0)
        {
            snd_mngr.sndInitPort(SND_PORT.SP);
            item_collection.ExitLoopRecipe();
            item_collection.DeleteMenuBGTex();
            for (int l = 0; l < m_iTexBlkNum; l++)
            {
                mglib.mgGetTextureManager().DeleteBlock(m_iTexBlk + l);
            }
            CStrmManager strmManager = mloop.GetStrmManager();
            CStrmObj cStrmObj = strmManager.pGetStrm(eSTRMHDL_ID.STRM_HDL_ID_5);
            int handle = cStrmObj.GetHandle();
            snd_strm.VolFadeOut(handle, 0.5f, 0f, 0f, -1);
            snd_strm.VolFadeWait(handle);
            strmManager.StopStrm(eSTRMHDL_ID.STRM_HDL_ID_5);
            snd_strm.VolFadeReset(handle);
            strmManager.SetReadTiming(eSTRMHDL_ID.STRM_HDL_ID_5, 0.75f);
            strmManager.DeleteStrm(eSTRMHDL_ID.STRM_HDL_ID_5);
            strmManager.SyncStrm(eSTRMHDL_ID.STRM_HDL_ID_5, eSTRM_SYNC_MODE.STRM_SYNC_WAIT);
            cStrmObj = strmManager.pGetStrm(eSTRMHDL_ID.STRM_HDL_ID_0);
            snd_strm.VolFadeIn(cStrmObj.GetHandle(), 0.5f, 1f, 1f, 0f);
            mainScene.PlayBGM(0);
            int result = -1;
            if (m_oldMode == 27)
            {
                result = -2;
            }
            return result;
        }
        return 0;
    }

    public void Draw()
    {
        mgCDrawManager drawManager = mglib.mgGetDrawManager();
        // The field of view is set to 40 for the pot scene, and the saved value is restored at the
        // end.
        float fov = m_pCmr.GetFov();
        m_pCmr.SetFov(40f);
        drawManager.SetProjMatrixFov(m_pCmr.GetFovRad());
        // The eased position and target from Step are applied before any model draws.
        m_pCmr.SetRef(m_ref);
        m_pCmr.SetPos(m_pos);
        m_pCmr.Step(-1f);
        if ((default(CppClass) != m_pObjKama))
        {
            // Models advance their animation here, one step per Draw call.
            m_pObjKama.Step(menu_draw_info.DEFANIMECNT_FLTSPD(1f));
            m_pObjKama.DrawStep(1f);
            m_pObjKama.DrawDirect();
        }
        if ((default(CppClass) != m_pObjHuta))
        {
            m_pObjHuta.Step(menu_draw_info.DEFANIMECNT_FLTSPD(1f));
            m_pObjHuta.DrawStep(1f);
            m_pObjHuta.DrawDirect();
        }
        if ((default(CppClass) != m_pObjHaikei))
        {
            m_pObjHaikei.Step(menu_draw_info.DEFANIMECNT_FLTSPD(1f));
            m_pObjHaikei.DrawStep(1f);
            m_pObjHaikei.DrawDirect();
        }
        for (int i = 0; i < 4; i++)
        {
            if ((default(CppClass) != m_pObjKotoko[i]) && m_KotokoDrawFlg[i])
            {
                // KotokoStep runs once for each drawn effect and once more for the puff, so the
                // steam alpha moves 0.02 per call rather than per frame.
                KotokoStep();
                m_pObjKotoko[i].Step(menu_draw_info.DEFANIMECNT_FLTSPD(1f));
                m_pObjKotoko[i].DrawStep(1f);
                m_pObjKotoko[i].DrawDirect();
            }
        }
        if ((default(CppClass) != m_pObjBowan))
        {
            KotokoStep();
            m_pObjBowan.Step(menu_draw_info.DEFANIMECNT_FLTSPD(1f));
            m_pObjBowan.DrawStep(1f);
            m_pObjBowan.DrawDirect();
        }
        if (m_frmIcon != null)
        {
            sceVu0FVECTOR color = new sceVu0FVECTOR(0xFF, 0xFF, 0xFF, 128f);
            float alpha = 0f;
            // Icon alpha: state 0 gives 0 and state 1 gives 128. State 2 lowers m_IconAlpha by
            // DEFANIMECNT_INT_DIV(8) per call, caps the result at 128, and returns to state 0 once
            // the subtraction goes below zero.
            switch (m_IconStat)
            {
                case 0:
                    alpha = 0f;
                    break;
                case 1:
                    alpha = 128f;
                    break;
                case 2:
                    if (m_IconAlpha > 0)
                    {
                        m_IconAlpha -= menu_draw_info.DEFANIMECNT_INT_DIV(8);
                    }
                    if (m_IconAlpha < 0)
                    {
                        m_IconAlpha = 0;
                        m_IconStat = 0;
                    }
                    if (m_IconAlpha > 128)
                    {
                        alpha = 128f;
                    }
                    else
                    {
                        alpha = m_IconAlpha;
                    }
                    break;
            }
            color[3] = alpha;
            sceVu0FVECTOR iconPos = (sceVu0FVECTOR)m_frmIcon.GetPosition();
            iconPos.w = 1f;
            if (alpha > 0f)
            {
                RENKIN_MAKINF makeInfo;
                m_pRecipeData.GetRenkinInfo(out makeInfo);
            }
        }
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        renkinMenuManager.Step();
        renkinMenuManager.Draw();
        // The message window draws only when the recipe panel does not. The panel takes its place
        // at x 300.
        if ((default(CppClass) != mloop.GetMessageWorkTexture()) && (default(CppClass) != m_MesWindow) && !isDrawRecipe())
        {
            m_MesWindow.DrawDQMes(128);
        }
        if (isDrawRecipe())
        {
            item_collection.DrawRecipeOne(300, m_SelRecipeId, true);
        }
        // The recipe book draws last in phases 20 and 25, and while the screen fades out of 25.
        if (isRecipe())
        {
            item_collection.DrawLoopRecipe();
        }
        m_pCmr.SetFov(fov);
        drawManager.SetProjMatrixFov(m_pCmr.GetFovRad());
    }

    public void SetMesWindow(int mes_id, bool add = false, bool okuri = false)
    {
        // Messages 850 and 834 turn this flag off while the window is built and back on
        // afterwards.
        if (isSentouTorodeOff(mes_id))
        {
            m_MesWindow.SetSentouTorodeFlag(false);
        }
        // Every message uses the same window, with text at (50, 330) and rectangle (32, 312, 448,
        // 104).
        m_MesWindow.MakeMesNo = 0;
        menu_mes.SetMesAbs(m_MesWindow, 50, 330);
        m_MesWindow.DQSetWinRect(32, 312, 448, 104);

        // add appends to the current text instead of starting a new window, as the queue does
        // after its first message.
        if (add)
        {
            m_MesWindow.MakeMesWinAdd(mes_id);
        }
        else
        {
            m_MesWindow.MakeMesWin(mes_id);
        }

        // okuri keeps the window open and draws the page-turn mark. Otherwise the window close
        // flag is set.
        if (okuri)
        {
            m_MesWindow.SetWindowCloseFlg(false);
            m_MesWindow.DrawOkuri = true;
        }
        else
        {
            m_MesWindow.DrawOkuri = false;
            m_MesWindow.SetWindowCloseFlg(true);
        }
        if (isSentouTorodeOff(mes_id))
        {
            m_MesWindow.SetSentouTorodeFlag(true);
        }

    }

    public DQ_RECIPE_INFO GetCreationItem()
    {
        // Looks up the recipe for the three slot item ids with the current ingredient count.
        // Callers treat null as no matching recipe.
        DQ_RECIPE_INFO result = null;
        int[] selItemIds = new int[3];
        int materialNum = m_materialNum;
        for (int i = 0; i < 3; i++)
        {
            selItemIds[i] = m_SelItem[i, 1];
        }
        result = dq_renkin.RenkinRecipeInfo.GetCreationItem(selItemIds, materialNum);
        return result;
    }

    /// <summary>
    /// Moves pos toward nxt by a fifth of the remaining distance, capped at spd. It returns 1 once
    /// within 0.1. For example, 30 units left with spd 2 moves 2, and 5 left moves 1.
    /// </summary>
    public int CameraCtrl(ref Vector3 pos, Vector3 nxt, float spd)
    {
        Vector3 v;
        mg_calc.mgVu0SubVector(out v, nxt, pos);
        float dist = mg_calc.mgDistVector(v);
        if (dist < 0.1f)
        {
            return 1;
        }
        // v is scaled to unit length and then to the step length.
        mg_calc.mgVu0ScaleVector(out v, v, 1f / dist);
        dist /= 5f;
        if (dist > spd)
        {
            dist = spd;
        }
        mg_calc.mgVu0ScaleVector(out v, v, dist);
        mg_calc.mgVu0AddVector(out pos, pos, v);
        return 0;
    }

    /// <summary>
    /// Rebuilds the item lists from the save: 12 slots for each of the four characters and the
    /// bag's current count. Each entry's sel_num is set to 0 and equipped items get licence -1.
    /// Page counts round up, so 13 bag items give 2 pages and 0 items give 0.
    /// </summary>
    public void SetItemArray()
    {
        CUserData uData;
        if ((default(CppClass) == dq_main.SaveData) || (default(CppClass) == (uData = dq_main.SaveData.UserData)) || uData.PartyItemData == null)
        {
            return;
        }
        for (int i = 0; i < CharaItemList.GetLength(0); i++)
        {
            for (int j = 0; j < CharaItemList.GetLength(1); j++)
            {
                CharaItemList[i, j] = RENKIN_ITEM_LIST.Zero;
            }
        }
        Conversion.memset(HukuroItemList, RENKIN_ITEM_LIST.Zero);
        Conversion.memset(HaveItemNum, 0);

        // The bag list holds 396 entries, which is 33 pages of 12. The bag count from the save is
        // used as the loop bound unchanged.
        int[] listCounts = new int[]
        {
		    12,
			12,
			12,
			12,
			uData.CountNumChara(4)
		};
        for (int k = 0; k < 5; k++)
        {
            // Only the first listCounts[k] save positions are read for each holder.
            for (int l = 0; l < listCounts[k]; l++)
            {
                PICKUP_ITEMINFO itemInfo = new PICKUP_ITEMINFO();
                uData.GetPersonItemInfoPos(k, l, itemInfo);
                RENKIN_ITEM_LIST entry;
                if (k <= 3)
                {
                    // HaveItemNum[k] is the write position and rises for every entry, so the list
                    // position equals save position l.
                    entry = CharaItemList[k, HaveItemNum[k]];
                }
                else
                {
                    entry = HukuroItemList[HaveItemNum[k]];
                }
                entry.index = l;
                entry.item_id = itemInfo.item_no;
                entry.item_num = itemInfo.num;
                entry.sel_num = 0;
                entry.use_license = dq_renkin.GetRenkinItemUseLicense(itemInfo.item_no);
                if (itemInfo.equip != 0u)
                {
                    entry.use_license = -1;
                }
                // The entry is a copy (a struct): it goes back into its list.
                if (k <= 3)
                {
                    CharaItemList[k, HaveItemNum[k]] = entry;
                }
                else
                {
                    HukuroItemList[HaveItemNum[k]] = entry;
                }
                HaveItemNum[k]++;
            }
            // Pages = ceil(count / 12). For example, 24 items give 2 pages and 25 give 3.
            ItemPageNum[k] = HaveItemNum[k] / 12;
            if (HaveItemNum[k] % 12 > 0)
            {
                ItemPageNum[k]++;
            }
        }
    }

    /// <summary>
    /// The steam effects fade with m_kotokoflg: 0 fades them in and 1 fades them out, by 0.02 per
    /// step, clamped to 0..1. KotokoStart also chooses which one of the four is drawn.
    /// </summary>
    public void KotokoInit()
    {
        m_kotokoflg = 1;
        m_kotokoalpha = 0.0f;
        for (int i = 0; i < 4; i++)
        {
            if (m_pObjKotoko[i] != null)
            {
                m_pObjKotoko[i].SetCharaAlpha(m_kotokoalpha);
            }
            m_KotokoDrawFlg[i] = false;
        }
    }

    public void KotokoStep()
    {
        if (m_kotokoflg == 0)
        {
            m_kotokoalpha += menu_draw_info.DEFANIMECNT_FLT(0.02f);
            if (m_kotokoalpha >= 1.0f)
            {
                m_kotokoalpha = 1.0f;
            }
        }
        else
        {
            m_kotokoalpha -= menu_draw_info.DEFANIMECNT_FLT(0.02f);
            if (m_kotokoalpha < 0.0f)
            {
                m_kotokoalpha = 0.0f;
            }
        }
        // The same alpha goes to all four effects. Draw shows only those marked in
        // m_KotokoDrawFlg.
        for (int i = 0; i < 4; i++)
        {
            if (m_pObjKotoko[i] != null)
            {
                m_pObjKotoko[i].SetCharaAlpha(m_kotokoalpha);
            }
        }
    }

    public void KotokoStart(int id)
    {
        m_kotokoflg = 0;
        // Alpha restarts at 0, so the chosen effect always fades in from transparent.
        m_kotokoalpha = 0.0f;
        for (int i = 0; i < 4; i++)
        {
            if (id == i)
            {
                m_KotokoDrawFlg[i] = true;
            }
            else
            {
                m_KotokoDrawFlg[i] = false;
            }
        }
    }

    public void KotokoStop()
    {
        // Only the fade direction changes. The draw flags stay, so the current effect keeps
        // drawing while it fades out.
        m_kotokoflg = 1;
    }

    private void CheckCharSelectCursorPos()
    {
        if (default(CppClass) == dq_main.SaveData)
        {
            return;
        }
        CUserData userData;
        if (default(CppClass) == (userData = dq_main.SaveData.UserData))
        {
            return;
        }
        CPartyItemData partyItemData;
        if ((partyItemData = userData.PartyItemData) == null)
        {
            return;
        }
        // For a member row, the cursor moves to the first unequipped item if that item is on the
        // current page of 8, and is then clamped to the last item. For the bag row it is only
        // clamped. Pages here count 8 entries.
        if (m_posChrSelect < user_param.CheckNowPartyExistNum())
        {
            int chrId = userData.GetPartyOrder(m_posChrSelect);
            int itemNum = userData.CountNumChara(chrId);
            bool searching = true;
            for (int i = 0; i < itemNum && searching; i++)
            {
                if (partyItemData.CheckEquipListNo(chrId, i) == 0)
                {
                    int pageTop = m_ListPage * 8;
                    int pageEnd = pageTop + 8 - 1;
                    if (i >= pageTop && i <= pageEnd)
                    {
                        m_posItemSelect = i % 8;
                    }
                    searching = false;
                }
            }
            int index = m_ListPage * 8 + m_posItemSelect;
            if (index >= itemNum)
            {
                m_posItemSelect = (itemNum - 1) % 8;
            }
        }
        else
        {
            if (m_posChrSelect == user_param.CheckNowPartyExistNum())
            {
                int bagNum = partyItemData.CountNumChara(4);
                int index = m_ListPage * 8 + m_posItemSelect;
                if (index >= bagNum)
                {
                    m_posItemSelect = (bagNum - 1) % 8;
                }
            }
        }
    }

    /// <summary>
    /// Keeps the cursor and page inside the shrunken list after items were used. For example, 13
    /// items left put the last page at 1, and the cursor clamps to slot 0.
    /// </summary>
    private void CheckMixedSelectCursorPos()
    {
        if (default(CppClass) == dq_main.SaveData)
        {
            return;
        }
        CUserData userData;
        if (default(CppClass) == (userData = dq_main.SaveData.UserData))
        {
            return;
        }
        CPartyItemData partyItemData;
        if ((partyItemData = userData.PartyItemData) == null)
        {
            return;
        }
        if (m_posChrSelect < user_param.CheckNowPartyExistNum())
        {
            int chrId = userData.GetPartyOrder(m_posChrSelect);
            int itemNum = userData.CountNumChara(chrId);
        
            // A cursor past the last item moves onto the last item's slot, and the page is then
            // pulled back to the last page.
            int index = m_ListPage * 12 + m_posItemSelect;
            if (index >= itemNum)
            {
                m_posItemSelect = (itemNum - 1) % 12;
            }
            int lastPage = (itemNum - 1) / 12;
            if (m_ListPage > lastPage)
            {
                m_ListPage = lastPage;
            }
        }
        else
        {
            if (m_posChrSelect == user_param.CheckNowPartyExistNum())
            {
                int bagNum = partyItemData.CountNumChara(4);
                int index = m_ListPage * 12 + m_posItemSelect;
                if (index >= bagNum)
                {
                    m_posItemSelect = (bagNum - 1) % 12;
                }
                int lastPage = (bagNum - 1) / 12;
                if (m_ListPage > lastPage)
                {
                    m_ListPage = lastPage;
                }
            }
        }
    }

    /// <summary>
    /// Hands the ingredients of a cancelled brew back. Each goes to the first active member from
    /// the previous match onward who already holds that item. Once one has no such holder, it and
    /// all later ones go to the bag.
    /// </summary>
    private bool return_material_item()
    {
        if (default(CppClass) == dq_main.SaveData)
        {
            return false;
        }
        CUserData userData;
        if (default(CppClass) == (userData = dq_main.SaveData.UserData))
        {
            return false;
        }
        CPartyItemData partyItemData;
        if ((partyItemData = userData.PartyItemData) == null)
        {
            return false;
        }
        int partyNum = user_param.CheckNowPartyExistNum();
        int startPos = 0;
        bool toBag = false;
        for (int i = 0; i < m_materialNum; i++)
        {
            if (!toBag)
            {
                bool notFound = true;
                // The member search starts at the previous match, so later ingredients go to the
                // same member or one further down the party.
                for (int j = startPos; j < partyNum && notFound; j++)
                {
                    // Only members with party status 0 are considered.
                    if (user_param.CheckPartyStatus(j) == 0)
                    {
                        int chr_id = userData.GetPartyOrder(j);
                        int item = partyItemData.GetItem(chr_id, (short)m_SelItem[i, 1]);
                        if (item > 0)
                        {
                            notFound = false;
                            startPos = j;
                        }
                    }
                }
                if (notFound)
                {
                    toBag = true;
                }
            }
            if (toBag)
            {
                // A return to the bag adds one copy of the item.
                partyItemData.GetItemHukuro((short)m_SelItem[i, 1], 1);
            }
            // The slot is emptied and its empty marker shown again.
            m_SelItem[i, 1] = 0;
            make_renkin_material_data(i, false);
        }
        m_materialNum = 0;
        return true;
    }

    /// <summary>
    /// Gives the made item to the first active member who can take it. If none can, it goes into
    /// the bag and the first active member is named. The return value is the character id used in
    /// the message.
    /// </summary>
    private int GetItemMixedItem(CUserData _udata, int item_id)
    {
        if (default(CppClass) == _udata)
        {
            return -1;
        }
        int partyNum = user_param.CheckNowPartyExistNum();
        int result = -1;
        bool notFound = true;
        // GetItem with a count of 1 is tried on each active member in party order. The first
        // positive result ends the search.
        for (int i = 0; i < partyNum && notFound; i++)
        {
            if (user_param.CheckPartyStatus(i) == 0)
            {
                int chr_id = _udata.GetPartyOrder(i);
                int item = _udata.GetItem(chr_id, (short)item_id, 1);
                if (item > 0)
                {
                    notFound = false;
                    result = chr_id;
                }
            }
        }
        if (notFound)
        {
            bool searching = true;
            int pos = 0;
            // The fallback names the first active member, or row 0 when none is active.
            for (int j = 0; j < partyNum; j++)
            {
                if (user_param.CheckPartyStatus(j) == 0 && searching)
                {
                    pos = j;
                    searching = false;
                }
            }
            // Holder 4 is the bag.
            _udata.GetItem(4, (short)item_id, 1);
            result = _udata.GetPartyOrder(pos);
        }
        return result;
    }

    /// <summary>
    /// The first visit without a call value on a map with no normal encounters shows a one-time
    /// notice, recorded in save flag 63, and then the farewell when leaving.
    /// </summary>
    private bool FirstNonEncountMap(CDqSaveData _sdata)
    {
        // Needs no call value, bit flag 63 unset, and a current map where normal encounters are
        // off. The flag is set at once, so the notice shows only once per save.
        if (0 == m_call_value && !_sdata.GetBitFlag(63) && !dq_mapinfo.IsBootNormalEncount(dq_mapjump.GetNowMapNo()))
        {
            m_mesMode = true;
            m_mesId[0] = 855;
            m_mesNum = 1;
            m_mesCnt = 0;
            _sdata.SetBitFlag(63, true);
            m_first_non_encount = true;
            return true;
        }
        return false;
    }

    private bool RetFirstNonEncountMap()
    {
        // Once the notice was shown this opening, this queues farewell 856 on every call and
        // returns true, and the caller goes to phase 26.
        if (m_first_non_encount)
        {
            m_mesMode = true;
            m_mesId[0] = 856;
            m_mesNum = 1;
            m_mesCnt = 0;
            return true;
        }
        return false;
    }

    /// <summary>
    /// The first time with the version 2 pot shows a three-part introduction, recorded in short
    /// flag 59.
    /// </summary>
    private bool FirstDaiRenkinGama(CDqSaveData _sdata)
    {
        if (2 == m_Version)
        {
            if (0 == _sdata.GetShortFlag(59))
            {
                m_mesMode = true;
                m_mesId[0] = 850;
                m_mesId[1] = 851;
                m_mesId[2] = 852;
                m_mesNum = 3;
                m_mesCnt = 0;
                // The flag is set as soon as the introduction is queued, and sound 3 plays with
                // it.
                _sdata.SetShortFlag(59, 1);
                snd_mngr.sndSePlay(m_SndId, 3);
                return true;
            }
        }
        return false;
    }

    private void to_recipe()
    {
        CMenuPartsGroupManager renkinMenuManager = dq_renkin.RenkinMenuManager;
        // When a recipe was already selected, SetBackFadeRecipe is called before the book opens.
        // The selection is then cleared and phase 20 runs the book.
        if (m_SelRecipeId >= 0)
        {
            item_collection.SetBackFadeRecipe();
        }
        item_select_data_all_off();
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_RENKIN_COMMENT_BOARD, false, false);
        renkinMenuManager.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_RENKIN_WINDOWS, false, false);
        m_MesWindow.SetDrawFlag(false);
        m_iPhase = 20;
        m_SelRecipeId = -1;
    }

    /// <summary>
    /// Recipe view and recipe drawing are allowed only when no message sequence is queued and the
    /// window has finished drawing.
    /// </summary>
    private bool to_recipe_check()
    {
        if (!m_mesMode && m_MesWindow.State() == 3)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The recipe book draws in phases 20 and 25, and during the fade-out that leaves phase 25.
    /// </summary>
    private bool isRecipe()
    {
        if (m_iPhase == 20)
        {
            return true;
        }
        if (m_iPhase == 25)
        {
            return true;
        }
        if (m_oldMode == 25)
        {
            return true;
        }
        return false;
    }

    private bool isDrawRecipe()
    {
        // The recipe panel needs a selected recipe, an idle queue with a fully drawn window, and
        // m_bDrawRecipe, which the confirmation clears.
        if ((m_SelRecipeId >= 0) && to_recipe_check() && m_bDrawRecipe)
        {
            return true;
        }
        return false;
    }

    private bool isSentouTorodeOff(int mes_id)
    {
        // SetMesWindow calls this both before and after building the window, so the same ids clear
        // and restore the flag.
        if (mes_id == 850)
        {
            return true;
        }
        if (mes_id == 834)
        {
            return true;
        }
        return false;
    }
}
