/*
 * Maps script tag names to callbacks, which the interpreter calls in script order with the
 * LOAD_PARAM. MOTION_EVENT_START opens a list for the loaded parts/data ids. EVENT creates a typed
 * event in that list. SE, FOOT_SE, TEX_ANIME and EFFECT fill the payload of the current event of
 * their type. EVENT_END and MOTION_EVENT_END clear the current slots. Callbacks return 1 on
 * success, 0 when skipped and -1 on failure.
 */
using UnityEngine;

public static class me_mngr
{
    public static SPI_TAG_PARAM2[] tag; /* spiロード時のタグ関数のテーブル */

    static me_mngr()
    {
        tag = new SPI_TAG_PARAM2[]{
		new SPI_TAG_PARAM2("MOTION_EVENT_START", new SPI_FUNC2(emmMOTION_EVENT_START)),
		new SPI_TAG_PARAM2("MOTION_EVENT_END", new SPI_FUNC2(emmMOTION_EVENT_END)),
		new SPI_TAG_PARAM2("EVENT", new SPI_FUNC2(emmEVENT)),
		new SPI_TAG_PARAM2("EVENT_END", new SPI_FUNC2(emmEVENT_END)),
		new SPI_TAG_PARAM2("EVENT_NAME", new SPI_FUNC2(emmEVENT_NAME)),
		new SPI_TAG_PARAM2("SE", new SPI_FUNC2(emmSE)),
		new SPI_TAG_PARAM2("FOOT_SE", new SPI_FUNC2(emmFOOT_SE)),
		new SPI_TAG_PARAM2("TEX_ANIME", new SPI_FUNC2(emmTEX_ANIME)),
		new SPI_TAG_PARAM2("EFFECT", new SPI_FUNC2(emmEFFECT))
    	};
    }

    public static int emmMOTION_EVENT_START(SPI_STACK st, int n, spiFuncParam param)
    {
        LOAD_PARAM lparam = (LOAD_PARAM)param.param;
        mgCStack stack = lparam.m_Stack;

        lparam.w_melist = lparam.m_Mngr.Add(stack);
        if (!lparam.w_melist)
        {
            return 0;
        }

        // The first stack argument is the list's name; the file name and ids come from the load
        // info.
        string name = strinput.spiGetStackString(st++);
        string retname = name;

        string fname = lparam.m_linfo.text_file_name;
        lparam.w_melist.SetName(retname);
        lparam.w_melist.SetFileName(fname);
        lparam.w_melist.SetID(lparam.m_linfo.parts_id, lparam.m_linfo.data_id);

        return 1;
    }

    public static int emmMOTION_EVENT_END(SPI_STACK st, int n, spiFuncParam param)
    {
        LOAD_PARAM lparam = (LOAD_PARAM)param.param;

        lparam.w_melist = null;

        return 1;
    }

    public static int emmEVENT(SPI_STACK st, int n, spiFuncParam param)
    {
        LOAD_PARAM lparam = (LOAD_PARAM)param.param;
        mgCStack stack = lparam.m_Stack;

        // Cleared first, so payload tags cannot reach the event of a previous EVENT tag.
        lparam.ResetEvent();

        string et_str = strinput.spiGetStackString(st + 0);
        string clip_str = strinput.spiGetStackString(st + 1);
        if (et_str == null || clip_str == null)
        {
            return 0;
        }

        // キーとのリンクオフフラグ
        bool off_motion_link = false;

        MOTION_KEY motion_key = null;
        if (clip_str.Equals("@forever"))
        {
            off_motion_link = true;
        }
        else
        {
            // An unknown clip name ends with -1 before any event is allocated.
            motion_key = lparam.m_motion.GetMotionKey(clip_str);
            if (!motion_key)
            {
                return -1;
            }
        }
        if (et_str.Equals("SE"))
        {
            lparam.w_me_se = mg_memory.mg_new<CMEventSE>(stack);
            lparam.w_mevent = lparam.w_me_se;
        }
        else if (et_str.Equals("足音"))
        {
            lparam.w_me_footse = mg_memory.mg_new<CMEventFootSE>(stack);
            lparam.w_mevent = lparam.w_me_footse;
        }
        else if (et_str.Equals("TEXA"))
        {
            lparam.w_me_tanime = mg_memory.mg_new<CMEventTexAnime>(stack);
            lparam.w_mevent = lparam.w_me_tanime;
        }
        else if (et_str.Equals("EFF"))
        {
            lparam.w_me_effect = mg_memory.mg_new<CMEventEffect>(stack);
            lparam.w_mevent = lparam.w_me_effect;
        }
        else
        {
            // An unknown type string allocates nothing and returns 0.
            return 0;
        }
        if (lparam.w_mevent == null)
        {
            return -1;
        }
        lparam.w_melist.AddEvent(stack, lparam.w_mevent);

        lparam.w_mevent.m_blForever = off_motion_link;
        lparam.w_mevent.m_pMotionKey = motion_key;
        // Rate 0 puts m_Key at the clip's start key. With no key, as for "@forever", Rate2Key
        // gives 0.
        lparam.w_mevent.SetRate(0);

        if (n >= 4)
        {
            // SetRate2(1) sets m_Rate2 to 1 and places m_Key2 at the end key, 0.001 later when
            // that key is fractional.
            lparam.w_mevent.SetRate2(1.0f);
        }

        if (et_str.Equals("SE") && n >= 3)
        {
            // The given rate is clamped to [0,1] and replaces the start key; e.g. 0.5 puts it
            // halfway through the clip.
            lparam.w_mevent.SetRate(strinput.spiGetStackFloat(st + 2));
        }

        return 1;
    }

