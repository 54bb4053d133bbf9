/*
 * Numeric codes for a model and material format: version numbers, alpha modes, depth and alpha
 * test settings, attribute and object bit flags, material types, primitive types and per-element
 * component counts. Most groups are plain enumerations counting from 0. The depth and alpha-test
 * groups use 255 as their default code, while the alpha modes use -1. The ATTR, OBJ and VISIBLE
 * groups are single-bit flags that combine with OR.
 */
using UnityEngine;

public static class mds2
{
    public const int MDS_VER = 200;
    public const int MDS_OBJHEADER_VER = 0;
    public const int MDS_MATERIAL_VER = 0;
    public const int MDT_VER = 0;
    /// <summary>
    /// Shifting 1 left by 12 gives 0x1000 (4096), a single bit well above the version value 200.
    /// </summary>
    public const int MDS_FOR_PS2 = (1<< 12);

    public const int MDS_FLAT = (0);
    public const int MDS_SMOOTH = (1);
    public const int MDS_ALPHA_DEF = (-1);
    public const int MDS_ALPHA_OFF = (0);
    public const int MDS_ALPHA_BLEND = (1);
    public const int MDS_ALPHA_ADD = (2);
    public const int MDS_ALPHA_SUB = (3);
    public const int MDS_ALPHA_FIX100 = (4);
    public const int MDS_ALPHA_ONLY = (5);
    public const int MDS_ALPHA_CELL_SHADE = (6);
    public const int MDS_ALPHA_SHADOW = (7);
    public const int MDS_ALPHA_MOD = 8;
    public const int MDS_ALPHA_ADD100 = 9;
    public const int MDS_ALPHA_SUB100 = 10;

    public const int MDS_DEFAULT = (255);

    public const int MDS_ZTEST_DEF = 255;
    public const int MDS_ZTEST_OFF = 0;
    public const int MDS_ZTEST_ALWAYS = 1;
    public const int MDS_ZTEST_ON = 2;
    public const int MDS_ZTEST_ON_G = 3;	/* gzbuffer 値で判定*/
    public const int MDS_ZMASK_DEF = 255;
    public const int MDS_ZMASK_OFF = 0;
    public const int MDS_ZMASK_ON = 1;

    public const int MDS_ATEST_DEF = 255;
    public const int MDS_ATEST_NEVER = 0;
    public const int MDS_ATEST_ALWAYS = 1;
    public const int MDS_ATEST_LESS = 2;
    public const int MDS_ATEST_LEQUAL = 3;
    public const int MDS_ATEST_EQUAL = 4;
    public const int MDS_ATEST_GEQUAL = 5;
    public const int MDS_ATEST_GREATER = 6;
    public const int MDS_ATEST_NOTEQUAL = 7;

    public const int MDS_DATEST_DEF = 255;
    public const int MDS_DATEST_OFF = 0;
    public const int MDS_DATEST_0 = 1;
    public const int MDS_DATEST_1 = 2;

    public const int MDS_ATTR_VERTEX_COLOR = 0x0001;
    public const int MDS_ATTR_TEXTURE_MAP = 0x0002;
    public const int MDS_ATTR_LIGHTING = 0x0004;
    public const int MDS_ATTR_FOG = 0x0008;
    public const int MDS_ATTR_BLACK_FOG = 0x0010;
    public const int MDS_ATTR_ALPHA = 0x0020;
    public const int MDS_ATTR_NORMAL_CLIP = 0x0040;
    public const int MDS_ATTR_GLARE = 0x0080;
    public const int MDS_ATTR_ADD_VCOLOR = 0x0100;
    public const int MDS_ATTR_ENV_LIGHT = 0x0200;
    public const int MDS_ATTR_ALPHA_MASK = 0x0400;
    public const int MDS_ATTR_TEXSCROLL = 0x0800;
    /// <summary>
    /// The thirteen attribute flags occupy bits 0 through 12, so this last one equals MDS_FOR_PS2
    /// (0x1000).
    /// </summary>
    public const int MDS_ATTR_NCLIP_CCW = 0x1000;

