/*
 * Answers collision questions for moving characters against Unity colliders. Positions arrive in
 * the game's own coordinate space, are converted with Conversion.DQ8ToUnityPos, and lengths are
 * scaled by 0.05 before each cast. Queries pick colliders through UnityGetLayerMask, then drop
 * hits whose pass flags overlap the caller's pass mask and, where asked, tarap hits rejected by
 * IsTarapSkipCollision. UnityMoveCheck ties most helpers together: it sweeps the body forward,
 * halving horizontal velocity when blocked, finds a floor below, then pushes the result out of
 * walls through UnityCheckWidth. CheckHitsPipe and CheckHitsPipeY instead scan a caller's CCPoly
 * array and fill caller-owned output arrays.
 */
using System.Collections.Generic;
using UnityEngine;

public static class move
{
    /// <summary>
    /// UnityMoveCheck falls back to these values when the matching MoveCheckInfo field is zero or
    /// negative. CHECK_WIDTH becomes the sweep radius, HALF_TALL the height of the swept point
    /// above the feet, and GROUND_GAP the extra drop allowed when snapping onto a floor.
    /// </summary>
    public const float GROUND_GAP = 4.0f;	//接地位置が補正される高さの許容度
    public const float CHECK_WIDTH = 4.0f;	//衝突半径
    public const float HALF_TALL = 10.0f;	//オブジェクトの大きさ半分
    public const float TALL = 34.0f;			//オブジェクトの大きさ

    // UMで十分動くための対応策

    public static bool IS_UNCOLCHG = true;	//unity化前の判定面を使う
    public static bool IS_CheckHitsPipe = true;
    public static bool IS_CheckHitsPipe2 = true;
    public static bool IS_GetFootPoly = true;
    public static bool IS_CheckWidth = true;
    public static bool IS_CheckSphereWidth = true;
    public static bool IS_DispHit = true;

    // 空母タラップ、タラップ判定面をキャラクターが通りできないための対策
    public static bool IsTarapSkipCollision(RaycastHit hit, CPolyAttrData attr, bool on_tarapflag)
    {
        // A hit is skipped only when all three hold: the caller is on a tarap, the surface is not
        // itself SHIP_TARAP, and its normal.y is below 0.4, steeper than about 66 degrees from
        // horizontal. For example, while on a tarap a side face with normal.y 0.1 is ignored and a
        // floor with normal.y 0.9 still counts. With on_tarapflag false nothing is ever skipped.
        if (!on_tarapflag)
        {	// タラップ上にいなければ無視
            return false;
        }
        if (attr.atari == COLATR_CHARA_ATARI.SHIP_TARAP)
        {	// タラップ自体は通す
            return false;
        }
        if (hit.normal.y < 0.4f)
        {	// 急な斜面なら無視(タラップの枠は通常の壁扱い)
            return true;
        }
        return false;
    }

    // スクリプトが後方互換性を保っていればpassは必要ない。
    public static bool UnityCheckHit(COL_SELECT colselect, UNITY_COL_FLAG colflag, Vector3 p0, Vector3 p1, out RaycastHit hit,
        bool near = false, COLATR_CHARA_PASS pass = COLATR_CHARA_PASS.NONE, bool on_tarapflag = false)
    {
        // Casts a ray from p0 toward p1 after converting both to Unity space, limited to the
        // converted distance between them. With near false, the first hit that survives the pass
        // and tarap filters, in the order RaycastAllPoly returns them, is taken. With near true,
        // the survivor closest to p0 wins.
        Vector3 start = Conversion.DQ8ToUnityPos(p0);
        Vector3 end = Conversion.DQ8ToUnityPos(p1);
        Vector3 direction = end - start;
        float length = direction.magnitude;
        direction.Normalize();
        int layerMask = move.UnityGetLayerMask(colselect);
        RaycastHit[] hits = Utility.RaycastAllPoly(start, direction, length, layerMask);

        CPolyAttrData attr = new CPolyAttrData();

        int index = -1;
        float toward = float.MaxValue;
        for (int i = 0; i < hits.Length; i++)
        {
            // One attr object serves every hit; Convert is called on it for the current hit before
            // the pass and tarap tests read it.
            attr.Convert(hits[i]);
            if ((attr.pass & pass) != 0)
            {
                continue;
            }
            if (move.IsTarapSkipCollision(hits[i], attr, on_tarapflag))
            {
                continue;
            }

            if (near)
            {
                Vector3 point = Conversion.ToDQ8Pos(hits[i].point);
                // The hit point is converted back with ToDQ8Pos so it can be measured against p0
                // in game units. Squared lengths are enough because only the ordering matters.
                float len = Vector3.SqrMagnitude(p0 - point);
                if (len < toward)
                {
                    index = i;
                    toward = len;
                }
            } else {
                // Without near, the return order of RaycastAllPoly decides the winner and the loop
                // stops at the first survivor.
                index = i;
                break;
            }
        }

        if (index >= 0)
        {
            hit = hits[index];
            return true;
        }
        else
        {
            // On a miss the out parameter is a default RaycastHit, whose collider is null, so
            // callers must check the return value before reading hit.
            hit = new RaycastHit();
            return false;
        }
    }

    /// <summary>
    /// Comparison for ordering hits by ascending point.y. It returns 1, -1 or 0 in the form
    /// List.Sort expects.
    /// </summary>
    private static int RHSortPointY(RaycastHit ha, RaycastHit hb)
    {
        if( ha.point.y > hb.point.y )
        {
            return 1;
        }
        if( ha.point.y < hb.point.y )
        {
            return -1;
        }
        return 0;
    }

    public static bool UnityCheckHitVertical(COL_SELECT colselect, UNITY_COL_FLAG colflag, Vector3 p0, float y,
        out CCPoly hit, out Vector3 cp, COLATR_CHARA_PASS pass = COLATR_CHARA_PASS.NONE)
    {
        // Casts straight down when y is negative and up otherwise, over |y| scaled by 0.05; for y
        // = -40 the ray goes down 2 Unity units. Going down it keeps the surviving hit with the
        // highest point, and going up the lowest, so either way the surface nearest p0 along the
        // ray wins.
        Vector3 start = Conversion.DQ8ToUnityPos(p0);
        float height = y * 0.05f;
        Vector3 direction;
        if (y < 0.0f)
        {
            height = -height;
            direction = Vector3.down;
        }
        else
        {
            direction = Vector3.up;
        }
        int layerMask = move.UnityGetLayerMask(colselect);
        RaycastHit[] hits = Utility.RaycastAllPoly(start, direction, height, layerMask);

        CPolyAttrData attr = new CPolyAttrData();

        // The starting value matches the comparison below. MinValue lets any hit count as higher
        // when searching downward, and MaxValue lets any hit count as lower when searching upward.
        // With y exactly 0 the cast has zero length and points up, but the downward rule is the
        // one applied.
        float toward = y <= 0 ? float.MinValue : float.MaxValue;
        int index = -1;
        for (int i = 0; i < hits.Length; i++)
        {
            attr.Convert(hits[i]);
            if ((attr.pass & pass) != 0)
            {
                continue;
            }
            float point = hits[i].point.y;
            if (y <= 0)
            {
                if (toward < point)
                {
                    toward = point;
                    index = i;
                }
            } else {
                if (toward > point)
                {
                    toward = point;
                    index = i;
                }
            }
        }

        if (index >= 0)
        {
            hit = new CCPoly();
            hit.Convert(hits[index]);
            // Only y comes from the hit, converted back to game units. x and z are copied from p0,
            // so the contact sits directly above or below the query point.
            cp.y = Conversion.ToDQ8PosY(toward);
            cp.x = p0.x;
            cp.z = p0.z;
            return true;
        }
        else
        {
            hit = null;
            cp = Vector3.zero;
            return false;
        }
    }

