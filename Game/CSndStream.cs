/*
 * Runs one music stream (BGM or ME) as a queue-driven state machine. The command methods mostly
 * store an argument and push a MESSAGE onto a 24-slot queue; fades also push their parameters onto
 * a 4-slot FADE_INFO queue. Nothing changes playback until Task is called with the stream's
 * handle. Task reads the head message and advances m_Status: READY, then FOPEN after an open, STOP
 * once loaded, then PLAY, and FCLOSE while closing. It pops the message only when the current
 * status accepts it, so commands sent during loading or closing wait their turn. Output goes
 * through a Unity AudioSource when DebugDefs.SoundNotUsePlugin is set and through SdSoundSystem
 * sound IDs otherwise.
 */
using Debug = cpp.Debug;
using UnityEngine;
using System;
using System.IO;

public class CSndStream : CppClass {
	/// <summary>
	/// MES_MAX and FADE_MAX size the two queues; NAME_LEN is the file-name length at which Open
	/// refuses, returning 0 for 256 characters or more.
	/// </summary>
	public enum COMMON_NUM {
		MES_MAX					= 24,
		NAME_LEN				= 256,
		FADE_MAX				= 4,
	};

	public enum MESSAGE {
		MES_NONE = 0,
		MES_OPEN,
		MES_CLOSE,
		MES_PLAY,
		MES_STOP,
		MES_SEEK,
		MES_FADE_IN,
		MES_FADE_OUT,
		MES_FADE_WAIT,
		MES_FADE_RESET,
		MES_WAIT,
		MES_CUEING,
		MES_EXIT,
	};

	/// <summary>
	/// READY through EXIT are values of m_Status and drive Task's switch; the FADE_ values are only
	/// stored in m_FadeStatus, and any status GetStreamStatus does not list, such as SEEK, reports
	/// as ERR there.
	/// </summary>
	public enum STATUS {
		NOT_READY = -1,		// 作成前

		// 外から指定するステータス
		READY,           	// 一時停止
		FOPEN,          	// ファイルオープン
		FCLOSE,         	// ファイルクローズ
		INIT,           	// 初期化
		PLAY,           	// 再生
		STOP,           	// 停止
		SEEK,				// シーク中
		EXIT,           	// 削除待ち

		// フェードステータス
		FADE_NONE,			// フェードステータス
		FADE_IN,			// フェードイン
		FADE_OUT,			// フェードアウト
	};

	public enum DEC_RET {
		DEC_ERR = -1,		// エラー:デコード終了(デコーダが壊れている感じ)
		DEC_PLAY,			// 正常動作；なにかが起こるまでは普通に動く(ループしてたり、リングバッファが再生位置に追いついたり)
		DEC_NEED_DATA,		// リングバッファが設定したサイズ分、空いていない。データ来て。
		DEC_END,			// 最後の部分まで来たけど次のデータが来ていない。とりあえずとまっておいて。(ループ以外OPEN終了は動かない)
	};

	/// <summary>
	/// One queued fade request: Task subtracts 1/BASE_FPS from delay per call and holds the volume
	/// until it runs out, and a negative start makes the fade begin from the current m_NowFadeVol.
	/// </summary>
	public struct FADE_INFO {
		public float time;		// 単位:秒
		public float start;
		public float target_vol;
		public float delay;		// 単位:秒(フェードするまでにかかる時間?)
	};

	public GameObject m_AudioObject;
	private AudioSource m_Source;
	private AudioClip m_Clip;
	private AssetAccessor m_Accessor;
	private FileBytePtr m_BytePtr;
	private AudioCfgInfo m_AudioInfo;
	/// <summary>
	/// Set by Init and by MES_PLAY in STOP; while true the next output step starts playback once,
	/// then it is cleared.
	/// </summary>
	private bool m_Unplayed;
	/// <summary>
	/// Filled by dq_sound.SearchBgmMeData on open; picks the ME master volume instead of the BGM
	/// one in the plugin output path.
	/// </summary>
	private bool m_IsMe;
	/// <summary>
	/// Set after Cueing stops a sound, so the next BGMStart is asked to create the sound again;
	/// cleared right after that call.
	/// </summary>
	private bool m_ForceCreateSound;
	public int MixID;
	public file_strm.StreamHandle m_fhdl;
	public string m_pFileName;
	public bool m_blLoopOpen;
	public bool m_blSeek;
	public snd_strm.POSITION_INFO m_PosInfo;
	public STATUS m_Status;
	/// <summary>
	/// True while loading or closing is in progress; Sync and GetStreamStatus treat it as busy
	/// before looking at m_Status.
	/// </summary>
	public bool m_Active;
	public float VolL;
	public float VolR;
	public STATUS m_FadeStatus;
	public float m_NowFadeVol;
	public FADE_INFO m_ActFadeInfo;
	public uint m_FadeCounter;
	public bool m_NotDeleteDuringFade;
	public float m_WaitTime;
	public bool ChangeDefVolFlag;
	public float ChangeDefVol;
	public int NowVoiceLevel;
	public bool m_blEnableData;
	public int m_DecBuffSize;
	/// <summary>
	/// m_DecBuffPtr is the write position and m_DecBuffOutPtr the read position in a ring of
	/// m_DecBuffSize bytes; m_blDecBuffEmpty tells empty from full when the two are equal.
	/// </summary>
	public int m_DecBuffPtr;
	public int m_DecBuffOutPtr;
	public bool m_blDecBuffEmpty;
	public BytePtr m_pDecWorkBuff;
	public int m_DecWorkSize;
	public BytePtr m_pAdpcmWorkBuff;
	public int m_AdpcmWorkSize;
	public int m_PcmOutBuffSize;
	public int m_PcmOutPitch;
	public BytePtr m_pPcmOutBuff;
	public SOUND_HEAD m_pHead;
	public CCriticalSection m_LockObj = new CCriticalSection();
	/// <summary>
	/// Paired with the fade queue by order: each MES_FADE_IN or MES_FADE_OUT that Task takes pops
	/// one FADE_INFO.
	/// </summary>
	public file_strm.StaticQueue<MESSAGE> m_MesQue = new file_strm.StaticQueue<MESSAGE>((int)COMMON_NUM.MES_MAX);
	public file_strm.StaticQueue<FADE_INFO> m_FadeInfoQue = new file_strm.StaticQueue<FADE_INFO>((int)COMMON_NUM.FADE_MAX);

