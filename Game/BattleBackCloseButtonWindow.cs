/// <summary>
/// Window for the combined back and close buttons; its move tween is at index 0.
/// </summary>
public class BattleBackCloseButtonWindow : GUIDelayWindow 
{
	/// <summary>
	/// caution:UIに登録したアタッチスクリプトと順番が違うと動かない
	/// </summary>
	private enum ListIndex
	{
		MoveTween = 0,					//!< 窓の移動tween
	}
}
