/*
 * Holds an emitter's spawn vertices and its per-instance working state. CEmitterVertex is a fixed
 * table of positions with range-checked access. CEffEmitterInstance adds the fractional emission
 * counter, the sequential vertex index, a three-entry position history for interpolation, a list
 * of live objects and an allocation stack per registered object, and the death flag that makes the
 * emitter release objects that never die.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

using MagicaString = System.String;


public static partial class geff
{
    // 追加描画の頂点配列を管理するクラス
    // epv.
    public class CEmitterVertex
    {
        private int vert_num_;			// 頂点数
        private Vector4[] apVertex_;        // 頂点へのポインタ

        public CEmitterVertex()
        {
            vert_num_ = 0;
            apVertex_ = null;
        }

        // 値をセットする
        public void SetVertex(int id, Vector4 v)
        {
            // An out-of-range id is ignored without any error.
            if (id < 0 || id >= vert_num_)
            {
                return;
            }
            apVertex_[id] = v;
        }

        // 値を取得する
        public void GetVertex(int id, ref Vector4 v)
        {
            // On an out-of-range id, v keeps whatever the caller put in it, so callers set it
            // beforehand.
            if (id < 0 || id >= vert_num_)
            {
                return;
            }
            v = apVertex_[id];
        }

        // 数を取得する
        public int GetVertexNum()
        {
            return vert_num_;
        }

        // テーブルを作る
        public void CreateVertexTable(int num)
        {
            // Replaces any earlier table. The new vertices start at zero.
            apVertex_ = new Vector4[num];
            if (apVertex_ != null)
            {
                vert_num_ = num;
            }
        }
    }

    // エミッター
    // public:
    // epv - opv.
    public class CEffEmitterInstance : CEffObjInstance
    {
        public const int HISTORY_NUM = 3;
        //----------------------------------------------------------------------
        public float m_EmitCnt;						// 発生回数
        /// <summary>
        /// The emitter's Step wraps this by the vertex count before using it.
        /// </summary>
        public int m_EmVertCnt;						// 発生用シーケンス
        /// <summary>
        /// Newest position at index 0. Older entries shift toward index HISTORY_NUM-1 and the
        /// oldest is dropped.
        /// </summary>
        public Vector4[] m_OldPos = new Vector4[HISTORY_NUM];	// 過去の座標
        public int m_OldPosCnt;						// そのカウンタ
        public int m_ObjInstNum;					// オブジェクトインスタンスの数
        public CEffObjInstance[] m_pObjInstTbl;     // インスタンステーブルへのポインタ
        public CObjInstanceStack<CEffObjInstance>[] m_pObjStackTble;      // スタックテーブルへのポインタ
        public bool m_fDeath;						// 殺すフラグ


        public CEffEmitterInstance()
        {
            m_OldPosCnt = 0;
            m_EmitCnt = 0;
            m_ObjInstNum = 0;
            m_pObjInstTbl = null;
            m_pObjStackTble = null;
            m_fDeath = false;
            m_EmVertCnt = 0;
        }

        // 座標を後ろにプッシュする
        public void PushOldPos(Vector4 p)
        {
            // Example: history [a, b, c] with p pushed becomes [p, a, b].
            for (int i = HISTORY_NUM - 2; i >= 0; i--)
            {
                m_OldPos[i + 1] = m_OldPos[i];
            }
            m_OldPos[0] = p;
            // The counter saturates at HISTORY_NUM, so it gives the number of valid entries, at
            // most 3.
            m_OldPosCnt++;
            if (m_OldPosCnt >= HISTORY_NUM)
            {
                m_OldPosCnt = HISTORY_NUM;
            }
        }

        // インスタンスがあるかどうか
        public bool HaveObjInstance()
        {
            // True as soon as any object slot still has a live list.
            for (int i = 0; i < m_ObjInstNum; i++)
            {
                if (m_pObjInstTbl[i] != null)
                {
                    return true;
                }
            }
            return false;
        }

        // AutoDelete用
        public void Death()
        {
            // One-way. ResetData does not clear it.
            m_fDeath = true;
        }

        // f.
        public override void ResetData()
        {
            base.ResetData();

            // Clears the history count, the emission counter and the vertex sequence, but keeps
            // the tables, the stacks and m_fDeath.
            m_OldPosCnt = 0;
            m_EmitCnt = 0;
            m_EmVertCnt = 0;
        }
    }
}
