/*
 * Static geometry helpers that take plain positions and return derived ones. They build view "box"
 * matrices from a position and a target, compute projection rates of a point against a segment in
 * full space or through the ZX helpers, and find the nearest point on a segment or triangle.
 * Nearest-point queries run through a chain: NearPointTriangle gets a normal from
 * sollarex_vct.TriangleNormal, __NearPointTriangle tests each edge with DetTriangle, and
 * __NearPointOut clamps along edges using ProjectLine rates. The class holds no mutable state; the
 * only shared value is the ZEROf threshold, and all vector arithmetic is delegated to
 * sollarex_vct.
 */
using UnityEngine;


public static class sollarex_cal
{
   static sollarex_cal()
   {
   }

   /// <summary>
   /// Threshold below which a value from DistPointPoint2 or DistPointPointZX2 is treated as zero.
   /// The view-matrix builders use it to catch a position that coincides with its target, and the
   /// ProjectLine overloads use it to avoid dividing by a near-zero segment value.
   /// </summary>
   const float ZEROf = 0.00001f;

   public static float __mada__ParabolaTime(
      float _p0, float _p1, float _grv, float _time)
   {
      return 0;
   }
   
   /// <summary>
   /// Builds a four-row view box in which slot 0 is the axis from the midpoint of _pos/_trg toward
   /// _trg, slot 1 is a side row of length _horz, slot 2 is a world-vertical row of length _vert,
   /// and slot 3 is the midpoint itself. The Y and Z variants use the same steps but place the
   /// axis, side and vertical rows in different slots. This is the only variant that takes Vector4
   /// inputs directly.
   /// </summary>
   public static void GetViewMatrixX(
      out Matrix4x4 _box,
      Vector4 _pos,
      Vector4 _trg,
      float _horz,
      float _vert)
   {
      // Scratch rows filled in place and handed to CopyMatrix at the end; the slot chosen for each
      // row defines the layout of the returned matrix.
      Vector4[] mtx = new Vector4[4];
      {
         // A fixed rate of 0.5 gives the midpoint between position and target, so the result is
         // the same whichever of the two is the "from" point.
         sollarex_vct.InterVector(out mtx[3],
            _pos, _trg, 0.5f);
         // Axis row is target minus midpoint, which is half of the pos-to-trg vector. For example,
         // pos (0,0,0) and trg (4,0,0) give a midpoint of (2,0,0) and an axis of (2,0,0).
         sollarex_vct.SubVector(out mtx[0],
            _trg, mtx[3]);
         // Direction rows carry w = 0 and the midpoint row carries w = 1, so the position row
         // stays distinct from the direction rows whatever w the inputs had.
         mtx[0].w = 0.0f;
         mtx[3].w = 1.0f;

         // When position and target nearly coincide the axis has no usable direction, so both
         // other rows simply take the tiny axis value instead of going through the outer product.
         // In that case all three direction rows are equal.
         if (DistPointPoint2((sceVu0FVECTOR)mtx[0]) < ZEROf) {
            mtx[1] = mtx[0];
            mtx[2] = mtx[0];
         } else {
            // The vertical row is always world Y scaled by _vert. It is not adjusted against the
            // axis, so it is perpendicular to the axis only when pos and trg lie at the same
            // height.
            mtx[2] = new Vector4(
               0.0f, _vert, 0.0f, 0.0f);
            // The side row comes from OuterProduct of the vertical row and the axis. If pos-to-trg
            // is parallel to world Y, the ZEROf check above still passes. The outer product is
            // then zero, and the result depends on how sollarex_vct.Normalize treats a zero
            // vector.
            sollarex_vct.OuterProduct(out mtx[1],
               mtx[2], mtx[0]);
            // The Vector3 cast drops w before normalizing, so the side row's w is whatever
            // Normalize writes, not the w of the outer product.
            sollarex_vct.Normalize(out mtx[1],
               (Vector3)(mtx[1]));
            // Normalizing first makes the side row's length depend only on _horz, not on the
            // distance between pos and trg.
            sollarex_vct.ScaleVector(out mtx[1],
               mtx[1], _horz);
         }
      }
      // Writes the four rows into the output matrix; every path above has assigned all four slots
      // before this call.
      sollarex_vct.CopyMatrix(out _box, ref mtx);
   }

   /// <summary>
   /// Same construction as GetViewMatrixX but with the axis in slot 1, the world-vertical row in
   /// slot 0, and the side row in slot 2. The outer product order is therefore vertical then axis,
   /// as in the X variant. The midpoint remains in slot 3.
   /// </summary>
   public static void GetViewMatrixY(
      out Matrix4x4 _box,
      sceVu0FVECTOR _pos,
      sceVu0FVECTOR _trg,
      float _horz,
      float _vert)
   {
      // The inputs are cast to Vector4 for sollarex_vct, and the cast back to sceVu0FVECTOR is
      // needed only for DistPointPoint2.
      Vector4[] mtx = new Vector4[4];
      {
         sollarex_vct.InterVector(out mtx[3],
            (Vector4)(_pos), (Vector4)(_trg), 0.5f);
         sollarex_vct.SubVector(out mtx[1],
            (Vector4)(_trg), mtx[3]);
         mtx[1].w = 0.0f;
         mtx[3].w = 1.0f;

         // Degenerate axis (pos about equal to trg): slots 0 and 2 both receive the axis value, so
         // no outer product or normalization is attempted.
         if (DistPointPoint2((sceVu0FVECTOR)mtx[1]) < ZEROf) {
            mtx[2] = mtx[1];
            mtx[0] = mtx[1];
         } else {
            // The world-vertical row goes into slot 0 here, unlike the X variant, where it
            // occupies slot 2.
            mtx[0] = new Vector4(
               0.0f, _vert, 0.0f, 0.0f);
            sollarex_vct.OuterProduct(out mtx[2],
               mtx[0], mtx[1]);
            sollarex_vct.Normalize(out mtx[2],
               (Vector3)(mtx[2]));
            sollarex_vct.ScaleVector(out mtx[2],
               mtx[2], _horz);
         }
      }
      sollarex_vct.CopyMatrix(out _box, ref mtx);
   }

   /// <summary>
   /// Z layout, used by GetViewBox and GetViewBoxZ. Slot 2 is the axis, slot 1 the world-vertical
   /// row, slot 0 the side row from OuterProduct(vertical, axis), and slot 3 the midpoint. Example:
   /// pos (0,0,0), trg (4,0,0), _horz 2, _vert 3 give slot 3 = (2,0,0,1), slot 2 = (2,0,0,0), and
   /// slot 1 = (0,3,0,0). Slot 0 is then the normalized outer product scaled by 2.
   /// </summary>
   public static void GetViewMatrixZ(
      out Matrix4x4 _box,
      sceVu0FVECTOR _pos,
      sceVu0FVECTOR _trg,
      float _horz,
      float _vert)
   {
      Vector4[] mtx = new Vector4[4];
      {
         sollarex_vct.InterVector(out mtx[3],
            (Vector4)(_pos), (Vector4)(_trg), 0.5f);
         sollarex_vct.SubVector(out mtx[2],
            (Vector4)(_trg), mtx[3]);
         mtx[2].w = 0.0f;
         mtx[3].w = 1.0f;

         // Near-coincident pos and trg collapse slots 0 and 1 onto the axis value, exactly as in
         // the other two variants.
         if (DistPointPoint2((sceVu0FVECTOR)mtx[2]) < ZEROf) {
            mtx[0] = mtx[2];
            mtx[1] = mtx[2];
         } else {
            // Vertical row of length _vert along world Y, in slot 1 for this layout.
            mtx[1] = new Vector4(
               0.0f, _vert, 0.0f, 0.0f);
            // The side row is built from the vertical and axis rows, so both must be assigned
            // before this call.
            sollarex_vct.OuterProduct(out mtx[0],
               mtx[1], mtx[2]);
            sollarex_vct.Normalize(out mtx[0],
               (Vector3)(mtx[0]));
            sollarex_vct.ScaleVector(out mtx[0],
               mtx[0], _horz);
         }
         // Unlike the X and Y variants, the copy sits inside the inner block, but it still runs
         // after both branches, so the output is assigned on every path.
         sollarex_vct.CopyMatrix(out _box, ref mtx);
      }
   }

