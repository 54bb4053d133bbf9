/*
 * Stateless vector and matrix arithmetic over the game's four-component sceVu0FVECTOR struct and
 * Unity's Vector3, Vector4 and Matrix4x4. The class holds no fields besides the constant ZEROf, so
 * its methods need no call order, and each result comes back through out parameters or a return
 * value. Several arithmetic families come in three forms. The plain form carries w through the
 * arithmetic, the 0 form forces w to 0 for directions, and the 1 form forces w to 1 for points.
 * Many sceVu0FVECTOR overloads compute in Vector4 and cast the result back once. Matrices keep
 * basis vectors in rows 0-2 and the translation in row 3, which is the layout InversVector builds
 * and LocalVector1 reads.
 */
using System;
using UnityEngine;

/// <summary>
/// sceVu0FVECTOR is a value type here, since locals such as _t in InterVector are filled field by
/// field before use, which C# allows only for structs. Every argument and out result is therefore a
/// separate copy.
/// </summary>
public static class sollarex_vct
{
    /// <summary>
    /// Threshold below which a length or determinant is treated as zero.
    /// </summary>
    const float ZEROf = 0.00001f;

    //--- 座標値チェック
    public static bool __mada__IsGoodFloat(float _val)
    {
        return false;
    }
    public static bool __mada__IsGoodVector(sceVu0FVECTOR _vct) { return false; }
    public static bool __mada__IsGoodMatrix(Matrix4x4 _mtx) { return false; }

    //--- sin/cos
    public static void __mada__sincosf(sceVu0FVECTOR _sincos, sceVu0FVECTOR _angle) { }

    //--- 角度調整
    public static float AngleLimit(float _angl)
    {
        while (_angl > Mathf.PI) _angl -= sollarex_mth.PIf * 2.0f;
        while (_angl < -Mathf.PI) _angl += sollarex_mth.PIf * 2.0f;
        // Each loop pass moves the angle by twice sollarex_mth.PIf until it lies between -Mathf.PI
        // and Mathf.PI inclusive. With PIf at π, 7 becomes 7 - 6.283 = 0.717, and an exact ±π
        // comes back unchanged. NaN fails both comparisons and passes straight through. Large
        // inputs take one pass per full turn.
        return _angl;
    }
    public static void __mada__AngleLimit(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1) { }

