/*
 * Holds the data for menu parts. MPARTS_PRIM_GROUP is a tree node with a position, attribute bits,
 * an untyped primitive payload, a palette and optional movement info. CMPartsPrimGroupList chains
 * groups by layer. C_LISTMENU turns gamepad input into a list selection and scroll position, for
 * either a plain list or a grid indexed in blocks of 16. menu_base holds shared flag constants,
 * the single parts manager and the copy from a table definition into a runtime group.
 */
using System;
using UnityEngine;

public class MPARTS_PRIM_GROUP
{
    /*--------------------------------------*/
    /*------------基本パラメーター----------*/
    /*--------------------------------------*/
    
    public eMPTS_UNIQUE_ID name_id;     //自分のID
	public eMPTS_UNIQUE_ID parent_name_id;     //自分の親ID
    public float x;
	public float y;
	public int m_g_attr;				           //属性
    public eMPRIMTYPE_ m_prim_type;   //プリミティブ種類
    /// <summary>
    /// Holds an array whose element type matches m_prim_type, or one cursor object for CURSOR_1.
    /// The getters below cast it only when the type matches and return null otherwise.
    /// </summary>
    public System.Object prim_address;       //
    /*-------------------------------------*/
    /*------------動作パラメーター---------*/
    /*------------m_pallalletはcolor ------*/
    /*-------------------------------------*/
    public CMPARTS_PALLET m_pallet = new CMPARTS_PALLET();//パレット
    public CMPARTS_MOVEINFO m_pMoveInfo = null;
    /*-------------------------------------*/
    /*-------------------------------------*/
    public MPARTS_PRIM_GROUP lpParentGroup = null;     
	public MPARTS_PRIM_GROUP lpBrotherGroup = null;   
	/// <summary>
	/// The first child. Further children are chained through each child's lpBrotherGroup, and
	/// lpParentGroup points back up.
	/// </summary>
	public MPARTS_PRIM_GROUP lpChildGroup = null;  //長男グループ
    public MPARTS_PRIM_GROUP GetParentGrp()
    {
        return lpParentGroup;
    }
    public MPARTS_PRIM_GROUP GetChildGrp()
    {
        return lpChildGroup;
    }
    public void InitFamily()
    {
        lpParentGroup = null;
        lpBrotherGroup = null;
        lpChildGroup = null;
    }
   
    /// <summary>
    /// Returns null on a type mismatch. If prim_address holds a different type than m_prim_type
    /// says, the cast throws InvalidCastException.
    /// </summary>
    public MPARTS_PRIM[] GetMPartsPrim()
    {
        if(CheckPrimType(eMPRIMTYPE_.NORMAL))
            return (MPARTS_PRIM[])prim_address;
        return null;
    }
    public MPARTS_PRIM_COL[] GetMPartsPrimCol()
    {
      if(CheckPrimType(eMPRIMTYPE_.COLNORMAL))
            return (MPARTS_PRIM_COL[])prim_address;
        return null;
    }
    public MPARTS_FONT_PRIM[] GetMPartsFontPrim()
    {
        if(CheckPrimType(eMPRIMTYPE_.FONT))
            return (MPARTS_FONT_PRIM[])prim_address;
        return null;
    }
    public MPARTS_MESS_PRIM[] GetMPartsMessPrim()
    {
        if(CheckPrimType(eMPRIMTYPE_.MESS))
            return (MPARTS_MESS_PRIM[])prim_address;
        return null;
    }
    public MPARTS_MESS2_PRIM[] GetMPartsMess2Prim()
    {
        if (CheckPrimType(eMPRIMTYPE_.MESS2))
            return (MPARTS_MESS2_PRIM[])prim_address;
        return null;
    }
    public MPARTS_ITEM_PRIM[] GetMPartsItemPrim()
    {
       if(CheckPrimType(eMPRIMTYPE_.ITEM))
            return (MPARTS_ITEM_PRIM[])prim_address;
        return null;
    }
    public MPARTS_CURSOR_PRIM GetMPartsCursorPrim()
    {
        if(CheckPrimType(eMPRIMTYPE_.CURSOR_1))
            return (MPARTS_CURSOR_PRIM)prim_address;
        return null;
    }

