/*
 * Script extension handlers that scripts call to drive map lights and parts animation, treasure
 * pickup, party and villager state, camera, color filter, rain and sound loading. Each handler
 * reads its arguments in order by advancing the ScriptStack with stack++, and writes any results
 * into the slots that follow the inputs it consumed. Most finish by returning true, and they throw
 * ScriptAssertException when a required object is missing or a selector value is outside their
 * cases. Shared state is reached through mData.mEventScene, which many handlers cast to dqCScene,
 * and through the main scene, save data and sound managers. The file-loading handlers call
 * ReadyFileRead with the ref retry argument, and they return early while it reports the file as
 * not ready.
 */
using UnityEngine;

public partial class ScriptExtFunctionCode
{
	public bool _COPY_LIGHT_INFO(ScriptStack stack, int argc, ref int retry, object obj) 
	{
		// Both the main map and its info are checked before the light-group argument is read, so a
		// missing map throws without consuming any argument.
		CMap map = mData.mEventScene.GetMainMap();
		if(map == null){ {throw new ScriptAssertException("_COPY_LIGHT_INFO: Empty main map");} }; 

		CMapInfo map_info;
		map_info = map.GetMapInfo();
		if(map_info == null){ {throw new ScriptAssertException("_COPY_LIGHT_INFO: GetMapInfo() fail");} }; 

		int light_group = ScriptFunc.GetStackInt( stack++ );
		map_info.SetActiveLightGroup(light_group);
		return true;
	}
	
	public bool _PRESET_SNDSET_ID(ScriptStack stack, int argc, ref int retry, object obj) 
	{
		int bgm_se = ScriptFunc.GetStackInt( stack++ );
		int sound_id = ScriptFunc.GetStackInt( stack++ );
		// The first argument picks the target: 0 sets the sound-set id and 1 sets the BGM number
		// id, while any other value throws.
		switch(bgm_se)
		{
			case 0:
				mData.mEventScene.PresetSoundSetID(sound_id);
				break;
			case 1:
				mData.mEventScene.PresetSoundBgmNoID(sound_id);
				break;
			default:
				throw new ScriptAssertException("_PRESET_SNDSET_ID: Invalid arg num[" + argc + "]");
		}
		return true;
	}
	
	public bool _SET_KANOKE_FLAG(ScriptStack stack, int argc, ref int retry, object obj) 
	{
		int val = ScriptFunc.GetStackInt( stack++ );
		// A script integer becomes a bool here and in the setters below: 0 is off and any other
		// value is on.
		dq_ctrl.SetKanokeFlag(!(val==0));
		return true;
	}
	
	public bool _JOIN_PARTY_CHARA(ScriptStack stack, int argc, ref int retry, object obj) 
	{
		CUserData userdata;
		userdata = dq_main.SaveData.UserData;
		// User data is checked before the character id is read.
		if(userdata == null){ {throw new ScriptAssertException("_JOIN_PARTY_CHARA: dq_main.SaveData.UserData fail");} }; 

		int chr_id = ScriptFunc.GetStackInt( stack++ );
		userdata.JoinPartyChara(chr_id);
		return true;
	}
	
	public bool _PLAYER_LEVEL_UP(ScriptStack stack, int argc, ref int retry, object obj) 
	{
		// Argument order is the level count first, then the table id.
		int level_num = ScriptFunc.GetStackInt( stack++ );
		int tbl_id = ScriptFunc.GetStackInt( stack++ );
		user_param.PlayerLevelUp(level_num, tbl_id);
		return true;
	}
	