    //--- ２Ｄのベクトルの角度計算ルーチン
    public static float __mada__VectorAngle(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1) { return 0; }
    public static float __mada__VectorAngle(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { return 0; }
    public static float __mada__VectorAngle(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3) { return 0; }


    public static float __mada__VectorAngleXY(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1) { return 0; }
    public static float __mada__VectorAngleXY(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { return 0; }
    public static float __mada__VectorAngleXY(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3) { return 0; }


    public static float __mada__VectorAngleYZ(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1) { return 0; }
    public static float __mada__VectorAngleYZ(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { return 0; }
    public static float __mada__VectorAngleYZ(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3) { return 0; }


    public static float __mada__VectorAngleZX(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1) { return 0; }
    public static float __mada__VectorAngleZX(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { return 0; }
    public static float __mada__VectorAngleZX(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3) { return 0; }

    //--- ２ベクトルが等しいかどうかを判定する
    public static bool __mada__EqualVector(sceVu0FVECTOR _v0) { return false; }
    public static bool __mada__EqualVectorXY(sceVu0FVECTOR _v0) { return false; }
    public static bool __mada__EqualVectorYZ(sceVu0FVECTOR _v0) { return false; }
    public static bool __mada__EqualVectorZX(sceVu0FVECTOR _v0) { return false; }
    public static bool __mada__EqualVectorXYZ(sceVu0FVECTOR _v0) { return false; }



    public static bool __mada__EqualVector(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1) { return false; }
    public static bool __mada__EqualVectorXY(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1) { return false; }
    public static bool __mada__EqualVectorYZ(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1) { return false; }
    public static bool __mada__EqualVectorZX(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1) { return false; }
    public static bool __mada__EqualVectorXYZ(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1) { return false; }



    public static bool __mada__EqualVector(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { return false; }
    public static bool __mada__EqualVectorXY(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { return false; }
    public static bool __mada__EqualVectorYZ(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { return false; }
    public static bool __mada__EqualVectorZX(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { return false; }
    public static bool __mada__EqualVectorXYZ(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { return false; }

    //--- ２レンジの重なりを求める
    public static bool __mada__IsOverlapedRange(sceVu0FVECTOR _max0, sceVu0FVECTOR _min0, sceVu0FVECTOR _max1, sceVu0FVECTOR _min1) { return false; }

    //--- 単位行列を作る
    public static void __mada__UnitMatrix(Matrix4x4 _m0) { }

    //--- ベクトルのコピー
    public static void CopyVector(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1)
    {
        // Plain struct assignment, so all four components including w are copied, and later edits
        // to _v0 leave _v1 untouched.
        _v0 = _v1;
    }
    public static void CopyVector(out sceVu0FVECTOR _v0, Vector3 _v1)
    {
        // Only x, y and z are passed on; w is whatever the three-argument sceVu0FVECTOR
        // constructor assigns.
        _v0 = new sceVu0FVECTOR(_v1.x, _v1.y, _v1.z);
    }
    /// <summary>
    /// A w of 0 marks a direction, which translation does not affect.
    /// </summary>
    public static void CopyVector0(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1)
    {
        _v0 = _v1;
        // Overwriting w after the copy turns a point into a direction while x, y and z keep their
        // values, so (1,2,3,1) becomes (1,2,3,0).
        _v0.w = 0;
    }
    public static void CopyVector0(out sceVu0FVECTOR _v0, Vector3 _v1)
    {
        _v0 = new sceVu0FVECTOR(_v1.x, _v1.y, _v1.z);
        // Setting w explicitly makes the result independent of the three-argument constructor's
        // default for w.
        _v0.w = 0;
    }
    /// <summary>
    /// A w of 1 marks a position.
    /// </summary>
    public static void CopyVector1(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1)
    {
        _v0 = _v1;
        // Forced after the copy, so the direction (1,2,3,0) becomes the point (1,2,3,1).
        _v0.w = 1;
    }
    public static void CopyVector1(out sceVu0FVECTOR _v0, Vector3 _v1)
    {
        _v0 = new sceVu0FVECTOR(_v1.x, _v1.y, _v1.z);
        // Same as the sceVu0FVECTOR overload: the Vector3 supplies xyz and w is pinned to 1
        // afterwards.
        _v0.w = 1;
    }

    //--- マトリックスのコピー
    public static void __mada__CopyMatrix(Matrix4x4 _m0, Matrix4x4 _m1) { }
    /// <summary>
    /// Element i of _vt becomes row i. The array needs at least four entries.
    /// </summary>
    public static void CopyMatrix(out Matrix4x4 _m0, ref Vector4[] _vt)
    {
        // Entries fill row-major, so _vt[0] = (1,2,3,4) gives m00=1, m01=2, m02=3, m03=4. Elements
        // past index 3 are not read.
        _m0.m00 = _vt[0].x; _m0.m01 = _vt[0].y; _m0.m02 = _vt[0].z; _m0.m03 = _vt[0].w;
        _m0.m10 = _vt[1].x; _m0.m11 = _vt[1].y; _m0.m12 = _vt[1].z; _m0.m13 = _vt[1].w;
        _m0.m20 = _vt[2].x; _m0.m21 = _vt[2].y; _m0.m22 = _vt[2].z; _m0.m23 = _vt[2].w;
        _m0.m30 = _vt[3].x; _m0.m31 = _vt[3].y; _m0.m32 = _vt[3].z; _m0.m33 = _vt[3].w;
    }
    /// <summary>
    /// Same row-per-element mapping as the Vector4 overload, reading the sceVu0FVECTOR fields
    /// directly with no conversion.
    /// </summary>
    public static void CopyMatrix(out Matrix4x4 _m0, ref sceVu0FVECTOR[] _vt)
    {
        _m0.m00 = _vt[0].x; _m0.m01 = _vt[0].y; _m0.m02 = _vt[0].z; _m0.m03 = _vt[0].w;
        _m0.m10 = _vt[1].x; _m0.m11 = _vt[1].y; _m0.m12 = _vt[1].z; _m0.m13 = _vt[1].w;
        _m0.m20 = _vt[2].x; _m0.m21 = _vt[2].y; _m0.m22 = _vt[2].z; _m0.m23 = _vt[2].w;
        _m0.m30 = _vt[3].x; _m0.m31 = _vt[3].y; _m0.m32 = _vt[3].z; _m0.m33 = _vt[3].w;
    }
    /// <summary>
    /// Writes row i of the matrix into _vt[i]. The array must already hold four entries.
    /// </summary>
    public static void CopyMatrix(ref sceVu0FVECTOR[] _vt, ref Matrix4x4 _m0)
    {
        // Array elements are variables, so these field writes change the caller's existing array
        // entries in place, component by component.
        _vt[0].x = _m0.m00; _vt[0].y = _m0.m01; _vt[0].z = _m0.m02; _vt[0].w = _m0.m03;
        _vt[1].x = _m0.m10; _vt[1].y = _m0.m11; _vt[1].z = _m0.m12; _vt[1].w = _m0.m13;
        _vt[2].x = _m0.m20; _vt[2].y = _m0.m21; _vt[2].z = _m0.m22; _vt[2].w = _m0.m23;
        _vt[3].x = _m0.m30; _vt[3].y = _m0.m31; _vt[3].z = _m0.m32; _vt[3].w = _m0.m33;
    }
    /// <summary>
    /// The reverse of CopyMatrix(out, ref Vector4[]): each row goes back into the element it came
    /// from, so a round trip restores the array's values.
    /// </summary>
    public static void CopyMatrix(ref Vector4[] _vt, ref Matrix4x4 _m0)
    {
        _vt[0].x = _m0.m00; _vt[0].y = _m0.m01; _vt[0].z = _m0.m02; _vt[0].w = _m0.m03;
        _vt[1].x = _m0.m10; _vt[1].y = _m0.m11; _vt[1].z = _m0.m12; _vt[1].w = _m0.m13;
        _vt[2].x = _m0.m20; _vt[2].y = _m0.m21; _vt[2].z = _m0.m22; _vt[2].w = _m0.m23;
        _vt[3].x = _m0.m30; _vt[3].y = _m0.m31; _vt[3].z = _m0.m32; _vt[3].w = _m0.m33;
    }


    //--- ベクトルの加算
    public static void AddVector(out sceVu0FVECTOR _v0, Vector4 _v1, Vector4 _v2)
    {
        // The sceVu0FVECTOR result comes from summing in Vector4 through the overload below and
        // casting once, so w is summed as well.
        Vector4 _v = new Vector4();
        AddVector(out _v, _v1, _v2);
        _v0 = (sceVu0FVECTOR)_v;
    }
    public static void AddVector(out Vector4 _v0, Vector4 _v1, Vector4 _v2)
    {
        // All four components are summed, so adding two points with w=1 gives w=2. Use AddVector0
        // or AddVector1 when w must stay 0 or 1.
        _v0.x = _v1.x + _v2.x;
        _v0.y = _v1.y + _v2.y;
        _v0.z = _v1.z + _v2.z;
        _v0.w = _v1.w + _v2.w;
    }
    public static void AddVector(out sceVu0FVECTOR _v0, Vector4 _v1, Vector4 _v2, Vector4 _v3)
    {
        // Same cast-after-summing pattern for three terms.
        Vector4 _v = new Vector4();
        AddVector(out _v, _v1, _v2, _v3);
        _v0 = (sceVu0FVECTOR)_v;
    }
    public static void AddVector(out Vector4 _v0, Vector4 _v1, Vector4 _v2, Vector4 _v3)
    {
        // Summed per component: (1,0,0,1) + (0,2,0,0) + (0,0,3,0) gives (1,2,3,1).
        _v0.x = _v1.x + _v2.x + _v3.x;
        _v0.y = _v1.y + _v2.y + _v3.y;
        _v0.z = _v1.z + _v2.z + _v3.z;
        _v0.w = _v1.w + _v2.w + _v3.w;
    }
    public static void AddVector(out sceVu0FVECTOR _v0, Vector4 _v1, Vector4 _v2, Vector4 _v3, Vector4 _v4)
    {
        // Same cast-after-summing pattern for four terms.
        Vector4 _v = new Vector4();
        AddVector(out _v, _v1, _v2, _v3, _v4);
        _v0 = (sceVu0FVECTOR)_v;
    }
    public static void AddVector(out Vector4 _v0, Vector4 _v1, Vector4 _v2, Vector4 _v3, Vector4 _v4)
    {
        _v0.x = _v1.x + _v2.x + _v3.x + _v4.x;
        _v0.y = _v1.y + _v2.y + _v3.y + _v4.y;
        _v0.z = _v1.z + _v2.z + _v3.z + _v4.z;
        _v0.w = _v1.w + _v2.w + _v3.w + _v4.w;
    }

    /// <summary>
    /// Same as AddVector, but the result's w is fixed at 0 regardless of the inputs.
    /// </summary>
    public static void AddVector0(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2)
    {
        // The inputs' w values are never read. Points (1,2,3,1) and (4,5,6,1) give (5,7,9,0).
        _v0.x = _v1.x + _v2.x;
        _v0.y = _v1.y + _v2.y;
        _v0.z = _v1.z + _v2.z;
        _v0.w = 0;
    }
    public static void AddVector0(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3)
    {
        // Three-term form of the same rule: x, y and z are summed and w is dropped to 0.
        _v0.x = _v1.x + _v2.x + _v3.x;
        _v0.y = _v1.y + _v2.y + _v3.y;
        _v0.z = _v1.z + _v2.z + _v3.z;
        _v0.w = 0;
    }
    public static void AddVector0(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3, sceVu0FVECTOR _v4)
    {
        // Four-term form; only xyz of the inputs are read.
        _v0.x = _v1.x + _v2.x + _v3.x + _v4.x;
        _v0.y = _v1.y + _v2.y + _v3.y + _v4.y;
        _v0.z = _v1.z + _v2.z + _v3.z + _v4.z;
        _v0.w = 0;
    }
    /// <summary>
    /// The result's w is fixed at 1, so point plus offsets stays a point.
    /// </summary>
    public static void AddVector1(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2)
    {
        // The point (1,1,1,1) plus the direction (2,0,0,0) gives (3,1,1,1). Even two points with
        // w=1 add to w=1 here, not 2.
        _v0.x = _v1.x + _v2.x;
        _v0.y = _v1.y + _v2.y;
        _v0.z = _v1.z + _v2.z;
        _v0.w = 1;
    }
    public static void AddVector1(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3)
    {
        // Three-term form with w pinned to 1.
        _v0.x = _v1.x + _v2.x + _v3.x;
        _v0.y = _v1.y + _v2.y + _v3.y;
        _v0.z = _v1.z + _v2.z + _v3.z;
        _v0.w = 1;
    }
    public static void AddVector1(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3, sceVu0FVECTOR _v4)
    {
        // Four-term form with w pinned to 1.
        _v0.x = _v1.x + _v2.x + _v3.x + _v4.x;
        _v0.y = _v1.y + _v2.y + _v3.y + _v4.y;
        _v0.z = _v1.z + _v2.z + _v3.z + _v4.z;
        _v0.w = 1;
    }

    public static void __mada__AddVectorP(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { }
    public static void __mada__AddVectorP0(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { }
    public static void __mada__AddVectorP1(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { }

    public static void __mada__AddVectorN(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { }
    public static void __mada__AddVectorN0(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { }
    public static void __mada__AddVectorN1(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { }



    //--- ベクトルの減算
    public static void SubVector(out sceVu0FVECTOR _v0, Vector4 _v1, Vector4 _v2)
    {
        // Subtracts in Vector4 and casts once, so w is subtracted too. Point minus point gives
        // w=0, and point minus direction keeps w=1.
        Vector4 _v = new Vector4();
        SubVector(out _v, _v1, _v2);
        _v0 = (sceVu0FVECTOR)_v;
    }
    public static void SubVector(out Vector4 _v0, Vector4 _v1, Vector4 _v2)
    {
        // Order matters: the result is _v1 - _v2, so (5,5,5,1) - (1,2,3,1) is (4,3,2,0).
        _v0.x = _v1.x - _v2.x;
        _v0.y = _v1.y - _v2.y;
        _v0.z = _v1.z - _v2.z;
        _v0.w = _v1.w - _v2.w;
    }
    public static void SubVector(out sceVu0FVECTOR _v0, Vector4 _v1, Vector4 _v2, Vector4 _v3)
    {
        // Each later argument is subtracted from _v1: (10,10,10,1) - (1,0,0,0) - (0,2,0,0) gives
        // (9,8,10,1). Unlike the two-term form, this writes the sceVu0FVECTOR fields directly with
        // no cast.
        _v0.x = _v1.x - _v2.x - _v3.x;
        _v0.y = _v1.y - _v2.y - _v3.y;
        _v0.z = _v1.z - _v2.z - _v3.z;
        _v0.w = _v1.w - _v2.w - _v3.w;
    }
    public static void SubVector(out sceVu0FVECTOR _v0, Vector4 _v1, Vector4 _v2, Vector4 _v3, Vector4 _v4)
    {
        // Four-term version; w follows the same subtraction as x, y and z.
        _v0.x = _v1.x - _v2.x - _v3.x - _v4.x;
        _v0.y = _v1.y - _v2.y - _v3.y - _v4.y;
        _v0.z = _v1.z - _v2.z - _v3.z - _v4.z;
        _v0.w = _v1.w - _v2.w - _v3.w - _v4.w;
    }
    public static void SubVector0(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2)
    {
        // The difference of two points is a direction, so w is pinned to 0 whatever the inputs
        // hold: (4,5,6,1) - (1,1,1,1) gives (3,4,5,0).
        _v0.x = _v1.x - _v2.x;
        _v0.y = _v1.y - _v2.y;
        _v0.z = _v1.z - _v2.z;
        _v0.w = 0.0f;
    }
    public static void SubVector0(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3)
    {
        // Three-term form; only xyz of the inputs are read.
        _v0.x = _v1.x - _v2.x - _v3.x;
        _v0.y = _v1.y - _v2.y - _v3.y;
        _v0.z = _v1.z - _v2.z - _v3.z;
        _v0.w = 0.0f;
    }
    public static void SubVector0(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3, sceVu0FVECTOR _v4)
    {
        _v0.x = _v1.x - _v2.x - _v3.x - _v4.x;
        _v0.y = _v1.y - _v2.y - _v3.y - _v4.y;
        _v0.z = _v1.z - _v2.z - _v3.z - _v4.z;
        _v0.w = 0.0f;
    }
    /// <summary>
    /// The result's w is fixed at 1 regardless of the inputs' w values.
    /// </summary>
    public static void SubVector1(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2)
    {
        // Point minus direction: (4,5,6,1) - (1,1,1,0) gives (3,4,5,1).
        _v0.x = _v1.x - _v2.x;
        _v0.y = _v1.y - _v2.y;
        _v0.z = _v1.z - _v2.z;
        _v0.w = 1.0f;
    }
    public static void SubVector1(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3)
    {
        // Three-term form with w pinned to 1.
        _v0.x = _v1.x - _v2.x - _v3.x;
        _v0.y = _v1.y - _v2.y - _v3.y;
        _v0.z = _v1.z - _v2.z - _v3.z;
        _v0.w = 1.0f;
    }
    public static void SubVector1(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3, sceVu0FVECTOR _v4)
    {
        _v0.x = _v1.x - _v2.x - _v3.x - _v4.x;
        _v0.y = _v1.y - _v2.y - _v3.y - _v4.y;
        _v0.z = _v1.z - _v2.z - _v3.z - _v4.z;
        _v0.w = 1.0f;
    }

    public static void __mada__SubVectorP(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { }
    public static void __mada__SubVectorP0(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { }
    public static void __mada__SubVectorP1(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { }

    public static void __mada__SubVectorN(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { }
    public static void __mada__SubVectorN0(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { }
    public static void __mada__SubVectorN1(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { }


    //--- ベクトルの乗算
    public static void MulVector(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2)
    {
        // A component-wise product, not a dot or cross product: (1,2,3,1) times (2,2,2,0) gives
        // (2,4,6,0).
        _v0.x = _v1.x * _v2.x;
        _v0.y = _v1.y * _v2.y;
        _v0.z = _v1.z * _v2.z;
        _v0.w = _v1.w * _v2.w;
    }
    public static void MulVector0(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2)
    {
        // Same component-wise product, with w then pinned to 0 instead of multiplied.
        _v0.x = _v1.x * _v2.x;
        _v0.y = _v1.y * _v2.y;
        _v0.z = _v1.z * _v2.z;
        _v0.w = 0.0f;
    }
    public static void MulVector1(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2)
    {
        // Scales a point per axis: (1,2,3,1) by (2,3,4,5) gives (2,6,12,1), because the w product
        // is replaced by 1.
        _v0.x = _v1.x * _v2.x;
        _v0.y = _v1.y * _v2.y;
        _v0.z = _v1.z * _v2.z;
        _v0.w = 1.0f;
    }


    //--- ベクトルのスケール
    public static void ScaleVector(out Vector4 _v0, Vector4 _v1, float _t)
    {
        // Every component including w is multiplied, so scaling a point by 2 gives w=2.
        _v0.x = _v1.x * _t;
        _v0.y = _v1.y * _t;
        _v0.z = _v1.z * _t;
        _v0.w = _v1.w * _t;
    }
    public static void ScaleVector(out sceVu0FVECTOR _v0, Vector4 _v1, float _t)
    {
        // Reads through Vector4, so a sceVu0FVECTOR argument is converted on the way in, and w is
        // scaled like the other components.
        _v0.x = _v1.x * _t;
        _v0.y = _v1.y * _t;
        _v0.z = _v1.z * _t;
        _v0.w = _v1.w * _t;
    }
    public static void ScaleVector0(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, float _t)
    {
        // Direction scaling: (1,2,3,1) times 2 gives (2,4,6,0).
        _v0.x = _v1.x * _t;
        _v0.y = _v1.y * _t;
        _v0.z = _v1.z * _t;
        _v0.w = 0.0f;
    }
    public static void ScaleVector1(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, float _t)
    {
        // Point scaling about the origin: (1,2,3,0) times 2 gives (2,4,6,1).
        _v0.x = _v1.x * _t;
        _v0.y = _v1.y * _t;
        _v0.z = _v1.z * _t;
        _v0.w = 1.0f;
    }

    public static void __mada__ScaleMatrix(Matrix4x4 _m0, Matrix4x4 _m1, float _x, float _y, float _z) { }
    public static void __mada__ScaleMatrix(Matrix4x4 _m0, Matrix4x4 _m1, sceVu0FVECTOR _t) { }


    //--- ベクトルの除算
    public static void DivVector(out sceVu0FVECTOR _v0, Vector4 _v1, float _t)
    {
        // Divides in Vector4 through the overload below and casts the result once.
        Vector4 _v = new Vector4();
        DivVector(out _v, _v1, _t);
        _v0 = (sceVu0FVECTOR)_v;
    }
    public static void DivVector(out Vector4 _v0, Vector4 _v1, float _t)
    {
        // Implemented as a scale by the reciprocal, so _t=4 multiplies by 0.25. With _t=0 the
        // factor is infinite: nonzero components become infinite and zero components become NaN.
        ScaleVector(out _v0, _v1, 1 / _t);
    }
    public static void DivVector0(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, float _t)
    {
        // Reciprocal scale with w forced to 0 by ScaleVector0, so (2,4,6,1) / 2 gives (1,2,3,0).
        ScaleVector0(out _v0, _v1, 1 / _t);
    }
    public static void DivVector1(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, float _t)
    {
        // Reciprocal scale with w forced to 1 by ScaleVector1, so (2,4,6,0) / 2 gives (1,2,3,1).
        ScaleVector1(out _v0, _v1, 1 / _t);
    }

    public static void __mada__DivMatrix(Matrix4x4 _m0, Matrix4x4 _m1, float _x, float _y, float _z) { }
    public static void __mada__DivMatrix(Matrix4x4 _m0, Matrix4x4 _m1, sceVu0FVECTOR _t) { }




    //--- ベクトルの正規化と斜方長さの算出
    public static void Normalize(out Vector3 _v0, Vector3 _v1)
    {
        // Unity's Vector3.Normalize returns a zero vector for lengths up to 1e-5, so this overload
        // gives no NaN for a zero input.
        _v0 = Vector3.Normalize(_v1);
    }
    public static void Normalize(out Vector4 _v0, Vector3 _v1)
    {
        // The Vector3 result widens to Vector4 through Unity's implicit conversion, which sets w
        // to 0.
        _v0 = Vector3.Normalize(_v1);
    }
    /// <summary>
    /// Only xyz count toward the length, and w is forced to 0. A zero vector divides by zero and
    /// yields NaN, since there is no ZEROf guard here.
    /// </summary>
    public static void Normalize(out sceVu0FVECTOR _v0, Vector3 _v1)
    {
        float _t;
        _t = _v1.x * _v1.x + _v1.y * _v1.y + _v1.z * _v1.z;
        _t = Mathf.Sqrt(_t);
        _t = 1 / _t;
        // The cast gives a sceVu0FVECTOR for ScaleVector0, which pins w to 0. (3,0,4) has squared
        // length 25, so the scale is 0.2 and the result is (0.6,0,0.8,0).
        ScaleVector0(out _v0, (sceVu0FVECTOR)_v1, _t);
    }
    public static void NormalizeXY(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1)
    {
        float _t;
        // Only x and y enter the length, so z has no effect on the scale.
        _t = _v1.x * _v1.x + _v1.y * _v1.y;
        _t = Mathf.Sqrt(_t);
        // Below ZEROf the scale becomes 0, so a near-zero input gives a zero vector instead of NaN
        // or infinity.
        if (Mathf.Abs(_t) > ZEROf) _t = 1.0f / _t;
        else _t = 0.0f;
        // ScaleVector also scales z and w, which the next line overwrites. (3,4,7,1) has planar
        // length 5 and ends as (0.6,0.8,0,0).
        ScaleVector(out _v0, _v1, _t);
        _v0.z = _v0.w = 0;
    }
    public static void NormalizeYZ(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1)
    {
        float _t;
        // Length from y and z only; x does not affect the scale.
        _t = _v1.y * _v1.y + _v1.z * _v1.z;
        _t = Mathf.Sqrt(_t);
        // Same ZEROf guard as NormalizeXY, so a planar length of 0.000005 gives a zero vector.
        if (Mathf.Abs(_t) > ZEROf) _t = 1.0f / _t;
        else _t = 0.0f;
        ScaleVector(out _v0, _v1, _t);
        // x and w are cleared after scaling, so (9,3,4,1) becomes (0,0.6,0.8,0).
        _v0.x = _v0.w = 0;
    }
    public static void NormalizeZX(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1)
    {
        float _t;
        // Length from x and z only, the same horizontal plane that InnerProductZX and DistVectorZX
        // use.
        _t = _v1.x * _v1.x + _v1.z * _v1.z;
        _t = Mathf.Sqrt(_t);
        if (Mathf.Abs(_t) > ZEROf) _t = 1.0f / _t;
        else _t = 0.0f;
        ScaleVector(out _v0, _v1, _t);
        // y is dropped even though it was scaled, so (3,9,4,1) ends as (0.6,0,0.8,0).
        _v0.y = _v0.w = 0;
    }
    public static void Normalize0(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1)
    {
        // The cast drops w before the length is taken. The call binds to Normalize(out
        // sceVu0FVECTOR, Vector3), so the result inherits that overload's w of 0 and its lack of a
        // ZEROf guard.
        Normalize(out _v0, (Vector3)_v1);
    }
    /// <summary>
    /// The length uses xyz only, so the input's w is scaled and then overwritten with 1. A zero
    /// vector gives NaN components.
    /// </summary>
    public static void Normalize1(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1)
    {
        float _t;
        _t = _v1.x * _v1.x + _v1.y * _v1.y + _v1.z * _v1.z;
        _t = Mathf.Sqrt(_t);
        _t = 1 / _t;
        // For (0,3,4,5) the scale is 0.2, giving (0,0.6,0.8,1) once w is replaced.
        ScaleVector(out _v0, _v1, _t);
        _v0.w = 1.0f;
    }


    //--- ベクトルの補間
    public static void InterVector(out sceVu0FVECTOR _v0, Vector4 _v1, Vector4 _v2, float _t)
    {
        // Interpolates in Vector4 through the overload below and casts once.
        Vector4 _v = new Vector4();
        InterVector(out _v, _v1, _v2, _t);
        _v0 = (sceVu0FVECTOR)_v;
    }
    /// <summary>
    /// Interpolates each component with sollarex_mth.INTER using the same _t.
    /// </summary>
    public static void InterVector(out Vector4 _v0, Vector4 _v1, Vector4 _v2, float _t)
    {
        _v0.x = sollarex_mth.INTER(_v1.x, _v2.x, _t);
        _v0.y = sollarex_mth.INTER(_v1.y, _v2.y, _t);
        _v0.z = sollarex_mth.INTER(_v1.z, _v2.z, _t);
        _v0.w = sollarex_mth.INTER(_v1.w, _v2.w, _t);
    }
    /// <summary>
    /// Here _v3 holds a separate factor for each component.
    /// </summary>
    public static void InterVector(out sceVu0FVECTOR _v0, Vector4 _v1, Vector4 _v2, Vector4 _v3)
    {
        // One call mixes four independent INTER results. w is interpolated too, unlike in the 0
        // and 1 forms.
        _v0.x = sollarex_mth.INTER(_v1.x, _v2.x, _v3.x);
        _v0.y = sollarex_mth.INTER(_v1.y, _v2.y, _v3.y);
        _v0.z = sollarex_mth.INTER(_v1.z, _v2.z, _v3.z);
        _v0.w = sollarex_mth.INTER(_v1.w, _v2.w, _v3.w);
    }
    /// <summary>
    /// The four floats become per-component factors for x, y, z and w.
    /// </summary>
    public static void InterVector(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, float _t0, float _t1, float _t2, float _t3)
    {
        sceVu0FVECTOR _t;
        // Every field of the local _t is assigned before it is passed. It then binds to the
        // per-component overload through the implicit conversion to Vector4.
        _t.x = _t0; _t.y = _t1; _t.z = _t2; _t.w = _t3;
        InterVector(out _v0, _v1, _v2, _t);
    }


    public static void InterVector0(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, float _t)
    {
        // x, y and z use INTER with the shared factor. w is pinned to 0 without calling INTER for
        // it.
        _v0.x = sollarex_mth.INTER(_v1.x, _v2.x, _t);
        _v0.y = sollarex_mth.INTER(_v1.y, _v2.y, _t);
        _v0.z = sollarex_mth.INTER(_v1.z, _v2.z, _t);
        _v0.w = 0.0f;
    }
    public static void InterVector0(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3)
    {
        // Per-axis factors; _v3.w is never read because w is pinned to 0.
        _v0.x = sollarex_mth.INTER(_v1.x, _v2.x, _v3.x);
        _v0.y = sollarex_mth.INTER(_v1.y, _v2.y, _v3.y);
        _v0.z = sollarex_mth.INTER(_v1.z, _v2.z, _v3.z);
        _v0.w = 0.0f;
    }
    /// <summary>
    /// The w factor is set to 0, but the result's w is forced to 0 regardless.
    /// </summary>
    public static void InterVector0(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, float _t0, float _t1, float _t2)
    {
        sceVu0FVECTOR _t;
        _t.x = _t0; _t.y = _t1; _t.z = _t2; _t.w = 0.0f;
        InterVector0(out _v0, _v1, _v2, _t);
    }


    public static void InterVector1(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, float _t)
    {
        // Shared-factor point interpolation; w is pinned to 1 instead of being interpolated.
        _v0.x = sollarex_mth.INTER(_v1.x, _v2.x, _t);
        _v0.y = sollarex_mth.INTER(_v1.y, _v2.y, _t);
        _v0.z = sollarex_mth.INTER(_v1.z, _v2.z, _t);
        _v0.w = 1.0f;
    }
    public static void InterVector1(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3)
    {
        // Per-axis factors; _v3.w is never read because w is pinned to 1.
        _v0.x = sollarex_mth.INTER(_v1.x, _v2.x, _v3.x);
        _v0.y = sollarex_mth.INTER(_v1.y, _v2.y, _v3.y);
        _v0.z = sollarex_mth.INTER(_v1.z, _v2.z, _v3.z);
        _v0.w = 1.0f;
    }
    public static void InterVector1(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, float _t0, float _t1, float _t2)
    {
        sceVu0FVECTOR _t;
        // The w factor of 1 has no effect, since InterVector1 overwrites w with 1.
        _t.x = _t0; _t.y = _t1; _t.z = _t2; _t.w = 1.0f;
        InterVector1(out _v0, _v1, _v2, _t);
    }

    //--- 内積を求める
    public static float InnerProduct(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1)
    {
        // Uses x, y and z only, so a point (w=1) and a direction (w=0) can be dotted directly:
        // (1,2,3)·(4,5,6) = 32.
        return (_v0.x * _v1.x + _v0.y * _v1.y + _v0.z * _v1.z);
    }
    /// <summary>
    /// Returns (v0 - v1)·v2, the projection of an offset from v1 onto v2.
    /// </summary>
    public static float InnerProduct(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1,sceVu0FVECTOR _v2)
    {
        sceVu0FVECTOR _v;
        // The subtraction passes through Vector4 and includes w, but the dot product below never
        // reads it.
        SubVector(out _v, _v0, _v1);
        return InnerProduct(_v, _v2);
    }
    /// <summary>
    /// Returns (v0 - v1)·(v2 - v3).
    /// </summary>
    public static float InnerProduct(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1,sceVu0FVECTOR _v2,sceVu0FVECTOR _v3)
    {
        sceVu0FVECTOR _v,_u;
        // v0=(3,0,0), v1=(1,0,0), v2=(0,2,0), v3=(0,0,0) give (2,0,0)·(0,2,0) = 0, because the two
        // offsets are perpendicular.
        SubVector(out _v, _v0, _v1);
        SubVector(out _u, _v2, _v3);
        return InnerProduct(_v, _u);
    }
    public static float __mada__InnerProductX(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1) { return 0; }
    public static float __mada__InnerProductY(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1) { return 0; }
    public static float __mada__InnerProductZ(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1) { return 0; }
    public static float __mada__InnerProductXY(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1) { return 0; }
    public static float __mada__InnerProductYZ(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1) { return 0; }
    /// <summary>
    /// Dot product on the horizontal x/z plane; y and w are ignored.
    /// </summary>
    public static float InnerProductZX(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1)
    {
        // (3,7,4)·(2,9,1) over x and z is 6 + 4 = 10; the y values 7 and 9 do not count.
        return (_v0.x * _v1.x + _v0.z * _v1.z);
    }

    public static float InnerProductZX(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1,sceVu0FVECTOR _v2)
    {
        sceVu0FVECTOR _v;
        // Projects the offset from _v1 to _v0 onto _v2 in the x/z plane only, so any height
        // difference drops out.
        SubVector(out _v, _v0, _v1);
        return InnerProductZX(_v, _v2);
    }
    public static float InnerProductZX(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1,sceVu0FVECTOR _v2,sceVu0FVECTOR _v3)
    {
        sceVu0FVECTOR _v,_u;
        // Both offsets lose their y in the dot product, so two segments that differ only in height
        // give the same result as their ground projections.
        SubVector(out _v, _v0, _v1);
        SubVector(out _u, _v2, _v3);
        return  InnerProductZX(_v, _u);
    }
    public static float __mada__InnerProductX(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { return 0; }
    public static float __mada__InnerProductY(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { return 0; }
    public static float __mada__InnerProductZ(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { return 0; }
    public static float __mada__InnerProductXY(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { return 0; }
    public static float __mada__InnerProductYZ(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { return 0; }
    public static float __mada__InnerProductX(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3) { return 0; }
    public static float __mada__InnerProductY(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3) { return 0; }
    public static float __mada__InnerProductZ(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3) { return 0; }
    public static float __mada__InnerProductXY(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3) { return 0; }
    public static float __mada__InnerProductYZ(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3) { return 0; }

    //--- 外積を求める
    public static void OuterProduct(out sceVu0FVECTOR _v0, Vector4 _v1, Vector4 _v2)
    {
        // Right-handed cross product: (1,0,0)×(0,1,0) gives (0,0,1). Swapping the operands negates
        // the result, and the inputs' w is not read.
        _v0.x = _v1.y * _v2.z - _v1.z * _v2.y;
        _v0.y = _v1.z * _v2.x - _v1.x * _v2.z;
        _v0.z = _v1.x * _v2.y - _v1.y * _v2.x;
        _v0.w = 0;
    }
    public static void OuterProduct(out Vector4 _v0, Vector4 _v1, Vector4 _v2)
    {
        // Same formula into a Vector4, with w set to 0 so the result is a direction.
        _v0.x = _v1.y * _v2.z - _v1.z * _v2.y;
        _v0.y = _v1.z * _v2.x - _v1.x * _v2.z;
        _v0.z = _v1.x * _v2.y - _v1.y * _v2.x;
        _v0.w = 0;
    }
    /// <summary>
    /// Returns (v1 - v2)×v3.
    /// </summary>
    public static void OuterProduct(out sceVu0FVECTOR _v0, Vector4 _v1, Vector4 _v2, Vector4 _v3)
    {
        Vector4 _v;
        // The subtraction is done in Vector4 and the result is crossed with _v3: (2,0,0) - (1,0,0)
        // = (1,0,0), and crossing that with (0,1,0) gives (0,0,1).
        SubVector(out _v, _v1, _v2);
        OuterProduct(out _v0, _v, _v3);
    }
    public static void __mada__OuterProduct0(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { }
    public static void __mada__OuterProduct1(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { }
    public static void __mada__OuterProduct0(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3) { }
    public static void __mada__OuterProduct1(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3) { }
    public static void __mada__OuterProduct(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3, sceVu0FVECTOR _v4) { }
    public static void __mada__OuterProduct0(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3, sceVu0FVECTOR _v4) { }
    public static void __mada__OuterProduct1(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3, sceVu0FVECTOR _v4) { }

    //--- ベクトルの絶対値
    public static void __mada__AbsVector(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1) { }
    public static void __mada__AbsVector0(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1) { }
    public static void __mada__AbsVector1(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1) { }

    //--- ベクトルの反転
    public static void ReverseVector(out sceVu0FVECTOR _v0, Vector4 _v1)
    {
        // Negates in Vector4 and casts back.
        Vector4 _v;
        ReverseVector(out _v, _v1);
        _v0 = (sceVu0FVECTOR)_v;
    }
    /// <summary>
    /// Negates all four components, so a point with w = 1 ends up with w = -1.
    /// </summary>
    public static void ReverseVector(out Vector4 _v0, Vector4 _v1)
    {
        // Written as 0 - x, which turns an input of 0 into +0 rather than -0.
        _v0.x = 0.0f - _v1.x;
        _v0.y = 0.0f - _v1.y;
        _v0.z = 0.0f - _v1.z;
        _v0.w = 0.0f - _v1.w;
    }
    public static void __mada__ReverseVector0(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1) { }
    public static void __mada__ReverseVector1(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1) { }

    //--- Ｎ角形の面の法線を求める

    public static void TriangleNormal(out sceVu0FVECTOR _v0, sceVu0FVECTOR _v1,
                                                         sceVu0FVECTOR _v2,
                                                         sceVu0FVECTOR _v3)
    {
        sceVu0FVECTOR _v,_u;
        // Edge vectors: _u runs from _v1 to _v2, and _v runs from _v2 to _v3.
        SubVector(out _v, _v3, _v2);
        SubVector(out _u, _v2, _v1);
        // The normal is _u×_v, not normalized, and its length is twice the triangle's area. For
        // _v1=(0,0,0), _v2=(1,0,0), _v3=(1,1,0) it is (0,0,1), and listing the corners in reverse
        // order flips it to (0,0,-1).
        OuterProduct(out _v0, _u, _v);
    }

    //--- ベクトルのマトリックス乗算
    public static void __mada__ApplyVector(sceVu0FVECTOR _a, sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3, sceVu0FVECTOR _v) { }
    public static void __mada__ApplyVectorXYZ0(sceVu0FVECTOR _a, sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3, sceVu0FVECTOR _v) { }
    public static void __mada__ApplyVectorXYZ1(sceVu0FVECTOR _a, sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3, sceVu0FVECTOR _v) { }

    public static void __mada__ApplyMatrix(sceVu0FVECTOR _a, Matrix4x4 _m, sceVu0FVECTOR _v) { }
    public static void __mada__ApplyMatrixXYZ0(sceVu0FVECTOR _a, Matrix4x4 _m, sceVu0FVECTOR _v) { }
    public static void __mada__ApplyMatrixXYZ1(sceVu0FVECTOR _a, Matrix4x4 _m, sceVu0FVECTOR _v) { }

    public static void __mada__ApplyMatrix(sceVu0FVECTOR _a, Matrix4x4 _m, sceVu0FVECTOR _v0, sceVu0FVECTOR _v1) { }
    public static void __mada__ApplyMatrixXYZ0(sceVu0FVECTOR _a, Matrix4x4 _m, sceVu0FVECTOR _v0, sceVu0FVECTOR _v1) { }
    public static void __mada__ApplyMatrixXYZ1(sceVu0FVECTOR _a, Matrix4x4 _m, sceVu0FVECTOR _v0, sceVu0FVECTOR _v1) { }

    //--- ベクトルの加重平均
    public static void __mada__ApplyVector(sceVu0FVECTOR _a, sceVu0FVECTOR _v0, float _t0) { }
    /// <summary>
    /// Weighted sum _t0·v0 + _t1·v1. The weights need not add to 1, and w is summed as well. The
    /// parameters are copies, so overwriting them does not touch the caller.
    /// </summary>
    public static void ApplyVector(out sceVu0FVECTOR _a, Vector4 _v0, Vector4 _v1, float _t0, float _t1)
    {
        ScaleVector(out _v0, _v0, _t0);
        ScaleVector(out _v1, _v1, _t1);
        AddVector(out _a, _v0, _v1);
    }
    public static void ApplyVector(out Vector4 _a, Vector4 _v0, Vector4 _v1, float _t0, float _t1)
    {
        ScaleVector(out _v0, _v0, _t0);
        ScaleVector(out _v1, _v1, _t1);
        AddVector(out _a, _v0, _v1);
    }
    public static void ApplyVector(out sceVu0FVECTOR _a, Vector4 _v0, Vector4 _v1, Vector4 _v2, float _t0, float _t1, float _t2)
    {
        Vector4 _v;
        ApplyVector(out _v, _v0, _v1, _v2, _t0, _t1, _t2);
        _a = (sceVu0FVECTOR)_v;
    }
    public static void ApplyVector(out Vector4 _a, Vector4 _v0, Vector4 _v1, Vector4 _v2, float _t0, float _t1, float _t2)
    {
        Vector4 _u0, _u1, _u2;
        ScaleVector(out _u0, _v0, _t0);
        ScaleVector(out _u1, _v1, _t1);
        ScaleVector(out _u2, _v2, _t2);
        AddVector(out _a, _u0, _u1, _u2);
    }
    public static void __mada__ApplyVector(sceVu0FVECTOR _a, sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3, float _t0, float _t1, float _t2, float _t3) { }
    public static void __mada__ApplyMatrix(sceVu0FVECTOR _a, Matrix4x4 _m, float _t0, float _t1, float _t2, float _t3) { }
    public static void __mada__ApplyMatrixXYZ0(sceVu0FVECTOR _a, Matrix4x4 _m, float _t0, float _t1, float _t2) { }
    public static void __mada__ApplyMatrixXYZ1(sceVu0FVECTOR _a, Matrix4x4 _m, float _t0, float _t1, float _t2) { }

    //--- ベクトルによる図形の種類
    public static void __mada__ApplyTriangle(sceVu0FVECTOR _a, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, sceVu0FVECTOR _v) { }
    public static void __mada__ApplyEllipse(sceVu0FVECTOR _a, sceVu0FVECTOR _z, sceVu0FVECTOR _x, sceVu0FVECTOR _o, sceVu0FVECTOR _v) { }

    //--- ベクトルの逆ツイストマトリックス乗算
    public static void __mada__MulVectorMatrix(sceVu0FVECTOR _a, sceVu0FVECTOR _v, Matrix4x4 _m) { }
    public static void __mada__MulMatrix(Matrix4x4 _m0, Matrix4x4 _m1, Matrix4x4 _m2) { }

    //--- 逆マトリックスを求める
    public static float InversVector(out Matrix4x4 _a, sceVu0FVECTOR _x, sceVu0FVECTOR _y, sceVu0FVECTOR _z, sceVu0FVECTOR _w)
    {
        // _v is a constant (0,0,0,1). Its w supplies the 1 for the reciprocal and the final
        // translation row, and its zero x, y and z are what the transposition steps add.
        sceVu0FVECTOR _v = new sceVu0FVECTOR(0, 0, 0, 1);
        sceVu0FVECTOR _d;
        sceVu0FVECTOR _x0 = _x;
        sceVu0FVECTOR _y0 = _y;
        sceVu0FVECTOR _z0 = _z;
        sceVu0FVECTOR _w0 = _w;
        // _d = y×z is the first cofactor row, and its dot product with x, formed by the next three
        // steps, gives the determinant.
        OuterProduct(out _d, _y0, _z0); _d.w = 0;  //d=y0*z0;
        sceVu0FVECTOR _xx;
        // Multiplies the cofactor row by x component-wise. The next two lines sum the products
        // into _xx.x, so _xx.x = x·(y×z), the same value DetVector returns for these rows.
        MulVector(out _xx, _d, _x0);            //x=d*x0;
        _xx.x = _xx.x + _xx.y;                  //x+=x.y;
        _xx.x = _xx.x + _xx.z;                  //x+=x.z;
        sceVu0FVECTOR _r;
        sceVu0FVECTOR _e;
        sceVu0FVECTOR _s,_t;
        float _dt;
        // This reciprocal is formed before the check below, but when the determinant is tiny the
        // value is thrown away.
        _e.x = _v.w / _xx.x;                       //e=v.w/x;
        // The determinant is kept for the return value, so callers can test it against 0 or read
        // its sign.
        _dt = _xx.x;
        // If |det| < ZEROf (0.00001), the output is an all-zero matrix, not the identity, and the
        // method returns 0.
        if (Mathf.Abs(_dt) < ZEROf){ _a = new Matrix4x4();   return 0.0f; }
        // With _d, _r and _t all divided by det, they are the columns of the inverse 3x3.
        OuterProduct(out _r, _z0, _x0); _r.w = 0;  //r=z0*x0;
        OuterProduct(out _t, _x0, _y0); _r.w = 0;  //t=x0*y0;

        // Dividing all three cofactor vectors by the determinant; with det 8, each is multiplied
        // by 0.125.
        ScaleVector(out _d, _d, _e.x);           //d=d*e.x;
        ScaleVector(out _r, _r, _e.x);           //r=r*e.x;
        ScaleVector(out _t, _t, _e.x);           //t=t*e.x;
        // These swaps transpose _d, _r and _t in place so they become rows. _v.x, _v.y and _v.z
        // are 0, so the additions leave the swapped values unchanged.
        _xx.y = _v.y + _r.x;
        _r.x = _d.y;
        _d.y = _xx.y;
        _xx.z = _v.z + _t.y;
        _t.y = _r.z;
        _r.z = _xx.z;
        _xx.x = _v.x + _d.z;
        _d.z = _v.z + _t.x;
        _t.x = _xx.x;
        sceVu0FVECTOR _q;
        // The translation row is -(w · inverse3x3). For example, rows x=(2,0,0), y=(0,2,0),
        // z=(0,0,2) and w=(1,2,3) give det 8, a diagonal of 0.5 and s=(-0.5,-1,-1.5,1).
        _q.x = _d.x * _w0.x;
        _q.y = _d.y * _w0.x;
        _q.z = _d.z * _w0.x;
        _q.x += _r.x * _w0.y;
        _q.y += _r.y * _w0.y;
        _q.z += _r.z * _w0.y;
        // _s collects q + t·w0.z, which is the translation pushed through the inverse 3x3, before
        // it is negated below.
        _s.x = _q.x + _t.x * _w0.z;                    //s=q+t*w0.z;
        _s.y = _q.y + _t.y * _w0.z;
        _s.z = _q.z + _t.z * _w0.z;
        _s.w = 1.0f;
        // _v.w is 1, so s becomes (0,0,0,1) - q - t·w0.z, and its w stays 1.
        SubVector1(out _s, _v, _s);
        // Rows 0-2 take the rows of the inverse 3x3 and row 3 takes the negated translation. In
        // the diagonal example, the input sends (0,0,0) to (1,2,3), and the output sends (1,2,3)
        // back to (0.5-0.5, 1-1, 1.5-1.5) = (0,0,0).
        _a.m00 = _d[0]; _a.m01 = _d[1]; _a.m02 = _d[2]; _a.m03 = _d[3];
        _a.m10 = _r[0]; _a.m11 = _r[1]; _a.m12 = _r[2]; _a.m13 = _r[3];
        _a.m20 = _t[0]; _a.m21 = _t[1]; _a.m22 = _t[2]; _a.m23 = _t[3];
        _a.m30 = _s[0]; _a.m31 = _s[1]; _a.m32 = _s[2]; _a.m33 = _s[3];
        // Returns the determinant itself, not its reciprocal, which is 8 for the diagonal example.
        return _dt;
    }
    public static float __mada__InversTriangle(Matrix4x4 _a, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2) { return 0; }
    public static float __mada__InversEllipse(Matrix4x4 _a, sceVu0FVECTOR _z, sceVu0FVECTOR _x, sceVu0FVECTOR _o) { return 0; }

    /// <summary>
    /// Each row of _b is read as one basis row, and row 3 is the translation, matching
    /// InversVector's layout. The 4th column of _b does not enter the result.
    /// </summary>
    public static float InversMatrix(out Matrix4x4 _a,ref Matrix4x4 _b)
    {
        sceVu0FVECTOR[] _t=new sceVu0FVECTOR[4];
        // GetRow returns a Vector4 that is cast to sceVu0FVECTOR, so row i of _b becomes argument
        // i of InversVector.
        _t[0]=(sceVu0FVECTOR)_b.GetRow(0);
        _t[1]=(sceVu0FVECTOR)_b.GetRow(1);
        _t[2]=(sceVu0FVECTOR)_b.GetRow(2);
        _t[3]=(sceVu0FVECTOR)_b.GetRow(3);
        // InversVector's determinant is passed through, so a 0 result tells the caller that _a was
        // zero-filled.
        return  InversVector(out _a, _t[0],_t[1],_t[2],_t[3]);
    }

    //--- 外積の行列式を求める
    public static float DetVector(sceVu0FVECTOR _x, sceVu0FVECTOR _y, sceVu0FVECTOR _z)
    {
        // Cofactor expansion along _x, equal to _x·(_y×_z). Rows (1,0,0), (0,1,0), (0,0,1) give 1,
        // and swapping two rows flips the sign. Only indices 0-2 are read.
        return (float)(+_x[0] * (_y[1] * _z[2] - _y[2] * _z[1])
                        - _x[1] * (_y[0] * _z[2] - _y[2] * _z[0])
                        + _x[2] * (_y[0] * _z[1] - _y[1] * _z[0]));
    }

    public static float __mada__DetVector(sceVu0FVECTOR _x0, sceVu0FVECTOR _x1, sceVu0FVECTOR _y0, sceVu0FVECTOR _z0) { return 0; }
    public static float __mada__DetVector(sceVu0FVECTOR _x0, sceVu0FVECTOR _x1, sceVu0FVECTOR _y0, sceVu0FVECTOR _y1, sceVu0FVECTOR _z0) { return 0; }
    public static float __mada__DetVector(sceVu0FVECTOR _x0, sceVu0FVECTOR _x1, sceVu0FVECTOR _y0, sceVu0FVECTOR _y1, sceVu0FVECTOR _z0, sceVu0FVECTOR _z1) { return 0; }
    public static float __mada__DetMatrix(Matrix4x4 _m) { return 0; }

    /// <summary>
    /// This is the determinant of rows (t1-t0), (t2-t1) and _nrm, that is (t1-t0)·((t2-t1)×nrm).
    /// Its sign tells which side of the normal the turn between the edges lies on.
    /// </summary>
    public static float DetTriangle(sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, sceVu0FVECTOR _nrm)
    {
        sceVu0FVECTOR _v,_u;
        // Edge vectors t0→t1 and t1→t2, both subtracted through Vector4.
        SubVector(out _v, _t1, _t0);
        SubVector(out _u, _t2, _t1);
        sceVu0FVECTOR _n;
        // _n is a copy of the normal, and the expansion below reads only its first three
        // components.
        CopyVector(out _n,_nrm);
        // t0=(0,0,0), t1=(1,0,0), t2=(1,1,0) with nrm=(0,0,1) give 1·(1·1 - 0·0) = 1, positive for
        // this counter-clockwise turn seen from +z. The reverse order (1,1,0), (1,0,0), (0,0,0)
        // gives -1.
        return (_v[0] * (_u[1] * _n[2] - _u[2] * _n[1])
              - _v[1] * (_u[0] * _n[2] - _u[2] * _n[0])
              + _v[2] * (_u[0] * _n[1] - _u[1] * _n[0]));
    }


    //--- ローカル座標への変換
    public static void __mada__LocalVector0(sceVu0FVECTOR _l, Matrix4x4 _m, Matrix4x4 _i, sceVu0FVECTOR _v) { }
    /// <summary>
    /// Converts the world point _v into local space. It subtracts the translation row (row 3) of
    /// _m, then multiplies by rows 0-2 of _i. _i is expected to hold the inverse 3x3 of _m. The
    /// result always has w = 1.
    /// </summary>
    public static void LocalVector1(out sceVu0FVECTOR _l, ref Matrix4x4 _m, ref Matrix4x4 _i, sceVu0FVECTOR _v)
    {
        // Logs the method name through Debug.Log on every call.
        Debug.Log("LocalVector1");
        sceVu0FVECTOR _v0, _v1, _v2, _p;
        sceVu0FVECTOR _v_ret;
        // Only rows 0-2 of _i are used. _i can be InversMatrix's output for _m, whose rows 0-2 are
        // the inverse 3x3 and whose translation row is not read here.
        _v0 = new sceVu0FVECTOR(_i.m00, _i.m01, _i.m02, _i.m03);
        _v1 = new sceVu0FVECTOR(_i.m10, _i.m11, _i.m12, _i.m13);
        _v2 = new sceVu0FVECTOR(_i.m20, _i.m21, _i.m22, _i.m23);

        // Row 3 of _m holds the translation, the same row that InversVector fills from w and
        // InversMatrix reads.
        _p = new sceVu0FVECTOR(_m.m30, _m.m31, _m.m32, _m.m33);
        // The translation must be removed before rotating. Doing it afterwards would offset the
        // point by the rotated translation instead.
        SubVector(out _v, _v, _p);
        sceVu0FVECTOR _vt;
        // This is a row-vector product: v.x·row0 + v.y·row1 + v.z·row2. Column 3 of _i is never
        // read.
        _vt.x = _v0.x * _v.x;
        _vt.y = _v0.y * _v.x;
        _vt.z = _v0.z * _v.x;
        _vt.x += _v1.x * _v.y;
        _vt.y += _v1.y * _v.y;
        _vt.z += _v1.z * _v.y;
        _v_ret.x = _vt.x + _v2.x * _v.z;
        _v_ret.y = _vt.y + _v2.y * _v.z;
        _v_ret.z = _vt.z + _v2.z * _v.z;
        _v_ret.w = 1.0f;
        // With _m's row 3 = (10,0,0,1) and _i the identity, the world point (12,3,0,1) becomes
        // (2,3,0,1).
        _l = _v_ret;
    }
    public static void __mada__LocalMatrix(Matrix4x4 _l, Matrix4x4 _m, Matrix4x4 _i, Matrix4x4 _w) { }



    //--- 最大値／最小値
    public static void MaxVector(out Vector3 _max, Vector3 _a, Vector3 _b)
    {
        // Unity's Vector3 has only x, y and z, so these three assignments fill the whole out
        // value.
        _max.x = Mathf.Max(_a.x, _b.x);
        _max.y = Mathf.Max(_a.y, _b.y);
        _max.z = Mathf.Max(_a.z, _b.z);
    }
    /// <summary>
    /// Component-wise maximum, including w.
    /// </summary>
    public static void MaxVector(out sceVu0FVECTOR _max, sceVu0FVECTOR _a, sceVu0FVECTOR _b)
    {
        _max.x = Mathf.Max(_a.x, _b.x);
        _max.y = Mathf.Max(_a.y, _b.y);
        _max.z = Mathf.Max(_a.z, _b.z);
        _max.w = Mathf.Max(_a.w, _b.w);
    }
    /// <summary>
    /// Folds pairwise, so ties and NaN follow Mathf.Max's handling at each step.
    /// </summary>
    public static void MaxVector(out sceVu0FVECTOR _max, sceVu0FVECTOR _a, sceVu0FVECTOR _b, sceVu0FVECTOR _c)
    {
        MaxVector(out _max, _a, _b);
        MaxVector(out _max, _max, _c);
    }
    public static void MaxVector(out sceVu0FVECTOR _max, sceVu0FVECTOR _a, sceVu0FVECTOR _b, sceVu0FVECTOR _c, sceVu0FVECTOR _d)
    {
        // Reuses the three-input fold, then folds in _d, giving the largest of four per component:
        // x values 1, 5, 3, 2 give 5.
        MaxVector(out _max, _a, _b, _c);
        MaxVector(out _max, _max, _d);
    }
    //---
    public static void MinVector(out Vector3 _min, Vector3 _a, Vector3 _b)
    {
        // Component-wise minimum for Vector3; each axis is compared on its own.
        _min.x = Mathf.Min(_a.x, _b.x);
        _min.y = Mathf.Min(_a.y, _b.y);
        _min.z = Mathf.Min(_a.z, _b.z);
    }
    public static void MinVector(out sceVu0FVECTOR _min, sceVu0FVECTOR _a, sceVu0FVECTOR _b)
    {
        // Each component including w is compared separately, so the result can mix inputs:
        // (1,5,0,1) and (3,2,0,0) give (1,2,0,0).
        _min.x = Mathf.Min(_a.x, _b.x);
        _min.y = Mathf.Min(_a.y, _b.y);
        _min.z = Mathf.Min(_a.z, _b.z);
        _min.w = Mathf.Min(_a.w, _b.w);
    }
    public static void MinVector(out sceVu0FVECTOR _min, sceVu0FVECTOR _a, sceVu0FVECTOR _b, sceVu0FVECTOR _c)
    {
        // Pairwise fold, the mirror of the three-input MaxVector.
        MinVector(out _min, _a, _b);
        MinVector(out _min, _min, _c);
    }
    public static void MinVector(out sceVu0FVECTOR _min, sceVu0FVECTOR _a, sceVu0FVECTOR _b, sceVu0FVECTOR _c, sceVu0FVECTOR _d)
    {
        // Reuses the three-input fold, then folds in _d.
        MinVector(out _min, _a, _b, _c);
        MinVector(out _min, _min, _d);
    }
    //---
    public static void MaxMinVector(out sceVu0FVECTOR _max, out sceVu0FVECTOR _min, sceVu0FVECTOR _a, sceVu0FVECTOR _b)
    {
        // Two separate passes give the corners of the axis-aligned box around the inputs, so (1,5)
        // and (3,2) give max (3,5) and min (1,2).
        MaxVector(out _max, _a, _b);   //最大
        MinVector(out _min, _a, _b);   //最小
    }
    public static void MaxMinVector(out sceVu0FVECTOR _max, out sceVu0FVECTOR _min, sceVu0FVECTOR _a, sceVu0FVECTOR _b, sceVu0FVECTOR _c)
    {
        // Three-point box: each corner comes from its own pairwise fold over the same inputs.
        MaxVector(out _max, _a, _b, _c);   //最大
        MinVector(out _min, _a, _b, _c);   //最小
    }
    public static void MaxMinVector(out sceVu0FVECTOR _max, out sceVu0FVECTOR _min, sceVu0FVECTOR _a, sceVu0FVECTOR _b, sceVu0FVECTOR _c, sceVu0FVECTOR _d)
    {
        // Four-point box built the same way.
        MaxVector(out _max, _a, _b, _c, _d);   //最大
        MinVector(out _min, _a, _b, _c, _d);   //最小
    }
    /// <summary>
    /// _n is the number of elements to scan from index 0, and _v must hold at least one element.
    /// When _n is 1 or less, both outputs are _v[0].
    /// </summary>
    public static void MaxMinVector(out sceVu0FVECTOR _max, out sceVu0FVECTOR _min, sceVu0FVECTOR[] _v, int _n)
    {
        _max = _v[0];
        _min = _v[0];
        // After the decrement, the loop reads indices 1 through the original _n - 1, so _n=3 folds
        // in elements 1 and 2. _n above _v.Length makes the last read go out of range.
        _n -= 1;
        for (int i = 0; i < _n; i++)
        {
            // Index i+1 is used because element 0 already seeded both results.
            MaxVector(out _max, _max, _v[i + 1]);   //最大
            MinVector(out _min, _min, _v[i + 1]);   //最小
        }
    }

    //--- ベクトルの長さ
    public static void LengthVector(out sceVu0FVECTOR _v0, Vector4 _v1, float _t)
    {
        // Rescales in Vector4 through the overload below and casts once.
        Vector4 _v = new Vector4();
        LengthVector(out _v, _v1, _t);
        _v0 = (sceVu0FVECTOR)_v;
    }
    /// <summary>
    /// Rescales _v1 to length _t while keeping its direction. For example, (3,0,4) with _t=10 gives
    /// (6,0,8). A zero-length xyz gives NaN components, and w is scaled by the same factor.
    /// </summary>
    public static void LengthVector(out Vector4 _v0, Vector4 _v1, float _t)
    {
        float _len;
        _len = _v1.x * _v1.x + _v1.y * _v1.y + _v1.z * _v1.z;
        _len = Mathf.Sqrt(_len);
        Vector4 _v;
        // Dividing by the length gives the unit direction, then ScaleVector applies the requested
        // length, so a negative _t points the result the other way.
        DivVector(out _v, _v1, _len);
        ScaleVector(out _v0, _v, _t);
    }
    public static void __mada__LengthVector0(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, float _t) { }
    public static void __mada__LengthVector1(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, float _t) { }

    //--- ベクトルの回転
    public static void __mada__RotateVector(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1) { }
    public static void __mada__RotateVector(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2) { }
    public static void __mada__RotateVector(sceVu0FVECTOR _v0, sceVu0FVECTOR _v1, sceVu0FVECTOR _v2, sceVu0FVECTOR _v3) { }

    //--- ベクトルの距離
    public static float DistVector(sceVu0FVECTOR _p)
    {
        // Euclidean length of x, y and z with w ignored: (3,4,12) gives 13.
        return Mathf.Sqrt(_p.x * _p.x + _p.y * _p.y + _p.z * _p.z);
    }
    public static float __mada__DistVectorX(sceVu0FVECTOR _p) { return 0; }
    public static float __mada__DistVectorY(sceVu0FVECTOR _p) { return 0; }
    public static float __mada__DistVectorZ(sceVu0FVECTOR _p) { return 0; }
    public static float __mada__DistVectorXY(sceVu0FVECTOR _p) { return 0; }
    public static float __mada__DistVectorYZ(sceVu0FVECTOR _p) { return 0; }
    /// <summary>
    /// Horizontal distance on the x/z plane; y is ignored.
    /// </summary>
    public static float DistVectorZX(sceVu0FVECTOR _p)
    {
        // (3,100,4) gives 5 because the y of 100 is skipped.
        return Mathf.Sqrt(_p.x * _p.x + _p.z * _p.z);
    }

    /// <summary>
    /// Squared length. It avoids the square root when only comparing distances.
    /// </summary>
    public static float DistVector2(sceVu0FVECTOR _p)
    {
        // (1,2,2) gives 9, where DistVector returns 3.
        return (_p.x * _p.x + _p.y * _p.y + _p.z * _p.z);
    }
    /// <summary>
    /// Squared distance between two points. The w values are subtracted but not used.
    /// </summary>
    public static float DistVector2(sceVu0FVECTOR _p0, sceVu0FVECTOR _p1)
    {
        sceVu0FVECTOR _v;
        SubVector(out _v, _p0, _p1);
        return DistVector2(_v);
    }
    public static float __mada__DistVectorX2(sceVu0FVECTOR _p) { return 0; }
    public static float __mada__DistVectorY2(sceVu0FVECTOR _p) { return 0; }
    public static float __mada__DistVectorZ2(sceVu0FVECTOR _p) { return 0; }
    public static float __mada__DistVectorXY2(sceVu0FVECTOR _p) { return 0; }
    public static float __mada__DistVectorYZ2(sceVu0FVECTOR _p) { return 0; }
    public static float DistVectorZX2(sceVu0FVECTOR _p)
    {
        // Squared x/z length: (3,100,4) gives 25.
        return (_p.x * _p.x + _p.z * _p.z);
    }
    /// <summary>
    /// Squared horizontal distance on the x/z plane between two points.
    /// </summary>
    public static float DistVectorZX2(sceVu0FVECTOR _p0, sceVu0FVECTOR _p1)
    {
        sceVu0FVECTOR _v;
        // The subtraction goes through Vector4, and y differences drop out, so two points stacked
        // vertically give 0.
        SubVector(out _v, _p0, _p1);
        return DistVectorZX2(_v);
    }

    public static float __mada__DistVector(sceVu0FVECTOR _p0, sceVu0FVECTOR _p1) { return 0; }
    public static float __mada__DistVectorX(sceVu0FVECTOR _p0, sceVu0FVECTOR _p1) { return 0; }
    public static float __mada__DistVectorY(sceVu0FVECTOR _p0, sceVu0FVECTOR _p1) { return 0; }
    public static float __mada__DistVectorZ(sceVu0FVECTOR _p0, sceVu0FVECTOR _p1) { return 0; }
    public static float __mada__DistVectorXY(sceVu0FVECTOR _p0, sceVu0FVECTOR _p1) { return 0; }
    public static float __mada__DistVectorYZ(sceVu0FVECTOR _p0, sceVu0FVECTOR _p1) { return 0; }
    public static float __mada__DistVectorZX(sceVu0FVECTOR _p0, sceVu0FVECTOR _p1) { return 0; }

    public static float __mada__DistVectorX2(sceVu0FVECTOR _p0, sceVu0FVECTOR _p1) { return 0; }
    public static float __mada__DistVectorY2(sceVu0FVECTOR _p0, sceVu0FVECTOR _p1) { return 0; }
    public static float __mada__DistVectorZ2(sceVu0FVECTOR _p0, sceVu0FVECTOR _p1) { return 0; }
    public static float __mada__DistVectorXY2(sceVu0FVECTOR _p0, sceVu0FVECTOR _p1) { return 0; }
    public static float __mada__DistVectorYZ2(sceVu0FVECTOR _p0, sceVu0FVECTOR _p1) { return 0; }

    //--- 回転行列の直交行列を求める
    public static void __mada__OrthogonalMatrix(Matrix4x4 _a, Matrix4x4 _b) { }

    //--- 回転行列で法線をローカル座標への変換
    public static void __mada__NormalMatrix(Matrix4x4 _nrm, Matrix4x4 _b) { }
    public static void __mada__NormalVector(sceVu0FVECTOR _nrm, Matrix4x4 _b, sceVu0FVECTOR _dir) { }
    public static void __mada__NormalVector(sceVu0FVECTOR _nrm, Matrix4x4 _b, float _x, float _y, float _z) { }

    //--- 回転行列で大きさベクトルをローカル座標への変換
    public static void __mada__BoundMatrix(Matrix4x4 _bnd, Matrix4x4 _b) { }
    public static void __mada__BoundVector(sceVu0FVECTOR _bnd, Matrix4x4 _b, sceVu0FVECTOR _dir) { }
    public static void __mada__BoundVector(sceVu0FVECTOR _bnd, Matrix4x4 _b, float _x, float _y, float _z) { }



    //--- 倍率行列を作る
    public static void __mada__ScaleMatrix(Matrix4x4 _m, sceVu0FVECTOR _pc, float _sclae) { }

    //--- 座標系を作る
    public static void __mada__ParamMatrix(Matrix4x4 _m, sceVu0FVECTOR _pc, sceVu0FVECTOR _prm) { }

    //--- 大きさから座標系を作る
    public static void __mada__MaxMinMatrix(Matrix4x4 _m, sceVu0FVECTOR _max, sceVu0FVECTOR _min) { }
    public static void __mada__SphereMatrix(Matrix4x4 _m, sceVu0FVECTOR _pc, float _r) { }
    public static void __mada__PipeMatrix(Matrix4x4 _m, sceVu0FVECTOR _pc, float _r, float _h) { }
    public static void __mada__BoxMatrix(Matrix4x4 _m, sceVu0FVECTOR _pc, float _x, float _y, float _z) { }

    //--- 行列から座標を求める
    public static void __mada__MaxMinBox(sceVu0FVECTOR _max, sceVu0FVECTOR _min, Matrix4x4 _b) { }
    public static void __mada__MaxMinPipe(sceVu0FVECTOR _max, sceVu0FVECTOR _min, Matrix4x4 _b) { }
    public static void __mada__MaxMinBall(sceVu0FVECTOR _max, sceVu0FVECTOR _min, Matrix4x4 _b) { }

    //--- 回転行列
    public static void __mada__RotMatrixX(Matrix4x4 _m, float _r) { }
    public static void __mada__RotMatrixY(Matrix4x4 _m, float _r) { }
    public static void __mada__RotMatrixZ(Matrix4x4 _m, float _r) { }
    public static void __mada__RotMatrixXYZ(Matrix4x4 _m, sceVu0FVECTOR _r) { }
    public static void __mada__RotMatrixZYX(Matrix4x4 _m, sceVu0FVECTOR _r) { }


    public static void __mada__RotMatrixX(Matrix4x4 _m0, Matrix4x4 _m1, float _r) { }
    public static void __mada__RotMatrixY(Matrix4x4 _m0, Matrix4x4 _m1, float _r) { }
    public static void __mada__RotMatrixZ(Matrix4x4 _m0, Matrix4x4 _m1, float _r) { }
    public static void __mada__RotMatrixXYZ(Matrix4x4 _m0, Matrix4x4 _m1, sceVu0FVECTOR _r) { }
    public static void __mada__RotMatrixZYX(Matrix4x4 _m0, Matrix4x4 _m1, sceVu0FVECTOR _r) { }

    //--- 行列から角度値を取り出す
    public static void __mada__MatrixRotXYZ(sceVu0FVECTOR _rot, Matrix4x4 _m) { }
    public static void __mada__MatrixRotZYX(sceVu0FVECTOR _rot, Matrix4x4 _m) { }

    //--- 行列の作成
    public static void __mada__TransMatrixXYZ(Matrix4x4 _m, sceVu0FVECTOR _rot, sceVu0FVECTOR _pos) { }
    public static void __mada__TransMatrixZYX(Matrix4x4 _m, sceVu0FVECTOR _rot, sceVu0FVECTOR _pos) { }
    public static void __mada__TransMatrixXYZ(Matrix4x4 _m, sceVu0FVECTOR _scl, sceVu0FVECTOR _rot, sceVu0FVECTOR _pos) { }
    public static void __mada__TransMatrixZYX(Matrix4x4 _m, sceVu0FVECTOR _scl, sceVu0FVECTOR _rot, sceVu0FVECTOR _pos) { }

    //--- 行列の値を取り出す
    public static void __mada__MatrixTransXYZ(sceVu0FVECTOR _rot, sceVu0FVECTOR _pos, Matrix4x4 _m) { }
    public static void __mada__MatrixTransZYX(sceVu0FVECTOR _rot, sceVu0FVECTOR _pos, Matrix4x4 _m) { }
    public static void __mada__MatrixTransXYZ(sceVu0FVECTOR _scl, sceVu0FVECTOR _rot, sceVu0FVECTOR _pos, Matrix4x4 _m) { }
    public static void __mada__MatrixTransZYX(sceVu0FVECTOR _scl, sceVu0FVECTOR _rot, sceVu0FVECTOR _pos, Matrix4x4 _m) { }

    //--- 回転から行列を求める ------ クォータニオン ------
    public static void __mada__QuatMoveMatrix(Matrix4x4 _m, sceVu0FVECTOR _ang, float _time=1.0f) { }
    public static void __mada__QuatMoveMatrix(Matrix4x4 _m, sceVu0FVECTOR _ang, sceVu0FVECTOR _vlc, float _time=1.0f) { }
    public static float __mada__QuatMatrixMove(sceVu0FVECTOR _ang, Matrix4x4 _m) { return 0; }
    public static float __mada__QuatMatrixMove(sceVu0FVECTOR _ang, sceVu0FVECTOR _vlc, Matrix4x4 _m) { return 0; }
    //--- 回転から点の速度を求める
    public static void __mada__RotateVelocity(sceVu0FVECTOR _pnt_vlc, sceVu0FVECTOR _dir, sceVu0FVECTOR _ang) { }
    public static void __mada__RotateVelocity(sceVu0FVECTOR _pnt_vlc, sceVu0FVECTOR _pnt, sceVu0FVECTOR _cnt, sceVu0FVECTOR _ang) { }
    public static void __mada__PointVelocity(sceVu0FVECTOR _pnt_vlc, sceVu0FVECTOR _dir, sceVu0FVECTOR _ang, sceVu0FVECTOR _vlc) { }
    public static void __mada__PointVelocity(sceVu0FVECTOR _pnt_vlc, sceVu0FVECTOR _pnt, sceVu0FVECTOR _cnt, sceVu0FVECTOR _ang, sceVu0FVECTOR _vlc) { }

    //--- 移動する座標系の作成
    public static void __mada__MoveMatrix(Matrix4x4 _m0, Matrix4x4 _m1, sceVu0FVECTOR _ang, sceVu0FVECTOR _vlc, float _time=1.0f) { }
    public static void __mada__MoveMatrix(Matrix4x4 _m0, Matrix4x4 _m1, Matrix4x4 _m2) { }

    //--- 反射ベクトルの座標系
    public static void __mada__ReflectedMatrix(Matrix4x4 _rfl, Matrix4x4 _mtx, sceVu0FVECTOR _pos, sceVu0FVECTOR _nrm) { }

    //--- 反射行列から移動ベクトルと回転ベクトルを求める
    public static void __mada__ReflectedPostureZ(sceVu0FVECTOR _rotR, sceVu0FVECTOR _posR, sceVu0FVECTOR _rotN, sceVu0FVECTOR _posN, sceVu0FVECTOR _posM, sceVu0FVECTOR _nrmM) { }
    public static void __mada__ReflectedPostureZ(sceVu0FVECTOR _rotC, sceVu0FVECTOR _posC, sceVu0FVECTOR _posM, sceVu0FVECTOR _nrmM) { }

}
