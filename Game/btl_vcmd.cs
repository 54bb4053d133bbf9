/*
 * Records what each battle action did so that later presentation code can replay it, and runs the
 * voice streams played during battle. VIS_COMMAND keeps a 128-slot table of VIS_COMMAND_OBJ
 * records. SearchSpaceVISCOMMAND hands out a free slot with preallocated target tables,
 * InitVISCOMMAND fills in the actor, and GetVISCOMMANDNextTarget and GetVISCOMMANDNextSelfReaction
 * append per-target entries. Rewind followed by repeated GetVISInfo walks the filled slots in
 * order. A record becomes reusable once its scene and unit ids are both negative, which Clear and
 * DelVISCOMMAND set. btl_strm wraps one shared CBtlStreamManager, which ties each of four stream
 * handles to a scene id so a stream can be found by actor, played and closed by Step once it
 * stops.
 */
using Debug = cpp.Debug;
using System;
using System.IO;

/// <summary>
/// One recorded action: the actor, its action and status snapshot, and two fixed-capacity tables of
/// per-target and self results. The owning VIS_COMMAND fills these through its Init, Get and Del
/// methods.
/// </summary>
[System.Serializable]
public class VIS_COMMAND_OBJ : CppClass
{
	/// <summary>
	/// Set from the command's unique id in InitVISCOMMAND; PrintVISCommandList stops walking at the
	/// first record where this is negative.
	/// </summary>
	public  short  unique_id;		// ID
	/// <summary>
	/// A value below zero here, together with a negative unit_id, is what SearchSpaceVISCOMMAND
	/// treats as a free slot; CheckDeadNum also returns 0 when this is negative.
	/// </summary>
	public  short  act_scene_id;	// 行動者のシーンID
	public  short  unit_id;		// 行動者のユニットID
	public BTL_CHARA_INFO p_chara_info;	// 行動者のキャラ情報
	public ACTION_LIST_E action_tagid;	// 行動者の行動タグ
	public ACTION_LIST_E action_tagid_org;	// 行動者の行動タグ（もとのタグ）
	public  short   action_count;			// 行動回数
	public  short   action_count_max;		// 最大行動回数
	public ACTION_DATA	p_action_data;	// アクションデータ
	public bool		is_damage_action;
	public bool		is_counter_damage_action;
	public THREATEN	threaten;
	public BTL_END_STAT	end_status;			//!< @brief 受けた変化で戦闘不能に陥ったかどうか
	public BTL_CHARA_INFO	end_status_supplier;	//!< @brief 戦闘不能を引き起こした原因キャラ
	public BTL_CHECK_ACTSTS	action_result;		// 状態異常で何もできなかったかどうか
	/// <summary>
	/// Clear leaves 0 here, but InitVISCOMMAND sets -1, so a record prepared for an action starts
	/// at -1 until an item is recorded.
	/// </summary>
	public short		use_item_no;			// アイテム使用なら、アイテム番号
	public int       status_error_action;	// 状態異常での行動：0=なし、1=しびれています,2=ねむっています、
										// 3=こんらんしています、4=じゅもんがつかえません、5=そうびできません
										// 6=わらっています, 7=怒り
	public long      status_error_info;		// 状態異常での行動タグ
	public long      status_error_info_result;// 状態異常を引き起こす段階でのステータス
	/// <summary>
	/// Always two entries; Clear and Copy loop over Length, while InitVISCOMMAND copies exactly two
	/// values from the actor's ai_params.
	/// </summary>
	public ACTION_SUBSTATUS_E[] substatus = new ACTION_SUBSTATUS_E[ 2 ];

	public int tame_level;			//!< @brief ためレベル（0〜4）

	/// <summary>
	/// Count of target_info entries in use, filled from index 0 upward; the add and get methods
	/// refuse to raise it past target_idmax.
	/// </summary>
	public int      target_idnum;				// 行動対象数
	public int      target_idmax;				// 行動対象数の最大
	/// <summary>
	/// Sized to target_idmax by SearchSpaceVISCOMMAND; only the first target_idnum entries hold
	/// current data, and later entries may keep stale values from an earlier pop.
	/// </summary>
	public BTL_ACTION_TARGETINFO[] target_info;	// 行動対象

	/// <summary>
	/// Same counting rule as target_idnum, applied to selfreaction_info and bounded by
	/// selfreaction_max.
	/// </summary>
	public int      selfreaction_num;			// 自分自身に与える影響数
	public int      selfreaction_max;			// 自分自身に与える影響数の最大
	public BTL_ACTION_TARGETINFO[] selfreaction_info; // 自分自身に与える影響情報

	public  ushort  sub_bit;

	public  sbyte   success_cnt;			// かしこさによるメッセージ変化用成功回数
	public  sbyte   msg_special_id;			// 特殊メッセージ番号（状態異常から耐性によって回復したなど）
	public  bool      hide_action_msg;		// 行動メッセージ表示抑制フラグ
	public  bool      hide_damage_msg;		// ダメージメッセージ表示抑制フラグ
	public  bool      is_blank_msg;		// メッセージ無しフラグ
	public  bool      no_visual;			// 演出行わないフラグ
	public  bool      is_okobore;			// おこぼれ
	public  bool      need_personal_msg;	// 個別のメッセージ再生かどうか
	public  bool      need_total_msg;		// 総まとめメッセージ再生かどうか
	public  bool      need_spell_sound;		// 演出開始前に詠唱音を再生するかどうか
	public  bool      no_spell_sound;		// 詠唱Moveがあっても詠唱SEを再生しないかどうか
	public  bool      delete_reserved;		// 完全に削除する（追加！）

	public  VIS_TECH_INFO   pVisTechInfo;

	public  BTLDBG_DATAINFO debug;

	public sbyte msg_cnt_t;			// メッセージの数（行動者のトータル）
	public sbyte msg_cnt;			// メッセージの数（行動者のトータル?）
	public sbyte msg_cnt_n;			// メッセージの数（行動者のトータル?）
	public sbyte msg_cnt_ba;			// メッセージの数（行動者のトータル?）
	public sbyte msg_cnt_a;			// メッセージの数（行動者のわざ）
	public sbyte msg_cnt_be;			// メッセージの数（行動者のトータル?）
	public sbyte msg_cnt_e;			// メッセージの数（行動者のトータル?）
	public sbyte msg_cnt_ae;			// メッセージの数（行動者のトータル?）
	public sbyte msg_cnt_aa;			// メッセージの数（行動者のトータル?）