    public bool CheckPrimType(eMPRIMTYPE_ type)
    {
        if(type == m_prim_type)
            return true;
        return false;
    }
    /// <summary>
    /// Returns false when this group or any ancestor has the MPRTS_GRP_ATTR_VIS bit set. For
    /// example, a child with attribute 0 under a parent with attribute 1 is not drawn.
    /// </summary>
    public bool IsDraw()
    {
        if((m_g_attr & menu_base.MPRTS_GRP_ATTR_VIS) != 0)
            return false;
        MPARTS_PRIM_GROUP parent = GetParentGrp();
        if(parent == null)
            return true;
        return parent.IsDraw();
    }
    /// <summary>
    /// IsMove
    /// 動いてるか否か？
    /// true動いてる
    /// </summary>
    /// <returns></returns>
    public bool IsMove()
    {
        if(this.m_pMoveInfo == null)
            return false;
        else
            return true;
    }
    public void ReleaseMoveInfo()
    {
        // The move info object is reset before the reference is dropped, and IsMove then returns
        // false.
        if(m_pMoveInfo != null)
            m_pMoveInfo.Init();
        m_pMoveInfo = null;
    }
    public bool CheckMyID(eMPTS_UNIQUE_ID id)
    {
        if(name_id == id)
            return true;
        return false;
    }
    public eMPTS_UNIQUE_ID IsName()
    {
        return name_id;
    }

    /// <summary>
    /// Resets every field and gives the group a new palette, then initialises that palette.
    /// </summary>
    public void Init()
    {
        this.name_id = eMPTS_UNIQUE_ID.MUID_NONE;			
        this.parent_name_id = eMPTS_UNIQUE_ID.MUID_NONE;	
        this.x = 0f;
        this.y = 0f;
        this.m_g_attr = 0;			
        this.m_prim_type = eMPRIMTYPE_.NONE;	
        this.prim_address = null;
        this.m_pallet = new CMPARTS_PALLET();
        this.m_pMoveInfo = null;
        this.lpParentGroup = null;     
        this.lpBrotherGroup = null;   
        this.lpChildGroup = null;  //長男グループ
        m_pallet.Init();
        m_pMoveInfo = null;
    }
}

/// <summary>
/// One node of a singly linked list. self points to the listed group, while body is the node's own
/// embedded group, and IsName reads body, not self.
/// </summary>
public class CMPartsPrimGroupList
{
    public CMPartsPrimGroupList()
    {
        Initialize();
    }
    public MPARTS_PRIM_GROUP GetGroup()
    {
        return self;
    }
    public CMPartsPrimGroupList GetNext()
    {
        return next;
    }
    public eMPTS_UNIQUE_ID IsName()
    {
        return body.IsName();
    }
    public eMPARTS_LAYER GetLayer()
    {
        return layer;
    }
    public void Initialize()
    {
        // layer is left unchanged here. body is reset in place instead of being replaced.
        self = null;
        next = null;
        body.Init();
    }
    public eMPARTS_LAYER layer;
    public MPARTS_PRIM_GROUP self;
    public CMPartsPrimGroupList next;
    public MPARTS_PRIM_GROUP body = new MPARTS_PRIM_GROUP();
};
/// <summary>
/// Selection state shared by list menus. p_listsel indexes one of p_listnum entries, and p_top_line
/// is the first visible line.
/// </summary>
public class C_LISTMENU
{
    public enum MSORT
    {
        ID,
        READ,
        TRADITION
    }

    public C_LISTMENU()
    {
    }

    /*================================================================================*/
    //■メンバ変数
    /*================================================================================*/

    public int p_listnum;
    public int[] p_list;

