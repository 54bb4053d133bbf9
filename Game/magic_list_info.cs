/*
 * Builds and orders the list of actions a unit can use in a menu. PickUp fills list_tbl with
 * usable action IDs from user_param and resets the sorted view. SortList then rebuilds
 * list_tbl_sort by following the unit's act list table, and PickSel and GetNowSelActID move and
 * read a selection over either table. PickUp must run before SortList, because the sort keeps only
 * IDs found among the first list_num entries of list_tbl and reads the scene_id that PickUp
 * stores. Depending on the sort type, the sorted table holds a paged grid layout or a packed
 * sequence.
 */
using System;

public class MAGIC_LIST_INFO : CppClass
{
    /// <summary>
    /// equip_check is passed on as 1 or 0, and list_tbl is filled from index 0 with its full length
    /// of 128 as capacity. Resetting sort_list_num drops any earlier sorted view.
    /// </summary>
    public void PickUp(int unit_id, ACTION_RADIUS use_scene, ACTION_TYPE act_type, bool equip_check = false)
    {
        this.action_type = act_type;
        this.scene_id = unit_id;
        this.list_num = user_param.GetUseableActMagicList(unit_id, use_scene, this.list_tbl, 0, this.list_tbl.Length, act_type, Convert.ToInt32(equip_check));
        this.sort_list_num = 0;
    }

    /// <summary>
    /// select is one index split into p = select / 8 and n = select % 8 for the key check and
    /// joined again afterwards, so select 13 gives p 1 and n 5. The bound passed is sort_list_num *
    /// 64, and every path returns 0.
    /// </summary>
    public int PickSel(int selkey)
    {
        int p = this.select / 8;
        int n = this.select % 8;
        int _height = (this.sort_list_num * 8);
        menuutil.MenuRectListKeyCheck(selkey, ref n, ref p, _height * 8, 8, 2, 3, true);
        this.select = p * 8 + n;
        if (0 < this.GetNowSelActID(p * 8 + n, 1))
        {
            return 0;
        }
        return 0;
    }

