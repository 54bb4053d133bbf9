/// <summary>
/// Base handler with four overridable callbacks that CMotionEvent calls with itself as argument;
/// each default does nothing and returns 1.
/// </summary>
public class MotionEvent
{
    public virtual int ExecEvent(object arg)
    {
        return 1;
    }

    public virtual int ExecLoopEvent(object arg)
    {
        return 1;
    }

    public virtual int ExecLoopOffEvent(object arg)
    {
        return 1;
    }

    public virtual int ExecDeleteEvent(object arg)
    {
        return 1;
    }
};
