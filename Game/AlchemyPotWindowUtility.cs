/*
 * Holds a reference to a GUIDelayWindow and drives its open and close tweens, tracking whether the
 * window is open and whether it is moving in two flags. Open and Close pick a tween from the
 * window's prefab tag by index and start it forward or backward through MoveWindowAndFinished.
 * moveFlg then stays set until MoveFinishCallback clears it. The Enable methods darken or restore
 * UIWidget colours through one ColorChanger and switch BoxColliders under a given object. The Get
 * methods index straight into the window prefab tag arrays. Window must be assigned before any
 * member other than Destroy is used.
 */
using UnityEngine;

public class AlchemyPotWindowUtility
{
	/**プレファブがついている本体*/
	private GUIDelayWindow	window;

	/**開閉フラグ*/
	protected bool			openFlg;
	/**移動中フラグ*/
	protected bool			moveFlg;
	
	/**色変更処理クラス*/
	protected ColorChanger	colorChanger;
	
	/**コンストラクタ*/
	public AlchemyPotWindowUtility ()
	{
		openFlg = false;
		moveFlg = false;
		colorChanger = new ColorChanger();
	}
	
	/**ウィンドウ取得*/
	public GUIDelayWindow Window{
		get{
			return this.window;
		}
		set{
			this.window = value;
		}
	}
	
	/**表示・非表示設定*/
	public void SetActivity( bool activity)
	{
		this.window.gameObject.SetActive(activity);
	}
	
	/**有効化*/
	public bool Open( int move_no = 0 )
	{
		bool ret;
		// Only a closed window starts a tween, and a second Open returns false without touching
		// moveFlg. openFlg flips at once, so IsOpen is true while the tween is still playing; use
		// IsMove to tell.
		if( this.openFlg == false )
		{
			this.moveFlg = true;
			MoveWindowAndFinished( true, this.window.gameObject, "MoveFinishCallback", move_no );
			
			this.openFlg = true;
			
			ret =  true;
		}
		else{
			ret = false;
		}
		
		return ret;
	}
	
	/**無効化*/
	public bool Close( int move_no = 0 )
	{
		bool ret;
		if( this.openFlg == true )
		{
			// Plays the same kind of tween with false, so with the default move_no of 0 Open and
			// Close run tween 0 in opposite directions.
			this.moveFlg = true;
			MoveWindowAndFinished( false, this.window.gameObject, "MoveFinishCallback", move_no );
			
			this.openFlg = false;
			
			ret =  true;
		}
		else{
			ret = false;
		}
		
		return ret;
	}

	/**通知用に移動完了後に呼ばれる*/
	public void MoveFinishCallback()
	{
		// This is the only place moveFlg returns to false; until it runs, IsMove stays true after
		// Open or Close.
		this.moveFlg = false;
	}

	/**指定した移動方法実行と、終わったときにメソッドを呼ぶ*/
	public void MoveWindowAndFinished( bool sw, GameObject callTarget, string callMethod , int twn_list_id )
	{
		// Registers callMethod on callTarget for the tween at twn_list_id, then plays it. An index
		// outside tweenList throws.
		this.window.SetPrefabTagTweenWhinished(twn_list_id, callTarget, callMethod);
		this.window.windowPrefabTag.tweenList[twn_list_id].Play(sw);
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
		// Skips the call when no window was ever assigned.
		if( this.window != null )
		{
			this.window.TweenFinished();
		}
	}
	
