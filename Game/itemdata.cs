/*
 * Holds the static item tables and answers per-item queries. LoadItemListFile must run first: it
 * fills item_list_top from itemdat2.bin. LoadAnalyzeItemString then builds a message table aligned
 * index by index with that list, and runs script files whose tags, through the _ITEM_* handlers,
 * set names, descriptions, model names and sort values. Queries look items up by unique_no with a
 * linear search, and give 0, -1, null or false when the tables are not loaded or the item is
 * absent. All state is static and is replaced by each load.
 */
using Debug = cpp.Debug;
using System;

public static class itemdata
{
    // CheckEquipItemChara's answer when the unit's equip bit is clear.
    public static class EQ_PARA
    {
        public const int NOTEQUIP = 0;
    }

    // GetItemNameString's bit argument: 0 is the name as listed, with no article or capital.
    public static class ITEM_LIST_PARAM_KIND
    {
        public const int ORIGINAL_NAME = 0;
    }

    public enum ITEMPARAM_DISPLAYCODE
    {
        IP_CODE_NONE = 0,
        IP_CODE_EQUIPED = 1,
        IP_CODE_EQUIP_ENABLE = 2,
        IP_CODE_EQUIP_DISABLE = 3,
        IP_CODE_ITEM_COMMENT = 4,
        IP_CODE_PARAMVOL = 5
    }

    public class ITEMPARAM_DISPLAYDATA
    {
        public short para_type;

        public short para_vol;

        public short para_vol_sub;

        public short code;
    }

    public const string ITEM_MODEL_DATAPATH = "item/";

    /// <summary>
    /// Flags within ITEM_LIST_INFO.sub_bit, tested through IsCheckItemBit. IsItemSort passes 2 and
    /// IsItemTrush passes 8 as literals matching these values.
    /// </summary>
    public const int ITEMBIT_CURSE = 1;

    public const int ITEMBIT_SEIRI = 2;

    public const int ITEMBIT_URIGATAI = 4;

    public const int ITEMBIT_IMPORTANT = 8;

    /// <summary>
    /// Entry count of item_model_info, set by the MDL_NUM tag; GetItemModelInfo scans only this
    /// many entries.
    /// </summary>
    private static short item_model_info_num = 0;

    private static ITEM_MODELINFO[] item_model_info;

    private static ITEM_MESINFO[] item_message_info;

    /// <summary>
    /// Item records in file order. item_message_info is allocated with the same length, and index i
    /// of both refers to the same item.
    /// </summary>
    private static ITEM_LIST_INFO[] item_list_top;

    /// <summary>
    /// Number of records with a positive collecter_id, counted in LoadItemListFile.
    /// </summary>
    private static short enable_item_count = 0;

    /// <summary>
    /// Item number from the latest NAME tag. The MES tag writes to this item, so in the script each
    /// MES must follow the NAME of its item.
    /// </summary>
    private static short now_anayze_item_no;

    /// <summary>
    /// Next slot of item_model_info that an MDL tag writes; reset to 0 before the first script
    /// runs.
    /// </summary>
    private static short _model_in_no = 0;

    /// <summary>
    /// Maps each script tag name to its handler. Both script files in LoadAnalyzeItemString use
    /// this same table, so any tag may appear in either file.
    /// </summary>
    private static SPI_TAG_PARAM[] spi_tag_LoadAnalyzeItemString = new SPI_TAG_PARAM[6]
    {
        new SPI_TAG_PARAM("NAME", _ITEM_NAME),
        new SPI_TAG_PARAM("MES", _ITEM_MES),
        new SPI_TAG_PARAM("MES_P", _ITEM_MES_SP),
        new SPI_TAG_PARAM("MDL_NUM", _ITEM_MODEL_NUM),
        new SPI_TAG_PARAM("MDL", _ITEM_MODEL),
        new SPI_TAG_PARAM("I_S", _ITEM_SORT)
    };

    /// <summary>
    /// Type codes reported by GetItemEffectiveValue, indexed by which of the first four effect
    /// values is largest; the last two entries are not read there.
    /// </summary>
    private static readonly sbyte[] GetItemEffectiveValue_tbl = new sbyte[6] { 5, 6, 2, 4, 8, 9 };

    /// <summary>
    /// Bits for GetItemNameString's bit argument: 1 capitalizes, 4 selects the INDEF noun form and
    /// 2 the DEF form. When both 4 and 2 are set, 4 wins.
    /// </summary>
    public const int GETITEMNAME_BIT_CAP = 1;

    public const int GETITEMNAME_BIT_DEFCONV = 2;

    public const int GETITEMNAME_BIT_CONV_SGL_INDEF = 4;

    /// <summary>
    /// Bit for GetItemCommentString's bit argument that turns each backslash-n pair into an
    /// ideographic space.
    /// </summary>
    public const int GETITEM_COMMENT_CRLFOFF = 1;

