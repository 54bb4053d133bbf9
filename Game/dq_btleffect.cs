/*
 * Drives the battle visual effects through static state that many call sites share. Small random
 * helpers and a Catmull-Rom sampler for trails come first. Each effect then follows one pattern: a
 * Build or Assign call loads characters or textures from pack files into a memory stack, and an
 * On, Set or Start call claims a free slot in a fixed-size table. A Step call advances that slot
 * each frame, and a Draw call renders it and frees it when its motion ends. The Init calls with
 * init false delete the loaded characters; with init true they only drop the references. Character
 * flash sequences are the exception: they do not draw but adjust a light's ambient colour in
 * RefreshCharaFlush.
 */
using Debug = cpp.Debug;
using System;
using System.Collections.Generic;
using UnityEngine;
using WingShakeInfoTable = System.Collections.Generic.Dictionary<int, dq_btleffect.WING_SHAKE_INFO>;
using static dq_btlmain;
using static mgSceneParser;
using static mglib;
using static mguty;
using static mgVectorTool;

/// <summary>
/// All state below is static, so every battle shares one set of effect tables; the Init calls must
/// run before a new Build to avoid leaving earlier characters referenced.
/// </summary>
public static class dq_btleffect
{
	const float MG_PI = mg_calc.PI;
	/************************************************************************
	*
	*	defines
	*
	/************************************************************************/
	public const float BTLHIT_EFF_ONEMETER	= 20f;

	public const int DQ_STATUS_EFFPARAM_NUM = 12;

	/// <summary>
	/// Scene ids at or above 128 are monsters; convert_sceneid_to_dataid maps 128 to data id 8.
	/// </summary>
	public const int SCN_ENEMY_OFFSET_NO = 128;

	public const int WING_SHAKE_INFO_NUM = 8;		// パーティ数と敵の同時表示数だけあれば十分かと
	/// <summary>
	/// SearchEnemyWingInfo loops to this count rather than to enemy_wing_info.Length, so it must
	/// match the five table entries.
	/// </summary>
	public const int ENEMY_WING_INFO_NUM = 5;

	public const int DQ_HITPOINT_SPRITE_NUM	= 4;
	public const int DQ_DAMAGE_SPRITE_NUM	= 24;

	public const int PLIGHT_BTL_NUM = 4;
	public const int PLIGHT_ANIM_FLUSH	= 0;
	public const int PLIGHT_ANIM_SPELL	= 1;
	public const int PLIGHT_ANIM_SPELL2	= 2;
	public const int PLIGHT_ANIM_STAY = 3;
	public const int AUTO_SMALL_EFFECT_CHK = 3;
	public const int BTL_TODOMEHIT_NUM	= 12;
	public const int PLIGHT_CTRL_FADEOUT_COL	= 1;
	public const int PLIGHT_CTRL_FADEOUT_DIST	= 2;

	/************************************************************************
	*	フラッシュシーケンスの同時起動数
	************************************************************************/
	public const int CHARA_FLUSH_SEQ_NUM	= 16;
	/// <summary>
	/// One sword trail per party slot; StartSwordEffect uses the scene id 0..3 directly as the
	/// index.
	/// </summary>
	public const int SW_EFFECT_NUM	= 4;

	public const int MAP_LIGHT_ANIM_OFF	= 0;
	public const int MAP_LIGHT_ANIM_IN	= 1;
	public const int MAP_LIGHT_ANIM_OUT	= 2;

	/************************************************************************
	*	バトルのステータスエフェクト（0〜23）
	************************************************************************/
	public const int DQ_STATUS_EFFNUM = 24;

	/************************************************************************
	*
	*	vars
	*
	/************************************************************************/
	/************************************************************************
	*	ダメージ表示
	************************************************************************/
	public static BattleDamagePop dmgPopManager = null;

	/************************************************************************
	*	キャラフラッシュシーケンス
	************************************************************************/
	public static CHARA_FLUSH[] chara_flush = mg_memory.NEW_TABLE<CHARA_FLUSH>(null, CHARA_FLUSH_SEQ_NUM);

	/************************************************************************
	*	死亡したときのエフェクト
	************************************************************************/
	public static int BtlDeadEffectTexBk;
	/// <summary>
	/// Template characters that BtlDeadEffectOn copies for each death; only index 0 is loaded by
	/// BuildDeadEffectSrc and read elsewhere.
	/// </summary>
	public static CCharacter[] BtlDeadEffect = new CCharacter[2];
	public static CCharacter[] BtlDeadEffect_small = new CCharacter[1];
	/// <summary>
	/// One slot per running death effect, sized CHARA_FLUSH_SEQ_NUM; null until BuildDeadEffect,
	/// and every death-effect call returns early while it is null.
	/// </summary>
	public static CBTL_EFFECT_DEAD[] BtlDeadInfo = null;

	/************************************************************************
	*	ダメージ表示エフェクト
	************************************************************************/
	public static CCharacter BtlDeadHitEffectChara = null;
	/// <summary>
	/// Slot table for finishing-hit effects; all slots are drawn with the one shared
	/// BtlDeadHitEffectChara.
	/// </summary>
	public static CBTL_EFFECT_BASE[] BtlDeadHitInfo = null;

	/************************************************************************
	*	ためる処理
	************************************************************************/
	public static BytePtr TameChrFileBuff;
	public static BytePtr TameChrBlurFileBuff;

	/// <summary>
	/// The spell effect character is hidden at y -1000 when idle rather than destroyed.
	/// </summary>
	public static CCharacter SpellEffect = null;
	public static int SpellEffect_Unit_ID = 0;
	/// <summary>
	/// -1 means idle; a start sets it to 1, and BattleSpellEffectStep counts it down so the motion
	/// is set exactly when it reaches 0.
	/// </summary>
	public static int SpellEffect_WaitCnt = 0;
	public static bool SpellEffectDrawFlag = false;

	/************************************************************************
	*	羽振るわせ
	************************************************************************/
	public class WING_SHAKE_INFO
	{
		public WING_SHAKE_INFO next;
		/// <summary>
		/// Marks the slot in use; SpaceWingShakeInfo treats any slot with this false as free.
		/// </summary>
		public bool flag;
		public int scene_id;		// シーン上のキャラID
		public int monster_id;
		/// <summary>
		/// Phase of the flap, kept in the range 0 to twice wing_lm and folded into a triangle wave
		/// by StepCharaWing.
		/// </summary>
		public float rot_ang;		// 回転角
		public MONSTER_WING_INFO pWingInfo;
	}

	/// <summary>
	/// Fixed pool of wing slots; entries are reused, never reallocated, during a battle.
	/// </summary>
	public static WING_SHAKE_INFO[] wing_shake_info = mg_memory.NEW_TABLE<WING_SHAKE_INFO>(null, WING_SHAKE_INFO_NUM);

	/************************************************************************
	*
	*	武器とかに使う青い光の軌道なの。
	*
	************************************************************************/
	public static CSWordAfterEffect[] sw_effect2 = new CSWordAfterEffect[SW_EFFECT_NUM];
	/// <summary>
	/// Acts as the on switch for the trails: Step and Draw return immediately while it is null.
	/// </summary>
	public static mgCTexture sword_tex;

/************************************************************************
	*
	*	羽ばたきするモンスターの情報
	*
	************************************************************************/
	public static MONSTER_WING_INFO[] enemy_wing_info = new MONSTER_WING_INFO[] {
	new MONSTER_WING_INFO( 147, 0 , -1.0471976f , 0.34906587f ),	// ドラゴン１
	new MONSTER_WING_INFO( 153, 1 , -0.6981317f , 0.22439948f ),	// ドラゴン１ B1
	new MONSTER_WING_INFO( 244, 1 , -0.6981317f , 0.22439948f ),	// ドラゴン３
	new MONSTER_WING_INFO( 243, 1 , -0.6981317f , 0.22439948f ),	// ドラゴン３ ブラック
	new MONSTER_WING_INFO( 237, 0 , -1.0471976f , 0.34906587f ),	// ドラゴン２
		};
	/************************************************************************
	*	光源
	************************************************************************/
	static readonly DQ_CHARA_POINT_LIGHT_INFO[] point_light_table_SearchBtlCharaPLightInfo = new DQ_CHARA_POINT_LIGHT_INFO[] {
	new DQ_CHARA_POINT_LIGHT_INFO( 166 , 22f , 255 , 186 , 0 , SCN_ENEMY_OFFSET_NO ),	// ドラゴン１
	new DQ_CHARA_POINT_LIGHT_INFO( 169 , 18f , 255 , 186 , 0 , SCN_ENEMY_OFFSET_NO ),	// ドラゴン
	new DQ_CHARA_POINT_LIGHT_INFO( 252 , 22f , 0 , 186 , 255 , SCN_ENEMY_OFFSET_NO ),	// ドラゴン３の炎
	new DQ_CHARA_POINT_LIGHT_INFO( 256 , 18f , 0 , 186 , 255 , SCN_ENEMY_OFFSET_NO ),	// ドラゴン３の炎・ブラック
	};


