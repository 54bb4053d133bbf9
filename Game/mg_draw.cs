/*
 * Converts a field of view between axes with fov' = 2·atan(tan(fov/2)·aspect); the four helpers
 * fix the aspect at 3/4 or 4/3.
 */
using UnityEngine;

public static class mg_draw
{
	public const int	DRAW_ENV_STACK = 8;

	public const int	RENDER_INFO_STACK = 8;

	public const int	MG_MPG_NUM = 32;

	public const int	MG_MAX_PICKZBUFF = 4;

	public const int	MG_CDRAW_LIST_SIZE = 3;
	public static float FovChangeRad(float fov_rad, float aspect)
	{
		return Mathf.Atan(Mathf.Tan(fov_rad * 0.5f) * aspect) * 2;
	}
	public static float FovChangeDeg(float fov_deg, float aspect)
	{
		// The degree form folds both unit conversions into the constants.
		return Mathf.Atan(Mathf.Tan(fov_deg * (Mathf.Deg2Rad * 0.5f)) * aspect) * (2 * Mathf.Rad2Deg);
	}

	public static float mgHFovToVFovRad(float fov_rad)
	{
		return FovChangeRad(fov_rad, 3f / 4f);
	}

	public static float mgHFovToVFovDeg(float fov_deg)
	{
		// Example: 90 degrees horizontal gives tan 45° = 1, times 0.75, atan ≈ 36.87°, doubled ≈
		// 73.74° vertical.
		return FovChangeDeg(fov_deg, 3f / 4f);
	}

	public static float mgVFovToHFovRad(float fov_rad)
	{
		return FovChangeRad(fov_rad, 4f / 3f);
	}

	public static float mgVFovToHFovDeg(float fov_deg)
	{
		return FovChangeDeg(fov_deg, 4f / 3f);
	}
}
