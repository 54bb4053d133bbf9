/// <summary>
/// Three static debug flags; they stay false until some code sets them.
/// </summary>
public static class FieldDBG
{
	public static bool unloadGUI;
	public static bool unloadEnemy;
	public static bool usecx;
}
