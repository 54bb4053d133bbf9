/*
 * Computes two-finger pinch values from touchPoint[0] and touchPoint[1]: the vector from the first
 * point to the second, their midpoint, their distance, and the angle between this update's vector
 * and the previous one. Update saves the previous result in oldData before it recomputes. Assign
 * touchPoint, currentData and oldData before calling Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class PinchPointData {
	public int uniqueID;
	public Vector2 pos;
	public Vector2 delta;
}

public class PinchProcessData {
	public PinchProcessData()
	{
		middlePoint = new Vector2( 0.0f, 0.0f );
		pinchVector	= new Vector2( 0.0f, 0.0f );
	}

	public void Reset()
	{
		distance = 0.0f;
		middlePoint.Set( 0.0f, 0.0f );
		pinchVector.Set( 0.0f, 0.0f );
		rotation = 0.0f;
	}

	public void CopyTo( PinchProcessData dat )
	{
		dat.distance = distance;
		dat.middlePoint.Set( middlePoint.x, middlePoint.y );
		dat.pinchVector.Set(  pinchVector.x, pinchVector.y );
		dat.rotation = rotation;
	}

	public float distance;
	public Vector2 middlePoint;
	public Vector2 pinchVector;
	public float rotation;
}

public class PinchProcess
{
	// ピンチ入力は2つ
	public PinchPointData[] touchPoint;

	public PinchProcessData currentData;
	public PinchProcessData oldData;

	public void Init()
	{
	}

	// 結果を計算
	public void Update()
	{
		// Copied before Reset so that CalcRotation can compare against the previous vector.
		currentData.CopyTo( oldData );

		currentData.Reset();

		CalcPinchVector();
		CalcMiddlePoint();
		CalcDistance();
		CalcRotation();
	}

	// 各種値計算
	private void CalcPinchVector()
	{
		currentData.pinchVector.Set( touchPoint[1].pos.x - touchPoint[0].pos.x,
									  touchPoint[1].pos.y - touchPoint[0].pos.y);
	}

	// ２点間の中点を求める
	private void CalcMiddlePoint()
	{
		Vector2 middlePoint = currentData.middlePoint;
		middlePoint = touchPoint[0].pos + touchPoint[1].pos;
		middlePoint /= 2f;
		currentData.middlePoint = middlePoint;
	}
	// ２点間の距離を求める
	private void CalcDistance()
	{
		currentData.distance = Vector2.Distance( touchPoint[0].pos, touchPoint[1].pos );
	}
	// ２点間のローテーション
	private void CalcRotation()
	{
		// Must run after CalcPinchVector. Vector2.Angle is unsigned, so the turn direction is
		// lost; for example, (1, 0) followed by (0, 1) gives 90 either way.
		currentData.rotation = Vector2.Angle( currentData.pinchVector, oldData.pinchVector );
	}
	private void CalcMatrix()
	{
	}
}
