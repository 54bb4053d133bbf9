// 戦闘エフェクト基礎処理
public class CBTL_EFFECT_BASE : CppClass
{
	public bool		flag;
	public short	delay_frm;
	public float	mot_rate;
	public UnityEngine.Vector3	m_scale;
	public UnityEngine.Vector3	m_pos;
	public UnityEngine.Vector3	m_rot;

	// コンストラクタ
	public CBTL_EFFECT_BASE()
	{
		Initialize();
	}

	// 初期化
	public void Initialize()
	{
		// m_scale is reset to zero, not to one.
		flag = false;
		delay_frm = 0;
		mot_rate = 0f;
		m_scale = UnityEngine.Vector3.zero;
		m_pos = UnityEngine.Vector3.zero;
		m_rot = UnityEngine.Vector3.zero;
	}
}

// 死亡エフェクト
public class CBTL_EFFECT_DEAD : CBTL_EFFECT_BASE
{
	public short		scene_id;
	public BTLEFF_DEAD	m_type;
	public CCharacter	base_chara;

	// コンストラクタ
	public CBTL_EFFECT_DEAD()
	{
		// The base constructor has already run Initialize, so this call repeats the reset before
		// m_type is set.
		Initialize();
		m_type = BTLEFF_DEAD.NORMAL;
	}
}

public class SP_RGBA : CppClass
{
	public int	r, g, b, a;
	public SP_RGBA(int pr = 128, int pg = 128, int pb = 128, int pa = 128)
	{
		Set(pr, pg, pb, pa);
	}
	public void Set(int pr, int pg, int pb, int pa)
	{
		r = pr; g = pg; b = pb; a = pa;
	}
}

public class SP_RGBA_f : CppClass
{
	public float	r, g, b, a;
	/// <summary>
	/// Float colour whose channels default to 128.
	/// </summary>
	public SP_RGBA_f(float pr = 128, float pg = 128, float pb = 128, float pa = 128)
	{
		Set(pr, pg, pb, pa);
	}
	public void Set(float pr, float pg, float pb, float pa)
	{
		r = pr; g = pg; b = pb; a = pa;
	}
}

// キャラフラッシュ情報
public class	CHARA_FLUSH	:	CppClass
{
	public short  scene_id;			// 対象ﾀｰｹﾞｯﾄｼｰﾝ
	public short	r;				// RGB
	public short	g;
	public short	b;
	public CHRFLUSH_ANIME	anime_type;		// ｱﾆﾒｰｼｮﾝﾀｲﾌﾟ
	public short	loop;				// ﾙｰﾌﾟﾌﾗｸﾞ
	public short	cancel;			// ｷｬﾝｾﾙﾌﾗｸﾞ
	public short	delay_frame;		// ﾌﾗｯｼｭｽﾀｰﾄ遅延
	public int	now_time;			// 現在の時間（フレーム）
	public int	max_time;			// 演出終了までの時間
}

// 状態異常エフェクト情報
public class STATUS_EFFECT_PARAM : CppClass
{
	public UnityEngine.Vector3	m_pos;
	public float	m_amplitude;
	public int		m_alpha;
	public int		m_sub_alpha;
	public float	m_angle;
	public float	m_scale;
	public float	m_rotate;
	public short	m_life_count;
}

// 状態異常
public class CDQStatusEffect : CppClass
{
	// コンストラクタ
	public CDQStatusEffect()
	{
		// After construction, m_type is NONE and m_drawflag is false, so IsDraw, Step and Draw do
		// nothing.
		Initialize();
	}