    public AlchemyPotRecipeComparable[] recipe_comparable = null;
    public int p_listsel;
    public int p_top_line;
	public MSORT m_sort;

	public float m_topy;

    public virtual void Initialize()
    {
        p_listnum = 0;
        p_list = null;
        // Every call allocates 1024 new recipe slots, so the list cannot hold more than 1024
        // entries.
        recipe_comparable = new AlchemyPotRecipeComparable[1024];
        for (int i = 0; i < 1024; ++i)
        {
            recipe_comparable[i] = new AlchemyPotRecipeComparable();
        }
        p_listsel = 0;
        p_top_line = 0;
        m_sort = MSORT.ID;
        m_topy = 0;
    }

    public int GetScrnOffset()
    {
        // The selection's row inside the visible window. With p_listsel 5 and p_top_line 3, the
        // result is 2.
        int offset = p_listsel - p_top_line;
        return offset;
    }

    public bool ListCtrl()
    {
        int save = p_listsel;

        // Button 4096 moves up and 16384 moves down, wrapping at both ends. A step is skipped when
        // menuutil.check_keyinput_loop_stop returns true for the range 0 to p_listnum-1.
        if (input.GamePad.Down(4096) && !menuutil.check_keyinput_loop_stop(4096, p_listsel, -1, 0, p_listnum - 1))
        {
            p_listsel--;
            if (p_listsel < 0)
                p_listsel = p_listnum - 1;	//末尾へ
        }
        if (input.GamePad.Down(16384) && !menuutil.check_keyinput_loop_stop(16384, p_listsel, +1, 0, p_listnum - 1))
        {
            p_listsel++;
            if (p_listsel >= p_listnum)
                p_listsel = 0;	//先頭へ
        }

        // Clamps the selection into range. With an empty list the selection ends at -1.
        if (p_listsel < 0)
            p_listsel = 0;
        if (p_listnum <= p_listsel)
            p_listsel = p_listnum - 1;

        // Keeps the selection inside a three-line window. For example, if the selection moves to 7
        // while the top line is 4, then 4+3 <= 7, so the top line becomes 5.
        if (p_listsel < p_top_line)
            p_top_line = p_listsel;
        if (p_top_line + 3 <= p_listsel)
            p_top_line = p_listsel - 2;

        if (save != p_listsel)
            return true;
        return false;
    }

