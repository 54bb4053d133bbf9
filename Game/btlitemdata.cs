using System;

public static class btlitemdata {
  /// <summary>
  /// Parsed weapon table; replaced on every call to LoadBtlItemFileBin, and every getter below
  /// reads item data only through it.
  /// </summary>
  public static WEAPON_ITEM_FILEBIN weapon_file_bin = null;
  /// <summary>
  /// Cursor over the loaded file bytes; WEAPON_ITEM_FILEBIN.Load advances it through the header and
  /// all records.
  /// </summary>
  public static BytePtr wep_data_buff = BytePtr.Null;

  /// <summary>
  /// Creates the empty table before checking the buffer. If the buffer check or the file load
  /// fails, num stays 0, GetWeaponItemListInfo returns null for every id, and every getter returns
  /// its fallback value.
  /// </summary>
  public static void LoadBtlItemFileBin( FileBytePtr read_buff ) {
    weapon_file_bin = new WEAPON_ITEM_FILEBIN();
    if( !read_buff ) { return; }
    int size;

    // Only on a successful load is the buffer reinterpreted as a byte cursor and parsed. The parse
    // order must match the file layout exactly.
    if( file.LoadFile2( "btlitem5.bin", ref read_buff, out size ) ) {
      wep_data_buff = ( BytePtr )read_buff;
      weapon_file_bin.Load( ref wep_data_buff );
    }
  }

  private static WEAPON_LIST_INFO GetWeaponItemListInfo( int id ) {
    if( !weapon_file_bin ) { return null; }

    // Rejects negative ids and ids at or past num. For example, with num = 10, id 10 returns null
    // and id 9 returns the last record.
    if( id < 0 || weapon_file_bin.num <= id ) { return null; }
    return( weapon_file_bin.data[ id ] );
  }

  /// <summary>
  /// Returns 1 and fills arginf when the item has a weapon record, otherwise 0. Type and bit are
  /// reset first, so a miss leaves NONE and 0. value_i and value_f are not reset and keep whatever
  /// the caller left in them.
  /// </summary>
  public static int getItemDamageHosei( int item_no, ITEM_DMGHOSEI_INFO arginf ) {
    arginf.type = defbtlitem_param.WEPITEM_HOSEITYPE_.WEPITEM_HOSEITYPE_NONE;
    arginf.bit = 0;
    // Item numbers are first mapped to battle-item ids by itemdata.GetBtlItemNo, and that id
    // indexes the weapon table. Every getter below follows the same pattern.
    WEAPON_LIST_INFO winfo = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
    if( !winfo ) { return 0; }

    arginf.type    = ( defbtlitem_param.WEPITEM_HOSEITYPE_ )winfo.hosei_type;
    arginf.bit     = ( uint )winfo.damage_bit;
    arginf.value_i = winfo.hosei_val;
    float val      = arginf.value_i;
    // Scales the 9-bit field (0..511) by 255, so value_f ranges from 0 to about 2.004. For
    // example, hosei_val 128 gives about 0.502.
    arginf.value_f = val / 255.0f;
    return 1;
  }

  public static int getItemDamageFix( int item_no ) {
    WEAPON_LIST_INFO winfo = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
    if( !winfo ) { return 0; }

    // Raw 2-bit field (0..3). Only 0 and 1 have names in WEPITEM_DMGFIX_.
    return winfo.dm_fix;
  }

  public static defbtlitem_param.WEPITEM_DMGRYOU_ getItemDamageRyou( int item_no ) {
    WEAPON_LIST_INFO winfo = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
    if( !winfo ) { return defbtlitem_param.WEPITEM_DMGRYOU_.WEPITEM_DMGRYOU_NONE; }

    // A 3-bit field cast to the enum. Values 5..7 pass through as unnamed enum values.
    return ( defbtlitem_param.WEPITEM_DMGRYOU_ )winfo.dm_ryou;
  }

  public static int getItemBattleRange( int item_no ) {
    WEAPON_LIST_INFO winfo = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
    if( !winfo ) { return 0; }

    // Raw 3-bit field (0..7), returned unchanged. A missing item gives 0.
    return winfo.muchi;
  }

  public static float getItemDamageReturn( int item_no ) {
    WEAPON_LIST_INFO winfo = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
    if( !winfo ) { return 0f; }

    // dm_return has 2 bits, but the table holds 3 entries, so the data must keep it at 2 or below
    // or the indexing throws.
    return defbtlitem_param.btlitem_dmg_return_value[ winfo.dm_return ];
  }

