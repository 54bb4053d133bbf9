/*
 * Applies the inspector frame-rate cap at Awake, before any Start runs.
 */
using UnityEngine;

public class DebugSettings : MonoBehaviour
{
	public int targetFrameRate = 30;

	private void Awake()
	{
		Application.targetFrameRate = this.targetFrameRate;
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
