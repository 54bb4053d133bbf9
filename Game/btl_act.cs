/*
 * Defines battle-action support types and helpers. BTL_TMP_OBJ tracks a loaded file with its scene
 * character and texture block so they can be released later, EZMOS_SEQ holds the step counters,
 * positions and motion data of one attacker-defender sequence, and btl_act holds static helpers.
 * Most helpers forward to the monster AI and monster parameter tables, classify actions and
 * effects, or unpack packed spell-defense values. LoadActionEffectData reads three effect files
 * into an mgCStack and, when given the caller's stack, points the shared s_EffStack at the bytes
 * it used.
 */
using System;

[System.Serializable]
public class BTL_TMP_OBJ
{
	public BTL_TMP_OBJ()
	{
	}
	public string filename;
	
	public short scene_type;
	public int scene_id;
	public short tex_no;
	
	/// <summary>
	/// Sets scene_id and tex_no to -1, the value Delete reads as nothing to release, and scene_type
	/// to 4, the same value Set uses by default.
	/// </summary>
	public void Init(dqCScene scene)
	{
		filename = string.Empty;
		scene_id = -1;
		tex_no = -1;
		scene_type = 4;
	}
	
	/// <summary>
	/// Records only the file name and type and leaves scene_id and tex_no as they are.
	/// </summary>
	public void Set(string file, int type = 4)
	{
		filename = file;
		scene_type = (short)type;
	}
	
	/// <summary>
	/// Releases the texture block and the scene character only when their ids are zero or more; it
	/// leaves both ids unchanged afterwards.
	/// </summary>
	public void Delete(dqCScene scene)
	{
		mgCTextureManager texmgr = mglib.mgGetTextureManager();
		
		if(tex_no > -1){
			texmgr.DeleteBlock(tex_no);
		}
		
		if(scene_id > -1){
			scene.DeleteChara(scene_id);
		}
	}
}

[System.Serializable]
public class EZMOS_SEQ
{
	public int mode;
	public int unit1_id;
	public int unit2_id;
	public CCharacter2 unit1;
	public CCharacter2 unit2;
	public sceVu0FVECTOR base_pos;
	public sceVu0FVECTOR goal_pos;
	public sceVu0FVECTOR mov_vec;
	public sceVu0FVECTOR back_vec;
	public BTL_MOTION_PARAM act;
	public BTL_MOTION_PARAM def;
	
	public int seq_step;
	public int group_step;
	public int cnt_step;
	
	public int attack_max;
	public int attack_step;
	public float frm_step_weight;
	
	public EZMOS_SEQ before_seq;//キャンセルした際、戻るべきシーケンス
	public VIS_COMMAND_OBJ vis_obj;//エコーのビジュアルコマンド格納先
	public BTL_ACTION_TARGETINFO p_vis_target;//視覚コマンド実行都合のターゲット情報
	public char impact_action_end;
	public bool skip_flag;
	
	public sbyte[] motion_skip = new sbyte[2];
	public int[] val = new int[4];
	
	public EZMOS_SEQ ()
	{

	}
	
	/// <summary>
	/// Resets counters, vectors, arrays and references; vis_obj, p_vis_target, impact_action_end
	/// and skip_flag keep their values. The four vectors must already exist for their ZeroClear
	/// calls.
	/// </summary>
	public void ZeroClear()
	{
		mode = 0;
		unit1_id = 0;
		unit2_id = 0;
		unit1 = null;
		unit2 = null;
		base_pos.ZeroClear();
		goal_pos.ZeroClear();
		mov_vec.ZeroClear();
		back_vec.ZeroClear();
		act = null;
		def = null;
		
		seq_step = 0;
		group_step = 0;
		cnt_step = 0;
		
		attack_max = 0;
		attack_step = 0;
		frm_step_weight = 0;
		
		for(int i=0; i<motion_skip.Length; i++)
		{
			motion_skip[i] = 0;
		}
		for(int i=0; i<val.Length; i++)
		{
			val[i] = 0;
		}
		
		before_seq = null;
	}
}

[System.Serializable]
public class EZMOS_SEQ_ARG
{
	public EZMOS_SEQ_ARG ()
	{
	}
	
	public EZMOS_SEQ seq;
	public VIS_COMMAND_OBJ visobj;
	public long[] val = new long[4];
}

public static class btl_act
{
	static btl_act()
	{
		s_LoadFile = false;
		s_EffStack = new mgCStack();
	}
	
	public static void Log(string str, bool warning = false)
	{
		if(DebugDefs.BATTLE_ACTSPT_LOG_OUT) {
			if(warning){
				BattleDebug.LogWarning( str );
			}
			else{
				BattleDebug.Log( str );
			}
		}
	}
	
