/*
 * Runs a slide-out tab of shortcut icons that opens and closes by flick or by tapping the tab
 * button. Flick and button input are queued in inputData, and LateUpdate applies at most one per
 * frame, button first, through OnFlick, while ForceOpenClose calls OnFlick directly. Opening
 * counts the icons whose display check passes, lays them out, plays the tween for that count and
 * stores the count in tabStatus; closing plays the same tween back. Init must run first, since it
 * builds the icon table and binds the tab prefab's parts.
 */
using Debug = cpp.Debug;
using UnityEngine;

public class FlickTab : FieldControllButtonBase
{
	// ---------------------------------- //
	//  private enum.
	// ---------------------------------- //
	private enum FlickTabStatus
	{
		/// <summary>
		/// Open1 to Open4 equal the number of icons shown, so tabStatus doubles as the open width;
		/// Open and OpenMax alias 1 and 4.
		/// </summary>
		Close	= 0,
		Open1	= 1,
		Open2	= 2,
		Open3	= 3,
		Open4	= 4,

		OpenMax	= 4,
		Open	= 1,
	}

	private enum FlickTabInput
	{
		Button = 0,
		Flick,

		Num,
	}

	private class InputPriority
	{
		public FlickTabInput	type;
		public bool 			enable;
		public UIFlickDir		dir;

		public InputPriority	(FlickTabInput inp)
		{
			type	= inp;
			enable	= false;
			dir		= UIFlickDir.None;
		}
	}

	/// <summary>
	/// Holds indexes into several different lists (tweenList, positionList, setInvokeList,
	/// otherGameObjectList), so values repeat across groups.
	/// </summary>
	private enum ListIndex {
		MoveTween1		= 0,
		MoveTween2 		= 1,
		MoveTween3 		= 2,
		MoveTween4 		= 3,
		MoveOutTween	= 4,
		MarkRotateTween	= 5,
		MoveFPViewTween	= 6,
		Pos1			= 0,
		Pos2			= 1,
		Pos3			= 2,
		Pos4 			= 3,
		Pos5 			= 4,
		TabBtnInvoke	= 0,
		TabEdgeObj		= 0,
		Base2Obj		= 1,
	}

	private delegate bool ShortCutButtonCheckDispDelegate();

	const int OpenCooliderIndex  = ( int )ListIndex.Pos1;
	const int CloseCooliderIndex = ( int )ListIndex.Pos2;
	// ---------------------------------- //
	//  private func.
	// ---------------------------------- //

	[ SerializeField ] private FlickTabStatus			tabStatus		= FlickTabStatus.Close;
	[ SerializeField ] private PrefabChildTag			tag;
	[ SerializeField ] private ButtonPanelWindow		buttonPanel;
	[ SerializeField ] private FlickTabArea				flickTabAreaObject;
	[ SerializeField ] private GameObject        		flickTabObject;
	[ SerializeField ] private UITweener[]				flickTabTweenList;
	/// <summary>
	/// Array order is the priority: Button at index 0 wins over Flick when both arrive in one
	/// frame.
	/// </summary>
	private InputPriority[]	inputData	= new InputPriority[]	{
		new InputPriority (FlickTabInput.Button),	// Button Input.
		new InputPriority (FlickTabInput.Flick),	// flick Input.
	};


