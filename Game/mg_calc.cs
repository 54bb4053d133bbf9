/******************************************
 * 算術関数
 * mg_calc
******************************************/

using UnityEngine;

/// <summary>
/// Stateless math helpers over Unity's Vector3, Vector4 and Matrix4x4: scalar and per-component
/// min/max, axis-aligned box corners and overlap tests, point, segment, sphere and triangle
/// geometry, angle wrapping and stepping, random numbers, and matrix building and application.
/// Every method is static and there are no fields, so nothing is shared between calls; results come
/// back as return values or through out/ref parameters. Several helpers are built from one another.
/// The box transform creates eight corners with mgCreateBox8, moves them with the point transform,
/// and re-bounds them with the N-vector scan, which folds the two-vector per-component max and min.
/// Angles are taken in radians and are turned into degrees only where Unity's quaternion and angle
/// APIs need it.
/// </summary>
public static class mg_calc
{
    /// <summary>
    /// Single-precision π, 2π and π/2. mgAngleLimit and mgAngleCmp use PI and PI2 to wrap angles,
    /// and mgNRnd uses PI2 as the sine argument scale.
    /// </summary>
    public const float PI = 3.1415927f;
    public const float PI2 = 6.2831855f;
    public const float PI_2 = 1.5707964f;

    /******************************************
     * 2値、４値の内最大値を返す
     * 
     * mg_max2(float, float)
     * mg_max3(float, float, float)
     * mg_max4(float, float, float, float)
    ******************************************/
    public static float mg_max2(float a, float b)
    {
        return Mathf.Max(a, b);
    }
    public static float mg_max3(float a, float b, float c)
    {
        // The max is taken pairwise, so argument order never changes the result; for example (3,
        // 7, 5) gives Max(3, 7) = 7 and then Max(7, 5) = 7.
        return Mathf.Max(Mathf.Max(a, b), c);
    }
    public static float mg_max4(float a, float b, float c, float d)
    {
        return Mathf.Max(Mathf.Max(a, b), Mathf.Max(c, d));
    }
    /******************************************
     * 2値、４値の内最小値を返す
     * 
     * mg_min2(float, float)
     * mg_min3(float, float, float)
     * mg_min4(float, float, float, float)
     * 
    ******************************************/
    public static float mg_min2(float a, float b)
    {
        return Mathf.Min(a, b);
    }
    public static float mg_min3(float a, float b, float c)
    {
        return Mathf.Min(Mathf.Min(a, b), c);
    }
    public static float mg_min4(float a, float b, float c, float d)
    {
        return Mathf.Min(Mathf.Min(a, b), Mathf.Min(c, d));
    }

    /***********************************
     * float	 mgAbs( a );
     * 第１引数aの絶対値を返す
     * 
     * （引数）
     * 　＼float型a		絶対値を求める値
     * （返値）
     * 　floatの絶対値
    ***********************************/
    public static float mgAbs(float a)
    {
        return Mathf.Abs(a);
    }

    /// <summary>
    /// The integer overloads call Mathf's int Max and Min, so values stay exact and are never
    /// routed through float.
    /// </summary>
    public static int mg_max2(int a, int b)
    {
        return Mathf.Max(a, b);
    }
    public static int mg_max3(int a, int b, int c)
    {
        return Mathf.Max(Mathf.Max(a, b), c);
    }
    public static int mg_max4(int a, int b, int c, int d)
    {
        return Mathf.Max(Mathf.Max(a, b), Mathf.Max(c, d));
    }
    public static int mg_min2(int a, int b)
    {
        return Mathf.Min(a, b);
    }
    public static int mg_min3(int a, int b, int c)
    {
        return Mathf.Min(Mathf.Min(a, b), c);
    }
    public static int mg_min4(int a, int b, int c, int d)
    {
        return Mathf.Min(Mathf.Min(a, b), Mathf.Min(c, d));
    }

