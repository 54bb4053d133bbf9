// The alchemy pot's part of the field UI scene ("Refresh"): its flow (FieldAlchemyPot) under the touch menu's object
// (Scenes.Menu.cs) and the tactics window's entry that starts it (FieldTopMenu.PressAlchemyPot, an added button); the flow
// makes the pot's screen from SubMenuPrefabs.alchemyPotPrefabPath (data/Resources/UI/SubMenu/AlchemyPot.layout).
using UnityEngine;

public static partial class Program
{
    private static void AlchemyPotMenu(GameObject root)
    {
        GameObject menuObj = root.transform.Find("FieldMenu").gameObject;
        FieldTopMenu top = menuObj.transform.Find("FieldTopMenu").GetComponent<FieldTopMenu>();
        top.strategyWindowControl.invokeInf[(int)StrategyTopMenuWindow.Button.AlchemyPot] = new ButtonInvokeInf(top, "PressAlchemyPot", 0f);
        Add(Obj("FieldAlchemyPot", menuObj), "FieldAlchemyPot");
        // The project's script execution order: the pot's screen reads the message window's tap before its control takes it.
        EngineLoop.ExecutionOrder["AlchemyPotUI"] = -100;
    }
}
