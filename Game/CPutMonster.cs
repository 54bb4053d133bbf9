/*
 * Keeps a 32-slot, left-to-right row of monster placement records and turns it into field
 * positions and facings for the scene characters. Put and Add first insert monsters into the row:
 * AddInfo places a monster beside its own group, AddInfo2 places it on the side that balances a
 * center unit, and AddInfo3 places it beside unit 419. PutMonsters then spaces the row by
 * character widths, or PutEventMonsters takes fixed positions from an event table. Dead, Escape,
 * Revive and Dead2 change slot states so that fallen or fled monsters keep or give up their width.
 * A separate chk_* tally estimates the row width before units are added.
 */
using System;
using UnityEngine;

/// <summary>
/// One slot of the placement row; stat decides whether the slot takes width when the row is laid
/// out, and Init gives the empty state that Delete and the constructor rely on.
/// </summary>
public struct MONSTER_POS_INFO
{
	public BTL_PUT_STAT	stat;				//状態
	public Vector3	pos;					//
	public int		unit_id;				//ユニットID
	public int		scene_id;				//scene_character ID
	public GROUP_ID group_id;				//敵グループID
	
	public void Init()
	{
		stat = BTL_PUT_STAT.NONE;
		unit_id = -1;
		scene_id = -1;
		group_id = GROUP_ID.NONE;
		pos = Vector3.zero;
	}
}

//モンスターバトルの配置を行うクラス
public class CPutMonster : CppClass
{
	const int		BTL_MONSTER_NUM_MAX = 32;				//敵キャラ最大数
	/// <summary>
	/// Per-group scratch tallies for the width check, indexed by GROUP_ID minus 2, so only group
	/// ids 2 to 5 fit; chk_unit holds a unit id, chk_num the live count and chk_space the reusable
	/// dead or escaped slots.
	/// </summary>
	public int[]	chk_unit = new int[ 4 ];
	public int[]	chk_space = new int[ 4 ];
	public int[]	chk_num = new int[ 4 ];
	/// <summary>
	/// Saved copy of the chk_* tallies, written by PushCheckWidth and restored by PopCheckWidth, so
	/// a trial CheckWidth, which changes the tallies, can be undone.
	/// </summary>
	public int[]	push_unit = new int[ 4 ];
	public int[]	push_space = new int[ 4 ];
	public int[]	push_num = new int[ 4 ];
	int				m_tile_no;								//バトルテーブル番号
	/// <summary>
	/// When this is -1, insertions use AddInfo; any other value selects AddInfo2 and makes
	/// PutMonsters shift the row so that this unit sits at x=0.
	/// </summary>
	int				ctr_unit_id;							//中心（先頭）のモンスターユニット ID
	/// <summary>
	/// Insert and Delete shift slots instead of leaving gaps, and the layout loops stop at
	/// GetNum(), so they rely on the occupied slots starting at index 0.
	/// </summary>
	MONSTER_POS_INFO[]	m_pos_info = new MONSTER_POS_INFO[ BTL_MONSTER_NUM_MAX ];
															//位置情報
	
	//コンストラクタ
	public CPutMonster ()
	{
		Init();
	}
	
	/// <summary>
	/// Returns the lowest slot index with the given state, limited to one group unless group_id is
	/// NONE; returns -1 if nothing matches.
	/// </summary>
	int SearchStat(BTL_PUT_STAT stat, GROUP_ID group_id = GROUP_ID.NONE)
	{
		for( int i = 0; i < BTL_MONSTER_NUM_MAX; i++ ) {
			if( group_id != GROUP_ID.NONE && m_pos_info[i].group_id != group_id ) continue;
			if( m_pos_info[i].stat != stat ) continue;
			return( i );	
		}
		return( -1 );
	}

	/// <summary>
	/// Same test as SearchStat, but the scan starts from the right, so it finds the highest
	/// matching index.
	/// </summary>
	int SearchStatR(BTL_PUT_STAT stat, GROUP_ID group_id = GROUP_ID.NONE)
	{
		for( int i = (BTL_MONSTER_NUM_MAX-1); i >= 0; i-- ) {
			if( group_id != GROUP_ID.NONE && m_pos_info[i].group_id != group_id ) continue;
			if( m_pos_info[i].stat != stat ) continue;
			return( i );
		}
		return( -1 );
	}

	/// <summary>
	/// Matches on group alone, whatever the state, so dead or escaped members still count; returns
	/// -1 when the group has no slot.
	/// </summary>
	int SearchGroupTop(GROUP_ID group_id)
	{
		for( int i = 0; i < BTL_MONSTER_NUM_MAX; i++ ) {
			if( m_pos_info[i].group_id == group_id ) return( i );
		}
		return( -1 );
	}

	int SearchGroupBottom(GROUP_ID group_id)
	{
		int		ret = -1;
		for( int i = 0; i < BTL_MONSTER_NUM_MAX; i++ ) {
			// ret is overwritten on every match, so it ends as the highest index of the group.
			if( m_pos_info[i].group_id == group_id ) ret = i;
		}
		return( ret );
	}
	
