/*
 * Turns one character's head and shoulders toward a target, one frame per Step call. NoticeParam
 * first moves look_state through OFF, IN, LOOK and OUT: it uses auto_mode and, in AUTO mode, the
 * distance between the two characters. Step then works out a yaw and pitch toward the target's
 * frame, or toward target_pos in POINT mode. It splits each angle between the head node and the
 * shoulder node, eases the stored angles toward those goals, and multiplies the result into both
 * nodes' transform matrices. The constructor calls Initialize, which sets the mode, the step, the
 * frame name and the easing values that Step relies on.
 */
using Debug = cpp.Debug;
using UnityEngine;

public partial class CTurnHead : CppClass
{
	public enum CTURN_TYPE
	{
		OFF,
		APP,
		AUTO,
		VILLAGE,
		POINT,
	};

	public enum CTURN
	{
		OFF,
		IN,
		LOOK,
		OUT,
	};

	public enum CTURN_AUTO
	{
		FAR,
		NEAR,
		WAIT,
	};

	protected	Vector3	head_rot;
	protected	Vector3	shoulder_rot;
	protected	Vector3	head_buf		= default(Vector3);
	protected	Vector3	shoulder_buf	= default(Vector3);
	protected	Vector3	target_pos;
	protected	string			notice_null;
	protected	CTURN_TYPE		auto_mode;
	protected	CTURN_AUTO		auto_step;
	/// <summary>
	/// Per-axis value passed to mgAngleInterpolate: [0] head horizontal, [1] head vertical, [2]
	/// shoulder horizontal, [3] shoulder vertical; ResetHokanRot sets all four to 8.
	/// </summary>
	protected	float[]			hokan_rot = new float[4];
	/// <summary>
	/// In AUTO mode notice_time counts down the look (starting at 120) and notice_wait the pause
	/// after it (starting at 150); each drops by one per NoticeParam call.
	/// </summary>
	protected	short			notice_wait;
	protected	short			notice_time;
	public	CTURN		look_state;
	public	float		look_notice;
	public	int			user_id;				//	注視キャラID
	/// <summary>
	/// 0 selects the scene's controlled character, both here and in Step.
	/// </summary>
	public	int			target_id;				//	注視対象ID
	/// <summary>
	/// A value of 0 or more overrides the target; -1 means no override.
	/// </summary>
	public	int			sub_target_id;

	public CTurnHead()
	{
		this.Initialize();
	}
	// サブ注視ターゲットID設定（イベントで使う用）
	public void SetSubTarget(int id) { this.sub_target_id = id; }
	public void ResetSubTarget() { this.sub_target_id = -1; }
	// 注視のダミーの名称
	public void SetNoticeNullName(string nullname) { if (nullname != null) this.notice_null = nullname; }
	/// <summary>
	/// Name of the frame looked up on the target character in Step to get the point to look at.
	/// </summary>
	public void ResetNoticeNullName() { this.notice_null = turn_head.TURN_HEAD_1; }


	public void SetTargetPos(sceVu0FVECTOR tp) { this.target_pos = (Vector3)tp; }
	public void SetTargetPos(Vector3 tp) { this.target_pos = tp; }

	/// <summary>
	/// No bounds check: i must be 0 to 3.
	/// </summary>
	public void SetHokanRot(int i, float rot) { this.hokan_rot[i] = rot; }
	public void ResetHokanRot()
	{
		for (int i = 0; i < 4; ++i)
		{
			this.hokan_rot[i] = 8.0f;
		}
	}

	public void SetAutoMode(CTURN_TYPE mode = CTURN_TYPE.AUTO)
	{
		this.auto_mode = mode;
		// Restarting at FAR lets APP and POINT modes enter IN again, because they only act while
		// auto_step is FAR.
		this.auto_step = CTURN_AUTO.FAR;
	}
	public CTURN_TYPE GetAutoMode()
	{
		return(this.auto_mode);
	}

	public void Entry(int chr, int target, float notice = 0.5f)
	{
		this.user_id = chr;
		this.target_id = target;
		this.look_notice = 0.5f;
	}


