/*
 * Keeps the field map's shared state in static tables and the helpers around them. That state
 * covers block codes that failed to load, fixed objects that fade with distance, two light-map
 * slots, and the block memory table parsed from tagged scripts with its NPC and progress data. It
 * also covers per-block data, search areas that choose a block load order, map parts shown or
 * hidden by save flags, ship and bird function points, and treasure boxes. Each Load method builds
 * a CScriptInterpreter, gives it a tag table of name-to-handler pairs and runs it. The handlers
 * read values from the SPI_STACK and write them into the static tables through cursor fields such
 * as now_mem_info and fldmap_table_num. The matching Init or Initialize method must run before a
 * Load, and LoadFieldMemMapFile must run before LoadFieldMemMapFileSub, because the sub handlers
 * find entries with GetMemMapTable.
 */
using Debug = cpp.Debug;
using System.Text;
using System.Collections;
using UnityEngine;

/// <summary>
/// Every member is static, so only one field setup exists at a time, and each load replaces the
/// state left by the one before it.
/// </summary>
public static class field_sub
{
    /* --- const --- */
    public const int FLD_QUE_LISTNUM = 24;
    /// <summary>
    /// Holds FLD_QUE_LISTNUM entries of block codes whose load failed. An entry whose cord is 0 is
    /// free. The field stays null until InitializeQUE_LOAD_FILE_INFO is given a stack.
    /// </summary>
    static field_sub.QUE_LOAD_FILE_INFO[] err_file_info;
    
    /* --- Fix Obj --- */
    public const int FLD_BLOCK_NEED_NUM = 26;
    public const int FLD_BLOCK_NEED_FIELD = 17;
    /// <summary>
    /// Entry count read from the fixed-object binary. Clearing the array does not reset it, so
    /// StepFldFixObj tests the array for null before it uses this count.
    /// </summary>
    static int fld_fix_obj_num;
    /// <summary>
    /// Runtime fixed objects built by BuildFixObj and handed to the map manager. InitFldFixObj and
    /// DeleteFldFixObj set it back to null.
    /// </summary>
    static FLD_FIXOBJ_INFO[] fld_fix_obj;

    /// <summary>
    /// Gives the value minus one; for example, an input of 26 gives 25.
    /// </summary>
    public static int FLD_BLOCK_DATA_NUM(int _o) { return _o - 1; }
    /// <summary>
    /// One FLD_BLOCK_DATA per built block, sized by InitializeFieldBlockData. When no blocks exist
    /// it is null and fld_block_data_num is 0, so loops bounded by BuildFieldBlockNum never index
    /// it.
    /// </summary>
    static FLD_BLOCK_DATA[] fld_block_data;
    static int fld_block_data_num;

    /* fd_blkfile read */
    public static FLDMEM_MAPTABLE[] fldmap_table;
    /// <summary>
    /// Set after LoadFieldMemMapFileSub finishes. Later sub loads return early until
    /// InitFieldMemSubInfo clears it.
    /// </summary>
    static bool fldmap_now_subinfo_flag;
    /// <summary>
    /// World area used by the SUB_IFNUM and PRG_NUM handlers to pick the matching memory-table
    /// entry for a map name.
    /// </summary>
    static FIELD_AREA fldmap_world_map_id;
    public const int FLD_BLOCK_MEM_MEMORY = 2048;
    public const int FLD_BLOCK_CONV_MEM = 32;
    /// <summary>
    /// Number of entries the MAP handler has filled, which is also the index where the terminator
    /// is written.
    /// </summary>
    static ushort fldmap_table_num = 0;
    /// <summary>
    /// Entry count declared by the NUM record. The table has one more slot than this.
    /// </summary>
    static ushort analyze_mem_num;
    /// <summary>
    /// Cursor to the entry the current handler writes into. It is null when the last SUB_IFNUM or
    /// PRG_NUM map name matched no entry.
    /// </summary>
    static FLDMEM_MAPTABLE now_mem_info;

    /// <summary>
    /// NUM allocates the table and each MAP record fills the next entry.
    /// </summary>
    static SPI_TAG_PARAM[] spi_tag_LoadFieldMemMapFile = new SPI_TAG_PARAM[]
    {
        new SPI_TAG_PARAM("NUM", _FMEMMAP_NUM),
        new SPI_TAG_PARAM("MAP", _FMEMMAP_INFO_2),
    };
    /// <summary>
    /// SUB_IFNUM chooses an entry and allocates its sub-info slots. SUB_IF fills the next sub-info
    /// and opens it for NPCs, and SUB_AD fills the next NPC of that sub-info.
    /// </summary>
    static SPI_TAG_PARAM[] spi_tag_LoadFieldMemMapFileSub = new SPI_TAG_PARAM[]
    {
        new SPI_TAG_PARAM("SUB_IFNUM", _FMEMMAP_ADD_NPCINFO_NUM),
        new SPI_TAG_PARAM("SUB_IF", _FMEMMAP_ADD_NPCINFO),
        new SPI_TAG_PARAM("SUB_AD", _FMEMMAP_ADD_NPCINFO_SUB),
    };
    /// <summary>
    /// PRG_NUM chooses an entry and allocates its progress table, and each PRG record fills the
    /// next slot.
    /// </summary>
    static SPI_TAG_PARAM[] spi_tag_LoadFieldMemMapFilePrg = new SPI_TAG_PARAM[]
    {
        new SPI_TAG_PARAM("PRG_NUM", _FMEMMAP_ADD_PROGINFO_NUM),
        new SPI_TAG_PARAM("PRG", _FMEMMAP_ADD_PROGINFO),
    };

    /* NPC_place_set */
    public const int NPC_PLACE_TIME_NOON            = (1 << 0);
    public const int NPC_PLACE_TIME_NIGHT           = (1 << 1);
    public const int NPC_PLACE_TIME_EVERY           = (1 << 2);
    public const int NPC_PLACE_TIME_ANIMAL          = (1 << 3);

    /// <summary>
    /// GetNpcFieldInfo only looks in sub-info records with this place id.
    /// </summary>
    public const int FIELD_NPC_PLACE_ID_ANIMAL = 127;

    /// <summary>
    /// Index of the next sub-info slot in now_mem_info. It is a byte, like ana_proginfo_num.
    /// </summary>
    static byte ana_subinfo_num;
    static byte ana_proginfo_num;

    /// <summary>
    /// Sub-info that SUB_AD records currently write NPCs into. _npc_chk_cnt is the next NPC slot
    /// inside it.
    /// </summary>
    static FLDMEM_SUBINFO _p_npc_chk;
    static short _npc_chk_cnt;

    const int FLD_LOAD_CHECK_STR_NUM = 12;
    /// <summary>
    /// Search areas filled by the INF and INF_R handlers. field_load_check_info_num counts the
    /// filled entries and is the next slot to write.
    /// </summary>
    static FLD_LOAD_CHECK_STR[] field_load_check_info;
    static short field_load_check_info_num = 0;
    /// <summary>
    /// INF stores a circle-shaped search area and INF_R stores a box-shaped one.
    /// </summary>
    static SPI_TAG_PARAM[] spi_tag_LoadFldSearchInfo = new SPI_TAG_PARAM[]
    {
        new SPI_TAG_PARAM("INF", _FLD_SEARCH_INFO),
        new SPI_TAG_PARAM("INF_R", _FLD_SEARCH_INFO2),
    };

    /// <summary>
    /// Flag numbers 0 to 25. Entry i of fix_parts_ctrl_info uses map flag i, and CheckFieldFlag
    /// tests SCENARIO_PTS_FLG_A_GATE.
    /// </summary>
    public const int SCENARIO_PTS_FLG_A_GATE = 0;
    public const int SCENARIO_PTS_FLG_A_HUKURO = 1;
    public const int SCENARIO_PTS_FLG_B_ASKANTA = 2;
    public const int SCENARIO_PTS_FLG_A_KODAISHIP_EV = 3;
    public const int SCENARIO_PTS_FLG_A_GAKEKUZURE = 4;
    public const int SCENARIO_PTS_FLG_Z_HIKARI_KOURO = 5;
    public const int SCENARIO_PTS_FLG_N_YABUREME = 6;
    public const int SCENARIO_PTS_FLG_C_SEKISYO = 7;
    public const int SCENARIO_PTS_FLG_A_KODAISHIP_OFF = 8;
    public const int SCENARIO_PTS_FLG_C_D09_OPEN = 9;
    public const int SCENARIO_PTS_FLG_M08 = 10;
    public const int SCENARIO_PTS_FLG_M05 = 11;
    public const int SCENARIO_PTS_FLG_X05i08_EV = 12;
    public const int SCENARIO_PTS_FLG_X05i02_EV = 13;
    public const int SCENARIO_PTS_FLG_X05i08 = 14;
    public const int SCENARIO_PTS_FLG_X05i02 = 15;
    /// <summary>
    /// Besides being flag 16, this value sets the loop bound for the 16-slot order_table in the
    /// search-area code.
    /// </summary>
    public const int SCENARIO_PTS_FLG_RIBULARCH = 16;
    public const int SCENARIO_PTS_FLG_GYARUZAR = 17;
    public const int SCENARIO_PTS_FLG_SILVER_ORB = 18;
    public const int SCENARIO_PTS_FLG_JYORO = 19;
    public const int SCENARIO_PTS_FLG_KAIROU_GAREKI = 20;
    public const int SCENARIO_PTS_FLG_HOUOU_WORLD = 21;
    public const int SCENARIO_PTS_FLG_BTLLOAD_STATUE = 22;
    public const int SCENARIO_PTS_FLG_TORAPETA_SMOKE = 23;
    public const int SCENARIO_PTS_FLG_X05_TRESURE = 24;
    public const int SCENARIO_PTS_FLG_X03_LIGHT = 25;
    
    /* ship */
    public const int FIELD_SHIP_EXIST      = 0;
    public const int FLD_MEM_USE_SPID_SHIP = 100;
    public const int FLD_MEM_USE_SPID_NPC_BASE = 101;
    /// <summary>
    /// Ship character built by BuildMapPlaceShip. GetMapPlaceShip returns it, and InitMapPlaceShip
    /// deletes it.
    /// </summary>
    static CCharacter map_ship_chara;
    /// <summary>
    /// Frame that stores the ship's bone world position and the ship's rotation.
    /// attach_function_with_ship sets it, and GetTarapPos and GetShipRunEvent read it.
    /// </summary>
    static CColFrame dmy_map_ship_frame;
    /// <summary>
    /// Linked list of function points placed in world coordinates, built by build_world_shipfunc.
    /// The first node is the head, and a name appears only once in the list.
    /// </summary>
    public static CList<CFuncPoint> pShipFuncList;

    /* Dragon */
    
    public const int FLD_MEM_USE_SPID_RIDEOBJ = 102;
    
    
    /*index f lag ＆＆そのflagに対する変更ポリ定義*/
    const int map_parts_ctrl_info_num = 26;

    /// <summary>
    /// Every part-name list ends with null, which MapObjectShowControl uses to stop its loop.
    /// </summary>
    static string[] fix_parts_ctrl_info_brd_parts_on = { "p01_gate_b-1", null };
    static string[] fix_parts_ctrl_info_brd_parts_off = { "p01_gate-1", null };
    static string[] fix_parts_ctrl_info_torapeta_smoke_off = { "p01_d22smork", null };
    static string[] fix_parts_ctrl_info_brd_parts_on1 = { "p01_f23_03-1", null };
    static string[] fix_parts_ctrl_info_brd_parts_on2 = { "p04_f01c02-1", null };
    static string[] fix_parts_ctrl_info_brd_parts_off2 = { "p03_f01c02-1", null };
    static string[] fix_parts_ctrl_info_kinou_parts_off = { "p01_h19event-1", null };
    static string[] fix_parts_ctrl_info_brd_parts4 = { "p02_i21-1", null };
    static string[] fix_parts_ctrl_info_brd_sea_kouro_on = { "p01_kouro", null };
    static string[] fix_parts_ctrl_info_yabureme = { "p02_s09", null };
    static string[] fix_parts_ctrl_info_brd_parts_on_c_sekisyo = { "p03_f01s15-1", "p_kami-0", null };
    static string[] fix_parts_ctrl_info_brd_parts_off_c_sekisyo = { "p02_f01s15-2", null };
    static string[] fix_parts_ctrl_info_brd_parts_off_a_kodaisen = { "k_ship", "p01_h18kage-1", null };
    static string[] fix_parts_ctrl_off_c_d06 = { "p01_f01d06_02-1", null };
    static string[] fix_parts_ctrl_on_c_d06 = { "p01_f01d06_03-1", null };
    static string[] fix_parts_ctrl_m08 = { "p01_f01i09_02-1", "p01_f01i09_a_02-1", null };
    static string[] fix_parts_ctrl_off_c_m05 = { "p01_f01m05_02", null };
    static string[] fix_parts_ctrl_on_c_m05 = { "p01_f01m05_04", null };
    static string[] fix_parts_ctrl_off_c_x05i08 = { "p_x05zo14-0", null };
    static string[] fix_parts_ctrl_on_c_x05i08_ev = { "p_dummy02-0", null };
    static string[] fix_parts_ctrl_off_c_x05i02 = { "p_x05zo01-0", "p_x05zo02-0", "p_x05zo03-0", "p_x05zo04-0", null };
    static string[] fix_parts_ctrl_on_c_x05i02_ev = { "p_dummy01-0", null };
    static string[] fix_parts_ctrl_on_m_ribularch = { "p02_w01m08", null };
    static string[] fix_parts_ctrl_on_m_gyaruza = { "p01_s12", null };
    static string[] fix_parts_ctrl_on_m_jyoro = { "p_joro-1", null };
    static string[] fix_parts_ctrl_on_m_kairou_gareki = { "p_x05i02eff", "p_x05i03eff", "p_x05i04eff", "p_x05i05eff", "p_x05i06eff", "p_x05i07eff", "p_x05i08eff",
                                                          "p_x05gare01", "p_x05gare02", "p_x05gare03", "p_x05gare04", "p_x05gare05", "p_x05gare06", "p_x05gare07",
                                                          "p_x05light01", "p_x05light02", "p_x05light03", "p_x05light04", "p_gareki-0", null };
    static string[] fix_parts_ctrl_off_m_kairou_emblem = { "p_x05mark04", "p_x05mark01", "p_x05mark02", "p_x05mark03", null };
    static string[] fix_parts_ctrl_off_m_world_houou = { "p02_w01s16", null };
    static string[] fix_parts_ctrl_off_m_btlload_statue = { "p01_zou-0", null };
    static string[] fix_parts_ctrl_x05i02_treon = { "p_x05ibox1", null };
    static string[] fix_parts_ctrl_x05i02_treoff = { "p_x05ibox2", null };
    static string[] fix_parts_ctrl_off_x03_light = { "p_light-1", null };
    
