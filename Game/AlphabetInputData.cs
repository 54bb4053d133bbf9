/// <summary>
/// アルファベット入力ウィンドウに渡す値。
/// </summary>
public class AlphabetInputData
{

	private int _maxChars;

	private string _defaultText= string.Empty;
	private string _text = string.Empty;

	/// <summary>
	/// 入力できる文字の最大数。
	/// 0を渡した場合は無制限。
	/// </summary>
	public int maxChars
	{
		get {
			return _maxChars;
		}
		set {
			// Negative values collapse to 0, so the field holds either 0 (no limit) or a positive
			// cap.
			_maxChars = ( value > 0 ) ? value : 0;
		}
	}


	/// <summary>
	/// 入力欄に初めから入っている文章。
	/// （１つ目の入力文字が上書きされたりしない点にご注意ください）
	/// </summary>
	public string defaultText
	{
		get {
			return _defaultText;
		}
		set {
			_defaultText = value;
		}
	}


	/// <summary>
	/// 入力された文字列。
	/// </summary>
	public string text
	{
		get {
			return _text;
		}
		set {
			_text = value;

			// 最大文字数が渡されていたら、最大文字数まで切る。
			if( maxChars > 0 )
			{
				// With maxChars 3, setting "ABCD" stores "ABC". Lowering maxChars later does not
				// shorten text already stored until the next assignment.
				if( _text.Length > maxChars )
				{
					_text = _text.Substring(0, maxChars);
				}
			}
		}
	}

	public void BackSpaceText()
	{
		if( text.Length > 0 )
		{
			// Goes through the text setter, so the maxChars cut is applied again.
			text = text.Remove( text.Length - 1 );
		}
	}

	public void ClearText()
	{
		text = string.Empty;
	}

	/// <summary>
	/// カーソル付きの表示用の文字列。
	/// </summary>
	public string displayText
	{
		get{
			// Appends the cursor string to the live text, so "AB" becomes "AB|".
			return text + caratChar;
		}
	}

	/// <summary>
	/// カーソルのついた文字。
	/// </summary>
	public string caratChar = "|";


	public delegate void SubmitDelegate();

	/// <summary>
	/// 決定ボタンが押されたらコールする関数。
	/// </summary>
	public SubmitDelegate onSubmit { get; set; }
}