   /// <summary>
   /// Default view box: delegates to the Z layout, so it returns the same matrix as GetViewBoxZ for
   /// the same arguments.
   /// </summary>
   public static void GetViewBox(
      out Matrix4x4 _box,
      sceVu0FVECTOR _pos,
      sceVu0FVECTOR _trg,
      float _horz,
      float _vert)
   {
      GetViewMatrixZ(out _box, _pos, _trg, _horz, _vert);
   }

   /// <summary>
   /// Converts the sceVu0FVECTOR inputs to Vector4 because GetViewMatrixX is the only builder
   /// declared with Vector4 parameters.
   /// </summary>
   public static void GetViewBoxX(
      out Matrix4x4 _box,
      sceVu0FVECTOR _pos,
      sceVu0FVECTOR _trg,
      float _horz,
      float _vert)
   {
      GetViewMatrixX(out _box,
         (Vector4)(_pos), (Vector4)(_trg), _horz, _vert);
   }

   /// <summary>
   /// Thin wrapper selecting the Y layout (axis in slot 1).
   /// </summary>
   public static void GetViewBoxY(
      out Matrix4x4 _box,
      sceVu0FVECTOR _pos,
      sceVu0FVECTOR _trg,
      float _horz,
      float _vert)
   {
      GetViewMatrixY(out _box, _pos, _trg, _horz, _vert);
   }

   /// <summary>
   /// Thin wrapper selecting the Z layout (axis in slot 2); identical in effect to GetViewBox.
   /// </summary>
   public static void GetViewBoxZ(
      out Matrix4x4 _box,
      sceVu0FVECTOR _pos,
      sceVu0FVECTOR _trg,
      float _horz,
      float _vert)
   {
      GetViewMatrixZ(out _box, _pos, _trg, _horz, _vert);
   }

   public static void __mada__GetViewPipe(
      Matrix4x4       _box,
      sceVu0FVECTOR   _pos,
      sceVu0FVECTOR   _trg,
      float           _horz,
      float           _vert)
   {
   }

   public static void __mada__GetViewPipeX(
      Matrix4x4       _box,
      sceVu0FVECTOR   _pos,
      sceVu0FVECTOR   _trg,
      float           _horz,
      float           _vert)
   {
   }

   public static void __mada__GetViewPipeY(
      Matrix4x4       _box,
      sceVu0FVECTOR   _pos,
      sceVu0FVECTOR   _trg,
      float           _horz,
      float           _vert)
   {
   }

   public static void __mada__GetViewPipeZ(
      Matrix4x4       _box,
      sceVu0FVECTOR   _pos,
      sceVu0FVECTOR   _trg,
      float           _horz,
      float           _vert)
   {
   }

   public static void __mada__GetViewBall(
      Matrix4x4       _box,
      sceVu0FVECTOR   _pos,
      sceVu0FVECTOR   _trg,
      float           _horz,
      float           _vert)
   {
   }

   public static void __mada__GetViewBallX(
      Matrix4x4       _box,
      sceVu0FVECTOR   _pos,
      sceVu0FVECTOR   _trg,
      float           _horz,
      float           _vert)
   {
   }

   public static void __mada__GetViewBallY(
      Matrix4x4       _box,
      sceVu0FVECTOR   _pos,
      sceVu0FVECTOR   _trg,
      float           _horz,
      float           _vert)
   {
   }

   public static void __mada__GetViewBallZ(
      Matrix4x4       _box,
      sceVu0FVECTOR   _pos,
      sceVu0FVECTOR   _trg,
      float           _horz,
      float           _vert)
   {
   }

   public static void __mada__GetOrthogonalMatrixX(
      Matrix4x4   _box,
      sceVu0FVECTOR   _pos,
      sceVu0FVECTOR   _trg,
      float           _horz,
      float           _vert)
   {
   }

   public static void __mada__GetOrthogonalMatrixY(
      Matrix4x4   _box,
      sceVu0FVECTOR   _pos,
      sceVu0FVECTOR   _trg,
      float           _horz,
      float           _vert)
   {
   }

   public static void __mada__GetOrthogonalMatrixZ(
      Matrix4x4   _box,
      sceVu0FVECTOR   _pos,
      sceVu0FVECTOR   _trg,
      float           _horz,
      float           _vert)
   {
   }

   public static void __mada__GetOrthogonalBox(
      Matrix4x4   _box,
      sceVu0FVECTOR   _pos,
      sceVu0FVECTOR   _trg,
      float           _horz,
      float           _vert)
   {
   }

   public static void __mada__GetOrthogonalBoxX(
      Matrix4x4   _box,
      sceVu0FVECTOR   _pos,
      sceVu0FVECTOR   _trg,
      float           _horz,
      float           _vert)
   {
   }

   public static void __mada__GetOrthogonalBoxY(
      Matrix4x4   _box,
      sceVu0FVECTOR   _pos,
      sceVu0FVECTOR   _trg,
      float           _horz,
      float           _vert)
   {
   }

   public static void __mada__GetOrthogonalBoxZ(
      Matrix4x4   _box,
      sceVu0FVECTOR   _pos,
      sceVu0FVECTOR   _trg,
      float           _horz,
      float           _vert)
   {
   }

   public static void __mada__GetOrthogonalPipe(
      Matrix4x4   _box,
      sceVu0FVECTOR   _pos,
      sceVu0FVECTOR   _trg,
      float           _horz,
      float           _vert)
   {
   }

   public static void __mada__GetOrthogonalPipeX(
      Matrix4x4   _box,
      sceVu0FVECTOR   _pos,
      sceVu0FVECTOR   _trg,
      float           _horz,
      float           _vert)
   {
   }

   public static void __mada__GetOrthogonalPipeY(
      Matrix4x4   _box,
      sceVu0FVECTOR   _pos,
      sceVu0FVECTOR   _trg,
      float           _horz,
      float           _vert)
   {
   }

   public static void __mada__GetOrthogonalPipeZ(
      Matrix4x4   _box,
      sceVu0FVECTOR   _pos,
      sceVu0FVECTOR   _trg,
      float           _horz,
      float           _vert)
   {
   }

   public static void __mada__GetOrthogonalBall(
      Matrix4x4   _box,
      sceVu0FVECTOR   _pos,
      sceVu0FVECTOR   _trg,
      float           _horz,
      float           _vert)
   {
   }

   public static void __mada__GetOrthogonalBallX(
      Matrix4x4   _box,
      sceVu0FVECTOR   _pos,
      sceVu0FVECTOR   _trg,
      float           _horz,
      float           _vert)
   {
   }

   public static void __mada__GetOrthogonalBallY(
      Matrix4x4   _box,
      sceVu0FVECTOR   _pos,
      sceVu0FVECTOR   _trg,
      float           _horz,
      float           _vert)
   {
   }

