/// <summary>
/// Window for the back button; its move tween is at index 0 of the registered list.
/// </summary>
public class BattleBackButtonWindow : GUIDelayWindow 
{
	/// <summary>
	/// caution:UIに登録したアタッチスクリプトと順番が違うと動かない
	/// </summary>
	private enum ListIndex
	{
		MoveTween = 0,					//!< 窓の移動tween
	}
}
