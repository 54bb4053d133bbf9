/// <summary>
/// Classes that each record one kind of battle action result, plus brsCAction, which holds one such
/// result together with who acted, who was targeted and the character state before and after.
/// brsCAction.InitData picks the result class from a brsACTION_TYPE and allocates it on a
/// caller-supplied mgCStack. Callers then reach it through the typed Get*Result methods, which
/// return null unless the stored object answers true to Interface for that type. Every result class
/// answers true for its own type and passes any other type to its base class, so a derived result
/// also matches its ancestors' types.
/// </summary>
public class brsCCallFamily : brsCStatus {
    /// <summary>
    /// Two call slots, indexed 0 and 1. Every idx parameter below must be in that range, or the
    /// array access throws IndexOutOfRangeException.
    /// </summary>
    protected CALL_UNIT_INFO[] m_CallUnitList = new CALL_UNIT_INFO[2];

    /// <summary>
    /// Fills both slots up front with zero IDs, GROUP_ID.NONE, both deny flags false and a fresh
    /// 8-element BTL_CHARA_INFO array. The setters can then write fields without checking for an
    /// empty slot.
    /// </summary>
    public brsCCallFamily () {
        for (int i = 0; i < 2; ++i) {
            m_CallUnitList[i] = new CALL_UNIT_INFO(0, GROUP_ID.NONE, 0, false, false, 0, new BTL_CHARA_INFO[8]);
        }
    }
    /// <summary>
    /// Returns the live array, not a copy, so a caller's changes to it show up in this object.
    /// </summary>
    public CALL_UNIT_INFO[] GetCallUnitInfo () {
        return m_CallUnitList;
    }
    public CALL_UNIT_INFO GetCallUnitInfo (int idx) {
        return m_CallUnitList[idx];
    }
    /// <summary>
    /// idx defaults to 0, so a single-call result only ever touches the first slot; the second slot
    /// is written only when the caller passes 1.
    /// </summary>
    public void SetCallUnitID (int call_unit_id, int idx = 0) {
        m_CallUnitList[idx].unit_id = call_unit_id;
    }
    public void SetCallGroupID (GROUP_ID call_group_id, int idx = 0) {
        m_CallUnitList[idx].group_id = call_group_id;
    }
    public void SetCallNum (int call_num, int idx = 0) {
        m_CallUnitList[idx].num = call_num;
    }
    public void SetDenyToCallToFreeGroup (bool flag, int idx = 0) {
        m_CallUnitList[idx].deny_to_call_to_free_group = flag;
    }
    public void SetDenyToCallToUsedGroup (bool flag, int idx = 0) {
        m_CallUnitList[idx].deny_to_call_to_used_group = flag;
    }
    public override brsACTION_TYPE GetType ()
    {
        return brsACTION_TYPE.brsACT_CALL_FAMILY;
    }
    /// <summary>
    /// Answers true for brsACT_CALL_FAMILY itself and defers every other type to brsCStatus.
    /// </summary>
    public override bool Interface (brsACTION_TYPE type)
    {
        if (type == brsACTION_TYPE.brsACT_CALL_FAMILY) {
            return true;
        }
        return base.Interface(type);
    }
}

/// <summary>
/// Adds no data of its own and reuses both call slots. Its Interface chain answers true for
/// brsACT_CALL_FRIEND and, through the base class, for brsACT_CALL_FAMILY as well. So
/// brsCAction.GetCallFamilyResult also returns an instance of this class.
/// </summary>
public class brsCCallFriend : brsCCallFamily {

    public brsCCallFriend () {
    }
    public override brsACTION_TYPE GetType ()
    {
        return brsACTION_TYPE.brsACT_CALL_FRIEND;
    }
    public override bool Interface (brsACTION_TYPE type)
    {
        if (type == brsACTION_TYPE.brsACT_CALL_FRIEND) {
            return true;
        }
        return base.Interface(type);
    }
}

public class brsCMetamorphose : brsCStatus {
    /// <summary>
    /// Bit flags, so patterns combine with a bitwise OR. For example, SILENT | RECOVER_HPMP is 1 +
    /// 32 = 33. UNKNOWN (0) means no flag is set.
    /// </summary>
    public enum MET_PAT {
        UNKNOWN = 0,
        SILENT      = 1 << 0,
        CHANGE_POWER    = 1 << 1,
        RESET_STATUS    = 1 << 2,
        CONTINUE_ACTION = 1 << 3,
        ONCE_MORE_ACTION = 1 << 4,
        RECOVER_HPMP = 1 << 5,
    };

