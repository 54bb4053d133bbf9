/*
 * Interprets compiled script bytecode on a value stack. Load sizes the value and call stacks,
 * parses the program through Reload and reserves the global slots; Run then finds a program's
 * entry function, builds its frame and hands control to Execute. Execute steps through
 * mScript.mCode one instruction at a time, and CallFunc and ReturnFunc save and restore the frame
 * base, function and code position in mCallStack. A program can stop partway, at a suspend, at an
 * external call that asks to retry, or at a skip point, and leaves mCodePos where Resume later
 * picks it up. External calls go through ExtFunc to the ScriptFunction given by SetExtFunc, and an
 * optional debug list of named calls is published through ScriptFunc.EventName.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RunScript
{
    public const int RETRY_NONE = 0;
    public const int RETRY_USE = 1;

    /// <summary>
    /// Parsed program from Reload; Execute and Run read its mCode, mFunc, mTable, mHead and mStr
    /// tables.
    /// </summary>
    protected ScriptCmd mScript;
    protected ScriptStack mStack;
    /// <summary>
    /// Stack position just past the global slots, set by Load. Run resets the stack to it, so
    /// globals persist across runs while each run's frame starts fresh.
    /// </summary>
    protected int mStackBase;
    /// <summary>
    /// Index of the first global slot. Load keeps it at 0, so global variable a lives at slot a.
    /// </summary>
    protected int mStackGlobal;
    /// <summary>
    /// Base index of the current function's frame. Local variable a is slot mStackLocal + a, and
    /// the arguments occupy the first narg slots.
    /// </summary>
    protected int mStackLocal;
    /// <summary>
    /// Saved caller state, one entry per active call. mCallStackNum is the number of entries in
    /// use, and the length fixed by Load caps the call depth.
    /// </summary>
    protected CALLSTACK[] mCallStack;
    protected int mCallStackNum;
    /// <summary>
    /// Index into mScript.mFunc of the running function, or -1 when none is selected.
    /// </summary>
    protected int mFuncPos;
    /// <summary>
    /// Index of the next instruction in mScript.mCode. A value of -1 means no program is loaded,
    /// and Run and Resume then return early.
    /// </summary>
    protected int mCodePos;
    public ScriptFunction mExtFunc;
    /// <summary>
    /// Set when the program reaches _EXIT or a top-level _RET. Run reports it as 0, and IsEnd
    /// returns it.
    /// </summary>
    protected bool mEndFlag;
    /// <summary>
    /// While set, jumps, external calls and suspends are passed over until the next _SKIP_POINT
    /// clears it.
    /// </summary>
    protected bool mSkipFlag;
    /// <summary>
    /// Written by the external function through ExtFunc's ref argument. A nonzero value means that
    /// call wants to run again, and only Run sets it back to 0.
    /// </summary>
    protected int mRetry;
    /// <summary>
    /// Counts _SUSPEND hits in battle mode within the current Execute call; Execute resets it on
    /// entry.
    /// </summary>
    protected int mSuspendCnt;
    /// <summary>
    /// Call depth, counted only when DebugDefs.SCRIPT_SHOW_EVENT_NAME is set. Each debug name entry
    /// is tagged with the depth current when it was added.
    /// </summary>
    protected int mDbgCallNum;
    private List<DBG_FUNCNAME> mDbgFuncName = new List<DBG_FUNCNAME>();

    /// <summary>
    /// mCodePos starts at -1, so Run and Resume return early until Load has run.
    /// </summary>
    public RunScript()
    {
        mStack = null;
        mStackGlobal = 0;
        mStackLocal = 0;
        mCallStack = null;
        mCallStackNum = 0;
        mFuncPos = -1;
        mCodePos = -1;
    }

    /// <summary>
    /// Clears the debug call list and the depth counter at the start of each Run.
    /// </summary>
    protected void DbgInit()
    {
        mDbgCallNum = 0;
        mDbgFuncName.Clear();
        mDbgFuncName.TrimExcess();
    }

    /// <summary>
    /// Reads three consecutive stack values: a string, trimmed to start at its first "map" when
    /// present, then a second string and an int. It records them as one line tagged with the
    /// current call depth. Example: "x/map01", "talk", 3 gives the line "map01 (talk : 3)".
    /// </summary>
    protected void DbgAddFunc(ScriptStack stack)
    {
        string name1 = ScriptFunc.GetStackString(stack++);
        int startIndex = name1.IndexOf("map");
        if (startIndex != -1) {
            name1 = name1.Substring(startIndex);
        }
        string name2 = ScriptFunc.GetStackString(stack++);
        int num = ScriptFunc.GetStackInt(stack++);
        mDbgFuncName.Add(new DBG_FUNCNAME(mDbgCallNum, name1 + " (" + name2 + " : " + num + ")"));
        DbgShowFuncName();
    }

    /// <summary>
    /// Removes the newest entry only if it was added at the current depth, so returning from a call
    /// that registered no name leaves the list alone.
    /// </summary>
    protected void DbgSubFunc()
    {
        int index = mDbgFuncName.Count - 1;
        if (index >= 0 && mDbgFuncName[index].mId == mDbgCallNum) {
            mDbgFuncName.RemoveAt(index);
            DbgShowFuncName();
        }
    }

    /// <summary>
    /// Joins the names oldest first, one per line, and publishes the text and its line count. An
    /// empty list gives an empty string and a count of 0.
    /// </summary>
    protected void DbgShowFuncName()
    {
        int count = mDbgFuncName.Count;
        string str = string.Empty;
        for (int index = 0; index < count; ++index) {
            if (index != 0) {
                str += "\n";
            }
            str += mDbgFuncName[index].mName;
        }

        ScriptFunc.EventNameLine = count;
        ScriptFunc.EventName = str;
    }

    /// <summary>
    /// Saves the caller's function, code position and frame base, builds the callee frame over the
    /// arguments already on the stack, and returns the callee's first code index. The saved
    /// position is mCodePos, which holds the _CALL instruction itself, so the caller continues
    /// after it once the loop advances.
    /// </summary>
    protected int CallFunc(int func_next, int code)
    {
        // The check comes before any write, so a full call stack throws instead of indexing past
        // the array.
        if (mCallStack.Length <= mCallStackNum) {
            throw new ScriptAssertException("Script:Subroutine call overflow !!");
        }
        if (DebugDefs.SCRIPT_SHOW_EVENT_NAME) {
            ++mDbgCallNum;
        }
        mCallStack[mCallStackNum].func = mFuncPos;
        mCallStack[mCallStackNum].code = mCodePos;
        mCallStack[mCallStackNum].stack = mStackLocal;
        ++mCallStackNum;
        // The callee's arguments become its first narg locals. Example: position 20, narg 2 and
        // framesize 5 give base 18 and a new position of 23, and slots 20 to 22 go to Init as the
        // non-argument locals.
        mStackLocal = mStack.GetPos() - mScript.mFunc[func_next].narg;
        mStack.SetPos(mStackLocal + mScript.mFunc[func_next].framesize);
        mFuncPos = func_next;
        mStack.Init(mStackLocal + mScript.mFunc[mFuncPos].narg, mScript.mFunc[mFuncPos].framesize - mScript.mFunc[mFuncPos].narg);
        return mScript.mFunc[mFuncPos].code;
    }

    /// <summary>
    /// Pops one call-stack entry, restores the caller's frame base and function, and returns the
    /// saved _CALL position for Execute to step past. The caller must already have cut the stack
    /// back to the callee's frame base, because mStackLocal is overwritten here.
    /// </summary>
    protected int ReturnFunc()
    {
        // The debug name registered at this depth is dropped before the depth counter falls.
        if (DebugDefs.SCRIPT_SHOW_EVENT_NAME) {
            DbgSubFunc();
            --mDbgCallNum;
            if (mDbgCallNum < 0) {
                throw new ScriptAssertException("Script:Return func call overflow !!");
            }
        }
        --mCallStackNum;
        mStackLocal = mCallStack[mCallStackNum].stack;
        mFuncPos = mCallStack[mCallStackNum].func;
        return mCallStack[mCallStackNum].code;
    }

    /// <summary>
    /// Calls an external function by id. Of the n values starting at stack index stack, the first
    /// is the id and the remaining n - 1 are its arguments. It throws when the id is unknown or the
    /// function reports failure, and returns true when the call left mRetry nonzero.
    /// </summary>
    protected bool ExtFunc(int stack, int n, object obj)
    {
        // Reads through a clone positioned at stack; Inc then moves that clone past the id.
        ScriptStack stack1 = mStack.CloneVal(stack);
        int id = stack1.GetInt();
        if (mExtFunc.IsExist(id)) {
            stack1.Inc();
            // With event names enabled, a call with id 673 also registers the name taken from its
            // first three arguments.
            if (DebugDefs.SCRIPT_SHOW_EVENT_NAME && id == 673) {
                DbgAddFunc(stack1);
            }
            if (!mExtFunc.Function(id, stack1, n - 1, ref mRetry, obj)) {
                throw new ScriptAssertException("Script:illegal function call ext " + id);
            }
        } else {
            throw new ScriptAssertException("Script:not found ext " + id);
        }
        return mRetry != 0;
    }

    /// <summary>
    /// Main interpreter loop, running instructions from code_start_pos until one of them returns.
    /// Each case ends with break so the ++mCodePos at the bottom advances, while taken jumps use
    /// continue to land exactly on their target. It returns on _EXIT, a top-level _RET, a taken
    /// suspend, a skip point reached while skipping, or an external call that asks to retry.
    /// </summary>
    protected void Execute(int code_start_pos, object obj)
    {
        // The suspend counter restarts on every entry, including each Resume.
        mSuspendCnt = 0;
        mCodePos = code_start_pos;
        while (true) {
            switch (mScript.mCode[mCodePos].code) {
                case SCRIPTFUNC_TYPE._LABEL:
                    break;
                // Pushes a variable's value. Operand b picks the kind, and a is the slot offset
                // from the local or global base.
                case SCRIPTFUNC_TYPE._LOAD:
                    switch ((SCRIPTVAR_TYPE)mScript.mCode[mCodePos].b) {
                        case SCRIPTVAR_TYPE.VARTYPE_VAR:
                            mStack.PushStack(mStack.Ref(mStackLocal + mScript.mCode[mCodePos].a));
                            break;
                        case SCRIPTVAR_TYPE.VARTYPE_GVAR:
                            mStack.PushStack(mStack.Ref(mStackGlobal + mScript.mCode[mCodePos].a));
                            break;
                        case SCRIPTVAR_TYPE.VARTYPE_ARRAY:
                            // Array element: the index was pushed before this instruction and is
                            // popped here. Example: local base 18, a = 4 and index 2 read slot 24.
                            mStack.PushStack(mStack.Ref(mStackLocal + mScript.mCode[mCodePos].a + mStack.Pop().GetInt()));
                            break;
                        case SCRIPTVAR_TYPE.VARTYPE_REFER:
                            // Reference: the local slot holds a stack index, and the popped index
                            // is added to it to reach the element.
                            mStack.PushStack(mStack.Ref(mStack.Ref(mStackLocal + mScript.mCode[mCodePos].a).GetStackIdx() + mStack.Pop().GetInt()));
                            break;
                        case SCRIPTVAR_TYPE.VARTYPE_FVAR:
                            // Each float kind first retags the slot as float through PtrCast, then
                            // pushes it like its integer counterpart.
                            mStack.PtrCast(mStackLocal + mScript.mCode[mCodePos].a, SCRIPT_DATA_TYPE.TYPE_FLOAT);
                            mStack.PushStack(mStack.Ref(mStackLocal + mScript.mCode[mCodePos].a));
                            break;
                        case SCRIPTVAR_TYPE.VARTYPE_GFVAR:
                            mStack.PtrCast(mStackGlobal + mScript.mCode[mCodePos].a, SCRIPT_DATA_TYPE.TYPE_FLOAT);
                            mStack.PushStack(mStack.Ref(mStackGlobal + mScript.mCode[mCodePos].a));
                            break;
                        case SCRIPTVAR_TYPE.VARTYPE_FARRAY: {
                            int a = mStack.Pop().GetInt();
                            mStack.PtrCast(mStackLocal + mScript.mCode[mCodePos].a + a, SCRIPT_DATA_TYPE.TYPE_FLOAT);
                            mStack.PushStack(mStack.Ref(mStackLocal + mScript.mCode[mCodePos].a + a));
                            break;
                        }
                        case SCRIPTVAR_TYPE.VARTYPE_FREFER: {
                            int a = mStack.Pop().GetInt();
                            int idx = mStack.Ref(mStackLocal + mScript.mCode[mCodePos].a).GetStackIdx() + a;
                            mStack.PtrCast(idx, SCRIPT_DATA_TYPE.TYPE_FLOAT);
                            mStack.PushStack(mStack.Ref(idx));
                            break;
                        }
                    }
                    break;
                // Pushes a slot index instead of a value, as the target for a following _ASGN. The
                // float kinds share the integer paths because only the index is needed.
                case SCRIPTFUNC_TYPE._ADDR:
                    switch ((SCRIPTVAR_TYPE)mScript.mCode[mCodePos].b) {
                        case SCRIPTVAR_TYPE.VARTYPE_VAR:
                        case SCRIPTVAR_TYPE.VARTYPE_FVAR:
                            mStack.PushStackIdx(mStackLocal + mScript.mCode[mCodePos].a);
                            break;
                        case SCRIPTVAR_TYPE.VARTYPE_GVAR:
                        case SCRIPTVAR_TYPE.VARTYPE_GFVAR:
                            mStack.PushStackIdx(mStackGlobal + mScript.mCode[mCodePos].a);
                            break;
                        case SCRIPTVAR_TYPE.VARTYPE_ARRAY:
                        case SCRIPTVAR_TYPE.VARTYPE_FARRAY:
                            mStack.PushStackIdx(mStackLocal + mScript.mCode[mCodePos].a + mStack.Pop().GetInt());
                            break;
                        case SCRIPTVAR_TYPE.VARTYPE_REFER:
                        case SCRIPTVAR_TYPE.VARTYPE_FREFER:
                            mStack.PushStackIdx(mStack.Ref(mStackLocal + mScript.mCode[mCodePos].a).GetStackIdx() + mStack.Pop().GetInt());
                            break;
                    }
                    break;
                // Pops the value, then the address below it, and stores the value with the setter
                // that matches its type. The value is pushed back so the assignment itself yields
                // it. Any type other than int, float or string throws.
                case SCRIPTFUNC_TYPE._ASGN: {
                    ScriptStackData script_stack_data1 = mStack.Pop();
                    mStack.Pop();
                    switch (script_stack_data1.GetStackType()) {
                        case SCRIPT_DATA_TYPE.TYPE_INT:
                            mStack.SetStackPtrInt(script_stack_data1.GetInt());
                            break;
                        case SCRIPT_DATA_TYPE.TYPE_FLOAT:
                            mStack.SetStackPtrFloat(script_stack_data1.GetFloat());
                            break;
                        case SCRIPT_DATA_TYPE.TYPE_STR:
                            mStack.SetStackPtrStrIdx(script_stack_data1.GetStrIdx());
                            break;
                        default:
                            throw new ScriptAssertException("Script:Invalid data type:[" + script_stack_data1.GetStackType() + "]");
                    }
                    mStack.PushStack(script_stack_data1);
                    break;
                }
                // Pushes a constant taken from operand b, with a picking the kind. For CONSTF, b
                // is converted by ScriptCmd.PtrCast2Float; for STRING, b is pushed as an index
                // into the string list.
                case SCRIPTFUNC_TYPE._PUSH:
                    switch ((SCRIPTPUSH_TYPE)mScript.mCode[mCodePos].a) {
                        case SCRIPTPUSH_TYPE.CONST:
                            mStack.PushInt(mScript.mCode[mCodePos].b);
                            break;
                        case SCRIPTPUSH_TYPE.CONSTF:
                            mStack.PushFloat(ScriptCmd.PtrCast2Float(mScript.mCode[mCodePos].b));
                            break;
                        case SCRIPTPUSH_TYPE.STRING:
                            mStack.PushStrIdx(mScript.mCode[mCodePos].b);
                            break;
                    }
                    break;
                case SCRIPTFUNC_TYPE._POP:
                    mStack.Pop();
                    break;
                // While skipping, the jump is not taken and execution falls through to the next
                // instruction.
                case SCRIPTFUNC_TYPE._JMP:
                    if (!mSkipFlag) {
                        mCodePos = mScript.mCode[mCodePos].a;
                        continue;
                    }
                    break;
                // Pops the condition and jumps to a when it is true. With b nonzero, the true
                // value is pushed back so it remains as the expression result at the target. While
                // skipping, nothing is popped.
                case SCRIPTFUNC_TYPE._TJMP:
                    if (!mSkipFlag && mStack.Pop().GetBool()) {
                        if (mScript.mCode[mCodePos].b != 0) {
                            mStack.PushBool(true);
                        }
                        mCodePos = mScript.mCode[mCodePos].a;
                        continue;
                    }
                    break;
                // Mirror of _TJMP: it jumps when the popped condition is false, and pushes false
                // back when b is nonzero.
                case SCRIPTFUNC_TYPE._FJMP:
                    if (!mSkipFlag && !mStack.Pop().GetBool()) {
                        if (mScript.mCode[mCodePos].b != 0) {
                            mStack.PushBool(false);
                        }
                        mCodePos = mScript.mCode[mCodePos].a;
                        continue;
                    }
                    break;
                // The top value is the right operand and the one below it the left, so LT pushes
                // left < right. Two ints compare exactly; any other pair compares as floats using
                // a = right - left.
                case SCRIPTFUNC_TYPE._CMP: {
                    ScriptStackData script_stack_data2 = mStack.Pop();
                    ScriptStackData script_stack_data3 = mStack.Pop();
                    if (script_stack_data2.GetStackType() == SCRIPT_DATA_TYPE.TYPE_INT && script_stack_data3.GetStackType() == SCRIPT_DATA_TYPE.TYPE_INT) {
                        switch ((SCRIPTPUSH_TYPE)mScript.mCode[mCodePos].a) {
                            case SCRIPTPUSH_TYPE.EQEQ:
                                mStack.PushBool(script_stack_data2.GetInt() == script_stack_data3.GetInt());
                                break;
                            case SCRIPTPUSH_TYPE.NOTEQ:
                                mStack.PushBool(script_stack_data2.GetInt() != script_stack_data3.GetInt());
                                break;
                            case SCRIPTPUSH_TYPE.LT:
                                mStack.PushBool(script_stack_data3.GetInt() < script_stack_data2.GetInt());
                                break;
                            case SCRIPTPUSH_TYPE.LE:
                                mStack.PushBool(script_stack_data3.GetInt() <= script_stack_data2.GetInt());
                                break;
                            case SCRIPTPUSH_TYPE.GT:
                                mStack.PushBool(script_stack_data3.GetInt() > script_stack_data2.GetInt());
                                break;
                            case SCRIPTPUSH_TYPE.GE:
                                mStack.PushBool(script_stack_data3.GetInt() >= script_stack_data2.GetInt());
                                break;
                            default:
                                throw new ScriptAssertException("Script:Invalid cmp type : " + (SCRIPTPUSH_TYPE)mScript.mCode[mCodePos].a);
                        }
                    } else {
                        // Float comparisons treat a difference smaller than 1.401298E-22f as
                        // equal. Example: left 2.0 and right 3.0 give a = 1.0, so LT pushes true
                        // and GE pushes false.
                        float a = script_stack_data2.GetFloat() - script_stack_data3.GetFloat();
                        switch ((SCRIPTPUSH_TYPE)mScript.mCode[mCodePos].a) {
                            case SCRIPTPUSH_TYPE.EQEQ:
                                mStack.PushBool(Mathf.Abs(a) < 1.401298E-22f);
                                break;
                            case SCRIPTPUSH_TYPE.NOTEQ:
                                mStack.PushBool(Mathf.Abs(a) > 1.401298E-22f);
                                break;
                            case SCRIPTPUSH_TYPE.LT:
                                mStack.PushBool(a > 0.0f);
                                break;
                            case SCRIPTPUSH_TYPE.LE:
                                mStack.PushBool(a > -1.401298E-22f);
                                break;
                            case SCRIPTPUSH_TYPE.GT:
                                mStack.PushBool(a < 0.0f);
                                break;
                            case SCRIPTPUSH_TYPE.GE:
                                mStack.PushBool(a < 1.401298E-22f);
                                break;
                            default:
                                throw new ScriptAssertException("Script:Invalid cmp type : " + (SCRIPTPUSH_TYPE)mScript.mCode[mCodePos].a);
                        }
                    }
                    break;
                }
                // Uses the same operand order as _CMP: after pushes of 5 then 3, _SUB yields 5 - 3
                // = 2. A result stays int only when both operands are int; otherwise both are read
                // as floats.
                case SCRIPTFUNC_TYPE._ADD: {
                    ScriptStackData script_stack_data2 = mStack.Pop();
                    ScriptStackData script_stack_data3 = mStack.Pop();
                    if (script_stack_data2.GetStackType() == SCRIPT_DATA_TYPE.TYPE_INT && script_stack_data3.GetStackType() == SCRIPT_DATA_TYPE.TYPE_INT) {
                        mStack.PushInt(script_stack_data3.GetInt() + script_stack_data2.GetInt());
                        break;
                    }
                    mStack.PushFloat(script_stack_data3.GetFloat() + script_stack_data2.GetFloat());
                    break;
                }
                case SCRIPTFUNC_TYPE._SUB: {
                    ScriptStackData script_stack_data2 = mStack.Pop();
                    ScriptStackData script_stack_data3 = mStack.Pop();
                    if (script_stack_data2.GetStackType() == SCRIPT_DATA_TYPE.TYPE_INT && script_stack_data3.GetStackType() == SCRIPT_DATA_TYPE.TYPE_INT) {
                        mStack.PushInt(script_stack_data3.GetInt() - script_stack_data2.GetInt());
                        break;
                    }
                    mStack.PushFloat(script_stack_data3.GetFloat() - script_stack_data2.GetFloat());
                    break;
                }
                case SCRIPTFUNC_TYPE._MUL: {
                    ScriptStackData script_stack_data2 = mStack.Pop();
                    ScriptStackData script_stack_data3 = mStack.Pop();
                    if (script_stack_data2.GetStackType() == SCRIPT_DATA_TYPE.TYPE_INT && script_stack_data3.GetStackType() == SCRIPT_DATA_TYPE.TYPE_INT) {
                        mStack.PushInt(script_stack_data3.GetInt() * script_stack_data2.GetInt());
                        break;
                    }
                    mStack.PushFloat(script_stack_data3.GetFloat() * script_stack_data2.GetFloat());
                    break;
                }
                case SCRIPTFUNC_TYPE._DIV: {
                    ScriptStackData script_stack_data2 = mStack.Pop();
                    ScriptStackData script_stack_data3 = mStack.Pop();
                    // Int division truncates and throws on a zero divisor. A float divisor whose
                    // magnitude is under the tolerance also throws. Example: 7 / 2 pushes 3, while
                    // 7.0 / 2 takes the float path and pushes 3.5.
                    if (script_stack_data2.GetStackType() == SCRIPT_DATA_TYPE.TYPE_INT && script_stack_data3.GetStackType() == SCRIPT_DATA_TYPE.TYPE_INT) {
                        if (script_stack_data2.GetInt() == 0) {
                            throw new ScriptAssertException("Script:Divide By Zero");
                        } else {
                            mStack.PushInt(script_stack_data3.GetInt()/script_stack_data2.GetInt());
                            break;
                        }
                    }
                    if (Mathf.Abs(script_stack_data2.GetFloat()) < 1.401298E-22f) {
                        throw new ScriptAssertException("Script:Divide By Zero");
                    }
                    mStack.PushFloat(script_stack_data3.GetFloat() / script_stack_data2.GetFloat());
                    break;
                }
                // Both operands are read as ints whatever their type, and the result's sign
                // follows C#'s %, so -7 % 3 gives -1.
                case SCRIPTFUNC_TYPE._MOD: {
                    ScriptStackData script_stack_data2 = mStack.Pop();
                    ScriptStackData script_stack_data3 = mStack.Pop();
                    if (script_stack_data2.GetInt() == 0) {
                        throw new ScriptAssertException("Script:Divide By Zero");
                    }
                    mStack.PushInt(script_stack_data3.GetInt()%script_stack_data2.GetInt());
                    break;
                }
                // Bitwise and, computed on the int readings of both operands.
                case SCRIPTFUNC_TYPE._AND_: {
                    ScriptStackData script_stack_data2 = mStack.Pop();
                    ScriptStackData script_stack_data3 = mStack.Pop();
                    mStack.PushInt(script_stack_data3.GetInt() & script_stack_data2.GetInt());
                    break;
                }
                // Bitwise or, computed on the int readings of both operands.
                case SCRIPTFUNC_TYPE._OR: {
                    ScriptStackData script_stack_data2 = mStack.Pop();
                    ScriptStackData script_stack_data3 = mStack.Pop();
                    mStack.PushInt(script_stack_data3.GetInt() | script_stack_data2.GetInt());
                    break;
                }
                // Negation keeps the operand's type; strings and other types throw.
                case SCRIPTFUNC_TYPE._INVT: {
                    ScriptStackData script_stack_data2 = mStack.Pop();
                    if (script_stack_data2.GetStackType() == SCRIPT_DATA_TYPE.TYPE_INT) {
                        mStack.PushInt(-script_stack_data2.GetInt());
                        break;
                    }
                    if (script_stack_data2.GetStackType() == SCRIPT_DATA_TYPE.TYPE_FLOAT) {
                        mStack.PushFloat(-script_stack_data2.GetFloat());
                        break;
                    }
                    throw new ScriptAssertException("Script:Type Miss Match !!");
                }
                // Sine and cosine read the operand as a float in radians, as Mathf expects, and
                // push a float.
                case SCRIPTFUNC_TYPE._SIN:
                    mStack.PushFloat(Mathf.Sin(mStack.Pop().GetFloat()));
                    break;
                case SCRIPTFUNC_TYPE._COS:
                    mStack.PushFloat(Mathf.Cos(mStack.Pop().GetFloat()));
                    break;
                // Logical not accepts only ints and pushes its result as a bool.
                case SCRIPTFUNC_TYPE._NOT: {
                    ScriptStackData script_stack_data2 = mStack.Pop();
                    if (script_stack_data2.GetStackType() == SCRIPT_DATA_TYPE.TYPE_INT) {
                        mStack.PushBool(!script_stack_data2.GetBool());
                        break;
                    }
                    throw new ScriptAssertException("Script:Type Miss Match !!");
                }
                // Conversion relies on the stack value's own GetFloat and GetInt to change its
                // representation.
                case SCRIPTFUNC_TYPE._ITOF: {
                    ScriptStackData script_stack_data2 = mStack.Pop();
                    mStack.PushFloat(script_stack_data2.GetFloat());
                    break;
                }
                case SCRIPTFUNC_TYPE._FTOI: {
                    ScriptStackData script_stack_data2 = mStack.Pop();
                    mStack.PushInt(script_stack_data2.GetInt());
                    break;
                }
                // Prints the top a values in push order. The position is cut back first, but the
                // values are still read from their slots through Ref. Example: a = 2 with 1 then
                // 2.5 pushed logs "Script Print:12.5".
                case SCRIPTFUNC_TYPE._PRNT: {
                    int a1 = mStack.GetPos() - mScript.mCode[mCodePos].a;
                    mStack.SetPos(a1);
                    string message = string.Empty;
                    for (int index = 0; index < mScript.mCode[mCodePos].a; ++index) {
                        ScriptStackData script_stack_data2 = mStack.Ref(a1 + index);
                        switch (script_stack_data2.GetStackType()) {
                            case SCRIPT_DATA_TYPE.TYPE_INT:
                                message += script_stack_data2.GetInt();
                                break;
                            case SCRIPT_DATA_TYPE.TYPE_FLOAT:
                                message += script_stack_data2.GetFloat();
                                break;
                            case SCRIPT_DATA_TYPE.TYPE_STR:
                                message += mScript.mStr[script_stack_data2.GetStrIdx()];
                                break;
                            default:
                                Debug.Log("Script Print:Other(Skip)");
                                break;
                        }
                    }
                    Debug.Log("Script Print:" + message);
                    break;
                }
                // Drops the a values of the call (the id plus its arguments) and calls with them.
                // If the external function asks to retry, the values are restored and the method
                // returns without advancing, so the next Resume runs this same _EXT again.
                // Otherwise the values stay discarded, and while skipping no call is made.
                case SCRIPTFUNC_TYPE._EXT:
                    mStack.SetPos(mStack.GetPos() - mScript.mCode[mCodePos].a);
                    if (!mSkipFlag && ExtFunc(mStack.GetPos(), mScript.mCode[mCodePos].a, obj)) {
                        mStack.SetPos(mStack.GetPos() + mScript.mCode[mCodePos].a);
                        return;
                    }
                    break;
                // Ends the program: clears the published event name and sets the code position to
                // 0 before returning.
                case SCRIPTFUNC_TYPE._EXIT:
                    mEndFlag = true;
                    ScriptFunc.EventName = null;
                    mCodePos = 0;
                    return;
                // CallFunc returns the callee's first instruction; one is subtracted because the
                // loop's ++mCodePos follows.
                case SCRIPTFUNC_TYPE._CALL:
                    mCodePos = CallFunc(mScript.mCode[mCodePos].b, mCodePos);
                    --mCodePos;
                    break;
                // Pops the return value. Inside a call, the stack is cut back to the callee's base
                // before ReturnFunc replaces mStackLocal, which drops the callee's arguments and
                // locals. The value is then pushed for the caller, and the loop steps past the
                // restored _CALL position. At the top level, the value is left on the stack and
                // the program ends.
                case SCRIPTFUNC_TYPE._RET: {
                    ScriptStackData script_stack_data2 = mStack.Pop();
                    if (mCallStackNum != 0) {
                        mStack.SetPos(mStackLocal);
                        mCodePos = ReturnFunc();
                    } else {
                        mStack.PushStack(script_stack_data2);
                        mEndFlag = true;
                        ScriptFunc.EventName = null;
                        mCodePos = 0;
                        return;
                    }
                    mStack.PushStack(script_stack_data2);
                    break;
                }
                // Yields by advancing past itself and returning. Outside battle mode it yields
                // every time. In battle mode it yields only on every Nth hit within this Execute
                // call, where N is the int part of GameDeltaFrame.MOTSPEED_ADJUSTRATE() but at
                // least 2. Example: a rate of 3 lets the first two hits run on and yields on the
                // third.
                case SCRIPTFUNC_TYPE._SUSPEND:
                    if (!mSkipFlag) {
                        bool cpu_slow = false;
                        if (dq_main.IsBattleMode(true)) {
                            int log2_ = (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
                            if (log2_ <= 1) {
                                log2_ = 2;
                            }
                            if (((++mSuspendCnt)%log2_) == 0) {
                                cpu_slow = true;
                            }
                        } else {
                            cpu_slow = true;
                        }

                        if (cpu_slow) {
                            ++mCodePos;
                            return;
                        }
                    }
                    break;
                // Ends a skip by clearing the flag and yielding just past this point; when not
                // skipping, it does nothing.
                case SCRIPTFUNC_TYPE._SKIP_POINT:
                    if (mSkipFlag) {
                        mSkipFlag = false;
                        ++mCodePos;
                        return;
                    }
                    break;
                default:
                    break;
            }
            ++mCodePos;
        }
    }

    /// <summary>
    /// Leaves the parsed program and stacks in place. With mCodePos at -1, Run and Resume return
    /// early until Load is called again.
    /// </summary>
    public void DeleteProgram()
    {
        mEndFlag = false;
        mSkipFlag = false;
        mFuncPos = -1;
        mCodePos = -1;
    }

    /// <summary>
    /// Allocates the value and call stacks only when they are missing or of a different size,
    /// parses the program, then empties both stacks and reserves the first gvar_num slots for
    /// globals. mStackBase is placed just after them, so with 8 globals each Run starts its program
    /// at slot 8.
    /// </summary>
    public void Load(byte[] script, int stack_size, int call_size)
    {
        if (mStack == null) {
            mStack = new ScriptStack(stack_size);
        } else if (mStack.GetMaxNum() != stack_size) {
            mStack = new ScriptStack(stack_size);
        }
        if (mCallStack == null) {
            mCallStack = new CALLSTACK[call_size];
        } else if (mCallStack.Length != call_size) {
            mCallStack = new CALLSTACK[call_size];
        }
        Reload(script);
        mStack.Clear();
        mStackGlobal = 0;
        mStackLocal = 0;
        Array.Clear(mCallStack, 0, mCallStack.Length);
        mCallStackNum = 0;
        mFuncPos = 0;
        mCodePos = 0;
        mStackGlobal = 0;
        mStack.SetPos(mScript.mHead.gvar_num);
        mStackBase = mStack.GetPos();
        mStack.Init(0, mScript.mHead.gvar_num);
    }

    /// <summary>
    /// Replaces the parsed program and points the stack's string lookups at its string table.
    /// Reload itself does not reset any stack position or the code position.
    /// </summary>
    public void Reload(byte[] script)
    {
        mScript = new ScriptCmd();
        mScript.Initial(script);
        mStack.SetStringList(mScript.mStr);
    }

    public void SetExtFunc(ScriptFunction func)
    {
        mExtFunc = func;
    }

    public void Resume()
    {
        Resume(null);
    }

    /// <summary>
    /// Continues a stopped program from mCodePos, passing obj on to external calls. It does nothing
    /// when no program is loaded.
    /// </summary>
    public void Resume(object obj)
    {
        if (mCodePos == -1) {
            return;
        }
        Execute(mCodePos, obj);
    }

    public int Run(int prog_no, bool event_script = false)
    {
        return Run(prog_no, null, event_script);
    }

    /// <summary>
    /// Runs program prog_no from its entry function. It returns -1 when nothing is loaded or the
    /// program is not found, 0 when the program ended, and 1 when it stopped and needs Resume.
    /// </summary>
    public int Run(int prog_no, object obj, bool event_script = false)
    {
        if (DebugDefs.SCRIPT_SHOW_EVENT_NAME) {
            DbgInit();
        }
        Debug.Log("** =========================================== Run:" + prog_no + "[" + obj + "]");
        ScriptFunc.SetLog("** == Run:" + prog_no);
        if (mCodePos == -1) {
            // Program 99 with event_script set calls ResumeExtensionData.Resume on every exit path
            // of Run, including these early ones.
            if (prog_no == 99 && event_script) {
                ResumeExtensionData.Resume(dq_main.SaveData.SuspendData);
            }
            return -1;
        }
        mRetry = 0;
        // Each run discards earlier frames: the stack drops back to just past the globals and the
        // call stack is emptied.
        mStack.SetPos(mStackBase);
        mCallStackNum = 0;
        mFuncPos = -1;
        // A negative prog_no selects the script's main function. Otherwise the program table is
        // searched for a matching number, and the first match wins.
        if (prog_no < 0) {
            mFuncPos = mScript.mHead.mainfunc_off;
        } else {
            for (int index = 0; index < mScript.mHead.prog_num; ++index) {
                if (mScript.mTable[index].prog_no == prog_no) {
                    mFuncPos = mScript.mTable[index].mainfunc_off;
                    break;
                }
            }
        }
        if (mFuncPos == -1) {
            Debug.Log("Script:not found ProgNo " + prog_no);
            if (prog_no == 99 && event_script) {
                ResumeExtensionData.Resume(dq_main.SaveData.SuspendData);
            }
            return -1;
        }
        // Builds the entry frame the same way CallFunc does, with the narg argument slots counted
        // back from the current position.
        mStackLocal = mStack.GetPos() - mScript.mFunc[mFuncPos].narg;
        mStack.SetPos(mStackLocal + mScript.mFunc[mFuncPos].framesize);
        mStack.Init(mStackLocal + mScript.mFunc[mFuncPos].narg, mScript.mFunc[mFuncPos].framesize - mScript.mFunc[mFuncPos].narg);
        mEndFlag = false;
        mSkipFlag = false;
        Execute(mScript.mFunc[mFuncPos].code, obj);
        if (prog_no == 99 && event_script) {
            ResumeExtensionData.Resume(dq_main.SaveData.SuspendData);
        }
        // mEndFlag tells a finished program apart from one that stopped early to wait.
        return mEndFlag ? 0 : 1;
    }

    /// <summary>
    /// Linear search of the program table, returning true if any entry has this number.
    /// </summary>
    public bool IsExistFunc(int prog_no)
    {
        for (int index = 0; index < mScript.mHead.prog_num; ++index) {
            if (mScript.mTable[index].prog_no == prog_no) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sets the skip flag and resumes, so execution runs on to the next _SKIP_POINT or the end,
    /// passing over jumps, external calls and suspends.
    /// </summary>
    public void Skip()
    {
        mSkipFlag = true;
        Resume();
    }

    public bool IsEnd()
    {
        return mEndFlag;
    }

    /// <summary>
    /// True while the last external call asked to be retried.
    /// </summary>
    public bool IsStay()
    {
        return mRetry != 0;
    }

    public void Show()
    {
        mStack.Show();
    }

    public void Debug_SetSkipFlag(bool flag)
    {
        mSkipFlag = flag;
    }

    public void DebugPrint(string fname)
    {
        mScript.DebugPrint(fname);
    }

    /// <summary>
    /// One line of the debug call list, with the call depth at which it was added.
    /// </summary>
    private class DBG_FUNCNAME
    {
        public int mId;
        public string mName;

        public DBG_FUNCNAME(int id, string n)
        {
            mId = id;
            mName = n;
        }
    }

    /// <summary>
    /// Caller state saved by CallFunc: the function index, the position of the _CALL instruction
    /// and the frame base.
    /// </summary>
    protected struct CALLSTACK
    {
        public int func;
        public int code;
        public int stack;
    }
}
