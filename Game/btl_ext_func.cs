/*
 * Static battle helpers that turn battle character records (BTL_CHARA_INFO, reached through
 * dq_battle.btlChrMan by scene id) into motions, poses, sizes and draw state for the scene's
 * characters. Unit ids pick per-unit motion-name tables, and status bits pick base motion and
 * texture types, which SetBaseMotion then plays through BattleChangeMotion on the main, blur,
 * weapon and parts characters. Group and target helpers combine per-character widths, heights and
 * base positions into the centers and orientations that GetBtlPose hands to effect placement.
 * Static fields hold shared state: the hit effect, the 32-slot idling table, the monster spell
 * effect stack, colour action id and light, and the round-robin mahokanta index. Several pairs
 * depend on call order: InitMonsterSpellEffect before BuildMonsterSpellEffect,
 * InitBattleIdlingMotion before SetInfoBattleIdlingMotion and StepBattleIdlingMotion, and each
 * Build* effect pool before the code that uses its slots.
 */
using Debug = cpp.Debug;
using System;
using UnityEngine;

public static class btl_ext_func
{
    /// <summary>
    /// Effect character file that BuildEffMahokanta reads into slot 0 of the mahokanta pool.
    /// </summary>
    public const string BTL_CMN_EFF_FILEPATH = "effect/eff_mahokan.chr";
    /// <summary>
    /// Size in bytes of the buffer that InitMonsterSpellEffect allocates and hands to
    /// monspell_eff_stack; every monster spell effect load must fit inside it.
    /// </summary>
    public const int BTL_MONSTER_SPELL_EFFECT_SIZE = 0x1900;
    public const int BTL_TENSION_EFFECT_TOP_ID = 180;
    /// <summary>
    /// Used as the hit effect pool size in BuildHitEffect, as the count of aura frames toggled by
    /// SetActiveAura (names with suffixes 00 to 15), and as a divisor in SetBtlHitTexture.
    /// </summary>
    public const int BTL_TENSION_EFFECT_NUM = 16;
    /// <summary>
    /// Scene character slot where the monster spell effect is loaded; Build, Set, Draw, Step,
    /// Delete and the light helpers all address this one slot.
    /// </summary>
    public const int BTL_MONSTER_SPELL_EFFECT_SCENE_ID = 181;
    /// <summary>
    /// Motion names indexed by (int)BTL_MOT_NAME. This table and the five below each hold 22
    /// entries, and CheckBaseMotion loops over exactly 22 indices, so adding a motion kind means
    /// extending every table. GetBtlMotName uses this one for unit ids below 100 or from 1000 up.
    /// </summary>
    static readonly string[] mot_name_player = new string[]
	{
		"戦闘立ち", "攻撃２", "ダメージ", "死に", "避け",
		"", "ガードB", "眠り", "マヒ", "弱り", "",
		"ガードA", "", "", "", "踊り", "笑い", "転びL",
		"ガードBヒット", "ガードAヒット", "転び",
		"ダメージ",
	};

    /// <summary>
    /// Selected by GetBtlMotName only for unit id 901.
    /// </summary>
    static readonly string[] mot_name_chagos = new string[]
	{
		"戦闘立ち", "戦闘立ち", "ダメージ", "戦闘立ち", "戦闘立ち", "戦闘立ち", "戦闘立ち", "戦闘立ち", "戦闘立ち",
		"どく", "逃げ", "戦闘立ち", "戦闘立ち",
		"戦闘立ち", "戦闘立ち", "戦闘立ち", "戦闘立ち",
		"戦闘立ち", "戦闘立ち", "戦闘立ち",
		"ダメージ", "ダメージ",
	};

    /// <summary>
    /// Default table for any unit id from 100 to 999 that none of the explicit id lists in
    /// GetBtlMotName matches.
    /// </summary>
    static readonly string[] mot_name_monster = new string[]
	{
		"立ち", "攻撃2", "ダメージ", "死に", "避け", "立ち", "ガード", "眠りマヒ", "立ち", "立ち", "逃げ",
		"ガード", "立ち2", "立ち3", "立ち4", "立ち", "立ち",
		"立ち", "ガード", "ガード",
		"ダメージ", "ダメージ",
	};

    /// <summary>
    /// Selected for unit ids 127, 128 and 557; it differs from the default monster table only at
    /// index 8.
    /// </summary>
    static readonly string[] mot_name_berserk = new string[]
	{
		"立ち", "攻撃2", "ダメージ", "死に", "避け", "立ち", "ガード", "眠りマヒ", "マヒ", "立ち", "逃げ",
		"ガード", "立ち2", "立ち3", "立ち4", "立ち", "立ち",
		"立ち", "ガード", "ガード",
		"ダメージ", "ダメージ",
	};

    /// <summary>
    /// Selected for unit ids 278, 304, 324 and 804; differs from the default monster table only in
    /// the last entry.
    /// </summary>
    static readonly string[] mot_name_jinmen = new string[]
	{
		"立ち", "攻撃2", "ダメージ", "死に", "避け", "立ち", "ガード", "眠りマヒ", "立ち", "立ち", "逃げ",
		"ガード", "立ち2", "立ち3", "立ち4", "立ち", "立ち",
		"立ち", "ガード", "ガード",
		"ダメージ", "ダメージ2",
	};

    /// <summary>
    /// Selected for unit ids 396, 397, 398 and 873; the same layout as mot_name_jinmen, with the
    /// variant suffix on every entry.
    /// </summary>
    static readonly string[] mot_name_jinmen_ura = new string[]
	{
		"立ち（裏）", "攻撃2（裏）", "ダメージ（裏）", "死に（裏）", "避け（裏）", "立ち（裏）", "ガード（裏）", "眠りマヒ（裏）", "立ち（裏）", "立ち（裏）",
		"逃げ（裏）", "ガード（裏）", "立ち2（裏）", "立ち3（裏）", "立ち4（裏）", "立ち（裏）",
		"立ち（裏）", "立ち（裏）", "ガード（裏）", "ガード（裏）",
		"ダメージ（裏）", "ダメージ2（裏）",
	};

    /// <summary>
    /// Null until SetBtlHitTexture creates it and after InitBtlHitEffect clears it;
    /// ResistBtlHitEffect quietly skips non-fatal hits while it is null.
    /// </summary>
    public static CDqHitEffect DqHitEffect = null;
    /// <summary>
    /// Allocated with 32 slots by InitBattleIdlingMotion, rebuilt by SetInfoBattleIdlingMotion,
    /// read each frame by StepBattleIdlingMotion and dropped by TermBattleIdlingMotion;
    /// StepBattleIdlingMotion returns at once while it is null.
    /// </summary>
    public static BTL_IDLING_INFO[] btl_idling_info;
    /// <summary>
    /// Receives its buffer in InitMonsterSpellEffect and serves as the load stack in
    /// BuildMonsterSpellEffect; DeleteMonsterSpellEffect detaches the buffer again.
    /// </summary>
    public static mgCStack monspell_eff_stack = new mgCStack();
    /// <summary>
    /// Written by SetMonsterSpellEffect and read by DrawMonsterSpellEffect to look up the spell
    /// colour, so a draw uses whatever action was last set.
    /// </summary>
    public static ACTION_LIST_E g_monster_spell_color_act_id = ACTION_LIST_E.NULL;
    /// <summary>
    /// Reinitialised on every SetLightMonsterSpellEffect call before it is assigned to the effect
    /// character.
    /// </summary>
    public static mgLightInfo monspell_eff_light_info = new mgLightInfo();
    /// <summary>
    /// Next mahokanta pool slot to hand out; SetEffMahokanta advances it and wraps it back to 0 at
    /// 12, matching the 12 slots BuildEffMahokanta creates.
    /// </summary>
    public static int mahokanEffId = 0;

    /// <summary>
    /// Candidate idle motion names, looked up in this order by SetInfoBattleIdlingMotion. The first
    /// one a monster actually has becomes idle slot 0, the looping base motion that
    /// StepBattleIdlingMotion counts loops on; the first entry is the same string as the stand
    /// entry of mot_name_monster.
    /// </summary>
    static readonly string[] btl_chk_motname = new string[]
    {
    	"立ち", "立ち2", "立ち3", "立ち4",
    };

    /// <summary>
    /// Texture animation names indexed by (int)BTLBASE_TEX_TYPE; BtlTexAnimeCtrl walks from
    /// BTLBASE_TEX_NONCTRL to BTLBASE_TEX_MAX, so this array needs one entry for every value in
    /// that range.
    /// </summary>
    static string[] texanime_name_forBtlTexAnimeCtrl = new string[]
    {
    	"デフォルト目パチ", "戦闘顔", "マヒ", "デフォルト睡眠", "踊り", "笑い",
    };

    /// <summary>
    /// Computes the width, height and center of a set of battle characters. Each usable member's
    /// position (posflg 0 current, 1 attack base, otherwise command base) goes into field space
    /// through fwmat, where per-axis extremes are tracked. The width is padded by half a battle
    /// width at each end and by a spacing term, and the center is converted back with wfmat.
    /// Members without a scene character, or dead ones when alive is true, are left out of the
    /// extremes but still counted in num.
    /// </summary>
    public static void GetGroupCenter(ref UnityEngine.Matrix4x4 fwmat, ref UnityEngine.Matrix4x4 wfmat,
    	ref BTL_CHARA_INFO[] inf, int num, ref float w, ref float h, ref UnityEngine.Vector3 ctr, int posflg, bool alive)
    {
    	// The ±9999 starting values act as empty extremes, so the first usable member sets both
    	// min and max on every axis.
    	UnityEngine.Vector3 min = new UnityEngine.Vector3(9999.0f, 9999.0f, 9999.0f), max = new UnityEngine.Vector3(-9999.0f, -9999.0f, -9999.0f), pos;
    	float ch = 0.0f, chh = 0.0f;
    	int maxidx = 0, minidx = 0;
        CCharacter2 chr = null;
        dqCScene scene = mloop.GetMainScene();

    	// An empty set returns a zero size and a zero center, which also keeps the later division
    	// by num from dividing by zero.
    	if (num <= 0)
    	{
    		w = 0;
    		h = 0;
    		mg_calc.mgZeroVector(out ctr);
    		return;
    	}
    	for (int i = 0; i < num; i++)
    	{
    		chr = inf[i].GetCharacter(scene);
    		if (chr == null)
    			continue;
    		if (alive && !inf[i].IsAlive())
    			continue;
    		if (posflg == 0)
    			pos = chr.GetPosition();
    		else if (posflg == 1)
    			inf[i].GetBasePosAtk(out pos);
    		else
    			inf[i].GetBasePosCmd(out pos);

    		pos = fwmat.MultiplyPoint3x4(pos);

    		// All three axes update their extremes, but only the x axis remembers which member
    		// holds it, because only the x ends get widened by a character's width below.
    		for (int j = 0; j < 3; j++)
    		{
    			if (max[j] < pos[j])
    			{
    				max[j] = pos[j];
    				if (j == 0)
    					maxidx = i;
    			}
    		}
    		for (int j = 0; j < 3; j++)
    		{
    			if (min[j] > pos[j])
    			{
    				min[j] = pos[j];
    				if (j == 0)
    					minidx = i;
    			}
    		}
    	}

    	// Spacing term: half the average x gap per member. Example: members at x -30, 0 and 30
    	// with num 3 give (60 / 3) * 0.5 = 10, and the last line then adds 2 * 10 = 20 to the
    	// width.
    	float wend = (max.x - min.x) / num;
    	wend *= 0.5f;

    	// GetBtlChrWidth already returns twice the character width, so halving it pushes each x
    	// end out by one raw width; a monster with table width 12 moves max.x out by 12.
    	max.x += GetBtlChrWidth(scene, inf[maxidx].scene_id) / 2;

    	min.x -= GetBtlChrWidth(scene, inf[minidx].scene_id) / 2;

    	w = max.x - min.x;

    	// Height comes from every entry in inf, including those skipped above, and takes the
    	// largest battle height (again already doubled by GetBtlChrHeight).
    	for (int i = 0; i < num; i++)
    	{
    		ch = GetBtlChrHeight(scene, inf[i].scene_id);
    		if (ch > chh)
    		{
    			chh = ch;
    		}
    	}
    	// Fallback height when no entry produced a positive height.
    	if (chh == 0)
    		chh = 18;
    	h = chh;

        // A single member's center is its own position in world space, taken by posflg, instead of
        // the min/max midpoint; chr here is the character the loop fetched for inf[0].
        if (num == 1)
        {
            if (posflg == 0)
                ctr = chr.GetPosition();
            else if (posflg == 1)
                inf[0].GetBasePosAtk(out ctr);
            else
                inf[0].GetBasePosCmd(out ctr);
        }
        else
        {
    	    // The x center is the midpoint of the widened extent, while y and z take the minimum
    	    // over members, so the center sits at the low, near edge of the group in field space
    	    // before wfmat maps it back.
    	    ctr.x = min.x + w / 2;
    	    ctr.y = min.y;
    	    ctr.z = min.z;
    	    ctr = wfmat.MultiplyPoint3x4(ctr);
        }

    	// The spacing padding is added only after the center is computed, so it widens the result
    	// without moving the center.
    	w = w + wend * 2;
    }

    /// <summary>
    /// Picks a motion-name table by unit id and returns the entry for mot_type; mot_type must stay
    /// between 0 and 21. Example: unit 1001 and unit 50 both use the player table, 901 uses
    /// mot_name_chagos, and 400 falls through to mot_name_monster.
    /// </summary>
    public static string GetBtlMotName(int unit_id, BTL_MOT_NAME mot_type)
    {
    	if (unit_id < 100 || unit_id >= 1000)
    	{
            return mot_name_player[(int)mot_type];
    	}
    	if (unit_id == 278 || unit_id == 304 || unit_id == 324 || unit_id == 804)
    	{
    		return mot_name_jinmen[(int)mot_type];
    	}
    	if (unit_id == 396 || unit_id == 397 || unit_id == 398 || unit_id == 873)
    	{
    		return mot_name_jinmen_ura[(int)mot_type];
    	}
    	if (unit_id == 901)
    	{
    		return mot_name_chagos[(int)mot_type];
    	}
    	if (unit_id == 127 || unit_id == 128 || unit_id == 557)
    	{
    		return mot_name_berserk[(int)mot_type];
    	}
        return mot_name_monster[(int)mot_type];
    }

    /// <summary>
    /// Returns a damage motion name graded by damage for the listed units, and otherwise the unit's
    /// ordinary DAMAGE entry from GetBtlMotName. The three-name array is rebuilt on every call.
    /// </summary>
    public static string GetDamageMotionName(int unit_id, int dmg)
    {
        string[] mot_name_10012 = new string[] { "ダメージ", "ダメージ2", "ダメージ3" };

        switch ((MONSTER_E)(unit_id))
        {
            case MONSTER_E.MONSTER_DOLMAGES_2:
            case MONSTER_E.MONSTER_DOLMAGES_4:
            case MONSTER_E.MONSTER_DOLMAGES_3:
            case MONSTER_E.MONSTER_DOLMAGES:
                // Bounds are strict: dmg 200 picks the second name, 201 the third, and 100 or less
                // the first.
                if (dmg > 200)
                    return mot_name_10012[2];
                else if (dmg > 100)
                    return mot_name_10012[1];
                else
                    return mot_name_10012[0];

            case MONSTER_E.MONSTER_RYUJINO_MAD_DRAGON:
            case MONSTER_E.MONSTER_RYUJINO_MAD_DRAGON_2:
            case MONSTER_E.MONSTER_RYUJINO_DRAGON:
            case MONSTER_E.MONSTER_RYUJINO_DRAGON_2:
            case MONSTER_E.MONSTER_568:
            case MONSTER_E.MONSTER_569:
            case MONSTER_E.MONSTER_570:
            case MONSTER_E.MONSTER_571:
            case MONSTER_E.MONSTER_572:
            case MONSTER_E.MONSTER_573:
            case MONSTER_E.MONSTER_574:
            case MONSTER_E.MONSTER_575:
            case MONSTER_E.MONSTER_576:
            case MONSTER_E.MONSTER_577:
            case MONSTER_E.MONSTER_578:
            case MONSTER_E.MONSTER_579:
            case MONSTER_E.MONSTER_580:
            case MONSTER_E.MONSTER_581:
            case MONSTER_E.MONSTER_582:
            case MONSTER_E.MONSTER_585:
            case MONSTER_E.MONSTER_586:
            case MONSTER_E.MONSTER_587:
            case MONSTER_E.MONSTER_588:
            case MONSTER_E.MONSTER_589:
            case MONSTER_E.MONSTER_590:
            case MONSTER_E.MONSTER_591:
            case MONSTER_E.MONSTER_592:
            case MONSTER_E.MONSTER_593:
            case MONSTER_E.MONSTER_594:
            case MONSTER_E.MONSTER_595:
            case MONSTER_E.MONSTER_596:
            case MONSTER_E.MONSTER_597:
            case MONSTER_E.MONSTER_598:
            case MONSTER_E.MONSTER_599:
            case MONSTER_E.MONSTER_600:
            case MONSTER_E.MONSTER_601:
            case MONSTER_E.MONSTER_602:
            case MONSTER_E.MONSTER_583:
            case MONSTER_E.MONSTER_584:
                // For this group a single threshold applies: dmg 1001 or more picks the second
                // name, 1000 or less the first.
                if (dmg > 1000)
                    return mot_name_10012[1];
                else
                    return mot_name_10012[0];

            default:
                break;
        }

        return GetBtlMotName(unit_id, BTL_MOT_NAME.DAMAGE);
    }

    /// <summary>
    /// Returns null when the scene id has no battle record, so callers such as BattleChangeMotion
    /// then receive a null motion name.
    /// </summary>
    public static string GetBtlMotNameSceneID(int scene_id, BTL_MOT_NAME mot_type)
    {
        BTL_CHARA_INFO char_info;
        
        char_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
        if (char_info == null)
            return null;
        return GetBtlMotName(char_info.unit_id, mot_type);
    }

    /// <summary>
    /// Translates the motion kind into this character's name through its unit id and hands it to
    /// the name-based BattleChangeMotion overload.
    /// </summary>
    public static void BattleChangeMotion(dqCScene scene, int scene_id, BTL_MOT_NAME mot_type, MTN flg)
    {
    	BattleChangeMotion(scene, scene_id, GetBtlMotNameSceneID(scene_id, mot_type), flg);
    }

    /// <summary>
    /// True when the character's current motion name equals any of the 22 table entries for its
    /// unit, not just the stand motion, so any battle-table motion counts as a base motion. False
    /// on missing inputs or when no motion is playing.
    /// </summary>
    public static bool CheckBaseMotion(dqCScene scene, BTL_CHARA_INFO chr_inf, CCharacter2 chr)
    {
        string now_mot;
        string check_name;
        
        if (chr_inf == null)
            return false;
        if (chr == null)
            return false;
        now_mot = chr.GetNowMotionName();
        if (now_mot == null)
            return false;
    	check_name = null;
    	for (int i = 0; i < 22; i++)
    	{
    		check_name = GetBtlMotName(chr_inf.unit_id, (BTL_MOT_NAME)i);
    		if (check_name == null)
    			continue;
    		if (now_mot == check_name)
    			return true;
    	}
    	return false;
    }

    /// <summary>
    /// Scene-id form: resolves the battle record and the scene character, returning false if either
    /// is missing, then defers to the record-based overload.
    /// </summary>
    public static bool CheckBaseMotion(dqCScene scene, int scene_id)
    {
        BTL_CHARA_INFO chr_inf;
        CCharacter2 chr;
        
        chr_inf = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
        if (chr_inf == null)
            return false;
        chr = scene.GetCharacter(scene_id);
        if (chr == null)
            return false;
        return CheckBaseMotion(scene, chr_inf, chr);
    }