    /// <summary>
    /// Entry i uses map flag i. When that flag is set, on_parts are enabled and off_parts are
    /// disabled; when it is clear, the reverse happens. No entry has piece lists, and entry 18 has
    /// no lists, so it changes nothing. There are 26 entries, matching map_parts_ctrl_info_num.
    /// </summary>
    static field_sub.MAP_PARTS_CTRL_INFO[] fix_parts_ctrl_info = new field_sub.MAP_PARTS_CTRL_INFO[]
    {
        new field_sub.MAP_PARTS_CTRL_INFO(0u, fix_parts_ctrl_info_brd_parts_on, null, fix_parts_ctrl_info_brd_parts_off, null),
        new field_sub.MAP_PARTS_CTRL_INFO(1u, fix_parts_ctrl_info_brd_parts_on1, null, null, null),
        new field_sub.MAP_PARTS_CTRL_INFO(2u, fix_parts_ctrl_info_brd_parts_on2, null, fix_parts_ctrl_info_brd_parts_off2, null),
        new field_sub.MAP_PARTS_CTRL_INFO(3u, null, null, fix_parts_ctrl_info_kinou_parts_off, null),
        new field_sub.MAP_PARTS_CTRL_INFO(4u, fix_parts_ctrl_info_brd_parts4, null, null, null),
        new field_sub.MAP_PARTS_CTRL_INFO(5u, fix_parts_ctrl_info_brd_sea_kouro_on, null, null, null),
        new field_sub.MAP_PARTS_CTRL_INFO(6u, fix_parts_ctrl_info_yabureme, null, null, null),
        new field_sub.MAP_PARTS_CTRL_INFO(7u, fix_parts_ctrl_info_brd_parts_on_c_sekisyo, null, fix_parts_ctrl_info_brd_parts_off_c_sekisyo, null),
        new field_sub.MAP_PARTS_CTRL_INFO(8u, null, null, fix_parts_ctrl_info_brd_parts_off_a_kodaisen, null),
        new field_sub.MAP_PARTS_CTRL_INFO(9u, fix_parts_ctrl_on_c_d06, null, fix_parts_ctrl_off_c_d06, null),
        new field_sub.MAP_PARTS_CTRL_INFO(10u, fix_parts_ctrl_m08, null, null, null),
        new field_sub.MAP_PARTS_CTRL_INFO(11u, fix_parts_ctrl_on_c_m05, null, fix_parts_ctrl_off_c_m05, null),
        new field_sub.MAP_PARTS_CTRL_INFO(12u, fix_parts_ctrl_on_c_x05i08_ev, null, null, null),
        new field_sub.MAP_PARTS_CTRL_INFO(13u, fix_parts_ctrl_on_c_x05i02_ev, null, null, null),
        new field_sub.MAP_PARTS_CTRL_INFO(14u, null, null, fix_parts_ctrl_off_c_x05i08, null),
        new field_sub.MAP_PARTS_CTRL_INFO(15u, null, null, fix_parts_ctrl_off_c_x05i02, null),
        new field_sub.MAP_PARTS_CTRL_INFO(16u, fix_parts_ctrl_on_m_ribularch, null, null, null),
        new field_sub.MAP_PARTS_CTRL_INFO(17u, fix_parts_ctrl_on_m_gyaruza, null, null, null),
        new field_sub.MAP_PARTS_CTRL_INFO(18u, null, null, null, null),
        new field_sub.MAP_PARTS_CTRL_INFO(19u, null, null, fix_parts_ctrl_on_m_jyoro, null),
        new field_sub.MAP_PARTS_CTRL_INFO(20u, fix_parts_ctrl_on_m_kairou_gareki, null, fix_parts_ctrl_off_m_kairou_emblem, null),
        new field_sub.MAP_PARTS_CTRL_INFO(21u, fix_parts_ctrl_off_m_world_houou, null, null, null),
        new field_sub.MAP_PARTS_CTRL_INFO(22u, fix_parts_ctrl_off_m_btlload_statue, null, null, null),
        new field_sub.MAP_PARTS_CTRL_INFO(23u, null, null, fix_parts_ctrl_info_torapeta_smoke_off, null),
        new field_sub.MAP_PARTS_CTRL_INFO(24u, fix_parts_ctrl_x05i02_treoff, null, fix_parts_ctrl_x05i02_treon, null),
        new field_sub.MAP_PARTS_CTRL_INFO(25u, fix_parts_ctrl_off_x03_light, null, null, null),
    };
    /// <summary>
    /// Active control table. It points to the same array as fix_parts_ctrl_info, and
    /// InitMapPartsFlgCtrl assigns it again.
    /// </summary>
    static field_sub.MAP_PARTS_CTRL_INFO[] map_parts_ctrl_info = fix_parts_ctrl_info;
    

    /* Field Treasure Box */
    //Letisia
    public static readonly string[] LetisiaTreBoxA = { "f01-85",
                                                       "f01-86",
                                                       "f01-87",
                                                       "f01-88",
                                                       "f01-89", };
    /// <summary>
    /// Evaluates to 5 from the array above. nbLetisiaTreBoxB evaluates to 4 in the same way.
    /// </summary>
    public static readonly int nbLetisiaTreBoxA = LetisiaTreBoxA.Length;
    
    public static readonly string[] LetisiaTreBoxB = { "f01-90",
                                                       "f01-91",
                                                       "f01-92",
                                                       "f01-93" };
    public static readonly int nbLetisiaTreBoxB = LetisiaTreBoxB.Length;

    public const int FLD_BLOCKMEM_NUM = 176;
    /// <summary>
    /// Name looked up inside the pack first. FIELD_TREASURE_FILE is the loose file path used when
    /// the pack does not have it.
    /// </summary>
    public const string FIELD_TREASURE_FILENAME = "fld_tre0.cfg";
    public const string FIELD_TREASURE_FILE = "bin_ext/" + FIELD_TREASURE_FILENAME;
    public const string FIELD_LGTPACK_PATH = "map/f01/fld_lgt.pak";
    /// <summary>
    /// Treasure boxes read by _FLD_TRESURE. The first record creates the head node and later
    /// records are appended.
    /// </summary>
    public static CList<FIELD_TREASUREBOX> pFieldTreasureList;
    /// <summary>
    /// Shared treasure-box model. IsFieldTrasureEnable needs both it and the list to be present.
    /// </summary>
    public static CCharacter2 pFieldTreasureChara = null;
    public static CVersionInfo FieldTresureVersion = new CVersionInfo();   /*!< リビジョン番号 */
    public static string FieldTreVersion = null;
    /// <summary>
    /// TRE adds a treasure box and REVISION stores version text in FieldTresureVersion.
    /// </summary>
    static SPI_TAG_PARAM[] spi_tag_FieldTresureLoad = new SPI_TAG_PARAM[] 
    {
        new SPI_TAG_PARAM("TRE", _FLD_TRESURE),
        new SPI_TAG_PARAM("REVISION",_REVISION_FTRE),
    };

