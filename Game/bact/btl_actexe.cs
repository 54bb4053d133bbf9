/*
 * Runs a compiled script on a small stack machine. load points ExecuteCodeStack at a
 * caller-supplied STACKDATA array and decodes the binary into vmcode_t instructions, up to and
 * including the finish code. run then has exe step through them from index 0, and jumps are
 * resolved by scanning for _LABEL instructions. Stack values are typed INT, FLOAT or STR, and
 * binary operators pop the right operand first. _EXT_CALL passes arguments on the shared stack to
 * delegates from the table given to SetExtCallInfoTable, and these reply through ret_int or
 * ret_float. Runtime errors go to btl_actexe.runerror, which does not return.
 */
using System;
using System.Runtime.CompilerServices;
using Debug = System.Diagnostics.Debug;
using System.Runtime;
using System.Collections.Generic;
using Object = System.Object;
using String = System.String;

namespace bact
{
    public static class btl_actexe
    {
        /// <summary>
        /// Logs the message and then spins forever; it never returns, so any code placed after a
        /// call to it is unreachable in practice.
        /// </summary>
        public static void runerror(String msg)
        {
            BattleDebug.LogError("RUNTIME ERROR: " + msg);
            while (true)
            {
            }
        }

        /// <summary>
        /// stkoverflow, divby0error and modby0error each pass a fixed message to runerror, so none
        /// of them returns.
        /// </summary>
        public static void stkoverflow()
        {
            runerror("stack overflow");
        }




        public static void divby0error()
        {
            runerror("Divide by 0");
        }

        public static void modby0error()
        {
            runerror("Modulo by 0");
        }



        /// <summary>
        /// The msg argument is not used; a non-integer operand goes to runerror, which never
        /// returns, so the trailing 0 is never reached.
        /// </summary>
        public static int chk_int(STACKDATA x, string msg)
        {
            if (x.type == TYPE.INT)
            {
                return x.data.integer;
            }
            else
            {
                btl_actexe.runerror(string.Format("operand is not integer"));
            }
            return (0);
        }


        /// <summary>
        /// Only an integer zero is false; every float, including 0.0, and every string counts as
        /// true.
        /// </summary>
        public static bool is_true(STACKDATA x)
        {
            return !(x.type == TYPE.INT && x.data.integer == 0);
        }
    }

    /// <summary>
    /// Fixed-capacity value stack over an array supplied by SetStack; m_sp is the count of used
    /// slots and indexes the next free one.
    /// </summary>
    public class ExecuteCodeStack
    {
        //　スタックポインタ==============================
        protected int	m_stack_size;
        protected STACKDATA[]	m_stk;
        /// <summary>
        /// Public because exe's _POP and ext_call move it directly, without the push and pop
        /// checks.
        /// </summary>
        public	int	m_sp;


        public ExecuteCodeStack()
        {
            init();
        }

        //// スタックからのpop ============================
        public int pop_int(int iarg)
        {
            // Reads without moving m_sp. iarg is the zero-based argument index relative to the
            // m_sp that ext_call sets. Example: three arguments in slots 7 to 9 leave m_sp at 8,
            // so iarg 0 reads slot 7 and iarg 2 reads slot 9. A float is truncated toward zero
            // (2.7 gives 2, -2.7 gives -2), and a string gives 0.
            STACKDATA temp = m_stk[m_sp + iarg - 1];
            if (temp.type == TYPE.INT)
            {
                return temp.data.integer;
            }
            else if (temp.type == TYPE.FLOAT)
            {
                return ((int)temp.data.fraction);
            }
            return 0;
        }


        /// <summary>
        /// Same indexing as pop_int; a string argument yields 0.
        /// </summary>
        public float pop_float(int iarg)
        {
            STACKDATA temp = m_stk[m_sp + iarg - 1];
            if (temp.type == TYPE.INT)
            {
                return temp.data.integer;
            }
            else if (temp.type == TYPE.FLOAT)
            {
                return temp.data.fraction;
            }
            return 0;
        }


        /// <summary>
        /// A non-string slot yields an empty string rather than an error.
        /// </summary>
        public string pop_string(int iarg)
        {
            STACKDATA temp = m_stk[m_sp + iarg - 1];
            if (temp.type == TYPE.STR)
            {
                return temp.data.str;
            }
            return String.Empty;
        }

