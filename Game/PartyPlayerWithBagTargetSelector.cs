/*
 * Runs the face-button row used to pick a party member or the bag, and records the cursor.
 * InitPartySelectAreaItem sets up the cursor record, shows one button per current party member
 * plus the bag button with the right sprites and hold delegate, then binds the radio panel through
 * UIAreaItemPanelUtility with named tap callbacks on the caller. Single and double taps read the
 * panel index and pass it to the optional select or decide delegates; a single tap also backs up
 * the cursor. The cursor record methods pass through to cursorRecordSelector.
 */
using UnityEngine;
public class PartyPlayerWithBagTargetSelector : IUICursorRecordList
{
	/// <summary>
	/// Slots in prefabTag.setInvokeList; only BtnInvoke5 (4) is used by name, for the bag.
	/// </summary>
	private enum ListIndex
	{
		BtnInvoke1=0,
		BtnInvoke2,
		BtnInvoke3,
		BtnInvoke4,
		BtnInvoke5,
	}
	
	private UIAreaItemPanelRadioButton partySelectPanel;
	private SelectCharacterSelector partySelectSelectFunc;
	private DecideCharacterSelector partySelectDecideFunc;
	private OnHoldDelegate iconHoldDelegate;
	private UIAreaItemPanelUtility partySelectAreaItem;
	private PrefabTag prefabTag;
	/// <summary>
	/// Five slots, where 0-3 follow party order and 4 is the bag; a slot is null where its button
	/// is hidden or has no UIRadioButton.
	/// </summary>
	private UIRadioButton[] faceRadioButton;
	
	/// <summary>
	/// Indexed by unit ID 0-3 and by 4 for the bag; FACE_A gives the true sprite, the other array
	/// the false and disabled sprites.
	/// </summary>
	private static readonly string[] FACE_SPRITE_NAME = new string[]{ "_tabEightFace", "_tabYangusFace", "_tabJssicaFace", "_tabKukuluFace", "_tabBagFace" };
	private static readonly string[] FACE_A_SPRITE_NAME = new string[]{ "_tabEightFace", "_tabYangusFace", "_tabJssicaFace", "_tabKukuluFace", "_tabBagFace" };
	
	public PartyPlayerWithBagTargetSelector(PrefabTag tag)
	{
		prefabTag = tag;
	}
	
	//初期化
	//	areaitempanel == きこえる人切り替えボタンを制御している、UIArea
	//	callTarget == 対象とするUIArea操作のコールバックを持たせるMonobehavior
	public void InitPartySelectAreaItem( UIAreaItemPanelRadioButton areaitempanel , MonoBehaviour callTarget , SelectCharacterSelector selectDlg=null , DecideCharacterSelector decideDlg=null , OnHoldDelegate holdDlg=null )
	{
		//カーソル記録初期化
		InitCusrorRecord();
		
		// Reset before any cursor restore can set it.
		targetPartyPlayer = -1;
		partySelectPanel = areaitempanel;
		partySelectSelectFunc = selectDlg;
		partySelectDecideFunc = decideDlg;
		// Stored before SetFaceButton, which hands it to each button.
		iconHoldDelegate = holdDlg;
		
		//フェースボタンをセット
		SetFaceButton();
		
		//エリア収縮クラスの用意
		partySelectAreaItem = new UIAreaItemPanelUtility();
		//初期化
		partySelectAreaItem.SetUIAreaItemPanel( partySelectPanel , 0 );
		// Callbacks are bound by method name on callTarget.
		partySelectAreaItem.SetActiveInvoke(callTarget,"ActiveItemChar");
		partySelectAreaItem.SetTwiceTapInvoke(callTarget,"TwiceTapChar");
		partySelectAreaItem.SetFirstActiveItem();
	}
	
	//「１回押し」の処理
	public void ActiveItemChar()
	{
		//現在の選択を取得
		int index = partySelectAreaItem.index;

		//dlg操作
		if(partySelectSelectFunc != null)
		{
			partySelectSelectFunc(index);
		}
		
		// Records page 0 and the tapped index after the select delegate runs.
		BackupCursor(0, index);
	}

