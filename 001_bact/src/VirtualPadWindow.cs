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

	public VirtualPadSize PadSize = VirtualPadSize.Large;
}
