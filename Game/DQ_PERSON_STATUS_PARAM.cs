using System;

/// <summary>
/// キャラクター別パラメーター
/// </summary>
[Serializable] 
public class DQ_PERSON_STATUS_PARAM {

	public COMMON_GAGE_INT HP;								// HP (現在値・最大値)
	public COMMON_GAGE_INT MP;								// MP (現在値・最大値)
	public Int16 Level;

	public UInt32 exp;										/* exp */

	public UInt32 status_info;								/* status_info */
	public UInt64 magic_bit;								/* magic_bit */

	/// <summary>
	/// AddCharaParam, GetCharaParam and SetCharaParam index this array by a CHARA_PARAM id below
	/// CHARA_PARAM.MAX, so that MAX must not exceed the length of 5.
	/// </summary>
	public Int16[] st_param = new Int16[5];
	/// <summary>
	/// Six slots, but AddSkillParam and GetSkillParam only accept ids 0 to 4; SetSkillParam has no
	/// range check and is the only way to write slot 5.
	/// </summary>
	public Int16[] skill_param = new Int16[6];
	public Int16 bonus_sp_count;
	public Int16 last_get_sp;

	/// <summary>
	/// 生存確認
	/// </summary>
	/// <returns></returns>
	public int IsLive() {
		// Any HP of zero or below counts as dead; returns 1 or 0 rather than bool.
		if ( HP.now < 1 ) {
			return 0;
		}
		return 1;
	}
	//-----------------------------------------------------------------------------------------
	/// <summary>
	/// HP加算
	/// </summary>
	/// <param name="addpoint">The addpoint.</param>
	/// <param name="addmax">The addmax.</param>
	/// <returns></returns>
	public int AddHp(int addpoint, int addmax) {
		int now = HP.now + addpoint;				// 増加させると

		if ( now < 0 ) {							// Pointが0以下なら
			now = 0;
		}
		// The cap is the stored max plus addmax, so a temporary bonus can lift HP above HP.max
		// without changing it. The test uses <= so a value equal to the cap is simply rewritten;
		// e.g. max 100, addmax 20, now 110, addpoint 30 gives 120. A negative result is floored to
		// 0 first, but a negative max + addmax can still push HP below zero.
		if ( (HP.max + addmax) <= now ) {			// 最大値を超えるなら

			now = (HP.max + addmax);
		}
		HP.now = now;								// 再設定
		return HP.now;
	}
	/// <summary>
	/// HP設定
	/// </summary>
	/// <param name="point">The point.</param>
	/// <param name="addmax">The addmax.</param>
	/// <returns></returns>
	public int SetHp(int point, int addmax) {
		int now = point;				// 増加させると

		if ( now < 0 ) {							// Pointが0以下なら
			now = 0;
		}
		// Same clamp as AddHp but from an absolute value: SetHp(500, 0) with max 120 stores 120.
		if ( (HP.max + addmax) <= now ) {			// 最大値を超えるなら

			now = (HP.max + addmax);
		}
		HP.now = now;								// 再設定
		return HP.now;

	}
	/// <summary>
	/// HP取得
	/// </summary>
	/// <returns></returns>
	public int GetHp() {
		return HP.now;
	}
	/// <summary>
	/// HP Max取得
	/// </summary>
	/// <returns></returns>
	public int GetHpMax() {
		return HP.max;
	}
	/// <summary>
	/// HP Max設定
	/// </summary>
	/// <param name="max">The max.</param>
	public void SetHpMax(int max) {
		HP.max = max;
	}

	/// <summary>
	/// 体力Rate取得 FontColor参照のため
	/// </summary>
	/// <returns></returns>
	public float CheckHpRate() {
		// 現在HPのゲージを取得する（１以下の数値）
		float rate = Get2ValueRate(this.HP);
		return rate;
	}

	//------------------------------------------------------------------------------------------
	
	/// <summary>
	/// 直接指定
	/// </summary>
	/// <param name="cgi">The cgi.</param>
	/// <returns></returns>
	private static float Get2ValueRate(COMMON_GAGE_INT cgi) {

		// A zero max returns 0 instead of dividing by zero; callers use the rate for text colour,
		// so a unit with no max shows as empty.
		if ( cgi.max == 0 ) {
			return 0;
		}

		// Not clamped: if now exceeds max through an addmax bonus the rate is above 1, e.g. 120 /
		// 100 = 1.2.
		float rate = ((float)cgi.now / (float)cgi.max);

		return rate;
	}