	public static float BattleRnd2()
	{
		float f;

		// For rand values 0..32767 the result spans -0.5 to 0.5, e.g. 16384 gives about 0.00002.
		f = Conversion.rand() / 32767.0f;
		f -= 0.5f;

		return f;
	}

	public static int BattleRndI( int mother )
	{
		int ret;

		// The remainder keeps the sign of rand's value, and a mother of 0 throws
		// DivideByZeroException.
		ret = Conversion.rand() % mother;
		return ret;
	}

	/*---------------------------------------------------------------------------*
	*	乱数
	*---------------------------------------------------------------------------*/
	public static float BattleRndF( float mother )
	{
		float ret;

		// Scales mgRnd by mother; the range follows whatever mgRnd returns.
		ret = mg_calc.mgRnd() * mother;
		return ret;
	}

	/* --	シーン内部 ID に対応するファイル格納 ID --
	*	
	*	scene_id
	*		0,1,2,3	... パーティの位置 ID
	*
	*		128,129,130,...	... モンスター
	*
	***/
	public static int convert_sceneid_to_dataid( int scene_id )
	{
		// Party slots 0..3 pass through unchanged, and monsters shift down by 120, e.g. 130
		// becomes 10. Ids 4..127 and negatives give -1.
		if( 0 <= scene_id && scene_id <= 3 ) return scene_id;
		if( SCN_ENEMY_OFFSET_NO <= scene_id ) return 8 + scene_id - SCN_ENEMY_OFFSET_NO;

		return -1;
	}

	/* +++	Catmull-Rom スプライン補間	+++ */
	public static int CreatSmoothPassSW( Vector3[] out_vec, Vector3[] point, int num_point, int num_inter, int now, int max )
	{
	// out_vec	:	補間された出力ポイント数 
	// point	:	制御点
	// num_point:	制御点の数
	// num_inter:	補間点の数(1区間の補間点数に注意！)

		// outvec に格納される補完ポイントの数
		int num_out = (num_point-1)*num_inter;
		// With fewer than three control points nothing is written to out_vec and 0 is returned.
		if( num_point < 3 )
		{//頂点依存なのでポイントが少なすぎる場合はエラーで返そう
			return 0;
		}
	
		Matrix4x4 board1 =new Matrix4x4(), board2 =new Matrix4x4();
		Matrix4x4 spline_matrix = new Matrix4x4();

		/**		スプライン変数	**/
		float Ctrl, Tilt;
		// With Ctrl and Tilt both 0.5, the matrix columns give the t cubed, t squared, t and
		// constant coefficients. They are -0.5P0+1.5P1-1.5P2+0.5P3, P0-2.5P1+2P2-0.5P3,
		// -0.5P0+0.5P2 and P1, so each segment starts at P1 at t 0 and reaches P2 at t 1.
		Ctrl = 0.5f;
		Tilt = 0.5f;

		/*!	catmul-rom スプライン行列！ */
		spline_matrix[ 0, 0 ] = -((1.0f-Ctrl)*(1.0f-Ctrl))/Ctrl;
		spline_matrix[ 0, 1 ] = 2.0f*((1.0f-Ctrl)*(1.0f-Ctrl))/Ctrl;
		spline_matrix[ 0, 2 ] = spline_matrix[ 0, 0 ];
		spline_matrix[ 0, 3 ] = 0.0f;
		spline_matrix[ 1, 0 ] = (1.0f-Ctrl+Ctrl*Tilt)/Ctrl;
		spline_matrix[ 1, 1 ] = -(2.0f*(1.0f-Ctrl)+Ctrl*Tilt)/Ctrl;
		spline_matrix[ 1, 2 ] = (1.0f-2.0f*Ctrl)/Ctrl;
		spline_matrix[ 1, 3 ] = 1.0f;
		spline_matrix[ 2, 0 ] = (-(1.0f-Ctrl)-Ctrl*Tilt)/(1.0f-Tilt);
		spline_matrix[ 2, 1 ] = (2.0f*(1.0f-Ctrl)-Tilt*(1.0f-2.0f*Ctrl))/(1.0f-Tilt);
		spline_matrix[ 2, 2 ] = Ctrl;
		spline_matrix[ 2, 3 ] = 0.0f;
		spline_matrix[ 3, 0 ] = Tilt*Tilt/(1.0f-Tilt);
		spline_matrix[ 3, 1 ] = -spline_matrix[ 3, 0 ];
		spline_matrix[ 3, 2 ] = 0.0f;
		spline_matrix[ 3, 3 ] = 0.0f;

		Vector3 linePoint;
		int[] now_target = new int[4];
		int line = 0;
		// One pass per segment between consecutive control points; the first segment repeats point
		// 0 as its leading neighbour and the last repeats its end point.
		for( int i=0 ; i < num_point-1 ; i++ )
		{
			//頂点依存なので両端を点の外側に接続しておく
			if( 0 < i && i < num_point-2 )
			{
				now_target[0] = i-1;
				now_target[1] = i;
				now_target[2] = i+1;
				now_target[3] = i+2;
			}
			else 
			{
				// For three points, i 0 uses indices 0,0,1,2 and i 1 uses 0,1,2,2, so both ends
				// still get four control points.
				if( i <= 0 )
				{
				now_target[0] = 0;
				now_target[1] = 0;
				now_target[2] = 1;
				now_target[3] = 2;
				}
				if( i >= num_point-2 )
				{
				now_target[0] = i-1;
				now_target[1] = i;
				now_target[2] = i+1;
				now_target[3] = i+1;
			}
		}

		// Each index is shifted by now and wrapped once into 0..max-1, reading point as a ring of
		// max entries. For example, with max 8 and now 6, index 3 becomes 9 and then 1.
		for( int k=0 ; k < 4 ; k++ )
		{
			now_target[k] += now;
			if( now_target[k] >= max ) now_target[k] -= max;
			if( now_target[k] < 0 ) now_target[k] += max;
		}
		//通し番号をセットする。

			for( int k=0 ; k < 4 ; k++ )
			{
				// Rows hold x, y and z across the four control points, so multiplying by the
				// spline matrix yields one coefficient column per power of t.
				board1[ 0, k] = point[now_target[k]].x;
				board1[ 1, k] = point[now_target[k]].y;
				board1[ 2, k] = point[now_target[k]].z;
				board1[ 3, k] = 0.0f;
			}
			board2 = board1 * spline_matrix;

			{
				Vector4 scale_vector;

				// The step is 1/(num_inter-1) and t stops one step short of 1, so each segment
				// emits num_inter-2 points. For num_inter 5 these are t 0, 0.25 and 0.5; float
				// rounding can shift the count by one, and num_inter below 3 emits none.
				for( float t = 0.0f ; t < 1.0f-1.0f/(num_inter-1.0f) ; t += 1.0f/(num_inter-1.0f) )
				{
					scale_vector.x = t*t*t;
					scale_vector.y = t*t;
					scale_vector.z = t;
					scale_vector.w = 1.0f;
					linePoint = board2 * scale_vector;
					// out_vec must hold every emitted point; the (num_point-1)*num_inter computed
					// above is larger than the count actually written.
					out_vec[line] = linePoint;
					line++;
				}

			}
		}
		// Returns how many points were written, which callers must use instead of num_out.
		return line;
	}

