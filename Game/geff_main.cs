/*
 * Provides the containers used by the effect manager. CEffectDrawList sorts draw entries into one
 * singly linked bucket per texture block, and the manager rebuilds it every frame. CEffectDataMan
 * gives each unique name a handle through a linear name index and stores the named data in a
 * HandleMgr. CEffectInstMan stores unnamed data under a new handle per registration. CEffInfo
 * pairs a data item with its name, and sList is the singly linked node list holding an emitter's
 * registered objects.
 */
using Debug = cpp.Debug;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using MagicaString = System.String;

public static partial class geff
{

    // epv.
    public class CEffectDrawList
    {
        protected int m_ListTblNum;
        protected int m_TexbTop;
        protected List[] m_pListTbl;

        public CEffectDrawList()
        {
            m_ListTblNum = 0;
            m_pListTbl = null;
            m_TexbTop = 0;
        }

        /// <summary>
        /// Example: with top 10 and 4 buckets, block 12 goes to bucket 2, while block 14 or block 9
        /// returns null.
        /// </summary>
        public List Add(int texb, CEffPoseInfo pose)
        {
            // The texture block is relative to the first block in the table. Blocks outside [top,
            // top+num) are rejected with null.
            int n = texb - m_TexbTop;
            if (n < 0 || n >= m_ListTblNum)
            {
                return null;
            }

            List p = new List(pose);
            if (p == null)
            {
                return null;
            }

            List l = m_pListTbl[ n ];
            // New entries are pushed at the front, so each bucket lists the most recent entry
            // first.
            p.next = l;
            m_pListTbl[ n ] = p;
            return p;
        }

        /// <summary>
        /// A count of 0 leaves no buckets, so Add then rejects every block.
        /// </summary>
        public void Create(int num, int top_texb)
        {
            m_pListTbl = new CEffectDrawList.List[ num ];
            if (m_pListTbl != null)
            {
                m_ListTblNum = num;
                for (int i = 0; i < num; i++)
                {
                    m_pListTbl[ i ] = null;
                }
            }

            m_TexbTop = top_texb;
        }


        /// <summary>
        /// Drops every bucket and sets the count to 0, so Add rejects everything until Create is
        /// called again. A second call returns at once because the table is already null.
        /// </summary>
        public void Delete()
        {
            if (m_pListTbl == null)
            {
                return;
            }

            for (int i = 0; i < m_ListTblNum; i++)
            {
                List l = m_pListTbl[ i ];
                while (l != null)
                {
                    List next = l.next;
                    l = null;
                    l = next;
                }
                m_pListTbl[ i ] = null;
            }
            for (int i = 0; i < m_pListTbl.Length; i++)
            {
                m_pListTbl[ i ] = null;
            }
            m_pListTbl = null;
            m_ListTblNum = 0;
        }

        // f.
        ~CEffectDrawList()
        {
            Delete();
        }

        // public:
        // epv - opv.
        public class List
        {
            public List next;

            public List()
            {
                next = null;
            }
            public List(CEffPoseInfo pose)
            {
                next = null;
            }
        }
    }

    // epv.
    public class CEffectDataMan<DATA> where DATA : class, new()
    {
        /// <summary>
        /// Holds the name and data records, reached by handle.
        /// </summary>
        private HandleMgr<CEffInfo<DATA>> m_Datas;
        public Handle.HANDLE_TYPE m_Type = Handle.HANDLE_TYPE.NONE;
        /// <summary>
        /// Kept in insertion order. Deleting an entry shifts later positions down, which is why the
        /// manager walks it from the end.
        /// </summary>
        private List<NameIndex> m_NameIndex = new List<NameIndex>();

        public CEffectDataMan(Handle.HANDLE_TYPE type)
        {
            m_Type = type;
            m_Datas = new HandleMgr<CEffInfo<DATA>>(new Handle(m_Type));
        }

        public static int FIND_INDEX_INVALID = -1;

        ~CEffectDataMan()
        {
        }

