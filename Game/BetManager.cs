/*
 * Keeps the list of bet tokens placed on the roulette table and settles them after a spin. SetBet
 * merges a bet into a token already near the same spot, or spawns a new token under the table's
 * BetCoverage. TestBestsForWin flips each token whose spot does not cover the winning number, and
 * GetWinCoins sums value times odds over the tokens left unflipped. Each token is checked by
 * loading its position into the shared BetCoverage and resetting it afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class BetManager : MonoBehaviour
{
	public GameObject betPrefab 		= null;

	public List<BetToken> betTokenList	= new List<BetToken>();

	public BetManager()
	{
	}

	/// <summary>
	/// Destroys each token's GameObject, then empties the list; TrimExcess also gives back the
	/// list's spare capacity.
	/// </summary>
	public void Reset()
	{
		//destroy all
		foreach( BetToken token in betTokenList )
		{
			Object.Destroy( token.gameObject );
		}

		//clear
		betTokenList.Clear();
		betTokenList.TrimExcess();
	}

	public BetToken GetBetToken( Vector2 _Pos )
	{
		Vector3 diff;
		float dist;

		// Tokens sit at z = -15 in local space, so matching that z leaves only the x/y offset in
		// the distance.
		Vector3 pos = new Vector3( _Pos.x, _Pos.y, -15.0f );

		foreach( BetToken token in betTokenList )
		{
			diff = token.transform.localPosition - pos;
			dist = diff.sqrMagnitude;
			// A squared distance under 5 means closer than about 2.24 units. An offset of (2,1)
			// gives exactly 5 and does not match; the first token in list order that is inside the
			// range is returned.
			if( dist < 5.0f )
				return token;
		}
		return null;
	}

	public void SetBet(Vector2 _Pos, int _Value, int _Odds)
	{
		Vector3 vPos = new Vector3( _Pos.x, _Pos.y, -15.0f );
		
		BetToken token;
		// A bet at an existing spot adds its value to that token and takes the odds instead of stacking a second token.
		token = GetBetToken( vPos );
		if( token != null )
		{
			token.betValue += _Value;
			token.GetComponentInChildren<UILabel>().text = token.betValue.ToString();
			token.betOdds  = _Odds;
		}
		else
		{
			// The new token is parented under the table's coverage object before its local
			// position is set, so vPos is taken in that object's space.
			GameObject betTokenGo = (GameObject)Instantiate( betPrefab, Vector2.zero, Quaternion.identity );
			token = betTokenGo.GetComponent<BetToken>();
			Debug.Assert( token != null );
			
			betTokenGo.transform.parent = RouletteTable.Instance._betCoverage.transform;
			betTokenGo.transform.localPosition = vPos;
			
			token.betValue = _Value;
			betTokenGo.GetComponentInChildren<UILabel>().text = token.betValue.ToString();
			
			token.betOdds = _Odds;
			betTokenList.Add(token);
		}
	}

	public void RemoveBet(BetToken token)
	{
		// Only takes the token out of the list; its GameObject is not destroyed here.
		betTokenList.Remove(token);
	}
		
	public void TestBestsForWin(int _WinNumber )
	{
		BetCoverage targetCover = RouletteTable.Instance._betCoverage;
		bool flipping = false;
		
		foreach( BetToken token in betTokenList )
		{
			// Rebuilds the coverage from this token's spot so coin_bets marks the numbers it pays
			// on; the coverage is cleared again before the next token.
			targetCover.UpdateCoverage( new Vector2(token.transform.localPosition.x, token.transform.localPosition.y), false );

			//not win?
			if( targetCover.coin_bets[_WinNumber] == false )
			{
				token.Flip();
				flipping = true;
			}
			
			targetCover.Reset();
		}

		// The lost sound plays once for the whole batch, not once per token.
		if( flipping == true )
		{
			RouletteSeCall.Play( RouletteSeCall.RouletteSeId.ROU_COIN_LOST );
		}
	}

	/// <summary>
	/// Returns at the first token whose spot covers the winning number, resetting the coverage on
	/// that path as well.
	/// </summary>
	public bool CheckBestsToken( int _WinNumber )
	{
		BetCoverage targetCover = RouletteTable.Instance._betCoverage;

		foreach( BetToken token in betTokenList )
		{
			targetCover.UpdateCoverage( new Vector2(token.transform.localPosition.x, token.transform.localPosition.y), false );
			
			//win?
			if( targetCover.coin_bets[_WinNumber] == true )
			{
				targetCover.Reset();
				return true;
			}
			
			targetCover.Reset();
		}
		return false;
	}

	public int GetWinCoins( )
	{
		int coins = 0;

		foreach( BetToken token in betTokenList )
		{
			// Flipped tokens are the ones TestBestsForWin marked as lost, so it has to run first.
			// For example, one winning token worth 10 at odds 3 plus one lost token gives 30.
			if( token.flipping == false )
			{
				int value	= token.betValue;
				int odds	= token.betOdds;
				coins += (value * odds);
			}
		}

		return coins;
	}
}