   public static void __mada__GetOrthogonalBallZ(
      Matrix4x4   _box,
      sceVu0FVECTOR   _pos,
      sceVu0FVECTOR   _trg,
      float           _horz,
      float           _vert)
   {
   }

   public static void __mada__CrossEllipse(
      sceVu0FVECTOR    _a,
      sceVu0FVECTOR    _b,
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _q)
   {
   }

   public static bool __mada__IsOnLine(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1)
   {
      return false;
   }

   public static bool __mada__IsOnTriangle(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _t0,
      sceVu0FVECTOR    _t1,
      sceVu0FVECTOR    _t2)
   {
      return false;
   }

   public static bool __mada__IsOnTriangle(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _t0,
      sceVu0FVECTOR    _t1,
      sceVu0FVECTOR    _t2,
      sceVu0FVECTOR    _nrm)
   {
      return false;
   }

   public static bool __mada__IsOnSphere(
      sceVu0FVECTOR    _p,
      float            _r)
   {
      return false;
   }

   public static bool __mada__IsOnSphere(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _c,
      float            _r)
   {
      return false;
   }

   public static bool __mada__IsOnPipe(
      sceVu0FVECTOR    _p,
      float            _r,
      float            _h)
   {
      return false;
   }

   public static bool __mada__IsOnBox(
         sceVu0FVECTOR        _p,
         float         _x,
         float         _y,
         float         _z)
   {
      return false;
   }

   public static bool __mada__IsInsideLine(
      float    _t)
   {
      return false;
   }

   public static bool __mada__IsInsideLine(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1)
   {
      return false;
   }

   public static bool __mada__IsInsideTriangle(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _t0,
      sceVu0FVECTOR    _t1,
      sceVu0FVECTOR    _t2)
   {
      return false;
   }

   public static bool __mada__IsInsideTriangle(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _t0,
      sceVu0FVECTOR    _t1,
      sceVu0FVECTOR    _t2,
      sceVu0FVECTOR    _nrm)
   {
      return false;
   }

   public static bool __mada__IsInsideSphere(
      sceVu0FVECTOR    _p,
      float            _r)
   {
      return false;
   }

   public static bool __mada__IsInsideSphere(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _c,
      float            _r)
   {
      return false;
   }

   public static bool __mada__IsInsidePipe(
      sceVu0FVECTOR    _p,
      float            _r,
      float            _h)
   {
      return false;
   }

   public static bool __mada__IsInsideBox(
      sceVu0FVECTOR     _p,
      float            _x,
      float            _y,
      float            _z)
   {
      return false;
   }

   public static float __mada__ProjectValue(
      float    _q,
      float    _q0,
      float    _q1)
   {
      return 0;
   }

   /// <summary>
   /// Projection rate for a segment given by two points already expressed relative to the query
   /// point. The numerator comes from sollarex_vct.InnerProduct(_q0, _q1, _q0), and the denominator
   /// is DistPointPoint2 between the two ends. The rate is used by callers where 0 and 1 mark the
   /// segment's ends: NearPointLineZX clamps it to that range, and __NearPointOut branches on it.
   /// </summary>
   public static float ProjectLine(
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
      // Only the segment's own ends feed the denominator, so the same L serves any query once the
      // ends are translated.
      float    L = (DistPointPoint2(_q0, _q1));

      // Ends closer than ZEROf, and any negative L, give a rate of 0 instead of dividing by a
      // near-zero value. A degenerate segment therefore resolves to whichever end a rate of 0
      // selects in the caller.
      if (L < ZEROf) {
         return 0.0f;
      }

      // The result is not clamped here; values below 0 or above 1 signal that the projection falls
      // outside the segment, and callers rely on that to choose an end or an adjacent edge.
      return ((sollarex_vct.InnerProduct(
         _q0, _q1, _q0)) / L);
   }

   public static float __mada__ProjectLineX(
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
      return 0;
   }

   public static float __mada__ProjectLineY(
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
      return 0;
   }

   public static float __mada__ProjectLineZ(
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
      return 0;
   }

   public static float __mada__ProjectLineXY(
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
      return 0;
   }

   public static float __mada__ProjectLineYZ(
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
      return 0;
   }

   /// <summary>
   /// ZX counterpart of the two-point ProjectLine: the same rate formula, built on
   /// DistPointPointZX2 and sollarex_vct.InnerProductZX.
   /// </summary>
   public static float ProjectLineZX(
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
      float    L = (DistPointPointZX2(_q0, _q1));

      // The guard uses the absolute value, so only results within ZEROf of zero return 0. This
      // differs from the full-space overload, which also returns 0 for every negative L.
      if (Mathf.Abs(L) < ZEROf) {
         return 0.0f;
      }

      // As with ProjectLine, the rate is left unclamped for callers to interpret.
      return ((sollarex_vct.InnerProductZX(
         _q0, _q1, _q0)) / L);
   }

   public static void __mada__ProjectLine(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1,
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
   }

   public static void __mada__ProjectLineX(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1,
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
   }

   public static void __mada__ProjectLineY(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1,
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
   }

   public static void __mada__ProjectLineZ(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1,
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
   }

   public static void __mada__ProjectLineXY(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1,
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
   }

   public static void __mada__ProjectLineYZ(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1,
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
   }

   public static void __mada__ProjectLineZX(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1,
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
   }

   /// <summary>
   /// Rate of point _q against the segment _q0 to _q1. Subtracting _q from both ends puts _q at the
   /// origin, so the two-point overload can work on the translated ends alone.
   /// </summary>
   public static float ProjectLine(
      sceVu0FVECTOR    _q,
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
      sceVu0FVECTOR    v0;
      // Both ends must be translated by the same _q; shifting only one would change the segment
      // itself, not just its frame.
      sollarex_vct.SubVector(out v0, (Vector4)(_q0), (Vector4)(_q));
      sceVu0FVECTOR    v1;
      sollarex_vct.SubVector(out v1, (Vector4)(_q1), (Vector4)(_q));

      // v0 and v1 are sceVu0FVECTOR, so overload resolution picks the two-argument ProjectLine
      // rather than recursing into this one.
      return ProjectLine(v0, v1);
   }

   public static float __mada__ProjectLineX(
      sceVu0FVECTOR    _q,
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
      return 0;
   }

   public static float __mada__ProjectLineY(
      sceVu0FVECTOR    _q,
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
      return 0;
   }

   public static float __mada__ProjectLineZ(
      sceVu0FVECTOR    _q,
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
      return 0;
   }

   public static float __mada__ProjectLineXY(
      sceVu0FVECTOR    _q,
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
      return 0;
   }

   public static float __mada__ProjectLineYZ(
      sceVu0FVECTOR    _q,
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
      return 0;
   }

   /// <summary>
   /// ZX version of the three-point ProjectLine, used by NearPointLineZX. It translates both ends
   /// by _q and defers to the two-point ProjectLineZX.
   /// </summary>
   public static float ProjectLineZX(
      sceVu0FVECTOR    _q,
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
      sceVu0FVECTOR    v0;
      sollarex_vct.SubVector(out v0, (Vector4)(_q0), (Vector4)(_q));
      sceVu0FVECTOR    v1;
      sollarex_vct.SubVector(out v1, (Vector4)(_q1), (Vector4)(_q));

      return ProjectLineZX(v0, v1);
   }

   public static void __mada__ProjectLine(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1,
      sceVu0FVECTOR    _q,
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
   }

   public static void __mada__ProjectLineX(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1,
      sceVu0FVECTOR    _q,
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
   }

   public static void __mada__ProjectLineY(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1,
      sceVu0FVECTOR    _q,
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
   }