    /// <summary>
    /// True when the character stands within dist of either its command base or its attack base.
    /// The y components are zeroed first, so the test runs in the ground plane and height offsets
    /// never count.
    /// </summary>
    public static bool CheckBasePosNear(dqCScene scene, int scene_id, float dist = 0.1F)
    {
        BTL_CHARA_INFO inf;
        CCharacter2 chr;
        UnityEngine.Vector3 cmdpos, atkpos;
        UnityEngine.Vector3 now;
        
        inf = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
        if (inf == null)
            return false;
        chr = scene.GetCharacter(scene_id);
        if (chr == null)
            return false;
        
        now = chr.GetPosition();
        inf.GetBasePosCmd(out cmdpos);
        inf.GetBasePosAtk(out atkpos);
        
        now.y = 0;
        cmdpos.y = 0;
        atkpos.y = 0;
        
        // The comparison is strict, so a character exactly dist away counts as not near.
        if (mg_calc.mgDistVector(now, cmdpos) < dist)
            return true;
        if (mg_calc.mgDistVector(now, atkpos) < dist)
            return true;
        return false;
    }

    /// <summary>
    /// Resolves both records by scene id and defers to the record overload, which reads scene_id
    /// and mons_dat from both records without a null check.
    /// </summary>
    public static float GetBtlDistance(dqCScene scene, int id1, int id2)
    {
        BTL_CHARA_INFO inf1, inf2;
    	inf1 = dq_battle.btlChrMan.GetCharaInfoPtrScene(id1);
    	inf2 = dq_battle.btlChrMan.GetCharaInfoPtrScene(id2);
    	return GetBtlDistance(scene, inf1, inf2);
    }

    /// <summary>
    /// Sums two size terms: a record without mons_dat (a player) uses its scene character's
    /// GetWidth, while a monster uses the length field of its monster data, so the mixed pair adds
    /// a width to a length.
    /// </summary>
    public static float GetBtlDistance(dqCScene scene, BTL_CHARA_INFO inf1, BTL_CHARA_INFO inf2)
    {
    	float w1 = 0, w2 = 0;
        CCharacter2 chr1, chr2;
        MONSTER_DATA mons1, mons2;
        
        chr1 = scene.GetCharacter(inf1.scene_id);
        chr2 = scene.GetCharacter(inf2.scene_id);
        mons1 = inf1.mons_dat;
        mons2 = inf2.mons_dat;
        
    	if (mons1 == null)
    	{
    		w1 = chr1.GetWidth();
    	}
    	else
    	{
    		w1 = mons1.length;
    	}
    	if (mons2 == null)
    	{
    		w2 = chr2.GetWidth();
    	}
    	else
    	{
    		w2 = mons2.length;
    	}
    	return w1+w2;
    }
		
	/// <summary>
	/// Same side means equal IsSide values; a scene id without a record gives false.
	/// </summary>
	public static bool CheckSameParty(int src_id1,int src_id2)
	{
		BTL_CHARA_INFO inf1, inf2;
		
		inf1 = dq_battle.btlChrMan.GetCharaInfoPtrScene(src_id1);
		inf2 = dq_battle.btlChrMan.GetCharaInfoPtrScene(src_id2);

		if (inf1 == null)
			return false;
		if (inf2 == null)
			return false;
		if (inf1.IsSide() != inf2.IsSide())
			return false;
		return true;
	}
	
	/// <summary>
	/// Advances the motion one frame and then sets the playback rate from mgRnd, so characters
	/// started together drift apart.
	/// </summary>
	public static void SetRandomMotionStep(CCharacter2 chr)
	{
		if (chr == null)
			return;
		chr.Step(1.0F);
		chr.SetNowMotionRate(1.0F * mg_calc.mgRnd());
	}

	/// <summary>
	/// The record is tested through its implicit bool conversion; a missing record gives null.
	/// </summary>
	public static BTL_MOTION_PARAM GetBtlMotionParam(int scene_id)
	{
		BTL_CHARA_INFO chr_inf;
		
		chr_inf = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
		if (chr_inf)
			return chr_inf.act_param;
		return null;
	}

	public static CCharacter2 GetPartyChara(dqCScene scene, int no)
	{
		int chr_id;
		
		chr_id = user_param.GetPartyCharaID(no);
		return scene.GetCharacter(chr_id);
	}

	/// <summary>
	/// Reads the current HP for index scene_id from the save data, or 0 when no user data is
	/// loaded.
	/// </summary>
	public static int GetBtlPlayerHP(int scene_id)
	{
		if (!dq_main.SaveData.UserData)
		{
			return 0;
		}
		return dq_main.SaveData.UserData.GetHp(scene_id, GETUSER_PARAM.GETUSER_PARAM_NOW);
	}

	/// <summary>
	/// Looks for a motion key by name across the motion data kinds listed in motion_type, searched
	/// in that order, and returns the first hit. A null character or a name found in none of them
	/// logs an error and returns null.
	/// </summary>
	public static MOTION_KEY GetMotionKey(CCharacter2 chr, string motion_name)
	{
        const int motion_num = 4;
		int[] motion_type = new int[motion_num]	{ 0, 3, 6, 10 };
		int motion_size = motion_num;
		int index;
		CMotionData motion = null;
		MOTION_KEY key = null;
		CMotionManager manager = null;
		
		if (!chr)
		{
			BattleDebug.LogError(string.Format("btl_ext_func : GetMotionKey() : {0} : モーションキーの取得に失敗しました。\n", motion_name));
			return null;
		}
		
		manager = chr.GetMotionManager();
		for (int i = 0; i < motion_size; i++)
		{
			if ((motion = manager.SearchMotionData(0, motion_type[i])) == null)
			{
				continue;
			}
			index = motion.GetMotionKeyIdx(motion_name);
			if (index == -1)
			{
				continue;
			}
			key = motion.GetMotionKey(index);
			if (key == null)
			{
				continue;
			}
			return key;
		}
		BattleDebug.LogError(string.Format("btl_ext_func : GetMotionKey() : {0} : モーションキーの取得に失敗しました。\n", motion_name));
		return null;
	}

	/// <summary>
	/// Maps a party unit id to a weapon-specific model id. Ids from 2000 up pass through unchanged,
	/// and ids from 1000 to 1999 lose 1000 first. Any remaining id of 4 or more is returned in that
	/// reduced form, so 1005 comes back as 5.
	/// </summary>
	public static int CheckPCUnitID(int unit_id)
	{
        const int UNIT_LASTID_PC = 4;
		const int UNIT_PCID_YUSHA = 0;
		const int UNIT_PCID_ALEN = 1;
		const int UNIT_PCID_KIREK = 2;
		const int UNIT_PCID_MARYA = 3;

		if (unit_id >= 2000)
		{
			return unit_id;
		}
		if (unit_id >= 1000)
		{
			unit_id -= 1000;
		}
		if (unit_id >= UNIT_LASTID_PC)
		{
			return unit_id;
		}

		// Base id is ten times the one-based party index. Examples: unit 0 with WTYPE_SPEAR gives
		// 10 + 2 = 12, and unit 1001 becomes 1, giving 20, and with WTYPE_CHAIN gives 24.
		int new_unit_id = (unit_id + 1) * 10;

		switch (unit_id)
		{
			case UNIT_PCID_YUSHA:
				switch((EQUIPTYPE)dq_main.SaveData.UserData.CheckSwordType(unit_id))
				{
					case EQUIPTYPE.WTYPE_NONE:
						break;
					case EQUIPTYPE.WTYPE_SWORD:
						new_unit_id += 1;
						break;
					case EQUIPTYPE.WTYPE_SPEAR:
						new_unit_id += 2;
						break;
					case EQUIPTYPE.WTYPE_BUMERAN:
						new_unit_id += 3;
						break;
					default:
						break;
				}
				break;
			case UNIT_PCID_ALEN:
				switch((EQUIPTYPE)dq_main.SaveData.UserData.CheckSwordType(unit_id))
				{
					case EQUIPTYPE.WTYPE_NONE:
						break;
					case EQUIPTYPE.WTYPE_TOMAHOKE:
						new_unit_id += 1;
						break;
					case EQUIPTYPE.WTYPE_KNOCK:
						new_unit_id += 2;
						break;
					case EQUIPTYPE.WTYPE_SICKLE:
						new_unit_id += 3;
						break;
					case EQUIPTYPE.WTYPE_CHAIN:
						new_unit_id += 4;
						break;
					// WTYPE_BOWGAN for this member leaves the base id, the same result as no
					// weapon.
					case EQUIPTYPE.WTYPE_BOWGAN:
						break;
					default:
						break;
				}
				break;
			case UNIT_PCID_KIREK:
				switch((EQUIPTYPE)dq_main.SaveData.UserData.CheckSwordType(unit_id))
				{
					case EQUIPTYPE.WTYPE_NONE:
						break;
					case EQUIPTYPE.WTYPE_WHIPE:
						new_unit_id += 1;
						break;
					case EQUIPTYPE.WTYPE_STICK:
						new_unit_id += 2;
						break;
					case EQUIPTYPE.WTYPE_SHOWTSW:
						new_unit_id += 3;
						break;
					case EQUIPTYPE.WTYPE_SWORD:
						new_unit_id += 4;
						break;
					default:
						break;
				}
				break;
			case UNIT_PCID_MARYA:
				switch((EQUIPTYPE)dq_main.SaveData.UserData.CheckSwordType(unit_id))
				{
					case EQUIPTYPE.WTYPE_NONE:
						break;
					case EQUIPTYPE.WTYPE_RAYPIA:
						new_unit_id += 1;
						break;
					case EQUIPTYPE.WTYPE_STICK:
						new_unit_id += 2;
						break;
					case EQUIPTYPE.WTYPE_BOW_BIG:
						new_unit_id += 3;
						break;
					case EQUIPTYPE.WTYPE_BOW_SMALL:
						new_unit_id += 4;
						break;
					case EQUIPTYPE.WTYPE_BOWGAN:
						new_unit_id += 5;
						break;
					default:
						break;
				}
				break;
			default:
				break;
		}
		return new_unit_id;
	}

    /// <summary>
    /// Plays the character's current base motion. Missing records, missing act_param, missing
    /// characters, and dead or escaped units are skipped. The name comes from the record, falling
    /// back to the unit's stand motion when none is stored, and the texture animation follows the
    /// record's base texture type.
    /// </summary>
    public static void SetBaseMotion(dqCScene scene, int scene_id, MTN mot_type = 0)
    {
    	BTL_CHARA_INFO inf;

        if ((inf = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id)) == null)
    		return;
    	if (inf.act_param == null)
    		return;
    	String motname;
    	CCharacter2 chr;

        if ((chr = scene.GetCharacter(scene_id)) == null)
    		return;
    	if (!inf.IsAlive())
    		return;

        if (inf.IsEscape())
            return;

        if ((motname = inf.GetNowBaseMotion()) == null)
            motname = GetBtlMotNameSceneID(scene_id, BTL_MOT_NAME.STAND);

    	BTLBASE_MOT_TYPE motype = inf.GetNowBaseMotType();
		// A dead base type keeps the caller's flags and adds NO_LOOP, so the motion stops on its
		// last frame.
		if (motype == BTLBASE_MOT_TYPE.BTLBASE_MOT_DEAD)
		{
    		mot_type |= MTN.NO_LOOP;
		}
        // For scene ids above 4 a paralysis type replaces every caller flag with STOP | NO_INT,
        // freezing the motion without a blend.
        if (scene_id > 4 && motype == BTLBASE_MOT_TYPE.BTLBASE_MOT_PARALYSIS)
        {
            mot_type = MTN.STOP | MTN.NO_INT;
        }

        // The 0.2 blend step is set only when interpolation is allowed, so NO_INT calls switch at
        // once.
        if ((mot_type & MTN.NO_INT) == 0)
        {
            chr.SetChangeStep(0.2F);
        }

