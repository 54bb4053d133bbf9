/*
 * Places the monster-selection cursor over the chosen monster and tints it for the acting player.
 * StartMonsterSelect puts the object just above the monster's screen rectangle. If that group's
 * name window sits lower than the cursor, it moves the cursor below the window. It then plays the
 * colour tween picked by the player's unit id. Awake must find the PrefabTag first.
 */
using UnityEngine;

/// <summary>
/// 敵の選択画面
/// </summary>
public class BattleMonsterSelecter : MonoBehaviour
{
	/// <summary>
	/// Indices into prefabTag.tweenList. TweenPlayerColor is 1, so the colour tweens for unit ids 0
	/// to 3 are at indices 1 to 4.
	/// </summary>
	enum ListIndex
	{
		OtherGameObj_KnobObj = 0,
		TweenBattleMonsterSelecter = 0,
		TweenPlayerColor,
		TweenJesicaColor,
		TweenKukuluColor,
		TweenYangusColor,
	}
	
	private PrefabTag prefabTag;


	
	#region MonoBehaviour

	private void Awake()
	{
		prefabTag = GetComponent<PrefabTag>();
		Debug.Assert( null != prefabTag );
	}
	
	#endregion


	#region public function

	/// <summary>
	/// モンスター選択する
	/// </summary>
	/// <param name="groupId"></param>
	/// <param name="groupListId"></param>
	public void StartMonsterSelect(GROUP_ID groupId, short groupListId)
	{
		SetCursorPosOnMonster(groupId, groupListId);
	}

	#endregion

	/// <summary>
	/// カーソルの位置を選択しているモンスターの場所に移動させます
	/// </summary>
	private void SetCursorPosOnMonster(GROUP_ID groupId, short groupListId)
	{
		//選択しているモンスターのscreenrectを取得
		Rect monsterRect =
			BattleGUIMain.GetMonsterScreenRectForGUI
			(groupId, groupListId, TARGET_RANGE.ONE/*範囲は使わないのでダミー*/);
		TouchInputEventBase.AdjustPos( ref monsterRect, false );	//for 16:9

		// 選択しているモンスターの中央、の少し上に移動させる
		Vector3 pos = this.gameObject.transform.localPosition;
		pos.x = monsterRect.center.x + 16.0f;
		// Center plus half the height gives the rect's top edge, then 32 more is added. For
		// example, center.y 300 and height 80 give 372.
		pos.y = (monsterRect.center.y + monsterRect.height * 0.5f) + 32.0f;	

		//モンスター名ウィンドウの位置を取得して、カーソルがそれにかぶってしまうようならば
		//そちらの上の方へ
		BattleMonsterNameWindow nameWindows = BattleMonsterName.Get().windowControl;
		Vector3 winPos = nameWindows.GetPosition(groupId);
		Vector3 winScale = nameWindows.GetScale(groupId);
		
		Vector3 curSelectPos = 
			this.transform.parent.position + pos;
		// The cursor's world y minus 32 is compared with the top edge of the name window. For
		// example, window y 100 and scale y 40 put the top at 120. A cursor at 200 then gets local
		// y 48 minus the parent's y.
		if ((winPos.y + winScale.y / 2.0f) < curSelectPos.y - 32.0f)
		{
			pos.y = winPos.y - nameWindows.GetScale(groupId).y / 2.0f;
			pos.y -= 32.0f;
			pos.y -= this.gameObject.transform.parent.position.y;
		}
		
		gameObject.transform.localPosition = pos;
		
		//プレイヤー番号に合わせて色を決める
		int targetOrder = BattleCommandMenuStatus.Get().targetPlayerOrder;
		int unitId = GUIUtility.GetUnitIDByOrder( targetOrder );
		// Unit id 2 plays tweenList[3].
		prefabTag.tweenList[(int)(ListIndex.TweenPlayerColor + unitId)].PlayImmediate(true);
	}

	private void OnDestroy()
	{
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			prefabTag = null;
		}
	}
}
