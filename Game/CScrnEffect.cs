/*
 * Plays one full-screen transition at a time, chosen by a mode number from scrn_eff and timed by a
 * counter. Callers start it with Begin, then call Step and Draw once per frame, and poll IsExe to
 * see whether it is still running. The two CTTMSB_IN/OUT modes register a stretch or spin effect
 * with ImageEffectManager and Draw only feeds it new parameters. Nothing here clears the flag for
 * those two modes; only Init or the next Begin ends them. The blackout and blast modes draw a
 * tinted full-screen quad that fades in, then out, and then clear the flag themselves.
 */
using System;

public class CScrnEffect : CppClass
{
  protected bool m_flag;
  protected int  m_type;
  /// <summary>
  /// Frame counter, raised by Step and read by Draw; the flash modes reset it to 0 when they change
  /// phase.
  /// </summary>
  protected int  m_cnt;
  protected float m_rate;

  /// <summary>
  /// Created once and reused by every Begin; they are added to and removed from the manager rather
  /// than rebuilt.
  /// </summary>
  private ScreenEffectStreatch scrn_streatch;
  private ScreenEffectFadeSpin scrn_spin;

  /// <summary>
  /// Phase of the flash modes: 0 fades in, 1 fades out, and 2 means finished.
  /// </summary>
  protected Int16 m_prog;

  public CScrnEffect()
  {
    scrn_streatch = new ScreenEffectStreatch();
    scrn_spin = new ScreenEffectFadeSpin();
    // Runs after both effect objects exist, because Init reads their enable flags.
    Init();
  }

  public bool IsExe()
  { return m_flag; }
  
  
  public void Begin(int mode)
  {
	// Unregisters whatever effect the previous Begin added, so the same object is never added to
	// the manager twice.
	Init();
    m_flag = true;
    m_type = mode;
    m_cnt = 0;
    m_rate = 1.0f;
    m_prog = 0;
    
    

    if (m_type == scrn_eff.SCRN_EFF_CTTMSB_IN)
    {
      ImageEffectManager.GetInstance().AddEffect(scrn_streatch, eIMAGE_EFF_PRI.PRI_SCRNEFF_FADE_STREATCH);
      scrn_streatch.Enable(true);
    }
    if (m_type == scrn_eff.SCRN_EFF_CTTMSB_OUT)
    {
      ImageEffectManager.GetInstance().AddEffect(scrn_spin, eIMAGE_EFF_PRI.PRI_SCRNEFF_FADE_SPIN);
      scrn_spin.Enable(true);
    }
  }

  public void Step()
  {
    if (!m_flag)
      return;
    m_cnt++;
    // Only the counter drives Draw's timing, so the pace of the effects depends on how often Step
    // is called.
    m_rate += 0.005f;
  }

