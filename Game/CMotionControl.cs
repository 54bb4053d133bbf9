/*
 * Plays keyframed motions for a set of parts. CMotionManager keeps one CMotionControl per part ID
 * in a linked list, and each CMotionControl keeps its own linked list of CMotionData entries,
 * keyed by data ID and tagged with a delete key. A SetMotion call only records a request. The next
 * StepMotion call applies it, either blending from the current motion over several calls or
 * switching at once, then advances the local key by the step rate, wraps or clamps it at the end
 * key, and records a status. Callers read results through GetNowMotion and GetNowMotionInfo, which
 * convert local keys to keys and rates through CMotionData, and deletion works by delete key so
 * that entries registered together can be removed together.
 */
using Debug = cpp.Debug;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Holds one part's registered motion data and its playback state: the current motion, an optional
/// blend target, and a pending request that SetMotion stores and StepMotion consumes.
/// </summary>
public class CMotionControl : CppClass
{
    #region MyRegion

    /// <summary>
    /// モーション情報
    /// </summary>
    public class MotionInfo
    {
        /// <summary>
        /// モーション切り替え中か？
        /// </summary>
        public bool change_motion;

        /// <summary>
        /// 切り替えα値
        /// </summary>
        public float change_alpha;

        /// <summary>
        /// 現在のモーション
        /// </summary>
        public CMotionData now_motion;

        /// <summary>
        /// 現在のモーションのローカルキー
        /// </summary>
        public float now_key;

        /// <summary>
        /// 次のモーション
        /// </summary>
        public CMotionData next_motion;

        /// <summary>
        /// 次のモーションのローカルキー
        /// </summary>
        public float next_key;
    }

    /// <summary>
    /// モーションキー情報
    /// </summary>
    public class MotionKeyInfo
    {
        /// <summary>
        /// モーションデータID
        /// </summary>
        public int data_id;

        /// <summary>
        /// モーションキー情報
        /// </summary>
        public MOTION_KEY motion;

        /// <summary>
        /// モーションのキーフレーム ( key_start から key_end の間 )
        /// </summary>
        public float motion_key;

        /// <summary>
        /// 前回のモーションのキーフレーム ( key_start から key_end の間 )
        /// </summary>
        public float old_motion_key;

        /// <summary>
        /// ステップのキーフレーム ( key_start から key_end の間 )
        /// </summary>
        public float motion_step;

        /// <summary>
        /// モーションのキーフレーム ( 0.0f から 1.0f の間 ) 
        /// </summary>
        public float motion_rate;

        /// <summary>
        /// 前回のモーションのキーフレーム ( 0.0f から 1.0f の間 ) 
        /// </summary>
        public float old_motion_rate;

        /// <summary>
        /// ステップのキーフレーム ( 0.0f から 1.0f の間 ) 
        /// </summary>
        public float motion_step_rate;

        /// <summary>
        /// モーションのステータス
        /// </summary>
        public MTN_ST motion_statue;

        /// <summary>
        /// モーションのタイプ
        /// </summary>
        public MTN motion_type;

        /// <summary>
        /// モーションの切り替え中フラグ
        /// </summary>
        public bool change_flag;

        /// <summary>
        /// モーションの切り替え率
        /// </summary>
        public float change_rate;
    }


    /// <summary>
    /// 制御するモーションリスト
    /// </summary>
    protected CList<CMotionData> setMotion;

    /// <summary>
    /// 制御するモーション番号
    /// </summary>
    protected int setMotionID;

    /// <summary>
    /// 制御するモーションタイプ
    /// </summary>
    protected MTN setMotionType;

    /// <summary>
    /// 現在のモーションリスト
    /// </summary>
    protected CList<CMotionData> NowMotion;

    /// <summary>
    /// 切り替え先のモーションリスト
    /// </summary>
    protected CList<CMotionData> NextMotion;

    /// <summary>
    /// 現在のモーション番号
    /// </summary>
    protected int NowMotionID;

    /// <summary>
    /// 現在のモーションキー
    /// </summary>
    protected float NowMotionKey;

    /// <summary>
    /// previous到達時点のモーションキー
    /// </summary>
    protected float OldMotionKey;

    /// <summary>
    /// 現在のモーション挙動タイプ
    /// </summary>
    protected MTN NowMotionType;

    /// <summary>
    /// 現在のモーションの状態
    /// </summary>
    protected MTN_ST NowMotionStatus;

    /// <summary>
    /// モーション変更中か
    /// </summary>
    protected bool ChangeMotion;

    /// <summary>
    /// 切り替え先のモーション番号
    /// </summary>
    protected int NextMotionID;

    /// <summary>
    /// 切り替え先のモーションキー
    /// </summary>
    protected float NextMotionKey;

    /// <summary>
    /// モーション切り替え割合
    /// </summary>
    protected float NowChangeRate;

    /// <summary>
    /// モーション切り替えステップ
    /// </summary>
    protected float ChangeStep;

    /// <summary>
    /// モーションキー進行の方法
    /// </summary>
    protected int ExchgStepFlag;

    /// <summary>
    /// モーションキー進行の適用値
    /// </summary>
    protected float ExchgStepVal;

    /// <summary>
    /// モーションのキー幅
    /// </summary>
    protected float NowStepKey;

    /// <summary>
    /// モーション登録
    /// </summary>
    protected CList<CMotionData> MotionList;

    /// <summary>
    /// 登録されているモーションリストゲッター用現在ポインタ
    /// </summary>
    protected CList<CMotionData> m_pGetNow;

    #endregion


    /// <summary>
    /// Initializes a new instance of the <see cref="CMotionControl"/> class.
    /// </summary>
    public CMotionControl()
    {
    }


    /// <summary>
    /// Puts the pending request back to its idle values; StepMotion treats a null setMotion as no
    /// request.
    /// </summary>
    protected void Reset_setMotion()
    {
        this.setMotion = null;
        this.setMotionID = -1;
        this.setMotionType = MTN.PLAY;
    }

    /// <summary>
    /// The first list added becomes the head itself; every later one is appended behind it through
    /// AddLast.
    /// </summary>
    protected void AddList(CList<CMotionData> add_)
    {
        if (this.MotionList == null)
        {
            this.MotionList = add_;
        }
        else
        {
            this.MotionList.AddLast(add_);
        }
    }

    /// <summary>
    /// Does nothing when nothing is registered; otherwise the head becomes whatever rmv.Remove()
    /// returns, so the unlink decides the new head.
    /// </summary>
    protected void RemoveList(CList<CMotionData> rmv)
    {
        if (this.MotionList == null)
            return;

        this.MotionList = rmv.Remove();
    }

    protected void SetMotion(CList<CMotionData> motion, int motion_id, MTN type)
    {
        // The ID is checked against the list's data before anything is stored, so a rejected ID
        // leaves any earlier pending request untouched.
        var md = motion.pGetData();
        if (!md.CheckMotionID(motion_id))
            return;

        // Only records the request; nothing changes in playback until the next StepMotion reads
        // and clears these three fields.
        this.setMotion = motion;
        this.setMotionID = motion_id;
        this.setMotionType = type;

        // ステップキーをリセット
        this.NowStepKey = 0.0f;
    }

