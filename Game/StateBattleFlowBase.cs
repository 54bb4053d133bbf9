/*
 * Serves as the battle-side flow base. Its EnableUIPanel switches each battle panel listed in
 * targetPanelIndex on or off through BattleUIPanelManager, and does nothing when no manager
 * exists. With the default empty array, no panel is touched.
 */
using UnityEngine;

/// <summary>
/// デフォルトのStateMenu。
/// バトル時用にUpdate関数からStartMenuに移行する際に追加で処理を入れる
/// </summary>
/// <typeparam name="TClass"></typeparam>
/// <typeparam name="TStatus"></typeparam>
public class StateBattleFlowBase <TClass, TStatus> : StateFlowBaseTemplate<TClass, TStatus> {
	public BattleUIPanelManager.BattlePanelIndex[] targetPanelIndex = new BattleUIPanelManager.BattlePanelIndex[]{};
	#region virtual method
	#endregion

	#region method
	/// <summary>
	/// Panelの有効化、無効化
	/// </summary>
	/// <param name="sw"></param>
	protected override void EnableUIPanel(bool sw)
	{
		if ( BattleUIPanelManager.Get() != null ) {
			for( int i = 0 ; i < targetPanelIndex.Length ; i++ ) {
				BattleUIPanelManager.Get().EnableBattlePanel( targetPanelIndex[i], sw );
			}
		}
	}

	/// <summary>
	/// ここでDestroyされるのはおかしい気がするが、将来用にメソッドを用意しておく。
	/// </summary>
	protected override void OnDestroyInner()
	{
		//Flagチェックして無いのでメモリリーク検知する時にエラーが出る。
		if ( UIDebug.IsMeasuresMemoryLeak ) {
			// The array is cleared only while memory-leak measurement is on; the base teardown
			// runs in every case.
			targetPanelIndex = null;
		}
		base.OnDestroyInner ();
	}
	#endregion
}
