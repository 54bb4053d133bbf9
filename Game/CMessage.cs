using System.Collections.Generic;
using System.Text;

/// <summary>
/// One message window's text state: the message table it reads from, the tag values (strings,
/// numbers, item names) it fills in, the pages it lays out and hands to its IMessageControl, and
/// the talk state the callers poll through State().
/// </summary>
public class CMessage : CppClass
{
	//-------------------------------------------------
	// 状態
	//-------------------------------------------------
	public const int TEXT_STATE_NONE = 0;		// 窓なし
	public const int TEXT_STATE_OPEN = 1;		// 開いた直後
	public const int TEXT_STATE_TALKING = 2;	// 文字送り中
	public const int TEXT_STATE_END = 3;		// 全文表示済み
	public const int TEXT_STATE_CLOSE = 4;		// 閉じ待ち
	public const int TEXT_STATE_PAGEWAIT = 5;	// ページ送り待ち

	public enum COLOR_ID
	{
		NOTHING = 0,
		WHITE,
		BLACK,
		RED,
		BLUE,
		GREEN,
		GRAY,
		YELLOW,
		PINCHI,
		HINSHI,
		DEAD,
		BROWN,
	}

	/// <summary>
	/// A tag string; no is the row of the formal table a readable form stands for.
	/// </summary>
	public class codetbl
	{
		public string cp;
		public int no;
		public codetbl(string cp, int no) { this.cp = cp; this.no = no; }
	}

	/// <summary>
	/// A name tag (s_str) and its capitalised form (b_str).
	/// </summary>
	public class captbl
	{
		public string s_str;
		public string b_str;
		public captbl(string s, string b) { s_str = s; b_str = b; }
	}

	//-------------------------------------------------
	// タグテーブル
	//-------------------------------------------------
	public static readonly codetbl[] StrCodeTbl = MakeTbl(new string[] { message.TAG_HERO, message.TAG_LEADER, message.TAG_MOSTHEROIC, message.TAG_NICKNAME, "<STRING>" }, "<STRING_", message.MES_STR_NUM);
	public static readonly codetbl[] ValCodeTbl = MakeTbl(new string[] { "<VAL>" }, "<VAL_", message.MES_VALUE2_NUM);
	public static readonly codetbl[] ItemCodeTbl = MakeTbl(new string[] { "<I_NAME>" }, "<I_NAME_", message.MES_ITEMNO_NUM);

	// 読みやすい形式 → 正式なタグの行
	public static readonly codetbl[] StrCodeTbl_rep = MakeRepTbl("○文字", 5, message.MES_STR_NUM);
	public static readonly codetbl[] ValCodeTbl_rep = MakeRepTbl("○数値", 1, message.MES_VALUE2_NUM);
	public static readonly codetbl[] ItemCodeTbl_rep = MakeRepTbl("○道具", 1, message.MES_ITEMNO_NUM);

	public static readonly captbl[] CapTbl = new captbl[]
	{
		new captbl(message.TAG_HERO, message.TAG_CAPHERO),
		new captbl(message.TAG_LEADER, message.TAG_CAPLEADER),
		new captbl(message.TAG_MOSTHEROIC, message.TAG_CAPMOSTHEROIC),
		new captbl(message.TAG_NICKNAME, message.TAG_CAPNICKNAME),
		new captbl(string.Empty, string.Empty),
	};

	public static readonly int[] ControlItemOffsetTbl = new int[]
	{
		message.CONTROL_ITEM_01_OFST, message.CONTROL_ITEM_02_OFST, message.CONTROL_ITEM_03_OFST, message.CONTROL_ITEM_04_OFST,
		message.CONTROL_ITEM_05_OFST, message.CONTROL_ITEM_06_OFST, message.CONTROL_ITEM_07_OFST, message.CONTROL_ITEM_08_OFST,
		message.CONTROL_ITEM_09_OFST, message.CONTROL_ITEM_10_OFST, message.CONTROL_ITEM_11_OFST, message.CONTROL_ITEM_12_OFST,
		message.CONTROL_ITEM_13_OFST, message.CONTROL_ITEM_14_OFST, message.CONTROL_ITEM_15_OFST, message.CONTROL_ITEM_16_OFST,
		0,
	};

	public static readonly string[] SELMES_YesNo = new string[] { "はい", "いいえ" };

