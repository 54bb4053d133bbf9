/*
 * mgCDrawPrim records draw calls as data rather than drawing: Color, TextureCrd and the Vertex
 * overloads each append one sPrimList to pdata, tagged with an mg_dprim CMD_ code and packed into
 * its uint or float array. Begin stores the primitive type and resets Q, Material and Matrix store
 * their argument and raise a flag, the alpha setters only raise flags, and Init empties pdata and
 * clears every flag. Vertex positions get an offset from getCoordCenterPos chosen by the mode last
 * given to Coord. mg_dprim also converts Unity 0-to-1 coordinates into integers scaled by 4096
 * with y flipped.
 */
using sceVu0IVECTOR = mgVu0UBVECTOR;
using UnityEngine;
using System.Collections.Generic;

// DRAWPRIM description
public static class mg_dprim {
    public struct sPrimList {
         public int cmd;
         public uint[] uidata;
         public float[] fdata;

         public sPrimList(int un, int fn) {
             cmd = 0;
             // A zero count leaves that array null: COLOR entries use both arrays, ITEXCOORD and
             // IVERTEX only uidata, FTEXCOORD and FVERTEX only fdata.
             uidata = un == 0 ? null : new uint[un];
             fdata = fn == 0 ? null : new float[fn];
         }
    }

    public const int CMD_COLOR = 0x01;
    public const int CMD_ITEXCOORD = 0x03;
    public const int CMD_IVERTEX = 0x05;
    public const int CMD_FTEXCOORD = 0x80;
    public const int CMD_FVERTEX = 0x81;

    static mg_dprim() {}

    public static void CoordUnityToPrim(out sceVu0IVECTOR dst, sceVu0FVECTOR src)
    {
        // Example: (0.25, 0.75, 0) gets y 0.25, then becomes (1024, 1024, 0); the int casts
        // truncate toward zero.
        src.y = 1f - src.y; // Flip y
        dst.x = (int)(src.x * 4096);
        dst.y = (int)(src.y * 4096);
        dst.z = (int)(src.z * 4096);
        dst.w = 0;
    }
}

public class mgCDrawPrim {
    // Names CEventSprite2 passes to Coord, Begin and DepthTest (the mg_def numbers; primitives are
    // the GS primitive numbers).
    public static class COORD {
        public const int COORD_SCREEN = mg_def.MG_COORD_SCREEN;
        public const int COORD_PRIM = mg_def.MG_COORD_PRIM;
    }
    public static class DRAW_PRIM {
        public const int PRIM_TRIANGLE_STRIP = 4;
        public const int PRIM_SPRITE = 6;
    }
    public static class ZTEST {
        public const int ZTEST_GREATER = mg_def.MG_ZTEST_ON_G;
    }

    public byte prim_PRIM;
    protected float Q;

    public int draw_coord;

    protected int scr_ofx;
    protected int scr_ofy;
    protected int scr_w;
    protected int scr_h;

    public Material material;
    public Matrix4x4 matrix;

    /// <summary>
    /// Each flag records whether its setter has run since the last Init.
    /// </summary>
    public struct sSetFlg {
        public bool alpha_blend;
        public bool alpha_test;
        public bool begin;
        public bool material;
        public bool matrix;
        public bool d2;
    };

    public sSetFlg setflg;

    public List<mg_dprim.sPrimList> pdata;

    public mgCDrawPrim() {
        pdata = new List<mg_dprim.sPrimList>();
        Init();
    }

    public void Init() {
        pdata.Clear();
        // TrimExcess drops spare capacity, so a reused instance does not keep a large buffer.
        pdata.TrimExcess();
        setflg.alpha_blend = false;
        setflg.alpha_test = false;
        setflg.begin = false;
        setflg.material = false;
        setflg.matrix = false;
        setflg.d2 = false;
    }

