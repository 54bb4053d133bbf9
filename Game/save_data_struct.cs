/*
 * Defines the battle record kept in the save and the per-battle summaries fed into it. After a
 * battle, AddBattleResult takes a BTL_RESULTINFO and its CHK_BTLROUND_INFO and updates the win,
 * escape, all-dead, money, item and kill tallies, plus the stage slots through
 * btl_savedata.AddBtlFlg. CHK_ODOKASU_INFO.AddOdokashiData does the same for chasing monsters off.
 * Each counter is changed through an Add method that clamps it to its cap from btl_savedata. The
 * serializable types pair ZeroClear with CopyTo, and CopyTo writes into the target's existing
 * arrays, so the target must already hold arrays at least as long.
 */
using System;
using System.Collections.Generic;

/* 戦闘情報モンスターデータ */
[Serializable]
public class SAVE_MONSTER_DATA : CppClass {
	/// <summary>
	/// Clamped to 0..99999 by AddKillNum(unit_id, addVal).
	/// </summary>
	public int kill_num;				/* 倒した数 */
	public int oiharatta_num;			/* おいはらった数 */

	/// <summary>
	/// Slot 1 counts drops equal to the monster's aItem[0] and slot 0 counts drops equal to
	/// aItem[1], as CountupMonstersItem maps them.
	/// </summary>
	public short[] get_item_num = new short[ 2 ];
									/* モンスターから拾ったアイテム数 */

	public sbyte kill_lv;				

	/// <summary>
	/// Padding arrays are cleared and copied like real fields, so ZeroClear and CopyTo cover every
	/// serialized member.
	/// </summary>
	public sbyte[] padding_c = new sbyte[3];

	public sbyte[] padding_c2 = new sbyte[16];

	public void ZeroClear()
	{
		kill_num = 0;
		oiharatta_num = 0;
		Conversion.ZeroClear( get_item_num );
		kill_lv = 0;
		Conversion.ZeroClear( padding_c );
		Conversion.ZeroClear( padding_c2 );
	}	

	//チェック用
	public void CopyTo(SAVE_MONSTER_DATA other)
	{
		other.kill_num = this.kill_num;
		other.oiharatta_num = this.oiharatta_num;
		// Array.CopyTo needs the target arrays to exist and be long enough, otherwise it throws.
		this.get_item_num.CopyTo( other.get_item_num, 0 );
		other.kill_lv = this.kill_lv;
		this.padding_c.CopyTo( other.padding_c, 0 );
		this.padding_c2.CopyTo( other.padding_c2, 0 );
	}
};

/* 戦闘結果情報使用用 */
public class CHK_BTLROUND_INFO : CppClass {
	/* ラウンド終了時に使われている変数 */
	public BTL_ROUND_RESULT		result;		/* ラウンドの結果 */
	/// <summary>
	/// AddBattleResult counts a win as a victory only when this is WIN; any other win type counts
	/// as a win without fighting.
	/// </summary>
	public BTL_ROUND_WIN_TYPE	result_type;/* 勝利の種類 */
	public DEFEAT_MESSAGE		defeat_type;/* 討伐メッセージの種類 */

	public int		defeat_p_unit_id;	/* 撃破メッセージ用ユニットID */
	public int		defeat_p_unit_num;	/* 撃破メッセージ用の数1 */
	public int		defeat_p_unit_num2;	/* 撃破メッセージ用の数2 */

	public int		defeat_unit_types;	/* 倒した数(種類) */
	/// <summary>
	/// Parallel with defeat_unit_num. Only the first defeat_unit_types entries are read when kills
	/// are tallied.
	/// </summary>
	public int[]	defeat_unit_id = new int[btl_savedata.DEFEAT_UNIT_TYPE_MAX];	/* 倒したモンスター */
	public int[]	defeat_unit_num = new int[btl_savedata.DEFEAT_UNIT_TYPE_MAX];	/* 倒した数 */
	/// <summary>
	/// Paired by index with item; an entry whose unit id is 0 or below is skipped when drops are
	/// counted.
	/// </summary>
	public int[]	unit_id = new int[ btl_savedata.CHECK_BTL_ENC_NUM ];
	public int[]	item = new int[ btl_savedata.CHECK_BTL_ENC_NUM ];//モンスターから取得したアイテム
	public int      exp;
	public int      gold;
	public int      item_cnt;
	
