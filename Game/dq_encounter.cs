/// <summary>
/// Binary loaders for encounter data, plus static checks used when an encounter is set up. Each
/// Load method reads its fields from a shared BytePtr passed by ref, and the pointer is left just
/// past what was read, so the next record can be loaded with the same pointer. Loads must be called
/// in the order the records appear in the data. The header is read first and holds eight 32-bit
/// values that follow the version info and a 16-byte type string. Tile, special party, table and
/// area code records are read as fixed-size blocks. The static helpers compare party widths against
/// per-area limits and gate one encounter on a map counter and an item.
/// </summary>
public class ENCOUNT_TILE_HEADER
{
    public CVersionInfo VersionInfo;

    public string szFileType;

    public int cTileData;

    public int cTileOffset;

    public int cSpData;

    public int cSpOffset;

    public int cTableData;

    public int cTableOffset;

    public int cTileNoData;

    public int cTileNoOffset;

    public sbyte[] zeroPadding = new sbyte[0];

    /// <summary>
    /// Fields are read in file order, so the order of these calls must match the binary layout.
    /// </summary>
    public void Load(ref BytePtr data)
    {
        this.VersionInfo = new CVersionInfo();
        this.VersionInfo.Load(ref data);
        // The type string takes exactly 16 bytes, so the eight integers that follow start at a
        // fixed distance after the version info.
        this.szFileType = data.GetString(16);
        this.cTileData = data.GetInt32();
        this.cTileOffset = data.GetInt32();
        this.cSpData = data.GetInt32();
        this.cSpOffset = data.GetInt32();
        this.cTableData = data.GetInt32();
        this.cTableOffset = data.GetInt32();
        this.cTileNoData = data.GetInt32();
        this.cTileNoOffset = data.GetInt32();
        data.GetSByteArray(this.zeroPadding);
    }
}

public class ENCOUNT_TILE
{
    public byte level;

    public byte iFirstAtkMagnify;

    public byte iStepMagnify;

    public byte twoGroupRate;

    public byte threeGroupRate;

    public byte cMaxMonster;

    public byte time_band;

    public uint unique_id;

    public byte[] padding_8 = new byte[5];

    public ENCOUNT_GROUP_MULTI[] aMulti = new ENCOUNT_GROUP_MULTI[5];

    public ENCOUNT_GROUP_SINGLE[] aSingle = new ENCOUNT_GROUP_SINGLE[5];

    public ENCOUNT_GROUP_SPECIAL[] aSpecial = new ENCOUNT_GROUP_SPECIAL[1];

    public byte[] padding_8_2 = new byte[2];

    public byte[] padding_8_3 = new byte[4];

    /// <summary>
    /// Reads 64 bytes in all: 7 single bytes, 5 padding bytes, a 4-byte id, 20 bytes of multi
    /// groups, 20 bytes of single groups, 2 bytes of special group and 6 trailing padding bytes.
    /// </summary>
    public void Load(ref BytePtr data)
    {
        this.level = data.GetUInt8();
        this.iFirstAtkMagnify = data.GetUInt8();
        this.iStepMagnify = data.GetUInt8();
        this.twoGroupRate = data.GetUInt8();
        this.threeGroupRate = data.GetUInt8();
        this.cMaxMonster = data.GetUInt8();
        this.time_band = data.GetUInt8();
        // The 5 padding bytes come before unique_id in the file, even though the field is declared
        // after it.
        data.GetByteArray(this.padding_8);
        this.unique_id = data.GetUInt32();
        // Entries are structs in an array, so each one is filled in place without allocation.
        for (int i = 0; i < this.aMulti.Length; i++)
        {
            this.aMulti[i].appearRate = data.GetUInt8();
            this.aMulti[i].cMaxMonster = data.GetUInt8();
            this.aMulti[i].iMonster = data.GetUInt16();
        }
        for (int j = 0; j < this.aSingle.Length; j++)
        {
            this.aSingle[j].appearRate = data.GetUInt8();
            this.aSingle[j].iRange = data.GetUInt8();
            this.aSingle[j].iMonster = data.GetUInt16();
        }
        for (int k = 0; k < this.aSpecial.Length; k++)
        {
            this.aSpecial[k].appearRate = data.GetUInt8();
            this.aSpecial[k].iParty = data.GetUInt8();
        }
        // Both trailing padding arrays must be read even though they are not used here, or the
        // next tile would start 6 bytes early.
        data.GetByteArray(this.padding_8_2);
        data.GetByteArray(this.padding_8_3);
    }
}

public class ENCOUNT_SPECIAL_PARTY_INFO
{
    public ENCOUNT_SPECIAL_PARTY_INFO.DATA[] aGroup = new ENCOUNT_SPECIAL_PARTY_INFO.DATA[4];

