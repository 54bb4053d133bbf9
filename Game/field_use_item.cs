/*
 * Holds the shared state for using an item from the field menu and runs each item's effects.
 * StartFieldItemUse resets that state, records the item, and either reserves an event boot task
 * (returning 1) or prepares work such as a background sound load. CheckFieldItemAction is polled
 * until it returns 1. EndFieldItemUse then deletes temporary characters and returns a code for
 * what the menu does next, and ReserveEventBoot passes any reserved task to the event booter.
 * Apart from that flow, a table ties items to map-name lists, yamabiko_loop steps a streamed
 * jingle through numbered stages, and WalkingItemEffective turns walked distance into periodic
 * effects from equipped items.
 */
using UnityEngine;
using CharacterType = CCharacter2; 

public static class field_use_item
{
	/// <summary>
	/// Bit flags kept in now_item_use_bit and tested by CheckUseFieldItemBit. StartFieldItemUse
	/// sets ALLOFF for item 341 when its event does not start, and EXTMOT makes EndFieldItemUse
	/// delete the extra event motion data and clear the bit.
	/// </summary>
	public const int MENU_ITEMUSE_ALLOFF	= 0x0001;
	public const int MENU_ITEMUSE_EXTMOT	= 0x0002;


	public const int ITEM_ANZEN_SHOESE = 0;

	
	public const int FIELD_ITEM_CHARA_TOP = 160;

	/// <summary>
	/// Serves both as an item number (case 367 deletes one of it) and, in EndFieldItemUse case 301,
	/// as a scenario bit flag number.
	/// </summary>
	public const int USEITEM_BAUMUREN_SUZU = 367;

	public const string morimemo_packpath = "menu/morimemo.pak";

	/// <summary>
	/// One table row: a scenario bit that removes the row from IsYamabikoMeCheck once set, the item
	/// number it reports, "big" and "small" map-name lists, and the code handed to the party talk
	/// manager.
	/// </summary>
	public class YAMABIKO_INFO
	{
		public short bit_no;
		public short item_no;
		public string[] big;
		public string[] small;
		public short inter_code;
		
		public YAMABIKO_INFO(short bit_no, short item_no, string[] big, string[] small, short inter_code)
		{
			this.bit_no = bit_no;
			this.item_no = item_no;
			this.big = big;
			this.small = small;
			this.inter_code = inter_code;
		}
	}

	/// <summary>
	/// Every list ends with null, which is how the scanning loops stop. The table itself ends with
	/// a row of bit -1 and item 0: IsYamabikoMeCheck stops on item_no &lt;= 0 and
	/// use_yamabiko_no_fue stops on bit_no &lt;= 0.
	/// </summary>
	private static readonly string[] yb_purple_b = new string[] { "m01", null };
	private static readonly string[] yb_purple_s = new string[] {
		"m01i01", "m01i02", "m01i03", "m01i04", "m01i05", "m01i06",
		"m01i07", "m01i08", "m01i09", "m01i10", null
	};
	private static readonly string[] yb_blue_b = new string[] { "t01i07", null };
	private static readonly string[] yb_blue_s = new string[] { "t01", "t01i01", "t01i01", "t01i03", "t01i08", null };
	private static readonly string[] yb_gold_b = new string[] { "x02i02", null };
	private static readonly string[] yb_gold_s = new string[] { "x02", "x02i01", "x02i04", "x02i05", "x02i07", null };
	private static readonly string[] yb_yellow_b = new string[] { "m05i11", null };
	private static readonly string[] yb_yellow_s = new string[] {
		"m05", "m05i01", "m05i02", "m05i03", "m05i04", "m05i05", "m05i06", "m05i07", "m05i08", "m05i09",
		"m05i10", "m05i12", "m05i13", null
	};
	private static readonly string[] yb_green_b = new string[] { "m08", null };
	private static readonly string[] yb_green_s = new string[] {
		"m08i01", "m08i02", "m08i03", "m08i04", "m08i05", "m08i06", "m08i07", "m08i08", "m08i09", "m08i10",
		"m08i11", "m08i12", "m08i13", "m08i14", "m08i15", null
	};
	private static readonly string[] yb_red_b = new string[] { "s14", null };
	private static readonly string[] yb_red_s = new string[] { "s14i01", null };
	private static readonly string[] yb_silver_b = new string[] { "s16i01", null };
	private static readonly string[] yb_silver_s = new string[] { "s16", null };

// ------ bit--------item--------big--------small-------------message--
	private static readonly YAMABIKO_INFO[] yamabiko_info = new YAMABIKO_INFO[] {
		new YAMABIKO_INFO(655,  381,  yb_purple_b,  yb_purple_s,    53),
		new YAMABIKO_INFO(654,  378,  yb_blue_b,    yb_blue_s,      34),
		new YAMABIKO_INFO(658,  375,  yb_gold_b,    yb_gold_s,      75),
		new YAMABIKO_INFO(652,  380,  yb_yellow_b,  yb_yellow_s,    03),
		new YAMABIKO_INFO(653,  379,  yb_green_b,   yb_green_s,     15),
		new YAMABIKO_INFO(656,  377,  yb_red_b,     yb_red_s,       22),
		new YAMABIKO_INFO(657,  376,  yb_silver_b,  yb_silver_s,    16),
		new YAMABIKO_INFO(-1,    00,  null,         null,           00),
	};

// ---------------------------------------------------------------------