	//げんき玉を使用したか
	public int genki_count;

	public int genki_rest
	{
		// Gives 0 after one use and -1 when never used.
		get{ return genki_count - 1; }
	}

	public bool is_acted_genki
	{
		get{ return this.genki_count > 0; }
	}
};

/* 戦闘結果情報 */
public class BTL_RESULTINFO : CppClass {
	/// <summary>
	/// Compared against dq_btl_seq.BTL_SEQ_RESULT values cast to int.
	/// </summary>
	public int result;
	/// <summary>
	/// An escape with dead_num below 1 also raises the count of escapes without deaths.
	/// </summary>
	public int dead_num;
	public bool first_attack;				// 先制攻撃が成功したか
	public int kaishin_num;					// 会心の回数
	public CHK_BTLROUND_INFO end_inf = new CHK_BTLROUND_INFO();
};

/* ダメージパフォーマンス情報 */
/* 変更したらnative c側と同じものにすること */
[Serializable]
public class DMG_PERFORMANCE : CppClass {
	public int	id;				//最大ダメージを出したユニットID
	public int 	max;			//最大ダメージ
	public int[] padding =new int[ 2 ];

	public void ZeroClear()
	{
		this.id = 0;
		this.max = 0;
		Conversion.ZeroClear( this.padding );
	}
	public void CopyTo(DMG_PERFORMANCE other)
	{
		// Only id and max are copied; padding is left as it is in the target.
		other.id = this.id;
		other.max = this.max;
	}
};
/* 緊張度情報 */
/* 変更したらnative c側と同じものにすること */
[Serializable]
public class BTL_SCORE_TENSION : CppClass {
	/// <summary>
	/// Numerator of the tension percentage. AddTensionChild keeps it in 0..100000.
	/// </summary>
	public float	child;			//緊張度計算の子
	/// <summary>
	/// Denominator before the +10 offset. AddTensionMother keeps it in 0..2147483646.
	/// </summary>
	public int	mother;	//緊張度計算の母
	
	/// <summary>
	/// Changed by AddTensionSuka and clamped the same way as mother.
	/// </summary>
	public int	btlend_tame;

	public int[]	dmy= new int[ 5 ];

	public void ZeroClear()
	{
		this.child = 0;
		this.mother = 0;
		this.btlend_tame = 0;
		Conversion.ZeroClear( this.dmy );
	}
	public void CopyTo(BTL_SCORE_TENSION other)
	{
		other.child = this.child;
		other.mother = this.mother;
		other.btlend_tame = this.btlend_tame;
		this.dmy.CopyTo( other.dmy, 0 );
	}
};


/* おいはらい戦歴関数用 */
public class CHK_ODOKASU_INFO : CppClass {
	public bool		flag;			//他のフラグ項目を見るか
	public int		escape;			// 逃げられた 
	public int		sukumi;			// すくみ回避
	public int		battle;			// 戦闘ボタンを押した
	public int		no_reaction;	// 無反応

	/// <summary>
	/// All parameters default, so new CHK_ODOKASU_INFO() has flag false and is ignored by
	/// AddOdokashiData.
	/// </summary>
	public CHK_ODOKASU_INFO(bool f_ = false, int	e_ = 0, int	s_ = 0, int	b_ = 0, int n_ = 0) {
		flag = f_;
		escape = e_;
		sukumi = s_;
		battle = b_;
		no_reaction = n_;
	}

	/* 追加した値を計算せずに保存するだけの処理 */
	public static void AddOdokashiData(CHK_ODOKASU_INFO info) {

		// With flag false, nothing is recorded, not even the attempt count.
		if (info.flag == false) {
			return;
		}

		CSaveBattleData btlsv = dq_main.SaveData.BattleData;

		// Each accepted call counts one chase attempt whatever the outcome values are.
		btlsv.AddOdokasitaNum(1);

		/* 全体傾向値 */
		btlsv.odokasu_nige_num += info.escape;
		btlsv.odokasu_sukumi_num += info.sukumi;
		btlsv.odokasu_btl_num += info.battle;
		btlsv.odokasu_noreact_num += info.no_reaction;

		/* 上限値超えてないかチェック */
		if (2147483646 < btlsv.odokasu_nige_num) {
			btlsv.odokasu_nige_num = int.MaxValue;
		}
		if (2147483646 < btlsv.odokasu_sukumi_num) {
			btlsv.odokasu_sukumi_num = int.MaxValue;
		}
		if (2147483646 < btlsv.odokasu_btl_num) {
			btlsv.odokasu_btl_num = int.MaxValue;
		}
		if (2147483646 < btlsv.odokasu_noreact_num) {
			btlsv.odokasu_noreact_num = int.MaxValue;
		}

		/* 戦歴特殊関数 */
		btl_savedata.AddBtlFlg(btl_savedata.GetSenrekiBigFlagAuto(), (int)btl_savedata.SENREKI_SPFUNCTYPE.OIHARAI, info.escape);
	}
};

