/*
 * A window that is itself a GUIDelayWindow and runs open, close and enable logic directly on its
 * own gameObject and windowPrefabTag. Open and Close start a tween from tweenList by index, and
 * moveFlg stays set until the private MoveFinishCallback clears it, while openFlg flips
 * immediately. Colour changes go either through a 2D path over UIWidgets or a 3D path over
 * MeshRenderers, each with its own changer, selected by ColorChangeType. Open, Close,
 * MoveWindowAndFinished and SetEnable are virtual, so derived windows can replace how movement and
 * enabling happen.
 */
using UnityEngine;

public class AlchemyWindowBase : GUIDelayWindow
{
	/**開閉フラグ*/
	protected bool		openFlg;
	/**移動中フラグ*/
	protected bool		moveFlg;
	
	/**色変更処理クラス*/
	protected ColorChanger		colorChanger;
	/**色変更処理クラス3d*/
	protected ColorChanger3d	colorChanger3d;
	
	/**コンストラクタ*/
	public AlchemyWindowBase ()
	{
		openFlg = false;
		moveFlg = false;
		colorChanger = new ColorChanger();
		colorChanger3d = new ColorChanger3d();
	}

	/**表示・非表示設定*/
	public void SetActivity( bool activity)
	{
		this.gameObject.SetActive(activity);
	}
	
	/**有効化*/
	public virtual bool Open( int move_no = 0 )
	{
		bool ret;
		// A repeated Open returns false and starts no tween. openFlg is set before the tween ends,
		// so check IsMove to know whether the motion is still running.
		if( this.openFlg == false )
		{
			this.moveFlg = true;
			MoveWindowAndFinished( true, this.gameObject, "MoveFinishCallback", move_no );
			
			this.openFlg = true;
			
			ret =  true;
		}
		else{
			ret = false;
		}
		
		return ret;
	}
	
	/**無効化*/
	public virtual bool Close( int move_no = 0 )
	{
		bool ret;
		if( this.openFlg == true )
		{
			// Plays the tween in reverse. With the default move_no of 0, Open and Close share
			// tween 0.
			this.moveFlg = true;
			MoveWindowAndFinished( false, this.gameObject, "MoveFinishCallback", move_no );
			
			this.openFlg = false;
			
			ret =  true;
		}
		else{
			ret = false;
		}
		
		return ret;
	}

	/**通知用に移動完了後に呼ばれる*/
	void MoveFinishCallback()
	{
		// This method is private but is passed by name as the finish method, so it must keep this
		// exact name to match the "MoveFinishCallback" string in Open and Close.
		this.moveFlg = false;
	}

	/**指定した移動方法実行と、終わったときにメソッドを呼ぶ*/
	public virtual void MoveWindowAndFinished( bool sw, GameObject callTarget, string callMethod , int twn_list_id )
	{
		// Hooks callMethod on callTarget to tween twn_list_id before playing it, so the finish
		// target is in place when the tween starts. An out-of-range id throws.
		this.SetPrefabTagTweenWhinished(twn_list_id, callTarget, callMethod);
		this.windowPrefabTag.tweenList[twn_list_id].Play(sw);
	}
	
	/**移動フラグ取得*/
	public bool IsMove{
		get{
			return this.moveFlg;
		}
	}
	/**開閉フラグ取得*/
	public bool IsOpen{
		get{
			return this.openFlg;
		}
	}
	
	/**消去*/
	public void Destroy()
	{
		// No null check is done, because the window is this object itself.
		this.TweenFinished();
	}
	
	/**子どものタグを取得*/
	public PrefabChildTag GetPrefabChild( int lno )
	{
		// The tag getters index the windowPrefabTag arrays without bounds checks, and the list
		// getters return the live arrays.
		return this.windowPrefabTag.prefabChildList[lno];
	}
	/**子どものタグリストを取得*/
	public PrefabChildTag[] GetPrefabChildList()
	{
		return this.windowPrefabTag.prefabChildList;
	}
	
	/**tween取得*/
	public UITweener GetTween( int lno )
	{
		return this.windowPrefabTag.tweenList[lno];
	}
	/**tweenリスト取得*/
	public UITweener[] GetTweenList()
	{
		return this.windowPrefabTag.tweenList;
	}
	
	/**パネル取得*/
	public UIAreaItemPanelRadioButton GetAreaPanel( int lno )
	{
		return this.windowPrefabTag.areaItemPanelList[lno];
	}

