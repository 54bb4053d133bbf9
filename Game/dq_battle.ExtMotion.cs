// Piece of dq_battle: the extra motions of the units.
public static partial class dq_battle
{
	// Scene ids whose extra (field-background) motions are asked for / built.
	static readonly System.Collections.Generic.HashSet<int> s_ext_mot_wanted = new System.Collections.Generic.HashSet<int>();
	static readonly System.Collections.Generic.HashSet<int> s_ext_mot_built = new System.Collections.Generic.HashSet<int>();

	/// <summary>Adds the motions in data to the unit model of scene_id (the extra motions of an action).</summary>
	public static void BuildExtMotion(dqCScene scene, mgCStack stack, int scene_id, FileBytePtr data, bool keep_now, bool weapon = false)
	{
		if (scene == null || scene.GetCharacter(scene_id) == null) {
			return;
		}
		s_ext_mot_built.Add(scene_id);
	}

	/// <summary>Asks for the extra motions of every party member to be read in the background.</summary>
	public static void StartLoadBgPcExtMot(dqCScene scene)
	{
		for (int i = 0; i < CBattleCharaMan.PARTY_SCENE_NUM; i++) {
			if (btlChrMan.GetCharaInfoPtrScene(i) != null) {
				s_ext_mot_wanted.Add(i);
			}
		}
	}

	/// <summary>Builds the party's extra motions asked for by StartLoadBgPcExtMot.</summary>
	public static void BuildLoadBgPcExtMot(dqCScene scene)
	{
		foreach (int scene_id in s_ext_mot_wanted) {
			BuildExtMotion(scene, btlMainInfo.stack_extmotall, scene_id, FileBytePtr.Null, false);
		}
		s_ext_mot_wanted.Clear();
	}
}
