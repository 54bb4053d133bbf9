/*
 * Holds the collision attributes of a surface. They are filled from a Unity RaycastHit through
 * CollisionAttr.FindData, copied from another instance, or copied from a CollisionAttrData, whose
 * btlmap, encountNo and envSound are narrowed to short. SetZero resets all fields.
 */
using UnityEngine;

public class CPolyAttrData : CppClass
{
    public short btlmap;
    public COLATR_CHARA_FOOT foot;
    public COLATR_CHARA_ATARI atari;
    public COLATR_CHARA_PASS pass;
    public short encountNo;
    public short envSound;
    public COLATR_CHARA_TOUCH_ATTR touch_attr;
    public COL_SELECT mask;

    /// <summary>
    /// Views the same atari value as the camera attribute type through a cast.
    /// </summary>
    public COLATR_CAMERA_ATARI camAtari { get { return (COLATR_CAMERA_ATARI)atari; } }
    public CPolyAttrData() { }
    public CPolyAttrData(RaycastHit hit)
    {
	    Convert( hit );
	}

    public void SetZero()
    {
        btlmap = 0;
        foot = COLATR_CHARA_FOOT.Default;
        atari = COLATR_CHARA_ATARI.NONE;
        pass = COLATR_CHARA_PASS.NONE;
        mask = COL_SELECT.NONE;
        encountNo = 0;
        envSound = 0;
        touch_attr = COLATR_CHARA_TOUCH_ATTR.NONE;
    }

    //
    // Set family
    //
    public void Set(CPolyAttrData a) {
	    btlmap       = a.btlmap;
		foot         = a.foot;
		atari        = a.atari;
		pass         = a.pass;
		mask    = a.mask;
        encountNo    = a.encountNo;
        envSound     = a.envSound;
        touch_attr   = a.touch_attr;
    }

    public void Set(CollisionAttrData a)
    {
        btlmap = (short)a.btlmap;
        foot = a.foot;
        atari = a.atari;
        pass = a.pass;
        mask = a.mask;
        // Explicit casts to short keep only the low 16 bits in unchecked code, so larger values
        // wrap.
        encountNo = (short)a.encountNo;
        envSound = (short)a.envSound;
        touch_attr = a.touch_attr;
    }
	
    public void CopyFrom(CPolyAttrData src)
    {
        Set(src);
    }

    public void Convert(RaycastHit hit) {
        CollisionAttrData polyAttrData = CollisionAttr.FindData(hit);
        // With no data for the hit every field is zeroed, so no value from an earlier hit remains.
        if(polyAttrData != null)Set(polyAttrData);
        else SetZero();
    }
}
