/*
 * Contract for a root object that can report IsAlready and can be destroyed.
 */
using UnityEngine;

public interface INGUIRoot
{
	bool IsAlready();
	void Destroy();
}
