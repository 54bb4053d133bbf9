/*
 * Animates and draws a sleep status effect as small drifting, fading sprites using immediate-mode
 * GL. TestStrangeStatus keeps a pool of 32 EffectPartsData slots, and a slot counts as free while
 * its m_type is NONE. A left click claims the first free slot through CreateEffect, each Update
 * advances every occupied slot with Step, and OnRenderObject draws them through DrawList. Each
 * frame, Update also clears a GLPrimList and refills it through UpdateList with one textured quad,
 * which OnRenderObject draws before the pool. A separate four-particle set in m_param is advanced
 * by StrangeStep, and a right click frees every slot.
 */
using UnityEngine;

public static class TestStrangeStatusStatic
{
	/// <summary>
	/// Shared by every instance. Update copies enableTimer here each frame, and
	/// EffectPartsData.Step reads it as the lifetime of each particle it spawns.
	/// </summary>
	public static int DebutEnableTimer = 100;
	/// <summary>
	/// Bound of every loop over effList; it matches the 32 slots effList is created with.
	/// </summary>
	public const int EFFECT_LIST_MAX = 32;
}

/// <summary>
/// One pooled effect: an origin m_pos, a type and twelve particle records that Step advances and
/// Draw renders. An m_type of NONE marks the slot as free for SearchEmptyEffectlist.
/// </summary>
public class EffectPartsData
{
	private Material	m_Mtl;
	public Camera		m_cam;
	public bool			m_drawflag;
	public sbyte		m_fadeflag;
	public STATUS_EFF	m_type;
	public int			m_alpha;
	public int			m_count;

	/// <summary>
	/// Step and Draw walk indices 0 to 11 of this list and skip null entries.
	/// </summary>
	public ClassList<STATUS_EFFECT_PARAM>	m_param = new ClassList<STATUS_EFFECT_PARAM>(12, true);
	public Vector3				m_pos = new Vector3();

	/// <summary>
	/// Scratch corners and texture coordinates, overwritten for each particle inside Draw.
	/// </summary>
	private Vector3 [] m_VtxArray = new Vector3[4];
	private Vector2 [] m_UvArray = new Vector2[4];
	/// <summary>
	/// Divisors that map source coordinates into the 0 to 1 range of GL.LoadOrtho, so 196 by 128
	/// covers the full viewport.
	/// </summary>
	private float calcBaseWidth = 196.0f;
	private float calcBaseHeight = 128.0f;

	/// <summary>
	/// Counts down in Step, and a spawn attempt happens once the value is already below zero before
	/// the decrement. Starting at 0, the first Step takes it to -1 and the second spawns; after a
	/// reset to 33, the next spawn comes on the 35th Step.
	/// </summary>
	private int		m_generate_wait_cnt;	//毎フレーム更新しないための乱数吐き出し用カウング値

	public void SetMaterial(Material mtl)
	{
		m_Mtl = mtl;
	}

	/*
	 * 位置情報はスクリーンなのでPSの位置情報に合わせるためmgCDrawSpritte::Draw内での処理に合わせて計算する
	 */

	public void CalcSpritePosPS2toUnity (out Vector3 vtx, float x, float y)
	{
		{
			// Divides by the base size and leaves z at 0, so (98, 64) becomes (0.5, 0.5, 0).
			Vector3 worker;
			worker = new Vector3 ();
			worker.x = x / calcBaseWidth;
			worker.y = y / calcBaseHeight;
			vtx = worker;
		}
	}

	/// <summary>
	/// Normalizes a texel position by the sheet size; (32, 96) on a 128 by 128 sheet gives (0.25,
	/// 0.75).
	/// </summary>
	public void CalcSpriteUVPS2toUnity (out Vector2 vtx, float x, float y, float max_w, float max_h)
	{
		vtx.x = x * (1.0f / max_w);
		vtx.y = y * (1.0f / max_h);
	}

	/// <summary>
	/// Scales a width by the screen's height-to-width ratio so that a quad in 0 to 1 ortho space
	/// comes out square in pixels; 0.1 on a 1920 by 1080 screen gives 0.05625.
	/// </summary>
	public float CalcGLSquareHeight (float width)
	{
		float yDimension = (float)(Screen.height) / Screen.width;
		return width * yDimension;
	}