	public const string TAG_COLOR = "<TAG_COLOR_";	// <TAG_COLOR_1>..<TAG_COLOR_4>
	public const string TAG_COLOR_END = "</TAG_COLOR>";
	public const string TAG_SELECT3 = "<SELECT3>";	// at the head of a message: its lines are three choices

	private static codetbl[] MakeTbl(string[] head, string numbered, int num)
	{
		List<codetbl> list = new List<codetbl>();
		foreach (string s in head)
		{
			list.Add(new codetbl(s, list.Count));
		}
		for (int i = 1; i <= num; i++)
		{
			list.Add(new codetbl(numbered + i + ">", list.Count));
		}
		return list.ToArray();
	}

	private static codetbl[] MakeRepTbl(string head, int first_row, int num)
	{
		codetbl[] tbl = new codetbl[num];
		for (int i = 0; i < num; i++)
		{
			tbl[i] = new codetbl(head + (i + 1) + "○", first_row + i);
		}
		return tbl;
	}

	//-------------------------------------------------
	// メンバ
	//-------------------------------------------------
	public IMessageControl Control;
	public CFont Font = new CFont();
	public CWindow Window = new CWindow();
	public CMsgString[] lpTextLineTbl;

	public float[] DQWinCP = new float[] { message.DQWINCX_DEF, message.DQWINCY_DEF };
	public int AbsWinX;
	public int AbsWinY;
	public bool AbsWinXFlg;
	public bool AbsWinYFlg;
	public int MesWinX;
	public int MesWinY;
	public int NowYokoHaba;
	public int NowTateHaba;
	public int WindowMode;

	public byte Alpha = 0x80;
	public bool AutoCenteringH;
	public bool CursorAutoCenteringH;
	public bool CloseSeFlg = true;
	public bool DrawOkuri = true;
	public bool ShakeFlag;
	public bool PageWaitFlg;
	public bool Wait_sTagFlg;
	public bool Wait_mTagFlg;
	public bool Wait_lTagFlg;

	public int FontW = font.DST_FONT_W;
	public int FontH = font.DST_FONT_H;
	public int MakeMesNo = -1;
	public int NowCursorGyou;
	public int QuestionGyou = -1;
	public int SaveMesMakeX;

	protected int m_State;
	protected List<string> m_Pages = new List<string>();
	protected List<string> m_Lines = new List<string>();
	protected int m_NowPage;
	protected int m_SentPages;
	protected int m_DrawFontCnt;

	protected int m_Value;
	protected int[] m_Value2 = new int[message.MES_VALUE2_NUM];
	protected string[] m_Str = new string[message.MES_STR_NUM];
	protected int[] m_ItemNo = new int[message.MES_ITEMNO_NUM];
	protected string[] m_TagColor = new string[message.MES_TAGCOLOR_NUM];
	protected int m_ValueClearance;
	protected int m_DigitDrawMode;

	protected string m_MesFileBuff;
	protected int m_MesFileSize;
	protected string m_MesMakePtr;

	protected float m_DrawSpeed = 1.0f;
	protected float m_FontDrawSpeed = message.FONT_DRAW_SPEED_DEF;
	protected float m_HalfFontWPercent = message.HALF_FONT_W_PERCENT_DEF;
	protected uint m_AutoLinefeedW;
	protected int m_AutoLinefeedGyouMax = message.DQ_FIXWIN_GYOU;
	protected int m_GyouSpace = font.FONT_SPACE_H;
	protected bool m_FontDrawSkipFlg;
	protected bool m_VoiceStreamFlag;
	protected bool m_WindowCloseFlg = true;
	protected bool m_WindowFlg = true;
	protected bool m_ShippoFlg = true;
	protected bool m_AsterkakkoClearanceFlg;
	protected bool m_KagikakkoNonVoiceSeFlg;
	protected bool m_Surprise;
	protected font.FONT_MODE m_FontMode;
	protected font.FUCHI m_DrawFuchi;
	protected message.WINDOW_KIND m_WindowKind;
	protected COLOR_ID m_DefColorId = COLOR_ID.NOTHING;
	protected int m_InactiveCursorX = -1;
	protected int m_InactiveCursorY = -1;
	protected string[] m_Selecter;
	protected int m_FukidashiPos = -1;
	protected int m_AutoSetRef;
	protected CMessage m_Oya;
	protected int m_EtcMode;

	public CMessage() : this(new NullMessageControl())
	{
	}

