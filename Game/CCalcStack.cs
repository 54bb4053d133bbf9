/*
 * Evaluates a player-AI condition, written as a postfix token array, on a 32-slot value stack and
 * returns the bottom stack slot as the answer. Calc resets all state and records the actor, the
 * target, the candidate list and an optional action result. It then feeds each token to CalcToken:
 * numbers are pushed, operators pop one or two operands into val1/val2 and push tmp, and function
 * tokens are routed by ID range to one of four delegate tables that read battle state. SENTENCE
 * tokens repeat a span of tokens for each party or enemy character by rewinding calcdata_read.
 * Character getters read m_pGetCharInfo, and result getters read the brsC* parts cached from the
 * action result.
 */
using UnityEngine;

public class CCalcStack
{
	// param
	public VARIANT_DATA val1 = new VARIANT_DATA();
	public VARIANT_DATA val2 = new VARIANT_DATA();
	public VARIANT_DATA tmp = new VARIANT_DATA();
	/// <summary>
	/// Number of filled slots, which is also the index the next Push writes to. It stays between 0
	/// and CALC_STACK_SIZE (32).
	/// </summary>
	public int stack_num;
	public const int DQ_PLAYERAI_PROGRESS_ACTION = 1;
	public const int DQ_PLAYERAI_PROGRESS_ADDLIST = 2;
	public const int DQ_PLAYERAI_PROGRESS_SELECT = 3;
	public const int CALC_STACK_SIZE = 32;
	/// <summary>
	/// Fixed 32-slot evaluation stack. Push writes into the existing slot object through Copy
	/// rather than replacing the slot reference. Init calls ZeroClear on every entry, so each slot
	/// has to hold an object before the first Calc.
	/// </summary>
	public VARIANT_DATA[] stack = mg_memory.NEW_TABLE<VARIANT_DATA>(null, CALC_STACK_SIZE);
	/// <summary>
	/// calcdata is the token program of the current Calc call. calcdata_size is how many of its
	/// entries are run, which can be fewer than the array length. calcdata_read is the cursor that
	/// Calc's loop advances and that SentenceCheck rewinds to repeat a sentence body.
	/// </summary>
	public VARIANT_DATA[] calcdata;
	public int calcdata_size;
	public int calcdata_read;
	/// <summary>
	/// Optional simulated action result. When it is set, Calc caches its before/after target info
	/// and each effect-specific part below. A null part means that effect is absent, and the result
	/// getters read that as 0.
	/// </summary>
	public brsCAction result;
	public brsCDamage dmg_rslt;
	public brsCHeal heal_rslt;
	public brsCMpDamage mpdmg_rslt;
	public brsCMpHeal mpheal_rslt;
	public brsCTame tame_rslt;
	public brsCStatusOnOff stsonoff_rslt;
	public brsCDeath death_rslt;
	public brsCRevival rev_rslt;
	public brsCTargetInfo b_info;
	public brsCTargetInfo a_info;
	/// <summary>
	/// m_action_char_list is where PARTY and ENEMY sentences start their search. pActChar is the
	/// acting character and pTargetChar the target. pGetValChar is the character whose values
	/// function tokens currently read; sentences move it, and when a sentence ends it is reset to
	/// pTargetChar.
	/// </summary>
	public ACTION_CHAR_LIST m_action_char_list;
	public ACTION_CHAR_LIST pActChar;
	public ACTION_CHAR_LIST pTargetChar;
	public ACTION_CHAR_LIST pGetValChar;
	/// <summary>
	/// Sizes of the dispatch tables below. Each Call*Func builds an array of exactly this many
	/// delegates, indexed by a token-ID offset. Adding an entry means changing the constant and
	/// keeping the list order aligned with the offsets used by the GetValueInfo* methods.
	/// </summary>
	public const int AI_OPERATOR_NUM = 15;
	public const int AI_INFO_VALUE_NUM = 11;
	public const int AI_PARAM_VALUE_NUM = 15;
	public const int AI_PARAM_STATE_NUM = 31;
	public const int AI_RESULT_VALUE_NUM = 35;
	
	/// <summary>
	/// calcfunc operators take no arguments and work only through val1, val2 and tmp. getfunc
	/// readers return a VARIANT_DATA, or null when the value is not available; CalcToken turns null
	/// into integer 0.
	/// </summary>
	public delegate void calcfunc();
	public delegate VARIANT_DATA getfunc();

	/// <summary>
	/// Sentence loop state. sentence_mode is NONE outside a sentence and otherwise names the kind
	/// of loop in progress. sentence_start is the calcdata index of the opening SENTENCE token.
	/// sentence_count counts the passes of the body whose result was non-zero.
	/// </summary>
	public AI_DATA_SENTENCE sentence_mode;
    public int sentence_start;
    public int sentence_count;
    /// <summary>
    /// m_pGetCharInfo is the character read by the parameter and state getters, and GetFunctionData
    /// refreshes it before every function token. m_ValueID holds the ID of the token being
    /// processed; the GetValueInfo* methods derive table indexes from it, and every getter prints
    /// it in its log line.
    /// </summary>
    public BTL_CHARA_INFO m_pGetCharInfo;
    public int m_ValueID;
    /// <summary>
    /// Static, so shared by all instances, and nothing in this class assigns them. Several result
    /// getters compare the result's action ID with normal_action_id. ai_used_mp is what the
    /// ACTIONMP getters return.
    /// </summary>
    public static ACTION_LIST_E normal_action_id;
    public static int ai_used_mp;

    /// <summary>
    /// Maps id (the token ID minus 11, computed in GetValueInfo) to one of 11 battle-wide readers:
    /// counts, random values, attack maxima and the event flag. None of them reads m_pGetCharInfo.
    /// The delegate array is rebuilt on every call. Debug.Assert only checks the upper bound, and a
    /// negative id would throw IndexOutOfRangeException, so callers range-check before calling.
    /// </summary>
    public VARIANT_DATA CallInfoFunc(int id)
	{
		getfunc[] func = new getfunc[AI_INFO_VALUE_NUM]{
			this._PLAYERAI_VALUE_PLAYER_NUM_DEAD,
			this._PLAYERAI_VALUE_PLAYER_NUM_ALIVE,
			this._PLAYERAI_VALUE_PLAYER_NUM,
			this._PLAYERAI_VALUE_ENEMY_NUM_ALIVE,
			this._PLAYERAI_VALUE_RAND,
			this._PLAYERAI_VALUE_RAND_ACTION,
			this._PLAYERAI_VALUE_PLAYER_MAX_ATTACK,
			this._PLAYERAI_VALUE_ACTOR_ATTACK,
			this._PLAYERAI_VALUE_ENEMY_MAX_ATTACK,
			this._PLAYERAI_VALUE_ENEMY_MAX_DEFFENCE,
			this._PLAYERAI_VALUE_EVENT
		};
		
		Debug.Assert(id < AI_INFO_VALUE_NUM);
        
        return func[id]();
	}
	
	/// <summary>
	/// Index is the token ID minus 201. For example, token 205 gives index 4 and returns the
	/// current strength of m_pGetCharInfo through _PLAYERAI_VALUE_ATTACK. Indexes 11 (KYOUHU) and
	/// 14 (STAT_REGIST_ACT) return null, so tokens 212 and 215 push integer 0.
	/// </summary>
	public VARIANT_DATA CallParamFunc(int id)
	{
		getfunc[] func = new getfunc[AI_PARAM_VALUE_NUM]{
			this._PLAYERAI_VALUE_HP, 
			this._PLAYERAI_VALUE_MAXHP, 
			this._PLAYERAI_VALUE_MP, 
			this._PLAYERAI_VALUE_MAXMP, 
			this._PLAYERAI_VALUE_ATTACK, 
			this._PLAYERAI_VALUE_ATTACK_DEF,
			this._PLAYERAI_VALUE_DEFFENCE, 
			this._PLAYERAI_VALUE_DEFFENCE_DEF, 
			this._PLAYERAI_VALUE_STATE_LOW, 
			this._PLAYERAI_VALUE_TAME, 
			this._PLAYERAI_VALUE_UNITID, 
			this._PLAYERAI_VALUE_KYOUHU, 
			this._PLAYERAI_VALUE_STAT_REGIST_TENSYON_RATE, 
			this._PLAYERAI_VALUE_STAT_REGIST_TENSYON, 
			this._PLAYERAI_VALUE_STAT_REGIST_ACT
		};

		Debug.Assert(id < AI_PARAM_VALUE_NUM);
		
		return func[id]();
	}
	
	/// <summary>
	/// Index is the token ID minus 301, so token 301 reads MOUDOKU and token 305 reads FUBAHA. Most
	/// entries return 1 or 0 for a yes/no test on m_pGetCharInfo. Indexes 17 and 18 both point at
	/// STATE_DUMMY, so tokens 318 and 319 return null and push integer 0.
	/// </summary>
	public VARIANT_DATA CallStateParamFunc(int id)
	{
		getfunc[] func = new getfunc[AI_PARAM_STATE_NUM]{
			this._PLAYERAI_VALUE_MOUDOKU,
			this._PLAYERAI_VALUE_MAHI,
			this._PLAYERAI_VALUE_NEMURI,
			this._PLAYERAI_VALUE_KONRAN,
			this._PLAYERAI_VALUE_FUBAHA,
			this._PLAYERAI_VALUE_MAHOTON,
			this._PLAYERAI_VALUE_MANUSA,
			this._PLAYERAI_VALUE_PATH1,
			this._PLAYERAI_VALUE_BAIKIRUTO,
			this._PLAYERAI_VALUE_SUKARA,
			this._PLAYERAI_VALUE_RUKANI,
			this._PLAYERAI_VALUE_USE_DANCE,
			this._PLAYERAI_VALUE_NOTDANCE,
			this._PLAYERAI_VALUE_USE_FIRE_S,
			this._PLAYERAI_VALUE_STATE_FIRE_S,
			this._PLAYERAI_VALUE_USE_ICE_S,
			this._PLAYERAI_VALUE_STATE_ICE_S,
			this._PLAYERAI_VALUE_STATE_DUMMY,
			this._PLAYERAI_VALUE_STATE_DUMMY,
			this._PLAYERAI_VALUE_NOT_MOVE,
			this._PLAYERAI_VALUE_USEFIRE,
			this._PLAYERAI_VALUE_USEMASIC,
			this._PLAYERAI_VALUE_USEATTACK,
			this._PLAYERAI_VALUE_USEHEAL,
			this._PLAYERAI_VALUE_USEREVIVE,
			this._PLAYERAI_VALUE_TENSION_MAX,
			this._PLAYERAI_VALUE_TENSION_HIGH_IPPO,
			this._PLAYERAI_VALUE_TENSION_SUPER,
			this._PLAYERAI_VALUE_TENSION_LEVEL,
			this._PLAYERAI_VALUE_POISON,
			this._PLAYERAI_VALUE_USE_ITETHUKUHADOU
		};

		Debug.Assert(id < AI_PARAM_STATE_NUM);

		return func[id]();
	}
	
