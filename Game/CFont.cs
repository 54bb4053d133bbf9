/*
 * Holds the drawing state for one piece of text: the string, position, alpha, clearance, font
 * mode, bracket flag and active mode. Setters store values that the matching getters read back.
 * The constructor runs Init to set defaults, and Copy takes another instance's state. SetStr
 * filters text before storing it, and RgbqFromUint unpacks a packed colour into a colour struct.
 */
using UnityEngine;
using System;

public class CFont
{
    /// <summary>
    /// Starts empty after Init and changes only through SetStr or Copy.
    /// </summary>
    private string strdata;
    private byte Alpha;
    private int x, y;
    private int DrawClearanceW, DrawClearanceH;
    private font.FONT_MODE FontMode;
    private byte PropTblMode;

    private byte ScissorFlg;
    private int ScissorL, ScissorR, ScissorT, ScissorB;
    private bool KagikakkoFlg;
    private font.ACTIVE_MODE ActiveMode;

    public CFont() { Init(); }

    protected void DrawFontFuchi(mgCDrawPrim dprim,
        font.RECT put, font.RECT get, RGBAQ_TYPE color, int alpha)
    { }

    public void SetActiveMode(font.ACTIVE_MODE mode)
    { ActiveMode = mode; }
    public font.ACTIVE_MODE GetActiveMode()
    { return ActiveMode; }

    public void SetKagikakkoFlg(bool f)
    { KagikakkoFlg = f; }
    public bool GetKagikakkoFlg()
    { return KagikakkoFlg; }

    public void SetKanjiClearance(int clearance) { }

    public void SetScissorArea(int l, int r, int t, int b) { }

    public void ResetScissorArea() { }

    public void DrawDigit(mgCDrawPrim primp, int n, int px, int py) { }

    public void CalcDrawWH(string strdata, out int w, out int h)
    {
        w = 0;
        h = 0;
    }

    public void SetAlpha(byte alpha)
    {
        Alpha = alpha;
    }

    public byte GetAlpha()
    {
        return Alpha;
    }

    public void SetPos(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public void SetClearance(int w, int h)
    {
        DrawClearanceW = w;
        DrawClearanceH = h;
    }

    public void GetClearance(out int w, out int h)
    {
        w = DrawClearanceW;
        h = DrawClearanceH;
    }

    public void GetDrawSize(out int dw, out int dh)
    {
        dw = 22;
        dh = 26;
    }

    public void SetFontMode(font.FONT_MODE mode)
    { FontMode = mode; }
    public font.FONT_MODE GetFontMode()
    { return FontMode; }
    public void SetPropTblMode(byte mode) { }
    public byte GetPropTblMode()
    { return 0; }
    /// <summary>
    /// The width comes from CalcDrawWH run on the stored text, and the height it also returns is
    /// thrown away.
    /// </summary>
    public Int32 GetWidth()
    {
        int dw, dh;
        CalcDrawWH(strdata, out dw, out dh);
        return dw;
    }
    /// <summary>
    /// Null or empty input returns early and keeps the earlier text. So does text of 128 or more
    /// characters, which also logs an error: 127 characters are stored, 128 are not.
    /// </summary>
    public void SetStr(string in_str)
    {
        if (string.IsNullOrEmpty(in_str))
        {
            return;
        }

        if (128 <= in_str.Length)
        {
            font.myprintf("ERR:文字数が多すぎます。\n");
            return;
        }
        strdata = string.Copy(in_str);
    }
    public void Draw() { }
    /// <summary>
    /// SetStr can reject the text, so Draw may use the earlier string at the new position.
    /// </summary>
    public void Draw(string in_str, int in_x, int in_y)
    { SetStr(in_str); SetPos(in_x, in_y); Draw(); }
    public void Init()
    {
        strdata = string.Empty;
        // Alpha starts at 128, and clearance is then set to 17 by 26.
        SetAlpha(128);
        x = y = 0;
        SetClearance(17, 26);
        SetFontMode(font.FONT_MODE.LARGE);
        SetPropTblMode(0);
        ResetScissorArea();
        SetKagikakkoFlg(false);
        SetActiveMode(font.ACTIVE_MODE.NORMAL);
    }
    /// <summary>
    /// src must not be null. The scissor area is reset here, not taken from src.
    /// </summary>
    public void Copy(CFont src)
    {
        strdata = string.Copy(src.strdata);
        SetAlpha(src.GetAlpha());
        x = src.x; y = src.y;
        int _w, _h;
        src.GetClearance(out _w, out _h);
        SetClearance(_w, _h);
        SetFontMode(src.GetFontMode());
        SetPropTblMode(src.GetPropTblMode());
        ResetScissorArea();
        SetKagikakkoFlg(src.GetKagikakkoFlg());
        SetActiveMode(src.GetActiveMode());
    }
    public void SetKagikakkoGaijiDrawFlg(int i) { }

    /// <summary>
    /// The lowest byte becomes red. For example, 0x80FF0000 gives r=0, g=0, b=255 and a=128.
    /// </summary>
    public RGBAQ_TYPE RgbqFromUint(uint color)
    {
        return new RGBAQ_TYPE
        {
            r = (byte)(color & 0xff),
            g = (byte)((color & 0xff00) >> 8),
            b = (byte)((color & 0xff0000) >> 16),
            a = (byte)((color & 0xff000000) >> 24)
        };
    }
}