	public static bool m_Stereo = true;

	/// <summary>
	/// Init runs after the header is made and sets m_pHead back to null, so a new stream has no
	/// SOUND_HEAD until CreateStream.
	/// </summary>
	public CSndStream() {
		m_pHead = new SOUND_HEAD();
		Init();
	}

	/* 作成 */
	public bool CreateStream(BytePtr buff_org, uint size, int mixer_id) {
		// Each region's size is added to al, which passes through snd_mngr.bound with the 64
		// alignment before the next region starts. The sums up to the decode work buffer (256,
		// 2432, 4608) are already multiples of 64. Only the decode work, ADPCM work and PCM output
		// regions get pointers, and the size argument is replaced by the buffer's length.
		const int align = 64;
		// BytePtrで確保してほしい、もしくは作成後にセットして
		BytePtr buff = buff_org;
		size = (uint)buff.bytes.Length;
		int al = 0;

		MixID = mixer_id;

		al += 256;
		al = snd_mngr.bound(al, align);

		m_pFileName = "";

		m_DecBuffSize = 2176;

		m_DecBuffPtr = 0;
		m_DecBuffOutPtr = 0;
		m_blDecBuffEmpty = true;

		for( int i = 0; i < 2; i++ ) {
			al += m_DecBuffSize;
			al = snd_mngr.bound(al, align);
		}

		m_DecWorkSize = 256;
		m_pDecWorkBuff = buff + al;
		al += m_DecWorkSize;
		al = snd_mngr.bound(al, align);

		m_AdpcmWorkSize = 18;
		m_pAdpcmWorkBuff = buff + al;
		al += m_AdpcmWorkSize;
		al = snd_mngr.bound(al, align);

		m_PcmOutBuffSize = 4096;
		m_pPcmOutBuff = buff + al;

		m_PcmOutPitch = 0;

		al += m_PcmOutBuffSize;
		al = snd_mngr.bound(al, align);

		// SOUND_HEADをデコード用ワーク後に作成
		m_pHead = new SOUND_HEAD();
		// The header and its pre-filter header are separate objects, so the 128 and 64 added to al
		// only advance the offset count.
		m_pHead.Init();
		al += 128;
		al = snd_mngr.bound(al, 64);

		//プレフィルター用ヘッダー
		m_pHead.PreFilter = new snd_mwv.PreFilterHeader();
		al += 64;
		al = snd_mngr.bound(al, align);

		m_blEnableData = true;

		m_Status = STATUS.READY;

		VolL = VolR = 1.0f;
		ChangeDefVolFlag = false;
		ChangeDefVol = 1.0f;
		NowVoiceLevel = 0;

		m_LockObj.Create();

		return true;
	}

	/* 削除 */
	public void DeleteStream() {
		// Read閉じる
		if (!isStatusReady()) {
			// Close and Exit only queue messages; Sync(true) calls snd_strm.StepStream once if the
			// stream is still busy.
			Close();
			Sync(true);
		}

		// Exit
		if (!isStatusExit()) {
			Exit();
			if (!m_NotDeleteDuringFade) {
				// Closing with forceExit releases the sound now instead of waiting for it to end.
				StreamClose(true);
			}
			Sync(true);
		}

		m_LockObj.Release();

		file_strm.FileStreamMan file_stream_man = file_strm.GetFileStreamMan();
		file_stream_man.DeleteStream(m_fhdl);

		//フェード中はInitしない
		if (!m_NotDeleteDuringFade) {
			// Skipped while m_NotDeleteDuringFade is set, which leaves fade state and audio info
			// in place.
			Init();
		}
	}

	// ファイルオープン
	public int Open(string file_name, bool loop = false) {
		// ファイルオープン直後は、Readyになって無い可能性有り
		if (file_name.Length >= (int)COMMON_NUM.NAME_LEN) {
			return 0;
		}

		// 同じファイルをオープン中？
		MESSAGE last_mes = MESSAGE.MES_NONE;
		// Get is used as a peek: if the stream is READY and an MES_OPEN already sits at the head,
		// this open is refused with 0 and the earlier file name is kept.
		m_MesQue.Get(ref last_mes);

		if (m_Status == STATUS.READY && last_mes == MESSAGE.MES_OPEN) {
			return 0;
		}

		m_pFileName = file_name;
		m_blLoopOpen = loop;
		DebugDefs.SoundLogWarning("MES_OPEN " + m_pFileName);
		// Returns 1 when queued, 0 when the queue is full; with DebugDefs.SoundBgmMeOff,
		// PushMessage reports success without queueing.
		return PushMessage(MESSAGE.MES_OPEN) ? 1 : 0;
	}

	// ｸﾛｰｽﾞ
	public bool Close() {
		DebugDefs.SoundLogWarning("MES_CLOSE " + (m_Clip != null ? m_Clip.name : m_pFileName));
		return PushMessage(MESSAGE.MES_CLOSE);
	}

	// 終了
	public bool Exit() {
		DebugDefs.SoundLogWarning("MES_EXIT " + (m_Clip != null ? m_Clip.name : m_pFileName));
		return PushMessage(MESSAGE.MES_EXIT);
	}

	// 再生
	public bool Play() {
		DebugDefs.SoundLogWarning("MES_PLAY " + (m_Clip != null ? m_Clip.name : m_pFileName));
		return PushMessage(MESSAGE.MES_PLAY);
	}

