/*
 * ChangeScene loads the scene named by changeSceneName, replacing the current scene.
 */
using UnityEngine;

public class TestChangeScene : MonoBehaviour
{
	public string changeSceneName;

	public void ChangeScene ()
	{
		Application.LoadLevel (changeSceneName);
	}
}
