/*
 *	mds2.h
 *
 *	PlayStation2 ３Ｄデータ２フォーマット
 */

public static class mds_header
{
    /// <summary>
    /// The mask keeps the low three bits, so 0x0004 combined with PRIM_FLAT (0x0008) masks back to
    /// 4, the strip type.
    /// </summary>
    public const int PRIM_MASK					= (0x0007);
    public const int PRIM_TRIANGLE				= (0x0003);
    public const int PRIM_TRIANGLE_STRIP		= (0x0004);

    public const int PRIM_FLAT					= (0x0008);
    public const int PRIM_TEXTURE_OFF			= (0x0010);
    public const int PRIM_VERTEX_COLOR			= (0x0100);
    public const int PRIM_LIGHTING_OFF			= (0x0200);
}