[Serializable]
public class CSaveBattleData {
	/* 遭遇数 */
	public int		m_battle_encount_num;

	/* 総討伐数 */
	public int		m_battle_kill_total_num;

	/* おいはらい成功回数 */
	public int		m_battle_oiharatta_num;

	/* 勝利数 */
	public int		m_battle_victory_num;

	/* 不戦勝数 */
	public int		m_battle_husensyou_num;

	/* 逃走数 */
	public int		m_battle_escape_num;

	/* 全滅数 */
	public int		m_battle_all_dead_num;

	/* 会心数 */
	public int		m_battle_kaishin_num;

	/* 先制攻撃数 */
	public int		m_battle_first_attack_num;

	/* 戦闘で獲得したお金 */
	public uint		m_battle_get_money;

	/* 歩行距離 */
	public float	field_walk_dist;

	public float	field_mithia_walk;

	/* 死亡者なしの逃走数 */
	public int		m_battle_escape_none_dead_num;

	/* おいはらい作戦回数情報 */
	public int	odokasu_nige_num;			// 逃げられた 
	/// <summary>
	/// These four outcome counters are summed by GetOdokasitaMonsterNum; the battle-button count
	/// doubles as the failure count.
	/// </summary>
	public int	odokasu_sukumi_num;		// すくみ回避
	public int	odokasu_btl_num;			// 戦闘ボタンを押した
	public int	odokasu_noreact_num;		// 無反応

	/* モンスター図鑑用のモンスター情報 */
	public ClassList<SAVE_MONSTER_DATA> m_monster_data = new ClassList<SAVE_MONSTER_DATA>( btl_savedata.DQ_BATTLE_MONSTER_DATA_NUM, true );
	
	/* 死亡数[0～3] */
	public int[]	dead_count = new int[4];
	
	/* 緊張度情報 */
	public BTL_SCORE_TENSION			btl_tension = new BTL_SCORE_TENSION();

	/// <summary>
	/// Holds the largest single damage seen and the unit that dealt it, updated by
	/// CheckMaxPerformance.
	/// </summary>
	public DMG_PERFORMANCE		dmg_performance = new DMG_PERFORMANCE();

	public int[]	dmy_i = new int[3];

	/* スクリプト参照用.戦歴値 */
	public int[]	flag_chk_val_i = new int[16];
	/// <summary>
	/// Holds the stage counters that AddBtlFlg keeps in 0..10000.
	/// </summary>
	public short[]	flag_chk_val_s = new short[64];
	/* 魔法ビン情報 */
	public uint	metal_exp;

	public int[]	padding_i = new int[2];

	public int[]	dmy = new int[15];


	/// <summary>
	/// Slot 0 gets the first-attack total and slot 1 the critical-hit total from AddBattleResult.
	/// </summary>
	public int[]	touch_val_i = new int[16];

	public CSaveBattleData() {
		// Every field is reset here, so a new record starts with all counters at zero.
		this.Initialize();
	}

	/* unit_idが壊れている場合には、NULLとして安全策をとる */
	public SAVE_MONSTER_DATA GetMonsterData(int unit_id) {
		// An id that maps outside 0..511 yields null. Callers here check for null and skip the
		// update.
		int book_id = dq_battle_data.btlMonsterParam.UnitIDtoBookID(unit_id);
		if ((book_id < 0) || (btl_savedata.DQ_BATTLE_MONSTER_DATA_NUM <= book_id)) {
			return null;
		}
		return this.m_monster_data[ book_id ];
	}

