/// <summary>
/// Command numbers of the scene-object sequence: each is the index of its handler in mFunc, the
/// same order as SOBJSID. Handlers return RETCODE_NEXT_SEQ when their step is done.
/// </summary>
public partial class CSceneObjSeqFunc
{
    public const int RETCODE_NEXT_SEQ = 0;

    /// <summary>
    /// Each constant is its SOBJSID member cast to int, so inserting or reordering SOBJSID members
    /// renumbers these commands along with it. Any command number kept elsewhere as a plain integer
    /// would then name a different command.
    /// </summary>
    public const int SOS_COMMAND_NON_FUNC = (int)SOBJSID.SOBJSID_NON_FUNC;
    /// <summary>
    /// The constant names do not always match their SOBJSID members. SOS_COMMAND_WAIT is
    /// SOBJSID_POS_DELAY, and the other *_WAIT commands map to *_DELAY members.
    /// </summary>
    public const int SOS_COMMAND_WAIT = (int)SOBJSID.SOBJSID_POS_DELAY;
    public const int SOS_POSITION_SET = (int)SOBJSID.SOBJSID_SET_POS;
    public const int SOS_POSITION_MOVE = (int)SOBJSID.SOBJSID_MOVE;
    public const int SOS_POSITION_MOVE2 = (int)SOBJSID.SOBJSID_MOVE2;
    public const int SOS_POSITION_PAS_INIT = (int)SOBJSID.SOBJSID_INIT_PAS;
    public const int SOS_POSITION_PAS_FRAME = (int)SOBJSID.SOBJSID_SET_PAS_FRM;
    public const int SOS_POSITION_ADD_PAS = (int)SOBJSID.SOBJSID_ADD_PAS;
    public const int SOS_POSITION_START_PAS = (int)SOBJSID.SOBJSID_START_PAS;
    public const int SOS_POSITION_JUMP = (int)SOBJSID.SOBJSID_JUMP;
    public const int SOS_POSITION_SET_EOHFRAMEPOS = (int)SOBJSID.SOBJSID_SET_EOH_FRAME_POS;
    public const int SOS_POSITION_ADD = (int)SOBJSID.SOBJSID_ADD_POS;
    public const int SOS_POSITION_ATTACH_CAMERA = (int)SOBJSID.SOBJSID_ATTACH_CAMERA;
    public const int SOS_ROTATION_WAIT = (int)SOBJSID.SOBJSID_ROT_DELAY;
    public const int SOS_ROTATION_SET = (int)SOBJSID.SOBJSID_SET_ROT;
    public const int SOS_ROTATION_ADD = (int)SOBJSID.SOBJSID_ROTATION;
    public const int SOS_ROTATION_ADD2 = (int)SOBJSID.SOBJSID_ROTATION2;
    public const int SOS_ROTATION_REFER = (int)SOBJSID.SOBJSID_REFERENCE;
    public const int SOS_MOTION_WAIT = (int)SOBJSID.SOBJSID_MOTION_DELAY;
    public const int SOS_MOTION_SET = (int)SOBJSID.SOBJSID_SET_MOTION;
    public const int SOS_MOTION_NEXT = (int)SOBJSID.SOBJSID_NEXT_MOTION;
    /// <summary>
    /// SOS_MOTION_MOT_WAIT is SOBJSID_MOTION_WAIT, while SOS_MOTION_WAIT above is
    /// SOBJSID_MOTION_DELAY. Match a command by its enum member, not by the constant's name.
    /// </summary>
    public const int SOS_MOTION_MOT_WAIT = (int)SOBJSID.SOBJSID_MOTION_WAIT;
    public const int SOS_MOTION_MOT_TRG = (int)SOBJSID.SOBJSID_MOTION_TRG;
    public const int SOS_MOTION_TRG_WAIT = (int)SOBJSID.SOBJSID_MOTION_TRG_WIAT;
    public const int SOS_MOTION_STEP = (int)SOBJSID.SOBJSID_SET_STEP;
    public const int SOS_MOTION_CHENGE_STEP = (int)SOBJSID.SOBJSID_SET_CHANGE_STEP;
    public const int SOS_MOTION_RESET = (int)SOBJSID.SOBJSID_RESET_MOTION;
    /// <summary>
    /// The REC pair map to SOBJSID_SET_MOTION_NOW_TIME and SOBJSID_SET_MOTION_WAIT_TIME, not to
    /// recording members.
    /// </summary>
    public const int SOS_MOTION_REC_CHENGE = (int)SOBJSID.SOBJSID_SET_MOTION_NOW_TIME;
    public const int SOS_MOTION_REC_WAIT = (int)SOBJSID.SOBJSID_SET_MOTION_WAIT_TIME;
    public const int SOS_MOTION_NORMALDRIVE = (int)SOBJSID.SOBJSID_NORMAL_DRIVE;
    public const int SOS_TEXANM_WAIT = (int)SOBJSID.SOBJSID_TEX_ANIME_DELAY;
    public const int SOS_TEXANM_MORPH = (int)SOBJSID.SOBJSID_TEX_ANIME;
    public const int SOS_COLOR_WAIT = (int)SOBJSID.SOBJSID_COLOR_DELAY;
    public const int SOS_COLOR_SET = (int)SOBJSID.SOBJSID_SET_COLOR;
    public const int SOS_SCALE_WAIT = (int)SOBJSID.SOBJSID_SCALE_DELAY;
    public const int SOS_SCALE_SET = (int)SOBJSID.SOBJSID_SET_SCALE;
    public const int SOS_SE_WAIT = (int)SOBJSID.SOBJSID_SE_DELAY;
    public const int SOS_SE_PLAY = (int)SOBJSID.SOBJSID_SE_PLAY;
    /// <summary>
    /// This sits with the SE commands but is SOBJSID_RESET_DA_POSITION.
    /// </summary>
    public const int SOS_SE_RESETDA_POSITION = (int)SOBJSID.SOBJSID_RESET_DA_POSITION;
    public const int SOS_SE_STOP = (int)SOBJSID.SOBJSID_SE_STOP;
    /// <summary>
    /// SOBJSID_MAX marks the end of the enum rather than a command. Use it as the bound a command
    /// number must stay below.
    /// </summary>
    public const int SOS_COMMAND_NUM = (int)SOBJSID.SOBJSID_MAX;
}
