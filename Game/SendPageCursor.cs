/*
 * Owns one cursor object made from a prefab under a parent. Make is skipped while one exists, and
 * Delete destroys it at once and clears the field so Make can run again. SetActive and IsActive
 * need Make first.
 */
using UnityEngine;

class SendPageCursor {
	GameObject _cursorInstance;

	public SendPageCursor()
	{
	}
	
	public void Make(GameObject parentObj, string prefabFileName)
	{
		if(_cursorInstance != null) {
			return;
		}

		_cursorInstance = GUIUtility.CreatePrefabUI(parentObj, prefabFileName);
		Debug.Assert(_cursorInstance != null);
	}
	
	public void Delete()
	{
		if(_cursorInstance == null) {
			return;
		}
		
		GameObject.DestroyImmediate(_cursorInstance);
		_cursorInstance = null;
	}
	
	public void SetActive(bool active)
	{
		_cursorInstance.SetActive(active);
	}
	
	public bool IsActive()
	{
		// This is false when any parent is inactive, even after SetActive(true).
		return _cursorInstance.activeInHierarchy;
	}
}
