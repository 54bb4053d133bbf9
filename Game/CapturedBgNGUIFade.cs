/*
 * Fades a CapturedBgNGUI's alpha from a start to an end value over a given time. It is not a
 * component, so the caller must invoke Update every frame. Start requires an enabled capture
 * object, and its Alpha setter also asserts useAlpha. End jumps straight to the end alpha.
 */
using Debug = cpp.Debug;
using UnityEngine;

/// <summary>
/// CapturedBgNGUIを利用してフェードを行うクラス
/// </summary>
public class CapturedBgNGUIFade
{
    //---------------------------------------------------------------------
    //「CapturedBgNGUI」 フェード
    //---------------------------------------------------------------------

    /// <summary> 画面暗転開始 </summary>
    public void Start(CapturedBgNGUI captureObj, float startAlpha, float endAlpha, float time)
    {
        Debug.Assert(captureObj != null);
        Debug.AssertMsg(captureObj.IsEnabled(), "CapturedBgNGUI disabled");

        _captureObj = captureObj;
        _startAlpha = startAlpha;
        _endAlpha   = endAlpha;
        // Ratio per second, e.g. a time of 0.5 gives 2, so the fade finishes after 0.5 seconds of
        // deltaTime.
        _speed      = 1.0f / time;
        _fadeRatio  = 0.0f;

        _isFading = true;
    }

    /// <summary> 画面暗転終了 </summary>
    public void End()
    {
        if(_isFading)
        {
            _captureObj.Alpha = _endAlpha;
            _isFading = false;
        }
    }

    /// <summary> フェード中かどうか </summary>
    public bool IsFading()
    {
        return _isFading;
    }

    /// <summary> 更新 </summary>
    public void Update()
    {
        if(_isFading)
        {
            _fadeRatio += _speed * Time.deltaTime;
            // Lerp clamps the ratio at 1, so the last frame lands exactly on the end alpha.
            _captureObj.Alpha = Mathf.Lerp(_startAlpha, _endAlpha, _fadeRatio);

            if(_fadeRatio >= 1.0f)
                _isFading = false;
        }
    }


    //---------------------------------------------------------------------
    //private 変数
    //---------------------------------------------------------------------
    //画面暗転開始 終了時の透明度
    private CapturedBgNGUI _captureObj;
    private float _startAlpha;
    private float _endAlpha;

    //速度
    private float _speed;

    //フェードの進み具合
    private float _fadeRatio;

    //フェード中か
    private bool _isFading;
}
