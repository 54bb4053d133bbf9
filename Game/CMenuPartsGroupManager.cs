/*
 * Keeps a fixed pool of menu part groups chained into a singly linked list that starts at
 * prim_group[0] and ends at the first slot whose group is null, and moves, links and draws them by
 * their unique ids. SetUserStack must run first to allocate the group and move-info pools, and
 * SetIndexEntry then fills slots from a definition table and links them. UpdateFrameRelation
 * rebuilds the parent, first-child and brother links from each group's parent_name_id. While
 * enabled, Step advances every group in move mode, and Draw walks the list summing ancestor
 * offsets and palettes into the shared b_alpha buffer before dispatching by prim type. Message
 * windows hang off MESS and MESS2 prims, which the Make, Sync and Draw paths all read.
 */
using System;
using UnityEngine;


// -------------------------------------------
public class CMenuPartsGroupManager : CppClass
{
	//////////////////////////////////////////
	protected bool m_enable_flag;

	/// <summary>
	/// Pool of MPARTS_GROUP_MAX list slots; slot 0 is always the list head, and every walk (Draw,
	/// Step, SearchGroup) stops at the first slot whose group is null.
	/// </summary>
	protected CMPartsPrimGroupList[]  prim_group;
	/// <summary>
	/// Pool of MPARTS_MOVE_INFO_MAX move controllers; a slot counts as free while IsUsed() is
	/// false, and SearchEmptyMoveInfo hands them out to groups.
	/// </summary>
	protected  CMPARTS_MOVEINFO[]    pMoveInfoTable;
	/// <summary>
	/// Texture handed to every draw function in _mparts_draw_func; Initialize sets it to null.
	/// </summary>
	protected mgCTexture regi_tex;
	
	/// <summary>
	/// Scratch RGBA buffer that Draw reuses for each group; index 3 is the alpha that gates drawing
	/// and that DrawMPartsMessPrim scales to a byte.
	/// </summary>
	private float[] b_alpha = new float[4];

	/////////////////////////////////////////////////////////////
	// グループリストから親子関係を設定する
	protected bool PrimGroup_SetParent()
	{
		// Walks the list from the head and links each group through gl_move.self; it returns false
		// only when slot 0 is null. UpdateFrameRelation runs InitFamily on every group before
		// calling this.
		CMPartsPrimGroupList gl = prim_group[0];
		CMPartsPrimGroupList gl_move = gl;
		if(gl_move == null)
		{
			return false;
		}
		do
		{
			MPARTS_PRIM_GROUP grp = gl_move.self;
			if(grp != null)
			{
				//　親へのポインタ
				MPARTS_PRIM_GROUP parent_grp = SearchGroup(gl_move.self.parent_name_id);
				// parent_grp is null when parent_name_id is MUID_NONE or matches no group; the
				// group then stays a root and PrimGroup_SetChainParent returns false.
				gl_move.self.lpParentGroup = parent_grp;

				// 親から子へのポインタ
				PrimGroup_SetChainParent(parent_grp, gl_move.self);
			}
			gl_move = gl_move.GetNext();
		}while(gl_move != null);
		return true;
	}

	// 子供に対しての兄弟リスト設定
	protected bool PrimGroup_SetChainParent(MPARTS_PRIM_GROUP lpParent , MPARTS_PRIM_GROUP lpChild)
	{
		// A parent holds only its first child in lpChildGroup, and later children are appended to
		// that child's brother chain. For example, children B, C and D of A, in list order, give
		// A.lpChildGroup=B, B.lpBrotherGroup=C and C.lpBrotherGroup=D.
		if(lpParent == null)
		{
			return false;
		}
		if(lpChild == null)
		{
			return false;
		}


		if(lpParent.GetChildGrp() != null)
		{
			PrimGroup_SetChainBrother(lpParent.GetChildGrp() , lpChild);
		}
		else
		{
			// 子グループを設定
			lpParent.lpChildGroup = lpChild;
			return true;
		}
		return true;
	}


	// 兄弟に対しての兄弟リスト設定
	protected bool PrimGroup_SetChainBrother(MPARTS_PRIM_GROUP lpChild , MPARTS_PRIM_GROUP lpBrother)
	{
		if(lpChild == null)
		{
			return false;
		}
		if(lpBrother == null)
		{
			return false;
		}

		// Recurses to the end of the brother chain and appends there, so recursion depth grows
		// with the number of siblings already linked.
		if(lpChild.lpBrotherGroup == null)
		{
			lpChild.lpBrotherGroup = lpBrother;
		}
		else
		{
			PrimGroup_SetChainBrother(lpChild.lpBrotherGroup , lpBrother);
		}
		return true;
	}

	//////////////////////////////////////////////////
	// 子供に対しての表示状態アップデート

    // 開始位置から子孫に以下のように設定
    // AAA -> BBB -> CCC -> DDD
    protected bool SetVisibilityChild(MPARTS_PRIM_GROUP lpParent , bool Visibility , int FrameMax , int FrameNow)
    {
        // Applies Visibility to the first child by clearing the TRANSLUCENT bit (visible) or
        // setting it (hidden), then to its brothers at the same depth and to its children at
        // FrameNow+1. With FrameMax 1, for example, the direct children change, but the grandchild
        // call arrives with 1 >= 1 and stops.
        if (lpParent == null)
            return false;

        MPARTS_PRIM_GROUP grp;

        // 子供がいるかどうか
        grp = lpParent.GetChildGrp();
        if(grp == null)
		{
			return true;
		}

        // 子供から見て、FrameMax階層以上SetVisibilityを呼んでいたら、強制終了
        if(FrameNow >= FrameMax)
		{
			return true;
		}

        // Visibilityによる設定
        if(Visibility)
        {
            grp.m_g_attr &= ~MPartsDef.MPARTS_GATTR_TRANSLUCENT;
        }
        else
        {
            grp.m_g_attr |= MPartsDef.MPARTS_GATTR_TRANSLUCENT;
        }

        // 兄弟を探す
        SetVisibilityBrother(grp , Visibility , FrameMax , FrameNow);
        // 孫を探す
        SetVisibilityChild(grp , Visibility , FrameMax , FrameNow+1);

        return true;
    }

    /// <summary>
    /// Handles the brother after lpChild, since the caller has already updated lpChild itself, then
    /// recurses along the chain at the same depth and into that brother's children one level
    /// deeper.
    /// </summary>
    protected bool SetVisibilityBrother(MPARTS_PRIM_GROUP lpChild , bool Visibility , int FrameMax , int FrameNow)
    {
        if(lpChild == null)
        {
            return false;
        }

		MPARTS_PRIM_GROUP grp = lpChild.lpBrotherGroup;

        if(grp != null)
        {
            // 子供から見て、FrameMax階層以上SetVisibilityを呼んでいたら、強制終了
            if(FrameNow >= FrameMax)
            {
                return true;
            }

            if(Visibility)
            {
                grp.m_g_attr &= ~MPartsDef.MPARTS_GATTR_TRANSLUCENT;
            }
            else
            {
                grp.m_g_attr |= MPartsDef.MPARTS_GATTR_TRANSLUCENT;
            }


            // 兄弟を探す
            SetVisibilityBrother(grp , Visibility , FrameMax , FrameNow);
            // 孫を探す
            SetVisibilityChild(grp , Visibility , FrameMax , FrameNow+1);
        }

        return true;
    }