  public void Draw()
  {
    if (!m_flag)
      return;
    
    mgCDrawManager dm = mglib.mgGetDrawManager();

    if (m_type == scrn_eff.SCRN_EFF_CTTMSB_IN)
    {
      // The stretch amount follows the counter and stops growing at 128; its alpha stays fixed at
      // 240/256 = 0.9375.
      float sub = m_cnt;
      if (sub > 128)
        sub = 128;

      scrn_streatch.alpha = 240 / 256.0f;
      scrn_streatch.sub = sub;
    }

    if (m_type == scrn_eff.SCRN_EFF_CTTMSB_OUT)
    {
      int cnt = m_cnt + 3;
      if (cnt > 128)
        cnt = 128;

      int alpha = 120;
      // Alpha starts at 82 and rises one step per count until it is clamped at 120, reached at
      // count 38, so the spin's alpha goes from 0.640625 to 0.9375.
      alpha = 82 + m_cnt;
      if (alpha < 82)
      {
        alpha = 82;
      }
      if (alpha > 120)
      {
        alpha = 120;
      }

      scrn_spin.alpha = alpha / 128.0f;
      float rad = 1.6f ;
      scrn_spin.SetAngle(rad);
    }


    // Grey (200, 200, 200) flash: it fades in over 8 counts, then fades out over 12 counts.
    if (m_type == scrn_eff.SCRN_EFF_CTTMSB_BLACKOUT)
    {
      mgCDrawPrim prim = dm.BeginDrawPrim();
      prim.TextureMapEnable(false);
      prim.DepthTestEnable(false);
      prim.AlphaBlendEnable(true);
      prim.AlphaBlend(mgglib.MG_BLEND_SRC);

      switch (m_prog)
      {
        case 0:
          // Ramps alpha from 0 to 96 over 8 counts; for example, m_cnt = 4 gives 96 × 0.5 = 48.
          int alpha = (int)(float)(96.0f * (m_cnt / 8.0f));

          prim.Begin(mgglib.MG_PRIM_TRIANGLE_STRIP);
          prim.Color(200, 200, 200, alpha);
          // The strip order top-left, top-right, bottom-left, bottom-right makes two triangles
          // that cover the whole screen.
          prim.Vertex(0, 0);
          prim.Vertex(dm.GetScreenWidth() - 1, 0);
          prim.Vertex(0, dm.GetScreenHeight() - 1);
          prim.Vertex(dm.GetScreenWidth() - 1, dm.GetScreenHeight() - 1);
          prim.End();

          if (8 <= m_cnt)
          {
            m_prog++;
            // Restarting the counter lets the fade-out phase time its 12 counts from zero.
            m_cnt = 0;
          }
          break;
        case 1:
          // Falls from 96 to 0 over 12 counts; for example, m_cnt = 6 gives 96 − 48 = 48.
          alpha = (int)(96 - 96.0f * (m_cnt / 12.0f));

          prim.Begin(mgglib.MG_PRIM_TRIANGLE_STRIP);
          prim.Color(200, 200, 200, alpha);
          prim.Vertex(0, 0);
          prim.Vertex(dm.GetScreenWidth() - 1, 0);
          prim.Vertex(0, dm.GetScreenHeight() - 1);
          prim.Vertex(dm.GetScreenWidth() - 1, dm.GetScreenHeight() - 1);
          prim.End();

          if (12 <= m_cnt)
          {
            m_prog++;
            m_cnt = 0;

            // Once the flag is off, IsExe returns false, and Step and Draw return early, so phase
            // value 2 is never drawn.
            m_flag = false;
          }
          break;
      }
    }

    // Same timing and alpha as the blackout mode, but tinted (130, 170, 220).
    if (m_type == scrn_eff.SCRN_EFF_SCLBLAST_OUT)
    {
      mgCDrawPrim prim = dm.BeginDrawPrim();
      prim.TextureMapEnable(false);
      prim.DepthTestEnable(false);
      prim.AlphaBlendEnable(true);
      prim.AlphaBlend(mgglib.MG_BLEND_SRC);

      switch (m_prog)
      {
        case 0:
          int alpha = (int)(float)(96.0f * (m_cnt / 8.0f));

          prim.Begin(mgglib.MG_PRIM_TRIANGLE_STRIP);
          prim.Color(130, 170, 220, alpha);
          prim.Vertex(0, 0);
          prim.Vertex(dm.GetScreenWidth() - 1, 0);
          prim.Vertex(0, dm.GetScreenHeight() - 1);
          prim.Vertex(dm.GetScreenWidth() - 1, dm.GetScreenHeight() - 1);
          prim.End();

          if (8 <= m_cnt)
          {
            m_prog++;
            m_cnt = 0;
          }
          break;
        case 1:
          alpha = (int)(96 - 96.0f * (m_cnt / 12.0f));

          prim.Begin(mgglib.MG_PRIM_TRIANGLE_STRIP);
          prim.Color(130, 170, 220, alpha);
          prim.Vertex(0, 0);
          prim.Vertex(dm.GetScreenWidth() - 1, 0);
          prim.Vertex(0, dm.GetScreenHeight() - 1);
          prim.Vertex(dm.GetScreenWidth() - 1, dm.GetScreenHeight() - 1);
          prim.End();

          if (12 <= m_cnt)
          {
            m_prog++;
            m_cnt = 0;

            m_flag = false;
          }
          break;
      }
    }
  }

  /// <summary>
  /// Removes only effects whose enable flag is set, then disables them, so calling Init again does
  /// not remove them a second time.
  /// </summary>
  public void Init()
  {
    m_flag = false;

    if (scrn_streatch.enable)
    {
      ImageEffectManager.GetInstance().RemoveEffect(scrn_streatch);
      scrn_streatch.Enable( false);
    }
    if(scrn_spin.enable)
    {
      ImageEffectManager.GetInstance().RemoveEffect(scrn_spin);
      scrn_spin.Enable(false);
    }
  }
}