	// 停止
	public bool Stop() {
		DebugDefs.SoundLogWarning("MES_STOP " + (m_Clip != null ? m_Clip.name : m_pFileName));
		return PushMessage(MESSAGE.MES_STOP);
	}

	// 指定ms間Decodeを停止する
	public bool Wait(float time) {
		// A single field holds the time, so a second Wait queued before the first runs overwrites
		// its duration.
		m_WaitTime = time;
		DebugDefs.SoundLogWarning("MES_WAIT " + (m_Clip != null ? m_Clip.name : m_pFileName));
		return PushMessage(MESSAGE.MES_WAIT);
	}

	// キューイング開始
	public bool Cueing() {
		DebugDefs.SoundLogWarning("MES_CUEING " + (m_Clip != null ? m_Clip.name : m_pFileName));
		return PushMessage(MESSAGE.MES_CUEING);
	}

	// フェードイン
	// target:1.0f->そのままの音量
	public bool FadeIn(float sec, float delay, float target, float start) {
		// Fades shorter than one frame at BASE_FPS are refused, which also keeps Task's per-call
		// step from dividing by zero time.
		if (sec < 1.0f / snd_strm.BASE_FPS) {
			return false;
		}

		FADE_INFO f;

		f.start = start;
		f.target_vol = target;
		f.delay = delay;
		f.time = sec;

		// Parameters go in before the message; if the message queue is full, Pop is called on the
		// fade queue so counts stay matched. These pushes bypass PushMessage, so SoundBgmMeOff
		// does not suppress fades.
		if (!m_FadeInfoQue.Push(f)) {
			return false;
		}
		if (!m_MesQue.Push(MESSAGE.MES_FADE_IN)) {
			m_FadeInfoQue.Pop(ref f);
			return false;
		}
		DebugDefs.SoundLogWarning("MES_FADE_IN " + (m_Clip != null ? m_Clip.name : m_pFileName));
		return true;
	}

	// フェードアウト
	// target:1.0f->そのままの音量
	public bool FadeOut(float sec, float delay, float target, float start) {
		if (sec < 1.0f / snd_strm.BASE_FPS) {
			return false;
		}

		FADE_INFO f;

		f.start = start;
		f.target_vol = target;
		f.delay = delay;
		f.time = sec;

		if (!m_FadeInfoQue.Push(f)) {
			return false;
		}
		if (!m_MesQue.Push(MESSAGE.MES_FADE_OUT)) {
			m_FadeInfoQue.Pop(ref f);
			return false;
		}
		DebugDefs.SoundLogWarning("MES_FADE_OUT " + (m_Clip != null ? m_Clip.name : m_pFileName));
		return true;
	}

	// フェード待ち
	public bool FadeWait() {
		return PushMessage(MESSAGE.MES_FADE_WAIT);
	}

	// フェードリセット
	public bool FadeReset() {
		return PushMessage(MESSAGE.MES_FADE_RESET);
	}

	// 全処理終了待ち
	// block:true->読み込みが終わるまで処理を止める
	// return:true->まだ読み込み中なので止める必要がある
	public bool Sync(bool block) {
		// The body runs once and returns false in every path; when the stream is busy and block is
		// set, it first calls snd_strm.StepStream one time.
		while(true) {
			bool busy = false;
			m_LockObj.Enter();

			if (m_Active || !m_MesQue.isEmpty()) {
				busy = true;
			}

			m_LockObj.Leave();

			if (!busy) {
				return false;
			}

			if (!block) {
				busy = false;
				return busy;
			}

			snd_strm.StepStream();
			return false;
		}
	}

	// ストリーム状態の取得
	// ストリームが作られていない状態の場合は、BUSYを返さないようにする
	public STRM_STAT GetStreamStatus() {
		// Statusはアクティブ状態を返しているので、順番変更禁止
		if (m_Active) {
			// Checking m_Active first makes a stream that is loading or closing report BUSY
			// whatever m_Status holds.
			return STRM_STAT.BUSY;
		}
		switch (m_Status) {
		case STATUS.NOT_READY:
			return STRM_STAT.ERR;
		case STATUS.READY:
			return STRM_STAT.IDLE;
		case STATUS.FOPEN:
		case STATUS.FCLOSE:
		case STATUS.INIT:
			return STRM_STAT.BUSY;
		case STATUS.PLAY:
			return STRM_STAT.PLAY;
		case STATUS.STOP:
			return STRM_STAT.STOP;
		case STATUS.EXIT:
			return STRM_STAT.DEL;

		default:
			return STRM_STAT.ERR;
		}
	}

	// 読み込みタイミング刻み幅
	// ratio:0.0f с99.f
	// 0.0fで読み込み待ちにならない
	// 99.fで再生中に読み込みが発生しない量まえ読み込む
	public void SetReadTiming(float ratio) {
	}

	// susからフラッシュ再生
	public void ReloadData() {
	}

	// ブロック情報の取得
	public void GetPositionInfo(snd_strm.POSITION_INFO info) {
		// After Init m_pHead is null until CreateStream, so the caller's info is reset instead of
		// read.
		if (m_pHead == null) {
			info.Init();
			return;
		}

		info.PauseBlock = m_pHead.PauseBlock;
	}

	// フェード中かどうか
	public bool IsFade() {
		// A fade counts as soon as its parameters are queued, before Task has started it.
		if (!m_FadeInfoQue.isEmpty() || m_FadeStatus != STATUS.FADE_NONE) {
			return true;
		}
		return false;
	}
	// BGM再生時間取得
	public int GetPlayTime() {
		// Both time queries need m_AudioInfo, which Task sets when an opened file is found and
		// Init clears.
		return dq_sound.soundSystem.GetPlayTime(m_AudioInfo.soundID);
	}

