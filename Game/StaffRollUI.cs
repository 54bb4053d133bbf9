/*
 * Plays the staff roll as a per-frame state machine: Awake builds a StaffRollData from the text
 * file, Begin loads the window, and UpdateStatus moves Init → Begin → WaitPlayStart → PlayStart →
 * StartFade → PlayFade → StartScroll → PlayScroll → End. Outside code steers it only through the
 * static flags set by StartStaffRoll, ToFirstStaffRoll and QuitStaffRoll, which every live
 * instance polls each update. StartStaffRoll also supplies the static CMovie, whose GetNowTime is
 * the clock for all fade deadlines and scroll progress. Before playback, AdjustPlaySpeed sizes the
 * scroll tweens so fades, waits and scrolling together fill the movie length.
 */
using System.IO;
using UnityEngine;

// Token: 0x020008B3 RID: 2227
public class StaffRollUI : StateFlowBaseTemplate<StaffRollUI, StaffRollStatus>, IControlPhysicalButton, IPhysicalBackButton
{
    // Token: 0x06004427 RID: 17447 RVA: 0x0004CDE6 File Offset: 0x0004B1E6
    private void Awake()
    {
        base.InitInstance(this);
        UICamera.PushInterface(this);
        // A quit flag left over from an earlier roll is cleared here, or the first UpdateStatus
        // would end this instance at once.
        StaffRollUI._isQuit = false;
        this._staffRollData = new StaffRollData();
        // Loading and parsing run synchronously here; if the file fails to load, IsCreate stays
        // false and the Init state never advances.
        this._staffRollData.Create();
    }

    // Token: 0x06004428 RID: 17448 RVA: 0x0004CE0C File Offset: 0x0004B20C
    private void Start()
    {
        this.Begin();
    }

    // Token: 0x06004429 RID: 17449 RVA: 0x0004CE14 File Offset: 0x0004B214
    public override void Begin()
    {
        base.Begin();
        this._staffRollWindow.Load();
        this.oldStatus = StaffRollStatus.Idling;
        // Init then waits each frame until both the parsed data and the window report they are
        // loaded.
        this.currentStatus = StaffRollStatus.Init;
        this.updateStatus = true;
    }

