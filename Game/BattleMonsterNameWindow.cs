using UnityEngine;

/// <summary>
/// The window listing the monster groups of the battle: one child per group (MONSTERS1 to
/// MONSTERS4) with the group's name and how many stand.
/// </summary>
public class BattleMonsterNameWindow : GUIDelayWindow
{
	PrefabChildTag GroupChild(GROUP_ID group_id)
	{
		if (windowPrefabTag == null) {
			return null;
		}
		int idx = (int)group_id - (int)GROUP_ID.MONSTERS1;
		PrefabChildTag[] children = windowPrefabTag.prefabChildList;
		if (idx < 0 || idx >= children.Length) {
			return null;
		}
		return children[idx];
	}

	/// <summary>Where the line of the group sits (the origin when the window has none).</summary>
	public Vector3 GetPosition(GROUP_ID group_id)
	{
		PrefabChildTag child = GroupChild(group_id);
		return child != null ? child.transform.localPosition : Vector3.zero;
	}

	public Vector3 GetScale(GROUP_ID group_id)
	{
		PrefabChildTag child = GroupChild(group_id);
		return child != null ? child.transform.localScale : Vector3.one;
	}

	/// <summary>Writes each group's name and count into its line; a group without monsters is hidden.</summary>
	public void SetWindowMonsterName()
	{
		for (GROUP_ID g = GROUP_ID.MONSTERS1; g <= GROUP_ID.MONSTERS_MAX; g++) {
			PrefabChildTag child = GroupChild(g);
			if (child == null) {
				continue;
			}
			int alive = dq_battle.btlChrMan.GetAliveNumInGroup(g);
			child.gameObject.SetActive(alive > 0);
			if (alive > 0 && child.textList.Length > 0) {
				child.textList[0].text = BattleMenuProcess.GetMonsterGroupName(g, true);
			}
		}
	}
}