    /****************************************
    * 箱の頂点を８つ作成
    * 
    * mgCreateBox8
    * 
    * 戻り値（箱の頂点を入れた配列）
    * 引数（箱の大きさを表した右上の頂点、箱の大きさを表した左下の頂点）
    ***************************************/
    public static void mgCreateBox8(out Vector3[] box, Vector3 max, Vector3 min)
    {
        // Corner index bits choose which components come from max: bit 0 is x, bit 1 is y and bit
        // 2 is z. So 0 is min, 7 is max, 3 is (max.x, max.y, min.z), 5 is (max.x, min.y, max.z)
        // and 6 is (min.x, max.y, max.z).
        box = new Vector3[8];
        box[0] = min;
        box[1] = min;
        box[1].x = max.x;
        box[2] = min;
        box[2].y = max.y;
        box[3] = max;
        box[3].z = min.z;
        box[4] = min;
        box[4].z = max.z;
        box[5] = max;
        box[5].y = min.y;
        box[6] = max;
        box[6].x = min.x;
        box[7] = max;
    }
    /***************************************
     * 二つの箱が交わっているかチェック
     * 
     * mgClipBox
     * 
     * ・戻り値
     * true　…　交わっている
     * false　…　交わっていない
     * 
     * ・引数
     * max	常設された箱の右上の頂点
     * min	常設された箱の左下の頂点
     * cmax	当たり判定用の箱の右上の頂点
     * cmin	当たり判定用の箱の左下の頂点
     * **************************************/
    public static bool mgClipBox(Vector3 max, Vector3 min, Vector3 cmax, Vector3 cmin)
    {
        // This is a separating-axis test on two axis-aligned boxes: any axis where one box ends
        // before the other begins proves there is no overlap. The comparisons are strict, so boxes
        // that only touch on a face count as intersecting. For example, max.x = 2 and cmin.x = 2
        // passes the x test.
        if (max.x < cmin.x)
        {
            return false;
        }
        if (max.y < cmin.y)
        {
            return false;
        }
        if (max.z < cmin.z)
        {
            return false;
        }
        if (min.x > cmax.x)
        {
            return false;
        }
        if (min.y > cmax.y)
        {
            return false;
        }
        if (min.z > cmax.z)
        {
            return false;
        }
        return true;
    }
    /*****************************************
     * 箱の中に入っているかチェック
     * 
     * mgClipInBox
     * 
     * ・戻り値
     * true　…　箱の中に入っている
     * false　…　箱の外にはみ出ている
     * 
     * ・引数
     * max	常設された箱の右上の頂点
     * min	常設された箱の左下の頂点
     * cmax	当たり判定用の箱の右上の頂点
     * cmin	当たり判定用の箱の左下の頂点
    ******************************************/
    public static bool mgClipInBox(Vector3 max, Vector3 min, Vector3 cmax, Vector3 cmin)
    {
        // Returns true only when the box (max, min) lies wholly within (cmax, cmin) on every axis.
        // Shared faces are allowed, so identical boxes return true.
        if (min.x < cmin.x)
        {
            return false;
        }
        if (min.y < cmin.y)
        {
            return false;
        }
        if (min.z < cmin.z)
        {
            return false;
        }

        if (max.x > cmax.x)
        {
            return false;
        }
        if (max.y > cmax.y)
        {
            return false;
        }
        if (max.z > cmax.z)
        {
            return false;
        }
        return true;
    }
    /*****************************************
     *　箱の中に頂点が入っているかチェック
     * 
     * mgClipBoxVertex
     * 
     * ・戻り値
     * true　…　箱の中に頂点がある
     * false　…　箱の中に頂点がない
     * 
     * ・引数
     * vertex	頂点座標
     * cmax		箱の右上の頂点
     * cmin		箱の左下の頂点
    ******************************************/
    public static bool mgClipBoxVertex(Vector3 vertex, Vector3 cmax, Vector3 cmin)
    {
        // Bounds are inclusive on all six faces, so a vertex lying exactly on a face or corner of
        // the box counts as inside.
        if (vertex.x < cmin.x)
        {
            return false;
        }
        if (vertex.y < cmin.y)
        {
            return false;
        }
        if (vertex.z < cmin.z)
        {
            return false;
        }
        if (vertex.x > cmax.x)
        {
            return false;
        }
        if (vertex.y > cmax.y)
        {
            return false;
        }
        if (vertex.z > cmax.z)
        {
            return false;
        }
        return true;
    }

    //ベクトルに値を設定する（Vector3 には w を入れない）
    public static void mgSET_VECTOR4(out Vector3 v, float x, float y, float z, float w)
    {
        // Vector3 has no w slot, so this overload accepts w only to match the Vector4 signature
        // and discards it.
        v = new Vector3(x, y, z);
    }
    public static void mgSET_VECTOR4(out Vector4 v, float x, float y, float z, float w)
    {
        v = new Vector4(x, y, z, w);
    }

    //ベクトルを足す
    public static void mgAddVector(ref Vector3 v0, Vector3 v1)
    {
        v0 = v0 + v1;
    }
    public static void mgAddVector(ref Vector4 v0, Vector4 v1)
    {
        v0 += v1;
    }
    //ベクトルを引く
    public static void mgSubVector(ref Vector3 v0, Vector3 v1)
    {
        v0 = v0 - v1;

    }
    public static void mgSubVector(ref Vector4 v0, Vector4 v1)
    {
        v0 = v0 - v1;
    }

    //ベクトルを引く
    public static void mgVu0SubVector(out Vector3 v0, Vector3 v1, Vector3 v2)
    {
        v0 = v1 - v2;
    }
    public static void mgVu0SubVector(out Vector4 v0, Vector4 v1, Vector4 v2)
    {
        v0 = v1 - v2;
    }

    //足す
    public static void mgVu0AddVector(out Vector3 v0, Vector3 v1, Vector3 v2)
    {
        v0 = v1 + v2;
    }
    public static void mgVu0AddVector(out Vector4 v0, Vector4 v1, Vector4 v2)
    {
        v0 = v1 + v2;
    }

    // ベクトルをスカラ倍する
    public static void mgVu0ScaleVector(out Vector3 v0, Vector3 v1, float t)
    {
        v0 = v1 * t;
    }
    public static void mgVu0ScaleVector(out Vector4 v0, Vector4 v1, float t)
    {
        v0 = v1 * t;
    }

    // 正規化
    public static void mgVu0Normalize(out Vector3 v0, Vector3 v1)
    {
        v0 = Vector3.Normalize(v1);
    }
    public static void mgVu0Normalize(out Vector4 v0, Vector4 v1)
    {
        v0 = Vector3.Normalize(v1);
    }