    /////////////////////////////////////////////////////////////
    protected void DrawMenuParts(MPARTS_PRIM_GROUP lpParts, float base_x, float base_y, float[] balpha)
	{
		mgCDrawPrim prim = null;
		// The table is indexed by prim type; only the entries at indices 8 and 9 (commented MESS
		// and MESS2) are set, so groups of other types draw nothing here. The prim argument passed
		// on is always null.
		if(_mparts_draw_func[(int)lpParts.m_prim_type] != null)
		{
			_mparts_draw_func[(int)lpParts.m_prim_type](prim, regi_tex, lpParts, base_x, base_y, balpha);
		}
	}


	///////////////////////////////////////////////////////////////////////////
	// 空いている移動管理構造体を取得する
	protected CMPARTS_MOVEINFO SearchEmptyMoveInfo()
	{
		// Linear scan of the pool: the first unused slot is Init()ed and returned. It returns null
		// when all MPARTS_MOVE_INFO_MAX slots are in use, and SetNextPos then gives the group no
		// move.
		for(int i = 0 , j = 0;i < MPartsDef.MPARTS_MOVE_INFO_MAX;i++ , j++)
		{
			if(!pMoveInfoTable[j].IsUsed())
			{
				pMoveInfoTable[j].Init();
				return pMoveInfoTable[j];
			}
		}
		return null;
	}


	////////////////////////////////////////////////////////
	//var

	protected MPARTS_FONT_PRIM GetMPartsFontPrim(eMPTS_UNIQUE_ID src_id , int ofs = 0)
	{
		// Returns entry ofs of the group's font prim array, or null when the group is missing or
		// has no font array; ofs must lie inside that array.
		MPARTS_PRIM_GROUP grp = SearchGroup(src_id);
		if(grp != null)
		{
			MPARTS_FONT_PRIM[] f = grp.GetMPartsFontPrim();
			if(f == null)
			{
				return null;
			}
			return f[ofs];
		}
		return null;
	}

	protected MPARTS_MESS_PRIM GetMPartsMessPrim(eMPTS_UNIQUE_ID src_id , int ofs = 0)
	{
		MPARTS_PRIM_GROUP grp = SearchGroup(src_id);
		if(grp != null)
		{
			// The type is checked before prim_address is cast to MPARTS_MESS_PRIM[]; groups of any
			// other type give null.
			if(grp.CheckPrimType(eMPRIMTYPE_.MESS))
			{
				MPARTS_MESS_PRIM[] f = ((MPARTS_MESS_PRIM[])grp.prim_address);
				return f[ofs];
			}
			return null;
		}
		return null;
	}

	protected MPARTS_MESS2_PRIM GetMPartsMess2Prim(eMPTS_UNIQUE_ID src_id , int ofs = 0)
	{
		MPARTS_PRIM_GROUP grp = SearchGroup(src_id);
		if(grp != null)
		{
			MPARTS_MESS2_PRIM[] f = grp.GetMPartsMess2Prim();
			if(f == null)
			{
				return null;
			}
			return f[ofs];
		}
		return null;
	}


	////////////////////////////////////////////////////////
	//public
	public void Enable()
	{
		m_enable_flag = true;
	}
	public void Disable()
	{
		m_enable_flag = false;
	}
	public bool IsEnable()
	{
		return m_enable_flag;
	}

	public void Draw()
	{
		if(!IsEnable())
		{
			return;
		}

		float ofsx, ofsy;
		MPARTS_PRIM_GROUP grp;

		// Each visible group with a prim type other than NONE is drawn at its own x,y plus every
		// ancestor's. For example, own (10,5), parent (100,50) and grandparent (20,0) draw at
		// (130,55).
		CMPartsPrimGroupList w_grp_list = prim_group[0];

		while(true)
		{
			grp = w_grp_list.GetGroup();
			if(grp == null)
			{
				break;
			}
			if(!grp.IsDraw())
			{
				w_grp_list = w_grp_list.GetNext();
				continue;
			}
			if(grp.m_prim_type == eMPRIMTYPE_.NONE)
			{
				w_grp_list = w_grp_list.GetNext();
				continue;
			}

			ofsx = grp.x;
			ofsy = grp.y;


			// PURE mode loads the group's own palette into b_alpha, and each ancestor below is
			// then merged in with MUL mode, so ancestor palettes reach every descendant.
			grp.m_pallet.GetPallet(b_alpha, CMPARTS_PALLET.ePALET_GETMODE.PALET_GET_PURE);

			// 親グループを走査する
			if (grp.parent_name_id != eMPTS_UNIQUE_ID.MUID_NONE) {

				// Only the first parent is found by id; higher ancestors come from the
				// GetParentGrp links, which UpdateFrameRelation keeps current.
				MPARTS_PRIM_GROUP parent_grp = SearchGroup(grp.parent_name_id);
		
				// 親グループの位置情報を加算する。
				// FontなどにFunc_change_font_color等でグループをアタッチすると、intexの16bit
				// 外に通過してしまう時が出てくるので、loop で探す。
				if(parent_grp != null)
				{
					do
					{
						ofsx += parent_grp.x;
						ofsy += parent_grp.y;
				
						parent_grp.m_pallet.GetPallet(b_alpha , CMPARTS_PALLET.ePALET_GETMODE.PALET_GET_MUL);	

						parent_grp = parent_grp.GetParentGrp();
					}
					while(parent_grp != null);
				}
			}

			// アルファ値が0以下であれば、描画しない
			if(b_alpha[3] > 0.0f)
			{
				// 暗くしてエレメントを作る
				if((grp.m_g_attr & MPartsDef.MPARTS_GATTR_DARK) != 0)
				{
					b_alpha[0] *= 0.7f;
					b_alpha[1] *= 0.7f;
					b_alpha[2] *= 0.7f;
					b_alpha[3] *= 0.9f;
				}
				// 各パーツ描画

				DrawMenuParts(grp, ofsx, ofsy, b_alpha);
				
			}
			w_grp_list = w_grp_list.GetNext();
		}
	}