	public static byte yamabiko_prog;
	/// <summary>
	/// yamabiko_type indexes the three-entry stream list in yamabiko_loop, so only 0, 1 and 2 are
	/// valid.
	/// </summary>
	public static int yamabiko_type;
	public static short yamabiko_me_wait;
	
	/// <summary>
	/// Shared across one item use, from StartFieldItemUse through EndFieldItemUse or the end of
	/// yamabiko_loop.
	/// </summary>
	public static bool now_item_use_flag;
	public static int now_item_use_no;
	public static int now_item_use_bit;
	/// <summary>
	/// Step counter for the item-301 sound load in CheckFieldItemAction: 0 starts it, 1 waits for
	/// it, and 2 means done.
	/// </summary>
	public static int now_item_use_prg;
	/// <summary>
	/// Scene character numbers created for the item. -1 means none, and EndFieldItemUse deletes
	/// only entries greater than zero.
	/// </summary>
	public static short[] now_item_use_chara_scene_no = new short[2];
	public static string[] now_item_load_fpath = new string[2];

	public static dq_dat_def.RESERVED_RESULT_E action_error_result;
	/// <summary>
	/// A type of 0 means no task is reserved.
	/// </summary>
	public static MAINCHECK_BOOTTASK reserve_boottask = new MAINCHECK_BOOTTASK();
	public static int morimemo;
	public static int morimomo_prog;

	/// <summary>
	/// Sound ID captured when the item-301 load finishes and played in EndFieldItemUse.
	/// </summary>
	public static SND_ID item_sp_id;

	/// <summary>
	/// Returns 2 if the current map matches a "big" name in any row whose bit is clear, setting
	/// item_no to that row's item. It returns 1 if the map matches only a "small" name, and 0
	/// otherwise. Scanning goes on after a match, so a later big match can raise 1 to 2 and replace
	/// item_no. Example: on map "m01" with bit 655 clear, the result is 2 with item 381.
	/// </summary>
	public static int IsYamabikoMeCheck( int map_no, ref int item_no )
	{
		item_no = 0;
		int ret = 0;

		for ( int i = 0 ; yamabiko_info[i].item_no > 0 ; ++i )
		{
			YAMABIKO_INFO info = yamabiko_info[i];
			
			if ( dq_main.SaveData.Scenario.GetBitFlag( info.bit_no )) continue;

			if ( info.big != null )
			{
				for ( int j = 0 ; info.big[j] != null ; ++j )
				{
					if ( map_no == dq_mapinfo.SearchMapNo( info.big[j] ))
					{
						ret = 2;
						item_no = info.item_no;
						break;
					}
				}
			}

			// Small lists are checked only while nothing has matched, so once ret is nonzero,
			// later rows can affect only big matches.
			if ( ret == 0 )
			{
				for ( int j = 0 ; info.small[j] != null ; ++j )
				{
					if ( map_no == dq_mapinfo.SearchMapNo( info.small[j] ))
					{
						ret = 1;
						break;
					}
				}
			}
		}

		return ret;
	}


	public static bool IsEnableFieldItemUse()
	{
		if ( now_item_use_flag ) return true;
		return false;
	}


	public static bool CheckUseFieldItemBit( int bit )
	{
		if ( 0 != ( now_item_use_bit & bit )) return true;
		return false;
	}