    public static int emmEVENT_END(SPI_STACK st, int n, spiFuncParam param)
    {
        LOAD_PARAM lparam = (LOAD_PARAM)param.param;
        lparam.ResetEvent();
        return 1;
    }

    public static int emmEVENT_NAME(SPI_STACK st, int n, spiFuncParam param)
    {
        // Reads no arguments and always returns 0.
        return 0;
    }

    public static int emmSE(SPI_STACK st, int n, spiFuncParam param)
    {
        LOAD_PARAM lparam = (LOAD_PARAM)param.param;

        if (lparam.w_me_se == null)
        {
            return 0;
        }

        // The first argument is the sound id. An optional port name must still pass CopyPortName's
        // length limit.
        lparam.w_me_se.m_SeID = strinput.spiGetStackInt(st + 0);

        if (n >= 2)
        {
            string port_name = strinput.spiGetStackString(st + 1);
            lparam.w_me_se.CopyPortName(port_name);
        }

        return 1;
    }

    public static int emmFOOT_SE(SPI_STACK st, int n, spiFuncParam param)
    {
        LOAD_PARAM lparam = (LOAD_PARAM)param.param;

        if (lparam.w_me_footse == null)
        {
            return 0;
        }

        // The first argument is the offset; a second argument sets the footstep sound id.
        lparam.w_me_footse.m_SeOffset = strinput.spiGetStackInt(st + 0);

        if (n >= 2)
        {
            lparam.w_me_footse.m_FootSeID = strinput.spiGetStackInt(st + 1);
        }

        return 1;
    }

    public static int emmTEX_ANIME(SPI_STACK st, int n, spiFuncParam param)
    {
        LOAD_PARAM lparam = (LOAD_PARAM)param.param;

        if (lparam.w_me_tanime == null)
        {
            return 0;
        }

        mgCStack stack = lparam.m_Stack;

        // Reads the animation name and an on/off flag from the first two arguments.
        lparam.w_me_tanime.m_TexAnimeName = strinput.spiGetStackString(st + 0);
        lparam.w_me_tanime.m_OnOffFlag = strinput.spiGetStackBool(st + 1);

        return 1;

    }

    public static int emmEFFECT(SPI_STACK st, int n, spiFuncParam param)
    {
        LOAD_PARAM lparam = (LOAD_PARAM)param.param;

        if (lparam.w_me_effect == null)
        {
            return 0;
        }

        mgCStack stack = lparam.m_Stack;

        string eff_name = strinput.spiGetStackString(st + 0);
        // The load prefix goes before the name, so prefix "p_" and "smoke" give "p_smoke".
        eff_name = lparam.m_prefix + eff_name;

        // Without a second argument the mesh name is stored as an empty string, not null.
        string blink_mesh = string.Empty;
        if (n >= 2)
        {
            blink_mesh = strinput.spiGetStackString(st + 1);
        }

        lparam.w_me_effect.SetEffectName(eff_name);
        lparam.w_me_effect.SetFrameName(blink_mesh);

        // The scale and rotation flags are optional third and fourth arguments; when absent they
        // keep their false defaults.
        if (n >= 3)
        {
            lparam.w_me_effect.m_blScaleOff = strinput.spiGetStackBool(st + 2);
        }

        if (n >= 4)
        {
            lparam.w_me_effect.m_blRotOff = strinput.spiGetStackBool(st + 3);
        }

        return 1;

    }

}
