/// <summary>
/// A character that plays sound effects, foot sounds, texture-animation switches and effects in
/// step with its motion keys. Each Step first works out one volume and pan, then walks SeList, the
/// header lists that are matched to a part and data id, and fires the headers whose frame lies near
/// the current motion key. It then lets m_MEvent run the motion events of every motion control, and
/// those events reach the four nested handlers bound by SetupMotionEvent. Copy fills another
/// character, which then deletes its effects from this one's list through its own instance key
/// instead of owning them.
/// </summary>
public class CCharaSnd : CCharacter {
    /// <summary>
    /// Head node of a linked list of SE header lists, each tagged with a parts id and a data id;
    /// null means no entries, and Step, SearchSeInfo and DeleteSe walk it from here through
    /// GetNext.
    /// </summary>
    protected CList<CHRINFO.SE_HEADER_LIST> SeList;

    /// <summary>
    /// Runs the per-motion events at the end of each Step; it only reaches the four handlers below
    /// after SetupMotionEvent has given them to it.
    /// </summary>
    public CMotionEventMngr m_MEvent = new CMotionEventMngr();

    public CCharaSnd.SeMotionEvent m_SeEvent = new CCharaSnd.SeMotionEvent();

    public CCharaSnd.FootSeMotionEvent m_FootSeEvent = new CCharaSnd.FootSeMotionEvent();

    public CCharaSnd.TexAnimeMotionEvent m_TexAnimeEvent = new CCharaSnd.TexAnimeMotionEvent();

    public CCharaSnd.EffectMotionEvent m_EffectEvent = new CCharaSnd.EffectMotionEvent();

    /// <summary>
    /// Sound state shared by Step and the nested handlers: sound ids, loop manager, foot-sound
    /// state, and the vol and pan that Step works out once per frame.
    /// </summary>
    protected CHRINFO.SE_BLOCK SeInfo = new CHRINFO.SE_BLOCK();

    /// <summary>
    /// Near and far distances handed to sndGetVolPan when volume control is on; InitChara sets them
    /// to 160 and 1200.
    /// </summary>
    protected float m_snd_near;

    protected float m_snd_far;

    /// <summary>
    /// Clamp range for the distance-based volume, 0 to 1 after InitChara; it is applied only when
    /// volume control is on.
    /// </summary>
    protected float m_snd_min;

    protected float m_snd_max;

    protected float m_snd_vol;

    /// <summary>
    /// Added to se_id for header types 2 and 3 and in SeMotionEvent, but not for type 4 headers or
    /// foot sounds.
    /// </summary>
    protected int m_seid_ofs;

    /// <summary>
    /// Instance key made by SetEffectMngr; effects are created under it, and a copied character
    /// deletes only the effects under its own key.
    /// </summary>
    protected geff.INST_KEY m_eff_key;

    protected geff.CEffectMngr m_pEffMan;

    protected CListMan<CHRINFO.EFFECT_INFO> m_EffList = new CListMan<CHRINFO.EFFECT_INFO>();

    /// <summary>
    /// Set on a character filled by Copy; such a character refuses LoadEffect and deletes its
    /// effects through m_pEffeListOrg.
    /// </summary>
    protected bool m_blCopyEffect;

    /// <summary>
    /// Effect list of the character this one was copied from; it is read here but never emptied.
    /// </summary>
    protected CListMan<CHRINFO.EFFECT_INFO> m_pEffeListOrg;

    /// <summary>
    /// Set when a pending pre-load finds the Unity character not ready yet; nothing in this class
    /// clears it.
    /// </summary>
    public static bool IsReserveLoadChrFile = false;

    protected bool PreLoadChrFile;

    public CCharaSnd() {
    }

    protected void DeleteSeList() {
        this.SeList = null;
    }

    /// <summary>
    /// Makes a node tagged with the delete key and id, makes it the head if SeList is empty or
    /// appends it otherwise, and returns its payload for the caller to fill; returns null if the
    /// node fails its check.
    /// </summary>
    public CHRINFO.SE_HEADER_LIST NewSeList(mgCStack stack, int id, DELETE_KEY del_key) {
        CList<CHRINFO.SE_HEADER_LIST> where = new CList<CHRINFO.SE_HEADER_LIST>();
        if (!where) {
            return null;
        }
        where.Initialize();
        where.SetDeleteKey((uint)del_key);
        where.SetID(id);
        if (!this.SeList) {
            this.SeList = where;
        } else {
            this.SeList.AddLast(where);
        }
        return where.pGetData();
    }

    /// <summary>
    /// Each call with a manager makes a fresh instance key; a null manager leaves the old key in
    /// place.
    /// </summary>
    public void SetEffectMngr(geff.CEffectMngr effman) {
        this.m_pEffMan = effman;
        if (this.m_pEffMan != null) {
            this.m_eff_key = this.m_pEffMan.GenInstKey();
        }
    }

    public geff.CEffectMngr GetEffectMngr() {
        return this.m_pEffMan;
    }

    public geff.INST_KEY GetEffectKey() {
        return this.m_eff_key;
    }

    public void SetSeLoopMan(CLoopSeMngr loopman) {
        this.SeInfo.loop_man = loopman;
    }

    public CLoopSeMngr GetSeLoopMan() {
        return this.SeInfo.loop_man;
    }