	/// <summary>
	/// The path comes from the item's model name: a name "abc" gives "effect/abc.chr", or
	/// "effect/abc_blur.chr" when blur is true.
	/// </summary>
	public static void _make_itemeffect_path( int item_no, bool blur, ref string path )
	{
		string save_path;

		itemdata.GetItemModelInfo( item_no, 0, out save_path, 0 );

		if ( blur ) path = string.Format( "effect/{0}_blur.chr", save_path );
		else path = string.Format( "effect/{0}.chr", save_path );
	}


	/// <summary>
	/// StartFieldItemUse calls this first. It leaves now_item_use_no and action_error_result
	/// untouched.
	/// </summary>
	public static void InitFieldItemUse()
	{
		now_item_use_flag = false;
		now_item_use_bit = 0;
		now_item_use_prg = 0;
		now_item_use_chara_scene_no[0] = -1;
		now_item_use_chara_scene_no[1] = -1;
		now_item_load_fpath[0] = null;
		now_item_load_fpath[1] = null;
		reserve_boottask.Initialize();
		morimomo_prog = 0;
	}


	/// <summary>
	/// Clears the task after handing it over, so each reservation is booted once.
	/// </summary>
	public static void ReserveEventBoot()
	{
		if ( reserve_boottask.type != 0 )
		{
			dq_main.EvBoot.SetBootTask( reserve_boottask );
			reserve_boottask.Initialize();
		}
	}


	/// <summary>
	/// Returns the first of slots 96 to 127 whose ASSIGN status bit is clear, or -1 when all 32 are
	/// assigned.
	/// </summary>
	public static int _search_scenechara( CScene scene )
	{
		for ( int i=96 ; i<96+32 ; i++)
		{
			if ( (scene.GetStatus( SCNID.CHARA, i ) & SCN_ST.ASSIGN ) != 0 ) continue;

			return i;
		}

		return -1;
	}