	//現在キャラ数取得
	int GetNum ()
	{
		int	num = 0;
		for( int i = 0; i < BTL_MONSTER_NUM_MAX; i++ ) {
			// Counts slots whose state value is above zero; the layout loops use this count as the
			// length of the row.
			if( m_pos_info[i].stat > 0 )	num++;
		}
		return num;
	}
	
	//情報の挿入
	void Insert( BTL_CHARA_INFO	chr_inf, int idx )
	{
		// Only a slot that holds a unit (USED, DEAD or DEAD2) is pushed right to make room; an
		// ESCAPE or NONE slot is simply overwritten. The shift drops whatever was in the last
		// slot, and idx must be within 0 to 31.
		if( (m_pos_info[idx].stat == BTL_PUT_STAT.USED) || 
			(m_pos_info[idx].stat == BTL_PUT_STAT.DEAD) || 
			(m_pos_info[idx].stat == BTL_PUT_STAT.DEAD2) ) {
			for( int i = (BTL_MONSTER_NUM_MAX-1); i > idx; i-- ) m_pos_info[i] = m_pos_info[i-1];
		}
		m_pos_info[idx].stat = BTL_PUT_STAT.USED;
		m_pos_info[idx].unit_id = chr_inf.unit_id;
		m_pos_info[idx].scene_id = chr_inf.scene_id;
		m_pos_info[idx].group_id = chr_inf.group_id;
		BattleDebug.Log( "CPutMonster.Insert() : \n" );
		DebugOutput();
	}

	//情報の検索
	int SearchSceneID( int scene_id )
	{
		// Negative ids return -1 at once, so empty slots, whose scene_id is -1, are never matched;
		// Delete relies on this to return 0 for them.
		if( scene_id < 0 ) return( -1 );
		for( int i = 0; i < BTL_MONSTER_NUM_MAX; i++ ) {
			if( m_pos_info[i].scene_id != scene_id ) continue;
			return( i );
		}
		return( -1 );
	}

	//情報の検索
	int SearchUnitID( int unit_id )
	{
		for( int i = 0; i < BTL_MONSTER_NUM_MAX; i++ ) {
			if( m_pos_info[i].unit_id != unit_id ) continue;
			return( i );
		}
		return( -1 );
	}
	
	int LeftIndex()
	{
		for( int i = 0; i < BTL_MONSTER_NUM_MAX; i++ ) {
			// Returns the first slot that is not empty, or 0 when the whole row is empty.
			if( m_pos_info[i].stat != BTL_PUT_STAT.NONE ) return( i );
		}
		return( 0 );
	}
	
	int GetSpaceNum()
	{
		int num = 0;
		for( int i = 0; i < BTL_MONSTER_NUM_MAX; i++ ) {
			// Counts the slots whose width is still held open, DEAD and ESCAPE; DEAD2 slots are
			// not counted because PutMonsters gives them no width.
			switch( m_pos_info[i].stat ) {
			case BTL_PUT_STAT.DEAD:
			case BTL_PUT_STAT.ESCAPE:
				num++;
				break;
			}
		}
		return( num );
	}
	
	void DebugOutput()
	{
		for( int i = 0; i < BTL_MONSTER_NUM_MAX; i++ ) {
			if( m_pos_info[i].stat == BTL_PUT_STAT.NONE )	continue;
			BattleDebug.Log( string.Format( "CPutMonster.AddInfo(): NO=[{0}], unit_id={1}, scene_id=({2}), STAT=[{3}] \n", i, m_pos_info[i].unit_id, m_pos_info[i].scene_id, m_pos_info[i].stat ) );
		}
	}
	
