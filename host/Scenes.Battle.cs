// The battle UI scene (App.GUIScene.Battle), loaded over the field when a battle starts: the battle
// UI's head (BattleGUIMain) and the after-battle results (AfterBattle), which the victory's
// messages fill (exp, level ups, spells learnt, gold, items).
using UnityEngine;

public static partial class Program
{
    private static void SceneBattle()
    {
        GameObject root = UIRoot("UI Root (Battle)");
        Add(root, "BattleGUIMain");
        Add(Obj("AfterBattle", root), "AfterBattle");
    }
}