	/// <summary>
	/// Returns 1 when an event boot task has been reserved for this item in its current situation,
	/// and 0 otherwise. Items without a matching case only get the reset state and return 0.
	/// </summary>
	public static int StartFieldItemUse( dqCScene scene, int item_no )
	{
		InitFieldItemUse();
		
		now_item_use_flag = true;
		now_item_use_no = item_no;
		CScenario scenario = dq_main.SaveData.Scenario;
		CUserData userdata = dq_main.SaveData.UserData;
		CRenkinData renkindata = dq_main.SaveData.RenkinData;

		string map_name = dq_mapinfo.GetMapName( dq_mapjump.GetNowMapNo());
		mgCStack cstack = dq_menu.GetCmdEnvInfo().getStack();
		// Clearing the stack first lets the item-301 load below begin at the stack's base address.
		cstack.Clear();

		int szFile;
		Vector3 my_pos = Vector3.zero;
		CharacterType body = scene.GetControlChara();
		// my_pos stays at zero without a control character, so the distance and event-point checks
		// below then measure from the origin.
		if ( body )	my_pos = body.GetPosition();

		string string1;
		itemdata.GetItemModelInfo( now_item_use_no, 0, out string1, 0 );

		switch ( now_item_use_no )
		{
		case 341:
			{
				int now_npc_id = npcload.CheckNPCTalkID2( scene, 0 );
				if (( scenario.GetProgress() == 2 ) &&
				    ( scenario.GetChapter(2) == 1 ) &&
				    ( npcload.GetVillagerUniqueID( now_npc_id ) == 101 ) &&
				    ( map_name != null ) &&
				    ( map_name == "m02i05" ) &&
				    ( scene.IsPlacedVillagerUniqueID( 101 )))
				{
					reserve_boottask.type = 1;
					reserve_boottask.main_val = 1001;
					return 1;
				}
				// Reached only when the event conditions above fail.
				now_item_use_bit |= MENU_ITEMUSE_ALLOFF;
				break;
			}
		case 301:
			{
				// Restarts background reading and loads the sound file into the stack. On success
				// it reserves (szFile >> 4) + 1 units, so a 100-byte file reserves 7 units.
				@file.BreakReadBG();
				@file.StartReadBG();
				scene.GetSeSpFile( out now_item_load_fpath[0], (int)SeSpFileID.SE_BAUMU82 );
				FileBytePtr file_bytes_ptr = (FileBytePtr)cstack.GetAddress();
				if ( @file.LoadFileBG( now_item_load_fpath[0], ref file_bytes_ptr, out szFile ) )
					cstack.Alloc(( szFile >> 4 ) +1 );
				break;
			}
		case 346:
			{
				// Boots the event only on map 27 when villager 901 is placed (ID above zero) and
				// is the NPC being talked to. It also passes 2 to SetDisableTimeStepCnt.
				if ( dq_mapjump.GetNowMapNo() == 27 )
				{
					int now_npc_id = npcload.CheckNPCTalkID2( scene, 0 );
					int scene_chara_id = scene.GetVillagerMan().GetSceneCharaID( 901 );
					if ( 0 < scene_chara_id )
					{
						if ( now_npc_id == scene_chara_id )
						{
							reserve_boottask.type = 1;
							reserve_boottask.main_val = 997;
							dq_main.SetDisableTimeStepCnt(2);
							return 1;
						}
					}
				}
				break;
			}
		case 356:
			{
				int now_npc_id = npcload.CheckNPCTalkID2( scene, 0 );
				// Needs a valid talk target (ID 0 or more) on map "d10i04" with villager 303
				// placed.
				if ((0 <= now_npc_id) &&
					(map_name != null) &&
					(map_name == "d10i04") &&
					(scene.IsPlacedVillagerUniqueID(303) ))
				{
					reserve_boottask.type = 1;
					reserve_boottask.main_val = 1200;
					return  1;
				}
				break;
			}
		case 353:
			// Requires map "t03", scenario bit 792 clear, and the control character within 40
			// units of part "p01_t03doa1".
			if ( (map_name != null) && (map_name == "t03") && (!scenario.GetBitFlag(792)) )
			{
				CMap pMap = scene.GetMainMap();
				if ( (bool)pMap )
				{
					CMapParts parts = pMap.GetPlaceParts( "p01_t03doa1" );
					if ( (bool)parts )
					{
						Vector3 pos = parts.GetPosition();
						if ( 40.0f > mg_calc.mgDistVector( pos, my_pos ) )
						{
							reserve_boottask.type = 1;
							reserve_boottask.main_val = 1001;
							return 1;
						}
					}
				}
			}
			break;

		case 351:
		case 352:
			// Items 351 and 352 share this test: map "x03" with the "event1000" function point hit
			// at the player's position.
			if ( (map_name != null) && (map_name == "x03") )
			{
				CFuncPoint func = scene.SearchFuncPoint( "event1000", (int)FP_TYPE.EVENT );
				MapEventInfo _pHit;
				float f; 
				if ( (bool)func && (xmap.CheckFuncEvent( func, my_pos, 1, out _pHit, out f, 1.0f )) )
				{
					reserve_boottask.type = 1;
					reserve_boottask.main_val = 1001;
					return 1;
				}
			}
			break;

		// Cases 365 to 368 follow one pattern. If CheckRenkinLevel is above zero, the item shows a
		// recipe message, marks that recipe known and removes one of itself. Otherwise nothing
		// happens, and either way the result is 0.
		case 365:
			if ( 0 < savedata.CheckRenkinLevel() )
			{
				dq_battle.BtlMess.AddRecipeMessage(105);
				renkindata.KnowRecipe(105, true);
				userdata.DeleteItem(365, 1);
			}
			break;
			
		case 366:
			if ( 0 < savedata.CheckRenkinLevel() )
			{
				dq_battle.BtlMess.AddRecipeMessage(70);
				renkindata.KnowRecipe(70, true);
				userdata.DeleteItem(366, 1);
			}
			break;

		case 367:
			if ( 0 < savedata.CheckRenkinLevel() )
			{
				dq_battle.BtlMess.AddRecipeMessage(57);
				renkindata.KnowRecipe(57, true);
				userdata.DeleteItem(USEITEM_BAUMUREN_SUZU, 1);
			}
			break;

		case 368:
			if ( 0 < savedata.CheckRenkinLevel() )
			{
				dq_battle.BtlMess.AddRecipeMessage(17);
				renkindata.KnowRecipe(17, true);
				userdata.DeleteItem(368, 1);
			}
			break;
		}

		return 0;
	}


