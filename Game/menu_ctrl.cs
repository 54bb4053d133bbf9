/*
 * Moves a selection cursor over a grid of menu entries, runs per-input callbacks for the active
 * key, and prepares talk-message parameters. CMenuPartsCtrlIF keeps a table of MKEY_CTRL entries.
 * Each entry pairs a shared definition (name, grid limits, callback table) with its own cursor
 * environment. SetActiveKey finds an entry by name, optionally zeroes it, and runs its reset and
 * init callbacks. Each callback gets an MKEY_FUNC_ARG that snapshots the environment, so it can
 * compare old and new cursor coordinates and wrap or clamp them to the grid limits.
 * CFIELD_CMN_TALKMES_INFO gathers message parameters and pushes them into a CMessage, and
 * menu_draw_info rescales animation counts and speeds for the frame rate.
 */
using Debug = cpp.Debug;
using System;

public static class menu_ctrl
{
    /// <summary>
    /// Each flag uses its own bit, so the three can be ORed into one int and tested separately.
    /// </summary>
    public const int	MENU_CBIT_DISABLE_BTN		= (1<<0);		// 0001
    public const int	MENU_CBIT_DISABLE_FUNC		= (1<<1);		// 0002
    public const int	MENU_CBIT_RESET_FUNC		= (1<<2);		// 0004

    public const int SHRT_MAX = (0xFFFF);
    /// <summary>
    /// Evaluates to 65534 (0xFFFE).
    /// </summary>
    public const int DEF_GRIDLIMIT_LOOP = (SHRT_MAX-1);

    /// <summary>
    /// The value -1 ends a MENU_FUNC_TABLE array: SearchFunc stops at the first entry whose
    /// call_input is not above -1.
    /// </summary>
    public const int MEKYFUNC_CALLINPUT_NONE = (-1);
    public const int MEKYFUNC_CALLINPUT_START = 0;
    public const int MEKYFUNC_CALLINPUT_END = (MEKYFUNC_CALLINPUT_START+999);



    /// <summary>
    /// Special input ids follow the 0..999 range in steps of one: SP is 1000, ALWAYS 1001, SELKEY
    /// 1002, INIT 1003, INIT_RESET 1004 and LR_SP 1005. SetActiveKey looks up INIT and INIT_RESET
    /// by these values.
    /// </summary>
    public const int MKEYFUNC_CALLINPUT_ID_SP = (MEKYFUNC_CALLINPUT_END + 1);
    public const int MKEYFUNC_CALLINPUT_ID_ALWAYS = (MKEYFUNC_CALLINPUT_ID_SP + 1);
    public const int MKEYFUNC_CALLINPUT_ID_SELKEY = (MKEYFUNC_CALLINPUT_ID_ALWAYS + 1);
    public const int MKEYFUNC_CALLINPUT_ID_INIT = (MKEYFUNC_CALLINPUT_ID_SELKEY + 1);
    public const int MKEYFUNC_CALLINPUT_ID_INIT_RESET = (MKEYFUNC_CALLINPUT_ID_INIT + 1);
    public const int MKEYFUNC_CALLINPUT_ID_LR_SP = (MKEYFUNC_CALLINPUT_ID_INIT_RESET + 1);

    /// <summary>
    /// User ids start at 1100, which leaves 1006..1099 unassigned.
    /// </summary>
    public const int MKEYFUNC_CALLINPUT_ID_USER_BEGIN = 1100;

    public const int MEKYFUNC_RET_NORMAL = 0;
    public const int MEKYFUNC_RET_EXE_END = 1;
    public const int MEKYFUNC_RET_SPCODE_0 = 1000;
    /// <summary>
    /// The default equals EXE_END (1), while the base KeyStep returns NORMAL (0).
    /// </summary>
    public const int MEKYFUNC_RET_DEFAULT = MEKYFUNC_RET_EXE_END;


    public enum MKEY_CALLACT
    {
        MKEY_CALLACT_MOVE = 0,
        MKEY_CALLACT_OK,
        MKEY_CALLACT_CANSEL,
        MKEY_CALLACT_INIT,
        MKEY_CALLACT_EXIT,
        MKEY_CALLACT_ALWAYS,
        MKEY_CALLACT_BTN,
    };

    /// <summary>
    /// Direction flags use bits 0..3 and stop flags use bits 12..15, so the two groups never
    /// overlap. YOKO is LEFT|RIGHT (12) and TATE is UP|DOWN (3). CheckOverFlowStatus(enum) is true
    /// when any bit of the mask is set, so YOKO matches either side.
    /// </summary>
    public enum eMKEY_OVER_STATUS
    {
        MKEY_OVER_UP = (1<<0),
        MKEY_OVER_DOWN = (1<<1),
        MKEY_OVER_LEFT = (1<<2),
        MKEY_OVER_RIGHT = (1<<3),
        MKEY_OVER_STOP_UP = (1<<12),
        MKEY_OVER_STOP_DOWN = (1<<13),
        MKEY_OVER_STOP_LEFT = (1<<14),
        MKEY_OVER_STOP_RIGHT = (1<<15),
        MKEY_OVER_YOKO =          (MKEY_OVER_LEFT|MKEY_OVER_RIGHT),
        MKEY_OVER_TATE =          (MKEY_OVER_UP|MKEY_OVER_DOWN),
    };

    /// <summary>
    /// Selects the axis that the MKEY_FUNC_ARG coordinate queries and limit setters act on.
    /// </summary>
    public enum eMKEY_SELDIF_MODE
    {
        MKEY_SELDIF_X,
        MKEY_SELDIF_Y,
    }
}

public static class menu_ctrl_util
{
    /// <summary>
    /// SetGameItemString writes this single space when an item name lookup yields null.
    /// </summary>
    public static string dmy_space_string = " ";
}

/// <summary>
/// Value type, so assigning a Short2 copies both coordinates.
/// </summary>
public struct Short2
{
    public short x;
    public short y;
    public Short2(short v0, short v1)
    {
        this.x = v0;
        this.y = v1;
    }
}