    /// <summary> 指定範囲内の判定をチェック </summary>
    public static List<RaycastHit> UnityCheckHits(COL_SELECT colselect, UNITY_COL_FLAG colflag, Vector3 p0, Vector3 p1, bool bSort,
        COLATR_CHARA_PASS pass = COLATR_CHARA_PASS.NONE)
    {
        // Returns every hit along p0 to p1 whose pass flags miss pass, in the order RaycastAllPoly
        // gives them. bSort is forwarded to RaycastAllPoly unchanged.
        Vector3 start = Conversion.DQ8ToUnityPos(p0);
        Vector3 end = Conversion.DQ8ToUnityPos(p1);
        Vector3 direction = end - start;
        float length = direction.magnitude;
        int layerMask = move.UnityGetLayerMask(colselect);
        RaycastHit[] hits = Utility.RaycastAllPoly(start, direction, length, layerMask, bSort);

        List<RaycastHit> result = new List<RaycastHit>(hits.Length);
        for (int i = 0; i < hits.Length; i++)
        {
            // Attributes here come from CollisionAttr.FindData rather than CPolyAttrData.Convert;
            // only the pass field is consulted, and no tarap filtering is done.
            CollisionAttrData pass_data = CollisionAttr.FindData(hits[i]);
            if ((pass_data.pass & pass) != 0)
            { 	// passフラグが立っている場合はスルーする。
                continue;
            }

            result.Add(hits[i]);
        }
        return result;
    }

    /// <summary> 指定範囲内の判定をチェック(距離でソート済み) </summary>
    public static List<SortRaycastHit> UnityCheckHitsSort(COL_SELECT colselect, UNITY_COL_FLAG colflag, Vector3 p0, Vector3 p1,
        COLATR_CHARA_PASS pass = COLATR_CHARA_PASS.NONE)
    {
        Vector3 start = Conversion.DQ8ToUnityPos(p0);
        Vector3 end = Conversion.DQ8ToUnityPos(p1);
        Vector3 direction = end - start;
        float length = direction.magnitude;
        int layerMask = move.UnityGetLayerMask(colselect);
        RaycastHit[] hits = Utility.RaycastAllPoly(start, direction, length, layerMask);

        List<SortRaycastHit> result = new List<SortRaycastHit>(hits.Length);
        for (int i = 0; i < hits.Length; i++)
        {
            CollisionAttrData pass_data = CollisionAttr.FindData(hits[i]);
            if ((pass_data.pass & pass) != 0)
            {	// passフラグが立っている場合はスルーする。
                continue;
            }
            SortRaycastHit data = new SortRaycastHit();
            data.hit = hits[i];
            // The sort key is the squared Unity-space distance from start to the hit point.
            // result.Sort uses SortRaycastHit's own comparison, so that comparison decides the
            // final order.
            data.sort = Vector3.SqrMagnitude(start - hits[i].point);
            result.Add(data);
        }
        result.Sort();

        return result;
    }

    // 指定円柱内の判定をチェック(円柱内交差面)
    private static int CheckHitsPipeY(CCPoly[] poly, int pnum, Vector4 pipe, float dist,
        int elem_num, int[] hit, Vector4[] cp, int sort = 0, COLATR_CHARA_PASS id = COLATR_CHARA_PASS.NONE)
    {
        // Scans poly[0..pnum) for faces crossed by a vertical cylinder with its base at pipe.xyz,
        // radius pipe.w and height dist. It writes up to elem_num results: hit gets the polygon
        // index, and cp gets the chosen crossing with its distance from the base in cp.w. Both
        // arrays belong to the caller and must hold at least elem_num entries.
        int i, j;
        int num = 0;
        Vector3 p0, p1, max, min, tmp;
        float rr = pipe[3] * pipe[3];

        tmp = pipe;
        tmp.y += dist;
        // These are the axis-aligned bounds of the cylinder. They cover the segment from pipe to
        // dist above it, widened by pipe.w in x and z only, since the axis is vertical. Example:
        // base (0,0,0), dist 30 and radius 4 give min (-4,0,-4) and max (4,30,4).
        mg_calc.mgVectorMaxMin(out max, out min, pipe, tmp);	// サイズ計算

        max.x += pipe[3];	// xサイズ拡張
        max.z += pipe[3];	// zサイズ拡張
        min.x -= pipe[3];	// xサイズ拡張
        min.z -= pipe[3];	// zサイズ拡張

        int _num = pnum;

        // Output buffer of 11 entries, reused for every polygon. The intersection call fills it,
        // and its return value says how many entries are valid.
        Vector3[] _intervec = new Vector3[11];  // intervec[11]

        for (i = 0; i < _num; i++)
        {
            CCPoly _poly = poly[i];
            if ((_poly.attr.pass & id) != 0)
            {
                continue;
            }

            // Faces with |normal.y| below 0.01 are nearly vertical and are skipped, so only
            // floor-like or ceiling-like faces can be reported.
            if (mg_calc.mgAbs(_poly.normal[1]) < 0.01f)
            {
                continue;
            }

            // p1 receives the triangle's maximum corner and p0 its minimum. The six tests below
            // reject any triangle whose box does not overlap the cylinder's box before the
            // costlier intersection call.
            mg_calc.mgVectorMaxMin(out p1, out p0, _poly.vert[0], _poly.vert[1], _poly.vert[2]); // サイズ計算(当たり判定用)

            // サイズ判定
            if (max.x < p0.x) { continue; }
            if (max.y < p0.y) { continue; }
            if (max.z < p0.z) { continue; }
            if (min.x > p1.x) { continue; }
            if (min.y > p1.y) { continue; }
            if (min.z > p1.z) { continue; }

            int _count = calc.IntersectionPipeYPoly3(pipe, _poly.vert, _poly.normal, _intervec/*交差位置出力先*/);

            if (_count <= 0) { continue; }

            // 取得した交点が柱の範囲内かどうかの判定をしてNGならスルー
            // 交点の中に範囲内の高さのものがあれば採用
            Vector3 _checkvec = Vector3.zero;
            bool enptyFlag = false;
            // Crossings outside the cylinder's y range are dropped, and of the rest the highest y
            // wins. A face crossing at y 5 and y 12 inside a 0..30 cylinder reports 12.
            for (j = 0; j < _count; j++)
            {
                if (_intervec[j].y > max.y) { continue; }
                if (_intervec[j].y < min.y) { continue; }

                if (!enptyFlag)
                {
                    _checkvec = _intervec[j];
                    enptyFlag = true;
                }
                else if (_intervec[j].y > _checkvec.y)
                {
                    _checkvec = _intervec[j];
                }
            }
            if (!enptyFlag) { continue; }
            // Once elem_num results are stored the scan stops, so num never exceeds elem_num and
            // later polygons are not examined.
            if (num >= elem_num) { break; }

            // 得られた結果に追加
            hit[num] = i;
            cp[num] = _checkvec;
            // cp.w holds the straight-line distance from the cylinder base to the chosen point and
            // is the key for the optional sort.
            cp[num].w = mg_calc.mgDistVector(pipe, _checkvec);

            num++;
        }

        if (sort == 0)
        {
            return num;
        }

        if (sort > 0)
        {
            // Exchange sort by ascending cp.w that swaps hit and cp together, so each polygon
            // index stays paired with its point. A negative sort falls through to the assertion
            // and leaves the results unsorted.
            for (i = 0; i < (num - 1); i++)
            {
                for (j = (i + 1); j < num; j++)
                {
                    if (cp[i].w > cp[j].w)
                    {
                        int tmpHit = hit[i];
                        hit[i] = hit[j];
                        hit[j] = tmpHit;
                        Vector4 tmpCp = cp[i];
                        cp[i] = cp[j];
                        cp[j] = tmpCp;
                    }
                }
            }
        }
        if (sort < 0)
        { 	// 大きい順にソートするのは未実装
            Debug.Assert(false);
        }
        return num;
    }
    /// <summary>
    /// Unity counterpart of the vertical cylinder query. It sweeps a sphere of radius*0.05 from
    /// pipe up by height and keeps the hits whose pass flags miss pass. Physics.SphereCastAll
    /// returns these hits in no guaranteed order, and no tarap filtering is applied.
    /// </summary>
    private static List<RaycastHit> UnityCheckHitsPipeY(COL_SELECT colselect, UNITY_COL_FLAG colflag,
        Vector3 pipe, float radius, float height, COLATR_CHARA_PASS pass = COLATR_CHARA_PASS.NONE)
    {
        Vector3 pipeTop = pipe;
        pipeTop.y += height;
        Vector3 start = Conversion.DQ8ToUnityPos(pipe);
        Vector3 end = Conversion.DQ8ToUnityPos(pipeTop);

        Vector3 direction = end - start;
        float length = direction.magnitude;
        float sphereradius = radius * 0.05f;

        int layerMask = move.UnityGetLayerMask(colselect);
        // SphereCastAllなのはいったん保留
        RaycastHit[] hits = Physics.SphereCastAll(start, sphereradius, direction, length, layerMask);

        List<RaycastHit> result = new List<RaycastHit>();
        foreach (RaycastHit hit in hits)
        {
            CollisionAttrData pass_data = CollisionAttr.FindData(hit);
            if ((pass_data.pass & pass) != 0)
            {	// passフラグが立っている場合はスルーする。
                continue;
            }

            result.Add(hit);
        }
        return result;
    }

