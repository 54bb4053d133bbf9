/*
 * Runs the post-battle result sequence as a state machine that advances one step per UpdateStatus
 * call. The steps are experience messages, each party member's level-up sound and messages,
 * optional skill-point distribution, gold and item messages, an optional monster scout, and
 * closing rest messages. Callers fill it beforehand through AddLvUp, SetLearnList, the AddMessage
 * methods, SetJoinMonster, SetEscapePlayer and SetStartBGM, and CheckLastMessagePhase records
 * which message group comes last. Window callbacks (BackButton, CloseButton, PressSkillEndButton,
 * PressStockMonsterList) change the status from outside the per-frame switch. Finish destroys the
 * windows, waits for them to go, and calls the finish delegate once before Exit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AfterBattle : StateBattleFlowBase<AfterBattle, AfterBattleStatus>
{
    /// <summary>
    /// Second argument of GUISound.PlayMeLimit when LevelUpMePlayBegin starts ME 51 for a member.
    /// </summary>
    private const float LVUP_ME_WAIT = 2.8f;

    /// <summary>
    /// Batch size for skill-up messages. EndMessageSetting moves at most this many from
    /// _msgBuffSkillUp into the window per pass, so 23 messages go out as 10, 10 and 3.
    /// </summary>
    private const int NUM_SET_MESSAGE = 10;

    /// <summary>
    /// Message groups in display order; CheckLastMessagePhase picks the last one that has content.
    /// The per-member groups are runs of four, so adding a party order to ParamUp01, LearnMagic01
    /// or GetSkillPoint01 gives that member's entry. ParamUp is 2..5, LearnMagic is 6..9 and
    /// GetSkillPoint is 10..13, which is what the 2 + i, 6 + i and 10 + i casts rely on.
    /// </summary>
    public enum MessagePhase
    {
        None,
        GetExp,
        ParamUp01,
        ParamUp02,
        ParamUp03,
        ParamUp04,
        LearnMagic01,
        LearnMagic02,
        LearnMagic03,
        LearnMagic04,
        GetSkillPoint01,
        GetSkillPoint02,
        GetSkillPoint03,
        GetSkillPoint04,
        GetGoldAndItem,
        JoinMonster,
        GenkiRest
    }

    /// <summary>
    /// Level-up results for one party member, stored before the sequence runs. Each AddLvUp call
    /// adds 1 to count and one entry to infoList, and SetLearnList fills learnList. A count of zero
    /// makes CheckLevelUp skip the member.
    /// </summary>
    private class LvUpData
    {
        public int count;

        public List<CUserData.LEVELUP_INFO> infoList = new List<CUserData.LEVELUP_INFO>();

        public List<ACTION_LIST_E> learnList = new List<ACTION_LIST_E>();
    }

    /// <summary>
    /// Assigned from outside. Load loads this window and the four below it, and Create waits until
    /// each reports IsLoaded.
    /// </summary>
    public AfterBattleLevelUpWindow _levelUpWindow;

    public StrategySkillDivideUpWindow _skillDivideUpWindow;

    public TeamMonsterWindow _teamMonsterWindow;

    public SingleStatusWindow _singleStatusWindow;

    public BattleCloseButtonWindow _closeButtonWindow;

    /// <summary>
    /// Party order where the next CheckLevelUp scan starts. It is set to one past the member just
    /// found, so each member is handled once per pass. Only LevelUpInit resets it to 0.
    /// </summary>
    private int _checkPlayerIndex;

    /// <summary>
    /// Party order of the member being shown. It indexes _lvUpData, _skillRecords and the name
    /// lookups for the current member.
    /// </summary>
    private int _targetPlayerIndex;

    /// <summary>
    /// Skill points granted to the current member by this battle, after the cap in CheckLevelUp. A
    /// value of zero skips the skill-point message and the distribution steps.
    /// </summary>
    private int _newGetSkillPoint;

    /// <summary>
    /// One skill record per party order, recreated and initialized in Begin. CheckLevelUp adds the
    /// new points, the distribution windows edit the record, and CommitSkillPoint writes it back.
    /// </summary>
    private SkillRecord[] _skillRecords = new SkillRecord[4];

    /// <summary>
    /// Taken from BattleCommandMenu_V2 in SkillDivideUpInit and created there only if it does not
    /// exist yet.
    /// </summary>
    private BattleBackButtonWindow _backButtonWindow;

    /// <summary>
    /// Taken from BattleCommandMenu_V2 in JoinMonsterInit. The sort-window toggle set in
    /// MessageSelectMonster slides it against _closeButtonWindow.
    /// </summary>
    private BattleBackCloseButtonWindow _backCloseButtonWindow;

    /// <summary>
    /// Next index into the current member's learnList. A value of 0 means no spell message has been
    /// shown yet for that member.
    /// </summary>
    private int _learnDispIndex;

    /// <summary>
    /// Makes Finish issue MoveWindowAndDestroy only once, even though Finish runs every frame until
    /// all windows are gone.
    /// </summary>
    private bool _isRunWindowDestroy;

    /// <summary>
    /// True while the field BGM is faded out for the level-up ME. It keeps LevelUpMePlayBegin from
    /// restarting the fade on the frames it waits. LevelUpMePlay clears it after the BGM resumes,
    /// so the next member's level-up fades again.
    /// </summary>
    private bool _isRunFadeOutBGM;

    /// <summary>
    /// Set through SetStartBGM. In non-boss battles, LevelUpMePlayBegin waits until it is true
    /// before fading the BGM.
    /// </summary>
    private bool _isStartBGM;

    /// <summary>
    /// Level-up data indexed by party order, filled by AddLvUp and SetLearnList and read by
    /// CheckLevelUp, the level-up message steps and CheckLastMessagePhase.
    /// </summary>
    private ClassList<LvUpData> _lvUpData = new ClassList<LvUpData>(4, true);

    private AfterBattleMessageWindow _msgWinWrapper = new AfterBattleMessageWindow();

    private MessageBuffer _msgBufGetExp = new MessageBuffer();

    /// <summary>
    /// Gold and item messages. Each AddMessageForAll call also adds one flag to
    /// m_bChangeSeMsgForAll, so flag i belongs to message i.
    /// </summary>
    private MessageBuffer _msgBufForAll = new MessageBuffer();

    /// <summary>
    /// Highest message page already handled in GetGoldAndItem. The starting value of -1 makes page
    /// 0 count as new.
    /// </summary>
    private int m_nNowDispMsgPageForAll = -1;

    /// <summary>
    /// Per-message flags. A set flag plays the treasure SE when its page is shown, and switches off
    /// the page-send SE on the page before it.
    /// </summary>
    private List<bool> m_bChangeSeMsgForAll = new List<bool>();

    private MessageBuffer _msgBufGenkiRest = new MessageBuffer();

    /// <summary>
    /// Skill-up messages built in FinalConfirmation and drained in batches by EndMessageSetting. It
    /// stays null until a commit raises a skill.
    /// </summary>
    private MessageBuffer _msgBuffSkillUp;

    /// <summary>
    /// When set, Load jumps straight to GenkiRestInit, which skips the experience, level-up, gold
    /// and scout steps.
    /// </summary>
    private bool _bEscapePlayer;

    /// <summary>
    /// Set by SetJoinMonster and cleared in EndJoinMonster. MessageStandUpMonster reads it to
    /// decide whether the scout steps run.
    /// </summary>
    private bool _bJoinMonster;

    private int _monsterID;

    /// <summary>
    /// Created in JoinMonsterInit and shared by the team monster window and the single status
    /// window.
    /// </summary>
    private TeamInfomation _teamInfo;

    /// <summary>
    /// Motion names used by MonsterAnimation. Entry 0 is used when the monster was declined and
    /// entry 1 when it joins.
    /// </summary>
    private static readonly string[] mot_table = new string[]
    {
        "走り",
        "歩き"
    };

    /// <summary>
    /// Result of CheckLastMessagePhase. Each message method compares its own phase with this value
    /// to pick the flag it passes when preparing the window.
    /// </summary>
    private AfterBattle.MessagePhase _lastMessagePhase;

    /// <summary>
    /// MonsterAnimation step: 0 is setup, 1 is turning and 2 is moving. It is kept in a field
    /// because the animation advances one call per frame.
    /// </summary>
    private int progress;

    /// <summary>
    /// Frames of movement left in MonsterAnimation step 2. It starts at TIMESPEED_ADJUSTRATE(44).
    /// </summary>
    private int mons_cnt;

    /// <summary>
    /// Whether the scouted monster joined, set by DispMonsterScoutResultMessage. MonsterAnimation
    /// uses it to pick heading, speed and motion.
    /// </summary>
    private bool join_in;

    /// <summary>
    /// Makes the fade-out in MonsterAnimation start only once.
    /// </summary>
    private bool isFaded;

    /// <summary>
    /// True when any rest message is queued. CheckLastMessagePhase and the close flag in Finish use
    /// it.
    /// </summary>
    private bool _hasGenkiRestMessage
    {
        get
        {
            return this._msgBufGenkiRest.GetMessageNum() > 0;
        }
    }

    public bool JoinMonster
    {
        get
        {
            return this._bJoinMonster;
        }
    }

    /// <summary>
    /// Placed monster character found by MonsterAnimationInit. Every use tests it first, so the
    /// exit animation can still finish without a character.
    /// </summary>
    public CCharacter2 m_MonsChara { get; private set; }

    /// <summary>
    /// Hands this instance to the base class through InitInstance before anything else uses it.
    /// </summary>
    private void Awake()
    {
        base.InitInstance(this);
    }

    /// <summary>
    /// Registers the back, close and bring-back callbacks with BattleGUIMenu under this type's full
    /// name, then starts the state machine. These registrations are how BackButton, CloseButton and
    /// BringInBack get called.
    /// </summary>
    public override void StartMenu()
    {
        BattleGUIMenu.Get().SetStateFlow(base.GetType().FullName, this, new BackMethod(this.BackButton), new CloseMethod(this.CloseButton), new BringBackMethod(this.BringInBack));
        this.Begin();
    }

    /// <summary>
    /// Sets the status to Load with updateStatus on, so the next UpdateStatus begins loading. New
    /// SkillRecord objects are created before InitSkillRecord fills them, so no record from an
    /// earlier run is reused. It also enables the UI panel and initializes TalkMsgManager.
    /// </summary>
    public override void Begin()
    {
        base.Begin();
        this.oldStatus = AfterBattleStatus.Idling;
        this.currentStatus = AfterBattleStatus.Load;
        this.updateStatus = true;
        for (int i = 0; i < this._skillRecords.Length; i++)
        {
            this._skillRecords[i] = new SkillRecord();
        }
        SkillDivideUpCommon.InitSkillRecord(this._skillRecords);
        this.EnableUIPanel(true);
        TalkMsgManager.Init(TalkMsgManager.PlaceID.Shop);
    }

    /// <summary>
    /// Undoes the TalkMsgManager.Init from Begin and stops status updates.
    /// </summary>
    public override void End()
    {
        base.End();
        TalkMsgManager.Exit();
        this.updateStatus = false;
    }

    /// <summary>
    /// Each case either waits by breaking without a new status, or chooses the next status with
    /// SetNextStatus, which ChangeNextStatus applies at the end of the call. Idling, WaitCommand,
    /// DivideUpList and Exit do nothing and rely on callbacks or the caller. Load is the only case
    /// that writes currentStatus directly.
    /// </summary>
    protected override void UpdateStatus()
    {
        switch (base.currentStatus)
        {
            case AfterBattleStatus.Idling:
                break;
            case AfterBattleStatus.Load:
                {
                    // After an escape, no result windows are loaded and the flow goes straight to
                    // the rest messages.
                    if (this._bEscapePlayer)
                    {
                        base.SetNextStatus(AfterBattleStatus.GenkiRestInit);
                        break;
                    }
                    // Loads every window used later, including the settings window inside the
                    // skill window, so that Create can poll IsLoaded.
                    this._levelUpWindow.Load();
                    this._skillDivideUpWindow.Load();
                    this._skillDivideUpWindow._settingWindow.Load();
                    this._teamMonsterWindow.Load();
                    this._singleStatusWindow.Load();
                    this._closeButtonWindow.Load();
                    base.currentStatus = AfterBattleStatus.Create;
                    break;
                }
            case AfterBattleStatus.Create:
                {
                    if (this._levelUpWindow.IsLoaded && this._skillDivideUpWindow.IsLoaded && this._teamMonsterWindow.IsLoaded && this._singleStatusWindow.IsLoaded && this._closeButtonWindow.IsLoaded)
                    {
                        base.SetNextStatus(AfterBattleStatus.Victory);
                    }
                    break;
                }
            case AfterBattleStatus.Victory:
                {
                    // Waits for any message already being drawn to finish before showing the
                    // experience messages.
                    if (!this._msgWinWrapper.IsDrawFinished())
                    {
                        break;
                    }
                    int messageNum = this._msgBufGetExp.GetMessageNum();
                    if (messageNum > 0)
                    {
                        // Shows all queued experience messages together. The third argument is
                        // false only when experience is the last message phase.
                        this._msgWinWrapper.PrepareMessageWindow(this._msgBufGetExp, messageNum, this.GetLastMessagePhase() != AfterBattle.MessagePhase.GetExp, true);
                        base.SetNextStatus(AfterBattleStatus.GetExp);
                    }
                    else
                    {
                        base.SetNextStatus(AfterBattleStatus.LevelUpInit);
                    }
                    break;
                }
            case AfterBattleStatus.GetExp:
                {
                    if (this._msgWinWrapper.IsDrawFinished())
                    {
                        base.SetNextStatus(AfterBattleStatus.LevelUpInit);
                    }
                    break;
                }
            case AfterBattleStatus.LevelUpInit:
                {
                    // Both cursors are reset so that the scan starts at party order 0.
                    this._checkPlayerIndex = 0;
                    this._targetPlayerIndex = 0;
                    this._levelUpWindow.CreateStart();
                    base.SetNextStatus(AfterBattleStatus.LevelUpBegin);
                    break;
                }
            case AfterBattleStatus.LevelUpBegin:
                {
                    if (this._levelUpWindow.IsCreateWindow)
                    {
                        base.SetNextStatus(AfterBattleStatus.CheckLevelUp);
                    }
                    break;
                }
            case AfterBattleStatus.CheckLevelUp:
                {
                    bool found = false;
                    // Scans from _checkPlayerIndex for the next member with at least one level-up.
                    // On a hit it stores that member in _targetPlayerIndex and moves the cursor
                    // past it, so a later return here continues with the following member. For
                    // example, if members 0 and 2 leveled, the first pass targets 0 and leaves the
                    // cursor at 1. The second targets 2 and leaves it at 3, and the third finds
                    // nobody and moves on to gold and items.
                    for (int i = this._checkPlayerIndex; i < GUIUtility.GetCurrentPartyPlayerNum(); i++)
                    {
                        if (this._lvUpData[i].count <= 0)
                        {
                            continue;
                        }
                        int unitIDByOrder = GUIUtility.GetUnitIDByOrder(i);
                        this._newGetSkillPoint = 0;
                        // Points are granted only when skill-up is enabled for the unit. Otherwise
                        // _newGetSkillPoint stays 0 and no skill-point steps run.
                        if (field_use_item.CheckSkillUpEnable(unitIDByOrder))
                        {
                            foreach (CUserData.LEVELUP_INFO current in this._lvUpData[i].infoList)
                            {
                                this._newGetSkillPoint += current.bp;
                            }
                            // Caps the gain so the unit's total skill points reach at most 500.
                            // For example, a total of 480 with 35 earned gives a point_limit of
                            // 20, so 20 points are granted.
                            int point_limit = 500 - SkillUtility.GetAllSkillPoint(unitIDByOrder);
                            if (this._newGetSkillPoint > point_limit)
                            {
                                this._newGetSkillPoint = point_limit;
                            }
                        }
                        // The new points are added to the stored original value, and before and
                        // after are reset to that sum. The distribution window therefore starts
                        // with nothing spent.
                        this._skillRecords[i].originalSkillPoint += this._newGetSkillPoint;
                        this._skillRecords[i].beforeSkillPoint = this._skillRecords[i].originalSkillPoint;
                        this._skillRecords[i].afterSkillPoint = this._skillRecords[i].originalSkillPoint;
                        SkillDivideUpCommon.SetSkillPoint(i, this._skillRecords[i]);
                        this._checkPlayerIndex = i + 1;
                        this._targetPlayerIndex = i;
                        found = true;
                        break;
                    }
                    if (found)
                    {
                        base.SetNextStatus(AfterBattleStatus.LevelUpMePlayBegin);
                    }
                    else
                    {
                        base.SetNextStatus(AfterBattleStatus.GetGoldAndItemBegin);
                    }
                    break;
                }
            case AfterBattleStatus.LevelUpMePlayBegin:
                {
                    // Waits until no ME is playing. In non-boss battles it then waits for
                    // SetStartBGM, fades out and pauses the field BGM once, and waits for the fade
                    // volume to reach 0 and for AfterFadeOutWait. Boss battles skip the BGM
                    // handling and go straight to the ME.
                    if (!GUISound.MonitorMe() && !dq_sound.IsNowPlayingStreamingMe(-1))
                    {
                        dqCScene scene = dq_menu.GetCmdEnvInfo().GetScene();
                        int handle = scene.GetActiveBGMStream().GetHandle();
                        if (!dq_battle.btlMainInfo.boss_flag)
                        {
                            if (!this._isStartBGM)
                            {
                                UIDebug.Log("AfterBattle:BGMStartWait!");
                                break;
                            }
                            if (!this._isRunFadeOutBGM)
                            {
                                snd_strm.VolFadeOut(scene, 0.6f);
                                scene.PauseBGM();
                                this._isRunFadeOutBGM = true;
                            }
                            // Fade progress is read from the active BGM stream, using the handle
                            // taken above.
                            if (snd_strm.SndStream[handle].m_NowFadeVol > 0f)
                            {
                                UIDebug.Log("AfterBattle:BGMFadeOutWait:" + snd_strm.SndStream[handle].m_NowFadeVol);
                                break;
                            }
                            if (!snd_strm.AfterFadeOutWait())
                            {
                                UIDebug.Log("AfterBattle:BGMEndWait!");
                                break;
                            }
                        }
                        // Starts ME 51 limited by LVUP_ME_WAIT and shows the level-up text in the
                        // same frame.
                        GUISound.PlayMeLimit(51, AfterBattle.LVUP_ME_WAIT, true);
                        this.DispLvUpMessage(this._targetPlayerIndex);
                        base.SetNextStatus(AfterBattleStatus.LevelUpMePlay);
                        break;
                    }
                    UIDebug.Log("AfterBattle:VictryMeWait!");
                    break;
                }
            case AfterBattleStatus.LevelUpMePlay:
                {
                    // Waits for the ME to end and for BeforeFadeInWait. In non-boss battles it
                    // then fades the BGM back in, restarts it and clears _isRunFadeOutBGM.
                    if (!GUISound.MonitorMe() && snd_strm.BeforeFadeInWait())
                    {
                        MessageWindowManager.Instance.Controller.ForceDispSendPageCursor();
                        MessageWindowUtility.SetPlayCloseSe(false);
                        if (!dq_battle.btlMainInfo.boss_flag)
                        {
                            dqCScene scene2 = dq_menu.GetCmdEnvInfo().GetScene();
                            snd_strm.VolFadeIn(scene2, 0.5f);
                            scene2.PlayBGM(0, -1);
                            this._isRunFadeOutBGM = false;
                        }
                        base.SetNextStatus(AfterBattleStatus.MessageLevelUp);
                    }
                    break;
                }
            case AfterBattleStatus.MessageLevelUp:
                {
                    if (this._msgWinWrapper.IsDrawFinished())
                    {
                        // Fills the level-up window from this member's level-up infos and slides
                        // it in while the stat message plays. DispUpParam slides it out once that
                        // message has been drawn.
                        this._levelUpWindow.Prepare(this._targetPlayerIndex, this._lvUpData[this._targetPlayerIndex].infoList);
                        this._levelUpWindow.MoveWindow(true);
                        this.DispParamUpMessage(this._targetPlayerIndex);
                        base.SetNextStatus(AfterBattleStatus.DispUpParam);
                    }
                    break;
                }
            case AfterBattleStatus.DispUpParam:
                {
                    if (this._msgWinWrapper.IsDrawFinished())
                    {
                        this._levelUpWindow.MoveWindow(false);
                        this._learnDispIndex = 0;
                        base.SetNextStatus(AfterBattleStatus.MessageLearn);
                    }
                    break;
                }
            case AfterBattleStatus.MessageLearn:
                {
                    // The first spell message is shown without waiting, because DispUpParam has
                    // already waited for its message; later ones wait for the one before. For
                    // example, with two spells the messages show at index 0 and then 1, and at
                    // index 2 the flow moves on.
                    if (this._learnDispIndex >= 1 && !this._msgWinWrapper.IsDrawFinished())
                    {
                        break;
                    }
                    if (this._learnDispIndex >= this._lvUpData[this._targetPlayerIndex].learnList.Count)
                    {
                        // With new points it shows the skill-point message and goes on to
                        // distribution. Without them it returns to CheckLevelUp for the next
                        // member.
                        if (this._newGetSkillPoint > 0)
                        {
                            this.DispGetSkillPointMessage(this._targetPlayerIndex, this._newGetSkillPoint);
                            base.SetNextStatus(AfterBattleStatus.MessageGetSP);
                        }
                        else
                        {
                            base.SetNextStatus(AfterBattleStatus.CheckLevelUp);
                        }
                    }
                    else
                    {
                        ACTION_LIST_E act_id = this._lvUpData[this._targetPlayerIndex].learnList[this._learnDispIndex];
                        this.DispLearnSpellMessage(this._targetPlayerIndex, act_id);
                        this._learnDispIndex++;
                    }
                    break;
                }
            case AfterBattleStatus.MessageGetSP:
                {
                    if (this._msgWinWrapper.IsDrawFinished())
                    {
                        this._msgWinWrapper.Close(true);
                        base.SetNextStatus(AfterBattleStatus.SkillDivideUpInit);
                    }
                    break;
                }
            case AfterBattleStatus.SkillDivideUpInit:
                {
                    // If the skill window already exists from an earlier member, it only retargets
                    // the settings window and asks again. Otherwise it starts creating the skill
                    // windows, and the shared back button if needed, then waits in
                    // SkillDivideUpBegin.
                    if (this._skillDivideUpWindow.IsCreateWindow)
                    {
                        this._skillDivideUpWindow.TargetPlayerIndex = this._targetPlayerIndex;
                        this._skillDivideUpWindow._settingWindow.SetSkillRecord(this._skillRecords[this._targetPlayerIndex]);
                        base.SetNextStatus(AfterBattleStatus.MessageDivideUp);
                    }
                    else
                    {
                        this._skillDivideUpWindow.CreateStart();
                        this._skillDivideUpWindow._settingWindow.CreateStart();
                        this._backButtonWindow = BattleCommandMenu_V2.Get().backButtonWindow;
                        if (!this._backButtonWindow.IsCreateWindow)
                        {
                            this._backButtonWindow.CreateStart();
                        }
                        base.SetNextStatus(AfterBattleStatus.SkillDivideUpBegin);
                    }
                    break;
                }
            case AfterBattleStatus.SkillDivideUpBegin:
                {
                    // The skill window, the message window and the back button must all exist
                    // before setup. The decide button is bound by method name, so
                    // PressSkillEndButton must keep that exact name.
                    if (this._skillDivideUpWindow.IsCreateWindow && MessageWindowManager.Instance.Controller.WindowControl.IsCreateWindow && this._backButtonWindow.IsCreateWindow)
                    {
                        this._skillDivideUpWindow.TargetPlayerIndex = this._targetPlayerIndex;
                        this._skillDivideUpWindow.SetSkillRecords(this._skillRecords);
                        this._skillDivideUpWindow.Init();
                        this._skillDivideUpWindow.SetDecideBtnInvoke(this, "PressSkillEndButton");
                        this._skillDivideUpWindow.SetMoveEndPositionForBattleUI();
                        this._skillDivideUpWindow.GetDescriptionWindowObj().SetActive(false);
                        this._skillDivideUpWindow.DisableRadioButton();
                        this._skillDivideUpWindow.SetUIAreaItemSelectEnable(false);
                        this._backButtonWindow.enabled = false;
                        base.SetNextStatus(AfterBattleStatus.MessageDivideUp);
                    }
                    break;
                }
            case AfterBattleStatus.MessageDivideUp:
                {
                    // Shows the skill list, slides the settings window out and asks whether to
                    // distribute points.
                    this._skillDivideUpWindow.GetSkillListWindowObj().SetActive(true);
                    this._skillDivideUpWindow.MoveWindow(true);
                    this._skillDivideUpWindow._settingWindow.MoveWindow(false);
                    this.DispDivideUpMessage(this._targetPlayerIndex);
                    base.SetNextStatus(AfterBattleStatus.WaitMessageDivideUp);
                    break;
                }
            case AfterBattleStatus.WaitMessageDivideUp:
                {
                    // Any other input result leaves the status unchanged, so this case polls each
                    // frame until the answer is Yes or No.
                    MessageWindowUtility.InputResult inputResult = this._msgWinWrapper.GetInputResult();
                    switch (inputResult)
                    {
                        // Opens the settings window on the tab selected in the skill list. The
                        // flow then stays in DivideUpList until PressSkillEndButton or BackButton
                        // changes it.
                        case MessageWindowUtility.InputResult.Yes:
                            this._skillDivideUpWindow.GetSkillListWindowObj().SetActive(false);
                            this._skillDivideUpWindow._settingWindow.SetSkillRecord(this._skillRecords[this._targetPlayerIndex]);
                            this._skillDivideUpWindow._settingWindow.TargetPlayerIndex = this._targetPlayerIndex;
                            this._skillDivideUpWindow._settingWindow.SetSelectTabIndex(this._skillDivideUpWindow.SelectBtnIndex);
                            this._skillDivideUpWindow._settingWindow.MoveWindow(true);
                            base.SetNextStatus(AfterBattleStatus.DivideUpList);
                            this._msgWinWrapper.Close(true);
                            break;
                        // Commits the record unchanged, which keeps the earned points stored but
                        // unspent, then moves on to the next member.
                        case MessageWindowUtility.InputResult.No:
                            this.CommitSkillPoint(this._targetPlayerIndex);
                            this._skillDivideUpWindow.MoveWindow(false);
                            this._msgWinWrapper.Close(true);
                            base.SetNextStatus(AfterBattleStatus.CheckLevelUp);
                            break;
                    }
                    break;
                }
            // Undoes the background fade and input lock from PressSkillEndButton, then waits for
            // the next callback.
            case AfterBattleStatus.PreCommand:
                {
                    this.OnReturnFromMessageWindow();
                    base.SetNextStatus(AfterBattleStatus.WaitCommand);
                    break;
                }
            case AfterBattleStatus.WaitCommand:
                break;
            case AfterBattleStatus.DivideUpList:
                break;
            case AfterBattleStatus.DivideUp:
                {
                    // Releases the input lock that PressSkillEndButton took under the same key.
                    UICamera.UnlockInput("PressSkillEndButton");
                    base.SetNextStatus(AfterBattleStatus.FinalConfirmation);
                    break;
                }
            case AfterBattleStatus.FinalConfirmation:
                {
                    // Polls the answer to the confirmation message that PressSkillEndButton
                    // showed.
                    MessageWindowUtility.InputResult inputResult2 = this._msgWinWrapper.GetInputResult();
                    switch (inputResult2)
                    {
                        case MessageWindowUtility.InputResult.Yes:
                            // Commits the points. If any skill rose, it opens a click message
                            // window, builds the skill-up messages and puts the member's name into
                            // string slot 0 before they are shown. If no skill rose, it goes
                            // straight to End.
                            if (this.CommitSkillPoint(this._targetPlayerIndex))
                            {
                                MessageWindowUtility.Open(MessageWindow.Style.MessageClick, MessageWindow.Position.MiddleLower, false, true);
                                this._msgBuffSkillUp = SkillDivideUpCommon.GetSkillUpMessage(this._targetPlayerIndex, this._skillRecords[this._targetPlayerIndex]);
                                MessageWindowUtility.GetCMessage().SetStr(0, GUIUtility.GetNameByOrder(this._targetPlayerIndex));
                                UIDebug.Log("goto AfterBattleStatus.EndMessage");
                                base.SetNextStatus(AfterBattleStatus.EndMessageSetting);
                            }
                            else
                            {
                                base.SetNextStatus(AfterBattleStatus.End);
                            }
                            break;
                        case MessageWindowUtility.InputResult.No:
                            // Closing the window and passing through PreCommand returns the user
                            // to the distribution screen with input unlocked.
                            this._msgWinWrapper.Close(true);
                            base.SetNextStatus(AfterBattleStatus.PreCommand);
                            break;
                    }
                    break;
                }
            case AfterBattleStatus.EndMessageSetting:
                {
                    // Auto close is turned off so that the window stays open between batches.
                    MessageWindowManager.Instance.Controller.AutoClose = false;
                    MessageWindowManager.Instance.Controller.ForceDispSendPageCursor();
                    // Adds messages one at a time and stops when the buffer empties or
                    // NUM_SET_MESSAGE messages have been added. EndMessage sends the flow back
                    // here while messages remain.
                    for (int j = 0; j < AfterBattle.NUM_SET_MESSAGE; j++)
                    {
                        MessageWindowUtility.AddMessage(this._msgBuffSkillUp.ReceiveMessage(), false);
                        if (this._msgBuffSkillUp.GetMessageNum() < 1)
                        {
                            break;
                        }
                    }
                    MessageWindowUtility.Restart();
                    base.SetNextStatus(AfterBattleStatus.EndMessage);
                    break;
                }
            case AfterBattleStatus.EndMessage:
                {
                    if (this._msgWinWrapper.IsDrawFinished())
                    {
                        if (this._msgBuffSkillUp.GetMessageNum() > 0)
                        {
                            // Clears the batch just shown before the next batch is added.
                            MessageWindowUtility.ResetMessageTable();
                            base.SetNextStatus(AfterBattleStatus.EndMessageSetting);
                        }
                        else
                        {
                            UIDebug.Log("EndMessage is End");
                            this._msgWinWrapper.Close(false);
                            base.SetNextStatus(AfterBattleStatus.End);
                        }
                    }
                    break;
                }
            case AfterBattleStatus.End:
                {
                    UIDebug.Log("AfterBattleStatus.End");
                    // Resets the target and the tab selection and slides the distribution windows
                    // out, then scans for further members. _checkPlayerIndex is kept, so members
                    // already handled are not revisited.
                    this._targetPlayerIndex = 0;
                    this._skillDivideUpWindow.SelectBtnIndex = 0;
                    this._skillDivideUpWindow.GetSkillListWindowObj().SetActive(true);
                    this._skillDivideUpWindow._settingWindow.MoveWindow(false);
                    this._skillDivideUpWindow.MoveWindow(false);
                    this.OnReturnFromMessageWindow();
                    base.SetNextStatus(AfterBattleStatus.CheckLevelUp);
                    break;
                }
            case AfterBattleStatus.GetGoldAndItemBegin:
                {
                    // The page cursor is reset to -1 so that the first page shown counts as new.
                    int messageNum2 = this._msgBufForAll.GetMessageNum();
                    this.m_nNowDispMsgPageForAll = -1;
                    if (messageNum2 > 0)
                    {
                        this._msgWinWrapper.PrepareMessageWindow(this._msgBufForAll, messageNum2, this.GetLastMessagePhase() != AfterBattle.MessagePhase.GetGoldAndItem, true);
                        base.SetNextStatus(AfterBattleStatus.GetGoldAndItem);
                    }
                    else
                    {
                        base.SetNextStatus(AfterBattleStatus.MessageStandUpMonster);
                    }
                    break;
                }
            case AfterBattleStatus.GetGoldAndItem:
                {
                    if (this._msgWinWrapper.IsDrawFinished())
                    {
                        base.SetNextStatus(AfterBattleStatus.MessageStandUpMonster);
                    }
                    else
                    {
                        // Runs once per newly shown page. It plays the treasure SE when that
                        // page's flag is set. If another page follows, it turns the page-send SE
                        // off when the next page's flag is set and on otherwise. For example, with
                        // flags false, true, false: page 0 turns the send SE off, and page 1 plays
                        // the treasure SE and turns the send SE back on.
                        MessageWindowControl controller = MessageWindowManager.Instance.Controller;
                        if (this.m_nNowDispMsgPageForAll < controller.NowPage)
                        {
                            this.m_nNowDispMsgPageForAll = controller.NowPage;
                            UIDebug.Log("GetGoldAndItemMessageNowPage:" + this.m_nNowDispMsgPageForAll);
                            if (this.m_bChangeSeMsgForAll[this.m_nNowDispMsgPageForAll])
                            {
                                GUISound.PlaySystemSe(SystemSeCall.SystemSeId.SY_OPEN_TREASURE2);
                            }
                            if (this.m_nNowDispMsgPageForAll < controller.GetPageNum() - 1)
                            {
                                if (this.m_bChangeSeMsgForAll[this.m_nNowDispMsgPageForAll + 1])
                                {
                                    controller.SetPlaySendPageSe(false);
                                }
                                else
                                {
                                    controller.SetPlaySendPageSe(true);
                                }
                            }
                        }
                    }
                    break;
                }
            case AfterBattleStatus.MessageStandUpMonster:
                {
                    if (this._bJoinMonster)
                    {
                        // Prepares the battle scene for the scout by handling menu, character
                        // drawing, camera and clip info. It then places the monster and queues its
                        // join messages.
                        this.MonsterJoinInit();
                        this.MonsterAnimationInit(this._monsterID);
                        this.DispStandUpMonsterMessage(this._monsterID);
                        base.SetNextStatus(AfterBattleStatus.JoinMonsterInit);
                    }
                    else
                    {
                        base.SetNextStatus(AfterBattleStatus.GenkiRestInit);
                    }
                    break;
                }
            case AfterBattleStatus.JoinMonsterInit:
                {
                    // Gets the shared back-close button and starts creating the team windows. It
                    // also loads the stock sort order into a new TeamInfomation that both monster
                    // windows use.
                    this._backCloseButtonWindow = BattleCommandMenu_V2.Get().backCloseButtonWindow;
                    if (!this._backCloseButtonWindow.IsCreateWindow)
                    {
                        this._backCloseButtonWindow.CreateStart();
                    }
                    this._teamMonsterWindow.CreateStart();
                    this._singleStatusWindow.CreateStart();
                    this._closeButtonWindow.CreateStart();
                    this._teamInfo = new TeamInfomation();
                    this._teamInfo.LoadStockSortOrder();
                    this._teamMonsterWindow.SetTeamInfomation(this._teamInfo);
                    this._singleStatusWindow.SetTeamInfomation(this._teamInfo);
                    base.SetNextStatus(AfterBattleStatus.JoinMonsterBegin);
                    break;
                }
            case AfterBattleStatus.JoinMonsterBegin:
                {
                    if (this._teamMonsterWindow.IsCreateWindow && this._singleStatusWindow.IsCreateWindow && this._closeButtonWindow.IsCreateWindow && this._backCloseButtonWindow.IsCreateWindow)
                    {
                        // Once all four windows exist, it sets up the team window and routes taps
                        // on the stock list to PressStockMonsterList.
                        this._teamMonsterWindow.BeginSetting();
                        this._teamMonsterWindow.SetStockMonsterListDelegate(new TeamMonsterWindow.StockMonsterListDelegate(this.PressStockMonsterList));
                        base.SetNextStatus(AfterBattleStatus.MessageJoinMonster);
                    }
                    break;
                }
            case AfterBattleStatus.MessageJoinMonster:
                {
                    if (this._msgWinWrapper.IsDrawFinished())
                    {
                        // Shows the candidate in the status window and asks whether it may join.
                        this._singleStatusWindow.SetJoinMonster(this._monsterID);
                        this._singleStatusWindow.ShowJoinMonster(true);
                        this.DispJoinMonsterMessage(this._monsterID);
                        base.SetNextStatus(AfterBattleStatus.WaitMessageJoinMonster);
                    }
                    break;
                }
            case AfterBattleStatus.WaitMessageJoinMonster:
                {
                    MessageWindowUtility.InputResult inputResult3 = this._msgWinWrapper.GetInputResult();
                    switch (inputResult3)
                    {
                        case MessageWindowUtility.InputResult.Yes:
                            {
                                // A full stock, meaning the member count equals the currently
                                // enabled stock number, leads to choosing a monster to release.
                                // Otherwise the monster joins immediately.
                                int nowMemberNum = dq_main.SaveData.MonsterTeam.GetNowMemberNum();
                                if (nowMemberNum == user_monsteam.get_now_enable_stocknum())
                                {
                                    this.DispCapacityOverMonsterMessage();
                                    base.SetNextStatus(AfterBattleStatus.MessageSelectMonster);
                                }
                                else
                                {
                                    this._singleStatusWindow.ShowJoinMonster(false);
                                    this.DispMonsterScoutResultMessage(this._monsterID, true);
                                    base.SetNextStatus(AfterBattleStatus.EndMessageJoinMonster);
                                }
                                break;
                            }
                        case MessageWindowUtility.InputResult.No:
                            // Declining hides the candidate and shows the refusal text. No stock
                            // change is made.
                            this._singleStatusWindow.ShowJoinMonster(false);
                            this.DispMonsterScoutResultMessage(this._monsterID, false);
                            base.SetNextStatus(AfterBattleStatus.EndMessageJoinMonster);
                            break;
                    }
                    break;
                }
            case AfterBattleStatus.MessageSelectMonster:
                {
                    if (this._msgWinWrapper.IsDrawFinished())
                    {
                        // Moves the candidate to the top and lists the stock monsters with their
                        // buttons disabled. It also wires the sort toggle so the close button
                        // slides in when sorting is off and the back-close button when it is on.
                        this._singleStatusWindow.MoveJoinMonsterToTop(true);
                        this._teamMonsterWindow.SetListNameIsTeamMonster();
                        this._teamMonsterWindow.UpdateStockMonsterList(true, false, true);
                        this._teamMonsterWindow.SetCanSelectButtonAll(false);
                        this._teamMonsterWindow.SetSwitchedSortWindowMethod(delegate(bool sw)
                        {
                            this._closeButtonWindow.MoveWindow(!sw);
                            this._backCloseButtonWindow.MoveWindow(sw);
                        });
                        this._teamMonsterWindow.MoveWindow(true);
                        this._closeButtonWindow.MoveWindow(true);
                        base.SetNextStatus(AfterBattleStatus.SelectMonster);
                    }
                    break;
                }
            case AfterBattleStatus.SelectMonster:
                {
                    // A Yes or No here answers the release confirmation that PressStockMonsterList
                    // shows.
                    MessageWindowUtility.InputResult inputResult4 = this._msgWinWrapper.GetInputResult();
                    switch (inputResult4)
                    {
                        case MessageWindowUtility.InputResult.Yes:
                            {
                                // Removes the monster chosen for release from stock.
                                // DispMonsterScoutResultMessage then adds the new one.
                                dq_main.SaveData.MonsterTeam.DelStock(this._singleStatusWindow.FareWellMonsterId);
                                this._singleStatusWindow.ShowJoinMonster(false);
                                this._singleStatusWindow.ShowFareWellMonster(false);
                                this.DispMonsterScoutResultMessage(this._monsterID, true);
                                base.SetNextStatus(AfterBattleStatus.EndMessageJoinMonster);
                                break;
                            }
                        case MessageWindowUtility.InputResult.No:
                            // Refusing the release puts the candidate back, hides the chosen
                            // monster and starts the selection again.
                            this._singleStatusWindow.MoveJoinMonsterToTop(false);
                            this._singleStatusWindow.ShowFareWellMonster(false);
                            this.DispCapacityOverMonsterMessage();
                            base.SetNextStatus(AfterBattleStatus.MessageSelectMonster);
                            break;
                    }
                    break;
                }
            case AfterBattleStatus.SuspendedScout:
                {
                    // Answers the confirmation from CloseButton. Yes declines the monster, and No
                    // returns to choosing a monster to release.
                    MessageWindowUtility.InputResult inputResult5 = this._msgWinWrapper.GetInputResult();
                    switch (inputResult5)
                    {
                        case MessageWindowUtility.InputResult.Yes:
                            this._singleStatusWindow.ShowJoinMonster(false);
                            this.DispMonsterScoutResultMessage(this._monsterID, false);
                            base.SetNextStatus(AfterBattleStatus.EndMessageJoinMonster);
                            break;
                        case MessageWindowUtility.InputResult.No:
                            this.DispCapacityOverMonsterMessage();
                            base.SetNextStatus(AfterBattleStatus.MessageSelectMonster);
                            break;
                    }
                    break;
                }
            case AfterBattleStatus.EndMessageJoinMonster:
                {
                    // Waits for both the exit animation and the result message. MonsterAnimation
                    // advances only through this check, one step per frame.
                    if (this.MonsterAnimation() && this._msgWinWrapper.IsDrawFinished())
                    {
                        base.SetNextStatus(AfterBattleStatus.EndJoinMonster);
                    }
                    break;
                }
            case AfterBattleStatus.EndJoinMonster:
                {
                    // Clearing the flag makes the JoinMonster property report false from here on.
                    this._bJoinMonster = false;
                    base.SetNextStatus(AfterBattleStatus.GenkiRestInit);
                    break;
                }
            case AfterBattleStatus.GenkiRestInit:
                {
                    // After an escape the flow arrives here straight from Load. The escape input
                    // lock is released and the open message window closed before the rest
                    // messages.
                    if (this._bEscapePlayer)
                    {
                        UICamera.UnlockInput("LoseOrEscape");
                        this._msgWinWrapper.Close(false);
                    }
                    int messageNum3 = this._msgBufGenkiRest.GetMessageNum();
                    if (messageNum3 > 0)
                    {
                        // Shows every queued rest message. The third argument is false when rest
                        // is the last phase.
                        this._msgWinWrapper.PrepareMessageWindow(this._msgBufGenkiRest, messageNum3, this.GetLastMessagePhase() != AfterBattle.MessagePhase.GenkiRest, true);
                        base.SetNextStatus(AfterBattleStatus.GenkiRest);
                    }
                    else
                    {
                        base.SetNextStatus(AfterBattleStatus.Finish);
                    }
                    break;
                }
            case AfterBattleStatus.GenkiRest:
                {
                    if (!this._msgWinWrapper.IsDrawFinished())
                    {
                        break;
                    }
                    base.SetNextStatus(AfterBattleStatus.Finish);
                    break;
                }
            case AfterBattleStatus.Finish:
                {
                    // The close flag is false only after an escape with no rest message queued.
                    this._msgWinWrapper.Close(!this._bEscapePlayer || this._hasGenkiRestMessage);
                    if (!this._isRunWindowDestroy)
                    {
                        if (this._skillDivideUpWindow.IsCreateWindow)
                        {
                            this._skillDivideUpWindow._settingWindow.MoveWindowAndDestroy();
                            this._skillDivideUpWindow.MoveWindowAndDestroy();
                        }
                        if (this._levelUpWindow.IsCreateWindow)
                        {
                            this._levelUpWindow.MoveWindowAndDestroy();
                        }
                        if (this._teamMonsterWindow.IsCreateWindow)
                        {
                            this._teamMonsterWindow.MoveWindowAndDestroy();
                        }
                        if (this._singleStatusWindow.IsCreateWindow)
                        {
                            this._singleStatusWindow.MoveWindowAndDestroy();
                        }
                        if (this._closeButtonWindow.IsCreateWindow)
                        {
                            this._closeButtonWindow.MoveWindowAndDestroy();
                        }
                        this._isRunWindowDestroy = true;
                    }
                    // Waits while an ME is still playing, then until every window has finished
                    // destroying. It then runs finishDelegate once, guarded by
                    // isRunFinishDelegate, and moves to Exit, which IsExit reports.
                    if (GUISound.MonitorMe())
                    {
                        UIDebug.Log("AfterBattle:MeWait!");
                    }
                    else
                    {
                        if (!this._skillDivideUpWindow.IsCreateWindow && !this._levelUpWindow.IsCreateWindow && !this._teamMonsterWindow.IsCreateWindow && !this._singleStatusWindow.IsCreateWindow && !this._closeButtonWindow.IsCreateWindow)
                        {
                            if (!this.isRunFinishDelegate)
                            {
                                if (this.finishDelegate != null)
                                {
                                    this.finishDelegate();
                                }
                                this.isRunFinishDelegate = true;
                            }
                            base.SetNextStatus(AfterBattleStatus.Exit);
                        }
                    }
                    break;
                }
            case AfterBattleStatus.Exit:
                break;
            default:
                break;
        }
        base.ChangeNextStatus();
    }

    /// <summary>
    /// Only two statuses react. In DivideUpList it cancels the settings window and returns to the
    /// skill list. In SelectMonster it hides the sort window.
    /// </summary>
    public override void BackButton()
    {
        switch (base.currentStatus)
        {
            case AfterBattleStatus.DivideUpList:
                this._skillDivideUpWindow._settingWindow.OnCancel();
                this.OnReturnFromSettingWindow();
                break;
            case AfterBattleStatus.SelectMonster:
                this._teamMonsterWindow.ShowSortWindow(false);
                break;
            default:
                break;
        }
    }

    protected override void Quit()
    {
        UIDebug.Log("Quit");
    }

    /// <summary>
    /// Only while choosing a monster to release: it hides the selection windows, moves the
    /// candidate back and asks whether to stop scouting. SuspendedScout reads the answer.
    /// </summary>
    public override void CloseButton()
    {
        UIDebug.Log("CloseButton");
        if (base.currentStatus == AfterBattleStatus.SelectMonster)
        {
            this._teamMonsterWindow.ShowSortWindow(false);
            this._teamMonsterWindow.MoveWindow(false);
            this._closeButtonWindow.MoveWindow(false);
            this._singleStatusWindow.MoveJoinMonsterToTop(false);
            this.DispSuspendedScoutMessage(this._monsterID);
            base.SetNextStatus(AfterBattleStatus.SuspendedScout);
        }
    }

    /// <summary>
    /// True once Finish has run the finish delegate and moved to Exit.
    /// </summary>
    public bool IsExit()
    {
        return base.currentStatus == AfterBattleStatus.Exit;
    }

    private void MoveWindowAndDestroyFinish()
    {
        this.EnableUIPanel(false);
    }

    /// <summary>
    /// Slides the skill window back in, whatever the type value.
    /// </summary>
    public override void BringInBack(int type)
    {
        this._skillDivideUpWindow.MoveWindow(true);
    }

    /// <summary>
    /// Call once per level gained by the member at this party order. count sets how many levels the
    /// level-up text covers, and each info adds to the stats shown and the bp summed for skill
    /// points.
    /// </summary>
    public void AddLvUp(int order, CUserData.LEVELUP_INFO lvUpInfo)
    {
        this._lvUpData[order].count++;
        this._lvUpData[order].infoList.Add(lvUpInfo);
    }

    /// <summary>
    /// Appends the first num ids of actionList to the member's learn list, cast to ACTION_LIST_E.
    /// Repeated calls add to the list, and a num larger than the array length throws
    /// IndexOutOfRangeException.
    /// </summary>
    public void SetLearnList(int order, int[] actionList, int num)
    {
        for (int i = 0; i < num; i++)
        {
            this._lvUpData[order].learnList.Add((ACTION_LIST_E)actionList[i]);
        }
    }

    public void AddMessageGetExp(string msg)
    {
        this._msgBufGetExp.AddMessage(msg);
    }

    /// <summary>
    /// The flag is added alongside the message so that both lists keep the same length, which
    /// GetGoldAndItem relies on when it indexes flags by page.
    /// </summary>
    public void AddMessageForAll(string msg, bool bChangeSe = false)
    {
        this.m_bChangeSeMsgForAll.Add(bChangeSe);
        this._msgBufForAll.AddMessage(msg);
        UIDebug.Log("ForAll: " + msg);
    }

    public void AddMessageGenkiRest(string msg)
    {
        this._msgBufGenkiRest.AddMessage(msg);
    }

    /// <summary>
    /// Read by Load, GenkiRestInit and Finish.
    /// </summary>
    public void SetEscapePlayer(bool bFlag)
    {
        this._bEscapePlayer = bFlag;
    }

    /// <summary>
    /// Stores the candidate id and turns on the scout steps after the gold and item messages.
    /// </summary>
    public void SetJoinMonster(int monster_id)
    {
        this._monsterID = monster_id;
        this._bJoinMonster = true;
    }

    /// <summary>
    /// Finds the last message group that will be shown, checking from the end of the sequence:
    /// rest, then scout, then gold and items, then the level-up groups. It sees only what the Add
    /// and Set methods have stored so far.
    /// </summary>
    public void CheckLastMessagePhase()
    {
        if (this._hasGenkiRestMessage)
        {
            this._lastMessagePhase = AfterBattle.MessagePhase.GenkiRest;
        }
        else
        {
            if (this._bJoinMonster)
            {
                this._lastMessagePhase = AfterBattle.MessagePhase.JoinMonster;
            }
            else
            {
                if (this._msgBufForAll.GetMessageNum() > 0)
                {
                    this._lastMessagePhase = AfterBattle.MessagePhase.GetGoldAndItem;
                }
                else
                {
                    // Level-up phases are only considered when experience messages exist. Later
                    // members override earlier ones, and within a member skill points override
                    // spells, which override stat-up. For example, member 0 with spells gives
                    // LearnMagic01 (6), then member 2 with bp and skill-up enabled gives
                    // GetSkillPoint03 (12).
                    if (this._msgBufGetExp.GetMessageNum() > 0)
                    {
                        this._lastMessagePhase = AfterBattle.MessagePhase.GetExp;
                        for (int i = 0; i < 4; i++)
                        {
                            if (this._lvUpData[i].count > 0)
                            {
                                this._lastMessagePhase = (AfterBattle.MessagePhase)(2 + i);
                                if (this._lvUpData[i].learnList.Count > 0)
                                {
                                    this._lastMessagePhase = (AfterBattle.MessagePhase)(6 + i);
                                }
                                int bp_total = 0;
                                // bp counts only when skill-up is enabled for the unit, the same
                                // test CheckLevelUp uses before granting points.
                                if (field_use_item.CheckSkillUpEnable(GUIUtility.GetUnitIDByOrder(i)))
                                {
                                    foreach (CUserData.LEVELUP_INFO current in this._lvUpData[i].infoList)
                                    {
                                        bp_total += current.bp;
                                    }
                                }
                                if (bp_total > 0)
                                {
                                    this._lastMessagePhase = (AfterBattle.MessagePhase)(10 + i);
                                }
                            }
                        }
                    }
                    else
                    {
                        this._lastMessagePhase = AfterBattle.MessagePhase.None;
                    }
                }
            }
        }
    }

    public AfterBattle.MessagePhase GetLastMessagePhase()
    {
        return this._lastMessagePhase;
    }

    /// <summary>
    /// Builds the level-up text from the battle message table, with the member's name as actor, and
    /// hands it to the message window as a click message.
    /// </summary>
    private void DispLvUpMessage(int partyOrder)
    {
        int unitIDByOrder = GUIUtility.GetUnitIDByOrder(partyOrder);
        CUserData userData = dq_main.SaveData.UserData;
        DQ_PERSON_STATUS_PARAM unitParamCharaID = userData.GetUnitParamCharaID(unitIDByOrder);
        int level_to = unitParamCharaID.GetLevel() + 1;
        // level_to is the current level + 1 and level_from is level_to minus the number of
        // level-ups gained. Their difference is the level-up count. A single level-up uses the LVUP
        // text; several use LVUP_MULTI with both levels. Example: level 11, 3 level-ups gives
        // level_to 12 and level_from 9.
        int level_from = level_to - this._lvUpData[partyOrder].count;
        string mes = string.Empty;
        CBtlMessage.BTL_MESMAKE_INFO mINFO = default(CBtlMessage.BTL_MESMAKE_INFO);
        mINFO.Initialize();
        mINFO.actor_name.m_name = GUIUtility.GetNameByOrder(partyOrder);
        if (level_to - level_from == 1)
        {
            mINFO.SetValue(0, level_to, 0);
            btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(BTLMES_ID.LVUP), ref mes, ref mINFO, null);
        }
        else
        {
            mINFO.SetValue(0, level_from, 0);
            mINFO.SetValue(1, level_to, 0);
            btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(BTLMES_ID.LVUP_MULTI), ref mes, ref mINFO, null);
        }
        this._msgWinWrapper.PrepareMessageWindow(mes, MessageWindow.Style.MessageClick, false, true);
    }

    /// <summary>
    /// Stat increase text. The flag compares ParamUp01 + partyOrder with the last phase, so
    /// partyOrder 2 compares with ParamUp03.
    /// </summary>
    private void DispParamUpMessage(int partyOrder)
    {
        string mes = string.Empty;
        CBtlMessage.BTL_MESMAKE_INFO mINFO = default(CBtlMessage.BTL_MESMAKE_INFO);
        mINFO.Initialize();
        mINFO.actor_name.m_name = GUIUtility.GetNameByOrder(partyOrder);
        btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(BTLMES_ID.PARAM_UP), ref mes, ref mINFO, null);
        this._msgWinWrapper.PrepareMessageWindow(mes, MessageWindow.Style.MessageClick, this.GetLastMessagePhase() != AfterBattle.MessagePhase.ParamUp01 + partyOrder, true);
    }

    /// <summary>
    /// getPoint goes into value slot 0 of the skill-point text. The flag uses GetSkillPoint01 +
    /// partyOrder.
    /// </summary>
    private void DispGetSkillPointMessage(int partyOrder, int getPoint)
    {
        string mes = string.Empty;
        CBtlMessage.BTL_MESMAKE_INFO mINFO = default(CBtlMessage.BTL_MESMAKE_INFO);
        mINFO.Initialize();
        mINFO.SetValue(0, getPoint, 0);
        mINFO.actor_name.m_name = GUIUtility.GetNameByOrder(partyOrder);
        btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(BTLMES_ID.GET_SKILLPOINT), ref mes, ref mINFO, null);
        this._msgWinWrapper.PrepareMessageWindow(mes, MessageWindow.Style.MessageClick, this.GetLastMessagePhase() != AfterBattle.MessagePhase.GetSkillPoint01 + partyOrder, true);
    }

    /// <summary>
    /// Spell-learned text for one action id. The flag uses LearnMagic01 + partyOrder.
    /// </summary>
    private void DispLearnSpellMessage(int partyOrder, ACTION_LIST_E actionId)
    {
        string mes = string.Empty;
        CBtlMessage.BTL_MESMAKE_INFO mINFO = default(CBtlMessage.BTL_MESMAKE_INFO);
        mINFO.Initialize();
        mINFO.actor_name.m_name = GUIUtility.GetNameByOrder(partyOrder);
        mINFO.SetActionName(actionId);
        btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(BTLMES_ID.LERN), ref mes, ref mINFO, null);
        this._msgWinWrapper.PrepareMessageWindow(mes, MessageWindow.Style.MessageClick, this.GetLastMessagePhase() != AfterBattle.MessagePhase.LearnMagic01 + partyOrder, true);
    }

    /// <summary>
    /// Asks in a two-choice window whether to distribute points. WaitMessageDivideUp reads the
    /// answer.
    /// </summary>
    private void DispDivideUpMessage(int partyOrder)
    {
        string mes = string.Empty;
        CBtlMessage.BTL_MESMAKE_INFO mINFO = default(CBtlMessage.BTL_MESMAKE_INFO);
        mINFO.Initialize();
        mINFO.actor_name.m_name = GUIUtility.GetNameByOrder(partyOrder);
        btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(BTLMES_ID.DIVIDE_UP), ref mes, ref mINFO, null);
        this._msgWinWrapper.PrepareMessageWindow(mes, MessageWindow.Style.MessageWithSelect2, false, true);
    }

    /// <summary>
    /// Uses DIVIDE_UP_END when the record's afterSkillPoint is not 0 and DIVIDE_UP_COMPLETE when it
    /// is. FinalConfirmation reads the two-choice answer.
    /// </summary>
    private void DispDivideUpEndMessage(int partyOrder)
    {
        string mes = string.Empty;
        CBtlMessage.BTL_MESMAKE_INFO mINFO = default(CBtlMessage.BTL_MESMAKE_INFO);
        mINFO.Initialize();
        mINFO.actor_name.m_name = GUIUtility.GetNameByOrder(partyOrder);
        if (this._skillRecords[partyOrder].afterSkillPoint != 0)
        {
            btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(BTLMES_ID.DIVIDE_UP_END), ref mes, ref mINFO, null);
        }
        else
        {
            btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(BTLMES_ID.DIVIDE_UP_COMPLETE), ref mes, ref mINFO, null);
        }
        this._msgWinWrapper.PrepareMessageWindow(mes, MessageWindow.Style.MessageWithSelect2, false, true);
    }

    /// <summary>
    /// Queues the pre-join text and, only while CheckMonsterTeamProgress is below 3, a confirm
    /// text. Both use the monster name as actor.
    /// </summary>
    private void DispStandUpMonsterMessage(int monster_id)
    {
        CBtlMessage.BTL_MESMAKE_INFO infoStruct = default(CBtlMessage.BTL_MESMAKE_INFO);
        infoStruct.Initialize();
        this.SetMonsterNameActor(monster_id, ref infoStruct);
        MessageBuffer messageBuffer = new MessageBuffer();
        string mes = string.Empty;
        btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(BTLMES_ID.MOS_JOIN_PRE), ref mes, ref infoStruct, null);
        messageBuffer.AddMessage(mes);
        if (3 > (int)user_monsteam.CheckMonsterTeamProgress())
        {
            mes = string.Empty;
            btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(BTLMES_ID.MOS_JOIN_CONFIRM), ref mes, ref infoStruct, null);
            messageBuffer.AddMessage(mes);
        }
        this._msgWinWrapper.PrepareMessageWindow(messageBuffer, this.GetLastMessagePhase() != AfterBattle.MessagePhase.JoinMonster, true);
    }

    /// <summary>
    /// Two-choice join question. A progress of 3 or more switches it to MOS_CONFIRM_J.
    /// </summary>
    private void DispJoinMonsterMessage(int monster_id)
    {
        CBtlMessage.BTL_MESMAKE_INFO infoStruct = default(CBtlMessage.BTL_MESMAKE_INFO);
        infoStruct.Initialize();
        this.SetMonsterNameActor(monster_id, ref infoStruct);
        string mes = string.Empty;
        BTLMES_ID message_id = BTLMES_ID.MOS_CONFIRM;
        if (3 <= (int)user_monsteam.CheckMonsterTeamProgress())
        {
            message_id = BTLMES_ID.MOS_CONFIRM_J;
        }
        btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(message_id), ref mes, ref infoStruct, null);
        this._msgWinWrapper.PrepareMessageWindow(mes, MessageWindow.Style.MessageWithSelect2, false, true);
    }

    /// <summary>
    /// A successful scout adds the monster to stock and calls CheckInitPlaceMonster here. Both Yes
    /// paths, the direct join and the join after a release, commit the join through this method.
    /// The target name comes from GetBtlCharaName for the player side.
    /// </summary>
    private void DispMonsterScoutResultMessage(int monster_id, bool scout_result)
    {
        CBtlMessage.BTL_MESMAKE_INFO infoStruct = default(CBtlMessage.BTL_MESMAKE_INFO);
        infoStruct.Initialize();
        // result_no selects the result text as 290 + result_no. It is 0 when the monster joins, 1 when it
        // joins at progress 3 or more (this adds the nickname), and 2 when it is declined.
        int result_no = 0;
        if (scout_result)
        {
            if (3 <= (int)user_monsteam.CheckMonsterTeamProgress())
            {
                result_no = 1;
            }
            dq_main.SaveData.MonsterTeam.AddStock(monster_id);
            mos_team_arange.CheckInitPlaceMonster(monster_id, 1);
        }
        else
        {
            result_no = 2;
        }
        this.join_in = scout_result;
        this.SetMonsterNameActor(monster_id, ref infoStruct);
        btl_mess.GetBtlCharaName(1000, out infoStruct.target_name.m_name, GROUP_ABSID.PLAYER);
        if (result_no == 1)
        {
            this.SetMonsterNameNickName(monster_id, ref infoStruct);
        }
        BTLMES_ID message_id = (BTLMES_ID)(290 + result_no);
        string mes = string.Empty;
        btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(message_id), ref mes, ref infoStruct, null);
        this._msgWinWrapper.PrepareMessageWindow(mes, MessageWindow.Style.MessageClick, false, true);
    }

    /// <summary>
    /// Click message shown when the stock is full, before the release list opens.
    /// </summary>
    private void DispCapacityOverMonsterMessage()
    {
        CBtlMessage.BTL_MESMAKE_INFO infoStruct = default(CBtlMessage.BTL_MESMAKE_INFO);
        infoStruct.Initialize();
        BTLMES_ID message_id = BTLMES_ID.MOS_TEAM;
        string mes = string.Empty;
        btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(message_id), ref mes, ref infoStruct, null);
        this._msgWinWrapper.PrepareMessageWindow(mes, MessageWindow.Style.MessageClick, false, true);
    }

    /// <summary>
    /// Release confirmation that names the chosen monster in its nickname form.
    /// </summary>
    private void DispFareWellMonsterMessage(int monster_id)
    {
        CBtlMessage.BTL_MESMAKE_INFO infoStruct = default(CBtlMessage.BTL_MESMAKE_INFO);
        infoStruct.Initialize();
        this.SetMonsterNameNickName(monster_id, ref infoStruct);
        BTLMES_ID message_id = BTLMES_ID.MOS_LEAVE_CONFIRM;
        string mes = string.Empty;
        btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(message_id), ref mes, ref infoStruct, null);
        this._msgWinWrapper.PrepareMessageWindow(mes, MessageWindow.Style.MessageWithSelect2, false, true);
    }

    /// <summary>
    /// Two-choice question shown by CloseButton during selection.
    /// </summary>
    private void DispSuspendedScoutMessage(int monster_id)
    {
        CBtlMessage.BTL_MESMAKE_INFO infoStruct = default(CBtlMessage.BTL_MESMAKE_INFO);
        infoStruct.Initialize();
        this.SetMonsterNameActor(monster_id, ref infoStruct);
        BTLMES_ID message_id = BTLMES_ID.MOS_CANCEL_CONFIRM;
        string mes = string.Empty;
        btl_mess.make_btl_message(btl_msg_act.GetBtlExtMessageText(message_id), ref mes, ref infoStruct, null);
        this._msgWinWrapper.PrepareMessageWindow(mes, MessageWindow.Style.MessageWithSelect2, false, true);
    }

    /// <summary>
    /// Fills the actor slot with the monster's name, the monster side, its id and a count of 1.
    /// SetWordInfo comes last so it sees those values.
    /// </summary>
    private void SetMonsterNameActor(int monster_id, ref CBtlMessage.BTL_MESMAKE_INFO mesMakeInfo)
    {
        lang_func.GetSystemWordMonsterName(out mesMakeInfo.actor_name.m_name, monster_id);
        mesMakeInfo.actor_name.m_side = GROUP_ABSID.MONSTER;
        mesMakeInfo.actor_name.m_unit_id = monster_id;
        mesMakeInfo.actor_name.m_num = 1;
        mesMakeInfo.actor_name.SetWordInfo();
    }

    /// <summary>
    /// Writes the monster's nickname and converts it with the noun flags given to StrCopy_NounConv.
    /// </summary>
    private void SetMonsterNameNickName(int monster_id, ref CBtlMessage.BTL_MESMAKE_INFO mesMakeInfo)
    {
        lang_func.GetSystemHaikaiMonsName(out mesMakeInfo.nick_name, monster_id);
        lang_func.StrCopy_NounConv(ref mesMakeInfo.nick_name, eGER_MINIMACRO_NOUE_P1.GMNP1_BOTH, eGER_MINIMACRO_NOUE_P2.GMNP2_NOM, eGER_MINIMACRO_NOUE_P3.GMNP3_INDEF);
    }

    /// <summary>
    /// Called by the team window when a stock monster is tapped. It hides the list, shows that
    /// monster moved to the centre from its list index, and asks whether to release it.
    /// SelectMonster reads the answer.
    /// </summary>
    private void PressStockMonsterList(int monster_id, int index)
    {
        this._teamMonsterWindow.MoveWindow(false);
        this._closeButtonWindow.MoveWindow(false);
        this._singleStatusWindow.SetFareWellMonster(monster_id);
        this._singleStatusWindow.ShowFareWellMonster(true);
        this._singleStatusWindow.MoveFareWellMonsterToCenter(index, true);
        this.DispFareWellMonsterMessage(monster_id);
    }

    /// <summary>
    /// Invoked by name from the skill window's decide button. It locks UI input under the key that
    /// DivideUp releases, fades the background, locks collider input and asks for final
    /// confirmation. OnReturnFromMessageWindow undoes the fade and the collider lock.
    /// </summary>
    private void PressSkillEndButton()
    {
        UICamera.LockInput("PressSkillEndButton");
        MessageWindowUtility.FadeBgWithRevert(false, null);
        NoColliderInput.LockInput();
        this.DispDivideUpEndMessage(this._targetPlayerIndex);
        base.SetNextStatus(AfterBattleStatus.DivideUp);
    }

    /// <summary>
    /// Returns from the settings window to the skill list. The list selection is copied from the
    /// settings tab so that the same tab stays selected, then the flow waits for the next command.
    /// </summary>
    private void OnReturnFromSettingWindow()
    {
        this._skillDivideUpWindow._settingWindow.MoveWindow(false);
        this._skillDivideUpWindow.GetSkillListWindowObj().SetActive(true);
        this._backButtonWindow.MoveWindow(false);
        this._backButtonWindow.enabled = false;
        this._skillDivideUpWindow.MoveWindow(true);
        this._skillDivideUpWindow.SelectBtnIndex = this._skillDivideUpWindow._settingWindow.SelectTabIndex;
        base.SetNextStatus(AfterBattleStatus.WaitCommand);
    }

    /// <summary>
    /// Restores the background and collider input changed by PressSkillEndButton, then closes the
    /// message window.
    /// </summary>
    private void OnReturnFromMessageWindow()
    {
        MessageWindowUtility.FadeBgWithRevert(true, null);
        NoColliderInput.UnlockInput();
        this._msgWinWrapper.Close(true);
    }

    /// <summary>
    /// Applies the current member's record for all five skill kinds. It returns true when IsSkillUp
    /// reports a rise in at least one kind, which FinalConfirmation uses to decide whether to show
    /// skill-up messages.
    /// </summary>
    private bool CommitSkillPoint(int partyOrder)
    {
        CUserData userData = dq_main.SaveData.UserData;
        int unitIDByOrder = GUIUtility.GetUnitIDByOrder(partyOrder);
        int level = userData.GetLevel(unitIDByOrder, 1);
        SkillRecord skillRecord = this._skillRecords[partyOrder];
        bool result = false;
        for (int i = 0; i < 5; i++)
        {
            int kind = i;
            SkillKindRecord skillKindRecord = skillRecord.records[kind];
            LEARN_SKILL_INFO[] learn_skills = new LEARN_SKILL_INFO[128];
            // Passes each kind's after-point and the unit's level to GetLearningSkill.
            player_grow.GetLearningSkill(unitIDByOrder, skillKindRecord.skillId, skillKindRecord.afterPoint, level, learn_skills, 3, true);
            // Because of the !result test, IsSkillUp stops being called once one kind has risen.
            // The check for a kind always runs before UpdateSkillSystem for that kind.
            if (!result && SkillDivideUpCommon.IsSkillUp(partyOrder, skillKindRecord, kind))
            {
                result = true;
            }
            SkillDivideUpCommon.UpdateSkillSystem(partyOrder, skillKindRecord, kind);
        }
        // The record is committed only after all five kinds are updated, and SetSkillPoint then
        // stores the result for this member.
        SkillDivideUpCommon.CommitSkillRecord(skillRecord);
        SkillDivideUpCommon.SetSkillPoint(partyOrder, skillRecord);
        return result;
    }

    /// <summary>
    /// Lets the caller signal that the BGM has started, which releases the wait in
    /// LevelUpMePlayBegin.
    /// </summary>
    public void SetStartBGM(bool bStartBGM)
    {
        this._isStartBGM = bStartBGM;
    }

    /// <summary>
    /// Sets menu_off to false, calls SetCharaDrawSide with false for the player side, runs the
    /// battle camera command and resets the menu clip info before the scout.
    /// </summary>
    private void MonsterJoinInit()
    {
        dq_battle.btlMainInfo.menu_off = false;
        dq_battle.btlChrMan.SetCharaDrawSide(mloop.GetMainScene(), GROUP_ABSID.PLAYER, false);
        btl_script2.btlCamera2.RunScript(dq_battle.btlMainInfo.camera_cmd);
        dq_menu.menuwin_man.InitClipInfo();
    }

    /// <summary>
    /// Places the monster at side centre 1, facing field_angle plus π (wrapped by mgAngleLimit),
    /// and starts the motion named in the call. Nothing happens if no character is found.
    /// </summary>
    private void MonsterAnimationInit(int monster_id)
    {
        this.m_MonsChara = place_mons.GetPlaceMonsterChara(monster_id);
        if (this.m_MonsChara)
        {
            Vector3 v = dq_battle.btlChrMan.pGetSideCenterPos(1);
            this.m_MonsChara.SetPosition(v);
            this.m_MonsChara.SetRotation(0f, mg_calc.mgAngleLimit(3.14159274f + dq_battle.btlMainInfo.field_angle), 0f);
            this.m_MonsChara.SetMotion("立ち", MTN.NO_INT);
            dq_draw.SetCharaMapColLight(dq_menu.GetCmdEnvInfo().GetScene(), 40, 0, true);
        }
    }

    /// <summary>
    /// Advances the monster's exit by one frame and returns true when it is finished. A joining
    /// monster targets field_angle plus π, the heading set in MonsterAnimationInit, and moves at
    /// 0.6 with mot_table[1]. A declined monster turns to field_angle and moves at 2.4 with
    /// mot_table[0].
    /// </summary>
    private bool MonsterAnimation()
    {
        bool move = false;
        Vector3 pos = Vector3.zero;
        Vector3 rot = Vector3.zero;
        if (this.m_MonsChara)
        {
            pos = this.m_MonsChara.GetPosition();
            rot = this.m_MonsChara.GetRotation();
        }
        float target_angle = dq_battle.btlMainInfo.field_angle;
        float speed = 2.3999999f;
        string motName = AfterBattle.mot_table[0];
        if (this.join_in)
        {
            target_angle = mg_calc.mgAngleLimit(dq_battle.btlMainInfo.field_angle + 3.14159274f);
            speed = 0.59999996f;
            motName = AfterBattle.mot_table[1];
        }
        int stepCnt;
        switch (this.progress)
        {
            // Setup runs once: it sets the frame count and starts the named walking motion.
            case 0:
                stepCnt = (this.mons_cnt = GameDeltaFrame.TIMESPEED_ADJUSTRATE(44));
                this.isFaded = false;
                if (this.m_MonsChara)
                {
                    this.m_MonsChara.SetMotion("歩き", MTN.PLAY);
                }
                this.progress++;
                break;
            // Turns toward target_angle using mgAngleInterpolate with 9 steps. It advances once
            // within 0.01 of the target, at once when there is no character, and after one step
            // when joining.
            case 1:
                stepCnt = 9;
                rot.y = mg_calc.mgAngleInterpolate(rot.y, target_angle, stepCnt, 1);
                if (this.m_MonsChara)
                {
                    this.m_MonsChara.SetRotation(rot);
                }
                if ((double)mg_calc.mgAbs(target_angle - rot.y) < 0.009999999776482582 || !this.m_MonsChara || this.join_in)
                {
                    this.progress++;
                    if (this.m_MonsChara)
                    {
                        this.m_MonsChara.SetChangeStep(0.3f);
                        this.m_MonsChara.SetMotion(motName, MTN.PLAY);
                    }
                }
                break;
            // Counts mons_cnt down each moving frame. At or below TIMESPEED_ADJUSTRATE(14) it
            // starts the fade-out once. It returns true when the count is used up or there is no
            // character.
            case 2:
                if (0 < this.mons_cnt)
                {
                    this.mons_cnt--;
                }
                else
                {
                    return true;
                }
                move = true;
                if (this.m_MonsChara)
                {
                    if (this.mons_cnt <= GameDeltaFrame.TIMESPEED_ADJUSTRATE(14) && !this.isFaded)
                    {
                        this.mons_cnt--;
                        this.m_MonsChara.SetDrawOffFlag(1u);
                        this.m_MonsChara.SetFadeFlag(true);
                        this.m_MonsChara.SetFadeOutStep(0.111111112f);
                        this.isFaded = true;
                    }
                }
                else
                {
                    return true;
                }
                break;
        }
        // Moves along the current heading by speed scaled with MOTSPEED_ADJUSTRATE.
        if (move && this.m_MonsChara)
        {
            Vector3 step_vec = dq_ctrl.GetRotVector(rot.y, speed * GameDeltaFrame.MOTSPEED_ADJUSTRATE());
            mg_calc.mgVu0AddVector(out pos, pos, step_vec);
            this.m_MonsChara.SetPosition(pos);
        }
        return false;
    }

    /// <summary>
    /// True only when the close button exists and has fully slid in, meaning its move factor is 1
    /// or more.
    /// </summary>
    public bool IsThereCloseButton()
    {
        bool result = false;
        if (this._closeButtonWindow.IsCreateWindow)
        {
            result = (this._closeButtonWindow.GetMoveWindowFactor() >= 1f);
        }
        return result;
    }

    /// <summary>
    /// References and buffers are cleared only when the memory-leak measure flag is on. The base
    /// call runs in every case.
    /// </summary>
    protected override void OnDestroyInner()
    {
        if (UIDebug.IsMeasuresMemoryLeak)
        {
            this._levelUpWindow = null;
            this._skillDivideUpWindow = null;
            this._teamMonsterWindow = null;
            this._singleStatusWindow = null;
            this._closeButtonWindow = null;
            this._skillRecords = null;
            this._backButtonWindow = null;
            this._backCloseButtonWindow = null;
            this._msgWinWrapper = null;
            this._teamInfo = null;
            this.m_MonsChara = null;
            if (this._lvUpData != null)
            {
                this._lvUpData.Clear();
                this._lvUpData = null;
            }
            if (this._msgBufGetExp != null)
            {
                this._msgBufGetExp.Clear();
                this._msgBufGetExp = null;
            }
            if (this._msgBufForAll != null)
            {
                this._msgBufForAll.Clear();
                this._msgBufForAll = null;
            }
            if (this.m_bChangeSeMsgForAll != null)
            {
                this.m_bChangeSeMsgForAll.Clear();
                this.m_bChangeSeMsgForAll = null;
            }
            if (this._msgBufGenkiRest != null)
            {
                this._msgBufGenkiRest.Clear();
                this._msgBufGenkiRest = null;
            }
            if (this._msgBuffSkillUp != null)
            {
                this._msgBuffSkillUp.Clear();
                this._msgBuffSkillUp = null;
            }
        }
        base.OnDestroyInner();
    }
}