	public MSG_INFO_ACTION msg_info_act;


	/// <summary>
	/// Because Clear runs here, a newly built record already reads as free (both ids -1) and has no
	/// target tables until SearchSpaceVISCOMMAND allocates them.
	/// </summary>
	public  VIS_COMMAND_OBJ()
	{
		Clear();
	}

	/// <summary>
	/// Counts targets whose reaction is DEAD or DEAD2. A record with act_scene_id below zero
	/// counts as empty and yields 0 without reading target_info.
	/// </summary>
	public int CheckDeadNum()
	{
		if ( act_scene_id < 0 ){ return 0; }

		int d = 0;
		// Only the first target_idnum entries are read, so entries popped by
		// DelVISCOMMANDCurrTarget are not counted even though they still sit in the array.
		for ( int i=0; i < target_idnum; ++i )
		{
			if ( target_info[i].reaction == BTL_DMG_REACT.DEAD ) 
			{
				++d;
			}
			else if ( target_info[i].reaction == BTL_DMG_REACT.DEAD2 )
			{
				++d;
			}
		}
		return d;
	}

	/// <summary>
	/// Returns every field to its empty value, including -1 ids so the slot counts as free. The
	/// target tables are dropped (set to null) rather than emptied.
	/// </summary>
	public void Clear()
	{
		unique_id = 0;

		act_scene_id = -1;
		unit_id = -1;
		p_chara_info = null;
		action_tagid = ACTION_LIST_E.NULL;
		action_tagid_org = ACTION_LIST_E.NULL;
		action_count = 0;
		action_count_max = 0;
		p_action_data = null;
		is_damage_action = false;
		is_counter_damage_action = false;
		threaten = THREATEN.NONE;
		end_status = BTL_END_STAT.NONE;
		end_status_supplier = null;
		action_result = BTL_CHECK_ACTSTS.OK;
		use_item_no = 0;
		status_error_action = 0;
		status_error_info = 0;
		status_error_info_result = 0;
		// Writes into this record's own substatus array element by element, so the array object
		// itself is kept.
		for ( int i=0; i < substatus.Length; ++i )
		{
			substatus[i] = ACTION_SUBSTATUS_E.NULL;
		}
		tame_level = 0;

		target_idnum = 0;
		target_idmax = 0;
		target_info = null;

		selfreaction_num = 0;
		selfreaction_max = 0;
		selfreaction_info = null;

		sub_bit  = 0;

		success_cnt = 0;	// かしこさによるメッセージ変化用成功回数
		msg_special_id = 0;		// 特殊メッセージ番号（状態異常から耐性によって回復したなど）
		hide_action_msg = false;// 行動メッセージ表示抑制フラグ
		hide_damage_msg = false;// ダメージメッセージ表示抑制フラグ
		is_blank_msg = false;	// メッセージ無しフラグ
		no_visual = false;		// 演出行わないフラグ
		is_okobore = false;		// おこぼれ
		need_personal_msg = false;	// 個別のメッセージ再生かどうか
		need_total_msg = false;		// 総まとめメッセージ再生かどうか
		need_spell_sound = false;	// 演出開始前に詠唱音を再生するかどうか
		no_spell_sound = false;		// 詠唱Moveがあっても詠唱SEを再生しないかどうか
		delete_reserved = false;	// 完全に削除する

		pVisTechInfo = null;
		debug = null;

		msg_cnt_t = 0;	// メッセージの数（行動者のトータル?）
		msg_cnt = 0;	// メッセージの数（行動者のトータル?）
		msg_cnt_n = 0;	// メッセージの数（行動者のトータル?）
		msg_cnt_ba = 0;	// メッセージの数（行動者のトータル?）
		msg_cnt_a = 0;	// メッセージの数（行動者のトータル?）
		msg_cnt_be = 0;	// メッセージの数（行動者のトータル?）
		msg_cnt_e = 0;	// メッセージの数（行動者のトータル?）
		msg_cnt_ae = 0;	// メッセージの数（行動者のトータル?）
		msg_cnt_aa = 0;	// メッセージの数（行動者のトータル?）
		// msg_info_act is reset through its own Clear call rather than being reassigned.
		msg_info_act.Clear();
	}

	/// <summary>
	/// Copies field by field. Array fields such as target_info and selfreaction_info are reference
	/// types, so both records share the same tables afterwards and edits through either record show
	/// in both.
	/// </summary>
	public void Copy( VIS_COMMAND_OBJ src )
	{
		unique_id = src.unique_id;

		act_scene_id = src.act_scene_id;
		unit_id = src.unit_id;
		p_chara_info = src.p_chara_info;
		action_tagid = src.action_tagid;
		action_tagid_org = src.action_tagid_org;
		action_count = src.action_count;
		action_count_max = src.action_count_max;
		p_action_data = src.p_action_data;
		is_damage_action = src.is_damage_action;
		is_counter_damage_action = src.is_counter_damage_action;
		threaten = src.threaten;
		end_status = src.end_status;
		end_status_supplier = src.end_status_supplier;
		action_result = src.action_result;
		use_item_no = src.use_item_no;
		status_error_action = src.status_error_action;
		status_error_info = src.status_error_info;
		status_error_info_result = src.status_error_info_result;
		// Element-wise copy, so this record keeps its own substatus array instead of sharing the
		// one in src.
		for ( int i = 0; i < substatus.Length; ++i )
		{
			substatus[i] = src.substatus[i];
		}
		tame_level = src.tame_level;

		target_idnum = src.target_idnum;
		target_idmax = src.target_idmax;
		// Reference copy: the count comes from src, and the entries behind it are src's own array.
		target_info = src.target_info;

		selfreaction_num = src.selfreaction_num;
		selfreaction_max = src.selfreaction_max;
		selfreaction_info = src.selfreaction_info;

		sub_bit  = src.sub_bit;

		success_cnt = src.success_cnt;	// かしこさによるメッセージ変化用成功回数
		msg_special_id = src.msg_special_id;// 特殊メッセージ番号（状態異常から耐性によって回復したなど）
		hide_action_msg = src.hide_action_msg;	// 行動メッセージ表示抑制フラグ
		hide_damage_msg = src.hide_damage_msg;	// ダメージメッセージ表示抑制フラグ
		is_blank_msg = src.is_blank_msg; // メッセージ無しフラグ
		no_visual = src.no_visual;		// 演出行わないフラグ
		is_okobore = src.is_okobore;	// おこぼれ
		need_personal_msg = src.need_personal_msg;		// 個別のメッセージ再生かどうか
		need_total_msg = src.need_total_msg;			// 総まとめメッセージ再生かどうか
		need_spell_sound = src.need_spell_sound;		// 詠唱音を再生するかどうか
		no_spell_sound = src.no_spell_sound;			// 詠唱音を再生しないかどうか
		delete_reserved = src.delete_reserved;	// 完全に削除する

		pVisTechInfo = src.pVisTechInfo;
		debug = src.debug;

		msg_cnt_t = src.msg_cnt_t;
		msg_cnt  = src.msg_cnt;
		msg_cnt_n = src.msg_cnt_n;
		msg_cnt_ba = src.msg_cnt_ba;
		msg_cnt_a = src.msg_cnt_a;
		msg_cnt_be = src.msg_cnt_be;
		msg_cnt_e = src.msg_cnt_e;
		msg_cnt_ae = src.msg_cnt_ae;
		msg_cnt_aa = src.msg_cnt_aa;
		msg_info_act = src.msg_info_act;
		
	}
}

