/*
 * Holds the stream-audio constants and chunk header layouts, a per-stream decoder state record,
 * and a static front end that hands out up to four stream slots by integer handle. Callers run
 * InitStream first, take a handle from CreateStream, then open, play, fade, stop, close and delete
 * through that handle. Every handle call looks the slot up in SndStream and returns an error value
 * (-1, null, ERR or zeroed info) when the handle is out of range or its SndStreamFlag entry is
 * zero. Device-style requests go through pcmCommandInt, and the fade helpers share one static
 * timer for their waits.
 */
using UnityEngine;

public static class snd_mwv
{
	public const int SPU_DMA_CH = 1;
	public const int LOAD_DATA_SIZE  = 2048;
	public const int iopPCM_BUFFER_NUM	    = 3;
	
	public const int PS2_PCM_FREQUENCY = 48000;
	public const int PCM_OUT_BUFF_SIZE  = 4096;
	public const int PCM_LR_BLOCK = 512;
	/// <summary>
	/// Half of PCM_LR_BLOCK, so 512 / 2 = 256.
	/// </summary>
	public const int PCM_LR_BLOCK_SAMPLE = (PCM_LR_BLOCK / 2);
	public const int PCM_CHANNEL  = 2;

	public const int DECODE_BUFF_SIZE = 2176;
	public const int DECODE_WORK_SIZE = 256;

	public const int PITCH_RATE	     = 4096;
	
	public const int FILTER_NUM = 32;
	
	public const int MWV_FIX_DECI_BIT = 12;
	
	/// <summary>
	/// Rounds val up to the next multiple of x by integer division, e.g. bound(5, 4) = (5+3)/4*4 =
	/// 8 and bound(8, 4) = 8; x must not be zero, or the division throws DivideByZeroException.
	/// </summary>
	public static int bound( int val, int x ){	return((val+x-1)/x*x); }

    /* data header */
	public class DATAHeader
	{
		/// <summary>
		/// Every chunk class starts with a four-byte chunk ID and a chunk size, in the manner of
		/// RIFF chunks; the ID arrays are allocated here with four elements and start zeroed.
		/// </summary>
		public byte[] chunkID = new byte[4];
		public uint chunkSize;		
	};


    /* fmt header */
	public class FMTHeader
	{
		/// <summary>
		/// Fields follow the order of the standard WAVE fmt chunk: format tag, channel count,
		/// sample rate, byte rate, block alignment and bits per sample.
		/// </summary>
		public byte[] chunkID = new byte[4];
		public uint chunkSize;
		public ushort waveFmtType;
		public ushort channel;
		public uint samplesPerSec;
		public uint bytesPerSec;
		public ushort blockSize;
		public ushort bitsPerSample;
	};                   
    public class PreFilterHeader
    {
        public byte[] chunkID = new byte[4];
        public uint chunkSize;
        public uint FilterType;
        public uint UseNum;
        /// <summary>
        /// Only the outer array of FILTER_NUM (32) entries exists; each inner int array is null
        /// until something assigns it.
        /// </summary>
        public int[][] idata = new int[FILTER_NUM][];
        public PreFilterHeader()
        {
        }
    };		            
    public class FilterHeader
    {
        public byte[] chunkID = new byte[4];
        public uint chunkSize;
        public uint FilterType;
        public float[] data = new float[9];
        public FilterHeader()
        {
        }
    };		
                   
    /* control header */
    public class ControlHeader
    {
        public byte[] chunkID = new byte[4];
        public uint chunkSize;
        public byte loop_flag;          //true or false
        public int loop_pos;            //loop start position(unit:sample)
        public float def_vol;           //master volume
        public int loop_epos;           //loop end position(unit:sample)
        public char[] algnc = new char[3];
    };	
    public class AlignHeader
    {
        public byte[] chunkID = new byte[4];
        public uint chunkSize;
        public int[] algn = new int[3];
    };

    /* AtracAdpcm header */
    public class MWVHeader
    {
        /// <summary>
        /// Top-level record with its own ID, size and form type, followed by references to each
        /// sub-chunk; those references start as null and are not created here.
        /// </summary>
        public byte[] chunkID = new byte[4];
        public uint chunkSize;
        public byte[] formType = new byte[4];

        public FMTHeader fmtHdr;
        public PreFilterHeader pfltHdr;
        public FilterHeader fltrHdr;
        public ControlHeader ctrlHdr;
        public AlignHeader algnHdr;
        public DATAHeader dataHdr;
    };            
	//------------------------------

