/*
 * Keeps one shared BTL_MONSTERTEAM_INFO for a called monster team of up to three members and runs
 * that team through a battle. InitMonsterTeamInfo empties it, and InitCallMonsterTeamInfo fills
 * member ids, scene ids, size, caption and combination bonus. LoadMonsterTeam and BuildMonsterTeam
 * then load the model files and create scene characters; BuildMonsterTeam reads mem_inf, so it
 * needs the call step first. BuildMonsterTeamUnitInfoEx sets the turn budget,
 * SetMonsterTeamBattleCharaInfo registers members as battle characters, and PutMT places them.
 * MonsterTeamStep counts turns down, and DeleteMonsterTeam writes MP and live/dead status back to
 * the member records and frees everything; player characters are set aside and restored around the
 * team's stay.
 */
using Debug = cpp.Debug;
using System;

public static class btl_monsterteam {
	static btl_monsterteam()
	{
		btlMonsterTeamInfo = new BTL_MONSTERTEAM_INFO();
		// Row is party size minus one and column is member index; each value indexes rethis_frame
		// in PutMT. For example, a two-member team uses frames 4 and 7; the -1 cells are never
		// read because i stays below num.
		idx_for_PutMT = new Int32[,]{
			{ 8,-1,-1},
			{ 4, 7,-1},
			{ 0, 8, 3}
			};
	}

	/// <summary>
	/// Member i gets scene id 160+i, so a full team occupies 160, 161 and 162.
	/// </summary>
	public const int SCN_ID_MONSTER_TEAM_TOP = 160;
	public const int SCN_ID_MONSTER_TEAM_NUM = 3;
	/// <summary>
	/// Member uid uses texture block 259+uid, which BuildMonsterTeam deletes before loading that
	/// member's model.
	/// </summary>
	public const int TEXB_MONSTER_TEAM_TOP   = 259;

	public static BTL_MONSTERTEAM_INFO btlMonsterTeamInfo;
	private static int[,] idx_for_PutMT;	// ■配置テーブル。パーティ人数別。

	/// <summary>
	/// Fills a free battle-character slot for one team member and returns it, or returns null when
	/// the monster has no parameters or no slot is free. Stats come from GetMonsterTeamUnitParam,
	/// with the combination bonus applied only for the friend type; the character starts at full HP
	/// and MP.
	/// </summary>
	public static BTL_CHARA_INFO	RegistBattleCharaInfo(CBattleCharaMan btl_chr_man
                            	   ,CMonsterID btl_mons_id 										// モンスターアクセスクラスへのポインタ。
                            	   ,CMonsterParam btl_mons_prm 									// モンスターアクセスクラスへのポインタ。
								   ,Int32 unique_id												// バトルモンスターのID。
								   ,Int32 scene_id 												// バトルモンスターのID。
								   ,GROUP_ID		group_id										// 登録先グループ	 
								   ,Int32 group_list_id											// 登録先グループ内でのID	 
								   ,TEAM_MONS_TYPE_E typ)
	{
		BTL_CHARA_INFO chara_info = btl_chr_man.GetFreeCharaInfo();
		BTL_MONSTER_PARAM	p_mons_param = (btl_mons_prm).GetMonsterParam(unique_id);
		BTL_STS_PARAM sp = null;

		// Both null checks come before Initialize, so a failed call leaves the slot's contents
		// untouched.
		if(p_mons_param == null) {
			return	null;
		}

		if(chara_info == null) {
			return null;
		}

		chara_info.Initialize();
		int round = dq_battle_cond.GetCurrentBattleRound();

		chara_info.unit_id		= unique_id ; 
		chara_info.first_unit_id= unique_id ; 
		chara_info.begin_unit_id= unique_id ; 
		chara_info.scene_id		= (Int16)scene_id ; 
		chara_info.group_id		= group_id ; 
		chara_info.group_list_id= (Int16)group_list_id ; 

		chara_info.mons_dat		= btl_mons_id.GetData(chara_info.unit_id) ;
		chara_info.act_param   	= dq_battle_data.btlActParam.GetBattleActionParam(unique_id) ; 
		chara_info.charadata_bit= 0 ; 
		chara_info.extinction	= false;
		chara_info.is_standby 	= false;	// パーティからの参加待機キャラ・フラグ。
		chara_info.had_been_dead = false; 	// 死んだことがある。
		chara_info.appear_round = round ;   // 出現ターン 
		chara_info.dead_round   = 0 ; 		// 死亡ターン 
		
		sp = chara_info.sts_param ; 

		// Six entries, one per combination-bonus slot; for non-friend types they stay zero, so no
		// bonus is added.
		Int32[] combi_bonus = new int[6];
		for(int i=0; i<combi_bonus.Length; i++) {
			combi_bonus[i] = 0;
		}
		if(typ == TEAM_MONS_TYPE_E.TEAM_MONS_TYPE_FRIEND) {
			
			// In a battle-load fight for the player's own party, the bonus is worked out afresh
			// from that saved team's members; otherwise it is copied from the shared info filled
			// by InitCallMonsterTeamInfo.
			if(dq_battle_cond.btlConditionMan.IsInBattleLoad()
			&& dq_battle_cond.btlConditionMan.BattleLoadInMyParty()) {
				Int32 tid = dq_battle_cond.btlConditionMan.GetBattleLoadTeamID();
				Int32[] member_uid = new int[3];
				Int32 num = dq_main.SaveData.MonsterTeam.GetPartyInfo(tid, member_uid);
				bool bl = mons_tech.MonsterTech.GetCombiBonus( member_uid, num, combi_bonus );

			} else {
				BTL_MONSTERTEAM_INFO mt_info = btl_monsterteam.GetMTInfo();
				for(Int32 i=0; i<mt_info.combi_bonus.Length; i++) {
					combi_bonus[i] = mt_info.combi_bonus[i];
				}
			}
		}
		
		BTL_MONSTER_BASIC_STS mster_stPtr = btl_monsterteam.GetMonsterTeamUnitParam(unique_id,combi_bonus,typ);
		
		sp.level	= p_mons_param.level ; 
		sp.hp[0]	= mster_stPtr.hp; 	// 最大ＨＰ
		sp.mp[0]	= mster_stPtr.mp; 	// 最大ＭＰ
		sp.agility[0]= mster_stPtr.agility ;
		sp.tikara[0]	= mster_stPtr.power; 	// ちから   
		// The single power value feeds both tikara and power, and defence feeds both stamina and
		// defence.
		sp.power[0]	= mster_stPtr.power; 	// 物理攻撃力
		sp.stamina[0]= mster_stPtr.defence ;
		sp.defence[0]= mster_stPtr.defence ; 	// 物理防御力	

		// ためには仲間のモンスター専用
		sp.tame_level	= 0;
		sp.tame_before = 0;		// ---- ためのレベル
		sp.tame_count	= 0;
		sp.tame_total 	= 0;

		sp.current_id	= unique_id ; 
		sp.p_current_param = p_mons_param ;

		sp.exp          = dq_battle.AdjustMonsterParam(p_mons_param.exp);
		sp.gold         = dq_battle.AdjustMonsterParam(p_mons_param.gold);

		// ★０以下のＨＰで作成されたキャラはＨＰ１になる。
		if ((sp.hp[0])<1){
			sp.hp[0] = 1; 		// ＨＰは１以下にならない。
		}

		// Index 0 holds the maximum and index 1 the current value; copying max into current starts
		// every stat at full.
		sp.hp[1] = sp.hp[0] ; 			// 全回復
		sp.mp[1] = sp.mp[0] ; 			// 全回復

		sp.agility[1] = sp.agility[0];
		sp.tikara[1]	  = sp.tikara[0]; 	// ちから   
		sp.power[1] = sp.power[0] ; 	// 攻撃力  
		sp.stamina[1] = sp.stamina[0] ;	/* 守り */
		sp.defence[1] = sp.defence[0] ;

		sp.is_extended_range_of_attack	= false; 
		sp.is_equipped_shield			= false;
		sp.agility_mod		= 0;
		sp.defence_mod		= 0;

		chara_info.SetInitialState();	

		return	chara_info;
	}