/// <summary>
/// Owns the 128-slot table of action records plus a read cursor. It allocates, fills and walks the
/// records for later presentation.
/// </summary>
public class VIS_COMMAND	// 演出用情報
{
	/// <summary>
	/// Default capacity of each record's target table, used when SearchSpaceVISCOMMAND is called
	/// without arguments.
	/// </summary>
	public const int _DQ_BATTLE_TARGET_NUM = 20;		// 行動対象の最大数
	public const int _DQ_BATTLE_SELFREACTION_NUM = 1;	// 自分自身に与える影響の最大数

	public  int      end_action_type;
	/// <summary>
	/// Index of the slot most recently handed out by SearchSpaceVISCOMMAND, or -1 after Initialize.
	/// GetVISInfo and IsEndData treat it as the last slot to walk, so reusing a low slot lowers it.
	/// </summary>
	public  int      end_action_tblno;

	/// <summary>
	/// When non-zero, newly allocated records and each of their target entries get a
	/// BTLDBG_DATAINFO block.
	/// </summary>
	public  sbyte      debug_mode;

	/// <summary>
	/// Allocation pool passed to mg_memory.mg_new for records and their debug blocks.
	/// </summary>
	protected mgCStack m_Stack;
	/// <summary>
	/// Read cursor for GetVISInfo and GetCurrentVisCOMMAND; Rewind sets it to 0 and walking past
	/// the end parks it at 128.
	/// </summary>
	protected int				NowTableNo;
	protected	VIS_COMMAND_OBJ[]	Action = new VIS_COMMAND_OBJ[ 128 ];


	public VIS_COMMAND(){}

	// 検索：不使用コマンドが見つかった時先頭に情報を作成する
	public VIS_COMMAND_OBJ SearchSpaceVISCOMMAND( int target_num=VIS_COMMAND._DQ_BATTLE_TARGET_NUM, int self_num=VIS_COMMAND._DQ_BATTLE_SELFREACTION_NUM )
	{
		// Linear scan for the first free slot; with all 128 slots holding records whose ids are
		// set, the method falls through and returns null.
		for ( int i=0; i < 128; ++i )
		{
			// A slot is free when it is empty, or when its record has both ids negative, as left
			// by Clear or DelVISCOMMAND. A record returned here must get its ids set
			// (InitVISCOMMAND does this) before the next search, or the same slot may be handed
			// out again.
			if ( (Action[i]==null) || ((Action[i].act_scene_id < 0)&&(Action[i].unit_id < 0)) )
			{
				// A stale record in a free slot is logged and dropped, and a fresh object is
				// allocated instead of reusing it.
				if ( Action[i] != null) {
					BattleDebug.Log("VIS_COMMAND：取得した後使えよ！！\n");
					Action[i]=null;
				}

				VIS_COMMAND_OBJ obj = mg_memory.mg_new<VIS_COMMAND_OBJ>(m_Stack);
				// The capacities are stored before the tables are built because NEW_TABLE reads
				// them as the table sizes; with defaults that means 20 target entries and 1 self
				// entry.
				obj.target_idmax = (short)target_num;
				obj.selfreaction_max = (short)self_num;

				obj.target_info = mg_memory.NEW_TABLE<BTL_ACTION_TARGETINFO>(null,obj.target_idmax);
				obj.selfreaction_info = mg_memory.NEW_TABLE<BTL_ACTION_TARGETINFO>(null,obj.selfreaction_max);

				// If either table could not be built, nothing is stored in the slot and
				// end_action_tblno is left as it was.
				if ( obj.target_info == null || obj.selfreaction_info == null) {
					obj=null;
					return null;
				}

				if ( debug_mode != 0 ) {
					obj.debug = mg_memory.mg_new<BTLDBG_DATAINFO>(m_Stack);
					// Debug blocks are created for all target_idmax entries up front, not only for
					// those that end up used.
					for ( int j=0; j < obj.target_idmax; ++j ) {
						obj.target_info[j].debug = mg_memory.mg_new<BTLDBG_DATAINFO>(m_Stack);
					}
				}
				Action[i] = obj;

				// Marks this slot as the end point for GetVISInfo and IsEndData, even when an
				// earlier slot was reused.
				end_action_tblno = i;

				return obj;
			}
		}

		return null;
	}

