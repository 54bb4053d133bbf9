/*
 * Static collision helpers that move a circle (a character footprint) across a triangle soup or
 * Unity physics hits. The circle slides along steep polygons in the horizontal ZX plane and is
 * then snapped onto the floor below it. __CheckMoveCircle works on a CCPoly array, and
 * UnityCheckMoveCircle runs the same loop on RaycastHit lists gathered by
 * UnityCircleCastAllForLine. Both call CutTriangleLineY to slice each wall triangle at the
 * circle's height, then call CheckHitCircleLineZX and CheckHitCirclePointZX for the time of
 * impact. FootMarkSquare separately builds a four-corner quad on a surface.
 */
using System.Collections.Generic;
using UnityEngine;

public static class sollarex
{
	/// <summary>
	/// CHECK_MOVE_LIMIT (4 * 8 = 32) caps the slide iterations in both movers and sizes the tie
	/// buffer in __CheckMoveCircle. CHECK_MOVE_COUNT + 1 = 5 is the number of downward floor
	/// probes.
	/// </summary>
	public const int CHECK_MOVE_COUNT = 4;
	public const int CHECK_MOVE_LIMIT = CHECK_MOVE_COUNT * 8;

	/// <summary>
	/// Unit scale: 20 units per meter and 30 frames per second. So DC3_VELOCITY = 20 / 30 ≈ 0.667
	/// units per frame for 1 m/s, and DC3_GRAVITY = 20 * 9.8 = 196.
	/// </summary>
	public const float DC3_FRAME = 30.0f;
	public const float DC3_METER = 20.0f;
	public const float DC3_VELOCITY = DC3_METER / DC3_FRAME;
	public const float DC3_ACCEL = DC3_METER;
	public const float DC3_GRAVITY = DC3_ACCEL * 9.8f;

	public const float DC3_SQUARE = (DC3_METER * DC3_METER);
	public const float DC3_CUBE = (DC3_METER * DC3_METER * DC3_METER);
	public const float DC3_TETRA = (DC3_METER * DC3_METER * DC3_METER * DC3_METER);

	public const float DC3_KILO = 1000.0f;
	public const float DC3_MEGA = (DC3_KILO * DC3_KILO);

	/// <summary>
	/// DC3_MASS_TON = 8 * 1000 = 8000.
	/// </summary>
	public const float DC3_MASS_KILO = 8.0f;
	public const float DC3_MASS_TON = (DC3_MASS_KILO * DC3_KILO);

//-----------------------------------------------------------------------------

	public const float ZEROf = 0.00001f;

//=============================================================================

	public static bool __CutTriangleLineY(
		ref sceVu0FVECTOR _l0,
		ref sceVu0FVECTOR _l1,
		sceVu0FVECTOR _min,
		sceVu0FVECTOR _mid,
		sceVu0FVECTOR _max,
		float _h){
		if(sollarex_mth.IS_PROJECT_E(_h, _min.y, _max.y) == false){
			return(false);
		}

		sollarex_vct.InterVector(out _l0,
							_max,
							_min,
							sollarex_mth.PROJECT(_h, _min.y, _max.y));

		if(_mid.y >= _h){
			sollarex_vct.InterVector(out _l1,
								_mid,
								_min,
								sollarex_mth.PROJECT(_h, _min.y, _mid.y));
		}else{
			sollarex_vct.InterVector(out _l1,
								_max,
								_mid,
								sollarex_mth.PROJECT(_h, _mid.y, _max.y));
		}

		return(true);
	}