	/* モンスター遭遇数加算 */
	public int AddEncountNum( int add = 1 ) {
		// The total is held in 0..999999. For example, 999998 + 5 stores 999999, and a negative
		// add below zero stores 0.
		int encount_num = this.m_battle_encount_num + add;
		if (encount_num < 0) {
			encount_num = 0;
		}
		if (btl_savedata.DQ_BATTLE_ENCOUNT_MAX < encount_num) {
			encount_num = btl_savedata.DQ_BATTLE_ENCOUNT_MAX;
		}

		this.m_battle_encount_num = encount_num;

		return this.m_battle_encount_num;
	}
	public int GetEncountNum() {
		return this.m_battle_encount_num;
	}

	/* 戦闘で獲得したお金 */
	public uint AddBattleMoney(int addVal) {
		uint getMoneyNum = this.m_battle_get_money + ( uint )addVal;
		if (getMoneyNum < 0) {
			getMoneyNum = 0;
		}
		// Example: 99999990 + 20 stores 99999999.
		if (btl_savedata.DQ_BATTLE_GETMONEY_MAX < getMoneyNum) {
			getMoneyNum = btl_savedata.DQ_BATTLE_GETMONEY_MAX;
		}

		this.m_battle_get_money = getMoneyNum;

		return this.m_battle_get_money;
	}
	public uint GetBattleMoney() {
		return this.m_battle_get_money;
	}

	/* モンスターごとの討伐数加算 */
	public int AddKillNum(int unit_id, int addVal) {
		SAVE_MONSTER_DATA mdat = this.GetMonsterData(unit_id);
		// An unknown monster is skipped silently. The method returns 0 in every case, not the new
		// count.
		if( mdat != null ){
			int killSum = mdat.kill_num + addVal;
			if (btl_savedata.DQ_BATTLE_MONSTER_PSL_KILL < killSum) {
				killSum = btl_savedata.DQ_BATTLE_MONSTER_PSL_KILL;
			} else if (killSum < 0) {
				killSum = 0;
			}
			mdat.kill_num = killSum;
		}
		return 0;
	}

	/* 会心回数情報 */
	public int GetKaishinNum() {
		return this.m_battle_kaishin_num;
	}
	/* 先制回数情報 */
	public int GetFirstAttackNum() {
		return this.m_battle_first_attack_num;
	}

	/* 戦闘終了ごとに呼び出す処理 */
	public int AddKaishinNum(int an) {
		int a = this.m_battle_kaishin_num + an;
		// Only the 999999 cap is applied; the new total is returned.
		this.m_battle_kaishin_num = ((a > btl_savedata.DQ_BATTLE_KAISHIN_MAX)? btl_savedata.DQ_BATTLE_KAISHIN_MAX : a);

		return this.GetKaishinNum();
	}
	/* 戦闘終了ごとに呼び出す処理 */
	public int AddFirstAttackNum(int an) {
		int a = this.m_battle_first_attack_num + an;
		this.m_battle_first_attack_num = ((a > btl_savedata.DQ_BATTLE_FIRST_ATTACK_MAX)? btl_savedata.DQ_BATTLE_FIRST_ATTACK_MAX : a);

		return this.GetFirstAttackNum();
	}

	/* モンスターから取得したアイテム数を加算 */
	public int CountupMonstersItem(int unit_id, int item_id) {
		// A unit id of 0 or below marks an empty slot and returns 0.
		if (unit_id <= 0) {
			return 0;
		}

		short ret = 0;
		SAVE_MONSTER_DATA mdat = this.GetMonsterData(unit_id);
		BTL_MONSTER_PARAM prm = dq_battle_data.btlMonsterParam.GetMonsterParam(unit_id);
		if ((mdat != null) && (prm != null)) {
			int idx = -1;
			// An item matching neither drop of the monster changes nothing and returns 0.
			// Otherwise the slot count grows by one up to 999 and the new count is returned.
			if (item_id == prm.aItem[ 0 ]) {
				idx = 1;
			} else if (item_id == prm.aItem[ 1 ]) {
				idx = 0;
			}

			if (idx >= 0) {
				ret = mdat.get_item_num[ idx ];
				if( ret < 999 ){
					ret++;
				}
				mdat.get_item_num[ idx ] = ret;
			}
		}
		return ret;
	}

