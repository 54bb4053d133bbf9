/*
 * Sets up monster-team battles and tracks placement of the monsters listed in init_party_mons3.
 * CheckInitPlaceMonster looks a monster up in that table and reads or sets its scenario flag.
 * MonsTeamRankKey is called repeatedly until it returns 1, stepping the reception UI through the
 * static progress counter. The Decide methods write their outcome into the menu's command-argument
 * info as endact plus endvol slots. DrawTeamJoinMonster draws the joining monster after a battle.
 * The nested enums, tables and structs describe menu commands, ranks, join prompts and enemy data.
 */
using static input;

public static class mos_team_arange
{
	public static int CheckInitPlaceMonster(int mons_id, int type)
	{
		// Monsters not in the table count as placed (returns 1) when type is 0. type 1 only sets
		// the flag and returns 0.
		bool notFound = true;
		CScenario scenario = dq_main.SaveData.Scenario;
		// Only the first match is acted on, because the loop returns or breaks on it. For a listed
		// monster, a type other than 0 or 1 does nothing and returns 0.
		for (int i = 0; i < 3; i++)
		{
			mos_team_arange.INIT_PARTYMONS_DATA data = mos_team_arange.init_party_mons3[i];
			if ((int)data.mons_id == mons_id)
			{
				notFound = false;
				if (type == 0)
				{
					if (scenario.GetBitFlag(data.scn_flag_id))
					{
						return 1;
					}
					return 0;
				}
				if (type == 1)
				{
					scenario.SetBitFlag(data.scn_flag_id, true);
				}
				break;
			}
		}
		if (type == 0 && notFound)
		{
			return 1;
		}
		return 0;
	}

	public static string GetMonsTeamString(int id)
	{
		return null;
	}

	public static void mons_team_info_new(mgCStack stack)
	{
	}

	public static void MonsTeamInitArg()
	{
	}

	public static void MakeTalkMes(CDQMes mes, int mons_id, int mes_id)
	{
	}

	public static void make_partymonster_namelist(CDQMes mes)
	{
	}

	public static void MonsTeamJoinInit(mgCStack stack, int mos_id)
	{
	}

	public static void MonsTeamRankInit(mgCStack stack)
	{
	}

	public static int MonsTeamJoinKey(int skey, int pkey)
	{
		return 0;
	}

	/// <summary>
	/// skey and pkey are not read.
	/// </summary>
	public static int MonsTeamRankKey(int skey, int pkey)
	{
		// This is a three-step state machine: open the reception UI, wait for it to appear, then
		// return 1 once it closes and reset to 0.
		switch (mos_team_arange.progress)
		{
		// progress is a static field shared by every call, so the step carries over between calls
		// and goes back to 0 only in case 2.
		case 0:
			FieldGUIManager.Get().OpenBattleLoadReception();
			mos_team_arange.progress = 1;
			break;
		case 1:
			// Case 1 waits until the UI instance exists before case 2 checks for its absence.
			// Without this step, case 2 could return 1 before the UI ever appeared.
			if (StateFlowBaseTemplate<iBattleLoadReceptionUI, eBLRUIStatus>.Get() != null)
			{
				mos_team_arange.progress = 2;
			}
			break;
		case 2:
			if (StateFlowBaseTemplate<iBattleLoadReceptionUI, eBLRUIStatus>.Get() == null)
			{
				mos_team_arange.progress = 0;
				return 1;
			}
			break;
		}
		return 0;
	}

	public static void DecideBtlLoad(int now_rank, int sel_myteam = 0)
	{
		UIDebug.Log("DecideBtlLoad():" + now_rank + "," + sel_myteam);
		// The rank is inverted, so now_rank 0 becomes 7. Each rank has three consecutive encounter
		// tiles starting at 9100 + 3 × rank; rank 7 starts at 9121.
		int rank = 7 - now_rank;
		dq_menu.GetCmdArgInfo().endact = DQ_CMDENDACT.DQ_CMDENDACT_BTLLOAD_ENEMY;
		dq_menu.GetCmdArgInfo().endvol[0] = sel_myteam;
		dq_menu.GetCmdArgInfo().endvol[1] = rank;
		dq_menu.GetCmdArgInfo().endvol[2] = dq_shop.GetBtlLoadPrize(rank);
		int encountId = 9100 + 3 * rank;
		dq_menu.GetCmdArgInfo().endvol[3] = encountId;
		// Each pass runs the day-timeslot encounter for one tile and copies the first three
		// monster ids from the result. For example, now_rank 7 gives rank 0, so tiles 9100, 9101
		// and 9102 are used.
		for (int i = 0; i < 3; i++)
		{
			int tileId = encountId + i;
			dq_battle.EncountMonsters.set(tileId, CEncountMonsters.TIMESLOT.DAY);
			dq_battle.EncountMonsters.executeEncountProcess();
			ENCOUNT_MONSTER_LIST monsterList = dq_battle.EncountMonsters.getMonsterList();
			for (int j = 0; j < 3; j++)
			{
				// Encounter group i fills endvol slots 4 + 3i to 6 + 3i, so all nine slots run
				// from 4 to 12.
				dq_menu.GetCmdArgInfo().endvol[4 + i * 3 + j] = monsterList.info[j].monsterID;
			}
		}
	}