	/// <summary>
	/// Fills a record from SearchSpaceVISCOMMAND with the acting character and resets the
	/// per-action result fields before targets are added. selfreaction_num, msg_cnt_t, success_cnt
	/// and delete_reserved are not touched here.
	/// </summary>
	public void InitVISCOMMAND( VIS_COMMAND_OBJ pVisObj, BTL_ORDERPLAY_INFO p_order_info, BTL_CHARA_INFO action_chara, int cmd_unique_id )
	{
		// Returns with no changes when either the record or the acting character tests false.
		if ( !pVisObj ) { return; }
		if ( !action_chara ) { return; }

		pVisObj.unique_id = (short)cmd_unique_id;
		pVisObj.act_scene_id = action_chara.scene_id;
		pVisObj.unit_id = (short)action_chara.unit_id;
		pVisObj.p_chara_info = action_chara;
		pVisObj.action_tagid = ACTION_LIST_E.NULL;
		pVisObj.action_tagid_org = ACTION_LIST_E.NULL;
		// The action data is looked up for the NULL tag just set above, so it reflects no action
		// until the caller changes the tag.
		pVisObj.p_action_data = dq_battle.monsterAI.getActionDataPtr( pVisObj.action_tagid );
		pVisObj.threaten = THREATEN.NONE;
		pVisObj.is_damage_action = false;
		pVisObj.is_counter_damage_action = false;
		pVisObj.end_status = BTL_END_STAT.NONE;
		pVisObj.end_status_supplier = null;
		pVisObj.action_result = BTL_CHECK_ACTSTS.OK;
		pVisObj.use_item_no = -1;
		pVisObj.status_error_action = 0;
		pVisObj.status_error_info = 0;
		// Snapshots the actor's state at the time the action is recorded, before any change the
		// action causes.
		pVisObj.status_error_info_result = action_chara.GetState();
		for ( int i=0; i < 2; ++i )
		{
			pVisObj.substatus[i] = action_chara.ai_params.substatus[i];
		}
		pVisObj.tame_level = action_chara.GetTameLevel();

		// Resets the target count only; the entries in target_info are reinitialized one by one as
		// GetVISCOMMANDNextTarget hands them out.
		pVisObj.target_idnum = 0;

		pVisObj.sub_bit  = 0;

		pVisObj.hide_action_msg = false;	// 行動メッセージ表示抑制フラグ
		pVisObj.hide_damage_msg = false;	// ダメージメッセージ表示抑制フラグ
		pVisObj.no_visual = false;		// 演出行わないフラグ
		pVisObj.is_okobore = false;		// おこぼれ
		pVisObj.need_personal_msg = false;	// 個別メッセージ再生が必要？

		pVisObj.pVisTechInfo = null;

		pVisObj.msg_cnt = 0;	// メッセージの数（行動者のトータル?）
		pVisObj.msg_cnt_n = 0;	// メッセージの数（行動者のトータル?）
		pVisObj.msg_cnt_ba = 0;	// メッセージの数（行動者のトータル?）
		pVisObj.msg_cnt_a = 0;	// メッセージの数（行動者のトータル?）
		pVisObj.msg_cnt_be = 0;	// メッセージの数（行動者のトータル?）
		pVisObj.msg_cnt_e = 0;	// メッセージの数（行動者のトータル?）
		pVisObj.msg_cnt_ae = 0;	// メッセージの数（行動者のトータル?）
		pVisObj.msg_cnt_aa = 0;	// メッセージの数（行動者のトータル?）
		pVisObj.msg_info_act = default(MSG_INFO_ACTION);

	}

	/// <summary>
	/// Resets one target entry for a new action and snapshots the target's HP, max HP, state,
	/// substatus and charge level as they stand now.
	/// </summary>
	public void InitVISCOMMANDTarget( BTL_ACTION_TARGETINFO trg_info, BTL_CHARA_INFO target_chara, int sub_unique_id )
	{
		// Returns with the entry unchanged when either argument tests false.
		if ( !trg_info ) { return; }
		if ( !target_chara ) { return; }

		// Callers pass the 1-based position in the record's table, so the first target gets 1.
		trg_info.sub_unique_id = (short)sub_unique_id;
		trg_info.target_unit_id = target_chara.unit_id;
		trg_info.target_scene_id = target_chara.scene_id;
		trg_info.reaction = BTL_DMG_REACT.NO_REACT;
		trg_info.result_point = 0;
		trg_info.add_point = 0;
		trg_info.sub_point[0] = 0;
		trg_info.kaishin_flag = false;
		trg_info.react_status_before = 0;
		trg_info.react_status = 0;
		trg_info.add_status = 0;
		trg_info.status_on = 0;
		trg_info.status_off = 0;
		trg_info.hp = target_chara.GetHp();
		trg_info.hp_max = target_chara.GetHpMax();
		trg_info.result_status = target_chara.GetState();
		for ( int i=0; i < 2; ++i )
		{
			// Substatus values are stored as int here, while the record's own substatus keeps the
			// enum type.
			trg_info.substatus[i] = (int)target_chara.ai_params.substatus[i];
		}
		trg_info.tame_level = target_chara.GetTameLevel();
		trg_info.tame_chg_status = TAME_CHG_STATUS.NONE;
		trg_info.is_wide_range = false;
		trg_info.is_same_unit = false;
		trg_info.is_alone = false;
		trg_info.is_effective = false;
		trg_info.is_eff_wide_range = false;
		trg_info.is_eff_same_unit = false;
		trg_info.is_eff_alone = false;
		trg_info.nondmg_flag = false;
		trg_info.p_chara_info = target_chara;
		trg_info.metamorphose_unit_id = -1;
		trg_info.react_mot = 0;
		trg_info.msg_cnt = 0;	// メッセージの数（行動者のトータル?）
		trg_info.msg_cnt_n = 0;	// メッセージの数（行動者のトータル?）
		trg_info.msg_cnt_be = 0;	// メッセージの数（行動者のトータル?）
		trg_info.msg_cnt_e = 0;	// メッセージの数（行動者のトータル?）
		trg_info.msg_cnt_ae = 0;	// メッセージの数（行動者のトータル?）
		trg_info.msg_special_id = 0;
		// A new message-info object replaces the old one, so no message data carries over from an
		// earlier use of this entry.
		trg_info.msg_info = new TARGET_MSG_INFO();

	}


