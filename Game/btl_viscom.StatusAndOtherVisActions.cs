/*
 * Converts each kind of battle action result (a brsCAction) into presentation data on the current
 * VIS command object and its target entry, both carried in ActionParam. Every SetVisAction_*
 * method follows the same pattern. It fetches its own result part and returns silently if that
 * part is absent, reads the before/after target info, and then sets reaction, message flags,
 * react_status and add_point. On success it also counts the target in success_cnt. Tame,
 * CallFamily, CallFriend and Metamorphose go further: they remove, rebuild or append VIS objects
 * and targets through ActionResultSum. Metamorphose can set param.pVisObj to null, and the caller
 * sees this because param is passed by ref.
 */
using UnityEngine;

public static partial class btl_viscom
{
	/// <summary>
	/// The before/after status bitmasks are compared with the on/off flags the action requested, to
	/// tell new changes apart from re-applications. The result is encoded as react_status: 1 for
	/// newly on, 2 for same or overwrite, 3 for newly off, 0 on failure.
	/// </summary>
	public static void SetVisAction_StatusChange( ActionResultSum sum, ref ActionParam param, brsCAction result )
	{
		brsCStatusOnOff	pStatus	= result.GetStatusOnOffResult();
		// Each missing piece below makes the method return without touching any VIS data, so a
		// partial result produces no reaction at all.
		if( !pStatus ){	return;	}
		brsCTargetInfo	pBefore	= result.GetBeforeInfo();
		brsCTargetInfo	pAfter	= result.GetAfterInfo();
		VIS_COMMAND_OBJ	seqObj	= param.pVisObj;
		BTL_ACTION_TARGETINFO	seqTarget	= param.pVisTarget;
		if( !pBefore ){ return; }
		if( !pAfter ){ return; }
		if( !seqObj ){ return; }
		if( !seqTarget )
		{ 
			return; 
		}

		// special_code is never reassigned in this method, so the failure branch always casts 0 to
		// BTL_DMG_REACT.
		int	special_code	= 0;

		if( !pBefore || !pAfter )
		{
			Debug.Assert( false );
			return;
		}
		// ステータス変更は効果量を求めないので、時差確認を行わない
		//	変更検証
		int	targetID	= result.GetTargetUnitID();

		ACTION_EFFECT_E		effectType	=	pStatus.GetEffectType();
		ACTION_SUBEFFECT_E	subType		=	pStatus.GetSubEffect();
		// convert_subeffect receives the already converted effectType, so calling these two in the
		// other order can give a different sub-effect.
		effectType	= dq_monster_ai.convert_effect( targetID, effectType, subType );
		subType		= dq_monster_ai.convert_subeffect( targetID, effectType, subType );
		seqTarget.msg_info.default_effect		= effectType;
		seqTarget.msg_info.default_sub_effect	= subType;

		//	起こす、解除で処理に分岐
		if( seqTarget.msg_info.default_effect == ACTION_EFFECT_E.MAHI_NEMURI_KAIJYO )
		{
			// For the combined effect, the single bit 8L of the before status chooses which effect
			// is shown: set gives MAHI_KAIJYO, clear gives NEMURI_KAIJYO.
			seqTarget.msg_info.is_use_only_default_effect	= true;
			if( (pBefore.GetStatus() & 8L) != 0 )
			{
				seqTarget.msg_info.default_effect	= ACTION_EFFECT_E.MAHI_KAIJYO;
			}
			else
			{
				seqTarget.msg_info.default_effect	= ACTION_EFFECT_E.NEMURI_KAIJYO;
			}
		}

		long status_before	= pBefore.GetStatus();
		long status_after	= pAfter.GetStatus();
		// Sub-status index 19 matches status_id 19, which the failure branch uses for its
		// same-sub-status check.
		ACTION_SUBSTATUS_E	substatus_before	= pBefore.GetSubStatus( 19 );
		ACTION_SUBSTATUS_E	substatus_after		= pAfter.GetSubStatus( 19 );

		long	status_on	= pStatus.GetStatusOnFlag();
		long	status_off	= pStatus.GetStatusOffFlag();

		// 変更点
		long	status_on_overwrite	= status_on & status_after;
		// A requested off bit counts as overwritten when it is clear after the action, whether or
		// not it was set before.
		long	status_off_overwrite= status_off & ~status_after;

		// Example: status_on 0b0110, before 0b0010, after 0b0110 gives on_overwrite 0b0110,
		// on_change 0b0100 (newly set) and on_same 0b0010 (already set).
		long	status_on_change	= status_on_overwrite	& ~status_before;
		long	status_off_change	= status_off_overwrite	& status_before;
		// 上書き
		long	status_on_same		= status_on_overwrite	& status_before;
		long	status_off_same		= status_off_overwrite	& ~status_before;

		// add_status holds every requested bit whose final state matches the request, changed or
		// not. status_on and status_off hold only real transitions.
		seqTarget.add_status	= status_on_overwrite | status_off_overwrite;
		seqTarget.status_on		= status_on_change;
		seqTarget.status_off	= status_off_change;

		// Absolute value of the sum of both change amounts. For example, 3 and -5 give 2, and
		// opposite values of equal size cancel to 0.
		seqTarget.add_point		= Mathf.Abs( pStatus.GetChgDef() + pStatus.GetChgAgi() );

		//	付与に失敗したが不思議と回復しない問題
		if( (status_on_overwrite & 25165824L) != 0 && seqTarget.add_point == 0 )
		{
			// 各状態異常は基本的にはあり得ないのでエラーメッセージを出すようにする
			seqTarget.msg_info.is_effect_zero	= true;
		}
		
		// success_cnt is raised once here. The off-same case below lowers it again, so a removal
		// that changed nothing is not counted.
		if( pStatus.Success() )
		{
			// そのエフェクト、アクションが成功したか
			seqTarget.msg_info.is_success		= true;

			param.pVisObj.success_cnt++;

			seqTarget.reaction	= BTL_DMG_REACT.STATUS_CHNG;
			// On results take precedence. When any requested on bit holds afterwards, the off
			// results are not examined.
			if( status_on_overwrite != 0 )
			{
				if( status_on_change != 0 )
				{
					seqTarget.react_status = 1;	// on-on
				}
				else if( (status_on_same & 524288L) != 0 )
				{
					// For bit 524288L already set, a different sub-status (index 19) before and
					// after still counts as a fresh application (1). An identical one is an
					// overwrite (2).
					if( substatus_before != substatus_after )
					{
						seqTarget.react_status = 1;	// on-on
					}
					else
					{
						seqTarget.react_status = 2;	// on-same
						seqTarget.msg_info.is_state_overwrite	= true;
					}
				}
				else
				{
					seqTarget.react_status = 2;	// on-same
					seqTarget.msg_info.is_state_overwrite	= true;
				}
				// This compares action_id_org, while the Death and Revival handlers compare
				// sum.action_id.
				if( sum.action_id_org == ACTION_LIST_E.NAGE_KISS )
				{
					//	投げキッスの特別メッセージ
					seqTarget.msg_special_id	= 1;
				}
			}
			else if( status_off_overwrite != 0 )
			{
				if( status_off_change != 0 )
				{
					seqTarget.react_status = 3;	// off-off
				}
				else
				{
					// A removal of a status that was already absent is reported as failure. The
					// decrement cancels the increment made above, so the net change to success_cnt
					// is zero.
					seqTarget.react_status = 2;	// off-same
					seqTarget.msg_info.is_success = false;
					param.pVisObj.success_cnt--;
				}
			}
		}
		else
		{
			// そのエフェクト、アクションが失敗したことにする
			seqTarget.msg_info.is_success		= false;

			{
				// Failure path: react_status 0, then it checks whether the requested status was
				// already present so that the correct message can be picked.
				seqTarget.react_status	= 0;
				seqTarget.reaction	= (BTL_DMG_REACT)(short)special_code;
				//	すでにかかっている場合の対策
				{
					//ステータスの変更情報
					int		status_id		= btl_act.bactGetChangeStatusID( effectType );
					// When status_id is negative, both flags stay 0. Neither already-check can
					// then fire, and is_already_ON stays false, so the miss motion is set.
					long	status_ON_flag	= 0;
					long	status_OFF_flag	= 0;
					long	status_ON_exc_flag	= 0;
					// ON,OFFフラグ取得
					if( status_id >= 0 )
					{
						dq_monster_ai.GetStatusOnOff( status_id, out status_ON_flag, out status_OFF_flag );
					}

					// すでに付与されているのか
					bool	is_already_ON	= false;
					// For status_id 19, is_state_already needs the requested sub-effect to equal
					// the before sub-status; the two enums are compared as ints. is_already_ON
					// becomes true either way, so the miss motion is skipped.
					if( ( status_ON_flag & status_before ) != 0 )
					{
						is_already_ON		= true;
						if( status_id == 19 )
						{
							if( (int)subType == (int)substatus_before )
							{
								seqTarget.msg_info.is_state_already		= true;
							}
						}
						else
						{
							seqTarget.msg_info.is_state_already		= true;
						}
					}
					else if( ( status_OFF_flag & ~status_before ) != 0 )
					{
						// A requested off flag that was already clear marks is_state_already but
						// leaves is_already_ON false, so SetMissAvoidMotion still runs.
						seqTarget.msg_info.is_state_already		= true;
					}

					// 除外判定(状態変化が正常に成功したなら排他判定はしなくて良い)
					if( !is_already_ON )
					{
						// The miss motion is applied only when the target did not already carry
						// the requested on status.
						SetMissAvoidMotion( seqTarget, result );
					}
				}
			}
		}
		return;
	}
	