        /// <summary>
        /// Uses the same indexing as pop_int, so an external function can check an argument's type
        /// before choosing a pop method.
        /// </summary>
        public TYPE pop_type(int iarg)
        {
            STACKDATA temp = m_stk[m_sp + iarg - 1];
            return temp.type;
        }

        /// <summary>
        /// Overwrites the slot just below m_sp, the first argument's slot after ext_call, so a
        /// function that takes arguments leaves exactly one result and m_sp ends where ext_call
        /// expects.
        /// </summary>
        public void ret_int(int ret)
        {
            m_sp--;
            push_int(ret);
        }


        /// <summary>
        /// Writes to the same slot and leaves m_sp in the same place as ret_int, but the result is
        /// a float.
        /// </summary>
        public void ret_float(float ret)
        {
            m_sp--;
            push_float(ret);
        }



        //// スタックオーバーフローチェック ==============================
        protected void check_stack()
        {
            // The check runs before each write, so at most m_stack_size slots are ever filled.
            if (m_sp >= m_stack_size)
            {
                btl_actexe.stkoverflow();
            }
        }


        //// データセット ====================================
        protected void push(STACKDATA data)
        {
            // The check has to see m_sp before the write, because m_sp is the index about to be
            // written.
            check_stack();
            m_stk[m_sp++] = data;
        }

        public void push_int(int x)
        {
            check_stack();
            // The type tag and the value are set in the slot in place, and m_sp then moves past
            // it.
            m_stk[m_sp].type = TYPE.INT;
            m_stk[m_sp].data.integer = x;
            m_sp++;
        }

        public void push_str(string p)
        {
            check_stack();
            m_stk[m_sp].type = TYPE.STR;
            m_stk[m_sp].data.str = p;
            m_sp++;
        }


        public void push_float(float x)
        {
            check_stack();
            m_stk[m_sp].type = TYPE.FLOAT;
            m_stk[m_sp].data.fraction = x;
            m_sp++;
        }

        //// データの取得 ====================================
        public STACKDATA pop()
        {
            // Popping an empty stack gives integer 0 instead of failing; run relies on this when a
            // script leaves nothing behind.
            if (m_sp <= 0)
            {
                STACKDATA data = new STACKDATA();
                data.type = TYPE.INT;
                data.data.integer = 0;
                return data;
            }
            // The pre-decrement points m_sp back at the last filled slot; the old value stays in
            // the array until it is overwritten.
            return m_stk[--m_sp];
        }


        /// <summary>
        /// Drops the reference to the stack array; load must call SetStack again before anything is
        /// pushed.
        /// </summary>
        public void init()
        {
            m_stack_size = 0;
            m_stk = null;
            m_sp = 0;
        }

        /// <summary>
        /// The caller owns the array and stack_num must not exceed its length. Each load resets
        /// m_sp to 0.
        /// </summary>
        public void SetStack(STACKDATA[] stack, int stack_num)
        {
            m_stack_size = stack_num;
            m_stk = stack;
            m_sp = 0;
        }
    }



    /// <summary>
    /// Handed to each external function: the argument count, the stack to read arguments from and
    /// reply through, and the object passed to run.
    /// </summary>
    public class EXT_CALL_ARG
    {
        public int arg_num;
        public	ExecuteCodeStack pstack;
        public	Object	param;

        public EXT_CALL_ARG()
        {
            arg_num = 0;
            pstack = null;
        }
    }

    public class EXT_CALL_INFO : CppClass
    {
        /// <summary>
        /// Matched against the call number carried by an _EXT_CALL instruction.
        /// </summary>
        public EXC_E m_call_no;
        /// <summary>
        /// ext_call does not read the int this delegate returns; results go back only through the
        /// stack.
        /// </summary>
        public	EXT_CALL_FUNC m_call_func;

        // 外部関数ポインタ
        public delegate int EXT_CALL_FUNC(EXT_CALL_ARG arg);
        // 引数を受け取ってintをリターンする関数




        public EXT_CALL_INFO(EXC_E no = 0, EXT_CALL_FUNC func = null)
        {
            m_call_no = no;
            m_call_func = func;
        }

    }

