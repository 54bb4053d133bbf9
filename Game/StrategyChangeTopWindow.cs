/*
 * Fills the top tactics window. Init plays a special tween for a party of one, two or three
 * members, and for any other size no tween plays. It then writes each member's tactics text into
 * textList slots 0 to partyNum-1, so with four members all four slots are filled.
 */
using UnityEngine;


public class StrategyChangeTopWindow : GUIDelayWindow {
	/// <summary>
	/// リストウィンドウの大項目のインデックス(シーン外でも扱うのでクラスの中で定義)
	/// 表示物の名前と同じにすること
	/// </summary>
	private new enum ListIndex {
		LabelTactics1,
		LabelTactics2,
		LabelTactics3,
		LabelTactics4,
		LabelBulkChange,
		MoveTween		= 0,
		SPTweenNum1		= 0,
		SPTweenNum2		= 1,
		SPTweenNum3		= 2,
	}

	public override void Init() {
		SetPartyBattleTactics();
	}

	private void SetPartyBattleTactics() {
		int partyNum = GUIUtility.GetCurrentPartyPlayerNum();
		switch (partyNum) {
		case 1:
			windowPrefabTag.tweenSpecialPlayList[(int)ListIndex.SPTweenNum1].PlayForward();
			break;
		case 2:
			windowPrefabTag.tweenSpecialPlayList[(int)ListIndex.SPTweenNum2].PlayForward();
			break;
		case 3:
			windowPrefabTag.tweenSpecialPlayList[(int)ListIndex.SPTweenNum3].PlayForward();
			break;
		default:
			break;
		}

		for (int i = 0; i < partyNum; i++) {
			windowPrefabTag.textList[i].text = GUIUtility.GetTacticsStringByOrder(i);
		}
	}
}
