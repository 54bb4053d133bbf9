/*
 * Draws one textured quad over the whole viewport with immediate-mode GL after each camera
 * renders. Start builds the four corners and texture coordinates once, and OnRenderObject issues
 * them under an orthographic projection.
 */
using UnityEngine;

public class drawGlTest : MonoBehaviour
{
	private Vector3[] m_VtxArray;
	private Vector2[] m_UvArray;
	public Material m_Mtl;
	private Vector2 m_uvOffset = Vector2.zero;

	public void Start ()
	{
		m_VtxArray = new Vector3[4];
		m_UvArray = new Vector2[4];
		
		m_VtxArray [0] = new Vector3 (0.0f, 0.0f, 0.0f);
		m_VtxArray [1] = new Vector3 (0.0f, 1.0f, 0.0f);
		m_VtxArray [2] = new Vector3 (1.0f, 1.0f, 0.0f);
		m_VtxArray [3] = new Vector3 (1.0f, 0.0f, 0.0f);
	
		m_UvArray [0] = new Vector2 (0.0f, 0.0f);
		m_UvArray [1] = new Vector2 (0.0f, 1.0f);
		m_UvArray [2] = new Vector2 (1.0f, 1.0f);
		m_UvArray [3] = new Vector2 (1.0f, 0.0f);
	}

	void OnRenderObject ()
	{
		DrawQuad ();
	}

	private void DrawQuad ()
	{
		m_Mtl.SetPass (0);

		GL.PushMatrix ();

		// LoadOrtho maps 0 to 1 on both axes to the viewport, so the unit corners fill it.
		GL.LoadOrtho ();

		GL.Color (Color.white);

		GL.Begin (GL.QUADS);

		for (int i = 0; i < 4; i++)
		{
			GL.TexCoord (m_UvArray [i] + m_uvOffset);
			GL.Vertex (m_VtxArray [i]);
		}
		
		GL.End ();
		
		GL.PopMatrix ();
	}
}
