// Piece of BTL_CHARA_INFO: what ties a unit to its model in the battle scene.
public partial class BTL_CHARA_INFO
{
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
