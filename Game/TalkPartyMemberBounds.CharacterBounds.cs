using UnityEngine;

public partial class TalkPartyMemberBounds {
	/// <summary>
	/// The screen box (640x960 space, z = depth from the camera) of a party member's character:
	/// from its feet to its height, as wide as its width. balloonPos is the world point above its
	/// head; isRide is true for Torode while the horse cart is with him. An empty box at the origin
	/// when the character or the camera is not there.
	/// </summary>
	public static Bounds GetCharacterBounds( dqCScene scene, int unit_id, out Vector3 balloonPos, out bool isRide ) {
		balloonPos = Vector3.zero;
		isRide = false;
		Bounds bounds = new Bounds( Vector3.zero, Vector3.zero );

		CCharacter2 chr = (scene != null) ? scene.GetCharacter( unit_id ) : null;
		Camera camera = (App.cameraManager != null) ? App.cameraManager.GetActiveUnityCamera() : Camera.main;
		if ( chr == null || camera == null ) {
			return bounds;
		}

		isRide = IsTorodeUnitID( unit_id ) && partytalk.IsHorseExist() != 0;

		Vector3 pos = chr.GetPosition();
		float halfWidth = BtlChrInfoMeterToMapMeter( chr.GetWidth() ) * 0.5f;
		float height = BtlChrInfoMeterToMapMeter( chr.GetHeight() );
		balloonPos = new Vector3( pos.x, pos.y + height, pos.z );

		Vector3[] corners = new Vector3[] {
			new Vector3( pos.x - halfWidth, pos.y, pos.z ),
			new Vector3( pos.x + halfWidth, pos.y, pos.z ),
			new Vector3( pos.x - halfWidth, pos.y + height, pos.z ),
			new Vector3( pos.x + halfWidth, pos.y + height, pos.z ),
		};
		float z = WorldPosToCameraPos( pos, camera ).z;
		Vector3 min = new Vector3( float.MaxValue, float.MaxValue, z );
		Vector3 max = new Vector3( float.MinValue, float.MinValue, z );
		foreach ( Vector3 corner in corners ) {
			Vector3 sp = WorldPosToScreenPos( corner, camera );
			min.x = Mathf.Min( min.x, sp.x );
			min.y = Mathf.Min( min.y, sp.y );
			max.x = Mathf.Max( max.x, sp.x );
			max.y = Mathf.Max( max.y, sp.y );
		}
		bounds.SetMinMax( min, max );
		return bounds;
	}
}
