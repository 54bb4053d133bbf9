/*
 * Pairs an EXC_E call number with a name.
 */
using System;
using System.Runtime.CompilerServices;
using Debug = System.Diagnostics.Debug;
using System.Runtime;

namespace bact
{
    public class EXT_CALL_NAME : CppClass
    {
        public EXC_E m_call_no;
        public String m_name;



        /// <summary>
        /// Both arguments are optional, so the defaults give call number zero and an empty name.
        /// </summary>
        public EXT_CALL_NAME(EXC_E no= 0, String name="" )
        {
            m_call_no = no;
            m_name = name;
        }
    }
}
