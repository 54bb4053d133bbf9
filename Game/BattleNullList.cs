/// <summary>
/// Battle list whose InitInner hook does nothing, leaving all setup to BattleListBase.
/// </summary>
public class BattleNullList : BattleListBase
{
	protected override void InitInner() { }
}
