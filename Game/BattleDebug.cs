/*
 * Holds battle test settings as shared static fields and turns them into game state.
 * ClearOrderParameter puts the order-battle values back to their defaults, SettingEnvironment
 * applies the player level, party size and time of day, and SettingBattleMonster copies the
 * monster groups into an encounter list. The Log helpers print only while DebugDefs.BATTLE_LOG_OUT
 * is set. DebugDisplay draws monster stats and the camera direction with Unity's immediate-mode
 * GUI while in battle mode. A value set once stays until something resets it.
 */
using System;

using UnityEngine;

public static class BattleDebug
{
	//=============================================
	//      パブリック変数
	//=============================================
	public const int MONS_ID_INVALID = 99;
	/// <summary>
	/// SettingBattleMonster also uses this value as the first-attack rate whenever FirstAttack is
	/// not 0.
	/// </summary>
	public const int MONS_ID_START = 100;

	public static bool EasyEncount = false;
	public static bool OrderEncount = false;
	public static bool StartBattle = false;

	public static int EncountTileNo = 0;

	/// <summary>
	/// Monster ids per group, paired by index with MonsterNum; MONS_ID_INVALID fills the unused
	/// slots.
	/// </summary>
	public static int[] MonsterNo = new int[]{ MONS_ID_INVALID,MONS_ID_INVALID,MONS_ID_INVALID,MONS_ID_INVALID };
	/// <summary>
	/// Group sizes; SettingBattleMonster counts each positive entry as a group. ClearOrderParameter
	/// restores these same defaults: one monster in group 0 and none elsewhere.
	/// </summary>
	public static int[] MonsterNum = new int[]{ 1,0,0,0 };
	public static int[] MonsterActIdx = new int[]{ -1,-1,-1,-1 };	// individual

	public static int FirstAttack = 0;

	public static int PlayerLevel = 0;
	public static int PlayerNum = 0;

	public static float Time = 0.0f;

	public static string MapName = null;

	//	モンスターのデフォイベント設定
	public static STATUS_EFF MonsterDefaultSTEFF = STATUS_EFF.NONE;

	public static BTL_ROUND_RESULT BattleDebugResult = BTL_ROUND_RESULT.NONE;

	public static bool SHT_100P_FLAG = false;	// スーパーヘビートマホーク専用

	public static FIRST_ATTACK FirstAttackNormal = FIRST_ATTACK.NONE;

	public static int DropItemConfig = 0;	//	ドロップアイテムのドロップコンフィグ

	public static btl_cmn.AUTO_CMD AutoBattleCmd = btl_cmn.AUTO_CMD.NONE;
	public static btl_cmn.AUTO_CMD_TYPE AutoBattleCmdType = btl_cmn.AUTO_CMD_TYPE.NONE;
	public static btl_cmn.AUTO_TILE AutoBattleTile = btl_cmn.AUTO_TILE.RANDOM;

	public static bool OrderBattleSelFlag = false;
	public static bool AutoBattleCmdTypeSetFlag = false;
	public static int[] TeamMonsterActIdx = new int[]{ -1,-1,-1 };	// team

	public static int FieldAngle = 0;
	/// <summary>
	/// Field angle in radians, with -1 as the cleared value; btl_cmn.DebugEncount fills it from
	/// FieldAngle, which is in degrees.
	/// </summary>
	public static float FieldAngleF = -1.0f;