	/// <summary>
	/// Inverse of CalcGLSquareHeight: scales a height by the width-to-height ratio.
	/// </summary>
	public float CalcGLSquareWidth (float height)
	{
		float xDimension = (float)(Screen.width) / Screen.height;
		return height * xDimension;
	}

	/// <summary>
	/// Only SLEEP has behaviour; every other type leaves the particles untouched.
	/// </summary>
	public void Step ()
	{
		STATUS_EFFECT_PARAM para = null;
		int i = 0;
		float amp = 0.1f;
		float scale = 0.01f;

		switch (m_type)
		{

			case STATUS_EFF.SLEEP:
				// Spawns at most one particle per attempt, into the first record that is neither
				// alive nor still fading. When all twelve are busy nothing spawns, yet the wait is
				// still reset below.
				if (m_generate_wait_cnt-- < 0)
				{
					for (i = 0; i < 12; i++)
					{
						para = m_param [i];
						if (para.m_life_count > 0 || para.m_alpha > 0)
						{
							continue;
						}

						para.m_pos.x = m_pos.x;
						para.m_pos.y = m_pos.y;
						para.m_pos.z = m_pos.z;
						para.m_amplitude = 0.2f + 0.1f * mg_calc.mgRnd ();
						// Lifetime comes from the shared DebutEnableTimer, so a change in the
						// inspector affects only particles spawned afterwards.
						para.m_life_count = (short)(TestStrangeStatusStatic.DebutEnableTimer);
						para.m_amplitude = 2.0f;
						para.m_alpha = 128;
						para.m_scale = 0.0f;
						break;
					}
					m_generate_wait_cnt = 40 - (int)(mg_calc.mgRnd () * 15.0f);
				}

				// A particle counts down its life, then fades by 6 alpha per Step, clamped at 0;
				// from 128 that takes 22 Steps. Records with no life and no alpha are skipped and
				// stay where they are.
				for (i = 0; i < 12; i++)
				{
					para = m_param [i];
					if (para == null)
					{
						continue;
					}

					if (0 < para.m_life_count)
					{
						para.m_life_count--;
					}
					else
					{
						if (para.m_alpha > 0)
						{
							para.m_alpha -= 6;
							if (para.m_alpha < 0)
							{
								para.m_alpha = 0;
							}
						}
						else
						{
							continue;
						}
					}

					para.m_pos.x += 0.1f;
					// The sway phase advances by PI/30 per Step and is wrapped by mgAngleLimit;
					// Draw turns it into a sideways offset through sinf.
					para.m_angle = mg_calc.mgAngleLimit (para.m_angle + (MathConstants.PI / 30.0f));
					// Horizontal drift grows with distance from the origin: with an offset of 10
					// after the line above, this adds about 0.35.
					para.m_pos.x += (0.15f + (para.m_pos.x - m_pos.x) * 0.02f);
					para.m_rotate += 0.34f;
					para.m_pos.y += 0.2f;
					para.m_amplitude += amp;
					para.m_scale += scale;
				}
				break;

			case STATUS_EFF.POISON:
				break;

			case STATUS_EFF.PARALYZE:
				break;

			case STATUS_EFF.CONFUSE:
			case STATUS_EFF.UTTORI:
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Renders each living or fading SLEEP particle as one textured quad. Nothing is drawn until
	/// SetEffectInfo has supplied both a material and a camera.
	/// </summary>
	public void Draw ()
	{
		if (m_Mtl == null)
		{
			return;
		}

		if (m_cam == null)
		{
			return;
		}

		// SetPass must come before GL.Begin so the quads are drawn with the material's first pass.
		m_Mtl.SetPass (0);

		GL.PushMatrix ();

		// Ortho space runs from 0 to 1 on both axes, matching what CalcSpritePosPS2toUnity
		// produces.
		GL.LoadOrtho ();

		GL.Color (Color.white);

		// All particles share one Begin and End pair, and each adds four vertices.
		GL.Begin (GL.QUADS);
		STATUS_EFFECT_PARAM para = null;
		int i = 0;

		switch (m_type)
		{

			case STATUS_EFF.SLEEP:
				for (i = 0; i < 12; i++)
				{
					para = m_param [i];
					if (para == null)
					{
						continue;
					}

					if (para.m_life_count <= 0 && para.m_alpha <= 0)
					{
						continue;
					}

					// Alpha 128 maps to full opacity; 64 gives 0.5.
					float ca = para.m_alpha / 128.0f;
					GL.Color (new Color (1.0f, 1.0f, 1.0f, ca));

					// Sideways sway of amplitude times the sine of the phase, applied equally to
					// all corners.
					float dx = para.m_amplitude * Conversion.sinf (para.m_angle);
					
					for (int j = 0; j < 4; ++j)
					{
						CalcSpritePosPS2toUnity (out m_VtxArray [j], para.m_pos.x + dx, para.m_pos.y);
					}

					{
						// The corners start at one point and are spread into a 0.05 square ordered
						// bottom-left, top-left, top-right, bottom-right.
						float add_h = 0.050f;
						float add_v = 0.050f;
						m_VtxArray [1].y += add_v;
						m_VtxArray [2].x += add_h;
						m_VtxArray [2].y += add_v;
						m_VtxArray [3].x += add_h;

						// Grows the square evenly about its centre, so its width becomes 0.05
						// times (1 + scale); a scale of 1 gives 0.1.
						if (para.m_scale != 0.0f)
						{
							m_VtxArray [0].x -= add_h / 2.0f * para.m_scale;
							m_VtxArray [0].y -= add_v / 2.0f * para.m_scale;
							m_VtxArray [1].x -= add_h / 2.0f * para.m_scale;
							m_VtxArray [1].y += add_v / 2.0f * para.m_scale;
							m_VtxArray [2].x += add_h / 2.0f * para.m_scale;
							m_VtxArray [2].y += add_v / 2.0f * para.m_scale;
							m_VtxArray [3].x += add_h / 2.0f * para.m_scale;
							m_VtxArray [3].y -= add_v / 2.0f * para.m_scale;
						}
					}

					// Every particle samples the same 32 by 32 texel cell, with u from 0 to 0.25
					// and v from 0.5 to 0.75.
					CalcSpriteUVPS2toUnity (out m_UvArray [0], 0.0f, 64.0f, 128.0f, 128.0f);
					CalcSpriteUVPS2toUnity (out m_UvArray [1], 0.0f, 96.0f, 128.0f, 128.0f);
					CalcSpriteUVPS2toUnity (out m_UvArray [2], 32.0f, 96.0f, 128.0f, 128.0f);
					CalcSpriteUVPS2toUnity (out m_UvArray [3], 32.0f, 64.0f, 128.0f, 128.0f);

					for (int j = 0; j < 4; j++)
					{
						GL.TexCoord (m_UvArray [j]);
						GL.Vertex (m_VtxArray [j]);
					}
				}
				break;

			case STATUS_EFF.POISON:
				break;

			case STATUS_EFF.PARALYZE:
				break;

			case STATUS_EFF.CONFUSE:
			case STATUS_EFF.UTTORI:
				break;
			default:
				break;
		}

		GL.End ();

		// Restores the matrices saved by PushMatrix so that later rendering is unaffected.
		GL.PopMatrix ();
	}

	/// <summary>
	/// Called only from SetEffectInfo, since EffectPartsData is not a MonoBehaviour. It resets the
	/// counters and flags, and its switch does no work for any type.
	/// </summary>
	public void Start ()
	{
		m_alpha = 128;
		m_count = 0;
		m_drawflag = false;
		m_fadeflag = 0;

		switch (m_type)
		{

			case STATUS_EFF.SLEEP:
				break;

			case STATUS_EFF.POISON:
				break;

			case STATUS_EFF.PARALYZE:
				break;

			case STATUS_EFF.CONFUSE:
			case STATUS_EFF.UTTORI:
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Frees the slot by setting m_type to NONE. The particle records in m_param keep their values,
	/// so a slot reused later carries on with any particle still alive or fading.
	/// </summary>
	public void InitParam ()
	{
		m_drawflag = false;
		m_fadeflag = 0;
		m_type = STATUS_EFF.NONE;
		m_alpha = 128;
		m_count = 0;
	}

	/// <summary>
	/// Claims the slot: a type other than NONE makes it occupied for SearchEmptyEffectlist,
	/// DrawList and Update.
	/// </summary>
	public void SetEffectInfo (Material mtl, Camera cam, STATUS_EFF type, Vector3 pos)
	{
		SetMaterial (mtl);
		m_type = type;
		m_pos = pos;
		m_cam = cam;
		
		Start ();
	}

	public void Delete ()
	{
		InitParam ();
	}
}

/// <summary>
/// エフェクト：トラブル表示
/// 座標は親から子にしなくてはならないので、Flush，Step，DrawList，動作でちゃんとGL渡し
/// 
/// 　１．StepANDDrawは独立なので「エフェクトの座標移動に使う」
/// 　　　同時に描画もまとめて担うようにして『エフェクトの座標移動、カウントを作ってから描画』
/// 
/// 　１．Step＠StrangeStatus.csごとに実行
/// 　２．DrawList＠gamemainがまとめて描画してるので流用
/// 
/// 　１．Step用に描画クラスのパラメーターを利用し座標計算
/// 　２．DrawList作ってパラメーターの計算から直接描画してみる
/// </summary>
public class TestStrangeStatus : MonoBehaviour
{
	/// <summary>
	/// Copied into the shared DebutEnableTimer every Update; with several instances, the last one
	/// updated sets the value.
	/// </summary>
	public int enableTimer = 100;
	public bool			m_drawflag;
	public sbyte		m_fadeflag;
	public STATUS_EFF	m_type;
	/// <summary>
	/// Frames left before StrangeStep may respawn a particle; a value of 0 allows a spawn.
	/// </summary>
	public int			m_generate_wait_cnt;
	public int			m_count;
	public Camera		m_cam;
	public Vector3				m_pos = new Vector3();
	/// <summary>
	/// StrangeStep and SettingVtx use only records 0 to 3; InitStrangeStatus resets all twelve.
	/// </summary>
	public ClassList<STATUS_EFFECT_PARAM>	m_param = new ClassList<STATUS_EFFECT_PARAM>(12, true);

	/// <summary>
	/// Pool of effect slots handed out by CreateEffect and freed by InitEffectlist.
	/// </summary>
	public ClassList<EffectPartsData>		effList = new ClassList<EffectPartsData>(32, true);

	/// <summary>
	/// Created in InitStrangeStatus, which runs from Start; UpdateList and SettingVtx write into
	/// these arrays and need that to have happened.
	/// </summary>
	private Vector3 [] m_VtxArray;
	private Vector2 [] m_UvArray;
	private float calcBaseWidth = 196.0f;
	private float calcBaseHeight = 128.0f;
	public Material m_Mtl;
	/// <summary>
	/// A single primitive builder, refilled by UpdateList each frame and added to gl.
	/// </summary>
	private mgCDrawPrim dprimPtr = new mgCDrawPrim ();
	/// <summary>
	/// Cleared at the top of each Update and drawn in OnRenderObject, so it holds one frame's
	/// primitives.
	/// </summary>
	private GLPrimList gl = new GLPrimList ();

	void Awake ()
	{
		// The animation advances once per Update call, so its speed follows this frame rate.
		Application.targetFrameRate = 30;
	}

	/*
	 * 位置情報はスクリーンなのでPSの位置情報に合わせるためmgCDrawSpritte::Draw内での処理に合わせて計算する
	 */
	public void CalcSpritePosPS2toUnity (out Vector3 vtx, float x, float y)
	{
		{
			Vector3 worker;
			worker = new Vector3 ();
			worker.x = x / calcBaseWidth;
			worker.y = y / calcBaseHeight;	//iPhone4の解像度からの値を使いやすいように補正
			vtx = worker;
		}
	}

	public void CalcSpriteUVPS2toUnity (out Vector2 vtx, float x, float y, float max_w, float max_h)
	{
		vtx.x = x * (1.0f / max_w);
		vtx.y = y * (1.0f / max_h);
	}

	public float CalcGLSquareHeight (float width)
	{
		float yDimension = (float)(Screen.height) / Screen.width;
		return width * yDimension;
	}

	public float CalcGLSquareWidth (float height)
	{
		float xDimension = (float)(Screen.width) / Screen.height;
		return height * xDimension;
	}
	
	/// <summary>
	/// Allocates the scratch arrays and resets all twelve particles to full alpha, unit scale and
	/// no life, so StrangeStep treats each one as free to respawn.
	/// </summary>
	public void InitStrangeStatus ()
	{
		m_VtxArray = new Vector3[4];
		m_UvArray = new Vector2[4];
		
		for (int i = 0 ; i < 12 ; ++i)
		{
			STATUS_EFFECT_PARAM para = m_param [i];
			
			para.m_pos = Vector3.zero;
			para.m_amplitude = 1.0f;
			para.m_alpha = 128;
			para.m_sub_alpha = 0;
			para.m_angle = 0.0f;
			para.m_scale = 1.0f;
			para.m_rotate = 0.0f;
			para.m_life_count = 0;
		}
	}

	/// <summary>
	/// Builds one quad whose corners come from the positions of particles 0 to 3 in turn, then
	/// offsets corners 1 to 3 by 0.05. With all four at (98, 64), the corners are (0.5, 0.5), (0.5,
	/// 0.55), (0.55, 0.55) and (0.55, 0.5).
	/// </summary>
	private void SettingVtx ()
	{
		STATUS_EFFECT_PARAM para = null;
		int len = 4;
		for (int i = 0; i < len; i++) {
			para = m_param [i];
			CalcSpritePosPS2toUnity (out m_VtxArray [i], para.m_pos.x, para.m_pos.y);
		}
		float add_n = 0.05f;
		m_VtxArray [1].y += add_n;
		m_VtxArray [2].x += add_n;
		m_VtxArray [2].y += add_n;
		m_VtxArray [3].x += add_n;
	}

	private void SettingUV ()
	{
		CalcSpriteUVPS2toUnity (out m_UvArray [0], 0.0f, 64.0f, 128.0f, 128.0f);
		CalcSpriteUVPS2toUnity (out m_UvArray [1], 0.0f, 96.0f, 128.0f, 128.0f);
		CalcSpriteUVPS2toUnity (out m_UvArray [2], 32.0f, 96.0f, 128.0f, 128.0f);
		CalcSpriteUVPS2toUnity (out m_UvArray [3], 32.0f, 64.0f, 128.0f, 128.0f);
	}

	/// <summary>
	/// Advances the four-particle SLEEP animation. A NONE type returns before any work, and other
	/// types only rebuild the quad and tick the wait counter.
	/// </summary>
	public void StrangeStep ()
	{
		if (m_type == STATUS_EFF.NONE)
		{
			return;
		}
		STATUS_EFFECT_PARAM para = null;
		switch (m_type)
		{

			case STATUS_EFF.SLEEP:
				{
					int len = 4;
					float amp = 0.1f;
					float scale = 0.06f;
					// Recomputed on each call, so the wait chosen at a spawn uses that Step's
					// random value.
					int generateInterval = 20 - (int)(mg_calc.mgRnd () * 10.0f);
					int lifeCnt = 72;
					int fadeCnt = 40;

					for (int i = 0; i < len; i++) {
						para = m_param [i];

						// Every record rises by 0.1 per Step, whether alive or not.
						para.m_pos.y += 0.1f;

						if (0 < para.m_life_count)
						{
							para.m_life_count--;
							para.m_angle = mg_calc.mgAngleLimit (para.m_angle + (MathConstants.PI / 20.0f));
							para.m_rotate += 0.34f;
							para.m_pos.y += 0.2f;
							para.m_amplitude += amp;
							para.m_scale += scale;
							// Fading starts once fewer than 40 of the 72 frames remain; at 6 per
							// Step, alpha 128 is used up after 22 of them and the particle stays
							// invisible for the rest.
							if (para.m_life_count < fadeCnt)
							{
								para.m_alpha -= 6;
							}
							
							if (para.m_alpha < 0)
							{
								para.m_alpha = 0;
							}
						}
						else if (m_generate_wait_cnt <= 0)
						{
							// A dead record respawns only when the wait is over; setting the wait
							// here stops any later record in the same pass from spawning too.
							para.m_pos.x = m_pos.x;
							para.m_pos.y = m_pos.y;
							para.m_pos.z = m_pos.z;
							para.m_amplitude = 0.2f + 0.1f * mg_calc.mgRnd ();
							para.m_angle = MathConstants.PI - (MathConstants.PI * 2.0f) * mg_calc.mgRnd ();
							para.m_life_count = (short)(lifeCnt);
							para.m_scale = 2.0f;
							para.m_rotate = 0.0f;
							para.m_alpha = 128;
							m_generate_wait_cnt = generateInterval;
						}
					}
					break;
				}

			default:
				break;
		}

		SettingVtx ();
		SettingUV ();
		
		// Counts the wait down after the pass; with an interval of 15, the next spawn comes 15
		// Steps after the last.
		if (0 < m_generate_wait_cnt)
		{
			m_generate_wait_cnt--;
		}
	}

	
	/// <summary>
	/// Reports the effect as finished on every call, whatever its state.
	/// </summary>
	public bool StrangeCheckEnd ()
	{
		return true;
	}

	// Use this for initialization
	void Start ()
	{
		// Unity runs Start before the first Update, so the arrays that Update relies on exist by
		// then.
		InitStrangeStatus ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		TestStrangeStatusStatic.DebutEnableTimer = enableTimer;
		// Clearing before UpdateList keeps exactly one quad in the list per frame instead of
		// adding another each frame.
		gl.Clear ();

		StrangeStep ();
		UpdateList ();

		for (int i = 0; i < TestStrangeStatusStatic.EFFECT_LIST_MAX; i++)
		{
			// Slots with type NONE are free and are not stepped.
			EffectPartsData parts = effList [i];
			if (parts.m_type != STATUS_EFF.NONE)
			{
				parts.Step ();
			}
		}

		if (Input.GetMouseButtonDown (0))
		{
			Vector3 work = new Vector3 ();
			// (96, 64) maps to about (0.49, 0.5) in ortho space.
			work.x = 96.0f;
			work.y = 64.0f;
			work.z = 0.0f;
			CreateEffect (work, STATUS_EFF.SLEEP);
		}

		if (Input.GetMouseButtonDown (1))
		{
			// Frees every slot at once.
			DeleteAllEffect ();
		}
	}

	/// <summary>
	/// Called after each camera renders: the list quad is drawn first, then the pool's particles
	/// over it. With several cameras, the same state is drawn once per camera.
	/// </summary>
	void OnRenderObject ()
	{
		gl.Draw ();
		DrawList ();
	}
	
	/// <summary>
	/// Whatever sub_info is, the final assignment leaves effect_type as SLEEP, which SetInfo then
	/// applies. m_pos is set after SetInfo, and the quad is then rebuilt from particles 0 to 3.
	/// </summary>
	public void SetStrangeStatus (Vector3 pos, STATUS_EFF type, ACTION_SUBSTATUS_E sub_info = ACTION_SUBSTATUS_E.NULL)
	{
		STATUS_EFF	effect_type = STATUS_EFF.NONE;
		
		//ステータスによる分岐
		effect_type = STATUS_EFF.PARALYZE;
		
		effect_type = STATUS_EFF.POISON;
		
		//まよい
		effect_type = STATUS_EFF.CONFUSE;
		
		//うっとり
		if (sub_info == ACTION_SUBSTATUS_E.UTTORI || sub_info == ACTION_SUBSTATUS_E.UTTORI2 || sub_info == ACTION_SUBSTATUS_E.MITORERU)
		{
			effect_type = STATUS_EFF.UTTORI;
		}
		
		/* ねむり */
		effect_type = STATUS_EFF.SLEEP;

		int 	i = 0;
		
		if (i < 0 || 24 <= i)
		{
			return;
		}

		SetInfo (effect_type);
		m_pos = pos;

		SettingVtx ();
		SettingUV ();
	}
	
	/// <summary>
	/// Resets only particle 0 and sets the type. For CONFUSE or UTTORI, it places particles 0 to 3
	/// a quarter turn apart, and CONFUSE also gives them quarter-turn rotations.
	/// </summary>
	public void SetInfo (STATUS_EFF effect_type)
	{
		m_count = 0;
		
		for (int i = 0; i < 1; i++)
		{
			STATUS_EFFECT_PARAM para = m_param [i];
			
			mg_calc.mgZeroVector (out para.m_pos);
			para.m_amplitude = 1.0f;
			para.m_alpha = 128;
			para.m_sub_alpha = 0;
			para.m_angle = 0.0f;
			para.m_scale = 1.0f;
			para.m_rotate = 0.0f;
			para.m_life_count = 0;
		}
		
		m_type = effect_type;
		
		m_count = 0;
		m_fadeflag = 0;
		
		if (m_type == STATUS_EFF.CONFUSE || m_type == STATUS_EFF.UTTORI)
		{
			m_param [0].m_angle = MathConstants.PI / 2.0f;
			m_param [1].m_angle = MathConstants.PI;
			m_param [2].m_angle = -MathConstants.PI / 2.0f;
			m_param [3].m_angle = 0.0f;
			
			if (m_type == STATUS_EFF.CONFUSE)
			{
				m_param [0].m_rotate = 0.0f;
				m_param [1].m_rotate = MathConstants.PI / 2.0f;
				m_param [2].m_rotate = MathConstants.PI;
				m_param [3].m_rotate = -MathConstants.PI / 2.0f;
			}
			else
			{
				for (int j = 0; j < 4; j++)
				{
					m_param [j].m_rotate = 0.0f;
				}
			}
		}
	}

	/// <summary>
	/// Overwrites the scratch arrays with a quad from 0 to 640 by 0 to 480, sampling u 0 to 0.25
	/// and v 0.25 to 0.5 in opaque white. It records the quad in dprimPtr and adds it to gl.
	/// </summary>
	public void UpdateList ()
	{
		m_VtxArray [0] = new Vector3 (0.0f, 0.0f, 0.0f);
		m_VtxArray [1] = new Vector3 (640.0f, 0.0f, 0.0f);
		m_VtxArray [2] = new Vector3 (640.0f, 480.0f, 0.0f);
		m_VtxArray [3] = new Vector3 (0.0f, 480.0f, 0.0f);
		
		m_UvArray [0] = new Vector2 (0.0f, 0.25f);
		m_UvArray [1] = new Vector2 (0.25f, 0.25f);
		m_UvArray [2] = new Vector2 (0.25f, 0.50f);
		m_UvArray [3] = new Vector2 (0.00f, 0.50f);
		
		dprimPtr.Material (m_Mtl);
		dprimPtr.Begin ((int)(PSGLDRAW.QUADS));
		
		dprimPtr.Color (255, 255, 255, 255);
		for (int i = 0; i < 4; ++i)
		{
			dprimPtr.TextureCrd (m_UvArray [i]);
			dprimPtr.Vertex4 (m_VtxArray [i]);
		}
		dprimPtr.End ();
		gl.AddPrim (dprimPtr);
	}

	/// <summary>
	/// Each occupied slot draws itself with its own SetPass and its own Begin and End.
	/// </summary>
	public void DrawList ()
	{
		for (int i = 0; i < TestStrangeStatusStatic.EFFECT_LIST_MAX; i++)
		{
			EffectPartsData parts = effList [i];
			
			if (parts.m_type == STATUS_EFF.NONE)
			{
				continue;
			}
			
			parts.Draw ();
		}
	}
	
	//エフェクトの作成（ターゲットと持続タイプ（+遅延）指定で空きを探して作成）
	public void CreateEffect (Vector3 pos, STATUS_EFF effect_type)
	{
		// Takes the lowest free slot; when all 32 are occupied, the request is dropped.
		EffectPartsData parts = SearchEmptyEffectlist ();
		
		if (parts == null)
		{
			return;
		}
		
		m_pos = pos;
		parts.SetEffectInfo (m_Mtl, m_cam, effect_type, m_pos);
	}

	public void DeleteAllEffect ()
	{
		InitEffectlist ();
	}

	//エフェクト情報リストを初期化
	public void InitEffectlist ()
	{
		// Resets every slot to type NONE, making all of them free.
		for (int i = 0; i < TestStrangeStatusStatic.EFFECT_LIST_MAX; i++)
		{
			EffectPartsData part = effList [i];

			part.InitParam ();
		}
	}

	
	//エフェクトリストの空き情報を返す
	public EffectPartsData SearchEmptyEffectlist ()
	{
		// Returns the lowest-index slot whose type is NONE, or null when every slot is taken.
		for (int i = 0; i < TestStrangeStatusStatic.EFFECT_LIST_MAX; i++)
		{
			EffectPartsData part = effList [i];
			
			if (part.m_type == STATUS_EFF.NONE)
			{
				return (part);
			}
		}
		
		return (null);
	}
}
