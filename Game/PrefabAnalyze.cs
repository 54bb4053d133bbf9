/*
 * When the one-shot inspector flag is set, walks every descendant of this object depth-first,
 * logging each child's name and child count and checking how PrefabTag components nest.
 */
using UnityEngine;

public class PrefabAnalyze : MonoBehaviour
{
	public bool goCheck;

	private void Update()
	{
		if (this.goCheck)
		{
			this.GoCheck();
			this.goCheck = false;
		}
	}

	private void GoCheck()
	{
		this.AnalyzeChildGameObject(base.transform, null);
	}

	/// <summary>
	/// Returns false in every case, so the branches that test it always take the else path or skip
	/// the call.
	/// </summary>
	private bool IsEndGameObject(GameObject obj, PrefabTag tag)
	{
		bool result = false;
		return result;
	}

	private void AnalyzeChildGameObject(Transform transObj, PrefabTag parentTag)
	{
		if (transObj.childCount == 0)
		{
			return;
		}
		foreach (Transform transform in transObj)
		{
			Debug.Log(string.Concat(new object[]
			{
				"=>:",
				transform.childCount,
				":",
				transform.gameObject.name
			}));
			PrefabTag prefabTag = transform.GetComponent<PrefabTag>();
			if (prefabTag != null)
			{
				// parentTag is non-null only for direct children of a tagged object, since every
				// other branch recurses with null; such a child logs an error and stops the loop
				// over its remaining siblings.
				if (parentTag != null)
				{
					Debug.LogError("Error:PrefabTag in Prefabs:" + transform.gameObject.name);
					break;
				}
				if (this.IsEndGameObject(transform.gameObject, parentTag))
				{
					this.AnalyzeChildGameObject(transform, null);
				}
				else
				{
					this.AnalyzeChildGameObject(transform, prefabTag);
				}
			}
			else if (this.GetComponentNum(transform.gameObject) == 0)
			{
				this.AnalyzeChildGameObject(transform, null);
				if (this.IsEndGameObject(transform.gameObject, parentTag))
				{
					this.AnalyzeChildGameObject(transform, null);
				}
			}
			else
			{
				this.AnalyzeChildGameObject(transform, null);
			}
		}
	}

	/// <summary>
	/// Counts MonoBehaviour scripts only, so a child with just a Transform or built-in components
	/// gives zero.
	/// </summary>
	private int GetComponentNum(GameObject obj)
	{
		MonoBehaviour[] components = obj.GetComponents<MonoBehaviour>();
		return components.Length;
	}
}
