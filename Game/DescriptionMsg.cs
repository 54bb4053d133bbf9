/// <summary>
/// Fills a list's description label: the item's comment line, the spell or ability description,
/// the tactics description, the reason an ability cannot be used. AddLabel binds a label to a
/// message that reads from the common message table.
/// </summary>
public static class DescriptionMsg
{
	// 錬金できない理由
	public enum AlchemyPot_CantCreateReason
	{
		DontFit = 0,
		MissingMaterial,
		UnknownMaterial,
	}

	/// <summary>
	/// Each call builds a new control and message bound to the label, so create one per label and
	/// keep the returned message for the methods below.
	/// </summary>
	public static CMessage AddLabel(UILabel label)
	{
		UILabelMessageControl control = new UILabelMessageControl();
		control.TargetLabel = label;
		// Tag replacement is switched off for text shown through this label.
		control.SetUseReplaceTag(false);
		CMessage message = new CMessage(control);
		message.SetBuff(MessageManager.GetCommonMsg());
		return message;
	}

	/// <summary>
	/// Every description below ends here, so this is the single place that turns a text into the
	/// label's message window.
	/// </summary>
	private static void Show(CMessage msg, string text)
	{
		// A null message makes every public method a no-op, so callers can pass a label's message
		// before it exists.
		if (msg == null)
		{
			return;
		}
		try
		{
			// A null lookup result is shown as an empty window rather than passed on as null.
			msg.MakeMesWin(text ?? string.Empty);
		}
		catch (ScriptAssertException e)
		{
			// A ScriptAssertException from building the window is logged as a warning and does not
			// reach the caller.
			UnityEngine.Debug.LogWarning(e.Message);
		}
	}

	private static void ItemComment(CMessage msg, int itemNo)
	{
		// The number is cast to short, so values above 32767 wrap: 32768 becomes -32768 before the
		// lookup.
		Show(msg, MsgUtility.GetItemDescriptionLine((short)itemNo));
	}

	#region item
	/// <summary>
	/// Each item variant shows only the item's comment line through ItemComment.
	/// </summary>
	public static void ItemBuy(CMessage msg, short itemNo) { ItemComment(msg, itemNo); }
	public static void ItemPreciousBuy(CMessage msg, short itemNo) { ItemComment(msg, itemNo); }
	public static void ItemPreciousBuy(CMessage msg, short itemNo, int num, int money) { ItemComment(msg, itemNo); }
	public static void ItemBuyPass(CMessage msg, short itemNo, int money) { ItemComment(msg, itemNo); }
	public static void ItemBuyPassCanEquip(CMessage msg, short itemNo, int money, int unitId) { ItemComment(msg, itemNo); }
	public static void ItemBuyPassCanNotEquip(CMessage msg, short itemNo, int money) { ItemComment(msg, itemNo); }
	public static void ItemBuyPassEquip(CMessage msg, short itemNo, int money, int unitId) { ItemComment(msg, itemNo); }
	public static void ItemCasinoShopPass(CMessage msg, short itemNo, int coin) { ItemComment(msg, itemNo); }
	public static void ItemCasinoShopPassCanEquip(CMessage msg, short itemNo, int coin, int unitId) { ItemComment(msg, itemNo); }
	public static void ItemCasinoShopPassCanNotEquip(CMessage msg, short itemNo, int coin) { ItemComment(msg, itemNo); }
	public static void ItemCasinoShopPassEquip(CMessage msg, short itemNo, int coin, int unitId) { ItemComment(msg, itemNo); }
	public static void ItemPreciousCasinoShop(CMessage msg, short itemNo, int num, int coin) { ItemComment(msg, itemNo); }
	public static void ItemHaveEquip(CMessage msg, int itemNo, int unitId) { ItemComment(msg, itemNo); }
	public static void ItemHaveCanEquip(CMessage msg, int itemNo, int unitId) { ItemComment(msg, itemNo); }
	public static void ItemHaveCanNotEquip(CMessage msg, int itemNo) { ItemComment(msg, itemNo); }
	public static void ItemPrecious(CMessage msg, int itemNo) { ItemComment(msg, itemNo); }
	public static void ItemInBag(CMessage msg, int itemNo) { ItemComment(msg, itemNo); }
	public static void ItemInAlchemyPot(CMessage msg, int itemNo) { ItemComment(msg, itemNo); }
	public static void ItemPreciousAlchemyPot(CMessage msg, int itemNo) { ItemComment(msg, itemNo); }
	public static void CollectItemList(CMessage msg, int itemNo) { ItemComment(msg, itemNo); }
	public static void CollectItemListPrecious(CMessage msg, int itemNo) { ItemComment(msg, itemNo); }
	#endregion

	#region alchemy pot
	// できあがる道具の説明
	public static void AlchemyPot(CMessage msg, int itemNo)
	{
		ItemComment(msg, itemNo);
	}

	public static void AlchemyPot(CMessage msg, int itemNo, AlchemyPot_CantCreateReason reason)
	{
		// This shows the product's comment line, as the single-argument overload does.
		ItemComment(msg, itemNo);
	}

	// 何ができるか分からない: 説明なし
	public static void AlchemyPot(CMessage msg, AlchemyPot_CantCreateReason reason)
	{
		// The empty text still goes through Show, so the null check and the exception handling
		// apply here too.
		Show(msg, string.Empty);
	}
	#endregion

	#region action
	public static void Spell(CMessage msg, ACTION_LIST_E actionId, int unitId)
	{
		Show(msg, MsgUtility.GetSpellDescpriton(actionId));
	}

	public static void SpellMpNotEnough(CMessage msg, ACTION_LIST_E actionId, int unitId)
	{
		// This shows the same text as Spell.
		Show(msg, MsgUtility.GetSpellDescpriton(actionId));
	}

	public static void Ability(CMessage msg, ACTION_LIST_E actionId, int unitId)
	{
		// Abilities look up their description through the string lookup, not the spell one.
		Show(msg, MsgUtility.GetAbilityDescpritonString(actionId));
	}

	public static void AbilityMpNotEnough(CMessage msg, ACTION_LIST_E actionId, int unitId)
	{
		Show(msg, MsgUtility.GetAbilityDescpritonString(actionId));
	}

	// 使えない理由 (並び順で引く)
	public static void AbilityCatNotUse(CMessage msg, ACTION_LIST_E actionId, int unitId)
	{
		// The reason lookup takes the unit's party position, not its unit ID, so the ID is
		// converted first.
		int partyOrder = dq_main.SaveData.UserData.GetPartyOrderUnitID(unitId);
		Show(msg, MsgUtility.GetCantUseAbilityReasonString(partyOrder, actionId));
	}

	public static void Tactics(CMessage msg, PLAYER_AI_TYPE aiType)
	{
		// The description is looked up by AI type, with no unit involved.
		Show(msg, MsgUtility.GetBattleTacticsDescpriton(aiType));
	}
	#endregion
}