	/// <summary>
	/// Sorts the three vertices by y into min, mid and max, then delegates. With t0.y=5, t1.y=1 and
	/// t2.y=3, the else branch takes t0 &lt; t2 as false and t1 &lt; t2 as true, so min=t1, mid=t2,
	/// max=t0. On false the _l0 and _l1 values are not meaningful.
	/// </summary>
	public static bool CutTriangleLineY(
		ref sceVu0FVECTOR _l0,
		ref sceVu0FVECTOR _l1,
		sceVu0FVECTOR _t0,
		sceVu0FVECTOR _t1,
		sceVu0FVECTOR _t2,
		float _h){
		if(_t0.y < _t1.y){ // <0
			if(_t1.y < _t2.y){ // <1 max2
				return(__CutTriangleLineY(ref _l0, ref _l1, _t0, _t1, _t2, _h));
			}else if(_t0.y < _t2.y){ // 2 <0 <1 max1
				return(__CutTriangleLineY(ref _l0, ref _l1, _t0, _t2, _t1, _h));
			}else{ // 2 <0 <1 max0
				return(__CutTriangleLineY(ref _l0, ref _l1, _t2, _t0, _t1, _h));
			}
		}else{ // 1 <0
			if(_t0.y < _t2.y){ // <1 max2
				return(__CutTriangleLineY(ref _l0, ref _l1, _t1, _t0, _t2, _h));
			}else if(_t1.y < _t2.y){ // 2 <1 <0 max0
				return(__CutTriangleLineY(ref _l0, ref _l1, _t1, _t2, _t0, _h));
			}else{ // 2 <1 <0 max1
				return(__CutTriangleLineY(ref _l0, ref _l1, _t2, _t1, _t0, _h));
			}
		}
	}

//=============================================================================

	public static float CheckHitCirclePointZX(
		sceVu0FVECTOR _p,
		sceVu0FVECTOR _sc,
		float _sr,
		sceVu0FVECTOR _sv,
		float _time = 1.0f){
		sceVu0FVECTOR _w;
		sollarex_vct.SubVector(out _w, _p, _sc);

		float A = sollarex_vct.DistVectorZX2(_sv);
		float B = sollarex_vct.InnerProductZX(_sv, _w);
		float C = sollarex_vct.DistVectorZX2(_w) - sollarex_mth.SQUARE(_sr);

		// No horizontal motion: report 0 if the point is already inside the circle, otherwise no
		// hit.
		if(UnityEngine.Mathf.Abs(A) < ZEROf){
			if(C <= 0.0f){
				return(0.0f);
			}else{
				return(_time);
			}
		}

		float D = sollarex_mth.SQUARE(B) - A * C;

		if(D < 0.0f){
			return(_time);
		}else if(UnityEngine.Mathf.Abs(D) < ZEROf){
			float _a = B / A;
			if((0.0f <= _a) && (_a <= _time)){
				return(_a);
			}else{
				return(_time);
			}
		}

		D = UnityEngine.Mathf.Sqrt(D);

		// E is the exit time. A negative exit means the whole overlap lies in the past.
		float E = (B + D) / A;
		if(E < 0.0f){
			return(_time);
		}

		float F = (B - D) / A;
		if(F > _time){
			return(_time);
		}

		// An entry time below zero means the circle starts overlapping, so 0 is returned.
		return(mg_calc.mg_max2(0.0f, F));
	}

