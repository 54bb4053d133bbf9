/*
 * Drives the game's script, message, text and sound code directly, without the host's scenes.
 * Assemble builds the binary event programs that ScriptCmd.Initial and RunScript.Load read, and Op
 * and At make its instructions and jump operands, so the loader, VM and float-condition tests
 * share one layout. The battle action tests go through RunAction's compile-then-run sequence. The
 * message tests build a one-entry table with MessageTable and read the pages CMessage hands its
 * TempMessageControl.
 */
using System.IO;
using System.Text;
using Xunit;

public class TextTests
{
    //------------------------------------------------------------------
    // Event script: a program assembled with the VM's own numbers
    //------------------------------------------------------------------
    private const int FuncOff = 64;
    /// <summary>
    /// The function record is 14 ints (56 bytes) right after the 64-byte header, so instructions
    /// start at byte 120.
    /// </summary>
    private const int CodeOff = FuncOff + 14 * 4;

    /// <summary>
    /// Layout: 7 header ints plus 9 zeros fill the 64 bytes up to FuncOff, then one function
    /// record, then 12 bytes per instruction; every code array must have three elements, as Op
    /// gives.
    /// </summary>
    private static byte[] Assemble(params int[][] code)
    {
        MemoryStream ms = new MemoryStream();
        BinaryWriter w = new BinaryWriter(ms);
        // The first byte after the last instruction, e.g. 120 + 5 * 12 = 180 for five
        // instructions; it goes into the header as the prog table offset.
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
        // For example At(3) = 120 + 36 = 156, which the loader turns back into index 3.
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

        // The loader keeps instruction indices, not bytes: main's code is 0 rather than 120, and
        // the false jump's 156 becomes 3, the _LABEL.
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
        // At(2) is the _EXIT, not a label, so the loader's jump check fails during Initial.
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
        // The value is popped before the address below it, in the order _ASGN takes them.
        ScriptStackData v = st.Pop();
        st.Pop();
        // Writes 42 into slot 0, giving it int type, which the assertions read back.
        st.SetStackPtrInt(v.GetInt());

        Assert.Equal(SCRIPT_DATA_TYPE.TYPE_INT, st.Ref(0).GetStackType());
        Assert.Equal(42, st.Ref(0).GetInt());
        Assert.Throws<ScriptAssertException>(() => st.Ref(0).GetStrIdx());
    }

    //------------------------------------------------------------------
    // Battle action scripts: compiled by Lex (bactSptCompile), run by ExecuteCode (bactRunScript)
    //------------------------------------------------------------------
    private static bool RunAction(string src, out int ret)
    {
        // Start, external call table, compile into a 1024-byte buffer, end, then run with no
        // battle context; the result is valid only when bactRetValOK holds.
        btl_actspt.bactSptCompileStart();
        btl_actspt.bactSetExtCallInfoTable();
        BytePtr bin = new BytePtr(new byte[1024]);
        btl_actspt.bactSptCompile(src, ref bin, 1024);
        btl_actspt.bactSptCompileEnd();
        btl_actspt.bactRunScript(null, bin);
        ret = btl_actspt.bactGetRetInt();
        return btl_actspt.bactRetValOK();
    }

    [Fact]
    public void ActionScriptCompilesAndRunsToItsExitValue()
    {
        int ret;
        Assert.True(RunAction("if 5 > 2 { exit 1; } exit 0;", out ret));
        Assert.Equal(1, ret);
    }

    [Fact]
    public void ActionScriptTakesTheElseBranchWithArithmetic()
    {
        int ret;
        // 1 > 2 is false, so the && fails and the else exits with (2 + 3) * -4 = -20; exit 9 is
        // never reached.
        Assert.True(RunAction("if 1 > 2 && 3 > 0 { exit 1; } else { exit (2 + 3) * -4; } exit 9;", out ret));
        Assert.Equal(-20, ret);
    }

    [Fact]
    public void ActionScriptSyntaxErrorLeavesNoValue()
    {
        int ret;
        // "then" (or '{') is missing after the condition: compiling stops there.
        Assert.False(RunAction("if 5 > 2 exit 1;", out ret));
        // A failed compile leaves the return value at 0 as well as reporting not OK.
        Assert.Equal(0, ret);
    }

    [Fact]
    public void ActionScriptOverTheCodeLimitLeavesNoValue()
    {
        int ret;
        // 600 additions make more than the compiler's 1000 intermediate codes: nothing is output.
        Assert.False(RunAction("exit 1" + string.Concat(System.Linq.Enumerable.Repeat(" + 1", 600)) + ";", out ret));
        Assert.Equal(0, ret);
    }

