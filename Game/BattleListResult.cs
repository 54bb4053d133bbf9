/*
 * Carries a battle list choice: the target group and member, the chosen item, spell, skill or
 * tactic, whether a choice was made, and the last chosen item list position for each party order.
 */
using UnityEngine;

/// <summary>
/// 戦闘ウィンドウ上の選択肢で選択した時に、使用する対象などの情報をやりとりする用のクラス。
/// </summary>
public class BattleListResult
{
	#region field

	/// <summary>
	/// One slot per party order, 0 to 3. Out-of-range orders read -1, and writes to them are
	/// ignored.
	/// </summary>
	private int[] _useItemListIndex = new int[ 4 ];

	#endregion

	#region property

	public GROUP_ID TargetGroupId { get; set; }

	public short TargetGroupListId { get; set; }

	public short UseItemId { get; set; }

	public ACTION_LIST_E UseMagicId { get; set; }

	public ACTION_LIST_E UseSkillId { get; set; }

	public BattleTactics UseStrategyId { get; set; }

	// そのキャラが最終的に選んだアイテムのリスト位置
	public int GetUseItemListIndex( int order )
	{
		if( order < 0 || order >= this._useItemListIndex.Length )
		{
			return -1;
		}

		return this._useItemListIndex[order];
	}

	// リスト内でどこの位置を最後に選択したかを保持しておく
	public void SetUseItemListIndex(int order,int listIndex )
	{
		if( order < 0 || order >= this._useItemListIndex.Length )
		{
			return;
		}

		this._useItemListIndex[order]	= listIndex;
	}
	#endregion

	#region public
	/// <summary>
	/// コマンド選択を行ったかどうか
	/// </summary>
	public bool IsDecide { get; set; }
	#endregion
}
