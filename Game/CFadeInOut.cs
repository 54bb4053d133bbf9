/*
 * Drives a screen fade, a cross fade and a motion blur from one set of fields. FadeIn, FadeOut and
 * the CrossFade methods set a direction and a per-step alpha change. FadeStep advances the alpha
 * once per call and pushes a plain fade to ScreenEffectFadeColor, and Draw copies the current
 * values into the CrossFade and MotionBlur image effects. Alpha runs on a 0 to 128 scale and is
 * divided by 128 wherever it leaves this class. During a cross fade the colour overlay stays
 * hidden and the fade alpha becomes the cross fade rate.
 */
using UnityEngine;

public class CFadeInOut : CppClass
{
    public const int CROSS_ALPHA = 0;
    public const int SLIDE_JAGGY = 1;

    /// <summary>
    /// Colour channels hold 0 to 255 values and alpha holds 0 to 128; ApplyUnity rescales both to 0
    /// to 1.
    /// </summary>
    public Color fade_col;
    /// <summary>
    /// Direction: 1 is fading in with alpha falling, -1 is fading out with alpha rising, and 0 is
    /// idle. After a fade-out finishes it stays -1, so the cover stays shown.
    /// </summary>
    public int fade_in_out;
    public bool fade_end;
    public float fade_step;
    public int cfade_type;
    public bool cross_fade;
    public float cross_fade_rate;
    private CrossFade crossfade_object;
    private MotionBlur motionblur_object;
    public int blur_level;
    public int blur_xoffset;
    public int blur_yoffset;
    public float blur_scale;
    public float blur_scl_x;
    public float blur_scl_y;

    public CFadeInOut()
    {
        crossfade_object = new CrossFade();
        motionblur_object = new MotionBlur();
        Initialize();
    }

    public void MotionBlur(int level = 64, int blur_ofx = 0, int blur_ofy = 0)
    {
        blur_level = level;
        blur_xoffset = blur_ofx;
        blur_yoffset = blur_ofy;

        // A level of 0 disables the blur and unregisters it. Any other level registers it, and
        // Draw turns the level into an alpha, e.g. the default 64 gives 0.5.
        if (blur_level != 0)
        {
            motionblur_object.Enable(true);
            ImageEffectManager.GetInstance().AddEffect(motionblur_object, eIMAGE_EFF_PRI.PRI_MOTION_BLUR);
        }
        else
        {
            motionblur_object.Enable(false);
            motionblur_object.Reset();
            ImageEffectManager.GetInstance().RemoveEffect(motionblur_object);
        }
    }

    public void MotionBlurScale(float scale, float scl_x, float scl_y)
    {
        blur_scale = scale;
        blur_scl_x = scl_x;
        blur_scl_y = scl_y;
    }

    public void ResetFade()
    {
        fade_in_out = 0;
        fade_col.a = 0.0f;
        cross_fade = false;
    }

    public void FadeIn(int count, float r, float g, float b)
    {
        // If idle or instant, the fade starts fully covered; otherwise it continues from the
        // current alpha, so a fade-in that interrupts a fade-out starts where that fade-out got
        // to.
        if (fade_in_out == 0 || count < 0)
            fade_col.a = 128.0f;  // Fade前は真っ黒にしておく

        fade_in_out = 1;  // フェードイン
        fade_end = false;

        if (count < 0)
        {
            fade_step = 0;
        }
        else
        {
            // The step applies per FadeStep call: a count of 32 gives 4, so alpha goes from 128 to
            // 0 in 32 calls. A count of 0 divides a float by zero and gives infinity, so the fade
            // ends on the first step.
            fade_step = 128.0f / count;
        }

        fade_col.r = r;
        fade_col.g = g;
        fade_col.b = b;
        cross_fade = false;

        ScreenEffectFadeColor.LoadingIconFlag = false;
    }

    public void FadeIn(int count)
    {
        // After a fade-out (direction -1) the current colour is kept, so the screen uncovers from
        // the colour it was covered with; otherwise the colour is black.
        if (fade_in_out >= 0)
            FadeIn(count, 0.0f, 0.0f, 0.0f);
        else
            FadeIn(count, fade_col.r, fade_col.g, fade_col.b);
    }

    public void FadeOut(int count, float r = 0.0f, float g = 0.0f, float b = 0.0f, bool icon_disp = true)
    {
        if (fade_in_out == 0 || count < 0)
            fade_col.a = 0.0f;  // Fade前は透明にしておく

        fade_in_out = -1;  // フェードアウト
        fade_end = false;

        if (count < 0)
        {
            fade_step = 0;
        }
        else
        {
            fade_step = 128.0f / count;
        }

        fade_col.r = r;
        fade_col.g = g;
        fade_col.b = b;
        cross_fade = false;

        ScreenEffectFadeColor.LoadingIconFlag = icon_disp;
    }

    public Color GetFadeColor()
    {
        return fade_col;
    }

    public void CrossFade(int count, float rate = 1.0f)
    {
        CrossFadeIn(CROSS_ALPHA, count, rate);
    }