    // Token: 0x0600442A RID: 17450 RVA: 0x001399C0 File Offset: 0x00137DC0
    protected override void UpdateStatus()
    {
        // Set by ToFirstStaffRoll: once the window exists, scrolling stops and the flow goes back
        // to Begin, which reapplies the data and waits for a new StartStaffRoll; clearing the flag
        // makes this happen once per call.
        if (StaffRollUI._isFirst && this._staffRollWindow.IsCreateWindow)
        {
            this._staffRollWindow.StopScroll();
            this.SetNextStatus(StaffRollStatus.Begin);
            StaffRollUI._isFirst = false;
        }
        // Checked before the switch so a quit ends the roll from any state; the return also skips
        // ChangeNextStatus and the clock update below.
        if (StaffRollUI._isQuit)
        {
            this.End();
            return;
        }
        switch (this.currentStatus)
        {
            case StaffRollStatus.Idling:
                break;
            case StaffRollStatus.Init:
                // Returning here skips ChangeNextStatus and the _playTimeCount step, so nothing
                // moves until both loads finish.
                if (!this._staffRollData.IsCreate || !this._staffRollWindow.IsLoaded)
                {
                    return;
                }
                this._staffRollWindow.CreateStart();
                this.SetNextStatus(StaffRollStatus.Begin);
                break;
            case StaffRollStatus.Begin:
                if (!this._staffRollWindow.IsCreateWindow)
                {
                    return;
                }
                this._staffRollWindow.SetStaffRollData(this._staffRollData);
                this._staffRollWindow.BeginSetting();
                UIDebug.Log("StaffRollUI Next: WaitPlayStart");
                this.SetNextStatus(StaffRollStatus.WaitPlayStart);
                break;
            case StaffRollStatus.WaitPlayStart:
                // _movie is only assigned by StartStaffRoll, so the states after this one can read
                // its time only after that call.
                if (!StaffRollUI._isPlayStart)
                {
                    return;
                }
                // Tween durations are set first, then the page index PlayScroll waits to pass is
                // stored, and the play clock is synced to the movie's current time.
                this.AdjustPlaySpeed();
                this._scrollEndPage = this._staffRollWindow.CalcAddToScreenScrollPosition(this._staffRollData);
                this._playTimeCount = (double)StaffRollUI._movie.GetNowTime();
                UIDebug.Log("StaffRollUI Next: PlayStart");
                UIDebug.Log("StaffRollUI StartTime: " + Time.time.ToString());
                this.SetNextStatus(StaffRollStatus.PlayStart);
                break;
            case StaffRollStatus.PlayStart:
                StaffRollUI._isFirst = false;
                this.SetNextStatus(StaffRollStatus.StartFade);
                break;
            case StaffRollStatus.StartFade:
                // fadeStatus is not reset here; it starts as FadeStart and PlayFade returns it to
                // FadeStart after each entry.
                this._fadeIndex = 0;
                this.ResetWaitTimeCount(0f);
                this.SetNextStatus(StaffRollStatus.PlayFade);
                break;
            case StaffRollStatus.PlayFade:
                // PlayFade returns true only on the update after the last fade entry finishes, so
                // the scroll starts one frame later.
                if (this.PlayFade())
                {
                    this.SetNextStatus(StaffRollStatus.StartScroll);
                }
                break;
            case StaffRollStatus.StartScroll:
                this._staffRollWindow.StartScroll(false);
                UIDebug.Log("StaffRollUI ScrollStartTime: " + Time.time.ToString());
                this.SetNextStatus(StaffRollStatus.PlayScroll);
                break;
            case StaffRollStatus.PlayScroll:
                if (this.PlayScroll())
                {
                    UIDebug.Log(string.Concat(new string[]
                    {
                        "StaffRollUI EndTime: ",
                        Time.time.ToString(),
                        " + Duration: ",
                        this._staffRollWindow.GetScreenDuration().ToString()
                    }));
                    this.SetNextStatus(StaffRollStatus.End);
                }
                break;
            case StaffRollStatus.End:
                break;
        }
        // Applies the status chosen by SetNextStatus in this update; after it, _playTimeCount also
        // grows by the frame's deltaTime.
        this.ChangeNextStatus();
        this._playTimeCount += (double)Time.deltaTime;
    }