	// ---------------------------------- //
	//  public func.
	// ---------------------------------- //
	public void Init()
	{
		// Table order decides which icon takes the first free position on the tab.
		iconOnTabTBLX	= new ShortCutButtonData[] {
			new ShortCutButtonData( ButtonPanelWindow.BtnIndex.Loula,			IsEnableLoula),
			new ShortCutButtonData( ButtonPanelWindow.BtnIndex.Shincho,		IsEnableShincho),
			new ShortCutButtonData( ButtonPanelWindow.BtnIndex.KillerPanther,	IsEnableKillerPanther),
		};

		// Takes the button panel from FieldGUIManager.Controller, replacing any serialized value.
		buttonPanel					= FieldGUIManager.Controller.ButtonPanel;

		tag							= buttonPanel.GetFlickTabPrefabChildTag();
		flickTabObject				= tag.gameObject;
		flickTabTweenList			= tag.tweenList;
		flickTabAreaObject			= flickTabObject.GetComponent< FlickTabArea >();
		if ( flickTabAreaObject != null ) {
			// Flicks on the area arrive in SendFlickInputSuccess and are queued rather than
			// applied at once.
			flickTabAreaObject.SetOnFlickDelegate( SendFlickInputSuccess );
			flickTabAreaObject.SetFlickAreaUpdate( true );
		}

		SetIconOnFlickTab();		// アイコン再配置.
		SetFirstPersonViewDispObjs(false);

		tabStatus					= FlickTabStatus.Close;

		// Sets the tab button's invoke entry to FieldGUIManager.Get() with the method name
		// SendFlickTabMove and a delay of 0.
		UIButtonInvoke.SetInvokeParameter( tag.setInvokeList[ ( int )ListIndex.TabBtnInvoke ], FieldGUIManager.Get(), "SendFlickTabMove", 0f );
	}

	/// <summary>
	/// sw true opens and false closes; unlike queued input, this acts in the same call. quick uses
	/// PlayImmediate.
	/// </summary>
	public void ForceOpenClose( bool sw, bool quick = false )
	{
		UIFlickDir dir = UIFlickDir.Right;
		if(sw)
		{
			dir = UIFlickDir.Left;
		}

		// [FIX] 自動操作中にフリックタブが開いた状態になるとカメラモードと連動しなくなる.

		// 裏反転時処置.
		if ( flickTabAreaObject.IsMirrored() ) {
			// Left and right swap here, and OnFlick swaps them back.
			if ( ( int ) UIFlickDir.UpRight <= ( int ) dir && ( int ) dir <= ( int ) UIFlickDir.DownRight ) {
				// 左方向が必要な方向.(閉じる)
				dir = UIFlickDir.Left;
			} else if ( ( int ) UIFlickDir.DownLeft <= ( int ) dir && ( int ) dir <= ( int ) UIFlickDir.UpLeft ) {
				// 右方向が必要な方向.(開ける)
				dir = UIFlickDir.Right;
			}
		}
		// When mirrored, the swap above and the one in OnFlick cancel out, so a request to open
		// still opens. The range tests require the right-hand directions to be numbered
		// contiguously from UpRight to DownRight, and the left-hand ones from DownLeft to UpLeft.
		OnFlick(dir, quick);
	}


	private void SetFlickInput (FlickTabInput inp, UIFlickDir dir)
	{
		// Only the latest direction per input kind is kept; a second flick in one frame replaces
		// the first.
		inputData[(int)inp].enable	= true;
		inputData[(int)inp].dir		= dir;
	}
	private void ClearInputData ()
	{
		for ( int i = 0; i < inputData.Length; i++ ) {
			inputData[i].enable = false;
			inputData[i].dir    = UIFlickDir.None;
		}
	}
	private void UpdateFlickInputProcess ()
	{
		// 優先度の高いものから処置.
		for ( int i = 0; i < inputData.Length; i++ ) {
			// Stops at the first enabled entry, and ClearInputData then discards the rest, so a
			// flick is dropped when a button press is queued in the same frame.
			if ( inputData[i].enable ) {
				// 有効なものがあれば処置.
				OnFlick ( inputData[i].dir );
				break;
			}
		}
		ClearInputData();
	}

	public void LateUpdate ()
	{
		// 有効データがあれば処置を行う.
		UpdateFlickInputProcess();
	}

	public void SendFlickInputSuccess(UIFlickDir dir)
	{
		UIDebug.Log( "Flick Input is Success." );
		SetFlickInput (FlickTabInput.Flick, dir);
	}