	/**
	 * 波形データの変化にかかる時間
	 */
	public int GetElapsedPlaybackTime()
	{
		return dq_sound.soundSystem.GetElapsedPlaybackTime(m_AudioInfo.soundID);
	}

	// 再生中のファイル名とmsgのファイル名が同じかチェック
	// ファイル名はpathを無視
	public bool IsExist(string filePath) {
		// pathを除いたファイル名で比較
		if (m_AudioInfo.name != Path.GetFileName(filePath)) {
			return false;
		}

		// Names match on the part after the last directory separator, and the sound must still
		// exist in SdSoundSystem for true.
		if ( SdSoundSystem.SdSoundSystem_SoundCtrl_IsExist(m_AudioInfo.soundID) == 0 ) {
			return false;
		}

		return true;
	}

	// ファイルに対するシーク
	public bool SeekStream(snd_strm.POSITION_INFO info) {
		// シーク中はこない
		if (m_blSeek) {
			// Refused while m_blSeek is set; when accepted, Task consumes MES_SEEK in STOP without
			// further action.
			return false;
		}

		m_PosInfo = info;
		return PushMessage(MESSAGE.MES_SEEK);
	}

	// 再生バッファの情報取得
	public void GetBuffInfo(snd_strm.BUFF_INFO info) {
		// XBOX未実装
	}

	/*************************************************
		更新系の関数はここから
	*/