    public void SetExSoundID(SND_ID id) {
        this.SeInfo.ext_snd_id = id;
    }

    public SND_ID GetExSoundID() {
        return this.SeInfo.ext_snd_id;
    }

    public void SetSoundID(SND_ID id) {
        this.SeInfo.snd_id = id;
    }

    public SND_ID GetSoundID() {
        return this.SeInfo.snd_id;
    }

    public void SetFootSeID(SND_ID id) {
        this.SeInfo.foot_snd_id = id;
    }

    public void SetFootSeNo(int foot_no) {
        this.SeInfo.foot_se_no = foot_no;
    }

    public int GetFootSeNo() {
        int l_r;
        int seNo = this.GetFootSeNo(out l_r);
        return seNo;
    }

    /// <summary>
    /// Gives the foot number only while foot_sound_count is above zero, otherwise -1 with l_r 0.
    /// Step lowers the count before it plays new sounds, so a foot sound played in one Step stays
    /// readable until the start of the next Step. For example, foot_se_no 3 played by a type 1
    /// header gives 3 with l_r 1.
    /// </summary>
    public int GetFootSeNo(out int l_r) {
        l_r = 0;
        if (this.SeInfo.foot_sound_count <= 0) {
            return -1;
        }
        l_r = this.SeInfo.foot_sound_l_r;
        return this.SeInfo.foot_se_no;
    }

    public void SetSoundNearDist(float dist_near) {
        this.m_snd_near = dist_near;
    }

    public void SetSoundFarDist(float dist_far) {
        this.m_snd_far = dist_far;
    }

    /// <summary>
    /// When only the minimum is given, the maximum defaults to 2.
    /// </summary>
    public void SetSoundDistVolMinMax(float vmin, float v_max = 2) {
        this.m_snd_min = vmin;
        this.m_snd_max = v_max;
    }

    public float GetSoundNearDist() {
        return this.m_snd_near;
    }

    public float GetSoundFarDist() {
        return this.m_snd_far;
    }

    public void GetSoundDistVolMinMax(out float vmin, out float v_max) {
        vmin = this.m_snd_min;
        v_max = this.m_snd_max;
    }

    public void VolumeControl(bool flag) {
        this.SeInfo.volume_ctrl = flag;
    }

    public void SetVolume(float vf) {
        this.m_snd_vol = vf;
    }

    public float GetVolume() {
        return this.m_snd_vol;
    }

    /// <summary>
    /// Without volume control, vol is m_snd_vol clamped to 0..1 and pan is 0; for example m_snd_vol
    /// 1.5 gives 1.
    /// </summary>
    public void GetVolPan(out float vol, out float pan) {
        vol = 1f * this.m_snd_vol;
        pan = 0;
        if ((double)vol < 0) {
            vol = 0;
        }
        if ((double)vol > 1) {
            vol = 1;
        }
        // With volume control, both outputs are replaced by the distance-based values for entry
        // object 0, and vol is then scaled by m_snd_vol and clamped to m_snd_min..m_snd_max; for
        // example 0.8 at distance times 1.5 gives 1.2, which becomes 1 with the default max.
        if (this.SeInfo.volume_ctrl) {
            sceVu0FVECTOR entryPos;
            this.GetEntryObjectPos(0, out entryPos);
            snd_mngr.sndGetVolPan(out vol, out pan, (UnityEngine.Vector3)entryPos, this.m_snd_near, this.m_snd_far);
            vol = vol * this.m_snd_vol;
            if ((double)vol < this.m_snd_min) {
                vol = this.m_snd_min;
            }
            if ((double)vol > this.m_snd_max) {
                vol = this.m_snd_max;
            }
        }
    }

    public void SetSeIdOffset(int ofs) {
        this.m_seid_ofs = ofs;
    }

    public int GetSeIdOffset() {
        return this.m_seid_ofs;
    }

    /// <summary>
    /// ratio1 and ratio2 are fractions of the named motion's key range. For start 10, end 50,
    /// ratio1 0.25 and ratio2 0.5 the window is 20..30 inclusive. Matching headers are copied into
    /// the existing elements of se_info, up to max_num, and the return value is how many were
    /// copied; an unknown motion gives 0.
    /// </summary>
    public int SearchSeInfo(string motion_name, float ratio1, float ratio2, CHRINFO.SE_HEADER[] se_info, int max_num) {
        CMotionManager motionManager = this.GetMotionManager();
        int partsId;
        int dataId;
        MOTION_KEY motionKey = motionManager.SearchMotionKeyInfo(motion_name, out partsId, out dataId);
        if (!motionKey) {
            return 0;
        }
        float startKey = (float)motionKey.start_key + ((float)(motionKey.end_key - motionKey.start_key)) * ratio1;
        float endKey = (float)motionKey.start_key + ((float)(motionKey.end_key - motionKey.start_key)) * ratio2;
        int count = 0;
        CList<CHRINFO.SE_HEADER_LIST> seList = this.SeList;
        while (seList != null) {
            CHRINFO.SE_HEADER_LIST headerList = seList.pGetData();
            if (headerList.parts_id == partsId) {
                if (headerList.data_id == dataId) {
                    int headerNum = headerList.num;
                    for (int j = 0; j < headerNum; j++) {
                        CHRINFO.SE_HEADER header = headerList.se_header[j];
                        // This break only leaves the header loop; later lists are still walked but
                        // add nothing, because count has reached the limit.
                        if (count >= max_num) {
                            break;
                        }
                        if (startKey <= (float)header.frame) {
                            if ((float)header.frame <= endKey) {
                                int index = count;
                                count = index + 1;
                                se_info[index].CopyFrom(header);
                            }
                        }
                    }
                }
            }
            seList = seList.GetNext();
        }
        return count;
    }

