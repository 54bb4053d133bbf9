/*
 * Holds one window rectangle behind per-field setters and getters, where -1 in every field marks
 * the rectangle as unset until a setter fills it.
 */
using UnityEngine;

public class CWindow
{
    private font.RECT AbsRect;
    public CWindow()
    {
        this.Init();
    }
    public void SetAbsRectX(int x)
    {
        this.AbsRect.x = x;
    }
    public void SetAbsRectY(int y)
    {
        this.AbsRect.y = y;
    }
    public void SetAbsRectW(int w)
    {
        this.AbsRect.w = w;
    }
    public int GetAbsRectX()
    {
        return this.AbsRect.x;
    }
    public int GetAbsRectY()
    {
        return this.AbsRect.y;
    }
    public int GetAbsRectW()
    {
        return this.AbsRect.w;
    }
    public int GetAbsRectH()
    {
        return this.AbsRect.h;
    }
    /// <summary>
    /// Copies all four fields from src in one struct assignment.
    /// </summary>
    public void Copy(CWindow src)
    {
        this.AbsRect = src.AbsRect;
    }
    public void SetAbsRect(int x, int y, int w, int h)
    {
        this.AbsRect.x = x;
        this.AbsRect.y = y;
        this.AbsRect.w = w;
        this.AbsRect.h = h;
    }
    /// <summary>
    /// Resets every field to -1, the unset marker also used by the constructor.
    /// </summary>
    public void Init()
    {
        this.AbsRect.x = -1;
        this.AbsRect.y = -1;
        this.AbsRect.w = -1;
        this.AbsRect.h = -1;
    }
}
