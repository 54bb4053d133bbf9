/// <summary>
/// Drop-down list. Only its sound hook is used by the game: the method registered here (GUISound)
/// plays the list's sound effects. Kept in the game because the sound id is the game's
/// SystemSeCall.SystemSeId.
/// </summary>
public class UIPopupList : UnityEngine.MonoBehaviour
{
	public delegate void PlaySoundDelegate( SystemSeCall.SystemSeId seId );

	private static PlaySoundDelegate playSoundMethod;

	// 再生方法の登録
	public static void SetPlaySoundMethod( PlaySoundDelegate method )
	{
		playSoundMethod = method;
	}
}
