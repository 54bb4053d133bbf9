/*
 * Describes one map event: an action, a mark to draw, a matrix, and the parts_id and tr_box_id it
 * refers to. Init resets it, EventEqual compares two events and Copy duplicates one.
 */
using UnityEngine;

public class MapEventInfo	: CppClass
{
	public	int			action;
	public	DRAW_MARK	draw_mark;
	public	Matrix4x4	mat;
	public	int			parts_id;
	public	int			tr_box_id;
	public	float		block_sqr_dist;


	public MapEventInfo()
    {
    }

	public void	Init()
	{
		draw_mark = DRAW_MARK.NONE;
		mg_calc.mgUnitMatrix( out mat );
		// Init leaves action and block_sqr_dist unchanged.
		parts_id = tr_box_id = -1;
	}

    // 比較
    public bool EventEqual( MapEventInfo v )
    {
        // block_sqr_dist is skipped here and in Copy, so events that differ only in it compare
        // equal.
        return  ( action == v.action ) &&
                ( draw_mark == v.draw_mark ) &&
                ( mat == v.mat ) &&
                ( parts_id == v.parts_id ) &&
                ( tr_box_id == v.tr_box_id );
    }

    public void Copy( MapEventInfo v )
    {
        action	= v.action;
        draw_mark = v.draw_mark;
        mat = v.mat;
		parts_id = v.parts_id;
		tr_box_id = v.tr_box_id;
    }
}
