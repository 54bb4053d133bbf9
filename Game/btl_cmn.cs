/*
 * Tracks the current encounter in private static state: the run flag, encounter type, first-attack
 * state, battle map number and tile number, all exposed through getters and setters. DebugEncount,
 * EventEncount, RandomEncount and ScoutEncount each return at once if the run flag is already set.
 * Otherwise RandomEncount and ScoutEncount set it unless a party talk is running, EventEncount
 * sets it only when an event battle is booting, and DebugEncount only under its debug conditions.
 * PreCheckSymbolEncount clears the flag and type, and PostEncount clears the debug triggers.
 * AdjustCameraParameters shifts the camera aim using a two-entry history of battle progress.
 */
using UnityEngine;

public static class btl_cmn
{
	public enum ENCOUNT_TYPE
	{
		SYMBOL = 0,		// 通常シンボルエンカウント
		SCOUT,			// イベント一本扇
		RANDOM,			// エンカウント
		EVENT,			// マップイベントバトル特殊
		DEBUG,
		NUM,
		NONE,
	};

	public enum AUTO_CMD
	{
		FIGHT = 0,
		RUNAWAY,
		THREATEN,
		NONE,
	};

	public enum AUTO_CMD_TYPE
	{
		NONE = 0,
		ATTACK,
		DEFENSE,
		CHARGE,
		OK,
	};

	public enum AUTO_TILE
	{
		RANDOM = 0,
		FIX,
		KIZUCHI_FIX,
	};

	/// <summary>
	/// Once this is true, all four encounter entry points return immediately. In this class, only
	/// PreCheckSymbolEncount and the map and party-talk checks in DebugEncount clear it.
	/// </summary>
	private static bool			sRunBattleFlag = false;
	private static ENCOUNT_TYPE	sEncountType = ENCOUNT_TYPE.NONE;
	private static FIRST_ATTACK	sFirstAttack = FIRST_ATTACK.NONE;

	private static int	sBattleMapNo = -1;		// バトルマップ番号
	private static int	sEncountTileNo = -1;	// エンカウントのタイル番号


	public static LoadChrSndInfo sLoadInfo = new LoadChrSndInfo();

	///** シンボルエンカウントの初期化 **/
	public static void InitSymbolEncount()
	{
		// Symbol encounters use this fixed battle map rather than one derived from the encounter
		// polygon.
		sBattleMapNo = dq_mapinfo.SearchMapNo("b01z01");
	}

	///** シンボルエンカウント前の事前チェック **/
	public static void PreCheckSymbolEncount()
	{
		sRunBattleFlag = false;
		sEncountType = ENCOUNT_TYPE.NONE;
	}


	///**	デバッグエンカウント **/
	public static void DebugEncount()
	{
		if (sRunBattleFlag) {
			return;
		}

		int main_map_no = dq_mapjump.GetMainMapNo();

		//==================================================
		//		バトルテスト用エンカウント
		//==================================================
		if ( DebugDefs.BATTLE_DEBUG && DebugInput.GetKeyTrig(DebugKey.SHORTCUT) ) {
			BattleDebug.EasyEncount = true;	// 1000エンカウントをぶらさげた状態にする
			BattleDebug.StartBattle = true;	// エンカウントをおこしたときにバトル画面から始まる
		}

		//===============================================
		//      モンスターEasyチェック
		//===============================================
		if ( BattleDebug.EasyEncount )
		{
			// A debug battle starts only while walking on a map that passes the battle boot check.
			// Otherwise EasyEncount stays set and the test runs again on the next call.
			if (BattleDebug.StartBattle && dq_main.IsWalkLoop() && dq_mapinfo.IsBootBattle(main_map_no))
			{
				//---------------------------------------
				// パラメータ初期化
				BattleDebug.ClearOrderParameter();
				// ClearOrderParameter does not touch EncountTileNo, so a tile chosen beforehand
				// survives; a value of 0 or less keeps the current tile.
				if ( BattleDebug.EncountTileNo > 0 ) {
					sEncountTileNo = BattleDebug.EncountTileNo;
				}

				BattleDebug.SettingEnvironment();
				sEncountType = ENCOUNT_TYPE.DEBUG;
				sRunBattleFlag = true;

				// The battle map comes from the current map and the encounter polygon under the
				// player.
				sBattleMapNo = dq_mapinfo.GetBattleMapNo(main_map_no, dq_ctrl.main_ctrl_info.enc_poly);
				sFirstAttack = BattleDebug.FirstAttackNormal;

				dq_battle.SetOrderEncount(-1, null);	// バトルOrder

				BattleDebug.OrderBattleSelFlag = true;	// ShortCutボタンにて発動した
			}
		}
		else if ( BattleDebug.OrderEncount && BattleDebug.StartBattle && dq_main.IsWalkLoop() && dq_mapinfo.IsBootBattle(main_map_no) )
		{
			//---------------------------------------
			// オーダーバトル遭遇
			BattleDebug.SettingEnvironment();
			sEncountType = ENCOUNT_TYPE.DEBUG;
			sRunBattleFlag = true;

			// A named map wins; a null or empty name falls back to the fixed map.
			if ( !string.IsNullOrEmpty(BattleDebug.MapName) ) {
				sBattleMapNo = dq_mapinfo.SearchMapNo(BattleDebug.MapName);
			}
			else {
				sBattleMapNo = dq_mapinfo.SearchMapNo("b01z01");	// デバッグ用は、固定マップ
			}

			// The order path casts the integer FirstAttack, while the easy path above uses
			// FirstAttackNormal.
			sFirstAttack = (FIRST_ATTACK)BattleDebug.FirstAttack;

			dq_battle.SetOrderEncount(-1, null);	// バトルOrder
			BattleDebug.OrderBattleSelFlag = true;	// ShortCutボタンにて発動した

			// Converts degrees to radians; a FieldAngle of 90 gives 2π × 0.25 ≈ 1.5708.
			BattleDebug.FieldAngleF = (Mathf.PI * 2.0f) * (BattleDebug.FieldAngle / 360.0f);
		}

		//===============================================
		//      戦闘起動不可?
		//===============================================
		if (!dq_mapinfo.IsBootBattle(main_map_no))
		{
			// These two checks run after the triggers above, so a battle flagged during this same
			// call is cancelled again. The type and map number stay as they were set.
			sRunBattleFlag = false;
		}

		//===============================================
		//      パーティ会話中?
		//===============================================
		if (ScriptFunc.IsPartyTalkMode())
		{
			sRunBattleFlag = false;
		}
	}

