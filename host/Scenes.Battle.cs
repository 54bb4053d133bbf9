// The battle UI scene (App.GUIScene.Battle), loaded over the field when a battle starts: the battle
// UI's head (BattleGUIMain), the touch menu (BattleGUIMenu, its process and the monster target
// selection), the monster names, the top menu (each member's command, fight, run) with the
// character tabs, the command menu, and the after-battle results (AfterBattle), which the
// victory's messages fill. Each window's prefab is data/Resources/UI/Battle/<Name>.layout (the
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

        GameObject menuObj = Obj("BattleGUIMenu", root);
        Add(menuObj, "BattleGUIMenu", ("enemySelectManager", Add(menuObj, "EnemySelectManager")));

        GameObject namesObj = Obj("BattleMonsterName", root);
        Add(namesObj, "BattleMonsterName", ("windowControl", BattleWindow(namesObj, "BattleMonsterNameWindow", "UI/Battle/MonsterName")));

        // The top menu: the member buttons (PressChangeActionP1-4, set by the window), fight, run and threaten.
        GameObject topObj = Obj("BattleTopMenu_V2", root);
        Component top = Add(topObj, "BattleTopMenu_V2");
        Set(top, "windowControl", BattleWindow(topObj, "BattleTopMenu_V2_Window", "UI/Battle/TopMenu",
            (top, "PressStartBattle"), (top, "PressRun"), (top, "PressThreaten")));
        Set(top, "characterTabStatus", BattleWindow(topObj, "BattleCharacterTabPlayerStatusWindow", "UI/Battle/CharacterTabStatus"));
        Set(top, "characterTab", BattleWindow(topObj, "CharacterTabWindow", "UI/Field/CharacterTab"));
        Set(top, "battleLoadWindow", BattleWindow(topObj, "BattleLoadWindow", string.Empty));

        GameObject cmdObj = Obj("BattleCommandMenu_V2", root);
        Add(cmdObj, "BattleCommandMenu_V2");

        Add(Obj("AfterBattle", root), "AfterBattle");
    }

    /// <summary>A window of the battle UI: its prefab, made under its flow's object, and its buttons' calls in order.</summary>
    private static Component BattleWindow(GameObject parent, string type, string prefab, params (Component target, string method)[] invokes)
    {
        GameObject go = Obj(type, parent);
        var inf = new object[invokes.Length];
        for (int i = 0; i < invokes.Length; i++)
        {
            object info = System.Activator.CreateInstance(GameType("ButtonInvokeInf"));
            Set(info, "target", invokes[i].target);
            Set(info, "invoke", invokes[i].method);
            inf[i] = info;
        }
        return Add(go, type, ("windowPrefabFilename", prefab), ("linkParentPoint", go), ("IgnoreRootTrs", false), ("invokeInf", inf));
    }
}
