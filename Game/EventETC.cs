using UnityEngine;

/// <summary>
/// Event helpers: a jump along a parabola.
/// </summary>
public static class EventETC
{
	/// <summary>
	/// Position at frame cnt of a jump from spos to epos lasting frames frames: straight between
	/// the two, plus an arc that gravity (negative: up first) gives, back to the line at the end.
	/// </summary>
	public static void CalcPosParabolicJump(out Vector3 pos, Vector3 spos, Vector3 epos, float gravity, float frames, float cnt)
	{
		if (frames <= 0f) {
			pos = epos;
			return;
		}
		float t = Mathf.Clamp(cnt, 0f, frames);
		pos = spos + (epos - spos) * (t / frames);
		pos.y -= 0.5f * gravity * t * (frames - t);
	}
}
