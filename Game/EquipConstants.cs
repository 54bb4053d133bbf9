/*
 * Equipment constants. EQUIPTYPE numbers every weapon, armor, shield, helmet, accessory and item
 * kind from 0 to 28, grouped by prefix. EQUIP_ENABLE_CHARA and EquippedPlayer use powers of two,
 * so several characters can be OR-ed into one mask and tested with AND. EQUIP_ITEM and
 * EquipmentItem end with a count member placed after the last real slot.
 */
using UnityEngine;

public enum EQUIPTYPE
{
    WTYPE_NONE = 0,
	WTYPE_SWORD = 1,
    WTYPE_SPEAR = 2,
    WTYPE_BUMERAN = 3,
    WTYPE_TOMAHOKE = 4,
    WTYPE_CHAIN = 5,
    WTYPE_RAYPIA = 6,
    WTYPE_STICK = 7,
    WTYPE_BOW_BIG = 8,
    WTYPE_BOW_SMALL = 9,
    WTYPE_SHOWTSW = 10,
    WTYPE_WHIPE = 11,
    WTYPE_SICKLE = 12,
    WTYPE_BOWGAN = 13,
    WTYPE_KNOCK = 14,
	
    ARMTYPE_ARMOR = 15,
    ARMTYPE_DRESS = 16,
    ARMTYPE_MANT = 17,

    SHTYPE_SHIELD = 18,

    HELMTYPE_HELM = 19,
    HELMTYPE_HAT = 20,
    HELMTYPE_ETC = 21,

    ACSTYPE_ACCESORY = 22,

    ITYPE_ITEM_NML = 23,
    ITYPE_ITEM_SEED = 24,
    ITYPE_ITEM_KEY = 25,
    ITYPE_ITEM_RENKIN = 26,
    ITYPE_ITEM_IMPORTANT = 27,
    ITYPE_ITEM_CHEESE = 28, 	//チーズの三角スポイラー5%OFF用
}

public enum EQUIP_ENABLE_CHARA
{
    EQUIP_ENABLE_SYU  = 1,
    EQUIP_ENABLE_YA   = 2,
    EQUIP_ENABLE_ZE   = 4,
    EQUIP_ENABLE_KU   = 8,
}

public enum EQUIP_DRAW
{
	EQUIP_DRAW_OFF = 0,
	EQUIP_DRAW_WEAPON = 1,
	EQUIP_DRAW_ALL = 2,
	EQUIP_DRAW_CHK_WEAPON = 3,
	EQUIP_DRAW_CHK_ALL = 4,
	EQUIP_DRAW_SAYA = 5,
};

public enum EQUIP_ITEM
{
	EQUIP_ITEM_WEAPON = 0x00,
	EQUIP_ITEM_DRESS,
	EQUIP_ITEM_SHIELD,
	EQUIP_ITEM_HAT,
	EQUIP_ITEM_ACCES,

	/// <summary>
	/// EQUIP_ITEM_NUM equals 5, the count of slots from WEAPON (0) through ACCES (4), so it can
	/// size a per-slot array.
	/// </summary>
	EQUIP_ITEM_NUM,
};

public enum EquipAttr
{
	None,
	Sword,
	Boomerang,
	Whip,
	Mace,
	Shield,
	End,
}

public enum EquipmentItem
{
	None,
	Weapon,
	Armor,
	Shield,
	Helmet,
	Accessory,
	/// <summary>
	/// Num equals 6 because None (0) is counted along with the five real slots.
	/// </summary>
	Num,
}

public enum EquippedPlayer
{
	EnableEight      = 1,
	EnableUraEight   = 2,
	EnableUraJessica = 4,
	EnableJessica    = 8,
	/// <summary>
	/// EnableAll is 1|2|4|8 = 15. EquipEightAll is 3 and EquipJessicaAll is 12.
	/// </summary>
	EnableAll        = EnableEight | EnableUraEight | EnableUraJessica | EnableJessica,
	None             = 0,
	EquipEightAll    = EnableEight | EnableUraEight,
	EquipJessicaAll  = EnableUraJessica | EnableJessica,
}
