/// <summary>
/// Commands of the battle's whole-party menu (its four buttons).
/// </summary>
public enum DQ_BATTLE_ALLACT
{
	DQ_BATTLE_ALLACT_ATTACK = 0,
	DQ_BATTLE_ALLACT_ESCAPE,
	DQ_BATTLE_ALLACT_THREATEN,
	DQ_BATTLE_ALLACT_TACTICS,
	DQ_BATTLE_ALLACT_TEAMBACK,
}
