/// <summary>
/// A GUIDelayWindow subclass that adds no members of its own.
/// </summary>
public class StrategyMessageWindow : GUIDelayWindow
{
}