	/// <summary>
	/// Looks up the treasure behind a placed map part and reports its item. Depending on the mode,
	/// it also marks the treasure as taken in the scenario save flags.
	/// </summary>
	public bool _GET_BROKENOBJ_ITEMNO(ScriptStack stack, int argc, ref int retry, object obj) 
	{
		int get_flag = ScriptFunc.GetStackInt( stack++ );
		CMap map = mData.mEventScene.GetMainMap();
		if(map == null){ {throw new ScriptAssertException("_GET_BROKENOBJ_ITEMNO: Empty main map");} }; 

		
		int item_type = 0;
		int item_no = -1;
		int tresure_flag = 0;
		int unique_id = 0;
		int item_dspkind = 0;
		
		int result_flag = 1;
		int check_flag = 0;
		CMapParts parts;
		// Argument layout by mode: 0 takes no part argument and uses the last hand object; 1 and 3
		// take a part number; 2 takes a part number and then a unique id, which is overwritten
		// when a treasure is found.
		switch(get_flag)
		{
		case 0:
			// Peeks two slots past the current position on a copy, so the main stack cursor stays
			// on the first output slot.
			ScriptStack check_stack = stack.CloneVal();
			check_stack.Add(2);
			check_flag = ScriptFunc.GetStackInt( check_stack++ );

			parts = map.GetPlaceParts(mData.mEvInfo.last_chrsts_hand_obj_name);	
			if(parts == null){ {throw new ScriptAssertException("_GET_BROKENOBJ_ITEMNO: GetPlaceParts() fail");} }; 

				
			break;
		case 1:
		case 3:
			int eoh_num = ScriptFunc.GetStackInt( stack++ );

			parts = map.GetPlaceParts(eoh_num);
			if(parts == null){ {throw new ScriptAssertException("_GET_BROKENOBJ_ITEMNO: GetPlaceParts() fail");} }; 

			// The result flag sits four slots after the part number, past the four mode-1 output
			// slots, which is why it needs at least 7 arguments. Without it the flag stays 1, so
			// the treasure gets marked.
			if(get_flag == 1 && argc >= 7){
				ScriptStack flag_stack = stack.CloneVal();
				flag_stack.Add(4);
				result_flag = ScriptFunc.GetStackInt( flag_stack );
			}
			if(get_flag == 3){
				// Mode 3 reports the item without ever marking the treasure as taken.
				result_flag = 0;
			}

			break;
		case 2:
			int broken_eoh_num = ScriptFunc.GetStackInt( stack++ );
			unique_id = ScriptFunc.GetStackInt( stack++ );

			parts = map.GetPlaceParts(broken_eoh_num);
			if(parts == null){ {throw new ScriptAssertException("_GET_BROKENOBJ_ITEMNO: GetPlaceParts() fail");} }; 

			
			break;
		default:
			throw new ScriptAssertException("_GET_BROKENOBJ_ITEMNO: wrong type=" + get_flag);
		}

		CTreasureManager treasureManager = ScriptFunc.GetTreasureManager();
		if(treasureManager == null){ {throw new ScriptAssertException("_GET_BROKENOBJ_ITEMNO: GetTreasureManager() fail");} }; 

				
		CScenario scenario = dq_main.SaveData.Scenario;
		
		CTreasure treasure;
		treasure = treasureManager.GetTreasure(parts.GetPartsID());
		if(treasure != null){
			// The item is reported only while the save flag is still clear, except in mode 3,
			// which reports it regardless. Otherwise the outputs stay type 0 and number -1.
			if(get_flag == 3 || scenario.GetTreasureFlag(treasure.save_flag) == false){
				item_type = treasure.item_type[0];
				item_no = treasure.item_no[0];
			}
		
			// This records the flag state before this call marks it, so the first pickup reports 0
			// and later ones report 1.
			if(scenario.GetTreasureFlag(treasure.save_flag) == false){
				tresure_flag = 0;
			}else{
				tresure_flag = 1;
			}

			unique_id = treasure.key;

			// A negative save_flag is never written. A successful mark moves result_flag to 2,
			// which drives the box-status update below.
			if(result_flag == 1 && treasure.save_flag >= 0){
				scenario.SetTreasureFlag(treasure.save_flag, true);
				result_flag = 2;

			}
			
			// check_flag is read only in mode 0, so every other mode stores status value 0 here.
			treasure.status = (CTreasure.STATUS)check_flag;
		}

		// Outputs follow the consumed inputs. For example, in mode 1 with argc 6 the slots are
		// get_flag, part number, item type, item number, taken flag and unique id.
		ScriptFunc.SetStack( stack++, item_type );
		ScriptFunc.SetStack( stack++, item_no );
		if(get_flag == 2){
			ScriptFunc.SetStack( stack++, item_dspkind );
		}
		
		if(get_flag == 1 && argc >= 6){
			ScriptFunc.SetStack( stack++, tresure_flag );
			ScriptFunc.SetStack( stack++, unique_id );
			// result_flag can only be 2 after the treasure branch ran, so treasure is non-null at
			// this point.
			if(result_flag == 2){
				treasure.status = CTreasure.STATUS.STATUS_OPENBOX;
			}
		}
		
		return true;
	}
	
	public bool _HEAL_PARTY_ALL_PARAM(ScriptStack stack, int argc, ref int retry, object obj) 
	{
		// The argument count picks the form. One argument heals the whole party by the ratio. Two
		// arguments take a character id first, and a negative id also heals everyone. Any other
		// count does nothing.
		switch(argc)
		{
			case 1:
				int ratio = ScriptFunc.GetStackInt( stack++ );
				user_param.HealPartyAllParamAll(ratio);
				break;
			case 2:
				int chrid = ScriptFunc.GetStackInt( stack++ );
				ratio = ScriptFunc.GetStackInt( stack++ );
				if(chrid < 0){
					user_param.HealPartyAllParamAll(ratio);
				}else{
					user_param.HealPartyAllParam(chrid, ratio);
				}
				break;
		}
		return true;
	}
	
	public bool _MESSAGE_CLIP(ScriptStack stack, int argc, ref int retry, object obj) 
	{
		CWindowManager window = dq_main.GetMainMesWindowMan();

		int type = ScriptFunc.GetStackInt( stack++ );
		
		// Types 0 and 1 go through dq_mes, and type 1 writes the clip check result into the next
		// slot. Types 10 to 14 act on the main message window manager, and 11 to 13 consume one
		// more integer.
		switch(type)
		{
		case 0:
			dq_mes.BeginMessageClip( -32 );
			break;
		case 1 :
			ScriptFunc.SetStack( stack++, dq_mes.CheckMessageClipNow() );
			break;
		case 10:
			window.InitClipInfo();
			break;
		case 11:
			window.WinNextState((uint)ScriptFunc.GetStackInt( stack++ ), 0, -1);
			break;
		case 12:
			window.WinPrevSet(ScriptFunc.GetStackInt( stack++ ));
			break;
		case 13:
			window.WinPrevInstant(ScriptFunc.GetStackInt( stack++ ));
			break;
		case 14:
			window.EndClip();
			break;
		default:
			throw new ScriptAssertException("_MESSAGE_CLIP:Invalid type");
		}
		return true;
	}