	// 情報設定
	public void SetInfo(STATUS_EFF effect_type)
	{
		// m_useType is set to NONE so that the next Step sees a type change. That Step then
		// re-enables the effect character and restarts its motion, even when the same type is set
		// again.
		InitEffectParam();
		m_alpha = 128;
		m_type = effect_type;
		m_useType = STATUS_EFF.NONE;
		m_fadeflag = 0;
		// Only CONFUSE and UTTORI give the first four params distinct phases. All other types keep
		// the zero angles from InitEffectParam.
		if ((m_type == STATUS_EFF.CONFUSE) || (m_type == STATUS_EFF.UTTORI))
		{
			m_param[0].m_angle = mgMath.MG_DEG_TO_RAD(DEGREE_FLOAT.D90);
			m_param[1].m_angle = mgMath.MG_DEG_TO_RAD(DEGREE_FLOAT.D180);
			m_param[2].m_angle = mgMath.MG_DEG_TO_RAD(DEGREE_FLOAT.DN90);
			m_param[3].m_angle = mgMath.MG_DEG_TO_RAD(DEGREE_FLOAT.D0);

			// こんらん&うっとりの場合は位相進行方向を変えて表示
			if(m_type == STATUS_EFF.CONFUSE)
			{
				m_param[0].m_rotate = mgMath.MG_DEG_TO_RAD(DEGREE_FLOAT.D0);
				m_param[1].m_rotate = mgMath.MG_DEG_TO_RAD(DEGREE_FLOAT.D90);
				m_param[2].m_rotate = mgMath.MG_DEG_TO_RAD(DEGREE_FLOAT.D180);
				m_param[3].m_rotate = mgMath.MG_DEG_TO_RAD(DEGREE_FLOAT.DN90);
			}
			else
			{
				m_param[0].m_rotate = mgMath.MG_DEG_TO_RAD(DEGREE_FLOAT.D0);
				m_param[1].m_rotate = mgMath.MG_DEG_TO_RAD(DEGREE_FLOAT.D0);
				m_param[2].m_rotate = mgMath.MG_DEG_TO_RAD(DEGREE_FLOAT.D0);
				m_param[3].m_rotate = mgMath.MG_DEG_TO_RAD(DEGREE_FLOAT.D0);
			}
		}
	}

	// テクスチャ設定
	public void SetTexture(mgCTexture use_tex)
	{
	}

	public void SetPicture(mgCPicture pic)
	{
	}

	// 描画フラグチェンジ
	public void SetDrawFlag(bool f)
	{
		m_drawflag = f;
	}

	// 描画フラグゲット
	public bool IsDraw()
	{
		// Drawing needs both the draw flag and a type other than NONE.
		if (!m_drawflag)
		{
			return false;
		}

		if (m_type == STATUS_EFF.NONE)
		{
			return false;
		}

		return true;
	}

	// フェード終了
	public void FadeOff()
	{
		// With -1, Step subtracts 14 each frame. From 128 the tenth step reaches -12, which is
		// clamped to 0, and drawing then turns off.
		m_fadeflag = -1;
	}