	public enum ADPCM_BLOCK {
		SAMPLE = 32,
		SIZE = 18,
	}
	//----------------------------------------

	public enum FORMAT : int {
		WAVE			= 0,
		ADPCM			= 1,
	}
}

/// <summary>
/// Per-stream decoder state: layout values (sizes, rates, block counts), the current block
/// position, and three history arrays of two channels each that LoopStart, LoopReturn, Snapshot and
/// Restart copy between. The constructor leaves every inner history array null, so each must be
/// given at least three elements before those methods run.
/// </summary>
public class SOUND_HEAD
{
    public int DataTop, DataSize;
    public int SampleRate, BitRate, PitchRate;
    public int ChNum;                        //Channel Number
    public int Format;                       //Sound Format
    public int BlockSize;                    //Block Size
    public int BlockChSample;                //Sample number of channel per block
    public int LoopFlag, LoopStartBlock, LoopStartSkip, LoopEndSkip;
    public int LoopStartPoint;
    public int NowBlock;
    public int[][] ilp_old = new int[2][];    //最後のブロック内容

    public bool LoopStartSkipFlag;
    public int TotalBlockNum;
    public int[][] ips_old = new int[2][];        //一時停止時のブロック内容
    public int PauseBlock;
    public float DefVol;                    //音量

    public snd_mwv.PreFilterHeader PreFilter = new snd_mwv.PreFilterHeader();
    public int[][] iold = new int[2][];       //前回ブロック
    //IIR filter
    public float[][] iir = new float[2][];

    public SOUND_HEAD()
    {
        Init();
    }

    //----------------------------------------
    public void LoopStart()
    {
        // Saves the first three history values of both channels into ilp_old so LoopReturn can put
        // the decoder back into the same state at the loop start.
        int ch, i;
        for (ch = 0; ch < 2; ch++)
            for (i = 0; i < 3; i++)
                ilp_old[ch][i] = iold[ch][i];
    }
    /// <summary>
    /// Restores the history saved by LoopStart, moves NowBlock back to LoopStartBlock and raises
    /// LoopStartSkipFlag; without the restore, iold would still hold the values reached at the loop
    /// end.
    /// </summary>
    public void LoopReturn()
    {
        int ch, i;

        //restore last old
        for (ch = 0; ch < 2; ch++)
            for (i = 0; i < 3; i++)
                iold[ch][i] = ilp_old[ch][i];

        NowBlock = LoopStartBlock;
        LoopStartSkipFlag = true;
    }
    //----------------------------------------
    public void Snapshot()
    {
        // Records NowBlock and the history into PauseBlock and ips_old; Restart reads the matching
        // fields from a POSITION_INFO.
        int ch, i;
        PauseBlock = NowBlock;
        for (ch = 0; ch < 2; ch++)
            for (i = 0; i < 3; i++)
                ips_old[ch][i] = iold[ch][i];
    }
    //----------------------------------------
    public void Restart(snd_strm.POSITION_INFO pos_info)
    {
        // Resumes from pos_info: NowBlock becomes its PauseBlock, iold takes its paused history
        // and ilp_old its loop history, so a later LoopReturn still rewinds to the right state.
        // The inner arrays of pos_info must be set, since POSITION_INFO also starts them as null.
        int ch, i;
        NowBlock = pos_info.PauseBlock;
        for (ch = 0; ch < 2; ch++)
            for (i = 0; i < 3; i++)
            {
                iold[ch][i] = pos_info.ips_old[ch][i];
                ilp_old[ch][i] = pos_info.ilp_old[ch][i];
            }
    }
    //----------------------------------------

    public void Init()
    {
    }
    //----------------------------------------
    public void InitParam()
    {
        // Runs Init while keeping the current PreFilter reference, so the pre-filter data survives
        // a parameter reset.
        snd_mwv.PreFilterHeader tmp = PreFilter;
        Init();
        PreFilter = tmp;
    }
    //----------------------------------------
};
#region snd_strm

public static class snd_strm
{
	/// <summary>
	/// Fills SndStream with SOUND_STRM_NUM (4) CSndStream entries from mg_memory.NEW_TABLE before
	/// any member of the class is used, so handles 0 to 3 index that table.
	/// </summary>
	static snd_strm(){
		SndStream = mg_memory.NEW_TABLE<CSndStream>(null,SOUND_STRM_NUM);
	}
	//----------------------------------------
	public static int ADPCM_BUFF_SIZE( int _ch, int _sec, int _srate ){
		// Buffer size for ADPCM data: channels times (seconds + 2) blocks of 28 KiB plus one load
		// sector; the result depends on _ch and _sec alone. For 2 channels and 3 seconds:
		// 2*5*28672 + 2048 = 288768 bytes.
		return _ch*(_sec + 2)*(28 * 1024)
			+ snd_mwv.LOAD_DATA_SIZE;
	}