        public string GetName(Handle hdl)
        {
            return m_Datas.Dereference(hdl).m_Name;
        }

        // 名前からNameIndexの位置を探す
        public int FindRecord(string name)
        {
            // Linear search with exact, case-sensitive string equality. The first match wins, and
            // insert keeps names unique.
            for (int i = 0; i < m_NameIndex.Count; i++)
            {
                if (m_NameIndex[ i ].rc.first == name)
                {
                    return i;
                }
            }
            return FIND_INDEX_INVALID; ;
        }

        public class NameIndexInsertRc<NAMEINDEX,FLAG>
        {
            public NAMEINDEX first;
            public FLAG second;

            public NameIndexInsertRc(NAMEINDEX fst, FLAG snd)
            {
                first = fst;
                second = snd;
                Debug.Log( "first [" + first + "]   second [" + second + "]");
            }
        }

        // 名前をインサートする
        // n.
        private NameIndexInsertRc<string,Handle> insert(string name, Handle pHdl)
        {
            int index = FIND_INDEX_INVALID;
            // A name that is already registered makes insert return null, so RegistData refuses
            // duplicates and returns null.
            if ((index = FindRecord(name)) != FIND_INDEX_INVALID)
            {
                return null;
            }
            Debug.Log( "Handle Type [" + pHdl.m_Type + "]" );
            // Records the handle that RegistData made for this name. GetHandle and GetHandleIndex
            // later return this same handle.
            NameIndex pNewIndex = new NameIndex( new NameIndexInsertRc<string,Handle>(name, pHdl) );
            if (pNewIndex.rc == null)
            {
                Debug.AssertMsg(false, "NameIndexInsertRc create none!");
            }
            m_NameIndex.Add(pNewIndex);

            return pNewIndex.rc;
        }

        // 大文字小文字を無視した文字列比較
        private struct istring_less
        {
            // 大文字小文字を無視した文字列比較
            public bool cmp(string l, string r)
            {
                return Conversion.stricmp(l, r) < 0;
            }
        }

        // f.
        public Handle RegistData(string name, DATA data)
        {
            // A null or empty name is rejected with an assert and a null return.
            if (string.IsNullOrEmpty(name))
            {
                Debug.Assert(false);
                return null;
            }

            Handle hdl = new Handle(m_Type);
            NameIndexInsertRc<string, Handle> rc = insert(name, hdl);
            if (rc == null || rc.second == null)
            {
                return null;
            }
            // The new handle is passed to m_Datas.Acquire, which returns the record where the name
            // and data are stored.
            CEffInfo<DATA> dat = m_Datas.Acquire(rc.second);
            dat.m_Name = name;
            dat.m_Data = data;
            return rc.second;
        }

        public void DeleteData(Handle hdl)
        {
            // An unknown handle is ignored. Otherwise the name entry is removed first, then the
            // record.
            CEffInfo<DATA> p = m_Datas.Dereference(hdl);
            if (p != null)
            {
                // Assumes the name is still indexed. If FindRecord returned -1, the indexer would
                // throw.
                m_NameIndex.Remove( m_NameIndex[FindRecord(p.m_Name)] );
                m_Datas.Release(hdl);
            }
        }

        public Handle GetHandle(string name)
        {
            int index = FindRecord(name);
            if (index == FIND_INDEX_INVALID)
            {
                return new Handle(m_Type);
            }

            // GetHandle returns a fresh handle of this type, not null, for an unknown name.
            // Callers test it with IsNull.
            NameIndex pName = m_NameIndex[ index ];
            if (pName == null)
            {
                return new Handle(m_Type);
            }
            return pName.rc.second;
        }

        /// <summary>
        /// index must lie in [0, GetListSize()). Entries come back in insertion order.
        /// </summary>
        public Handle GetHandleIndex(int index)
        {
            return m_NameIndex[index].rc.second;
        }

        public int GetListSize() { return m_NameIndex.Count; }

