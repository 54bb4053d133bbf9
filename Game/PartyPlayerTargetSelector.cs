/*
 * Handles picking a party member with face buttons. SetUseTargetButton must run first: it stores
 * the tag and the invoke target, moves the face buttons to match the current party order, and
 * routes the radio panel's single and double taps to named methods on a caller object. A single
 * tap writes the selected member's name into the label; a double tap sends the stored method name
 * to the invoke target.
 */
using UnityEngine;
public class PartyPlayerTargetSelector
{
	/// <summary>
	/// Several names share each value, so the same numbers index different PrefabChildTag lists.
	/// </summary>
	private enum ChildIndex
	{
		TargetName=0,
		Title=0,
		MoveTween=0,
		Pos1=0,
		Eight=0,
		Pos2=1,
		Jessica=1,
		Pos3=2,
		Kukulu=2,
		Pos4=3,
		Yangus=3,
	};
	
	private PrefabChildTag childTag;
	private UIAreaItemPanelRadioButton areaTargetParty;
	private MonoBehaviour invokeTargetMonoBehaviour;
	private string invokeMethodName;
	/// <summary>
	/// The two tables invert each other: unit 1 maps to face 3, and face 3 maps back to unit 1.
	/// </summary>
	private readonly int[] unitID2faceTBL = new int[]{0,3,1,2};
	public readonly int[] face2unitIDTBL = new int[]{0,2,3,1};
	
	//使用開始前に呼び出し
	public void SetUseTargetButton( PrefabChildTag prefabChildTag , MonoBehaviour callTarget , MonoBehaviour invokeTarget , string invokeMethod )
	{
		invokeTargetMonoBehaviour = invokeTarget;
		invokeMethodName = invokeMethod;
		
		childTag = prefabChildTag;
		
		//顔のボタンの配置を指定
		SetFaceButton();
		
		//初期化
		areaTargetParty = childTag.GetComponent<UIAreaItemPanelRadioButton>();
		// Callbacks are bound by method name on callTarget, so the names must match methods it
		// has.
		areaTargetParty.activeScriptWithMethodToInvoke = callTarget;
		areaTargetParty.activeMethodToInvoke = "ActivateTargetPlayerInvoke" ;
		areaTargetParty.twiceTapScriptWithMethodToInvoke = callTarget;
		areaTargetParty.twiceTapMethodToInvoke = "TwiceTapTargetPlayerInvoke";
	}
	
	//UIArea収縮器からのコールバックで呼び出し アイコン「１回押し」の処理
	public void ActivateTargetPlayerInvoke()
	{
		//選択インデックスの取得
		int index = GetSelectedPlayer();
		//ターゲットプレイヤーの名前を指定する
		SetTargetPlayerName(index);
	}

	//UIArea収縮器からのコールバックで呼び出し アイコン「２回押し」の処理
	public void TwiceTapTargetPlayerInvoke()
	{
		//OKボタンと同じ動作とする
		PressTargetPlayerOK();
	}
	
	//キャライメージウィンドウの有効／無効
	public void ShowCharacterWindow( bool show )
	{
		//ウィンドウ全体を表示する
		childTag.tweenList[(int)ChildIndex.MoveTween].Play(show);
	}

	//現在選択されているプレイヤーを取得
	public int GetSelectedPlayer()
	{
		return areaTargetParty.selectBtnIndex;
	}

	//OKボタンを押したときの処理
	//	コールバック
	private void PressTargetPlayerOK()
	{
		UIDebug.Log("PressTargetPlayerOK");
		// Delivered by Unity's SendMessage using the name stored in SetUseTargetButton.
		invokeTargetMonoBehaviour.SendMessage(invokeMethodName);
	}
	
	//ターゲットプレイヤーの名前を指定する
	private void SetTargetPlayerName(int index)
	{
		UIDebug.Log("PartyPlayerTargetSelector:SetIndex=>"+index);
		
		//名前の取得
		string name = string.Empty;
		// A negative index (no selection) leaves the name empty, which clears the label.
		if( index >= 0 )
		{
			// Example: face index 1 maps to unit 2.
			int id = face2unitIDTBL[index];
			name = GUIUtility.GetNameByUnitID(id);
		}
		
		//表示
		childTag.textList[(int)ChildIndex.TargetName].text = name;
	}
	
	//顔のボタンの配置を指定
	private void SetFaceButton()
	{
		// Example: if party order 0 is unit 1, button 3 moves to positionList[0]; buttons for
		// units not in the party keep their position.
		int num = GUIUtility.GetCurrentPartyPlayerNum();
		
		//現在使用者にあわせて配置する。
		for( int i = 0 ; i < num ; i++ )
		{
			//IDの取得
			int unitID = GUIUtility.GetUnitIDByOrder(i);
			//顔の位置ID
			int faceID = unitID2faceTBL[unitID];
			
			//ボタンをアクティベートされた座標へセットする
			childTag.setInvokeList[faceID].gameObject.transform.localPosition = childTag.positionList[i].localPosition;
		}
	}
}
