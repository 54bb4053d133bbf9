/*
 * Animates textures on the renderers under this object, either by scrolling their offset or by
 * stepping through a grid of sprite frames. Start collects the material instances whose name is a
 * configured material plus Unity's " (Instance)" suffix. Update then derives each setting's offset
 * from Time.time and writes it to every collected material through the property named in uv.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TextureAnime : MonoBehaviour
{
	[Serializable]
	public class Scroll
	{
		public Material mat;
		public Vector2 speed;
		public List<Material> Mat1_material_list;
		public Vector2 Mat1_offset;

		public string uv = "_MainTex";
	}

	public Scroll[] scrollSettings;

	[Serializable]
	public class Sprite
	{
		public Material mat;
		public float speed;
		public int tileX;
		public int tileY;
		public List<Material> Mat10_material_list;
		public Vector2 Mat10_offset;
		public float Mat10_anim;

		public string uv = "_MainTex";
	}

	public Sprite[] spriteSettings;

	void Start()
	{
		Renderer[] r = GetComponentsInChildren<Renderer>();

		foreach(Renderer rr in r){
			foreach(Material m in rr.materials){
				string m_name = m.name;
				foreach(Scroll s in scrollSettings){
					if(m_name == s.mat.name+" (Instance)") s.Mat1_material_list.Add(m);
					if(s.uv == string.Empty) s.uv = "_MainTex";

				}
				foreach(Sprite s in spriteSettings){
					if(m_name == s.mat.name+" (Instance)"){
						// Shrinks the texture to one tile, e.g. tileX 4 and tileY 2 give a scale
						// of (0.25, 0.5).
						m.SetTextureScale("_MainTex",new Vector2(1.0f/s.tileX,1.0f/s.tileY));
						s.Mat10_material_list.Add(m);
					}
					if(s.uv == string.Empty) s.uv = "_MainTex";
				}
			}
		}

	}


	void Update()
	{
        foreach (Scroll s in scrollSettings)
        {
            // The offset moves opposite to speed at a quarter of its rate, growing with time.
            s.Mat1_offset = s.speed * Time.time * -0.25f;
        }

        foreach (Sprite s in spriteSettings)
        {
            s.Mat10_anim = s.speed * Time.time;
            // The float is truncated before the modulo, so the frame wraps over all tiles.
            // Example: tileX 4, tileY 2, speed 8, time 1.5 give anim 12, frame 4, x 0, y 1 and
            // offset (0, 0). Frame 0 gives (0, 0.5), so rows count from the top.
            int current = (int)s.Mat10_anim % (s.tileX * s.tileY);
            int x = current % s.tileX;
            int y = current / s.tileX;
            s.Mat10_offset = new Vector2((1f * x) / s.tileX, (1f - (1f / s.tileY) - (1f * y) / s.tileY));
        }

        foreach (Scroll s in scrollSettings)
        {
            foreach (Material m in s.Mat1_material_list)
            {
                m.SetTextureOffset(s.uv, s.Mat1_offset);
            }
        }

        foreach (Sprite s in spriteSettings)
        {
            foreach (Material m in s.Mat10_material_list)
            {
                m.SetTextureOffset(s.uv, s.Mat10_offset);
            }
        }
	}
}
