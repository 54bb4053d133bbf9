/*
 * Forwards Unity's destroy message to an overridable OnDestroyInner hook.
 */
using UnityEngine;

public class GameInputEvent : MonoBehaviour
{
	private void OnDestroy()
	{
		OnDestroyInner();
	}

	protected virtual void OnDestroyInner()
	{

	}
}
