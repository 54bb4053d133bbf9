/*
 * Holds a set of handlers that share one signature: each takes a ScriptStack, an argument count, a
 * ref int named retry and an object, and returns a bool. Every handler in the class writes one
 * line to the Unity console through DebugCallLog, naming itself, and then returns true. None of
 * them reads the stack, argc or obj, and none assigns retry, so the caller's retry variable keeps
 * the value it passed in. The class has no fields, so the handlers share no state and can be
 * called in any order, any number of times, with the same result.
 */
using UnityEngine;

/// <summary>
/// The class is neither static nor sealed, so callers reach the handlers through an instance, and a
/// derived class can also call the protected DebugCallLog. With no instance fields, any two
/// instances behave the same, and keeping one instance or creating many changes no output.
/// </summary>
public class ext_func_info_Code {
    /// <summary>
    /// The constructor does no work. Since there is nothing to initialise, a new instance can serve
    /// any handler call at once.
    /// </summary>
    public ext_func_info_Code() { }
    
    /// <summary>
    /// Builds the message by plain string concatenation. A str of "_SQRT" gives "***** Ext function
    /// _SQRT", and a null str gives just the prefix, because C# concatenation treats null as empty.
    /// Debug.Log sends the message to the Unity console at the normal log level. Every handler call
    /// therefore adds exactly one console entry, so a script that calls handlers each frame adds
    /// entries at that rate.
    /// </summary>
    protected void DebugCallLog(string str){
        Debug.Log("***** Ext function " + str);
    }

    /// <summary>
    /// The vector handlers from here to _DIST_VECTOR2 follow the common pattern. The string passed
    /// to DebugCallLog is the method's own name, so a call to _ADD_VECTOR logs "***** Ext function
    /// _ADD_VECTOR". Arguments pushed on the stack are left in place. argc is not checked against
    /// any expected count, so a call with zero arguments and a call with five give the same log
    /// line and the same true result.
    /// </summary>
    public bool _ZERO_VECTOR(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        // This literal is what appears in the log. Nothing ties it to the method name, so if the
        // method is renamed, the string has to be changed by hand to keep the console output
        // matching.
        DebugCallLog("_ZERO_VECTOR");
        // Returns true with no condition, so the caller sees the same result whatever the stack,
        // argc, retry and obj hold.
        return true;
    }

    public bool _NORMAL_VECTOR(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_NORMAL_VECTOR");
        return true;
    }

    public bool _COPY_VECTOR(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_COPY_VECTOR");
        return true;
    }

    public bool _ADD_VECTOR(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_ADD_VECTOR");
        return true;
    }

    public bool _SUB_VECTOR(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SUB_VECTOR");
        return true;
    }

    public bool _SCALE_VECTOR(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SCALE_VECTOR");
        return true;
    }

    public bool _DIV_VECTOR(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_DIV_VECTOR");
        return true;
    }

    public bool _DIST_VECTOR(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_DIST_VECTOR");
        return true;
    }

    public bool _DIST_VECTOR2(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_DIST_VECTOR2");
        return true;
    }

    /// <summary>
    /// _SQRT and _ATAN2F take no numbers from the stack and push nothing back. The log entry and
    /// the true result are their whole effect, so a script reading a result off the stack after
    /// these calls finds only what was there before.
    /// </summary>
    public bool _SQRT(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SQRT");
        return true;
    }

    public bool _ATAN2F(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_ATAN2F");
        return true;
    }

    /// <summary>
    /// _ANGLE_CMP and _ANGLE_LIMIT touch none of their parameters. The obj argument, even when
    /// non-null, is not cast or inspected, so its type does not matter here.
    /// </summary>
    public bool _ANGLE_CMP(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_ANGLE_CMP");
        return true;
    }

    public bool _ANGLE_LIMIT(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_ANGLE_LIMIT");
        return true;
    }

