/*
 * Turns Unity's frame time into whole 30 fps ticks, carrying the rounding remainder into the next
 * frame, and derives speed factors from the current frame rate. Call Init once, then Step every
 * frame before reading the getters.
 */
using UnityEngine;

public static class GameDeltaFrame
{
	public const int PS2_FPS = 30;
	public const float PS2_FPS_F = 30.0f;
	

	static float mDeltaTime;
	static float mModTime;

	static int mDeltaFrame;
	static float mDeltaPer60;
	static float m60PerDelta;

	public static void Init()
	{
		mModTime = 0;
		mDeltaTime = Time.deltaTime;
		mDeltaFrame = 0;
		CalcDelta();
	}

	public static void Step()
	{
		mDeltaTime = Time.deltaTime;
		mModTime += mDeltaTime;
		// Example at 0.04 s per frame: 1.2 rounds to 1 tick, then 1.4 to 1, then 1.6 to 2, leaving
		// a negative carry.
		mDeltaFrame = (int)Mathf.Round(mModTime * PS2_FPS_F);
		mModTime -= mDeltaFrame / PS2_FPS_F;
		CalcDelta();
	}

	private static void CalcDelta()
	{
		// Example at 60 fps: mDeltaPer60 is 2 and m60PerDelta is 0.5 + 0.01.
		var fps = 1.0f / mDeltaTime;
		mDeltaPer60 = fps / PS2_FPS_F;
		m60PerDelta = PS2_FPS_F / fps;
		m60PerDelta += 0.01f;
	}

	public static float GetDeltaTime()
	{
		return mDeltaTime;
	}

	public static int GetDeltaFrame()
	{
		return mDeltaFrame;
	}

	public static float MOTSPEED_ADJUSTRATE()
	{
		return m60PerDelta;
	}

	public static float MOTSPEED_ADJUSTRATE(float _o)
	{
		return m60PerDelta * _o;
	}

	public static int TIMESPEED_ADJUSTRATE(int _o)
	{
		return (int)(_o * mDeltaPer60);
	}

	public static float TSPEED_ADJUSTRATE_F(float _o)
	{
		return mDeltaPer60 * _o;
	}
}