  public static float getItemMikawashiRate( int item_no ) {
    WEAPON_LIST_INFO winfo = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
    if( !winfo ) { return 0f; }

    // All four values of the 2-bit field have entries. The rates are not ascending: index 3 (1/8)
    // is lower than index 2 (1/4).
    return defbtlitem_param.btlitem_mikawashi_rate[ winfo.mikawashi ];
  }

  public static int getItemAttackNum( int item_no ) {
    WEAPON_LIST_INFO winfo = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
    // The fallback is 1 attack, not 0. fukusuukai has 2 bits against a 2-entry table, so only 0
    // and 1 index safely.
    if( !winfo ) { return 1; }

    return defbtlitem_param.btlitem_attack_num[ winfo.fukusuukai ];
  }

  public static float getItemMahokantaRate( int item_no )	{
    WEAPON_LIST_INFO winfo = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
    if( !winfo ) { return 0f; }

    // A 1-bit field against a 2-entry table, so every value has an entry.
    return defbtlitem_param.btlitem_mahokanta_rate[ winfo.mahokanta ];
  }

  public static float getItemMahokiteRate( int item_no ) {
    WEAPON_LIST_INFO winfo = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
    if( !winfo ) { return 0f; }

    // 2-bit field against a 3-entry table; the value 3 would throw.
    return defbtlitem_param.btlitem_mahokite_rate[ winfo.mahokite ];
  }

  public static float getItemMitoreruRate( int item_no ) {
    WEAPON_LIST_INFO winfo = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
    if( !winfo ) { return 0f; }

    // 2-bit field against a 3-entry table; the value 3 would throw.
    return defbtlitem_param.btlitem_mitoreru_rate[ winfo.mitoreru ];
  }

  public static float getItemMissRate( int item_no ) {
    WEAPON_LIST_INFO winfo = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
    if( !winfo ) { return 0f; }

    return defbtlitem_param.btlitem_action_miss_rate[ winfo.miss ];
  }

  public static float getItemKaishinRateUp( int item_no ) {
    WEAPON_LIST_INFO winfo = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
    // The fallback is a neutral multiplier of 1, matching table entry 0, so callers can always
    // multiply by the result.
    if( !winfo ) { return 1f; }

    return defbtlitem_param.btlitem_kaishin_uprate[ winfo.kaishin_up ];
  }

  public static int getItemRoundAfterHP( int item_no ) {
    WEAPON_LIST_INFO winfo = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
    if( !winfo ) { return 0; }

    // A 1-bit flag selecting 0 or 30 from the table.
    return defbtlitem_param.btlitem_dmg_round_after_hp[ winfo.round_fin_hp_add ];
  }

  /// <summary>
  /// Both outputs are reset first, so a false result always leaves rate 0 and effect id 0. The
  /// method reports true only when both the rate and the effect id are positive.
  /// </summary>
  public static bool getItemSkipturn( int item_no, ITEM_SKIPTURN_INFO arginf ) {
    arginf.rate                = 0f;
    arginf.action_subeffect_id = 0;
    WEAPON_LIST_INFO winfo = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
    if( !winfo ) { return false; }

    // skipturn_rate is 8 bits (0..255) but the table has 8 entries, so values above 7 throw. For
    // example, index 3 gives a rate of 1/4; with skipturn_effect 12 the method returns true.
    arginf.rate                = defbtlitem_param.btlitem_skipturn_rate[ winfo.skipturn_rate ];
    arginf.action_subeffect_id = winfo.skipturn_effect;
    if( arginf.rate > 0f && arginf.action_subeffect_id > 0 ) { return true; }

    return false;
  }

  public static int getItemSpellDefence( int item_no, int spell_kind ) {
    WEAPON_LIST_INFO winfo = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
    // -1 is also what a zero nibble yields, so callers cannot tell a missing item from an unset
    // entry.
    if( !winfo ) { return -1; }

    // Each of the 4 ints packs 8 spell kinds at 4 bits each, of which the low 3 bits are used.
    // That gives kinds 0..31 and results -1..6. For example, kind 10 reads int 1 shifted by 8; a
    // nibble of 3 returns 2.
    return ( ( winfo.chg_spell_defence[ spell_kind/8] >> ( ( spell_kind%8)* 4 ) ) & 7 ) - 1;
  }
};

/// <summary>
/// One weapon record: four packed words plus four ints of spell-defence nibbles. Each property
/// reads or writes a slice as (word, start bit, bit count), and each word's slices tile exactly 32
/// bits.
/// </summary>
public class WEAPON_LIST_INFO : BitField {
  private const int SPELL_DEFFECE_NUM = 4;