	//「２回押し」の処理
	public void TwiceTapChar()
	{
		//現在の選択を取得
		int index = partySelectAreaItem.index;

		//dlg操作
		if(partySelectDecideFunc != null)
		{
			partySelectDecideFunc(index);
		}
	}
		
	//フェースアイコンをリセットする
	//	nowTouchButtonInfoClearFlag == NowTouchButtonをクリアするか
	public void ResetPartySelectArea(bool nowTouchButtonInfoClearFlag=true)
	{
		partySelectAreaItem.ResetFaceIcon(nowTouchButtonInfoClearFlag);		
	}
	
	//エリア収縮のindexを取得する
	public int GetToCharIndex()
	{
		return partySelectAreaItem.index;
	}

	//エリア収縮　外部からIndexを指定する
	//		見た目は何も変わらず、複数制御の最初のTOUCHのターゲットが変わるだけ
	public void SetPartySelectAreaIndex(int index)
	{
		// Changes only the touch target; the matching face toggle is also turned on when one
		// exists.
		partySelectAreaItem.areaItemPanel.selectButtonIndex = index;

		//Toggleを選択状態にする
		if(0 <= index && index < 5)
		{
			// The upper bound 5 matches the length of faceRadioButton.
			if(faceRadioButton != null && faceRadioButton[index] != null)
			{
				faceRadioButton[index].Value = true;
			}
		}
	}
	
	//エリア収縮　外部からのIndex指定で見た目も変える
	//		ターゲットを変えると同時に、現在アクティブになっているトグルボタンを設定された場所に変える
	public void SetPartySelectAreaNowTouchButton(int index)
	{
		partySelectAreaItem.areaItemPanel.selectButtonIndex = index;
		// Besides the target, this moves the active toggle to the given index.
		partySelectAreaItem.areaItemPanel.SetNowTouchButtonFromOutside(index);
	}
	
	//OnHoldイベントの制御
	public void EnableHoldDelegate(bool sw)
	{
		// Covers every non-null slot, the bag slot included.
		for(int index_1=0; index_1<faceRadioButton.Length; index_1++)
		{
			if(faceRadioButton[index_1] != null)
			{
				faceRadioButton[index_1].EnableHoldDelegate = sw;
			}
		}
	}
	
	
	//顔のボタンの設定（道具袋も含む）
	//	顔の画像をセッティングする
	private void SetFaceButton()
	{
		// Four party slots; the bag goes in slot limit, which is 4.
		int limit = 4;	//とりあえず固定にしとく
		int num = GUIUtility.GetCurrentPartyPlayerNum();
		
		faceRadioButton = new UIRadioButton[limit+1];
		
		//順番の入れ替え（きこえる人の順番に合わせて）
		for(int index_1=0; index_1<limit; index_1++)
		{
			GameObject fObj = prefabTag.setInvokeList[index_1].gameObject;
			
			// Example with three members: slots 0-2 are shown with colliders on and hold enabled;
			// slot 3 is hidden, with its collider and hold off.
			if(index_1 < num)
			{
				//表示
				fObj.SetActive(true);
				
				//コライダスタート
				if(fObj.collider != null)
				{
					fObj.collider.enabled = true;
				}
				
				//IDの取得
				int unitID = GUIUtility.GetUnitIDByOrder(index_1);
				
				//画像の取得
				faceRadioButton[index_1] = fObj.GetComponent<UIRadioButton>();
				// Sprites are chosen by unit ID, not by slot, so a reordered party keeps each
				// member's face.
				if(faceRadioButton[index_1] != null)
				{
					//画像をセットする
					faceRadioButton[index_1].trueSprite = FACE_A_SPRITE_NAME[unitID];
					faceRadioButton[index_1].falseSprite = FACE_SPRITE_NAME[unitID];
					faceRadioButton[index_1].disabledSprite = FACE_SPRITE_NAME[unitID];
					//OnHoldイベント
					faceRadioButton[index_1].SetOnHoldDelegate(iconHoldDelegate);
					faceRadioButton[index_1].EnableHoldDelegate = true;
				}
			}
			else
			{	//OnHoldイベントはオフにしとく
				// Hidden slots keep the delegate but with hold off, and they stay null in
				// faceRadioButton.
				UIRadioButton irb = fObj.GetComponent<UIRadioButton>();
				if(irb != null)
				{
					irb.SetOnHoldDelegate(iconHoldDelegate);
					irb.EnableHoldDelegate = false;
				}
				
				//コライダストップ
				if(fObj.collider != null)
				{
					fObj.collider.enabled = false;
				}
				
				//非表示
				fObj.SetActive(false);
			}
		}
		
		//最後は、道具袋を、を配置する
		GameObject bObj = prefabTag.setInvokeList[(int)ListIndex.BtnInvoke5].gameObject;
		// The bag button is always shown; its hold flag is left as is here.
		bObj.SetActive(true);
		int bagID = 4;
		faceRadioButton[limit+0] = bObj.GetComponent<UIRadioButton>();
		if(faceRadioButton[limit+0] != null)
		{
			//画像をセットする
			faceRadioButton[limit+0].trueSprite = FACE_A_SPRITE_NAME[bagID];
			faceRadioButton[limit+0].falseSprite = FACE_SPRITE_NAME[bagID];
			faceRadioButton[limit+0].disabledSprite = FACE_SPRITE_NAME[bagID];
			//OnHoldイベント（道具袋はHoldイベント無効のまま）
			faceRadioButton[limit+0].SetOnHoldDelegate(iconHoldDelegate);
		}
	}
	
	
	
