/*
 * Loads the alchemy recipe table from a binary file plus an optional hint text, then builds a
 * per-item table recording whether each item is a material in a two-material recipe, in a recipe
 * with some other count of materials, or in both. Those flags, checked against the save data's
 * alchemy level, decide whether an item may be offered as a material. Recipe lookups by number
 * feed hint assembly: strings for the product and each non-empty material are packed into a
 * four-slot array and passed to a message window. CRenkinRecipeInfo also matches selected
 * materials to recipes without regard to their order. LoadRenkinRecipeInfo should run first, since
 * several methods read RenkinRecipeInfo, pEnableItemList or pRenkinHintData without checking for
 * null.
 */
#define BUILD_TYPE_DEBUG
#define UNITY_ASSERTIONS
using Debug = cpp.Debug;
using System;
using UnityEngine;

public static class dq_renkin
{
    public const float MOVE_CAMERA_POS_X = (0.0f);
    public const float MOVE_CAMERA_REF_X = (0.0f);
    public const float MOVE_CAMERA_REF_Y = (7.2f);
    public const float MOVE_CAMERA_REF_Z = (0.0f);
    public const int ONE_PAGE_ILIST_NUM = (12);
    public const string DQ_RenkinDataPath = "renkin_recipe5_touch.bin";
    public const string DQ_RenkinDataHintPath = "rkn.txt";
    public const int RENKIN_MES_PARTY_1 = 890;
    public const int RENKIN_MES_PARTY_2 = 891;
    public const int RENKIN_MES_PARTY_3 = 800;
    public const int RENKIN_MES_PARTY_4 = 801;
    public const int RENKIN_MES_ITEM = 802;
    public const int RENKIN_MES_SELECT = 803;
    public const int RENKIN_MES_SELECTED = 804;
    public const int RENKIN_MES_YESNO = 805;
    public const int RENKIN_MES_GOUSEI = 806;
    public const int RENKIN_MES_RECIPE = 807;
    public const int RENKIN_MES_TORIDASHI = 808;
    public const int USER = 0;
    public const int ITEM = 1;
    public const float MOVE_CAMERA_POS_Y = (16.6f);
    public const float MOVE_CAMERA_POS_Z = (50.0f);
    public const long RENKIN_NO_SELECT_COLOR = 0x80484848;
    public const int RENGKIN_BGMNO = 18;
    public const int RENKIN_KYOKA_V1 = 1;
    public const int RENKIN_KYOKA_V2 = 2;
    public const int RENKIN_OK = 580;
    public const int RENKIN_OK2 = 576;
    public const int RENKIN_RECIPE = 32;
    public const int RENKIN_CANCEL = 321;
    public const int FADE_CNT = 300;
    /// <summary>
    /// One entry per item-list index; kyoka_bit gets RENKIN_KYOKA_V1 when the item appears in a
    /// recipe with exactly two non-zero materials, and RENKIN_KYOKA_V2 when it appears in a recipe
    /// with any other count, so an item used in both kinds holds 3.
    /// </summary>
    public struct RENKIN_MATINFO
    {
        public Int16 item_no;
        public Int16 kyoka_bit;
    };
    public static CRENKIN gp_DQ_Renkin;
    /// <summary>
    /// These three tables are null until LoadRenkinRecipeInfo fills them.
    /// </summary>
    public static CRenkinRecipeInfo RenkinRecipeInfo = null;
    public static CStrmObj gp_RenkinStrm = null;
    public static RENKIN_MATINFO[] pEnableItemList = null;
    public static object pRenkinHintData = null;
    public static CMenuPartsGroupManager RenkinMenuManager = new CMenuPartsGroupManager();

    /// <summary>
    /// Maps IsCheckEnableRecipeItem to an int, 1 when the item is accepted and 0 otherwise.
    /// </summary>
    public static int GetRenkinItemUseLicense(int item_id)
    {
        if (!IsCheckEnableRecipeItem(item_id))
        {
            return 0;
        }

        return 1;
    }

