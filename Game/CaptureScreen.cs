using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Captures rendered frames in one of four modes and writes numbered PNG files under
/// Application.dataPath plus outPath.
/// </summary>
public class CaptureScreen : MonoBehaviour {

	// 현재 출력된 수
	// Number of images output so far
	public int screenshotCount = 0;

	// 베이스가 되는 디렉토리에서 출력
	// Output from the directory that is the base
	public string outPath = "../../Data/";

	// 취득하는 수. -1이면 무한.
	// Count to be taken. -1 is infinite.
	public int captureNum = -1;

	public bool startOnActive = false;
	
	/// <summary>
	/// Frames skipped between captures; 0 captures every frame, 2 captures every third frame.
	/// </summary>
	public int captureInterval = 0;

	/// <summary>
	/// Holds a ModeType value as an int; values outside the four modes capture nothing.
	/// </summary>
	public int mode = (int)ModeType.CHEAP;
	
	// 모드1 캡처한 데이터를 보관하는 List
	// The List that stores the capture data Mode1
	private List<Texture2D> textureList = new List<Texture2D>();

	// 내부데이터용
	// For internal data

	// 캡처 중인지 아닌지
	// Capturing whether or not to
	private bool capturing = false;
	
	// The Capture interval counter
	private int cntCapture = 0;
	
	// 모드0 캡처를 저장(Load)하는 텍스쳐의 배열
	// The array of textures to save Mode0 Capture (Load)
	private Texture2D[] textureArray;
	
	// 카메라 영역
	// Camera area
	private Rect screenRect;
	
	// 모드 2,3용
	private string tempPath = String.Empty;

	public void Start () {
		if (!startOnActive) {
			capturing = false;
		}
	}
	
	//OnPostRender 메서드에서 캡쳐를 합니다.
	// Are captured in OnPostRender method.
	void OnPostRender() {

		// 캡쳐 중이면
		// If capture is
		if (capturing) {
			// Captures only when the counter is back at zero, which it is once every
			// captureInterval + 1 frames.
			if (cntCapture == 0) {
				capture();
			}
			cntCapture++;
			
			if(cntCapture > captureInterval) {
				cntCapture = 0;
			}

			// 지정된 횟수에 도달했으면
			// If you reach the specified number of times
			if (captureNum > 0 && screenshotCount >= captureNum) {
				// Every listed mode writes or finishes its output; any other mode only stops.
				switch (mode) {
				case (int)ModeType.FAST:
				case (int)ModeType.GENERATE_AT_ONCE:
				case (int)ModeType.SAVE_AT_ONCE_ONE_TEXTURE:
				case (int)ModeType.CHEAP:
					StopAndOutput();
					break;
				
				default:
					StopCapture();
					break;
				}
			}
		}
	}

	void OnEnable () {
		if (startOnActive) {
			StartCapture();
		}
	}
	
	/// <summary>
	/// Reads the camera rectangle after rendering; the per-mode buffers must already exist from
	/// StartCapture.
	/// </summary>
	private void capture () {
		switch (mode) {
		case (int)ModeType.FAST:
			// 모드0
			// Mode 0
			textureArray[screenshotCount].ReadPixels(screenRect, 0, 0);
			textureArray[screenshotCount].Apply();
			screenshotCount++;
			break;
		case (int)ModeType.GENERATE_AT_ONCE:
			// 모드1
			// Mode 1
			Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
			// 픽셀을 가져옵니다.
			// Get the pixels.
			tex.ReadPixels(screenRect, 0, 0);
			tex.Apply();
			textureList.Add(tex);
			screenshotCount++;
			break;
		case (int)ModeType.SAVE_AT_ONCE_ONE_TEXTURE:
			// 모드2
			// Mode 2
			textureArray[0].ReadPixels(screenRect, 0, 0);
			textureArray[0].Apply();
			// 출력전의 준비
			// Output preparation
			string path = tempPath + string.Format("{0:D04}", screenshotCount) + ".png";
			File.WriteAllBytes(path, textureArray[0].EncodeToPNG());
			screenshotCount++;
			break;
		case (int)ModeType.CHEAP:
			// 모드3
			// Mode 3
			Application.CaptureScreenshot(tempPath + string.Format("{0:D04}", screenshotCount) + ".png");
			screenshotCount++;
			break;
		}
	}