	//情報の追加
	public void AddInfo( BTL_CHARA_INFO chr_inf, bool del_flg = true )
	{
		if( chr_inf == null ) return;
		int idx = -1;
		GROUP_ID group_id = chr_inf.group_id;
		bool write_del = false;
		
		// Any existing slot for this scene id is removed first, so adding a monster that is
		// already in the row moves it instead of duplicating it.
		Delete( chr_inf.scene_id );
		// A group already in the row takes, in this order, an escaped slot of the group, the place
		// just right of one of its dead slots, or the place after its last slot; a new group takes
		// the first empty slot.
		if( SearchGroupTop( group_id ) >= 0 ) {
			if( idx < 0 ) {
				idx = SearchStat( BTL_PUT_STAT.ESCAPE, group_id );		//出現した敵配列から、
				if( idx >= 0 ) {
					BattleDebug.Log( "CPutMonster.AddInfo(): add mons_pos : escape_space\n" );
					// write_del asks for one open space to be given back after the insert; reused
					// spaces ask for it only when more than four open spaces exist, appends always
					// ask.
					if( GetSpaceNum() > 4 ) write_del = true;
				}
			}
			if( idx < 0 ) {
				idx = SearchStat( BTL_PUT_STAT.DEAD, group_id );		//以前の戦闘の敵配置から、空きを探し反映させる
				if( idx >= 0 ) {
					// The dead slot becomes DEAD2, so it stops taking width, and the new unit is
					// inserted right after it. Example: group slots 3 USED, 4 DEAD, 5 USED become
					// DEAD2 at 4 and the new unit at 5, with the old slot 5 pushed to 6.
					m_pos_info[idx].stat = BTL_PUT_STAT.DEAD2;
					idx++;
					BattleDebug.Log( "CPutMonster.AddInfo(): add mons_pos : dead_space\n" );
					if( GetSpaceNum() > 4 ) write_del = true;
				}
			}
			//　敵キャラがグループ化され右から順に並んでいる
			if( (idx < 0) && (GetNum() < BTL_MONSTER_NUM_MAX) ) {
				// Appending after the group's last slot pushes any following groups one slot
				// right; the GetNum check skips this when all 32 slots are taken.
				idx = SearchGroupBottom( group_id );
				idx++;
				if( idx >= 0 ) {
					BattleDebug.Log( "CPutMonster.AddInfo(): add mons_pos : right_space\n" );
				write_del = true;
				}
			}
		}
		else {
			if( GetNum() < BTL_MONSTER_NUM_MAX ) {
				idx = SearchStat( BTL_PUT_STAT.NONE, GROUP_ID.NONE );
			}
			if( idx >= 0 ) {
				BattleDebug.Log( "CPutMonster.AddInfo(): add mons_pos : right\n" );
				write_del = true;
			}
		}

		// Clamps an overflow to -1. With that value nothing is inserted, so a full row is left
		// as it is.
		if( idx >= BTL_MONSTER_NUM_MAX ) idx = -1;
		if( idx >= 0 ) Insert( chr_inf, idx );

		if( del_flg && write_del ) {
			int add_pos;
			// Offsets the growth of the row: the rightmost escaped slot is removed outright,
			// otherwise the rightmost dead slot becomes DEAD2 and stops taking width.
			if( (add_pos = SearchStatR( BTL_PUT_STAT.ESCAPE )) >= 0 ) {
				Delete( m_pos_info[add_pos].scene_id );
			}
			else if( (add_pos = SearchStatR( BTL_PUT_STAT.DEAD )) >= 0 ) {
				m_pos_info[add_pos].stat = BTL_PUT_STAT.DEAD2;
			}
		}
	}

	public void AddInfo2 ( BTL_CHARA_INFO chr_inf )
	{
		if( chr_inf == null ) return;
		// These defaults apply when no slot is USED or the center unit is absent: left edge 0,
		// right edge 1, center 0. With those values the new unit goes to slot 0.
		int left_unit = 0;
		int	right_unit = 1;
		int btl_group_unit = 0;
		int bsp_unit;

		Delete( chr_inf.scene_id );

		//---左端のユニットを検索する---
		for( bsp_unit = 0; bsp_unit < BTL_MONSTER_NUM_MAX; bsp_unit++ ) {
			if( m_pos_info[bsp_unit].stat == BTL_PUT_STAT.USED ) {
				break;
			}
		}
		
		if( bsp_unit == BTL_MONSTER_NUM_MAX ) {
			left_unit = 0;
		}
		else {
			left_unit = bsp_unit;
		}
		//---右端のユニットを検索する---
		for( bsp_unit = 0; bsp_unit < BTL_MONSTER_NUM_MAX; bsp_unit++ ) {
			if( m_pos_info[bsp_unit].stat == BTL_PUT_STAT.USED ) {
				right_unit = bsp_unit;
			}
		}

		//---センターのユニットを検索する---
		for( bsp_unit = 0; bsp_unit < BTL_MONSTER_NUM_MAX; bsp_unit++ ) {
			if( m_pos_info[bsp_unit].unit_id == ctr_unit_id	) {
										//エンカウントした中心キャラクタ
				break;
			}
		}

		if( bsp_unit == BTL_MONSTER_NUM_MAX ) {
			btl_group_unit = 0;
		}
		else {
			btl_group_unit = bsp_unit;
		}
		// Example: live units in slots 0 to 4 with the center at 1 give distances 1 and 3, so the
		// unit is inserted at slot 0 and the row shifts right; with the center at 3 it goes to
		// slot 5. Nothing is added when the right edge is already the last slot.
		if( Conversion.abs( btl_group_unit - left_unit ) < Conversion.abs( right_unit - btl_group_unit ) ) {
			Insert( chr_inf, left_unit );
		}
		else if( right_unit + 1 < BTL_MONSTER_NUM_MAX ) {
			Insert( chr_inf, ( right_unit + 1 ) );
		}
	}

	public void AddInfo3 ( BTL_CHARA_INFO chr_inf )
	{
		if( chr_inf == null ) return;					// モンスターが１２組来ているのはサーバーエラー、無視する
		GROUP_ID group_id = chr_inf.group_id;

		// A group already present in any state goes through AddInfo with del_flg false, so no open
		// space is given back.
		if( SearchStat( BTL_PUT_STAT.USED, group_id ) > -1 ||
			SearchStat( BTL_PUT_STAT.DEAD, group_id ) > -1 ||
			SearchStat( BTL_PUT_STAT.DEAD2, group_id ) > -1 ||
			SearchStat( BTL_PUT_STAT.ESCAPE, group_id ) > -1 ) {
			AddInfo( chr_inf, false );
			return;
		}

		// Without a slot for unit id 419 the normal AddInfo path is used; with one, the new unit
		// is placed next to that slot.
		int idx = SearchUnitID( 419 );
		if( idx < 0 ) {
			AddInfo( chr_inf, true );
			return;
		}
		Delete( chr_inf.scene_id );
		if( idx < BTL_MONSTER_NUM_MAX-1 ) {
			int add_idx = idx+1;
			// The slot just right of idx is used only when it is empty; otherwise the unit is
			// inserted at idx, which pushes that slot's occupant one place right.
			if( m_pos_info[add_idx].stat == BTL_PUT_STAT.NONE ) {
				Insert( chr_inf, add_idx );
				return;
			}
		}
		Insert( chr_inf, idx );
	}
	
