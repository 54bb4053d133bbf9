/// <summary>
/// Builds a TexPatternAnime from a .img.texcfg tag script:
///   GROUP name            starts a group
///   PAT tex_name frames   adds a pattern to it (frames &lt;= 0 counts as 1)
/// </summary>
public static class TpaBuilder
{
	private static TexPatternAnime build_tpa;

	private static readonly SPI_TAG_PARAM[] tag = new SPI_TAG_PARAM[]
	{
		new SPI_TAG_PARAM("GROUP", _GROUP),
		new SPI_TAG_PARAM("PAT", _PAT),
	};

	private static int _GROUP(SPI_STACK st, int n)
	{
		string name = strinput.spiGetStackString(st++);
		if (name == null)
		{
			return 0;
		}
		TexPatternAnime.GROUP g = new TexPatternAnime.GROUP();
		g.name = name;
		build_tpa.group.Add(g);
		return 1;
	}

	private static int _PAT(SPI_STACK st, int n)
	{
		if (build_tpa.group.Count == 0)
		{
			return 0;
		}
		TexPatternAnime.PATTERN p = new TexPatternAnime.PATTERN();
		p.tex_name = strinput.spiGetStackString(st++);
		p.frames = strinput.spiGetStackFloat(st++);
		if (p.frames <= 0f)
		{
			p.frames = 1f;
		}
		build_tpa.group[build_tpa.group.Count - 1].pattern.Add(p);
		return 1;
	}

	/// <summary>
	/// Null when the script has no group.
	/// </summary>
	public static TexPatternAnime Build(BytePtr buff, int size, AssetAccessor asset)
	{
		if (buff.isNull || size <= 0)
		{
			return null;
		}
		build_tpa = new TexPatternAnime();
		CScriptInterpreter.Analysis(buff, size, tag);
		TexPatternAnime tpa = build_tpa;
		build_tpa = null;
		if (tpa.group.Count == 0)
		{
			return null;
		}
		tpa.Setup();
		return tpa;
	}

	/// <summary>
	/// A new animation over the same groups, with its own play state (all groups off).
	/// </summary>
	public static TexPatternAnime Copy(TexPatternAnime src)
	{
		if (src == null)
		{
			return null;
		}
		TexPatternAnime tpa = new TexPatternAnime();
		tpa.group = src.group;
		tpa.Setup();
		return tpa;
	}
}
