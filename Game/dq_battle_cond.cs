/*
	@file	model/battle/dq_battle_cond.cs
	戦闘条件系の処理
*/


public static class dq_battle_cond
{
	/// <summary>
	/// Capacity of the player-side snapshot. Both Push and Pop ask ChooseSide for at most this many
	/// characters, so at most 8 units are saved or restored.
	/// </summary>
	public const int mc_PushedCharaInfoMax = 8;

	/// <summary>
	/// Snapshot table allocated once in the static constructor. PushPlayerSideStatus copies into
	/// its existing entries instead of replacing them, so the same slots are reused on every push.
	/// </summary>
	public static BTL_CHARA_INFO[]		m_PushedCharaInfo;
	/// <summary>
	/// Number of valid entries in m_PushedCharaInfo. PopPlayerSideStatus loops over only this many.
	/// </summary>
	public static int					m_PushedCharaInfoNum;
	/// <summary>
	/// Set by PushPlayerSideStatus and cleared by PopPlayerSideStatus. It is read back through
	/// IsPushedPlayerSideStatus.
	/// </summary>
	public static bool					m_IsPushedCharaInfo;

	// 戦闘の条件を管理
	public static CBattleConditionManager	btlConditionMan;

	static dq_battle_cond()
	{
		// The table is created before the manager. The manager's constructor writes the push count
		// and flag on this class through Initialize.
		m_PushedCharaInfo = mg_memory.NEW_TABLE<BTL_CHARA_INFO>( null, mc_PushedCharaInfoMax );
		btlConditionMan = new CBattleConditionManager();
	}

	// 現在のバトルラウンドを取得
	public static int GetCurrentBattleRound()
	{
		// Adds one to the count reported by the monster AI, so a count of 0 is reported as round
		// 1.
		return dq_battle.monsterAI.getRoundCount() + 1;
	}
}



/*
	戦闘条件マネージャークラス
*/
public class CBattleConditionManager
{
	/// <summary>
	/// The most cheese that can be consumed in one battle. CanConsumeCheese checks the consumed
	/// total plus the requested volume against it.
	/// </summary>
	protected const int		mc_LimitOfConsumeCheese = 2;
	protected const int		mc_RequiredInoriNum = 4;
	protected const int		mc_RequiredKenjaNum = 7;

	protected int		m_ConsumedCheeseVol;
	/// <summary>
	/// Action id that must match the scene-0 character's current action before ApplyConsumeCheese
	/// commits the reservation. 0 means nothing is reserved.
	/// </summary>
	protected int		m_ReservedConsumeCheeseAction;
	protected int		m_ReservedConsumeCheeseVol;
	protected int 		m_InoriNum;		// 祈りの回数
	protected int		m_KenjaNum;		// 賢者を倒した数


	// コンストラクタ
	public CBattleConditionManager()
	{
		Initialize();
	}

	/*
		プレイヤー側のステータスを一時退避

		@return		true success, false failed
	*/
	public bool PushPlayerSideStatus()
	{
		// Scratch array that ChooseSide fills. Its return value becomes the saved count.
		BTL_CHARA_INFO[] chara_info = new BTL_CHARA_INFO[ dq_battle_cond.mc_PushedCharaInfoMax ];

		// プレイヤーサイドの情報を取得
		dq_battle_cond.m_PushedCharaInfoNum = dq_battle.btlChrMan.ChooseSide( GROUP_ABSID.PLAYER,
																			  chara_info,
																			  dq_battle_cond.mc_PushedCharaInfoMax,
																			  true,		// 生きているか
																			  true,		// エネミーも含む
																			  false,	// 死んでいるか
																			  -1,
																			  true );
		// 保存
		for ( int i = 0; i < dq_battle_cond.m_PushedCharaInfoNum; i++ ) {
			// Copies each chosen character into the matching slot of the static table, which keeps
			// the snapshot after this local array is gone.
			dq_battle_cond.m_PushedCharaInfo[ i ].Copy( chara_info[ i ] );
		}
		dq_battle_cond.m_IsPushedCharaInfo = true;

		// Returns the flag just set, so a call that reaches this line always returns true.
		return dq_battle_cond.m_IsPushedCharaInfo;
	}