	//横幅の設置
	public float GetWidthAll( dqCScene scene )
	{
		float width;
		
		//---位置計算---
		//中央を判定する
		width = 0;
		// GetNum also counts ESCAPE slots. The widths for those slots are
		// still looked up.
		int num = GetNum();
		int cnum = num;
		// Sums widths over the first GetNum() slots, leaving out DEAD2 slots, which take no width
		// in PutMonsters either.
		for( int i = 0; i < num; i++ ) {
			if( m_pos_info[i].stat == BTL_PUT_STAT.DEAD2 ) {
				cnum--;
				continue;
			}
			float w = btl_ext_func.GetBtlChrWidth( scene, m_pos_info[i].scene_id );
			width += w;
		}
		return( width );
	}

	//高さ最大を得る
	public float GetHeightMax( dqCScene scene )
	{
		float ret;
		int num = GetNum();
		ret = 0;
		// Takes the tallest character among the first GetNum() slots, DEAD2 slots included; an
		// empty row gives 0.
		for( int i = 0; i < num; i++ ) {
			float h = btl_ext_func.GetBtlChrHeight( scene, m_pos_info[i].scene_id );
			if( ret < h ) ret = h;
		}
		return( ret );
	}

	//モンスターの配置
	public void Put( dqCScene scene, BTL_CHARA_INFO[] chr_inf, int chr_num )
	{
		//---配置情報に追加---
		for( int i = 0; i < chr_num; i++ ) {
			// The choice between AddInfo and AddInfo2 reads ctr_unit_id, so SetCtrUnitID must come
			// before this loop, as in the other Put overload.
			if( ctr_unit_id < 0 ) {
				AddInfo( chr_inf[i] );
			}
			else {
				AddInfo2( chr_inf[i] );
			}
		}

		//--------
		//★イベントバトル・敵シーン対応
		BTL_EVENT_BATTLE_INFO evinfo = dq_battle_data.btlEventInfo.Search((EV_BTL) m_tile_no);
		if( evinfo != null ) {
			PutEventMonsters( scene, m_tile_no );
		}
		else {
			PutMonsters( scene );
		}
		//--------
	}

	//モンスターの配置
	public void Put ( dqCScene scene )
	{
		//---出現している敵キャラを取得する---
		BTL_CHARA_INFO[] chr_inf = new BTL_CHARA_INFO[ BTL_MONSTER_NUM_MAX ];
		int chr_num = dq_battle.btlChrMan.ChooseSide( GROUP_ABSID.MONSTER, chr_inf, BTL_MONSTER_NUM_MAX, true, true, false, -1, true );

		//全滅した時に中心の敵がリーダーの場合、リーダーの前は開けます
		int ctr_unit_id = -1;
		for( int i = 0; i < chr_num; i++ ) {
			BTL_MOTION_PARAM	mot_param = dq_battle_data.btlActParam.GetBattleActionParam( chr_inf[i].unit_id );
			if( mot_param == null ) continue;
			if( mot_param.IsCenter() ) {
				// A second center-flagged unit clears the result to -1 and ends the search, so the
				// row is then built with AddInfo and gets no centering shift.
				if( ctr_unit_id > 0 ) {
					ctr_unit_id = -1;
					break;
				}
				else {
					ctr_unit_id = chr_inf[i].unit_id;
				}
			}
		}
		SetCtrUnitID( ctr_unit_id );

		//---配置情報に追加---
		Put( scene, chr_inf, chr_num );
	}

	public void Add( dqCScene scene, BTL_CHARA_INFO chr_inf )
	{
		if( scene == null ) return;
		if( chr_inf == null ) return;				//★エンドロール中にパーティＪＯＩＮするとなぜかnull発生！？

		//---配置情報に追加---
		if( SearchUnitID( 419 ) > -1 && chr_inf.unit_id == 490 ) {
			AddInfo3( chr_inf );
		}
		else if( ctr_unit_id < 0 ) {
			AddInfo( chr_inf );
		}
		else {
			AddInfo2( chr_inf );
		}
		// The whole row is laid out again, so existing monsters may move to make room.
		PutMonsters( scene );
	}
	
