

/// <summary>
/// Holds the VIS_COMMAND_OBJ and BTL_ACTION_TARGETINFO being filled for one target, with spare
/// slots for a previous target, the normal, counter and reflect objects, the current action and
/// target kind, and a reflect flag. The constructor and Initialize both leave every extra slot null
/// and both kinds UNKNOWN.
/// </summary>
public struct ActionParam
{
    public VIS_COMMAND_OBJ pVisObj;
    public BTL_ACTION_TARGETINFO pVisTarget;
    public BTL_ACTION_TARGETINFO pVisTarget_prev;
    public VIS_COMMAND_OBJ pVisObj_Normal;
    public VIS_COMMAND_OBJ pVisObj_Counter;
    public VIS_COMMAND_OBJ pVisObj_Reflect;
    public AP_ACTION_TYPE CurrentActionType;
    public AP_TARGET_TYPE CurrentTargetType;
    public bool IsMahokantaReflect;

    public enum AP_ACTION_TYPE
    {
        UNKNOWN = -1,
        NORMAL = 0,
        COUNTER,
        REFLECT
    }

    public enum AP_TARGET_TYPE
    {
        UNKNOWN = -1,
        NORMAL = 0,
        COUNTER
    }

    /// <summary>
    /// A struct constructor has to assign every field, so all fields get their empty values first
    /// and only pVisObj and pVisTarget are then taken from the arguments.
    /// </summary>
    public ActionParam(VIS_COMMAND_OBJ pVisObj, BTL_ACTION_TARGETINFO pVisTarget)
    {
        this.pVisObj = null;
        this.pVisTarget = null;
        this.pVisTarget_prev = null;
        this.pVisObj_Normal = null;
        this.pVisObj_Counter = null;
        this.pVisObj_Reflect = null;
        this.CurrentActionType = AP_ACTION_TYPE.UNKNOWN;
        this.CurrentTargetType = AP_TARGET_TYPE.UNKNOWN;
        this.IsMahokantaReflect = false;
        this.pVisObj = pVisObj;
        this.pVisTarget = pVisTarget;
    }

    public void Initialize()
    {
        pVisObj = null;
        pVisTarget = null;
        this.pVisTarget_prev = null;
        pVisObj_Normal = null;
        pVisObj_Counter = null;
        pVisObj_Reflect = null;
        this.CurrentActionType = AP_ACTION_TYPE.UNKNOWN;
        this.CurrentTargetType = AP_TARGET_TYPE.UNKNOWN;
        this.IsMahokantaReflect = false;
    }
}
