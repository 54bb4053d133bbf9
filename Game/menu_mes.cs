using System.Collections.Generic;

/// <summary>
/// Menu message helpers: ID-indexed text files ("@id" header lines, the text up to the next '@'),
/// the state of a talk window as the menus see it, and the menu talk partner.
/// </summary>
public static class menu_mes
{
	public enum MES_CHKSTATE
	{
		NONE = 0,	// 窓なし
		TALK,		// 文字送り中
		GOPAGE,		// ページ送り待ち
		END,		// 終了
	}

	public enum DQMES_ADJUST
	{
		CURSOR = 0,
		CENTER,
	}

	public enum DQ_WINTYPE
	{
		WINTYPE_NONE = 0,
		WINTYPE_36 = 36,
	}

	public enum ID
	{
		RENKIN_RECIPE2 = 0,
		RENKIN_RECIPE2_3,
	}

	/// <summary>
	/// A loaded menu text file.
	/// </summary>
	public class MES_TEXT_INFO
	{
		public BytePtr buff;
		public int size;
	}

	/// <summary>
	/// The messages of an ID text file by number.
	/// </summary>
	public class MES_STRING_VAR_TABLE : CppClass
	{
		public Dictionary<int, string> table = new Dictionary<int, string>();

		public static MES_STRING_VAR_TABLE LoadCreate(BytePtr adr, mgCStack stack)
		{
			if (!adr)
			{
				return null;
			}
			return Create(Conversion.EncodingUTF8.GetString(adr.bytes, adr.pos, adr.bytes.Length - adr.pos));
		}

		/// <summary>
		/// Each "@id" line starts a message; its text runs from the next line to the next '@'. Lines
		/// beginning with "//" are comments.
		/// </summary>
		public static MES_STRING_VAR_TABLE Create(string text)
		{
			MES_STRING_VAR_TABLE ret = new MES_STRING_VAR_TABLE();
			int i = 0;
			while (i < text.Length)
			{
				int at = text.IndexOf('@', i);
				if (at < 0)
				{
					break;
				}
				int j = at + 1;
				int num = 0;
				bool digit = false;
				while (j < text.Length && '0' <= text[j] && text[j] <= '9')
				{
					num = num * 10 + (text[j] - '0');
					digit = true;
					j++;
				}
				i = j;
				if (!digit)
				{
					continue;
				}
				int nl = text.IndexOf('\n', j);
				if (nl < 0)
				{
					ret.table[num] = string.Empty;
					break;
				}
				string body = string.Empty;
				message.StrCopy(text.Substring(nl + 1), ref body);
				ret.table[num] = body.TrimEnd('@');
				i = nl + 1;
			}
			return ret;
		}

		public string Get(int id)
		{
			string s;
			return table.TryGetValue(id, out s) ? s : null;
		}
	}

	public const int DQ_CHARA_NAME_MES_TOP = 9000;	// 仲間の名前メッセージの先頭
	public const int DQ_CURSE_MES_TOP = 9100;		// 呪い装備メッセージの先頭
	public const int DQ_TACTICS_MES_TOP = 9200;		// さくせん名メッセージの先頭
	public const int DQ_ENEMYLIST_MES_TOP = 9300;	// 敵グループ一覧メッセージの先頭

	private static int message_okuri;
	private static object menu_ctrl_mes_chara;
	private static bool menu_ctrl_mes_talk;

	//-------------------------------------------------
	// IDテキスト
	//-------------------------------------------------
	public static MES_STRING_VAR_TABLE LoadIDMessageText(mgCStack stack, BytePtr buff, int size, bool conv)
	{
		if (!buff || size <= 0)
		{
			return null;
		}
		MES_STRING_VAR_TABLE ret = MES_STRING_VAR_TABLE.Create(Conversion.BufferText(buff, size));
		if (conv)
		{
			List<int> keys = new List<int>(ret.table.Keys);
			foreach (int k in keys)
			{
				ret.table[k] = message.ReplaceSimpleTag(message.TagUnification(ret.table[k]));
			}
		}
		return ret;
	}

