/// <summary>
/// GL-style primitive numbers passed to mgCDrawPrim.Begin (GL numbering: QUADS is 7).
/// </summary>
public enum PSGLDRAW
{
	QUADS = 7,
}