   public static void __mada__ProjectLineZ(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1,
      sceVu0FVECTOR    _q,
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
   }

   public static void __mada__ProjectLineXY(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1,
      sceVu0FVECTOR    _q,
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
   }

   public static void __mada__ProjectLineYZ(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1,
      sceVu0FVECTOR    _q,
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
   }

   public static void __mada__ProjectLineZX(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1,
      sceVu0FVECTOR    _q,
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1)
   {
   }

   public static void __mada__ProjectTriangle(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1,
      sceVu0FVECTOR    _p2,
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1,
      sceVu0FVECTOR    _q2)
   {
   }

   public static void __mada__ProjectTriangle(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1,
      sceVu0FVECTOR    _p2,
      sceVu0FVECTOR    _q,
      sceVu0FVECTOR    _q0,
      sceVu0FVECTOR    _q1,
      sceVu0FVECTOR    _q2)
   {
   }

   public static void __mada__ProjectSpace(
      sceVu0FVECTOR    _p,
      Matrix4x4 _spc,
      Matrix4x4 _sqc)
   {
   }

   public static void __mada__ProjectSpace(
      sceVu0FVECTOR    _p,
      Matrix4x4 _spc,
      Matrix4x4 _sqc,
      Matrix4x4 _sqi)
   {
   }

   public static void __mada__ProjectSpace(
      sceVu0FVECTOR    _p,
      Matrix4x4 _spc,
      sceVu0FVECTOR    _q,
      Matrix4x4 _sqc)
   {
   }

   public static void __mada__ProjectSpace(
      sceVu0FVECTOR    _p,
      Matrix4x4 _spc,
      sceVu0FVECTOR    _q,
      Matrix4x4 _sqc,
      Matrix4x4 _sqi)
   {
   }

   public static void __mada__ProjectBall(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _n,
      Matrix4x4 _bpc,
      Matrix4x4 _bqc)
   {
   }

   public static void __mada__ProjectBall(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _n,
      Matrix4x4 _bpc,
      Matrix4x4 _bqc,
      Matrix4x4 _bqi)
   {
   }

   public static void __mada__ProjectBall(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _n,
      Matrix4x4 _bpc,
      sceVu0FVECTOR    _q,
      Matrix4x4 _bqc)
   {
   }

   public static void __mada__ProjectBall(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _n,
      Matrix4x4 _bpc,
      sceVu0FVECTOR    _q,
      Matrix4x4 _bqc,
      Matrix4x4 _bqi)
   {
   }

   /// <summary>
   /// Nearest point when _p lies outside one edge (_l0, _l1) of a triangle. _o0 and _o1 name the
   /// opposite vertex, and every caller here passes the same vertex for both. The rate along the
   /// failing edge decides the outcome. If the rate falls before _l0, the edge from _o0 to _l0 is
   /// tested; if it falls beyond _l1, the edge from _l1 to the opposite vertex is tested. Otherwise
   /// the point on the failing edge itself is used.
   /// </summary>
   public static void __NearPointOut(
      out sceVu0FVECTOR        _pos,
      sceVu0FVECTOR    _o0,
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1,
      sceVu0FVECTOR    _o1,
      sceVu0FVECTOR    _p)
   {
      // Rate of _p along the failing edge; below 0 means past the _l0 end, and above 1 means past
      // the _l1 end.
      float    rateL = ProjectLine(_p, _l0, _l1);

      if (rateL < 0.0f) {
         // Past _l0, so the adjacent edge that meets the failing edge at _l0 is tried, running
         // from the opposite vertex toward _l0.
         float    rateR = ProjectLine(_p, _o0, _l0);

         // A rate above 1 on that edge lies beyond _l0 too, so the nearest point is the shared
         // vertex _l0 itself.
         if (rateR > 1.0f) {
            sollarex_vct.CopyVector1(out _pos,
                _l0);
         } else {
            // This follows the pattern used throughout: a rate from ProjectLine(p, A, B) is fed to
            // InterVector1 with the ends swapped as (B, A). Keep that pairing if either call
            // changes.
            sollarex_vct.InterVector1(out _pos,
               _l0,
               _o0,
               rateR);
         }
      } else if (rateL > 1.0f) {
         // Past _l1, so the adjacent edge that meets the failing edge at _l1 is tried, this time
         // running from _l1 toward the opposite vertex.
         float    rateR = ProjectLine(_p, _l1, _o0);

         // A rate below 0 on that edge lies before _l1, so the nearest point is the shared vertex
         // _l1.
         if (rateR < 0.0f) {
            sollarex_vct.CopyVector1(out _pos,
               _l1);
         } else {
            // Interpolates using _o1, the second name for the opposite vertex; it matches _o0 in
            // all the calls shown.
            sollarex_vct.InterVector1(out _pos,
               _o1,
               _l1,
               rateR);
         }
      } else {
         // Rate within [0, 1], so the nearest point lies on the failing edge, with the ends
         // swapped as (_l1, _l0) per the ProjectLine/InterVector1 convention.
         sollarex_vct.InterVector1(out _pos,
            _l1,
            _l0,
            rateL);
      }
   }

   public static void __mada__NearPointLine(
      sceVu0FVECTOR    _pos,
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1)
   {
   }

   public static void __mada__NearPointLineX(
      sceVu0FVECTOR    _pos,
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1)
   {
   }

   public static void __mada__NearPointLineY(
      sceVu0FVECTOR    _pos,
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1)
   {
   }

   public static void __mada__NearPointLineZ(
      sceVu0FVECTOR    _pos,
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1)
   {
   }

   public static void __mada__NearPointLineXY(
      sceVu0FVECTOR    _pos,
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1)
   {
   }

   public static void __mada__NearPointLineYZ(
      sceVu0FVECTOR    _pos,
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1)
   {
   }

   public static void __mada__NearPointLineZX(
      sceVu0FVECTOR    _pos,
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1)
   {
   }

   public static void __mada__NearPointLine(
      sceVu0FVECTOR    _pos,
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1,
      sceVu0FVECTOR    _p)
   {
   }

   public static void __mada__NearPointLineX(
      sceVu0FVECTOR    _pos,
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1,
      sceVu0FVECTOR    _p)
   {
   }

   public static void __mada__NearPointLineY(
      sceVu0FVECTOR    _pos,
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1,
      sceVu0FVECTOR    _p)
   {
   }

   public static void __mada__NearPointLineZ(
      sceVu0FVECTOR    _pos,
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1,
      sceVu0FVECTOR    _p)
   {
   }

   public static void __mada__NearPointLineXY(
      sceVu0FVECTOR    _pos,
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1,
      sceVu0FVECTOR    _p)
   {
   }

   public static void __mada__NearPointLineYZ(
      sceVu0FVECTOR    _pos,
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1,
      sceVu0FVECTOR    _p)
   {
   }

   /// <summary>
   /// Nearest point on the segment _l0 to _l1 to _p, using the ZX projection. The rate is clamped
   /// to [0, 1] before interpolating, so the result never leaves the segment.
   /// </summary>
   public static void NearPointLineZX(
      out sceVu0FVECTOR    _pos,
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1,
      sceVu0FVECTOR    _p)
   {
      // The unclamped rate can be any float; a degenerate segment yields 0 from ProjectLineZX.
      float    rate_lp = ProjectLineZX(_p, _l0, _l1);

      sceVu0FVECTOR    o = _l1;
      sceVu0FVECTOR             v  = _l0;

      float  rate;

      // Clamping examples: a rate of -0.2 becomes 0, 1.25 becomes 1, and 0.6 passes through
      // unchanged. The exact values 0 and 1 also land on their own ends.
      if (rate_lp <= 0.0f) {
         rate = 0.0f;
      } else if (rate_lp >= 1.0f) {
         rate = 1.0f;
      } else {
         rate = rate_lp;
      }
      
      // The ends are passed as (_l1, _l0), the reverse of their order in the projection, following
      // the same convention as __NearPointOut.
      sollarex_vct.InterVector1(out _pos, o, v, rate);
   }