	/// <summary>
	/// Counts an entry the caller filled on its own and gives it the new 1-based count as its
	/// number. When target_idnum already equals target_idmax the call does nothing. For example,
	/// with 3 of 20 used, the count becomes 4 and the entry gets sub_unique_id 4.
	/// </summary>
	public void AddVISCOMMANDTarget( ref VIS_COMMAND_OBJ pVisObj, ref BTL_ACTION_TARGETINFO trg_info )
	{
		if ( !pVisObj ) { return; }
		if ( !trg_info ) { return; }
		if ( pVisObj.target_idnum >= pVisObj.target_idmax ) { return; }

		++pVisObj.target_idnum;
		trg_info.sub_unique_id = pVisObj.target_idnum;
	}

	/// <summary>
	/// Same rule as AddVISCOMMANDTarget, applied to the self-reaction table; with the default
	/// capacity of 1, only the first call takes effect.
	/// </summary>
	public void AddVISCOMMANDSelfReaction( ref VIS_COMMAND_OBJ pVisObj, ref BTL_ACTION_TARGETINFO trg_info )
	{
		if ( !pVisObj ) { return; }
		if ( !trg_info ) { return; }
		if ( pVisObj.selfreaction_num >= pVisObj.selfreaction_max ) { return; }

		++pVisObj.selfreaction_num;
		trg_info.sub_unique_id = pVisObj.selfreaction_num;
	}

	/// <summary>
	/// Frees the slot for reuse by setting both ids to -1 and empties both tables by count. The
	/// tables and other fields stay in place until SearchSpaceVISCOMMAND replaces the object.
	/// </summary>
	public void DelVISCOMMAND( VIS_COMMAND_OBJ pVisObj )
	{
		if ( !pVisObj ) { return; }

		pVisObj.unit_id = -1;
		pVisObj.act_scene_id = -1;
		pVisObj.action_tagid = ACTION_LIST_E.NULL;
		pVisObj.action_tagid_org = ACTION_LIST_E.NULL;
		pVisObj.target_idnum = 0;
		pVisObj.selfreaction_num = 0;
	}


	/// <summary>
	/// Hands out the next preallocated target entry and initializes it for target_chara. With
	/// target_idnum 0 it returns target_info[0] numbered 1 and leaves the count at 1; with the
	/// table full it returns null.
	/// </summary>
	public BTL_ACTION_TARGETINFO GetVISCOMMANDNextTarget( VIS_COMMAND_OBJ pVisObj, BTL_CHARA_INFO target_chara )
	{
		if ( !pVisObj ) { return null; }
		if ( pVisObj.target_idnum >= pVisObj.target_idmax ) { return null; }

		BTL_ACTION_TARGETINFO ptrg_info = pVisObj.target_info[pVisObj.target_idnum];

		// The count is raised before initialization so the entry's sub_unique_id equals its
		// 1-based position.
		pVisObj.target_idnum++;

		InitVISCOMMANDTarget( ptrg_info, target_chara, pVisObj.target_idnum );

		return ptrg_info;
	}



	/// <summary>
	/// Same as GetVISCOMMANDNextTarget, but the entry describes the actor itself, taken from the
	/// record's p_chara_info.
	/// </summary>
	public BTL_ACTION_TARGETINFO GetVISCOMMANDNextSelfReaction( VIS_COMMAND_OBJ pVisObj )
	{
		if ( !pVisObj ) { return null; }
		if ( pVisObj.selfreaction_num >= pVisObj.selfreaction_max ) { return null; }

		BTL_ACTION_TARGETINFO ptrg_info = pVisObj.selfreaction_info[pVisObj.selfreaction_num];

		++pVisObj.selfreaction_num;

		InitVISCOMMANDTarget( ptrg_info, pVisObj.p_chara_info, pVisObj.selfreaction_num );

		return ptrg_info;
	}

	/// <summary>
	/// Pops the most recent target by lowering the count; the entry keeps its data and is
	/// reinitialized on the next GetVISCOMMANDNextTarget.
	/// </summary>
	public void DelVISCOMMANDCurrTarget( VIS_COMMAND_OBJ pVisObj )
	{
		if ( !pVisObj ) { return; }
		if ( pVisObj.target_idnum <= 0 ) { return; }

		--pVisObj.target_idnum;
	}

	/// <summary>
	/// Pops the most recent self-reaction entry by count, stopping at zero.
	/// </summary>
	public void DelVISCOMMANDCurrSelfReaction( VIS_COMMAND_OBJ pVisObj)
	{
		if ( !pVisObj ) { return; }
		if ( pVisObj.selfreaction_num <= 0 ) { return; }

		--pVisObj.selfreaction_num;
	}



	//	追加要素用
	public VIS_COMMAND_OBJ GetVISCOMMAND( int id )
	{
		// Out-of-range ids give null instead of an index exception.
		if ( id < 0 || 128 <= id ) return null;

		return Action[id];
	}

	/// <summary>
	/// Returns the slot at the cursor and advances it. With end_action_tblno 2, calls after Rewind
	/// return slots 0, 1 and 2; the fourth call sees 3 &lt; 4, parks the cursor at 128 and returns
	/// null, as do all later calls.
	/// </summary>
	public VIS_COMMAND_OBJ GetVISInfo()
	{
		VIS_COMMAND_OBJ poprc = GetVISCOMMAND( NowTableNo );
		NowTableNo++;

		// Once the cursor passes one beyond end_action_tblno, it is forced to 128 so later calls
		// stay at the end.
		if (end_action_tblno+1 < NowTableNo || 128 < NowTableNo) {
			NowTableNo = 128;
			return null;
		}

		return poprc;
	}

	/// <summary>
	/// Must be called before walking the table with GetVISInfo; Initialize also sets the cursor to
	/// 0.
	/// </summary>
	public void Rewind()
	{
		NowTableNo = 0;
	}