	/// <summary>
	/// Circle against a segment in ZX. It finds the segment point first touched by the swept circle
	/// edge, then reuses the point test on that single point.
	/// </summary>
	public static float CheckHitCircleLineZX(
		sceVu0FVECTOR _l0,
		sceVu0FVECTOR _l1,
		sceVu0FVECTOR _sc,
		float _sr,
		sceVu0FVECTOR _sv,
		float _time = 1.0f){
		if(sollarex_vct.DistVector2(_l0, _l1) < ZEROf){
			return(CheckHitCirclePointZX(_l0, _sc, _sr, _sv, _time));
		}

		sceVu0FVECTOR _nv;
		sceVu0FVECTOR _w;
		sceVu0FVECTOR _y = new sceVu0FVECTOR(0.0f, 1.0f, 0.0f, 0.0f);

		// The cross product with the up axis gives a horizontal perpendicular to the segment. A
		// zero result (vertical segment) counts as no hit.
		sollarex_vct.OuterProduct(out _nv, _l0, _l1, _y);
		if(sollarex_vct.DistVector2(_nv) < ZEROf){
			return(_time);
		}
		// _nv is sized to the radius, and its sign is set from the side test. _w is then the
		// circle edge point offset from the centre along the segment normal.
		sollarex_vct.LengthVector(out _nv, _nv, _sr);
		if(sollarex_vct.InnerProduct(_l0, _sc, _nv) < 0.0f){
			sollarex_vct.ScaleVector(out _nv, _nv, -1.0f);
		}

		sollarex_vct.AddVector(out _w, _sc, _nv);

		sceVu0FVECTOR _o;
		sollarex_vct.AddVector(out _o, _l0, _sv);

		sceVu0FVECTOR _p;
		sollarex_vct.AddVector(out _p, _l1, _sv);

		// S0 and S1 are signed areas against the swept path of _w. Their ratio places the crossing
		// along the segment; for example, S0=1 and S1=3 give _t=0.25. A zero sum falls back to 0,
		// and the result is clamped into the segment.
		float S0 = sollarex_vct.DetTriangle(_w, _l0, _o, _y);
		float S1 = sollarex_vct.DetTriangle(_w, _p, _l1, _y);

		float _t;
		if(UnityEngine.Mathf.Abs(S0 + S1) > ZEROf){
			_t = S0 / (S0 + S1);
		}else{
			_t = 0.0f;
		}

		if(_t < 0.0f){ _t = 0.0f; }
		if(_t > 1.0f){ _t = 1.0f; }

		sollarex_vct.InterVector(out _w, _l1, _l0, _t);

		return(CheckHitCirclePointZX(_w, _sc, _sr, _sv, _time));
	}

//=============================================================================