    /// <summary>
    /// _GET_RAND draws no random value. Repeated calls therefore give identical output each time:
    /// one log line and true.
    /// </summary>
    public bool _GET_RAND(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_GET_RAND");
        return true;
    }

    public bool _GET_REF_ROT(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_GET_REF_ROT");
        return true;
    }

    public bool _GET_DIR_VECTOR(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_GET_DIR_VECTOR");
        return true;
    }

    /// <summary>
    /// _SET_ORIGIN and _GET_ORIGIN share no field. A value passed to the setter cannot be read back
    /// through the getter, and the getter puts nothing on the stack.
    /// </summary>
    public bool _SET_ORIGIN(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SET_ORIGIN");
        return true;
    }

    public bool _GET_ORIGIN(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_GET_ORIGIN");
        return true;
    }

    /// <summary>
    /// _AUTO_SET_OFFSET takes the same path as the other handlers and depends on no earlier call,
    /// so calling it before or after _SET_ORIGIN makes no difference.
    /// </summary>
    public bool _AUTO_SET_OFFSET(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_AUTO_SET_OFFSET");
        return true;
    }

    /// <summary>
    /// _GET_WORK_VECT1 and _GET_WORK_VECT2 differ only in the name they log. That name is the one
    /// way to tell the two calls apart in the console.
    /// </summary>
    public bool _GET_WORK_VECT1(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_GET_WORK_VECT1");
        return true;
    }

    public bool _GET_WORK_VECT2(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_GET_WORK_VECT2");
        return true;
    }

    /// <summary>
    /// _GET_TARGET_ID and _GET_USER_ID put no id on the stack. With no state in the class, there is
    /// also no stored id either of them could return.
    /// </summary>
    public bool _GET_TARGET_ID(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_GET_TARGET_ID");
        return true;
    }

    public bool _GET_USER_ID(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_GET_USER_ID");
        return true;
    }

    public bool _GET_VALUE(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_GET_VALUE");
        return true;
    }

    /// <summary>
    /// _SET_VALUE stores nothing. A _GET_VALUE call after it gives the same log-and-true result as
    /// one made before it.
    /// </summary>
    public bool _SET_VALUE(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SET_VALUE");
        return true;
    }

    /// <summary>
    /// The handlers prefixed _CHR_, from here through _CHR_SET_LIGHT_COLOR, keep the same pattern.
    /// Paired setters and getters such as _CHR_SET_SHOW and _CHR_GET_SHOW neither store nor read
    /// anything. A script that sets and then gets a value sees two log lines and two true results,
    /// and nothing on the stack from the getter.
    /// </summary>
    public bool _CHR_SET_SHOW(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_SET_SHOW");
        return true;
    }

    public bool _CHR_GET_SHOW(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_GET_SHOW");
        return true;
    }

    public bool _CHR_SET_POS(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_SET_POS");
        return true;
    }

    public bool _CHR_GET_POS(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_GET_POS");
        return true;
    }

    public bool _CHR_SET_ROT(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_SET_ROT");
        return true;
    }

    public bool _CHR_GET_ROT(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_GET_ROT");
        return true;
    }

    public bool _CHR_SET_SCALE(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_SET_SCALE");
        return true;
    }

    public bool _CHR_GET_SCALE(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_GET_SCALE");
        return true;
    }

    /// <summary>
    /// _CHR_SET_MOTION and _CHR_SET_MOT_STEP log their names and return true. obj is not read, so
    /// passing null here has the same effect as passing any object.
    /// </summary>
    public bool _CHR_SET_MOTION(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_SET_MOTION");
        return true;
    }

    public bool _CHR_SET_MOT_STEP(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_SET_MOT_STEP");
        return true;
    }

    public bool _CHR_GET_DIR_VECTOR(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_GET_DIR_VECTOR");
        return true;
    }

    public bool _CHR_GET_REF_ROT(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_GET_REF_ROT");
        return true;
    }