   /// <summary>
   /// Nearest point on the triangle to the origin: it fixes the query point at (0,0,0,1), then runs
   /// the full six-argument search. Callers must express the triangle relative to their query
   /// point.
   /// </summary>
   public static void __NearPointTriangle(
      out sceVu0FVECTOR     _pos,
      sceVu0FVECTOR    _t0,
      sceVu0FVECTOR    _t1,
      sceVu0FVECTOR    _t2,
      sceVu0FVECTOR    _nrm)
   {
      // w = 1 marks the query as a position, matching the w convention used for positions
      // elsewhere in this class.
      sceVu0FVECTOR p = new sceVu0FVECTOR( 0, 0, 0, 1 );

      __NearPointTriangle( out _pos, _t0, _t1, _t2, _nrm, p );
   }

   /// <summary>
   /// Entry point for the nearest point to the origin when no normal is at hand. It derives the
   /// normal from the three vertices with sollarex_vct.TriangleNormal and passes it on.
   /// </summary>
   public static void NearPointTriangle(
      out sceVu0FVECTOR    _pos,
      sceVu0FVECTOR    _t0,
      sceVu0FVECTOR    _t1,
      sceVu0FVECTOR    _t2)
   {
      sceVu0FVECTOR    q;
      // The normal depends on vertex order, and the edge tests in __NearPointTriangle read their
      // signs against it. Reordering the vertices therefore changes which side counts as inside.
      sollarex_vct.TriangleNormal(out q, _t0, _t1, _t2);

      __NearPointTriangle(out _pos, _t0, _t1, _t2, q);
   }

   /// <summary>
   /// Nearest point on triangle _t0, _t1, _t2 to _p, given the normal _nrm. Each edge is tested in
   /// turn with DetTriangle. The first edge with a negative result hands off to __NearPointOut,
   /// with the vertex opposite that edge as the extra corner. If no edge fails, _p is projected
   /// along the normal onto the triangle's plane.
   /// </summary>
   public static void __NearPointTriangle(
      out sceVu0FVECTOR    _pos,
      sceVu0FVECTOR    _t0,
      sceVu0FVECTOR    _t1,
      sceVu0FVECTOR    _t2,
      sceVu0FVECTOR    _nrm,
      sceVu0FVECTOR    _p)
   {
      sceVu0FVECTOR    T0 = _t0;
      sceVu0FVECTOR    T1 = _t1;
      sceVu0FVECTOR    T2 = _t2;

      sceVu0FVECTOR    q = _nrm;
      sceVu0FVECTOR    p = _p;

      // Edge T0 to T1 is checked first; the opposite vertex T2 is passed both before and after the
      // edge. A result of exactly 0 counts as inside, so points on an edge's boundary fall through
      // to the later tests.
      if ((sollarex_vct.DetTriangle(p, T0, T1, q)) < 0.0f) {
         __NearPointOut(out _pos,
            T2, T0, T1, T2, p);
         return;
      }
      // Edge T1 to T2, with T0 as the opposite vertex. This test is reached only if the first edge
      // passed, so the order of the three checks decides which edge wins near corners.
      if ((sollarex_vct.DetTriangle(p, T1, T2, q)) < 0.0f) {
         __NearPointOut(out _pos,
            T0, T1, T2, T0, p);
         return;
      }
      // Edge T2 to T0, with T1 as the opposite vertex; this is the last chance to route to an edge
      // before the plane projection.
      if ((sollarex_vct.DetTriangle(p, T2, T0, q)) < 0.0f) {
         __NearPointOut(out _pos,
            T1, T2, T0, T1, p);
         return;
      }

      sceVu0FVECTOR    v;
      // All three edge tests passed, so the normal is scaled by InnerProduct(p, T0, q) divided by
      // DistPointPoint2(q). This is float division: a zero-length normal gives non-finite
      // components rather than an exception, so callers must pass a non-degenerate normal.
      sollarex_vct.ScaleVector(out v,
         (Vector4)(q),
         (sollarex_vct.InnerProduct(p, T0, q))/
         (DistPointPoint2(q)));
      
      // Subtracting the scaled normal from p moves it along the normal direction onto the
      // triangle's plane, giving the result for the interior case.
      sollarex_vct.SubVector1(out _pos, p, v);
   }

   public static void __mada__NearPointTriangle(
      sceVu0FVECTOR    _pos,
      sceVu0FVECTOR    _t0,
      sceVu0FVECTOR    _t1,
      sceVu0FVECTOR    _t2,
      sceVu0FVECTOR    _p)
   {
   }

   public static void __mada____NearPointPolygon(
      sceVu0FVECTOR     _pos,
      sceVu0FVECTOR[] _pnt_lst,
      int                _pnt_num,
      sceVu0FVECTOR    _nrm)
   {
   }

   public static bool __mada__NearPointPolygon(
      sceVu0FVECTOR     _pos,
      sceVu0FVECTOR[] _pnt_lst,
      int                _pnt_num)
   {
      return false;
   }

   public static void __mada____NearPointPolygon(
      sceVu0FVECTOR     _pos,
      sceVu0FVECTOR[] _pnt_lst,
      int                _pnt_num,
      sceVu0FVECTOR    _nrm,
      sceVu0FVECTOR    _p)
   {
   }

   public static bool __mada__NearPointPolygon(
      sceVu0FVECTOR     _pos,
      sceVu0FVECTOR[] _pnt_lst,
      int                _pnt_num,
      sceVu0FVECTOR    _p)
   {
      return false;
   }

   public static void __mada__NearPointSphere(
      sceVu0FVECTOR    _pos,
      sceVu0FVECTOR    _mc,
      float            _pr)
   {
   }

   public static void __mada__NearPointSphere(
      sceVu0FVECTOR    _pos,
      sceVu0FVECTOR    _mc,
      float            _pr,
      sceVu0FVECTOR    _p)
   {
   }

   public static void __mada__NearPointBall(
      sceVu0FVECTOR    _pos,
      Matrix4x4 _mc)
   {
   }

   public static void __mada__NearPointBall(
      sceVu0FVECTOR    _pos,
      Matrix4x4 _mc,
      Matrix4x4 _mi)
   {
   }

   public static void __mada__NearPointBall(
      sceVu0FVECTOR    _pos,
      Matrix4x4 _mc,
      sceVu0FVECTOR    _p)
   {
   }

   public static void __mada__NearPointBall(
      sceVu0FVECTOR    _pos,
      Matrix4x4 _mc,
      Matrix4x4 _mi,
      sceVu0FVECTOR    _p)
   {
   }

   public static void __mada__NearLineLine(
      sceVu0FVECTOR    _l,
      sceVu0FVECTOR    _m,
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1,
      sceVu0FVECTOR    _m0,
      sceVu0FVECTOR    _m1)
   {
   }

   public static void __mada__NearLineTriangle(
      sceVu0FVECTOR    _l,
      sceVu0FVECTOR    _t,
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1,
      sceVu0FVECTOR    _t0,
      sceVu0FVECTOR    _t1,
      sceVu0FVECTOR    _t2,
      sceVu0FVECTOR    _nrm)
   {
   }