	public static BTL_MONSTERTEAM_INFO	GetMTInfo()
	{
		return  btlMonsterTeamInfo;
	}

	/// <summary>
	/// Battle-road mode always counts as enabled; otherwise a team needs rest_turn and team_id of 0
	/// or more and at least one unit, all of which fail right after InitMonsterTeamInfo (-1, -1,
	/// 0).
	/// </summary>
	public static bool	IsMonsterTeamEnable()
	{
		if(dq_battle.btlMainInfo.btl_mode==DQ_BATTLE_MODE.BATTLEROAD) return true;
		BTL_MONSTERTEAM_INFO mt_info = GetMTInfo();
		if(mt_info.rest_turn<0) return false;
		if(mt_info.team_id < 0) return false;
		if(mt_info.unit_num == 0) return false;

		return true;
	}

	public static Int32 GetCurrentTeamID()
	{
		BTL_MONSTERTEAM_INFO mt_info = GetMTInfo();
		return mt_info.team_id;
	}

	public static string GetCurrentTeamCaption()
	{
		BTL_MONSTERTEAM_INFO mt_info = GetMTInfo();
		return mt_info.team_caption;
	}

	public static float	GetMonsterTeamHeight()
	{
		return  btlMonsterTeamInfo.team_height;
	}
	
	public static float	GetMonsterTeamWidth()
	{
		return  btlMonsterTeamInfo.team_width;
	}

	/// <summary>
	/// Resets the shared info to "no team" and always returns 0. The first five bonus slots get the
	/// type-1 none value and the sixth the type-2 none value, matching the 5+1 split in mons_tech.
	/// </summary>
	public static	Int32	InitMonsterTeamInfo() 
	{
		BTL_MONSTERTEAM_INFO mt_info = GetMTInfo();
		for(Int32 i=0; i<SCN_ID_MONSTER_TEAM_NUM; i++) {
			mt_info.monster_stack[i].Init();
			mt_info.ext_inf		[i] = null;
			mt_info.mem_inf		[i] = null;
			mt_info.unique_id	[i] = -1;
			mt_info.scene_id	[i] = -1;
			mt_info.scene_id_blur[i] = -1;
		}
		mt_info.team_id			= -1;
		mt_info.rest_turn		= -1;
		mt_info.unit_num		= 0;
		mt_info.pc_num			= 0;
		mt_info.team_caption	= null;

		for(Int32 i=0; i<6; i++) {
			if(i<5) {
				mt_info.combi_bonus[i] = mons_tech.TM_COMBIBONUS_T1_NONE;
			} else {
				mt_info.combi_bonus[i] = mons_tech.TM_COMBIBONUS_T2_NONE;
			}
		}

		return	0;
	}