	/// <summary>
	/// Sets the default effect to SOKUSHI and flags the VIS object as a counter or normal damage
	/// action. A successful kill picks DEAD2 or DEAD by range. The jibaku flag is copied whether or
	/// not the kill succeeded.
	/// </summary>
	public static void SetVisAction_Death( ActionResultSum sum, ref ActionParam param, brsCAction result )
	{
		brsCDeath	pDeath	= result.GetDeathResult();
		if( !pDeath ){	return;	}
		brsCTargetInfo	pBefore	= result.GetBeforeInfo();
		brsCTargetInfo	pAfter	= result.GetAfterInfo();
		VIS_COMMAND_OBJ	seqObj	= param.pVisObj;
		BTL_ACTION_TARGETINFO	seqTarget	= param.pVisTarget;
		if( !pBefore ){ return; }
		if( !pAfter ){ return; }
		if( !seqObj ){ return; }
		if( !seqTarget )
		{ 
			return; 
		}
		// そのエフェクト、アクションの最初の対象相手に起こる効果のタイプ
		seqTarget.msg_info.default_effect = ACTION_EFFECT_E.SOKUSHI;

		// Which flag is set depends only on the target type currently being processed, not on
		// success.
		if( param.CurrentTargetType == ActionParam.AP_TARGET_TYPE.COUNTER )
		{
			seqObj.is_counter_damage_action = true;
		}
		else
		{
			seqObj.is_damage_action = true;
		}
		if( pDeath.Success() )
		{
			// そのエフェクト、アクションが成功したか
			seqTarget.msg_info.is_success		= true;

			param.pVisObj.success_cnt++;

			// A wide-range target that is not alone gets DEAD2. Both branches clear tame_level and
			// hide the dead message.
			if( seqTarget.is_wide_range && !seqTarget.is_alone )
			{
				seqTarget.reaction	= BTL_DMG_REACT.DEAD2;
				seqTarget.tame_level= 0;
				seqTarget.msg_info.hide_dead_msg = true;
			}
			else
			{
				seqTarget.reaction	= BTL_DMG_REACT.DEAD;
				seqTarget.tame_level= 0;
				seqTarget.msg_info.hide_dead_msg = true;
			}
			// result_status is taken from the after info only on success; on failure it keeps its
			// prior value.
			seqTarget.result_status	= pAfter.GetStatus();
			// An item-caused kill, meaning cause_item_no is positive, selects special message id
			// 10.
			if( seqTarget.cause_item_no > 0 )
			{
				seqTarget.msg_special_id	= 10;
			}
			// The NEEDLE_RUSH check hides the damage message for the whole VIS object, not just
			// this target.
			if( sum.action_id == ACTION_LIST_E.NEEDLE_RUSH )
			{
				param.pVisObj.hide_damage_msg = true;
			}
		}
		else
		{
			// そのエフェクト、アクションが失敗したことにする
			seqTarget.msg_info.is_success		= false;

			seqTarget.reaction		= BTL_DMG_REACT.NO_REACT;
		}

		{
			// Both branches assign is_jibaku, so a value set earlier on this target is always
			// overwritten.
			if(pDeath.GetZibakuFlag())
			{
				seqTarget.msg_info.is_jibaku = true;
			}
			else
			{
				seqTarget.msg_info.is_jibaku = false;
			}
		}

		return;
	}

	
	/// <summary>
	/// Marks the target unsuccessful and chooses the reaction from the failure cause. success_cnt
	/// is not touched. NOT_EXIST and any cause not listed leave the reaction as it was.
	/// </summary>
	public static void SetVisAction_Failed( ActionResultSum sum, ref ActionParam param, brsCAction result )
	{
		brsCFailed	pFailed	= result.GetFailedResult();
		if( !pFailed ){	return;	}
		brsCTargetInfo	pBefore	= result.GetBeforeInfo();
		brsCTargetInfo	pAfter	= result.GetAfterInfo();
		VIS_COMMAND_OBJ	seqObj	= param.pVisObj;
		BTL_ACTION_TARGETINFO	seqTarget	= param.pVisTarget;
		if( !pBefore ){ return; }
		if( !pAfter ){ return; }
		if( !seqObj ){ return; }
		if( !seqTarget )
		{ 
			return; 
		}
		// そのエフェクト、アクションは必ずうまくいかなかったことにしても大丈夫
		seqTarget.msg_info.is_success		= false;

		// 何が原因で失敗したのか
		BTL_TARGET_STAT	CAUSE	= pFailed.GetFailedCause();
		switch( CAUSE )
		{
		// 対象は存在してない、早めに死んだとされてしまう
		case BTL_TARGET_STAT.NOT_EXIST:
			break;

		// すでに死んでいた
		case BTL_TARGET_STAT.DEAD:
			seqTarget.reaction		= BTL_DMG_REACT.DEAD_ALREADY;
			break;

		// アストロンがかかっているので効かない
		case BTL_TARGET_STAT.ASTRON:
			seqTarget.reaction		= BTL_DMG_REACT.ASTRON;
			break;

		// カバウ THE ガード
		case BTL_TARGET_STAT.KABAU_YANGASU:
			seqTarget.reaction		= BTL_DMG_REACT.NO_REACT;
			break;

		// マホカンタで跳ね返された
		case BTL_TARGET_STAT.MAHOKANTA:
			seqTarget.reaction		= BTL_DMG_REACT.MAHOKANTA;
			// IsMahokantaReflect is set on the ref param, so the caller can read it after this
			// returns.
			param.IsMahokantaReflect = true;
			break;

		// みがわりで攻撃しても当たらない
		case BTL_TARGET_STAT.MIKAWASHI:
			// 単体指定の行動で単体にしか当たらない場合は特別演出を行う
			if( seqTarget.is_wide_range && !seqTarget.is_alone )
			{
				// MIKAWASHI uses the same range rule as the other handlers here: wide range and
				// not alone gives the variant 2 reaction. is_mikawashi is set in both cases.
				seqTarget.reaction		= BTL_DMG_REACT.FAINT2;
			}
			else
			{
				seqTarget.reaction		= BTL_DMG_REACT.FAINT;
			}
			seqTarget.msg_info.is_mikawashi = true;
			break;

		// 攻撃などで行動が外れてダメージを与えることが出来なかった
		case BTL_TARGET_STAT.MISS:
		// DARK_BARRIER falls through to the MISS handling and gets identical reactions.
		case BTL_TARGET_STAT.DARK_BARRIER:
			// 単体指定の行動で単体にしか当たらない場合は特別演出を行う
			if( seqTarget.is_wide_range && !seqTarget.is_alone )
			{
				seqTarget.reaction		= BTL_DMG_REACT.NODMG2;
			}
			else
			{
				seqTarget.reaction		= BTL_DMG_REACT.NODMG;
			}
			break;

		// 蘇生ストラの特殊処理
		case BTL_TARGET_STAT.JUDGE:
			// Only when this target's default_effect already holds FUKKATSU, since this method
			// does not set it. Other effects leave the reaction unchanged.
			if( seqTarget.msg_info.default_effect == ACTION_EFFECT_E.FUKKATSU )
			{
				// ふっかつ失敗ではなく「死者にはきかない」に背景文字変更
				seqTarget.reaction = BTL_DMG_REACT.HUKKATSU_FAIL;
				// A target that had HP above zero before the action gets NO_REACT instead of
				// HUKKATSU_FAIL.
				if( pBefore && pBefore.GetHP() > 0 )
				{
					seqTarget.reaction = BTL_DMG_REACT.NO_REACT;
				}
			}
			break;
		}
	}

	
	/// <summary>
	/// Routes on the VIS object's effect type in order: TENSION_AGE, TENSION_SAGE, TP_SAGE_ATTACK
	/// aimed at someone else, TAMEKEI, and otherwise a rebuilt release VIS. Success in each branch
	/// needs both fail flags clear and a result value with the right sign.
	/// </summary>
	public static void SetVisAction_Tame( ActionResultSum sum, ref ActionParam param, brsCAction result )
	{
		brsCTame	pTame	= result.GetTameResult();
		if( !pTame ){	return;	}
		brsCTargetInfo	pBefore	= result.GetBeforeInfo();
		brsCTargetInfo	pAfter	= result.GetAfterInfo();
		VIS_COMMAND_OBJ	seqObj	= param.pVisObj;
		BTL_ACTION_TARGETINFO	seqTarget	= param.pVisTarget;
		if( !pBefore ){ return; }
		if( !pAfter ){ return; }
		if( !seqObj ){ return; }
		if( !seqTarget )
		{ 
			return; 
		}

		// キャラ情報を取得
		BTL_CHARA_INFO	pCharaInfo	= dq_battle.btlChrMan.GetCharaInfoPtrScene( result.GetTargetInfoID() );
		if( !pCharaInfo ){	return; }

		bool	is_not_exist = false;
		{
			// A negative tame value marks the target as missing. If the battle already has a
			// result, or the target is dead, extinct or on standby, its VIS target is removed and
			// nothing else is set.
			if (pTame.GetValue() == -9999999 || pTame.GetValue() < 0)
			{
				is_not_exist = true;
				if ((int)dq_battle.BtlResult.GetResult().result > 0 ||
					pCharaInfo.GetHp() <= 0 ||
					pCharaInfo.extinction || pCharaInfo.is_standby)
				{
					sum.RemoveVISTarget(param.pVisObj);
					return;
				}
			}
		}

		// 何をしたのかが変わってくるのでアクションIDでの発言に変更
		seqObj.msg_info_act.is_use_action_id_msg = true;

		// eftType comes from param.pVisObj's action data, since seqObj still refers to it here.
		// The TAMEKEI test below reads the same field directly.
		var	eftType	= seqObj.p_action_data.effectType;
		if( eftType == ACTION_EFFECT_E.TENSION_AGE )
		{
			seqTarget.msg_info.default_effect	= ACTION_EFFECT_E.TENSION_AGE;
			// Raising tension needs a positive result value. The lowering branches below need a
			// negative one.
			if( !pTame.GetTameStatusFailFlag() && !pTame.GetTameFailFlag() && pTame.GetResultValue() > 0 )
			{
				seqTarget.msg_info.is_success	= true;

				param.pVisObj.success_cnt++;

				//	最大緊張度は別途確認
				seqTarget.add_point			= pTame.GetTensionVolume();
				seqTarget.reaction			= BTL_DMG_REACT.ACCUMLATE;
			}
			else
			{
				seqTarget.msg_info.is_success	= false;

				seqTarget.add_point			= 0;

				seqTarget.reaction				= BTL_DMG_REACT.NO_REACT;
			}
		}
		else if( eftType == ACTION_EFFECT_E.TENSION_SAGE )
		{
			seqTarget.msg_info.default_effect	= ACTION_EFFECT_E.TENSION_SAGE;
			if( !pTame.GetTameStatusFailFlag() && !pTame.GetTameFailFlag() && pTame.GetResultValue() < 0 )
			{
				seqTarget.msg_info.is_success	= true;

				param.pVisObj.success_cnt++;

				// When lowering, add_point is derived from the before tame level through the
				// character info, not from pTame.GetTensionVolume().
				seqTarget.add_point			= pCharaInfo.GetTensionVolume( pBefore.GetTame() );
				seqTarget.reaction			= BTL_DMG_REACT.TENSION_SAGE;
			}
			else
			{
				seqTarget.msg_info.is_success	= false;

				seqTarget.add_point			= 0;

				seqTarget.reaction				= BTL_DMG_REACT.NO_REACT;
			}
		}
		else if( param.pVisObj.action_tagid == ACTION_LIST_E.TP_SAGE_ATTACK			//	味方を攻撃したとき
			&& result.GetActorInfoID() != result.GetTargetInfoID() )				//	自己対象で効果のある特技で行動したとき
		{
			// This branch runs only when actor and target differ. It replaces the current VIS with
			// a new one led by the target.
			seqTarget.msg_info.default_effect	= ACTION_EFFECT_E.TENSION_SAGE;
			if( !pTame.GetTameStatusFailFlag() && !pTame.GetTameFailFlag() && pTame.GetResultValue() < 0 )
			{
				int targetID	= result.GetTargetInfoID();

				// キャラ情報を取得
				BTL_CHARA_INFO	pTargetInfo	= dq_battle.btlChrMan.GetCharaInfoPtrScene( targetID );
				// Returning here leaves the original VIS in place, because removal happens only
				// after this check.
				if( !pTargetInfo ){	return; }

				//	古いVISを削除
				sum.RemoveVISTarget( seqObj );
				//	新しいVISを作成
				seqObj	= sum.CreateVISObj( result, 1, 0, true );
				// The old VIS was already removed, so if creation fails the method returns with
				// nothing shown for this result.
				if( !seqObj )
				{
					Debug.Assert(false);
					return;
				}

				// HERO targets get the _P action ids. With super-high tension OFF,
				// TENSION_SUPER_KAIJO2_P is used instead of TENSION_DOWN_P.
				if( pTargetInfo.GetUnitCategory()==UNIT_CATEGORY.HERO )
				{
					seqObj.action_tagid	= ACTION_LIST_E.TENSION_DOWN_P;
					//　最大までなっていたら緊張度を下げる時の演出が変わる
					if (pTame && pTame.GetSHTensionStatus() == brsCTame.SUPER_HIGH_TENSION.OFF)
					{
						seqObj.action_tagid = ACTION_LIST_E.TENSION_SUPER_KAIJO2_P;
					}
				}
				else
				{
					seqObj.action_tagid	= ACTION_LIST_E.TENSION_DOWN_M;
				}
				// The new VIS is re-pointed to the target character, which becomes its actor, with
				// a single action count.
				seqObj.act_scene_id = pTargetInfo.scene_id;				//	キャラのシーンＩＤ
				seqObj.unit_id		= (short)pTargetInfo.unit_id;		//	キャラのユニットＩＤ
				seqObj.p_chara_info	= pTargetInfo;						//	キャラの情報
				seqObj.action_count = 1;			//	行動回数
				seqObj.action_count_max = 1;		//	行動回数の最大
				// 攻撃に加えた脅威の種類
				seqObj.threaten	= THREATEN.NONE;

				//	対象ＶＩＳ
				seqTarget	= sum.CreateVISTarget( seqObj, result );
				if( !seqTarget )
				{
					Debug.Assert(false);
					return;
				}

				seqTarget.msg_info.default_effect	= ACTION_EFFECT_E.TENSION_SAGE;

				seqTarget.msg_info.is_success	= true;

				// success_cnt is incremented on param.pVisObj, the object removed above, not on
				// the new seqObj.
				param.pVisObj.success_cnt++;

				// pCharaInfo and pTargetInfo come from the same target info id, so this uses the
				// same character.
				seqTarget.add_point				= pCharaInfo.GetTensionVolume( pBefore.GetTame() );
				seqTarget.reaction				= BTL_DMG_REACT.TENSION_SAGE;

				//	このＶＩＳをアクションに表示しない
				seqObj.hide_action_msg = true;
			}
			else
			{
				// On failure the VIS is removed entirely, so nothing is shown for this result.
				sum.RemoveVISTarget( seqObj );
			}
		}
		else if( param.pVisObj.p_action_data.effectType == ACTION_EFFECT_E.TAMEKEI )
		{
			seqTarget.msg_info.default_effect	= ACTION_EFFECT_E.TENSION_AGE;
			if( !pTame.GetTameStatusFailFlag() && !pTame.GetTameFailFlag() && pTame.GetResultValue() > 0 )
			{
				// 溜めロボかつプレイヤーの場合
				if( pCharaInfo.GetUnitCategory()==UNIT_CATEGORY.HERO )
				{
					// HERO characters get an action id from GetActionIDForTensionUp, using the
					// after and before tame levels. A TENSION_SUPER_UP_P result keeps its special
					// visual only when _check_is_super_high_tension_visualsp passes for that scene
					// id, which also sets the save bit. Otherwise it drops to
					// TENSION_SUPER_UP_P_NORMAL.
					seqObj.action_tagid  = (ACTION_LIST_E)GetActionIDForTensionUp( pCharaInfo, pAfter.GetTame(), pBefore.GetTame() );

					// 超々、超々々高くなりましたアクションを設定していた場合演出を切り替える
					if( seqObj.action_tagid == ACTION_LIST_E.TENSION_SUPER_UP_P )
					{
						// ため4になった時の演出切り替え判定
						if( _check_is_super_high_tension_visualsp( pCharaInfo.scene_id ) )
						{
							// 超超高くなったFirstで演出
							dq_main.SaveData.SetBitFlag(save_def.SVBIT_FLG_SUPERHIGHTENSION_ONCE( pCharaInfo.scene_id ), true );
						}
						else
						{
							// 通常演出
							seqObj.action_tagid = ACTION_LIST_E.TENSION_SUPER_UP_P_NORMAL;
						}
					}
				}

				seqTarget.msg_info.is_success	= true;

				param.pVisObj.success_cnt++;

				//	最大緊張度は別途確認
				seqTarget.add_point			= pTame.GetTensionVolume();
				seqTarget.reaction			= BTL_DMG_REACT.ACCUMLATE;
			}
			else
			{
				// 溜めロボかつプレイヤーの場合
				if( pCharaInfo.GetUnitCategory()==UNIT_CATEGORY.HERO )
				{
					// 通常演出
					seqObj.action_tagid  = ACTION_LIST_E.TENSION_UP_P;
				}

				seqTarget.msg_info.is_success		= false;

				seqTarget.add_point				= 0;
				seqTarget.reaction				= BTL_DMG_REACT.NO_REACT;

				// For HERO characters with a tame level limit of 4 whose after tame is 3, the
				// failure gets special message id 1.
				if( pCharaInfo.GetUnitCategory() == UNIT_CATEGORY.HERO )
				{
					if( pCharaInfo.GetTameLevelLimit() == 4 && pAfter.GetTame() == 3)
					{
						seqTarget.msg_special_id = 1;
					}
				}
			}
		}
		else
		{
			// 溜め禁断を使用したときは緊張度を下げる演出を出すもとのＶＩＳは除外
			sum.RemoveVISTarget( param.pVisObj );

			//	新しいVISを作成
			seqObj	= sum.CreateVISObj( result, 1, 0, true );
			// Any other effect removes the original VIS and builds a release VIS. A failed
			// creation returns with nothing shown.
			if( !seqObj )
			{
				Debug.Assert(false);
				return;
			}

			// This checks the acting character's category (sum.p_act_chara_info), while the
			// earlier branches check the target's.
			if( sum.p_act_chara_info.GetUnitCategory()==UNIT_CATEGORY.HERO )
			{
				//　最大までなっていたら緊張度を下げる時の演出が変わる
				if( pTame.GetSHTensionStatus() == brsCTame.SUPER_HIGH_TENSION.OFF )
				{
					seqObj.action_tagid	= ACTION_LIST_E.TENSION_SUPER_KAIJO_P;
				}
				else
				{ 
					seqObj.action_tagid	= ACTION_LIST_E.TENSION_KAIJO_P;
				}
			}
			else
			{
				seqObj.action_tagid	= ACTION_LIST_E.TENSION_KAIJO_M;
			}
			seqObj.action_count = 1;			//	行動回数
			seqObj.action_count_max = 1;		//	行動回数の最大
			// 攻撃に加えた脅威の種類
			seqObj.threaten	= THREATEN.NONE;
			// アクション事態(発動する技のパラメータ)
			seqObj.p_action_data		= param.pVisObj.p_action_data;
			// p_action_data is copied from param.pVisObj, which still refers to the removed
			// object. The new VIS is led by the target character.
			seqObj.act_scene_id			= (short)result.GetTargetInfoID();	//	キャラのシーンＩＤ
			seqObj.unit_id				= (short)result.GetTargetUnitID();	//	キャラのユニットＩＤ
			seqObj.p_chara_info			= pCharaInfo;						//	キャラの情報

			//	対象ＶＩＳ
			seqTarget	= sum.CreateVISTarget( seqObj, result );
			if( !seqTarget )
			{
				Debug.Assert(false);
				return;
			}

			// This target gets no is_success flag, and success_cnt is not incremented.
			seqTarget.add_point				= 0;
			seqTarget.reaction				= BTL_DMG_REACT.TENSION_SAGE;
		}

		return;
	}
	
	
	/// <summary>
	/// Sets FUKKATSU as the default effect. Success gives HUKKATSU with react_status 3. Failure
	/// splits on whether the target was still alive.
	/// </summary>
	public static void SetVisAction_Revival( ActionResultSum sum, ref ActionParam param, brsCAction result )
	{
		brsCRevival	pRevi	= result.GetRevivalResult();
		if( !pRevi ){	return;	}
		brsCTargetInfo	pBefore	= result.GetBeforeInfo();
		brsCTargetInfo	pAfter	= result.GetAfterInfo();
		VIS_COMMAND_OBJ	seqObj	= param.pVisObj;
		BTL_ACTION_TARGETINFO	seqTarget	= param.pVisTarget;
		if( !pBefore ){ return; }
		if( !pAfter ){ return; }
		if( !seqObj ){ return; }
		if( !seqTarget )
		{ 
			return; 
		}

		param.pVisTarget.msg_info.default_effect	= ACTION_EFFECT_E.FUKKATSU;

		if( pRevi.Success() )
		{
			// そのエフェクト、アクションが成功したか
			seqTarget.msg_info.is_success		= true;

			param.pVisObj.success_cnt++;

			seqTarget.reaction			= BTL_DMG_REACT.HUKKATSU;
			seqTarget.react_status		= 3;
		}
		else
		{
			// そのエフェクト、アクションが失敗したことにする
			if( pRevi.TargetIsAlive() )
			{
				// For a living target the attempt is shown as having no effect (is_effect_zero)
				// rather than a revival failure.
				seqTarget.msg_info.is_success	= false;
				seqTarget.reaction				= BTL_DMG_REACT.NO_REACT;
				seqTarget.msg_info.is_effect_zero	= true;
				// ザオラル失敗したCutin再生停止無理やり対策
				// 特別メッセージを出す
				if( sum.action_id == ACTION_LIST_E.ZAORAL && !btl_playdata.IsBattlePlayMode() )
				{
					seqObj.msg_special_id = 2;	//	でもなにもおこらなかった！
				}
			}
			else
			{
				// For a dead target, ZAORAL outside battle play mode sets both need_spell_sound
				// and no_spell_sound on the VIS object.
				seqTarget.msg_info.is_success		= false;
				seqTarget.reaction					= BTL_DMG_REACT.HUKKATSU_FAIL;
				// ラリホーも同じ状態だったので
				// 必要な時だけ再生するようにフラグを立てる
				if( sum.action_id == ACTION_LIST_E.ZAORAL && !btl_playdata.IsBattlePlayMode() )
				{
					// こっちは演出だけ失敗させたいので失敗しているのに再生
					seqObj.need_spell_sound = true;
					// ザオラル試験プレイを行うので、再生させない
					seqObj.no_spell_sound = true;
				}
			}
		}
	}
	
	
	/// <summary>
	/// Counts the called characters in call slot 0. If there are any, target_info is rewritten from
	/// index 0 with one CALL entry per character, replacing the original target. Otherwise the VIS
	/// becomes a CALL_FAILURE with one target.
	/// </summary>
	public static void SetVisAction_CallFamily( ActionResultSum sum, ref ActionParam param, brsCAction result )
	{
		brsCCallFamily	pFamily	= result.GetCallFamilyResult();
		if( !pFamily ){	return;	}
		brsCTargetInfo	pBefore	= result.GetBeforeInfo();
		brsCTargetInfo	pAfter	= result.GetAfterInfo();
		VIS_COMMAND_OBJ	seqObj	= param.pVisObj;
		BTL_ACTION_TARGETINFO	seqTarget	= param.pVisTarget;
		if( !pBefore ){ return; }
		if( !pAfter ){ return; }
		if( !seqObj ){ return; }
		if( !seqTarget )
		{ 
			return; 
		}

		//	召喚人数
		int	nCall	= 0;
		if( pFamily.Success() )
		{
			var	CallUnitInfo	= pFamily.GetCallUnitInfo( 0 );
			if( CallUnitInfo )
			{
				// The count stops at the first null entry, so a null in the middle truncates it.
				// Example: result_num 3 with a null at index 1 gives nCall 1.
				for( int i = 0;i < CallUnitInfo.result_num;i++ )
				{
					BTL_CHARA_INFO	pChara	= CallUnitInfo.call_chara[i];
					if( !pChara )
					{	//	召喚された数がおかしい・・・
						break;
					}
					nCall++;
				}
			}
		}

		if( nCall > 0 )
		{
			// そのエフェクト、アクションが成功したか
			seqTarget.msg_info.is_success		= true;

			// success_cnt is raised once here and once more per called character. Two called
			// characters give a total of +3.
			param.pVisObj.success_cnt++;
			
			int callCount	= 0;
			{
				var	CallUnitInfo	= pFamily.GetCallUnitInfo( 0 );
				if( CallUnitInfo )
				{
					for( int i = 0;i < CallUnitInfo.result_num;i++ )
					{
						BTL_CHARA_INFO	pChara	= CallUnitInfo.call_chara[i];
						if( !pChara )
						{	//	召喚された数がおかしい・・・
							break;
						}
						// Entries are written from index 0, overwriting the original target. Slots
						// past callCount are left as they were, and target_idnum limits which are
						// used.
						seqTarget	= seqObj.target_info[callCount++];

						// InitializeVISTarget runs first, so every field assigned below overrides
						// what it set.
						sum.InitializeVISTarget( seqTarget, result );

						seqTarget.is_wide_range	= false;
						seqTarget.is_same_unit	= true;
						seqTarget.is_alone		= true;

						seqTarget.is_effective	= true;
						seqTarget.is_eff_wide_range = false;
						seqTarget.is_eff_same_unit	= true;
						seqTarget.is_eff_alone		= true;;
						seqTarget.target_scene_id	= pChara.scene_id;
						seqTarget.target_unit_id	= pChara.unit_id;
						seqTarget.reaction			= BTL_DMG_REACT.CALL;
						seqTarget.hp				= pChara.GetHp();
						seqTarget.hp_max			= pChara.GetHpMax();
						seqTarget.react_status		= 0;
						seqTarget.result_status		= 0;
						seqTarget.tame_level		= 0;
						seqTarget.tame_chg_status	= TAME_CHG_STATUS.NONE;
						seqTarget.p_chara_info		= pChara;

						seqTarget.msg_info.is_success		= true;

						param.pVisObj.success_cnt++;
						continue;
					}
																		
				}
			}
			// target_idnum is set to the number of entries written, which equals nCall.
			seqObj.target_idnum	= callCount;
		}
		else
		{
			// そのエフェクト、アクションはうまくいかなかったことにしても大丈夫
			seqObj.msg_info_act.action_id_msg	= (short)result.GetActionID();
			// On failure the VIS shows CALL_FAILURE with a single target at index 0. The action id
			// is used for both the action message and the target message.
			seqObj.msg_info_act.is_use_action_id_msg = true;
			seqObj.action_tagid	= ACTION_LIST_E.CALL_FAILURE;
			seqObj.action_count = 1;			//	行動回数
			seqObj.action_count_max = 1;		//	行動回数の最大
			// 攻撃に加えた脅威の種類
			seqObj.threaten	= THREATEN.NONE;
			seqObj.target_idnum	= 1;

			seqTarget	= seqObj.target_info[0];
			seqTarget.msg_info.action_id_target		= result.GetActionID();
			seqTarget.msg_info.is_use_action_id_target	= true;
			seqTarget.reaction				= BTL_DMG_REACT.NO_REACT;
		}
		return;
	}

	
	/// <summary>
	/// Works like CallFamily, but fills targets from call slots 0 and 1 in order. nCall checks slot
	/// 0 only, so slot 1 characters are shown only when slot 0 produced at least one.
	/// </summary>
	public static void SetVisAction_CallFriend( ActionResultSum sum, ref ActionParam param, brsCAction result )
	{
		brsCCallFriend		pFriend	= result.GetCallFriendResult();
		if( !pFriend ){	return;	}
		brsCTargetInfo	pBefore	= result.GetBeforeInfo();
		brsCTargetInfo	pAfter	= result.GetAfterInfo();
		VIS_COMMAND_OBJ	seqObj	= param.pVisObj;
		BTL_ACTION_TARGETINFO	seqTarget	= param.pVisTarget;
		if( !pBefore ){ return; }
		if( !pAfter ){ return; }
		if( !seqObj ){ return; }
		if( !seqTarget )
		{ 
			return; 
		}

		//	召喚人数
		int	nCall	= 0;
		if( pFriend.Success() )
		{
			var	CallUnitInfo	= pFriend.GetCallUnitInfo( 0 );
			if( CallUnitInfo )
			{
				for( int i = 0;i < CallUnitInfo.result_num;i++ )
				{
					BTL_CHARA_INFO	pChara	= CallUnitInfo.call_chara[i];
					if( !pChara )
					{	//	召喚された数がおかしい・・・
						break;
					}
					nCall++;
				}
			}
		}

		if( nCall > 0 )
		{
			// そのエフェクト、アクションが成功したか
			seqTarget.msg_info.is_success		= true;

			
			// Unlike CallFamily, success_cnt is not raised for the overall success; it is raised
			// only once per called character.
			int callCount	= 0;

			// callCount carries over between slots, so slot 1 characters follow slot 0's in
			// target_info.
			for( int k = 0;k < 2;k++ )
			{	//	０：仲間、１：モンスター
				var	CallUnitInfo	= pFriend.GetCallUnitInfo( k );
				if( CallUnitInfo )
				{
					for( int i = 0;i < CallUnitInfo.result_num;i++ )
					{
						BTL_CHARA_INFO	pChara	= CallUnitInfo.call_chara[i];
						if( !pChara )
						{	//	召喚された数がおかしい・・・
							break;
						}
						seqTarget	= seqObj.target_info[callCount++];

						sum.InitializeVISTarget( seqTarget, result );

						seqTarget.is_wide_range	= false;
						seqTarget.is_same_unit	= true;
						seqTarget.is_alone		= true;

						seqTarget.is_effective	= true;
						seqTarget.is_eff_wide_range = false;
						seqTarget.is_eff_same_unit	= true;
						seqTarget.is_eff_alone		= true;;
						seqTarget.target_scene_id	= pChara.scene_id;
						seqTarget.target_unit_id	= pChara.unit_id;
						seqTarget.reaction			= BTL_DMG_REACT.CALL;
						seqTarget.react_status		= 0;
						seqTarget.hp				= pChara.GetHp();
						seqTarget.hp_max			= pChara.GetHpMax();
						seqTarget.result_status		= 0;
						seqTarget.tame_level		= 0;
						seqTarget.tame_chg_status	= TAME_CHG_STATUS.NONE;
						seqTarget.p_chara_info		= pChara;

						seqTarget.msg_info.is_success		= true;

						param.pVisObj.success_cnt++;
						continue;
					}
																		
				}
			}
			seqObj.target_idnum	= callCount;
		}
		else
		{

			// そのエフェクト、アクションはうまくいかなかったことにしても大丈夫
			seqObj.msg_info_act.action_id_msg	= (short)result.GetActionID();
			seqObj.msg_info_act.is_use_action_id_msg = true;
			seqObj.action_tagid	= ACTION_LIST_E.CALL_FAILURE;
			seqObj.action_count = 1;			//	行動回数
			seqObj.action_count_max = 1;		//	行動回数の最大
			// 攻撃に加えた脅威の種類
			seqObj.threaten	= THREATEN.NONE;
			seqObj.target_idnum	= 1;

			seqTarget	= seqObj.target_info[0];
			seqTarget.msg_info.action_id_target		= result.GetActionID();
			seqTarget.msg_info.is_use_action_id_target	= true;
			seqTarget.reaction				= BTL_DMG_REACT.NO_REACT;
		}
		return;
	}
	
	
	/// <summary>
	/// On success, a counter target removes the self reaction. Otherwise the target gets
	/// METAMORPHOSE with the new unit id, and one EXTINCT target is appended per joined character.
	/// On failure the VIS command is deleted and param.pVisObj is cleared.
	/// </summary>
	public static void SetVisAction_Metamorphose( ActionResultSum sum, ref ActionParam param, brsCAction result )
	{
		// 変身が実行結果に含まれているかどうかをチェックする
		brsCMetamorphose pMetamorphose = result.GetMetamorphoseResult();
		if( !pMetamorphose ){ return; }

		// ビヘイビアから各データを取得する
		brsCTargetInfo pBefore   = result.GetBeforeInfo();
		brsCTargetInfo pAfter    = result.GetAfterInfo();
		VIS_COMMAND_OBJ seqObj   = param.pVisObj;
		BTL_ACTION_TARGETINFO seqTarget = param.pVisTarget;
		
		if( !pBefore ){ return; }
		if( !pAfter ){ return; }
		if( !seqObj ){ return; }
		if( !seqTarget ){ return; }

		if( pMetamorphose.Success() )
		{
			seqTarget.msg_info.is_success = true;

			// 自分で追加したカウンター時
			if( param.CurrentTargetType == ActionParam.AP_TARGET_TYPE.COUNTER )
			{
				// 何も表示させない
				sum.RemoveVISSelfReaction( seqObj );
			}
			else
			{
				// 通常の書き方
				seqTarget.reaction = BTL_DMG_REACT.METAMORPHOSE;
				// metamorphose_unit_id carries the unit the target turns into. The appended
				// joined-character entries get -1.
				seqTarget.metamorphose_unit_id = pMetamorphose.GetNewUnitID();

				// 演出省略する特技かどうか
				if( pMetamorphose.IsNoVisual() )
				{ 
					seqObj.no_visual = true; 
				}

				// 合体したキャラ分それぞれの撤退演出データにしつつ
				// 名前て表示するのに必要なデータを組みかえるsum.CreateVISObjで作ったデータを残しておく
				int metamorphoseUnit = pMetamorphose.GetJoinedCharaCount();
				BTL_CHARA_INFO[] pJoinedChara = pMetamorphose.GetJoinedCharaInfo();
				// Joined entries are appended after the existing targets. target_idnum is raised
				// before initialization, so even a null seqMetaTarget uses up a slot.
				for( int i_meta = 0; i_meta < metamorphoseUnit; ++i_meta )
				{
					BTL_CHARA_INFO pChara = pJoinedChara[i_meta];
					if( pChara )
					{
						// ここではtarget_info数をいじっているので書き方を変えた
						int nTargetIndex = seqObj.target_idnum;
						seqObj.target_idnum++;
						BTL_ACTION_TARGETINFO seqMetaTarget = seqObj.target_info[nTargetIndex];
						sum.InitializeVISTarget( seqMetaTarget, result );
						if( !seqMetaTarget ) continue;

						// sub_unique_id is the slot index plus one. For example, the first entry
						// appended after one existing target sits at index 1 and gets 2.
						seqMetaTarget.sub_unique_id	= (short)( nTargetIndex + 1 );
						
						seqMetaTarget.is_wide_range = false;
						seqMetaTarget.is_same_unit	= true;
						seqMetaTarget.is_alone		= true;

						seqMetaTarget.is_effective	= true;
						seqMetaTarget.is_eff_wide_range = false;
						seqMetaTarget.is_eff_same_unit	= true;
						seqMetaTarget.is_eff_alone		= true;;
						seqMetaTarget.target_scene_id	= pChara.scene_id;
						seqMetaTarget.target_unit_id	= pChara.unit_id;
						seqMetaTarget.reaction			= BTL_DMG_REACT.EXTINCT;
						seqMetaTarget.react_status		= 0;
						seqMetaTarget.hp				= pChara.GetHp();
						seqMetaTarget.hp_max			= pChara.GetHpMax();
						seqMetaTarget.result_status		= pChara.GetState();
						// Each appended entry copies the joined character's current HP, state and
						// tame level.
						seqMetaTarget.tame_level		= pChara.GetTameLevel();
						seqMetaTarget.tame_chg_status	= TAME_CHG_STATUS.NONE;
						seqMetaTarget.p_chara_info		= pChara;

						// 消えているのでステートは正常ステート
						seqMetaTarget.metamorphose_unit_id = -1;

						seqMetaTarget.msg_info.is_success	= true;

						param.pVisObj.success_cnt++;
						continue;
					}								
				}
			}
		}
		else
		{
			// 変身の失敗を起こらなかった事にする
			seqTarget.reaction = BTL_DMG_REACT.NO_REACT;
			// seqTarget.reaction is set before the command is deleted. Clearing param.pVisObj
			// through the ref param tells the caller that no VIS remains.
			sum.viscom.DelVISCOMMAND( seqObj );
			param.pVisObj = null;
		}
		return;
	}
	/// <summary>
	/// Copies the no-action cause into end_status, and the supplier from the acting character's AI
	/// params. A RUNAWAY_NG result gets the runaway failure action. In the listed event battles it
	/// gets the variant 2 action with special message id 2 instead.
	/// </summary>
	public static void SetVisAction_NoAction( ActionResultSum sum, ref ActionParam param, brsCAction result )
	{
		brsCNoAction pNoAct = result.GetNoActionResult();
		if( !pNoAct ){ return; }

		brsCTargetInfo	pBefore	= result.GetBeforeInfo();
		brsCTargetInfo	pAfter	= result.GetAfterInfo();
		VIS_COMMAND_OBJ	seqObj	= param.pVisObj;

		if( !pBefore ){ return; }
		if( !pAfter ){ return; }
		if( !seqObj ){ return; }

		// The character is looked up by sum.act_info_id, the actor, not by the target.
		BTL_CHARA_INFO	pAI_chara = dq_battle.btlChrMan.GetCharaInfoPtrScene( sum.act_info_id );
		
		seqObj.end_status			= pNoAct.GetNoActionCasue();		//	ここで戦闘の結果がある
		seqObj.end_status_supplier	= pAI_chara.ai_params.end_status_supplier;		//	戦闘の結果を提供するひと
		//	逃走条件を満たしていない場合
		if( seqObj.end_status == BTL_END_STAT.RUNAWAY_NG )
		{
			seqObj.action_tagid	= ACTION_LIST_E.RUNAWAY_P_FAILURE;
			//	逃走失敗の特別演出をする場合(ワット系、ラプソン系、ミムアの予定)
			bool	isRun	= dq_ctrl_ext.IsRunEventBattle();
			// The event battle id is only read when IsRunEventBattle() is true.
			if( isRun )
			{
				EV_BTL	evBtlID	= dq_ctrl_ext.GetEventBattleMonsterGroupID();
				if( evBtlID == EV_BTL.EV_BTL_OOIKA									//	追い打ち逃走不可
						|| evBtlID == EV_BTL.EV_BTL_BOSS_RAPUSON_01					//	ラプソン第1形態
						|| evBtlID == EV_BTL.EV_BTL_BOSS_RAPUSON_02					//	ラプソン第2形態
						|| evBtlID == EV_BTL.EV_BTL_BOSS_RAPUSON_03					//	ラプソン第3形態
						|| evBtlID == EV_BTL.EV_BTL_BOSS_RAPUSON_04					//	ラプソン第4形態
						|| evBtlID == EV_BTL.EV_BTL_BOSS_RAPUSON_05					//	ラプソン第5形態
						|| evBtlID == EV_BTL.EV_BTL_BOSS_RAPUSON_06					//	ラプソン第6形態
				)
				{
					seqObj.action_tagid	= ACTION_LIST_E.RUNAWAY_P_FAILURE_2;
					seqObj.msg_special_id	= 2;
				}
			}
		}
	}
	
