/*
 * Map-collision helpers for characters, built on move's raycast checks, which probe up, down or
 * sideways from a position and turn hits into CCPoly or CPolyAttrData. From these they derive
 * water flags, wall slides, foot heights, footstep sounds and lighting effects. The side probe
 * feeds the slip check, and GetAttrLightNo yields the id that CheckAttrLightChange consumes.
 */
using mg_pos = UnityEngine.Vector3;
using mg_vector = UnityEngine.Vector3;

public static class dq_move
{
	public const int MIRROR_FUNC_NUM = 1;

	// 当たり判定で有効にする対象指定
	public const int HITPOLY_SCNCHR_MAIN = (1 << 0);
	public const int HITPOLY_SCNCHR_NPC = (1 << 1);
	public const int HITPOLY_SCNCHR_EV = (1 << 2);

	public const int HITPOLY_SCNCHR_ALL = (0xffff);

	/// <summary>
	/// Builds a cube with half-size dist on every axis around center; center (10, 0, 0) with dist 2
	/// gives min (8, -2, -2) and max (12, 2, 2).
	/// </summary>
	static public void make_FBOX(out mgVu0FBOX box, UnityEngine.Vector3 center, float dist)
	{
		UnityEngine.Vector3 v = UnityEngine.Vector3.one;

		mg_calc.mgVu0ScaleVector(out v, v, dist);

		mg_calc.mgSubVector(out box.min, center, v);
		mg_calc.mgAddVector(out box.max, center, v);
	}

	/*
		水面 / ドア
	*/
	static public void Unity_dqGetCPolyAttr(COL_SELECT colselect, UNITY_COL_FLAG colflag, ref MoveCheckInfo info, UnityEngine.Vector3 old, UnityEngine.Vector3 pos, float tall)
	{
		System.Collections.Generic.List<UnityEngine.RaycastHit> hits;

		CPolyAttrData pattr;

		mg_pos v0, v1;

		pattr = new CPolyAttrData();

		v0 = pos;
		v1 = pos;

		// The ray runs from tall above pos down to pos; each WATER hit sets the flag and position,
		// so a later water hit overwrites an earlier one.
		v0.y += tall;

		hits = move.UnityCheckHits(colselect, colflag, v0, v1, false, COLATR_CHARA_PASS.NONE);

		for(int i = 0; i < hits.Count; i++)
		{
			pattr.Convert(hits[i]);

			COLATR_CHARA_ATARI atari = pattr.atari;

			switch(atari)
			{
				// 出口検索の時 水を判定に入れるか 
				case COLATR_CHARA_ATARI.WATER:
				info.water = true;
				info.water_pos = Conversion.ToDQ8Pos(hits[i].point);
				break;
			}
		}
	}
	

	// ２Ｄ〜当たっているポリゴンを取得する(CHRとSCNのみ)
	// コリジョン時は銅押し戻した位置タイプのみutiCollisionSph()よりコールすること

	static public CCPoly UnityMoveCheckGetSideHitPoly(COL_SELECT colselect, UNITY_COL_FLAG colflag, 
		mg_pos old_pos, mg_vector velo, float width, bool on_tarapflag = false)
	{
		UnityEngine.Vector3 sphere_pos;
		mg_pos	new_pos;

		mg_calc.mgNormalizeVector(out sphere_pos, velo, width);
		
		sphere_pos.y = 0.0f;	// スライド判定に下方法線を使わないため

		old_pos.y += 5.0f;		// お互いにレイが同じ高さになるとき めり込む事が多いので必ず5足しとく
		// Both ray ends carry the 5 lift; with old_pos (0, 0, 0), velo (3, 0, 0) and a sphere_pos
		// of (10, 0, 0), the ray runs from (0, 5, 0) to (13, 5, 0).
		new_pos = sphere_pos + old_pos + velo;

		UnityEngine.RaycastHit hit;

		// A miss returns null, which callers test through the poly's bool conversion.
		if (move.UnityCheckHit(colselect, colflag, old_pos, new_pos, out hit, true, COLATR_CHARA_PASS.CTRLCHR, on_tarapflag))
		{
			CCPoly	poly = new CCPoly();

			poly.Convert(hit);

			return poly;
		}

		return null;
	}
	
