/// <summary>
/// List-menu states built on C_LISTMENU. CITEM_COLLECTION keeps completion flags and counts for
/// eight categories. CRecipeCmd builds a filtered, sorted list of the recipes the player knows and
/// looks up recipe details by index. Recipe definitions come from dq_renkin.RenkinRecipeInfo, and
/// knowledge and completion come from the save data.
/// </summary>
public class CITEM_COLLECTION : C_LISTMENU
{
    public int mode;
    public int progress;
    public item_collection.ITEM_DRAW_E draw_exit_item;

    public int list_type;
    public CDQCursor m_cursor;
    public int end_mode;

    public bool[] p_colleted_complete = new bool[8];
    public int[] p_collected_num = new int[8];
    public int[] p_collected_total = new int[8];

    public mgCStack stack;

    public CDQMes[] m_mes = new CDQMes[3];
}

public class CRecipeCmd : C_LISTMENU
{
    /// <summary>
    /// Maps type_sel to a filter: 0 is all, -1 is not yet made, and other values are an item type.
    /// For example, type_sel 1 gives -1 and type_sel 3 gives 2.
    /// </summary>
    static int[] _typetable = { 0, -1, 1, 2, 3, 4, 5, 6 };

    //////////////////////////////////////////　　　　      ///////////////////////////////////////
    /*================================================================================*/
    //■メンバ変数
    /*================================================================================*/
    public short progress;
    public int list_type;

    public int item_texno;
    public int boot_mode;	//合成すか譲渡すか

    public CDQMes m_mes;
    public CDQMes m_type_mes;
    public CDQMes m_alert_mes;
    public bool alert	;

    public CDQCursor m_cursor;
    public CDQCursor m_cursor_true;
    public int m_waitcnt;
    public item_collection.RECIPE_WAIT_TYPE m_wait_type;
    public item_collection.RECIPE_WAIT_TYPE m_wait_draw_type;

    /*================================================================================*/
    //■メンバ関数
    /*================================================================================*/

    public int _get_defrecipe_table()
    {
        return dq_renkin.RenkinRecipeInfo.m_header.num;
    }

    public DQ_RECIPE_INFO _get_defrecipe_index(int index)
    {
        // Returns null for any index outside the definition table, so callers can walk indices
        // without a range check.
        if (index < 0 || _get_defrecipe_table() <= index)
            return null;

        return dq_renkin.RenkinRecipeInfo.m_header.dat[index];
    }

    /// <summary>
    /// Reallocates the slots, then stores the definition index of each known recipe that passes the
    /// filter, counting them in p_listnum. More than 1024 matches would overflow the array.
    /// </summary>
    public void _get_recipe_list(int type_sel)
    {
        recipe_comparable = new AlchemyPotRecipeComparable[1024];
        for (int i = 0; i < 1024; ++i)
        {
            recipe_comparable[i] = new AlchemyPotRecipeComparable();
        }

        int type_filter = _typetable[type_sel];

		p_listnum = 0;
        for (int i = 0; i < _get_defrecipe_table(); i++)
        {

            DQ_RECIPE_INFO df = _get_defrecipe_index(i);
            // Stops the whole scan at the first definition that tests false, not just skipping it.
            if (!df)
                break;

            if (!dq_main.SaveData.RenkinData.CheckKnowRecipe(df.no))
                continue;

            int item = df.item;
            int type = itemdata.GetItemType(item);

            if (type_filter == 0)	//全て
            {
            }
            else if (type_filter == -1)	//未作成のみ
            {

                if (item_collection._get_svrenkin().IsCompleteRenkin(df.no))
                    continue;

            }
            else	//それ以外
            {

                if (type != type_filter)
                    continue;
            }

            recipe_comparable[p_listnum++].recipe_index = i;
        }

        //* ソート
        if (m_sort == MSORT.READ)
        {
            AlchemySortWithRead();
        }

        if (m_sort == MSORT.ID)
        {
            AlchemySortWithId();
        }
        list_type = type_sel;
    }

	public void AlchemySortWithRead()
	{
		// SortType is static and shared by every comparable, so it must be set before qsort runs.
		AlchemyPotRecipeComparable.SortType = MSORT.READ;

		Conversion.qsort(recipe_comparable , 0, p_listnum);
	}

	public void AlchemySortWithId()
	{
		AlchemyPotRecipeComparable.SortType = MSORT.ID;
	
		Conversion.qsort(recipe_comparable , 0 , p_listnum );
	}

    /// <summary>
    /// Uses list_index directly as both the definition index and the save-array index. Returns the
    /// recipe's item, or -1. On failure arg_pRecipe is null and info is left unchanged.
    /// </summary>
    public int _get_recipe_info(int list_index, ref RENKIN_RECIPE_INFO info, out DQ_RECIPE_INFO arg_pRecipe)
    {
        arg_pRecipe = null;

        DQ_RECIPE_INFO recipe = _get_defrecipe_index(list_index);
        if (!recipe)
            return -1;

        int target = recipe.item;

        RENKIN_RECIPE_INFO _result = item_collection._get_svrenkin().GetRecipeArray(list_index);
        if (_result == null)
            return -1;

        info = _result;
        arg_pRecipe = recipe;

        return target;
    }


    public override void Initialize()
    {
        
        // The base class allocates the recipe slots and resets the selection before the
        // recipe-specific fields are cleared.
        base.Initialize();

		progress	= 0;
		list_type	= 0;

		item_texno	= 0;
		boot_mode	= 0;	//合成すか譲渡すか

		m_mes		= null;
		m_type_mes	= null;
		m_alert_mes	= null;
        alert       = false;

        m_cursor	= null;
		// Only this cursor gets a new instance here, while m_cursor and the message objects start
		// as null.
		m_cursor_true = new CDQCursor();
		m_waitcnt = 0;
		m_wait_type = item_collection.RECIPE_WAIT_TYPE.RECIPE_WAIT_NONE;
		m_wait_draw_type = item_collection.RECIPE_WAIT_TYPE.RECIPE_WAIT_NONE;
    }
}