    // Token: 0x0600442B RID: 17451 RVA: 0x00139EA8 File Offset: 0x001382A8
    private bool PlayFade()
    {
        // With no fade entries this is true on the first call, so the roll goes straight to
        // scrolling.
        if (this._fadeIndex >= this._staffRollData.FadeDataNum)
        {
            this.widgets = null;
            return true;
        }
        // Each entry runs FadeStart → FadeIn → Wait → FadeOut → FadeEnd; for example FadingTime 1,
        // FadeWaitTime 3 and an entry waitTime of 2 take about 1 + 3 + 1 + 2 = 7 seconds of movie
        // time, plus the frames spent switching states.
        switch (this.fadeStatus)
        {
            case StaffRollUI.FadeStatus.FadeStart:
                this._staffRollWindow.ApplyTitle(this._staffRollData.GetFadeData(this._fadeIndex).title);
                this._staffRollWindow.ApplyJob(this._staffRollData.GetFadeData(this._fadeIndex).job);
                this._staffRollWindow.ApplyStaff(this._staffRollData.GetFadeData(this._fadeIndex).staff);
                // StartFade returns the widgets that both the dark→bright tween here and the
                // bright→dark tween in Wait act on.
                this.widgets = this._staffRollWindow.StartFade();
                FadeTweenColor.FadeSpecifiedColor(this.widgets, this._staffRollWindow.GetFadeColorDark(), this._staffRollWindow.GetFadeColorBright(), (float)this._staffRollData.FadingTime);
                // Sets the deadline to movie now + FadingTime, which FadeIn waits out before the
                // hold starts.
                this.ResetWaitTimeCount(this._staffRollData.FadingTime);
                this.fadeStatus = StaffRollUI.FadeStatus.FadeIn;
                break;
            case StaffRollUI.FadeStatus.FadeIn:
                // Deadlines are compared with the movie's time, not with Time.time, so the fades
                // stay in step with the movie.
                if (StaffRollUI._movie.GetNowTime() >= this._waitTimeCount)
                {
                    this.ResetWaitTimeCount(this._staffRollData.FadeWaitTime);
                    this.fadeStatus = StaffRollUI.FadeStatus.Wait;
                }
                break;
            case StaffRollUI.FadeStatus.Wait:
                if (StaffRollUI._movie.GetNowTime() >= this._waitTimeCount)
                {
                    FadeTweenColor.FadeSpecifiedColor(this.widgets, this._staffRollWindow.GetFadeColorBright(), this._staffRollWindow.GetFadeColorDark(), (float)this._staffRollData.FadingTime);
                    this.ResetWaitTimeCount(this._staffRollData.FadingTime);
                    this.fadeStatus = StaffRollUI.FadeStatus.FadeOut;
                }
                break;
            case StaffRollUI.FadeStatus.FadeOut:
                if (StaffRollUI._movie.GetNowTime() >= this._waitTimeCount)
                {
                    // After the fade-out, the entry's own waitTime is a blank gap before the next
                    // entry starts.
                    this.ResetWaitTimeCount(this._staffRollData.GetFadeData(this._fadeIndex).waitTime);
                    this.fadeStatus = StaffRollUI.FadeStatus.FadeEnd;
                }
                break;
            case StaffRollUI.FadeStatus.FadeEnd:
                if (StaffRollUI._movie.GetNowTime() >= this._waitTimeCount)
                {
                    this._staffRollWindow.EndFade();
                    // Advancing the index here means the length check at the top ends the fade
                    // phase on the next call.
                    this._fadeIndex++;
                    this.fadeStatus = StaffRollUI.FadeStatus.FadeStart;
                }
                break;
        }
        // Runs on every fading frame, including frames that only wait for a deadline.
        FadeTweenColor.CheckNonUsedObject();
        return false;
    }

    // Token: 0x0600442C RID: 17452 RVA: 0x0013A0D0 File Offset: 0x001384D0
    private bool PlayScroll()
    {
        // The scroll keeps going while the page index equals _scrollEndPage and ends only once it
        // passes it.
        if (this._staffRollWindow.ScrollPageIndex > this._scrollEndPage)
        {
            return true;
        }
        // addTime is the movie time since the last sync; for example movie 10.00 and
        // _playTimeCount 9.98 give 0.02, after which _playTimeCount is set to 10.00 and
        // UpdateStatus then adds deltaTime.
        float addTime = (float)((double)StaffRollUI._movie.GetNowTime() - this._playTimeCount);
        this._staffRollWindow.AdjustTweenFactor(addTime);
        this._playTimeCount += addTime;
        return false;
    }

    // Token: 0x0600442D RID: 17453 RVA: 0x0013A124 File Offset: 0x00138524
    public override void End()
    {
        // Pops the interface pushed in Awake and clears the static movie, so a later instance
        // waits for a new StartStaffRoll before using it.
        UICamera.PopInterface(this);
        StaffRollUI._movie = null;
        UIDebug.Log("StaffRollUI Destroy");
        NGUITools.Destroy(base.gameObject);
    }

    // Token: 0x0600442E RID: 17454 RVA: 0x0004CE40 File Offset: 0x0004B240
    protected override void OnDestroyInner()
    {
        // References are cleared and base.OnDestroyInner runs only when memory-leak measuring is
        // on; otherwise this override does nothing.
        if (UIDebug.IsMeasuresMemoryLeak)
        {
            StaffRollUI._movie = null;
            this._staffRollData = null;
            this._staffRollWindow = null;
            base.OnDestroyInner();
        }
    }