	public static	Int32	InitCallMonsterTeamInfo(int team_id
								   ,CMonsterTeamData team_dat
								   ,CMonsterTeamInfoEx ex_dat
								   ,CMonsterID monster_dat) 
	{
		BTL_MONSTERTEAM_INFO mt_info = GetMTInfo();
		
		CMonsterTeamData	team_inf					  = team_dat;
		Int32[] 			ref_par_unique_id = new int[3];
	
		mt_info.team_id   = team_id;
	
		// GetPartyInfo writes up to three member ids into the array and returns how many it wrote.
		mt_info.unit_num  = (team_inf).GetPartyInfo(team_id ,ref_par_unique_id );
		
		for(Int32 i=0; i<SCN_ID_MONSTER_TEAM_NUM; i++) {
			if(i<mt_info.unit_num) {
				Int32 unique_id = ref_par_unique_id[i];
				mt_info.unique_id[i] = unique_id;
				mt_info.mem_inf[i]   = team_inf.GetTeamMateInfo(unique_id);
				mt_info.scene_id[i]  = btl_monsterteam.SCN_ID_MONSTER_TEAM_TOP+i;
								
			} else {
				mt_info.unique_id[i] = -1;
				mt_info.scene_id[i]  = -1;
			}
		}
		float	whole_width   = 0.0f;
		float	whole_height  = 0.0f;
		
		// The team's footprint uses the widest and tallest member: width is widest×2×count×1.2,
		// height is tallest×2. For example, widest 20 with three members gives 20×2×3×1.2 = 144.
		for(Int32 i=0; i<mt_info.unit_num; i++) {
			MONSTER_DATA monster_dat_element = (monster_dat).GetData(mt_info.unique_id[i]);
			if(whole_width < monster_dat_element.width)
			{
				whole_width = monster_dat_element.width;
			}
			if(whole_height < monster_dat_element.height)
			{
				whole_height = monster_dat_element.height;
			}
		}
		mt_info.team_width = whole_width*2 * mt_info.unit_num * 1.2f;
		mt_info.team_height = whole_height*2;
		{
			// Only the first num ids are copied; the remaining slots stay 0 instead of the -1 held
			// in the shared array.
			Int32[]	u_id = new int[3];
			Int32 	num = mt_info.unit_num;
			for(Int32 i=0; i<num; i++) {
				u_id[i] = mt_info.unique_id[i];
			}

			mt_info.team_caption = mons_tech.MonsterTech.GetTeamCaption(u_id, num);
			mons_tech.MonsterTech.GetCombiBonus(u_id, num, mt_info.combi_bonus);
		}

		return	0;
		}

	/// <summary>
	/// Queues background loads for each distinct model of the team into read_stack. Members whose
	/// CHR file name matches an earlier member's are skipped, and each new model adds its CHR and
	/// blur file names, so at most six files are read.
	/// </summary>
	public static void	LoadMonsterTeam(mgCStack read_stack,CMonsterID mons_id) 
	{
		BTL_MONSTERTEAM_INFO mt_info = GetMTInfo();

		MONSTER_DATA[]	mons_dat = new MONSTER_DATA[3];
		Int32[]			field_no = new int[3];
		Int32	num  = mt_info.unit_num;
		Int32	pos  = 0;
		string		[]	file_name = new string[ 6 ];
		Int32	size;
		string	path;

		for(Int32 i=0; i<num; i++) {
			field_no[i]  = mt_info.unique_id[i];
			mons_dat[i]  = mons_id.GetData(field_no[i]) ;
		}
		
		for(Int32 i=0; i<num; i++) {
			Int32	j=0;
			for(; j<i; j++) {
				// C# string == compares contents, so two members using the same model file count
				// as one.
				if(	mons_dat[i].szCHRFileName==mons_dat[j].szCHRFileName) {
					break ;
				}	
			}
			
			if(i==j) {
				file_name[pos++] = mons_dat[i].szCHRFileName;	// MDE
				file_name[pos++] = mons_dat[i].szBlurFileName;	// FAR
			}
		}
		
		// Each file is read at the stack's current address, then the stack is advanced by
		// (size>>4)+1 units and aligned to 64, so the next file starts after it. For example, a
		// file of 100 bytes advances 7 units.
		for(Int32 i=0; i<pos; i++) {
			path = btl_file.GetCharacterDirFixPath(file_name[i]) ; 
			FileBytePtr    srcBytePtr = (FileBytePtr)read_stack.GetAddress();
			file.LoadFileBG(path, ref srcBytePtr, out size);
			read_stack.Alloc((size>>4)+1);
			read_stack.Align64();
		}


	}