    /// <summary>
    /// The _CHR_ADD_ handlers accumulate nothing. Calling _CHR_ADD_POS three times gives three
    /// identical log lines, not a growing total.
    /// </summary>
    public bool _CHR_ADD_POS(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_ADD_POS");
        return true;
    }

    public bool _CHR_ADD_ROT(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_ADD_ROT");
        return true;
    }

    public bool _CHR_ADD_SCALE(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_ADD_SCALE");
        return true;
    }

    /// <summary>
    /// _CHR_COPY_CHARA copies nothing between objects and reads no ids from the stack. Its only
    /// output is the log entry naming it.
    /// </summary>
    public bool _CHR_COPY_CHARA(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_COPY_CHARA");
        return true;
    }

    /// <summary>
    /// The variants ending in 2 log their own suffixed names. _CHR_SET_POS2 logs "***** Ext
    /// function _CHR_SET_POS2" while _CHR_SET_POS logs the unsuffixed name, and that is the only
    /// observable difference between the pair.
    /// </summary>
    public bool _CHR_SET_POS2(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_SET_POS2");
        return true;
    }

    public bool _CHR_SET_ROT2(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_SET_ROT2");
        return true;
    }

    public bool _CHR_SET_SCALE2(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_SET_SCALE2");
        return true;
    }

    public bool _CHR_SET_MOTION2(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_SET_MOTION2");
        return true;
    }

    public bool _CHR_ADD_POS2(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_ADD_POS2");
        return true;
    }

    public bool _CHR_ADD_ROT2(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_ADD_ROT2");
        return true;
    }

    public bool _CHR_ADD_SCALE2(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_ADD_SCALE2");
        return true;
    }

    /// <summary>
    /// _CHR_GET_MOT_WAIT leaves retry unassigned. Because retry is a ref parameter, the caller's
    /// variable after the call equals the value it held before.
    /// </summary>
    public bool _CHR_GET_MOT_WAIT(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_GET_MOT_WAIT");
        return true;
    }

    public bool _CHR_SET_SHOW2(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_SET_SHOW2");
        return true;
    }

    public bool _CHR_GET_FRAME_POS(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_GET_FRAME_POS");
        return true;
    }

    public bool _CHR_SET_FRAME_SHOW(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_SET_FRAME_SHOW");
        return true;
    }

    /// <summary>
    /// _CHR_CHK_MOT_END returns true on every call, whatever its arguments. A caller that waits for
    /// a true result from it gets one on the first call.
    /// </summary>
    public bool _CHR_CHK_MOT_END(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_CHK_MOT_END");
        return true;
    }

    public bool _CHR_SET_LIGHT_COLOR(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CHR_SET_LIGHT_COLOR");
        return true;
    }

    /// <summary>
    /// The handlers prefixed _SPT_ keep the same pattern. _SPT_ASSIGN_SPRITE and _SPT_DELETE_SPRITE
    /// keep no list, so assigning twice, or deleting something never assigned, still gives one log
    /// line and true, with no failure path.
    /// </summary>
    public bool _SPT_ASSIGN_SPRITE(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_ASSIGN_SPRITE");
        return true;
    }

    public bool _SPT_DELETE_SPRITE(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_DELETE_SPRITE");
        return true;
    }

    /// <summary>
    /// _SPT_SET_TEXNAME does not read a name from the stack. A script passing an empty string, or
    /// no argument at all, sees the same result.
    /// </summary>
    public bool _SPT_SET_TEXNAME(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_SET_TEXNAME");
        return true;
    }

    public bool _SPT_SET_ALPHAB(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_SET_ALPHAB");
        return true;
    }

    /// <summary>
    /// _SPT_INIT_SPRITE resets nothing, since the class holds no state. Calling it before or after
    /// other _SPT_ handlers changes none of their results.
    /// </summary>
    public bool _SPT_INIT_SPRITE(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_INIT_SPRITE");
        return true;
    }

