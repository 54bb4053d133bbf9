/*
 * An asset holding a list of shaders, set in the editor.
 */
using UnityEngine;

public class WarmupShaders : ScriptableObject
{
	public Shader[] shaders;
}