	public CMessage(IMessageControl ctrl)
	{
		InitAll();
		SetControl(ctrl);
	}

	//-------------------------------------------------
	// 初期化
	//-------------------------------------------------
	public void InitAll()
	{
		Init();
		lpTextLineTbl = null;
		m_MesFileBuff = null;
		m_MesFileSize = 0;
		m_MesMakePtr = null;
		ResetAbsWinXY();
		DQWinCP[0] = message.DQWINCX_DEF;
		DQWinCP[1] = message.DQWINCY_DEF;
		WindowMode = message.MESWIN_NOTHING;
	}

	/// <summary>
	/// Clears the pages and every tag value, and leaves the window closed.
	/// </summary>
	public void Init()
	{
		InitMesWinTbl();
		m_Value = 0;
		System.Array.Clear(m_Value2, 0, m_Value2.Length);
		System.Array.Clear(m_Str, 0, m_Str.Length);
		System.Array.Clear(m_ItemNo, 0, m_ItemNo.Length);
		System.Array.Clear(m_TagColor, 0, m_TagColor.Length);
		MakeMesNo = -1;
		QuestionGyou = -1;
		m_State = TEXT_STATE_NONE;
	}

	public void InitMesWinTbl()
	{
		m_Pages.Clear();
		m_Lines.Clear();
		m_SentPages = 0;
		m_NowPage = 0;
		m_DrawFontCnt = 0;
		SaveMesMakeX = 0;
		NowYokoHaba = 0;
		NowTateHaba = 0;
		PageWaitFlg = false;
	}

	public void Preset(int type)
	{
		Init();
		SetDrawSpeed(type == 0 ? 1.0f : 0.0f);
	}

	public void SetControl(IMessageControl ctrl)
	{
		Control = ctrl;
		if (Control != null)
		{
			Control.Owner = this;
		}
	}

	//-------------------------------------------------
	// メッセージテーブル
	//-------------------------------------------------
	public void SetBuff(CMsgString[] buff)
	{
		lpTextLineTbl = buff;
	}

	public void SetBuff(byte[] data)
	{
		lpTextLineTbl = MessageManager.SetBuff(data);
	}

	public CMsgString[] GetBuff()
	{
		return lpTextLineTbl;
	}

	public bool CheckMesNo(int no)
	{
		return lpTextLineTbl != null && CMsgString.GetStr(lpTextLineTbl, no) != null;
	}

	/// <summary>
	/// 1 when the message holds a name or string tag, else 0.
	/// </summary>
	public int CheckInName(int no)
	{
		string str = (lpTextLineTbl != null) ? CMsgString.GetStr(lpTextLineTbl, no) : null;
		if (str == null)
		{
			return 0;
		}
		int pos;
		return message.GetStrCodePtr(str, 0, out pos) != null ? 1 : 0;
	}

	public void SetMesFileBuff(byte[] data, int size)
	{
		if (data == null)
		{
			m_MesFileBuff = null;
			m_MesFileSize = 0;
			return;
		}
		m_MesFileBuff = Encoding.UTF8.GetString(data, 0, System.Math.Min(size, data.Length));
		m_MesFileSize = m_MesFileBuff.Length;
	}

	public string GetMesFileBuff()
	{
		return m_MesFileBuff;
	}

	public int GetMesFileSize()
	{
		return m_MesFileSize;
	}

	public void SetMesMakePtr(string ptr)
	{
		m_MesMakePtr = ptr;
	}

	public string GetMesMakePtr()
	{
		return m_MesMakePtr;
	}

	/// <summary>
	/// A line beginning with "//" is a comment in a message file.
	/// </summary>
	public static bool IsCommentStr(string str, int i)
	{
		return str != null && i + 1 < str.Length && str[i] == '/' && str[i + 1] == '/';
	}

	/// <summary>
	/// Finds the "@id" header in a message file and returns the text from the line after it; the
	/// text runs to the next '@' (message.StrCopy stops there). Null when there is no such id.
	/// </summary>
	public static string GetBuffMesIdPtr(string buff, int size, int id)
	{
		if (buff == null)
		{
			return null;
		}
		int end = System.Math.Min(size, buff.Length);
		int i = 0;
		while (i < end)
		{
			if (IsCommentStr(buff, i))
			{
				int nl = buff.IndexOf('\n', i);
				i = (nl < 0) ? end : nl + 1;
				continue;
			}
			if (buff[i] == '@')
			{
				int j = i + 1;
				int num = 0;
				bool digit = false;
				while (j < end && '0' <= buff[j] && buff[j] <= '9')
				{
					num = num * 10 + (buff[j] - '0');
					digit = true;
					j++;
				}
				if (digit && num == id)
				{
					int nl = buff.IndexOf('\n', j);
					return (nl < 0 || nl + 1 >= end) ? string.Empty : buff.Substring(nl + 1, end - nl - 1);
				}
				i = j;
				continue;
			}
			i++;
		}
		return null;
	}