	/// <summary>
	/// Index is the token ID minus 501; for example, 502 reaches _PLAYERAI_VALUE_RESULT_DMG. Every
	/// entry can assume result, b_info and a_info are set, because GetValueInfoActionResult only
	/// dispatches when result exists, and Calc clears result if either info is missing.
	/// </summary>
	public VARIANT_DATA CallResultFunc(int id)
	{
		getfunc[] func = new getfunc[AI_RESULT_VALUE_NUM]{ 
			this._PLAYERAI_VALUE_HITRATE, 
			this._PLAYERAI_VALUE_RESULT_DMG, 
			this._PLAYERAI_VALUE_RESULT_RMG_RATE, 
			this._PLAYERAI_VALUE_RESULT_KILL, 
			this._PLAYERAI_VALUE_RESULT_DEATH, 
			this._PLAYERAI_VALUE_RESULT_HEAL, 
			this._PLAYERAI_VALUE_RESULT_HEAL_RATE, 
			this._PLAYERAI_VALUE_RESULT_REVIVE, 
			this._PLAYERAI_VALUE_RESULT_REVIVE_HP_RATE, 
			this._PLAYERAI_VALUE_ADDSTATE, 
			this._PLAYERAI_VALUE_SUBSTATE, 
			this._PLAYERAI_VALUE_RESULT_MP_DMG, 
			this._PLAYERAI_VALUE_RESULT_MP_HEAL, 
			this._PLAYERAI_VALUE_ACTIONMP, 
			this._PLAYERAI_VALUE_ACTIONMP_S, 
			this._PLAYERAI_VALUE_RESULT_DEF_HENKA,
			this._PLAYERAI_VALUE_RESULT_AGI_HENKA, 
			this._PLAYERAI_VALUE_RESULT_DEF_HENKA_RATE, 
			this._PLAYERAI_VALUE_RESULT_AGI_HENKA_RATE, 
			this._PLAYERAI_VALUE_RESULT_TAME_HENKA, 
			this._PLAYERAI_VALUE_RESULT_SUPERHIGHTENSION, 
			this._PLAYERAI_VALUE_RESULT_HP, 
			this._PLAYERAI_VALUE_RESULT_HP_RATE, 
			this._PLAYERAI_VALUE_RESULT_MP, 
			this._PLAYERAI_VALUE_RESULT_MP_RATE, 
			this._PLAYERAI_VALUE_RESULT_STATE_LOW, 
			this._PLAYERAI_VALUE_RESULT_STATE_HIGH, 
			this._PLAYERAI_VALUE_RESULT_TAME, 
			this._PLAYERAI_VALUE_RESULT_DEF, 
			this._PLAYERAI_VALUE_RESULT_AGI,
			this._PLAYERAI_VALUE_RESULT_JIBAKU, 
			this._PLAYERAI_VALUE_ACTION_NORMAL, 
			this._PLAYERAI_VALUE_ACTION_ID, 
			this._PLAYERAI_VALUE_ACTION_HISTORY, 
			this._PLAYERAI_VALUE_RESULT_MAX_KILL
		};

		Debug.Assert(id < AI_RESULT_VALUE_NUM);

		return func[id]();
	}
	
	/// <summary>
	/// The table is indexed directly by the raw AI_DATA_OPERATOR value, so the list order has to
	/// match the enum's numeric values one for one.
	/// </summary>
	public void CallCalcFunc(int id)
	{
		calcfunc[] func = new calcfunc[AI_OPERATOR_NUM]{
			this.CalcDummy, 
			this.CalcADD, 
			this.CalcSUB, 
			this.CalcMUL, 
			this.CalcDIV, 
			this.CalcAND, 
			this.CalcOR, 
			this.CalcXOR, 
			this.CalcLESSEQ, 
			this.CalcLESS, 
			this.CalcMOREEQ, 
			this.CalcMORE, 
			this.CalcEQ, 
			this.CalcNOT, 
			this.CalcPERCENT
		};
		
		Debug.Assert(id < AI_OPERATOR_NUM);
		
		func[id]();
	}
	
	/// <summary>
	/// Resets every field that Calc relies on, so nothing from the previous evaluation on this
	/// instance leaks into the next. Stack slots are zero-cleared in place, not reallocated. The
	/// static normal_action_id and ai_used_mp are left untouched.
	/// </summary>
	void Init()
	{
		val1.ZeroClear();
		val2.ZeroClear();
		tmp.ZeroClear();
		
		stack_num = 0;
		for (int i = 0; i < stack.Length; i++)
		{
			stack[i].ZeroClear();
		}

		calcdata = null;
		calcdata_size = 0;
		calcdata_read = 0;
		result = null;
		dmg_rslt = null;
		heal_rslt = null;
		mpdmg_rslt = null;
		mpheal_rslt = null;
		tame_rslt = null;
		stsonoff_rslt = null;
		death_rslt = null;
		rev_rslt = null;
		b_info = null;
		a_info = null;
		m_action_char_list = null;
		pActChar = null;
		pTargetChar = null;
		pGetValChar = null;
		sentence_mode = AI_DATA_SENTENCE.NONE;
		sentence_start = 0;
		sentence_count = 0;
		m_pGetCharInfo = null;
		m_ValueID = 0;
	}

	/// <summary>
	/// When all 32 slots are full, returns false and writes nothing. Otherwise copies val into the
	/// next slot, so the caller's object is not stored. Several callers ignore the return value,
	/// and then an overflowing value is silently dropped.
	/// </summary>
	public bool Push(VARIANT_DATA val)
	{
		if (stack_num >= CALC_STACK_SIZE) {
            return false;
        }
        stack[stack_num].Copy(val);
        stack_num++;
        return true;
	}

	/// <summary>
	/// On an empty stack, returns a new ERROR-typed value instead of throwing; CalcOperator detects
	/// it through isValue. Otherwise returns a new object copied from the top slot and zero-clears
	/// that slot, so the caller never holds the slot object itself.
	/// </summary>
	public VARIANT_DATA Pop()
	{
		if (stack_num <= 0) {
            return new VARIANT_DATA(0, VARIANT_DATA.TYPE.ERROR);
        }
        stack_num--;
        VARIANT_DATA ret = new VARIANT_DATA();
        ret.Copy(stack[stack_num]);
        stack[stack_num].ZeroClear();
        return ret;
	}
	
	/// <summary>
	/// Operator IDs outside ADD..PERCENT are rejected before anything is popped. The right operand
	/// comes off first into val2, and binary operators then pop val1. Example: tokens 7, 3, SUB
	/// push 7 and 3; then val2 = 3, val1 = 7, and tmp = 7 - 3 = 4 is pushed.
	/// </summary>
	public bool CalcOperator(int op)
	{
		if (op < (int)AI_DATA_OPERATOR.ADD || (int)AI_DATA_OPERATOR.PERCENT < op) {
            return false;
        }
        val2 = Pop();
        if (!val2.isValue()) {
            return false;
        }
        switch ((AI_DATA_OPERATOR)op)
        {
        // NOT and PERCENT are unary. They use only val2 and leave the entry beneath it on the
        // stack.
        case AI_DATA_OPERATOR.NOT:
            break;
        case AI_DATA_OPERATOR.PERCENT:
            break;
        default:
            val1 = Pop();
            if (!val1.isValue()) {
                return false;
            }
            break;
        }
        CallCalcFunc(op);
        // tmp is pushed before the error check, so an ERROR result still takes a slot on the stack
        // even though false is returned.
        if (!Push(tmp)) {
            return false;
        }
        if (tmp.isError()) {
            return false;
        }
		return true;
	}
	
	/// <summary>
	/// Chooses the character to read: pGetValChar when set, otherwise the actor. It then routes by
	/// token ID: below 100 to info values, 100–199 to constant state masks, 200–399 to character
	/// parameters and states, and 400 upward to action-result values. Example: 305 falls in the
	/// third range, and GetValueInfoParamater maps it to state index 4.
	/// </summary>
	public VARIANT_DATA GetFunctionData(int token_id)
	{
		if (pGetValChar) {
            m_pGetCharInfo = pGetValChar.pCharInfo;
        }
        else {
            m_pGetCharInfo = pActChar.pCharInfo;
        }
        // The helpers receive no argument; they read m_ValueID, which CalcToken has already set to
        // this same token ID.
        if (token_id < 100)
        {
            return GetValueInfo();
        }
        if (token_id < 200)
        {
            return GetValueInfoStateID();
        }
        if (token_id < 400)
        {
            return GetValueInfoParamater();
        }
        return GetValueInfoActionResult();
	}
	
	public bool CalcToken(VARIANT_DATA token)
	{
		// m_ValueID has to be stored before dispatch, because GetFunctionData's helpers and every
		// getter read it.
		m_ValueID = token.GetID();
        switch ((AI_DATA_TYPE)token.GetType())
        {
            case AI_DATA_TYPE.INT:
                return Push(token);
            case AI_DATA_TYPE.FLOAT:
                return Push(token);
            case AI_DATA_TYPE.OPERATOR:
				return CalcOperator(token.GetID());
            case AI_DATA_TYPE.FUNCTION:
                // An unavailable value (null) becomes integer 0 so the expression can go on. Only
                // an ERROR value stops the token, and then nothing is pushed.
                VARIANT_DATA fn = GetFunctionData(token.GetID());
                // The (object) cast makes this a reference comparison with null, bypassing any ==
                // operator VARIANT_DATA may overload.
                if ((object)fn == null) {
                    fn = new VARIANT_DATA(0, VARIANT_DATA.TYPE.INT);
                }
                if (fn.isError()) {
                    return false;
                }
                return Push(fn);
            case AI_DATA_TYPE.SENTENCE:
				return SentenceCheck((AI_DATA_SENTENCE)token.GetID());
            // A token of unknown type returns false and leaves the stack unchanged.
            default:
                return false;
        }
	}

