/*
 * Holds per-language label scale and line width settings on a Unity component. It returns the
 * entry for the static languageCode, which all instances share.
 */
using UnityEngine;


public class TouchGUILocalizeParams : MonoBehaviour
{
	[System.Serializable]
	public class Param
	{
		public string langName;
		public LabelScaleSetting labelScaleSetting;
		public float labelScale;
		public LineWidthSetting lineWidthSetting;
		public int lineWidth;	// ラベルの1行の最大長を制限する
	}
	
	public enum LabelScaleSetting
	{
		AutoAdjust, // 自動調整
		NoChange,	// 1.0のまま
		Manual,		// 手動
		TakeOver,	// 上記以外の方法を使う。
	}

	public enum LineWidthSetting
	{
		NoChange, // 1.0のまま
		Manual,		// 手動
	}

	public Param[] _params = new Param[10];

	public TouchGUILocalizeParams()
	{
		// Ten entries are created and named from xglobal.LANG_TRIGRAPH by index, so that array
		// must hold at least ten names.
		for ( int paramIndex = 0; paramIndex < _params.Length; paramIndex++ )
		{
			_params[paramIndex] = new Param();
		}

		for ( int i = 0; i < _params.Length; i++)
		{
			_params[i].langName = xglobal.LANG_TRIGRAPH[i];
		}

		// 調整用の情報であることを明示
		_params[0].langName = "DUMMY (no use)";
		_params[2].langName += " (no use)";
		_params[4].langName += " (no use)";
		_params[5].langName += " (no use)";
		
		_params[6].labelScaleSetting = LabelScaleSetting.NoChange;
		_params[6].lineWidthSetting = LineWidthSetting.NoChange;
		
	}

	private static int _languageCode = 0;

	public static int languageCode { get { return _languageCode; }
		set { _languageCode = value; }
	}

	/// <summary>
	/// languageCode is used directly as an array index, so it must be between 0 and 9.
	/// </summary>
	public Param currentParam { get { return _params[languageCode]; } }
}