	///////////////////////////////////////////////
	public void Step()
	{
		///////////////////////////////
		// 移動管理モードのグループを走査
		if(!IsEnable())
		{
			return;
		}

		// For each group in move mode, Step re-aims the move at a reference group if one is set,
		// lets MoveDirect update x,y by ref, and handles the end of the move once the move info
		// reports unused.
		CMPartsPrimGroupList w_grp_list = prim_group[0];

		while(true)
		{
			MPARTS_PRIM_GROUP w_grp = w_grp_list.GetGroup();
			if(w_grp == null)
			{
				break;
			}
			if(w_grp.IsMove())
			{
				// 参照座標
				// ここを消せば、固定移動に出来る
				eMPTS_UNIQUE_ID ref_id = w_grp.m_pMoveInfo.GetReferID();
				// Each step the move re-targets to the reference group's global position plus the
				// after-offset, so the target follows a moving reference. For example, reference
				// (200,100) and offset (8,-4) give target (208,96), truncated to int.
				if(0 < (int)ref_id)
				{
				    int ofx , ofy;
					GetGlobalPos(ref_id , out ofx , out ofy);

					float add_ofx , add_ofy;
					w_grp.m_pMoveInfo.GetMoveAfterPos(out add_ofx , out add_ofy);

					// 移動の位置を設定
					w_grp.m_pMoveInfo.SetNextOnlyPos((int)(ofx+add_ofx) , (int)(ofy+add_ofy));
				}

				// The move is one-shot (CMPARTS_MOVEINFO keeps no speed): the group reaches its target this step.
				w_grp.m_pMoveInfo.MoveDirect(ref w_grp.x , ref w_grp.y);
				// 移動が終了しいていたら、移動モードを解除
				if(!w_grp.m_pMoveInfo.IsUsed())
				{
					eMPTS_UNIQUE_ID parent = w_grp.m_pMoveInfo.GetMoveAfterParent();
					if(parent != eMPTS_UNIQUE_ID.MUID_NONE)
					{
						// On finishing with an after-parent, x,y are replaced by the after-offset,
						// which is then relative to the new parent. ChangeParent runs with update
						// true, so every such finish rebuilds all links.
						w_grp.m_pMoveInfo.GetMoveAfterPos(out w_grp.x , out w_grp.y);
						ChangeParent(w_grp.name_id , parent);
					}
					w_grp.ReleaseMoveInfo();
				}
			}
			w_grp_list = w_grp_list.GetNext();
		}
		return;
	}

	//////////////////////////////////////////////////
	//座標移動
	public void GetPos(eMPTS_UNIQUE_ID n , out int x , out int y)
	{
		// Returns the local coordinates only, without ancestor offsets, and 0,0 when no group
		// matches; the int overload truncates toward zero.
		x = y = 0;
		MPARTS_PRIM_GROUP lpGrp = SearchGroup(n);
		if(lpGrp != null)
		{
			x = (int) lpGrp.x;
			y = (int) lpGrp.y;
		}
	}
	public void GetPos(eMPTS_UNIQUE_ID n , out float x , out float y)
	{
		x = y = 0;
		MPARTS_PRIM_GROUP lpGrp = SearchGroup(n);
		if(lpGrp != null)
		{
			x = lpGrp.x;
			y = lpGrp.y;
		}
	}

	// FNpの絶対座標を求める
	public bool GetGlobalPos(eMPTS_UNIQUE_ID n , out int x , out int y)
	{
		float _x , _y;
		// The casts truncate toward zero: 12.9 becomes 12 and -3.7 becomes -3.
		bool ret =  GetGlobalPos(n , out _x , out _y);
		x = (int)_x;
		y = (int)_y;

		return ret;
	}
	public bool GetGlobalPos(eMPTS_UNIQUE_ID n , out float x , out float y)
	{
		// Sums x,y of the group and of each ancestor found through parent_name_id rather than the
		// links, plus the first prim offset for the six listed types. For example, a group at
		// (10,20) with a NORMAL prim at (4,4) under a parent at (100,0) with no prim gives
		// (114,24). It returns false with 0,0 when the group is missing.
		x = y = 0;

		// 指定したグループマネージャの中でグループを探す
		MPARTS_PRIM_GROUP grp = SearchGroup(n);
		if(grp != null)
		{
			MPARTS_PRIM_GROUP params_ = grp;
			while(params_ != null)
			{
				x += params_.x;
				y += params_.y;
			
				// Prim tables are arrays, as the typed getters read them; the first entry gives the offset.
				if(params_.prim_address != null)
				{
					if(params_.m_prim_type == eMPRIMTYPE_.NORMAL)
					{
						MPARTS_PRIM prim_ = ((MPARTS_PRIM[])params_.prim_address)[0];
						
						x += prim_.x;
						y += prim_.y;
					}
					else if(params_.m_prim_type == eMPRIMTYPE_.COLNORMAL)
					{
						MPARTS_PRIM_COL prim_ = ((MPARTS_PRIM_COL[])params_.prim_address)[0];
						x += prim_.x;
						y += prim_.y;
					}
					else if(params_.m_prim_type == eMPRIMTYPE_.MESS)
					{
						MPARTS_MESS_PRIM prim_ = ((MPARTS_MESS_PRIM[])params_.prim_address)[0];
						x += prim_.x;
						y += prim_.y;
					}
					else if(params_.m_prim_type == eMPRIMTYPE_.MESS2)
					{
						MPARTS_MESS2_PRIM prim_ = ((MPARTS_MESS2_PRIM[])params_.prim_address)[0];
						x += prim_.x;
						y += prim_.y;
					}
					else if(params_.m_prim_type == eMPRIMTYPE_.CURSOR_1)
					{
						MPARTS_CURSOR_PRIM prim_ = ((MPARTS_CURSOR_PRIM)params_.prim_address);
						x += prim_.x;
						y += prim_.y;
					}
					else if(params_.m_prim_type == eMPRIMTYPE_.ITEM)
					{
						MPARTS_ITEM_PRIM prim_ = ((MPARTS_ITEM_PRIM[])params_.prim_address)[0];
						x += prim_.x;
						y += prim_.y;
					}
				}
			
				params_ = SearchGroup(params_.parent_name_id);
			}
			
			return true;
		}
		return false;
	}

	//グループの絶対座標を求める
	public bool GetGlobalPosGroup(eMPTS_UNIQUE_ID n , out float x , out float y)
	{
		// Same ancestor walk as GetGlobalPos but without prim offsets; the walk ends when an
		// ancestor id is MUID_NONE or matches no group.
		x = y = 0;

		// 指定したグループマネージャの中でグループを探す
		MPARTS_PRIM_GROUP grp = SearchGroup(n);
		if(grp != null)
		{
			MPARTS_PRIM_GROUP params_ = grp;
			while(params_ != null)
			{
				x += params_.x;
				y += params_.y;

				params_ = (SearchGroup(params_.parent_name_id));
			}
			return true;
		}
		return false;
	}

	public bool GetGlobalPosGroup(eMPTS_UNIQUE_ID n , out int x , out int y)
	{
		float _x , _y;
		bool ret = GetGlobalPosGroup(n , out _x , out _y);
		x = (int)_x;
		y = (int)_y;

		return ret;
	}