	public void SendFlickTabMove()
	{
		UIDebug.Log( "Flick Button Input." );
		UIFlickDir dir				= UIFlickDir.Right;
		// A closed tab asks for Left (open), otherwise Right (close); when mirrored it is swapped
		// here so OnFlick's own swap restores it.
		if ( tabStatus == FlickTabStatus.Close) {
			dir						= UIFlickDir.Left;
		}
		if ( flickTabAreaObject.IsMirrored() ) {
			if ( dir == UIFlickDir.Right ) {
				dir					= UIFlickDir.Left;
			} else if ( dir == UIFlickDir.Left ) {
				dir					= UIFlickDir.Right;
			}
		}
		SetFlickInput (FlickTabInput.Button, dir);
	}

	// 外部からInput状態をクリアする.
	public void ClearInputStatus()
	{
		UIDebug.Log( "Clear Input Status." );
		if ( flickTabAreaObject != null ) {
			flickTabAreaObject.ClearInputStatus();
		}
	}

	private void OnFlick(UIFlickDir dir, bool quick = false)
	{
		// 裏反転時処置.
		if ( flickTabAreaObject.IsMirrored() ) {
			// For example, a mirrored UpRight flick becomes Left and so opens the tab.
			if ( (int)UIFlickDir.UpRight <= (int)dir && (int)dir <= (int)UIFlickDir.DownRight ) {
				// 左方向が必要な方向.(開ける)
				dir				= UIFlickDir.Left;
			} else if ( (int)UIFlickDir.DownLeft <= (int)dir && (int)dir <= (int)UIFlickDir.UpLeft ) {
				// 右方向が必要な方向.(閉じる)
				dir				= UIFlickDir.Right;
			}
		}

		// Each branch acts only from the opposite state, so repeated flicks in one direction do
		// nothing.
		switch ( dir ) {
		case UIFlickDir.UpRight:		// 右.
		case UIFlickDir.Right:			// 右.
		case UIFlickDir.DownRight:		// 右.

				UIDebug.Log("OnFlick:Right");
				if ( CloseAction () ) {
					MoveWindow ( false, 0, quick );
				}
				break;

		case UIFlickDir.DownLeft:		// 左.
		case UIFlickDir.Left:			// 左.
		case UIFlickDir.UpLeft:			// 左.

				UIDebug.Log("OnFlick:Left");
				int cnt					= 0;
				if ( OpenAction (ref cnt) ) {
					MoveWindow ( true, cnt, quick );
				}
				break;
		}
	}


	private bool OpenAction (ref int cnt)
	{
		bool on							= false;
		if ( IsClosed() ) {
			// Re-lays out the icons and uses the shown count as the open width; with no usable
			// icon the tab stays closed.
			cnt							= SetIconOnFlickTab();		// アイコン再配置.
			if ( cnt >= 1 ) {
				// 有効追加分がある場合.
				on						= true;
			} else {
				// 有効なアイコンがない場合.
				Debug.AssertMsg ( cnt != 0 ,"Icon is none.");
			}
		}
		return	on;
	}
	private bool CloseAction ()
	{
		bool on							= false;
		if ( IsOpened() ) {
			on							= true;
		}
		return	on;
	}

