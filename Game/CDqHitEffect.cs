//  戦闘エフェクト ヒットエフェクト処理
//----------------------------------------------------------------
public class CDqHitEffect : CppClass
{
	/// <summary>
	/// Hit effects use a ring of 16 character slots.
	/// </summary>
	const int HIT_EFFECT_NUM = 16;

	// コンストラクタ
	public CDqHitEffect()
	{
	}

	// ヒットした
	public void SetHit(sceVu0FVECTOR spos, sceVu0FVECTOR vec, int type)
	{
		// 初回のみキャラクタをコピー
		if (!dq_battle.btlMainInfo.flg_hiteffect[m_nowEntryNo])
		{
			dq_battle.btlMainInfo.flg_hiteffect[m_nowEntryNo] = true;
			dq_battle.btlMainInfo.chr_hiteffect[0].Copy(dq_battle.btlMainInfo.chr_hiteffect[m_nowEntryNo] , dq_battle.btlMainInfo.stack_cmn_eff);
		}

		// セット
		CCharacter2 hit_prot = dq_battle.btlMainInfo.chr_hiteffect[m_nowEntryNo];
		sceVu0FVECTOR rot;
		rot.x = 0.0f;
		// SetScene must have been called first. The active camera must be a CFollowCamera, or the
		// cast throws.
		rot.y = ((CFollowCamera)m_scene.GetActiveCamera()).GetSetAngle();
		rot.z = 0.0f;
		rot.w = 0.0f;
		hit_prot.Enable();
		hit_prot.SetPosition((UnityEngine.Vector3)spos);
		hit_prot.SetRotation((UnityEngine.Vector3)rot);
		hit_prot.ResetMotion();
		hit_prot.SetMotion("ダメージ", MTN.NO_LOOP|MTN.NO_INT);
		
		// エントリーカウントを進める
		m_nowEntryNo++;

		// 最大数になったら先頭に戻す
		if (HIT_EFFECT_NUM <= m_nowEntryNo)
		{
			m_nowEntryNo = 0;
		}
	}

	// 処理
	public void Step()
	{
		CCharacter2 prot;

		// 総当たり更新
		float rate = mloop_sub.GetStepRateByFrameRate();
		for (int count=0; count<HIT_EFFECT_NUM; count++)
		{
			prot = dq_battle.btlMainInfo.chr_hiteffect[count];
			if (prot == null)
			{
				continue;
			}
			// 表示フラグをみる
			if (!prot.IsEnable())
			{
				continue;
			}
			
			// 更新
			prot.Step(rate);
			prot.DrawStep(1f);
		}
	}

	// 描画
	public void Draw()
	{
		for (int count=0; count<HIT_EFFECT_NUM; count++)
		{
			CCharacter2 prot = dq_battle.btlMainInfo.chr_hiteffect[count];
			if (prot == null)
			{
				continue;
			}
			// 表示フラグをみる
			if (!prot.IsEnable())
			{
				continue;
			}
			prot.DrawDirect();
			
			// 再生終了 
			if (prot.GetNowMotionRate() >= 1.0f)
			{
				prot.Disable();
			}
		}
	}

	// シーン情報セット
	public void SetScene(CScene scn)
	{
		m_scene = scn;
	}

	// 初期化
	public void Initialize()
	{
	}


	// メンバ変数
	public int				m_nowEntryNo;	// 次に使うエントリー番号
	public CScene		m_scene;
}
