/// <summary>One side of an action as the damage rules and action scripts read it: the unit's points, state, family and resistances.</summary>
public class BTL_TARGET_INFO : CppClass
{
	BTL_CHARA_INFO m_chara;

	public void SetCharaInfo(BTL_CHARA_INFO chara)
	{
		m_chara = chara;
	}

	public BTL_CHARA_INFO GetCharaInfo()
	{
		return m_chara;
	}

	public int GetUnitID() { return m_chara.unit_id; }
	public int GetHP() { return m_chara.GetHp(); }
	public int GetMaxHP() { return m_chara.GetHpMax(); }
	public int GetMP() { return m_chara.GetMp(); }
	public int GetMaxMP() { return m_chara.GetMpMax(); }
	public int GetNowLevel() { return m_chara.sts_param.level; }
	public int GetNowAttackPts() { return m_chara.sts_param.power[1]; }
	public int GetTameLevel() { return m_chara.GetTameLevel(); }
	public int GetEffectiveTameLevel() { return m_chara.GetEffectiveTameLevel(); }
	public GROUP_ABSID IsSide() { return m_chara.IsSide(); }
	public bool IsPlayerSide() { return m_chara.IsSide() == GROUP_ABSID.PLAYER; }
	public bool IsPlayer() { return m_chara.GetUnitCategory() == UNIT_CATEGORY.HERO; }
	public bool IsStandby() { return m_chara.IsStandby(); }
	public bool IsDead() { return !m_chara.IsAlive(); }

	/// <summary>True when any of the status bits is set.</summary>
	public bool CheckStatus(long status_bits)
	{
		return m_chara.CheckState(status_bits);
	}

	/// <summary>True for a monster of the family (SERIES_FLAGS bit of its series).</summary>
	public bool CheckRace(SERIES_FLAGS race)
	{
		BTL_MONSTER_PARAM prm = m_chara.ai_params.p_monster_data;
		return prm != null && (prm.series & (int)race) != 0;
	}

	public int GetSpellDefense(SPELL_DEFENCE spell)
	{
		return m_chara.GetSpellDefence(spell);
	}

	/// <summary>How well a monster resists a charged attack (0 none to 3 most); the party has none.</summary>
	public int GetTameDefense()
	{
		BTL_MONSTER_PARAM prm = m_chara.ai_params.p_monster_data;
		return prm != null ? prm.aTensionDefence : 0;
	}
}