	private void MoveWindow (bool reqSw, int width = 0, bool quick = false)
	{
		if (reqSw) {
			// Widths outside 1 to 4 change nothing. The tween index is MoveTween1 plus width minus
			// 1, so 3 icons play MoveTween3 at index 2, with MarkRotateTween played alongside.
			if (1 <= width && width <= 4) {
				if(!quick)
				{
					flickTabTweenList [( int )ListIndex.MoveTween1 + width - 1].Play (reqSw);
					// tweenEvent 0：少ないアイコン表示の場合に右からスライドしているボードを回転させる
					flickTabTweenList[( int )ListIndex.MarkRotateTween].Play(reqSw);
				}
				else
				{
					flickTabTweenList [( int )ListIndex.MoveTween1 + width - 1].PlayImmediate (reqSw);
					// tweenEvent 1：少ないアイコン表示の場合に右からスライドしているボードを回転させる
					flickTabTweenList[( int )ListIndex.MarkRotateTween].PlayImmediate(reqSw);
				}

				// Opening switches the flick area to collider index Pos2 and enables the tab
				// object's collider; closing reverses both with Pos1.
				tabStatus			= (FlickTabStatus)width;
				flickTabAreaObject.SetFlickAreaCollider (( int )ListIndex.Pos2);
				flickTabObject.collider.enabled = true;
				UIDebug.Log("OpenWindow:"+width);
			}
		} else {
			// OnFlick closes with width 0, so the current open width picks the same tween that
			// opened the tab and plays it backwards.
			int w				= ( int )tabStatus;
			if (width > 0) {
				w				= width;
			}
			if (1 <= w && w <= 4) {
				if(!quick)
				{
					flickTabTweenList [( int )ListIndex.MoveTween1 + w - 1].Play (reqSw);
					flickTabTweenList[( int )ListIndex.MarkRotateTween].Play(reqSw);
				}
				else
				{
					// 2013/10/29 PlayIrm再生中に再生すると、正常再生しないため.
					// ２重処置をさけるため Activeを参照し有効時のみ実行するようにした.
					bool	onSwFlag = false;
					if ( ! flickTabObject.activeSelf ) {
						// 未提示なためPlayIrm再生後に非提示状態に戻す.
						onSwFlag = true;
						flickTabObject.SetActive(true);
					}

					flickTabTweenList [( int )ListIndex.MoveTween1 + w - 1].PlayImmediate (reqSw);
					flickTabTweenList[( int )ListIndex.MarkRotateTween].PlayImmediate(reqSw);

					if( onSwFlag ) {
						// 非提示追加処理.
						flickTabObject.SetActive(false);
					}
				}

				tabStatus			= FlickTabStatus.Close;
				flickTabAreaObject.SetFlickAreaCollider (( int )ListIndex.Pos1);
				flickTabObject.collider.enabled = false;
				UIDebug.Log("CloseWindow:"+w);
			}
		}
	}

	private bool IsOpened ()
	{
		bool sw				= false;
		// Open1 to Open4 all count as open, since each is at least Open (1).
		if((int)tabStatus >= ( int )FlickTabStatus.Open) {
			sw				= true;
		}
		return sw;
	}
	private bool IsClosed ()
	{
		bool sw				= false;
		if((int)tabStatus <= ( int )FlickTabStatus.Close) {
			sw				= true;
		}
		return sw;
	}

	private class ShortCutButtonData {
		public 	ButtonPanelWindow.BtnIndex			btnIndex;
		public	ShortCutButtonCheckDispDelegate		isEnableDisp;
		public ShortCutButtonData (ButtonPanelWindow.BtnIndex btnIdx, ShortCutButtonCheckDispDelegate chkDel)
		{
			btnIndex		= btnIdx;
			isEnableDisp	= chkDel;
		}
	}

	private ShortCutButtonData[]	iconOnTabTBLX;