    /// <summary>
    /// Grid control where y picks a block of 16 entries and x a slot in it. x%2 is the left or
    /// right column and x/2 the line, so up and down step x by 2, while left or right across the
    /// outer edge moves to another block. Returns true when the selection changed.
    /// </summary>
    public bool ListCtrl2()
    {
        int COL = 16;
        // Index of the last block. For 35 entries this is 34/16 = 2.
        int LINESEL_MAX = (p_listnum - 1) / COL;

        int save = p_listsel;

        int x = p_listsel % COL;
        int y = p_listsel / COL;

        //左右
        if (input.GamePad.Down(32768))
        {
            if (x % 2 == 0)
            {	//偶数番目：左へ
                if (!menuutil.check_keyinput_loop_stop(32768, y, -1, 0, LINESEL_MAX))
                {
                    // With only one block there is nowhere else to go, so left from the left
                    // column goes to the right column.
                    if (LINESEL_MAX == 0)
                    {
                        x += 1;
                    }
                    else
                    {
                        y--;
                        if (y < 0)
                            y = LINESEL_MAX;
                    }
                }
            }
            else	//奇数は単純にデクリメント
                x--;
        }
        if (input.GamePad.Down(8192))
        {
            if (x % 2 == 1)
            {	//奇数番目：右へ
                if (!menuutil.check_keyinput_loop_stop(8192, y, 1, 0, LINESEL_MAX))
                {
                    if (LINESEL_MAX == 0)
                    {
                        x -= 1;
                    }
                    else
                    {
                        y++;
                        if (y > LINESEL_MAX)
                            y = 0;
                    }
                }
            }
            else if (y * COL + x >= p_listnum - 1)
            {	//偶数番目：右へ
                if (!menuutil.check_keyinput_loop_stop(8192, y, 1, 0, LINESEL_MAX))
                {
                    x++;
                    if (x == 1 && x >= p_listnum - y * COL)
                    {
                        x--;
                        y++;
                        if (y > LINESEL_MAX)
                            y = 0;
                    }
                }
            }
            else
            {	//偶数は単純にインクリメント
                x++;
                if (x > COL - 1)
                    x = 0;
            }
        }
        //上下
        if (input.GamePad.Down(4096) && !menuutil.check_keyinput_loop_stop(4096, x, -2, 0, COL - 1))
        {
            x -= 2;
            if (x < 0)
                x += COL;
        }
        // Down is also refused when the check on the flat index y*COL+x fails against the last
        // entry.
        if (input.GamePad.Down(16384) && !menuutil.check_keyinput_loop_stop(16384, x, +2, 0, COL - 1)
        && !menuutil.check_keyinput_loop_stop(16384, y * COL + x, +2, 0, p_listnum - 1))
        {
            x += 2;
            if (x > COL - 1)
                x -= COL;
            // Stepping past the last entry returns to the top line of the same column. For
            // example, 6+2 = 8 becomes 8%2 = 0.
            if (y * COL + x > p_listnum - 1)
                x %= 2;
        }

        // end is the number of entries in block y, capped at 16. The loop moves x back by 2,
        // keeping its column, until it names an existing entry.
        int end = p_listnum - y * COL;
        if (end >= COL)
            end = COL;

        for (; x >= end; x -= 2) { }
        if (x < 0)
        {
            x = 0;
        }

        p_listsel = y * COL + x;

        if (p_listsel < 0)
            p_listsel += p_listnum + COL;
        if (p_listnum <= p_listsel)
            p_listsel = p_listnum - 1;

        if (save != p_listsel)
            return true;
        return false;
    }
}
public static class menu_base
{
    /*定数*/
    public const int MSTS_ERR_NUM = 3;	//	メニューステートエラー数
    /// <summary>
    /// Grouped constants for font, primitive and group attribute bits, shared with the parts
    /// manager below.
    /// </summary>
    public const bool _isdraw_check_flag = false;

    /*パーツリスト*/
    public const int DEF_FONTPRIM_CAP_BIG = (1 << 0);
    public const int DEF_FONTPRIM_CAP_BTL = (1 << 1);
    public const int DEF_FONTPRIM_FONTBIG = (1 << 2);
    public const int DEF_FONTPRIM_DEFCONV = (1 << 3);
    public const int DEF_FONTPRIM_DEFCONVITEM = (1 << 4);
    public const int DEF_FONTPRIM_USEMES = (1 << 8);
    public static float DEF_MPARTSGRP_SDHADOW_OFS_XY = 3.0f;	//	影のパーツの場合の変差分
	public static float DEF_MPARTSGRP_SHADOW_RATE    = 0.6f;	//影のパーツの場合の色の割合

/*	パーツプリミティブ属性*/
public const int PRIMG_ATTR_NONE = 0;
public const int PRIMG_ATTR_VIS =			1;	/*描画しない*/
public const int PRIMG_ATTR_APP =	         2;	/*手動での位置補正*/
public const int PRIMG_ATTR_SUB   =			4;	/*深度を少し下げる*/
public const int PRIMG_ATTR_LINEAR  =		8;	/*リニアフィルタ有効*/
/// <summary>
/// ORed into a primitive's attribute to mark the end of a primitive table.
/// </summary>
public const int PRIMG_ATTR_TERMINATE  =	0x8000;	/*終端 MPARTS_PRIM。 ATTRにOR。*/
public const int PRIMG_ATTR_DATA_DEF =	0;	/*テーブルデータ登録がデフォルト。コードでの登録がありえない場合。*/