	public void SetPos(eMPTS_UNIQUE_ID n , int x , int y)
	{
		// Overwrites the local position. A group still in move mode keeps having x,y passed by ref
		// to MoveDirect on each Step, which is why the Sync methods call ReleaseMoveInfo before
		// SetPos.
		MPARTS_PRIM_GROUP lpGrp = SearchGroup(n);
		if(lpGrp != null)
		{
			lpGrp.x = x;
			lpGrp.y = y;
		}
	}
	public void SetPos(eMPTS_UNIQUE_ID n , float x , float y)
	{
		MPARTS_PRIM_GROUP lpGrp = SearchGroup(n);
		if(lpGrp != null)
		{
			lpGrp.x = x;
			lpGrp.y = y;
		}
	}
	//指定したグループ内の座標をセットする。
	public void SetPosX(eMPTS_UNIQUE_ID n , int x)
	{
		MPARTS_PRIM_GROUP lpGrp = SearchGroup(n);
		if(lpGrp != null)
		{
			lpGrp.x = x;
		}


	}
	public void SetPosY(eMPTS_UNIQUE_ID n , int y)
	{
		MPARTS_PRIM_GROUP lpGrp = SearchGroup(n);
		if(lpGrp != null)
		{
			lpGrp.y = y;
		}
	}
	// 指定した次の場所に移動する
	public void SetNextPos( eMPTS_UNIQUE_ID n , int x ,int y , float sp , int style = 0)
	{
		// 相対親がいない
		SetNextPos(n , x , y , sp , sp , style , eMPTS_UNIQUE_ID.MUID_NONE , 0 , 0);
	}
	public void SetNextPos( eMPTS_UNIQUE_ID n , int x ,int y ,float sp_x ,float sp_y , int style , eMPTS_UNIQUE_ID parent = eMPTS_UNIQUE_ID.MUID_NONE , int after_ofx = 0 , int after_ofy = 0)
	{
		// Any existing move is released first and the move starts from the current local position
		// truncated to int. If the pool is full, the group is left without a move at its current
		// position.
		MPARTS_PRIM_GROUP lpGrp = SearchGroup(n);
		if(lpGrp == null)
		{
			return;
		}
		// 古い参照座標を破棄する
		if(lpGrp.IsMove())
		{
			lpGrp.ReleaseMoveInfo();
		}

		// 管理テーブル取得
		CMPARTS_MOVEINFO pMove = SearchEmptyMoveInfo();
		if(pMove != null)
		{
			// 座標管理テーブルの設定
			lpGrp.m_pMoveInfo = pMove;
			
			// Both speeds and style go to the move info unchanged; the after-parent and
			// after-offset are used by Step when the move ends.
			pMove.SetNextPos((int)lpGrp.x , (int)lpGrp.y , x , y , sp_x , sp_y , style);
			pMove.SetMoveAfterParent( parent );
			pMove.SetMoveAfterPos( after_ofx , after_ofy );
		}		
		return;
	}

	//他グループの座標にシンクロ
	public bool SyncPosition( eMPTS_UNIQUE_ID src_id , eMPTS_UNIQUE_ID target_id , int ofsx = 0 , int ofsy = 0)
	{
		int _x , _y;
		// The source's global position is written as the target's local position. For example,
		// source (120,40) with ofsy -8 sets the target to (120,32), which is also its screen
		// position only when the target has no ancestor offsets.
		if(GetGlobalPos(src_id , out _x , out _y) == true)
		{
			ReleaseMoveInfo(target_id);
			SetPos(target_id , _x + ofsx , _y + ofsy);
			return true;
		}
		return false;
	}
	//他グループの座標にシンクロ(移動メイン
	public bool SyncPositionNext(eMPTS_UNIQUE_ID src_id, eMPTS_UNIQUE_ID target_id, int ofsx = 0, int ofsy = 0, float sp = 0.5f, int style = 0)
	{
		int x, y;
		// No explicit release is needed here, because SetNextPos drops any running move itself.
		if (GetGlobalPos(src_id, out x, out y) == true)
		{
			SetNextPos(target_id, x + ofsx, y + ofsy , sp , style);
			return true;
		}
		return false;
	}

	// メッセージウインドウ内の文字の座標
	private bool GetPositionMesGyou(eMPTS_UNIQUE_ID src_id, int gyou, ref int x, ref int y)
	{
		// Needs both a MESS prim and an assigned message, and leaves x,y unchanged when either is
		// missing. When the line's move-pos flag is set, the line offset is taken as-is. Otherwise
		// it is added to the prim offset and the group's global position: group (50,60), prim
		// (8,8) and line (0,24) give (58,92).
		MPARTS_MESS_PRIM pmes = GetMPartsMessPrim( src_id );
		CMessage mes = GetAssignMessCls(src_id);
		if(pmes != null && mes != null)
		{
			int _ofx, _ofy;
			// 行の構造体にある座標オフセットを取得
			mes.GetGyouXY_offset(gyou , out _ofx , out _ofy);
			if(mes.GetMovePosFlg(gyou))
			{
				x = _ofx;
				y = _ofy;
			}
			else
			{
				int base_x , base_y;
				//統括メッセージの座標を取得する
				GetGlobalPosGroup(src_id , out base_x , out base_y);
				x = pmes.x + base_x + _ofx;
				y = pmes.y + base_y + _ofy;
			}
			return true;
		}
		return false;
	}

	public bool SyncPositionMes(eMPTS_UNIQUE_ID src_id , int gyou , eMPTS_UNIQUE_ID target_id, int ofsx = 0, int ofsy = 0)
	{
		int x=0, y=0;
		if (GetPositionMesGyou(src_id , gyou , ref x, ref y) == true)
		{
			ReleaseMoveInfo(target_id);
			UIDebug.Log(String.Format("SYNC MES [{0}] : {1},{2}", src_id, x, y));
			SetPos(target_id , x + ofsx , y + ofsy);
			return true;
		}
		return false;
	}

	public bool SyncPositionNextMes(eMPTS_UNIQUE_ID src_id, int gyou, eMPTS_UNIQUE_ID target_id, int ofsx = 0, int ofsy = 0, float sp = 0.5f, int style = 0)
	{
		int x=0, y=0;
		if (GetPositionMesGyou(src_id , gyou , ref x, ref y) == true)
		{
			SetNextPos(target_id , x + ofsx , y + ofsy , sp , style);
			return true;
		}
		return false;
	}

	//FNT　XY座標をセットする
	public bool SetFontXY(eMPTS_UNIQUE_ID src_id, int idx, int _x, int _y)
	{
		// A value of -999 or less leaves that coordinate unchanged, so one axis can be set alone;
		// accepted values are cast to short.
		MPARTS_FONT_PRIM fnt = GetMPartsFontPrim(src_id , idx);
		if(fnt == null)
		{
			return false;
		}
		//Xが-999以上大きければ代入
		if(_x > -999)
		{
			fnt.x = (short)_x;
		}
		if(_y > -999)
		{
			fnt.y = (short)_y;
		}
		return true;
	}
	//FNT 座標を取得
	public bool GetFontXY(eMPTS_UNIQUE_ID src_id, int idx, ref int _x, ref int _y)
	{
		MPARTS_FONT_PRIM fnt = GetMPartsFontPrim(src_id , idx);
		if(fnt == null)
		{
			return false;
		}
		_x = fnt.x;
		_y = fnt.y;
		return true;
	}

	//FNT文字の座標を取得
	public bool GetPositionFontGyou(eMPTS_UNIQUE_ID src_id, int idx, ref int x, ref int y)
	{
		// Adds the font prim offset to the group's global position without prim offsets. For
		// example, group (40,10) and font (6,2) give (46,12).
		MPARTS_FONT_PRIM fnt = GetMPartsFontPrim(src_id , idx);
		if(fnt == null)
		{
			return false;
		}

		int _ofx, _ofy;
		GetGlobalPosGroup(src_id , out _ofx , out _ofy);
		x = fnt.x + _ofx;
		y = fnt.y + _ofy;
		return true;
	}
	//FTを同期する
	public bool SyncPositionFont(eMPTS_UNIQUE_ID src_id , int idx , eMPTS_UNIQUE_ID target_id , int ofsx , int ofsy)
	{
		int _x=0, _y=0;
		if(GetPositionFontGyou(src_id , idx , ref _x, ref _y) ==true)
		{
			ReleaseMoveInfo(target_id);
			SetPos(target_id , _x + ofsx , _y + ofsy);
			return true;
		}
		return false;
	}

