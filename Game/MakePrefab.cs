/*
 * Unity component that only stores an output path string, empty by default.
 */
using UnityEngine;

public class MakePrefab : MonoBehaviour
{
	public string OutputPath = string.Empty;
}