	public bool SentenceCheck(AI_DATA_SENTENCE NewSentenceID)
	{
		// A SENTENCE token arriving while no sentence is active opens one. Arriving while one is
		// active, it closes the current pass of the body, and its own ID is ignored.
		if (sentence_mode > 0)
		{
			int group_count = 0;
            switch (sentence_mode)
			{
			// For PARTY and ENEMY, the next character is fetched from the current one before the
			// body result is judged. group_count is the number of alive heroes or monsters, used
			// for fractional thresholds. With a null buffer, only the returned count is used.
			case AI_DATA_SENTENCE.PARTY:
                pGetValChar = dq_player_ai.SearchAlivePlayerCharacter(pGetValChar);
                group_count = dq_battle.btlChrMan.ChooseGroup(GROUP_ID.HEROES, null, CALC_STACK_SIZE, true, false, false, -1, false);
                break;
			case AI_DATA_SENTENCE.ENEMY:
                pGetValChar = dq_player_ai.SearchEnemyCharacter(pGetValChar);
                group_count = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, null, CALC_STACK_SIZE, true, false, false, -1, false);
                break;
			// ACTOR and TARGET sentences run their body once. The closing token only restores
			// pGetValChar and pops nothing, so the body's result stays on the stack as the
			// sentence's value.
			case AI_DATA_SENTENCE.ACTOR:
			case AI_DATA_SENTENCE.TARGET:
                pGetValChar = pTargetChar;
                sentence_mode = AI_DATA_SENTENCE.NONE;
                return true;
			}
			// val is the body's result for the character just examined. The local val2, which
			// shadows the field, is the threshold sitting beneath it on the stack.
			VARIANT_DATA val = Pop();
            VARIANT_DATA val2 = Pop();
            if (val.GetFloat() != 0f) {
                sentence_count += 1;
            }
            // A non-negative threshold is a count of matching characters; a negative one is a
            // fraction of group_count. Example: threshold 2 succeeds at the second match.
            // Threshold -0.5 with 4 alive party members succeeds once count / 4 ≥ 0.5, which is at
            // 2 matches. Success pushes 1 and ends early, skipping the remaining characters.
            if (val2 >= 0 && sentence_count >= val2.GetInt() || val2 < 0 && (float)sentence_count / (float)group_count >= -val2.GetFloat())
            {
                Push(new VARIANT_DATA(1));
                pGetValChar = pTargetChar;
                sentence_mode = AI_DATA_SENTENCE.NONE;
                return true;
            }
            // When the search returns no further character, the loop ends with 0, because the
            // threshold was not met.
            if (!pGetValChar) {
                Push(new VARIANT_DATA(0));
                pGetValChar = pTargetChar;
                sentence_mode = AI_DATA_SENTENCE.NONE;
                return true;
            }
            // Rewinds to the opening SENTENCE token's position. Calc's loop then adds one, so
            // reading resumes at the first token of the body, not at the opener. The threshold goes
            // back under the next pass's result (popped, the next pass would read an empty stack).
            Push(val2);
            calcdata_read = sentence_start;
        }
        else
        {
            // The opener stores its own index as sentence_start and picks the first character to
            // examine: the first alive player or enemy found from m_action_char_list, or directly
            // the actor or the target.
            sentence_mode = NewSentenceID;
            sentence_start = calcdata_read;
            sentence_count = 0;
            switch (sentence_mode)
			{
			case AI_DATA_SENTENCE.PARTY:
                pGetValChar = dq_player_ai.SearchAlivePlayerCharacter(m_action_char_list);
                break;
			case AI_DATA_SENTENCE.ENEMY:
                pGetValChar = dq_player_ai.SearchEnemyCharacter(m_action_char_list);
                break;
			case AI_DATA_SENTENCE.ACTOR:
                pGetValChar = pActChar;
                break;
			case AI_DATA_SENTENCE.TARGET:
                pGetValChar = pTargetChar;
                break;
			}
		}
        return true;
	}
	
	/// <summary>
	/// Runs one whole evaluation. The arrays and characters passed in are used directly and not
	/// copied.
	/// </summary>
	public VARIANT_DATA Calc(VARIANT_DATA[] _calcdata, int _calcdata_size, ACTION_CHAR_LIST _action_char_list, ACTION_CHAR_LIST _pActChar, ACTION_CHAR_LIST _pTargetChar, brsCAction _result)
	{
		Init();
        calcdata = _calcdata;
        calcdata_size = _calcdata_size;
        m_action_char_list = _action_char_list;
        pActChar = _pActChar;
        pTargetChar = _pTargetChar;
        // pGetValChar starts at the target, so function tokens outside any sentence read the
        // target's values (GetFunctionData falls back to the actor only when this is unset).
        pGetValChar = pTargetChar;
        result = _result;
        // Each effect part is cached once here, so the result getters can test the fields
        // directly, and a null part simply reads as 0.
        if (result)
        {
            b_info = result.GetBeforeInfo();
            a_info = result.GetAfterInfo();
            dmg_rslt = result.GetDamageResult();
            heal_rslt = result.GetHealResult();
            mpdmg_rslt = result.GetMpDamageResult();
            mpheal_rslt = result.GetMpHealResult();
            tame_rslt = result.GetTameResult();
            stsonoff_rslt = result.GetStatusOnOffResult();
            death_rslt = result.GetDeathResult();
            rev_rslt = result.GetRevivalResult();
            // The result getters read b_info and a_info without checking them, so a result lacking
            // either one is dropped. Every result token then goes through the null path and reads
            // as 0.
            if (!b_info || !a_info)
            {
                Debug.Assert(false);
                result = null;
            }
        }
        // CalcToken's return value is not checked. A failing token leaves the stack as it is, and
        // evaluation goes on with the next token.
        while (calcdata_read < calcdata_size)
        {
            CalcToken(calcdata[calcdata_read]);
            calcdata_read += 1;
        }
        // The answer is the bottom slot, not the top, and it is the stack's own object. The next
        // Calc on this instance zero-clears its contents in Init.
        return this.stack[0];
	}
	
	/// <summary>
	/// Valid IDs are 501 through 535. Outside that range, or without a result, returns null, which
	/// CalcToken pushes as 0.
	/// </summary>
	public VARIANT_DATA GetValueInfoActionResult()
	{
		if (!result) {
            return null;
        }
        int idx = m_ValueID - 501;
        if (idx < 0 || AI_RESULT_VALUE_NUM <= idx) {
            return null;
        }
        return CallResultFunc(idx);
	}
	
	/// <summary>
	/// ID layout: 251–275 read spell defence, 201–215 read parameters, and 301–331 read states. IDs
	/// 216–250, 276–300 and 332–399 fall through to a negative or too-large index and return null,
	/// pushed as 0. A missing character also gives null.
	/// </summary>
	public VARIANT_DATA GetValueInfoParamater()
	{
		int token_id = m_ValueID;
        BTL_CHARA_INFO info = m_pGetCharInfo;
        if (info == null) {
            return null;
        }
        if (token_id >= 251 && token_id <= 275)
        {
            // The offset from 251 is cast straight to SPELL_DEFENCE, so token 251 means the enum's
            // value 0, token 252 its value 1, and so on up to 24.
            SPELL_DEFENCE def = (SPELL_DEFENCE)(token_id - 251);
            return new VARIANT_DATA(info.GetSpellDefence(def));
        }
        if (token_id < 250)
        {
            int idx = m_ValueID - 201;
            if (idx < 0 || AI_PARAM_VALUE_NUM <= idx) {
                return null;
            }
            return CallParamFunc(idx);
        }
        else
        {
            int idx2 = m_ValueID - 301;
            if (idx2 < 0 || AI_PARAM_STATE_NUM <= idx2) {
                return null;
            }
            return CallStateParamFunc(idx2);
        }
	}
	
	/// <summary>
	/// Returns a constant bit mask for a status token, independent of any character. Since mask is
	/// all ones, the AND leaves the shifted value as it is. Example: STAT_SLEEP gives 2u &lt;&lt; 3
	/// = 16, and STAT_MIGAWARI gives 2u &lt;&lt; 30 = 2147483648, the top bit of a uint. Unknown
	/// IDs return null, which is pushed as 0.
	/// </summary>
	public VARIANT_DATA GetValueInfoStateID()
	{
		int token_id = m_ValueID;
        uint mask = uint.MaxValue;
        switch ((DQ_PLAYERAI_VALUE)token_id)
        {
            case DQ_PLAYERAI_VALUE.STAT_DEATH:
                return new VARIANT_DATA(((2u << 0) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_ASTRON:
                return new VARIANT_DATA(((2u << 1) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_PARALYSIS:
                return new VARIANT_DATA(((2u << 2) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_SLEEP:
                return new VARIANT_DATA(((2u << 3) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_SPIRITUALS:
                return new VARIANT_DATA(((2u << 4) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_MANUSA:
                return new VARIANT_DATA(((2u << 5) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_CLOUD_DUST:
                return new VARIANT_DATA(((2u << 6) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_GLARE:
                return new VARIANT_DATA(((2u << 7) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_BIKILT:
                return new VARIANT_DATA(((2u << 8) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_FUBAHA:
                return new VARIANT_DATA(((2u << 9) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_MAHOKANTA:
                return new VARIANT_DATA(((2u << 10) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_ACCUMULATE:
                return new VARIANT_DATA(((2u << 11) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_GUARD:
                return new VARIANT_DATA(((2u << 12) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_ODORIFUUJI:
                return new VARIANT_DATA(((2u << 13) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_MAHOTON:
                return new VARIANT_DATA(((2u << 14) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_DRAGORAM:
                return new VARIANT_DATA(((2u << 15) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_MOSYASU:
                return new VARIANT_DATA(((2u << 16) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_CONFUSE:
                return new VARIANT_DATA(((2u << 17) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_SKIPTURN:
                return new VARIANT_DATA(((2u << 18) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_MAGICBARRIER:
                return new VARIANT_DATA(((2u << 19) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_POISON_HIGH:
                return new VARIANT_DATA(((2u << 20) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_POISON:
                return new VARIANT_DATA(((2u << 21) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_CHG_DEFENCE:
                return new VARIANT_DATA(((2u << 22) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_CHG_AGILITY:
                return new VARIANT_DATA(((2u << 23) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_CURSE:
                return new VARIANT_DATA(((2u << 24) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_FIRESHIELD:
                return new VARIANT_DATA(((2u << 25) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_ICESHIELD:
                return new VARIANT_DATA(((2u << 26) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_BUKIMI_HIKARI:
                return new VARIANT_DATA(((2u << 27) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_KOORITSUKI:
                return new VARIANT_DATA(((2u << 28) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_HANKILT:
                return new VARIANT_DATA(((2u << 29) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_MIGAWARI:
                return new VARIANT_DATA(((2u << 30) & (ulong)((long)((ulong)mask)))); 
            case DQ_PLAYERAI_VALUE.STAT_TENCHI_KAMAE:
                return new VARIANT_DATA(((1u << 0) & (ulong)((long)((ulong)mask))));
            case DQ_PLAYERAI_VALUE.STAT_CHG_FOOL:
                return new VARIANT_DATA(((2u << 1) & (ulong)((long)((ulong)mask))));
            case DQ_PLAYERAI_VALUE.STAT_DODESUGATEN:
                return new VARIANT_DATA(((2u << 1) & (ulong)((long)((ulong)mask))));
            case DQ_PLAYERAI_VALUE.STAT_PESUKATORE:
                return new VARIANT_DATA(((2u << 2) & (ulong)((long)((ulong)mask))));
            case DQ_PLAYERAI_VALUE.STAT_DIVINE_SPELL:
                return new VARIANT_DATA(((2u << 3) & (ulong)((long)((ulong)mask))));
            case DQ_PLAYERAI_VALUE.STAT_MASK_DONTACT:
                return new VARIANT_DATA(((2u << 0) & (ulong)((long)((ulong)mask))));
            case DQ_PLAYERAI_VALUE.STAT_MASK_MANUSA:
                return new VARIANT_DATA(((2u << 0) & (ulong)((long)((ulong)mask))));
            case DQ_PLAYERAI_VALUE.STAT_MASK_BAD:
                return new VARIANT_DATA(((2u << 0) & (ulong)((long)((ulong)mask))));
            case DQ_PLAYERAI_VALUE.STAT_MASK_GOOD:
                return new VARIANT_DATA(((2u << 0) & (ulong)((long)((ulong)mask)))); 
            default:
                return null;
        }
	}
	
	/// <summary>
	/// Returns ERROR, which makes CalcToken return false without pushing, when either the reading
	/// character or the actor has no info. Index is the ID minus 11, so only tokens 11–21 are
	/// valid; for example, token 15 gives index 4, a random value.
	/// </summary>
	public VARIANT_DATA GetValueInfo()
	{
		BTL_CHARA_INFO info = m_pGetCharInfo;
        if (info == null || pActChar.pCharInfo == null) {
            return new VARIANT_DATA(0, VARIANT_DATA.TYPE.ERROR);
        }
        int idx = m_ValueID - AI_INFO_VALUE_NUM;
        if (idx < 0 || AI_INFO_VALUE_NUM <= idx) {
            return null;
        }
        return CallInfoFunc(idx);
	}
	
	/// <summary>
	/// Puts the operands back in their original order (val1 beneath val2) and sets tmp's integer
	/// field to 0. CalcOperator then pushes tmp on top of them.
	/// </summary>
	public void CalcDummy()
	{
		Push(val1);
        Push(val2);
        tmp.as_int = 0;
	}
	
	public void CalcADD()
	{
		tmp = val1 + val2;
		dq_player_ai.AI_PRINTF(string.Format("AI: CALC ({0}){1} = ({2}){3} + ({4}){5}\n", new object[] { (tmp.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
      (tmp.GetType() == VARIANT_DATA.TYPE.INT )? tmp.as_int : tmp.as_float, (val1.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val1.GetType() == VARIANT_DATA.TYPE.INT)? val1.as_int : val1.as_float, (val2.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val2.GetType() == VARIANT_DATA.TYPE.INT) ? val2.as_int : val2.as_float }));
	}

	
	/// <summary>
	/// Computes val1 - val2, the deeper entry minus the top one: tokens 10, 4, SUB give 6.
	/// </summary>
	public void CalcSUB()
	{
		tmp = val1 - val2;
		dq_player_ai.AI_PRINTF(string.Format("AI: CALC ({0}){1} = ({2}){3} - ({4}){5}\n", new object[] { (tmp.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
      (tmp.GetType() == VARIANT_DATA.TYPE.INT )? tmp.as_int : tmp.as_float, (val1.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val1.GetType() == VARIANT_DATA.TYPE.INT)? val1.as_int : val1.as_float, (val2.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val2.GetType() == VARIANT_DATA.TYPE.INT) ? val2.as_int : val2.as_float }));
	}

	/// <summary>
	/// Multiplies through VARIANT_DATA's * operator; operand order doesn't change the product but
	/// still follows the pop order.
	/// </summary>
	public void CalcMUL()
	{
		tmp = val1 * val2;
		dq_player_ai.AI_PRINTF(string.Format("AI: CALC ({0}){1} = ({2}){3} * ({4}){5}\n", new object[] { (tmp.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
      (tmp.GetType() == VARIANT_DATA.TYPE.INT )? tmp.as_int : tmp.as_float, (val1.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val1.GetType() == VARIANT_DATA.TYPE.INT)? val1.as_int : val1.as_float, (val2.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val2.GetType() == VARIANT_DATA.TYPE.INT) ? val2.as_int : val2.as_float }));
	}
	
	/// <summary>
	/// Computes val1 / val2, so tokens 9, 2, DIV divide 9 by 2 using VARIANT_DATA's / operator.
	/// </summary>
	public void CalcDIV()
	{
		tmp = val1 / val2;
		dq_player_ai.AI_PRINTF(string.Format("AI: CALC ({0}){1} = ({2}){3} / ({4}){5}\n", new object[] { (tmp.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
      (tmp.GetType() == VARIANT_DATA.TYPE.INT )? tmp.as_int : tmp.as_float, (val1.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val1.GetType() == VARIANT_DATA.TYPE.INT)? val1.as_int : val1.as_float, (val2.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val2.GetType() == VARIANT_DATA.TYPE.INT) ? val2.as_int : val2.as_float }));
	}
	
	/// <summary>
	/// Logical, not bitwise: each operand is compared with 0f, so any non-zero value counts as
	/// true, and the result is written as integer 1 or 0. Example: 3 AND 0.5 gives 1, and 3 AND 0
	/// gives 0.
	/// </summary>
	public void CalcAND()
	{
		if (val1 != 0f && val2 != 0f)
        {
            tmp.as_int = 1;
        }
        else
        {
            tmp.as_int = 0;
        }
		dq_player_ai.AI_PRINTF(string.Format("AI: CALC ({0}){1} = ({2}){3} && ({4}){5}\n", new object[] { (tmp.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
      (tmp.GetType() == VARIANT_DATA.TYPE.INT )? tmp.as_int : tmp.as_float, (val1.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val1.GetType() == VARIANT_DATA.TYPE.INT)? val1.as_int : val1.as_float, (val2.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val2.GetType() == VARIANT_DATA.TYPE.INT) ? val2.as_int : val2.as_float }));
	}
	
	/// <summary>
	/// Gives 1 when at least one operand is non-zero. Example: 0 OR 0.2 gives 1.
	/// </summary>
	public void CalcOR()
	{
		if (val1 != 0f || val2 != 0f)
        {
            tmp.as_int = 1;
        }
        else
        {
            tmp.as_int = 0;
        }
		dq_player_ai.AI_PRINTF(string.Format("AI: CALC ({0}){1} = ({2}){3} || ({4}){5}\n", new object[] { (tmp.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
      (tmp.GetType() == VARIANT_DATA.TYPE.INT )? tmp.as_int : tmp.as_float, (val1.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val1.GetType() == VARIANT_DATA.TYPE.INT)? val1.as_int : val1.as_float, (val2.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val2.GetType() == VARIANT_DATA.TYPE.INT) ? val2.as_int : val2.as_float }));
	}
	
	/// <summary>
	/// Gives 1 only when exactly one operand is non-zero. Example: 2 XOR 5 gives 0, and 2 XOR 0
	/// gives 1.
	/// </summary>
	public void CalcXOR()
	{
		if (val1 != 0f && val2 == 0f || val1 == 0f && val2 != 0f)
        {
            tmp.as_int = 1;
        }
        else
        {
            tmp.as_int = 0;
        }
		dq_player_ai.AI_PRINTF(string.Format("AI: CALC ({0}){1} = ({2}){3} XOR ({4}){5}\n", new object[] { (tmp.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
      (tmp.GetType() == VARIANT_DATA.TYPE.INT )? tmp.as_int : tmp.as_float, (val1.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val1.GetType() == VARIANT_DATA.TYPE.INT)? val1.as_int : val1.as_float, (val2.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val2.GetType() == VARIANT_DATA.TYPE.INT) ? val2.as_int : val2.as_float }));
	}
	
	/// <summary>
	/// Tests val1 &lt;= val2, with the deeper entry on the left: tokens 3, 5, LESSEQ push 1.
	/// </summary>
	public void CalcLESSEQ()
	{
		if (val1 <= val2)
        {
            tmp.as_int = 1;
        }
        else
        {
            tmp.as_int = 0;
        }
		dq_player_ai.AI_PRINTF(string.Format("AI: CALC ({0}){1} = ({2}){3} <= ({4}){5}\n", new object[] { (tmp.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
      (tmp.GetType() == VARIANT_DATA.TYPE.INT )? tmp.as_int : tmp.as_float, (val1.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val1.GetType() == VARIANT_DATA.TYPE.INT)? val1.as_int : val1.as_float, (val2.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val2.GetType() == VARIANT_DATA.TYPE.INT) ? val2.as_int : val2.as_float }));
	}
	
	/// <summary>
	/// Tests val1 &lt; val2: tokens 5, 5, LESS push 0.
	/// </summary>
	public void CalcLESS()
	{
		if (val1 < val2)
        {
            tmp.as_int = 1;
        }
        else
        {
            tmp.as_int = 0;
        }
		dq_player_ai.AI_PRINTF(string.Format("AI: CALC ({0}){1} = ({2}){3} < ({4}){5}\n", new object[] { (tmp.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
      (tmp.GetType() == VARIANT_DATA.TYPE.INT )? tmp.as_int : tmp.as_float, (val1.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val1.GetType() == VARIANT_DATA.TYPE.INT)? val1.as_int : val1.as_float, (val2.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val2.GetType() == VARIANT_DATA.TYPE.INT) ? val2.as_int : val2.as_float }));
	}
	
	/// <summary>
	/// Tests val1 &gt;= val2: tokens 5, 5, MOREEQ push 1.
	/// </summary>
	public void CalcMOREEQ()
	{
		if (val1 >= val2)
        {
            tmp.as_int = 1;
        }
        else
        {
            tmp.as_int = 0;
        }
		dq_player_ai.AI_PRINTF(string.Format("AI: CALC ({0}){1} = ({2}){3} >= ({4}){5}\n", new object[] { (tmp.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
      (tmp.GetType() == VARIANT_DATA.TYPE.INT )? tmp.as_int : tmp.as_float, (val1.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val1.GetType() == VARIANT_DATA.TYPE.INT)? val1.as_int : val1.as_float, (val2.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val2.GetType() == VARIANT_DATA.TYPE.INT) ? val2.as_int : val2.as_float }));
	}
	
	/// <summary>
	/// Tests val1 &gt; val2: tokens 8, 5, MORE push 1.
	/// </summary>
	public void CalcMORE()
	{
		if (val1 > val2)
        {
            tmp.as_int = 1;
        }
        else
        {
            tmp.as_int = 0;
        }
		dq_player_ai.AI_PRINTF(string.Format("AI: CALC ({0}){1} = ({2}){3} > ({4}){5}\n", new object[] { (tmp.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
      (tmp.GetType() == VARIANT_DATA.TYPE.INT )? tmp.as_int : tmp.as_float, (val1.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val1.GetType() == VARIANT_DATA.TYPE.INT)? val1.as_int : val1.as_float, (val2.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val2.GetType() == VARIANT_DATA.TYPE.INT) ? val2.as_int : val2.as_float }));
	}

	/// <summary>
	/// Equality goes through VARIANT_DATA's == overload, so how an int compares with a float
	/// depends on that operator.
	/// </summary>
	public void CalcEQ()
	{
		if (val1 == val2)
        {
            tmp.as_int = 1;
        }
        else
        {
            tmp.as_int = 0;
        }
		dq_player_ai.AI_PRINTF(string.Format("AI: CALC ({0}){1} = ({2}){3} == ({4}){5}\n", new object[] { (tmp.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
      (tmp.GetType() == VARIANT_DATA.TYPE.INT )? tmp.as_int : tmp.as_float, (val1.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val1.GetType() == VARIANT_DATA.TYPE.INT)? val1.as_int : val1.as_float, (val2.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val2.GetType() == VARIANT_DATA.TYPE.INT) ? val2.as_int : val2.as_float }));
	}
	
	/// <summary>
	/// Unary: reads only val2, giving 1 for zero and 0 for anything else.
	/// </summary>
	public void CalcNOT()
	{
		if (val2 != 0f)
        {
            tmp.as_int = 0;
        }
        else
        {
            tmp.as_int = 1;
        }
		dq_player_ai.AI_PRINTF(string.Format("AI: CALC ({0}){1} = !({2}){3}\n", new object[] { (tmp.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
      (tmp.GetType() == VARIANT_DATA.TYPE.INT )? tmp.as_int : tmp.as_float, (val2.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val2.GetType() == VARIANT_DATA.TYPE.INT) ? val2.as_int : val2.as_float }));
	}
	
	public void CalcPERCENT()
	{
		// Divides by -100, so 50 becomes -0.5. That negative sign is what SentenceCheck uses to
		// read a threshold as a fraction of the group, taking -(-0.5) = 0.5.
		tmp = val2 / -100f;
		dq_player_ai.AI_PRINTF(string.Format("AI: CALC ({0}){1} = ({2}){3} / 100\n", new object[] { (tmp.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
      (tmp.GetType() == VARIANT_DATA.TYPE.INT )? tmp.as_int : tmp.as_float, (val2.GetType() == VARIANT_DATA.TYPE.INT) ? "I" : "F", 
       (val2.GetType() == VARIANT_DATA.TYPE.INT) ? val2.as_int : val2.as_float }));
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_DUMMY()
	{
		// Returns null, which CalcToken pushes as integer 0.
		dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_DUMMY {0}\n", m_ValueID));
        return null;
	}
	
	/// <summary>
	/// The three hero counts differ only in the two boolean arguments to ChooseGroup (false/true
	/// here, true/false for alive, true/true for all). With a null buffer, only the returned count
	/// is used.
	/// </summary>
	public VARIANT_DATA _PLAYERAI_VALUE_PLAYER_NUM_DEAD()
	{
		int count = dq_battle.btlChrMan.ChooseGroup(GROUP_ID.HEROES, null, CALC_STACK_SIZE, false, true, false, -1, false);
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_PLAYER_NUM_DEAD {0} = {1}\n", m_ValueID, count));
        return new VARIANT_DATA(count);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_PLAYER_NUM_ALIVE()
	{
		int count = dq_battle.btlChrMan.ChooseGroup(GROUP_ID.HEROES, null, CALC_STACK_SIZE, true, false, false, -1, false);
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_PLAYER_NUM_ALIVE {0} = {1}\n", m_ValueID, count));
        return new VARIANT_DATA(count);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_PLAYER_NUM()
	{
		int count = dq_battle.btlChrMan.ChooseGroup(GROUP_ID.HEROES, null, CALC_STACK_SIZE, true, true, false, -1, false);
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_PLAYER_NUM {0} = {1}\n", m_ValueID, count));
        return new VARIANT_DATA(count);
	}
	
	/// <summary>
	/// Same arguments as the alive hero count, but ChooseSide is called on the monster side.
	/// </summary>
	public VARIANT_DATA _PLAYERAI_VALUE_ENEMY_NUM_ALIVE()
	{
		int count = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, null, CALC_STACK_SIZE, true, false, false, -1, false);
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_ENEMY_NUM_ALIVE {0} = {1}\n", m_ValueID, count));
        return new VARIANT_DATA(count);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RAND()
	{
		// Each RAND token draws a new value from the shared s_AIRnd, so two RAND tokens in one
		// expression can see different values.
		float rnd_rate = dq_player_ai.s_AIRnd.fGet();
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RAND {0} = {1}\n", m_ValueID, rnd_rate));
        return new VARIANT_DATA(rnd_rate);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RAND_ACTION()
	{
		// Same draw as RAND; only the log label differs.
		float rnd_rate = dq_player_ai.s_AIRnd.fGet();
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RAND_ACTION {0} = {1}\n", m_ValueID, rnd_rate));
        return new VARIANT_DATA(rnd_rate);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_PLAYER_MAX_ATTACK()
	{
		// The maximum starts at 0, so with no heroes, or only non-positive powers, the result is
		// 0. Null entries in the 32-entry buffer are skipped. Example: powers 45, 80 and 62 give
		// 80.
		int max_power = 0;
        BTL_CHARA_INFO[] chara_list = new BTL_CHARA_INFO[32];
        int count = dq_battle.btlChrMan.ChooseGroup(GROUP_ID.HEROES, chara_list, 32, true, false, false, -1, false);
        for (int i = 0; i < count; i++)
        {
            if (chara_list[i])
            {
                int power = dq_monster_ai._g_getCurrentPower(chara_list[i]);
                if (power > max_power)
                {
                    max_power = power;
                }
            }
        }
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_PLAYER_MAX_ATTACK {0} = {1}\n", m_ValueID, max_power));
        return new VARIANT_DATA(max_power);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_ACTOR_ATTACK()
	{
		// Reads the actor directly, not m_pGetCharInfo, so a sentence does not change it. A
		// missing actor info gives 0.
		BTL_CHARA_INFO actor_info = pActChar.pCharInfo;
        int power;
        if (!actor_info)
        {
            power = 0;
        }
        else
        {
            power = dq_monster_ai._g_getCurrentPower(actor_info);
        }
        int attack = power;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_ACTOR_ATTACK {0} = {1}\n", m_ValueID, attack));
        return new VARIANT_DATA(attack);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_ENEMY_MAX_ATTACK()
	{
		// Same scan as the hero maximum, but over alive monsters; the result is 0 when none are
		// found.
		int max_power = 0;
        BTL_CHARA_INFO[] chara_list = new BTL_CHARA_INFO[32];
        int count = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, chara_list, 32, true, false, false, -1, false);
        for (int i = 0; i < count; i++)
        {
            if (chara_list[i])
            {
                int power = dq_monster_ai._g_getCurrentPower(chara_list[i]);
                if (power > max_power)
                {
                    max_power = power;
                }
            }
        }
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_ENEMY_MAX_ATTACK {0} = {1}\n", m_ValueID, max_power));
        return new VARIANT_DATA(max_power);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_ENEMY_MAX_DEFFENCE()
	{
		// Takes the highest current defence among alive monsters, starting from 0. Example:
		// defences 30 and 55 give 55.
		int max_defence = 0;
        BTL_CHARA_INFO[] chara_list = new BTL_CHARA_INFO[32];
        int count = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, chara_list, 32, true, false, false, -1, false);
        for (int i = 0; i < count; i++)
        {
            if (chara_list[i])
            {
                int defence = dq_monster_ai._g_getCurrentDefence(chara_list[i]);
                if (defence > max_defence)
                {
                    max_defence = defence;
                }
            }
        }
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_ENEMY_MAX_DEFFENCE {0} = {1}\n", m_ValueID, max_defence));
        return new VARIANT_DATA(max_defence);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_EVENT()
	{
		// 1 while dq_ctrl_ext reports an event battle, otherwise 0.
		int num = dq_ctrl_ext.IsRunEventBattle() ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_EVENT {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_HP()
	{
		// The parameter getters dereference m_pGetCharInfo, which GetValueInfoParamater has
		// already checked is non-null.
		int value = dq_monster_ai._g_getCurrentHP(m_pGetCharInfo);
		dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_HP {0} = {1}\n", m_ValueID, value));
        return new VARIANT_DATA(value);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_MAXHP()
	{
		int value = dq_monster_ai._g_getMaxHP(m_pGetCharInfo);
		dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_MAXHP {0} = {1}\n", m_ValueID, value));
        return new VARIANT_DATA(value);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_MP()
	{
		int value = dq_monster_ai._g_getCurrentMP(m_pGetCharInfo);
		dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_MP {0} = {1}\n", m_ValueID, value));
        return new VARIANT_DATA(value);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_MAXMP()
	{
		int value = dq_monster_ai._g_getMaxMP(m_pGetCharInfo);
		dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_MAXMP {0} = {1}\n", m_ValueID, value));
        return new VARIANT_DATA(value);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_ATTACK()
	{
		// ATTACK reads _g_getCurrentStrength, while ATTACK_DEF below reads _g_getStrength. The
		// DEFFENCE pair pairs current stamina with stamina in the same way.
		int value = dq_monster_ai._g_getCurrentStrength(m_pGetCharInfo);
		dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_ATTACK {0} = {1}\n", m_ValueID, value));
        return new VARIANT_DATA(value);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_ATTACK_DEF()
	{
		int value = dq_monster_ai._g_getStrength(m_pGetCharInfo);
		dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_ATTACK_DEF {0} = {1}\n", m_ValueID, value));
        return new VARIANT_DATA(value);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_DEFFENCE()
	{
		int value = dq_monster_ai._g_getCurrentStamina(m_pGetCharInfo);
		dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_DEFFENCE {0} = {1}\n", m_ValueID, value));
        return new VARIANT_DATA(value);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_DEFFENCE_DEF()
	{
		int value = dq_monster_ai._g_getStamina(m_pGetCharInfo);
		dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_DEFFENCE_DEF {0} = {1}\n", m_ValueID, value));
        return new VARIANT_DATA(value);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_STATE_LOW()
	{
		// The status value from _g_getCurrentStatus is cast to int before it is pushed.
		int num = (int)dq_monster_ai._g_getCurrentStatus(m_pGetCharInfo);
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_STATE_LOW {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_TAME()
	{
		int num = dq_monster_ai._g_getTameLevel(m_pGetCharInfo);
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_TAME {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_UNITID()
	{
		// Pushes the reading character's unit_id as an integer.
		int unit_id = m_pGetCharInfo.unit_id;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_UNITID {0} = {1}\n", m_ValueID, unit_id));
        return new VARIANT_DATA(unit_id);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_KYOUHU()
	{
		// Logs 0 but returns null, which CalcToken also pushes as 0.
		dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_KYOUHU {0} = {1}\n", m_ValueID, 0));
        return null;
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_STAT_REGIST_TENSYON_RATE()
	{
		// Builds a temporary BTL_TARGET_INFO only to get the tame defence. It then combines that
		// with the effective tame level through btl_calc.baclMonsterTameMulDamage into a float
		// rate.
		int effectiveTameLevel = m_pGetCharInfo.GetEffectiveTameLevel();
        BTL_TARGET_INFO target_info = new BTL_TARGET_INFO();
        target_info.SetCharaInfo(m_pGetCharInfo);
        int tameDefense = target_info.GetTameDefense();
        float rate = btl_calc.baclMonsterTameMulDamage(effectiveTameLevel, tameDefense);
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_STAT_REGIST_TENSYON_RATE {0} = {1}\n", m_ValueID, rate));
        return new VARIANT_DATA(rate);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_STAT_REGIST_TENSYON()
	{
		// Uses the same temporary target info as the rate getter, but returns the raw tame
		// defence.
		BTL_TARGET_INFO target_info = new BTL_TARGET_INFO();
        target_info.SetCharaInfo(m_pGetCharInfo);
        int tameDefense = target_info.GetTameDefense();
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_STAT_REGIST_TENSYON {0} = {1}\n", m_ValueID, tameDefense));
        return new VARIANT_DATA(tameDefense);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_STAT_REGIST_ACT()
	{
		// Returns null, so the token reads as 0.
		dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_STAT_REGIST_ACT {0} = {1}\n", m_ValueID, 0));
        return null;
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_MOUDOKU()
	{
		// Each state getter from here on tests m_pGetCharInfo.CheckState with a fixed mask and
		// pushes 1 when CheckState reports true, otherwise 0.
		int num = m_pGetCharInfo.CheckState(2097152L) ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_MOUDOKU {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_MAHI()
	{
		int num = m_pGetCharInfo.CheckState(8L) ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_MAHI {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_NEMURI()
	{
		int num = m_pGetCharInfo.CheckState(16L) ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_NEMURI {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_KONRAN()
	{
		int num = m_pGetCharInfo.CheckState(262144L) ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_KONRAN {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_FUBAHA()
	{
		int num = m_pGetCharInfo.CheckState(201327616L) ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_FUBAHA {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_MAHOTON()
	{
		int num = m_pGetCharInfo.CheckState(32768L) ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_MAHOTON {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_MANUSA()
	{
		int num = m_pGetCharInfo.CheckState(448L) ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_MANUSA {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_PATH1()
	{
		int num = m_pGetCharInfo.CheckState(524288L) ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_PATH1 {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_BAIKIRUTO()
	{
		int num = m_pGetCharInfo.CheckState(512L) ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_BAIKIRUTO {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_SUKARA()
	{
		// Compares current stamina with stamina. Example: 60 against 50 gives 1 here and 0 in
		// RUKANI; equal values give 0 in both.
		int num = dq_monster_ai._g_getCurrentStamina(m_pGetCharInfo) > dq_monster_ai._g_getStamina(m_pGetCharInfo) ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_SUKARA {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RUKANI()
	{
		// Mirror of SUKARA: 1 only when current stamina is below stamina.
		int num = dq_monster_ai._g_getCurrentStamina(m_pGetCharInfo) < dq_monster_ai._g_getStamina(m_pGetCharInfo) ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RUKANI {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_USE_DANCE()
	{
		// CanUseFlagAction is asked about a flag with its last argument false; USEFIRE, USEMASIC
		// and USEATTACK further down pass true.
		int num = dq_player_ai.CanUseFlagAction(m_pGetCharInfo, 4u, null, false) ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_USE_DANCE {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_NOTDANCE()
	{
		int num = m_pGetCharInfo.CheckState(34359754752L) ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_NOTDANCE {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_USE_FIRE_S()
	{
		int num = dq_player_ai.CanUseFlagAction(m_pGetCharInfo, 2048u, null, false) ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_USE_FIRE_S {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_STATE_FIRE_S()
	{
		int num = m_pGetCharInfo.CheckState(67109888L) ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_STATE_FIRE_S {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_USE_ICE_S()
	{
		int num = dq_player_ai.CanUseFlagAction(m_pGetCharInfo, 32768u, null, false) ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_USE_ICE_S {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_STATE_ICE_S()
	{
		int num = m_pGetCharInfo.CheckState(134218752L) ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_STATE_ICE_S {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_STATE_DUMMY()
	{
		// Returns null, so both table slots that point here read as 0.
		dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_STATE_DUMMY {0} = {1}\n", m_ValueID, 0));
        return null;
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_NOT_MOVE()
	{
		// Inverts CanAction, so 1 means the character cannot act.
		int num = !m_pGetCharInfo.CanAction(false, true) ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_NOT_MOVE {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_USEFIRE()
	{
		int num = dq_player_ai.CanUseFlagAction(m_pGetCharInfo, 8u, null, true) ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_USEFIRE {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_USEMASIC()
	{
		int num = dq_player_ai.CanUseFlagAction(m_pGetCharInfo, 2u, null, true) ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_USEMASIC {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_USEATTACK()
	{
		int num = dq_player_ai.CanUseFlagAction(m_pGetCharInfo, 16u, null, true) ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_USEATTACK {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_USEHEAL()
	{
		// USEHEAL and USEREVIVE ask dq_player_ai whether the reading character has a usable heal
		// or revive, and return 1 or 0.
		int num = dq_player_ai.CanUseHeal(m_pGetCharInfo, null, false) ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_USEHEAL {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_USEREVIVE()
	{
		int num = dq_player_ai.CanUseRevive(m_pGetCharInfo, null, false) ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_USEREVIVE {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_TENSION_MAX()
	{
		int check;
		// 1 once the tame level has reached its limit. Example: level 4 with limit 4 gives 1, and
		// level 3 gives 0.
		if (m_pGetCharInfo.GetTameLevel() >= m_pGetCharInfo.GetTameLevelLimit())
        {
            check = 1;
        }
        else
        {
            check = 0;
        }
        int num = check;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_TENSION_MAX {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_TENSION_HIGH_IPPO()
	{
		int check;
		// Needs exactly effective level 3 and limit 4; any other pair gives 0. This uses the
		// effective level, unlike TENSION_MAX.
		if (m_pGetCharInfo.GetEffectiveTameLevel() == 3 && m_pGetCharInfo.GetTameLevelLimit() == 4)
        {
            check = 1;
        }
        else
        {
            check = 0;
        }
        int num = check;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_TENSION_HIGH_IPPO {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_TENSION_SUPER()
	{
		int check;
		// Tests the raw tame level for exactly 4 or 6.
		if (m_pGetCharInfo.GetTameLevel() == 4 || m_pGetCharInfo.GetTameLevel() == 6)
        {
            check = 1;
        }
        else
        {
            check = 0;
        }
        int num = check;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_TENSION_SUPER {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_TENSION_LEVEL()
	{
		int num = dq_monster_ai._g_getTameLevel(m_pGetCharInfo);
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_TENSION_LEVEL {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_POISON()
	{
		int num = m_pGetCharInfo.CheckState(4194304L) ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_POISON {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_USE_ITETHUKUHADOU()
	{
		// Checks by action effect type (ITETSUKU_HADOU) rather than by action flag.
		int num = dq_player_ai.CanUseTypeAction(m_pGetCharInfo, ACTION_EFFECT_E.ITETSUKU_HADOU, null, false) ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_USE_ITETHUKUHADOU {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_HITRATE()
	{
		float hit_rate = 0f;
        // Checked in priority order. Any damage, heal, MP heal, tame or MP damage part gives 1.
        // Otherwise the status part's probability, then the death part's probability, then the
        // revival HP rate. With no part at all, 0.
        if (dmg_rslt || heal_rslt || mpheal_rslt || tame_rslt || mpdmg_rslt)
        {
            hit_rate = 1f;
        }
        else if (stsonoff_rslt)
        {
            hit_rate = stsonoff_rslt.GetProb();
        }
        else if (death_rslt)
        {
            hit_rate = death_rslt.GetProb();
        }
        else if (rev_rslt)
        {
            hit_rate = rev_rslt.GetHealHpRate();
        }
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_HITRATE {0} = {1}\n", m_ValueID, hit_rate));
        return new VARIANT_DATA(hit_rate);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_DMG()
	{
		int damage = 0;
        // Raises a result of 1 or less: to 1 for the normal action. For METAL_GIRI on a found
        // target, it becomes 0 when no monster parameters exist and 2 when series bit 2 is set.
        // Otherwise the value is kept; for example, 0 damage from the normal action reads as 1.
        if (dmg_rslt)
        {
            damage = dmg_rslt.GetResultValue();
            if (damage <= 1)
            {
                ACTION_LIST_E actionID = result.GetActionID();
                if (actionID == normal_action_id)
                {
                    damage = 1;
                }
                else if (actionID == ACTION_LIST_E.METAL_GIRI)
                {
                    BTL_CHARA_INFO target_chara = dq_battle.btlChrMan.GetCharaInfoPtrScene(result.GetTargetInfoID());
                    if (target_chara)
                    {
                        int targetUnitID = result.GetTargetUnitID();
                        BTL_MONSTER_PARAM monster_param = btl_act.bactGetMonsterParam(targetUnitID);
                        if (!monster_param)
                        {
                            damage = 0;
                        }
                        else if ((monster_param.series & 2) != 0)
                        {
                            damage = 2;
                        }
                    }
                }
            }
        }
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_DMG {0} = {1}\n", m_ValueID, damage));
        return new VARIANT_DATA(damage);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_RMG_RATE()
	{
		int damage = 0;
        // Applies the same low-damage adjustment as RESULT_DMG, then divides by the target's HP
        // before the action. Example: 30 damage against 120 HP gives 0.25. This is float division,
        // so 0 HP gives infinity or NaN instead of an exception.
        if (dmg_rslt)
        {
            damage = dmg_rslt.GetResultValue();
            ACTION_LIST_E actionID = result.GetActionID();
            if (damage <= 1)
            {
                if (actionID == normal_action_id)
                {
                    damage = 1;
                }
                else if (actionID == ACTION_LIST_E.METAL_GIRI)
                {
                    BTL_CHARA_INFO target_chara = dq_battle.btlChrMan.GetCharaInfoPtrScene(result.GetTargetInfoID());
                    if (target_chara)
                    {
                        int targetUnitID = result.GetTargetUnitID();
                        BTL_MONSTER_PARAM monster_param = btl_act.bactGetMonsterParam(targetUnitID);
                        if (!monster_param)
                        {
                            damage = 0;
                        }
                        else if ((monster_param.series & 2) != 0)
                        {
                            damage = 2;
                        }
                    }
                }
            }
        }
        float rate = (float)damage / (float)b_info.GetHP();
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_RMG_RATE {0} = {1}\n", (object)m_ValueID, (object)rate));
        return new VARIANT_DATA(rate);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_KILL()
	{
		ACTION_LIST_E actionID = result.GetActionID();
        int kill = 0;
        string arg = string.Empty;
        // Without a damage part, or without the actor's character info, kill stays 0.
        if (dmg_rslt)
        {
            BTL_CHARA_INFO actor_chara = dq_battle.btlChrMan.GetCharaInfoPtrScene(result.GetActorInfoID());
            int resultValue = dmg_rslt.GetResultValue();
            if (actor_chara)
            {
                switch (actionID)
                {
                    // Estimates the hit as (result + max(origin value × 1.2, actor power)) / 4,
                    // truncated to int. Example: origin 50 gives 60, power 40, so the added value
                    // is 60; with result 20, (20 + 60) / 4 = 20. It kills when the target's HP
                    // before the action is at most 20.
                    case ACTION_LIST_E.ISSEN_DUKI:
                    case ACTION_LIST_E.MAJINGIRI:
                        {
                            float orign_value = dmg_rslt.GetOrignValue() * 1.2f;
                            float current_power = dq_monster_ai._g_getCurrentPower(actor_chara);
                            float larger;
                            if (orign_value > current_power)
                            {
                                larger = orign_value;
                            }
                            else
                            {
                                larger = current_power;
                            }
                            float add_value = larger;
                            float base_value = resultValue;
                            resultValue = (int)((base_value + add_value) / 4f);
                            arg = string.Format("D {0} = {1} + {2} / 4", resultValue, base_value, add_value);
                            if (b_info.GetHP() <= resultValue)
                            {
                                kill = 1;
                            }
                            break;
                        }
                    // Same estimate, but divided by 2: with the numbers above, (20 + 60) / 2 = 40.
                    case ACTION_LIST_E.RAIKOU_ISSEN_DUKI:
                    case ACTION_LIST_E.DAI_MAJIN_GIRI:
                        {
                            float orign_value = dmg_rslt.GetOrignValue() * 1.2f;
                            float current_power = dq_monster_ai._g_getCurrentPower(actor_chara);
                            float larger;
                            if (orign_value > current_power)
                            {
                                larger = orign_value;
                            }
                            else
                            {
                                larger = current_power;
                            }
                            float add_value = larger;
                            float base_value = resultValue;
                            resultValue = (int)((base_value + add_value) / 2f);
                            arg = string.Format("D {0} = {1} + {2} / 2", resultValue, base_value, add_value);
                            if (b_info.GetHP() <= resultValue)
                            {
                                kill = 1;
                            }
                            break;
                        }
                    // Other actions count as a kill when the after-info shows the target dead.
                    default:
                        {
                            if (a_info.IsDead())
                            {
                                kill = 1;
                            }
                            break;
                        }
                }
            }
        }
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_KILL {0} = {1} {2}\n", m_ValueID, kill, arg));
        return new VARIANT_DATA(kill);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_DEATH()
	{
		// Tests only whether a death part exists, not whether the target actually died.
		int num = death_rslt ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_DEATH {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_HEAL()
	{
		int value;
		// HEAL, MP_DMG and MP_HEAL each return their part's result value, or 0 when that part is
		// absent.
		if (heal_rslt)
        {
            value = heal_rslt.GetResultValue();
        }
        else
        {
            value = 0;
        }
        int num = value;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_HEAL {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_HEAL_RATE()
	{
		float rate;
		// Heal amount over the target's max HP before the action. Example: 50 of 200 gives 0.25.
		if (heal_rslt)
        {
            rate = (float)heal_rslt.GetResultValue() / (float)b_info.GetMaxHP();
        }
        else
        {
            rate = 0f;
        }
        float num = rate;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_HEAL_RATE {0} = {1}\n", (object)m_ValueID, (object)num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_REVIVE()
	{
		float weight = 0f;
        // Only when the result revives a target that is not alive. The first usable entry in this
        // fixed list sets a weight, stepping down by 0.2 from 3.3 for ZAORIKU to 0.7 for HOIMI.
        if (rev_rslt && !rev_rslt.TargetIsAlive())
        {
            // Loads the AI action parameters for the reading character's scene_id, so each
            // CanUseAction check is judged with them.
            user_param.DQ_AI_PARAM ai_param = new user_param.DQ_AI_PARAM();
            user_param.GetPlayerAiActionParam(m_pGetCharInfo.scene_id, ai_param, -1, true);
            if (dq_player_ai.CanUseAction(m_pGetCharInfo, ACTION_LIST_E.ZAORIKU, ai_param, false))
            {
                weight = 3.3f;
            }
            else if (dq_player_ai.CanUseAction(m_pGetCharInfo, ACTION_LIST_E.FUKKATSU_STAFF, ai_param, false))
            {
                weight = 3.1f;
            }
            else if (dq_player_ai.CanUseAction(m_pGetCharInfo, ACTION_LIST_E.ZAORAL, ai_param, false))
            {
                weight = 2.9f;
            }
            else if (dq_player_ai.CanUseAction(m_pGetCharInfo, ACTION_LIST_E.MEGAZARU, ai_param, false))
            {
                weight = 2.7f;
            }
            else if (dq_player_ai.CanUseAction(m_pGetCharInfo, ACTION_LIST_E.BEHOMAZUN, ai_param, false))
            {
                weight = 2.5f;
            }
            else if (dq_player_ai.CanUseAction(m_pGetCharInfo, ACTION_LIST_E.KENJA_STONE, ai_param, false))
            {
                weight = 2.3f;
            }
            else if (dq_player_ai.CanUseAction(m_pGetCharInfo, ACTION_LIST_E.BEHOMARA, ai_param, false))
            {
                weight = 2.1f;
            }
            else if (dq_player_ai.CanUseAction(m_pGetCharInfo, ACTION_LIST_E.HASSLE_DANCE, ai_param, false))
            {
                weight = 1.9f;
            }
            else if (dq_player_ai.CanUseAction(m_pGetCharInfo, ACTION_LIST_E.BEHOMA, ai_param, false))
            {
                weight = 1.7f;
            }
            else if (dq_player_ai.CanUseAction(m_pGetCharInfo, ACTION_LIST_E.KEIRON_BOW, ai_param, false))
            {
                weight = 1.5f;
            }
            else if (dq_player_ai.CanUseAction(m_pGetCharInfo, ACTION_LIST_E.SYUKUHUKU_TUE, ai_param, false))
            {
                weight = 1.3f;
            }
            else if (dq_player_ai.CanUseAction(m_pGetCharInfo, ACTION_LIST_E.BEHOIMI, ai_param, false))
            {
                weight = 1.1f;
            }
            else if (dq_player_ai.CanUseAction(m_pGetCharInfo, ACTION_LIST_E.CHIKARA_SHIELD, ai_param, false))
            {
                weight = 0.9f;
            }
            else if (dq_player_ai.CanUseAction(m_pGetCharInfo, ACTION_LIST_E.HOIMI, ai_param, false))
            {
                weight = 0.7f;
            }
            else
            {
                // 0.5 when none of the listed actions is usable. With no revival, the weight stays
                // 0.
                weight = 0.5f;
            }
        }
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_REVIVE {0} = {1}\n", m_ValueID, weight));
        return new VARIANT_DATA(weight);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_REVIVE_HP_RATE()
	{
		float heal_rate = 0f;
        // The revival HP rate counts only when the target is not alive; otherwise it is 0.
        if (rev_rslt && !rev_rslt.TargetIsAlive())
        {
            heal_rate = rev_rslt.GetHealHpRate();
        }
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_REVIVE_HP_RATE {0} = {1}\n", m_ValueID, heal_rate));
        return new VARIANT_DATA(heal_rate);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_ADDSTATE()
	{
		int num = 0;
        // 1 when the action turns on at least one status and none of those statuses was already
        // set before. Example: turning on a flag the target already carries gives 0.
        if (stsonoff_rslt && stsonoff_rslt.GetStatusOnFlag() != 0L)
        {
            num = 1;
            if ((stsonoff_rslt.GetStatusOnFlag() & b_info.GetStatus()) != 0L)
            {
                num = 0;
            }
        }
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_ADDSTATE {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_SUBSTATE()
	{
		int num = 0;
        // 1 when any status the action turns off was set on the target before the action.
        if (stsonoff_rslt && (stsonoff_rslt.GetStatusOffFlag() & b_info.GetStatus()) != 0L)
        {
            num = 1;
        }
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_SUBSTATE {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_MP_DMG()
	{
		int value;
		if (mpdmg_rslt)
        {
            value = mpdmg_rslt.GetResultValue();
        }
        else
        {
            value = 0;
        }
        int num = value;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_MP_DMG {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_MP_HEAL()
	{
		int value;
		if (mpheal_rslt)
        {
            value = mpheal_rslt.GetResultValue();
        }
        else
        {
            value = 0;
        }
        int num = value;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_MP_HEAL {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_ACTIONMP()
	{
		// Returns the static ai_used_mp unchanged.
		dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_ACTIONMP {0} = {1}\n", m_ValueID, ai_used_mp));
        return new VARIANT_DATA(ai_used_mp);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_ACTIONMP_S()
	{
		// Scales the static MP value by 1/100: 12 gives 0.12.
		float mp_rate = ai_used_mp / 100f;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_ACTIONMP_S {0} = {1}\n", m_ValueID, mp_rate));
        return new VARIANT_DATA(mp_rate);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_DEF_HENKA()
	{
		int value;
		// This getter and the next three read defence and agility changes from the status part as
		// ints, and give 0 when that part is absent.
		if (stsonoff_rslt)
        {
            value = stsonoff_rslt.GetChgDef();
        }
        else
        {
            value = 0;
        }
        int num = value;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_DEF_HENKA {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_AGI_HENKA()
	{
		int value;
		if (stsonoff_rslt)
        {
            value = stsonoff_rslt.GetChgAgi();
        }
        else
        {
            value = 0;
        }
        int num = value;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_AGI_HENKA {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_DEF_HENKA_RATE()
	{
		int value;
		if (stsonoff_rslt)
        {
            value = stsonoff_rslt.GetChgDefPer();
        }
        else
        {
            value = 0;
        }
        int num = value;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_DEF_HENKA_RATE {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_AGI_HENKA_RATE()
	{
		int value;
		if (stsonoff_rslt)
        {
            value = stsonoff_rslt.GetChgAgiPer();
        }
        else
        {
            value = 0;
        }
        int num = value;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_AGI_HENKA_RATE {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_TAME_HENKA()
	{
		int value;
        // Effective tame change from the tame part, or 0.
        if (tame_rslt)
        {
            value = tame_rslt.GetEffectiveTame();
        }
        else
        {
            value = 0;
        }
        int num = value;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_TAME_HENKA {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_SUPERHIGHTENSION()
	{
		int num = 0;
		// 1 only when the tame part reports super high tension as ON.
		if (tame_rslt && tame_rslt.GetSHTensionStatus() == brsCTame.SUPER_HIGH_TENSION.ON)
		{
			num = 1;
		}
		dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_TAME_HENKA {0} = {1}\n", m_ValueID, num));
		return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_HP()
	{
		// The after-state getters below read a_info, which Calc guarantees is set whenever result
		// is.
		int hp = a_info.GetHP();
		dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_HP {0} = {1}\n", m_ValueID, hp));
		return new VARIANT_DATA(hp);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_HP_RATE()
	{
		float hp = a_info.GetHP();
        // Float HP rate after the action. Example: 30 of 120 gives 0.25. A max of 0 gives infinity
        // or NaN.
        float rate = hp / a_info.GetMaxHP();
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_HP_RATE {0} = {1}\n", m_ValueID, rate));
        return new VARIANT_DATA(rate);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_MP()
	{
		int mp = a_info.GetMP();
		dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_MP {0} = {1}\n", m_ValueID, mp));
		return new VARIANT_DATA(mp);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_MP_RATE()
	{
		// MP after the action over max MP, as a float.
		float rate = (float)a_info.GetMP() / (float)a_info.GetMaxMP();
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_MP_RATE {0} = {1}\n", (object)m_ValueID, (object)rate));
        return new VARIANT_DATA(rate);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_STATE_LOW()
	{
		// The int cast keeps only the low 32 bits of the 64-bit status.
		int status_low = (int)a_info.GetStatus();
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_STATE_LOW {0} = {1}\n", m_ValueID, status_low));
        return new VARIANT_DATA(status_low);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_STATE_HIGH()
	{
		// Shifting by 32 brings the high half down. Example: a status of 0x200000000 gives 2.
		int status_high = (int)(a_info.GetStatus() >> 32);
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_STATE_HIGH {0} = {1}\n", m_ValueID, status_high));
        return new VARIANT_DATA(status_high);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_TAME()
	{
		// The after-action tame, defence and agility getters each return one a_info value
		// directly.
		int tame = a_info.GetTame();
		dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_TAME {0} = {1}\n", m_ValueID, tame));
		return new VARIANT_DATA(tame);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_DEF()
	{
		int defensePts = a_info.GetDefensePts();
		dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_DEF {0} = {1}\n", m_ValueID, defensePts));
		return new VARIANT_DATA(defensePts);
	}
		
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_AGI()
	{
		int agilityPts = a_info.GetAgilityPts();
		dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_AGI {0} = {1}\n", m_ValueID, agilityPts));
		return new VARIANT_DATA(agilityPts);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_JIBAKU()
	{
		int num = 0;
        // 1 only when a death part exists and reports its Zibaku flag.
        if (death_rslt && death_rslt.GetZibakuFlag())
        {
            num = 1;
        }
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_JIBAKU {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_ACTION_NORMAL()
	{
		// 1 when the simulated action is the static normal action.
		int num = normal_action_id == result.GetActionID() ? 1 : 0;
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_ACTION_NORMAL {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_ACTION_ID()
	{
		int actionID = (int)result.GetActionID();
		dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_ACTION_ID {0} = {1}\n", m_ValueID, actionID));
		return new VARIANT_DATA(actionID);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_ACTION_HISTORY()
	{
		// The actor's unit ID minus 1000 is the index passed to every PlayerAIParam lookup below.
		int i_id = result.GetActorUnitID() - 1000;
        ACTION_LIST_E actionID = result.GetActionID();
        ACTION_DATA a_data = dq_battle.monsterAI.getActionDataPtr(actionID);
        float rate = 1f;
        // The rate starts at 1. For non-normal actions with action data, a DEFENCE_UP,
        // DEFENCE_DOWN or BAIKIRUTO effect picks a multiplier indexed by how many times that
        // effect is already counted for this actor.
        if (actionID != normal_action_id && a_data != null)
        {
            switch (a_data.effectType)
            {
                case ACTION_EFFECT_E.DEFENCE_UP:
                    {
                        float[] sukara_rates = new float[]
					    {
						    1.2f,
						    1.5f,
						    0.5f,
						    0.2f,
						    0.1f
					    };
                        int sukara_count = dq_player_ai.PlayerAIParam.GetEffectiveSukaraCount(i_id);
                        // Counts past the end of the table are clamped to the last entry. Example:
                        // a count of 7 becomes 4, giving 0.1.
                        if (sukara_count >= sukara_rates.Length)
                        {
                            sukara_count = sukara_rates.Length - 1;
                        }
                        rate = sukara_rates[sukara_count];
                        break;
                    }
                case ACTION_EFFECT_E.DEFENCE_DOWN:
                    {
                        float[] rukani_rates = new float[]
					    {
						    1f,
						    0.8f,
						    0.5f,
						    0.2f,
						    0.1f
					    };
                        int rukani_count = dq_player_ai.PlayerAIParam.GetEffectiveRukaniCount(i_id);
                        if (rukani_count >= rukani_rates.Length)
                        {
                            rukani_count = rukani_rates.Length - 1;
                        }
                        rate = rukani_rates[rukani_count];
                        break;
                    }
                case ACTION_EFFECT_E.BAIKIRUTO:
                    {
                        float[] bikiru_rates = new float[]
					    {
						    1f,
						    0.95f,
						    0.8f,
						    0.5f
					    };
                        int bikiru_count = dq_player_ai.PlayerAIParam.GetEffectiveBikiruCount(i_id);
                        if (bikiru_count >= bikiru_rates.Length)
                        {
                            bikiru_count = bikiru_rates.Length - 1;
                        }
                        rate = bikiru_rates[bikiru_count];
                        break;
                    }
            }
        }
        float[] history_rates = new float[]
		{
			0.8f,
			0.9f,
			0.95f
		};
        // Each of the three history entries matching the action replaces the rate, overriding any
        // effect multiplier. A later match overwrites an earlier one: matching entries 0 and 2
        // gives 0.95.
        for (int i = 0; i < history_rates.Length; i++)
        {
            if (actionID == dq_player_ai.PlayerAIParam.GetAICommandHistory(i_id, i))
            {
                rate = history_rates[i];
            }
        }
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_ACTION_HISTORY {0} = {1}\n", m_ValueID, rate));
        return new VARIANT_DATA(rate);
	}
	
	public VARIANT_DATA _PLAYERAI_VALUE_RESULT_MAX_KILL()
	{
		int num = 0;
        // Only when there is a damage part and the target is dead afterwards. The result is 1 when
        // the target's HP before the action was at least the highest current HP among the listed
        // monsters. Example: HPs 40 and 90 with a pre-action HP of 90 give 1.
        if (dmg_rslt && a_info.IsDead())
        {
            BTL_CHARA_INFO[] chara_list = new BTL_CHARA_INFO[32];
            int count = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, chara_list, 32, true, false, false, -1, true);
            int max_hp = 0;
            for (int i = 0; i < count; i++)
            {
                if (chara_list[i])
                {
                    int hp = dq_monster_ai._g_getCurrentHP(chara_list[i]);
                    if (hp > max_hp)
                    {
                        max_hp = hp;
                    }
                }
            }
            if (b_info.GetHP() >= max_hp)
            {
                num = 1;
            }
        }
        dq_player_ai.AI_PRINTF(string.Format("AI: _PLAYERAI_VALUE_RESULT_MAX_KILL {0} = {1}\n", m_ValueID, num));
        return new VARIANT_DATA(num);
	}
}
