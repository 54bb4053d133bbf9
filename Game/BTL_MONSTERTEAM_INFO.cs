/// <summary>
/// The monster team the party has called into battle: its members (one scene slot each from
/// btl_monsterteam.SCN_ID_MONSTER_TEAM_TOP), their saved team data, the rounds it may stay, its
/// size on the field, its combination bonuses, and the party members it stood in for.
/// </summary>
public class BTL_MONSTERTEAM_INFO
{
	public const int PC_MAX = 4;

	public int team_id = -1;
	public string team_caption;
	public int unit_num;
	public int rest_turn = -1;
	public int allowed_turn;
	public float team_width;
	public float team_height;
	public int[] unique_id = new int[btl_monsterteam.SCN_ID_MONSTER_TEAM_NUM];
	public int[] scene_id = new int[btl_monsterteam.SCN_ID_MONSTER_TEAM_NUM];
	public int[] scene_id_blur = new int[btl_monsterteam.SCN_ID_MONSTER_TEAM_NUM];
	public user_monsteam.MONSTER_TEAM_MEMBER_INFO[] mem_inf = new user_monsteam.MONSTER_TEAM_MEMBER_INFO[btl_monsterteam.SCN_ID_MONSTER_TEAM_NUM];
	public MONSTER_TEAM_INFO_EX[] ext_inf = new MONSTER_TEAM_INFO_EX[btl_monsterteam.SCN_ID_MONSTER_TEAM_NUM];
	public mgCStack[] monster_stack = new mgCStack[btl_monsterteam.SCN_ID_MONSTER_TEAM_NUM];
	public int[] combi_bonus = new int[mons_tech.TM_COMBIBONUS_T1_COUNT + mons_tech.TM_COMBIBONUS_T2_COUNT];

	// The party members put aside while the team fights (restored afterwards).
	public bool player_deleted;
	public int pc_num;
	public BTL_CHARA_INFO[] pc_inf = new BTL_CHARA_INFO[PC_MAX];
	public int[] pc_scene_id = new int[PC_MAX];

	public BTL_MONSTERTEAM_INFO()
	{
		for (int i = 0; i < monster_stack.Length; i++) {
			monster_stack[i] = new mgCStack();
		}
		for (int i = 0; i < PC_MAX; i++) {
			pc_inf[i] = new BTL_CHARA_INFO();
		}
	}
}