	//=============================================
	// オーダーバトルパラメータクリア
	//=============================================
	public static void ClearOrderParameter()
	{
		//====	先制率
		BattleDebug.FirstAttack = 0;

		//====	レベル
		BattleDebug.PlayerLevel = 0;

		//====	パーティ人数
		BattleDebug.PlayerNum = 0;

		//====	時刻
		BattleDebug.Time = 0.0f;

		BattleDebug.MapName = null;

		//	モンスターデフォイベント
		BattleDebug.MonsterDefaultSTEFF = STATUS_EFF.NONE;

		for ( int i = 0; i < BattleDebug.MonsterNo.Length; i++ ) {
			BattleDebug.MonsterNo[i] = BattleDebug.MONS_ID_INVALID;
		}

		for ( int i = 0; i < BattleDebug.MonsterNum.Length; i++ ) {
			BattleDebug.MonsterNum[i] = 0;
		}

		for ( int i = 0; i < BattleDebug.MonsterActIdx.Length; i++ ) {
			BattleDebug.MonsterActIdx[i] = -1;
		}

		for ( int i = 0; i < BattleDebug.TeamMonsterActIdx.Length; i++ ) {
			BattleDebug.TeamMonsterActIdx[i] = -1;
		}

		// The loop above zeroed every entry, so group 0 is set back to one monster to match the
		// MonsterNum initializer.
		BattleDebug.MonsterNum[0] = 1;

		// FieldAngle, EncountTileNo and FirstAttackNormal keep their values; only the converted
		// radians are reset.
		BattleDebug.FieldAngleF = -1.0f;
	}

//----------------------------------------------------------------------
public static void Log(string str) {
  // All four log helpers print nothing unless this flag is set.
  if (DebugDefs.BATTLE_LOG_OUT) {
    Debug.Log(str);
  }
}

public static void LogWarning(string str) {
  if (DebugDefs.BATTLE_LOG_OUT) {
    Debug.LogWarning(str);
  }
}

public static void LogError(string str) {
  if (DebugDefs.BATTLE_LOG_OUT) {
    Debug.LogError(str);
  }
}

public static void VectorLog(string title, Vector3 vec) {
  if (DebugDefs.BATTLE_LOG_OUT) {
    // Each component is zero-padded to three integer and four decimal digits; for example 1.5
    // prints as 001.5000 and -2 as -002.0000.
    Log(string.Format(title + "{0:000.0000}, {1:000.0000}, {2:000.0000}\n", vec[0], vec[1], vec[2]));
  }
}

public static void MatrixLog(string title, Matrix4x4 mtx) {
  if (DebugDefs.BATTLE_LOG_OUT) {
    // Rows print in the order m00-m03, then m10-m13, and so on, each on its own indented line.
    Log(string.Format(title + "              {0:000.0000}, {1:000.0000}, {2:000.0000}, {3:000.0000}\n" +
                      "              {4:000.0000}, {5:000.0000}, {6:000.0000}, {7:000.0000}\n" +
                      "              {8:000.0000}, {9:000.0000}, {10:000.0000}, {11:000.0000}\n" +
                      "              {12:000.0000}, {13:000.0000}, {14:000.0000}, {15:000.0000}\n",
                      mtx.m00, mtx.m01, mtx.m02, mtx.m03,
                      mtx.m10, mtx.m11, mtx.m12, mtx.m13,
                      mtx.m20, mtx.m21, mtx.m22, mtx.m23,
                      mtx.m30, mtx.m31, mtx.m32, mtx.m33));
  }
}

	//=============================================
	//      バトルに使用する環境＆設定の格納
	//=============================================
	public static void SettingEnvironment() {
		//========================================
		//      プレイヤー
		//========================================
		//====	レベル
		if ( PlayerLevel > 0 ) {
			// A level of 0 keeps the current levels; otherwise party slots 0 to 3 each get
			// PlayerLevelUp with that level.
			for ( int i = 0; i < 4; i++ ) {
				user_param.PlayerLevelUp(i, PlayerLevel);
			}
		}
		//====	パーティ人数
		if ( PlayerNum > 0 ) {
			CUserData userdata = dq_main.SaveData.UserData;

			// The lineup is reset with PTLINE_INIT before members 0 to PlayerNum-1 are joined in
			// order; PlayerNum 2 joins members 0 and 1.
			userdata.InitJoinParyChara(CUserData.PTLINE.PTLINE_INIT);

			for ( int i = 0; i < PlayerNum; i++ ) {
				userdata.JoinPartyChara(i);
			}
		}

		//====	時刻変更
		if ( Time > 0.0f ) {
			// A time of 0 leaves the scene clock unchanged.
			float time = Time;

			mloop.GetMainScene().SetTime(time);
		}

	}
	//==============================================
	//      モンスター設定
	//==============================================
	public static void SettingBattleMonster(ENCOUNT_MONSTER_LIST encountMonsList)
	{
		int count = 0;

		//=== 遭遇火数取得
		for (int i = 0; i < MonsterNum.Length; i++) {
			// Counts the positive entries; MonsterNum {2,3,0,0} gives 2 groups.
			if (MonsterNum[i] > 0) {
				count++;
			}
		}

		encountMonsList.groupCount = count;
		encountMonsList.first_atk = (FIRST_ATTACK)FirstAttack;
		// A FirstAttack of 0 gives a rate of 0; any other value gives MONS_ID_START (100).
		encountMonsList.first_atk_rate = (FirstAttack == 0) ? (0) : (BattleDebug.MONS_ID_START);
		
		//====	モンスターコード_決定
		for ( int i = 0; i < count; i++ ) {
			// Copies by position 0 to count-1. With {2,3,0,0}, info[0] gets 2 of MonsterNo[0] and
			// info[1] gets 3 of MonsterNo[1].
			encountMonsList.info[i].monsterCount = MonsterNum[i];
			encountMonsList.info[i].monsterID    = MonsterNo[i];
		}
	}


