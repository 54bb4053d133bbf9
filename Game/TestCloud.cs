/*
 * Draws an immediate-mode screen for trying cloud save calls. A CLOUD button adds the wrapper
 * component; then either sign-in buttons or load, save and sign-out buttons appear, depending on
 * authentication. After a call, the screen waits until the wrapper is no longer busy and then
 * shows its result.
 */
using UnityEngine;
// Cloudテスト
public class TestCloud : MonoBehaviour
{
	private const float FontSizeMult = 0.05f;

	private CloudWrapper mCloudWrapper = null;
	private bool mWait = false;
	private string mStatusText = "Ready.";

	// Use this for initialization
	void Start()
	{
		mWait = false;
	}

	// Update is called once per frame
	void Update()
	{
	}

	void OnGUI()
	{

		// Fonts scale with screen height: on a 1080-pixel screen they are 54.
		GUI.skin.button.fontSize = (int)(FontSizeMult * Screen.height);
		GUI.skin.label.fontSize = (int)(FontSizeMult * Screen.height);
		GUI.Label(new Rect(20, 20, Screen.width, 0.25f * Screen.height), this.mStatusText); 

		if (mCloudWrapper == null)
		{
			Rect startButton = new Rect(W(1f,8), H(1f,3), W(6f,8), H(1f,3));
			if (GUI.Button(startButton, "CLOUD")) {
				mCloudWrapper = this.gameObject.AddComponent<CloudWrapper>();
			}
			return;
		}

		if (mWait)
		{
			// Returning here hides all buttons until the wrapper finishes.
			if (mCloudWrapper.isBusy)
				return;
			mWait = false;
			// Results other than SUCCESS or ERROR leave the status text unchanged.
			switch( mCloudWrapper.result )	{
			case CloudWrapper.eResult.SUCCESS: mStatusText = "Success"; break;
			case CloudWrapper.eResult.ERROR: mStatusText = "Error"; break;
			}
		}

		if (mCloudWrapper.authenticated)
		{
			Rect load = new Rect(W(1f,8), H(1f,7), W(6f,8), H(1f,7));
			Rect save = new Rect(W(1f,8), H(3f,7), W(6f,8), H(1f,7));
			Rect signout = new Rect(W(1f,8), H(5f,7), W(6f,8), H(1f,7));
			// The else chain starts at most one call per GUI pass.
			if (GUI.Button(load, "CLOUD LOAD")) {
				mCloudWrapper.Load();
				mStatusText = "Loading...";
				mWait = true;
			} else if (GUI.Button(save, "CLOUD SAVE")) {
				mCloudWrapper.Save();
				mStatusText = "Saveing...";
				mWait = true;
			} else if (GUI.Button(signout, "SIGN OUT")) {
				mCloudWrapper.SignOut();
				mStatusText = "SignOut...";
				mWait = true;
			}
		}
		else
		{
			Rect signin = new Rect(W(1f,4), H(1f,5), W(2f,4), H(1f,5));
			Rect exit = new Rect(W(1f,4), H(3f,5), W(2f,4), H(1f,5));
			if (GUI.Button(signin, "SIGN IN")) {
				mCloudWrapper.SignIn();
				mStatusText = "SignIn...";
				mWait = true;
			} else if (GUI.Button(exit, "RETURN")) {
				Object.Destroy(mCloudWrapper);
				mCloudWrapper = null;
			}
		}
	}

	/// <summary>
	/// Fraction of screen height: H(1,7) on a 700-pixel screen is 100.
	/// </summary>
	private float H(float a, float b)	{
		return a / b * Screen.height;
	}	

	private float W(float a, float b)	{
		return a / b * Screen.width;
	}	
}
