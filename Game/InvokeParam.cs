using UnityEngine;

/// <summary>
/// A method to call by name on a script, after delay seconds (0 calls it at once).
/// </summary>
[System.Serializable]
public class InvokeParam
{
	public MonoBehaviour activeScript;
	public string methodToInvoke;
	public float delay;
}
