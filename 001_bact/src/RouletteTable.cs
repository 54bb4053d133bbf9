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
	// 賭け札を消すボタン
	public GameObject _deleteBetButton;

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
}
