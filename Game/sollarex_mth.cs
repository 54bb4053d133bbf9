/*
 * Holds float constants for angles, trig values and bit patterns, plus scalar helpers that test
 * whether a value lies between two endpoints and turn its position into a fraction t. Each
 * `IS_PROJECT*` test decides whether a crossing exists, and the matching `PROJECT*` call computes
 * t; `sollarex_cut.__CutLineP` pairs `IS_PROJECT_ZERO` with `PROJECT_ZERO` this way. The helpers
 * keep no state. The only ordering that matters is that each `PROJECT*` divides by the endpoint
 * difference, and its paired test returns false whenever the endpoints are equal.
 */
using UnityEngine;

public static class sollarex_mth
{
    public const int CIRCLE_DIV = 6;
    public const int POLYGON_CORNER_MAX = 32;
    public const int POLYGON_CUT_MAX = 64;
    /// <summary>
    /// `FLT_EXP` and `FLT_MANT` cover disjoint bits (their AND is 0) and together fill the low 31
    /// bits (their OR is 0x7FFFFFFF); `FLT_1` has bits only inside `FLT_EXP`.
    /// </summary>
    public const int FLT_EXP = 0x7F800000;
    public const int FLT_MANT = 0x007FFFFF;
    public const int FLT_0 = 0;
    public const int FLT_1 = 0x3F800000;
    /// <summary>
    /// Multiplying 90 by `DEG_TO_RAD` gives about 1.5707963, matching `PI_DIV_02`, and `DEG_TO_RAD`
    /// times `RAD_TO_DEG` is close to 1.
    /// </summary>
    public const float DEG_TO_RAD = 0.017453292f;    // π／180
    public const float RAD_TO_DEG = 57.29578f;    // 180／π
    public const float PIf = 3.1415927f;    // π
    public const float PI_DIV_02 = 1.5707964f;    // π／2
    public const float PI_DIV_03 = 1.0471976f;    // π／3
    public const float PI_DIV_04 = 0.7853982f;    // π／4
    public const float PI_DIV_05 = 0.62831855f;    // π／5
    public const float PI_DIV_06 = 0.5235988f;    // π／6
    public const float PI_DIV_08 = 0.3926991f;    // π／8
    public const float PI_DIV_16 = 0.19634955f;    // π／16
    /// <summary>
    /// Adding this to a float of moderate size and subtracting it again rounds to a whole number,
    /// because floats near 12582912 are spaced 1 apart: 2.7 + 12582912 is stored as 12582915, and
    /// subtracting gives 3.
    /// </summary>
    public const float FLOAT_BIAS = 12582912f;    // 2^23*(1+0.5) // 浮動小数点丸め込み用の定数
    /// <summary>
    /// Each `SIN_nn` holds the same value as `COS_(90-nn)`; for example, `SIN_30` and `COS_60` are
    /// both 0.5, and `SIN_05` and `COS_85` are both 0.087155744.
    /// </summary>
    public const float SIN_00 = 0f;    // 0/180 * π
    public const float SIN_05 = 0.087155744f;    // 5/180 * π
    public const float SIN_10 = 0.17364818f;   // 10/180 * π
    public const float SIN_15 = 0.25881904f;   // 15/180 * π
    public const float SIN_20 = 0.34202015f;   // 20/180 * π
    public const float SIN_25 = 0.42261827f;  // 25/180 * π
    public const float SIN_30 = 0.5f;   // 30/180 * π
    public const float SIN_35 = 0.57357645f;  // 35/180 * π
    public const float SIN_40 = 0.64278764f;  // 40/180 * π
    public const float SIN_45 = 0.70710677f;  // 45/180 * π
    public const float SIN_50 = 0.76604444f;  // 50/180 * π
    public const float SIN_55 = 0.81915206f;  // 55/180 * π
    public const float SIN_60 = 0.8660254f;  // 60/180 * π
    public const float SIN_65 = 0.9063078f;  // 65/180 * π
    public const float SIN_70 = 0.9396926f;  // 70/180 * π
    public const float SIN_75 = 0.9659258f;  // 75/180 * π
    public const float SIN_80 = 0.9848077f;  // 80/180 * π
    public const float SIN_85 = 0.9961947f;  // 85/180 * π
    public const float SIN_90 = 1f;  // 90/180 * π
    public const float COS_00 = 1f;  // 0/180 * π
    public const float COS_05 = 0.9961947f;	// 5/180 * π
    public const float COS_10 = 0.9848077f;	// 10/180 * π
    public const float COS_15 = 0.9659258f;	// 15/180 * π
    public const float COS_20 = 0.9396926f;	// 20/180 * π
    public const float COS_25 = 0.9063078f;	// 25/180 * π
    public const float COS_30 = 0.8660254f;	// 30/180 * π
    public const float COS_35 = 0.81915206f;  // 35/180 * π
    public const float COS_40 = 0.76604444f;  // 40/180 * π
    public const float COS_45 = 0.70710677f;  // 45/180 * π
    public const float COS_50 = 0.64278764f;  // 50/180 * π
    public const float COS_55 = 0.57357645f;  // 55/180 * π
    public const float COS_60 = 0.5f;  // 60/180 * π
    public const float COS_65 = 0.42261827f;  // 65/180 * π
    public const float COS_70 = 0.34202015f;  // 70/180 * π
    public const float COS_75 = 0.25881904f;  // 75/180 * π
    public const float COS_80 = 0.17364818f;  // 80/180 * π
    public const float COS_85 = 0.087155744f;  // 85/180 * π
    public const float COS_90 = 0f;  // 90/180 * π
    /// <summary>
    /// `SQRT_2` equals twice `SIN_45` and `SQRT_3` equals twice `SIN_60` to the printed digits
    /// (1.4142135 and 1.7320508).
    /// </summary>
    public const float SQRT_2 = 1.4142135f; // √2
    public const float SQRT_3 = 1.7320508f; // √3