    /// <summary>
    /// Bit for GetItemTypeString's add_b argument that asks for a weapon-skill label on items whose
    /// type1 is 1.
    /// </summary>
    public const int GETITEMTYPE_STR_WEPSKILL = 1;

    /// <summary>
    /// Clears all three tables first. A failed load therefore leaves no items, and the message and
    /// model tables stay empty until LoadAnalyzeItemString rebuilds them from the new list.
    /// </summary>
    public static void LoadItemListFile(FileBytePtr read_buff)
    {
        item_list_top = null;
        item_message_info = null;
        item_model_info = null;
        enable_item_count = 0;
        file.ChangeDir("bin_ext/");
        if (file.LoadFile2("itemdat2.bin", ref read_buff, out var _))
        {
            BytePtr ptr = (BytePtr)read_buff;
            // The header begins with the record count. The 60 bytes after it are skipped, so
            // records start 64 bytes into the file.
            int count = ptr.GetInt32();
            ptr += 60;
            item_list_top = new ITEM_LIST_INFO[count];
            for (int i = 0; i < count; i++)
            {
                item_list_top[i] = new ITEM_LIST_INFO();
                item_list_top[i].Load(ref ptr);
                if (item_list_top[i].collecter_id > 0)
                {
                    enable_item_count++;
                }
            }
        }
        // Restores the default directory whether or not the load succeeded.
        file.ChangeDir(null);
    }

    /// <summary>
    /// Needs LoadItemListFile to have run, because the message table is sized and keyed from
    /// item_list_top. With no items, the table gets zero entries and GetItemMesInfo finds nothing.
    /// </summary>
    public static void LoadAnalyzeItemString(FileBytePtr buff)
    {
        item_message_info = null;
        // A false buffer leaves item_message_info null, so the comment and type string queries
        // return 0.
        if (!(bool)buff)
        {
            return;
        }
        file.ChangeDir("bin_ext/");
        if (lang_func.LoadFile2_Lang("itemstr1.lst", ref buff, out var fileSize))
        {
            int itemListNum = GetItemListNum();
            // Each entry starts keyed to the record at the same index, with no text. Items the
            // script never mentions still resolve in GetItemMesInfo, but they have no comment.
            item_message_info = mg_memory.NEW_TABLE<ITEM_MESINFO>(null, itemListNum);
            for (int i = 0; i < itemListNum; i++)
            {
                ITEM_MESINFO mesInfo = item_message_info[i];
                mesInfo.item_no = item_list_top[i].unique_no;
                mesInfo.type = 0;
                mesInfo.comment = null;
                mesInfo.flag_mesdata_num = 0;
                mesInfo.flag_mesdata = null;
            }
            // Resets the model cursor and count before the script's MDL_NUM and MDL tags fill the
            // model table.
            _model_in_no = 0;
            item_model_info_num = 0;
            CScriptInterpreter interpreter = new CScriptInterpreter();
            interpreter.SetTag(spi_tag_LoadAnalyzeItemString);
            interpreter.SetScript((BytePtr)buff, fileSize);
            interpreter.Run();
        }
        // The second script uses the same tag table; its I_S tags overwrite the seiton_id_aiueo
        // values read from the binary. It runs even when the first file failed to load, since
        // _ITEM_SORT needs only item_list_top.
        if (lang_func.LoadFile2_Lang("itemsrt.txt", ref buff, out fileSize))
        {
            CScriptInterpreter sortInterpreter = new CScriptInterpreter();
            sortInterpreter.SetTag(spi_tag_LoadAnalyzeItemString);
            sortInterpreter.SetScript((BytePtr)buff, fileSize);
            sortInterpreter.Run();
        }
        // Battle item data is loaded through the same buffer while the directory is still
        // bin_ext/.
        btlitemdata.LoadBtlItemFileBin(buff);
        file.ChangeDir(null);
    }

    /// <summary>
    /// Handles NAME; its arguments are the item number, then the name. The item number is recorded
    /// even when no record matches, so a following MES for that unknown number also finds no entry
    /// and is skipped.
    /// </summary>
    private static int _ITEM_NAME(SPI_STACK st, int n)
    {
        int itemNo = strinput.spiGetStackInt(st++);
        ITEM_LIST_INFO itemListInfo = GetItemListInfo(itemNo);
        now_anayze_item_no = (short)itemNo;
        if (itemListInfo == null)
        {
            return 0;
        }
        itemListInfo.name = strinput.spiGetStackString(st++);
        Debug.Assert(itemListInfo.name != null);
        return 1;
    }