    //内積
    public static float mgVu0InnerProduct(Vector3 v0, Vector3 v1)
    {
        return Vector3.Dot(v0, v1);
    }

    //足し算
    public static void mgAddVector(out Vector3 v0, Vector3 v1, Vector3 v2)
    {
        // The out forms with three arguments forward to the mgVu0 helpers. The ref forms with two
        // arguments, above, change v0 in place instead.
        mg_calc.mgVu0AddVector(out v0, v1, v2);
    }

    public static void mgAddVector(out Vector4 v0, Vector4 v1, Vector4 v2)
    {
        mg_calc.mgVu0AddVector(out v0, v1, v2);
    }

    //引き算
    public static void mgSubVector(out Vector3 v0, Vector3 v1, Vector3 v2)
    {
        mg_calc.mgVu0SubVector(out v0, v1, v2);
    }

    public static void mgSubVector(out Vector4 v0, Vector4 v1, Vector4 v2)
    {
        mg_calc.mgVu0SubVector(out v0, v1, v2);
    }

    //二つのベクトルの足し算
    public static void mgAddScaleVector(ref Vector3 v0, Vector3 v1, float s)
    {
        // Adds a scaled vector in place. For example, v0 = (1,0,0), v1 = (0,2,0) and s = 0.5 give
        // (1,1,0).
        v0 = v0 + v1 * s;
    }
    public static void mgAddScaleVector(ref Vector4 v0, Vector4 v1, float s)
    {
        v0 = v0 + v1 * s;
    }

    //二つのベクトルをxyzともに掛けて出力
    public static void mgMulVector(out Vector3 v0, Vector3 v1, Vector3 v2)
    {
        // Multiplies component by component, with no dot or cross product. Every component is
        // assigned, which an out struct needs before the method can return.
        v0.x = v1.x * v2.x;
        v0.y = v1.y * v2.y;
        v0.z = v1.z * v2.z;
    }
    public static void mgMulVector(out Vector4 v0, Vector4 v1, Vector4 v2)
    {
        v0.x = v1.x * v2.x;
        v0.y = v1.y * v2.y;
        v0.z = v1.z * v2.z;
        v0.w = v1.w * v2.w;
    }

    //2つのベクトルのxyz各成分の比較し、大きい方のみの値を入れる
    public static void mgVectorMax(out Vector3 max, Vector3 a, Vector3 b)
    {
        // Each axis is chosen on its own, so the result can match none of the inputs; for example
        // (1,5,0) and (3,2,0) give (3,5,0).
        max.x = mg_calc.mg_max2(a.x, b.x);
        max.y = mg_calc.mg_max2(a.y, b.y);
        max.z = mg_calc.mg_max2(a.z, b.z);
    }
    public static void mgVectorMax(out Vector4 max, Vector4 a, Vector4 b)
    {
        max.x = mg_calc.mg_max2(a.x, b.x);
        max.y = mg_calc.mg_max2(a.y, b.y);
        max.z = mg_calc.mg_max2(a.z, b.z);
        max.w = mg_calc.mg_max2(a.w, b.w);
    }

    public static void mgVectorMax(out Vector3 max, Vector3 a, Vector3 b, Vector3 c)
    {
        max.x = mg_calc.mg_max3(a.x, b.x, c.x);
        max.y = mg_calc.mg_max3(a.y, b.y, c.y);
        max.z = mg_calc.mg_max3(a.z, b.z, c.z);
    }
    public static void mgVectorMax(out Vector4 max, Vector4 a, Vector4 b, Vector4 c)
    {
        max.x = mg_calc.mg_max3(a.x, b.x, c.x);
        max.y = mg_calc.mg_max3(a.y, b.y, c.y);
        max.z = mg_calc.mg_max3(a.z, b.z, c.z);
        max.w = mg_calc.mg_max3(a.w, b.w, c.w);
    }

    public static void mgVectorMax(out Vector3 max, Vector3 a, Vector3 b, Vector3 c, Vector3 d)
    {
        max.x = mg_calc.mg_max4(a.x, b.x, c.x, d.x);
        max.y = mg_calc.mg_max4(a.y, b.y, c.y, d.y);
        max.z = mg_calc.mg_max4(a.z, b.z, c.z, d.z);
    }
    public static void mgVectorMax(out Vector4 max, Vector4 a, Vector4 b, Vector4 c, Vector4 d)
    {
        max.x = mg_calc.mg_max4(a.x, b.x, c.x, d.x);
        max.y = mg_calc.mg_max4(a.y, b.y, c.y, d.y);
        max.z = mg_calc.mg_max4(a.z, b.z, c.z, d.z);
        max.w = mg_calc.mg_max4(a.w, b.w, c.w, d.w);
    }