    /* --- common function --- */
    public static void InitializeQUE_LOAD_FILE_INFO(mgCStack stack)
    {
        // The table is reset first, so when there is no stack the error list is turned off. Then
        // Check returns true and Add asserts.
        err_file_info = null;
        if (stack)
        {
            // Allocates FLD_QUE_LISTNUM entries and then clears them all to the free state.
            err_file_info = mg_memory.NEW_TABLE<field_sub.QUE_LOAD_FILE_INFO>(null, FLD_QUE_LISTNUM);
            ClearLoadErrorBlockList();
        }
    }
    /// <summary>
    /// Returns true when the code is already in the list. It also returns true when the list does
    /// not exist or the code is 0 or below, so AddLoadErrorBlockList treats those codes as already
    /// present.
    /// </summary>
    public static bool CheckLoadErrorBlockList(int check_block_cord)
    {
        if (err_file_info == null || check_block_cord <= 0)
        {
            return true;
        }

        // Scans every slot, including free slots whose cord is 0. A positive code never matches a
        // free slot.
        for (int i = 0; i < FLD_QUE_LISTNUM; ++i)
        {
            QUE_LOAD_FILE_INFO qbi = err_file_info[i];
            if (qbi.cord == check_block_cord)
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Records a failed block code once. A missing table or a code of 0 or below triggers an
    /// assert, and a duplicate code returns without doing anything.
    /// </summary>
    public static void AddLoadErrorBlockList(int check_block_cord)
    {
        if (err_file_info == null || check_block_cord <= 0)
        {
            Debug.AssertMsg(false, "add error !!![" + check_block_cord + "]");
            return;
        }

        if (CheckLoadErrorBlockList(check_block_cord))
        {
            return;
        }

        /*空いているテーブルに登録*/
        int add_index = -1;
        // The loop does not break, so add_index ends at the highest-index free slot. Starting from
        // an empty list, the first code goes to slot 23 and the next to slot 22.
        for (int i = 0; i < FLD_QUE_LISTNUM; ++i)
        {
            QUE_LOAD_FILE_INFO qbi = err_file_info[i];
            if (qbi.cord == 0)
            {
                add_index = i;
            }
        }

        /*空いていなければ前にいれるのを削除*/
        if (add_index < 0)
        {
            // When no slot is free, entries 1 to 23 each move down one place, which drops the
            // entry in slot 0, and the new code goes into the last slot. The value 23 is
            // FLD_QUE_LISTNUM minus one.
            for (int i = 0; i < 23; ++i)
            {
                err_file_info[i].CopyFrom(err_file_info[i + 1]);
            }
            add_index = 23;
        }

        // Only cord is written. blockname and state keep whatever the slot held before, or the
        // values copied into it during the shift.
        err_file_info[add_index].cord = check_block_cord;
    }
    /// <summary>
    /// Sets every entry to the free state. QUE_LOAD_FILE_INFO is a class, so writing through the
    /// local variable changes the table entry itself.
    /// </summary>
    public static void ClearLoadErrorBlockList()
    {
        if (err_file_info == null)
        { return; }

        for (int i = 0; i < FLD_QUE_LISTNUM; ++i)
        {
            QUE_LOAD_FILE_INFO qbi = err_file_info[i];
            qbi.blockname = string.Empty;
            qbi.cord = 0;
            qbi.state = 0;
        }
    }
    public static void InitFldFixObj()
    {
        fld_fix_obj = null;
    }
    /// <summary>
    /// Reads "3fixobj&lt;area&gt;.bin" from the pack, where the area value is cast to sbyte; an
    /// area value of 3 gives "3fixobj3.bin". It builds one runtime object per record and hands the
    /// array to the map manager. If the file is missing, the method returns and leaves the previous
    /// array unchanged.
    /// </summary>
    public static void BuildFixObj(FIELD_AREA WorldAreaID, FileBytePtr pack_adr)
    {
        string fn = "3fixobj" + (sbyte)WorldAreaID + ".bin";
        FileBytePtr read_buff = (@file.GetPackFile(pack_adr, fn));
        if (!read_buff)
        {
            return;
        }

        FIELD_FIXOBJ_INFO_BIN dfo_info = FIELD_FIXOBJ_INFO_BIN.LoadCreate((BytePtr)read_buff);
        fld_fix_obj_num = dfo_info.num;
        // The size comes from the file's record count, and the loop below fills the entries in the
        // same order.
        fld_fix_obj = mg_memory.NEW_TABLE<FLD_FIXOBJ_INFO>(null, fld_fix_obj_num);

        for (int i = 0; i < dfo_info.num; ++i)
        {
            FIELD_FIXOBJ_INFO fix_obj = dfo_info.table[i];
            FLD_FIXOBJ_INFO new_fix = fld_fix_obj[i];
            // Stops filling at the first missing entry. Later records are not used, but the full
            // count is still passed to the map manager.
            if (!new_fix) { break; }

            new_fix.world_id = -1;
            new_fix.draw_type = 0;
            new_fix.off_dist = -1;
            Vector3 vBlockPos;
            // The position is taken from the record's block name. modelAlpha is set to 1 only when
            // the lookup succeeds, but pos is assigned from the out value whether or not it does.
            if (dq_fieldmap.GetFieldMapBlockPosition(fix_obj.block_name, out vBlockPos,dq_fieldmap.IsMapBGMode()))
            {
                new_fix.modelAlpha = 1;
            }
            new_fix.pos = vBlockPos;
            // Overwrites the -1 default. StepFldFixObj skips entries whose world_id is 0 or below.
            new_fix.world_id = (sbyte)WorldAreaID;
            new_fix.draw_type = (sbyte)fix_obj .draw_type;
            new_fix.off_dist = fix_obj.off_dist;
            // An empty light name, or one that no slot has, falls back to the map in FldLightMap
            // slot 0.
            new_fix.pLightMap = SearchFieldLightInfo(fix_obj.light_name);
        }

        UnityMain.instance.mapManager.WorldAreaBuildFixObj(fld_fix_obj, fld_fix_obj_num);
    }

    public static void DeleteFldFixObj(FIELD_AREA id)
    {
        fld_fix_obj = null;
    }

    /// <summary>
    /// Each call sets every object's modelAlpha from its distance to pos using
    /// dq_fieldmap.GetDistFadeRate. Objects whose world_id is 0 or below keep their alpha.
    /// </summary>
    public static void StepFldFixObj(Vector3 pos)
    {
        if (fld_fix_obj == null || fld_fix_obj_num < 1)
        { return; }

        float al = 1;
        for (int i = 0; i < fld_fix_obj_num; ++i)
        {
            FLD_FIXOBJ_INFO sf = fld_fix_obj[i];
            if (sf.world_id <= 0) { continue; }
            
            al = dq_fieldmap.GetDistFadeRate(mg_calc.mgDistVector(pos, sf.pos));

            sf.modelAlpha = al;
        }
    }

    /// <summary>
    /// Walks the manager's points of the given type and returns the first one whose name matches,
    /// or null. GetEnd runs after the loop whether the match broke out early or the points ran out.
    /// </summary>
    public static CFuncPoint search_function_samename(CFuncPointMngr pFMan, FP_TYPE type, string name)
    {
        CFuncPoint apFp = null;

        pFMan.GetStart(type);
        while (true)
        {
            CFuncPoint pfc = pFMan.Get();
            if (!pfc) { break; }

            if (pfc.name == name)
            {
                apFp = pfc;
                break;
            }
        }
        pFMan.GetEnd();

        return apFp;
    }


    /* ----------------------------- */
    /*LightData*/

    public static FIELD_LIGHT_MAP[] FldLightMap = new FIELD_LIGHT_MAP[2];

    /// <summary>
    /// When extmap_only is true the loop starts at 1, so slot 0 is kept and only the extra slot is
    /// cleared.
    /// </summary>
    public static void InitAllFieldLightMap(bool extmap_only = false)
    {
        int i = 0;
        if (extmap_only) { i = 1; }
        for (; i < FldLightMap.Length; ++i)
        {
            FldLightMap[i].name = null;
            FldLightMap[i].id = -1;
            FldLightMap[i].pMap = null;
        }
    }
    /// <summary>
    /// Clears slot 1 before anything else, so a missing pack or light file leaves slot 1 empty.
    /// </summary>
    public static void LoadExtFieldLightMap(FileBytePtr adr, FIELD_AREA world_id)
    {
        InitAllFieldLightMap(true);
        if (!adr) return;

        WORLD_AREA_INFO area_info = field_info.GetWorldAreaDataInfo(world_id);

        int _size;
        // The file name is the light_name of the area's WORLD_AREA_INFO. The size from this call
        // is passed on to LoadMapInfo.
        FileBytePtr read_buffer = @file.GetPackFile(adr, area_info.light_name, out _size);
        if (read_buffer)
        {
            FldLightMap[1].id = 1;
            FldLightMap[1].name = area_info.light_name;
            FldLightMap[1].pMap = new CMap();
            FldLightMap[1].pMap.Initialize();

            FldLightMap[1].pMap.GetMapInfo().Initialize();
            FldLightMap[1].pMap.GetMapInfo().LoadMapInfo(read_buffer, _size);
        }

        return;
    }

    /// <summary>
    /// Returns the first slot that has a map and the same name. An empty name or no match gives
    /// slot 0's map, which can be null.
    /// </summary>
    public static CMap SearchFieldLightInfo(string name)
    {
        if (string.IsNullOrEmpty(name)) return FldLightMap[0].pMap;

        for (int i = 0; i < FldLightMap.Length; ++i)
        {
            FIELD_LIGHT_MAP work = FldLightMap[i];
            if (!work.pMap) { continue; }
            if (work.name != name) { continue; }

            return work.pMap;
        }
        return FldLightMap[0].pMap;
    }
    /// <summary>
    /// Same search as SearchFieldLightInfo but by id. LoadExtFieldLightMap gives slot 1 the id 1.
    /// </summary>
    public static CMap SearchFieldLightInfoID(int id)
    {
        for (int i = 0; i < FldLightMap.Length; ++i)
        {
            FIELD_LIGHT_MAP work = FldLightMap[i];
            if (!work.pMap) { continue; }
            if (work.id != id) { continue; }

            return work.pMap;
        }
        return FldLightMap[0].pMap;
    }


    /// <summary>
    /// Reusable objects shared by every call to the three-argument UpdateLightingBlend. bl_light is
    /// the object pushed on the draw manager, so nested calls would overwrite each other.
    /// </summary>
    static mgLightInfo bl_light = new mgLightInfo();
    static CMapLightingInfo blend_light = new CMapLightingInfo();

    /// <summary>
    /// Blends li2 toward target into des. A blend_rate of 0 gives li2 and 1 gives target; for
    /// example, 0.25 gives three parts li2 to one part target. Unity's Color.Lerp and Mathf.Lerp
    /// clamp the rate to the range 0 to 1.
    /// </summary>
    public static void UpdateLightingBlend(ref CMapLightingInfo des, CMapLightingInfo target, CMapLightingInfo li2, float blend_rate, bool fog = false)
    {
        if (!des) return;
        // When only one source is present, des is copied from it. When neither is present, des
        // stays as it was.
        if (!target || !li2)
        {
            if (target){ des.CopyFrom(target); }
            if (li2){ des.CopyFrom(li2); }
            return;
        }

            CMapLightingInfo pli = des;
            pli.bg_color = Color.Lerp(li2.bg_color, target.bg_color, blend_rate);
            pli.bg_color2 = Color.Lerp(li2.bg_color2, target.bg_color2, blend_rate);
            pli.env_col = Color.Lerp(li2.env_col, target.env_col, blend_rate);
            pli.ambient = Color.Lerp(li2.ambient, target.ambient, blend_rate);
            // Blends all four directional lights with the same rate.
            for (int i = 0; i < 4; ++i)
            {
                pli.dirlight[i].Lerp(ref li2.dirlight[i], ref target.dirlight[i], blend_rate);
            }

            // Without fog blending, target's fog settings are copied whole. With it, near, far,
            // color, min and max are blended into des's existing fog_param.
            if (!fog)
            {
                des.fog_flag = target.fog_flag;
                des.fog_param = target.fog_param.ShallowCopy();
            }
            else
            {
                des.fog_flag = target.fog_flag;
                mgFogParam fp1 = des.fog_param;
                mgFogParam fp2 = li2.fog_param;
                fp1.fog_near = Mathf.Lerp(fp2.fog_near, target.fog_param.fog_near, blend_rate);
                fp1.fog_far = Mathf.Lerp(fp2.fog_far, target.fog_param.fog_far, blend_rate);
                fp1.fogcolor = Color32.Lerp(fp2.fogcolor, target.fog_param.fogcolor, blend_rate);
                fp1.fog_min = Mathf.Lerp(fp2.fog_min, target.fog_param.fog_min, blend_rate);
                fp1.fog_max = Mathf.Lerp(fp2.fog_max, target.fog_param.fog_max, blend_rate);
            }
    }


    /// <summary>
    /// Pushes bl_light on the draw manager, blends li1 and li2 into blend_light, then copies the
    /// directional lights, ambient and environment color into bl_light when the push succeeded. The
    /// caller must pop the returned info, as DrawFieldBackGroundMap does. If li2 is null, li1 is
    /// used as it is.
    /// </summary>
    public static mgLightInfo UpdateLightingBlend(CMapLightingInfo li1, CMapLightingInfo li2, float blend_rate)
    {
        mgCDrawManager dm = mglib.mgGetDrawManager();
        mgLightInfo pli = dm.PushLightInfo(ref bl_light, true);

        UpdateLightingBlend(ref blend_light, li1, li2, blend_rate);

        if (pli)
        {
            bl_light.SetDirLight(blend_light.dirlight);
            bl_light.SetAmbient(blend_light.ambient);
            bl_light.SetEnvColor(blend_light.env_col);
        }

        return pli;
    }

    /// <summary>
    /// Walks the memory table by index until GetMemMapTableID returns null past the filled count.
    /// It returns the first NPC with the unique id found in a sub-info whose place id is
    /// FIELD_NPC_PLACE_ID_ANIMAL, or null if there is none.
    /// </summary>
    public static FIELD_NPC_BASEINFO GetNpcFieldInfo(int unique_id)
    {
        int fmap_no = 0;
        FLDMEM_MAPTABLE fdp;
        while(true)
        {
            fdp = GetMemMapTableID(fmap_no++);
            if (!fdp) break;

            if (fdp.subinfo_num < 1) { continue; }
            for (int i = 0; i < fdp.subinfo_num; ++i)
            {
                FLDMEM_SUBINFO fsp = fdp.subinfo[i];
                if (fsp.place_id != FIELD_NPC_PLACE_ID_ANIMAL) { continue; }
                for (int n = 0; n < fsp.npc_num; ++n)
                {
                    FIELD_NPC_BASEINFO fnp = fsp.pNpcInfo[n];
                    if (fnp.unique_id == unique_id){ return fnp; }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Drops the sub-info and progress info of every entry. It clears the loaded flag so
    /// LoadFieldMemMapFileSub will parse again, and it sets the world area to INVALID.
    /// </summary>
    public static void InitFieldMemSubInfo()
    {
        if (fldmap_table != null)
        {
            for (int i = 0; i < fldmap_table_num; ++i)
            {
                FLDMEM_MAPTABLE fdp = fldmap_table[i];
                fdp.DelFldSubInfo();
                fdp.DelFldProgressInfo();
            }
        }

        fldmap_now_subinfo_flag = false;

        fldmap_world_map_id = FIELD_AREA.INVALID;
    }
    public static bool IsFieldNPCInfo()
    {
        return fldmap_now_subinfo_flag;
    }

    /// <summary>
    /// A total of 0 or below leaves the array null and the count 0. Otherwise every entry is
    /// created and initialized.
    /// </summary>
    public static void InitializeFieldBlockData(int total_block)
    {
        fld_block_data = null;
        fld_block_data_num = 0;

        if (total_block > 0)
        {
            fld_block_data_num = total_block;
            fld_block_data = mg_memory.NEW_TABLE<FLD_BLOCK_DATA>(null, total_block);

            for (int i = 0; i < fld_block_data_num; ++i)
            {
                fld_block_data[i].Initialize();
            }
        }
    }

    /// <summary>
    /// Resets each block entry, drops the array and count, and then clears all treasure-box state
    /// through FieldTreasureInit.
    /// </summary>
    public static void Delete()
    {
        //f_block_data
        if (fld_block_data != null)
        {
            for (int i = 0; i < fld_block_data_num; ++i)
            {
                if (fld_block_data[i] != null)
                {
                    fld_block_data[i].Initialize();
                }
            }
        }
        fld_block_data = null;
        fld_block_data_num = 0;

        FieldTreasureInit();
    }
    /// <summary>
    /// Has no null check. This works because the count is 0 whenever the array is null.
    /// </summary>
    public static void ClearFieldBlockData()
    {
        for (int i = 0; i < BuildFieldBlockNum(); ++i)
        {
            FLD_BLOCK_DATA fldblk = fld_block_data[i];
            fldblk.ClearBlockInfo();
        }
    }
    public static int BuildFieldBlockNum(){return fld_block_data_num;}
    /// <summary>
    /// Returns null for a negative index, an index at or past the count, or a missing table.
    /// </summary>
    public static FLD_BLOCK_DATA SearchFieldBlockInfoIndex(int id)
    {
        if (fld_block_data == null) return null;

        if (id < 0 || (BuildFieldBlockNum() <= id)) { return null; }

        return fld_block_data[id];
    }

    /// <summary>
    /// Returns the first block whose GetMapID equals map_id.
    /// </summary>
    public static FLD_BLOCK_DATA SearchFieldBlockInfoID(int map_id)
    {
        if (fld_block_data == null) return null;

        for (int i = 0; i < BuildFieldBlockNum(); ++i)
        {
            FLD_BLOCK_DATA fld = fld_block_data[i];
            if (fld.GetMapID() == map_id) return fld;
        }

        return null;
    }

    //まず0との比較から行う
    public static FLD_BLOCK_DATA SearchFieldBlockInfo(int search_cord)
    {
        if (fld_block_data == null) return null;

        if (0 < search_cord)
        {
            for (int i = 0; i < BuildFieldBlockNum(); ++i)
            {
                FLD_BLOCK_DATA fldblk = fld_block_data[i];
                if (fldblk.CompareFieldCord(search_cord))
                {
                    return fldblk;
                }
            }
        }
        else
        {
            for (int i = 0; i < BuildFieldBlockNum(); ++i)
            {
                FLD_BLOCK_DATA fldblk = fld_block_data[i];
                if (fldblk.GetMapID() < 0)
                {   //BGブロック
                    return fldblk;
                }
            }
        }

        return null;
    }

    /* ----------------------------- */
    /*!
     @brief		フィールドマップ用メモリーマップファイルを初期化する
     */
    /* ----------------------------- */
    public static void InitFieldMemMapFile()
    {
        fldmap_table = null;
        fldmap_table_num = 0;
    }

    /// <summary>
    /// Resets the cursors, runs the NUM and MAP handlers over the script, and then writes the
    /// terminator at the filled count. For NUM 10 followed by 10 MAP records, the table has 11
    /// slots and the terminator goes into slot 10.
    /// </summary>
    public static void LoadFieldMemMapFile(BytePtr read_adr, int size)
    {
        if (!read_adr) return;

        now_mem_info = null;
        analyze_mem_num = 0;

        CScriptInterpreter _cSi = new CScriptInterpreter();
        _cSi.SetTag(spi_tag_LoadFieldMemMapFile);
        _cSi.SetScript(read_adr, size);
        _cSi.Run();

        // Logs an error when there were more MAP records than NUM declared.
        if (analyze_mem_num < fldmap_table_num)
        {
            Debug.LogError("teigi over!!");
        }
        //ターミネータを付ける
        fldmap_table[fldmap_table_num].block_name = null;
        fldmap_table[fldmap_table_num].field_cord = 0;
    }

    /// <summary>
    /// Parses the sub-info tags for one world area and then parses the same buffer again for
    /// progress tags. It sets the loaded flag last, so later calls return early until
    /// InitFieldMemSubInfo runs.
    /// </summary>
    public static void LoadFieldMemMapFileSub(BytePtr read_adr, int size, FIELD_AREA area_id)
    {
        if (!read_adr) return;
        if (fldmap_now_subinfo_flag)
        {
            return;
        }

        now_mem_info = null;
        ana_subinfo_num = 0;
        ana_proginfo_num = 0;
        //worldMap番号登録
        fldmap_world_map_id = area_id;

        CScriptInterpreter _cSi = new CScriptInterpreter();
        _cSi.SetTag(spi_tag_LoadFieldMemMapFileSub);
        _cSi.SetScript(read_adr, size);
        _cSi.Run();

        LoadFieldMemMapFilePrg(read_adr, size, area_id);

        fldmap_now_subinfo_flag = true;
    }

    /// <summary>
    /// Second pass over the same script, using only the PRG tag table. It resets its own cursor and
    /// sets the world area again.
    /// </summary>
    static void LoadFieldMemMapFilePrg(BytePtr read_adr, int size, FIELD_AREA area_id)
    {
        if (!read_adr) return;

        ana_proginfo_num = 0;
        //worldMap番号登録
        fldmap_world_map_id = area_id;

        CScriptInterpreter _cSi = new CScriptInterpreter();
        _cSi.SetTag(spi_tag_LoadFieldMemMapFilePrg);
        _cSi.SetScript(read_adr, size);
        _cSi.Run();
    }


    /// <summary>
    /// The table gets one more entry than the count for the terminator; for example, NUM 40
    /// allocates 41 entries. Every name starts as null and the filled count goes back to 0.
    /// </summary>
    static int _FMEMMAP_NUM(SPI_STACK st, int n)
    {
        analyze_mem_num = (ushort)strinput.spiGetStackInt(st++);
        fldmap_table = mg_memory.NEW_TABLE<FLDMEM_MAPTABLE>(null, analyze_mem_num + 1);
        fldmap_table_num = 0;
        for (int i = 0; i < analyze_mem_num + 1; i++)
        {
            fldmap_table[i].block_name = null;
        }
        return 1;
    }

    /// <summary>
    /// Record layout: block name, one value that is skipped, area letter, and then n minus 3 option
    /// strings. Each record fills the next entry and moves fldmap_table_num forward.
    /// </summary>
    static int _FMEMMAP_INFO_2(SPI_STACK st, int n)
    {
        //Block名登録
        string cpBlk = strinput.spiGetStackString(st++);	//マップ名
        st++;
        string area_name = strinput.spiGetStackString(st++);	//area_id
        string cpPre;

        //メモリテーブルに登録
        FLDMEM_MAPTABLE memp = fldmap_table[fldmap_table_num];
        now_mem_info = memp;
        memp.field_cord = 0;
        memp.bit_flag = 0;
        memp.subinfo_num = 0;
        memp.subinfo = null;
        memp.m_pProgInfo_Num = 0;
        memp.m_pProgInfo = null;
        memp.light_file = null;
        //ブロック名登録
        if (cpBlk != null)
        {
            memp.block_name = cpBlk;
            memp.field_cord = dq_fieldmap.GetFieldCord(cpBlk);
        }

        //エリアタイプ
        int area_code = 1;
        if (area_name != null)
        {
            //～～連動とかはなしで
            Debug.Assert('a' <= area_name[0] && (area_name[0] <= 'z'));

            // The letter sets the area type as 1 plus its distance from 'a', so 'a' gives 1 and
            // 'c' gives 3.
            area_code += area_name[0] - 'a';
        }
        memp.area_type = (FIELD_AREA)area_code;

        //encode parts detect
        int eg_np_num = n - 3;
        // Each option is split into a three-character type, cut by Conversion.strncpy, and a
        // parameter that starts at index 4. This means an option must be at least four characters
        // long for Substring. For example, "drw_after" sets bit 2.
        for (int i = 0; i < eg_np_num; ++i)
        {
            cpPre = strinput.spiGetStackString(st++);
            if (cpPre == null) { break; }

            string cpPre3; ;
            Conversion.strncpy(out cpPre3, cpPre, 3);

            string pre_param = cpPre.Substring(4);

            if (cpPre3 == "cam")
            {
                // Bit 1 is set when the option type is "cam".
                memp.bit_flag |= 1;
            }
            else if (cpPre3 == "lgt")
            {
                // The parameter after the "lgt" type becomes this entry's light file name.
                now_mem_info.light_file = pre_param;
            }
            else if (cpPre3 == "drw")
            {
                if (pre_param == "after")
                {
                    memp.bit_flag |= 2;
                }
            }
        }
        fldmap_table_num++;

        return 1;
    }

    /// <summary>
    /// Record: map name and sub-info count. It finds the entry for that block in the current world
    /// area and allocates that many sub-info slots. An unknown map leaves now_mem_info null, so the
    /// SUB_IF records that follow are skipped.
    /// </summary>
    static int _FMEMMAP_ADD_NPCINFO_NUM(SPI_STACK st, int n)
    {
        string mapname = strinput.spiGetStackString(st++);
        int inf_num = strinput.spiGetStackInt(st++);
        now_mem_info = GetMemMapTable(dq_fieldmap.GetFieldCord(mapname), fldmap_world_map_id);
        ana_subinfo_num = 0;
        _p_npc_chk = null;
        if (!now_mem_info) { return 0; }
        now_mem_info.subinfo_num = (short)inf_num;
        now_mem_info.subinfo = mg_memory.NEW_TABLE<FLDMEM_SUBINFO>(null, inf_num);

        return 1;
    }

    /// <summary>
    /// Record: place id, time, NPC count. It fills the next sub-info, allocates its NPC slots and
    /// makes it the target for SUB_AD records.
    /// </summary>
    static int _FMEMMAP_ADD_NPCINFO(SPI_STACK st, int n)
    {
        if (!now_mem_info) { return 0; }
        FLDMEM_SUBINFO npcp = now_mem_info.subinfo[ana_subinfo_num];
        npcp.place_id = (short)strinput.spiGetStackInt(st++);
        npcp.time = (sbyte)strinput.spiGetStackInt(st++);
        npcp.npc_num = (short)strinput.spiGetStackInt(st++);
        npcp.pNpcInfo = mg_memory.NEW_TABLE<FIELD_NPC_BASEINFO>(null, npcp.npc_num);

        _p_npc_chk = npcp;
        _npc_chk_cnt = 0;

        ana_subinfo_num++;
        return 1;
    }

    static int _FMEMMAP_ADD_NPCINFO_SUB(SPI_STACK st, int n)
    {
        // _p_npc_chk is cleared by each SUB_IFNUM, so SUB_AD entries that follow a skipped SUB_IF
        // are ignored.
        if (!_p_npc_chk)
        {
            return 1;
        }

        // Writes into the slot at the NPC cursor. The unique id is always read, and a record with
        // one value is kept with place_type 0 and item_no 0.
        FIELD_NPC_BASEINFO fnp = _p_npc_chk.pNpcInfo[_npc_chk_cnt];
        fnp.unique_id = strinput.spiGetStackInt(st++);
        fnp.place_type = 0;
        fnp.item_no = 0;

        // A longer record places the NPC with two position values, move type, item and model, and
        // the speed defaults to 50. A seventh value replaces the speed.
        if (1 < n)
        {
            fnp.place_type = 1;
            fnp.pos[0] = strinput.spiGetStackFloat(st++);
            fnp.pos[1] = strinput.spiGetStackFloat(st++);
            fnp.move_type = (sbyte)strinput.spiGetStackInt(st++);
            fnp.item_no = (short)strinput.spiGetStackInt(st++);
            fnp.model_type = (short)strinput.spiGetStackInt(st++);
            fnp.move_speed = 50;
            if (7 <= n)
            {
                fnp.move_speed = (short)strinput.spiGetStackInt(st++);
            }

            // A placed NPC with item 0 lowers npc_num and does not move the cursor, so the next
            // record overwrites the slot. For example, three records where the middle one has item
            // 0 leave npc_num at 2 and fill two slots.
            if (fnp.item_no == 0)
            {
                _p_npc_chk.npc_num--;

                return 1;
            }
        }

        _npc_chk_cnt++;
        return 1;
    }

    /// <summary>
    /// Record: map name, entry count, save element id. It finds the entry in the current world area
    /// and allocates its progress table.
    /// </summary>
    static int _FMEMMAP_ADD_PROGINFO_NUM(SPI_STACK st, int n)
    {
        string mapname = strinput.spiGetStackString(st++);
        int inf_num = strinput.spiGetStackInt(st++);
        int svvoreid = strinput.spiGetStackInt(st++);
        now_mem_info = GetMemMapTable(dq_fieldmap.GetFieldCord(mapname), fldmap_world_map_id);
        ana_proginfo_num = 0;
        if (!now_mem_info) { return 0; }
        now_mem_info.m_pProgInfo_Num = (short)inf_num;
        now_mem_info.m_pProgInfo_sv_elem_id = (short)svvoreid;
        now_mem_info.m_pProgInfo = mg_memory.NEW_TABLE<FLDMEM_PRG_INFO>(null, inf_num);
        return 1;
    }

    static int _FMEMMAP_ADD_PROGINFO(SPI_STACK st, int n)
    {
        // Like the SUB_IF handler, a PRG entry after an unknown PRG_NUM block is skipped.
        if (!now_mem_info) { return 0; }
        // Each record stores a save check value and a pack name in the next progress slot.
        FLDMEM_PRG_INFO npcpprg = now_mem_info.m_pProgInfo[ana_proginfo_num];
        int retReg;
        retReg = strinput.spiGetStackInt(st++);
        npcpprg.sv_chk_vol = (short)retReg;
        string prg_file;
        prg_file = strinput.spiGetStackString(st++);
        npcpprg.packname = prg_file;
        ana_proginfo_num++;

        return 1;
    }

    /* ----------------------------- */
    /*!
     @brief		メモリマップのテーブルを返す
     @param		id テーブルのid
     */
    /* ----------------------------- */
    public static FLDMEM_MAPTABLE GetMemMapTableID(int id)
    {
        if (id < 0 || (fldmap_table_num <= id))
        {
            return null;
        }

        return fldmap_table[id];
    }

    /// <summary>
    /// Returns the first entry whose field_cord matches, scanning up to the null-name terminator.
    /// Areas at or below INVALID return null. Areas above INVALID and at or below NONE match any
    /// area. Any higher area must match the entry's area_type.
    /// </summary>
    public static FLDMEM_MAPTABLE GetMemMapTable(int cord, FIELD_AREA area_id = 0)
    {
        if (fldmap_table == null) { return null; }

        if (area_id <= FIELD_AREA.INVALID) return null;

        if (area_id <= FIELD_AREA.NONE)
        {
            //エリアはif(area_id==0){検索に使用しない。
            int id = 0;
            for (; ; )
            {
                FLDMEM_MAPTABLE memp = fldmap_table[id];
                if (memp.block_name == null)
                {   //テーブル終了
                    break;
                }
                if (memp.field_cord == cord)
                {
                    return memp;
                }
                id++;
            }
        }
        else
        {
            int id = 0;
            for (; ; id++)
            {
                FLDMEM_MAPTABLE memp = fldmap_table[id];
                if (memp.block_name == null)
                {   //テーブル終了
                    break;
                }
                //エリアが異なる場合も無視する
                if (memp.area_type != area_id) continue;
                if (memp.field_cord == cord)
                {
                    return memp;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Compares the first and third characters before the full string as a quick filter. Both names
    /// therefore need at least three characters.
    /// </summary>
    public static FLDMEM_MAPTABLE GetMemMapTableID(string bk_name)
    {
        if (bk_name == null || fldmap_table == null)
        {
            return null;
        }

        for (int id = 0; id < fldmap_table_num; id++)
        {
            FLDMEM_MAPTABLE memp = fldmap_table[id];
            if (memp.block_name[0] != bk_name[0])
            {
                continue;
            }
            if (memp.block_name[2] != bk_name[2])
            {
                continue;
            }
            if (memp.block_name == bk_name)
            {
                return memp;
            }
        }

        return null;
    }

    /* ----------------------------- */
    /*!
     @brief		マップからワールドマップ番号を調べる
     @param		map_cord フィールドマップコード
     @return	ワールドマップ番号
     */
    /* ----------------------------- */
    public static FIELD_AREA GetWorldFieldAreaNo(int map_cord)
    {
        FLDMEM_MAPTABLE memp = GetMemMapTable(map_cord);
        if (memp)
        {
            return memp.area_type;
        }

        return FIELD_AREA.INVALID;
    }

    /* ----------------------------- */
    /*!
     @brief		NPCがどこに配置されているかを知る
     @return	配置無し
     */
    /* ----------------------------- */
    public static int GetFieldNPCPlaceType(ref FIELD_NPC_PLACE_INFO info)
    {
        info.time_band = 0;

        for (short tb_l = 0; tb_l < fldmap_table_num; tb_l++)
        {
            FLDMEM_MAPTABLE tb_adr = fldmap_table[tb_l];
            if (0 < tb_adr.subinfo_num)
            {
                for (int sb_l = 0; sb_l < tb_adr.subinfo_num; sb_l++)
                {
                    FLDMEM_SUBINFO sb_adr = tb_adr.subinfo[sb_l];
                    for (int num_l = 0; num_l < sb_adr.npc_num; num_l++)
                    {
                        if (sb_adr.pNpcInfo[num_l].unique_id == info.unique_id)
                        {
                            int time_band = 1 << (sb_adr.time & 31);
                            info.time_band |= time_band;
                            // Stops only the NPC loop, so the remaining sub-infos and entries are
                            // still checked.
                            break;
                        }
                    }
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Returns false until sub-info has been loaded. After that it returns true as soon as any
    /// entry gives different sub-info objects for arguments 0 and 1, compared by reference.
    /// </summary>
    public static bool CheckNPCReplace()
    {
        if (!IsFieldNPCInfo())
        {
            return false;
        }

        for (int i = 0; i < fldmap_table_num; i++)
        {
            FLDMEM_MAPTABLE mp = fldmap_table[i];
            FLDMEM_SUBINFO info0 = mp.GetFldNowSubInfo(0);
            FLDMEM_SUBINFO info1 = mp.GetFldNowSubInfo(1);
            if (!object.ReferenceEquals(info0, info1))
            {   //替わってる
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 配置したNPCのマップ番号を知る
    /// </summary>
    /// <param name="unique_id"></param>
    /// <returns></returns>
    public static int GetPlacedNPCMapID(int unique_id)
    {
        for (int i = 0; i < BuildFieldBlockNum(); ++i)
        {
            FLD_BLOCK_DATA fblk = SearchFieldBlockInfoIndex(i);
            if (!fblk) continue;

            if (!fblk.fld_block_info) continue;

            FLDMEM_SUBINFO now_info = fblk.fld_block_info.GetFldNowSubInfo(0);
            if (!now_info) continue;

            for (int j = 0; j < now_info.npc_num; ++j)
            {
                if (now_info.pNpcInfo[j].unique_id == unique_id)
                {
                    return fblk.GetMapID();
                }
            }
        }

        return -1;
    }

    /* ------------------------------------------------- */
    /*!
     @brief		物配置。時間帯同期。
     @param		scene	フィールドイベントのscene
     @param		type	0：降りる時同期配置	1：上がる時同期配置
     */
    /* ------------------------------------------------- */
    public static void StepFieldBlockInfo(dqCScene scene, int type)
    {
        if (!scene) return;
        int i, num;

        num = BuildFieldBlockNum();

        switch (type)
        {
            case 0:
                for (i = 0; i < num; ++i)
                {
                    FLD_BLOCK_DATA fldblk = fld_block_data[i];
                    if (0 <= fldblk.GetMapID())
                    {
                        fldblk.Check(scene, false);
                    }
                }
                break;
            case 1:
                for (i = 0; i < num; ++i)
                {
                    FLD_BLOCK_DATA fldblk = fld_block_data[i];
                    if (0 <= fldblk.GetMapID())
                    {
                        fldblk.Sekaijyu(scene);
                        fldblk.Check(scene, true);
                    }
                }
                break;
            default:
                Debug.AssertMsg(false, "StepFieldBlockInfo: type error.");
                break;
        }
    }

    /// <summary>
    /// Allocates the 12 search entries only when a stack is given. Each entry starts as NONE with
    /// all 16 order slots at 0.
    /// </summary>
    public static void InitFldSearchInfo(mgCStack stack)
    {
        field_load_check_info_num = 0;
        field_load_check_info = null;

        if (stack != null)
        {
            field_load_check_info = mg_memory.NEW_TABLE<FLD_LOAD_CHECK_STR>(null, FLD_LOAD_CHECK_STR_NUM);

            for (int i = 0; i < FLD_LOAD_CHECK_STR_NUM; ++i)
            {
                FLD_LOAD_CHECK_STR fss = field_load_check_info[i];
                fss.search_type = FLD_SEARCH.FLD_SEARCH_NONE;
                for (int j = 0; j < SCENARIO_PTS_FLG_RIBULARCH; ++j)
                {
                    fss.order_table[j] = 0;
                }
            }
        };
    }
    /// <summary>
    /// Needs the table allocated by InitFldSearchInfo. Order tables are not cleared here, so slots
    /// a new record leaves out keep their earlier codes.
    /// </summary>
    public static void LoadFldSearchInfo(BytePtr read_buffer, int size)
    {
        field_load_check_info_num = 0;

        for (int i = 0; i < FLD_LOAD_CHECK_STR_NUM; ++i)
        {
            FLD_LOAD_CHECK_STR fss = field_load_check_info[i];
            fss.search_type = FLD_SEARCH.FLD_SEARCH_NONE;
        }

        CScriptInterpreter _cSi = new CScriptInterpreter();
        _cSi.SetTag(spi_tag_LoadFldSearchInfo);
        _cSi.SetScript(read_buffer, size);
        _cSi.Run();
    }
    static int _FLD_SEARCH_INFO(SPI_STACK st, int n)
    {
        // Writes the next entry in file order. SearchFieldSpConditionInfo then checks entries in
        // that same order.
        FLD_LOAD_CHECK_STR store = field_load_check_info[field_load_check_info_num];

        {
            FLD_SEARCH search_type = FLD_SEARCH.FLD_SEARCH_CIRCLE;

            // This value is read only so that the stack moves past it.
            int check_type = strinput.spiGetStackInt(st++);

            store.search_type = search_type;

            store.pos = strinput.spiGetStackVector(st); st += 3;
            store.xz_dist = strinput.spiGetStackFloat(st++);
            store.y_dist_check = strinput.spiGetStackInt(st++);

            // The first six values are the type, three for the position, the XZ radius and the
            // height mode, so a record with n equal to 9 carries 3 block names. A null name leaves
            // that slot as it was.
            int inf_num = n - 6;
            for (int i = 0; (i < inf_num) && (i < SCENARIO_PTS_FLG_RIBULARCH); ++i)
            {
                string cpPre;
                cpPre = strinput.spiGetStackString(st++);
                if (cpPre == null)
                {
                    continue;
                }

                store.order_table[i] = dq_fieldmap.GetFieldCord(cpPre);
            }
        }
        field_load_check_info_num++;
        return 1;
    }

    static int _FLD_SEARCH_INFO2(SPI_STACK st, int n)
    {
        FLD_LOAD_CHECK_STR store = field_load_check_info[field_load_check_info_num];

        {
            // Six values for the minimum and maximum corners come before the block names, which
            // gives the same n minus 6.
            Vector3 pos_min = strinput.spiGetStackVector(st); st += 3;
            Vector3 pos_max = strinput.spiGetStackVector(st); st += 3;

            store.search_type = FLD_SEARCH.FLD_SEARCH_RECT;
            store.pos = pos_min;
            store.pos_rect = pos_max;

            int inf_num = n - 6;
            for (int i = 0; (i < inf_num) && (i < SCENARIO_PTS_FLG_RIBULARCH); ++i)
            {
                string cpPre;
                cpPre = strinput.spiGetStackString(st++);
                if (cpPre == null)
                {
                    continue;
                }

                store.order_table[i] = dq_fieldmap.GetFieldCord(cpPre);
            }
        }
        field_load_check_info_num++;
        return 1;
    }

    /// <summary>
    /// Copies the first matching area's 16 block codes into block_cord, which must have room for
    /// 16. It returns false and leaves block_cord unchanged when no area matches.
    /// </summary>
    public static bool SearchFieldSpCondition(Vector3 src_pos, int[] block_cord)
    {
        FLD_LOAD_CHECK_STR fss = SearchFieldSpConditionInfo(src_pos);
        if (fss)
        {
            for (int i = 0; i < SCENARIO_PTS_FLG_RIBULARCH; ++i)
            {
                block_cord[i] = fss.order_table[i];
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the first area that contains the position, or null. The scan stops at the first NONE
    /// entry.
    /// </summary>
    static FLD_LOAD_CHECK_STR SearchFieldSpConditionInfo(Vector3 src_pos)
    {
        if (field_load_check_info == null) return null;

        for (int i = 0; i < field_load_check_info_num; ++i)
        {
            FLD_LOAD_CHECK_STR fss = field_load_check_info[i];
            if (fss.search_type < FLD_SEARCH.FLD_SEARCH_CIRCLE)
            {
                break;
            }

            if (fss.search_type == FLD_SEARCH.FLD_SEARCH_CIRCLE)
            {

                // With mode 1, a position below the area's height is skipped; for example, an area
                // at y 100 skips a player at y 90. Mode 2 skips a position above the area's
                // height.
                if (fss.y_dist_check == 1)
                {   //データ位置より自機が上なら
                    if (src_pos.y < fss.pos.y)
                    {
                        continue;
                    }
                }
                else if (fss.y_dist_check == 2)
                {//自機位置よりデータが上なら
                    if (fss.pos.y < src_pos.y)
                    {
                        continue;
                    }
                }

                // The radius test uses only X and Z, and a distance equal to the radius still
                // counts as inside.
                if (fss.xz_dist < mg_calc.mgDistVectorXZ(fss.pos, src_pos))
                {
                    continue;
                }
            }

            if (fss.search_type == FLD_SEARCH.FLD_SEARCH_RECT)
            {
                // pos_rect is passed as the maximum corner and pos as the minimum corner.
                if (!mg_calc.mgClipBoxVertex(src_pos, fss.pos_rect, fss.pos))
                {
                    continue;
                }
            }

            return fss;
        }

        return null;
    }


    public static void InitMapPartsFlgCtrl()
    {
        map_parts_ctrl_info = fix_parts_ctrl_info;
    }

    static void LoadMapPartsFlgCtrl(object read_adr, mgCStack stack)
    {

    }

    /// <summary>
    /// Reads each entry's map flag from the save data. On parts follow the flag and off parts
    /// follow its opposite; for example, with flag 0 set, "p01_gate_b-1" is shown and "p01_gate-1"
    /// is hidden.
    /// </summary>
    public static void CheckMapPartsFlgCtrl(CMap map)
    {
        if (map_parts_ctrl_info == null || map == null)
        { return; }

        for (int i = 0; i < map_parts_ctrl_info_num; ++i)
        {
            field_sub.MAP_PARTS_CTRL_INFO col_cig = map_parts_ctrl_info[i];
            bool flag = false;

            if (dq_main.SaveData.GetMapFlagOnOff((int)col_cig.map_flag_no))
                flag = true;

            MapObjectShowControl(map, col_cig.on_parts, col_cig.on_pieces, flag);
            MapObjectShowControl(map, col_cig.off_parts, col_cig.off_pieces, !flag);
        };
    }

    /// <summary>
    /// Applies the flag control to scene maps start_id through end_id minus 1. Null maps are
    /// skipped by the overload above.
    /// </summary>
    public static void CheckMapPartsFlgCtrl(dqCScene scene, int end_id, int start_id = 0)
    {
        for (int n = start_id; n < end_id; ++n)
        {
            CMap map = scene.GetMap(n);
            CheckMapPartsFlgCtrl(map);
        }
    }

    /// <summary>
    /// Finds parts by name on the map and enables or disables them. Pieces are searched for by name
    /// in every placed part. A null list skips that step.
    /// </summary>
    private static void MapObjectShowControl(CMap map, string[] ctrl_parts, string[] ctrl_piece, bool flag)
    {
        int num;
        CMapParts[] pp = map.GetPlacePartsTable(out num);
        if (ctrl_parts != null)
        {
            for (int i = 0; ctrl_parts[i] != null; ++i)
            {
                if (ctrl_parts[i] == null) break;
                CMapParts mp = map.GetPlaceParts(ctrl_parts[i]);
                if (!mp) { continue; }
                if (mp.GetName() == null) { continue; }

                mp.SetEnable(flag);
            }
        }

        if (ctrl_piece != null)
        {
            for (int j = 0; j < num; ++j)
            {
                CMapParts mp = pp[j];
                if (!mp) { continue; }

                for (int i = 0; ctrl_piece[i] != null; ++i)
                {
                    CMapPiece mpe = mp.SearchPiece(ctrl_piece[i]);
                    if (!mpe) { continue; }

                    mpe.SetEnable(flag);
                }
            }
        }
    }



    /* ----------------------------- */
    /*!
     @brief		バックグラウンドマップを直接描画する
     */
    /* ----------------------------- */
    static void DrawFieldBackGroundMap(dqCScene scene, Vector3 pos)
    {
        CMap map = FldLightMap[0].pMap;
        if (map)
        {
            mgLightInfo pli_bg = null;
            if (FldLightMap[0].pMap != null)
            {
                CMapLightingInfo info = new CMapLightingInfo();
                FldLightMap[0].pMap.GetLightInfo(ref info);
                // Passing null as the second source makes the blend copy the map's lighting as it
                // is.
                pli_bg = UpdateLightingBlend(info, null, 1.0f);
            }

            map.Draw();

            if (pli_bg != null)
            {
                mgCDrawManager dm = mglib.mgGetDrawManager();
                dm.PopLightInfo(pli_bg);
            }
        }
    }

    /// <summary>
    /// Does nothing unless the background field is loaded. pos is the control character's position
    /// with its height halved, or zero when there is no character.
    /// </summary>
    public static void DrawFieldBackGroundMap(dqCScene scene)
    {
        if (!dq_fieldmap.IsFieldLoadBG()) return;
        if (!scene) return;

        Vector3 pos = Vector3.zero;
        CCharacter2 chr = scene.GetControlChara();
        if (chr)
        {
            pos = chr.GetPosition();
            pos.y *= 0.5f;
        }

        DrawFieldBackGroundMap(scene, pos);
    }

    /* ----------------------------- */
    /*船配置やめた*/
    /* ----------------------------- */
    public static void InitMapPlaceShip()
    {
        if (map_ship_chara != null)
        {
            map_ship_chara.DeleteChara();
            map_ship_chara = null;
        }

        dmy_map_ship_frame = null;
    }
    /// <summary>
    /// The "pl" texture name prefix is set only while the ship file loads and is cleared
    /// afterwards. The dummy frame starts at the origin with no rotation and unit scale.
    /// </summary>
    public static void BuildMapPlaceShip(FileBytePtr loadadr, mgCStack stack, int texb)
    {
        LoadChrInfo _lci = new LoadChrInfo();
        _lci.info = mloop._chara_build_cfgname;
        _lci.pack = loadadr;
        _lci.model_stack = stack;
        _lci.motion_stack = stack;
        _lci.ol_flag = true;

        mgCTextureManager tm = mglib.mgGetTextureManager();
        tm.TextureNameCat("pl");

        map_ship_chara = new CCharacter();
        map_ship_chara.InitChara(true);
        map_ship_chara.LoadChrFile(_lci);

        tm.TextureNameCat(null);

        dmy_map_ship_frame = new CColFrame();
        dmy_map_ship_frame.InitFrame();
        dmy_map_ship_frame.SetPosition(0, 0, 0);
        dmy_map_ship_frame.SetRotation(0, 0, 0);
        dmy_map_ship_frame.SetScale(1, 1, 1);

        map_ship_chara.SetScnType(SCN_TYPE.MAP_PLACE_SHIP);
    }
    public static void DrawMapPlaceShip()
    {
        if (map_ship_chara != null)
        {
            map_ship_chara.Step(1.0f);
            map_ship_chara.DrawStep(1.0f);
            map_ship_chara.DrawDirect();
        }
    }
    public static void ClearMapPlaceShip()
    {
        InitMapPlaceShip();
    }

    public static CCharacter GetMapPlaceShip()
    {
        return map_ship_chara;
    }

    /// <summary>
    /// Places the ship so that its "hone" bone lies on a 1000-unit slope toward the function point.
    /// len is the horizontal length of that slope: with a height difference of 0, len is 1000, the
    /// ship goes 1280 units along the point's yaw and the tilt is only the fixed correction. A
    /// height difference above 1000 makes Mathf.Sqrt return NaN.
    /// </summary>
    public static void attach_function_with_ship(CCharacter ship_chara, CFuncPoint ship_relate_func)
    {
        if (ship_chara == null || ship_relate_func == null) { return; }

        Vector3 fc_pos;
        mg_calc.mgZeroVector(out fc_pos);

        Vector3 fc_rot;
        mg_calc.mgZeroVector(out fc_rot);
        float len_boat_leap = 0;

        //ハリボテを置く
        float ship_leap = 0;
        mgCFrame myFrame = ship_chara.GetFrame();
        Debug.Assert(myFrame != null);

        //骨組みを探します
        mgCFrame rootFrame = null;
        rootFrame = myFrame.SearchFrame("hone");
        Debug.Assert(rootFrame != null);

        Debug.Assert(rootFrame.unityNode != null);

        Vector3 pos0 = Conversion.ToDQ8Pos( rootFrame.unityNode.position);

        if (ship_relate_func != null)
        {
            fc_pos = ship_relate_func.GetWorldPosition0();
            fc_rot = ship_relate_func.GetRotation();

            fc_rot.y = mg_calc.mgAngleLimit(fc_rot.y);
        }

        float high = fc_pos.y - pos0.y;
        float len = Mathf.Sqrt(1000.0f * 1000.0f - high * high);
        len_boat_leap = (float)len + 280.0f;

        ship_leap = Mathf.Atan2(high, len);

        // いかだ補正
        float ship_ika_leap = 0.041364476f;
        ship_leap += -ship_ika_leap; //傾き補正

        // Applies the tilt around Z to the bone frame only, after subtracting the fixed
        // correction.
        rootFrame.SetRotation(0f, 0f, ship_leap);

        mgCFrame ship_func_frame = rootFrame;

        Matrix4x4 ship_func_mat;
        rootFrame.GetLocalMatrix(out ship_func_mat);

        Vector3 wp = dq_ctrl.GetRotVector(fc_rot.y, len_boat_leap);

        Vector3 pos1 = fc_pos + wp;
        // The ship's height is set to 0. Its yaw is the point's yaw plus a quarter turn.
        pos1.y = 0;
        ship_chara.SetPosition(pos1);
        ship_chara.SetRotation(0f, mg_calc.mgAngleLimit(fc_rot.y + 1.5707964f), 0f);


        /* ---------------------- */
        /* ダミーフレームの作成	*/
        /* ---------------------- */
        if (ship_func_frame != null && dmy_map_ship_frame != null)
        {
            // Stores the bone's world position and the ship's rotation in the dummy frame for
            // GetTarapPos and GetShipRunEvent.
            Vector3 wpos;
            Vector3 rot = ship_chara.GetRotation();

            ship_func_frame.GetWorldPosition0_Old(out wpos);
            dmy_map_ship_frame.SetPosition(wpos);
            dmy_map_ship_frame.SetRotation(rot);
        }
    }
    public static void GetTarapPos(out Vector3 pos_tarap)
    {
        pos_tarap = Vector3.zero;
        if (dmy_map_ship_frame != null)
        {
            pos_tarap = dmy_map_ship_frame.GetPosition();
        }
    }

    /// <summary>
    /// Returns 0 when there is no ship. Otherwise it searches the map and each placed part for ship
    /// points, starting from a distance limit of 200, and returns 1 when the nearest point found is
    /// under 100.
    /// </summary>
    public static int CheckShipEvent_2(dqCScene scene, ref CFuncPoint fc, out string map_name)
    {
        map_name = null;
        if (GetMapPlaceShip() == null) return 0;

        Vector3 ch_pos;
        mapbg_ext.get_easy_ctrlchara_position(scene, out ch_pos);

        float dist = 200f;

        CMap mp = scene.GetMainMap();
        // On the world field the lighting map is searched instead of the main map.
        if (dq_mapinfo.IsCheckWorldField(dq_mapjump.GetNowMapNo()))
        {
            mp = scene.GetLightingMap();
        }
        if (mp)
        {
            CMap map = mp;
            check_shipfunction(ref fc, ref dist, ch_pos, map.FuncPointMngr, null, 0);
            int parts_num;
            CMapParts[] _parts_tbl = map.GetPlacePartsTable(out parts_num);
            for (int p_l = 0; p_l < parts_num; p_l++)
            {
                check_shipfunction(ref fc, ref dist, ch_pos, _parts_tbl[p_l].FuncPointMngr, map, 0);
            }

            if (dist < 100)
            {
                if (map_name != null)
                {
                    if (!dq_fieldmap.IsFieldLoadBG())
                        map_name = dq_mapinfo.GetMapName(dq_mapjump.GetNowMapNo());
                }
                return 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// Starts at the dummy frame position moved 40 units opposite to the ship's yaw, then moves 70
    /// percent of the way to the point's world position. For example, a start of (0,0,0) and a
    /// point at (100,0,0) give (70,0,0). When pRef is given, the point is read relative to it and
    /// then detached.
    /// </summary>
    public static void GetShipRunEvent(CFuncPoint fc, out Vector3 pos, CObjectFrameBase pRef, float between = 0.7f)
    {
        if (fc == null)
        {
            pos = Vector3.zero;
            return;
        }

        Vector3 ship_pos = Vector3.zero;
        if (dmy_map_ship_frame != null)
        {
            ship_pos = dmy_map_ship_frame.GetPosition();
            Vector3 ship_rot = dmy_map_ship_frame.GetRotation();

            Vector3 rot = dq_ctrl.GetRotVector(ship_rot.y + 3.1415927f, 40);
            mg_calc.mgVu0AddVector(out ship_pos, ship_pos, rot);
        }

        Vector3 fc_pos;
        if (pRef != null)
        {
            fc.SetReference(pRef);
            fc_pos = fc.GetWorldPosition0();
            fc.DeleteReference();
        }
        else
        {
            fc_pos = fc.GetWorldPosition0();
        }
        pos = Vector3.Lerp(ship_pos, fc_pos, 0.7f);
    }

    public static void init_world_shipfunc_data()
    {
        pShipFuncList = null;
    }

    /// <summary>
    /// Adds every POS point not already in the list, except names starting with "ani_". For a name
    /// seen more than once, the first one kept is the one used. Each point is detached, moved by
    /// add_pos, converted from field to world coordinates and appended.
    /// </summary>
    static void build_world_shipfunc(CFuncPointMngr pFpMan, Vector3 add_pos, int bg_mode)
    {
        CFuncPoint fp_wk = null;

        pFpMan.GetStart(FP_TYPE.POS);
        while (true)
        {
            fp_wk = pFpMan.Get();
            if (!fp_wk) { break; }

            if (search_ship_function(fp_wk.name)) { continue; }
            if (fp_wk.name[0] == 'a' && fp_wk.name[1] == 'n' && fp_wk.name[2] == 'i' && fp_wk.name[3] == '_') { continue; }

            CList<CFuncPoint> list_wk = new CList<CFuncPoint>();
            if (!list_wk) break;

            list_wk.Initialize();
            list_wk.SetData(fp_wk);

            CFuncPoint func_wk = list_wk.pGetData();
            func_wk.DeleteReference();

            func_wk.name = fp_wk.name;


            Vector3 pos = fp_wk.GetPosition() + add_pos;
            Vector3 rot = fp_wk.GetRotation();
            dq_fieldmap.convert_pos_field2world(pos, ref pos);
            func_wk.SetPosition(pos);
            func_wk.SetRotation(rot);

            // The first node becomes the head with no next node. Later nodes are added at the end.
            if (!pShipFuncList)
            {
                pShipFuncList = list_wk;
                pShipFuncList.SetNext(null);
            }
            else
            {
                pShipFuncList.AddLast(list_wk);
            }
        }
        pFpMan.GetEnd();

        return;
    }

    /// <summary>
    /// Does nothing without a buffer and work memory, or when bg_mode is 0. Otherwise it rebuilds
    /// pShipFuncList from the sea or bird map moved by (-2000, 0, -2000), and then from the parts
    /// of each world area's stay-light map.
    /// </summary>
    public static void load_world_shipfunc_data(CMap seaMap, FileBytePtr read_buff, mgCMemory work_mem, MAPBG bg_mode)
    {
        if (!read_buff || !work_mem) return;


        if (bg_mode == 0) { return; }

        //func_pointの記憶クリア
        init_world_shipfunc_data();

        Vector3 trans;

        WORLD_AREA_INFO _wai = null;
        if (bg_mode == MAPBG.MAPBG_SEA)
        {
            _wai = field_info.GetWorldAreaDataInfo(FIELD_AREA.SHIP);
        }
        if (bg_mode == MAPBG.MAPBG_BIRD)
        {
            _wai = field_info.GetWorldAreaDataInfo(FIELD_AREA.BIRD);
        }

        if (_wai)
        {

            trans.x = -2000f;
            trans.z = -2000f;
            trans.y = 0;
            build_world_shipfunc(seaMap.FuncPointMngr, trans, (int)bg_mode);
            int parts_num;
            CMapParts[] mp_tbl = seaMap.GetPlacePartsTable(out parts_num);
            for (int l = 0; l < parts_num; ++l)
            {
                build_world_shipfunc(mp_tbl[l].FuncPointMngr, trans, (int)bg_mode);
            }
        };


        //ライティングデータのパックファイル
        if (@file.LoadFile2(FIELD_LGTPACK_PATH, ref read_buff))
        {
        };

        int area_num;
        WORLD_AREA_INFO[] wa_inf = field_info.GetWorldAreaDataInfoNum(out area_num);
        for (int i = 0; i < area_num; ++i)
        {
            WORLD_AREA_INFO _wainf = wa_inf[i];
            string lgt_fl = _wainf.stay_light_file;
            int _size;
            // Areas whose stay-light file is not in the pack are skipped.
            BytePtr read_buffer = (BytePtr)@file.GetPackFile(read_buff, lgt_fl, out _size);
            if (read_buffer)
            {
                CMap mp = new CMap();
                mp.Initialize();
                mp.LoadMapFile(read_buffer, _size);

                mp.PlacePartsEnd();

                // Each light map is placed at its center area's block position, and that same
                // offset is applied to its function points.
                dq_fieldmap.GetFieldMapBlockPositionCord(dq_fieldmap.GetFieldCord(_wainf.center_area), out trans);
                mp.SetPosition(trans);
                mp.EnableMapPose();

                int parts_num;
                CMapParts[] mp_tbl = mp.GetPlacePartsTable(out parts_num);
                for (int j = 0; j < parts_num; j++)
                {
                    build_world_shipfunc(mp_tbl[j].FuncPointMngr, trans, (int)bg_mode);
                }
            }
        }
    }

    /* ------------------------------------------------- */
    /*!
     @brief		指定座標に一番近いwarpファンクションを取得する
     
     @param		pos				[in]	基点座標
     @param		ship_relate_func[out]	ワープポイントファンクション
     @param		arg_dist		[in]	最大値
     @param		search_type     [in]	検索対象の種別

     @retval	true:取得に成功したら		false:取得に失敗したら
     */
    /* ------------------------------------------------- */
    public static bool search_ship_function(Vector3 pos, out CFuncPoint ship_relate_func, float arg_dist, SEA_FC search_type)
    {
        //一番近くのものを選びます
        float dist = arg_dist * arg_dist;
        float bird_dist = arg_dist;
        if (search_type == SEA_FC.SEA_FC_BIRD)
        {
            bird_dist = 2000f;            //ワールドマップ用に検索を広げる
        }

        CScenario _scn = dq_main.SaveData.Scenario;

        CList<CFuncPoint> ship_func_list = pShipFuncList;

        ship_relate_func = null;

        //探して 設定します
        while (ship_func_list)
        {
            Vector3 vCbPos, scale;
            CFuncPoint temp = ship_func_list.pGetData();
            if (temp.name != null)
            {
                switch (search_type)
                {
                    case SEA_FC.SEA_FC_BIRD:            //空上プレイヤー
                        if (Conversion.strncmp(temp.name, "bird_", 5) != 0) break;
                        // This bird point is skipped once scenario progress is 17 or higher.
                        if (temp.name == "bird_map_s43" && 17 <= _scn.GetProgress()) { break; }

                        vCbPos = temp.GetPosition();
                        scale = temp.GetScale();
                        float d = mg_calc.mgDistVectorXZ2(pos, vCbPos);

                        float pbird_dist = bird_dist * scale.x;
                        if (pbird_dist * pbird_dist < d) { break; }
                        else if (dist <= d) { break; }

                        dist = d;
                        ship_relate_func = temp;

                        break;
                    case SEA_FC.SEA_FC_SHIP:
                        if (Conversion.strncmp(temp.name, "ship_land", 9) == 0)
                        {
                            vCbPos = temp.GetPosition();

                            float d2 = mg_calc.mgDistVectorXZ2(pos, vCbPos);
                            if (d2 < dist)
                            {
                                dist = d2;
                                ship_relate_func = temp;
                            }
                        }
                        break;
                    case SEA_FC.SEA_FC_ALL:
                    default:
                        vCbPos = temp.GetPosition();

                        float d3 = mg_calc.mgDistVectorXZ2(pos, vCbPos);
                        if (d3 < dist)
                        {
                            dist = d3;
                            ship_relate_func = temp;

                        }
                        break;

                }
            }
            ship_func_list = ship_func_list.GetNext();
        }

        return ship_relate_func;
        
    }

    /// <summary>
    /// Returns the first list node with the exact name, or null.
    /// </summary>
    public static CFuncPoint search_ship_function(string name)
    {
        CList<CFuncPoint> ship_func_list = pShipFuncList;

        //探して 設定します
        while (ship_func_list)
        {
            CFuncPoint temp = ship_func_list.pGetData();
            if (temp.name == name)
            {
                return temp;
            }
            ship_func_list = ship_func_list.GetNext();
        }

        return null;
    }

    /// <summary>
    /// Same name search, but returns the point's position through pos, which is zero when no point
    /// is found.
    /// </summary>
    public static bool search_ship_function(string name, out Vector3 pos)
    {
        CList<CFuncPoint> ship_func_list = pShipFuncList;

        //探して 設定します
        while (ship_func_list)
        {
            CFuncPoint temp = ship_func_list.pGetData();
            if (temp.name == name)
            {
                pos = temp.GetPosition();
                return true;
            }
            ship_func_list = ship_func_list.GetNext();
        }
        pos = Vector3.zero;
        return false;
    }

    /// <summary>
    /// Updates getpFp and chk_dist with the nearest matching point, and the return value is 0 in
    /// every case. Type 0 accepts "ship_land" and "ship_map" points whose approach spot is within
    /// 160 of the character and whose spot 1000 units ahead along the point's yaw is within 800 of
    /// the ship. Type 1 accepts "bird_land" points in parent-relative world position.
    /// </summary>
    public static int check_shipfunction(ref CFuncPoint getpFp, ref float chk_dist, Vector3 chara_pos, CFuncPointMngr pFMan, CObjectFrameBase pParent, int type)
    {
        int ret = 0;

        Vector3 ship_pos = Vector3.zero;

        CCharacter ship_chara = GetMapPlaceShip();
        if (ship_chara)
        {
            ship_pos = ship_chara.GetPosition();
        }

        pFMan.GetStart(FP_TYPE.POS);
        for (; ; )
        {
            CFuncPoint pfc = pFMan.Get();
            if (!pfc)
            {
                break;
            }

            if (type == 0)
            {
                //船名称で始まる関数ポイントは見ます
                if ((Conversion.strncmp("ship_land", pfc.name, 9) == 0) || (Conversion.strncmp("ship_map", pfc.name, 8) == 0))
                {
                    Vector3 wp;
                    GetShipRunEvent(pfc, out wp, pParent);
                    float dist = mg_calc.mgDistVectorXZ(wp, chara_pos);
                    if (dist < 160f)
                    {
                        Vector3 rot = pfc.GetRotation();

                        Vector3 rot_vec = dq_ctrl.GetRotVector(rot.y, 1000);

                        mg_calc.mgVu0AddVector(out rot_vec, rot_vec, wp);


                        float b_dist = mg_calc.mgDistVectorXZ(ship_pos, rot_vec);

                        if ((dist < chk_dist) && (b_dist < 800f))
                        {	//一番近い
                            chk_dist = dist;
                            getpFp = pfc;
                        }
                    }
                }
            }

            if (type == 1)
            {
                if (Conversion.strncmp("bird_land", pfc.name, 9) == 0)
                {
                    Vector3 wp;
                    pfc.SetReference(pParent);
                    wp = pfc.GetWorldPosition0();
                    pfc.DeleteReference();

                    float dist = mg_calc.mgDistVectorXZ(wp, chara_pos);
                    if (dist < chk_dist)
                    {	//一番近い
                        chk_dist = dist;
                        getpFp = pfc;
                    }
                }
            }
        }
        pFMan.GetEnd();

        ret = 0;

        return ret;
    }


    /// <summary>
    /// Replaces read_buff with a new 262144-byte buffer, rebuilds the ship point list and clears
    /// the stored ship function name. If the save records a ship block, it moves the ship to that
    /// block's "ship_land" point; for example, block "f01" gives the name "ship_landf01".
    /// </summary>
    public static void CheckRulaPoint(dqCScene scene, BytePtr read_buff)
    {
        read_buff = new BytePtr(new byte[256 * 1024]);

        mgCMemory mem = scene.GetWorkMemory();
        //フィールド用世界マップ感知
        CMap seaMap = new CMap();
        seaMap.Initialize();
        seaMap.EnableMapPose();

        // Takes 16640 bytes (4160 × 4) from scene work memory for the stack. The same memory is
        // freed before the method returns.
        BytePtr read_buffer = mem.Malloc(4160 * 4);
        mgCStack store = new mgCStack();
        store.SetBuffer(read_buffer, 4160 * 4);
        load_world_shipfunc_data(seaMap, (FileBytePtr)read_buff, mem, MAPBG.MAPBG_NONE);
        //ルーラで使います
        dq_main_mapjump.ship_func_name = null;
        //船に乗っていた場合はここでフィールドステータスに配置します
        {
            CUserData uds = dq_main.SaveData.UserData;
            if (uds.ShipBlock != null)
            {
                string wf_blk = uds.ShipBlock;

                string ship_land = "ship_land" + wf_blk;
                CFuncPoint fp = search_ship_function(ship_land);
                if (fp)
                {
                    Vector3 v_fp_pos = fp.GetPosition();
                    // The stored ship position is in field coordinates. ShipBlock is cleared only
                    // when the point is found.
                    dq_fieldmap.convert_pos_world2field(ref v_fp_pos, v_fp_pos);
                    uds.ShipPosition = v_fp_pos;
                    uds.ShipBlock = null;

                    dq_main_mapjump.ship_func_name = fp.name;
                }
            }
        }
        mem.Free(read_buffer);
    }


    /// <summary>
    /// Only the gate flag can return true. It does so at progress 7 or higher, or at progress 6
    /// with chapter 6 at 6 or higher; progress 6 with chapter 5 gives false.
    /// </summary>
    public static bool CheckFieldFlag(int id)
    {
        if (id == field_sub.SCENARIO_PTS_FLG_A_GATE)
        {   // 通行手形イベント
            CScenario _scn = dq_main.SaveData.Scenario;
            int prg = _scn.GetProgress();
            int chap = _scn.GetChapter(6);

            if (7 <= prg
                || (prg == 6 && 6 <= chap))
            {
                return true;
            }
        }

        return false;
    }

    /* ------------------------------------------------- */
    /*!
     @brief		プレイヤーの位置か旧マップ番号から新しいマップ番号を手に入れる
     
     @param		pchara_pos		Player位置

     @retval	新しいマップ番号
     
      Letisia飛行船屋内：-723					f01_c09
      Letisia飛行船屋上：-922					f01_c10
      Letisia伝書施設：-921						f01_c11
      シルバートレント前：-1422				F01_d10
      バクラヤの家 内：-1421					f01_c12
      ビナコタ酒場：-1206						f01_m25
      愛と勇気の丘：-606						f01_e05
      パンパロカフェ：-1706					f01_g12
      ティズの家：-905						    f01_d11
      メダルダル屋敷の庭：-2011				f01_m29	
      カボチーク号 内部：-820					f01_q07
      ライ号　：-1923							f01_q02 klp
      船　：-10000								f01_q06 klp
      カボチーク号（デッキ）：-920				f02_q2s
      プサンの家 外：-1303						f02_b21s
      プサン家 戦士の間・遊戯の間：-1304		f02_b21ss
      さかもり（中央）：-1112					f02_a35s
      レッドキャップ住居　一階：-1017			f03_f22ss
      風の塔入口写真付近（アストルティア側）：f03_f13
      */
    /* ------------------------------------------------- */
    public static int ConvertMapCnt(int arg_map_id)
    {
        int new_map_code;
        int map_id = arg_map_id;

        if (dq_fieldmap.IsMapBGMode() == MAPBG.MAPBG_BIRD)
        {
            map_id = -10000;
        }

        if (map_id == -723)	    //Letisia飛行船屋内：-723
            new_map_code = 0;
        else if (map_id == -921)	//Letisia伝書施設：-921
            new_map_code = 1;
        else if (map_id == -922)	//Letisia飛行船屋上：-922
            new_map_code = 1;
        else if (map_id == -1422)	//シルバートレント前
            new_map_code = 18;
        else if (map_id == -1421)	//バクラヤの家 内
            new_map_code = 18;

        else if (map_id == -1206)	//ビナコタ酒場：-1206
            new_map_code = 3;
        else if (map_id == -606)	//愛と勇気の丘：-606
            new_map_code = 4;
        else if (map_id == -1706)	//パンパロカフェ：-1706
            new_map_code = 5;
        else if (map_id == -905)	//ティズの家：-905
            new_map_code = 6;
        else if (map_id == -2011)	//メダルダル屋敷の庭：-2011
            new_map_code = 7;
        else if (map_id == -820 || map_id == -920)	//カボチーク号 内部：-820／カボチーク号 デッキ
            new_map_code = 26;	//final新規
        else if (map_id == -1923 || map_id == -1924)	//ライ号
            new_map_code = 37;
        else if (map_id == -10000)	//カボチーク号（船に乗った瞬間）
            new_map_code = 8;
        else if (map_id == -1303 || map_id == -1304)	//プサンの家 外：-1303
            new_map_code = 33;			//プサン家 戦士の間・遊戯の間：-1304
        else if (map_id == -1112)	//さかもり
            new_map_code = 62;			//final新規
        else if (map_id == -1017)	//レッドキャップ住居　一階：-1017
            new_map_code = 31;			//final新規
        else if (map_id == -402)	//ロザリー街南側
            new_map_code = 124;			//final新規
        else if (map_id == -1009)	//風の塔入口写真付近（アストルティア側）
            new_map_code = 125;			//final新規
        else
            new_map_code = 0;

        return new_map_code;
    }

    /// <summary>
    /// Drops the treasure list, deletes the shared model and clears both version records.
    /// </summary>
    public static void FieldTreasureInit()
    {
        if (pFieldTreasureList != null)
        {
            pFieldTreasureList = null;
        }

        if (pFieldTreasureChara != null)
        {
            pFieldTreasureChara.DeleteChara();
            pFieldTreasureChara = null;
        }
        FieldTreVersion = null;

        FieldTresureVersion.Initialize();
    }

    /// <summary>
    /// Coroutine: Unity code must drive it, for example with StartCoroutine. It waits one yield per
    /// frame until the treasure asset bundle is loaded, loads the model file into the scene's read
    /// buffer and disposes the bundle accessor at the end.
    /// </summary>
    public static IEnumerator FieldTreasureBaseChara(dqCScene scene, mgCStack stack, int texb, mgCMemory work_mem)
    {
        pFieldTreasureChara = new CCharacter2();
        pFieldTreasureChara.InitChara(true);

        AssetAccessor chr = App.assetManager.LoadDataAsync("map/place/tr_box.unity3d");
        while(!chr.isLoaded)
        {
            yield return 0;
        }

        FileBytePtr data_adr = (FileBytePtr)scene.GetReadBufferEasy();

        @file.LoadFile2("map/place/tr_box.chr", ref data_adr);

        if (data_adr)
        {
            dq_mainchara.EasyLoadChrFile(pFieldTreasureChara, data_adr, stack);
            pFieldTreasureChara.SetPosition(0, 0, 0);
            pFieldTreasureChara.SetRotation(0, 0, 0);

            //ソフトシャドウ描画部分でデフォルトフェイスの作成をしたのでここで作成

            {
                // Takes 6400 bytes of work memory for a temporary copy of the model. The copy is
                // deleted and the memory freed before the block ends.
                BytePtr wkMem = work_mem.Malloc(6400);
                mgCStack TestStack = new mgCStack();
                TestStack.SetBuffer(wkMem, 6400);

                CCharacter2 testchara = new CCharacter2();
                testchara.Initialize(true);

                pFieldTreasureChara.Copy(testchara, TestStack);

                testchara.DeleteChara();
                work_mem.Free(wkMem);

            };
        }
        AssetAccessor.Dispose(ref chr);
    }

    /// <summary>
    /// Drops the old list, then reads the treasure script from the pack. If the pack does not have
    /// it, the loose file is read into a 51200-byte buffer. When neither source has the file, only
    /// a warning is logged and the list stays null.
    /// </summary>
    public static void FieldTreasureLoad(mgCStack stack, FileBytePtr read_buff)
    {
        pFieldTreasureList = null;

        int size;
        BytePtr data_buffer = (BytePtr)@file.GetPackFile(read_buff, (FIELD_TREASURE_FILENAME), out size);

        if (!data_buffer)
        {
            FileBytePtr pExtBin = new FileBytePtr(new byte[50 * 1024]);
            if (@file.LoadFile2(FIELD_TREASURE_FILE ,ref pExtBin, out size))
            {
                data_buffer = (BytePtr)pExtBin;
            }
        }

        if (data_buffer)
        {
            CScriptInterpreter _cSi = new CScriptInterpreter();
            _cSi.SetTag(spi_tag_FieldTresureLoad);
            _cSi.SetScript(data_buffer, size);
            _cSi.Run();
        }
        else
        {
            Debug.LogWarning(FIELD_TREASURE_FILE + " not Found!!!");
        }
    }

    /// <summary>
    /// The version and date strings are each optional. A null value keeps the value already stored.
    /// </summary>
    static int _REVISION_FTRE(SPI_STACK st, int n)
    {
        string ver_ptr = strinput.spiGetStackString(st++);
        string date_ptr = strinput.spiGetStackString(st++);

        if (ver_ptr != null)
        {
            FieldTresureVersion.m_Version = ver_ptr;
        }
        if (date_ptr != null)
        {
            FieldTresureVersion.m_CreatedDateTime = date_ptr;
        }

        return 1;
    }

    /// <summary>
    /// Record: management string, three position values, rotation. The height is forced to 0, and
    /// the area code comes from the X and Z position.
    /// </summary>
    static int _FLD_TRESURE(SPI_STACK st, int n)
    {
        {
            string cp_kanri = strinput.spiGetStackString(st++);
            Vector3 pos = strinput.spiGetStackVector(st); st += 3;
            float rot = strinput.spiGetStackFloat(st++);

            CList<FIELD_TREASUREBOX> new_list = null;
            if (!pFieldTreasureList)
            {
                pFieldTreasureList = mg_memory.NEW<CList<FIELD_TREASUREBOX>>(null);
                new_list = pFieldTreasureList;
            }
            else
            {
                new_list = mg_memory.NEW<CList<FIELD_TREASUREBOX>>(null);
                pFieldTreasureList.AddLast(new_list);
            }
            FIELD_TREASUREBOX new_tre = new_list.pGetData();

            new_tre.m_pos.x = pos.x;
            new_tre.m_pos.y = 0;
            new_tre.m_pos.z = pos.z;
            new_tre.m_rot = rot;
            new_tre.m_kanri_str = cp_kanri;

            dq_fieldmap.GetFieldMapBlockCord(new_tre.m_pos, out new_tre.area_cord);

        }
        return 1;
    }

    public static CList<FIELD_TREASUREBOX> GetFieldTreasureList()
    { return pFieldTreasureList; }

    /// <summary>
    /// Does nothing unless IsFieldTrasureEnable is true. It draws every built treasure character in
    /// blocks whose map is active in the scene.
    /// </summary>
    public static void FieldTreasureDraw(dqCScene scene)
    {
        if (!IsFieldTrasureEnable() || !scene) return;

        int num = BuildFieldBlockNum();
        for (int n = 0; n < num; ++n)
        {
            FLD_BLOCK_DATA fldblk = SearchFieldBlockInfoIndex(n);
            if (!fldblk) continue;

            if (!scene.IsActive(SCNID.MAP, fldblk.GetMapID())) continue;

            for (CList<FLD_BLOCK_DATA.BUILD_TREASURE_B> ftblk = fldblk.pGetTresureList(); ftblk; ftblk = ftblk.GetNext())
            {
                FLD_BLOCK_DATA.BUILD_TREASURE_B _tbb = ftblk.pGetData();
                _tbb.pChr.DrawStep(1.0f);
                _tbb.pChr.DrawDirect();
            }
        }
    }


    /// <summary>
    /// Returns the character of the first built treasure in an active block whose management string
    /// equals get_name, or null.
    /// </summary>
    public static CCharacter2 pFieldTreasureObj(dqCScene scene, string get_name)
    {
        int num = BuildFieldBlockNum();
        for (int n = 0; n < num; ++n)
        {
            FLD_BLOCK_DATA fldblk = SearchFieldBlockInfoIndex(n);
            if (!fldblk) continue;

            if (!scene.IsActive(SCNID.MAP, fldblk.GetMapID())) continue;

            for (CList<FLD_BLOCK_DATA.BUILD_TREASURE_B> ftblk = fldblk.pGetTresureList(); ftblk; ftblk = ftblk.GetNext())
            {
                FLD_BLOCK_DATA.BUILD_TREASURE_B _tbb = ftblk.pGetData();

                if (Conversion.strcmp(_tbb.kanri_str, get_name) == 0)
                {
                    return (_tbb.pChr);
                }
            }
        }

        return null;
    }

    public static bool IsFieldTrasureEnable()
    {
        if (!pFieldTreasureList || (pFieldTreasureChara == null)) return false;

        return true;
    }

    /* --- types --- */
    private class QUE_LOAD_FILE_INFO : CppClass
    {
        public string blockname;
        public int cord;
        public int state;

        public QUE_LOAD_FILE_INFO()
        {
        }

        /// <summary>
        /// Copies all three fields. AddLoadErrorBlockList uses this when it moves entries down.
        /// </summary>
        public void CopyFrom(field_sub.QUE_LOAD_FILE_INFO src)
        {
            blockname = src.blockname;
            cord = src.cord;
            state = src.state;
        }
    }

    private class FIELD_FIXOBJ_INFO : CppClass
    {
        public string model_name;
        public string block_name;
        public string light_name;
        public int draw_type;
        public float off_dist;

        public FIELD_FIXOBJ_INFO()
        {
        }

        /// <summary>
        /// Reads one 64-byte record: three 16-byte strings, an int32 draw type, a float distance
        /// and 8 skipped bytes. The shared pointer moves forward past the record.
        /// </summary>
        public void Load(ref BytePtr p)
        {
            model_name = p.GetString(16, false);
            block_name = p.GetString(16, false);
            light_name = p.GetString(16, false);
            draw_type = p.GetInt32();
            off_dist = p.GetFloat();
            p = p + 8;
        }
    }

    private struct FIELD_FIXOBJ_INFO_BIN
    {
        public int num;
        public field_sub.FIELD_FIXOBJ_INFO[] table;

        /// <summary>
        /// Reads an int32 count, skips 12 more bytes so the header is 16 bytes in total, then reads
        /// that many records in order.
        /// </summary>
        public static field_sub.FIELD_FIXOBJ_INFO_BIN LoadCreate(BytePtr p)
        {
            field_sub.FIELD_FIXOBJ_INFO_BIN bin = new field_sub.FIELD_FIXOBJ_INFO_BIN();
            bin.num = p.GetInt32();
            p += 12;
            bin.table = mg_memory.NEW_TABLE<field_sub.FIELD_FIXOBJ_INFO>(null, bin.num);
            for (int i = 0; i < bin.num; ++i)
            {
                bin.table[i].Load(ref p);
            }
            return bin;
        }
    }

    public class FLD_FIXOBJ_INFO : CppClass
    {
        public Vector3 pos;
        public sbyte world_id;
        public sbyte draw_type;
        public float modelAlpha;
        public CMap pLightMap;
        public float off_dist;

        public FLD_FIXOBJ_INFO()
        {
        }
    }

    /// <summary>
    /// For a circle, pos is the center. For a box, pos is the minimum corner and pos_rect the
    /// maximum. y_dist_check 1 or 2 limits by height, and order_table holds 16 block codes.
    /// </summary>
    private class FLD_LOAD_CHECK_STR : CppClass
    {
        public field_sub.FLD_SEARCH search_type;
        public float xz_dist;
        public Vector3 pos;
        public Vector3 pos_rect;
        public int y_dist_check;
        public int[] order_table = new int[16];

        public FLD_LOAD_CHECK_STR()
        {
        }
    }

    /// <summary>
    /// One flag-controlled visibility rule. Part lists are used when the flag is set (on) or clear
    /// (off), and piece lists work the same way for pieces.
    /// </summary>
    private struct MAP_PARTS_CTRL_INFO
    {
        public uint map_flag_no;
        public string[] on_parts;
        public string[] on_pieces;
        public string[] off_parts;
        public string[] off_pieces;

        public MAP_PARTS_CTRL_INFO(uint no, string[] onpa, string[] onpi, string[] ofpa, string[] ofpi)
        {
            map_flag_no = no;
            on_parts = onpa;
            on_pieces = onpi;
            off_parts = ofpa;
            off_pieces = ofpi;
        }
    }

    /// <summary>
    /// NONE is below CIRCLE, so the search stops at the first unused entry.
    /// </summary>
    private enum FLD_SEARCH : int
    {
        FLD_SEARCH_NONE = -1,
        FLD_SEARCH_CIRCLE = 0,
        FLD_SEARCH_RECT = 1,
    }

    private enum LOAD_FILE_ERRORINFO : int
    {
        LF_ERR_NONE = 0,
        LF_ERR_NOTLOAD = 1,
        LF_ERR_NOTMEMERROR = 2,
    }
}
