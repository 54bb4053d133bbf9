using UnityEngine;

/// <summary>
/// Window holding the field's virtual pad; the pad size is chosen in the settings screen.
/// </summary>
public class VirtualPadWindow : MonoBehaviour
{
	public enum VirtualPadSize
	{
		Large = 0,
		Small,
	}

	public VirtualPadDir8 Pad;

	private VirtualPadSize padSize = VirtualPadSize.Large;

	/// <summary>The size set by FieldGUIManager.SetVirtualPadSize: a small pad is drawn and read at three quarters.</summary>
	public VirtualPadSize PadSize
	{
		get { return padSize; }
		set
		{
			padSize = value;
			float scale = value == VirtualPadSize.Small ? 0.75f : 1f;
			Pad.transform.localScale = new Vector3(scale, scale, 1f);
			Pad.radius = 100f * scale;
		}
	}
}