    /// <summary>
    /// Handles MES; its arguments are a type, then the text. The text passes through both message
    /// tag passes before it is stored on the item named by the latest NAME tag.
    /// </summary>
    private static int _ITEM_MES(SPI_STACK st, int n)
    {
        int mesType = strinput.spiGetStackInt(st++);
        string comment = message.TagUnification(strinput.spiGetStackString(st++));
        comment = message.ReplaceSimpleTag(comment);
        ITEM_MESINFO itemMesInfo = GetItemMesInfo(now_anayze_item_no);
        if (itemMesInfo == null)
        {
            return 0;
        }
        itemMesInfo.type = (sbyte)mesType;
        string commentText = null;
        // Looks for an entry that already holds an equal string and stores that instance instead,
        // so identical descriptions share one string object. The stored value is the same either
        // way.
        for (int i = 0; i < GetItemListNum(); i++)
        {
            ITEM_MESINFO mesInfo = item_message_info[i];
            // Same as mesInfo.comment == comment.
            if (mesInfo.comment != null && !(comment != mesInfo.comment))
            {
                commentText = mesInfo.comment;
                break;
            }
        }
        if (commentText != null)
        {
            itemMesInfo.comment = commentText;
        }
        else
        {
            itemMesInfo.comment = comment;
        }
        return 1;
    }

    /// <summary>
    /// Handles MES_P; its arguments are the item number, an entry count, then for each entry a text
    /// followed by progress and chapter. Progress and chapter are read only when the text is
    /// non-null. Entry order matters, because GetItemCommentString lets the last satisfied entry
    /// win.
    /// </summary>
    private static int _ITEM_MES_SP(SPI_STACK st, int n)
    {
        int itemNo = strinput.spiGetStackInt(st++);
        ITEM_MESINFO itemMesInfo = GetItemMesInfo(itemNo);
        if (itemMesInfo != null)
        {
            itemMesInfo.flag_mesdata_num = (sbyte)strinput.spiGetStackInt(st++);
            itemMesInfo.flag_mesdata = mg_memory.NEW_TABLE<ITEM_MESINFO_FLG>(null, itemMesInfo.flag_mesdata_num);
            for (int i = 0; i < itemMesInfo.flag_mesdata_num; i++)
            {
                string comment = strinput.spiGetStackString(st++);
                if (comment != null)
                {
                    itemMesInfo.flag_mesdata[i].comment = comment;
                    itemMesInfo.flag_mesdata[i].progress = (short)strinput.spiGetStackInt(st++);
                    itemMesInfo.flag_mesdata[i].chapter = (short)strinput.spiGetStackInt(st++);
                }
            }
        }
        return 1;
    }

    /// <summary>
    /// Handles MDL_NUM by allocating the model table for the given count. It must come before any
    /// MDL tag, and the count must cover every MDL tag that follows.
    /// </summary>
    private static int _ITEM_MODEL_NUM(SPI_STACK st, int n)
    {
        item_model_info_num = (short)strinput.spiGetStackInt(st++);
        item_model_info = mg_memory.NEW_TABLE<ITEM_MODELINFO>(null, item_model_info_num);
        return 1;
    }

    /// <summary>
    /// Handles MDL by filling the next sequential slot, not a slot keyed by item number. n is the
    /// argument count: a third and a fourth argument set battle slots 0 and 1, and an empty string
    /// leaves its slot null.
    /// </summary>
    private static int _ITEM_MODEL(SPI_STACK st, int n)
    {
        int itemNo = strinput.spiGetStackInt(st++);
        string modelName = strinput.spiGetStackString(st++);
        ITEM_MODELINFO modelInfo = item_model_info[_model_in_no];
        modelInfo.item_no = (short)itemNo;
        modelInfo.model = modelName;
        if (3 <= n)
        {
            modelName = strinput.spiGetStackString(st++);
            if (0 < modelName.Length)
            {
                modelInfo.model_battle[0] = modelName;
            }
        }
        if (4 <= n)
        {
            modelName = strinput.spiGetStackString(st++);
            if (0 < modelName.Length)
            {
                modelInfo.model_battle[1] = modelName;
            }
        }
        _model_in_no++;
        return 1;
    }

    /// <summary>
    /// Handles I_S; its arguments are the item number, then a sort value, which is stored as
    /// seiton_id_aiueo. Unknown items are ignored.
    /// </summary>
    private static int _ITEM_SORT(SPI_STACK st, int n)
    {
        int itemNo = strinput.spiGetStackInt(st++);
        ITEM_LIST_INFO itemListInfo = GetItemListInfo(itemNo);
        if (itemListInfo != null)
        {
            itemListInfo.seiton_id_aiueo = (short)strinput.spiGetStackInt(st++);
        }
        return 1;
    }

    public static int GetItemListNum()
    {
        if (item_list_top == null)
        {
            return 0;
        }
        return item_list_top.Length;
    }

