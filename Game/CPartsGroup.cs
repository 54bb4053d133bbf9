/*
 * Holds a named group of map parts: CPartsGroup keeps a name, draw-off settings and a list of
 * PartsGroupData entries, each referring to one part.
 */
using UnityEngine;

public class PartsGroupData : CppClass
{
	// パーツへのポインタ
	public CMapParts	parts;

	// コンストラクタ
	public PartsGroupData()
	{
		Initialize();
	}

	public void	Initialize()
	{
		parts = null;
	}
}
	
public class CPartsGroup : CppClass
{
	public string name;
	public int draw_off;
	public bool	draw_off_camera;

	public CList<PartsGroupData> Data;

	public CPartsGroup()
	{
		Initialize();
	}

	public void	Add( CList<PartsGroupData> gd )
	{
		if ( !Data ) {
			Data = gd;
		} else {
			Data.AddLast( gd );
		}
	}

	public bool	IsEmpty()
	{
		// A group counts as empty until it has a name, whatever Data holds.
		return name == null;
	}
	public void		Initialize()
	{
		name = null;
		draw_off_camera = false;
		draw_off = 0;
		Data = null;
	}
}
