/*
 * Defines the common contract for the backends that NGUIResource chooses between by load type. In
 * the backends shown, each supports either RequestLoad or Load and asserts on the other.
 */
using UnityEngine;

public abstract class NGUIResourceManagerBase : MonoBehaviour {
	public abstract void RequestLoad(string path);
	public abstract void Load(string path); // UIリソースパスを指定
	public abstract void Unload (string path);
	public abstract bool IsLoaded(string path);
	public abstract GameObject GetPrefabResource(string path);
}
