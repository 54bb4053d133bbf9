/// <summary>
/// A doubly linked list of nodes, each owning a T created when the node is constructed, plus
/// CListMan, which keeps the head and one shared cursor. CListMan.NewList appends a node and hands
/// back its T for the caller to fill in place. GetStart, Get and Back move the cursor, and while a
/// walk is unfinished GetStart refuses to restart until GetEnd clears the cursor. Removal by ID or
/// delete key relinks the neighbours and moves the head when the first node goes, while AllRemove
/// only forgets the head.
/// </summary>
public class CList <T> : CppClass where T:class,new()
{
	/// <summary>
	/// Created with new T() for every node, so the data is non-null unless SetData stores null;
	/// Initialize does not replace it.
	/// </summary>
	T list = new T();
	CList<T>	next;
	CList<T>	prev;
	/// <summary>
	/// Group key compared by CListMan.RemoveDeleteKey; Initialize sets it to 0.
	/// </summary>
	uint		DelKey;
	
	//リストとしての情報
	int			ID;		//リストのID
	
	//====================================//
	//コンストラクタ	
	//====================================//
	public CList()
	{
		this.Initialize();
	}
	
	//====================================//
	//削除キーを設定する 最低１つは必要					
	//====================================//
	public uint GetDeleteKey()
	{
		return this.DelKey;
	}
	//同上
	public void SetDeleteKey(uint	key)
	{
		this.DelKey = key;
	}
	
	//========================================//
	//リストのIDを取得する
	//========================================//
	public int GetID()
	{
		return this.ID; 
	}
	//========================================//
	//リストのIDを設定する
	//========================================//
	public void SetID(int id)
	{
		this.ID = id;
	}
	//========================================//
	//dataを取得する
	//========================================//
	public T	pGetData()
	{
		return list;
	}
	//ほぼ同上
	public T	GetData()
	{
		return list;
	}
	//ほぼ同上
	public T	rGetData()
	{
		return list;
	}
	//dataを設定する
	public void	SetData(T d)
	{
		list = d;
	}
	
	//====================================//
	//次のポインタを設定する
	//====================================//
	public void SetNext(CList <T> n)
	{
		// Only the new pair is linked both ways; the node that followed this one before is not
		// touched.
		this.next = n;
		if (n != null)	n.prev = this;
	}
	//====================================//
	//次のポインタを取得する
	//====================================//
	public CList<T> GetNext()
	{
		return this.next;
	}
	
	//====================================//
	//前のポインタを取得する
	//====================================//
	public CList<T> GetPrev()
	{
		return this.prev;
	}
	//====================================//
	//リストの末を取得する
	//====================================//
	public CList <T> GetLast()
	{
		CList<T>	work = this;
		
		// Stops on the node whose next is null; because the walk starts at this, the result is
		// this when it is the tail and is never null.
		for (; work != null; work = work.next)
			if (work.next == null)	break;
		return work;
	}
	//====================================//
	//リストの末に追加する
	//====================================//
	public void AddLast(CList <T> add)
	{
		CList <T> Last = this.GetLast();
		// If add already heads a chain, that whole chain follows the old tail, since only add's
		// prev is set.
		Last.SetNext(add);
	}
	//====================================//
	//リストの個数を取得する
	//====================================//
	public int GetNum()
	{
		// Counts this node plus those after it, not those before: on B in A-B-C it returns 2, so
		// call it on the head for the full count.
		int num = 1;
		
		for (CList<T> work = next; work != null; work = work.next)
			num++;
		return num;
	}
	
	//========================================//
	//リストの頭を返す
	//========================================//
	public CList<T>	GetTop()
	{
		CList<T>		work = this;
	
		for (; work.prev != null; work = work.prev);
		return work;
	}
	
	//====================================//
	//リストをリンクから切り離す
	//====================================//
	public CList <T> Remove()
	{
		CList <T>	Top;
		Top = null;
		
		//繋がっていた場合は繋げる
		if (this.prev != null)
		{
			// Middle or tail node: prev is joined to next (which may be null) and the head is
			// found again from prev.
			this.prev.SetNext(this.next);
			Top = this.prev.GetTop();
		}
		else if (this.next != null)
		{
			// Head node: next becomes the new head, so its prev is cleared.
			this.next.prev = null;
			Top = this.next;
		}
		this.prev = this.next = null;
		// Returns the head of what remains, or null when this node was alone; removing A from
		// A-B-C returns B, removing B returns A.
		return Top;
	}
    public virtual void Initialize()
    {
        DelKey = 0;
        next = prev = null;
        ID = 0;
    }
	/// <summary>
	/// Raw accessors: unlike SetNext they never touch the other node's link, so the caller keeps
	/// both directions consistent, as CListMan.Remove does.
	/// </summary>
	public CList<T> _manager_next
	{
		get{ return next;}
		set{ next = value;}
	}
	public CList<T> _manager_prev
	{
		get{ return prev;}
		set{ prev = value;}
	}
}