    /// <summary>
    /// Size of the joined-character array that the constructor allocates. SetJoinedCharaInfo can
    /// later replace that array with one of any length.
    /// </summary>
    public const int JOINED_CHARA_MAX = 8;
    /// <summary>
    /// このアクションで変身したユニットID。
    /// </summary>
    protected int m_NewUnitID;
    /// <summary>
    /// 変身のタイプ。
    /// </summary>
    protected MET_PAT m_MetamorphosePattern;
    /// <summary>
    /// 変身に演出の有無。
    /// </summary>
    protected bool m_IsNoVisual;
    /// <summary>
    /// 合体する場合に、ここに合体するキャラの数を入れる。
    /// </summary>
    protected int m_JoinedCharaCount;
    /// <summary>
    /// 合体する場合に、合体するキャラの情報がここに入る。
    /// </summary>
    protected BTL_CHARA_INFO[] m_JoinedCharaInfo = new BTL_CHARA_INFO[JOINED_CHARA_MAX] ;

    /// <summary>
    /// -1 marks that no new unit ID has been recorded yet. The pattern starts as UNKNOWN, meaning
    /// no flags.
    /// </summary>
    public brsCMetamorphose () {
        m_NewUnitID          = -1;
        m_MetamorphosePattern = MET_PAT.UNKNOWN;
        m_IsNoVisual          = false;
        m_JoinedCharaCount    = 0;
        // Sets every element of the freshly allocated array to null explicitly, so the count of 0
        // and the array contents agree.
        for (int i=0; i<JOINED_CHARA_MAX; ++i) {
            m_JoinedCharaInfo[i] = null;
        }
    }
    public int GetNewUnitID () {
        return m_NewUnitID;
    }
    public MET_PAT GetMetamorphosePattern () {
        return m_MetamorphosePattern;
    }
    public bool IsNoVisual () {
        return m_IsNoVisual;
    }
    public int GetJoinedCharaCount () {
        return m_JoinedCharaCount;
    }
    public BTL_CHARA_INFO[] GetJoinedCharaInfo () {
        return m_JoinedCharaInfo;
    }

    public void SetNewUnitID (int id) {
        m_NewUnitID = id;
    }
    public void SetMetamorphosePattern (MET_PAT patteren) {
        m_MetamorphosePattern = patteren;
    }
    public void SetNoVisual (bool is_bool) {
        m_IsNoVisual = is_bool;
    }
    /// <summary>
    /// Stores the count exactly as given and keeps the caller's array by reference, replacing the
    /// one allocated in the constructor. Readers should rely on GetJoinedCharaCount rather than the
    /// array length, and later edits the caller makes to the array are visible here.
    /// </summary>
    public void SetJoinedCharaInfo (int joined_chara_count, BTL_CHARA_INFO[] joined_chara_info) {
        m_JoinedCharaCount = joined_chara_count;
        m_JoinedCharaInfo = joined_chara_info;
    }
    public override brsACTION_TYPE GetType() {
        return brsACTION_TYPE.brsACT_METAMORPHOSE;
    }
    /// <summary>
    /// Answers true for brsACT_METAMORPHOSE and defers every other type to brsCStatus.
    /// </summary>
    public override bool Interface(brsACTION_TYPE type)
    {
        if (type == brsACTION_TYPE.brsACT_METAMORPHOSE) {
        return true;
        }
        return base.Interface(type);
    }
}

/// <summary>
/// Records why an action failed. The cause starts as BTL_TARGET_STAT.OK and keeps that value until
/// SetFailedCause is called.
/// </summary>
public class brsCFailed : brsCBase {
    protected BTL_TARGET_STAT m_trget_stat;

