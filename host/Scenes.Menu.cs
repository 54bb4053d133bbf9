// The field menu's screens in the field UI scene ("Refresh"): the touch menu
// (FieldGUIMenu) with its top screen, the character tabs with the back/close buttons and the title
// bar, the command queue the menu driver reads, and the screens the top menu's buttons start.
// Each window loads its prefab from data/Resources/UI/Field/<Name>.layout.
using UnityEngine;

public static partial class Program
{
    private static void FieldMenu(GameObject root, Component guiManager)
    {
        GameObject menuObj = Obj("FieldMenu", root);
        Add(menuObj, "FieldMenuCommand");
        Component menu = Add(menuObj, "FieldGUIMenu");
        Set(guiManager, "guiMenu", menu);

        // The character tabs, the back/close buttons and the party bag, under every screen.
        GameObject tabObj = Obj("FieldCharacterTab", menuObj);
        Component characterTab = MenuWindow(tabObj, "FieldCharacterTabWindow", "CharacterTab");
        Component characterTabStatus = MenuWindow(tabObj, "FieldCharacterTabPlayerStatusWindow", "CharacterTabStatus");
        Set(characterTabStatus, "tabWindow", characterTab);
        Add(tabObj, "FieldCharacterTab",
            ("characterTabStatus", characterTabStatus),
            ("characterTab", characterTab),
            ("backCloseBtn", MenuWindow(tabObj, "FieldBackCloseButtonWindow", "BackCloseButton", (menu, "CallBackButton"), (menu, "CallCloseButton"))),
            ("closeBtn", MenuWindow(tabObj, "FieldCloseButtonWindow", "CloseButton", (menu, "CallCloseButton"))),
            ("partyBag", MenuWindow(tabObj, "FieldPartyBagWindow", "PartyBag")));
        GameObject barObj = Obj("CommonTitleBar", menuObj);
        Add(barObj, "CommonTitleBar", ("titleWindow", MenuWindow(barObj, "CommonTitleScreen", "CommonTitleBar")));

        // The top screen: its window's buttons (items, spells, status, tactics, talk, suspend save, return to title, alchemy pot)
        // and the tactics window's, one entry each (tactics, marching order, equip, HP full, record
        // of battle, skill points, alchemy pot, monster team, return to title, settings).
        GameObject topObj = Obj("FieldTopMenu", menuObj);
        Component top = Add(topObj, "FieldTopMenu");
        // Only the buttons whose screens the scene holds are wired; the record of battle, skill points
        // and alchemy pot entries are set where their screens are registered (Scenes.Records, Scenes.Pot).
        Set(top, "windowControl", MenuWindow(topObj, "FieldTopMenuWindow", "TopMenu",
            (top, "PressTool"), (top, "PressMagic"), (top, "PressStrength"), (top, "PressStrategy"), (top, "PressTalkParty"), (top, "PressSuspendSave"),
            (top, "PressTopReturnTitle"), (top, "PressTopAlchemyPot")));
        Set(top, "strategyWindowControl", MenuWindow(topObj, "StrategyTopMenuWindow", "StrategyTopMenu",
            (top, "PressChange"), (top, "PressRearrangement"), (top, "PressEquip"), (top, "PressHpFull"), (null, null), (null, null), (null, null), (top, "PressTeamOrganization"), (top, "PressReturnTitle"),
            (top, "PressSetting")));     // settings: FieldTopMenu.StrategySettingInvoke, the entry after return to title
        TeamOrganize(menuObj);     // the monster team (Scenes.Towns.cs)
        // The pad size (the tactics window's settings button): large or small, decided.
        GameObject padObj = Obj("SettingVirtualPad", menuObj);
        Add(padObj, "SettingVirtualPad", ("windowControl", MenuWindow(padObj, "SettingVirtualPadWindow", "SettingVirtualPad")));
        // The talk (top window): the party chat's touch areas over the members.
        GameObject talkObj = Obj("TalkPartyMember", menuObj);
        Add(talkObj, "TalkPartyMember", ("partyMemberCollider", MenuWindow(talkObj, "TalkPartyMemberCollider", "TalkPartyMemberCollider")));
        // The suspend save (top window) and the way back to the title (tactics window).
        Add(Obj("FieldSuspend", menuObj), "FieldSuspend");
        Add(Obj("FieldReturnTitle", menuObj), "FieldReturnTitle");

        // The item screen: the bag's list with its item type tabs.
        GameObject toolObj = Obj("FieldTool", menuObj);
        Component toolWindow = MenuWindow(toolObj, "FieldToolCommonItemWindows", "ToolItem");
        Set(toolWindow, "tabCtrl", Add(toolObj, "FieldToolCommonItemWindowsTabCtrl"));
        Add(toolObj, "FieldTool", ("panelTop", toolWindow));

        // The spell screen: the member's spell list; the member choice and the travel spell's
        // destinations are made only when a spell needs them.
        GameObject magicObj = Obj("FieldMagic", menuObj);
        Add(magicObj, "FieldMagic", ("panelTop", MenuWindow(magicObj, "FieldMagicTopWindow", "MagicTop")),
            ("partySelect", MenuWindow(magicObj, "FieldMenuPartySelectWindow", "PartySelect")),
            ("magicRulaWindow", MenuWindow(magicObj, "FieldMagcLuraWindow", "MagicRula")));

        // The status screen: the members' status on the character tabs.
        Add(Obj("FieldStrength", menuObj), "FieldStrength");

        // Tactics: a member's row (or all) opens the tactics list, whose decision ends in PressDecide.
        GameObject changeObj = Obj("StrategyChange", menuObj);
        Component change = Add(changeObj, "StrategyChange");
        Set(change, "windowControl", MenuWindow(changeObj, "StrategyChangeTopWindow", "StrategyChangeTop",
            (change, "PressChangeOfIndex0"), (change, "PressChangeOfIndex1"), (change, "PressChangeOfIndex2"), (change, "PressChangeOfIndex3"), (change, "PressChangeOfAll")));
        Set(change, "changeWindowControl", MenuWindow(changeObj, "StrategyChangeWindow", "StrategyChange", (change, "PressDecide")));

        // Marching order: a member panel puts the member next in the order, a chosen face takes it back out.
        GameObject orderObj = Obj("StrategyRearrangement", menuObj);
        Component order = Add(orderObj, "StrategyRearrangement");
        Set(order, "windowControl", MenuWindow(orderObj, "StrategyRearrangementWindow", "StrategyRearrangement",
            (order, "PressIndex0"), (order, "PressIndex1"), (order, "PressIndex2"), (order, "PressIndex3"),
            (order, "PressRestoreIdx0"), (order, "PressRestoreIdx0"), (order, "PressRestoreIdx0"), (order, "PressRestoreIdx0")));
    }

    /// <summary>A window of the menu: its prefab, made under its flow's object, and its buttons' calls in order (null: none).</summary>
    private static Component MenuWindow(GameObject parent, string type, string prefab, params (Component target, string method)[] invokes)
    {
        Component window = Window(parent, type, "UI/Field/" + prefab);
        Set(window, "IgnoreRootTrs", false);
        Set(window, "invokeInf", Invokes(invokes));
        return window;
    }
}
