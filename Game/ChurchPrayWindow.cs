/// <summary>
/// 教会の「祈る」（冒険の書に記録）ウィンドウ。持ち主が毎フレーム PressBtn を見る。
/// </summary>
public class ChurchPrayWindow : ChurchDelayWindow
{
	/// <summary>
	/// The last save-slot button pressed, or None. Each button callback overwrites it, and both
	/// Open and Close set it back to None.
	/// </summary>
	private nsChurch.PrayPressBtn pressBtn = nsChurch.PrayPressBtn.None;

	public nsChurch.PrayPressBtn PressBtn
	{
		get { return pressBtn; }
	}

	// 開閉のたびに前の選択を消す
	public override bool Open( int move_no = 0 )
	{
		pressBtn = nsChurch.PrayPressBtn.None;
		// The field is cleared before the base Open runs, so the owner cannot read a choice left
		// over from the previous showing.
		return base.Open( move_no );
	}

	public override bool Close( int move_no = 0 )
	{
		pressBtn = nsChurch.PrayPressBtn.None;
		return base.Close( move_no );
	}

	// ボタンから呼ばれる（冒険の書1～3）
	public void PressSave1Btn() { pressBtn = nsChurch.PrayPressBtn.Save1; }
	public void PressSave2Btn() { pressBtn = nsChurch.PrayPressBtn.Save2; }
	public void PressSave3Btn() { pressBtn = nsChurch.PrayPressBtn.Save3; }
}
