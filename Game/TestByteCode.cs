/*
 * Logs the decoded constant from ByteCodeConstants once at Start.
 */
using UnityEngine;

public class TestByteCode : MonoBehaviour
{
	private void Start()
	{
		Debug.Log(ByteCodeConstants.RArrow);
	}

	private void Update()
	{
	}
}
