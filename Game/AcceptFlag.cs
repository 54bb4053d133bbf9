/// <summary>
/// Boot task types that dq_main.EvBoot accepts besides plain events (type 1) and function tasks
/// (type 2).
/// </summary>
public enum AcceptFlag
{
	FIRST_BATTLE_MAINCHECK = 3,	// 初回戦闘後のメインチェック
}
