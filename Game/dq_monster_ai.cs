/// <summary>
/// Holds the static tables and small helpers the monster AI reads in battle. States are single bits
/// of a long status word: action_status_name names each bit, and g_aStatusFlags, read by
/// GetStatusOnOff, holds the on/off rules for each state, indexed by bit position. AIRandF and
/// AIRandI turn Conversion.rand() into values within a range. The _g_ accessors forward stat, HP
/// and MP reads to BTL_CHARA_INFO. The convert_ functions remap effect, sub-effect and sub-status
/// ids by unit id or unit category.
/// </summary>
public static class dq_monster_ai
{
    public const int CALL_UNIT_MAX = 2;

    /// <summary>
    /// Holds one entry per status bit, from 2 (bit 1) up to 274877906944 (bit 38), in ascending
    /// order; g_aStatusFlags row 0, whose on is 0, has no entry here.
    /// </summary>
    public static readonly ACTION_STATUS_NAME[] action_status_name = new ACTION_STATUS_NAME[]
    {
        new ACTION_STATUS_NAME(ACTION_STATUS_E.DEAD,2,"死亡","死"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.ASTRON,4,"アストロン",null),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.PARALYSIS,8,"麻痺","痺"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.SLEEP,16,"眠り","眠"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.SPIRITUALS,32,"せいれいのうた",null),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.MANUSA,64,"マヌーサ","マヌ"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.CLOUD_DUST,128,"すなけむり","すな"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.GLARE,256,"まぶしいひかり","ま光"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.BIKILT,512,"バイキルト","バイ"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.FUBAHA,1024,"フバーハ","フバ"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.MAHOKANTA,2048,"マホカンタ","魔反"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.ACCUMULATE,4096,"ためる","ため"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.GUARD,8192,"ぼうぎょ系","防"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.ODORIFUUJI,16384,"おどりふうじ","踊封"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.MAHOTON,32768,"マホトーン","魔封"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.DRAGORAM,65536,"ドラゴラム",null),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.MOSYASU,131072,"モシャス",null),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.CONFUSE,262144,"こんらん","混"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.SKIPTURN,524288,"1ターン休み","休"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.MAGICBARRIER,1048576,"マジックバリア","魔バ"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.POISON_HIGH,2097152,"猛毒","猛毒"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.POISON,4194304,"毒","毒"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.CHG_DEFENCE,8388608,"守備力変化","守変"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.CHG_AGILITY,16777216,"すばやさ変化","早変"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.CURSE,33554432,"呪い","呪"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.FIRESHIELD,67108864,"ほのおの盾","炎盾"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.ICESHIELD,134217728,"こおりの盾","氷盾"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.BUKIMI_HIKARI,268435456,"ぶきみな光","ぶ光"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.KOORITSUKI,536870912,"凍りつき",null),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.HANKILT,1073741824,"ハンキルト",null),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.MIGAWARI,2147483648,"みがわり",null),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.TENCHI_KAMAE,4294967296,"天地のかまえ",null),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.CHG_FOOL,8589934592,"知能バカ状態",null),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.DODESUGATEN,17179869184,"ドデスガテン",null),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.PESUKATORE,34359738368,"ペスカトレ","ペス"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.DIVINE_SPELL,68719476736,"ディバインスペル","デ魔"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.DARK_SONG,137438953472,"暗闇の歌","暗歌"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.DARK_BARRIER,274877906944,"闇の結界","闇結"),
    };


    /// <summary>
    /// Display names for sub-states; every entry here has type SKIPTURN, so these are the named
    /// variants filed under that state.
    /// </summary>
    public static readonly ACTION_SUBSTATUS_NAME[] action_substatus_name = new ACTION_SUBSTATUS_NAME[]
    {
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN,ACTION_SUBSTATUS_E.ODOROKI,"驚き"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN,ACTION_SUBSTATUS_E.UTTORI,"うっとり…"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN,ACTION_SUBSTATUS_E.MIBURUI,"みぶるい"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN,ACTION_SUBSTATUS_E.WARAI,"わらう"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN,ACTION_SUBSTATUS_E.ODOROKI2,"腰を抜かす"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN,ACTION_SUBSTATUS_E.RYUJIN_FUIN,"竜神の封印"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN,ACTION_SUBSTATUS_E.NOROI,"呪い"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN,ACTION_SUBSTATUS_E.KOROBI,"ころんでもがく"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN,ACTION_SUBSTATUS_E.KUBIWA,"首輪"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN,ACTION_SUBSTATUS_E.IBARA,"いばらしばり"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN,ACTION_SUBSTATUS_E.UTTORI2,"うっとり！"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN,ACTION_SUBSTATUS_E.TOMADOU,"とまどう"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN,ACTION_SUBSTATUS_E.ODORI,"おどる"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN,ACTION_SUBSTATUS_E.KOROBI2,"立ち上がれない"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN,ACTION_SUBSTATUS_E.ODOROKI3,"すくみあがる"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN,ACTION_SUBSTATUS_E.KOORITSUKI,"凍りつき"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN,ACTION_SUBSTATUS_E.MITORERU,"みとれる"),
    };

    /// <summary>
    /// Indexed by status number: row i has on equal to 1 &lt;&lt; i, and row 0 has on 0. condition
    /// is 0 in every row. Rows 0 and 1 use off = -1, a long with all 64 bits set. Some rows clear
    /// each other: the 512 (BIKILT) row lists 1073741824, the HANKILT bit, in off, and the HANKILT
    /// row lists 512. The FIRESHIELD and ICESHIELD rows each list the other's bit plus 1024
    /// (FUBAHA).
    /// </summary>
    public static readonly SET_STATUS_FLAGS[] g_aStatusFlags = new SET_STATUS_FLAGS[]
    {
        new SET_STATUS_FLAGS(0,-1,0,0),
        new SET_STATUS_FLAGS(2,-1,2,0),
        new SET_STATUS_FLAGS(4,23622852656,2,0),
        new SET_STATUS_FLAGS(8,23623118896,6,0),
        new SET_STATUS_FLAGS(16,23622856736,14,0),
        new SET_STATUS_FLAGS(32,0,6,0),
        new SET_STATUS_FLAGS(64,0,6,0),
        new SET_STATUS_FLAGS(128,0,6,0),
        new SET_STATUS_FLAGS(256,0,6,0),
        new SET_STATUS_FLAGS(512,1073741824,6,0),
        new SET_STATUS_FLAGS(1024,201326592,6,0),
        new SET_STATUS_FLAGS(2048,0,6,0),
        new SET_STATUS_FLAGS(4096,0,524318,0),
        new SET_STATUS_FLAGS(8192,0,786462,0),
        new SET_STATUS_FLAGS(16384,0,6,0),
        new SET_STATUS_FLAGS(32768,0,6,0),
        new SET_STATUS_FLAGS(65536,32,6,0),
        new SET_STATUS_FLAGS(131072,32,6,0),
        new SET_STATUS_FLAGS(262144,23622328352,6,0),
        new SET_STATUS_FLAGS(524288,23622332448,14,0),
        new SET_STATUS_FLAGS(1048576,68987912192,6,0),
        new SET_STATUS_FLAGS(2097152,4194304,6,0),
        new SET_STATUS_FLAGS(4194304,0,2097158,0),
        new SET_STATUS_FLAGS(8388608,0,2,0),
        new SET_STATUS_FLAGS(16777216,0,2,0),
        new SET_STATUS_FLAGS(33554432,0,2,0),
        new SET_STATUS_FLAGS(67108864,134218752,6,0),
        new SET_STATUS_FLAGS(134217728,67109888,6,0),
        new SET_STATUS_FLAGS(268435456,68720525312,6,0),
        new SET_STATUS_FLAGS(536870912,0,30,0),
        new SET_STATUS_FLAGS(1073741824,512,6,0),
        new SET_STATUS_FLAGS(2147483648,0,6,0),
        new SET_STATUS_FLAGS(4294967296,0,6,0),
        new SET_STATUS_FLAGS(8589934592,0,6,0),
        new SET_STATUS_FLAGS(17179869184,0,6,0),
        new SET_STATUS_FLAGS(34359738368,0,6,0),
        new SET_STATUS_FLAGS(68719476736,269484032,6,0),
        new SET_STATUS_FLAGS(137438953472,0,6,0),
        new SET_STATUS_FLAGS(274877906944,0,6,0),
    };


    /// <summary>
    /// 別のステートが on になってたら別のステートに入れない、とかの条件
    /// </summary>
    public static void GetStatusOnOff(int iStatus, out long on, out long off)
    {
        // Indexes the table directly with no range check, so an iStatus outside 0..38 throws
        // IndexOutOfRangeException. mask and condition are not passed out. Example: iStatus 9
        // yields on 512 and off 1073741824.
        SET_STATUS_FLAGS flag = g_aStatusFlags[iStatus];
        on = flag.on;
        off = flag.off;
    }

    /// <summary>
    /// Shared default-constructed instance; readonly stops the field from being reassigned.
    /// </summary>
    public static readonly BTL_AI_PARAM zeroAIParam = new BTL_AI_PARAM();

    /// <summary>
    /// Shared instance built by the parameterless constructor, so its fields hold their defaults;
    /// ACTION_CHAR_LIST is a class, so every reader sees the same object.
    /// </summary>
    public static ACTION_CHAR_LIST _zeroActionList = new ACTION_CHAR_LIST();

    /// <summary>
    /// These are ushort to match ACTION_CHAR_LIST.priority, whose comment treats 0 as immediate;
    /// LAST at 65000 stays below the ushort maximum of 65535.
    /// </summary>
    public const ushort ACTION_PRIORITY_NORMAL = 50;
    public const ushort ACTION_PRIORITY_SHIFT = 1000;
    public const ushort ACTION_PRIORITY_LAST = 65000;

    /// <summary>
    /// lf から rf の範囲の float
    /// </summary>
    public static float AIRandF(float lf, float rf = 0)
    {
        // Equal bounds return at once without calling rand(). With the default rf of 0, AIRandF(x)
        // picks between x and 0, and AIRandF(0) returns 0.
        if (lf == rf) return lf;
        // The factor equals 1/32767, so a rand() result of 32767 gives exactly 1.0.
        float zero_one = 0.0000305185095059589f * Conversion.rand();
        // rnd_span is negative when rf < lf, so the result then runs down from lf toward rf.
        // Example: lf 2, rf 6, zero_one 0.5 gives 2 + 4 * 0.5 = 4.
        float rnd_span = rf - lf;
        return lf + (rnd_span * zero_one);
    }

    /// <summary>
    /// li <= 戻り値 <= ri の int
    /// </summary>
    public static int AIRandI(int li, int ri = 0)
    {
        // As in AIRandF, a one-value range returns without calling rand(); AIRandI(n) with the
        // default ri of 0 draws between 0 and n.
        if (li == ri) return li;
        float zero_one = 0.0000305185095059589f * Conversion.rand();
        int rnd_max;
        int rnd_seed;
        // The bounds are sorted, so argument order does not matter: AIRandI(3, 1) and AIRandI(1,
        // 3) share one range.
        if (li < ri)
        {
            rnd_seed = li;
            rnd_max = ri;
        }
        else
        {
            rnd_max = li;
            rnd_seed = ri;
        }
        // Adding 0.999 makes the upper bound reachable after truncation. For 1..3, rnd_val is
        // 2.999: zero_one 1.0 gives (int)2.999 = 2 and a result of 3, while zero_one 0 gives 1.
        // Because rnd_val stays below the next whole number, the result never passes rnd_max while
        // zero_one is at most 1.
        float rnd_val = rnd_max - rnd_seed + 0.999f;
        return rnd_seed + (int)(rnd_val * zero_one);
    }

    public static int _g_getMaxHPOrg(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.GetHpMaxOrg();
    }

    public static int _g_getMaxHP(BTL_CHARA_INFO pCharInfo)
    {
        // The maximum comes back through the ref argument, not through the return value.
        int max = 0;
        pCharInfo.GetHp(ref max);
        return max;
    }

    public static int _g_getCurrentHP(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.GetHp();
    }

    public static void _g_addHP(BTL_CHARA_INFO pCharInfo, int addHP)
    {
        // The HP after the change is written to after and then dropped; this helper returns
        // nothing.
        int after = 0;
        pCharInfo.AddHp(addHP, ref after);
    }

    public static int _g_getMaxMPOrg(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.GetMpMaxOrg();
    }

    public static int _g_getMaxMP(BTL_CHARA_INFO pCharInfo)
    {
        int max = 0;
        pCharInfo.GetMp(ref max);
        return max;
    }

    public static int _g_getCurrentMP(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.GetMp();
    }

    public static int _g_getUseMP(BTL_CHARA_INFO pCharInfo, int use_mp)
    {
        return pCharInfo.GetUseMp(use_mp);
    }

    public static bool _g_checkUseMP(BTL_CHARA_INFO pCharInfo, int use_mp)
    {
        return pCharInfo.CheckUseMP(use_mp);
    }

    /// <summary>
    /// mpara とか
    /// </summary>
    public static int _g_getLevel(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.sts_param.level;
    }

    /// <summary>
    /// mpara とか
    /// </summary>
    public static int _g_getStrengthOrg(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.GetStrengthOrg();
    }

    /// <summary>
    /// mpara とか
    /// </summary>
    public static int _g_getStrength(BTL_CHARA_INFO pCharInfo)
    {
        // Each stat array in sts_param is read at two indexes: the plain getter reads index 0 and
        // the Current getter reads index 1. The Org getters call a BTL_CHARA_INFO method instead,
        // and power and defence have no Org getter here.
        return pCharInfo.sts_param.tikara[0];
    }

    /// <summary>
    /// mpara とか
    /// </summary>
    public static int _g_getCurrentStrength(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.sts_param.tikara[1];
    }

    /// <summary>
    /// mpara とか
    /// </summary>
    public static int _g_getStaminaOrg(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.GetStaminaOrg();
    }

    /// <summary>
    /// mpara とか
    /// </summary>
    public static int _g_getStamina(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.sts_param.stamina[0];
    }

    /// <summary>
    /// mpara とか
    /// </summary>
    public static int _g_getCurrentStamina(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.sts_param.stamina[1];
    }

    /// <summary>
    /// mpara とか
    /// </summary>
    public static int _g_getWisdomOrg(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.GetWisdomOrg();
    }

    /// <summary>
    /// mpara とか
    /// </summary>
    public static int _g_getWisdom(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.sts_param.wisdom[0];
    }

    /// <summary>
    /// mpara とか
    /// </summary>
    public static int _g_getCurrentWisdom(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.sts_param.wisdom[1];
    }

    /// <summary>
    /// mpara とか
    /// </summary>
    public static int _g_getAgilityOrg(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.GetAgilityOrg();
    }

    /// <summary>
    /// mpara とか
    /// </summary>
    public static int _g_getAgility(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.sts_param.agility[0];
    }

    /// <summary>
    /// mpara とか
    /// </summary>
    public static int _g_getCurrentAgility(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.sts_param.agility[1];
    }

    /// <summary>
    /// mpara とか
    /// </summary>
    public static int _g_getPower(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.sts_param.power[0];
    }

    /// <summary>
    /// mpara とか
    /// </summary>
    public static int _g_getCurrentPower(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.sts_param.power[1];
    }

    /// <summary>
    /// mpara とか
    /// </summary>
    public static int _g_getDefence(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.sts_param.defence[0];
    }

    /// <summary>
    /// mpara とか
    /// </summary>
    public static int _g_getCurrentDefence(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.sts_param.defence[1];
    }

    /// <summary>
    /// ACTION_STATUS_E を flag
    /// </summary>
    public static long _g_getCurrentStatus(BTL_CHARA_INFO pCharInfo)
    {
        // Returns the whole status word; a single state is tested by ANDing with its bit from
        // action_status_name, e.g. & 512 for BIKILT.
        return pCharInfo.ai_params.status_flag;
    }

    public static ACTION_SUBSTATUS_E _g_getCurrentSubstatus(BTL_CHARA_INFO pCharInfo, int status_id)
    {
        // Sub-states are stored per sub-status type rather than per status, so the status id is
        // mapped to a type index before substatus is read.
        int sstype = dq_battle.monsterAI.convStatusToSubStatusType(status_id);
        return pCharInfo.ai_params.substatus[sstype];
    }

    public static int _g_getTameLevel(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.GetTameLevel();
    }

    public static ACTION_EFFECT_E convert_effect(int unit_id, ACTION_EFFECT_E effect_id, ACTION_SUBEFFECT_E subeffect_id)
    {
        // Only the PATH_1 effect paired with the AI_NO_MONOGATARI sub-effect is remapped; every
        // other pair returns effect_id unchanged.
        if (effect_id == ACTION_EFFECT_E.PATH_1 && subeffect_id == ACTION_SUBEFFECT_E.AI_NO_MONOGATARI)
        {
            // Unit 1000 turns the effect into KONRAN and unit 1003 into NEMURI. Units 1001, 1002
            // and any other unit keep PATH_1, and convert_subeffect gives them their own
            // sub-effect instead.
            if (unit_id == 1000)
                effect_id = ACTION_EFFECT_E.KONRAN;

            else if (unit_id == 1003)
                effect_id = ACTION_EFFECT_E.NEMURI;

            else if (unit_id == 1001 || unit_id == 1002)
                return effect_id;
        }
        return effect_id;
    }

    public static ACTION_SUBEFFECT_E convert_subeffect(int unit_id, ACTION_EFFECT_E effect_id, ACTION_SUBEFFECT_E subeffect_id)
    {
        if (effect_id == ACTION_EFFECT_E.PATH_1)
        {
            // ODOROKI is split by the unit's category: HERO units get ODOROKI2 and every other
            // category gets ODOROKI3. convert_substatus applies the same split to sub-statuses.
            if (subeffect_id == ACTION_SUBEFFECT_E.ODOROKI)
            {
                if (btl_chrinfo.get_unit_category(unit_id) == UNIT_CATEGORY.HERO)
                    subeffect_id = ACTION_SUBEFFECT_E.ODOROKI2;
                else
                    subeffect_id = ACTION_SUBEFFECT_E.ODOROKI3;
            }
            else if (subeffect_id == ACTION_SUBEFFECT_E.AI_NO_MONOGATARI)
            {
                // Units 1000 and 1003 keep AI_NO_MONOGATARI, matching convert_effect, which
                // changes their effect id instead. 1001 becomes WARAI, and 1002 and any other unit
                // become UTTORI2. So unit 1000 ends with effect KONRAN and sub-effect
                // AI_NO_MONOGATARI.
                if (unit_id == 1000 || unit_id == 1003)
                    return subeffect_id;
                else if (unit_id == 1001)
                    subeffect_id = ACTION_SUBEFFECT_E.WARAI;
                else if (unit_id == 1002)
                    subeffect_id = ACTION_SUBEFFECT_E.UTTORI2;
                else
                    subeffect_id = ACTION_SUBEFFECT_E.UTTORI2;
            }
        }
        return subeffect_id;
    }

    public static ACTION_SUBSTATUS_E convert_substatus(int unit_id, int status_id, ACTION_SUBSTATUS_E substatus_id)
    {
        // 19 is the g_aStatusFlags row whose on bit is 524288, the bit action_status_name lists
        // for SKIPTURN, the type under which action_substatus_name files ODOROKI2 and ODOROKI3.
        // Any other status or sub-status comes back unchanged.
        if (status_id == 19 && substatus_id == ACTION_SUBSTATUS_E.ODOROKI)
        {
            if (btl_chrinfo.get_unit_category(unit_id) == UNIT_CATEGORY.HERO)
                substatus_id = ACTION_SUBSTATUS_E.ODOROKI2;
            else
                substatus_id = ACTION_SUBSTATUS_E.ODOROKI3;
        }
        return substatus_id;
    }
}