    public brsCFailed () {
        m_trget_stat = BTL_TARGET_STAT.OK;
    }
    public BTL_TARGET_STAT GetFailedCause () {
        return m_trget_stat;
    }
    public void SetFailedCause (BTL_TARGET_STAT stat) {
        m_trget_stat = stat;
    }
    public override brsACTION_TYPE GetType() {
        return brsACTION_TYPE.brsACT_FAILED;
    }
    public override bool Interface(brsACTION_TYPE type)
    {
        if (type == brsACTION_TYPE.brsACT_FAILED) {
        return true;
        }
        return base.Interface(type);
    }
}

/// <summary>
/// Records why a unit took no action, as a BTL_END_STAT that starts at NONE. The getter's spelling,
/// GetNoActionCasue, is what callers must use.
/// </summary>
public class brsCNoAction : brsCBase {
    protected BTL_END_STAT m_end_stat;

    public brsCNoAction () {
        m_end_stat = BTL_END_STAT.NONE;
    }

    public BTL_END_STAT GetNoActionCasue() {
        return m_end_stat;
    }
    public void SetNoActionCause(BTL_END_STAT s) {
        m_end_stat = s;
    }
    public override brsACTION_TYPE GetType()
    {
        return brsACTION_TYPE.brsACT_NOACTION;
    }
    public override bool Interface(brsACTION_TYPE type)
    {
        if (type == brsACTION_TYPE.brsACT_NOACTION) {
        return true;
        }
        return base.Interface(type);
    }
}

/// <summary>
/// Records the BTL_CHECK_ACTSTS cause of an NG result, starting at OK. Read it back with
/// GetNGCasue.
/// </summary>
public class brsCNG : brsCBase {
    protected BTL_CHECK_ACTSTS m_act_stat;

    public brsCNG () {
        m_act_stat = BTL_CHECK_ACTSTS.OK;
    }

    public BTL_CHECK_ACTSTS GetNGCasue() {
        return m_act_stat;
    }
    public void SetNGCause(BTL_CHECK_ACTSTS s) {
        m_act_stat = s;
    }
    public override brsACTION_TYPE GetType()
    {
        return brsACTION_TYPE.brsACT_NG;
    }
    public override bool Interface(brsACTION_TYPE type)
    {
        if (type == brsACTION_TYPE.brsACT_NG) {
        return true;
        }
        return base.Interface(type);
    }
}

/// <summary>
/// Carries no data. Its type alone, brsACT_ESCAPE, is the result.
/// </summary>
public class brsCEscape : brsCBase {

    public brsCEscape () {
    }

    public override brsACTION_TYPE GetType()
    {
        return brsACTION_TYPE.brsACT_ESCAPE;
    }
    public override bool Interface(brsACTION_TYPE type)
    {
        if (type == brsACTION_TYPE.brsACT_ESCAPE) {
        return true;
        }
        return base.Interface(type);
    }
}

//パラメータアップを記録しておくクラス。
public class brsCParamUp : brsCBase {
    /// <summary>
    /// Each of the six plain fields holds an increase in value, and each m_Actual* field holds the
    /// final value after it. All twelve start at zero, so an unset stat reads as no change and a
    /// final value of 0.
    /// </summary>
    protected int m_Str;    // Strアップ値(レベルではなく実質値)
    protected int m_Agi;    // Agiアップ値(同上)
    protected int m_Sta;    // Staアップ値(同上)
    protected int m_Wis;    // Wisアップ値(同上)
    protected int m_Mhp;    // Mhpアップ値(同上)
    protected int m_Mmp;    // Mmpアップ値(同上)
    protected int m_ActualStr;  // Str最終値
    protected int m_ActualAgi;  // Agi最終値
    protected int m_ActualSta;  // Sta最終値
    protected int m_ActualWis;  // Wis最終値
    protected int m_ActualMhp;  // Mhp最終値
    protected int m_ActualMmp;  // Mmp最終値

    public brsCParamUp () {
        m_Str = m_Agi = m_Sta = m_Wis = m_Mhp = m_Mmp = 0;
        m_ActualStr = m_ActualAgi = m_ActualSta = m_ActualWis = m_ActualMhp = m_ActualMmp = 0;
    }

    public int GetStr () {
        return m_Str;
    }
    public int GetAgi () {
        return m_Agi;
    }
    public int GetSta () {
        return m_Sta;
    }
    public int GetWis () {
        return m_Wis;
    }
    public int GetMhp () {
        return m_Mhp;
    }
    public int GetMmp () {
        return m_Mmp;
    }