    public const int MDS_MTYPE_NORMAL = 0x00;
    public const int MDS_MTYPE_OUTLINE = 0x01;
    public const int MDS_MTYPE_REFLEC_MAP = 0x02;
    public const int MDS_MTYPE_CELL_SHADE = 0x03;
    public const int MDS_MTYPE_SHADOW_VOL = 0x04;
    /// <summary>
    /// Typed uint, unlike the other material-type codes, so assigning it to an int variable needs
    /// an explicit cast.
    /// </summary>
    public const uint MDS_MTYPE_3DSPRITE = 0x05;
    public const int MDS_MTYPE_BLUR = 0x06;
    public const int MDS_MTYPE_GRASS = 0x07;
    public const int MDS_MTYPE_WAVE = 0x08;
    public const int MDS_MTYPE_REFLEC_MAP2 = 0x09;
    public const int MDS_MTYPE_SHADOW_MAP = 0x0A;
    public const int MDS_MTYPE_OUTLINE2 = 0x0B;
    /// <summary>
    /// Equals the number of codes from 0x00 to 0x0B, so it can size an array indexed by material
    /// type.
    /// </summary>
    public const int MDS_MTYPE_NUM = 0x0c;

    public const int MDS_POINT = 0;
    public const int MDS_LINE = 1;
    public const int MDS_LINE_STRIP = 2;
    public const int MDS_TRIANGLE = 3;
    public const int MDS_TRIANGLE_STRIP = 4;
    public const int MDS_TRIANGLE_FAN = 5;
    public const int MDS_SPRITE = 6;
    /// <summary>
    /// The low four bits hold the base primitive (0 to 6) and the next four bits hold the
    /// extension: 0x13 masks to 3, a triangle, with extension 0x10, outline.
    /// </summary>
    public const int MDS_PRIM_MASK = 0x000f;
    public const int MDS_PRIM_EX_MASK = 0x00f0;
    public const int MDS_OUTLINE = 0x10;    /* 0,1:face, 2:div, 3:vtx */
    public const int MDS_OUTLINE_LINE = 0x11;
    public const int MDS_OUTLINE_TRI = 0x13;
    public const int MDS_OUTLINE_STR = 0x14;

    public const int MDS_3DSPRITE = 0x20;
    public const int MDS_3DSPRITE_BA = 0x21;
    public const int MDS_3DSPRITE_BY = 0x22;

    public const int MDS_VERTEX_SIZE = 3;
    public const int MDS_NORMAL_SIZE = 3;
    public const int MDS_TEXCRD_SIZE = 2;
    public const int MDS_COLOR_SIZE = 4;
    public const int MDS_3DSP_POSWHR = 6;
    public const int MDS_3DSP_VERT = 6;
    public const int MDS_3DSP_TEXCRD = 4;
    public const int MDS_3DSP_COLOR = 4;

    public const int MDS_VISIBLE_OFF = 0x00;
    public const int MDS_VISIBLE_ON = 0x01;
    public const int MDS_VISIBLE_BRANCH_OFF = 0x02;  //自分と子供を消す
    public const int MDS_VISIBLE_T_BRANCH_OFF = 0x04; //子供を消す

    /// <summary>
    /// These reuse 1 and 2 from the visibility flags above, so a bare value does not show which
    /// group it belongs to.
    /// </summary>
    public const int MDS_VISIBLE_ALL = 0x0001;
    public const int MDS_VISIBLE_OFFALL = 0x0002;

    public const int MDS_OBJ_SCISSOR = (0x0001);
    public const int MDS_OBJ_BBOARD = (0x0002);
    public const int MDS_OBJ_BBOARD_Y = (0x0004);
    public const int MDS_OBJ_SORT = (0x0008);
    public const int MDS_OBJ_HIERARCHICAL_SCALING = (0x0010);

    public const int MDT_TYPE_POLY = 0;
    public const int MDT_TYPE_3DSPRITE = 1;

    public const int MDT_ATTR_RM    = 1;

}
