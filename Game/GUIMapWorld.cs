/*
 * The world map screen's opening and closing run as a step machine that OnUpdate advances one step
 * per call. OnInit keeps the map top window and the close button and sets the first step. OnUpdate
 * fades to black, runs the open delegate, loads and then creates the three windows, fades in, and
 * stays in the map steps until OnClose starts the closing fades. The returned command tells the
 * caller which fade phase has begun or finished, and End once closing is over.
 */
using UnityEngine;

/// <summary>
/// The world map screen: fade out, load and build its windows, fade in, wait for the close,
/// then fade out and back in. Whoever opened it is told when each fade-out has finished.
/// </summary>
public class GUIMapWorld : GUIMapDetailBase
{
	public delegate void FadeFuncion();

	public GUIMapWorldWindow windowControl;

	private GUIMapWindow pMapTopWindow;
	private FieldCloseButtonWindow pCloseBtn;

	/// <summary>
	/// None until OnInit; no case handles None, so OnUpdate returns None and does nothing then.
	/// </summary>
	private GUIMapWorldStatus currentStatus = GUIMapWorldStatus.None;

	/// <summary>
	/// Either callback may be null, and the call is then skipped.
	/// </summary>
	private FadeFuncion openFadeOutEndFunc;
	private FadeFuncion closeFadeOutEndFunc;

	public void SetOpenFadeOutDelegate(FadeFuncion func)
	{
		openFadeOutEndFunc = func;
	}

	public void SetCloseFadeOutDelegate(FadeFuncion func)
	{
		closeFadeOutEndFunc = func;
	}

	public override void OnInit(GUIMapWindow mapTopWindow, FieldCloseButtonWindow closeBtn)
	{
		pMapTopWindow = mapTopWindow;
		pCloseBtn = closeBtn;
		// OnInit has to be called before OnUpdate for anything to happen.
		currentStatus = GUIMapWorldStatus.OpenFadeOut;
	}