	/*
		プレイヤー側のステータスを戻す

		@return		戻したキャラ数
	*/
	public int PopPlayerSideStatus( bool reset_tame_level = false )
	{
		// Fetches the current player side again, because units are matched by unit_id and not by
		// array position.
		BTL_CHARA_INFO[] chara_info = new BTL_CHARA_INFO[ dq_battle_cond.mc_PushedCharaInfoMax ];

		// プレイヤーサイドの情報
		int side_chara_num = dq_battle.btlChrMan.ChooseSide( GROUP_ABSID.PLAYER,
															 chara_info,
															 dq_battle_cond.mc_PushedCharaInfoMax,
															 true,		// 生きているか
															 true,		// エネミーも含む
															 false,		// 死んでいるか
															 -1,
															 true );
		// 元の情報を戻す
		int n = 0;
		// Each saved entry is searched for among the current units, at most 8 by 8. A saved unit
		// that is no longer on the side is skipped and not counted.
		for ( int i = 0; i < dq_battle_cond.m_PushedCharaInfoNum; i++ ) {
			int unit_id = dq_battle_cond.m_PushedCharaInfo[ i ].unit_id;
			for ( int j = 0; j < side_chara_num; j++ ) {
				if ( chara_info[ j ].unit_id == unit_id ) {
					// scene_id is read before the status copy and written back after it. The unit
					// keeps its current value whatever Copy does to the record.
					int scene_id = chara_info[ j ].scene_id;
					
					// Only sts_param is restored; the rest of the live record is left as it is.
					chara_info[ j ].sts_param.Copy( dq_battle_cond.m_PushedCharaInfo[ i ].sts_param );
					chara_info[ j ].scene_id = (short)scene_id;

					if ( reset_tame_level ) {
						chara_info[ j ].ResetTameLevel();
					}
					n++;
					break;
				}
			}
		}
		// The flag is cleared even when no saved unit was matched.
		dq_battle_cond.m_IsPushedCharaInfo = false;

		// Example: three units were pushed and two are still on the side, so this returns 2.
		return n;
	}

	/*
		プレイヤー側のステータスを一時退避しているか調べる

		@return		true pushed, false not pushed
	*/
	public bool IsPushedPlayerSideStatus()
	{
		return dq_battle_cond.m_IsPushedCharaInfo;
	}

	/*
		バトルロード中か
	*/
	public bool IsInBattleLoad()
	{
		// Battle load counts only inside an event battle whose monster group is one of the listed
		// ranked or VS_MYTEAM groups.
		if ( dq_ctrl_ext.IsRunEventBattle() ) {
			EV_BTL	eBtlID = dq_ctrl_ext.GetEventBattleMonsterGroupID();
			switch ( eBtlID ) {
			case EV_BTL.EV_BTL_BTLLOAD_G_1:
			case EV_BTL.EV_BTL_BTLLOAD_G_2:
			case EV_BTL.EV_BTL_BTLLOAD_G_3:
			case EV_BTL.EV_BTL_BTLLOAD_F_1:
			case EV_BTL.EV_BTL_BTLLOAD_F_2:
			case EV_BTL.EV_BTL_BTLLOAD_F_3:
			case EV_BTL.EV_BTL_BTLLOAD_E_1:
			case EV_BTL.EV_BTL_BTLLOAD_E_2:
			case EV_BTL.EV_BTL_BTLLOAD_E_3:
			case EV_BTL.EV_BTL_BTLLOAD_D_1:
			case EV_BTL.EV_BTL_BTLLOAD_D_2:
			case EV_BTL.EV_BTL_BTLLOAD_D_3:
			case EV_BTL.EV_BTL_BTLLOAD_C_1:
			case EV_BTL.EV_BTL_BTLLOAD_C_2:
			case EV_BTL.EV_BTL_BTLLOAD_C_3:
			case EV_BTL.EV_BTL_BTLLOAD_B_1:
			case EV_BTL.EV_BTL_BTLLOAD_B_2:
			case EV_BTL.EV_BTL_BTLLOAD_B_3:
			case EV_BTL.EV_BTL_BTLLOAD_A_1:
			case EV_BTL.EV_BTL_BTLLOAD_A_2:
			case EV_BTL.EV_BTL_BTLLOAD_A_3:
			case EV_BTL.EV_BTL_BTLLOAD_S_1:
			case EV_BTL.EV_BTL_BTLLOAD_S_2:
			case EV_BTL.EV_BTL_BTLLOAD_S_3:
			case EV_BTL.EV_BTL_BTLLOAD_VS_MYTEAM:
				return true;
			default:
				break;
			}
		}
		return false;
	}