    /// <summary>
    /// Holds the decoded program, the stack and the external function table. load must run before
    /// run.
    /// </summary>
    public class ExecuteCode
    {
	    /// <summary>
	    /// The start of the raw binary that load decoded.
	    /// </summary>
	    protected BytePtr				m_prog_top_adr;
	    /// <summary>
	    /// The decoded program; exe indexes it with its own program counter and jumps within it.
	    /// </summary>
	    protected vmcode_t[]			m_prog_top;

        /// <summary>
        /// Set only when _END or _EXIT executes; run returns it.
        /// </summary>
        protected bool m_end_flag;

        //ライブラリは利用者側でセット
        protected EXT_CALL_INFO[] m_ext_call_info;
        /// <summary>
        /// Counts the leading table entries that have a delegate. ext_call still walks the whole
        /// array.
        /// </summary>
        protected int m_ext_call_info_num;
        protected ExecuteCodeStack m_stack = new ExecuteCodeStack();
        protected Object m_ext_call_param;
        /// <summary>
        /// Holds what run popped after exe finished. When the stack was empty, this is the integer
        /// 0 that pop returns in that case.
        /// </summary>
        protected STACKDATA m_ret_val;
        /// <summary>
        /// Tells a real result apart from the 0 that pop gives on an empty stack.
        /// </summary>
        protected bool ret_val_flag;

        public ExecuteCode()
        {
            m_prog_top = null;
            m_ext_call_info = null;
            m_ext_call_info_num = 0;
            m_ext_call_param = null;
        }


        ////　実行スタックのリリース ===============================================
        public void Release()
        {
            // Afterwards load, and a new SetExtCallInfoTable, are needed before run is called
            // again.
            m_stack.init();
            m_prog_top = null;
            m_ext_call_info = null;
        }


        //// 外部関数テーブルのセット ================================================
        public void SetExtCallInfoTable(EXT_CALL_INFO[] call_info)
        {
            m_ext_call_info = call_info;
            m_ext_call_info_num = 0;

            // Counting stops at the first entry without a delegate, which acts as a terminator.
            // ext_call still searches every entry and treats a match with a null delegate as not
            // found.
            foreach (EXT_CALL_INFO info in call_info)
            {
                if (info.m_call_func == null)
                {
                    break;
                }
                m_ext_call_info_num++;
            }
        }


        //// プログラムコードの読み込み ==============================================
        public void load(BytePtr bin, STACKDATA[] stack, int stack_num)
        {
            // The stack is reset first, so each load starts with m_sp at 0.
            m_stack.SetStack(stack, stack_num);
            m_prog_top_adr = bin;
            m_prog_top = null;

            List<vmcode_t> top_list = new List<vmcode_t>();
            BytePtr readSeek = bin;
            for (; ; )
            {
                vmcode_t cd = new vmcode_t();
                // Each Load reads one instruction at readSeek and moves readSeek on through ref.
                cd.Load(ref readSeek);
                top_list.Add(cd);

                // The finish instruction is added before the loop ends, so it is always the last
                // element of m_prog_top.
                if (cd.IsFinishCode())
                {
                    break;
                }
            }
            m_prog_top = top_list.ToArray();
        }



        //// プログラムコードの実行 ===================================================
        public bool run(Object param = null)
        {
            // Both flags are cleared on each run, so results from an earlier run do not leak into
            // this one.
            m_end_flag = false;
            ret_val_flag = false;

            m_ext_call_param = param;

            // Always begins from instruction 0, so no jump state carries over between runs.
            exe(m_prog_top); // プログラムカウンタを先頭から...

            // The check has to come before the pop, because pop returns 0 on an empty stack and
            // that 0 cannot be told apart from a real result afterwards.
            if (m_stack.m_sp > 0)
            {
                ret_val_flag = true;
            }
            m_ret_val = m_stack.pop();
            // The result is false when execution ran off the end of the program or jumped to a
            // missing label.
            return m_end_flag;
        }



        //// 戻り値の取得 ============================================================
        public bool retval_ok()
        {
            return ret_val_flag;
        }



