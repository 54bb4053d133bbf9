/// <summary>
/// Picks the message string for an action, an action effect, or both, in a requested scene type.
/// The main GetMessage turns the scene type into an ordered list of fallback scene types. It runs
/// btl_msg_act.SearchMessage with that same list over the action's scenes and over the effect's
/// scenes. It then returns the text from the side whose ref result is smaller and not -1, and a tie
/// goes to the action side. The two short overloads forward to it with the other side's id set to
/// NULL. No state is kept between calls.
/// </summary>
public class CActionMessageManager
{
	/// <summary>
	/// special_id, for_field and progress are not read here; they are passed unchanged to both
	/// SearchMessage calls. Returns null when neither side matches or when the chosen side has no
	/// scene or text.
	/// </summary>
	public string GetMessage( ACTION_LIST_E action_id, ACTION_EFFECT_E action_effect_id, ACTION_SUBEFFECT_E action_subeffect_id , ACTION_MESSAGE_SCENE_TYPE scene_type,int special_id=0, bool for_field = false, int progress = 0 )
	{ 

		//シーン優先順位を設定
		const int MAX_MUMBER = 10;	//配列の要素数
		// Capacity is fixed at 10, and the longest list built below (M_JIBAKU) fills 8 slots. A
		// case that writes more than 10 entries would throw IndexOutOfRangeException.
		ACTION_MESSAGE_SCENE_TYPE[] priority_list = new ACTION_MESSAGE_SCENE_TYPE[MAX_MUMBER];
		// Counts the filled slots and is passed to SearchMessage as the list length, so slots past
		// it are never part of the search.
		int priority_list_No = 0;
		// Each case writes the requested type first, then progressively more general types. For
		// example, M_OK_P yields M_OK_P, P_OK_P, M_OK, P_OK, OK. The order is what SearchMessage
		// receives, so moving a line changes which fallback is tried first.
		switch( scene_type )
		{
		case ACTION_MESSAGE_SCENE_TYPE.ACT:
			// ACT, OK, NG, SPECIAL and DEAD each get a single entry with no fallback.
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.ACT;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.OK:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.OK;	
			break;
		case ACTION_MESSAGE_SCENE_TYPE.NG:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.P_OK:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_OK;
			// P_OK falls back to plain OK; the M_ variants below add their P_ counterpart before
			// reaching OK.
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.OK;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.P_OK_P:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_OK_P;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_OK;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.OK;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.P_NG:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.M_OK:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.M_OK;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_OK;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.OK;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.M_OK_P:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.M_OK_P;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_OK_P;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.M_OK;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_OK;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.OK;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.M_NG:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.M_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.SPECIAL:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.SPECIAL;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.P_NG_NOMOVE:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_NOMOVE;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.M_NG_NOMOVE:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.M_NG_NOMOVE;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_NOMOVE;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.M_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.P_NG_ZECIKA:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_ZECIKA;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.JIBAKU:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.JIBAKU;
			// JIBAKU falls back into the DEAD group rather than to NG.
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.DEAD;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.CONTINUED:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.CONTINUED;
			// CONTINUED falls back to NG, so the P_CONTINUE and M_CONTINUE chains below end in the
			// NG family.
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.P_NOEFFECT:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NOEFFECT;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.M_NOEFFECT:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.M_NOEFFECT;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NOEFFECT;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.M_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.ACT_NG:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.ACT_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.ACT;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.ACT_P:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.ACT_P;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.ACT;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.ACT_M:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.ACT_M;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.ACT_P;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.ACT;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.DEAD:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.DEAD;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.DEAD_P:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.DEAD_P;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.DEAD;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.DEAD_M:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.DEAD_M;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.DEAD_P;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.DEAD;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.ACT_NG_P:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.ACT_NG_P;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.ACT_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.ACT_P;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.ACT;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.ACT_NG_M:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.ACT_NG_M;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.ACT_NG_P;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.ACT_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.ACT_M;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.ACT_P;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.ACT;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.P_NG_HERO:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_HERO;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.P_DEATH:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_DEATH;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_OK;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.OK;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.M_DEATH:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.M_DEATH;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_DEATH;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.M_OK;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_OK;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.OK;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.P_JIBAKU:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_JIBAKU;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.JIBAKU;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_DEATH;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.DEAD_P;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.DEAD;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.M_JIBAKU:
			// This is the longest chain at 8 entries. It visits the JIBAKU, DEATH and DEAD
			// families in that order.
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.M_JIBAKU;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_JIBAKU;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.JIBAKU;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.M_DEATH;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_DEATH;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.DEAD_M;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.DEAD_P;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.DEAD;
			break;
        case ACTION_MESSAGE_SCENE_TYPE.P_CONTINUE:
            priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_CONTINUE;
            priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.CONTINUED;
            priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG;
            priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
            break;
        case ACTION_MESSAGE_SCENE_TYPE.M_CONTINUE:
            priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.M_CONTINUE;
            priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_CONTINUE;
            priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.CONTINUED;
            priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.M_NG;
            priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG;
            priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
            break;
		case ACTION_MESSAGE_SCENE_TYPE.P_NG_YANGASU:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_YANGASU;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.P_NG_KUKURU:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_KUKURU;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.P_NOEFFECT_HERO:
			// The _HERO, _YANGASU, _ZECIKA and _KUKURU variants share one shape: the specific
			// type, its general form, the matching P_NG_ variant, then P_NG and NG.
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NOEFFECT_HERO;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NOEFFECT;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_HERO;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.P_NOEFFECT_YANGASU:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NOEFFECT_YANGASU;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NOEFFECT;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_YANGASU;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.P_NOEFFECT_ZECIKA:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NOEFFECT_ZECIKA;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NOEFFECT;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_ZECIKA;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.P_NOEFFECT_KUKURU:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NOEFFECT_KUKURU;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NOEFFECT;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_KUKURU;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.P_CONTINUE_HERO:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_CONTINUE_HERO;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_CONTINUE;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.CONTINUED;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_HERO;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.P_CONTINUE_YANGASU:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_CONTINUE_YANGASU;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_CONTINUE;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.CONTINUED;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_YANGASU;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.P_CONTINUE_ZECIKA:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_CONTINUE_ZECIKA;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_CONTINUE;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.CONTINUED;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_ZECIKA;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.P_CONTINUE_KUKURU:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_CONTINUE_KUKURU;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_CONTINUE;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.CONTINUED;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_KUKURU;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.P_NG_NOMOVE_HERO:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_NOMOVE_HERO;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_NOMOVE;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_HERO;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.P_NG_NOMOVE_YANGASU:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_NOMOVE_YANGASU;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_NOMOVE;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_YANGASU;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.P_NG_NOMOVE_ZECIKA:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_NOMOVE_ZECIKA;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_NOMOVE;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_ZECIKA;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
			break;
		case ACTION_MESSAGE_SCENE_TYPE.P_NG_NOMOVE_KUKURU:
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_NOMOVE_KUKURU;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_NOMOVE;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG_KUKURU;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.P_NG;
			priority_list[priority_list_No++] = ACTION_MESSAGE_SCENE_TYPE.NG;
			break;
		// An unlisted scene type leaves priority_list_No at 0. Both searches still run, with an
		// empty list, and scene_type is passed separately.
		default:
			break;
		}

		// -1 is the "no match" value; the return checks below depend on it staying -1 when the
		// lookup or search does not happen.
		int act_message_P = -1;
		ACTION_MESSAGE_SCENE act_message_scene = null;
		ACTION_MESSAGE act_message = btl_msg_act.ActionMessageList.GetActionMessage(action_id);
		// The type defines its own bool conversion. If the lookup yields nothing, act_message_P
		// stays -1 and act_message_scene stays null.
		if( act_message )
		{
            // The search result is returned and a number is written back through act_message_P.
            // That number decides below which side supplies the text.
            act_message_scene = btl_msg_act.SearchMessage(act_message.scene_list, act_message.scene_num, priority_list, priority_list_No, ref act_message_P, scene_type, special_id, for_field, progress);
		}
		
		int effect_message_P = -1;
		ACTION_MESSAGE_SCENE effect_message_scene = null;
		// The effect entry is keyed by the effect and subeffect pair together.
		ACTION_EFF_MESSAGE effect_message = btl_msg_act.ActionEffMessageList.GetActionEffMessage( action_effect_id ,action_subeffect_id);
		if( effect_message )
		{
            // This uses the same priority_list and count as the action search, so the two ref
            // results are compared on the same basis.
            effect_message_scene = btl_msg_act.SearchMessage(effect_message.scene_list, effect_message.scene_num, priority_list, priority_list_No, ref effect_message_P, scene_type, special_id, for_field, progress);
		}

		// When neither side matched, the method returns before any text lookup.
		if (act_message_P == -1 && effect_message_P == -1)
			return null;
			
		// A smaller non -1 value wins. For example, act 2 and effect 0 picks the effect, and act
		// -1 and effect 3 picks the effect. When effect is -1 and act is 2, this block is also
		// entered, but it returns only if effect_message_scene is set.
		if( act_message_P > effect_message_P || act_message_P == -1 )
		{
			//アクションエフェクトから出す
			if( effect_message_scene )
			{
				// The scene's mes_id is cast to BTLMES_ID and resolved in the effect text list,
				// not the action text list.
				ACTION_MESSAGE_TEXT message = btl_msg_act.ActionEffMessageTextList.GetMessageText( (BTLMES_ID)effect_message_scene.mes_id );
				if( message )
				{
					return message.message_text;
				}
			}
		}
		// This is reached when the block above did not return. With act 1 and effect 1, the first
		// test fails and this one picks the action. With act 3 and effect 1, this test is false,
		// so a missing effect text is not replaced by the action text.
		if( act_message_P <= effect_message_P || effect_message_P == -1 )
		{
			//アクションリストから出す
			if( act_message_scene )
			{
				// Action scenes resolve their mes_id through ActionMessageTextList, the
				// action-side counterpart of the list used above.
				ACTION_MESSAGE_TEXT message = btl_msg_act.ActionMessageTextList.GetMessageText( (BTLMES_ID)act_message_scene.mes_id );
				if( message )
				{
					return message.message_text;
				}
			}
		}

		// This is reached when the chosen side's scene or text lookup gave nothing. For example,
		// act 3 and effect 1 with no effect text ends here.
		return null;
	}
	
	/// <summary>
	/// Action-only form: the caller has no effect to report.
	/// </summary>
	public string GetMessage( ACTION_LIST_E action_id, ACTION_MESSAGE_SCENE_TYPE scene_type, int special_id = 0 , bool for_field = false, int progress = 0)
	{
		// Both effect ids are forwarded as their NULL members, so any effect-side result comes
		// from what the effect lookup gives for that NULL pair.
		return GetMessage( action_id, ACTION_EFFECT_E.NULL, ACTION_SUBEFFECT_E.NULL, scene_type , special_id, for_field, progress);
	}
	/// <summary>
	/// Effect-only form: the caller has no action id.
	/// </summary>
	public string GetMessage( ACTION_EFFECT_E action_effect_id, ACTION_SUBEFFECT_E action_subeffect_id, ACTION_MESSAGE_SCENE_TYPE scene_type, int special_id = 0 , bool for_field = false, int progress = 0)
	{
		// The action id is forwarded as ACTION_LIST_E.NULL, and the effect and subeffect ids pass
		// through unchanged.
		return GetMessage( ACTION_LIST_E.NULL,action_effect_id ,action_subeffect_id, scene_type , special_id, for_field, progress);
	}

}