	/// <summary>
	/// Returns 1 when the item needs no further per-frame work. Only item 301 has work, and it
	/// returns 0 while background reading or the sound load is still running.
	/// </summary>
	public static int CheckFieldItemAction( dqCScene scene )
	{
		if ( !now_item_use_flag ) return 1;


		int itemNo = now_item_use_no;
		if ( itemNo != 301 )
		{

			return 1;
		}
		else
		{
			BG_READ_INFO pRBGInfo;

			if ( @file.ReadBGSync() ) return 0;
	
			if ( now_item_use_prg == 0 )
			{
				pRBGInfo = @file.GetReadBGFile( now_item_load_fpath[0] );
				dq_sound.LoadSoundStart( SND_PORT.SP, pRBGInfo.adr, dq_main.GetSndTempStack(1) );
				now_item_use_prg += 1;
				return 0;
			}
			else if ( now_item_use_prg == 1 )
			{
				// A false result from LoadSoundSync means the load has finished.
				if ( !dq_sound.LoadSoundSync(false) )
				{
					item_sp_id = dq_sound.GetLoadSoundID();
					dq_sound.DeleteLoadSoundThread();
					now_item_use_prg += 1;
					return 1;
				}
			}
			else if ( now_item_use_prg == 2 )
			{
				return 1;
			}
		}
		// Reached while step 1 is still loading, or when the counter is past 2.
		return 0;
	}


	/// <summary>
	/// Return codes: 4 for 357, 343 and 360 (but 0 for 360 when CheckAnkokuTaijyuHa holds), 2 for
	/// 278 and 328, 10 for 369 to 371, 3 for 329 and 288 when skill points allow, 1 for the menu
	/// end actions of 277, 203, 359 and 301, and 0 otherwise.
	/// </summary>
	public static int EndFieldItemUse( dqCScene scene )
	{
		now_item_use_flag = false;

		CharacterType body = scene.GetControlChara();
		CScenario scenario = dq_main.SaveData.Scenario;

		if ( body && (( now_item_use_bit & MENU_ITEMUSE_EXTMOT ) != 0 ))
		{
			dq_mainchara.DeleteExtCharaData( body, DEF_DQ_MOTID.DQ_MOTID_EVENT_GENERAL );
			now_item_use_bit &= ~MENU_ITEMUSE_EXTMOT;
		}

		for ( int i=0 ; i<2 ; ++i )
		{
			// The test is greater than zero, so scene number 0 is never deleted.
			if ( 0 < now_item_use_chara_scene_no[i] )
			{
				CharacterType pChr = scene.GetCharacter( now_item_use_chara_scene_no[i] );

				scene.DeleteChara( now_item_use_chara_scene_no[i] );
			}
		}

		switch ( now_item_use_no )
		{
		case 357: case 360: case 343:
			{
				GUID_SUBI _guidSubi = GUID_SUBI.GUID_SUBI_NONE;
				if ( now_item_use_no == 357 ) _guidSubi = GUID_SUBI.GUID_SUBI_HIKARI_KOURO;
				if ( now_item_use_no == 360 )
				{
					if( CheckAnkokuTaijyuHa() ) break;
					_guidSubi = GUID_SUBI.GUID_SUBI_ANKOKU_TAIJYU;
					dq_main.SaveData.SetBitFlag( 35, true );
				}
				fldcmd_item.SetDriveWorldMapInfo( _guidSubi );
				return 4;
			}
		case 341:
			{
				now_item_use_bit = 0;
				break;
			}
		case 277: case 203:
			{
				// A successful reserved result sets the menu to finish with a jump to
				// _rula_jump_no. On failure it returns 0 only if RulaFailCommandEnd reports true.
				if ( fldcmd_item.demo_kimera_failer ) return 0;
				if ( action_error_result == dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_SUCCESS )
				{
					dq_menu.DqCommand.WinPrevState( (int)DQ_CMDFUNC.RULA, 1 );
					dq_menu.DQCmdArg.endvol[0] = fldcmd_tactics._rula_jump_no;
					dq_menu.DQCmdArg.endact = DQ_CMDENDACT.DQ_CMDENDACT_RULA;
					return 1;
				}
				else
				{
					if ( dq_evboot.RulaFailCommandEnd( scene )) return 0;
				}
				return 1;
			}
		case 359:
			{
				if ( action_error_result == dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_SUCCESS )
				{
					dq_menu.DQCmdArg.endact = DQ_CMDENDACT.DQ_CMDENDACT_TAMASHI;
					return 1;
				}
				break;
			}
		case 278:
			{
				dq_ctrl.main_ctrl_info.SetFieldAction( MAIN_CTRL_INFO.F_ACTCNT.F_ACTCNT_SEISUI );
				return 2;
			}
		case 328:
			{
				dq_ctrl.main_ctrl_info.SetFieldAction( MAIN_CTRL_INFO.F_ACTCNT.F_ACTCNT_SEISUI_SUPER );
				return 2;
			}
		case 327:
			{
				BattleUtility.SetGenkiCount(10);
				return 0;
			}
		case 369:
		case 370:
		case 371:
			{
				return 10;
			}
		case 301:
			{
				snd_mngr.sndSePlay( item_sp_id, 0, 0 );
				scenario.SetBitFlag( USEITEM_BAUMUREN_SUZU, true );
				// endvol[0] is 1 when IsCallKillerPanther is true, and 0 otherwise.
				dq_menu.DQCmdArg.endvol[0] = ride_obj.IsCallKillerPanther( scene ) ? 1 : 0;
				dq_menu.DQCmdArg.endact = DQ_CMDENDACT.DQ_CMDENDACT_KILLER_PANTHER;
				return 1;
			}
		case 329:
		case 288:
			{
				{
					btl_playdata.InitLvUpInfo();
					LVUP_INFO lvup_Info = new LVUP_INFO();

					BTL_CHARA_INFO pCharaInfo = null;
					// Takes the first of four scene battle characters with a nonzero use_item_no
					// and uses the party order of its first target group. If none qualifies,
					// unit_id keeps LVUP_INFO's initial value.
					for ( int order = 0 ; order < 4 ; ++order )
					{
						pCharaInfo = dq_battle.btlChrMan.GetCharaInfoPtrScene(order);
						if ( (bool)pCharaInfo && 0 < pCharaInfo.sts_param.use_item_no )
						{
							lvup_Info.unit_id = (sbyte)dq_main.SaveData.UserData.GetPartyOrder( pCharaInfo.ai_params.act_target_group_list_id[0] );
							break;
						}
					}

					// Returns 0 instead of 3 when that unit already has 500 or more skill points.
					if ( !CheckSkillUpEnable( lvup_Info.unit_id ))
					{
						return 0;
					}
				}
				return 3;
			}
		}

		return 0;
	}
	
	
	/// <summary>
	/// True once short flag 28 reaches 4.
	/// </summary>
	public static bool CheckAnkokuTaijyuHa()
	{
		if ( dq_main.SaveData.GetShortFlag(28) < 4 ) return false;
		return true;

	}