	/* 更新 */
	public bool Task(int hdl) {
		// Flags set by the status switch and applied after it: exit_decode marks a finished load,
		// output_decode a playing stream, close_decode a stop or close, del_wait an exit; op_mes
		// becomes false only when the plugin path handles Cueing.
		bool output_decode = false;
		bool close_decode = false;
		bool exit_decode = false;
		bool go = false;
		bool del_wait = false;
		bool op_mes = true;

		if (m_Status == STATUS.EXIT) {
			return true;
		}

		MESSAGE mes = MESSAGE.MES_NONE;
		MESSAGE query = MESSAGE.MES_NONE;

		// The head is only read here; Pop removes it later when the status accepts it, or earlier
		// for wait and fade messages.
		if (!m_MesQue.Get(ref mes)) {
			mes = MESSAGE.MES_NONE;
		} else {
			if(null != m_AudioInfo) {
				DebugDefs.SoundLog("mes:" + mes + "  name:" + m_AudioInfo.name);
			} else {
				DebugDefs.SoundLog("mes:" + mes + "  name:hogehoge");
			}
		}

		// 待ち
		if (mes == MESSAGE.MES_WAIT) {
			// While snd_strm.Wait returns false, MES_WAIT stays at the head and Task returns true,
			// holding everything behind it; once true, the wait is popped and the next message
			// read.
			if (snd_strm.Wait(m_WaitTime)) {
				m_MesQue.Pop(ref query);
				m_MesQue.Get(ref mes);
			} else {
				return true;
			}
		}

		// フェード制御
		if (mes == MESSAGE.MES_FADE_IN || mes == MESSAGE.MES_FADE_OUT) {
			// Fade messages take effect in any status and are removed at once; a negative start
			// records the current volume as the start so the step below is computed from it.
			if (m_FadeInfoQue.Pop(ref m_ActFadeInfo)) {
				if (m_ActFadeInfo.start >= 0.0f) {
					m_NowFadeVol = m_ActFadeInfo.start;
				} else {
					m_ActFadeInfo.start = m_NowFadeVol;
				}
				if (mes == MESSAGE.MES_FADE_IN) {
					m_FadeStatus = STATUS.FADE_IN;
				} else {
					m_FadeStatus = STATUS.FADE_OUT;
				}
			}
			m_MesQue.Pop(ref mes);
			if (!m_MesQue.Get(ref mes)) {
				mes = MESSAGE.MES_NONE;
			}
		}

		// フェードリセット
		if (mes == MESSAGE.MES_FADE_RESET) {
			// Resetting snaps the volume to 1.0; the next message is read so the switch still sees
			// a command.
			fade_reset();
			m_MesQue.Pop(ref mes);
			if (!m_MesQue.Get(ref mes)) {
				mes = MESSAGE.MES_NONE;
			}
		}

		// go says whether the head may be popped at the end; FOPEN, FCLOSE and SEEK set it false,
		// so messages wait.
		switch (m_Status) {
		case STATUS.READY:
			// メッセージ受け付けOK
			go = true;

			if (mes == MESSAGE.MES_OPEN) {
				string pstrName;
				if (!DebugDefs.SoundNotUsePlugin) {
					string baseFileName;
					string ext;
					// With the plugin the extension is replaced: "bgm.ogg" becomes "bgm_n.ogg"
					// with asset bundles or "bgm.android.akb.bytes" without. The name must contain
					// '.', since Substring would throw on LastIndexOf's -1.
					baseFileName = m_pFileName.Substring(0, m_pFileName.LastIndexOf( '.' ));
					ext = "";
					if ( DebugDefs.SoundUseAssetBundle ) {
						ext = m_pFileName.Substring(m_pFileName.LastIndexOf( '.' ));
						pstrName = baseFileName + "_n" + ext;
					} else {
						ext = ".android.akb.bytes";
						pstrName = baseFileName + ext;
					}
				} else {
					pstrName = m_pFileName;
				}

				if (DebugDefs.SoundUseAssetBundle) {
					m_Accessor = App.assetManager.LoadDataAsync(pstrName, false);
				} else {
					m_BytePtr = new FileBytePtr();
					// If the background load cannot start, the switch exits still READY with go
					// set, so the open is dropped.
					if ( !@file.LoadFileBG(pstrName, ref m_BytePtr) ) {
						DebugDefs.SoundLogWarning( "BGM,MEのロード開始に失敗しました。 " + pstrName );
						break;
					} else {
						m_BytePtr = @file.GetReadBGFile(pstrName).adr;
					}
				}

				string pstr;
				if (DebugDefs.SoundNotUsePlugin || (DebugDefs.SoundUseAssetBundle)) {
					pstr = @file.GetDevAssetPath(m_pFileName);
				} else {
					pstr = PathManager.GetDataCommonPath() + pstrName;
				}

				// Only an existing asset moves to FOPEN; otherwise the message is consumed and the
				// open ends silently. The config lookup also sets m_IsMe.
				if (PathManager.IsExistAsset(pstr)) {
					m_Status = STATUS.FOPEN;
					m_Active = true;
					m_AudioInfo = dq_sound.SearchBgmMeData(Path.GetFileName(pstr), out m_IsMe);
					if( null == m_AudioInfo ) {
						// ファイル名を出力する
						DebugDefs.SoundLogWarning("BGMまたはMEの設定情報を取得できませんでした。" + pstr);
					}

				}
			}
			break;

		case STATUS.FOPEN:
			// 読み込み途中はメッセージ受け付けない
			go = false;

			if (DebugDefs.SoundNotUsePlugin) {
				// A null accessor counts as not loaded and is handled by the branch below.
				bool isLoaded = m_Accessor != null && m_Accessor.isLoaded;
				if (isLoaded && m_Clip != null) {
					// 再生中
					m_Active = true;
					exit_decode = true;
				} else if (m_Accessor == null) {
					// 読み込もうとしているファイルが存在しない
					m_Clip = null;
					m_Status = STATUS.READY;
					m_Active = false;
				} else if (isLoaded && m_Clip == null) {
					// 読み込み終了
					m_Clip = m_Accessor.getMainObject as AudioClip;
					if (m_Clip == null) {
						break;
					}
					if (m_Source == null) {
						m_Source = m_AudioObject.AddComponent(typeof(AudioSource)) as AudioSource;
						Debug.AssertMsg(m_Source != null, "m_Sourceを取得できませんでした。");
					}
					m_Source.clip = m_Clip;
					m_Source.loop = m_blLoopOpen;
				}

				// A loaded clip ends loading this call; anything else leaves FOPEN and retries
				// next Task.
				if (isLoaded && m_Clip != null) {
					m_Active = true;
					exit_decode = true;
				// 引き続き処理 -->
				} else {
					// 抜ける
					break;
				}
			} else {
				bool isFileLoaded;
				if (DebugDefs.SoundUseAssetBundle) {
					isFileLoaded = m_Accessor.isLoaded;
				} else {
					isFileLoaded = !(m_BytePtr.isNull);
				}
				if (isFileLoaded && m_AudioInfo != null && (m_AudioInfo.soundID != -1)) {
					m_Active = true;
					exit_decode = true;
					break;
				}

				// Without asset bundles a still-null byte pointer counts as a failed load, as does
				// a missing config entry; both return to READY with sound ID -1.
				bool isProcessLoaded = true;
				if (DebugDefs.SoundUseAssetBundle) {
					isProcessLoaded = (m_Accessor != null);
				} else {
					isProcessLoaded = isFileLoaded;
				}

				// サウンド数のオーバーなどで再生不能になる可能性があります。
				if (!isProcessLoaded || m_AudioInfo == null) {
					if (m_AudioInfo != null) {
						m_AudioInfo.soundID = -1;
					}
					m_Status = STATUS.READY;
					m_Active = false;
					break;
				}

				// 音声の登録
				if (isFileLoaded && (m_AudioInfo.soundID == -1)) {
					// CreateSound fills both the sound ID and the bank ID; StreamClose later
					// clears that bank.
					if (DebugDefs.SoundUseAssetBundle) {
						m_AudioInfo.soundID = dq_sound.soundSystem.CreateSound(m_Accessor.getMainObject, out m_AudioInfo.bankID);
					} else {
						m_AudioInfo.soundID = dq_sound.soundSystem.CreateSound(m_BytePtr.bytes, out m_AudioInfo.bankID);
					}
				}

				// A -1 ID keeps FOPEN, so registration is retried on the next Task.
				if (m_AudioInfo.soundID == -1) {
					// 抜ける
					break;
				}

				// 再生中
				m_Active = true;
				exit_decode = true;
				// 引き続き処理 -->
			}
			break;

		// Waits until the source stops or the sound is gone before releasing resources; until then
		// later messages wait.
		case STATUS.FCLOSE: {
			go = false;

			if (DebugDefs.SoundNotUsePlugin) {
				if (m_Clip != null && m_Source.isPlaying) {
					// 抜ける
					break;
				}
			} else {
				if ( SdSoundSystem.SdSoundSystem_SoundCtrl_IsExist(m_AudioInfo.soundID) != 0 ) {
					// 抜ける
					break;
				}
			}

			StreamClose();

			// 引き続き処理 -->
			m_Status = STATUS.READY;
			m_Active = false;
			break;
		}

		case STATUS.PLAY: {
			// メッセージ受け付けOK
			go = true;

			// ストップ
			if (mes == MESSAGE.MES_STOP) {
				// 払い出し停止
				m_Status = STATUS.STOP;
				// Playback is paused rather than stopped; close_decode zeroes NowVoiceLevel at the
				// end of the call.
				close_decode = true;

				if (DebugDefs.SoundNotUsePlugin) {
					if (m_Source != null && m_Source.clip != null) {
						m_Source.Pause();
					}
				} else {
					if (null != m_AudioInfo && SdSoundSystem.SdSoundSystem_SoundCtrl_IsExist(m_AudioInfo.soundID) != 0) {
						SdSoundSystem.SdSoundSystem_SoundCtrl_SetPause(m_AudioInfo.soundID, 1, 0);
					}
				}

			} else {
				// フェードウェイト中はメッセージ受け付けない
				if (mes == MESSAGE.MES_FADE_WAIT && m_FadeStatus != STATUS.FADE_NONE) {
					// A fade wait is held at the head while a fade runs, blocking later commands
					// until it ends while output continues.
					go = false;
				}

				// 再生続行
				output_decode = true;
			}

			break;
		}

		case STATUS.STOP: {
			// メッセージ受け付け
			go = true;

			// 再生
			if (mes == MESSAGE.MES_PLAY) {
				// m_Unplayed makes the next output step start playback instead of treating the
				// idle sound as finished.
				m_Unplayed = true;
				m_Status = STATUS.PLAY;
			// シーク
			} else if (mes == MESSAGE.MES_SEEK) {
			} else if (mes == MESSAGE.MES_CUEING) {
				// 再生中停止するのはBGMのみ
				if(!DebugDefs.SoundNotUsePlugin) {
					// m_AudioInfo must be set here. Stopping the sound forces recreation on the
					// next start, and Task then returns false.
					if ( SdSoundSystem.SdSoundSystem_SoundCtrl_IsExist(m_AudioInfo.soundID) != 0 ) {
						SdSoundSystem.SdSoundSystem_SoundCtrl_Stop(m_AudioInfo.soundID, 0);
						m_ForceCreateSound = true;
					}
					op_mes = false;
				}
			}

			break;
		}
		case STATUS.SEEK: {
			go = false;
			break;
		}

		// Statuses without a case, such as NOT_READY, accept messages; anything but Close or Exit
		// is consumed without effect.
		default: {
			// メッセージ受け付け
			go = true;
			break;
		}
		}

		// Close and Exit are honoured in every status that accepts messages, so they are handled
		// after the switch.
		if (go) {
			switch (mes) {
			// A source with an accessor (Unity) or an existing sound (plugin) moves to FCLOSE and
			// stays active until it ends; otherwise straight to READY.
			case MESSAGE.MES_CLOSE: {
				output_decode = false;
				close_decode = true;
				exit_decode = false;

				if (DebugDefs.SoundNotUsePlugin) {
					if (m_Accessor != null) {
						// Playing中はPauseになる可能性（Playingじゃない間は何もする必要無い/Pointerの位置が正しくない時もPauseするのでPointer見るのやめた。）
						if (m_Source != null && m_Source.clip != null) {
							m_Source.Stop();
						}

						m_Status = STATUS.FCLOSE;
						m_Active = true;
					} else {
						m_Status = STATUS.READY;
						m_Active = false;
					}
					if (m_Source != null && m_Source.clip != null) {
						m_Source.Stop();
					}
				} else {
					if (null != m_AudioInfo) {
						if (SdSoundSystem.SdSoundSystem_SoundCtrl_IsExist(m_AudioInfo.soundID) != 0) {
							SdSoundSystem.SdSoundSystem_SoundCtrl_Stop(m_AudioInfo.soundID, 0);
							m_Status = STATUS.FCLOSE;
							m_Active = true;
						} else {
							m_Status = STATUS.READY;
							m_Active = false;
						}
					} else {
						m_Status = STATUS.READY;
						m_Active = false;
					}
				}
				break;
			}

			case MESSAGE.MES_EXIT: {
				// Init clears the message queue too, so commands queued after Exit are discarded.
				Init();

				output_decode = false;
				close_decode = false;
				exit_decode = false;

				m_Status = STATUS.EXIT;

				m_Active = true;
				del_wait = true;

				snd_strm.SndStreamFlag[hdl] = 0;

				break;
			}
			}
		}

		if (go) {
			m_MesQue.Pop(ref query);
		}

		// After an exit the stream is left READY and inactive, and fade and output steps are
		// skipped.
		if (del_wait) {
			m_Status = STATUS.READY;
			m_Active = false;
			return true;
		}

		// フェード制御
		if (m_FadeStatus != STATUS.FADE_NONE) {
			bool fend = false;
			// Example: start 0.0, target 1.0, time 2 s with a BASE_FPS of 30 gives 1/2/30 ≈ 0.0167
			// per call, reaching and clamping at the target after 60 calls. A fade in whose target
			// is not above start, or a fade out not below it, ends at once.
			float add_vol = (m_ActFadeInfo.target_vol - m_ActFadeInfo.start) / m_ActFadeInfo.time / snd_strm.BASE_FPS;

			// フェード終了チェック
			if (m_FadeStatus == STATUS.FADE_IN && add_vol <= 0.0f) {
				// フェードイン;値はマイナスにしないよぉ
				fend = true;
			}
			if (m_FadeStatus == STATUS.FADE_OUT && add_vol >= 0.0f) {
				// フェードアウト;値はプラスにしないよぉー
				fend = true;
			}

			if (!fend) {
				// The volume is held while delay counts down one frame per call; on the call it
				// drops below zero it is clamped to 0 and that step applies.
				if (m_ActFadeInfo.delay > 0.0f) {
					m_ActFadeInfo.delay -= 1.0f / snd_strm.BASE_FPS;
					if (m_ActFadeInfo.delay < 0.0f) {
						m_ActFadeInfo.delay = 0.0f;
					} else {
						add_vol = 0.0f;
					}
				}

				// フェード加算処理
				if (m_FadeStatus == STATUS.FADE_IN) {
					m_NowFadeVol += add_vol;
					if (m_NowFadeVol >= m_ActFadeInfo.target_vol) {
						m_NowFadeVol = m_ActFadeInfo.target_vol;
						m_FadeStatus = STATUS.FADE_NONE;
					}
				} else if (m_FadeStatus == STATUS.FADE_OUT) {
					m_NowFadeVol += add_vol;
					if (m_NowFadeVol <= m_ActFadeInfo.target_vol) {
						m_NowFadeVol = m_ActFadeInfo.target_vol;
						m_FadeStatus = STATUS.FADE_NONE;
					}
				} else {
					fend = true;
				}
			}

			// フェードが以上か終了した時の終了処理
			if (fend) {
				// Only this abort path snaps to 1.0; a fade that finishes normally keeps its
				// target, such as 0.0 after a fade out.
				fade_reset();
			}
		}

		// Loading finished: the stream parks in STOP awaiting Play, with the decode ring emptied.
		if (exit_decode) {
			m_Status = STATUS.STOP;
			m_Active = false;
			ClearDecodeBuff();
		}

		if (output_decode) {
			// A stopped clip restarts if never played or looping; otherwise it has finished and
			// Stop queues MES_STOP. The volume is rewritten every call from VolL, the fade and the
			// config volume.
			if (DebugDefs.SoundNotUsePlugin) {
				if (m_Clip != null && !m_Source.isPlaying) {
					if (m_Unplayed || m_Source.loop) {
						m_Source.Play();
						m_Unplayed = false;
					} else {
						Stop();
					}
				}

				// 音量調整
				m_Source.volume = VolL * m_NowFadeVol * m_AudioInfo.vol;
			} else {
				// VolL times snd_strm.CalcFadeVol's curve, the config volume and the BGM or ME
				// master volume, sent to the sound every call.
				float vol;
				vol = VolL * snd_strm.CalcFadeVol(m_NowFadeVol);
				vol *= m_AudioInfo.vol;

				float vol2;
				// BGMとMEの差
				if (m_IsMe) {
					vol2 = dq_sound.GetMEVolume();
				} else {
					vol2 = dq_sound.GetBGMVolume();
				}

				vol *= vol2;	// BGM／MEの音量で調整。

				if (null != m_AudioInfo) {
					// 停止したときは再生できないのでやり直し---------------------------
					// よりBGMを連続で再生するときに止まる不具合を修正
					if (m_Unplayed || (m_AudioInfo.loop != 0)) {
						// BGMStart runs on the first output step after a play and on every call
						// for entries with non-zero config loop; a one-shot whose sound is gone
						// queues Stop unless a fade wait is at the head.
						dq_sound.soundSystem.BGMStart(ref m_AudioInfo, vol, m_ForceCreateSound);
						m_ForceCreateSound = false;
						m_Unplayed = false;
					} else if ((0 == SdSoundSystem.SdSoundSystem_SoundCtrl_IsExist(m_AudioInfo.soundID)) && (mes != MESSAGE.MES_FADE_WAIT)) {
						Stop();
					}
					//-----------------------------------------------------------------
				}
				if (m_NowFadeVol != 0.0f && m_NowFadeVol != 1.0f) {
					DebugDefs.SoundLog("m_NowFadeVol:" + snd_strm.CalcFadeVol(m_NowFadeVol));
				}
				SdSoundSystem.SdSoundSystem_SoundCtrl_SetVolume(m_AudioInfo.soundID, vol, 0);
			}
		} else {
			NowVoiceLevel = 0;
		}

		if (close_decode) {
			NowVoiceLevel = 0;
		}
		return op_mes;
	}