	public static void DecideMyTeamBtl(int sel_myteam = 0)
	{
		UIDebug.Log("DecideMyTeamBtl():" + sel_myteam);
		dq_menu.GetCmdArgInfo().endact = DQ_CMDENDACT.DQ_CMDENDACT_BTLLOAD_MYTEAM;
		dq_menu.GetCmdArgInfo().endvol[0] = sel_myteam;
		int tileIndex = -1;
		// Tile 9124 supplies the special party slots. If it is not found the team is not written,
		// but endact and endvol[0] are still set.
		ENCOUNT_TILE encountTileInfo = dq_battle.EncountMonsters.SearchTileInfo(9124, CEncountMonsters.TIMESLOT.DAY, ref tileIndex);
		if (tileIndex >= 0)
		{
			encountTileInfo = dq_battle.EncountMonsters.GetTileInfoIndex(tileIndex);
			int[] members = new int[3];
			// GetPartyInfo fills members and returns the count, and only that many slots receive
			// ids.
			int memberNum = dq_main.SaveData.MonsterTeam.GetPartyInfo(sel_myteam, members);
			// The tile's first special entry selects which special party gets overwritten with the
			// team.
			ENCOUNT_SPECIAL_PARTY_INFO specialPartyInfo = dq_battle.EncountMonsters.GetSpecialPartyInfo(encountTileInfo.aSpecial[0].iParty);
			for (int i = 0; i < 3; i++)
			{
				if (i < memberNum)
				{
					specialPartyInfo.aGroup[i].iMonster = (ushort)members[i];
				}
				else
				{
					// Slots past the team's member count are set to 0.
					specialPartyInfo.aGroup[i].iMonster = 0;
				}
			}
		}
	}

	public static void DrawTeamJoinMonster(dqCScene scene)
	{
		if (dq_battle.btlMainInfo.menu_off)
		{
			return;
		}
		if (StateFlowBaseTemplate<AfterBattle, AfterBattleStatus>.Get() == null)
		{
			return;
		}
		if (!StateFlowBaseTemplate<AfterBattle, AfterBattleStatus>.Get().JoinMonster)
		{
			return;
		}
		CCharacter2 monsChara = StateFlowBaseTemplate<AfterBattle, AfterBattleStatus>.Get().m_MonsChara;
		// Character slot 40 is stepped and drawn only while the after-battle flow reports a
		// joining monster.
		if (monsChara)
		{
			scene.StepChara(40);
			scene.DrawChara(40, 1);
		}
	}

	/// <summary>
	/// Three entries, each pairing a monster with the scenario flag (163, 164 or 165) that
	/// CheckInitPlaceMonster reads or sets.
	/// </summary>
	public static readonly mos_team_arange.INIT_PARTYMONS_DATA[] init_party_mons3 = new mos_team_arange.INIT_PARTYMONS_DATA[]
	{
		new mos_team_arange.INIT_PARTYMONS_DATA
		{
			mons_id = MONSTER_E.MONSTER_SLIME_ACE_SLIME,
			scn_flag_id = 163
		},
		new mos_team_arange.INIT_PARTYMONS_DATA
		{
			mons_id = MONSTER_E.MONSTER_SAMAYOUYOROI_LONELY_JOE,
			scn_flag_id = 164
		},
		new mos_team_arange.INIT_PARTYMONS_DATA
		{
			mons_id = MONSTER_E.MONSTER_MINIARNONE_TORETORE_TIBITIBI,
			scn_flag_id = 165
		}
	};

	/// <summary>
	/// Entry 1 puts VIEW_STS before YES and NO, so YES is at index 1 there but at index 0 in entry
	/// 0.
	/// </summary>
	public static readonly mos_team_arange.MOSJOIN_STORY_INFO[] mos_join_data_table = new mos_team_arange.MOSJOIN_STORY_INFO[]
	{
		new mos_team_arange.MOSJOIN_STORY_INFO
		{
			// sel_max is the highest selectable index, one less than the number of commands.
			sel_max = 1,
			cmd_data = new mos_team_arange.MOS_JOINCMD[]
			{
				mos_team_arange.MOS_JOINCMD.YES,
				mos_team_arange.MOS_JOINCMD.NO
			}
		},
		new mos_team_arange.MOSJOIN_STORY_INFO
		{
			sel_max = 2,
			cmd_data = new mos_team_arange.MOS_JOINCMD[]
			{
				mos_team_arange.MOS_JOINCMD.VIEW_STS,
				mos_team_arange.MOS_JOINCMD.YES,
				mos_team_arange.MOS_JOINCMD.NO
			}
		}
	};

