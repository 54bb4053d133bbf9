/// <summary>
/// Rectangle of four edge values; constructors and Set take left, top, right, bottom in that order,
/// and mgIRECT derives width and height by subtraction.
/// </summary>
public class mgRect<T> : CppClass where T : struct
{
    public T    top;
    public T    left;
    public T    bottom;
    public T    right;

    public mgRect() {}
    public mgRect(T l, T t, T r, T b){
        top = t;
        left = l;
        bottom = b;
        right = r;
    }

    public void Set(T l, T t, T r, T b)
    {
        left = l;
        top = t;
        bottom = b;
        right = r;
    }
}

public class mgIRECT : mgRect<int>
{
    public mgIRECT(int l, int t, int r, int b) : base(l, t, r, b){}
    public mgIRECT() {}

    public int GetWidth()
    {
        // Example: left 10 and right 50 give 40; right below left gives a negative width.
        return right - left;
    }

    public int GetHeight()
    {
        return bottom - top;
    }

    public int W() { return GetWidth(); }
    public int H() { return GetHeight(); }
}