	/// <summary>
	/// MoriMemoLoop must follow this call. A nonzero result from Update drops the loop, so
	/// InitMoriMemo must run again before MoriMemoLoop is next called.
	/// </summary>
	public static void InitMoriMemo( int id )
	{
		morimemo = id;
		morimomo_prog = 0;
		memoLoop = new MorryMemoLoop();
		memoLoop.Begin();
	}


	private static MorryMemoLoop memoLoop;


	public static int MoriMemoLoop()
	{
		int ret = memoLoop.Update();
		if ( ret != 0 ) memoLoop = null;

		return ret;
	}


	public static void MoriMemoDraw()
	{
	}

	/// <summary>
	/// True when CheckNowEquipCount reports item 231 equipped at least once.
	/// </summary>
	public static bool CheckBattleEncount( dqCScene scene )
	{
		CUserData userdata = dq_main.SaveData.UserData;

		if ( !userdata ) return false;
		int equExist = userdata.CheckNowEquipCount( 231 );
		if ( 0 < equExist ) return true;

		return false;
	}

	/// <summary>
	/// Acts only when end_state is 2. Each party member with item 248 equipped regains 5% of max
	/// MP, using integer division, so a max of 57 gives 57*5/100 = 2. The result is always 1.
	/// </summary>
	public static int BattleEndMpHeal( int end_state )
	{
		if ( end_state == 2 )
		{
			CUserData userdata = dq_main.SaveData.UserData;
			if ( !userdata ) return 0;
			for ( int partyID=0 ; partyID<4 ; ++partyID )
			{
				if ( !userdata.CheckCharaNowParty( partyID ) ) continue;
				int equExist = userdata.CheckNowEquip( partyID, 248 );
				if ( 0 < equExist )
				{
					int mp = userdata.GetMp( partyID, GETUSER_PARAM.GETUSER_PARAM_MAX );
					mp = mp *5 /100;
					userdata.AddMp( partyID, mp );
				}
			}
		}
		return 1;
	}

