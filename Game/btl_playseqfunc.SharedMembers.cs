using System.Collections.Generic;

/// <summary>Piece of btl_playseqfunc: what its other pieces use but none declares.</summary>
public static partial class btl_playseqfunc
{
	/// <summary>Counts the impacts of the running action (the impact effects take turns by it).</summary>
	public static sbyte gImpactCounter = 0;

	/// <summary>Model files whose size the slime-combine show replaces, by size type (filled on first use).</summary>
	static Dictionary<string, int> sizeTypeByModelFile;

	/// <summary>Constants of the play sequences' angle arithmetic.</summary>
	static class rps
	{
		public const float M_PI = (float)System.Math.PI;
	}
}