	/************************************************************************
	*
	*	とどめヒットエフェクト
	*
	************************************************************************/
	public static void InitDeadHitEffect( bool init )
	{
		if( BtlDeadHitEffectChara )
		{
			// With init false the character is deleted first; with init true only the reference is
			// dropped.
			if( !init ) BtlDeadHitEffectChara.DeleteChara();
			BtlDeadHitEffectChara = null;
		}
		BtlDeadHitInfo = null;
	}
	public static void BuildDeadHitEffect( FileBytePtr pack_data , mgCStack arg_stack , int texb_no )
	{
		// The table below is created even when the pack lacks this file. Slots then still start
		// and advance, but DrawDeadHit returns early because no character exists.
		FileBytePtr pack = @file.GetPackFile( pack_data , "todome_hit.chr" );
		if( pack )
		{
			LoadChrInfo ld = new LoadChrInfo();
			ld.pack	= pack;
			ld.info	= mloop._chara_build_cfgname;
			ld.model_stack	= arg_stack;
			ld.motion_stack = arg_stack;
			BtlDeadHitEffectChara = mg_memory.NEW<CCharacter>( arg_stack );
			BtlDeadHitEffectChara.InitChara( true );
			BtlDeadHitEffectChara.LoadChrFile( ld );
			// The motion is set once here; each draw only changes the motion rate of this shared
			// character.
			BtlDeadHitEffectChara.SetMotion( "ダメージ" , (MTN.NO_LOOP|MTN.NO_INT) );
		}
		BtlDeadHitInfo = mg_memory.NEW_TABLE<CBTL_EFFECT_BASE>( null , BTL_TODOMEHIT_NUM );
		for( int i = 0 ; i < BTL_TODOMEHIT_NUM ; i++ )
		{
			// Clears every slot's flag so all twelve start idle.
			BtlDeadHitInfo[ i ].flag = false;
		}
	}

	public static void DeadHitEffectOn( dqCScene scene , int src_id , int target_id )
	{
		Vector3 pos;
		Vector3 rot;
		Vector3 scale;
		int i;

		if( BtlDeadHitInfo == null ) return;
		// Targets with ids below 20 get no finishing-hit effect.
		if( target_id < 20 ) return;

		CCharacter chara = scene.GetCharacter( target_id );
		if( chara == null ) return;

		{
			// Claims the first idle slot; when all twelve are busy the hit is dropped without an
			// effect.
			for( i = 0 ; i < BTL_TODOMEHIT_NUM ; i++ )
			{
				CBTL_EFFECT_BASE info = BtlDeadHitInfo[ i ];
				if( info == null ) continue;
				if( info.flag ) continue;//起動中だったら飛ばす

				// The slot keeps its own copy of position, rotation and unit scale, because one
				// character draws every slot.
				chara.GetEntryObjectPos( 0 , out pos );

				//回転
				rot = chara.GetRotation();

				info.flag = true;
				info.mot_rate = 0.0f;
				info.m_pos = pos;
				info.m_rot = rot;

				scale = new Vector3( 1.0f , 1.0f , 1.0f );
				info.m_scale = scale;

				break;
			}

		}
	}

	public static void StepDeadHit()
	{
		int i;

		if( BtlDeadHitInfo == null ) return;

		for( i = 0 ; i < BTL_TODOMEHIT_NUM ; i++ )
		{
			CBTL_EFFECT_BASE info = BtlDeadHitInfo[ i ];
			if( !info.flag ) continue;
			// At about 0.0522 per step the rate reaches the clamp of 1.0 on the 20th step.
			info.mot_rate += 0.052173916f;
			if( 1.0f < info.mot_rate ) info.mot_rate = 1.0f;
		}
	}

	public static void DrawDeadHit()
	{
		int ito = 0;
		int i;

		// Counts active slots first so the draw pass is skipped entirely when none are running.
		if( !BtlDeadHitEffectChara ) return;

		//動いてるのをカウントする
		i = 0;
		while( i < BTL_TODOMEHIT_NUM )
		{
			CBTL_EFFECT_BASE info = BtlDeadHitInfo[ i ];
			if( info.flag ) ito++;
			i++;
		}
		if( ito < 1 ) return;

		mgCDrawManager drawManager = mglib.mgGetDrawManager();
		CCharacter chara = BtlDeadHitEffectChara;
		i = 0;
		while( i < BTL_TODOMEHIT_NUM )
		{
			CBTL_EFFECT_BASE info = BtlDeadHitInfo[ i ];
			if( !info.flag )
			{
				i++;
				continue;
			}

			// The single shared character is posed, stepped and drawn once per active slot, so
			// each slot shows its own position and motion rate.
			chara.SetPosition( info.m_pos );
			chara.SetScale( info.m_scale );
			chara.SetRotation( info.m_rot );
			chara.SetNowMotionRate( info.mot_rate );
			chara.StepMotion( 1.0f );
			chara.DrawStep( 1.0f );
			chara.DrawDirect();

			// The slot is freed only after the frame at rate 1.0 has been drawn, so the last pose
			// still appears.
			if( 1.0f <= info.mot_rate ) info.flag = false;
			i++;
		}
	}

	public static void InitDamageScore( mgCStack stack )
	{
		// A null stack tears the manager down; any other stack creates it once.
		if( null == stack ) {
			if( dmgPopManager != null ) {
				dmgPopManager.ReleaseData();
				GameObject.Destroy( dmgPopManager.gameObject );
				dmgPopManager = null;
			}
		} else {
			// A manager that already exists is kept, so repeated calls do not instantiate
			// duplicates.
			if( dmgPopManager != null ) return;
			// Loads the prefab component, then replaces the reference with an instantiated copy;
			// LoadData runs on that copy.
			dmgPopManager = Resources.Load( @"EffectSprite/BattleDamagePop", typeof(BattleDamagePop) ) as BattleDamagePop;
			Debug.AssertMsg( dmgPopManager, "Pop manager not Created!" );
			dmgPopManager = UnityEngine.Object.Instantiate( dmgPopManager ) as BattleDamagePop;
			dmgPopManager.LoadData();
		}
	}

	public static bool DQHitPointScoreCheckEnd()
	{
		// With no manager the score display counts as finished, so callers waiting on it do not
		// stall.
		if( !dmgPopManager ) return true;
		return dmgPopManager.DQHitPointScoreCheckEnd();
	}

	public static void ResetDamageScore()
	{
		if( !dmgPopManager ) return;
		dmgPopManager.ResetDamageScore();
	}

	public static void DQDamageScoreSet( dqCScene scene , int chr_id , int vol , HITSCORE attr )
	{
		CCharacter2 chara = scene.GetCharacter( chr_id );
		if( !chara ) return;

		if( !dmgPopManager ) return;

		// The damage number is anchored at the character's position.
		Vector3 p = chara.GetPosition();
		dmgPopManager.DQDamageScoreSet( p, chr_id, vol, attr );
	}

	public static void InitHitPointScore()
	{
		if( !dmgPopManager ) return;
		dmgPopManager.InitHitPointScore();
	}

	public static void DQHitPointScoreDraw( dqCScene scene , int chr_id , int vol , int dmg , DMGDISP type = DMGDISP.NORMAL  )
	{
		CCharacter2 chara = scene.GetCharacter( chr_id );
		if( !chara ) return;

		if( !dmgPopManager ) return;

		Vector3 p = chara.GetPosition();
		// The hit point display sits above the character at 2.5 times its height, e.g. height 10
		// raises y by 25.
		p.y += chara.GetHeight() * 2.5f;
		dmgPopManager.DQHitPointScoreDraw( p, chr_id, vol, dmg, type );
	}

	public static void BattleSpellEffectInit( bool init )
	{
		// Same init rule as InitDeadHitEffect: delete only when init is false.
		if( SpellEffect ) {
			if( !init ) SpellEffect.DeleteChara();
			SpellEffect = null;
		}
		SpellEffectDrawFlag = false;
	}