    //2つのベクトルのxyz各成分の比較し、小さい方のみの値を入れる
    public static void mgVectorMin(out Vector3 min, Vector3 a, Vector3 b)
    {
        min.x = mg_calc.mg_min2(a.x, b.x);
        min.y = mg_calc.mg_min2(a.y, b.y);
        min.z = mg_calc.mg_min2(a.z, b.z);
    }
    public static void mgVectorMin(out Vector4 min, Vector4 a, Vector4 b)
    {
        min.x = mg_calc.mg_min2(a.x, b.x);
        min.y = mg_calc.mg_min2(a.y, b.y);
        min.z = mg_calc.mg_min2(a.z, b.z);
        min.w = mg_calc.mg_min2(a.w, b.w);
    }

    public static void mgVectorMin(out Vector3 min, Vector3 a, Vector3 b, Vector3 c)
    {
        min.x = mg_calc.mg_min3(a.x, b.x, c.x);
        min.y = mg_calc.mg_min3(a.y, b.y, c.y);
        min.z = mg_calc.mg_min3(a.z, b.z, c.z);
    }
    public static void mgVectorMin(out Vector4 min, Vector4 a, Vector4 b, Vector4 c)
    {
        min.x = mg_calc.mg_min3(a.x, b.x, c.x);
        min.y = mg_calc.mg_min3(a.y, b.y, c.y);
        min.z = mg_calc.mg_min3(a.z, b.z, c.z);
        min.w = mg_calc.mg_min3(a.w, b.w, c.w);
    }

    public static void mgVectorMin(out Vector3 min, Vector3 a, Vector3 b, Vector3 c, Vector3 d)
    {
        min.x = mg_calc.mg_min4(a.x, b.x, c.x, d.x);
        min.y = mg_calc.mg_min4(a.y, b.y, c.y, d.y);
        min.z = mg_calc.mg_min4(a.z, b.z, c.z, d.z);
    }
    public static void mgVectorMin(out Vector4 min, Vector4 a, Vector4 b, Vector4 c, Vector4 d)
    {
        min.x = mg_calc.mg_min4(a.x, b.x, c.x, d.x);
        min.y = mg_calc.mg_min4(a.y, b.y, c.y, d.y);
        min.z = mg_calc.mg_min4(a.z, b.z, c.z, d.z);
        min.w = mg_calc.mg_min4(a.w, b.w, c.w, d.w);
    }
    //2つのベクトルから一番大きい物と小さいものを得る
    public static void mgVectorMaxMin(out Vector3 max, out Vector3 min, Vector3 a, Vector3 b)
    {
        // Max and min come from the same inputs. Together they form the axis-aligned bounding box
        // of the given points.
        mg_calc.mgVectorMax(out max, a, b);
        mg_calc.mgVectorMin(out min, a, b);
    }
    public static void mgVectorMaxMin(out Vector4 max, out Vector4 min, Vector4 a, Vector4 b)
    {
        mg_calc.mgVectorMax(out max, a, b);
        mg_calc.mgVectorMin(out min, a, b);
    }
    //3つのベクトルから一番大きい物と小さいものを得る
    public static void mgVectorMaxMin(out Vector3 max, out Vector3 min, Vector3 a, Vector3 b, Vector3 c)
    {
        mg_calc.mgVectorMax(out max, a, b, c);
        mg_calc.mgVectorMin(out min, a, b, c);
    }
    public static void mgVectorMaxMin(out Vector4 max, out Vector4 min, Vector4 a, Vector4 b, Vector4 c)
    {
        mg_calc.mgVectorMax(out max, a, b, c);
        mg_calc.mgVectorMin(out min, a, b, c);
    }
    //4つのベクトルから一番大きい物と小さいものを得る
    public static void mgVectorMaxMin(out Vector3 max, out Vector3 min, Vector3 a, Vector3 b, Vector3 c, Vector3 d)
    {
        mg_calc.mgVectorMax(out max, a, b, c, d);
        mg_calc.mgVectorMin(out min, a, b, c, d);
    }
    public static void mgVectorMaxMin(out Vector4 max, out Vector4 min, Vector4 a, Vector4 b, Vector4 c, Vector4 d)
    {
        mg_calc.mgVectorMax(out max, a, b, c, d);
        mg_calc.mgVectorMin(out min, a, b, c, d);
    }
    //N個のベクトルから一番大きい物と小さいものを得る
    public static void mgVectorMinMaxN(out Vector3 max, out Vector3 min, Vector3[] v, int n)
    {
        // When the array is null or n is 0, both outputs become the zero vector instead of reading
        // any element.
        if (v == null || n == 0)
        {
            max = Vector3.zero;
            min = Vector3.zero;
            return;
        }
        // Both bounds start from v[0] and the loop folds in elements 1 to n-1, so only the first n
        // entries are read. The array must therefore hold at least n items.
        max = v[0];
        min = v[0];
        for (int i = 1; i < n; i++)
        {
            mg_calc.mgVectorMax(out max, max, v[i]);
            mg_calc.mgVectorMin(out min, min, v[i]);
        }
    }
    public static void mgVectorMinMaxN(out Vector4 max, out Vector4 min, Vector4[] v, int n)
    {
        if (v == null || n == 0)
        {
            max = Vector4.zero;
            min = Vector4.zero;
            return;
        }
        max = v[0];
        min = v[0];
        for (int i = 1; i < n; i++)
        {
            mg_calc.mgVectorMax(out max, max, v[i]);
            mg_calc.mgVectorMin(out min, min, v[i]);
        }
    }

