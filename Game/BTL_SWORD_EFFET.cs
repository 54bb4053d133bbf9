/*
 * Starts a sword-trail effect for party slots whose current motion matches a table entry for their
 * equipped weapon type. Update runs once per call over slots 0 to 3. A slot matches when its
 * motion name and weapon type equal an entry and its frame wait has reached that entry's
 * threshold. dat_bse keeps each slot's previous result, so the effect starts only on the call
 * where a match first appears, not on every matching call.
 */
using UnityEngine;



public class BTL_SWORD_EFFET
{
	private EQUIPTYPE type;
	private float str;
	private int len;
	private string name;
	
	public BTL_SWORD_EFFET( EQUIPTYPE type, float str, int len, string name )
	{
		this.type = type;
		this.str  = str;
		this.len  = len;
		this.name = name;
	}

	/// <summary>
	/// Only slot 0 has entries; slots 1 to 3 are null, so bse_num gives them 0 and their search
	/// loop never runs.
	/// </summary>
	private static BTL_SWORD_EFFET[][]bse_chr = new BTL_SWORD_EFFET[][]{
	 new BTL_SWORD_EFFET[]{
	 	new BTL_SWORD_EFFET( EQUIPTYPE.WTYPE_BUMERAN,	0.657f,	10, "攻撃１A" ),
		new BTL_SWORD_EFFET( EQUIPTYPE.WTYPE_BUMERAN,	0.51f,	11, "攻撃１B" ),
	 }, null, null, null
	};
	
	/// <summary>
	/// Counts are taken once at static initialization, so they must change together with bse_chr.
	/// </summary>
	private static int[]bse_num = new int[]{
		bse_chr[0] == null ? 0 : bse_chr[0].Length,
		bse_chr[1] == null ? 0 : bse_chr[1].Length,
		bse_chr[2] == null ? 0 : bse_chr[2].Length,
		bse_chr[3] == null ? 0 : bse_chr[3].Length,
	};
	
	// 武器(剣の種類)開始フレーム、幅、パーティ補正
	private static int[] dat_wdt = new int[]{ 96, 96, 80, 80 };
	private static bool[] dat_bse = new bool[4];
	
	/*===========================================================================*/
	
	public static void Update( dqCScene scene )
	{
		for( int pc_pos = 0; pc_pos < 4; pc_pos++ ){
			CCharacter2 pc_chr = scene.GetCharacter( pc_pos );
			// The sword character for a slot sits at scene index 8+pc_pos*3, e.g. slot 2 uses 14;
			// the frame below comes from it, not from pc_chr.
			CCharacter2 sword  = scene.GetCharacter( 8+pc_pos*3 );
			
			if( !pc_chr || !sword ) continue; mgCFrame pc_frm = sword.GetFrame();
			
			if( !pc_frm ) continue;
			
			mgCFrame frm_p1, frm_p0;
			
			float pc_now_wait				 =	pc_chr.GetNowFrameWait();	int pc_sword	= dq_main.SaveData.UserData.CheckSwordType(pc_pos);
			string pc_motionname			 =	pc_chr.GetNowMotionName();	if( pc_motionname == null ) continue;
			
			// When this value is zero or less the loop exits, so this slot and all later slots are
			// skipped for this call.
			if( btl_pcinfo.btlPCInfo[pc_pos].GetCoffinState() <= 0 ) break;
			
										bool tbl_hit =false;	BTL_SWORD_EFFET[]	tbl = null;	BTL_SWORD_EFFET	dat = null;
												
	 tbl = ( pc_pos==0 ) ? bse_chr[0] : ( pc_pos==1 ) ? bse_chr[1] : ( pc_pos==2 ) ? bse_chr[2] : bse_chr[3];		
																																		
	for( int c=0; c < bse_num[pc_pos]; c++ ){
			dat = tbl[c]; if( dat.type != (EQUIPTYPE)pc_sword ) continue; if( dat.name != pc_motionname ) continue;
			// For example, with a wait of 0.6 the "攻撃１A" entry is skipped because 0.6 < 0.657, and
			// the search moves on.
			if( pc_now_wait<dat.str ) continue; tbl_hit = true; break;
	}
		
	// Fires only on a false-to-true change; dat_bse is updated after the check, every time the
	// slot gets this far.
	if(  tbl_hit && !dat_bse[pc_pos] ){
	
		frm_p1 = pc_frm.SearchFrame( "ken01" ); frm_p0 = pc_frm.SearchFrame( "ken00" );
		
		dq_btleffect.StartSwordEffect( pc_pos, frm_p1,frm_p0, dat_wdt[pc_pos], dat.len, 0 );
	}	dat_bse[pc_pos] = tbl_hit;
		
		}
	}
	/*===========================================================================*/

}