	//	座標補正追加方式（座標なし時はADD＝直接挿入。）
public const int	MPARTS_ADD_DIRECT = 0;	//	現在位置を無視する。。
public const int	MPARTS_ADD_SUB    = (-1);	//	現在の座標テーブルから引く。
public const int	MPARTS_ADD_ADD    = 1;	//	現在の座標テーブルに足す
	// 配列座標テーブルの終端をしめすもの。
public const int PARTS_TABLE_TERMINATE = (-9999);

public enum MPARTS_VALUE_ATTR
{
    RLEFT =0,			//	右から左へ0スレット
    RSHIFT = 1,			//  右から左へ1シフト
};
 /*　グループの属性　*/
public const UInt16 MPRTS_GRP_ATTR_VIS = 1;//	MPARTS_G_ATTR.VISについて
public const UInt16 MPRTS_GRP_ATTR_UNDEROFF_VIS = 2;//	MPARTS_G_ATTR.ATTR_UNDEROFF_VIS
public const UInt16 MPRTS_GRP_ATTR_SHADOW = 32;//	MPARTS_G_ATTR.SHADOW
public const UInt16 MPRTS_GRP_ATTR_POS_CENT = 64;//	MPARTS_G_POS_CENT
public const UInt16 MPRTS_GRP_ATTR_INACTIVE = 128;//		非アクティベート 何もしない

public const int MENU_PARTS_GROUP_NUM = 384;
public const int MENU_PARTS_MOVEINFO_NUM = 192;
public const float HEAL_DRAW_PUTW = 42.0f;//HealParts
public const float HEAL_EFF_W = 24.0f;//HealParts
/////////////////////////////////////////////////////////////////////

	static CMenuPartsGroupManager MenuPartsMan  = new CMenuPartsGroupManager();

	public static CMenuPartsGroupManager GetMenuPartsMan()
    {
        return MenuPartsMan;
    }
 

//////////////////////////////////////////　　　LIB　///////////////////////////////////////

	//	static 属性初期化
 public static void MenuDataInit()
 {


 }

/// <summary>
/// Builds a runtime group from a table definition and clears the family links. A definition that
/// names a primitive type without data is downgraded to NONE, so the typed getters return null
/// instead of failing.
/// </summary>
public static void CopyMPartsDefData(MPARTS_PRIM_GROUP_DEF src, MPARTS_PRIM_GROUP dst)
{
	if(src == null || dst == null)
    {
        return;
    }

    dst.name_id = src.name_id;
	dst.parent_name_id     = src.parent_name_id;
	dst.lpParentGroup      = null;
	
    dst.lpBrotherGroup     = null;
	dst.lpChildGroup       = null;
    dst.x                    = src.x;
    dst.y                    = src.y;
	dst.m_g_attr		  = src.m_g_attr;
	dst.m_prim_type       = src.m_prim_type;
	dst.prim_address      = src.prim_address;
    if (src.prim_address == null && src.m_prim_type != eMPRIMTYPE_.NONE)
    {
		dst.m_prim_type = eMPRIMTYPE_.NONE;
    }
	if (dst.m_prim_type == eMPRIMTYPE_.FONT)
	{
	/*フォントテーブルの数調査*/
        MPARTS_FONT_PRIM[] font_prim = (MPARTS_FONT_PRIM[])src.prim_address;
        int n = 0;
		while (true)
		{
                if (font_prim[n] == null)
            {
                break;
            }
                if (font_prim[n].x == PARTS_TABLE_TERMINATE)
			{
				break;
			}
			n++;
		}
    }

    /*動作*/
    dst.m_pMoveInfo = null;

    /*パレット*/
    dst.m_pallet.Init();
	dst.m_pallet.SetAlpha(src.alpha);
	
    // A copied group starts with the VIS bit set, so IsDraw returns false until that bit is
    // cleared.
    dst.m_g_attr |= MPRTS_GRP_ATTR_VIS;

}
}
