/*
 * Describes menu parts as a tree of groups. Each MPARTS_PRIM_GROUP_DEF names itself and its parent
 * by eMPTS_UNIQUE_ID and carries an alpha, an x/y position and attribute bits. It also holds one
 * primitive object in prim_address, and m_prim_type gives that object's kind. The primitive
 * classes that follow take the full drawing arguments of their kind but store only the x/y
 * position. The two message kinds also store their CDQMes.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

//グループ構造体
public class MPARTS_PRIM_GROUP_DEF
{

    public eMPTS_UNIQUE_ID name_id;  //自分のID
    public eMPTS_UNIQUE_ID parent_name_id;  //自分の親ID
    public float alpha;                      //親の透明度
    public short x;                          //親のx座標
    public short y;                          //親のy座標
    public eMPRIMTYPE_ m_prim_type;   //プリミティブ種類
    /// <summary>
    /// Declared as object so one field can hold any of the primitive classes below, or null for an
    /// empty definition; m_prim_type is what records which one it is.
    /// </summary>
    public System.Object prim_address;       //
    /// <summary>
    /// Bit set of group attributes such as MPartsDef.MPARTS_GATTR_TRANSLUCENT and
    /// MPARTS_GATTR_DARK; it stays 0 unless g_attr is passed.
    /// </summary>
    public short m_g_attr;                   //属性
    /// <summary>
    /// tex_name is accepted but not stored.
    /// </summary>
    public MPARTS_PRIM_GROUP_DEF(eMPTS_UNIQUE_ID name_id, eMPTS_UNIQUE_ID parent_name_id, string tex_name, float alpha, short x, short y, eMPRIMTYPE_ prim_type, System.Object prim_address, short g_attr = 0)
	{
        this.name_id = name_id;
        this.parent_name_id = parent_name_id;
        this.alpha = alpha;
        this.x = x;
        this.y = y;
		this.m_prim_type = prim_type;
        this.prim_address = prim_address;
		this.m_g_attr = g_attr;
	}

	/// <summary>
	/// Empty definition for placeholders and table terminators; the dummy argument only picks this
	/// overload.
	/// </summary>
	public MPARTS_PRIM_GROUP_DEF(int dummy) :
		this(eMPTS_UNIQUE_ID.MUID_NONE, eMPTS_UNIQUE_ID.MUID_NONE, null, 0f, 0, 0, eMPRIMTYPE_.NONE, null, 0)
	{
	}

};

//表示物データ
//各プリミティブの様式
public struct MPARTS_PRIM
{
    /// <summary>
    /// Positions are shorts, so each coordinate lies in -32768..32767.
    /// </summary>
    public short x;
    public short y;
    /// <summary>
    /// Only x and y are kept; the other arguments are ignored by these primitive constructors.
    /// </summary>
    public MPARTS_PRIM(short x, short y, short w, short h, short u, short v, short tw, short th, float repx, float repy, short repw, short reph, UInt16 attr)
    {
        this.x = x;
        this.y = y;
        
    }
}
/// <summary>
/// Same shape as MPARTS_PRIM with a base_col byte array among its arguments, but declared as a
/// class rather than a struct, so instances are shared by reference instead of copied.
/// </summary>
public class MPARTS_PRIM_COL
{
    public short x;
    public short y;
    public MPARTS_PRIM_COL(short x, short y, short w, short h, short u, short v, short tw, short th, float repx, float repy, short repw, short reph,byte[] base_col, UInt16 attr)
    {
        this.x = x;
        this.y = y;
        
    }
}
public class MPARTS_FONT_PRIM
{
    public short x;
    public short y;
    
    public MPARTS_FONT_PRIM(short x,short y)
    {
       this.x = x;
       this.y = y;
    }
}
//メッセージ
public class MPARTS_MESS_PRIM
{
    public short x;
    public short y;
    public CDQMes m_mes;
    public MPARTS_MESS_PRIM(short x,short y,CDQMes mes,UInt16 mes_attr,UInt16 attr)
    {
        this.x = x;
        this.y = y;
        m_mes = mes;
     }
  
}
public class MPARTS_MESS2_PRIM
{
    public short x;
    public short y;
    public CDQMes m_mes;
    public MPARTS_MESS2_PRIM(short x, short y, CDQMes mes, UInt16 mes_attr, UInt16 attr,
        short scissor_l,
        short scissor_t,
        short scissor_r,
        short scissor_b)
    {
        this.x = x;
        this.y = y;
        m_mes = mes; 
    }
  
}
//アイテム
public class MPARTS_ITEM_PRIM
{
    public short x;
    public short y;
    public MPARTS_ITEM_PRIM(short x,short y,short w,short h,short gx,short gy,mgCTexture tex,short item_no,short equip,short num,UInt16 attr)
    {
        this.x = x;
        this.y = y;
    }
}
//カーソル
public class MPARTS_CURSOR_PRIM
{
    public short x;
    public short y;
    public MPARTS_CURSOR_PRIM(short x,short y,short w,short h,short type,UInt16 attr)
    {
        this.x = x;
        this.y = y;
    }
}