	public static void __CheckMoveCircle(
		CCPoly[] _poly_list,
		int _poly_num,
		COLATR_CHARA_PASS _id,
		ref sceVu0FVECTOR _nc,
		ref sceVu0FVECTOR _nv,
		sceVu0FVECTOR _sc,
		float _sr,
		sceVu0FVECTOR _sv,
		float _float,
		float _slope,
		float _slide = 0.0f){

		sceVu0FVECTOR _c;
		sollarex_vct.CopyVector1(out _c, _sc);

		sceVu0FVECTOR _v;
		sollarex_vct.CopyVector0(out _v, _sv);

		_c.y += _float;
		_v.y  = 0.0f;

		_c.y += _float;
		_v.y = 0.0f;

		// _f is the fraction of the original move already used, and _s is this pass's earliest hit
		// time within the remaining move.
		float _f = 0.0f, _s;

		CCPoly _p;

		float _cy;

		int _stuck = 0;

		for(int i = 0; i < CHECK_MOVE_LIMIT; i++){
			sceVu0FVECTOR _cv;
			sceVu0FVECTOR[] _l = new sceVu0FVECTOR[2];

			_cy = _c.y;

			sollarex_vct.ScaleVector(out _cv, _v, 1.0f - _f);

			_s = 1.0f;

			// Indices of every wall hit at the same earliest time. These are all resolved together
			// so corners do not trap the circle.
			int[] _hc = new int[CHECK_MOVE_LIMIT];
			int _hn = 0;

			for(int j = 0; j < _poly_num; j++){
				_p = _poly_list[j];

				if((_p.attr.pass & _id) != 0){ continue; }
				if(UnityEngine.Mathf.Abs(_p.normal.y) > _slope){ continue; }

				if(CutTriangleLineY(
					ref _l[0], ref _l[1],
					(sceVu0FVECTOR)_p.vert[0],
					(sceVu0FVECTOR)_p.vert[1],
					(sceVu0FVECTOR)_p.vert[2],
					_cy) == false){
					continue;
				}

				float _t = CheckHitCircleLineZX(
					_l[0],
					_l[1],
					_c,
					_sr,
					_cv,
					1.0f);

				if(_t < 0.0f){ continue; }
				if(_t >= 1.0f){ continue; }
				// Later hits are skipped. A strictly earlier hit restarts the tie list, and an
				// equal time is appended.
				if(_s < _t){ continue; }

				if(_t < _s){
					_s  = _t;
					_hn = 0;
				}

				_hc[_hn] = j;
				_hn++;
			}

			// No wall in the way, so the rest of the move is taken and sliding ends.
			if(_hn <= 0){
				sollarex_vct.AddVector(out _c, _c, _cv);
				break;
			}

			// Accumulates the used fraction. From _f=0, _s=0.5 gives 0.5, and another _s=0.5 then
			// gives 0.5 * 0.5 + 0.5 = 0.75.
			_f = _s * (1.0f - _f) + _f;

			sollarex_vct.ApplyVector(out _c, _cv, _c, _s, 1.0f);

			// For each tied wall, push the centre out to _sr + _slide from the wall line's nearest
			// point. Then remove the velocity part along that push direction so the remaining
			// motion slides along the wall.
			for(int j = 0; j < _hn; j++){
				_p = _poly_list[_hc[j]];

				CutTriangleLineY(
					ref _l[0], ref _l[1],
					(sceVu0FVECTOR)_p.vert[0],
					(sceVu0FVECTOR)_p.vert[1],
					(sceVu0FVECTOR)_p.vert[2],
					_cy);

				sceVu0FVECTOR _x;
				sollarex_cal.NearPointLineZX(out _x, _l[0], _l[1], _c);

				sceVu0FVECTOR _n;
				sollarex_vct.SubVector(out _n, _c, _x);
				sollarex_vct.NormalizeZX(out _n, _n);
				sollarex_vct.ScaleVector(out _n, _n, _sr + _slide);

				_c[0] = _x[0] + _n[0];
				_c[2] = _x[2] + _n[2];

				sollarex_vct.ScaleVector(out _cv, _n, sollarex_vct.InnerProduct(_n, _v) / sollarex_vct.DistVector2(_n));
				sollarex_vct.SubVector(out _v, _v, _cv);
			}

			_v.y	= 0.0f;

			// Four passes in a row with zero progress end the loop. If nothing was gained at all,
			// the original position and velocity are restored.
			if(UnityEngine.Mathf.Abs(_s) < ZEROf){
				_stuck++;
				if(_stuck >= 4){
					if(UnityEngine.Mathf.Abs(_f) < ZEROf){
						sollarex_vct.CopyVector1(out _c, _sc);
						sollarex_vct.CopyVector0(out _v, _sv);
						_c.y += _float;
						_v.y  = 0.0f;
					}

					break;
				}
			}else{
				_stuck = 0;
			}
		}

		// Five probes are placed at the centre and at ±0.5 * _sr in x and z. Each runs from the
		// circle height down by _float + 20.
		UnityEngine.Vector4[] _i = new UnityEngine.Vector4[CHECK_MOVE_COUNT + 1];
		UnityEngine.Vector4[] _j = new UnityEngine.Vector4[CHECK_MOVE_COUNT + 1];

		_i[0] = new UnityEngine.Vector4(_c.x, _c.y, _c.z, 1.0f);
		_i[1] = new UnityEngine.Vector4(_i[0].x - 0.5f * _sr, _i[0].y, _i[0].z, 1.0f);
		_i[2] = new UnityEngine.Vector4(_i[0].x + 0.5f * _sr, _i[0].y, _i[0].z, 1.0f);
		_i[3] = new UnityEngine.Vector4(_i[0].x, _i[0].y, _i[0].z - 0.5f * _sr, 1.0f);
		_i[4] = new UnityEngine.Vector4(_i[0].x, _i[0].y, _i[0].z + 0.5f * _sr, 1.0f);

		for(int k = 0; k < (CHECK_MOVE_COUNT + 1); k++){
			mg_calc.mgSET_VECTOR4(
				out _j[k],
				_i[k][0], _i[k][1] - _float - 20.0f, _i[k][2],
				1.0f);
		}

		_s = 1.0f;

		int _h = -1;

		for(int j = 0; j < _poly_num; j++){
			_p = _poly_list[j];

			if((_p.attr.pass & _id) != 0){ continue; }
			// Only floor-like polygons are used here. Each probe's crossing of the polygon plane
			// comes from the signed plane distances at both ends. The smallest parameter is kept
			// (the highest hit), but only if the three edge determinants place the hit inside the
			// triangle.
			if(UnityEngine.Mathf.Abs(_p.normal.y) <= _slope){ continue; }

			for(int k = 0; k < (CHECK_MOVE_COUNT + 1); k++){
				float _w = sollarex_vct.InnerProduct((sceVu0FVECTOR)_i[k], (sceVu0FVECTOR)_p.vert[0], (sceVu0FVECTOR)_p.normal);
				float _x = sollarex_vct.InnerProduct((sceVu0FVECTOR)_j[k], (sceVu0FVECTOR)_p.vert[0], (sceVu0FVECTOR)_p.normal);

				if(sollarex_mth.IS_PROJECT_ZERO_E(_w, _x) == false){ continue; }

				float _t = sollarex_mth.PROJECT_ZERO(_w, _x);

				if(_t < 0.0f){ continue; }
				if(_s <= _t){ continue; }

				sceVu0FVECTOR _hit;
				sollarex_vct.InterVector1(out _hit, (sceVu0FVECTOR)_j[k], (sceVu0FVECTOR)_i[k], _t);

				if(sollarex_vct.DetTriangle(_hit, (sceVu0FVECTOR)_p.vert[0], (sceVu0FVECTOR)_p.vert[1], (sceVu0FVECTOR)_p.normal) < 0.0f){ continue; }
				if(sollarex_vct.DetTriangle(_hit, (sceVu0FVECTOR)_p.vert[1], (sceVu0FVECTOR)_p.vert[2], (sceVu0FVECTOR)_p.normal) < 0.0f){ continue; }
				if(sollarex_vct.DetTriangle(_hit, (sceVu0FVECTOR)_p.vert[2], (sceVu0FVECTOR)_p.vert[0], (sceVu0FVECTOR)_p.normal) < 0.0f){ continue; }

				_s = _t;
				_h = j;
			}
		}

		// The height is always taken along the centre probe, using the best parameter found by any
		// probe.
		if(_h >= 0){
			sceVu0FVECTOR _cr;
			sollarex_vct.InterVector(out _cr, _j[0], _i[0], _s);
			_c[1] = _cr[1];
		}

		sollarex_vct.CopyVector1(out _nc, _c);
		sollarex_vct.CopyVector0(out _nv, _v);
	}

//=============================================================================

