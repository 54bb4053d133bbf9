/// <summary>
/// Item helpers for the list windows: arrays of new entries, icon names, and the bag filtered by
/// item type.
/// </summary>
public static class ItemUtility
{
	public static T[] DimCreate<T>(int num) where T : new()
	{
		T[] array = new T[num];
		for (int i = 0; i < num; i++)
		{
			array[i] = new T();
		}
		return array;
	}

	public static PARTYBAG_USER_ITEM_DATA[] DimCreate(int num)
	{
		return DimCreate<PARTYBAG_USER_ITEM_DATA>(num);
	}

	// dst の先頭 num 個を src で置き換える
	public static void DimCopy<T>(T[] dst, T[] src, int num)
	{
		for (int i = 0; i < num; i++)
		{
			dst[i] = src[i];
		}
	}

	// 種類ごとのアイコン（ITEMTYPE の順）
	private static readonly string[] itemTypeIconName = new string[] {
		"",
		"_iconWeapon",
		"_iconArmor",
		"_iconShield",
		"_iconHelmet",
		"_iconAccessory",
		"_iconItem",
		"_iconImportant",
	};

	public static string GetIconNameByItemType(ITEMTYPE type)
	{
		int i = (int)type;
		return (i >= 0 && i < itemTypeIconName.Length) ? itemTypeIconName[i] : string.Empty;
	}

	// 装備中を示すアイコン
	public static string GetEquipIconName()
	{
		return "_iconEquip";
	}

	public static string GetIconNameByItemNo(int item_no)
	{
		string name = string.Empty;
		itemicon.GetIconSpriteName(ref name, item_no);
		return name;
	}

	/// <summary>
	/// Whether the unit's item at list_no of its own list is equipped.
	/// </summary>
	public static bool IsEquip(int unit_id, int list_no)
	{
		return dq_main.SaveData.UserData.PartyItemData.CheckEquipListNo(unit_id, list_no) != 0;
	}

	/// <summary>
	/// Copies the bag entries whose type is in types (all when null) to buf, keeping their bag
	/// slot; returns how many were copied.
	/// </summary>
	public static int HUKURO_SHIBORIKOMI_EXE(PARTYBAG_USER_ITEM_DATA[] buf, ITEMTYPE[] types)
	{
		USER_ITEM_DATA[] hukuro = dq_main.SaveData.UserData.PartyItemData.GetItemAdrHukuro();
		int num = 0;
		for (int i = 0; i < hukuro.Length && num < buf.Length; i++)
		{
			if (hukuro[i].item_no <= 0)
			{
				continue;
			}
			if (types != null && System.Array.IndexOf(types, (ITEMTYPE)itemdata.GetItemType(hukuro[i].item_no)) < 0)
			{
				continue;
			}
			buf[num].item_no = hukuro[i].item_no;
			buf[num].num = hukuro[i].num;
			buf[num].hukuroIdx = i;
			num++;
		}
		return num;
	}

	/// <summary>
	/// Sorts the party bag by the key seiri_flag names (a HUKURO_SEIRI value); returns the count
	/// the bag sort reports.
	/// </summary>
	public static int HUKURO_SEIRI_EXE(int seiri_flag)
	{
		return dq_main.SaveData.UserData.SeiriHukuro(seiri_flag);
	}

	// 袋の中の種類ごとの数 (ITEMTYPEの値で数える)
	public static void HUKURO_SHIBORIKOMI_GET_NUM_EXE(ref int[] num)
	{
		for (int i = 0; i < num.Length; i++)
		{
			num[i] = 0;
		}
		foreach (USER_ITEM_DATA data in dq_main.SaveData.UserData.PartyItemData.GetItemAdrHukuro())
		{
			if (data.item_no <= 0)
			{
				continue;
			}
			int type = itemdata.GetItemType(data.item_no);
			if (0 <= type && type < num.Length)
			{
				num[type]++;
			}
		}
	}
}
