/*
 * Holds the auto panel, the button panel and the camera control of the field UI, and switches them
 * between controller types. The Start coroutine calls Load on all three and waits until each
 * reports IsLoaded, then sets Type to None. Setting Type runs ChangeType, which creates the parts
 * once through LoadResource, passes the new type to both panels and then locks their input.
 */
using UnityEngine;
using System.Collections;

public class FieldController : MonoBehaviour
{
	public AutoPanelWindow _autoPanelWindow;
	public ButtonPanelWindow _buttonPanelWindow;
	public FieldCameraControl _cameraControl;

	// 現在のタイプ.
	private FieldControllerType _type = FieldControllerType.Invalid;

	// [property] 自動パネル
	public AutoPanelWindow AutoPanel
	{
		get
		{
			return _autoPanelWindow;
		}
	}


	// [property] ボタンパネル.
	public ButtonPanelWindow ButtonPanel
	{
		get
		{
			return _buttonPanelWindow;
		}
	}


	// [property] カメラ操作.
	public FieldCameraControl CameraControl
	{
		get
		{
			return _cameraControl;
		}
	}


	// [property] タイプ.
	public FieldControllerType Type
	{
		get
		{
			return _type;
		}

		set
		{
			// ChangeType stores _type itself before locking input; this line then stores the same
			// value again.
			if ( _type != value ) {
				ChangeType( value );
				_type = value;
			}
		}
	}


	private void Awake()
	{
	}

	private IEnumerator Start()
	{
		// 各機能初期化.

		AutoPanel.Load();
		ButtonPanel.Load();
		CameraControl.Load();

		while ( !AutoPanel.IsLoaded ||
		        !ButtonPanel.IsLoaded ||
				!CameraControl.IsLoaded ) {
			yield return 0;
		}

		// 初期提示.
		Type = FieldControllerType.None;
	}

	/// <summary>
	/// フィールド操作の有効/無効.
	/// </summary>
	/// <param name="on">オン/オフ.</param>
	public void SetInputLock( bool on )
	{
		// Because ChangeType stores the new type first, a switch to None leaves the panels'
		// InputLock unchanged.
		if ( Type == FieldControllerType.None ) {
			return;
		}
		AutoPanel.InputLock = on;
		ButtonPanel.InputLock = on;
	}



	/// <summary>
	/// タイプ切り替え.
	/// </summary>
	/// <param name="newType">新しいタイプ.</param>
	private void ChangeType( FieldControllerType newType )
	{
		if ( Type == newType ) {
			return;
		}

		UIDebug.Log( string.Format( "FieldController.ChangeType {0} -> {1}", ( int ) Type, ( int ) newType ) );

		// 必要なリソースを読み込む.
		LoadResource( newType );

		// 自動移動パネルを変える.
		AutoPanel.SetButtonPanelType( newType );

		// ボタンパネルを変える.
		ButtonPanel.SetButtonPanelType( newType );

		_type = newType;

		// 移動中に操作できない方がいいケースが多い.
		SetInputLock( true );
	}

	public bool IsLoaded { get; private set; }



	/// <summary>
	/// 必要なリソースをロードする.
	/// </summary>
	/// <param name="type">指定するタイプ.</param>
	private void LoadResource( FieldControllerType type )
	{
		if ( type == FieldControllerType.Invalid ) {
			return;
		}

		// 初回のみ作成を行う.
		if ( !IsLoaded ) {
			AutoPanel.CreateStart();
			ButtonPanel.CreateStart();
			CameraControl.CreateStart();
			IsLoaded = true;
		}
	}
}
