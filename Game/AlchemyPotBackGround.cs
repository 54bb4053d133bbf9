/// <summary>
/// Background window; PreCreate clears IgnoreRootTrs after the base setup runs.
/// </summary>
public class AlchemyPotBackGround : AlchemyWindowBase
{
	protected override void PreCreate()
	{
		base.PreCreate();
		this.IgnoreRootTrs = false;
	}
}