    public int GetActualStr () {
        return m_ActualStr;
    }
    public int GetActualAgi () {
        return m_ActualAgi;
    }
    public int GetActualSta () {
        return m_ActualSta;
    }
    public int GetActualWis () {
        return m_ActualWis;
    }
    public int GetActualMhp () {
        return m_ActualMhp;
    }
    public int GetActualMmp () {
        return m_ActualMmp;
    }

    public void SetStr (int s) {
        m_Str = s;
    }
    public void SetAgi (int s) {
        m_Agi = s;
    }
    public void SetSta (int s) {
        m_Sta = s;
    }
    public void SetWis (int s) {
        m_Wis = s;
    }
    public void SetMhp (int s) {
        m_Mhp = s;
    }
    public void SetMmp (int s) {
        m_Mmp = s;
    }
    public void SetActualStr (int s) {
        m_ActualStr = s;
    }
    public void SetActualAgi (int s) {
        m_ActualAgi = s;
    }
    public void SetActualSta (int s) {
        m_ActualSta = s;
    }
    public void SetActualWis (int s) {
        m_ActualWis = s;
    }
    public void SetActualMhp (int s) {
        m_ActualMhp = s;
    }
    public void SetActualMmp (int s) {
        m_ActualMmp = s;
    }

    public override brsACTION_TYPE GetType () {
        return brsACTION_TYPE.brsACT_PARAM_UP;
    }

    public override bool Interface (brsACTION_TYPE type) {
        if (type == brsACTION_TYPE.brsACT_PARAM_UP) {
            return true;
        }

        return base.Interface(type);
    }
};

/// <summary>
/// Keeps the success flag and the random value together, since SetResult writes both in one call.
/// </summary>
public class brsCSteal : brsCBase {
    protected bool m_Success;   // 盗み成功フラグ
    protected float m_Prob;   // 乱数値
    protected int m_item_no;        //盗んだアイテムのナンバー
    protected int m_gold;           //盗んだお金

    public brsCSteal () {
        // -1 means no item was taken. The gold amount stays 0 unless StealGold is called.
        m_item_no = -1;
        m_gold = 0;
        m_Success = false;
        m_Prob = 0.0f;
    }

    public int GetStealItemNo () {
        return m_item_no;
    }

    public int GetStealGold () {
        return m_gold;
    }
    
    public bool Success () {
        return m_Success;
    }
    public float GetProb () {
        return m_Prob;
    }

    public void StealItem (int i_no) {
        m_item_no = i_no;
    }

    public void StealGold (int g) {
        m_gold = g;
    }

    /// <summary>
    /// The random value is stored as given, whatever the outcome. A failed attempt still keeps the
    /// roll that was used.
    /// </summary>
    public void SetResult (bool flag, float prob) {
        m_Success = flag;
        m_Prob = prob;
    }
    public override brsACTION_TYPE GetType () {
        return brsACTION_TYPE.brsACT_STEAL;
    }

    public override bool Interface (brsACTION_TYPE type) {
        if (type == brsACTION_TYPE.brsACT_STEAL) {
            return true;
        }

        return base.Interface(type);
    }
};


//その他の結果を記録しておくクラス。
//リバフェだけ(今の所)
public class brsCEtc : brsCBase {

    /// <summary>
    /// Has no fields; only its type, brsACT_ETC, is recorded.
    /// </summary>
    public brsCEtc () {
    }

    public override brsACTION_TYPE GetType () {
        return brsACTION_TYPE.brsACT_ETC;
    }

    public override bool Interface (brsACTION_TYPE type) {
        if (type == brsACTION_TYPE.brsACT_ETC) {
            return true;
        }

        return base.Interface(type);
    }
};

