/// <summary>
/// Collects the relative resource paths and file names used by battle code as constants, plus
/// helpers that build character paths. Entries with {0} or {1} are String.Format templates, where
/// D3 pads to three digits: CHARA_C00X_SKINX_CHR with 1 and 2 gives chara/c001_skin2.chr.
/// ConvCharacterFilePath("abc") gives chara/abc.chr, GetCharacterDirFixPath keeps the caller's
/// extension, and GetEffectCharacterFilePath(3, 12) gives chara/c003_btsp012.chr. Array entries map
/// to their index by position, so the order matters; CXXX_BTCOM_CHR lists c004 before c003.
/// </summary>
public static class btl_file {
  public const string CHR_BTLIN_PAC = "chara/chr_btlin.pac";
  public const string MONSTER_NAME_TXT = "monster_name.txt";
  public const string EVT_STRM_MWV = "02010060.mwv";
  public const string BTLEFF2_CHR = "chara/btleff2.chr";
  public const string STINFO_IMG = "stinfo.img";
  public const string EVENT_TEXT_PAC = "event/text/event_text.pac";
  public const string E201_B_TXT = "e201_b.txt";

  public static readonly string[] CXXX_BTCOM_CHR = new string[] {
    "c001_btcom.chr", "c002_btcom.chr", "c004_btcom.chr", "c003_btcom.chr" };

  public const string CHARA_BT_COM_CHR = "chara/bt_com.chr";

  public const string MOTINFO_BIN = "motinfo.bin";
  public static readonly string[] MOTINFO_XX_BIN = new string[] {
    "motinfo_pc.bin", "motinfo_ya.bin", "motinfo_ze.bin", "motinfo_ku.bin" };
  public const string DEF_MOTINFO_BIN = "def_motinfo.bin";
  public const string MOTINFOX_BIN = "motinfo{0}.bin";

  public const string PLAYERAI02_BIN = "bin/playerai02.bin";
  public const string CHARA_XXX_CHR = "chara/{0}.chr";
  public const string EFFECT_XXX_CHR = "effect/{0}.chr";
  public const string BTL_XXX_STB = "btl/{0}.stb";
  public const string BTL_XXX_BIN = "btl/{0}.bin";

  public const string SND2_SP_XXX_SND = "snd2/sp/{0}.snd";

  public const string BLADE_CHR = "blade.chr";
  public const string BATTLE_EFF00_IMG = "battle_eff00.img";
  public const string TODOME_HIT_CHR = "todome_hit.chr";

  public const string MONSINI2_CHR = "monsini2.chr";
  public const string MONSINI2_BLUR_CHR = "monsini2_blur.chr";
  public const string MONSINI2_S_CHR = "monsini2_s.chr";
  public const string MAGIC_ENEMY_CHR = "effect/magic_enemy.chr";
  public const string EFF_MAHOKAN_CHR = "effect/eff_mahokan.chr";
  public const string EFF_BADSTATUS_CHR = "effect/ts_btstatus.chr";
  public const string EFF_SHTAURA_CHR = "effect/ts_super.chr";
  public const string HIT_EFF_CHR = "effect/ts_hit.chr";
  public const string DEAD_CHR = "dead.chr";
  public const string EFFECT_MT_HATUDO_KIRA_CHR = "effect/mt_hatudo_kira.chr";

  public const string SND2_SP_SP_403_SND = "snd2/sp/SP_403.snd";
  public const string EFFECT_MT_DAIDAMEGE_CHR = "effect/mt_daidamege_h.chr";

  public const string EFFECT_EFF_MAHOKAN_CHR = "effect/eff_mahokan.chr";

  public const string EFFECT_PAF_ASA_CHR = "effect/paf_asa.chr";
  public const string EFFECT_PAF_HIRU_CHR = "effect/paf_hiru.chr";
  public const string EFFECT_PAF_YUU_CHR = "effect/paf_yuu.chr";
  public const string EFFECT_PAF_YORU_CHR = "effect/paf_yoru.chr";

  public const string CHARA_C00X_SKINX_CHR = "chara/c{0:D3}_skin{1}.chr";
  public const string CHARA_C00X_HIGHX_CHR = "chara/c{0:D3}_high{1}.chr";

  public const string CHARA_C00X_BTSP00X_CHR = "chara/c{0:D3}_btsp{1:D3}.chr";
  public const string CHARA_C00X_BTX_TAME_CHR = "chara/c{0:D3}_bt{1}_tame.chr";
  public const string CHARA_C00X_BTX_TAME_USA_CHR = "chara/c{0:D3}_bt{1}_tame_usa.chr";
  public const string CHARA_C00X_BTX_ZAO_CHR = "chara/c{0:D3}_bt{1}_zao.chr";
  public const string C001_KAMI_CHR = "c001_kami.chr";

  public const string MAGIC_ARIA_CHR = "magic_aria.chr";

  public const string BIN_MONS_MEM_TXT = "bin/mons_mem.txt";
  public const string MENU_BT3_IMG = "menu/bt3.img";

  public const string BTLLOAD_OWNER_TXT = "btlload_owner.txt";
  public const string SKILL_INFO_TXT = "skill_info.txt";

  public const string TEAM_TECH_TXT = "team_tech.txt";

  public const string CHARA_C002_EXT5_TAMA_CHR = "chara/c002_ext5_tama.chr";	//	ベルベットの弾

  public const string CHARA_C004_EXT1_C4W001B2_CHR = "chara/c004_ext1_c4w001b2.chr";

  public const string BTL_CAM_VER2H_STB = "btl_cam_ver2h.stb";
  public const string BTL_SPT_VER2D_STB = "btl_spt_ver2d.stb";

  public const string ACTMSG_4_TXT = "actmsg_4.txt";
  public const string ACTMSG_TEXT_3_TXT = "actmsg_text_3.txt";
  public const string ACTEFFMSG_2_TXT = "acteffmsg_2.txt";
  public const string ACTEFFMSG_TEXT_2_TXT = "acteffmsg_text_2.txt";
  public const string ACTEXTMSG_TEXT_2_TXT = "actextmsg_text_2.txt";

  public const string BIN_DEF_MOTINFO2_JP_PAK = "bin/def_motinfo2_jp.pak";
  public const string BIN_DEF_MOTINFO2_US_PAK = "bin/def_motinfo2_us.pak";

  public const string SND_EXT = "snd";

  public static string ConvCharacterFilePath(string filename) {
    return ("chara/" + filename + ".chr");
  }

  public static string GetCharacterDirFixPath(string filename_ext) {
    return ("chara/" + filename_ext);
  }

  public static string GetEffectCharacterFilePath(int chrId, int effNo) {
    return (string.Format(CHARA_C00X_BTSP00X_CHR, chrId, effNo));
  }

	public const string ACTINFO_TXT = "actinfo_2.txt";
	public const string WEPINFO_TXT = "wepinfo.txt";
	public const string ARMINFO_TXT = "arminfo.txt";
}