    // 指定円柱(アイテム捜索用)
    public static int CheckHitsPipe(CCPoly[] poly, int pnum, Vector4 pipe, Vector3 pipe2,
        int elem_num, int[] hit, Vector4[] cp, int sort = 0, COLATR_CHARA_PASS pass = COLATR_CHARA_PASS.NONE)
    {
        // Follows the same scheme as CheckHitsPipeY, but the cylinder of radius pipe.w runs in any
        // direction from pipe to pipe2. Each face's crossings are projected onto the axis. Those
        // outside 0..height are dropped, and the one nearest the pipe end is kept, with that axial
        // length stored in cp.w.
        int i, j;
        int num = 0;
        Vector3 p0, p1, max, min, dir;
        float rd = pipe.w;
        float rr = rd * rd;
        // height is the axis length and serves as the upper bound for the projected distance
        // tested below.
        float height = mg_calc.mgDistVector(pipe, pipe2);

        mg_calc.mgVectorMaxMin(out max, out min, pipe, pipe2);			// サイズ計算
        mg_calc.mgSubVector(out dir, pipe2, pipe);	// ピペット方向計算
        mg_calc.mgVu0Normalize(out dir, dir);

        // The box is widened by the radius on all three axes, because a tilted cylinder can reach
        // sideways in y too. Example: pipe (0,0,0), pipe2 (10,0,0) and radius 3 give min
        // (-3,-3,-3) and max (13,3,3).
        max[0] += rd;	// xサイズ拡張
        max[1] += rd;	// vサイズ拡張
        max[2] += rd;	// zサイズ拡張
        min[0] -= rd;	// xサイズ拡張
        min[1] -= rd;	// vサイズ拡張
        min[2] -= rd;	// zサイズ拡張

        int _num = pnum;

        Vector3[] _intervec = new Vector3[11];  // intervec[11]

        for (i = 0; i < _num; i++)
        {
            CCPoly _poly = poly[i];
            if ((_poly.attr.pass & pass) != 0)
            { 	// passフラグが立っている場合はスルーする。
                continue;
            }

            mg_calc.mgVectorMaxMin(out p1, out p0, _poly.vert[0], _poly.vert[1], _poly.vert[2]); // サイズ計算(当たり判定用)

            // サイズ判定
            if (max[0] < p0[0]) { continue; }
            if (max[1] < p0[1]) { continue; }
            if (max[2] < p0[2]) { continue; }
            if (min[0] > p1[0]) { continue; }
            if (min[1] > p1[1]) { continue; }
            if (min[2] > p1[2]) { continue; }

            int _count = calc.IntersectionPipePoly3(pipe, dir, _poly.vert, _poly.normal, _intervec/*交差位置出力先*/);

            if (_count <= 0) { continue; }

            // 取得した交点が柱の範囲内かどうかの判定をしてNGならスルー
            bool enptyFlag = false;
            Vector3 _checkvec = Vector3.zero;
            float checklen = 0.0f;
            for (j = 0; j < _count; j++)
            {
                // 座標が線上にないチェック(NGはスルー)
                Vector3 tmp;
                mg_calc.mgSubVector(out tmp, _intervec[j], pipe);
                // len is the signed distance of the crossing along the axis from pipe; negative
                // means behind the base, and above height means past pipe2. Example: for the axis
                // (0,0,0) to (0,0,20), a crossing at (1,0,25) gives len 25 and is rejected.
                float len = mg_calc.mgVu0InnerProduct(tmp, dir);
                if (len < 0) { continue; }
                if (len > height) { continue; }

                if (!enptyFlag)
                {	// 一個目はそのまま使う
                    _checkvec = _intervec[j];
                    checklen = len;
                    enptyFlag = true;
                }
                else
                {	// それ以降は柱の中心から近い方を使う。
                    if (len < checklen)
                    {	// 今の値より近い方を使用する
                        _checkvec = _intervec[j];
                        checklen = len;
                    }
                }
            }
            if (!enptyFlag) { continue; }// 光線上にあるのが見つからなかった

            // As in CheckHitsPipeY, a full output stops the scan without looking at the remaining
            // polygons.
            if (num >= elem_num) { break; }

            // 得られた結果に追加
            hit[num] = i;               // ポリゴン番号
            cp[num] = _checkvec;        // 交差位置格納
            cp[num].w = checklen;

            num++;
        }

        if (sort == 0)
        {
            return num;
        }

        if (sort > 0)
        {
            // Sorting ascending on cp.w orders the results by axial distance, from the pipe end
            // toward pipe2.
            for (i = 0; i < (num - 1); i++)
            {
                for (j = (i + 1); j < num; j++)
                {
                    if (cp[i].w > cp[j].w)
                    {
                        int tmpHit = hit[i];
                        hit[i] = hit[j];
                        hit[j] = tmpHit;
                        Vector4 tmpCp = cp[i];
                        cp[i] = cp[j];
                        cp[j] = tmpCp;
                    }
                }
            }
        }

        if (sort < 0)
        {
            Debug.Assert(false);
        }

        return num;
    }

    // 指定円柱(アイテム捜索用UnityCollider版)
    public static bool UnityCheckHitsPipe(COL_SELECT colselect, UNITY_COL_FLAG colflag, Vector3 pipe, Vector3 pipe2, float radius,
        COLATR_CHARA_PASS pass = COLATR_CHARA_PASS.NONE, bool on_tarapflag = false)
    {
        // Boolean Unity variant of CheckHitsPipe. It sweeps a sphere of radius*0.05 from pipe to
        // pipe2 and answers whether any hit is neither a skipped tarap surface nor flagged by
        // pass. The swept sphere has rounded ends, so it also reaches up to its radius beyond
        // pipe2, which the polygon version's axial range test does not.
        Vector3 start = Conversion.DQ8ToUnityPos(pipe);
        Vector3 end = Conversion.DQ8ToUnityPos(pipe2);

        Vector3 direction = end - start;
        float height = direction.magnitude;
        direction.Normalize();
        float sphereradius = radius * 0.05f;

        int layerMask = move.UnityGetLayerMask(colselect);
        // SphereCastAllなのはいったん保留
        RaycastHit[] hits = Physics.SphereCastAll(start, sphereradius, direction, height, layerMask);
        if (hits.Length == 0)
        { 	// 一つも当たっていないなら早々に抜ける
            return false;
        }

        CPolyAttrData pass_data = new CPolyAttrData();
        foreach (RaycastHit hit in hits)
        {
            pass_data.Convert(hit);
            if (move.IsTarapSkipCollision(hit, pass_data, on_tarapflag))
            {
                continue;
            }
            if ((pass_data.pass & pass) == 0)
            {	// passフラグが立っている場合はスルーする。
                // Returns at the first qualifying hit. Because SphereCastAll's order is
                // unspecified, only the existence of a blocker is reported, never which one.
                return true;
            }
        }

        return false;
    }