	// 処理
	public void Step(dqCScene scene, int scene_id, int index)
	{
		UnityEngine.Vector3 pos,rot;
		CCharacter2 prot;
		float rate = 1.0f;

		// 描画フラグ確認
		if (!m_drawflag)
		{
			return;
		}

		if (m_type == STATUS_EFF.NONE)
		{
			return;
		}

		// キャラクタ取得
		prot = scene.GetCharacter(scene_id);
		if (prot == null)
		{
			return;
		}
		mgCFrame entry = prot.GetFrame();
		if (entry == null)
		{
			return;
		}

		entry.GetWorldPosition0_Old(out pos);
		rot = prot.GetRotation();

		// フェード処理
		if (m_fadeflag == 1)
		{
			// Fade-in adds 14 per Step. Once alpha passes 128 it is clamped, and the fade stops.
			m_alpha += 14.0f;
			if (m_alpha > 128)
			{
				m_alpha = 128;
				m_fadeflag = 0;
			}
		}
		else if (m_fadeflag == -1)
		{
			m_alpha -= 14.0f;
			if (m_alpha < 0)
			{
				m_alpha = 0;
				m_fadeflag = 0;
				m_drawflag = false;
			}
		}


		// 状態異常情報専用キャラクタセッティング
		if (!dq_battle.btlMainInfo.flg_badstatus[index])
		{
			dq_battle.btlMainInfo.flg_badstatus[index] = true;
			dq_battle.btlMainInfo.chr_badstatus[0].Copy(dq_battle.btlMainInfo.chr_badstatus[index] , dq_battle.btlMainInfo.stack_cmn_eff);
		}
		CCharacter2 prot_eff = dq_battle.btlMainInfo.chr_badstatus[index];

		if (prot_eff != null)
		{
			// The motion is set only when the type changes, so calling Step every frame does not
			// restart the animation.
			if (m_type != m_useType)
			{
				prot_eff.Enable();
				prot_eff.ResetMotion();

				switch (m_type)
				{
					case STATUS_EFF.POISON:		prot_eff.SetMotion("どく",MTN.NO_INT);		break;
					case STATUS_EFF.SLEEP:		prot_eff.SetMotion("ねむり",MTN.NO_INT);		break;
					case STATUS_EFF.PARALYZE:	prot_eff.SetMotion("まひ",MTN.NO_INT);		break;
					case STATUS_EFF.CONFUSE:	prot_eff.SetMotion("こんらん",MTN.NO_INT);	break;
					case STATUS_EFF.UTTORI:		prot_eff.SetMotion("うっとり",MTN.NO_INT);	break;
				}

				m_useType = m_type;
			}

			switch (m_type)
			{
				case STATUS_EFF.POISON:
					pos = prot.GetPosition();
					prot.GetEntryObjectPos(1, out pos);
					// The effect is lifted by the character's height plus its flying offset.
					pos.y += btl_ext_func.GetBtlChrHeight(scene, scene_id) + btl_ext_func.GetBtlChrFly(scene_id);
					break;
				case STATUS_EFF.SLEEP:
					pos = prot.GetPosition();
					prot.GetEntryObjectPos(1, out pos);
					pos.y += btl_ext_func.GetBtlChrHeight(scene, scene_id) + btl_ext_func.GetBtlChrFly(scene_id);
					break;
				case STATUS_EFF.PARALYZE:
					pos = prot.GetPosition();
					prot.GetEntryObjectPos(0, out pos);
					// Paralysis is scaled against scene character 0. A narrower target scales
					// down: width 5 against 10 gives 0.5. A wider target grows by a third of the
					// excess: width 40 against 10 gives 1 + 30/30 = 2.
					CCharacter2 btlcara = scene.GetCharacter(0);
					float chr_width = prot.GetWidth();
					float char2_width = btlcara.GetWidth();
					if (char2_width >= chr_width)
					{
						rate = chr_width / char2_width;
					}
					else
					{
						rate = 1.0f + ((chr_width - char2_width) / (char2_width * 3.0f));
					}
					break;
				case STATUS_EFF.CONFUSE:
					prot.GetEntryObjectPos(1, out pos);
					pos.y += btl_ext_func.GetBtlChrHeight(scene, scene_id) + btl_ext_func.GetBtlChrFly(scene_id);
					break;
				case STATUS_EFF.UTTORI:
					prot.GetEntryObjectPos(1, out pos);
					pos.y += btl_ext_func.GetBtlChrHeight(scene, scene_id) + btl_ext_func.GetBtlChrFly(scene_id);
					break;
			}
			prot_eff.SetPosition(pos);
			prot_eff.SetRotation(rot);
			prot_eff.SetScale(rate, rate, rate);
			// m_alpha in the range 0–128 maps to a character alpha of 0–1.
			prot_eff.SetCharaAlpha(m_alpha / 128.0f);

			// The animation advances by a frame-rate-based step, so its speed follows the frame
			// rate.
			float step_rate = mloop_sub.GetStepRateByFrameRate();
			prot_eff.Step(step_rate);
			prot_eff.DrawStep(1);
		}
	}

	// 描画
	public void Draw(dqCScene scene, int scene_id, int index)
	{
		// 描画フラグ確認
		if (!m_drawflag)
		{
			return;
		}

		if (m_type == STATUS_EFF.NONE)
		{
			return;
		}
		// シーンIDが無効なら描画しない
		if (scene_id < 0)
		{
			return;
		}

		// キャラクタチェック
		CCharacter2 prot = scene.GetCharacter(scene_id);
		if (prot == null)
		{
			return;
		}

		CCharacter2 prot_eff = dq_battle.btlMainInfo.chr_badstatus[index];
		if (prot_eff != null)
		{
			prot_eff.DrawDirect();
		}
	}

