/*
 * Shows a status label and sprite for each of four party slots and decides each frame whether to
 * redraw them. UpdateInner refreshes when autoUpdate is set or the tab window's update parameter
 * allows it. When the magic shop's or tool shop's party-select window is open and enabled, the tab
 * window's parameter alone decides. UpdateDisp calls SetAbnormal, which maps each slot to a party
 * order, hides slots that are not in the party, and asks GetDispStatusInfo for text and a sprite.
 * The base GetDispStatusInfo returns false, so slots only show content when a subclass overrides
 * it.
 */
using Debug = cpp.Debug;
using UnityEngine;

/// <summary>
/// 安全帯のステータスを表示するウィンドウ
/// </summary>
public class CharacterTabPlayerStatusWindow : GUIDelayWindow
{
	/// <summary>
	/// All three members equal 0, so the label and the sprite are both read from the first entry of
	/// each child's text and sprite lists.
	/// </summary>
	protected enum ChildListIndex
	{
		Text_Label = 0,
		Sprite_StatusWindow = 0,
		Tween_Status = 0,
	};

	public CharacterTabWindow tabWindow = null;
	private bool autoUpdate = true;
	public bool AutoUpdate {
		get { return autoUpdate; }
		set { autoUpdate = value; }
	}

	protected override void UpdateInner()
	{
		if ( ! IsCreateWindow ) { return; }    // 破棄されている時は描画更新しない
		if ( tabWindow != null && ( ! tabWindow.IsCreateWindow ) ) { return; }    // 破棄されている時は描画更新しない

		// With autoUpdate on, the tab window is not consulted here.
		bool isUpdatable = autoUpdate || tabWindow.GetUpdateParam();

		// 道具屋、魔法屋は別Flowでキャラクリスト描画するのでチェック
		if ( ( StateFlowBaseTemplate<FieldMagic, FieldMagicStatus>.Get() != null
			&& StateFlowBaseTemplate<FieldMagic, FieldMagicStatus>.Get().partySelect != null
			&& StateFlowBaseTemplate<FieldMagic, FieldMagicStatus>.Get().partySelect.IsCreateWindow 
			&& StateFlowBaseTemplate<FieldMagic, FieldMagicStatus>.Get().partySelect.enabled )
		||
			 ( StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get() != null
			&& StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().partySelect != null
			&& StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().partySelect.IsCreateWindow 
			&& StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().partySelect.enabled ) ) {
			// This replaces the earlier result even when autoUpdate is true, so while a shop party
			// select is showing, only the tab window can allow a redraw.
			if ( tabWindow != null ) { isUpdatable = tabWindow.GetUpdateParam(); }
		}

		if ( isUpdatable ) {
			UpdateDisp ();
		}
	}

	/// <summary>
	/// 表示更新
	/// </summary>
	public void UpdateDisp ()
	{
		if ( windowPrefabTag == null ) { return; }
		SetAbnormal ();
	}

	private void SetAbnormal ()
	{
		// The loop index i is used both as the argument to GetPartyOrder and as the index into
		// prefabChildList.
		for ( int i = 0; i < 4; ++ i ) {
			CUserData user_data = dq_main.SaveData.UserData;
			int partyOrder = user_data.GetPartyOrder(i);
			// Any order outside 0..3, including negative values, counts as not being in the party,
			// and that slot is hidden.
			bool isNoData = ( partyOrder < 0 || partyOrder > 3 );
			if( isNoData ) {
				// パーティー内にいないと表示しない
				SetListActivity ( false, i );
			} else {
				string labelText = string.Empty;
				string spriteName = string.Empty;
				// labelText and spriteName start empty, so if the override leaves them untouched,
				// the slot's label text and sprite name are set to empty strings.
				bool setDisp = GetDispStatusInfo( partyOrder, ref labelText, ref spriteName );

				SetListActivity ( setDisp, i );
				SetStatusWindow( labelText, spriteName, i );
				// Only applied when tabWindow is set.
				if ( tabWindow != null ) { tabWindow.SetBadStatus( i, setDisp ); }
			}
		}
	}

	protected virtual bool GetDispStatusInfo( int charId, ref string labelText, ref string spriteName )
	{
		return false;
	}

	private void SetListActivity( bool activity, int spriteId )
	{
		Debug.AssertMsg ( IsCreateWindow, "window is not created!" );
		if ( windowPrefabTag != null ) {
			windowPrefabTag.prefabChildList[spriteId].gameObject.SetActive ( activity );
		}
	}

	private void SetStatusWindow( string text, string spriteName, int labelId )
	{
		Debug.AssertMsg ( IsCreateWindow, "window is not created!" );
		if ( windowPrefabTag != null ) {
			UILabel childLabel = GetLabel ( labelId );
			UISprite childSprite = GetSprite ( labelId );
			childLabel.text = text;
			childSprite.spriteName = spriteName;
		}
	}

	protected UILabel GetLabel ( int order )
	{
		// order is the same slot index that SetListActivity uses, so the label and the visibility
		// always refer to the same child.
		return windowPrefabTag.prefabChildList[order].textList[(int)ChildListIndex.Text_Label];
	}

	protected UISprite GetSprite ( int order )
	{
		return windowPrefabTag.prefabChildList[order].spriteList[(int)ChildListIndex.Sprite_StatusWindow];
	}
}
