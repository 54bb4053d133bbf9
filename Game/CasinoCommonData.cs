/*
 * Names two coin-related message table numbers, and the class holds no state.
 */
using UnityEngine;

public class CasinoCommonData : MonoBehaviour
{
	// メッセージテーブル番号
	public enum MsgId
	{
		NOT_HAVE_ENOUGH_COIN    = 713,	// コインが足りません
		CANT_HAVE_MORE_COINS    = 714,	// コインを持てるだけ持ってるので取れません
	}
}
