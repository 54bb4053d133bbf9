using UnityEngine;

/// <summary>
/// The slot machine screen's controller: one at a time (Instance), holding the coins one bet step
/// costs on the machine the menu call chose (casino.cinfo.m_slot_type).
/// </summary>
public class SlotController : MonoBehaviour
{
	// 台の種類ごとの1ベットのコイン数
	static readonly int[] BET_RATIO_TABLE = { 1, 10, 100 };

	public static SlotController Instance { get; private set; }

	public int bet_ratio;

	void Awake()
	{
		Instance = this;
		int type = casino.cinfo.m_slot_type;
		// 範囲外の種類は1コイン台
		bet_ratio = ( 0 <= type && type < BET_RATIO_TABLE.Length ) ? BET_RATIO_TABLE[type] : BET_RATIO_TABLE[0];
	}

	void OnDestroy()
	{
		if( Instance == this ){ Instance = null; }
	}
}
