/// <summary>
/// Drives a 16-character code entry field. It takes an AlphabetInputData and four UILabels, splits
/// the field's display text across the labels in groups of four, and blinks the caret by swapping
/// its character on a timer. SetInput and SetLabel must be called first, then Open, after which
/// UpdateLabel is called repeatedly while the field is open. PressSubmitKey stores the typed code
/// only when all 16 characters are present, and IsCommit reports that state until the text shrinks
/// or a reset clears it.
/// </summary>
public class CodeInput {
    /// <summary>
    /// カーソルの点滅時間
    /// </summary>
    public const float CursorBlinkDuration = 0.8f;

    // コード入力文字桁数
    private const int CodeTextLength = 16;
    private const int LabelTextLength = 4;
    /// <summary>
    /// Ceiling division: (16 + 3) / 4 = 4 label groups.
    /// </summary>
    private const int FrameNum = (CodeTextLength + (LabelTextLength - 1)) / LabelTextLength;

    private AlphabetInputData _input;

    private UILabel _label01;
    private UILabel _label02;
    private UILabel _label03;
    private UILabel _label04;

    /// <summary>
    /// _codeText holds the last submitted code, and _caratChar holds the field's original caret
    /// string so the caret can be restored after blinking hides it.
    /// </summary>
    private string _codeText = null;
    private string _caratChar = null;

    private float _blinkStartTime = 0f;

    private bool _isCommit = false;

    private bool _showCursor = false;
    
    public CodeInput() {}

    /// <summary>
    /// 入力エリアの登録
    /// </summary>
    /// <param name="input"></param>
    public void SetInput(AlphabetInputData input) {
        _input = input;
        // Only the first non-null input's caret is captured, since later the field's caret may
        // already have been blanked by UpdateLabel.
        if (_input != null && _caratChar == null) {
            _caratChar = _input.caratChar;
        }
    }

    /// <summary>
    /// ラベルの登録
    /// </summary>
    /// <param name="label01"></param>
    /// <param name="label02"></param>
    /// <param name="label03"></param>
    /// <param name="label04"></param>
    public void SetLabel(UILabel label01, UILabel label02, UILabel label03, UILabel label04) {
        _label01 = label01;
        _label02 = label02;
        _label03 = label03;
        _label04 = label04;
    }

    public bool IsOpen { get;private set; }
    /// <summary>
    /// 初期化
    /// </summary>
    public void Open() {
        if (_input == null) {
            return;
        }

        // Limits the field to the code length, which IsFillCode relies on.
        _input.maxChars = CodeTextLength;

        // Restarting the blink timer with the caret visible makes each open start with the caret
        // shown.
        _blinkStartTime = UnityEngine.Time.time;
        _showCursor     = true;

        _isCommit = false;

        IsOpen = true;
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    public void Close() {
        if (IsOpen == true) {
            IsOpen = false;
        }
    }

    public bool IsFillCode() {
        if (_input.text.Length == CodeTextLength) {
            return true;
        }
        return false;
    }

    public bool IsCommit() {
        // A commit is cleared once the text is no longer full, so deleting a character after
        // submitting withdraws it even though _codeText stays set.
        if (IsFillCode() == false) {
            _isCommit = false;
        }
        return _isCommit;
    }

    public string GetCodeText() {
        if (_codeText != null) {
            return _codeText;
        }
        return string.Empty;
    }

    public string GetNowText() {
        if (_input == null) {
            return string.Empty;
        }
        if (_input.text == null) {
            return string.Empty;
        }
        return _input.text;
    }


    /// <summary>
    /// ラベルの更新
    /// </summary>
    public void UpdateLabel() {
        if (_label01 == null || _label02 == null || _label03 == null || _label04 == null) {
            return;
        }
        if (IsOpen == false) {
            return;
        }

        string str = _input.displayText;

        // Padding to 19 characters keeps all four Substring calls in range; for input ABCDE the
        // labels get ABCD, E plus three spaces, four spaces, and five spaces.
        str    = str.PadRight(CodeTextLength + (LabelTextLength-1));
        _label01.text = str.Substring(LabelTextLength * 0, LabelTextLength);
        _label02.text = str.Substring(LabelTextLength * 1, LabelTextLength);
        _label03.text = str.Substring(LabelTextLength * 2, LabelTextLength);
        // The last label takes five characters, positions 12 to 16, one more than the others.
        _label04.text = str.Substring(LabelTextLength * 3, (LabelTextLength+1));
        

        // 一定間隔でカーソルを表示を切り替え
        if (UnityEngine.Time.time - _blinkStartTime >= CursorBlinkDuration) {
            _showCursor = !_showCursor;
                        _blinkStartTime = UnityEngine.Time.time;
        }
        _input.caratChar = _showCursor ? _caratChar : string.Empty;
    }


    public void PressSubmitKey(string inputString) {
        if (IsFillCode() == false) {
            return;
        }
        
        // 送信ボタン押下
        _codeText = inputString;
        _isCommit = true;
    }

    public void ResetCommitedCode() {
            // バッファをリセット
        _codeText = null;
        _isCommit = false;
    }

    public void ResetDisplayCode() {
        if (_input == null || _label01 == null || _label02 == null || _label03 == null || _label04 == null) {
            return;
        }

        // Clears the default text, the current text and the labels; a stored _codeText is left as
        // it is, and ResetCommitedCode clears that.
        _input.defaultText = string.Empty;
        _input.text        = string.Empty;

        _label01.text   = string.Empty;
        _label02.text   = string.Empty;
        _label03.text   = string.Empty;
        _label04.text   = string.Empty;

        _isCommit = false;
    }
}
