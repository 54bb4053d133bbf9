/*
 * Drives the draggable gold coin used to place a bet. During a drag, each OnDrag converts the last
 * touch into base and GUI coordinates, updates the table's BetCoverage at that point and moves the
 * coin sprite, label and collider there. On release, the place-bet button appears near the coin if
 * the coverage reports a valid position; otherwise everything is reset. Once SetBetNum gives the
 * coin a positive amount, it counts as put and ignores drags until Reset.
 */
using UnityEngine;

public class CoinSet : MonoBehaviour
{
	//PrefabChildTagのspriteList, textListのindex
	private enum ListIndex
	{
		/// <summary>
		/// All three members are 0, and each one indexes the first entry of its own list in
		/// PrefabChildTag.
		/// </summary>
		Text_Coin			= 0,
		Sprite_Coin			= 0,
		Tween_Coin			= 0,
	};

	private const float PLACE_BET_BUTTON_X_OFFSET     =   150;
	private const float PLACE_BET_BUTTON_Y_OFFSET     =   100;
	/// <summary>
	/// The allowed area for the place-bet button in its parent's local space is x from 500 to 960
	/// and y from -4050 to -3495.
	/// </summary>
	private const float PLACE_BET_BUTTON_LEFT_LIMIT   =   500;
	private const float PLACE_BET_BUTTON_RIGHT_LIMIT  =  960;
	private const float PLACE_BET_BUTTON_TOP_LIMIT    = -3495;
	private const float PLACE_BET_BUTTON_BOTTOM_LIMIT = -4050;

	private GameObject     placeBetButton;				// ベットボタン：GUIをD&Dしたタイミングで表示される
	private PrefabChildTag prefabChildTag;				// 自身のPrefabChildTag
	
	UISprite	_coinSprite;
	UILabel     _coinLabel;
	BoxCollider	_collider;
	
	bool		_isDragStart = false;			//ドラッグスタートしたかどうか
	bool		_isPut		 = false;			//コインを置く状態になっているかどうか
	
	Vector2     touchPos;
	Vector2     touchPos_ToBase;
	Vector2     touchPos_ToGUI;
	
	void CalcTouchPosition()
	{
		touchPos = UICamera.lastTouchPosition;
		
		TouchInputEventBase.ConvertRealToBasePos( ref touchPos_ToBase, touchPos );
		TouchInputEventBase.ConvertAxisUnityToGUI( ref touchPos_ToGUI, touchPos_ToBase );
	}

	public void Reset()
	{
		SetCoinSpritePos(Vector3.zero);
		SetBetNum(0);
		// Parking the button far off-screen hides it without deactivating it.
		placeBetButton.transform.position = new Vector3( 99999.0f, 99999.0f, -140.0f );

		RouletteTable.Instance._betCoverage.Reset();
		_isDragStart = false;
    }
	
	public void SetBetNum(int coin)
	{
		// An amount of 1 or more shows the label and marks the coin as put, which blocks OnDrag; 0
		// or less hides the label and allows dragging again.
		if(coin >= 1)
		{
			_coinLabel.enabled = true;
			_coinLabel.text  = coin.ToString();
			_isPut = true;
		}
		else
		{
			_coinLabel.enabled = false;
			_isPut = false;
		}
	}
	
	void CreateTiles()
	{
		Vector3 baseMin = (Vector3)touchPos_ToBase;
		// The coverage uses the base-space touch point, while the sprite below uses GUI space
		// measured from the sprite's parent.
		RouletteTable.Instance._betCoverage.UpdateCoverage( new Vector2(baseMin.x, baseMin.y), true );
		
		//ベットボタンは配置前に飛ばしておく
		placeBetButton.transform.position = new Vector3( 99999.0f, 99999.0f, -140.0f );

		//to guiに変換するのはここまで
		Vector3 tmpGui = new Vector3(touchPos_ToGUI.x, touchPos_ToGUI.y, 0) - _coinSprite.transform.parent.position;
		
		SetCoinSpritePos( tmpGui );	
	}
	
	void SetCoinSpritePos(Vector3 pos)
	{
		_coinSprite.transform.localPosition = pos;
		// The label sits 7 units above the sprite, and the collider center follows so the coin can
		// be pressed where it is drawn.
		_coinLabel .transform.localPosition = new Vector3(pos.x, pos.y + 7, pos.z);

		_collider  .center = pos;
	}
	
	void OnDrag()
	{
		if(this._isPut)
		{
			return;
		}
		
		CalcTouchPosition();
		
		//この時点では、どこに配置するかわからないけど、一応タイルを
		CreateTiles();
		
		_isDragStart = true;
	}
	