    // Token: 0x0600442F RID: 17455 RVA: 0x0004CE6E File Offset: 0x0004B26E
    private void ResetWaitTimeCount(float waitTime)
    {
        // Both clocks restart at the movie's current time, so PlayScroll's next delta is also
        // counted from here; _movie must already be set.
        this._waitTimeCount = (double)StaffRollUI._movie.GetNowTime();
        this._playTimeCount = (double)StaffRollUI._movie.GetNowTime();
        UIDebug.Log("WaitStartTime : " + Time.time);
        this._waitTimeCount += (double)waitTime;
    }

    // Token: 0x06004430 RID: 17456 RVA: 0x00139184 File Offset: 0x00137584
    private void AdjustPlaySpeed()
    {
        UIDebug.Log("GetScrollUpdateCount Before : " + this._staffRollWindow.GetScrollUpdateCount().ToString());
        // The Before and After logs show how the new duration changes the window's scroll update
        // count.
        this._staffRollWindow.SetTweenDuration(this.CalcPlaySpeed());
        UIDebug.Log("GetScrollUpdateCount After : " + this._staffRollWindow.GetScrollUpdateCount().ToString());
    }

    // Token: 0x06004431 RID: 17457 RVA: 0x001392E8 File Offset: 0x001376E8
    private float CalcPlaySpeed()
    {
        // Frame count over frame rate gives seconds; for example the default 4500 frames at a rate
        // of 30 give 150.
        float duration = StaffRollUI._movieLength / App.FixedFrameRate;
        UIDebug.Log("Movie Time : " + duration.ToString());
        duration -= this.CalcPlayTimeFixed();
        // Whatever time the fixed parts leave is spread over the changeable time; for example 150
        // s minus 60 s fixed over 45 s changeable gives 2.0 for SetTweenDuration.
        return duration / this.CalcPlayTimeChangeable();
    }

    // Token: 0x06004432 RID: 17458 RVA: 0x0013A0D00 File Offset: 0x0013A0D0
    private float CalcPlayTimeFixed()
    {
        // Sums every part whose length does not depend on scroll speed.
        float timeSum = 0f;
        for (int i = 0; i < this._staffRollData.FadeDataNum; i++)
        {
            // Per fade entry: fade in and fade out, the hold, the entry's own wait, and four frame
            // steps; with FadingTime 1, FadeWaitTime 3, wait 2 at 30 fps that is 7 + 4/30 seconds.
            timeSum += (float)this._staffRollData.FadingTime * 2f;
            timeSum += (float)this._staffRollData.FadeWaitTime;
            timeSum += (float)this._staffRollData.GetFadeData(i).waitTime;
            timeSum += 1f / App.FixedFrameRate * 4f;
        }
        for (int j = 0; j < this._staffRollData.ScrollDataNum; j++)
        {
            // Scroll lines that are not Wait lines keep waitTime at its default of 0 and add
            // nothing.
            timeSum += (float)this._staffRollData.GetScrollData(j).waitTime;
        }
        UIDebug.Log("CalcPlayTimeFixed : [" + timeSum.ToString() + "]");
        return timeSum;
    }

    // Token: 0x06004433 RID: 17459 RVA: 0x0013A1D8 File Offset: 0x001385D8
    private float CalcPlayTimeChangeable()
    {
        float timeSum = 0f;
        float updateCountSum = 0f;
        // Simulates playback one frame at a time: whenever the elapsed time reaches the running
        // total, the next line's scroll update count, treated as seconds, is added and i advances.
        for (int i = 0; i < this._staffRollData.ScrollDataNum;)
        {
            if (timeSum >= updateCountSum)
            {
                updateCountSum += this._staffRollWindow.GetScrollUpdateCount();
                i++;
            }
            // For example, with an update count of 0.5 at 30 fps and two lines, the loop ends near
            // 0.5 + 1/30 seconds; float rounding can shift this by a frame.
            timeSum += 1f / App.FixedFrameRate;
        }
        // The window's screen duration is added once after the last line.
        timeSum += this._staffRollWindow.GetScreenDuration();
        UIDebug.Log("CalcPlayTimeChangeable : [" + timeSum.ToString() + "]");
        return timeSum;
    }