	public override GUIMapUpdateRetCmd OnUpdate()
	{
		GUIMapUpdateRetCmd retCmd = GUIMapUpdateRetCmd.None;

		switch (currentStatus)
		{
		case GUIMapWorldStatus.OpenFadeOut:
			// The fade is to black over FADE_FRAME_COUNT frames, and OpenFadeOut is returned only
			// on this call.
			mloop.GetMainScene().FadeOut(FADE_FRAME_COUNT, 0.0f, 0.0f, 0.0f, true);
			retCmd = GUIMapUpdateRetCmd.OpenFadeOut;
			currentStatus = GUIMapWorldStatus.WaitOpenFadeOut;
			break;
		case GUIMapWorldStatus.WaitOpenFadeOut:
			// Polled on every call until FadeCheck reports true.
			if (mloop.GetMainScene().FadeCheck())
			{
				currentStatus = GUIMapWorldStatus.PostOpenFadeOut;
			}
			break;
		case GUIMapWorldStatus.PostOpenFadeOut:
			if (openFadeOutEndFunc != null)
			{
				// Runs while the screen is black, before any window is loaded.
				openFadeOutEndFunc();
			}
			retCmd = GUIMapUpdateRetCmd.PostOpenFadeOut;
			currentStatus = GUIMapWorldStatus.Load;
			break;

		case GUIMapWorldStatus.Load:
			// All three loads start in the same call, and WaitLoad waits for every one of them.
			windowControl.Load();
			pMapTopWindow.Load();
			pCloseBtn.Load();
			currentStatus = GUIMapWorldStatus.WaitLoad;
			break;
		case GUIMapWorldStatus.WaitLoad:
			if (windowControl.IsLoaded && pMapTopWindow.IsLoaded && pCloseBtn.IsLoaded)
			{
				currentStatus = GUIMapWorldStatus.PostLoad;
			}
			break;
		case GUIMapWorldStatus.PostLoad:
			currentStatus = GUIMapWorldStatus.Create;
			break;

		case GUIMapWorldStatus.Create:
			windowControl.CreateStart();
			pMapTopWindow.CreateStart();
			pCloseBtn.CreateStart();
			currentStatus = GUIMapWorldStatus.WaitCreate;
			break;
		case GUIMapWorldStatus.WaitCreate:
			if (windowControl.IsCreateWindow && pMapTopWindow.IsCreateWindow && pCloseBtn.IsCreateWindow)
			{
				// Of the three windows, only the close button is moved in here.
				pCloseBtn.MoveWindow(true);
				currentStatus = GUIMapWorldStatus.PostCreate;
			}
			break;
		case GUIMapWorldStatus.PostCreate:
			currentStatus = GUIMapWorldStatus.OpenFadeIn;
			break;

		case GUIMapWorldStatus.OpenFadeIn:
			mloop.GetMainScene().FadeIn(FADE_FRAME_COUNT);
			currentStatus = GUIMapWorldStatus.WaitOpenFadeIn;
			break;
		case GUIMapWorldStatus.WaitOpenFadeIn:
			if (mloop.GetMainScene().FadeCheck() == false)
			{
				currentStatus = GUIMapWorldStatus.PostOpenFadeIn;
			}
			break;
		case GUIMapWorldStatus.PostOpenFadeIn:
			currentStatus = GUIMapWorldStatus.UpdateSmallMap;
			break;

		// The map steps change nothing, so the screen stays open until OnClose sets the next step.
		case GUIMapWorldStatus.UpdateSmallMap:
		case GUIMapWorldStatus.UpdateBigMap:
		case GUIMapWorldStatus.UpdateLocalMap:
			break;

		case GUIMapWorldStatus.CloseFadeOut:
			mloop.GetMainScene().FadeOut(FADE_FRAME_COUNT, 0.0f, 0.0f, 0.0f, true);
			retCmd = GUIMapUpdateRetCmd.CloseFadeOut;
			currentStatus = GUIMapWorldStatus.WaitCloseFadeOut;
			break;
		case GUIMapWorldStatus.WaitCloseFadeOut:
			if (mloop.GetMainScene().FadeCheck())
			{
				currentStatus = GUIMapWorldStatus.PostCloseFadeOut;
			}
			break;
		case GUIMapWorldStatus.PostCloseFadeOut:
			if (closeFadeOutEndFunc != null)
			{
				closeFadeOutEndFunc();
			}
			retCmd = GUIMapUpdateRetCmd.PostCloseFadeOut;
			currentStatus = GUIMapWorldStatus.CloseFadeIn;
			break;
		case GUIMapWorldStatus.CloseFadeIn:
			mloop.GetMainScene().FadeIn(FADE_FRAME_COUNT);
			currentStatus = GUIMapWorldStatus.WaitCloseFadeIn;
			break;
		case GUIMapWorldStatus.WaitCloseFadeIn:
			if (mloop.GetMainScene().FadeCheck())
			{
				currentStatus = GUIMapWorldStatus.PostCloseFadeIn;
			}
			break;
		case GUIMapWorldStatus.PostCloseFadeIn:
			// End is returned once; the step then goes back to None, so later calls return None.
			retCmd = GUIMapUpdateRetCmd.End;
			currentStatus = GUIMapWorldStatus.None;
			break;
		}
		return retCmd;
	}

	public override void OnClose()
	{
		// The jump happens from whatever step is current.
		currentStatus = GUIMapWorldStatus.CloseFadeOut;
	}

	// 閉じるのは地図を見ている間だけ
	public override bool IsThereCloseButton()
	{
		// Only these three steps count as viewing the map.
		return currentStatus == GUIMapWorldStatus.UpdateSmallMap
			|| currentStatus == GUIMapWorldStatus.UpdateBigMap
			|| currentStatus == GUIMapWorldStatus.UpdateLocalMap;
	}
}