    /// <summary>
    /// Fields are read in the same order they are declared in DQ_RECIPE_INFO, so changing either
    /// one changes how the file is parsed.
    /// </summary>
    public static bool LoadRenkinRecipeInfo(FileBytePtr read, mgCStack stack)
    {
        int file_size = 0;
        int i = 0;

        file.ChangeDir("bin_ext/");

        bool result = file.LoadFile2(DQ_RenkinDataPath, ref read, out file_size);

        // The assert does not stop execution, so parsing goes on after a failed load.
        Debug.AssertMsg(result, "recipe data file is not exist!");

        RenkinRecipeInfo = new CRenkinRecipeInfo();
        RenkinRecipeInfo.m_verinfo = new CVersionInfo();
        RenkinRecipeInfo.m_header = new DQ_RECIPE_INFO_HEADER();

        RenkinRecipeInfo.m_verinfo.Load(ref read.byteptr);

        RenkinRecipeInfo.m_header.num = read.byteptr.GetInt32();
        RenkinRecipeInfo.m_header.dat = new DQ_RECIPE_INFO[RenkinRecipeInfo.m_header.num];
        for (i = 0; i < RenkinRecipeInfo.m_header.num; i++)
        {
            RenkinRecipeInfo.m_header.dat[i] = new DQ_RECIPE_INFO();
            RenkinRecipeInfo.m_header.dat[i].item = read.byteptr.GetInt16();
            read.byteptr.GetInt16Array(RenkinRecipeInfo.m_header.dat[i].material);
            RenkinRecipeInfo.m_header.dat[i].walk = read.byteptr.GetInt32();
            RenkinRecipeInfo.m_header.dat[i].no = read.byteptr.GetInt32();
            read.byteptr.GetInt32Array(RenkinRecipeInfo.m_header.dat[i].dmy);
            read.byteptr.GetInt16Array(RenkinRecipeInfo.m_header.dat[i].hint_level);
            read.byteptr.GetInt16Array(RenkinRecipeInfo.m_header.dat[i].hint_id);
        }

        // Cleared first so that a failed hint load leaves it null rather than holding data from an
        // earlier call.
        pRenkinHintData = null;

        if (lang_func.LoadFile2_Lang(DQ_RenkinDataHintPath, ref read, out file_size))
        {
            pRenkinHintData = menu_mes.LoadIDMessageText(null, read, file_size, true);
        }

        // Sized by the item-list count; the loop below breaks at the first missing list entry, and
        // any entries after it keep whatever the allocation gave them.
        pEnableItemList = mg_memory.NEW_sTABLE<RENKIN_MATINFO>(null, itemdata.GetItemListNum());

        for (i = 0; i < itemdata.GetItemListNum(); i++)
        {
            ITEM_LIST_INFO item_list = itemdata.GetItemListInfoIndex(i);

            if (!item_list)
            {
                break;
            }

            pEnableItemList[i].item_no = item_list.unique_no;
            pEnableItemList[i].kyoka_bit = 0;

            DQ_RECIPE_INFO[] dat = RenkinRecipeInfo.m_header.dat;
            int num = RenkinRecipeInfo.m_header.num;
            // Example: a recipe with materials {5, 9, 0} counts item_num 2, so item 5 gets bit 1;
            // a recipe with {5, 9, 12} gives it bit 2, and if both exist kyoka_bit ends as 3.
            for (int j = 0; j < num; j++)
            {
                int item_num = 0;
                bool is_exist_item = false;

                for (int k = 0; k < 3; k++)
                {
                    if (0 < dat[j].material[k])
                    {
                        if (dat[j].material[k] == pEnableItemList[i].item_no)
                        {
                            is_exist_item = true;
                        }
                        item_num++;
                    }
                }

                if (is_exist_item)
                {
                    if (item_num == 2)
                    {
                        pEnableItemList[i].kyoka_bit |= 1;
                    }
                    else
                    {
                        pEnableItemList[i].kyoka_bit |= 2;
                    }
                }
            }
        }

        // Restores the directory that was changed before both file loads.
        file.ChangeDir(null);

        return true;
    }
    /// <summary>
    /// Returns 1 for main-pad button 16 or 17, 2 for gamepad Down 128 or 64, and -1 when none of
    /// them fires; the checks run in this order, so button 16 or 17 takes priority.
    /// </summary>
    public static int message_step()
    {
        if (mloop.GetMainPadCtrl().Btn(16))
        {
            return 1;
        }
        if (mloop.GetMainPadCtrl().Btn(17))
        {
            return 1;
        }
        if (input.GamePad.Down(128))
        {
            return 2;
        }
        if (input.GamePad.Down(64))
        {
            return 2;
        }

        return -1;
    }