	/// <summary>
	/// Same form with 96 KiB per channel-second: 2 channels and 3 seconds give 2*5*98304 + 2048 =
	/// 985088 bytes.
	/// </summary>
	public static int WAVE_BUFF_SIZE( int _ch, int _sec, int _srate ){
		return _ch*(_sec + 2)*(96 * 1024)
			+ snd_mwv.LOAD_DATA_SIZE;
	}
	//----------------------------------------
	public const float BGM_FADEIN_DEFAULT_TIME = 0.5f;
	public const float BGM_FADEOUT_DEFAULT_TIME = 0.6f;
	public const float BGM_AFTER_FADEOUT_WAIT = 0.2f;
	public const float BGM_BEFORE_FADEIN_WAIT = 0.5f;
	public const float BGM_YAMABIKO_FADE = 1.2f;
	
	public const int SOUND_STRM_NUM = 4;
	
	public const int SPU_CHANNEL_NUM = 2;
	
	public const int INT_DATA_NUM    = 16;
	public const int DATA_SIZE_NORMAL= 64;
	
	public const int STACK_SIZE = (1024 * 4);
	
	public const float EXPO_VAL = 1.2691f;
	
	public static uint[]	sbuff		= new uint[INT_DATA_NUM];
			
	//iop   
	//	_______________________________________________
	//	|		iopPCM_BUFFER_NUM : BUFFER			|
	//	|_________________....._________________________|
	//				    :
	//				    v
	//	_______________________________________________
	//	|			LOAD_DATA_SIZE : Sector				|
	//	|___________________....._______________________|
	//				:		    :
	//			......:		    V
	//		   :.............   _______________________
	//		   :   send data :  |1024|
	//		   :_____________   |____|
	//				
	public const int iopPCM_BUFFER_SIZE   = 4096;
		
	//----------------------------------------
	static float waitStart = 0f;
	//----------------------------------------
	// bgmv stream
	public static int VSyncEhandle = -1;
	public static CSndStream[]	SndStream	= null;
	/// <summary>
	/// Slot occupancy per handle: 0 means free; CreateStream sets 1 and DeleteStream resets it to
	/// 0. GetStream refuses any handle whose entry is 0.
	/// </summary>
	public static int[] SndStreamFlag = new int[SOUND_STRM_NUM];
	public static int SpuTransSema   = -1;
	public static int pcmComSema	= -1;
	public static int SpuTransID	 = -1;
	public static int IntrCh		 = -1;
	public static byte[] SpuTransIntrStack = new byte[STACK_SIZE];
	public static bool SpuTransExit = false;
	public static bool StepSignalFlag = false;
	/// <summary>
	/// Incremented by SpuTransIntr on every call and read through GetStepCounter.
	/// </summary>
	public static uint StepCounter = 0;
	
	public static bool all_stream_pause_flag = false;
	
	/// <summary>
	/// Read once from Application.targetFrameRate when the class is first initialised; later
	/// changes to the target rate are not seen here.
	/// </summary>
	public static int BASE_FPS = Application.targetFrameRate;
	// 送信バッファ 
	public static BytePtr pcmSendBuffAdr = BytePtr.Null;
	public static uint    pcmSendBuffA4  = 0;
	
	public static int[] iShiftVal = new int[]{
		4096, 5198, 6597, 8372, 10625, 13484, 17113, 21718,
		27563, 34980, 44393, 56339, 71500, 90741, 115160, 146149,
		185478, 235390, 298734, 379123, 481145, 610622, 774940, 983477,
		1248130, 1584003, 2010258, 2551218, 3237751, 4109030, 5214770, 6618065
	};
	//----------------------------------------
	public static uint GetStepCounter()
	{
		return StepCounter;
	}
	//----------------------------------------
	// SPUﾃﾞｰﾀ転送完了 → 転送割り込みでWakeupする

