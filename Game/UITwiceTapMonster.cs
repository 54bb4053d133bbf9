/*
 * Handles taps on the monster shown at a new encounter. Awake sets the group ID to NONE and the
 * list ID to -1 as unset values, and Start looks up the twice-tap manager.
 */
using UnityEngine;

/// <summary>
/// モンスター新規遭遇の際表示されるモンスターをタップした時の挙動を書く。
/// </summary>
public class UITwiceTapMonster : UITwiceTap {

	/// <summary>
	/// 当たり判定表示有無.
	/// </summary>
	public bool enableDispCollider = true;

	// -------------------------------------------------------------------------
	// Property

	/// <summary>モンスターグループID</summary>
	public GROUP_ID MonsterGroupId { get; set; }
	/// <summary>モンスターグループリストID</summary>
	public short MonsterGroupListId { get; set; }

	private void Awake()
	{
		MonsterGroupId = GROUP_ID.NONE;
		MonsterGroupListId = -1;
	}

	private void Start()
	{
		GetTwiceTapManager();
	}
}