    /// <summary>
    /// Fails when there is no effect manager, no stack, or the character is a copy. Otherwise it
    /// registers an EFFECT_INFO under data_id, with the stack as its delete key, so that
    /// DeleteEffect can find it later.
    /// </summary>
    public bool LoadEffect(FileBytePtr efp_file, CCharaSnd.LOAD_EFFECT_INFO info) {
        if (!this.m_pEffMan) {
            return false;
        }
        if (!info.stack) {
            return false;
        }
        if (this.m_blCopyEffect) {
            return false;
        }
        CHRINFO.EFFECT_INFO effectInfo = this.m_EffList.NewList(info.data_id, (DELETE_KEY)info.stack);
        if (!effectInfo) {
            return false;
        }
        effectInfo.m_heffptn.CopyFrom(this.m_pEffMan.DisguiseChrAsEfp(info.efp_info.name, info.stack));
        return true;
    }

    public void LoadChrFile(LoadChrSndInfo info) {
        // The base load runs first so the character data exists before ScanInfoFile reads the
        // sound information for it.
        base.LoadChrFile(info);
        charasnd.ScanInfoFile(this, info);
    }

    /// <summary>
    /// Clears the pending pre-load once the Unity character reports ready, and raises the static
    /// reserve flag while it is not.
    /// </summary>
    protected void PreLoadChrFileProc() {
        if (!this.PreLoadChrFile) {
            return;
        }
        if (this.unityCharacter.IsReady()) {
            this.PreLoadChrFile = false;
        } else {
            CCharaSnd.IsReserveLoadChrFile = true;
        }
    }

