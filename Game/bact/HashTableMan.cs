/*
 * Maps string keys to a TOKEN kind and an EXC_E value across nested scopes. add_hashtable pushes
 * an empty scope of HASHSIZE bucket chains onto a singly linked list headed by m_top, and
 * remove_hashtable pops it. hash_store writes only into the top scope, so a key that an outer
 * scope already holds can be stored again and then shadows it. hash_search walks from the top
 * scope outward through search. At least one add_hashtable must come before hash_store, which
 * reads m_top's table directly.
 */
using System;
using System.Runtime.CompilerServices;
using Debug = System.Diagnostics.Debug;
using System.Runtime;

namespace bact
{
    /// <summary>
    /// A stack of scopes, each a 31-bucket chained table. New scopes go on top, and lookups search
    /// from the top down.
    /// </summary>
    public class HashTableMan
    {

        public class hashdata : CppClass
        {
            /// <summary>
            /// Chains entries whose keys land in the same bucket; hash_store appends new entries at
            /// the tail.
            /// </summary>
            public hashdata m_next;  /* 次のデータ                                   */
            public String m_key;    /* ハッシュキー                                 */
            public TOKEN m_type;     /* 識別子（TOKEN:IDENT、TOKEN:CONSTEXPRのいずれか）*/
            public EXC_E m_data;     /* 実際のデータは列挙子で定義。                 */

            public hashdata(String key, TOKEN type, EXC_E data)
            {
                m_next = null;
                m_key = key;
                m_type = type;
                m_data = data;
            }
        }


        /*------------------------------------------------------*/
        public class hashtable : CppClass
        {
            /// <summary>
            /// Links to the enclosing scope, the one that was on top before this one was pushed.
            /// </summary>
            public hashtable m_next;
            /// <summary>
            /// Each element heads the chain for one bucket index returned by hash.
            /// </summary>
            public hashdata[] m_table = new hashdata[HASHSIZE];

            public hashtable()
            {
                m_next = null;
                for (int i = 0; i < HASHSIZE; i++)
                {
                    m_table[i] = null;
                }
            }
        }
        /*------------------------------------------------------*/


        /*------------------------------------------------------*/
        public HashTableMan()
        {
            m_top = null;
        }










        /*------------------------------------------------------*/
        /* ハッシュテーブルの追加 */
        public void add_hashtable()
        {
            hashtable t = new hashtable();
            t.m_next = m_top;
            m_top = t;
        }

        /* ハッシュテーブルの削除 */
        public void remove_hashtable()
        {
            if (m_top)
            {
                // Only unlinks the top scope, and its entries go with it; with no scope pushed,
                // nothing happens.
                m_top = m_top.m_next;
            }
        }

        /* ハッシュへの保存（無いとき只保存、有る時には 0） */
        public bool hash_store(String key, TOKEN type, EXC_E data)
        {
            uint hval;
            hashdata last = null;

            hval = hash(key);

            // Walks the whole chain, both to reject a key this scope already holds and to find the
            // tail to append to. Keys are compared over at most IDENT_MAXLEN characters, the same
            // prefix that hash reads, so keys that agree on that prefix count as one key.
            for (hashdata scan = m_top.m_table[hval]; scan; scan = scan.m_next)
            {
                if (Conversion.strncmp(scan.m_key, key, btl_actexp.IDENT_MAXLEN) == 0)
                {
                    return false;
                }
                last = scan;
            }

            hashdata np = hdata_new(key, type, data);
            if (last)
            {   /* 衝突 */
                last.m_next = np;
            }
            else
            {   /* 衝突なし */
                m_top.m_table[hval] = np;
            }
            return true;
        }

        /* ハッシュからのサーチ */
        public bool hash_search(String key, out TOKEN type_r, out EXC_E r_data)
        {
            // HASH_TABLEのスタックは積み上げなので新しく定義したものが上へ行く
            // 後入れ先出しなので新しく定義したものが見えるはず
            // ローカルスタックとゲームスタックと無いときにはグローバルスタックを
            // 探す
            return (search(key, out type_r, out r_data, m_top, true));
        }





        /*------------------------------------------------------*/
        /* ハッシュテーブルの全リリース */
        public void remove_all()
        {
            // Pops scopes one at a time until none are left.
            while (m_top)
            {
                remove_hashtable();
            }
            m_top = null;
        }


        


        /*----------------------private---------------------------*/
        /* ハッシュ関数 */
        protected uint hash(String key)
        {
            uint hval = 0;
            int octet = 0;
            int i = 0;

            // Adds each character shifted left by 0, 8, 16 and 24 bits in turn, stopping at the
            // end of the key or after IDENT_MAXLEN characters; a null or empty key hashes to 0.
            // Example, with IDENT_MAXLEN of at least 2: "AB" gives 65 + (66 << 8) = 16961, and
            // 16961 % 31 = 4.
            while (!String.IsNullOrEmpty(key) && (i++ < btl_actexp.IDENT_MAXLEN))
            {
                hval += (uint)(key[0] << octet * 8);
                key = key.Substring(1);
                if (++octet >= 4)
                {
                    octet = 0;
                }
            }
            // The modulo keeps the index within 0 to 30, the bounds of m_table.
            return hval % HASHSIZE;
        }

        /* hashdata の generator */
        protected hashdata hdata_new(String key, TOKEN type, EXC_E data)
        {
            hashdata i = new	bact.HashTableMan.hashdata(key, type, data);
            return i;
        }

        /* hashdata のサーチ */
        protected bool search(String key,
                out TOKEN type_r, out EXC_E data_r,
                hashtable htable, bool recursive)
        {

            // A null scope ends the search; it is reached past the outermost scope or when no
            // scope was pushed.
            if (htable)
            {
                for (hashdata p = htable.m_table[hash(key)];
                     p;
                     p = p.m_next)
                {
                    if (Conversion.strncmp(p.m_key, key, btl_actexp.IDENT_MAXLEN) == 0)
                    {
                        type_r = p.m_type;
                        data_r = p.m_data;
                        return true;
                    }
                }
                // Walks to outer scopes until one holds the key. When nothing matches, the out
                // values are IDENT and EXC_NONE.
                if (recursive)
                {
                    return search(key, out type_r, out data_r, htable.m_next, true);
                }
            }
            type_r = TOKEN.IDENT;
            data_r = EXC_E.EXC_NONE;
            return false;
        }

        protected const int HASHSIZE = 31;

        /* Attribute */
        protected hashtable m_top;
    }
}