/// <summary>
/// アクション結果を表すクラス。
/// </summary>
/// <remarks>極力小さくしたい</remarks>
public class brsCAction : CppClass {
    /// <summary>
    /// Action ID and call count are set together by SetActId_CallNum. The -1 defaults in the
    /// constructor mark IDs that are not set yet.
    /// </summary>
    protected ACTION_LIST_E m_act_id;            // アクションID
    protected int m_act_call;           // アクション呼び出し回数
    protected int m_act_info_id;        // 呼び出し情報ID
    protected int m_tgt_info_id;        // 呼出対象情報ID
    protected int m_act_unit_id;        // 呼び出しユニットID
    protected int m_tgt_unit_id;        // 呼出対象ユニットID
    /// <summary>
    /// Set together with m_TargetGroupOffset by SetTargetGroupNum.
    /// </summary>
    protected int m_TargetGroupNum; // 対象グループ数
    protected int m_TargetGroupOffset;  // (使われてない)
    protected int m_GroupActNum;    // アクション回数(グループ内)
    protected int m_GroupActCnt;    // アクション回数(グループ内)
    protected bool m_CounterFlag;   // 反撃フラグ
    protected bool m_SpellReflect;  // スペルリフレクトでの反撃かどうか
    protected bool m_EffectiveFlag; // 攻撃や状態異常が、実際に効いたかどうか
    protected int m_CntActorInfoID;     // 反撃をもたらしたユニットID
    protected int m_CntActorUnitID;     // 反撃をもたらしたユニットID
    protected brsCTargetInfo m_CntActorInfo;    // 反撃したキャラクタ情報
    protected brsCBase m_result;   // 結果

    /// <summary>
    /// Read and written through GetOdokasuReaction and SetOdokasuReaction. Starts as THREATEN.NONE.
    /// </summary>
    protected THREATEN m_threaten;      // ロスフレアHACK用
    /// <summary>
    /// SetTeamTechInfo takes the count first and this number second, the reverse of the order it
    /// assigns them in.
    /// </summary>
    protected int m_TeamTechNum;    // 協力技継続回数
    protected int m_TeamTechCnt;    // 協力技回数データ

    /// <summary>
    /// These three are created with the action, and their getters hand out the live objects, so
    /// callers fill them in place. Before and after info are what CheckEffective compares.
    /// </summary>
    protected brsCTargetInfo m_BeforeInfo = new brsCTargetInfo();   // アクション前のキャラクタ情報
    protected brsCTargetInfo m_AfterInfo = new brsCTargetInfo();    // アクション後のキャラクタ情報
    protected brsCTargetInfo m_ActorInfo = new brsCTargetInfo();    // アクション発動キャラクタ情報

    protected int m_cause_itemno;   //効果をもたらしたアイテムのナンバー

    /// <summary>
    /// m_result starts null and is filled only by InitData. Until then GetActType returns
    /// brsACT_NOT and every Get*Result returns null. m_CntActorInfo has no initializer and stays
    /// null until SetCntActorInfo.
    /// </summary>
    public brsCAction () {
        m_act_id = ACTION_LIST_E.NULL;
        m_act_call = 0;
        m_act_info_id = -1;
        m_tgt_info_id = -1;
        m_act_unit_id = -1;
        m_tgt_unit_id = -1;
        m_CntActorInfoID = -1;
        m_CntActorUnitID = -1;
        m_result = null;
        m_TargetGroupNum = 0;
        m_TargetGroupOffset = 0;
        m_GroupActNum = 0;
        m_GroupActCnt = 0;
        m_CounterFlag = false;
        m_SpellReflect = false;
        m_EffectiveFlag = false;
        m_threaten = THREATEN.NONE;
        m_TeamTechNum = 0;
        m_TeamTechCnt = 0;
        m_cause_itemno = -1;
    }

    /////////////////////////////////////////////////////////////////////
    // 参照
    /////////////////////////////////////////////////////////////////////
    public int GetActorInfoID () {
        return m_act_info_id;
    }
    public int GetActorUnitID () {
        return m_act_unit_id;
    }
    public int GetTargetInfoID () {
        return m_tgt_info_id;
    }
    public int GetTargetUnitID () {
        return m_tgt_unit_id;
    }
    public ACTION_LIST_E GetActionID () {
        return m_act_id;
    }
    public int GetActionCallCnt () {
        return m_act_call;
    }
    public int GetTargetGroupNum () {
        return m_TargetGroupNum;
    }
    public int GetTargetGroupOffset () {
        return m_TargetGroupOffset;
    }
    public int GetGroupActNum () {
        return m_GroupActNum;
    }
    public int GetGroupActCnt () {
        return m_GroupActCnt;
    }
    public THREATEN GetOdokasuReaction () {
        return m_threaten;
    }
    public int GetTeamTechNum () {
        return m_TeamTechNum;
    }
    public int GetTeamTechCnt () {
        return m_TeamTechCnt;
    }