    /// <summary>
    /// Clears list_tbl_sort and the count before each sort, so IDs never carry over from an earlier
    /// sort, and a sort type with no case leaves the table empty.
    /// </summary>
    public void SortList(ACTLIST_SORT type, bool sel_flag = false)
    {
        P_ACTLIST_TABLE actListInfo = player_grow.GetActListInfo(this.scene_id);
        this.sort_list_num = 0;
        Conversion.memset<short>(this.list_tbl_sort, 0);
        // Entry n of a page of six goes to slot grid_map[n], so the first three entries land in
        // the even slots 0, 2, 4 and the next three in the odd slots 1, 3, 5.
        short[] grid_map = new short[]
        {
            0,
            2,
            4,
            1,
            3,
            5
        };
        int max_slot = 0;
        switch (type)
        {
            case ACTLIST_SORT.BTLMAGIC:
                // Any ID of at least 1 advances sort_list_num even when that spell is not in
                // list_tbl, so its slot stays 0 and the spells after it keep fixed positions.
                for (int i = 0; i < 32; i++)
                {
                    if (actListInfo.btl_magic_act[i] >= 1)
                    {
                        int list_idx = dq_menu_sub.search_list_sameid(actListInfo.btl_magic_act[i], this.list_tbl, this.list_num);
                        if (0 <= list_idx)
                        {
                            // The slot comes from the grid slot of sort_list_num, so with the
                            // 0,2,4,1,3,5 map a page of six fills two rows of three. For
                            // example, sort_list_num = 8 gives 6 + 4 = 10.
                            int slot = (this.sort_list_num / 6) * 6 + grid_map[(this.sort_list_num % 6)];
                            this.list_tbl_sort[slot] = (short)this.list_tbl[list_idx];
                            if (max_slot < slot)
                            {
                                max_slot = slot;
                            }
                        }
                        this.sort_list_num += 1;
                    }
                }
                // With no match, max_slot stays 0 and the total is still 1. With all 32 entries
                // advancing, the highest slot is 30 + grid_map[1] = 32.
                this.sort_list_totalnum = (short)(max_slot + 1);
                break;
            case ACTLIST_SORT.BTLTOKUGI:
                for (int j = 0; j < 24; j++)
                {
                    if (actListInfo.btl_tokugi_act[j] >= 1)
                    {
                        int list_idx = dq_menu_sub.search_list_sameid(actListInfo.btl_tokugi_act[j], this.list_tbl, this.list_num);
                        // A skill missing under its own ID is searched again under the
                        // replacement's dst_skill_id for this unit. The stored value is the
                        // list_tbl entry, so a replaced skill shows its replacement ID.
                        if (list_idx < 0)
                        {
                            LEARN_SKILL_REPLACE replace = player_grow.search_replace_skill_dst(actListInfo.btl_tokugi_act[j], this.scene_id);
                            if (replace != null)
                            {
                                list_idx = dq_menu_sub.search_list_sameid(replace.dst_skill_id, this.list_tbl, this.list_num);
                            }
                        }
                        if (0 <= list_idx)
                        {
                            int page = (this.sort_list_num / 6);
                            int slot = page * 6 + grid_map[(this.sort_list_num % 6)];
                            this.list_tbl_sort[slot] = (short)this.list_tbl[list_idx];
                            if (max_slot < slot)
                            {
                                max_slot = slot;
                            }
                            // Unlike the magic case, only matched skills advance the position, so
                            // unmatched skills leave no gap.
                            this.sort_list_num += 1;
                        }
                    }
                }
                // sort_list_num is overwritten to equal the slot total, so afterwards it holds
                // max_slot + 1 rather than the match count.
                this.sort_list_num = (short)(max_slot + 1);
                this.sort_list_totalnum = (short)(max_slot + 1);
                break;
            case ACTLIST_SORT.NML:
                // Stops at the first ID below 1, so nml_act is read as a terminated list of up to
                // 10. Matches are packed from 0, and sort_list_totalnum keeps whatever value it
                // had before.
                for (int k = 0; k < 10; k++)
                {
                    if (actListInfo.nml_act[k] < 1)
                    {
                        break;
                    }
                    int list_idx = dq_menu_sub.search_list_sameid(actListInfo.nml_act[k], this.list_tbl, this.list_num);
                    if (0 <= list_idx)
                    {
                        short[] sort_tbl = this.list_tbl_sort;
                        short pos = this.sort_list_num;
                        this.sort_list_num = (short)(pos + 1);
                        sort_tbl[pos] = actListInfo.nml_act[k];
                    }
                }
                break;
            case ACTLIST_SORT.BTLMAGIC_VIEWSTS:
                // Packs matched spells from index 0 without the grid, storing the ID from the act
                // table.
                for (int l = 0; l < 32; l++)
                {
                    if (actListInfo.btl_magic_act[l] >= 1)
                    {
                        int list_idx = dq_menu_sub.search_list_sameid(actListInfo.btl_magic_act[l], this.list_tbl, this.list_num);
                        if (0 <= list_idx)
                        {
                            short[] sort_tbl = this.list_tbl_sort;
                            short pos = this.sort_list_num;
                            this.sort_list_num = (short)(pos + 1);
                            sort_tbl[pos] = actListInfo.btl_magic_act[l];
                        }
                    }
                }
                // The total is one more than the packed count, so no matches still give 1.
                this.sort_list_totalnum = (short)(this.sort_list_num + 1);
                break;
            case ACTLIST_SORT.BTLTOKUGI_VIEWSTS:
                for (int m = 0; m < 24; m++)
                {
                    if (actListInfo.btl_tokugi_act[m] >= 1)
                    {
                        int act_id = actListInfo.btl_tokugi_act[m];
                        int list_idx = dq_menu_sub.search_list_sameid(actListInfo.btl_tokugi_act[m], this.list_tbl, this.list_num);
                        if (list_idx < 0)
                        {
                            LEARN_SKILL_REPLACE replace = player_grow.search_replace_skill_dst(actListInfo.btl_tokugi_act[m], this.scene_id);
                            if (replace != null)
                            {
                                list_idx = dq_menu_sub.search_list_sameid(replace.dst_skill_id, this.list_tbl, this.list_num);
                                // act_id follows the replacement, so when the replacement is
                                // usable its ID is the one stored.
                                act_id = replace.dst_skill_id;
                            }
                        }
                        if (0 <= list_idx)
                        {
                            short[] sort_tbl = this.list_tbl_sort;
                            short pos = this.sort_list_num;
                            this.sort_list_num = (short)(pos + 1);
                            sort_tbl[pos] = (short)act_id;
                        }
                    }
                }
                this.sort_list_totalnum = (short)(this.sort_list_num + 1);
                break;
        }
    }

    /// <summary>
    /// list_type 0 reads the unsorted list, 1 reads the sorted one, and any other value returns 0.
    /// sel is not range checked, so it must stay within 0 to 127.
    /// </summary>
    public int GetNowSelActID(int sel, int list_type)
    {
        if (list_type == 0)
        {
            return this.list_tbl[sel];
        }
        if (list_type == 1)
        {
            return this.list_tbl_sort[sel];
        }
        return 0;
    }

    /// <summary>
    /// Resets only the count and the action type. list_tbl, list_tbl_sort, select and both sort
    /// counts keep their values.
    /// </summary>
    public void Init()
    {
        this.list_num = 0;
        this.action_type = ACTION_TYPE.NONE;
    }

    /// <summary>
    /// Unit ID stored by PickUp; SortList uses it for the act list and for replacement lookups.
    /// </summary>
    public int scene_id;

    public ACTION_TYPE action_type;

    public int list_num;

    /// <summary>
    /// Next position or count in list_tbl_sort during a sort, except that after BTLTOKUGI it holds
    /// max_slot + 1. PickSel derives its bound from it.
    /// </summary>
    public short sort_list_num;

    public short sort_list_totalnum;

    /// <summary>
    /// Combined index (row * 8 + column) that PickSel writes.
    /// </summary>
    public int select;

    public int id;

    /// <summary>
    /// Only the first list_num entries are valid after PickUp.
    /// </summary>
    public int[] list_tbl = new int[128];

    /// <summary>
    /// Holds act IDs either in grid slots or packed, with 0 in every slot left unfilled after the
    /// clear in SortList.
    /// </summary>
    public short[] list_tbl_sort = new short[128];
}