	// 補間するか判定して補間する(0なら補間せず1なら補間、2ならスリップ阻止)
	
	static public int UnityMoveCheckSlipHitPoly(COL_SELECT colselect, UNITY_COL_FLAG colflag, 
		ref mg_pos new_pos, mg_pos old_pos, mg_vector velo, float width, bool on_tarapflag = false)
	{
		CCPoly poly = UnityMoveCheckGetSideHitPoly(colselect, colflag, old_pos, velo, width, on_tarapflag);
		if (poly)
		{
			// スリップ阻止ならスリップする前の位置に戻す 
			if (poly.attr.atari == COLATR_CHARA_ATARI.STOPSLIP)
			{
				new_pos.x = old_pos.x;
				new_pos.z = old_pos.z;
				return (2);
			}
			return (1);
		}
		return (0);
	}
	
	// キャラクターの足元ポリゴンをＺ方向に取得する
	
	static public int GetCharaFootColPoly(CScene scene, mg_pos now_pos, out CCPoly g_poly, COLATR_CHARA_PASS chk_attr = COLATR_CHARA_PASS.CTRLCHR)
	{
		UnityEngine.Vector3	pos = now_pos;
		pos.y -= 40.0f;		// マップ表面のポリから浮いているキャラの足元ポリを探すため
		
		mg_pos out_pos;
		// The probe starts 40 below now_pos with length 80; a miss sets g_poly to null.
		if (move.UnityCheckHitVertical(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, pos, 80.0f, out g_poly, out out_pos, chk_attr))
		{
			return 1;
		}

		g_poly = null;
		
		return 0;
	}

	// キャラの足元の位置を調べる
	static public float GetCharaFootPositionY(CScene scene, mg_pos now_pos, float downy, float box_range)
	{
		if (!scene)
		{
			return now_pos.y;
		}

		float fy = now_pos.y;

		mg_vector velo;

		mg_pos start_pos = now_pos;
		start_pos.y += downy;

		CCPoly ply;

		// For y 100 and downy 50 the probe starts at 150 with length -100; a hit's y replaces the
		// height, otherwise the input height is returned.
		if(move.UnityCheckHitVertical(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, start_pos, -downy * 2.0f, out ply, out velo, COLATR_CHARA_PASS.CTRLCHR))
		{
			fy = velo.y;
		}
		
		return fy;					// 現在位置を返す
	}

	// 足元がタラップの時、ほぼ垂直なポリゴン（タラップ以外）を当たり判定から外す
	static public int CheckFootTarapCollision(CCPoly fply, CCPoly[] poly, int poly_num)
	{
		if (!fply || poly == null || poly_num <= 0)
		{
			return 0;
		}

		// Filtering runs only on a SHIP_TARAP foot poly; otherwise poly_num returns unchanged.
		if (fply.attr.atari == COLATR_CHARA_ATARI.SHIP_TARAP)
		{
			for (int i = 0; i < poly_num; i++)
			{
				if (poly[i].attr.atari == COLATR_CHARA_ATARI.SHIP_TARAP)
				{
					continue;
				}

				UnityEngine.Vector3 normal;
				mg_calc.mgPlaneNormal(out normal, poly[i].vert[0], poly[i].vert[1], poly[i].vert[2]);
				mg_calc.mgVu0Normalize(out normal, normal);

				// A normalized normal with |y| below 0.4, e.g. (0.9, 0.3, 0), marks a steep face
				// to drop; later entries shift left and i steps back to recheck the shifted one,
				// leaving stale copies past the returned count.
				if (mg_calc.mgAbs(normal[1]) < 0.4f)
				{
					// 後ろのポリゴンを詰める
					for (int j = i; j < poly_num - 1; j++)
					{
						poly[j] = poly[j + 1];
					}
					poly_num--;
					i--;
				}
			}
		}

		return poly_num;
	}