	public bool _RULA_FLAG(ScriptStack stack, int argc, ref int retry, object obj) 
	{
		int type = ScriptFunc.GetStackInt( stack++ );
		
		switch(type)
		{
			case 0:
			{
				int value = ScriptFunc.GetStackInt( stack++ );
				// Type 0 sets the flag through the shared helper. Type 1 calls the same helper
				// with false and writes its bool back as 1 or 0.
				ScriptFunc.RULA_FLAG(type, !(value==0));
				break;
			}
			case 1:
			{
				int value = ScriptFunc.RULA_FLAG(type, false) ? 1 : 0;
				ScriptFunc.SetStack( stack++, value );
				break;
			}
			case 2:
			{
				// Only type 2 touches save data; it sets the flag for one index.
				if(dq_main.SaveData == null){ {throw new ScriptAssertException("_RULA_FLAG: dq_main.SaveData fail");} }; 

				int rula_num = ScriptFunc.GetStackInt( stack++ );
				int flag = ScriptFunc.GetStackInt( stack++ );
				dq_main.SaveData.SetRulaFlag(rula_num, !(flag==0));
				break;
			}
			default:
				throw new ScriptAssertException("_RULA_FLAG: Invalid arg num[" + argc + "]");
			}
		return true;
	}
	
	public bool _RECOVER_CHARA_MATRIX(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int chrid = ScriptFunc.GetStackInt( stack++ );
		// The accepted ids run from 0 to 4 inclusive, and anything outside that range throws.
		if(chrid < 0 || 4 < chrid){ {throw new ScriptAssertException("_RECOVER_CHARA_MATRIX: wrong chrid=" + chrid);} }; 

		// The same character is restored for indices 0, 1 and 2, in that order.
		dq_mainchara.RecoverCharaMat(mData.mEventScene, chrid, 0);
		dq_mainchara.RecoverCharaMat(mData.mEventScene, chrid, 1);
		dq_mainchara.RecoverCharaMat(mData.mEventScene, chrid, 2);
		return true;
	}
	
	public bool _SET_NOW_SUBMAP_NO(ScriptStack stack, int argc, ref int retry, object obj) 
	{
		// The value is passed through unchecked to the current scene, cast to dqCScene.
		int submap_no = ScriptFunc.GetStackInt( stack++ );
		((dqCScene)mData.mEventScene).SetNowSubMapNo(submap_no);
		return true;
	}
	
	public bool _SET_SHADOW_BBOX_FLAG(ScriptStack stack, int argc, ref int retry, object obj) 
	{
		// Both arguments are consumed even though neither changes any state.
		int chr_id = ScriptFunc.GetStackInt( stack++ );
		int num = ScriptFunc.GetStackInt( stack++ );
		CCharacter2 character;
		character = mData.mEventScene.GetCharacter(chr_id);
		if(character == null){
			return true;
		}
		return true;
	}
	