	/// <summary>
	/// Updates look_state and auto_step for one frame; VILLAGE mode, and OFF mode once the state is
	/// already OFF, leave both unchanged.
	/// </summary>
	public void NoticeParam(CScene scene)
	{
		CCharacter2 npc;
		CCharacter2 mc;
		Vector3 mc_pos;
		Vector3 npc_pos;
		float dist;
		int target = this.target_id;

		// A non-negative sub_target_id overrides both the stored id and the controlled character.
		if (this.target_id == 0)
		{
			target = scene.GetControlCharaID();
		}
		if (this.sub_target_id >= 0)
		{
			target = this.sub_target_id;
		}

		// Setting OUT lets Step ease the joints back; Step switches to OFF once all four axes
		// match.
		if (this.auto_mode == CTURN_TYPE.OFF && this.look_state != CTURN.OFF)
		{
			this.look_state = CTURN.OUT;
			return;
		}

		if (this.auto_mode == CTURN_TYPE.AUTO)
		{
			npc = scene.GetCharacter(target);
			mc = scene.GetCharacter(this.user_id);

			if (!npc || !mc)
			{
				return;
			}
			npc_pos = npc.GetPosition();
			mc_pos = mc.GetPosition();
			dist = mg_calc.mgDistVector(npc_pos, mc_pos);

			// Looking starts below 40 units but stops only beyond 100. Example: entering at dist
			// 30 sets notice_time to 120, and the NEAR branch below runs in the same call and
			// drops it to 119.
			if (this.auto_step == CTURN_AUTO.FAR)
			{
				if (dist < 40.0f)
				{
					this.notice_time = 120;
					this.look_state = CTURN.IN;
					this.auto_step = CTURN_AUTO.NEAR;
				}
				else if (this.look_state == CTURN.LOOK || this.look_state == CTURN.IN)
				{
					this.look_state = CTURN.OUT;
				}
			}

			if (this.auto_step == CTURN_AUTO.NEAR)
			{
				if (dist > 100.0f)
				{
					this.look_state = CTURN.OUT;
					this.auto_step = CTURN_AUTO.FAR;
				}
				else
				{
					this.notice_time--;
					if (this.notice_time <= 0)
					{
						this.notice_wait = 150;
						this.look_state = CTURN.OUT;
						this.auto_step = CTURN_AUTO.WAIT;
					}
				}
			}

			// During WAIT the character does not look again until 150 calls pass, or until the
			// pair is more than 100 apart, which ends the wait at once.
			if (this.auto_step == CTURN_AUTO.WAIT)
			{
				this.notice_wait--;
				if (dist > 100.0f)
				{
					this.notice_wait = 0;
				}

				if (this.notice_wait <= 0)
				{
					this.look_state = CTURN.OUT;
					this.auto_step = CTURN_AUTO.FAR;
				}
			}

			return;
		}

		if (this.auto_mode == CTURN_TYPE.APP)
		{
			npc = scene.GetCharacter(target);
			mc = scene.GetCharacter(this.user_id);

			if (!npc || !mc)
			{
				return;
			}
			npc_pos = npc.GetPosition();
			mc_pos = mc.GetPosition();
			dist = mg_calc.mgDistVector(npc_pos, mc_pos);

			// auto_step 0 is FAR, so this starts the look only once; after that APP mode leaves
			// look_state alone until SetAutoMode resets the step.
			if (this.auto_step == 0)
			{
				this.look_state = CTURN.IN;
				this.auto_step = CTURN_AUTO.NEAR;
				this.notice_wait = 0;
			}
		}

		if (this.auto_mode == CTURN_TYPE.POINT)
		{
			mc = scene.GetCharacter(this.user_id);

			// POINT mode aims at target_pos, so only the looking character has to exist.
			if (mc == null)
			{
				return;
			}
			if (this.auto_step == 0)
			{
				this.look_state = CTURN.IN;
				this.auto_step = CTURN_AUTO.NEAR;
				this.notice_wait = 0;
			}
		}

		return;
	}

