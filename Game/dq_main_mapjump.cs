using System.Collections;
using UnityEngine;

/// <summary>
/// Map jumps of the main loop for the ship: the sea point the ship lies at (ship_func_name) and
/// the jump onto the ship's world.
/// </summary>
public static class dq_main_mapjump
{
	public const int FADE_FRAME = 15;

	/// <summary>Name of the function point where the ship lies (null: none).</summary>
	public static string ship_func_name;

	/// <summary>
	/// Puts the party on the world field at the ship (its saved position): fades out when fade is
	/// set, loads the field block there, leaves any interior, builds and begins the ship and fades back in.
	/// </summary>
	public static IEnumerator MapJumpToShipWorld_2(dqCScene scene, bool fade, InitLoopArg arg)
	{
		if (!scene) {
			yield break;
		}
		if (fade) {
			scene.FadeOut(FADE_FRAME);
			while (!scene.FadeStep()) {
				yield return null;
			}
		}
		Vector3 pos = dq_main.SaveData.UserData.ShipPosition;
		string block;
		dq_fieldmap.GetFieldMapBlockName(pos, out block);
		dq_fieldmap.LoadFieldBlockData(scene, block, FIELD_AREA.SHIP);	// the ship's world: the sea
		IEnumerator it = dq_fieldmap.LoadFieldBlockFix(scene, block, false);
		while (it.MoveNext()) {
			yield return null;
		}
		dq_mapjump.SetSubMapNo(-1);
		// The ship: its models built, its control begun at its point (ship_ctrl2's order of points).
		it = ship_ctrl2.ShipBaseDataBuild(scene, scene.GetStack(1));
		while (it.MoveNext()) {
			yield return null;
		}
		it = ship_ctrl2.ShipCtrlBegin_2(scene, null);
		while (it.MoveNext()) {
			yield return null;
		}
		if (fade) {
			scene.FadeIn(FADE_FRAME);
		}
	}
}
