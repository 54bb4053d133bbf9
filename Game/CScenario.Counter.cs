/// <summary>
/// シナリオカウンタの番号 (CScenario.GetCounter): SetChapter keeps the last chapter it set in
/// counter 21, that chapter's value in 22, and in 20 the chapter whose first half finished
/// (3 at chapter 3 value 14, 4 at chapter 4 value 6).
/// </summary>
public partial class CScenario
{
	public static class Counter
	{
		public const int HALF_FINISH = 20;
		public const int PROGRESS = 21;
		public const int CHAPUP = 22;
	}
}