	// アイコン置き換え(表示状態などを勘案して)
	private int SetIconOnFlickTab ()
	{
		int cnt				= 0;
		// Enabled icons fill positions 0, 1, 2 in table order, and disabled ones are placed at
		// Pos4 (index 3). With Loula hidden and the other two shown, Shincho goes to 0,
		// KillerPanther to 1 and Loula to 3, and the result is 2.
		for (int n = 0; n < iconOnTabTBLX.Length; n++ ) {
			if (IsEnableDispIcon (n)) {
				// cnt advances only when placement succeeds, so a missing button object leaves no
				// gap.
				if (SetDispIcon (cnt, iconOnTabTBLX[n].btnIndex)) {
					cnt++;
				}
			} else {
				SetDispIcon (( int )ListIndex.Pos4, iconOnTabTBLX[n].btnIndex);
			}
		}
		return cnt;
	}
	private bool IsEnableDispIcon (int tblIdx)
	{
		return iconOnTabTBLX[tblIdx].isEnableDisp();
	}
	/// <summary>
	/// Runs the same display checks without moving any icon.
	/// </summary>
	public int GetDispIconNum ()
	{
		int cnt				= 0;
		for (int n = 0; n < iconOnTabTBLX.Length; n++ ) {
			if (IsEnableDispIcon (n)) {
				cnt++;
			}
		}
		return cnt;
	}
	private bool SetDispIcon (int posIndex, ButtonPanelWindow.BtnIndex btn)
	{
		bool ret			= false;
		// Fails when the button is not in the table, its object is missing, or posIndex is outside
		// tag.positionList.
		int b				= SearchEnumIndex (btn);
		if(b >= 0) {
			GameObject obj	= GetButtonPanelWindowBtn (btn);
			if(obj != null && (0 <= posIndex && posIndex < tag.positionList.Length)) {
				obj.transform.localPosition	= tag.positionList[posIndex].localPosition;
				ret			= true;
			}
		}
		return	ret;
	}
	private int SearchEnumIndex (ButtonPanelWindow.BtnIndex btn)
	{
		int retIdx			= -1;
		for (int n = 0; n < iconOnTabTBLX.Length; n++ ) {
			if (iconOnTabTBLX[n].btnIndex == btn) {
				retIdx		= n;
				break;
			}
		}
		return retIdx;
	}

	private GameObject GetButtonPanelWindowBtn (ButtonPanelWindow.BtnIndex btn)
	{
		GameObject go		= null;
		if (buttonPanel != null) {
			// The BtnIndex value is used directly as the index into the panel's other-object list.
			go				= buttonPanel.GetOtherGameObjectList( ( int )btn );
		}
		return	go;
	}

	public void SetFirstPersonViewDispObjs(bool sw)
	{
		if (tag != null) {
			GameObject[] objList	= tag.otherGameObjectList;
			// true hides the tab edge object and turns off the flick collider; false restores
			// both, as Init does.
			if ( sw ) {
				objList[ ( int )ListIndex.TabEdgeObj ].SetActive( false );
				flickTabAreaObject.SetFlickCollider(false);
			} else {
				objList[ ( int )ListIndex.TabEdgeObj ].SetActive( true );
				flickTabAreaObject.SetFlickCollider(true);
			}
		}
	}

	private bool IsEnableLoula ()
	{
		bool ret			= false;
		// Each display check returns false while no button panel is set.
		if ( buttonPanel != null ) {
			ret					= buttonPanel.IsEnableDispLoulaButton();
		}
		return	ret;
	}
	private bool IsEnableShincho ()
	{
		bool ret				= false;
		if ( buttonPanel != null ) {
			ret					= buttonPanel.IsEnableDispShinchoButton();
		}
		return	ret;
	}
	private bool IsEnableKillerPanther()
	{
		bool ret				= false;
		if ( buttonPanel != null ) {
			ret					= buttonPanel.IsEnableDispKillerPantherButton();
		}
		return	ret;
	}

	// フリックタブのアイコン表示数の状態を通知.
	public void UpdateFlickTabStatus(int num)
	{
		// Acts only on an open tab and a non-negative count. Open at Open3 with num 2, the tab
		// closes instantly and reopens instantly, and OpenAction recounts the icons, so it ends at
		// Open2; num 0 leaves it closed.
		if ( num >= 0 && (int)tabStatus >= (int)FlickTabStatus.Open) {
			int curIconNum		= (int)tabStatus;
			if ( curIconNum != num ) {
				// 一時的に閉じて、有効アイコン数が1以上なら再度開ける.
				ForceOpenClose( false, true );
				if ( num > 0 ) {
					ForceOpenClose( true, true );
				}
			}
		}
	}
}
