/// <summary>Piece of btl_mess: the measures of a message window's text.</summary>
public static partial class btl_mess
{
	const int GYOU_MAX = 8;

	/// <summary>Lines the window's text takes (those with any width).</summary>
	public static int GetMessageDisplayGyouNum(CMessage mes)
	{
		int gyou_num = 0;
		for (int i = 0; i < GYOU_MAX; i++) {
			if (mes.GetGyouW(i) > 0) {
				gyou_num++;
			}
		}
		return gyou_num;
	}

	/// <summary>True when a line of the window's text is wider than width.</summary>
	public static bool MessageDrawWidthOver(CMessage mes, int width)
	{
		for (int i = 0; i < GYOU_MAX; i++) {
			if (mes.GetGyouW(i) > width) {
				return true;
			}
		}
		return false;
	}
}