	public static ACTION_DATA bactGetActionData(ACTION_LIST_E idx)
	{
		return dq_battle.monsterAI.getActionDataPtr(idx);
	}
	
	public static ACTION_DAMAGE bactGetActionDamage(ACTION_DAMAGE_E dmg_type)
	{
		return dq_battle.monsterAI.getDamageDataPtr(dmg_type);
	}
	
	public static BTL_MONSTER_PARAM bactGetMonsterParam(int unit_id)
	{
		return dq_battle_data.btlMonsterParam.GetMonsterParam(unit_id);
	}
	
	/// <summary>
	/// Returns only the first entry of the action table array.
	/// </summary>
	public static ACTION_TABLE bactGetActionTable()
	{
		return dq_battle.monsterAI.getActionTablePtr()[0];
	}
	
	public static BATTLE_TABLE bactGetBattleTable()
	{
		return dq_battle.monsterAI.getBattleTablePtr();
	}
	
	//-------------------------------------------------
	//	それは逃げる行動か？
	//-------------------------------------------------
	public static bool bactIsEscapeAction(ACTION_LIST_E act_id)
	{
		switch(act_id){
		case ACTION_LIST_E.NIGERU:
		case ACTION_LIST_E.CALL_NIGERU:
		case ACTION_LIST_E.RUNAWAY_M:
		case ACTION_LIST_E.KONRAN_NIGEDASU:
			return true;
		default:
			break;
		}
		return false;
	}
	
	//---	自爆系の行動か？-----------------------------
	public static bool bactIsZibakuAction(ACTION_LIST_E act_id)
	{
		switch(act_id){
		case ACTION_LIST_E.MEGANTE:
		case ACTION_LIST_E.MEGAZARU:
		case ACTION_LIST_E.MEGAZARU_DANCE:
		case ACTION_LIST_E.SYOU_BAKUHATSU:
		case ACTION_LIST_E.MEGANTE_M:
			return true;
		default:
			break;
		}
		return false;
	}
	
	//-------------------------------------------------
	//	呪文の抵抗率（確率）を返す
	//-------------------------------------------------
	public static float bactGetSpellProbRate( MAGIC_TYPE type, int spell_def )
	{
		// Out-of-range input returns 0 instead of indexing the table: type must be 0 to 15 and
		// spell_def 0 to 3, so spell_def 4 yields 0.0f.
		if(type < 0 || (int)type >= 16){
			return 0.0f;
		}
		if(spell_def < 0 || spell_def >= 4){
			return 0.0f;
		}
		
		ACTION_TABLE	action_table = bactGetActionTable();
		
		return action_table.aSpellEffective[(int)type, spell_def];
	}

	//---	関係する魔法特性かどうか-----------------------
	public static bool bactCheckMagicSortBit(MAGIC_SORT magic_sort, uint bit)
	{
		// Tests the bit whose position is the magic_sort value; for example, sort 3 gives mask 8,
		// so bit 0x0C is true and bit 0x04 is false.
		if( (bit & (1U << (byte)magic_sort)) != 0 ){
			return true;
		}
		return false;
	}

	//-------------------------------------------------
	//	エフェクトタイプから
	//	状態変化パラメータを取得
	//-------------------------------------------------
	public static int bactGetChangeStatusID(ACTION_EFFECT_E effect_type)
	{
		return btl_playdata._get_chng_state_effecttype(effect_type);
	}
	
	//---	オフにするべき状態変化のフラグ群をセットして返す	------
	//---	毒、眠り、まひなどのドーナツ化用フラグを取得する	----------
	public static long bactGetStatusOffFlag(ACTION_EFFECT_E effect_type)
	{
		// Effects not listed return 0, meaning no status is switched off.
		long flag = 0;
		
		switch(effect_type){
		case ACTION_EFFECT_E.DOKU_KAIJYO:
			flag = 0x600000L;	//---	毒を消せ!!		----------
			break;
			
		case ACTION_EFFECT_E.MAHI_KAIJYO:
			flag = 0x8L;				//---	麻痺回復は値が逆（動けるフラグなので）	----------
			break;
			
		case ACTION_EFFECT_E.NEMURI_KAIJYO:
			flag = 0x10L;				//---	眠り回復は値が逆（起きてるフラグなので）	----------
			break;
			
		case ACTION_EFFECT_E.MAHI_NEMURI_KAIJYO:
			flag = 0x18L;	//---	麻痺回復と眠り回復	----------
			break;
			
		case ACTION_EFFECT_E.KONRAN_KAIJO:
			flag = 0x40000L;				//---	混乱を解け	----------
			break;
			
		case ACTION_EFFECT_E.ITETSUKU_HADOU:
			flag = 0x101D939E44L;
			break;
			
		default:
			//---	その他は何もしない	----------
			break;
		}
		
		return flag;
	}
	