	//-------------------------------------------------
	// タグの値
	//-------------------------------------------------
	public void SetStr(int no, string str)
	{
		if (0 <= no && no < m_Str.Length)
		{
			m_Str[no] = str;
		}
	}

	public void SetValue(int val)
	{
		m_Value = val;
	}

	public void SetValue(int no, int val)
	{
		if (0 <= no && no < m_Value2.Length)
		{
			m_Value2[no] = val;
		}
	}

	public void SetValue(int no, int val, int keta)
	{
		SetValue(no, val);
	}

	public void SetValueClearance(int clearance)
	{
		m_ValueClearance = clearance;
	}

	public void SetDigitDrawMode(int mode)
	{
		m_DigitDrawMode = mode;
	}

	public void SetItemNo(int no, int item_sys_no)
	{
		if (0 <= no && no < m_ItemNo.Length)
		{
			m_ItemNo[no] = item_sys_no;
		}
	}

	public void SetTagColor2(int no, string color)
	{
		if (0 <= no && no < m_TagColor.Length)
		{
			m_TagColor[no] = color;
		}
	}

	public void SetDefColorId(COLOR_ID id)
	{
		m_DefColorId = id;
	}

	/// <summary>
	/// Puts the tag values into str: strings, numbers, item names and tag colours. Tags without a
	/// value are left as they are.
	/// </summary>
	public string ReplaceTag(string str)
	{
		if (string.IsNullOrEmpty(str))
		{
			return str;
		}
		StringBuilder sb = new StringBuilder(str);
		// 数値
		sb.Replace(ValCodeTbl[0].cp, m_Value.ToString());
		for (int i = 1; i < ValCodeTbl.Length; i++)
		{
			sb.Replace(ValCodeTbl[i].cp, m_Value2[i - 1].ToString());
		}
		// 文字列
		for (int i = 5; i < StrCodeTbl.Length; i++)
		{
			string s = m_Str[i - 5];
			if (s != null)
			{
				sb.Replace(StrCodeTbl[i].cp, s);
			}
		}
		if (m_Str[0] != null)
		{
			sb.Replace(StrCodeTbl[4].cp, m_Str[0]);
		}
		// アイテム
		for (int i = 0; i < ItemCodeTbl.Length; i++)
		{
			int no = m_ItemNo[(i == 0) ? 0 : i - 1];
			if (no != 0 && sb.ToString().IndexOf(ItemCodeTbl[i].cp) >= 0)
			{
				string name = MessageManager.GetCommonMsg() != null ? MessageManager.GetCommonMsgBody(no, true) : null;
				if (name != null)
				{
					sb.Replace(ItemCodeTbl[i].cp, name);
				}
			}
		}
		// タグ色
		for (int i = 0; i < m_TagColor.Length; i++)
		{
			sb.Replace(TAG_COLOR + (i + 1) + ">", m_TagColor[i] ?? font.NGUI_LABEL_COLOR_DEF);
		}
		sb.Replace(TAG_COLOR_END, "[-]");
		return sb.ToString();
	}

	//-------------------------------------------------
	// メッセージ作成
	//-------------------------------------------------
	public void MakeMesWin(int no)
	{
		MakeMesNo = no;
		string str = (lpTextLineTbl != null) ? CMsgString.GetStr(lpTextLineTbl, no) : null;
		if (str == null)
		{
			throw new ScriptAssertException("CMessage:message not found no=" + no);
		}
		MakeMesWin(str);
	}

	public void MakeMesWin(string str)
	{
		MakeMesWin(str, true);
	}

