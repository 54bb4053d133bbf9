/// <summary>
/// 戦闘シーンのイベント用
/// 戦闘GUI入力メニューの基本クラス
/// 「対戦GUIメニュー」クラスで生成し、戦闘GUI入力メニュー全体で呼ばれる
/// </summary>
public class BattleInputEvent : GameInputEvent
{
	/// <summary> null指定と同じ値 </summary>
	public const int SELECT_MONSTER_INVALID = -1;

	public EnemySelectManager enemySelectManager;

	/// <summary>
	/// 破棄
	/// </summary>
	protected override void OnDestroyInner()
	{
		enemySelectManager = null;
		base.OnDestroyInner();
	}

	/// <summary>
	/// 敵名テーブルを押したかどうか
	/// </summary>
	/// <param name="groupId">選択中グループID</param>
	/// <param name="groupListId">選択中グループ内ID</param>
	/// <returns>true：押した</returns>
	public bool JudgePressMonster(out GROUP_ID groupId, out short groupListId)
	{
		// Out values are set to the "nothing selected" values and false is always returned, so
		// callers never see a press from here.
		groupId = GROUP_ID.NONE;
		groupListId = SELECT_MONSTER_INVALID;

		return false;
	}

	/// <summary>
	/// モンスタータッチイベント
	/// </summary>
	/// <param name="groupId">グループID格納先</param>
	/// <param name="groupListId">グループ内ID格納先</param>
	/// <returns>選択中の敵選択ボタンのID。何も選択中でないならSELECT_MONSTER_INVALIDが返る</returns>
	public int JudgeTouchMonster(out GROUP_ID groupId, out short groupListId)
	{
		groupId = GROUP_ID.NONE;
		groupListId = SELECT_MONSTER_INVALID;

		// Always reports no touched monster; groupListId is -1 through the short out parameter.
		return SELECT_MONSTER_INVALID;
	}
}