	public static string GetMesStringData(object head, int id)
	{
		MES_STRING_VAR_TABLE tbl = head as MES_STRING_VAR_TABLE;
		return (tbl != null) ? tbl.Get(id) : null;
	}

	/// <summary>
	/// The text with its closing line feed cut.
	/// </summary>
	public static string GetIDMessageText(object head, int id)
	{
		string s = GetMesStringData(head, id);
		if (s != null && s.EndsWith("\n"))
		{
			s = s.Substring(0, s.Length - 1);
		}
		return s;
	}

	//-------------------------------------------------
	// メッセージ番号
	//-------------------------------------------------
	public static int GetDQCharacterNameID(int unit_id)
	{
		return DQ_CHARA_NAME_MES_TOP + unit_id;
	}

	public static int GetCurseMesNo(int unit_id)
	{
		return DQ_CURSE_MES_TOP + unit_id;
	}

	public static int MMSG_ENEMYLIST_NO(int grp_num)
	{
		return DQ_ENEMYLIST_MES_TOP + grp_num;
	}

	public static string GetTacticsString(int no)
	{
		return MessageManager.GetCommonMsgBody(DQ_TACTICS_MES_TOP + no, true);
	}

	//-------------------------------------------------
	// 会話窓の状態
	//-------------------------------------------------
	/// <summary>
	/// Steps the window and says where its talk is. In GOPAGE a key (key_on) sends the page; syssnd
	/// is the page sound (65535 = none).
	/// </summary>
	public static MES_CHKSTATE CheckMessageState(CMessage mes, bool key_on = false, int syssnd = 65535)
	{
		if (!mes)
		{
			return MES_CHKSTATE.END;
		}
		mes.Step();
		switch (mes.State())
		{
			case CMessage.TEXT_STATE_NONE:
				return MES_CHKSTATE.NONE;
			case CMessage.TEXT_STATE_PAGEWAIT:
				if (key_on)
				{
					if (syssnd != 65535)
					{
						dq_sound.SystemSePlay(syssnd);
					}
					mes.GoNextPage();
					return MES_CHKSTATE.TALK;
				}
				return MES_CHKSTATE.GOPAGE;
			case CMessage.TEXT_STATE_END:
				return MES_CHKSTATE.END;
		}
		return MES_CHKSTATE.TALK;
	}

	public static void MessageOkuriSwitch(CMessage mes, bool on)
	{
		message_okuri = on ? 1 : 0;
		if (mes)
		{
			mes.DrawOkuri = on;
		}
	}

	public static int GetMessageOkuri()
	{
		return message_okuri;
	}

	public static void SetMesAbs(CMessage mes, int x, int y)
	{
		if (mes)
		{
			mes.SetAbsWinXY(x, y);
		}
	}

	/// <summary>
	/// Converts val to text of at least keta digits (zero padded when zero is set; sign '+' when
	/// plus is set).
	/// </summary>
	public static void ConvIntToStr(int val, ref string str, bool plus)
	{
		str = (plus && val >= 0 ? "+" : string.Empty) + val.ToString();
	}

	public static string ConvIntToStr(int val, string str, int zero, int keta, bool plus)
	{
		string s = (zero != 0) ? System.Math.Abs(val).ToString().PadLeft(keta, '0') : System.Math.Abs(val).ToString().PadLeft(keta, ' ');
		if (val < 0)
		{
			s = "-" + s;
		}
		else if (plus)
		{
			s = "+" + s;
		}
		return s;
	}

	//-------------------------------------------------
	// 会話相手
	//-------------------------------------------------
	public static void InitMenuCtrlMesChara()
	{
		menu_ctrl_mes_chara = null;
		menu_ctrl_mes_talk = false;
	}

	public static void AssignMenuCtrlMesChara(object chara)
	{
		menu_ctrl_mes_chara = chara;
	}

	public static void MenuCtrlMesTalk(bool talk)
	{
		menu_ctrl_mes_talk = talk;
	}

	/// <summary>
	/// Closes the scene's talk window.
	/// </summary>
	public static void scene_message_off(dqCScene scene)
	{
		CMessage mes = scene.GetMessage(0);
		if (mes)
		{
			mes.CloseMesWin();
		}
	}
}
