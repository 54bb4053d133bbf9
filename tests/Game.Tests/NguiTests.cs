/*
 * Each test builds a small scene by hand, feeds presses and releases through Input.FeedMouse, and
 * advances EngineLoop in fixed steps of Frame so that tweens, delays and NGUI's press, release and
 * click messages run in order. The constructor clears UICamera's static state before each test
 * because those statics outlive a test instance. With the camera's one-pixel-per-unit mapping,
 * every 100 by 100 collider at the world origin sits under screen (480, 320). The asserts read
 * labels, tweens and static flags after a known number of frames.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The NGUI replacement driven through the game's own scripts on the engine stand-in's frame loop:
// a UI camera turns fed mouse input into NGUI messages for the colliders under it.
public class NguiTests
{
	/// <summary>
	/// One frame is 1/30 s, so waits are whole frames, and Run may go up to one frame past the time
	/// it is given.
	/// </summary>
	private const float Frame = 1f / 30f;

	/// <summary>
	/// xUnit makes a new instance for each test, so this runs before every test.
	/// </summary>
	public NguiTests()
	{
		EngineLoop.Reset();
		UICamera.fallThrough = null;
		UICamera.genericEventHandler = null;
		// Calling SetSafeUnlockMode with true and then false leaves the mode off, whatever an
		// earlier test left behind.
		UICamera.SetSafeUnlockMode(true);
		UICamera.SetSafeUnlockMode(false);
		// An orthographic camera with one world unit per pixel: the screen centre (480, 320) is the world origin.
		GameObject cam = new GameObject("UICam");
		Camera c = cam.AddComponent<Camera>();
		c.orthographic = true;
		c.orthographicSize = Screen.height / 2f;
		// The camera is pulled back along -z so that objects at z 0 lie in front of it.
		cam.transform.position = new Vector3(0f, 0f, -10f);
		cam.AddComponent<UICamera>();
	}

	/// <summary>
	/// The press and the release are fed on separate frames so UICamera sees a down and then an up
	/// on the same collider.
	/// </summary>
	private static void Click(Vector2 screen)
	{
		Input.FeedMouse(screen, 0, true);
		EngineLoop.Step(Frame);
		Input.FeedMouse(screen, 0, false);
		EngineLoop.Step(Frame);
	}

	/// <summary>
	/// The loop steps while t is below seconds, so Run(0.25f) takes 8 frames (0.267 s) and
	/// Run(0.35f) takes 11.
	/// </summary>
	private static void Run(float seconds)
	{
		for (float t = 0f; t < seconds; t += Frame) EngineLoop.Step(Frame);
	}

	private static GameObject Button(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);
		return go;
	}

	/// <summary>
	/// The label's two tweens start disabled until the controller runs them, and move names
	/// WhenFinishedMoveLabel as the callback it sends to the button when it ends.
	/// </summary>
	private static ButtonController LabelButton(out UILabel label, out TweenPosition move, out TweenColor flash)
	{
		GameObject button = Button("Button", null);
		GameObject labelObj = new GameObject("Label");
		labelObj.transform.parent = button.transform;
		label = labelObj.AddComponent<UILabel>();
		move = labelObj.AddComponent<TweenPosition>();
		move.to = new Vector3(0f, 50f, 0f);
		move.duration = 0.5f;
		move.enabled = false;
		move.eventReceiver = button;
		move.callWhenFinished = "WhenFinishedMoveLabel";
		flash = labelObj.AddComponent<TweenColor>();
		flash.to = Color.red;
		flash.duration = 2f;
		flash.enabled = false;
		ButtonController controller = button.AddComponent<ButtonController>();
		controller.m_label = label;
		return controller;
	}

	[Fact]
	public void ReleasedButtonTweensLabelToItsEndAndCallsBack()
	{
		LabelButton(out UILabel label, out TweenPosition move, out TweenColor flash);

		Input.FeedMouse(new Vector2(480f, 320f), 0, true);
		EngineLoop.Step(Frame);
		Assert.Equal("ボタンが押されました", label.text);
		Input.FeedMouse(new Vector2(480f, 320f), 0, false);
		EngineLoop.Step(Frame);
		Assert.Equal("ON", label.text);
		Assert.True(flash.enabled);

		// 8 frames are 0.267 s of the 0.5 s move to y 50, so the label's y falls inside 10 to 40.
		Run(0.25f);
		Assert.InRange(label.transform.localPosition.y, 10f, 40f);
		// 11 more frames bring the total to 0.633 s, which is past the move's end.
		Run(0.35f);
		Assert.Equal(new Vector3(0f, 50f, 0f), label.transform.localPosition);
		Assert.False(move.enabled);
		// WhenFinishedMoveLabel: the colour tween rewound to white and stopped halfway.
		Assert.False(flash.enabled);
		Assert.Equal(Color.white, label.color);
	}

	[Fact]
	public void WindowOpenTweensToItsEndAndCallsBack()
	{
		ShopDelayWindow window = new GameObject("Window").AddComponent<ShopDelayWindow>();
		window.CreateStart();
		TweenPosition slide = window.windowInstance.AddComponent<TweenPosition>();
		slide.from = new Vector3(0f, -300f, 0f);
		slide.duration = 0.3f;
		slide.enabled = false;
		window.windowPrefabTag.tweenList = new UITweener[] { slide };

		// A second Open while the first is still running returns false.
		Assert.True(window.Open());
		Assert.False(window.Open());
		// Five frames (0.167 s) into the 0.3 s slide, the window is still moving.
		Run(0.15f);
		Assert.True(window.IsMove);
		Run(0.25f);
		Assert.Equal(Vector3.zero, window.windowInstance.transform.localPosition);
		Assert.False(window.IsMove);
		// Close plays the slide back to its from position.
		Assert.True(window.Close());
		Run(0.4f);
		Assert.Equal(new Vector3(0f, -300f, 0f), window.windowInstance.transform.localPosition);
		Assert.False(window.IsMove);
	}

	[Fact]
	public void InputLockKeepsPressesFromTheButton()
	{
		LabelButton(out UILabel label, out _, out _);
		// The lock counts by name, so two locks need two unlocks, and UnlockInput returns the
		// count that is left.
		UICamera.LockInput("Window");
		UICamera.LockInput("Window");

		Click(new Vector2(480f, 320f));
		Assert.Equal(string.Empty, label.text);
		Assert.Equal(1, UICamera.UnlockInput("Window"));
		Assert.True(UICamera.IsBlockInput());
		Assert.Equal(0, UICamera.UnlockInput("Window"));

		Click(new Vector2(480f, 320f));
		Assert.Equal("ON", label.text);
	}

	[Fact]
	public void PressOutsideEveryColliderFallsThroughToBackEnd()
	{
		LabelButton(out UILabel label, out _, out _);
		BackEndCollider backEnd = new GameObject("BackEnd").AddComponent<BackEndCollider>();
		// This single step lets the newly added components start before the click.
		EngineLoop.Step(Frame);

		// Screen (10, 10) maps to world (-470, -310), which is outside the button's collider.
		Click(new Vector2(10f, 10f));
		Assert.True(backEnd.IsClick());
		Assert.Equal(string.Empty, label.text);
		// The back end's click holds for that frame only and is clear on the next one.
		EngineLoop.Step(Frame);
		Assert.False(backEnd.IsClick());
	}

	[Fact]
	public void ButtonInvokeCallsTheNamedMethodAndSwitchesLanguage()
	{
		string dir = Path.Combine(Resources.folder, "NguiTests");
		Directory.CreateDirectory(dir);
		// The files are written under Resources.folder so that Resources.Load finds them by
		// relative path, without their extension.
		File.WriteAllText(Path.Combine(dir, "Eng_Menu1.txt"), "Start = Start\n");
		File.WriteAllText(Path.Combine(dir, "JPN_Menu1.txt"), "Start = はじめる\n");
		Localization loc = new GameObject("Localization").AddComponent<Localization>();
		loc.languages = new[] { Resources.Load<TextAsset>("NguiTests/Eng_Menu1"), Resources.Load<TextAsset>("NguiTests/JPN_Menu1") };
		loc.currentLanguage = "Eng_Menu1";

		GameObject root = new GameObject("UI Root (2D)");
		Transform parent = root.transform;
		foreach (string n in new[] { "Camera", "Anchor", "Panel" })
		{
			GameObject g = new GameObject(n);
			g.transform.parent = parent;
			parent = g.transform;
		}
		UIButtonInvoke button = Button("Button", parent).AddComponent<UIButtonInvoke>();
		new GameObject("Test").AddComponent<LocalizationTest>();
		EngineLoop.Step(Frame);

		Click(new Vector2(480f, 320f));
		Assert.Equal("JPN_Menu1", Localization.instance.currentLanguage);
		Assert.Equal("はじめる", Localization.instance.Get("Start"));
		// Calling PlayInvoke directly switches the language back without a click.
		button.PlayInvoke();
		Assert.Equal("Eng_Menu1", Localization.instance.currentLanguage);
	}

	[Fact]
	public void PadButtonClickInvokesAfterItsDelayOnlyWhenVisible()
	{
		BackEndCollider backEnd = new GameObject("BackEnd").AddComponent<BackEndCollider>();
		GameObject pad = Button("Pad", null);
		PrefabChildTag tag = pad.AddComponent<PrefabChildTag>();
		// The pad's tag is given three sprites for its children.
		tag.spriteList = new UISprite[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject s = new GameObject("Spr" + i);
			s.transform.parent = pad.transform;
			tag.spriteList[i] = s.AddComponent<UISprite>();
		}
		VirtualPadCenterButton center = pad.AddComponent<VirtualPadCenterButton>();
		center.clickInf = new ButtonInvokeInf(backEnd, "OnClick", 0.2f);
		EngineLoop.Step(Frame);

		// Hidden after Awake: its collider is off, so the tap falls through to the back end at once.
		Click(new Vector2(480f, 320f));
		Assert.True(backEnd.IsClick());

		center.Visible(true);
		Click(new Vector2(480f, 320f));
		float clicked = Time.time;
		while (!backEnd.IsClick() && Time.time - clicked < 1f) EngineLoop.Step(Frame);
		// The click arrives after the 0.2 s delay, and the range allows for one frame of 1/30 s.
		Assert.InRange(Time.time - clicked, 0.19f, 0.25f);
	}

	[Fact]
	public void LineFitStopsBeforeTheCharacterReachingTheLabelWidth()
	{
		UILabel label = new GameObject("Label").AddComponent<UILabel>();
		label.font = new GameObject("Font").AddComponent<UIFont>();
		label.font.size = 20;
		label.lineWidth = 100;
		label.MakePixelPerfect();

		// Full-width characters are 20 pixels, half-width 10; colour codes take no room.
		Assert.Equal(30f, TextUtility.GetTextWidth(label, "[FF0000]あ[-]A"));
		// Five full-width characters would reach the width of 100, so four are kept (80).
		Assert.Equal("あいうえ", TextUtility.GetStringFitsInLineWidth(label, "あいうえおか"));
		// Three full-width characters and ABC make 90, and D would bring the total to 100.
		Assert.Equal("あいうABC", TextUtility.GetStringFitsInLineWidth(label, "あいうABCDE"));
	}

	[Fact]
	public void FadeToDarkEndsBlackAndStopsFading()
	{
		UIWidget widget = new GameObject("Widget").AddComponent<UISprite>();
		widget.color = new Color(1f, 1f, 1f, 1f);

		// The fade takes 0.3 s, so after about 0.1 s it is still running, and after 0.3 s more it
		// has ended on black.
		FadeTweenColor.FadeToDark(new[] { widget }, 0.3f);
		Run(0.1f);
		FadeTweenColor.CheckNonUsedObject();
		Assert.True(FadeTweenColor.IsFading());
		Run(0.3f);
		FadeTweenColor.CheckNonUsedObject();
		Assert.False(FadeTweenColor.IsFading());
		Assert.Equal(Color.black, widget.color);
	}
}
