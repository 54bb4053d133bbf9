using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texture pattern animation of a character (face animes): named groups, each a loop of
/// patterns (a texture name shown for a number of frames). A group plays while enabled; Draw
/// puts each group's current pattern on the bound renderers, DrawDefaultTexture its first one.
/// Built from a .img.texcfg tag script by TpaBuilder.
/// </summary>
public class TexPatternAnime
{
	public class PATTERN
	{
		public string tex_name;
		public float frames;
	}

	public class GROUP
	{
		public string name;
		public List<PATTERN> pattern = new List<PATTERN>();
	}

	public List<GROUP> group = new List<GROUP>();	// shared by copies (TpaBuilder.Copy)

	private bool[] enable;
	private int[] now_pattern;
	private float[] now_frame;
	private Renderer[] renderer;

	public bool need_draw;

	/// <summary>
	/// The texture name each group shows since the last Draw / DrawDefaultTexture.
	/// </summary>
	public string[] drawn;

	public void Setup()
	{
		enable = new bool[group.Count];
		now_pattern = new int[group.Count];
		now_frame = new float[group.Count];
		drawn = new string[group.Count];
		need_draw = true;
	}

	public int SearchGroupName(string name)
	{
		for (int i = 0; i < group.Count; i++)
		{
			if (group[i].name == name)
			{
				return i;
			}
		}
		return -1;
	}

	private bool IsGroup(int g)
	{
		return g >= 0 && g < group.Count;
	}

	public void Enable(int g)
	{
		if (IsGroup(g) && !enable[g])
		{
			enable[g] = true;
			need_draw = true;
		}
	}

	public void Disable(int g)
	{
		if (IsGroup(g) && enable[g])
		{
			enable[g] = false;
			need_draw = true;
		}
	}

	public void DisableAll()
	{
		for (int i = 0; i < group.Count; i++)
		{
			Disable(i);
		}
	}

	/// <summary>
	/// Back to the first pattern.
	/// </summary>
	public void Reset(int g)
	{
		if (IsGroup(g))
		{
			now_pattern[g] = 0;
			now_frame[g] = 0f;
			need_draw = true;
		}
	}

	/// <summary>
	/// True while the group plays.
	/// </summary>
	public bool Check(int g)
	{
		return IsGroup(g) && enable[g];
	}

	/// <summary>
	/// Advances every enabled group by step frames, looping over its patterns.
	/// </summary>
	public void Step(float step)
	{
		for (int g = 0; g < group.Count; g++)
		{
			List<PATTERN> pat = group[g].pattern;
			if (!enable[g] || pat.Count == 0)
			{
				continue;
			}
			now_frame[g] += step;
			int guard = pat.Count;
			while (now_frame[g] >= pat[now_pattern[g]].frames && guard-- > 0)
			{
				now_frame[g] -= pat[now_pattern[g]].frames;
				now_pattern[g] = (now_pattern[g] + 1) % pat.Count;
				need_draw = true;
			}
		}
	}

	public void Bind(Renderer[] r)
	{
		renderer = r;
		need_draw = true;
	}

	public void Unbind()
	{
		renderer = null;
	}

	public void Draw()
	{
		for (int g = 0; g < group.Count; g++)
		{
			List<PATTERN> pat = group[g].pattern;
			if (pat.Count > 0)
			{
				drawn[g] = pat[enable[g] ? now_pattern[g] : 0].tex_name;
			}
		}
		need_draw = false;
	}

	public void DrawDefaultTexture()
	{
		for (int g = 0; g < group.Count; g++)
		{
			List<PATTERN> pat = group[g].pattern;
			drawn[g] = pat.Count > 0 ? pat[0].tex_name : null;
		}
		need_draw = false;
	}
}