	/// <summary>
	/// Creates a scene character for each member from the background-loaded CHR file, loading each
	/// distinct model once and copying it for repeated models. It then sets the motion, live/dead
	/// activity and monster type from the saved member status.
	/// </summary>
	public static void  BuildMonsterTeam(dqCScene scene,mgCStack stack,CMonsterID mons_id) 
	{
		mgCTextureManager tex_man = mglib.mgGetTextureManager();
		BTL_MONSTERTEAM_INFO mt_info = GetMTInfo();

		MONSTER_DATA[]	mons_dat	= new MONSTER_DATA[3];
		Int32[]			field_no	= new int[3];
		Int32[]			scn_id	    = new int[3];
		string		file_path;
		BG_READ_INFO	binfo;
		Int32 tex_id;
		CCharacter2 ch;
		Int32	uid;	// unique_id
		
		mgCStack stack_model = stack ; 
		mgCStack model_work = new mgCStack() ; 
		Int32	count = 0;		// work
		stack_model.Clear() ; 
		for(uid=0; uid<mt_info.unit_num; uid++) {
			field_no[uid]  = mt_info.unique_id[uid] ;
			scn_id  [uid]  = mt_info.scene_id[uid] ;
			
			mons_dat[uid]  = mons_id.GetData(field_no[uid]) ;
			file_path = btl_file.GetCharacterDirFixPath(mons_dat[uid].szCHRFileName) ; 
			
			// A member whose file was not read in the background gets no scene character here.
			if((binfo = @file.GetReadBGFile(file_path))==null) {
				continue ;
			}
				
			Int32	earlier=0;	// work
			for(; earlier<uid; earlier++) {
				if(mons_dat[uid] == null) {
					continue ;
				}
				if(mons_dat[uid].szCHRFileName == mons_dat[earlier].szCHRFileName) {
					break ;
				}
			}
				
			if(earlier==uid) {
				count++;
				// count counts distinct models only. On the third, the images of scene characters
				// 2 and 3 are freed and allocation switches to a fixed-size buffer over dress
				// stack 2, because the default stack is already used by the first two models.
				if(count == 3) {
					CCharacter2	bodyPtr0 = scene.GetCharacter(2)	;
					CCharacter2	bodyPtr1 = scene.GetCharacter(3)	;

					if(bodyPtr0 != null) {
						bodyPtr0.DeleteImage(0);
						btl_pcinfo.btlPCInfo[2].SetDelSkinFlag(true) ;
					}
					if(bodyPtr1 != null) {
						bodyPtr1.DeleteImage(0);
						btl_pcinfo.btlPCInfo[3].SetDelSkinFlag(true) ;
					}
					
					stack_model = dq_mainchara.GetDressStack( 2 );
					stack_model.Clear() ; 
					
					model_work.SetBuffer(stack_model.GetAddress(),0x1900) ; // 0x1900 == 1024 * 25
					stack_model = model_work ; 
				}

				// Any earlier texture block for this slot is dropped so the new model's textures
				// can take it.
				tex_id= TEXB_MONSTER_TEAM_TOP + uid ; 
				tex_man.DeleteBlock(tex_id) ; 
							
				scene.DeleteChara(scn_id[uid]) ; 

				ch = mg_memory.NEW<CCharacter2>(stack_model);	// .comは別の場所でMDEに使われてるかもしれないので確保して捨てる部分で消費
				ch.Initialize(true);
				ch.SetEffectMngr(mloop.GetEffectManager());
				ch.SetSeLoopMan(scene.GetLoopSeMngr());
								
				btl_cmn.sLoadInfo.Init() ;
				btl_cmn.sLoadInfo.pack         = binfo.GetFileBytePtr() ; // .com.gz
				btl_cmn.sLoadInfo.info	       = mloop._chara_build_cfgname ;
				btl_cmn.sLoadInfo.model_stack  = stack_model ;
				btl_cmn.sLoadInfo.motion_stack = stack_model ;
				btl_cmn.sLoadInfo.ol_flag      = true;
				btl_cmn.sLoadInfo.ol_flag      = true; 

				// ■テクスチャ名リダイレクション
				tex_man.TextureNameCat("ptmons");
					
				ch.LoadChrFile(btl_cmn.sLoadInfo);

				// ■テクスチャ名リダイレクション解除
				tex_man.TextureNameCat(null);
					
				scene.SetCharaConfig(ch);

				// ■テクスチャ名リダイレクション解除
				tex_man.TextureNameCat(null); 
						
				// The character is first assigned as an NPC; its type becomes MONSTER at the end
				// of the loop.
				scene.AssignChara(scn_id[uid], ch, null);
				scene.SetStatus(SCNID.CHARA, scn_id[uid], SCN_ST.LOAD | SCN_ST.ACTIVE | SCN_ST.ASSIGN);
				scene.SetType(SCNID.CHARA, scn_id[uid], SCN_TYPE.NPC);
				scene.ResetActive(SCNID.CHARA, scn_id[uid]);

				// サウンド
				// RegistBattleCharaInfo でサウンドを登録できないので他にやる場所が見つからない
				SND_ID basic_snd_id = btl_ext_func.SndTranslate(SND_PORT.ENEMY, binfo.adr, false);
				if(basic_snd_id != snd_def.SND_ERROR) {
					CCharacter2 cc = scene.GetCharacter(scn_id[uid]);
					if(cc != null) {
						cc.SetSoundID(basic_snd_id);
					}
				}
				ch.SetExSoundID( dq_battle.btlMainInfo.BasicSndID );


			} else {	// 複数パーティ対応
			
				// earlier is the index of the first member sharing this model, and its already
				// built character is copied into this member's scene id.
				Int32	s_id	 = scn_id [earlier] ; 
				Int32	t_id	 = scn_id [uid] ; 
				scene.CopyChara(t_id, s_id, stack_model) ; 

			}
			
			if(binfo!=null) {
				// The motion info is keyed by the member's unique id and later removed by
				// DeleteMonsterTeam.
				btl_motinfo.btlMotInfoMan.SetFromBGInfo(field_no[uid],(BytePtr)binfo.adr);	//# MDEバイナリにSEのIDが記録されている
																		
			}

			ch = scene.GetCharacter(scn_id[uid]) ; 
			if(null != ch) {
				ch.SetMotion("立ち",MTN.NO_INT);
			}

			// mem_inf must already be set by InitCallMonsterTeamInfo. Dead members stay in the
			// scene but inactive, and alive is updated only if a battle character already exists
			// for the scene id.
			if(mt_info.mem_inf[uid].status==user_monsteam.MOSMEMBER_STATUS.LIVE) {
				scene.SetActive(SCNID.CHARA, scn_id[uid]);
				BTL_CHARA_INFO cp = dq_battle.btlChrMan.GetCharaInfoPtrScene(scn_id[uid]) ;
				if (cp!=null){
					cp.alive = true;
				}
							
			} else {
				scene.ResetActive(SCNID.CHARA, scn_id[uid]);
				BTL_CHARA_INFO cp = dq_battle.btlChrMan.GetCharaInfoPtrScene(scn_id[uid]) ;
							
				if (cp!=null)	cp.alive = false;
				
			}

			scene.SetStatus(SCNID.CHARA, scn_id[uid], SCN_ST.LOAD | SCN_ST.ACTIVE | SCN_ST.ASSIGN);
			scene.SetType(SCNID.CHARA, scn_id[uid], SCN_TYPE.MONSTER);
       		

		}
	}

	// 行動データを生成する都合で２回に分かれた気がする
	public static void BuildMonsterTeamUnitInfoEx(CMonsterTeamInfoEx btl_monster_team_info_ex) 
	{
		// Attaches each member's extended team info and sets rest_turn from the members' round
		// count; allowed_turn keeps the starting value so MonsterTeamFirstTurn can detect the
		// first step.
		BTL_MONSTERTEAM_INFO mt_info = GetMTInfo();
		CMonsterTeamInfoEx mt_info_ex = btl_monster_team_info_ex;
		for(Int32 i=0 ; i<mt_info.unit_num ; i++ ) {
			mt_info.ext_inf[i]   = mt_info_ex.GetBattleMonsterTeamInfoEx(mt_info.unique_id[i]) ;
		}

		mt_info.rest_turn = mons_tech.MonsterTech.GetRoundCount(mt_info.unique_id, mt_info.unit_num);
		mt_info.allowed_turn = mt_info.rest_turn;	// gattaiで延長される変数
		BattleDebug.Log(string.Format("btl_monsterteam : MonsterTeamTurn = {0}\n",mt_info.rest_turn));
	}