	/*
		バトルロード中か（対チーム）
	*/
	public bool BattleLoadInMyTeam()
	{
		if ( IsInBattleLoad() ) {
			EV_BTL_INFO_SET	aBtlInfo = dq_ctrl_ext.GetRunEventBtlInfo();
			// The two variants differ only by the btl_type of the running event info. A battle
			// load of any other type is neither.
			if ( aBtlInfo.btl_type == EVBTL.EVBTL_BTLLOAD_ENEMY ) {
				return true;
			}
		}
		return false;
	}

	/*
		バトルロード中か（自分チーム）
	*/
	public bool BattleLoadInMyParty()
	{
		if ( IsInBattleLoad() ) {
			EV_BTL_INFO_SET aBtlInfo = dq_ctrl_ext.GetRunEventBtlInfo();
			if ( aBtlInfo.btl_type == EVBTL.EVBTL_BTLLOAD_MYTEAM ) {
				return true;
			}
		}
		return false;
	}

	/*
		対戦相手のチームIDを取得
	*/
	public int GetBattleLoadTeamID()
	{
		if ( IsInBattleLoad() ) {
			EV_BTL_INFO_SET aBtlInfo = dq_ctrl_ext.GetRunEventBtlInfo();
			// The first val entry is used as the team ID. Outside battle load the result is -1.
			return aBtlInfo.val[ 0 ];
		}
		return -1;
	}

	/*
		対戦相手の職業名を取得

		Return :	職業名
	*/
	public string GetBattleLoadTeamCaption()
	{
		if ( IsInBattleLoad() ) {
			int teamID = GetBattleLoadTeamID();
			// teamID comes from val[0], which GetBattleLoadTeamID returns while IsInBattleLoad
			// holds.
			return dq_main.SaveData.MonsterTeam.GetTeamCaption( teamID );
		}
		return null;
	}

	/*
		対戦相手の名前を取得

		Return :	名前
	*/
	public string GetBattleLoadTeamName()
	{
		if ( IsInBattleLoad() ) {
			int teamID = GetBattleLoadTeamID();
			return dq_main.SaveData.MonsterTeam.GetTeamName( teamID );
		}
		return null;
	}

	/*
		対戦相手のランクを取得

		@return	ランク
	*/
	public mos_team_arange.BL_RANK GetBattleLoadRank()
	{
		if ( IsInBattleLoad() ) {
			EV_BTL eBtlID = dq_ctrl_ext.GetEventBattleMonsterGroupID();
			// Each rank letter covers its _1 to _3 groups.
			switch ( eBtlID ) {
			case EV_BTL.EV_BTL_BTLLOAD_G_1:
			case EV_BTL.EV_BTL_BTLLOAD_G_2:
			case EV_BTL.EV_BTL_BTLLOAD_G_3:
				return mos_team_arange.BL_RANK.G;
			case EV_BTL.EV_BTL_BTLLOAD_F_1:
			case EV_BTL.EV_BTL_BTLLOAD_F_2:
			case EV_BTL.EV_BTL_BTLLOAD_F_3:
				return mos_team_arange.BL_RANK.F;
			case EV_BTL.EV_BTL_BTLLOAD_E_1:
			case EV_BTL.EV_BTL_BTLLOAD_E_2:
			case EV_BTL.EV_BTL_BTLLOAD_E_3:
				return mos_team_arange.BL_RANK.E;
			case EV_BTL.EV_BTL_BTLLOAD_D_1:
			case EV_BTL.EV_BTL_BTLLOAD_D_2:
			case EV_BTL.EV_BTL_BTLLOAD_D_3:
				return mos_team_arange.BL_RANK.D;
			case EV_BTL.EV_BTL_BTLLOAD_C_1:
			case EV_BTL.EV_BTL_BTLLOAD_C_2:
			case EV_BTL.EV_BTL_BTLLOAD_C_3:
				return mos_team_arange.BL_RANK.C;
			case EV_BTL.EV_BTL_BTLLOAD_B_1:
			case EV_BTL.EV_BTL_BTLLOAD_B_2:
			case EV_BTL.EV_BTL_BTLLOAD_B_3:
				return mos_team_arange.BL_RANK.B;
			case EV_BTL.EV_BTL_BTLLOAD_A_1:
			case EV_BTL.EV_BTL_BTLLOAD_A_2:
			case EV_BTL.EV_BTL_BTLLOAD_A_3:
				return mos_team_arange.BL_RANK.A;
			case EV_BTL.EV_BTL_BTLLOAD_S_1:
			case EV_BTL.EV_BTL_BTLLOAD_S_2:
			case EV_BTL.EV_BTL_BTLLOAD_S_3:
				return mos_team_arange.BL_RANK.S;
			case EV_BTL.EV_BTL_BTLLOAD_VS_MYTEAM:
				// VS_MYTEAM is reported as rank S as well.
				return mos_team_arange.BL_RANK.S;
			default:
				break;
			}
		}
		// Reached only outside battle load, because every group that IsInBattleLoad accepts is
		// listed above.
		return mos_team_arange.BL_RANK.UNKNOWN;
	}

