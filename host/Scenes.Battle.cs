// The battle UI scene (App.GUIScene.Battle), loaded over the field when a battle starts: the battle
// UI's head (BattleGUIMain), the touch menu (BattleGUIMenu, its process and the monster target
// selection), the monster names, the top menu (each member's command, fight, run) with the
// character tabs and the arena's team window, the command menu with the item, spell and tactics lists, and the after-battle results (AfterBattle), which the
// victory's messages fill and the battle's end starts. Each window's prefab is data/Resources/UI/Battle/<Name>.layout (the
// character tabs: the field's).
using UnityEngine;

public static partial class Program
{
    private static void SceneBattle()
    {
        GameObject root = UIRoot("UI Root (Battle)");
        Add(root, "BattleGUIMain");
        GameObject input = Obj("GameInputManager", root);
        Add(input, "GameInputManager", ("settingInputEvent", Add(input, "BattleInputEvent")));

        GameObject cmdObj = Obj("BattleCommandMenu_V2", root);
        Component cmd = Add(cmdObj, "BattleCommandMenu_V2");

        // The monster target buttons (one per monster group, screen (70 + 130 * n, 420), left of the command menu): a tap
        // marks one, a tap on the marked one decides it (the command menu's DecideMonster); the
        // target selection starts with the first marked.
        GameObject menuObj = Obj("BattleGUIMenu", root);
        GameObject monsters = Obj("MonsterButtons", menuObj);
        var buttons = new object[4];
        for (int i = 0; i < buttons.Length; i++)
        {
            GameObject button = Obj("Monster" + i, monsters);
            button.transform.localPosition = new Vector3(-410f + 130f * i, 100f, 0f);
            button.AddComponent<BoxCollider>().size = new Vector3(120f, 160f, 1f);
            buttons[i] = Add(button, "UIRadioButton");
            Add(button, "UITwiceTapMonster");
        }
        Component panel = Add(monsters, "UIAreaItemPanelRadioButton", ("listItems", buttons),
            ("twiceTapScriptWithMethodToInvoke", cmd), ("twiceTapMethodToInvoke", "DecideMonster"));
        Component menu = Add(menuObj, "BattleGUIMenu", ("enemySelectManager", Add(menuObj, "EnemySelectManager", ("areaItemPanel", panel))));

        GameObject namesObj = Obj("BattleMonsterName", root);
        Add(namesObj, "BattleMonsterName", ("windowControl", BattleWindow(namesObj, "BattleMonsterNameWindow", "UI/Battle/MonsterName")));

        // The top menu: the member buttons (PressChangeActionP1-4, set by the window), fight, run and threaten.
        GameObject topObj = Obj("BattleTopMenu_V2", root);
        Component top = Add(topObj, "BattleTopMenu_V2");
        Set(top, "windowControl", BattleWindow(topObj, "BattleTopMenu_V2_Window", "UI/Battle/TopMenu",
            (top, "PressStartBattle"), (top, "PressRun"), (top, "PressThreaten")));
        Set(top, "characterTabStatus", BattleWindow(topObj, "BattleCharacterTabPlayerStatusWindow", "UI/Battle/CharacterTabStatus"));
        Set(top, "characterTab", BattleWindow(topObj, "CharacterTabWindow", "UI/Field/CharacterTab"));
        Set(top, "battleLoadWindow", BattleWindow(topObj, "BattleLoadWindow", "UI/Battle/BattleLoad"));

        // The command menu: a member's commands (item, attack, spell, defend, tactics; the skill and
        // charge buttons' screens are not here), the monster target window and the title bar.
        Set(cmd, "windowControl", BattleWindow(cmdObj, "BattleCommandMenu_V2_Window", "UI/Battle/CommandMenu",
            (cmd, "PressTools"), (cmd, "PressAttack"), (cmd, "PressSpell"), (cmd, "PressDefence"), (null, null), (null, null), (cmd, "PressStrategy")));
        // The item, spell and tactics lists (their flows BattleCommandMenuTool, BattleCommandMenuMagic,
        // BattleCommandMenuStrategy) share one window: the list, its use buttons and the members' faces
        // (a tap on one decides the member); a list's back button.
        GameObject listObj = Obj("ListAndCharaSelect", cmdObj);
        Component party = Add(listObj, "BattlePartySelect");
        Component list = BattleWindow(cmdObj, "ListAndCharaSelectWindow", "UI/Battle/ListAndCharaSelect");
        Set(list, "_toolList", Add(Obj("BattleToolList", listObj), "BattleToolList"));
        Set(list, "_magicList", Add(Obj("BattleMagicList", listObj), "BattleMagicList"));
        Set(list, "_strategyList", Add(Obj("BattleStrategyList", listObj), "BattleStrategyList"));
        Set(list, "_partySelect", party);
        Set(list, "_buttons", Add(listObj, "BattleListButtons"));
        Set(cmd, "listAndCharWindow", list);
        Set(cmd, "backButtonWindow", BattleWindow(cmdObj, "BattleBackButtonWindow", "UI/Battle/BackButton", (menu, "PressBack")));
        Add(Obj("BattleCommandMenuTool", root), "BattleCommandMenuTool");
        Add(Obj("BattleCommandMenuMagic", root), "BattleCommandMenuMagic");
        Add(Obj("BattleCommandMenuStrategy", root), "BattleCommandMenuStrategy");
        Set(cmd, "monsterSelectWindow", BattleWindow(cmdObj, "MonsterSelectWindow", "UI/Battle/MonsterSelect"));
        Set(cmd, "titleScreen", BattleWindow(cmdObj, "CommonTitleScreen", "UI/Field/CommonTitleBar"));

        // The after-battle results: the level-up window (a member's stats before and after); the skill window with
        // its setting panel (the field menu's layouts) for a level-up's skill points; the monster stock, the joining
        // monster's status and the close button for a monster that offers to join (the command menu's back/close
        // button beside them).
        GameObject afterObj = Obj("AfterBattle", root);
        EngineLoop.ExecutionOrder["AfterBattle"] = -100;     // reads a tapped yes/no before the message window's control takes it
        Component skill = BattleWindow(afterObj, "StrategySkillDivideUpWindow", "UI/Field/StrategySkillDivideUp");
        Set(skill, "_settingWindow", BattleWindow(afterObj, "StrategySkillDivideUpSettingWindow", "UI/Field/StrategySkillDivideUpSetting"));
        Set(cmd, "backCloseButtonWindow", BattleWindow(cmdObj, "BattleBackCloseButtonWindow", "UI/Field/BackCloseButton"));
        Add(afterObj, "AfterBattle", ("_levelUpWindow", BattleWindow(afterObj, "AfterBattleLevelUpWindow", "UI/Battle/LevelUp")),
            ("_skillDivideUpWindow", skill),
            ("_teamMonsterWindow", BattleWindow(afterObj, "TeamMonsterWindow", "UI/Field/TeamMonster")),
            ("_singleStatusWindow", BattleWindow(afterObj, "SingleStatusWindow", "UI/Battle/SingleStatus")),
            ("_closeButtonWindow", BattleWindow(afterObj, "BattleCloseButtonWindow", "UI/Field/CloseButton")));
    }

    /// <summary>A window of the battle UI: its prefab, made under its flow's object, and its buttons' calls in order.</summary>
    private static Component BattleWindow(GameObject parent, string type, string prefab, params (Component target, string method)[] invokes)
    {
        GameObject go = Obj(type, parent);
        return Add(go, type, ("windowPrefabFilename", prefab), ("linkParentPoint", go), ("IgnoreRootTrs", false), ("invokeInf", Invokes(invokes)));
    }
}