	/// <summary>
	/// Each accumulator grows by the distance walked. When one passes its threshold (a multiple of
	/// _hohaba), the effect is applied once and one threshold is subtracted, so the remainder
	/// carries over. At most one tick per effect happens per call. Example: if _hohaba were 10 and
	/// total_hp reached 45, the threshold of 40 is passed, 1 HP is given, and 5 remains.
	/// </summary>
	public static void WalkingItemEffective(float add_dist)
	{
		float _hohaba = dq_dat_def.DQ_HOHABA_D( 56.0f );
		CUserData userdata = dq_main.SaveData.UserData;
		if ( !userdata ) return;
		total_hp += add_dist;
		total_mp += add_dist;
		total_mp_2 += add_dist;
		zombi_mail += add_dist;
		total_exp += add_dist;

		if ( _hohaba * 4.0f < total_hp )
		{
			for ( int partyID=0 ; partyID<4 ; ++partyID )
			{
				if ( !userdata.CheckCharaNowParty( partyID ) ) continue;
				// Members at 0 HP are skipped by every effect.
				if ( userdata.GetHp( partyID, GETUSER_PARAM.GETUSER_PARAM_NOW ) < 1 ) continue;
				int equExist = userdata.CheckNowEquip( partyID, 229 );
				if ( 0 < equExist )
				{
					int max_hp = userdata.GetHp( partyID, GETUSER_PARAM.GETUSER_PARAM_MAX );
					userdata.AddHp( partyID, 1 );
				}
			}
			total_hp -= _hohaba * 4.0f;
		}

		if ( _hohaba * 4.0f < total_mp_2 )
		{
			for ( int partyID=0 ; partyID<4 ; ++partyID )
			{
				if ( !userdata.CheckCharaNowParty( partyID ) ) continue;
				if ( userdata.GetHp( partyID, GETUSER_PARAM.GETUSER_PARAM_NOW ) < 1 ) continue;
				int equExist = userdata.CheckNowEquip( partyID, 206 );
				if ( 0 < equExist ) userdata.AddMp( partyID, 1 );
			}
			total_mp_2 -= _hohaba * 4.0f;
		}

		if ( _hohaba * 8.0f < total_mp )
		{
			for ( int partyID=0 ; partyID<4 ; ++partyID )
			{
				if ( !userdata.CheckCharaNowParty( partyID ) ) continue;
				if ( userdata.GetHp( partyID, GETUSER_PARAM.GETUSER_PARAM_NOW ) < 1 ) continue;
				int equExist = userdata.CheckNowEquip( partyID, 230 );
				if ( 0 < equExist ) userdata.AddMp( partyID, 1 );
			}
			total_mp -= _hohaba * 8.0f;
		}

		if ( _hohaba * 1.0f < zombi_mail )
		{
			for ( int partyID=0 ; partyID<4 ; ++partyID )
			{
				if ( !userdata.CheckCharaNowParty( partyID ) ) continue;
				// This effect needs at least 2 HP, so its -1 never brings a member to 0.
				if ( userdata.GetHp( partyID, GETUSER_PARAM.GETUSER_PARAM_NOW ) < 2 ) continue;
				int equExist = userdata.CheckNowEquip( partyID, 139 );
				if ( 0 < equExist )
				{
					userdata.AddHp( partyID, -1 );
					// Plays battle sound 29 for each affected member and changes the light setting
					// only when that member is the control character.
					snd_mngr.sndSePlay( mloop.GetMainScene().GetSeBattleID(), 29, 0 );
					int ContID = mloop.GetMainScene().GetControlCharaID();
					if ( ContID == partyID ) dq_draw.SetCharaLightCtrl( ContID, 0 );
				}
			}
			zombi_mail -= _hohaba * 1.0f;
		}

		if ( _hohaba * 1.0f < total_exp )
		{
			for ( int partyID=0 ; partyID<4 ; ++partyID )
			{
				if ( !userdata.CheckCharaNowParty( partyID ) ) continue;
				if ( userdata.GetHp( partyID, GETUSER_PARAM.GETUSER_PARAM_NOW ) < 1 ) continue;
				int equExist = userdata.CheckNowEquip( partyID, 260 );
				if ( 0 < equExist )
				{
					userdata.AddExp( partyID, 1 );
				}
			}
			total_exp -= _hohaba * 1.0f;
		}
	}

	/// <summary>
	/// These persist between calls and are never reset in the code shown.
	/// </summary>
	private static float total_hp = 0.0f;
	private static float total_mp = 0.0f;
	private static float total_mp_2 = 0.0f;
	private static float zombi_mail = 0.0f;
	private static float total_exp = 0.0f;

	public static void yamabikohue_init(int type)
	{
		yamabiko_prog = 0;
		yamabiko_type = type;
	}