	public static void BattleSpellEffectSetFlag( dqCScene scene , bool flag , int unit_id )
	{
		if( !SpellEffect ) return;
		if( flag ) {//アニメ開始
			// Ends any running spell effect first, which also hides it, before a new one starts.
			BattleSpellEffectSetFlag( scene, false, -1 );

			CCharacter2 chara = scene.GetCharacter( unit_id );
			mgCFrame baseFr = null;
			// Only party slots 0..3 supply a base frame; for other ids the call returns here after
			// the reset.
			if( chara && 0 <= unit_id && unit_id < 4 ) {
				baseFr = chara.GetFrame();
			}
			if( !baseFr ) return;

			SpellEffect.SetPosition( 0.0f , 0.0f , 0.0f );
			SpellEffect.SetRotation( 0.0f , 0.0f , 0.0f );
			SpellEffect.SetScale( 1.0f , 1.0f , 1.0f );

			Vector3 new_pos,new_rot;
			mg_calc.mgZeroVector( out new_pos );
			mg_calc.mgZeroVector( out new_rot );

			{
				BTL_CHARA_INFO curr_info;
				curr_info = dq_battle.btlChrMan.GetCharaInfoPtrScene( unit_id );

				if( baseFr )
				{
					// The frame's world position and rotation are taken first; the attack base
					// position below then replaces the position when battle info exists, while the
					// rotation is kept.
					baseFr.GetWorldPosition0_Old( out new_pos );
					new_rot = baseFr.GetRotation();
				}

				if( curr_info!=null )
				{
					curr_info.GetBasePosAtk( out new_pos );
				}
			}

			SpellEffect.SetPosition( new_pos );
			SpellEffect.SetRotation( new_rot );

			// Set to 1 so the next BattleSpellEffectStep brings it to 0, starts the 攻撃２ motion and
			// steps it in the same frame.
			SpellEffect_WaitCnt = 1;
			SpellEffect.ResetMotion();

			//スペルエフェクトＯＮ
			SpellEffectDrawFlag = true;

			snd_mngr.sndSePlay( dq_battle.btlMainInfo.BasicBtlSndID , (int)eBtlBasicBtlSND.ID_MAGIC , 0 );
		}
		else {	//アニメ終了
			SpellEffect.DeleteRefFrame();
			// Parks the effect 1000 units below the origin so it is hidden without being unloaded.
			SpellEffect.SetPosition( 0.0f , -1000.0f , 0.0f );

			SpellEffect_WaitCnt = -1;
			SpellEffectDrawFlag = false;
		}
	}

	public static void BattleSpellEffectStep()
	{
		if( !SpellEffect ) return;

		// The count stops at -1, so after the step that reaches 0 it drops to -1 and the motion is
		// set only once per start.
		if( -1 < SpellEffect_WaitCnt ) SpellEffect_WaitCnt -= 1;
		if( SpellEffect_WaitCnt == 0 ) {
			SpellEffect.SetMotion( "攻撃２" , MTN.NO_LOOP|MTN.NO_INT );
		}
		if( SpellEffect_WaitCnt <= 0 && SpellEffectDrawFlag ) {
			SpellEffect.Step( 1.0f );
		}
	}

	public static void BattleSpellEffcetDraw()
	{
		if( !SpellEffect ) return;
		CCharacter chara = SpellEffect;

		if( SpellEffect_WaitCnt <= 0 && SpellEffectDrawFlag ) {
			mgCDrawManager drawManager = mglib.mgGetDrawManager();

			chara.DrawStep( 1.0f );
			chara.DrawDirect();

			// When the motion ends, the effect hides and disables itself, without a call to
			// BattleSpellEffectSetFlag with false.
			if( chara.CheckMotionEnd() ) {
				chara.DeleteRefFrame();
				chara.ResetMotion();
				chara.SetPosition( 0.0f , -1000.0f , 0.0f );
				SpellEffectDrawFlag = false;
			}
		}
	}

	public static void BattleSpellBuild( mgCStack stack , int texb_no , FileBytePtr data )
	{
		// The character is allocated even when magic_aria.chr is missing; it is initialised and
		// loaded only when both exist.
		SpellEffect = mg_memory.NEW<CCharacter>( stack );
		FileBytePtr file = global::file.GetPackFile( data, "magic_aria.chr" );

		if( SpellEffect && file ) {
			SpellEffect.InitChara( true );

			LoadChrInfo ld = new LoadChrInfo();

			ld.pack = file;
			ld.info			= mloop._chara_build_cfgname;
			ld.model_stack	= stack;
			ld.motion_stack = stack;
			ld.ol_flag		= true;
			SpellEffect.LoadChrFile( ld );
		}
	}

	/************************************************************************
	*	パラメーターテーブルから対応した、Unit_ID のパラメータを探索。
	************************************************************************/
	public static MONSTER_WING_INFO SearchEnemyWingInfo( int unit_id )
	{
		// Linear scan by unit id; returns null for units with no wing data.
		for( int i = 0 ; i < ENEMY_WING_INFO_NUM ; i ++ )
		{
			MONSTER_WING_INFO param = enemy_wing_info[ i ];
			if( param.unit_id == unit_id ) return param;
		}
		return null;
	}

	/************************************************************************
	*	全部クリアするんじゃねー、フラグを_FALSEにするんだ。
	************************************************************************/
	public static void InitCharaWing()
	{
		for( int i = 0 ; i < WING_SHAKE_INFO_NUM ; i++ )
		{
			WING_SHAKE_INFO info = wing_shake_info[ i ];
			// Other fields keep their old values, since EnterCharaWingInfo rewrites every field it
			// uses when it claims a slot.
			info.flag = false;
		}
	}

	/************************************************************************
	*	空きを探す
	************************************************************************/
	public static WING_SHAKE_INFO SpaceWingShakeInfo()
	{
		for( int i = 0 ; i < WING_SHAKE_INFO_NUM ; i++ )
		{
			WING_SHAKE_INFO info = wing_shake_info[ i ];
			if( !info.flag ) return info;
		}
		return null;
	}

	/************************************************************************
	*	羽ありのエントリ
	************************************************************************/
	public static void EnterCharaWingInfo( dqCScene scene , BTL_CHARA_INFO[] btl_chr_info , int chara_num )
	{
		int i;

		if( !scene ) return;

		// Handles the first chara_num entries of btl_chr_info. A slot fetched for a unit without
		// wing data is never flagged, so it stays free for the next entry.
		for( i = 0 ; i < chara_num ; i++ ) {	//	トータルエントリ
			WING_SHAKE_INFO info = SpaceWingShakeInfo();/* 空きを探す */
			MONSTER_WING_INFO param = SearchEnemyWingInfo( btl_chr_info[ i ].unit_id );/* モンスターＩＤから羽情報を取得 */
			if( param==null ) continue;
			info.scene_id = btl_chr_info[ i ].scene_id;
			info.monster_id = btl_chr_info[ i ].unit_id;
			info.rot_ang = 0.0f;
			info.flag = true;
			info.pWingInfo = param;
		}
	}