	//	-------------------------------------------------------------------------
	//
	//	自動首振りキャラの首制御
	//
	public void Step(CScene scene)
	{
		this.NoticeParam(scene);

		// In OFF the nodes are not touched, and head_rot and shoulder_rot keep their last values.
		if (this.look_state == CTURN.OFF)
		{
			return;
		}

		float sh = 0, sv = 0;
		float ah = 0, av = 0;	//	アングル
		CHRINFO_INDEXOBJ c_neck;
		Vector3 npc_pos;
		Vector3 npc_rot;
		mgCFrame m_neck;
		mgCFrame s_neck;
		Vector3 t_pos;
		Vector3 v;
		Vector3 neck_pos;

		CCharacter2 npc = scene.GetCharacter(this.user_id);

		if (!npc)
		{
			return;
		}

		c_neck = npc.SearchEntryObject(CCharacter2.CObjType.HEAD, CCharacter2.CNode.HEAD1);

		CHRINFO_INDEXOBJ c_shoulder = npc.SearchEntryObject(CCharacter2.CObjType.SHOULDER, CCharacter2.CNode.HEAD1);

		if (!c_neck || !c_shoulder)
		{
			return;
		}

		m_neck = npc.GetFrame(npc.ChangeNodeName(c_neck.frm_id));
		s_neck = npc.GetFrame(npc.ChangeNodeName(c_shoulder.frm_id));
		if (!m_neck || !s_neck)
		{
			return;
		}

		npc_pos = npc.GetPosition();
		npc_rot = npc.GetRotation();
		m_neck.GetWorldPosition0(out neck_pos);

		// OUT aims along the body's facing with no pitch, so every goal below works out to zero.
		if (this.look_state == CTURN.OUT)
		{
			ah = npc_rot[1];
			av = 0;
		}

		if (this.look_state == CTURN.IN || this.look_state == CTURN.LOOK)
		{
			int target = this.target_id;

			if (this.target_id == 0)
			{
				target = scene.GetControlCharaID();
			}

			if (this.auto_mode == CTURN_TYPE.POINT)
			{
				t_pos = this.target_pos;
			}
			else
			{
				if (this.sub_target_id >= 0)
				{
					target = this.sub_target_id;
				}
				CCharacter2 mc = scene.GetCharacter(target);

				if (!mc)
				{
					return;
				}

				mgCFrame notice_chara = mc.GetFrame(this.notice_null);

				if (!notice_chara)
				{
					return;
				}
				//	ルックポス取得
				notice_chara.GetWorldPosition0(out t_pos);
			}
			Debug.DQ8DrawLine(t_pos, neck_pos, Color.green);

			// Yaw is measured from the body position and pitch from the neck. Pitch is the negated
			// atan2 of height difference over horizontal distance, so a target above the neck
			// gives a negative av.
			mg_calc.mgVu0SubVector(out	v, t_pos, npc_pos);
			ah = Conversion.atan2f(v[0], v[2]);

			mg_calc.mgVu0SubVector(out	v, t_pos, neck_pos);
			v[1] = 0;

			float vz = mg_calc.mgDistVector(v);

			mg_calc.mgVu0SubVector(out	v, t_pos, neck_pos);
			av = -Conversion.atan2f(v[1], vz);
		}

		//	-------------------------------------------------------------------------
		//	ここから回転制御
		//
		if (this.auto_mode == CTURN_TYPE.AUTO)
		{
			// The relative yaw is wrapped into -π..π. Beyond π/2 on either side, AUTO gives up and
			// faces forward instead of turning.
			float rot = ah - npc_rot[1];
			if (rot > 3.1415927f)
				rot -= 6.2831855f;
			if (rot < -3.1415927f)
				rot += 6.2831855f;
			if (mg_calc.mgAbs(rot) > 1.5707964f)
			{	// 横振り限界超えてたら現ポーズ
				ah = npc_rot[1];
				av = 0;
			}
		}
		else
		{
			// Other modes clamp instead. Example: a relative yaw of 2.0 gives ah = facing + π/2.
			float rot = mg_calc.mgAngleLimit(ah - npc_rot[1]);
			if (mg_calc.mgAbs(rot) > 1.5707964f)
			{	// 横振りの限界値
				ah = npc_rot[1] + (1.5707964f * (rot / mg_calc.mgAbs(rot)));
			}
		}
		//	首
		int a = 0;

		//	横
		sh = mg_calc.mgAngleLimit(ah - npc_rot[1]) * 0.6f * c_neck.param[0];
		// The head yaw goal is 0.6 of the relative yaw times the head node's param[0], clamped to
		// ±1.2566371 rad (72°).
		if (sh < -1.2566371f)
		{
			sh = -1.2566371f;
		}
		if (sh > 1.2566371f)
		{
			sh = 1.2566371f;
		}
		// a counts the axes where mgAngleCmp of the eased angle and its goal returns 0 with
		// tolerance 0.049087387 (π/64). IN becomes LOOK and OUT becomes OFF only when all four
		// count.
		this.head_rot[1]	= mg_calc.mgAngleInterpolate(this.head_rot[1], sh, this.hokan_rot[0], 1);
		if (mg_calc.mgAngleCmp(this.head_rot[1], sh, 0.049087387f) == 0)
		{
			a++;
		}

		//	横
		sh = mg_calc.mgAngleLimit(ah - (sh + npc_rot[1])) * c_shoulder.param[0];
		// The shoulder takes the yaw left over after the clamped head goal, not after the eased
		// head_rot. Example: relative yaw 1.0 with both params 1 gives head 0.6 and shoulder 0.4.
		if (sh < -1.2566371f)
		{
			sh = -1.2566371f;
		}
		if (sh > 1.2566371f)
		{
			sh = 1.2566371f;
		}
		this.shoulder_rot[1]		= mg_calc.mgAngleInterpolate(this.shoulder_rot[1], sh, this.hokan_rot[2], 1);
		if (mg_calc.mgAngleCmp(this.shoulder_rot[1], sh, 0.049087387f) == 0)
		{
			a++;
		}

		//	縦
		sv = av * 0.6f * c_neck.param[1];
		// Head pitch likewise takes 0.6 of av times param[1].
		if (sv < -1.2566371f)
		{
			sv = -1.2566371f;
		}
		if (sv > 1.2566371f)
		{
			sv = 1.2566371f;
		}
		this.head_rot[2] = mg_calc.mgAngleInterpolate(this.head_rot[2], sv, this.hokan_rot[1], 1);
		if (mg_calc.mgAngleCmp(this.head_rot[2], sv, 0.049087387f) == 0)
		{
			a++;
		}

		//	縦
		sv = mg_calc.mgAngleLimit(av - sv) * c_shoulder.param[1];
		// Shoulder pitch gets the remainder, with the tighter limit of ±0.62831855 rad (36°).
		if (sv < -0.62831855f)
		{
			sv = -0.62831855f;
		}
		if (sv > 0.62831855f)
		{
			sv = 0.62831855f;
		}
		this.shoulder_rot[2] = mg_calc.mgAngleInterpolate(this.shoulder_rot[2], sv, this.hokan_rot[3], 1);
		if (mg_calc.mgAngleCmp(this.shoulder_rot[2], sv, 0.049087387f) == 0)
		{
			a++;
		}

		if (this.look_state == CTURN.IN && a == 4)
		{
			this.look_state = CTURN.LOOK;
		}

		if (this.look_state == CTURN.OUT && a == 4)
		{
			this.look_state = CTURN.OFF;
		}

		//	-------------------------------------------------------------------------
		//	首用に回転
		//
		Matrix4x4	mat;
		Matrix4x4	mat_y;
		// The eased angles are multiplied onto the node's current transform matrix, yaw as a
		// rotation about X and pitch about Z, and the result is written back.
		mg_calc.mgRotMatrixX(out mat_y,this.head_rot[1]);
		Matrix4x4	mat_z;
		mg_calc.mgRotMatrixZ(out mat_z, this.head_rot[2]);
		m_neck.GetTransMatrix(out mat);
		mat = mat * mat_y;
		mat = mat * mat_z;
		m_neck.SetTransMatrix(mat);


		//	肩用に回転
		mg_calc.mgRotMatrixX(out mat_y, this.shoulder_rot[1]);
		mg_calc.mgRotMatrixZ(out mat_z, this.shoulder_rot[2]);
		s_neck.GetTransMatrix(out mat);
		mat = mat * mat_y;
		mat = mat * mat_z;
		s_neck.SetTransMatrix(mat);
	}

	//	-------------------------------------------------------------------------
	//
	//	注視制御初期化
	//
	public void Initialize()
	{
		// Starts in AUTO mode at FAR with no look and no sub-target, zero joint angles, the
		// default frame name and default easing values.
		this.auto_mode = CTURN_TYPE.AUTO;
		this.auto_step = CTURN_AUTO.FAR;


		this.look_state = CTURN.OFF;

		this.sub_target_id = -1;

		mg_calc.mgSET_VECTOR4(out this.head_rot, 0, 0, 0, 1);
		mg_calc.mgSET_VECTOR4(out this.shoulder_rot, 0, 0, 0, 1);
		mg_calc.mgSET_VECTOR4(out this.target_pos, 0, 0, 0, 1);
		this.ResetNoticeNullName();
		this.ResetHokanRot();

	}
}
