/*
 * Turns a party member's bounds from GetCharacterBounds into a touch rectangle in GUI coordinates,
 * and also returns its depth, balloon position and riding flag. Helpers convert game world
 * positions to screen or camera space and test unit ids.
 */
using UnityEngine;

public partial class TalkPartyMemberBounds {
	// 2011.11.12 座標変換みたいな。
	// GameObjectの矩形は使えない、計算値がいつ入ってくるか分からないのと絵繋ぎも考慮されてない
	public static Rect GetPartyMemberScreenRectForGUI( dqCScene scene, int unit_id, out float zpos, out Vector3 balloonPos, out bool isRide ) {
		Bounds bounds = GetCharacterBounds( scene, unit_id, out balloonPos, out isRide );

		zpos = bounds.center.z;
		// The rectangle starts from the bounds center minus half the size; for example, center
		// (100, 200) and size (40, 80) give x 80, y 160, w 40, h 80, which ConvertAxisUnityToGUI
		// then converts.
		Rect rect = new Rect( bounds.center.x - bounds.size.x/2.0f, bounds.center.y - bounds.size.y/2.0f, bounds.size.x, bounds.size.y );
		TouchInputEventBase.ConvertAxisUnityToGUI( ref rect, rect );
		if ( isRide ) {
			Vector2 rectCenter = new Vector2(20.0f, 100.0f);
			Vector2 rectSize = new Vector2(500.0f, 400.0f);
			// When riding, a fixed 500x400 rectangle centred on (20, 100) replaces it, giving x
			// -230 and y -100.
			rect = new Rect( rectCenter.x - rectSize.x/2.0f, rectCenter.y - rectSize.y/2.0f, rectSize.x, rectSize.y );
		}
		return rect;
	}

	private static Vector3 WorldPosToScreenPos( Vector3 worldPos, Camera camera ) {
		Vector3 pos = Conversion.DQ8ToUnityPos( worldPos );

		pos = camera.WorldToScreenPoint( pos );
		// Scales the screen point to a 640x960 reference; on a 1280-wide screen, x 640 becomes
		// 320.
		pos.x = pos.x * (640.0f / ConstDef.GetScreenWidth());
		pos.y = pos.y * (960.0f / ConstDef.GetScreenHeight());

		return pos;
	}

	/// <summary>
	/// バトルキャラの情報のメートル単位を
	/// マップ上のメートル単位に変換
	/// </summary>
	/// <param name="f">バトル上の値</param>
	private static float BtlChrInfoMeterToMapMeter( float f )
	{
		// バトルキャラのwidthは0.5m
		// マップ上は1mで扱われる
		// そのため、バトル上と同じものにする場合は縦、横、高さを2倍にしなければならない
		// なお、zに関しても同様にしなければならない
		return f * 2.0f;
	}

	/// <summary>
	/// UnitIDがトロデかどうか
	/// </summary>
	/// <returns>トロデなら<c>true</c></returns>
	/// <param name="unit_id">Unit_id.</param>
	private static bool IsTorodeUnitID( int unit_id )
	{
		bool fRet = false;

		if ( unit_id == (int)CHARA_ID.TORODE ) {
			fRet = true;
		}

		return fRet;
	}
	
	private static Vector3 WorldPosToCameraPos( Vector3 worldPos, Camera camera ) {
		Vector3 pos = Conversion.DQ8ToUnityPos( worldPos );
		// Returns a view-space point rather than pixel coordinates.
		pos = camera.worldToCameraMatrix.MultiplyPoint( pos );

		return pos;
	}
}