	public void MakeMesWin(string str, bool open)
	{
		// The window itself is reset by whoever opens it, so lines queued there before stay.
		InitMesWinTbl();
		if (str != null && str.StartsWith(TAG_SELECT3))
		{
			// A three-way choice: its lines are the choices, shown by the choice window.
			m_State = TEXT_STATE_TALKING;
			OpenSelect3Window(str.Substring(TAG_SELECT3.Length).TrimEnd('\n').Split('\n'));
			return;
		}
		if (str != null)
		{
			AddText(str);
		}
		m_State = open ? TEXT_STATE_TALKING : TEXT_STATE_NONE;
		Flush();
	}

	/// <summary>
	/// A message-file text (see GetBuffMesIdPtr): the part up to '@' is the message.
	/// </summary>
	public void MakeMesWin2(string str, bool open = true)
	{
		string dst = string.Empty;
		if (str != null)
		{
			message.StrCopy(str, ref dst);
			dst = dst.TrimEnd('@');
		}
		MakeMesWin(dst, open);
	}

	public void MakeMesWin2Add(string str, int mode)
	{
		string dst = string.Empty;
		if (str != null)
		{
			message.StrCopy(str, ref dst);
			dst = dst.TrimEnd('@');
		}
		MakeMesWinAdd(dst);
	}

	/// <summary>
	/// -1 only reopens the current text.
	/// </summary>
	public void MakeMesWinAdd(int no)
	{
		if (no == -1)
		{
			m_State = TEXT_STATE_TALKING;
			return;
		}
		string str = (lpTextLineTbl != null) ? CMsgString.GetStr(lpTextLineTbl, no) : null;
		if (str == null)
		{
			throw new ScriptAssertException("CMessage:message not found no=" + no);
		}
		MakeMesWinAdd(str);
	}

	public void MakeMesWinAdd(string str)
	{
		AddText(str);
		m_State = TEXT_STATE_TALKING;
		Flush();
	}

	/// <summary>
	/// Each string is one page of its own.
	/// </summary>
	public void AddMessage(string[] msgs)
	{
		foreach (string msg in msgs)
		{
			EndPage();
			AddText(msg);
			EndPage();
		}
		if (m_State == TEXT_STATE_NONE || m_State == TEXT_STATE_END)
		{
			m_State = TEXT_STATE_TALKING;
		}
		Flush();
	}

	protected void AddText(string str)
	{
		bool replace = (Control == null) || Control.UseReplaceTag();
		if (replace)
		{
			str = ReplaceTag(str);
		}
		if (m_DefColorId != COLOR_ID.NOTHING)
		{
			str = DefColorCode() + str;
		}
		string[] lines = str.Replace("\r", string.Empty).Split('\n');
		// 末尾の改行は行を作らない
		int n = lines.Length;
		if (n > 1 && lines[n - 1].Length == 0)
		{
			n--;
		}
		for (int i = 0; i < n; i++)
		{
			foreach (string l in WrapLine(lines[i]))
			{
				m_Lines.Add(l);
				if (m_Lines.Count >= m_AutoLinefeedGyouMax)
				{
					EndPage();
				}
			}
		}
	}

	protected string DefColorCode()
	{
		switch (m_DefColorId)
		{
			case COLOR_ID.RED: return font.NGUI_LABEL_COLOR_RED;
			case COLOR_ID.BLUE: return font.NGUI_LABEL_COLOR_BLUE;
			case COLOR_ID.GREEN: return font.NGUI_LABEL_COLOR_GREEN;
			case COLOR_ID.GRAY: return font.NGUI_LABEL_COLOR_GRAY;
			case COLOR_ID.YELLOW: return font.NGUI_LABEL_COLOR_YELLOW;
			case COLOR_ID.BROWN: return font.NGUI_LABEL_COLOR_BROWN;
		}
		return font.NGUI_LABEL_COLOR_DEF;
	}

	/// <summary>
	/// Breaks a line at spaces so that no part is wider than the auto line feed width (0 = off).
	/// </summary>
	protected List<string> WrapLine(string line)
	{
		List<string> ret = new List<string>();
		if (m_AutoLinefeedW == 0 || MeasureWidth(line) <= m_AutoLinefeedW)
		{
			ret.Add(line);
			return ret;
		}
		string cur = string.Empty;
		foreach (string word in line.Split(' '))
		{
			string next = (cur.Length == 0) ? word : cur + " " + word;
			if (cur.Length != 0 && MeasureWidth(next) > m_AutoLinefeedW)
			{
				ret.Add(cur);
				cur = word;
			}
			else
			{
				cur = next;
			}
		}
		ret.Add(cur);
		return ret;
	}