	public static void UnityCheckMoveCircle(
		COL_SELECT colselect,
		UNITY_COL_FLAG colflag,
		COLATR_CHARA_PASS pass,
		ref UnityEngine.Vector3 _nc,
		UnityEngine.Vector3 _sc,
		float _sr,
		UnityEngine.Vector3 _sv,
		float _float,
		float _slope,
		float _slide,
		string skip_parent_model_name){

		UnityEngine.Vector3 _c = _sc;
		UnityEngine.Vector3 _v = _sv;

		_c.y += _float;

		_c.y += _float;
		_v.y = 0.0f;

		UnityEngine.RaycastHit[] col_hits = UnityCircleCastAllForLine(
												colselect,
												_c,
												_v,
												_sr);

		sceVu0FVECTOR _vc = _c;
		_vc.w = 1.0f;
		sceVu0FVECTOR _vv = _v;
		_vv.w = 0.0f;

		float _f = 0.0f, _s;
		float _cy;

		int _stuck = 0;

		UnityEngine.RaycastHit _p;

		for(int i = 0; i < CHECK_MOVE_LIMIT; i++){
			sceVu0FVECTOR _cv;
			sceVu0FVECTOR[] _l = new sceVu0FVECTOR[2];

			_cy = _vc.y;

			sollarex_vct.ScaleVector(out _cv, _vv, 1.0f - _f);

			_s = 1.0f;

			int[] _hc = new int[col_hits.Length];
			int _hn = 0;

			{
				CPolyAttrData _p_attr = new CPolyAttrData();
				for(int j = 0; j < col_hits.Length; j++){
					_p = col_hits[j];
					_p_attr.Convert(_p);
	
					if((_p_attr.pass & pass) != 0){ continue; }
					// Wall filter; it matches |normal.y| > _slope used elsewhere.
					if((_p.normal.y > _slope) || (_p.normal.y < -_slope)){ continue; }
					if(_p.transform.parent.name == skip_parent_model_name){ continue; }

					CCPoly _poly = new CCPoly();
					_poly.Convert(_p);

					if(
						CutTriangleLineY(
							ref _l[0], ref _l[1],
							(sceVu0FVECTOR)_poly.Vert0,
							(sceVu0FVECTOR)_poly.Vert1,
							(sceVu0FVECTOR)_poly.Vert2,
							_cy) == false){
						continue;
					}
	
					float _t = CheckHitCircleLineZX(
						_l[0],
						_l[1],
						_vc,
						_sr,
						_cv,
						1.0f);
	
					if(_t < 0.0f){ continue; }
					if(_t >= 1.0f){ continue; }
					if(_s < _t){ continue; }

					if(_t < _s){
						_s  = _t;
						_hn = 0;
					}

					_hc[_hn] = j;
					_hn++;
				}
			}

			if(_hn <= 0){
				sollarex_vct.AddVector(out _vc, _vc, _cv);
				break;
			}

			_f = _s * (1.0f - _f) + _f;

			sollarex_vct.ApplyVector(out _vc, _cv, _vc, _s, 1.0f);

			for(int j = 0; j < _hn; j++){
				_p = col_hits[_hc[j]];
				CCPoly _poly = new CCPoly();
				_poly.Convert(_p);

				CutTriangleLineY(
					ref _l[0], ref _l[1],
					(sceVu0FVECTOR)_poly.Vert0,
					(sceVu0FVECTOR)_poly.Vert1,
					(sceVu0FVECTOR)_poly.Vert2,
					_cy);

				sceVu0FVECTOR _x;
				sollarex_cal.NearPointLineZX(out _x, _l[0], _l[1], _vc);

				sceVu0FVECTOR _n;
				sollarex_vct.SubVector(out _n, _vc, _x);
				sollarex_vct.NormalizeZX(out _n, _n);
				sollarex_vct.ScaleVector(out _n, _n, _sr + _slide);

				_vc.x = _x.x + _n.x;
				_vc.z = _x.z + _n.z;

				sollarex_vct.ScaleVector(out _cv, _n, sollarex_vct.InnerProduct(_n, _vv) / sollarex_vct.DistVector2(_n));
				sollarex_vct.SubVector(out _vv, _vv, _cv);
			}

			_vv.y	= 0.0f;

			// Unlike the CCPoly version, stuck and no-progress are tested with exact zero rather
			// than ZEROf.
			if(_s == 0.0f){
				_stuck++;
				if(_stuck >= 4){
					if(_f == 0.0f){
						_vc = _sc;
						_vc.y += _float;
						_vc.w = 1.0f;
	
						_vv = _sv;
						_vv.y = 0.0f;
						_vv.w = 0.0f;
					}

					break;
				}
			}else{
				_stuck = 0;
			}
		}

		const int _test_count = CHECK_MOVE_COUNT + 1;

		UnityEngine.Vector3[] _i = new UnityEngine.Vector3[_test_count];
		UnityEngine.Vector3[] _j = new UnityEngine.Vector3[_test_count];

		_i[0] = new UnityEngine.Vector3(_vc.x, _vc.y, _vc.z);
		_i[1] = new UnityEngine.Vector3(_vc.x - 0.5f * _sr, _vc.y, _vc.z);
		_i[2] = new UnityEngine.Vector3(_vc.x + 0.5f * _sr, _vc.y, _vc.z);
		_i[3] = new UnityEngine.Vector3(_vc.x, _vc.y, _vc.z - 0.5f * _sr);
		_i[4] = new UnityEngine.Vector3(_vc.x, _vc.y, _vc.z + 0.5f * _sr);

		for(int k = 0; k < _test_count; k++){
			_j[k] = _i[k];
			_j[k].y -= _float + 20.0f;
		}

		int layerMask = move.UnityGetLayerMask(colselect);

		bool b_target_get = false;
		float target_height = float.MinValue;

		for(int k = 0; k < _test_count; k++){
			// Probes are converted to Unity space and raycast downward. Among hits that pass the
			// pass, slope and parent-name filters, the highest y wins and is converted back with
			// ToDQ8PosY.
			UnityEngine.Vector3 org = Conversion.DQ8ToUnityPos(_i[k]);
			UnityEngine.Vector3 ed = Conversion.DQ8ToUnityPos(_j[k]);

			UnityEngine.Vector3 ray = ed - org;
			float dis = ray.magnitude;
			ray.Normalize();
			RaycastHit[] hits = Utility.RaycastAllPoly(
									  org,
									  ray,
									  dis,
									  layerMask,
									  false);

			CPolyAttrData _p_attr = new CPolyAttrData();
			foreach(UnityEngine.RaycastHit hit in hits){
				_p_attr.Convert(hit);

				if((_p_attr.pass & pass) != 0){ continue; }
				if(UnityEngine.Mathf.Abs(hit.normal.y) <= _slope){ continue; }
				if(hit.transform.parent.name == skip_parent_model_name){ continue; }
				if(hit.point.y > target_height){
					b_target_get = true;
					target_height = hit.point.y;
				}
			}
		}

		if(b_target_get){
			_vc.y = Conversion.ToDQ8PosY(target_height);
		}

		_nc = _vc;
	}