/// <summary>
/// In grid_wh, s0/s1 hold the X/Y limits used by ResetSelectOver, and s2/s3 the second pair used by
/// ResetSelectOver_2 and set through ChangeGridLimit's lim1.
/// </summary>
public struct Short4
{
    public short s0;
    public short s1;
    public short s2;
    public short s3;

    // Constructor.
    public Short4(short v0, short v1, short v2, short v3)
    {
        this.s0 = v0;
        this.s1 = v1;
        this.s2 = v2;
        this.s3 = v3;
    }
}


/// <summary>
/// Splits a cursor coordinate into an offset (pos) and a top (wpos), and GetCrd* returns their sum.
/// For example, wpos.y 3 and pos.y 2 give coordinate 5.
/// </summary>
public class MKEY_CTRL_ENV
{
    public Short4 grid_wh;
    public Short2 pos;
    public Short2 wpos;
    public MKEY_CTRL_ENV()
    {
    }

    public int GetCrdX() { return wpos.x + pos.x; }
    public int GetCrdY() { return wpos.y + pos.y; }
    public int GetOfsX() { return pos.x; }
    public int GetOfsY() { return pos.y; }
    public int GetTopX() { return wpos.x; }
    public int GetTopY() { return wpos.y; }

    /// <summary>
    /// Short2 and Short4 are structs, so these assignments copy values, and later edits to dest
    /// never reach this instance.
    /// </summary>
    public void CopyTo(MKEY_CTRL_ENV dest)
    {
        dest.grid_wh = this.grid_wh;
        dest.pos = this.pos;
        dest.wpos = this.wpos;
    }
}


/// <summary>
/// Argument handed to every key callback. env_old is a private snapshot taken at construction.
/// p_now is the live environment object itself, so a callback writing through p_now moves the key's
/// actual cursor.
/// </summary>
public class MKEY_FUNC_ARG
{
    public MKEY_CTRL_ENV	env_old;
    public MKEY_CTRL_ENV    p_now;
    public int input_work;
    public CMenuPartsCtrlIF pCtrlIF;

    public MKEY_FUNC_ARG(MKEY_CTRL_ENV p, CMenuPartsCtrlIF CtrlIF)
    {
        env_old = new MKEY_CTRL_ENV();
        // The copy keeps env_old fixed at the construction-time position while the callback
        // changes p_now.
        p.CopyTo(env_old);
        p_now = p;
        input_work = 0;
        this.pCtrlIF = CtrlIF;
    }

    /// <summary>
    /// Returns the signed change of the combined coordinate on one axis since construction, or 0
    /// when p_now is null. For example, an old X of 2 and a current X of 5 give 3.
    /// </summary>
    public int CheckSelectDif(menu_ctrl.eMKEY_SELDIF_MODE cord)
    {
        if (p_now == null) return 0;
        if (cord == menu_ctrl.eMKEY_SELDIF_MODE.MKEY_SELDIF_X && p_now.GetCrdX() != env_old.GetCrdX())
        {
            return p_now.GetCrdX() - env_old.GetCrdX();
        }
        else if 
            (cord == menu_ctrl.eMKEY_SELDIF_MODE.MKEY_SELDIF_Y && p_now.GetCrdY() != env_old.GetCrdY())
        {
            return (p_now.GetCrdY() - env_old.GetCrdY());
        }
        return 0;
    }