    /// <summary>
    /// Reads 16 bytes: four groups of 4 bytes each.
    /// </summary>
    public void Load(ref BytePtr data)
    {
        for (int i = 0; i < this.aGroup.Length; i++)
        {
            this.aGroup[i].iMonster = data.GetUInt16();
            this.aGroup[i].iRange = data.GetUInt8();
            this.aGroup[i].dummy = data.GetUInt8();
        }
    }

    public struct DATA
    {
        public ushort iMonster;

        public byte iRange;

        /// <summary>
        /// dummy is read so that each entry stays 4 bytes long and the next group starts in the
        /// right place.
        /// </summary>
        public byte dummy;
    }
}

public class ENCOUNT_TABLE_INFO
{
    public float meterPerStep;

    public ushort[] aStep = new ushort[8];

    public ENCOUNT_TABLE_INFO.STRONG[] aFirstAtkMagnify = new ENCOUNT_TABLE_INFO.STRONG[4];

    public ushort[] aStepMagnify = new ushort[12];

    public ENCOUNT_TABLE_INFO.MORE[] aRange = new ENCOUNT_TABLE_INFO.MORE[12];

    /// <summary>
    /// meterPerStep is read last, after the arrays, whatever order the fields are declared in.
    /// </summary>
    public void Load(ref BytePtr data)
    {
        for (int i = 0; i < this.aStep.Length; i++)
        {
            this.aStep[i] = data.GetUInt16();
        }
        for (int j = 0; j < this.aFirstAtkMagnify.Length; j++)
        {
            this.aFirstAtkMagnify[j].player = data.GetUInt8();
            this.aFirstAtkMagnify[j].monster = data.GetUInt8();
        }
        for (int k = 0; k < this.aStepMagnify.Length; k++)
        {
            this.aStepMagnify[k] = data.GetUInt16();
        }
        for (int l = 0; l < this.aRange.Length; l++)
        {
            this.aRange[l].min = data.GetUInt8();
            this.aRange[l].max = data.GetUInt8();
        }
        this.meterPerStep = data.GetFloat();
    }

    public struct MORE
    {
        public byte min;

        public byte max;
    }

    public struct STRONG
    {
        public byte player;

        public byte monster;
    }
}

public class ENCOUNT_AREACODE_INFO
{
    public ushort code;

    public ushort num;

    public uint offset;

    /// <summary>
    /// Reads 8 bytes: two 16-bit values and then a 32-bit value.
    /// </summary>
    public void Load(ref BytePtr data)
    {
        this.code = data.GetUInt16();
        this.num = data.GetUInt16();
        this.offset = data.GetUInt32();
    }
}

public static class dq_encounter
{
    public const float encount_alpha = 50f;

    public const int ENC_MAX_GROUP_C = 4;

    public const float ENC_MEMORY_CHECK_FLT = 2150.4f;

    /// <summary>
    /// The action constants are distinct powers of two, so several of them can be combined in one
    /// int and tested separately with a bitwise AND.
    /// </summary>
    public const int ENC_ACTION_TOHEROSU = 1;

    public const int ENC_ACTION_SHINOBI = 2;

    public const int ENC_ACTION_RIDEOBJ = 4;

    public const int ENC_ACTION_SEISUI = 8;

    public const int ENC_ACTION_SEISUI_SUPER = 16;

    public static string _dbg_encount_info = string.Empty;

    /// <summary>
    /// total_width is the half width passed by PartyWidthCheck. Area 35 allows 160, and every other
    /// area allows 180.
    /// </summary>
    public static bool IsInRangeOfMonstersWidth1(float total_width, int area_code)
    {
        float max_width = 180f;
        if (area_code == 35)
        {
            max_width = 160f;
        }
        // The limit is inclusive. For example, a width of 170 passes in area 10 but fails in area
        // 35.
        return total_width <= max_width;
    }

    /// <summary>
    /// This adds the width to the monster side's current width and checks it against a fixed limit
    /// of 320.
    /// </summary>
    public static bool IsInRangeOfMonstersWidth2(float add_width, int area_code)
    {
        // The monster side's current width is taken from the battle character manager at the time
        // of the call, so the result depends on which monsters have already been added. For
        // example, with a current width of 250 and add_width of 80, the total is 330, which
        // exceeds 320, so the result is false. A total of exactly 320 still passes.
        float total_width = dq_battle.btlChrMan.GetSideWidth(GROUP_ABSID.MONSTER) + add_width;
        return total_width <= 320f;
    }

    /// <summary>
    /// Returns false only while map counter 32 is zero and item 351 is held. In every other case
    /// the encounter is allowed.
    /// </summary>
    public static bool CheckKairyuEncount()
    {
        bool result = true;
        int mapCounter = dq_main.SaveData.Scenario.GetMapCounter(32);
        // Because of the short-circuit &&, the item is looked up only when the counter is zero.
        // Any positive count of item 351 counts as holding it.
        if (mapCounter == 0 && 0 < dq_main.SaveData.UserData.IsHaveItem(351))
        {
            result = false;
        }
        return result;
    }
}
