/*
 * Pauses the current background music with a fade while a save jingle plays, then restores the
 * music. Call MCSoundPlay first, then MCSoundStep every frame until MCSoundEndCheck returns true,
 * then MCSoundEnd. The static fields are the state these calls share.
 */
using UnityEngine;

public static class mcsave
{
    // pakファイル
    public const string MC_DATA_PACK = @"menu/mcard2.pak";
    public const float SAVE_SP_WAIT_SEC = 3.03f;

    static bool save_sound_on;
    static bool savesnd_end;
    static float savesnd_wait_sec;
    static float savesnd_wait_sec_beg;
    static float savesnd_wait_sec_cur;
    static dqCScene.BGM_STATUS mc_prev_bgmstate;


    //==============================================================
    // マイカード用BGMの再生を開始する。
    //--------------------------------------------------------------
    public static void MCSoundPlay(int no)
    {
        dqCScene cscene = mloop.GetMainScene();

        // Snapshot of the BGM that is playing now, so that MCSoundEnd can restore it.
        mc_prev_bgmstate = new dqCScene.BGM_STATUS();
        cscene.GetActiveBgmStatus(mc_prev_bgmstate);

        savesnd_wait_sec = (0.8f);
        savesnd_wait_sec_beg = Time.realtimeSinceStartup;

        snd_strm.VolFadeOut(cscene, 0.6f);
        cscene.PauseBGM();

        savesnd_end = false;
        save_sound_on = true;
    }

    public static int MCSoundStep()
    {
        savesnd_wait_sec_cur = Time.realtimeSinceStartup;

        // Has two timing phases. It first waits 0.8 s after MCSoundPlay, then starts the jingle
        // and restarts the timer with SAVE_SP_WAIT_SEC, so the end check counts at least 3.03 s
        // from the jingle start.
        if (!savesnd_end && savesnd_wait_sec_cur - savesnd_wait_sec_beg >= savesnd_wait_sec)
        {

            dq_sound.OpenStreamingMe(63, false);
            dq_sound.PlayStreamingMe(true);

            savesnd_wait_sec_beg = Time.realtimeSinceStartup;
            savesnd_wait_sec = SAVE_SP_WAIT_SEC;
            savesnd_end = true;
        }

        return 0;
    }

    public static bool MCSoundEndCheck()
    {

        // Elapsed time comes from savesnd_wait_sec_cur, which only MCSoundStep updates. If no
        // sound was started, this reports finished at once.
        if (save_sound_on)
        {

            if (savesnd_wait_sec_cur - savesnd_wait_sec_beg >= savesnd_wait_sec
                    && !dq_sound.IsNowPlayingStreamingMe(-1)
            )
                return true;
        }
        else
            return true;

        return false;
    }

    public static void MCSoundEnd()
    {
        // The flag makes repeated calls close the stream and restore the BGM only once.
        if (save_sound_on)
        {
            dqCScene cscene = mloop.GetMainScene();

            dq_sound.CloseStreamingMe();

            snd_strm.VolFadeIn(cscene, 0.5f);

            cscene.SetActiveBgmStatus(mc_prev_bgmstate);

            save_sound_on = false;
        }
    }
}
