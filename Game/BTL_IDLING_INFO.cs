/// <summary>A monster's idling between rounds: its model, the idle motions it has (up to four) and how many loops are left.</summary>
public class BTL_IDLING_INFO
{
	public const int MOT_MAX = 4;

	public CCharacter2 chara;
	public CCharacter2 chara_blur;
	public CMotionManager motman;
	public int mot_key_num;
	public MOTION_KEY[] mot_key = new MOTION_KEY[MOT_MAX];
	public string[] mot_name = new string[MOT_MAX];
	public short loop_num;
	public bool no_int = true;
}
