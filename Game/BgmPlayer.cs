/*
 * Starts the AudioSource and, each frame, jumps back by loopEndPoint − loopStartPoint samples once
 * playback reaches a positive loopEndPoint.
 */
using UnityEngine;

public class BgmPlayer : MonoBehaviour
{
	public AudioSource bgm;

	public int loopStartPoint;

	public int loopEndPoint;

	private void Start()
	{
		bgm.Play();
	}

	private void Update()
	{
		if (0 < loopEndPoint && loopEndPoint <= bgm.timeSamples)
		{
			bgm.timeSamples -= loopEndPoint - loopStartPoint;
		}
	}
}
