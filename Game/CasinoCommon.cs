/*
 * Gathers casino-wide helpers as statics: the coin count, payout loading, message lookup and
 * fanfare playback over the save data, message manager and sound system. The coin count lives only
 * in memory. GetInitCoinNum reads the saved value, and SetCoinNumToSaveData writes Coin back.
 */
using UnityEngine;

public static class CasinoCommon
{
	// メダル
	private static int _coin;

	// 更新
	public static void Update()
	{
		// me再生の終了を検出して次をリクエスト
		CasinoMeCall.Update();
	}

	// メダルのゲッター/セッター
	public static int Coin
	{
		get { return _coin; }
		set
		{
			_coin = value;
			
			// Clamps to 0..99999999, so setting -5 stores 0 and setting 100000000 stores 99999999.
			if (_coin < 0)
			{
				_coin = 0;
			}
			if (_coin > 99999999)
			{
				_coin = 99999999;
			}
		}
	}

	// コインの初期数を取得
	public static int GetInitCoinNum()
	{
		return dq_main.SaveData.CasinoData.Coin;
	}
	// コインの現在数をセーブデータへ
	public static void SetCoinNumToSaveData()
	{
		dq_main.SaveData.CasinoData.Coin = Coin;
	}
	
	// 配当表 (bin_ext/<name>.txt: one multiple of the bet a line)
	public static int[] LoadPayout(string name)
	{
		BytePtr data = BytePtr.Null;
		int size;
		if (!file.LoadFileLocal("bin_ext/" + name + ".txt", ref data, out size))
		{
			// When loading fails, an empty table is returned instead.
			return new int[0];
		}
		string[] lines = System.Text.Encoding.UTF8.GetString(data.bytes, data.pos, size).Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
		// Trim strips a trailing '\r' from CRLF files, and a line that isn't a number makes
		// int.Parse throw.
		return System.Array.ConvertAll(lines, line => int.Parse(line.Trim()));
	}

	// コインが99999999枚持てているかどうか
	public static bool HasCoinFull()
	{
		return Coin >= 99999999;
	}
	
	// 共通カジノテキストを取得
	public static string GetText(int msgNo)
	{
		// Empty text is returned until the common message table is loaded.
		if (MessageManager.GetCommonMsg() == null)
		{
			return string.Empty;
		}
		return MessageManager.GetCommonMsgBody(msgNo, true);
	}
	
	// コインが足りないメッセージを取得
	public static string GetNotHaveEnoughCoinText()
	{
		int msgId = 63713;
		return GetText(msgId);	
	}

	
	
	
	///////////////////////////////////////////////////////////////////////////
	

	// ME初期化
	public static void InitMe()
	{
		CasinoMeCall.Init();
	}
	
	// ME再生
	public static void PlayMe(CasinoMeCall.CasinoFanfareId id)
	{
		CasinoMeCall.Play(id);
	}
	
	// MEを再生し終わったか
	public static bool IsMePlayEnd()
	{
		return !dq_sound.IsNowPlayingStreamingMe(-1);
	}
}
