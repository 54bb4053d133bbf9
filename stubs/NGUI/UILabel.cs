// Small working replacement for the NGUI library: UILabel, a widget that prints a text with a font; messageId is the game's message number for the text (-1 for none).
using UnityEngine;

public class UILabel : UIWidget
{
	public UIFont font;
	public string text = string.Empty;
	/// <summary>Width in pixels at which lines wrap (0: no wrapping).</summary>
	public int lineWidth = 0;
	public bool supportEncoding = true;
	public UIFont.SymbolStyle symbolStyle = UIFont.SymbolStyle.None;
	public int messageId = -1;

	/// <summary>Scales the object to the font size in pixels (the font's replacement, when it has one).</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UIFont f = font;
		for (int i = 0; i < 8 && f != null && f.replacement != null; i++) f = f.replacement;
		if (f == null) return;
		transform.localScale = new Vector3(f.size, f.size, 1f);
	}
}