	/*
		対戦相手のランク名を取得

		Return :	ランク名
	*/
	public string GetBattleLoadRankName()
	{
		if ( IsInBattleLoad() ) {
			// While in battle load, GetBattleLoadRank returns one of G to S, so "-" is not reached
			// in practice. Outside battle load the result is null.
			mos_team_arange.BL_RANK eRank = GetBattleLoadRank();
			switch ( eRank ) {
			case mos_team_arange.BL_RANK.G:			return "G";
			case mos_team_arange.BL_RANK.F:			return "F";
			case mos_team_arange.BL_RANK.E:			return "E";
			case mos_team_arange.BL_RANK.D:			return "D";
			case mos_team_arange.BL_RANK.C:			return "C";
			case mos_team_arange.BL_RANK.B:			return "B";
			case mos_team_arange.BL_RANK.A:			return "A";
			case mos_team_arange.BL_RANK.S:			return "S";
			case mos_team_arange.BL_RANK.UNKNOWN:	return "-";
			default:
				break;
			}
		}
		return null;
	}

	/*
		対戦回数を取得

		Return :	n回目的なら1～3、対チームなら0
	*/
	public int GetBattleLoadBattleOrder()
	{
		if ( IsInBattleLoad() ) {
			EV_BTL eBtlID = dq_ctrl_ext.GetEventBattleMonsterGroupID();
			// The order is taken from the _1/_2/_3 suffix. VS_MYTEAM gives 0 and anything outside
			// battle load gives -1.
			switch ( eBtlID ) {
			case EV_BTL.EV_BTL_BTLLOAD_G_1:
			case EV_BTL.EV_BTL_BTLLOAD_F_1:
			case EV_BTL.EV_BTL_BTLLOAD_E_1:
			case EV_BTL.EV_BTL_BTLLOAD_D_1:
			case EV_BTL.EV_BTL_BTLLOAD_C_1:
			case EV_BTL.EV_BTL_BTLLOAD_B_1:
			case EV_BTL.EV_BTL_BTLLOAD_A_1:
			case EV_BTL.EV_BTL_BTLLOAD_S_1:
				return 1;
			case EV_BTL.EV_BTL_BTLLOAD_G_2:
			case EV_BTL.EV_BTL_BTLLOAD_F_2:
			case EV_BTL.EV_BTL_BTLLOAD_E_2:
			case EV_BTL.EV_BTL_BTLLOAD_D_2:
			case EV_BTL.EV_BTL_BTLLOAD_C_2:
			case EV_BTL.EV_BTL_BTLLOAD_B_2:
			case EV_BTL.EV_BTL_BTLLOAD_A_2:
			case EV_BTL.EV_BTL_BTLLOAD_S_2:
				return 2;
			case EV_BTL.EV_BTL_BTLLOAD_G_3:
			case EV_BTL.EV_BTL_BTLLOAD_F_3:
			case EV_BTL.EV_BTL_BTLLOAD_E_3:
			case EV_BTL.EV_BTL_BTLLOAD_D_3:
			case EV_BTL.EV_BTL_BTLLOAD_C_3:
			case EV_BTL.EV_BTL_BTLLOAD_B_3:
			case EV_BTL.EV_BTL_BTLLOAD_A_3:
			case EV_BTL.EV_BTL_BTLLOAD_S_3:
				return 3;
			case EV_BTL.EV_BTL_BTLLOAD_VS_MYTEAM:
				return 0;
			default:
				break;
			}
		}
		return -1;
	}

	/*
		一戦目か
	*/
	public bool BattleLoadIsFirstBattle()
	{
		// VS_MYTEAM returns 0, so it counts as neither the first nor the final battle.
		if ( GetBattleLoadBattleOrder() == 1 )
			return true;
		return false;
	}

	/*
		最終デュエルか
	*/
	public bool BattleLoadIsFinalBattle()
	{
		if ( GetBattleLoadBattleOrder() == 3 )
			return true;
		return false;
	}

	// チーズ消費可能数を取得
	public int GetLimitOfConsumeCheese()
	{
		return mc_LimitOfConsumeCheese;
	}