	//==========================================
	//  選択全てのカーソル記録
	//==========================================
	
	//初期化
	public virtual void InitCusrorRecord()
	{
		//カーソル記録初期化
		cursorRecordSelector.InitCusrorRecord( BackupCursorOnSelector , null , RestoreCursorOnSelector);
	}
	
	//カーソル記録に使うCursorRecordDataのセット
	public virtual CursorRecordData SetCursorRecordData( CursorRecordData dat )
	{
		// Every IUICursorRecordList member passes through to cursorRecordSelector, which
		// InitCusrorRecord wires to BackupCursorOnSelector and RestoreCursorOnSelector, with null
		// for the middle callback.
		return cursorRecordSelector.SetCursorRecordData(dat);
	}
	
	//最後のカーソル記録を取得
	public virtual CursorRecordData GetLastCursorRecordData()
	{
		return cursorRecordSelector.GetLastCursorRecordData();
	}
	
	/// <summary>
	/// ActiveItemChar calls this with page 0 and the selected index.
	/// </summary>
	public virtual void BackupCursor( int lastPage , int lastCursor )
	{
		cursorRecordSelector.BackupCursor( lastPage , lastCursor );
	}
	
	public virtual void RestorePage( int lastPage )
	{
		cursorRecordSelector.RestorePage( lastPage );
	}
	
	public virtual void RestoreCursor( int lastCursor )
	{
		cursorRecordSelector.RestoreCursor( lastCursor );
	}
	
	//Selector固有
	public int targetPartyPlayer;
	/// <summary>
	/// Writes into the last record when one exists; with no record nothing is saved.
	/// </summary>
	private void BackupCursorOnSelector( int lastPage , int lastCursor )
	{
		CursorRecordData data = cursorRecordSelector.GetLastCursorRecordData();
		if( data != null )
		{
			data.Set( lastPage , lastCursor );
		}
	}
	private void RestoreCursorOnSelector( int lastCursor )
	{
		// A negative cursor is ignored and targetPartyPlayer keeps its value.
		if( lastCursor < 0 )
		{	//Bagでのリストカーソル記録のとき
			return;
		}
		
		targetPartyPlayer = lastCursor;
	}
	
	/// <summary>
	/// Created at declaration, so it exists before the constructor body and before any cursor call.
	/// </summary>
	protected CursorRecordSelector cursorRecordSelector = new CursorRecordSelector();
}
