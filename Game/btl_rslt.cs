/*
 * Defines the records a battle action produces: a snapshot of a target's HP, MP, stats and status
 * bits, plus result objects for damage, healing, MP changes, charging, status changes, death and
 * revival. Each result object tags itself with a brsACTION_TYPE. Code holding a brsCBase reads the
 * tag with GetType, or asks Interface whether the object is a given kind or one of its base kinds.
 * The static btl_rslt class keeps debug-output state (the last text in p_out, a line counter and a
 * show flag) and looks up character and item names, with a fixed fallback string when a lookup
 * fails.
 */
using System;

	/// <summary>
	/// Plain holder for one target's state; setters store what they are given without range checks,
	/// and HP, MP and action counts are written as current/max pairs.
	/// </summary>
	public class brsCTargetInfo : CppClass
	{
		/// <summary>
		/// The *Org fields and the m_SubStatus entries are not listed here but still start at 0,
		/// because C# zero-initialises fields and array elements.
		/// </summary>
		public brsCTargetInfo()
		{
			m_HP = 0;
			m_MaxHP = 0;
			m_Status = 0;
			m_IsDead = false;
			m_MP = 0;
			m_MaxMP = 0;
			m_Tame = 0;
			m_DefPts = 0;
			m_AgiPts = 0;
			m_StrPts = 0;
			m_StaPts = 0;
			m_WisPts = 0;
			m_ActionCntMax = 0;
			m_ActionCnt = 0;
		}
		public int GetHP() { return m_HP; }
		public int GetMaxHP() { return m_MaxHP; }
		public int GetMaxHPOrg() { return m_MaxHPOrg; }
		public int GetMP() { return m_MP; }
		public int GetMaxMP() { return m_MaxMP; }
		public int GetMaxMPOrg() { return m_MaxMPOrg; }
		public long GetStatus() { return m_Status; }
		/// <summary>
		/// The status id is mapped by monsterAI.convStatusToSubStatusType to an index into the
		/// two-slot m_SubStatus array, so any index outside 0..1 throws IndexOutOfRangeException.
		/// </summary>
		public ACTION_SUBSTATUS_E GetSubStatus(int st_id) { return m_SubStatus[dq_battle.monsterAI.convStatusToSubStatusType(st_id)]; }
		public int GetTame() { return m_Tame; }
		public int GetDefensePts() { return m_DefPts; }
		public int GetAgiPtsOrg() { return m_AgiPtsOrg; }
		public int GetAgilityPts() { return m_AgiPts; }
		public int GetStrPtsOrg() { return m_StrPtsOrg; }
		public int GetStrPts() { return m_StrPts; }

		public int GetStaPtsOrg() { return m_StaPtsOrg; }

		public int GetStaPts() { return m_StaPts; }
		public int GetWisPtsOrg() { return m_WisPtsOrg; }
		public int GetWisPts() { return m_WisPts; }
		public bool IsDead() { return m_IsDead; }
		public int GetActionCntMax() { return m_ActionCntMax; }
		public int GetActionCnt() { return m_ActionCnt; }

		/// <summary>
		/// The current value and its max are always written together; nothing here keeps m_HP
		/// within m_MaxHP.
		/// </summary>
		public void SetHP(int hp, int max_hp) { m_HP = hp; m_MaxHP = max_hp; }
		public void SetMaxHPOrg(int max_hp_org) { m_MaxHPOrg = max_hp_org; }
		public void SetMP(int mp, int max_mp) { m_MP = mp; m_MaxMP = max_mp; }
		public void SetMaxMPOrg(int max_mp_org) { m_MaxMPOrg = max_mp_org; }
		public void SetTame(int t) { m_Tame = t; }
		public void SetStatus(long st)
		{
			m_Status = st;
		}
		public void SetSubStatus(int st_id, ACTION_SUBSTATUS_E sub_st)
		{
			m_SubStatus[dq_battle.monsterAI.convStatusToSubStatusType(st_id)] = sub_st;
			return;
		}
		public void Dead() { m_IsDead = true; }
		public void SetDefPts(int def) { m_DefPts = def; }
		public void SetAgiPtsOrg(int agi_org) { m_AgiPtsOrg = agi_org; }
		public void SetAgiPts(int agi) { m_AgiPts = agi; }
		public void SetStrPtsOrg(int str_org) { m_StrPtsOrg = str_org; }
		public void SetStrPts(int s) { m_StrPts = s; }
		public void SetStaPtsOrg(int sta_org) { m_StaPtsOrg = sta_org; }
		public void SetStaPts(int s) { m_StaPts = s; }
		public void SetWisPtsOrg(int wis_org) { m_WisPtsOrg = wis_org; }
		public void SetWisPts(int w) { m_WisPts = w; }
		public void SetActionCnt(int cnt, int max) { m_ActionCnt = cnt; m_ActionCntMax = max; }

		// 比較演算子
		public static bool operator ==(brsCTargetInfo t1, brsCTargetInfo t2)
		{
			// A null on either side (a pointer test such as "add_top == null") compares the references.
			if(ReferenceEquals(t1, null) || ReferenceEquals(t2, null))	return ReferenceEquals(t1, t2);
			// Field-by-field value comparison that stops at the first difference; m_SubStatus,
			// m_ActionCnt and m_ActionCntMax are not compared, so two snapshots that differ only
			// there count as equal.
			if(t1.m_HP != t2.m_HP)					return false;
			if(t1.m_MaxHPOrg != t2.m_MaxHPOrg)		return false;
			if(t1.m_MaxHP != t2.m_MaxHP)			return false;
			if(t1.m_MP != t2.m_MP)					return false;
			if(t1.m_MaxMPOrg != t2.m_MaxMPOrg)		return false;
			if(t1.m_MaxMP != t2.m_MaxMP)			return false;
			if(t1.m_Tame != t2.m_Tame)				return false;
			if(t1.m_Status != t2.m_Status)			return false;
			if(t1.m_DefPts != t2.m_DefPts)			return false;
			if(t1.m_AgiPtsOrg != t2.m_AgiPtsOrg)	return false;
			if(t1.m_AgiPts != t2.m_AgiPts)			return false;
			if(t1.m_IsDead != t2.m_IsDead)			return false;
			if(t1.m_StrPtsOrg != t2.m_StrPtsOrg)	return false;
			if(t1.m_StrPts != t2.m_StrPts)			return false;
			if(t1.m_StaPtsOrg != t2.m_StaPtsOrg)	return false;
			if(t1.m_StaPts != t2.m_StaPts)			return false;
			if(t1.m_WisPtsOrg != t2.m_WisPtsOrg)	return false;
			if(t1.m_WisPts != t2.m_WisPts)			return false;
			
			return true;
		}

		/// <summary>
		/// Defined through ==, so the null rule and the skipped fields apply here too.
		/// </summary>
		public static bool operator !=(brsCTargetInfo t1, brsCTargetInfo t2)
		{
			return !(t1 == t2);
		}

		#region // ---- メンバー変数 ----

		protected int m_HP;		// 現在大世界体力 [btl_stat:get_nowhp]
		protected int m_MaxHPOrg;	// 戦闘終了後の大世界体力
		protected int m_MaxHP;	// 戦闘開始前の大世界体力
		protected int m_MP;		// 現在MP [btl_stat:get_nowmp]s
		protected int m_MaxMPOrg;	// 戦闘終了後のMP
		protected int m_MaxMP;	// 戦闘開始前のMP
		protected ACTION_SUBSTATUS_E[] m_SubStatus = new ACTION_SUBSTATUS_E[2];      // サブ状態
		protected long m_Status;	// 状態
		protected int m_DefPts;	// 防御力 [btl_buf:get_defense]
		protected int m_AgiPtsOrg;	// 素早さ [btl_buf:get_agility] の基礎値反映済み（基礎値を含んだ状態で最大１６０〜１８０くらい）[注：btl_result.cの引数名と使い方に、とてもわかり難い記述]
		protected int m_AgiPts;	// 素早さ [btl_buf:get_agility] の計算式の全部適用済み（計算式を通した状態で最大６４０くらい）[注：btl_result.cの引数名と使い方に、とてもわかり難い記述]
		protected int m_StrPtsOrg;	// 力[btl_buf:get_strength] の基礎値反映済み（基礎値を含んだ状態で最大１６０〜１８０くらい）[注：btl_result.cの引数名と使い方に、とてもわかり難い記述]
		protected int m_StrPts;	// 力 [btl_buf:get_strength] の計算式の全部適用済み（計算式を通した状態で最大６４０くらい）[注：btl_result.cの引数名と使い方に、とてもわかり難い記述]
		protected int m_StaPtsOrg;	// 体力[btl_buf:get_stamina] の基礎値反映済み（基礎値を含んだ状態で最大１６０〜１８０くらい）[注：btl_result.cの引数名と使い方に、とてもわかり難い記述]
		protected int m_StaPts;	// 体力 [btl_buf:get_stamina] の計算式の全部適用済み（計算式を通した状態で最大６４０くらい）[注：btl_result.cの引数名と使い方に、とてもわかり難い記述]
		protected int m_WisPtsOrg;	// 知力[btl_buf:get_wisdom] の基礎値反映済み（基礎値を含んだ状態で最大１６０〜１８０くらい）[注：btl_result.cの引数名と使い方に、とてもわかり難い記述]
		protected int m_WisPts;	// 知力 [btl_buf:get_wisdom] の計算式の全部適用済み（計算式を通した状態で最大６４０くらい）[注：btl_result.cの引数名と使い方に、とてもわかり難い記述]
		protected int m_Tame;		// ためカウント [btl_buf:get_tame]
		protected bool m_IsDead;	// 生死 [btl_stat:IsDarkStatus]
		/// <summary>
		/// Set together with m_ActionCntMax by SetActionCnt, and left out of the == comparison.
		/// </summary>
		protected int m_ActionCnt;
		protected int m_ActionCntMax;

		#endregion
	}

	public class brsCBase : CppClass
	{
		public brsCBase() { }
		/// <summary>
		/// This GetType has the same signature as object.GetType and hides it. The brsACTION_TYPE
		/// tag comes back only when the call is made through brsCBase or a subclass; through an
		/// object reference the CLR type is returned instead.
		/// </summary>
		public virtual brsACTION_TYPE GetType() { return brsACTION_TYPE.brsACT_NOT; }
		/// <summary>
		/// Each subclass returns true for its own tag and otherwise defers to its base, so
		/// Interface answers for the whole chain: a brsCDamage gives true for brsACT_DAMAGE,
		/// brsACT_VALUE and brsACT_NOT, and false for brsACT_HEAL.
		/// </summary>
		public virtual bool Interface(brsACTION_TYPE type) { return (type == brsACTION_TYPE.brsACT_NOT); }
	};

	public class brsCValue : brsCBase
	{
		public brsCValue()
		{
			m_Value = 0;
			m_ValueResult = 0;
		}
		public int  GetValue() 
		{
			return m_Value;
		}
		/// <summary>
		/// Reads the same field as GetValue.
		/// </summary>
		public int  GetOrignValue() 
		{ 
			return m_Value;
		}

		public int GetResultValue() 
		{
			return m_ValueResult;
		}

		/// <summary>
		/// Sets both values, so the result equals the origin until SetResultValue changes it, and
		/// calling this after SetResultValue discards the result. Example: SetOriginValue(30) then
		/// SetResultValue(24) leaves origin 30 and result 24.
		/// </summary>
		public void SetOriginValue(int v) 
		{
			m_Value = m_ValueResult = v;
		}

		public void SetResultValue(int v) 
		{ 
			m_ValueResult = v;
		}

		public override brsACTION_TYPE GetType() { return brsACTION_TYPE.brsACT_VALUE; }
		public override bool Interface(brsACTION_TYPE type) { return (type == brsACTION_TYPE.brsACT_VALUE) ? true : base.Interface(type); }

		#region // ---- メンバー変数 ----

		protected int m_Value;
		protected int m_ValueResult;

		#endregion
	};

	/// <summary>
	/// Adds per-hit flags to the value pair; every flag starts false and m_clr_status starts at 0
	/// until a setter runs.
	/// </summary>
	public class brsCDamage : brsCValue
	{
		public brsCDamage()
		{
			m_clr_status = 0;
			m_recover_sleep = false;
			m_kaishin = false;
			m_reflect = false;
            m_ReserveDmg = false;
		}

		public bool	GetKaishinFlag() 
		{
			return m_kaishin;
		}

		public bool	IsRecoverSleep() 
		{ 
			return m_recover_sleep;
		}

		public bool	IsDmgReflect() 
		{
			return m_reflect;
		}

        public bool IsReserveDmg()
        {
            return m_ReserveDmg;
        }

        public long	GetClrStatus() 
		{
			return m_clr_status;
		}
		
		public void SetKaishinFlag(bool f) 
		{
			m_kaishin = f;
		}

		public void SetRecoverSleep(bool f) 
		{
			m_recover_sleep = f;
		}

		public void SetClrStatus(long s) 
		{
			m_clr_status = s;
		}

		public void SetDmgReflect(bool f) 
		{
			m_reflect = f;
		}

        public void SetReserveDmg(bool f)
        {
            m_ReserveDmg = f;
        }

		public override brsACTION_TYPE GetType() { return brsACTION_TYPE.brsACT_DAMAGE; }
		public override bool Interface(brsACTION_TYPE type) { return (type == brsACTION_TYPE.brsACT_DAMAGE) ? true : base.Interface(type); }

		#region // ---- メンバー変数 ----
		// 戦闘結果（ダメージ）
		protected bool m_kaishin;		// 会心の一撃フラグ
		protected bool m_recover_sleep;
		protected bool m_reflect;
        protected bool m_ReserveDmg;

		protected long m_clr_status;	// ダメージによって解消される状態異常

		#endregion

	};

	/// <summary>
	/// brsCHeal, brsCMpDamage and brsCMpHeal add nothing but their tag; their amounts live in the
	/// inherited origin/result pair.
	/// </summary>
	public class brsCHeal : brsCValue
	{
		public override brsACTION_TYPE GetType() { return brsACTION_TYPE.brsACT_HEAL; }
		public override bool Interface(brsACTION_TYPE type) { return (type == brsACTION_TYPE.brsACT_HEAL) ? true : base.Interface(type); }
	};

	public class brsCMpDamage : brsCValue
	{
		public override brsACTION_TYPE GetType() { return brsACTION_TYPE.brsACT_MP_DMG; }
		public override bool Interface(brsACTION_TYPE type) { return (type == brsACTION_TYPE.brsACT_MP_DMG) ? true : base.Interface(type); }
	};

	public class brsCMpHeal : brsCValue
	{
		public override brsACTION_TYPE GetType() { return brsACTION_TYPE.brsACT_MP_HEAL; }
		public override bool Interface(brsACTION_TYPE type) { return (type == brsACTION_TYPE.brsACT_MP_HEAL) ? true : base.Interface(type); }
	};

	public class brsCTame : brsCValue
	{
		public const int TAME_RESET = -9999999;
		public enum SUPER_HIGH_TENSION
		{
			NONE			= 0			// 通常
			, ON			= 1			// 超テンションON
			, ALREADY		= 2			// 通常→超テンション
			, OFF			= 3			// 超テンションOFF
		};

		/// <summary>
		/// Starts in SUPER_HIGH_TENSION.NONE with both failure flags cleared and both amounts at 0.
		/// </summary>
		public brsCTame()
		{
			m_effective_tame = 0;
			m_tension_vol = 0;
			m_sh_tension_status = SUPER_HIGH_TENSION.NONE;
			m_tame_fail = false;
			m_status_fail = false;
		}

		public bool		GetTameFailFlag() { return m_tame_fail; }
		public bool		GetTameStatusFailFlag() { return m_status_fail; }
		public int		GetEffectiveTame() { return m_effective_tame; }
		public int		GetTensionVolume() { return m_tension_vol; }
		public SUPER_HIGH_TENSION	GetSHTensionStatus() { return m_sh_tension_status; }
		public void		SetEffectiveTame(int val) { m_effective_tame = val; }
		public void		SetTensionVolume(int val) { m_tension_vol = val; }
		public void		SetSHTensionStatus(SUPER_HIGH_TENSION val) { m_sh_tension_status = val; }
		public void		SetTameFailFlag(bool f) { m_tame_fail = f; }
		public void		SetTameStatusFailFlag(bool f) { m_status_fail = f; }

		public override brsACTION_TYPE GetType() { return brsACTION_TYPE.brsACT_TAME; }
		public override bool Interface(brsACTION_TYPE type) { return (type == brsACTION_TYPE.brsACT_TAME) ? true : base.Interface(type); }

		#region // ---- メンバー変数 ----

		/// <summary>
		/// m_tame_fail and m_status_fail are separate flags with separate setters; setting one
		/// leaves the other unchanged.
		/// </summary>
		protected bool m_tame_fail;
		protected int m_effective_tame;	// 実際に溜まった量(ので、ログに出す)
		protected int m_tension_vol;
		protected bool m_status_fail;
		protected SUPER_HIGH_TENSION	m_sh_tension_status;

		#endregion

	};

	/// <summary>
	/// Records the outcome of a status-changing effect: which effect, whether it succeeded and at
	/// what chance, which status bits were set or cleared, and defense/agility changes both as a
	/// percentage and as a value difference.
	/// </summary>
	public class brsCStatus : brsCBase
	{
		public brsCStatus()
		{
			m_StatusOn = 0;
			m_StatusOff = 0;
			m_effectType = ACTION_EFFECT_E.NULL;
			m_Success = false;
			m_Prob = 0f;
			m_sub_effect = ACTION_SUBEFFECT_E.NULL;
			m_ChgDefPer = 0;
			m_ChgAgiPer = 0;
			m_ChgDef = 0;
			m_ChgAgi = 0;
		}

		public ACTION_EFFECT_E GetEffectType() 
		{
			return m_effectType;
		}

		public ACTION_SUBEFFECT_E GetSubEffect() 
		{ 
			return m_sub_effect; 
		}

		public bool Success() 
		{ 
			return m_Success; 
		}

		public float GetProb() 
		{ 
			return m_Prob;
		}

		public long GetStatusOnFlag() 
		{ 
			return m_StatusOn;
		}

		public long GetStatusOffFlag() 
		{ 
			return m_StatusOff;
		}

		public int GetChgDef() 
		{ 
			return m_ChgDef;
		}

		public int GetChgAgi() 
		{ 
			return m_ChgAgi;
		}
		public int GetChgDefPer() 
		{ 
			return m_ChgDefPer; 
		}

		public int GetChgAgiPer() 
		{ 
			return m_ChgAgiPer;
		}
	
		/// <summary>
		/// The sub-effect defaults to NULL, so a one-argument call also clears any sub-effect
		/// stored earlier.
		/// </summary>
		public void SetEffectInfo(ACTION_EFFECT_E eff_type, ACTION_SUBEFFECT_E sub_eff = ACTION_SUBEFFECT_E.NULL) 
		{
			m_effectType = eff_type;
			m_sub_effect = sub_eff;
		}

		/// <summary>
		/// Success and chance are stored as a pair; leaving prob out records 0 even when flag is
		/// true.
		/// </summary>
		public void SetResult(bool flag, float prob = 0f)
		{
			m_Success = flag;
			m_Prob = prob;
		}

		/// <summary>
		/// Stores the whole bit mask, replacing earlier bits rather than OR-ing new ones in;
		/// SetOffStatus behaves the same way.
		/// </summary>
		public void SetOnStatus(long on) 
		{
			m_StatusOn = on;
		}

		public void SetOffStatus(long off) 
		{
			m_StatusOff = off;
		}

		public void SetChgDefPer(int per) 
		{ 
			m_ChgDefPer = per;
		}

		public void SetChgAgiPer(int per) 
		{ 
			m_ChgAgiPer = per;
		}

		public void SetChgDef(int chg) 
		{ 
			m_ChgDef = chg;
		}

		public void SetChgAgi(int chg) 
		{ 
			m_ChgAgi = chg;
		}

		public override brsACTION_TYPE GetType() { return brsACTION_TYPE.brsACT_STATUS; }
		public override bool Interface(brsACTION_TYPE type) { return (type == brsACTION_TYPE.brsACT_STATUS) ? true : base.Interface(type); }

		#region // ---- メンバー変数 ----

		protected ACTION_EFFECT_E m_effectType;    // 名前にTypeをつけると型の名前っぽくて紛らわしい . 実態は効果の種類 . 
		protected ACTION_SUBEFFECT_E m_sub_effect;    // 副次効果．実体は，連撃，みがわり，なかよくおいで，しんかい，etc... [注：btl_result.cの引数名と使い方に、とてもわかり難い記述]
		protected bool m_Success;    // 成功フラグ
		protected float m_Prob;    // 成功率
		protected long m_StatusOn;    // 付与された状態 BIT列 [注：btl_result.cの引数名と使い方に、とてもわかり難い記述]
		protected long m_StatusOff;   // 効果解除された状態 BIT列
		protected int m_ChgDefPer;    // 防御力の変化率（a%→b%）のa
		protected int m_ChgAgiPer;    // 素早さの変化率（a%→b%）のa
		protected int m_ChgDef;    // 防御力の変化値（a→b）の差分 b-a
		protected int m_ChgAgi;    // 素早さの変化値（a→b）の差分 b-a 
		#endregion
	};

	public class brsCStatusOnOff : brsCStatus
	{
		public override brsACTION_TYPE GetType() { return brsACTION_TYPE.brsACT_ST_ONOFF; }
		public override bool Interface(brsACTION_TYPE type) { return (type == brsACTION_TYPE.brsACT_ST_ONOFF) ? true : base.Interface(type); }
	};

	public class brsCDeath : brsCStatus
	{
		/// <summary>
		/// m_zibaku starts false and changes only through SetZibakuFlag.
		/// </summary>
		public brsCDeath() { m_zibaku = false; }
		public bool GetZibakuFlag() { return m_zibaku; }
		public void SetZibakuFlag(bool f) { m_zibaku = f; }

		public override brsACTION_TYPE GetType() { return brsACTION_TYPE.brsACT_DEATH; }
		public override bool Interface(brsACTION_TYPE type) { return (type == brsACTION_TYPE.brsACT_DEATH) ? true : base.Interface(type); }

		#region // ---- メンバー変数 ----

		protected bool m_zibaku;	// 自爆

		#endregion
	};

	public class brsCRevival : brsCStatus
	{
        /// <summary>
        /// m_HpRate starts at 1.0, so a revival whose rate is never set carries the full rate.
        /// </summary>
        public brsCRevival() 
        { 
            m_HpRate = 1.0f;
            m_TargetIsAlive = false;
        }

		public float GetHealHpRate() 
		{ 
			return m_HpRate;
		}

		public bool TargetIsAlive() 
		{ 
			return m_TargetIsAlive;
		}

		public void SetHealHpRate(float rate) 
		{ 
			m_HpRate = rate;
		}

		public void SetTargetAlive(bool f)
		{
			m_TargetIsAlive = f;
		}

		public override brsACTION_TYPE GetType() { return brsACTION_TYPE.brsACT_REVIVAL; }
		public override bool Interface(brsACTION_TYPE type) { return (type == brsACTION_TYPE.brsACT_REVIVAL) ? true : base.Interface(type); }

		#region // ---- メンバー変数 ----

		protected float m_HpRate;   // 回復割合
		protected bool m_TargetIsAlive;	// 生死

		#endregion		
	};

    public static class btl_rslt
    {
        #region // ---- デバッグ関係 ----

        static public float s_now_linef = 0;	// 現在行数（実数）

        static public bool s_show_txt = false;	// 結果ウインドウ表示移行フラグ
        /// <summary>
        /// Holds only the latest string from output_text; brsInitDrawResultText empties it and
        /// brsDelDrawResultText sets it to null.
        /// </summary>
        static public string p_out;
        static public bool debug_print_flag;
        /// <summary>
        /// Swaps in the new flag and returns the previous one, so a caller can restore it later:
        /// with the flag true, brsDebugPrintEnable(false) returns true.
        /// </summary>
        static public bool brsDebugPrintEnable(bool flag)
        {
            bool res = debug_print_flag;

            debug_print_flag = flag;

            return res;
        }

        static public void output_text(string str)
        {
            // Replaces rather than appends, so p_out holds only the last string passed.
            p_out = str;
        }

        static public void brsPrintf(string str)
        {
      	}
    
        static public void brsPrintfCheck(string str)
        {
        }
    
        static public void print_status(long status)
        {
        	return;
    	}
    
        static public void get_chara_name(int scene_id, out string name)
        {
            name = null;    // definite assignment: the && below goes through CppClass's bool conversion
            // If the scene id has no character, chara_info tests false in the && below and the
            // fallback string is used.
            BTL_CHARA_INFO chara_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);

            // Both the lookup and the name call must succeed; a false return from GetBtlCharaName
            // also lands in the fallback branch, which overwrites whatever name it wrote.
            if (chara_info && btl_mess.GetBtlCharaName(chara_info.unit_id, out name, chara_info.IsSide()))
            {   // モンスターだったら
                if (chara_info.monster_sub_id > 0)
                {
                    string tmp = String.Empty;
                    // Sub ids count from 1, so id 1 appends 'A' and id 3 appends 'C'; an id of 0
                    // or less appends nothing.
                    tmp += (char)('A' + chara_info.monster_sub_id - 1);
                    name += tmp;
                }
            }
            else
            {   // ごめん、確認のしようがない
                name = "ぬるぽ";
            }
        }

        static public void get_item_name(int cause_item, out string name)
        {
            string item_name = String.Empty;
            // A null or empty name from the item table is replaced by the same fallback string
            // that get_chara_name uses.
            itemdata.GetItemNameString(cause_item, ref item_name);
            name = (string.IsNullOrEmpty(item_name)) ? "ぬるぽ" : item_name;
        }

		static public void brsInitDrawResultText(string out_text, int txt_size)
        {
	        // p_out becomes an empty string rather than null, unlike after brsDelDrawResultText,
	        // and the line counter and show flag restart from 0 and false.
	        p_out = String.Empty;
            s_now_linef = 0;

            s_show_txt = false;
        }

        static public void brsDelDrawResultText()
        {
	        // Leaves p_out null, unlike the empty string set by brsInitDrawResultText, so code
	        // reading p_out after this call sees null.
	        p_out = null;
        }

        #endregion
    };