	/// <summary>
	/// Logs every recorded action with its target and self-reaction entries. The cursor is rewound
	/// before and after the walk, so it is left at 0.
	/// </summary>
	public void PrintVISCommandList()
	{
		BattleDebug.Log("----- VIS Command Information -----\n");

		VIS_COMMAND_OBJ pVisObj = null;
		Rewind();
		// The loop ends when GetVISInfo returns no record, which happens at an empty slot as well
		// as past end_action_tblno.
		while ( (pVisObj=GetVISInfo()) != false )
		{
			// A negative unique_id also ends the walk, even if later slots hold records.
			if (pVisObj.unique_id < 0) {
				break;
			}

			BattleDebug.Log( string.Format( "[unique_id={0}]\n", pVisObj.unique_id ) );
			BattleDebug.Log( string.Format( "  act_scene_id={0}\n", pVisObj.act_scene_id ) );
			BattleDebug.Log( string.Format( "  unit_id={0}", pVisObj.unit_id ) );
			if ( pVisObj.p_chara_info ){ BattleDebug.Log( string.Format( "(<{0}<{1})\n", pVisObj.p_chara_info.begin_unit_id, pVisObj.p_chara_info.first_unit_id ) ); }
			else{ BattleDebug.Log( "(***)\n"); }
			BattleDebug.Log( string.Format( "  action_tagid={0}\n", pVisObj.action_tagid ) );
			BattleDebug.Log( string.Format( "  no_visual={0}\n", pVisObj.no_visual ) );
			BattleDebug.Log( string.Format( "  end_status={0}\n", pVisObj.end_status ) );
			BattleDebug.Log( string.Format( "  end_status_supplier={0:x}\n", pVisObj.end_status_supplier ) );
			BattleDebug.Log( string.Format( "  action_result={0}\n", pVisObj.action_result ) );
			BattleDebug.Log( string.Format( "  use_item_no={0}\n", pVisObj.use_item_no ) );
			BattleDebug.Log( string.Format( "  status_error_info_result={0:x}H\n", pVisObj.status_error_info_result ) );
			BattleDebug.Log( string.Format( "  substatus={0},{1}\n", pVisObj.substatus[0], pVisObj.substatus[1] ) );
			BattleDebug.Log( string.Format( "  tame_level={0}\n", pVisObj.tame_level ) );
			BattleDebug.Log( string.Format( "  use_item_no={0}\n", pVisObj.use_item_no ) );
			BattleDebug.Log( string.Format( "  target_idnum={0}\n", pVisObj.target_idnum ) );
			BattleDebug.Log( "  target_info:\n");
			for ( int j=0; j < pVisObj.target_idnum; ++j )
			{
				BTL_ACTION_TARGETINFO trg_info = pVisObj.target_info[j];
				BattleDebug.Log( string.Format( "  [{0}, sub_unique_id={1}]\n", j, trg_info.sub_unique_id ) );
				BattleDebug.Log( string.Format( "    target_scene_id={0}\n", trg_info.target_scene_id ) );
				BattleDebug.Log( string.Format( "    target_unit_id={0}", trg_info.target_unit_id ) );
				if ( trg_info.p_chara_info ){ BattleDebug.Log( string.Format( "(<{0}<{1})\n", trg_info.p_chara_info.begin_unit_id, trg_info.p_chara_info.first_unit_id ) ); }
				else{ BattleDebug.Log( "(***)\n"); }
				BattleDebug.Log( string.Format( "    reaction={0}\n", trg_info.reaction ) );
				BattleDebug.Log( string.Format( "    result_point={0}\n", trg_info.result_point ) );
				BattleDebug.Log( string.Format( "    add_point={0}\n", trg_info.add_point ) );
				BattleDebug.Log( string.Format( "    react_status_before={0:x}H\n", trg_info.react_status_before ) );
				BattleDebug.Log( string.Format( "    react_status={0}\n", trg_info.react_status ) );
				BattleDebug.Log( string.Format( "    add_status={0:x}H\n", trg_info.add_status ) );
				BattleDebug.Log( string.Format( "    hp={0}/{1}\n", trg_info.hp, trg_info.hp_max ) );
				BattleDebug.Log( string.Format( "    result_status={0:x}H\n", trg_info.result_status ) );
				BattleDebug.Log( string.Format( "    substatus={0},{1}\n", trg_info.substatus[0], trg_info.substatus[1] ) );
				BattleDebug.Log( string.Format( "    tame_level={0:x}H\n", trg_info.tame_level ) );
				BattleDebug.Log( string.Format( "    tame_chg_status={0:x}H\n", trg_info.tame_chg_status ) );
				BattleDebug.Log( string.Format( "    is_wide_range={0}\n", trg_info.is_wide_range ) );
				BattleDebug.Log( string.Format( "    is_same_unit={0}\n", trg_info.is_same_unit ) );
				BattleDebug.Log( string.Format( "    is_alone={0}\n", trg_info.is_alone ) );
				BattleDebug.Log( string.Format( "    is_effective={0}\n", trg_info.is_effective ) );
				BattleDebug.Log( string.Format( "    is_eff_wide_range={0}\n", trg_info.is_eff_wide_range ) );
				BattleDebug.Log( string.Format( "    is_eff_same_unit={0}\n", trg_info.is_eff_same_unit ) );
				BattleDebug.Log( string.Format( "    is_eff_alone={0}\n", trg_info.is_eff_alone ) );
				BattleDebug.Log( string.Format( "    metamorphose_unit_id={0}\n", trg_info.metamorphose_unit_id ) );
			}
			BattleDebug.Log( string.Format( "  selfreaction_num={0}\n", pVisObj.selfreaction_num ) );
			BattleDebug.Log( string.Format( "  selfreaction_info:\n", 0 ) );
			for ( int k=0; k < pVisObj.selfreaction_num; ++k )
			{
				BTL_ACTION_TARGETINFO trg_info = pVisObj.selfreaction_info[k];
				BattleDebug.Log( string.Format( "  [{0}, sub_unique_id={1}]\n", k, trg_info.sub_unique_id ) );
				BattleDebug.Log( string.Format( "    target_scene_id={0}\n", trg_info.target_scene_id ) );
				BattleDebug.Log( string.Format( "    target_unit_id={0}", trg_info.target_unit_id ) );
				if ( trg_info.p_chara_info ){ BattleDebug.Log( string.Format( "(<{0}<{1})\n", trg_info.p_chara_info.begin_unit_id, trg_info.p_chara_info.first_unit_id ) ); }
				else{ BattleDebug.Log( "(***)\n"); }
				BattleDebug.Log( string.Format( "    reaction={0}\n", trg_info.reaction ) );
				BattleDebug.Log( string.Format( "    result_point={0}\n", trg_info.result_point ) );
				BattleDebug.Log( string.Format( "    add_point={0}\n", trg_info.add_point ) );
				BattleDebug.Log( string.Format( "    react_status_before={0:x}H\n", trg_info.react_status_before ) );
				BattleDebug.Log( string.Format( "    react_status={0}\n", trg_info.react_status ) );
				BattleDebug.Log( string.Format( "    add_status={0:x}H\n", trg_info.add_status ) );
				BattleDebug.Log( string.Format( "    hp={0}/{1}\n", trg_info.hp, trg_info.hp_max ) );
				BattleDebug.Log( string.Format( "    result_status={0:x}H\n", trg_info.result_status ) );
				BattleDebug.Log( string.Format( "    tame_level={0:x}H\n", trg_info.tame_level ) );
				BattleDebug.Log( string.Format( "    tame_chg_status={0:x}H\n", trg_info.tame_chg_status ) );
				BattleDebug.Log( string.Format( "    is_wide_range={0}\n", trg_info.is_wide_range ) );
				BattleDebug.Log( string.Format( "    is_same_unit={0}\n", trg_info.is_same_unit ) );
				BattleDebug.Log( string.Format( "    is_alone={0}\n", trg_info.is_alone ) );
				BattleDebug.Log( string.Format( "    is_effective={0}\n", trg_info.is_effective ) );
				BattleDebug.Log( string.Format( "    is_eff_wide_range={0}\n", trg_info.is_eff_wide_range ) );
				BattleDebug.Log( string.Format( "    is_eff_same_unit={0}\n", trg_info.is_eff_same_unit ) );
				BattleDebug.Log( string.Format( "    is_eff_alone={0}\n", trg_info.is_eff_alone ) );
				BattleDebug.Log( string.Format( "    metamorphose_unit_id={0}\n", trg_info.metamorphose_unit_id ) );
			}
			if ( pVisObj.pVisTechInfo )
			{
				BattleDebug.Log( string.Format( "  pVisTechInfo.act_num={0}\n", pVisObj.pVisTechInfo.act_num ) );
				BattleDebug.Log( string.Format( "  pVisTechInfo.exec_num={0}\n", pVisObj.pVisTechInfo.exec_num ) );
				BattleDebug.Log( string.Format( "  pVisTechInfo.act_scene_id={0},{1},{2},{3}\n", pVisObj.pVisTechInfo.act_scene_id[0], pVisObj.pVisTechInfo.act_scene_id[1], pVisObj.pVisTechInfo.act_scene_id[2], pVisObj.pVisTechInfo.act_scene_id[3] ) );
			}
		}
		// Resets the cursor so the logging walk does not disturb a later GetVISInfo walk.
		Rewind();
		BattleDebug.Log( "------------------------------\n");
	}

