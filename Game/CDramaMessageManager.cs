/// <summary>
/// Holds up to DRAMA_STREAM_NUM voice streams, closes stopped ones on its own, and times the
/// closing of the message window.
/// </summary>
public class CDramaMessageManager
{
	public const int DRAMA_STREAM_NUM = 4;			// 二つで一つの擬似的なハンドル。
	//SD用
	public const int DRAMA_STREAM_WORK_BUFER = 0xC800;
	public const int DRAMA_STREAM_WORK2_BUFER = 0x25800;


	//--------------------------------------------------------------
	//	@brief 変数
	//--------------------------------------------------------------

	protected CMessage m_message;
	/// <summary>
	/// Slot array indexed 0 to DRAMA_STREAM_NUM-1; that index is the handle every public method
	/// takes, and a null entry counts as an unused slot.
	/// </summary>
	protected CStrmObj[] m_pStrm = new CStrmObj[DRAMA_STREAM_NUM];

	/// <summary>
	/// Frame countdown for closing the message window in Step; -1 means no countdown is running.
	/// </summary>
	protected int m_mesclose_delay;
	/// <summary>
	/// Per-slot switch that lets Step close a stopped stream; InitAutoClose sets every entry to
	/// true.
	/// </summary>
	protected bool[] m_auto_close_flag = new bool[DRAMA_STREAM_NUM];

	//--------------------------------------------------------------
	//	@brief 空きハンドル（データが残っていないもの）を探す。
	//--------------------------------------------------------------
	protected int SearchEmptyHandle()
	{
		STRM_STAT curstat;

		// Returns the lowest slot whose stream reports IDEL, skipping null and ERR slots, or -1
		// when none is idle; slots in any other state also stay occupied.
		for(int ii = 0; ii < DRAMA_STREAM_NUM; ii++)
		{
			if(null == this.m_pStrm[ii])
			{
				continue;
			}
			curstat = this.m_pStrm[ii].GetStatus();
			if(curstat == STRM_STAT.ERR)
			{
				continue;
			}

			if(curstat == STRM_STAT.IDEL)
			{
				return ii;
			}
		}
		
		return -1;
	}

	//--------------------------------------------------------------
	//	@brief 使用中ハンドルを数える。
	//--------------------------------------------------------------
	protected int SearchUseHandleNum()
	{
		return 0;
	}

	//--------------------------------------------------------------
	//	@brief 初期化
	//--------------------------------------------------------------
	public void Initialize()
	{
		// Only drops the slot references, without calling Close or Delete on them, so streams must
		// be assigned again through AssignDramaStream afterwards.
		for (int ii = 0; ii < DRAMA_STREAM_NUM; ii++)
		{
			m_pStrm[ii] = null;
		}

		this.InitAutoClose();
		this.m_message = null;
		// Disarms any pending window-close countdown left from before.
		this.m_mesclose_delay = -1;
	}

	//--------------------------------------------------------------
	//	@brief クリア（bMesWinCloseサボテンMsg無しのときに有効にするためのもの）
	//--------------------------------------------------------------
	public void Clear()
	{
		// Stops a pending countdown so Step will not close the message window.
		this.m_mesclose_delay = -1;
	}

	//--------------------------------------------------------------
	//	@brief 自動クローズスイッチ
	//--------------------------------------------------------------
	public void InitAutoClose()
	{
		for(int ii = 0; ii < DRAMA_STREAM_NUM; ii++)
		{
			m_auto_close_flag[ii] = true;	//全部自動クローズ
		}
	}
	public void SetAutoCloseFlag(int hdl)
	{
		// One-argument form always re-enables automatic closing for the slot.
		this.SetAutoCloseFlag(hdl, true);

	}
	/// <summary>
	/// Out-of-range handles are ignored.
	/// </summary>
	public void SetAutoCloseFlag(int hdl, bool flag)
	{
		if(hdl < 0 || hdl >= DRAMA_STREAM_NUM)
		{
			return;
		}
		m_auto_close_flag[hdl] = flag;
	}
	public bool GetAutoCloseFlag(int hdl)
	{
		// An out-of-range handle reads as false, which Step treats the same as closing being
		// forbidden.
		if(hdl < 0 || hdl >= DRAMA_STREAM_NUM)
		{
			return false;
		}
		return m_auto_close_flag[hdl];
	}