	//モンスターの配置
	public void PutMonsters(dqCScene scene)
	{
		BTL_CHARA_INFO		chr_inf = null;

		//---位置計算---
		//中央を判定する
		int num = GetNum();
		int cnum = num;
		float width = 0;
		// wl holds each slot's width; DEAD2 slots keep 0.
		float[] wl = new float[ BTL_MONSTER_NUM_MAX ];
		Vector3[]	pos_result = new Vector3[ BTL_MONSTER_NUM_MAX ];
		for (int i = 0; i < num; i++) {
			if( m_pos_info[i].stat == BTL_PUT_STAT.DEAD2 ) {
				cnum--;
				continue;
			}
			wl[i] = btl_ext_func.GetBtlChrWidth( scene, m_pos_info[i].scene_id );
			width += wl[i];
		}
		float h = 0;
		for( int i = 0; i < num; i++) {
			if( m_pos_info[i].stat == BTL_PUT_STAT.DEAD2 )	continue;
			float t_height = btl_ext_func.GetBtlChrHeight( scene, m_pos_info[i].scene_id );
			if( h < t_height ) h = t_height;
		}
		// The minimum row width grows with the tallest monster: dwidth = 90 + (h*3.5 - 100)*0.95,
		// never below 120. Example: h = 40 gives 140, then 90 + 40*0.95 = 128.
		float div_height = (h/2f)*7;
		float dwidth = 90 + (div_height - 100)*0.95f;			//90+(Ｈ－100)*個数=横幅　って式にしたんだけど
		if( dwidth < 120 ) dwidth = 120;
		
		//敵キャラの配置に合わせて縮小
		float x_dist = 0;
		if (width < dwidth) {
			// When the monsters are narrower than the minimum, the surplus is split into cnum+1
			// equal gaps, one before each placed unit and one after the last. Example: widths 20,
			// 30 and 30 (total 80) with dwidth 128 give x_dist = 48/4 = 12.
			x_dist = ((dwidth - width) / (cnum+1));
			width = dwidth;
		}
		
		//左端を求める
		int left_unit_idx;
		// The first slot that is neither empty nor DEAD2 starts the row, and its width sets the
		// starting x.
		for( left_unit_idx = 0; left_unit_idx < num; left_unit_idx++ ) {
			if( m_pos_info[left_unit_idx].stat == BTL_PUT_STAT.NONE) {
				continue;
			}
			if( m_pos_info[left_unit_idx].stat == BTL_PUT_STAT.DEAD2 ) continue;
			break;
		}
		
		// Positions run from +x to -x. Continuing the example: 64 - 10 - 12 = 42, then 42 - 25 -
		// 12 = 5, then 5 - 30 - 12 = -37, which leaves the final gap of 12 ending at -64.
		float x_start = -(((float)( -width ) / 2f) + ( wl[ left_unit_idx ]/2f ) + x_dist);
		for (int i = 0; i < num; i++) {
			if( m_pos_info[i].stat == BTL_PUT_STAT.DEAD2 )	continue;
			// z is fixed at 100 in row space; dead and escaped slots are positioned like live ones
			// and keep their width.
			pos_result[i] = new Vector3(x_start, 0, 100);
			if( i < num-1 ) {									//左詰
				int n;
				// Finds the next slot that will be placed, so empty and DEAD2 slots leave no gap
				// between neighbours.
				for(n = i+1; n < num; n++ ) {
					if( m_pos_info[n].stat == BTL_PUT_STAT.NONE ) {
						continue;
					}
					if( m_pos_info[n].stat == BTL_PUT_STAT.DEAD2 ) continue;
					break;
				}
				if( n < num ) {
					x_start -= ( ( wl[i]+wl[n] ) / 2f ) + x_dist;
				}
			}
		}
		int ctr_unit_idx;
		// Shifts the row so the center unit lands at x=0. If that unit is not in the row,
		// SearchUnitID gives -1 and no shift is applied.
		if( ctr_unit_id >= 0 ) {
			ctr_unit_idx = SearchUnitID( ctr_unit_id );
			float	ctr_offset = ( ctr_unit_idx >= 0 ) ? -pos_result[ctr_unit_idx].x : 0f;
			for (int i = 0; i < num; i++) {
				if( m_pos_info[i].stat == BTL_PUT_STAT.DEAD2 ) continue;		//配置しないの
				pos_result[i].x += ctr_offset;
			}
		}
		
		for( int i = 0; i < num; i++ ) {
			// Row positions are turned into field coordinates with field_trans before they are
			// given to the characters.
			mg_calc.mgApplyMatrixW1( out pos_result[i], dq_battle.btlMainInfo.field_trans, pos_result[i] );
		}
		
		//---配置---
		CCharacter2	chara;
		for (int i = 0; i < num; i++) {
			// Slots whose scene character or battle info is missing are skipped; each other slot
			// gets the same position in the scene, in base_pos and in its slot record.
			if( ( chara = scene.GetCharacter( m_pos_info[i].scene_id ) ) == null ) continue;		// 脱出キャラもvisibleにしてます
			if( ( chr_inf = dq_battle.btlChrMan.GetCharaInfoPtrScene( m_pos_info[i].scene_id ) ) == null ) continue;
			chara.SetPosition( pos_result[i] );
			chr_inf.pos_info.base_pos = pos_result[i];
			m_pos_info[i].pos = pos_result[i];
		}
		dq_battle.btlChrMan.UpdateGroupPoseInfo( ref dq_battle.btlMainInfo.field_trans, ref dq_battle.btlMainInfo.world_trans );

		//回転設置
		Vector3[]			pos_rot = new Vector3[ BTL_MONSTER_NUM_MAX ];
		for (int i = 0; i < num; i++) {
			if( ( chara = scene.GetCharacter( m_pos_info[i].scene_id ) ) == null ) continue;

			if( ( chr_inf = dq_battle.btlChrMan.GetCharaInfoPtrScene( m_pos_info[i].scene_id ) ) == null ) continue;

			// Facing comes from GetUnitBaseAngle, and only its y component is kept as baserot.
			btl_ext_func.GetUnitBaseAngle( scene, ref pos_rot[i], chr_inf.scene_id );
			chara.SetRotation(pos_rot[i]);
			chr_inf.pos_info.baserot = pos_rot[i][1];
		}
	}
	