	///** イベント強制エンカウント [FALSE:VM停止]**/
	public static bool EventEncount()
	{
		if (sRunBattleFlag) {
			return false;
		}

		//===============================================
		//      パーティ会話中?
		//===============================================
		if (ScriptFunc.IsPartyTalkMode()) {
			return false;
		}

		int main_map_no = dq_mapjump.GetMainMapNo();
		bool ret_code = false;
		
		// イベントバトル
		if ( dq_ctrl_ext.IsRunEventBattleBoot() ) {
			// This is the only place where EventEncount returns true.
			sRunBattleFlag = true;
			sEncountType = ENCOUNT_TYPE.EVENT;
			sFirstAttack = FIRST_ATTACK.NONE;
			ret_code = true;
		}

		//	事前に設定した戦闘設定へ
		if ( sRunBattleFlag ) {
			EV_BTL_INFO_SET ev_btl_info = dq_ctrl_ext.GetRunEventBtlInfo();

			dq_battle.btlMainInfo.field_angle = ev_btl_info.map_angle;

			// A map_no of -1 means no map was given, so the map is derived from the current map
			// and the encounter polygon.
			if ( ev_btl_info.map_no != -1 ) {
				sBattleMapNo = ev_btl_info.map_no;
			}
			else {
				sBattleMapNo = dq_mapinfo.GetBattleMapNo(main_map_no, dq_ctrl.main_ctrl_info.enc_poly);
			}

			// The event tile number is cast to int and replaces the stored tile.
			sEncountTileNo = (int)ev_btl_info.tile_no;
		}

		return ret_code;
	}

	///** ランダムエンカウント **/
	public static bool RandomEncount()
	{
		if (sRunBattleFlag) {
			return false;
		}

		int main_map_no = dq_mapjump.GetMainMapNo();
		// Reads the tile number already stored, for example by SetEncountTileNo, and writes it
		// back below unchanged.
		int tileNo = GetEncountTileNo();

		//===============================================
		//      パーティ会話中?
		//===============================================
		if (ScriptFunc.IsPartyTalkMode()) {
			return false;
		}

		sRunBattleFlag = true;			// 戦闘起動
		sEncountType = ENCOUNT_TYPE.RANDOM;
		sEncountTileNo = tileNo;
		sFirstAttack = BattleDebug.FirstAttackNormal;
		dq_battle.SetOrderEncount(-1, null);	// バトルOrder
		sBattleMapNo = dq_mapinfo.GetBattleMapNo(main_map_no, dq_ctrl.main_ctrl_info.enc_poly);


		return true;
	}