    public void CrossFadeIn(int type, int count, float rate = 1.0f)
    {
        cfade_type = type;

        // 真っ黒→Rate
        FadeIn(count, 128.0f, 128.0f, 128.0f);
        // This flag stops ApplyUnity from showing the overlay; instead, Draw turns the falling
        // alpha into a cross fade rate going from 1 to 0.
        cross_fade = true;
        cross_fade_rate = rate;
        crossfade_object.Enable(true);
        ImageEffectManager.GetInstance().AddEffect(crossfade_object, eIMAGE_EFF_PRI.PRI_CROSS_FADE);
    }

    public void CrossFadeOut(int type, int count, float rate = 1.0f)
    {
        cfade_type = type;

        // Rate→真っ黒
        FadeOut(count, 128.0f, 128.0f, 128.0f);
        // Forcing alpha to 0 after FadeOut makes the cross fade rate rise from 0 to 1 even when a
        // fade was already running.
        fade_col.a = 0;
        cross_fade = true;
        cross_fade_rate = rate;
        crossfade_object.Enable(true);
        ImageEffectManager.GetInstance().AddEffect(crossfade_object, eIMAGE_EFF_PRI.PRI_CROSS_FADE);
    }

    public bool FadeCheck()
    {
        return fade_end;
    }

    public bool FadeStep()
    {
        // The overlay is hidden first and ApplyUnity shows it again only for a plain fade, so an
        // idle state or a cross fade leaves it hidden.
        ScreenEffectFadeColor.Visible = false;

        if (fade_in_out == 0)
            return true;

        if (fade_in_out > 0)
        {
            fade_col.a -= fade_step;
            if (fade_col.a <= 0.0f)
            {
                fade_col.a = 0;
                fade_in_out = 0;
                fade_end = true;
            }
        }
        else
        {
            fade_col.a += fade_step;
            // A finished fade-out keeps direction -1, so the overlay stays at full cover and later
            // calls keep returning true.
            if (fade_col.a >= 128.0f)
            {
                fade_col.a = 128.0f;
                fade_end = true;
            }
        }

        // For SLIDE_JAGGY the alpha is cleared at the end, so the next Draw sets the cross fade
        // rate to 0.
        if (fade_end && cross_fade && (cfade_type == SLIDE_JAGGY))
            fade_col.a = 0;

        // Once a fade ends, the cross fade effect is switched off and unregistered, so a cross
        // fade needs FadeStep to run until it returns true.
        if (fade_end && crossfade_object.enable)
        {
            crossfade_object.Enable(false);
            ImageEffectManager.GetInstance().RemoveEffect(crossfade_object);
        }

        ApplyUnity();

        return fade_end;
    }

    public void CaptureScreen()
    {
        crossfade_object.Capture();
        crossfade_object.Enable(true);
        // The rate starts at 0 after the capture; Draw later drives it from the fade alpha while
        // the effect is enabled.
        crossfade_object.rate = 0.0f;
        ImageEffectManager.GetInstance().AddEffect(crossfade_object, eIMAGE_EFF_PRI.PRI_CROSS_FADE);
    }

    public void Draw()
    {
        if (crossfade_object.enable)
        {
            // Alpha 128 maps to rate 1 and alpha 0 maps to rate 0, e.g. an alpha of 64 gives 0.5.
            float fade_rate = fade_col.a / 128.0f;
            crossfade_object.rate = fade_rate;
        }

        if (motionblur_object.enable)
        {
            // Only a scale above 1 grows, by 0.002 on each Draw call, so it keeps expanding while
            // a scale of 1 or below stays fixed.
            if (blur_scale > 1.0f) blur_scale += 0.002f;

            motionblur_object.center_x = blur_scl_x;
            motionblur_object.center_y = blur_scl_y;
            motionblur_object.offset_x = blur_xoffset;
            motionblur_object.offset_y = blur_yoffset;
            motionblur_object.scale = blur_scale;
            motionblur_object.alpha = blur_level / 128.0f;
        }
    }

    public void Initialize()
    {
        fade_col = Color.clear; // Initialize
        fade_in_out = 0;
        fade_step = 0.0f;
        fade_end = false;
        cross_fade = false;
        blur_level = 0;
        blur_xoffset = 0;
        blur_yoffset = 0;
        blur_scale = 1.0f;
        blur_scl_x = 0.0f;
        blur_scl_y = 0.0f;

        ApplyUnity();
	}

    private void ApplyUnity()
    {
        // During a cross fade the overlay values are left alone, so the hide done at the start of
        // FadeStep holds.
        if(!cross_fade)
        {
            ScreenEffectFadeColor.Visible = (fade_in_out != 0);
            ScreenEffectFadeColor.Color.r = fade_col.r * (1.0f / 255.0f);
            ScreenEffectFadeColor.Color.g = fade_col.g * (1.0f / 255.0f);
            ScreenEffectFadeColor.Color.b = fade_col.b * (1.0f / 255.0f);
            ScreenEffectFadeColor.Color.a = fade_col.a * (1.0f / 128.0f);
        }
	}
}