	// チーズ消費量を取得
	public int GetConsumedCheeseVol()
	{
		return m_ConsumedCheeseVol;
	}

	// 消費可能か調べる
	public bool CanConsumeCheese( int vol )
	{
		// A zero or negative volume is always refused.
		if ( vol <= 0 )
			return false;
		// Only the committed volume is counted, not a pending reservation. Example: with 1
		// consumed, a volume of 1 gives 2 and passes, while a volume of 2 gives 3 and fails.
		if ( m_ConsumedCheeseVol + vol <= mc_LimitOfConsumeCheese )
			return true;
		return false;
	}

	// 予約
	public int ReserveConsumeCheese( int action_id, int vol )
	{
		// A successful call overwrites any earlier reservation.
		if ( CanConsumeCheese( vol ) ) {
			m_ReservedConsumeCheeseAction = action_id;
			m_ReservedConsumeCheeseVol = vol;
			// Returns the projected total (consumed 1 + reserved 1 gives 2). A refusal returns -1
			// and leaves the earlier reservation in place.
			return m_ConsumedCheeseVol + m_ReservedConsumeCheeseVol;
		}
		return -1;
	}

	// 適用
	public bool ApplyConsumeCheese()
	{
		// Takes the character at scene index 0. The reservation is committed only if that
		// character exists, its current action id equals the reserved one, and a volume is
		// pending.
		BTL_CHARA_INFO chr_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(0);
		if ( chr_info && (int)chr_info.ai_params.action_id == m_ReservedConsumeCheeseAction &&
			 m_ReservedConsumeCheeseVol > 0 ) {
			// The reserved volume moves into the consumed total and the reservation is cleared.
			// The save-data flag then goes up by 1, whatever the volume was.
			m_ConsumedCheeseVol += m_ReservedConsumeCheeseVol;
			m_ReservedConsumeCheeseAction = 0;
			m_ReservedConsumeCheeseVol = 0;
			dq_main.SaveData.AddShortFlag( mos_save.SHORT_FLAG.WITHOUTCHEESE, 1 );
			return true;
		}
		return false;
	}

	/////////////////////////////////
	// 『祈りの魔道士』
	/////////////////////////////////

	// 必要な祈りの数を取得
	public int GetRequiredInoriNum()
	{
		return mc_RequiredInoriNum;
	}

	// 祈りの数を取得
	public int GetInoriNum()
	{
		return m_InoriNum;
	}
	// 祈りの数をインクリメント
	public int IncrementInoriNum()
	{
		// Pre-increment, so the returned value is the new count.
		return ++m_InoriNum;
	}

	// 祈りの回数が達成したか
	public bool IsCompleteInoriNum()
	{
		// Met once four or more have been counted.
		return (m_InoriNum >= mc_RequiredInoriNum);
	}

	/////////////////////////////////
	// 『賢者マヤカシ』
	/////////////////////////////////

	// 必要な賢者の数を取得
	public int GetRequiredKenjaNum()
	{
		return mc_RequiredKenjaNum;
	}

	// 賢者の数を取得
	public int GetKenjaNum()
	{
		return m_KenjaNum;
	}
	// 賢者の数をインクリメント
	public int IncrementKenjaNum()
	{
		return ++m_KenjaNum;
	}

	// 賢者の数が達成したか
	public bool IsCompleteKenjaNum()
	{
		// Met once seven or more have been counted.
		return (m_KenjaNum >= mc_RequiredKenjaNum);
	}

	/////////////////////////////////
	// 『禁欲のアクンダ』
	/////////////////////////////////

	// 戦闘開始の時に初期化
	public void InitializeForBeginBattle()
	{
		// A per-battle reset that clears the cheese state and m_KenjaNum. m_InoriNum is cleared
		// per round by InitializeForBeginRound instead.
		m_ConsumedCheeseVol = 0;
		m_ReservedConsumeCheeseAction = 0;
		m_ReservedConsumeCheeseVol = 0;

		// 賢者の数を初期化
		m_KenjaNum = 0;
	}

	// ターンが始まるたびに初期化
	public void InitializeForBeginRound()
	{
		// 祈りの数を初期化
		m_InoriNum = 0;
	}

	// 初期化関数
	private void Initialize()
	{
		// The push state is static, so constructing a manager also discards any snapshot left by
		// an earlier one.
		dq_battle_cond.m_PushedCharaInfoNum = 0;
		dq_battle_cond.m_IsPushedCharaInfo = false;

		InitializeForBeginBattle();
	}

	// デストラクタ
	~CBattleConditionManager()
	{
	}
}
