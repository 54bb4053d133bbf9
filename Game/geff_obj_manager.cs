/*
 * Keeps a singly linked list of data objects with a single read cursor. NewList appends a fresh
 * node, clears the cursor and returns its data; GetStart begins a walk, Get returns items in order
 * until null, and GetEnd ends it.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using MagicaString = System.String;


//----------------------------------------------------------------------
// リストの人　プール仕様だよん

// pv.
public static partial class geff
{
    // epv - opv.
    public class sListMan<T> where T : class, EffListBase, new()
    {
        private sList<T> m_ListTop;			// リスト先頭
        private sList<T> m_Currect;			// 現在見ているところ

        public sListMan()
        {
            m_ListTop = m_Currect = null;
        }

        public T NewList()
        {
            sList<T> p = new sList<T>();
            if (p == null)
            {
                return null;
            }
            m_Currect = null;
            if (m_ListTop != null)
            {
                m_ListTop.AddLast(p);
            }
            else
            {
                m_ListTop = p;
            }
            return p.pGetData();
        }

        // 開始
        public int GetStart()
        {
            if (m_Currect != null)
            {
                // Refuses with -1 while a walk is in progress, so walks cannot nest; GetEnd or
                // NewList clears the cursor.
                return -1;
            }
            m_Currect = m_ListTop;
            return 0;
        }
        // 取得
        public T Get()
        {
            if (m_Currect == null) return null;
            T p = m_Currect.pGetData();
            m_Currect = m_Currect.GetNext();
            return p;
        }
        // 終了
        public void GetEnd()
        {
            m_Currect = null;
        }
    }
}
