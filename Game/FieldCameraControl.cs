/*
 * Turns touches on two input buttons, one on an upper panel and one on the lower camera panel
 * window, into camera rotation values written to camctrl.unityControl. The Start coroutine waits
 * until the lower window exists, adds the input components, measures both touch rectangles, wires
 * the press, drag and click callbacks, and hides both panels. The handlers share the mode field,
 * so only one of upper and lower drives the camera at a time. A lower press widens the lower touch
 * box, speeds up vertical rotation and starts the panel animation, and ResetMode undoes all three.
 * Autorun mode instead keeps the panel animated over a full-screen box.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class FieldCameraControl : MonoBehaviour
{
	// ********************************************************************** //
	// public variables.
	// ********************************************************************** //
	// モード.
	public enum Mode
	{
		None = 0,		// タッチなし.
		Upper,			// 上.
		Lower,			// 下.

		Num,			// モードの数.
	}

	// 視点.
	public enum ViewMode
	{
		/// <summary>
		/// The numeric value indexes UPPER_BOXPARAM_TABLE, so this order must match the table's
		/// rows.
		/// </summary>
		ThirdPersonView,
		FirstPersonView,
	}

	// ノーマルモード時の視点上下回転移動速度.
	const float ROTATION_SPEED_DEFAULT_X = 30f;



	// ********************************************************************** //
	// private variables.
	// ********************************************************************** //
	private UIInputButton	buttonUpper;	// 上画面用ボタン.
	private UIInputButton	buttonLower;	// 下画面用ボタン.
	private UIButtonTween	buttonTween;	// 下画面用ボタンアニメパネル.

	[SerializeField]
	public GameObject		upperCameraPanel;	// 上画面用ボタンを入れているパネル.

	[SerializeField]
	public CameraLowerPanelWindow lowerCameraPanel;	// 下画面用ボタンを入れているパネル.
	/// <summary>
	/// Held in base GUI coordinates; ContainsDefaultButton converts the touch position into the
	/// same space before testing it.
	/// </summary>
	[SerializeField]
	public Rect				lowerDefaultButtonArea;	// 左下ボタンの判定領域.

	// 入力タッチIDの無効値.
	const int				UPPER_METHOD_ID_INVALID = ( -1 );
	const int				LOWER_METHOD_ID_INVALID = ( -1 );

	private int				upperMethodID = UPPER_METHOD_ID_INVALID;	// 上画面入力中のタッチID.
	/// <summary>
	/// Set to the touch that starts lower mode and reset to -1 by ResetMode; while it is set, the
	/// lower handlers ignore events from any other touch.
	/// </summary>
	private int				lowerMethodID = LOWER_METHOD_ID_INVALID;	// 下画面入力中のタッチID.

	[SerializeField]
	public float			lowerAnimeDelayTime = 0.5f;		// 下段パネルアニメーション再生が始まるまでの遅延時間.
	/// <summary>
	/// Counts down in Update from lowerAnimeDelayTime. On reaching zero it blends the
	/// CameraBtn_Active clip on the lower button once, and SetLowerAnimation(false) zeroes it so a
	/// pending blend is dropped.
	/// </summary>
	private float			lowerAnimeTimer = 0f;			// 下段パネルアニメーション再生までの残り時間.

	// パネルサイズが違うため.
	// 依存するとサイズ差異が発生するため保持し、代用する.
	private Vector3			lowerDefaultBoxCenter;		// 下部ボタンのタッチ領域中心位置 default.
	/// <summary>
	/// Captured in Start after the collider was adjusted. Default restores them and Wide grows from
	/// them, so repeated widening never compounds.
	/// </summary>
	private Vector3			lowerDefaultBoxSize;		// 下部ボタンのタッチ領域サイズ default.

	// 下部ボタンのタッチ領域範囲.
	// 外側へ広げるため、
	// 拡張し何回もボタンを拡張しないために制限を作成.
	private LowerInputArea	lowerInputArea;				// 下部タッチ領域の制限.

	/// <summary>
	/// While true, ResetMode leaves the lower animation and the Full area in place, and
	/// OnLowerPress skips widening and the speed change.
	/// </summary>
	private bool			autorunMode;	// 自動移動中か.




	// ********************************************************************** //
	// about touch area.
	// ********************************************************************** //
	// Touch input area.
	private Rect			upperArea;	// 上カメラ用タッチ領域.
	/// <summary>
	/// Both rectangles are in the space BoxColliderToRect produces and are tested against
	/// UICamera.lastTouchPosition, so they must be recomputed whenever a collider changes.
	/// </summary>
	private Rect			lowerArea;	// 下カメラ用タッチ領域.

	// To find target. for lower.
	private Vector2			oldCameraPosition;
	// mode touched.
	private Mode			mode;

	// scale values
	private float			moveScale;	// タッチパネル座標 => ピクセル座標スケール.
	/// <summary>
	/// Set when a lower press starts inside lowerDefaultButtonArea, and cleared when a drag leaves
	/// that area or on click; only a click with it still set triggers rot_back.
	/// </summary>
	private bool			isDefaultButtonPress;


	/// <summary>
	/// Raised to 90 while a non-autorun lower touch is held and restored by ResetMode, so those
	/// transitions overwrite a value given through SetRotationAngleSpeed.
	/// </summary>
	public float rotationAngleSpeedX = ROTATION_SPEED_DEFAULT_X;		// 視点上下回転移動速度.縦方向.
	public float rotationAngleSpeedY = 100f;							// 視点上下回転移動速度.横方向.

	/// <summary>
	/// 上カメラ割り当て情報パラメータ.
	/// ゲームオブジェクトを用いないで、
	/// 情報を設定するようにしたので
	/// 構造体を作成.
	/// </summary>
	[Serializable]
	struct BoxParam
	{
		public Vector3	center;			// ヒットボックスの中心座標.
		public Vector3	size;			// ヒットボックスのサイズ.

		/// <summary>
		/// 構造体初期化.
		/// </summary>
		/// <param name="c">ボックス中心座標.</param>
		/// <param name="s">ボックスサイズ.</param>
		public BoxParam( Vector3 c, Vector3 s )
		{
			center	= c;
			size	= s;
		}
	}

	/// <summary>
	/// 上画面カメラの割り当て情報.
	/// </summary>
	/// <remarks>
	/// ゲームオブジェクトにコンポーネントで割り当ててたのを
	/// 中心、サイズでパラメータを定義.
	/// </remarks>
	private static readonly BoxParam[] UPPER_BOXPARAM_TABLE = new BoxParam[ 2 ]
	{
		new BoxParam( new Vector3(0f, 250f), new Vector3(640f, 460f, 0f) ),		// ThirdPersonView.
		new BoxParam( new Vector3(0f, 0f), new Vector3(640f, 960f, 0f) )		// FirstPersonView.
	};


	/// <summary>
	/// 下部入力エリア割り当て.
	/// </summary>
	/// <remarks>
	/// 下部エリアを拡張するため、
	/// 拡張不要を含めて区分できるようにした.
	/// </remarks>
	private enum LowerInputArea {
		/// <summary>
		/// None is only the starting value set in Start, so the first SetLowerInputArea call always
		/// applies.
		/// </summary>
		None = 0,				// 入力エリア設定なし.

		Default,				// default.
		Wide,					// 上方向に広げる.
		/// <summary>
		/// A 640 by 960 box centred on the parent's origin, used while autorun is on.
		/// </summary>
		Full
	}



	// ********************************************************************** //
	// public methods.
	// ********************************************************************** //
	/// <summary>
	/// 現在のカメラモードを返す.
	/// </summary>
	/// <returns>カメラモード.</returns>
	public Mode GetMode()
	{
		return mode;
	}

	/// <summary>
	/// Load, IsLoaded and CreateStart forward to the lower panel window; FieldController calls them
	/// in that order during its start-up.
	/// </summary>
	public void Load()
	{
		lowerCameraPanel.Load();
	}

	public bool IsLoaded { get { return lowerCameraPanel.IsLoaded; } }

	public void CreateStart()
	{
		lowerCameraPanel.CreateStart();
	}

	public void SetRotationAngleSpeed(Vector2 speed) {
		rotationAngleSpeedX = speed.x;
		rotationAngleSpeedY = speed.y;
	}

	public void ShowUpper( bool show )
	{
		// Cancels an active upper touch first, so mode does not stay Upper once its button is
		// hidden.
		if ( !show ) {
			CancelUpperMode();
		}
		buttonUpper.gameObject.SetActive( show );
	}

	public void ShowLower( bool show )
	{
		if ( !show ) {
			// Passes true so the panel tweens stop at once before the panel is deactivated.
			CancelLowerMode( true );
		}
		lowerCameraPanel.gameObject.SetActive( show );
	}

	public void SetAutoRunMode( bool autorun ) {
		autorunMode = autorun;
		// Unlike a lower touch, autorun leaves rotationAngleSpeedX unchanged.
		if ( autorun ) {
			SetLowerAnimation( true, false );
			SetLowerInputArea( LowerInputArea.Full );
		}
		else {
			SetLowerAnimation( false, false );
			SetLowerInputArea( LowerInputArea.Default );
		}
	}


	// ********************************************************************** //
	// private methods.
	// ********************************************************************** //
	private System.Collections.IEnumerator Start()
	{
		// Touch panel axis scale.
		moveScale = 2.25f / UnityEngine.Screen.width;

		// lowerArea 初回切り替え用.
		lowerInputArea = LowerInputArea.None;

		// Waits a frame at a time until the lower window is created, because its windowInstance
		// receives the input components below.
		while ( !lowerCameraPanel.IsCreateWindow ) {
			yield return 0;
		}

		// Add input component on start.
		buttonUpper						= upperCameraPanel.AddComponent<UIInputButton>();
		Debug.Assert( buttonUpper != null );

		buttonLower						= lowerCameraPanel.windowInstance.AddComponent<UIInputButton>();
		Debug.Assert( buttonLower != null );

		// The tween targets the same window instance, children included, and is triggered on
		// press, so the whole panel reacts when touched.
		buttonTween						= lowerCameraPanel.windowInstance.AddComponent<UIButtonTween>();
		buttonTween.tweenTarget			= lowerCameraPanel.windowInstance;
		buttonTween.trigger				= AnimationOrTween.Trigger.OnPressTrue;
		buttonTween.includeChildren		= true;

		// 上、下 それぞれにTouch領域を設定.
		// 計算めんどうなので、透過で調整します.
		upperArea						= BoxColliderToRect( ( BoxCollider ) buttonUpper.collider );

		// The center drops by 10 and the height grows by 20, which keeps the top edge and extends
		// the bottom edge by 20. For example, center y 0 with height 100 spans -50..50 and becomes
		// center -10 with height 120, spanning -70..50.
		BoxCollider box_lower			= ( BoxCollider ) buttonLower.collider;
		Vector3 center					= box_lower.center;
		center.y			-= 10f;
		box_lower.center				= center;

		Vector3 size					= box_lower.size;
		size.y				+= 20f;
		box_lower.size					= size;

		lowerArea						= BoxColliderToRect( box_lower );
		// These adjusted values, not the prefab's own, become the Default area.
		lowerDefaultBoxCenter			= box_lower.center;
		lowerDefaultBoxSize				= box_lower.size;

		// イベントイベント登録.
		buttonUpper.PressMethod			= OnUpperPress;
		buttonUpper.DragMethod			= OnUpperDrag;
		buttonLower.PressMethod			= OnLowerPress;
		buttonLower.ClickMethod			= OnLowerClick;
		buttonLower.DragMethod			= OnLowerDrag;

		// Both panels start hidden; ShowUpper and ShowLower reveal them.
		lowerCameraPanel.gameObject.SetActive( false );
		buttonUpper.gameObject.SetActive( false );
	}

	private void Update()
	{
		// 最後にタッチが離されたときにmodeをNoneに戻す.
		if ( Input.touchCount == 0 ) {
			// ゴミ(0,640)で、(0,720) のタッチが押された判定が
			// 残る場合がある、解消のための処置.
			CancelLowerMode( false );
		}

		// 下部ボタンアニメーション開始.
		if ( lowerAnimeTimer > 0f ) {
			// At 60 frames per second, the default 0.5 second delay fires after about 30 frames.
			lowerAnimeTimer -= Time.deltaTime;
			if ( lowerAnimeTimer <= 0f ) {
				buttonLower.animation.Blend( "CameraBtn_Active" );
			}
		}



	}

	/// <summary>
	/// 上下時点モード切替時に呼ばれる上画面入力エリアの更新.
	/// </summary>
	/// <param name="mode">0:三人称、1:一人称.</param>
	public void UpdateUpperCameraArea( ViewMode mode )
	{
		// Re-adds the input button if it is missing, so this can run before Start has added it.
		if ( upperCameraPanel.GetComponent< UIInputButton >() == null ) {
			buttonUpper = upperCameraPanel.AddComponent< UIInputButton >();
		}

		BoxCollider box = (BoxCollider)buttonUpper.collider;
		// ThirdPersonView (0) gives a 640 by 460 box centred at y 250, spanning localPosition.y+20
		// to +480 before conversion. FirstPersonView (1) covers 640 by 960 around the origin.
		box.center = UPPER_BOXPARAM_TABLE[ ( int ) mode ].center;
		box.size = UPPER_BOXPARAM_TABLE[ ( int ) mode ].size;

		upperArea = BoxColliderToRect( box );
	}



	//================================================================================
	// about touch.
	//================================================================================

	// 上カメラ制御.
	private void OnUpperPress( bool isPressed ) {
		if ( CheckUpperInputBlock() ) {
			return;
		}

		// A press only enters Upper from None; a press while Lower is active is ignored.
		if ( isPressed ) {
			switch ( mode ) {
			case Mode.None:
				SetMode( Mode.Upper );
				// Seeds the drag origin, so the first drag measures from the press point.
				oldCameraPosition = UICamera.lastTouchPosition;
				break;
			}
		} else {
			CancelUpperMode();
		}
	}

	private void OnUpperDrag( Vector2 delta ) {
		if ( CheckUpperInputBlock() ) {
			return;
		}

		switch ( mode ) {
		case Mode.Upper:
			if ( upperArea.Contains( UICamera.lastTouchPosition ) ) {
				// 上カメ移動処理が検出された場合の処置.
				MoveViewDirection( UICamera.lastTouchPosition, true, true);
			}
			// Updated even when the touch is outside upperArea, so sliding back in does not apply
			// the distance moved outside as one jump.
			oldCameraPosition = UICamera.lastTouchPosition;
			break;
		}
	}

	private void CancelUpperMode() {
		if ( mode == Mode.Upper ) {
			ResetMode();
		}
	}

	/// <summary>
	/// Blocks when a touch ID is recorded and the current event comes from a different touch.
	/// </summary>
	private bool CheckUpperInputBlock() {
		if ( ( upperMethodID != UPPER_METHOD_ID_INVALID ) &&
			(upperMethodID != UICamera.currentTouchID ) ) {
			return true;
		}
		return false;
	}



	// Lower Cam control.
	private void OnLowerPress( bool isPressed ) {
		if ( CheckLowerInputBlock() ) {
			return;
		}

		if ( isPressed ) {
			switch ( mode ) {
			case Mode.None:
				SetMode( Mode.Lower );
				oldCameraPosition       = UICamera.lastTouchPosition;
				// Recording the ID makes events from any other finger be ignored until ResetMode
				// clears it.
				lowerMethodID		    = UICamera.currentTouchID;
				// 左下ボタンを押されたか判定.
				if ( ContainsDefaultButton() ) {
					isDefaultButtonPress = true;
				}

				if ( !autorunMode ) {
					// アニメーション表示開始.
					// 再生タイミングは遅延処理を挟んで実施.
					SetLowerAnimation( true, false );
					// タッチエリア拡張.
					SetLowerInputArea( LowerInputArea.Wide );

					// Triples vertical rotation speed from the default 30 while the touch is held.
					rotationAngleSpeedX = 90;
				}
				break;
			}
		} else {
			// A release only ends Lower mode; a release while Upper is active does nothing here.
			switch ( mode ) {
			case Mode.Lower:
				CancelLowerMode();
				break;
			}
		}
	}

	// ドラッグ動作の影響を抑制するためにClick処置を追加し、
	// タップ(離した時の動作)で移動操作の動作モードを解除する.
	private void OnLowerClick() {
		if ( CheckLowerInputBlock() ) {
			return;
		}
		// rot_back is set only when the touch both started and ended on the default button.
		if ( isDefaultButtonPress ) {
			if ( ContainsDefaultButton() ) {
				camctrl.unityControl.rot_back = true;	//カメラ向き戻し操作処理.
			}
			isDefaultButtonPress = false;
		}

		switch ( mode ) {
		case Mode.Lower:
			CancelLowerMode();
			break;
		}
	}

	private void OnLowerDrag( Vector2 delta ) {
		if ( CheckLowerInputBlock() ) {
			return;
		}

		switch ( mode ) {
		case Mode.Lower:
			// [指摘報告][FIX] 下画面ボタンの上にスティックがかかると、移動後回転しない、スティックパネル外でボタンが生きてしまっている.
			if ( isDefaultButtonPress && !ContainsDefaultButton() ) {
				isDefaultButtonPress = false;
			}

			if ( lowerArea.Contains( UICamera.lastTouchPosition ) ) {
				// 下カメ移動処理が検出された場合の処理.
				MoveViewDirection( UICamera.lastTouchPosition, true, true);
			}
			oldCameraPosition = UICamera.lastTouchPosition;

			break;
		}
	}

	/// <summary>
	/// Only ShowLower passes true; Update and the touch handlers use the animated stop.
	/// </summary>
	private void CancelLowerMode( bool stopAnimImmediate = false ) {
		if ( mode == Mode.Lower ) {
			ResetMode( stopAnimImmediate );
		}
	}


	private bool CheckLowerInputBlock() {
		if ( ( lowerMethodID != LOWER_METHOD_ID_INVALID ) &&
			(lowerMethodID != UICamera.currentTouchID ) ) {
			return true;
		}
		return false;
	}

	private bool ContainsDefaultButton() {
		if ( CheckLowerInputBlock() ) {
			return false;
		}

		// Converts the touch from real screen coordinates back to base GUI coordinates, the
		// reverse of BoxColliderToRect, so it can be compared with lowerDefaultButtonArea.
		Vector2 pos = UICamera.lastTouchPosition;
		TouchInputEventBase.ConvertRealToBasePos( ref pos, pos );
		TouchInputEventBase.ConvertAxisUnityToGUI( ref pos, pos );
		return lowerDefaultButtonArea.Contains( pos );
	}

	private void SetLowerAnimation( bool play, bool immediate ) {
		if ( play ) {
			lowerCameraPanel.StartAnimation( immediate );
			lowerAnimeTimer = lowerAnimeDelayTime;
		}
		else {
			lowerCameraPanel.StopAnimation( immediate );
			lowerAnimeTimer = 0;
		}
	}

	private void SetLowerInputArea( LowerInputArea area )
	{
		// Returns early when unchanged, so a second Wide request does not rebuild the box.
		if ( lowerInputArea == area ) {
			return;
		}

		BoxCollider box = (BoxCollider)buttonLower.collider;

		switch ( area ) {
		case LowerInputArea.Default:
			box.center			= lowerDefaultBoxCenter;
			box.size			= lowerDefaultBoxSize;
			break;

		case LowerInputArea.Wide:
			box.center			= lowerDefaultBoxCenter;

			// Keeps the current z, sets x to the default width and doubles the default height
			// around the default center. A default height of 120 becomes 240, reaching 60 past
			// each original edge.
			Vector3 size		= box.size;
			// サイズ上下幅とx,yで違うためxに代入の置き換え.
			size.x				= lowerDefaultBoxSize.x;
			size.y				= lowerDefaultBoxSize.y * 2;
			box.size			= size;
			break;

		case LowerInputArea.Full:
			// Negating the local position cancels it in BoxColliderToRect, so the rect starts at
			// (-320, -480) with size 640 by 960 before conversion.
			box.center			= new Vector3( -box.transform.localPosition.x, -box.transform.localPosition.y, -box.transform.localPosition.z );
			box.size			= new Vector3( 640f, 960f, 0 );
			break;
		}

		// Refreshes lowerArea so drag tests match the new collider.
		lowerArea				= BoxColliderToRect( box );
		lowerInputArea			= area;
	}


	/// <summary>
	/// 現在のmodeを切り替えます.
	/// </summary>
	/// <param name="m"></param>
	private void SetMode( Mode m ) {
		// Ends the old mode first, so leaving Lower restores its area, speed and animation before
		// the new mode is stored.
		if ( mode != m ) {
			// 現在のmodeを終了して、切り替えます.
			ResetMode();
		}

		mode = m;
	}

	// modeをリセット.
	private void ResetMode( bool stopAnimImmediate = false ) {
		switch ( mode ) {
		case Mode.Lower:
			if ( !autorunMode ) {
				SetLowerAnimation( false, stopAnimImmediate );
				SetLowerInputArea( LowerInputArea.Default );
				rotationAngleSpeedX = ROTATION_SPEED_DEFAULT_X;
			}
			// Cleared even in autorun, so any finger can start the next lower touch.
			lowerMethodID = LOWER_METHOD_ID_INVALID;
			break;
		}

		mode = Mode.None;
	}



	/// <summary>
	/// 視点移動操作処置.
	/// タッチ位置から、上下、横の移動量算出し視点移動.
	/// </summary>
	private void MoveViewDirection( Vector2 pos, bool hEnable, bool vEnable ) {
		// The axes are swapped: moveValue.y holds the horizontal drag and moveValue.x the vertical
		// one. On a 1080-pixel-wide screen moveScale is about 0.00208, so a 100-pixel drag right
		// gives moveValue.y 20.8 and roth -4.17. A 100-pixel drag up at speed 30 gives moveValue.x
		// -6.25 and rotv 1.25.
		Vector2 diff = ( pos - oldCameraPosition );
		Vector2 moveValue = Vector2.zero;

		if ( hEnable ) {
			moveValue.y = diff.x * moveScale * rotationAngleSpeedY;	// Horizontal.
		}
		if ( vEnable ) {
			moveValue.x = -diff.y * moveScale * rotationAngleSpeedX;	// Upper/Lower.
		}

		// roth and rotv are overwritten on each drag, not accumulated.
		camctrl.unityControl.roth = -moveValue.y * 0.2f;
		camctrl.unityControl.rotv = -moveValue.x * 0.2f;
	}



	/// <summary>
	/// Builds the lower-left corner from the transform's localPosition plus the collider center
	/// minus half the size, then converts it into the same space as touch positions.
	/// </summary>
	private Rect BoxColliderToRect( BoxCollider box ) {
		var r =  new Rect( box.transform.localPosition.x + box.center.x - box.size.x * 0.5f,
		                   box.transform.localPosition.y + box.center.y - box.size.y * 0.5f,
		                   box.size.x, box.size.y );
		TouchInputEventBase.ConvertAxisGUIToUnity( ref r, r );
		TouchInputEventBase.ConvertBaseToRealRect( ref r, r );
		return r;
	}
}
