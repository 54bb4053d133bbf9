/*
 * Button and error codes for the church screen, as enums.
 */
namespace nsChurch
{
	//外部入力
	public enum PressCmnBtn
	{
		None,
		Back,
		Close,
	}
	//ミサ祈りボタン入力
	public enum PrayPressBtn
	{
		Save1,
		Save2,
		Save3,

		Num,
		/// <summary>
		/// Over shares Num's value 3; NumAll is 4 and None becomes 5.
		/// </summary>
		Over	= Num,
		NumAll	= Num + 1,
		None,
	}
	//トップメニューボタン入力
	public enum TopMenuPressBtnc
	{
		None,
		Pray,	//祈る
		Poison,	//毒直し
		Death,	//蘇生
		Curse,	//呪い解除
	}
	public enum TreatPressBtn
	{
		Char1,
		Char2,
		Char3,
		Char4,
		Num,
		None,
	}

	//セーブデータの不正
	public enum LoadMissType
	{
		NoUse,
		Break,
		Num,
		None,
	}
}
