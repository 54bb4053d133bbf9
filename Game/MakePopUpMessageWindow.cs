/*
 * Manages one pop-up sub-window object made from a prefab, plus a frame sprite taken from a
 * separate PrefabTag in Init. Make does nothing while an instance exists, and Delete destroys it
 * and clears the field so Make can build it again. SetActive, GetActive and the GetComponent
 * accessors all dereference the instance, so they need Make first. SetDispSubFrame touches only
 * the frame from Init, not the instance.
 */
using UnityEngine;

class MakePopUpMessageWindow {
	public GameObject _subWindowInstance;
	
	GameObject _windowFrameObj;
	UISlicedSprite _windowFrameSprite;
	
	public MakePopUpMessageWindow(){}
	
	public void Init(PrefabTag tag)
	{
		// The frame is the first entry of the Init tag's otherGameObjectList, so that list needs
		// at least one item.
		_windowFrameObj = tag.otherGameObjectList[0];
		_windowFrameSprite = _windowFrameObj.GetComponent<UISlicedSprite>();
	}
	
	public void Make(GameObject parentObj, string prefabFileName)
	{
		if(_subWindowInstance != null) {
			return;
		}
		
		_subWindowInstance = GUIUtility.CreatePrefabUI(parentObj, prefabFileName, null, false);
		Debug.Assert(_subWindowInstance != null);
	} 

	public void Delete()
	{
		if(_subWindowInstance == null) {
			return;
		}
		
		// DestroyImmediate removes the object at once rather than at frame end, and the field is
		// cleared so a later Make creates a fresh one.
		GameObject.DestroyImmediate(_subWindowInstance);
		_subWindowInstance = null;
	}
	
	public void SetActive(bool active)
	{
		_subWindowInstance.SetActive(active);
	}
	
	public bool GetActive()
	{
		// activeInHierarchy is false whenever any parent is inactive, even right after
		// SetActive(true).
		return _subWindowInstance.activeInHierarchy;
	}
	
	public TweenPosition GetComponentTweenPosition() {
		var messageWindowTween = _subWindowInstance.GetComponent<TweenPosition>();	
		return messageWindowTween;
	}
	
	public PrefabTag GetComponentPrefabTag() {
		var messageWindowPrefab = _subWindowInstance.GetComponent<PrefabTag>();	
		return messageWindowPrefab;
	}

	/// <summary>
	/// ListIndex indexes the sub-window's own PrefabTag, not the tag passed to Init.
	/// </summary>
	public TweenScale GetComponentTweenScale(int ListIndex) {
		var messageWindowPrefab = _subWindowInstance.GetComponent<PrefabTag>();	
		var subObj              = messageWindowPrefab.otherGameObjectList[ListIndex];
		var messageWindowTween = subObj.GetComponent<TweenScale>();			
		return messageWindowTween;
	}
	
	public void SetDispSubFrame(bool disp)
	{
		_windowFrameSprite.enabled = disp;
	}
}
