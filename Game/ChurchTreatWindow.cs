/// <summary>
/// 教会の治療（蘇生・毒直し・呪い解除）で仲間を選ぶウィンドウ。持ち主が毎フレーム PressBtn を見る。
/// </summary>
public class ChurchTreatWindow : ChurchDelayWindow
{
	/// <summary>
	/// The last party-slot button pressed, or None. Each button callback overwrites it, and Open,
	/// Close and ClearPressBtn set it back to None.
	/// </summary>
	private nsChurch.TreatPressBtn pressBtn = nsChurch.TreatPressBtn.None;

	public nsChurch.TreatPressBtn PressBtn
	{
		get { return pressBtn; }
	}

	// 開閉のたびに前の選択を消す
	public override bool Open( int move_no = 0 )
	{
		pressBtn = nsChurch.TreatPressBtn.None;
		// The reset happens before the base Open, so a press from an earlier treatment is never
		// read as a new choice.
		return base.Open( move_no );
	}

	public override bool Close( int move_no = 0 )
	{
		pressBtn = nsChurch.TreatPressBtn.None;
		return base.Close( move_no );
	}

	// 一度見た押下を消す
	public void ClearPressBtn() { pressBtn = nsChurch.TreatPressBtn.None; }

	// ボタンから呼ばれる（並び順1～4の仲間）
	public void PressChar1Btn() { pressBtn = nsChurch.TreatPressBtn.Char1; }
	public void PressChar2Btn() { pressBtn = nsChurch.TreatPressBtn.Char2; }
	public void PressChar3Btn() { pressBtn = nsChurch.TreatPressBtn.Char3; }
	public void PressChar4Btn() { pressBtn = nsChurch.TreatPressBtn.Char4; }
}