    /// <summary>
    /// Order matters: the pre-load check and base Step come first, then the foot counter is lowered
    /// so a foot sound set in this Step survives until the next one. Vol and pan are worked out
    /// once and reused by every sound and event in this Step.
    /// </summary>
    public override void Step(float step = 1) {
        this.PreLoadChrFileProc();
        base.Step(step);
        if (this.SeInfo.foot_sound_count > 0) {
            this.SeInfo.foot_sound_count--;
        }
        CMotionManager motionManager = this.GetMotionManager();
        this.GetVolPan(out this.SeInfo.vol, out this.SeInfo.pan);
        for (CList<CHRINFO.SE_HEADER_LIST> list = this.SeList; list != null; list = list.GetNext()) {
            CHRINFO.SE_HEADER_LIST headerList = list.pGetData();
            CMotionControl.MotionKeyInfo motionKeyInfo;
            motionManager.GetNowMotion(headerList.parts_id, out motionKeyInfo);
            // Skips lists whose data id is not the motion now playing on that part.
            if (headerList.data_id != motionKeyInfo.data_id) {
                continue;
            }
            float nowKey = motionKeyInfo.motion_key;
            int headerNum = headerList.num;
            // An unchanged key, such as a paused motion, fires nothing, so headers do not fire
            // again while the key stands still.
            if (nowKey == motionKeyInfo.old_motion_key) {
                continue;
            }
            // Sound window is the current key plus or minus 1.6 motion steps, clamped to the
            // motion's range. With nowKey 20 and step 1 it is 18.4 up to but not including 21.6;
            // the texture window is 19 up to but not including 20.
            float startKey = nowKey - motionKeyInfo.motion_step * 1.6f;
            float endKey = nowKey + motionKeyInfo.motion_step * 1.6f;
            float texStartKey = nowKey - motionKeyInfo.motion_step;
            float texEndKey = nowKey;
            if ((float)motionKeyInfo.motion.start_key > startKey) {
                startKey = (float)motionKeyInfo.motion.start_key;
            }
            if ((float)motionKeyInfo.motion.end_key < endKey) {
                endKey = (float)motionKeyInfo.motion.end_key;
            }
            if ((float)motionKeyInfo.motion.start_key > texStartKey) {
                texStartKey = (float)motionKeyInfo.motion.start_key;
            }
            if ((float)motionKeyInfo.motion.end_key < texEndKey) {
                texEndKey = (float)motionKeyInfo.motion.end_key;
            }
            for (int j = 0; j < headerNum; j++) {
                CHRINFO.SE_HEADER header = headerList.se_header[j];
                // Once the motion has ended, counters of headers inside its range go back to 0 so
                // a replay can fire them again.
                if (motionKeyInfo.motion_statue == MTN_ST.MTN_ST_END && header.counter > 0 && motionKeyInfo.motion.start_key <= header.frame && header.frame <= motionKeyInfo.motion.end_key) {
                    header.counter = 0;
                }
                // Headers with a stop time drive looped sounds: while the key is within
                // frame..frame2, type 2 loops on snd_id and type 3 loops on ext_snd_id. Their
                // counter stays 0.
                if (header.stop_time > 0) {
                    int userVoiceId = snd_def.SND_GET_USER_VID(j);
                    if (nowKey >= (float)header.frame && nowKey <= (float)header.frame2) {
                        if (header.se_type == 2 && this.SeInfo.loop_man != null) {
                            this.SeInfo.loop_man.SeLoopPlayStop(this.SeInfo.snd_id, header.se_id + this.m_seid_ofs, (int)header.stop_time, userVoiceId);
                        }
                        if (header.se_type == 3 && this.SeInfo.loop_man != null) {
                            this.SeInfo.loop_man.SeLoopPlayStop(this.SeInfo.ext_snd_id, header.se_id + this.m_seid_ofs, (int)header.stop_time, userVoiceId);
                        }
                    }
                    header.counter = 0;
                } else {
                    // Firing sets counter to 4 and the decrement below drops it to 3 at once. With
                    // step 1, a frame of 21 fires at key 20 and is skipped at 21 and 22, even
                    // though it is still inside the wider window.
                    if (startKey <= (float)header.frame && endKey > (float)header.frame && header.counter == 0) {
                        int voiceId = snd_mngr.sndGetVoiceID();
                        // Types 0 and 1 are foot sounds whose index is foot_se_no * 2 + se_type;
                        // for example foot number 3 with type 1 plays 7. When foot_se_no is
                        // negative no sound plays, but the foot state is still recorded.
                        if (header.se_type <= 1 && this.SeInfo.foot_switch && this.SeInfo.vol > 0) {
                            if (this.SeInfo.foot_se_no >= 0) {
                                snd_mngr.sndSePlayVPf(this.SeInfo.foot_snd_id, this.SeInfo.foot_se_no * 2 + header.se_type, this.SeInfo.vol, this.SeInfo.pan, voiceId);
                            }
                            this.SeInfo.foot_sound_count = 1;
                            this.SeInfo.foot_sound_l_r = header.se_type;
                            header.counter = 4;
                        }
                        if (header.se_type == 2) {
                            snd_mngr.sndSePlayVPf(this.SeInfo.snd_id, header.se_id + this.m_seid_ofs, this.SeInfo.vol, this.SeInfo.pan, voiceId);
                            header.counter = 4;
                        }
                        // Type 4 uses se_id as given, without the character's offset, and also
                        // records a foot sound.
                        if (header.se_type == 4) {
                            snd_mngr.sndSePlayVPf(this.SeInfo.snd_id, header.se_id, this.SeInfo.vol, this.SeInfo.pan, voiceId);
                            header.counter = 4;
                            this.SeInfo.foot_sound_count = 1;
                        }
                        if (header.se_type == 3) {
                            snd_mngr.sndSePlayVPf(this.SeInfo.ext_snd_id, header.se_id + this.m_seid_ofs, this.SeInfo.vol, this.SeInfo.pan, voiceId);
                            header.counter = 4;
                        }
                    }
                    // Type 5 switches a texture animation when its frame lies in the half-open
                    // step just passed; tex_flag picks on or off.
                    if (texStartKey <= (float)header.frame && texEndKey > (float)header.frame && header.se_type == 5 && header.str != null) {
                        if (!header.tex_flag) {
                            this.TexAnimeOff(header.str);
                        } else {
                            this.TexAnimeOn(header.str);
                        }
                    }
                }
                // Counters only count down for headers inside the current motion's range.
                if (header.counter > 0 && motionKeyInfo.motion.start_key <= header.frame && header.frame <= motionKeyInfo.motion.end_key) {
                    header.counter--;
                }
            }
        }
        // GetStart and GetEnd bracket the walk over motion controls; each control's current and
        // previous key go to the event manager, which runs the events in between.
        motionManager.GetStart();
        while (true) {
            int partsId;
            CMotionControl motionControl = motionManager.Get(out partsId);
            if (!motionControl) {
                break;
            }
            CMotionControl.MotionKeyInfo controlKeyInfo;
            motionControl.GetNowMotion(out controlKeyInfo);
            this.m_MEvent.ExecMotionEvent(partsId, controlKeyInfo.data_id, controlKeyInfo.motion, controlKeyInfo.motion_key, controlKeyInfo.old_motion_key);
        }
        motionManager.GetEnd();
    }

    public void ResetEffect() {
        this.m_MEvent.ExecDeleteEvent();
    }