    //（戻り値無し）
    //box0, box1における最小と最大の座標から箱の最小と最大の座標を求める
    public static void mgBoxMaxMin(ref mgVu0FBOX box0, mgVu0FBOX box1)
    {
        // Produces the union of the two boxes and writes it back into box0. The inputs are copied
        // into the call before any output is written, so overwriting box0.max first does not
        // disturb the min computation.
        mg_calc.mgVectorMaxMin(out box0.max, out box0.min, box0.max, box0.min, box1.max, box1.min);
    }

    /*******************************************
     * 法線ベクトルを求める
     * 
     * mgPlaneNormal
     * normal　・・・　求められた法線ベクトル
     * v0　・・・　三角形の１つ目の組み合わせとなる点
     * v1　・・・　三角形の２つ目の組み合わせとなる点
     * v2　・・・　三角形の３つ目の組み合わせとなる点
     * ****************************************/
    public static void mgPlaneNormal(out Vector3 normal, Vector3 v0, Vector3 v1, Vector3 v2)
    {
        // The cross product is not normalized. Its length is twice the triangle's area, and
        // swapping v1 and v2 reverses its direction.
        normal = Vector3.Cross(v1 - v0, v2 - v0);
    }

    /***************************************
     * ページ12 - 図5
     * 点から線分に垂線を下ろしたときの垂線の長さ
     * 
     * mgDistLinePoint
     * 
     * p　・・・　垂線の長さを求める点
     * l1　・・・　線分の始点
     * l2　・・・　線分の終点
     * h　・・・　線分から点に垂線を下ろしたとき、その垂線と交わった線分上の点の座標・・・求められる結果の点
    ********************************************/
    public static float mgDistLinePoint(Vector3 p, Vector3 l1, Vector3 l2, out Vector3 h)
    {
        // r is the length of p - l1 projected onto the segment direction, and rn is that length as
        // a fraction of the segment, which is then clamped to the ends. For example, l1 = (0,0,0),
        // l2 = (4,0,0) and p = (2,3,0) give r = 2, rn = 0.5, h = (2,0,0) and a return of 3.
        Vector3 v = l2 - l1;
        float r = Vector3.Dot(v.normalized, (p - l1));
        float rn = r / v.magnitude;
        if (rn < 0.0f)
        {
            h = l1;//hは点l1になる
        }
        else if (rn > 1.0f)
        {
            h = l2;//hはl２となる
        }
        else
        {
            h = l1 + (v * rn);//線分l1l2上にあるh
        }
        return Vector3.Distance(h, p);
    }

    /*****************************************
     * ページ12 - 図6
     * 反射ベクトルの計算、反射ベクトルの始点から終点までの長さを求める
     * 
     * mgReflectionPlane
     * vn　・・・　法線ベクトル　注意：長さは1に正規化されている必要あり
     * p0　・・・　平面上の点の座標
     * pos　・・・　移動前の座標
     * reflect　・・・　求められた反射ベクトル
    *****************************************/
    public static float mgReflectionPlane(Vector3 vn, Vector3 p0, Vector3 pos, out Vector3 reflect)
    {
        // Vector3.Reflect computes d - 2(n·d)n with d = p0 - pos. With a unit vn, vn·reflect =
        // -(vn·d), so the return value is 2·vn·(pos - p0), twice the signed distance of pos from
        // the plane.
        reflect = Vector3.Reflect((p0 - pos), vn);
        return Vector3.Dot(vn, reflect) * 2;//返される値は反射ベクトルの始点から終点までの距離
    }

    /**********************************
     * 三角形a,b,c内に点pがあるかどうかを検査する（内外判定、条件　p0,p1,p2,p3:三次元情報             法線ベクトルのy成分：　＋　になる）
     * 
     * mgCheckPointPoly3_XYZ
    *******************************/
    public static int mgCheckPointPoly3_XYZ(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, Vector3 n)
    {
        // p0 is the point tested and p1, p2, p3 are the triangle's corners. Each cross product is
        // the normal of the small triangle that p0 forms with one edge. A negative dot with n
        // means p0 lies outside that edge, so the method returns 0. A zero dot passes, so points
        // on an edge return 1.
        Vector3 n2;

        /*ここから外積処理，二つのベクトルnとn2がどこか同じ方向を向いていたら、ある線に対し外にいることになる*/
        //１ｓｔ方向へのベクトル
        n2 = Vector3.Cross(p1 - p0, p2 - p0);
        if (Vector3.Dot(n, n2) < 0)
        {
            return 0;
        }
        //２ｎｄ方向へのベクトル
        n2 = Vector3.Cross(p2 - p0, p3 - p0);
        if (Vector3.Dot(n, n2) < 0)
        {
            return 0;
        }
        /*ここまで*/

        /*ここから無処理を防ぐためにもう一度検査*/
        n2 = Vector3.Cross(p3 - p0, p1 - p0);
        if (Vector3.Dot(n, n2) < 0)
        {
            return 0;
        }
        /*ここまで*/

        return 1;
    }

