/// <summary>Auto-battle command kinds (BattleDebug.AutoBattleCmdType).</summary>
public static class DQ_BATTLE_AUTO_CMD_TYPE
{
	public const btl_cmn.AUTO_CMD_TYPE NONE = btl_cmn.AUTO_CMD_TYPE.NONE;
}