	// キャラの位置をマップの一番上について返す
	static public int CheckPositionY(dqCScene scene, ref mg_pos pos, CCPoly getpoly = null, float startY = 2600, float range = 400)
	{
		if (!scene)
		{
			return 0;
		}

		UnityEngine.Vector3 velo;
		mg_pos start_pos = pos;
		// The ray starts at startY and spans -20000 whatever pos.y is; a miss leaves pos
		// untouched.
		start_pos.y = startY;
		
		CCPoly ply;
		if(move.UnityCheckHitVertical(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, start_pos, -20000, out ply, out velo, COLATR_CHARA_PASS.CTRLCHR))
		{
			// ポリゴンの座標は３Ｄ世界内の位置なので補正する必要無し
			pos.y = velo.y;

			if(getpoly)
			{
				getpoly.CopyFrom(ply);
			}

			return 1;
		}
		
		return 0;
	}
	
	// キャラクターの足元ポリゴン下方向に取得する
	// セットした足元ポリごとに自動でYが決まる
	static public float GetPlaceColPoly(dqCScene scene, mg_pos now_pos, float downy)
	{
		if (!scene)
		{
			return 0.0f;
		}

		float fy = now_pos.y;
		UnityEngine.Vector3 out_pos;
		mg_pos start_pos = now_pos;
		// For downy 30 the probe starts 60 below with length 150; a missing scene returns 0, not
		// the input height.
		start_pos.y -= 60;

		CCPoly ply;

		if(move.UnityCheckHitVertical(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, start_pos, downy + 120, out ply, out out_pos, COLATR_CHARA_PASS.CTRLCHR))
		{
			fy = out_pos.y;
		}

		return fy;
	}

	/*
	 歩行サウンドのID判定

	 地面有効コライダを省くレイヤーがあるならばここも修正する事

	 ver1-7
	 */
	static public COLATR_CHARA_FOOT GetFootSoundID(CMap map, CCPoly ply)
	{
		COLATR_CHARA_FOOT	foot;

		foot = COLATR_CHARA_FOOT.Default;
		if (null != ply)
		{
			// シーンコライダのフラグ指定を参照する
            foot = ply.attr.foot;
			if (ply.attr.atari == COLATR_CHARA_ATARI.SHIP_TARAP)
			{
				foot = COLATR_CHARA_FOOT.HeavyWood;
			}
		}

		// Default, from the collider or a null ply, falls back to the map's default, or stays
		// Default without a map.
		if (foot == COLATR_CHARA_FOOT.Default)
		{
			// コライダの設定がデフォルトならマップ毎のデフォルトにする
			if (!map)
			{
				return COLATR_CHARA_FOOT.Default;
			}
			foot = map.GetDefFootID();
		}

		return foot;
	}

	static public int GetAttrLightNo(CCPoly fply)
	{
		if (fply)
		{
			if (fply.attr.atari == COLATR_CHARA_ATARI.CHRDARK)
			{
				// 暗転の演出
				return (11);
			}
			return (0);
		}

		return (0);
	}

	static public int GetShadwoAttr(CCPoly fply)
	{
		if (fply)
		{
			if (fply.attr.atari == COLATR_CHARA_ATARI.CHRDARK)
			{
				// 影の演出
				return (1);
			}
		}

		return (0);
	}

	//キャラクトロールやツルギを探して回る時の移動速度の調整
	static public float dqCtrlMapMoveRate(int map_no)
	{
		float d = 1.0f;

		if(dq_mapinfo.IsCheckWorldField(map_no))
		{
			d *= 1.513158f;
		}

		return d;
	}

	static public void CheckAttrLightChange(int light_id, ref DirLight[] light, ref UnityEngine.Color amb)
	{
		switch(light_id)
		{
		case 11:	// 暗黒演出
			{
				// Expects at least four lights; each is scaled by 0.6, then ambient is scaled and
				// its alpha set to 128, while any other id changes nothing.
				for(uint i = 0; i < 4; i++)
				{
					light[i].dir *= 0.6f;
					light[i].color *= 0.6f;
				}

				amb *= 0.6f;
				amb.a = 128.0f;
			}
			break;
		}
	}

	static public float dqDistVector(CCharacter2 chara1, CCharacter2 chara2)
	{
		// -1 means either character is missing.
		float d = -1.0f;

		if(chara1 && chara2)
		{
			mg_pos pos1 = chara1.GetPosition();
			mg_pos pos2 = chara2.GetPosition();

			d = mg_calc.mgDistVector(pos1, pos2);
		}

		return d;
	}
}; 
