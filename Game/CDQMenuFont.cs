/// <summary>
/// The menu screens' text drawer: the game's CFont (string, position, alpha, scissor, width) as
/// the recipe and collection lists use it.
/// </summary>
public class CDQMenuFont : CFont
{
}
