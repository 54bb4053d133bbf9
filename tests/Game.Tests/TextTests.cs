using System.IO;
using Xunit;

public class TextTests
{
    //------------------------------------------------------------------
    // Event script: a program assembled with the VM's own numbers
    //------------------------------------------------------------------
    private const int FuncOff = 64;
    private const int CodeOff = FuncOff + 14 * 4;

    private static byte[] Assemble(params int[][] code)
    {
        MemoryStream ms = new MemoryStream();
        BinaryWriter w = new BinaryWriter(ms);
        int end = CodeOff + code.Length * 12;
        // header: rsc, main func, prog top, prog table, prog num, mes, gvar num, 9 unused
        int[] head = { 0, FuncOff, 0, end, 0, 0, 1 };
        foreach (int h in head) w.Write(h);
        for (int i = 0; i < 9; i++) w.Write(0);
        // main function: code offset, unused, frame size, arg num, 10 arg types
        w.Write(CodeOff); w.Write(0); w.Write(2); w.Write(0);
        for (int i = 0; i < 10; i++) w.Write(0);
        foreach (int[] c in code) { w.Write(c[0]); w.Write(c[1]); w.Write(c[2]); }
        return ms.ToArray();
    }

    private static int[] Op(SCRIPTFUNC_TYPE code, int a = 0, int b = 0)
    {
        return new int[] { (int)code, a, b };
    }

    // A jump's operand is the byte offset (from prog top) of instruction n.
    private static int At(int n)
    {
        return CodeOff + n * 12;
    }

    [Fact]
    public void ScriptLoaderResolvesAJumpToItsLabel()
    {
        ScriptCmd cmd = new ScriptCmd();
        cmd.Initial(Assemble(
            Op(SCRIPTFUNC_TYPE._PUSH, (int)SCRIPTPUSH_TYPE.CONST, 7),
            Op(SCRIPTFUNC_TYPE._FJMP, At(3)),
            Op(SCRIPTFUNC_TYPE._EXIT),
            Op(SCRIPTFUNC_TYPE._LABEL),
            Op(SCRIPTFUNC_TYPE._END)));

        Assert.Equal(1, cmd.mHead.gvar_num);
        Assert.Equal(5, cmd.mCode.Length);
        Assert.Equal(0, cmd.mFunc[0].code);
        Assert.Equal(SCRIPTFUNC_TYPE._FJMP, cmd.mCode[1].code);
        Assert.Equal(3, cmd.mCode[1].a);
        Assert.Equal(7, cmd.mCode[0].b);
    }

    [Fact]
    public void ScriptLoaderRejectsAJumpThatMissesALabel()
    {
        ScriptCmd cmd = new ScriptCmd();
        byte[] prog = Assemble(
            Op(SCRIPTFUNC_TYPE._JMP, At(2)),
            Op(SCRIPTFUNC_TYPE._LABEL),
            Op(SCRIPTFUNC_TYPE._EXIT),
            Op(SCRIPTFUNC_TYPE._END));
        Assert.Throws<ScriptAssertException>(() => cmd.Initial(prog));
    }

    // An assignment as _ASGN does it: the value is written through the address below it, and the
    // slot takes the value's type, so reading it as a string index is refused.
    [Fact]
    public void ScriptStackWritesThroughAnAddress()
    {
        ScriptStack st = new ScriptStack(8);
        st.SetPos(1);
        st.PushStackIdx(0);
        st.PushInt(42);
        ScriptStackData v = st.Pop();
        st.Pop();
        st.SetStackPtrInt(v.GetInt());

        Assert.Equal(SCRIPT_DATA_TYPE.TYPE_INT, st.Ref(0).GetStackType());
        Assert.Equal(42, st.Ref(0).GetInt());
        Assert.Throws<ScriptAssertException>(() => st.Ref(0).GetStrIdx());
    }
}