    // PS2仕様に合わせた物体判定、重力取得
    // Unityの処理ではキャラクターの状態が変化したときに挙動がおかしくなる(キャラクター折りたたみ時、サザンリバー他)
    public static bool UnityCheckHitsPipePS2(COL_SELECT colselect, UNITY_COL_FLAG colflag, Vector3 p0, Vector3 p1,
        float radius, COLATR_CHARA_PASS pass = COLATR_CHARA_PASS.NONE, bool on_tarapflag = false)
    {
        // Polygon-accurate version of the same yes/no test, worked in game units. It gathers
        // candidate faces with UnityGetCylinderHitList and rebuilds each as a CCPoly. It then
        // intersects each face with a cylinder from p0 to p1 and accepts a crossing whose
        // projection onto the axis lies between 0 and the segment length, which gives the cylinder
        // flat ends.
        Vector4 pipe = p0;
        pipe.w = radius;
        float height = mg_calc.mgDistVector(p0, p1);

        Vector3 dir;
        mg_calc.mgSubVector(out dir, p1, p0);
        mg_calc.mgVu0Normalize(out dir, dir);

        Vector3[] intervec = new Vector3[11];

        // 近傍の交差面をリストアップ
        RaycastHit[] hits = UnityGetCylinderHitList(colselect, colflag, p0, p1, radius);
        // One CCPoly is reused; Convert is called on it for each hit before its attributes,
        // vertices and normal are read.
        CCPoly p = new CCPoly();

        foreach (RaycastHit rayhit in hits)
        {
            p.Convert(rayhit);
            if ((p.attr.pass & pass) != 0)
            { 	// passフラグが立っている場合はスルーする。
                continue;
            }

            if (move.IsTarapSkipCollision(rayhit, p.attr, on_tarapflag))
            {
                continue;
            }

            int test = calc.IntersectionPipePoly3(pipe, dir, p.vert, p.normal, intervec);
            if (test <= 0)
            {
                continue;
            }

            for (int j = 0; j < test; j++)
            {
                Vector3 diff;
                mg_calc.mgSubVector(out diff, intervec[j], pipe);
                // Same axial range rule as CheckHitsPipe: the crossing must project between p0 and
                // p1 on the axis. Example: height 20 accepts a projected length of 12 and rejects
                // -1 or 21.
                float len = mg_calc.mgVu0InnerProduct(diff, dir);
                if (len < 0)
                {
                    continue;
                }
                if (len > height)
                {
                    continue;
                }

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Builds eight ray origins on a ring of radius*0.05 around p0 after converting p0 to Unity
    /// space. Four points lie on the x and z axes and four on the diagonals, each diagonal offset
    /// by wl/1.414 per axis so every point sits at distance wl. Example: radius 20 gives wl 1, so
    /// the ring includes (1,0,0) and about (0.707,0,0.707) before rotation and translation.
    /// </summary>
    public static Vector3[] UnityGetCylinderStartPos(Vector3 p0, Vector3 dir, float radius)
    {
        Vector3[] startVec = new Vector3[8];
        for (int i = 0; i < 8; i++)
        {
            startVec[i] = Vector3.zero;
        }

        float wl = radius * 0.05f;
        startVec[0].x = wl;
        startVec[1].x = -wl;
        startVec[2].z = wl;
        startVec[3].z = -wl;
        float sqrt = wl / 1.414f;
        startVec[4].x = sqrt;  // 1.414f = √2
        startVec[4].z = sqrt;
        startVec[5].x = sqrt;
        startVec[5].z = -sqrt;
        startVec[6].x = -sqrt;
        startVec[6].z = sqrt;
        startVec[7].x = -sqrt;
        startVec[7].z = -sqrt;

        Vector3 start = Conversion.DQ8ToUnityPos(p0);
        // When dir is exactly straight up or down, the xz ring is already perpendicular to it and
        // Vector3.Cross(up, dir) would be zero, so no rotation is built.
        if ((dir.y == 1) || (dir.y == -1))
        {
            for(int i = 0; i < 8; i++)
            {
                startVec[i] += start;
            }
        }
        else
        {
            // 底からのベクトル
            Vector3 cross = Vector3.Cross(Vector3.up, dir);
            // 底→柱ベクトルの角度
            float angle = Vector3.Angle(Vector3.up, dir);
            // Rotating by the angle between up and dir, about the axis perpendicular to both,
            // tilts the ring so it lies across dir.
            Quaternion rotate = Quaternion.AngleAxis(angle, cross);
            for (int i = 0; i < 8; i++)
            {
                startVec[i] = rotate * startVec[i];
                startVec[i] += start;
            }
        }
        return startVec;
    }

    /// <summary>
    /// Converts the segment from p0 to p1 into the direction-and-length form of the overload below.
    /// p0 is passed on in game units, and the ring builder converts it.
    /// </summary>
    public static RaycastHit[] UnityGetCylinderHitList(COL_SELECT colselect, UNITY_COL_FLAG colflag,
        Vector3 p0, Vector3 p1, float radius)
    {
        Vector3 direction = p1 - p0;
        direction.x *= -1.0f;
        float height = direction.magnitude;
        direction.Normalize();
        return UnityGetCylinderHitList(colselect, colflag, p0, direction, height, radius);
    }

    public static RaycastHit[] UnityGetCylinderHitList(COL_SELECT colselect, UNITY_COL_FLAG colflag,
        Vector3 p0, Vector3 dir, float dist, float radius)
    {
        // Each ray is lengthened by radius at both ends: the origin moves back by radius along dir
        // and the length grows by 2*radius, so faces at the cylinder's end caps are reached.
        // Example: dist 30 and radius 4 start 4 units before p0 and cast 38 units, 1.9 after
        // scaling.
        p0 -= (dir * radius);
        dist += (radius * 2.0f);

        Vector3[] startVec = UnityGetCylinderStartPos(p0, dir, radius);

        // wl is the scaled ray length, the same for all eight rays.
        float wl = dist * 0.05f;
        int layerMask = move.UnityGetLayerMask(colselect);

        List<RaycastHit> resultHit = new List<RaycastHit>();
        // 円柱の8方向から光線判定をとる
        for (int i = 0; i < 8; i++)
        {
            RaycastHit[] hits = Utility.RaycastAllPoly(startVec[i], dir, wl, layerMask);
            foreach (RaycastHit hit in hits)
            {
                bool hitExist = false;
                // Hits are de-duplicated by triangle index together with collider name, so a face
                // struck by several of the eight rays appears once in the result.
                foreach (RaycastHit savedhit in resultHit)
                {
                    if ((savedhit.triangleIndex == hit.triangleIndex) && (savedhit.collider.name == hit.collider.name))
                    {
                        hitExist = true;
                        break;
                    }
                }
                if (!hitExist)
                { 	// リスト未登録の物のみ格納
                    resultHit.Add(hit);
                }
            }
        }

        return resultHit.ToArray();
    }

    /// <summary>
    /// Sweeps a sphere of radius*0.05 from start to end and returns the first element of
    /// SphereCastAll's array whose pass flags miss pass. That array has no guaranteed order, so the
    /// hit returned is not necessarily the nearest. No tarap filtering happens here.
    /// </summary>
    public static bool UnityCheckHitSphere(COL_SELECT colselect, UNITY_COL_FLAG colflag, Vector3 start, Vector3 end, float radius,
        out RaycastHit hit, COLATR_CHARA_PASS pass = COLATR_CHARA_PASS.NONE)
    {
        Vector3 pipe0 = Conversion.DQ8ToUnityPos(start);  // クオータニオンじゃない
        Vector3 pipe2 = Conversion.DQ8ToUnityPos(end);    // クオータニオンじゃない

        Vector3 direction = pipe2 - pipe0;
        float height = direction.magnitude;
        float sphereradius = radius * 0.05f;

        int layerMask = move.UnityGetLayerMask(colselect);
        // SphereCastAllなのはいったん保留
        RaycastHit[] hits = Physics.SphereCastAll(pipe0, sphereradius, direction, height, layerMask);

        foreach (RaycastHit rayhit in hits)
        {
            CollisionAttrData pass_data = CollisionAttr.FindData(rayhit);
            if ((pass_data.pass & pass) == 0)
            {	// passフラグが立っている場合はスルーする。
                hit = rayhit;
                return true;
            }
        }

        hit = new RaycastHit();
        return false;
    }

    /// <summary>
    /// Same sweep as UnityCheckHitSphere, but it scans every hit and keeps the surviving one whose
    /// point is nearest pipe0 by squared Unity-space distance. With no survivor, hit stays a
    /// default RaycastHit and false is returned.
    /// </summary>
    public static bool UnityCheckHitSphere2(COL_SELECT colselect, UNITY_COL_FLAG colflag, Vector3 start, Vector3 end, float radius,
        out RaycastHit hit, COLATR_CHARA_PASS pass = COLATR_CHARA_PASS.NONE)
    {
        Vector3 pipe0 = Conversion.DQ8ToUnityPos(start);  // クオータニオンじゃない
        Vector3 pipe2 = Conversion.DQ8ToUnityPos(end);    // クオータニオンじゃない

        Vector3 direction = pipe2 - pipe0;
        float height = direction.magnitude;
        float sphereradius = radius * 0.05f;

        int layerMask = move.UnityGetLayerMask(colselect);
        // SphereCastAllなのはいったん保留
        RaycastHit[] hits = Physics.SphereCastAll(pipe0, sphereradius, direction, height, layerMask);

        // ヒットした中で一番近いやつを使う
        float sqrLength = float.PositiveInfinity;
        bool foundHit = false;
        hit = new RaycastHit();
        foreach (RaycastHit rayhit in hits)
        {
            CollisionAttrData pass_data = CollisionAttr.FindData(rayhit);
            if ((pass_data.pass & pass) == 0)
            {	// passフラグが立っている場合はスルーする。
                float sqrDistance = (pipe0 - rayhit.point).sqrMagnitude;
                if (sqrLength > sqrDistance)
                {
                    sqrLength = sqrDistance;
                    hit = rayhit;
                    foundHit = true;
                }
            }
        }

        return foundHit;
    }

    /// <summary>
    /// Moves a character from old_pos, its feet in game units, by velo and writes the resulting
    /// feet position to new_pos. In order, it fills unset MoveCheckInfo fields with defaults,
    /// sweeps a point half_tall above the feet along velo, and looks for a floor below the swept
    /// point. It then tests for a climb slope ahead (player only) and pushes out of walls with
    /// UnityCheckWidth. It returns true when the sweep was blocked or a wall push occurred; velo
    /// may be halved, and info.foot, info.fpoly and info.water are written.
    /// </summary>
    public static bool UnityMoveCheck(COL_SELECT colselect, UNITY_COL_FLAG colflag, Vector3 old_pos, ref Vector3 velo, out Vector3 new_pos,
        ref MoveCheckInfo info, COLATR_CHARA_PASS pass = COLATR_CHARA_PASS.NONE, bool on_tarapflag = false, bool player_flag = false)
    {
        // 倉庫郡のパラメーター指定が無い場合、
        // 以前の、move.csのパラメーター値を使用して処理を行う。
        // (従来そうしていたので、i_mainやennemy.csからincludeしてないのも存在しているため)
        float width = info.width;
        // Zero or negative counts as unset for every field read here, so none of them can be set
        // to zero on purpose. width falls back to 15 and the others to the class constants.
        if (width <= 0.0f)
        {
            width = 15.0f;
        }
        float check_width = info.check_width;
        if (check_width <= 0.0f)
        {
            check_width = move.CHECK_WIDTH;
        }
        float tall = info.tall;
        float half_tall = info.half_tall;
        float ground_gap = info.ground_gap;
        float wall_slope = info.wall_slope;
        float width_chk_height = info.width_chk_height;

        if (tall <= 0.0f)
        {
            tall = move.TALL;
        }
        if (half_tall <= 0.0f)
        {
            half_tall = move.HALF_TALL;
        }
        if (ground_gap <= 0.0f)
        {
            ground_gap = move.GROUND_GAP;
        }
        // wall_slopeは0で指定OK なので比較値だけ強引に差し替える。
        if (wall_slope <= 0.0f)
        {
            // With 0.5, UnityCheckWidth treats a hit as a wall when normal.y lies strictly between
            // -0.5 and 0.5, a surface steeper than 60 degrees from horizontal.
            wall_slope = 0.5f;
        }
        if (width_chk_height <= 0.0f)
        { 	// SetParam_custumから来ていない(i_mainから呼ばれていない)場合はこの値を使う
            // Example: with the default half_tall of 10, the wall probes and the climb-slope probe
            // run 5 units above the feet.
            width_chk_height = half_tall * 0.5f;
        }

        bool returnVal = false;
        float f0;
        Vector3 vec1;
        new_pos = old_pos;

        // 玉モード
        Vector3 last_vec0 = old_pos;
        // The swept point is raised by half_tall so the body test runs through the middle of the
        // character rather than at floor level.
        last_vec0.y = old_pos.y + half_tall;
        Vector3 last_vec1 = last_vec0 + velo;

        // At most two attempts are made. Each blocked attempt halves velo.x and velo.z and retries
        // from the same start, so velo (8,0,-4) blocked twice becomes (2,0,-1). After two blocks,
        // last_vec0 is still the raised start and last_vec1 is that start plus the quartered
        // velocity, which was not itself tested.
        for (int i = 0; i < 2; i++)
        {
            bool ret;
            if (player_flag)
            {
                ret = UnityCheckHitsPipePS2(colselect, colflag, last_vec0, last_vec1, check_width, pass, on_tarapflag);
            }
            else
            {
                ret = UnityCheckHitsPipe(colselect, colflag, last_vec0, last_vec1, check_width, pass, on_tarapflag);
            }
            if (!ret)
            {
                // On a clear path, last_vec0 becomes the swept end and last_vec1 that point
                // lowered back by half_tall, which is the feet position after the move.
                last_vec0 = last_vec1;
                last_vec1 = last_vec0;
                last_vec1.y = last_vec0.y - half_tall;
                break;
            }

            velo.x *= 0.5f;
            velo.z *= 0.5f;
            last_vec1 = last_vec0 + velo;

            returnVal = true;
        }

        info.foot = false;
        CCPoly hit;
        f0 = ground_gap;
        // While rising faster than 0.1, the snap allowance is removed, so the floor must be above
        // the projected feet to count.
        if (velo.y > 0.1f)
        {
            f0 = 0.0f;
        }

        bool getFootPoly;
        if (player_flag)
        {
            // The floor search runs down 2*half_tall from last_vec0, reaching half_tall below the
            // feet. The player uses the polygon-accurate cylinder search and everyone else the
            // sphere sweep.
            getFootPoly = UnityGetFootPolyCylinderPS2(colselect, colflag, last_vec0, half_tall * 2.0f, check_width,
                out hit, out vec1, pass, on_tarapflag);
        }
        else
        {
            getFootPoly = UnityGetFootPolyMoveSphere(colselect, colflag, last_vec0, half_tall * 2.0f, check_width,
                out hit, out vec1, pass, on_tarapflag);
        }
        if (getFootPoly)
        {
            info.fpoly = hit;
            info.foot = false;
            // This is the landing test. Example: last_vec0.y 110, velo.y -3, half_tall 10 and f0 4
            // give a threshold of 93, so a floor at 95 sets foot and a floor at 90 does not.
            if (vec1.y > (last_vec0.y + velo.y - half_tall - f0))
            {
                info.foot = true;
            }
        }

        if (info.foot)
        {
            // The floor point carries last_vec0's x and z and the floor's y, because both floor
            // searches copy x and z from their pos argument.
            new_pos = vec1;
        }
        else
        {
            new_pos = last_vec1;
        }

        if (player_flag)
        { 	// 坂道判定(player専用)
            // Player-only probe: a horizontal ray starts width_chk_height above the new feet and
            // runs along velo for width + 2.5 units. If the nearest surviving hit has CLIMB_SLOPE,
            // new_pos.y becomes old_pos.y + 1.5, replacing the floor height. With no horizontal
            // velocity, Normalize leaves dir at zero and the ray has no length.
            Vector3 start = new_pos;
            start.y += width_chk_height;
            Vector3 dir = velo;
            dir.y = 0;
            dir.Normalize();
            dir *= (width + 2.5f);
            dir += start;

            RaycastHit ptHit;
            if (move.UnityCheckHit(colselect, colflag, start, dir, out ptHit, true, pass, on_tarapflag))
            {
                CPolyAttrData attr = new CPolyAttrData();
                attr.Convert(ptHit);
                if ((attr.touch_attr & COLATR_CHARA_TOUCH_ATTR.CLIMB_SLOPE) != 0)
                {
                    new_pos.y = old_pos.y + 1.5f;
                }
            }
        }

        Vector3 first_vec;
        first_vec = new_pos;
        first_vec.y += width_chk_height;
        // first_vec is new_pos raised to probe height, and UnityCheckWidth starts next from it, so
        // x and z stay put when no wall is found. Only x and z are copied back; new_pos.y keeps
        // the value chosen above.
        if (UnityCheckWidth(colselect, colflag, first_vec, width, wall_slope, out last_vec1, pass, on_tarapflag))
        { 	// 範囲が広すぎるとめり込む原因になります。
            first_vec.x = last_vec1.x;
            first_vec.z = last_vec1.z;
            returnVal = true;
        }
        new_pos.x = first_vec.x;
        new_pos.z = first_vec.z;

        //チェック終了
        info.water = false;

        return returnVal;
    }

    public static bool UnityGetFootPolyCylinderPS2(COL_SELECT colselect, UNITY_COL_FLAG colflag, Vector3 pos, float dist, float width,
        out CCPoly hit, out Vector3 cp, COLATR_CHARA_PASS pass = COLATR_CHARA_PASS.NONE, bool on_tarapflag = false)
    {
        // Finds the floor under pos from faces gathered by UnityGetCylinderHitList along a
        // downward cylinder of radius width and length dist. For each surviving face, the highest
        // crossing between pos.y and pos.y - dist is kept. Across faces, the crossing with the
        // smallest mgDistVector from the cylinder origin wins, and cp gets that crossing's y with
        // pos's x and z. Afterwards, btlmap, foot and atari left at 0 on the winner are filled
        // from the first detected face whose value is nonzero.
        hit = new CCPoly();
        cp = Vector3.zero;

        Vector4 cylinder = pos;
        cylinder.w = width;

        float start_height = pos.y;
        float end_height = pos.y - dist;
        float max_height = float.MaxValue;

        Vector3[] intervec = new Vector3[11];

        // 検出した面をすべて格納するリスト
        List<CCPoly> hitpolys = new List<CCPoly>();
        // 近傍の交差面をリストアップ
        RaycastHit[] hits = UnityGetCylinderHitList(colselect, colflag, pos, Vector3.down, dist, width);
        for (int i = 0; i < hits.Length; i++)
        {
            CCPoly p = new CCPoly();
            p.Convert(hits[i]);
            if ((p.attr.pass & pass) != 0)
            { 	// passフラグが立っている場合はスルーする。
                continue;
            }

            // Nearly vertical faces, with |normal.y| below 0.01, are skipped before the
            // intersection.
            if (mg_calc.mgAbs(p.normal.y) < 0.01f)
            {
                continue;
            }

            if (move.IsTarapSkipCollision(hits[i], p.attr, on_tarapflag))
            {
                continue;
            }

            int cross = calc.IntersectionPipeYPoly3(cylinder, p.vert, p.normal, intervec);
            if (cross <= 0)
            {
                continue;
            }

            // 配列からもっとも条件を満たす座標へ(yに余裕のある交点を採用)
            Vector3 checkvec = Vector3.zero;
            bool empty = false;
            for (int j = 0; j < cross; j++)
            {
                // Crossings above pos or below pos.y - dist lie outside the searched column, and
                // the highest of the rest is taken. Example: pos.y 100 and dist 20 with crossings
                // at 105, 92 and 85 leave 92.
                if (intervec[j].y > start_height)
                {
                    continue;
                }
                if (intervec[j].y < end_height)
                {
                    continue;
                }

                if (!empty)
                { 	// 最初の一個目のみ
                    checkvec = intervec[j];
                    empty = true;
                }
                else if (intervec[j].y > checkvec.y)
                {
                    checkvec = intervec[j];
                }
            }
            if (!empty)
            {
                continue;
            }
            // 検出した持ち物を格納した後にフラグでいるかどうか決める
            hitpolys.Add(p);

            // Faces are ranked by this distance from the cylinder origin to the face's chosen
            // crossing; the smallest seen so far replaces hit and cp.
            float dist2 = mg_calc.mgDistVector(cylinder, checkvec);

            // 今までに見つかった交点類で一番近い面を採用する
            if (max_height > dist2)
            {
                max_height = dist2;
                hit = p;
                cp.x = pos.x;  // move.HitFloorにならって…
                cp.y = checkvec.y;
                cp.z = pos.z;
            }
        }
        // hitpolys is empty exactly when no face produced a usable crossing, which is also when
        // hit and cp were never assigned past their defaults.
        if (hitpolys.Count <= 0)
        {
            return false;
        }

        // 立てお越しのMapSideTypeに倣ってマテリアル情報もまとめて格納
        foreach (CCPoly polyitem in hitpolys.ToArray())
        {
            // hit refers to the winning face's own CCPoly, so these merges write into that
            // object's attr. Because a field changes only while it is 0, the first nonzero value
            // in detection order sticks.
            if (hit.attr.btlmap == 0)
            { 	// MapSideTypeが2..かつ出力先が0の場合のみ格納
                hit.attr.btlmap = polyitem.attr.btlmap;
            }
            if (hit.attr.foot == 0)
            { 	// footが1かつ出力先が0の場合のみ格納
                hit.attr.foot = polyitem.attr.foot;
            }
            if (hit.attr.atari == 0)
            { 	// atariが1かつ出力先が0の場合のみ格納
                hit.attr.atari = polyitem.attr.atari;
            }
        }

        return true;
    }  // UnityGetFootPolyCylinderPS2(---)

    // 旧GetFootPolyMoveShere
    // 移動チェック用床取得(unity用仕様に直して使用中)
    public static bool UnityGetFootPolyMoveSphere(COL_SELECT colselect, UNITY_COL_FLAG colflag, Vector3 pos, float dist, float width,
        out CCPoly hit, out Vector3 cp, COLATR_CHARA_PASS pass = COLATR_CHARA_PASS.NONE, bool on_tarapflag = false)
    {
        // Sphere-sweep variant of the floor search. A sphere of width*0.05 moves down dist*0.05
        // from pos, and among hits passing the pass and tarap filters, the one with the highest
        // point becomes hit. cp gets that height converted back with ToDQ8PosY, plus pos's x and
        // z. Nearly vertical faces are not excluded here.
        Vector3 p0 = Conversion.DQ8ToUnityPos(pos);
        float height = dist * 0.05f;
        int layerMask = move.UnityGetLayerMask(colselect);
        float wl = width * 0.05f;
        RaycastHit[] hits = Physics.SphereCastAll(p0, wl, Vector3.down, height, layerMask);

        hit = new CCPoly();
        CPolyAttrData hit_data = new CPolyAttrData();

        CPolyAttr hit_attr_data = null;

        float lowestY = float.MinValue;
        foreach (RaycastHit hitdata in hits)
        {
            hit_data.Convert(hitdata);
            if ((hit_data.pass & pass) != 0)
            { 	// passフラグが立っている場合はスルーする。
                continue;
            }

            if (move.IsTarapSkipCollision(hitdata, hit_data, on_tarapflag))
            {
                continue;
            }

            // lowestY holds the greatest point.y seen so far. Starting at MinValue means the first
            // surviving hit always wins, which also makes hit_attr_data non-null before the merges
            // below read it.
            if (lowestY < hitdata.point.y)
            {	// PS2時代も取得価格が足元に近い物を使用するとなっていた(move.c:1313-)
                lowestY = hitdata.point.y;
                hit.Convert(hitdata);
                hit_attr_data = hit.attr;
            }
            // Merging happens inside the loop, into the attributes of whichever hit leads at that
            // moment, filling only fields that are still 0.
            if (hit_attr_data.btlmap == 0)
            { 	// MapSideTypeが1..かつ出力先が0の場合のみ格納
                hit_attr_data.btlmap = hit_data.btlmap;
            }
            if (hit_attr_data.foot == 0)
            { 	// footが1かつ出力先が0の場合のみ格納
                hit_attr_data.foot = hit_data.foot;
            }
            if (hit_attr_data.atari == 0)
            { 	// atariが1かつ出力先が0の場合のみ格納
                hit_attr_data.atari = hit_data.atari;
            }
        }
        // hit_attr_data stays null only when no hit survived the filters; then hit is an unfilled
        // CCPoly and cp is zero.
        if (hit_attr_data != null)
        {
            cp.y = Conversion.ToDQ8PosY(lowestY);
            cp.x = pos.x;
            cp.z = pos.z;
            return true;
        }
        else
        {
            cp = Vector3.zero;
            return false;
        }
    }

    // 旧CheckSphereWidth
    private static void CheckSphereWidth(CCPoly[] poly, int num, sceVu0FVECTOR p0, float width, out sceVu0FVECTOR next,
        COLATR_CHARA_PASS pass = COLATR_CHARA_PASS.NONE)
    {
        // Polygon-array wall push-out: a sphere of radius width, centred width above p0, is tested
        // against each face in poly[0..num). If the centre projects inside a face, that face adds
        // a push along its normal equal to the overlap. Otherwise each edge the sphere cuts adds a
        // push away from the cut point, and these are averaged. Half the sum of the per-axis
        // largest and smallest pushes moves next.x and next.z, and y is left as p0's.
        Vector4 pipe = p0;
        pipe.y += width; // 視点を壁の太さの半分上にあげます。
        pipe.w = width;  // 引数であるのにVector3に振り分けられていない
        next = p0;

        int i, j;
        Vector3 p0work, p1, max, min, tmp;
        float rr = pipe.w * pipe.w;
        float dist;

        max = pipe;	// サイズ計算
        min = pipe;
        max[0] += pipe.w; // xサイズ拡張
        max[1] += pipe.w; // yサイズ拡張
        max[2] += pipe.w; // zサイズ拡張
        min[0] -= pipe.w; // xサイズ拡張
        min[1] -= pipe.w; // yサイズ拡張
        min[2] -= pipe.w; // zサイズ拡張

        // max_x and min_x start at zero, so a single push p on an axis gives a net move of p/2.
        // Example: pushes of +2 and -1 on x give (2 + -1) / 2 = 0.5, and a lone push of +3 gives
        // 1.5.
        Vector3 max_x;
        mg_calc.mgZeroVector(out max_x);
        Vector3 min_x;
        mg_calc.mgZeroVector(out min_x);
        for (i = 0; i < num; i++)
        {
            CCPoly pdat = poly[i];
            if ((pdat.attr.pass & pass) != 0)
            {
                continue;
            }

            mg_calc.mgVectorMaxMin(out p1, out p0work, pdat.vert[0], pdat.vert[1], pdat.vert[2]); // サイズ計算(当たり判定用)
            if (max[0] < p0work[0]) continue;
            if (max[1] < p0work[1]) continue;
            if (max[2] < p0work[2]) continue;
            if (min[0] > p1[0]) continue;
            if (min[1] > p1[1]) continue;
            if (min[2] > p1[2]) continue;

            // p0work is reused to hold the unit normal. dist0 below is the signed distance of the
            // centre from the face plane, and faces farther than the radius on either side are
            // skipped.
            mg_calc.mgVu0Normalize(out p0work, pdat.normal); // 法線の正規化

            dist = pipe.w; // 半径
            float rr1 = dist * dist;
            mg_calc.mgSubVector(out tmp, pipe, pdat.vert[0]); // 点Aから法線座標へのベクトルveccを求める
            Vector3 tmp0;
            float dist0 = mg_calc.mgVu0InnerProduct(p0work, tmp); // 距離算出
            if (mg_calc.mgAbs(dist0) > dist) continue;	// 距離が球の半径より長いなら無理

            // tmp becomes the centre moved along the face normal by -dist0, the point tested
            // against the triangle.
            tmp = pdat.normal;
            mg_calc.mgVu0ScaleVector(out tmp, tmp, -dist0);
            tmp0 = tmp;
            mg_calc.mgAddVector(ref tmp, pipe);
            if (mg_calc.mgCheckPointPoly3_XYZ(tmp, pdat.vert[0], pdat.vert[1], pdat.vert[2], pdat.normal) != 0)
            {	// 交点がポリゴン内にあるかどうか
                mg_calc.mgVu0Normalize(out tmp0, tmp0);
                // tmp0 points from the centre toward the plane, so scaling its unit vector by -(r
                // - |d|) moves the centre away from the plane by the overlap. Example: r 4 and d
                // 1.5 give a push of 2.5 away from the face.
                mg_calc.mgVu0ScaleVector(out tmp0, tmp0, -(dist - mg_calc.mgAbs(dist0)));
                mg_calc.mgVectorMax(out max_x, max_x, tmp0);
                mg_calc.mgVectorMin(out min_x, min_x, tmp0);
                continue;
            }
            else
            {
                Vector3 work;
                mg_calc.mgZeroVector(out work);
                int cnt0 = 0;

                for (j = 0; j < 3; j++)
                {
                    Vector3[] intersection_point = new Vector3[2];				// 交点二つまで
                    // Up to two cut points per edge are reported, and two are averaged to their
                    // midpoint. The edge's push is the unit vector from that point to the centre,
                    // scaled by r minus their distance. Example: a centre 3 from the cut point
                    // with r 4 moves 1 farther away.
                    int num_intersection = mg_calc.mgIntersectionSphereLine(pipe, pdat.vert[j], pdat.vert[(j + 1) % 3], intersection_point, 0);
                    if (num_intersection >= 1)
                    { 	// 交点の座標が取れるだけ取る
                        Vector3 intersectionPoint = intersection_point[0];
                        if (num_intersection >= 2)
                        { 	// intersection_pointを取った数が2以上なので重心を取る。
                            mg_calc.mgAddVector(ref intersectionPoint, intersection_point[1]);
                            mg_calc.mgVu0ScaleVector(out intersectionPoint, intersectionPoint, 0.5f);
                        }
                        mg_calc.mgSubVector(out tmp, pipe, intersectionPoint);   //  判定対象点と交差点の予備ベクトル算出
                        float distvec = mg_calc.mgDistVector(tmp);	// 対象点との距離取得
                        // 対象点と交差点の予備ベクトル算出
                        mg_calc.mgVu0Normalize(out tmp, tmp);
                        mg_calc.mgVu0ScaleVector(out tmp, tmp, dist - distvec);

                        mg_calc.mgAddVector(ref work, tmp);
                        cnt0++;
                    }
                }

                if (cnt0 > 0)
                {
                    // Edge pushes are averaged over the edges that were cut before entering the
                    // per-axis max and min.
                    mg_calc.mgVu0ScaleVector(out work, work, 1.0f / cnt0);
                    mg_calc.mgVectorMax(out max_x, max_x, work);
                    mg_calc.mgVectorMin(out min_x, min_x, work);
                }
            }
        }

        next.x += (max_x.x + min_x.x) * 0.5f;
        next.z += (max_x.z + min_x.z) * 0.5f;

    }  // CheckSphereWidth(---)

    private static bool UnityCheckSphereWidth(COL_SELECT colselect, UNITY_COL_FLAG colflag, Vector3 p0, float width, out Vector3 next,
        COLATR_CHARA_PASS pass = COLATR_CHARA_PASS.NONE, bool on_tarapflag = false)
    {
        // Unity sphere version of the wall push-out. A sphere of radius width*0.05 starts above p0
        // and sweeps down 2*wl, and each hit well below the start shifts the centre horizontally
        // along the hit's flattened normal. Two passes run, the second from the shifted centre,
        // stopping early when a pass hits nothing. next carries the raised y, not p0's, and the
        // method returns true in every case.
        Vector3 pipe = Conversion.DQ8ToUnityPos(p0);
        float wl = width * 0.05f;

        pipe.y += wl;  // 視点を壁の太さの半分上にあげます。

        // Example: width 20 gives wl 1. The centre starts 3 above p0 in Unity units and sweeps
        // down 2, to 1 above p0.
        float height = wl * 2.0f;
        pipe.y += height; // 視点をheight上にあげます。

        int layerMask = move.UnityGetLayerMask(colselect);
        CPolyAttrData attr_data = new CPolyAttrData();

        for (int i = 0; i < 2; i++)
        {
            RaycastHit[] hits = Physics.SphereCastAll(pipe, wl, Vector3.down, height, layerMask);
            if (hits.Length <= 0)
            {
                break;
            }
            foreach (RaycastHit hitdata in hits)
            {
                attr_data.Convert(hitdata);
                if ((attr_data.pass & pass) != 0)
                { 	// passフラグが立っている場合はスルーする。
                    continue;
                }

                if (move.IsTarapSkipCollision(hitdata, attr_data, on_tarapflag))
                {
                    continue;
                }

                // 視点からheight * 0.75f下より上に当たり判定がある場合は無視。
                if (hitdata.point.y > (pipe.y - (height * 0.75f)))
                {
                    continue;
                }

                Vector3 normal = hitdata.normal;
                // Flattening the normal keeps the push horizontal. A hit with a straight-up normal
                // becomes a zero vector after Normalize and moves nothing.
                normal.y = 0.0f;
                normal.Normalize();  // 法線の正規化

                float dist = wl;             // 半径
                // 点Aから法線座標へのベクトルveccを求める
                float dist0 = Vector3.Dot(normal, hitdata.point - pipe); // 距離算出

                // dist0 is negative when the normal faces the centre, and adding the radius gives
                // the overlap to undo. Example: wl 1 and a contact 0.4 away give dist0 -0.4 and a
                // move of 0.6 along the normal.
                Vector3 newPipe = normal * (dist + dist0);
                pipe += newPipe;
            }
        }

        next = Conversion.ToDQ8Pos(pipe);
        return true;
    }  // UnityCheckSphereWidth(---)

    // スロープ判定
    private static bool UnityCheckWidth(COL_SELECT colselect, UNITY_COL_FLAG colflag,
        Vector3 p, float width, float slope, out Vector3 next, COLATR_CHARA_PASS pass = COLATR_CHARA_PASS.NONE,
        bool on_tarapflag = false)
    {
        // Pushes point p, in game units, out of walls by casting eight probes in four rounds: the
        // two diagonals with legs of width/√2, then the x axis and the z axis with reach width.
        // Each round casts both ways from the position the previous round produced, so later
        // rounds start from earlier corrections. Returns true if any probe met a wall; next holds
        // the adjusted x and z with p's y.
        int num0 = -1;
        bool flag = false;	// 全てのチェックでトータルの直角座標判定用

        bool c1, c2;
        Vector3 target1, target1_right, target1_left;
        Vector3 plus0 = Vector3.zero;
        Vector3 minus0 = Vector3.zero;
        RaycastHit hit, hit2;

        // Legs of width/√2 on x and z give each diagonal probe a total reach of width; width 15
        // gives legs of about 10.61.
        float work0 = width / 1.4142135f;  // 1.4142135f = √2

        target1 = p;  // right/left p + [third_vec]
        next = p;
        // xz
        c1 = c2 = false;
        target1_right.x = target1.x + work0;
        target1_right.y = target1.y;
        target1_right.z = target1.z + work0;
        if (move.UnityCheckHit(colselect, colflag, target1, target1_right, out hit, false, pass, on_tarapflag))
        {
            // The two bounds accept only surfaces steep enough to be walls, whether facing up or
            // down. With slope 0.5, a normal.y of 0.3 or -0.3 counts, while 0.8 and -0.8 do not.
            if (hit.normal.y < slope)
            {
                if (hit.normal.y > -slope)
                {	// -slopeと+slopeがある理由がわかりませぬ
                    c1 = true;
                    flag = true;
                    plus0 = Conversion.ToDQ8Pos(hit.point);
                }
            }
        }

        target1_left.x = target1.x - work0;
        target1_left.y = target1.y;
        target1_left.z = target1.z - work0;
        if (move.UnityCheckHit(colselect, colflag, target1, target1_left, out hit2, false, pass, on_tarapflag))
        {
            if (hit2.normal.y < slope)
            {
                if (hit2.normal.y > -slope)
                {	// -slopeと+slopeがある理由がわかりませぬ
                    flag = true;
                    c2 = true;
                    minus0 = Conversion.ToDQ8Pos(hit2.point);
                }
            }
        }

        if (c1 && c2)
        {
            // With walls on both sides, the point is centred between the two contacts. With one
            // wall, it is placed one diagonal leg back from the contact on each axis, a full probe
            // reach away.
            next.x = (plus0.x + minus0.x) * 0.5f;
            next.z = (plus0.z + minus0.z) * 0.5f;
        }
        else
        {
            if (c1)
            {
                next.x = plus0.x - work0;
                next.z = plus0.z - work0;
            }
            if (c2)
            {
                next.x = minus0.x + work0;
                next.z = minus0.z + work0;
            }
        }
        // Each round starts from the previous round's result. target1.y is never changed, so every
        // probe runs at p's height.
        target1 = next;

        // zx
        c1 = c2 = false;
        // The second diagonal pair runs along (+1,-1) and (-1,+1) in xz, perpendicular to the
        // first pair.
        target1_right.x = target1.x + work0;
        target1_right.y = target1.y;
        target1_right.z = target1.z - work0;
        if (move.UnityCheckHit(colselect, colflag, target1, target1_right, out hit, false, pass, on_tarapflag))
        {
            if (hit.normal.y < slope)
            {
                if (hit.normal.y > -slope)
                {	// -slopeと+slopeがある理由がわかりませぬ
                    c1 = true;
                    flag = true;
                    plus0 = Conversion.ToDQ8Pos(hit.point);
                }
            }
        }

        target1_left.x = target1.x - work0;
        target1_left.y = target1.y;
        target1_left.z = target1.z + work0;
        if (move.UnityCheckHit(colselect, colflag, target1, target1_left, out hit2, false, pass, on_tarapflag))
        {
            if (hit2.normal.y < slope)
            {
                if (hit2.normal.y > -slope)
                {	// -slopeと+slopeがある理由がわかりませぬ
                    flag = true;
                    c2 = true;
                    minus0 = Conversion.ToDQ8Pos(hit2.point);
                }
            }
        }

        if (c1 && c2)
        {
            next.x = (plus0.x + minus0.x) * 0.5f;
            next.z = (plus0.z + minus0.z) * 0.5f;
        }
        else
        {
            if (c1)
            {
                next.x = plus0.x - work0;
                next.z = plus0.z + work0;
            }
            if (c2)
            {
                next.x = minus0.x + work0;
                next.z = minus0.z - work0;
            }
        }
        target1 = next;

        // x
        c1 = c2 = false;
        target1_right.x = target1.x + width;
        target1_right.y = target1.y;
        target1_right.z = target1.z;
        if (move.UnityCheckHit(colselect, colflag, target1, target1_right, out hit, false, pass, on_tarapflag))
        {
            if (hit.normal.y < slope)
            {
                if (hit.normal.y > -slope)
                {	// -slopeと+slopeがある理由がわかりませぬ
                    c1 = true;
                    flag = true;
                    plus0 = Conversion.ToDQ8Pos(hit.point);
                }
            }
        }

        target1_left.x = target1.x - width;
        target1_left.y = target1.y;
        target1_left.z = target1.z;
        if (move.UnityCheckHit(colselect, colflag, target1, target1_left, out hit2, false, pass, on_tarapflag))
        {
            if (hit2.normal.y < slope)
            {
                if (hit2.normal.y > -slope)
                {	// -slopeと+slopeがある理由がわかりませぬ
                    flag = true;
                    c2 = true;
                    minus0 = Conversion.ToDQ8Pos(hit2.point);
                }
            }
        }

        if (c1 && c2)
        {
            // Example with width 15: walls at x 100 and 125 give 112.5, while a lone wall at 125
            // on the +x side gives 110.
            next.x = (plus0.x + minus0.x) * 0.5f;
        }
        else
        {
            if (c1)
            {
                next.x = plus0.x - width;
            }
            if (c2)
            {
                next.x = minus0.x + width;
            }
        }
        target1 = next;

        // z
        c1 = c2 = false;
        target1_right.x = target1.x;
        target1_right.y = target1.y;
        target1_right.z = target1.z + width;
        if (move.UnityCheckHit(colselect, colflag, target1, target1_right, out hit, false, pass, on_tarapflag))
        {
            if (hit.normal.y < slope)
            {
                if (hit.normal.y > -slope)
                {	// -slopeと+slopeがある理由がわかりませぬ
                    c1 = true;
                    flag = true;
                    plus0 = Conversion.ToDQ8Pos(hit.point);
                }
            }
        }

        target1_left.x = target1.x;
        target1_left.y = target1.y;
        target1_left.z = target1.z - width;
        if (move.UnityCheckHit(colselect, colflag, target1, target1_left, out hit2, false, pass, on_tarapflag))
        {
            if (hit2.normal.y < slope)
            {
                if (hit2.normal.y > -slope)
                {	// -slopeと+slopeがある理由がわかりませぬ
                    flag = true;
                    c2 = true;
                    minus0 = Conversion.ToDQ8Pos(hit2.point);
                }
            }
        }

        if (c1 && c2)
        {
            // plus0 and minus0 carry over from earlier rounds, but each is read only when this
            // round's c1 or c2 set it afresh.
            next.z = (plus0.z + minus0.z) * 0.5f;
        }
        else
        {
            if (c1)
            {
                next.z = plus0.z - width;
            }
            if (c2)
            {
                next.z = minus0.z + width;
            }
        }

        return flag;
    }  // UnityCheckWidth


    /// <summary>
    /// Maps a collision selection to the Unity layer mask used by the casts in this class. CAMERA
    /// and CHARA both include layer 23. NONE gives 0, so a cast using it hits nothing, and any
    /// other value asserts in development and also yields 0.
    /// </summary>
    public static int UnityGetLayerMask(COL_SELECT colselect)
    {

        int mask = 0;
        switch (colselect)
        {
            case COL_SELECT.NONE:
                mask = 0;
                break;
            case COL_SELECT.CAMERA:
                mask = (1 << 23) | (1 << 24);
                break;
            case COL_SELECT.CHARA:
                mask = (1 << 22) | (1 << 23);
                break;
            case COL_SELECT.TILE:
                mask = (1 << 26);
                break;
            default:
                Debug.Assert(false);
                break;
        }
        return mask;
    }
}