	//--------------------------------------------------------------
	//	@brief 消去可能かどうかを返す
	//--------------------------------------------------------------
	public bool IsEnableDelete()
	{
		int ct = 0;
		// Counts assigned slots that are still busy; the result is true when that count is zero,
		// so all-null slots also give true.
		for(int ii = 0; ii < DRAMA_STREAM_NUM; ii++)
		{
			if(null == this.m_pStrm[ii])
			{
				continue;
			}
			if(IsEnableDelete(ii) == false)
			{
				ct++;
			}
		}
		return ct == 0;
	}

	//--------------------------------------------------------------
	//	@brief 消去可能かどうかを返す
	//--------------------------------------------------------------
	public bool IsEnableDelete(int hdl)
	{
		// Out-of-range and empty slots count as deletable; only PLAY, BUSY, STOP and DEL block
		// deletion.
		if(hdl < 0 || hdl >= DRAMA_STREAM_NUM)
		{
			return true;
		}
		if(null == this.m_pStrm[hdl])
		{
			return true;
		}
		STRM_STAT stat = this.m_pStrm[hdl].GetStatus();
		if(	stat == STRM_STAT.PLAY ||
			stat == STRM_STAT.BUSY ||
			stat == STRM_STAT.STOP ||
			stat == STRM_STAT.DEL)
		{
			return false;
		}
		return true;
	}


	//--------------------------------------------------------------
	//	@brief 使用中かどうかを返す
	//	@return 使用中：true、未使用:false
	//--------------------------------------------------------------
	public bool IsUsed()
	{
		int ct = 0;
		// True if at least one assigned slot is in any state other than ERR, including IDEL.
		for(int ii = 0; ii < DRAMA_STREAM_NUM; ii++)
		{
			if(null == this.m_pStrm[ii])
			{
				continue;
			}
			STRM_STAT stat = this.m_pStrm[ii].GetStatus();
			if(stat == STRM_STAT.ERR)
			{
				continue;
			}
			ct++;
		}
		return ct != 0;
	}

	//--------------------------------------------------------------
	//	@brief 新規コンストラクト
	//	@param CStrmObj (NULLまたは構築中のもの)
	//  @return true:設定できた　false:設定できなかった
	//--------------------------------------------------------------
	public bool AssignDramaStream(CStrmObj pObj)
	{
		// Takes the first null slot and does not check whether pObj is already held elsewhere, so
		// the same object given twice fills two slots; a null pObj leaves the slot empty yet still
		// returns true.
		for(int ii = 0; ii < DRAMA_STREAM_NUM; ii++)
		{
			if(null == this.m_pStrm[ii])
			{
				this.m_pStrm[ii] = pObj;
				return true;
			}
		}
		return false;
	}

	//--------------------------------------------------------------
	//	@brief	毎フレームの処理
	//--------------------------------------------------------------
	public void Step()
	{
		//もう、マネージャでムービー待ちはしない
		//  終了後、サボテンメッセージを送ってくれるので、
		//  そちらでムービー待ちをする。
		STRM_STAT stat;
		// Each frame, a stream that reports STOP is closed here unless its slot's auto-close flag
		// was cleared, for example by Open with auto_close false.
		for(int ii = 0; ii < DRAMA_STREAM_NUM; ii++)
		{
			if(null == this.m_pStrm[ii])	//データが無くても・・
			{
				continue;
			}
			if(GetAutoCloseFlag(ii) == false)	//自動クローズを禁止されていたら・・
			{
				continue;
			}
			stat = this.m_pStrm[ii].GetStatus();
			if(stat == STRM_STAT.STOP)
			{
				this.m_pStrm[ii].Close();
			}
		}

		//このタイミングで move.cs から見たサボテンサウンドがCloseされていく。
		//のでサボテンメッセージの表示とタイミングを計る。
		if(m_message != null && 0 <= this.m_mesclose_delay)
		{
			// The window closes on the frame the count falls to -1; a delay of 2 gives 1, then 0,
			// then -1, so it closes on the third Step.
			this.m_mesclose_delay--;
			if(this.m_mesclose_delay <= -1)
			{
				m_message.CloseMesWin();
			}
		}

	}

