/*
 * Pools preallocated objects for one effect object's instances. SetTable records the capacity and
 * fills every slot with a new object, Pop hands them out in slot order, and Push puts a released
 * object back in the slot just below the top, so objects cycle last-in first-out.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using MagicaString = System.String;


public static partial class geff
{
    // エフェクトオブジェクトのスタック
    // fpv.
    public class CObjInstanceStack<T> where T : class, new()
    {
        BytePtr pTable;        // バッファへのポインタ
        object[] pStack;        // スタックへのポインタ
        int UnitSize;     // バッファ内のセルのサイズ
        int sp_num;       // スタック容量
        int now_sp;       // 今のスタックポインタ? ←マークしてるわー

        public CObjInstanceStack()
        {
            Initialize();
        }

        // スタックテーブルセットする
        public void SetTable(int num, BytePtr buffer, object[] pstack_tbl, int unit_size)
        {
            sp_num = num;
            pTable = buffer;
            pStack = pstack_tbl;
            UnitSize = unit_size;
            Reset();
        }

        // リセットする
        public void Reset()
        {
            // Fills the stack with one cell object per cell of the table.
            now_sp = 0;
            for (int i = 0; i < sp_num; i++)
            {
                pStack[ i ] = new T();
            }
        }

        // POPする
        public T Pop()
        {
            // Returns null once all sp_num objects are out, and also before SetTable, since
            // Initialize leaves sp_num at 0.
            if (now_sp >= sp_num)
            {
                return null;
            }
            T p = (T)pStack[now_sp];
            now_sp++;
            return p;
        }

        // PUSHする
        public void Push(T obj)
        {
            // Ignored when nothing is out, so extra pushes are dropped.
            if (now_sp <= 0)
            {
                return;
            }
            now_sp--;
            pStack[ now_sp ] = obj;
        }

        // 初期化
        public void Initialize()
        {
            sp_num = 0;
        }
    }
}