	public static int SpuTransIntr( int arg )
	{
			if ( StepSignalFlag == false )
			{
				StepSignalFlag = true;
				StepSignalFlag = false;
			}
			StepCounter++;		// 動作を確認する
			return 0;
	}
	//----------------------------------------
	public static void	StepStream()
	{
		if ( StepSignalFlag == true ){
			return;
		}
		
		StepSignalFlag = true;
		
		StepSignalFlag = false;
	}
	#region SPU_CONTROL
	//----------------------------------------
	//　PCMﾁｬﾝﾈﾙの再生開始
	//----------------------------------------
	public static int PlayStart()
	{
		// pcmCommandInt returns sbuff[0] when no arguments are given, so this result is that
		// buffer word.
		int ret = pcmCommandInt( 0x8100/*SPU_PLAY_START*/, 0 );
		return ret;
	}
	//----------------------------------------
	//　PCMﾁｬﾝﾈﾙの再生停止
	//----------------------------------------
	public static int PlayStop()
	{
		return pcmCommandInt( 0x8400/*SPU_PLAY_STOP*/, 0 );
	}
	//----------------------------------------
	//　PCMﾁｬﾝﾈﾙの転送バッファ取得
	//----------------------------------------
	public static int pcmCheckBuffer( int MixID )
	{
		// With one argument pcmCommandInt returns that argument, so the result is MixID itself.
		int ret = pcmCommandInt( 0x80a0/*SPU_CHECK_BUFFER*/, 1, MixID );
		return ret;
	}
	//----------------------------------------
	//　ストリーム用
	//　再生状態変更用
	//----------------------------------------
	public static void AllStreamPuase(){
	}
	//----------------------------------------
	public static void AllStreamReplay(){
		all_stream_pause_flag = false;
	}
	//----------------------------------------
	//　転送データのセット
	//----------------------------------------
	public static int pcmSendData( int  MixID, int send_buff, float vr, float vl )
	{
		int lvol,rvol;
		// Scales the 0 to 1 gains to 0 to 0x7fff, e.g. 0.5 gives 16383; the left value is passed
		// before the right one even though the parameters arrive right first.
		lvol = (int)(vl * 0x7fff);
		rvol = (int)(vr * 0x7fff);
		
		int ret = pcmCommandInt( 0x8090/*SPU_SEND_DATA*/, 4, MixID, send_buff, lvol , rvol);
		return ret;
	}
	//----------------------------------------
	#endregion
	//----------------------------------------
	#region STREAM_CONTROL
	//----------------------------------------
	public static CSndStream GetStreamDirect(int hdl)
	{
		// Range check only; a slot found here may still be free, which GetStream checks
		// separately.
		if((hdl < 0)||(hdl >= SOUND_STRM_NUM))	return null;
		return snd_strm.SndStream[hdl];
	}
	//----------------------------------------
	public static CSndStream GetStream(int hdl)
	{
		CSndStream o = GetStreamDirect(hdl);
		// Adds the occupancy check, so every wrapper below fails for free slots as well as for
		// out-of-range handles.
		if(o == null ||snd_strm.SndStreamFlag[hdl]==0)	return null;
		return o;
	}
	//----------------------------------------