    //------------------------------------------------------------------
    // Event script VM running an assembled program
    //------------------------------------------------------------------
    private static RunScript LoadCompare(int left, int right)
    {
        // Equal operands: the false jump is not taken and _EXIT returns 0. Unequal ones: the jump
        // lands on the label at 5 and the 1 / 0 divide throws.
        RunScript vm = new RunScript();
        vm.Load(Assemble(
            Op(SCRIPTFUNC_TYPE._PUSH, (int)SCRIPTPUSH_TYPE.CONST, left),
            Op(SCRIPTFUNC_TYPE._PUSH, (int)SCRIPTPUSH_TYPE.CONST, right),
            Op(SCRIPTFUNC_TYPE._CMP, (int)SCRIPTPUSH_TYPE.EQEQ),
            Op(SCRIPTFUNC_TYPE._FJMP, At(5)),
            Op(SCRIPTFUNC_TYPE._EXIT),
            Op(SCRIPTFUNC_TYPE._LABEL),
            Op(SCRIPTFUNC_TYPE._PUSH, (int)SCRIPTPUSH_TYPE.CONST, 1),
            Op(SCRIPTFUNC_TYPE._PUSH, (int)SCRIPTPUSH_TYPE.CONST, 0),
            Op(SCRIPTFUNC_TYPE._DIV),
            Op(SCRIPTFUNC_TYPE._END)), 32, 8);
        return vm;
    }

    [Fact]
    public void EventScriptRunsAnAssembledProgramToItsExit()
    {
        RunScript vm = LoadCompare(7, 7);
        Assert.Equal(0, vm.Run(-1));
        Assert.True(vm.IsEnd());
    }

    [Fact]
    public void EventScriptFalseJumpReachesTheDivideByZero()
    {
        RunScript vm = LoadCompare(7, 8);
        Assert.Throws<ScriptAssertException>(() => vm.Run(-1));
    }

    //------------------------------------------------------------------
    // Messages: a table read by MessageManager, tags filled and paged by CMessage
    //------------------------------------------------------------------
    private static CMsgString[] MessageTable(int num, string text)
    {
        // A table of one message, numbered num, as a null-terminated UTF-8 string after four
        // ushort fields; any other number is unknown (see the test below).
        byte[] str = Encoding.UTF8.GetBytes(text + "\0");
        MemoryStream ms = new MemoryStream();
        BinaryWriter w = new BinaryWriter(ms);
        w.Write((ushort)1);
        w.Write((ushort)8);
        w.Write((ushort)num);
        w.Write((ushort)str.Length);
        w.Write(str);
        return MessageManager.SetBuff(ms.ToArray());
    }

    [Fact]
    public void MessageTagsAreFilledAndTheTextPaged()
    {
        TempMessageControl ctrl = new TempMessageControl();
        CMessage mes = new CMessage(ctrl);
        // <red> and <def> become the colour codes [ff4444] and [=]; <STRING_1> takes SetStr(0) and
        // <VAL_2> takes SetValue(1), one below the tag's number.
        mes.SetBuff(MessageTable(5, "<red><STRING_1><def> got <VAL_2> gold.\nb\nc\nd"));
        // A draw speed of 0 shows each page at once, so one Step reaches the page wait.
        mes.SetDrawSpeed(0f);
        mes.SetStr(0, "Alice");
        mes.SetValue(1, 30);
        mes.MakeMesWin(5);

        // Three lines fit a page, so "d" moves to a second page.
        Assert.Equal(new[] { "[ff4444]Alice[=] got 30 gold.\nb\nc", "d" }, ctrl.Text);
        mes.Step();
        Assert.Equal(CMessage.TEXT_STATE_PAGEWAIT, mes.State());
        mes.GoNextPage();
        mes.Step();
        Assert.Equal(CMessage.TEXT_STATE_END, mes.State());
    }

    [Fact]
    public void UnknownMessageNumberIsAnError()
    {
        CMessage mes = new CMessage(new TempMessageControl());
        mes.SetBuff(MessageTable(5, "x"));
        Assert.Throws<ScriptAssertException>(() => mes.MakeMesWin(6));
    }

    [Fact]
    public void CapitalisingKeepsTheTextAroundANameTag()
    {
        string mid = "sword of <hero>";
        // Capitalises the first letter; when the text begins with a tag, it puts <Cap> in front of
        // the tag instead of changing it.
        message.CapSyori(ref mid);
        Assert.Equal("Sword of <hero>", mid);
        string head = "<hero>'s sword";
        message.CapSyori(ref head);
        Assert.Equal("<Cap><hero>'s sword", head);
    }

