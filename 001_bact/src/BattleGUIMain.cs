using UnityEngine;

/// <summary>
/// 戦闘画面のUIの元締め
/// </summary>
public class BattleGUIMain : MonoBehaviour
{
	/// <summary>
	/// 並び順 order の仲間がこのターン行動できるか（生きていて、行動できなくなる状態でない）
	/// </summary>
	public static bool CanAction(int order)
	{
		if (dq_battle.btlChrMan == null)
		{
			return false;
		}
		BTL_CHARA_INFO chara = dq_battle.btlChrMan.GetPartyCharaInfoPtrByOrder(order);
		return chara != null && chara.CanAction();
	}
}
