/// <summary>
/// Marks a party bag window (shop or alchemy pot); the screen-specific interfaces add to it.
/// </summary>
public interface IUIPartyBag
{
}