    /**********************************
     * 三角形a,b,c内に点pがあるかどうかを検査する（内外判定　p0,p1,p2,p3:三次元情報             法線ベクトルのy成分：　＋　になる）
     * 
     * mgCheckPointPoly3_XZ
    *******************************/
    public static int mgCheckPointPoly3_XZ(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        // y is flattened on the local copies only. n is taken from the first sub-triangle, so the
        // first check always passes, and the method then returns 1 exactly when the other two
        // sub-triangles turn the same way. That makes the result independent of the triangle's
        // winding.
        p0.y = p1.y = p2.y = p3.y = 0;
        return mgCheckPointPoly3_XYZ(p0, p1, p2, p3, Vector3.Cross(p1 - p0, p2 - p0));
    }

    //球と線分の交点を求める処理
    public static int mgIntersectionSphereLine(Vector4 sphere, Vector3 p0, Vector3 p1, Vector3[] is_, int startIndex = 0)
    {
        // xyz of sphere is the center and w is the radius. The segment is written as p0 + cn·t,
        // and solving |d + cn·t|² = r² gives t = -b ± √(b² - a).
        Vector3 c = sphere;
        float r = sphere.w;
        Vector3 cn = Vector3.Normalize(p1 - p0);
        Vector3 d = p0 - c;
        float b = Vector3.Dot(d, cn);                              //三平方の定理より、bは半分の割合となる
        float a = Vector3.Dot(d, d) - (r * r);

        // レイが球を通過していない
        if ((a > 0.0f) && (b > 0.0f))
        {
            // a > 0 means p0 starts outside the sphere, and b > 0 means the direction points away
            // from the center. Together they rule out any hit.
            return 0;
        }

        // レイが球との交差判定
        float s = (b * b) - a;
        // A negative discriminant means the line misses the sphere entirely.
        if (s < 0.0f)
        {
            return 0;
        }

        // 始点から球面までの距離
        float sr = Mathf.Sqrt(s);
        float d_ = Vector3.Distance(p0, p1);
        int k = 0;

        //接触
        float lmd1 = -b - sr;
        // lmd1 is the entry distance. It is kept only when it lies within the segment and is not
        // negative, so a start inside the sphere yields no entry point.
        if (d_ >= lmd1)
        {
            if (lmd1 >= 0.0f)
            {
                is_[startIndex] = p0 + (cn * lmd1);
                k++;
            }
        }

        //貫通
        float lmd2 = -b + sr;
        // After the early exits lmd2 is never negative, so only the segment length is checked. For
        // example, center (0,0,0), r = 1, p0 = (-3,0,0) and p1 = (3,0,0) give the points (-1,0,0)
        // and (1,0,0) and return 2. The array needs room at startIndex and startIndex + 1.
        if (d_ >= lmd2)
        {
            is_[startIndex + k] = p0 + (cn * lmd2);
            k++;
        }
        return (k);
    }

    //距離
    public static float mgDistVector(Vector3 src)
    {
        return src.magnitude;
    }
    //距離の２乗
    public static float mgDistVector2(Vector3 src)
    {
        return src.sqrMagnitude;
    }

    //XZ平面における、距離
    public static float mgDistVectorXZ(Vector3 src)
    {
        // src is a copy, so zeroing y leaves the caller's vector unchanged.
        src.y = 0;
        return src.magnitude;
    }
    //XZ平面における、距離の２乗
    public static float mgDistVectorXZ2(Vector3 src)
    {
        src.y = 0;
        return src.sqrMagnitude;
    }

    //二つのベクトルの距離
    public static float mgDistVector(Vector3 p0, Vector3 p1)
    {
        return Vector3.Distance(p0, p1);
    }
    //２つのベクトルの距離の２乗
    public static float mgDistVector2(Vector3 p0, Vector3 p1)
    {
        return Vector3.SqrMagnitude(p0 - p1);
    }

    //2つのベクトルの距離をXZ平面上で計算
    public static float mgDistVectorXZ(Vector3 p0, Vector3 p1)
    {
        p0.y = 0;
        p1.y = 0;
        return Vector3.Distance(p0, p1);
    }
    //2つのベクトルの距離の２乗をXZ平面上で計算
    public static float mgDistVectorXZ2(Vector3 p0, Vector3 p1)
    {
        p0.y = 0;
        p1.y = 0;
        return Vector3.SqrMagnitude(p0 - p1);
    }

    /*内積*/
    public static float mgDotProduct(Vector3 p0, Vector3 p1)
    {
        return Vector3.Dot(p0, p1);
    }

    //ベクトルの拡大
    public static void mgNormalizeVector(out Vector3 p0, Vector3 p1, float dist)
    {
        // The result points the same way as p1 and has length dist. For example, p1 = (3,4,0) with
        // dist = 10 gives (6,8,0).
        p0 = (p1.normalized * dist);
    }

    //ゼロベクトル
    public static void mgZeroVector(out Vector3 v)
    {
        v = Vector3.zero;
    }
    public static void mgZeroVector(out Vector4 v)
    {
        v = Vector4.zero;
    }

    //位置、０相当
    public static void mgZeroVectorW(out Vector3 v)
    {
        v = Vector3.zero;
    }
    public static void mgZeroVectorW(out Vector4 v)
    {
        v = Vector4.zero;
        // A w of 1 marks the Vector4 as a position.
        v.w = 1;
    }