	// ストリームクローズ
	public void StreamClose(bool forceExit = false) {
		// Without forceExit, plugin cleanup happens only once the sound is gone, matching FCLOSE's
		// wait; resetting the ID to -1 makes a later open register again.
		if (DebugDefs.SoundNotUsePlugin) {
			if (m_Source != null && m_Source.clip != null) {
				m_Source.Stop();
				if (m_Clip != null) {
					AssetAccessor.Dispose(ref m_Accessor);
				}
			}
		} else if (null != m_AudioInfo) {
			if (forceExit || SdSoundSystem.SdSoundSystem_SoundCtrl_IsExist(m_AudioInfo.soundID) == 0) {
				if (SdSoundSystem.SdSoundSystem_SoundCtrl_IsExist(m_AudioInfo.soundID) != 0) {
					SdSoundSystem.SdSoundSystem_SoundCtrl_Stop(m_AudioInfo.soundID, 0);
				}
				dq_sound.soundSystem.ClearBank(m_AudioInfo.bankID);
				if (DebugDefs.SoundUseAssetBundle) {
					AssetAccessor.Dispose(ref m_Accessor);
				}
				m_AudioInfo.soundID = -1;
			}
		}
	}

	/// <summary>
	/// With DebugDefs.SoundBgmMeOff every command reports success while nothing is queued, so the
	/// status never moves.
	/// </summary>
	public bool PushMessage(MESSAGE mes) {
		if (DebugDefs.SoundBgmMeOff) {
			return true;
		}
		return m_MesQue.Push(mes);
	}

