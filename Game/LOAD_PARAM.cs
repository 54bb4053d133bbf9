/// <summary>
/// Shared state for every me_mngr tag callback during LoadData. It holds the load inputs, the
/// allocation stack, the target manager and the motion whose keys are looked up. It also holds the
/// list and event being built. ResetEvent clears the event slots, so payload tags find nothing to
/// fill.
/// </summary>
public class LOAD_PARAM
{
    public CMotionEventMngr.LOAD_INFO m_linfo = new CMotionEventMngr.LOAD_INFO();
    public mgCStack m_Stack;
    public CMotionEventMngr m_Mngr;
    public CMotionData m_motion;
    /* ワーク変数 */
    public CMotionEventList w_melist;
    public CMotionEvent w_mevent;
    public CMEventSE w_me_se;
    public CMEventFootSE w_me_footse;
    public CMEventTexAnime w_me_tanime;
    public CMEventEffect w_me_effect;

    public string m_prefix;

    public LOAD_PARAM() { }

    public void ResetEvent()
    {
        w_mevent = null;
        w_me_se = null;
        w_me_footse = null;
        w_me_tanime = null;
        w_me_effect = null;
    }
}
