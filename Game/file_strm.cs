/*
 * Declares the synchronization, buffering and handle types used for file streaming. A synchronized
 * object enters a CCriticalSection when it is constructed and leaves it from its finalizer.
 * CRingBuffer carries its own CCriticalSection along with read and write positions counted in
 * units, and CRingBufferFile adds loop-seek settings for loading from a file handle. StaticQueue
 * is a fixed-capacity circular queue that uses an empty flag to tell a full queue from an empty
 * one. FileStreamMan creates streams as StreamHandle values, resolves a handle to a StreamPointer
 * and deletes it again, and the static file_strm functions expose one shared manager.
 */
using System;
using UnityEngine;

//=========================================================================
//				クリティカルセクション
//=========================================================================
public class CCriticalSection
{
    /// <summary>
    /// Starts at -1, and none of the methods shown here assign it.
    /// </summary>
    protected int m_SemaID = -1;

    public CCriticalSection()
    {
    }

    public void Create()
    {
    }

    public void Release()
    {
    }

    public void Enter()
    {
    }

    public void Leave()
    {
    }

    /// <summary>
    /// The finalizer calls Release when the garbage collector finalizes the object, at a time the
    /// runtime chooses, not when the last reference goes away.
    /// </summary>
    ~CCriticalSection()
    {
        Release();
    }
}

//=========================================================================
//				ロックオブジェクト
//=========================================================================
public class CLockObject
{
    public CLockObject()
    {
    }
}

//=========================================================================
//				同期用（生成時に Enter、破棄時に Leave）
//=========================================================================
public class synchronized
{
    protected CCriticalSection m_lockobj;

    /// <summary>
    /// Enter runs at once in the constructor, but the matching Leave is in the finalizer. The
    /// section therefore stays entered until the garbage collector finalizes this object, not when
    /// a variable holding it goes out of scope. lock_obj must not be null, or the Enter call throws
    /// NullReferenceException.
    /// </summary>
    public synchronized(CCriticalSection lock_obj)
    {
        m_lockobj = lock_obj;
        m_lockobj.Enter();
    }

    ~synchronized()
    {
        m_lockobj.Leave();
    }
}

/*
    file_strm
    ファイルストリーミング
*/

public static class file_strm
{
    public class CRingBuffer
    {
        /// <summary>
        /// Size of one unit in bytes. m_BufferSize, m_InPos and m_OutPos below all count units, so
        /// a byte count is the unit count times m_UnitSize.
        /// </summary>
        public uint				m_UnitSize;		/* データの単位サイズ（Byte) */
        protected BytePtr m_pBuffer;
        protected uint			m_BufferSize;	/* バッファの大きさ（ユニット） */
        protected CCriticalSection	m_LockObj;
        protected uint			m_InPos;		/* 書き込み位置（ユニット） */
        protected uint			m_OutPos;		/* 読み込み位置（ユニット */
        protected bool			m_blEmptyData;		/* データなし */
        protected bool			m_blEndData;		/* ファイル最後まで行ったら */
        protected bool			m_blEndLoad;		/* データロード終了 */
        protected uint			m_TotalPushData;
        protected uint			m_TotalPopData;
        protected uint			m_TotalData;	/* ファイルからのロード全データ量 */

        //==========================================================================
        //				コンストラクタ
        //==========================================================================
        public CRingBuffer(int unit_size = 1)
        {

        }

        //==========================================================================
        //				バッファの作成
        //==========================================================================
        public virtual void CreateBuffer(BytePtr buff, uint size)
        {

        }

        //==========================================================================
        //				バッファの破棄
        //==========================================================================
        public void DeleteBuffer()
        {

        }
    
        //==========================================================================
        //				空き領域アドレスとサイズを返す
        //==========================================================================
        public uint GetFreeArea(ref uint free_size, ref uint buff_size)
        {
            return 0;
        }
    
        //==========================================================================
        //				データ領域アドレスとサイズを返す
        //==========================================================================
        public uint GetDataArea(ref uint data_size, ref uint buff_size)
        {
            return 0;
        }
    
        //==========================================================================
        //				データ領域の取得
        //==========================================================================
        public int GetMemArea(uint[] area_adr, uint[] area_size, uint pos, uint size, uint buff_size)
        {
            return 0;
        }
    
    
        //==========================================================================
        //				アドレスを取得する
        //==========================================================================
        public BytePtr GetAddress(uint ptr)
        {
            return BytePtr.Null;
        }
    
