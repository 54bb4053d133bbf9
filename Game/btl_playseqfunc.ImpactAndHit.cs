/*
 * Plays what a battle target shows and hears when an action lands on it. GetChangeSkinName picks a
 * skin file for a scene character, and HitSE picks a hit sound from the target's side and the
 * attacker's weapon type. Impact applies the full reaction: motions queued in the shared g_chr_mot
 * array, damage and HP popups, death and revival, sounds, camera shake, facing and steal
 * positions. Hit performs a lighter motion, sound and effect reaction. Impact increments the
 * shared gImpactCounter, which InitImpactCnt resets, and ends by storing pre_stat and
 * pre_sub_stat, which the next Impact on the same target compares against.
 */
using UnityEngine;

public static partial class btl_playseqfunc
{
	//-------------------------------------------
	// 化身スキン名
	//-------------------------------------------
	public static int GetChangeSkinName(dqCScene scene, int scene_id, ref string file_name)
	{
		// Stays -1 when no rule below picks a skin; file_name is written only when a skin is
		// chosen, so a caller's string is left as it was on -1.
		int send_skin = -1;

		// Runs before any check, so the character's active state is reset even when the method
		// returns -1.
		scene.ResetActive(SCNID.CHARA, (short)scene_id);

		BTL_CHARA_INFO chr_inf = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);

		// NORMAL needs a tame level below 4 with bit 1 of the character data bits set, and
		// HIGHTENSION the reverse. For example, level 2 with the bit set gives NORMAL, while level
		// 5 with the bit set matches neither test and stays -1.
		if (chr_inf != null && chr_inf.GetTameLevel() < 4 && (dq_battle.btlChrMan.GetCharaDataBit(scene_id) & 1)!=0)
		{
			btl_ext_func.GetSkinFileName(scene_id, "SKIN_NORMAL",  ref file_name); 
			send_skin = (int)BTL_SKIN.NORMAL;
		}
		
		if (chr_inf != null && chr_inf.GetTameLevel() >= 4 && (dq_battle.btlChrMan.GetCharaDataBit(scene_id) & 1)==0)
		{
			btl_ext_func.GetSkinFileName(scene_id, "SKIN_HIGHTENSION", ref file_name); 
			send_skin = (int)BTL_SKIN.HIGHTENSION;
		}

		// The delete-skin flag overrides both tests above and picks by tame level alone, falling
		// back to NORMAL without chara info. scene_id indexes btlPCInfo directly, so it must be a
		// valid index there.
		if(btl_pcinfo.btlPCInfo[scene_id].GetDelSkinFlag())
		{
			if (chr_inf != null )
			{
				if(chr_inf.GetTameLevel() < 4)
				{
					btl_ext_func.GetSkinFileName(scene_id, "SKIN_NORMAL",  ref file_name); 
					send_skin = (int)BTL_SKIN.NORMAL;
				}
				else
				{
					btl_ext_func.GetSkinFileName(scene_id, "SKIN_HIGHTENSION",  ref file_name); 
					send_skin = (int)BTL_SKIN.HIGHTENSION;
				}
 
			}
			else
			{
				btl_ext_func.GetSkinFileName(scene_id, "SKIN_NORMAL",  ref file_name); 
				send_skin = (int)BTL_SKIN.NORMAL;
			}
		}