	//--------------------------------------------------------------
	//	@brief 同期を取る
	//--------------------------------------------------------------
	public void SyncAll()
	{
		// Waits on each assigned stream in turn, in slot order, using STRM_SYNC_WAIT.
		for(int ii = 0; ii < DRAMA_STREAM_NUM; ii++)
		{
			if(null == this.m_pStrm[ii])
			{
				continue;
			}
			this.m_pStrm[ii].SyncStream(eSTRM_SYNC_MODE.STRM_SYNC_WAIT);
		}
	}
	//--------------------------------------------------------------
	//	@brief メッセージポインタ
	//--------------------------------------------------------------
	public void SetMessageClass(CMessage mes)
	{
		m_message = mes;
	}
	//--------------------------------------------------------------
	//	@brief ストリームの初期化と作成
	//--------------------------------------------------------------
	public bool CreateStream(
								mgCStack mgstack
								, int create_num)
	{
		// Every slot below create_num must already hold a stream from AssignDramaStream, since its
		// buffer is allocated and Create is called on it directly.
		for(int ii = 0; ii < DRAMA_STREAM_NUM; ii++)
		{
			if(null != this.m_pStrm[ii])
			{
				this.m_pStrm[ii].Init();
			}

			//１はファイルストリーム用
			int iBufLen = DRAMA_STREAM_WORK_BUFER;
			// Only index 3 passes this test, so with create_num 4 the last slot gets the larger
			// buffer.
			if(ii > 2)
			{
				//２は英語voice用
				iBufLen = DRAMA_STREAM_WORK2_BUFER;
			}
			if (ii < create_num)
			{
				// Each buffer starts on a 64 alignment of the stack; for 0x25800 the Alloc
				// argument is 0x2581.
				mgstack.Align64();
				// Alloc is given (len>>4)+1; e.g. 0xC800 gives 0xC81.
				BytePtr ptmp = mgstack.Alloc((iBufLen >> 4) + 1);
				
				this.m_pStrm[ii].AllocStrmBuff(ptmp, iBufLen);

				this.m_pStrm[ii].Create(2);
			}
		}
		// Creation resets every auto-close flag to true, undoing flags set by earlier Open calls.
		this.InitAutoClose();

		return true;
	}

	//--------------------------------------------------------------
	//	@brief ストリームの削除
	//--------------------------------------------------------------
	public void DeleteStream()
	{
		// Delete is called on each assigned stream, but the slots keep their references, then the
		// message window is closed if one is set.
		for(int ii = 0; ii < DRAMA_STREAM_NUM; ii++)
		{
			if(null != this.m_pStrm[ii])
			{
				this.m_pStrm[ii].Delete();
			}
		}
		if(m_message)
		{
			m_message.CloseMesWin();
		}
	}
	//--------------------------------------------------------------
	//	@brief SnatchSoundのMasterVolume設定
	//	@parm index ハンドル番号　vol:0.0 〜 1.0:ノーマル, vol > 1.0:使わなくていいんじゃない？
	//--------------------------------------------------------------
	public void SetStrmMasterVol(int index, float vol)
	{
		if(index < 0 || index >= DRAMA_STREAM_NUM)
		{
			return;
		}
		if(null == this.m_pStrm[index])
		{
			return;
		}
		// The volume is set through the stream's own handle from GetHandle, not through the slot
		// index.
		int curhdl = this.m_pStrm[index].GetHandle();
		snd_strm.SetStreamDefVol(curhdl, vol);
	}

	//--------------------------------------------------------------
	//	@brief ストリームのクローズ
	//--------------------------------------------------------------
	public void Close()
	{
		// Closes every slot and re-enables auto-close for each assigned one.
		for (int ii = 0; ii < DRAMA_STREAM_NUM; ii++)
		{
			this.Close(ii);
		}
	}

	//--------------------------------------------------------------
	//	@brief 指定したハンドルストリームのクローズ
	//--------------------------------------------------------------
	public void Close(int hstrm)
	{
		// Closing hands the slot back to automatic closing.
		if(hstrm < 0 || hstrm >= DRAMA_STREAM_NUM)
		{
			return;
		}
		// Empty slots are left alone and their auto-close flag is not touched.
		if(null != m_pStrm[hstrm])
		{
			m_pStrm[hstrm].Close();
			this.SetAutoCloseFlag(hstrm, true);	//自動クローズを許可
		}

	}