    public bool _SPT_SET_UV_SIZE(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_SET_UV_SIZE");
        return true;
    }

    public bool _SPT_SET_PUT_SIZE(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_SET_PUT_SIZE");
        return true;
    }

    /// <summary>
    /// _SPT_SET_DRAW_FLAG and _SPT_GET_DRAW_FLAG are independent. The getter returns true and
    /// pushes nothing, whatever flag was last passed to the setter.
    /// </summary>
    public bool _SPT_SET_DRAW_FLAG(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_SET_DRAW_FLAG");
        return true;
    }

    public bool _SPT_GET_DRAW_FLAG(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_GET_DRAW_FLAG");
        return true;
    }

    public bool _SPT_SET_POS(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_SET_POS");
        return true;
    }

    public bool _SPT_GET_POS(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_GET_POS");
        return true;
    }

    public bool _SPT_SET_ROTZ(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_SET_ROTZ");
        return true;
    }

    public bool _SPT_GET_ROTZ(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_GET_ROTZ");
        return true;
    }

    public bool _SPT_SET_SCALE(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_SET_SCALE");
        return true;
    }

    public bool _SPT_GET_SCALE(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_GET_SCALE");
        return true;
    }

    /// <summary>
    /// _SPT_SET_COLOR and _SPT_GET_COLOR read and push no colour components. argc can be any value,
    /// including zero or a negative number, without changing the outcome.
    /// </summary>
    public bool _SPT_SET_COLOR(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_SET_COLOR");
        return true;
    }

    public bool _SPT_GET_COLOR(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_GET_COLOR");
        return true;
    }

    /// <summary>
    /// _SPT_VAN_SET_POS and _SPT_VAN_SET_ROT log their own names and return true. Like the other
    /// setters, they do nothing further with the stack.
    /// </summary>
    public bool _SPT_VAN_SET_POS(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_VAN_SET_POS");
        return true;
    }

    public bool _SPT_VAN_SET_ROT(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_VAN_SET_ROT");
        return true;
    }

    public bool _SPT_ADD_POS(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_ADD_POS");
        return true;
    }

    public bool _SPT_ADD_ROTZ(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_ADD_ROTZ");
        return true;
    }

    /// <summary>
    /// _SPT_ADD_COLOR keeps no running colour. Each call is independent of the previous ones, so no
    /// value can build up or overflow across calls.
    /// </summary>
    public bool _SPT_ADD_COLOR(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_ADD_COLOR");
        return true;
    }

    public bool _SPT_WORLD_ROT(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_WORLD_ROT");
        return true;
    }

    public bool _SPT_SET_LIFE(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_SET_LIFE");
        return true;
    }

    /// <summary>
    /// The _SPT_SET_VELO_ and _SPT_SET_ACC_ handlers, from here to _SPT_VAN_SET_SCL, store nothing
    /// for later frames. No per-frame change follows from these calls; each call's effect ends with
    /// its one log line.
    /// </summary>
    public bool _SPT_SET_VELO_POS(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_SET_VELO_POS");
        return true;
    }

    public bool _SPT_SET_ACC_POS(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_SET_ACC_POS");
        return true;
    }

    public bool _SPT_SET_VELO_ROTZ(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_SET_VELO_ROTZ");
        return true;
    }

    public bool _SPT_SET_ACC_ROTZ(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_SET_ACC_ROTZ");
        return true;
    }

    public bool _SPT_SET_VELO_COL(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_SET_VELO_COL");
        return true;
    }

    public bool _SPT_SET_ACC_COL(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_SET_ACC_COL");
        return true;
    }

    public bool _SPT_SET_BLINKING(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_SET_BLINKING");
        return true;
    }

    public bool _SPT_VAN_SET_COL(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_VAN_SET_COL");
        return true;
    }

    public bool _SPT_SET_VELO_SCL(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_SET_VELO_SCL");
        return true;
    }