	/// <summary>
	/// Eight values, the same count as BL_RANK.NUM.
	/// </summary>
	public static readonly short[] btl_money_tbl = new short[]
	{
		1000,
		1000,
		700,
		500,
		400,
		300,
		200,
		100
	};

	public static readonly int[] btlload_alphabet_table = new int[]
	{
		18,
		0,
		1,
		2,
		3,
		4,
		5,
		6
	};

	public static mgCStack mons_arrange_stack;

	public static mos_team_arange.MOS_TEAM_JOININFO mos_jinfo;

	public static mos_team_arange.MOSTEAM_BTL_ENEMY_HEAD p_mosteam_btlload_head;

	/// <summary>
	/// Changed only by MonsTeamRankKey: 0 opens the UI, 1 waits for it to appear, 2 waits for it to
	/// close.
	/// </summary>
	private static int progress = 0;

	public enum _CMD_MTEAM
	{
		MAIN = 0,
		VIEW_STS = 100,
		VIEW_STS_TEAMCHARA = 150,
		VIEW_STS_TEAMCHARA_END = 160,
		CHNG = 200,
		CHNG_TEAM = 210,
		CHNG_MEMBER = 220,
		LEAVE = 500,
		DEBUG_PRE = 9999,
		DEBUG = 10000,
		DEBUG_JOINMOS = 10100,
		DEBUG_JOINTECH = 10200,
		DEBUG_JOINTEAM = 10300,
		DEBUG_JOININIT = 10400,
		DEBUG_TEAMNAME = 10500,
		DEBUG_STS_CONF = 10600,
		DEBUG_STS_CONF2 = 10700
	}

	public enum MT_M
	{
		CMD,
		VIEW_STS,
		VIEW_CHNG,
		VIEW_LEAVE
	}

	public enum MOSTEAM_MODE
	{
		NORMAL,
		LEAVE
	}

	/// <summary>
	/// NUM is 14 because TALK restarts at 11 and MONEY and DMY follow it. Values 5 to 10 have no
	/// name here.
	/// </summary>
	public enum MOST_MES
	{
		CMD,
		TEAM1,
		TEAM2,
		STOCK,
		ETC,
		TALK = 11,
		MONEY,
		DMY,
		NUM
	}

	public enum eMAKEMONS_STS_BOOT
	{
		MAKEMONS_STS_BOOT_NONE,
		MAKEMONS_STS_BOOT_BTLAFTER,
		MAKEMONS_STS_BOOT_TEAM_MONS,
		MAKEMONS_STS_BOOT_TEAMALL_DISPLAY,
		MAKEMONS_STS_BOOT_TEAMJOIN_BETSURI_SEL
	}

	public const int BTLLOAD_MES_NO = 17000;

	public const int BTLLOAD_MES_NO_SCLEAR = 17500;

	public const int BTLLOAD_MES_CMDNO = 5300;

	public const int MOSTEAM_MESNO = 5200;

	public const int _DBGMS_MES_0 = 4;

	/// <summary>
	/// S is 0 and G is 7, so NUM is 8. UNKNOWN lies outside that range at -1.
	/// </summary>
	public enum BL_RANK
	{
		S,
		A,
		B,
		C,
		D,
		E,
		F,
		G,
		NUM,
		UNKNOWN = -1
	}

	public enum BL_BIG
	{
		RANKONLY,
		RANK_TEAM,
		RANK_TEAM2,
		RANK_S
	}

	public const int DQCMD_MOST_PADOK = 564;

	public const int DQCMD_MOST_PADCANCEL = 449;

	public enum MOS_STORY_JOIN
	{
		SEND,
		SKAUT
	}

	public enum MOS_JOINCMD
	{
		YES,
		NO,
		VIEW_STS
	}

	public struct INIT_PARTYMONS_DATA
	{
		public MONSTER_E mons_id;

		public short scn_flag_id;
	}

	public class MOSJOIN_STORY_INFO
	{
		public int sel_max;

		/// <summary>
		/// Both table entries replace this default three-element array, and entry 0 supplies only
		/// two commands.
		/// </summary>
		public mos_team_arange.MOS_JOINCMD[] cmd_data = new mos_team_arange.MOS_JOINCMD[3];
	}

	public struct MOS_TEAM_JOININFO
	{
		public short mos_id;

		public short progress;

		public short story_flg;

		public short join_in;

		public mos_team_arange.MOSJOIN_STORY_INFO p_story_info;

		public CCharacter2 m_MonsChara;

		public short mons_cnt;
	}

	public class MOSTEAM_BTL_ENEMY
	{
		public short dmy_s;

		public short[] mos_id = new short[3];

		public int[] dmy_i = new int[2];
	}

	public class MOSTEAM_BTL_ENEMY_HEAD
	{
		public int num;

		public int[] dmy_i = new int[3];

		public mos_team_arange.MOSTEAM_BTL_ENEMY[] data = new mos_team_arange.MOSTEAM_BTL_ENEMY[1];
	}
}
