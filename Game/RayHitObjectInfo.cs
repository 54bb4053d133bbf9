/*
 * Keeps a fixed-size list of ray hits, each holding a finger id, the object hit and the hit
 * position. Hits fill slots in order until the list is full.
 */
using UnityEngine;

public class RayHitObjectInfo {
	public struct RayHitObject {
		public	int			m_FingerId;
		public	GameObject	hitGameObject;
		public	Vector3		hitPosition;
	};
	
	RayHitObject[] rayHitObject;
	int	hitGameObjectCount;

	public RayHitObjectInfo() {
	}

	/// <summary>
	/// Call this before any other method, because the array stays null until it runs.
	/// </summary>
	public void InitRayHitObject(int hitObjectMax)
	{
		hitGameObjectCount = 0;
		rayHitObject = new RayHitObject[hitObjectMax];
		ResetRayHitObject();
	}

	public void ResetRayHitObject()
	{
		hitGameObjectCount = 0;
		for (int i = 0; i < rayHitObject.Length; i++) {
			rayHitObject[i].m_FingerId		= -1;
			rayHitObject[i].hitGameObject	= null;
			rayHitObject[i].hitPosition		= Vector3.zero;
		}
	}
	
	/// <summary>
	/// Writes the hit into the next free slot. Once the list is full it drops the hit and returns
	/// false; for example, with a max of 2, a third call fails.
	/// </summary>
	public bool SetRayHitObject(int fingerID, GameObject obj, Vector3 pos)
	{
		bool result = false;
		if (hitGameObjectCount < rayHitObject.Length) {
			rayHitObject[hitGameObjectCount].m_FingerId		= fingerID;
			rayHitObject[hitGameObjectCount].hitGameObject	= obj;
			rayHitObject[hitGameObjectCount].hitPosition	= pos;
			hitGameObjectCount++;
			result = true;
		}
		return result;
	}
	
	/// <summary>
	/// Checks only the array length, not the count, so slots past the count hold the reset values.
	/// </summary>
	public RayHitObject GetRayHitObject(int index)
	{
		return rayHitObject[index];
	}
	
	
	public int GetRayHitObjectCount()
	{
		return hitGameObjectCount;
	}
	
	
	public int GetRayHitObjectMax()
	{
		return rayHitObject.Length;
	}

}