    /// <summary>
    /// Ends any blend and forgets its target. It runs when a blend completes, when a switch happens
    /// without blending, and when the target data is deleted.
    /// </summary>
    protected void ResetNextMotion()
    {
        this.NextMotion = null;
        this.ChangeMotion = false;
        this.NextMotionID = -1;
        this.NextMotionKey = 0.0f;
        this.NowChangeRate = 0.0f;
    }

    protected CList<CMotionData> SearchMotionList(int data_id)
    {
        // Linear walk from the head that returns the first node whose ID matches, or null for an
        // empty list or an unknown ID.
        for (var motion = this.MotionList; motion != null; motion = motion.GetNext())
        {
            if (motion.GetID() == data_id)
            {
                return motion;
            }
        }
        return null;
    }

    /// <summary>
    /// Locals the key to rate.
    /// </summary>
    /// <returns>The key to rate.</returns>
    /// <param name="motion">Motion.</param>
    /// <param name="mid">Motion id.</param>
    /// <param name="lkey">Lkey.</param>
    protected float LocalKeyToRate(CList<CMotionData> motion, int mid, float lkey)
    {
        // A null list or null data gives 0.0f instead of failing, so callers with no current
        // motion read rate 0.
        if (motion == null)
            return 0.0f;

        var md = motion.pGetData();
        if (md == null)
            return 0.0f;

        return md.GetLocalKeyNormalFrame(mid, lkey);
    }

    protected float RateToLocalKey(CList<CMotionData> motion, int mid, float rate)
    {
        // The inverse of LocalKeyToRate, with the same 0.0f fallback; StepMotion uses it to place
        // a key at a start rate or at a carried-over rate.
        if (motion == null)
            return 0.0f;

        var md = motion.pGetData();
        if (md == null)
        {
            return 0.0f;
        }

        return md.GetLocalKeyFrame(mid, rate);
    }

    protected float GetLoaclEndKey(CList<CMotionData> motion, int mid)
    {
        // The end key is the key range of motion mid, and StepMotion wraps or clamps the local key
        // against it; a null list or null data gives 0.0f.
        if (motion == null)
            return 0.0f;

        var md = motion.pGetData();
        if (md == null)
        {
            return 0.0f;
        }

        return md.GetKeyRange(mid);
    }

    #region ゲッター
    /// <summary>
    /// モーション情報取得
    /// </summary>
    public void GetNowMotionInfo(out MotionInfo info)
    {
        // A new MotionInfo is built on every call, so the caller owns the result and later steps
        // do not change it.
        info = new MotionInfo();

        info.change_motion = this.ChangeMotion;
        // Eases the blend rate so the alpha rises fast at first and slowly near the end: a rate of
        // 0.5 gives 1 - 0.5 * 0.5 = 0.75, while 0 and 1 map to themselves.
        info.change_alpha = 1.0f - (1.0f - NowChangeRate) * (1.0f - NowChangeRate);
        info.now_motion = null;
        info.next_motion = null;

        if (this.NowMotion)
        {
            var md = NowMotion.pGetData();
            info.now_motion = md;

            // The stored key is local to motion NowMotionID; LocalKeyToKey turns it into a key in
            // the data's own frame range.
            info.now_key = md.LocalKeyToKey(this.NowMotionID, this.NowMotionKey);
        }

        // NextMotion is set only while a blend is pending, so outside a blend next_motion stays
        // null and next_key stays 0.
        if (this.NextMotion)
        {
            var md = NextMotion.pGetData();
            info.next_motion = md;

            info.next_key = md.LocalKeyToKey(this.NextMotionID, this.NextMotionKey);
        }

    }

    /// <summary>
    /// 現在のモーション取得
    /// </summary>
    public bool GetNowMotion(out MotionKeyInfo info)
    {
        // The method always returns a filled object; the return value only tells whether a current
        // motion existed.
        info = new MotionKeyInfo();

        if (this.NowMotion)
        {
            // データID取得
            info.data_id = this.NowMotion.GetID();

            // モーションキー情報取得
            var md = NowMotion.pGetData();
            info.motion = md.GetMotionKey(this.NowMotionID);

            // モーションのキーフレームを取得
            info.motion_key = md.LocalKeyToKey(this.NowMotionID, this.NowMotionKey);

            // 前回のモーションのキーフレームを取得
            info.old_motion_key = md.LocalKeyToKey(this.NowMotionID, this.OldMotionKey);

            // ステップのキーフレームを取得
            info.motion_step = this.NowStepKey;

            // モーション切り替え中
            if (this.ChangeMotion)
            {
                // During a blend StepMotion does not advance the key, so the previous key is
                // reported equal to the current one and the step as zero.
                info.old_motion_key = info.motion_key;
                info.motion_step = 0.0f;
                info.change_flag = true;
            }
            else
            {
                info.change_rate = 0.0f;
                info.change_flag = false;
            }

            // モーションの割合
            info.motion_rate = md.GetKeyNormalFrame(this.NowMotionID, info.motion_key);
            // Rates are computed after the blend override above, so during a blend old_motion_rate
            // equals motion_rate.
            info.old_motion_rate = md.GetKeyNormalFrame(this.NowMotionID, info.old_motion_key);
            info.motion_step_rate = md.GetStepRate(this.NowMotionID, info.motion_step);
        }
        else
        {
            // 現在のモーションが無い場合
            info.data_id = -1;
            // Without a current motion every key and rate is zero and data_id is -1, so callers
            // can test either the return value or data_id.
            info.motion = null;
            info.motion_key = 0.0f;
            info.old_motion_key = 0.0f;
            info.motion_step = 0.0f;
            info.motion_rate = 0.0f;
            info.old_motion_rate = 0.0f;
            info.motion_step_rate = 0.0f;
            info.change_rate = 0.0f;
            info.change_flag = false;
        }

        // Status and type are copied in both branches, so a controller with no motion reports the
        // status left by ResetMotion or by its last step.
        info.motion_statue = this.NowMotionStatus;
        info.motion_type = this.NowMotionType;

        return (this.NowMotion != null);
    }

    #endregion

    #region リスト取得とセット
    /// <summary>
    /// データゲット用リスト解放
    /// </summary>
    public void GetStart()
    {
        // GetStart, Get and GetEnd share the single cursor m_pGetNow, so a second walk started
        // inside the first one restarts it for both.
        m_pGetNow = this.MotionList;
    }

    /// <summary>
    /// データゲット用リスト解放
    /// </summary>
    public void GetEnd()
    {
        m_pGetNow = null;
    }

