/// <summary>
/// Bit masks for pad input, where each direction and each button maps to a single bit. Several
/// names share a bit: L1 equals n (0x0004), L2 equals o, R1 equals l, R2 equals m, start equals h,
/// and select equals k. Those names are therefore aliases, and a test on one also matches the
/// other.
/// </summary>
public static class scelib {
    // 方向キー
    public const int SCE_PADLup = 0x1000;
    public const int SCE_PADLdown = 0x4000;
    public const int SCE_PADLleft = 0x8000;
    public const int SCE_PADLright = 0x2000;

    // ボタン
    public const int SCE_PADRup = 0x0010;
    public const int SCE_PADRdown = 0x0040;
    public const int SCE_PADRleft = 0x0080;
    public const int SCE_PADRright = 0x0020;
    public const int SCE_PADi = 0x0200;
    public const int SCE_PADj = 0x0400;
    public const int SCE_PADk = 0x0100;
    public const int SCE_PADl = 0x0008;
    public const int SCE_PADm = 0x0002;
    public const int SCE_PADn = 0x0004;
    public const int SCE_PADo = 0x0001;
    public const int SCE_PADh = 0x0800;
    public const int SCE_PADL1 = 0x0004;
    public const int SCE_PADL2 = 0x0001;
    public const int SCE_PADR1 = 0x0008;
    public const int SCE_PADR2 = 0x0002;
    public const int SCE_PADstart = 0x0800;
    public const int SCE_PADselect = 0x0100;
}
