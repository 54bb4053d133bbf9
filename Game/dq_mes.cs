/// <summary>
/// Game-wide message state: the gold window, the message clip transition, the player-parameter
/// message and the system yes/no message.
/// </summary>
public static class dq_mes
{
	public const int MESSAGE_CLIP_STEP = 4;		// 1フレームのクリップ移動量
	public const int MESS_PLAYER_PARAM_TIME = 90;	// パラメータ表示フレーム数

	private static CDQMes money_mes;
	private static bool money_draw;
	private static bool money_active = true;

	private static int message_clip_dy;
	private static int message_clip_cnt;

	private static int mess_player_param_cnt;

	private static bool sys_yesno_boot;
	private static dqCScene sys_mess_scene;

	//-------------------------------------------------
	// メッセージ
	//-------------------------------------------------
	/// <summary>
	/// A message window over the message table tbl, driven through ctrl.
	/// </summary>
	public static CMessage CreateCMes(mgCStack stack, int size, CMsgString[] tbl, IMessageControl ctrl)
	{
		CMessage mes = new CMessage(ctrl);
		mes.SetBuff(tbl);
		return mes;
	}

	/// <summary>
	/// Readable tags to formal ones, then the simple colour tags to label codes.
	/// </summary>
	public static void ConvertStringDQ(string src, out string dst)
	{
		dst = (src == null) ? null : message.ReplaceSimpleTag(message.TagUnification(src));
	}

	/// <summary>
	/// A message is in use while its window has text.
	/// </summary>
	public static bool check_used_message(CMessage mes)
	{
		return mes && mes.State() != CMessage.TEXT_STATE_NONE;
	}

	public static bool IsSysMessageActive(dqCScene scene)
	{
		return check_used_message(scene.GetMessage(0));
	}

	/// <summary>
	/// Items whose get message names the one who took it: those a character can use or equip.
	/// </summary>
	public static bool IsGetItemMessageSp(int item_id)
	{
		return itemdata.IsEnableEquipItem(item_id) != 0;
	}

	//-------------------------------------------------
	// ゴールド窓
	//-------------------------------------------------
	public static void CreateMoneyMes(mgCStack stack)
	{
		money_mes = new CDQMes(new NullMessageControl());
		money_mes.SetBuff(MessageManager.GetCommonMsg());
		money_draw = false;
		money_active = true;
	}

	public static CDQMes GetMoneyMes()
	{
		return money_mes;
	}

	public static void MoneyDrawSet(bool f)
	{
		money_draw = f;
	}

	public static void MoneyDrawActive(bool f)
	{
		money_active = f;
		if (money_mes)
		{
			money_mes.SetNoneActive(!f);
		}
	}

	public static bool IsMoneyMesDraw()
	{
		return money_draw && money_mes;
	}

	public static void MoneyDraw()
	{
		if (IsMoneyMesDraw())
		{
			money_mes.DrawMes();
		}
	}

	//-------------------------------------------------
	// メッセージのクリップ（窓のスクロール）
	//-------------------------------------------------
	public static void InitMessageClip()
	{
		message_clip_dy = 0;
		message_clip_cnt = 0;
	}

	/// <summary>
	/// Starts moving the windows by dy; it takes |dy| / MESSAGE_CLIP_STEP steps.
	/// </summary>
	public static void BeginMessageClip(int dy)
	{
		message_clip_dy = dy;
		message_clip_cnt = (System.Math.Abs(dy) + MESSAGE_CLIP_STEP - 1) / MESSAGE_CLIP_STEP;
	}

	public static void StepMessageClip()
	{
		if (0 < message_clip_cnt)
		{
			message_clip_cnt--;
		}
	}

	public static bool CheckMessageClipNow()
	{
		return 0 < message_clip_cnt;
	}

	//-------------------------------------------------
	// プレイヤーパラメータ表示
	//-------------------------------------------------
	public static bool IsMessPlayerParam()
	{
		return 0 < mess_player_param_cnt;
	}

	/// <summary>
	/// 1 on the step the display ends, else 0.
	/// </summary>
	public static int StepMessPlayerParam()
	{
		if (0 < mess_player_param_cnt)
		{
			mess_player_param_cnt--;
			if (mess_player_param_cnt == 0)
			{
				return 1;
			}
		}
		return 0;
	}

	public static void DrawMessPlayerParam()
	{
	}

	//-------------------------------------------------
	// システムのはい・いいえ
	//-------------------------------------------------
	public static void OpenSystemMessInfo(dqCScene scene)
	{
		sys_mess_scene = scene;
	}

	/// <summary>
	/// True while a yes/no question of the system message is open.
	/// </summary>
	public static bool CheckBootYesNoMessage()
	{
		if (sys_mess_scene == null)
		{
			return false;
		}
		sys_yesno_boot = check_used_message(sys_mess_scene.GetMessage(0));
		return sys_yesno_boot;
	}

	public static void EndYesNoMessage()
	{
		sys_yesno_boot = false;
		sys_mess_scene = null;
	}
}