    // アクションタイプなど
    public brsACTION_TYPE GetActType () {
        // A null result is reported as brsACT_NOT rather than throwing. Otherwise the stored
        // object's own GetType override decides the type.
        if (m_result == null) {
            return brsACTION_TYPE.brsACT_NOT;
        }

        return m_result.GetType();
    }
    public brsCDamage GetDamageResult () {
        // Each typed getter follows this same two-step check: null guard, then Interface match,
        // then an as cast. A result of a derived class, such as a brsCCallFriend asked for as
        // brsCCallFamily, passes the check and comes back typed as the requested class.
        if (m_result == null  ||  !m_result.Interface(brsACTION_TYPE.brsACT_DAMAGE)) {
            return null;
        }

        return m_result as brsCDamage;
    }
    public brsCHeal GetHealResult () {
        if (m_result == null  ||  !m_result.Interface(brsACTION_TYPE.brsACT_HEAL)) {
            return null;
        }

        return m_result as brsCHeal;
    }
    public brsCMpDamage GetMpDamageResult () {
        if (m_result == null  ||  !m_result.Interface(brsACTION_TYPE.brsACT_MP_DMG)) {
            return null;
        }

        return m_result as brsCMpDamage;
    }
    public brsCMpHeal GetMpHealResult () {
        if (m_result == null  ||  !m_result.Interface(brsACTION_TYPE.brsACT_MP_HEAL)) {
            return null;
        }

        return m_result as brsCMpHeal;
    }
    public brsCTame GetTameResult () {
        if (m_result == null  ||  !m_result.Interface(brsACTION_TYPE.brsACT_TAME)) {
            return null;
        }

        return m_result as brsCTame;
    }
    public brsCStatusOnOff GetStatusOnOffResult () {
        if (m_result == null  ||  !m_result.Interface(brsACTION_TYPE.brsACT_ST_ONOFF)) {
            return null;
        }

        return m_result as brsCStatusOnOff;
    }
    public brsCDeath GetDeathResult () {
        if (m_result == null  ||  !m_result.Interface(brsACTION_TYPE.brsACT_DEATH)) {
            return null;
        }

        return m_result as brsCDeath;
    }
    public brsCRevival GetRevivalResult () {
        if (m_result == null  ||  !m_result.Interface(brsACTION_TYPE.brsACT_REVIVAL)) {
            return null;
        }

        return m_result as brsCRevival;
    }
    /// <summary>
    /// Returns a brsCCallFriend too when that is the stored result, because its Interface chain
    /// also accepts brsACT_CALL_FAMILY.
    /// </summary>
    public brsCCallFamily GetCallFamilyResult () {
        if (m_result == null  ||  !m_result.Interface(brsACTION_TYPE.brsACT_CALL_FAMILY)) {
            return null;
        }

        return m_result as brsCCallFamily;
    }
    /// <summary>
    /// Matches only a brsCCallFriend. A plain brsCCallFamily answers false for brsACT_CALL_FRIEND
    /// and yields null.
    /// </summary>
    public brsCCallFriend GetCallFriendResult () {
        if (m_result == null  ||  !m_result.Interface(brsACTION_TYPE.brsACT_CALL_FRIEND)) {
            return null;
        }

        return m_result as brsCCallFriend;
    }
    public brsCMetamorphose GetMetamorphoseResult () {
        if (m_result == null  ||  !m_result.Interface(brsACTION_TYPE.brsACT_METAMORPHOSE)) {
            return null;
        }

        return m_result as brsCMetamorphose;
    }
    public brsCFailed GetFailedResult () {
        if (m_result == null  ||  !m_result.Interface(brsACTION_TYPE.brsACT_FAILED)) {
            return null;
        }

        return m_result as brsCFailed;
    }
    public brsCNoAction GetNoActionResult () {
        if (m_result == null  ||  !m_result.Interface(brsACTION_TYPE.brsACT_NOACTION)) {
            return null;
        }

        return m_result as brsCNoAction;
    }
    public brsCNG GetNGResult () {
        if (m_result == null  ||  !m_result.Interface(brsACTION_TYPE.brsACT_NG)) {
            return null;
        }

        return m_result as brsCNG;
    }
    public brsCEscape GetEscapeResult () {
        if (m_result == null  ||  !m_result.Interface(brsACTION_TYPE.brsACT_ESCAPE)) {
            return null;
        }

        return m_result as brsCEscape;
    }
    public brsCSteal GetStealResult () {
        if (m_result == null  ||  !m_result.Interface(brsACTION_TYPE.brsACT_STEAL)) {
            return null;
        }

        return m_result as brsCSteal;
    }
    public brsCParamUp GetParamUpResult () {
        if (m_result == null  ||  !m_result.Interface(brsACTION_TYPE.brsACT_PARAM_UP)) {
            return null;
        }

        return m_result as brsCParamUp;
    }
    public brsCEtc GetEtcResult () {
        if (m_result == null  ||  !m_result.Interface(brsACTION_TYPE.brsACT_ETC)) {
            return null;
        }

        return m_result as brsCEtc;
    }
    