	/************************************************************************
	*
	*	羽ばたきの更新
	*
	************************************************************************/
	public static void StepCharaWing( dqCScene scene )
	{
		if( !scene ) return;

		for( int i = 0 ; i < WING_SHAKE_INFO_NUM ; i++ ) {
			WING_SHAKE_INFO info = wing_shake_info[ i ];
			if( !info.flag ) continue;
			if( info.pWingInfo == null ) continue;
			CCharacter2 chara = scene.GetCharacter( info.scene_id );
			// Characters that are missing or inactive in the scene keep their slot but are not
			// animated.
			if( !chara || !scene.IsActive( SCNID.CHARA, info.scene_id ) ) continue;

			mgCFrame fr = chara.GetFrame();
			if( !fr ) continue;

			float f = info.pWingInfo.wing_lm;
			// The phase grows by wing_lm times 0.8 plus a random term scaled by 0.1, so the flap
			// speed jitters slightly each step.
			info.rot_ang += f * ( 0.8f+mg_calc.mgRnd()*0.1f );
			float flush = info.rot_ang;
			float f2 = f*2;
			// Wraps the phase into one period of twice wing_lm.
			if( f2 <= info.rot_ang ) info.rot_ang -= f2;
			flush = info.rot_ang;

			// Folds the phase into a triangle wave rising from 0 to f and falling back. With f 0.3
			// and phase 0.45, flush becomes 0.3-0.15, which is 0.15.
			if( f <= info.rot_ang ) {
				flush = f - ( info.rot_ang - f );
			}

			flush += info.pWingInfo.center_zurashi;

			// Type 0 rotates eight named bones about Y by flush; the null terminator ends the
			// walk.
			if( info.pWingInfo.calc_type==0 ) {
				//	ドラゴン１の挙動
				string[] frstr = new string[] { 
					"r_hane1", "r_hane2", "r_hane3", "r_hane4", 
					"l_hane1", "l_hane2", "l_hane3", "l_hane4", null 
				};
				int n = 0;
				while( frstr[ n ]!=null ) {
					mgCFrame add_fr = fr.SearchFrame( frstr[ n ] );
					if( add_fr ) {
						Vector3 p = new Vector3( 0.0f , flush , 0.0f );
						// The rotation is queued on the Unity character as a NodeRotationProc each
						// step, for each bone found; missing bones are skipped.
						chara.unityCharacter.AddLateUpdateProc( new UnityCharacter.NodeRotationProc( add_fr , p ) );
					}

					/* 左右逆 */
					n++;
					// After the fourth bone the sign flips, so the four left bones mirror the
					// right ones.
					if( n==4 ) flush = -flush;

				} // ボーン情報取得・終了
			}

			// Type 1 gives each of four joints its own vector. The first and third turn by plus
			// and minus flush about Y, and the second and fourth by 0.7 times flush about Z.
			if( info.pWingInfo.calc_type==1 ) {
				sceVu0FVECTOR[] v = new sceVu0FVECTOR[] {
					new sceVu0FVECTOR( 0.0f , flush , 0.0f , 0.0f ),
					new sceVu0FVECTOR( 0.0f , 0.0f , flush*0.7f , 0.0f ),
					new sceVu0FVECTOR( 0.0f , -flush , 0.0f , 0.0f ), 
					new sceVu0FVECTOR( 0.0f , 0.0f , flush*0.7f , 0.0f ),
				};
				string[] frstr = new string[] { "jnt31_1", "jnt33_1", "jnt16_1", "jnt21_1", null };

				for( int n=0 ; frstr[ n ]!=null ; n++ ) {
					mgCFrame add_fr = fr.SearchFrame( frstr[ n ] );
					if( add_fr ) {
						// Only x, y and z of each vector are used; w is dropped.
						Vector3 v3 = new Vector3( v[ n ].x , v[ n ].y , v[ n ].z );
						chara.unityCharacter.AddLateUpdateProc( new UnityCharacter.NodeRotationProc( add_fr , v3 ) );
					}
				}
			}
		}
	}

	/************************************************************************
	*	パラメータを検索。
	************************************************************************/
	public static DQ_CHARA_POINT_LIGHT_INFO SearchBtlCharaPLightInfo( int unit_id )
	{
		// Negative ids and ids not in the table both return DQ_CHARA_POINT_LIGHT_INFO.Null.
		if( unit_id < 0 ) return DQ_CHARA_POINT_LIGHT_INFO.Null;
		foreach( DQ_CHARA_POINT_LIGHT_INFO e in point_light_table_SearchBtlCharaPLightInfo ) {
			if( unit_id==e.unit_id ) return e ;
		}
		return DQ_CHARA_POINT_LIGHT_INFO.Null;
	}


	/************************************************************************
	*
	*	キャラ点滅系
	*
	************************************************************************/
	public static void InitCharaFlushSeq() 
	{
		// A scene_id of -1 marks a slot free; cancel and loop are not reset here.
		for( int i = 0 ; i < CHARA_FLUSH_SEQ_NUM ; i++ ) {
			chara_flush[i].max_time = 0;
			chara_flush[i].scene_id	= -1;
			chara_flush[i].anime_type = CHRFLUSH_ANIME.ROUND_HALF;
			chara_flush[i].delay_frame = 0;
		}
	}

	/*---------------------------------------------------------------------------*
	*		空きシーケンスを探す
	*---------------------------------------------------------------------------*/
	public static CHARA_FLUSH SearchSpaceFlushSeq()
	{
		for( int i = 0; i < CHARA_FLUSH_SEQ_NUM; i++ ) {
			CHARA_FLUSH chara_flush = dq_btleffect.chara_flush[ i ];
			// Resets the delay so a reused slot does not inherit an old delay.
			if( chara_flush.scene_id < 0 ) {
				chara_flush.delay_frame = 0;
				return chara_flush;
			}
		}
		return null;
	}

	/*---------------------------------------------------------------------------*
	*		内　容   : １本分のリターン
	*---------------------------------------------------------------------------*/
	public static CHARA_FLUSH GetCharaFlushSeq( int id )
	{
		CHARA_FLUSH[] flush = chara_flush;
		// Returns the first slot owned by id. An id of -1 matches a free slot, so
		// get_useable_flushseq rejects negative ids before calling this.
		for( int i = 0 ; i < CHARA_FLUSH_SEQ_NUM ; i++ ) {
			if( flush[ i ].scene_id == id ) return flush[ i ];
		}
		return null;
	}

	/******************************************************
	*	flushのシーケンスつかえる？
	******************************************************/
	public static CHARA_FLUSH get_useable_flushseq( int scene_id )
	{
		if( scene_id < 0 ) return null;
		CHARA_FLUSH seq = GetCharaFlushSeq( scene_id );
		// A character's existing sequence is reused; only when it has none is a free slot taken.
		if( !seq ) {
			seq = SearchSpaceFlushSeq();
		} else if( 0 < seq.cancel ) {
			seq.cancel--;
			return null;
		}
		return seq;
	}

	/*---------------------------------------------------------------------------*
	*		キャラフラッシュをセットすんのだ
	*---------------------------------------------------------------------------*/
	public static void SetCharaFlushSeq( int chr_id , int r , int g , int b , int time , int lp = 1 )
	{
		// Takes a free slot without looking for one the character already owns or checking cancel.
		CHARA_FLUSH seq = SearchSpaceFlushSeq();
		if( !seq ) {
			return;
		}

		seq.scene_id = (short)chr_id;
		seq.anime_type = CHRFLUSH_ANIME.ROUND_HALF;
		seq.cancel = 0;
		seq.r = (short)r;
		seq.g = (short)g;
		seq.b = (short)b;
		seq.max_time = time;
		seq.now_time = 0;
		// Loop is stored minus one: lp 1 plays once, lp 3 plays three cycles, lp 0 becomes -1 and
		// repeats forever, and lp -1 becomes -2 and holds at the end.
		seq.loop = (short)( lp-1 );
	}

	public static void SetCharaFlushSeqDetail( int chr_id , ref FLUSH_SEQSET_INFO arg_info )
	{
		CHARA_FLUSH seq = null;

				seq = get_useable_flushseq( chr_id );	//	0〜3はキャラスタック

		if( !seq ) return;

		// delay_frame is not set here, so a reused slot keeps its remaining delay while a newly
		// claimed slot starts at 0.
		seq.scene_id = (short)chr_id;
		seq.anime_type = arg_info.animetype;
		seq.r = (short)arg_info.rgba[ 0 ];
		seq.g = (short)arg_info.rgba[ 1 ];
		seq.b = (short)arg_info.rgba[ 2 ];
		seq.max_time = arg_info.max_time;
		seq.loop = (short)( arg_info.loop_num-1 );
		seq.now_time = 0;
		seq.cancel = (short)arg_info.cancel;
	}