	public static int CreateStream( int  out_ch, BytePtr buff, int size )
	{
		int i;
		// Takes the lowest free slot.
		for( i = 0; i < SOUND_STRM_NUM; i++ )
		{
			if ( SndStreamFlag[ i ] == 0 ){ break; }
		}
		
		// When all four slots are in use the loop ends with i == SOUND_STRM_NUM, GetStreamDirect
		// returns null and -1 is returned.
		CSndStream strm = GetStreamDirect(i);
		if( strm == null ) return -1;

		strm.CreateStream(buff,(uint)size,i);

		// 読み込みタイミング（70%で読み込む）
		strm.SetReadTiming(0.7f);

		// The slot is marked busy only after CreateStream and SetReadTiming have run, and the slot
		// index becomes the handle.
		SndStreamFlag[i] = 1;
		return i;
	}
	//----------------------------------------
	public static void SetReadTiming(int hdl, float ratio = -1)
	{
		CSndStream strm = GetStream(hdl);
		if(strm==null) return;
		
		// Any ratio outside [0, 1), including the default -1, falls back to 0.75; e.g. 1.0 or -1
		// become 0.75 while 0.6 is kept.
		if(0 > ratio ||ratio >= 1) ratio = 0.75f;
		strm.SetReadTiming(ratio);
	}
	//----------------------------------------
	public static void ReadStreamData(int hdl)
	{
		CSndStream strm = GetStream(hdl);
		if(strm==null) return;
		
		strm.ReloadData();
	}
	//----------------------------------------
	//　ストリームの破棄
	//----------------------------------------
	public static int DeleteStream( int  hdl )
	{
		//ストリーム情報取得
		CSndStream strm = GetStream(hdl);
		if(strm==null)	return -1;

		// After the stream is torn down the slot is freed only if m_NotDeleteDuringFade is false;
		// VolFadeWait sets that flag, so a stream waiting on a fade keeps its handle. The handle
		// is returned either way.
		strm.DeleteStream();
		
		// フェードアウト中等はNotDeleteDuringFade=trueになっている
		if(strm.m_NotDeleteDuringFade==false)	SndStreamFlag[hdl] = 0;
		return hdl;
	}
	//----------------------------------------
	//　ストリームの同期
	//----------------------------------------
	public static bool SyncStream(int hdl, eSTRM_SYNC_MODE mode)
	{
		CSndStream strm = GetStream(hdl);
		if(strm==null)	return false;
		return strm.Sync(mode == eSTRM_SYNC_MODE.STRM_SYNC_WAIT);
	}
	//----------------------------------------
	//　ストリームのステータス
	//----------------------------------------
	public static STRM_STAT GetStatus(int hdl)
	{
		CSndStream strm = GetStream(hdl);
		if(strm==null)	return STRM_STAT.ERR;
		// A true result from the waiting Sync is reported as BUSY; only otherwise is the stream's
		// own status read.
		if(SyncStream(hdl, eSTRM_SYNC_MODE.STRM_SYNC_WAIT))
		{
			return STRM_STAT.BUSY;
		}
		return strm.GetStreamStatus();
	}
	//----------------------------------------
	//  バッファ状態
	//----------------------------------------
	public static void GetBuffInfo(int hdl, snd_strm.BUFF_INFO info)
	{
		//ストリーム情報取得
		CSndStream strm = GetStream(hdl);
		// Invalid handles yield a zeroed BUFF_INFO instead of leaving the caller's values
		// untouched.
		if(strm==null)
		{
			info.Init();
			return;
		}
		strm.GetBuffInfo(info);
	}
	//----------------------------------------
	//  再生状態
	//----------------------------------------
	public static void GetPositionInfo(int hdl, snd_strm.POSITION_INFO info)
	{
		//ストリーム情報取得
		CSndStream strm = GetStream(hdl);
		// Invalid handles yield PauseBlock -1; the history arrays in info are not changed.
		if(strm==null)
		{
			info.Init();
			return;
		}
		strm.GetPositionInfo(info);
	}
	//----------------------------------------
	public static bool SeekStream(int hdl, snd_strm.POSITION_INFO info)
	{
		//ストリーム情報取得
		CSndStream strm = GetStream(hdl);
		if(strm != null)
			return strm.SeekStream(info);
		
		return false;
	}
	//----------------------------------------
	//　ファイルのオープン
	//----------------------------------------
	public static int OpenStream( int hdl, string fname )
	{
		CSndStream strm = GetStream(hdl);
		if(strm==null)	return -1;
		return strm.Open(fname,false);
	}

	//----------------------------------------
	//　ファンファーレ用ストリーム
	//----------------------------------------
	public static int OpenLpStream( int hdl, string fname ){
		CSndStream strm = GetStream(hdl);
		if(strm==null)	return -1;
		return strm.Open(fname,true);
	}
	