    /// <summary>
    /// Copies this character into chara. Without a stack, chara shares the same SeList nodes, so
    /// header counters are shared too. With a stack, every list is rebuilt and each header array is
    /// newly allocated; if an allocation fails, num becomes 0.
    /// </summary>
    public void Copy(CCharaSnd chara, mgCStack stack = null) {
        int used = 0;
        if (stack) {
            used = stack.GetUsed();
        }
        base.Copy(chara, stack);
        chara.SeInfo.Copy(this.SeInfo);
        if (!stack) {
            chara.SeList = this.SeList;
        } else {
            chara.SeList = null;
            for (CList<CHRINFO.SE_HEADER_LIST> list = this.SeList; list != null; list = list.GetNext()) {
                CHRINFO.SE_HEADER_LIST srcHeaderList = list.pGetData();
                CHRINFO.SE_HEADER_LIST dstHeaderList = chara.NewSeList(stack, list.GetID(), (DELETE_KEY)stack);
                Conversion.memcpy<CHRINFO.SE_HEADER_LIST>(dstHeaderList, srcHeaderList);
                if (srcHeaderList.num > 0 && srcHeaderList.se_header != null) {
                    dstHeaderList.se_header = mg_memory.NEW_TABLE<CHRINFO.SE_HEADER>(null, srcHeaderList.num);
                    if (dstHeaderList.se_header == null) {
                        dstHeaderList.num = 0;
                    } else {
                        for (int j = 0; j < srcHeaderList.num; j++) {
                            dstHeaderList.se_header[j].CopyFrom(srcHeaderList.se_header[j]);
                        }
                    }
                }
            }
        }
        // Copying the events is followed by SetupMotionEvent so that chara's handlers point at
        // chara and not at this character.
        this.m_MEvent.Copy(chara.m_MEvent, stack);
        chara.SetupMotionEvent();
        chara.m_snd_near = this.m_snd_near;
        chara.m_snd_far = this.m_snd_far;
        chara.m_snd_min = this.m_snd_min;
        chara.m_snd_max = this.m_snd_max;
        chara.m_seid_ofs = this.m_seid_ofs;
        // The copy uses the same effect manager under a new instance key and reads this
        // character's effect list without owning it.
        chara.SetEffectMngr(this.m_pEffMan);
        chara.m_blCopyEffect = true;
        chara.m_pEffeListOrg = this.m_EffList;
    }

    /// <summary>
    /// Restores the defaults: no SE lists, no effect manager, full volume, distance 160 to 1200,
    /// clamp 0 to 1 and no id offset.
    /// </summary>
    public override void InitChara(bool init) {
        base.InitChara(init);
        this.SeInfo.InitSE_BLOCK();
        this.SeList = null;
        this.m_snd_near = 160;
        this.m_snd_far = 1200;
        this.m_snd_min = 0;
        this.m_snd_max = 1;
        this.m_snd_vol = 1;
        this.m_seid_ofs = 0;
        this.m_MEvent.InitMngr();
        this.m_pEffMan = null;
        this.m_blCopyEffect = false;
        this.m_pEffeListOrg = null;
    }

    /// <summary>
    /// SE lists and events, then effects for the data id, are removed before the base data they
    /// refer to.
    /// </summary>
    public override void DeleteData(int data_id) {
        this.DeleteSe(data_id);
        this.DeleteEffect(data_id);
        base.DeleteData(data_id);
    }

    /// <summary>
    /// Effects are deleted before InitChara, because InitChara clears the effect manager and the
    /// copy fields that deletion needs.
    /// </summary>
    public override void DeleteChara() {
        this.DeleteAllEffect();
        this.InitChara(false);
    }

    /// <summary>
    /// Unlinks each SE list with this data id and drops the event manager's list for it.
    /// </summary>
    public void DeleteSe(int data_id) {
        for (CList<CHRINFO.SE_HEADER_LIST> list = this.SeList; list != null; list = list.GetNext()) {
            if (list.pGetData().data_id == data_id) {
                this.SeList = list.Remove();
            }
        }
        this.m_MEvent.DeleteList(data_id);
    }

    public void DeleteEffect(int data_id) {
        this.DeleteEffectIdleAll(data_id, false);
    }

    public void DeleteAllEffect() {
        this.DeleteEffectIdleAll(0, true);
    }

    /// <summary>
    /// Pending event effects are released first. An owner deletes the effect pattern of each
    /// matching entry and then removes the entries. A copy deletes only instances under its own key
    /// from the original's list and leaves the list as it is. When all_del is true, data_id is
    /// ignored.
    /// </summary>
    protected void DeleteEffectIdleAll(int data_id, bool all_del) {
        this.m_MEvent.ExecDeleteEvent();
        CHRINFO.EFFECT_INFO effectInfo;
        int id;
        if (!this.m_blCopyEffect) {
            this.m_EffList.GetStart();
            while (true) {
                effectInfo = this.m_EffList.Get(out id);
                if (!effectInfo) {
                    break;
                }
                if (!all_del && id != data_id) {
                    continue;
                }
                if (this.m_pEffMan != null) {
                    this.m_pEffMan.DeleteEffectPattern(effectInfo.m_heffptn);
                }
            }
            this.m_EffList.GetEnd();
            if (!all_del) {
                this.m_EffList.RemoveID(data_id);
            } else {
                this.m_EffList.AllRemove();
            }
        } else if (this.m_pEffeListOrg) {
            this.m_pEffeListOrg.GetStart();
            while (true) {
                effectInfo = this.m_pEffeListOrg.Get(out id);
                if (!effectInfo) {
                    break;
                }
                if (!all_del && id != data_id) {
                    continue;
                }
                if (this.m_pEffMan != null) {
                    this.m_pEffMan.DeleteSelEffect(effectInfo.m_heffptn, this.m_eff_key);
                }
            }
            this.m_pEffeListOrg.GetEnd();
        }
    }

    /// <summary>
    /// A null, empty or dash-prefixed port name gives SND_NULL; when the sound id cannot be
    /// created, the character's own snd_id is used instead.
    /// </summary>
    public SND_ID GetSoundID(string port_name) {
        if (string.IsNullOrEmpty(port_name)) {
            return snd_def.SND_NULL;
        }
        if (port_name[0] == '-') {
            return snd_def.SND_NULL;
        }
        SND_ID sndId = snd_mngr.sndCreateSndID(port_name);
        if (!snd_def.SND_CHK_ERR(sndId)) {
            return sndId;
        }
        return this.GetSoundID();
    }

