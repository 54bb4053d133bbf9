/*
 * Gives collision objects a base class with optional bounding-box state, a type ID through Iam and
 * Interface, and base query methods that report nothing found (0). CColFrame is an mgCFrame with
 * its own class ID and a col_flag set during frame initialization.
 */
using UnityEngine;
using System;

public class CCollision : CppClass {
	/* == 変数================================================================================ */
	protected bool               bbox_flag;
	/// <summary>
	/// Holds meaningful data only after SetBBox has set bbox_flag.
	/// </summary>
	protected mgVu0FBOX          bbox;

	/* == 公開メソッド ====================================================================== */
	public CCollision()
	{
		Initialize();
	}
	public virtual MG_CLASS_ID Iam()
	{
		return MG_CLASS_ID.MD_CHR_CCOL;
	}
	public virtual int Interface( MG_CLASS_ID id )
	{
		if ( id == MG_CLASS_ID.MD_CHR_CCOL ) {
			return 1;
		}
		return 0;
	}
	public virtual int GetBBox(out mgVu0FBOX box)
	{
		// The out box is assigned first, so callers get a default box when 0 is returned.
		box = new mgVu0FBOX();
		if ( bbox_flag == false ) return 0;
		box = bbox;
		return 1;
	}
	public virtual void SetBBox( mgVu0FBOX box )
	{
		bbox = box;
		bbox_flag = true;
	}
    public virtual void CreateBBox()
    {
    }
	public virtual bool InsidePoint(sceVu0FVECTOR p) {
		// Ignores bbox_flag, so before SetBBox it tests against the box created by Initialize.
		if( mg_calc.mgClipBoxVertex( p, bbox.max, bbox.min ) ) {
			return true;
		}
		return false;
	}
	public virtual Int32 GetMaxY( sceVu0FVECTOR v ) {
		return 0;
	}
	public virtual Int32 Intersection( sceVu0FVECTOR v1, sceVu0FVECTOR v2, out sceVu0FVECTOR _is )
	{
		// Base version reports no intersection and a zero point.
		_is = Vector3.zero;
		return 0;
	}
	public virtual Int32 PickUpNearPoly( CCPoly[] poly, sceVu0FVECTOR p, float r, int max_num = -1) {
		// Base poly queries report 0 polys and leave the array unchanged.
		return 0;
	}
	public virtual Int32 PickUpNearPoly( CCPoly[] poly, mgVu0FBOX box, int max_num = -1) {
		return 0;
	}
	public virtual Int32 PickUpNearPolySel( COL_SELECT _select, CCPoly[] poly, mgVu0FBOX box, int max_num = -1, int startIndex = 0) {
		return 0;
	}
	public virtual Int32 PickUpNearPoly( CCPoly poly, int max_num = -1) {
		return 0;
	}
	public virtual int GetPolyNum() {
		return 0;
	}
	/// <summary>
	/// Called from the base constructor, so a subclass override runs before the subclass
	/// constructor body.
	/// </summary>
	public virtual void Initialize()
	{
		bbox_flag   = false;
		bbox		= new mgVu0FBOX();
	}
}
/****************************************************************************s
 * Collision Class Frame Class
 ************************************************************************e*/
public class CColFrame : mgCFrame {
	public int col_flag;

    public CColFrame()
	{
		InitFrame();
    }

	public override MG_CLASS_ID Iam() {
		return MG_CLASS_ID.MD_CHR_CFRAME_COL;
	}
	public override bool Interface(MG_CLASS_ID id)
	{
        if (id == MG_CLASS_ID.MD_CHR_CFRAME_COL) return true;
        // Other IDs are answered by the mgCFrame check.
        return base.Interface(id);
    }
	public Boolean GetMaxY(sceVu0FVECTOR v) {
		return false;
	}
	public override void InitFrame() {		
		// The constructor calls this, so col_flag starts at 1 before the base frame setup runs.
		col_flag = 1;
		base.InitFrame();
	}
}