    //単位ベクトル
    public static void mgUnitVector(out Vector3 v)
    {
        v = Vector3.one;
    }
    public static void mgUnitVector(out Vector4 v)
    {
        v = Vector4.one;
        // A w of 0 marks the Vector4 as a direction, while xyz stay at 1.
        v.w = 0;
    }
    //向き、単位行列
    public static void mgUnitVectorW(out Vector3 v)
    {
        v = Vector3.one;
    }
    public static void mgUnitVectorW(out Vector4 v)
    {
        v = Vector4.one;
    }

    //単位行列
    public static void mgUnitMatrix(out Matrix4x4 m)
    {
        m = Matrix4x4.identity;
    }

    //０行列
    public static void mgZeroMatrix(out Matrix4x4 m)
    {
        m = Matrix4x4.zero;
    }

    //行列の乗算
    public static void mgMulMatrix(out Matrix4x4 m0, Matrix4x4 m1, Matrix4x4 m2)
    {
        m0 = m1 * m2;
    }
    public static void mgMulMatrix(out Matrix4x4 m0, Matrix4x4 m1, Matrix4x4 m2, Matrix4x4 m3, Matrix4x4 m4)
    {
        // Read as a product applied to a column vector, m4 acts first and m1 acts last.
        m0 = m1 * m2 * m3 * m4;
    }

    //逆行列
    public static void mgInverseMatrix(out Matrix4x4 m0, Matrix4x4 m1)
    {
        m0 = Matrix4x4.Inverse(m1);
    }

