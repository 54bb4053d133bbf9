using UnityEngine;

/// <summary>
/// The bingo screen's controller: a 3 x 3 card of numbers from 1 to 25 and ten balls a game, both
/// drawn from the game's random source. Bet steps (by casino.cinfo.m_bingo_type) leave the coin
/// balance as they are laid; each ball lights the card's lamp of its number, and the lines lit
/// (rows, columns, diagonals) pay the bet times their multiple (bin_ext/bingo_payout.txt, by the
/// number of lines).
/// </summary>
public class BingoController : MonoBehaviour
{
	// 種類ごとの1ベットのコイン数
	static readonly int[] BET_RATIO_TABLE = { 1, 10, 100 };
	const int NUMBER_MAX = 25;
	const int BALL_NUM = 10;
	static readonly int[][] LINES = {
		new[] { 0, 1, 2 }, new[] { 3, 4, 5 }, new[] { 6, 7, 8 },
		new[] { 0, 3, 6 }, new[] { 1, 4, 7 }, new[] { 2, 5, 8 },
		new[] { 0, 4, 8 }, new[] { 2, 4, 6 },
	};

	public BingoMessage _message;
	// カードの番号とランプ
	public UILabel[] _numbers = new UILabel[9];
	public GameObject[] _lamps = new GameObject[9];

	public int bet_ratio;
	public int bet;
	public int[] card = new int[9];
	public int[] balls = new int[BALL_NUM];
	public int lines;
	public int prize;

	private int[] payout;

	void Awake()
	{
		int type = casino.cinfo.m_bingo_type;
		bet_ratio = (0 <= type && type < BET_RATIO_TABLE.Length) ? BET_RATIO_TABLE[type] : BET_RATIO_TABLE[0];
		CasinoCommon.Coin = CasinoCommon.GetInitCoinNum();
		payout = CasinoCommon.LoadPayout("bingo_payout");
		NewCard();
	}

	// 新しいカード: nine different numbers, the lamps off
	void NewCard()
	{
		for (int i = 0; i < card.Length; i++)
		{
			do
			{
				card[i] = Utility.GetRandom(1, NUMBER_MAX + 1);
			} while (System.Array.IndexOf(card, card[i], 0, i) >= 0);
			_numbers[i].text = card[i].ToString();
			_lamps[i].SetActive(false);
		}
	}

	// ベットを上げる: the first bet after a game takes a new card
	public void PressUp()
	{
		if (bet == 0 && balls[0] != 0)
		{
			System.Array.Clear(balls, 0, balls.Length);
			NewCard();
		}
		if (CasinoCommon.Coin < bet_ratio)
		{
			_message.SetNotHaveEnoughCoinMessage();
			return;
		}
		CasinoCommon.Coin -= bet_ratio;
		bet += bet_ratio;
		_message.SetBetMessage(CasinoCommon.Coin, bet);
	}

	// 開始: ten different balls light the card, the lines pay, the balance goes to the save
	public void PressStart()
	{
		if (bet == 0)
		{
			return;
		}
		_message.SetBetAndStartMessage(CasinoCommon.Coin, bet);
		for (int n = 0; n < balls.Length; n++)
		{
			do
			{
				balls[n] = Utility.GetRandom(1, NUMBER_MAX + 1);
			} while (System.Array.IndexOf(balls, balls[n], 0, n) >= 0);
			int cell = System.Array.IndexOf(card, balls[n]);
			if (cell >= 0)
			{
				_lamps[cell].SetActive(true);
			}
			_message.SetBallNoMessage(n + 1, balls[n], CasinoCommon.Coin, bet);
		}
		lines = 0;
		foreach (int[] line in LINES)
		{
			if (System.Array.TrueForAll(line, cell => _lamps[cell].activeSelf))
			{
				lines++;
			}
		}
		prize = bet * payout[Mathf.Min(lines, payout.Length - 1)];
		CasinoCommon.Coin += prize;
		CasinoCommon.SetCoinNumToSaveData();
		if (prize > 0)
		{
			_message.SetCongratulationsMessage(prize);
		}
		else
		{
			_message.SetLostMessage(CasinoCommon.Coin, bet);
		}
		bet = 0;
	}

	// やめる: a bet laid and not played goes back
	public void PressExit()
	{
		CasinoCommon.Coin += bet;
		bet = 0;
		casino.Close = true;
	}
}
