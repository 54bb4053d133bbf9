/*
 * Clips a triangle by the side of each corner relative to `_pos` and `_nrm`, writing into a
 * caller-supplied array the corners that score zero or more and a point for each edge whose two
 * corner scores have opposite signs. `CutTriangle` forwards to `CutTriangleP`. `CutTriangleP`
 * scores every corner once with `sollarex_vct.InnerProduct`, then walks the three edges in order
 * and hands each edge and its pair of scores to `__CutLineP`. `__CutLineP` writes at the running
 * index it is given and returns how many points it added, so that index threads through the three
 * calls and the array fills in the order of the triangle's boundary.
 */
using UnityEngine;

// ☆_ﾟ)/☆カット専用

public static class sollarex_cut
{
    // 平面に沿って線をカットする_法線と平面ベクトル
    public static bool __mada__CutPlaneLine(sceVu0FVECTOR _lp, sceVu0FVECTOR _ld, sceVu0FVECTOR _pos, sceVu0FVECTOR _nrm, sceVu0FVECTOR _cp, sceVu0FVECTOR _cn)
    {
        // とりあえず戻る
        return false;
    }

    // 円に沿って線をカットする
    public static bool __mada__CutCircleLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, sceVu0FVECTOR _cnt, sceVu0FVECTOR _nrm, float _r, sceVu0FVECTOR _cp, sceVu0FVECTOR _cn)
    {
        // とりあえず戻る
        return false;
    }

    // 三角形に沿って線をカットする_線上物だと勝手に判断
    public static bool __mada____CutTriangleLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, float _f0, float _f1, float _f2)
    {
        // とりあえず戻る
        return false;
    }

    // 三角形に沿って線をカットする
    public static bool __mada__CutTriangleLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, sceVu0FVECTOR _cp, sceVu0FVECTOR _cn)
    {
        // とりあえず戻る
        return false;
    }

    // 三角形に沿って線をカットする_線上物だと勝手に判断
    public static bool __mada____CutTriangleLineY(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, sceVu0FVECTOR _min, sceVu0FVECTOR _mid, sceVu0FVECTOR _max, float _h)
    {
        // とりあえず戻る
        return false;
    }

    // 三角形に沿って線をカットする
    public static bool __mada__CutTriangleLineY(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, float _h)
    {
        // とりあえず戻る
        return false;
    }

    // 平面上にある凸ポリゴンを線でカットする_直線とポリゴン
    public static bool __mada__CutPolygonLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, sceVu0FVECTOR[] _vtx_list, int _vtx_num, sceVu0FVECTOR _cp, sceVu0FVECTOR _cn)
    {
        // とりあえず戻る
        return false;
    }


    // 球体に沿って円をカットする
    public static float __mada__CutSphereCircle(sceVu0FVECTOR _pos, sceVu0FVECTOR _cnt, float _r, sceVu0FVECTOR _cp, sceVu0FVECTOR _cn)
    {
        // とりあえず戻る
        return 0f;
    }

    // 二次式に線分を入れる
    public static int __mada____CutLineP(sceVu0FVECTOR[] _cut_list, sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, float _f0, float _f1)
    {
        // とりあえず戻る
        return 0;
    }

    // 二次式に線分を入れる
    public static int __CutLineP(sceVu0FVECTOR[] _cut_list, int num, sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, float _f0, float _f1)
    {
        // `num0` keeps the starting index so the return value is the count this edge added, not
        // the new write position; the caller adds that count to its own index before the next
        // edge.
        int num0 = num;
        // Only the edge's start point is tested here; the end point is the start of the next edge
        // in a closed walk, so each corner is considered exactly once. A score of exactly 0 counts
        // as kept.
        if(_f0 >= 0f) {
            // Writes straight into slot `num` of the caller's array; this edge writes at most two
            // entries, so `_cut_list` must have room at `num` and `num+1`, and a null array is not
            // checked here.
            sollarex_vct.CopyVector(out _cut_list[num], _l0);
            ++num;
        }
        // The strict sign test adds a crossing only when the scores have opposite non-zero signs,
        // so with `_f0 = 0` and `_f1 = -1` the start point is kept above but no crossing is added,
        // and a corner lying on zero is not entered twice. A negative product also proves `_f0 !=
        // _f1`, so `PROJECT_ZERO` never divides by zero here.
        if(sollarex_mth.IS_PROJECT_ZERO(_f0, _f1)){
            // `PROJECT_ZERO` gives t = `_f0 / (_f0 - _f1)`, the fraction at which a straight-line
            // blend of the two scores reaches zero; for `_f0 = 3` and `_f1 = -1` that is 0.75.
            // `InterVector` receives it with `_l1` before `_l0`.
            sollarex_vct.InterVector(out _cut_list[num], _l1, _l0, sollarex_mth.PROJECT_ZERO(_f0, _f1));
            ++num;
        }
        // The result is 0, 1 or 2; for example, `_f0 = 2` and `_f1 = -2` keep `_l0` and add the
        // crossing, giving 2.
        return num-num0;
    }

    // 二次式に線分を入れる
    public static int __mada____CutLineN(sceVu0FVECTOR[] _cut_list, sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, float _f0, float _f1)
    {
        // とりあえず戻る
        return 0;
    }

    // 平面上にある凸ポリゴンを線でカットする_直線とポリゴン
    public static bool __mada__CutLineP(sceVu0FVECTOR _c0, sceVu0FVECTOR _c1, sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, sceVu0FVECTOR _pos, sceVu0FVECTOR _nrm)
    {
        // とりあえず戻る
        return false;
    }

    // 平面上にある凸ポリゴンを線でカットする_直線とポリゴン
    public static bool __mada__CutLineN(sceVu0FVECTOR _c0, sceVu0FVECTOR _c1, sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, sceVu0FVECTOR _pos, sceVu0FVECTOR _nrm)
    {
        // とりあえず戻る
        return false;
    }

    // 平面上にある凸ポリゴンを線でカットする_直線とポリゴン
    public static int __mada__CutLineP(sceVu0FVECTOR[] _cut_list, sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, sceVu0FVECTOR _pos, sceVu0FVECTOR _nrm)
    {
        // とりあえず戻る
        return 0;
    }

    // 平面上にある凸ポリゴンを線でカットする_直線とポリゴン
    public static int __mada__CutLineN(sceVu0FVECTOR[] _cut_list, sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, sceVu0FVECTOR _pos, sceVu0FVECTOR _nrm)
    {
        // とりあえず戻る
        return 0;
    }

    // 平面上にある凸ポリゴンを線でカットする_直線を含み、三点で三角形を作る
    public static int CutTriangleP(sceVu0FVECTOR[] _cut_list, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, sceVu0FVECTOR _pos, sceVu0FVECTOR _nrm)
    {
        // A null list returns 0 before any score is computed or any slot written, so no exception
        // reaches the caller.
        if(_cut_list == null){
            // なにもしない
            return 0;
        }
        // Each corner is scored once and the value is reused by both edges that meet there, so the
        // crossing tests on either side of a corner see identical numbers.
        float f0 = sollarex_vct.InnerProduct(_t0, _pos, _nrm);
        float f1 = sollarex_vct.InnerProduct(_t1, _pos, _nrm);
        float f2 = sollarex_vct.InnerProduct(_t2, _pos, _nrm);

        // `num` serves as both the next write index and the running total of points written.
        int num = 0;
        // The three calls walk t0→t1→t2→t0. With f0 = 1, f1 = -1 and f2 = 1, this call writes t0
        // and the t0–t1 crossing (2), the next writes only the t1–t2 crossing (1), and the last
        // writes t2 (1), giving t0, X01, X12, t2 in boundary order.
        num += __CutLineP(_cut_list, num, _t0, _t1, f0, f1);
        num += __CutLineP(_cut_list, num, _t1, _t2, f1, f2);
        num += __CutLineP(_cut_list, num, _t2, _t0, f2, f0);
        // At most 4 entries are written. All three edges cannot change sign, because that would
        // need f0·f1·f2 squared to be negative, so there are at most two crossings. Any crossing
        // needs a negative corner, leaving at most two kept corners. With no negative corner, the
        // result is the three corners and no crossings; with all corners negative, it is 0.
        return num;
    }

    // 平面上にある凸ポリゴンを線でカットする_匂配時_直線を含み、三点で三角形を作る
    public static int __mada__CutTriangleN(sceVu0FVECTOR[] _cut_list, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, sceVu0FVECTOR _pos, sceVu0FVECTOR _nrm)
    {
        // とりあえず戻る
        return 0;
    }

    //////////////////////////////////////////////////

    // 平面上にある凸ポリゴンを線でカットする_直線を含み、三点で四角形を作る
    public static int __mada__CutSquareP(sceVu0FVECTOR[] _cut_list, sceVu0FVECTOR _s0, sceVu0FVECTOR _s1, sceVu0FVECTOR _s2, sceVu0FVECTOR _s3, sceVu0FVECTOR _pos, sceVu0FVECTOR _nrm)
    {
        // とりあえず戻る
        return 0;
    }

    // 平面上にある凸ポリゴンを線でカットする_匂配時_直線を含み、三点で四角形を作る
    public static int __mada__CutSquareN(sceVu0FVECTOR[] _cut_list, sceVu0FVECTOR _s0, sceVu0FVECTOR _s1, sceVu0FVECTOR _s2, sceVu0FVECTOR _s3, sceVu0FVECTOR _pos, sceVu0FVECTOR _nrm)
    {
        // とりあえず戻る
        return 0;
    }

    //////////////////////////////////////////////////

    // 平面上にある凸ポリゴンを切る_立体的な切断には対応していない
    public static int __mada__CutPolygonP(sceVu0FVECTOR[] _cut_list, sceVu0FVECTOR[] _vtx_list, int _vtx_num, sceVu0FVECTOR _pos, sceVu0FVECTOR _nrm)
    {
        // とりあえず戻る
        return 0;
    }

    // 平面上にある凸ポリゴンを切る_立体的な切断には対応していない
    public static int __mada__CutPolygonN(sceVu0FVECTOR[] _cut_list, sceVu0FVECTOR[] _vtx_list, int _vtx_num, sceVu0FVECTOR _pos, sceVu0FVECTOR _nrm)
    {
        // とりあえず戻る
        return 0;
    }
    
    //////////////////////////////////////////////////

    // 平面上にある凸ポリゴンを切る_立体的な切断には対応していない_直交_三次元限定
    public static int __mada__CutPolygonOrthBox(sceVu0FVECTOR[] _cut_list, sceVu0FVECTOR[] _vtx_list, int _vtx_num, Matrix4x4 _cut)
    {
        // とりあえず戻る
        return 0;
    }

    // 平面上にある凸ポリゴンを切る_立体的な切断には対応していない_直交_三次元限定
    public static int __mada__CutPolygonOrthBoxP(sceVu0FVECTOR[] _cut_list, sceVu0FVECTOR[] _vtx_list, int _vtx_num, Matrix4x4 _cut)
    {
        // とりあえず戻る
        return 0;
    }

    // 平面上にある凸ポリゴンを切る_立体的な切断には対応していない_直交_三次元限定
    public static int __mada__CutPolygonOrthBoxN(sceVu0FVECTOR[] _cut_list, sceVu0FVECTOR[] _vtx_list, int _vtx_num, Matrix4x4 _cut)
    {
        // とりあえず戻る
        return 0;
    }

    //////////////////////////////////////////////////

    // 平面上にある凸ポリゴンを切る_正規化物に対応_三次元限定
    public static int __mada__CutPolygonBox(sceVu0FVECTOR[] _cut_list, sceVu0FVECTOR[] _vtx_list, int _vtx_num, Matrix4x4 _cut)
    {
        // とりあえず戻る
        return 0;
    }

    // 平面上にある凸ポリゴンを切る_正規化物に対応_三次元限定
    public static int __mada__CutPolygonBoxP(sceVu0FVECTOR[] _cut_list, sceVu0FVECTOR[] _vtx_list, int _vtx_num, Matrix4x4 _cut)
    {
        // とりあえず戻る
        return 0;
    }

    // 平面上にある凸ポリゴンを切る_正規化物に対応_三次元限定
    public static int __mada__CutPolygonBoxN(sceVu0FVECTOR[] _cut_list, sceVu0FVECTOR[] _vtx_list, int _vtx_num, Matrix4x4 _cut)
    {
        // とりあえず戻る
        return 0;
    }

    //////////////////////////////////////////////////

    // 球を箱に沿って切る
    public static float __mada__CutBox(sceVu0FVECTOR _cnt, Matrix4x4 _box, sceVu0FVECTOR _pos, sceVu0FVECTOR _nrm)
    {
        // とりあえず戻る
        return 0f;
    }

    //////////////////////////////////////////////////

    // 三角形に沿って球の位置を補正する
    public static bool __mada__CutBall(sceVu0FVECTOR _col, sceVu0FVECTOR _nrm, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, Matrix4x4 _mc)
    {
        // とりあえず戻る
        return false;
    }

    // 三角形に沿って球の位置を補正する_三角形の情報も書き換える
    public static bool __mada__CutBall(sceVu0FVECTOR _col, sceVu0FVECTOR _nrm, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, Matrix4x4 _mc, Matrix4x4 _mi)
    {
        // とりあえず戻る
        return false;
    }

    //////////////////////////////////////////////////

    // 平面に沿って球の位置を補正する
    public static bool __mada__CutBallPlane(Matrix4x4 _pln, sceVu0FVECTOR _col, sceVu0FVECTOR _nrm, Matrix4x4 _mc)
    {
        // とりあえず戻る
        return false;
    }

    // 平面に沿って球の位置を補正する_平面の情報も書き換える
    public static bool __mada__CutBallPlane(Matrix4x4 _pln, sceVu0FVECTOR _col, sceVu0FVECTOR _nrm, Matrix4x4 _mc, Matrix4x4 _mi)
    {
        // とりあえず戻る
        return false;
    }

    //////////////////////////////////////////////////

    // 点に沿って球の位置を補正する
    public static bool __mada__CutBallCenter(Matrix4x4 _cnt, sceVu0FVECTOR _col, sceVu0FVECTOR _nrm, Matrix4x4 _mc)
    {
        // とりあえず戻る
        return false;
    }

    // 点に沿って球の位置を補正する_点の情報も書き換える
    public static bool __mada__CutBallCenter(Matrix4x4 _cnt, sceVu0FVECTOR _col, sceVu0FVECTOR _nrm, Matrix4x4 _mc, Matrix4x4 _mi)
    {
        // とりあえず戻る
        return false;
    }

    //////////////////////////////////////////////////

    // 点に沿って球の位置を補正する_古いバージョン
    public static bool __mada__CutBallUnit(Matrix4x4 _cut, sceVu0FVECTOR _col, sceVu0FVECTOR _nrm, Matrix4x4 _mc)
    {
        // とりあえず戻る
        return false;
    }

    // 点に沿って球の位置を補正する_古いバージョン
    public static bool __mada__CutBallUnit(Matrix4x4 _cut, sceVu0FVECTOR _col, sceVu0FVECTOR _nrm, Matrix4x4 _mc, Matrix4x4 _mi)
    {
        // とりあえず戻る
        return false;
    }

    //////////////////////////////////////////////////

    // 線と線の間_ビーep
    public static bool __mada__BetweenLine(sceVu0FVECTOR _c0, sceVu0FVECTOR _c1, sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, sceVu0FVECTOR _cb, sceVu0FVECTOR _ct)
    {
        // とりあえず戻る
        return false;
    }

    // 線と線の間_ビーep
    public static int __mada__BetweenLine(sceVu0FVECTOR[] _btw_list, sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, sceVu0FVECTOR _cb, sceVu0FVECTOR _ct)
    {
        // とりあえず戻る
        return 0;
    }

    // 線と線の間_直接的_ビーep
    public static int __mada____BetweenLine(sceVu0FVECTOR[] _btw_list, sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, sceVu0FVECTOR _cb, sceVu0FVECTOR _ct)
    {
        // とりあえず戻る
        return 0;
    }

    // 線と線の間_ビーep
    public static int __mada__BetweenTriangle(sceVu0FVECTOR[] _btw_list, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, sceVu0FVECTOR _cb, sceVu0FVECTOR _ct)
    {
        // とりあえず戻る
        return 0;
    }

    /// <summary>
    /// Forwards its arguments unchanged to `CutTriangleP`, so both names give the same points and
    /// need the same four free slots in `_cut_list`.
    /// </summary>
    public static int CutTriangle(sceVu0FVECTOR[] _cut_list, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, sceVu0FVECTOR _pos, sceVu0FVECTOR _nrm)
    {
        return CutTriangleP(_cut_list, _t0, _t1, _t2, _pos, _nrm);
    }
}
