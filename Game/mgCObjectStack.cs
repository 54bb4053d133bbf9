/// <summary>
/// A fixed pool of n objects handed out stack-fashion: Create allocates table once and copies its
/// references into ptable, Pop gives out ptable[now++] and Push stores an object back at now-1.
/// table is assigned only in Create, so GetID and Get map between an object and its fixed index.
/// </summary>
public class mgCObjectStack<T> : CppClass where T : class,new()
{
    private T[] table;  //stack領域
    private T[] ptable;  //world領域
    private int num;    //領域の最大数
    private int now;    //次に使える領域の配列番号

    //============================//
    //コンストラクタ
    //============================//
    public mgCObjectStack()
    {
        Initialize();
    }
	
	//========================================//
	//指定した数だけ要領を作る
	//========================================//
	public void Create(int n, mgCStack stack)
	{
		num = n;
		
		//領域の確保
		table = mg_memory.NEW_TABLE<T>(null, num);
		ptable = new T[num];
        		
		//領域の初期化
		Reset();
	}
	
	//========================================//
	//要領をリセットする
	//========================================//
	public void	Reset()
	{
		for (int i = 0; i < num; i++)	ptable[i] = table[i]; //ポインタだけコピーしてね
		
		now = 0;
	}
	
	//========================================//
	//要領から要素を取り出す
	//========================================//
	public T	Pop()
	{
		// Returns null once all n objects are out.
		if (now >= num)	return null;
		
		return ptable [now++];
	}
	
	//要領にデータを保管する
	public void Push(T obj)
	{
		// Ignored when nothing is out, so extra Pushes are dropped.
		if (now <= 0)	return ;
		
		now--;
		ptable[now] = obj;
	}
	
	//アドレスからIDを取得する(リストで行う)
	public int	GetID(T t)
	{
		// Linear search by reference; -1 for an object not taken from this pool.
		for (int i = 0; i < num; i++)
			if (t == table[i])	return i;
	
		return -1;		//ありえない値を返す	
	}
	
	//IDから要素を取得する
	public T	Get(int id)
	{
		if (id < 0 || id >= num)	return null;
		
		return table[id];
	}
	
	//使っ領域の長さを取得できる
	public int	GetUsedNum()
	{
		return now;
	}
	
	//全てのスタックの長さを取得できる
	public int	GetNum()
	{
		return num;
	}
	public void Initialize()
	{
		num = 0;
	}
}