	///** イベント一本扇 **/
	public static bool ScoutEncount(ENCOUNT_MONSTER_LIST mons_list)
	{
		if (sRunBattleFlag) {
			return false;
		}

		//===============================================
		//      パーティ会話中?
		//===============================================
		int main_map_no = dq_mapjump.GetMainMapNo();
		if (ScriptFunc.IsPartyTalkMode()) {
			return false;
		}

		sRunBattleFlag = true;			// 戦闘起動
		sEncountType = ENCOUNT_TYPE.SCOUT;
		// Scout battles carry no tile; the first-attack state and the monster list both come from
		// mons_list.
		sEncountTileNo = -1;
		sFirstAttack = mons_list.first_atk;
		dq_battle.SetOrderEncount(-1, mons_list);	// バトルOrder
		sBattleMapNo = dq_mapinfo.GetBattleMapNo(main_map_no, dq_ctrl.main_ctrl_info.enc_poly);
		return true;
	}


	///** エンカウントの後処理 **/
	public static void PostEncount()
	{
		// Clearing the debug triggers stops DebugEncount from starting another debug battle after
		// this one.
		BattleDebug.StartBattle = false;
		BattleDebug.EasyEncount = false;
		BattleDebug.OrderEncount = false;
	}


	///* バトルマップ番号のセット */
	public static void SetBattleMapNo(int btlMapNo)
	{
		sBattleMapNo = btlMapNo;
	}

	///* バトルマップ番号のゲット */
	public static int GetBattleMapNo()
	{
		return sBattleMapNo;
	}

	///* エンカウントタイル番号のセット */
	public static void SetEncountTileNo(int tileNo)
	{
		sEncountTileNo = tileNo;
	}

	///* エンカウントタイル番号のゲット */
	public static int GetEncountTileNo()
	{
		return sEncountTileNo;
	}

	///* 先制状態のゲット */
	public static FIRST_ATTACK GetFirstAttack()
	{
		return sFirstAttack;
	}

	///* 戦闘中のゲット */
	public static bool IsRunBattle()
	{
		return sRunBattleFlag;
	}

	public static ENCOUNT_TYPE GetEncountType()
	{
		return sEncountType;
	}

	//----------------------------------
	// バトルカメラ調整
	//----------------------------------
	public const float TOUCH_BATTLE_CAMERA_FOV = 80.0f;	// カメラのFOV
	/// <summary>
	/// Index 0 is the progress tested by the current call and index 1 the value read by the
	/// previous call. Starting at 10, 10 puts the first two calls inside the adjusting range.
	/// </summary>
	private static int[] localProgress = new int[]{ 10, 10 };	// 戦闘中フェーズの保持
	public const float TOUCH_BATTLE_CAMERA_INPUT_Y_ADD = -0.34f;	// カメラのY位置位設定(.UIRootの座標をこのY句動かしたときに下端片の切れが0になる高さ)

	// 調整必須判定
	private static bool IsAdjustCamera(int prg)
	{
		// バトル開始最初のフェーズで、コールループ開始時じゃないか、最初のターンの時
		if ( (prg >= 10 && prg < 30 && prg != 21) ) {
			// Progress 10 to 29 qualifies, except 21, so 21 and 30 never adjust. With a monster
			// team, progress 15 adjusts only if MonsterTeamFirstTurn is false.
			if ( btl_monsterteam.IsMonsterTeamEnable() ) {
				if ( !btl_monsterteam.MonsterTeamFirstTurn() ) {
					return true;
				}
			}
			else {
				return true;
			}
		}
		return false;
	}


	// カメラパラメータ調整
	public static void AdjustCameraParameters(ref Vector3 pos, ref Vector3 aim, out float fov, Vector3 rot)
	{
		// The FOV is always 80, whether or not the aim is adjusted.
		fov = TOUCH_BATTLE_CAMERA_FOV;

		// カメラ調整
		if ( IsAdjustCamera(localProgress[0]) ) {

			// For example, GetDiffHeight 100 with a screen height of 1000 adds 0.05, so aim.y
			// moves by -0.34 + 0.05 = -0.29.
			aim.y += TOUCH_BATTLE_CAMERA_INPUT_Y_ADD;

			float add = NGUICamera2DControl.GetDiffHeight() / ConstDef.GetScreenHeight() * 0.5f;
			aim.y += add;
		}

		// 進行度チェック
		localProgress[0] = localProgress[1];
		localProgress[1] = dq_battle.btlMainInfo.progress;
	}


  public static BytePtr Alloc(int size, mgCStack stack = null) {
    // A size of 0 or less fails the assert, which UnityEngine.Debug.Assert reports by logging.
    Debug.Assert(size > 0);

    // The buffer length is mg_memory.GetConvertSize(size) rather than size itself, and each call
    // returns a new zero-filled array.
    int convert_size = mg_memory.GetConvertSize(size);

    return new BytePtr(new byte[convert_size]);
  }
  
  public static BytePtr Alloc64(int size, mgCStack stack = null) {
    Debug.Assert(size > 0);

    // Works like Alloc, except the converted size is also passed through mg_memory.algn64_size.
    int convert_size = mg_memory.algn64_size(mg_memory.GetConvertSize(size));

    return new BytePtr(new byte[convert_size]);
  }
}
