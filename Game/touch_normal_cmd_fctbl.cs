/*
 * Holds the static data behind the touch field menu: per-state arrays that pair a key code with a
 * handler from fldcmd_item, fldcmd_tactics or normal_cmd, a list that binds each menu state name
 * and a Short4 to one of those arrays, and a list that binds event groups to event-driven
 * handlers. On each KeyStep the active state's array is used in three ways. Its ALWAYS entry is
 * called while CLOSE_INIT is clear. Its LRPUSH entry is called while the L push button is down.
 * Its pad-tested entries (codes 0 to 999) are then walked in array order until one returns
 * something other than CONTINUE. Both top-level lists end in an entry with a null handler.
 */
using UnityEngine;

/// <summary>
/// Static key-to-handler tables for the touch field menu. Each MENU_FUNC_TABLE array is scanned in
/// order by KeyStep, so entry order decides which handler is reached first.
/// </summary>
public static class touch_normal_cmd_fctbl
{
	/// <summary>
	/// Every table ends with a (-1, null) entry. The button scan in KeyStep stops only on a
	/// negative code, so dropping this sentinel lets the scan run past the end of the array.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_main = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.OK_2, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_MAIN_OK_2)),
		new MENU_FUNC_TABLE(_keycode.CANCEL_2, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_MAIN_CANCEL_2)),
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_MAIN_INIT)),
		new MENU_FUNC_TABLE(_keycode.INIT_RESET, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_MAIN_INIT_RESET)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// The LRPUSH entry uses the shared fldcmd_item._KEY_FIELD_CMD_MAIN_LRPUSH_DIFMODE handler. The
	/// tactics equip character select, spell main and spell select tables use the same one, so a
	/// change to it affects all four states.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_item_main = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT_RESET, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEMMAINSEL_KEYINIT_RESET)),
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEMMAINSEL_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.LRPUSH, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_MAIN_LRPUSH_DIFMODE)),
		new MENU_FUNC_TABLE(_keycode.OK_2, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEMMAINSEL_OK_2)),
		new MENU_FUNC_TABLE(_keycode.CANCEL_2, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEMMAINSEL_CANCEL_2)),
		new MENU_FUNC_TABLE(_keycode.SELKEY, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEMMAINSEL_SELKEY)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// Unlike _field_item_main, this table's LRPUSH entry points to the item select screen's own
	/// handler, so an L push in this state does not go through the shared DIFMODE handler. If this
	/// handler returns END, KeyStep sets CLOSE_CALL_EVENT. SELKEY comes before OK_2 here. If both
	/// codes are pad-tested and both read as pressed, a non-CONTINUE result from the SELKEY handler
	/// keeps the OK_2 handler from running in that step.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_item_select = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT_RESET, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEMSEL_KEYINIT_RESET)),
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEMSEL_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.LRPUSH, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEMSEL_LRPUSH)),
		new MENU_FUNC_TABLE(_keycode.SELKEY, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEMSEL_SELKEY)),
		new MENU_FUNC_TABLE(_keycode.OK_2, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEMSEL_OK_2)),
		new MENU_FUNC_TABLE(_keycode.CANCEL_2, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEMSEL_CANCEL_2)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// This state has no press-driven keys besides INIT. Its ALWAYS handler is looked up by
	/// SearchFunc and runs on every KeyStep while CLOSE_INIT is clear, whether or not a button is
	/// down.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_item_cmd_select = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEMCMD_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.ALWAYS, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEMCMD_OK_2)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// This is the bag command counterpart of the item command table, and it also works through an
	/// ALWAYS handler every step.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_item_hukurocmd_select = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_HUKUROCMD_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.ALWAYS, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_HUKUROCMD_OK_2)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// The tables from here to the bag sort tables follow the INIT plus ALWAYS pattern. Their
	/// per-step work lives in the ALWAYS handler, not in button entries.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_itemcmd_usedecide = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEMUSE_DECIDE_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.ALWAYS, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEMUSE_DECIDE_ALWAYS)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// Among its neighbours, this table has neither an ALWAYS entry nor an LRPUSH entry. KeyStep
	/// therefore returns CONTINUE for this state on every step: result_cvs starts as 0 | CONTINUE,
	/// and nothing overwrites it. The SELKEY, OK_2 and CANCEL_2 handlers act only through what they
	/// change, since their return values only decide whether the scan goes on.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_itemcmd_target_sel = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEMCMD_TARGETSEL_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.SELKEY, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEMCMD_TARGETSEL_SELKEY)),
		new MENU_FUNC_TABLE(_keycode.OK_2, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEMCMD_TARGETSEL_OK_2)),
		new MENU_FUNC_TABLE(_keycode.CANCEL_2, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEMCMD_TARGETSEL_CANCEL_2)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// The ALWAYS handler's return is KeyStep's result for this state on every step where
	/// CLOSE_INIT is clear. No LRPUSH entry exists that could replace it. While CLOSE_INIT is set,
	/// the handler is skipped and the step returns CONTINUE.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_itemcmd_equip = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_EQUIP_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.ALWAYS, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_EQUIP_ALWAYS)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// This table has the same two-entry shape as the equip table but points at the REMOVE
	/// handlers. Whether the KeyStep scan ever tests INIT against the pad depends on whether
	/// _keycode.INIT falls in the 0 to 999 range.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_itemcmd_remove = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_REMOVE_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.ALWAYS, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_REMOVE_ALWAYS)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// An END returned from the ALWAYS handler is passed back from KeyStep without setting
	/// CLOSE_CALL_EVENT. That bit is set only for an END that comes through the LRPUSH path.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_itemcmd_trush = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_TRUSH_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.ALWAYS, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_TRUSH_ALWAYS)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// The INIT_RESET entry sits after ALWAYS here, unlike the other tables. Because lookups and
	/// the scan walk entries in order, keep the relative order if entries are reordered.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_itemcmd_transfer = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEM_TRANSFER_CHARASEL_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.ALWAYS, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEM_TRANSFER_CHARASEL_OK_2)),
		new MENU_FUNC_TABLE(_keycode.INIT_RESET, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEM_TRANSFER_CHARASEL_KEYINIT_RESET)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// Unlike _field_itemcmd_transfer just above, this table has no INIT_RESET entry, so looking up
	/// that code in this state finds no handler.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_itemcmd_transfer_possel = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEM_TRANSFER_POSSEL_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.ALWAYS, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEM_TRANSFER_POSSEL_OK_2)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// The handler bound here is named _ALWAYS, while the two transfer tables before it bind _OK_2
	/// handlers. All three are bound to _keycode.ALWAYS, so a handler's name does not change how
	/// KeyStep calls it.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_itemcmd_transfer_exe = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEM_TRANSFER_EXE_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.ALWAYS, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_ITEM_TRANSFER_EXE_ALWAYS)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// This table matches the transfer character-select table minus its INIT_RESET entry. The
	/// handler named OK_2 runs through the ALWAYS slot on every step, not on a test of an OK
	/// button.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_item_douguseiri_charasel = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_DOUGU_SEIRI_CHARASEL_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.ALWAYS, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_DOUGU_SEIRI_CHARASEL_OK_2)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// A state bound to this table gets a different ALWAYS handler than the state above. Which
	/// handler KeyStep calls each step therefore follows from the active state name alone.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_item_douguseiri_exe = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_DOUGU_SEIRI_EXE_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.ALWAYS, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_DOUGU_SEIRI_EXE_ALWAYS)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// In _mkey_field_main this table is bound with Short4 (0, 1, 0, 0), while the matching exe
	/// table below is bound with all zeros.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_item_hukuroseiri_select = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_HUKURO_SEIRI_SEL_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.ALWAYS, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_HUKURO_SEIRI_SEL_OK_2)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// This is the last of the tables built only from fldcmd_item handlers. The tables after it
	/// take their handlers mainly from fldcmd_tactics.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_item_hukuroseiri_exe = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_HUKURO_SEIRI_EXE_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.ALWAYS, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_HUKURO_SEIRI_EXE_ALWAYS)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// This table mixes handlers from fldcmd_tactics with the item LRPUSH handler.
	/// </summary>
	public static MENU_FUNC_TABLE[] _tac_equip_charasel = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_TAC_EQUIPCHARA_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.LRPUSH, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_MAIN_LRPUSH_DIFMODE)),
		new MENU_FUNC_TABLE(_keycode.SELKEY, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_TAC_EQUIPCHARA_SELKEY)),
		new MENU_FUNC_TABLE(_keycode.OK_2, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_TAC_EQUIPCHARA_OK_2)),
		new MENU_FUNC_TABLE(_keycode.CANCEL_2, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_TAC_EQUIPCHARA_CANCEL_2)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// This table has no ALWAYS or LRPUSH entry, so KeyStep returns CONTINUE for this state on
	/// every step. The return values of the five button handlers only decide whether the scan goes
	/// on to the next entry. INIT_RESET and INIT lead the array, so if their codes are pad-tested
	/// they are checked before SELKEY, OK_2 and CANCEL_2.
	/// </summary>
	public static MENU_FUNC_TABLE[] _tac_equip = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT_RESET, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_TAC_EQUIP_KEYINIT_RESET)),
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_TAC_EQUIP_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.SELKEY, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_TAC_EQUIP_SELKEY)),
		new MENU_FUNC_TABLE(_keycode.OK_2, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_TAC_EQUIP_OK_2)),
		new MENU_FUNC_TABLE(_keycode.CANCEL_2, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_TAC_EQUIP_CANCEL_2)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// This is the same key set as _tac_equip, routed to the separate _DONT handlers.
	/// </summary>
	public static MENU_FUNC_TABLE[] _tac_equip_dont = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT_RESET, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_TAC_EQUIP_DONT_KEYINIT_RESET)),
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_TAC_EQUIP_DONT_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.SELKEY, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_TAC_EQUIP_DONT_SELKEY)),
		new MENU_FUNC_TABLE(_keycode.OK_2, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_TAC_EQUIP_DONT_OK_2)),
		new MENU_FUNC_TABLE(_keycode.CANCEL_2, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_TAC_EQUIP_DONT_CANCEL_2)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// INIT is the only entry besides ALWAYS, so the ALWAYS handler alone decides the step's
	/// result. When CLOSE_INIT is set, nothing here runs and the step returns CONTINUE.
	/// </summary>
	public static MENU_FUNC_TABLE[] _tac_equip_wait = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_TAC_EQUIP_WAIT_INIT)),
		new MENU_FUNC_TABLE(_keycode.ALWAYS, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_TAC_EQUIP_WAIT_ALWAYS)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// An L push here goes to the shared DIFMODE handler. With the L push button down and
	/// CLOSE_INIT clear, an END from that handler makes KeyStep set CLOSE_CALL_EVENT and return
	/// END. Any other value it returns becomes the step's result.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_spell_main = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT_RESET, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_SPELLMAINSEL_KEYINIT_RESET)),
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_SPELLMAINSEL_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.LRPUSH, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_MAIN_LRPUSH_DIFMODE)),
		new MENU_FUNC_TABLE(_keycode.OK_2, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_SPELLMAINSEL_OK_2)),
		new MENU_FUNC_TABLE(_keycode.CANCEL_2, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_SPELLMAINSEL_CANCEL_2)),
		new MENU_FUNC_TABLE(_keycode.SELKEY, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_SPELLMAINSEL_SELKEY)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// This table has the same five keys as the misc table below, in the same order. It has no
	/// LRPUSH entry, so, unlike _field_spell_main, pressing the L push button here calls nothing
	/// through KeyStep.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_sts_main = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT_RESET, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_STSMAINSEL_KEYINIT_RESET)),
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_STSMAINSEL_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.OK_2, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_STSMAINSEL_OK_2)),
		new MENU_FUNC_TABLE(_keycode.CANCEL_2, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_STSMAINSEL_CANCEL_2)),
		new MENU_FUNC_TABLE(_keycode.SELKEY, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_STSMAINSEL_SELKEY)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// With no ALWAYS or LRPUSH entry, KeyStep returns CONTINUE in this state. The order
	/// INIT_RESET, INIT, OK_2, CANCEL_2, SELKEY decides which pressed button's handler runs first
	/// in the scan.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_misc_main = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT_RESET, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_MISCMAINSEL_KEYINIT_RESET)),
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_MISCMAINSEL_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.OK_2, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_MISCMAINSEL_OK_2)),
		new MENU_FUNC_TABLE(_keycode.CANCEL_2, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_MISCMAINSEL_CANCEL_2)),
		new MENU_FUNC_TABLE(_keycode.SELKEY, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_MISCMAINSEL_SELKEY)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// LRPUSH sits between SELKEY and OK_2. KeyStep calls it through the separate L push check. Its
	/// position in the array matters to the button scan only if the LRPUSH code falls within 0 to
	/// 999.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_spell_select = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_SPELL_SEL_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.SELKEY, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_SPELL_SEL_SELKEY)),
		new MENU_FUNC_TABLE(_keycode.LRPUSH, new MKEY_FUNC(fldcmd_item._KEY_FIELD_CMD_MAIN_LRPUSH_DIFMODE)),
		new MENU_FUNC_TABLE(_keycode.OK_2, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_SPELL_SEL_OK_2)),
		new MENU_FUNC_TABLE(_keycode.CANCEL_2, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_SPELL_SEL_CANCEL_2)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// Unlike the spell select table above, this table has no LRPUSH entry. An L push in this state
	/// finds no handler, and KeyStep goes straight on to the scan. With no ALWAYS entry either, the
	/// step's result is CONTINUE.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_spell_target = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_SPELL_TARGET_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.SELKEY, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_SPELL_TARGET_SELKEY)),
		new MENU_FUNC_TABLE(_keycode.OK_2, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_SPELL_TARGET_OK_2)),
		new MENU_FUNC_TABLE(_keycode.CANCEL_2, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_SPELL_TARGET_CANCEL_2)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// This state's work runs through ALWAYS on each step. The INIT handler is looked up like any
	/// other entry, and no button entries follow it.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_spell_decide = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_SPELL_DECIDE_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.ALWAYS, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_SPELL_DECIDE_ALWAYS)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// OK and CANCEL both map to the same message-advance handler, so either button moves the
	/// message on.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_shief_nose = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_SHIEF_NOSE_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.OK, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_SHIEF_NOSE_MES_NEXT)),
		new MENU_FUNC_TABLE(_keycode.CANCEL, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_SHIEF_NOSE_MES_NEXT)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// This table is bound to k_field_jumpto with Short4 (0, 7, 0, 0), the largest second value in
	/// _mkey_field_main. It carries the same four button keys as the spell target table, and with
	/// no ALWAYS entry KeyStep returns CONTINUE here.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_jump_mapto = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_JUMPTO_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.SELKEY, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_JUMPTO_SELKEY)),
		new MENU_FUNC_TABLE(_keycode.OK_2, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_JUMPTO_OK_2)),
		new MENU_FUNC_TABLE(_keycode.CANCEL_2, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_JUMPTO_CANCEL_2)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// As with every ALWAYS entry, this handler is called before the L push check and the button
	/// scan within each KeyStep.
	/// </summary>
	public static MENU_FUNC_TABLE[] _tac_fullfill_key = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_TAC_FULLFILL_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.ALWAYS, new MKEY_FUNC(fldcmd_tactics._KEY_FIELD_CMD_TAC_FULLFILL_ALWAYS)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// As with the nose message table, OK and CANCEL share one handler and both advance the text.
	/// </summary>
	public static MENU_FUNC_TABLE[] _field_cmd_talk_mess = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(normal_cmd._KEY_FIELD_CMD_TALKMESS_KEYINIT)),
		new MENU_FUNC_TABLE(_keycode.OK, new MKEY_FUNC(normal_cmd._KEY_FIELD_CMD_TALKMESS_MES_NEXT)),
		new MENU_FUNC_TABLE(_keycode.CANCEL, new MKEY_FUNC(normal_cmd._KEY_FIELD_CMD_TALKMESS_MES_NEXT)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// This is the last key table. Like the talk message table, its handlers come from normal_cmd,
	/// but here each step is driven by the ALWAYS handler rather than by OK or CANCEL presses.
	/// </summary>
	public static MENU_FUNC_TABLE[] _fld_curse_mes = new MENU_FUNC_TABLE[]
	{
		new MENU_FUNC_TABLE(_keycode.INIT, new MKEY_FUNC(normal_cmd._KEY_FIELD_CMD_CURSEME_INIT)),
		new MENU_FUNC_TABLE(_keycode.ALWAYS, new MKEY_FUNC(normal_cmd._KEY_FIELD_CMD_CURSEME_WAIT)),
		new MENU_FUNC_TABLE(-1, null)
	};

	/// <summary>
	/// This maps each menu state name to its key table. The Short4 values are passed through
	/// unchanged. The final entry, with an empty name and a null table, ends the list; keep it last
	/// when adding states.
	/// </summary>
	public static MKEY_CTRL_DEF[] _mkey_field_main = new MKEY_CTRL_DEF[]
	{
		new MKEY_CTRL_DEF("k_fld_main", new Short4(3, 0, 0, 0), _field_main),
		new MKEY_CTRL_DEF("k_fld_item_main", new Short4(0, 5, 0, 0), _field_item_main),
		new MKEY_CTRL_DEF("k_fld_itemsel", new Short4(3, 2, 0, 0), _field_item_select),
		new MKEY_CTRL_DEF("k_fld_itemcmd", new Short4(0, 4, 0, 0), _field_item_cmd_select),
		new MKEY_CTRL_DEF("k_fld_item_hukurocmd_select", new Short4(0, 2, 0, 0), _field_item_hukurocmd_select),
		new MKEY_CTRL_DEF("k_fld_itemcmd_use", new Short4(0, 0, 0, 0), _field_itemcmd_usedecide),
		new MKEY_CTRL_DEF("k_fld_itemcmd_target_sel", new Short4(0, 3, 0, 0), _field_itemcmd_target_sel),
		new MKEY_CTRL_DEF("k_fld_itemcmd_equip", new Short4(0, 0, 0, 0), _field_itemcmd_equip),
		new MKEY_CTRL_DEF("k_fld_itemcmd_remove", new Short4(0, 0, 0, 0), _field_itemcmd_remove),
		new MKEY_CTRL_DEF("k_fld_trush", new Short4(0, 1, 0, 0), _field_itemcmd_trush),
		new MKEY_CTRL_DEF("k_fld_itemcmd_transfer", new Short4(0, 0, 0, 0), _field_itemcmd_transfer),
		new MKEY_CTRL_DEF("k_field_itemcmd_transfer_possel", new Short4(0, 0, 0, 0), _field_itemcmd_transfer_possel),
		new MKEY_CTRL_DEF("k_field_itemcmd_transfer_exe", new Short4(0, 0, 0, 0), _field_itemcmd_transfer_exe),
		new MKEY_CTRL_DEF("k_fld_item_douguseiri_charasel", new Short4(0, 0, 0, 0), _field_item_douguseiri_charasel),
		new MKEY_CTRL_DEF("k_fld_item_douguseiri_exe", new Short4(0, 0, 0, 0), _field_item_douguseiri_exe),
		new MKEY_CTRL_DEF("k_fld_item_hukuroseiri_select", new Short4(0, 1, 0, 0), _field_item_hukuroseiri_select),
		new MKEY_CTRL_DEF("k_fld_item_hukuroseiri_exe", new Short4(0, 0, 0, 0), _field_item_hukuroseiri_exe),
		new MKEY_CTRL_DEF("k_tac_equip_charasel", new Short4(0, 0, 0, 0), _tac_equip_charasel),
		new MKEY_CTRL_DEF("k_tac_equip", new Short4(3, 2, 0, 0), _tac_equip),
		new MKEY_CTRL_DEF("k_tac_equip_dont", new Short4(0, 0, 0, 0), _tac_equip_dont),
		new MKEY_CTRL_DEF("k_tac_equip_wait", new Short4(0, 0, 0, 0), _tac_equip_wait),
		new MKEY_CTRL_DEF("k_fld_spell_main", new Short4(0, 5, 0, 0), _field_spell_main),
		new MKEY_CTRL_DEF("k_fld_spell_sel", new Short4(0, 0, 0, 0), _field_spell_select),
		new MKEY_CTRL_DEF("k_fld_sts_main", new Short4(0, 0, 0, 0), _field_sts_main),
		new MKEY_CTRL_DEF("k_fld_misc_main", new Short4(0, 0, 0, 0), _field_misc_main),
		new MKEY_CTRL_DEF("k_field_spell_target", new Short4(0, 0, 0, 0), _field_spell_target),
		new MKEY_CTRL_DEF("k_fld_spell_decide", new Short4(0, 0, 0, 0), _field_spell_decide),
		new MKEY_CTRL_DEF("k_fld_shief_nose", new Short4(0, 0, 0, 0), _field_shief_nose),
		new MKEY_CTRL_DEF("k_field_jumpto", new Short4(0, 7, 0, 0), _field_jump_mapto),
		new MKEY_CTRL_DEF("k_tac_fullfill_key", new Short4(0, 0, 0, 0), _tac_fullfill_key),
		new MKEY_CTRL_DEF("k_fld_talk", new Short4(0, 0, 0, 0), _field_cmd_talk_mess),
		new MKEY_CTRL_DEF("k_fld_curse_mes", new Short4(0, 0, 0, 0), _fld_curse_mes),
		new MKEY_CTRL_DEF(string.Empty, new Short4(0, 0, 0, 0), null)
	};

	/// <summary>
	/// This maps each event group to its driven handler. The MENU_EVENT_NULL entry with a null
	/// handler closes the list and must stay last.
	/// </summary>
	public static MEVENT_DRIVEN_TBL[] _menu_field_event = new MEVENT_DRIVEN_TBL[]
	{
		new MEVENT_DRIVEN_TBL(_event_group.FIELD_CMD_MAIN_DRIVE, new EVENT_DRIVEN_FUNC(normal_cmd._EVM_FIELD_CMD_MAIN_DRIVE)),
		new MEVENT_DRIVEN_TBL(_event_group.FIELD_RETURN_MAIN_WAIT, new EVENT_DRIVEN_FUNC(normal_cmd._EVM_FIELD_RETURN_MAIN_WAIT)),
		new MEVENT_DRIVEN_TBL(_event_group.FIELD_CMD_TAC_PARTYCHANGE_WAIT, new EVENT_DRIVEN_FUNC(fldcmd_tactics._EVM_FIELD_CMD_TAC_PARTYCHANGE_WAIT)),
		new MEVENT_DRIVEN_TBL(_event_group.FIELD_CMD_MAIN_PREDRIVE, new EVENT_DRIVEN_FUNC(normal_cmd._EVM_FIELD_CMD_MAIN_PREDRIVE)),
		new MEVENT_DRIVEN_TBL(_event_group.FIELD_CMD_MAIN_SENREKI, new EVENT_DRIVEN_FUNC(normal_cmd._EVM_FIELD_CMD_MAIN_SENREKI)),
		new MEVENT_DRIVEN_TBL(_event_group.FIELD_CMD_YAMABIKO_HUE, new EVENT_DRIVEN_FUNC(fldcmd_item._EVM_FIELD_CMD_YAMABIKO_HUE)),
		new MEVENT_DRIVEN_TBL(_event_group.FIELD_CMD_WORLD_MAP, new EVENT_DRIVEN_FUNC(fldcmd_item._EVM_FIELD_CMD_WORLD_MAP)),
		new MEVENT_DRIVEN_TBL(_event_group.FIELD_CMD_SKILL_SEED, new EVENT_DRIVEN_FUNC(fldcmd_item._EVM_FIELD_CMD_SKILL_SEED)),
		new MEVENT_DRIVEN_TBL(_event_group.FIELD_CMD_MORI_MEMO, new EVENT_DRIVEN_FUNC(fldcmd_item._EVM_FIELD_CMD_MORI_MEMO)),
		new MEVENT_DRIVEN_TBL(_event_group.FIELD_CMD_TRANSFER_ITEMHAND_ANIME, new EVENT_DRIVEN_FUNC(fldcmd_item._EVM_FIELD_CMD_TRANSFER_ITEMHAND_ANIME)),
		new MEVENT_DRIVEN_TBL(_event_group.FIELD_CMD_MONSTEAM_HENSEI, new EVENT_DRIVEN_FUNC(normal_cmd._EVM_FIELD_CMD_MONSTEAM_HENSEI)),
		new MEVENT_DRIVEN_TBL(_event_group.FIELD_CMD_ALCHEMISTS_CAULDRON, new EVENT_DRIVEN_FUNC(normal_cmd._EVM_FIELD_CMD_ALCHEMISTS_CAULDRON)),
		new MEVENT_DRIVEN_TBL(_event_group.FIELD_CMD_TAC_HELPIMAGE, new EVENT_DRIVEN_FUNC(fldcmd_tactics._EVM_FIELD_CMD_TAC_HELPIMAGE)),
		new MEVENT_DRIVEN_TBL(_event_group.FIELD_CMD_TAC_HELPMES, new EVENT_DRIVEN_FUNC(fldcmd_tactics._EVM_FIELD_CMD_TAC_HELPMES)),
		new MEVENT_DRIVEN_TBL(_event_group.FIELD_CMD_TAC_EQUIP_DISPLAY_ON, new EVENT_DRIVEN_FUNC(fldcmd_tactics._EVM_FIELD_CMD_TAC_EQUIP_DISPLAY_ON)),
		new MEVENT_DRIVEN_TBL(_event_group.FIELD_CMD_TAC_EQUIP_DISPLAY_OFF, new EVENT_DRIVEN_FUNC(fldcmd_tactics._EVM_FIELD_CMD_TAC_EQUIP_DISPLAY_OFF)),
		new MEVENT_DRIVEN_TBL(_event_group.FIELD_CMD_SHIEF_NOSE, new EVENT_DRIVEN_FUNC(normal_cmd._EVM_FIELD_CMD_SHIEF_NOSE)),
		new MEVENT_DRIVEN_TBL(_event_group.FIELD_CMD_ACTION_AFTER_MES, new EVENT_DRIVEN_FUNC(normal_cmd._EVM_FIELD_CMD_ACTION_AFTER_MES)),
		new MEVENT_DRIVEN_TBL(_event_group.FIELD_CMD_ACTION_AFTER_USEITEM_TOKAGE_EKISU, new EVENT_DRIVEN_FUNC(normal_cmd._EVM_FIELD_CMD_ACTION_AFTER_USEITEM_TOKAGE_EKISU)),
		new MEVENT_DRIVEN_TBL(_event_group.FIELD_CMD_ECHO_FLUTE, new EVENT_DRIVEN_FUNC(normal_cmd._EVM_FIELD_CMD_ECHO_FLUTE)),
		new MEVENT_DRIVEN_TBL(_event_group.FIELD_RETURN_MAIN_NOUI_WAIT, new EVENT_DRIVEN_FUNC(normal_cmd._EVM_FIELD_RETURN_MAIN_NOUI_WAIT)),
		new MEVENT_DRIVEN_TBL(_event_group.FIELD_EXIT_FIELDMENU_IGNOREUI_WAIT, new EVENT_DRIVEN_FUNC(normal_cmd._EVM_FIELD_EXIT_FIELDMENU_IGNOREUI_WAIT)),
		new MEVENT_DRIVEN_TBL(_event_group.MENU_EVENT_NULL, null)
	};
}
