/*
 * Animates a billboarded item icon as a small state machine in ctrl_mode, with counter timing each
 * state. Entry creates the Unity object from the quad mesh and material, picks start and target
 * points and a launch velocity, and enters state 2. From there the icon makes three hops (states
 * 2, 3, 4) and fades in state 11, which destroys the object. Step advances one frame and ends with
 * ApplyGameObject, which copies col and pos to the tint and the transform; Draw sets the texture,
 * UVs and aspect.
 */
using sceVu0IVECTOR = mgVu0UBVECTOR;
using UnityEngine;

public class CFindItemControl
{
	private enum STAT
	{
		STANDBY,
		ENTRY,
		JUMP_1,
		JUMP_2,
		JUMP_3,
		REFLECTION,
		SHOW,
		AROUND,
		CATCH,
		WAIT,
		BLINK,
		FADEOUT
	}

	/// <summary>
	/// One trail particle: used 0 marks a free slot and 1 a live one, count is its age in frames,
	/// and acc is its per-frame displacement.
	/// </summary>
	private class TAIL
	{
		public int used;
		public int count;
		public Vector3 pos;
		public Vector3 acc;
		public sceVu0IVECTOR col;
	}

	public CScene scene;
	private int item_no;
	private Vector3 pos;
	private sceVu0IVECTOR col;
	private int ctrl_mode;
	private int counter;
	/// <summary>
	/// Start and target of the current move; the hop states travel from spos to npos, and the
	/// flight states keep npos on the character.
	/// </summary>
	private Vector3 spos;
	private Vector3 npos;
	private float angle;
	private float acc_ang;
	private Vector3 velo;
	private float speed;
	private const int TAIL_NUM = 32;
	private TAIL[] tail;
	private GameObject m_GameObj;
	private const int VERTEX_NUM = 4;
	private Vector3[] m_Vertices = new Vector3[VERTEX_NUM];
	private Vector2[] m_UVs = new Vector2[VERTEX_NUM];
	private int[] m_Triangles = new int[VERTEX_NUM * 6 / 4];
	private Mesh m_Mesh;
	private Material m_Material;

	public CFindItemControl()
	{
		tail = new TAIL[TAIL_NUM];
		Initialize();
	}

	/// <summary>
	/// Resets all state and trail slots and builds a fresh 9-by-9 quad mesh and a btsprite
	/// material; scene is cleared too, so SetScene must follow before Step does anything.
	/// </summary>
	public void Initialize()
	{
		scene = null;
		item_no = -1;
		pos = Vector3.zero;
		col = new sceVu0IVECTOR(128, 128, 128, 128);
		ctrl_mode = 0;
		counter = 0;
		spos = Vector3.zero;
		npos = Vector3.zero;
		angle = (acc_ang = 0f);
		for (int i = 0; i < TAIL_NUM; i++)
		{
			tail[i] = new TAIL();
			tail[i].used = 0;
		}
		speed = 6f;
		m_Mesh = new Mesh();
		m_Vertices[0] = Conversion.DQ8ToUnityPos(new Vector3(-4.5f, 4.5f, 0f));
		m_Vertices[1] = Conversion.DQ8ToUnityPos(new Vector3(-4.5f, -4.5f, 0f));
		m_Vertices[2] = Conversion.DQ8ToUnityPos(new Vector3(4.5f, -4.5f, 0f));
		m_Vertices[3] = Conversion.DQ8ToUnityPos(new Vector3(4.5f, 4.5f, 0f));
		m_UVs[0] = new Vector2(1f, 1f);
		m_UVs[1] = new Vector2(1f, 0f);
		m_UVs[2] = new Vector2(0f, 0f);
		m_UVs[3] = new Vector2(0f, 1f);
		m_Triangles[0] = 0;
		m_Triangles[1] = 2;
		m_Triangles[2] = 1;
		m_Triangles[3] = 2;
		m_Triangles[4] = 0;
		m_Triangles[5] = 3;
		m_Material = new Material(Shader.Find("btsprite"));
		m_Mesh.vertices = m_Vertices;
		m_Mesh.uv = m_UVs;
		m_Mesh.triangles = m_Triangles;
		m_Mesh.RecalculateBounds();
		m_Mesh.RecalculateNormals();
		m_GameObj = null;
	}