    /// <summary>
    /// Must run before motion events fire; it binds each handler to this character and hands all
    /// four to the event manager.
    /// </summary>
    public void SetupMotionEvent() {
        this.m_SeEvent.m_pChr = this;
        this.m_FootSeEvent.m_pChr = this;
        this.m_TexAnimeEvent.m_pChr = this;
        this.m_EffectEvent.m_pChr = this;
        CMotionEventMngr.LOAD_INFO loadInfo = new CMotionEventMngr.LOAD_INFO();
        loadInfo.SeEvent = this.m_SeEvent;
        loadInfo.FootSeEvent = this.m_FootSeEvent;
        loadInfo.TexAnimeEvent = this.m_TexAnimeEvent;
        loadInfo.EffectEvent = this.m_EffectEvent;
        this.m_MEvent.UpdateMotionEvent(loadInfo);
    }

    /// <summary>
    /// Attaches the effect instance to the frame named by the event, or to the top frame when there
    /// is no name or no such frame; the lock and unlock pair brackets the access.
    /// </summary>
    private static void update_refframe(CCharaSnd m_pChr, CMEventEffect arg, Handle heff) {
        geff.CEffectMngr effectMngr = m_pChr.GetEffectMngr();
        string frameName = arg.GetFrameName();
        geff.CEffPatternInstance cEffPatternInstance = effectMngr.LockEffect(heff);
        mgCFrame frame = null;
        if (!string.IsNullOrEmpty(frameName)) {
            frame = m_pChr.GetFrame(frameName);
        }
        if (!frame) {
            frame = m_pChr.GetTopFrame();
        }
        if (cEffPatternInstance != null && frame) {
            cEffPatternInstance.SetRefFrame(frame);
        }
        effectMngr.UnlockEffect(heff);
    }

    /// <summary>
    /// Copies the event's scale-off and rotation-off flags onto the locked instance.
    /// </summary>
    private static void update_refframe_flag(CCharaSnd m_pChr, CMEventEffect arg, Handle heff) {
        geff.CEffectMngr effectMngr = m_pChr.GetEffectMngr();
        geff.CEffPatternInstance cEffPatternInstance = effectMngr.LockEffect(heff);
        if (cEffPatternInstance != null) {
            cEffPatternInstance.SetRefFrameScaleOffFlag(arg.m_blScaleOff);
            cEffPatternInstance.SetRefFrameRotOffFlag(arg.m_blRotOff);
        }
        effectMngr.UnlockEffect(heff);
    }

    /// <summary>
    /// Returns a null effect handle for an empty name; otherwise it creates the effect under the
    /// character's instance key and attaches it to its frame and flags.
    /// </summary>
    private static Handle create_effect(CCharaSnd m_pChr, CMEventEffect arg) {
        Handle hEffect = new Handle(Handle.HANDLE_TYPE.EFFECT);
        hEffect.Null();
        string effectName = arg.GetEffectName();
        string frameName = arg.GetFrameName();
        if (string.Equals(effectName, string.Empty) || string.Equals(effectName[0], string.Empty)) {
            return hEffect;
        }
        geff.CEffectMngr effectMngr = m_pChr.GetEffectMngr();
        if (effectMngr != null) {
            hEffect = effectMngr.CreateEffect(effectName, m_pChr.GetEffectKey());
            CCharaSnd.update_refframe(m_pChr, arg, hEffect);
            CCharaSnd.update_refframe_flag(m_pChr, arg, hEffect);
        }
        return hEffect;
    }

    /// <summary>
    /// Inputs for LoadEffect: the effect file information, the data id it is filed under, and the
    /// stack that also serves as its delete key.
    /// </summary>
    public class LOAD_EFFECT_INFO {
        public geff.LOAD_EFP_INFO efp_info;

        public int data_id;

        public mgCStack stack;

        public LOAD_EFFECT_INFO() {
            this.efp_info = new geff.LOAD_EFP_INFO();
            this.data_id = 0;
            this.stack = null;
        }
    }

    /// <summary>
    /// Base for the handlers: m_pChr is bound by SetupMotionEvent, and each handler returns 0 while
    /// it is unbound.
    /// </summary>
    public class CharaSndMotionEvent : MotionEvent {
        public CCharaSnd m_pChr;

        public CharaSndMotionEvent() {
            this.m_pChr = null;
        }
    }

    public class SeMotionEvent : CCharaSnd.CharaSndMotionEvent {
        public SeMotionEvent() {
        }

        public override int ExecEvent(object arg) {
            return this.ExecSeEvent((CMEventSE)arg, false);
        }

        public override int ExecLoopEvent(object arg) {
            return this.ExecSeEvent((CMEventSE)arg, true);
        }

        public override int ExecLoopOffEvent(object arg) {
            return this.ExecSeLoopOffEvent((CMEventSE)arg);
        }