        /// <summary>
        /// A string return value reads as 0.
        /// </summary>
        public float get_retf()
        {
            if (m_ret_val.type == TYPE.INT)
            {
                return m_ret_val.data.integer;
            }
            else if (m_ret_val.type == TYPE.FLOAT)
            {
                return m_ret_val.data.fraction;
            }
            return 0;
        }


        /// <summary>
        /// A float return value is truncated toward zero, and a string return value reads as 0.
        /// </summary>
        public int get_reti()
        {
            if (m_ret_val.type == TYPE.INT)
            {
                return m_ret_val.data.integer;
            }
            else if (m_ret_val.type == TYPE.FLOAT)
            {
                return ((int)(m_ret_val.data.fraction));
            }
            return 0;
        }


        // ラベル検索
        private int GetLabelIndex(vmcode_t[] prog, int no)
        {
            // Scans from the start on every jump, so the first label with a matching number wins.
            // The index returned is that of the _LABEL instruction itself, and exe passes over it
            // as a no-op because its switch has no case for it.
            for (int pccnt = 0; pccnt < prog.Length; pccnt++)
            {
                vmcode_t code = prog[pccnt];
                if (code.code == CODE._LABEL)
                {
                    if ((short)code.a == no)
                    {
                        return pccnt;
                    }
                }
            }
            // When no label matches, the returned index equals the program length. This ends exe's
            // loop as if the end of the program had been reached.
            return prog.Length;
        }



