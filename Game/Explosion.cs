/*
 * Animates the main-texture offsets of this object's child materials every frame. Start sorts the
 * per-renderer material copies into seven lists by name. Update advances one offset per list and
 * writes it to every material in that list. The first group steps through a 4x4 grid of frames on
 * one texture, and the other six scroll continuously, each at its own per-frame rate.
 */
using UnityEngine;
using System.Collections.Generic;

public class Explosion : MonoBehaviour {
	
	/// <summary>
	/// Grid frames advanced per Update; at 0.2 the shown cell changes every fifth frame.
	/// </summary>
	public float begiragon_w1_anim_speed = 0.2f;
	private Vector2 begiragon_w1_offset = new Vector2(0, 0);
	private float begiragon_w1_anim = 0;
	private List<Material> begiragon_w1_material_list = new List<Material>();
	
	private List<Material> begiragon_w2_material_list = new List<Material>();
	/// <summary>
	/// Added on every Update rather than scaled by time, so the scroll rate follows the frame rate;
	/// here about (-0.083, 0.267) per frame.
	/// </summary>
	public	Vector2	 begiragon_w2_speed = new Vector2(-2.5f, 8) / 30;
	private Vector2  begiragon_w2_offset = new Vector2(0, 0);
	
	private List<Material> begiragon_w3_material_list = new List<Material>();
	public Vector2   begiragon_w3_speed = new Vector2(-3, 9) / 30;
	private Vector2  begiragon_w3_offset = new Vector2(0, 0);
	
	private List<Material> begiragon_w4_material_list = new List<Material>();
	public	Vector2	 begiragon_w4_speed = new Vector2(-0.5f, 3) / 30;
	private Vector2  begiragon_w4_offset = new Vector2(0, 0);
	
	private List<Material> begiragon_w5_material_list = new List<Material>();
	public	Vector2	 begiragon_w5_speed = new Vector2(-1, 5) / 30;
	private Vector2  begiragon_w5_offset = new Vector2(0, 0);
	
	private List<Material> begiragon_w6_material_list = new List<Material>();
	public	Vector2	 begiragon_w6_speed = new Vector2(-0.6f, 4) / 30;
	private Vector2  begiragon_w6_offset = new Vector2(0, 0);
	
	private List<Material> begiragon_w7_material_list = new List<Material>();
	public	Vector2	 begiragon_w7_speed = new Vector2(0.3f, 0.25f) / 30;
	private Vector2  begiragon_w7_offset = new Vector2(0, 0);
	
	// Use this for initialization
	void Start () {
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		foreach (Renderer r in renderers) {
			// r.materials returns per-renderer copies, whose names end in " (Instance)" as the
			// comparisons below expect; materials with any other name are left alone.
			foreach(Material m in r.materials) {
				string name = m.name;
				if (name == "begiragon_w1 (Instance)") {
					// A quarter scale on both axes shows exactly one cell of the 4x4 grid at a
					// time.
					m.SetTextureScale("_MainTex", new Vector2(0.25f, 0.25f));
					begiragon_w1_material_list.Add(m);
				} else if (name == "begiragon_w2 (Instance)") {
					begiragon_w2_material_list.Add(m);
				} else if (name == "begiragon_w3 (Instance)") {
					begiragon_w3_material_list.Add(m);
				} else if (name == "begiragon_w4 (Instance)") {
					begiragon_w4_material_list.Add(m);
				} else if (name == "begiragon_w5 (Instance)") {
					begiragon_w5_material_list.Add(m);
				} else if (name == "begiragon_w6 (Instance)") {
					begiragon_w6_material_list.Add(m);
				} else if (name == "begiragon_w7 (Instance)") {
					begiragon_w7_material_list.Add(m);
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		begiragon_w1_anim += begiragon_w1_anim_speed;
		// Truncates the counter and wraps it to 16 cells, e.g. a counter of 33.4 gives cell 1.
		int anim_index = ((int)begiragon_w1_anim) % 16;
		// Column is index % 4 and row is index / 4, each a quarter of the texture: cell 6 gives
		// (2, 1) * 0.25 = (0.5, 0.25).
		begiragon_w1_offset = new Vector2(anim_index % 4, anim_index / 4) * 0.25f;
		
		// These offsets keep accumulating and are never wrapped.
		begiragon_w2_offset += begiragon_w2_speed;
		begiragon_w3_offset += begiragon_w3_speed;
		begiragon_w4_offset += begiragon_w4_speed;
		begiragon_w5_offset += begiragon_w5_speed;
		begiragon_w6_offset += begiragon_w6_speed;
		begiragon_w7_offset += begiragon_w7_speed;
		
		foreach (Material m in begiragon_w1_material_list) {
			m.SetTextureOffset("_MainTex", begiragon_w1_offset);
		}
		foreach (Material m in begiragon_w2_material_list) {
			m.SetTextureOffset("_MainTex", begiragon_w2_offset);
		}
		foreach (Material m in begiragon_w3_material_list) {
			m.SetTextureOffset("_MainTex", begiragon_w3_offset);
		}
		foreach (Material m in begiragon_w4_material_list) {
			m.SetTextureOffset("_MainTex", begiragon_w4_offset);
		}
		foreach (Material m in begiragon_w5_material_list) {
			m.SetTextureOffset("_MainTex", begiragon_w5_offset);
		}
		foreach (Material m in begiragon_w6_material_list) {
			m.SetTextureOffset("_MainTex", begiragon_w6_offset);
		}
		foreach (Material m in begiragon_w7_material_list) {
			m.SetTextureOffset("_MainTex", begiragon_w7_offset);
		}
	}
}
