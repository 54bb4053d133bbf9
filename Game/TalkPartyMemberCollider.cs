/*
 * Holds one PartyMemberTouchInput per object in the prefab list and forwards index-based calls to
 * it; TalkPartyMember drives it slot by slot.
 */
using Debug = cpp.Debug;
using UnityEngine;

public class TalkPartyMemberCollider : GUIDelayWindow {
	private PartyMemberTouchInput[] memberTouchInput;

	enum ListIndex {
		Touch0,
		Touch1,
		Touch2,
		Touch3,
		Touch4,
		Touch5,
	}

	public override void Init() {
		// Expects at least one object per party slot; the array takes the real list length, so
		// extra objects get entries too.
		Debug.AssertMsg( windowPrefabTag.otherGameObjectList.Length >= 6, "windowPrefabTag.otherGameObjectList[] is small." );
		memberTouchInput = new PartyMemberTouchInput[windowPrefabTag.otherGameObjectList.Length];
		for ( int i = 0; i < windowPrefabTag.otherGameObjectList.Length; ++i ) {
			memberTouchInput[i] = windowPrefabTag.otherGameObjectList[i].GetComponent<PartyMemberTouchInput>();
		}
	}

	public void SetCollider( int index, Vector3 pos, Vector3 size ) {
		// Every setter silently ignores an index outside the array.
		if ( 0 <= index && index < memberTouchInput.Length ) {
			memberTouchInput[index].SetCollider( pos, size );
		}
	}

	/// <summary>
	/// インゲーム用のSetCollider
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="rect">Rect.</param>
	public void SetCollider( int index, ref Rect rect, float posZ = 0.0f ) {
		if ( 0 <= index && index < memberTouchInput.Length ) {
			memberTouchInput[index].SetCollider( ref rect, posZ  );
		}
	}

	public void EnableCollider( int index, bool sw ) {
		if ( 0 <= index && index < memberTouchInput.Length ) {
			memberTouchInput[index].EnableCollider( sw );
		}
	}

	public void SetInvokeParameter( int index, MonoBehaviour mono, string funcName, float time ) {
		if ( 0 <= index && index < memberTouchInput.Length ) {
			memberTouchInput[index].SetInvokeParameter( mono, funcName, time );
		}
	}

	public void Enable( int index, bool sw ) {
		if ( 0 <= index && index < memberTouchInput.Length ) {
			// Toggles the whole object, whereas EnableCollider switches only the collider, so a
			// slot can be active with its collider off.
			memberTouchInput[index].gameObject.SetActive( sw );
		}
	}
}
