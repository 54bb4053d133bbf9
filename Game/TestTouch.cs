/*
 * Each frame copies up to five touches into a buffer, and draws a frame counter, the touch count
 * and all five buffered positions in a text area.
 */
using UnityEngine;

public class TestTouch : MonoBehaviour
{
	private int counter;

	private int touchCountNum;

	private Touch[] touchDim = new Touch[5];

	private void Start()
	{
	}

	private void Update()
	{
		this.counter++;
		this.touchCountNum = Input.touchCount;
		// The check on the buffer length keeps more than five touches from overrunning it.
		for (int i = 0; i < this.touchCountNum && i < this.touchDim.Length; i++)
		{
			this.touchDim[i] = Input.GetTouch(i);
		}
	}

	private void OnGUI()
	{
		string info = string.Empty;
		info += string.Format("TimeCounter={0:D}\n", this.counter);
		info += string.Format("MultiTouch Num={0:D}\n", this.touchCountNum);
		// All five slots are drawn; slots past the current touch count keep positions from earlier
		// frames, or zero if never filled.
		for (int i = 0; i < 5; i++)
		{
			info += this.DrawTouchInfo(i);
		}
		GUI.TextArea(this.AdjustScreen(new Rect(0.05f, 0.05f, 0.9f, 0.33f)), info);
	}

	private Rect AdjustScreen(Rect rect)
	{
		// Every component is multiplied by Screen.width, so 0.33 on a 1000-pixel-wide screen gives
		// a height of 330 pixels.
		float screenWidth = Screen.width;
		rect.x *= screenWidth;
		rect.y *= screenWidth;
		rect.width *= screenWidth;
		rect.height *= screenWidth;
		return rect;
	}

	private string DrawTouchInfo(int n)
	{
		float x = this.touchDim[n].position.x;
		float y = this.touchDim[n].position.y;
		string line = string.Empty;
		line = string.Format("Touch[{0:D}] ({1:F},{2:F})", n, x, y);
		return line + "\n";
	}
}