	/// <summary>
	/// Only copies the NG cause into action_result. The target entry is not used.
	/// </summary>
	public static void SetVisAction_NG( ActionResultSum sum, ref ActionParam param, brsCAction result )
	{
		brsCNG pNG = result.GetNGResult();
		if( !pNG ){ return; }

		brsCTargetInfo	pBefore	= result.GetBeforeInfo();
		brsCTargetInfo	pAfter	= result.GetAfterInfo();
		VIS_COMMAND_OBJ	seqObj	= param.pVisObj;
		BTL_ACTION_TARGETINFO	seqTarget	= param.pVisTarget;
		if( !pBefore ){ return; }
		if( !pAfter ){ return; }
		if( !seqObj ){ return; }

		seqObj.action_result = pNG.GetNGCasue();
	}

	public static void SetVisAction_Escape( ActionResultSum sum, ref ActionParam param, brsCAction result )
	{
		brsCEscape pEscape = result.GetEscapeResult();
		if( !pEscape ){ return; }

		brsCTargetInfo	pBefore	= result.GetBeforeInfo();
		brsCTargetInfo	pAfter	= result.GetAfterInfo();
		VIS_COMMAND_OBJ	seqObj	= param.pVisObj;
		BTL_ACTION_TARGETINFO	seqTarget	= param.pVisTarget;
		if( !pBefore ){ return; }
		if( !pAfter ){ return; }
		if( !seqObj ){ return; }
		if( !seqTarget ){ return; }

		// Only the target's reaction is set; success flags and success_cnt are left alone.
		seqTarget.reaction		= BTL_DMG_REACT.ESCAPE;
	}
	