	//-----------------------------------------------------------------------------------------
	/// <summary>
	/// sortID　比較関数 小さい順
	/// </summary>
	/// <param name="ha">The ha.</param>
	/// <param name="hb">The hb.</param>
	/// <returns></returns>
	private static int cmp_item_sortID(USER_PERSON_ITEM_DATA ha, USER_PERSON_ITEM_DATA hb) {

		int a = itemdata.GetItemSeitonID(ha.item_no, (int)ITEM_SEIRI.ITEM_SEIRI_TYPE);
		int b = itemdata.GetItemSeitonID(hb.item_no, (int)ITEM_SEIRI.ITEM_SEIRI_TYPE);

		// Equal keys return 1, not 0, because the first branch tests <=, so the final return 0 is
		// never reached.
		if ( b <= a ) {
			return 1;
		} else if ( a < b ) {
			return -1;
		}
		return 0;
	}
	//-----------------------------------------------------------------------------------------
	/// <summary>
	/// MP加算
	/// </summary>
	/// <param name="addpoint">The addpoint.</param>
	/// <param name="addmax">The addmax.</param>
	/// <returns></returns>
	public int AddMp(int addpoint, int addmax) {
		int now = MP.now + addpoint;				// 増加させると

		if ( now < 0 ) {							// Pointが0以下なら
			now = 0;
		}
		if ( (MP.max + addmax) <= now ) {			// 最大値を超えるなら

			now = (MP.max + addmax);
		}
		MP.now = now;								// 再設定
		return MP.now;
	}
	/// <summary>
	/// MP設定
	/// </summary>
	/// <param name="point">The point.</param>
	/// <param name="addmax">The addmax.</param>
	/// <returns></returns>
	public int SetMp(int point, int addmax) {
		int now = point;				// 増加させると

		if ( now < 0 ) {							// Pointが0以下なら
			now = 0;
		}
		if ( (MP.max + addmax) <= now ) {			// 最大値を超えるなら

			now = (MP.max + addmax);
		}
		MP.now = now;								// 再設定
		return MP.now;

	}
	/// <summary>
	/// MP取得
	/// </summary>
	/// <returns></returns>
	public int GetMp() {
		return MP.now;
	}
	/// <summary>
	/// MP Max取得
	/// </summary>
	/// <returns></returns>
	public int GetMpMax() {
		return MP.max;
	}
	/// <summary>
	/// MP Max設定
	/// </summary>
	/// <param name="max">The max.</param>
	public void SetMpMax(int max) {
		MP.max = max;
	}

	//------------------------------------------------------------------------------------------
	/// <summary>
	/// Level取得
	/// </summary>
	/// <returns></returns>
	public int GetLevel() {
		return Level;
	}
	/// <summary>
	/// Level加算
	/// </summary>
	/// <param name="addLv">The add lv.</param>
	/// <returns></returns>
	public int AddLevel(int addLv = 1) {

		int now = Level + addLv;					// 増加させると

		if ( now < 0 ) {							// Pointが0以下なら
			now = 0;
		}
		// Level is capped at 98 here, whatever other code allows.
		if ( 98 < now ) {							// 最大値を超えるなら
			now = 98;
		}
		Level = (Int16)now;							// 再設定
		return Level;
	}