        //// プログラムコードの実行 on C ================================================
        protected bool exe(vmcode_t[] prog)
        {
            // Jump cases set pccnt and use continue, which skips the increment at the bottom of
            // the loop.
            int pccnt = 0;

            while (pccnt < prog.Length)
            {
                vmcode_t code = prog[pccnt];
                switch (code.code)
                {
                    case CODE._PUSH: //　スタックに積む
                        // An operand kind other than CONST, STRING or CONSTF pushes nothing.
                        if (code.a == TOKEN.CONST)
                        {
                            m_stack.push_int(code.b_i);
                        }
                        else if (code.a == TOKEN.STRING)
                        {
                            m_stack.push_str(code.b_s);
                        }
                        else if (code.a == TOKEN.CONSTF)
                        {
                            m_stack.push_float(code.b_f);
                        }
                        break;

                    // Decrements without a bounds check, unlike pop.
                    case CODE._POP: //　積まれた物を捨てる
                        m_stack.m_sp--;
                        break;

                    case CODE._JMP: //　絶対ジャンプ
                        // The label number is taken from operand A and looked up again on every
                        // execution.
                        pccnt = GetLabelIndex(prog, (short)code.a);
                        continue;

                    // When B is nonzero, a taken jump leaves 1 behind as the result of a
                    // short-circuited expression; _FJMP pushes 0 the same way.
                    case CODE._TJMP: //　真ならジャンプ
                        // The condition is popped whether or not the jump is taken. A jump not
                        // taken leaves nothing extra on the stack.
                        if (btl_actexe.is_true(m_stack.pop()))
                        {
                            if (code.GetB() != 0)
                            {
                                m_stack.push_int(1);
                            }
                            pccnt = GetLabelIndex(prog, (short)code.a);
                            continue;
                        }
                        break;

                    case CODE._FJMP: //　偽ならジャンプ
                        if (!btl_actexe.is_true(m_stack.pop()))
                        {
                            if (code.GetB() != 0)
                            {
                                m_stack.push_int(0);
                            }
                            pccnt = GetLabelIndex(prog, (short)code.a);
                            continue;
                        }
                        break;

                    // 比較演算 ============================
                    case CODE._CMP:
                        // v1 is the right operand, pushed last, and v2 the left. Example: pushing
                        // 3 then 5 and comparing with LT tests 3 < 5 and pushes 1. The result is
                        // always integer 1 or 0.
                        STACKDATA v1, v2;
                        v1 = m_stack.pop();
                        v2 = m_stack.pop();
                        // 二項
                        if (v1.type == TYPE.INT && v2.type == TYPE.INT)
                        {
                            int v1_i = v1.data.integer;
                            int v2_i = v2.data.integer;
                            // 整数
                            switch (code.a)
                            {
                                case TOKEN.EQEQ: m_stack.push_int((v2_i == v1_i) ? 1 : 0); break;
                                case TOKEN.NOTEQ: m_stack.push_int((v2_i != v1_i) ? 1 : 0); break;
                                case TOKEN.LT: m_stack.push_int((v2_i < v1_i) ? 1 : 0); break;
                                case TOKEN.LE: m_stack.push_int((v2_i <= v1_i) ? 1 : 0); break;
                                case TOKEN.GT: m_stack.push_int((v2_i > v1_i) ? 1 : 0); break;
                                case TOKEN.GE: m_stack.push_int((v2_i >= v1_i) ? 1 : 0); break;
                            }
                        }
                        else
                        {
                            // Errors only when both operands are non-numeric; a single string
                            // operand is read through the numeric fields.
                            if ((v1.type != TYPE.FLOAT && v1.type != TYPE.INT) && (v2.type != TYPE.FLOAT && v2.type != TYPE.INT))
                            {
                                btl_actexe.runerror("operand is not number");
                                while (true) ;
                            }
                            // A mixed pair is compared as floats. Example: 2 and 2.0 are EQEQ and
                            // push 1.
                            float v1_f = (v1.type == TYPE.FLOAT) ? v1.data.fraction : v1.data.integer;
                            float v2_f = (v2.type == TYPE.FLOAT) ? v2.data.fraction : v2.data.integer;
                            // float
                            switch (code.a)
                            {
                                // Float equality is exact, so values that differ only by rounding
                                // compare unequal.
                                case TOKEN.EQEQ: m_stack.push_int((v2_f == v1_f) ? 1 : 0); break;
                                case TOKEN.NOTEQ: m_stack.push_int((v2_f != v1_f) ? 1 : 0); break;
                                case TOKEN.LT: m_stack.push_int((v2_f < v1_f) ? 1 : 0); break;
                                case TOKEN.LE: m_stack.push_int((v2_f <= v1_f) ? 1 : 0); break;
                                case TOKEN.GT: m_stack.push_int((v2_f > v1_f) ? 1 : 0); break;
                                case TOKEN.GE: m_stack.push_int((v2_f >= v1_f) ? 1 : 0); break;
                            }
                        }
                        break;

                    //====二項演算 ===========================
                    case CODE._ADD: //足し算
                        STACKDATA a1, a2;
                        // a1 is the right operand, but addition gives the same result in either
                        // order.
                        a1 = m_stack.pop();
                        a2 = m_stack.pop();
                        if ((a1.type != TYPE.INT && a1.type != TYPE.FLOAT) && (a2.type != TYPE.INT && a2.type != TYPE.FLOAT))
                        {
                            btl_actexe.runerror("operand is not number");
                            while (true) ;
                        }
                        // Integer arithmetic is unchecked, so int overflow wraps around.
                        if (a1.type == TYPE.INT && a2.type == TYPE.INT)
                        {
                            m_stack.push_int(a1.data.integer + a2.data.integer);
                        }
                        else
                        {
                            // One float operand makes the result a float. Example: 2 + 0.5 pushes
                            // the float 2.5.
                            float a1_f = a1.type == TYPE.FLOAT ? a1.data.fraction : a1.data.integer;
                            float a2_f = a2.type == TYPE.FLOAT ? a2.data.fraction : a2.data.integer;
                            m_stack.push_float(a1_f + a2_f);
                        }
                        break;

                    case CODE._SUB: //引き算
                        STACKDATA s1, s2;
                        // s1 is the right operand, so pushing 10 then 3 gives 10 - 3 = 7.
                        s1 = m_stack.pop();
                        s2 = m_stack.pop();
                        if ((s1.type != TYPE.INT && s1.type != TYPE.FLOAT) && (s2.type != TYPE.INT && s2.type != TYPE.FLOAT))
                        {
                            btl_actexe.runerror("operand is not number");
                            while (true) ;
                        }
                        if (s1.type == TYPE.INT && s2.type == TYPE.INT)
                        {
                            m_stack.push_int(s2.data.integer - s1.data.integer);
                        }
                        else
                        {
                            float s1_f = s1.type == TYPE.FLOAT ? s1.data.fraction : s1.data.integer;
                            float s2_f = s2.type == TYPE.FLOAT ? s2.data.fraction : s2.data.integer;
                            m_stack.push_float(s2_f - s1_f);
                        }
                        break;

                    case CODE._MUL: //掛け算
                        STACKDATA m1, m2;
                        m1 = m_stack.pop();
                        m2 = m_stack.pop();
                        if ((m1.type != TYPE.INT && m1.type != TYPE.FLOAT) && (m2.type != TYPE.INT && m2.type != TYPE.FLOAT))
                        {
                            btl_actexe.runerror("operand is not number");
                            while (true) ;
                        }
                        if (m1.type == TYPE.INT && m2.type == TYPE.INT)
                        {
                            // Integer products wrap in the same way as the integer sums above.
                            m_stack.push_int(m1.data.integer * m2.data.integer);
                        }
                        else
                        {
                            float m1_f = m1.type == TYPE.FLOAT ? m1.data.fraction : m1.data.integer;
                            float m2_f = m2.type == TYPE.FLOAT ? m2.data.fraction : m2.data.integer;
                            m_stack.push_float(m1_f * m2_f);
                        }
                        break;

                    case CODE._DIV: //割り算
                        STACKDATA d1, d2;
                        // d1 is the divisor, pushed last, and d2 the dividend.
                        d1 = m_stack.pop();
                        d2 = m_stack.pop();
                        if ((d1.type != TYPE.INT && d1.type != TYPE.FLOAT) && (d2.type != TYPE.INT && d2.type != TYPE.FLOAT))
                        {
                            btl_actexe.runerror("operand is not number");
                            while (true) ;
                        }
                        // Integer division truncates toward zero, so 7/2 gives 3 and -7/2 gives
                        // -3. Dividing by integer 0 throws DivideByZeroException, because
                        // divby0error is not called here.
                        if (d1.type == TYPE.INT && d2.type == TYPE.INT)
                        {
                            m_stack.push_int(d2.data.integer / d1.data.integer);
                        }
                        else
                        {
                            float d1_f = d1.type == TYPE.FLOAT ? d1.data.fraction : d1.data.integer;
                            float d2_f = d2.type == TYPE.FLOAT ? d2.data.fraction : d2.data.integer;
                            // Float division by zero gives infinity, or NaN for 0/0, and raises no
                            // error.
                            m_stack.push_float(d2_f / d1_f);
                        }
                        break;

                    case CODE._MOD: //割ったときの余り
                        // The divisor is popped first and checked for 0 before the dividend is
                        // popped. C# % keeps the dividend's sign: -7 % 3 gives -1.
                        int mod_e = btl_actexe.chk_int(m_stack.pop(), "");
                        if (mod_e == 0)
                        {
                            btl_actexe.modby0error();
                        }
                        // Both operands must be integers; chk_int calls runerror otherwise.
                        // Example: pushing 7 then 3 gives 7 % 3 = 1.
                        m_stack.push_int(btl_actexe.chk_int(m_stack.pop(), "") % mod_e);
                        break;

                    case CODE._AND_: //ビットごとのand
                        // Both operands must be integers. The pop order does not matter for AND or
                        // OR.
                        m_stack.push_int(btl_actexe.chk_int(m_stack.pop(), "") & btl_actexe.chk_int(m_stack.pop(), ""));
                        break;

                    case CODE._OR: //bitごとのor
                        m_stack.push_int(btl_actexe.chk_int(m_stack.pop(), "") | btl_actexe.chk_int(m_stack.pop(), ""));
                        break;


                    //------------正負反転 ----------------
                    case CODE._INVT: //単項
                        STACKDATA i = m_stack.pop();
                        switch (i.type)
                        {
                            case TYPE.INT:
                                // The type is kept: an int stays an int and a float stays a float.
                                m_stack.push_int(i.data.integer * -1);
                                break;
                            case TYPE.FLOAT:
                                m_stack.push_float(i.data.fraction * -1);
                                break;
                            default:
                                btl_actexe.runerror("operand is not number");
                                while (true) ;
                        }
                        break;

                    case CODE._NOT: //論理not
                        STACKDATA bx = m_stack.pop();
                        if (bx.type == TYPE.INT)
                        {
                            // Pushes 1 only for integer 0. A float operand goes to runerror here,
                            // although is_true accepts floats.
                            m_stack.push_int((bx.data.integer == 0) ? 1 : 0);
                        }
                        else
                        {
                            btl_actexe.runerror("整数でないオペランド");
                            while (true) ;
                        }
                        break;


                    //整数型、実数型のキャスト


                    case CODE._ITOF: //整数型から実数型へのキャスト
                        STACKDATA cast = m_stack.pop();
                        switch (cast.type)
                        {
                            case TYPE.INT:
                                // A float operand passes through unchanged, so applying _ITOF
                                // twice has no further effect.
                                m_stack.push_float(cast.data.integer);
                                break;
                            case TYPE.FLOAT:
                                m_stack.push_float(cast.data.fraction);
                                break;
                            default:
                                btl_actexe.runerror("operand is not number");
                                while (true) ;
                        }
                        break;



                    case CODE._FTOI: //実数型から整数型へのキャスト
                        STACKDATA c2 = m_stack.pop();
                        switch (c2.type)
                        {
                            case TYPE.INT:
                                m_stack.push_int(c2.data.integer);
                                break;
                            case TYPE.FLOAT:
                                // The cast truncates toward zero: 2.9 gives 2 and -2.9 gives -2.
                                m_stack.push_int((int)c2.data.fraction);
                                break;
                            default:
                                btl_actexe.runerror("operand is not number");
                                while (true) ;
                        }
                        break;


                    //スクリプトの終了

                    case CODE._END:
                        // Reaching the end of the array without _END or _EXIT returns true but
                        // leaves m_end_flag false.
                        m_end_flag = true;
                        return (true);


                    // 外部関数呼び出し
                    case CODE._EXT_CALL:
                        // Operand A carries the argument count and B the call number.
                        ext_call(((short)code.a), (EXC_E)code.b_i);
                        break;


                    case CODE._EXIT:
                        // Ends execution with the same effect as _END.
                        m_end_flag = true;
                        return true;
                }
                pccnt++;
            }
            // Reached only by running past the last instruction or jumping to a missing label;
            // m_end_flag stays false.
            return (true);
        }