    	BattleChangeMotion(scene, scene_id, motname, mot_type);
    	BtlTexAnimeCtrl(chr, inf.GetNowBaseTexType());
    }


	//基本モーションセット。元のセットが全てのステータスに対応していない為、付け加えておきます。
	public static void SetBaseMotion2(dqCScene scene, int scene_id, MTN mot_type = 0)
	{
		// Wraps SetBaseMotion and drops NO_INT when the stored base motion is something other than
		// the stand motion, so a change to a non-stand base motion still blends. Example: NO_INT
		// requested while the stored motion is a guard name leads SetBaseMotion to blend with step
		// 0.2.
		BTL_CHARA_INFO inf;
		
		inf = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
		if (inf == null)
			return;
		if ((mot_type & MTN.NO_INT) != 0)	//NO_INTの時
		{
			string name = inf.GetNowBaseMotion();	//現在の基本モーション名を取得します。
			string btlname = GetBtlMotName(inf.unit_id, BTL_MOT_NAME.STAND);	//立ちモーション名を取得します。
			if ((name != null) && (btlname != null) && (name != btlname))
			{
				// Subtraction clears the flag here because the enclosing test has just shown the
				// bit is set.
				mot_type -= MTN.NO_INT;
			}
		}
		SetBaseMotion(scene, scene_id, mot_type);
	}

    /// <summary>
    /// Turns on the one texture animation that matches tex_type and turns off every other name in
    /// the table, so a value outside the iterated range leaves all of them off.
    /// </summary>
    public static void BtlTexAnimeCtrl(CCharacter2 chr, BTLBASE_TEX_TYPE tex_type)
    {
	    if (chr == null) return;

	    for (BTLBASE_TEX_TYPE i = BTLBASE_TEX_TYPE.BTLBASE_TEX_NONCTRL; i < BTLBASE_TEX_TYPE.BTLBASE_TEX_MAX; i++)
	    {
		    String texanime_name = btl_ext_func.texanime_name_forBtlTexAnimeCtrl[(int)i];
		    if (i == tex_type)
		    {
			    chr.TexAnimeOn(texanime_name);
		    }
		    else
		    {
			    chr.TexAnimeOff(texanime_name);
		    }
	    }

	    return;
    }
    
    /// <summary>
    /// Center and size of a command's targets. With exactly one target, the position comes from
    /// posflg and the size is that character's raw width and height doubled, and an early return
    /// leaves the outputs unchanged when the record or character is missing. Otherwise records that
    /// exist are packed into a local array of 32 and passed to GetGroupCenter with the battle's
    /// world and field transforms.
    /// </summary>
    public static void GetTargetCenter(VIS_COMMAND_OBJ vis, ref UnityEngine.Vector3 pos, ref float w, ref float h, int posflg = 0, bool alive = true)
    {
        BTL_CHARA_INFO[] inf = new BTL_CHARA_INFO[32];
        int inf_num = 0;
        CCharacter2 chr = null;
        dqCScene scene = mloop.GetMainScene();

    	if (vis.target_idnum == 1)
    	{
    		inf[0] = dq_battle.btlChrMan.GetCharaInfoPtrScene(vis.target_info[0].target_scene_id);
    		chr = scene.GetCharacter(vis.target_info[0].target_scene_id);
    		if (inf[0] == null)
    			return;
    		if (chr == null)
    			return;
    		if (posflg == 0)
    			pos = chr.GetPosition();
    		else if (posflg == 1)
    			inf[0].GetBasePosAtk(out pos);
    		else
    			inf[0].GetBasePosCmd(out pos);

    		w = chr.GetWidth() * 2;
    		h = chr.GetHeight() * 2;
    		return;
    	}

    	for (int i = 0; i < vis.target_idnum; i++)
    	{
    		inf[inf_num] = dq_battle.btlChrMan.GetCharaInfoPtrScene(vis.target_info[i].target_scene_id);
    		if (inf[inf_num] != null)
    			inf_num++;
    	}
    	GetGroupCenter(ref dq_battle.btlMainInfo.world_trans, ref dq_battle.btlMainInfo.field_trans, ref inf, inf_num, ref w, ref h, ref pos, posflg, alive);
    	return;
    }

    /// <summary>
    /// Same as the command-based version but over a plain id list; the single-target case here uses
    /// GetBtlChrWidth and GetBtlChrHeight, so monsters are sized from the monster table, not their
    /// mesh.
    /// </summary>
    public static void GetTargetCenter(int[] tgt_id, int tgt_num, ref UnityEngine.Vector3 pos, ref float w, ref float h, int posflg = 0, bool alive = true)
    {
        BTL_CHARA_INFO[] inf = new BTL_CHARA_INFO[32];
        int inf_num = 0;
        CCharacter2 chr = null;
        dqCScene scene = mloop.GetMainScene();

    	if (tgt_num == 1)
    	{
    		inf[0] = dq_battle.btlChrMan.GetCharaInfoPtrScene(tgt_id[0]);
    		chr = scene.GetCharacter(tgt_id[0]);
    		if (inf[0] == null)
    			return;
    		if (chr == null)
    			return;
    		if (posflg == 0)
    			pos = chr.GetPosition();
    		else if (posflg == 1)
    			inf[0].GetBasePosAtk(out pos);
    		else
    			inf[0].GetBasePosCmd(out pos);

    		w = GetBtlChrWidth(scene, tgt_id[0]);
    		h = GetBtlChrHeight(scene, tgt_id[0]);
    		return;
    	}

    	for (int i = 0; i < tgt_num; i++)
    	{
    		inf[inf_num] = dq_battle.btlChrMan.GetCharaInfoPtrScene(tgt_id[i]);
    		if (inf[inf_num] != null)
    			inf_num++;
    	}
    	GetGroupCenter(ref dq_battle.btlMainInfo.world_trans, ref dq_battle.btlMainInfo.field_trans, ref inf, inf_num, ref w, ref h, ref pos, posflg, alive);
    }

    //親子モデル対応。posの角度はrotに出力されるようになりました。
    // posとrotを一つの変数にして、エフェクトセットに渡しているので。
    // 向きが必要なバージョンはrotも必要になる。
    // posの角度回転も出力可能に元々なってた。
    public static void GetBtlPose(dqCScene scene, out UnityEngine.Vector3 pos, out UnityEngine.Vector3 rot, int id)
    {
    	// Resolves a numeric anchor id into a position and facing for effects. Ids 16 and 17 are
    	// first remapped to 1 or 2 by the side of the actor or of the first target. Each remaining
    	// case reads the current command object, side centers, base positions, entry objects or
    	// front points. An id that matches no case leaves both outputs at zero.
    	VIS_COMMAND_OBJ vis = dq_battle.btlMainInfo.vis_com_obj;
    	float w = 0, h = 0;
    	int tgt_id;
    	
    	CCharacter2 chr = null;
    	BTL_CHARA_INFO inf = null;
    	BTL_CHARA_INFO[] inf_arr = new BTL_CHARA_INFO[32];
    	int i;
    	
    	float max_w, chk_w;
    	
    	int[] tgtlist_arr = new int[32];
    	int tgtlist_num;
    	VIS_TECH_INFO tinf = null;
    	
    	// Zeroing first means every case that breaks early, and every unmatched id, returns the
    	// origin with no rotation.
    	mg_calc.mgZeroVector(out pos);
    	mg_calc.mgZeroVector(out rot);
    	
    	switch (id)
    	{
    	case 16:
    		if (vis == null)
    			break;
    		inf = dq_battle.btlChrMan.GetCharaInfoPtrScene(vis.act_scene_id);
    		if (inf.IsSide() == 0)
    			id = 1;
    		else
    			id = 2;
    		break;
    	case 17:
    		if (vis == null)
    			return;
    		inf = dq_battle.btlChrMan.GetCharaInfoPtrScene(vis.target_info[0].target_scene_id);
    		if (inf.IsSide() == 0)
    			id = 1;
    		else
    			id = 2;
    		break;
    	}

    	switch (id)
    	{
    		case 1:
    			dq_battle.btlChrMan.GetSideCenterPos(GROUP_ABSID.PLAYER, out pos);
    			// Player-side anchors face the field angle; the monster side below adds 3.1415926
    			// (a half turn) so it faces back the opposite way, and mgAngleLimit keeps the sum
    			// in range.
    			rot.y = mg_calc.mgAngleLimit(dq_battle.btlMainInfo.field_angle);
    			break;
    		case 2:
    			dq_battle.btlChrMan.GetSideCenterPos(GROUP_ABSID.MONSTER, out pos);
    			rot.y = mg_calc.mgAngleLimit(dq_battle.btlMainInfo.field_angle + 3.1415926F);
    			break;
    		case 8:
    			if (vis == null)
    				break;
    			tgtlist_num = 0;
    			// The actor comes first and any helpers listed by the tech info follow, so the
    			// center covers every participant.
    			tgtlist_arr[tgtlist_num++] = vis.act_scene_id;
    			if ((tinf = vis.pVisTechInfo) != null)
    			{
    				for (i = 0; i < tinf.act_num; i++)
    				{
    					tgtlist_arr[tgtlist_num++] = tinf.act_scene_id[i];
    				}
    			}
    			GetTargetCenter(tgtlist_arr, tgtlist_num, ref pos, ref w, ref h);
    			break;
    		case 9:
    			for (i = 0; i < vis.target_idnum; i++)
    			{
    				inf_arr[i] = dq_battle.btlChrMan.GetCharaInfoPtrScene(vis.target_info[i].target_scene_id);
    			}
    			GetGroupCenter(ref dq_battle.btlMainInfo.world_trans, ref dq_battle.btlMainInfo.field_trans, ref inf_arr,
    				vis.target_idnum, ref w, ref h, ref pos, 0, true);
    			// The facing follows the first target's side: side 0 takes the field angle like id
    			// 1, and any other side takes the half-turned angle like id 2.
    			if (inf_arr[0].IsSide() == 0)
    				rot.y = dq_battle.btlMainInfo.field_angle;
    			else
    				rot.y = mg_calc.mgAngleLimit(dq_battle.btlMainInfo.field_angle + 3.1415926F);
    			break;
    		case 12:
    			if ((vis = dq_battle.btlMainInfo.vis_com_obj) == null)
    				break;
    			tgt_id = vis.act_scene_id;
    			if ((chr = scene.GetCharacter(tgt_id)) == null)
    				break;
    			pos = chr.GetPosition();
    			rot = chr.GetRotation();
    			break;
    		case 13:	//縦攻撃用
    			if ((vis = dq_battle.btlMainInfo.vis_com_obj) == null)
    				break;
    			// Unlike cases 9 and 32 this passes alive = false, so targets that are already
    			// dead still count toward the center.
    			GetTargetCenter(vis, ref pos, ref w, ref h, 0, false);
    			if ((inf = dq_battle.btlChrMan.GetCharaInfoPtrScene(vis.target_info[0].target_scene_id)) == null)
    				break;
    			if (inf.IsSide() == 0)
    				rot.y = dq_battle.btlMainInfo.field_angle;
    			else
    				rot.y = mg_calc.mgAngleLimit(dq_battle.btlMainInfo.field_angle + 3.1415926F);
    			break;
    		case 32:	//横攻撃用
    			for (i = 0; i < vis.target_idnum; i++)
    			{
    				inf_arr[i] = dq_battle.btlChrMan.GetCharaInfoPtrScene(vis.target_info[i].target_scene_id);
    			}
    			GetGroupCenter(ref dq_battle.btlMainInfo.world_trans, ref dq_battle.btlMainInfo.field_trans, ref inf_arr,
    				vis.target_idnum, ref w, ref h, ref pos, 0, true);
    			if (inf_arr[0].IsSide() == 0)
    				rot.y = dq_battle.btlMainInfo.field_angle;
    			else
    				rot.y = mg_calc.mgAngleLimit(dq_battle.btlMainInfo.field_angle + 3.1415926F);
    			
    			// The largest battle length among the targets decides how far the point is pushed
    			// out from the group center.
    			max_w = 0;
    			for (i = 0; i < vis.target_idnum; i++)
    			{
    				chk_w = GetBtlChrLength(scene, vis.target_info[i].target_scene_id);
    				if (max_w < chk_w)
    				{
    					max_w = chk_w;
    				}
    			}
    			if (vis.action_tagid == ACTION_LIST_E.MERAMI)
    			{
    				CCharacter2 caster = null;
    				if ((caster = scene.GetCharacter(vis.act_scene_id)) == null)
    					break;
    				UnityEngine.Vector3 cpos;
    				caster.GetEntryObjectPos(0, out cpos);
    				
    				// atan2 of the x and z differences gives the yaw from the group center toward
    				// the caster, and its sine and cosine move the point max_w along it. Example:
    				// a caster straight along +z gives yaw 0, so only z grows, by max_w.
    				float rrot1 = mg_calc.mgAngleLimit(Conversion.atan2f(cpos.x-pos.x, cpos.z - pos.z));
    				pos.x += Conversion.sin(rrot1) * max_w;
    				pos.z += Conversion.cos(rrot1) * max_w;
    			}
    			else
    			{
    				// Without a caster reference, the push follows the facing chosen above.
    				pos.x += Conversion.sin(rot.y) * max_w;
    				pos.z += Conversion.cos(rot.y) * max_w;
    			}
    			break;
    		case 27:	//縦攻撃・呪文用
    			for (i = 0; i < vis.target_idnum; i++)
    			{
    				inf_arr[i] = dq_battle.btlChrMan.GetCharaInfoPtrScene(vis.target_info[i].target_scene_id);
    			}
    			// This case anchors at the whole side's center and skips any group calculation,
    			// then pushes out by the largest target length along the facing.
    			if (inf_arr[0].IsSide() == 0)
    			{
    				dq_battle.btlChrMan.GetSideCenterPos(GROUP_ABSID.PLAYER, out pos);
    				rot.y = dq_battle.btlMainInfo.field_angle;
    			}
    			else
    			{
    				dq_battle.btlChrMan.GetSideCenterPos(GROUP_ABSID.MONSTER, out pos);
    				rot.y = mg_calc.mgAngleLimit(dq_battle.btlMainInfo.field_angle + 3.1415926F);
    			}

    			max_w = 0;
    			for (i = 0; i < vis.target_idnum; i++)
    			{
    				chk_w = GetBtlChrLength(scene, vis.target_info[i].target_scene_id);
    				if (max_w < chk_w)
    				{
    					max_w = chk_w;
    				}
    			}
    			pos.x += Conversion.sin(rot.y) * max_w;
    			pos.z += Conversion.cos(rot.y) * max_w;
    			break;
    		case 28:
    			if (vis == null)
    				break;
    			inf = dq_battle.btlChrMan.GetCharaInfoPtrScene(vis.act_scene_id);
    			inf.GetBasePosAtk(out pos);
    			if (inf.IsSide() == 0)
    				rot.y = dq_battle.btlMainInfo.field_angle;
    			else
    				rot.y = mg_calc.mgAngleLimit(dq_battle.btlMainInfo.field_angle + 3.1415926F);
    			break;
    		case 29:
    			if (vis == null)
    				break;
    			inf = dq_battle.btlChrMan.GetCharaInfoPtrScene(vis.target_info[0].target_scene_id);
    			inf.GetBasePosAtk(out pos);
    			if (inf.IsSide() == 0)
    				rot.y = dq_battle.btlMainInfo.field_angle;
    			else
    				rot.y = mg_calc.mgAngleLimit(dq_battle.btlMainInfo.field_angle + 3.1415926F);
    			break;
    		case 30:
    			if (vis == null)
    				break;
    			inf = dq_battle.btlChrMan.GetCharaInfoPtrScene(vis.act_scene_id);
    			inf.GetBasePosCmd(out pos);
    			if (inf.IsSide() == 0)
    				rot.y = dq_battle.btlMainInfo.field_angle;
    			else
    				rot.y = mg_calc.mgAngleLimit(dq_battle.btlMainInfo.field_angle + 3.1415926F);
    			break;
    		case 31:
    			if (vis == null)
    				break;
    			inf = dq_battle.btlChrMan.GetCharaInfoPtrScene(vis.target_info[0].target_scene_id);
    			inf.GetBasePosCmd(out pos);
    			if (inf.IsSide() == 0)
    				rot.y = dq_battle.btlMainInfo.field_angle;
    			else
    				rot.y = mg_calc.mgAngleLimit(dq_battle.btlMainInfo.field_angle + 3.1415926F);
    			break;
    		case 18://攻撃者エントリー用
    			if ((vis = dq_battle.btlMainInfo.vis_com_obj) == null)
    				break;
    			tgt_id = vis.act_scene_id;
    			if ((chr = scene.GetCharacter(tgt_id)) == null)
    				break;
    			chr.GetEntryObjectPos(0, out pos);
    			rot = chr.GetRotation();
    			break;
    		case 19://対象エントリー用
    			if ((vis = dq_battle.btlMainInfo.vis_com_obj) == null)
    				break;
    			tgt_id = vis.target_info[0].target_scene_id;
    			if ((chr = scene.GetCharacter(tgt_id)) == null)
    				break;
    			chr.GetEntryObjectPos(0, out pos);
    			rot = chr.GetRotation();
    			break;
    		case 20://攻撃者正面
    			if ((vis = dq_battle.btlMainInfo.vis_com_obj) == null)
    				break;
    			tgt_id = vis.act_scene_id;
    			GetCharaFrontPos(scene, tgt_id, ref pos, ref rot, 1);
    			break;
    		case 21://対象の正面
    			if ((vis = dq_battle.btlMainInfo.vis_com_obj) == null)
    				break;
    			tgt_id = vis.target_info[0].target_scene_id;
    			GetCharaFrontPos(scene, tgt_id, ref pos, ref rot, 1);
    			break;
    		case 22://対象のエントリーフレーム位置
    			if ((vis = dq_battle.btlMainInfo.vis_com_obj) == null)
    				break;
    			tgt_id = vis.act_scene_id;
    			GetCharaFrontPos(scene, tgt_id, ref pos, ref rot, 0);
    			break;
    		case 23://ブーメラン・メラミ系
    			if ((vis = dq_battle.btlMainInfo.vis_com_obj) == null)
    				break;
    			tgt_id = vis.target_info[0].target_scene_id;
    			// For these actions the point starts at the target's entry object and moves toward
    			// the caster by the target's battle length; other actions use the target's front
    			// point from frame 0.
    			if (vis.action_tagid == ACTION_LIST_E.MERA || vis.action_tagid == ACTION_LIST_E.MERAMI ||
    				vis.action_tagid == ACTION_LIST_E.MADOUSI_STAFF)
    			{
    				if ((chr = scene.GetCharacter(tgt_id)) == null)
    					break;
    				CCharacter2 caster = null;
    				if ((caster = scene.GetCharacter(vis.act_scene_id)) == null)
    					break;
    				chr.GetEntryObjectPos(0, out pos);
    				UnityEngine.Vector3 cpos;
    				caster.GetEntryObjectPos(0, out cpos);
    				max_w = GetBtlChrLength(scene, tgt_id);
    				float rrot1 = mg_calc.mgAngleLimit(Conversion.atan2f(cpos.x-pos.x, cpos.z - pos.z));
    				pos.x += Conversion.sin(rrot1) * max_w;
    				pos.z += Conversion.cos(rrot1) * max_w;
    			}
    			else
    			{
    				GetCharaFrontPos(scene, tgt_id, ref pos, ref rot, 0);
    			}
    			break;
            default:
                break;
    	}
    }

    /// <summary>
    /// Front point of a character: the world position of the frame for object frm_id, plus the
    /// battle length along its yaw. Example: yaw 0 and length 20 give an offset of (0, 0, 20). When
    /// frame 1 is missing it falls back to frame 0 with y set to 0, and any other missing frame
    /// leaves pos and rot untouched.
    /// </summary>
    public static void GetCharaFrontPos(dqCScene scene, int scene_id, ref UnityEngine.Vector3 pos, ref UnityEngine.Vector3 rot, int frm_id = 0)
    {
        CCharacter2 chr = null;
        mgCFrame frame = null;
        UnityEngine.Vector3 ofs;
        float length;
        bool jimen_flg = false;

        if ((chr = scene.GetCharacter(scene_id)) == null)
            return;
        if ((frame = chr.GetFrame(chr.GetObjectID(frm_id))) == null)
        {
            if (frm_id == 1)
            {
                if ((frame = chr.GetFrame(chr.GetObjectID(0))) == null)
                {
                    return;
                }
                else
                {
                    jimen_flg = true;
                }
            }
            else
            {
                return;
            }
        }
        rot = chr.GetRotation();
        length = GetBtlChrLength(scene, scene_id);
        ofs.x = Conversion.sin(rot.y) * length;
        ofs.y = 0;
        ofs.z = Conversion.cos(rot.y) * length;
        frame.GetWorldPosition0(out pos);
        if (jimen_flg)
            pos.y = 0;
        mg_calc.mgAddVector(out pos, pos, ofs);
    }

    /// <summary>
    /// Sets every record slot's character to its side's standard facing, side 0 to the field angle
    /// and others to the half-turned angle; the loop assumes GetCharaInfoPtr returns 32 entries.
    /// </summary>
    public static void ResetCharaRotAll(dqCScene scene)
    {
    	BTL_CHARA_INFO[] inf;
    	CCharacter2 chr = null;

    	inf = dq_battle.btlChrMan.GetCharaInfoPtr();
    	for (int i = 0; i < 32; i++)
    	{
    		if ((chr = inf[i].GetCharacter(scene)) == null)
    			continue;
    		if (inf[i].IsSide() == 0)
    		{
    			chr.SetRotation(0.0F, dq_battle.btlMainInfo.field_angle, 0.0F);
    		}
    		else
    		{
    			chr.SetRotation(0.0F, mg_calc.mgAngleLimit(dq_battle.btlMainInfo.field_angle + 3.1415926F), 0.0F);
    		}
    	}
    }

    /// <summary>
    /// Facings are reset first, then sequences. typ 0 moves everyone to attack bases, and any other
    /// value moves them to command bases and also resets their angles.
    /// </summary>
    public static void BtlResetPositionAll(dqCScene scene, int typ)
    {
    	ResetCharaRotAll(scene);
    	
    	dq_battle.btlChrMan.ResetSeqAll(scene);
    	if (typ == 0)
    		dq_battle.btlChrMan.ResetBasePosAtKAll(scene);
    	else
    	{
    		dq_battle.btlChrMan.ResetBasePosCmdAll(scene);
    		dq_battle.btlChrMan.ResetAngleAll(scene);
    	}
    }

    /// <summary>
    /// Battle width of a character: a player's mesh width, or a monster's table width by unit id,
    /// doubled. The fallbacks are not doubled: 8 when the id has no record and 10 when a player has
    /// no scene character. Example: table width 12 gives 24.
    /// </summary>
    public static float GetBtlChrWidth(dqCScene scene, int scene_id)
    {
    	BTL_CHARA_INFO inf;
    	CCharacter2 chr = null;
    	float w = 0;

    	inf = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
    	if (inf == null)
    		return 8;
    	if (inf.mons_dat == null)
    	{
    		//プレイヤー
    		if ((chr = scene.GetCharacter(scene_id)) == null)
    			return 10;
    		w = chr.GetWidth();
    	}
    	else
    	{
    		//モンスター
    		w = dq_battle_data.btlMonsterID.GetWidth(inf.unit_id);
    	}
    	return w*2;
    }

    /// <summary>
    /// Height counterpart of GetBtlChrWidth, with the same 8 and 10 fallbacks and the same
    /// doubling.
    /// </summary>
    public static float GetBtlChrHeight(dqCScene scene, int scene_id)
    {
    	BTL_CHARA_INFO inf;
    	CCharacter2 chr = null;
    	float h = 0;

    	inf = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
    	if (inf == null)
    		return 8;
    	if (inf.mons_dat == null)
    	{
    		//プレイヤー
    		if ((chr = scene.GetCharacter(scene_id)) == null)
    			return 10;
    		h = chr.GetHeight();
    	}
    	else
    	{
    		//モンスター
    		h = dq_battle_data.btlMonsterID.GetHeight(inf.unit_id);
    	}
    	return h*2;
    }

    /// <summary>
    /// Length counterpart; players have no separate length, so their mesh width is used, while
    /// monsters use their table length.
    /// </summary>
    public static float GetBtlChrLength(dqCScene scene, int scene_id)
    {
    	BTL_CHARA_INFO inf;
    	CCharacter2 chr = null;
    	float w = 0;

    	inf = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
    	if (inf == null)
    		return 8;
    	if (inf.mons_dat == null)
    	{
    		//プレイヤー
    		if ((chr = scene.GetCharacter(scene_id)) == null)
    			return 10;
    		w = chr.GetWidth();
    	}
    	else
    	{
    		//モンスター
    		w = dq_battle_data.btlMonsterID.GetLength(inf.unit_id);
    	}
    	return w * 2;
    }

    /// <summary>
    /// Players always get 0; a monster's table value is doubled like the other size helpers.
    /// </summary>
    public static float GetBtlChrFly(int scene_id)
    {
    	BTL_CHARA_INFO inf;
    	float f = 0;
    	
    	inf = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
    	if (inf == null)
    		return 0;
    	if (inf.mons_dat == null)
    	{
    		f = 0;
    	}
    	else
    	{
    		f = dq_battle_data.btlMonsterID.GetFly(inf.unit_id);
    	}
    	return f*2;
    }
    
    //キャラクターのステータス別描画
    public static bool CheckNowStatus(dqCScene scene, int scene_id, long status, ACTION_SUBSTATUS_E sub_status,
    		int hp = 1, int hp_max = 1, int tension = 1)
    {
    	// Derives base motion type, status effect, texture type, character light and party weapon
    	// visibility from a status word. Each derived value comes from its own first-match chain,
    	// and the motion and texture chains use different priorities. Passing -1 for status reads
    	// the record's current state. It returns true whenever the record exists.
    	BTL_CHARA_INFO inf;

    	inf = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
    	if (inf == null)
    		return false;
    	if (status == -1)
    		status = inf.GetState();

    	// Bit 0x80000 gates every sub_status test in this chain and in the texture chain below;
    	// without it, sub_status is ignored.
    	if ((status & 0x80000) != 0 && sub_status == ACTION_SUBSTATUS_E.ODOROKI2)
    	{
    		inf.SetNowBaseMotType(BTLBASE_MOT_TYPE.BTLBASE_MOT_DOWN);
    	}
    	else if ((status & 0x80000) != 0 && sub_status == ACTION_SUBSTATUS_E.KOROBI2)
    	{
    		inf.SetNowBaseMotType(BTLBASE_MOT_TYPE.BTLBASE_MOT_DOWN);
    	}
    	else if ((status & btlseqfunc.BTLSTAT_SLEEP) != 0)
    	{
    		inf.SetNowBaseMotType(BTLBASE_MOT_TYPE.BTLBASE_MOT_SLEEP);
    	}
    	else if ((status & btlseqfunc.BTLSTAT_PARALYSIS) != 0)
    	{
    		inf.SetNowBaseMotType(BTLBASE_MOT_TYPE.BTLBASE_MOT_PARALYSIS);
    	}
    	else if (((status & 0x80000) != 0) && (sub_status == ACTION_SUBSTATUS_E.ODORI))
    	{
    		inf.SetNowBaseMotType(BTLBASE_MOT_TYPE.BTLBASE_MOT_DANCE);
    	}
    	else if (((status & 0x80000) != 0) && (sub_status == ACTION_SUBSTATUS_E.WARAI))
    	{
    		inf.SetNowBaseMotType(BTLBASE_MOT_TYPE.BTLBASE_MOT_LAUGH);
    	}
    	else if (((status & 0x80000) != 0) && (sub_status == ACTION_SUBSTATUS_E.NOROI))
    	{
    		inf.SetNowBaseMotType(BTLBASE_MOT_TYPE.BTLBASE_MOT_YOWARI);
    	}
    	else if (((status & 0x80000) != 0) && (sub_status == ACTION_SUBSTATUS_E.KUBIWA))
    	{
    		inf.SetNowBaseMotType(BTLBASE_MOT_TYPE.BTLBASE_MOT_PARALYSIS);
    	}
    	else if (((status & 0x80000) != 0) && (sub_status == ACTION_SUBSTATUS_E.IBARA))
    	{
    		inf.SetNowBaseMotType(BTLBASE_MOT_TYPE.BTLBASE_MOT_PARALYSIS);
    	}
    	else if (((status & 0x80000) != 0) && (sub_status == ACTION_SUBSTATUS_E.MIBURUI))
    	{
    		inf.SetNowBaseMotType(BTLBASE_MOT_TYPE.BTLBASE_MOT_PARALYSIS);
    	}
    	else if (((status & 0x80000) != 0) && (sub_status == ACTION_SUBSTATUS_E.RYUJIN_FUIN))
    	{
    		inf.SetNowBaseMotType(BTLBASE_MOT_TYPE.BTLBASE_MOT_PARALYSIS);
    	}
    	else if ((status & btlseqfunc.BTLSTAT_GUARDON) != 0)
    	{
			// Party slots 0 to 3 pick DEFENCE or DEFENCE_NON depending on whether a shield is
			// equipped; every other slot always uses DEFENCE.
			if (scene_id < 4)
			{
				if (dq_main.SaveData.UserData.GetNowEquipNo(scene_id, (int)EQUIP_KIND.EQUIP_KIND_SHIELD) > 0)
				{
		    		inf.SetNowBaseMotType(BTLBASE_MOT_TYPE.BTLBASE_MOT_DEFENCE);
				}
				else
				{
		    		inf.SetNowBaseMotType(BTLBASE_MOT_TYPE.BTLBASE_MOT_DEFENCE_NON);
				}
			}
			else
			{
		    	inf.SetNowBaseMotType(BTLBASE_MOT_TYPE.BTLBASE_MOT_DEFENCE);
			}
    	}
    	else if ((status & btlseqfunc.BTLSTAT_POISON_HIGH) != 0)
    	{
    		inf.SetNowBaseMotType(BTLBASE_MOT_TYPE.BTLBASE_MOT_POISON_HIGH);
    	}
    	else if ((status & btlseqfunc.BTLSTAT_POISON) != 0)
    	{
    		inf.SetNowBaseMotType(BTLBASE_MOT_TYPE.BTLBASE_MOT_POISON);
    	}
    	else if ((status & btlseqfunc.BTLSTAT_BLIND) != 0)
    	{
    		inf.SetNowBaseMotType(BTLBASE_MOT_TYPE.BTLBASE_MOT_BLIND);
    	}
    	else if ((status & btlseqfunc.BTLSTAT_CONFUSION) != 0)
    	{
    		inf.SetNowBaseMotType(BTLBASE_MOT_TYPE.BTLBASE_MOT_BLIND);
    	}
    	else if ((status & btlseqfunc.BTLSTAT_FORGET) != 0)
    	{
    		inf.SetNowBaseMotType(BTLBASE_MOT_TYPE.BTLBASE_MOT_BLIND);
    	}
    	else
    	{
    		// Float division, so a zero hp_max gives infinity or NaN rather than an exception, and
    		// both compare false here, giving the base type. Example: hp 25 of 100 gives 0.25 and
    		// the weak type, 26 of 100 gives the base type, and the defaults 1 of 1 also give the
    		// base type.
    		float per = (float)hp / hp_max;

    		if (per <= 0.25F)
    		{
    			inf.SetNowBaseMotType(BTLBASE_MOT_TYPE.BTLBASE_MOT_YOWARI);
    		}
    		else
    		{
    			inf.SetNowBaseMotType(BTLBASE_MOT_TYPE.BTLBASE_MOT_BASE);
    		}
    	}

    	if (dq_battle.StatusInfoEffectMan != null)
    	{
    		dq_battle.StatusInfoEffectMan.SetStatusEffectScene(scene_id, status, sub_status);
    	}

    	// The texture chain checks the WEAK bit before sleep, while the motion chain above never
    	// reads WEAK, so a unit can show weak textures over a sleep motion.
    	if ((status & btlseqfunc.BTLSTAT_WEAK) != 0)
    	{
    		inf.SetNowBaseTexType(BTLBASE_TEX_TYPE.BTLBASE_TEX_WEAK);
    	}
    	else if ((status & btlseqfunc.BTLSTAT_SLEEP) != 0)
    	{
    		inf.SetNowBaseTexType(BTLBASE_TEX_TYPE.BTLBASE_TEX_SLEEP);
    	}
    	else if ((status & btlseqfunc.BTLSTAT_PARALYSIS) != 0)
    	{
    		inf.SetNowBaseTexType(BTLBASE_TEX_TYPE.BTLBASE_TEX_WEAK);
    	}
    	else if ((status & btlseqfunc.BTLSTAT_POISON_HIGH) != 0)
    	{
    		inf.SetNowBaseTexType(BTLBASE_TEX_TYPE.BTLBASE_TEX_WEAK);
    	}
    	else if ((status & btlseqfunc.BTLSTAT_POISON) != 0)
    	{
    		inf.SetNowBaseTexType(BTLBASE_TEX_TYPE.BTLBASE_TEX_WEAK);
    	}
    	else if ((status & btlseqfunc.BTLSTAT_BLIND) != 0)
    	{
    		inf.SetNowBaseTexType(BTLBASE_TEX_TYPE.BTLBASE_TEX_WEAK);
    	}
    	else if ((status & btlseqfunc.BTLSTAT_CONFUSION) != 0)
    	{
    		inf.SetNowBaseTexType(BTLBASE_TEX_TYPE.BTLBASE_TEX_WEAK);
    	}
    	else if ((status & btlseqfunc.BTLSTAT_FORGET) != 0)
    	{
    		inf.SetNowBaseTexType(BTLBASE_TEX_TYPE.BTLBASE_TEX_WEAK);
    	}
    	else if ((status & 0x80000) != 0 && sub_status == ACTION_SUBSTATUS_E.NOROI)
    	{
    		inf.SetNowBaseTexType(BTLBASE_TEX_TYPE.BTLBASE_TEX_WEAK);
    	}
    	else if ((status & 0x80000) != 0 && sub_status == ACTION_SUBSTATUS_E.KOROBI2)
    	{
    		inf.SetNowBaseTexType(BTLBASE_TEX_TYPE.BTLBASE_TEX_WEAK);
    	}
    	else if ((status & 0x80000) != 0 && sub_status == ACTION_SUBSTATUS_E.KUBIWA)
    	{
    		inf.SetNowBaseTexType(BTLBASE_TEX_TYPE.BTLBASE_TEX_WEAK);
    	}
    	else if ((status & 0x80000) != 0 && sub_status == ACTION_SUBSTATUS_E.WARAI)
    	{
    		inf.SetNowBaseTexType(BTLBASE_TEX_TYPE.BTLBASE_TEX_LAUGH);
    	}
    	else if ((status & 0x80000) != 0 && sub_status == ACTION_SUBSTATUS_E.ODORI)
    	{
    		inf.SetNowBaseTexType(BTLBASE_TEX_TYPE.BTLBASE_TEX_DANCE);
    	}
    	else if ((status & 0x80000) != 0 && sub_status == ACTION_SUBSTATUS_E.RYUJIN_FUIN)
    	{
    		inf.SetNowBaseTexType(BTLBASE_TEX_TYPE.BTLBASE_TEX_WEAK);
    	}
    	else
    	{
    		float per = (float)hp / hp_max;

    		if (per <= 0.25F)
    		{
    			inf.SetNowBaseTexType(BTLBASE_TEX_TYPE.BTLBASE_TEX_WEAK);
    		}
    		else
    		{
    			inf.SetNowBaseTexType(BTLBASE_TEX_TYPE.BTLBASE_TEX_BASE);
    		}
    	}
    	// Light priority: the curse sub-status first, then the high-tension light for scene ids 4
    	// and up with tension above 3, then the plain light carrying the tension value. A negative
    	// tension sets no light at all, which is why the round-start pass passes -1.
    	if ((status & 0x80000) != 0 && sub_status == ACTION_SUBSTATUS_E.NOROI)
    	{
    		inf.SetCharaLight(scene, BTL_CHARA_LIGHT.CURSE);
    	}
    	else if (scene_id >= 4 && tension > 3)
    	{
    		inf.SetCharaLight(scene, BTL_CHARA_LIGHT.SHT);
    	}
    	else if (tension >= 0)	//死亡・逃亡時はtensionに-1が入る
    	{
    		inf.SetCharaLight(scene, BTL_CHARA_LIGHT.NONE, tension);
    	}

    	// Party weapons are drawn only when the record is drawn, the party info's second
    	// weapon-draw flag allows it, and the base motion is not dance, laugh or down; the result
    	// is stored back with SetWeaponDrawFlag.
    	if (scene_id >= 0 && scene_id < 4)
    	{
    		if (inf.IsDraw())
    		{
    			if (btl_pcinfo.btlPCInfo[scene_id].GetWeaponDrawFlag2() == false
    				|| inf.GetNowBaseMotType() == BTLBASE_MOT_TYPE.BTLBASE_MOT_DANCE || inf.GetNowBaseMotType() == BTLBASE_MOT_TYPE.BTLBASE_MOT_LAUGH
    				|| inf.GetNowBaseMotType() == BTLBASE_MOT_TYPE.BTLBASE_MOT_DOWN)
    			{
    				dq_mainchara.EquipDrawOnOff(scene, scene_id, EQUIP_DRAW.EQUIP_DRAW_OFF);
    				btl_pcinfo.btlPCInfo[scene_id].SetWeaponDrawFlag(false);
    			}
    			else
    			{
    				dq_mainchara.EquipDrawOnOff(scene, scene_id, EQUIP_DRAW.EQUIP_DRAW_ALL);
    				btl_pcinfo.btlPCInfo[scene_id].SetWeaponDrawFlag(true);
    			}
    		}
    	}
    	return true;
    }

    public static void CheckNowStatusAll(dqCScene scene)
    {
    	BTL_CHARA_INFO[] inf;
    	
    	inf = dq_battle.btlChrMan.GetCharaInfoPtr();
    	for (int i = 0; i < 32; i++)
    	{
    		if (!inf[i].IsEnable())
    			continue;

    		if (!inf[i].IsAlive())
    			continue;

    		if (inf[i].IsEscape())
    			continue;

            // Passes hp[1] as the current HP and hp[0] as the maximum, and tame_level as the
            // tension.
            CheckNowStatus(scene, inf[i].scene_id, inf[i].ai_params.status_flag, inf[i].ai_params.substatus[1],
    			inf[i].sts_param.hp[1], inf[i].sts_param.hp[0], inf[i].sts_param.tame_level);
    	}
    }

    /// <summary>
    /// Round-start pass over enabled, living, non-escaped units using the br_ status and HP
    /// snapshot. Tension -1 leaves the lights untouched. It stores that snapshot as pre_stat and
    /// pre_sub_stat and asks the camera script to play each unit's base motion.
    /// </summary>
    public static void CheckNowStatusRoundStart(dqCScene scene)
    {
    	BTL_CHARA_INFO[] inf;
    	
    	inf = dq_battle.btlChrMan.GetCharaInfoPtr();
    	for (int i = 0; i < 32; i++)
    	{
    		if (!inf[i].IsEnable())
    			continue;

    		if (!inf[i].IsAlive())
    			continue;

    		if (inf[i].IsEscape())
    			continue;

            CheckNowStatus(scene, inf[i].scene_id, inf[i].ai_params.br_status_flag, inf[i].ai_params.br_substatus[1],
    			inf[i].sts_param.br_hp[1], inf[i].sts_param.br_hp[0], -1);
    		inf[i].pre_stat = inf[i].ai_params.br_status_flag;
    		inf[i].pre_sub_stat = inf[i].ai_params.br_substatus[1];
    		btl_script2.btlCamera2.RequestBaseMotion(inf[i].scene_id);
    	}
    }

    /// <summary>
    /// Reapplies the base motion to every enabled, living, non-escaped unit that has a scene
    /// character. With reset, each motion is restarted first and then advanced by rand() % 30
    /// frames, so the units do not move in lockstep.
    /// </summary>
    public static void SetBaseMotionAll(dqCScene scene, MTN mot_typ, bool reset = false)
    {
    	BTL_CHARA_INFO[] inf;
    	CCharacter2 chr = null;
    	
    	inf = dq_battle.btlChrMan.GetCharaInfoPtr();
    	for (int i = 0; i < 32; i++)
    	{
    		if (!inf[i].IsEnable())
    			continue;

    		if (!inf[i].IsAlive())
    			continue;

    		if (inf[i].IsEscape())
    			continue;

    		if ((chr = scene.GetCharacter(inf[i].scene_id)) == null)
    			continue;

    		if (reset)
    		{
    			chr.ResetMotion();
    		}
    		SetBaseMotion(scene, inf[i].scene_id, mot_typ);
    		if (reset)
    		{
				float step_frame;
				step_frame = Conversion.rand() % 30;
    			chr.Step(step_frame);
    		}
    	}
    }

    /// <summary>
    /// Only units whose base motion type is something other than BTLBASE_MOT_BASE are restarted,
    /// with MTN.PLAY.
    /// </summary>
    public static void SetBaseMotionRoundStart(dqCScene scene)
    {
    	BTL_CHARA_INFO[] inf;
    	CCharacter2 chr = null;
    	
    	inf = dq_battle.btlChrMan.GetCharaInfoPtr();
    	for (int i = 0; i < 32; i++)
    	{
    		if (!inf[i].IsEnable())
    			continue;

    		if (!inf[i].IsAlive())
    			continue;

    		if (inf[i].IsEscape())
    			continue;

    		if (inf[i].GetNowBaseMotType() == BTLBASE_MOT_TYPE.BTLBASE_MOT_BASE)
    			continue;

    		if ((chr = scene.GetCharacter(inf[i].scene_id)) == null)
    			continue;

    		SetBaseMotion(scene, inf[i].scene_id, MTN.PLAY);
    	}
    }

    //バトル時の描画ON/OFF
    public static void SetCharaDrawFlag(dqCScene scene, int scene_id, bool flg, bool ext_flg = false)
    {
    	// Shows or hides a character for battle, together with its shadow, status effect markers,
    	// equipment and, for party slots 0 to 3, weapons, parts and coffin state. Unless ext_flg
    	// is set, a missing, disabled or escaped record forces hiding, and so does death for scene
    	// ids above 4. The record's draw field mirrors the final choice.
    	CCharacter2 chr;
		bool tf = flg;
		
    	BTL_CHARA_INFO btl_inf = null;

    	if (scene == null)
    	{
    		return;
    	}
    	if (scene_id < 0)
    	{
    		return;
    	}

    	btl_inf = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
    	if (!(ext_flg))
        {
    		if (btl_inf == null || btl_inf.IsAlive() == false)
    		{
    			if (scene_id > 4)
    			{
    				tf = false;
    			}
    		}
    		if (btl_inf == null || btl_inf.IsEnable() == false)
    		{
    			tf = false;
    		}
    		if (btl_inf == null || btl_inf.IsEscape() != false)
    		{
    			tf = false;
    		}
        }
    	if ((chr = scene.GetCharacter(scene_id)) == null)
    	{
    		return;
    	}
    	// Showing fades in, clears the BTL draw-off bit and the shadow-off status, and, for party
    	// slots, picks weapon visibility with the same rule as CheckNowStatus.
    	if (tf)
    	{
    		//実際の表示を入れる
    		chr.SetFadeInStep(1.0F);
    		chr.ResetDrawOffFlag((uint)CHR_OFF.BTL);

    		//シャドウ表示
    		scene.ResetStatus(SCNID.CHARA, scene_id, SCN_ST.SHADOW_OFF);

    		if (dq_battle.StatusInfoEffectMan != null)
    		{
    			dq_battle.StatusInfoEffectMan.SetDrawFlagScene(scene_id, true);
    		}

    		//装備チェック
    		if (scene_id >= 0 && scene_id < 4)
    		{
    			if (btl_pcinfo.btlPCInfo[scene_id].GetWeaponDrawFlag2() == false
    				|| btl_inf.GetNowBaseMotType() == BTLBASE_MOT_TYPE.BTLBASE_MOT_DANCE || btl_inf.GetNowBaseMotType() == BTLBASE_MOT_TYPE.BTLBASE_MOT_LAUGH
    				|| btl_inf.GetNowBaseMotType() == BTLBASE_MOT_TYPE.BTLBASE_MOT_DOWN)
    			{
    				dq_mainchara.EquipDrawOnOff(scene, scene_id, EQUIP_DRAW.EQUIP_DRAW_OFF);
    				btl_pcinfo.btlPCInfo[scene_id].SetWeaponDrawFlag(false);
    			}
    			else
    			{
    				dq_mainchara.EquipDrawOnOff(scene, scene_id, EQUIP_DRAW.EQUIP_DRAW_ALL);
    				btl_pcinfo.btlPCInfo[scene_id].SetWeaponDrawFlag(true);
    			}

    			//棺桶関連
    			//---------------------------------------
    			if (btl_pcinfo.btlPCInfo[scene_id].GetCoffinState() <= 0)
    			{
    				btl_pcinfo.btlPCInfo[scene_id].SetCoffinState(0);
    			}
    			btl_pcinfo.btlPCParts[scene_id].ResetDrawOff();
    			//---------------------------------------
    		}
    		
    		if (btl_inf != null)
    		{
    			btl_inf.draw = true;
    		}
    	}
    	else
    	{
    		//実際の表示を切る
    		chr.SetFadeOutStep(1.0F);
    		chr.SetDrawOffFlag((uint)CHR_OFF.BTL);

    		//シャドウ非表示
    		scene.SetStatus(SCNID.CHARA, scene_id, SCN_ST.SHADOW_OFF);
    		
    		if (dq_battle.StatusInfoEffectMan != null)
    		{
    			dq_battle.StatusInfoEffectMan.SetDrawFlagScene(scene_id, false);
    		}

    		dq_mainchara.EquipDrawOnOff(scene, scene_id, EQUIP_DRAW.EQUIP_DRAW_OFF);
    
    		//装備チェック
    		if (scene_id >= 0 && scene_id < 4)
    		{
    			btl_pcinfo.btlPCInfo[scene_id].SetWeaponDrawFlag(false);

    			//棺桶関連
    			//---------------------------------------
    			if (btl_pcinfo.btlPCInfo[scene_id].GetCoffinState() <= 0)
    			{
    				btl_pcinfo.btlPCInfo[scene_id].SetCoffinState(-1);
    			}
    			btl_pcinfo.btlPCParts[scene_id].SetDrawOff();
    			//---------------------------------------
    		}
    		if (btl_inf != null)
    		{
    			btl_inf.draw = false;
    		}
    	}
    	// This runs after both branches, so a party member whose coffin state is 0 or below ends
    	// with its shadow off even when the show branch had just cleared that status.
    	if (scene_id >= 0 && scene_id < 4)
    	{
    		//棺桶関連
    		//---------------------------------------
    		if (btl_pcinfo.btlPCInfo[scene_id].GetCoffinState() <= 0)
    		{
    			scene.SetStatus(SCNID.CHARA, scene_id, SCN_ST.SHADOW_OFF);
    		}
    		//---------------------------------------
    	}
    }

    //バトル時の表示・非表示／キャラクター
    public static void SetCharaActive(dqCScene scene, int scene_id, bool flg)
    {
    	// Same gating as SetCharaDrawFlag without the ext_flg override, but works through the
    	// scene's active flag. Showing also activates scene slot 10 + 3 * scene_id (slot 13 for
    	// scene_id 1); hiding leaves that slot as it is.
    	BTL_CHARA_INFO inf;
    	
    	if (scene == null)
    	{
    		return;
    	}

    	inf = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
    	bool fl = flg;
    	if (inf == null || (inf.IsAlive()) == false)
    	{
    		if (scene_id > 4)
    		{
    			fl = false;
    		}
    	}
    	if (inf == null || (inf.IsEnable()) == false)
    	{
    		fl = false;
    	}
    	if (inf == null || (inf.IsEscape()) != false)
    	{
    		fl = false;
    	}

    	if (fl)
    	{
    		scene.SetActive(SCNID.CHARA, scene_id);

    		//シャドウ表示
    		scene.ResetStatus(SCNID.CHARA, scene_id, SCN_ST.SHADOW_OFF);

    		if (dq_battle.StatusInfoEffectMan != null)
    		{
    			dq_battle.StatusInfoEffectMan.SetDrawFlagScene(scene_id, true);
    		}
    		dq_mainchara.EquipDrawOnOff(scene, scene_id, EQUIP_DRAW.EQUIP_DRAW_ALL);

    		//装備チェック
    		if (scene_id >= 0 && scene_id < 4)
    		{
    			btl_pcinfo.btlPCInfo[scene_id].SetWeaponDrawFlag(true);
    			btl_pcinfo.btlPCParts[scene_id].ResetDrawOff();
    		}

    		scene.SetActive(SCNID.CHARA, 10 + (scene_id * 3));
    	}
    	else
    	{
    		scene.ResetActive(SCNID.CHARA, scene_id);

    		//シャドウ非表示
    		scene.SetStatus(SCNID.CHARA, scene_id, SCN_ST.SHADOW_OFF);

    		if (dq_battle.StatusInfoEffectMan != null)
    		{
    			dq_battle.StatusInfoEffectMan.SetDrawFlagScene(scene_id, false);
    		}
    		dq_mainchara.EquipDrawOnOff(scene, scene_id, EQUIP_DRAW.EQUIP_DRAW_OFF);

    		//装備チェック
    		if (scene_id >= 0 && scene_id < 4)
    		{
    			btl_pcinfo.btlPCInfo[scene_id].SetWeaponDrawFlag(false);
    			btl_pcinfo.btlPCParts[scene_id].SetDrawOff();
    		}
    	}
    	if (scene_id >= 0 && scene_id < 4)
    	{
    		//棺桶関連
    		//---------------------------------------
    		if (btl_pcinfo.btlPCInfo[scene_id].GetCoffinState() <= 0)
    		{
    			scene.SetStatus(SCNID.CHARA, scene_id, SCN_ST.SHADOW_OFF);
    		}
    		//---------------------------------------
    	}
    }

    public static void SetActivePlayerAll(dqCScene scene, bool sw)
    {
    	BTL_CHARA_INFO[] inf_arr = new BTL_CHARA_INFO[32];
    	int player_num;
    	
    	// Up to 32 player-side records are collected, and each is shown or hidden through
    	// SetCharaActive, which still applies its own gating.
    	player_num = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.PLAYER, inf_arr, 32, true);
    	for (int i = 0; i < player_num; i++)
    	{
    		SetCharaActive(scene, inf_arr[i].scene_id, sw);
    	}
    }

    //バトル用モーション入れ替え
    public static void BattleChangeMotion(CScene scene, int scene_id, string name, MTN type, float chng_rate = -1.0F, bool reset_motion = false)
    {
    	// Applies a motion change to every model that makes up a battler: the main character, its
    	// blur copy, and, for party slots 0 to 3, the weapon character in slot 8 + 3 * scene_id
    	// (14 for slot 2), the weapon motion and the parts. Inactive slots and ids without a
    	// record are skipped. A chng_rate of 0 or less keeps each model's current blend step.
    	CCharacter2 chr, chrblur;
    	CCharacter chrweapon;
    	
    	BTL_CHARA_INFO char_info;

	    if(scene.IsActive(SCNID.CHARA, scene_id) ==false)
    	{
    		//表示していないので、モーション変更の必要はない
    		return;
    	}

    	char_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
    	if (char_info == null)
    		return;
    	
    	if ((chr = scene.GetCharacter(scene_id)) != null)
    	{
    		if (reset_motion)
    			chr.ResetMotion();
    		if (chng_rate > 0)
    		{
    			chr.SetChangeStep(chng_rate);
    		}
    		chr.SetMotion(name, type);
    	}
    	if ((chrblur = scene.GetCharacter(char_info.blur_scene_id)) != null)
    	{
    		if (reset_motion)
    			chrblur.ResetMotion();
    		if (chng_rate > 0)
    		{
    			chrblur.SetChangeStep(chng_rate);
    		}
    		chrblur.SetMotion(name, type);
    	}

    	if (scene_id < 4)
    	{
    		//武器
    		int equip_id = 8 + (scene_id * 3);
    		if ((chrweapon = scene.GetCharacter(equip_id)) != null)
    		{
    			chrweapon.SetMotion(name, type);
    		}
    		btl_pcinfo.btlPCInfo[scene_id].SetWeaponMotion(name, type, chng_rate, reset_motion);
    	}
    	if (scene_id < 4)
    	{
    		btl_pcinfo.btlPCParts[scene_id].SetMotionPCParts(name, type);
    	}
    }

    //未使用?
    public static void BattleChangeMotionRate(CScene scene, int scene_id, float mot_rate)
    {
    	Debug.AssertMsg(false, "未使用との予測が外れた！？");
    }

    //バトル用モーションのステップ
    public static void BattleCharaMotionStep(CScene scene, int scene_id, float step_rate)
    {
    	// Steps the main character by step_rate and, only when that character exists and the blur
    	// id is 0 or more, its blur copy; party slots 0 to 3 also step their weapon.
    	CCharacter chr, chrblur;
    	
    	BTL_CHARA_INFO info;

    	if (scene.IsActive(SCNID.CHARA, scene_id) == false)
    	{
    		return;
    	}
    	info = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
    	
    	if (!(bool)info)
    		return;
    	
    	if ((chr = scene.GetCharacter(scene_id)) != null)
    	{
    		chr.Step(step_rate);
    		if (info.blur_scene_id >= 0)
    		{
    			if ((chrblur = scene.GetCharacter(info.blur_scene_id)) != null)
    			{
    				chrblur.Step(step_rate);
    			}
    		}
    	}
    	if (scene_id >= 0 && scene_id < 4)
    	{
    		btl_pcinfo.btlPCInfo[scene_id].StepWeapon(step_rate);
    	}
    	return;
    }

    //ベースモーションに強制戻し
    public static void BattleResetMotion(CScene scene, int scene_id)
    {
    	// Restarts the main and blur motions and the party weapon motion, but only for an enabled,
    	// living, non-escaped record that has a scene character.
    	CCharacter2 chr;
    	CCharacter chrblur;
    	
    	BTL_CHARA_INFO char_info;

    	if ((chr = scene.GetCharacter(scene_id)) == null)
    	{
    		return;
    	}
    	char_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
    	
    	if (!(bool)char_info)
    		return;
    	
    	if (!char_info.IsEnable())
    	{
    		return;
    	}
    	if (!char_info.IsAlive())
    	{
    		return;
    	}
    	if (char_info.IsEscape())
    	{
    		return;
    	}
    	chr.ResetMotion();
    	
    	if ((chrblur = scene.GetCharacter(char_info.blur_scene_id)) != null)
    	{
    		chrblur.ResetMotion();
    	}
    	if (scene_id >= 0 && scene_id < 4)
    	{
    		btl_pcinfo.btlPCInfo[scene_id].ResetWeaponMotion();
    	}
    }

    //パーティメンバーの初期配置
    public static void GetPartyCharaStartPosition(UnityEngine.Vector3[] pos, int party_num, float map_angle, float sx = 0.8F, float sz = 0.6F)
    {
    	// Builds start positions for the party in a local frame, rotates them into the field by
    	// map_angle and writes them into pos. Layouts exist for 1 to 4 members, all about 100
    	// units back on z.
    	UnityEngine.Matrix4x4 mat;
    	
    	mg_calc.mgRotMatrixY(out mat, map_angle);

    	if (party_num == 1)
    	{
    		mg_calc.mgSET_VECTOR4(out pos[0], 0.0F, 0.0F, -100.0F, 1.0F);
    	}
    	if (party_num == 2)
    	{
    		mg_calc.mgSET_VECTOR4(out pos[0], -20.0F, 0.0F, -100.0F, 1.0F);
    		mg_calc.mgSET_VECTOR4(out pos[1], 20.0F, 0.0F, -100.0F, 1.0F);
    	}
    	if (party_num == 3)
    	{
    		mg_calc.mgSET_VECTOR4(out pos[0], -30.0F, 0.0F, -100.0F, 1.0F);

    		mg_calc.mgSET_VECTOR4(out pos[1], 0.0F, 0.0F, -105.0F, 1.0F);

    		mg_calc.mgSET_VECTOR4(out pos[2], 30.0F, 0.0F, -100.0F, 1.0F);
    	}
    	if (party_num == 4)
    	{
    		mg_calc.mgSET_VECTOR4(out pos[0], -50.0F, 0.0F, -100.0F, 1.0F);

    		mg_calc.mgSET_VECTOR4(out pos[1], -17.5F, 0.0F, -105.0F, 1.0F);

    		mg_calc.mgSET_VECTOR4(out pos[2], 17.5F, 0.0F, -105.0F, 1.0F);

    		mg_calc.mgSET_VECTOR4(out pos[3], 50.0F, 0.0F, -100.0F, 1.0F);
    	}

    	// With the chagos_scene_id character present, the first four positions are replaced by a
    	// fixed layout, so pos needs room for 4 entries, and that character is placed and rotated
    	// immediately at (56, 0, -100) rotated by map_angle, with its base position and rotation
    	// stored on its record.
    	if (dq_battle.btlMainInfo.chagos_scene_id > 0)
    	{
    		pos[0] = new UnityEngine.Vector3(-56.0F, 0, -100.0F);
    		pos[1] = new UnityEngine.Vector3(-28.5F, 0, -105.0F);
    		pos[2] = new UnityEngine.Vector3(0.0F, 0, -108.0F);
    		pos[3] = new UnityEngine.Vector3(28.5F, 0, -105.0F);
    		
    		dqCScene scene = mloop.GetMainScene();
    		BTL_CHARA_INFO inf = dq_battle.btlChrMan.GetCharaInfoPtrScene(dq_battle.btlMainInfo.chagos_scene_id);
    		CCharacter2 chr = scene.GetCharacter(dq_battle.btlMainInfo.chagos_scene_id);
    		if (inf != null && chr != null)
    		{
    			UnityEngine.Vector3 cpos = new UnityEngine.Vector3(56.0F, 0.0F, -100.0F);
    			cpos = mat.MultiplyPoint3x4(cpos);
    			chr.SetPosition(cpos);
    			chr.SetRotation(0, map_angle, 0);
    			inf.pos_info.base_pos = cpos;
    			inf.pos_info.baserot = map_angle;
    		}
    	}

    	// Only the first party_num positions are rotated, so the layout entries beyond the party
    	// size stay in local coordinates.
    	for (int i = 0; i < party_num; i++)
    	{
    		pos[i] = mat.MultiplyPoint3x4(pos[i]);
    	}

    	return;
    }

    //プレイヤーをバトルに配置
    public static void PutPlayerBtlIn()
    {
    	// Places the party for battle entry. Unlike GetPartyCharaStartPosition, position index i
    	// belongs to the i-th member in party order, and each character is placed and turned to
    	// the field angle here.
    	dqCScene scene = mloop.GetMainScene();
    	
    	float angle;
    	UnityEngine.Vector3[] pos = new UnityEngine.Vector3[4];
		UnityEngine.Matrix4x4 mat = new UnityEngine.Matrix4x4();
    	int[] order = new int[4];
    	int party_num;

    	CCharacter2 chr = null;

    	angle = dq_battle.btlMainInfo.field_angle;

    	party_num = user_param.CheckNowPartyExistNum();

    	for (int i = 0; i < party_num; i++)
    	{
    		order[i] = dq_main.SaveData.UserData.GetPartyOrder(i);
    	}

    	mg_calc.mgRotMatrixY(out mat, angle);
    	switch (party_num)
    	{
    	case 1:
    		mg_calc.mgSET_VECTOR4(out pos[0], 0.0F, 0.0F, -100.0F, 1.0F);
    		break;
    	case 2:
    		mg_calc.mgSET_VECTOR4(out pos[0], -15.0F, 0.0F, -100.0F, 1.0F);
    		mg_calc.mgSET_VECTOR4(out pos[1], 15.0F, 0.0F, -110.0F, 1.0F);
    		break;
    	case 3:
    		// With three members the order-0 character takes the front center at z -100 and the
    		// other two stand behind it on either side.
    		mg_calc.mgSET_VECTOR4(out pos[1], -20.0F, 0.0F, -120.0F, 1.0F);
    		mg_calc.mgSET_VECTOR4(out pos[0], 0.0F, 0.0F, -100.0F, 1.0F);
    		mg_calc.mgSET_VECTOR4(out pos[2], 20.0F, 0.0F, -110.0F, 1.0F);
    		break;
    	case 4:
    		mg_calc.mgSET_VECTOR4(out pos[2], 25.0F, 0.0F, -115.0F, 1.0F);

    		mg_calc.mgSET_VECTOR4(out pos[0], 0.0F, 0.0F, -100.0F, 1.0F);

    		mg_calc.mgSET_VECTOR4(out pos[1], -25.0F, 0.0F, -115.0F, 1.0F);

    		mg_calc.mgSET_VECTOR4(out pos[3], 10.5F, 0.0F, -130.0F, 1.0F);
    		break;
    	}

    	// When the chagos_scene_id character is present, all four slots are overwritten with a
    	// deeper layout and that character stands at (0, 0, -92) in front of them, rotated with
    	// the same matrix.
    	if (dq_battle.btlMainInfo.chagos_scene_id > 0)
    	{
    		pos[2] = new UnityEngine.Vector3(35.0F, 0F, -140.0F);
    		pos[0] = new UnityEngine.Vector3(18.0F, 0F, -125.0F);
    		pos[1] = new UnityEngine.Vector3(-18.0F, 0F, -125.0F);
    		pos[3] = new UnityEngine.Vector3(-35.0F, 0F, -140.0F);
    	
    		BTL_CHARA_INFO inf = dq_battle.btlChrMan.GetCharaInfoPtrScene(dq_battle.btlMainInfo.chagos_scene_id);
    		chr = scene.GetCharacter(dq_battle.btlMainInfo.chagos_scene_id);
    		if (inf != null && chr != null)
    		{
    			UnityEngine.Vector3 cpos = new UnityEngine.Vector3(0.0F, 0.0F, -92.0F);
    			cpos = mat.MultiplyPoint3x4(cpos);
    			chr.SetPosition(cpos);
    			chr.SetRotation(0, angle, 0);
    			inf.pos_info.base_pos = cpos;
    			inf.pos_info.baserot = angle;
    		}
    	}

    	for (int i = 0; i < party_num; i++)
    	{
    		pos[i] = mat.MultiplyPoint3x4(pos[i]);
    	}
    	for (int i = 0; i < party_num; i++)
    	{
    		if ((chr = scene.GetCharacter(order[i])) == null)
    			continue;
    		chr.SetPosition(pos[i]);
    		chr.SetRotation(0, angle, 0);
    	}
    	return;
    }

    //キャラクター初期配置
    public static void SetPartyCharaStartPosition(dqCScene scene, float sx = 0.8f, float sz = 0.6f)
    {
    	int party_num;
    	
    	int[] party_scene_id = new int[4];
    	BTL_CHARA_INFO[] inf = new BTL_CHARA_INFO[4];
    	UnityEngine.Vector3[] pos = new UnityEngine.Vector3[4];
    	
    	// Party scene ids are fetched through the normal party line mode and their records are
    	// looked up for each present member.
    	party_num = user_param.CheckNowPartyExistNum();
    	
    	dq_main.SaveData.UserData.GetNowPartyLine(party_scene_id, CUserData.eGETPARTYLINEMODE.GETPARTYLINE_NORMAL);
    	
    	for (int i = 0; i < party_num; i++)
    	{
    		inf[i] = dq_battle.btlChrMan.GetCharaInfoPtrScene(party_scene_id[i]);
    	}

    	// A NORMAL battle uses the computed layout and places the i-th party character returned by
    	// GetPartyChara.
    	if (dq_battle.btlMainInfo.rethis == BATTLE_RETHIS_MODE.NORMAL)
    	{
    		GetPartyCharaStartPosition(pos, party_num, dq_battle.btlMainInfo.field_angle, sx, sz);
    				
    		for (int i = 0; i < party_num; i++)
    		{
    			GetPartyChara(scene, i).SetPosition(pos[i]);
    		}
    	}
    	else
    	{
    		//再戦あるよ
			CCharacter2 chr = null;
    		{
    			int character_id;
    			
    			for(int i = 0; i < party_num; i++)
    			{
	    			// In any other mode four fixed world positions are used as given, with no
	    			// rotation by the field angle, assigned in party order.
	    			UnityEngine.Vector3[] tmp_setpos = new UnityEngine.Vector3[4]{
	    										new UnityEngine.Vector3(89.00127f, -5.584784f, 79.88316f),
	    										new UnityEngine.Vector3(29.021f, -7.90844f, 95.79197f),
												new UnityEngine.Vector3(-31.044445f, -6.652164f, 77.77051f),
												new UnityEngine.Vector3(-90.91782f, -11.727003f, 93.619576f),
	    										};
					character_id = dq_main.SaveData.UserData.GetPartyOrder(i);
					if ((chr = scene.GetCharacter(character_id)) == null)
					{
						continue;
					}
					chr.SetPosition(tmp_setpos[i]);
				}
			}
    	}
    	return;
    }

    public static void InitBtlHitEffect()
    {
    	DqHitEffect = null;
    }

    //バトル時に必要なヒットエフェクトのテクスチャをセット
    public static void SetBtlHitTexture(BytePtr pack, mgCStack stack)
    {
    	// Does nothing without a pack. Otherwise it creates the hit effect on the given stack,
    	// copies the pack's battle_eff00.img contents into a buffer allocated from the same stack,
    	// and attaches the main scene.
    	if (!pack)
    	{
    		return;
    	}
    	DqHitEffect = mg_memory.NEW<CDqHitEffect>(stack);
    	DqHitEffect.Initialize();

    	int tmp_pack_size;
    	BytePtr tmp_data = (BytePtr)file.GetPackFile((FileBytePtr)pack, "battle_eff00.img", out tmp_pack_size);
    	BytePtr tmp_adr = btl_cmn.Alloc(tmp_pack_size / BTL_TENSION_EFFECT_NUM + 1, stack);
    	if (tmp_data && tmp_adr)
    	{
    		Conversion.memcpy(tmp_adr, tmp_data, tmp_pack_size);
    	}

    	if (DqHitEffect != null)
    	{
    		DqHitEffect.SetScene(mloop.GetMainScene());
    	}
    	return;
    }

    //ヒットエフェクトの登録
    public static void ResistBtlHitEffect(dqCScene scene, int src_id, int chr_id, BTL_DMG_REACT react_type)
    {
    	// Registers a hit flash on the target. Nothing happens unless draw_hiteff_flag is set.
    	// Fatal reactions go to DeadHitEffectOn even while DqHitEffect is null. Both characters
    	// must exist in the scene.
    	if (!dq_battle.btlMainInfo.draw_hiteff_flag)
    		return;
    	if (react_type == BTL_DMG_REACT.DEAD || react_type == BTL_DMG_REACT.DEAD2)
    	{
    		dq_btleffect.DeadHitEffectOn(scene, src_id, chr_id);
    		return;
    	}
    	if (DqHitEffect == null)
    		return;
    	CCharacter2 src, chr;
    	
    	UnityEngine.Vector3 pos1, pos2, tmp;
    	float w;
    	
    	if ((src = scene.GetCharacter(src_id)) == null)
    		return;
    	if ((chr = scene.GetCharacter(chr_id)) == null)
    		return;
    	src.GetEntryObjectPos(0, out pos1);
    	chr.GetEntryObjectPos(0, out pos2);

    	// The flash sits on the line from the target's entry point toward the source's, at the
    	// target's width. Example: target at the origin, source at (0, 0, 50) and both widths 10:
    	// the distance 50 is at least 20, so the flash lands at (0, 0, 10). At distance 15 the
    	// width becomes 15, which puts it at the source's point.
    	mg_calc.mgVu0SubVector(out tmp, pos1, pos2);
    	mg_calc.mgVu0Normalize(out tmp, tmp);
    	w = chr.GetWidth();
    	float dist;
    	dist = mg_calc.mgDistVector(pos1, pos2);
    	if (dist < w + src.GetWidth())
    	{
    		w = dist;
    	}
    	mg_calc.mgVu0ScaleVector(out tmp, tmp, w);
    	mg_calc.mgVu0AddVector(out pos1, pos2, tmp);
    	
    	UnityEngine.Vector3 nor;
    	mg_calc.mgZeroVector(out nor);
    	// Sources in scene ids 0 to 3 use hit type 0 and all other sources use 1; the normal
    	// passed along is the zero vector.
    	int hit_type = 1;
    	if (src_id < 4)
    		hit_type = 0;
    	DqHitEffect.SetHit((sceVu0FVECTOR)pos1, (sceVu0FVECTOR)nor, hit_type);
    }

    public static void InitMonsterSpellEffect(mgCStack stack)
    {
    	// The buffer comes from Alloc64 on the given stack and must be set before
    	// BuildMonsterSpellEffect loads into monspell_eff_stack.
    	var adr = btl_cmn.Alloc64(BTL_MONSTER_SPELL_EFFECT_SIZE, stack);
    	monspell_eff_stack.SetBuffer(adr, BTL_MONSTER_SPELL_EFFECT_SIZE);
    }

    public static void LoadBGMonsterSpellEffect(mgCStack read_stack)
    {
		Debug.AssertMsg(false, "未使用との予測が外れた！？");
    }

    //MonsterSpellEffect実体を読み込む
    public static bool BuildMonsterSpellEffect(dqCScene scene)
    {
    	// Loads the monster spell effect file into slot BTL_MONSTER_SPELL_EFFECT_SCENE_ID with
    	// monspell_eff_stack as its memory; returns false when the file was not read or has no
    	// data.
    	BG_READ_INFO read_bgfile;
    	
    	read_bgfile = file.GetReadBGFile("effect/magic_enemy.chr");

    	if (read_bgfile == null)
    	{
    		return false;
    	}
    	FileBytePtr file_bytes;
    	file_bytes = read_bgfile.GetFileBytePtr();
    	if (file_bytes.isNull)
    	{
    		return false;
    	}
    	scene.LoadChara(BTL_MONSTER_SPELL_EFFECT_SCENE_ID, file_bytes, mloop._chara_build_cfgname, monspell_eff_stack, false);
    	return true;
    }

    public static void DeleteMonsterSpellEffect(dqCScene scene)
    {
    	// Texture block 258, the effect character and the stack buffer are released; after the
    	// buffer is cleared, a rebuild needs InitMonsterSpellEffect again.
    	mglib.mgGetTextureManager().DeleteBlock(258);
    	scene.DeleteChara(BTL_MONSTER_SPELL_EFFECT_SCENE_ID);
    	monspell_eff_stack.SetBuffer(null, 0);
    }

    //MonsterSpellEffectセットする
    public static bool SetMonsterSpellEffect(dqCScene scene, int scene_id, ACTION_LIST_E act_id)
    {
    	// Only scene ids 128 and up are accepted, and nothing is set while CheckRapsoon reports
    	// one of its units in slot 128.
    	if (scene_id < 128)
    	{
    		return false;
    	}
    	
		if (CheckRapsoon())
			return false;

    	CCharacter2 chr, chr_eff;
    	
    	chr = scene.GetCharacter(scene_id);
    	chr_eff = scene.GetCharacter(BTL_MONSTER_SPELL_EFFECT_SCENE_ID);
    	if (chr == null)
    		return false;
    	if (chr_eff == null)
    		return false;
    	
    	mgCFrame act, eff;
    	
    	act = chr.GetFrame();
    	eff = chr_eff.GetFrame();
    	if (act == null)
    		return false;
    	if (eff == null)
    		return false;
    	
    	// The effect frame is re-parented onto the caster's root frame and its motion restarted
    	// without looping or blending, so the effect follows the caster; the action id recorded
    	// next chooses its colour at draw time.
    	chr_eff.ResetMotion();
    	eff.DeleteReference();
    	eff.SetReference(act, null);
    	chr_eff.SetMotion("攻撃２", MTN.NO_LOOP | MTN.NO_INT);
    	g_monster_spell_color_act_id = act_id;
    	return true;
    }

    //MonsterSpellEffect描画する
    public static void DrawMonsterSpellEffect(dqCScene scene)
    {
    	// Draws only while the effect slot is active. The spell colour from the table, or grey
    	// (128, 128, 128, 128) when the action has none, is put into the light's loff colour for
    	// this one draw, and the previous colour is restored afterwards.
    	if (scene.IsActive(SCNID.CHARA, BTL_MONSTER_SPELL_EFFECT_SCENE_ID) == false)
    	{
    		return;
    	}
    	mgCDrawManager draw_manager;
    	CCharacter2 chr_eff;
    	
    	draw_manager = mglib.mgGetDrawManager();
    	chr_eff = scene.GetCharacter(BTL_MONSTER_SPELL_EFFECT_SCENE_ID);

    	if (chr_eff != null)
    	{
    		BTL_SPELL_COLOR cl_info;
    		cl_info = dq_battle_data.btlSplColor.Search(g_monster_spell_color_act_id);

    		mgLightInfo plinf = draw_manager.GetLightInfo();
    		UnityEngine.Color loff, loff2;
    		if (!cl_info.isNull())
    		{
    			loff2 = new UnityEngine.Color(cl_info.col[0], cl_info.col[1], cl_info.col[2], 255);
    		}
    		else
    		{
    			loff2 = new UnityEngine.Color(128, 128, 128, 128);
    		}
    		//ライトデータがあった時とない時で場合分けしました。
    		if (plinf)
    		{
    			loff = plinf.GetLoffColor();
    			plinf.SetLoffColor(loff2);
    			chr_eff.DrawStep(1.0F);
    			chr_eff.DrawDirect();
    			plinf.SetLoffColor(loff);
    		}
    		else
    		{
    			chr_eff.DrawStep(1.0F);
    			chr_eff.DrawDirect();
    		}
    	}
    }

    //MonsterSpellEffectを動かす
    public static void StepMonsterSpellEffect(dqCScene scene, float step = 1.0F)
    {
    	// After stepping, an active effect whose motion has ended is deactivated, so each
    	// SetMonsterSpellEffect plays once and DrawMonsterSpellEffect then stops drawing it.
    	scene.StepChara(BTL_MONSTER_SPELL_EFFECT_SCENE_ID);
    	
    	CCharacter2 chr_eff;
    	chr_eff = scene.GetCharacter(BTL_MONSTER_SPELL_EFFECT_SCENE_ID);
    	if (chr_eff == null)
    	{
    		return;
    	}
    	if (scene.IsActive(SCNID.CHARA, BTL_MONSTER_SPELL_EFFECT_SCENE_ID))
    	{
    		if (chr_eff.CheckMotionEnd())
    		{
    			scene.ResetActive(SCNID.CHARA, BTL_MONSTER_SPELL_EFFECT_SCENE_ID);
    		}
    	}
    }

    //MonsterSpellEffectをライトオンオフする
    public static void SetLightMonsterSpellEffect(dqCScene scene, bool flg, UnityEngine.Color col)
    {
    	// Turning on assigns the freshly reset light to the effect character and then sets its
    	// environment colour; turning off only clears the assign status, leaving the light object
    	// in its reset state.
    	monspell_eff_light_info.InitLightInfo();
    	
    	if (flg)
    	{
    		scene.SetStatus(SCNID.CHARA, BTL_MONSTER_SPELL_EFFECT_SCENE_ID, SCN_ST.CHR_LIGHT_ASSIGN);
    		scene.AssignCharaLighting(BTL_MONSTER_SPELL_EFFECT_SCENE_ID, monspell_eff_light_info, true);
    		monspell_eff_light_info.SetEnvColor(col);
    	}
    	else
    	{
    		scene.ResetStatus(SCNID.CHARA, BTL_MONSTER_SPELL_EFFECT_SCENE_ID, SCN_ST.CHR_LIGHT_ASSIGN);
    	}
    	return;
    }

    public static void SetLightMonsterSpellEffect(dqCScene scene, bool flg, float r, float g, float b)
    {
    	UnityEngine.Vector4 col;
    	// Alpha is fixed at 128, and the Vector4 converts implicitly to the Color overload's
    	// parameter.
    	col = new UnityEngine.Vector4(r, g, b, 128);
    	SetLightMonsterSpellEffect(scene, flg, col);
    }

    //スタックの後ろからずらしたアドレスを返す
    public static BytePtr GetStackBottomAddress(mgCStack stack, int size)
    {
    	if (!stack)
    	{
    		return BytePtr.Null;
    	}
    	
    	BytePtr adr;
    	// adr2 keeps the stack's start address so the result can be checked against it, while adr
    	// moves to the end of the remaining space.
    	adr = stack.GetAddress();
    	
    	BytePtr adr2;
    	adr2 = adr;
    	adr = adr + mg_memory.GetConvertSize(stack.GetRemain());
    	
    	// The remain and the step back are in 16-byte units. Example: size 0x200 gives
    	// (0x200 >> 4) + 128 = 160 units, an address 2560 bytes before the end. When that lands
    	// before the start, a warning is logged but the address is still returned.
    	adr = adr - mg_memory.GetConvertSize((size >> 4) + 128);
    	
    	if (adr < adr2)
    	{
    		//Warning!
    		BattleDebug.Log("Warning address!!!\n");
    	}
    	return adr;
    }

    public static BTL_ROUND_RESULT GetBattleResult()
    {
    	return dq_battle.btlMainInfo.battle_result;
    }

    //バトル用の乱数関数
    public static float BattleRnd()
    {
    	// Scales rand() by 32767, so 16383 gives about 0.49997 and 32767 gives exactly 1.0.
    	float result;
    	float rand;

    	rand = Conversion.rand();
    	result = rand / 32767.0f;
    	return result;
    }

    //次の攻撃はコンボ攻撃引き継ぎ？
    public static bool CheckComboAttackPrev()
    {
    	// Pairs the previous command (-1) with the current one (0); both must be present, by
    	// implicit bool conversion, before the combo test runs.
    	VIS_COMMAND_OBJ[] vis = new VIS_COMMAND_OBJ[2];
    	
    	vis[0] = btl_playdata.DQActionTable.GetCurrentVisCOMMAND(-1);
    	vis[1] = btl_playdata.DQActionTable.GetCurrentVisCOMMAND(0);

    	if (vis[0] && vis[1])
    	{
    		if (CheckComboAttack(vis) != false)
    		{
    			return true;
    		}
    	}
    	return false;
    }

    //後の攻撃はコンボ攻撃引き継ぎ？
    public static bool CheckComboAttackNext()
    {
    	// Pairs the current command (0) with the next (1), the forward version of
    	// CheckComboAttackPrev.
    	VIS_COMMAND_OBJ[] vis = new VIS_COMMAND_OBJ[2];
    	
    	vis[0] = btl_playdata.DQActionTable.GetCurrentVisCOMMAND(0);
    	vis[1] = btl_playdata.DQActionTable.GetCurrentVisCOMMAND(1);

    	if (vis[0] && vis[1])
    	{
    		if (CheckComboAttack(vis) != false)
    		{
    			return true;
    		}
    	}
    	return false;
    }

    /// <summary>
    /// True for the action ids that count as plain attacks when CheckComboAttack looks for a combo.
    /// </summary>
    public static bool CheckNormalAttack(ACTION_LIST_E act_id)
    {
    	switch (act_id)
    	{
    		case ACTION_LIST_E.INAZUMA_GIRI:
    		case ACTION_LIST_E.KAENGIRI:
    		case ACTION_LIST_E.SINKU_GIRI:
    		case ACTION_LIST_E.MAHYADO_GIRI:
    		case ACTION_LIST_E.SEKEN_DUKI:
    		case ACTION_LIST_E.ZETTAI_MISS:
    		case ACTION_LIST_E.TUKON_ICHIGEKI_1:
    		case ACTION_LIST_E.TUKON_ICHIGEKI_2:
    		case ACTION_LIST_E.NEMURI_ATTACK:
    		case ACTION_LIST_E.DOKU_ATTACK:
    		case ACTION_LIST_E.MAHI_ATTACK:
    		case ACTION_LIST_E.KONRAN_ATTACK:
    		case ACTION_LIST_E.MESSAGE_1:
    		case ACTION_LIST_E.MESSAGE_2:
    		case ACTION_LIST_E.MESSAGE_3:
    		case ACTION_LIST_E.MESSAGE_4:
    		case ACTION_LIST_E.MESSAGE_5:
    		case ACTION_LIST_E.MESSAGE_6:
    		case ACTION_LIST_E.MESSAGE_7:
    		case ACTION_LIST_E.MESSAGE_8:
    		case ACTION_LIST_E.MESSAGE_9:
    		case ACTION_LIST_E.MESSAGE_10:
    		case ACTION_LIST_E.MESSAGE_11:
    		case ACTION_LIST_E.MESSAGE_12:
    		case ACTION_LIST_E.MESSAGE_13:
    		case ACTION_LIST_E.MESSAGE_14:
    		case ACTION_LIST_E.MESSAGE_15:
    		case ACTION_LIST_E.MESSAGE_16:
    		case ACTION_LIST_E.MESSAGE_17:
    		case ACTION_LIST_E.MESSAGE_18:
    		case ACTION_LIST_E.MESSAGE_19:
    		case ACTION_LIST_E.ATTACK:
    		case ACTION_LIST_E.ATTACK_2:
    		case ACTION_LIST_E.MESSAGE_20:
    		case ACTION_LIST_E.MESSAGE_21:
    			return true;
    		default:
    			return false;
    	}
    }

    /// <summary>
    /// Two commands form a combo when both actors have records, are on the same side, both use
    /// plain attacks, and aim at the same first target. Example: two party members attacking the
    /// same monster with ATTACK gives true; if either uses an action outside CheckNormalAttack, it
    /// gives false.
    /// </summary>
    public static bool CheckComboAttack(VIS_COMMAND_OBJ[] vis)
    {
    	BTL_CHARA_INFO[] inf = new BTL_CHARA_INFO[2];
    	int[] id = new int[2];
    	
    	for (int i = 0; i < 2; i++)
    	{
    		id[i] = vis[i].act_scene_id;
    		inf[i] = dq_battle.btlChrMan.GetCharaInfoPtrScene(id[i]);
    	}
    	if (inf[0] != null && inf[1] != null)
    	{
    		if (inf[0].IsSide() == inf[1].IsSide())
    		{
    			if (CheckNormalAttack(vis[0].action_tagid))
    			{
    				if (CheckNormalAttack(vis[1].action_tagid))
    				{
    					if (vis[0].target_info[0].target_scene_id == vis[1].target_info[0].target_scene_id)
    					{
    						return true;
    					}
    				}
    			}
    		}
    	}
    	return false;
    }

    //バトルユニット向き取得
    public static void GetUnitBaseAngle(dqCScene scene, ref UnityEngine.Vector3 rot, int scene_id)
    {
        // Side 0 faces the field angle. A monster-side unit faces a point on the axis behind the
        // field, at the command camera distance minus 60, rotated by the half-turned field angle.
        // Any other side leaves rot untouched.
        BTL_CHARA_INFO info;
    	CCharacter2 chr;

    	info = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
    	chr = scene.GetCharacter(scene_id);

    	if (info.IsSide() == 0)
    	{
    		rot.x = 0;
    		rot.y = dq_battle.btlMainInfo.field_angle;
    		rot.z = 0;
    	}
    	else if (info.IsSide() == GROUP_ABSID.MONSTER)
    	{
    		UnityEngine.Vector3 pos = chr.GetPosition();
    		UnityEngine.Vector3 tgt_pos;
            float bw = dq_battle.btlChrMan.GetSideWidth(GROUP_ABSID.MONSTER);
            float bh = dq_battle.btlChrMan.GetSideHeight(GROUP_ABSID.MONSTER);
            tgt_pos.x = 0;
            tgt_pos.y = 0;
            // Example: monster side width 100 and height 100 give a camera distance of 385 (see
            // GetCommandCameraDistance), so the target point is 325 along the half-turned axis.
            tgt_pos.z = btl_ext_func.GetCommandCameraDistance(bw, bh) - 60;
            UnityEngine.Matrix4x4 m;
    		mg_calc.mgRotMatrixY(out m, mg_calc.mgAngleLimit(dq_battle.btlMainInfo.field_angle + 3.1415926F));
    		mg_calc.mgApplyMatrixW1(out tgt_pos, m, tgt_pos);

    		rot.x = 0;
    		rot.y = Conversion.atan2f(tgt_pos.x - pos.x, tgt_pos.z - pos.z);
    		rot.z = 0;
    	}
    }

    //コマンド時の座標から距離を計算
    public static float GetCommandCameraDistance(float w, float h)
    {
        // Distance is the larger of a width term and seven times 0.55 of the height. Example: w
        // 200 and h 40 give 130 + 80 * 0.95 = 206 against 22 * 7 = 154, so 206; w 100 and h 100
        // give 130 against 385, so 385.
        float d = 0.0F;

        if (w > 120)
        {
            d = (130 + (w - 120) * 0.95F);
        }
        else
        {
            d = 130;
        }

        h *= 0.55F;

        if (h * 7 > d)
            d = h * 7;

        return d;
    }

    //バトルキャラを横並びにする
    public static void BtlCharaLineUpSceneID(dqCScene scene, int[] scene_id, int num)
    {
    	// Rewrites scene_id in place, sorted left to right by x after rotating each position by
    	// the field angle, using a bubble pass over work copies of the ids and x values. Example:
    	// x values 30, -10 and 5 reorder the ids to -10, 5, 30.
    	CCharacter2[] chr = new CCharacter2[32];
    	BTL_CHARA_INFO[] inf = new BTL_CHARA_INFO[32];
    	UnityEngine.Vector3[] pos = new UnityEngine.Vector3[32];

    	UnityEngine.Matrix4x4 mat;

    	int[] work_id = new int[32];
    	float[] work_pos_x = new float[32];

    	mg_calc.mgRotMatrixY(out mat, dq_battle.btlMainInfo.field_angle);

    	for (int i = 0; i < num; i++)
    	{
    		if ((chr[i] = scene.GetCharacter(scene_id[i])) == null)
    			continue;
    		if ((inf[i] = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id[i])) == null)
    			continue;
    		pos[i] = chr[i].GetPosition();
    		mg_calc.mgApplyMatrixW0(out pos[i], mat, pos[i]);
    		work_pos_x[i] = pos[i].x;
    		work_id[i] = scene_id[i];
    	}
    	for (int i = 0; i < num - 1; i++)
    	{
    		for (int j = num - 2; j >= i; j--)
    		{
    			if (work_pos_x[j] > work_pos_x[j + 1])
    			{
    				int work;
    				work = work_id[j];
    				work_id[j] = work_id[j + 1];
    				work_id[j + 1] = work;
    				
    				float work_x;
    				work_x = work_pos_x[j];
    				work_pos_x[j] = work_pos_x[j + 1];
    				work_pos_x[j + 1] = work_x;
    			}
    		}
    	}
    	for (int i = 0; i < num; i++)
    	{
    		scene_id[i] = work_id[i];
    	}
    	return;
    }

    //待機モーション初期化
    public static void InitBattleIdlingMotion(mgCStack stack)
    {
    	// The stack argument is not passed on here; the 32-slot table is created with a null
    	// stack, and each slot is reset to no character, no keys and no_int true.
    	btl_idling_info = mg_memory.NEW_TABLE<BTL_IDLING_INFO>(null, 32);
    	for (int i = 0; i < 32; i++)
    	{
    		BTL_IDLING_INFO work = btl_idling_info[i];
    		work.chara = null;
    		work.chara_blur = null;
    		work.mot_key_num = 0;
    		for (int j = 0; j < 4; j++)
    		{
    			work.mot_name[j] = null;
    			work.mot_key[j] = null;
    		}
    		work.no_int = true;
    	}
    }

    public static void TermBattleIdlingMotion()
    {
    	btl_idling_info = null;
    }

    //キャラ情報を基に待機モーション情報を構築
    public static void SetInfoBattleIdlingMotion(dqCScene scene)
    {
    	// Clears all 32 slots, then packs monster-side units with a scene character into
    	// consecutive slots from 0, so slot order follows record order and not scene id. A unit
    	// whose motion data is missing keeps its character in the current slot, and the next
    	// monster overwrites it.
    	BTL_CHARA_INFO[] chr_info;
    	int now_id;
    	CCharacter2 chr;
    	BTL_IDLING_INFO work;

    	chr_info = dq_battle.btlChrMan.GetCharaInfoPtr();
    	now_id = 0;
    	chr = null;
    	work = null;

    	for (int i = 0; i < 32; i++)
    	{
    		work = btl_idling_info[i];
    		work.chara = null;
    		work.chara_blur = null;
    		work.mot_key_num = 0;
    		for (int j = 0; j < 4; j++)
    		{
    			work.mot_name[j] = null;
    			work.mot_key[j] = null;
    		}
    	}
    	for (int i = 0; i < 32; i++)
    	{
    		BTL_CHARA_INFO info = chr_info[i];
    		
    		if (info.IsSide() != GROUP_ABSID.MONSTER)
    			continue;
    		
    		if ((chr = scene.GetCharacter(info.scene_id)) == null)
    			continue;

    		work = btl_idling_info[now_id];
    		work.chara = chr;
    		work.chara_blur = scene.GetCharacter(info.blur_scene_id);
    		work.loop_num = 0;
    		work.motman = chr.GetMotionManager();

    		CMotionData motion;
    		motion = work.motman.SearchMotionData(0, 0);
    		if (!(bool)motion)
    			continue;
    		work.mot_key_num = 0;
    		work.no_int = true;
    		if (info.mons_dat != null)
    		{
    			// Units with unique id 266 or 439 get interpolated idle switches; every other
    			// monster uses NO_INT.
    			work.no_int = (info.mons_dat.unique_id == 266) || (info.mons_dat.unique_id == 439) ? false : true;
    		}

    		foreach (string name in btl_chk_motname)
    		{
    			int idx;
    			idx = motion.GetMotionKeyIdx(name);
    			if (idx < 0)
    				continue;
    			work.mot_key[work.mot_key_num] = motion.GetMotionKey(idx);
    			work.mot_name[work.mot_key_num] = name;
    			// Each found name rerolls the loop count to 2 + rand() % 3, so the last one found
    			// decides the starting count.
    			work.loop_num = (short)(2 + (Conversion.rand() % 3));
    			work.mot_key_num++;
    		}
    		now_id++;
    	}
    }

    /// <summary>
    /// Per frame, handles monsters with at least two idle motions. It waits until the current
    /// motion is past 90% and not blending, and finds which idle key it is by reference. The base
    /// key counts loops and may switch to another idle motion, while any other key returns to the
    /// stand motion when it ends.
    /// </summary>
    public static void StepBattleIdlingMotion(dqCScene scene)
    {
    	if (btl_idling_info == null)
    	{
    		return;
    	}
    	for (int i = 0; i < 32; i++)
    	{
    		BTL_IDLING_INFO info = btl_idling_info[i];
    		
    		if (info.chara == null)
    		{
    			continue;
    		}
    		if (info.mot_key[1] == null)
    		{
    			continue;
    		}
    		CMotionControl.MotionKeyInfo mot;
    		info.motman.GetNowMotion(0, out mot);
    		if (mot.motion_rate < 0.9F)
    		{
    			continue;
    		}
    		if (mot.change_flag)
    		{
    			continue;
    		}
    		int now_id;
    		now_id = -1;
    		for (int j = 0; j < 4; j++)
    		{
                if (System.Object.ReferenceEquals(mot.motion, info.mot_key[j]))
    			{
    				now_id = j;
    				break;
    			}
    		}
    		if (now_id < 0)
    		{
    			continue;
    		}

        	if (now_id == 0 && dq_battle.btlMainInfo.idoling)
        	{
        		// The end test fires on the step that would carry motion_key past end_key, that
        		// is, once per pass through the motion.
        		if (mot.motion.end_key < mot.motion_key + mot.motion.step)
        		{
        			info.loop_num--;
        			if (info.loop_num <= 0)
        			{
        				info.loop_num = (short)(2 + (Conversion.rand() % 3));

        				string name;
        				name = "EMPTY__";

        				int kind;
        				
        				// kind ranges over 1 to mot_key_num, so the top value picks no idle name
        				// and passes the EMPTY__ string as it stands. Example: with 3 keys, kind 1
        				// or 2 selects a name and kind 3 does not.
        				kind = 1 + Conversion.rand() % info.mot_key_num;
        				if (kind < info.mot_key_num)
        				{
        					name = info.mot_name[kind];
        				}
        				
        				MTN mtn;
        				if (info.no_int)
        				{
        					mtn = MTN.NO_LOOP | MTN.NO_INT;
        				}
        				else
        				{
        					mtn = MTN.NO_LOOP;
        				}
        				
        				info.chara.SetMotion(name, mtn);
        				if (info.chara_blur != null)
        				{
        					info.chara_blur.SetMotion(name, mtn);
        				}
        			}
        		}
    		}
    		else
    		{
    			if (mot.motion.end_key < mot.motion_key + mot.motion.step)
    			{
    				info.chara.SetMotion("立ち", MTN.NO_INT);
    				if (info.chara_blur != null)
    				{
    					info.chara_blur.SetMotion("立ち", MTN.NO_INT);
    				}
    			}
    		}
    	}
    	return;
    }

    //バトルの中のSE番号を変換する
    public static SND_ID SndTranslate(SND_PORT port, FileBytePtr data_adr, bool initport = true)
    {
    	// The second component of the data file's path is the key into the sound attribute table,
    	// so the path must have at least two components. The port is initialised unless initport
    	// is false. SND_ERROR comes back when no table entry or no port info exists.
    	SND_ID ret_id = snd_def.SND_ERROR;
        string res = null;

    	string[] path_s = PathManager.GetRelativePathSeparator();
    	string[] btl_file = data_adr.filepath.Split(path_s, System.StringSplitOptions.None);
    	res = App.charaAttr.GetTable(btl_file[1], CharacterAttribute.TYPE.SOUND);

    	if (initport)
    	{
    		snd_mngr.sndInitPort(port);
    	}

    	if (!string.IsNullOrEmpty(res))
    	{
    		if (snd_mngr.GetPortInfo(port) != null)
    		{
    			ret_id = snd_mngr.CreateID((int)port, snd_mngr.GetPortInfo(port).GetBankNo(res));
    		}
    	}
    	return ret_id;
    }

    //戦闘用マップ部品の検索
    public static CMapParts SearchBtlMapParts(dqCScene scene, string parts_name)
    {
    	// Returns the first matching part found in the scene's active maps, up to 32 of them, or
    	// null when none has it.
    	CMap[] work_map = new CMap[32];

    	int map_num;

    	map_num = scene.GetActiveMap(work_map, 32);
    	if (map_num <= 0)
    		return null;
    	CMapParts pnt;
    	for (int i = 0; i < map_num; i++)
    	{
    		pnt = work_map[i].GetPlaceParts(parts_name);
    		if (pnt != null)
    			return pnt;
    	}
    	return null;
    }

    public static int CheckZaorikMonster()
    {
		Debug.AssertMsg(false, "未使用との予測が外れた！？");
		return 0;
    }

    /// <summary>
    /// Rewrites file_name for party slots 0 to 3 and only for type names SKIN_NORMAL and
    /// SKIN_HIGHTENSION; any other input leaves it unchanged. The {0:D3} field pads the model
    /// number to three digits. Example: slot 1 whose data id converts to 2 becomes
    /// chara/c002_skin1.chr.
    /// </summary>
    public static void GetSkinFileName(int scene_id, string type_name, ref string file_name)
    {
    	if (type_name == null)
    		return;
    	if (file_name == null)
    		return;
    	if (scene_id < 0 || scene_id > 3)
    		return;

		if (scene_id == 2)
		{
			//装備チェック
			int head_id, back_id, leg_id;
		
			head_id = dq_main.SaveData.UserData.GetNowEquipNo(2, (int)EQUIP_KIND.EQUIP_KIND_HEAD);
			back_id = dq_main.SaveData.UserData.GetNowEquipNo(2, (int)EQUIP_KIND.EQUIP_KIND_SANDAL);
			leg_id = dq_main.SaveData.UserData.GetNowEquipNo(2, (int)EQUIP_KIND.EQUIP_KIND_BOOTS);
			
			int skin_head;
			skin_head = 0;
			
			// Slot 2's head item, and one full head, sandal and boots set, choose a variant of
			// model 4. Example: head 116 with SKIN_NORMAL gives chara/c004_skin3.chr.
			if (head_id == 123)
			{
				skin_head = 6;
			}
    		else if (head_id == 124)
			{
				skin_head = 7;
			}
			else if (head_id == 125)
			{
				skin_head = 2;
			}
			else if (head_id == 116)
			{
				skin_head = 3;
			}
			else if (head_id == 108)
			{
				skin_head = 5;
			}
			else if (head_id == 114 && back_id == 195 && leg_id == 243)
			{
				skin_head = 4;
			}
		
			//何らかの装備状態になっているのでスキンを切り替えます
			if (skin_head > 0)
			{
				if (type_name == "SKIN_NORMAL")
				{
					file_name = string.Format("chara/c{0:D3}_skin{1}.chr", 4, skin_head);
				}
				else if (type_name == "SKIN_HIGHTENSION")
				{
					file_name = string.Format("chara/c{0:D3}_high{1}.chr", 4, skin_head);
				}
				return;
			}
		}

		if (scene_id == 0)
		{
			//装備チェック
			int head_id, leg_id;
		
			head_id = dq_main.SaveData.UserData.GetNowEquipNo(0, (int)EQUIP_KIND.EQUIP_KIND_HEAD);
			leg_id = dq_main.SaveData.UserData.GetNowEquipNo(0, (int)EQUIP_KIND.EQUIP_KIND_SANDAL);
			
			int skin_head;
			skin_head = 0;

			// Slot 0 switches to variant 3 of model 1 only when both the head and sandal items
			// match.
			if (head_id == 149 && leg_id == 220)
		    {
				skin_head = 3;
		    }
		    //何らかの装備状態になっているのでスキンを切り替えます
		    if (skin_head > 0)
		    {
				if (type_name == "SKIN_NORMAL")
				{
					file_name = string.Format("chara/c{0:D3}_skin{1}.chr", 1, 3);
				}
				else if (type_name == "SKIN_HIGHTENSION")
				{
					file_name = string.Format("chara/c{0:D3}_high{1}.chr", 1, 3);
		    	}
		    	return;
		    }
		}

		//個別スキン
		if (type_name == "SKIN_NORMAL")
		{
       		file_name = string.Format("chara/c{0:D3}_skin{1}.chr",
    		dq_mainchara._convert_mainchara_IDtoData(scene_id), 1);
		}
		else if (type_name == "SKIN_HIGHTENSION")
		{
       		file_name = string.Format("chara/c{0:D3}_high{1}.chr",
    		dq_mainchara._convert_mainchara_IDtoData(scene_id), 1);
		}
		return;
    }

    public static void ResetSeIdOffsetAll(dqCScene scene)
    {
    	BTL_CHARA_INFO[] inf;
    	CCharacter2 chr = null;
    		
    	inf = dq_battle.btlChrMan.GetCharaInfoPtr();
    	for (int i = 0; i < 32; i++)
    	{
    		if (!inf[i].IsEnable())
    			continue;
    		
    		if (!inf[i].IsAlive())
    			continue;

    		if (inf[i].IsEscape())
    			continue;
    			
    		if ((chr = scene.GetCharacter(inf[i].scene_id)) == null)
    			continue;
    			
    		// Every enabled, living, non-escaped unit with a scene character gets a sound effect
    		// id offset of 0.
    		chr.SetSeIdOffset(0);
    	}
    	return;
    }

    public static bool BuildEffMahokanta(dqCScene scene)
    {
    	// Loads the effect into pool slot 0 under the btleff texture name prefix and parks it
    	// disabled at y -2000. Slots 1 to 11 are empty characters flagged false, filled later by
    	// SetEffMahokanta copying slot 0. The prefix is cleared afterwards so later loads are
    	// unaffected.
    	mgCTextureManager tm = mglib.mgGetTextureManager();
    	
    	BG_READ_INFO read_bgfile;
    	
		read_bgfile = file.GetReadBGFile(BTL_CMN_EFF_FILEPATH);
		if (read_bgfile == null)
    	{
    		return false;
        }
        FileBytePtr file_bytes;
        file_bytes = read_bgfile.GetFileBytePtr();
        if (file_bytes.isNull)
    	{
    		return false;
        }
    	
        tm.TextureNameCat("btleff");
    	dq_battle.btlMainInfo.chr_mahokanta[0] = mg_memory.NEW<CCharacter2>(dq_battle.btlMainInfo.stack_cmn_eff);
    	dq_battle.btlMainInfo.chr_mahokanta[0].Initialize(true);	//マホカンタ
    	dq_battle.btlMainInfo.chr_mahokanta[0].SetEffectMngr(mloop.GetEffectManager());
    	
    	btl_cmn.sLoadInfo.Init();
    	btl_cmn.sLoadInfo.pack = file_bytes;
    	btl_cmn.sLoadInfo.info = mloop._chara_build_cfgname;
    	btl_cmn.sLoadInfo.model_stack = dq_battle.btlMainInfo.stack_cmn_eff;
    	btl_cmn.sLoadInfo.motion_stack = dq_battle.btlMainInfo.stack_cmn_eff;
    	btl_cmn.sLoadInfo.ol_flag = false;
    	dq_battle.btlMainInfo.chr_mahokanta[0].LoadChrFile(btl_cmn.sLoadInfo);
    	
    	dq_battle.btlMainInfo.flg_mahokanta[0] = true;
    	dq_battle.btlMainInfo.chr_mahokanta[0].SetPosition(0, -2000, 0);
    	dq_battle.btlMainInfo.chr_mahokanta[0].Disable();

    	tm.TextureNameCat(null);

    	for (int i = 1; i < 12; i++)
    	{
    		dq_battle.btlMainInfo.chr_mahokanta[i] = mg_memory.NEW<CCharacter2>(dq_battle.btlMainInfo.stack_cmn_eff);
    		dq_battle.btlMainInfo.chr_mahokanta[i].Initialize(true);	//マホカンタ
    		dq_battle.btlMainInfo.flg_mahokanta[i] = false;
    	}

    	return true;
    }

    //マホカンタをキャラに適応
    public static bool SetEffMahokanta(dqCScene scene, int scene_id, bool sunnd_only = false)
    {
    	// With sunnd_only set, only the sound plays. Otherwise the next pool slot is taken round
    	// robin and copied from slot 0 on first use; slot 0 is already flagged, so it is used
    	// directly.
    	if (!sunnd_only)
    	{
    		int id;

    		id = mahokanEffId;
    		mahokanEffId++;
    		if (mahokanEffId >= 12)
    		{
    			mahokanEffId = 0;
    		}

    		if (!dq_battle.btlMainInfo.flg_mahokanta[id])
    		{
    			dq_battle.btlMainInfo.flg_mahokanta[id] = true;
    			dq_battle.btlMainInfo.chr_mahokanta[0].Copy(dq_battle.btlMainInfo.chr_mahokanta[id],
    				dq_battle.btlMainInfo.stack_cmn_eff);
    		}
    		CCharacter2 chr_mano, enemy_chr;
    		chr_mano = dq_battle.btlMainInfo.chr_mahokanta[id];
    		enemy_chr = scene.GetCharacter(scene_id);
    		if (chr_mano == null)
    		{
    			return false;
    		}
    		float height, length;
    		height = GetBtlChrHeight(scene, scene_id);
    		length = GetBtlChrLength(scene, scene_id);
    		// The offset is in the target's local frame: half its battle height up and one battle
    		// length forward. Example: height 40 and length 30 give (0, 20, 30), which
    		// GetWorldPosition turns into a world point.
    		UnityEngine.Vector3 ofs = new UnityEngine.Vector3(0.0F, height / 2, length);
    		mgCFrame frm;

    		frm = enemy_chr.GetFrame();
    		if (frm == null)
    		{
    			return false;
    		}

    		frm.GetWorldPosition(out ofs, ofs);
    		
    		UnityEngine.Vector3 rot;
    		
    		rot = enemy_chr.GetRotation();
    		chr_mano.Enable();
    		chr_mano.SetPosition(ofs);
    		chr_mano.SetRotation(rot);
    		chr_mano.ResetMotion();
    		chr_mano.SetMotion("マホカンタ", MTN.NO_LOOP | MTN.NO_INT);
    		chr_mano.DrawStep(1.0F);
    	}
    	snd_mngr.sndSePlay(dq_battle.btlMainInfo.BasicSndID, 17, 0);
    	return true;
    }

    //禍々しきオーラ（状態異常エフェクト）
	public static bool BuildEffBadstatus(dqCScene scene)
    {
    	// Same build pattern as BuildEffMahokanta with a 24-slot pool: slot 0 holds the loaded
    	// effect, parked and disabled, and slots 1 to 23 start empty with their flags false.
    	mgCTextureManager tm = mglib.mgGetTextureManager();

	    BG_READ_INFO read_bgfile;

		read_bgfile = file.GetReadBGFile("effect/ts_btstatus.chr");
		if (read_bgfile == null)
	    {
		    return false;
	    }
	    
	    FileBytePtr file_bytes;
		file_bytes = read_bgfile.GetFileBytePtr();
		if (file_bytes.isNull)
    	{
    		return false;
        }
        
        tm.TextureNameCat("btleff");

		dq_battle.btlMainInfo.chr_badstatus[0] = mg_memory.NEW<CCharacter2>(dq_battle.btlMainInfo.stack_cmn_eff);
		dq_battle.btlMainInfo.chr_badstatus[0].Initialize(true);	//禍々しきオーラ
		dq_battle.btlMainInfo.chr_badstatus[0].SetEffectMngr(mloop.GetEffectManager());
		
		btl_cmn.sLoadInfo.Init();
		btl_cmn.sLoadInfo.pack = file_bytes;
		btl_cmn.sLoadInfo.info = mloop._chara_build_cfgname;
		btl_cmn.sLoadInfo.model_stack = dq_battle.btlMainInfo.stack_cmn_eff;
		btl_cmn.sLoadInfo.motion_stack = dq_battle.btlMainInfo.stack_cmn_eff;
		btl_cmn.sLoadInfo.ol_flag = false;
		dq_battle.btlMainInfo.chr_badstatus[0].LoadChrFile(btl_cmn.sLoadInfo);
		
		dq_battle.btlMainInfo.flg_badstatus[0] = true;

		dq_battle.btlMainInfo.chr_badstatus[0].SetPosition(0, -2000, 0);
		dq_battle.btlMainInfo.chr_badstatus[0].Disable();
		
		tm.TextureNameCat(null);

		for (int i = 1; i < 24; i++)
		{
			dq_battle.btlMainInfo.chr_badstatus[i] = mg_memory.NEW<CCharacter2>(dq_battle.btlMainInfo.stack_cmn_eff);
			dq_battle.btlMainInfo.chr_badstatus[i].Initialize(true);	//禍々しきオーラ
			dq_battle.btlMainInfo.flg_badstatus[i] = false;
		}
		return true;
    }

    public static bool BuildEffShtAura(dqCScene scene)
    {
    	// Same build pattern with a 12-slot pool in chr_shtaura and flg_shtaura.
    	mgCTextureManager tm = mglib.mgGetTextureManager();
    	
    	BG_READ_INFO read_bgfile;
    	
    	read_bgfile = file.GetReadBGFile("effect/ts_super.chr");

    	if (read_bgfile == null)
    	{
    		return false;
    	}

    	FileBytePtr file_bytes;
    	file_bytes = read_bgfile.GetFileBytePtr();
    	if (file_bytes.isNull)
    	{
    		return false;
        }
        
    	tm.TextureNameCat("btleff");

    	dq_battle.btlMainInfo.chr_shtaura[0] = mg_memory.NEW<CCharacter2>(dq_battle.btlMainInfo.stack_cmn_eff);
    	dq_battle.btlMainInfo.chr_shtaura[0].Initialize(true);	//ショートアウラ
    	dq_battle.btlMainInfo.chr_shtaura[0].SetEffectMngr(mloop.GetEffectManager());
    	
    	btl_cmn.sLoadInfo.Init();
    	btl_cmn.sLoadInfo.pack = file_bytes;
    	btl_cmn.sLoadInfo.info = mloop._chara_build_cfgname;
    	btl_cmn.sLoadInfo.model_stack = dq_battle.btlMainInfo.stack_cmn_eff;
    	btl_cmn.sLoadInfo.motion_stack = dq_battle.btlMainInfo.stack_cmn_eff;
    	btl_cmn.sLoadInfo.ol_flag = false;
    	dq_battle.btlMainInfo.chr_shtaura[0].LoadChrFile(btl_cmn.sLoadInfo);

		dq_battle.btlMainInfo.flg_shtaura[0] = true;

		dq_battle.btlMainInfo.chr_shtaura[0].SetPosition(0, -2000, 0);
		dq_battle.btlMainInfo.chr_shtaura[0].Disable();
		
		tm.TextureNameCat(null);

    	for (int i = 1; i < 12; i++)
    	{
    		dq_battle.btlMainInfo.chr_shtaura[i] = mg_memory.NEW<CCharacter2>(dq_battle.btlMainInfo.stack_cmn_eff);
    		dq_battle.btlMainInfo.chr_shtaura[i].Initialize(true);	//ショートアウラ
    		dq_battle.btlMainInfo.flg_shtaura[i] = false;
    	}
    	return true;
    }

    public static bool BuildHitEffect(dqCScene scene)
    {
    	// Same build pattern with BTL_TENSION_EFFECT_NUM (16) slots in chr_hiteffect and
    	// flg_hiteffect.
    	mgCTextureManager tm = mglib.mgGetTextureManager();

    	BG_READ_INFO read_bgfile;
    	
    	read_bgfile = file.GetReadBGFile("effect/ts_hit.chr");
    	if (read_bgfile == null)
    	{
    		return false;
    	}

    	FileBytePtr file_bytes;
    	file_bytes = read_bgfile.GetFileBytePtr();
    	if (file_bytes.isNull)
    	{
    		return false;
        }
        
    	tm.TextureNameCat("btleff");

    	dq_battle.btlMainInfo.chr_hiteffect[0] = mg_memory.NEW<CCharacter2>(dq_battle.btlMainInfo.stack_cmn_eff);
    	dq_battle.btlMainInfo.chr_hiteffect[0].Initialize(true);	//ダメージの衝撃エフェクト
    	dq_battle.btlMainInfo.chr_hiteffect[0].SetEffectMngr(mloop.GetEffectManager());
    	
    	btl_cmn.sLoadInfo.Init();
    	btl_cmn.sLoadInfo.pack = file_bytes;
    	btl_cmn.sLoadInfo.info = mloop._chara_build_cfgname;
    	btl_cmn.sLoadInfo.model_stack = dq_battle.btlMainInfo.stack_cmn_eff;
    	btl_cmn.sLoadInfo.motion_stack = dq_battle.btlMainInfo.stack_cmn_eff;
    	btl_cmn.sLoadInfo.ol_flag = false;
    	dq_battle.btlMainInfo.chr_hiteffect[0].LoadChrFile(btl_cmn.sLoadInfo);

    	dq_battle.btlMainInfo.flg_hiteffect[0] = true;

    	dq_battle.btlMainInfo.chr_hiteffect[0].SetPosition(0, -2000, 0);
    	dq_battle.btlMainInfo.chr_hiteffect[0].Disable();
    	
		tm.TextureNameCat(null);

    	for (int i = 1; i < BTL_TENSION_EFFECT_NUM; i++)
    	{
    		dq_battle.btlMainInfo.chr_hiteffect[i] = mg_memory.NEW<CCharacter2>(dq_battle.btlMainInfo.stack_cmn_eff);
    		dq_battle.btlMainInfo.chr_hiteffect[i].Initialize(true);	//ダメージの衝撃エフェクト
    		dq_battle.btlMainInfo.flg_hiteffect[i] = false;
    	}
    	return true;
    }

    //モンスターの削除
    public static bool BattleDeleteMonster(dqCScene scene, int scene_id)
    {
    	// Removes a monster from battle; only scene ids 4 to 159 that have a scene character are
    	// accepted. Status effects, sequences, flush sequences, the character, its blur copy and
    	// the built monster data are released. The idling table is rebuilt last so it no longer
    	// points at the deleted character.
    	CCharacter2 chr;
    	
    	chr = scene.GetCharacter(scene_id);
    	BTL_CHARA_INFO char_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
    	
    	if (chr == null)
    	{
    		return false;
    	}
    	if (scene_id < 4)
    	{
    		return false;
    	}
    	if (160 <= scene_id)
    	{
    		return false;
    	}
    	
    	if (166 < scene_id)
    	{
    		return false;
    	}

    	if (dq_battle.StatusInfoEffectMan != null)
    	{
    		dq_battle.StatusInfoEffectMan.SetStatusEffectScene(scene_id, 0, ACTION_SUBSTATUS_E.NULL);
    		dq_battle.StatusInfoEffectMan.DeleteEffectInfo(scene_id);
    	}

    	if (char_info != null)
    	{
    		char_info.DeleteSeq(scene);
    	}

    	dq_btleffect.DeleteCharaFlushSeq(scene_id);
    	scene.DeleteChara(scene_id);

    	if (char_info != null && char_info.blur_scene_id > -1)
    	{
    		scene.DeleteChara(char_info.blur_scene_id);
    	}
    	if (chr != null)
    	{
    		buildMonster.btlBuildMonster.Delete(chr);
    	}
    	SetInfoBattleIdlingMotion(scene);

    	return true;
    }

    public static bool CheckRapsoon()
    {
    	BTL_CHARA_INFO inf;
    	
    	// Only slot 128, the lowest scene id SetMonsterSpellEffect accepts, is examined.
    	inf = dq_battle.btlChrMan.GetCharaInfoPtrScene(128);
    	if (inf == null)
    	{
    		return false;
    	}
    	switch ((MONSTER_E)inf.unit_id)
    	{
    	case MONSTER_E.MONSTER_RAPUSON_KEKKAI:
    	case MONSTER_E.MONSTER_RAPUSON_KEKKAI_2:
    	case MONSTER_E.MONSTER_RAPUSON_FINAL:
    	case MONSTER_E.MONSTER_RAPUSON_FINAL_2:
    	case MONSTER_E.MONSTER_RAPUSON_FAINAL_5:
    	case MONSTER_E.MONSTER_RAPUSON_FAINAL_6:
    		return true;
    	default:
    		return false;
    	}
    }

	public static int CheckDamageRot(int scene_id)
    {
		Debug.AssertMsg(false, "未使用との予測が外れた！？");
		return 0;
    }

    public static void ResetMonsterGuardMotion(dqCScene scene)
    {
    	// For enabled, living, non-escaped units off side 0 whose current motion is their unit's
    	// GUARD name, starts a sequence of the guard-return motion, when the model has it,
    	// followed by MOT_BASE, with a random start of rand() % 30.
    	BTL_CHARA_INFO[] inf = dq_battle.btlChrMan.GetCharaInfoPtr();
    	
    	for (int i = 0; i < 32; i++)
    	{
    		if (!inf[i].IsEnable())
    			continue;
    			
    		if (!inf[i].IsAlive())
    			continue;
    			
    		if (inf[i].IsEscape())
    			continue;
    			
    		if (inf[i].IsSide() == 0)
    			continue;
    			
    		CCharacter2 chr;
    		if ((chr = scene.GetCharacter(inf[i].scene_id)) == null)
    			continue;
    				
    		String now, stand;
    		now = chr.GetNowMotionName();
    		stand = GetBtlMotName(inf[i].unit_id, BTL_MOT_NAME.GUARD);
    		if (now == null)
    			continue;
    		if (stand == null)
    			continue;
    		if (stand == now)
    		{
    			string[] tbl = new string[4];
    			int mot_num = 0;

				//ガード戻りモーション追加
				if (GetMotionKey(chr, "ガード戻り") != null)
				{
					tbl[mot_num++] = "ガード戻り";
				}

			    tbl[mot_num++] = "MOT_BASE";

    			btl_playseqfunc.BPS_CHARA_MOTION_START(scene, inf[i].scene_id, tbl, mot_num, Conversion.rand() % 30);
    		}
    	}
    }

    //生存者数を取得
    public static int GetAliveNum(GROUP_ABSID side)
    {
    	BTL_CHARA_INFO[] inf_arr = new BTL_CHARA_INFO[32];
    	int chara_num;
    	int alive_num;
    	
    	// Counts living records among those ChooseSide returns for the side, up to 32.
    	chara_num = dq_battle.btlChrMan.ChooseSide(side, inf_arr, 32, true);
    	alive_num = 0;
    	for (int i = 0; i < chara_num; i++)
    	{
    		if (inf_arr[i].IsAlive())
    		{
    			alive_num++;
    		}
    	}
    	return alive_num;
    }

    /// <summary>
    /// Compares one status bit between two words: -1 when it is set in pre but clear in bef, 1 when
    /// clear in pre and set in bef, 0 otherwise. Example: stat 0x4, pre 0x4 and bef 0 give -1.
    /// </summary>
    public static int CheckStatusChange(long pre, long bef, long stat)
    {
    	if ((pre & stat) != 0 && (bef & stat) == 0)
    		return -1;
    	if ((pre & stat) != 0 && (bef & stat) != 0)
    		return 0;
    	if ((pre & stat) == 0 && (bef & stat) != 0)
    		return 1;
    	return 0;
    }

    public static void SetActiveAura(CCharacter2 chr, bool flg)
    {
    	if (chr == null)
    		return;
    	
    	string aurname;
    	mgCFrame aur;
    	mgCFrame aur2;
    	
    	aurname = string.Empty;
    	aur = null;
    	aur2 = chr.GetFrame();
    	// Frame names are built with two-digit suffixes 00 to 15; frames the model lacks are
    	// skipped.
    	for (int i = 0; i < BTL_TENSION_EFFECT_NUM; i++)
    	{
    		aurname = string.Format("p_akasaka{0:D2}", i);
    		aur = aur2.SearchFrame(aurname);
    		if (aur == null)
    			continue;
    		if (flg)
    		{
    			aur.SetDrawAttr(mg.MG_DS_NORMAL);
    		}
    		else
    		{
    			aur.SetDrawAttr(mg.MG_DS_OFF);
    		}
    	}
    }

    //斬滅刀に光エフェクトを付ける
    public static void SetLightShamsheer(dqCScene scene, bool flg)
    {
    	// Acts only when party slot 3 has item 28 in the right hand. Slot 8 + 3 * 3 = 17 is that
    	// member's weapon character, the same formula BattleChangeMotion uses, and its frame "h"
    	// is shown or hidden.
    	if (dq_main.SaveData.UserData.GetNowEquipNo(3, (int)EQUIP_KIND.EQUIP_KIND_R_HAND) != 28)
    	{
    		return;
    	}
    	
    	CCharacter2 chr;
    	mgCFrame frm;
    	
    	chr = scene.GetCharacter(8 + (3 * 3));
    	if (chr == null)
    	{
    		return;
    	}
    	frm = chr.GetFrame();
    	if (frm == null)
    	{
    		return;
    	}
    	
    	mgCFrame eff;
    	eff = frm.SearchFrame("h");
    	if (eff == null)
    	{
    		return;
    	}
    	if (flg)
    	{
    		eff.SetDrawAttr(mg.MG_DS_NORMAL);
    	}
    	else
    	{
    		eff.SetDrawAttr(mg.MG_DS_OFF);
    	}
    }

    //コマンドの対象がどういうリアクションを生じるか返す
    public static bool CheckTargetReaction(VIS_COMMAND_OBJ vis, BTL_DMG_REACT react)
    {
    	// True when any target reaction or self reaction of the command equals react; a null
    	// command gives false.
    	if (vis == null)
    		return false;
    	
    	for (int i = 0; i < vis.target_idnum; i++)
    	{
    		if (react == vis.target_info[i].reaction)
    			return true;
    	}
    	for (int i = 0; i < vis.selfreaction_num; i++)
    	{
    		if (react == vis.selfreaction_info[i].reaction)
    			return true;
    	}
    	return false;
    }

    //ボイス
    public class BTL_VOICE_INFO
    {
    	/// <summary>
    	/// Voice kind paired with a format string whose {0} is filled with a random variant index
    	/// by GetBattleVoiceFileName.
    	/// </summary>
    	public BTLVOICE _voice_id;
    	public string _str_cat;
        public BTL_VOICE_INFO(BTLVOICE id, string str)
        {
            _voice_id = id;
            _str_cat = str;
        }
    }

    /// <summary>
    /// Value 4 is not defined, so _btlvoice_template keeps a NONE placeholder at index 4 and the
    /// array index still equals the enum value for 0 to 6.
    /// </summary>
    public enum BTLVOICE
    {
    	DYE = 0,
    	TENSION,
    	ODOKASU,
    	HIGHTEN,
    	OSSANN_YOBI = 5,
        PAFUPAFU,
        
        NONE = -1,
    }

    static readonly BTL_VOICE_INFO[] _btlvoice_template = new BTL_VOICE_INFO[]
    {
    	new BTL_VOICE_INFO(BTLVOICE.DYE, "0{0}"),
    	new BTL_VOICE_INFO(BTLVOICE.TENSION, "1{0}"),
    	new BTL_VOICE_INFO(BTLVOICE.ODOKASU, "2{0}"),
    	new BTL_VOICE_INFO(BTLVOICE.HIGHTEN, "3{0}"),
    	new BTL_VOICE_INFO(BTLVOICE.NONE, null),
    	new BTL_VOICE_INFO(BTLVOICE.OSSANN_YOBI, "5{0}"),
    	new BTL_VOICE_INFO(BTLVOICE.PAFUPAFU, "6{0}"),
    };

    /// <summary>
    /// One voice row: which character, which voice template, and how many variants exist to pick
    /// from at random.
    /// </summary>
    class _BATTLE_VOICE_TABLE
    {
    	public short _chara_id;
    	public BTL_VOICE_INFO _voice_info;
    	public SByte _voice_num;
        public _BATTLE_VOICE_TABLE(short id, BTL_VOICE_INFO info, SByte num)
        {
            _chara_id = id;
            _voice_info = info;
            _voice_num = num;
        }
    }

    /// <summary>
    /// Scanned from the start until the row whose chara_id is negative, so that terminator must
    /// stay last; the first row matching both character and voice kind wins.
    /// </summary>
    static _BATTLE_VOICE_TABLE[] _btl_voice_table = new _BATTLE_VOICE_TABLE[]
    {
    	//うたたせ
    	new _BATTLE_VOICE_TABLE(1, _btlvoice_template[0], 6),
    	//きれく
    	new _BATTLE_VOICE_TABLE(2, _btlvoice_template[0], 4),
    	//まりやｗ
    	new _BATTLE_VOICE_TABLE(3, _btlvoice_template[0], 4),

    	//うたたせ
    	new _BATTLE_VOICE_TABLE(1, _btlvoice_template[1], 5),
    	//きれく
    	new _BATTLE_VOICE_TABLE(2, _btlvoice_template[1], 5),
    	//まりやｗ
    	new _BATTLE_VOICE_TABLE(3, _btlvoice_template[1], 5),
    	
    	//第２特別専用
    	new _BATTLE_VOICE_TABLE(0, _btlvoice_template[2], 1),
   		//うたたせ
    	new _BATTLE_VOICE_TABLE(1, _btlvoice_template[2], 4),
    	//きれく
    	new _BATTLE_VOICE_TABLE(2, _btlvoice_template[2], 4),
    	//まりやｗ
    	new _BATTLE_VOICE_TABLE(3, _btlvoice_template[2], 4),

    	//うたたせ
    	new _BATTLE_VOICE_TABLE(1, _btlvoice_template[3], 1),
    	//きれく
    	new _BATTLE_VOICE_TABLE(2, _btlvoice_template[3], 1),
    	//まりやｗ
    	new _BATTLE_VOICE_TABLE(3, _btlvoice_template[3], 1),

		//きれく
    	new _BATTLE_VOICE_TABLE(2, _btlvoice_template[6], 10),

    	//END
    	new _BATTLE_VOICE_TABLE(-1, null, 0)
    };

    /// <summary>
    /// Builds a voice file name for a character and voice kind. Example: chara 2 and TENSION with 5
    /// variants and a random 3 give subcat 13 and wav\btl\99990313.mwv. Without a matching row buff
    /// becomes empty but the result is still true; only a null buff gives false.
    /// </summary>
    public static bool GetBattleVoiceFileName(ref string buff, int chara_id, BTLVOICE type)
    {
    	if (buff == null)
    		return false;
    	int i;
    	for (i = 0; _btl_voice_table[i]._chara_id >= 0; i++)
    	{
    		_BATTLE_VOICE_TABLE tbl = _btl_voice_table[i];
    		if (tbl._chara_id == chara_id)
    		{
    			if (tbl._voice_info._voice_id == type)
    			{
    				string subcat;
    				subcat = string.Empty;
    				int rand_num = Conversion.rand() % tbl._voice_num;
    				subcat = string.Format(tbl._voice_info._str_cat, rand_num);
    				buff = string.Format("wav\\btl\\9999{0:D2}{1}.mwv", (1+chara_id), subcat);
    				return true;
    			}
    		}
    	}
    	buff = string.Empty;
    	return true;
    }

    //距離フェードのアルファ設定
    public static void SetCharaAlphaDistFadeFlag(dqCScene scene, int scene_id, bool flg)
    {
    	// Same gating as SetCharaActive, with a missing, disabled, escaped or dead (above id 4)
    	// unit forcing false; true clears the CHRALPHA_1 status and false sets it.
    	if (scene == null)
    	{
    		return;
    	}

    	BTL_CHARA_INFO char_info;
    	char_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
    	
    	bool tf = flg;
    	
    	if (char_info == null || (char_info.IsAlive()) == false)
    	{
    		if (scene_id > 4)
    		{
    			tf = false;
    		}
		}
    	
    	if (char_info == null || (char_info.IsEnable()) == false)
    	{
    		tf = false;
    	}
    	if (char_info == null || char_info.IsEscape() != false)
    	{
    		tf = false;
    	}

    	if (tf)
    	{
    		scene.ResetStatus(SCNID.CHARA, scene_id, SCN_ST.CHRALPHA_1);
    	}
    	else
    	{
    		scene.SetStatus(SCNID.CHARA, scene_id, SCN_ST.CHRALPHA_1);
    	}
    }
};