	//モンスターの配置
	public void PutEventMonsters(dqCScene scene, int iTile)
	{
		BTL_EVENT_BATTLE_INFO	evInfo = dq_battle_data.btlEventInfo.Search((EV_BTL) iTile);

		//---出現している敵キャラを取得する---
		BTL_CHARA_INFO[] chr_inf = new BTL_CHARA_INFO[ BTL_MONSTER_NUM_MAX ];
		int chr_num = dq_battle.btlChrMan.ChooseSide( GROUP_ABSID.MONSTER, chr_inf, BTL_MONSTER_NUM_MAX, true, true, false, -1, true );
		
		Vector3[]			pos_result = new Vector3[ BTL_MONSTER_NUM_MAX ];
		Vector3[]			rot_result = new Vector3[ BTL_MONSTER_NUM_MAX ];
		for( int i = 0; i < chr_num; i++ ) {
			// Position and rotation are read from the event table by unit id, so widths and slot
			// states play no part in this layout.
			evInfo.GetUnitPosition(out pos_result[i], chr_inf[i].unit_id);
			evInfo.GetUnitRotation(out rot_result[i], chr_inf[i].unit_id);	// rot_result に回転情報を入れる
		}

		for( int i = 0; i < chr_num; i++ ) {
			mg_calc.mgApplyMatrixW1( out pos_result[i], dq_battle.btlMainInfo.field_trans, pos_result[i] );
			// Table rotations are turned into field space by adding field_angle plus pi, with each
			// sum wrapped by mgAngleLimit.
			rot_result[i].y = mg_calc.mgAngleLimit(rot_result[i].y + mg_calc.mgAngleLimit(dq_battle.btlMainInfo.field_angle + (float)Math.PI));
		}

		//---配置---
		CCharacter2	chara = null;
		for (int i = 0; i < chr_num; i++) {
			if( ( chara = scene.GetCharacter( chr_inf[i].scene_id ) ) == null ) continue;
			chara.SetPosition(pos_result[i]);
			chara.SetRotation(rot_result[i]);
		}

		//---各構造体に情報を受け渡し---
		for (int i = 0; i < chr_num; i++) {
			chr_inf[i].pos_info.base_pos		= pos_result[i];
			chr_inf[i].pos_info.baserot		= rot_result[i].y;
			// Slots 0 to chr_num-1 are rewritten in ChooseSide order with state USED; slots beyond
			// chr_num keep what they held.
			m_pos_info[i].stat				= BTL_PUT_STAT.USED;			//ステータス
			m_pos_info[i].pos				= pos_result[i];				//ポジション情報
			m_pos_info[i].unit_id			= chr_inf[i].unit_id;			//ユニットID
			m_pos_info[i].scene_id			= chr_inf[i].scene_id;			//scene_character ID
			m_pos_info[i].group_id			= chr_inf[i].group_id;			//敵グループID
		}
	}
	
	//死亡情報設定
	public void Dead( int scene_id )
	{
		int idx = SearchSceneID( scene_id );
		if( idx < 0 ) {
			BattleDebug.Log( string.Format( "CPutMonster.Dead(): scene_id={0} の配置情報の取得に失敗\n", scene_id) );
			return;
		}
		m_pos_info[idx].stat = BTL_PUT_STAT.DEAD;	
		BattleDebug.Log( "CPutMonster.Dead() : \n" );
		DebugOutput();
	}
	
	//死亡情報設定
	public void Dead2( int scene_id )
	{
		BattleDebug.Log( string.Format( "CPutMonster.Dead2(): scene_id={0}\n", scene_id ) );
		Dead( scene_id );

		//詰め
		int res;
		// Trims the left end: every non-USED slot before the first live one is deleted, and i is
		// decremented after each removal because Delete shifts the next slot into index i. Empty
		// slots have scene_id -1, so Delete returns 0 for them and the scan moves on.
		for( int i = 0; i < BTL_MONSTER_NUM_MAX; i++ ) {
			if( m_pos_info[i].stat == BTL_PUT_STAT.USED ) break;
			res = Delete( m_pos_info[i].scene_id );
			if( res != 0 ) i--;
		}
		// Same trim from the right; i++ cancels the loop's i-- so the index just vacated is
		// checked again. Dead or escaped slots between live units survive as open spaces.
		for( int i = BTL_MONSTER_NUM_MAX-1; i >= 0; i-- ) {
			if( m_pos_info[i].stat == BTL_PUT_STAT.USED ) break;
			res = Delete( m_pos_info[i].scene_id );
			if( res != 0 ) i++;
		}
	}