  /// <summary>
  /// Filled from 32-bit reads, so only the low 32 bits are covered by the property slices.
  /// </summary>
  private ulong[] param;
  /// <summary>
  /// 4 ints × 8 nibbles serve getItemSpellDefence for spell kinds 0..31.
  /// </summary>
  public int[] chg_spell_defence;

  public WEAPON_LIST_INFO() {
    param             = new ulong[ 4 ];
    chg_spell_defence = new int[ SPELL_DEFFECE_NUM ];
  }

  public int hosei_type {
    get { return GetBitValue( param[ 0 ], 0, 3 ); }
    set { param[ 0 ] = SetBitValue( param[ 0 ], 0,  3, value ); }
  }
  public int hosei_val {
    get { return GetBitValue( param[ 0 ], 3, 9 ); }
    set { param[ 0 ] = SetBitValue( param[ 0 ],  3, 9, value ); }
  }

  public int dm_return {
    get { return GetBitValue( param[ 0 ], 12,  2 ); }
    set { param[ 0 ] = SetBitValue( param[ 0 ], 12, 2, value ); }
  }

  public int round_fin_hp_add {
    get { return GetBitValue( param[ 0 ], 14,  1 ); }
    set { param[ 0 ] = SetBitValue( param[ 0 ], 14, 1, value ); }
  }
  public int mahokanta {
    get { return GetBitValue( param[ 0 ], 15,  1 ); }
    set { param[ 0 ] = SetBitValue( param[ 0 ], 15, 1, value ); }
  }
  public int mikawashi {
    get { return GetBitValue( param[ 0 ], 16,  2 ); }
    set { param[ 0 ] = SetBitValue( param[ 0 ], 16, 2, value ); }
  }
  public int mahokite {
    get { return GetBitValue( param[ 0 ], 18,  2 ); }
    set { param[ 0 ] = SetBitValue( param[ 0 ], 18, 2, value ); }
  }
  public int mitoreru {
    get { return GetBitValue( param[ 0 ], 20,  2 ); }
    set { param[ 0 ] = SetBitValue( param[ 0 ], 20, 2, value ); }
  }
  public int bit_padding1 {
    get { return GetBitValue( param[ 0 ], 22,  10 ); }
    set { param[ 0 ] = SetBitValue( param[ 0 ], 22, 10, value ); }
  }

  public int damage_bit {
    get { return GetBitValue( param[ 1 ], 0, 25 ); }
    set { param[ 1 ] = SetBitValue( param[ 1 ], 0, 25, value ); }
  }
  public int bit_padding2 {
    get { return GetBitValue( param[ 1 ],  25,  7 ); }
    set { param[ 1 ] = SetBitValue( param[ 1 ], 25,  7, value ); }
  }

  public int miss {
    get { return GetBitValue( param[ 2 ], 0, 1 ); }
    set { param[ 2 ] = SetBitValue( param[ 2 ], 0,1, value ); }
  }
  public int muchi {
    get { return GetBitValue( param[ 2 ], 1,3 ); }
    set { param[ 2 ] = SetBitValue( param[ 2 ], 1,3, value ); }
  }

  public int dm_ryou {
    get { return GetBitValue( param[ 2 ],  4, 3 ); }
    set { param[ 2 ] = SetBitValue( param[ 2 ], 4, 3, value ); }
  }
  public int dm_fix {
    get { return GetBitValue( param[ 2 ],  7, 2 ); }
    set { param[ 2 ] = SetBitValue( param[ 2 ], 7, 2, value ); }
  }
  public int sokushi {
    get { return GetBitValue( param[ 2 ], 9, 2); }
    set { param[ 2 ] = SetBitValue( param[ 2 ],9,2, value ); }
  }
  public int fukusuukai {
    get { return GetBitValue( param[ 2 ], 11, 2 ); }
    set { param[ 2 ] = SetBitValue( param[ 2 ],11,2, value ); }
  }
  public int hp_kaifuku {
    get { return GetBitValue( param[ 2 ], 13, 2 ); }
    set { param[ 2 ] = SetBitValue( param[ 2 ],13,2, value ); }
  }
  public int mp_kaifuku {
    get { return GetBitValue( param[ 2 ], 15, 2 ); }
    set { param[ 2 ] = SetBitValue( param[ 2 ],15,2, value ); }
  }
  public int kaishin_up {
    get { return GetBitValue( param[ 2 ],17,1 ); }
    set { param[ 2 ] = SetBitValue( param[ 2 ],17,1, value ); }
  }
  public int yamabiko {
    get { return GetBitValue( param[ 2 ],18,1 ); }
    set { param[ 2 ] = SetBitValue( param[ 2 ],18,1, value ); }
  }
  public int mp_use {
    get { return GetBitValue( param[ 2 ],19,1 ); }
    set { param[ 2 ] = SetBitValue( param[ 2 ],19,1, value ); }
  }
  public int omake {
    get { return GetBitValue( param[ 2 ], 20, 2 ); }
    set { param[ 2 ] = SetBitValue( param[ 2 ], 20, 2, value ); }
  }
  public int saseru {
    get { return GetBitValue( param[ 2 ], 22, 1 ); }
    set { param[ 2 ] = SetBitValue( param[ 2 ], 22, 1, value ); }
  }
  public int bit_padding3 {
    get { return GetBitValue( param[ 2 ],  23, 9 ); }
    set { param[ 2 ] = SetBitValue( param[ 2 ], 23,9, value ); }
  }

