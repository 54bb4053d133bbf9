/// <summary>
/// The saved record of one recipe: whether it has been made.
/// </summary>
public class RENKIN_RECIPE_INFO
{
	public bool complete_bit;
}