        //==========================================================================
        //				全ロードデータサイズを設定する
        //==========================================================================
        public void SetTotalDataSize(uint size)
        {

        }
    
    
        //==========================================================================
        //				バッファがフルか
        //==========================================================================
        public bool isFull()
        {
            return false;
        }
    
        //==========================================================================
        //				データの最後の量まで取り出しきったか
        //==========================================================================
        public bool isGetAllData()
        {
            return false;
        }

        //==========================================================================
        //				今の総データ量
        //==========================================================================
        public int GetNowTotalSize()
        {
            return 0;
        }
    
        //==========================================================================
        //				ロード済みのデータ量
        //==========================================================================
        public bool isLoadAllData()
        {
            return false;
        }
    
        //==========================================================================
        //				データを取り出す
        //==========================================================================
        public uint PushData(uint add)
        {
            return 0;
        }

        //==========================================================================
        //				データを取り込む
        //==========================================================================
        public uint PopData(uint add)
        {
            return 0;
        }

        //==========================================================================
        //				ロード終了
        //==========================================================================
        public void EndLoad()
        {

        }
    
    
        //==========================================================================
        //				ロード終了しているか
        //==========================================================================
        public bool isEndLoad()
        {
            return false;
        }

        //==========================================================================
        //				指定データサイズ分を取り出す
        //==========================================================================
        public int GetData(BytePtr block, int data_size)
        {
            return 0;
        }

        //==========================================================================
        //				データをリセットする
        //==========================================================================
        public void ResetData()
        {

        }
    
        //==========================================================================
        //				データの先頭にシークする
        //==========================================================================
        public void RestartData(int seek_pos)
        {

        }

        //==========================================================================
        //				空きサイズを取得する（RingBuffer)
        //==========================================================================
        protected uint usGetFreeSize()
        {
            return 0;
        }
    
        //==========================================================================
        //				使われているサイズを取得する
        //==========================================================================
        protected uint usGetDataSize()
        {
            return 0;
        }

        //==========================================================================
        //				Ringbufferを使わない場合の空きサイズ
        //==========================================================================
        protected uint usGetRawFreeSize()
        {
            return 0;
        }
    
        //==========================================================================
        //				Ringbufferを使わない場合の裕様サイズ
        //==========================================================================
        protected uint usGetRawDataSize()
        {
            return 0;
        }
    }

    //*************************************************************************
    //				File専用
    //*************************************************************************
    public class CRingBufferFile : CRingBuffer
    {
        public bool		m_blLoop;		/* ループするか */
        public uint		m_LoopSeek;		/* ロード位置 */
        public uint		m_LoopSkip;		/* データロードサイズ */

        public CRingBufferFile() : base (1)
        {

        }
    
        /*===================================================================*/
        /*		ファイルストリームでバッファの作成	    */
        /*===================================================================*/
        public override void CreateBuffer(BytePtr buff, uint size)
        {

        }
    
        /*===============================================================*/
        /*		ループありでロードを開始する						*/
        /*===============================================================*/
        public void LoopOn(uint loop_seek)
        {

        }
    
        /*===============================================================*/
        /*		ループなしでロードを開始する						*/
        /*===============================================================*/
        public void LoopOff()
        {

        }
    
        /*===============================================================*/
        /*		ループありしているか								*/
        /*===============================================================*/
        public bool isLoop()
        {
            return false;
        }

        /*===============================================================*/
        /*		ループ再生開始位置に戻っているところか				*/
        /*===============================================================*/
        public bool LoopReturn()
        {
            return false;
        }

        /*===================================================================*/
        /*		現在のデータの読み込み位置からロード		    */
        /*		0なら全データを読み込み0.5なら半分読む    */
        /*===================================================================*/
        public int LoadData(int file_hdl, float need_size_ratio = 0f)
        {
            return 0;
        }
    
        /*===============================================================*/
        /*		指定の位置からデータのロードを開始する				*/
        /*===============================================================*/
        public void SeekData(int file_hdl, int pos)
        {

        }
    }

    //=========================================================================
    //				StaticQueueクラス
    //=========================================================================
    public class StaticQueue<T>
    {
        /// <summary>
        /// This flag is needed because m_in == m_out holds both when the queue is empty and when it
        /// is full. Telling the two cases apart lets all SIZE slots be used.
        /// </summary>
        private bool m_empty;
        private int m_out;
        private int m_in;
        private T[] m_data;
        /// <summary>
        /// Capacity, fixed at construction; both indexes wrap modulo this value.
        /// </summary>
        private int SIZE;
        