	//FTを同期する
	public bool SyncPositionNextFont(eMPTS_UNIQUE_ID src_id, int idx, eMPTS_UNIQUE_ID target_id, int ofsx = 0, int ofsy = 0, float sp = 0.5f, int style = 0)
	{
		int x=0, y=0;
		if (GetPositionFontGyou(src_id, idx, ref x, ref y) == true)
		{
			SetNextPos(target_id, x + ofsx, y + ofsy , sp , style);
			return true;
		}
		return false;
	}

	//移動の確認
	public bool CheckMoving(eMPTS_UNIQUE_ID name_id)
	{
		// Returns false both for a group that is not moving and for a missing group.
		MPARTS_PRIM_GROUP grp = SearchGroup(name_id);
		if(grp == null)
		{
			return false;
		}
		if(grp.IsMove())
		{
			return true;
		}
		return false;
	}

	// ムーブの解除
	public void ReleaseMoveInfo(eMPTS_UNIQUE_ID name_id)
	{
		MPARTS_PRIM_GROUP grp = SearchGroup(name_id);
		if(grp == null)
		{
			return;
		}
		grp.ReleaseMoveInfo();
	}
	// 移動の完了
	public void MoveDirect(eMPTS_UNIQUE_ID src_id)
	{
	}

	// パレットの確認
	public bool IsPalletChange(eMPTS_UNIQUE_ID name_id)
	{
		MPARTS_PRIM_GROUP grp = SearchGroup(name_id);
		if(grp == null)
		{
			return false;
		}
		if(grp.m_pallet.CheckBit(2))
		{
			return true;
		}
		return false;
	}

	// パレット操作（アルファのみ
	// 不透明度
	public void SetAlpha(eMPTS_UNIQUE_ID n , float a)
	{
		MPARTS_PRIM_GROUP grp = SearchGroup(n);
		if(grp != null)
		{
			grp.m_pallet.SetAlpha(a);
		}
	}
	// 不透明度
	public float GetAlpha(eMPTS_UNIQUE_ID n)
	{
		MPARTS_PRIM_GROUP grp = SearchGroup(n);
		if(grp != null)
		{
			return grp.m_pallet.GetAlpha();
		}
		// A missing group reads as fully opaque (1.0).
		return 1.0f;
	}


	public void SetNextAlpha(eMPTS_UNIQUE_ID n , float next , float sp , float now = -1.0f)
	{
		MPARTS_PRIM_GROUP grp = SearchGroup(n);

		// The default now of -1 reads the current alpha. Any other negative now leaves the alpha
		// as it is, while 0 or more is written immediately.
		if(now == -1.0f)
        {
			now = GetAlpha(n);
		}
		if(grp != null)
		{
			if(now >= 0.0f)
			{
				grp.m_pallet.SetAlpha(now);
			}
			// nowの方が大きかったら、sp を反転させる
			if(next < now)
			{
				if(sp > 0.0f)
				{
					sp *= -1;
				}
			}
		}
	}


	//　rgbaのパレットアニメを操作
	public void SetPalletAnime(eMPTS_UNIQUE_ID name_id, eMPARTS_PALANIME anime_type, int anime_id = 0)
	{
		MPARTS_PRIM_GROUP grp = SearchGroup(name_id);
		if(grp == null)
		{
			return;
		}
		// The palette call takes the id first and the type second, the reverse of this method's
		// parameters.
		grp.m_pallet.SetAnimeInfo(anime_id , anime_type);

	}

	public void InitPalletAnime(eMPTS_UNIQUE_ID name_id)
	{
		MPARTS_PRIM_GROUP grp = SearchGroup(name_id);
		if(grp == null)
		{
			return;
		}
		grp.m_pallet.InitAnime();
	}

	/// プリミティブ属性の変更
	public bool SetPrimAttr(eMPTS_UNIQUE_ID name , int attr , int add_type , int Idx , int Num = 1)
	{
		return false;
	}

	
	/// プリミティブの大きさ変更
	public void SetPrimWH(eMPTS_UNIQUE_ID name_id, int index , int w , int h)
	{
		return;
	}

	/// メッセージの動作クラスのアサイン
	public bool AssignMessCls(eMPTS_UNIQUE_ID name_id , CDQMes mes)
	{
		// Stores the message on the first MESS prim (ofs 0); it returns false when the group is
		// missing or not of type MESS.
		MPARTS_MESS_PRIM mes_prim = GetMPartsMessPrim(name_id);
		if(mes_prim == null)
		{
			return false;
		}
		mes_prim.m_mes = mes;
		return true;
	}
	public bool AssignMessCls2(eMPTS_UNIQUE_ID name_id , CDQMes mes)
	{
		MPARTS_MESS2_PRIM mes2_prim = GetMPartsMess2Prim(name_id);
		if(mes2_prim == null)
		{
			return false;
		}
		mes2_prim.m_mes = mes;
		return true;
	}

	//メッセージテーブルにあるメッセージをやる気をグループ座標で出す
	public bool MakeMess(eMPTS_UNIQUE_ID name_id, int mess_no)
	{
		// Prefers the message on a MESS prim and falls back to MESS2. A message whose DQWinCP[0]
		// is negative is placed at the group's global position plus the MESS prim offset;
		// otherwise its own position is kept.
		CMessage mes = GetAssignMessCls(name_id);
		if(!mes)
		{
			mes = GetAssignMessCls2(name_id);
		}
		if(mes)
		{
			int gx , gy;
			GetGlobalPosGroup(name_id , out gx , out gy);

			MPARTS_MESS_PRIM mes_prim = GetMPartsMessPrim(name_id);

			if(0.0f <= mes.DQWinCP[0])
			{
				
			}
			else
			{
				mes.SetAbsWinXY((short)(gx + mes_prim.x) , (short)(gy + mes_prim.y));
			}

			mes.MakeMesWin(mess_no);

			mes.Step();
			return true;
		}
		return false;
	}

	//メッセージテーブルにあるメッセージをやる気をグループ座標で出す
	public bool MakeMess(eMPTS_UNIQUE_ID name_id, string mes_string)
	{
		// Checks MESS first. A MESS prim with no message falls through to the MESS2 lookup, and
		// the method returns false when neither yields a message.
		MPARTS_MESS_PRIM mess = GetMPartsMessPrim(name_id);
		if(mess != null)
		{
			CMessage mes = mess.m_mes;

			if(mes)
			{
				int gx,gy;

				GetGlobalPosGroup(name_id , out gx , out gy);

				if(0.0f <= mes.DQWinCP[0])
				{
				}
				else
				{
					mes.SetAbsWinXY((short)(gx + mess.x) , (short)(gy + mess.y));
				}
				
				// MakeMesNo is set to -100 before a string is built, in both branches.
				mes.MakeMesNo = -100;
				mes.MakeMesWin(mes_string);
				
				mes.Step();
				return true;
			}
		}
		MPARTS_MESS2_PRIM mess2 = GetMPartsMess2Prim(name_id);
		if(mess2 != null)
		{
			CMessage mes = mess2.m_mes;
			
			if(mes)
			{
				int gx,gy;
				
				GetGlobalPosGroup(name_id , out gx , out gy);
				
				if(0.0f <= mes.DQWinCP[0])
				{
				}
				else
				{
					mes.SetAbsWinXY((short)(gx + mess2.x) , (short)(gy + mess2.y));
				}
				
				mes.MakeMesNo = -100;
				mes.MakeMesWin(mes_string);
				
				mes.Step();
				return true;
			}
		}
		return false;
	}