	/// <summary>
	/// Places the icon at p with a target 16 units above it and returns 1. velo comes from the
	/// barrel's crash velocity when a barrel exists, and it is reflected off the map if a ray from
	/// p along velo plus 6 units ahead hits it.
	/// </summary>
	public int Entry(int ino, Vector3 p)
	{
		ctrl_mode = 0;
		if (ctrl_mode != 0)
		{
			return 0;
		}
		ctrl_mode = 2;
		item_no = ino;
		pos = p;
		spos = new Vector3(p.x, p.y, p.z);
		npos = new Vector3(p.x, p.y + 16f, p.z);
		col = new sceVu0IVECTOR(128, 128, 128, 128);
		counter = 0;
		if (dq_taru.GetTaru() != null)
		{
			dq_taru.GetTaru().GetCrashVelocity(out velo);
		}
		Vector3 start;
		Vector3 end;
		Vector3 ahead = velo;
		mg_calc.mgVu0Normalize(out ahead, ahead);
		mg_calc.mgVu0ScaleVector(out ahead, ahead, 6f);
		start = pos;
		mg_calc.mgVu0AddVector(out end, pos, velo);
		mg_calc.mgVu0AddVector(out end, end, ahead);
		RaycastHit isHit;
		if (move.UnityCheckHit(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, start, end, out isHit, true, COLATR_CHARA_PASS.NONE, false))
		{
			Vector3 hitPos = Conversion.ToDQ8Pos(isHit.point);
			Vector3 nml = CCPoly.ConvertNormal(isHit);
			mg_calc.mgReflectionPlane(nml, hitPos, start, out velo);
		}
		// y is made positive and scaled by 8, then the direction is normalised, y is raised to at
		// least 0.5, renormalised and scaled to 4.6; e.g. (1, 0.02, 0) becomes (0.987, 0.158, 0),
		// then (0.987, 0.5, 0), ending near (4.10, 2.08, 0).
		velo[1] = mg_calc.mgAbs(velo[1]) * 8f;
		mg_calc.mgVu0Normalize(out velo, velo);
		if (velo[1] < 0.5f)
		{
			velo[1] = 0.5f;
		}
		mg_calc.mgVu0Normalize(out velo, velo);
		mg_calc.mgVu0ScaleVector(out velo, velo, 4.6f);
		angle = (acc_ang = 0f);
		Destroy();
		m_GameObj = new GameObject();
		m_GameObj.AddComponent<MeshFilter>();
		m_GameObj.AddComponent<MeshRenderer>();
		m_GameObj.GetComponent<MeshFilter>().mesh = m_Mesh;
		m_GameObj.renderer.material = m_Material;
		m_GameObj.name = "FindItemIcon";
		m_GameObj.AddComponent<Billboard>();
		// Every material on the object is queued 24000 above its shader's render queue, so the
		// icon is drawn late.
		int renderQueue = 24000 + m_Material.shader.renderQueue;
		Utility.ForRenderQueue.EnumerateRenderQueue(m_GameObj, delegate(Utility.ForRenderQueue.Param param)
		{
			param.material.renderQueue = renderQueue;
		});
		ApplyGameObject();
		return 1;
	}