    public bool GetCounterFlag () {
        return m_CounterFlag;
    }
    public int GetCntActorInfoID () {
        return m_CntActorInfoID;
    }
    public int GetCntActorUnitID () {
        return m_CntActorUnitID;
    }
    public bool GetSpellReflect () {
        return m_SpellReflect;
    }

    public brsCTargetInfo GetBeforeInfo () {
        return m_BeforeInfo;
    }
    public brsCTargetInfo GetAfterInfo () {
        return m_AfterInfo;
    }
    public brsCTargetInfo GetActorInfo () {
        return m_ActorInfo;
    }
    public brsCTargetInfo GetCntActorInfo () {
        // Null until SetCntActorInfo is called, unlike the three info objects created with the
        // action.
        return m_CntActorInfo;
    }

    /// <summary>
    /// Returns the value last cached by CheckEffective. Before that call it is always false.
    /// </summary>
    public bool IsEffectiveAction () {
        return m_EffectiveFlag;
    }

    public int GetCauseItemNo () {
        return m_cause_itemno;
    }


    /////////////////////////////////////////////////////////////////////
    // 設定
    /////////////////////////////////////////////////////////////////////
    //!< アクションID&呼出回数
    public void SetActId_CallNum (ACTION_LIST_E act_id, int call) {
        m_act_id = act_id;
        m_act_call = call;
    }  
    
    /// <summary>
    /// Info IDs here and unit IDs in SetUnitID are kept separately. Setting one pair leaves the
    /// other at -1 unless it is also set.
    /// </summary>
    public void SetInfoID (int act_info_id, int tgt_info_id)    // 呼出ユニットID、ターゲットID
    {
        m_act_info_id = act_info_id;
        m_tgt_info_id = tgt_info_id;
    }
    public void SetUnitID (int act_u_id, int tgt_u_id) {        // 呼出ユニットID、ターゲットユニットID
        m_act_unit_id = act_u_id;
        m_tgt_unit_id = tgt_u_id;
    }

    /// <summary>
    /// The offset is stored next to the total, and GetTargetGroupOffset reads it back.
    /// </summary>
    public void SetTargetGroupNum (int total, int offset) {
        m_TargetGroupNum = total;
        m_TargetGroupOffset = offset;
    }
    public void SetGroupActNum (int total, int cnt) {
        m_GroupActNum = total;
        m_GroupActCnt = cnt;
    }
    public void SetCounterFlag (bool f) {
        m_CounterFlag = f;
    }
    public void SetSpellRelect (bool f) {
        m_SpellReflect = f;
    }
    public void SetCntActorInfoID (int i) {
        m_CntActorInfoID = i;
    }
    public void SetCntActorUnitID (int i) {
        m_CntActorUnitID = i;
    }

    public void SetCntActorInfo (brsCTargetInfo info) {
        m_CntActorInfo = info;
    }

    /// <summary>
    /// Matches any result whose Interface chain answers true for brsACT_STATUS. InitData has no
    /// case that creates a bare brsCStatus.
    /// </summary>
    public brsCStatus GetStatusResult ()
    {
        if (m_result == null  ||  !m_result.Interface(brsACTION_TYPE.brsACT_STATUS)) {
            return null;
        }
        return m_result as brsCStatus;
    }