	// 캡쳐를 시작합니다.
	// Start to capture the.
	public void StartCapture () {
		capturing = true;
		// 카메라 영역을 취득
		// Camera to obtain the area
		screenRect = App.cameraManager.eventCamera.pixelRect;
		// 설정에 따라 캡쳐 기록을 준비합니다.
		// The preparation of capture the recorded according to the setting.
		switch (mode) {
		case (int)ModeType.FAST:
			// FAST needs a known frame count to allocate its textures, so it refuses to start
			// without one.
			if (captureNum <= 0) {
				Debug.Log("Mode:0の場合はNum:1以上の値を設定してください");
				capturing = false;
				break;
			}

			// Allocates every frame ahead of time, e.g. 60 frames of 1280x720 RGB24 take about 166
			// MB.
			DestroyTextureArray();
			textureArray = new Texture2D[captureNum];
			for(int i = 0; i < captureNum; i++) {
				textureArray[i] = new Texture2D((int)screenRect.width, (int)screenRect.height, TextureFormat.RGB24, false);
			}

			break;
		case (int)ModeType.GENERATE_AT_ONCE:
			break;
		case (int)ModeType.SAVE_AT_ONCE_ONE_TEXTURE:
			DestroyTextureArray();
			textureArray = new Texture2D[1];
			textureArray[0] = new Texture2D((int)screenRect.width, (int)screenRect.height, TextureFormat.RGB24, false);
			// Only modes 2 and 3 set tempPath, because only they write while capturing.
			tempPath = Application.dataPath + "/" + outPath;
			break;
		case (int)ModeType.CHEAP:
			tempPath = Application.dataPath + "/" + outPath;
			break;
		}
	}

	// 캡쳐를 종료합니다.
	// End the capture.
	public void StopCapture () {
		capturing = false;
	}
	
	// 캡쳐를 종료하고 모아둔 캡쳐를 출력합니다.
	//End the capture, and outputs a summary of the capture.
	public void StopAndOutput () {
		StopCapture();
		// 설정에 따라 파일에 출력합니다.
		// Prints to the file as set.
		switch (mode) {
		case (int)ModeType.FAST:
			//mode 0
			for(int i = 0; i < screenshotCount; i++) {
				string path = Application.dataPath + "/" + outPath + string.Format("{0:D04}", i) + ".png";
				File.WriteAllBytes(path, textureArray[i].EncodeToPNG());
			}
			// 출력이 끝나면 카운터 리셋
			// Reset the counter at the end of the output
			screenshotCount = 0;
			break;
		case (int)ModeType.GENERATE_AT_ONCE:
			//mode 1
			for(int i = 0; i < textureList.Count; i++) {
				string path = Application.dataPath + "/" + outPath + string.Format("{0:D04}", i) + ".png";
				File.WriteAllBytes(path, textureList[i].EncodeToPNG());
				Destroy(textureList[i]);
			}
			// 출력이 끝나면 배열 클리어, 카운터 리셋
			// List clear at the end of the print, reset the counter
			textureList.Clear();
			screenshotCount = 0;
			break;
		case (int)ModeType.SAVE_AT_ONCE_ONE_TEXTURE:
		case (int)ModeType.CHEAP:
			// 모드2·3은 출력 완료
			// Mode2, 3 is finished printing
			screenshotCount = 0;
			break;
		default:
			break;
		}
		Debug.Log("出力完了: " + Application.dataPath + "/" + outPath);
	}

	// 캡쳐 중인지 아닌지
	// Capturing whether or not to
	public bool IsCapturing () {
		return capturing;
	}

	private void DestroyTextureArray () {
		if (textureArray == null) {
			return;
		}
		for (int i = 0; i < textureArray.Length; i++) {
			if (textureArray[i] != null) {
				Destroy(textureArray[i]);
			}
		}
	}
}
