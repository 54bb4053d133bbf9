/*
 * Holds a camera's field of view, a pose matrix, and separately set camera and reference points.
 * CreatePose feeds NowPos and NowRef into SetPose, which first transforms both by TransMatrix and
 * then builds a basis whose third column points from the reference toward the camera and whose
 * fourth column is the transformed position. GetCameraMatrix rebuilds a world-to-view matrix from
 * that pose, so SetPose or CreatePose must run before it gives a meaningful result. Roll angles
 * are only stored in RollAng and unityRollAng and never rotate Pose here. The constructor calls
 * the virtual InitCamera, which leaves TransMatrix as identity.
 */
using System;
using UnityEngine;

public class mgCCamera : CppClass
{
	// Fov = y
	protected float    Fov;     // field of view（degree)
	protected Matrix4x4  Pose;    // 現在の姿勢（カメラ位置・視点方向）
	protected Vector3    NowRef;	// = 視点位置
	protected Vector3    NowPos;	// = カメラ位置
	protected float    RollAng;	// ロール角
	private float unityRollAng = 0;

	protected Matrix4x4  TransMatrix;	    // 透視射影マトリックス設定

	// コンストラクタ
	public mgCCamera() {
		InitCamera();
	}

	/////////////////////////////////////////////////////////////////////////
	//
	//	Fieald of View 関連
	//
	/////////////////////////////////////////////////////////////////////////

	// 視野角[degree]取得（累積情報ではなく 設定角度）
	public float GetFov(){
		return Fov;
	}

	// 視野角[degree]設定
	public void SetFov(float fov){
		Fov = fov;
	}

	// 視野角[radian]取得（累積情報ではなく 設定角度）
	public float GetFovRad(){
		// Example: a Fov of 60 gives about 1.047 radians.
		return (Fov * Mathf.Deg2Rad);
	}

	/////////////////////////////////////////////////////////////////////////
	//
	//	カメラの姿勢
	//
	/////////////////////////////////////////////////////////////////////////

	// 姿勢取得（read only）
	public void GetPose(out Matrix4x4 pose){
		pose = Pose;
		// Column 3 is reset to (0,0,0,1), so the caller gets the rotation basis without the
		// position.
		pose.SetColumn(3, new Vector4(0, 0, 0, 1));
	}

	// 姿勢設定
	public void SetPose(Vector4 pos, Vector4 ref_, float roll = 0) {
		var vup = Vector3.up;

		// w is forced to 1 so that TransMatrix's translation applies to both points; CreatePose
		// passes Vector3 values, which arrive here with w = 0.
		pos.w = 1.0f;
		ref_.w = 1.0f;
		pos = TransMatrix * pos;
		ref_ = TransMatrix * ref_;

		// dir runs from ref_ to pos, opposite to the viewing direction; if the two points coincide
		// or dir is parallel to world up, the normalized results come out as zero vectors.
		var dir = Vector3.Normalize((Vector3)pos - (Vector3)ref_);
		var right = Vector3.Normalize(Vector3.Cross(vup, dir));
		var up = Vector3.Normalize(Vector3.Cross(dir, right));

		Pose.SetColumn(0,   right);
		Pose.SetColumn(1,   up);
		Pose.SetColumn(2,   dir);
		Pose.SetColumn(3,   pos);

		unityRollAng = roll;

	}

	// 姿勢から視点位置取得
	public Vector3    GetPosition(){
		return Pose.GetColumn(3);
	}
	
	// 姿勢から視点位置取得
	public void GetPosition(out Vector4 pos) {
		pos = Pose.GetColumn(3);
	}
	
	// 姿勢から視点位置取得
	public void GetPosition(out sceVu0FVECTOR pos) {
		pos = Pose.GetColumn(3);
	}
	
	// 姿勢から視点方向取得
	public Vector3    GetCameraDir(){
		return Pose.GetColumn(2);
	}

    // 現在の姿勢にロールを加える
    protected void Roll(float ang) {
		unityRollAng += ang;
	}
	
	// カメラマトリックスの取得
    public void GetCameraMatrix(out Matrix4x4 wv_mat){
        Vector3 dir, pos, vup, right, up;

        wv_mat = Matrix4x4.zero;

        dir = GetCameraDir();
        pos = GetPosition();
        vup  = Vector3.up;
        right  = Vector3.Normalize(Vector3.Cross(vup, dir));
        up  = Vector3.Normalize(Vector3.Cross(dir, right));

        wv_mat[0, 0] = right.x;
        wv_mat[0, 1] = right.y;
        wv_mat[0, 2] = right.z;
        // Rows hold the basis vectors and the last column is minus each axis dotted with the
        // position, so the camera maps to the origin: right (1,0,0) and pos (5,0,0) give -5.
        wv_mat[0, 3] = -Vector3.Dot(right, pos);

        wv_mat[1, 0] = up.x;
        wv_mat[1, 1] = up.y;
        wv_mat[1, 2] = up.z;
        wv_mat[1, 3] = -Vector3.Dot(up, pos);

        wv_mat[2, 0] = dir.x;
        wv_mat[2, 1] = dir.y;
        wv_mat[2, 2] = dir.z;
        wv_mat[2, 3] = -Vector3.Dot(dir, pos);

        wv_mat[3, 0] = 0;
        wv_mat[3, 1] = 0;
        wv_mat[3, 2] = 0;
        wv_mat[3, 3] = 1.0f;
    }

	/////////////////////////////////////////////////////////////////////////
	//
	//	参照情報からの姿勢の作成
	//
	/////////////////////////////////////////////////////////////////////////

	// ロールを加えるのに使用（unity特有、atom化ではPoseを使う）
	public void SetRoll(float ang){
		RollAng = ang;
	}
	public float GetRoll(){
		return RollAng;
	}
	public float GetUnityRoll() {
		return unityRollAng;
	}

	public void SetCameraPos(Vector3 p){
		NowPos = p;
	}
	public void SetCameraRef(Vector3 p){
		NowRef = p;
	}

	// カメラ位置取得
	public Vector3 GetCameraPos(){
		return NowPos;
	}
	
	// カメラ参照位置取得
	public Vector3 GetCameraRef(){
		return NowRef;
	}
	
	// カメラの位置からカメラの姿勢を作成
	public virtual void CreatePose() {
		SetPose(NowPos, NowRef, RollAng);
	}

	/////////////////////////////////////////////////////////////////////////
	//
	//	透視射影マトリックス設定
	//
	/////////////////////////////////////////////////////////////////////////

	// SCISSOR描画用に作成された透視射影マトリックスをセット
	public void SetTransMatrix(Matrix4x4 m){
		TransMatrix = m;
	}

	// 透視射影マトリックス取得
	public void GetTransMatrix(out Matrix4x4 m){
		m = TransMatrix;
	}
	
	// TransMatrix生成
	public void SetTransMatrix(Vector3 pos, Vector3 rot, Vector3 scale) {
		// Only later SetPose calls see the new TransMatrix; the current Pose is not rebuilt.
		mg_calc.mgvu0CreateMatrixSRT(out TransMatrix, scale, rot, pos);
	}
	
	/////////////////////////////////////////////////////////////////////////
	//
	//	初期化
	//
	/////////////////////////////////////////////////////////////////////////
	public virtual void InitCamera(){
		TransMatrix = Matrix4x4.identity;
	}
}
