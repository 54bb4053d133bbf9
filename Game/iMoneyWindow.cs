using UnityEngine;

/// <summary>
/// Gold window. The shown amount counts toward the party's gold over COUNT_TIME seconds after
/// InitDispCount; in auto mode it follows the party's gold by itself.
/// </summary>
public class iMoneyWindow : ShopDelayWindow
{
	// 表示を数え上げる時間(秒)
	private const float COUNT_TIME = 0.5f;

	private enum eText
	{
		Money = 0,
	}

	private bool autoFlg = true;

	private int dispMoney = 0;

	private int countFrom = 0;
	private int countTo = 0;
	private float countStartTime = 0f;
	private bool isCounting = false;

	public bool IsAuto
	{
		get { return autoFlg; }
	}

	public void SetAutoFlg(bool flg)
	{
		autoFlg = flg;
	}

	public int GetDispMoney()
	{
		return dispMoney;
	}

	// 所持金をそのまま表示する
	public void SetDispMoney()
	{
		SetDispMoney(user_param.GetPartyMoney());
	}

	public void SetDispMoney(int money)
	{
		dispMoney = money;
		isCounting = false;
		UpdateLabel();
	}

	/// <summary>
	/// Starts counting from the shown amount 'from' to the party's gold, delay seconds after time.
	/// </summary>
	public void InitDispCount(int from, float time, float delay)
	{
		countFrom = from;
		countTo = user_param.GetPartyMoney();
		countStartTime = time + delay;
		dispMoney = from;
		isCounting = true;
		UpdateLabel();
	}

	public void UpdateDispCount()
	{
		if (!isCounting)
		{
			return;
		}
		float rate = Mathf.Clamp01((Time.realtimeSinceStartup - countStartTime) / COUNT_TIME);
		dispMoney = countFrom + (int)((countTo - countFrom) * rate);
		if (rate >= 1f)
		{
			dispMoney = countTo;
			isCounting = false;
		}
		UpdateLabel();
	}

	public bool IsFinishedDispCount()
	{
		return !isCounting;
	}

	public bool IsFinishedAutoCount()
	{
		return !autoFlg || dispMoney == user_param.GetPartyMoney();
	}

	protected override void UpdateInner()
	{
		if (!IsCreateWindow)
		{
			return;
		}
		if (autoFlg && !isCounting && dispMoney != user_param.GetPartyMoney())
		{
			InitDispCount(dispMoney, Time.realtimeSinceStartup, 0f);
		}
		UpdateDispCount();
	}

	private void UpdateLabel()
	{
		if (windowPrefabTag != null && windowPrefabTag.textList.Length > (int)eText.Money)
		{
			windowPrefabTag.textList[(int)eText.Money].text = dispMoney.ToString();
		}
	}

	protected override void PostCreate()
	{
		UpdateLabel();
	}

	public void OpenImmediate()
	{
		MoveWindowImmediate(true);
	}

	public void CloseImmediate()
	{
		MoveWindowImmediate(false);
	}
}
