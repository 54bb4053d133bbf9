// Piece of BTL_CHARA_INFO: what ties a unit to its model in the battle scene.
public partial class BTL_CHARA_INFO
{
	public MONSTER_DATA mons_dat;
	public BTL_MOTION_PARAM act_param;
	public CSceneObjSeq seq;
	public DQ8Transform pfrm_on;

	partial void ClearSceneInfo()
	{
		mons_dat = null;
		act_param = null;
		seq = null;
		pfrm_on = null;
	}

	partial void CopySceneInfo(BTL_CHARA_INFO src)
	{
		mons_dat = src.mons_dat;
		act_param = src.act_param;
		seq = src.seq;
		pfrm_on = src.pfrm_on;
	}
	public CCharacter2 GetCharacter(dqCScene scene)
	{
		if (scene == null || scene_id < 0) {
			return null;
		}
		return scene.GetCharacter(scene_id);
	}

	public void SetCharaLight(dqCScene scene, BTL_CHARA_LIGHT light, int tension = 0)
	{
		chara_light = light;
		chara_light_tension = tension;
	}

	/// <summary>Stops the unit's running play sequence.</summary>
	public void ResetSeq(dqCScene scene)
	{
		if (seq != null) {
			seq.mEohMother = null;
		}
	}

	public void DeleteSeq(dqCScene scene)
	{
		ResetSeq(scene);
		seq = null;
	}
}
