// カメラの制御情報の補助クラス

using UnityEngine;


/// <summary>
/// Drives a timed shake-and-roll effect on a CCameraControl: each Step decrements count and, while
/// it is still zero or more, offsets the camera's look-at point and sets its roll. The offset lies
/// in a basis built from the view direction: the sines of the four shake_value phases are scaled by
/// shake_length, x and y move the point sideways, and z and w move it along the camera's up axis.
/// This sum is then multiplied by the camera-to-target distance. Roll is sinf(roll_length *
/// sinf(mean of the four roll_value sines)). Phases then advance by their step values and are
/// wrapped with mgAngleLimit. SetCounter(3) gives three active calls.
/// </summary>
public class CAnxietyCameraInfo : CppClass
{
	public Vector4 shake_length;	// シェイク 最大移動距離
	public Vector4 shake_step;		// シェイク角度更新度数
	public Vector4 shake_value;		// シェイク角度位置

	public Vector4 roll_step;		// 揺れ角度更新度数
	public Vector4 roll_value;		// 揺れ角度位置
	public float roll_length;		// 揺れ最大量

	public int count;

	public CAnxietyCameraInfo()
	{
	}
	public void Initialize()
	{
		shake_length = Vector3.zero;
		shake_step = Vector3.zero;
		roll_length = 0.0f;
		roll_step = Vector3.zero;
		count = 0;
		Reset();
	}
	public void SetCounter(int _count)
	{
		count = _count;
	}

	public void Reset()
	{
		shake_value = Vector3.zero;
		roll_value = Vector3.zero;
	}
	public void Step( CCameraControl _camera )
	{
		if( !(bool)_camera ){
			return;
		}

		// カウント時間を減らす
		count--;

		if( count < 0 ){
			count = 0;
			return;
		}

		Matrix4x4 mtx = Matrix4x4.zero;
		Vector3 ref_, pos_;
		Vector3 UP = Vector3.up;

		ref_ = _camera.GetRef();
		pos_ = _camera.GetPos();

		// カメラのパース行列作成
		mtx.SetColumn( 2, ref_ - pos_ );
		mtx.SetColumn( 0, Vector3.Cross( UP, mtx.GetColumn( 2 ) ) );
		mtx.SetColumn( 1, Vector3.Cross( mtx.GetColumn( 2 ), mtx.GetColumn( 0 ) ) );
		mtx.SetColumn( 0, mtx.GetColumn( 0 ).normalized );
		mtx.SetColumn( 1, mtx.GetColumn( 1 ).normalized );

		Vector4 enumrater;

		enumrater.x = Conversion.sinf( shake_value.x );
		enumrater.y = Conversion.sinf( shake_value.y );
		enumrater.z = Conversion.sinf( shake_value.z );
		enumrater.w = Conversion.sinf( shake_value.w );

		enumrater.x *= shake_length.x;
		enumrater.y *= shake_length.y;
		enumrater.z *= shake_length.z;
		enumrater.w *= shake_length.w;

		UP  = mtx.GetColumn( 0 ) * ( enumrater.x + enumrater.y );
		UP += (Vector3)( mtx.GetColumn( 1 ) * ( enumrater.z + enumrater.w ) );

		// カメラ距離でチューニングする
		UP *= Vector3.Distance( ref_, pos_ );

		// 視点を移動
		ref_ += UP;

		_camera.SetRef( ref_ );
		_camera.SetPos( pos_ );

		////////////////////////////////////////////////
		// ローリング

		// カメラ位置情報に対してロール演算をする
		float work =
			  Conversion.sinf( roll_value.x )
			+ Conversion.sinf( roll_value.y )
			+ Conversion.sinf( roll_value.z )
			+ Conversion.sinf( roll_value.w );

		work *= (1.0f / 4.0f);

		_camera.SetRoll( Conversion.sinf( roll_length * Conversion.sinf( work ) ) );

		// 演算位置を追加
		shake_value += shake_step;
		roll_value += roll_step;

		// 演算値を補正
		shake_value.x = mg_calc.mgAngleLimit( shake_value.x );
		shake_value.y = mg_calc.mgAngleLimit( shake_value.y );
		shake_value.z = mg_calc.mgAngleLimit( shake_value.z );
		shake_value.w = mg_calc.mgAngleLimit( shake_value.w );
		roll_value.x = mg_calc.mgAngleLimit( roll_value.x );
		roll_value.y = mg_calc.mgAngleLimit( roll_value.y );
		roll_value.z = mg_calc.mgAngleLimit( roll_value.z );
		roll_value.w = mg_calc.mgAngleLimit( roll_value.w );
	}
}