	// CMessageの参照先を変更
	public void SetControlAssignMessCls(CMessage pMes)
	{
		// Only a message whose control is a NullMessageControl is switched to the shared
		// MessageWindowManager controller; any other control is left as it is.
		if(pMes != null)
		{
			NullMessageControl control = pMes.Control as NullMessageControl;
			if(control != null)
			{
				pMes.SetControl(MessageWindowManager.Instance.Controller);
				UIDebug.Log("CMessage:Change NullMessageControl.");
			}

		}
	}

	private bool IsNeedSetControl(eMPTS_UNIQUE_ID name_id)
	{
		bool is_need = false;
		switch (name_id) {
		case eMPTS_UNIQUE_ID.MUID_FRM_TALKMES:
			is_need = true;
			break;
		}
		return is_need;
	}

	//メッセージクラスを取得
	public CDQMes GetAssignMessCls(eMPTS_UNIQUE_ID name_id)
	{
		// Fetching the TALKMES message also switches its control when needed, so this getter can
		// change the message's state.
		MPARTS_MESS_PRIM mes_prim = GetMPartsMessPrim(name_id);
		if(mes_prim != null)
		{
			if(IsNeedSetControl(name_id))
			{
				SetControlAssignMessCls(mes_prim.m_mes);
			}
			return mes_prim.m_mes;
		}
		return null;
	}
	//旧メッセージクラス
	public CDQMes GetAssignMessCls2(eMPTS_UNIQUE_ID name_id)
	{
		MPARTS_MESS2_PRIM mes2_prim = GetMPartsMess2Prim(name_id);
		if(mes2_prim != null)
		{
			return mes2_prim.m_mes;
		}
		return null;
	}
	//メッセージの行の横幅を取得する。
	public int GetMessGyouW(eMPTS_UNIQUE_ID name_id, int gyou)
	{
		// Returns 0 when no MESS message is assigned.
		CDQMes mes = GetAssignMessCls(name_id);
		if(mes == null)
		{
			return 0;
		}
		return mes.GetGyouW(gyou);
	}
	//旧
	public int GetMessGyouW2(eMPTS_UNIQUE_ID name_id, int gyou)
	{
		CDQMes mes = GetAssignMessCls2(name_id);
		if(mes == null)
		{
			return 0;
		}
		return mes.GetGyouW(gyou);
	}

	// メッセージウインドの左上座標にxyをセット
	public void SetMesAbs(eMPTS_UNIQUE_ID name_id, int ofx, int ofy)
	{
		// Writes the first MESS prim offset, which stays relative to the group; values outside the
		// short range wrap.
		MPARTS_MESS_PRIM mes_prim = GetMPartsMessPrim(name_id);
		if(mes_prim == null)
		{
			return;
		}
		mes_prim.x   =   (short)ofx;
		mes_prim.y   =   (short)ofy;
	}

	//メッセージウインドの左上座標にxyをセット(旧メッセージ
	public void SetMes2Abs(eMPTS_UNIQUE_ID name_id, int ofx, int ofy)
	{
		MPARTS_PRIM_GROUP grp = SearchGroup(name_id);
		if(grp == null || grp.prim_address == null)
		{
			return;
		}
		MPARTS_MESS2_PRIM[] mess2 = grp.GetMPartsMess2Prim();
		if(mess2 == null)
		{
			return;
		}

		mess2[0].x = (short)ofx;
		mess2[0].y = (short)ofy;
	}
	
	public void GetMes2Abs(eMPTS_UNIQUE_ID name_id, ref int ofx, ref int ofy)
	{
		// Leaves ofx and ofy unchanged when the group, its prims or its MESS2 array are missing.
		MPARTS_PRIM_GROUP grp = SearchGroup(name_id);
		if(grp == null || grp.prim_address == null)
		{
			return;
		}
		MPARTS_MESS2_PRIM[] mess2 = grp.GetMPartsMess2Prim();
		if(mess2 == null)
		{
			return;
		}
		
		ofx = mess2[0].x;
		ofy = mess2[0].y;
	}

	// 親の切り替え
	public void ChangeParent(eMPTS_UNIQUE_ID name_id , eMPTS_UNIQUE_ID parent , bool update = true)
	{
		// parent_name_id changes only when both groups exist. An unknown parent, including
		// MUID_NONE, logs a warning and keeps the old id, so this call cannot detach a group. With
		// update true the whole list is relinked even when nothing changed.
		MPARTS_PRIM_GROUP grp = SearchGroup(name_id);
		if(grp != null)
		{
			MPARTS_PRIM_GROUP grp_parent = SearchGroup(parent);
			if(grp_parent != null)
			{
				grp.parent_name_id = parent;
			}
			else
			{
				UIDebug.LogWarning(String.Format("Error!!! {0} : {1} (child:{2})", "CMenuPartsGroupManager.ChangeParent", parent, name_id));
			}
		}
		
		if(update)
		{
			UpdateFrameRelation();
		}
	}
	
	// 親子関係をアップデート
	public void UpdateFrameRelation()
	{
		// Every group gets InitFamily before PrimGroup_SetParent relinks, so links come only from
		// the current parent_name_ids; this loop skips empty slots instead of stopping at them.
		for(CMPartsPrimGroupList w_gl = prim_group[0] ; w_gl != null; w_gl = w_gl.GetNext())
		{
			MPARTS_PRIM_GROUP w_grp = w_gl.GetGroup();
			if(w_grp == null)
			{
				continue;
			}
			// 親枠、子枠情報を初期化
			w_grp.InitFamily();
		}

		// 親子関係を設定
		PrimGroup_SetParent();
	}

	
	// item専用の座標を任意で変更
	public void SetItemPos(eMPTS_UNIQUE_ID name_id, int index_id, int x, int y) 
	{
	}
	/// 描画属性切り替え
	public void SetVisibility(eMPTS_UNIQUE_ID name_id , bool v = true , bool parent = true)
	{
		// Changes the named group and, when parent is true, each group whose parent_name_id equals
		// name_id. Only direct children are reached, unlike SetVisibilityEx, which follows the
		// link chains; the walk stops at the first empty slot.
		for(CMPartsPrimGroupList gl = prim_group[0]; gl.GetGroup() != null ; gl= gl.GetNext())
		{
			MPARTS_PRIM_GROUP w_grp = gl.GetGroup();
			MPARTS_PRIM_GROUP grp = null;

			if(w_grp.name_id == name_id)
			{
				grp = w_grp;
			}
			// 表示属性は親が同じであれば相対で表示属性を変更
			if(parent && w_grp.parent_name_id != eMPTS_UNIQUE_ID.MUID_NONE)
			{
				if(w_grp.parent_name_id == name_id)
				{
					grp = w_grp;
				}
			}

			if(grp != null)
			{
				if(v)
				{
					grp.m_g_attr &= ~MPartsDef.MPARTS_GATTR_TRANSLUCENT;
				}
				else
				{
					grp.m_g_attr |= MPartsDef.MPARTS_GATTR_TRANSLUCENT;
				}
			}
		}
	}

