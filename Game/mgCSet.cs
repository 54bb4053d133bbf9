//インスタンスを分けないのっていまいち。。。
public class mgCSet<T> : CppClass where T : class
{
    /// <summary>
    /// Slot count used by every range-checked accessor; it stays 0 until CreateTable, so they
    /// return their defaults before then.
    /// </summary>
    private int Num;
    private T[] Table;
    /// <summary>
    /// Per-slot byte arrays held by reference, set and read independently of Table and Id.
    /// </summary>
    private byte[][] Packet;
    private int[] Id;

    //====================//
    //コンストラクタ
    //====================//
    public mgCSet()
    {
        InitSet();
    }

    //=======================================//
    //指定した数だけのセットを作る
    //=======================================//
    public bool CreateTable(int num)
    {
        Num = 0;
        // Each call replaces all three arrays, discarding earlier contents.
        Table = new T[num];
        Packet = new byte[num][];
        Id = new int[num];

        if (Table == null || Packet == null || Id == null) return false;
        Num = num;

        for (int i = 0; i < num; i++)
        {
            Packet[i] = null;
            Id[i] = 0;
	        Table[i] = null;
        }

        return true;
    }
    //=====================//
    //ポインタテーブルをセットする
    //=====================//
    public void Set(int idx, T f)
    {
        // Out of range indexes are silently ignored.
        if (idx < 0 || idx >= Num) return;

        Table[idx] = f;
    }
    //====================//
    //ポインタテーブルを得る
    //====================//
    public T Get(int idx)
    {
        if (idx < 0 || idx >= Num) return null;
        return Table[idx];
    }
    //==========================//
    //パケットを指定した値でセットする
    //==========================//
    public void SetPacket(int idx, byte[] f)
    {
        if (idx < 0 || idx >= Num) return;

        Packet[idx] = f;
    }
    //==========================//
    //指定した値のパケットを取得
    //==========================//
    public byte[] GetPacket(int idx)
    {
        if (idx < 0 || idx >= Num) return null;
        return Packet[idx];
    }

    //==========================//
    //指定した数をセットする
    //==========================//
    public void SetId(int idx, int i)
    {
        if (idx < 0 || idx >= Num) return;
        Id[idx] = i;
    }
    //==========================//
    //指定した数を取得する
    //==========================//
    public int GetId(int idx)
    {
        // -1 marks an out of range index, but a stored -1 reads the same, so use Check to tell
        // them apart.
        if (idx < 0 || idx >= Num) return -1;
        return Id[idx];
    }
    //==========================//
    //設定されているテーブルの数を取得する
    //==========================//
    public int GetSize()
    {
        return Num;
    }
    //==========================//
    //テーブルの状態を確認
    //==========================//
    public bool Check(int idx)
    {
        // Only tests the index against Num; an empty slot still passes.
        if (idx < 0 || idx >= Num) return false;
        return true;
    }

    //==========================//
    //テーブルの状態を初期化する
    //==========================//
    public void AllNullTable()
    {
        // Clears Table only; Packet and Id keep their values.
        for (int i = Num - 1; i >= 0; i--)
            Table[i] = null;
    }
    //==========================//
    //パケット領域を初期化する
    //==========================//
    public void AllNullPacket()
    {
        for (int i = Num - 1; i >= 0; i--)
            Packet[i] = null;
    }
    /// <summary>
    /// Fast variants skip the range check: a bad index throws IndexOutOfRangeException, and before
    /// CreateTable the array is null, so the call throws NullReferenceException.
    /// </summary>
    public void SetFast(int id, T f)
    {
        Table[id] = f;
    }
    //====================//
    //ポインタテーブルを得る //FAST版
    //====================//
    public T GetFast(int id)
    {
        return Table[id];
    }
    //==========================//
    //パケットを指定した値でセットする //FAST版
    //==========================//
    public void SetPacketFast(int id, byte[] f)
    {
        Packet[id] = f;
    }
    //==========================//
    //指定した値のパケットを取得 //FAST版
    //==========================//
    public byte[] GetPacketFast(int id)
    {
        return Packet[id];
    }

    //==========================//
    //指定した数をセットする
    //==========================//
    public void SetIdFast(int idx, int id)
    {
        Id[idx] = id;
    }
    //==========================//
    //指定した数を取得する//FAST版
    //==========================//
    public int GetIdFast(int idx)
    {
        return Id[idx];
    }
    //==========================//
    //テーブルを取得する
    //==========================//
    public T[] GetTable()
    {
        // The live array, not a copy, so writes through it change the set; its Length equals Num
        // after CreateTable.
        return Table;
    }
    //==========================//
    //テーブルのパケットを取得する
    //==========================//
    public byte[][] GetPacketTable()
    {
        return Packet;
    }

    /// <summary>
    /// Drops the arrays; CreateTable must run again before the Fast variants can be used.
    /// </summary>
    public void InitSet()
    {
        Num = 0;
        Table = null;
        Packet = null;
        Id = null;
    }
}