	// 復活情報設定
	public void Revive(int scene_id)
	{
		int idx = SearchSceneID(scene_id);
		if (idx >= 0 && m_pos_info[idx].stat == BTL_PUT_STAT.USED)
		{
			//--------
			// 既に生きている　の場合はなにもしない
			return;
		}
		if (idx < 0)
		{
			//--------
			// 情報がなければここでリターンする
			return;
		}
		else if(m_pos_info[idx].stat == BTL_PUT_STAT.DEAD2) {
			// 空いているところを、逃げたところから詰める、なければ死んだ時に逃げた所に詰める
			int opend;
			// A revived DEAD2 unit takes width again, so one other slot stops taking width: the
			// first escaped slot is deleted, otherwise the first dead slot becomes DEAD2, which
			// keeps the total row width unchanged.
			if( (opend = SearchStat( BTL_PUT_STAT.ESCAPE )) > -1 ) {
				Delete( m_pos_info[opend].scene_id );
			}
			else if( (opend = SearchStat( BTL_PUT_STAT.DEAD )) > -1 ) {
				m_pos_info[opend].stat = BTL_PUT_STAT.DEAD2;
			}
		}
		// DEAD and ESCAPE slots return to USED in place, since they kept their width.
		m_pos_info[idx].stat = BTL_PUT_STAT.USED;	
		BattleDebug.Log( "CPutMonster.Revive() : \n" );
		DebugOutput();
		
	}

	// 逃走情報設定
	public void Escape(int scene_id)
	{
		int idx = SearchSceneID(scene_id);
		if (idx < 0)
		{
			BattleDebug.LogError( string.Format( "CPutMonster.Dead(): scene_id={0} の配置情報の取得に失敗\n", scene_id) );
			return;
		}
		// The slot keeps its place and width in PutMonsters until AddInfo, Revive or Dead2 removes
		// it.
		m_pos_info[idx].stat = BTL_PUT_STAT.ESCAPE;	
	}
	
	//配置情報から、scene_idがいる場所を検索し、空きを詰めさせる
	public int Delete( int scene_id )
	{
		int idx = SearchSceneID( scene_id );
		if( idx < 0 ) return( 0 );
		BattleDebug.Log( string.Format( "CPutMonster.Delete(): ID[{0}] scene_id={1}\n", idx, scene_id ) );
		// Returns 1 on removal and 0 when the id is absent; the slot is cleared, every later slot
		// moves one place left and the last slot is reset.
		m_pos_info[idx].Init();
		while( idx < BTL_MONSTER_NUM_MAX-1 ) {
			m_pos_info[idx] = m_pos_info[idx+1];
			idx++;
		}
		m_pos_info[BTL_MONSTER_NUM_MAX-1].Init();
		return( 1 );
	}

	public void SetTileNo ( int tile_no )
	{
		m_tile_no = tile_no;
	}
	
	public void SetCtrUnitID ( int unit_id )
	{
		ctr_unit_id = unit_id;
	}
	
	public void GetWHC( dqCScene scene, ref float w, ref float h, ref Vector3 ctr )
	{
		Vector3[]	pos_tmp = new Vector3[ BTL_MONSTER_NUM_MAX ];
		int num = GetNum();
		if( num == 0 ) return;
		// Works on world-space copies of the stored positions set by PutMonsters or
		// PutEventMonsters; an empty row returns with w, h and ctr unchanged.
		for( int i = 0; i < num; i++ ) {
			mg_calc.mgApplyMatrixW1( out pos_tmp[i], dq_battle.btlMainInfo.world_trans, m_pos_info[i].pos );
		}
		ctr.z = 0;
		for( int i = 0; i < num; i++ ) {
			ctr.z += pos_tmp[i].z;
		}
		ctr.x = 0;
		ctr.y = 0;
		// The center keeps only the average z, with x and y left at 0.
		ctr.z /= num;
		float max = 0;
		float dist = -1;
		int dist_pos = 0;
		for( int i = 0; i < num; i++ ) {
			dist = mg_calc.mgDistVector( ctr, pos_tmp[i] );
			if( max < dist ) {
				max = dist;
				dist_pos = i;
			}
		}
		// Width is twice the largest distance from that center plus half of that unit's width,
		// plus 5. Example: distance 40 and width 20 give (40 + 10) * 2 + 5 = 105.
		w = ( max + btl_ext_func.GetBtlChrWidth( scene, m_pos_info[dist_pos].scene_id ) / 2f ) * 2f;
		w = w + 5;
		h = GetHeightMax( scene );
		mg_calc.mgApplyMatrixW1( out ctr, dq_battle.btlMainInfo.field_trans, ctr );
	}
	
	public int GetCenterUnitID()
	{
		return( ctr_unit_id );
	}
	
