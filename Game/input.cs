/// <summary>
/// Holds pad constants and one registered CGamePad, which GamePadStep advances by one step per
/// call, plus a stick calibration that turns raw axis readings into signed values with a dead zone;
/// read_pad and pad_button_read return fixed values.
/// </summary>
public static class input
{
	public	const	int		SCE_PADL3 = 0x0200;	//LEFTスティック押し込み
	public	const	int		SCE_PADR3 = 0x0400;	//RIGHTスティック押し込み

	public	const	int		PAD_AXIS_MIN = 50;						//!< スティックの入力値下限
	public	const	int		PAD_AXIS_MAX = 128;						//!< スティックの入力値上限
	/// <summary>
	/// (128 + 128) / 2 gives 128, the raw reading of a centred stick.
	/// </summary>
	public	const	int		PAD_AXIS_CENTER = ((PAD_AXIS_MAX+128)/2);	//!< スティックの入力値の中心
	
	public	const	int		STACK_SIZE = 1024;
	public	const	int		DEF_PRIORITY = 40;

	const	int		ANALOG_PAD		= 7;	//ANALOG_PAD

	public	static	CGamePad	GamePad = null;

	public	static	void			InitGamePad()
	{
	}

	//ゲームパッドコールバック
	static	void			GamePadCallBack() 
	{
	}

	//ゲームパッドメインループ
	public	static	void			GamePadStep()
	{
		// A null pad tests false, so stepping is skipped until EntryGamePad has run.
		if(GamePad)	GamePad.Step(1);
	}

	static	void			CreateGamePadThread(int pri)
	{
	}


	public	static	bool			EntryGamePad(CGamePad pad)
	{
		// Replaces any previously registered pad.
		GamePad = pad;
		return	true;
	}

	public	static	void			EndGamePad()
	{
	}

	public	static	int		AxisCalibration	(int axis)
	{
		int	 ret = axis - PAD_AXIS_CENTER;
		// Offsets within ±49 of centre are a dead zone and return 0.
		if(ret < PAD_AXIS_MIN && - PAD_AXIS_MIN< ret)	return 0;
		
		if(ret > 0)
		{
			// Maps offsets 50 to 127 onto 1 to 128: axis 178 gives (50 + 1 - 50) * 128 / 78 = 1,
			// and axis 255 gives 78 * 128 / 78 = 128.
			ret = (ret + 1 - PAD_AXIS_MIN) * PAD_AXIS_CENTER /(PAD_AXIS_MAX - PAD_AXIS_MIN);
		}
		else {
			// Negative offsets map the same way: axis 0 gives (-128 + 50) * 128 / 78 = -128.
			// Integer division truncates toward zero.
			ret = (ret + PAD_AXIS_MIN) * PAD_AXIS_CENTER /(PAD_AXIS_MAX - PAD_AXIS_MIN);
		}

		return	ret;
	}

	public	static	bool	read_pad(PAD_STATUS pad, int port, int slot, int socket_no)
	{
		return true;
	}

	public	static	int		pad_button_read(PAD_STATUS pad, int port, int slot, int socket_no)
	{
		int	button = 0;
		return button;
	}
}