	public bool _EX_SHADOW_LIGHT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int flag = ScriptFunc.GetStackInt( stack++ );
		// Only a negative flag is handled, by resetting the extra shadow light. Any other value
		// throws.
		if(flag < 0 ){
			((dqCScene)mData.mEventScene).InitExShadowLight();
		}else{	
			throw new ScriptAssertException("_EX_SHADOW_LIGHT: 影が伸びる演出でつかう");
		}
		return true;
	}
	
	public bool _CHK_APAD_CTRL(ScriptStack stack, int argc, ref int retry, object obj) 
	{
		int arg = ScriptFunc.GetStackInt(stack++);
		// The first argument is read before the count check, and the result goes into the second
		// slot.
		if(argc != 2){throw new ScriptAssertException("_CHK_APAD_CTRL:Invalid arg num[" + argc + "]");}
		CPadControl pPad = mloop.GetMainPadCtrl();

		// The float analog value is truncated toward zero by the int cast.
		int ret = (int)pPad.Analog(arg);
		ScriptFunc.SetStack(stack++, ret);
		return true;
	}
	
	public bool _ENCOUNT_FLAG(ScriptStack stack, int argc, ref int retry, object obj) 
	{
		int arg = ScriptFunc.GetStackInt(stack++);
		int ret;
		// Mode 0 writes the scene's encounter flag as 1 or 0 into the next slot. Mode 1 reads an
		// integer and sets the flag through ScriptFunc.
		switch(arg)
		{
		case 0:
			bool bRet = ((dqCScene)mData.mEventScene).GetEncountFlag();
			ret = bRet ? 1 : 0;
			ScriptFunc.SetStack(stack++, ret);
			break;
		case 1:
			ret = ScriptFunc.GetStackInt( stack++ );
			ScriptFunc.ENCOUNT_FLAG(!(ret==0));
			break;
		default:
			throw new ScriptAssertException("_ENCOUNT_FLAG:Invalid arg num[" + argc + "]");	
		}
		return true;
	}
	
	public bool _REPLACE_FIELD_NPC(ScriptStack stack, int argc, ref int retry, object obj) 
	{
		int count = ScriptFunc.GetStackInt( stack++ );
		// Values 1 and 3 call the begin and end steps. Value 2 writes the progress result into the
		// next slot. Any other value is ignored without an error.
		switch(count)
		{
			case 1:
				dq_fieldmap.ReplaceBeginFieldNPC((dqCScene)mData.mEventScene);
				break;
			case 2:
				ScriptFunc.SetStack( stack++, dq_fieldmap.ReplaceingFieldNPC());
				break;
			case 3:
				dq_fieldmap.ReplaceEndFieldNPC();
				break;	
		}
		return true;
	}
	
	public bool _NAVI_MAP_FLAG(ScriptStack stack, int argc, ref int retry, object obj) 
	{
		if(dq_main.SaveData == null){ {throw new ScriptAssertException("_NAVI_MAP_FLAG: dq_main.SaveData fail");} }; 

		// Both the flag type and the map number are always consumed. Type 0 then reads the value
		// to store, type 1 writes the stored flag as 1 or 0, and other types do nothing more.
		int flag_type = ScriptFunc.GetStackInt( stack++ );
		int map_number = ScriptFunc.GetStackInt( stack++ );
		switch(flag_type)
		{
			case 0:
			{
				int val = ScriptFunc.GetStackInt( stack++ );
				dq_main.SaveData.SetNaviMapFlag(map_number, !(val==0));
				break;
			}
			case 1:
			{
				int val;
				val = dq_main.SaveData.GetNaviMapFlag(map_number) ? 1 : 0;
				ScriptFunc.SetStack( stack++, val );
				break;
			}
		}
		return true;
	}
	
	public bool _RAIN_EFFECT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int type = ScriptFunc.GetStackInt( stack++ );

		// Type 0 tears the effect down by resetting it and deleting the rain texture. Type 1 loads
		// the texture into a scene stack and builds 256 primitives. Type 2 starts rain at a
		// position given as three floats.
		mgCTextureManager pTexMng = mglib.mgGetTextureManager();
		dqCScene pScene = (dqCScene)mData.mEventScene;

		switch(type)
		{
			case 0:
				dq_main.RainEffect.Initialize();
				pTexMng.DeleteTexture("rain_tex", -1);
				break;
			
			case 1:
				// While the file is not ready, this returns before the stack-index argument is
				// consumed or anything is allocated.
				if (ReadyFileRead("effect/rain_tex.img", ref retry) == false) {
					return true;
				}

				int rain_stack = ScriptFunc.GetStackInt( stack++ );

				// The script passes an index into the event's stack_id table, not a stack id
				// itself.
				mgCStack pStack = pScene.GetStack(mData.mEvInfo.stack_id[rain_stack]);
				FileBytePtr buff = (FileBytePtr)pScene.GetReadBufferEasy();
				int load_size;
				
				if ( file.LoadFile2("effect/rain_tex.img", ref buff, out load_size)) {
					// The allocation count is load_size shifted right by 4 plus one. For example,
					// 100 bytes gives 7 and 96 bytes also gives 7, so the result never rounds
					// down.
					BytePtr pAlloc = pStack.Alloc((load_size >> 4) + 1);
					BytePtr srcbuff = (BytePtr)buff;
					Conversion.memcpy(pAlloc, srcbuff, load_size);
				}
							
				// The effect is reinitialized and its primitives are created even when LoadFile2
				// returns false.
				dq_main.RainEffect.Initialize();

				dq_main.RainEffect.PrimCreat(pStack, 256);
				break;
			
			case 2:
				Vector3 pos;
				pos.x = ScriptFunc.GetStackFloat( stack++ );
				pos.y = ScriptFunc.GetStackFloat( stack++ );
				pos.z = ScriptFunc.GetStackFloat( stack++ );
		
				dq_main.RainEffect.Start((sceVu0FVECTOR)pos);
				break;
		}
		return true;
	}
	
	public bool _SET_COLOR_FILTER(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Twelve floats are read in this order: multiply RGB, add RGB, lower limit RGB, upper
		// limit RGB. The filter is then applied as enabled.
		ColorFilterInfo pInfo = new ColorFilterInfo();
		pInfo.MulCol[0] = ScriptFunc.GetStackFloat( stack++ );
		pInfo.MulCol[1] = ScriptFunc.GetStackFloat( stack++ );
		pInfo.MulCol[2] = ScriptFunc.GetStackFloat( stack++ );
		pInfo.AddCol[0] = ScriptFunc.GetStackFloat( stack++ );
		pInfo.AddCol[1] = ScriptFunc.GetStackFloat( stack++ );
		pInfo.AddCol[2] = ScriptFunc.GetStackFloat( stack++ );
		pInfo.LimitMin[0] = ScriptFunc.GetStackFloat( stack++ );
		pInfo.LimitMin[1] = ScriptFunc.GetStackFloat( stack++ );
		pInfo.LimitMin[2] = ScriptFunc.GetStackFloat( stack++ );
		pInfo.LimitMax[0] = ScriptFunc.GetStackFloat( stack++ );
		pInfo.LimitMax[1] = ScriptFunc.GetStackFloat( stack++ );
		pInfo.LimitMax[2] = ScriptFunc.GetStackFloat( stack++ );
		mloop.GetMainScene().SetColorFilterInfo(true, pInfo);
		
		return true;
	}

	public bool _GET_COLOR_FILTER(ScriptStack stack, int argc, ref int retry, object obj)
	{
		ColorFilterInfo pInfo = new ColorFilterInfo();
		mloop.GetMainScene().GetColorFilterInfo(pInfo);
		ScriptFunc.SetStack( stack++, pInfo.MulCol[0] );
		ScriptFunc.SetStack( stack++, pInfo.MulCol[1] );
		ScriptFunc.SetStack( stack++, pInfo.MulCol[2] );
		ScriptFunc.SetStack( stack++, pInfo.AddCol[0] );
		ScriptFunc.SetStack( stack++, pInfo.AddCol[1] );
		ScriptFunc.SetStack( stack++, pInfo.AddCol[2] );
		ScriptFunc.SetStack( stack++, pInfo.LimitMin[0] );
		ScriptFunc.SetStack( stack++, pInfo.LimitMin[1] );
		ScriptFunc.SetStack( stack++, pInfo.LimitMin[2] );
		ScriptFunc.SetStack( stack++, pInfo.LimitMax[0] );
		ScriptFunc.SetStack( stack++, pInfo.LimitMax[1] );
		ScriptFunc.SetStack( stack++, pInfo.LimitMax[2] );
		
		throw new ScriptAssertException("_GET_COLOR_FILTER: GetColorFilterInfo() skelton");

	}
	
	public bool _INIT_COLOR_FILTER(ScriptStack stack, int argc, ref int retry, object obj)
	{
		mloop.GetMainScene().InitColorFilterInfo();
		return true;
	}
		
	public bool _COLOR_FILTER(ScriptStack stack, int argc, ref int retry, object obj) 
	{
			
		int sw = ScriptFunc.GetStackInt( stack++ );
		// A switch value of 0 resets the filter and reads nothing more. Any other value is
		// followed by the same twelve floats that _SET_COLOR_FILTER takes.
		if (sw == 0) {
			mloop.GetMainScene().InitColorFilterInfo();
			return true;
		}
		
		ColorFilterInfo pInfo = new ColorFilterInfo();
		pInfo.MulCol[0] = ScriptFunc.GetStackFloat( stack++ );
		pInfo.MulCol[1] = ScriptFunc.GetStackFloat( stack++ );
		pInfo.MulCol[2] = ScriptFunc.GetStackFloat( stack++ );
		pInfo.AddCol[0] = ScriptFunc.GetStackFloat( stack++ );
		pInfo.AddCol[1] = ScriptFunc.GetStackFloat( stack++ );
		pInfo.AddCol[2] = ScriptFunc.GetStackFloat( stack++ );
		pInfo.LimitMin[0] = ScriptFunc.GetStackFloat( stack++ );
		pInfo.LimitMin[1] = ScriptFunc.GetStackFloat( stack++ );
		pInfo.LimitMin[2] = ScriptFunc.GetStackFloat( stack++ );
		pInfo.LimitMax[0] = ScriptFunc.GetStackFloat( stack++ );
		pInfo.LimitMax[1] = ScriptFunc.GetStackFloat( stack++ );
		pInfo.LimitMax[2] = ScriptFunc.GetStackFloat( stack++ );
		mloop.GetMainScene().SetColorFilterInfo(true, pInfo);
		
		return true;
	}
	
	public bool _MOV_FTOI(ScriptStack stack, int argc, ref int retry, object obj) 
	{
		
		float val;
		val = ScriptFunc.GetStackFloat( stack++ );
		// The cast truncates toward zero, so 2.7 becomes 2 and -2.7 becomes -2.
		int ret = (int)val;
		ScriptFunc.SetStack( stack++, ret );
		return true;
	}
	
	public bool _SET_PARTY_NPC_STEP_FLAG(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int val = ScriptFunc.GetStackInt( stack++ );
		((dqCScene)mData.mEventScene).SetPartyNPCStepFlag(!(val==0));
		return true;
	}
	
	/// <summary>
	/// Reverb is reloaded before the sound-effect and music-effect state is reinitialized.
	/// </summary>
	public bool _RESTORED_AFTER_ME_SOUND(ScriptStack stack, int argc, ref int retry, object obj)
	{
		((dqCScene)mData.mEventScene).LoadReverb();
		((dqCScene)mData.mEventScene).InitSeMe();
		return true;
	}
	
	public bool _CAMERA_MINDIST_BYPASS(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// The float is truncated to an int and applied to both the main and event cameras. A
		// missing main camera throws before the event camera is touched.
		float value = ScriptFunc.GetStackFloat( stack++ );
		CCameraControl pCamera;
		pCamera = ((dqCScene)mData.mEventScene).GetCamera(CameraID.MAIN);
		if(pCamera == null){throw new ScriptAssertException("_CAMERA_MINDIST_BYPASS: GetCamera(0) fail");} 
		pCamera.SetMindistBypass((int)value);
		pCamera = ((dqCScene)mData.mEventScene).GetCamera(CameraID.EVENT);
		if(pCamera == null){throw new ScriptAssertException("_CAMERA_MINDIST_BYPASS: GetCamera(1) fail");} 
		pCamera.SetMindistBypass((int)value);
		return true;
	}
	
	public bool _SET_VILL_NOTICE_MODE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int unique_id = ScriptFunc.GetStackInt(stack++);
		CTurnHead thead;
		// Ids below 4, including negative ones, pick a main character's head. Higher ids are
		// villager unique ids, and an unknown villager returns quietly without reading further
		// arguments.
		if(unique_id < 4){
			thead = dq_mainchara.GetMainCharaHead(unique_id);
		}else{
			CVillage_load_stateinfo pInfo = ((dqCScene)mData.mEventScene).VillagerMan.GetVillagerInfoUniqueID(unique_id);
			
			if(pInfo == null){
				return true;
			}
			thead = pInfo.turn_head;
		}		
		if(thead == null){throw new ScriptAssertException("_SET_VILL_NOTICE_MODE: GetMainCharaHead() fail unique_id=" + unique_id);}
		// The stack is passed by reference so that SetNoticeMode can read the remaining arguments
		// itself.
		App.mainEvent.SetNoticeMode(ref stack, argc, thead);
		return true;
	}
	
	public bool _GET_VILL_NOTICE_MODE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int unique_id = ScriptFunc.GetStackInt(stack++);
		CVillage_load_stateinfo pInfo = ((dqCScene)mData.mEventScene).VillagerMan.GetVillagerInfoUniqueID(unique_id);
		// Unlike the setter, an unknown villager id throws here.
		if(pInfo == null){throw new ScriptAssertException("_GET_VILL_NOTICE_MODE: not get CVillage_load_stateinfo unique_id=" + unique_id);}
		int ret = (int)pInfo.turn_head.GetAutoMode();
		ScriptFunc.SetStack(stack++, ret);
		return true;
	}
	
	public bool _LOAD_READ_STACK(ScriptStack stack, int argc, ref int retry, object obj)
	{
		((dqCScene)mData.mEventScene).LoadReadStack();
		return true;
	}
	/// <summary>
	/// Takes an unused animation slot, resolves the target object from a position mode, and fills
	/// the slot with a rotation, move or scale target. cur_arg counts the consumed arguments so
	/// that the optional trailing ones are read only when argc goes beyond them.
	/// </summary>
	public bool _ENTRY_MAP_ANIME(ScriptStack stack, int argc, ref int retry, object obj)
	{
		CMap map = mData.mEventScene.GetMainMap();
		if(map == null){ {throw new ScriptAssertException("_ENTRY_MAP_ANIME: Empty main map");} }; 

		CMapObjAnimeManager pMapObjManager = ScriptFunc.GetMapObjAnimeManager();
		CMapObjectAnime pNotUsedAnime = pMapObjManager.GetNotusedAnime();
		if(pNotUsedAnime == null){ {throw new ScriptAssertException("_ENTRY_MAP_ANIME: GetNotusedAnime() fail");} } ; ;

		int cur_arg = 0;

		int anime_pos_type = ScriptFunc.GetStackInt( stack++ );
		cur_arg++;

		int eoh_num = -1;
		string parts_name = string.Empty;
		string piece_name = string.Empty;
		// Position modes: 0 is a part name, 1 is a part name plus a piece name, 2 is a part
		// number, and 3 is a part number plus a piece name. Any other mode consumes nothing and
		// leaves the target null.
		switch(anime_pos_type)
		{
		case 0:
			parts_name = ScriptFunc.GetStackString( stack++ );
			cur_arg++;
			break;
		case 1:
			parts_name = ScriptFunc.GetStackString( stack++ );
			piece_name = ScriptFunc.GetStackString( stack++ );
			cur_arg += 2;
			break;
		case 2:
			eoh_num = ScriptFunc.GetStackInt( stack++ );
			cur_arg += 1;
			break;
		case 3:
			eoh_num = ScriptFunc.GetStackInt( stack++ );
			piece_name = ScriptFunc.GetStackString( stack++ );
			cur_arg += 2;
			break;
		}
		
		CObjectFrame objFrame = null;
		CMapParts parts = null;
		switch(anime_pos_type)
		{
			case 0:
				// In modes 0 and 1 an empty part name skips the lookup, so the part stays null.
				if (parts_name != string.Empty) {
					parts = map.GetPlaceParts(parts_name);
					if(parts == null){ {throw new ScriptAssertException("_ENTRY_MAP_ANIME: GetPlaceParts() fail");} }; 
				}
				objFrame = parts;
				break;
			case 1:
				if (parts_name != string.Empty) {
					parts = map.GetPlaceParts(parts_name);
					if(parts == null){ {throw new ScriptAssertException("_ENTRY_MAP_ANIME: GetPlaceParts() fail");} }; 
				}
				CMapPiece pPiece = null;
				if (piece_name != string.Empty) {
					pPiece = parts.SearchPiece(piece_name);
					if(pPiece == null){ {throw new ScriptAssertException("_ENTRY_MAP_ANIME: SearchPiece() fail");} }; 
				}
				objFrame = pPiece;
				break;
			case 2:
				parts = map.GetPlaceParts(eoh_num);
				if(parts == null){ {throw new ScriptAssertException("_ENTRY_MAP_ANIME: GetPlaceParts() fail");} }; 

				objFrame = parts;
				break;
			case 3:
				parts = map.GetPlaceParts(eoh_num);
				if(parts == null){ {throw new ScriptAssertException("_ENTRY_MAP_ANIME: GetPlaceParts() fail");} }; 

				CMapPiece pPiece2 = null;
				if (piece_name != string.Empty) {
					pPiece2 = parts.SearchPiece(piece_name);
					// In mode 3 a missing piece only logs and returns, so the slot taken above is
					// left uninitialized.
					if(pPiece2 == null){ Debug.Log("_ENTRY_MAP_ANIME(): SearchPiece() fail piece_name="+piece_name); return true;} 
				}
				objFrame = pPiece2;
				break;
		}
		
		int anime_type = ScriptFunc.GetStackInt( stack++ );
		cur_arg++;
		// The slot is reset and given its part before the animation type is chosen. An anime type
		// other than 2, 3 or 4 leaves it with only the part set.
		pNotUsedAnime.Initialize();
		pNotUsedAnime.mParts = parts;
		switch(anime_type)
		{
			case 2:
				pNotUsedAnime.mObject = objFrame;
				pNotUsedAnime.mAnimeType = CMapObjectAnime.MAP_ANIME.MAP_ANIME_ROT_END;

				pNotUsedAnime.mNext.x = ScriptFunc.GetStackFloat( stack++ ); cur_arg++;
				pNotUsedAnime.mNext.y = ScriptFunc.GetStackFloat( stack++ ); cur_arg++;
				pNotUsedAnime.mNext.z = ScriptFunc.GetStackFloat( stack++ ); cur_arg++;
				// Only the speed goes through MOTSPEED_ADJUSTRATE, while the maximum speed is
				// stored as given.
				pNotUsedAnime.mSpeed = GameDeltaFrame.MOTSPEED_ADJUSTRATE(ScriptFunc.GetStackFloat( stack++ )); cur_arg++;
				pNotUsedAnime.mMaxSpeed = ScriptFunc.GetStackFloat( stack++ ); cur_arg++;

				// Example: position mode 2 with anime type 2 consumes 1 + 1 + 1 + 5 = 8 arguments,
				// so the option is read only when argc is 9 or more.
				if(argc>cur_arg){ pNotUsedAnime.mOption = ScriptFunc.GetStackInt( stack++ ); cur_arg++; }

				// Unless the debug switch disables it, the target rotation is recorded for resume
				// data under whichever of part number, part name or piece name the mode used.
				if (DebugDefs.SCRIPT_DISABLE_REGIST_RESUME_DATA == false) {
					ResumeExtensionData.SetEohRot(eoh_num, parts_name, piece_name, pNotUsedAnime.mNext.x, pNotUsedAnime.mNext.y, pNotUsedAnime.mNext.z);
				}
				break;
			case 3:
			case 4:
				pNotUsedAnime.mObject = objFrame;
				if(anime_type == 3){
					pNotUsedAnime.mAnimeType = CMapObjectAnime.MAP_ANIME.MAP_ANIME_MOVE;
				}else{
					pNotUsedAnime.mAnimeType = CMapObjectAnime.MAP_ANIME.MAP_ANIME_SCALE;
				}

				pNotUsedAnime.mNext.x = ScriptFunc.GetStackFloat( stack++ ); cur_arg++;
				pNotUsedAnime.mNext.y = ScriptFunc.GetStackFloat( stack++ ); cur_arg++;
				pNotUsedAnime.mNext.z = ScriptFunc.GetStackFloat( stack++ ); cur_arg++;
				pNotUsedAnime.mSpeed = GameDeltaFrame.MOTSPEED_ADJUSTRATE(ScriptFunc.GetStackFloat( stack++ )); cur_arg++;
				pNotUsedAnime.mMaxSpeed = ScriptFunc.GetStackFloat( stack++ ); cur_arg++;
				if(argc > cur_arg){ pNotUsedAnime.mOption = ScriptFunc.GetStackInt( stack++ ); cur_arg++; }
				// Example: position mode 1 with type 3 has consumed 9 arguments, so the option
				// needs argc of at least 10 and the stop flag at least 11.
				if(argc > cur_arg){ pNotUsedAnime.stop_flag = ScriptFunc.GetStackInt( stack++ ); cur_arg++;}

				if(anime_type == 3)
				{
					if (DebugDefs.SCRIPT_DISABLE_REGIST_RESUME_DATA == false) {
						ResumeExtensionData.SetEohPos(eoh_num, parts_name, piece_name, pNotUsedAnime.mNext.x, pNotUsedAnime.mNext.y, pNotUsedAnime.mNext.z);
					}
				}
				else
				{
					if (DebugDefs.SCRIPT_DISABLE_REGIST_RESUME_DATA == false) {
						ResumeExtensionData.SetEohScale(eoh_num, parts_name, piece_name, pNotUsedAnime.mNext.x, pNotUsedAnime.mNext.y, pNotUsedAnime.mNext.z);
					}
				}
				break;

		}
		return true;
	}
	
	public bool _GET_MAP_INFO(ScriptStack stack, int argc, ref int retry, object obj)
	{				
		int config_id = ScriptFunc.GetStackInt( stack++ );
	 	int get_id = ScriptFunc.GetStackInt( stack++ );

		bool val = false;

		switch(get_id)
		{			
		case 0:
		 {

			int temp = (int)dq_mapinfo.GetMapEtcInfo(config_id);

			// Only bit value 2 of the map's extra info is tested. For example, 6 gives true and 5
			// gives false.
			val = (temp & 2) != 0 ? true :false;  	
			ScriptFunc.SetStack( stack++,val);

			break;
		 }
		default:		
			throw new ScriptAssertException("_GET_MAP_INFO: no case get_id=" + get_id);
		}
		return true;
	}		
	
	public bool _BTL_SCORE_FLGCHNG(ScriptStack stack, int argc, ref int retry, object obj) 
	{
		int val = ScriptFunc.GetStackInt( stack++ );
		btl_savedata.BtlScoreFlgChng(val);
		return true;
	}
	
	public bool _GET_FIELD_CORD(ScriptStack stack, int argc, ref int retry, object obj) 
	{
		Vector3 pos;
		pos.x = ScriptFunc.GetStackFloat( stack++ );
		pos.y = ScriptFunc.GetStackFloat( stack++ );
		pos.z = ScriptFunc.GetStackFloat( stack++ );

		int ret;
		string pszBlockName = string.Empty;
		// The block name is discarded, and only the integer result is written after the three
		// coordinates.
		ret = dq_fieldmap.GetFieldMapBlockName(pos, out pszBlockName);
		ScriptFunc.SetStack( stack++, ret );
		
		return true;
	}
	
	public bool _GOTO_SHIP(ScriptStack stack, int argc, ref int retry, object obj) 
	{
		string param1 = string.Empty;
		param1 = ScriptFunc.GetStackString( stack++ );
		ship_ctrl2.SetShipPositionFP(param1);
		int param_num = -1;
		// The optional second argument becomes in_start_event, which defaults to -1 when only the
		// position name is given.
		if(2 <= argc){
			param_num = ScriptFunc.GetStackInt( stack++ );
		}
		mData.mEvInfo.in_start_event = param_num;

		mData.mEvInfo.ret = 22;
		return true;
	}
	
	public bool _MG_WAIT_FRAME(ScriptStack stack, int argc, ref int retry, object obj) 
	{
		return true;
	}
	
	public bool _CMP_PARTS_ID(ScriptStack stack, int argc, ref int retry, object obj) 
	{
		int eoh_num = ScriptFunc.GetStackInt( stack++ );
		string pszPartsID = ScriptFunc.GetStackString( stack++ );

		CMap map = mData.mEventScene.GetMainMap();
		CMapParts parts;
		parts = map.GetPlaceParts(eoh_num);
		if(parts == null){ {throw new ScriptAssertException("_CMP_PARTS_ID: GetPlaceParts() fail");} }; 

		// The raw comparison value is written rather than a bool, so scripts test it against 0.
		int val = Conversion.strcmp(parts.GetPartsID(), pszPartsID);
		ScriptFunc.SetStack( stack++, val );
		return true;
	}	
	
	public bool _SET_CHARA_MOT_RATE(ScriptStack stack, int argc, ref int retry, object obj) 
	{
		int chr_id = ScriptFunc.GetStackInt( stack++ );
		float rate = ScriptFunc.GetStackFloat( stack++ );
		CCharacter2 pChr;
		pChr = mData.mEventScene.GetCharacter(chr_id);
		// The character is looked up after both arguments are read, so a failed lookup still
		// consumes them.
		if(pChr == null){ {throw new ScriptAssertException("_SET_CHARA_MOT_RATE: mData.mEventScene.GetCharacter() fail chrid=" + chr_id);} }; 

		pChr.SetNowMotionRate(rate);
		return true;
	}
	
	public bool _LOAD_BGM_THREAD(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int bgm_id = ScriptFunc.GetStackInt( stack++ );
		// When the check returns false, the handler returns without starting any loading.
		if(((dqCScene)mData.mEventScene).CheckLoadBGMTrue(bgm_id) == false) {
			return true;
		}

		dq_sound.InitSoundTranslateThread();
		
		BGM_INFO pInfo = ((dqCScene)mData.mEventScene).GetActiveBgmInfo();
		// The active BGM stack is cleared before the pack load, which is given a null buffer.
		pInfo.BgmStack.Clear();

		dqCScene pScene = (dqCScene)mData.mEventScene;
		bool bRet;
		bRet = pScene.LoadBGMPackTrue(bgm_id, BytePtr.Null, false);
		if (bRet == false) {
			throw new ScriptAssertException("_LOAD_BGM_THREAD: LoadBGMPackTrue() fail");
		}

		return true;
	}
	
	public bool _LOAD_SOUND_SYNC(ScriptStack stack, int argc, ref int retry, object obj) 
	{
		bool bRet;
		bRet = dq_sound.LoadSoundSync(false);
		int fname_id = 0;
		int val = 1;
		// The sound id is read before the load thread is deleted. The two outputs are then 1 and 0
		// on success, or 0 and that id on failure.
		if (!bRet) {
			fname_id = (int)dq_sound.GetLoadSoundID();
			dq_sound.DeleteLoadSoundThread();
			val = 0;

		}
		ScriptFunc.SetStack( stack++, val );					//return
		ScriptFunc.SetStack( stack++, fname_id );
		return true;
	}
	
	public bool _LOAD_SOUND_THREAD(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int port;
		mgCStack pStack = null;
		// With one argument the port is 4 and the first event sound buffer is used. With two
		// arguments the port comes from the script, and ports 8 and 100 use the second buffer.
		switch(argc)
		{
		case 1:
			port = 4;
			pStack = mData.mBuffEventSnd;
			break;
		case 2: {
			port = ScriptFunc.GetStackInt( stack++ );
			if(port == 8 || port == 100){
				pStack = mData.mBuffEventSnd2;
			}else{
				pStack = mData.mBuffEventSnd;
			}
			break;
		}
		default:
			throw new ScriptAssertException("_LOAD_SOUND_THREAD: argc= " + argc);
		}

		string fname;
		
		SCRIPT_DATA_TYPE arg_type = stack.GetStackType();
		// The file argument can be an integer index into the scene's default event sound files or
		// a file name string. Any other type throws.
		switch(arg_type)
		{
		case SCRIPT_DATA_TYPE.TYPE_INT:
			int fname_num = ScriptFunc.GetStackInt( stack++ );
			if(((dqCScene)mData.mEventScene).GetDefEventSeFile(fname_num, out fname) == false){throw new ScriptAssertException("_LOAD_SOUND_THREAD: GetDefEventSeFile() fail");}
			break;
		case SCRIPT_DATA_TYPE.TYPE_STR:
			fname = ScriptFunc.GetStackString( stack++ );
			break;
		default:
			throw new ScriptAssertException("_LOAD_SOUND_THREAD: argctype= " + arg_type);
		}
					
		// Both arguments have already been consumed when this returns early on a file that is not
		// yet ready.
		if (ReadyFileRead(fname, ref retry) == false) {
			return true;
		}

		// Port 100 initializes the SP port, while every other number is cast straight to SND_PORT.
		// LoadSoundStart below always receives the direct cast.
		if(port != 100){
			snd_mngr.sndInitPort((SND_PORT)port);
		}else{
			snd_mngr.sndInitPort(SND_PORT.SP);
		}
		BytePtr buff = (BytePtr)GetLoadBGBuff(fname);
		if(!(bool)buff){ throw new ScriptAssertException("_LOAD_SOUND_THREAD: GetLoadBGBuff() fail fname=" + fname);}    

		dq_sound.InitSoundTranslateThread();
		dq_sound.LoadSoundStart((SND_PORT)port, (FileBytePtr)buff, pStack, 0, 0);
		return true;
	}
}