    /// <summary>
    /// Returns 1 when either axis moved and 0 otherwise, without telling which axis.
    /// </summary>
    public int CheckSelectDif()
    {

        if (CheckSelectDif(menu_ctrl.eMKEY_SELDIF_MODE.MKEY_SELDIF_X) != 0 ||
            CheckSelectDif(menu_ctrl.eMKEY_SELDIF_MODE.MKEY_SELDIF_Y) != 0)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// On each axis, a coordinate outside 0..limit (limit inclusive) resets wpos to 0 and places
    /// pos at an end. With loop true, below 0 goes to the limit and above the limit goes to 0. With
    /// loop false, each side clamps to its own end. Returns 1 whenever p_now is present.
    /// </summary>
    public int ResetSelectOver(bool loop = true)
    {
        if (p_now == null) return 0;
        int val = 0;
        int max = p_now.grid_wh.s0;
        int val_y = 0;
        int max_y = p_now.grid_wh.s1;
        // Looping swaps the targets so that underflow lands on the far end and overflow lands on
        // 0.
        if (loop)
        {
            val = p_now.grid_wh.s0;
            max = 0;
            val_y = p_now.grid_wh.s1;
            max_y = 0;
        }
        int ret = 0;
        // The checks run in sequence. With s0 = 4, loop true and X = -1, pos.x becomes 4. The next
        // test, 4 < 4, is false, so the value is not adjusted twice.
        if (p_now.GetCrdX() < 0)
        {
            p_now.wpos.x = 0;
            p_now.pos.x = (short)val;
            ret |= 1;
        }
        if (p_now.grid_wh.s0 < p_now.GetCrdX())
        {
            p_now.wpos.x = 0;
            p_now.pos.x = (short)max;
            ret |= 2;
        }
        if (p_now.GetCrdY() < 0)
        {
            p_now.wpos.y = 0;
            p_now.pos.y = (short)val_y;
            ret |= 4;
        }
        if (p_now.grid_wh.s1 < p_now.GetCrdY())
        {
            p_now.wpos.y = 0;
            p_now.pos.y = (short)max_y;
            ret |= 8;
        }
        return 1;
    }

    /// <summary>
    /// Same wrap or clamp as ResetSelectOver, but against the second limit pair s2 (X) and s3 (Y).
    /// </summary>
    public int ResetSelectOver_2(bool loop = true)
    {
        if (p_now == null) return 0;
        int val = 0;
        int max = p_now.grid_wh.s2;
        int val_y = 0;
        int max_y = p_now.grid_wh.s3;
        if (loop)
        {
            val = p_now.grid_wh.s2;
            max = 0;
            val_y = p_now.grid_wh.s3;
            max_y = 0;
        }
        int ret = 0;
        if (p_now.GetCrdX() < 0)
        {
            p_now.wpos.x = 0;
            p_now.pos.x = (short)val;
            ret |= 1;
        }
        if (p_now.grid_wh.s2 < p_now.GetCrdX())
        {
            p_now.wpos.x = 0;
            p_now.pos.x = (short)max;
            ret |= 2;
        }
        if (p_now.GetCrdY() < 0)
        {
            p_now.wpos.y = 0;
            p_now.pos.y = (short)val_y;
            ret |= 4;
        }
        if (p_now.grid_wh.s3 < p_now.GetCrdY())
        {
            p_now.wpos.y = 0;
            p_now.pos.y = (short)max_y;
            ret |= 8;
        }
        return 1;
    }

    /// <summary>
    /// Reads the current combined coordinate, wpos plus pos, and returns 0 when p_now is null.
    /// </summary>
    public int GetCrdNow(menu_ctrl.eMKEY_SELDIF_MODE cord)
    {

        if (p_now == null) return 0;
        if (cord == menu_ctrl.eMKEY_SELDIF_MODE.MKEY_SELDIF_X)
        {
            return p_now.GetCrdX();
        }
        else if
            (cord == menu_ctrl.eMKEY_SELDIF_MODE.MKEY_SELDIF_Y)
        {
            return p_now.GetCrdY();
        }
        return 0;
    }

    public int GetCrdX()
    {
        return GetCrdNow(menu_ctrl.eMKEY_SELDIF_MODE.MKEY_SELDIF_X);
    }

    public int GetCrdY()
    {
        return GetCrdNow(menu_ctrl.eMKEY_SELDIF_MODE.MKEY_SELDIF_Y);
    }

    /// <summary>
    /// Writes into the live environment, not the definition, so the change outlives the callback.
    /// KeyReset does not restore it, but SetBaseKeyTbl copies def.grid_wh back. The value is
    /// truncated to short.
    /// </summary>
    public void ChangeGridLimit(menu_ctrl.eMKEY_SELDIF_MODE cord, int lim0)
    {

        if (p_now == null) return;
        if (cord == menu_ctrl.eMKEY_SELDIF_MODE.MKEY_SELDIF_X)
        {
            p_now.grid_wh.s0 = (short)lim0;
        }
        if (cord == menu_ctrl.eMKEY_SELDIF_MODE.MKEY_SELDIF_Y)
        {
            p_now.grid_wh.s1 = (short)lim0;
        }
    }

    /// <summary>
    /// Same as the one-limit overload, but also writes the second limit (s2 or s3) used by
    /// ResetSelectOver_2.
    /// </summary>
    public void ChangeGridLimit(menu_ctrl.eMKEY_SELDIF_MODE cord, int lim0, int lim1)
    {
        if (p_now == null) return;
        if (cord == menu_ctrl.eMKEY_SELDIF_MODE.MKEY_SELDIF_X)
        {
            p_now.grid_wh.s0 = (short)lim0;
            p_now.grid_wh.s2 = (short)lim1;
        }
        if (cord == menu_ctrl.eMKEY_SELDIF_MODE.MKEY_SELDIF_Y)
        {
            p_now.grid_wh.s1 = (short)lim0;
            p_now.grid_wh.s3 = (short)lim1;
        }
    }
}

/// <summary>
/// Maps one input id to the callback that ExeFunc or SetActiveKey invokes for it.
/// </summary>
public class MENU_FUNC_TABLE
{
    public int call_input;
    public MKEY_FUNC func;
    public MENU_FUNC_TABLE(int call_input,MKEY_FUNC func)
    {
        this.call_input = call_input;
        this.func = func;
    }
}

/// <summary>
/// Static description of a key, shared by reference with its MKEY_CTRL. SetBaseKeyTbl copies
/// grid_wh into the key's environment.
/// </summary>
public class MKEY_CTRL_DEF
{
    public string name;
    public Short4 grid_wh;
    public MENU_FUNC_TABLE[] call_fnc;
    public MKEY_CTRL_DEF(string name, Short4 grid_wh,MENU_FUNC_TABLE[] call_fnc)
    {
        this.name = name;
        this.grid_wh = grid_wh;
        this.call_fnc = call_fnc;
    }
}


/// <summary>
/// Each key owns its environment, which holds the mutable cursor, while def may be shared.
/// </summary>
public class MKEY_CTRL
{

    public MKEY_CTRL_DEF	def;
    public MKEY_CTRL_ENV	env;
    public MKEY_CTRL()
    {
        env = new MKEY_CTRL_ENV();
    }
}



public class CMenuPartsCtrlIF
{
    protected string act_key_name = string.Empty;
    public enum MKEY_MATRIX
    {
        MKEY_MATRIX_SELECT = (1<<0),
    }

    protected enum MKEY_SET_STATUS
    {
        NONE,
        FAILURE,
        RESET,
        RESET_FINISH,
        INIT,
        INIT_FINISH,
        SUCCESS,
    }
    /// <summary>
    /// Key slots that SerachKey scans until it reaches an entry whose def is null. SetBaseKeyTbl
    /// writes that terminator.
    /// </summary>
    protected MKEY_CTRL[] base_key_tbl;
    protected MKEY_CTRL act_key;
    protected CMenuPartsGroupManager act_group;
    /// <summary>
    /// Holds eMKEY_OVER_STATUS bits. Within this class it is changed only by SetOverFlowStatus,
    /// which ORs bits in.
    /// </summary>
    protected int over_flow_status;
    protected short m_tenkey_snd_no;
    /// <summary>
    /// Bits set through SetFrmBit and cleared together by Update. SetActiveKey and
    /// SetActiveKeyForce set bit 2, and SetActiveKey also sets bit 4 when resetting.
    /// </summary>
    protected byte m_frm_bit_check;
    /// <summary>
    /// SetActiveKey moves this from NONE through RESET/RESET_FINISH and INIT/INIT_FINISH to
    /// SUCCESS, or to FAILURE.
    /// </summary>
    protected MKEY_SET_STATUS act_key_status;

