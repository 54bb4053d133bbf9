/// <summary>
/// Holds one item's record from the binary item list. Load reads it field by field in file order
/// from a cursor passed by reference, so the cursor ends at the start of the next record. name is
/// not part of the record; the NAME script tag fills it in later.
/// </summary>
public class ITEM_LIST_INFO : CppClass
{
    public short unique_no;

    public byte type1;

    public byte type2;

    public int money_buy;

    public short collecter_id;

    public byte equip_bit;

    public byte enable_spend;

    public sbyte skill_type;

    public sbyte souba_hendou;

    public string name;

    public short action_id;

    public short action_id_normal;

    public short battle_item_id;

    public short seiton_id_aiueo;

    public short seiton_id_syubetsu;

    public short action_id_equip;

    public ushort sub_bit;

    public short icon_no;

    public int money_sell;

    public byte[] effective_value = new byte[6];

    public void Load(ref BytePtr p)
    {
        unique_no = p.GetInt16();
        type1 = p.GetByte();
        type2 = p.GetByte();
        money_buy = p.GetInt32();
        collecter_id = p.GetInt16();
        // Skips two bytes between collecter_id and equip_bit. With the later six-byte skip, one
        // record takes 48 bytes.
        p += 2;
        equip_bit = p.GetByte();
        enable_spend = p.GetByte();
        skill_type = p.GetSByte();
        souba_hendou = p.GetSByte();
        p.GetByteArray(effective_value);
        p += 2;
        p += 4;
        action_id = p.GetInt16();
        action_id_normal = p.GetInt16();
        battle_item_id = p.GetInt16();
        seiton_id_aiueo = p.GetInt16();
        seiton_id_syubetsu = p.GetInt16();
        action_id_equip = p.GetInt16();
        sub_bit = p.GetUInt16();
        icon_no = p.GetInt16();
        money_sell = p.GetInt32();
    }
}