  public int skipturn_rate {
    get { return GetBitValue( param[ 3 ],  0, 8); }
    set { param[ 3 ] = SetBitValue( param[ 3 ], 0,8, value ); }
  }

  public int skipturn_effect {
    get { return GetBitValue( param[ 3 ],  8, 8 ); }
    set { param[ 3 ] = SetBitValue( param[ 3 ], 8,8, value ); }
  }
  public int bit_padding4 {
    get { return GetBitValue( param[ 3 ],  16, 16 ); }
    set { param[ 3 ] = SetBitValue( param[ 3 ], 16, 16, value ); }
  }

  /// <summary>
  /// Reads the four packed words and then the four spell-defence ints, in that order. The order
  /// fixes the record layout of the file.
  /// </summary>
  public void Load( ref BytePtr rawData ) {
    int i;
    // A negative Int32 sign-extends into the upper 32 bits of the ulong, but no property reads
    // above bit 31.
    for( i = 0; i < param.Length; ++i ) { param[ i ] = ( ulong )rawData.GetInt32(); }
    rawData.GetInt32Array( chg_spell_defence );
  }
};

/// <summary>
/// Output of getItemDamageHosei: the correction type, the raw 9-bit value, that value divided by
/// 255, and the 25-bit damage mask.
/// </summary>
public class ITEM_DMGHOSEI_INFO : CppClass {
  public defbtlitem_param.WEPITEM_HOSEITYPE_ type;
  public int value_i;
  public float value_f;
  public uint bit;
}

/// <summary>
/// The whole file: record count, three reserved ints, a version block, then num records parsed back
/// to back.
/// </summary>
public class WEAPON_ITEM_FILEBIN : CppClass {
  public int num;
  public CVersionInfo Version;
  public ClassList< WEAPON_LIST_INFO > data;

  /// <summary>
  /// Read only to advance the cursor past the three ints that follow the count.
  /// </summary>
  public int[] dmy = new int[ 3 ];

  public void Load( ref BytePtr rawData ) {
    num     = rawData.GetInt32();
    rawData.GetInt32Array( dmy );
    Version = new CVersionInfo();
    Version.Load( ref rawData );
    int i;
    // The list is sized from the count in the file, and each entry is then parsed in sequence from
    // the same cursor.
    data = new ClassList< WEAPON_LIST_INFO >( num, true );
    for( i = 0; i < data.Count; ++i ) { data[ i ].Load( ref rawData ); }
  }
}

public class ITEM_SKIPTURN_INFO {
  public float rate;
  public int action_subeffect_id;
};

public static class defbtlitem_param {
  /// <summary>
  /// Values 0..4 are named, but hosei_type has 3 bits, so 5..7 can still arrive as unnamed values.
  /// </summary>
  public enum WEPITEM_HOSEITYPE_ {
    WEPITEM_HOSEITYPE_NONE = 0,
    WEPITEM_HOSEITYPE_DMGSUB,
    WEPITEM_HOSEITYPE_DMGMUL,
    WEPITEM_HOSEITYPE_RATEMUL,
    WEPITEM_HOSEITYPE_DMGADD,
  };

  public enum WEPITEM_DMGFIX_ {
    WEPITEM_DMGFIX_NONE = 0,
    WEPITEM_DMGFIX_DMG1,
  }

  public enum WEPITEM_DMGRYOU_ {
    WEPITEM_DMGRYOU_NONE = 0,
    WEPITEM_DMGRYOU_DRAGON,
    WEPITEM_DMGRYOU_ZONBI,
    WEPITEM_DMGRYOU_RATE75,
    WEPITEM_DMGRYOU_METAL,
  }

