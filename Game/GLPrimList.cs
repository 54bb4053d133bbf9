using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Primitives gathered during a frame and drawn through GL in OnRenderObject: each mgCDrawPrim is
/// replayed with its material, its Begin primitive (GL numbering) and its float colour, texture
/// coordinate and vertex commands.
/// </summary>
public class GLPrimList
{
	private List<mgCDrawPrim> prims = new List<mgCDrawPrim>();

	public void Clear()
	{
		prims.Clear();
	}

	public void AddPrim(mgCDrawPrim prim)
	{
		prims.Add(prim);
	}

	public void Draw()
	{
		foreach (mgCDrawPrim prim in prims)
		{
			if (prim.material != null)
			{
				prim.material.SetPass(0);
			}
			GL.Begin(prim.prim_PRIM);
			foreach (mg_dprim.sPrimList p in prim.pdata)
			{
				switch (p.cmd)
				{
				case mg_dprim.CMD_COLOR:
					uint c = p.uidata[0];
					GL.Color(new Color32((byte)c, (byte)(c >> 8), (byte)(c >> 16), (byte)(c >> 24)));
					break;
				case mg_dprim.CMD_FTEXCOORD:
					GL.TexCoord2(p.fdata[0], p.fdata[1]);
					break;
				case mg_dprim.CMD_FVERTEX:
					GL.Vertex3(p.fdata[0], p.fdata[1], p.fdata[2]);
					break;
				}
			}
			GL.End();
		}
	}
}