	/// <summary>
	/// Limit on the live count of one bucket in CheckWidth.
	/// </summary>
	const int MAX_PARTY_UNIT = 8;
	
	public void BeginCheckWidth()
	{
		for( int i = 0; i < 4; i++ ) {
			// Buckets map to GROUP_ID values 2 to 5; chk_unit ends with the unit id of the group's
			// last slot, and DEAD2 slots add to neither count.
			GROUP_ID id = (GROUP_ID)(2 + i);
			chk_space[i] = 0;
			chk_num[i] = 0;
			chk_unit[i] = -1;
			for( int n = 0; n < BTL_MONSTER_NUM_MAX; n++ ) {
				if( m_pos_info[n].group_id != id ) continue;
				chk_unit[i] = m_pos_info[n].unit_id;
				switch( m_pos_info[n].stat ) {
				case BTL_PUT_STAT.USED:				//使用中情報群
					chk_num[i]++;
					break;
				case BTL_PUT_STAT.DEAD:				//使用中から死亡したキャラ情報群
				case BTL_PUT_STAT.ESCAPE:			//使用中から逃げたキャラ情報群
					chk_space[i]++;
					break;
				}
			}
		}
	}

	public void EndCheckWidth()
	{
		for( int i = 0; i < 4; i++ ) {
			chk_space[i] = 0;
			chk_num[i] = 0;
			chk_unit[i] = -1;
		}
	}
	
	//リンク召喚とかで増える時とか用
	public float CheckWidth( int src_unit_id, int src_group_id, int[] add_unit_id, int add_unit_num )
	{
		// Tallies a trial addition in the chk_* buckets and returns the resulting width estimate;
		// group ids outside 2 to 5 return 1000 at once. The tallies stay changed, so
		// PushCheckWidth and PopCheckWidth can bracket a trial.
		int group = src_group_id - 2;
		if( group < 0 || 3 < group ) return( 1000 );
		for( int i = 0; i < add_unit_num; i++ ) {
			// A unit matching the source unit goes into the source group's bucket; if that bucket
			// has an open space, the space is taken and add_unit_id[i] is set to -1 in the
			// caller's array.
			if( src_unit_id == add_unit_id[i] && chk_num[group] < MAX_PARTY_UNIT ) {
				int	g = group;
				if( chk_space[g] > 0 ) {
					add_unit_id[i] = -1;
					chk_space[g]--;
				}
				chk_num[group]++;
				continue;
			}
			//既に追加済か？
			int n;
			for( n = 0; n < 4; n++ ) {
				if( chk_unit[n] == add_unit_id[i] ) break;			//追加済みだった！
			}
			if( n < 4 && chk_num[n] < MAX_PARTY_UNIT ) {			//追加済みだった！
				if( chk_space[n] > 0 ) {							//使われていない場所がある時は取ったことにする
					add_unit_id[i] = -1;
					chk_space[n]--;
				}
				chk_num[n] += 1;
				continue;
			}
			// A unit not yet in any bucket takes the first bucket with no live units; when none is
			// free, it is left out of the estimate.
			for( n = 0; n < 4; n++ ) {								//空いた領域を探して追加する
				if( chk_num[n] == 0 ) break;
			}
			if( n < 4 ) {
				chk_unit[n] = add_unit_id[i];
				chk_num[n] += 1;
			}
		}
		float ret = CheckNowWidth();
		return( ret );
	}

	public float CheckWidth( int src_unit_id, int src_group_id, int add_unit_id )
	{
		int[] tmp = new int[1];
		tmp[0] = add_unit_id;
		// The float result is cast to int here, so any fraction is dropped.
		int t = (int)CheckWidth( src_unit_id, src_group_id, tmp, 1 );
		return( t );
	}
	
	public float CheckNowWidth()
	{
		float width = 0;
		for( int i = 0; i < 4; i++ ) {
			if( chk_unit[i] < 0 ) continue;
			// Each bucket adds the monster width times its live and open slots times 2. Example:
			// width 15 with 3 live slots and 1 open slot adds 15 * 4 * 2 = 120.
			width += dq_battle_data.btlMonsterID.GetWidth( chk_unit[i] ) * ( chk_num[i] + chk_space[i] ) * 2;
		}
		return( width );
	}

	public void PushCheckWidth()
	{
		for( int i = 0; i < 4; i++ ) {
			push_space[i] = chk_space[i];
			push_num[i] = chk_num[i];
			push_unit[i] = chk_unit[i];
		}
	}

	public void PopCheckWidth()
	{
		for( int i = 0; i < 4; i++ ) {
			chk_space[i] = push_space[i];
			chk_num[i] = push_num[i];
			chk_unit[i] = push_unit[i];
		}
	}
	
	//初期化
	public void  Init ()
	{
		for( int i = 0; i < BTL_MONSTER_NUM_MAX; i++ ) {
			m_pos_info[i].Init();
		}
		m_tile_no = -1;
		// ctr_unit_id is left non-negative here, so Put and Add use AddInfo2 and center on this
		// unit until SetCtrUnitID changes it.
		ctr_unit_id = 267;						//中心キャラ
	}
}