    public bool _SPT_SET_ACC_SCL(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_SET_ACC_SCL");
        return true;
    }

    public bool _SPT_VAN_SET_SCL(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_VAN_SET_SCL");
        return true;
    }

    /// <summary>
    /// _SPT_SCALE_CONV and _SPT_COLOR_CONV push no converted value onto the stack. A script reading
    /// the top of the stack afterwards sees what it pushed before the call.
    /// </summary>
    public bool _SPT_SCALE_CONV(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_SCALE_CONV");
        return true;
    }

    public bool _SPT_COLOR_CONV(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_COLOR_CONV");
        return true;
    }

    /// <summary>
    /// The _SCN_GET_ handlers here and further down return true without pushing a position,
    /// rotation or direction. Their console lines are the only sign they ran.
    /// </summary>
    public bool _SCN_GET_CHR_POS(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SCN_GET_CHR_POS");
        return true;
    }

    public bool _SCN_GET_CHR_ROT(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SCN_GET_CHR_ROT");
        return true;
    }

    public bool _SCN_GET_CHR_FRM_POS(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SCN_GET_CHR_FRM_POS");
        return true;
    }

    /// <summary>
    /// _INTERSECTION_POINT reads no points or lines from the stack, so no case arises for parallel
    /// or missing input; every call logs its name and returns true.
    /// </summary>
    public bool _INTERSECTION_POINT(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_INTERSECTION_POINT");
        return true;
    }

    /// <summary>
    /// The sound handlers from here to _MON_SE_STOP2 keep no playback state. A stop with no prior
    /// play, or two plays in a row, each just add one log entry and return true.
    /// </summary>
    public bool _MON_SE_PLAY(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_MON_SE_PLAY");
        return true;
    }

    public bool _MON_SE_STOP(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_MON_SE_STOP");
        return true;
    }

    public bool _BTL_SE_PLAY(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_BTL_SE_PLAY");
        return true;
    }

    public bool _BTL_SE_STOP(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_BTL_SE_STOP");
        return true;
    }

    public bool _BSE_SE_PLAY(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_BSE_SE_PLAY");
        return true;
    }

    public bool _BSE_SE_STOP(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_BSE_SE_STOP");
        return true;
    }

    public bool _MON_SE_PLAY2(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_MON_SE_PLAY2");
        return true;
    }

    public bool _MON_SE_STOP2(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_MON_SE_STOP2");
        return true;
    }

    /// <summary>
    /// _SET_LIGHT_FLAG stores no flag. It follows the same log-and-true path as the handlers around
    /// it.
    /// </summary>
    public bool _SET_LIGHT_FLAG(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SET_LIGHT_FLAG");
        return true;
    }

    public bool _SCN_GET_CHR_ENTOBJ_POS(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SCN_GET_CHR_ENTOBJ_POS");
        return true;
    }

    public bool _SCN_GET_CHR_FRM_DIR(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SCN_GET_CHR_FRM_DIR");
        return true;
    }

    public bool _SCN_GET_CHR_FRM_ROT(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SCN_GET_CHR_FRM_ROT");
        return true;
    }

    public bool _SCN_GET_ENTRY_OBJ_POS(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SCN_GET_ENTRY_OBJ_POS");
        return true;
    }

    /// <summary>
    /// _CREATE_DAMAGE, _DELETE_DAMAGE and the _DMG_ setters share no state. Calling a setter before
    /// create, or after delete, gives the same log line and true as calling it in between.
    /// </summary>
    public bool _CREATE_DAMAGE(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_CREATE_DAMAGE");
        return true;
    }

    public bool _DELETE_DAMAGE(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_DELETE_DAMAGE");
        return true;
    }

    public bool _DMG_SET_POS(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_DMG_SET_POS");
        return true;
    }

    public bool _DMG_SET_FRONT_VECT(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_DMG_SET_FRONT_VECT");
        return true;
    }

