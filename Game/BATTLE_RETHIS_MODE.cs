/// <summary>BTL_MAIN_INFO.rethis modes: NORMAL is a battle without the rethis scene.</summary>
public static class BATTLE_RETHIS_MODE
{
	public const DQ_RETHIS_MODE NORMAL = DQ_RETHIS_MODE.NONE;
}
