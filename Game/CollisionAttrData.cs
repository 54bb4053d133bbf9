/*
 * Serializable set of collision attribute values for one run of polygons. maxPolyIndex is the
 * exclusive upper index that CollisionAttr.FindData compares against. SetZero resets every field
 * and CopyFrom copies every field.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CollisionAttrData {
  public string               name;
  public int                  btlmap;
  public COLATR_CHARA_FOOT    foot;
  public COLATR_CHARA_ATARI   atari;

  /// <summary>
  /// Casts the stored atari value to the camera enum through its underlying value, so no separate
  /// camera field is serialized.
  /// </summary>
  public COLATR_CAMERA_ATARI camAtari {
    get { return (COLATR_CAMERA_ATARI)atari;}
  }
  public COLATR_CHARA_PASS    pass;
  public int                  encountNo;
  public int                  envSound;
  public COL_SELECT           mask;
  public COLATR_CHARA_TOUCH_ATTR    touch_attr;
  public int                  maxPolyIndex;
  public void SetZero() {
    name        = string.Empty;
    btlmap      = 0;
    foot        = COLATR_CHARA_FOOT.Default;
    atari       = COLATR_CHARA_ATARI.NONE;
    pass        = COLATR_CHARA_PASS.NONE;
    encountNo   = 0;
    envSound    = 0;
    mask        = COL_SELECT.NONE;
    maxPolyIndex= 0;
    touch_attr  = COLATR_CHARA_TOUCH_ATTR.NONE;
  }

  /// <summary>
  /// A null src throws on its first read, before any field has been changed.
  /// </summary>
  public void CopyFrom ( CollisionAttrData src ) {
    name                = src.name;
    btlmap              = src.btlmap;
    foot                = src.foot;
    atari               = src.atari;
    pass                = src.pass;
    encountNo           = src.encountNo;
    envSound            = src.envSound;
    mask                = src.mask;
    maxPolyIndex        = src.maxPolyIndex;
    touch_attr          = src.touch_attr;
  }
}