	/* 全モンスター討伐数加算 */
	public int AddKillNum(int addVal) {
		// The total is held in 0..999999.
		int killSum = this.m_battle_kill_total_num + addVal;
		if (killSum < 0) {
			killSum = 0;
		}
		if (btl_savedata.DQ_BATTLE_KILL_MAX < killSum) {
			killSum = btl_savedata.DQ_BATTLE_KILL_MAX;
		}

		this.m_battle_kill_total_num = killSum;

		return this.m_battle_kill_total_num;
	}
	public int GetKillNum() {
		return this.m_battle_kill_total_num;
	}

	/* おいはらい成功回数 */
	public int AddOdokasitaNum(int addVal) {
		int odokasuSum = this.m_battle_oiharatta_num + addVal;
		if (odokasuSum < 0) {
			odokasuSum = 0;
		}
		if (btl_savedata.DQ_BATTLE_ODOKASU_MAX < odokasuSum) {
			odokasuSum = btl_savedata.DQ_BATTLE_ODOKASU_MAX;
		}

		this.m_battle_oiharatta_num = odokasuSum;

		return this.m_battle_oiharatta_num;
	}
	/* 追い払い合計 */
	public int GetOdokasitaMonsterNum() {
		/* 全体傾向値合計 */
		int odokasuTotal = 0;
		odokasuTotal += this.odokasu_nige_num;
		odokasuTotal += this.odokasu_sukumi_num;
		odokasuTotal += this.odokasu_btl_num;			/* 戦闘ボタンを押した */
		odokasuTotal += this.odokasu_noreact_num;		/* 無反応 */
		return odokasuTotal;
	}
	/* 追い払い失敗回数 */
	public int GetOdokashiFailNum() {
		return this.odokasu_btl_num; 
	}
	public int GetOdokashitaTotal() {
		return this.m_battle_oiharatta_num;
	}

	/* 戦闘結果を戦歴に反映する */
	public void AddBattleResult(BTL_RESULTINFO info) {
		CScenario scenario = dq_main.SaveData.Scenario;
		// The stage comes from GetProgress and GetChapter, not from the counters
		// GetSenrekiBigFlagAuto reads.
		int special_flag = btl_savedata.GetSenrekiBigFlag(scenario.GetProgress(), scenario.GetChapter(scenario.GetProgress()));

		// While this bit is set, the touch slots are not refreshed, but the totals below still
		// grow.
		bool nerawate = dq_main.SaveData.GetBitFlag(CSaveData.Flag.NERAWARETE);
		/* ------------------------ */
		if (info.first_attack) {
			this.AddFirstAttackNum(1);
			if (nerawate == false) {
				btl_savedata.SetTouchBtlFlag(0, this.GetFirstAttackNum());
			}
		}
		if (0 < info.kaishin_num) {
			this.AddKaishinNum(info.kaishin_num);
			if (nerawate == false) {
				btl_savedata.SetTouchBtlFlag(1, this.GetKaishinNum());
			}
		}

		// WIN counts a victory or a win without fighting, adds gold and drops. ESCAPE and ALLDEAD
		// count and raise their stage slot. ONDOKASE_SUCCESS counts only as a victory. Other
		// results change no counters in this switch.
		switch (info.result) {
		case (int)dq_btl_seq.BTL_SEQ_RESULT.WIN:	//勝利  

			if( info.end_inf.result_type == BTL_ROUND_WIN_TYPE.WIN ){
				if (this.m_battle_victory_num < btl_savedata.DQ_BATTLE_VICTORY_MAX) {
					this.m_battle_victory_num++;
				}
			}else{
				if (this.m_battle_husensyou_num < btl_savedata.DQ_BATTLE_HUSENSYOU_MAX) {
					this.m_battle_husensyou_num++;
				}
			}

			// Gold is added only for a WIN result.
			this.AddBattleMoney( info.end_inf.gold );

			/* モンスター図鑑用.アイテム加算処理 */
			for (int i = 0; i < btl_savedata.CHECK_BTL_ENC_NUM; i++) {
				this.CountupMonstersItem(info.end_inf.unit_id[ i ], info.end_inf.item[ i ]);
			}

			break;

		case (int)dq_btl_seq.BTL_SEQ_RESULT.ESCAPE:		//逃げた
			if (this.m_battle_escape_num < btl_savedata.DQ_BATTLE_ESCAPE_MAX) {
				this.m_battle_escape_num++;
			}

			/* 戦歴用 */
			btl_savedata.AddBtlFlg(special_flag, (int)btl_savedata.SENREKI_SPFUNCTYPE.ESCAPE, 1);

			if (info.dead_num < 1) {
				if (this.m_battle_escape_none_dead_num < btl_savedata.DQ_BATTLE_ESCAPE_MAX) {
					this.m_battle_escape_none_dead_num++;
				}
			}

			break;

		case (int)dq_btl_seq.BTL_SEQ_RESULT.ALLDEAD:	//全滅
			if (this.m_battle_all_dead_num < btl_savedata.DQ_BATTLE_ALLDEAD_MAX) {
				this.m_battle_all_dead_num++;
			}
			/* 戦歴用 */
			btl_savedata.AddBtlFlg(special_flag, (int)btl_savedata.SENREKI_SPFUNCTYPE.ZENMETSU, 1);

			break;

		case (int)dq_btl_seq.BTL_SEQ_RESULT.ONDOKASE_SUCCESS:
			if (this.m_battle_victory_num < btl_savedata.DQ_BATTLE_VICTORY_MAX) {
				this.m_battle_victory_num++;
			}

			break;
		}

		/* イベント戦闘で全滅した場合は討伐数に加算しない */
		if( dq_ctrl_ext.IsRunEventBattle() &&  !btl_playdata.IsBattleLoadPlayMode() &&
				(info.result == (int)dq_btl_seq.BTL_SEQ_RESULT.ALLDEAD) ){
			return;	
		}
		
		/* 祭りの時は倒したにならない */
		if (mloop_sub.GetJumpFesta()) {
			return;
		}

		/* モンスターの数を数える */
		for (int i = 0; i < info.end_inf.defeat_unit_types; i++) {
			// Each defeated type adds its count to the overall total and to that monster's own
			// entry.
			this.AddKillNum(info.end_inf.defeat_unit_num[ i ]);			/* モンスター討伐数全体 */

			this.AddKillNum(info.end_inf.defeat_unit_id[ i ], info.end_inf.defeat_unit_num[ i ]);
		}
	}