	/// <summary>
	/// Places the team's characters in one of two ways. When rethis is 0, members stand in a row
	/// centred on the view and rotated by field_angle. Otherwise each member follows a coordinate
	/// frame picked through idx_for_PutMT.
	/// </summary>
	public static void	PutMT(dqCScene scene) 
	{
		BTL_MONSTERTEAM_INFO mt_info = GetMTInfo();
		Int32 num = mt_info.unit_num;
		
		float rad = dq_battle.btlMainInfo.field_angle;
		if(dq_battle.btlMainInfo.rethis==0){
			
			// センターとなる一覧を作る
			
			float	tmp_width = 0.0f;
			float	w_width   = 0.0f;
			for(Int32 i=0; i<num; i++) {
				float	this_width;
				this_width		= btl_ext_func.GetBtlChrWidth(scene,mt_info.scene_id[i]);
				tmp_width		+= this_width;
				
				if(w_width < this_width)
				{
					w_width = this_width;
				}
			}

			// Each slot is as wide as the widest member, but never narrower than 30.
			if(w_width < 30)
			{
				w_width = 30;
			}
			tmp_width = w_width * num;

			float							ftmp;
			UnityEngine.Matrix4x4			m;
			
			// The first slot's centre is half the row width left of the origin plus half a slot.
			// For example, three members of width 40 give -60+20 = -40, then 0 and 40, all at z
			// -100 before rotation.
			ftmp = -tmp_width / 2 + w_width /2;
			
			mg_calc.mgRotMatrixY(out m, rad);
			
			// カメラビューの中央が原点になるように位置を変更だお
			for(Int32 i=0; i<num; i++) {
				Int32	scn_id	 = mt_info.scene_id[i]; 
				BTL_CHARA_INFO		cinf = dq_battle.btlChrMan.GetCharaInfoPtrScene(scn_id);
				CCharacter2		chptr= scene.GetCharacter(scn_id);
				
				UnityEngine.Vector3	t_vec = new UnityEngine.Vector3(ftmp,0,-100);
				
				if(null == cinf || null == chptr) continue;

				mg_calc.mgApplyMatrixW0(out t_vec,m,t_vec);
				// キャラクター位置情報
				cinf.SetBasePos(t_vec);	
				cinf.SetBaseRot(rad);

				// キャラクターの３Ｄオブジェクトの位置情報
				chptr.SetPosition(t_vec);
				chptr.SetRotation(0.0f, rad, 0.0f);	// カメラの向きに合わせる
				
				if(i<num-1) {
					ftmp += w_width;
				} 
			}
		} else {
		
			for(Int32 i=0; i<num; i++) {
				Int32	scn_id 		= mt_info.scene_id[i]; 
				BTL_CHARA_INFO		cinf 	= dq_battle.btlChrMan.GetCharaInfoPtrScene(scn_id);
				CCharacter2		chptr	= scene.GetCharacter(scn_id);
				
				if(null == cinf || null == chptr) continue;

				// キャラクター位置情報
				cinf.SetBaseRot(rad);
				
				// キャラクターの３Ｄオブジェクトの位置情報
				chptr.SetRotation(0.0f, rad, 0.0f);	// カメラの向きに合わせる

				// ■座標フレームをセット
				cinf.pfrm_on = dq_battle.btlMainInfo.rethis_frame[ idx_for_PutMT[num-1,i] ] ; 
				
				if(cinf.pfrm_on == null) continue;	// ある特殊なケースに来ます

				DQ8Transform chTransform = cinf.pfrm_on;
				
				if(chptr.unityCharacter) 
				{
					// A Compliance2 component with no target is added to the character's game
					// object, with position, rotation and scale following enabled and no offsets.
					Compliance2 pCom = chptr.unityCharacter.gameObject.AddComponent<Compliance2>();
					if(pCom)
					{
						pCom.target = null;
						pCom.affectPosition = true;
						pCom.affectRotation = true;
						pCom.affectScale = true;
						pCom.offsetPosition = UnityEngine.Vector3.zero;
						pCom.offsetRotation = UnityEngine.Quaternion.identity;
						pCom.thisDestroyIfCutReference = false;
					}
				}
				
				// ■キャラクターの現在座標をセット
				UnityEngine.Vector3	t_vec = DQ8Transform.SafelyGetPosition( chTransform ) ; 
			
				cinf.SetBasePos(t_vec);	
				chptr.SetPosition(t_vec);
			}

		}
	}


	/// <summary>
	/// Asserts and always returns null.
	/// </summary>
	public static	MONSTER_TEAM_INFO_EX	SearchMonsterTeamUnitInfoEx(BytePtr buf, Int32 id)
	{
		// 現在未使用との予測が外れた！？
		Debug.AssertMsg(false, "未使用との予測が外れた！？");
		return  null;

	}