	private bool IsNeedMesClose(eMPTS_UNIQUE_ID name_id)
	{
		bool need_mes_close=false;
		switch(name_id)
		{
		case eMPTS_UNIQUE_ID.MUID_FRM_TALKFRM:
			need_mes_close = true;
			break;
		}
		return need_mes_close;
	}

	// 枠の表示切替　framenum で子として切り替えのフレームを指示する。
	public bool SetVisibilityEx(eMPTS_UNIQUE_ID name , bool Visibility , int framenum = -1)
	{
		// A framenum of -1 means a depth of 128. The group itself is always changed, then its
		// descendants up to framenum levels; framenum 0 changes only the group itself.
		MPARTS_PRIM_GROUP grp = SearchGroup(name);
		if(grp == null)
		{
			return false;
		}
		if(framenum == -1)
		{
			framenum = 128;
		}
		if(Visibility)
		{
			grp.m_g_attr &= ~MPartsDef.MPARTS_GATTR_TRANSLUCENT;
		}
		else
		{
			grp.m_g_attr |= MPartsDef.MPARTS_GATTR_TRANSLUCENT;
		}

		SetVisibilityChild(grp,Visibility , framenum , 0);

		// ウインドウを消去する場合は文字も一緒に消去する。
		if(!Visibility)
		{
			// Hiding the TALKFRM group also closes the window of the message assigned to the
			// TALKMES group.
			if(IsNeedMesClose(name))
			{
				CMessage mes = GetAssignMessCls(eMPTS_UNIQUE_ID.MUID_FRM_TALKMES);
				if(mes != null)
				{
					mes.CloseMesWin();
				}
			}
		}
		return true;

	}

	public bool IsDraw(eMPTS_UNIQUE_ID _name_id)
	{
		MPARTS_PRIM_GROUP grp = SearchGroup(_name_id);
		if(grp == null)
		{
			return false;
		}
		return grp.IsDraw();
	}


	// name_id に該当したグループを走査する
	private MPARTS_PRIM_GROUP SearchGroup(eMPTS_UNIQUE_ID name_id)
	{
		// MUID_NONE returns null without scanning. Otherwise the scan is linear from the head and
		// stops at the first empty slot; with duplicate ids the earliest group in the list wins.
		if(name_id == eMPTS_UNIQUE_ID.MUID_NONE)
		{
			return null;
		}

		for(CMPartsPrimGroupList w_gl = prim_group[0]; w_gl != null; w_gl = w_gl.GetNext())
		{
			MPARTS_PRIM_GROUP w_grp = w_gl.GetGroup();
			if(w_grp == null)
			{
				break;
			}
			if(w_grp.CheckMyID(name_id))
			{
				return w_grp;
			}
		}
		return null;
	}

	// 一番最後にあるグループリストアイテムを返す
	public CMPartsPrimGroupList GetNewGroupList(CMPartsPrimGroupList start_gl)
	{
		// Walks from start_gl, or from the head when it is null, to the last slot that still holds
		// a group. It returns null when the starting slot is empty, which makes SetIndexEntry skip
		// tail linking for the first entry of an empty list.
		CMPartsPrimGroupList w_gl , next_gl = null;

		if(start_gl != null)
		{
			w_gl = start_gl;
		}
		else
		{
			w_gl = prim_group[0];
		}

		while(w_gl.GetGroup() != null)
		{
			next_gl = w_gl;
			w_gl = w_gl.GetNext();
		}
		return next_gl;
	}

	// 空いてるグループリストアイテムを返す
	//(startIndex指定があったら、startIndexから探し始める）
	public CMPartsPrimGroupList GetEmptySlot(ref int startIndex)
	{
		// Scans from startIndex and writes the found index back without moving past it; it returns
		// null when no slot up to MPARTS_GROUP_MAX is empty.
		for(int i = startIndex; i < MPartsDef.MPARTS_GROUP_MAX; i++)
		{
			CMPartsPrimGroupList w_gl = prim_group[i];
			
			if(w_gl.GetGroup() == null)
			{
				startIndex = i;
				return w_gl;
			}
		}
		
		return null;
	}

	//レイヤーを指定して、消去する
	public void ReleaseGroupLayer(eMPARTS_LAYER layer , eRELEASE_LAYERMODE_ order = eRELEASE_LAYERMODE_.RELEASE_LAYER_EQUAL)
	{
		// EQUAL releases groups whose layer equals the argument, OVER those whose layer is at or
		// above it, and UNDER those at or below it, all by enum order. For example, OVER with
		// layer 2 releases layers 2, 3 and higher.
		for(int i = 0 ; i < MPartsDef.MPARTS_GROUP_MAX ; i++)
		{
			CMPartsPrimGroupList w_gl = prim_group[i];
			// 指定元IDが使われていない場合
			if(w_gl.IsName() == eMPTS_UNIQUE_ID.MUID_NONE)
			{
				continue;
			}
			
			bool IsRelease = false;
			eMPARTS_LAYER param = w_gl.GetLayer();
			if(order == eRELEASE_LAYERMODE_.RELEASE_LAYER_EQUAL)
			{
				if(param == layer)
				{
					IsRelease = true;
				}
			}
			else if(order == eRELEASE_LAYERMODE_.RELEASE_LAYER_OVER)
			{
				if(layer <= param)
				{
					IsRelease= true;
				}
			}
			else if(order == eRELEASE_LAYERMODE_.RELEASE_LAYER_UNDER)
			{
				if(param <= layer)
				{
					IsRelease= true;
				}
			}
			
			if(IsRelease)
			{
				MPARTS_PRIM_GROUP w_gp = w_gl.GetGroup();
				// father_grp holds the released group's first child and child_grp its parent. When
				// both exist they are joined to each other; when only one exists, its link back to
				// the released group is cleared.
				MPARTS_PRIM_GROUP father_grp = w_gp.lpChildGroup;
				MPARTS_PRIM_GROUP child_grp  = w_gp.lpParentGroup;
				
				if(father_grp != null && child_grp != null)
				{
					child_grp.lpChildGroup = father_grp;
					father_grp.lpParentGroup = child_grp;
				}
				else if(father_grp != null)
				{
					father_grp.lpParentGroup = null;
				}
				else if(child_grp != null)
				{
					child_grp.lpChildGroup = null;
				}
				
				if(w_gp.IsMove())
				{
					// A pending move is run to its end with MoveDirect before the reference is
					// dropped and the slot is reset.
					w_gp.m_pMoveInfo.MoveDirect(ref w_gp.x, ref w_gp.y);
					w_gp.m_pMoveInfo = null ;
				}
				
				w_gl.Initialize();
				continue;
			}
		}
	}

