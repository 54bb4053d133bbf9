/// <summary>
/// How a unit moves in battle (btl_motion_*.bin, one record per unit): its attacks' motions, its
/// normal attack, how it dies (effect, camera, quake, scale) and runs away, when its spell takes
/// effect and a few kind bits (flags: 1 centred, 2 turns on impact, 4 metal, 8 put back where it
/// stood when revived).
/// </summary>
public class BTL_MOTION_PARAM : CppClass
{
	public const int ATKINFO_MAX = 4;
	const int FLAG_CENTER = 1;
	const int FLAG_IMPACT_ROT = 2;
	const int FLAG_METAL = 4;
	const int FLAG_RESET_PUT = 8;

	public int chr_id = -1;
	public int flags;
	public int normal_attack_id;
	public int dead_camera_id;
	public int use_dead_effect;
	public float dead_scale = 1.0f;
	public float dead_quake_amp;
	public int dead_quake_frame;
	public float dead_quake_timing;
	public int escape_type;
	public float[] escape_frame = new float[2];
	public float spell_timing;
	public int atkinfo_num;
	public DQ_ACTION_MOT_ATKINFO[] atk_info = new DQ_ACTION_MOT_ATKINFO[ATKINFO_MAX];

	public BTL_MOTION_PARAM()
	{
		for (int i = 0; i < ATKINFO_MAX; i++) {
			atk_info[i] = new DQ_ACTION_MOT_ATKINFO();
		}
	}

	/// <summary>Reads the fields in their order (ints as int32, floats as float), then atkinfo_num attack records.</summary>
	public void Load(ref BytePtr p)
	{
		chr_id = p.GetInt32();
		flags = p.GetInt32();
		normal_attack_id = p.GetInt32();
		dead_camera_id = p.GetInt32();
		use_dead_effect = p.GetInt32();
		dead_scale = p.GetFloat();
		dead_quake_amp = p.GetFloat();
		dead_quake_frame = p.GetInt32();
		dead_quake_timing = p.GetFloat();
		escape_type = p.GetInt32();
		escape_frame[0] = p.GetFloat();
		escape_frame[1] = p.GetFloat();
		spell_timing = p.GetFloat();
		atkinfo_num = p.GetInt32();
		for (int i = 0; i < atkinfo_num && i < ATKINFO_MAX; i++) {
			atk_info[i].Load(ref p);
		}
	}

	public int GetNormalAttackID()
	{
		return normal_attack_id;
	}

	public int GetDeadCameraID()
	{
		return dead_camera_id;
	}

	public bool IsCenter()
	{
		return (flags & FLAG_CENTER) != 0;
	}

	public bool IsImpactRot()
	{
		return (flags & FLAG_IMPACT_ROT) != 0;
	}

	public bool IsMetal()
	{
		return (flags & FLAG_METAL) != 0;
	}

	public bool IsResetPut()
	{
		return (flags & FLAG_RESET_PUT) != 0;
	}
}