	// パーティキャラの情報を戦っていたパーティの情報に書き換える。
	public static	void	SetMonsterTeamBattleCharaInfo(CBattleCharaMan btl_chr_man
								  ,CMonsterID btl_mons_id 	// モンスターアクセスクラスへのポインタ。
                             	  ,CMonsterParam btl_mons_prm	// モンスターアクセスクラスへのポインタ。
							      ,bool delete_player)
	{
		// Registers every team member as an NPC-group battle character, using the member index as
		// its list id. It then carries over state from the saved member record: a dead member's
		// current HP is 0, and current MP comes from the record, capped at the new maximum.
		BTL_MONSTERTEAM_INFO mt_info = GetMTInfo();

		BTL_CHARA_INFO[] btl_chr_pc_inf_dat = new BTL_CHARA_INFO[32];

		{	// コールモンスターを開始したコールチームのIDのモンスター配置セット
			battle_cmd.DQCmdBattleMan.NowCallingTeam(mt_info.team_id);
		}
	
		Int32 	pc_num = btl_chr_man.ChooseGroup(GROUP_ID.HEROES,btl_chr_pc_inf_dat,32, true);
		// ★pc_numはシーンIDではない。

		for(Int32 f_scn_id = 0 ; f_scn_id < mt_info.unit_num; f_scn_id ++)
		{
			BTL_CHARA_INFO	chara_info; 			// バトルキャラクタ情報管理構造体へのポインタ。

			chara_info = RegistBattleCharaInfo(btl_chr_man
										,(btl_mons_id)
										,(btl_mons_prm)
										,mt_info.unique_id[f_scn_id]
										,mt_info.scene_id[f_scn_id]
										,GROUP_ID.NPC
										,f_scn_id
										,TEAM_MONS_TYPE_E.TEAM_MONS_TYPE_FRIEND);
			if(chara_info == null) {
				continue;
			}
			// パーティ情報のターンは進んでいるので倒されている可能性もある
			if(mt_info.mem_inf[f_scn_id].status == user_monsteam.MOSMEMBER_STATUS.DEAD) {
				chara_info.sts_param.hp[1]	= 0 ;
			}
			// mpは最大値がわからないのでそのまま入れる
			chara_info.sts_param.mp[1] = (Int16)mt_info.mem_inf[f_scn_id].mp;	// 現在ＭＰ
			if(chara_info.sts_param.mp[1] > chara_info.sts_param.mp[0]) {
				chara_info.sts_param.mp[1] = chara_info.sts_param.mp[0];
			}
		}
	}

	
	public static void	SavePlayersInfoToMonsterTeamInfo(CBattleCharaMan btl_chr_man, bool delete_player) 
	{
		// Sets aside up to four hero characters while the team fights. With delete_player their
		// info is copied into pc_inf and their slots cleared; otherwise they stay as standby and
		// only their scene ids are kept. DeleteMonsterTeam_Re_RegistPlayersInfo undoes either
		// form.
		BTL_MONSTERTEAM_INFO mt_info = GetMTInfo();

		BTL_CHARA_INFO[] btl_chr_pc_inf_dat = new BTL_CHARA_INFO[32];
		Int32 	pc_num = btl_chr_man.ChooseGroup(GROUP_ID.HEROES,btl_chr_pc_inf_dat,32, true);
		Int32	i = 0;
		for(i=0; i<pc_num; i++) {
			if(i>=4) break;
			if(delete_player) {
				mt_info.pc_inf[i].Copy(btl_chr_pc_inf_dat[i]);
				btl_chr_pc_inf_dat[i].ClearUnitInfo();
			} else {
				btl_chr_pc_inf_dat[i].is_standby = true;
				mt_info.pc_scene_id[i] = btl_chr_pc_inf_dat[i].scene_id;
			}

		}
		// pc_num becomes the number actually handled, never more than 4.
		mt_info.pc_num = pc_num = i;
		mt_info.player_deleted	= delete_player;
	}

	//店員ちあき爆弾の場合、パーティに参加してないのに誰にも消されないで残っている
	// ここではモンスターチームに死んで合流したはずのちあきを消す。
	public static void	DeleteChagosuInfoForMonsterTeamInfo(CBattleCharaMan btl_chr_man) 
	{
		// Clears the battle character of unit 901, if one is found.
		if((bool)btl_chr_man)
		{
			BTL_CHARA_INFO chptr = btl_chr_man.SearchUnit(901, true, false);
			if((bool)chptr)
			{
				chptr.ClearUnitInfo();
			}
		}
	}

	/// <summary>
	/// Builds a member's base stats for the player-side level and adds the combination bonus. The
	/// level is one more than what GetLevel reports for unit parameter 0, or 1 when that is
	/// missing. Returns null when the member has no extended team info.
	/// </summary>
	public static BTL_MONSTER_BASIC_STS GetMonsterTeamUnitParam(Int32 unique_id, Int32[] combi_bonus, TEAM_MONS_TYPE_E typ) 
	{
		CUserData	user_data					= dq_main.SaveData.UserData;
		DQ_PERSON_STATUS_PARAM	p_unit_status_param	= user_data.GetUnitParamCharaID(0);
	
		Int32 level = 1;
		if(p_unit_status_param != null) {
			level = p_unit_status_param.GetLevel() + 1 ;
		}
		
		MONSTER_TEAM_INFO_EX ex = dq_battle_data.btlMonsterTeamInfoEx.GetBattleMonsterTeamInfoEx(unique_id);
		if((bool)ex) {
			BTL_MONSTER_BASIC_STS sp = ex.GetStsParam(level, (Int32)typ);
		
			Int32	tmp_hp		= sp.hp;
			Int32	tmp_mp		= sp.mp;
			Int32	tmp_power	= sp.power;
			Int32	tmp_stamina	= sp.defence;
			Int32	tmp_agility	= sp.agility;
			Int32	tmp = 0;
			
			// AddCombiBonus changes the values through ref; MP and agility are then narrowed to
			// Int16 when written back.
			mons_tech.MonsterTech.AddCombiBonus(combi_bonus
							,ref tmp_hp
							,ref tmp_mp
							,ref tmp_power
							,ref tmp_stamina
							,ref tmp_agility
							,ref tmp);
			sp.hp		= tmp_hp;
			sp.mp		= (Int16)tmp_mp;
			sp.power	= tmp_power;
			sp.defence	= tmp_stamina;
			sp.agility	= (Int16)tmp_agility;

			return  sp ;
		}
		return  null ;
	}

	//----- メンバー管理 -----

	public static	Int32 MonsterTeamStep()
	{
		BTL_MONSTERTEAM_INFO mt_info = GetMTInfo();
		
		// Returns the count after decrementing, so the first call on a team of 5 turns returns 4.
		mt_info.rest_turn--;
		return mt_info.rest_turn ; 
	}

	public static bool	MonsterTeamFirstTurn()
	{
		BTL_MONSTERTEAM_INFO mt_info = GetMTInfo();
		// True only right after the first MonsterTeamStep. For example, allowed_turn 5 and
		// rest_turn 4 gives true.
		if(mt_info.rest_turn+1 == mt_info.allowed_turn)
			return true;
		return false;
	}

	public static	void	MonsterTeamResetTurnForGattai()
	{
		BTL_MONSTERTEAM_INFO mt_info = GetMTInfo();
		// Adds turns so exactly three remain, while keeping allowed minus rest equal to the turns
		// already used. For example, allowed 5 and rest 2 (3 used) becomes allowed 6 and rest 3,
		// which keeps MonsterTeamFirstTurn consistent.
		mt_info.allowed_turn = mt_info.allowed_turn - mt_info.rest_turn + 3;
		mt_info.rest_turn  = 3 ; 

	}