    /// <summary>
    /// On a miss, buff keeps its previous contents and false is returned.
    /// </summary>
    public static bool GetRenkinHintString(int hint_no, ref string buff)
    {
        string utf8_str = menu_mes.GetMesStringData(pRenkinHintData, hint_no);

        if (utf8_str != null)
        {
            buff = utf8_str;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Hint level 1 shows the hint text for hint_id, levels above 1 show the item's original name,
    /// and 0 or below show the invalid-item placeholder; at level 1 a missing hint leaves buff
    /// unchanged.
    /// </summary>
    public static void GetRenkinRecipeString(ref string buff, int hint_id, int item_no, int hint_lv)
    {
        if (hint_lv == 1)
        {
            GetRenkinHintString(hint_id, ref buff);
        }
        else if (1 < hint_lv)
        {
            itemdata.GetItemNameString(item_no, ref buff, itemdata.ITEM_LIST_PARAM_KIND.ORIGINAL_NAME);
        }
        else
        {
            buff = MsgUtility.GetInvalidListItemString();
        }
    }

    /// <summary>
    /// Returns the recipe's position in the table, or -1 when the table is not loaded or no recipe
    /// has that number.
    /// </summary>
    public static int GetRecipeSaveDataElemNo(int recipe_no)
    {
        if (!RenkinRecipeInfo)
        {
            return -1;
        }

        int index = 0;

        RenkinRecipeInfo.GetRecipeInfo(recipe_no, ref index);

        return index;
    }

    /* 返り値はメッセージウィンドウの行数 */
    public static int GetRecipeHintTango(int recipe_no, ref string[] hint_str)
    {
        // Slot 0 holds the product; materials are packed into slots 1 onward, skipping zeros, but
        // their hint_id and hint_level are still taken from position 1 + i. Example: materials {3,
        // 0, 7} fill slots 1 and 2 from hint entries 1 and 3, and the method returns 3. hint_str
        // needs at least four entries, and slots that are not filled are left as they were.
        int i = 0;
        int index = 0;
        DQ_RECIPE_INFO recipe = RenkinRecipeInfo.GetRecipeInfo(recipe_no, ref index);

        if (!recipe)
        {
            return 0;
        }

        int mat_num = 0;

        for (i = 0; i < 3; i++)
        {
            if (0 < recipe.material[i])
            {
                GetRenkinRecipeString(ref hint_str[1 + mat_num], recipe.hint_id[1 + i], recipe.material[i], recipe.hint_level[1 + i]);
                mat_num++;
            }
        }

        // Counts the product line, so the result is the number of lines in the window.
        mat_num++;

        GetRenkinRecipeString(ref hint_str[0], recipe.hint_id[0], recipe.item, recipe.hint_level[0]);

        return mat_num;
    }

    /// <summary>
    /// Returns 0 when the message, the table or the recipe is missing, and otherwise returns the
    /// message id that was used.
    /// </summary>
    public static int MakeRecipeHintMessage(CMessage mes, int recipe_no)
    {
        if (!mes || !RenkinRecipeInfo)
        {
            return 0;
        }
        int i;
        int index = 0;
        DQ_RECIPE_INFO recipe = RenkinRecipeInfo.GetRecipeInfo(recipe_no, ref index);

        if (!(bool)recipe)
        {
            return 0;
        }

        // A new array, so any slot GetRecipeHintTango leaves unfilled is passed to SetStr as null.
        string[] hint_str = new string[4];

        int len = GetRecipeHintTango(recipe_no, ref hint_str);

        for (i = 0; i < 4; i++)
        {
            mes.SetStr(i, hint_str[i]);
        }

        int set_mes_id = (int)menu_mes.ID.RENKIN_RECIPE2;

        // A length of 3 means a two-material recipe and picks the shorter layout; every other
        // length uses RENKIN_RECIPE2.
        if (len == 3)
        {
            set_mes_id = (int)menu_mes.ID.RENKIN_RECIPE2_3;
        }

        mes.MakeMesWinAdd(set_mes_id);

        return set_mes_id;
    }

    /// <summary>
    /// A V1 item is accepted at any level, because level below 2 passes the first test and level 2
    /// or more passes the second. An item flagged only V2 is accepted only from level 2. Example:
    /// kyoka_bit 2 at level 1 fails both tests, and the search goes on to later entries.
    /// </summary>
    public static bool IsCheckEnableRecipeItem(int item_no)
    {
        for (int i = 0; i < itemdata.GetItemListNum(); i++)
        {
            if (pEnableItemList[i].item_no == item_no)
            {
                if (((pEnableItemList[i].kyoka_bit & RENKIN_KYOKA_V1) != 0) && (savedata.CheckRenkinLevel() < 2))
                {
                    return true;
                }
                else if (((pEnableItemList[i].kyoka_bit & RENKIN_KYOKA_V2) != 0) || ((pEnableItemList[i].kyoka_bit & RENKIN_KYOKA_V1) != 0))
                {
                    if (2 <= savedata.CheckRenkinLevel())
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }
}

/// <summary>
/// A material of 0 marks an empty slot.
/// </summary>
public class DQ_RECIPE_INFO : CppClass
{
    public Int16 item;                                      /* 錬金にて作られる武器 */
    public Int16[] material = new Int16[3];                 /* 材料 */
    public Int32 walk;
    public Int32 no;                                        /* レシピナンバー */
    public Int32[] dmy = new Int32[2];
    public Int16[] hint_level = new Int16[4]; /* 0:作られる武器 1～3:材料 */
    public Int16[] hint_id = new Int16[4];    /* メッセージＩＤ */
};

public class DQ_RECIPE_INFO_HEADER
{
    public Int32 num;       /* レシピの総数 */
    public DQ_RECIPE_INFO[] dat; /* レシピデータ */
}
public class CRenkinRecipeInfo : CppClass
{
    public CVersionInfo m_verinfo;
    public DQ_RECIPE_INFO_HEADER m_header;
    /*---------------------------------------------------------
	 バージョン情報取得
	*/
    public CVersionInfo GetVersionInfo()
    {
        return (m_verinfo);
    }
    /*---------------------------------------------------------
	 作れるアイテムを取得
	*/
    public DQ_RECIPE_INFO GetCreationItem(int[] item, int item_num)
    {
        // Skips recipes whose first or second material is empty, and recipes whose material count
        // does not match item_num: 3 requires a third material, and 2 requires it to be empty.
        DQ_RECIPE_INFO[] dat = m_header.dat;
        int num = m_header.num;
        bool okflg = false;
        bool[] mflg = new bool[3];
        int i = 0;
        for (; i < num; ++i)
        {
            if (dat[i].material[0] == 0)
            {	// 材料検索のために１つ目データね
                continue;
            }
            if (dat[i].material[1] == 0)
            {	// 材料検索のために２つ目データね
                continue;
            }
            // 材料検索
            if ((item_num == 3) && (dat[i].material[2] == 0))
            {	// ３つ目データね
                continue;
            }
            if ((item_num == 2) && (dat[i].material[2] != 0))
            {
                continue;
            }
            okflg = true;
            // mflg marks selected slots already used, so each recipe material must match a
            // different selected item in any order; for example, a selection of {9, 5} matches a
            // recipe {5, 9, 0}. item is always read up to three entries.
            mflg[0] = mflg[1] = mflg[2] = false;
            for (int j = 0; j < item_num; ++j)
            {
                if (dat[i].material[j] == 0)
                {
                    break;
                }
                int k;
                for (k = 0; k < 3; ++k)
                {
                    if (mflg[k] == true)
                    {
                        continue;
                    }
                    if (dat[i].material[j] == item[k])
                    {
                        mflg[k] = true;
                        break;
                    }
                }
                if (k == 3)
                {
                    okflg = false;

                    break;
                }
            }
            if (okflg == true)
            {
                break;
            }
        }
        // When nothing matched, i equals num but okflg is false, so short-circuiting keeps dat[i]
        // from being read. A match whose product is 0 is treated as no match.
        if ((okflg == true) && (dat[i].item == 0))
        {
            okflg = false;
        }
        if (okflg == true)
        {
            return (m_header.dat[i]);
        }
        else
        {
            return (null);
        }
    }

    /// <summary>
    /// Only recipes known in the save data are considered. A recipe qualifies when every one of the
    /// item_num selected items matches a different material slot, so a partial selection such as
    /// {5} lists every known recipe that contains 5. Recipe numbers are written to candidate, which
    /// must have room for num entries, and the count is returned; with item_num 0 nothing
    /// qualifies.
    /// </summary>
    public int GetCandidateRecipe(int[] candidate, int[] item, int item_num)
    {
        DQ_RECIPE_INFO[] dat = m_header.dat;
        int num = m_header.num;
        bool okflg = false;
        bool[] mflg = new bool[3];
        int i, j, k;
        int cnt = 0;

        for (i = 0; i < num; i++)
        {
            bool recipe_flag = dq_main.SaveData.RenkinData.CheckKnowRecipe(dat[i].no);
            if (!recipe_flag)
            {
                continue;
            }
            okflg = false;
            mflg[0] = mflg[1] = mflg[2] = false;
            int flg_num = 0;
            for (j = 0; j < item_num; j++)
            {
                for (k = 0; k < 3; k++)
                {
                    if (mflg[k])
                    {
                        continue;
                    }
                    if (item[j] == dat[i].material[k])
                    {
                        mflg[k] = true;
                        flg_num += 1;
                        break;
                    }
                }
                if (flg_num == item_num)
                {
                    okflg = true;
                    break;
                }
            }
            if (okflg)
            {
                candidate[cnt++] = dat[i].no;
            }
        }
        return cnt;
    }

    /// <summary>
    /// Linear search for the first recipe with the given number; index is set to its position, or
    /// left at -1 with null returned when none matches. i and j always advance together.
    /// </summary>
    public DQ_RECIPE_INFO GetRecipeInfo(int recipe_no, ref int index)
    {
        DQ_RECIPE_INFO[] dat = m_header.dat;
        int num = m_header.num;

        index = -1;

        for (int i = 0, j = 0; i < num; i++, j++)
        {
            if (dat[j].no == recipe_no)
            {
                index = i;
                return dat[j];
            }
        }

        return null;
    }
}

public struct RENKIN_ITEM_LIST
{
    public int index;
    public int item_id;
    public int item_num;
    public int sel_num;
    public int use_license;

    /// <summary>
    /// A shared default instance with every field 0.
    /// </summary>
    public static readonly RENKIN_ITEM_LIST Zero = new RENKIN_ITEM_LIST();
}

public class DQ_RENKINITEMINFO
{
    public int hi_idx;
    public int hi_num;
    public int item_id;
    public int sel_num;
}
