/*
 * Each GUI pass draws an on-screen box showing a frame counter followed by a shared static log
 * string that other code can append to.
 */
using UnityEngine;

public class DrawTouchInput : MonoBehaviour
{
	public static int MaxPressNum = 6;

	private int counter;

	public static string drawLog;

	private void Awake()
	{
		// Resetting the static log here clears text left over from an earlier instance or scene.
		DrawTouchInput.drawLog = string.Empty;
	}

	private void Start()
	{
	}

	private void Update()
	{
		this.counter++;
	}

	private void OnGUI()
	{
		string text = string.Empty;
		text += string.Format("TimeCounter={0:D}\n", this.counter);
		text += DrawTouchInput.drawLog;
		GUI.Box(this.AdjustScreen(new Rect(0.05f, 0.05f, 0.9f, 0.6f)), text);
	}

	/// <summary>
	/// Scales all four fractions by Screen.width, so on an 800-pixel-wide screen 0.05 becomes 40
	/// pixels for x and y alike.
	/// </summary>
	private Rect AdjustScreen(Rect rect)
	{
		float screenWidth = Screen.width;
		rect.x *= screenWidth;
		rect.y *= screenWidth;
		rect.width *= screenWidth;
		rect.height *= screenWidth;
		return rect;
	}
}
