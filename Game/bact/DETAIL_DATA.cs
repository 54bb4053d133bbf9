/*
 * A value-type buffer for one parsed token, with integer, float, identifier and string slots.
 */
using System;
using System.Runtime.CompilerServices;
using Debug = System.Diagnostics.Debug;
using System.Runtime;

namespace bact
{
    // パーサの詳細バッファ
    public struct DETAIL_DATA
    {
        public int m_number; // 数値
        public float m_flnum;     // 浮動小数点
        public String m_ident; // 識別子
        public String m_string; // 文字列
        public void Initialize()
        {
            m_number = 0;
            m_flnum = 0;
            // Text slots reset to empty strings rather than null.
            m_ident = String.Empty;
            m_string = String.Empty;
        }
    }
}
