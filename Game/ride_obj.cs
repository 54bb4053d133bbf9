using UnityEngine;

/// <summary>
/// Riding the killer panther: whether the party rides, the panther character (scene slot
/// CScene.CHARA_ID_RIDEOBJECT) following the control character, the automatic dismount before an
/// event, its footprints and the higher camera while riding.
/// </summary>
public static class ride_obj
{
	public const int	RIDE_OBJ_ID = CScene.CHARA_ID_RIDEOBJECT;
	/// <summary>Frames the automatic dismount takes.</summary>
	public const int	AUTO_OFF_FRAME = 15;
	/// <summary>The camera is raised by this much while riding.</summary>
	public const float	RIDE_CAMERA_HEIGHT = 6.0f;

	private static bool		RideMode;
	private static bool		AutoOff;
	private static int		AutoOffCount;
	private static Vector3	RideVelo;
	private static int		FootAttr;
	private static bool		CameraRaised;

	public static bool IsRideMode()
	{
		return RideMode;
	}

	/// <summary>
	/// Rides (on) or gets off. The panther is shown only while ridden.
	/// </summary>
	public static void SetRideMode(dqCScene scene, bool on)
	{
		RideMode = on;
		if (!scene) {
			return;
		}
		if (on) {
			scene.SetActive(SCNID.CHARA, RIDE_OBJ_ID);
			StepRideObject(scene);
		} else {
			scene.ResetActive(SCNID.CHARA, RIDE_OBJ_ID);
			RideVelo = Vector3.zero;
		}
	}

	public static void DeleteRideObj(dqCScene scene)
	{
		RideMode = false;
		AutoOff = false;
		AutoOffCount = 0;
		if (scene) {
			scene.DeleteChara(RIDE_OBJ_ID);
		}
	}

	/// <summary>
	/// The panther can be called on field maps when it is loaded and not already ridden.
	/// </summary>
	public static bool IsCallKillerPanther(dqCScene scene)
	{
		if (!scene || RideMode) {
			return false;
		}
		if ((scene.GetStatus(SCNID.CHARA, RIDE_OBJ_ID) & SCN_ST.LOAD) == 0) {
			return false;
		}
		int map_no = dq_mapjump.GetMainMapNo();
		return dq_mapinfo.IsCheckField(map_no) || dq_mapinfo.IsCheckWorldField(map_no);
	}

	/// <summary>start begins the automatic dismount; false stops it.</summary>
	public static void RideObjAutoOffInit(dqCScene scene, bool start)
	{
		AutoOff = start && RideMode;
		AutoOffCount = AutoOff ? AUTO_OFF_FRAME : 0;
	}

	public static bool IsRideObjAutoOff()
	{
		return AutoOff;
	}

	/// <summary>
	/// Steps the automatic dismount; false while it is still running (the field waits), true
	/// when there is none or it has ended (the party is on foot).
	/// </summary>
	public static bool RideObjAutoOffLoop(dqCScene scene)
	{
		if (!AutoOff) {
			return true;
		}
		if (0 < --AutoOffCount) {
			return false;
		}
		AutoOff = false;
		SetRideMode(scene, false);
		return true;
	}

	public static void SetRideObjectMotion(dqCScene scene, string motion)
	{
		if (!RideMode || !scene) {
			return;
		}
		CCharacter2 panther = scene.GetCharacter(RIDE_OBJ_ID);
		if (panther) {
			panther.SetMotion(motion, MTN.PLAY);
		}
	}

	public static void KillerPanterMoveVelo(Vector3 velo)
	{
		RideVelo = velo;
	}

	/// <summary>
	/// Raises the camera when riding starts and lowers it again when it ends.
	/// </summary>
	public static void KillerPanterhCam(CCameraControl camera, Vector3 chara_velo)
	{
		if (!camera || RideMode == CameraRaised) {
			return;
		}
		camera.GetParam().height_offset += RideMode ? RIDE_CAMERA_HEIGHT : -RIDE_CAMERA_HEIGHT;
		CameraRaised = RideMode;
	}

	/// <summary>The panther stays under the control character.</summary>
	public static void StepRideObject(dqCScene scene)
	{
		if (!RideMode || !scene) {
			return;
		}
		CCharacter2 panther = scene.GetCharacter(RIDE_OBJ_ID);
		CCharacter2 chara = scene.GetControlChara();
		if (!panther || !chara) {
			return;
		}
		panther.SetPosition(chara.GetPosition());
		panther.SetRotation(chara.GetRotation());
		panther.SetVelo(RideVelo);
	}

	public static void SetFootEffectRideObject(dqCScene scene, int attr)
	{
		FootAttr = attr;
	}

	public static int GetFootEffectAttr()
	{
		return FootAttr;
	}

	/// <summary>Number of panther feet touching down this frame.</summary>
	public static int CheckFootEffectRideObject(dqCScene scene)
	{
		CCharacter2 panther = scene ? scene.GetCharacter(RIDE_OBJ_ID) : null;
		return panther ? panther.CheckFootEffect() : 0;
	}
}