	// 変数初期化
	public void Init() {
		// In the Unity path the GameObject is created once under App.soundPlace and kept across
		// later Init calls.
		m_fhdl = new file_strm.StreamHandle();

		m_MesQue.Reset();

		m_Status = STATUS.NOT_READY;
		m_Active = false;
		m_pHead = null;
		m_pFileName = null;

		m_blLoopOpen = false;

		VolL = VolR = 1.0f;
		ChangeDefVolFlag = false;
		ChangeDefVol = 1.0f;
		NowVoiceLevel = 0;

		m_blSeek = false;

		m_FadeInfoQue.Reset();
		m_FadeStatus = STATUS.FADE_NONE;
		m_NowFadeVol = 1.0f;

		m_FadeCounter = 0;

		m_NotDeleteDuringFade = false;
		if (DebugDefs.SoundNotUsePlugin) {
			m_Accessor = null;
			m_Clip = null;
			if (m_AudioObject == null) {
				m_AudioObject = new GameObject("SndStream");
				m_AudioObject.transform.parent = App.soundPlace.transform;
			}
		}
		m_Unplayed = true;
		m_AudioInfo = null;
		m_IsMe = false;
		m_ForceCreateSound = false;
	}

	// BGMフェードリセット
	public void fade_reset() {
		// Also clears m_NotDeleteDuringFade, so a later DeleteStream closes the sound and runs
		// Init again.
		m_NowFadeVol = 1.0f;
		m_FadeStatus = STATUS.FADE_NONE;
		m_NotDeleteDuringFade = false;
	}