	/// <summary>
	/// Width of a line: the control's measure when it has one, else FontW per character and a
	/// half-width share for ASCII. Colour codes in [] take no room.
	/// </summary>
	public int MeasureWidth(string line)
	{
		string plain = StripColor(line);
		if (Control != null)
		{
			float w = Control.GetTextWidth(plain);
			if (w > 0.0f)
			{
				return (int)w;
			}
		}
		float sum = 0.0f;
		foreach (char c in plain)
		{
			sum += (c < 0x80) ? FontW * m_HalfFontWPercent : FontW;
		}
		return (int)sum;
	}

	protected static string StripColor(string s)
	{
		StringBuilder sb = new StringBuilder();
		int i = 0;
		while (i < s.Length)
		{
			if (s[i] == '[')
			{
				int e = s.IndexOf(']', i);
				if (e > i && (e - i == 2 || e - i == 7 || s.Substring(i, e - i + 1) == "[-]"))
				{
					i = e + 1;
					continue;
				}
			}
			sb.Append(s[i]);
			i++;
		}
		return sb.ToString();
	}

	protected void EndPage()
	{
		if (m_Lines.Count == 0)
		{
			return;
		}
		m_Pages.Add(string.Join("\n", m_Lines));
		int w = 0;
		foreach (string l in m_Lines)
		{
			w = System.Math.Max(w, MeasureWidth(l));
		}
		NowYokoHaba = System.Math.Max(NowYokoHaba, w);
		NowTateHaba = System.Math.Max(NowTateHaba, m_Lines.Count * (FontH + m_GyouSpace));
		m_Lines.Clear();
	}

	/// <summary>
	/// Closes the open page and hands the pages not yet given to the control.
	/// </summary>
	protected void Flush()
	{
		EndPage();
		if (Control is TempMessageControl temp)
		{
			temp.Text = m_Pages.ToArray();
		}
		else if (Control is UILabelMessageControl label)
		{
			if (label.TargetLabel != null)
			{
				label.SetMessage(string.Join("\n", m_Pages));
			}
		}
		else if (Control is MessageWindowControl win && !win.IsOpened() && m_State == TEXT_STATE_TALKING)
		{
			// The field's message window opens on the message's pages and pages them by taps.
			win.Open(m_Pages.GetRange(m_SentPages, m_Pages.Count - m_SentPages).ToArray(), MessageWindow.Style.MessageClick, this);
		}
		else if (Control != null)
		{
			for (int i = m_SentPages; i < m_Pages.Count; i++)
			{
				Control.AddPage(m_Pages[i]);
			}
		}
		m_SentPages = m_Pages.Count;
	}

	//-------------------------------------------------
	// 行・ページ
	//-------------------------------------------------
	protected string[] PageLines(int page)
	{
		if (page < 0 || page >= m_Pages.Count)
		{
			return new string[0];
		}
		return m_Pages[page].Split('\n');
	}

	/// <summary>
	/// Width of line gyou of the current page; 0 for a line that is not there.
	/// </summary>
	public int GetGyouW(int gyou)
	{
		string[] lines = PageLines(m_NowPage);
		if (gyou < 0 || gyou >= lines.Length)
		{
			return 0;
		}
		return MeasureWidth(lines[gyou]);
	}

	public virtual void GetGyouXY_offset(int gyou, out int x, out int y)
	{
		x = MesWinX;
		y = MesWinY + gyou * (FontH + m_GyouSpace);
	}

	public virtual bool GetMovePosFlg(int gyou)
	{
		return false;
	}

	public int GetPageNum()
	{
		return m_Pages.Count;
	}

	public int GetNowPage()
	{
		return m_NowPage;
	}

	public void GoNextPage()
	{
		if (m_NowPage + 1 < m_Pages.Count)
		{
			m_NowPage++;
			m_DrawFontCnt = 0;
			PageWaitFlg = false;
			m_State = TEXT_STATE_TALKING;
		}
		else
		{
			m_State = m_WindowCloseFlg ? TEXT_STATE_END : TEXT_STATE_PAGEWAIT;
		}
	}

	public void MoveMesWinTbl_forward_skipbutton()
	{
		m_FontDrawSkipFlg = true;
		if (m_NowPage < m_Pages.Count)
		{
			m_DrawFontCnt = m_Pages[m_NowPage].Length;
		}
	}