    [Fact]
    public void AtMarkTextKeepsADataLineWithAnAtSign()
    {
        TextDataAnalyzer.AtMarkIndexFormat format = new TextDataAnalyzer.AtMarkIndexFormat();
        // Only a line starting with @ opens an element, so the address's @ stays in the text; the
        // trailing @999 has no lines and is not counted.
        Assert.True(format.Exec("@12\nWrite to info@example.com.\n@999"));
        Assert.Equal(1, format.GetElementNum());
        Assert.Equal(12, format.GetElement(0).index);
        Assert.Equal("Write to info@example.com.", format.GetElement(0).lines[0]);
    }

    //------------------------------------------------------------------
    // Sound: the BGM player loops its AudioSource between two sample points
    //------------------------------------------------------------------
    [Fact]
    public void BgmJumpsBackFromTheLoopEndKeepingTheOvershoot()
    {
        UnityEngine.EngineLoop.Reset();
        UnityEngine.GameObject go = new UnityEngine.GameObject("bgm");
        BgmPlayer player = go.AddComponent<BgmPlayer>();
        player.bgm = go.AddComponent<UnityEngine.AudioSource>();
        player.bgm.loop = true;
        // Loop points are in samples; at 44100 Hz the loop runs from 0.5 s to 1 s.
        player.loopStartPoint = 22050;
        player.loopEndPoint = 44100;
        UnityEngine.EngineLoop.Step(0.25f);     // Start: Play
        UnityEngine.EngineLoop.Step(0.5f);      // 22050 samples in: before the end
        Assert.InRange(player.bgm.timeSamples, 22049, 22051);
        // 22050 + 0.625 * 44100 = 49612.5, which passes the end by 5512; jumping back by 44100 -
        // 22050 lands near 27562.
        UnityEngine.EngineLoop.Step(0.625f);    // 49612 samples: back by 22050
        Assert.True(player.bgm.isPlaying);
        Assert.InRange(player.bgm.timeSamples, 27561, 27563);
    }

    // A float condition is tested by its value, not by an int left in its slot: a false jump is
    // taken on 0.0 over an old 7 and not on 0.5 over an old 0 (there it reaches the divide by zero).
    private static RunScript LoadFloatCondition(int stale, float cond)
    {
        // The int is pushed and popped to leave a stale int in the slot; the float goes in as its
        // bit pattern (CONSTF). A false condition jumps to the label at 7 and exits with 0; a true
        // one falls into 1 / 0.
        RunScript vm = new RunScript();
        vm.Load(Assemble(
            Op(SCRIPTFUNC_TYPE._PUSH, (int)SCRIPTPUSH_TYPE.CONST, stale),
            Op(SCRIPTFUNC_TYPE._POP),
            Op(SCRIPTFUNC_TYPE._PUSH, (int)SCRIPTPUSH_TYPE.CONSTF, System.BitConverter.SingleToInt32Bits(cond)),
            Op(SCRIPTFUNC_TYPE._FJMP, At(7)),
            Op(SCRIPTFUNC_TYPE._PUSH, (int)SCRIPTPUSH_TYPE.CONST, 1),
            Op(SCRIPTFUNC_TYPE._PUSH, (int)SCRIPTPUSH_TYPE.CONST, 0),
            Op(SCRIPTFUNC_TYPE._DIV),
            Op(SCRIPTFUNC_TYPE._LABEL),
            Op(SCRIPTFUNC_TYPE._EXIT),
            Op(SCRIPTFUNC_TYPE._END)), 32, 8);
        return vm;
    }

    [Fact]
    public void EventScriptTestsAFloatConditionByItsValue()
    {
        Assert.Equal(0, LoadFloatCondition(7, 0.0f).Run(-1));
        Assert.Throws<ScriptAssertException>(() => LoadFloatCondition(0, 0.5f).Run(-1));
    }

    // An event object handle answers the visibility SetShow gave its object.
    [Fact]
    public void EventObjectHandleReportsItsShow()
    {
        ScriptEventObjectHandleMother eoh = new ScriptEventObjectHandleMother();
        // Handle 0 must be set before SetShow and GetShow can answer; GetShow returns true on
        // success and passes the visibility through show.
        eoh.Set(0, new CFuncPoint());
        bool show = false;
        eoh.SetShow(0, true);
        Assert.True(eoh.GetShow(0, ref show));
        Assert.True(show);
        eoh.SetShow(0, false);
        Assert.True(eoh.GetShow(0, ref show));
        Assert.False(show);
    }
}
