/*
 * Keeps the last top-menu button pressed in one field. Each button callback overwrites it, and
 * only Open and Close set it back to None, so a later press replaces an earlier unread one.
 */
using UnityEngine;

/// <summary>
/// 教会のトップメニュー（祈る・毒直し・蘇生・呪い解除）。持ち主が毎フレーム PressBtn を見る。
/// </summary>
public class ChurchTopMenuWindow : ChurchDelayWindow
{
	private nsChurch.TopMenuPressBtnc pressBtn = nsChurch.TopMenuPressBtnc.None;

	public nsChurch.TopMenuPressBtnc PressBtn
	{
		get { return pressBtn; }
	}

	// 開くときに前の選択を消す
	public bool Open()
	{
		pressBtn = nsChurch.TopMenuPressBtnc.None;
		// Unlike the other church windows, this Open and Close are not overrides. They take no
		// move number and always pass 0 to the base.
		return base.Open(0);
	}

	public bool Close()
	{
		pressBtn = nsChurch.TopMenuPressBtnc.None;
		return base.Close(0);
	}

	// ボタンから呼ばれる
	public void PressPrayBtn()
	{
		pressBtn = nsChurch.TopMenuPressBtnc.Pray;
	}

	public void PressPoisonBtn()
	{
		pressBtn = nsChurch.TopMenuPressBtnc.Poison;
	}

	public void PressDeathBtn()
	{
		pressBtn = nsChurch.TopMenuPressBtnc.Death;
	}

	public void PressCurseBtn()
	{
		pressBtn = nsChurch.TopMenuPressBtnc.Curse;
	}
}
