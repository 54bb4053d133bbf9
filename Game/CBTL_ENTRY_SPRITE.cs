// 	CBTL_ENTRY_SPRITE.cxx	スプライト処理
//----------------------------------------------------------------

public class	DQ_SPRITE_BASE	:	CppClass
{
	private const int INVISIBLE_COUNT = 1;
	public sceVu0FVECTOR	wpos;
	public sceVu0FVECTOR	pos;
	public int		step;

	public bool	isVisible()
	{
		// The post-increment makes the first call return false and every later call true. step
		// keeps counting up.
		return (step++ >= INVISIBLE_COUNT);
	}
	public void	updateScreenPos(float yofs)
	{
		// The screen position is computed only while step equals 1, which is after exactly one
		// isVisible call.
		if (step != INVISIBLE_COUNT)
			return;

		UnityEngine.Vector3 wp = Conversion.DQ8ToUnityPos((UnityEngine.Vector3)wpos);		// Unity座標に変換
		pos = (sceVu0FVECTOR)Utility.WorldToScreenPointForDownResolution(wp);

		// 画面X調整
		pos.x = pos.x / ConstDef.GetScreenWidth();		//WIDTH
		if (pos.x < 0.08f)
			pos.x = 0.08f;
		if (pos.x > 0.92f)
			pos.x = 0.92f;

		// 画面Y調整
		pos.y = pos.y / ConstDef.GetScreenHeight();		//HEIGHT
		pos.y += yofs / 256f;

		if (pos.y < 0.28f)
			pos.y = 0.28f;
		if (pos.y > 0.72f)
			pos.y = 0.72f;

		pos.z = 0f;
		pos.w = 1f;
	}
}

public class	DQ_HITPOINT_SPRITE	:	DQ_SPRITE_BASE
{
	public const float	SCREEN_Y_OFFSET = 0f;

	public bool	flag;
	public sbyte		add;
	public int		scene_id;
	public sbyte		m_type;		// hitScore
	public int		val;
	public short		dmg_val;
	public short		end_val;
	public short		wait;
	public short		delay;
}
