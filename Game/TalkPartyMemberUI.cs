/*
 * Wraps a prefab window with a label, OK and close buttons, and a slide tween. ListIndex members
 * share values because each one indexes a different prefab list.
 */
using UnityEngine;

public class TalkPartyMemberUI : GUIDelayWindow {
	enum ListIndex {
		TextField = 0,
		MoveTween = 0,
		MoveTween2 = 1,
		CloseTween = 2,
		CloseInvoke = 0,
		OKInvoke = 1,
		ButtonCloseObject = 0,
		ButtonOKObject = 1,
	}

	public override void Init() {
		GameObject go = windowPrefabTag.otherGameObjectList[(int)ListIndex.ButtonOKObject];
		BoxCollider bc = go.GetComponent<BoxCollider>();
		if (bc != null) {
			// Resizes the OK button's box collider to a fixed center and size when it has one.
			bc.center = new Vector3(0, 16, 0);
			bc.size = new Vector3(250, 70, 1);
		}
	}

	public override void MoveWindow( bool sw ) {
		// Uses the tween at index 1 with its finish callback cleared; MoveWindowAndFinished sets
		// the callback target and method before playing.
		SetPrefabTagTweenWhinished( (int)ListIndex.MoveTween2, null, string.Empty );
		windowPrefabTag.tweenList[(int)ListIndex.MoveTween2].Play( sw );
	}

	public override void MoveWindowAndFinished( bool sw, GameObject callTarget, string callMethod ) {
		SetPrefabTagTweenWhinished( (int)ListIndex.MoveTween2, callTarget, callMethod );
		windowPrefabTag.tweenList[(int)ListIndex.MoveTween2].Play( sw );
	}

	public GameObject GetPanelBase() {
		return windowInstance;
	}

	public UILabel GetTextField() {
		return windowPrefabTag.textList[(int)ListIndex.TextField];
	}
	
	public GameObject GetButtonClose() {
		return windowPrefabTag.otherGameObjectList[(int)ListIndex.ButtonCloseObject];
	}
	
	public GameObject GetButtonButtonOK() {
		return windowPrefabTag.otherGameObjectList[(int)ListIndex.ButtonOKObject];
	}
	
	public UIButtonInvoke GetButtonButtonOKInvoke() {
		return windowPrefabTag.setInvokeList[(int)ListIndex.OKInvoke];
	}
}