        /// <summary>
        /// The last matching entry in the table wins. m_sp is lowered to the first argument's slot
        /// plus one, so one slot is left for the result. Example: with m_sp 10 and 3 arguments, sp
        /// is 8.
        /// </summary>
        protected void ext_call(int arg_num, EXC_E call_no)
        {
            EXT_CALL_INFO info = null;
            // The loop does not stop at a match. An entry without a delegate can still match and
            // is then treated as not found.
            foreach (EXT_CALL_INFO t in m_ext_call_info)
            {
                if (call_no == t.m_call_no)
                {
                    info = t;
                }
            }

            // With zero arguments, sp is one above the old m_sp. Example: m_sp 10 gives sp 11, and
            // ret_int then writes slot 10, so the result is pushed as a new value.
            int sp = m_stack.m_sp - arg_num + 1;
            m_stack.m_sp = sp;

            // With no function found, the argument slots are dropped and 0 stands in as the
            // result.
            if (!info || info.m_call_func == null)
            {
                btl_act.Log(string.Format("not found callno={0}", call_no), true);                    
                m_stack.ret_int(0);    // ０を返しておく
            }
            else
            {
                EXT_CALL_ARG arg = new EXT_CALL_ARG();
                arg.arg_num = arg_num;
                arg.pstack = m_stack;
                // Whatever object run received is passed through unchanged to every external call
                // made during that run.
                arg.param = m_ext_call_param;

                BattleDebug.Log(string.Format("btl_actexe : ext_call()  func = {0}\n", info.m_call_no));
                // The delegate reads its arguments with pop_* indexes 0 to arg_num - 1 and answers
                // through ret_int or ret_float. Its return value is discarded.
                info.m_call_func(arg);
            }
            // A function that does not leave m_sp at sp, for example one that never calls ret_int,
            // is logged but not corrected.
            if (m_stack.m_sp != sp)
            {
                BattleDebug.LogError(string.Format("stack pointer error callno={0}!!!\n", call_no));
            }
            return ;
        }
    }
}