	// メンバ変数
	public bool						m_drawflag;			// 描画フラグ
	public sbyte						m_fadeflag;			// フェードフラグ
	public STATUS_EFF				m_type;				// タイプ
	public STATUS_EFF				m_useType;			// 使用しているタイプ
	public float					m_alpha;				// アルファー値
	/// <summary>
	/// The table holds 12 params, and InitEffectParam loops over exactly 12.
	/// </summary>
	public	STATUS_EFFECT_PARAM[]	m_param = mg_memory.NEW_TABLE<STATUS_EFFECT_PARAM>(null, 12);	// エフェクト情報

	// 初期化
	public void Initialize()
	{
		m_type = STATUS_EFF.NONE;
		m_drawflag = false;
		m_fadeflag = 0;
		m_alpha = 128;

		InitEffectParam();
	}

	// 初期化
	public void InitEffectParam()
	{
		STATUS_EFFECT_PARAM param;
		for (int i=0; i<12; i++)
		{
			param = m_param[i];
			mg_calc.mgZeroVector(out param.m_pos);
			param.m_amplitude = 1.0f;
			param.m_alpha = 128;
			param.m_sub_alpha = 0;
			param.m_angle = mgMath.MG_DEG_TO_RAD(DEGREE_FLOAT.D0);
			param.m_scale = 1.0f;
			param.m_rotate = mgMath.MG_DEG_TO_RAD(DEGREE_FLOAT.D0);
			param.m_life_count = 0;
		}
	}
}

public partial class CDQStatusEffectManager
{
	// コンストラクタ
	public CDQStatusEffectManager()
	{
		// There is one effect object per battle character slot. Slot i also uses the shared
		// bad-status character at index i.
		m_param = mg_memory.NEW_TABLE<CDQStatusEffect>(null, TARGET_COUNT);
	}

	// テクスチャ設定
	public void SetTexture(mgCTexture tex)
	{
	}

	// 絵をロードする
	public bool LoadPicture()
	{
		return true;
	}

	// 絵のロード待ち
	public bool WaitPicture()
	{
		return true;
	}
	
	// ピクチャーをセットする
	public void SetPicture()
	{
	}

	// 解放
	public void Release()
	{
		// Release resets every effect but keeps the scene-ID registrations.
		foreach (CDQStatusEffect eff in m_param)
		{
			eff.Initialize();
		}
	}

	// 情報設定
	public void SetEffectInfo(int tbl_no, STATUS_EFF effect_type)
	{
		// An out-of-range slot is ignored without error.
		if ((tbl_no < 0) || (TARGET_COUNT <= tbl_no))
		{
			return;
		}

		m_param[tbl_no].SetInfo(effect_type);
	}

	// 状態異常エフェクト設定
	public void SetStatusEffect(int tbl_no, long set_status, ACTION_SUBSTATUS_E sub_info)
	{
		STATUS_EFF eff_type = STATUS_EFF.NONE;

		// 麻痺
		if ((set_status & 0x8L) != 0)
		{
			eff_type = STATUS_EFF.PARALYZE;
		}

		// 毒
		if ((set_status & 0x600000L) != 0)
		{
			eff_type = STATUS_EFF.POISON;
		}

		// こんらん
		if ((set_status & 0x40000L) != 0)
		{
			eff_type = STATUS_EFF.CONFUSE;
		}

		// うっとり
		if ((set_status & 0x80000L) != 0)
		{
			// The uttori bit counts only with one of these three sub-statuses. Otherwise the
			// earlier choice stands.
			if ((sub_info == ACTION_SUBSTATUS_E.UTTORI) || (sub_info == ACTION_SUBSTATUS_E.UTTORI2) ||
				(sub_info == ACTION_SUBSTATUS_E.MITORERU))
			{
				eff_type = STATUS_EFF.UTTORI;
			}
		}

		// ねむり
		if ((set_status & 0x10L) != 0)
		{
			eff_type = STATUS_EFF.SLEEP;
		}

		// When no bit matches, NONE is passed, and IsDraw then returns false for that slot.
		SetEffectInfo(tbl_no, eff_type);
	}