	//----------------------------------------
	//　ファイルのクローズ
	//----------------------------------------
	public static int CloseStream( int hdl )
	{
		//ストリーム情報取得
		CSndStream strm = GetStream(hdl);
		if(strm==null)	return -1;

		int ret;
		// The result of Close is mapped to 1 or 0, and StepStream runs after every close.
		ret = strm.Close()?1:0;
		StepStream();
		return ret;
	}
	//----------------------------------------
	//　ストリームのプレイ開始
	//----------------------------------------
	public static int PlayStream( int hdl )
	{
		//ストリーム情報取得
		CSndStream strm = GetStream(hdl);
		if(strm==null)	return -1;
		return strm.Play()?1:0;
	}
	//----------------------------------------
	//　ストリームのプレイ停止
	//----------------------------------------
	public static int StopStream( int hdl ){
		CSndStream strm = GetStream(hdl);
		
		// 解放済の場合
		if(!strm)								return -1;
		
		if(strm==null)	return -1;
		return strm.Stop()?1:0;
	}
	//----------------------------------------
	//　ストリームのフェードイン開始
	//　引数３は、　フェードするバーテックスの大きさ（０～１）
	//　引数４は、　フェード開始するバーテックスの大きさ（０～１）
	//----------------------------------------
	public static int VolFadeIn(
		int hdl,						//ストリームハンドル
		float sec,						//フェード時間（最大１秒）
		float delay = 0,				//フェードに入るまで時間（秒）
		float target = 1,				//フェード値
		float start = 0					//フェード開始値
	)
	{
		//ストリーム情報取得
		CSndStream strm = GetStream(hdl);
		if(strm==null)	return -1;

		return (strm.FadeIn(sec,delay,target,start)?1:0);
	}
	//----------------------------------------
	//　ストリームのフェードイン開始
	// dqCSceneを引数に渡します！
	//----------------------------------------
	public static int VolFadeIn(dqCScene scene, float sec=BGM_FADEIN_DEFAULT_TIME)
	{
		// 各シーン毎にBGMがあって、その中で一番最初のストリームを再生しているので
		CStrmObj o = scene.GetActiveBGMStream();

		// ストリームハンドルを取得して再生
		int hdl = o.GetHandle();
		
		// Fades the scene's active BGM stream from 0 to full volume after a 0.01 second delay;
		// GetActiveBGMStream must return an object here, since its handle is read directly.
		return VolFadeIn(hdl,sec,0.01f,1,0);
	}
	//----------------------------------------
	//　ストリームのフェードアウト開始
	//	引数３は、最終的なフェード値
	//----------------------------------------
	public static int VolFadeOut(
		int hdl,							//ストリームハンドル
		float sec,							//フェード時間（最大１秒）		
		float delay = 0,					//フェードに入るまで時間（秒）
		float target = 0,					//フェード値
		float  start = -1					//フェード開始値
	)
	{
		//ストリーム情報取得
		CSndStream strm = GetStream(hdl);
		if(strm==null)	return -1;

		return strm.FadeOut(sec,delay,target,start)?1:0;
	}
	//----------------------------------------
	//　ストリームのフェードアウト開始
	//　dqCSceneを引数に渡します！
	//----------------------------------------
	public static int VolFadeOut(dqCScene scene, float sec=BGM_FADEOUT_DEFAULT_TIME)
	{
		int ret;
		// 各シーン毎にBGMがあって、その中で一番最初のストリームを再生している
		CStrmObj o = scene.GetActiveBGMStream();

		// ストリームハンドルを取得して再生
		int hdl = o.GetHandle();
		// Fades from the current level (start -1) to silence with no delay.
		ret = VolFadeOut(hdl,sec, 0f, 0f, -1f);
		
		// Any nonzero result moves on to VolFadeWait, including -1 for a bad handle, in which case
		// VolFadeWait also returns -1.
		if(ret != 0)	ret = VolFadeWait(hdl);
		return ret;
	}
	//----------------------------------------
	//　指定の秒数数え終わるまでどんな時でもtrueを返す
	//----------------------------------------
	public static bool Wait(float sec)
	{
		// One static waitStart serves every caller, so AfterFadeOutWait and BeforeFadeInWait share
		// a single timer and a wait begun by one continues under the other. A zero or negative
		// start marks the timer as idle.
		if(waitStart <= 0)     waitStart = Time.time;
		// Returns false while the interval runs and true once it has passed, resetting the timer;
		// for sec 0.2 started at Time.time 10, calls return false until Time.time exceeds 10.2.
		if(Time.time > waitStart + sec)
		{
			waitStart = 0;
			return true;
		}
		return false;
	}
	//----------------------------------------
	//　フェードアウトが終わるまでどんな時でもtrueを返す
	// フェードアウトが終わったら0.2秒間止めて
	//----------------------------------------
	public static bool AfterFadeOutWait()
	{
		return Wait(BGM_AFTER_FADEOUT_WAIT);
	}
	//----------------------------------------
	// 曲の再生が終わるときに止まった無音状態で0.5秒間待つ
	//----------------------------------------
	public static bool BeforeFadeInWait()
	{
		return Wait(BGM_BEFORE_FADEIN_WAIT);
	}
	//----------------------------------------
	// wait中か?
	//----------------------------------------
	public static bool IsWaiting()
	{
		// True from the first Wait call of an interval until the call that completes it.
		return	waitStart > 0;
	}
	//----------------------------------------
	//　フェード中に初期化
	//----------------------------------------
	public static int VolFadeReset(int hdl)
	{
		//ストリーム情報取得
		CSndStream strm = GetStream(hdl);
		if(strm==null)	return -1;
		
		return strm.FadeReset()?1:0;
	}
	//----------------------------------------
	public static int VolFadeReset(dqCScene scene)
	{
		// 各シーン毎にBGMがあって、その中で一番最初のストリームを再生している	
		CStrmObj o= scene.GetActiveBGMStream();

		// ストリームハンドルを取得して再生
		int hdl = o.GetHandle();
		return VolFadeReset(hdl);
	}