  public const int DEFBTLITEM_DMG_RETURN_VALUE = 3;
  /// <summary>
  /// Indexed by dm_return; the tables below are likewise indexed by the field whose name they
  /// share, with entry 0 always meaning no effect.
  /// </summary>
  public static float[] btlitem_dmg_return_value = new float[DEFBTLITEM_DMG_RETURN_VALUE ] {
    0.0f, 0.5f,1.0f,
  };

  public const int DEFBTLITEM_DMG_ROUND_AFTER_HP = 2;
  /// <summary>
  /// Whole HP amounts, not rates, selected by the 1-bit round_fin_hp_add.
  /// </summary>
  public static short[] btlitem_dmg_round_after_hp = new short[ DEFBTLITEM_DMG_ROUND_AFTER_HP ] {
    0, 30
  };

  public const int DEFBTLITEM_MAHOKANTA_RATE = 2;
  public static float[] btlitem_mahokanta_rate = new float[ DEFBTLITEM_MAHOKANTA_RATE ] {
    0.0f, 1f/3f,
  };

  public const int DEFBTLITEM_MIKAWASHI_RATE = 4;
  public  static float[] btlitem_mikawashi_rate = new float[ DEFBTLITEM_MIKAWASHI_RATE ] {
    0.00f, 1.0f/6.0f, 1.0f/4.0f,1.0f/8.0f
  };

  public const int DEFBTLITEM_MAHOKITE_RATE = 3;
  public static float[] btlitem_mahokite_rate = new float[ DEFBTLITEM_MAHOKITE_RATE ] {
    0.00f, 1.0f/3.0f, 1.0f/8.0f
  };

  public const int DEFBTLITEM_MITORERU_RATE = 3;
  public static float[] btlitem_mitoreru_rate = new float[ DEFBTLITEM_MITORERU_RATE ] {
    0.0f, 1.0f/2.0f, 1.0f/6.0f
  };

  public const int DEFBTLITEM_ACTION_MISS_RATE = 2;
  public static float[] btlitem_action_miss_rate = new float[ DEFBTLITEM_ACTION_MISS_RATE ] {
    0.0f, 2.0f/3.0f
  };

  public const int DEFBTLITEM_SOKUSHI_RATE = 3;
  /// <summary>
  /// Sized for three values of a 2-bit field; none of the getters shown reads it.
  /// </summary>
  public static float[] btlitem_sokushi_rate = new float[ DEFBTLITEM_SOKUSHI_RATE ] {
    0.0f, 1.0f/6.0f, 1.0f/8.0f
  };

  public enum WEPITEM_MUTI_RANGE_ {
    WEPITEM_MUTI_RANGE_NONE = 0,
    WEPITEM_MUTI_RANGE_GROUP,
    WEPITEM_BOOMERANG_RANGE_ALL,
    WEPITEM_MUTI_RANGE_ALL,

    WEPITEM_TEKKYUU_RANGE_GROUP,
    WEPITEM_TEKKYUU_RANGE_ALL,
  };

  public const int DEFBTLITEM_ATTACK_NUM = 2;
  /// <summary>
  /// The values are attack counts rather than rates.
  /// </summary>
  public static int[] btlitem_attack_num = new int[ DEFBTLITEM_ATTACK_NUM ] {
    1,2
  };
  public enum WEPITEM_HPHEAL_ {
    WEPITEM_HPHEAL_NONE = 0,
    WEPITEM_HPHEAL_ADD_025,
    WEPITEM_HPHEAL_SUB_025,
  } ;

  public enum WEPITEM_MPHEAL_ {
    WEPITEM_MPHEAL_NONE = 0,
    WEPITEM_MPHEAL_ADD_025,
    WEPITEM_MPHEAL_SUB_025,
  };

  public const int DEFBTLITEM_KAISHIN_UPRATE = 2;
  /// <summary>
  /// A multiplier table, so entry 0 is 1 rather than 0.
  /// </summary>
  public static float[] btlitem_kaishin_uprate = new float[ DEFBTLITEM_KAISHIN_UPRATE ] {
    1.0f,4.0f
  };

  public const int DEFBTLITEM_SKIPTURN_RATE = 8;
  /// <summary>
  /// The rates fall as the index rises, except index 0, which disables the skip. getItemSkipturn
  /// treats a rate of 0 as no effect.
  /// </summary>
  public static float[] btlitem_skipturn_rate = new float[ DEFBTLITEM_SKIPTURN_RATE ] {
    0.0f, 1.0f/2.0f, 1.0f/3.0f, 1.0f/4.0f,
    1.0f/5.0f, 1.0f/6.0f, 1.0f/8.0f, 1.0f/10.0f
  };
}
