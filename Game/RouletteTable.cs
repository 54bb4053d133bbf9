using UnityEngine;

/// <summary>
/// The roulette table: bets are laid on the coverage while betting, the wheel turns, and the
/// number the ball settles on is shown. Bets are paid by the BetManager (value x odds).
/// </summary>
public class RouletteTable : MonoBehaviour
{
	public enum State
	{
		BETTING = 0,
		ROLLING,
		SHOWINGNUMBER,
	}

	private static RouletteTable instance;

	public BetCoverage _betCoverage;
	public RouletteWheel _wheel;
	public BetManager _betManager;
	public RouletteBall _ball;
	public RouletteMessageWindow _message;
	// 1回の賭け札のコイン数
	public int _betValue = 10;
	// 賭け札を消すボタン
	public GameObject _deleteBetButton;
	// ドラッグで置くコイン
	public CoinSet _coinSet;

	// カーソル位置の倍率
	public int magunitude = 0;
	// 当たった番号
	public int winning_number = -1;

	private State state = State.BETTING;
	private bool isWheelRolling = false;
	// 削除ボタンが指している賭け札
	private BetToken deleteTarget;

	public static RouletteTable Instance
	{
		get { return instance; }
	}

	public State CurrentState
	{
		get { return state; }
	}

	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public void SetState(State next)
	{
		state = next;
		isWheelRolling = (next == State.ROLLING);
	}

	// 盤が止まった
	public void FinishWheel()
	{
		isWheelRolling = false;
	}

	public bool IsWheelRolling()
	{
		return isWheelRolling;
	}

	// 賭け札は賭けている間だけ戻せる
	public bool CanCollectBetCoin()
	{
		return state == State.BETTING;
	}

	// 盤面のタップ: the numbers the tapped point covers take a bet
	private void OnClick()
	{
		if (state != State.BETTING)
		{
			return;
		}
		Vector2 basePos = Vector2.zero;
		TouchInputEventBase.ConvertRealToBasePos(ref basePos, UICamera.lastTouchPosition);
		_betCoverage.UpdateCoverage(basePos, true);
		LayBet();
	}

	// the numbers the coverage holds take a bet at their odds; the coins leave the balance
	private void LayBet()
	{
		if (state != State.BETTING || !_betCoverage.validPosition || CasinoCommon.Coin < _betValue)
		{
			return;
		}
		_betManager.SetBet(_betCoverage.markerPosition, _betValue, _betCoverage.betOdds);
		CasinoCommon.Coin -= _betValue;
		RouletteSeCall.Play(RouletteSeCall.RouletteSeId.ROU_COIN_UP);
	}

	// ベットボタン: the coin dropped on the table lays its bet and goes back
	public void PlaceBet()
	{
		LayBet();
		_coinSet.Reset();
	}

	// 盤を回す
	public void StartWheel()
	{
		if (state != State.BETTING || _betManager.betTokenList.Count == 0)
		{
			return;
		}
		_betCoverage.Reset();
		_message.Close();
		_deleteBetButton.SetActive(false);
		SetState(State.ROLLING);
		_ball.Action = true;
		RouletteSeCall.Play(RouletteSeCall.RouletteSeId.ROU_START);
	}

	// 当たった番号の賭け札に払い、コインをセーブへ
	private void Update()
	{
		if (state != State.SHOWINGNUMBER)
		{
			return;
		}
		_betManager.TestBestsForWin(winning_number);
		int win = _betManager.GetWinCoins();
		CasinoCommon.Coin += win;
		CasinoCommon.SetCoinNumToSaveData();
		if (win > 0)
		{
			_message.SetCongratulationsMessage(win);
		}
		else
		{
			_message.SetLostMessage();
		}
		_betManager.Reset();
		_ball.Action = false;
		SetState(State.BETTING);
	}

	// やめる
	public void Exit()
	{
		if (state == State.BETTING)
		{
			casino.Close = true;
		}
	}

	/// <summary>
	/// Shows the delete button at pos for token; pressing it takes that bet back.
	/// </summary>
	public void DispDeleteBetButton(BetToken token, Vector3 pos)
	{
		deleteTarget = token;
		if (_deleteBetButton != null)
		{
			_deleteBetButton.transform.position = pos;
			_deleteBetButton.SetActive(true);
		}
	}

	// 削除ボタン: the bet it points at is taken back, its coins return to the balance
	public void DeleteBet()
	{
		_deleteBetButton.SetActive(false);
		CasinoCommon.Coin += deleteTarget.betValue;
		_betManager.RemoveBet(deleteTarget);
		Destroy(deleteTarget.gameObject);
		_betCoverage.Reset();
	}
}