	/**widgetの色をグレーにしたりする*/
	public void EnableObjectColor( GameObject go, bool enb )
	{
		var widgetes = go.GetComponentsInChildren<UIWidget>();
		if( enb == true )
		{
			// When enb is true, every widget under go is restored in one call. When enb is false,
			// the loop below darkens the widgets one by one.
			this.colorChanger.Revert(widgetes);
		}
		else
		{
			for( int i = 0; i < widgetes.Length; i++ )
			{
				var widget = widgetes[i];
				
				if( widget != null )
				{
					bool dflg = false;
					// Widgets with these three names get true as the last ChangeBrightness
					// argument, and every other widget gets false. A renamed label falls into the
					// false case.
					if( widget.name == "Label_Item" ||
						widget.name == "Label_Name" ||
						widget.name == "Label_Point"
						)
					{
						dflg = true;
					}
					
					this.colorChanger.ChangeBrightness( widget, ColorChangerSettings.DEFAULT_DARKNESS_RATE, dflg );
				}
			}
		}
	}
	
	/**colliderをtrueにしたり*/
	public void EnableObjectCollider( GameObject go, bool enb )
	{
		// GetComponentsInChildren includes go itself but skips colliders on inactive objects, so
		// those colliders keep their current state.
		var list = go.GetComponentsInChildren<BoxCollider>();
		for( int i = 0; i < list.Length; i++ ){
			list[i].enabled = enb;
		}
	}
	
	/**両方設定する関数*/
	public void EnableObject( GameObject go, bool enb )
	{
		// Colour first, then colliders, so greyed widgets also have their BoxColliders switched to
		// match.
		this.EnableObjectColor( go, enb );
		this.EnableObjectCollider( go, enb );
	}
	/**window自身の有効無効設定*/
	public void SetEnable( bool enb )
	{
		this.EnableObject(this.window.gameObject, enb);
	}
	
//以下タグの取得==============================================================
	/**子どものタグを取得*/
	public PrefabChildTag GetPrefabChild( int lno )
	{
		// These getters read the windowPrefabTag arrays directly, and an index past the end throws
		// IndexOutOfRangeException. The list versions return the array itself, so writing into it
		// changes the tag.
		return this.window.windowPrefabTag.prefabChildList[lno];
	}
	/**子どものタグリストを取得*/
	public PrefabChildTag[] GetPrefabChildList()
	{
		return this.window.windowPrefabTag.prefabChildList;
	}
	
	/**tween取得*/
	public UITweener GetTween( int lno )
	{
		return this.window.windowPrefabTag.tweenList[lno];
	}
	/**tweenリスト取得*/
	public UITweener[] GetTweenList()
	{
		return this.window.windowPrefabTag.tweenList;
	}
	
	/**パネル取得*/
	public UIAreaItemPanelRadioButton GetAreaPanel( int lno )
	{
		return this.window.windowPrefabTag.areaItemPanelList[lno];
	}

	/**パネルリスト取得*/
	public UIAreaItemPanelRadioButton[] GetAreaPanelList()
	{
		return this.window.windowPrefabTag.areaItemPanelList;
	}
	
	/**情報タグ取得*/
	public DescriptionTag GetDescriptionTag( int lno = 0 )
	{
		// Defaults to panel 0, so with no argument it reads the first area panel's descriptionTag.
		return this.window.windowPrefabTag.areaItemPanelList[lno].descriptionTag;
	}
	
	/**その他のゲームオブジェクトのタグ*/
	public GameObject GetOtherGameObject( int lno )
	{
		return this.window.windowPrefabTag.otherGameObjectList[lno];
	}
	/**その他のゲームオブジェクトのタグリスト*/
	public GameObject[] GetOtherGameObjectList()
	{
		return this.window.windowPrefabTag.otherGameObjectList;
	}
	
	/**ボタンイベントタグ取得*/
	public UIButtonInvoke GetInvoke( int lno )
	{
		return this.window.windowPrefabTag.setInvokeList[lno];
	}
	
	/**ボタンイベントタグリスト取得*/
	public UIButtonInvoke[] GetInvokeList()
	{
		return this.window.windowPrefabTag.setInvokeList;
	}
	
	/**テキストを取得*/
	public UILabel GetText( int lno )
	{
		return this.window.windowPrefabTag.textList[lno];
	}
	/**テキストリストを取得*/
	public UILabel[] GetTextList()
	{
		return this.window.windowPrefabTag.textList;
	}
}