    /// <summary>
    /// データ取得
    /// </summary>
    public CMotionData Get(out int data_id)
    {
        // When the walk is exhausted, data_id comes back as 0 together with a null result.
        data_id = 0;

        if (m_pGetNow == null)
            return null;

        var d = m_pGetNow.pGetData();
        data_id = m_pGetNow.GetID();
        // Moves the cursor before returning, so each call yields the next entry in list order.
        m_pGetNow = m_pGetNow.GetNext();

        return d;
    }

    /// <summary>
    /// モーションセット
    /// </summary>
    public void SetMotion(int data_id, string name, MTN type)
    {
        // Picks the data entry by data_id, then resolves the motion name inside that entry only;
        // an unknown data_id drops the request.
        var motion = this.SearchMotionList(data_id);
        if (motion == null)
            return;

        // The index from the name lookup is passed on unchecked; the protected SetMotion validates
        // it through CheckMotionID.
        int midx = motion.pGetData().GetMotionKeyIdx(name);
        SetMotion(motion, midx, type);
    }

    public void SetMotion(int data_id, int motion_id, MTN type)
    {
        var motion = this.SearchMotionList(data_id);
        if (motion == null)
            return;

        SetMotion(motion, motion_id, type);
    }

    public void SetMotion(string name, MTN type)
    {
        int bft;
        // Searches every registered entry in list order and takes the first one that has the name,
        // so duplicate names in later entries are never reached.
        int midx = SearchMotionName(name, out bft);
        if (midx < 0)
            return;

        SetMotion(bft, midx, type);
    }

    public void SetMotionID(int motion_id, MTN type)
    {
        // Always uses the head entry, so this overload suits controllers with a single data entry.
        var motion = this.MotionList;
        if (motion == null)
            return;

        SetMotion(motion, motion_id, type);
    }

    /// <summary>
    /// ステップの調整値セット
    /// </summary>
    public void SetChangeStep(float s)
    {
        // ChangeStep is how much the blend rate grows per step unit in StepMotion; ResetMotion
        // sets it back to 0.2.
        this.ChangeStep = s;
    }

    /// <summary>
    /// ステップの調整値取得
    /// </summary>
    public float GetChangeStep()
    {
        return this.ChangeStep;
    }

    /// <summary>
    /// モーション再生速度調整
    /// </summary>
    public void ExchgStep(float step, int flag = 1)
    {
        // The flag selects how GetStepRate uses step: 1 replaces the rate, 2 derives it from a key
        // width, 3 multiplies it, and any other value leaves it alone. StepMotion clears the flag
        // whenever it switches motion.
        this.ExchgStepFlag = flag;
        this.ExchgStepVal = step;
    }

    #endregion

    /// <summary>
    /// モーション情報のリセット
    /// </summary>
    public void ResetMotion()
    {
        // Clears all playback state but keeps the registered MotionList, so motions can be started
        // again without registering them again.
        this.NowMotion = null;
        this.NextMotion = null;
        this.NowMotionID = -1;
        this.NowMotionKey = 0.0f;
        this.OldMotionKey = 0.0f;
        this.NowMotionType = MTN.PLAY;
        this.NowMotionStatus = MTN_ST.MTN_ST_NOT;
        this.ChangeMotion = false;
        this.NextMotionID = -1;
        this.NextMotionKey = 0.0f;
        this.NowChangeRate = 0.0f;
        this.ChangeStep = 0.2f;
        this.ExchgStepFlag = 0;
        this.ExchgStepVal = 0.0f;
        this.NowStepKey = 0.0f;

        // Also drops any pending request, so a SetMotion made before this reset has no effect.
        this.ResetNextMotion();
        this.Reset_setMotion();
    }

    public void ResetExchgStep()
    {
        // Only the flag is cleared; ExchgStepVal keeps its value until the next ExchgStep call.
        this.ExchgStepFlag = 0;
    }

    /// <summary>
    /// モーション終了チェック
    /// </summary>
    public bool CheckMotionEnd()
    {
        // END is set on reaching the end with NO_LOOP, on every wrap of a looping motion, and on a
        // zero step when the end key is 0. For a looping motion it therefore holds for one step
        // per lap.
        return this.NowMotionStatus == MTN_ST.MTN_ST_END;
    }

    /// <summary>
    /// モーション反映なしチェック
    /// </summary>
    public bool CheckMotionNot()
    {

        // NOT is set only by ResetMotion and stays until a StepMotion call runs with a current
        // motion.
        return this.NowMotionStatus == MTN_ST.MTN_ST_NOT;
    }

    public MTN_ST GetNowMotionStatus()
    {
        return this.NowMotionStatus;
    }

    /// <summary>
    /// 割合でモーションキーセット
    /// </summary>
    public void SetMotionRate(float rate)
    {
        // Rates outside 0.0 to 1.0 are ignored without notice; both ends are accepted.
        if (rate < 0.0f || rate > 1.0f)
            return;

        this.NowMotionKey = this.RateToLocalKey(this.NowMotion, NowMotionID, rate);
        // Copying the key into OldMotionKey makes the jump read as no movement in the next
        // GetNowMotion.
        this.OldMotionKey = this.NowMotionKey;
    }

    /// <summary>
    /// 割合でモーションキーゲット
    /// </summary>
    public float GetMotionRate()
    {
        return this.LocalKeyToRate(this.NowMotion, this.NowMotionID, this.NowMotionKey);
    }

    /// <summary>
    /// モーション再生速度取得
    /// </summary>
    public float GetStepRate()
    {
        CMotionData md = null;
        // With no current motion the rate starts at 1.0 and only the override below can change it.
        float rate = 1.0f;

        if (this.NowMotion != null)
        {
            md = this.NowMotion.pGetData();
            rate = md.GetStep(this.NowMotionID);
        }

        // Example: data step 1.0 with flag 3 and value 0.5 gives 0.5; with flag 1 and value 2.0 it
        // gives 2.0 no matter what the data says.
        switch (this.ExchgStepFlag)
        {
            case 1:
                // 指定値で置き換え
                rate = this.ExchgStepVal;
                break;
            case 2:
                // キー幅から速度を算出
                if (md != null)
                {
                    rate = md.GetKeyStep(this.NowMotionID, this.ExchgStepVal);
                }
                else
                {
                    // Without data the base rate is still 1.0, so flag 2 ends up equal to
                    // ExchgStepVal.
                    rate *= this.ExchgStepVal;
                }
                break;
            case 3:
                // 倍率を掛ける
                rate *= this.ExchgStepVal;
                break;
            default:
                break;
        }

        return rate;
    }

