/*
 * Adds or removes prefab copies while on-screen plus or minus buttons are held. OnGUI records the
 * held button each frame; Update acts once at press start, then repeats on a timer, and clears the
 * record.
 */
using UnityEngine;

/// <summary>
/// DrawCallテスト
/// </summary>
public	class	DrawCall : MonoBehaviour
{
	/// <summary>
	/// 40 frames at 60 fps, about 0.67 seconds, pass before repeating starts; after that there is
	/// one step every 3 frames.
	/// </summary>
	private readonly	float	FIRST_TIME		= (40 * 1.0f / 60.0f);
	private readonly	float	INTERVAL_TIME	= (3 * 1.0f / 60.0f);
	public GameObject drawobj = null;
	public Vector3 startPos = Vector3.zero;
	public Vector2 addSpace = Vector2.zero;

	GameObject[] objects = null;
	int count = 0;
	char now = '\0';
	float timer = 0;
	char press = '\0';
	float width = 0;

	void Start()
	{
		objects = new GameObject[1000];
		count = 0;
		// Row width mirrors the start x across zero: a start x of -5 gives a width of 10.
		width = startPos.x * -2;
	}

	void Update()
	{
		switch (press) {
		case '-':
			if (now != '-') {
				// 押しはじめた
				now = '-';
				timer = FIRST_TIME;
				PressLeft();
			} else {
				// 押し続けている
				timer -= Time.deltaTime;
				if (timer <= 0.0f) {
					timer = INTERVAL_TIME;
					PressLeft();
				}
			}
			break;
		case '+':
			if (now != '+') {
				// 押しはじめた
				now = '+';
				timer = FIRST_TIME;
				PressRight();
			} else {
				// 押し続けている
				timer -= Time.deltaTime;
				if (timer <= 0.0f) {
					timer = INTERVAL_TIME;
					PressRight();
				}
			}
			break;
		default:
			now = ' ';
			timer = 0;
			break;
		}
		press = '\0';
	}

	void PressLeft()
	{
		if (count > 0) {
			GameObject obj = objects[--count];
			GameObject.Destroy(obj);
		}
	}
	
	void PressRight()
	{
		if (count < objects.Length) {
			GameObject obj = Instantiate( drawobj ) as GameObject;
			Vector3 trns = startPos;
			float as_x = addSpace.x * count;
			// Example: x spacing 2, width 10 and count 7 give 14, so x shifts by 4 and y drops by
			// 1.4 times the y spacing, since the division is not whole.
			trns.x += (as_x % width);
			trns.y -= addSpace.y * (as_x / width);
			obj.transform.localPosition = trns;
			objects[count++] = obj;
		}
	}

	void OnGUI()
	{
		GUI.backgroundColor = new Color( 0.0f, 0.0f, 0.0f, 1.0f );
		float	scrH	= (float)Screen.height - 100;
		GUI.Box(new Rect(120,scrH,200,20),"cube " + (count + 1));
		GUI.Box(new Rect(320,scrH,200,20),"drawcall " + (11 + count));
		scrH += 30;
		if ( GUI.RepeatButton(new Rect(120, scrH, 200, 64 ), "－" ) )
		{
			press = '-';
		}
		if ( GUI.RepeatButton(new Rect(320, scrH, 200, 64 ), "＋" ) )
		{
			press = '+';
		}
	}
}
