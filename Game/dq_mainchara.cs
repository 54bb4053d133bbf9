/// <summary>
/// Manages the four main party characters in a scene: it loads their base models from one pack,
/// dresses them, and hangs weapon, saya and shield models on frames of each body. Each body sits at
/// scene character slot cid (0 to 3) and its three equipment characters at slots 8+3*cid, +1 and
/// +2, so cid 1 uses 11, 12 and 13; weapon and shield textures go to texture blocks 84+3*cid and
/// 84+3*cid+2. Memory comes from per-character mgCStack buffers carved from a caller's stack by the
/// Alloc methods, which need StaticInit to have run first. Every load fills the shared
/// btl_cmn.sLoadInfo, and the IEnumerator loaders yield once per frame while file.ReadBGSync
/// reports a read in progress. EquipListMan records the item held in slot 0 (weapon), 1 (dress) and
/// 2 (shield) per character.
/// </summary>
public static class dq_mainchara
{
    public const int MAIN_CHARA_NUM = 4;
    public const int MAIN_CHARA_SCENE_USEDNUM = 20;
    public const int MAIN_CHARA_DRAW_NUM = 8;
    /// <summary>
    /// LoadMainChara loads kanoke.chr into scene character 7 and copies it into characters 190 and
    /// 191, creating and assigning those two when the scene lacks them.
    /// </summary>
    public const int MAIN_CHARA_COFFIN_SCENE_NO = 7;
    public const int MAIN_CHARA_COFFIN_SCENE_N1 = 190;
    public const int MAIN_CHARA_COFFIN_SCENE_N2 = 191;
    /// <summary>
    /// Per-character buffer size handed to Alloc for battle-in motion data, and also the size of
    /// every entry in LoadControlCharaPack1's extension table.
    /// </summary>
    public const int DQ_CHARA_BTLIN_BUFFER = 640;
    /// <summary>
    /// Weapon buffer sizes for characters 0 to 3 in that order, as used by AllocMainCharaStack for
    /// accessory slot 0.
    /// </summary>
    public const int DQ_CHARA_WEAPON_BUFF1 = 370;
    public const int DQ_CHARA_WEAPON_BUFF2 = 400;
    public const int DQ_CHARA_WEAPON_BUFF3 = 460;
    public const int DQ_CHARA_WEAPON_BUFF4 = 420;
    public const int DQ_CHARA_SHIELD_BUFF = 275;
    public const int DQ_INIT_WEPFRAME_DEPTH = 3;
    /// <summary>
    /// In these formats {0:D3} takes the file number from _convert_mainchara_IDtoData padded to
    /// three digits, and {1} takes a motion or pack variant number.
    /// </summary>
    public const string C00X_BTX_CHR = "c{0:D3}_bt{1}.chr";
    public const string C00X_EXTX_CHR = "c{0:D3}_ext{1}.chr";
    public const string C00X_EXMOT_PAC = "c{0:D3}_exmot{1}.pac";
    public const string E_MOTION_C00X_CHR = "e_motion_c{0:D3}.chr";
    public const string CHARA_MAINC_BASE_PAK = "chara/mainc_base.pak";
    public const string KANOKE_CHR = "kanoke.chr";
    /// <summary>
    /// Holds the current item number per character and equipment slot; set by the build and attach
    /// methods and cleared by the detach methods.
    /// </summary>
    public static CEquipMan EquipListMan;
    private static CMainCharaTurnHead[] gMainCharaHead;
    /// <summary>
    /// A single value shared by all characters; MainCharaDrawAttrSet writes it and
    /// GetMainCharaDrawAttrSet returns it whatever id is passed.
    /// </summary>
    private static sbyte mainchara_draw_attr;
    private static mgCStack MainCtrlExMapStack;
    /// <summary>
    /// Extension motion pack variant for the controlled character; LoadMainChara sets it to -1,
    /// which makes LoadControlCharaPack2 and LoadControlCharaPack2_name return nothing until
    /// LoadControlCharaPack1 sets a value of 0 or more.
    /// </summary>
    private static int g_NowCtrlExtMotType;
    /// <summary>
    /// One battle-in stack per character, given buffers of DQ_CHARA_BTLIN_BUFFER by
    /// AllocMainCharaBtlInStack and filled by BuildBtlInMotion.
    /// </summary>
    private static mgCStack[] MainCharaBtlInStack;
    /// <summary>
    /// One dress stack per character, reached through GetDressStack and consumed by
    /// DqDressSkinBuild.
    /// </summary>
    private static mgCStack[] MainCharaStackDress;
    /// <summary>
    /// Indexed [cid, type]: type 0 holds the weapon and saya models, type 1 the shield model.
    /// </summary>
    public static mgCStack[,] MainCharaStackAccessory;
    /// <summary>
    /// Ordered by cid, so the file numbers match _convert_mainchara_IDtoData: cid 2 loads c004 and
    /// cid 3 loads c003.
    /// </summary>
    public static readonly string[] CXXX_BASE1_CHR = new string[] { "c001_base1.chr", "c002_base1.chr", "c004_base1.chr", "c003_base1.chr" };
    /// <summary>
    /// Frames whose starting transforms SaveInitSwordMat records and RecoverSwordMat restores,
    /// keyed by character id; the scans stop at the entry with id -1, so it must stay last.
    /// </summary>
    private static readonly MAINCHARA_INIT_MATRIX[] str_mainchara_mat = new MAINCHARA_INIT_MATRIX[]
    {
        new MAINCHARA_INIT_MATRIX(0, "C2"),
        new MAINCHARA_INIT_MATRIX(0, "sw"),
        new MAINCHARA_INIT_MATRIX(0, "back"),
        new MAINCHARA_INIT_MATRIX(0, "handL"),
        new MAINCHARA_INIT_MATRIX(1, "sw"),
        new MAINCHARA_INIT_MATRIX(1, "back"),
        new MAINCHARA_INIT_MATRIX(1, "L4"),
        new MAINCHARA_INIT_MATRIX(2, "sw"),
        new MAINCHARA_INIT_MATRIX(2, "back"),
        new MAINCHARA_INIT_MATRIX(2, "handL"),
        new MAINCHARA_INIT_MATRIX(2, "M1"),
        new MAINCHARA_INIT_MATRIX(3, "sw"),
        new MAINCHARA_INIT_MATRIX(3, "back"),
        new MAINCHARA_INIT_MATRIX(3, "handL"),
        new MAINCHARA_INIT_MATRIX(-1, string.Empty)
    };
    /// <summary>
    /// Maps a weapon equip type to the battle motion variant number per character;
    /// make_battle_motfilename takes the first match and falls back to entry 0, so WTYPE_NONE must
    /// stay first.
    /// </summary>
    private static readonly CHARA_WEP_COMBIINFO[] btmot_combi_table_syujinkou = new CHARA_WEP_COMBIINFO[]
    {
        new CHARA_WEP_COMBIINFO(EQUIPTYPE.WTYPE_NONE, 4),
        new CHARA_WEP_COMBIINFO(EQUIPTYPE.WTYPE_SWORD, 1),
        new CHARA_WEP_COMBIINFO(EQUIPTYPE.WTYPE_SPEAR, 3),
        new CHARA_WEP_COMBIINFO(EQUIPTYPE.WTYPE_BUMERAN, 2)
    };
    private static readonly CHARA_WEP_COMBIINFO[] btmot_combi_table_yangasu = new CHARA_WEP_COMBIINFO[]
    {
        new CHARA_WEP_COMBIINFO(EQUIPTYPE.WTYPE_NONE, 4),
        new CHARA_WEP_COMBIINFO(EQUIPTYPE.WTYPE_TOMAHOKE, 1),
        new CHARA_WEP_COMBIINFO(EQUIPTYPE.WTYPE_KNOCK, 2),
        new CHARA_WEP_COMBIINFO(EQUIPTYPE.WTYPE_SICKLE, 3),
        new CHARA_WEP_COMBIINFO(EQUIPTYPE.WTYPE_CHAIN, 5)
    };
    private static readonly CHARA_WEP_COMBIINFO[] btmot_combi_table_zesica = new CHARA_WEP_COMBIINFO[]
    {
        new CHARA_WEP_COMBIINFO(EQUIPTYPE.WTYPE_NONE, 4),
        new CHARA_WEP_COMBIINFO(EQUIPTYPE.WTYPE_WHIPE, 1),
        new CHARA_WEP_COMBIINFO(EQUIPTYPE.WTYPE_STICK, 2),
        new CHARA_WEP_COMBIINFO(EQUIPTYPE.WTYPE_SHOWTSW, 3),
        new CHARA_WEP_COMBIINFO(EQUIPTYPE.WTYPE_SWORD, 5)
    };
    private static readonly CHARA_WEP_COMBIINFO[] btmot_combi_table_kukuru = new CHARA_WEP_COMBIINFO[]
    {
        new CHARA_WEP_COMBIINFO(EQUIPTYPE.WTYPE_NONE, 4),
        new CHARA_WEP_COMBIINFO(EQUIPTYPE.WTYPE_RAYPIA, 1),
        new CHARA_WEP_COMBIINFO(EQUIPTYPE.WTYPE_STICK, 2),
        new CHARA_WEP_COMBIINFO(EQUIPTYPE.WTYPE_BOW_SMALL, 6),
        new CHARA_WEP_COMBIINFO(EQUIPTYPE.WTYPE_BOW_BIG, 5),
        new CHARA_WEP_COMBIINFO(EQUIPTYPE.WTYPE_SWORD, 1)
    };
    public static readonly int[] ___chk_type = new int[] { 0, 2, 1 };
    private static readonly string[] base_wpath_tbl = new string[] { "c001_skin1", "c002_skin1", "c004_skin1", "c003_skin1" };
    /// <summary>
    /// Indexed by unit id 0 to 3; make_battle_motfilename rejects ids above 3, so the trailing null
    /// entry is never read there.
    /// </summary>
    private static readonly CHARA_WEP_COMBIINFO[][] btmot_combi_table = new CHARA_WEP_COMBIINFO[][] { btmot_combi_table_syujinkou, btmot_combi_table_yangasu, btmot_combi_table_zesica, btmot_combi_table_kukuru, null };