    /// <summary>
    /// モーションにステップを適用
    /// </summary>
    public void StepMotion(float step = 1.0f)
    {
        // The direction and start rate come from the pending request's type, or from
        // NowMotionType when no request is pending, so REVERSE stays in effect on later frames.
        MTN type = (this.setMotion != null) ? this.setMotionType : this.NowMotionType;
        bool reverse = false;
        float start_rate = 0.0f;

        // REVERSE makes new motions start at rate 1.0, their end, and later negates the key step
        // so playback runs backward.
        if ((type & MTN.REVERSE) != 0)
        {
            reverse = true;
            start_rate = 1.0f;
        }

        // セットされたモーションの反映
        do
        {
            // The request is read and cleared before any check, so it is applied at most once, and
            // an invalid request is discarded as well.
            int motion_id = this.setMotionID;
            var motion = this.setMotion;
            this.Reset_setMotion();

            // Breaking out of the one-pass do-while skips only the request handling; stepping of
            // the current motion still runs below.
            if (motion == null)
                break;

            var md = motion.pGetData();
            if (!md.CheckMotionID(motion_id))
                break;

            // The first motion goes straight into NowMotion so its data can be read below;
            // NowMotionID still holds the old value at this point.
            if (this.NowMotion == null)
            {
                this.NowMotion = motion;
            }

            bool change = false;
            bool blend = true;
            bool cont = (type & MTN.CONT) != 0;

            // While a blend runs, the request is compared with the blend target, otherwise with
            // the current motion; the same list and ID mean no change, so only NowMotionType is
            // updated below, for example from PLAY to STOP without a restart.
            if (this.ChangeMotion)
            {
                if (ReferenceEquals(this.NextMotion, motion))
                {
                    if (this.NextMotionID != motion_id)
                        change = true;
                }
                else
                {
                    change = true;
                }
            }
            else if (ReferenceEquals(this.NowMotion, motion))
            {
                if (this.NowMotionID != motion_id)
                    change = true;
            }
            else
            {
                change = true;
            }

            // 補間なし
            if ((type & MTN.NO_INT) != 0)
            {
                blend = false;
            }

            var now_md = this.NowMotion.pGetData();
            // When CheckMotionID rejects NowMotionID, as it can just after the first motion was
            // placed in NowMotion with the old ID, there is nothing to blend from or carry over,
            // so the switch is immediate and starts at start_rate.
            if (!now_md.CheckMotionID(this.NowMotionID))
            {
                blend = false;
                cont = false;
            }

            if (change)
            {
                // Clears any speed override, so the new motion plays at its own step rate until
                // ExchgStep is called again.
                this.ResetExchgStep();
                // With CONT the current position is carried over: a motion half done moves the new
                // one to rate 0.5. Otherwise it starts at 0.0, or at 1.0 when reversed.
                float cont_rate = cont ? this.LocalKeyToRate(this.NowMotion, this.NowMotionID, this.NowMotionKey) : start_rate;

                if (!blend)
                {
                    // The immediate switch replaces the current motion in one step and places its
                    // key at cont_rate.
                    this.NowMotion = motion;
                    this.NowMotionID = motion_id;
                    this.NowMotionKey = this.RateToLocalKey(this.NowMotion, this.NowMotionID, cont_rate);
                    this.OldMotionKey = this.NowMotionKey;
                    // ResetNextMotion clears NextMotion, so on this path the RateToLocalKey calls
                    // below receive null and NextMotionKey ends up 0.
                    this.ResetNextMotion();
                    this.ChangeMotion = false;
                }
                else
                {
                    // On the blend path the old motion stays current until NowChangeRate reaches
                    // 1. The rate restarts at 0 even when this replaces a blend target that was
                    // already part way through.
                    this.NextMotionID = motion_id;
                    this.NextMotion = motion;
                    this.ChangeMotion = true;
                    this.NowChangeRate = 0.0f;
                }

                if (cont)
                {
                    // 現在の割合を引き継ぐ
                    float rate = this.LocalKeyToRate(this.NowMotion, this.NowMotionID, this.NowMotionKey);
                    // The target key is placed at the rate the current motion has reached, so both
                    // motions line up when the blend ends.
                    this.NextMotionKey = this.RateToLocalKey(this.NextMotion, this.NextMotionID, rate);
                }
                else
                {
                    this.NextMotionKey = this.RateToLocalKey(this.NextMotion, this.NextMotionID, start_rate);
                }
            }

            // Runs whether or not the motion changed, so the latest flags such as STOP or NO_LOOP
            // always take effect on this call.
            this.NowMotionType = type;
        } while (false);

        // No current motion means nothing to advance, and the status is left unchanged.
        if (!this.NowMotion)
            return;

        // モーション切り替え中
        if (this.ChangeMotion)
        {
            // The blend advances by ChangeStep times step while both keys stay frozen. With
            // ChangeStep 0.2 and step 1 it completes after about five calls, depending on float
            // rounding.
            float change_step = this.ChangeStep * step;
            this.NowChangeRate += change_step;
            this.NowMotionStatus = MTN_ST.MTN_ST_INT;

            // On completion the target becomes current with its stored key, and the status stays
            // INT for this call.
            if (this.NowChangeRate >= 1.0f)
            {
                this.NowMotionID = this.NextMotionID;
                this.NowMotion = this.NextMotion;
                this.NowMotionKey = this.NextMotionKey;
                this.OldMotionKey = this.NowMotionKey;
                this.ResetNextMotion();
            }
            return;
        }

        // Speed comes from GetStepRate, its sign from REVERSE, and its size from the caller's
        // step.
        float key_step = this.GetStepRate();
        if (reverse)
        {
            key_step = -key_step;
        }
        key_step *= step;

        // STOP freezes the key while keeping the current motion and its position.
        if ((this.NowMotionType & MTN.STOP) != 0)
        {
            key_step = 0.0f;
        }

        // NowStepKey keeps the signed step and OldMotionKey the key before it, so GetNowMotion can
        // report how far this call moved.
        this.NowStepKey = key_step;
        this.OldMotionKey = this.NowMotionKey;
        this.NowMotionKey += key_step;

        float end_key = this.GetLoaclEndKey(this.NowMotion, this.NowMotionID);

        // A zero step reports STOP, or END when the motion has an end key of 0.
        if (key_step == 0.0f)
        {
            if (end_key == 0.0f)
            {
                this.NowMotionStatus = MTN_ST.MTN_ST_END;
            }
            else
            {
                this.NowMotionStatus = MTN_ST.MTN_ST_STOP;
            }
            return;
        }

        // Example with end key 30: at key 29 a step of 2 gives 31. NO_LOOP clamps it to 30;
        // otherwise it wraps to 1. Either way the status is END for this call.
        if (this.NowMotionKey >= end_key)
        {
            if ((this.NowMotionType & MTN.NO_LOOP) != 0)
            {
                this.NowMotionKey = end_key;
                this.NowMotionStatus = MTN_ST.MTN_ST_END;
            }
            else
            {
                // A wrap removes one lap; if the key is still past the end, as with a step of 40
                // from 29 giving 39, it restarts at 0 instead of wrapping again.
                this.NowMotionKey -= end_key;
                if (this.NowMotionKey >= end_key)
                {
                    this.NowMotionKey = 0.0f;
                }
                this.NowMotionStatus = MTN_ST.MTN_ST_END;
            }
        }
        else if (this.NowMotionKey <= 0.0f)
        {
            // Reverse mirror of the case above: at key 1 a step of -2 gives -1, which becomes 0
            // with NO_LOOP or 29 when looping, with end key 30.
            if ((this.NowMotionType & MTN.NO_LOOP) != 0)
            {
                this.NowMotionKey = 0.0f;
                this.NowMotionStatus = MTN_ST.MTN_ST_END;
            }
            else
            {
                this.NowMotionKey += end_key;
                if (this.NowMotionKey <= 0.0f)
                {
                    this.NowMotionKey = end_key;
                }
                this.NowMotionStatus = MTN_ST.MTN_ST_END;
            }
        }
        else
        {
            // LOOP only means the key ended strictly inside the range on this call, for any motion
            // type.
            this.NowMotionStatus = MTN_ST.MTN_ST_LOOP;
        }
    }