    // Token: 0x06004434 RID: 17460 RVA: 0x0004CEB3 File Offset: 0x0004B2B3
    public static void StartStaffRoll(int frame_length, CMovie cMovie)
    {
        StaffRollUI._isPlayStart = true;
        StaffRollUI._isQuit = false;
        StaffRollUI._isFirst = false;
        // Passing -1 keeps the previous length, which is 4500 frames unless an earlier call
        // changed it.
        if (frame_length != -1)
        {
            StaffRollUI._movieLength = frame_length;
        }
        // Setting the movie and _isPlayStart lets WaitPlayStart proceed on the next update.
        StaffRollUI._movie = cMovie;
    }

    // Token: 0x06004435 RID: 17461 RVA: 0x0004CED9 File Offset: 0x0004B2D9
    public static void ToFirstStaffRoll()
    {
        StaffRollUI._isQuit = false;
        // The next UpdateStatus that finds the window created stops scrolling and restarts from
        // Begin.
        StaffRollUI._isFirst = true;
    }

    // Token: 0x06004436 RID: 17462 RVA: 0x0004CEE7 File Offset: 0x0004B2E7
    public static void QuitStaffRoll()
    {
        // Every live instance calls End on its next UpdateStatus; clearing _isPlayStart makes a
        // new instance wait at WaitPlayStart.
        StaffRollUI._isPlayStart = false;
        StaffRollUI._isQuit = true;
        StaffRollUI._isFirst = false;
    }

    // Token: 0x06004437 RID: 17463 RVA: 0x00002050 File Offset: 0x00000450
    public static void PauseStaffRoll()
    {
    }

    // Token: 0x06004438 RID: 17464 RVA: 0x00002050 File Offset: 0x00000450
    public static void RestartStaffRoll()
    {
    }

    // Token: 0x06004439 RID: 17465 RVA: 0x00002050 File Offset: 0x00000450
    public static void SetVisible(bool visible)
    {
    }

    // Token: 0x0600443A RID: 17466 RVA: 0x00002050 File Offset: 0x00000450
    public void OnClickPhysicalBackButton()
    {
    }

    // Token: 0x0600443B RID: 17467 RVA: 0x0000DC32 File Offset: 0x0000C032
    public bool CanOpenQuitDialog()
    {
        // Always allows the quit dialog while this screen is open.
        return true;
    }

    // Token: 0x0400390C RID: 14604
    private static int _movieLength = 4500;

    // Token: 0x0400390D RID: 14605
    public StaffRollWindow _staffRollWindow;

    // Token: 0x0400390E RID: 14606
    private static bool _isPlayStart;

    // Token: 0x0400390F RID: 14607
    private static bool _isQuit;

    // Token: 0x04003910 RID: 14608
    private static bool _isFirst;

    // Token: 0x04003911 RID: 14609
    private StaffRollData _staffRollData;

    // Token: 0x04003912 RID: 14610
    private double _waitTimeCount;

    // Token: 0x04003913 RID: 14611
    private double _playTimeCount;

    // Token: 0x04003914 RID: 14612
    private int _fadeIndex;

    // Token: 0x04003915 RID: 14613
    private int _scrollEndPage;

    // Token: 0x04003916 RID: 14614
    private static CMovie _movie;

    // Token: 0x04003917 RID: 14615
    private StaffRollUI.FadeStatus fadeStatus;

    // Token: 0x04003918 RID: 14616
    private UIWidget[] widgets;

    // Token: 0x020008B4 RID: 2228
    private enum FadeStatus
    {
        // Token: 0x0400391A RID: 14618
        FadeStart,
        // Token: 0x0400391B RID: 14619
        FadeIn,
        // Token: 0x0400391C RID: 14620
        Wait,
        // Token: 0x0400391D RID: 14621
        FadeOut,
        // Token: 0x0400391E RID: 14622
        FadeEnd
    }
}