	/// <summary>
	/// 直線を円プリミティブでスイープ、当たっている場合の全てを得る
	/// </summary>
	private static RaycastHit[] UnityCircleCastAllForLine(
									COL_SELECT colselect,
									UnityEngine.Vector3 p0,
									UnityEngine.Vector3 vlc,
									float radius)
	{
		List<RaycastHit> RetHit = new List<RaycastHit>();

		Vector3 _c0 = p0;
		Vector3 _c1 = _c0 + vlc;
		// c0 and c1 are the sweep start and end in Unity coordinates.
		Vector3 c0 = Conversion.DQ8ToUnityPos(_c0);	//スイープ開始位置
		Vector3 c1 = Conversion.DQ8ToUnityPos(_c1);	//スイープの最後の位置

		Vector3 sv = c1 - c0;					//c0からc1への移動方向と移動量(ベクトルの長さ)
		float dis = sv.magnitude;
		sv.Normalize();							//正規化して移動方向だけ
		
		// With radius 10, r1 is 0.5. The rays start 0.5 behind c0 and are dis + 1 long.
		float r1 = radius * 0.05f;		//現在指定こデカすぎる、少し小さくする
		int layerMask = move.UnityGetLayerMask(colselect);

		c0 -= sv * r1;	//距離を判定するので、開始位置をr1分バックさせる
		dis += r1 * 2;

		Vector3 wide_rvc;
		wide_rvc.x = -sv.z;
		wide_rvc.y = 0;
		wide_rvc.z =  sv.x;
		Vector3 r2 = wide_rvc * r1;		//移動方向と垂直なベクトル

		//キャストする5つのレイの開始座標
		Vector3[] org = new Vector3[5];
		// Three parallel rays cover the centre and both sides. Rays 3 and 4 cross the width 2 * r1
		// at the start and at the end of the sweep.
		org[0] = c0;
		org[1] = c0 - r2;
		org[2] = c0 + r2;
		org[3] = c0 - r2;
		org[4] = org[3] + sv * dis;

		//キャストする5つの方向・距離
		Vector3[] ray = new Vector3[5];
		ray[0] = sv;
		ray[1] = sv;
		ray[2] = sv;
		ray[3] = wide_rvc;
		ray[4] = wide_rvc;
		
		float[] length = new float[5];
		length[0] = dis;
		length[1] = dis;
		length[2] = dis;
		length[3] = r1 * 2;
		length[4] = length[3];

		for(int raypos = 0; raypos < 5; ++raypos)
		{
			RaycastHit[] hits = Utility.RaycastAllPoly(
									  org[raypos],
									  ray[raypos],
									  length[raypos],
									  layerMask,
									  false);

			foreach(RaycastHit hit in hits)
			{
				// Duplicates are matched by collider name plus triangle index. Distinct colliders
				// sharing a name and an index are therefore kept only once.
				bool b_m = false;
				foreach(RaycastHit r in RetHit)
				{
					if((r.collider.name == hit.collider.name)
						&& (r.triangleIndex == hit.triangleIndex))
					{
						b_m = true;
						break;
					}
				}
				if(b_m == false)
					RetHit.Add(hit);
			}
		}
		return RetHit.ToArray();
	}

