/// <summary>
/// A colour as four bytes (CFont.RgbqFromUint unpacks a packed font colour into it).
/// </summary>
public struct RGBAQ_TYPE
{
	public byte r;
	public byte g;
	public byte b;
	public byte a;
}
