/// <summary>
/// An external function the event script calls: its arguments start at stack; setting retry
/// makes the VM call it again next frame.
/// </summary>
public delegate bool SCRIPT_EXTFUNC(ScriptStack stack, int argc, ref int retry, object obj);