	/// <summary>
	/// Same bounds-checked lookup as GetVISCOMMAND.
	/// </summary>
	public VIS_COMMAND_OBJ GetVisCOMMAND( int id )
	{
		if ( id < 0 || 128 <= id ) return null;
		return Action[id];
	}

	/// <summary>
	/// GetVISInfo has already advanced the cursor, so after a GetVISInfo call offset -1 gives the
	/// record it just returned and offset 0 gives the next one.
	/// </summary>
	public VIS_COMMAND_OBJ GetCurrentVisCOMMAND( int offset = 0 )
	{
		return GetVisCOMMAND( NowTableNo+offset );
	}

	/// <summary>
	/// Compares the cursor with the last slot handed out. With end_action_tblno 2 this turns true
	/// once the cursor reaches 2, that is, while the last record is still unread by GetVISInfo.
	/// </summary>
	public bool IsEndData(){
		return NowTableNo>=end_action_tblno;
	}

	public int CheckActionNum()
	{
		Debug.AssertMsg( false, "未使用との予測が外れた！？" );

		return 0;
	}

	/// <summary>
	/// Empties the table and resets the cursor and end marker. It must run before the first
	/// SearchSpaceVISCOMMAND so end_action_tblno starts at -1.
	/// </summary>
	public void Initialize(BytePtr mem, int size)
	{
		NowTableNo = 0;
		end_action_tblno = -1;
		end_action_type = 0;
		debug_mode = 0;
		
		// Slots are only set to null here; records held elsewhere stay reachable through those
		// references.
		for( int i=0; i<128; i++) {
			Action[i] = null;
		}

	}

}

/// <summary>
/// Static entry points for battle voice streams. Each one forwards to the single shared
/// CBtlStreamManager and returns a fixed value when that manager is missing.
/// </summary>
public static class btl_strm 
{

	public static CBtlStreamManager BtlStreamMan;

	/// <summary>
	/// The manager is created once, when the class is first used, so the null checks below only
	/// matter if the public field is later reassigned.
	/// </summary>
	static btl_strm(){
		BtlStreamMan = new CBtlStreamManager();
	}

	public static CBtlStreamManager GetBtlStreamMan()
	{
		return BtlStreamMan;
	}

	/// <summary>
	/// Resets the manager, then assigns each existing stream from the id table to it with its own
	/// buffer and the current voice volume.
	/// </summary>
	public static void InitBtlStream()
	{
		CBtlStreamManager pMan = GetBtlStreamMan();
		if ( pMan == null ) { return; }

		pMan.Initialize();

		CStrmManager pSMan = mloop.GetStrmManager();

		// Four entries to match the manager's four slots; the last is the NONE id.
		eSTRMHDL_ID[] id = new eSTRMHDL_ID[] {
			eSTRMHDL_ID.STRM_HDL_ID_3,eSTRMHDL_ID.STRM_HDL_ID_4 ,
			eSTRMHDL_ID.STRM_HDL_ID_5 , eSTRMHDL_ID.STRM_HDL_ID_NONE
		};

		float vol = dq_sound.GetSoundVolumeVoice();

		// Ids for which pGetStrm returns nothing are skipped, so fewer than four streams may be
		// assigned.
		for ( int i=0; i < 4; ++i )
		{
			CStrmObj pStrm=pSMan.pGetStrm(id[i]);
			if ( pStrm ){
				pMan.AssignDramaStream( pStrm );

				BytePtr	buff;
				buff=btl_cmn.Alloc(3201,null);
				pStrm.AllocStrmBuff(buff, 51200);
				pStrm.Create( 2/*テーブル個数*/);

				// The volume is set by loop position i, so it lines up with the id table order.
				pMan.SetStrmMasterVol( i, vol );
			}
		}
	}