    // 累乗
    public static float power2f(float _f)
    {
        return 0f;
    }

    // 累乗
    public static float power3f(float _f)
    {
        return 0f;
    }

    // 累乗
    public static float power4f(float _f)
    {
        return 0f;
    }

    // 累乗
    public static float sqrt3f(float _f)
    {
        return 0f;
    }

    // 累乗
    public static float sqrt4f(float _f)
    {
        return 0f;
    }

    // 累乗
    public static float sqrt5f(float _f)
    {
        return 0f;
    }

    // 累乗
    public static float sqrt6f(float _f)
    {
        return 0f;
    }

    // 累乗
    public static float sqrt7f(float _f)
    {
        return 0f;
    }

    // 累乗
    public static float sqrt8f(float _f)
    {
        return 0f;
    }

    // 累乗
    public static float sqrt9f(float _f)
    {
        return 0f;
    }


    public static int Equation1(float[] _ans, float _i0, int _num = 0)
    {
        return 0;
    }

    public static int Equation1(float[] _ans, float _i0, float _i1, int _num = 0)
    {
        return 0;
    }

    public static int Equation2(float[] _ans, float _i0, float _i1, int _num = 0)
    {
        return 0;
    }

    public static int Equation2(float[] _ans, float _i0, float _i1, float _i2, int _num = 0)
    {
        return 0;
    }

    public static int Equation3(float[] _ans, float _i0, float _i1, float _i2, int _num = 0)
    {
        return 0;
    }

    public static int Equation3(float[] _ans, float _i0, float _i1, float _i2, float _i3, int _num = 0)
    {
        return 0;
    }

    public static int Equation4(float[] _ans, float _i0, float _i1, float _i2, float _i3, int _num = 0)
    {
        return 0;
    }

    public static int Equation4(float[] _ans, float _i0, float _i1, float _i2, float _i3, float _i4, int _num = 0)
    {
        return 0;
    }

    public static float Equation1(float _i0)
    {
        return 0f;
    }

    public static float Equation1(float _i0, float _i1)
    {
        return 0f;
    }

    public static float Equation2(float _i0, float _i1)
    {
        return 0f;
    }

    public static float Equation2(float _i0, float _i1, float _i2)
    {
        return 0f;
    }

    public static float Equation3(float _i0, float _i1, float _i2)
    {
        return 0f;
    }

    public static float Equation3(float _i0, float _i1, float _i2, float _i3)
    {
        return 0f;
    }

    //////////////////////////////////////////////////

    // ベクトルをコピーする
    public static void CopyVector(float[] _v0, float[] _v1, int _dim)
    {
    }

    // ベクトルを足す
    public static void AddVector(float[] _v0, float[] _v1, float[] _v2, int _dim)
    {
    }

    // ベクトルを引く
    public static void SubVector(float[] _v0, float[] _v1, float[] _v2, int _dim)
    {
    }

    // ベクトルを掛ける
    public static void MulVector(float[] _v0, float[] _v1, float[] _v2, int _dim)
    {
    }

    // ベクトルを伸ばす
    public static void ScaleVector(float[] _v0, float[] _v1, float _t, int _dim)
    {
    }

    // ベクトルを割る
    public static void DivVector(float[] _v0, float[] _v1, float _t, int _dim)
    {
    }

    // ベクトルを補間する
    public static void InterVector(float[] _v0, float[] _v1, float[] _v2, float _t, int _dim)
    {
    }

    // ベクトルを内積する
    public static float InnerProduct(float[] _v0, float[] _v1, int _dim)
    {
        return 0f;
    }

    //////////////////////////////////////////////////

    // ベクトルを変換する
    public static void ApplyMatrix(float[] _v0, float[] _m0, float[] _v1, int _dim, int _len)
    {
    }

    // 行列を掛ける
    public static void MulMatrix(float[] _m0, float[] _m1, float[] _m2, int _dim, int _len0, int _len1, int _len2)
    {
    }

    //////////////////////////////////////////////////

