	//
	public static class dq_draw
	{
		/// <summary>
		/// The flags are distinct powers of two, so they can be OR'd into one mask.
		/// </summary>
		public const int CHRLIGHT_BINT = 1;
		public const int CHRLIGHT_OFF = 2;
		public const int CHRLIGHT_AVOID = 4;

		// ---------------------------------------------
		// 別軸で表示管理
		// ---------------------------------------------
		private static sbyte gMainMessageDrawMode; // 明示的メッセージ表示指定

		// ---------------------------------------------
		// 雑魚スクリーンモディファイアー
		// ---------------------------------------------
		public static CScrnEffect enc_screen_info = new CScrnEffect();

		// ---------------------------------------------
		// キャラライト定義
		// ---------------------------------------------
		private struct CHARA_LIGHT_CONTROL_INFO
		{
			/// <summary>
			/// Each entry pairs an id with an RGBA offset; main_sub_drawchara reads only entry 0's
			/// first three components.
			/// </summary>
			public int m_id;
			public UnityEngine.Vector4 m_ambient;
			public CHARA_LIGHT_CONTROL_INFO(int i, UnityEngine.Vector4 c)
			{
				m_id = i;
				m_ambient = c;
			}
		}

		// キャラテーブル
		private static CHARA_LIGHT_CONTROL_INFO[] table_chara_light_control = new CHARA_LIGHT_CONTROL_INFO[]
		{
			new CHARA_LIGHT_CONTROL_INFO(1,new UnityEngine.Vector4(200.0f,-20.0f,-98.0f,128.0f)),
			new CHARA_LIGHT_CONTROL_INFO(0,new UnityEngine.Vector4(0.0f,0.0f,0.0f,0.0f))
		};

		// キャラ描画情報

		// プレイヤー情報
		private struct CHARA_LIGHT_INFO
		{
			/// <summary>
			/// SetCharaLightCtrl sets this to 16, and main_sub_stepchara lowers it by 1 per frame
			/// to 0; divided by 16, it gives the blend factor, from 1.0 down to 0.
			/// </summary>
			public float m_poison; // 常時発光パターン切り替え用
			/// <summary>
			/// Counts up each frame and wraps to 0 after passing 60, so it cycles through 61
			/// values.
			/// </summary>
			public int cnt;
		};
		/// <summary>
		/// Eight slots, indexed 0 to 7; slot 7 is shared by ship control and by character slot 32.
		/// </summary>
		private static CHARA_LIGHT_INFO[] chara_light_info = new CHARA_LIGHT_INFO[8];

		// プレイヤー透過情報
		private struct CHARA_ALPFADE_INFO // alpha=(-(zt - pattern)/(f-n))*(far - NEAR)	
		{
			public float far;
			public float near;
			public float vanish;
			public float min_alp;
			public float max_alp;
		}

		//--------------------------------------------------
		// SNSキャラライト操作
		public static void SetCharaLightCtrl(int id, int ctrl_id)
		{
			// Rejects ids outside 0 to 7, the bounds of chara_light_info.
			if (id < 0 || 7 < id)
			{
				return;
			}
			// In ship control, every request is sent to slot 7, which main_sub_drawchara reads
			// when it draws slot 32.
			if (ship_ctrl2.IsShipCtrl_2())
			{
				id = 7;
			}
			// Only ctrl_id 0 changes anything; it restarts the 16-frame fade at full strength.
			if (ctrl_id == 0) // 点滅１
			{
				chara_light_info[id].m_poison = 16;
			}
		}

		// プレイヤー描画系



		//比較テーブル
		private static int[] cofiin_id = new int[] { 7, 190, 191 };

		// ---------------------------
		// メイン画面
		// ---------------------------

		// --------------------
		// シーン描画
		// --------------------

		public static void dqMainDraw(dqCScene scene)
		{
			// Returns before any work when the curtain-off bit is set, so main_sub_stepchara is
			// also skipped and light flashes stop counting down.
			if (dq_main.GetMainDrawInfo().CheckBit((uint)MAIN_DRAW_BIT.MAIN_DRAW_FLAG_BIT_CURTON_OFF)) return;

			// 演出取得
			MAIN_DRAW_INFO md = dq_main.GetMainDrawInfo();

			// マネージャー取得 
			mgCDrawManager dmng = mglib.mgGetDrawManager();

			// background情報
			float time = scene.GetTime();
			// Map info is refreshed from scene time before GetActiveMap is queried below.
			scene.UpDateMapInfo(time);

			// サウンド情報
			CCameraControl pcam = scene.GetActiveCamera();
			// With no active camera, sndSetMicPos is not called this frame.
			if (pcam)
			{
				UnityEngine.Vector3 camp = pcam.GetPos();
				UnityEngine.Vector3 cmad = pcam.GetDir();
				// SND. Mic/3Dマイク情報
				snd_mngr.sndSetMicPos(camp, cmad);
			}

			// だけどやること同じなので共通。
			CMap[] pmap = new CMap[28];
			// GetActiveMap fills at most 28 entries and returns the count; every loop below stops
			// at umap, not at the array length.
			int umap = scene.GetActiveMap(pmap, 28);
			// やること同じなので共通
			bool fieldflag = dq_fieldmap.IsFieldLoadBG();

			// If there is no control character, PreDraw gets the origin.
			UnityEngine.Vector3 ppos = UnityEngine.Vector3.zero;
			CCharacter pplayer = scene.GetControlChara();
			if (pplayer)
			{
				ppos = pplayer.GetPosition();
			}
			//--------------------------------------------------
			//--------------------------------------------------
			if (md.CheckBit((uint)MAIN_DRAW_BIT.MAIN_DRAW_FLAG_BIT_MAP_FORCE_OFF) == false)
			{
				field_sub.DrawFieldBackGroundMap(scene);  // もしあれば背景描画

				// 景色・地形描画
				dq_fieldmap.dqHorizonDraw(scene);
				// In ship control the sky always gets 1 as its first argument; otherwise it gets 1
				// only when the field background is loaded.
				if (ship_ctrl2.IsShipCtrl_2())
				{
					scene.DrawSky(1, -1, null, 1.0f);
				}
				else
				{
					int dr_fl;
					dr_fl = 0;
					if (fieldflag == true) dr_fl = 1;
					scene.DrawSky(dr_fl, -1, null, 1.0f);
				}

				// PreDraw runs for every active map even on the field path, where dqFieldMapDraw
				// takes the place of the per-map Draw.
				for (int i = 0; i < umap; i++)
				{
					pmap[i].PreDraw(ppos);
				}

				if (fieldflag == true)
				{
					dq_fieldmap.dqFieldMapDraw(scene);
				}
				else
				{
					for (int i = 0; i < umap; i++)
					{
						pmap[i].Draw();
					}
				}

				ship_ctrl2.ShipViewDrawSea_2(scene);
				worldview_2.BirdViewDrawSea_2(scene);

				// The torch pre-pass is gated the same way as DrawTorchFire further down:
				// characters on and a torch held.
				if (md.CheckBit((uint)MAIN_DRAW_BIT.MAIN_DRAW_FLAG_BIT_CHARA_FORCE_OFF) == false)
				{
					if (dq_ctrl.HaveTorch() == true)
					{
						dq_ctrl.PreDrawTorchFire(scene);
					}
				}


				// マップ抜けチェック
				mgLightInfo lgtsave;
				// Pushes a freshly built mgLightInfo and then pops with the returned saved state,
				// so the lighting afterwards is the state that was saved by the push.
				mgLightInfo setup = new mgLightInfo();
				lgtsave = dmng.PushLightInfo(ref setup, true);
				dmng.PopLightInfo(lgtsave);

				// 船ショートカット
				field_sub.DrawMapPlaceShip();

				// 宝箱描画
				field_sub.FieldTreasureDraw(scene);

				// スクエアマーク
				worldview_2.BirdLiftOnMark(scene);
			}
			//--------------------------------------------------
			// キャラ描画
			dqDrawChara(scene);
			//
			// キャラ描画パート２
			if (md.CheckBit((uint)MAIN_DRAW_BIT.MAIN_DRAW_FLAG_BIT_CHARA_FORCE_OFF) == false)
			{
				// もう１回サブキャラ
				dqDrawSubChara(scene, 2);
				// もう１回プレイヤー描画
				dqDrawMainChara(scene, 2);
			}
			// wrldview 雲
			worldview_2.DrawAirEffect();

			// キャラ追加エフェクト描画
			dqDrawCharaEffect(scene);

			// With the map enabled, BirdViewDrawWind_2 runs here and again at the end of the
			// method.
			if (!md.CheckBit((uint)MAIN_DRAW_BIT.MAIN_DRAW_FLAG_BIT_MAP_FORCE_OFF))
			{
				// 旅立ち時描画
				dq_main.GetDqFootEffect().Draw();

				// 小船観察ビュー
				worldview_2.BirdViewDrawWind_2(scene);
			}

			if (md.CheckBit((uint)MAIN_DRAW_BIT.MAIN_DRAW_FLAG_BIT_CHARA_FORCE_OFF) == false)
			{
				if (dq_ctrl.HaveTorch() == true)
				{
					dq_ctrl.DrawTorchFire(scene);
				}
			}

			// キャラカウント
			main_sub_stepchara();

			// シーン天候１
			scene.DrawWeather();

			// RefractionEffect描画
			dqDrawRefraction(scene);

			//各END配置Obj描画
			ScriptFunc.EdEventDraw();

			//flag 8 : 発見事項
			dq_evboot.FindItemStep(scene);
			// FindItemStep advances the state before FindItemDraw draws it.
			dq_evboot.FindItemDraw(scene);

			// AFTER_SCRN_EFECT characters are drawn after the weather and event objects but before
			// the encounter screen effect.
			dqDrawCharaAfterScreenEffect(scene);

			// 雑魚スクリーンモディファイアー
			enc_screen_info.Draw();

			// 小船観察ビュー
			worldview_2.BirdViewDrawWind_2(scene);
		}

		//--------------------------------------------------
		// 壁抜け判定用に描画してからSky抜きにバックをクリア
		public static void dqMainWakeupCollision(dqCScene scene)
		{
			// Repeats dqMainDraw's map sequence (background, PreDraw, field or per-map Draw) and
			// treasure, without sky, horizon, characters or effects.
			scene.UpDateMapInfo(scene.GetTime());
			bool fieldflag = dq_fieldmap.IsFieldLoadBG();

			// だけどやること同じなので共通。
			CMap[] pmap = new CMap[28];
			// The same 28-entry limit as in dqMainDraw applies.
			int umap = scene.GetActiveMap(pmap, 28);

			UnityEngine.Vector3 ppos = UnityEngine.Vector3.zero;
			CCharacter pplayer = scene.GetControlChara();
			if (pplayer)
			{
				ppos = pplayer.GetPosition();
			}
			//--------------------------------------------------
			//--------------------------------------------------
			field_sub.DrawFieldBackGroundMap(scene);

			for (int i = 0; i < umap; i++)
			{
				pmap[i].PreDraw(ppos);
			}

			if (fieldflag == true)
			{
				dq_fieldmap.dqFieldMapDraw(scene);
			}
			else
			{
				for (int i = 0; i < umap; i++)
				{
					pmap[i].Draw();
				}
			}
			// 宝箱描画
			field_sub.FieldTreasureDraw(scene);
		}

		//--------------------------------------------------

		// 最も基本的なキャラ描画
		public static void dqDrawChara(dqCScene scene)
		{
			// Order of the pass: shadows first, then party, sub characters, ship guide, light
			// check and player, all with alpha_check 1; dqMainDraw then repeats the sub and main
			// passes with 2.
			if (dq_main.GetMainDrawInfo().CheckBit((uint)MAIN_DRAW_BIT.MAIN_DRAW_FLAG_BIT_CHARA_FORCE_OFF)) return;

			// 演出取得
			MAIN_DRAW_INFO md = dq_main.GetMainDrawInfo();
			// マネージャー取得 
			mgCDrawManager dmng = mglib.mgGetDrawManager();

			// プレイヤー
			CCharacter2 pplayer = scene.GetControlChara();
			// ビュー
			CCameraControl pmcam = scene.GetActiveCamera();
			UnityEngine.Vector3 pmpos = UnityEngine.Vector3.zero;
			float viewgap = 0.0f;

			if (pmcam)
			{
				pmpos = pmcam.GetPos();
				UnityEngine.Vector3 pmref = pmcam.GetRef();
				viewgap = pmref.y - pmpos.y;
			}

			// とりあえず影描画
			if (md.CheckBit((uint)MAIN_DRAW_BIT.MAIN_DRAW_FLAG_BIT_SHADOW_FORCE_OFF) == false)
			{
				// Slots 96 to 127 of type BEFORE_CHARASHADOW are drawn here, in mode 2, before any
				// other character; dqDrawSubChara skips them.
				for (int i = 96; i < 128; ++i)
				{
					if (scene.IsActive(SCNID.CHARA, i) == false) continue;
					if (scene.GetType(SCNID.CHARA, i) == SCN_TYPE.BEFORE_CHARASHADOW)
					{
						scene.DrawChara(i, 2, 0);
					}
				}
			}

			// パーティー表示
			partytalk.DrawPartyChara(scene);


			// サブ
			dqDrawSubChara(scene, 1);

			// 船案内
			worldview_2.WorldPlaceShipDraw();

			// 明るさチェック
			check_mainchara_light(scene);

			// プレイヤー描画
			dqDrawMainChara(scene, 1);
		}
		//--------------------
		// 変形キャラクター等
		//--------------------
		//--------------------
		// 特別なキャラの描画

		// サブキャラ(npc含む)の描画
		// alpha_check: 半透明かのフラグ

		private static void dqDrawSubChara(dqCScene scene, int alpha_check)
		{
			// This pass is gated by the shadow-off bit, not the chara-off bit, so it skips every
			// sub character whenever shadows are forced off.
			if (dq_main.GetMainDrawInfo().CheckBit((uint)MAIN_DRAW_BIT.MAIN_DRAW_FLAG_BIT_SHADOW_FORCE_OFF)) return;

			// Effect types and shadow-only slots are left out here; dqDrawCharaEffect draws the
			// EFFECT and EFFECT_SHADOW ones.
			for (int i = 64; i < 96; ++i)
			{
				if (scene.IsActive(SCNID.CHARA, i) == false) continue;
				SCN_TYPE eft = scene.GetType(SCNID.CHARA, i);

				if (eft == SCN_TYPE.EFFECT || eft == SCN_TYPE.EFFECT_REFRECT || eft == SCN_TYPE.EFFECT_SHADOW)
				{
					continue;
				}
				if ((scene.GetStatus(SCNID.CHARA, i) & SCN_ST.SHADOW_ONLY) != 0)
				{
					continue;
				}

				scene.DrawChara(i, 1, alpha_check);
			}

			// AFTER_SCRN_EFECT slots are drawn later by dqDrawCharaAfterScreenEffect, and
			// BEFORE_CHARASHADOW slots were already drawn in dqDrawChara.
			for (int i = 96; i < 128; ++i)
			{
				if (scene.IsActive(SCNID.CHARA, i) == false) continue;
				SCN_TYPE eft = scene.GetType(SCNID.CHARA, i);

				if (eft == SCN_TYPE.EFFECT || eft == SCN_TYPE.EFFECT_REFRECT || eft == SCN_TYPE.EFFECT_SHADOW
					|| eft == SCN_TYPE.AFTER_SCRN_EFECT || eft == SCN_TYPE.BEFORE_CHARASHADOW)
				{
					continue;
				}
				if ((scene.GetStatus(SCNID.CHARA, i) & SCN_ST.SHADOW_ONLY) != 0)
				{
					continue;
				}

				scene.DrawChara(i, 1, alpha_check);
			}
			// Slots 32 to 39 go through DrawCharaDQ in NRL mode and have no shadow-only check.
			for (int i = 32; i < 40; ++i)
			{
				if (scene.IsActive(SCNID.CHARA, i) == false) continue;
				SCN_TYPE eft = scene.GetType(SCNID.CHARA, i);

				if (eft == SCN_TYPE.EFFECT || eft == SCN_TYPE.EFFECT_REFRECT)
				{
					continue;
				}

				scene.DrawCharaDQ(i, dqCScene.DQSCN_CHRDRAW.DQSCN_CHRDRAW_NRL, 1, alpha_check);
			}

			// イベント
			for (int i = 40; i < 56; i++)
			{
				// Event slots 40 to 55 skip only EFFECT type; dqDrawCharaEffect draws those.
				if (scene.IsActive(SCNID.CHARA, i) == false) continue;
				SCN_TYPE eft = scene.GetType(SCNID.CHARA, i);

				if (eft == SCN_TYPE.EFFECT)
				{
					continue;
				}

				scene.DrawChara(i, 1, alpha_check);
			}
			//後枠画あり
			for (int i = 160; i < 192; i++)
			{
				// Slots 160 to 191 are drawn whenever they are active, without any type or status
				// filter.
				if (scene.IsActive(SCNID.CHARA, i) == false) continue;
				scene.DrawChara(i, 1, alpha_check);
			}
		}

		// メインキャラ(プレイヤー)の描画
		// alpha_check: 半透明かのフラグ
		private static void dqDrawMainChara(dqCScene scene, int alpha_check)
		{
			// In event mode the distance fade is off; the event_ex_flag can still hide the player
			// when the camera is close.
			bool gap_check_mode = true; // 透明にする検査をするかのフラグ
			bool event_ex_flag = false; // イベント中も透明追加
			if (dq_main.GetMainCtrlMode() == CM.CM_EVENT)
			{
				gap_check_mode = false;
				if (dq_mainchara.GetMainCharaDrawAttrSet(0) != 0)
				{
					event_ex_flag = true; // イベント中も透明追加
				}
			}


			bool flgGhost = false;
			{
				// check_kanoke_draw decides whether dead members 0 to 3 are shown through the
				// cofiin_id slots and their attached slots 8 to 19 are hidden.
				flgGhost = check_kanoke_draw();
			}



			CCameraControl pmcam = scene.GetActiveCamera();
			UnityEngine.Vector3 pmpos = UnityEngine.Vector3.zero;
			if (pmcam)
			{
				pmpos = pmcam.GetPos();
			}

			//Debug ゴーストフラグ確保
			CUserData clSaveHeader = dq_main.SaveData.UserData;

			// The ambient is saved before each DrawCharaDQ call and restored after it, so changes
			// made while drawing don't carry over to later draws.
			UnityEngine.Color hero_ambient;

			bool bDrw;

			int ghostNum = 0;
			//仲間キャラ表示処理
			for (int i = 0; i < 20; i++)
			{
				// Slots 0 to 7 are characters and slots 8 to 19 are attached to 0 to 3; since 0 to
				// 7 come first, a parent's alpha is already set when its attached slots read it.
				if (scene.IsActive(SCNID.CHARA, i) == false) continue;
				CCharacter2 chr = scene.GetCharacter(i);
				if (!chr) continue;

				if (i < 8)
				{
					if ((scene.GetStatus(SCNID.CHARA, i) & SCN_ST.SHADOW_ONLY) != 0)
					{
						continue;
					}

					// A control character is always drawn directly, even when it is dead in ghost
					// mode.
					if (i == scene.GetControlCharaID())
					{
						UnityEngine.Vector3 charaPos = chr.GetPosition();
						UnityEngine.Vector3 gapPos = charaPos;
						// gapRange is mgDistLinePoint's result for the camera against the segment
						// from the feet to 25 units above them.
						gapPos.y = gapPos.y + 25.0f;
						UnityEngine.Vector3 nearPos;
						float gapRange;
						float c_far = 20.0f; // 近め
						float c_vanish = 22.0f; // 完全透明
						float c_near = 15.0f;
						gapRange = mg_calc.mgDistLinePoint(pmpos, charaPos, gapPos, out nearPos);
						// 騎乗中は表示方法を変える
						if (ride_obj.IsRideMode())
						{
							c_far = 40.0f;
							c_vanish = 47.0f;
							c_near = 25.0f;
						}
						// c_gap is the width of the fade band: 2 normally, 7 when riding.
						float c_gap = c_vanish - c_far;
						float alpha = 1.0f;
						// Worked example, not riding: a gapRange of 21 gives 0.3 + 0.7 * (21 - 20)
						// / 2 = 0.65; above 22 it gives 1.0, below 20 it gives 0.3, and below 15
						// it gives 0.
						if (gap_check_mode == true)
						{
							if (c_vanish < gapRange)
							{

								alpha = 1.0f;

							}
							else if (gapRange < c_far)
							{

								alpha = 0.3f;

							}
							else
							{
								alpha = 0.3f + (0.7f * (gapRange - c_far) / c_gap);
							}

							if (alpha < 0.3f) alpha = 0.3f;

							// 操作キャラの表示近ブランチ条件
							if (gapRange < c_near && ride_obj.IsRideMode() == false)
							{
								alpha = 0.0f;
							}
						}

						// 鳥瞰ビュー中は常時表示。
						if (worldview_2.IsBird_2() == true)
						{
							// Bird view overrides the distance fade, but the event check below
							// comes later and can still set alpha to 0.
							alpha = 1.0f;
						}
						// イベント中も透明
						if (event_ex_flag == true && gapRange < c_far
							&& ride_obj.IsRideMode() == false)
						{
							// The event cut uses c_far (20, or 40 when riding) and never applies
							// while riding.
							alpha = 0.0f;
						}

						// The alpha is stored on the character, where the attached slots 8 to 19
						// read it through GetCharaAlpha.
						chr.SetCharaAlpha(alpha);

						// Control slots 4 to 7 use DrawChara in mode 0; slots 0 to 3 use
						// DrawCharaDQ in NRL mode.
						if (4 <= i)
						{
							bDrw = scene.DrawChara(i, 0, alpha_check);
						}
						else
						{
							hero_ambient = mglib.mgGetAmbient();
							bDrw = scene.DrawCharaDQ(i, dqCScene.DQSCN_CHRDRAW.DQSCN_CHRDRAW_NRL, 0, alpha_check);
							mglib.mgSetAmbient(hero_ambient);
						}
					}
					else if (i < 4)
					{
						// A dead member 0 to 3 is drawn through slot cofiin_id[ghostNum] (7, 190,
						// 191), placed at the member's position and active only for this draw;
						// ghostNum stops at 2, so a fourth one reuses 191.
						if ((flgGhost == true) && (clSaveHeader.GetHpNowEasy(i) < 1))
						{
							scene.CopyCharaPosition(cofiin_id[ghostNum], i);
							scene.SetActive(SCNID.CHARA, cofiin_id[ghostNum]);
							scene.DrawChara(cofiin_id[ghostNum], 1, alpha_check);
							scene.ResetActive(SCNID.CHARA, cofiin_id[ghostNum]);

							if (ghostNum < 2)
							{
								ghostNum++;
							}
						}
						else
						{
							hero_ambient = mglib.mgGetAmbient();
							bDrw = scene.DrawCharaDQ(i, dqCScene.DQSCN_CHRDRAW.DQSCN_CHRDRAW_NRL, 0, alpha_check);
							mglib.mgSetAmbient(hero_ambient);
						}
					}
					else
					{
						// Non-control slots 4 to 7 are drawn in mode 1 without ghost handling.
						scene.DrawChara(i, 1, alpha_check);
					}
				}
				else
				{
					//仲間表示処理
					int c_id = (i - 8) / 3;

					// (i - 8) / 3 maps slots 8-10 to 0, 11-13 to 1, 14-16 to 2 and 17-19 to 3,
					// matching SetCharaMapColLight's 8 + chara_id * 3 + ex_id.
					if ((flgGhost == true) && (clSaveHeader.GetHpNowEasy(c_id) < 1))
					{
						continue;
					}

					if ((scene.GetStatus(SCNID.CHARA, c_id) & SCN_ST.SHADOW_ONLY) != 0)
					{
						continue;
					}
					// 親が存在しなければ表示しない
					CCharacter2 cchr = scene.GetCharacter(c_id);
					if (!cchr) continue;
					if (scene.IsActive(SCNID.CHARA, c_id) == false) continue;
					// 親に連動
					float alp = cchr.GetCharaAlpha() * cchr.GetFadeAlpha();
					// A child's alpha is its parent's alpha times the parent's fade alpha; for
					// example, 0.65 * 0.5 gives 0.325.
					chr.SetCharaAlpha(alp);

					scene.DrawChara(i, 1, alpha_check);
				}
			}
		}

		// キャラクターエフェクトの描画
		private static void dqDrawCharaEffect(dqCScene scene)
		{
			// Effects are drawn after both character passes, so they come out on top of the
			// characters.
			if (dq_main.GetMainDrawInfo().CheckBit((uint)MAIN_DRAW_BIT.MAIN_DRAW_FLAG_BIT_CHARA_FORCE_OFF)) return;

			mgCDrawManager dmng = mglib.mgGetDrawManager();

			// EFFECT and EFFECT_SHADOW slots in 64 to 127 are drawn in mode 2 only while shadows
			// are enabled.
			if (dq_main.GetMainDrawInfo().CheckBit((uint)MAIN_DRAW_BIT.MAIN_DRAW_FLAG_BIT_SHADOW_FORCE_OFF) == false)
			{
				for (int i = 64; i < 96; ++i)
				{
					if (scene.IsActive(SCNID.CHARA, i) == false) continue;
					if ((scene.GetStatus(SCNID.CHARA, i) & SCN_ST.SHADOW_ONLY) != 0)
					{
						continue;
					}

					SCN_TYPE eft = scene.GetType(SCNID.CHARA, i);
					if (eft == SCN_TYPE.EFFECT || eft == SCN_TYPE.EFFECT_SHADOW)
					{
						scene.DrawChara(i, 2, 0);
					}
				}
				for (int i = 96; i < 128; ++i)
				{
					if (scene.IsActive(SCNID.CHARA, i) == false) continue;
					if ((scene.GetStatus(SCNID.CHARA, i) & SCN_ST.SHADOW_ONLY) != 0)
					{
						continue;
					}

					SCN_TYPE eft = scene.GetType(SCNID.CHARA, i);
					if (eft == SCN_TYPE.EFFECT || eft == SCN_TYPE.EFFECT_SHADOW)
					{
						scene.DrawChara(i, 2, 0);
					}
				}
			}

			//エフェクト
			for (int i = 32; i < 40; ++i)
			{
				// Only EFFECT-type slots 32 to 39 are drawn here; other types were drawn in
				// dqDrawSubChara.
				if (scene.IsActive(SCNID.CHARA, i) == false) continue;

				SCN_TYPE eft = scene.GetType(SCNID.CHARA, i);
				if (eft != SCN_TYPE.EFFECT) continue;

				scene.DrawChara(i, 1, 0);
			}
			//イベントエフェクト
			for (int i = 40; i < 56; i++)
			{
				if (scene.IsActive(SCNID.CHARA, i) == false) continue;
				// Event effects with the SHADOW_OFF status are left out here.
				if ((scene.GetStatus(SCNID.CHARA, i) & SCN_ST.SHADOW_OFF) != 0)
				{
					continue;
				}

				SCN_TYPE eft = scene.GetType(SCNID.CHARA, i);
				if (eft != SCN_TYPE.EFFECT) continue;

				scene.DrawChara(i, 1, 0);
			}
			//旅立ちカーテン描画
			if (scene.IsActive(SCNID.CHARA, 56))
			{
				// Slot 56 bypasses DrawChara: it is stepped with 1.0 and then drawn directly.
				CCharacter2 p2chr = scene.GetCharacter(56);
				if (p2chr)
				{
					p2chr.DrawStep(1.0f);
					p2chr.DrawDirect();
				}
			}
		}

		//終了後に表示する
		private static void dqDrawCharaAfterScreenEffect(dqCScene scene)
		{
			// Draws only the AFTER_SCRN_EFECT slots that dqDrawSubChara held back.
			if (!scene) return;

			for (int i = 96; i < 128; ++i)
			{
				if (scene.IsActive(SCNID.CHARA, i) == false) continue;

				SCN_TYPE eft = scene.GetType(SCNID.CHARA, i);
				if (eft != SCN_TYPE.AFTER_SCRN_EFECT) continue;

				scene.DrawChara(i, 1, 0);
			}
		}

		//--------------------------------------------------
		private static void dqDrawRefraction(dqCScene scene)
		{

		}

		/// <summary>
		/// Clamps to 0 to 255; for example, 300 gives 255 and -5 gives 0, while NaN fails both
		/// tests and is returned as it is.
		/// </summary>
		public static float check_rgba_limmit_ctrl(float f)
		{
			if (f < 0.0f) return 0.0f;
			if (255.0f < f) return 255.0f;
			return f;
		}

		public static int main_sub_drawchara(dqCScene.SCENE_DRAWFUNC_ARG arg)
		{
			// Slots 0 to 3 get the flash only in pad control mode; slot 32 always uses slot 7; all
			// other ids pass unchanged.
			if (arg.chara_id < 4 && dq_main.GetMainCtrlMode() == CM.CM_PAD)
			{
				// Worked example: with m_poison at 12, fa = 0.75, so red gets +150, green -15 and
				// blue -73.5, each clamped to 0 to 255.
				float fa = chara_light_info[arg.chara_id].m_poison / 16;

				arg.light_info.ambient[0] = check_rgba_limmit_ctrl(arg.light_info.ambient[0] + table_chara_light_control[0].m_ambient[0] * fa);
				arg.light_info.ambient[1] = check_rgba_limmit_ctrl(arg.light_info.ambient[1] + table_chara_light_control[0].m_ambient[1] * fa);
				arg.light_info.ambient[2] = check_rgba_limmit_ctrl(arg.light_info.ambient[2] + table_chara_light_control[0].m_ambient[2] * fa);
				// Alpha is fixed at 128, whatever fa is.
				arg.light_info.ambient[3] = 128.0f;

				if (arg.chara)
				{
					arg.chara.SetAmbientBlend(fa);
				}
			}
			else if (arg.chara_id == 32)
			{
				float fa = chara_light_info[7].m_poison / 16;

				arg.light_info.ambient[0] = check_rgba_limmit_ctrl(arg.light_info.ambient[0] + table_chara_light_control[0].m_ambient[0] * fa);
				arg.light_info.ambient[1] = check_rgba_limmit_ctrl(arg.light_info.ambient[1] + table_chara_light_control[0].m_ambient[1] * fa);
				arg.light_info.ambient[2] = check_rgba_limmit_ctrl(arg.light_info.ambient[2] + table_chara_light_control[0].m_ambient[2] * fa);
				arg.light_info.ambient[3] = 128.0f;

				if (arg.chara)
				{
					arg.chara.SetAmbientBlend(fa);
				}
			}

			// Always returns 0.
			return 0;
		}


		/// <summary>
		/// Runs once per dqMainDraw, so a flash set to 16 reaches 0 after 16 frames.
		/// </summary>
		private static void main_sub_stepchara()
		{
			for (int i = 0; i < 8; ++i)
			{
				if (chara_light_info[i].m_poison > 0)
				{
					chara_light_info[i].m_poison--;
				}
				chara_light_info[i].cnt++;
				if (chara_light_info[i].cnt > 60)
				{
					chara_light_info[i].cnt = 0;
				}
			}
		}

		//



		public static void SetCharaMapColLight(CScene scene, int chara_id, int chng_li_no, bool bInt)
		{
			// For ids 0 to 3, the three attached slots get the same light as well; for example, id
			// 2 also updates 14, 15 and 16.
			scene.SetMapCharaLighting(chara_id, chng_li_no, bInt);

			if (chara_id < 4)
			{
				for (int ex_id = 0; ex_id < 3; ex_id++)
				{
					scene.SetMapCharaLighting(8 + chara_id * 3 + ex_id, chng_li_no, bInt);
				}
			}
		}

		public static void ResetCharaMapColLight(CScene scene, int chng_li_no)
		{
			// Sets characters 0 to 3 and their attached slots to the given light with bInt false.
			for (int i = 0; i < 4; ++i)
			{
				SetCharaMapColLight(scene, i, chng_li_no, false);
			}
		}


		//光チェック
		public static int dqCharaLightDark(dqCScene scene, int chara_id, CCPoly fpoly, int arg_bit)
		{
            // A missing scene or character returns 0 and applies nothing.
            if (!scene)
            {
                return 0;
            }
            CCharacter2 chr = scene.GetCharacter(chara_id);
            if (!chr)
            {
                return 0;
            }

            int retid = 0;
            bool bInt = false;

			// もし、この時点でライティング変化不能なら
			int nowPolyAtr = chr.GetNowIntLightNo();
			// Light number 12 locks the character: it is returned and nothing is reapplied; this
			// check runs before the bit-4 test.
			if (nowPolyAtr == 12)
			{
				retid = nowPolyAtr;
				return retid;
			}

			// Bit 4 returns -1 with no change.
			if ((arg_bit & 4) != 0) return -1;

			// An inactive character keeps retid 0, which is still applied below.
			if (scene.IsActive(SCNID.CHARA, chara_id) == false)
			{
			}
			else if (fpoly)
			{
				retid = dq_move.GetAttrLightNo(fpoly);
			}

			// Bit 1 sets bInt for SetMapCharaLighting.
			if ((arg_bit & 1) != 0)
			{
				bInt = true;
			}

			// Bit 2 forces light 0 after the poly lookup; for example, arg_bit 3 applies light 0
			// with bInt true.
			if ((arg_bit & 2) != 0)
			{
				retid = 0;
			}

			SetCharaMapColLight(scene, chara_id, retid, bInt);
			return retid;
		}

		/// <summary>
		/// Unlike the overload above, this one returns -1 for a null scene and has no light-12
		/// lock.
		/// </summary>
		public static int dqCharaLightDark(dqCScene scene, int chara_id, int arg_bit)
		{
            if (!scene)
			{
				return (-1);
			}
			if ((arg_bit & 4) != 0) return -1;

			int retid = 0;
			bool bInt = false;

			if (scene.IsActive(SCNID.CHARA, chara_id) == false)
			{
			}
			else
			{
				// Finds the floor poly with a map move check 10 wide from the character's
				// position; if the character is missing, the check starts at the origin.
				MoveCheckInfo p_move_arg = new MoveCheckInfo();
				UnityEngine.Vector3 end_pos;
				UnityEngine.Vector3 start_pos = UnityEngine.Vector3.zero;
				float nerghit = (-100000.0f);
				UnityEngine.Vector3 ppos;
				ppos = new UnityEngine.Vector3();

				CCharacter2 pchr = scene.GetCharacter(chara_id);
				if (pchr)
				{
					ppos = pchr.GetPosition();
				}

				p_move_arg.Initialize();
				p_move_arg.width = 10.0f;
				move.UnityMoveCheck(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, ppos, ref start_pos, out end_pos, ref p_move_arg, COLATR_CHARA_PASS.CTRLCHR, false, false);
				retid = dq_move.GetAttrLightNo(p_move_arg.fpoly);
			}

			if ((arg_bit & 1) != 0)
			{
				bInt = true;
			}

			if ((arg_bit & 2) != 0)
			{
				retid = 0;
			}

			SetCharaMapColLight(scene, chara_id, retid, bInt);
			return retid;
		}

		private static void check_mainchara_light(dqCScene scene)
		{
			// Applies floor lighting to members 0 to 3, to the unit with id 4 when IsTorodeCtrl
			// says so, and to a ride in slot 32.
			if (dq_main.GetMainDrawInfo().CheckBit((uint)MAIN_DRAW_BIT.MAIN_DRAW_FLAG_BIT_LIGHT_CHECK_OFF) == false)
			{
				int dchr_id = scene.GetControlCharaID();
				// pl_id stays 1 if the control id is not in 0 to 3.
				int pl_id = 1;
				int nw_id = 1;

				//今何かの示唆があれば無理矢理明るくする
				if (dq_main.GetMainCtrlMode() == CM.CM_EVENT)
				{
					//CHARAはないかもだが
					nw_id = nw_id | 2;
				}

				CCPoly fpoly = null;
				int ftype;

				for (int i = 0; i < 4; i++)
				{
					ftype = 0;
					ftype = ftype | nw_id;

					//足下取得
					fpoly = dq_ctrl.main_ctrl_info.GetFootPoly();
					// Members 0 to 3 share the control character's foot poly unless a placed
					// villager supplies its own.
					if (scene.IsPlacedVillager(i))
					{
						fpoly = scene.VillagerMan.GetFootPolyNPC(i);
					}

					int retid = dqCharaLightDark(scene, i, fpoly, ftype);
					if (i == dchr_id)
					{
						pl_id = retid;
					}
				}

				if (dq_ctrl_ext.IsTorodeCtrl(scene))
				{
					ftype = 0;
					ftype = ftype | nw_id;
					dqCharaLightDark(scene, dq_dat_def.DQ_UNIT_ID_TORODE, dq_ctrl.main_ctrl_info.GetFootPoly(), ftype);
				}


				if (ride_obj.IsRideMode())
				{
					// In ride mode, slot 32 copies the control character's light with bInt true.
					SetCharaMapColLight(scene, 32, pl_id, true);
				}
			}
		}

		//--------------------------------------------------

		//--------------------------------------------------------
		// 総合的だったり、操作だったり。
		//--------------------------------------------------------

		// ゴースト描画

		private static bool check_kanoke_draw()
		{
			// Returns true outside event mode; in event mode it is true only during party talk or
			// when the kanoke flag is set.
			bool fl = true;
			if (dq_main.GetMainCtrlMode() == CM.CM_EVENT) fl = false;
			if (ScriptFunc.IsPartyTalkMode()) fl = true;
			if (dq_ctrl.GetKanokeFlag() == true) fl = true;
			return fl;
		}

		//--------------------------------------------------------

		//--------------------------------------------------------
		// 通常の世界描画
		//--------------------------------------------------------
		//--------------------------------------------------------
		// メインメッセージ処理
		public static bool IsMainMessageNowDraw(dqCScene scene)
		{
			// Checks the nine message slots; a MakeMesNo of 0 or more, or exactly -2, counts as
			// drawing.
			for (int i = 0; i < 9; ++i)
			{
				CMessage pmes = scene.GetMessage(i);
				if (pmes)
				{
					if (-1 < pmes.MakeMesNo || pmes.MakeMesNo == -2)
					{
						return true;
					}
				}
			}
			return false;
		}

		public static void SetMainMessageMode(int mode)
		{
			// The value is stored as sbyte, so anything beyond -128 to 127 wraps; for example, 200
			// is stored as -56.
			gMainMessageDrawMode = (sbyte)mode;
		}

		public static int IsMainMessageDrawMode()
		{
			return gMainMessageDrawMode;
		}


		public static void DrawMainMessage(dqCScene scene)
		{
            if (!scene)
			{
				return;
			}

			// Drawing starts when there is a message, the money display or the player-parameter
			// display.
			bool drawflg = false;
			if (IsMainMessageNowDraw(scene) == true || dq_mes.IsMoneyMesDraw() || dq_mes.IsMessPlayerParam())
			{
				drawflg = true;
			}

			bool flgButtonDisturb = false; // ButtonDisturb
			// In menu mode, messages stay hidden unless an AccompaniedNPC exists and is in
			// exceptional talk mode; in menu-event mode they are always hidden.
			if (dq_main.MainLoopMode == LM.LM_MENU)
			{
				AccompaniedNPC ANpc = StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get();
				if (ANpc != null)
				{
					if (ANpc.IsExceptionalTalkMode() == false)
					{
						flgButtonDisturb = true;
					}
				}
				else
				{
					flgButtonDisturb = true;
				}
			}
			if (flgButtonDisturb || (dq_main.MainLoopMode == LM.LM_MENU_EVENT))
			{
				drawflg = false;
			}

			if (drawflg == true)
			{
				mgCDrawManager dmng = mglib.mgGetDrawManager();
				for (int i = 0; i < 9; ++i) // メモ
				{
					CMessage pmes = scene.GetMessage(i);
					if (pmes)
					{
						// ウインドウマネージャテスト
						if (0 <= dq_main.ScnMesWinManager.BeAssigned(pmes))
						{
							// Both results of BeAssigned lead to Draw.
							pmes.Draw();
						}
						else
						{
							pmes.Draw();
						}
					}
				}

				// デフォルトフォントでのお金と名前表示
				dq_mes.MoneyDraw();
				// Money is drawn before the player parameters.
				dq_mes.DrawMessPlayerParam();
			}
			else if (dq_mes.IsMessPlayerParam())
			{
				// パラメータ表示（メッセージ中で吹き出し中除く）
				dq_mes.DrawMessPlayerParam();
			}
		}

		//シーンからも呼ばれるかも知れないので
		public static void dqMainDrawMainMessage(dqCScene scene)
		{
			// Forwards to DrawMainMessage and nothing more.
			DrawMainMessage(scene);
		}
		//--------------------------------------------------------

	};