		return send_skin;
	}
	
	//--------------------------------------------------------------------
	/**
	 * @brief	ヒットSEを鳴らす
	 * @param	act_scene_id  行動者のシーンID
	 * @param	tgt_chr_inf   ターゲットのキャラ情報
	 */
	//--------------------------------------------------------------------
	public static void HitSE(int act_scene_id, BTL_CHARA_INFO tgt_chr_inf)	
	{
		// Sound is gated globally by hit_se_flg, and a null target plays nothing.
		if (!btl_playseq.btlPlaySeq.hit_se_flg) {
			return;
		}
		if (tgt_chr_inf == null) {
			return;
		}
		// A target on the player side plays sound 10 when its motion parameters are metal and
		// sound 14 otherwise. The metal lookup uses the raw unit_id, not CheckPCUnitID.
		if (tgt_chr_inf.IsSide() == SIDE_TYPE.PLAYER) {								//!<自分にヒット
			BTL_MOTION_PARAM mot_param = dq_battle_data.btlActParam.GetBattleActionParam( tgt_chr_inf.unit_id );
			if ( mot_param != null && mot_param.IsMetal() ){
				snd_mngr.sndSePlay(dq_battle.btlMainInfo.BasicSndID, 
					10, 0);
				return;
			}
			snd_mngr.sndSePlay(dq_battle.btlMainInfo.BasicSndID, 
				14, 0);
		} else {													//!<敵にヒット
			BTL_MOTION_PARAM mot_param = dq_battle_data.btlActParam.GetBattleActionParam( tgt_chr_inf.unit_id );
			// Enemy targets also check metal first, so a metal target plays 10 whatever the
			// attacker holds.
			if ( mot_param != null && mot_param.IsMetal() ){
				snd_mngr.sndSePlay(dq_battle.btlMainInfo.BasicSndID, 
					10, 0);
				return;
			}

			// Scene 0 with equip number 1 in slot (0,0) plays 44 and returns before the
			// weapon-type switch is reached.
			if (act_scene_id == 0) {
				if (dq_main.SaveData.UserData.GetNowEquipNo(0, 0) == 1) {
					snd_mngr.sndSePlay(dq_battle.btlMainInfo.BasicSndID, 
						44, 0);
					return;
				}
			}
			// Only party attackers choose by sword type; any other attacker scene id plays 15.
			if (act_scene_id < CBattleCharaMan.PARTY_SCENE_NUM) {
				switch ((EQUIPTYPE)dq_main.SaveData.UserData.CheckSwordType(act_scene_id)) {

				case EQUIPTYPE.WTYPE_CHAIN:						//!<鎖装備時
				case EQUIPTYPE.WTYPE_STICK:						//!<杖装備時
				// Chain, stick, bare hands and knock weapons share sound 44; every other weapon
				// type plays 15.
				case EQUIPTYPE.WTYPE_NONE:						//!<素手の時
				case EQUIPTYPE.WTYPE_KNOCK:						//!<ノック武器装備時
					snd_mngr.sndSePlay(dq_battle.btlMainInfo.BasicSndID, 
						44, 0);
					break;
				default:										//!<その他
					snd_mngr.sndSePlay(dq_battle.btlMainInfo.BasicSndID, 
						15, 0);
					break;
				}
			} else {
				snd_mngr.sndSePlay(dq_battle.btlMainInfo.BasicSndID, 
					15, 0);
			}
		}
	}

	//--------------------------------------------------------------------
	/**
	 * @brief	衝撃カウンタの初期化
	 */
	//--------------------------------------------------------------------
	public static void InitImpactCnt()
	{
		// Impact reads this counter to rotate the hero death stream delay, so resetting it
		// restarts that rotation at delay 0.
		gImpactCounter = 0;
	}

	//--------------------------------------------------------------------
	/**
	 * @brief	衝撃演出
	 * @param	scene  		レンダラー
	 * @param	act_scene_id 	行動者のシーンID
	 * @param	tgt_inf    	ターゲットの情報
	 * @param	self  		攻撃者自身かどうか
	 * @retval	次に進む数
	 */
	//--------------------------------------------------------------------
	public static int Impact(dqCScene scene, int act_scene_id, BTL_ACTION_TARGETINFO tgt_inf, bool self=false)
	{
		// 1 is the normal result, 2 means the self-targeted actor died and its sequence was cut,
		// and 0 is returned on any missing data.
		int ret = 1;

		if (tgt_inf == null) {
			return 0;
		}
		// Incremented before the lookups, so calls that then return 0 for missing chara info or
		// motion parameters still advance the counter.
		gImpactCounter++;

		int target_scene_id = tgt_inf.target_scene_id;
		BTL_CHARA_INFO tgt_chr_inf = dq_battle.btlChrMan.GetCharaInfoPtrScene( target_scene_id );
		// chara may be null; every later use of it is guarded.
		CCharacter2 chara = scene.GetCharacter(target_scene_id);
		if (tgt_chr_inf == null) {
			return 0;
		}

		// Only this lookup maps the unit id through CheckPCUnitID; the later lookups for reset
		// position and facing use tgt_chr_inf.unit_id as it stands.
		int	unit_id = btl_ext_func.CheckPCUnitID(tgt_chr_inf.unit_id);

		BTL_MOTION_PARAM result = dq_battle_data.btlActParam.GetBattleActionParam(unit_id);
		if (result == null) {
			return 0;
		}
		
		bool shake_nodmg = false ; 
		// Bit 8192 of result_status is consulted only in the sound switch, where it swaps the DMG
		// hit sound for sound 26.
		if((tgt_inf.result_status & 8192L) != 0L)
		{
			shake_nodmg = true;
		}

		// The base motion is read before and after CheckNowStatus so that later cases can tell
		// whether the status update changed it. Several cases restore or override the motion only
		// when these two readings differ.
		string pre_mot_str = tgt_chr_inf.GetNowBaseMotion();
		BTLBASE_MOT_TYPE  pre_mot_typ = tgt_chr_inf.GetNowBaseMotType();

		btl_ext_func.CheckNowStatus(scene,target_scene_id,tgt_inf.result_status, (ACTION_SUBSTATUS_E)tgt_inf.substatus[1],
			tgt_inf.hp ,tgt_inf.hp_max ,tgt_inf.tame_level );

		string cur_mot_str = tgt_chr_inf.GetNowBaseMotion();
		BTLBASE_MOT_TYPE  cur_mot_typ = tgt_chr_inf.GetNowBaseMotType();

		//--------------------------------------------------------------------
		//テクスチャアニメーション
		if( chara != null ){
			// Uses the texture type as updated by CheckNowStatus.
			btl_ext_func.BtlTexAnimeCtrl( chara,
										  tgt_chr_inf.GetNowBaseTexType() );
		}

		int		add_point   = tgt_inf.add_point;	// 基本ダメージ
		bool	finalShake  = false ;				// 最後に画面を揺らすか
		int		numMotionIds= 0;					// 再生するモーション
		bool    shakeCamera = false;				// カメラを揺らすか

		//-------------------------------------------
		// 会心の一撃時
		//-------------------------------------------
		if (tgt_inf.kaishin_flag) {
			// A critical hit clears draw_hiteff_flag before any hit effect is registered below.
			dq_battle.btlMainInfo.draw_hiteff_flag = false;
		}

		if (true == DebugDefs.BATTLE_PLAYSEQ_LOG_OUT) {
			string _hukidashi = string.Empty;
			_hukidashi += string.Format("btl_playseqfunc : Impact() : act={0}, tgt={1}, add={2}, react={3}\n", act_scene_id,target_scene_id,add_point,tgt_inf.reaction);
			_hukidashi += string.Format("base_motion = {0} . {1}\n", pre_mot_str, cur_mot_str);		
			BattleDebug.Log(_hukidashi);
		}

		// 死ぬことをなかったことにする場合、他の死ぬ処理に入らず、ダメージモーションにする
		BTL_DMG_REACT  aReaction = tgt_inf.reaction;
		// Only the reaction used by the motion switch is rewritten. The sound switch further down
		// still reads tgt_inf.reaction, so death sounds still play.
		if(btl_playseq.btlPlaySeq.dead_through)
		{
			if(tgt_inf.reaction == BTL_DMG_REACT.DEAD || tgt_inf.reaction == BTL_DMG_REACT.DEAD2)
			{
				aReaction = BTL_DMG_REACT.DMG;
			}
		}

		//-------------------------------------------
		// 対象のリアクション
		//-------------------------------------------
		switch (aReaction) 
		{
			case BTL_DMG_REACT.NO_REACT:			//リアクションなし
				// With no reaction, the character is returned to its base motion only if the
				// status update changed the base motion type.
				if(pre_mot_typ == cur_mot_typ)
				{
					// そのままでいい
				}
				else
				{
					// 素の状態にする
					btl_ext_func.SetBaseMotion(scene , target_scene_id, MTN.NO_INT);
				}
			break;

			case BTL_DMG_REACT.NODMG:				//!<ノーダメージ
			case BTL_DMG_REACT.NODMG2:				//!<ノーダメージ(ヒットストップなしの別モーション)
			case BTL_DMG_REACT.NODMG_SHIELD:		//!<ノーダメージ(完全防御)
			case BTL_DMG_REACT.NODMG2_SHIELD:		//!<ノーダメージ(完全防御)(ヒットストップなしの別モーション)
			case BTL_DMG_REACT.NODMG_SHIELD_NON:	//!<ノーダメージ(完全防御)
			case BTL_DMG_REACT.NODMG2_SHIELD_NON:	//!<ノーダメージ(完全防御)(ヒットストップなしの別モーション)
				// Every no-damage variant shakes the character and registers the hit effect with
				// its own reaction. If the base motion type changed, SetBaseMotName receives the
				// pre-update motion name and the motion is reset.
				BPS_CHARA_SHAKE_START(scene, target_scene_id);
				btl_ext_func.ResistBtlHitEffect(scene, act_scene_id, target_scene_id, tgt_inf.reaction);
				if(pre_mot_typ == cur_mot_typ)
				{
					// モーション変更しない
				}
				else
				{
					SetBaseMotName(tgt_chr_inf, ref numMotionIds, pre_mot_str);
					btl_ext_func.BattleResetMotion(scene, target_scene_id);
				}
				break;

			case BTL_DMG_REACT.DMG:					//!<ダメージ
			case BTL_DMG_REACT.DMG2:				//!<ダメージ(ヒットストップなしの別モーション)
				// Camera shake for damage follows impact_quake_flg. The flag is acted on after the
				// switch, unless a critical hit takes precedence.
				shakeCamera = btl_playseq.btlPlaySeq.impact_quake_flg;
				// A self hit changes no motion. A party member already in its DOWN motion only
				// shakes and queues nothing.
				if (target_scene_id != act_scene_id) {
					if (target_scene_id < CBattleCharaMan.PARTY_SCENE_NUM
						&& tgt_chr_inf.GetNowBaseMotion() != null 
						&& tgt_chr_inf.GetNowBaseMotion() == btl_ext_func.GetBtlMotNameSceneID(target_scene_id, BTL_MOT_NAME.DOWN)) {
						BPS_CHARA_SHAKE_START(scene, target_scene_id);
						numMotionIds = 0;
					} else {
						// The damage motion name depends on the unit id and the damage amount. It
						// becomes the first queued motion, since numMotionIds is 0 here.
						g_chr_mot[numMotionIds++] = btl_ext_func.GetDamageMotionName(tgt_chr_inf.unit_id, add_point);

						SetBaseMotName(tgt_chr_inf, ref numMotionIds, g_chr_mot[numMotionIds-1]);
						btl_ext_func.BattleResetMotion(scene, target_scene_id);
					}
				}

				// The hit effect is registered as DMG even when the target hit itself.
				btl_ext_func.ResistBtlHitEffect(scene, act_scene_id, target_scene_id, BTL_DMG_REACT.DMG);
				if (btl_playseq.btlPlaySeq.damage_popup_flg) {
					if (tgt_chr_inf.IsSide() == SIDE_TYPE.PLAYER) {				//!<自分側
						// add_point is negated for the popup. Player-side targets use the COUNTER
						// score style and enemies use DMG.
						dq_btleffect.DQDamageScoreSet(scene, target_scene_id, add_point*-1, HITSCORE.COUNTER); 
					} else {													//!<敵側
						dq_btleffect.DQDamageScoreSet(scene, target_scene_id, add_point*-1, HITSCORE.DMG); 
					}
					// The HP readout is drawn only for party scene ids 0 to PARTY_SCENE_NUM-1 and
					// for scene ids 160 to 162.
					if ((-1 < target_scene_id && target_scene_id < CBattleCharaMan.PARTY_SCENE_NUM) || (160 <= target_scene_id && target_scene_id < 163)) {
						dq_btleffect.DQHitPointScoreDraw(scene, target_scene_id, tgt_inf.result_point,	// 現在のHP
														tgt_inf.add_point,	// 増減値
														DMGDISP.HP);
						PlaySeqFuncLog( string.Format("ID:{0}  damage = {1}, hp = {2}\n",target_scene_id,tgt_inf.add_point,tgt_inf.result_point), false);
					}
				}
				break;

			case BTL_DMG_REACT.DEAD:				//!<死ぬ
			case BTL_DMG_REACT.DEAD2:				//!<死ぬ(ヒットストップなしの別モーション)
				shakeCamera = btl_playseq.btlPlaySeq.impact_quake_flg;
				// The death motion plays once without looping or interpolation, and any attached
				// status effect display is cleared.
				btl_ext_func.BattleResetMotion(scene, target_scene_id);
				//死亡モーション
				btl_ext_func.BattleChangeMotion(scene, target_scene_id, BTL_MOT_NAME.DEAD, MTN.NO_LOOP | MTN.NO_INT);
				if(dq_battle.StatusInfoEffectMan!=null){
					//付加ステータス消去
					dq_battle.StatusInfoEffectMan.SetStatusEffectScene( target_scene_id, 0, ACTION_SUBSTATUS_E.NULL );
				}
				
				BPS_DEAD_START(target_scene_id);
				//ダメージ表示
				if (add_point != 0) {
					if (btl_playseq.btlPlaySeq.damage_popup_flg) {
						if (tgt_chr_inf.IsSide() == SIDE_TYPE.PLAYER) {				//!<自分側
							dq_btleffect.DQDamageScoreSet(scene, target_scene_id, add_point*-1, HITSCORE.COUNTER);  
						} else {													//!<敵側
							dq_btleffect.DQDamageScoreSet(scene, target_scene_id, add_point*-1, HITSCORE.DMG);  
						}
						
						if (tgt_chr_inf.IsSide() == SIDE_TYPE.PLAYER) {				//!<自分側
							dq_btleffect.DQHitPointScoreDraw(scene, target_scene_id, tgt_inf.result_point,	// 現在のHP
															tgt_inf.add_point,	// 増減値
															DMGDISP.HP);
						}
					}
					// Party members get a plain DMG hit effect, while enemies get the effect for
					// their actual DEAD or DEAD2 reaction.
					if (target_scene_id < CBattleCharaMan.PARTY_SCENE_NUM) {				//!<味方だったら
						btl_ext_func.ResistBtlHitEffect(scene, act_scene_id, target_scene_id, BTL_DMG_REACT.DMG);
					} else {								//!<敵だったら
						btl_ext_func.ResistBtlHitEffect(scene, act_scene_id, target_scene_id, tgt_inf.reaction);
					}
				}
				//自分だったら行動終了にさせる
				if (self) {
					// When the dying target is the acting character, its remaining sequence is
					// removed and the turn is exited. A return value of 2 tells the caller to stop
					// the performance.
					btl_playseq.btlPlaySeq.DeleteSeqFromActID(act_scene_id);

					btl_playseq.btlPlaySeq.SetExitTurn(scene);

					// 演出を中止させる
					ret = 2;
				}
				// 英傑専用演出
				if (tgt_chr_inf.GetUnitCategory() == UNIT_CATEGORY.HERO && tgt_chr_inf.scene_id != 0) {
					// The delay rotates with the impact count. After the increment above, count 1
					// gives index 0 and delay 0, count 2 gives 4, count 3 gives 8, and count 4
					// gives 0 again.
					int index = (gImpactCounter - 1) % 3;
					short[] delay_tbl = {0, 4, 8};
					BPS_STREAM_PLAY(tgt_chr_inf.scene_id, 0, delay_tbl[index]);
				}
			
				//2体目消去 ※仮
				if(128 <= target_scene_id && target_scene_id < 144) {
					BTL_MOTION_PARAM mot_param = dq_battle_data.btlActParam.GetBattleActionParam( tgt_chr_inf.unit_id );
					if (mot_param != null && mot_param.IsResetPut()){ // 復活位置があるキャラか
						btl_putmons.btlPutMons.Dead2(target_scene_id);
						// 復活位置に戻す
						btl_script2.btlCamera2.put_monster_flg = true;
						btl_script2.btlCamera2.reset_pos_flg = true;
						btl_script2.btlCamera2.reset_pos_typ = 0;
						btl_script2.btlCamera2.reset_pos_typ2 = 1;
					} else {
						btl_putmons.btlPutMons.Dead(target_scene_id);
					}
				}
				
				break;

			case BTL_DMG_REACT.FAINT:				//!<やられ
			case BTL_DMG_REACT.FAINT2:				//!<やられ(ヒットストップなしの別モーション)

				// A FAINT during CheckRapsoon queues no motion, but the sound switch below still
				// plays sound 18.
				if (btl_ext_func.CheckRapsoon()) {			// 攻撃中の吹き飛びならば
					break;
				}
				
				//やられモーション
				g_chr_mot[numMotionIds++] = btl_ext_func.GetBtlMotNameSceneID(target_scene_id, BTL_MOT_NAME.FAINT);
				SetBaseMotName(tgt_chr_inf, ref numMotionIds, g_chr_mot[numMotionIds-1]);
				btl_ext_func.BattleResetMotion(scene, target_scene_id);

				// These four unit ids also start BPS_DRAW_OFF_FRAME_START with arguments 14 and 1.
				if(tgt_chr_inf.unit_id == 267 ||
				   tgt_chr_inf.unit_id == 416 ||
				   tgt_chr_inf.unit_id == 454	||
				   tgt_chr_inf.unit_id == 427) 
				{
					BPS_DRAW_OFF_FRAME_START(target_scene_id, 14, 1);
				}
				break;

			case BTL_DMG_REACT.HEAL:				//!<回復
				//ダメージ表示
				dq_btleffect.DQDamageScoreSet(scene, target_scene_id, add_point, HITSCORE.HEAL); 
				//標準動作が変わったのならダメロで上書き
				if (pre_mot_str != null && cur_mot_str != null && pre_mot_str != cur_mot_str) {
					g_chr_mot[0] = def_name[(int)BTL_DMGMOT.L];
					numMotionIds = 1;
				}
				
				if (tgt_chr_inf.IsSide() == SIDE_TYPE.PLAYER) {				//!<自分側
					//残HP表示
					dq_btleffect.DQHitPointScoreDraw(scene, target_scene_id, tgt_inf.result_point,		// 現在のHP
													-tgt_inf.add_point,	// 増減値
													DMGDISP.HP);
				}
				break;

			case BTL_DMG_REACT.HUKKATSU:		//!<復活
				// Reviving a target that is already alive does nothing, not even the alive flag
				// update at the end.
				if (tgt_chr_inf.IsAlive()) {	//!<生きていたら何もしない
					break;
				}
				if (target_scene_id < CBattleCharaMan.PARTY_SCENE_NUM) {		//!<自分の時は棺桶を閉じる
					// A party member's coffin state is set to 1 and the character is shown again
					// at full alpha.
					btl_pcinfo.btlPCInfo[target_scene_id].SetCoffinState(1);
					if (chara != null) {
						chara.SetCharaAlpha(1.0f);
						btl_ext_func.SetCharaDrawFlag(scene, target_scene_id, true, true);
					}
				} else {						//!<敵の時はキャラを構築しなおしてレンダラーに登録しなおす
					CCharacter2 data = null;
					CCharacter2 blur_data = null;

					// Enemies below scene id 160 get their built character fetched, or built and
					// then fetched if absent. It is assigned to the scene as an active NPC,
					// standing at its base attack position and rotated by field_angle plus PI.
					if (target_scene_id < 160) {
						buildMonster.btlBuildMonster.GetChara(tgt_chr_inf.unit_id, ref data, ref blur_data);
						if (data == null) {		//!<キャラが帰ってこない時は構築しなおす
							buildMonster.btlBuildMonster.Build(scene, tgt_chr_inf.unit_id, dq_battle.btlMainInfo.stack_read, true, true);
							buildMonster.btlBuildMonster.GetChara(tgt_chr_inf.unit_id, ref data, ref blur_data);
						}
						if (data != null) {
							scene.AssignChara(tgt_chr_inf.scene_id, data, null);
							scene.SetStatus(SCNID.CHARA, tgt_chr_inf.scene_id, SCN_ST.LOAD | SCN_ST.ACTIVE | SCN_ST.ASSIGN);
							scene.SetType(SCNID.CHARA, tgt_chr_inf.scene_id, SCN_TYPE.NPC);
							scene.SetActive(SCNID.CHARA, tgt_chr_inf.scene_id);
							data.SetMotion("立ち", MTN.NO_INT);
							Vector3 pos;
							tgt_chr_inf.GetBasePosAtk(out pos);
							data.SetPosition(pos);
							data.SetRotation(0, mg_calc.mgAngleLimit(dq_battle.btlMainInfo.field_angle + Mathf.PI), 0);
							tgt_chr_inf.alive = true;
							tgt_chr_inf.escape = false;
						}
						// 残像
						if (blur_data != null) {
							// The afterimage uses the slot 16 above the character's scene id, and
							// that slot is recorded in blur_scene_id.
							short scene_id = (short)(tgt_chr_inf.scene_id + 16);
							scene.AssignChara(scene_id, blur_data, null);
							scene.SetStatus(SCNID.CHARA, scene_id, SCN_ST.LOAD | SCN_ST.ACTIVE | SCN_ST.ASSIGN);
							scene.SetType(SCNID.CHARA, scene_id, SCN_TYPE.EFFECT_REFRECT);
							scene.SetActive(SCNID.CHARA, scene_id);
							blur_data.SetMotion("立ち", MTN.NO_INT);
							tgt_chr_inf.blur_scene_id = scene_id;
						}						
						
					} else {
						if (chara != null) {
							// Scene ids of 160 and above are not rebuilt. Their material gets
							// ZMASKOFF unless the unit is one of these four monsters, and their
							// flush sequence is deleted.
							switch ((MONSTER_E)tgt_chr_inf.unit_id) {
							case MONSTER_E.MONSTER_BLLIZARD_BULIZADO:				//!<これらはなにもしない
							case MONSTER_E.MONSTER_BLLIZARD_MATTSUN:
							case MONSTER_E.MONSTER_FLAME_FRAIN:
							case MONSTER_E.MONSTER_FLAME_ITTSUN:
								break;
							default:
								dq_btleffect.BattleCharaMaterialWrite(chara, BTL_MAT.ZMASKOFF);
								break;
							}
						}
						dq_btleffect.DeleteCharaFlushSeq(target_scene_id);
					}
					// Every revived enemy path reactivates the slot, its afterimage slot if one is
					// set, and drawing.
					scene.SetActive(SCNID.CHARA, (short)target_scene_id);
					if(tgt_chr_inf.blur_scene_id > 0)		// 残像
					{
						scene.SetActive(SCNID.CHARA, (short)tgt_chr_inf.blur_scene_id);
					}
					btl_ext_func.SetCharaDrawFlag(scene, target_scene_id, true, true);
					
					if (chara != null) {
						chara.SetCharaAlpha(1.0f);
					}
					
					// Fetched again because AssignChara above may have placed a different
					// character in this slot, and the facing and steal steps below use chara.
					chara = scene.GetCharacter(target_scene_id);
					
					dq_btleffect.DeleteCharaFlushSeq(target_scene_id);
					
					//--------------------------------------------------------------------
					//パターンの初期化
					if (tgt_chr_inf != null) {
						tgt_chr_inf.ResetSeq(scene);
					}
					
					//パターンリセットしてから色を変更
					if (tgt_chr_inf.seq != null) {
						// After ResetSeq, the colour sequence gets the transparent colour at 0 and
						// 35 and the opaque colour at 10.
						Vector4 c1 = new Vector4(0f, 0f, 0f, 0.0f);	//!<完全透明
						Vector4 c2 = new Vector4(0f, 0f, 0f, 1.0f);	//!<不透明
						tgt_chr_inf.seq.SetColor(c1, 0);
						tgt_chr_inf.seq.SetColor(c1, 35);
						tgt_chr_inf.seq.SetColor(c2, 10);
						
						SetBaseMotName(tgt_chr_inf, ref numMotionIds, pre_mot_str);
					}
					
					// Revive and status-effect entry run only for enemies below scene id 160,
					// matching the rebuild path.
					if (target_scene_id < 160) {
						btl_putmons.btlPutMons.Revive(target_scene_id);
					
						if (dq_battle.StatusInfoEffectMan != null) {
							dq_battle.StatusInfoEffectMan.EnterEffectInfo(target_scene_id);
						}
					}
				}

				// Both the party and the enemy path end with the target marked alive, whether or
				// not a character was rebuilt.
				tgt_chr_inf.alive = true;
				break;
			
			case BTL_DMG_REACT.HUKKATSU_FAIL:	//!<復活失敗
				//自分側は棺桶を戻す
				if (target_scene_id < CBattleCharaMan.PARTY_SCENE_NUM) { 
					if (chara != null) {
						chara.SetCharaAlpha(1.0f);
					}
					scene.SetActive(SCNID.CHARA, (short)target_scene_id); 
					btl_ext_func.SetCharaDrawFlag(scene, target_scene_id, true, true);
					btl_pcinfo.btlPCInfo[target_scene_id].SetCoffinState(1);
				}
				break;
			
			case BTL_DMG_REACT.ACCUMLATE://!<力をためた
				//ダメージ表示
				dq_btleffect.DQDamageScoreSet(scene, target_scene_id, add_point, HITSCORE.TENSION); 
				break;
			
			case BTL_DMG_REACT.MP_DAMAGE:		//!<MPダメージ
				//ダメージ表示
				dq_btleffect.DQDamageScoreSet(scene, target_scene_id, add_point, HITSCORE.MPDMG); 

				//残MP表示
				if (tgt_chr_inf.IsSide() == SIDE_TYPE.PLAYER) {				//!<自分側
					dq_btleffect.DQHitPointScoreDraw(scene, target_scene_id, tgt_inf.result_point,	// 現在のMP
													tgt_inf.add_point,	// 増減値
													DMGDISP.MP);
				}
			break;

			case BTL_DMG_REACT.MP_HEAL:			//!<MP回復
				// During the MPKAIHUKU_ALL command, MP heal shows no per-target popup.
				if (dq_battle.btlMainInfo.vis_com_obj != null 
					&& dq_battle.btlMainInfo.vis_com_obj.action_tagid == ACTION_LIST_E.MPKAIHUKU_ALL) {
					break;
				}
				//ダメージ表示
				dq_btleffect.DQDamageScoreSet(scene, target_scene_id, add_point, HITSCORE.MPHEAL); 
				//残MP表示
				if (tgt_chr_inf.IsSide() == SIDE_TYPE.PLAYER) {				//!<自分側
					dq_btleffect.DQHitPointScoreDraw(scene, target_scene_id, tgt_inf.result_point,	// 現在のMP
													-tgt_inf.add_point,	// 増減値
													DMGDISP.MP);
				}
			break;
			
			case BTL_DMG_REACT.STATUS_CHNG:		//!<ステータス変化
				// Starts from an empty queue so that an unhandled status queues no motion.
				numMotionIds = 0;	//!<専用モーション処理がないときは標準動作から始める
				
				
				// When bit 524288 is set, the new sub-status is compared with pre_sub_stat, which
				// was stored at the end of the previous Impact on this target.
				if ((tgt_inf.result_status & 524288L) != 0L) 		//!<サブステータス上書き
				{
					if (tgt_chr_inf.pre_sub_stat == (ACTION_SUBSTATUS_E)tgt_inf.substatus[1]) {		//!<前と同じだったら
						// If the sub-status is unchanged, the pre-update motion is passed on only
						// when the base motion name changed.
						if (pre_mot_str != null && cur_mot_str != null && pre_mot_str == cur_mot_str) {
						} else {
							SetBaseMotName(tgt_chr_inf, ref numMotionIds, pre_mot_str);
						}
					} else {
						// Sub-statuses not listed here queue nothing.
						switch ((ACTION_SUBSTATUS_E)tgt_inf.substatus[1]) 
						{
						case ACTION_SUBSTATUS_E.NOROI:
						case ACTION_SUBSTATUS_E.IBARA:
						case ACTION_SUBSTATUS_E.ODOROKI3:
							//状態切り替えモーション
							g_chr_mot[numMotionIds++] = btl_ext_func.GetBtlMotNameSceneID(target_scene_id, BTL_MOT_NAME.CHANGE_STATE);
							SetBaseMotName(tgt_chr_inf, ref numMotionIds, g_chr_mot[numMotionIds-1]);
							break;
						
						case ACTION_SUBSTATUS_E.ODOROKI2:	//!<驚き２
						case ACTION_SUBSTATUS_E.KOROBI2:	//!<転び２
							// Surprise 2 and fall 2 use DOWN2 for party members and CHANGE_STATE
							// for enemies.
							if (target_scene_id < CBattleCharaMan.PARTY_SCENE_NUM) {
								g_chr_mot[numMotionIds++] = btl_ext_func.GetBtlMotNameSceneID(target_scene_id, BTL_MOT_NAME.DOWN2);
								SetBaseMotName(tgt_chr_inf, ref numMotionIds, g_chr_mot[numMotionIds-1]);
							} else {
								g_chr_mot[numMotionIds++] = btl_ext_func.GetBtlMotNameSceneID(target_scene_id, BTL_MOT_NAME.CHANGE_STATE);
								SetBaseMotName(tgt_chr_inf, ref numMotionIds, g_chr_mot[numMotionIds-1]);
							}
							break;
						
						//!<踊る
						case ACTION_SUBSTATUS_E.ODORI:		//!<踊り
							g_chr_mot[numMotionIds++] = btl_ext_func.GetBtlMotNameSceneID(target_scene_id, BTL_MOT_NAME.DANCE);
							SetBaseMotName(tgt_chr_inf, ref numMotionIds, g_chr_mot[numMotionIds-1]);
							break;
						
						//!<笑う
						case ACTION_SUBSTATUS_E.WARAI:		//!<笑い
							g_chr_mot[numMotionIds++] = btl_ext_func.GetBtlMotNameSceneID(target_scene_id, BTL_MOT_NAME.LAUGH);
							SetBaseMotName(tgt_chr_inf, ref numMotionIds, g_chr_mot[numMotionIds-1]);
							break;
						
						case ACTION_SUBSTATUS_E.MIBURUI:
						case ACTION_SUBSTATUS_E.RYUJIN_FUIN:
						case ACTION_SUBSTATUS_E.KUBIWA:
							//麻痺状態モーション
							g_chr_mot[numMotionIds++] = btl_ext_func.GetBtlMotNameSceneID(target_scene_id, BTL_MOT_NAME.PARALYZE);
							SetBaseMotName(tgt_chr_inf, ref numMotionIds, g_chr_mot[numMotionIds-1]);
							break;
						}
					}
				} else {
					// Each mask is tested against pre_stat and result_status. Any test returning 1
					// queues CHANGE_STATE; otherwise the pre-update motion is passed on when the
					// base motion name changed.
					if (btl_ext_func.CheckStatusChange(tgt_chr_inf.pre_stat, tgt_inf.result_status, 262144L) == 1 
						|| btl_ext_func.CheckStatusChange(tgt_chr_inf.pre_stat, tgt_inf.result_status, 64L) == 1 
						|| btl_ext_func.CheckStatusChange(tgt_chr_inf.pre_stat, tgt_inf.result_status, 128L) == 1 
						|| btl_ext_func.CheckStatusChange(tgt_chr_inf.pre_stat, tgt_inf.result_status, 256L) == 1 
						|| btl_ext_func.CheckStatusChange(tgt_chr_inf.pre_stat, tgt_inf.result_status, 16384L) == 1
						|| btl_ext_func.CheckStatusChange(tgt_chr_inf.pre_stat, tgt_inf.result_status, 34359738368L) == 1
						|| btl_ext_func.CheckStatusChange(tgt_chr_inf.pre_stat, tgt_inf.result_status, 2097152L) == 1
						|| btl_ext_func.CheckStatusChange(tgt_chr_inf.pre_stat, tgt_inf.result_status, 4194304L) == 1)
					{
						//状態切り替えモーション
						g_chr_mot[numMotionIds++] = btl_ext_func.GetBtlMotNameSceneID(target_scene_id, BTL_MOT_NAME.CHANGE_STATE);
						SetBaseMotName(tgt_chr_inf, ref numMotionIds, btl_ext_func.GetBtlMotNameSceneID(target_scene_id, BTL_MOT_NAME.CHANGE_STATE));
					} else {
						//ダメロで上書き
						if (pre_mot_str != null && cur_mot_str != null && pre_mot_str == cur_mot_str) {
							
						} else {
							SetBaseMotName(tgt_chr_inf, ref numMotionIds, pre_mot_str);
						}
					}
				}
				break;
			
			case BTL_DMG_REACT.MAHOKANTA:		//!<マホカンタ
				//相手効果設定
				btl_ext_func.SetEffMahokanta(scene, tgt_inf.target_scene_id, btl_playseq.btlPlaySeq.mahokanta_off_flag); 
				break;
			case BTL_DMG_REACT.ESCAPE:			//!<逃げた
				//２体目消去 ※仮
				if(128 <= target_scene_id && target_scene_id < 144) {
					BPS_ESCAPE_E_START(scene, target_scene_id);
				}
				break;
			
			case BTL_DMG_REACT.TENSION_SAGE:	//!<ブラーを切る
				// The blur flag and the scene blur are switched off together.
				tgt_chr_inf.chr_blur = false;
				scene.SetCharaBlur(target_scene_id, false, 1.0f, true);
				break;
			default:
				break;
		}
		
		//-------------------------------------------
		//	モーション再生開始
		//-------------------------------------------
		if (numMotionIds > 0 && !self) {					//!<自分以外だったら

			// g_chr_mot is shared between calls, so the count is cut at the first null entry. For
			// example, a count of 2 with a null second entry plays 1 motion.
			for (int i = 0; i < numMotionIds; i++) {
				if (g_chr_mot[i] == null) {
					numMotionIds = i;
					break;
				}
			}

			BPS_CHARA_MOTION_START(scene, target_scene_id, g_chr_mot, numMotionIds, 0);
		}

		
		//-------------------------------------------
		//ヒットSEを鳴らす
		//-------------------------------------------
		switch(tgt_inf.reaction)
		{
			case BTL_DMG_REACT.NO_REACT:

			break;
			
			case BTL_DMG_REACT.GUARD:		//!<ガード
			case BTL_DMG_REACT.GUARD_NON:	//!<ガード
				//キンと鳴らす
				snd_mngr.sndSePlay(dq_battle.btlMainInfo.BasicSndID, 
					26, 0);
				break;
				
			case BTL_DMG_REACT.NODMG:			//!<ノーダメージ
			case BTL_DMG_REACT.NODMG2:			//!<ノーダメージ(ヒットストップなしの別モーション)
			case BTL_DMG_REACT.NODMG_SHIELD:		//!<ノーダメージ(完全防御)
			case BTL_DMG_REACT.NODMG2_SHIELD:	//!<ノーダメージ(完全防御)(ヒットストップなしの別モーション)
			case BTL_DMG_REACT.NODMG_SHIELD_NON:	//!<ノーダメージ(完全防御)
			case BTL_DMG_REACT.NODMG2_SHIELD_NON:	//!<ノーダメージ(完全防御)(ヒットストップなしの別モーション)
				snd_mngr.sndSePlay(dq_battle.btlMainInfo.BasicSndID, 
					16, 0);
				break;
			
			case BTL_DMG_REACT.FAINT:			//!<やられ
			case BTL_DMG_REACT.FAINT2:			//!<やられ(ヒットストップなしの別モーション)
				snd_mngr.sndSePlay(dq_battle.btlMainInfo.BasicSndID, 
					18, 0);
				break;
			
			case BTL_DMG_REACT.DEAD:			//!<死ぬ
			case BTL_DMG_REACT.DEAD2:			//!<死ぬ(ヒットストップなしの別モーション)
				//相手SE
				snd_mngr.sndSePlay(dq_battle.btlMainInfo.BasicSndID, 
					28, 0);
				//自分SE
				HitSE(act_scene_id, tgt_chr_inf);
				break;

			case BTL_DMG_REACT.DMG:				//!<ダメージ
			case BTL_DMG_REACT.DMG2:			//!<ダメージ(ヒットストップなしの別モーション)
				// When bit 8192 is set, a damage hit plays sound 26 instead of the normal hit
				// sound.
				if (shake_nodmg) {
					snd_mngr.sndSePlay(dq_battle.btlMainInfo.BasicSndID, 
						26, 0);
				} else {
					//自分SE
					HitSE(act_scene_id, tgt_chr_inf);
				}
				break;
		}
		
		//-------------------------------------------
		//化身化
		//-------------------------------------------
		if (tgt_inf.metamorphose_unit_id > -1) {
			//!<モンスターデータを更新
			tgt_chr_inf.unit_id = tgt_inf.metamorphose_unit_id;
			// Runs after the reaction, so motions and effects above used the old unit id. mons_dat
			// is replaced only when data exists for the new id, while unit_id is replaced
			// regardless.
			MONSTER_DATA mon_dat = dq_battle_data.btlMonsterID.GetData(tgt_chr_inf.unit_id);
			if (mon_dat != null) {
				tgt_chr_inf.mons_dat = mon_dat;
			}
		}
		

		// 画面を揺らすか
		if (tgt_inf.kaishin_flag && !self) {
			//!<会心の一撃時の画面揺れ
			Vector3 amp = new Vector3(3.0f, 3.0f, 3.0f);
			// A critical hit on another target always shakes with amplitude 3 over a time-adjusted
			// 8 frames, adds motion blur and plays sound 19. It takes precedence over shakeCamera.
			btl_script2.btlCameraSeq.Quake2(amp, GameDeltaFrame.TIMESPEED_ADJUSTRATE(8));	// 会心の一撃時は画面を揺らしたい
			BPS_MOTION_BLUR_START(80, 10, 2);	// 会心の一撃時はブラーで効果をより強く見せたい
			
			//!<会心の一撃時の音を鳴らす
			snd_mngr.sndSePlay(dq_battle.btlMainInfo.BasicSndID, 19, 0);
		} else if(shakeCamera) {
			//画面を揺らす
			Vector3 amp = new Vector3(btl_playseq.btlPlaySeq.impact_quake_amp, 
									  btl_playseq.btlPlaySeq.impact_quake_amp, 
									  btl_playseq.btlPlaySeq.impact_quake_amp);
			// Amplitude and frame count come from the play sequence settings.
			btl_script2.btlCameraSeq.Quake2(amp, GameDeltaFrame.TIMESPEED_ADJUSTRATE(btl_playseq.btlPlaySeq.impact_quake_frm));
		}

		
		//ダメージ食らう側の向きをかえる
		BTL_MOTION_PARAM impact_rot_check = dq_battle_data.btlActParam.GetBattleActionParam(tgt_chr_inf.unit_id);
		// Defaults to turning when the unit has no motion parameters. Note that this lookup uses
		// the unit id possibly changed by the transformation above.
		bool is_impact_rot = true;
		if(impact_rot_check != null)
		{
			is_impact_rot = impact_rot_check.IsImpactRot();
		}
		// Turns the target toward the attacker only when turning is enabled, the hit is not a self
		// hit and none of the bits in 524312 are set in result_status.
		if (is_impact_rot && btl_playseq.btlPlaySeq.impact_rot_flg && target_scene_id != act_scene_id && ((tgt_inf.result_status & 524312L) == 0L)) 
		{
			BTL_CHARA_INFO act_chara_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(act_scene_id);
			//!<自分以外だったら攻撃者のほうを向く
			if (act_chara_info != null) {
				Vector3 pos_atk;
				act_chara_info.GetBasePosAtk(out pos_atk);
				if (chara != null) {
					Vector3 target_pos = chara.GetPosition();
					Vector3 target_rot = chara.GetRotation();
					// The yaw is atan2 of the x and z offsets from target to attacker, wrapped by
					// mgAngleLimit.
					target_rot.y = mg_calc.mgAngleLimit(Conversion.atan2f(pos_atk.x - target_pos.x, pos_atk.z - target_pos.z));
					chara.SetRotation(target_rot);
				}
			}
		}

		//-------------------------------------------
		//盗む用
		//-------------------------------------------
		if (btl_playseq.btlPlaySeq.steal_mode && chara) {
			// In steal mode, effect slot 3 gives the target position and rotation. These are
			// stored in slot 0 and copied to slot 1.
			GetImpactEffPos(scene, 
							tgt_inf.target_scene_id, 
							out btl_playseq.btlPlaySeq.steal_tgt_pos[0], 
							btl_playseq.btlPlaySeq.impact_eff_pos[3]); 

			GetImpactEffRot(scene, 
							tgt_inf.target_scene_id, 
							out btl_playseq.btlPlaySeq.steal_tgt_rot[0], 
							btl_playseq.btlPlaySeq.impact_eff_rot[3]);
			btl_playseq.btlPlaySeq.steal_tgt_pos[1] = btl_playseq.btlPlaySeq.steal_tgt_pos[0];
			btl_playseq.btlPlaySeq.steal_tgt_rot[1] = btl_playseq.btlPlaySeq.steal_tgt_rot[0];
		}		
		
		
		//受けた後の状態を覚えておく
		tgt_chr_inf.pre_stat = tgt_inf.result_status;			//!<ステータスを覚えておく
		tgt_chr_inf.pre_sub_stat = (ACTION_SUBSTATUS_E)tgt_inf.substatus[1];		//!<サブを更新


		return ret;
	}

	//===================================================================
	public static int Hit(dqCScene scene, int act_scene_id, BTL_ACTION_TARGETINFO tgt_inf)
	{
		// Hit returns 1 on any missing data and 0 after reacting.
		if (tgt_inf == null) {
			return 1;
		}
		int			att_scene_id = act_scene_id;
		int			tga_scene_id = tgt_inf.target_scene_id;
		BTL_CHARA_INFO tgt_chr_inf = dq_battle.btlChrMan.GetCharaInfoPtrScene( tga_scene_id );
		CCharacter2 chara = scene.GetCharacter(tga_scene_id);

		int baseSceneID = tga_scene_id;
		if (tgt_chr_inf == null) {
			return 1;
		}
		// A missing chara info returns 1. Unit ids of 1000 or more are reduced by 1000
		// before the PC unit lookup.
		int unitID = tgt_chr_inf.unit_id;
		if (unitID >= btl_chrinfo.BTL_USER_UNIT_ID) {
			unitID = btl_ext_func.CheckPCUnitID(unitID - btl_chrinfo.BTL_USER_UNIT_ID);
		}
		// The parameters are only checked for existence; their values are not used below.
		BTL_MOTION_PARAM result = dq_battle_data.btlActParam.GetBattleActionParam(unitID);
		if (result == null) {
			return 1;
		}

		if (chara == null) {
			return 1;
		}
		if (tgt_inf == null) {
			return 1;
		}

		bool is_check = false;
		// Bit 8192 plus damage under 15% of hp[0] swaps the hit sound for sound 26. For example,
		// hp[0] 200 gives a threshold of 30, so damage 20 plays 26 and damage 40 plays the normal
		// hit sound.
		if ((tgt_inf.result_status & 8192L) != 0L && tgt_chr_inf.sts_param.hp[0] * 0.15f > tgt_inf.add_point) {
			is_check = true;
		}

		int i_add_point = tgt_inf.add_point;
		bool bReatcted = false;
		// Unlike Impact, motions change immediately through BattleChangeMotion, with no queue and
		// no popups.
		switch(tgt_inf.reaction)
		{
			//カメラが揺れる
			case BTL_DMG_REACT.NODMG:						//!<ノーダメージ
			case BTL_DMG_REACT.NODMG2:						//!<ノーダメージ(ヒットストップなしの別モーション)
			case BTL_DMG_REACT.NODMG_SHIELD:				//!<ノーダメージ(完全防御)
			case BTL_DMG_REACT.NODMG2_SHIELD:			//!<ノーダメージ(完全防御)(ヒットストップなしの別モーション)
			case BTL_DMG_REACT.NODMG_SHIELD_NON:			//!<ノーダメージ(完全防御)
			case BTL_DMG_REACT.NODMG2_SHIELD_NON:		//!<ノーダメージ(完全防御)(ヒットストップなしの別モーション)
				BPS_CHARA_SHAKE_START(scene, tga_scene_id);
				bReatcted = true;
				break;
			//やられモーション
			case BTL_DMG_REACT.FAINT:					//!<やられ
			case BTL_DMG_REACT.FAINT2:					//!<やられ(ヒットストップなしの別モーション)
				// A faint during CheckRapsoon changes no motion. Faint never sets bReatcted, so no
				// hit effect is registered for it.
				if (btl_ext_func.CheckRapsoon()) {		//!<攻撃中の吹き飛ばしだったら通さない
					break;
				}
				btl_ext_func.BattleChangeMotion(scene, tga_scene_id, BTL_MOT_NAME.FAINT, MTN.NO_LOOP | MTN.NO_INT);
				break;
			
			//ダメージモーション
			case BTL_DMG_REACT.DMG:						//!<ダメージ
			case BTL_DMG_REACT.DMG2:						//!<ダメージ(ヒットストップなしの別モーション)
				// A party member in its DOWN motion only shakes; anyone else has the motion reset
				// before the damage motion plays.
				if (baseSceneID < CBattleCharaMan.PARTY_SCENE_NUM) {		// プレイヤーの場合はダウン中かどうか
					if (tgt_chr_inf.GetNowBaseMotion() != null 
						&& tgt_chr_inf.GetNowBaseMotion() == btl_ext_func.GetBtlMotNameSceneID(baseSceneID, BTL_MOT_NAME.DOWN)) {
						BPS_CHARA_SHAKE_START(scene, baseSceneID);	// ダウン中の場合は揺れて


					} else {
						chara.ResetMotion();
						btl_ext_func.BattleChangeMotion(scene, tga_scene_id, BTL_MOT_NAME.DAMAGE,  MTN.NO_LOOP | MTN.NO_INT); // ダメージ中の場合は、モーション変更
					}
				} else {	// それすら考慮していないなら、
					chara.ResetMotion();
					btl_ext_func.BattleChangeMotion(scene, tga_scene_id, BTL_MOT_NAME.DAMAGE,  MTN.NO_LOOP | MTN.NO_INT); // ダメージ中の場合は、モーション変更
				}
				bReatcted = true;

				break;
			//死ぬモーション
			case BTL_DMG_REACT.DEAD:					//!<死ぬ
			case BTL_DMG_REACT.DEAD2:					//!<死ぬ(ヒットストップなしの別モーション)
				// Death still plays the DAMAGE motion here; the death motion is left to Impact.
				if (baseSceneID < CBattleCharaMan.PARTY_SCENE_NUM 
					&& tgt_chr_inf.GetNowBaseMotion() != null 
					&& tgt_chr_inf.GetNowBaseMotion() == btl_ext_func.GetBtlMotNameSceneID(baseSceneID, BTL_MOT_NAME.DOWN)) {
					BPS_CHARA_SHAKE_START(scene, baseSceneID);
				} else {
					chara.ResetMotion();//これ入れないとダメージがおかしなことになるナ
					btl_ext_func.BattleChangeMotion(scene, tga_scene_id, BTL_MOT_NAME.DAMAGE,  MTN.NO_LOOP | MTN.NO_INT); // ダメージ中の場合は、モーション変更
				}
				bReatcted = true;

				break;
		}
		
		//音を鳴らす
		switch(tgt_inf.reaction)
		{
			case BTL_DMG_REACT.GUARD:				//!<ガード
			case BTL_DMG_REACT.GUARD_NON:			//!<ガード
				//キンと鳴らす
				snd_mngr.sndSePlay(dq_battle.btlMainInfo.BasicSndID, 
					26, 0);
				break;
			//ヒットSEを鳴らす
			case BTL_DMG_REACT.DMG:					//!<ダメージ
			case BTL_DMG_REACT.DMG2:					//!<ダメージ(ヒットストップなしの別モーション)
			case BTL_DMG_REACT.DEAD:					//!<死ぬ
			case BTL_DMG_REACT.DEAD2:				//!<死ぬ(ヒットストップなしの別モーション)
				// Damage and death share the is_check choice between sound 26 and the
				// attacker-dependent hit sound.
				if (is_check) {
					//キンと鳴らす
					snd_mngr.sndSePlay(dq_battle.btlMainInfo.BasicSndID, 
						26, 0);
				} else {
					//自分SE
					HitSE(att_scene_id, tgt_chr_inf);
				}
				break;
		}

		if (bReatcted) {
			// The effect is registered as DMG for the no-damage, damage and death groups alike.
			btl_ext_func.ResistBtlHitEffect(scene, att_scene_id, tga_scene_id, BTL_DMG_REACT.DMG);
		}

		return 0;
	}
}