    public void AlphaBlendEnable(bool flag = false) {
        setflg.alpha_blend = true;
    }
    public void AlphaBlend(int alpha = mg_def.MG_ALPHA_BLEND) {
        setflg.alpha_blend = true;
    }
    public void AlphaTestEnable(bool flag = true) {
        setflg.alpha_test = true;
    }
    public void AlphaTest(int alpha = mg_def.MG_ALPHA_ONLY, int aref = 0) {
        setflg.alpha_test = true;
    }
    public void Coord(int coord = mg_def.MG_COORD_SCREEN) {
        switch(coord) {
        case mg_def.MG_COORD_SCREEN:
        case mg_def.MG_COORD_PRIM:
        case mg_def.MG_COORD_SCREEN_C:
        case mg_def.MG_COORD_SCREEN_U:
        case mg_def.MG_COORD_SCREEN_GL:
            // A value outside these five still becomes draw_coord but leaves d2 unchanged.
            setflg.d2 = true;
            break;
        }
        draw_coord = coord;
    }
    public void Begin(int prim) {
        Q = 1.0f;
        // Only the low three bits survive: 4 stays 4, 9 becomes 1.
        prim_PRIM = (byte)(prim & 0x7);
        setflg.begin = true;
    }
    public void Texture(mgCTexture tex) {
    }
    public void Material(Material mate) {
        material = mate;
        setflg.material = true;
    }
    public void Picture(mgCPicture pic) {
        Material(pic.m_Material);
    }
    public void Matrix(Matrix4x4 mtx){
        matrix = mtx;
        setflg.matrix = true;
    }
    public void Color(int r, int g, int b, int a = 0x80) {
        // Each channel below is doubled and capped at 255, so 0x80 (128) maps to 255 and 64 maps
        // to 128.
        var p = new mg_dprim.sPrimList(1, 1);
        // Legacy code (PS2 ATOM/PC ATOM)
		r = (r * 2 <= 255) ? r * 2 : 255;
		g = (g * 2 <= 255) ? g * 2 : 255;
		b = (b * 2 <= 255) ? b * 2 : 255;
		a = (a * 2 <= 255) ? a * 2 : 255;
        p.cmd = mg_dprim.CMD_COLOR;
        // Packs r into bits 0-7, g into 8-15, b into 16-23 and a into 24-31; opaque red packs to
        // 0xFF0000FF.
        p.uidata[0] = (uint)(r | (g << 8) | (b << 16) | (a << 24));
        p.fdata[0] = Q;
        pdata.Add(p);
    }
    public void Color(Color col) {
        // Unity's 0-to-1 channels scale to 0-128, so the int overload's doubling restores the full
        // range: 1.0 gives 128, then 255.
        var r = (int)(col.r * 0x80);
        var g = (int)(col.g * 0x80);
        var b = (int)(col.b * 0x80);
        var a = (int)(col.a * 0x80);
        Color(r, g, b, a);
    }
    public void TextureCrd(int u, int v) {
        var p = new mg_dprim.sPrimList(1, 0);
        p.cmd = mg_dprim.CMD_ITEXCOORD;
        // Both coordinates are multiplied by 16; u fills the low 16 bits and v the high 16, so
        // u=2, v=3 packs to 0x00300020, and u must stay below 4096 to stay in its half.
        p.uidata[0] = (uint)((u << 4) | ((v << 4) << 16));
        pdata.Add(p);
    }
    public void TextureCrd(float u, float v, float q) {
        var p = new mg_dprim.sPrimList(0, 3);
        p.cmd = mg_dprim.CMD_FTEXCOORD;
        p.fdata[0] = u;
        p.fdata[1] = v;
        p.fdata[2] = q;
        pdata.Add(p);
    }
    public void TextureCrd(Vector2 uv) {
        TextureCrd(uv.x, uv.y, 1f);
    }
    public void Vertex4(int x, int y, int z = 0) {
        int tx, ty;
        var p = new mg_dprim.sPrimList(2, 0);
        getCoordCenterPos(out tx, out ty);
        // x plus its offset is masked to 16 bits and y plus its offset fills the upper 16; x=10,
        // y=20 with zero offset packs to 0x0014000A.
        p.uidata[0] = (uint)((x + tx) & 0xffff | (y + ty) << 16);
        p.uidata[1] = (uint)z;
        p.cmd = mg_dprim.CMD_IVERTEX;
        pdata.Add(p);
    }
    public void Vertex4(sceVu0IVECTOR iv) {
        Vertex4(iv.x, iv.y, iv.z);
    }
    public void Vertex4(float x, float y, float z) {
        int tx, ty;
        var p = new mg_dprim.sPrimList(0, 3);
        getCoordCenterPos(out tx, out ty);
        // The float path adds the same offset but stores the values unpacked.
        p.fdata[0] = x + tx;
        p.fdata[1] = y + ty;
        p.fdata[2] = z;
        p.cmd = mg_dprim.CMD_FVERTEX;
        pdata.Add(p);
    }
    public void Vertex(float x, float y) {
        Vertex4(x, y, 0f);
    }
    public void Vertex4(Vector3 v) {
        Vertex4(v.x, v.y, v.z);
    }
    public void Vertex4(sceVu0FVECTOR fv) {
        Vertex4(fv.x, fv.y, fv.z);
    }
    public void getCoordCenterPos(out int tx, out int ty) {
        switch(draw_coord) {
        case mg_def.MG_COORD_PRIM:
            tx = ty = 0;
            break;
        case mg_def.MG_COORD_SCREEN_C:
            tx = scr_ofx;
            ty = scr_ofy;
            break;
        case mg_def.MG_COORD_SCREEN:
            // SCREEN subtracts half the screen size from the stored offset: scr_ofx 2048 with
            // scr_w 640 gives 1728.
            tx = ((scr_w < 0) ? (scr_w + 1) / 2 : scr_w / 2);
            tx = scr_ofx - tx;
            ty = ((scr_h < 0) ? (scr_h + 1) / 2 : scr_h / 2);
            ty = scr_ofy - ty;
            break;
        // SCREEN_U, SCREEN_GL and any unknown value get no offset.
        default:
            tx = ty = 0;
            break;
        }
    }
    public void DefaultParam() {
    }
    public void DepthTestEnable(bool flag = true) {
    }
    public void DepthTest(int ztest = mg_def.MG_ZTEST_ON) {
    }
    public void ZMask(int flag = 1) {
    }
    public void TextureMapEnable(bool flag = false) {
    }
    public void Shading(int mode = mg_def.MG_FLAT) {
    }
    public void Bilinear(int mode = mg_def.MG_TEX_LINEAR) {
    }
    public void End() {
    }
}