	//--------------------------------------------------------------
	//	@brief 再生やストリーミング状態を取得
	//--------------------------------------------------------------
	public STRM_STAT GetStatus(int hstrm)
	{
		// Out-of-range and empty slots both report ERR, the same state SearchEmptyHandle and
		// IsUsed skip.
		if(hstrm < 0 || hstrm >= DRAMA_STREAM_NUM)
		{
			return STRM_STAT.ERR;
		}
		if(null != this.m_pStrm[hstrm])
		{
			return this.m_pStrm[hstrm].GetStatus();
		}
		else
		{
			return STRM_STAT.ERR;
		}
	}
	//--------------------------------------------------------------
	//	@brief 何かしら動作中かどうかを返す
	//	@return STRM_ERR以外が動いてる
	//--------------------------------------------------------------
	public bool IsWaitIdel()
	{
		int ct = 0;
		for(int ii = 0; ii < DRAMA_STREAM_NUM; ii++)
		{
			if(null == this.m_pStrm[ii])
			{
				continue;
			}
			// Counts assigned slots whose status is not the enum's zero value; the method returns
			// true only when none are counted.
			if(this.GetStatus(ii) != 0)
			{
				ct++;
			}
		}
		return ct == 0;
	}

	//--------------------------------------------------------------
	//	@brief 指定したハンドルストリームのフェードオーダー
	//	@param ターゲットのハンドル、目標値、かかる時間分
	//--------------------------------------------------------------
	public void FadeStrm(int hstrm, float vol, float sec)
	{
		// Invalid or empty handles are ignored without any signal to the caller.
		if(hstrm < 0 || hstrm >= DRAMA_STREAM_NUM)
		{
			return;
		}
		if(null == m_pStrm[hstrm])
		{
			return;
		}
		m_pStrm[hstrm].SetFadeVol(vol, sec);
	}
	//--------------------------------------------------------------
	//	@brief 全ハンドルの再生値を計算
	//	@return レベルの平均値を0～65535の間に制限したもの
	//--------------------------------------------------------------
	public int GetNowVoiceLevel()
	{
		uint uiLevel = 0;
		// The sum is always divided by DRAMA_STREAM_NUM, not by the number of filled slots; one
		// stream at level 400 with three empty slots gives 100.
		for(int ii = 0; ii < DRAMA_STREAM_NUM; ii++)
		{
			if(null != this.m_pStrm[ii])
			{
				// Levels are added as uint before the division.
				uiLevel += (uint)this.GetNowVoiceLevel(ii);
			}
		}
		
		return (int)(uiLevel / DRAMA_STREAM_NUM );
	}
	//--------------------------------------------------------------
	//	@brief 指定したハンドルの再生値を計算
	//	@return レベルの平均値を0～65535の間に制限したもの
	//--------------------------------------------------------------
	public int GetNowVoiceLevel(int hstrm)
	{
		if(hstrm < 0 || hstrm >= DRAMA_STREAM_NUM)
		{
			return 0;
		}
		if(null != this.m_pStrm[hstrm])
		{
			return this.m_pStrm[hstrm].GetNowVoiceLevel();
		}
		else
		{
			return 0;
		}
	}

#region ここから下は使うことがあるんじゃないかと思う――。
	//--------------------------------------------------------------
	//	@brief 開いた（Open) => ストリーム状態になったものから再生する
	//	@param 引数1つなら空いてるハンドルから順番に
	//  @param 引数2つなら指定したところに
	//	@param ファイル名、設定したいハンドル,ループ指定,クローズ可能フラグ
	//	@return オープンできたハンドル。－１・・失敗
	//--------------------------------------------------------------
	private int Open(string fname)
	{
		// Passing -1 makes the four-argument Open search for an idle slot.
		return Open(fname, -1);	//勝手に探して開く
	}
	private int Open(string fname, int hdl)
	{
		return Open(fname, hdl, false);
	}
	private int Open(string fname, int hdl, bool loop)
	{
		return Open(fname, hdl, loop, true);
	}
	/// <summary>
	/// A negative hdl finds a free idle slot. Returns -1 when no slot is free or the slot holds no
	/// stream. auto_close false leaves the caller to close it.
	/// </summary>
	public int Open(string fname, int hdl, bool loop, bool auto_close)
	{
		string filename;
		int handle = hdl;
		if(handle < 0)
		{
			handle = this.SearchEmptyHandle();	//勝手に探して開く
			// A search failure returns -1 before any slot is touched.
			if(handle <= -1)
			{
				return -1;	//オーバーしていたら失敗
			}
		}
		if(null == m_pStrm[handle])
		{
			return -1;	//ストリームが作成されてなくても失敗
		}
		
        filename = fname;
		// The value Open returns is not checked here, so the handle is returned and the flag set
		// even if opening fails.
		m_pStrm[handle].Open( filename, loop );
		//サボテンからHandleを得たときは、自動クローズはしないように。
		SetAutoCloseFlag( handle, auto_close );

		return handle;
	}
	// 上のOpenとセットのPlay
	public void PlayOnly(int handle, float v)
	{
		PlayOnly(handle, v, -1);
	}
	public void PlayOnly(int handle, float v, int delay)
	{
		if(handle < 0 || handle >= DRAMA_STREAM_NUM)
		{
			return;
		}
		if(null == this.m_pStrm[handle])
		{
			return;
		}
		this.m_pStrm[handle].Play(v, delay);
	}
	//--------------------------------------------------------------
	//	@brief 直接音を再生する
	//	@param ファイル名・ファイル名+再生ハンドル・ファイル名+再生ハンドル＋再生ボリューム
	//	@return 再生したハンドル。－１・・失敗
	//--------------------------------------------------------------
	public int Play(string fname)
	{
		return Play(fname, 1.0f);
	}
	public int Play(string fname, float vol)
	{
		return Play(fname, vol, false);
	}
	public int Play(string fname, float vol, bool loop)
	{
		return Play( fname, vol, loop, -1);
	}
	/// <summary>
	/// Plays only when Open returns nonzero; the handle is returned even when Open gives zero.
	/// </summary>
	public int Play(string fname, float vol, bool loop, int delay)
	{
		string filename;

		// Always searches for an idle slot; unlike Open there is no way to pick a handle.
		int handle = this.SearchEmptyHandle();	//勝手に探して開く
		if(handle <= -1)
		{
			return -1;	//オーバーしていたら失敗
		}
		if(null == m_pStrm[handle])
		{
			return -1;	//ストリームが作成されてなくても失敗
		}
		
        filename = fname;
        int ret = m_pStrm[handle].Open( filename, loop );
		// A zero result from Open skips Play but the handle is still returned, so callers cannot
		// tell the two outcomes apart from the return value.
		if(ret != 0)
		{
			m_pStrm[handle].Play(vol, delay);
		}
		return handle;
	}
	//--------------------------------------------------------------
	//	@brief 直接音を再生する
	//	@param メッセージ番号・メッセージ番号＋ループ・メッセージ番号＋ループ＋ボリューム・＋ディレイ
	//	@return 再生できたかどうか 0:失敗 1:成功
	//--------------------------------------------------------------
	public int Play(int no)
	{
		return Play(no, 1.0f);
	}
	public int Play(int no, float vol)
	{
		return Play(no, vol, false);
	}
	public int Play(int no, float vol, bool loop)
	{
		return Play(no, vol, loop, -1);
	}
	/// <summary>
	/// Returns 1 for every input.
	/// </summary>
	public int Play(int no, float vol, bool loop, int delay)
	{
		return 1;
	}
	//--------------------------------------------------------------
	//	@brief 直接音を再生＆メッセージを出す
	//	@param 
	//	@return 再生できたかどうか 0:失敗 1:成功
	//--------------------------------------------------------------
	public int PlayVoice( int mes_no)
	{
		int hno;
		string ptmp, pptmp;
		// With Play(int) returning 1, the window steps run whenever a message object is set, and
		// hno is returned unchanged.
		if( 0 <= (hno = this.Play(mes_no))	//Palyに失敗しなくて、
		 && m_message )						//メッセージ持ってたら、
		{
			m_message.CloseMesWin();		//念のため、現在のメッセージ窓を閉じて・・・
			// Disarms the countdown so that Step cannot close the window built just below.
			this.m_mesclose_delay = -1;
			ptmp = this.m_message.GetMesFileBuff();
			int imesfile_size = this.m_message.GetMesFileSize();
			// Requires a buffer and a non-negative size before the message id is looked up in the
			// buffer.
			if(ptmp != null && 0 <= imesfile_size )
			{
				pptmp = CMessage.GetBuffMesIdPtr(ptmp, imesfile_size, mes_no);
				if(null != pptmp)
				{
					// The found pointer is stored in the message object and read back through
					// GetMesMakePtr before MakeMesWin2 builds the window from it.
					this.m_message.SetMesMakePtr( pptmp );
					ptmp = this.m_message.GetMesMakePtr();
					this.m_message.MakeMesWin2(ptmp);	//コマンドはOmit
				}
			}
		}
		return hno;
	}
#endregion
};