	//モンス－チ－ムの削除	// システムから呼ばれている気がする
	public static void	DeleteMonsterTeam(dqCScene scene, CBattleCharaMan btl_chr_man) 
	{	// 終了直前に呼ぶ準備処理、グダグダ

		// Removes the team at the end of its stay. Scene characters, sound banks and status
		// effects go first; battle-character info is then looked up by scene id to write MP and
		// status back to the member records before the units are cleared.
		BTL_MONSTERTEAM_INFO mt_info = GetMTInfo();
	
		BTL_CHARA_INFO[] btl_chr_mt_inf_dat = new BTL_CHARA_INFO[SCN_ID_MONSTER_TEAM_NUM];
		CCharacter2 cp;
		
		for(Int32 i=0; i<mt_info.unit_num; i++) {
			cp = scene.GetCharacter(mt_info.scene_id[i]);
			if((bool)cp){
				snd_mngr.sndDeleteBank(cp.GetSoundID()) ;
			}

			if(dq_battle.StatusInfoEffectMan != null)
			{
				dq_battle.StatusInfoEffectMan.SetStatusEffectScene(mt_info.scene_id[i], 0, ACTION_SUBSTATUS_E.NULL);
				dq_battle.StatusInfoEffectMan.DeleteEffectInfo(mt_info.scene_id[i]);
			}

			scene.DeleteChara(mt_info.scene_id[i]);
		}
	
		for(Int32 i=0; i<mt_info.unit_num; i++) {
			btl_chr_mt_inf_dat[i] = btl_chr_man.GetCharaInfoPtrScene(mt_info.scene_id[i]);
		}
		
		// パーティの誰かが「最後の切り札というなの」チアキ爆弾を使っていたら、
		// パーティの誰かに戦闘中の状態を反映してではなく、瀕死と傷魂を入れる
		bool	first		= false;
		bool	is_severe	= false;
		// Stops at the first member with unit id 894, 895 or 897. Whether that unit's HP is 0 or
		// less decides the status of every member below.
		for(Int32 i=0; i<mt_info.unit_num; i++) {
			if(btl_chr_mt_inf_dat[i] == null ) continue ;
			if(btl_chr_mt_inf_dat[i].unit_id == 894 		// チアキアあんなの10万ボルト
			|| btl_chr_mt_inf_dat[i].unit_id == 895 		// チアキアこんなの10万ボルト
			|| btl_chr_mt_inf_dat[i].unit_id == 897 ) {		// チアキアもっと10万ボルト
				first = true;
				if(btl_chr_mt_inf_dat[i].GetHp() <= 0) {	// チアキア死んでたら、傷魂と瀕死
					is_severe = true;
				}
				break ;
			}
		}

		for(Int32 i=0; i<mt_info.unit_num; i++) {
			if(btl_chr_mt_inf_dat[i] == null ) continue ;

			if(mt_info.mem_inf[i]==null) continue;

			// In that case every member gets its maximum MP and the shared status, ignoring its
			// own HP; otherwise each keeps its current MP and is live only with current HP above
			// 0.
			if(first ) {
				mt_info.mem_inf[i].mp		= btl_chr_mt_inf_dat[i].sts_param.mp[0];
				mt_info.mem_inf[i].status	= is_severe ? user_monsteam.MOSMEMBER_STATUS.DEAD : user_monsteam.MOSMEMBER_STATUS.LIVE;
			} else {
				mt_info.mem_inf[i].mp		= btl_chr_mt_inf_dat[i].sts_param.mp[1];
				mt_info.mem_inf[i].status	= (btl_chr_mt_inf_dat[i].sts_param.hp[1] > 0) ? user_monsteam.MOSMEMBER_STATUS.LIVE : user_monsteam.MOSMEMBER_STATUS.DEAD;
			}
		}

		for(Int32 i=0; i<mt_info.unit_num; i++) {
			if( btl_chr_mt_inf_dat[i] == null ) continue ;
			if( btl_chr_mt_inf_dat[i].seq == null ) continue ; 

			CScan eohMother = btl_chr_mt_inf_dat[i].seq.mEohMother;
			if( eohMother != null ) {
				// The scan is re-initialised with the scene id before the sequence is cleared and
				// dropped.
				eohMother.Init(btl_chr_mt_inf_dat[i].scene_id);
			}

			btl_chr_mt_inf_dat[i].seq.Clear() ;
			btl_chr_mt_inf_dat[i].seq = null;
		}

		for(Int32 i=0; i<mt_info.unit_num; i++) {
			if(btl_chr_mt_inf_dat[i]==null) continue;
		
			btl_chr_mt_inf_dat[i].ClearUnitInfo() ;
		}

		//パーティアサインのモーション情報削除
		for(Int32 i=0;i<mt_info.unit_num;i++)
		{
			if(btl_motinfo.btlMotInfoMan != null)
			{
				btl_motinfo.btlMotInfoMan.Delete(mt_info.unique_id[i]);
			}
		}

		for(Int32 i=0; i<SCN_ID_MONSTER_TEAM_NUM; i++) {
			mt_info.monster_stack[i].Init();
			mt_info.ext_inf		[i] = null;
			mt_info.mem_inf		[i] = null;
			mt_info.unique_id	[i] = -1;
			mt_info.scene_id	[i] = -1;
			mt_info.scene_id_blur[i] = -1;
		}
		// rest_turn -1 and unit_num 0 make IsMonsterTeamEnable false outside battle-road mode;
		// team_id is left as it was.
		mt_info.unit_num  = 0;
		mt_info.rest_turn = -1;

		cp = scene.GetCharacter(0) ; 
		dq_mainchara.DeleteExtCharaData(cp,DEF_DQ_MOTID.DQ_MOTID_BTL_CMN) ; 
	}

