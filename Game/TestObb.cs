using System.IO;
using UnityEngine;

/// <summary>
/// OBBテスト
/// </summary>
public class TestObb : MonoBehaviour
{
	/// <summary>
	/// 任意の箇所に置いていただければ良い、今は検証用で!
	/// 初期化読み込み内等から MountObb()して下さい。
	/// </summary>
	// Use this for initialization
	void Start ( )
	{
	}

	/// <summary>
	/// 検証用
	/// </summary>
	// Update is called once per frame
	void Update ( )
	{
	}

	/// <summary>
	/// OESFILEがマウントされているかチェック用
	/// </summary>
	void OnGUI ( )
	{
		// Shows whether Application.dataPath exists as a file.
		string filepath = Application.dataPath;
		GUI.Label(new Rect(10, 20, Screen.width - 10, 20), filepath);

		bool bExists = File.Exists(filepath);
		GUI.Label(new Rect(10, 40, Screen.width - 10, 20), "EXISTS = " + (( bExists) ? "TRUE" : "FALSE"));

		if ( GUI.Button(new Rect(10, 60, 100, 100), "Mount" ) ) {
			GooglePlayDownloader.IsMountObb();
		}
	}
}
