using UnityEngine;

public class TestTouch : MonoBehaviour
{
	private int counter;

	private int touchCountNum;

	/// <summary>
	/// Holds up to 5 touches; touches beyond that are counted but not stored.
	/// </summary>
	private Touch[] touchDim = new Touch[5];

	private void Start()
	{
	}

	private void Update()
	{
		this.counter++;
		this.touchCountNum = Input.touchCount;
		for (int i = 0; i < this.touchCountNum && i < this.touchDim.Length; i++)
		{
			this.touchDim[i] = Input.GetTouch(i);
		}
	}

	private void OnGUI()
	{
		string text = string.Empty;
		text += string.Format("TimeCounter={0:D}\n", this.counter);
		text += string.Format("MultiTouch Num={0:D}\n", this.touchCountNum);
		// Always lists 5 slots; slots with no current touch show an old or default position.
		for (int i = 0; i < 5; i++)
		{
			text += this.DrawTouchInfo(i);
		}
		// The rect is given as a fraction of the screen and converted to pixels.
		GUI.TextArea(this.AdjustScreen(new Rect(0.05f, 0.05f, 0.9f, 0.33f)), text);
	}

	private Rect AdjustScreen(Rect rect)
	{
		float num = Screen.width;
		rect.x *= num;
		rect.y *= num;
		rect.width *= num;
		rect.height *= num;
		return rect;
	}

	private string DrawTouchInfo(int n)
	{
		float x = this.touchDim[n].position.x;
		float y = this.touchDim[n].position.y;
		string text = string.Empty;
		text = string.Format("Touch[{0:D}] ({1:F},{2:F})", n, x, y);
		return text + "\n";
	}
}