	// 描画フラグセット
	public void SetDrawFlag(int tbl_no, bool f)
	{
		if ((tbl_no < 0) || (TARGET_COUNT <= tbl_no))
		{
			return;
		}

		m_param[tbl_no].SetDrawFlag(f);
	}

	// フェードOFF
	public void FadeOff(int tbl_no)
	{
		if ((tbl_no < 0) || (TARGET_COUNT <= tbl_no))
		{
			return;
		}

		m_param[tbl_no].FadeOff();
	}


	//==================================================
	//シーン版
	// データに情報を登録 return 0:成功 1:失敗
	public int EnterEffectInfo(int scene_id)
	{
		// 現状態を確認
		int count;
		// If the scene ID is already registered, the method returns 1 and leaves the table
		// unchanged.
		for(count=0 ; count<TARGET_COUNT ; count++)
		{
			if(m_param_scene_id[count] == scene_id)
			{
				// すでに登録済み
				return 1;
			}
		}

		// 空きを探す
		for(count=0 ; count<TARGET_COUNT ; count++)
		{
			// A negative ID marks a free slot, and the first free one is taken.
			if(m_param_scene_id[count] < 0)
			{
				// 登録
				m_param_scene_id[count] = scene_id;
				break;
			}
		}

		return 0;
	}

	// データから情報を消去
	public void DeleteEffectInfo(int scene_id)
	{
		int index = convert_scene_to_dataid(scene_id);
		if (index < 0)
		{
			return;
		}

		// 情報消去
		m_param_scene_id[index] = -1;
	}
	
	// シーンIDからデータIDを検索
	public int convert_scene_to_dataid(int scene_id)
	{
		// Negative IDs are rejected up front because free slots hold -1 and would otherwise match.
		if(scene_id < 0)
		{
			return -1;
		}

		for(int count=0 ; count<TARGET_COUNT ; count++)
		{
			if(scene_id == m_param_scene_id[count])
			{
				return count;
			}
		}

		return -1;
	}

	// 状態異常エフェクト設定
	public void SetStatusEffectScene(int scene_id, long set_status, ACTION_SUBSTATUS_E sub_info = ACTION_SUBSTATUS_E.NULL)
	{
		int tbl_no = convert_scene_to_dataid(scene_id);
		if (tbl_no < 0)
		{
			return;
		}

		SetStatusEffect(tbl_no, set_status , sub_info);
	}

	// 描画フラグセット
	public void SetDrawFlagScene(int scene_id, bool f)
	{
		int tbl_no = convert_scene_to_dataid(scene_id);
		if (tbl_no < 0)
		{
			return;
		}

		SetDrawFlag(tbl_no, f);
	}

	// フェードOFF
	public void FadeOffScene(int scene_id)
	{
		int tbl_no = convert_scene_to_dataid(scene_id);
		if (tbl_no < 0)
		{
			return;
		}

		FadeOff(tbl_no);
	}
	//==================================================


	// 処理
	public void Step(dqCScene scene)
	{
		// Every slot is stepped. Each effect checks its own flags and returns early when inactive.
		for (int i=0; i<TARGET_COUNT; i++)
		{
			m_param[i].Step(scene, m_param_scene_id[i], i);
		}
	}

	// 描画
	public void Draw(dqCScene scene, CCamera cam)
	{
		for (int i=0; i<TARGET_COUNT; i++)
		{
			if (!m_param[i].IsDraw())
			{
				continue;
			}
			m_param[i].Draw(scene, m_param_scene_id[i], i);
		}
	}

	// 初期化
	public void Initialize()
	{
		for (int i=0; i<TARGET_COUNT; i++)
		{
			m_param[i].Initialize();
			// -1 marks the slot as free for EnterEffectInfo.
			m_param_scene_id[i] = -1;
		}
	}

	// One slot per battle character (scene id).
	public const int TARGET_COUNT = dq_scene.SCN_BTL_CHARA_NUM;
	protected CDQStatusEffect[]	 m_param;
	protected int[]				 m_param_scene_id = new int[TARGET_COUNT];
}