	/// <summary>
	/// yamabikohue_init must run first. The result is 2 once, when playback starts; 1 when it has
	/// ended, BGM is restored and the item-use state is cleared; and 0 on every other frame.
	/// </summary>
	public static int yamabiko_loop( dqCScene scn )
	{
		switch( yamabiko_prog )
		{
		case 0:
			int[] mode_no = { (int)snd_stream_tbl_dq.SND_STREAM_TBL_DQ_ME67, (int)snd_stream_tbl_dq.SND_STREAM_TBL_DQ_ME68, (int)snd_stream_tbl_dq.SND_STREAM_TBL_DQ_ME66 };
			dq_sound.OpenStreamingMe( mode_no[yamabiko_type], false );
			++yamabiko_prog;
			break;
			
		case 1:
			// Once the stream is open, the loop saves the BGM status, fades it out over 1.2
			// seconds, pauses the BGM and environment sound, then starts a 1.4-second wait that
			// stage 2 polls.
			if ( dq_sound.IsOpenStreamingMe() )
			{
				scn.GetActiveBgmStatus( dq_menu.save_bgm_state );
				snd_strm.VolFadeOut( scn, 1.2f );
				scn.PauseBGM();
				scn.StopEnvBGM();
				snd_strm.Wait( 1.2f+0.2f );
				++yamabiko_prog;
			}
			break;
			
		case 2:
			if ( snd_strm.Wait( 1.2f+0.2f ) ) ++yamabiko_prog;
			break;
			
		case 3:
			dq_sound.PlayStreamingMe( true );
			++yamabiko_prog;
			// Type 0 sets 150 and the other types set 395. yamabiko_loop itself never reads the
			// value.
			if ( yamabiko_type == 0 ) yamabiko_me_wait = 150;
			else yamabiko_me_wait = 395;
			return 2;
			
		case 4:
			if ( dq_sound.IsNowPlayingStreamingMe(-1) && snd_strm.BeforeFadeInWait() ) ++yamabiko_prog;
			break;
			
		case 5:
			bool f = false;
			if ( !dq_sound.IsNowPlayingStreamingMe(-1) ) f = true;
			if ( f ) {
				dq_sound.CloseStreamingMe();
				snd_strm.VolFadeIn( scn, 1.2f );
				scn.PlayEnvBGM(0,1.0f);
				scn.SetActiveBgmStatus( dq_menu.save_bgm_state );
				// This path ends the item use itself, so it clears the shared flag and bits.
				now_item_use_bit = 0;
				now_item_use_flag = false;
				return 1;
			}
			break;
		}

		return 0;
	}

	/// <summary>
	/// False when the unit's total skill points are 500 or more.
	/// </summary>
	public static bool CheckSkillUpEnable(int unit_id)
	{
		const int TOTAL_POINT = 500;
		int totalPoint = SkillUtility.GetAllSkillPoint(unit_id);
		if( totalPoint >= TOTAL_POINT )
		{
			return false;
		}
		return true;
	}


	/// <summary>
	/// Finds the inter_code of the last table row with this item and, if it is nonzero, passes it
	/// to the party talk manager in step mode with the control character's position and a range of
	/// 400. It returns silently without a scenario, map name or character.
	/// </summary>
	public static void use_yamabiko_no_fue( int item_no )
	{
		CScenario scenario = dq_main.SaveData.Scenario;
		if ( !scenario ) return;

		string map_name = dq_mapinfo.GetMapName( dq_mapjump.GetNowMapNo());
		if ( map_name == null ) return;

		int interID = 0;
		for ( int i = 0 ; 0 < yamabiko_info[i].bit_no ; ++i )
		{
			if ( yamabiko_info[i].item_no == item_no )
			{
				interID = yamabiko_info[i].inter_code;
			}
		}

		if ( interID != 0 )
		{
			int con = dq_menu.GetCmdEnvInfo().GetScene().GetControlCharaID();
			CharacterType pChara = dq_menu.GetCmdEnvInfo().GetScene().GetCharacter(con);
			if ( !pChara ) return;
			Vector3 pos = pChara.GetPosition();
			CPartyTalkMesManager pPTMMan = ScriptFunc.GetPartyTalkMesMan();
			if ( (bool)pPTMMan ) pPTMMan.SetInterCode( interID, CPartyTalkMesManager.INTER_MODE.INTER_MODE_STEPS, pos, 400.0f );
		}
	}


	/// <summary>
	/// Leaves reserve_boottask null, so InitFieldItemUse and ReserveEventBoot must not run
	/// afterwards unless it is reassigned.
	/// </summary>
	public static void DestroyTest()
	{
		reserve_boottask = null;
	}
}