   public static void __mada__NearLineTriangle(
      sceVu0FVECTOR    _l,
      sceVu0FVECTOR    _t,
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1,
      sceVu0FVECTOR    _t0,
      sceVu0FVECTOR    _t1,
      sceVu0FVECTOR    _t2)
   {
   }
   
   public static void __mada__NearLineSphere(
      sceVu0FVECTOR    _l,
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1,
      sceVu0FVECTOR    _mc,
      float            _pr)
   {
   }

   public static void __mada__NearTriangleSphere(
      sceVu0FVECTOR    _t,
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _t0,
      sceVu0FVECTOR    _t1,
      sceVu0FVECTOR    _t2,
      sceVu0FVECTOR    _mc,
      float            _pr)
   {
   }
   
   public static void __mada__NearSphereSphere(
      sceVu0FVECTOR    _p,
      sceVu0FVECTOR    _q,
      sceVu0FVECTOR    _mc,
      float            _pr,
      sceVu0FVECTOR    _qc,
      float            _qr)
   {
   }

   public static float __mada__FarPointLine(
      sceVu0FVECTOR    _pos,
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1)
   {
      return 0;
   }

   public static float __mada__FarPointLine(
      sceVu0FVECTOR    _pos,
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1,
      sceVu0FVECTOR    _p)
   {
      return 0;
   }

   public static void __mada__FarPointTriangle(
      sceVu0FVECTOR    _pos,
      sceVu0FVECTOR    _t0,
      sceVu0FVECTOR    _t1,
      sceVu0FVECTOR    _t2)
   {
   }

   public static void __mada__FarPointTriangle(
      sceVu0FVECTOR    _pos,
      sceVu0FVECTOR    _t0,
      sceVu0FVECTOR    _t1,
      sceVu0FVECTOR    _t2,
      sceVu0FVECTOR    _p)
   {
   }

   public static bool __mada__FarPointPolygon(
      sceVu0FVECTOR     _pos,
      sceVu0FVECTOR[] _pnt_lst,
      int                _pnt_num)
   {
      return false;
   }

   public static bool __mada__FarPointPolygon(
      sceVu0FVECTOR     _pos,
      sceVu0FVECTOR[] _pnt_lst,
      int                _pnt_num,
      sceVu0FVECTOR    _p)
   {
      return false;
   }

   public static void __mada__FarPointBall(
      sceVu0FVECTOR    _pos,
      Matrix4x4 _mc)
   {
   }

   public static void __mada__FarPointBall(
      sceVu0FVECTOR    _pos,
      Matrix4x4 _mc,
      Matrix4x4 _mi)
   {
   }

   public static void __mada__FarPointBall(
      sceVu0FVECTOR    _pos,
      Matrix4x4 _mc,
      sceVu0FVECTOR    _p)
   {
   }

   public static void __mada__FarPointBall(
      sceVu0FVECTOR    _pos,
      Matrix4x4 _mc,
      Matrix4x4 _mi,
      sceVu0FVECTOR    _p)
   {
   }

   public static float __mada__DistPointPoint(
      sceVu0FVECTOR    _p)
   {
      return 0;
   }

   public static float __mada__DistPointPointX(
      sceVu0FVECTOR    _p)
   {
      return 0;
   }

   public static float __mada__DistPointPointY(
      sceVu0FVECTOR    _p)
   {
      return 0;
   }

   public static float __mada__DistPointPointZ(
      sceVu0FVECTOR    _p)
   {
      return 0;
   }

   public static float __mada__DistPointPointXY(
      sceVu0FVECTOR    _p)
   {
      return 0;
   }

   public static float __mada__DistPointPointYZ(
      sceVu0FVECTOR    _p)
   {
      return 0;
   }

   public static float __mada__DistPointPointZX(
      sceVu0FVECTOR    _p)
   {
      return 0;
   }

   /// <summary>
   /// Single-vector form, forwarded to sollarex_vct.DistVector2. The view builders compare its
   /// result with ZEROf to detect a zero axis, and the plane projection divides by it.
   /// </summary>
   public static float DistPointPoint2(
      sceVu0FVECTOR    _p)
   {
      return sollarex_vct.DistVector2(_p);
   }

   public static float __mada__DistPointPointX2(
      sceVu0FVECTOR    _p)
   {
      return 0;
   }

   public static float __mada__DistPointPointY2(
      sceVu0FVECTOR    _p)
   {
      return 0;
   }

   public static float __mada__DistPointPointZ2(
      sceVu0FVECTOR    _p)
   {
      return 0;
   }

   public static float __mada__DistPointPointXY2(
      sceVu0FVECTOR    _p)
   {
      return 0;
   }

   public static float __mada__DistPointPointYZ2(
      sceVu0FVECTOR    _p)
   {
      return 0;
   }

   public static float __mada__DistPointPointZX2(
      sceVu0FVECTOR    _p)
   {
      return 0;
   }
   
   public static float __mada__DistPointPoint(
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1)
   {
      return 0;
   }

   public static float __mada__DistPointPointX(
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1)
   {
      return 0;
   }

   public static float __mada__DistPointPointY(
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1)
   {
      return 0;
   }

   public static float __mada__DistPointPointZ(
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1)
   {
      return 0;
   }

   public static float __mada__DistPointPointXY(
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1)
   {
      return 0;
   }

   public static float DistPointPointYZ(
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1)
   {
      return 0;
   }

   public static float __mada__DistPointPointZX(
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1)
   {
      return 0;
   }
   
   /// <summary>
   /// Two-point form, forwarded to sollarex_vct.DistVector2(_p0, _p1). ProjectLine uses it as the
   /// denominator of its rate.
   /// </summary>
   public static float DistPointPoint2(
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1)
   {
      return sollarex_vct.DistVector2(_p0, _p1);
   }

   public static float __mada__DistPointPointX2(
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1)
   {
      return 0;
   }

   public static float __mada__DistPointPointY2(
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1)
   {
      return 0;
   }

   public static float __mada__DistPointPointZ2(
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1)
   {
      return 0;
   }

   public static float __mada__DistPointPointXY2(
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1)
   {
      return 0;
   }

   public static float __mada__DistPointPointYZ2(
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1)
   {
      return 0;
   }

   /// <summary>
   /// Two-point ZX form, forwarded to sollarex_vct.DistVectorZX2. ProjectLineZX uses it as its
   /// denominator and as the input to its ZEROf guard.
   /// </summary>
   public static float DistPointPointZX2(
      sceVu0FVECTOR    _p0,
      sceVu0FVECTOR    _p1)
   {
      return sollarex_vct.DistVectorZX2(_p0, _p1);
   }
   
   public static float __mada__DistPointLine(
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1)
   {
      return 0;
   }

   public static float __mada__DistPointLine2(
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1)
   {
      return 0;
   }

   public static float __mada__DistPointLine(
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1,
      sceVu0FVECTOR    _p)
   {
      return 0;
   }

   public static float __mada__DistPointLine2(
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1,
      sceVu0FVECTOR    _p)
   {
      return 0;
   }

   public static float __mada__DistPointTriangle(
      sceVu0FVECTOR    _t0,
      sceVu0FVECTOR    _t1,
      sceVu0FVECTOR    _t2)
   {
      return 0;
   }

   public static float __mada__DistPointTriangle2(
      sceVu0FVECTOR    _t0,
      sceVu0FVECTOR    _t1,
      sceVu0FVECTOR    _t2)
   {
      return 0;
   }


   public static float __mada__DistPointTriangle(
      sceVu0FVECTOR    _t0,
      sceVu0FVECTOR    _t1,
      sceVu0FVECTOR    _t2,
      sceVu0FVECTOR    _p)
   {
      return 0;
   }

