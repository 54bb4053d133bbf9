/// <summary>
/// A menu message window: a CMessage with a window rectangle, a selection cursor over its lines
/// and per-line positions.
/// </summary>
public class CDQMes : CMessage
{
	public enum _DQMES_WINTYPE
	{
		_DQMES_WINTYPE_NONE = 0,
		_DQMES_WINTYPE_TITLE,
	}

	public mgIRECT DQWinRect = new mgIRECT();
	public short NowCursorTime;
	public int in_active_recover_sel = -1;	// 非アクティブから戻す時のカーソル行 (-1: なし)

	protected _DQMES_WINTYPE m_MesType = _DQMES_WINTYPE._DQMES_WINTYPE_NONE;
	protected menu_mes.DQ_WINTYPE m_WinStyle;
	protected int m_NowSelect = -1;
	protected bool m_DrawFlag = true;
	protected bool m_NoneActive;
	protected bool m_SentouTorodeFlag;
	protected bool m_AnalyzeMode;
	protected int m_RightDelta;
	protected int m_ScissorY;
	protected int[] m_MoveX = new int[message.MES_LINE_NUM];
	protected int[] m_MoveY = new int[message.MES_LINE_NUM];
	protected bool[] m_MoveFlg = new bool[message.MES_LINE_NUM];

	public CDQMes() : base()
	{
	}

	public CDQMes(IMessageControl ctrl) : base(ctrl)
	{
	}

	public void InitDQMes()
	{
		InitAll();
		ResetMesParam();
		DQWinRect.Set(0, 0, 0, 0);
	}

	public void ResetMesParam()
	{
		m_MesType = _DQMES_WINTYPE._DQMES_WINTYPE_NONE;
		m_NowSelect = -1;
		NowCursorTime = 0;
		m_NoneActive = false;
		m_RightDelta = 0;
		System.Array.Clear(m_MoveFlg, 0, m_MoveFlg.Length);
	}

	public void ResetMesContents()
	{
		Init();
		m_NowSelect = -1;
	}

	public void PresetMesType(_DQMES_WINTYPE type)
	{
		m_MesType = type;
	}

	public void SetDqWindowStyle(menu_mes.DQ_WINTYPE style)
	{
		m_WinStyle = style;
	}

	/// <summary>
	/// Shows the message whatever state the window is in.
	/// </summary>
	public void MakeMesWinForce(int no)
	{
		CloseMesWin();
		MakeMesWin(no);
	}

	public void DQSetWinRect(int x, int y, int w, int h)
	{
		DQWinRect.Set(x, y, x + w, y + h);
		SetAbsWinXY(x, y);
	}

	public void SetAbsWinY(int y)
	{
		AbsWinY = y;
		AbsWinYFlg = true;
		DQWinRect.bottom += y - DQWinRect.top;
		DQWinRect.top = y;
	}

	/// <summary>
	/// The window takes the text's size.
	/// </summary>
	public void AdjustWinRect(menu_mes.DQMES_ADJUST type)
	{
		int w = NowYokoHaba + FontW * 2;
		int h = NowTateHaba;
		if (type == menu_mes.DQMES_ADJUST.CURSOR)
		{
			w += FontW;
		}
		DQWinRect.right = DQWinRect.left + w;
		DQWinRect.bottom = DQWinRect.top + h;
	}

	/// <summary>
	/// CENTER centres the text-sized window on x, with its top at y.
	/// </summary>
	public void AdjustWinRect(menu_mes.DQMES_ADJUST type, int x, int y)
	{
		AdjustWinRect(type);
		int w = DQWinRect.GetWidth();
		int h = DQWinRect.GetHeight();
		int left = (type == menu_mes.DQMES_ADJUST.CENTER) ? x - w / 2 : x;
		DQWinRect.Set(left, y, left + w, y + h);
		SetAbsWinXY(left, y);
	}