    public bool _DMG_SET_DAMAGE(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_DMG_SET_DAMAGE");
        return true;
    }

    /// <summary>
    /// The _COLPRIM_ handlers keep the same pattern. _COLPRIM_GET_HITCNT and _COLPRIM_GET_REVCNT
    /// put no count on the stack, so the true return and the log line are the whole result a caller
    /// gets.
    /// </summary>
    public bool _COLPRIM_CREATE(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_COLPRIM_CREATE");
        return true;
    }

    public bool _COLPRIM_SET_COORD(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_COLPRIM_SET_COORD");
        return true;
    }

    public bool _COLPRIM_DELETE(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_COLPRIM_DELETE");
        return true;
    }

    public bool _COLPRIM_GET_HITCNT(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_COLPRIM_GET_HITCNT");
        return true;
    }

    public bool _COLPRIM_SET_DAMAGE(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_COLPRIM_SET_DAMAGE");
        return true;
    }

    /// <summary>
    /// _COLPRIM_GET_HIT_POS and _COLPRIM_GET_GIFT read nothing from obj and push nothing onto the
    /// stack, whatever was set through _COLPRIM_SET_COORD or _COLPRIM_SET_DAMAGE before.
    /// </summary>
    public bool _COLPRIM_GET_HIT_POS(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_COLPRIM_GET_HIT_POS");
        return true;
    }

    public bool _COLPRIM_GET_GIFT(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_COLPRIM_GET_GIFT");
        return true;
    }

    public bool _COLPRIM_GET_REVCNT(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_COLPRIM_GET_REVCNT");
        return true;
    }

    /// <summary>
    /// The _ES_ handlers from here to _ES_SET_VALUE keep the same pattern. _ES_CREATE returns no
    /// handle, and the _ES_SET_ calls take no handle from the stack, so their order does not
    /// matter.
    /// </summary>
    public bool _ES_CREATE(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_ES_CREATE");
        return true;
    }

    public bool _ES_SET_VECT1(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_ES_SET_VECT1");
        return true;
    }

    public bool _ES_SET_VECT2(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_ES_SET_VECT2");
        return true;
    }

    public bool _ES_SET_TARGET_ID(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_ES_SET_TARGET_ID");
        return true;
    }

    public bool _ES_SET_COLPRIM(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_ES_SET_COLPRIM");
        return true;
    }

    public bool _ES_SET_VALUE(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_ES_SET_VALUE");
        return true;
    }

    /// <summary>
    /// _GET_EOH_POS and the camera handlers that follow push no coordinates. Each logs its own
    /// name, for example "***** Ext function _GET_CAMERA_POS", and returns true.
    /// </summary>
    public bool _GET_EOH_POS(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_GET_EOH_POS");
        return true;
    }

    public bool _GET_CAMERA_POS(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_GET_CAMERA_POS");
        return true;
    }

    public bool _GET_CAMERA_REF(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_GET_CAMERA_REF");
        return true;
    }

    /// <summary>
    /// _MOVE_CAMERA_AREA moves nothing. Its effect is the single console entry naming it.
    /// </summary>
    public bool _MOVE_CAMERA_AREA(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_MOVE_CAMERA_AREA");
        return true;
    }

    /// <summary>
    /// _INNER_PRODUCT reads no vectors and pushes no product. With empty or mismatched arguments it
    /// behaves exactly as with any other input.
    /// </summary>
    public bool _INNER_PRODUCT(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_INNER_PRODUCT");
        return true;
    }

    /// <summary>
    /// _SPT_SET_ZMASK sits apart from the other _SPT_ handlers but follows the same path: it logs
    /// "***** Ext function _SPT_SET_ZMASK" and returns true.
    /// </summary>
    public bool _SPT_SET_ZMASK(ScriptStack stack, int argc, ref int retry, System.Object obj) {
        DebugCallLog("_SPT_SET_ZMASK");
        return true;
    }
}