	/// <summary>
	/// Gold takes precedence over items. A success with neither gold nor an item is shown as a
	/// failure with NO_REACT.
	/// </summary>
	public static void SetVisAction_Steal( ActionResultSum sum, ref ActionParam param, brsCAction result )
	{
		brsCSteal	pSteal	= result.GetStealResult();
		if( !pSteal ){ return; }
		brsCTargetInfo	pBefore	= result.GetBeforeInfo();
		brsCTargetInfo	pAfter	= result.GetAfterInfo();
		VIS_COMMAND_OBJ	seqObj	= param.pVisObj;
		BTL_ACTION_TARGETINFO	seqTarget	= param.pVisTarget;

		seqTarget.msg_info.default_effect		= ACTION_EFFECT_E.STEAL;


		if( pSteal.Success() )
		{
			// ゴールドを盗んだ
			if( pSteal.GetStealGold() > 0 )
			{
				seqTarget.msg_info.is_success		= true;

				param.pVisObj.success_cnt++;

				seqTarget.reaction			= BTL_DMG_REACT.STEAL_GOLD;
				seqTarget.add_point			= pSteal.GetStealGold();
				// result_point is the current money minus the stolen amount. For example, money
				// 500 with 120 stolen gives 380.
				seqTarget.result_point		= dq_main.SaveData.UserData.Money - seqTarget.add_point;
			}
			else if( pSteal.GetStealItemNo() > 0 )
			{
				seqTarget.msg_info.is_success		= true;

				param.pVisObj.success_cnt++;

				seqTarget.reaction			= BTL_DMG_REACT.STEAL_ITEM;
				seqTarget.add_point			= pSteal.GetStealItemNo();
				// For an item, add_point and result_point both hold the item number, and special
				// message id 1 is selected.
				seqTarget.result_point		= seqTarget.add_point;

				seqTarget.msg_special_id	= 1;
			}
			else
			{
				// 失敗ということにしても大丈夫
				seqTarget.msg_info.is_success		= false;

				seqTarget.reaction		= BTL_DMG_REACT.NO_REACT;
			}
		}
		else
		{
			// 失敗ということにしても大丈夫
			seqTarget.msg_info.is_success		= false;

			seqTarget.reaction		= BTL_DMG_REACT.NO_REACT;
		}
		return;
	}
}
