/// <summary>
/// Picks which entries are taken: the first by bit pattern, all of them, or n in order.
/// </summary>
public enum GETRULA_TYPE
{
	GETRULA_TYPE_DEFBIT=0,				//最初の一つ(定数ビットパターン指定).
	GETRULA_TYPE_ALL,					//全部(使用時はpoint==nullの場合を使用).
	GETRULA_TYPE_ORDER,					//順番にn個(使用時はpoint!=nullの場合を使用).
}