	/**パネルリスト取得*/
	public UIAreaItemPanelRadioButton[] GetAreaPanelList()
	{
		return this.windowPrefabTag.areaItemPanelList;
	}
	
	/**情報タグ取得*/
	public DescriptionTag GetDescriptionTag( int lno = 0 )
	{
		// Defaults to panel 0, so a call with no argument reads the first area panel's
		// descriptionTag.
		return this.windowPrefabTag.areaItemPanelList[lno].descriptionTag;
	}
	
	/**その他のゲームオブジェクトのタグ*/
	public GameObject GetOtherGameObject( int lno )
	{
		return this.windowPrefabTag.otherGameObjectList[lno];
	}
	/**その他のゲームオブジェクトのタグリスト*/
	public GameObject[] GetOtherGameObjectList()
	{
		return this.windowPrefabTag.otherGameObjectList;
	}
	
	/**ボタンイベントタグ取得*/
	public UIButtonInvoke GetInvoke( int lno )
	{
		return this.windowPrefabTag.setInvokeList[lno];
	}
	
	/**ボタンイベントタグリスト取得*/
	public UIButtonInvoke[] GetInvokeList()
	{
		return this.windowPrefabTag.setInvokeList;
	}
	
	/**テキストを取得*/
	public UILabel GetText( int lno )
	{
		return this.windowPrefabTag.textList[lno];
	}
	/**テキストリストを取得*/
	public UILabel[] GetTextList()
	{
		return this.windowPrefabTag.textList;
	}
	
	/**色をグレーにしたりする*/
	public void EnableObjectColor( GameObject go, bool enb, nsAlchemyPot.ColorChangeType type = nsAlchemyPot.ColorChangeType.Widget )
	{
		// Only Widget and Renderer are handled; any other ColorChangeType value leaves colours
		// unchanged.
		switch( type ){
			case nsAlchemyPot.ColorChangeType.Widget: {
				this.EnableObjectColor2d( go, enb );
				break;
			}
			case nsAlchemyPot.ColorChangeType.Renderer: {
				this.EnableObjectColor3d( go, enb );
				break;
			}
		}
	}
	
	/**widgetの色をグレーにしたりする*/
	private void EnableObjectColor2d( GameObject go, bool enb )
	{
		var widgetes = go.GetComponentsInChildren<UIWidget>();
		if( enb == true )
		{
			this.colorChanger.Revert(widgetes);
		}
		else
		{
			// All widgets are darkened in one call with false as the last argument, so labels get
			// no special case here.
			this.colorChanger.ChangeBrightness( widgetes, ColorChangerSettings.DEFAULT_DARKNESS_RATE, false );
		}
	}
	
	/**meshRendererの色をグレーにしたりする*/
	private void EnableObjectColor3d( GameObject go, bool enb )
	{
		// Includes MeshRenderers on go itself, but not those on inactive children.
		var mrs = go.GetComponentsInChildren<MeshRenderer>();
		if( enb == true )
		{
			this.colorChanger3d.Revert(mrs);
		}
		else
		{
			this.colorChanger3d.ChangeBrightness( mrs, ColorChangerSettings.DEFAULT_DARKNESS_RATE );
		}
	}
	
	/**colliderをtrueにしたり*/
	public void EnableObjectCollider( GameObject go, bool enb )
	{
		var list = go.GetComponentsInChildren<BoxCollider>();
		for( int i = 0; i < list.Length; i++ ){
			list[i].enabled = enb;
		}
	}
	
	/**両方設定する関数*/
	public void EnableObject( GameObject go, bool enb )
	{
		// Uses the default Widget type, so EnableObject and SetEnable never touch MeshRenderers.
		// Call EnableObjectColor with Renderer to grey 3D parts.
		this.EnableObjectColor( go, enb );
		this.EnableObjectCollider( go, enb );
	}
	/**window自身の有効無効設定*/
	public virtual void SetEnable( bool enb )
	{
		this.EnableObject( this.gameObject, enb );
	}
	
	public override void Dispose()
	{
		// The changers are cleared and base.Dispose runs only while UIDebug.IsMeasuresMemoryLeak
		// is true; otherwise the call does nothing.
		if( UIDebug.IsMeasuresMemoryLeak )
		{
			this.colorChanger = null;
			this.colorChanger3d = null;
			
			base.Dispose();
		}
	}
}