	//---	能力パラメータ変化させるタイプかどうか?	----------
	public static bool bactChangeStatusParam(ACTION_EFFECT_E effect_type, out int chg_def, out int chg_agi)
	{
		//---	今は、守備力か素早さを増減するものだけ	----------
		chg_def = 0;
		chg_agi = 0;
		
		// Other effect types leave both outputs at 0.
		switch(effect_type){
		case ACTION_EFFECT_E.DEFENCE_UP:
			chg_def = 1;
			break;
		case ACTION_EFFECT_E.DEFENCE_DOWN:
			chg_def = -1;
			break;
		case ACTION_EFFECT_E.AGILITY_UP:
			chg_agi = 1;
			break;
		case ACTION_EFFECT_E.AGILITY_DOWN:
			chg_agi = -1;
			break;
		}
		
		// For example, DEFENCE_DOWN sets chg_def to -1 and chg_agi to 0, so the result is true.
		return (chg_def != 0 || chg_agi != 0);
	}

	//---	アイテムのドロップ判定	----------
	public static int bactJudgeDropItem(
				int unit_id,		//---	ユニットID	--------
				int adjust_rate,	//---	正規化補正値	--------
				out bool rate_0p	//---	確率0%を発動させたか戻り値用バッファ	--------
	){
		rate_0p = false;//---	出力パラメータ初期化	----------
		
		BTL_MONSTER_PARAM unitparam = bactGetMonsterParam(unit_id);
		// A missing monster parameter returns 0 and leaves rate_0p false.
		if(!(unitparam)){
			return 0;
		}
		
		//---	先に、確率0%のアイテムが混じってないかチェックする（ドロップなしとみなされる）	----------
		for(int ii = 0; ii < 2; ii++){
			int item_id = unitparam.aItem[ii];
			if(item_id > 0){
				int prob = unitparam.aItemProbability[ii];
				if(prob == 0){
					rate_0p = true;
					return 0;		//---	ドロップ無しなので、0を返す	----------
				}
			}
		}
		
		int ret_val = dq_battle.monsterAI.JudgeDropItem( unit_id, adjust_rate, 0 );
		
		return ret_val;
	}
	

	public static byte getSpelldef(byte[] table, int sort)
	{
		byte b = 0;
		// Each byte packs four two-bit values, the first in the highest bits. For example, sort 5
		// gives i = 1 and j = (3 - 1) * 2 = 4, so the result is bits 4 and 5 of table[1].
		int i = sort >> 2;
		int j = (3 - (sort & 0x03)) * 2;
		b = (byte)((table[i] >> j) & 0x03);
		return b;
	}

	public static void LoadActionEffectData(BytePtr readbuff, mgCStack stack)
	{
		dq_action_effect.g_InitBtlActionEffect();
		
		bool first = false;
		// With no stack from the caller, loading goes into the shared s_EffStack, which is cleared
		// first.
		if(!stack){
			first = true;
		}
		if(first){
			stack = s_EffStack;
			stack.Clear();
		}

		// All three loads read from this directory until ChangeDir(null) restores it. A file that
		// fails to load is skipped and the rest still load.
		@file.ChangeDir("bin_ext/");

		// Keeps the position before loading so the bytes used can be measured afterwards.
		BytePtr stack_idx = stack.GetAddress();
		int size;
		
		if(@file.LoadFileLocal("actinfo_2.txt", ref readbuff, out size)){
			dq_action_effect.g_LoadBtlActionEffectFile( readbuff, size, stack );
		}
		if(@file.LoadFileLocal("wepinfo.txt", ref readbuff, out size)){
			dq_action_effect.g_LoadBtlWeaponEffectFile( readbuff, size, stack );
		}
		if(@file.LoadFileLocal("arminfo.txt", ref readbuff, out size)){
			dq_action_effect.g_LoadBtlArmorEffectFile( readbuff, size, stack );
		}
		
		@file.ChangeDir(null);
		
		// Runs only when the caller supplied the stack. It reserves 0x400 more bytes and measures
		// from the saved position, so used includes them. s_EffStack then points at that region,
		// and s_LoadFile is set only on this path.
		if(!first){
			stack.Alloc( 0x400 );
			int used = stack.GetAddress().pos - stack_idx.pos;
			s_EffStack.SetBuffer( stack_idx, used );
			s_LoadFile = true;
		}
	}

	public static bool s_LoadFile;
	public static mgCStack s_EffStack;

}