	public static void StepBtlStream()
	{
		CBtlStreamManager pMan = GetBtlStreamMan();
		if ( pMan == null ) { return; }

		pMan.Step();
	}

	public static void CloseBtlStream()
	{
		CBtlStreamManager pMan = GetBtlStreamMan();
		if ( pMan == null ) { return; }

		pMan.Close();
	}

	public static void DeleteBtlStream()
	{
		CBtlStreamManager pMan = GetBtlStreamMan();
		if ( pMan == null ) { return; }

		pMan.DeleteStream();
	}

	public static bool IsEnableDeleteBtlStream()
	{
		CBtlStreamManager pMan = GetBtlStreamMan();
		if ( pMan == null ) { return true; }

		return pMan.IsEnableDelete();
	}

	public static bool IsUsedBtlStrm()
	{
		CBtlStreamManager pMan = GetBtlStreamMan();
		if ( pMan == null ) { return true; }

		return pMan.IsUsed();
	}

	public static int OpenBtlStream( int scene_id, string file_name )
	{
		CBtlStreamManager pMan = GetBtlStreamMan();
		if ( pMan == null ) { return -1; }

		// The stream is opened without starting playback; the handle is the manager slot, or
		// negative on failure.
		int handle = pMan.Open( file_name, -1, false, false );
		// A negative handle is ignored by SetSceneIDInfo's range check, so a failed open records
		// nothing.
		pMan.SetSceneIDInfo( handle, scene_id );
		if ( 0 <= handle ) {
			// Auto-close stays off so Step cannot close the stream before PlayBtlStream starts it.
			pMan.SetAutoCloseFlag( handle, false );
		}
		return handle;
	}

	/// <summary>
	/// Plays a stream opened earlier by OpenBtlStream for this scene id. Turning auto-close on lets
	/// Step close it and free its scene id once it stops.
	/// </summary>
	public static void PlayBtlStream( int scene_id, int delay )
	{
		CBtlStreamManager pMan = GetBtlStreamMan();
		if ( pMan == null ) { return; }

		int handle = pMan.GetHandleBySceneID( scene_id );
		pMan.PlayOnly( handle, 1.0f, delay );
		pMan.SetAutoCloseFlag( handle, true );
	}

	/// <summary>
	/// Opens and plays in one step, then ties the handle to the scene id and turns auto-close on,
	/// so no separate OpenBtlStream call is needed.
	/// </summary>
	public static void PlayBtlStream( int scene_id, string file_name, int delay )
	{
		CBtlStreamManager pMan = GetBtlStreamMan();
		if ( pMan == null ) { return; }

		int handle = pMan.Play( file_name, 1.0f, false, delay );
		pMan.SetSceneIDInfo( handle, scene_id );
		pMan.SetAutoCloseFlag( handle, true );
	}

	public static void SyncBtlStream()
	{
		CBtlStreamManager pMan = GetBtlStreamMan();
		if ( pMan == null ) { return; }

		pMan.SyncAll();
	}

	/// <summary>
	/// Reports BUSY when there is no manager; otherwise it asks for the status of the stream found
	/// for scene_id.
	/// </summary>
	public static STRM_STAT CheckStatusBtlStream(int scene_id)
	{
		CBtlStreamManager pMan = GetBtlStreamMan();
		if ( pMan == null ) { return STRM_STAT.BUSY; }

		var handle = pMan.GetHandleBySceneID( scene_id );
		STRM_STAT stat = pMan.GetStatus( handle );
		return stat;
	}

}

/// <summary>
/// Adds a scene id to each of the four stream handles from the base drama manager. A slot whose id
/// is -1 is free, and Step closes auto-close streams once they stop.
/// </summary>
public class CBtlStreamManager : CDramaMessageManager
{
	protected struct BTL_STRM_INFO 
	{
		public short	scene_id;
	};

	/// <summary>
	/// Indexed by stream handle 0 to 3, in parallel with m_pStrm.
	/// </summary>
	protected BTL_STRM_INFO[] m_scene_info = new BTL_STRM_INFO[ 4 ];

	public CBtlStreamManager(){
	}

	/// <summary>
	/// Handles outside 0 to 3 are ignored. The id is stored as a short, so values beyond its range
	/// are truncated.
	/// </summary>
	public void SetSceneIDInfo( int idx, int scene_id )
	{
		if ( idx < 0 || 4 <= idx ) { return; }

		m_scene_info[ idx ].scene_id = (short)scene_id;
	}

	/// <summary>
	/// Returns the first handle whose stored scene id matches, or -1 when none does.
	/// </summary>
	public int GetHandleBySceneID( int scene_id )
	{
		for ( int i=0; i < 4; ++i )
		{
			if ( m_scene_info[i].scene_id == scene_id )
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Runs every frame to close streams that have auto-close set and have stopped, then clears
	/// their scene id so the handle can be reused.
	/// </summary>
	public void Step()
	{
		for ( int i=0; i < 4; ++i )
		{
			if ( !m_pStrm[i] ) { continue; }
			// Streams opened by OpenBtlStream are skipped here until PlayBtlStream turns
			// auto-close on.
			if ( !GetAutoCloseFlag(i) ) { continue; }

			int flag=(int)m_pStrm[i].GetStatus();
			switch( flag )
			{
				case 2:	// 停止中
					m_pStrm[i].Close();
					SetSceneIDInfo( i, -1 );
					break;
			}
		}
	}

	/// <summary>
	/// Base initialization runs first, then all four scene ids are set to -1 so no handle matches a
	/// real scene id.
	/// </summary>
	public void Initialize()
	{
		base.Initialize();

		for ( int i=0; i < 4; ++i )
		{
			SetSceneIDInfo( i, -1 );
		}
	}
}
