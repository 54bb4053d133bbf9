// The field menu's skill points and record of battle screens in the field UI scene ("Refresh"), under the touch menu's
// object (Scenes.Menu.cs): their flows, and the tactics window's entries that start them. The skill window and its
// setting panel load data/Resources/UI/Field/StrategySkillDivideUp(Setting).layout; the record of battle loads its
// screen from SubMenuPrefabs.recordOfBattlePrefabPath.
using UnityEngine;

public static partial class Program
{
    private static void FieldRecords(GameObject root)
    {
        GameObject menuObj = root.transform.Find("FieldMenu").gameObject;
        FieldTopMenu top = menuObj.transform.Find("FieldTopMenu").GetComponent<FieldTopMenu>();
        // The tactics window's entries 4 (record of battle) and 5 (skill points, an added button).
        top.strategyWindowControl.invokeInf[(int)StrategyTopMenuWindow.Button.Record] = new ButtonInvokeInf(top, "PressRecord", 0f);
        top.strategyWindowControl.invokeInf[(int)StrategyTopMenuWindow.Button.Skill] = new ButtonInvokeInf(top, "PressSkill", 0f);

        GameObject skillObj = Obj("StrategySkillDivideUp", menuObj);
        Component skillWindow = MenuWindow(skillObj, "StrategySkillDivideUpWindow", "StrategySkillDivideUp");
        Set(skillWindow, "_settingWindow", MenuWindow(skillObj, "StrategySkillDivideUpSettingWindow", "StrategySkillDivideUpSetting"));
        Add(skillObj, "StrategySkillDivideUp", ("windowControl", skillWindow));

        Add(Obj("FieldRecordOfBattle", menuObj), "FieldRecordOfBattle");
    }
}
