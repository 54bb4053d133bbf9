/*
 * Keeps a global input block as a counted lock: each LockInput adds one, and UnlockInput lifts the
 * block once the count falls to zero, never going below it.
 */
using UnityEngine;

// タッチパネル以外の入力をブロックする
public class NoColliderInput : MonoBehaviour
{
	// 入力ブロック
	private static bool blockInput = false;
	public static bool EnableInput {
		get {
			return !blockInput;
		}
		private set {
		}
	}

	private static int inputLockCount = 0;
	
	public static void LockInput()
	{
		blockInput = true;
		inputLockCount++;
	}
	
	public static int UnlockInput()
	{
		inputLockCount--;

		if( inputLockCount < 1 ) {
			inputLockCount	= 0;
			
			blockInput = false;
		}
		return inputLockCount;
	}
}
