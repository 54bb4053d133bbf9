/// <summary>
/// Plays the system sound effect seId when the button is clicked, through the method the game
/// registers (GUISound). Kept in the game because its sound id is the game's SystemSeCall.SystemSeId.
/// </summary>
public class UIButtonSound : UnityEngine.MonoBehaviour
{
	public delegate void PlaySoundDelegate( UIButtonSound btnSound );

	private static PlaySoundDelegate playSoundMethod;

	public SystemSeCall.SystemSeId seId = SystemSeCall.SystemSeId.DUMMY;

	// 再生方法の登録
	public static void SetPlaySoundMethod( PlaySoundDelegate method )
	{
		playSoundMethod = method;
	}

	private void OnClick()
	{
		if( enabled ) {
			StartPlay();
		}
	}

	// 効果音の再生
	public void StartPlay()
	{
		if( playSoundMethod != null ) {
			playSoundMethod( this );
		}
	}
}