    /// <summary>
    /// モーションネーム取得
    /// </summary>
    public string GetMotionName(int motion_id)
    {
        // Looks up the name in the head entry only; null when nothing is registered.
        var motion = this.MotionList;

        if (motion != null)
        {
            return motion.pGetData().GetMotionName(motion_id);
        }

        return null;
    }

    /// <summary>
    /// モーションネーム取得
    /// </summary>
    public string GetMotionName(int data_id, int motion_id)
    {
        // Resolves motion_id inside the entry with data_id; null when that entry does not exist.
        var motion = SearchMotionList(data_id);
        if (motion != null)
        {
            return motion.pGetData().GetMotionName(motion_id);
        }

        return null;
    }
    #region モーション登録
    /// <summary>
    ///  モーション登録
    /// </summary>
    public CMotionData NewMotion(int data_id, mgCStack stack, DELETE_KEY del_key)
    {
        // A data ID that already exists gives null rather than the existing data, so callers must
        // treat null as either a duplicate or a failed allocation.
        var md = this.SearchMotion(data_id);
        if (md != null)
            return null;

        // The node is allocated through mg_memory from the given stack; null means allocation
        // failed and nothing is registered.
        var motion = mg_memory.mgNEW<CList<CMotionData>>(stack);
        if (motion == null)
            return null;

        md = motion.pGetData();
        // The delete key and ID are stored on the node and the data is initialised before it is
        // linked, so the list never holds an unprepared entry.
        motion.SetDeleteKey((uint)del_key);
        motion.SetID(data_id);
        md.InitMotionData();

        this.AddList(motion);

        return md;
    }

    /// <summary>
    /// モーション検索
    /// </summary>
    public CMotionData SearchMotion(int data_id)
    {
        var motion = this.SearchMotionList(data_id);
        if (motion != null)
        {
            return motion.pGetData();
        }

        return null;
    }

    /// <summary>
    /// モーション名で検索
    /// </summary>
    public int SearchMotionName(string name, out int data_id)
    {
        // Gives -1 and data_id 0 when no entry has the name; data entries that are null are
        // skipped.
        data_id = 0;

        for (var motion = this.MotionList; motion != null; motion = motion.GetNext())
        {
            var data = motion.pGetData();

            if (data != null)
            {
                int idx = data.GetMotionKeyIdx(name);
                if (idx >= 0)
                {
                    data_id = motion.GetID();
                    return idx;
                }
            }
        }
        return -1;
    }

    /// <summary>
    ///  モーションデータ削除
    /// </summary>
    public int DeleteMotion(DELETE_KEY del_key)
    {
        var motion = MotionList;
        int del_num = 0;

        while (motion != null)
        {
            // The next node is taken before a possible removal, so the walk continues past the
            // node it unlinks.
            var next_ = motion.GetNext();

            if (motion.GetDeleteKey() == (uint)del_key)
            {
                var def = motion.pGetData();

                // Deleting the current motion resets all playback state, including the pending
                // request and ChangeStep.
                if (motion == this.NowMotion)
                {
                    this.ResetMotion();
                }

                // Deleting only the blend target ends the blend, and the current motion keeps
                // playing.
                if (motion == this.NextMotion)
                {
                    this.ResetNextMotion();
                }

                this.RemoveList(motion);
                ++del_num;
            }
            motion = next_;
        }

        return del_num;
    }

    /// <summary>
    ///  各データ別のモーションデータ削除
    /// </summary>
    public int DeleteMotionAtDataID(int data_id)
    {

        // An unknown data id removes nothing.
        if (this.SearchMotionList(data_id) == null)
            return 0;

        // Deletion goes by the entry's delete key, so every entry sharing that key is removed too:
        // if data 1 and 2 were registered with the same key, asking for 1 removes both and returns
        // 2.
        var del_key = this.GetDeleteKey(data_id);

        return this.DeleteMotion(del_key);
    }

    /// <summary>
    ///  全てのモーション削除
    /// </summary>
    public int DeleteAllMotion()
    {
        // Always returns 0 rather than a count of what was dropped.
        this.InitMotionControl();
        return 0;
    }

    /// <summary>
    /// 削除キーの取得
    /// </summary>
    public DELETE_KEY GetDeleteKey(int data_id)
    {
        // Returns the delete key of the first entry with a matching ID, or 0 when no entry
        // matches.
        for (var motion = this.MotionList; motion != null; motion = motion.GetNext())
        {
            if (motion.GetID() == data_id)
                return (DELETE_KEY)motion.GetDeleteKey();
        }

        return 0;
    }