	/* 総討伐数とモンスターごとの討伐数を1加算する */
	public void IncrementKillNum(int unit_id) {
		// Same two updates as one loop step in AddBattleResult, for a single kill.
		this.AddKillNum(1);
		this.AddKillNum(unit_id,1);
	}

	public int GetViectoryNum() {
		return this.m_battle_victory_num;
	}
	public int GetHusensyouNum() {
		return this.m_battle_husensyou_num;
	}
	public int GetAllDeadNum() {
		return this.m_battle_all_dead_num;
	}
	public int GetEscapeNum() {
		return this.m_battle_escape_num;
	}

	/* 最大ダメージを更新したかチェック */
	public int CheckMaxPerformance(int unit_id, int dmg, int set = 1) {
		bool raiseflag = false;
		// Only strictly greater damage counts as a new record. With max 500, a hit of 500 returns
		// 0 and changes nothing.
		if (this.dmg_performance.max < dmg) {
			raiseflag = true;
		}

		// set 0 only tests the damage and never stores it; the return value is still 1 or 0.
		if (set != 0) {
			if (raiseflag) {
				this.dmg_performance.id = unit_id;
				this.dmg_performance.max = dmg; 
			}
		}

		return (raiseflag ? 1 : 0);
	}
	public DMG_PERFORMANCE GetDmgPerformance() {
		return this.dmg_performance;
	}

	public void ResetDeadCount() {
		this.dead_count[ 0 ] = 0;
		this.dead_count[ 1 ] = 0;
		this.dead_count[ 2 ] = 0;
		this.dead_count[ 3 ] = 0;
	}
	public void AddDeadCount(int id) {
		if ((id < 0) || (3 < id)) {
			return;
		}

		// The count stops at int.MaxValue - 1.
		if (this.dead_count[ id ] < (int.MaxValue - 1) ){
			this.dead_count[ id ]++;
		}
	}
	public int GetDeadCount(int id) {
		// Ids outside 0..3 read as 0.
		if ((id < 0) || (3 < id)) {
			return 0;
		}

		return this.dead_count[ id ];
	}
	