    // 行列式を求める
    public static float __DetMatrix0(float[] _val, int _dim, int _len, int[] _str)
    {
        return 0f;
    }

    // 行列式を求める
    public static float __DetMatrix1(float[] _val, int _dim, int _len, int[] _str)
    {
        return 0f;
    }

    // 行列式を求める
    public static float __DetMatrix2(float[] _val, int _dim, int _len, int[] _str)
    {
        return 0f;
    }

    // 行列式を求める
    public static float __DetMatrix3(float[] _val, int _dim, int _len, int[] _str)
    {
        return 0f;
    }

    // 行列式を求める
    public static float __DetMatrix4(float[] _val, int _dim, int _len, int[] _str)
    {
        return 0f;
    }

    // 行列式を求める
    public static float __DetMatrix(float[] _val, int _dim, int _len, int[] _str)
    {
        return 0f;
    }

    // 行列式を求める
    public static float __DetMatrix0(float[] _val, int _dim, int _len, int[] strW, int[] strH)
    {
        return 0f;
    }

    // 行列式を求める
    public static float __DetMatrix1(float[] _val, int _dim, int _len, int[] strW, int[] strH)
    {
        return 0f;
    }

    // 行列式を求める
    public static float __DetMatrix2(float[] _val, int _dim, int _len, int[] strW, int[] strH)
    {
        return 0f;
    }

    // 行列式を求める
    public static float __DetMatrix3(float[] _val, int _dim, int _len, int[] strW, int[] strH)
    {
        return 0f;
    }

    // 行列式を求める
    public static float __DetMatrix4(float[] _val, int _dim, int _len, int[] strW, int[] strH)
    {
        return 0f;
    }

    // 行列式を求める
    public static float __DetMatrix(float[] _val, int _dim, int _len, int[] strW, int[] strH)
    {
        return 0f;
    }

    // 行列式を求める
    public static float DetMatrix(float[] _val, int _dim, int _len)
    {
        return 0f;
    }

    // 行列式を求める
    public static float InversMatrix(float[] _inv, float[] _val, int _dim, int _lenI, int _lenV)
    {
        return 0f;
    }

    //////////////////////////////////////////////////

    // 任意値pについて_p0がpか_p1がp
    public static bool IS_PROJECT_E(float _p, float _p0, float _p1)
    {
        // True when `_p` lies in the closed range between `_p0` and `_p1`, either order. For `_p =
        // 2`, `_p0 = 1` and `_p1 = 3`, the product is -1, so true. An endpoint equal to `_p` gives
        // 0 and still counts. Equal endpoints return false, which is exactly the case where
        // `PROJECT` would divide by zero.
        return _p0 != _p1 && ((_p0-_p) * (_p1-_p)) <= 0f;
    }

    // 任意値pについて_p0がpか_p1がp
    public static float PROJECT(float _p, float _p0, float _p1)
    {
        // t is 0 when `_p` equals `_p0` and 1 when it equals `_p1`; with `_p = 2`, `_p0 = 1` and
        // `_p1 = 3`, t = (-1)/(-2) = 0.5. Values outside the range give t below 0 or above 1.
        return (_p0-_p) / (_p0-_p1);
    }

    // 任意値pについて_p0がpか_p1がp
    public static float INTER(float _p0, float _p1, float _t)
    {
        // Gives `_p1` at t = 0 and `_p0` at t = 1, the reverse of `PROJECT`. To recover p from
        // `PROJECT(p, a, b)`, pass `INTER(b, a, t)`: with a = 1, b = 3 and t = 0.5, this gives
        // 0.5·2 + 1 = 2.
        return (_t * (_p0-_p1) + _p1);
    }

    public static float SQUARE(float _x){
        // The sign is lost, so -3 and 3 both give 9.
        return (_x * _x);
    }

    //////////////////////////////////////////////////

    // 任意値pについて_p0がpか_p1がp
    public static bool IS_PROJECT_ZERO_E(float _p0, float _p1)
    {
        // Same as `IS_PROJECT_E` with p = 0: true for opposite signs or when exactly one value is
        // zero. 0 and 0 give false because the values are equal, keeping the divisor in
        // `PROJECT_ZERO` non-zero.
        return _p0 != _p1 && _p0 * _p1 <= 0f;
    }

    // 任意値pについて_p0がpか_p1がp
    public static float PROJECT_ZERO(float _p0, float _p1)
    {
        // Fraction at which a straight blend from `_p0` to `_p1` reaches zero: `_p0 = 3` and `_p1
        // = -1` give 3/4 = 0.75, and `_p0 = 0` gives 0.
        return (_p0) / (_p0-_p1);
    }

    public static bool IS_PROJECT_ZERO(float _p0, float _p1)
    {
        // Strict version: a zero at either end gives false, so `__CutLineP` adds no crossing for a
        // corner that already scores exactly zero. A true result implies `_p0 != _p1`, so
        // `PROJECT_ZERO` can follow it without a zero divisor.
        return _p0 * _p1 < 0f;
    }
}