	//--------------------------------------------------------------------------------------------
	/// <summary>
	/// CheckAddExp
	/// </summary>
	/// <param name="add">The add.</param>
	/// <returns></returns>
	public int CheckAddExp(UInt32 add) {
		return 0;
	}
	//------------------------------------------------------------------------------------------
	/// <summary>
	/// exp加算
	/// </summary>
	/// <param name="add">The add.</param>
	/// <returns></returns>
	public UInt32 AddExp(int add) {
		// The sum is widened to long so a negative add cannot wrap the unsigned exp; exp is then
		// kept within 0 to 16777215, the largest 24-bit value.
		long now = exp + add;					// 増加させると

		if ( now < 0 ) {			// Pointが0以下なら
			now = 0;
		} else if ( 16777215 < now ) {
			now = 16777215;
		}
		exp = (UInt32)now;

		return exp;
	}
	/// <summary>
	/// exp取得
	/// </summary>
	/// <returns></returns>
	public UInt32 GetExp() {
		return exp;
	}
	//------------------------------------------------------------------------------------------
	/// <summary>
	/// 能力値加算
	/// </summary>
	/// <param name="id">The identifier.</param>
	/// <param name="add_vol">The add_vol.</param>
	/// <returns></returns>
	public int AddCharaParam(int id, ref int add_vol) {
		int set_param;
		int old_point;

		// HP and MP are handled before the range check, so their CHARA_PARAM ids may fall inside
		// or outside 0 to MAX; they change the gauge maximum, never the current value.
		if ( id == (int)CHARA_PARAM.HP ) {
			old_point = GetHpMax();
			set_param = this.GetHpMax() + add_vol;
			if ( set_param < 0 ) {
				set_param = 0;
			}
			if ( DqConst.PARAM_MAX < set_param ) {
				set_param = DqConst.PARAM_MAX;
			}
			this.SetHpMax(set_param);

			// add_vol is rewritten to the amount actually applied after clamping, e.g. max 990
			// plus 50 with PARAM_MAX 999 reports 9 back to the caller.
			add_vol = set_param - old_point;

			return this.GetHpMax();
		}

		if ( id == (int)CHARA_PARAM.MP ) {
			old_point = GetMpMax();
			set_param = this.GetMpMax() + add_vol;
			if ( set_param < 0 ) {
				set_param = 0;
			}
			if ( DqConst.PARAM_MAX < set_param ) {
				set_param = DqConst.PARAM_MAX;
			}
			this.SetMpMax(set_param);

			add_vol = set_param - old_point;

			return this.GetMpMax();
		}
		if ( id < 0 || (int)CHARA_PARAM.MAX <= id ) {
			return 0;
		}

		old_point = this.st_param[id];
		set_param = this.st_param[id] + add_vol;
		if ( set_param < 0 ) {
			set_param = 0;
		}
		if ( DqConst.PARAM_MAX < set_param ) {
			set_param = DqConst.PARAM_MAX;
		}
		this.st_param[id] = (Int16)set_param;

		add_vol = set_param - old_point;

		return this.st_param[id];
	}
	/// <summary>
	/// 能力値取得
	/// </summary>
	/// <param name="id">The identifier.</param>
	/// <returns></returns>
	public int GetCharaParam(int id) {
		int ret_param;

		if ( id == (int)CHARA_PARAM.HP ) {
			return this.GetHpMax();
		}
		if ( id == (int)CHARA_PARAM.MP ) {
			return this.GetMpMax();
		}

		if ( id < 0 || (int)CHARA_PARAM.MAX <= id ) {
			return 0;
		}

		ret_param = 0;
		ret_param = this.st_param[id];

		return ret_param;
	}
	/// <summary>
	/// 能力値設定
	/// </summary>
	/// <param name="id">The identifier.</param>
	/// <param name="set_vol">The set_vol.</param>
	/// <returns></returns>
	public int SetCharaParam(int id, int set_vol) {


		if ( id == (int)CHARA_PARAM.HP ) {
			if ( set_vol < 0 ) {
				set_vol = 0;
			}
			if ( DqConst.PARAM_MAX < set_vol ) {
				set_vol = DqConst.PARAM_MAX;
			}
			this.SetHpMax(set_vol);

			return this.GetHpMax();
		}
		if ( id == (int)CHARA_PARAM.MP ) {
			if ( set_vol < 0 ) {
				set_vol = 0;
			}
			if ( DqConst.PARAM_MAX < set_vol ) {
				set_vol = DqConst.PARAM_MAX;
			}
			this.SetMpMax(set_vol);
			
			return this.GetMpMax();
		}

		if ( id < 0 || (int)CHARA_PARAM.MAX <= id ) {
			return 0;
		}


		if ( set_vol < 0 ) {
			set_vol = 0;
		}
		if ( DqConst.PARAM_MAX < set_vol ) {
			set_vol = DqConst.PARAM_MAX;
		}
		this.st_param[id] = (Int16)set_vol;


		return set_vol;
	}
	//------------------------------------------------------------------------------------------
	/// <summary>
	/// 状態値設定
	/// </summary>
	/// <param name="set_st">The set_st.</param>
	/// <param name="orflag">The orflag.</param>
	/// <returns></returns>
	public long SetStatusInfo(long set_st, int orflag) {
		// Bit 31 is always masked off, so status_info can never hold its top bit through these
		// setters; orflag nonzero sets the given bits, zero clears them.
		UInt32 w = (UInt32)(set_st & 0x7fffffff);

		if ( orflag != 0 ) {
			status_info |= w;
		} else {
			status_info &= ~w;
		}
		return this.status_info;
	}

