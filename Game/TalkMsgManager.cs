/// <summary>
/// Selects a message table by place and looks up messages in it. SetMsgBuff loads the Church and
/// Shop tables once and skips later calls. Init sets the current place, and GetMsg reads from that
/// place's table, so with PlaceID.None the table is null.
/// </summary>
public static class TalkMsgManager
{
	public enum PlaceID
	{
		None = 0,//	無効
		
		Church,	//	教会
		Shop,		//	ショップ

		Num,
	}

	static private PlaceID			_place;	

	public static void Init(PlaceID place)
	{
		_place = place;
	}

	public static void Exit()
	{
		_place = PlaceID.None;
	}

	public static string GetMsg(int msgNo)
	{
		return CMsgString.GetStr(GetMsgData(), msgNo);
	}

	public static CMsgString[] GetMsgData()
	{
		return _msgData[(int)_place];
	}
	
	public static void SetMsgBuff() 
	{
		if(_setMsgBuff)
			return;

		_msgData[(int)PlaceID.Church] =  MessageManager.SetBuff(dq_menu.mc_talk_message_data.buff.bytes);
		_msgData[(int)PlaceID.Shop] =  MessageManager.SetBuff(dq_menu.cmd_shoptalk_message_data.buff.bytes);

		_setMsgBuff = true;
	}

	/// <summary>
	/// Indexed by PlaceID; SetMsgBuff fills only the Church and Shop entries.
	/// </summary>
	static CMsgString[][] _msgData = new CMsgString [ (int)PlaceID.Num ][];		//	メッセージデータ

	//	メッセージデータ読み込み制御フラグ
	static bool	_setMsgBuff = false;	//	trueなら読んでる
}