   public static float __mada__DistPointTriangle2(
      sceVu0FVECTOR    _t0,
      sceVu0FVECTOR    _t1,
      sceVu0FVECTOR    _t2,
      sceVu0FVECTOR    _p)
   {
      return 0;
   }

   public static float __mada__DistPointBall(
      Matrix4x4 _mc)
   {
      return 0;
   }

   public static float __mada__DistPointBall(
      Matrix4x4 _mc,
      Matrix4x4 _mi)
   {
      return 0;
   }

   public static float __mada__DistPointBall2(
      Matrix4x4 _mc)
   {
      return 0;
   }

   public static float __mada__DistPointBall2(
      Matrix4x4 _mc,
      Matrix4x4 _mi)
   {
      return 0;
   }

   public static float __mada__DistPointBall(
      Matrix4x4 _mc,
      sceVu0FVECTOR    _p)
   {
      return 0;
   }

   public static float __mada__DistPointBall(
      Matrix4x4 _mc,
      Matrix4x4 _mi,
      sceVu0FVECTOR    _p)
   {
      return 0;
   }

   public static float __mada__DistPointBall2(
      Matrix4x4 _mc,
      sceVu0FVECTOR    _p)
   {
      return 0;
   }

   public static float __mada__DistPointBall2(
      Matrix4x4 _mc,
      Matrix4x4 _mi,
      sceVu0FVECTOR    _p)
   {
      return 0;
   }

   public static float __mada__DistLineLine(
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1,
      sceVu0FVECTOR    _m0,
      sceVu0FVECTOR    _m1)
   {
      return 0;
   }

   public static float __mada__DistLineLine2(
      sceVu0FVECTOR    _l0,
      sceVu0FVECTOR    _l1,
      sceVu0FVECTOR    _m0,
      sceVu0FVECTOR    _m1)
   {
      return 0;
   }

   public static float __mada__PolygonInfo(
      sceVu0FVECTOR    _cnt,
      sceVu0FVECTOR    _nrm,
      sceVu0FVECTOR[] _vtx_list,
      int                _vtx_num)
   {
      return 0;
   }

   public static int TriangleFan(
      int[]                _list,
      sceVu0FVECTOR[]    _pnt_list,
      int                _pnt_num,
      sceVu0FVECTOR    _nrm)
   {
      return 0;
   }

   public static float __mada__SolidTriangle(
      sceVu0FVECTOR    _cnt,
      sceVu0FVECTOR[] _pnt_list,
      int                _pnt_num)
   {
      return 0;
   }

   public static float __mada__SolidTriangleStrip(
      sceVu0FVECTOR    _cnt,
      sceVu0FVECTOR[] _pnt_list,
      int                _pnt_num)
   {
      return 0;
   }

   public static float __mada__SolidTriangleFan(
      sceVu0FVECTOR    _cnt,
      sceVu0FVECTOR[] _pnt_list,
      int                _pnt_num)
   {
      return 0;
   }

   public static float __mada__GetMinLengthNone(
      Matrix4x4   _mtx)
   {
      return 0;
   }

   public static float __mada__GetMinLengthEllipsoid(
      Matrix4x4   _mtx)
   {
      return 0;
   }

   public static float __mada__GetMinLengthCone(
      Matrix4x4   _mtx)
   {
      return 0;
   }

   public static float __mada__GetMinLengthCylinder(
      Matrix4x4   _mtx)
   {
      return 0;
   }

   public static float __mada__GetMinLength3angPyramid(
      Matrix4x4   _mtx)
   {
      return 0;
   }

   public static float __mada__GetMinLength3angPrism(
      Matrix4x4   _mtx)
   {
      return 0;
   }

   public static float __mada__GetMinLength4angPyramid(
      Matrix4x4   _mtx)
   {
      return 0;
   }

   public static float __mada__GetMinLength4angPrism(
      Matrix4x4   _mtx)
   {
      return 0;
   }

   public static float __mada__GetMinLengthOcta(
      Matrix4x4   _mtx)
   {
      return 0;
   }

   public static float __mada__GetMinLengthDodeca(
      Matrix4x4   _mtx)
   {
      return 0;
   }

   public static float __mada__GetMinLengthIcosa(
      Matrix4x4   _mtx)
   {
      return 0;
   }

   public static float __mada__GetCapacityNone()
   {
      return 0;
   }

   public static float __mada__GetCapacityEllipsoid()
   {
      return 0;
   }

   public static float __mada__GetCapacityCone()
   {
      return 0;
   }

   public static float __mada__GetCapacityCylinder()
   {
      return 0;
   }

   public static float __mada__GetCapacity3angPyramid()
   {
      return 0;
   }

   public static float __mada__GetCapacity3angPrism()
   {
      return 0;
   }

   public static float __mada__GetCapacity4angPyramid()
   {
      return 0;
   }

   public static float __mada__GetCapacity4angPrism()
   {
      return 0;
   }

   public static float __mada__GetCapacityOcta()
   {
      return 0;
   }

   public static float __mada__GetCapacityDodeca()
   {
      return 0;
   }

   public static float __mada__GetCapacityIcosa()
   {
      return 0;
   }

   public static void __mada__GetCenterNone(
      sceVu0FVECTOR    _cnt)
   {
   }

   public static void __mada__GetCenterEllipsoid(
      sceVu0FVECTOR    _cnt)
   {
   }

   public static void __mada__GetCenterCone(
      sceVu0FVECTOR    _cnt)
   {
   }

   public static void __mada__GetCenterCylinder(
      sceVu0FVECTOR    _cnt)
   {
   }

   public static void __mada__GetCenter3angPyramid(
      sceVu0FVECTOR    _cnt)
   {
   }

   public static void __mada__GetCenter3angPrism(
      sceVu0FVECTOR    _cnt)
   {
   }

   public static void __mada__GetCenter4angPyramid(
      sceVu0FVECTOR    _cnt)
   {
   }

   public static void __mada__GetCenter4angPrism(
      sceVu0FVECTOR    _cnt)
   {
   }

   public static void __mada__GetCenterOcta(
      sceVu0FVECTOR    _cnt)
   {
   }

   public static void __mada__GetCenterDodeca(
      sceVu0FVECTOR    _cnt)
   {
   }

   public static void __mada__GetCenterIcosa(
      sceVu0FVECTOR    _cnt)
   {
   }

   public static void __mada__GetCenterNone(
      sceVu0FVECTOR    _cnt,
      Matrix4x4 _mtx)
   {
   }

   public static void __mada__GetCenterEllipsoid(
      sceVu0FVECTOR    _cnt,
      Matrix4x4 _mtx)
   {
   }

   public static void __mada__GetCenterCone(
      sceVu0FVECTOR    _cnt,
      Matrix4x4 _mtx)
   {
   }

   public static void __mada__GetCenterCylinder(
      sceVu0FVECTOR    _cnt,
      Matrix4x4 _mtx)
   {
   }

   public static void __mada__GetCenter3angPyramid(
      sceVu0FVECTOR    _cnt,
      Matrix4x4 _mtx)
   {
   }

   public static void __mada__GetCenter3angPrism(
      sceVu0FVECTOR    _cnt,
      Matrix4x4 _mtx)
   {
   }

   public static void __mada__GetCenter4angPyramid(
      sceVu0FVECTOR    _cnt,
      Matrix4x4 _mtx)
   {
   }

   public static void __mada__GetCenter4angPrism(
      sceVu0FVECTOR    _cnt,
      Matrix4x4 _mtx)
   {
   }