    //各軸の回転行列を求める
    public static void mgRotMatrixX(out Matrix4x4 m, float rx)
    {
        // Input angles are in radians. They are converted because Quaternion.Euler expects
        // degrees.
        m = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(rx * Mathf.Rad2Deg, 0, 0), Vector3.one);
    }
    public static void mgRotMatrixY(out Matrix4x4 m, float ry)
    {
        m = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, ry * Mathf.Rad2Deg, 0), Vector3.one);
    }
    public static void mgRotMatrixZ(out Matrix4x4 m, float rz)
    {
        m = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 0, rz * Mathf.Rad2Deg), Vector3.one);
    }

    public static void mgRotMatrixXYZ(out Matrix4x4 m, Vector3 rot)
    {
        rot *= Mathf.Rad2Deg;
        // The quaternion product applies the x rotation first, then y, then z. The rot vector is
        // scaled to degrees beforehand because AngleAxis takes degrees.
        m = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(rot.z, Vector3.forward) * Quaternion.AngleAxis(rot.y, Vector3.up) * Quaternion.AngleAxis(rot.x, Vector3.right), Vector3.one);
    }
    public static void mgApplyMatrixN_W0(ref Vector3[] v0, Matrix4x4 m, Vector3[] v1, int n)
    {
        for (int i = 0; i < n; i++)
        {
            // MultiplyVector ignores the translation column, which fits directions. Each element
            // is read before it is written, so v0 and v1 may be the same array.
            v0[i] = m.MultiplyVector(v1[i]);
        }
    }

    public static void mgApplyMatrixN_W1(ref Vector3[] v0, Matrix4x4 m, Vector3[] v1, int n)
    {
        for (int i = 0; i < n; i++)
        {
            // MultiplyPoint3x4 includes translation but performs no perspective divide.
            v0[i] = m.MultiplyPoint3x4(v1[i]);
        }
    }

    public static void mgApplyMatrixN(ref Vector4[] v0, Matrix4x4 m, Vector4[] v1, int n)
    {
        for (int i = 0; i < n; i++)
        {
            v0[i] = m * v1[i];
        }
    }

    public static void mgApplyMatrix(out Vector3 max0, out Vector3 min0, Matrix4x4 m, Vector3 max1, Vector3 min1)
    {
        Vector3[] box;
        // All eight corners are transformed and then re-bounded, so a rotated box grows to the
        // axis-aligned box that encloses it. For example, the cube from (-1,-1,-1) to (1,1,1)
        // rotated 45° about y reaches about ±1.414 on x and z.
        mgCreateBox8(out box, max1, min1);
        mgApplyMatrixN_W1(ref box, m, box, 8);
        mgVectorMinMaxN(out max0, out min0, box, 8);
    }
    public static void mgApplyMatrix(out mgVu0FBOX box0, Matrix4x4 m, mgVu0FBOX box1)
    {
        mg_calc.mgApplyMatrix(out box0.max, out box0.min, m, box1.max, box1.min);
    }

    //座標変換
    public static void mgApplyMatrixW1(out Vector3 v0, Matrix4x4 mat, Vector3 v1)
    {
        v0 = mat.MultiplyPoint3x4(v1);
    }

    public static void mgApplyMatrixW1(out Vector4 v0, Matrix4x4 mat, Vector4 v1)
    {
        // The Vector4 becomes a Vector3 for MultiplyPoint3x4, so the input w plays no part, and
        // the result is marked as a point with w = 1.
        v0 = mat.MultiplyPoint3x4(v1);
        v0.w = 1;
    }

    //方向変換
    public static void mgApplyMatrixW0(out Vector3 v0, Matrix4x4 mat, Vector3 v1)
    {
        v0 = mat.MultiplyVector(v1);
    }
    public static void mgApplyMatrixW0(out Vector4 v0, Matrix4x4 mat, Vector4 v1)
    {
        v0 = mat.MultiplyVector(v1);
        v0.w = 0;
    }

    //ベクトルに変換行列を当てる
    public static void mgApplyMatrix(out Vector4 v0, Matrix4x4 m0, Vector4 v1)
    {
        // Full 4x4 multiply, so the input w scales the translation column and a w is also
        // produced.
        v0 = m0 * v1;
    }

    // 角度の補完
    // 引数 type ： 0はparam値をそのまま使用、1はparam値を角度による長さとみなす
    public static float mgAngleInterpolate(float a1, float a2, float param, int type = 0)
    {
        // type１の場合、paramの角度を長さに変換する
        if (type != 0)
        {
            // When type is non-zero, param is read as a divisor of the gap between the angles. For
            // example, a1 = 0, a2 = 1 and param = 4 give a step of 0.25 rad.
            param = Mathf.Abs(a2 - a1) / param;
        }
        // 角度範囲に注意、unityEngineの回転処理による
        float va1 = a1 * Mathf.Rad2Deg + 180.0f;
        float va2 = a2 * Mathf.Rad2Deg + 180.0f;
        // MoveTowardsAngle advances along the shorter way around by at most param, converted to
        // degrees. For example, a1 = 0, a2 = π/2 and param = 0.1 give 185.73° from a start of
        // 180°.
        float val = Mathf.MoveTowardsAngle(va1, va2, param * Mathf.Rad2Deg);
        // The result is wrapped into [0, 360) and then shifted back by 180. The returned angle
        // therefore lies in [-π, π), so the example above returns 0.1 rad.
        while (val < 0.0f)
        {
            val += 360.0f;
        }
        while (val >= 360.0f)
        {
            val -= 360.0f;
        }
        val -= 180.0f;
        return (val * Mathf.Deg2Rad);
    }
    //ベクトルの補間
    public static void mgVectorInterpolate(out Vector3 v0, Vector3 v1, Vector3 v2, float param, int type = 0)
    {
        float len = mg_calc.mgDistVector(v1, v2);

        // 距離がparam以下なら目的値
        if (len <= param)
        {
            // When the target is within one step, the method snaps to v2. This also covers v1 ==
            // v2 with a non-negative param, where len is 0 and the division below would otherwise
            // divide by zero.
            v0 = v2;
            return;
        }

        // param is a distance step, turned into a lerp fraction. For example, v1 = (0,0,0), v2 =
        // (10,0,0) and param = 2 give t = 0.2 and the point (2,0,0).
        float t = param / len;
        v0 = Vector3.Lerp(v1, v2, t);
    }

    // 角度比較 (無視用の比較誤差付　)
    public static int mgAngleCmp(float a1, float a2, float epsilon = 0.0f)
    {
        // The sign comes from the raw values, before wrapping. For example, a1 = 3.1 and a2 = -3.1
        // yield 1 unless the epsilon test below sets 0.
        int ret = (a1 > a2) ? 1 : -1;

        // 角度の制限
        a1 = mgAngleLimit(a1);
        a2 = mgAngleLimit(a2);

        // 角度の差分
        float rs = Mathf.Abs(a1 - a2);
        // Folding the difference past π gives the shorter arc. In the example above, 6.2 becomes
        // 6.2832 - 6.2 ≈ 0.083, so an epsilon of 0.1 makes the method return 0.
        if (rs > PI)
        {
            rs = PI2 - rs;
        }
        if (rs <= epsilon)
        {
            ret = 0;
        }

        return (ret);
    }
    //角度の制限
    public static float mgAngleLimit(float a)
    {
        // C#'s % keeps the sign of the dividend, so a lands in (-2π, 2π), and one shift of 2π
        // brings it into [-π, π]. For example, 7 becomes 0.717, and 4 becomes -2.283.
        a %= PI2;
        if (a < -PI)
        {
            a += PI2;
        }
        else if (a > PI)
        {
            a -= PI2;
        }
        return (a);
    }

    //乱数
    public static float mgRnd()
    {
        return Random.value;
    }
    //ガウシアンノイズ
    public static float mgNRnd()
    {
        // Box–Muller transform: two uniform samples give one normally distributed value with mean
        // 0 and standard deviation 1.
        return (Mathf.Sqrt(-2.0f * Mathf.Log(Random.value)) * Mathf.Sin(PI2 * Random.value));
    }

    /*変換行列を使って拡大縮小回転させることで新しい座標を作成   ｓ　…　スケール　ｒ　…　回転　ｔ　…　移動*/
    public static void mgvu0CreateMatrixSRT(out Matrix4x4 m, Vector3 s, Vector3 r, Vector3 t)
    {
        Matrix4x4 m1, m2;
        // Because rotation multiplies scale, scale is applied first and rotation second.
        mgRotMatrixXYZ(out m1, r);
        m2 = Matrix4x4.Scale(s);
        m = m1 * m2;
        // Neither factor has a translation, so writing t directly into the last column gives the
        // same matrix as translate × rotate × scale.
        m.m03 = t.x;
        m.m13 = t.y;
        m.m23 = t.z;
    }

    //テスト関数
    public static void test()
    {

    }
}