public class CListMan<T> : CppClass where T:class,new()
{
    /// <summary>
    /// Head of the list; null when empty.
    /// </summary>
    protected CList <T>	m_ListTop;
    /// <summary>
    /// Cursor on the node the next Get will return; null before GetStart and after the walk passes
    /// the tail.
    /// </summary>
    protected CList <T>	m_pWork;
    /// <summary>
    /// True only once Get has moved past the tail, which lets Back step onto the last node.
    /// </summary>
    protected bool		m_LastPoint;

    public CListMan()
    {
        this.m_ListTop = null;
        this.m_pWork = null;
        this.m_LastPoint = false;
    }

	public T NewList(int id = 0, DELETE_KEY dk = default)
	{
		CList <T> add = new CList <T>();
		
		if (!add) return null;
		
		add.SetID(id);
		add.SetDeleteKey((uint)(dk));
		
		// Appending resets the cursor, so a walk in progress has to restart from GetStart.
		m_pWork = null;
		m_LastPoint = false;		//一度new()するとポイントはオフする(しなくてもバグはないけど)
		
		if (this.m_ListTop)
		{
			// AddLast walks from the head, so each append costs time proportional to the list
			// length.
			this.m_ListTop.AddLast(add);
		}
		//リストにひとつも存在しない場合
		else
		{
			this.m_ListTop = add;
		}
		
		return add.pGetData();
	}
    //===============================//
    //リストの最初をポイント
    //===============================//
    public int GetStart()
    {
        // A cursor that has not reached the end blocks a restart and returns -1; GetEnd clears it.
        if (m_pWork != null) return -1;	//ポインタの任意の使用についてはゆるい？
        m_pWork = m_ListTop;
        m_LastPoint = false;
        return 0;
    }
    //===============================//
    //次のリストを低く
    //ID の取得は必須ではない
    //===============================//
    public T Get(out int id)
    {
        id = 0;

        if (m_pWork == null) return null;

        T work = m_pWork.pGetData();
        id = m_pWork.GetID();
        // The cursor advances before returning, so after Get it already sits on the following
        // node.
        m_pWork = m_pWork.GetNext();

        //リストの終端部に達したとき		
        if (m_pWork == null) m_LastPoint = true;

        return work;
    }

    public void Back()
    {
        if (m_pWork != null)  //検索が終わっていない場合
        {
            // With A-B-C, after Get returned A the cursor is on B; Back moves it to A so the next
            // Get repeats A. At the head nothing happens.
            if (m_pWork == m_ListTop) return;
            m_pWork = m_pWork.GetPrev();
        }
        else//ポインタがリストの最後部に位置していたら(TRUEであるかチェック)
        {
            // Past the tail, Back lands on the last node so the next Get returns it again; a
            // cursor that was never started stays null.
            if (m_LastPoint != true) return;

            m_LastPoint = false;

            if (m_ListTop != null)
            {
                m_pWork = m_ListTop.GetLast();
            }
        }
    }

    public void GetEnd()
    {
        m_pWork = null;
        m_LastPoint = false;
    }
    //========================================//
    //リストの数を取得する
    //========================================//
    public int GetNum()
    {
        if (m_ListTop == null) return 0;

        return m_ListTop.GetNum();
    }

    //=========================================//	
    //指定したIDを持つリストをすべて無効にする//
    //=========================================//
    public void RemoveID(int id)
    {
        CList<T> work = m_ListTop;
        CList<T> next = null;

        //リストの編集に強い用にワンクッション置く感じでw
        for (; work != null; work = next)
        {
            // next is read before Remove, which clears the removed node's links and would
            // otherwise end the loop early.
            next = work.GetNext();

            if (work.GetID() == id) Remove(work);
        }
    }

    //====================================//
    //指定した削除キーをすべて無効にする
    //====================================//
    public void RemoveDeleteKey(DELETE_KEY del_key)
    {
        CList<T> work = m_ListTop;
        CList<T> next = null;

        for (; work != null; work = next)
        {
            next = work.GetNext();

            // The key is compared as uint, matching how NewList stored it.
            if (work.GetDeleteKey() == (uint)(del_key))
                Remove(work);
        }
    }

    //====================================//
    //リストをすべて無効にする			  //
    //====================================//
    public void AllRemove()
    {
        // Only the head and cursor are dropped; the nodes keep their links to each other.
        m_ListTop = null;
        m_pWork   = null;
        m_LastPoint = false;
    }

    protected void Remove(CList<T> list)
    {
        CList<T> prev, next;

        prev = list.GetPrev();
        next = list.GetNext();
        // Removing the head moves m_ListTop to next and clears its prev directly; otherwise
        // SetNext joins prev and next both ways.
        if (prev == null)
        {
            m_ListTop = next;
            if (next != null) next._manager_prev = null;
        }
        else {
            prev.SetNext(next);
        }
        // The removed node ends fully detached; a T obtained earlier stays usable but is no longer
        // reachable from the list.
        list._manager_next = null;
        list._manager_prev = null;
    }
}
