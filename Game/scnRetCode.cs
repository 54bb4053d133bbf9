public enum scnRetCode
{
	/// <summary>
	/// Zero means success and every failure is negative, so callers can test for a result below 0.
	/// </summary>
	SUCCESS				=(0),		/* 正常終了 */
	ERROR				=(-1),		/* 原因不明の均異常	*/
	ERR_MEMORY			=(-2),		/* スクリーンで使用しているメモリが非常需要の域に来たとき	*/
	ERR_USED			=(-3),		/* すでに使われていたとき	*/
	ERR_ASSIGN			=(-4)		/* アサインが失敗した時	*/
};