	public void SetNowDrawFontCnt(int cnt)
	{
		m_DrawFontCnt = cnt;
		SaveMesMakeX = cnt;
	}

	//-------------------------------------------------
	// 状態
	//-------------------------------------------------
	public int State()
	{
		return m_State;
	}

	/// <summary>
	/// Advances the text: characters appear at the draw speed (0 = all at once). A drawn page waits
	/// for GoNextPage when more pages follow; the last one ends the talk.
	/// </summary>
	public void Step()
	{
		if (m_State != TEXT_STATE_TALKING && m_State != TEXT_STATE_OPEN)
		{
			return;
		}
		if (m_NowPage >= m_Pages.Count)
		{
			m_State = TEXT_STATE_END;
			return;
		}
		int len = m_Pages[m_NowPage].Length;
		if (m_DrawSpeed <= 0.0f || m_FontDrawSkipFlg)
		{
			m_DrawFontCnt = len;
		}
		else
		{
			m_DrawFontCnt += System.Math.Max(1, (int)m_DrawSpeed);
		}
		bool ctrl_done = (Control == null) || Control.IsDrawFinished();
		if (m_DrawFontCnt >= len && ctrl_done)
		{
			m_DrawFontCnt = len;
			m_FontDrawSkipFlg = false;
			// The field's message window pages by itself: drawn to its end, the talk has ended.
			if (m_NowPage + 1 < m_Pages.Count && !(Control is MessageWindowControl))
			{
				PageWaitFlg = true;
				m_State = TEXT_STATE_PAGEWAIT;
			}
			else
			{
				m_State = TEXT_STATE_END;
			}
		}
		SaveMesMakeX = m_DrawFontCnt;
	}

	public void Draw()
	{
		if (Control != null)
		{
			Control.DrawCount = m_DrawFontCnt;
			Control.NowPage = m_NowPage;
		}
	}

	public bool GetDrawFontPause()
	{
		return m_State == TEXT_STATE_PAGEWAIT;
	}

	public void CloseMesWin()
	{
		if (Control != null)
		{
			Control.Close();
		}
		InitMesWinTbl();
		m_State = TEXT_STATE_NONE;
	}

	public void OpenAnotherMessage()
	{
		m_State = TEXT_STATE_TALKING;
	}

	/// <summary>
	/// Hands the current pages to a present selector that takes over the control until it closes.
	/// </summary>
	public void OpenRyujinouSelectWindow()
	{
		RyujinouMessageControl sel = new RyujinouMessageControl(Control);
		SetControl(sel);
		sel.Open(m_Pages.ToArray(), this);
	}

	/// <summary>
	/// Hands the choices to the three-way choice window, which takes over the control until it closes.
	/// </summary>
	public void OpenSelect3Window(string[] choices)
	{
		Select3MessageControl sel = new Select3MessageControl(Control);
		SetControl(sel);
		for (int i = 0; i < choices.Length; i++)
		{
			choices[i] = ReplaceTag(choices[i]);
		}
		sel.Open(choices, this);
	}

	/// <summary>
	/// Puts the current tag values into msg.
	/// </summary>
	public string CorrectRyujiouMes(string msg, bool branch)
	{
		return ReplaceTag(msg);
	}

	public void SetNSelecter(int n, string[] sel)
	{
		m_Selecter = new string[n];
		for (int i = 0; i < n && i < sel.Length; i++)
		{
			m_Selecter[i] = ReplaceTag(sel[i]);
		}
	}

	//-------------------------------------------------
	// 窓の位置
	//-------------------------------------------------
	public void SetDQWinCP(float x, float y)
	{
		DQWinCP[0] = x;
		DQWinCP[1] = y;
	}

	public void SetAbsWinXY(int x, int y)
	{
		AbsWinX = x;
		AbsWinY = y;
		AbsWinXFlg = true;
		AbsWinYFlg = true;
	}

	public void ResetAbsWinXY()
	{
		AbsWinX = 0;
		AbsWinY = 0;
		AbsWinXFlg = false;
		AbsWinYFlg = false;
	}

	public void AbsFukidashiPosSet(int pos)
	{
		m_FukidashiPos = pos;
	}

	public void AbsFukidashiPosSet(float x, float y)
	{
		SetDQWinCP(x, y);
		m_FukidashiPos = -1;
	}

	public void AutoSet(ref int p)
	{
		m_AutoSetRef = p;
	}