        /// <summary>
        /// Uses the vol and pan from the last Step. A port name of "-P" returns 1 without playing.
        /// A looped sound takes a user voice id made from seId, which is stored in the event, and
        /// uses stop time 3.
        /// </summary>
        public int ExecSeEvent(CMEventSE arg, bool loop) {
            if (!this.m_pChr) {
                return 0;
            }
            SND_ID sndId = this.m_pChr.GetSoundID(arg.m_PortName);
            int seId = arg.m_SeID + this.m_pChr.GetSeIdOffset();
            float vol = this.m_pChr.SeInfo.vol;
            float pan = this.m_pChr.SeInfo.pan;
            if (!string.IsNullOrEmpty(arg.m_PortName) && arg.m_PortName[0] == '-' && string.Equals(arg.m_PortName, "-P")) {
                return 1;
            }
            if (!loop) {
                int voiceId = snd_mngr.sndGetVoiceID();
                snd_mngr.sndSePlayVPf(sndId, seId, vol, pan, voiceId);
            } else if (this.m_pChr.SeInfo.loop_man != null) {
                arg.m_VoiceID = snd_def.SND_GET_USER_VID(seId);
                this.m_pChr.SeInfo.loop_man.SeLoopPlayStop(sndId, seId, 3, vol, pan, arg.m_VoiceID);
            }
            return 1;
        }

        /// <summary>
        /// Only forgets the voice id; the loop itself ends through the loop manager's stop time.
        /// </summary>
        public int ExecSeLoopOffEvent(CMEventSE arg) {
            arg.m_VoiceID = -1;
            return 1;
        }
    }

    public class FootSeMotionEvent : CCharaSnd.CharaSndMotionEvent {
        public FootSeMotionEvent() {
        }

        public override int ExecEvent(object arg) {
            return this.ExecFootSeEvent((CMEventFootSE)arg);
        }

        /// <summary>
        /// A positive event foot id overrides the character's foot number; the index is number * 2
        /// + offset, so number 2 with offset 1 plays 5. Recording the foot state lets GetFootSeNo
        /// report it.
        /// </summary>
        public int ExecFootSeEvent(CMEventFootSE arg) {
            if (!this.m_pChr) {
                return 0;
            }
            SND_ID footSndId = this.m_pChr.SeInfo.foot_snd_id;
            int footSeNo = this.m_pChr.SeInfo.foot_se_no;
            if (arg.m_FootSeID > 0) {
                footSeNo = arg.m_FootSeID;
            }
            int seNo = footSeNo * 2 + arg.m_SeOffset;
            int voiceId = snd_mngr.sndGetVoiceID();
            float vol = this.m_pChr.SeInfo.vol;
            float pan = this.m_pChr.SeInfo.pan;
            snd_mngr.sndSePlayVPf(footSndId, seNo, vol, pan, voiceId);
            this.m_pChr.SeInfo.foot_sound_count = 1;
            this.m_pChr.SeInfo.foot_sound_l_r = arg.m_SeOffset;
            return 1;
        }
    }

    public class TexAnimeMotionEvent : CCharaSnd.CharaSndMotionEvent {
        public TexAnimeMotionEvent() {
        }

        public override int ExecEvent(object arg) {
            return this.ExecTexAnimeEvent((CMEventTexAnime)arg);
        }

        public override int ExecLoopEvent(object arg) {
            return this.ExecTexAnimeLoopEvent((CMEventTexAnime)arg);
        }

        public override int ExecLoopOffEvent(object arg) {
            return this.ExecTexAnimeLoopOffEvent((CMEventTexAnime)arg);
        }

        public int ExecTexAnimeEvent(CMEventTexAnime arg) {
            if (!this.m_pChr) {
                return 0;
            }
            string texAnimeName = arg.m_TexAnimeName;
            if (texAnimeName == null) {
                return 0;
            }
            if (!arg.m_OnOffFlag) {
                this.m_pChr.TexAnimeOff(texAnimeName);
            } else {
                this.m_pChr.TexAnimeOn(texAnimeName);
            }
            return 1;
        }

        /// <summary>
        /// m_ExecFlag makes the switch apply once per loop. For example, with m_OnOffFlag true the
        /// loop turns the animation on, and the loop-off below turns it off again and clears the
        /// flag.
        /// </summary>
        public int ExecTexAnimeLoopEvent(CMEventTexAnime arg) {
            if (!arg.m_ExecFlag) {
                if (!this.m_pChr) {
                    return 0;
                }
                string texAnimeName = arg.m_TexAnimeName;
                if (texAnimeName == null) {
                    return 0;
                }
                if (!arg.m_OnOffFlag) {
                    this.m_pChr.TexAnimeOff(texAnimeName);
                } else {
                    this.m_pChr.TexAnimeOn(texAnimeName);
                }
                arg.m_ExecFlag = true;
            }
            return 1;
        }

        public int ExecTexAnimeLoopOffEvent(CMEventTexAnime arg) {
            if (arg.m_ExecFlag) {
                if (!this.m_pChr) {
                    return 0;
                }
                string texAnimeName = arg.m_TexAnimeName;
                if (texAnimeName == null) {
                    return 0;
                }
                if (arg.m_OnOffFlag) {
                    this.m_pChr.TexAnimeOff(texAnimeName);
                } else {
                    this.m_pChr.TexAnimeOn(texAnimeName);
                }
                arg.m_ExecFlag = false;
            }
            return 1;
        }
    }

