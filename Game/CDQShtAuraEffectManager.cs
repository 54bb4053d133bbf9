/// <summary>
/// 戦闘エフェクト（ショットオーラ）
/// </summary>
/// <remarks>
/// ショットオーラのオン・オフ状態を、シーンIDを鍵に管理する。
/// </remarks>
public partial class CDQShtAuraEffectManager
{
	private static CLocalAdjustmentTable[] adjust_table =
	{
		// 死者の踏み台を地面中央に出す応急処置（拡大＋中央寄り）
		new CLocalAdjustmentTable("en094a", 0.1f, 0.0f, 0.8f, 1.3f),
	};

	private static void LocalAdjustment(string name, ref float px, ref float pz, ref float sw, ref float sh)
	{
		foreach (var tbl in adjust_table)
		{
			// A match counts only when the name occurs after the first character, since a match at
			// index 0 is skipped. Each matching entry adds to the offsets and multiplies the
			// sizes. With this entry, px gains 0.1 and the width is scaled by 0.8.
			if (name.IndexOf(tbl.name) > 0)
			{
				px = px + tbl.px;
				pz = pz + tbl.pz;
				sw = sw * tbl.sw;
				sh = sh * tbl.sh;
			}
		}
	}


	// コンストラクタ
	public CDQShtAuraEffectManager()
	{
	}

	// 初期化
	public void Initialize()
	{
		for (int i = 0; i < TARGET_COUNT; ++i)
		{
			// Initialize enables every slot, while Release disables them. Both free all scene IDs.
			m_isEnable[i] = true;
			m_sceneID[i] = -1;
		}
	}

	// 解放
	public void Release()
	{
		for (int i = 0; i < TARGET_COUNT; ++i)
		{
			m_isEnable[i] = false;
			m_sceneID[i] = -1;
		}
	}

	// オン/オフを指定
	public void SetEnable(int scene_id, bool isEnable)
	{
		// Enabling reuses the character's slot or takes the first free one. Disabling only looks
		// up an existing slot and frees it. A full table or an unknown ID yields -1, and the call
		// is ignored.
		int index = (isEnable) ? GetIndex(scene_id) : SearchIndex(scene_id);
		
		if (index != -1)
		{
			m_sceneID[index] = (isEnable) ? scene_id : -1;
			m_isEnable[index] = isEnable;
		}
	}

	// シーンＩＤから登録済みのインデックスを検索
	protected int SearchIndex(int scene_id)
	{
		// 現状態を確認
		for (int i = 0; i < TARGET_COUNT; ++i)
		{
			if (m_sceneID[i] == scene_id)
			{
				// すでに登録済み
				return i;
			}
		}
		return -1;
	}

	// シーンＩＤから情報を管理するインデックスを取得
	protected int GetIndex(int scene_id)
	{
		int free_index = -1, index = -1;

		// 現状態を確認
		for (int i = 0; i < TARGET_COUNT; ++i)
		{
			// The first free slot is remembered while the search continues. An existing
			// registration is preferred over the free slot.
			if (free_index == -1 && m_sceneID[i] == -1)
			{
				// 空きを見つけたらとっておく
				free_index = i;
			}
			else if (m_sceneID[i] == scene_id)
			{
				// すでに登録済み
				index = i;
				break;
			}
		}

		return (index == -1) ? free_index : index;
	}

	// 処理
	public void Step(dqCScene scene)
	{
		UnityEngine.Vector3 pos, rot;
		float alpha;
		CCharacter2 chr, eff;

		CCharacter2 btlcara = scene.GetCharacter(0);
		// The aura is sized relative to scene character 0.
		float my_chr_w = btlcara.GetWidth();
		float my_chr_h = btlcara.GetHeight();

		// 更新
		for (int i = 0; i < TARGET_COUNT; ++i)
		{
			if (m_sceneID[i] == -1 || !m_isEnable[i])
			{
				continue;
			}
			// キャラクタから情報取得
			chr = scene.GetCharacter(m_sceneID[i]);
			if (chr == null)
			{
				continue;
			}

			if (chr.GetDrawOffFlag() != 0)
			{
				continue;
			}

			rot = chr.GetRotation();
			pos = chr.GetPosition();
			alpha = chr.GetCharaAlpha();

			// オーラの位置を下半身に合わせる。
			chr.GetEntryObjectPos(0, out pos);

			// 大きさ調整
			float wid = chr.GetWidth();
			float hei = chr.GetHeight();
			// A character twice as wide as character 0 (20 against 10) gives aw 2.
			float aw = wid / my_chr_w;
			float ah = hei / my_chr_h;

			// For a 30 by 30 character, the height scale is replaced by the width scale.
			if (wid == hei && wid == 30.0f)
			{
				// ストロングアイアンダンサー	EN133b
				ah = aw;
			}

			if (!dq_battle.btlMainInfo.flg_shtaura[i])
			{
				dq_battle.btlMainInfo.flg_shtaura[i] = true;
				// Copy runs once per slot, in the same way as for the bad-status characters.
				dq_battle.btlMainInfo.chr_shtaura[0].Copy(dq_battle.btlMainInfo.chr_shtaura[i], dq_battle.btlMainInfo.stack_cmn_eff);
			}
			CCharacter2 shtaura_chr = dq_battle.btlMainInfo.chr_shtaura[i];

			// 局所調整
			LocalAdjustment(chr.unityCharacter.filepath, ref pos.x, ref pos.z, ref aw, ref ah);

			// パラメータ適用
			eff = shtaura_chr;
			eff.SetPosition(pos);
			eff.SetRotation(rot);
			// Depth uses the width scale, so only the height can stretch on its own.
			eff.SetScale(aw, ah, aw);
			eff.SetCharaAlpha(alpha);
			eff.SetScnType(SCN_TYPE.EFFECT);

			float step_rate = mloop_sub.GetStepRateByFrameRate();
			eff.Step(step_rate);
			eff.DrawStep(1);
		}
	}

	// 描画
	public void Draw(dqCScene scene, CCamera cam)
	{
		for (int i = 0; i < TARGET_COUNT; ++i)
		{
			if (m_sceneID[i] == -1 || !m_isEnable[i])
			{
				continue;
			}

			CCharacter2 chr = scene.GetCharacter(m_sceneID[i]);
			if (chr == null)
			{
				continue;
			}

			if (chr.GetDrawOffFlag() != 0)
			{
				continue;
			}

			// Draw repeats Step's slot and character checks, so only auras that were updated are
			// drawn.
			CCharacter2 shtaura_chr = dq_battle.btlMainInfo.chr_shtaura[i];
			if (shtaura_chr != null)
			{
				shtaura_chr.DrawDirect();
			}
		}
	}

	// シーンＩＤをキーに各キャラクタ単位で管理する情報
	public const int TARGET_COUNT = dq_scene.SCN_BTL_CHARA_NUM;
	protected bool[]	m_isEnable	= new bool[TARGET_COUNT];
	protected int[]		m_sceneID	= new int[TARGET_COUNT];

	// ローカル調整パラメータ
	private class CLocalAdjustmentTable
	{
		public string name;
		public float px;
		public float pz;
		public float sw;
		public float sh;

		public CLocalAdjustmentTable(string n, float x, float z, float w, float h)
		{
			name = n;
			px = x;
			pz = z;
			sw = w;
			sh = h;
		}
	}
}