    /// <summary>
    /// Creates the manager and every stack object that the other methods dereference, so it has to
    /// run first; gMainCharaHead stays null until LoadMainChara builds it.
    /// </summary>
    public static void StaticInit()
    {
        dq_mainchara.EquipListMan = new CEquipMan();
        dq_mainchara.gMainCharaHead = null;
        dq_mainchara.MainCtrlExMapStack = new mgCStack();
        dq_mainchara.MainCharaBtlInStack = new mgCStack[4];
        dq_mainchara.MainCharaStackDress = new mgCStack[4];
        dq_mainchara.MainCharaStackAccessory = new mgCStack[4,2];
        for (int SISCAST = 0; SISCAST < 4; ++SISCAST)
        {
            dq_mainchara.MainCharaBtlInStack[SISCAST] = new mgCStack();
            dq_mainchara.MainCharaStackDress[SISCAST] = new mgCStack();
            dq_mainchara.MainCharaStackAccessory[SISCAST,0] = new mgCStack();
            dq_mainchara.MainCharaStackAccessory[SISCAST,1] = new mgCStack();
        }
        dq_mainchara.mainchara_draw_attr = 0;
        dq_mainchara.g_NowCtrlExtMotType = 0;

    }
    /// <summary>
    /// cid must be 0 to 3, since it indexes the four-entry table directly.
    /// </summary>
    public static string GetDefaultSkinPath(int cid)
    {
        return dq_mainchara.base_wpath_tbl[cid];
    }
    public static CEquipMan GetEquipListMan()
    {
        return dq_mainchara.EquipListMan;
    }
    public static void DeleteExtCharaData(CCharacter2 chara, DEF_DQ_MOTID ID)
    {
        chara.DeleteData((int)(ID));
    }
    /// <summary>
    /// Maps cid to the number used in file names: 0-&gt;1, 1-&gt;2, 2-&gt;4, 3-&gt;3; any other id
    /// falls outside the table.
    /// </summary>
    public static int _convert_mainchara_IDtoData(int id)
    {
        sbyte[] table = new sbyte[4] { 1, 2, 4, 3 };

        return table[id];
    }
    /// <summary>
    /// Builds a battle motion file name from the weapon now carried; for example unit 1 with a
    /// WTYPE_KNOCK weapon finds variant 2 and, with mode 1, gives "c002_ext2.chr". Any mode other
    /// than 0 or 1 leaves buff null.
    /// </summary>
    public static void make_battle_motfilename(out string buff, int mode, int unit_id, int item_no)
    {
        buff = null;
        // Out-of-range units leave buff null, since btmot_combi_table has real entries only for 0
        // to 3.
        if (unit_id < 0 || 3 < unit_id)
        {
            return;
        }
        CHARA_WEP_COMBIINFO[] combi_table = dq_mainchara.btmot_combi_table[unit_id];
        CHARA_WEP_COMBIINFO combi_info = null;
        EQUIPTYPE kind = (EQUIPTYPE)itemdata.GetWepEquipType(item_no);
        // The first matching entry wins, so for cid 3 a WTYPE_SWORD lookup never reaches the later
        // entry.
        for (int i = 0; i < combi_table.Length; ++i)
        {
            if (combi_table[i].wep_type == kind)
            {
                combi_info = combi_table[i];
                break;
            }
        }
        // A weapon type missing from the table falls back to WTYPE_NONE, variant 4, so unarmed
        // motions are used.
        if (!combi_info)
        {
            combi_info = combi_table[0];
        }
        if (mode == 0)
        {
            buff = string.Format(dq_mainchara.C00X_BTX_CHR, _convert_mainchara_IDtoData(unit_id), combi_info.ext_mottid);
        }
        if (mode == 1)
        {
            buff = string.Format(dq_mainchara.C00X_EXTX_CHR, _convert_mainchara_IDtoData(unit_id), combi_info.ext_mottid);
        }
    }
    /// <summary>
    /// Reads the weapon in equip slot 0 from save data and asks for the mode 1 (ext) file; the
    /// return value is 1 in every case.
    /// </summary>
    public static int GetBattleInExtFile(int cid, out string buff, bool adddir = true)
    {
        string motfile;
        make_battle_motfilename(out motfile, 1, cid, dq_main.SaveData.UserData.GetNowEquipNo(cid, 0));
        if (adddir)
        {
            buff = "chara/" + motfile;
        }
        else 
        {
            buff = motfile;
        }
        // Callers cannot tell a rejected cid from success here, because the result is fixed.
        return 1;
    }
    public static int GetBattleExtMotionFile(int cid, out string buff)
    {
        string motfile;
        make_battle_motfilename(out motfile, 0, cid, dq_main.SaveData.UserData.GetNowEquipNo(cid, 0));
        buff = "chara/" + motfile;
        return 1;
    }
    /// <summary>
    /// Gives 0 and a null path for ids outside 0 to 3; for example chara 2 with type 1 gives
    /// "chara/c004_exmot1.pac".
    /// </summary>
    public static int GetControlCharaExtPackFile(int chara_id, out string pack_path, int mot_pac_type)
    {
        pack_path = null;
        if (chara_id < 0 || 4 <= chara_id)
        {
            return 0;
        }
        pack_path = "chara/" + string.Format(dq_mainchara.C00X_EXMOT_PAC, _convert_mainchara_IDtoData(chara_id), mot_pac_type);
        return 1;
    }
    /// <summary>
    /// Uses the variant stored in g_NowCtrlExtMotType, which is -1 after LoadMainChara until
    /// LoadControlCharaPack1 runs.
    /// </summary>
    public static int GetControlCharaExtPackFile(int chara_id, out string pack_path)
    {
        return dq_mainchara.GetControlCharaExtPackFile(chara_id, out pack_path, dq_mainchara.g_NowCtrlExtMotType);
    }
    public static int GetEventMotionFile(int chara_id, out string pack_path)
    {
        pack_path = null;
        if (chara_id < 0 || 4 <= chara_id)
        {
            return 0;
        }
        pack_path = "event/e_motion/" + string. Format(dq_mainchara.E_MOTION_C00X_CHR, _convert_mainchara_IDtoData(chara_id));
        return 1;
    }
    /// <summary>
    /// Returns the retval reported by the file loader; bg picks a background read, otherwise a
    /// blocking read with a logged warning.
    /// </summary>
    public static int LoadEventCommonMotion(FileBytePtr read_adr, int chara_id, bool bg)
    {
        int retval;
        string buff;
        dq_mainchara.GetEventMotionFile(chara_id, out buff);
        if (bg)
        {
            file.LoadFileBG(buff, ref read_adr, out retval);
        }
        else
        {
            UnityEngine.Debug.LogWarning("イベント用モーションデータの同期ロード処理が呼ばれているよ \n");
            file.LoadFile2(buff, ref read_adr, out retval);
        }
        return retval;
    }
    /// <summary>
    /// Carves the dress and weapon buffers out of arg_stack; a null stack leaves every buffer as it
    /// was. Title mode serves only characters 0 and 1.
    /// </summary>
    public static void AllocMainCharaStack(mgCStack arg_stack, MCHARA_MEM mode = MCHARA_MEM.MCHARA_MEM_MAIN)
    {
        if (!arg_stack)
        {
            return;
        }

        int[] dress_size = new int[4] { 3200, 3200, 3200, 3200 };
        int[] acce_size = new int[4] { dq_mainchara.DQ_CHARA_WEAPON_BUFF1, dq_mainchara.DQ_CHARA_WEAPON_BUFF2, dq_mainchara.DQ_CHARA_WEAPON_BUFF3, dq_mainchara.DQ_CHARA_WEAPON_BUFF4 };
        int alloc_num = 4;
        if (mode == MCHARA_MEM.MCHARA_MEM_TITLE)
        {
            alloc_num = 2;
        }
        // Every stack is reset first, so characters skipped in title mode keep no buffer from an
        // earlier allocation.
        for (int chkpla = 0; chkpla < 4; ++chkpla)
        {
            dq_mainchara.GetDressStack(chkpla).Init();
            dq_mainchara.GetAccessoryStack(chkpla, 0).Init();
            dq_mainchara.GetAccessoryStack(chkpla, 1).Init();
        }
        // All dress buffers are taken before any weapon buffer, each followed by Align64; in main
        // mode that is 4 x 3200 then 370+400+460+420, before padding.
        for (int chkpla = 0; chkpla < alloc_num; ++chkpla)
        {
            {
                dq_mainchara.GetDressStack(chkpla).SetBuffer(arg_stack.Alloc(dress_size[chkpla]), dress_size[chkpla]);
                arg_stack.Align64();
            }
        }
        // Only accessory slot 0 is allocated here; shield buffers in slot 1 come from
        // AllocMainCharaShieldStack.
        for (int chkpla = 0; chkpla < alloc_num; ++chkpla)
        {
            {
                dq_mainchara.GetAccessoryStack(chkpla, 0).SetBuffer(arg_stack.Alloc(acce_size[chkpla]), acce_size[chkpla]);
                arg_stack.Align64();
            }
        }
    }
    /// <summary>
    /// Every shield buffer is dropped first; only when onoff is true and arg_stack exists does each
    /// character get a new DQ_CHARA_SHIELD_BUFF block.
    /// </summary>
    public static void AllocMainCharaShieldStack(mgCStack arg_stack, bool onoff)
    {
        for (int chkpla = 0; chkpla < 4; ++chkpla)
        {
            mgCStack accstack = dq_mainchara.GetAccessoryStack(chkpla, 1);
            accstack.SetBuffer(null, 0);
            if (onoff && arg_stack)
            {
                accstack.SetBuffer(arg_stack.Alloc(dq_mainchara.DQ_CHARA_SHIELD_BUFF), dq_mainchara.DQ_CHARA_SHIELD_BUFF);
                arg_stack.Align64();
            }
        }
    }
    /// <summary>
    /// Hands a buffer supplied by the caller to one character's shield stack; an id outside 0 to 3
    /// gets a null stack and returns without change.
    /// </summary>
    public static void AllocMainCharaShieldStack(int id, BytePtr buff)
    {
        mgCStack stack = dq_mainchara.GetAccessoryStack(id, 1);
        if (!stack)
        {
            return;
        }
        stack.SetBuffer(buff, dq_mainchara.DQ_CHARA_SHIELD_BUFF);
    }
    /// <summary>
    /// With set true and a stack given, each character gets DQ_CHARA_BTLIN_BUFFER from it;
    /// otherwise every battle-in buffer is cleared.
    /// </summary>
    public static void AllocMainCharaBtlInStack(mgCStack stack, bool set)
    {
        for (int i = 0; i < 4; ++i)
        {
            mgCStack btlIN = dq_mainchara.MainCharaBtlInStack[i];
            if (stack && set)
            {
                btlIN.SetBuffer(stack.Alloc(dq_mainchara.DQ_CHARA_BTLIN_BUFFER), dq_mainchara.DQ_CHARA_BTLIN_BUFFER);
                stack.Align64();
            }
            else
            {
                btlIN.SetBuffer(null, 0);
            }
        }
    }
    /// <summary>
    /// Asks map info whether the current main map can boot a battle.
    /// </summary>
    public static bool IsNeedSheidMap()
    {
        return dq_mapinfo.IsBootBattle(dq_mapjump.GetMainMapNo());
    }
    /// <summary>
    /// For cid 0 to 3 fills body slot, weapon, saya and shield slots and returns 4; cid 1 gives {1,
    /// 11, 12, 13}. Any other id fills only entry 0 and returns 1.
    /// </summary>
    public static int GetSceneCharaIDTable(int scene_id, int[] in_table)
    {
        int retval;
        if (0 <= scene_id && scene_id <= 3)
        {
            in_table[0] = scene_id;
            in_table[1] = 8 + scene_id * 3;
            in_table[2] = 8 + scene_id * 3 + 1;
            in_table[3] = 8 + scene_id * 3 + 2;
            retval = 4;
        }
        else
        {
            in_table[0] = scene_id;
            retval = 1;
        }
        return retval;
    }
    /// <summary>
    /// chara must hold four entries; the count from GetSceneCharaIDTable is not checked, so for cid
    /// outside 0 to 3 entries 1 to 3 stay 0 and get scene character 0.
    /// </summary>
    public static void GetSceneMainEquipChara(CScene scene, int cid, CCharacter2[] chara)
    {
        int[] table = new int[4];
        GetSceneCharaIDTable(cid, table);
        for (int i = 0; i < 4; ++i)
        {
            chara[i] = scene.GetCharacter(table[i]);
        }
    }
    /// <summary>
    /// Returns null outside 0 to 3, which the callers test before use.
    /// </summary>
    public static mgCStack GetDressStack(int cid)
    {
        if (cid < 0 || 3 < cid)
        {
            return null;
        }
        return dq_mainchara.MainCharaStackDress[cid];
    }
    /// <summary>
    /// type 0 is the weapon stack and type 1 the shield stack; anything else, or a cid outside 0 to
    /// 3, gives null.
    /// </summary>
    public static mgCStack GetAccessoryStack(int cid, int type)
    {
        if (cid < 0 || 3 < cid)
        {
            return null;
        }
        if (type < 0 || 1 < type)
        {
            return null;
        }
        return dq_mainchara.MainCharaStackAccessory[cid,type];
    }
    /// <summary>
    /// Detaches a part from its frame and puts it back at the origin with zero rotation and unit
    /// scale; a null part is ignored.
    /// </summary>
    public static void DeleteAttachItemRefer(CCharacter2 ref_)
    {
        if (!ref_)
        {
            return;
        }
        ref_.DeleteRefFrame();
        ref_.DeleteRefMatrix();
        ref_.SetPosition(0.0f, 0.0f, 0.0f);
        ref_.SetRotation(0.0f, 0.0f, 0.0f);
        ref_.SetScale(1.0f, 1.0f, 1.0f);
        ref_.ChangePosition();
        ref_.Step(1.0f);
    }
    /// <summary>
    /// The body at index 0 only drops its reference frame; the three equipment parts also get their
    /// transforms reset.
    /// </summary>
    public static void DeAttachCharaParts(CScene scene, int cid)
    {
        CCharacter2[] equip_chara = new CCharacter2[4];
        dq_mainchara.GetSceneMainEquipChara(scene, cid, equip_chara);
        for (int i = 0; i < 4; ++i)
        {
            if (equip_chara[i])
            {
                // The body keeps its own transform, as it stays where the scene placed it.
                if (i == 0)
                {
                    equip_chara[i].DeleteRefFrame();
                }
                else
                {
                    dq_mainchara.DeleteAttachItemRefer(equip_chara[i]);
                }
            }
        }
    }
    /// <summary>
    /// Hangs weapon, saya and shield on named frames of the body; cid must be 0 to 3, since it
    /// indexes L_NAME_R.
    /// </summary>
    public static void SetReferenceCharaParts(CScene scene, int cid)
    {
        // Entry 0 stands for the body and is never searched; entries 1 to 3 name the frames for
        // weapon, saya and shield.
        string[] null_name_tbl = new string[4] { string.Empty, "sw", "back", null };
        string[] L_NAME_R = new string[4] { "handL", "L4", "handL", "handR" };
        // The shield frame depends on the character: handL, L4, handL or handR for cid 0 to 3.
        null_name_tbl[3] = L_NAME_R[cid];
        if (dq_main.SaveData.UserData)
        {
            // For cid 2 a sword type of 11 moves the weapon to frame "M1", which str_mainchara_mat
            // also records for that character.
            if (cid == 2)
            {
                if (dq_main.SaveData.UserData.CheckSwordType(cid) == 11)
                {
                    null_name_tbl[1] = "M1";
                }
            }
        }
        // The saved starting transforms of these frames are restored first, so parts attach to an
        // unposed frame.
        dq_mainchara.RecoverSwordMat(scene, cid);
        CCharacter2[] equip_chara = new CCharacter2[4];
        dq_mainchara.GetSceneMainEquipChara(scene, cid, equip_chara);
        // Starts at 1 to skip the body; a missing body, frame or part skips only that part.
        for (int i = 1; i < 4; ++i)
        {
            mgCFrame mfrm;
            if (equip_chara[0] && equip_chara[i])
            {
                mfrm = equip_chara[0].GetFrame();
                if (!mfrm)
                {
                    continue;
                }
                mgCFrame sfrm = mfrm.SearchFrame(null_name_tbl[i]);
                if (!sfrm)
                {
                    continue;
                }
                equip_chara[i].SetScale(1.0f, 1.0f, 1.0f);
                equip_chara[i].SetRefFrame(sfrm, null);
            }
        }
    }
    /// <summary>
    /// Order matters: old references are dropped before new frames are looked up, so no part keeps
    /// a stale parent.
    /// </summary>
    public static void AttachMainCharaEquipment(dqCScene scene, int cid)
    {
        dq_mainchara.DeAttachCharaParts(scene, cid);
        dq_mainchara.SetReferenceCharaParts(scene, cid);
        dq_mainchara.ResetMainCharaDAPosition(scene, cid);
    }
    /// <summary>
    /// equip_type 0 detaches the weapon and saya, 2 the shield, and any other value does nothing;
    /// the result is 1 in every case.
    /// </summary>
    public static int DeAttachItemChara(dqCScene scene, int unit_id, int equip_type)
    {
        if (equip_type == 2)
        {
            dq_mainchara.DqDeAttachShield(scene, unit_id);
        }
        if (equip_type == 0)
        {
            dq_mainchara.DqDeAttachWeapon(scene, unit_id);
        }
        return 1;
    }
    /// <summary>
    /// Clears the stack first, so the new skin replaces whatever dress data was there, and loads
    /// with the outline flag on.
    /// </summary>
    public static void DqDressSkinBuild(CCharacter2 chara, FileBytePtr data, mgCStack stack)
    {
        stack.Clear();
        btl_cmn.sLoadInfo.Init();
        btl_cmn.sLoadInfo.pack = data;
        btl_cmn.sLoadInfo.info = mloop._chara_build_cfgname;
        btl_cmn.sLoadInfo.model_stack = stack;
        btl_cmn.sLoadInfo.motion_stack = stack;
        btl_cmn.sLoadInfo.ol_flag = true;
        chara.LoadSkinFile(btl_cmn.sLoadInfo);
        chara.RebuildTexAnime(3);
        chara.MoveImageList(0, 1);
        chara.MoveImageList(3, 0);
    }
    /// <summary>
    /// Coroutine that loads and applies a dress skin to the body of cid and then records dress_id
    /// in equipment slot 1.
    /// </summary>
    public static System.Collections.IEnumerator DqDressChange(dqCScene scene, int cid, int dress_id)
    {
        mgCStack st = dq_mainchara.GetDressStack(cid);
        if (!scene || !st)
        {
            yield break;
        }
        if (cid < 0 || 3 < cid)
        {
            yield break;
        }
        CCharacter2[] tbl = new CCharacter2[4];
        GetSceneMainEquipChara(scene, cid, tbl);
        CCharacter2 mainchr = tbl[0];
        string item_skin_buff = null;
        // Starts from the default skin; since buff is then non-null, GetWeaponFileName runs and
        // replaces it when the item resolves, and leaves it as is when it returns 0.
        if (dq_mainchara.GetDefaultSkinPath(cid) != null)
        {
            item_skin_buff = dq_mainchara.GetDefaultSkinPath(cid);
        }
        dq_mainchara.GetWeaponFileName(ref item_skin_buff, cid, dress_id, false);
        st.Clear();
        if (item_skin_buff != null && mainchr)
        {
            string wpath = "chara/" + item_skin_buff + ".chr";
            FileBytePtr read_buf = (FileBytePtr)(scene.GetReadBufferEasy());
            // A failed start ends the coroutine with the stack cleared and no dress recorded.
            if (!file.LoadFile2(wpath, ref read_buf))
            {
                yield break;
            }
            // Yields at least once, then once per frame while the read is still running.
            do
            {
                yield return null;
            }
            while (file.ReadBGSync());

            dq_mainchara.DqDressSkinBuild(mainchr, read_buf, st);
            EquipListMan.SetItemNo(cid, 1, dress_id);
        }
        yield break;
    }
    /// <summary>
    /// Undoes DqAttachWeapon: detaches both parts, frees their texture block, re-initializes them,
    /// hides their slots and clears slot 0 in EquipListMan.
    /// </summary>
    public static void DqDeAttachWeapon(CScene scene, int cid)
    {
        CCharacter2[] equip_chara = new CCharacter2[4];
        dq_mainchara.GetSceneMainEquipChara(scene, cid, equip_chara);
        dq_mainchara.DeleteAttachItemRefer(equip_chara[1]);
        dq_mainchara.DeleteAttachItemRefer(equip_chara[2]);
        mgCTextureManager texman = mglib.mgGetTextureManager();
        // Same block BuildWeaponChara loads into, so the weapon's textures are released with it.
        texman.DeleteBlock(84 + cid * 3);
        equip_chara[1].Initialize(false);
        equip_chara[2].Initialize(false);
        scene.ResetActive(SCNID.CHARA, 8 + 3 * cid);
        scene.ResetActive(SCNID.CHARA, (8 + 3 * cid + 1));
        EquipListMan.ResetItemNo(cid, 0);
    }
    /// <summary>
    /// Returns the dress to show for unit 0 to 3 (0 otherwise): the item in equipment slot 1,
    /// unless a set of listed items is incomplete.
    /// </summary>
    public static int CheckDressChange(int unit_id)
    {
        if (unit_id < 0 || 3 < unit_id)
        {
            return 0;
        }
        CPartyItemData party_item = dq_main.SaveData.UserData.PartyItemData;
        int[] equip_no = new int[5];
        party_item.GetEquipItemNoList(unit_id, equip_no);
        int dress_id = equip_no[1];
        // Dress 114 shows only when slot 3 holds 195 and slot 4 holds 243; for example slot 3 at
        // 195 and slot 4 at 0 gives 106.
        if (dress_id == 114)
        {
            if (equip_no[3] != 195 || equip_no[4] != 243)
            {
                return 106;
            }
        }
        // Dress 149 needs 220 in slot 3, else 106 is returned.
        if (dress_id == 149)
        {
            if (equip_no[3] != 220)
            {
                return 106;
            }
        }
        return dress_id;
    }
    /// <summary>
    /// Falls back to the default skin when item_no is below 1 or no name resolves; returns 1 in
    /// every case. buff must be non-null on entry, or the lookup returns 0 at once.
    /// </summary>
    public static int GetDressFileName(ref string buff, int unit_id, int item_no)
    {
        int retval = dq_mainchara.GetWeaponFileName(ref buff, unit_id, item_no, false);
        if (item_no < 1 || retval == 0)
        {
            buff = dq_mainchara.GetDefaultSkinPath(unit_id);
        }
        return 1;
    }
    /// <summary>
    /// Resolves the model name for an item, without extension; returns 0 when buff is null, cid is
    /// negative, or a non-dress item has no model info.
    /// </summary>
    public static int GetWeaponFileName(ref string buff, int cid, int wid, bool add_dir = false)
    {
        // A null buff is treated as failure, which is why callers pass string.Empty or a default
        // path.
        if (buff == null || cid < 0)
        {
            return 0;
        }
        int ia;
        string model_name;
        ia = itemdata.GetItemModelInfo(wid, 0, out model_name, 0);

        int file_no = dq_mainchara._convert_mainchara_IDtoData(cid);
        string name;
        // Types 3 and 1 replace "%d" with the file number; for cid 2 a name "abc%d" becomes
        // "abc4".
        if (itemdata.GetItemType(wid) == 3)
        {
            name = model_name.Replace("%d", file_no.ToString());
        }
        else
        {
            if (itemdata.GetItemType(wid) == 1)
            {
                name = model_name.Replace("%d", file_no.ToString());
            }
            else
            {
                // Type 2 uses the default skin when there is no model info, so a dress always
                // resolves to something.
                if (itemdata.GetItemType(wid) == 2)
                {
                    if (ia != 0)
                    {
                        name = model_name.Replace("%d", file_no.ToString());
                    }
                    else
                    {
                        name = dq_mainchara.GetDefaultSkinPath(cid);
                    }
                }
                else
                {
                    // Any other type uses the model name unchanged, and fails when
                    // GetItemModelInfo reports 0.
                    if (ia == 0)
                    {
                        return 0;
                    }
                    else
                    {
                        name = model_name;
                    }
                }
            }
        }
        // add_dir prefixes "item/", where weapon and shield models live.
        if (add_dir)
        {
            buff = "item/" + name;
        }
        else
        {
            buff = name;
        }
        return 1;
    }
    /// <summary>
    /// Battle variant: reads model info kind 1 for arg_no, substitutes "%d" only for type 1, and
    /// appends ".chr"; returns 0 with buff null when nothing is found.
    /// </summary>
    public static int GetBtlWeaponFileName(out string buff, int cid, int wid, int arg_no, bool add_dir = true)
    {
        buff = null;
        if (cid < 0)
        {
            return 0;
        }

        string get_name;
        int get_ret = itemdata.GetItemModelInfo(wid, 1, out get_name, arg_no);
        if (get_ret == 0)
        {
            return 0;
        }
        if (itemdata.GetItemType(wid) == 1)
        {
            get_name = get_name.Replace("%d", dq_mainchara._convert_mainchara_IDtoData(cid).ToString());
        }
        if (add_dir)
        {
            buff = "item/";
            buff += get_name;
        }
        else
        {
            buff = get_name;
        }
        buff += ".chr";
        return 1;
    }
    /// <summary>
    /// Picks the weapon body "&lt;name&gt;.chr" and saya "&lt;name&gt;s.chr" out of a loaded pack;
    /// get_buff needs two entries, and either may come back null.
    /// </summary>
    public static void GetWeaponPackFileBuff(int chara_id, int wid, FileBytePtr data_buff, FileBytePtr[] get_buff)
    {
        string fix_file = string.Empty;
        dq_mainchara.GetWeaponFileName(ref fix_file, chara_id, wid, false);
        // The string starts as string.Empty rather than null, or GetWeaponFileName would refuse
        // it.
        string alc_file = fix_file + ".chr";
        string ref_file = fix_file + "s.chr";
        get_buff[0] = file.GetPackFile(data_buff, alc_file);
        get_buff[1] = file.GetPackFile(data_buff, ref_file);
    }
    /// <summary>
    /// Coroutine that loads an item pack into the scene read buffer, builds weapon and saya on
    /// wepst, then reattaches all equipment of cid.
    /// </summary>
    public static System.Collections.IEnumerator DqAttachWeapon(dqCScene scene, int cid, int wid, mgCStack wepst)
    {
        if (!scene || !wepst)
        {
            yield break;
        }
        int wep_body = 8 + 3 * cid;
        int wep_saya = 8 + 3 * cid + 1;
        // Both parts are hidden while the load runs, so a half-built model is never shown.
        scene.ResetActive(SCNID.CHARA, wep_body);
        scene.ResetActive(SCNID.CHARA, wep_saya);
        string wpath_tbl = string.Empty;
        // With no name, nothing loads but equipment is still reattached at the end.
        if (dq_mainchara.GetWeaponFileName(ref wpath_tbl, cid, wid, true) != 0)
        {
            string wpath = wpath_tbl + ".chr";
            FileBytePtr read_buf = (FileBytePtr)(scene.GetReadBufferEasy());
            if (!file.LoadFile2(wpath, ref read_buf))
            {
                yield break;
            }
            do
            {
                yield return null;
            }
            while (file.ReadBGSync());

            dq_mainchara.BuildWeaponChara(cid, wid, scene, read_buf, wepst);
            // Parts are shown again only when the body is active, so hidden characters keep hidden
            // weapons.
            if (scene.IsActive(SCNID.CHARA, cid))
            {
                scene.SetActive(SCNID.CHARA, wep_body);
                scene.SetActive(SCNID.CHARA, wep_saya);
            }
        }
        // Skipped when the file load fails to start, since that path leaves the coroutine early.
        dq_mainchara.AttachMainCharaEquipment(scene, cid);
    }
    /// <summary>
    /// For character 2 only: moves three weapon frames (m_b1, m_b2, m_b3) onto body frames C1, Lb
    /// and Rb each time it is called.
    /// </summary>
    public static void StepWhipCollision(dqCScene scene)
    {
        if (!scene) 
        { 
            return; 
        }
        if (scene.IsActive(SCNID.CHARA, 2))
        {
            CCharacter2[] equip_chara = new CCharacter2[4];
            dq_mainchara.GetSceneMainEquipChara(scene, 2, equip_chara);
            if (equip_chara[0] && equip_chara[1])
            {
                // Each pair is handled the same way: the body frame's world matrix is combined
                // with the inverse of the weapon frame parent's world matrix, giving a local
                // matrix that puts the weapon frame at the body frame's world place.
                mgCFrame frm = equip_chara[1].GetFrame("m_b1");
                mgCFrame c_l_0 = equip_chara[0].GetFrame("C1");
                if (frm && c_l_0)
                {
                    mgCFrame par = frm.GetParent();
                    if (par)
                    {
                        UnityEngine.Matrix4x4 wm;
                        c_l_0.GetLWMatrix(out wm);
                        UnityEngine.Matrix4x4 pwm;
                        par.GetLWMatrix(out pwm);
                        mg_calc.mgInverseMatrix(out pwm, pwm);
                        mg_calc.mgMulMatrix(out wm, pwm, wm);
                        frm.SetTransMatrix(wm);
                    }
                }
                frm = equip_chara[1].GetFrame("m_b2");
                c_l_0 = equip_chara[0].GetFrame("Lb");
                if (frm && c_l_0)
                {
                    mgCFrame par = frm.GetParent();
                    if (par)
                    {
                        UnityEngine.Matrix4x4 wm;
                        c_l_0.GetLWMatrix(out wm);
                        UnityEngine.Matrix4x4 pwm;
                        par.GetLWMatrix(out pwm);
                        mg_calc.mgInverseMatrix(out pwm, pwm);
                        mg_calc.mgMulMatrix(out wm, pwm, wm);
                        frm.SetTransMatrix(wm);
                    }
                }
                frm = equip_chara[1].GetFrame("m_b3");
                c_l_0 = equip_chara[0].GetFrame("Rb");
                if (frm && c_l_0)
                {
                    mgCFrame par = frm.GetParent();
                    if (par)
                    {
                        UnityEngine.Matrix4x4 wm;
                        c_l_0.GetLWMatrix(out wm);
                        UnityEngine.Matrix4x4 pwm;
                        par.GetLWMatrix(out pwm);
                        mg_calc.mgInverseMatrix(out pwm, pwm);
                        mg_calc.mgMulMatrix(out wm, pwm, wm);
                        frm.SetTransMatrix(wm);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Undoes DqAttachShield: detaches the shield, frees texture block 84+3*cid+2, re-initializes
    /// it, clears slot 2 and hides the shield slot.
    /// </summary>
    public static void DqDeAttachShield(CScene scene, int cid)
    {
        CCharacter2[] equip_chara = new CCharacter2[4];
        dq_mainchara.GetSceneMainEquipChara(scene, cid, equip_chara);
        dq_mainchara.DeleteAttachItemRefer(equip_chara[3]);
        mgCTextureManager texman = mglib.mgGetTextureManager();
        texman.DeleteBlock(84 + cid * 3 + 2);
        equip_chara[3].Initialize(false);
        EquipListMan.ResetItemNo(cid, 2);
        scene.ResetActive(SCNID.CHARA, 8 + 3 * cid + 2);
    }
    /// <summary>
    /// Coroutine that loads "item/&lt;name&gt;.chr" for a shield and builds it on shst; with no
    /// file name it only reattaches current equipment.
    /// </summary>
    public static System.Collections.IEnumerator DqAttachShield(dqCScene scene, int cid, int shiledid, mgCStack shst)
    {
        if (!scene || !shst)
        {
            yield break;
        }
        string shieldname = string.Empty;
        int result = dq_mainchara.GetWeaponFileName(ref shieldname, cid, shiledid, false);
        if (result == 0)
        {
            dq_mainchara.AttachMainCharaEquipment(scene, cid);
            yield break;
        }
        string wpath = "item/" + shieldname + ".chr";
        FileBytePtr read_buf = (FileBytePtr)(scene.GetReadBufferEasy());
        if (!file.LoadFile2(wpath, ref read_buf))
        {
            yield break;
        }
        // Unlike the other loaders this checks before yielding, so a read that is already done
        // causes no wait.
        while (file.ReadBGSync())
        {
            yield return null;
        }

        // BuildShieldChara loads only when shst has a buffer; slot 2 is recorded either way.
        dq_mainchara.BuildShieldChara(cid, shiledid, scene, read_buf, shst);
        EquipListMan.SetItemNo(cid, 2, shiledid);
        dq_mainchara.AttachMainCharaEquipment(scene, cid);
        yield break;
    }
    /// <summary>
    /// Uses cid's shield stack and forwards every step of the inner coroutine, yielding once per
    /// step.
    /// </summary>
    public static System.Collections.IEnumerator DqAttachShield(dqCScene scene, int cid, int shiledid)
    {
        if (cid < 0 || 3 < cid)
        {
            yield break;
        }
        System.Collections.IEnumerator it = dq_mainchara.DqAttachShield(scene, cid, shiledid, dq_mainchara.GetAccessoryStack(cid, 1));
        while (it.MoveNext())
        {
            yield return null;
        }
    }
    /// <summary>
    /// Sets which equipment slots of cid are drawn; the CHK variants act like their plain ones,
    /// then hide the saya when the sword type is 4.
    /// </summary>
    public static void EquipDrawOnOff(dqCScene scene, int cid, EQUIP_DRAW ctrltype)
    {
        if (!scene)
        {
            return;
        }
        if (cid < 0 || 3 < cid)
        {
            return;
        }
        CCharacter2[] equip_chara = new CCharacter2[4];
        dq_mainchara.GetSceneMainEquipChara(scene, cid, equip_chara);
        // For example EQUIP_DRAW_CHK_WEAPON shows weapon and saya, hides the shield, then hides
        // the saya again for sword type 4.
        bool special_sword = false;
        if (ctrltype == EQUIP_DRAW.EQUIP_DRAW_CHK_WEAPON || ctrltype == EQUIP_DRAW.EQUIP_DRAW_CHK_ALL)
        {
            special_sword = true;
        }
        if (ctrltype == EQUIP_DRAW.EQUIP_DRAW_OFF)
        {
            scene.ResetActive(SCNID.CHARA, 8 + cid * 3);
            scene.ResetActive(SCNID.CHARA, 8 + cid * 3 + 1);
            scene.ResetActive(SCNID.CHARA, 8 + cid * 3 + 2);
        }
        if (ctrltype == EQUIP_DRAW.EQUIP_DRAW_WEAPON || ctrltype == EQUIP_DRAW.EQUIP_DRAW_CHK_WEAPON)
        {
            scene.SetActive(SCNID.CHARA, 8 + cid * 3);
            scene.SetActive(SCNID.CHARA, 8 + cid * 3 + 1);
            scene.ResetActive(SCNID.CHARA, 8 + cid * 3 + 2);
        }
        if (ctrltype == EQUIP_DRAW.EQUIP_DRAW_ALL || ctrltype == EQUIP_DRAW.EQUIP_DRAW_CHK_ALL)
        {
            scene.SetActive(SCNID.CHARA, 8 + cid * 3);
            scene.SetActive(SCNID.CHARA, 8 + cid * 3 + 1);
            scene.SetActive(SCNID.CHARA, 8 + cid * 3 + 2);
        }
        if (ctrltype == EQUIP_DRAW.EQUIP_DRAW_SAYA)
        {
            scene.ResetActive(SCNID.CHARA, 8 + cid * 3);
            scene.SetActive(SCNID.CHARA, 8 + cid * 3 + 1);
            scene.ResetActive(SCNID.CHARA, 8 + cid * 3 + 2);
        }
        if (special_sword)
        {
            int sword_type = dq_main.SaveData.UserData.CheckSwordType(cid);
            if (sword_type == 4)
            {
                scene.ResetActive(SCNID.CHARA, 8 + cid * 3 + 1);
            }
        }
    }
    /// <summary>
    /// Only MCHR_TOPO_OFF is handled, and only on scene character 0: frame "obj11" gets draw attr 1
    /// when flag is true, 0 when false.
    /// </summary>
    public static void MainCharaObjShow(dqCScene scene, MCHR type, bool flag)
    {
        if (type == MCHR.MCHR_TOPO_OFF)
        {
            CCharacter2 chr = scene.GetCharacter(0);
            if (chr && chr.GetFrame())
            {
                mgCFrame frm = chr.GetFrame().SearchFrame("obj11");
                if (frm)
                {
                    if (!flag)
                    {
                        frm.SetDrawAttr(0);
                    }
                    else
                    {
                        frm.SetDrawAttr(1);
                    }
                }
            }
        }
    }
    public static void MainChrTopoCtrl(dqCScene scene)
    {
        // When bit flag 58 is set, flag is false and the frame is hidden.
        bool add = dq_main.SaveData.GetBitFlag(58);
        dq_mainchara.MainCharaObjShow(scene, MCHR.MCHR_TOPO_OFF, !add);
    }
    /// <summary>
    /// Coroutine that loads the base pack, builds the coffin copies and the party bodies, then
    /// applies dress and weapons; title mode builds only bodies 0 and 1.
    /// </summary>
    public static System.Collections.IEnumerator LoadMainChara(dqCScene scene, mgCStack arg_stack, MCHARA_MEM mode = MCHARA_MEM.MCHARA_MEM_MAIN)
    {
        dq_mainchara.EquipListMan.Initialize();
        int alloc_num = 4;
        if (mode == MCHARA_MEM.MCHARA_MEM_TITLE)
        {
            alloc_num = 2;
        }
        FileBytePtr read_buf = (FileBytePtr)(scene.GetReadBufferEasy());
        // -1 marks that no extension pack variant is chosen for the controlled character yet.
        dq_mainchara.g_NowCtrlExtMotType = -1;
        mgCStack cstack = arg_stack;
        if (!file.LoadFile2(dq_mainchara.CHARA_MAINC_BASE_PAK, ref read_buf))
        {
            yield break;
        }
        do
        {
            yield return null;
        }
        while (file.ReadBGSync());

        // A missing kanoke.chr skips the coffin setup and carries on with the bodies.
        FileBytePtr kanoke = file.GetPackFile(read_buf, dq_mainchara.KANOKE_CHR);
        if (kanoke)
        {
            CCharacter2 c0 = scene.GetCharacter(7);
            if (c0)
            {
                c0.Initialize(true);
                dq_mainchara.EasyLoadChrFile(c0, kanoke, cstack, true);
                scene.SetStatus(SCNID.CHARA, 7, SCN_ST.LOAD);
                scene.SetType(SCNID.CHARA, 7, SCN_TYPE.CHARA);
                // The coffin copies share cstack with the source model.
                CCharacter2 n1 = scene.GetCharacter(dq_mainchara.MAIN_CHARA_COFFIN_SCENE_N1);
                CCharacter2 n2 = scene.GetCharacter(dq_mainchara.MAIN_CHARA_COFFIN_SCENE_N2);
                if (n1)
                {
                    n1.Initialize(true);
                    c0.Copy(n1, cstack);
                }
                else
                {
                    n1 = new CCharacter2();
                    n1.Initialize(true);
                    c0.Copy(n1, cstack);
                    scene.AssignChara(dq_mainchara.MAIN_CHARA_COFFIN_SCENE_N1, n1, "coffin1");
                }
                if (n2)
                {
                    n2.Initialize(true);
                    c0.Copy(n2, cstack);
                }
                else
                {
                    n2 = new CCharacter2();
                    n2.Initialize(true);
                    c0.Copy(n2, cstack);
                    scene.AssignChara(dq_mainchara.MAIN_CHARA_COFFIN_SCENE_N2, n2, "coffin2");
                }
            }
        }
        // Must exist before GetMainCharaHead is used; entries are initialized only for bodies that
        // load.
        dq_mainchara.gMainCharaHead = mg_memory.NEW_TABLE<CMainCharaTurnHead>(null, 4);
        string[] fname = dq_mainchara.CXXX_BASE1_CHR;
        for (int i = 0; i < alloc_num; ++i)
        {
            FileBytePtr chr_data = file.GetPackFile(read_buf, fname[i]);
            CCharacter2 chara = scene.GetCharacter(i);
            if (chr_data && chara)
            {
                chara.Initialize(true);
                dq_mainchara.EasyLoadChrFile(chara, chr_data, cstack, true);
                // Body setup order is load, mark loaded and typed, full alpha, starting motion,
                // align, NPC build, then head tracking turned off.
                chara.unityCharacter.MainCharaID = i;
                scene.SetStatus(SCNID.CHARA, i, SCN_ST.LOAD);
                scene.SetType(SCNID.CHARA, i, SCN_TYPE.CHARA);
                chara.GetDrawFlag().AlphaFadeCnt = 1.0f;
                chara.SetMotion("立ち", MTN.PLAY);
                cstack.Align64();
                npcload.BuildNPCCharaSub(chara, cstack);
                dq_mainchara.gMainCharaHead[i].Initialize();
                dq_mainchara.gMainCharaHead[i].m_TurnHead.Entry(i, -1, 0.5f);
                dq_mainchara.gMainCharaHead[i].m_TurnHead.SetAutoMode(CTurnHead.CTURN_TYPE.OFF);
            }
        }

        // Starting frame transforms are saved before any attach, because SetReferenceCharaParts
        // restores them before each reattach.
        dq_mainchara.SaveInitCharaMat(scene);
        dq_mainchara.SaveInitSwordMat(scene);
        // Only the first living party member is made active here.
        scene.SetActive(SCNID.CHARA, user_param.GetPartyLiveTop());
        CPartyItemData partyItem = dq_main.SaveData.UserData.PartyItemData;
        for (int icnt = 0; icnt < 4; ++icnt)
        {
            // Dress runs for all four characters, each finishing its load before the next starts,
            // as the read buffer is shared.
            System.Collections.IEnumerator it = dq_mainchara.DqDressChange(scene, icnt, dq_mainchara.CheckDressChange(icnt));
            while (it.MoveNext())
            {
                yield return null;
            }
        }

        for (int icnt = 0; icnt < 4; ++icnt)
        {
            // Characters with nothing in equip slot 0 get no weapon.
            int equip_listno = partyItem.SearchNowEquip(icnt, 0);
            if (equip_listno < 0)
            {
                continue;
            }
            int item_no = partyItem.GetItemListNo(icnt, equip_listno);
            System.Collections.IEnumerator it = dq_mainchara.DqAttachWeapon(scene, icnt, item_no, dq_mainchara.GetAccessoryStack(icnt, 0));
            while (it.MoveNext())
            {
                yield return null;
            }
        }
        // A final pass attaches every part and shows weapon and saya with the shield hidden.
        for (int icnt = 0; icnt < 4; ++icnt)
        {
            dq_mainchara.AttachMainCharaEquipment(scene, icnt);
            dq_mainchara.EquipDrawOnOff(scene, icnt, EQUIP_DRAW.EQUIP_DRAW_WEAPON);
        }
    }
    public static void SaveInitCharaMat(CScene scene)
    {
    }
    public static void RecoverCharaMat(CScene scene, int chara_id, int recv_id = 0)
    {
        if (chara_id < 0 || 3 < chara_id)
        {
            return;
        }
    }
    /// <summary>
    /// Stores, for each table entry found on its character, the transform of the named frame and up
    /// to two ancestors into mat.mat[0..2].
    /// </summary>
    public static void SaveInitSwordMat(CScene scene)
    {
        for (int loop = 0; loop < 4; ++loop)
        {
            CCharacter2 chara = scene.GetCharacter(loop);
            if (!chara)
            {
                continue;
            }
            mgCFrame c_frm = chara.GetFrame();
            if (!c_frm)
            {
                continue;
            }
            mgCFrame frm;
            // No bound is needed: the loop ends at the id -1 entry.
            for (int i = 0; ; ++i)
            {
                MAINCHARA_INIT_MATRIX mat = dq_mainchara.str_mainchara_mat[i];
                if (mat.id < 0) 
                { 
                    break; 
                }
                if (mat.id != loop) 
                { 
                    continue; 
                }
                if (mat.null_name == null) 
                { 
                    continue; 
                }
                frm = c_frm.SearchFrame(mat.null_name);
                if (!frm)
                { 
                    continue; 
                }
                // j counts levels up the frame tree; the walk stops at three or at the root.
                for (int j = 0; j < 3 && frm; frm = frm.GetParent(), ++j)
                {
                    frm.GetTransMatrix(out mat.mat[j]);
                }
            }
        }
    }
    /// <summary>
    /// Writes back the transforms SaveInitSwordMat stored; the scene must have a character at
    /// chara_id, as it is used without a null check.
    /// </summary>
    public static void RecoverSwordMat(CScene scene, int chara_id)
    {
        CCharacter2 chara = scene.GetCharacter(chara_id);
        mgCFrame c_frm = chara.GetFrame();
        if (c_frm)
        {
            mgCFrame frm;
            for (int i = 0; ; ++i)
            {
                MAINCHARA_INIT_MATRIX mat = dq_mainchara.str_mainchara_mat[i];
                if (mat.id < 0) 
                { 
                    break; 
                }
                if (mat.id != chara_id) 
                { 
                    continue; 
                }
                if (mat.null_name == null) 
                { 
                    continue; 
                }
                frm = c_frm.SearchFrame(mat.null_name);
                if (!frm)
                {
                    continue;
                }
                for (int j = 0; j < 3 && frm; frm = frm.GetParent(), ++j)
                {
                    // Rotation and scale are reset after the matrix, so the frame keeps only the
                    // saved transform.
                    frm.SetTransMatrix(mat.mat[j]);
                    frm.SetRotation(0.0f, 0.0f, 0.0f);
                    frm.SetScale(1.0f, 1.0f, 1.0f);
                }
            }
        }
    }
    /// <summary>
    /// Coroutine that picks the extension pack variant for map_no, takes a buffer for it from stack
    /// and loads and builds it for chara_no.
    /// </summary>
    public static System.Collections.IEnumerator LoadControlCharaPack1(dqCScene scene, int chara_no, int map_no, mgCStack stack)
    {
        if (chara_no < 0 || chara_no >= 4)
        {
            yield break;
        }
        // A negative map number reads map 0's settings.
        int load_map_no = map_no;
        if (load_map_no < 0)
        {
            load_map_no = 0;
        }
        dq_mainchara.g_NowCtrlExtMotType = dq_mapinfo.GetMapExtMotType(load_map_no);
        // Negative variants become 0, so mem_ext_table always has a valid index as long as map
        // info returns 5 or less.
        if (dq_mainchara.g_NowCtrlExtMotType < 0)
        {
            dq_mainchara.g_NowCtrlExtMotType = 0;
        }
        string pack_path;
        dq_mainchara.GetControlCharaExtPackFile(chara_no, out pack_path, dq_mainchara.g_NowCtrlExtMotType);
        // Six variants, all DQ_CHARA_BTLIN_BUFFER in size.
        int[] mem_ext_table = new int[6] { dq_mainchara.DQ_CHARA_BTLIN_BUFFER, dq_mainchara.DQ_CHARA_BTLIN_BUFFER, dq_mainchara.DQ_CHARA_BTLIN_BUFFER, dq_mainchara.DQ_CHARA_BTLIN_BUFFER, dq_mainchara.DQ_CHARA_BTLIN_BUFFER, dq_mainchara.DQ_CHARA_BTLIN_BUFFER };
        stack.Align64();
        if (dq_mainchara.g_NowCtrlExtMotType < 0)
        {
            dq_mainchara.MainCtrlExMapStack.SetBuffer(null, 0);
        }
        else
        {
            int use_mem = mem_ext_table[dq_mainchara.g_NowCtrlExtMotType];
            // Taken from the caller's stack on every call; the ext stack is cleared by
            // BuildControlCharaPack but the block is not returned.
            dq_mainchara.MainCtrlExMapStack.SetBuffer(stack.Alloc(use_mem), use_mem);
            FileBytePtr read_buf = (FileBytePtr)(scene.GetReadBufferEasy());
            if (!file.LoadFile2(pack_path, ref read_buf))
            {
                yield break;
            }
            do
            {
                yield return null;
            }
            while (file.ReadBGSync());

            dq_mainchara.BuildControlCharaPack(scene, read_buf, chara_no);
        }
        yield break;
    }
    /// <summary>
    /// Same as the main overload with no external buffer.
    /// </summary>
    public static FileBytePtr LoadControlCharaPack2(dqCScene scene, int chara_no, int prev_id, bool async = false)
    {
        return LoadControlCharaPack2(scene, chara_no, prev_id, BytePtr.Null, async);
    }
    /// <summary>
    /// Swaps the controlled character's extension motions: removes them from prev_id and loads the
    /// pack for chara_no. Returns the read buffer, or Null on a bad id, no variant or a failed
    /// load.
    /// </summary>
    public static FileBytePtr LoadControlCharaPack2(dqCScene scene, int chara_no, int prev_id, BytePtr ext_read_buf, bool async)
    {
        if (chara_no < 0 || chara_no >= 4)
        {
            return FileBytePtr.Null;
        }
        // Needs LoadControlCharaPack1 to have chosen a variant first.
        if (dq_mainchara.g_NowCtrlExtMotType < 0)
        {
            return FileBytePtr.Null;
        }
        CCharacter2 old_chara = scene.GetCharacter(prev_id);
        dq_mainchara.DeleteControlCharaExtMot(old_chara);
        string pack_path;
        dq_mainchara.GetControlCharaExtPackFile(chara_no, out pack_path, dq_mainchara.g_NowCtrlExtMotType);
        FileBytePtr read_buf = (FileBytePtr)(scene.GetReadBufferEasy());
        // A caller's buffer overrides the scene's read buffer.
        if (ext_read_buf)
        {
            read_buf = (FileBytePtr)(ext_read_buf);
        }
        // The sync path builds at once; the async path only starts the read and the caller must
        // call BuildControlCharaPack once it completes.
        if (!async)
        {
            if (file.LoadFile2(pack_path, ref read_buf))
            {
                dq_mainchara.BuildControlCharaPack(scene, read_buf, chara_no);
            }
            else
            {
                return FileBytePtr.Null;
            }
        }
        else
        {
            if (!file.LoadFileBG(pack_path, ref read_buf))
            {
                return FileBytePtr.Null;
            }
        }
        return read_buf;
    }
    /// <summary>
    /// Returns the pack path for the current variant, or null when none is chosen.
    /// </summary>
    public static string LoadControlCharaPack2_name(int chara_no)
    {
        if (dq_mainchara.g_NowCtrlExtMotType < 0)
        {
            return null;
        }
        string pack_path;
        dq_mainchara.GetControlCharaExtPackFile(chara_no, out pack_path, dq_mainchara.g_NowCtrlExtMotType);
        return pack_path;
    }
    /// <summary>
    /// Loads every .chr in the pack, at most 16, into the controlled character with outline off,
    /// all on the ext stack.
    /// </summary>
    public static void BuildControlCharaPack(CScene scene, FileBytePtr read_buf, int chara_no)
    {
        mgCStack ext_stack = dq_mainchara.MainCtrlExMapStack;
        // Clearing first means the new pack replaces the previous one's data.
        ext_stack.Clear();
        CCharacter2 chr = scene.GetCharacter(chara_no);
        if (chr)
        {
            FileBytePtr[] chr_data = new FileBytePtr[16];
            int chr_num = file.GetPackFileExt(read_buf, "chr", chr_data, 16);
            for (int i = 0; i < chr_num; ++i)
            {
                btl_cmn.sLoadInfo.Init();
                btl_cmn.sLoadInfo.info = mloop._chara_build_cfgname;
                btl_cmn.sLoadInfo.ol_flag = false;
                btl_cmn.sLoadInfo.pack = chr_data[i];
                btl_cmn.sLoadInfo.model_stack = ext_stack;
                btl_cmn.sLoadInfo.motion_stack = ext_stack;
                chr.LoadChrFile(btl_cmn.sLoadInfo);
            }
        }
    }
    /// <summary>
    /// Removes the control base, torch and IDs 100 to 117 from chara.
    /// </summary>
    public static void DeleteControlCharaExtMot(CCharacter2 chara)
    {
        dq_mainchara.DeleteExtCharaData(chara, DEF_DQ_MOTID.DQ_MOTID_CTRLBASE);
        dq_mainchara.DeleteExtCharaData(chara, DEF_DQ_MOTID.DQ_MOTID_TORCH);
        for (int i = 0; i < 18; ++i)
        {
            dq_mainchara.DeleteExtCharaData(chara, (DEF_DQ_MOTID)(100 + i));
        }
    }
    /// <summary>
    /// Replaces cid's battle-in motion data with the pack at read_buf; cid must be 0 to 3, since it
    /// indexes MainCharaBtlInStack.
    /// </summary>
    public static void BuildBtlInMotion(CScene scene, int cid, FileBytePtr read_buf)
    {
        if (!scene || !read_buf)
        {
            return;
        }
        CCharacter2 chara = scene.GetCharacter(cid);
        if (!chara)
        {
            return;
        }
        // Stack cleared and old data deleted before loading, so only one battle-in set is held at
        // a time.
        mgCStack st = dq_mainchara.MainCharaBtlInStack[cid];
        st.Clear();
        dq_mainchara.DeleteExtCharaData(chara, DEF_DQ_MOTID.DQ_MOTID_BTLIN);
        btl_cmn.sLoadInfo.Init();
        btl_cmn.sLoadInfo.pack = read_buf;
        btl_cmn.sLoadInfo.info = mloop._chara_build_cfgname;
        btl_cmn.sLoadInfo.model_stack = st;
        btl_cmn.sLoadInfo.motion_stack = st;
        btl_cmn.sLoadInfo.ol_flag = true;
        chara.LoadChrFile(btl_cmn.sLoadInfo);
    }
    public static void ResetMainCharaDAPosition(dqCScene scene, int cid)
    {
        if (!scene)
        {
            return;
        }
        if (cid < 0 || 3 < cid)
        {
            return;
        }
        CCharacter2[] equip_chara = new CCharacter2[4];
        dq_mainchara.GetSceneMainEquipChara(scene, cid, equip_chara);
    }
    /// <summary>
    /// Loads one .chr into chara with model and motion sharing the same stack; overwrites the
    /// shared btl_cmn.sLoadInfo.
    /// </summary>
    public static void EasyLoadChrFile(CCharacter2 chara, FileBytePtr adr, mgCStack stack, bool outline = true)
    {
        btl_cmn.sLoadInfo.Init();
        btl_cmn.sLoadInfo.pack = adr;
        btl_cmn.sLoadInfo.info = mloop._chara_build_cfgname;
        btl_cmn.sLoadInfo.model_stack = stack;
        btl_cmn.sLoadInfo.motion_stack = stack;
        btl_cmn.sLoadInfo.ol_flag = outline;
        chara.LoadChrFile(btl_cmn.sLoadInfo);
    }
    /// <summary>
    /// Valid only after LoadMainChara has built the table; ids outside 0 to 3 give null.
    /// </summary>
    public static CTurnHead GetMainCharaHead(int id)
    {
        if (id < 0 || 4 <= id)
        {
            return null;
        }
        return dq_mainchara.gMainCharaHead[id].m_TurnHead;
    }
    /// <summary>
    /// Turns off auto head turning and steps once so each head settles.
    /// </summary>
    public static void ResetMainCharaHead(dqCScene scene)
    {
        for (int i = 0; i < 4; ++i)
        {
            CTurnHead p = dq_mainchara.GetMainCharaHead(i);
            if (p)
            {
                p.SetAutoMode(CTurnHead.CTURN_TYPE.OFF);
                p.Step(scene);
            }
        }
    }
    /// <summary>
    /// Copies position, rotation and scale from chara1 to chara2; either being null does nothing.
    /// </summary>
    public static void SyncChara3DData(CCharacter chara1, CCharacter chara2)
    {
        if (!chara1 || !chara2)
        {
            return;
        }
        UnityEngine.Vector3 p = chara1.GetPosition();
        UnityEngine.Vector3 r = chara1.GetRotation();
        UnityEngine.Vector3 s = chara1.GetScale();
        chara2.SetPosition(p);
        chara2.SetRotation(r);
        chara2.SetScale(s);
    }
    /// <summary>
    /// Modes 0 and 1 store 0, mode 2 stores 1, and other modes keep the value; sub_id plays no
    /// part.
    /// </summary>
    public static void MainCharaDrawAttrSet(int mode, bool sub_id)
    {
        if (mode == 0)
        {
            for (int loop = 0; loop < 4; ++loop)
            {
                dq_mainchara.mainchara_draw_attr = 0;
            }
        }
        if (mode == 1)
        {
            dq_mainchara.mainchara_draw_attr = 0;
        }
        if (mode == 2)
        {
            dq_mainchara.mainchara_draw_attr = 1;
        }
    }
    /// <summary>
    /// chara_id plays no part, since one value serves all characters.
    /// </summary>
    public static int GetMainCharaDrawAttrSet(int chara_id)
    {
        return dq_mainchara.mainchara_draw_attr;
    }
    /// <summary>
    /// Stops the controlled character by zeroing its velocity.
    /// </summary>
    public static void ResetVector(dqCScene scene)
    {
        if (!scene)
        {
            return;
        }
        CCharacter2 chr = scene.GetControlChara();
        if (chr)
        {
            chr.SetVelo(UnityEngine.Vector3.zero);
        }
    }
    /// <summary>
    /// Sets foot SE number -1 on each of bodies 0 to 3 that exist.
    /// </summary>
    public static void ResetMainCharaFootSe(dqCScene scene)
    {
        for (int i = 0; i < 4; ++i)
        {
            CCharacter2 chr = scene.GetCharacter(i);
            if (!chr)
            {
                continue;
            }
            chr.SetFootSeNo(-1);
        }
    }
    /// <summary>
    /// Builds the weapon and saya characters of cid from an item pack onto stack, then records wid
    /// in slot 0.
    /// </summary>
    public static void BuildWeaponChara(int cid, int wid, dqCScene scene, FileBytePtr read_buff, mgCStack stack)
    {
        CCharacter2[] equip_chara = new CCharacter2[4];
        dq_mainchara.GetSceneMainEquipChara(scene, cid, equip_chara);
        // Texture block 84+3*cid belongs to this weapon; it is freed before the load so new
        // textures replace the old ones.
        int wep_header = 84 + cid * 3;
        string[] skintex_name = new string[4] { "a", "b", "c", "d" };
        FileBytePtr[] wep_pack = new FileBytePtr[2];
        dq_mainchara.GetWeaponPackFileBuff(cid, wid, read_buff, wep_pack);
        int block_no1 = wep_header;
        stack.Clear();
        mgCTextureManager texman = mglib.mgGetTextureManager();
        texman.DeleteBlock(block_no1);
        // Suffix "a" to "d" per character is applied during both loads and cleared afterwards.
        texman.TextureNameCat(skintex_name[cid]);
        btl_cmn.sLoadInfo.Init();
        btl_cmn.sLoadInfo.pack = wep_pack[0];
        btl_cmn.sLoadInfo.info = mloop._chara_build_cfgname;
        btl_cmn.sLoadInfo.model_stack = stack;
        btl_cmn.sLoadInfo.motion_stack = stack;
        btl_cmn.sLoadInfo.ol_flag = true;
        if (wep_pack[0])
        {
            equip_chara[1].LoadChrFile(btl_cmn.sLoadInfo);
            // The first motion of group 0 is set and one step run so the weapon starts posed.
            CMotionManager mmgr = equip_chara[1].GetMotionManager();
            string mot_name = mmgr.GetMotionName(0, 0);
            if (mot_name != null)
            {
                equip_chara[1].SetMotion(mot_name, MTN.NO_INT);
            }
            equip_chara[1].Step(1.0f);
        }
        else
        {
            UnityEngine.Debug.LogWarning("not find wep model!!!\n");
        }
        // The saya reuses the same load info, with only the pack changed.
        btl_cmn.sLoadInfo.pack = wep_pack[1];
        if (wep_pack[1])
        {
            equip_chara[2].LoadChrFile(btl_cmn.sLoadInfo);
        }
        else
        {
            UnityEngine.Debug.LogWarning("not find saya model!!!\n");
        }
        texman.TextureNameCat(null);
        // StepScene runs after recording so the manager sees the new item.
        EquipListMan.SetItemNo(cid, 0, wid);
        EquipListMan.StepScene(scene);
    }
    /// <summary>
    /// Builds the shield of cid from read_buff, sets ShieldId on the body and reattaches equipment.
    /// </summary>
    public static void BuildShieldChara(int cid, int sid, dqCScene scene, FileBytePtr read_buff, mgCStack stack)
    {
        stack.Clear();
        // A stack with no buffer, as after AllocMainCharaShieldStack with onoff false, skips the
        // build.
        if (0 < stack.GetSize())
        {
            CCharacter2[] equip_chara = new CCharacter2[4];
            dq_mainchara.GetSceneMainEquipChara(scene, cid, equip_chara);
            CCharacter2 c_shield = equip_chara[3];
            c_shield.Initialize(true);
            dq_mainchara.EasyLoadChrFile(c_shield, read_buff, stack);
            CCharacter2 c_main = scene.GetCharacter(cid);
            c_main.ShieldId = sid;
            dq_mainchara.AttachMainCharaEquipment(scene, cid);
            // The weapon and saya slots are shown again when the body is active; the shield slot
            // is left to EquipDrawOnOff.
            if (scene.IsActive(SCNID.CHARA, cid))
            {
                scene.SetActive(SCNID.CHARA, 8 + cid * 3);
                scene.SetActive(SCNID.CHARA, 8 + cid * 3 + 1);
            }
        }
    }
    /// <summary>
    /// Resets the body's Unity nodes, then reattaches equipment so the parts follow the new frames.
    /// </summary>
    public static void UnityRemodel(CScene scene, int cid)
    {
        CCharacter2 chr = scene.GetCharacter(cid);
        chr.UnityResetNode();
        dq_mainchara.SetReferenceCharaParts(scene, cid);
    }
}