	public static void SetCharaFlushSeqType( int chr_id , CHRFLUSH_MODE preset )
	{
		if( preset==CHRFLUSH_MODE.NONE ) return;
		CHARA_FLUSH seq = null;

			seq = get_useable_flushseq( chr_id );	//	0〜3はキャラスタック

		if( !seq ) return;

		// A preset the switch does not handle keeps max_time 0, so SetCharaFlushStep never
		// advances or frees the slot.
		seq.scene_id = (short)chr_id;
		seq.cancel = 0;
		seq.max_time = 0;
		switch( preset ) {
		case CHRFLUSH_MODE.DMG:	/* ダメージ */
			seq.anime_type = CHRFLUSH_ANIME.ROUND_HALF;
			seq.r = 60;
			seq.g = 60;
			seq.b = 60;
			// DMG brightens ambient by up to 60 along a half sine over 20 frames, once.
			seq.max_time = 20;
			seq.now_time = 0;
			seq.loop = 0;
			break;
		case CHRFLUSH_MODE.HEAL:	/* 回復 */
			seq.anime_type = CHRFLUSH_ANIME.ROUND_HALF;
			seq.r = -20;
			seq.g = 90;
			seq.b = -20;
			// HEAL raises green by up to 90 and lowers red and blue by up to 20 over 40 frames.
			seq.max_time = 40;
			seq.now_time = 0;
			seq.loop = 0;
			break;

		case CHRFLUSH_MODE.DEAD:	/* 死亡(徒労用) */
			// DEAD alternates ambient by ±50 every 4 frames. Loop 60 gives 61 cycles, the first
			// two later requests are ignored, and the flashing starts after 6 frames.
			seq.anime_type = CHRFLUSH_ANIME.FLUSH_2;
			seq.r = -50;
			seq.g = -50;
			seq.b = -50;
			seq.max_time = 4;
			seq.now_time = 0;
			seq.loop = 60;
			seq.cancel = 2;
			seq.delay_frame = 6;
			break;

		case CHRFLUSH_MODE.DEAD_2: /* だんだん暗くする(普通の死亡用) */
			seq.anime_type = CHRFLUSH_ANIME.FADE_OUT;
			seq.r = -86;
			seq.g = -86;	// フラッシュ１回あたりの値。
			seq.b = -86;
			seq.max_time = 18;
			seq.now_time = 0;
			// Loop -2 holds the fade at its end, and SetCharaFlushStep never frees the slot; only
			// DeleteCharaFlushSeq or a later request does.
			seq.loop = -2;
			seq.cancel = 2;	//チラつき軽減用
			seq.delay_frame = 14;	//チラつき軽減用のディレイ

			dqCScene scene = mloop.GetMainScene();
			if( scene != null ) {
				CCharacter2 chara = scene.GetCharacter( chr_id );
				if( chara != null ) {
					MOTION_KEY mkey = btl_ext_func.GetMotionKey( chara, "死に" );
					if( mkey != null ) {
						// The delay becomes the death motion's frame count minus the 18 fade
						// frames, so the fade ends as the motion ends. Keys 0 to 60 at step 1 give
						// 60-18, which is 42, and motions shorter than 18 frames give 0.
						seq.delay_frame = (short)((mkey.end_key - mkey.start_key) / mkey.step);
						seq.delay_frame -= 18;
						if( seq.delay_frame < 0 ) seq.delay_frame = 0;
					}
				}
			}
			break;
		}
	}

	public static void DeleteCharaFlushSeq( int scene_id )
	{
		CHARA_FLUSH seq = GetCharaFlushSeq( scene_id );
		if( !seq ) return;

		// Only the first slot owned by scene_id is released.
		seq.scene_id = -1;
		seq.loop = 0;	// ないとは思うが。
		seq.anime_type = CHRFLUSH_ANIME.NONE;
	}

	public static void SetCharaFlushStep()
	{
		for( int i = 0; i < CHARA_FLUSH_SEQ_NUM; i++ ) {
			CHARA_FLUSH chara_flush = dq_btleffect.chara_flush[ i ];
			if( chara_flush.scene_id < 0 ) continue;

			//チラつき対策用の一律遅延
			if( 0 < chara_flush.delay_frame ) {
				chara_flush.delay_frame--;
			}
			else {

				switch( chara_flush.anime_type ) {
					case CHRFLUSH_ANIME.FLUSH:
					case CHRFLUSH_ANIME.FLUSH_2:
					case CHRFLUSH_ANIME.ROUND:
					case CHRFLUSH_ANIME.ROUND_HALF:
					case CHRFLUSH_ANIME.ROUND_QUARTER:
					case CHRFLUSH_ANIME.FADE_OUT:
						// A max_time of 0 leaves the slot idle but still owned.
						if( 0 < chara_flush.max_time ) {
							chara_flush.now_time++;
							// At the end of a cycle, loop -1 restarts and -2 holds at max_time. A
							// positive loop uses up one count and restarts, and 0 frees the slot.
							if( chara_flush.max_time <= chara_flush.now_time ) {
								if( chara_flush.loop == -1 ) {
									chara_flush.now_time = 0;	//	無限ループ
								}
								else if( chara_flush.loop == -2 ) {
									chara_flush.now_time = chara_flush.max_time;	//	最大値でキープ
								}
								else if( 0 < chara_flush.loop ) {
									chara_flush.loop--;
									chara_flush.now_time = 0;	//	loopちゅ
								}
								else {
									chara_flush.max_time = 0;
									chara_flush.scene_id = -1;
								}
							}
						}
						break;
				}
			}
		}
	}

	/************************************************************************
	*
	*	色の値を0〜255に収める
	*
	************************************************************************/
	public static float check_rgba_limmit( float f )
	{
		// Clamps a colour channel to 0..255.
		if( f < 0.0f ) return 0.0f;
		if( 255.0f < f ) return 255.0f;
		return f;		// 不自然にならないよう
	}

	/************************************************************************
	*
	*	下限つきで色の値を収める
	************************************************************************/
	public static float check_rgba_limmit_2( float f )
	{
		// Like check_rgba_limmit, but the floor is 20 instead of 0.
		if( f < BTLHIT_EFF_ONEMETER ) return BTLHIT_EFF_ONEMETER;
		if( 255.0f < f ) return 255.0f;
		return f;		// 不自然にならないよう
	}