        /// <summary>
        /// An unknown handle gives null after a log line.
        /// </summary>
        public DATA GetData(Handle hdl)
        {
            CEffInfo<DATA> dat = m_Datas.Dereference(hdl);
            if (dat == null)
            {
                Debug.Log("HandleMgr Data is not value!");
                return null;
            }
            return dat.m_Data;
        }

        private class NameIndex
        {
            public NameIndexInsertRc<string, Handle> rc;

            public NameIndex()
            {
            }

            public NameIndex(NameIndexInsertRc<string, Handle> data)
            {
                rc = data;
            }

            public void SetData(NameIndexInsertRc<string, Handle> data)
            {
                rc = data;
            }
        }
    }

    // epv.
    public class CEffInfo<DATA> where DATA : class, new()
    {
        /// <summary>
        /// The new() constraint is what allows a default DATA to be made here.
        /// </summary>
        public DATA m_Data = new DATA();
        public string m_Name = string.Empty;
    }

    // エフェクトインスタンスにお値が入力された状態で保管される
    // epv.
    public class CEffectInstMan<DATA> where DATA : class, new()
    {
        private HandleMgr<CEffInfo<DATA>> m_Datas;
        public Handle.HANDLE_TYPE m_Type = Handle.HANDLE_TYPE.NONE;

        public CEffectInstMan(Handle.HANDLE_TYPE type)
        {
            m_Type = type;
            m_Datas = new HandleMgr<CEffInfo<DATA>>(new Handle(m_Type));
        }

        // f.
        public Handle RegistData(DATA data)
        {
            // Each call makes a new handle of this manager's type. Instances have no name, so no
            // index is kept.
            Handle hdl = new Handle(m_Type);
            CEffInfo<DATA> p = m_Datas.Acquire(hdl);
            if (p != null)
            {
                p.m_Data = data;
            }
            return hdl;
        }

        // fs.
        public void DeleteData(Handle hdl)
        {
            CEffInfo<DATA> p = m_Datas.Dereference(hdl);
            if (p != null)
            {
                m_Datas.Release(hdl);
            }
        }

        public DATA GetData(Handle hdl)
        {
            if (m_Datas == null)
            {
                Debug.Log("HandleMgr Data is not value!");
                return null;
            }

            CEffInfo<DATA> dat = m_Datas.Dereference(hdl);
            // Null for an unknown handle.
            return (dat == null) ? null : dat.m_Data;
        }
    }

    // リストの人
    // epv.
	public class sList<T> where T : EffListBase, new()
	{
		sList<T>     next;
		T data;

    	public sList()
    	{
            T def = default(T);
		    // T is a reference type, so default(T) is null and each node begins with a new T until
		    // SetData replaces it.
		    data = (def != null) ? def : new T();
		    next=null;
    	}

        public T rGetData() { return data; }
        public T GetData() { return data; }
        public T pGetData() { return data; }
        public void SetData(T d) { data = d; }
        public void rSetData(T d) { data = d; }

        // 次の人設定
        public void SetNext(sList<T> n)
        {
            next = n;
        }

        // 次の人　ポインタ取得
        public sList<T> GetNext()
        {
            return next;
        }

        // 最後の人　を取得
        public sList<T> GetLast()
        {
            // Walks from this node to the first node whose next is null.
            sList<T> p = this;
            while (p != null)
            {
                if (p.next == null)
                {
                    break;
                }
                p = p.next;
            }
            return p;
        }

        // s.
        public void AddLast(sList<T> add)
        {
            // Appends after the current last node. If add is itself a chain, the whole chain is
            // attached.
            sList<T> last = GetLast();
            last.SetNext(add);
        }

        // 人数かぞえる
        public int GetNum()
        {
            // Counts this node and every node after it, so the result is always at least 1.
            int num = 1;
            // Example: a chain of 3 nodes gives 3.
            sList<T> p = next;
            while (p != null)
            {
                num++;
                p = p.next;
            }
            return num;
        }
    }
}
