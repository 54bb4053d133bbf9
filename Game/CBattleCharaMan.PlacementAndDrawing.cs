// Piece of CBattleCharaMan: placing and drawing the units in the battle scene.
public partial class CBattleCharaMan
{
	/// <summary>
	/// Attack positions restart from each enabled unit's base position; with alive_only, units that
	/// are not alive keep their current attack position.
	/// </summary>
	public void ResetBasePosAtKAll(dqCScene scene, bool alive_only = false)
	{
		for (int i = 0; i < CHARA_MAX; i++) {
			BTL_CHARA_INFO info = m_chara_info[i];
			if (info.IsEnable() && (!alive_only || info.IsAlive())) {
				info.base_pos_atk = info.pos_info.base_pos;
			}
		}
	}

	/// <summary>
	/// Same as ResetBasePosAtKAll, but for the command position.
	/// </summary>
	public void ResetBasePosCmdAll(dqCScene scene, bool alive_only = false)
	{
		for (int i = 0; i < CHARA_MAX; i++) {
			BTL_CHARA_INFO info = m_chara_info[i];
			if (info.IsEnable() && (!alive_only || info.IsAlive())) {
				info.base_pos_cmd = info.pos_info.base_pos;
			}
		}
	}

	/// <summary>Turns the unit's model back to its base direction.</summary>
	public void ResetAngle(dqCScene scene, int scene_id)
	{
		BTL_CHARA_INFO info = GetCharaInfoPtrScene(scene_id);
		// GetCharaInfoPtrScene returns null for a negative scene id or when no slot holds that id,
		// so nothing turns.
		if (info == null) {
			return;
		}
		CCharacter2 chr = info.GetCharacter(scene);
		if (chr != null) {
			// Only the yaw is set, from baserot; pitch and roll go to zero.
			chr.SetRotation(0f, info.pos_info.baserot, 0f);
		}
	}

	public void ResetAngleAll(dqCScene scene)
	{
		for (int i = 0; i < CHARA_MAX; i++) {
			if (m_chara_info[i].IsEnable()) {
				// Looks the unit up again by its scene id, so it turns the first slot holding that
				// id.
				ResetAngle(scene, m_chara_info[i].scene_id);
			}
		}
	}

	public void ResetSeqAll(dqCScene scene)
	{
		for (int i = 0; i < CHARA_MAX; i++) {
			// Runs on every slot, enabled or not.
			m_chara_info[i].ResetSeq(scene);
		}
	}

	/// <summary>Ties every unit's play sequence back to the battle's object sequence.</summary>
	public void CharaSyncObjSeqAll(dqCScene scene)
	{
		for (int i = 0; i < CHARA_MAX; i++) {
			BTL_CHARA_INFO info = m_chara_info[i];
			// Only units that already have a sequence are rebound, and only when their scene id
			// falls inside btlObjectSeq.
			if (info.IsEnable() && info.seq != null && btl_script2.btlObjectSeq != null && info.scene_id < btl_script2.btlObjectSeq.Length) {
				info.seq = btl_script2.btlObjectSeq[info.scene_id];
			}
		}
	}

	public void SetCharaDrawSide(dqCScene scene, GROUP_ABSID side, bool visible)
	{
		for (int i = 0; i < CHARA_MAX; i++) {
			BTL_CHARA_INFO info = m_chara_info[i];
			if (info.IsEnable() && info.IsSide() == side) {
				SetCharaDraw(scene, info, visible);
			}
		}
	}

	public void SetCharaDrawAll(dqCScene scene, bool draw)
	{
		for (int i = 0; i < CHARA_MAX; i++) {
			if (m_chara_info[i].IsEnable()) {
				SetCharaDraw(scene, m_chara_info[i], draw);
			}
		}
	}

	void SetCharaDraw(dqCScene scene, BTL_CHARA_INFO info, bool draw)
	{
		// The draw flag is stored even when the unit has no model in the scene.
		info.draw = draw;
		CCharacter2 chr = info.GetCharacter(scene);
		if (chr == null) {
			return;
		}
		if (draw) {
			// Only the BTL draw-off bit changes; other hide reasons set on the model stay in
			// force.
			chr.ResetDrawOffFlag((uint)CHR_OFF.BTL);
		} else {
			chr.SetDrawOffFlag((uint)CHR_OFF.BTL);
		}
	}

	public bool CheckLoadBaseSkin(int scene_id)
	{
		BTL_CHARA_INFO info = GetCharaInfoPtrScene(scene_id);
		return info != null && info.mons_dat != null;
	}
}