	/************************************************************************
	*
	*	点滅系
	*
	************************************************************************/
	public static void RefreshCharaFlush( int scene_id , ref mgLightInfo light_info )
	{
		CHARA_FLUSH flush = GetCharaFlushSeq( scene_id );

		// The light is changed in place, through ref, only while a sequence owns this character
		// and its delay has run out.
		if( !flush || !light_info ) return;

		if( 0 < flush.delay_frame ) return;

		switch( flush.anime_type ) {
			// sin(pi*t) rises from 0 to 1 and back, so DMG at frame 10 of 20 adds the full 60.
			case CHRFLUSH_ANIME.ROUND_HALF:			/*!< round:点滅半周	主に回復	 */
				if( 0 < flush.max_time ) {
					float frate = (float)flush.now_time / (float)flush.max_time;

					//半周なのでサインで+-いい感じ
					float rate = Conversion.sinf( mg_calc.mgAngleLimit( frate * MG_PI ) );
					light_info.ambient[ 0 ]	= check_rgba_limmit( light_info.ambient[ 0 ]+flush.r*rate );
					light_info.ambient[ 1 ]	= check_rgba_limmit( light_info.ambient[ 1 ]+flush.g*rate );
					light_info.ambient[ 2 ]	= check_rgba_limmit( light_info.ambient[ 2 ]+flush.b*rate );
				}
				break;
			case CHRFLUSH_ANIME.ROUND:			/*!< round:点滅一周	主にダメージ	 */
				if( 0 < flush.max_time ) {
					float frate = (float)flush.now_time / (float)flush.max_time;
					// A full sine period adds the offset in the first half of the cycle and
					// subtracts it in the second.
					float rate = Conversion.sinf( mg_calc.mgAngleLimit( frate * 6.2831855f ) );
					light_info.ambient[ 0 ]	= check_rgba_limmit( light_info.ambient[ 0 ]+flush.r*rate );
					light_info.ambient[ 1 ]	= check_rgba_limmit( light_info.ambient[ 1 ]+flush.g*rate );
					light_info.ambient[ 2 ]	= check_rgba_limmit( light_info.ambient[ 2 ]+flush.b*rate );
				}
				break;
			case CHRFLUSH_ANIME.FLUSH:				/*!< flash	主にヘイストとか	 */
				// Integer halving means that with max_time 4 the offset applies at now_time 2 and
				// 3 only.
				if( flush.max_time / 2 <= flush.now_time ) {
					light_info.ambient[ 0 ]	= check_rgba_limmit( light_info.ambient[ 0 ]+flush.r*1.0f );
					light_info.ambient[ 1 ]	= check_rgba_limmit( light_info.ambient[ 1 ]+flush.g*1.0f );
					light_info.ambient[ 2 ]	= check_rgba_limmit( light_info.ambient[ 2 ]+flush.b*1.0f );
				}
				break;
			case CHRFLUSH_ANIME.FLUSH_2:				/*!< flash	主に徒労とか	 */
				// The offset is added in the second half and subtracted in the first. With DEAD's
				// -50, ambient rises by 50 and then drops by 50 each cycle.
				if( flush.max_time / 2 <= flush.now_time ) {
					light_info.ambient[ 0 ]	= check_rgba_limmit( light_info.ambient[ 0 ]+flush.r*1.0f );
					light_info.ambient[ 1 ]	= check_rgba_limmit( light_info.ambient[ 1 ]+flush.g*1.0f );
					light_info.ambient[ 2 ]	= check_rgba_limmit( light_info.ambient[ 2 ]+flush.b*1.0f );
				} else {
					light_info.ambient[ 0 ]	= check_rgba_limmit( light_info.ambient[ 0 ]+flush.r *-1.0f );
					light_info.ambient[ 1 ]	= check_rgba_limmit( light_info.ambient[ 1 ]+flush.g *-1.0f );
					light_info.ambient[ 2 ]	= check_rgba_limmit( light_info.ambient[ 2 ]+flush.b *-1.0f );
				}
				break;

			case CHRFLUSH_ANIME.ROUND_QUARTER:		/*!< 1/4周期	戦闘開始時とか	 */
				if( 0 < flush.max_time ) {
					float frate = (float)flush.now_time / (float)flush.max_time;
					// cos falls from 1 to 0, so the full offset applies at the start and fades
					// out.
					float rate = Conversion.cosf( mg_calc.mgAngleLimit( frate * MG_PI * 0.5f ) );

					light_info.ambient[ 0 ]	= check_rgba_limmit( light_info.ambient[ 0 ]+flush.r*rate );
					light_info.ambient[ 1 ]	= check_rgba_limmit( light_info.ambient[ 1 ]+flush.g*rate );
					light_info.ambient[ 2 ]	= check_rgba_limmit( light_info.ambient[ 2 ]+flush.b*rate );
				}
				break;

			// Scales ambient by a falling cosine instead of adding r, g and b, which this mode
			// does not read. Ambient 128 at frame 9 of 18 gives about 90.5, and at the end the
			// floor of 20 applies.
			case CHRFLUSH_ANIME.FADE_OUT:	/* フェードアウト系の中でも減衰の傾きが大きい	 */
				if( 0 < flush.max_time ) {
					float	frate = (float)flush.now_time / (float)flush.max_time;
					float	rate = Conversion.cosf( mg_calc.mgAngleLimit( frate * ( MG_PI * 0.5f ) ) );

					light_info.ambient[ 0 ] = check_rgba_limmit_2( light_info.ambient[ 0 ] * rate );
					light_info.ambient[ 1 ] = check_rgba_limmit_2( light_info.ambient[ 1 ] * rate );
					light_info.ambient[ 2 ] = check_rgba_limmit_2( light_info.ambient[ 2 ] * rate );
				}
				break;
		}//switch()	点滅系終了
	}

	/************************************************************************
	*
	*	剣の軌跡エフェクト
	*
	************************************************************************/
	public static void InitializeSwordEffect()
	{
		// A null texture disables StepSwordEffect and DrawSwordEffect until AssignSwordEffect
		// runs.
		sword_tex = null;
		for( int i = 0; i < SW_EFFECT_NUM; i++ ) {
			sw_effect2[ i ] = null;
		}
	}

	public static void AssignSwordEffect( mgCStack stack , mgCTexture tex )
	{
		// Without both a stack and a texture, nothing is created and the trails stay disabled.
		if( !stack || !tex ) return;

		sword_tex = tex;
		int sto_block = sword_tex.block;

		for( int i = 0 ; i < SW_EFFECT_NUM ; i ++ ) {
			sw_effect2[ i ] = new CSWordAfterEffect();
			sw_effect2[ i ].Initialize( stack , 8 , 8 );
		}

		// Slots 0 and 1 get identical SetTexture arguments; slots 2 and 3 differ only in the
		// offset pairs 64,0 and 0,32.
		sw_effect2[ 0 ].SetTexture( sto_block , sword_tex , 0 , 0 , 64 , 32 );
		sw_effect2[ 1 ].SetTexture( sto_block , sword_tex , 0 , 0 , 64 , 32 );

		sw_effect2[ 2 ].SetTexture( sto_block , sword_tex , 64 , 0 , 64 , 32 );

		sw_effect2[ 3 ].SetTexture( sto_block , sword_tex , 0 , 32 , 64 , 32 );
	}

	public static void StartSwordEffect( int scene_id , mgCFrame fr1 , mgCFrame fr2 , int len , int frm_time , int deray )
	{
		if( !fr1 || !fr2 ) return;

		// Only party scene ids 0..3 get a trail; other ids are ignored.
		if( 0 <= scene_id && scene_id <= 3 ) {
			if( sw_effect2[ scene_id ] != null ) {
				sw_effect2[ scene_id ].StartEffect( fr1 , fr2 , len , frm_time , deray );
			}
		}
	}

	public static void StepSwordEffect()
	{
		if( !sword_tex ) return;

		for( int i = 0 ; i < SW_EFFECT_NUM ; i ++ ) {
			if( sw_effect2[ i ] != null ) sw_effect2[ i ].Step();
		}
	}

	public static void DrawSwordEffect()
	{
		int i;
		if( !sword_tex ) return;

		//表示数をカウント
		i = 0;
		int ito = 0;
		// Counts visible trails first so the draw pass is skipped when none show.
		while( i < SW_EFFECT_NUM ) {
			if( sw_effect2[ i ] != null && sw_effect2[ i ].IsDraw() ) ito++;
			i++;
		}
		if( ito < 1 ) return;

		mgCDrawManager drawManager = mglib.mgGetDrawManager();
		i = 0;
		while( i < SW_EFFECT_NUM ) {
			if( sw_effect2[ i ] == null ) {
				i++;
				continue;
			}

			// Every existing trail rebuilds its point list and draws, not only those counted as
			// visible.
			sw_effect2[ i ].CreatPointList();
			sw_effect2[ i ].Draw();
			i++;
		}
	}

	/************************************************************************
	*
	*	死亡エフェクト
	*
	************************************************************************/
	public static void InitBtlDeadEffect( bool init )
	{
		// Same init rule as the other Init calls: templates are deleted only when init is false.
		for( int i=0 ; i < BtlDeadEffect.Length ; i ++ ) {
			CCharacter chara = BtlDeadEffect[ i ];
			if( chara ) {
				if( !init ) chara.DeleteChara();
				BtlDeadEffect[ i ] = null;
			}
		}
		for( int i=0 ; i < BtlDeadEffect_small.Length ; i++ ) {
			CCharacter chara = BtlDeadEffect_small[ i ];
			if( chara ) {
				if( !init ) chara.DeleteChara();
				BtlDeadEffect_small[ i ] = null;
			}
		}
		BtlDeadEffectTexBk = -1;

		if( BtlDeadInfo != null ) {
			CBTL_EFFECT_DEAD effect;
			// Also releases each slot's copied character, then drops the table so BuildDeadEffect
			// must run again.
			for( int i=0 ; i < CHARA_FLUSH_SEQ_NUM ; i++ ) {
				effect = BtlDeadInfo[ i ];
				if( effect != null ) {
					if( effect.base_chara ) {
						if( !init ) effect.base_chara.DeleteChara();
						effect.base_chara = null;
					}
					BtlDeadInfo[ i ] = null;
				}
			}
			BtlDeadInfo = null;
		}
	}

	public static void InitStatusEffect()
	{
	}