	//
	// Decode関係
	//
	// デコードバッファの未使用サイズ算出
	public int GetDecBuffFreeSize() {
		// Example with 2176 bytes: write at 2000, read at 100 leaves 176 + 100 = 276 free; write
		// at 100, read at 2000 leaves 1900. Equal positions mean all free or none, per
		// m_blDecBuffEmpty.
		int send_pt = m_DecBuffPtr;
		int recv_pt = m_DecBuffOutPtr;
		int recv_pt_max = m_DecBuffSize;

		if (send_pt == recv_pt) {
			if (m_blDecBuffEmpty) {
				return m_DecBuffSize;
			}
			return 0;
		}

		int remain = 0;
		if (send_pt >= recv_pt) {
			// 差分取得
			remain += recv_pt_max - send_pt;
			remain += recv_pt;
		} else {
			// 差分取得
			remain += recv_pt - send_pt;
		}

		return remain;
	}

	// デコードバッファのへ使用サイズ算出
	public int GetDecBuffUsedSize() {
		return m_DecBuffSize - GetDecBuffFreeSize();
	}

	// 払い出し処理
	// バッファに展開するチャンネルの指定
	// バッファのスタートアドレス
	// サイズ
	// 次のデータがまだきていないので、最後のデータも出力するが、次のデータが来たときのためにバッファのポインタは保持しておく
	public int OutputDecodeBuff(int ch, BytePtr buff, int size, bool next_data = false) {
		if (size <= 0) {
			return 0;
		}
		return size;
	}

	// デコードバッファの破棄
	public void ClearDecodeBuff() {
		// Called when loading finishes, so a new track starts from an empty ring.
		m_DecBuffPtr = 0;
		m_DecBuffOutPtr = 0;
		m_blDecBuffEmpty = true;
	}

	// ストリームステータスの取得
	public bool isStatusReady() {
		return m_Status == STATUS.READY;
	}

	public bool isStatusExit() {
		return m_Status == STATUS.EXIT;
	}

	// 最新のボリューム取得
	public int GetNowVoiceLevel() {
		return NowVoiceLevel;
	}

    // ボリューム設定(L→R)
    public void SetVolume(float vl, float vr) {
		VolR = vr;
		VolL = vl;
	}

	public void SetVolume(float v) {
		SetVolume(v, v);
	}

	// ﾃﾞﾌｫﾙﾄｻｳﾝﾄﾞ設定(BGMｺﾝﾌｨｸﾞ動作抑止処理)を行う
	public void SetDefVol(float def_vol) {
		ChangeDefVolFlag = true;
		ChangeDefVol = def_vol;
	}

	/// <summary>
	/// Decodes whole blocks while the ring has room for one block's output of BlockChSample * 2
	/// bytes. Needs a header from CreateStream with non-zero ChNum, since BlockSize is divided by
	/// it.
	/// </summary>
	public DEC_RET Decode(ref file_strm.CRingBufferFile ring_buff) {
		// エラー
		if (!m_blEnableData) {
			return DEC_RET.DEC_ERR;
		}

		SOUND_HEAD head = m_pHead;

		int data_size = head.BlockSize;
		int ch_num = head.ChNum;
		int data_ch_size = data_size / ch_num;

		int sample = head.BlockChSample;
		int out_size = sample * 2;

		BytePtr work_buff = m_pDecWorkBuff;

		while (true) {	// -------------------------------------
			BytePtr adpcm_work_buff = m_pAdpcmWorkBuff;

			// データ出力サイズが足りない
			int free_size = GetDecBuffFreeSize();
			if (free_size < out_size) {
				break;
			}

			// データが足りない
			int data_flag = ring_buff.GetData(adpcm_work_buff, data_size);
			// With no block available, a loop return rewinds the header and reports DEC_PLAY; a
			// finished non-looping load gives DEC_END; anything else, including a failed loop
			// return, gives DEC_NEED_DATA.
			if (data_flag == 0) {
				if (ring_buff.isLoop()) {
					if (ring_buff.LoopReturn()) {
						head.LoopReturn();
						return DEC_RET.DEC_PLAY;
					}
				} else if (ring_buff.isEndLoad()) {
					return DEC_RET.DEC_END;
				}
				return DEC_RET.DEC_NEED_DATA;
			}

			// 状態保存
			if (head.NowBlock == head.LoopStartBlock) {
				head.LoopStart();
			}
			head.Snapshot();

			// Channel data lies back to back: a BlockSize of 64 with two channels puts channel 1
			// at byte 32. Format 1 is decoded by DecAdpcm; other formats pass raw data through.
			for (int j = 0; j < ch_num; j++) {
				if (head.Format == 1) {
					// デコード
					snd_strm.DecAdpcm(head, j,
							 work_buff, adpcm_work_buff, sample);

					// αブロックループスタートオフセット関係
					BytePtr p_work_buff = work_buff;
					int out_len = out_size;
					// The flag is cleared after all channels, so only this one block is trimmed.
					if(head.LoopStartSkipFlag)
					{
						// ループの最初のデータじゃなければデコードしたデータの先頭からスキップしておく
						p_work_buff += head.LoopStartSkip;
						out_len -= 2 * head.LoopStartSkip;
					}
					OutputDecodeBuff(j, p_work_buff, out_len, j == ch_num - 1);
				} else {
					// αブロックループスタートオフセット関係
					OutputDecodeBuff(j, adpcm_work_buff, out_size, j == ch_num - 1);
				}
				adpcm_work_buff = adpcm_work_buff + data_ch_size;
			}

			if(head.LoopStartSkipFlag)
			{
				head.LoopStartSkipFlag = false;
			}

			head.NowBlock++;
		}	// ------------------------------------------------------

		return DEC_RET.DEC_PLAY;
	}

}