	public void AddTensionChild(float addVal) {
		this.btl_tension.child += addVal;
		if ((this.btl_tension.child) < 0) {
			this.btl_tension.child = 0;
		}
		// The child is held in 0..100000.
		if (100000f < (this.btl_tension.child)) {
			this.btl_tension.child = 100000f;
		}
	}
	
	public void AddTensionMother(int addVal) {
		int mother = this.btl_tension.mother + addVal;
		if ((mother) < 0) {
			mother = 0;
		}
		// The mother is held in 0..2147483646, which keeps getTensionPerformance's divisor
		// positive.
		if (2147483646 < mother) {
			mother = 2147483646;
		}

		this.btl_tension.mother = mother;
	}

	public void AddTensionSuka(int addVal) {
		int mother = this.btl_tension.btlend_tame + addVal;
		if ((mother) < 0) {
			mother = 0;
		}
		if (2147483646 < mother) {
			mother = 2147483646;
		}

		this.btl_tension.btlend_tame = mother;
	}
	public int GetTensionLimmit() {
		int addLimit = 3;

		// Example: mother 89 gives 99, so the limit is 3; mother 90 gives 100, so it is 4.
		if (btl_savedata.DQ_BTL_TENSION_MOTHER_BORDER <= (btl_savedata.DQ_BTL_TENSION_MOTHER_INIT + this.btl_tension.mother)) {
			addLimit = 4;
		}
		return addLimit;
	}
	public int GetTensionPerformance() {
		return btl_savedata.getTensionPerformance(this.btl_tension.mother, this.btl_tension.child);
	}

	/* 戻りは緊張度、引数に緊張度情報をコピーする */
	public float GetTensionInfo(BTL_SCORE_TENSION info) {

		// The tension fields are copied first; the int percentage is then widened to float.
		this.btl_tension.CopyTo(info);

		return this.GetTensionPerformance();
	}

	/* 歩行距離取得 */
	public float GetFieldWalkDistance(int gettype) {
		if (gettype == ( int )DIST.DIST_KM) {
			// The stored distance is divided by 20000, and DIST_KM_SENREKI multiplies that by 10.
			// For example, 50000 gives 2.5 or 25, and any other gettype returns the raw value.
			return this.field_walk_dist / 20000;
		} else if (gettype == ( int )DIST.DIST_KM_SENREKI) {
			return this.field_walk_dist / 20000 * 10;
		} else {
			return this.field_walk_dist;
		}
	}

	/* 歩行距離加算 */
	public void Step(float dist) {
		this.field_walk_dist += dist;
		// The distance is held in 0..199980000, which is 9999 after the /20000 conversion.
		if (btl_savedata.DQ_FIELD_WALK_DISTANCE < this.field_walk_dist) {
			this.field_walk_dist = btl_savedata.DQ_FIELD_WALK_DISTANCE;
		}
		if( this.field_walk_dist < 0 ){
			this.field_walk_dist = 0;
		}
	}

	public enum DIST {
		DIST_NORMAL = 0,
		DIST_KM,
		DIST_KM_SENREKI,
	};

	/* GetFieldWalkDistanceの種類: TOAL in whole km, PLAYER and FIELD in tenths of a km (the
	   career record shows km and one decimal digit) */
	public static class FIELD_WALK_DISTANCE_TYPE {
		public const int TOAL = (int)DIST.DIST_KM;
		public const int PLAYER = (int)DIST.DIST_KM_SENREKI;
	}
	public static class eFieldTypeID {
		public const int FIELD = (int)DIST.DIST_KM_SENREKI;
	}

	/* GetBtlScoreNumの種類: type 0 is the only score kept (metal_exp) */
	public static class BTL_SCORE {
		public const int GOLD = 0;
	}

	/* 各戦歴情報 */
	public void AddBtlScoreNum(int type, int addVal) {
		/* 魔法ビン情報 */
		if (type == 0) {
			// uint plus int is computed as long, so a negative add cannot wrap. The result is
			// clamped to 0..int.MaxValue before being stored as uint. Types other than 0 are
			// ignored.
			long addVaL = metal_exp + addVal;
			if (addVaL < 0) {
				addVaL = 0;
			}
			if (int.MaxValue < addVaL) {
				addVaL = int.MaxValue;
			}
			this.metal_exp = ( uint )addVaL;
		}
	}