	// 現在のキャラクター情報を情報をモンスターチーム情報へバックアップする
	public static void	SaveMonsterTeamMemberInfo(BTL_CHARA_INFO inf, bool delete_info=true)
	{
		// Writes one member's current MP and live/dead status back into the shared member record,
		// matching by scene id and stopping at the first match. With delete_info the unit's
		// sequence and slot are also cleared.
		if( !(bool)inf ) return;

		BTL_MONSTERTEAM_INFO mt_info = GetMTInfo() ; 

		for(Int32 i=0;i<mt_info.unit_num;i++) {
			if(mt_info.scene_id[i]==inf.scene_id) {
				mt_info.mem_inf[i].mp 		= inf.sts_param.mp[1];
				mt_info.mem_inf[i].status 	= (inf.sts_param.hp[1] > 0) ? user_monsteam.MOSMEMBER_STATUS.LIVE : user_monsteam.MOSMEMBER_STATUS.DEAD;
				if(delete_info) {
					if(inf.seq != null) {
						CScan eohMother = inf.seq.mEohMother;
						if(eohMother != null) {
							eohMother.Init(inf.scene_id);
						}
						inf.seq.Clear();
						inf.seq = null;
					}
					inf.ClearUnitInfo();
				}
				break;
			}
		}
	}

	// MonsterTeamInfoを介さずにターゲットリストウィンドウからモンスターのHP/MPを取り出せるようになった
	public static void	SaveMonsterTeamMemberInfoDirect(BTL_CHARA_INFO chara_info, bool delete_info = true) {
		// Writes MP and live/dead status straight into the saved team record found by unit id, and
		// does nothing when the unit is not a team mate.
		if( !(bool)chara_info ) return;

		CMonsterTeamData team = dq_main.SaveData.MonsterTeam;
		user_monsteam.MONSTER_TEAM_MEMBER_INFO team_mate_info = team.GetTeamMateInfo(chara_info.unit_id);
		if(team_mate_info == null) return;

		team_mate_info.mp     = chara_info.GetMp();
		team_mate_info.status = (chara_info.GetHp() > 0) ? user_monsteam.MOSMEMBER_STATUS.LIVE : user_monsteam.MOSMEMBER_STATUS.DEAD;
	}
	public static void	SaveMonsterTeamMemberInfoDirectAll(CBattleCharaMan btl_chr_man) {
		if( !(bool)btl_chr_man ) return;

// Goes through the battle-load team's saved members and copies MP and status from each matching
// battle unit, trying three SearchUnit variants in turn. A member with no team-mate record ends
// the whole loop, while a member with no battle unit is only skipped.
Int32 myTID = dq_battle_cond.btlConditionMan.GetBattleLoadTeamID();
CMonsterTeamData team = dq_main.SaveData.MonsterTeam;
Int32[] field_no = new Int32[3];
Int32	num = team.GetPartyInfo(myTID, field_no );
for(Int32 i = 0; i < num; i++) {
	Int32 unique_id = field_no[i];
	user_monsteam.MONSTER_TEAM_MEMBER_INFO team_mate_info = team.GetTeamMateInfo(unique_id);
	if(team_mate_info == null) return;

	BTL_CHARA_INFO chara_info;
	
	chara_info = btl_chr_man.SearchUnit(unique_id, true, false);
	if( !(bool)chara_info ) {
		chara_info = btl_chr_man.SearchUnit(unique_id, true, true);
	}
	if( !(bool)chara_info ) {
		chara_info = btl_chr_man.SearchUnit(unique_id, true, true, -1, true);
	}
	if( !(bool)chara_info ) continue;

	team_mate_info.mp     = chara_info.GetMp();
	team_mate_info.status = (chara_info.GetHp() > 0) ? user_monsteam.MOSMEMBER_STATUS.LIVE : user_monsteam.MOSMEMBER_STATUS.DEAD;
}

	}


	// そのターン途中にはチアキア爆弾では消えないプレイヤーがいて、
	//  そのターンの終了後にモンスターチーム進行ドラマが再開される
	//  1) プレイヤーが爆弾でDead入り
	//  2) 元のプレイヤーを再配置し直す     ★この関数
	//  3) そのプレイヤーはターン終了時にDead状態戻る
	//  4) 次のターンの終了時に生き返って爆発ではじける 
	public static void	DeleteMonsterTeam_Re_RegistPlayersInfo(CBattleCharaMan btl_chr_man)
	{
		// Restores the players set aside by SavePlayersInfoToMonsterTeamInfo, following the same
		// delete_player choice it recorded. Copied-out players are placed back into free slots
		// after the call is cancelled, and a player with no free slot is not restored. Standby
		// players get their flag and AI action state cleared.
		BTL_MONSTERTEAM_INFO mt_info = GetMTInfo();
		BTL_CHARA_INFO chara_inf = null;

		if(mt_info.player_deleted) {
			battle_cmd.DQCmdBattleMan.CancelCallTeam();
			for(Int32 i=0; i< mt_info.pc_num; i++) {
				chara_inf = btl_chr_man.GetFreeCharaInfo(); 	// バトルキャラクタ情報管理構造体へのポインタ。
			
				if(chara_inf == null) continue;

				chara_inf.Copy(mt_info.pc_inf[i]);
			}
			mt_info.pc_num = 0;
			mt_info.player_deleted = false;

		} else {
			for(Int32 i=0; i< mt_info.pc_num; i++) {

				Int32 p_id = mt_info.pc_scene_id[i];
				// Only scene ids 0 to 3 are treated as player slots.
				if(p_id<0 || p_id>=4) continue;

				chara_inf = btl_chr_man.GetCharaInfoPtrScene(p_id);
				
				if(chara_inf == null) continue;

				chara_inf.is_standby	= false;
				chara_inf.ai_params.action_id	= ACTION_LIST_E.NULL;
				chara_inf.ai_params.p_action_data	= null;
				chara_inf.ai_params.action_count		= 0;
				chara_inf.ai_params.action_count_max	= 0;
				chara_inf.ai_params.action_deny_metamorphose = false;		// 出遅れてメタモルフォーゼ開始しないためのフラグクリア

			}
			
			mt_info.pc_num = 0;
		}

	}
}
