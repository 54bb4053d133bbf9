/// <summary>The battle's party status tabs: one child per party member with its HP and MP.</summary>
public class BattleCharacterTabPlayerStatusWindow : GUIDelayWindow
{
	/// <summary>Writes each member's HP and MP into its tab.</summary>
	public void UpdateDisp()
	{
		if (windowPrefabTag == null) {
			return;
		}
		PrefabChildTag[] tabs = windowPrefabTag.prefabChildList;
		for (int order = 0; order < tabs.Length && order < GUIUtility.GetCurrentPartyPlayerNum(); order++) {
			BTL_CHARA_INFO info = dq_battle.btlChrMan.GetCharaInfoPtrScene(dq_main.SaveData.UserData.GetPartyOrder(order));
			PrefabChildTag tab = tabs[order];
			if (info == null || tab == null || tab.textList.Length < 2) {
				continue;
			}
			tab.textList[0].text = info.GetHp().ToString();
			tab.textList[1].text = info.GetMp().ToString();
		}
	}
}