	/// <summary>
	/// From a window's size (o.w, o.h) to its top left, the window centred on DQWinCP of the
	/// PS2 screen.
	/// </summary>
	public void SetOuterRectXYFromFukidashiPos(ref font.RECT o)
	{
		o.x = (int)(DQWinCP[0] * 640) - o.w / 2;
		o.y = (int)(DQWinCP[1] * 448) - o.h / 2;
	}

	/// <summary>
	/// Absolute window coordinates override the computed ones.
	/// </summary>
	public void SetAbsWinData(ref font.RECT o)
	{
		if (AbsWinXFlg)
		{
			o.x = AbsWinX;
		}
		if (AbsWinYFlg)
		{
			o.y = AbsWinY;
		}
		MesWinX = o.x;
		MesWinY = o.y;
	}

	/// <summary>
	/// PS2 screen (640x448, origin top left) to the touch layout (origin at the centre, y up).
	/// </summary>
	public static int ConvWinPosX_PS2ToTouch(int x, CMessage mes)
	{
		return x - 320;
	}

	public static int ConvWinPosY_PS2ToTouch(int y, CMessage mes)
	{
		return (224 - y) * 960 / 448;
	}

	//-------------------------------------------------
	// 設定
	//-------------------------------------------------
	public void SetWindowMode(int mode) { WindowMode = mode; }
	public void SetWindowKind(message.WINDOW_KIND kind) { m_WindowKind = kind; }
	public void SetWindowFlg(bool f) { m_WindowFlg = f; }
	public void SetWindowCloseFlg(bool f) { m_WindowCloseFlg = f; }
	public bool GetWindowCloseFlg() { return m_WindowCloseFlg; }
	public void SetPageWaitFlg(bool f) { PageWaitFlg = f; }
	public void SetDrawSpeed(float speed) { m_DrawSpeed = speed; }
	public void SetFontDrawSpeed(float speed) { m_FontDrawSpeed = speed; }
	public void SetFontDrawSkipFlg(bool f) { m_FontDrawSkipFlg = f; }
	public bool GetFontDrawSkipFlg() { return m_FontDrawSkipFlg; }
	public void SetVoiceStreamFlag(bool f) { m_VoiceStreamFlag = f; }
	public bool GetVoiceStreamFlag() { return m_VoiceStreamFlag; }
	public void SetFontMode(font.FONT_MODE mode) { m_FontMode = mode; }
	public void SetDrawFuchi(font.FUCHI fuchi) { m_DrawFuchi = fuchi; }
	public void SetActiveMode(font.ACTIVE_MODE mode) { Font.SetActiveMode(mode); }
	public void SetGyouSpace(int space) { m_GyouSpace = space; }
	public void SetHalfFontWPercent(float p) { m_HalfFontWPercent = p; }
	public void SetAutoLinefeedW() { SetAutoLinefeedW(message.AUTO_LINE_FEED_LEN_TALK); }
	public void SetAutoLinefeedW(uint w) { m_AutoLinefeedW = w; }
	public void SetAutoLinefeedGyouMax(int max) { m_AutoLinefeedGyouMax = (max > 0) ? max : 1; }
	public void SetCursorGyou(int gyou) { NowCursorGyou = gyou; }
	public void SetInactiveCursorPos(int x, int y) { m_InactiveCursorX = x; m_InactiveCursorY = y; }
	public void SetAsterkakkoClearanceFlg(bool f) { m_AsterkakkoClearanceFlg = f; }
	public void Set_Kagikakko_NonVoiceSe_Flg(bool f) { m_KagikakkoNonVoiceSeFlg = f; }
	public void SetSurprise() { m_Surprise = true; ShakeFlag = true; }
	public void ShippoOn(bool f) { m_ShippoFlg = f; }

	/// <summary>
	/// Mode 1 makes oya the parent window: this one takes its position.
	/// </summary>
	public void SetEtc(CMessage oya, int mode)
	{
		m_Oya = oya;
		m_EtcMode = mode;
		if (mode == 1 && oya != null)
		{
			SetDQWinCP(oya.DQWinCP[0], oya.DQWinCP[1]);
			AbsWinX = oya.AbsWinX;
			AbsWinY = oya.AbsWinY;
			AbsWinXFlg = oya.AbsWinXFlg;
			AbsWinYFlg = oya.AbsWinYFlg;
		}
	}
}