	//----------------------------------------
	//　フェード終了まで待たせるやつ
	//----------------------------------------
	public static int VolFadeWait(int hdl)
	{
		int ret = 0;
		CSndStream strm = GetStream(hdl);
		if(strm==null)	return -1;
		
		// On a true FadeWait the stream is pinned with m_NotDeleteDuringFade so DeleteStream keeps
		// its slot; a false result leaves ret 0 and the flag unchanged.
		if(strm.FadeWait())
		{
			ret = 1;
			// フェード終了待ちをしている間はしていている間は
			// 勝手に解放されないようにフラグを立てる
			strm.m_NotDeleteDuringFade = true;
		}
		return ret;
	}

	//----------------------------------------
	//　フェード終了まで待たせるやつ
	// dqCSceneを引数に渡します！
	//----------------------------------------
	public static int VolFadeWait(dqCScene scene)
	{
		// 各シーン毎にBGMがあって、その中で一番最初のストリームを再生している
		CStrmObj o = scene.GetActiveBGMStream();						

		// ストリームハンドルを取得して再生
		int hdl = o.GetHandle();
		
		return VolFadeWait(hdl);
	}
	//----------------------------------------
	// サウンド設定用のボリューム計算式
	//----------------------------------------
	public static float CalcFadeVol(float fadeVol)
	{
		// Piecewise linear map of a 0 to 1 setting: up to 0.5 it scales by 0.7 (0.4 gives 0.28,
		// 0.5 gives 0.35), from 0.5 to 0.75 it passes through (0.6 gives 0.6), and above 0.75 it
		// rises with slope 1.6 (1.0 gives 0.75 + 0.25*1.6 = 1.15).
		if(fadeVol > 0.75f)
		{
			// 40%まであげる設定
			float vol = fadeVol - 0.75f;
			vol = vol * 0.39999998f / 0.25f;
			return 0.75f + vol;
		}
		else if(fadeVol > 0.5f)
		{
			// 25%まであげる設定
			float vol = fadeVol - 0.5f;
			vol = vol * 0.25000003f / 0.25f;
			return 0.5f + vol;
		}
		else
		{
			// 35%まであげる設定
			float vol = fadeVol;
			vol = vol * 0.35f / 0.5f;
			return vol;
		}
	}
	//----------------------------------------
	// ステレオボリューム設定
	//----------------------------------------
	public static void SetStreamVol(int hdl,float vl,float vr)
	{
		CSndStream strm = GetStream(hdl);
		if(strm==null)	return;
		strm.SetVolume(vl,vr);
	}
	//----------------------------------------
	//　モノラルボリューム設定
	//----------------------------------------
	public static void SetStreamVol(int hdl,float v){
		// Mono form: the same gain on both sides.
		SetStreamVol(hdl,v,v);
	}
	//----------------------------------------
	//　デフォルトの音量設定
	//----------------------------------------
	public static void SetStreamDefVol(int hdl,float v){
		CSndStream strm = GetStream(hdl);
		if(strm==null)	return;
		strm.SetDefVol(v);
	}
	//--------------------------------------------------------------
	// 現在の左右チャンネルのレベルの高い方を取得
	//--------------------------------------------------------------
	public static int GetNowVoiceLevel(int hdl)
	{
		CSndStream strm = GetStream(hdl);
		if(strm==null)	return 0;
		return strm.GetNowVoiceLevel();
	}

