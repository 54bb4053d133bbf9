using UnityEngine;

/// <summary>
/// The slot machine screen's controller: one at a time (Instance), holding the coins one bet step
/// costs on the machine the menu call chose (casino.cinfo.m_slot_type). Bet steps leave the coin
/// balance as they are laid; a spin stops the three reels on symbols drawn from the game's random
/// source and pays three alike at the bet times that symbol's multiple (bin_ext/slot_payout.txt).
/// </summary>
public class SlotController : MonoBehaviour
{
	// 台の種類ごとの1ベットのコイン数
	static readonly int[] BET_RATIO_TABLE = { 1, 10, 100 };

	public static SlotController Instance { get; private set; }

	public int bet_ratio;

	public SlotUI _ui;
	public SlotMessage _message;
	// リールの絵柄 (symbol numbers) と当たりランプ
	public UILabel[] _reels = new UILabel[0];
	public GameObject _lamp;

	public int bet;
	public int[] stops = new int[3];
	public int prize;

	private int[] payout;

	void Awake()
	{
		Instance = this;
		int type = casino.cinfo.m_slot_type;
		// 範囲外の種類は1コイン台
		bet_ratio = ( 0 <= type && type < BET_RATIO_TABLE.Length ) ? BET_RATIO_TABLE[type] : BET_RATIO_TABLE[0];
		CasinoCommon.Coin = CasinoCommon.GetInitCoinNum();
		payout = CasinoCommon.LoadPayout("slot_payout");
	}

	void Start()
	{
		_ui.SetButtonsEnabledFromBetValue(bet);
		_lamp.SetActive(false);
	}

	void OnDestroy()
	{
		if( Instance == this ){ Instance = null; }
	}

	// ベットを上げる/下げる
	public void PressUp()
	{
		CasinoCommon.Coin -= bet_ratio;
		bet += bet_ratio;
		_message.SetBetMessage(CasinoCommon.Coin, bet);
		_ui.SetButtonsEnabledFromBetValue(bet);
	}

	public void PressDown()
	{
		CasinoCommon.Coin += bet_ratio;
		bet -= bet_ratio;
		_message.SetBetMessage(CasinoCommon.Coin, bet);
		_ui.SetButtonsEnabledFromBetValue(bet);
	}

	// 回す: the reels stop, three alike pay, the balance goes to the save
	public void PressStart()
	{
		for (int i = 0; i < stops.Length; i++)
		{
			stops[i] = Utility.GetRandom(0, payout.Length);
			_reels[i].text = stops[i].ToString();
		}
		prize = (stops[0] == stops[1] && stops[1] == stops[2]) ? bet * payout[stops[0]] : 0;
		CasinoCommon.Coin += prize;
		CasinoCommon.SetCoinNumToSaveData();
		_lamp.SetActive(prize > 0);
		if (prize > 0)
		{
			_message.SetCongratulationsMessage(prize);
		}
		else
		{
			_message.SetLostMessage(CasinoCommon.Coin, bet);
		}
		bet = 0;
		_ui.SetButtonsEnabledFromBetValue(bet);
	}

	// やめる: a bet laid and not spun goes back
	public void PressExit()
	{
		CasinoCommon.Coin += bet;
		bet = 0;
		casino.Close = true;
	}
}
