/*
 * Emits glitter particles near a character through one particle prefab parented to that character.
 * CKira keeps 60 countdown slots. Each Step decrements them and, while On is in effect, emits one
 * particle into the first free slot, alternating between two named frames of the character by slot
 * parity. Draw passes the on/off state to UnityGlitterEffect, which switches emission and keeps
 * the object active until its last particle dies. Setup must run with a character before Step or
 * Draw do anything.
 */
using System;
using UnityEngine;

public static class dq_kirakira {
}

public class CKira
{
	private const int DQ_KIRA_MAX = 60;	// プリミティブの最大数
	private const int LIFE_TIME = 25;	// 出現してから消えるまでの時間(25/30sec)
	
	private bool				m_bSetup;
	private CCharacter2			m_chara;
	private bool				m_bAdd;
	/// <summary>
	/// Holds the remaining count for each slot; a slot is free at 0 or below, so at most 60
	/// emissions count as live.
	/// </summary>
	private short[]				m_cnt = new short[DQ_KIRA_MAX];
	
	private Vector3				pos = new Vector3(0, 0, 0);
	private Vector3				vel = new Vector3(0, 0, 0);
	private UnityGlitterEffect	m_effect = new UnityGlitterEffect();


	public CKira()
	{
		Init ();
	}

	public void Init()
	{
		m_chara  = null;
		m_bSetup = false;
		m_effect.Cleanup ();
	}
	
	public void Setup(CCharacter2 chara, mgCStack st, BytePtr buf, int texblock)
	{
		if (chara != null) {
			m_chara = chara;
			m_effect.Setup("WeatherParticleSystems/GlitterParticleSystem", m_chara.unityCharacter.transform);
			m_bAdd = false;
			m_bSetup = true;
		}
	}
	
	public void Step()
	{
		if (!m_bSetup) {
			return;
		}
		
		// Counting down before the search lets a slot that reaches 0 this step be reused at once.
		for (int i = 0; i < DQ_KIRA_MAX; i++) {
			if (m_cnt[i] <= 0) {
				continue;
			}
			m_cnt[i]--;
		}

		if (m_bAdd) {
			int idx = 0;
			for (; idx < DQ_KIRA_MAX; idx++) {
				if (m_cnt[idx] <= 0) {
					break;
				}
			}
			if (idx < DQ_KIRA_MAX) {
				// This is integer division: if (int)App.FrameRate60 were 2, the slot would hold
				// 12.
				m_cnt[idx] = (short) (LIFE_TIME / (int)App.FrameRate60); // 出現したら、LIFE_TIME分出現してる

				pos.Set(0, 0, 0);
				vel.Set(0, 0, 0);
				float size = 0;
				// For non-negative rand results, x spans -0.4 to 0.5, y spans -0.19 to 0.20, z
				// speed spans -3 to -5 and size spans 0.10 to 0.39.
				pos [0]  = ((5  - Conversion.rand()%10 )/10.0f);
				pos [1]  = ((20 - Conversion.rand()%40 )/100.0f);
				vel [2]  = -3   - Conversion.rand()%3;
				size	 = ((Conversion.rand()%30 + 10)/100.0f);
				
				mgCFrame node = null;
				if ((idx % 2) == 0) {
					node = m_chara.GetFrame("WR41");
				} else {
					node = m_chara.GetFrame("WL41");
				}
				if (node != null) {
					// The frame's world offset from the character is rotated into the character's
					// local space before it is added to the random offset.
					Vector3 v = (node.unityNode.position - m_chara.unityCharacter.transform.position);
					Quaternion q = Quaternion.Inverse(m_chara.unityCharacter.transform.rotation);
					v = q * v;
					pos += v;
				}
				
				// Seconds of life are the slot count divided by App.FixedFrameRate.
				float lifetime = (((float)m_cnt[idx]) / (float)App.FixedFrameRate);
				Color col = Color.white;
				// d ranges from 0 to 63/128 and is taken off each channel equally, so the colour
				// stays grey.
				float d = Conversion.rand()%64/ 128f;
				col.r -= d; // rbg は 同じ値で
				col.g -= d;
				col.b -= d;

				m_effect.particleSystem.Emit(pos, vel, size, lifetime, col);
			}
		}
	}
	
	public void	Draw()
	{
		if (!m_bSetup) {
			return;
		}
		
		m_effect.active = m_bAdd;
		m_effect.Draw();

	}
	
	public void	On()
	{
		m_bAdd = true;
	}
	
	public void	Off()
	{
		m_bAdd = false;
	}
	
	public void	AddPos(Vector3 pos)
	{
	}
}

public class UnityGlitterEffect 
{
	public GameObject prefab;
	public GameObject game_object;
	public bool active;

	public Transform transform{get{ return game_object? game_object.transform: null; }}
	public ParticleSystem particleSystem{get{ return game_object? game_object.particleSystem: null; }}
	
	public void Setup(string resoure_name, Transform root) {
		Cleanup ();
		prefab = Resources.Load (resoure_name) as GameObject;
		if (prefab != null) {
			game_object = UnityEngine.Object.Instantiate (prefab) as GameObject;
			if (game_object != null) {
				game_object.name = prefab.name;
				game_object.SetActive (false);
				transform.parent = root;
				Utility.ForRenderQueue.EnumerateRenderQueue (transform, delegate(Utility.ForRenderQueue.Param param) {
					param.material.renderQueue = param.material.shader.renderQueue + Utility.ForRenderQueue.RenderQueueOffsetOf (Utility.ForRenderQueue.RenderQueueOffset.Effect);
				});
				transform.localPosition = Vector3.zero;
				transform.localRotation = Quaternion.identity;
				transform.localScale = Vector3.one;
			}
		}
	}
	public void Cleanup() {
		if (game_object != null) {
			UnityEngine.Object.Destroy (game_object);
		}

	}
	public void Draw() {
		bool b = game_object != null;
		// The object stays active while emitting or while any particle is still alive, and is
		// deactivated once emission is off and all particles have died.
		b = b && (active || game_object.particleSystem.IsAlive());
		game_object.particleSystem.enableEmission = active;
		game_object.SetActive (b);
	}
}
