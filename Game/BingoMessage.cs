/*
 * Fills the bingo screen's labels through a label-message dictionary, with one public method for
 * each game moment: bet placed, ball called, reach count, loss, bingo win, or too few coins. Start
 * registers the five labels, so it must run before any setter is called. Most setters show the
 * center bar, rewrite the coin and bet labels, then put one numbered message in the lower label.
 * The win and no-coin cases instead hide the bar, put their text in the big label and blank the
 * other labels.
 */
using UnityEngine;

public class BingoMessage : MonoBehaviour
{
	public UISprite	_frameSprite;
	public UISprite _centerBarSprite;
	public UILabel	_upperLabel;
	public UILabel	_lowerLabel;
	public UILabel	_bigLabel;
	public UILabel	_coinLabel;
	public UILabel	_betLabel;
	
	/// <summary>
	/// Null until Start runs, and every setter dereferences it.
	/// </summary>
	private LabelMsgDictionary	_labelMsgDic;
	
	private void Start()
	{
		_labelMsgDic = new LabelMsgDictionary();
		_labelMsgDic.AddLabel(_upperLabel);
		_labelMsgDic.AddLabel(_lowerLabel);
		_labelMsgDic.AddLabel(_bigLabel);
		_labelMsgDic.AddLabel(_coinLabel);
		_labelMsgDic.AddLabel(_betLabel);	
	}
	
	// ベットして開始を押した
	public void SetBetAndStartMessage(int coin, int bet)
	{
		SetCenterBarDisp(true);
		SetCoinAndBetMessage(coin, bet);
		
		_labelMsgDic.SetText(_lowerLabel, 63911);
	}

	// ベットして終了を選択した
	public void SetBetMessage(int coin, int bet)
	{
		SetCenterBarDisp(true);
		SetCoinAndBetMessage(coin, bet);
		_lowerLabel.text = string.Empty;
	}
	
	// ボールの番号を発表
	public void SetBallNoMessage(int count, int ballNo, int coin, int bet)
	{
		SetCenterBarDisp(true);
		SetCoinAndBetMessage(coin, bet);
		
		_labelMsgDic.SetUseReplaceTag(_lowerLabel, true);
		_labelMsgDic.GetMessage(_lowerLabel).SetValue(0, ballNo);
		// The message number is offset by the call count, starting at 63912 for count 1, so count
		// 3 gives 63914.
		_labelMsgDic.SetText(_lowerLabel, 63912 + count - 1);
	}
	
	// リーチの段数を発表
	public void SetReachMessage(int reachNum, int coin, int bet)
	{
		SetCenterBarDisp(true);
		SetCoinAndBetMessage(coin, bet);

		// Offset the same way: reachNum 1 gives 63922 and reachNum 2 gives 63923.
		_labelMsgDic.SetText(_lowerLabel, 63922 + reachNum - 1);
	}

	//コインが足りない
	public void SetNotHaveEnoughCoinMessage()
	{
		SetCenterBarDisp(false);
		_labelMsgDic.SetText(_bigLabel, 63932);
		_upperLabel.text = string.Empty;
		_lowerLabel.text = string.Empty;
		_coinLabel.text = string.Empty;
		_betLabel.text = string.Empty;
	}
	
	// ビンゴになった！
	public void SetCongratulationsMessage(int prize)
	{
		SetCenterBarDisp(false);
		_labelMsgDic.SetUseReplaceTag(_bigLabel, true);
		_labelMsgDic.GetMessage(_bigLabel).SetValue(0, prize);
		_labelMsgDic.SetText(_bigLabel, 63931);
		_upperLabel.text = string.Empty;
		_lowerLabel.text = string.Empty;
		_coinLabel.text = string.Empty;
		_betLabel.text = string.Empty;
	}

	// ビンゴにならなかった
	public void SetLostMessage(int coin, int bet)
	{
		SetCenterBarDisp(true);
		SetCoinAndBetMessage(coin, bet);

		_labelMsgDic.SetText(_lowerLabel, 63925);
	}
	
	// 帯を表示
	private void SetCenterBarDisp(bool disp)
	{
		_centerBarSprite.enabled = disp;
		// The big label is blanked only when the bar is shown; callers that hide the bar set the
		// big label themselves.
		if (disp)
		{
			_bigLabel.text = string.Empty;	
		}
	}

	// 所持コイン・ベットコインの文字表示処理
	private void SetCoinAndBetMessage(int coin, int bet)
	{
		_labelMsgDic.SetUseReplaceTag(_coinLabel, true);
		_labelMsgDic.GetMessage(_coinLabel).SetValue(0, coin);
		
		_labelMsgDic.SetUseReplaceTag(_betLabel, true);
		// The coin value goes into slot 0 of its message and the bet into slot 1 of its message.
		_labelMsgDic.GetMessage(_betLabel).SetValue(1, bet);
		
		_labelMsgDic.SetText(_upperLabel, 63900);
		_labelMsgDic.SetText(_coinLabel, 63901);
		_labelMsgDic.SetText(_betLabel, 63902);
	}
}