	void OnPress( bool _Press )
	{
		if (!_Press && this._isDragStart && !this._isPut)
		{
			// Uses the touch position stored by the last OnDrag, because the release does not
			// recompute it.
			CreateTiles();

			if( RouletteTable.Instance._betCoverage.validPosition )
			{
				//ベットボタンの設置位置
				float btnX = touchPos_ToGUI.x - placeBetButton.transform.parent.position.x;
				float btnY = touchPos_ToGUI.y - placeBetButton.transform.parent.position.y;
				float btnZ = 0 - placeBetButton.transform.parent.position.z;
				// Starts 100 units above the touch. The fallbacks try 100 below, then 150 left or
				// right at touch height, and finally clamp at touch height.
				btnY += PLACE_BET_BUTTON_Y_OFFSET;
				
				// ボタン表示制限位置(上)に収まる場合、ボタンをそのまま置く。
				if(CheckPlaceBetButtonDispLimit(btnX, btnY))
				{}
				// 収まらない場合、上下左右にずらす
				// ボタン表示制限位置(下)
				else if(CheckPlaceBetButtonDispLimit(btnX, btnY-(PLACE_BET_BUTTON_Y_OFFSET*2)))
				   btnY -= (PLACE_BET_BUTTON_Y_OFFSET*2);
				// ボタン表示制限位置(左)
				else if(CheckPlaceBetButtonDispLimit(btnX-PLACE_BET_BUTTON_X_OFFSET, btnY-PLACE_BET_BUTTON_Y_OFFSET))
				   {btnX -= PLACE_BET_BUTTON_X_OFFSET; btnY -= PLACE_BET_BUTTON_Y_OFFSET;}
				// ボタン表示制限位置(右)
				else if(CheckPlaceBetButtonDispLimit(btnX+PLACE_BET_BUTTON_X_OFFSET, btnY-PLACE_BET_BUTTON_Y_OFFSET))
				   {btnX += PLACE_BET_BUTTON_X_OFFSET; btnY -= PLACE_BET_BUTTON_Y_OFFSET;}
				// 表示制限限界値へ補正
				else
				   {btnY -= PLACE_BET_BUTTON_Y_OFFSET; AdjustPlaceBetButtonPos(ref btnX, ref btnY);}
				   
				placeBetButton.transform.localPosition = new Vector3( btnX, btnY, btnZ );
			}
			else
			{
				//ベットボタンを退避
				placeBetButton.transform.position = new Vector3( 99999.0f, 99999.0f, -140.0f );
				// An invalid drop sends the coin back to its origin, clears the bet number and the
				// coverage, and ends the drag.
				Reset();
			}
		}
	}
	
	
	//ベットボタンの表示位置が画面外に表示されてしまうかのチェック
	private bool CheckPlaceBetButtonDispLimit(float x, float y )
	{
		return PLACE_BET_BUTTON_LEFT_LIMIT <= x && x <= PLACE_BET_BUTTON_RIGHT_LIMIT && 
		   PLACE_BET_BUTTON_BOTTOM_LIMIT <= y && y <= PLACE_BET_BUTTON_TOP_LIMIT;
	}
	
	//ベットボタンの表示位置を画面内に修正
	private void AdjustPlaceBetButtonPos(ref float x, ref float y )
	{
		// Clamps to half an offset inside the limit; for example, x = 300 becomes 575 and y =
		// -3400 becomes -3545.
		if(x < PLACE_BET_BUTTON_LEFT_LIMIT) x = PLACE_BET_BUTTON_LEFT_LIMIT + (PLACE_BET_BUTTON_X_OFFSET / 2 );
		if(x > PLACE_BET_BUTTON_RIGHT_LIMIT) x = PLACE_BET_BUTTON_RIGHT_LIMIT - (PLACE_BET_BUTTON_X_OFFSET / 2 );
		if(y < PLACE_BET_BUTTON_BOTTOM_LIMIT) y = PLACE_BET_BUTTON_BOTTOM_LIMIT + (PLACE_BET_BUTTON_Y_OFFSET / 2 );
		if(y > PLACE_BET_BUTTON_TOP_LIMIT) y = PLACE_BET_BUTTON_TOP_LIMIT - (PLACE_BET_BUTTON_Y_OFFSET / 2 );
	}
	
	// Use this for initialization
	void Start ()
	{
		//ベットボタンを探しておく
		placeBetButton		= GameObject.Find( "ButtonPlaceBet" );
		// Looked up by name, so an object called ButtonPlaceBet must exist in the scene before
		// Reset or a drop uses it.
		prefabChildTag		= base.GetComponent<PrefabChildTag>();
		
		//コインのスプライトをスプライトリストから取得する
		_coinSprite = prefabChildTag.spriteList[(int)ListIndex.Sprite_Coin];
		_coinSprite.spriteName = "_coinGold";
		
		
		_coinLabel = prefabChildTag.textList[(int)ListIndex.Text_Coin];
		
		// Its center is moved by SetCoinSpritePos so pressing follows the dragged coin.
		_collider = (BoxCollider)collider;
	}

	// Update is called once per frame
	void Update ()
	{
		
	}
}