	public uint GetBtlScoreNum(int type) {
		/* 魔法ビン情報 */
		if (type == 0) {
			return this.metal_exp;
		}

		// Types other than 0 read as 0.
		return 0;
	}
	
	public void Initialize() {
		this.m_battle_encount_num = 0;
		this.m_battle_kill_total_num = 0;
		this.m_battle_oiharatta_num = 0;
		this.m_battle_victory_num = 0;
		this.m_battle_husensyou_num = 0;
		this.m_battle_escape_num = 0;
		this.m_battle_all_dead_num = 0;
		this.m_battle_get_money = 0;
		this.m_battle_kaishin_num = 0;
		this.m_battle_first_attack_num = 0;
		this.field_walk_dist = 0;
		this.field_mithia_walk = 0;
		Conversion.ZeroClear( this.padding_i );
		this.dmg_performance.ZeroClear();
		// Monster entries are cleared in place, so this loop needs every element of m_monster_data
		// to exist.
		for( int i = 0; i < this.m_monster_data.Count; ++i ){
			this.m_monster_data[ i ].ZeroClear();
		}
		Conversion.ZeroClear( this.dead_count );
		this.btl_tension.ZeroClear();
		this.m_battle_escape_none_dead_num = 0;
		this.odokasu_nige_num = 0;
		this.odokasu_sukumi_num = 0;
		this.odokasu_btl_num = 0;
		this.odokasu_noreact_num = 0;
		Conversion.ZeroClear( this.dmy_i );
		Conversion.ZeroClear( this.flag_chk_val_i );
		Conversion.ZeroClear( this.flag_chk_val_s );
		this.metal_exp = 0;
		Conversion.ZeroClear( this.dmy );
		Conversion.ZeroClear( this.touch_val_i );
	}
	//チェック用メソッド
	public void CopyTo(CSaveBattleData other)
	{
		other.m_battle_encount_num = this.m_battle_encount_num;
		other.m_battle_kill_total_num = this.m_battle_kill_total_num;
		other.m_battle_oiharatta_num = this.m_battle_oiharatta_num;
		other.m_battle_victory_num = this.m_battle_victory_num;
		other.m_battle_husensyou_num = this.m_battle_husensyou_num;
		other.m_battle_escape_num = this.m_battle_escape_num;
		other.m_battle_all_dead_num = this.m_battle_all_dead_num;
		other.m_battle_get_money = this.m_battle_get_money;
		other.m_battle_kaishin_num = this.m_battle_kaishin_num;
		other.m_battle_first_attack_num = this.m_battle_first_attack_num;
		other.field_walk_dist = this.field_walk_dist;
		other.field_mithia_walk = this.field_mithia_walk;
		this.padding_i.CopyTo( other.padding_i, 0 );
		this.dmg_performance.CopyTo( other.dmg_performance );
		// Null monster entries in the source are skipped, and their target entries keep their old
		// values.
		if( this.m_monster_data != null ){
			for( int i = 0; i < this.m_monster_data.Count; ++i ){
				if( this.m_monster_data[ i ] != null ){
					this.m_monster_data[ i ].CopyTo( other.m_monster_data[ i ] );
				}
			}
		}
		this.dead_count.CopyTo( other.dead_count, 0 );
		this.btl_tension.CopyTo( other.btl_tension );
		other.m_battle_escape_none_dead_num = this.m_battle_escape_none_dead_num;
		other.odokasu_nige_num = this.odokasu_nige_num;
		other.odokasu_sukumi_num = this.odokasu_sukumi_num;
		other.odokasu_btl_num = this.odokasu_btl_num;
		other.odokasu_noreact_num = this.odokasu_noreact_num;
		this.dmy_i.CopyTo( other.dmy_i, 0 );
		this.flag_chk_val_i.CopyTo( other.flag_chk_val_i, 0 );
		this.flag_chk_val_s.CopyTo( other.flag_chk_val_s, 0 );
		other.metal_exp = this.metal_exp;
		this.dmy.CopyTo( other.dmy, 0 );
		this.touch_val_i.CopyTo( other.touch_val_i, 0 );
	}
};