    /// <summary>
    ///  モーションデータ登録
    /// </summary>
    public void CopyMotionData(CMotionControl ctrl, mgCStack stack)
    {
        // Without a stack the target controller shares this list object, so later additions made
        // through either controller can show up in both.
        if (stack == null)
        {
            ctrl.MotionList = this.MotionList;
        }
        else
        {
            for (var motion = this.MotionList; motion != null; motion = motion.GetNext())
            {
                // NewMotion returns null for IDs the target already has, so those entries are
                // skipped rather than overwritten.
                var cmotion = ctrl.NewMotion(motion.GetID(), stack, (DELETE_KEY)motion.GetDeleteKey());
                if (cmotion != null)
                {
                    cmotion.CopyFrom(motion.GetData());
                }
            }
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void InitMotionControl()
    {
        // Drops the whole list reference and then resets playback, leaving the controller empty.
        this.MotionList = null;

        this.ResetMotion();
    }

    /// <summary>
    /// モーションリスト取得
    /// </summary>
    public CList<CMotionData> GetMotionList()
    {
        return this.MotionList;
    }

    #endregion
}

/// <summary>
/// モーション管理
/// </summary>
public class CMotionManager : CppClass
{
    protected int ID;
    /// <summary>
    /// One node per part, keyed by part ID; the head also answers requests made with part ID -1.
    /// </summary>
    protected CList<CMotionControl> PartsMotion;
    protected CList<CMotionControl> m_pGetNow;

    /// <summary>
    /// モーション管理 初期化
    /// </summary>
    public CMotionManager()
    {
        // Starts with no parts; controllers are added by CreateMotionData or Copy.
        this.InitMotionManager();
    }

    protected void AddList(CList<CMotionControl> add_)
    {
        // The first controller becomes the head; later ones are appended behind it.
        if (!PartsMotion)
        {
            this.PartsMotion = add_;
        }
        else
        {
            this.PartsMotion.AddLast(add_);
        }
    }

    protected void RemoveList(CList<CMotionControl> list)
    {

        if (PartsMotion == null)
            return;

        // The head becomes whatever list.Remove() returns.
        this.PartsMotion = list.Remove();
    }
    protected CMotionControl NewMotionCtrl(int parts_id, mgCStack stack, DELETE_KEY del_key)
    {
        // Unlike CMotionControl.NewMotion, an existing part ID returns the controller already
        // registered, so callers can ask for it repeatedly.
        var mc = this.SearchMotionCtrl(parts_id);
        if (mc != null)
            return mc;

        // A null result from the stack allocation means nothing is registered for this part.
        var ctrl = mg_memory.mgNEW<CList<CMotionControl>>(stack);
        if (ctrl == null)
            return null;

        mc = ctrl.pGetData();
        ctrl.SetDeleteKey((uint)del_key);
        ctrl.SetID(parts_id);
        mc.InitMotionControl();

        this.AddList(ctrl);

        return mc;
    }
    /// <summary>
    /// リストを取得
    /// </summary>
    public CList<CMotionControl> GetList()
    {
        return this.PartsMotion;
    }

    /// <summary>
    /// モーションデータの有効チェック
    /// </summary>
    public bool IsEnableData()
    {
        // True once at least one part controller exists.
        return (this.PartsMotion != null);
    }

    /// <summary>
    /// パーツにモーションセット
    /// </summary>
    public void SetPartsMotion(int parts_id, int data_id, string name, MTN type = MTN.PLAY)
    {
        // An unknown part ID, or -1 with no parts, drops the request without notice.
        var mc = this.SearchMotionCtrl(parts_id);
        if (mc == null)
            return;

        mc.SetMotion(data_id, name, type);
    }

    /// <summary>
    /// パーツにモーションセット
    /// </summary>
    public void SetPartsMotion(int parts_id, int data_id, int motion_id, MTN type = MTN.PLAY)
    {
        var mc = this.SearchMotionCtrl(parts_id);
        if (mc == null)
            return;

        mc.SetMotion(data_id, motion_id, type);
    }

    /// <summary>
    /// パーツにモーションセット
    /// </summary>
    public void SetPartsMotion(int parts_id, string name, MTN type = MTN.PLAY)
    {
        var mc = this.SearchMotionCtrl(parts_id);
        if (mc == null)
            return;

        mc.SetMotion(name, type);
    }

    /// <summary>
    /// 全てのパーツにモーションをセット
    /// </summary>
    public void SetAllMotion(int data_id, string name, MTN type = MTN.PLAY)
    {
        // Each part looks up data_id in its own list, so parts that lack it ignore the request.
        for (var ctrl = PartsMotion; ctrl != null; ctrl = ctrl.GetNext())
        {

            var mc = ctrl.pGetData();
            if (mc != null)
            {
                mc.SetMotion(data_id, name, type);
            }
        }
    }

    /// <summary>
    /// 全てのパーツにモーションをセット
    /// </summary>
    public void SetAllMotion(string name, MTN type = MTN.PLAY)
    {
        // Each part resolves the name in its own data, so parts may end up playing different data
        // entries.
        for (var ctrl = PartsMotion; ctrl; ctrl = ctrl.GetNext())
        {

            var mc = ctrl.pGetData();
            if (mc != null)
            {
                mc.SetMotion(name, type);
            }
        }
    }

    /// <summary>
    /// 全てのパーツにモーションをセット
    /// </summary>
    public void SetAllMotion(int data_id, int motion_id, MTN type = MTN.PLAY)
    {
        for (var ctrl = PartsMotion; ctrl; ctrl = ctrl.GetNext())
        {

            var mc = ctrl.pGetData();
            if (mc != null)
            {
                mc.SetMotion(data_id, motion_id, type);
            }
        }
    }

    /// <summary>
    /// 全てのパーツにモーションをセット
    /// </summary>
    public void SetAllMotionID(int motion_id, MTN type = MTN.PLAY)
    {
        // Each part uses the head entry of its own list.
        for (var ctrl = PartsMotion; ctrl; ctrl = ctrl.GetNext())
        {
            var mc = ctrl.pGetData();
            if (mc != null)
            {
                mc.SetMotionID(motion_id, type);
            }
        }
    }

    /// <summary>
    /// パーツのモーションを割合で指定
    /// </summary>
    public void SetPartsMotionRate(int parts_id, float rate)
    {
        var mc = this.SearchMotionCtrl(parts_id);
        if (mc == null)
            return;

        mc.SetMotionRate(rate);
    }

    /// <summary>
    /// パーツのモーションを割合で取得
    /// </summary>
    public float GetPartsMotionRate(int parts_id)
    {
        var mc = this.SearchMotionCtrl(parts_id);
        if (mc == null)
            return 0.0f;

        return mc.GetMotionRate();
    }

    /// <summary>
    /// 全てのパーツのモーションを割合で指定
    /// </summary>
    public void SetAllMotionRate(float rate)
    {
        // As in CMotionControl.SetMotionRate, a rate outside 0.0 to 1.0 is ignored by every part.
        for (var ctrl = PartsMotion; ctrl; ctrl = ctrl.GetNext())
        {
            var mc = ctrl.pGetData();
            if (mc != null)
            {
                mc.SetMotionRate(rate);
            }
        }
    }

    /// <summary>
    /// 全てのパーツのモーションを割合で取得（管理共通数値が入ってるの取るだけの処理）
    /// </summary>
    public float GetAllMotionRate()
    {
        // Reads only the first part, so the result stands for all parts only when they move in
        // step.
        var ctrl = this.PartsMotion;
        if (ctrl == null)
            return 0.0f;

        var mc = ctrl.pGetData();
        return mc.GetMotionRate();
    }

    /// <summary>
    /// モーション作成
    /// </summary>
    public CMotionData CreateMotionData(int parts_id, int data_id, mgCStack stack, DELETE_KEY del_key)
    {
        // The same stack and delete key serve both the part controller and the data; null means
        // allocation failed or the data ID already exists in that part.
        var mc = this.NewMotionCtrl(parts_id, stack, del_key);
        if (mc == null)
            return null;

        return mc.NewMotion(data_id, stack, del_key);
    }

    /// <summary>
    /// パーツ検索
    /// </summary>
    public CMotionControl SearchMotionCtrl(int parts_id)
    {
        var ctrl = this.SearchMotionCtrlList(parts_id);
        if (ctrl != null)
        {
            return ctrl.pGetData();
        }

        return null;
    }

    protected CList<CMotionControl> SearchMotionCtrlList(int parts_id)
    {

        var ctrl = PartsMotion;

        // -1 selects the head controller, so the default arguments below act on the first part
        // added.
        if (parts_id == -1)
        {
            ctrl = this.PartsMotion;
            if (ctrl != null)
                return ctrl;
        }
        else
        {

            // Linear search by part ID; the first match wins.
            for (; ctrl != null; ctrl = ctrl.GetNext())
            {
                if (ctrl.GetID() == parts_id)
                {
                    return ctrl;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// モーション検索
    /// </summary>
    public CMotionData SearchMotionData(int parts_id, int data_id)
    {
        var mc = this.SearchMotionCtrl(parts_id);
        if (mc == null)
            return null;

        // Null when either the part or its data entry is missing.
        return mc.SearchMotion(data_id);
    }

    /// <summary>
    /// パーツゲット用リスト開放
    /// </summary>
    public void GetStart()
    {
        // Shares one cursor like CMotionControl.GetStart, so SearchMotionKeyInfo, which also uses
        // it, restarts any walk the caller has in progress.
        m_pGetNow = this.PartsMotion;
    }

    /// <summary>
    /// データゲット用リスト開放
    /// </summary>
    public void GetEnd()
    {
        m_pGetNow = null;
    }

    /// <summary>
    /// パーツ取得
    /// </summary>
    public CMotionControl Get(out int parts_id)
    {
        // Gives parts_id 0 with a null result once the walk is exhausted.
        parts_id = 0;

        if (m_pGetNow == null)
            return null;

        var d = m_pGetNow.pGetData();
        parts_id = m_pGetNow.GetID();
        m_pGetNow = m_pGetNow.GetNext();

        return d;
    }

    /// <summary>
    /// 現在のモーション取得
    /// </summary>
    public bool GetNowMotion(int parts_id, out CMotionControl.MotionKeyInfo info)
    {
        var mc = this.SearchMotionCtrlList(parts_id);
        // info stays null when the part is not found, so callers must check the return value
        // before reading it.
        info = null;

        if (mc == null)
            return false;

        return mc.pGetData().GetNowMotion(out info);
    }

    public void GetNowMotionInfo(int parts_id, out CMotionControl.MotionInfo info)
    {
        var mc = this.SearchMotionCtrlList(parts_id);
        // info stays null for an unknown part.
        info = null;

        if (mc == null)
            return;

        mc.pGetData().GetNowMotionInfo(out info);
    }

    public MOTION_KEY SearchMotionKeyInfo(string name, out int parts_id, out int data_id)
    {
        // Walks every part in list order and stops at the first that has the name and yields a
        // key.
        this.GetStart();

        MOTION_KEY key = null;
        data_id = 0;

        CMotionControl motion;
        while ((motion = this.Get(out parts_id)))
        {
            // data_id is overwritten for each part tried, so when nothing is found the key is null
            // and both outputs end as 0.
            int midx = motion.SearchMotionName(name, out data_id);
            if (midx < 0)
                continue;

            var data = motion.SearchMotion(data_id);
            // The key comes from the index found by name inside the matched data entry.
            if (data)
            {
                key = data.GetMotionKey(midx);
            }

            if (key)
                break;
        }

        this.GetEnd();
        return key;
    }

    /// <summary>
    /// ステップの調整値セット
    /// </summary>
    public void SetChangeStep(int parts_id, float s)
    {
        // An unknown part leaves the settings untouched.
        var ctrl = this.SearchMotionCtrl(parts_id);
        if (ctrl == null)
            return;

        ctrl.SetChangeStep(s);
    }

    /// <summary>
    /// ステップの調整値取得
    /// </summary>
    public float GetChangeStep(int parts_id)
    {
        // Gives 0.0f for an unknown part, which differs from the 0.2 a reset controller holds.
        var ctrl = this.SearchMotionCtrl(parts_id);
        if (ctrl == null)
            return 0.0f;

        return ctrl.GetChangeStep();
    }

    /// <summary>
    /// パーツのモーション再生速度調整
    /// </summary>
    public void ExchgStep(int parts_id, float s, int exchg = 1)
    {
        // An unknown part is ignored; exchg has the same meaning as the flag in
        // CMotionControl.ExchgStep.
        var ctrl = this.SearchMotionCtrl(parts_id);
        if (ctrl != null)
        {
            ctrl.ExchgStep(s, exchg);
        }
    }

    public float GetStepRate(int parts_id)
    {
        // Gives 0.0f when the part is missing.
        var ctrl = this.SearchMotionCtrl(parts_id);
        if (ctrl != null)
            return ctrl.GetStepRate();

        return 0.0f;
    }

    /// <summary>
    /// モーションの再生終了チェック
    /// </summary>
    public bool CheckMotionEnd(int parts_id = -1)
    {
        CMotionControl ctrl = null;

        // By default this checks the first part only.
        ctrl = this.SearchMotionCtrl(parts_id);

        if (ctrl == null)
            return false;

        return ctrl.CheckMotionEnd();
    }

    /// <summary>
    /// モーションの再生開始状態チェック
    /// </summary>
    public bool CheckMotionNot(int parts_id = -1)
    {
        CMotionControl ctrl = null;

        // A missing part gives false, not the NOT status.
        ctrl = this.SearchMotionCtrl(parts_id);

        if (ctrl == null)
            return false;

        return ctrl.CheckMotionNot();
    }

    /// <summary>
    /// モーション再生状態取得
    /// </summary>
    public MTN_ST GetNowMotionStatus(int parts_id = -1)
    {
        CMotionControl ctrl = null;

        ctrl = this.SearchMotionCtrl(parts_id);

        // A missing part reports NOT, the same as a controller that was reset.
        if (ctrl == null)
            return MTN_ST.MTN_ST_NOT;

        return ctrl.GetNowMotionStatus();
    }

    /// <summary>
    /// モーションネーム取得
    /// </summary>
    public string GetMotionName(int motion_id)
    {
        // Uses the first part only.
        var ctrl = this.SearchMotionCtrl(-1);

        return ctrl.GetMotionName(motion_id);
    }

    /// <summary>
    /// モーションネーム取得
    /// </summary>
    public string GetMotionName(int data_id, int motion_id)
    {
        // Looks up the name in the first part's entry with data_id; null when there are no parts.
        var ctrl = this.SearchMotionCtrl(-1);
        if (ctrl != null)
        {
            return ctrl.GetMotionName(data_id, motion_id);
        }
        return null;
    }
    /// <summary>
    /// 各パーツの削除キー別のモーションデータ削除
    /// </summary>
    public int DeleteMotion(DELETE_KEY del_key)
    {
        var motion = PartsMotion;
        int del_num = 0;

        // Runs the delete on every part and sums the number of entries each one removed.
        for (; motion; motion = motion.GetNext())
        {
            var mc = motion.pGetData();
            if (mc)
                del_num += mc.DeleteMotion(del_key);
        }

        return del_num;
    }

    /// <summary>
    /// 各パーツの各データ別のモーションデータ削除
    /// </summary>
    public int DeleteMotionDataID(int data_id)
    {
        var motion = PartsMotion;
        int del_num = 0;

        // Each part deletes by the delete key its own data_id entry carries, so the keys can
        // differ from part to part.
        for (; motion; motion = motion.GetNext())
        {
            var mc = motion.pGetData();
            if (mc)
                del_num += mc.DeleteMotionAtDataID(data_id);
        }

        return del_num;
    }

    /// <summary>
    /// ユニティアニメーションの削除
    /// </summary>
    public bool DeleteUnityAnimationClip(int data_id, UnityCharacter uchr)
    {
        // Asserts through cpp.Debug that at least one part exists before the walk.
        Debug.Assert(this.PartsMotion);
        var motion = PartsMotion;
        bool result = true;

        for (; motion; motion = motion.GetNext())
        {
            var mc = motion.pGetData();
            if (!mc)
                continue;

            var md = mc.SearchMotion(data_id);
            if (!md)
                continue;

            int key_num;
            var keys = md.GetMotionKeyTable(out key_num);
            // For every part holding data_id, each key name of that data is removed from the given
            // character; the registered data stays in the lists.
            for (int i = 0; i < key_num; i++)
            {
                var key = keys[i];

                if (uchr)
                {
                    uchr.RemoveMotion(data_id, key.name);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// パーツ単位でのモーションのデータ削除
    /// </summary>
    public int DeletePartsMotion(int parts_id, DELETE_KEY del_key)
    {
        var mc = this.SearchMotionCtrl(parts_id);
        if (mc == null)
            return 0;

        // Counts only the entries removed from that one part.
        return mc.DeleteMotion(del_key);
    }

    /// <summary>
    /// パーツ単位での指定データのモーションのみ削除
    /// </summary>
    public int DeletePartsMotionAtDataID(int parts_id, int data_id)
    {
        var mc = this.SearchMotionCtrl(parts_id);
        if (mc == null)
            return 0;

        return mc.DeleteMotionAtDataID(data_id);
    }

    /// <summary>
    ///  全てのパーツの全てのモーション削除
    /// </summary>
    public int DeleteAllMotion()
    {
        var motion = PartsMotion;
        int del_num = 0;

        for (; motion; motion = motion.GetNext())
        {
            var mc = motion.pGetData();
            // CMotionControl.DeleteAllMotion always returns 0, so this sum is 0 as well.
            if (mc != null)
                del_num += mc.DeleteAllMotion();
        }

        return del_num;
    }

    /// <summary>
    ///  パーツ単位での全てのモーションの削除
    /// </summary>
    public int DeleteAllMotion(int parts_id)
    {
        var mc = this.SearchMotionCtrl(parts_id);

        if (mc == null)
            return 0;

        // Returns 0 for the same reason as the overload above.
        return mc.DeleteAllMotion();
    }

    /// <summary>
    ///  モーションにステップを適用
    /// </summary>
    public void StepMotion(float step = 1)
    {

        // All parts advance by the same step in list order; each one applies its own pending
        // request first.
        for (var ctrl = this.PartsMotion; ctrl; ctrl = ctrl.GetNext())
        {

            var mc = ctrl.pGetData();
            if (mc != null)
            {
                mc.StepMotion(step);
            }
        }
    }

    /// <summary>
    /// モーション情報のリセット
    /// </summary>
    public void ResetMotion()
    {

        // Resets playback on every part but keeps each part's registered data.
        for (var ctrl = this.PartsMotion; ctrl; ctrl = ctrl.GetNext())
        {
            var mc = ctrl.pGetData();
            if (mc != null)
            {
                mc.ResetMotion();
            }
        }
    }

    /// <summary>
    /// カメラを動かす
    /// </summary>
    public bool DriveCameraMotion(int camera_id, mgCCamera camera)
    {

        for (var ctrl = this.GetList(); ctrl != null; ctrl = ctrl.GetNext())
        {
            var mc = ctrl.pGetData();
            if (mc != null)
            {
                CMotionControl.MotionInfo info;
                // Parts in the middle of a blend are skipped; the others drive the camera with
                // their current data and absolute key.
                mc.GetNowMotionInfo(out info);

                if (!info.change_motion)
                {
                    motion.DriveCameraMotion(camera_id, camera, info.now_motion, info.now_key);
                }
            }
        }

        // Returns true regardless of how many parts drove the camera.
        return true;
    }

    /// <summary>
    /// モーションマネージャのコピー
    /// </summary>
    public void Copy(ref CMotionManager mman, mgCStack stack = null)
    {
        if (stack == null)
        {
            // Without a stack, the ref argument is replaced by a shallow clone that shares this
            // manager's part list and controllers.
            mman = (CMotionManager)this.MemberwiseClone();
            return;
        }

        // With a stack, the target is emptied and rebuilt, giving one new controller per part with
        // copied data.
        mman.InitMotionManager();
        for (var ctrl = this.PartsMotion; ctrl; ctrl = ctrl.GetNext())
        {
            var mc = ctrl.pGetData();
            if (mc == null)
                continue;

            var cmc = mman.NewMotionCtrl(ctrl.GetID(), stack, (DELETE_KEY)ctrl.GetDeleteKey());
            // An allocation failure stops the copy, and the parts after it are left out.
            if (cmc == null)
                break;

            // Clears the controller before CopyMotionData fills it from the source part.
            cmc.InitMotionControl();
            mc.CopyMotionData(cmc, stack);
        }
    }

    /// <summary>
    /// モーション初期化
    /// </summary>
    public void InitMotionManager()
    {
        // Drops the part list and puts ID back to -1.
        this.ID = -1;
        this.PartsMotion = null;
    }
}

/// <summary>
/// xobject
/// </summary>
public static class xobject
{
    /// <summary>
    /// The two highest bits of a uint, so they can be combined with each other and with lower-bit
    /// values.
    /// </summary>
    public const uint CLIP_DRAW_OFF = 0x80000000;
    public const uint TIME_DRAW_OFF = 0x40000000;

    /// <summary>
    /// フェード速度の指定
    /// </summary>
    public static void GetFadeSpeedRate(FADE_SP_TYPE type, out float on_step, out float off_step)
    {
        // On and off speeds per fade type, indexed by (int)type; each table holds three entries.
        float[] omul = { 0.1f, 0.2f, 0.05f };
        float[] ofmul = { 0.1f, 0.2f, 0.05f };

        // A type outside the checked range gives a step of 1.0 for both directions.
        if (type < FADE_SP_TYPE.FADE_SP_DEF || type >= FADE_SP_TYPE.FADE_SP_END)
        {
            on_step = off_step = 1.0f;
            return;
        }
        // Example: a type whose integer value is 1 gives 0.2 for both fading on and fading off.
        on_step = omul[(int)type];
        off_step = ofmul[(int)type];
    }
}