   public static void __mada__GetCenterOcta(
      sceVu0FVECTOR    _cnt,
      Matrix4x4 _mtx)
   {
   }

   public static void __mada__GetCenterDodeca(
      sceVu0FVECTOR    _cnt,
      Matrix4x4 _mtx)
   {
   }

   public static void __mada__GetCenterIcosa(
      sceVu0FVECTOR    _cnt,
      Matrix4x4 _mtx)
   {
   }

   public static void __mada__GetMaxMinVectorNone(
      sceVu0FVECTOR    _max,
      sceVu0FVECTOR    _min,
      Matrix4x4   _b)
   {
   }

   public static void __mada__GetMaxMinVectorEllipsoid(
      sceVu0FVECTOR    _max,
      sceVu0FVECTOR    _min,
      Matrix4x4   _b)
   {
   }

   public static void __mada__GetMaxMinVectorCone(
      sceVu0FVECTOR    _max,
      sceVu0FVECTOR    _min,
      Matrix4x4   _b)
   {
   }

   public static void __mada__GetMaxMinVectorCylinder(
      sceVu0FVECTOR    _max,
      sceVu0FVECTOR    _min,
      Matrix4x4   _b)
   {
   }

   public static void __mada__GetMaxMinVector3angPyramid(
      sceVu0FVECTOR    _max,
      sceVu0FVECTOR    _min,
      Matrix4x4   _b)
   {
   }

   public static void __mada__GetMaxMinVector3angPrism(
      sceVu0FVECTOR    _max,
      sceVu0FVECTOR    _min,
      Matrix4x4   _b)
   {
   }

   public static void __mada__GetMaxMinVector4angPyramid(
      sceVu0FVECTOR    _max,
      sceVu0FVECTOR    _min,
      Matrix4x4   _b)
   {
   }

   public static void __mada__GetMaxMinVector4angPrism(
      sceVu0FVECTOR    _max,
      sceVu0FVECTOR    _min,
      Matrix4x4   _b)
   {
   }

   public static void __mada__GetMaxMinVectorOcta(
      sceVu0FVECTOR    _max,
      sceVu0FVECTOR    _min,
      Matrix4x4   _b)
   {
   }

   public static void __mada__GetMaxMinVectorDodeca(
      sceVu0FVECTOR    _max,
      sceVu0FVECTOR    _min,
      Matrix4x4   _b)
   {
   }

   public static void __mada__GetMaxMinVectorIcosa(
      sceVu0FVECTOR    _max,
      sceVu0FVECTOR    _min,
      Matrix4x4   _b)
   {
   }

   public static int GetSurfacePolygonNone(
      sceVu0FVECTOR[] _list,
      Matrix4x4 _mtx,
      int                _index)
   {
      return 0;
   }

   public static int GetSurfacePolygonEllipsoid(
      sceVu0FVECTOR[] _list,
      Matrix4x4 _mtx,
      int                _index)
   {
      return 0;
   }

   public static int GetSurfacePolygonCone(
      sceVu0FVECTOR[] _list,
      Matrix4x4 _mtx,
      int                _index)
   {
      return 0;
   }

   public static int GetSurfacePolygonCylinder(
      sceVu0FVECTOR[] _list,
      Matrix4x4 _mtx,
      int                _index)
   {
      return 0;
   }

   public static int GetSurfacePolygon3angPyramid(
      sceVu0FVECTOR[] _list,
      Matrix4x4 _mtx,
      int                _index)
   {
      return 0;
   }

   public static int GetSurfacePolygon3angPrism(
      sceVu0FVECTOR[] _list,
      Matrix4x4 _mtx,
      int                _index)
   {
      return 0;
   }

   public static int GetSurfacePolygon4angPyramid(
      sceVu0FVECTOR[] _list,
      Matrix4x4 _mtx,
      int                _index)
   {
      return 0;
   }

   public static int GetSurfacePolygon4angPrism(
      sceVu0FVECTOR[] _list,
      Matrix4x4 _mtx,
      int                _index)
   {
      return 0;
   }

   public static int GetSurfacePolygonOcta(
      sceVu0FVECTOR[] _list,
      Matrix4x4 _mtx,
      int                _index)
   {
      return 0;
   }

   public static int GetSurfacePolygonDodeca(
      sceVu0FVECTOR[] _list,
      Matrix4x4 _mtx,
      int                _index)
   {
      return 0;
   }

   public static int GetSurfacePolygonIcosa(
      sceVu0FVECTOR[] _list,
      Matrix4x4 _mtx,
      int                _index)
   {
      return 0;
   }

   public static void __mada__GetTensorMatrix(
      Matrix4x4 _t, Matrix4x4 _m,
      float _xx,float _yy,float _zz,float _ww,float _xy=0,float _yz=0,float _zx=0,
      float _x=0,float _y=0,float _z=0
   )
   {
   }

   public static void __mada__GetTensorMatrixNone(
      Matrix4x4       _t,
      Matrix4x4 _b,
      sceVu0FVECTOR    _cnt,
      float                _mass)
   {
   }

   public static void __mada__GetTensorMatrixEllipsoid(
      Matrix4x4       _t,
      Matrix4x4 _b,
      sceVu0FVECTOR    _cnt,
      float                _mass)
   {
   }

   public static void __mada__GetTensorMatrixCone(
      Matrix4x4       _t,
      Matrix4x4 _b,
      sceVu0FVECTOR    _cnt,
      float                _mass)
   {
   }

   public static void __mada__GetTensorMatrixCylinder(
      Matrix4x4       _t,
      Matrix4x4 _b,
      sceVu0FVECTOR    _cnt,
      float                _mass)
   {
   }

   public static void __mada__GetTensorMatrix3angPyramid(
      Matrix4x4       _t,
      Matrix4x4 _b,
      sceVu0FVECTOR    _cnt,
      float                _mass)
   {
   }

   public static void __mada__GetTensorMatrix3angPrism(
      Matrix4x4       _t,
      Matrix4x4 _b,
      sceVu0FVECTOR    _cnt,
      float                _mass)
   {
   }

   public static void __mada__GetTensorMatrix4angPyramid(
      Matrix4x4       _t,
      Matrix4x4 _b,
      sceVu0FVECTOR    _cnt,
      float                _mass)
   {
   }

   public static void __mada__GetTensorMatrix4angPrism(
      Matrix4x4       _t,
      Matrix4x4 _b,
      sceVu0FVECTOR    _cnt,
      float                _mass)
   {
   }

   public static void __mada__GetTensorMatrixOcta(
      Matrix4x4       _t,
      Matrix4x4 _b,
      sceVu0FVECTOR    _cnt,
      float                _mass)
   {
   }

   public static void __mada__GetTensorMatrixDodeca(
      Matrix4x4       _t,
      Matrix4x4 _b,
      sceVu0FVECTOR    _cnt,
      float                _mass)
   {
   }

   public static void __mada__GetTensorMatrixIcosa(
      Matrix4x4       _t,
      Matrix4x4 _b,
      sceVu0FVECTOR    _cnt,
      float                _mass)
   {
   }

   public static void __mada__GetTensorMatrixSphere(
      Matrix4x4       _t,
      float                _pr,
      float                _mass)
   {
   }

   public static void __mada__GetTensorMatrixSphere(
      Matrix4x4       _t,
      sceVu0FVECTOR    _mc,
      float                _pr,
      float                _mass)
   {
   }

   public static void __mada__GetTensorMatrixSphere(
      Matrix4x4       _t,
      sceVu0FVECTOR    _mc,
      float                _pr,
      sceVu0FVECTOR    _cnt,
      float                _mass)
   {
   }
}