    public class EffectMotionEvent : CCharaSnd.CharaSndMotionEvent {
        public EffectMotionEvent() {
        }

        public override int ExecEvent(object arg) {
            return this.ExecEffectEvent((CMEventEffect)arg);
        }

        public override int ExecLoopEvent(object arg) {
            return this.ExecEffectLoopEvent((CMEventEffect)arg);
        }

        public override int ExecLoopOffEvent(object arg) {
            return this.ExecEffectLoopOffEvent((CMEventEffect)arg);
        }

        public override int ExecDeleteEvent(object arg) {
            return this.ExecEffectDeleteEvent((CMEventEffect)arg);
        }

        /// <summary>
        /// Effects with a lifetime of 0 or more delete themselves and are not tracked. Otherwise
        /// the previously tracked handle is passed to StopAutoDeleteEffect and the new one is kept
        /// in the event for the delete event.
        /// </summary>
        public int ExecEffectEvent(CMEventEffect arg) {
            if (!this.m_pChr) {
                return 0;
            }
            Handle hEffect = new Handle();
            hEffect.CopyFrom(CCharaSnd.create_effect(this.m_pChr, arg));
            geff.CEffectMngr effMngr = this.m_pChr.GetEffectMngr();
            if (effMngr != null) {
                Handle effectPatternHandle = effMngr.GetEffectPatternHandle(arg.GetEffectName());
                if (effMngr.GetLifeTimeMax(effectPatternHandle) >= 0) {
                    effMngr.AutoDeleteEffect(hEffect);
                    arg.m_hEffect.Null();
                } else {
                    if (!arg.m_hEffect.IsNull()) {
                        effMngr.StopAutoDeleteEffect(arg.m_hEffect);
                    }
                    arg.m_hEffect.CopyFrom(hEffect);
                }
            }
            return 1;
        }

        /// <summary>
        /// The first call looks the pattern up by name, enables its character, starts the event's
        /// motion at the owner's position and rotation, steps it once and returns 0. Later calls
        /// step and draw it directly and return 1.
        /// </summary>
        public int ExecEffectLoopEvent(CMEventEffect arg) {
            UnityEngine.Vector3 vector3;
            if (!this.m_pChr) {
                return 0;
            }
            if (this.m_pChr.m_pEffMan == null) {
                return 0;
            }
            if (arg.m_hEffect.IsNull()) {
                arg.m_hEffect = this.m_pChr.m_pEffMan.GetEffectPatternHandle(arg.GetEffectName());
                geff.CEffectPattern effectPattern = this.m_pChr.m_pEffMan.GetEffectPattern(arg.m_hEffect);
                if (effectPattern == null) {
                    return 0;
                }
                CCharacter cCharacter = effectPattern.m_Chr;
                if (cCharacter == null) {
                    return 0;
                }
                cCharacter.Enable();
                cCharacter.SetMotion(arg.m_pMotionKey.name, MTN.PLAY);
                cCharacter.SetNowMotionRate(arg.m_pMotionKey.step);
                cCharacter.ResetMotion();
                vector3 = this.m_pChr.GetPosition();
                cCharacter.SetPosition(vector3);
                vector3 = this.m_pChr.GetRotation();
                cCharacter.SetRotation(vector3);
                cCharacter.StepMotion(1);
                cCharacter.DrawStep(1);
                return 0;
            }
            geff.CEffectPattern cEffectPattern = this.m_pChr.m_pEffMan.GetEffectPattern(arg.m_hEffect);
            if (cEffectPattern == null) {
                return 0;
            }
            CCharacter cCharacter1 = cEffectPattern.m_Chr;
            if (cCharacter1 == null) {
                return 0;
            }
            cCharacter1.StepMotion(1);
            cCharacter1.DrawStep(1);
            cCharacter1.DrawDirect();
            return 1;
        }

        /// <summary>
        /// Disables the pattern's character, parks it at y -2000 and draws it once, then gives the
        /// event a new pattern handle so the next loop starts over.
        /// </summary>
        public int ExecEffectLoopOffEvent(CMEventEffect arg) {
            if (arg.m_hEffect.IsNull()) {
                return 1;
            }
            geff.CEffectMngr effMngr = this.m_pChr.GetEffectMngr();
            if (effMngr != null) {
                geff.CEffectPattern effectPattern = effMngr.GetEffectPattern(arg.m_hEffect);
                CCharacter cCharacter = effectPattern != null ? effectPattern.m_Chr : null;
                if (cCharacter != null) {
                    cCharacter.Disable();
                    cCharacter.SetPosition(0f, -2000f, 0f);
                    cCharacter.DrawStep(1);
                }
            }
            arg.m_hEffect = new Handle(Handle.HANDLE_TYPE.PATTERN);
            return 1;
        }

        /// <summary>
        /// Deletes the tracked effect and nulls the handle so a second delete does nothing.
        /// </summary>
        public int ExecEffectDeleteEvent(CMEventEffect arg) {
            if (arg.m_hEffect.IsNull()) {
                return 1;
            }
            geff.CEffectMngr effMngr = this.m_pChr.GetEffectMngr();
            if (effMngr != null) {
                effMngr.DeleteEffect(arg.m_hEffect);
                arg.m_hEffect.Null();
            }
            return 1;
        }
    }
}
