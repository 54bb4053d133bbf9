/*
 * Runs the Android OBB expansion-file step before the DebugMain scene. Start jumps straight there
 * when OBB is not supported. Otherwise OnGUI shows the expansion paths and offers a fetch button
 * while a main or patch file is missing. Once both are present and the download has ended, it
 * calls IsMountObb and loads DebugMain on the next pass.
 */
using System.IO;
using UnityEngine;

public class TestGPDownload : MonoBehaviour
{
	// Main Script for the downloader scene

	bool mUseObb;
	bool mLoading;
	bool mGPDownloading;
	bool mGPDownloaded;

	// Use this for initialization
	void Start()
	{
		bool bForceNoObb = false;
		mUseObb = GooglePlayDownloader.IsSupportedOS();
		if (mUseObb == false || bForceNoObb == true) {
			mLoading = true;
			Application.LoadLevel("DebugMain");
		}
	}

	void OnGUI()
	{
		// Once a scene load is requested, only a loading label is drawn, so LoadLevel is not
		// called again.
		if (mLoading) {
			GUI.Label(new Rect(10, 10, Screen.width - 10, 20), "Loading...");
			return;
		}

		if (!mUseObb || mGPDownloaded ) {
			mLoading = true;
			Application.LoadLevel("DebugMain");
			return;
		}

		if (!GooglePlayDownloader.isPlatformSupported()) {
			GUI.Label(new Rect(10, 10, Screen.width - 10, 20), "Use GooglePlayDownloader only on Android device!");
			return;
		}

		string expPath = GooglePlayDownloader.GetExpansionFilePath();
		if (expPath == null) {
			GUI.Label(new Rect(10, 10, Screen.width - 10, 20), "External storage is not available!");
		} else {
			string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);
			GUI.Label(new Rect(10, 10, Screen.width - 10, 20), "Path = ..." + expPath);
			// Paths are shown relative to the expansion folder by cutting its prefix off.
			GUI.Label(new Rect(10, 25, Screen.width - 10, 20), "Main = ..." + ((mainPath == null) ? " NOT AVAILABLE" : mainPath.Substring(expPath.Length)));
			GUI.Label(new Rect(10, 40, Screen.width - 10, 20), "Patch = ..." + ((patchPath == null) ? " NOT AVAILABLE" : patchPath.Substring(expPath.Length)));
			GUI.Label(new Rect(10, 55, Screen.width - 10, 20), "dataPath = ..." + Application.dataPath);
			GUI.Label(new Rect(10, 70, Screen.width - 10, 20), "streamingAssetsPath = ..." + Application.streamingAssetsPath);

			if ((mainPath == null) || (patchPath == null)) {
				if (!mGPDownloading) {
					if (GUI.Button(new Rect(10, 100, 100, 100), "Fetch OBBs")) {
						// The download counts as running only when the license check returns true,
						// which also hides the button.
						mGPDownloading = GooglePlayDownloader.CheckLicense();
					}
				}
			}
			else if (!mGPDownloaded && GooglePlayDownloader.IsEnd()) {
				GooglePlayDownloader.IsMountObb();
				mGPDownloaded = true;
			}
		}
		GUI.Label(new Rect(10, 300, Screen.width - 10, 20), "DOWNLOAD " + GooglePlayDownloader.GetProgress() + " / " + GooglePlayDownloader.GetTotal());
	}
}
