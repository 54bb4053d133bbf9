using UnityEngine;

/// <summary>
/// 戦闘画面のUIの元締め
/// </summary>
public class BattleGUIMain : MonoBehaviour
{
	// 戦闘シーンにある1つ
	public static BattleGUIMain Instance { get; private set; }

	// モンスターを指すカーソル
	public BattleMonsterSelecter monsterSelecter;

	// このシーンでコマンドメニューを始めたか
	private bool commandMenuStarted = false;

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public bool IsCommandMenuStarted()
	{
		return commandMenuStarted;
	}

	// 戦闘のコマンドメニュー（トップメニュー）を始める
	public void CommandMenuStart()
	{
		commandMenuStarted = true;
		BattleTopMenu_V2.Get().StartMenu();
	}

	// モンスター groupId の groupListId 番目にカーソルを合わせる（範囲 range は攻撃の届く広さ）
	public void EnemySetSelector(GROUP_ID groupId, short groupListId, TARGET_RANGE range)
	{
		if (monsterSelecter != null)
		{
			monsterSelecter.StartMonsterSelect(groupId, groupListId);
		}
	}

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
