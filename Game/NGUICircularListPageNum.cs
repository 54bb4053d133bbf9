using UnityEngine;

/// <summary>
/// Writes the logical page as a one-based label, e.g. index 0 of 8 shows "1/8".
/// </summary>
public class NGUICircularListPageNum : MonoBehaviour 
{
	/// <summary>
	/// 表示スタイル
	/// </summary>
	public enum PageStyle : int
	{
		Default = 0, //	"current/total" (ex: "1/8")
	}

	/// <summary>
	/// ページを管理しているマネージャーへの参照
	/// </summary>
	public NGUICircularListManager circularList;
	
	/// <summary>
	/// 表示形式
	/// </summary>
	public PageStyle style;

	/// <summary>
	/// ページ数表示用ラベル
	/// </summary>
	public UILabel textField;

	/// <summary>
	/// 表示用文字列を編集、保存用の変数
	/// </summary>
	private string pageString;

	void Start()
	{
		// デリゲート処理を登録
		if (circularList != null) {
			// Only one page-number listener is kept, so registering replaces any earlier one.
			circularList.SetDelegatPageNum(SetPageNum);
		}
	}

	/// <summary>
	/// ページ数を表示する
	/// </summary>
	/// <param name="current">現在のページ</param>
	/// <param name="total">総ページ数</param>
	public void SetPageNum(int current, int total)
	{
		// textField must be set; there is no null check.
		textField.text = SetPageNumString(current, total);
	}

	/// <summary>
	/// 表示するページ数の表記形式を作成する
	/// </summary>
	/// <param name="current">現在のページ</param>
	/// <param name="total">総ページ数</param>
	/// <returns>表記形式が反映された文字</returns>
	private string SetPageNumString(int current, int total)
	{
		switch (style)
		{
		default:
		case PageStyle.Default:
			// Turns the zero-based index into a one-based number: 2 with total 5 gives "3/5".
			pageString = (current + 1) + "/" + total;
			break;
		}

		return pageString;
	}
}