    public void SetOdokasuReaction (THREATEN o) {
        m_threaten = o;
    }

    /// <summary>
    /// First argument goes to m_TeamTechCnt and the second to m_TeamTechNum. Swapping them at a
    /// call site swaps the two getters' results.
    /// </summary>
    public void SetTeamTechInfo (int cnt, int num) {
        m_TeamTechNum = num; m_TeamTechCnt = cnt;
    }

    // モジュールでは初期化されず
    public void InitData (brsACTION_TYPE type, mgCStack stack) {
        // Each listed type allocates its matching result class from the given stack and replaces
        // any previous m_result. Types with no case, such as brsACT_STATUS or brsACT_NOT, fall to
        // default. That leaves m_result unchanged: still null on a fresh action, or the earlier
        // result if InitData already ran.
        switch (type) {
        case brsACTION_TYPE.brsACT_DAMAGE:
            m_result = mg_memory.mg_new <brsCDamage>(stack);
            break;
        case brsACTION_TYPE.brsACT_ST_ONOFF:
            m_result = mg_memory.mg_new <brsCStatusOnOff>(stack);
            break;
        case brsACTION_TYPE.brsACT_ETC:     // なにもないアクションだが、本来はメッセージがだ出る
            m_result = mg_memory.mg_new <brsCEtc>(stack);
            break;
        case brsACTION_TYPE.brsACT_DEATH:
            m_result = mg_memory.mg_new <brsCDeath>(stack);
            break;
        case brsACTION_TYPE.brsACT_FAILED:
            m_result = mg_memory.mg_new <brsCFailed>(stack);
            break;
        case brsACTION_TYPE.brsACT_HEAL:
            m_result = mg_memory.mg_new <brsCHeal>(stack);
            break;
        case brsACTION_TYPE.brsACT_MP_DMG:
            m_result = mg_memory.mg_new <brsCMpDamage>(stack);
            break;
        case brsACTION_TYPE.brsACT_MP_HEAL:
            m_result = mg_memory.mg_new <brsCMpHeal>(stack);
            break;
        case brsACTION_TYPE.brsACT_TAME:
            m_result = mg_memory.mg_new <brsCTame>(stack);
            break;
        case brsACTION_TYPE.brsACT_REVIVAL:
            m_result = mg_memory.mg_new <brsCRevival>(stack);
            break;
        case brsACTION_TYPE.brsACT_CALL_FAMILY:
            m_result = mg_memory.mg_new <brsCCallFamily>(stack);
            break;
        case brsACTION_TYPE.brsACT_CALL_FRIEND:
            m_result = mg_memory.mg_new <brsCCallFriend>(stack);
            break;
        case brsACTION_TYPE.brsACT_METAMORPHOSE:
            m_result = mg_memory.mg_new <brsCMetamorphose>(stack);
            break;
        case brsACTION_TYPE.brsACT_NOACTION:
            m_result = mg_memory.mg_new <brsCNoAction>(stack);
            break;
        case brsACTION_TYPE.brsACT_NG:
            m_result = mg_memory.mg_new<brsCNG>(stack);
            break;
        case brsACTION_TYPE.brsACT_ESCAPE:
            m_result = mg_memory.mg_new<brsCEscape>(stack);
            break;
        case brsACTION_TYPE.brsACT_STEAL:
            m_result = mg_memory.mg_new<brsCSteal>(stack);
            break;
        case brsACTION_TYPE.brsACT_PARAM_UP:
            m_result = mg_memory.mg_new<brsCParamUp>(stack);
            break;
        // No allocation here, so GetActType keeps returning whatever was stored before.
        default:
            break;
        }
    }

    // 行動が何かしらの効果があったかチェック
    public bool CheckEffective () {
        // Caches the outcome of the != comparison between the before and after info so that
        // IsEffectiveAction can return it later without comparing again. Call this after both info
        // objects are filled, or the cached flag reflects partial data.
        m_EffectiveFlag = ( m_BeforeInfo != m_AfterInfo );
        return m_EffectiveFlag;
    }

    /// <summary>
    /// -1 from the constructor means no item caused the effect until this is called.
    /// </summary>
    public void SetCauseItemNo(int no) {
        m_cause_itemno = no;
    }
};