	public void Step()
	{
		if (!scene)
		{
			return;
		}
		SND_ID systemSndID = dq_sound.GetSystemSndID();
		Vector3 end;
		Vector3 nml;
		switch (ctrl_mode)
		{
		case 0:
		default:
			ctrl_mode = 0;
			break;
		// Falls with 0.6 gravity per frame; when a ray one step plus 6 units ahead hits the map,
		// velo is reflected and rescaled to 92% of its speed but at least 2.5 (speed 5 gives 4.6,
		// speed 2 gives 2.5).
		case 5:
		{
			velo[1] -= 0.6f;
			pos = pos + velo;
			Vector3 v = velo;
			mg_calc.mgVu0Normalize(out v, v);
			mg_calc.mgVu0ScaleVector(out v, v, 6f);
			Vector3 start = pos;
			end = pos + velo + v;
			RaycastHit isHit;
			if (move.UnityCheckHit(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, start, end, out isHit, true, COLATR_CHARA_PASS.NONE, false))
			{
				Vector3 hitPos = Conversion.ToDQ8Pos(isHit.point);
				nml = CCPoly.ConvertNormal(isHit);
				Vector3 start2 = start;
				float bounceSpeed = mg_calc.mgDistVector(velo) * 0.92f;
				mg_calc.mgReflectionPlane(nml, hitPos, start2, out velo);
				mg_calc.mgVu0Normalize(out velo, velo);
				if (bounceSpeed < 2.5f)
				{
					bounceSpeed = 2.5f;
				}
				mg_calc.mgVu0ScaleVector(out velo, velo, bounceSpeed);
				snd_mngr.sndSePlay(systemSndID, 27);
			}
			counter++;
			if (counter > 30 / (int)App.FrameRate60)
			{
				counter = 0;
				ctrl_mode = 6;
			}
			break;
		}
		// Closes 1/2.8 of the gap to npos per frame, then moves to the blinking state 10.
		case 1:
		{
			Vector3 approach;
			mg_calc.mgVu0SubVector(out approach, npos, pos);
			approach /= 2.8f;
			mg_calc.mgVu0AddVector(out pos, pos, approach);
			counter++;
			if (counter > 14 / (int)App.FrameRate60)
			{
				counter = 0;
				ctrl_mode = 10;
			}
			break;
		}
		// Moves pos from spos toward npos through CalcPosParabolicJump, with the parameters
		// shrinking from (-0.7, 12) to (-0.5, 7) to (-0.3, 5); states 2 and 3 restart the next
		// move from where this one ended.
		case 2:
			EventETC.CalcPosParabolicJump(out pos, spos, npos, -0.7f, 12f / (int)App.FrameRate60, counter);
			counter++;
			if (counter > 13 / (int)App.FrameRate60)
			{
				counter = 0;
				ctrl_mode = 3;
				spos = pos;
			}
			break;
		case 3:
			EventETC.CalcPosParabolicJump(out pos, spos, npos, -0.5f, 7f / (int)App.FrameRate60, counter);
			counter++;
			if (counter > 8 / (int)App.FrameRate60)
			{
				counter = 0;
				ctrl_mode = 4;
				spos = pos;
			}
			break;
		case 4:
			EventETC.CalcPosParabolicJump(out pos, spos, npos, -0.3f, 5f / (int)App.FrameRate60, counter);
			counter++;
			if (counter > 6 / (int)App.FrameRate60)
			{
				counter = 0;
				ctrl_mode = 11;
			}
			break;
		// State 6 lasts one frame: it aims angle at the character, plays the flight sound and
		// switches to 8, whose homing code then runs in that same frame.
		case 6:
		case 8:
			if (ctrl_mode == 6)
			{
				counter++;
				if (counter > 0)
				{
					CCharacter2 control_chara = scene.GetControlChara();
					Vector3 position = control_chara.GetPosition();
					Vector3 toChara;
					mg_calc.mgVu0SubVector(out toChara, position, pos);
					angle = Conversion.atan2f(0f - toChara.x, 0f - toChara.z);
					acc_ang = 0f;
					counter = 0;
					snd_mngr.sndSePlay(systemSndID, 28);
					mg_calc.mgSET_VECTOR4(out spos, pos[0], pos[1], pos[2], 1f);
					mg_calc.mgSET_VECTOR4(out npos, position[0], position[1] + 26f, position[2], 1f);
					ctrl_mode = 8;
					counter = 0;
				}
			}
			CCharacter2 control_chara2 = scene.GetControlChara();
			float height = control_chara2.GetHeight();
			Vector3 charaPos = control_chara2.GetPosition();
			npos = new Vector3(charaPos.x, charaPos.y + height * 1.1f, charaPos.z);
			speed += 0.2f;
			Vector3 flightStep;
			mg_calc.mgVu0SubVector(out flightStep, npos, pos);
			mg_calc.mgVu0Normalize(out flightStep, flightStep);
			// Each frame moves speed units toward a point 1.1 heights above the character, plus
			// 2.5 upward, while speed grows by 0.2 from 6.
			flightStep *= speed;
			flightStep.y += 2.5f;
			mg_calc.mgVu0AddVector(out pos, pos, flightStep);
			float dist = mg_calc.mgDistVector(pos, npos);
			counter++;
			// Caught when time runs out or the icon is within 1.6 times speed of the target (12.8
			// once speed is 8). The flight sound stops, another plays, an effect starts on the
			// control character with the icon's height and facing, and speed resets.
			if (counter > 60 / (int)App.FrameRate60 || dist <= speed * 1.6f)
			{
				snd_mngr.sndSeStop(systemSndID, 28);
				Vector3 dir;
				mg_calc.mgVu0SubVector(out dir, npos, pos);
				mg_calc.mgVu0Normalize(out dir, dir);
				Vector3 rot;
				rot.y = Conversion.atan2f(0f - dir.x, 0f - dir.z);
				rot.x = rot.z = 0f;
				snd_mngr.sndSePlay(systemSndID, 29);
				dq_main.GetDqFootEffect().CreateEffSpt("アイテムゲット", scene.GetControlCharaID(), false);
				Vector3 heightOffset = new Vector3(0f, pos.y - charaPos.y, 0f);
				dq_main.GetDqFootEffect().SetScriptVect1(heightOffset);
				dq_main.GetDqFootEffect().SetScriptVect2(rot);
				counter = 0;
				speed = 6f;
				ctrl_mode = 9;
			}
			// Spawns at most one trail particle per frame, in the first free slot, near the icon
			// and drifting down at a random rate.
			for (int j = 0; j < TAIL_NUM; j++)
			{
				if (tail[j].used != 0)
				{
					continue;
				}
				float ang = Conversion.rand() * (Mathf.PI * 2f) / 32767f - Mathf.PI;
				float len = Conversion.rand() * 1f / 32767f + 0.5f;
				tail[j].pos.x = Conversion.sin(ang) * len + pos.x;
				tail[j].pos.y = pos[1];
				tail[j].pos.z = Conversion.cos(ang) * len + pos.z;
				len = Conversion.rand() * 0.3f / 32767f + 0.2f;
				tail[j].acc = new Vector3(0f, 0f - len, 0f);
				tail[j].col = new sceVu0IVECTOR(128, 128, 128, col[3]);
				tail[j].count = 0;
				tail[j].used = 1;
				break;
			}
			// Live particles move by acc, lose a tenth of their alpha per frame in integer steps
			// (128, 116, 105), and free their slot after 20 frames.
			for (int k = 0; k < TAIL_NUM; k++)
			{
				if (tail[k].used != 1)
				{
					continue;
				}
				mg_calc.mgVu0AddVector(out tail[k].pos, tail[k].pos, tail[k].acc);
				tail[k].col[3] += (int)(0f - tail[k].col[3]) / 10;
				tail[k].count++;
				if (tail[k].count >= 20)
				{
					tail[k].used = 0;
				}
			}
			break;
		// Orbits the character: the radius eases a sixth of the way to 12 per frame (30 becomes
		// 27), the angle turns faster as acc_ang grows by 0.03, and height eases to 20 above; late
		// in the state, alpha loses a third per frame.
		case 7:
		{
			CCharacter2 control_chara3 = scene.GetControlChara();
			Vector3 orbitCenter = control_chara3.GetPosition();
			Vector3 pos2 = control_chara3.GetPosition();
			pos2.y = pos.y;
			float radius = mg_calc.mgDistVector(pos, pos2);
			radius += (12f - radius) / 6f;
			angle -= acc_ang;
			acc_ang += 0.03f;
			angle = mg_calc.mgAngleLimit(angle);
			pos.x = Conversion.sin(angle) * radius + orbitCenter.x;
			pos.y += (orbitCenter.y + 20f - pos.y) / 6f;
			pos.z = Conversion.cos(angle) * radius + orbitCenter.z;
			if (counter > 18 / (int)App.FrameRate60)
			{
				col[3] += (0 - col[3]) / 3;
			}
			for (int l = 0; l < TAIL_NUM; l++)
			{
				if (tail[l].used != 0)
				{
					continue;
				}
				float tailAng = Conversion.rand() * (Mathf.PI * 2f) / 32767f - Mathf.PI;
				float tailLen = Conversion.rand() * 1f / 32767f + 0.5f;
				tail[l].pos.x = Conversion.sin(tailAng) * tailLen + pos.x;
				tail[l].pos.y = pos[1];
				tail[l].pos.z = Conversion.cos(tailAng) * tailLen + pos.z;
				tailLen = Conversion.rand() * 0.3f / 32767f + 0.2f;
				mg_calc.mgSET_VECTOR4(out tail[l].acc, 0f, 0f - tailLen, 0f, 0f);
				tail[l].col = new sceVu0IVECTOR(128, 128, 128, col[3]);
				tail[l].count = 0;
				tail[l].used = 1;
				break;
			}
			for (int m = 0; m < TAIL_NUM; m++)
			{
				if (tail[m].used == 1)
				{
					mg_calc.mgVu0AddVector(out tail[m].pos, tail[m].pos, tail[m].acc);
					tail[m].col[3] += (int)(0f - tail[m].col[3]) / 10;
					tail[m].count++;
					if (tail[m].count >= 20)
					{
						tail[m].used = 0;
					}
				}
			}
			counter++;
			if (counter > 24 / (int)App.FrameRate60)
			{
				counter = 0;
				ctrl_mode = 9;
			}
			break;
		}
		// After the delay, alpha is 0 while counter mod 6 is 0 to 2 and 128 while it is 3 to 5,
		// which makes the icon blink.
		case 10:
			if (counter >= 18 / (int)App.FrameRate60)
			{
				if (counter % 6 == 0 || counter % 6 == 1 || counter % 6 == 2)
				{
					col[3] = 0;
				}
				else
				{
					col[3] = 128;
				}
			}
			counter++;
			if (counter > 42 / (int)App.FrameRate60)
			{
				counter = 0;
				ctrl_mode = 0;
			}
			break;
		// Hides the icon while live trail particles keep moving and fade by a sixteenth per frame.
		case 9:
			col[3] = 0;
			for (int n = 0; n < TAIL_NUM; n++)
			{
				if (tail[n].used == 1)
				{
					mg_calc.mgVu0AddVector(out tail[n].pos, tail[n].pos, tail[n].acc);
					tail[n].col[3] += (int)(0f - tail[n].col[3]) / 16;
					tail[n].count++;
					if (tail[n].count >= 20)
					{
						tail[n].used = 0;
					}
				}
			}
			counter++;
			if (counter > 30 / (int)App.FrameRate60)
			{
				counter = 0;
				ctrl_mode = 0;
			}
			break;
		// Alpha falls by 128 / fadeFrames per frame before the object is destroyed; a fadeFrames
		// of 20 takes 6 off each frame.
		case 11:
		{
			int fadeFrames = 40 / (int)App.FrameRate60;
			col[3] -= 128 / fadeFrames;
			counter++;
			if (counter > fadeFrames)
			{
				counter = 0;
				ctrl_mode = 0;
				Destroy();
			}
			break;
		}
		}
		// Also runs after state 11 has destroyed the object, a case ApplyGameObject skips.
		ApplyGameObject();
	}