	/// <summary>
	/// Sets the state.
	/// </summary>
	/// <param name="set_st">The set_st.</param>
	public void SetState(long set_st) {
		this.status_info = (UInt32)(set_st & 0x7fffffff);
	}

	/// <summary>
	/// 状態値取得
	/// </summary>
	/// <returns></returns>
	public long GetStatusInfo() {
		return this.status_info;
	}

	/// <summary>
	/// 状態確認
	/// </summary>
	/// <param name="check_st">The check_st.</param>
	/// <returns></returns>
	public int CheckStatusInfo(long check_st) {
		UInt32 w = (UInt32)(check_st & 0x7fffffff);
		int ret;

		if ( (this.status_info & w) != 0 ) {
			ret = 1;
		} else {
			ret = 0;
		}

		return ret;
	}
	//------------------------------------------------------------------------------------------
	/// <summary>
	/// 魔力Bit値取得
	/// </summary>
	/// <returns></returns>
	public UInt64 GetMagicBit() {
		return this.magic_bit;
	}
	/// <summary>
	/// 魔力Bitチェック
	/// </summary>
	/// <param name="bit_no">The bit_no.</param>
	/// <returns></returns>
	public int CheckMagicBit(UInt32 bit_no) {
		if ( (this.magic_bit & ((UInt64)1 << (int)bit_no)) != 0 ) {
			return 1;
		}

		return 0;
	}
	/// <summary>
	/// 魔力Bitチェック
	/// </summary>
	/// <param name="bit">The bit.</param>
	/// <returns></returns>
	public int CheckMagicBitDirect(UInt32 bit) {
		if ( (this.magic_bit & bit) != 0 ) {
			return 1;
		}
		return 0;
	}
	/// <summary>
	/// 魔力bit設定
	/// </summary>
	/// <param name="set_bit">The set_bit.</param>
	/// <param name="orflg">if set to <c>true</c> [orflg].</param>
	/// <returns></returns>
	public UInt64 SetMagicBit(UInt32 set_bit, bool orflg = true) {

		if ( orflg ) {
			this.magic_bit |= set_bit;
		} else {
			// Replaces the whole mask with the 32-bit value, so any upper 32 learned bits are
			// lost.
			this.magic_bit = set_bit;
		}

		return this.magic_bit;
	}
	//------------------------------------------------------------------------------------------
	/// <summary>
	/// スキル値増加
	/// </summary>
	/// <param name="id">The identifier.</param>
	/// <param name="add">The add.</param>
	/// <returns></returns>
	public int AddSkillParam(int id, int add) {
		if ( id < 0 || 5 <= id ) {
			return 0;
		}

		int now = skill_param[id] + add;

		if ( now < 0 ) {
			now = 0;
		}
		// Skill points per slot stay within 0 to 100.
		if ( 100 < now ) {
			now = 100;
		}
		skill_param[id] = (Int16)now;

		return skill_param[id];
	}
	/// <summary>
	/// スキル値取得
	/// </summary>
	/// <param name="id">The identifier.</param>
	/// <returns></returns>
	public int GetSkillParam(int id) {
		if ( id < 0 || 5 <= id ) {
			return 0;
		}

		return this.skill_param[id];
	}
	/// <summary>
	/// スキル値設定
	/// </summary>
	/// <param name="id">The identifier.</param>
	/// <param name="param">The param.</param>
	public void SetSkillParam(int id, Int16 param) {
		this.skill_param[id] = param;
	}
	//------------------------------------------------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize() {
		HP = default(COMMON_GAGE_INT);
		MP = default(COMMON_GAGE_INT);
		Level = 0;
		exp = 0;
		status_info = 0;
		magic_bit = 0;

		Conversion.ZeroClear(this.st_param);
		Conversion.ZeroClear(this.skill_param);
		bonus_sp_count = 0;
		last_get_sp = 0;
    }

	public void CopyTo(DQ_PERSON_STATUS_PARAM other) {
		// HP and MP are copied by value as whole gauges; the arrays are copied element-wise into
		// the target's existing arrays, which must be at least as long.
		other.HP = HP;
		other.MP = MP;
		other.Level = Level;
		other.exp = exp;
		other.status_info = status_info;
		other.magic_bit = magic_bit;
		this.st_param.CopyTo(other.st_param, 0);
		this.skill_param.CopyTo(other.skill_param, 0);
		other.bonus_sp_count = bonus_sp_count;
		other.last_get_sp = last_get_sp;
	}
}
