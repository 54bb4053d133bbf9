namespace nameShop
{
	/// <summary>
	/// The item the shop screens are looking at: GetInfo reads its name, icon, prices, type and
	/// flags from the item table; the party queries then answer for that item.
	/// </summary>
	public static class sItemInfo
	{
		private static int itemNo = 0;

		public static string itemName = string.Empty;
		public static string iconName = string.Empty;
		public static int buyMoney = 0;
		public static int sellMoney = 0;
		public static ITEMTYPE itemType = ITEMTYPE.ITEMTYPE_NONE;
		public static EQUIP_ITEM equipItem = EQUIP_ITEM.EQUIP_ITEM_WEAPON;
		public static ITEM_EFFECT_VALUE effectValue;
		public static bool IsImportant = false;
		public static bool IsCurse = false;
		public static bool IsEquip = false;

		// 袋の中身
		public static USER_ITEM_DATA[] bagTbl
		{
			get { return dq_main.SaveData.UserData.PartyItemData.GetItemAdrHukuro(); }
		}

		/// <summary>
		/// Reads item_no's data; with sell the sell price is read as well, else it is 0.
		/// </summary>
		public static void GetInfo(int item_no, bool sell)
		{
			itemNo = item_no;
			string name = string.Empty;
			itemdata.GetItemNameString(item_no, ref name, 0);
			itemName = name;
			iconName = (item_no > 0) ? ItemUtility.GetIconNameByItemNo(item_no) : string.Empty;
			// A shop's goods list sets its bargain rate; the sell price falls with the count sold before.
			buyMoney = (dq_shop.shop_menu_info.pShop_list != null) ? shop_cmd_func.GetItemShopBuyMoney(item_no) : itemdata.GetItemMoney(item_no, 0);
			sellMoney = sell ? shop_cmd_func.GetItemShopSellMoney(item_no, dq_main.SaveData.UserData.GetSellItemCount(item_no)) : 0;
			itemType = (ITEMTYPE)itemdata.GetItemType(item_no);
			IsEquip = itemdata.IsEnableEquipItem(item_no) != 0;
			// Equipment types start at WEP (1); EQUIP_ITEM starts at WEAPON (0).
			equipItem = IsEquip ? (EQUIP_ITEM)((int)itemType - (int)ITEMTYPE.ITEMTYPE_WEP) : EQUIP_ITEM.EQUIP_ITEM_WEAPON;
			effectValue = itemdata.GetItemEffectiveValue(item_no);
			IsImportant = itemType == ITEMTYPE.ITEMTYPE_IMPORTANT || itemdata.IsCheckItemBit(item_no, itemdata.ITEMBIT_IMPORTANT) != 0;
			IsCurse = itemdata.IsCheckItemBit(item_no, itemdata.ITEMBIT_CURSE) != 0;
		}

		public static int GetItemID()
		{
			return itemNo;
		}

		// 0 means the item read by GetInfo
		private static int Target(int item_no)
		{
			return (item_no != 0) ? item_no : itemNo;
		}

		// The unit (or the bag, 4) has room for num more of the item.
		public static bool CanPartyHave(int unit_id, int item_no, int num)
		{
			return dq_main.SaveData.UserData.CheckItemSpaceNum(unit_id, Target(item_no)) >= num;
		}

		public static bool CanPartyEquip(int unit_id, int item_no)
		{
			return itemdata.CheckEquipItemChara(Target(item_no), unit_id) != 0;
		}

		public static bool IsPartyEquip(int unit_id, int item_no)
		{
			int target = Target(item_no);
			int type = itemdata.GetItemType(target) - (int)ITEMTYPE.ITEMTYPE_WEP;
			if (type < 0 || type >= (int)EQUIP_ITEM.EQUIP_ITEM_NUM)
			{
				return false;
			}
			return dq_main.SaveData.UserData.GetNowEquipNo(unit_id, type) == target;
		}

		public static int GetPartyItemNum(int unit_id, int item_no)
		{
			return dq_main.SaveData.UserData.PartyItemData.CountNumItemNo(unit_id, Target(item_no));
		}
	}
}
