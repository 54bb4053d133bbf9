/*
 * A single bet chip that stores its amount and odds and recolors its coin sprite by amount. When
 * pressed, it shows the table's delete button beside it; after Flip it animates flying off the
 * table every frame.
 */
using Debug = cpp.Debug;
using UnityEngine;

public class BetToken : MonoBehaviour
{
	private static readonly Vector3 gravity = new Vector3(0, -1.5f, 0);

	Vector3 velocity;
	float phase;
	float angle;
	float dangle;
	
	UISprite _coinSprite;

	/// <summary>
	/// Setting betValue recolors the chip through ChangeCoinColor, which reads _coinSprite; that
	/// field is cached in Awake, so Awake must have run first.
	/// </summary>
	int _betValue = 0;
	public int betValue 
	{ 
		get { return _betValue; }
		set
		{
			_betValue = value;
			ChangeCoinColor(_betValue);
		}
	}

	int _betOdds = 1;
	public int betOdds 
	{ 
		get { return _betOdds; }
		set { _betOdds = value; 
		}
	}

	bool _flipping = false;
	public bool flipping
	{
		get { return _flipping; }
		private set { _flipping = value; }
	}

	public void Flip()
	{
		// Launches the chip upward at 20 with random sideways drift and spin. With gravity at -1.5
		// per frame, the rise stops after about 13 frames.
		velocity = new Vector3(Random.Range(-10f,10f), 20, 0);
		flipping = true;
		dangle = Random.Range(-10f,10f);
	}
	

	private void OnPress( bool _Press )
	{
		Debug.Log ("BetToken::OnPress");

		if( _Press )
		{
			if( RouletteTable.Instance.CanCollectBetCoin() == false )
			{
				return;
			}

			// The reference point is a fixed offset from the coverage object. Near the left or
			// right edge the delete button goes 80 units inward; otherwise it goes 50 units above
			// or below, depending on which side of that point the chip is.
			Vector3 baseMin		= new Vector3(398,524) + RouletteTable.Instance._betCoverage.transform.position;
			Vector3 deleteOffset= new Vector3(0,0,0);

			// 左端
			if( base.transform.position.x < baseMin.x - 240 )
			{
				deleteOffset.x = 80;
			}
			// 右端
			else if( base.transform.position.x > baseMin.x + 170 )
			{
				deleteOffset.x = -80;
			}
			// 下端
			else if( base.transform.position.y < baseMin.y )
			{
				deleteOffset.y = 50;
			}
			// 上端
			else
			{
				deleteOffset.y = -50;
			}

			RouletteTable.Instance.DispDeleteBetButton(this, new Vector3(base.transform.position.x + deleteOffset.x, base.transform.position.y + deleteOffset.y, -140.0f) );
			// Highlights the coverage of the pressed chip's spot.
			RouletteTable.Instance._betCoverage.UpdateCoverage( new Vector2(base.transform.localPosition.x, base.transform.localPosition.y), false );
		}
	}

	void Awake()
	{
		_coinSprite = GetComponentInChildren<UISprite>();
		Debug.Assert( _coinSprite != null );
	}

	// Update is called once per frame
	void Update ()
	{
		// The sprite scale is written again every frame, whether or not the chip is flipping.
		_coinSprite.transform.localScale = new Vector3(140, 120, 1);
		
		if(this.flipping)
		{
			velocity += gravity;
			this.transform.localPosition += velocity;
			phase += 0.4f;
			
			// Scaling y by cos(phase) shrinks the chip through zero to negative values and back,
			// which looks like a spinning coin at 0.3 scale.
			this.transform.localScale = new Vector3(1, Mathf.Cos(phase)*1, 1) * 0.3f;
			
			angle += dangle;
			this.transform.rotation = Quaternion.Euler(new Vector3(0,0,angle));
		}
	}

	//コインの絵を金額で変える
	private void ChangeCoinColor(int bet)
	{
		// Amounts 1 to 9 use green, 10 to 99 blue, and 100 or more red; zero or negative amounts
		// only trigger the assert.
		if(1 <= bet && bet <= 9) 
		{
			_coinSprite.spriteName = "_coinGreen";
		}
		else if(10 <= bet && bet <= 99) 
		{
			_coinSprite.spriteName = "_coinBlue";
		}
		else if(100 <= bet)
		{
			_coinSprite.spriteName = "_coinRed";
		}
		else
		{
			Debug.AssertMsg( false, "invalid bet value: " + bet );
		}
	}
}