	//------------------------------
	/* 初期化処理 */
	//------------------------------
	public static bool InitStream(int main_priority)
	{
		// iop側緑受け取りﾊﾞｯﾌｧ確保
		pcmSendBuffAdr = snd_utl.AllocIopHeap( 0x1000 + 0x4 );
		// The send buffer is 0x1000 + 4 bytes from the IOP heap and its A4 counter starts at 0;
		// ExitStream frees it.
		pcmSendBuffA4  = 0;

		int port_no = 1;
		pcmCommandInt( 0x8000/*SPU_INIT*/, 3, port_no, 4096 , 3 /* priority */ );

		file_strm.InitFileStream(main_priority);
		int i;
		for( i = 0; i < SOUND_STRM_NUM; i++ )
		{
			// Every slot is marked free, so handles from before a reinitialisation no longer
			// resolve through GetStream.
			SndStreamFlag[i] = 0;
		}
		all_stream_pause_flag = false;

		return true;
	}
	//------------------------------
	/* 終了処理 */
	//------------------------------
	public static int ExitStream()
	{
		// Playback is stopped and the exit command sent before the transfer state and the send
		// buffer are released.
		PlayStop();
		pcmCommandInt( 0x0010/*SPU_EXIT*/, 0 );

		// SpuTransExit is raised and StepStream run only when a transfer ID was assigned.
		if ( SpuTransID >= 0 ){
			SpuTransExit = true;
			StepStream();
		}
		
		SpuTransID		 = -1;
		SpuTransSema	 = -1;
		
		if (pcmSendBuffAdr != BytePtr.Null) {
			snd_utl.FreeIopHeap(pcmSendBuffAdr);
		}

		file_strm.ExitFileStream();
		return 1;
	}
	//------------------------------
	/* 音量の設定 */
	//------------------------------
	public static void SetMasterVol( float vol )
	{
		// 0~0x7fff
		uint newvol  = (uint)(vol * 0x7fff);
		
		// Puts the same 0 to 0x7fff level in the low and high 16 bits, one per side; vol 1.0 gives
		// 0x7fff7fff and vol 0.5 gives 0x3fff3fff.
		pcmCommandInt( 0x0200/*SPU_SET_VOL*/, 1, (int)(newvol & 0xffff | newvol<<16) );
	}
	//------------------------------
	//　IOPに送るメッセージの設定
	//------------------------------
	public static int pcmCommandInt( int com, int arg_num, params int[] param  )
	{
		// Requests with 16 or more arguments return 0. Otherwise the result is sbuff[0] when
		// arg_num is 0 or less, else the first parameter, so param must hold at least one value
		// whenever arg_num is positive.
		if ( arg_num >= INT_DATA_NUM ){ return 0;}
		uint ret;
		
		if(arg_num<=0)	ret = sbuff[0];
		else ret      = (uint)(param[0]);
		
		return (int)ret;
	}
	#endregion
	//------------------------------
	/* ストリーミングの処理(IOP) */
	//------------------------------
	public static void StreamDecode(object arg)
	{
		int i;

		for( i = 0; i < SOUND_STRM_NUM; i++ )
		{
			// Free slots are skipped; for each busy slot Task(i) is called repeatedly until it
			// returns true, so the loop does not move on while that stream's Task keeps returning
			// false.
			if ( SndStreamFlag[i] == 0 ){ continue; }
			
			// 一つのストリームの最後までタスク処理を行う
			while ( ! SndStream[i].Task(i) );
		}
	}
	//------------------------------
	/* ヘッダの読み込み */
	//------------------------------
	public static bool LoadSoundHead( ref SOUND_HEAD SoundHead, BytePtr head,bool loop_on )
	{
		return true;
	}

	//------------------------------
	/*********************************************************/
	/*								*/
	/*		ShortのStore/Load			 */
	/*								*/
	/*********************************************************/
	//------------------------------
	public static void StoreShort( ref byte buff, short s )
	{
	}

	//------------------------------
	public static short LoadShort( ref byte buff )
	{
		return 0;
	}
	
	//------------------------------
	// WAVE抽出関数
	public static int DecAdpcm( SOUND_HEAD shead, int ch, BytePtr outVal, BytePtr inVal, int out_size)
	{
		return 0;
	}
	
	//----------------------------------------
	//  再生情報構造体
	//----------------------------------------
	public class BUFF_INFO
	{
		public int	buff_size;
		public int	free_size;
		public	int read_pos;
		public 	int play_pos;
		
		public BUFF_INFO(){}
		public void Init()
		{
			// Zeroes all four fields; used as the answer for an invalid handle.
			buff_size = free_size = read_pos = play_pos = 0;
		}
	};
	//------------------------------
	//  再生状態構造体
	//------------------------------
	public class POSITION_INFO
	{
		public int PauseBlock;
		/// <summary>
		/// Inner arrays start null; Restart reads three elements per channel from both, so they
		/// must be filled before it is used.
		/// </summary>
		public int[][] ips_old = new int[2][];	//一時停止時のブロック内容
		public int[][] ilp_old = new int[2][];	//一時停止時のブロック内容
		
		public POSITION_INFO(){}
		public void Init()
		{
			// Only PauseBlock is reset, to -1; the history arrays are kept.
			PauseBlock = -1;
		}
		
	};
	//------------------------------

}

#endregion