	//=============================================
	// バトルデバッグ表示
	//=============================================
	public static void DebugDisplay(dqCScene scene)
	{
		//----------------------------------
		// パラメータ
		if ( dq_main.IsBattleMode(false) ) {

			//----------------------------------
			// モンスタ
			if ( DebugDefs.BATTLE_ENEMY_PARAM_DISP ) {
				float dispx = 0.0f;
				float dispy;
				float dispw = Screen.width / 8.0f;
				float disph;
				// The GUI color and depth are saved here and restored after the boxes, so later
				// GUI drawing keeps its own settings.
				Color defcolor = GUI.color;
				int defdepth = GUI.depth;

				BTL_CHARA_INFO[] objlist = new BTL_CHARA_INFO[32];
				// Up to 32 monsters are gathered into objlist; num is the number filled.
				int num = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, objlist, objlist.Length, true, true, false, -1, true);

				GUI.color = Color.white;
				GUI.depth = -1;

				for ( int i = 0; i < num; i++ ) {
					BTL_CHARA_INFO obj = objlist[i];
					// Stats are read from index 1 of each sts_param array.
					string str = string.Format("ID: {0,3}\nHP: {1,4}\nMP: {2,4}\nPW: {3,4}\nDF: {4,4}\nAG: {5,4}",
												obj.unit_id, obj.GetHp(), obj.GetMp(),
												obj.sts_param.power[1], obj.sts_param.defence[1], obj.sts_param.agility[1]);
					// Boxes sit side by side at y 280, each an eighth of the screen wide, so eight
					// of them span the width.
					GUI.Box(new Rect(dispx, 280.0f, dispw, 100), str);

					dispx += dispw;
				}

				GUI.color = defcolor;
				GUI.depth = defdepth;
			}


			//----------------------------------
			// カメラ
			CCameraControl cam = scene.GetActiveCamera();

			float dispx1 = 0.0f;
			float dispy1 = Screen.height - (50+80);
			float dispw1 = 80;
			float disph1 = 80;
			Color defcolor1 = GUI.color;
			int defdepth1 = GUI.depth;
			// Takes the unit camera direction. Each component is then multiplied by 360/(2π), that
			// is 180/π, and printed with two decimals.
			Vector3 nomrot = Vector3.Normalize(cam.GetDir());
			string str1 = string.Format("Battle CAM\nX: {0:F2}\nY: {1:F2}\nZ: {2:F2}", nomrot.x*(360.0f/(Mathf.PI*2)), nomrot.y*(360.0f/(Mathf.PI*2)), nomrot.z*(360.0f/(Mathf.PI*2)));

			GUI.color = Color.white;
			GUI.depth = -1;
			GUI.Box(new Rect(dispx1, dispy1, dispw1, disph1), str1);

			GUI.color = defcolor1;
			GUI.depth = defdepth1;
		}

	}
}