        /// <summary>
        /// Allocates size slots once, so the queue holds at most size items and never grows. size
        /// must be at least 1: with 0, the first Push fails on the empty array.
        /// </summary>
        public StaticQueue(int size)
        {
	        SIZE = (size);
	        m_data = new T[SIZE];
	        Reset();
        }
	    public StaticQueue()
        {
	        Reset();
        }

        /// <summary>
        /// Empties the queue by resetting only the indexes and the flag. The array keeps its old
        /// elements, which stay referenced until later pushes overwrite them.
        /// </summary>
        public void Reset()
        {
	        m_empty = true;
	        m_out = 0;
	        m_in = 0;
        }

        public bool Push(T d)
        {
	        // A non-empty queue whose read and write indexes meet is full, so the item is refused
	        // and false is returned. With SIZE 3, three pushes move m_in 0→1→2→0 while m_out stays
	        // 0, and the fourth push returns false.
	        if( m_empty==false && m_out == m_in ){
		        return false;
	        }
	        m_data[m_in] = d;
	        m_in = (m_in+1)%SIZE;
	        m_empty = false;
	        return true;
        }
        public bool Pop(ref T d)
        {
	        // This is the same test as isEmpty: when there is nothing to take, d is left unchanged
	        // and false is returned.
	        if( m_empty == true && m_out == m_in ){
		        return false;
	        }
	        d = m_data[m_out];
	        m_out = (m_out+1)%SIZE;
	        // If the read index has caught up with the write index, the last item has just been
	        // taken, so the flag marks the queue empty again. Continuing the SIZE 3 example, three
	        // pops bring m_out round to 0, which equals m_in.
	        if( m_out == m_in ){
		        m_empty = true;
	        }
	        return true;
        }
        /// <summary>
        /// Peeks at the oldest item without advancing m_out, so a following Pop returns the same
        /// item.
        /// </summary>
        public bool Get(ref T d)
        {
	        if( isEmpty() == true ){
		        return false;
	        }
	        d = m_data[m_out];
	        return true;
        }
        public bool isEmpty()
        {
	        return ( m_empty == true && m_out == m_in );
        }
    }

    //===================================================================================
    //				ストリーミングハンドル
    //===================================================================================
    public class StreamHandle
    {
        private StreamHandle val;
        private ushort Index;
        private ushort CtrlNo;

        public StreamHandle()
        {
            Index = 0;
            CtrlNo = 0;
        }
        public StreamHandle(StreamHandle h)
        {
            this.val = h.val;
        }
        /// <summary>
        /// This is the only constructor shown that sets both Index and CtrlNo. It is private, so
        /// only StreamHandle's own code can call it.
        /// </summary>
        private StreamHandle(ushort idx, ushort ctrl)
        {
            Index = idx;
            CtrlNo = ctrl;
        }

        /// <summary>
        /// A handle counts as null exactly when CtrlNo is 0, which is the state the public
        /// parameterless constructor produces. Index plays no part in this test.
        /// </summary>
        public bool IsNull() { return (CtrlNo == 0); }
    }


    //================================================================================
    //				ファイルポインタ
    //================================================================================
    public class StreamPointer : CppClass
    {
        public StreamPointer() { }
        public void Open() { }
        public void Close() { }
        public void GetData(BytePtr data) { }
        public uint GetDataSize() { return 0; }
    }

    //================================================================================
    //				FileStreamクラス
    //================================================================================
    public class FileStream
    {
        public FileStream() { }
    }

    //================================================================================
    //				ファイルストリーム管理クラス
    //================================================================================
    public class FileStreamMan
    {
        public FileStreamMan()
        {
        }

        public StreamHandle CreateStream(BytePtr buff, uint size)
        {
            return null;
        }

        public void DeleteStream(StreamHandle hdl)
        {
        }

        public StreamPointer GetStream(StreamHandle hdl)
        {
            return null;
        }
    }

    /// <summary>
    /// Created once when file_strm's static state is initialized. GetFileStreamMan returns this
    /// same instance on every call, so all callers share one manager.
    /// </summary>
    private static FileStreamMan file_stream_man = new FileStreamMan();
    public static int InitFileStream(int main_priority)
    {
        return 0;
    }
    public static int ExitFileStream()
    {
        return 0;
    }
    public static void iFileStreamStep() { }

    public static FileStreamMan GetFileStreamMan()
    {
        return file_stream_man;
    }
}
