/*
 * Holds the state of one menu cursor: its texture, position, alpha, scale, draw flag and an
 * animation counter. The constructor calls Initialize, which sets alpha 128, scale 1 and animation
 * on, with drawing off. Step advances the counter, which wraps around. SetClipAfter(true) hides
 * the cursor until CheckClipAfter turns drawing back on and clears the request.
 */
using UnityEngine;

public class CDQCursor : CppClass
{
	public CDQCursor()
	{
		this.Initialize();
	}

	public void SetTexture(mgCTexture tex)
	{
		this.m_tex_cursor = tex;
	}

	public void SetDrawFlag(bool f)
	{
		this.m_flag = f;
	}

	/// <summary>
	/// Only the first two elements of p are read, so the array needs at least two; they are written
	/// into the existing m_pos.
	/// </summary>
	public void SetPos(int[] p)
	{
		this.m_pos[0] = p[0];
		this.m_pos[1] = p[1];
	}

	public void SetPos(int p1, int p2)
	{
		this.m_pos[0] = p1;
		this.m_pos[1] = p2;
	}

	public void SetPos(sceVu0FVECTOR pos)
	{
		this.m_pos = pos;
	}

	public void SetAlpha(int alp)
	{
		this.m_alpha = alp;
	}

	public int GetAlpha()
	{
		return this.m_alpha;
	}

	public void ChangeCoord(int coord)
	{
		this.m_coord = (sbyte)coord;
	}

	public void ChangeUseRect(int rect_no)
	{
		this.m_use_rect = (sbyte)rect_no;
	}

	public void SetDrawScale(float sc)
	{
		this.m_scale = sc;
	}

	/// <summary>
	/// Turning this on also switches drawing off at once. Turning it off leaves the draw flag as it
	/// was.
	/// </summary>
	public void SetClipAfter(bool f)
	{
		this.clip_after_on = f;
		if (this.clip_after_on)
		{
			this.SetDrawFlag(false);
		}
	}

	/// <summary>
	/// Drawing comes back only when a clip-after request is pending. The request is cleared either
	/// way, so a second call changes nothing.
	/// </summary>
	public void CheckClipAfter()
	{
		if (this.clip_after_on)
		{
			this.SetDrawFlag(true);
		}
		this.clip_after_on = false;
	}

	public void SetActiveMode(font.ACTIVE_MODE mode)
	{
		this.active_state = (sbyte)mode;
	}

	public void Step()
	{
		this.m_counter++;
		// Once the counter reaches DEFANIMECNT_INT(16) it goes back to 0, so it stays below that
		// value.
		if (menu_draw_info.DEFANIMECNT_INT(16) <= this.m_counter)
		{
			this.m_counter = 0;
		}
	}

	public void Draw()
	{
	}

	public void Initialize()
	{
		this.m_flag = false;
		this.m_anime = false;
		this.m_use_rect = 0;
		this.m_coord = 0;
		this.m_counter = 0;
		this.m_alpha = 0;
		this.active_state = 0;
		this.m_pos.ZeroClear();
		this.m_tex_cursor = null;
		this.m_scale = 0f;
		this.clip_after_on = false;
		this.m_alpha = 128;
		this.m_anime = true;
		this.m_scale = 1f;
		this.active_state = 0;
	}

	public bool m_flag;

	public bool m_anime;

	public sbyte m_use_rect;

	public sbyte m_coord;

	public int m_counter;

	public int m_alpha;

	public sbyte active_state;

	public sceVu0FVECTOR m_pos;

	public mgCTexture m_tex_cursor;

	public float m_scale;

	public bool clip_after_on;
}