	public static void BuildDeadEffectSrc( FileBytePtr data_address , mgCStack stack , int texbk )
	{
		// Records the texture bank; InitBtlDeadEffect resets it to -1.
		BtlDeadEffectTexBk = texbk;

		//	テーブルやエフェクトで使うモデルやモーションを保障する領域。
		mgCStack r_stack = stack;

		int out_size;
		//	キャラデータロード。
		FileBytePtr ext_pac = (FileBytePtr)default(BytePtr);
		// Loads the large template from monsini2.chr; the same load settings are reused for the
		// small template with only the pack changed.
		ext_pac = @file.GetPackFile( data_address , "monsini2.chr" , out out_size );

		LoadChrInfo ld = new LoadChrInfo();
		ld.info				= mloop._chara_build_cfgname;
		ld.model_stack		= r_stack;
		ld.motion_stack		= r_stack;
		ld.ol_flag			= true;

		if( ext_pac ) {
			ld.pack = ext_pac;
			BtlDeadEffect[ 0 ] = mg_memory.NEW<CCharacter>( r_stack );
			BtlDeadEffect[ 0 ].InitChara( true );	//現在のモデルをクリア
			BtlDeadEffect[ 0 ].LoadChrFile( ld );
			BtlDeadEffect[ 0 ].SetMotion( "立ち" , MTN.NO_LOOP|MTN.NO_INT );
		}
		ext_pac = @file.GetPackFile( data_address , "monsini2_s.chr" , out out_size );
		if( ext_pac ) {
			ld.pack = ext_pac;
			BtlDeadEffect_small[ 0 ] = mg_memory.NEW<CCharacter>( r_stack );
			BtlDeadEffect_small[ 0 ].InitChara( true );	//現在のモデルをクリア
			BtlDeadEffect_small[ 0 ].LoadChrFile( ld );
			BtlDeadEffect_small[ 0 ].SetMotion( "立ち" , MTN.NO_LOOP|MTN.NO_INT );
		}
	}

	public static void BuildDeadEffect( mgCStack stack )
	{
		if( !stack ) return;
		// Needs both templates; otherwise BtlDeadInfo stays null and every death effect call
		// returns early.
		if( !BtlDeadEffect[ 0 ]  || !BtlDeadEffect_small[ 0 ] ) return;

		// Sixteen slots, sized by the flash sequence count.
		BtlDeadInfo = mg_memory.NEW_TABLE<CBTL_EFFECT_DEAD>( null , CHARA_FLUSH_SEQ_NUM );
		for( int i = 0 ; i < CHARA_FLUSH_SEQ_NUM ; i++ ) {
			CBTL_EFFECT_DEAD info = BtlDeadInfo[ i ];
			info.flag = false;
			info.scene_id = -1;
		}
	}

	/************************************************************************
	*	死亡エフェクトの描画
	***********************************************************************/
	public static void DrawBtlDeadEffect()
	{
		if( BtlDeadInfo == null ) return;
		// Skips the draw pass when no slot is active.
		if( IsDrawDeadEffect() < 1 ) return;

		mgCDrawManager drawManager = mglib.mgGetDrawManager();

		for( int i=0 ; i < CHARA_FLUSH_SEQ_NUM ; i++ ) {

			CBTL_EFFECT_DEAD info = BtlDeadInfo[ i ];
			if( !info.flag || info.base_chara == null ) continue;
		
			// The motion rate advances here rather than in a separate step, reaching 1.0 after 36
			// draws at about 0.0279 per draw.
			info.mot_rate += 0.027906979f;
			if( info.mot_rate > 1.0f ) info.mot_rate = 1.0f;

			info.base_chara.SetPosition( info.m_pos );
			info.base_chara.SetScale( info.m_scale );
			info.base_chara.SetRotation( info.m_rot );
			info.base_chara.SetNowMotionRate( info.mot_rate );

			info.base_chara.StepMotion( 1.0f );
			info.base_chara.DrawStep( 1.0f );
			info.base_chara.DrawDirect();
			// The slot's copied character is kept, so BtlDeadEffectOn will not reuse this slot
			// until InitBtlDeadEffect clears it.
			if( 1.0f <= info.mot_rate ) {
				info.flag = false;
				info.scene_id = -1;
			}
		}
	}

	public static void DrawBtlDeadBlurEffect()
	{
	}

	public static int IsDrawDeadEffect()
	{
		int ret = 0;
		if( BtlDeadInfo == null ) return 0;

		for( int i=0 ; i < CHARA_FLUSH_SEQ_NUM ; i++ ) {
			CBTL_EFFECT_DEAD info = BtlDeadInfo[ i ];
			// Returns the number of slots whose flag is set.
			if( info.flag ) ret++;
		}
		return ret;
	}

	public static void BtlDeadEffectOn( CScene scene , int scene_id , BTLEFF_DEAD set_type = BTLEFF_DEAD.BIG , bool zmask_on = true )
	{
		Vector3 pos;

		if( BtlDeadInfo == null ) return;
		if( !scene ) return;

		// Uses the first slot that is idle and holds no copied character.
		for( int i = 0 ; i < CHARA_FLUSH_SEQ_NUM ; i++ ) {
			CBTL_EFFECT_DEAD info = BtlDeadInfo[ i ];
			if( info == null ) continue;
			if( info.flag ) continue;//起動中だったら飛ばす
			if( info.base_chara != null ) continue;//メモリが残ってたら新規で起動しない

			CCharacter2 chara = scene.GetCharacter( scene_id );
			BTL_CHARA_INFO btl_info = dq_battle.btlChrMan.GetCharaInfoPtrScene( scene_id );
			if( !chara || !btl_info ) continue;

			// Units whose act_param.use_dead_effect is 0 get no effect and no sound.
			if( btl_info.act_param.use_dead_effect == 0 ) break;
			info.flag = true;
			info.scene_id = (short)scene_id;

			chara.GetEntryObjectPos( 0 , out pos );
			// The effect is placed at y -1 whatever the entry object's height.
			pos.y = -1f;

			//回転
			info.m_rot = chara.GetRotation();

			Vector3 t = Conversion.ToDQ8Pos( App.cameraManager.GetActiveUnityCamera().transform.localPosition );
			// Turns the effect about Y to face the active camera, using atan2 of the x and z
			// offsets from the effect to the camera.
			info.m_rot.y = mg_calc.mgAngleLimit( Conversion.atan2f( t.x-pos.x, t.z-pos.z ) );

			info.m_pos = pos;
			info.mot_rate = 0.0f;
			// Scale starts from mgUnitVector and is multiplied by the unit's dead_scale.
			mg_calc.mgUnitVector( out info.m_scale );
			mg_calc.mgVu0ScaleVector( out info.m_scale , info.m_scale , btl_info.act_param.dead_scale );

			chara.SetFadeOutStep( 0.05f );
			// The dying character starts fading and its Unity rendering is switched off.
			chara.SetDrawOffFlag( (uint)CHARA_DRAWOFF.UNITY_RENDER );

			// This slot is already flagged, so the count includes it. With two effects already
			// playing, the count is 3 and the small template is used.
			if( set_type==BTLEFF_DEAD.SMALL || 3 <= IsDrawDeadEffect() ) {
				info.base_chara = new CCharacter();
				// Each slot gets its own copy of the template so effects play independently of one
				// another.
				BtlDeadEffect_small[ 0 ].Copy( info.base_chara , null );
				info.base_chara.SetMotion( "立ち" , MTN.NO_LOOP|MTN.NO_INT );
			} else {
				info.base_chara =new CCharacter();
				BtlDeadEffect[ 0 ].Copy( info.base_chara , null );
				info.base_chara.SetMotion( "立ち" , MTN.NO_LOOP|MTN.NO_INT );
			}

			snd_mngr.sndSePlay( dq_battle.btlMainInfo.BasicSndID , (int)eBtlBasicSND.ID_DEAD , snd_mngr.sndGetVoiceID() );

			break;
		}
	}

	public static void BattleCharaMaterialWrite( CCharacter2 chara , BTL_MAT flag = 0 )
	{
		if( !chara ) return;
	}

	/************************************************************************
	*-------------------------------------------------------------------------
	*	
	*	予備
	*
	*-------------------------------------------------------------------------
	************************************************************************/
	public static void InitRemainEffectChara()
	{
	}

	public static void EntryRemainEffectChara( int scene_id )
	{
	}

	public static void StepRemainEffectChara( dqCScene scene )
	{
	}

	public static void DrawRemainEffectChara( dqCScene scene )
	{
	}
}