	// グループのリスト情報をリスト構造体に登記する
	public void SetIndexEntry(MPARTS_PRIM_GROUP_DEF[] tbl , eMPARTS_LAYER layer = eMPARTS_LAYER.MPTS_LAYER_BASE , bool rename = false , bool frame_conection = true)
	{
		if(tbl == null)
		{
			return;
		}
		CMPartsPrimGroupList params_ = null;


		int i = 0;
		int j = 0;
		// tbl must end with an entry whose name_id is MUID_NONE. Each entry takes an empty slot,
		// is linked after the current tail, gets the layer and is filled by CopyMPartsDefData.
		while(tbl[i].name_id != eMPTS_UNIQUE_ID.MUID_NONE)
		{
			//リストの最終アイテム探し
			params_ = GetNewGroupList(params_);
			//枠の空きを探して、アドレスを取得する
			CMPartsPrimGroupList w_lpGrp = GetEmptySlot(ref j);
			// リストアイテムの-init-
			w_lpGrp.self     = w_lpGrp.body;
			// next gets the result of a second GetEmptySlot search from j.
			w_lpGrp.next     = GetEmptySlot(ref j);
			w_lpGrp.layer = layer;
			
			if(params_ != null)
			{
				params_.next = w_lpGrp;
			}
			
			MPARTS_PRIM_GROUP w_grp = w_lpGrp.GetGroup();
			menu_base.CopyMPartsDefData(tbl[i] , w_grp);
			
			// リスト 次のカウンターアップ
			i++;
		}
		
		// メニューグループ＆リストの親子関係セット処理
		if(frame_conection)
		{
			// Links are rebuilt only when frame_conection is true; with false, the new groups stay
			// unlinked until a later UpdateFrameRelation.
			UpdateFrameRelation();
		}
		
    }


	public CMenuPartsGroupManager()
	{
		// Starts disabled, so Draw and Step do nothing until Enable is called.
		m_enable_flag = false;
	}

	// 使えるワークを保持
	public void SetUserStack(mgCStack stack)
    {
		// Both pools are allocated here and must exist before any method reads prim_group or
		// pMoveInfoTable; the stack is only tested through its own truth conversion.
		if(!stack)
        {
			return;
        }
		prim_group = mg_memory.NEW_TABLE<CMPartsPrimGroupList>(null , MPartsDef.MPARTS_GROUP_MAX);
        pMoveInfoTable = mg_memory.NEW_TABLE<CMPARTS_MOVEINFO>(null , MPartsDef.MPARTS_MOVE_INFO_MAX);
    }

	public void Initialize()
    {
		regi_tex        =  null;
		prim_group       = null;
		// Clears all tables, so SetUserStack must run again before any method that walks
		// prim_group[0].
		pMoveInfoTable  =  null;

    }

	private delegate int MPARTS_PARTSDRAW_FUNC(mgCDrawPrim prim, mgCTexture regi_tex, MPARTS_PRIM_GROUP lpParts, float base_x, float base_y, float[] balpha);
	/// <summary>
	/// Indexed by (int)m_prim_type and ordered as the trailing comments show; a null entry makes
	/// DrawMenuParts skip that group.
	/// </summary>
	private static readonly MPARTS_PARTSDRAW_FUNC[] _mparts_draw_func = new MPARTS_PARTSDRAW_FUNC[] {
		null,						//eMPRIMTYPE_.NONE
		null,	//eMPRIMTYPE_.NORMAL
		null,					//eMPRIMTYPE_.COLNORMAL
		null,							//eMPRIMTYPE_.FILL
		null,					// eMPRIMTYPE_.FRM
		null,							//eMPRIMTYPE_.FONT
		null,								//eMPRIMTYPE_.FONT2
		null,						//eMPRIMTYPE_.CHARA
		DrawMPartsMessPrim,									//eMPRIMTYPE_.MESS
		DrawMPartsMessPrim,		//eMPRIMTYPE_.MESS2
		null,						//eMPRIMTYPE_.ITEMVIEW
		null,						//eMPRIMTYPE_.CAMERA(pbase)
		null,			//eMPRIMTYPE_.BACKLAST(pbase)
		null,					//eMPRIMTYPE_.ONLY
		null,				//eMPRIMTYPE_.CURSOR_1
		null,			//eMPRIMTYPE_.EFFECT(pbase)
		null,								//eMPRIMTYPE_.3DMODEL(pbase)
		null,				//eMPRIMTYPE_.FUNC_POS
		null,				//eMPRIMTYPE_.VERTEX
		null,								//eMPRIMTYPE_.ITEM
		null,
		null,
		null,
		null,
		null,
		null,
	};
		
//	散発メッセージウインドの座標
	private static int DrawMPartsMessPrim(mgCDrawPrim prim, mgCTexture regi_tex, MPARTS_PRIM_GROUP lpParts, float base_x, float base_y, float[] balpha)
	{

		// Takes the message from the first MESS2 prim or else the first MESS prim, and returns 0
		// without drawing when either the array or its message is missing.
		MPARTS_MESS_PRIM[] pmess=null;
		MPARTS_MESS2_PRIM[] pmess2=null;
		CMessage lpMes=null;
		
		if(lpParts.CheckPrimType(eMPRIMTYPE_.MESS2))
		{
			pmess2 = lpParts.GetMPartsMess2Prim();
			if(pmess2 == null)
			{
				return 0;
			}
			if(pmess2[0].m_mes == null)
			{
				return 0;
			}
			lpMes = (pmess2[0].m_mes);
		}
		else
		{
			pmess = lpParts.GetMPartsMessPrim();
			if(pmess == null)
			{
				return 0;
			}
			if(pmess[0].m_mes == null)
			{
				return 0;
			}
			lpMes = (pmess[0].m_mes);
		}
		
		// Scales alpha to a byte range of 0 to 128. For example, 1.0 gives 128, and 0.9 after DARK
		// gives 115.2, cast to 115.
		float act_mul = 128.0f * balpha[3];

		if((lpParts.m_g_attr & MPartsDef.MPARTS_GATTR_DARK) != 0)
		{
			lpMes.SetActiveMode(font.ACTIVE_MODE.INACTIVE);
		}
		else
		{
			lpMes.SetActiveMode(font.ACTIVE_MODE.NORMAL);
		}
		
		// エンドメッセージがもっているXYがリンクされていなければ、パーツグループの座標を設定する。
		if(0.0f <= lpMes.DQWinCP[0])
		{
		}
		else
		{
			if(lpParts.CheckPrimType(eMPRIMTYPE_.MESS2))
			{
				lpMes.SetAbsWinXY((short)(base_x + pmess2[0].x), (short)(base_y + pmess2[0].y));
			}
			else
			{
				lpMes.SetAbsWinXY((short)(base_x + pmess[0].x), (short)(base_y + pmess[0].y));
			}
		}
		
		// The message's own Alpha is swapped in only for this Step and Draw, then restored, so it
		// is unchanged outside drawing.
		byte old_alpha = lpMes.Alpha;
        lpMes.Alpha = (byte)act_mul;
		lpMes.Step();
		lpMes.Draw();
        lpMes.Alpha = old_alpha;

		return 0;	// エラーではないことを戻す
	}
	

	private static bool CheckNeedPrimitive(MPARTS_PRIM_GROUP lpParts)
    {
		// Returns false for the eight listed types and true for every other type.
		if(lpParts.m_prim_type == eMPRIMTYPE_.FONT ||
		   lpParts.m_prim_type == eMPRIMTYPE_.FONT2 ||
		   lpParts.m_prim_type == eMPRIMTYPE_.MESS ||
		   lpParts.m_prim_type == eMPRIMTYPE_.MESS2 ||
		   lpParts.m_prim_type == eMPRIMTYPE_.CHARA ||
		   lpParts.m_prim_type == eMPRIMTYPE_.CAMERA ||
		   lpParts.m_prim_type == eMPRIMTYPE_.ONLY ||
		   lpParts.m_prim_type == eMPRIMTYPE_.FUNC_POS)
        {
			return false;
        }
		return true;
    }

}