    public CMenuPartsCtrlIF()
    { }

    public MKEY_CTRL_ENV GetEnv()
    {
        if (act_key == null) return null;
        return act_key.env;
    }

    public MKEY_CTRL_DEF GetDef()
    {
        if (act_key == null) return null;
        return act_key.def;
    }

    /// <summary>
    /// True only after SetActiveKey completed and Update has run since, because bit 2 stays set
    /// until Update clears the frame bits. A key activated in this cycle, including inside its own
    /// init callback, reports not ready.
    /// </summary>
    public bool IsActiveKeyReadyToUse()
    {
        bool result = false;
        if(act_key != null
            && act_key_status == MKEY_SET_STATUS.SUCCESS
            && CheckFrmBit(2) == 0 )
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Compares against act_key_name. SetActiveKey sets that name, but SetActiveKeyForce leaves it
    /// unchanged.
    /// </summary>
    public bool IsActiveKeyReadyToUse(string keyname)
    {
        bool result = false;
        
        if (keyname == act_key_name && IsActiveKeyReadyToUse())
        {
            result = true;
        }
        return result;
    }

    public string GetActiveKeyName()
    {
        return act_key_name;
    }

    public MKEY_CTRL_ENV GetEnvOrder(string name)
    {
        MKEY_CTRL key = SerachKey(name);
        if (key == null) return null;
        return key.env;
    }

    /// <summary>
    /// Linear scan that returns the first key whose definition name matches. The table must end
    /// with an entry whose def is null, or the index runs past the array and throws
    /// IndexOutOfRangeException.
    /// </summary>
    public MKEY_CTRL SerachKey(string name)
    {
        if (base_key_tbl == null) return null;
        int i = 0;
        MKEY_CTRL key = base_key_tbl[i];
        while (key.def != null)
        {
            if (key.def.name != null && key.def.name == name)
            {
                return key;
            }
            i++;
            key = base_key_tbl[i];
        }
        return null;
    }

    /// <summary>
    /// Compares references, so true means act_key is the exact table entry found for this name.
    /// </summary>
    public bool IsActiveKey(string name)
    {
        if (base_key_tbl == null) return false;
        MKEY_CTRL key = SerachKey(name);
        if(key != null && act_key != null)
        {
            if(key == act_key)
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Pairs each definition with the key slot at the same index, copies its grid limits, and
    /// zeroes the cursor. key_tbl must end with a definition whose name is null or empty, and
    /// base_key_tbl must already exist, as allocated by SetUserStack.
    /// </summary>
    public void SetBaseKeyTbl(MKEY_CTRL_DEF[] key_tbl, CMenuPartsGroupManager group)
    {
        int key_tbl_cnt = 0;
        int tbl_idx = 0;
        MKEY_CTRL_DEF def = key_tbl[tbl_idx];
        int ctrl_idx = 0;
        MKEY_CTRL key = base_key_tbl[ctrl_idx];
        // The condition tests the definition assigned in the previous pass. With definitions A, B
        // and an empty one, slots 0 and 1 get A and B, and slot 2 gets the empty one before the
        // loop exits.
        while (string.IsNullOrEmpty(def.name) == false)
        {
            key = base_key_tbl[ctrl_idx];
            def = key_tbl[tbl_idx];
            key.def = def;
            key.env.grid_wh = def.grid_wh;
            KeyReset(key);
            ctrl_idx++;
            tbl_idx++;
            key_tbl_cnt++;
        }
        // The slot that received the empty-named definition becomes the table terminator that
        // SerachKey stops at.
        key.def = null;
        act_group = group;
    }

    /// <summary>
    /// Scans the active key's callback table until a null slot or an id of -1 or lower, and returns
    /// the first entry with the requested id. Returns null when no key is active.
    /// </summary>
    public MENU_FUNC_TABLE SearchFunc(int input_id)
    {
        int i;
        if (act_key == null) return null;
        for(i = 0;act_key.def.call_fnc[i] != null && act_key.def.call_fnc[i].call_input > -1;i++)
        {
            if (act_key.def.call_fnc[i].call_input == input_id)
            {
                return act_key.def.call_fnc[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Builds a new argument on each call, so env_old holds the position at the moment of the call.
    /// Returns false only when no matching entry exists.
    /// </summary>
    public bool ExeFunc(int func_id)
    {
        MENU_FUNC_TABLE func_t =  SearchFunc(func_id);
        if (func_t == null) { return false; }
        MKEY_FUNC_ARG arg = new MKEY_FUNC_ARG(act_key.env,this);
        func_t.func(arg,act_group);
        return true;
    }


    public int GetOverFlowStatus()
    {
        return (over_flow_status);
    }

    public bool CheckOverFlowStatus(menu_ctrl.eMKEY_OVER_STATUS bit)
    {
        if ((GetOverFlowStatus() & (int)bit) != 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// ORs the bits in, so passing 0 changes nothing, and no bit is cleared here.
    /// </summary>
    public void SetOverFlowStatus(int bit)
    {
        over_flow_status |= bit;
    }

    /// <summary>
    /// Applies one scroll step for the first overflow bit set, checked in the order UP, DOWN, LEFT,
    /// RIGHT, and returns true. Returns false when no direction bit is set. With no active key or
    /// definition it returns true and changes nothing.
    /// </summary>
    public bool CheckOverFlowStatus(int pos_add_ud, int pos_add_lr = 0)
    {
        if (act_key == null) return true;
        if (act_key.def == null) return true;
        
        MKEY_CTRL_ENV env = act_key.env;
        
        // UP adds to pos.y, and any excess over s1 becomes wpos.y. For example, s1 4, pos.y 4 and
        // an add of 1 give pos.y 5, so wpos.y becomes 1 and pos.y 4. wpos.y is assigned, not
        // accumulated.
        if (CheckOverFlowStatus(menu_ctrl.eMKEY_OVER_STATUS.MKEY_OVER_UP))
        {
            env.pos.y += (short)pos_add_ud;            
            if (env.grid_wh.s1 < env.pos.y)
            {
                env.wpos.y = (short)(env.pos.y - env.grid_wh.s1);
                env.pos.y = env.grid_wh.s1;
            }
            return true;
        }
        // DOWN subtracts and floors pos.y at 0, and resets wpos.y to 0 once pos.y is below s1. For
        // example, pos.y 1 minus 2 becomes 0, then wpos.y becomes 0.
        if (CheckOverFlowStatus(menu_ctrl.eMKEY_OVER_STATUS.MKEY_OVER_DOWN))
        {
            env.pos.y -= (short)pos_add_ud;
            if (env.pos.y < 0)
            {
                env.pos.y = 0;
            }
            if (env.pos.y < env.grid_wh.s1)
            {
                env.wpos.y = 0;
            }
            return true;
        }
        // Horizontal steps change only pos.x, with no clamping and no change to wpos.x.
        if (CheckOverFlowStatus(menu_ctrl.eMKEY_OVER_STATUS.MKEY_OVER_LEFT))
        {
            env.pos.x += (short)pos_add_lr;
            return true;
        }
        if (CheckOverFlowStatus(menu_ctrl.eMKEY_OVER_STATUS.MKEY_OVER_RIGHT))
        {
            env.pos.x -= (short)pos_add_lr;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Zeroes the cursor offset and top but keeps grid_wh, including limits changed by
    /// ChangeGridLimit.
    /// </summary>
    public void KeyReset(MKEY_CTRL key)
    {
        key.env.pos.x = key.env.pos.y = 0;
        key.env.wpos.x = key.env.wpos.y = 0;
    }

    public void ActiveKeyReset()
    {
        if (act_key != null)
        {
            KeyReset(act_key);
        }
    }

    /// <summary>
    /// Clears the name and status first, so any failure leaves act_key_name empty. A null name also
    /// clears act_key. An unknown name returns false with status FAILURE but keeps the previous
    /// act_key.
    /// </summary>
    public bool SetActiveKey(string name, bool reset = false)
    {
        act_key_name = string.Empty;
        act_key_status = MKEY_SET_STATUS.NONE;
        if (name == null)
        {
            act_key = null;
            act_key_status = MKEY_SET_STATUS.FAILURE;
            return false;
        }
        MKEY_CTRL key = SerachKey(name);

        // The assertion fires only for a non-empty name that is not found, so an empty name fails
        // without it.
        Debug.AssertMsg(!(key == null && string.IsNullOrEmpty(name) == false), "Not Found Key:{0}", name);
        if (key == null)
        {
            act_key_status = MKEY_SET_STATUS.FAILURE;
            return false;
        }

        act_key = key;
        act_key_name = string.Copy(name);
        PS2MenuDebug.SetActiveKey(ref name);

        PS2MenuDebug.Log("##### Change Active Key:" + name + ":" + act_key.def.name);
        // With reset, the cursor is zeroed before the INIT_RESET callback runs, and the status
        // reads RESET during that call.
        if(reset)
        {
            SetFrmBit(4);
            KeyReset(key);

            MENU_FUNC_TABLE reset_func_t = SearchFunc(menu_ctrl.MKEYFUNC_CALLINPUT_ID_INIT_RESET);
            if (reset_func_t != null && reset_func_t.func != null)
            {
                MKEY_FUNC_ARG arg = new MKEY_FUNC_ARG(act_key.env, this);
                act_key_status = MKEY_SET_STATUS.RESET;
                reset_func_t.func(arg, act_group);
                act_key_status = MKEY_SET_STATUS.RESET_FINISH;
            }
        }

        // Set before the init callback, so IsActiveKeyReadyToUse is false inside the callback and
        // until the next Update.
        SetFrmBit(2);

        // Created after the optional reset, so env_old holds the zeroed position when reset is
        // true.
        MKEY_FUNC_ARG arg_init = new MKEY_FUNC_ARG(act_key.env, this);

        MENU_FUNC_TABLE init_func_t = SearchFunc(menu_ctrl.MKEYFUNC_CALLINPUT_ID_INIT);
        if (init_func_t != null && init_func_t.func != null)
        {
            act_key_status = MKEY_SET_STATUS.INIT;
            init_func_t.func(arg_init, act_group);
            act_key_status = MKEY_SET_STATUS.INIT_FINISH;
        }

        // Reaches SUCCESS whether or not an init callback exists.
        act_key_status = MKEY_SET_STATUS.SUCCESS;

        return true;
    }

    /// <summary>
    /// Switches the key without callbacks, reset, status or name update. An unknown name leaves
    /// act_key null but still returns true.
    /// </summary>
    public bool SetActiveKeyForce(string name)
    {
        if (name == null)
        {
            act_key = null;
            return false;
        }
        MKEY_CTRL key = SerachKey(name);
        act_key = key;
        SetFrmBit(2);
        return true;
    }

    /// <summary>
    /// Subclasses can override this. The base version only logs and returns MEKYFUNC_RET_NORMAL.
    /// </summary>
    public virtual int KeyStep()
    {
        UIDebug.Log("menu_ctrl.cs,KeyStep(),Do not Call");
        return menu_ctrl.MEKYFUNC_RET_NORMAL;
    }

    public void ExitProc() { }

    /// <summary>
    /// With flag true the bits are ORed in. With flag false the whole byte is replaced, not a
    /// single bit cleared: with bit 2 set, SetFrmBit(4, false) leaves 4. Returns the resulting
    /// byte.
    /// </summary>
    public int SetFrmBit(int set_bit, bool flag = true)
    {
        if (flag)
        {
            m_frm_bit_check |= (byte)set_bit;
        }
        else
        {
            m_frm_bit_check = (byte)set_bit;
        }
        return (m_frm_bit_check);
    }

    /// <summary>
    /// Returns 1 if any of the given bits is set, otherwise 0.
    /// </summary>
    public int CheckFrmBit(int check_bit)
    {
        if ((check_bit & m_frm_bit_check) != 0)
        {
            return 1;
        }
        return 0;
    }


    public void Step() { }

    /// <summary>
    /// Clears all frame bits. This ends the window during which a newly activated key reports not
    /// ready.
    /// </summary>
    public void Update()
    {
        m_frm_bit_check = 0;
    }

    /// <summary>
    /// Allocates n + 1 slots, the extra one holding the terminator that SetBaseKeyTbl writes.
    /// Returns without allocating when stack tests false.
    /// </summary>
    public void SetUserStack(mgCStack stack, int n)
    {
        if (!stack)
        {
            return;
        }
        base_key_tbl = mg_memory.NEW_TABLE<MKEY_CTRL>(null, n + 1);
    }


    /// <summary>
    /// Drops the table, active key and group. act_key_name, act_key_status, over_flow_status and
    /// the frame bits keep their values.
    /// </summary>
    public void Initialize()
    {
        base_key_tbl = null;
        act_key = null;
        act_group = null;
    }
}


/// <summary>
/// Collects up to 16 item numbers, values and strings, plus two string bodies, for one talk
/// message. -9999 marks unset numbers, and a negative mess_no makes IsDataEnable false.
/// </summary>
public class CFIELD_CMN_TALKMES_INFO
{
    public const int CMN_TALKMES_INFO_STRBODY_NUM = 2;

	public int	mess_no;
	public string mess_buff;
	public bool add_okuri;
	public bool add_message;
	public int[]	item_no;
	public int[]	value;
	public int[]	value_digit;
	public string[]	str;
	public sbyte[]	 _temp_no;
	public string[] _temp_buff;

    // Constructor.
    public CFIELD_CMN_TALKMES_INFO()
    {
        item_no = new int[16];
        value = new int[16];
        value_digit = new int[16];
        str = new string[16];
        _temp_no = new sbyte[2];
        _temp_buff = new string[2];
        Init();
    }


    public void SetItemNo(int no, int i_no)
    {
        item_no[no] = i_no;
    }

    public void SetValue(int no, int vlu, int dgt = -1)
    {
        value[no] = vlu;
        value_digit[no] = dgt;
    }

    public void SetStrPtr(int no, string p)
    {
        str[no] = p;
    }

    /// <summary>
    /// Fills the first of the two body slots whose number is negative. The call is dropped when
    /// both slots are taken or p is null. no is stored as sbyte, so only -128..127 keep their
    /// value.
    /// </summary>
    public void SetStrBody(int no, string p)
    {
        int idx = -1;
        for (int cnt = 0; cnt < CMN_TALKMES_INFO_STRBODY_NUM; ++cnt)
        {
            if (_temp_no[cnt] < 0)
            {
                idx = cnt;
                break;
            }
        }
        if (idx < 0)
        {
            return;
        }
        if (p == null)
        {
            return;
        }
        _temp_no[idx] = (sbyte)no;
        _temp_buff[idx] = p;
    }

    /// <summary>
    /// With add_mes the message is queued as an addition through the add_message flag that
    /// UpdateMess reads.
    /// </summary>
    public void SetMesNo(int mess, bool add_mes = false)
    {
        mess_no = mess;
        if (add_mes)
        {
            AddMess();
        }
    }

    public void SetMesString(string buf)
    {
        mess_buff = buf;
    }

    public void SetCharaNameScene(int no, int unit_no)
    {
        item_no[no] = menu_mes.GetDQCharacterNameID(unit_no);
    }

    /// <summary>
    /// Turns a party position into a unit number via the save data's party order, then stores that
    /// unit's character name id.
    /// </summary>
    public void SetCharaNameParty(int no, int party_no)
    {
        int unit_no;
        unit_no = dq_main.SaveData.UserData.GetPartyOrder(party_no);
        SetCharaNameScene(no, unit_no);
    }

    /// <summary>
    /// Falls back to a single space when the name lookup leaves name null.
    /// </summary>
    public void SetGameItemString(int str_no, int gameitem_no)
    {
        string name = null;
        itemdata.GetItemNameString(gameitem_no, ref name);
        if (name != null)
        {
            str[str_no] = name;
        }
        else
        {
            str[str_no] = menu_ctrl_util.dmy_space_string;
        }
    }

    public void SetGameItemNo(int no, int gameitem_no)
    {
        item_no[no] = itemdata.GetItemNameSystemNo(gameitem_no);

    }

    public void AddMess()
    {
        add_message = true;
    }

    public void SetOkuriFlag(bool flag)
    {
        add_okuri = flag;
    }

    /// <summary>
    /// Pushes all parameters into pMes, sets window-close and okuri drawing, resets MakeMesNo to
    /// -1, then builds the window. mess_buff takes precedence over mess_no. The add_mes argument or
    /// the add_message flag selects MakeMesWinAdd over MakeMesWin.
    /// </summary>
    public void UpdateMess(CMessage pMes, bool add_mes = false)
    {
        if (!pMes)
        {
            return;
        }
        int i = 0;
        for (i = 0; i < 16; i++)
        {
            pMes.SetItemNo(i, item_no[i]);
        }
        for (i = 0; i < 16; i++)
        {
            pMes.SetValue(i, value[i], value_digit[i]);
        }
        for (i = 0; i < 16; i++)
        {
            pMes.SetStr(i, str[i]);
        }
        // Runs after the str loop, so a body stored for number 3 overrides str[3].
        for (i = 0; i < CMN_TALKMES_INFO_STRBODY_NUM; i++)
        {
            if (_temp_no[i] < 0) continue;
            pMes.SetStr(_temp_no[i], _temp_buff[i]);
        }
        // With okuri the window stays open and the okuri marker is drawn; without it the window is
        // set to close.
        if (add_okuri)
        {
            pMes.SetWindowCloseFlg(false);
            pMes.DrawOkuri = true;
        }
        else
        {
            pMes.SetWindowCloseFlg(true);
            pMes.DrawOkuri = false;
        }
        pMes.MakeMesNo = -1;

        if (add_mes || add_message)
        {
            if (mess_buff != null)
            {
                pMes.MakeMesWinAdd(mess_buff);
            }
            else
            {
                pMes.MakeMesWinAdd(mess_no);
            }
        }
        else
        {
            if (mess_buff != null)
            {
                pMes.MakeMesWin(mess_buff);
            }
            else
            {
                pMes.MakeMesWin(mess_no);
            }
        }

    }

    public void SetAutoLinefeedWCommand(CMessage pMes)
    {
        if (!pMes) { return; };
        pMes.SetAutoLinefeedW();
    }

    public bool IsDataEnable()
    {
        return (0 <= mess_no);
    }

    /// <summary>
    /// The default id -9999 leaves IsDataEnable false, and Init(5) would make it true. Body slots
    /// are marked free with -1.
    /// </summary>
    public void Init(int mess_id = -9999)
    {
        int i;

        mess_buff = null;
        mess_no = mess_id;
        add_message = false;
        add_okuri = false;

        for (i = 0; i < 16; i++)
        {
            item_no[i] = -9999;
        }

        for (i = 0; i < 16; i++)
        {
            value[i] = -9999;
            value_digit[i] = -1;
        }

        for (i = 0; i < 16; i++)
        {
            str[i] = null;
        }
        for (i = 0; i < CMN_TALKMES_INFO_STRBODY_NUM; i++)
        {
            _temp_no[i] = -1;
            _temp_buff[i] = string.Empty;
        }
    }
    /// <summary>
    /// Copies element values into dst's existing arrays, so dst must come from this constructor,
    /// with 16 and 2 slots. Strings are duplicated with string.Copy.
    /// </summary>
    public void CopyTo(CFIELD_CMN_TALKMES_INFO dst)
    {
        dst.mess_buff = (mess_buff == null) ? null : string.Copy(mess_buff);
        dst.mess_no = mess_no;

        for (int i = 0; i < 16; i++)
        {
            dst.item_no[i] = item_no[i];
            dst.value[i] = value[i];
            dst.value_digit[i] = value_digit[i];
            dst.str[i] = (str[i] == null) ? null : string.Copy(str[i]);
        }
        for (int i = 0; i < CMN_TALKMES_INFO_STRBODY_NUM; i++)
        {
            dst._temp_no[i] = _temp_no[i];
            dst._temp_buff[i] = (_temp_buff[i] == null) ? null : string.Copy(_temp_buff[i]);
        }
        dst.add_okuri = add_okuri;
        dst.add_message = add_message;
    }
}

/// <summary>
/// Pairs a message with the key name to activate next and a reset flag. m_reset_func is stored and
/// cleared here but never invoked.
/// </summary>
public class C_KEY_FIELD_CMD_TALKMESS
{
    public CFIELD_CMN_TALKMES_INFO m_mesinfo;
    public string m_next_key;
    public bool m_reset;

    public delegate int TALKMES_RETKEY(CMenuPartsGroupManager pPman);
    public TALKMES_RETKEY m_reset_func;

    public C_KEY_FIELD_CMD_TALKMESS()
    {
        m_mesinfo = new CFIELD_CMN_TALKMES_INFO();
        Init();
    }

    public void UpdateMess(CMessage pMes, bool add_mes = false)
    {
        m_mesinfo.UpdateMess(pMes, add_mes);
    }

    public void SetOkuriFlag(bool flag)
    {
        m_mesinfo.SetOkuriFlag(flag);
    }

    public void SetAutoLinefeedWCommand(CMessage pMes)
    {
        m_mesinfo.SetAutoLinefeedWCommand(pMes);
    }

    /// <summary>
    /// A null key becomes an empty string, so m_next_key is never null after this call.
    /// </summary>
    public void SetNextKey(string k, bool r)
    {
        m_next_key = string.Empty;
        if (k != null)
        {
        	m_next_key = k;
        }
        m_reset = r;
    }

    public bool IsDataEnable()
    {
        return m_mesinfo.IsDataEnable();
    }

    public void Init()
    {
        m_mesinfo.Init(-9999);
        m_next_key = string.Empty;
        m_reset = false;
        m_reset_func = null;
    }

}

public class C_KEY_FIELD_CMD_TALKMESS_YESNO : C_KEY_FIELD_CMD_TALKMESS
{
    public C_KEY_FIELD_CMD_TALKMESS_YESNO() : base()
    {

    }
}



/// <summary>
/// Frame-rate scaling for menu animation. At FRMRATE_60, DEFANIMECNT_INT(10) gives 20,
/// DEFANIMECNT_INT_DIV(5) gives 2 by integer division, and DEFANIMECNT_FLTSPD(4) gives 2.
/// </summary>
public static class menu_draw_info
{
    public const int PRIMG_MOVSTYLE_FLEX = 0;
    public const int PRIMG_MOVSTYLE_NORMAL = 1;
    public const int PRIMG_MOVSTYLE_DIV = 2;

    public const float PRIMG_MOVSPD_FLEXDEF = 0.5f;
    public const float PRIMG_MOVSPD_FLEXERRCHK = 0.3f;

    public const int	DEF_MVINFO_USE_POS = (1<<0);		
    public const int	DEF_MVINFO_USE_PALLET = (1<<1);		
    /// <summary>
    /// 65535 covers all 16 low bits, so it includes both USE_POS and USE_PALLET.
    /// </summary>
    public const int	DEF_MVINFO_USE_ALL  = (65536-1);

    public const float MN_COLOR_ANIME_OFF = -1.0f;
    public const float MN_COLOR_RATE_DEF = 1.0f;
    public const int MN_COLOR_BASE_INT = 128;

    public static float menu_draw_info_move_def_speedrate = 1.0f;
    public static float menu_draw_info_move_def_animerate = 1.0f;

    public static short menu_draw_info_move_def_animecnt = 1;

    public static int DEFANIMECNT_INT(int _o)
    {
        return _o * menu_draw_info_move_def_animecnt;
    }

    public static int DEFANIMECNT_INT_DIV(int _o)
    {
        return _o / menu_draw_info_move_def_animecnt;
    }

    public static float DEFANIMECNT_FLT_DIV(float _o)
    {
        return _o / menu_draw_info_move_def_animecnt;
    }

    public static float DEFANIMECNT_FLT(float _o)
    {
        return _o * menu_draw_info_move_def_animecnt;
    }

    public static float DEFANIMECNT_FLTSPD(float _o)
    {
        return _o * menu_draw_info_move_def_speedrate;
    }

    /// <summary>
    /// Only 30 and 60 fps change the factors. Any other rate keeps the values from the last call,
    /// or the initial 1.0, 1.0 and 1.
    /// </summary>
    public static void ChangeDefalutMenuDrawInfo()
    {
        eFRAMERATE frm_r = mloop.GetNowFrameRate();

        if (frm_r == eFRAMERATE.FRMRATE_30)
        {
            menu_draw_info_move_def_speedrate = 1.0f;
            menu_draw_info_move_def_animerate = 1.0f;
            menu_draw_info_move_def_animecnt = 1;
        }
        if (frm_r == eFRAMERATE.FRMRATE_60)
        {
            menu_draw_info_move_def_speedrate = 0.5f;
            menu_draw_info_move_def_animerate = 0.5f;
            menu_draw_info_move_def_animecnt = 2;
        }
    }

}

/// <summary>
/// use_bit holds DEF_MVINFO_* flags. IsUsed is true while any bit is set, and SetBit(bit, false)
/// clears just those bits.
/// </summary>
public class CMPARTS_ANIMEBASE
{
    protected int use_bit = 0;
    // Constructor.
    public CMPARTS_ANIMEBASE()
    {
        Init();
    }

    public bool IsUsed()
    {
        return (use_bit != 0);
    }

    public bool CheckBit(int bit)
    {
        if((use_bit &bit) != 0)
        {
            return true;
        }
        return false;
    }
    public void SetBit(int bit, bool flag)
    {
        if (flag)
        {
            use_bit |= bit;
        }
        else
        {
            use_bit &= ~bit;
        }
    }

    public virtual void Init()
    {
        use_bit = 0;
    }
}


/// <summary>
/// C# runs field initializers before the base constructor, so the arrays exist when the base
/// constructor's virtual Init call reaches this override. Init then runs again from this
/// constructor.
/// </summary>
public class CMPARTS_MOVEINFO :CMPARTS_ANIMEBASE
{
    protected eMPTS_UNIQUE_ID m_after_parent;
    protected eMPTS_UNIQUE_ID m_refer_src;
    protected float[] next_xy = new float[2];
    protected short[] m_after_xy = new short[2];

    // Constructor.
    public CMPARTS_MOVEINFO()
    {
        Init();
    }
    /// <summary>
    /// Stores the target and sets USE_POS, which makes the next MoveDirect jump there.
    /// </summary>
    public void SetNextPos(int nowx, int nowy, int next_x, int next_y,
                   float sp_x, float sp_y, int style)
    {

        next_xy[0] = next_x;
        next_xy[1] = next_y;

        if (style == menu_draw_info.PRIMG_MOVSTYLE_NORMAL)
        {
            if (next_x < nowx && 0 < sp_x) sp_x *= -1f;
            if (next_y < nowy && 0 < sp_y) sp_y *= -1f;
        }


        SetBit(menu_draw_info.DEF_MVINFO_USE_POS, true);
    }

    /// <summary>
    /// Stores a target without setting USE_POS, so MoveDirect ignores it until a SetNextPos call.
    /// </summary>
    public void SetNextOnlyPos(int nowx, int nowy)
    {
        next_xy[0] = nowx;
        next_xy[1] = nowy;
    }

    public void SetMoveAfterParent(eMPTS_UNIQUE_ID id)
    {
        m_after_parent = id;
    }

    public eMPTS_UNIQUE_ID GetMoveAfterParent()
    {
        return m_after_parent;
    }

    public void SetReferID(eMPTS_UNIQUE_ID id)
    {
        m_refer_src = id;
    }

    public eMPTS_UNIQUE_ID GetReferID()
    {
        return m_refer_src;
    }

    /// <summary>
    /// Truncated to short before storage, and GetMoveAfterPos returns the stored values as floats.
    /// </summary>
    public void SetMoveAfterPos(int x, int y)
    {
        m_after_xy[0] = (short)x;
        m_after_xy[1] = (short)y;
    }

    public void GetMoveAfterPos(out float x, out float y)
    {
        x = m_after_xy[0];
        y = m_after_xy[1];
    }

    /// <summary>
    /// One-shot move: when a target is pending, the coordinates jump to it and the flag is cleared,
    /// and later calls leave x and y untouched.
    /// </summary>
    public void MoveDirect(ref float x, ref float y)
    {

        if (!CheckBit(menu_draw_info.DEF_MVINFO_USE_POS))
        {
            return;
        }
        x = next_xy[0];
        y = next_xy[1];
        SetBit(menu_draw_info.DEF_MVINFO_USE_POS,false);
    }

    public override void Init()
    {
        base.Init();
        m_after_parent = eMPTS_UNIQUE_ID.MUID_NONE;
        SetMoveAfterPos(0, 0);
        SetReferID(eMPTS_UNIQUE_ID.MUID_NONE);
    }
}

/// <summary>
/// IsUsed reports the table first, then the function, then none, so a set table hides a set
/// function.
/// </summary>
public class CMENU_PALLET_INFO
{
    public BytePtr m_pallet_table;
    public mgCTextureManager.CLUT_EXCHG m_pallet_func;
    // Constructor.
    public CMENU_PALLET_INFO()
    {
        Initialize();
    }
    public ePALLET_INFO_RET IsUsed()
    {
        if (m_pallet_table)
        {
            return ePALLET_INFO_RET.PALLET_INFO_DATA;
        }
        if(m_pallet_func != null)
        {
            return ePALLET_INFO_RET.PALLET_INFO_FUNC;
        }
        return ePALLET_INFO_RET.PALLET_INFO_NONE;
    }

    public void Initialize()
    {
        m_pallet_table = BytePtr.Null;
        m_pallet_func = null;
    }
}