	/// <summary>
	/// u, v, w, h are opposite corners of the texture region, so it spans w - u by h - v. The UVs
	/// are rewritten and the shorter side is scaled down to the region's texel aspect (a 32 by 16
	/// region sets scale.y to 0.5); item 291 is also shrunk to two thirds.
	/// </summary>
	public void Draw(Texture tex, float u, float v, float w, float h)
	{
		if (!(m_GameObj == null))
		{
			Mesh mesh = m_GameObj.GetComponent<MeshFilter>().mesh;
			Rect uvRect = new Rect(u, v, w - u, h - v);
			m_UVs[0].Set(uvRect.xMax, uvRect.yMax);
			m_UVs[1].Set(uvRect.xMax, uvRect.yMin);
			m_UVs[2].Set(uvRect.xMin, uvRect.yMin);
			m_UVs[3].Set(uvRect.xMin, uvRect.yMax);
			mesh.uv = m_UVs;
			Vector3 scale = Vector3.one;
			if (item_no == 291)
			{
				scale *= 0.6666667f;
			}
			float texW = uvRect.width * tex.width;
			float texH = uvRect.height * tex.height;
			if (texW > texH)
			{
				scale.y *= texH / texW;
			}
			else if (texW < texH)
			{
				scale.x *= texW / texH;
			}
			m_GameObj.transform.localScale = scale;
			m_GameObj.renderer.material.SetTexture("_MainTex", tex);
		}
	}

	public void SetScene(CScene s)
	{
		scene = s;
	}

	/// <summary>
	/// col channels run 0 to 128 and map to a 0 to 1 tint, so 128 is full strength and 64 is half.
	/// </summary>
	public void ApplyGameObject()
	{
		if (m_GameObj != null)
		{
			Color tint;
			tint.r = col[0] / 128f;
			tint.g = col[1] / 128f;
			tint.b = col[2] / 128f;
			tint.a = col[3] / 128f;
			m_GameObj.renderer.material.SetColor("_TintColor", tint);
			m_GameObj.transform.localPosition = Conversion.DQ8ToUnityPos(pos);
		}
	}

	public void Destroy()
	{
		if (m_GameObj != null)
		{
			Object.Destroy(m_GameObj);
			m_GameObj = null;
		}
	}

	public bool IsActive()
	{
		return m_GameObj != null;
	}
}
