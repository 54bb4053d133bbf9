/// <summary>
/// Math constants of the console math library.
/// </summary>
public static class mcs
{
	public const float SCE_PI = 3.14159265358979323846f;
}