    #region FootMarksShootGroundCheck
    //凹凸コリジョンを正方形に平面化して地面コリジョンチェック用に使用する。
    public static void FootMarkSquare(
									  UnityEngine.Vector4[] _vtx,
									  UnityEngine.Vector4 _pos,
									  UnityEngine.Vector4 _nrm,
									  float _w,
									  float _h,
									  float _r)
    {
        UnityEngine.Vector4 _n; //バーのｘ軸
        UnityEngine.Vector4 _m; //バーのｙ軸
        UnityEngine.Vector4 _c; //足跡の向きベクトル
        
        mg_calc.mgSET_VECTOR4(
            out _c,
            UnityEngine.Mathf.Sin(_r), 0.0f, UnityEngine.Mathf.Cos(_r), 0.0f);

        sollarex_vct.OuterProduct(out _n, _nrm, _c);

        // A normal parallel to the heading leaves no cross product. The height axis then falls
        // back to vertical, flipped to oppose _nrm.
        if(UnityEngine.Mathf.Abs(sollarex_vct.DistVector2(_n)) < sollarex.ZEROf){
            mg_calc.mgSET_VECTOR4(out _m, 0.0f, 0.5f * _h, 0.0f, 0.0f);
            if(sollarex_vct.InnerProduct(_m, _nrm) > 0){
                sollarex_vct.ReverseVector(out _m, _m);
            }

            sollarex_vct.OuterProduct(out _n, _m, _c);
            sollarex_vct.LengthVector(out _n, _n, 0.5f * _w);

            sollarex_vct.ApplyVector(out _vtx[0], _n, _m, _pos, -1.0f, 1.0f, 1.0f);
            sollarex_vct.ApplyVector(out _vtx[1], _n, _m, _pos,  1.0f, 1.0f, 1.0f);
            sollarex_vct.ApplyVector(out _vtx[2], _n, _m, _pos, -1.0f, -1.0f, 1.0f);
            sollarex_vct.ApplyVector(out _vtx[3], _n, _m, _pos,  1.0f, -1.0f, 1.0f);
        }else{
            // Recomputing _c as n × normal projects the heading into the surface plane, so the
            // rectangle lies flat on it.
            sollarex_vct.OuterProduct(out _c, _n, _nrm);
            sollarex_vct.LengthVector(out _n, _n, 0.5f * _w);
            sollarex_vct.LengthVector(out _c, _c, 0.5f * _h);
            
            sollarex_vct.ApplyVector(out _vtx[0], _n, _c, _pos, -1.0f, 1.0f, 1.0f);
            sollarex_vct.ApplyVector(out _vtx[1], _n, _c, _pos,  1.0f, 1.0f, 1.0f);
            sollarex_vct.ApplyVector(out _vtx[2], _n, _c, _pos, -1.0f, -1.0f, 1.0f);
            sollarex_vct.ApplyVector(out _vtx[3], _n, _c, _pos,  1.0f, -1.0f, 1.0f);
        }
    }
    #endregion
}