	/// <summary>
	/// Places this window beside ref_mes: to its right, at the top of it.
	/// </summary>
	public void AdjustWinRect(CDQMes ref_mes, int mode)
	{
		AdjustWinRect(menu_mes.DQMES_ADJUST.CURSOR);
		if (ref_mes == null)
		{
			return;
		}
		int w = DQWinRect.GetWidth();
		int h = DQWinRect.GetHeight();
		int left = ref_mes.DQWinRect.right;
		int top = ref_mes.DQWinRect.top;
		DQWinRect.Set(left, top, left + w, top + h);
		SetAbsWinXY(left, top);
	}

	//-------------------------------------------------
	// カーソル
	//-------------------------------------------------
	public int GetNowSelect()
	{
		return m_NowSelect;
	}

	public void SetSelectCursor(int no)
	{
		m_NowSelect = no;
		NowCursorTime = 0;
		SetCursorGyou(no);
	}

	/// <summary>
	/// Keeps the cursor within the rows min..max (a cursor outside moves to min). Returns true
	/// while the window is not accepting input.
	/// </summary>
	public bool AddSelectCursor(int min, int max)
	{
		if (m_NowSelect < min || max < m_NowSelect)
		{
			SetSelectCursor(min);
		}
		NowCursorTime++;
		return m_NoneActive;
	}

	public void SetNoneActive(bool f)
	{
		m_NoneActive = f;
		SetActiveMode(f ? font.ACTIVE_MODE.INACTIVE : font.ACTIVE_MODE.NORMAL);
	}

	public void SetMovePos(int gyou, int x, int y)
	{
		if (0 <= gyou && gyou < m_MoveFlg.Length)
		{
			m_MoveX[gyou] = x;
			m_MoveY[gyou] = y;
			m_MoveFlg[gyou] = true;
		}
	}

	public override void GetGyouXY_offset(int gyou, out int x, out int y)
	{
		if (GetMovePosFlg(gyou))
		{
			x = m_MoveX[gyou];
			y = m_MoveY[gyou];
			return;
		}
		base.GetGyouXY_offset(gyou, out x, out y);
	}

	public override bool GetMovePosFlg(int gyou)
	{
		return 0 <= gyou && gyou < m_MoveFlg.Length && m_MoveFlg[gyou];
	}

	//-------------------------------------------------
	// 名前・アイテム
	//-------------------------------------------------
	public void SetCharaNameScene(int no, int chara)
	{
		SetItemNo(no, menu_mes.GetDQCharacterNameID(chara));
	}

	public void SetGameItemNo(int no, int gameitem_no)
	{
		SetItemNo(no, itemdata.GetItemNameSystemNo(gameitem_no));
	}

	public void SetSentouTorodeFlag(bool f)
	{
		m_SentouTorodeFlag = f;
	}

	public void SetAnalyzeMode()
	{
		m_AnalyzeMode = true;
	}

	//-------------------------------------------------
	// 描画
	//-------------------------------------------------
	public void SetDrawFlag(bool f)
	{
		m_DrawFlag = f;
	}

	public void ResetRightDelta()
	{
		m_RightDelta = 0;
	}

	public void ResetScissorY()
	{
		m_ScissorY = 0;
	}

	public void DrawMes()
	{
		if (m_DrawFlag)
		{
			Draw();
		}
	}

	/// <summary>
	/// Draws the text a step on: a window its owner only draws (the pot's) has no page key of its own; its owner
	/// takes the key when the text stands drawn and adds the next text, which the window goes on to.
	/// </summary>
	public void DrawDQMes(int alpha)
	{
		Alpha = (byte)alpha;
		if (State() == TEXT_STATE_PAGEWAIT)
		{
			GoNextPage();
		}
		Step();
		DrawMes();
	}

	public void DrawDQMes(COLOR_ID color)
	{
		SetDefColorId(color);
		DrawMes();
	}
}
