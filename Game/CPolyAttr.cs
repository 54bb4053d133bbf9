/// <summary>
/// Subclass of CPolyAttrData whose SetZero and CopyFrom only forward to the base versions.
/// </summary>
public class CPolyAttr : CPolyAttrData
{
    public CPolyAttr() { }

    public new void SetZero()
    {
        base.SetZero();
    }

    public void CopyFrom(CPolyAttr src)
    {
        base.CopyFrom(src);
    }
};