    /// <summary>
    /// Linear search by unique_no that returns the first match. It returns null when the list is
    /// not loaded or no record has that number. Many queries below look up items through this
    /// method.
    /// </summary>
    public static ITEM_LIST_INFO GetItemListInfo(int item_no)
    {
        if (item_list_top == null)
        {
            return null;
        }
        for (int i = 0; i < item_list_top.Length; i++)
        {
            if (item_list_top[i].unique_no == item_no)
            {
                return item_list_top[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Looks up by array position rather than by unique_no; an index out of range gives null.
    /// </summary>
    public static ITEM_LIST_INFO GetItemListInfoIndex(int index_no)
    {
        if (item_list_top == null)
        {
            return null;
        }
        if (index_no < 0 || GetItemListNum() <= index_no)
        {
            return null;
        }
        return item_list_top[index_no];
    }

    public static int IsExistItem(int item_no)
    {
        if (GetItemListInfo(item_no) != null)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Returns type1, or 0 for an unknown item.
    /// </summary>
    public static int GetItemType(int item_no)
    {
        ITEM_LIST_INFO itemListInfo = GetItemListInfo(item_no);
        if (itemListInfo == null)
        {
            return 0;
        }
        return itemListInfo.type1;
    }

    /// <summary>
    /// Returns type2, the same value as GetItemType2.
    /// </summary>
    public static int GetWepEquipType(int item_no)
    {
        ITEM_LIST_INFO itemListInfo = GetItemListInfo(item_no);
        if (itemListInfo == null)
        {
            return 0;
        }
        return itemListInfo.type2;
    }

    public static int GetItemType2(int item_no)
    {
        ITEM_LIST_INFO itemListInfo = GetItemListInfo(item_no);
        if (itemListInfo == null)
        {
            return 0;
        }
        return itemListInfo.type2;
    }

    /// <summary>
    /// Returns a mask of the units that can equip the item, one bit per unit_id. The mask is
    /// equip_bit, plus bit 4 when type2 is 1 and the save data's CheckZesicaEnableSword returns 1
    /// for this item.
    /// </summary>
    public static int IsEquipWeaponItem(int item_no)
    {
        ITEM_LIST_INFO itemListInfo = GetItemListInfo(item_no);
        if (itemListInfo == null)
        {
            return 0;
        }
        int equipBit = itemListInfo.equip_bit;
        if (itemListInfo.type2 == 1 && dq_main.SaveData.UserData.CheckZesicaEnableSword(item_no) == 1)
        {
            equipBit |= 4;
        }
        return equipBit;
    }

    /// <summary>
    /// Only type1 values 1 through 5 count as equippable; an unknown item has type 0 and gives 0.
    /// </summary>
    public static int IsEnableEquipItem(int item_no)
    {
        switch (GetItemType(item_no))
        {
        case 1:
        case 2:
        case 3:
        case 4:
        case 5:
            return 1;
        default:
            return 0;
        }
    }

    /// <summary>
    /// Returns the unit's bit itself, not 1. With equip_bit 3, unit 1 gives 2; unit 2 gives 0, or 4
    /// when IsEquipWeaponItem adds its extra bit.
    /// </summary>
    public static int CheckEquipItemChara(int item_no, int unit_id)
    {
        int equipBit = IsEquipWeaponItem(item_no);
        return equipBit & (1 << unit_id);
    }

    /// <summary>
    /// buysell 0 gives money_buy, 1 gives the sell price, and any other value gives 0. For selling,
    /// souba_hendou decides how sellnum changes money_sell: 0 keeps it, 1 and 2 reduce it once
    /// sellnum reaches a threshold, 3 raises it within one sellnum band, and any other value keeps
    /// it.
    /// </summary>
    public static int GetItemMoney(int item_no, int buysell, int sellnum = 0)
    {
        ITEM_LIST_INFO itemListInfo = GetItemListInfo(item_no);
        if (itemListInfo == null)
        {
            return 0;
        }
        if (buysell == 1)
        {
            float rated;
            int price = itemListInfo.money_sell;
            switch (itemListInfo.souba_hendou)
            {
            case 0:
                return itemListInfo.money_sell;
            case 1:
                // Mode 1: from a sellnum of 11 the price is 30 percent, and from 6 through 10 it
                // is 70 percent, each rounded up. With money_sell 15 and sellnum 6, 10.5 becomes
                // 11.
                if (11 <= sellnum)
                {
                    rated = itemListInfo.money_sell * 0.3f;
                    price = (int)rated;
                    // The cast truncates, so this step raises any fractional price by one: 15 *
                    // 0.3 = 4.5 truncates to 4 and ends as 5.
                    if (price < rated)
                    {
                        price++;
                    }
                    return price;
                }
                if (6 <= sellnum)
                {
                    rated = itemListInfo.money_sell * 0.7f;
                    price = (int)rated;
                    if (price < rated)
                    {
                        price++;
                    }
                    return price;
                }
                return itemListInfo.money_sell;
            case 2:
                // Mode 2: a sellnum of 2 or more drops the price to 30 percent, rounded up; 0 or 1
                // keeps the full price.
                if (2 <= sellnum)
                {
                    rated = itemListInfo.money_sell * 0.3f;
                    price = (int)rated;
                    if (price < rated)
                    {
                        price++;
                    }
                    return price;
                }
                return itemListInfo.money_sell * 100 / 100;
            case 3:
                // Mode 3: a sellnum from 30 through 49 triples the price, and both below 30 and
                // from 50 the full price is paid. With money_sell 10 and sellnum 35, 10 * 300 /
                // 100 gives 30.
                if (50 <= sellnum)
                {
                    return itemListInfo.money_sell;
                }
                if (30 <= sellnum)
                {
                    return itemListInfo.money_sell * 300 / 100;
                }
                return itemListInfo.money_sell * 100 / 100;
            default:
                return price;
            }
        }
        if (buysell == 0)
        {
            return itemListInfo.money_buy;
        }
        return 0;
    }

    /// <summary>
    /// Copies the six effect bytes, then reports the largest of the first four as max_vol and its
    /// table code as type. An unknown item gives all zeros and type 0.
    /// </summary>
    public static ITEM_EFFECT_VALUE GetItemEffectiveValue(int item_no)
    {
        ITEM_EFFECT_VALUE effectValue = new ITEM_EFFECT_VALUE();
        effectValue.type = 0;
        ITEM_LIST_INFO itemListInfo = GetItemListInfo(item_no);
        if (itemListInfo == null)
        {
            return effectValue;
        }
        effectValue.value[0] = itemListInfo.effective_value[0];
        effectValue.value[1] = itemListInfo.effective_value[1];
        effectValue.value[2] = itemListInfo.effective_value[2];
        effectValue.value[3] = itemListInfo.effective_value[3];
        effectValue.value[4] = itemListInfo.effective_value[4];
        effectValue.value[5] = itemListInfo.effective_value[5];
        // Item 35, when it has a loaded message entry, starts at type 5. The loop below replaces
        // that as soon as any of the first four values is above 0.
        if (GetItemMesInfo(item_no) != null && item_no == 35)
        {
            effectValue.type = 5;
        }
        // Only a strictly larger value wins, so ties keep the earlier index. Values 3, 7, 7, 1
        // give max_vol 7 and GetItemEffectiveValue_tbl[1], which is 6, as the type. If all four
        // values are 0, max_vol stays 0.
        for (int i = 0; i < 4; i++)
        {
            if (effectValue.max_vol < effectValue.value[i])
            {
                effectValue.max_vol = effectValue.value[i];
                effectValue.type = GetItemEffectiveValue_tbl[i];
            }
        }
        return effectValue;
    }

    /// <summary>
    /// Returns 1 and sets buff when the first model entry with a matching item number holds the
    /// requested model; otherwise it returns 0 with buff null. For the battle type, arg_no picks
    /// slot 0 or 1.
    /// </summary>
    public static int GetItemModelInfo(int item_no, int type, out string buff, int arg_no = 0)
    {
        buff = null;
        if (item_model_info == null)
        {
            return 0;
        }
        for (int i = 0; i < item_model_info_num; i++)
        {
            ITEM_MODELINFO modelInfo = item_model_info[i];
            Debug.AssertMsg(modelInfo != null, "Item ModelInfo ptr is null");
            if (modelInfo.item_no != item_no)
            {
                continue;
            }
            switch ((ITEM_MD)type)
            {
            case ITEM_MD.ITEM_MD_NRL:
                if (modelInfo.model != null)
                {
                    buff = modelInfo.model;
                    return 1;
                }
                break;
            case ITEM_MD.ITEM_MD_BTL:
                // Unset battle slots hold null, not the empty string, so only a set slot gives a
                // result of 1.
                if (!string.IsNullOrEmpty(modelInfo.model_battle[arg_no]))
                {
                    buff = modelInfo.model_battle[arg_no];
                    return 1;
                }
                break;
            }
            // Leaves the loop after the first matching entry, whether or not that entry held a
            // model, so later entries for the same item are never checked.
            break;
        }
        return 0;
    }

    /// <summary>
    /// Returns 0 when the item is unknown or its name is empty. Otherwise buff receives the name
    /// and then a noun form, chosen by bit 4 or else by bit 2. Capitalization under bit 1 comes
    /// last, so it applies to the converted form.
    /// </summary>
    public static int GetItemNameString(int item_no, ref string buff, int bit = 0)
    {
        string itemName = string.Empty;
        // Starts from string.Empty so that an unknown item, which leaves itemName unchanged, is
        // caught by the check below.
        GetItemNameString(item_no, ref itemName);
        if (itemName == string.Empty)
        {
            return 0;
        }
        buff = itemName;
        if ((bit & 4) != 0)
        {
            lang_func.StrCopy_NounConv(ref buff, eGER_MINIMACRO_NOUE_P1.GMNP1_BOTH, eGER_MINIMACRO_NOUE_P2.GMNP2_NOM, eGER_MINIMACRO_NOUE_P3.GMNP3_INDEF);
        }
        else if ((bit & 2) != 0)
        {
            lang_func.StrCopy_NounConv(ref buff, eGER_MINIMACRO_NOUE_P1.GMNP1_BOTH, eGER_MINIMACRO_NOUE_P2.GMNP2_NOM, eGER_MINIMACRO_NOUE_P3.GMNP3_DEF);
        }
        if ((bit & 1) != 0)
        {
            message.CapSyori(ref buff);
        }
        return 1;
    }

    /// <summary>
    /// Leaves itemName as passed when the item is unknown.
    /// </summary>
    private static void GetItemNameString(int item_no, ref string itemName)
    {
        ITEM_LIST_INFO itemListInfo = GetItemListInfo(item_no);
        if (itemListInfo != null)
        {
            itemName = itemListInfo.name;
        }
    }

    /// <summary>
    /// Returns 0 with buff empty when messages are not loaded or the item has no entry. Otherwise
    /// the base comment may be replaced by a progress-dependent entry, may have its line breaks
    /// flattened, and then passes through dq_mes.ConvertStringDQ into buff.
    /// </summary>
    public static int GetItemCommentString(int item_no, ref string buff, int bit = 0)
    {
        buff = string.Empty;
        if (item_message_info == null)
        {
            return 0;
        }
        string data = string.Empty;
        ITEM_MESINFO itemMesInfo = GetItemMesInfo(item_no);
        if (itemMesInfo != null)
        {
            data = itemMesInfo.comment;
            if (0 < itemMesInfo.flag_mesdata_num)
            {
                CScenario scenario = dq_main.SaveData.Scenario;
                // Entries are checked in order, and each satisfied one overwrites data, so the
                // last satisfied entry wins. A positive progress holds when the scenario's chapter
                // for that progress reaches the entry's chapter; for example, progress 3, chapter
                // 2 and GetChapter(3) returning 4 select the entry. A progress of -1 instead
                // treats chapter as a bit flag number to check in the scenario.
                for (int i = 0; i < itemMesInfo.flag_mesdata_num; i++)
                {
                    if (0 < itemMesInfo.flag_mesdata[i].progress && itemMesInfo.flag_mesdata[i].chapter <= scenario.GetChapter(itemMesInfo.flag_mesdata[i].progress))
                    {
                        data = itemMesInfo.flag_mesdata[i].comment;
                    }
                    if (itemMesInfo.flag_mesdata[i].progress == -1 && scenario.GetBitFlag(itemMesInfo.flag_mesdata[i].chapter))
                    {
                        data = itemMesInfo.flag_mesdata[i].comment;
                    }
                }
            }
            // With bit 1 set, convert_lcf turns each backslash-n pair into an ideographic space,
            // and its returned length trims the array to the shortened text.
            if ((bit & 1) != 0 && data != null)
            {
                char[] chars = data.ToCharArray();
                int length = convert_lcf(chars);
                data = new string(chars, 0, length);
            }
            dq_mes.ConvertStringDQ(data, out buff);
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Returns a common message text for the item's type. The message table must be loaded even
    /// though only the list record is read.
    /// </summary>
    public static int GetItemTypeString(int item_no, ref string buff, int add_b = 0)
    {
        buff = string.Empty;
        if (item_message_info == null)
        {
            return 0;
        }
        ITEM_LIST_INFO itemListInfo = GetItemListInfo(item_no);
        if (itemListInfo != null)
        {
            bool hasSkillMsg = false;
            // Weapon-skill label: with add_b bit 1 on an item whose type1 is 1 and whose skill
            // type is not 0, the skill type indexes skillMsgOffset and the result is added to
            // 60227. Skill type 3 gives offset 2 and so message 60229, and entries of -1 give
            // 60226. The skill type must lie from 0 to 16.
            if ((add_b & 1) != 0 && GetItemType(item_no) == 1)
            {
                SKILL_INDEX_ID itemSkillType = GetItemSkillType(item_no);
                if (itemSkillType != 0)
                {
                    hasSkillMsg = true;
                    int[] skillMsgOffset = new int[17]
                    {
                        -1, 0, 1, 2, -1, -1, -1, 3, 4, 5,
                        -1, 6, 7, 8, -1, 9, -1
                    };
                    buff = MessageManager.GetCommonMsgBody(60227 + skillMsgOffset[(int)itemSkillType]);
                }
            }
            if (!hasSkillMsg)
            {
                // Otherwise the message is 60220 + type1 - 1, so type1 1 gives 60220 and type1 5
                // gives 60224.
                buff = MessageManager.GetCommonMsgBody(60220 + (itemListInfo.type1 - 1));
            }
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Returns 1 for an item with a message entry. buff is then left empty, because
    /// GetItemSubCommentStringType returns 0 and does not write buff.
    /// </summary>
    public static int GetItemSubCommentString(int item_no, ref string buff, string addstr, int bit = 0)
    {
        buff = string.Empty;
        if (item_message_info == null)
        {
            return 0;
        }
        ITEM_MESINFO itemMesInfo = GetItemMesInfo(item_no);
        if (itemMesInfo != null)
        {
            GetItemSubCommentStringType(itemMesInfo.type, ref buff, addstr, bit);
            return 1;
        }
        return 0;
    }

    public static int GetItemSubCommentStringType(int type, ref string buff, string addstr, int bit = 0)
    {
        return 0;
    }

    /// <summary>
    /// Returns message 60237 + type - 1, where type is the value set by the MES tag; type 1 gives
    /// 60237.
    /// </summary>
    public static int GetItemSubCommentString2(int item_no, ref string buff)
    {
        buff = string.Empty;
        if (item_message_info == null)
        {
            return 0;
        }
        ITEM_MESINFO itemMesInfo = GetItemMesInfo(item_no);
        if (itemMesInfo != null)
        {
            buff = MessageManager.GetCommonMsgBody(60237 + (itemMesInfo.type - 1));
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Adds 10000 to the item number, so item 12 gives 10012.
    /// </summary>
    public static int GetItemNameSystemNo(int item_no)
    {
        return 10000 + item_no;
    }

    /// <summary>
    /// type selects the key: 0 is seiton_id_aiueo (possibly replaced by an I_S tag), 1 is
    /// seiton_id_syubetsu and 2 is collecter_id. An unknown item or type gives -1.
    /// </summary>
    public static int GetItemSeitonID(int item_no, int type = 0)
    {
        ITEM_LIST_INFO itemListInfo = GetItemListInfo(item_no);
        if (itemListInfo == null)
        {
            return -1;
        }
        switch (type)
        {
        case 0:
            return itemListInfo.seiton_id_aiueo;
        case 1:
            return itemListInfo.seiton_id_syubetsu;
        case 2:
            return itemListInfo.collecter_id;
        default:
            return -1;
        }
    }

    /// <summary>
    /// Reverse of GetItemSeitonID: returns the unique_no of the first record whose chosen key
    /// equals seiri_id. It returns 0 when no record matches, when the list is not loaded, or for an
    /// unknown type.
    /// </summary>
    public static int GetItemNoBySeitonID(int seiri_id, int type = 0)
    {
        if (item_list_top == null)
        {
            return 0;
        }
        int index = 0;
        switch (type)
        {
        case 0:
            for (index = 0; index < item_list_top.Length; index++)
            {
                ITEM_LIST_INFO aiueoInfo = item_list_top[index];
                if (aiueoInfo.seiton_id_aiueo == seiri_id)
                {
                    return aiueoInfo.unique_no;
                }
            }
            break;
        case 1:
            for (index = 0; index < item_list_top.Length; index++)
            {
                ITEM_LIST_INFO syubetsuInfo = item_list_top[index];
                if (syubetsuInfo.seiton_id_syubetsu == seiri_id)
                {
                    return syubetsuInfo.unique_no;
                }
            }
            break;
        case 2:
            for (index = 0; index < item_list_top.Length; index++)
            {
                ITEM_LIST_INFO collecterInfo = item_list_top[index];
                if (collecterInfo.collecter_id == seiri_id)
                {
                    return collecterInfo.unique_no;
                }
            }
            break;
        }
        return 0;
    }

    /// <summary>
    /// Returns action_id, the same field that GetItemNoFromActionID searches.
    /// </summary>
    public static int GetActionBattleID(int item_no)
    {
        ITEM_LIST_INFO itemListInfo = GetItemListInfo(item_no);
        if (itemListInfo == null)
        {
            return 0;
        }
        return itemListInfo.action_id;
    }

    public static int GetActionNormalID(int item_no)
    {
        ITEM_LIST_INFO itemListInfo = GetItemListInfo(item_no);
        if (itemListInfo == null)
        {
            return 0;
        }
        return itemListInfo.action_id_normal;
    }

    /// <summary>
    /// Returns the first item whose action_id, not action_id_normal, matches, or 0 when none does.
    /// </summary>
    public static int GetItemNoFromActionID(ACTION_LIST_E action_id)
    {
        if (item_list_top != null)
        {
            foreach (ITEM_LIST_INFO listInfo in item_list_top)
            {
                if (listInfo.action_id == (short)action_id)
                {
                    return listInfo.unique_no;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns 1 when sub_bit has bit 8 set, the value of ITEMBIT_IMPORTANT.
    /// </summary>
    public static int IsItemTrush(int item_no)
    {
        ITEM_LIST_INFO itemListInfo = GetItemListInfo(item_no);
        if (itemListInfo == null)
        {
            return 0;
        }
        if (IsCheckItemBit(item_no, 8) != 0)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Returns 1 when sub_bit has bit 2 set, the value of ITEMBIT_SEIRI; an unknown item gives 0.
    /// </summary>
    public static int IsItemSort(int item_no)
    {
        if (IsCheckItemBit(item_no, 2) != 0)
        {
            return 1;
        }
        return 0;
    }

    public static bool IsItemSpend(int item_no)
    {
        ITEM_LIST_INFO itemListInfo = GetItemListInfo(item_no);
        if (itemListInfo == null)
        {
            return false;
        }
        return itemListInfo.enable_spend != 0;
    }

    /// <summary>
    /// An unknown item gives -1, unlike GetItemType and similar getters, which give 0.
    /// </summary>
    public static int GetBtlItemNo(int item_no)
    {
        ITEM_LIST_INFO itemListInfo = GetItemListInfo(item_no);
        if (itemListInfo == null)
        {
            return -1;
        }
        return itemListInfo.battle_item_id;
    }

    /// <summary>
    /// Casts the signed skill_type byte to SKILL_INDEX_ID; an unknown item gives SKILL_ID_NONE.
    /// </summary>
    public static SKILL_INDEX_ID GetItemSkillType(int item_no)
    {
        ITEM_LIST_INFO itemListInfo = GetItemListInfo(item_no);
        if (itemListInfo == null)
        {
            return SKILL_INDEX_ID.SKILL_ID_NONE;
        }
        return (SKILL_INDEX_ID)itemListInfo.skill_type;
    }

    /// <summary>
    /// Returns sub_bit masked by chk_bit, not 1. With sub_bit 10 and chk_bit 8 the result is 8;
    /// when chk_bit holds several bits, any one of them being set gives a nonzero result.
    /// </summary>
    public static int IsCheckItemBit(int item_no, int chk_bit)
    {
        ITEM_LIST_INFO itemListInfo = GetItemListInfo(item_no);
        if (itemListInfo == null)
        {
            return 0;
        }
        return itemListInfo.sub_bit & chk_bit;
    }

    public static int GetItemIconNo(int item_no)
    {
        ITEM_LIST_INFO itemListInfo = GetItemListInfo(item_no);
        if (itemListInfo == null)
        {
            return 0;
        }
        return itemListInfo.icon_no;
    }

    /// <summary>
    /// Count of records with a positive collecter_id from the last LoadItemListFile.
    /// </summary>
    public static int GetEnableItemCount()
    {
        return enable_item_count;
    }

    /// <summary>
    /// Scans up to the list's length because the message table is allocated with that same length.
    /// Entry i is keyed to item_list_top[i].unique_no, so the match is by item number, not by
    /// position.
    /// </summary>
    public static ITEM_MESINFO GetItemMesInfo(int item_no)
    {
        if (item_list_top == null || item_message_info == null)
        {
            return null;
        }
        for (int i = 0; i < item_list_top.Length; i++)
        {
            if (item_message_info[i].item_no == item_no)
            {
                return item_message_info[i];
            }
        }
        return null;
    }

    public static ITEMPARAM_DISPLAYDATA GetItemParamDisplayData(int unit_id, int item_no)
    {
        return null;
    }

    /// <summary>
    /// Picks one number per item type: weapons take effect value 0; dress, shield and head take
    /// value 1; accessories take the largest of values 0 to 3. Other types set num to 0 and return
    /// false.
    /// </summary>
    public static bool GetItemValue(short itemNo, out int num)
    {
        ITEMTYPE itemType = (ITEMTYPE)GetItemType(itemNo);
        ITEM_EFFECT_VALUE itemEffectiveValue = GetItemEffectiveValue(itemNo);
        switch (itemType)
        {
        case ITEMTYPE.ITEMTYPE_WEP:
            num = itemEffectiveValue.value[0];
            return true;
        case ITEMTYPE.ITEMTYPE_DRESS:
        case ITEMTYPE.ITEMTYPE_SHIELD:
        case ITEMTYPE.ITEMTYPE_HEAD:
            num = itemEffectiveValue.value[1];
            return true;
        case ITEMTYPE.ITEMTYPE_ACCES:
            num = itemEffectiveValue.max_vol;
            return true;
        default:
            break;
        }
        num = 0;
        return false;
    }

    /// <summary>
    /// Copies buff into a 512-char scratch array and rewrites buff in place, replacing each
    /// backslash-n pair with an ideographic space. The scan stops at the first NUL, which the
    /// scratch array's zero fill supplies after the copied text. The returned length is buff.Length
    /// minus one for each pair: a 6-char text a, b, backslash, n, c, d gives 5.
    /// </summary>
    private static int convert_lcf(char[] buff)
    {
        char[] source = new char[512];
        buff.CopyTo(source, 0);
        int length = buff.Length;
        int dst = 0;
        int src = 0;
        while (source[src] != 0)
        {
            if (source[src] == '\\' && source[src + 1] == 'n')
            {
                buff[dst] = '\u3000';
                src += 2;
                dst++;
                length--;
            }
            else
            {
                buff[dst] = source[src];
                src++;
                dst++;
            }
        }
        return length;
    }
}
